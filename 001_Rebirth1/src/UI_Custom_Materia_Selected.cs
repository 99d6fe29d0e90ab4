/*
 * Shows one materia with its stats and four actions: strengthen, evolve, protect toggle and remove
 * from all weapons. On entry it either consumes a one-shot gv.MateriaDetailData in read-only
 * detail mode, with every action button hidden, or takes gv.CustomSelectedMateria. In that second
 * case, outside the strengthen tutorial, it refreshes the materia from the server before drawing.
 * setData draws the materia and enables buttons from its level, evolve flag, equip state and the
 * tutorial. Protect and remove each go through a confirmation, a server request and a success or
 * failure callback, and successful changes are written back to gv.CustomSelectedMateria.
 */
using Rebirth1.Network;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;

/// <summary>
/// UI: カスタマイズ (魔晶石選択)
/// </summary>
public class UI_Custom_Materia_Selected : MenuContents, IGetMateriaListener, ChangeProtectedMateriaListener.IEventListener, RemoveAllEquipMateriaListener.IEventListener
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
	private UIButton buttonStrengthen;
	
	[SerializeField]
	private UIButton buttonEvolve;

	[SerializeField]
	private UIButton buttonFavorite;

	[SerializeField]
	private UIButton buttonRemove;

	[SerializeField]
	private UISprite spriteFavoriteIcon;

	/// <summary>
	/// The materia every action and setData work on; it is replaced by server responses and by
	/// detail data.
	/// </summary>
	private Materia SelectedMateriaData;

	/// <summary>
	/// Created by the first remove click and reused afterwards.
	/// </summary>
	private GameObject MateriaEquipWeaponWindow { get; set; }
	
	/// <summary>
	/// Awake this instance.
	/// </summary>
	private void Awake()
	{
		// Label colours are set once, before any onEnter changes enabled states.
		UI_ButtonLabelColor.setActive(this.buttonStrengthen, true, true);
		UI_ButtonLabelColor.setActive(this.buttonEvolve, true, true);
		UI_ButtonLabelColor.setActive(this.buttonFavorite, true, true);
		UI_ButtonLabelColor.setActive(this.buttonRemove, true, true);
	}

	/// <summary>
	/// menu activate.
	/// </summary>
	/// <param name="handler">menu activate End event handler</param>
	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);

		bool isDetail = false;
		// Detail data is a one-shot handoff. It is cleared as it is read, so the next normal entry
		// falls back to the selected materia.
		if (UniqueComponent<gv>.Instance.MateriaDetailData != null)
		{
			SelectedMateriaData = UniqueComponent<gv>.Instance.MateriaDetailData;
			UniqueComponent<gv>.Instance.MateriaDetailData = null;
			isDetail = true;

			// view data
			this.setData(SelectedMateriaData);
			startFadeIn();
		}
		else
		{
			// In the request path the screen stays undrawn until onGetMateria answers, while the
			// button visibility below is set right away in both paths.
			SelectedMateriaData = UniqueComponent<gv>.Instance.CustomSelectedMateria;

			// The display of the tutorial screen is not the server but the data.
			if (!UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomMateriaStrengthen)
			{
				// request GetMateria
				RequestHelper.getMateria(this, SelectedMateriaData.Id);
			}
			else
			{
				// view data
				this.setData(SelectedMateriaData);
				startFadeIn();
			}
		}
		
		// Detail mode hides all four buttons. Normal mode shows them again, because a previous
		// detail visit can leave them hidden on this same object.
		if (isDetail)
		{
			this.buttonStrengthen.gameObject.SetActive(false);
			this.buttonEvolve.gameObject.SetActive(false);
			this.buttonFavorite.gameObject.SetActive(false);
			this.buttonRemove.gameObject.SetActive(false);
		}
		else
		{
			this.buttonStrengthen.gameObject.SetActive(true);
			this.buttonEvolve.gameObject.SetActive(true);
			this.buttonFavorite.gameObject.SetActive(true);
			this.buttonRemove.gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// SetData SelectedMateria.
	/// </summary>
	/// <param name="materia">get SelectedMateria</param>
	public void onGetMateria(Materia materia)
	{
		// The server's copy becomes the local materia used by later actions.
		SelectedMateriaData = materia;
		// view data
		this.setData(SelectedMateriaData);
		startFadeIn();
	}

	/// <summary>
	/// view data.
	/// </summary>
	/// <param name="materia">Materia object used as basis</param>
	private void setData(Materia materia)
	{
		iconBg.spriteName = MenuHelper.getIconBgSpriteName(GameEnum.Item.Materia, materia.Rarity);
		AssetBundleHelper.Instance.loadIcon(icon, materia);
		// As on the result screens, setPresetEquip gets true when a cached weapon does not hold
		// this materia.
		isEquip.SetActive(materia.IsEquipped);
		if (UniqueComponent<gv>.Instance.CurrentEquipWeapon != null)
		{
			MenuHelper.setPresetEquip(isEquip, !UniqueComponent<gv>.Instance.CurrentEquipWeapon.isEquipMateria(materia.Id));
		}
		isProtect.SetActive(materia.Protected);
		isNew.SetActive(materia.IsNew);
		rarity.spriteName = MenuHelper.getRaritySpriteName(materia.Rarity);
		name.text = Localization.Get(materia.Name);
		level.text = string.Format("{0}/{1}", materia.Level, materia.MaxLevel);
		experience.text = string.Format("{0}/{1}", materia.Exp, materia.NextExp);
		effectType.text = MenuHelper.getEnumString(materia.EffectType);
		effectValue.text = materia.EffectValue.ToString();
		coolTime.text = string.Format(Localization.Get("Label_Menu_Coustom_Materia_Selected_CoolTime"),
			MenuHelper.getRecoveryTime(materia.RecoveryTime));
		effectDescription.text = MenuHelper.getStringMateriaSkillDescription(materia);
		elementIcon.spriteName = MenuHelper.getElementTypeSpriteName(materia.Element);
		elementTextIcon.spriteName = MenuHelper.getElementTypeTextSpriteName(materia.Element);
		// The favourite button icon follows the protected flag.
		this.spriteFavoriteIcon.spriteName = materia.Protected ? "icon_lock3" : "icon_lock2";
		
		// Strengthen and evolve exclude each other by level. At Level 9 of 10 only strengthen is
		// enabled. At Level 10 of 10 evolve is enabled if IsEvolve is true and no tutorial is
		// playing.
		this.buttonStrengthen.isEnabled = materia.Level < materia.MaxLevel;
		this.buttonEvolve.isEnabled = (materia.Level >= materia.MaxLevel && materia.IsEvolve) &&
			!UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		// Remove needs the materia to be equipped. Remove, favourite and evolve are locked during
		// a tutorial, while strengthen is not.
		this.buttonRemove.isEnabled = materia.IsEquipped && !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		this.buttonFavorite.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
	}
	
	/// <summary>
	/// Exec click on Strengthen button.
	/// </summary>
	public void onClick_Strengthen()
	{
		Logger.info("Click => Custom_Materia_Strengthen");
		
		// next custom materia tutorial step.
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Strengthen", true);
	}

	/// <summary>
	/// Exec click on Evolve button.
	/// </summary>
	public void onClick_Evolve()
	{
		Logger.info("Click => Custom_Materia_Evolve");
		
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Evolve", true);
	}

	/// <summary>
	/// Exec click on Favorite button.
	/// </summary>
	public void onClick_Favorite()
	{
		Logger.info("Click => Custom_Materia_Favorite");

		string message_caption = string.Empty;
		string message_detail = string.Empty;
		string yes_selecter = string.Empty;
		// The wording is chosen from the current flag: a protected materia gets the cancel
		// wording, and an unprotected one gets the protect wording.
		if (SelectedMateriaData.Protected)
		{
			message_caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Check");
			message_detail = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Check");
			yes_selecter = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Yes");
		}
		else
		{
			message_caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavorite_Check");
			message_detail = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Check");
			yes_selecter = Localization.Get("Confirm_Menu_Custom_Weapon_Selected_ChangeFavorite_Yes");
		}
		
		// Only Yes sends the request. The Yes button label is the wording chosen above, and the
		// other labels are passed as keys.
		UniqueComponent<MessageBox>.Instance.open(
			message_caption,
			message_detail,
			MessageBox.Kind.YesNo,
			delegate(MessageBox.Selected selected) {
				if (selected == MessageBox.Selected.Yes)
				{
					this.changeProtectedMateria();
				}
			}, MessageBox.Selected.No,
			"Label_MessageBox_Ok",
			yes_selecter,
			"Label_Menu_Cancel");
	}

	/// <summary>
	/// servler request.
	/// </summary>	
	private void changeProtectedMateria()
	{
		// The whole materia is sent, and the new protected state comes back in the response
		// instead of being set locally.
		RequestHelper.changeProtectedMateria(this, this.SelectedMateriaData);
	}

	/// <summary>
	/// Processing after successful request of changeProtectedMateria.
	/// </summary>
	/// <param name="response">Object acquired as a result of success.</param>
	public void onChangeProtectedMateria(ChangeProtectedMateriaResponse response)
	{
		// Both gv and the local copy take the server's materia, then setData redraws the icon, the
		// lock sprite and the buttons.
		UniqueComponent<gv>.Instance.CustomSelectedMateria = response.TargetMateria;
		SelectedMateriaData = response.TargetMateria;
		this.setData(this.SelectedMateriaData);

		string message_caption = string.Empty;
		string message_detail = string.Empty;
		// The result message is chosen from the returned flag, so it reports the state the server
		// sent back.
		if (SelectedMateriaData.Protected)
		{
			message_caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavorite_Result");
			message_detail = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavorite_Result");
		}
		else
		{
			message_caption = Localization.Get("Caption_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Result");
			message_detail = Localization.Get("Message_Menu_Custom_Weapon_Selected_ChangeFavoriteCancel_Result");
		}

		UniqueComponent<MessageBox>.Instance.open(message_caption,
			message_detail,
			MessageBox.Kind.Ok);
	}
	
	/// <summary>
	/// Processing when request of changeProtectedMateria fails.
	/// </summary>
	/// <param name="errorCode">Error code.</param>
	public void onChangeProtectedMateriaFailed(int errorCode)
	{
		Logger.error("===call onChangeProtectedMateriaFailed===");

		switch (errorCode)
		{
			case 60: // 該当する魔晶石がみつからない (サーバ判定値)
				// Only an OK message is shown; nothing is retried and the display stays as it was.
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Materia_Not_Exist"),
					MessageBox.Kind.Ok);
				break;
			default:
				// Retry sends the protect request again for the same materia, and Title goes to
				// the title scene.
				MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
					if (type == CommonErrorHelper.Type.Title)
					{
						MenuHelper.changeSceneTitle();
					}
					else if (type == CommonErrorHelper.Type.Retry)
					{
						this.changeProtectedMateria();
					}
				});
				break;
		}
	}

	/// <summary>
	/// Exec click on back button.
	/// </summary>
	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		
		// Back closes an open remove window first, so only a second press leaves the menu.
		if (this.MateriaEquipWeaponWindow != null && this.MateriaEquipWeaponWindow.activeSelf)
		{
			this.MateriaEquipWeaponWindow.SetActive(false);
		}
		else
		{	
			UniqueComponent<MenuController>.Instance.back();
		}
	}
	
	/// <summary>
	/// Exec click on Lump Remove button.
	/// </summary>
	public void onClick_Remove()
	{
		Logger.info("Click => Custom_Materia_Remove");

		// The message is filled with the localized name and the level of the current materia.
		string text = string.Format(Localization.Get("Message_Menu_Custom_MateriaSelected_LumpRemove"),
			Localization.Get(this.SelectedMateriaData.Name),
			this.SelectedMateriaData.Level);
		string buttonLabel = Localization.Get("Label_Menu_Custom_Materia_Selected_WindowButtonRemove");

		// The window is built once. Later clicks only replace its text and data, so there is a
		// single instance under this menu.
		if (this.MateriaEquipWeaponWindow == null)
		{	
			this.MateriaEquipWeaponWindow = UI_MateriaEquipWeaponWindow.create(this.gameObject, gameObject,
				this.SelectedMateriaData, text, buttonLabel);
		}
		else
		{
			UI_MateriaEquipWeaponWindow component = this.MateriaEquipWeaponWindow.GetComponent<UI_MateriaEquipWeaponWindow>();
			component.setMessage(text, buttonLabel);
			component.setData(this.SelectedMateriaData);
		}
	}
	
	/// <summary>
	/// Exec click on MateriaEquipWeaponWindowExecute.
	/// </summary>
	public void onClick_MateriaEquipWeaponWindowExecute()
	{
		// Reached from the window's execute button.
		requestRemoveAllEquipMateria();
	}
	
	/// <summary>
	/// servler request.
	/// </summary>	
	private void requestRemoveAllEquipMateria()
	{
		RequestHelper.removeAllEquipMateria(this, this.SelectedMateriaData);
	}

	/// <summary>
	/// Processing after successful request of onRemoveAllEquipMateria.
	/// </summary>
	/// <param name="response">Object acquired as a result of success.</param>
	public void onRemoveAllEquipMateria(RemoveAllEquipMateriaResponse response)
	{
		// 一括装備解除ができたかどうかは、メイン画面へ戻ってからわかる
		this.SelectedMateriaData.IsEquipped = false;
		// The local flag is cleared and written to gv without fetching fresh data, so later menus
		// treat the materia as unequipped.
		UniqueComponent<gv>.Instance.CustomSelectedMateria = this.SelectedMateriaData;
		
		UniqueComponent<MessageBox>.Instance.open(
			string.Empty,
			string.Format(Localization.Get("Message_Menu_Custom_MateriaSelected_LumpRemoveSuccess"),
				Localization.Get(this.SelectedMateriaData.Name),
				this.SelectedMateriaData.Level),
			MessageBox.Kind.Ok,
		(selected) => {
			// After the message closes, the remove button is disabled and the equip marker hidden
			// directly, without calling setData again.
			this.buttonRemove.isEnabled = false;
			this.isEquip.SetActive(false);
		});
	}

	/// <summary>
 	/// Processing when request of onRemoveAllEquipMateria fails.
 	/// </summary>
	/// <param name="errorCode">Error code.</param>
	public void onRemoveAllEquipMateriaFailed(int errorCode)
	{
		Logger.error("===call onChangeEquipWeaponFailed===");
		
		switch (errorCode)
		{
			case 60: // 該当する魔晶石がみつからない (サーバ判定値)
				// Same not-found message as for the protect request.
				UniqueComponent<MessageBox>.Instance.open(
					Localization.Get("Error_Message"),
					Localization.Get("Error_Materia_Not_Exist"),
					MessageBox.Kind.Ok);
				break;
			default:
				// Retry sends the remove-all request again for the same materia.
				MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
					if (type == CommonErrorHelper.Type.Title)
					{
						MenuHelper.changeSceneTitle();
					}
					else if (type == CommonErrorHelper.Type.Retry)
					{
						this.requestRemoveAllEquipMateria();
					}
				});
				break;
		}
	}
}
