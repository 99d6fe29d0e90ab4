/*
 * Runs the weapon strengthen screen. On entry it asks for a pre-composition result for single or
 * bulk mode, or reuses one already stored on gv, and builds the weapon status panel and the
 * material icons from it. Update then fetches each icon's item data, one request at a time, into a
 * shared cache. Once every icon has been handled, a coroutine requests the consumption item list,
 * and the ticket counts, gil and material stock it yields set the shortage flags and pick the
 * execute-button sprite. Executing goes through a yes/no confirm, the strengthen request and a
 * timed direction effect, then opens the result menu.
 */
using Rebirth1;
using Rebirth1.Model;
using Rebirth1.Network;
using System.Collections.Generic;
using System.Collections;
using System.Diagnostics;
using UnityEngine;

/// <summary>
/// カスタムメニュー武器強化
/// </summary>
public partial class UI_Custom_Weapon_Strengthen : MenuContents, GetItemListener.IEventListener, StrengthenWeaponListener.IEventListener, PreCompositionListener.IEventListener, GetConsumptionItemListListener.IEventListener
{
    private const int MateriaSlotCount = 4;

    [SerializeField]
    private GameObject weaponStatusParent;
    /// <summary>
    /// Component of the status panel built in setWeaponData; it is replaced every time a
    /// pre-composition result is applied.
    /// </summary>
    private UI_WeaponStatus weaponStatus;

    [SerializeField]
    private UILabel successValue;

    [SerializeField]
    private UILabel costValue;

    [SerializeField]
    private GameObject materialScrollView;

    [SerializeField]
    private GameObject materialParent;

    [SerializeField]
    private UI_ScrollSign scrollsign;

    [SerializeField]
    private UIToggle bulkComposition;

    [SerializeField]
    private GameObject feverParent;

    [SerializeField]
    private Vector3 feverPosition;

    [SerializeField]
    private GameObject direction;

    /// <summary>
    /// The four initialWindow arrays are indexed by the integer value of TicketKind, so their
    /// inspector order must follow that enum's order.
    /// </summary>
    [SerializeField]
    private UISprite[] initialWindowTicketIcons;

    [SerializeField]
    private UISprite[] initialWindowTicketIconBackgrounds;

    [SerializeField]
    private UISprite[] initialWindowTicketRarities;

    [SerializeField]
    private UILabel[] initialWindowTicketCountValues;

    [SerializeField]
    private UILabel buttonLabel;

    /// <summary>
    /// Indexed by the switch type computed in onGetConsumptionItemList: element i is active only
    /// when the type equals i, so entries 0 to 2 are the ones that can show.
    /// </summary>
    [SerializeField]
    private UISprite[] buttonSpriteList;

    [SerializeField]
    private UIButton bulkButton;

    [SerializeField]
    private UILabel bulkLabel;

    /// <summary>
    /// Indexed by the integer value of WindowKind; changeWindow activates only the entry matching
    /// the requested kind.
    /// </summary>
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
    private UILabel processSelectWindowStrengthenMaterialTicketNeedCountValue;

    [SerializeField]
    private UIGrid shortageGrid;

    /// <summary>
    /// The last element is the gil shortage row; the elements before it are material rows filled
    /// from the top by setShortageItemList.
    /// </summary>
    [SerializeField]
    private GameObject[] shortageItemList;

    /// <summary>
    /// Parallel to shortageItemList: the label at index i belongs to the row at index i, and the
    /// same holds for shortageItemCounts.
    /// </summary>
    [SerializeField]
    private UILabel[] shortageItemNames;

    [SerializeField]
    private UILabel[] shortageItemCounts;

    [SerializeField]
    private UILabel shortageItemGil;

    [SerializeField]
    private GameObject notShortageDescription;

    [SerializeField]
    private UILabel descriptionStrengthenMaterialTicket;

    [SerializeField]
    private UILabel descriptionNotUseTicket;

    [SerializeField]
    private UISprite[] strengthenMaterialTicketButtonSpriteList;

    [SerializeField]
    private UISprite[] strengthenTicketButtonSpriteList;

    [SerializeField]
    private UISprite[] notUseTicketButtonSpriteList;

    /// <summary>
    /// 強化対象の武器データ
    /// </summary>
    private Weapon StrengthenWeaponData
    {
        get;
        set;
    }

    /// <summary>
    /// 各チケットのデータ
    /// </summary>
    private Item Ticket
    {
        // Ticket sent with the strengthen request: null for the material route, otherwise the item
        // chosen in strengthenWeapon.
        get;
        set;
    }

    /// <summary>
    /// ゲージの炎が消えている状態かどうか
    /// </summary>
    private bool IsFadeIn
    {
        // Reset to false in onEnter and used by startFadeInCustom as a two-step latch, so the fade
        // begins on the second call, not the first.
        get;
        set;
    }

    /// <summary>
    /// 素材表示オブジェクトリスト
    /// </summary>
    private List<GameObject> MaterialObjectList
    {
        get;
        set;
    }

    /// <summary>
    /// 素材データ辞書
    /// </summary>
    private Dictionary<string, Item> MaterialDataDictionary
    {
        // Cache of material item data keyed by item id, filled by onGetItem and pruned in
        // setWeaponData. Values may be null, and readers then treat the owned count as zero.
        get;
        set;
    }

    /// <summary>
    /// 素材データ取得対象のインデックス
    /// </summary>
    private int GetMaterialIndex
    {
        // Cursor into MaterialObjectList for the next material whose data Update should fetch;
        // onGetItem and onGetItemFailed both advance it by one.
        get;
        set;
    }

    /// <summary>
    /// 素材データ取得中かどうか
    /// </summary>
    private bool IsMaterialDataGetting
    {
        // True while a material lookup is pending, which keeps Update from issuing a second
        // request until the current one answers.
        get;
        set;
    }

    /// <summary>
    /// 素材データ取得Id
    /// </summary>
    private string GetItemRequestId
    {
        // Id of the material being looked up; onGetItem stores the reply in MaterialDataDictionary
        // under this key.
        get;
        set;
    }


    /// <summary>
    /// 強化する武器の演出を行っているかどうか
    /// </summary>
    private bool IsRunDirection
    {
        get;
        set;
    }

    /// <summary>
    /// 強化する武器の演出を行っているオブジェクト
    /// </summary>
    private GameObject DirectionObject
    {
        get;
        set;
    }


    /// <summary>
    /// 演出用の秒数をカウントするストップウォッチ
    /// </summary>
    private Stopwatch DirectionStopwatch
    {
        // Created in startDirection; Update compares its elapsed milliseconds with directionSecond
        // to end the effect.
        get;
        set;
    }


    /// <summary>
    /// 武器強化チケット
    /// </summary>
    private Item WeaponStrengthenTicket
    {
        get;
        set;
    }

    /// <summary>
    /// 強化チケット
    /// </summary>
    private Item StrengthenTicket
    {
        get;
        set;
    }

    /// <summary>
    /// 素材強化チケット
    /// </summary>
    private Item StrengthenMaterialTicket
    {
        get;
        set;
    }

    /// <summary>
    /// 武器強化チケット所持数
    /// </summary>
    private long WeaponStrengthenTicketCount
    {
        get;
        set;
    }

    /// <summary>
    /// 強化チケット所持数
    /// </summary>
    private long StrengthenTicketCount
    {
        get;
        set;
    }

    /// <summary>
    /// 素材強化チケット所持数
    /// </summary>
    private long StrengthenMaterialTicketCount
    {
        get;
        set;
    }

    /// <summary>
    /// 素材強化チケット使用数
    /// </summary>
    private long StrengthenMaterialTicketUseCount
    {
        get;
        set;
    }

    /// <summary>
    /// ギル不足かどうか
    /// </summary>
    private bool IsGilShort
    {
        get;
        set;
    }

    /// <summary>
    /// 素材が不足しているかどうか
    /// </summary>
    private bool IsMaterialShort
    {
        get;
        set;
    }

    /// <summary>
    /// 素材強化チケットが不足しているかどうか
    /// </summary>
    private bool IsStrengthenMaterialTicketShort
    {
        get;
        set;
    }

    /// <summary>
    /// 素材強化チケットの必要数
    /// </summary>
    private long StrengthenMaterialTicketNeedCount
    {
        // Sum of per-material shortfalls, computed in onGetConsumptionItemList. For example,
        // needing 5 of a material while owning 2 adds 3, and a material missing from the cache
        // adds its full required count.
        get;
        set;
    }

    /// <summary>
    /// 演出用秒数
    /// </summary>
    [SerializeField]
    private float directionSecond = 10.0f;

    /// <summary>
    /// NowLoadingを表示するか
    /// </summary>
    private bool IsDispNowLoading
    {
        // True when a preComposition request went to the server, false when a stored result was
        // reused. It decides whether the NowLoading overlay or the GlobalFilter is shown and
        // hidden around the consumption list fetch.
        get;
        set;
    }

    /// <summary>
    /// 選択されたプロセス種類
    /// </summary>
    private ProcessSelectType SelectedProcess
    {
        get;
        set;
    }

    /// <summary>
    /// Strengthen routes: plain materials and gil, a strengthen ticket, or strengthen material
    /// tickets that cover missing materials.
    /// </summary>
    private enum ProcessSelectType {
        NeedMaterial,
        StrengthenTicket,
        StrengthenMaterialTicket
    }

    /// <summary>
    /// チケット種類
    /// </summary>
    private enum TicketKind
    {
        /// <summary>
        /// Integer values 0, 1 and 2 serve as indexes into the initialWindow arrays, so the order
        /// here fixes which array slot each ticket uses.
        /// </summary>
        StrengthenMaterialTicket,
        WeaponStrengthenTicket,
        StrengthenTicket
    }

    /// <summary>
    /// ウィンドウ種類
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
        // Null entries are skipped, and every non-null window other than the requested one is
        // deactivated.
        for (int i = 0; i < windowList.Length; i++)
        {
            if (windowList[i] != null)
            {
                windowList[i].SetActive(i == (int)kind);
            }
        }
    }

    private void Awake()
    {
        // 実行ボタンの文字色を変える
        UI_ButtonLabelColor.setActive(bulkButton, true, false);
    }

    public override void onEnter(CompleteEventHandler handler)
    {
        // Everything below runs on each entry, so state left from an earlier visit is overwritten
        // before the pre-composition result arrives.
        base.onEnter(handler);

        // 「戻る」ボタン設定
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);

        // The weapon to strengthen is the one stored in gv.CustomSelectedWeapon before this menu
        // was opened.
        this.StrengthenWeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
        // The material cache starts empty on every entry, so each material's data is fetched again
        // from the server or from onGetItem.
        this.MaterialDataDictionary = new Dictionary<string, Item>();
        this.Ticket = null;
        this.IsFadeIn = false;

        // The label, the toggle and the request all read the same stored bulk flag, which keeps
        // the three in agreement when the screen opens.
        this.setExecuteButtonLabel(UniqueComponent<gv>.Instance.IsBulkStrengthen); 
        this.bulkComposition.isChecked = UniqueComponent<gv>.Instance.IsBulkStrengthen;      
        this.preComposition(UniqueComponent<gv>.Instance.IsBulkStrengthen);
        this.changeWindow(WindowKind.Initial);
    }

    private void setExecuteButtonLabel(bool isChecked)
    {
        this.buttonLabel.text = Localization.Get(isChecked ? "Label_Menu_Custom_Weapon_Strengthen_Execute_Bulk" : "Label_Menu_Custom_Weapon_Strengthen_Execute");
    }

    private void preComposition(bool isBulk)
    {
        // The flag is stored first because onPreComposition and getPreCompositionResponse read it
        // to choose which result slot to use.
        UniqueComponent<gv>.Instance.IsBulkStrengthen = isBulk;

        // Slot 0 holds the single-strengthen result and slot 1 the bulk result; a null slot means
        // that mode has not been fetched yet.
        if (UniqueComponent<gv>.Instance.PreCompositionResult[isBulk ? 1 : 0] == null)
        {
            Dictionary<string, object> values = null;
            if (isBulk)
            {
                values = new Dictionary<string, object>();
                // Only bulk requests send an is_bulk value of 1; single requests pass null values.
                values["is_bulk"] = 1;
            }
            this.IsDispNowLoading = true;
            RequestHelper.preComposition(this, this.StrengthenWeaponData.Id, GameEnum.CustomCategory.Weapon, GameEnum.CustomExecuteType.Strengthen, values);
        }
        else
        {
            this.IsDispNowLoading = false;
            // A stored result goes straight into the success handler, so the screen is rebuilt
            // without a request and without the NowLoading overlay.
            this.onPreComposition(UniqueComponent<gv>.Instance.PreCompositionResult[isBulk ? 1 : 0]);
        }
    }

    /// <summary>
    /// For each of the three tickets, the icon is loaded only when an asset name is set, while the
    /// background and rarity sprites are always set from the stored rarity values.
    /// </summary>
    private void setInitialWindow()
    {
        // 強化素材チケット
        if (!string.IsNullOrEmpty(UniqueComponent<gv>.Instance.StrengthenMaterialTicketAssetName))
        {
            AssetBundleHelper.Instance.loadIcon(this.initialWindowTicketIcons[(int)TicketKind.StrengthenMaterialTicket].gameObject, UniqueComponent<gv>.Instance.StrengthenMaterialTicketAssetName);
        }
        UnityLibs.NGUIUtils.setSprite(this.
            initialWindowTicketIconBackgrounds[(int)TicketKind.StrengthenMaterialTicket], 
            MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.StrengthenMaterialTicketRarity, UniqueComponent<gv>.Instance.StrengthenMaterialTicketIconBackground));
        this.initialWindowTicketRarities[(int)TicketKind.StrengthenMaterialTicket].spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.StrengthenMaterialTicketRarity);

        // 武器強化チケット
        if (!string.IsNullOrEmpty(UniqueComponent<gv>.Instance.WeaponStrengthenTicketAssetName))
        {
            AssetBundleHelper.Instance.loadIcon(this.initialWindowTicketIcons[(int)TicketKind.WeaponStrengthenTicket].gameObject, UniqueComponent<gv>.Instance.WeaponStrengthenTicketAssetName);
        }
        UnityLibs.NGUIUtils.setSprite(this.
            initialWindowTicketIconBackgrounds[(int)TicketKind.WeaponStrengthenTicket],
            MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.WeaponStrengthenTicketRarity, UniqueComponent<gv>.Instance.WeaponStrengthenTicketIconBackground));
        this.initialWindowTicketRarities[(int)TicketKind.WeaponStrengthenTicket].spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.WeaponStrengthenTicketRarity);

        // 強化チケット
        if (!string.IsNullOrEmpty(UniqueComponent<gv>.Instance.StrengthenTicketAssetName))
        {
            AssetBundleHelper.Instance.loadIcon(this.initialWindowTicketIcons[(int)TicketKind.StrengthenTicket].gameObject, UniqueComponent<gv>.Instance.StrengthenTicketAssetName);
        }
        UnityLibs.NGUIUtils.setSprite(this.
            initialWindowTicketIconBackgrounds[(int)TicketKind.StrengthenTicket],
            MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.StrengthenTicketRarity, UniqueComponent<gv>.Instance.StrengthenTicketIconBackground));
        this.initialWindowTicketRarities[(int)TicketKind.StrengthenTicket].spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.StrengthenTicketRarity);
    }

    /// <summary>
    /// Update
    /// </summary>
    private void Update()
    {
        // 素材データ取得
        if (this.MaterialObjectList != null && this.
            MaterialObjectList.Count > this.GetMaterialIndex && 
            !this.IsMaterialDataGetting)
        {
            this.IsMaterialDataGetting = true;
            this.GetItemRequestId = this.MaterialObjectList[this.GetMaterialIndex].GetComponent<UI_StrengthenMaterialItem>().MaterialId;
            // An id already in the cache is answered at once through onGetItem, which advances the
            // cursor, so the next frame moves on to the next icon.
            if (!this.MaterialDataDictionary.ContainsKey(this.GetItemRequestId))
            {
                RequestHelper.getItem(this, this.GetItemRequestId);
            }
            else
            {
                this.onGetItem(this.MaterialDataDictionary[this.GetItemRequestId]);
            }
        }

        if (this.IsRunDirection)
        {
            // directionSecond is in seconds and the stopwatch is read in milliseconds; the default
            // of 10.0 gives 10000 ms. A left mouse click also ends the effect early.
            if ((this.DirectionStopwatch != null && this.DirectionStopwatch.ElapsedMilliseconds >= (this.directionSecond * 1000)) || UnityEngine.Input.GetMouseButtonDown(0))
            {
                this.endDirection();
            }
        }
    }

    /// <summary>
    /// getItem通信完了ハンドラ
    /// </summary>
    /// <param name="response">Response</param>
    public void onGetItem(Item response)
    {
        Logger.info("===onGetitem===");
        // A reply whose icon no longer exists is ignored.
        if (this.MaterialObjectList == null || this.GetMaterialIndex >= this.MaterialObjectList.Count
            || this.MaterialObjectList[this.GetMaterialIndex] == null)
        {
            return;
        }

        // The reply is given to the icon and cached under the requested id before the cursor moves
        // on, so later icons with the same id read it from the cache.
        this.MaterialObjectList[this.GetMaterialIndex].GetComponent<UI_StrengthenMaterialItem>().setItemData(response);
        this.MaterialDataDictionary[this.GetItemRequestId] = response;
        ++this.GetMaterialIndex;
        this.IsMaterialDataGetting = false;
    }

    /// <summary>
    /// getItem通信失敗ハンドラ
    /// </summary>
    public void onGetItemFailed()
    {
        Logger.info("===onGetItemFailed===");
        
        // A failed lookup skips that material: the cursor still advances, but no cache entry is
        // written for its id.
        ++this.GetMaterialIndex;
        this.IsMaterialDataGetting = false;
    }

    /// <summary>
    /// 強化素材アイコンClickイベントハンドラ
    /// </summary>
    /// <param name="selectedMaterial">選択された素材</param>
    public void onClick_MaterialIcon(Item selectedMaterial)
    {
        Logger.info("Click => Material_Icon");

        // The chosen material is stored on gv before switching menus, so the material detail menu
        // can read it.
        UniqueComponent<gv>.Instance.CustomSelectedMaterial = selectedMaterial;
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Material_Selected", true);
    }

    /// <summary>
    /// 退場処理
    /// </summary>
    /// <param name="handler">Handler.</param>
    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        // Clearing MaterialObjectList stops Update from starting lookups and ends the wait loop in
        // coroutineGetConsumptionItemList.
        this.destroyAllChilds(this.materialParent);

        this.destroyAllChilds(this.feverParent);

        this.MaterialObjectList = null;

        base.onLeave(handler);
    }

    /// <summary>
    /// 事前加工設定
    /// </summary>
    /// <param name="response">通信レスポンス</param>
    private void setWeaponData(PreCompositionResponse response)
    {
        // The previewed weapon values are stored on gv.CustomWeaponAddValue.
        UniqueComponent<gv>.Instance.CustomWeaponAddValue = response.PreWeaponResult;

        // The old status panel is destroyed before a new one is created, so only one panel remains
        // under weaponStatusParent.
        this.destroyAllChilds(this.weaponStatusParent);
        GameObject eff = UI_WeaponStatus.create(this.gameObject, this.weaponStatusParent, StrengthenWeaponData, response.PreWeaponResult, false, false, false, UI_WeaponStatus.DefaultTab.BaseStatus);
        this.weaponStatus = eff.GetComponent<UI_WeaponStatus>();
        eff.transform.localPosition = Vector3.zero;

        // The cost label's color comes from MenuHelper.getNecessaryCostTextColor, which is given
        // the strengthen cost.
        this.costValue.text = MenuHelper.getGilString(response.PreWeaponResult.StrengthenCost);
        this.successValue.text = string.Format(Localization.Get("Label_Common_GreatSuccessProb"), response.GreatSuccessProb);
        this.costValue.color = MenuHelper.getNecessaryCostTextColor(response.PreWeaponResult.StrengthenCost);

        // 表示させたくない素材データを削除してここで該当items数を退避させておく
        if (this.MaterialObjectList != null)
        {
            // Only ids shown by the previous icon list are checked. A cached id that the new
            // result still lists is kept and the rest are removed, so switching between bulk and
            // single reuses the data both modes need.
            for (int i = 0; i < this.MaterialObjectList.Count; ++i)
            {
                string materiaId = this.MaterialObjectList[i].GetComponent<UI_StrengthenMaterialItem>().MaterialId;
                if (this.MaterialDataDictionary.ContainsKey(materiaId))
                {
                    bool removeMaterialId = false;
                    foreach (PreCompositionResponse.CompositionMaterial materia in response.PreWeaponResult.StrengthenMaterials)
                    {
                        if (!string.IsNullOrEmpty(materia.ItemId) && materiaId == materia.ItemId)
                        {
                            removeMaterialId = true;
                        }
                    }
                    if (!removeMaterialId)
                    {
                        this.MaterialDataDictionary.Remove(materiaId);
                    }
                }
            }
        }

        // The old icons are destroyed only after the pruning above, which reads their MaterialId
        // components.
        this.destroyAllChilds(this.materialParent);

        // 素材を表示
        this.MaterialObjectList = new List<GameObject>();
        // Resetting the cursor and pending flag makes Update start its lookups from the first new
        // icon.
        this.GetMaterialIndex = 0;
        this.IsMaterialDataGetting = false;
        foreach(PreCompositionResponse.CompositionMaterial material in response.PreWeaponResult.StrengthenMaterials)
        {
            // Material slots with an empty ItemId get no icon and are not added to the list.
            if (!string.IsNullOrEmpty(material.ItemId))
            {
                GameObject materialObject = UI_StrengthenMaterialItem.create(this.materialParent, this.gameObject, material);
                // Cached data is shown at once. Update still visits this icon, and the lookup is
                // answered from the cache.
                if (this.MaterialDataDictionary.ContainsKey(material.ItemId))
                {
                    materialObject.GetComponent<UI_StrengthenMaterialItem>().setItemData(this.MaterialDataDictionary[material.ItemId]);
                }
                this.MaterialObjectList.Add(materialObject);
            }
        }

        UnityLibs.NGUIUtils.resetScroll(this.materialScrollView, this.materialParent);
        this.scrollsign.startDisp();

        // The ticket counts are requested only after the coroutine sees that every icon's lookup
        // has finished.
        this.StartCoroutine(this.coroutineGetConsumptionItemList());
    }

    /// <summary>
    /// 実行ボタンクリックハンドラ
    /// </summary>
    public void onClick_Execute()
    {
        // Checks run in a fixed order: tutorial bypass, ticket route choice, gil, materials, and
        // only then the confirm dialog.
        Logger.info("Click => Custom_Weapon_Strengthen");

        UniqueComponent<UI_Tutorial>.Instance.showNextStep();
        UniqueComponent<IconMessageBox>.Instance.IsTutorialNotHide = true;

        // During the strengthen tutorial the material route is confirmed at once, skipping the
        // window switch and both shortage checks.
        if (UniqueComponent<gv>.Instance.My.Tutorial.IsShowCustomWeaponStrengthen)
        {
            this.strengthenWeaponConfirm(ProcessSelectType.NeedMaterial);
            return;
        }

        // チケットを所持している場合は強化方法選択ウィンドウを表示する
        if (!UniqueComponent<gv>.Instance.IsBulkStrengthen &&
            (this.WeaponStrengthenTicketCount > 0 || this.StrengthenTicketCount > 0 || this.StrengthenMaterialTicketCount > 0))
        {
            this.changeWindow(WindowKind.ProcessSelect);
            return;
        }

        // ギルが足りない
        if (this.IsGilShort)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok);
            return;
        }

        // 素材が足りない
        if (this.IsMaterialShort)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Enough"), MessageBox.Kind.Ok);
            return;
        }

        this.strengthenWeaponConfirm(ProcessSelectType.NeedMaterial);
    }

    /// <summary>
    /// コルーチンでConsumptionItemListを取得する
    /// </summary>
    private IEnumerator coroutineGetConsumptionItemList()
    {
        // The overlay chosen here must match the one hidden in onGetConsumptionItemList, and both
        // choices depend on IsDispNowLoading.
        if (this.IsDispNowLoading)
        {
            UniqueComponent<NowLoading>.Instance.show();
        }
        else
        {
            UniqueComponent<GlobalFilter>.Instance.show(false);
        }

        // Waits one frame at a time until the cursor has passed the last icon, or until the list
        // is cleared by onLeave.
        while (this.MaterialObjectList != null && this.MaterialObjectList.Count > this.GetMaterialIndex)
        {
            yield return null;
        }

        // 強化素材チケットの所持数を取得する
        RequestHelper.getConsumptionItemList(this);
    }

    /// <summary>
    /// getConsumptionItemList完了ハンドラ
    /// </summary>
    /// <param name="result">Result</param>
    public void onGetConsumptionItemList(List<Item> result)
    {
        Logger.info("===onGetConsumptionItemList===");
        // Hides the same overlay that coroutineGetConsumptionItemList showed.
        if (this.IsDispNowLoading)
        {
            UniqueComponent<NowLoading>.Instance.hide();
        }
        else
        {
            UniqueComponent<GlobalFilter>.Instance.hide();
        }
        if (result != null)
        {
            Logger.info("@@@" + result.Count);
        }
        // Counts are reset before the scan so that a ticket type missing from the list shows zero;
        // if several items share a type, the last one wins.
        this.WeaponStrengthenTicket = null;
        this.WeaponStrengthenTicketCount = 0;
        this.StrengthenTicket = null;
        this.StrengthenTicketCount = 0;
        this.StrengthenMaterialTicket = null;
        this.StrengthenMaterialTicketCount = 0;
        foreach(Item item in result)
        {
            Logger.info("@@@Material@@@ TicketType=" + item.TicketType);
            if (item.TicketType == GameEnum.MaterialType.WeaponStrengthenTicket)
            {
                this.WeaponStrengthenTicket = item;
                this.WeaponStrengthenTicketCount = item.Count;
            }
            else if (item.TicketType == GameEnum.MaterialType.StrengthenTicket)
            {
                this.StrengthenTicket = item;
                this.StrengthenTicketCount = item.Count;
            }
            else if (item.TicketType == GameEnum.MaterialType.StrengthenMaterialTicket)
            {
                this.StrengthenMaterialTicket = item;
                this.StrengthenMaterialTicketCount = item.Count;
            }
        }

        this.initialWindowTicketCountValues[(int)TicketKind.StrengthenMaterialTicket].text = this.StrengthenMaterialTicketCount.ToString();
        this.initialWindowTicketCountValues[(int)TicketKind.WeaponStrengthenTicket].text = this.WeaponStrengthenTicketCount.ToString();
        this.initialWindowTicketCountValues[(int)TicketKind.StrengthenTicket].text = this.StrengthenTicketCount.ToString();

        // Uses the same result slot that setWeaponData used, so the costs checked here match what
        // the screen shows.
        PreCompositionResponse.PreWeaponValue response = this.getPreCompositionResponse().PreWeaponResult;

        // ギルが足りているかどうか
        this.IsGilShort = response.StrengthenCost > UniqueComponent<gv>.Instance.My.Gil;

        // 素材が足りているかどうか
        this.IsMaterialShort = false;
        this.StrengthenMaterialTicketNeedCount = 0;
        // Adds up shortfalls. For example, need 5 and own 2 marks materials short and adds 3; need
        // 5 and own 7 adds nothing; an id missing from the cache adds its whole required count.
        for (int i = 0; i < response.StrengthenMaterials.Count; ++i)
        {
            string itemId = response.StrengthenMaterials[i].ItemId;
            if (!string.IsNullOrEmpty(itemId))
            {
                long materiaCount = 0;
                if (this.MaterialDataDictionary.ContainsKey(itemId) && this.MaterialDataDictionary[itemId] != null)
                {
                    materiaCount = this.MaterialDataDictionary[itemId].Count;
                }
                if (!this.MaterialDataDictionary.ContainsKey(itemId) || response.StrengthenMaterials[i].Count > materiaCount)
                {
                    this.IsMaterialShort = true;
                    this.StrengthenMaterialTicketNeedCount += (int)(response.StrengthenMaterials[i].Count - materiaCount);
                }
            }
        }

        // 素材強化チケットが足りているかどうか
        this.IsStrengthenMaterialTicketShort = this.StrengthenMaterialTicketCount < this.StrengthenMaterialTicketNeedCount;

        // 実行ボタンのコントロール
        int swicthType = 0;
        // Type 0 means gil and materials suffice, 1 means a strengthen ticket is owned or material
        // tickets cover the shortfall, and 2 means neither. The bulk button is enabled only for
        // type 0 and never while a tutorial is playing.
        if (!this.IsGilShort && !this.IsMaterialShort)
        {
            // 必要素材がそろっている
            swicthType = 0;
            this.bulkButton.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
            this.bulkLabel.color = UnityEngine.Color.white;
        }
        else
        {
            // 代用チケットがある or 素材強化チケットが足りているかを調べる
            if (this.StrengthenTicketCount > 0 || this.WeaponStrengthenTicketCount > 0 || !this.IsStrengthenMaterialTicketShort)
            {
                swicthType = 1;
            }
            else
            {
                swicthType = 2;
            }

            this.bulkButton.isEnabled = false;
            this.bulkLabel.color = UnityEngine.Color.gray;
        }
        for (int i = 0; i < this.buttonSpriteList.Length; ++i)
        {
            this.buttonSpriteList[i].gameObject.SetActive(swicthType == i);
        }
        // This is the second latch call after onPreComposition, so the fade starts here when the
        // screen is first entered.
        this.startFadeInCustom();
    }

    /// <summary>
    /// getConsumptionItemList失敗ハンドラ
    /// </summary>
    public void onGetConsumptionItemListFailed()
    {
        Logger.info("===onGetConsumptionItemListFailed===");
        // Hides the GlobalFilter only when that overlay was used instead of NowLoading; a Title
        // choice in the common error flow returns to the title scene.
        if (!this.IsDispNowLoading)
        {
            UniqueComponent<GlobalFilter>.Instance.hide();
        }

        MenuHelper.processCommonError(218,
            delegate(CommonErrorHelper.Type type) {
                if (type == CommonErrorHelper.Type.Title)
                {
                    // TITLEに戻す
                    MenuHelper.changeSceneTitle();
                }
            });
    }

    /// <summary>
    /// フェードイン開始処理（2回目の呼び出しで開始する）
    /// </summary>
    private void startFadeInCustom()
    {
        // The first call after onEnter only sets the flag; every later call starts the fade.
        if (this.IsFadeIn)
        {
            this.startFadeIn();
        }

        this.IsFadeIn = true;
    }

    /// <summary>
    /// 実行NG時に不足しているアイテムを表示するリストを設定するコルーチン
    /// </summary>
    private IEnumerator setShortageItemList()
    {
        // Material rows are filled from index 0 only for materials that are short, so shown rows
        // stay contiguous. Up to Length - 1 materials are examined, and the last row is kept for
        // gil.
        int shortageItemListIndex = 0;
        PreCompositionResponse.PreWeaponValue preWeaponValue = this.getPreCompositionResponse().PreWeaponResult;

        // 素材が足りているかどうか
        for (int i = 0; i < this.shortageItemList.Length - 1; ++i)
        {
            if (preWeaponValue.StrengthenMaterials.Count > i && !string.IsNullOrEmpty(preWeaponValue.StrengthenMaterials[i].ItemId))
            {
                string itemId = preWeaponValue.StrengthenMaterials[i].ItemId;

                // 必要素材数を取得するまで待機
                while (!this.MaterialDataDictionary.ContainsKey(itemId))
                {
                    yield return null;
                }

                // 素材があるかどうか
                long materiaCount = 0;
                if (this.MaterialDataDictionary.ContainsKey(itemId) && this.MaterialDataDictionary[itemId] != null)
                {
                    materiaCount = this.MaterialDataDictionary[itemId].Count;
                }
                if (!this.MaterialDataDictionary.ContainsKey(itemId) || preWeaponValue.StrengthenMaterials[i].Count > materiaCount)
                {
                    // 不足素材なので表示するフラグを立てる
                    this.shortageItemList[shortageItemListIndex].SetActive(true);
                    // A null cache entry shows the generic unacquired-item name instead of the
                    // material's own name.
                    if (this.MaterialDataDictionary[itemId] != null)
                    {
                        this.shortageItemNames[shortageItemListIndex].text = Localization.Get(preWeaponValue.StrengthenMaterials[i].Name.ToString());
                    }
                    else
                    {
                        // クエスト配布のアイテムなどの場合はitem_idが素材の種類表してない可能性があるので不明なアイテムとする
                        this.shortageItemNames[shortageItemListIndex].text = Localization.Get("Label_Common_UnacquiredItemName");
                    }
                    
                    // Shows the shortfall. For example, a requirement of 5 with 3 owned shows 2.
                    this.shortageItemCounts[shortageItemListIndex].text = (preWeaponValue.StrengthenMaterials[i].Count - materiaCount).ToString();
                    ++shortageItemListIndex;
                }
            }
        }

        // Hides every material row after the last one filled, so rows from an earlier call do not
        // stay visible.
        for (int i = shortageItemListIndex; i < this.shortageItemList.Length - 1; ++i)
        {
            this.shortageItemList[i].SetActive(false);
        }

        // ギルが足りているかどうか
        if (this.IsGilShort)
        {
            this.shortageItemList[this.shortageItemList.Length - 1].gameObject.SetActive(true);
            // Shows how much gil is missing, for example a cost of 1200 with 1000 owned shows 200.
            this.shortageItemGil.text = MenuHelper.getGilString(preWeaponValue.StrengthenCost - UniqueComponent<gv>.Instance.My.Gil);
        }
        else
        {
            this.shortageItemList[this.shortageItemList.Length - 1].gameObject.SetActive(false);
        }

        UnityLibs.NGUIUtils.reposition(this.shortageGrid);
    }

    /// <summary>
    /// 武器強化の確認ダイアログを表示する
    /// </summary>
    /// <param name="type">選択されたプロセス種類</param>
    private void strengthenWeaponConfirm(ProcessSelectType type)
    {
        // The route is stored so that a Retry in onStrengthenWeaponFailed can resend the same
        // request.
        this.SelectedProcess = type;
        string message = string.Empty;
        string messageAsterisk = string.Empty;
        switch (type)
        {
            case ProcessSelectType.NeedMaterial:
                message = "Message_Menu_Custom_Weapon_WeaponStrengthen_Check";
                // Each message is formatted with the weapon's localized name and its level.
                messageAsterisk = string.Format(Localization.Get(message), Localization.Get(this.StrengthenWeaponData.Name), this.StrengthenWeaponData.Level);
                break;
            case ProcessSelectType.StrengthenTicket:
                // The weapon strengthen ticket is preferred over the plain strengthen ticket
                // whenever at least one is owned; strengthenWeapon follows the same order.
                if (this.WeaponStrengthenTicketCount > 0)
                {
                    message = "Message_Menu_Custom_Weapon_Strengthen_Check_WeaponStrengthenTicket";
                }
                else
                {
                    message = "Message_Menu_Custom_Weapon_Strengthen_Check_StrengthenTicket";
                }
                messageAsterisk = string.Format(Localization.Get(message), Localization.Get(this.StrengthenWeaponData.Name), this.StrengthenWeaponData.Level);
                break;
            case ProcessSelectType.StrengthenMaterialTicket:
                message = "Message_Menu_Custom_Weapon_Strengthen_Check_StrengthenMaterialTicket";
                // The material ticket message also receives the number of tickets that will be
                // used.
                messageAsterisk = string.Format(Localization.Get(message), Localization.Get(this.StrengthenWeaponData.Name), this.StrengthenWeaponData.Level, this.StrengthenMaterialTicketNeedCount);
                break;
        }

        // 確認ダイアログ表示
        UniqueComponent<IconMessageBox>.Instance.open(string.Empty, messageAsterisk, IconMessageBox.Kind.YesNo,
            delegate(IconMessageBox.Selected selected)
            {
	            if (selected == IconMessageBox.Selected.Yes)
	            {
	                Item material = new Item();
	                Item selectedTicket = new Item();
	                // The request starts only on Yes. No, the default choice, closes the dialog
	                // with nothing sent.
	                this.strengthenWeapon(type);
	            }
            },
            IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Caption_Menu_Custom_Weapon_StrengthenWeapon_Confirm_Yes", "Label_Menu_Cancel");
        
        // The dialog icon shows the weapon along with whether it is equipped, protected, new or
        // part of a preset.
        UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Weapon, this.StrengthenWeaponData, this.StrengthenWeaponData.Rarity);
        UniqueComponent<IconMessageBox>.Instance.setIconInfo(this.StrengthenWeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId, StrengthenWeaponData.Protected, StrengthenWeaponData.IsNew, UniqueComponent<gv>.Instance.My.isPresetWeapon(this.StrengthenWeaponData.Id));
    }

    /// <summary>
    /// 武器を強化する
    /// </summary>
    private void strengthenWeapon(ProcessSelectType type)
    {
        // Picks the ticket to send: none for materials, the weapon strengthen ticket before the
        // plain strengthen ticket, or the material ticket.
        switch (type)
        {
            case ProcessSelectType.NeedMaterial:
                this.Ticket = null;
                break;
            case ProcessSelectType.StrengthenTicket:
                this.Ticket = new Item();
                if (this.WeaponStrengthenTicketCount > 0)
                {
                    // 武器強化チケットを使用可能なチケットとして使用する
                    this.Ticket = this.WeaponStrengthenTicket;
                }
                else
                {
                    this.Ticket = this.StrengthenTicket;
                }
                break;
            case ProcessSelectType.StrengthenMaterialTicket:
                this.Ticket = this.StrengthenMaterialTicket;
                break;
        }

        // The target level comes from the active pre-composition result, so bulk mode sends the
        // bulk result's level unless getPreCompositionResponse fell back to single.
        RequestHelper.strengthenWeapon(this, this.StrengthenWeaponData, this.getPreCompositionResponse().PreWeaponResult.Level, null, this.Ticket);
    }

    /// <summary>
    /// フィーバーゲージ生成
    /// </summary>
    private void createCommonObject()
    {
        // Fever Gauge
        this.destroyAllChilds(this.feverParent);
        UI_Fever.create(this.feverParent, this.feverPosition, this.gameObject);
    }

    /// <summary>
    /// 強化完了ハンドラ
    /// </summary>
    /// <param name="response">Response</param>
    public void onStrengthenWeapon(StrengthenWeaponResponse response)
    {
        Logger.info("===call onChangeFavoriteWeapon===");

        // The result is stored on gv.StrengthenWeaponResult so the result menu opened by
        // endDirection can read it.
        UniqueComponent<gv>.Instance.StrengthenWeaponResult = response.Result;

        // チュートリアル「武器強化実行」
        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);

        this.startDirection(response);
    }

    /// <summary>
    /// 演出Start
    /// </summary>
    private void startDirection(StrengthenWeaponResponse response)
    {
        // チュートリアル「武器強化実行」
        if (UniqueComponent<gv>.Instance.IsShowedCustomWeaponStrengthen)
        {
            // The tutorial movie log is sent only when gv.IsShowedCustomWeaponStrengthen is set.
            RequestHelper.logging(GameEnum.TutorialLogValue.StartStrengthenWeaponMovie);
        }

        // IsRunDirection lets Update watch for the timeout or a click, and makes onClick_Back end
        // the effect instead of leaving.
        this.IsRunDirection = true;

        // The menu camera is turned off and the GlobalFilter shown for the whole effect;
        // endDirection restores both.
        MenuHelper.setCameraEnable(false);

        UniqueComponent<GlobalFilter>.Instance.show(true);
        this.DirectionObject = DirectionStrengthenBike.create(this.direction, response);

        // The stopwatch starts only after the direction object exists, so endDirection always has
        // an object to destroy.
        this.DirectionStopwatch = new Stopwatch();
        this.DirectionStopwatch.Start();
    }

    /// <summary>
    /// 演出End
    /// </summary>
    private void endDirection()
    {
        // Hides this menu at once, then removes the effect and stops the timer before the overlay
        // and camera come back.
        this.Alpha = 0.0f;
        this.DirectionObject.SetActive(false);
        this.DirectionStopwatch.Stop();
        Destroy(this.DirectionObject);

        UniqueComponent<GlobalFilter>.Instance.hide();

        MenuHelper.setCameraEnable(true);

        // Clearing the flag stops Update from calling endDirection again on later frames.
        this.IsRunDirection = false;

        // List選択ではなく直接遷移する
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_ResultStrengthen", true);
    }

    /// <summary>
    /// 武器強化失敗ハンドラ
    /// </summary>
    /// <param name="errorCode">エラーコード</param>
    public void onStrengthenWeaponFailed(int errorCode)
    {
        Logger.error("===call onChangeFavoriteWeaponFailed===");

        // Each listed server code opens its own localized message, while any other code goes to
        // the common error flow, which can return to the title or retry.
        switch (errorCode)
        {
            case 40:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok);
                break;
            case 193:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Strengthen_Weapon_Limited"), MessageBox.Kind.Ok);
                break;
            case 90:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Material_Not_Exists"), MessageBox.Kind.Ok);
                break;
            case 203:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Enough"), MessageBox.Kind.Ok);
                break;
            case 48:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Not_Exist"), MessageBox.Kind.Ok);
                break;
            case 244:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_StrengthenMaterialTicket_Not_Enough"), MessageBox.Kind.Ok);
                break;
            case 245:
                UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_StrengthenTicket_Not_Enough"), MessageBox.Kind.Ok);
                break;
            default:
                MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
                {
                    if (type == CommonErrorHelper.Type.Title)
                    {
                        // TITLEに戻す
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == CommonErrorHelper.Type.Retry)
                    {
                        // A retry resends the request with the route stored in SelectedProcess by
                        // strengthenWeaponConfirm.
                        this.strengthenWeapon(this.SelectedProcess);
                    }
                });
                break;
        }
    }

    /// <summary>
    /// 事前加工情報取得
    /// </summary>
    /// <returns>発注データ</returns>
    private PreCompositionResponse getPreCompositionResponse()
    {
        // Bulk uses slot 1 unless that result's level is 0, in which case slot 0 is used. For
        // example, a bulk result with level 0 makes the screen show and send the single result.
        int index = UniqueComponent<gv>.Instance.IsBulkStrengthen ? 1 : 0;
        if (index == 1 && UniqueComponent<gv>.Instance.PreCompositionResult[index].PreWeaponResult.Level == 0)
        {
            index = 0;
        }

        return UniqueComponent<gv>.Instance.PreCompositionResult[index];
    }

    /// <summary>
    /// 武器強化の発注状態を取得する。
    /// </summary>
    /// <param name="response">通信レスポンス</param>
    public void onPreComposition(PreCompositionResponse response)
    {
        Logger.info("===call onPreCompositionSuccess===");

        // チュートリアル「武器強化事前加工」
        if (UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial())
        {
            RequestHelper.logging(GameEnum.TutorialLogValue.SelectStrengthenWeapon);
        }

        // The response is stored in the slot for the current bulk flag, so a later toggle back to
        // this mode reuses it without a request.
        UniqueComponent<gv>.Instance.PreCompositionResult[UniqueComponent<gv>.Instance.IsBulkStrengthen ? 1 : 0] = response;
        // The order matters: setWeaponData reads the stored result through
        // getPreCompositionResponse, and startFadeInCustom is the first latch call, paired with
        // the one in onGetConsumptionItemList.
        this.setInitialWindow();
        this.setWeaponData(this.getPreCompositionResponse());
        this.createCommonObject();
        this.startFadeInCustom();
    }
    
    /// <summary>
    /// 武器強化の発注状態を取得する。
    /// </summary>
    /// <param name="errorCode">エラーコード</param>
    public void onPreCompositionFailed(int errorCode)
    {
        Logger.error("===call onPreCompositionFailed===");

        MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                // TITLEに戻す
                MenuHelper.changeSceneTitle();
            }
            else if (type == CommonErrorHelper.Type.Retry)
            {
                // A retry requests the mode currently stored on gv.IsBulkStrengthen again.
                this.preComposition(UniqueComponent<gv>.Instance.IsBulkStrengthen);
            }
        });
    }

    #region Control Event

    /// <summary>
    /// 戻るボタンクリックイベントハンドラ.
    /// </summary>
    public void onClick_Back()
    {
        Logger.info("Click => Back Button");

        // 素材破棄
        if (!this.windowList[(int)WindowKind.ProcessSelect].activeInHierarchy)
        {
            this.destroyAllChilds(this.materialParent);
        }

        // チュートリアル：画面脱出のイベントは入れるためチュートリアル終了後に飛ぶ
        UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);

        // Back first ends a running effect, which opens the result menu; otherwise it closes the
        // process-select window; otherwise it leaves this menu.
        if (this.IsRunDirection)
        {
            this.endDirection();
        }
        else if (this.windowList[(int)WindowKind.ProcessSelect].activeInHierarchy)
        {
            this.changeWindow(WindowKind.Initial);
        }
        else
        {
            UniqueComponent<MenuController>.Instance.back();
        }
    }

    /// <summary>
    /// ゲージのチャージ処理Override
    /// </summary>
    public void onChargeFeverGauge(int greatSuccessProb)
    {
        // The gauge reports the great-success chance, and the label shows it with a percent sign,
        // for example 35 becomes 35%.
        this.successValue.text = string.Format("{0}%", greatSuccessProb);
    }

    /// <summary>
    /// 「強化チケットを使って武器を強化する」クリックハンドラ 
    /// </summary>
    public void onClick_SelectStrengthenTicket()
    {
        Logger.info("Click => SelectStrengthenTicket");

        // 強化チケットと武器強化チケットの所持数が両方0
        if (this.StrengthenTicketCount == 0 && this.WeaponStrengthenTicketCount == 0)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_StrengthenTicket_Not_Enough"), MessageBox.Kind.Ok);
            return;
        }

        this.strengthenWeaponConfirm(ProcessSelectType.StrengthenTicket);
    }

    /// <summary>
    /// 「強化素材チケットを使って武器を強化する」クリックハンドラ 
    /// </summary>
    public void onClick_SelectStrengthenMaterialTicket()
    {
        Logger.info("Click => SelectStrengthenMaterialTicket");
        
        // ギルが足りない
        if (this.IsGilShort)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok);
            return;
        }

        // 強化素材チケットが足りない
        if (this.IsStrengthenMaterialTicketShort)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_StrengthenMaterialTicket_Not_Enough"), MessageBox.Kind.Ok);
            return;
        }

        // 必要素材が足りてる
        if (this.StrengthenMaterialTicketNeedCount == 0)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Shortage"), MessageBox.Kind.Ok);
            return;
        }

        this.strengthenWeaponConfirm(ProcessSelectType.StrengthenMaterialTicket);
    }

    /// <summary>
    /// 「必要素材を使って武器を強化する」クリックハンドラ 
    /// </summary>
    public void onClick_SelectNeedMaterial()
    {
        Logger.info("Click => SelectNeedMaterial");

        // ギルが足りない
        if (this.IsGilShort)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok);
            return;
        }

        // 素材が足りない
        if (this.IsMaterialShort)
        {
            UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Material_Not_Enough"), MessageBox.Kind.Ok);
            return;
        }

        this.strengthenWeaponConfirm(ProcessSelectType.NeedMaterial);
        
    }

    /// <summary>
    /// まとめて強化チェック切り替え
    /// </summary>
    public void onClick_BulkComposition()
    {
        // Both calls get the flipped flag; preComposition then stores it on gv and fetches or
        // reuses the matching result.
        setExecuteButtonLabel(!UniqueComponent<gv>.Instance.IsBulkStrengthen);
        this.preComposition(!UniqueComponent<gv>.Instance.IsBulkStrengthen);
    }
    #endregion
}
