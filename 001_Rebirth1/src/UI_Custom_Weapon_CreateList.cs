/*
 * The list screen for choosing an unlockable weapon to create. onEnter builds the fever gauge,
 * resets the filter label, sets up the sort and filter options and the grid, and requests the
 * weapon list. The reply is sorted with the grid's current sort and becomes one UI_WeaponItem per
 * weapon. Each item's creation goes through onCreate_Item, where the grid applies its filter. Sort
 * and filter changes update the grid's SortInfoData and WeaponFilter and reposition it without a
 * new request. Picking a weapon stores it and switches to Menu_Custom_Weapon_Create.
 */
using Rebirth1.Network;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;


/// <summary>
/// 武器生成武器選択画面のパネルコンポーネント
/// </summary>
public class UI_Custom_Weapon_CreateList : MenuContents, GetUnlockWeaponListListener.IEventListener
{
    /// <summary>
    /// ソートタイプラベル
    /// </summary>
    [SerializeField]
    private UILabel sort;

    /// <summary>
    /// ソート/フィルタ画面オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject sortWindow;

    /// <summary>
    /// ソートラベル
    /// </summary>
    [SerializeField]
    private GameObject sortLabel;

    /// <summary>
    /// フィルターラベル
    /// </summary>
    [SerializeField]
    private GameObject filterLabel;

    /// <summary>
    /// スクロールビュー
    /// </summary>
    [SerializeField]
    private GameObject scrollView;

    /// <summary>
    /// 武器一覧格納親オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject parent;

    /// <summary>
    /// フィーバーオブジェクト
    /// </summary>
    [SerializeField]
    private GameObject feverParent;

    /// <summary>
    /// フィーバー表示位置
    /// </summary>
    [SerializeField]
    private Vector3 feverPosition;

    /// <summary>
    /// ソート情報リスト
    /// </summary>
    private List<GridBase.SortType> SortList;

    /// <summary>
    /// フィルター情報リスト
    /// </summary>
    private string[] FilterList;

    /// <summary>
    /// 武器一覧グリッド
    /// </summary>
    private UnlockWeaponGrid Grid;

    /// <summary>
    /// ソートで強化実行可能武器を取得するか
    /// </summary>
    private bool IsFilter { get; set; }

    /// <summary>
    /// 初期化処理を行います。
    /// </summary>
    /// <param name="handler">コールバックデリゲート</param>
    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        // 共通オブジェクトの設定
        CommonInformation.Instance.setClickBackHandler(onClick_Back);

        // 共通オブジェクト生成
        this.createCommonObject();

        // The flag starts false on every entry, which matches the Off label set on the next line.
        this.IsFilter = false;

        NGUIUtils.setText(filterLabel, Localization.Get("Label_Menu_Custom_Weapon_ChangeMateria_FilterFavoriteOff"));

        // ソート情報の初期化
        this.SortList = new List<GridBase.SortType>
        {
            GridBase.SortType.Sort, GridBase.SortType.Rarity, GridBase.SortType.Dummy, GridBase.SortType.Dummy, 
            GridBase.SortType.NowMateriaSlot, GridBase.SortType.MaxMateriaSlot, GridBase.SortType.AttackingSpeed, 
            GridBase.SortType.AttackingCount, GridBase.SortType.MaxLevel, GridBase.SortType.Dummy, GridBase.SortType.Dummy, 
            GridBase.SortType.Dummy, GridBase.SortType.TotalAttackPower, GridBase.SortType.AttackElementPhysical,
            GridBase.SortType.AttackElementFire, GridBase.SortType.AttackElementThunder, GridBase.SortType.AttackElementFreeze,
            GridBase.SortType.AttackElementWater, GridBase.SortType.AttackElementAir, GridBase.SortType.AttackElementEarth, 
            GridBase.SortType.AttackElementGravity, GridBase.SortType.AttackElementPoison, GridBase.SortType.AttackElementHoly, 
            GridBase.SortType.AttackElementNone
        };

        // There is a single filter entry, so index 0 of IsFilterOn, read in onSetSort, is its
        // state.
        this.FilterList = new string[1] { "Label_SortFilterWindow_FilterCreate" };

        // The grid is cached for sorting and filtering. onClick_Filter looks up the same component
        // on parent again.
        this.Grid = this.parent.GetComponent<UnlockWeaponGrid>();

        // The sort window is set up under the key "CreateWeapon", with rarity ascending as its
        // default sort.
        UniqueComponent<UI_SortFilterWindow>.Instance.initializeSetting(this.gameObject, "CreateWeapon", GridBase.SortType.Rarity, GridBase.OrderType.Ascending, false);

        // 武器生成リストAPI呼び出し
        RequestHelper.getUnlockWeaponList(this);
    }

    /// <summary>
    /// 後処理を行います。
    /// </summary>
    /// <param name="handler">コールバックデリゲート</param>
    public override void onLeave(CompleteEventHandler handler)
    {
        // The items are removed and SortList is dropped before base onLeave. onEnter builds
        // SortList again on the next entry.
        base.destroyAllChilds(this.parent);
        this.SortList.Clear();
        this.SortList = null;
        base.onLeave(handler);
    }

    /// <summary>
    /// 武器生成取得受信時の処理
    /// </summary>
    /// <param name="list">武器生成API返却情報の一覧</param>
    public void onGetUnlockWeaponList(List<Rebirth1.Model.UnlockWeapon> list)
    {
        // 表示されていない場合は処理を終了する
        if (!this.gameObject.activeSelf) 
        {
            // A reply that arrives after the panel was hidden builds nothing and does not fade in.
            return;
        }
        
        base.destroyAllChilds(this.parent);

        // 並び替え
        list.Sort(Grid.customSort);
        // アイテム生成
        foreach (var weapon in list)
        {
            // "onCreate_Item" and "onClick_SelectUnlockWeapon" are passed as strings matching
            // methods of this class. Renaming either method means changing these strings too.
            var item = UI_WeaponItem.create(this.parent, this.gameObject, weapon, "onCreate_Item", "onClick_SelectUnlockWeapon", UI_WeaponItem.DispType.TotalAttackPower, true);
            // The new item gets the same display type that onSetSort later gives every existing
            // item.
            item.setDispType(this.Grid.SortInfoData.Type1);
        }

        // スクロールをリセットして先頭に戻す
        NGUIUtils.resetScroll(this.scrollView, this.parent);
        
        // フェードイン開始
        this.startFadeIn();
    }

    /// <summary>
    /// 武器生成アイテムオブジェクト生成時処理
    /// </summary>
    /// <param name="item">武器生成アイテムコンポーネント</param>
    public void onCreate_Item(UI_WeaponItem item)
    {
        // The grid decides for each item, from its unlock data, how the current filter applies to
        // it.
        Grid.setEnableFilter(item.UnlockWeaponData, item);
    }

    /// <summary>
    /// 武器生成取得失敗時の処理
    /// </summary>
    public void onGetUnlockWeaponListFailed()
    {
        Logger.error("===onGetUnlockWeaponListFailed===");
        // The fixed code 218 is passed instead of a server code. Only Title is handled, so this
        // screen never retries the list request.
        MenuHelper.processCommonError(218, (t) =>
        {
            if (t == CommonErrorHelper.Type.Title)
            {
                //タイトルへ遷移
                MenuHelper.changeSceneTitle();
            }
        });
    }

    /// <summary>
    /// ソートページへの遷移ボタンを押した際の処理
    /// </summary>
    public void onClick_Sort()
    {
        Logger.info("Click => Custom_CreateWeapon_Sort");

        // The window opens with SortList and FilterList, with AttackPower passed as the last
        // argument.
        UniqueComponent<UI_SortFilterWindow>.Instance.open(this.gameObject, "Label_SortFilterWindow_Title_CreateWeapon", this.SortList, this.FilterList, GridBase.SortType.AttackPower);

        // The sort window is registered as the active window with the menu controller.
        UniqueComponent<MenuController>.Instance.SetActiveWindow(UniqueComponent<UI_SortFilterWindow>.Instance.gameObject);
    }

    public void onClick_Filter()
    {
        Logger.info("Click => Custom_CreateWeapon_Filter");

        //強化実行可能武器のみ表示
        this.IsFilter = !this.IsFilter;

        var gridComponent = this.parent.GetComponent<UnlockWeaponGrid>();
        if (this.IsFilter)
        {
            // When the flag is on, the grid shows only weapons that can be strengthened. When it
            // is off, the grid is set to All.
            gridComponent.WeaponFilter = GridBase.WeaponFilterType.EnableStrengthen;
        }
        else
        {
            gridComponent.WeaponFilter = GridBase.WeaponFilterType.All;
        }

        string filterLabelString = string.Empty;
        if (this.IsFilter)
        {
            filterLabelString = Localization.Get("Label_Menu_Custom_Weapon_ChangeMateria_FilterFavoriteOn");
        }
        else
        {
            filterLabelString = Localization.Get("Label_Menu_Custom_Weapon_ChangeMateria_FilterFavoriteOff");
        }
        NGUIUtils.setText(this.filterLabel, filterLabelString);

        // Repositioning applies the new filter to the items already built, without a new request.
        gridComponent.Reposition();
    }

    /// <summary>
    /// ソート条件を変更した際の処理
    /// </summary>
    /// <param name="sortInfo">選択されたソート情報</param>
    public void onChangeActiveSort(GridBase.SortInfo sortInfo)
    {
        // onSetSort updates the label, the sort data, the filter and the item display types.
        // Reposition then re-lays the grid to match.
        this.onSetSort(sortInfo);
        this.Grid.Reposition();
    }

    /// <summary>
    /// ソート開始時の処理
    /// </summary>
    /// <param name="sortInfo">選択されたソート情報</param>
    public void onSetSort(GridBase.SortInfo sortInfo)
    {
        NGUIUtils.setText(this.sortLabel, UI_FilterItem.getLabel(sortInfo.Type1));
        Grid.SortInfoData = sortInfo;
        // The filter comes from the sort window's checkbox here, while onClick_Filter keeps the
        // IsFilter toggle.
        if (UniqueComponent<UI_SortFilterWindow>.Instance.IsFilterOn[0])
        {
            this.Grid.WeaponFilter = GridBase.WeaponFilterType.EnableStrengthen;
        }
        else
        {
            this.Grid.WeaponFilter = GridBase.WeaponFilterType.None;
        }

        // Every existing item switches to the new sort's display type, so all items show the same
        // kind of value.
        foreach (var item in this.parent.transform.GetComponentsInChildren<UI_WeaponItem>())
        {
            item.setDispType(sortInfo.Type1);
        }
    }

    /// <summary>
    /// 武器生成共通オブジェクトの生成
    /// </summary>
    public void createCommonObject()
    {
        base.destroyAllChilds(this.feverParent);
        // null is passed where the create and decomposition screens pass their own gameObject.
        // This class has no onChargeFeverGauge.
        UI_Fever.create(this.feverParent, feverPosition, null);
    }

    /// <summary>
    /// 画面遷移で戻るボタンを押した際の処理
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("Click => Back Button");

        // If the sort window is open, Back closes it and stays on the screen. Otherwise it goes
        // back a menu.
        if (!this.sortWindow.gameObject.activeSelf)
        {
            UniqueComponent<MenuController>.Instance.back();
        }
        else
        {
            this.sortWindow.gameObject.SetActive(false);
        }
    }

    public void onClick_SelectUnlockWeapon(Rebirth1.Model.UnlockWeapon unlockWeapon)
    {
        Logger.info("Click => onClick_SelectUnlockWeapon");

        // The weapon is stored before the switch, because UI_Custom_Weapon_Create reads it in its
        // onEnter.
        gv.Instance.UnlockSelectWeapon = unlockWeapon;

        // 画面遷移
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_Create", true);
    }
}
