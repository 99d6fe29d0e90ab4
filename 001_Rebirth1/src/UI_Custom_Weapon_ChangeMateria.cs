/*
 * Runs a Unity menu screen that moves materia between a weapon's four slots and the player's
 * materia list. onEnter fills the four-slot EquipmentMaterias array with placeholder materia whose
 * Id is "0", draws the weapon, and requests the materia list. onGetMateriaList then puts each
 * equipped materia into its slot and builds list items for the rest. Taps on slots and list items
 * drive a small state machine (Status plus SelectNumber) that swaps entries between the slot array
 * and the list items. Leaving sends the slots to the server only when IsChanged is set, then
 * refetches the weapon, and onGetWeapon finishes the leave.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// The listener interfaces let RequestHelper report back to this instance through onGetMateriaList,
/// onChangeEquipMateria, onChangeEquipMateriaFailed, onGetWeapon and onGetWeaponFailed.
/// </summary>
public class UI_Custom_Weapon_ChangeMateria : MenuContents , GetWeaponListener.IEventListener, ChangeEquipMateriaListener.IEventListener, IGetMateriaListListener
{

	/// <summary>
	/// The per-slot serialized lists (materiaIcons, weaponMateriaLock, materiaBackGround,
	/// materiaPossesion, materiaLevels, materiaNames, equipMateriaButton) are indexed 0 to 3, so
	/// each needs at least this many entries.
	/// </summary>
	private const int MateriaSlotCount = 4;

    /// <summary>
    /// Under None nothing is picked. Under Equip a weapon slot is picked and SelectNumber is its
    /// slot index. Under List a list item is picked and SelectNumber is that item's Order.
    /// </summary>
    public enum MateriaSelectedStatus
    {
        None,
        Equip,
        List,
    }

    /// <summary>
    /// Tells onLongPress whether PressNumber is a slot index (Equip) or a list item Order (List).
    /// </summary>
    public enum PressType
    {
        Equip,
        List,
    }

    /// <summary>
    /// First to Fourth are cast to int and used as slot indexes 0 to 3. None has the value 4 and is
    /// only returned by selectMyMateria, never used as an index.
    /// </summary>
    public enum EquipMateriaOrder
    {
        First,
        Second,
        Third,
        Fourth,
        None,
    }

#region move to Grid 
	// 装備アイコン
	[SerializeField]
	private GameObject weaponIcon;
	// 装備アイコン背景
	[SerializeField]
	private GameObject iconBackground;
	// 装備状態アイコン表示・非表示
	[SerializeField]
	private GameObject isEquip;
	// 保護状態アイコン表示・非表示
	[SerializeField]
	private GameObject isProtect;
	// NEW表示・非表示
	[SerializeField]
	private GameObject isNew;
	// アンチエネミー付与状態アイコン表示・非表示
	[SerializeField]
	private GameObject isAntiEnemy;
	// レアリティ
	[SerializeField]
	private UISprite rarity;
	// マテリア画像
	[SerializeField]
	private List<GameObject> materiaIcons;
	// 装備中のマテリアアイコン
	[SerializeField]
	private List<GameObject> weaponMateriaLock;
	// マテリアの背景
	[SerializeField]
	private List<GameObject> materiaBackGround; 
	// 「効果なし」
	[SerializeField]
	private List<GameObject> materiaNoEffect;
	// マテリア接続画像
	[SerializeField]
	private List<GameObject> materiaConnections;
	// マテリア接続エフェクト
	[SerializeField]
	private List<GameObject> materiaConnectionEffect;
	// マテリア所持数
	[SerializeField]
	private List<GameObject> materiaPossesion;
	// マテリア所持数の下地
	[SerializeField]
	private GameObject materiaPossesionBase;
	// 名前
	[SerializeField]
	private UILabel name;
	// レベル
	[SerializeField]
	private UILabel level;

    //共通部品の親GameObject
    [SerializeField]
    private GameObject customBoxParent;

    //共通部品生成位置
    [SerializeField]
    private Vector3 customBoxPosition;
#endregion
    // 並び替え
    [SerializeField]
	private GameObject sort;
	// マテリアの情報
	[SerializeField]
	private List<UILabel> materiaValues;
	// マテリアのLv
	[SerializeField]
	private List<UILabel> materiaLevels;
	// マテリアの名前
	[SerializeField]
	private List<UILabel> materiaNames;
	// スクロールビュー
	[SerializeField]
	private GameObject scrollView;
	// マテリア
	[SerializeField]
	private GameObject materiaParent;
	// 並び替えラベル
	[SerializeField]
	private UILabel sortLabel;
	// 並び替えボタン
	[SerializeField]
	private UIButton sortButton;
	// 並び替えウインドウ
	[SerializeField]
	private GameObject sortWindow;
	// マテリア選択カーソル
	[SerializeField]
	private GameObject selectCursor;
	// マテリア選択メッセージ
	[SerializeField]
	private GameObject selectMessage;
	// マテリア装着中情報のアイコン
	[SerializeField]
	private GameObject equipMateriaIcon;
	// マテリア装着中情報のレベル
	[SerializeField]
	private GameObject equipMateriaLevel;
	// マテリア装着中情報の名前
	[SerializeField]
	private GameObject equipMateriaName;
	// マテリア装着中情報の効果
	[SerializeField]
	private GameObject equipMateriaInfo;
	// マテリアへのあたり判定
	[SerializeField]
	private GameObject materaiCollider;
	// マテリア装着の解除ボタン
	[SerializeField]
	private GameObject removeButton;
	// マテリア装着の解除ボタンの押下判定
	[SerializeField]
	private UIButton removeUIButton;

	// マテリア選択時の音
	[SerializeField]
	private AudioClip audioClipMateriaSelect;
	// マテリア装着時の音
	[SerializeField]
	private AudioClip audioClipMateriaEquip;
	// マテリア入れ替え時の音
	[SerializeField]
	private AudioClip audioClipMateriaExchange;
	// マテリア解除時の音
	[SerializeField]
	private AudioClip audioClipMateriaRelease;
	// マテリア長押し時の音
	[SerializeField]
	private AudioClip audioClipHoldGeneral;

	/// <summary>
	/// Built in onEnter and handed to the sort window by onClick_Sort. It is set to null again when
	/// the screen is left.
	/// </summary>
	private List<GridBase.SortType> SortList;

	private string[] FilterList;

	/// <summary>
	/// Compared with TotalMilliseconds, so it is a hold time in milliseconds.
	/// </summary>
	[SerializeField]
	private float ExecutePressTime;

	/// <summary>
	/// One button per slot. setUnlockMateriaSlot enables only the unlocked ones.
	/// </summary>
	[SerializeField]
	private UIButton[] equipMateriaButton;

	/// <summary>
	/// Saved in onLeave so that onGetWeapon can complete the leave after the asynchronous server
	/// calls return.
	/// </summary>
	private MenuContents.CompleteEventHandler handler;

	/// <summary>
	/// A copy of the four slot entries taken in onLeave. changeEquipMateria sends it, including
	/// when an error dialog retries the call.
	/// </summary>
	private List<Materia> EquipMateriaList;

	/// <summary>
	/// Always four entries. An empty slot holds a new Materia with Id "0" and no AssetBundleName.
	/// Code tests emptiness either by Id != "0" or by AssetBundleName == null, depending on the
	/// method.
	/// </summary>
	private Materia[] EquipmentMaterias { get; set; }

	private Materia SelectedMateria { get; set; }

	private MateriaSelectedStatus Status { get; set; }

	/// <summary>
	/// Holds a slot index while Status is Equip and a list Order while Status is List.
	/// </summary>
	private int SelectNumber { get; set; }

	private Weapon SelectedWeapon { get; set; }

	private ChangeWeaponMateriaGrid MyGrid { get; set; }

	private PressType PressTarget { get; set; }

	/// <summary>
	/// Slot index or list Order of the current press, read according to PressTarget.
	/// </summary>
	private int PressNumber { get; set; }

	private DateTime PressStartTime { get; set; }

	/// <summary>
	/// Set by slot presses and cleared on release. Update also clears it after firing the long
	/// press, so each press fires at most once.
	/// </summary>
	private bool IsTap { get; set; }

	/// <summary>
	/// Decides in changeEquipMateria whether the slots are sent to the server when the screen is
	/// left.
	/// </summary>
	private bool IsChanged { get; set; }

	private void Awake()
	{
		UI_ButtonLabelColor.setActive(sortButton, true, true);
		UI_ButtonLabelColor.setActive(removeUIButton, true, true);
	}

	/// <summary>
	/// SelectedWeapon must be read before setWeaponStatus and setUnlockMateriaSlot use it. The
	/// materia list request is asynchronous, and the fade-in runs only when onGetMateriaList
	/// completes.
	/// </summary>
	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		SelectedWeapon = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
		// Every slot starts empty; the materia list fills the equipped ones (setEquipMateriaInfo).
		EquipmentMaterias = new Materia[MateriaSlotCount];
		for (int slot = 0; slot < MateriaSlotCount; slot++)
		{
			EquipmentMaterias[slot] = new Materia();
			EquipmentMaterias[slot].Id = "0";
		}
		Status = MateriaSelectedStatus.None;
		IsChanged = false;
		createCommonObject();
		setWeaponStatus();
		setUnlockMateriaSlot();
		selectCursor.SetActive(false);
		equipMateriaInfo.SetActive(false);
		removeButton.SetActive(false);
		materaiCollider.SetActive(true);
		NGUIUtils.setText(selectMessage, Localization.Get("Menu_Custom_Weapon_ChangeMateria_SelectMessage"));
		SortList = new List<GridBase.SortType>
		{
			GridBase.SortType.GetTiming,
			GridBase.SortType.Sort,
			GridBase.SortType.Rarity,
			GridBase.SortType.Category,
			GridBase.SortType.EffectValue,
			GridBase.SortType.Charge,
			GridBase.SortType.Element,
			GridBase.SortType.Level,
			GridBase.SortType.MaxLevel,
			GridBase.SortType.AttackElementFire,
			GridBase.SortType.AttackElementThunder,
			GridBase.SortType.AttackElementFreeze,
			GridBase.SortType.AttackElementWater,
			GridBase.SortType.AttackElementAir,
			GridBase.SortType.AttackElementEarth,
			GridBase.SortType.AttackElementGravity,
			GridBase.SortType.AttackElementPoison,
			GridBase.SortType.AttackElementHoly,
			GridBase.SortType.AttackElementNone
		};
		// Filter slot 0 is favourite priority and slot 1 the evolve filter, as onSetSort reads them.
		FilterList = new string[2] { "Label_SortFilterWindow_FilterFavorite", "Label_SortFilterWindow_FilterEvolve" };
		// Fetched before the materia request because onGetMateriaList sorts with
		// MyGrid.customSort.
		MyGrid = materiaParent.GetComponent<ChangeWeaponMateriaGrid>();
		// The default sort is acquisition timing, ascending.
		UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(gameObject, "HaveMateria", GridBase.SortType.GetTiming, GridBase.OrderType.Ascending);
		RequestHelper.getMateriaList(this);
		base.onEnter(handler);
	}

	/// <summary>
	/// Clears earlier children first so that repeated entries to the screen do not stack copies of
	/// the shared box.
	/// </summary>
	private void createCommonObject()
	{
		destroyAllChilds(customBoxParent);
		UI_CustomBox.create(customBoxParent, customBoxPosition, UI_CustomBox.CustomType.Materia);
	}

	/// <summary>
	/// Slot i (0-based) is enabled when i + 1 &lt;= UnlockMateriaSlotNum. For example,
	/// UnlockMateriaSlotNum 2 enables slots 0 and 1 and shows the lock on slots 2 and 3.
	/// </summary>
	private void setUnlockMateriaSlot()
	{
		for (int slot = 0; slot < MateriaSlotCount; slot++)
		{
			UIButton button = equipMateriaButton[slot].GetComponent<UIButton>();
			button.isEnabled = slot + 1 <= SelectedWeapon.UnlockMateriaSlotNum;
			weaponMateriaLock[slot].SetActive(slot + 1 > SelectedWeapon.UnlockMateriaSlotNum);
		}
		// Runs after the loop, so its lock settings replace the ones just made.
		controlMateriaDisplay();
	}

	/// <summary>
	/// A lock icon shows only on a slot that is neither released nor closed. A closed slot loses
	/// its background.
	/// </summary>
	private void controlMateriaDisplay()
	{
		weaponMateriaLock[0].SetActive(!SelectedWeapon.isReleaseMateria1() && !SelectedWeapon.isClosedMateria1());
		materiaBackGround[0].SetActive(!SelectedWeapon.isClosedMateria1());
		weaponMateriaLock[1].SetActive(!SelectedWeapon.isReleaseMateria2(null) && !SelectedWeapon.isClosedMateria2());
		materiaBackGround[1].SetActive(!SelectedWeapon.isClosedMateria2());
		weaponMateriaLock[2].SetActive(!SelectedWeapon.isReleaseMateria3(null) && !SelectedWeapon.isClosedMateria3());
		materiaBackGround[2].SetActive(!SelectedWeapon.isClosedMateria3());
		weaponMateriaLock[3].SetActive(!SelectedWeapon.isReleaseMateria4(null) && !SelectedWeapon.isClosedMateria4());
		materiaBackGround[3].SetActive(!SelectedWeapon.isClosedMateria4());
	}

	/// <summary>
	/// A weapon with no unlocked slots has nothing to save, so teardown and base.onLeave happen at
	/// once with no server call. Otherwise base.onLeave waits until onGetWeapon.
	/// </summary>
	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		if (SelectedWeapon.UnlockMateriaSlotNum == 0L)
		{
			destroyAllChilds(materiaParent);
			SortList = null;
			MyGrid.sorting = UIGrid.Sorting.Custom;
			this.handler = handler;
			base.onLeave(this.handler);
			return;
		}
		EquipMateriaList = new List<Materia>();
		for (int slot = 0; slot < MateriaSlotCount; slot++)
		{
			EquipMateriaList.Add(EquipmentMaterias[slot]);
		}
		this.handler = handler;
		changeEquipMateria();
	}

	/// <summary>
	/// Both branches end in onGetWeapon. The changed branch goes there through
	/// onChangeEquipMateria, which requests the weapon after the save.
	/// </summary>
	private void changeEquipMateria()
	{
		if (IsChanged)
		{
			RequestHelper.changeEquipMateria(this, SelectedWeapon.Id, EquipMateriaList);
		}
		else
		{
			// The global filter is shown while the request is pending. onGetWeapon and
			// onGetWeaponFailed hide it.
			UniqueComponent<GlobalFilter>.Instance.show(false);
			RequestHelper.getWeapon(this, SelectedWeapon.Id);
		}
	}

	/// <summary>
	/// isEquip shows for the equipped weapon or a preset weapon. setPresetEquip is told true only
	/// when the weapon is a preset but not the equipped one. The level label shows Level against
	/// LimitLevel + OverLimitLevel.
	/// </summary>
	private void setWeaponStatus()
	{
		AssetBundleHelper.Instance.loadIcon(weaponIcon, SelectedWeapon, null, null);
		NGUIUtils.setSprite(iconBackground, MenuHelper.getIconBgSpriteName(GameEnum.Item.Weapon, UniqueComponent<gv>.Instance.CustomSelectedWeapon.Rarity));
		isEquip.SetActive(SelectedWeapon.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId || UniqueComponent<gv>.Instance.My.isPresetWeapon(SelectedWeapon.Id));
		MenuHelper.setPresetEquip(isEquip, SelectedWeapon.Id != UniqueComponent<gv>.Instance.My.EquipWeaponId && UniqueComponent<gv>.Instance.My.isPresetWeapon(SelectedWeapon.Id));
		isProtect.SetActive(SelectedWeapon.Protected);
		isNew.SetActive(SelectedWeapon.IsNew);
		isAntiEnemy.SetActive(SelectedWeapon.isAntiEnemyEnable(UniqueComponent<gv>.Instance.Now.ServerTime));
		rarity.spriteName = MenuHelper.getRaritySpriteName(SelectedWeapon.Rarity);
		name.text = Localization.Get(SelectedWeapon.Name);
		level.text = string.Format(Localization.Get("Label_Menu_Custom_ChangeMateria_Level"), SelectedWeapon.Level, SelectedWeapon.LimitLevel + SelectedWeapon.OverLimitLevel);
	}

	/// <summary>
	/// Does nothing if the screen was deactivated before the response arrived. Equipped materia go
	/// into slots, not the list. For example, with list [A in slot 2, B, C] and no tutorial, A is
	/// stored at EquipmentMaterias[1], B gets Order 0 and C gets Order 1.
	/// </summary>
	public void onGetMateriaList(List<Materia> list)
	{
		Logger.info("=======onGetMateriaList =>list======" + list.Count.ToString());
		if (!gameObject.activeSelf)
		{
			return;
		}
		destroyAllChilds(materiaParent);
		list.Sort(MyGrid.customSort);
		int order = 0;
		// In the tutorial the tutorial materia is created first with Order 0 so it heads the list.
		// The second loop skips it by Id.
		if (UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomEquipMateria)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (!setEquipMateriaInfo(list[i]) && list[i].Id == UniqueComponent<gv>.Instance.My.Tutorial.EquipMateriaId)
				{
					UI_ChangeMateriaItem.create(gameObject, materiaParent, list[i], order, false, true, null);
					order++;
					break;
				}
			}
		}
		for (int i = 0; i < list.Count; i++)
		{
			// Besides filtering, this call stores any matching materia into EquipmentMaterias.
			if (setEquipMateriaInfo(list[i]))
			{
				continue;
			}
			if (UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomEquipMateria && list[i].Id == UniqueComponent<gv>.Instance.My.Tutorial.EquipMateriaId)
			{
				continue;
			}
			UI_ChangeMateriaItem item = UI_ChangeMateriaItem.create(gameObject, materiaParent, list[i], order, false, true, null);
			if (UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial())
			{
				item.IsTutorialFilter = true;
			}
			order++;
		}
		setEquipStatus();
		NGUIUtils.resetScroll(scrollView, materiaParent);
		// Scrolling is locked while the equip tutorial is showing.
		scrollView.GetComponent<UIScrollView>().enabled = !UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomEquipMateria;
		startFadeIn();
	}

	/// <summary>
	/// Applies the grid's current materia filter to one list item.
	/// </summary>
	public void onCreate_Item(UI_ChangeMateriaItem item)
	{
		MyGrid.setEnableFilter(item.MateriaData, item);
	}

	/// <summary>
	/// The save succeeded, so the weapon is fetched again to pick up the new slot contents.
	/// </summary>
	public void onChangeEquipMateria(ChangeEquipMateriaResponse response)
	{
		UniqueComponent<GlobalFilter>.Instance.show(false);
		RequestHelper.getWeapon(this, SelectedWeapon.Id);
	}

	/// <summary>
	/// The listed codes show a materia-change error dialog. Any other code goes through common
	/// error handling, where Retry calls changeEquipMateria again with the same EquipMateriaList.
	/// </summary>
	public void onChangeEquipMateriaFailed(int errorCode)
	{
		Logger.error("===call onExtendFriendFailed===");
		switch (errorCode)
		{
		case 54:
		case 55:
		case 56:
		case 57:
		case 59:
		case 60:
		case 64:
		case 78:
		case 82:
			UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Error_Materia_Change"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		default:
			MenuHelper.processCommonError(errorCode, type =>
			{
				if (type == CommonErrorHelper.Type.Title)
				{
					MenuHelper.changeSceneTitle();
				}
				else if (type == CommonErrorHelper.Type.Retry)
				{
					changeEquipMateria();
				}
			});
			break;
		}
	}

	/// <summary>
	/// Storing the refreshed weapon in gv makes the new slot contents visible to other screens. The
	/// handler saved in onLeave completes the leave.
	/// </summary>
	public void onGetWeapon(Weapon weapon)
	{
		Logger.info("===call onGetWeapon===");
		UniqueComponent<GlobalFilter>.Instance.hide();
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = weapon;
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
		UniqueComponent<UI_CommonMenu>.Instance.showMenuTitle();
		destroyAllChilds(materiaParent);
		SortList = null;
		MyGrid.sorting = UIGrid.Sorting.Custom;
		base.onLeave(handler);
	}

	/// <summary>
	/// Common error code 218 is shown, and only the Title choice is acted on here.
	/// </summary>
	public void onGetWeaponFailed()
	{
		Logger.error("===call getWeaponFailed===");
		UniqueComponent<GlobalFilter>.Instance.hide();
		MenuHelper.processCommonError(218, type =>
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	/// <summary>
	/// Returns the slot whose equipped id equals materiaId. A null first-slot id ends the search
	/// with None without checking the other slots.
	/// </summary>
	private EquipMateriaOrder selectMyMateria(string materiaId)
	{
		if (SelectedWeapon.EquippedMateriaId1 == null)
		{
			return EquipMateriaOrder.None;
		}
		if (SelectedWeapon.EquippedMateriaId1 == materiaId)
		{
			return EquipMateriaOrder.First;
		}
		if (SelectedWeapon.EquippedMateriaId2 == materiaId)
		{
			return EquipMateriaOrder.Second;
		}
		if (SelectedWeapon.EquippedMateriaId3 == materiaId)
		{
			return EquipMateriaOrder.Third;
		}
		if (SelectedWeapon.EquippedMateriaId4 == materiaId)
		{
			return EquipMateriaOrder.Fourth;
		}
		return EquipMateriaOrder.None;
	}

	/// <summary>
	/// The icon shows only when the slot materia has an AssetBundleName. Level and name labels are
	/// filled only when Id is not "0" and cleared otherwise.
	/// </summary>
	private void setEquipStatus()
	{
		for (int slot = 0; slot < EquipmentMaterias.Length; slot++)
		{
			Materia materia = EquipmentMaterias[slot];
			materiaIcons[slot].gameObject.SetActive(materia != null && materia.AssetBundleName != null);
			if (materiaIcons[slot].gameObject.activeSelf)
			{
				AssetBundleHelper.Instance.loadIcon(materiaIcons[slot], materia, null, null);
			}
			if (materia.Id != "0")
			{
				materiaLevels[slot].text = Localization.Get("Label_CommonMenu_Level") + materia.Level;
				materiaNames[slot].text = Localization.Get(materia.Name);
			}
			else
			{
				materiaLevels[slot].text = string.Empty;
				materiaNames[slot].text = string.Empty;
			}
		}
	}

	/// <summary>
	/// Null equipped ids are compared as empty strings, and the first matching slot wins. For
	/// example, if EquippedMateriaId3 is "x", a materia with Id "x" goes to EquipmentMaterias[2]
	/// and true is returned.
	/// </summary>
	public bool setEquipMateriaInfo(Materia materia)
	{
		if ((SelectedWeapon.EquippedMateriaId1 ?? string.Empty) == materia.Id)
		{
			EquipmentMaterias[0] = materia;
			return true;
		}
		if ((SelectedWeapon.EquippedMateriaId2 ?? string.Empty) == materia.Id)
		{
			EquipmentMaterias[1] = materia;
			return true;
		}
		if ((SelectedWeapon.EquippedMateriaId3 ?? string.Empty) == materia.Id)
		{
			EquipmentMaterias[2] = materia;
			return true;
		}
		if ((SelectedWeapon.EquippedMateriaId4 ?? string.Empty) == materia.Id)
		{
			EquipmentMaterias[3] = materia;
			return true;
		}
		return false;
	}

	/// <summary>
	/// Shows the filter on every list item except the one whose Order equals SelectNumber, so only
	/// the picked item stays undimmed.
	/// </summary>
	private void unableListMateria()
	{
		foreach (UI_ChangeMateriaItem item in materiaParent.transform.GetComponentsInChildren<UI_ChangeMateriaItem>())
		{
			item.filter.gameObject.SetActive(item.Order != SelectNumber);
		}
	}

	private void enableAllListMateria()
	{
		foreach (UI_ChangeMateriaItem item in materiaParent.transform.GetComponentsInChildren<UI_ChangeMateriaItem>())
		{
			item.filter.gameObject.SetActive(false);
		}
	}

	/// <summary>
	/// Acts only when a slot is picked. A filled slot's materia goes back into the list as a new
	/// item, setNewListOrder renumbers every Order, and the slot gets a fresh placeholder.
	/// </summary>
	public void onClick_ChangeMateria_Off()
	{
		Logger.info("Click => Custom_Weapon_ChangeMateria_Of");
		selectCursor.SetActive(false);
		if (Status == MateriaSelectedStatus.Equip)
		{
			if (EquipmentMaterias[SelectNumber].Id != "0")
			{
				UI_ChangeMateriaItem.create(gameObject, materiaParent, EquipmentMaterias[SelectNumber], 0, false, true, null);
				EquipmentMaterias[SelectNumber] = new Materia();
				EquipmentMaterias[SelectNumber].Id = "0";
				setEquipStatus();
				Status = MateriaSelectedStatus.None;
				NGUIUtils.resetScroll(scrollView, materiaParent);
				setNewListOrder();
				selectCursor.SetActive(false);
				equipMateriaInfo.SetActive(false);
				NGUIUtils.setText(selectMessage, Localization.Get("Menu_Custom_Weapon_ChangeMateria_SelectMessage"));
				IsChanged = true;
			}
			materaiCollider.SetActive(true);
			removeButton.SetActive(false);
		}
	}

	/// <summary>
	/// Cancels a slot or list selection and restores the idle UI without changing any slot or list
	/// data.
	/// </summary>
	public void onClick_ChangeMateria_Release()
	{
		Logger.info("Click => Custom_Weapon_ChangeMateria_Release");
		if (Status == MateriaSelectedStatus.Equip || Status == MateriaSelectedStatus.List)
		{
			Status = MateriaSelectedStatus.None;
			enableAllListMateria();
			selectCursor.SetActive(false);
			equipMateriaInfo.SetActive(false);
			materaiCollider.SetActive(true);
			removeButton.SetActive(false);
			NGUIUtils.setText(selectMessage, Localization.Get("Menu_Custom_Weapon_ChangeMateria_SelectMessage"));
		}
	}

	/// <summary>
	/// current is read before the switch, so in a swap it still holds the tapped slot's old
	/// content.
	/// </summary>
	private void changeEquipMateriaStatus(EquipMateriaOrder order)
	{
		Materia current = EquipmentMaterias[(int)order];
		switch (Status)
		{
		// First tap on a slot selects it. The remove button appears only if the slot is filled,
		// and list items that cannot be equipped next to the other three slots are marked.
		case MateriaSelectedStatus.None:
			materaiCollider.SetActive(false);
			Status = MateriaSelectedStatus.Equip;
			SelectNumber = (int)order;
			if (EquipmentMaterias[SelectNumber].Id != "0")
			{
				removeButton.SetActive(true);
			}
			updateListImpossiblePluralEquipFilter(true);
			NGUIUtils.setText(selectMessage, Localization.Get("Menu_Custom_Weapon_ChangeMateria_EquipMateriaMessage"));
			Rebirth1.Sys.cSe.PlayOneShot(audioClipMateriaSelect);
			break;
		// A second tap on the same slot deselects it. A tap on a different slot swaps the two. For
		// example, if slot 0 holds A and slot 2 is empty, slot 2 gets A and slot 0 gets the
		// placeholder.
		case MateriaSelectedStatus.Equip:
			if (SelectNumber == (int)order)
			{
				Rebirth1.Sys.cSe.PlayOneShot(audioClipMateriaRelease);
				Status = MateriaSelectedStatus.None;
			}
			else
			{
				if (EquipmentMaterias[SelectNumber].Id != "0")
				{
					Rebirth1.Sys.cSe.PlayOneShot(audioClipMateriaExchange);
				}
				else
				{
					Rebirth1.Sys.cSe.PlayOneShot(audioClipMateriaRelease);
				}
				EquipmentMaterias[(int)order] = EquipmentMaterias[SelectNumber];
				EquipmentMaterias[SelectNumber] = current;
				Status = MateriaSelectedStatus.None;
				setEquipStatus();
				IsChanged = true;
			}
			selectCursor.SetActive(false);
			equipMateriaInfo.SetActive(false);
			removeButton.SetActive(false);
			materaiCollider.SetActive(true);
			updateListImpossiblePluralEquipFilter(false);
			NGUIUtils.setText(selectMessage, Localization.Get("Menu_Custom_Weapon_ChangeMateria_SelectMessage"));
			break;
		// A list item was picked first. Its materia moves into the tapped slot. If the slot held a
		// real materia, the list item takes it over; otherwise the item is removed. IsChanged is
		// already true from the list tap that entered List status.
		case MateriaSelectedStatus.List:
			Materia listMateria = null;
			foreach (UI_ChangeMateriaItem item in materiaParent.transform.GetComponentsInChildren<UI_ChangeMateriaItem>())
			{
				if (item.Order == SelectNumber)
				{
					listMateria = item.MateriaData;
					if (current.AssetBundleName != null)
					{
						item.setMateriaData(current);
					}
					else
					{
						// The item is deactivated before Destroy because Destroy takes effect
						// later in the frame. Deactivating keeps it out of
						// GetComponentsInChildren, which skips inactive objects by default, so
						// setNewListOrder does not count it.
						item.gameObject.SetActive(false);
						Destroy(item.gameObject);
						MyGrid.RepositionBase();
						setNewListOrder();
					}
					break;
				}
			}
			EquipmentMaterias[(int)order] = listMateria;
			Status = MateriaSelectedStatus.None;
			setEquipStatus();
			enableAllListMateria();
			selectCursor.SetActive(false);
			equipMateriaInfo.SetActive(false);
			break;
		}
	}

	/// <summary>
	/// Finds the tapped list item by Order. For materia that cannot be equipped twice, it checks
	/// every slot except SelectNumber, so under Equip the slot being replaced does not block the
	/// swap.
	/// </summary>
	private void changeListMateriaStatus(int order)
	{
		UI_ChangeMateriaItem selected = null;
		foreach (UI_ChangeMateriaItem item in materiaParent.transform.GetComponentsInChildren<UI_ChangeMateriaItem>())
		{
			if (item.Order == order)
			{
				selected = item;
				break;
			}
		}
		if (selected.MateriaData.IsImpossiblePluralEquip)
		{
			for (int slot = 0; slot < EquipmentMaterias.Length; slot++)
			{
				if (slot == SelectNumber)
				{
					continue;
				}
				if (selected.MateriaData.isSameKindMateria(EquipmentMaterias[slot]))
				{
					UniqueComponent<MessageBox>.Instance.open(string.Empty, string.Format(Localization.Get("Message_Menu_Custom_Weapon_ChangeMateria_ImpossiblePluralEquip"), Localization.Get(selected.MateriaData.Name)), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
					return;
				}
			}
		}
		switch (Status)
		{
		// Selects the list item and dims the rest.
		case MateriaSelectedStatus.None:
			Status = MateriaSelectedStatus.List;
			SelectNumber = order;
			unableListMateria();
			materaiCollider.SetActive(false);
			// While Status is List, SelectNumber is a list Order but is used here as a slot index,
			// so it is only checked when it is within this array's range.
			if (SelectNumber < EquipmentMaterias.Length && EquipmentMaterias[SelectNumber].Id != "0")
			{
				removeButton.SetActive(true);
			}
			NGUIUtils.setText(selectMessage, Localization.Get("Menu_Custom_Weapon_ChangeMateria_SelectMessage"));
			break;
		// A slot was picked first. The list item's materia goes into that slot, and the slot's old
		// materia goes back into the list item. If the slot was empty, the list item is removed
		// and the list is renumbered.
		case MateriaSelectedStatus.Equip:
			Materia equipped = EquipmentMaterias[SelectNumber];
			EquipmentMaterias[SelectNumber] = selected.MateriaData;
			if (equipped.AssetBundleName != null)
			{
				selected.setMateriaData(equipped);
			}
			else
			{
				selected.gameObject.SetActive(false);
				Destroy(selected.gameObject);
				MyGrid.RepositionBase();
				setNewListOrder();
			}
			NGUIUtils.resetScroll(scrollView, materiaParent);
			setNewListOrder();
			setEquipStatus();
			selectCursor.SetActive(false);
			equipMateriaInfo.SetActive(false);
			materaiCollider.SetActive(true);
			removeButton.SetActive(false);
			updateListImpossiblePluralEquipFilter(false);
			Status = MateriaSelectedStatus.None;
			NGUIUtils.setText(selectMessage, Localization.Get("Menu_Custom_Weapon_ChangeMateria_SelectMessage"));
			Rebirth1.Sys.cSe.PlayOneShot(audioClipMateriaEquip);
			break;
		// A second list tap while another item is picked puts the tapped item into the first
		// unlocked slot with no AssetBundleName. If no such slot exists, nothing changes and
		// Status stays List.
		case MateriaSelectedStatus.List:
			for (int slot = 0; slot < SelectedWeapon.UnlockMateriaSlotNum; slot++)
			{
				if (EquipmentMaterias[slot].AssetBundleName == null)
				{
					EquipmentMaterias[slot] = selected.MateriaData;
					selected.gameObject.SetActive(false);
					Destroy(selected.gameObject);
					setEquipStatus();
					Status = MateriaSelectedStatus.None;
					enableAllListMateria();
					MyGrid.RepositionBase();
					selectCursor.SetActive(false);
					equipMateriaInfo.SetActive(false);
					setNewListOrder();
					break;
				}
			}
			break;
		}
	}

	/// <summary>
	/// Shows the info panel only for a slot whose materia has a Name. The icon is loaded through a
	/// new Materia that carries only the AssetBundleName. Click handlers call this before
	/// changeEquipMateriaStatus, which may hide the panel again.
	/// </summary>
	private void setEquipMateriaInfo(EquipMateriaOrder order)
	{
		Materia equipped = EquipmentMaterias[(int)order];
		if (equipped.Name != null)
		{
			equipMateriaInfo.SetActive(true);
			NGUIUtils.setText(equipMateriaName, Localization.Get(equipped.Name));
			NGUIUtils.setText(equipMateriaLevel, string.Format(Localization.Get("Label_Menu_Custom_ChangeMateria_Level"), equipped.Level, equipped.MaxLevel));
			Materia iconMateria = new Materia();
			iconMateria.AssetBundleName = equipped.AssetBundleName;
			AssetBundleHelper.Instance.loadIcon(equipMateriaIcon, iconMateria, null, null);
		}
	}

	/// <summary>
	/// Renumbers Order from 0 in hierarchy order. This keeps the Orders passed back by list item
	/// events in line with what is on screen after items are added, removed or re-sorted.
	/// </summary>
	private void setNewListOrder()
	{
		int order = 0;
		foreach (UI_ChangeMateriaItem item in materiaParent.transform.GetComponentsInChildren<UI_ChangeMateriaItem>())
		{
			item.Order = order;
			order++;
		}
	}

	/// <summary>
	/// When enable is true, the other three slots are passed; for example, SelectNumber 1 passes
	/// slots 0, 2 and 3. When false, null is passed.
	/// </summary>
	private void updateListImpossiblePluralEquipFilter(bool enable)
	{
		Logger.info("@@ enable=" + enable + ", SelectNumber=" + SelectNumber);
		List<Materia> others = new List<Materia>(EquipmentMaterias);
		if (enable)
		{
			others.RemoveAt(SelectNumber);
		}
		else
		{
			others = null;
		}
		foreach (UI_ChangeMateriaItem item in materiaParent.transform.GetComponentsInChildren<UI_ChangeMateriaItem>())
		{
			item.updateImpossiblePluralEquipFilter(others);
		}
	}

	/// <summary>
	/// The cursor moves first, then the info panel is filled, then the state changes. Only slot 1
	/// advances the tutorial.
	/// </summary>
	public void onClick_MateriaSlot1()
	{
		Logger.info("Click => onClick_MateriaSlot1");
		changeSelect(EquipMateriaOrder.First);
		setEquipMateriaInfo(EquipMateriaOrder.First);
		changeEquipMateriaStatus(EquipMateriaOrder.First);
		UniqueComponent<UI_Tutorial>.Instance.showNextStep();
	}

	public void onClick_MateriaSlot2()
	{
		Logger.info("Click => onClick_MateriaSlot2");
		changeSelect(EquipMateriaOrder.Second);
		setEquipMateriaInfo(EquipMateriaOrder.Second);
		changeEquipMateriaStatus(EquipMateriaOrder.Second);
	}

	public void onClick_MateriaSlot3()
	{
		Logger.info("Click => onClick_MateriaSlot3");
		changeSelect(EquipMateriaOrder.Third);
		setEquipMateriaInfo(EquipMateriaOrder.Third);
		changeEquipMateriaStatus(EquipMateriaOrder.Third);
	}

	public void onClick_MateriaSlot4()
	{
		Logger.info("Click => onClick_MateriaSlot4");
		changeSelect(EquipMateriaOrder.Fourth);
		setEquipMateriaInfo(EquipMateriaOrder.Fourth);
		changeEquipMateriaStatus(EquipMateriaOrder.Fourth);
	}

	/// <summary>
	/// The cursor takes its x from the slot's possession object and sits one cursor height above
	/// the possession base.
	/// </summary>
	private void changeSelect(EquipMateriaOrder num)
	{
		Logger.info("Click => changeSelect");
		Vector2 cursorSize = selectCursor.GetComponent<UISprite>().localSize;
		switch (num)
		{
		case EquipMateriaOrder.First:
			selectCursor.SetActive(true);
			Logger.info("Click => First");
			selectCursor.transform.localPosition = new Vector3(materiaPossesion[0].gameObject.transform.localPosition.x, materiaPossesionBase.gameObject.transform.localPosition.y + cursorSize.y, 0f);
			break;
		case EquipMateriaOrder.Second:
			selectCursor.SetActive(true);
			Logger.info("Click => Second");
			selectCursor.transform.localPosition = new Vector3(materiaPossesion[1].gameObject.transform.localPosition.x, materiaPossesionBase.gameObject.transform.localPosition.y + cursorSize.y, 0f);
			break;
		case EquipMateriaOrder.Third:
			selectCursor.SetActive(true);
			Logger.info("Click => Third");
			selectCursor.transform.localPosition = new Vector3(materiaPossesion[2].gameObject.transform.localPosition.x, materiaPossesionBase.gameObject.transform.localPosition.y + cursorSize.y, 0f);
			break;
		case EquipMateriaOrder.Fourth:
			selectCursor.SetActive(true);
			Logger.info("Click => Fourth");
			selectCursor.transform.localPosition = new Vector3(materiaPossesion[3].gameObject.transform.localPosition.x, materiaPossesionBase.gameObject.transform.localPosition.y + cursorSize.y, 0f);
			break;
		}
	}

	/// <summary>
	/// IsChanged is set even when the tap only selects an item or is rejected by the duplicate
	/// check.
	/// </summary>
	public void onClick_ChangeMateriaItem(int order)
	{
		Logger.info("Click => Change Materia Item");
		UniqueComponent<UI_Tutorial>.Instance.showNextStep();
		changeListMateriaStatus(order);
		IsChanged = true;
	}

	/// <summary>
	/// Starts timing a slot press. Update fires the long press after ExecutePressTime unless
	/// onRelease_Materia1 clears IsTap first.
	/// </summary>
	public void onPress_Materia1()
	{
		Logger.info("On Press Materia 1");
		IsTap = true;
		PressStartTime = DateTime.Now;
		PressTarget = PressType.Equip;
		PressNumber = 0;
	}

	public void onRelease_Materia1()
	{
		Logger.info("On Release Materia 1");
		IsTap = false;
	}

	public void onPress_Materia2()
	{
		Logger.info("On Press Materia 2");
		IsTap = true;
		PressStartTime = DateTime.Now;
		PressTarget = PressType.Equip;
		PressNumber = 1;
	}

	public void onRelease_Materia2()
	{
		Logger.info("On Release Materia 2");
		IsTap = false;
	}

	public void onPress_Materia3()
	{
		Logger.info("On Press Materia 3");
		IsTap = true;
		PressStartTime = DateTime.Now;
		PressTarget = PressType.Equip;
		PressNumber = 2;
	}

	public void onRelease_Materia3()
	{
		Logger.info("On Release Materia 3");
		IsTap = false;
	}

	public void onPress_Materia4()
	{
		Logger.info("On Press Materia 4");
		IsTap = true;
		PressStartTime = DateTime.Now;
		PressTarget = PressType.Equip;
		PressNumber = 3;
	}

	public void onRelease_Materia4()
	{
		Logger.info("On Release Materia 4");
		IsTap = false;
	}

	/// <summary>
	/// Timing is off during the equip tutorial, so no long press fires there.
	/// </summary>
	private void Update()
	{
		if (!UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomEquipMateria && IsTap)
		{
			if ((DateTime.Now - PressStartTime).TotalMilliseconds >= ExecutePressTime)
			{
				onLongPress();
				IsTap = false;
			}
		}
	}

	/// <summary>
	/// List presses do not set IsTap, so Update never times them. The long press is decided on
	/// release or by onLongPress_ChangeMateriaItem.
	/// </summary>
	public void onPress_ChangeMateriaItem(int order)
	{
		Logger.info("On Press List Materia " + order.ToString());
		PressStartTime = DateTime.Now;
		PressTarget = PressType.List;
		PressNumber = order;
	}

	/// <summary>
	/// A release after the hold time opens the detail menu instead of the tap action. For example,
	/// with ExecutePressTime 500, a 620 ms hold calls onLongPress.
	/// </summary>
	public void onRelease_ChangeMateriaItem(int order)
	{
		Logger.info("On Release List Materia " + SelectNumber.ToString());
		if ((DateTime.Now - PressStartTime).TotalMilliseconds >= ExecutePressTime)
		{
			onLongPress();
		}
		else
		{
			onClick_ChangeMateriaItem(order);
		}
	}

	public void onLongPress_ChangeMateriaItem(int order)
	{
		PressTarget = PressType.List;
		PressNumber = order;
		onLongPress();
	}

	/// <summary>
	/// An empty slot returns before the menu opens. A List target with no item of that Order still
	/// opens the menu, with CustomSelectedMateria left as it was.
	/// </summary>
	public void onLongPress()
	{
		Logger.info("On Long Press => Materia Selected");
		switch (PressTarget)
		{
		case PressType.Equip:
			if (EquipmentMaterias[PressNumber].AssetBundleName == null)
			{
				return;
			}
			Rebirth1.Sys.cSe.PlayOneShot(audioClipHoldGeneral);
			UniqueComponent<gv>.Instance.CustomSelectedMateria = EquipmentMaterias[PressNumber];
			break;
		case PressType.List:
			foreach (UI_ChangeMateriaItem item in materiaParent.transform.GetComponentsInChildren<UI_ChangeMateriaItem>())
			{
				if (item.Order == PressNumber)
				{
					Rebirth1.Sys.cSe.PlayOneShot(audioClipHoldGeneral);
					UniqueComponent<gv>.Instance.CustomSelectedMateria = item.MateriaData;
					break;
				}
			}
			break;
		}
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Selected", true);
	}

	/// <summary>
	/// Blocked while Status is List, because SelectNumber then holds a list Order that a sort would
	/// renumber through setNewListOrder.
	/// </summary>
	public void onClick_Sort()
	{
		Logger.info("Click => Custom_ChangeMateria_Sort");
		if (Status == MateriaSelectedStatus.List)
		{
			return;
		}
		UniqueComponent<UI_SortFilterWindow>.Instance.open(gameObject, "Label_SortFilterWindow_Title_Materia", SortList, FilterList, GridBase.SortType.AttackPower);
		UniqueComponent<MenuController>.Instance.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
	}

	/// <summary>
	/// Renumbers after repositioning so that Orders follow the new on-screen order.
	/// </summary>
	public void onChangeActiveSort(GridBase.SortInfo sortInfo)
	{
		onSetSort(sortInfo);
		MyGrid.Reposition();
		setNewListOrder();
	}

	public void onSetSort(GridBase.SortInfo sortInfo)
	{
		// The label shows the primary sort type.
		sortLabel.text = UI_FilterItem.getLabel(sortInfo.Type1);
		MyGrid.SortInfoData = sortInfo;
		MyGrid.favoritePrior = UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0];
		if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[1])
		{
			MyGrid.MateriaFilter = GridBase.MateriaFilterType.IsEvolve;
		}
		else
		{
			MyGrid.MateriaFilter = GridBase.MateriaFilterType.All;
		}
	}

	/// <summary>
	/// If the sort window is open, Back closes it; otherwise Back leaves the screen.
	/// </summary>
	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		if (!sortWindow.activeSelf)
		{
			UniqueComponent<MenuController>.Instance.back();
		}
		else
		{
			sortWindow.gameObject.SetActive(false);
		}
	}
}
