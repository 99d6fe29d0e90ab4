/*
 * Shows the materia produced by a strengthen. Unlike the evolve result screen, it fills everything
 * in onEnter from gv.ComposedMateriaResult, using whatever equipped weapon gv already holds, and
 * makes that result the new selected materia. The confirm button, also wired to Back, returns to
 * the selection menu and is disabled while a tutorial is playing.
 */
using Rebirth1.Model;
using UnityEngine;

/// <summary>
/// UI: Custom (materia intensification result).
/// </summary>
public class UI_Custom_Materia_ResultStrengthen : MenuContents
{
	[SerializeField]
	private UISprite iconBg;

	[SerializeField]
	private GameObject icon;

	[SerializeField]
	private GameObject isEquip;

	[SerializeField]
	private GameObject isProtect;
	
	[SerializeField]
	private GameObject isNew;

	[SerializeField]
	private UISprite rarity;

	[SerializeField]
	private UILabel name;

	[SerializeField]
	private UILabel level;

	[SerializeField]
	private UILabel experience;

	[SerializeField]
	private UILabel effectType;

	[SerializeField]
	private UILabel effectValue;
	
	[SerializeField]
	private UILabel coolTime;
	
	[SerializeField]
	private UILabel effectDescription;
	
	[SerializeField]
	private UISprite elementIcon;
	
	[SerializeField]
	private UISprite elementTextIcon;
	
	[SerializeField]
	private GameObject successMessage;

	[SerializeField]
	private UIButton buttonConfirm;

	private Materia SelectMateriaData { get; set; }

	private Materia ResultMateriaData { get; set; }
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// Set once in Awake, so the label colour is in place before the first onEnter.
		UI_ButtonLabelColor.setActive(this.buttonConfirm, true, true);
	}

	/// <summary>
	/// menu activate.
	/// </summary>
	/// <param name="handler">menu activate End event handler</param>
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		SelectMateriaData = UniqueComponent<gv>.Instance.CustomSelectedMateria;
		ResultMateriaData = UniqueComponent<gv>.Instance.ComposedMateriaResult;
		// Later screens, including the selection menu opened by onClick_Confirm, read the
		// strengthened materia from here.
		UniqueComponent<gv>.Instance.CustomSelectedMateria = ResultMateriaData;
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Confirm);
		
		// view data
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, ResultMateriaData.Rarity);
		AssetBundleHelper.Instance.loadIcon(icon, ResultMateriaData);
		isEquip.SetActive(ResultMateriaData.IsEquipped);
		
		// With no cached weapon, only IsEquipped decides the marker. Otherwise setPresetEquip is
		// given true if the cached weapon does not hold this materia.
		if (UniqueComponent<gv>.Instance.CurrentEquipWeapon != null)
		{
			MenuHelper.setPresetEquip(isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria(ResultMateriaData.Id));
		}
		
		isProtect.SetActive(ResultMateriaData.Protected);
		isNew.SetActive(ResultMateriaData.IsNew);
		rarity.spriteName = MenuHelper.getRaritySpriteName(ResultMateriaData.Rarity);
		name.text = Localization.Get(ResultMateriaData.Name);
		// For example, Level 7 with MaxLevel 10 shows "7/10"; experience uses the same
		// current/next layout.
		level.text = string.Format("{0}/{1}", ResultMateriaData.Level, ResultMateriaData.MaxLevel);
		experience.text = string.Format("{0}/{1}", ResultMateriaData.Exp, ResultMateriaData.NextExp);
		effectType.text = MenuHelper.getEnumString(ResultMateriaData.EffectType);
		effectValue.text = ResultMateriaData.EffectValue.ToString();
		// Recovery time goes through MenuHelper.getRecoveryTime rather than the divide-by-1000
		// used on the evolve result screen.
		coolTime.text = string.Format(Localization.Get("Label_Menu_Custom_Materia_ResultStrengthen_CoolTimeValue"),
			MenuHelper.getRecoveryTime(ResultMateriaData.RecoveryTime));
		effectDescription.text = MenuHelper.getStringMateriaSkillDescription(ResultMateriaData);
		successMessage.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);
		
		elementIcon.spriteName = MenuHelper.getElementTypeSpriteName(ResultMateriaData.Element);
		elementTextIcon.spriteName = MenuHelper.getElementTypeTextSpriteName(ResultMateriaData.Element);
		
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear)
		{
			UniqueComponent<AchievementBar>.Instance.open(
				UniqueComponent<gv>.Instance.My.AchievementClearCount);
		}
		
		// Checked on every entry, so the button is enabled again once the tutorial is no longer
		// playing.
		this.buttonConfirm.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		
		startFadeIn();
	}
	
	/// <summary>
	/// Exec click on confirm button.
	/// </summary>
	public void onClick_Confirm()
	{
		Logger.info("Click => Custom_Materia_Confirm");
		
		// Same return path as the evolve result screen.
		UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Materia_Selected");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Selected", false);
	}
}
