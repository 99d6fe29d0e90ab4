/*
 * Shows the selected weapon's mako composition status and offers four actions: compose with
 * stones, compose with crumbs, compose with materia, or decompose. On entering, it reads the
 * weapon from the shared gv state and requests the mako stone list. Both the success and failure
 * callbacks of that request then request the crumb list, and both crumb callbacks call setData.
 * The two requests therefore run one after the other, and the screen is filled and faded in only
 * once both have answered. The totals from those lists decide which compose buttons are enabled.
 * Each compose click checks the frame and count limits before opening its selection menu.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

public class UI_Custom_Weapon_MakoCompose : MenuContents,
		GetMakoStoneListListener.IEventListener,
		GetMakoStoneCrumbListListener.IEventListener
{
	[SerializeField]
	private UILabel name;
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private GameObject iconBackground;
	[SerializeField]
	private UISprite rarity;
	[SerializeField]
	private GameObject isEquip;
	[SerializeField]
	private GameObject isProtect;
	[SerializeField]
	private GameObject isNew;
	[SerializeField]
	private GameObject isAntiEnemy;
	[SerializeField]
	private UILabel level;
	[SerializeField]
	private UILabel makoEndurance;
	[SerializeField]
	private UILabel makoFrame;
	[SerializeField]
	private UILabel totalAttackPower;
	[SerializeField]
	private UILabel[] effectValue;
	[SerializeField]
	private UISprite[] makoCompatibilitySprite;
	[SerializeField]
	private UILabel[] makoCompatibility;
	[SerializeField]
	private UILabel physicalValue;
	[SerializeField]
	private UILabel physicalCompotibility;
	[SerializeField]
	private GameObject overLimitObject;
	[SerializeField]
	private UILabel overLimitLabel;
	[SerializeField]
	private GameObject makoCompositionObject;
	[SerializeField]
	private UILabel makoCompositionLabel;
	[SerializeField]
	private UIButton decompose;
	[SerializeField]
	private UIButton stoneCompose;
	[SerializeField]
	private UIButton crumbCompose;
	[SerializeField]
	private UIButton materiaCompose;
	[SerializeField]
	private UILabel stoneComposeCount;
	[SerializeField]
	private UILabel crumbComposeCount;
	[SerializeField]
	private UILabel materiaComposeCount;

	private Weapon WeaponData { get; set; }
	private long MakoStoneCount { get; set; }
	private long MakoStoneCrumbCount { get; set; }


	/// <summary>
	/// Marks all four action buttons active through UI_ButtonLabelColor. Their real enabled state
	/// is set later in setData, once the item counts are known.
	/// </summary>
	void Awake()
	{
		UI_ButtonLabelColor.setActive (this.decompose, true, true);
		UI_ButtonLabelColor.setActive (this.stoneCompose, true, true);
		UI_ButtonLabelColor.setActive (this.crumbCompose, true, true);
		UI_ButtonLabelColor.setActive (this.materiaCompose, true, true);
	}


	/// <summary>
	/// WeaponData comes from gv.CustomSelectedWeapon, so that field must be set before this menu is
	/// entered. The result screen sets it again on confirm so that this screen shows the updated
	/// weapon. The selected bike and the selected support item in gv are cleared each time this
	/// menu is entered.
	/// </summary>
	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);
		
		this.WeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
		UniqueComponent<gv>.Instance.CustomSelectedBike = null;
		UniqueComponent<gv>.Instance.MakoComposeSelectedSupportItem = null;

		// Starts the request chain. Nothing is drawn until one of the crumb-list callbacks runs
		// setData.
		RequestHelper.getMakoStoneList (this);
	}


	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		base.onLeave(handler);
	}


	/// <summary>
	/// Totals the Count of every stone item. For example, items with counts 3 and 5 give 8, and an
	/// empty list gives 0. It then moves on to the crumb request.
	/// </summary>
	public void onGetMakoStoneList(List<Item> list)
	{
		Logger.info ("===onGetMakoStoneList===");
		this.MakoStoneCount = 0;
		
		foreach (Item model in list) {
			this.MakoStoneCount += model.Count;
		}
		
		RequestHelper.getMakoStoneCrumbList (this);
	}


	/// <summary>
	/// A failed stone request counts as zero stones. The chain still continues, so the screen still
	/// appears, with the stone button disabled.
	/// </summary>
	public void onGetMakoStoneListFailed()
	{
		Logger.info ("===onGetMakoStoneListFailed===");
		this.MakoStoneCount = 0;
		
		RequestHelper.getMakoStoneCrumbList (this);
	}


	/// <summary>
	/// Each crumb item contributes Count / NeedCount, which is integer division and so counts only
	/// whole composable sets. For example, Count 7 with NeedCount 3 gives 2, and Count 2 with
	/// NeedCount 3 gives 0.
	/// </summary>
	public void onGetMakoStoneCrumbList(List<Item> list)
	{
		Logger.info ("===onGetMakoStoneCrumbList===");
		this.MakoStoneCrumbCount = 0;
		
		foreach (Item model in list) {
			this.MakoStoneCrumbCount += model.Count / model.NeedCount;
		}
		
		this.setData ();
	}


	/// <summary>
	/// A failed crumb request counts as zero crumbs and still runs setData, so the screen is always
	/// shown.
	/// </summary>
	public void onGetMakoStoneCrumbListFailed()
	{
		Logger.info ("===onGetMakoStoneCrumbListFailed===");
		this.MakoStoneCrumbCount = 0;
		
		this.setData ();
	}


	private void setData()
	{
		this.name.text = Localization.Get (this.WeaponData.Name);

		AssetBundleHelper.Instance.loadIcon(this.icon, this.WeaponData);
		NGUIUtils.setSprite(this.iconBackground,
		                    MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, this.WeaponData.Rarity));
		this.rarity.spriteName = MenuHelper.getRaritySpriteName (this.WeaponData.Rarity);
		// The equip marker is shown when the weapon is either the directly equipped weapon or a
		// preset weapon. The next line passes true to setPresetEquip only for a preset weapon that
		// is not the directly equipped one.
		this.isEquip.SetActive(this.WeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId || (UniqueComponent<gv>.Instance.My.isPresetWeapon(this.WeaponData.Id)));
		MenuHelper.setPresetEquip(this.isEquip, (this.WeaponData.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId && (UniqueComponent<gv>.Instance.My.isPresetWeapon(this.WeaponData.Id))));
		this.isProtect.SetActive (this.WeaponData.Protected);
		this.isNew.SetActive (this.WeaponData.IsNew);
		this.isAntiEnemy.SetActive(this.WeaponData.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
		
		// The level cap shown is LimitLevel plus OverLimitLevel. For example, level 35 with a
		// limit of 40 and an over-limit of 10 is formatted with 35 and 50.
		this.level.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_Selected_LevelValue"), this.WeaponData.Level, this.WeaponData.LimitLevel + this.WeaponData.OverLimitLevel);
		// Endurance is the number of compositions left: the limit count minus the count already
		// used. For example, 10 minus 3 gives 7.
		this.makoEndurance.text = string.Format (Localization.Get ("Label_Menu_Common_Weapon_MakoEnduranceValue"), this.WeaponData.MakoCompositionLimitCount - this.WeaponData.MakoCompositionCount);
		this.makoFrame.text = string.Format (Localization.Get ("Label_Menu_Common_Weapon_MakoFrameValue"), this.WeaponData.MakoCompositionFrameCount, this.WeaponData.MakoCompositionLimitFrameCount);
		this.totalAttackPower.text = this.WeaponData.getTotalAttackPower().ToString();
		
		// The loop runs over the length of AttackElement, so effectValue needs at least that many
		// labels. A zero element shows the localized zero text without an outline; any other value
		// shows the number with an outline.
		for (int i = 0; i < this.WeaponData.AttackElement.Length; i++) {
			long num = this.WeaponData.AttackElement [i];
			
			if (num == 0L) {
				this.effectValue [i].text = Localization.Get ("Label_Menu_Custom_Weapon_Element_Zero");
				this.effectValue [i].effectStyle = UILabel.Effect.None;
			} else {
				this.effectValue [i].text = num.ToString ();
				this.effectValue [i].effectStyle = UILabel.Effect.Outline;
			}
		}
		
		if (this.WeaponData.AttackPower == 0L) {
			this.physicalValue.text = Localization.Get ("Label_Menu_Custom_Weapon_Element_Zero");
			this.physicalValue.effectStyle = UILabel.Effect.None;
		} else {
			this.physicalValue.text = this.WeaponData.AttackPower.ToString ();
			this.physicalValue.effectStyle = UILabel.Effect.Outline;
		}
		
		// For each element, the text label is shown only when the compatibility value is 0, and
		// the sprite only when the value is greater than 0. A negative value therefore shows
		// neither.
		for (int i = 0; i < this.WeaponData.MakoElementCompatibility.Length; i++) {
			this.makoCompatibility [i].gameObject.SetActive (this.WeaponData.MakoElementCompatibility [i] == 0L);
			this.makoCompatibility [i].text = MenuHelper.getMakoCompatibilityString (this.WeaponData.MakoElementCompatibility [i]);
			this.makoCompatibilitySprite [i].gameObject.SetActive (this.WeaponData.MakoElementCompatibility[i] > 0L);
			this.makoCompatibilitySprite [i].spriteName = MenuHelper.getMakoCompatibilitySpriteName (this.WeaponData.MakoElementCompatibility [i]);
		}

		this.physicalCompotibility.text = Localization.Get ("Label_Menu_Custom_Weapon_Element_Zero");
		// The over-limit badge appears only when CompositionCount is positive. The composition
		// badge appears only when at least one mako frame is used.
		this.overLimitObject.SetActive (this.WeaponData.CompositionCount > 0L);
		this.overLimitLabel.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_OverLimit"), this.WeaponData.CompositionCount);
		this.makoCompositionObject.SetActive (this.WeaponData.MakoCompositionFrameCount > 0);
		this.makoCompositionLabel.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_MakoCompose"), this.WeaponData.MakoCompositionFrameCount);

		// Decompose is possible only when at least one frame is used. Stone and crumb composition
		// depend on the totals gathered by the two callbacks, and materia composition depends on
		// the player's materia count in gv.
		this.decompose.isEnabled = (this.WeaponData.MakoCompositionFrameCount > 0L);
		this.stoneCompose.isEnabled = this.MakoStoneCount > 0L;
		this.crumbCompose.isEnabled = this.MakoStoneCrumbCount > 0L;
		this.materiaCompose.isEnabled = UniqueComponent<gv>.Instance.My.MateriaCount > 0L;
		this.stoneComposeCount.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_StomeValue"), this.MakoStoneCount);
		this.crumbComposeCount.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_CrumbValue"), this.MakoStoneCrumbCount);
		this.materiaComposeCount.text = string.Format (Localization.Get ("Label_Menu_Custom_Weapon_MakoCompose_MateriaValue"), UniqueComponent<gv>.Instance.My.MateriaCount, UniqueComponent<gv>.Instance.My.LimitedMateriaCount);

		// The fade-in starts here rather than in onEnter, so the screen never appears half-filled.
		this.startFadeIn ();
	}


	/// <summary>
	/// The frame limit is checked before the count limit. For example, with frames 3 of 3 and
	/// compositions 2 of 10, the frame-limit error is shown. When both limits have room, the stone
	/// flag is set to true before the shared stone-selection menu is opened.
	/// </summary>
	public void onClick_StoneCompose()
	{
		Logger.info ("Click => onClick_StoneCompose");

		if (this.WeaponData.MakoCompositionLimitFrameCount - this.WeaponData.MakoCompositionFrameCount <= 0L) {
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"),
			                                          Localization.Get ("Error_Mako_Composie_Frame_Count_Limited"),
			                                          MessageBox.Kind.Ok);
		} else if (this.WeaponData.MakoCompositionLimitCount - this.WeaponData.MakoCompositionCount <= 0L) {
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"),
			                                          Localization.Get ("Error_Mako_Composie_Count_Limited"),
			                                          MessageBox.Kind.Ok);
		} else {
			UniqueComponent<gv>.Instance.IsMakoComposeMakoStone = true;

			UniqueComponent<MenuController>.Instance.select ("Menu_Custom_MakoCompose_SelectMakoStone", true);
		}
	}


	/// <summary>
	/// This runs the same two limit checks as stone composition and opens the same selection menu.
	/// The only difference is that IsMakoComposeMakoStone is set to false.
	/// </summary>
	public void onClick_CrumbCompose()
	{
		Logger.info ("Click => onClick_CrumbCompose");

		if (this.WeaponData.MakoCompositionLimitFrameCount - this.WeaponData.MakoCompositionFrameCount <= 0L) {
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"),
			                                          Localization.Get ("Error_Mako_Composie_Frame_Count_Limited"),
			                                          MessageBox.Kind.Ok);
		} else if (this.WeaponData.MakoCompositionLimitCount - this.WeaponData.MakoCompositionCount <= 0L) {
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"),
			                                          Localization.Get ("Error_Mako_Composie_Count_Limited"),
			                                          MessageBox.Kind.Ok);
		} else {
			UniqueComponent<gv>.Instance.IsMakoComposeMakoStone = false;

			UniqueComponent<MenuController>.Instance.select ("Menu_Custom_MakoCompose_SelectMakoStone", true);
		}
	}


	/// <summary>
	/// This runs the same limit checks but opens the materia selection menu and leaves
	/// IsMakoComposeMakoStone unchanged.
	/// </summary>
	public void onClick_MateriaCompose()
	{
		Logger.info ("Click => onClick_MateriaCompose");
		
		if (this.WeaponData.MakoCompositionLimitFrameCount - this.WeaponData.MakoCompositionFrameCount <= 0L) {
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"),
			                                          Localization.Get ("Error_Mako_Composie_Frame_Count_Limited"),
			                                          MessageBox.Kind.Ok);
		} else if (this.WeaponData.MakoCompositionLimitCount - this.WeaponData.MakoCompositionCount <= 0L) {
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"),
			                                          Localization.Get ("Error_Mako_Composie_Count_Limited"),
			                                          MessageBox.Kind.Ok);
		} else {
			UniqueComponent<MenuController>.Instance.select ("Menu_Custom_MakoCompose_SelectMateria", true);
		}
	}


	/// <summary>
	/// No limit check is made here. The decompose button is already disabled by setData when no
	/// frame is used.
	/// </summary>
	public void onClick_Decompose()
	{
		Logger.info ("Click => onClick_Decompose");
		
		UniqueComponent<MenuController>.Instance.select ("Menu_Custom_MakoDecompose", true);
	}


	/// <summary>
	/// Also registered in onEnter as the common back handler, so the shared back button takes the
	/// same path.
	/// </summary>
	public void onClick_Back()
	{
		UniqueComponent<MenuController>.Instance.back();
	}
}
