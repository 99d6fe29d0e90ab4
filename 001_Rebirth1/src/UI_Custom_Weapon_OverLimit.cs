/*
 * Drives the weapon over-limit menu: on entry it sends a pre-composition request for the selected
 * weapon and, in parallel, fetches the consumable item list and then the weapon list. Those three
 * replies fill the weapon status panel, the two ticket counts and the gil and material shortage
 * flags. The shortage flags and ticket counts pick which start button is shown and what each click
 * does. Confirming a choice sends the over-limit request with an optional ticket; success plays a
 * timed direction, then opens the result menu. Fade-in waits until both the pre-composition and
 * weapon-list replies have arrived.
 */
using Rebirth1.Model;
using Rebirth1.Network;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;
using UnityLibs;

public partial class UI_Custom_Weapon_OverLimit : MenuContents, PreCompositionListener.IEventListener, GetWeaponListListener.IEventListener, GetConsumptionItemListListener.IEventListener, OverLimitWeaponListener.IEventListener
{
	private enum TicketKind
	{
		WeaponOverLimitTicket,
		OverLimitTicket
	}

	/// <summary>
	/// Values double as indices into windowList, so Initial is element 0 and ProcessSelect is
	/// element 1.
	/// </summary>
	private enum WindowKind
	{
		Initial,
		ProcessSelect
	}

	/// <summary>
	/// Shows only the window of the given kind; windowList is indexed by WindowKind.
	/// </summary>
	private void changeWindow(WindowKind kind)
	{
		for (int i = 0; i < windowList.Length; i++)
		{
			if (windowList[i] != null)
			{
				windowList[i].SetActive(i == (int)kind);
			}
		}
	}

	/// <summary>
	/// The path the player chose on the process-select window; it decides whether a ticket goes
	/// with the over-limit request.
	/// </summary>
	private enum ProcessSelectType
	{
		NeedMaterial,
		OverLimitTicket
	}

	[SerializeField]
	private GameObject weaponStatusParent;

	private UI_WeaponStatus weaponStatus;

	[SerializeField]
	private GameObject materialIcon;

	[SerializeField]
	private GameObject materialIconBackground;

	[SerializeField]
	private UISprite materialRarity;

	[SerializeField]
	private UILabel materialName;

	[SerializeField]
	private UILabel materialLevel;

	[SerializeField]
	private UILabel successValue;

	[SerializeField]
	private UILabel costValue;

	[SerializeField]
	private GameObject feverParent;

	[SerializeField]
	private Vector3 feverPosition;

	[SerializeField]
	private UISprite[] initialWindowTicketIcons;

	[SerializeField]
	private UISprite[] initialWindowTicketIconBackgrounds;

	[SerializeField]
	private UISprite[] initialWindowTicketRarities;

	[SerializeField]
	private UILabel[] initialWindowTicketCountValues;

	[SerializeField]
	private UISprite[] buttonSpriteList;

	[SerializeField]
	private GameObject[] windowList;

	[SerializeField]
	private UISprite[] processSelectWindowTicketIcons;

	[SerializeField]
	private UISprite[] processSelectWindowTicketIconBackgrounds;

	[SerializeField]
	private UISprite[] processSelectWindowTicketRarities;

	[SerializeField]
	private UILabel[] processSelectWindowTicketCountValues;

	[SerializeField]
	private UIGrid shortageGrid;

	[SerializeField]
	private GameObject[] shortageItemList;

	[SerializeField]
	private UILabel[] shortageItemNames;

	[SerializeField]
	private UILabel[] shortageItemLevels;

	[SerializeField]
	private UILabel shortageItemGil;

	[SerializeField]
	private GameObject notShortageDescription;

	[SerializeField]
	private UILabel descriptionNotUseTicket;

	[SerializeField]
	private UISprite[] overLimitTicketButtonSpriteList;

	[SerializeField]
	private UISprite[] notUseTicketButtonSpriteList;

	/// <summary>
	/// Length of the direction in seconds; Update multiplies it by 1000 to compare with the
	/// stopwatch, so the default 10 ends it at 10000 ms.
	/// </summary>
	[SerializeField]
	private float directionSecond = 10f;

	[SerializeField]
	private GameObject direction;

	/// <summary>
	/// The weapon being raised, copied from the global selection on entry; it stays the
	/// pre-over-limit weapon even after success replaces the global selection.
	/// </summary>
	private Weapon SelectedWeaponData;

	/// <summary>
	/// Ticket sent with the last over-limit request, or null when no ticket was used;
	/// startDirection passes the same value on to the direction.
	/// </summary>
	private Item Ticket
	{
		get;
		set;
	}

	/// <summary>
	/// True while the direction plays; Update checks it every frame to decide when to end the
	/// direction.
	/// </summary>
	private bool IsRunDirection
	{
		get;
		set;
	}

	private GameObject DirectionObject
	{
		get;
		set;
	}

	private Stopwatch DirectionStopwatch
	{
		get;
		set;
	}

	private bool IsFadeIn
	{
		get;
		set;
	}

	private Item WeaponOverLimitTicket
	{
		get;
		set;
	}

	private Item OverLimitTicket
	{
		get;
		set;
	}

	private long WeaponOverLimitTicketCount
	{
		get;
		set;
	}

	private long OverLimitTicketCount
	{
		get;
		set;
	}

	/// <summary>
	/// Set when the over-limit cost is greater than the player's gil; an equal amount counts as
	/// enough.
	/// </summary>
	private bool IsGilShort
	{
		get;
		set;
	}

	/// <summary>
	/// Only settled once the weapon list arrives; it is false until then.
	/// </summary>
	private bool IsMaterialShort
	{
		get;
		set;
	}

	private ProcessSelectType SelectedProcess
	{
		get;
		set;
	}

	/// <summary>
	/// The click-back handler is registered before any request goes out, so Back works while
	/// replies are pending. The request chains then run in parallel, and the initial window is
	/// shown at once.
	/// </summary>
	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		SelectedWeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
		preComposition();
		setInitialWindow();
		changeWindow(WindowKind.Initial);
	}

	/// <summary>
	/// Ends the direction once the stopwatch reaches directionSecond, or earlier on a mouse press
	/// or tap. IsRunDirection keeps this inert outside the direction.
	/// </summary>
	private void Update()
	{
		if (IsRunDirection && ((DirectionStopwatch != null && DirectionStopwatch.ElapsedMilliseconds >= directionSecond * 1000f) || Input.GetMouseButtonDown(0)))
		{
			endDirection();
		}
	}

	private void preComposition()
	{
		RequestHelper.preComposition(this, SelectedWeaponData.Id, GameEnum.CustomCategory.Weapon, GameEnum.CustomExecuteType.OverLimit, null);
	}

	/// <summary>
	/// The pre-weapon result goes into the global store before the panel is built. This is one of
	/// the two calls startFadeInCustom needs before the screen fades in.
	/// </summary>
	public void onPreComposition(PreCompositionResponse response)
	{
		Logger.info("===call onPreCompositionSuccess===");
		UniqueComponent<gv>.Instance.OverLimitWeaponResult = response.PreWeaponResult;
		setWeaponData(response);
		createCommonObject();
		startFadeInCustom();
	}

	/// <summary>
	/// Title returns to the title scene and Retry sends the same pre-composition request again;
	/// other outcomes are left to the common error handler.
	/// </summary>
	public void onPreCompositionFailed(int errorCode)
	{
		Logger.error("===call onPreCompositionFailed===");
		MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
			else if (type == CommonErrorHelper.Type.Retry)
			{
				preComposition();
			}
		});
	}

	/// <summary>
	/// Skips all UI work when the menu object is inactive, so a reply that arrives after the menu
	/// was left builds nothing. The old status panel is destroyed first, so repeated replies never
	/// stack panels.
	/// </summary>
	private void setWeaponData(PreCompositionResponse response)
	{
		if (base.gameObject.activeSelf)
		{
			UniqueComponent<gv>.Instance.CustomWeaponAddValue = response.PreWeaponResult;
			destroyAllChilds(weaponStatusParent);
			GameObject gameObject = UI_WeaponStatus.create(base.gameObject, weaponStatusParent, SelectedWeaponData, response.PreWeaponResult, false, false, true, UI_WeaponStatus.DefaultTab.BaseStatus, 0L, 0);
			weaponStatus = gameObject.GetComponent<UI_WeaponStatus>();
			gameObject.transform.localPosition = Vector3.zero;
			AssetBundleHelper.Instance.loadIcon(materialIcon, SelectedWeaponData);
			NGUIUtils.setSprite(materialIconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, SelectedWeaponData.Rarity));
			materialRarity.spriteName = MenuHelper.getRaritySpriteName(SelectedWeaponData.Rarity);
			materialName.text = Localization.Get(SelectedWeaponData.Name);
			materialLevel.text = string.Format(Localization.Get("Label_Menu_Custom_Weapon_OverLimit_WeaponMaterialLevel"), SelectedWeaponData.CurrentLimitLevel);
			costValue.text = MenuHelper.getGilString(SelectedWeaponData.OverLimitCost);
			successValue.text = string.Format(Localization.Get("Label_Common_GreatSuccessProb"), response.GreatSuccessProb);
			// Cost colour comes from the same OverLimitCost shown above it, so text and colour
			// stay consistent.
			costValue.color = MenuHelper.getNecessaryCostTextColor(SelectedWeaponData.OverLimitCost);
		}
	}

	/// <summary>
	/// Slot 0 always shows the weapon-specific over-limit ticket and slot 1 the general one,
	/// matching the order the counts are written in onGetConsumptionItemList. An empty asset name
	/// skips only the icon load; background and rarity are still set.
	/// </summary>
	private void setInitialWindow()
	{
		if (!string.IsNullOrEmpty(UniqueComponent<gv>.Instance.WeaponOverLimitTicketAssetName))
		{
			AssetBundleHelper.Instance.loadIcon(initialWindowTicketIcons[0].gameObject, UniqueComponent<gv>.Instance.WeaponOverLimitTicketAssetName);
		}
		NGUIUtils.setSprite(initialWindowTicketIconBackgrounds[0], MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.WeaponOverLimitTicketRarity, UniqueComponent<gv>.Instance.WeaponOverLimitTicketIconBackground));
		initialWindowTicketRarities[0].spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.WeaponOverLimitTicketRarity);
		if (!string.IsNullOrEmpty(UniqueComponent<gv>.Instance.OverLimitTicketAssetName))
		{
			AssetBundleHelper.Instance.loadIcon(initialWindowTicketIcons[1].gameObject, UniqueComponent<gv>.Instance.OverLimitTicketAssetName);
		}
		NGUIUtils.setSprite(initialWindowTicketIconBackgrounds[1], MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.OverLimitTicketRarity, UniqueComponent<gv>.Instance.OverLimitTicketIconBackground));
		initialWindowTicketRarities[1].spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.OverLimitTicketRarity);
		// The loading overlay shown here is hidden by either consumption-list callback.
		UniqueComponent<NowLoading>.Instance.show();
		RequestHelper.getConsumptionItemList(this);
	}

	/// <summary>
	/// Counts are cleared before the scan, so a ticket from an earlier reply never lingers. If the
	/// list holds several entries of one ticket type, the last one wins.
	/// </summary>
	public void onGetConsumptionItemList(List<Item> result)
	{
		Logger.info("===onGetConsumptionItemList===");
		UniqueComponent<NowLoading>.Instance.hide();
		WeaponOverLimitTicket = null;
		WeaponOverLimitTicketCount = 0;
		OverLimitTicket = null;
		OverLimitTicketCount = 0;
		foreach (Item item in result)
		{
			if (item.TicketType == GameEnum.MaterialType.WeaponOverLimitTicket)
			{
				WeaponOverLimitTicket = item;
				WeaponOverLimitTicketCount = item.Count;
			}
			else if (item.TicketType == GameEnum.MaterialType.OverLimitTicket)
			{
				OverLimitTicket = item;
				OverLimitTicketCount = item.Count;
			}
		}
		// A ticket type that is missing from the list shows as 0.
		initialWindowTicketCountValues[0].text = WeaponOverLimitTicketCount.ToString();
		initialWindowTicketCountValues[1].text = OverLimitTicketCount.ToString();
		// Example: a cost of 5000 against 4999 gil sets the flag, while 5000 against 5000 does
		// not.
		IsGilShort = (SelectedWeaponData.OverLimitCost > UniqueComponent<gv>.Instance.My.Gil);
		IsMaterialShort = false;
		// The weapon list is only requested after the ticket counts are known, because
		// onGetWeaponList uses those counts to pick the button.
		UniqueComponent<NowLoading>.Instance.show();
		RequestHelper.getWeaponList(this, SelectedWeaponData.WeaponId);
	}

	public void onGetConsumptionItemListFailed()
	{
		Logger.info("===onGetConsumptionItemListFailed===");
		UniqueComponent<NowLoading>.Instance.hide();
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	/// <summary>
	/// A material exists when some other weapon, by Id, has at least the selected weapon's level.
	/// Example: selected Id 7 at level 30 with a list of Id 7 level 30 and Id 9 level 25 is short,
	/// and adding Id 12 level 30 clears the shortage.
	/// </summary>
	public void onGetWeaponList(List<Weapon> list)
	{
		UniqueComponent<NowLoading>.Instance.hide();
		IsMaterialShort = true;
		foreach (Weapon item in list)
		{
			if (SelectedWeaponData.Id != item.Id && SelectedWeaponData.Level <= item.Level)
			{
				IsMaterialShort = false;
				break;
			}
		}
		// Index 0 is shown when nothing is short. Index 1 is shown when something is short but a
		// ticket of either kind is held, and index 2 when something is short and no ticket is
		// held. Only the matching button sprite is left active.
		int activeButtonIndex = 0;
		if (!IsGilShort && !IsMaterialShort)
		{
			activeButtonIndex = 0;
		}
		else
		{
			if (OverLimitTicketCount > 0 || WeaponOverLimitTicketCount > 0)
			{
				activeButtonIndex = 1;
			}
			else
			{
				activeButtonIndex = 2;
			}
		}
		for (int i = 0; i < buttonSpriteList.Length; i++)
		{
			buttonSpriteList[i].gameObject.SetActive(activeButtonIndex == i);
		}
		startFadeInCustom();
	}

	public void onGetWeaponListFailed()
	{
		Logger.error("===call onGetWeaponListFailed===");
		UniqueComponent<NowLoading>.Instance.hide();
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	/// <summary>
	/// The first call only arms the flag; the second starts the fade-in. This way the screen
	/// appears only after both the pre-composition and weapon-list replies have come in, in either
	/// order.
	/// </summary>
	private void startFadeInCustom()
	{
		if (IsFadeIn)
		{
			startFadeIn();
		}
		IsFadeIn = true;
	}

	/// <summary>
	/// Holding any ticket always opens the process-select window first, even when gil or material
	/// is short. Without tickets, gil shortage is reported before material shortage. With no
	/// shortage at all, it goes straight to the material menu.
	/// </summary>
	public void onClick_SelectedMaterialWeapon()
	{
		Logger.info("Click => Custom_Weapon_OverLimit");
		if (WeaponOverLimitTicketCount > 0 || OverLimitTicketCount > 0)
		{
			changeWindow(WindowKind.ProcessSelect);
		}
		else if (IsGilShort)
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
		}
		else if (IsMaterialShort)
		{
			// Dismissing the material-shortage message still opens the material menu.
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Material_Not_Exists"), MessageBox.Kind.Ok, delegate
			{
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_OverLimitWeaponMaterial");
			}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
		}
		else
		{
			UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_OverLimitWeaponMaterial");
		}
	}

	private void createCommonObject()
	{
		destroyAllChilds(feverParent);
		UI_Fever.create(feverParent, feverPosition, base.gameObject);
	}

	/// <summary>
	/// windowList[1] is the process-select window, so Back first returns from it to the initial
	/// window and only leaves the menu from the initial window.
	/// </summary>
	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		if (windowList[1].activeInHierarchy)
		{
			changeWindow(WindowKind.Initial);
		}
		else
		{
			UniqueComponent<MenuController>.Instance.back();
		}
	}

	/// <summary>
	/// Replaces the localized great-success text with a bare percentage, for example 35 becomes
	/// "35%".
	/// </summary>
	public void onChargeFeverGauge(int greatSuccessProb)
	{
		successValue.text = string.Format("{0}%", greatSuccessProb);
	}

	public void onClick_SelectOverLimitTicket()
	{
		Logger.info("Click => SelectOverLimitTicket");
		overLimitWeaponConfirm(ProcessSelectType.OverLimitTicket);
	}

	/// <summary>
	/// Applies the same gil-then-material checks as the initial button, minus the ticket branch,
	/// before opening the material menu.
	/// </summary>
	public void onClick_SelectNeedMaterial()
	{
		Logger.info("Click => SelectNeedMaterial");
		if (IsGilShort)
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
		}
		else if (IsMaterialShort)
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Material_Not_Exists"), MessageBox.Kind.Ok, delegate
			{
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_OverLimitWeaponMaterial");
			}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
		}
		else
		{
			UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_OverLimitWeaponMaterial");
		}
	}

	/// <summary>
	/// SelectedProcess is stored before the dialog opens, so a Retry in onOverLimitWeaponFailed
	/// repeats the same choice. The message key is formatted with the weapon's localized name and
	/// level.
	/// </summary>
	private void overLimitWeaponConfirm(ProcessSelectType type)
	{
		SelectedProcess = type;
		string empty = string.Empty;
		switch (type)
		{
		case ProcessSelectType.NeedMaterial:
			empty = "Message_Menu_Custom_Weapon_OverLimitWeaponMaterial_Check";
			break;
		case ProcessSelectType.OverLimitTicket:
			// The weapon-specific ticket is preferred whenever one is held; the general ticket is
			// named only when none is. overLimitWeapon must follow the same rule.
			if (WeaponOverLimitTicketCount > 0)
			{
				empty = "Message_Menu_Custom_Weapon_OverLimit_Check_WeaponOverLimitTicket";
			}
			else
			{
				empty = "Message_Menu_Custom_Weapon_OverLimit_Check_OverLimitTicket";
			}
			break;
		}
		UniqueComponent<IconMessageBox>.Instance.open(string.Empty, string.Format(Localization.Get(empty), Localization.Get(SelectedWeaponData.Name), SelectedWeaponData.Level), IconMessageBox.Kind.YesNo, delegate(IconMessageBox.Selected selected)
		{
			if (selected == IconMessageBox.Selected.Yes)
			{
				// The request goes out only on Yes; No or closing the dialog leaves the screen
				// unchanged.
				overLimitWeapon(type);
			}
		}, IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Confirm_Menu_Custom_Weapon_OverLimitWeaponMaterial_Yes", "Label_Menu_Cancel");
		// Icon and icon info are applied after open, on the same dialog instance.
		UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Weapon, SelectedWeaponData, SelectedWeaponData.Rarity);
		UniqueComponent<IconMessageBox>.Instance.setIconInfo(SelectedWeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId, SelectedWeaponData.Protected, SelectedWeaponData.IsNew, UniqueComponent<gv>.Instance.My.isPresetWeapon(SelectedWeaponData.Id));
	}

	/// <summary>
	/// Picks the ticket with the same preference as the confirmation text, so the ticket named in
	/// the dialog is the one sent. NeedMaterial sends no ticket.
	/// </summary>
	private void overLimitWeapon(ProcessSelectType type)
	{
		switch (type)
		{
		case ProcessSelectType.NeedMaterial:
			Ticket = null;
			break;
		case ProcessSelectType.OverLimitTicket:
			if (WeaponOverLimitTicketCount > 0)
			{
				Ticket = WeaponOverLimitTicket;
			}
			else
			{
				Ticket = OverLimitTicket;
			}
			break;
		}
		RequestHelper.overLimitWeapon(this, SelectedWeaponData.Id, "0", Ticket);
	}

	/// <summary>
	/// The upgraded weapon replaces the global selection before the direction starts.
	/// </summary>
	public void onOverLimitWeapon(OverLimitWeaponResponse response)
	{
		Logger.info("===call onOverLimitWeapon===");
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = response.OverLimitWeapon;
		startDirection(response);
	}

	/// <summary>
	/// The menu camera is disabled and the global filter shown while the direction plays.
	/// endDirection undoes both, and the stopwatch started last drives the timeout in Update.
	/// </summary>
	private void startDirection(OverLimitWeaponResponse response)
	{
		IsRunDirection = true;
		MenuHelper.setCameraEnable(isEnable: false);
		UniqueComponent<GlobalFilter>.Instance.show(true);
		DirectionObject = DirectionEvolutionBike.create(direction, SelectedWeaponData, null, response, Ticket);
		DirectionStopwatch = new Stopwatch();
		DirectionStopwatch.Start();
	}

	/// <summary>
	/// Tears down in reverse of startDirection. Every window is hidden before the result menu is
	/// selected, so neither panel stays visible behind it.
	/// </summary>
	private void endDirection()
	{
		DirectionStopwatch.Stop();
		UnityEngine.Object.Destroy(DirectionObject);
		UniqueComponent<GlobalFilter>.Instance.hide();
		MenuHelper.setCameraEnable(isEnable: true);
		IsRunDirection = false;
		for (int i = 0; i < windowList.Length; i++)
		{
			if (windowList[i] != null)
			{
				windowList[i].SetActive(value: false);
			}
		}
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_ResultOverLimit");
	}

	/// <summary>
	/// Three error codes get their own message boxes with no retry. Any other code goes to the
	/// common handler, where Retry resends with the stored SelectedProcess and so picks the ticket
	/// again from the current counts.
	/// </summary>
	public void onOverLimitWeaponFailed(int errorCode)
	{
		Logger.info("===call onOverLimitWeaponFailed===");
		switch (errorCode)
		{
		case 40:
			UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
			break;
		case 201:
			UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Over_Limit_Weapon_Failed"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
			break;
		case 246:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_OverLimitTicket_Not_Exists"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
			break;
		default:
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
			{
				if (type == CommonErrorHelper.Type.Title)
				{
					MenuHelper.changeSceneTitle();
				}
				else if (type == CommonErrorHelper.Type.Retry)
				{
					overLimitWeapon(SelectedProcess);
				}
			});
			break;
		}
	}
}
