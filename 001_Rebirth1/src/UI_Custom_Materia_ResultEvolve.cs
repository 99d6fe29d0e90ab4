/*
 * Shows the materia produced by an evolve. On entry it takes the result from
 * gv.ComposedMateriaResult, makes it the new gv.CustomSelectedMateria and asks the server for the
 * equipped weapon. Only after that weapon arrives does it fill the display and fade in, so the
 * equip marker can reflect the weapon. The confirm action, also bound to Back, returns to the
 * materia selection menu.
 */
using Rebirth1.Network;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;

/// <summary>
/// UI: カスタマイズ (魔晶石強化進化結果)
/// </summary>
public class UI_Custom_Materia_ResultEvolve : MenuContents, GetWeaponListener.IEventListener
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

	private Materia SelectMateriaData { get; set; }
	private Materia ResultMateriaData { get; set; }

	/// <summary>
	/// menu activate.
	/// </summary>
	/// <param name="handler">menu activate End event handler</param>
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		SelectMateriaData = UniqueComponent<gv>.Instance.CustomSelectedMateria;
		ResultMateriaData = UniqueComponent<gv>.Instance.ComposedMateriaResult;
		// Replacing the selection here means the selection menu reached through onClick_Confirm
		// shows the evolved materia.
		UniqueComponent<gv>.Instance.CustomSelectedMateria = ResultMateriaData;
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Confirm);
		
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear)
		{
			UniqueComponent<AchievementBar>.Instance.open(
				UniqueComponent<gv>.Instance.My.AchievementClearCount);
		}
		
		// Filling the display waits for onGetWeapon, so a failed request leaves the screen
		// unfilled.
		RequestHelper.getWeapon(this, UniqueComponent<gv>.Instance.My.EquipWeaponId);
	}
	
	/// <summary>
	/// Processing after successful acquisition request of weapon.
	/// </summary>
	/// <param name="weapon">Weapon.</param>
	public void onGetWeapon(Weapon weapon)
	{
		Logger.info("===call onGetWeapon===");
		
		// Cached in gv so that setData and later menus see the weapon just fetched.
		UniqueComponent<gv>.Instance.CurrentEquipWeapon = weapon;
		
		setData(this.ResultMateriaData);
		startFadeIn();
	}
	
	/// <summary>
	/// Processing in case of failing to acquire weapon.
	/// </summary>
	public void onGetWeaponFailed()
	{
		Logger.error("===call onGetWeaponFailed===");
		
		// A fixed error code goes to the shared handler. Only the Title choice is acted on, so
		// this request has no retry path.
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type) {
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	/// <summary>
	/// view data.
	/// </summary>
	/// <param name="materia">Materia object used as basis</param>
	private void setData(Materia materia)
	{
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia,
			materia.Rarity);
		AssetBundleHelper.Instance.loadIcon(icon, materia);
		// The marker is first set from the flag. When a weapon is known, setPresetEquip is then
		// given true if that weapon does not hold this materia.
		isEquip.SetActive(materia.IsEquipped);
		
		if (UniqueComponent<gv>.Instance.CurrentEquipWeapon != null)
		{
			MenuHelper.setPresetEquip(isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria(materia.Id));
		}
		
		isProtect.SetActive(materia.Protected);
		isNew.SetActive(materia.IsNew);
		rarity.spriteName = MenuHelper.getRaritySpriteName(materia.Rarity);
		name.text = Localization.Get(materia.Name);
		// Level and experience are shown as current over cap; for example, Level 5 with MaxLevel
		// 10 gives "5/10".
		level.text = string.Format("{0}/{1}", materia.Level, materia.MaxLevel);
		experience.text = string.Format("{0}/{1}", materia.Exp, materia.NextExp);
		effectType.text = MenuHelper.getEnumString(materia.EffectType);
		effectValue.text = materia.EffectValue.ToString();
		// RecoveryTime is divided by 1000 here, so a value of 4500 is passed to the format as 4.5.
		coolTime.text = string.Format(Localization.Get("Label_Menu_Coustom_Materia_Selected_CoolTime"),
			materia.RecoveryTime / 1000f);
		effectDescription.text = MenuHelper.getStringMateriaSkillDescription(materia);
		elementIcon.spriteName = MenuHelper.getElementTypeSpriteName(materia.Element);
		elementTextIcon.spriteName = MenuHelper.getElementTypeTextSpriteName(materia.Element);
		
		// The great-success banner follows a flag kept in gv, not anything in the result materia.
		successMessage.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);
	}
	
	/// <summary>
	/// Exec click on confirm button.
	/// </summary>
	public void onClick_Confirm()
	{
		// Runs for both the confirm button and Back, so either way leaves this screen by the same
		// path.
		Logger.info("Click => Custom_Materia_Confirm");
		
		UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Materia_Selected");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Selected", false);
	}
}
