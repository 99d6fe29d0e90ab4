/*
 * Drives the bike over-limit screen from entry to the result menu. On entry it reads the selected
 * bike from the shared gv component, then sends a pre-composition request and a consumption-item
 * request, and builds the fever gauge. The item response counts tickets and checks gil, then
 * requests the bike list. The bike-list response decides whether a material bike is available and
 * which action button to show. Confirming sends the over-limit request; on success a timed effect
 * plays, then the result menu opens. Failures go through the common error handler, which sometimes
 * retries.
 */
using System.Diagnostics;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityEngine;
using UnityLibs;

/// <summary>
/// UI カスタムバイク 強化ルーム.
/// </summary>
public class UI_Custom_Bike_OverLimit : MenuContents,
    PreCompositionListener.IEventListener,
    OverLimitBikeListener.IEventListener,
    GetBikeListListener.IEventListener,
    GetConsumptionItemListListener.IEventListener
{
    /// <summary> 所持ボードのオブジェクト. </summary>
    [SerializeField]
    private GameObject bikeStatusParent = null;

    /// <summary> 所持ボード. </summary>
    private UI_BikeStatus bikeStatus = null;

    /// <summary> 素材バイクのアイコン. </summary>
    [SerializeField]
    private GameObject materialIcon = null;

    /// <summary> 素材バイクのアイコン背景. </summary>
    [SerializeField]
    private GameObject materialIconBackground = null;

    /// <summary> 素材バイクのレアリティ. </summary>
    [SerializeField]
    private UISprite materialRarity = null;

    /// <summary> 素材バイクの名前. </summary>
    [SerializeField]
    private UILabel materialName = null;

    /// <summary> 素材バイクのレベル. </summary>
    [SerializeField]
    private UILabel materialLevel = null;

    /// <summary> 成功確立. </summary>
    [SerializeField]
    private UILabel successValue = null;

    /// <summary> オーバーリミットコスト. </summary>
    [SerializeField]
    private UILabel costValue = null;

    /// <summary> フィーバーGオブジェクト. </summary>
    [SerializeField]
    private GameObject feverParent = null;

    /// <summary> フィーバーG位置. </summary>
    [SerializeField]
    private Vector3 feverPosition = new Vector3();

    /// <summary> チケットアイコン初期ウィンドウ. </summary>
    [SerializeField]
    private UISprite[] initialWindowTicketIcons = null;

    /// <summary> チケットアイコンバックグラウンド初期ウィンドウ. </summary>
    [SerializeField]
    private UISprite[] initialWindowTicketIconBackgrounds = null;

    /// <summary> チケットレアリティ初期ウィンドウ. </summary>
    [SerializeField]
    private UISprite[] initialWindowTicketRarities = null;

    /// <summary> チケット数初期ウィンドウ. </summary>
    [SerializeField]
    private UILabel[] initialWindowTicketCountValues = null;

    /// <summary> ボタンスプライトリスト. </summary>
    [SerializeField]
    private UISprite[] buttonSpriteList = null;

    /// <summary> ウィンドウリスト. </summary>
    [SerializeField]
    private GameObject[] windowList = null;

    /// <summary> チケットアイコンプロセス選択ウィンドウ. </summary>
    [SerializeField]
    private UISprite[] processSelectWindowTicketIcons = null;

    /// <summary> チケットアイコンバックグラウンドプロセス選択ウィンドウ. </summary>
    [SerializeField]
    private UISprite[] processSelectWindowTicketIconBackgrounds = null;

    /// <summary> チケットレアリティプロセス選択ウィンドウ. </summary>
    [SerializeField]
    private UISprite[] processSelectWindowTicketRarities = null;

    /// <summary> チケット数プロセス選択ウィンドウ. </summary>
    [SerializeField]
    private UILabel[] processSelectWindowTicketCountValues = null;

    /// <summary> チケットグリッド. </summary>
    [SerializeField]
    private UIGrid shortageGrid = null;

    /// <summary> 不足アイテムリスト. </summary>
    [SerializeField]
    private GameObject[] shortageItemList = null;

    /// <summary> 不足アイテム名前. </summary>
    [SerializeField]
    private UILabel[] shortageItemNames = null;

    /// <summary> 不足アイテムレベル. </summary>
    [SerializeField]
    private UILabel[] shortageItemLevels = null;

    /// <summary> 不足アイテムコスト. </summary>
    [SerializeField]
    private UILabel shortageItemGil = null;

    /// <summary> ゲームオブジェクト 不足しない記述. </summary>
    [SerializeField]
    private GameObject notShortageDescription = null;

    /// <summary> 素材を使わない記述. </summary>
    [SerializeField]
    private UILabel descriptionNotUseTicket = null;

    /// <summary> ボタンスプライトリストオーバーリミットチケット. </summary>
    [SerializeField]
    private UISprite[] overLimitTicketButtonSpriteList = null;

    /// <summary> ボタンスプライトリスト素材を使わない. </summary>
    [SerializeField]
    private UISprite[] notUseTicketButtonSpriteList = null;

    /// <summary> 方向性. </summary>
    [SerializeField]
    private GameObject direction = null;
    
    /// <summary> 方向性秒数. </summary>
    [SerializeField]
    private float directionSecond = 10.0f;

    /// <summary> カスタム処理選択列挙型. </summary>
    private enum ProcessSelectType
    {
        /// <summary> 必要な素材. </summary>
        NeedMaterial,

        /// <summary> オーバーリミットチケット.</summary>
        OverLimitTicket
    }

    /// <summary> カスタムチケット列挙型. </summary>
    private enum TicketKind
    {
        /// <summary> バイクオーバーリミットチケット. </summary>
        BikeOverLimitTicket,

        /// <summary> オーバーリミットチケット. </summary>
        OverLimitTicket
    }

    /// <summary> カスタムウィンドウ列挙型. </summary>
    private enum WindowKind
    {
        /// <summary> 初期. </summary>
        Initial,

        /// <summary> プロセス選択.</summary>
        ProcessSelect
    }

    /// <summary>
    /// Shows only the window of the given kind; windowList is indexed by WindowKind.
    /// </summary>
    private void changeWindow(WindowKind kind)
    {
        // Positions in windowList match WindowKind values: Initial is 0 and ProcessSelect is 1.
        for (int i = 0; i < windowList.Length; i++)
        {
            // Empty slots are skipped, so an unassigned entry does not throw.
            if (windowList[i] != null)
            {
                // For example, kind ProcessSelect (1) turns index 1 on and index 0 off.
                windowList[i].SetActive(i == (int)kind);
            }
        }
    }

    /// <summary> 選択されたバイクデータプロパティ. </summary>
    private Bike SelectedBikeData { get; set; }

    /// <summary> プロセス選択プロパティ. </summary>
    private ProcessSelectType SelectedProcess { get; set; }

    /// <summary> チケットプロパティ. </summary>
    private Item Ticket { get; set; }

    /// <summary> 方向性実行プロパティ. </summary>
    private bool IsRunDirection { get; set; }

    /// <summary> 方向性オブジェクトプロパティ. </summary>
    private GameObject DirectionObject { get; set; }

    /// <summary> 方向性秒数プロパティ. </summary>
    private Stopwatch DirectionStopwatch { get; set; }

    /// <summary> フェードインプロパティ. </summary>
    private bool IsFadeIn { get; set; }

    /// <summary> バイクオーバーリミットチケットプロパティ. </summary>
    private long BikeOverLimitTicket { get; set; }

    /// <summary> オーバーリミットチケットプロパティ. </summary>
    private long OverLimitTicket { get; set; }

    /// <summary> ギルショートプロパティ. </summary>
    private bool IsGilShort { get; set; }

    /// <summary> マテリアルショートプロパティ. </summary>
    private bool IsMaterialShort { get; set; }

    /// <summary>
    /// 開始されたとき.
    /// </summary>
    /// <param name="handler">完了ハンドラ.</param>
    public override void onEnter(CompleteEventHandler handler)
    {
        // The back handler must be set before the requests below, because their responses can
        // arrive while the screen is open.
        base.onEnter(handler);

        // 戻るボタン押下時の Handler 設定
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);

        // 選択されたバイクデータを取得 (単一キャッシュ)
        this.SelectedBikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;

        // プレコンポジション
        this.precomPosition();

        // The two requests started here run in parallel with the pre-composition request. The
        // pre-composition response and the bike-list response both call startFadeInCustom.
        this.createCommonObject();

        // Starts the chain: item list, then bike list, then button choice.
        this.setInitialWindow();

        // The screen always opens on the initial window, even if the process-select window was
        // left active.
        this.changeWindow(WindowKind.Initial);
    }

    /// <summary>
    /// 終了したとき.
    /// </summary>
    /// <param name="handler">完了ハンドラ.</param>
    public override void onLeave(CompleteEventHandler handler)
    {
        // Clears the fever gauge created in createCommonObject, so it does not stay behind after
        // the menu closes.
        this.destroyAllChilds(this.feverParent);

        base.onLeave(handler);
    }

    /// <summary>
    /// フレーム開始直前.
    /// </summary>
    private void Update()
    {
        // The check runs only while the effect started by startDirection is playing.
        if (this.IsRunDirection)
        {
            // The stopwatch is null until startDirection first creates it. The effect ends when
            // the elapsed milliseconds reach directionSecond times 1000 (10000 ms with the default
            // 10.0), or earlier on a left-button press.
            if ((this.DirectionStopwatch != null
                && this.DirectionStopwatch.ElapsedMilliseconds >= this.directionSecond * 1000.0f)
                || Input.GetMouseButtonDown(0))
            {
                // endDirection restores the camera and filter and opens the result menu.
                this.endDirection();
            }
        }
    }

    /// <summary>
    /// プレコンポジションのリクエストを送信.
    /// </summary>
    private void precomPosition()
    {
        // The request carries the bike's Id with the Bike category and OverLimit execute type. The
        // reply comes back through onPreComposition or onPreCompositionFailed on this object.
        RequestHelper.preComposition(this, this.SelectedBikeData.Id, GameEnum.CustomCategory.Bike, GameEnum.CustomExecuteType.OverLimit);
    }

    /// <summary>
    /// データ設定.
    /// </summary>
    /// <param name="response">レスポンス.</param>
    public void setData(PreCompositionResponse response)
    {
        // Stores the preview result in gv so other menus can read the expected values.
        UniqueComponent<gv>.Instance.CustomBikeAddValue = response.PreBikeResult;

        // 所持ボードの作成
        this.destroyAllChilds(this.bikeStatusParent);

        // Builds a fresh status board from the current bike and the preview result. The old board
        // was destroyed just above, so only one board exists at a time.
        GameObject obj = UI_BikeStatus.create(
            this.gameObject,
            this.bikeStatusParent,
            this.SelectedBikeData,
            response.PreBikeResult,
            false);

        // Keeps the board component so this screen can reach it later.
        this.bikeStatus = obj.GetComponent<UI_BikeStatus>();

        // Puts the board at its parent's origin, whatever position the create call gave it.
        obj.transform.localPosition = Vector3.zero;

        // アイコン素材バイク.
        AssetBundleHelper.Instance.loadIcon(this.materialIcon, this.SelectedBikeData);

        // アイコン背景素材バイク.
        NGUIUtils.setSprite(
            this.materialIconBackground,
            MenuHelper.getIconBgSpriteName(GameEnum.Item.Bike, this.SelectedBikeData.Rarity));

        // レアリティ素材バイク.
        this.materialRarity.spriteName = MenuHelper.getRaritySpriteName(this.SelectedBikeData.Rarity);

        // 名前素材バイク.
        this.materialName.text = Localization.Get(this.SelectedBikeData.Name);

        // レベル素材バイク.
        this.materialLevel.text = string.Format(Localization.Get("Label_Menu_Custom_Bike_OverLimit_BikeMaterialLevel"), this.SelectedBikeData.CurrentLimitLevel);

        // 成功確立.
        this.successValue.text = string.Format("{0}%", response.GreatSuccessProb);

        // オーバーリミットコスト.
        this.costValue.text = MenuHelper.getGilString(this.SelectedBikeData.OverLimitCost);

        // コスト必要に応じてテキストのカラーを取得.
        this.costValue.color = MenuHelper.getNecessaryCostTextColor(this.SelectedBikeData.OverLimitCost);
    }

    /// <summary>
    /// プレコンポジションが成功したときに呼び出されます.
    /// </summary>
    /// <param name="response">レスポンス.</param>
    public void onPreComposition(PreCompositionResponse response)
    {
        // 成功確立.
        this.successValue.text = string.Format("{0}%", response.GreatSuccessProb);

        // 結果の表示で使用するプリコン用バイクのキャッシュ
        UniqueComponent<gv>.Instance.OverLimitBikeResult = response.PreBikeResult;

        // 該当するオブジェクトに適切な値を設定.
        this.setData(response);

        // The pre-composition reply and the bike-list reply can arrive in either order. Only the
        // later one triggers the fade-in.
        this.startFadeInCustom();
    }

    /// <summary>
    /// プレコンポジションの応答のメソッドが失敗したときに呼び出す関数（Pre Compositionリスナー）.
    /// </summary>
    /// <param name="errorCode">エラーコード.</param>
    public void onPreCompositionFailed(int errorCode)
    {
        // The error code is passed to the common handler unchanged.
        Logger.error("===call onPreCompositionFailed===");

        // Title returns to the title scene and Retry resends the same request. Any other type
        // leaves the screen as it is.
        MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type) =>
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                // タイトルへ
                MenuHelper.changeSceneTitle();
            }
            else if (type == CommonErrorHelper.Type.Retry)
            {
                // A retry reuses SelectedBikeData, so it targets the same bike.
                this.precomPosition();
            }
        });
    }

    /// <summary>
    /// 共有オブジェクトを作成.
    /// </summary>
    private void createCommonObject()
    {
        // Clearing first keeps a single fever gauge when the screen is entered again.
        this.destroyAllChilds(this.feverParent);

        // フィーバー
        UI_Fever.create(this.feverParent, this.feverPosition, this.gameObject);
    }

    /// <summary>
    /// 初期ウィンドウを設定.
    /// </summary>
    private void setInitialWindow()
    {
        //バイクオーバーリミットチケットアイコン.
        if (!string.IsNullOrEmpty(UniqueComponent<gv>.Instance.BikeOverLimitTicketAssetName))
        {
            // Slot 0 of each initial-window array is the bike over-limit ticket and slot 1 is the
            // general one. The icon loads only when an asset name exists; the background and
            // rarity are set in either case.
            AssetBundleHelper.Instance.loadIcon(this.initialWindowTicketIcons[0].gameObject, UniqueComponent<gv>.Instance.BikeOverLimitTicketAssetName);
        }

        // バックグラウンドアイコンバイクオーバーリミットチケット.
        NGUIUtils.setSprite(this.initialWindowTicketIconBackgrounds[0], MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.BikeOverLimitTicketRarity, UniqueComponent<gv>.Instance.BikeOverLimitTicketIconBackground));

        // レアリティバイクオーバーリミットチケット.
        this.initialWindowTicketRarities[0].spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.BikeOverLimitTicketRarity);

        // オーバーリミットチケットアイコン.
        if (!string.IsNullOrEmpty(UniqueComponent<gv>.Instance.OverLimitTicketAssetName))
        {
            // Slot 1 holds the general over-limit ticket.
            AssetBundleHelper.Instance.loadIcon(this.initialWindowTicketIcons[1].gameObject, UniqueComponent<gv>.Instance.OverLimitTicketAssetName);
        }

        // アイコンバックグラウンドオーバーリミットチケット.
        NGUIUtils.setSprite(this.initialWindowTicketIconBackgrounds[1], MenuHelper.getIconBgSpriteName(GameEnum.Item.Material, UniqueComponent<gv>.Instance.OverLimitTicketRarity, UniqueComponent<gv>.Instance.OverLimitTicketIconBackground));

        // レアリティオーバーリミットチケット.
        this.initialWindowTicketRarities[1].spriteName = MenuHelper.getRaritySpriteName(UniqueComponent<gv>.Instance.OverLimitTicketRarity);

        // The loading overlay stays up until one of the item-list callbacks hides it.
        UniqueComponent<NowLoading>.Instance.show();

        // The reply goes to onGetConsumptionItemList or onGetConsumptionItemListFailed.
        RequestHelper.getConsumptionItemList(this);
    }

    /// <summary>
    /// アイテム一覧取得リストを取得したときに呼び出されます.
    /// </summary>
    /// <param name="result">リザルト.</param>
    public void onGetConsumptionItemList(List<Item> result)
    {
        Logger.info("===onGetConsumptionItemList===");

        // Hides the overlay before another one is shown for the bike-list request below.
        UniqueComponent<NowLoading>.Instance.hide();

        // An item type missing from the result counts as 0. If an item type appears more than
        // once, the last count wins.
        this.BikeOverLimitTicket = 0;
        this.OverLimitTicket = 0;
        // Items of any other ticket type are ignored.
        foreach (Item item in result)
        {
            if (item.TicketType == GameEnum.MaterialType.BikeOverLimitTicket)
            {
                this.BikeOverLimitTicket = item.Count;
            }
            else if (item.TicketType == GameEnum.MaterialType.OverLimitTicket)
            {
                this.OverLimitTicket = item.Count;
            }
        }

        // The count labels use the same slot order as the icons: 0 is the bike ticket and 1 is the
        // general ticket.
        this.initialWindowTicketCountValues[0].text = this.BikeOverLimitTicket.ToString();

        this.initialWindowTicketCountValues[1].text = this.OverLimitTicket.ToString();

        // ギルショート.
        this.IsGilShort = this.SelectedBikeData.OverLimitCost > UniqueComponent<gv>.Instance.My.Gil;


        // マテリアルショート.
        this.IsMaterialShort = false;

        // バイクリストを取得.
        UniqueComponent<NowLoading>.Instance.show();
        // The gil check above uses a strict comparison. With a cost of 5000, holding 5000 gil is
        // enough and holding 4999 is short. IsMaterialShort is reset to false and decided only in
        // onGetBikeList. This request passes SelectedBikeData.BikeId, not Id.
        RequestHelper.getBikeList(this, this.SelectedBikeData.BikeId);
    }

    /// <summary>
    /// アイテム一覧取得リスト方法失敗したときに呼び出されます.
    /// </summary>
    public void onGetConsumptionItemListFailed()
    {
        // This failure carries no error code, so a fixed code of 218 is handed to the common
        // handler.
        Logger.info("===onGetConsumptionItemListFailed===");

        UniqueComponent<NowLoading>.Instance.hide();

        // Only the Title choice is handled here; there is no retry for this request.
        MenuHelper.processCommonError(
        218,
        (CommonErrorHelper.Type type) =>
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                // タイトルへ
                MenuHelper.changeSceneTitle();
            }
        });
    }

    /// <summary>
    /// バイク一覧を取得したときに呼び出されます.
    /// </summary>
    /// <param name="list">リスト.</param>
    public void onGetBikeList(List<Bike> list)
    {
        // Closes the overlay shown before getBikeList.
        UniqueComponent<NowLoading>.Instance.hide();

        // マテリアルショートを判断.
        this.IsMaterialShort = true;
        // Material counts as short unless the list holds at least one other bike. An empty list
        // therefore means short.
        foreach (Bike bike in list)
        {
            // A bike qualifies if its Id differs from the selected bike's and its level is at
            // least as high. With the selected bike at level 30, another bike at level 30
            // qualifies but one at level 29 does not. The selected bike never counts for itself.
            if (this.SelectedBikeData.Id != bike.Id && this.SelectedBikeData.Level <= bike.Level)
            {
                this.IsMaterialShort = false;
                // The first match is enough.
                break;
            }
        }

        // Index 0 means nothing is short. Index 1 means something is short but at least one ticket
        // of either kind is held. Index 2 means something is short and no tickets are held. For
        // example, gil short with 0 general tickets and 2 bike tickets gives 1.
        int buttonIndex = 0;
        if (this.IsGilShort || this.IsMaterialShort)
        {
            if (this.OverLimitTicket > 0 || this.BikeOverLimitTicket > 0)
            {
                buttonIndex = 1;
            }
            else
            {
                buttonIndex = 2;
            }
        }
        else
        {
            buttonIndex = 0;
        }

        for (int i = 0; i < this.buttonSpriteList.Length; i++)
        {
            // Exactly the sprite at buttonIndex is shown, and every other sprite in the list is
            // hidden.
            this.buttonSpriteList[i].gameObject.SetActive(buttonIndex == i);
        }

        // Pairs with the call in onPreComposition.
        this.startFadeInCustom();
    }

    /// <summary>
    /// バイク一覧を取得する方法が失敗したときに呼び出されます.
    /// </summary>
    public void onGetBikeListFailed()
    {
        // Handled the same way as the item-list failure: fixed code 218, and only Title is
        // handled.
        Logger.error("===call onGetBikeListFailed===");
        UniqueComponent<NowLoading>.Instance.hide();

        MenuHelper.processCommonError(
        218,
        (CommonErrorHelper.Type type) =>
        {
            if (type == CommonErrorHelper.Type.Title)
            {
                // タイトルへ
                MenuHelper.changeSceneTitle();
            }
        });
    }

    /// <summary>
    /// コンテンツのフェードインを開始します.
    /// </summary>
    private void startFadeInCustom()
    {
        // IsFadeIn starts false. The first call only sets the flag, and any later call starts the
        // fade. This makes the fade wait for both the pre-composition and bike-list replies.
        if (this.IsFadeIn)
        {
            // 全オブジェクトのフェードインを開始.
            this.startFadeIn();
        }

        // The flag is set here and never cleared in the code shown.
        this.IsFadeIn = true;
    }

    /// <summary>
    /// プロセス選択イベントをクリックします.
    /// </summary>
    public void onClick_SelectBikeMaterial()
    {
        Logger.info("Click => Custom_Bike_SelectBikeMaterial");
        // Holding any ticket of either kind opens the process-select window, even when gil or
        // material is short. Without tickets, gil shortage is checked before material shortage.
        if (this.BikeOverLimitTicket > 0 || this.OverLimitTicket > 0)
        {
            this.changeWindow(WindowKind.ProcessSelect);
        }
        else if (this.IsGilShort)
        {
            // Gil不足
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Gil_Not_Enough"),
                MessageBox.Kind.Ok);
        }
        else if (this.IsMaterialShort)
        {
            // 素材不足
            MessageBox.ClickEventHandler handler = delegate(MessageBox.Selected selected)
            {
                // プロセス選択へ
                UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_OverLimitBikeMaterial", true);
            };
            // Even in the material-short case, pressing OK still opens the material-selection
            // menu.
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Bike_Material_Not_Exists"),
                MessageBox.Kind.Ok,
                handler);
        }
        else
        {
            // プロセス選択へ
            UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_OverLimitBikeMaterial", true);
        }
    }

    /// <summary>
    /// 戻るボタンを押したときに呼び出される.
    /// </summary>
    public void onClick_Back()
    {
        // Index 1 is the process-select window. Back from there returns to the initial window
        // instead of leaving the menu.
        if (this.windowList[1].activeInHierarchy)
        {
            // 初期ウィンドウへ
            this.changeWindow(WindowKind.Initial);
        }
        else
        {
            // From the initial window, Back leaves this menu.
            UniqueComponent<MenuController>.Instance.back();
        }
    }

    /// <summary>
    /// 成功確立を設定し、フレバ・フィーバーゲージを描画する.
    /// </summary>
    /// <param name="greatSuccessProb">成功確率.</param>
    public void onChargeFeverGauge(int greatSuccessProb)
    {
        // 成功確率.
        this.successValue.text = string.Format("{0}%", greatSuccessProb);
    }

    /// <summary>
    /// クリックしたとき、オーバーリミットチケットを選択する.
    /// </summary>
    public void onClick_SelectOverLimitTicket()
    {
        Logger.info("Click => SelectOverLimitTicket");
        // Always confirms with the ticket path; the material path has its own handler.
        this.overLimitBikeConfirm(ProcessSelectType.OverLimitTicket);
    }

    /// <summary>
    /// クリックしたときに、必要な材料を選択します.
    /// </summary>
    public void onClick_SelectNeedMaterial()
    {
        Logger.info("Click => SelectNeedMaterial");

        // Same order of checks as onClick_SelectBikeMaterial, without the ticket branch.
        if (this.IsGilShort)
        {
            // Gil不足
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Gil_Not_Enough"),
                MessageBox.Kind.Ok);
        }
        else if (this.IsMaterialShort)
        {
            // 素材不足
            MessageBox.ClickEventHandler handler = delegate(MessageBox.Selected selected)
            {
                // プロセス選択へ
                UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_OverLimitBikeMaterial", true);
            };
            // As in the other handler, pressing OK after the material-short message still moves to
            // material selection.
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Bike_Material_Not_Exists"),
                MessageBox.Kind.Ok,
                handler);
        }
        else
        {
            // プロセス選択へ
            UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_OverLimitBikeMaterial", true);
        }
    }

    /// <summary>
    /// ボードを強化します.
    /// </summary>
    /// <param name="type">強化処理種別.</param>
    private void overLimitBikeConfirm(ProcessSelectType type)
    {
        // Kept so the Retry branch in onOverLimitBikeFailed can resend the same process type.
        this.SelectedProcess = type;

        string messageKey = string.Empty;
        switch (type)
        {
            case ProcessSelectType.NeedMaterial:
                messageKey = "Message_Menu_Custom_Bike_OverLimitBikeMaterial_Check";
                break;
            case ProcessSelectType.OverLimitTicket:
                // When both ticket kinds are held, the bike-specific ticket is chosen.
                // overLimitBike makes the same choice, so the message matches the ticket actually
                // sent.
                if (this.BikeOverLimitTicket > 0)
                {
                    messageKey = "Message_Menu_Custom_Bike_OverLimit_Check_BikeOverLimitTicket";
                }
                else
                {
                    messageKey = "Message_Menu_Custom_Weapon_OverLimit_Check_OverLimitTicket";
                }

                break;
        }

        // The message key is formatted with the localized bike name as argument 0 and its level as
        // argument 1. The callback runs overLimitBike only on Yes, and No is passed as the default
        // selection.
        UniqueComponent<IconMessageBox>.Instance.open(
            string.Empty,
            string.Format(
                Localization.Get(messageKey),
                Localization.Get(this.SelectedBikeData.Name),
                this.SelectedBikeData.Level),
            IconMessageBox.Kind.YesNo,
            delegate(IconMessageBox.Selected selected) {
                // Passes the same type that was given to this confirmation.
                if (selected == IconMessageBox.Selected.Yes)
                {
                    // OverLimit処理を呼び出す.
                    this.overLimitBike(type);
                }
            }, IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Confirm_Menu_Custom_Bike_OverLimitBikeMaterial_Check_Yes", "Label_Menu_Cancel");

        // 選択したアイテムのアイコンを表示します.
        UniqueComponent<IconMessageBox>.Instance.setIcon(
            GameEnum.Item.Bike,
            this.SelectedBikeData,
            this.SelectedBikeData.Rarity);

        // 選択したアイテムのアイコンに関する情報を表示します.
        UniqueComponent<IconMessageBox>.Instance.setIconInfo(
            this.SelectedBikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId,
            this.SelectedBikeData.Protected,
            this.SelectedBikeData.IsNew,
            UniqueComponent<gv>.Instance.My.isPresetBike(this.SelectedBikeData.Id));
    }

    /// <summary>
    /// ボードを強化します.
    /// </summary>
    /// <param name="type">強化処理種別.</param>
    private void overLimitBike(ProcessSelectType type)
    {
        // Ticket is rebuilt on every call, so a retry reflects the ticket counts at that moment.
        switch (type)
        {
            case ProcessSelectType.NeedMaterial:
                // A null ticket means the material path; the request is sent with no ticket.
                this.Ticket = null;
                break;
            case ProcessSelectType.OverLimitTicket:
                // Only the type, asset name and rarity are filled in; the count is not set.
                this.Ticket = new Item();

                // Same preference as in overLimitBikeConfirm: the bike ticket first, otherwise the
                // general ticket.
                if (this.BikeOverLimitTicket > 0)
                {
                    this.Ticket.TicketType = GameEnum.MaterialType.BikeOverLimitTicket;

                    // アセットネーム.
                    this.Ticket.AssetName = UniqueComponent<gv>.Instance.BikeOverLimitTicketAssetName;

                    // レアリティ.
                    this.Ticket.Rarity = UniqueComponent<gv>.Instance.BikeOverLimitTicketRarity;
                }
                else
                {
                    this.Ticket.TicketType = GameEnum.MaterialType.OverLimitTicket;

                    // アセットネーム.
                    this.Ticket.AssetName = UniqueComponent<gv>.Instance.OverLimitTicketAssetName;

                    // レアリティ.
                    this.Ticket.Rarity = UniqueComponent<gv>.Instance.OverLimitTicketRarity;
                }

                break;
        }

        // Sends the bike's Id, the fixed string "0" and the ticket built above. The reply arrives
        // at onOverLimitBike or onOverLimitBikeFailed, and Ticket is also kept for the effect in
        // startDirection.
        RequestHelper.overLimitBike(this, this.SelectedBikeData.Id, "0", this.Ticket);
    }

    /// <summary>
    /// バイクオーバーリミットの応答のメソッドが成功すると呼ばれます.
    /// </summary>
    /// <param name="response">レスポンス.</param>
    public void onOverLimitBike(OverLimitBikeResponse response)
    {
        // Logs the success, then stores the new bike in gv for the result menu.
        Logger.info("===call onOverLimitBike===");

        // 強化結果を設定.
        UniqueComponent<gv>.Instance.CustomSelectedBike = response.OverLimitBike;

        // The field SelectedBikeData still refers to the object read on entry, because only gv's
        // CustomSelectedBike was reassigned. The effect is therefore built from that object.
        this.startDirection(response);
    }

    /// <summary>
    /// 方向性を開始.
    /// </summary>
    /// <param name="response">レスポンス.</param>
    private void startDirection(OverLimitBikeResponse response)
    {
        // Turns on the check in Update that ends the effect.
        this.IsRunDirection = true;

        // The camera is turned off and the global filter shown for the effect; endDirection undoes
        // both.
        MenuHelper.setCameraEnable(false);

        // グローバルフィルター表示.
        UniqueComponent<GlobalFilter>.Instance.show(true);

        // The effect is created under direction from the bike (passed twice), the response and
        // Ticket, which is null on the material path.
        this.DirectionObject = DirectionEvolutionBike.create(
            this.direction,
            this.SelectedBikeData,
            this.SelectedBikeData,
            response,
            this.Ticket);

        // The stopwatch is started last, so the timeout in Update counts from when the effect
        // object exists.
        this.DirectionStopwatch = new Stopwatch();
        this.DirectionStopwatch.Start();
    }

    /// <summary>
    /// 方向性を終了.
    /// </summary>
    private void endDirection()
    {
        // Update only calls this after startDirection, so the stopwatch is not null here.
        this.DirectionStopwatch.Stop();

        // 演出のオブジェクトを削除.
        Destroy(this.DirectionObject);

        // Undoes the filter and camera changes made in startDirection.
        UniqueComponent<GlobalFilter>.Instance.hide();

        MenuHelper.setCameraEnable(true);

        // Clearing the flag first stops Update from calling this method twice.
        this.IsRunDirection = false;

        // Unlike changeWindow, this loop hides every window, so none stays visible under the
        // result menu.
        for (int i = 0; i < this.windowList.Length; i++)
        {
            if (this.windowList[i] != null)
            {
                this.windowList[i].SetActive(false);
            }
        }

        // 結果から表示
        UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_ResultOverLimit", true);
    }

    /// <summary>
    /// バイクオーバーリミットのレスポンスが失敗したメソッドで呼び出されます.
    /// </summary>
    /// <param name="errorCode">エラーコード.</param>
    public void onOverLimitBikeFailed(int errorCode)
    {
        Logger.info("===call onOverLimitBikeFailed===");

        // Codes 40, 206 and 246 each get their own message and offer no retry. Every other code
        // goes to the common handler.
        switch (errorCode)
        {
            // 所持金が上限を超える.
            case 40:
                // Gil不足
                UniqueComponent<MessageBox>.Instance.open(
                    "Failed",
                    Localization.Get("Error_Gil_Not_Enough"),
                    MessageBox.Kind.Ok);
                break;
            // 強化失敗
            case 206:
                UniqueComponent<MessageBox>.Instance.open(
                    "Failed",
                    Localization.Get("Error_Over_Limit_Bike_Failed"),
                    MessageBox.Kind.Ok);
                break;
            // オーバーリミットチケットが足りない
            case 246:
                // オーバーリミットチケット不足
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_OverLimitTicket_Not_Exists"),
                    MessageBox.Kind.Ok);
                break;
            default:
                MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type) =>
                {
                    if (type == CommonErrorHelper.Type.Title)
                    {
                        // タイトルへ
                        MenuHelper.changeSceneTitle();
                    }
                    else if (type == CommonErrorHelper.Type.Retry)
                    {
                        // The retry resends with the stored SelectedProcess. It rebuilds the
                        // ticket from the current counts and does not ask for confirmation again.
                        this.overLimitBike(this.SelectedProcess);
                    }
                });
                break;
        }
    }
}
