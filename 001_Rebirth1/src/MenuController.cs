/*
 * Runs navigation between the menu screens of this scene. Start gathers the child objects tagged
 * MenuContents under the MenuParent object into a name-keyed dictionary, hides them, and picks a
 * first menu from tutorial and shared state. select runs the popup chain, then asks the current
 * menu to leave, and from that leave callback onEnterNextMenu records history, builds a prefab for
 * names not yet known, and enters the new menu. Update advances the fade-in and fade-out state of
 * the targets those steps set, and sends the device back key to the topmost open dialog or the
 * common back handler. back pops the history list, used as a stack, and selects the popped entry
 * without pushing again.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Model;

/**
 * <pre>
 * メニューマスターコンポーネント
 * 
 * <メニュー管理>
 * 管理コンポーネントで、各メニューの初期化と選択処理をおこなう。
 * ここで管理上必要な各メニューへのパスを登録する。
 * パスは英語でフォルダ構成等に沿った適切なネーミングにすること。
 * 
 * 例：
 * メインメニュー - Menu_Home
 * メインメニュー - ミッション - Menu_Home_Mission
 * メインメニュー - ショップ - Menu_Home_Shop
 * 
 * 選択したメニューで別メニューを選択（ネスト化）した場合の戻るボタン対応のため、
 * 戻り履歴はスタック（LIFO）で保持しておく。
 * </pre>
 */
public class MenuController : UniqueComponent<MenuController>
{
	#region メニュー一覧
	/// <summary>ルートメニュー</summary>
	public const string Menu_Home = "Menu_Home";
	/// <summary>
	/// The constant's value, not its name, is what gets used: it is the menuNode key, the scene
	/// object or prefab name loaded from "Prefabs/UI/", and the prefix of the localization keys
	/// name + "_Title" and name + "_HelpMessage". A value must therefore match one of those names
	/// exactly.
	/// </summary>
	public const string Menu_Home_BossEventDetail = "Menu_Home_BossEventDetail";
	public const string Menu_Home_RankingEventDetail = "Menu_Home_RankingEventDetail";
	public const string Menu_Home_RankingEventFinalDetail = "Menu_Home_RankingEventFinalDetail";
	public const string Menu_Home_CollaborationTicket = "Menu_Home_CollaborationTicket";
	public const string Menu_Roulette = "Menu_Roulette";
	public const string Menu_Address = "Menu_Address";
    /// <summary>
    /// The value here differs from the constant name, so select(Menu_Custom) looks up and loads
    /// "Menu_Custom_ChangeEquip". checkPopup compares against the same string for the
    /// special-mission notice.
    /// </summary>
    public const string Menu_Custom = "Menu_Custom_ChangeEquip";
	public const string Menu_Friend = "Menu_Friend";
	public const string Menu_Mission = "Menu_Mission";
	public const string Menu_Others = "Menu_Others";
	public const string Menu_Shop = "Menu_Shop";

	/// <summary>
	/// その他メニュー ヘルプ
	/// </summary>
	public const string Menu_Others_Help = "Menu_Others_Help";
	/// <summary>
	/// その他メニュー クレジット
	/// </summary>
	public const string Menu_Others_Credit = "Menu_Others_Credit";
	/// <summary>
	/// その他メニュー ユーザー設定
	/// </summary>
	public const string Menu_Others_UserSetting = "Menu_Others_UserSetting";
	/// <summary>
	/// その他メニュー ユーザーアイコン選択
	/// </summary>
	public const string Menu_Others_SelectUserIcon = "Menu_Others_SelectUserIcon";
	/// <summary>
	/// その他メニュー 言語選択
	/// </summary>
	public const string Menu_Others_Language = "Menu_Others_Language";
	/// <summary>
	/// その他メニュー シリアルコード
	/// </summary>
	public const string Menu_Others_SerialCode = "Menu_Others_SerialCode";
	/// <summary>
	/// その他メニュー 招待コード
	/// </summary>
	public const string Menu_Others_InviteCode = "Menu_Others_InviteCode";
	/// <summary>
	/// その他メニュー 招待コード招待する人
	/// </summary>
	public const string Menu_Others_InviteCodeInviteFriend = "Menu_Others_InviteCodeInviteFriend";
	/// <summary>
	/// その他メニュー 招待コード招待コード登録
	/// </summary>
	public const string Menu_Others_InviteCodeRegisterCode = "Menu_Others_InviteCodeRegisterCode";
	/// <summary>
	/// その他メニュー 招待コード報酬受け取り
	/// </summary>
	public const string Menu_Others_InviteCodeReward = "Menu_Others_InviteCodeReward";
	/// <summary>
	/// その他メニュー プロフィール
	/// </summary>
	public const string Menu_Others_Profile = "Menu_Others_Profile";
	/// <summary>
	/// その他メニュー 一言変更
	/// </summary>
	public const string Menu_Others_ChangeComment = "Menu_Others_ChangeComment";
	/// <summary>
	/// その他メニュー 名前変更
	/// </summary>
	public const string Menu_Others_ChangeName = "Menu_Others_ChangeName";

	/// <summary>
	/// その他メニュー ゲーム設定
	/// </summary>
	public const string Menu_Others_GameSetting = "Menu_Others_GameSetting";

	/// <summary>
	/// その他メニュー 実績リスト
	/// </summary>
	public const string Menu_Others_AchievementList = "Menu_Others_AchievementList";

	/// <summary>
	/// その他メニュー 利用規約
	/// </summary>
	public const string Menu_Others_UsePolicy = "Menu_Others_UsePolicy";
	/// <summary>
	/// その他メニュー ライセンス
	/// </summary>
	public const string Menu_Others_License = "Menu_Others_License";
	/// <summary>
	/// その他メニュー データバックアップ
	/// </summary>
	public const string Menu_Others_DataBackup = "Menu_Others_DataBackup";
	/// <summary>
	/// その他メニュー フレンドコード
	/// </summary>
	public const string Menu_Others_FriendCode = "Menu_Others_FriendCode";
	/// <summary>
	/// These values carry a Menu_Home_ prefix that the constant names lack, so their prefabs and
	/// localization keys use the prefixed form.
	/// </summary>
	public const string Menu_GiftBox = "Menu_Home_GiftBox";
	public const string Menu_InformationList = "Menu_Home_InformationList";
	public const string Menu_EventDetail = "Menu_Home_EventDetail";
	public const string Menu_EventDetailReward = "Menu_Home_EventDetailReward";
	public const string Menu_EventDetailRanking = "Menu_Home_EventDetailRanking";
	public const string Menu_MissionSelect = "Menu_MissionSelect";
	public const string Menu_Mission_EnemyInfo = "Menu_Mission_EnemyInfo";
	public const string Menu_Mission_ClearInfo = "Menu_Mission_ClearInfo";
	public const string Menu_Mission_SupportSelect = "Menu_Mission_SupportSelect";
	public const string Menu_Mission_EventMissionList = "Menu_Mission_EventMissionList";
	public const string Menu_Mission_EventMissionSelect = "Menu_Mission_EventMissionSelect";
	public const string Menu_Mission_EventMissionReward = "Menu_Mission_EventMissionReward";
	public const string Menu_Mission_RankingEventReward = "Menu_Mission_RankingEventReward";
	public const string Menu_Mission_RankingEventRankingList = "Menu_Mission_RankingEventRankingList";
	public const string Menu_Mission_RaidHistory = "Menu_Mission_RaidHistory";
	public const string Menu_Friend_AcceptList = "Menu_Friend_AcceptList";
	public const string Menu_Friend_FriendList = "Menu_Friend_FriendList";
	public const string Menu_Friend_FriendSearch = "Menu_Friend_FriendSearch";
	public const string Menu_Friend_IDSearch = "Menu_Friend_IDSearch";
	public const string Menu_Friend_RequestList = "Menu_Friend_RequestList";

    /// <summary>
    /// Top-level tabs of the custom section. They are plain lookup keys like every other constant,
    /// with no special handling in this class.
    /// </summary>
    public const string Menu_Custom_TopWeapon = "Menu_Custom_TopWeapon";
    public const string Menu_Custom_TopMateria = "Menu_Custom_TopMateria";
	public const string Menu_Custom_TopBike = "Menu_Custom_TopBike";
    public const string Menu_Custom_TopCostume = "Menu_Custom_TopCostume";
	public const string Menu_Custom_TopMaterial  = "Menu_Custom_TopMaterial";

    //武器リスト選択
    public const string Menu_Custom_Weapon_Selected = "Menu_Custom_Weapon_Selected";

    //武器作成_メニュートップ
    public const string Menu_Custom_Weapon_Create = "Menu_Custom_Weapon_Create";

    //武器作成_ベース武器リスト
    public const string Menu_Custom_Weapon_CreateList = "Menu_Custom_Weapon_CreateList";

    //武器作成_作成結果
    public const string Menu_Custom_Weapon_ResultCreate = "Menu_Custom_Weapon_ResultCreate";

    //武器強化_素材リスト
    public const string Menu_Custom_Weapon_Strengthen = "Menu_Custom_Weapon_Strengthen";

    //武器強化_強化結果
    public const string Menu_Custom_Weapon_ResultStrengthen = "Menu_Custom_Weapon_ResultStrengthen";

    //武器分解_分解メニュートップ
    public const string Menu_Custom_Weapon_Decomposition = "Menu_Custom_Weapon_Decomposition";

    //武器分解_分解結果
    public const string Menu_Custom_Weapon_ResultDecomposition = "Menu_Custom_Weapon_ResultDecomposition";

    //武器限界突破_限界突破メニュー
    public const string Menu_Custom_Weapon_OverLimit = "Menu_Custom_Weapon_OverLimit";

	//武器限界突破_限界突破メニュー(武器素材)
    public const string Menu_Custom_Weapon_OverLimitWeaponMaterial = "Menu_Custom_Weapon_OverLimitWeaponMaterial";

    //武器限界突破_限界突破結果
    public const string Menu_Custom_Weapon_ResultOverLimit = "Menu_Custom_Weapon_ResultOverLimit";

    //武器マテリア装着
    public const string Menu_Custom_Weapon_ChangeMateria = "Menu_Custom_Weapon_ChangeMateria";

    //武器図鑑
    public const string Menu_Custom_Weapon_View = "Menu_Custom_Weapon_View";

    //武器合成
    public const string Menu_Custom_Weapon_MakoCompose = "Menu_Custom_Weapon_MakoCompose";
    //武器 補助素材選択
    public const string Menu_Custom_Weapon_MakoComposeSupportItem = "Menu_Custom_Weapon_MakoComposeSupportItem";
    //武器合成結果
    public const string Menu_Custom_Weapon_MakoComposeResult = "Menu_Custom_Weapon_MakoComposeResult";

    //カスタム装備 武器
    public const string Menu_Custom_ChangeEquip_Weapon = "Menu_Custom_ChangeEquip_Weapon";
    //カスタム装備 バイク
    public const string Menu_Custom_ChangeEquip_Bike = "Menu_Custom_ChangeEquip_Bike";

    //マテリア詳細
    public const string Menu_Custom_Materia_Selected = "Menu_Custom_Materia_Selected";
    //マテリア限界突破
    public const string Menu_Custom_Materia_Evolve = "Menu_Custom_Materia_Evolve";
    //マテリア限界突破マテリア選択
    public const string Menu_Custom_Materia_EvolveMaterial = "Menu_Custom_Materia_EvolveMaterial";
    //マテリア限界突破結果
    public const string Menu_Custom_Materia_ResultEvolve = "Menu_Custom_Materia_ResultEvolve";

    //マテリア強化
    public const string Menu_Custom_Materia_Strengthen = "Menu_Custom_Materia_Strengthen";
    //マテリア強化素材選択
    public const string Menu_Custom_Materia_StrengthenMaterial = "Menu_Custom_Materia_StrengthenMaterial";
    //マテリア強化結果
    public const string Menu_Custom_Materia_ResultStrengthen = "Menu_Custom_Materia_ResultStrengthen";

    //マテリア売却
    public const string Menu_Custom_Materia_SellList = "Menu_Custom_Materia_SellList";
    //マテリア売却確認
    public const string Menu_Custom_Materia_SellCheck = "Menu_Custom_Materia_SellCheck";

    //素材詳細
    public const string Menu_Custom_Material_Selected = "Menu_Custom_Material_Selected";
    //素材入手方法
    public const string Menu_Custom_Material_WayOfTaken = "Menu_Custom_Material_WayOfTaken";
    //素材売却
    public const string Menu_Custom_Material_Sell = "Menu_Custom_Material_Sell";
    //素材売却リスト
    public const string Menu_Custom_Material_SellList = "Menu_Custom_Material_SellList";

    //バイクリスト選択
    public const string Menu_Custom_Bike_Selected = "Menu_Custom_Bike_Selected";

    //バイク作成_メニュートップ
    public const string Menu_Custom_Bike_Create = "Menu_Custom_Bike_Create";

    //バイク作成_ベースバイクリスト
    public const string Menu_Custom_Bike_CreateList = "Menu_Custom_Bike_CreateList";

    //バイク作成_作成結果
    public const string Menu_Custom_Bike_ResultCreate = "Menu_Custom_Bike_ResultCreate";

    //バイク強化_素材リスト
    public const string Menu_Custom_Bike_Strengthen = "Menu_Custom_Bike_Strengthen";

    //バイク強化_強化結果
    public const string Menu_Custom_Bike_ResultStrengthen = "Menu_Custom_Bike_ResultStrengthen";

    //バイク分解_分解メニュートップ
    public const string Menu_Custom_Bike_Decomposition = "Menu_Custom_Bike_Decomposition";

    //バイク分解_分解結果
    public const string Menu_Custom_Bike_ResultDecomposition = "Menu_Custom_Bike_ResultDecomposition";

    //バイク限界突破_限界突破メニュー
    public const string Menu_Custom_Bike_OverLimit = "Menu_Custom_Bike_OverLimit";

    //バイク限界突破_限界突破メニュー(バイク素材)
    public const string Menu_Custom_Bike_OverLimitBikeMaterial = "Menu_Custom_Bike_OverLimitBikeMaterial";

    //バイク限界突破_限界突破結果
    public const string Menu_Custom_Bike_ResultOverLimit = "Menu_Custom_Bike_ResultOverLimit";

    //バイク図鑑
    public const string Menu_Custom_Bike_View = "Menu_Custom_Bike_View";

    //バイク合成
    public const string Menu_Custom_Bike_MakoCompose = "Menu_Custom_Bike_MakoCompose";
    //バイク 補助素材選択
    public const string Menu_Custom_Bike_MakoComposeSupportItem = "Menu_Custom_Bike_MakoComposeSupportItem";
    //バイク合成結果
    public const string Menu_Custom_Bike_MakoComposeResult = "Menu_Custom_Bike_MakoComposeResult";

    //マテリア合成
    public const string Menu_Custom_MakoCompose_SelectMateria = "Menu_Custom_MakoCompose_SelectMateria";
    //マテリア合成の素材選択
    public const string Menu_Custom_MakoCompose_SelectMakoStone = "Menu_Custom_MakoCompose_SelectMakoStone";
    //マコ成分分解
    public const string Menu_Custom_MakoDecompose = "Menu_Custom_MakoDecompose";
    //マテリア合成マコキャンペーン
    public const string Menu_Custom_MakoCompose_Campaign = "Menu_Custom_MakoCompose_Campaign";

    //アドレス_キャラクター情報
    public const string Menu_Address_CharacterInfo = "Menu_Address_CharacterInfo";
    //アドレス_スキルリスト
    public const string Menu_Address_SkillList = "Menu_Address_SkillList";

	/// <summary>ジェムショップ (マコ石の購入)</summary>
	public const string Menu_Shop_Jem = "Menu_Shop_Jem";
	/// <summary>ジェムショップ (ジェム交換)</summary>
	public const string Menu_Shop_GemExchange = "Menu_Shop_GemExchange";
    #endregion

	#region メニューコンテンツ
	/// <summary>
	/// Filled in Start from the scene's tagged children, then in onEnterNextMenu from prefabs the
	/// first time a name is entered. No entry is ever removed, so a prefab-built menu is reused on
	/// later visits. The indexer lookups elsewhere assume the key is present.
	/// </summary>
	private Dictionary<string, MenuContents> menuNode = new Dictionary<string, MenuContents>();
	#endregion

	#region フェード制御
	/// <summary>フェードする秒数</summary>
	[SerializeField] float fadeSecond = 0.1F;
	#endregion

	#region プロパティ
	/// <summary>現在のメニュー名</summary>
	public string CurrentMenuName	{get; private set;}

	/// <summary>以前のメニュー名</summary>
	public string BeforeMenuName	{get; private set;}

	/// <summary>次のメニュー名</summary>
	public string NextMenuName		{get; private set;}

	/// <summary>メニュー履歴のスタック</summary>
	public List<string> MenuStack	{get; set;}

	/// <summary>アクティブ表示中のWindow</summary>
	private GameObject ActiveWindow {get; set;}

	/// <summary>フェードイン中のメニューコントローラー</summary>
	private MenuContents FadeInTarget {get; set;}

    /// <summary>フェードアウト中のメニューコントローラー</summary>
    private MenuContents FadeOutTarget { get; set; }

	/// <summary>メニューのカメラ</summary>
	private GameObject MenuParent {get; set;}
	/// <summary>
	/// Taken from the MenuParent object. onEnterNextMenu assigns it to every UIAnchor of a
	/// prefab-built menu so that the new menu anchors to the menu camera.
	/// </summary>
	private Camera MainMenuCamera {get; set;}

	/// <summary>
	/// Androidの戻るボタンが有効か
	/// タイトル画面でボタンを押した時に使用
	/// </summary>
	private bool IsEnableAndroidBackButton {get; set;}
	#endregion
	

	#region ユニーク設定
	/// <summary>
	/// ユニーク設定
	/// </summary>
	protected override void initialize()
	{
		// A null current name is what makes the first select enter directly, skipping the leave
		// and fade-out step.
		this.CurrentMenuName	= null;
		// The history starts empty. Start may replace this list with one rebuilt for a return
		// target.
		this.MenuStack	= new List<string>();
		UI_Common.Instance.enableAudioListener(true);
        // Back key handling starts enabled. Only the return-to-title confirmation turns it off.
        IsEnableAndroidBackButton = true;
	}
	#endregion


	#region メニュー初期化
	/// <summary>
	/// スタート
	/// </summary>
	private void Start()
	{
		// Start requires an object tagged MenuParent. If none exists, the GetComponent call on the
		// next line fails.
		this.MenuParent = GameObject.FindGameObjectWithTag("MenuParent");
		this.MainMenuCamera = this.MenuParent.GetComponent<Camera>();
		
		// Only direct children tagged MenuContents are collected; deeper descendants are not
		// visited.
		List<GameObject> List = new List<GameObject>();
		foreach(Transform O in this.MenuParent.transform) {
			
			if(O.tag == "MenuContents") {
				List.Add(O.gameObject);
			}
		}
		
		foreach(GameObject O in List) {

			MenuContents Menu = O.GetComponent<MenuContents>();
			// The key is the object's name, so it must equal a menu constant's value.
			// Dictionary.Add throws on a duplicate name, which would stop Start partway.
			menuNode.Add(O.name, Menu);
			
			// Every menu starts hidden. Only the menu that select enters is shown, through its
			// fade-in.
			O.SetActive(false);
		}

        // Start chooses the first menu in this order: forced tutorial start menu, then a stored
        // return menu, then an event mission, then a plain mission with no running or rescue raid
        // selected, else Home.
        if (UI_Tutorial.Instance.IsForceTutorial()) {
            NowLoading.Instance.hide();
            this.select(UI_Tutorial.Instance.getStartMenu(), true);
        } else if (!string.IsNullOrEmpty(gv.Instance.ReturnMenu)) {
            // 前のメニューから戻る
            string selectMenuName = gv.Instance.ReturnMenu;
            // ReturnMenu is cleared so a later load of this scene does not jump back to it again.
            // The history is rebuilt to suit the target menu.
            gv.Instance.ReturnMenu = null;
            this.MenuStack = MenuHelper.getMenuStack(selectMenuName);
            // isStack is true, but CurrentMenuName is still null, so onEnterNextMenu pushes
            // nothing here.
            this.select(selectMenuName, true);
        } else if (gv.Instance.SelectedEventMissionData != null) {
            MenuHelper.visibleCharacter(false);
            // The history is rebuilt for the event's menu type, and the select below uses isStack
            // false so the prebuilt list is kept as is.
            this.MenuStack = MenuHelper.getMenuStackBackToEventMission(gv.Instance.EventInfoData.EventMenuType);
            gv.Instance.BgmId = gv.Instance.EventInfoData.BgmId;
            this.select(Menu_Mission_EventMissionSelect, false);
        } else if (gv.Instance.MissionData != null && gv.Instance.SelectedRunningRaidData == null && gv.Instance.SelectedRescueRaidData == null) {
            MenuHelper.visibleCharacter(false);
            // This uses the default isStack true. As the first selection it pushes nothing,
            // because no current menu exists yet.
            this.select(Menu_Mission);
        } else {
            NowLoading.Instance.hide();
            this.select(Menu_Home, true);
        }

		// The screen fade-in starts after the first select. The first select enters without
		// waiting for any leave callback.
		Rebirth1.Sys.cScreen.FadeIn();

        Rebirth1.Sys.cPauseManager.Reset();
	}
	#endregion

	#region 更新
	/// <summary>
	/// 更新
	/// </summary>
	private void Update()
	{
        // 通信中、フィルター表示中、強制チュートリアル中、チュートリアル中はAndroid戻るボタンは使えない
        if (!NowLoading.Instance.isShowing()
            && !GlobalFilter.Instance.isShowing()
            && !UI_Tutorial.Instance.IsForceTutorial()
            && !UI_Tutorial.Instance.isPlayingTutorial()) {
            // Once the title return has been confirmed, Update exits here every frame. That also
            // skips the fade steps below for as long as this component keeps updating.
            if (!this.IsEnableAndroidBackButton) {
                return;
            }
            // 端末戻るボタン
            if (Input.GetKeyDown(KeyCode.Escape)) {

                // 独自表示windowのアクティブが確認されている場合
                // 中央メッセージウィンドウ(MessageBox.cs)が表示されている場合
                // アイコンメッセージウィンドウ(IconMessageBox.cs)が表示されている場合
                // ショップ用メッセージウィンドウ(ShopMessageBox.cs)が表示されている場合
                // フレンド用メッセージウィンドウ(FriendMessageBox.cs)が表示されている場合
                // ログインボーナスボーナスウィンドウ(LoginBonus.cs)が表示されている場合
                // ガソリン回復アイテム選択用ウィンドウ(GasolineRecoveryItemSelect.cs)が表示されている場合
                // ミッション報酬表示(MissionReward.cs)が表示されている場合
                // レイドイベントメッセージウィンドウ(RaidEventMessageBox.cs)が表示されている場合
                // レイドイベントボス戦リザルトウィンドウ(UI_RaidClear.cs)が表示されている場合
                // ランキングイベントリザルトウィンドウ(RankingResult.cs)が表示されている場合
                // ランキングイベント譜面達成報酬(EventAchieveReward.cs)が表示されている場合
                // ストーリーモード章クリアウィンドウ(ChapterClear.cs)が表示されている場合
                if (ActiveWindow != null && ActiveWindow.activeSelf) {
                    // Each back press acts on exactly one target: the first match in this chain. A
                    // window registered through SetActiveWindow is checked before all the shared
                    // dialogs, and menu navigation is reached only when none of them is open.
                    ActiveWindow.SetActive(false);
                } else if (MessageBox.Instance.gameObject.activeSelf) {
                    MessageBox.Instance.onClick_Default();
                } else if (IconMessageBox.Instance.gameObject.activeSelf) {
                    IconMessageBox.Instance.onClick_Default();
                } else if (ShopMessageBox.Instance.gameObject.activeSelf) {
                    ShopMessageBox.Instance.onClick_Default();
                } else if (FriendMessageBox.Instance.gameObject.activeSelf) {
                    FriendMessageBox.Instance.onClick_Default();
                } else if (LoginBonus.Instance.gameObject.activeSelf) {
                    LoginBonus.Instance.onClick_Default();
                } else if (CampaignLoginBonus.Instance.gameObject.activeSelf) {
                    CampaignLoginBonus.Instance.onClick_Default();
                } else if (GasolineRecoveryItemSelect.Instance.gameObject.activeSelf) {
                    GasolineRecoveryItemSelect.Instance.onClick_Back();
                } else if (MissionReward.Instance.gameObject.activeSelf) {
                    MissionReward.Instance.close();
                } else if (RaidEventMessageBox.Instance.gameObject.activeSelf) {
                    RaidEventMessageBox.Instance.onClick_Close();
                } else if (UI_RaidClear.Instance.gameObject.activeSelf) {
                    UI_RaidClear.Instance.close();
                } else if (RankingResult.Instance.gameObject.activeSelf) {
                    RankingResult.Instance.onClick_Default();
                } else if (EventAchieveReward.Instance.gameObject.activeSelf) {
                    EventAchieveReward.Instance.close();
                } else if (ChapterClear.Instance.gameObject.activeSelf) {
                    ChapterClear.Instance.close();
                } else if (SpecialMissionNotification.Instance.gameObject.activeSelf) {
                    SpecialMissionNotification.Instance.close();
                } else if (CustomEquipment.Instance.gameObject.activeSelf) {
                    CustomEquipment.Instance.close();
                } else if (this.CurrentMenuName == Menu_Home) {
                    // TOP画面(ストーリーモードのメニュー)
                    // タイトル戻る確認を表示
                    MessageBox.Instance.open(Localization.Get("Caption_Return_Title_Confirmation"), Localization.Get("Message_Return_Title_Confirmation"), MessageBox.Kind.YesNo, (selected) => {
                        // 分岐
                        if (selected == MessageBox.Selected.Yes) {
                            // Mission, event and raid selections are cleared before the title
                            // scene loads, so that Start sees none of them on the next visit to
                            // this scene.
                            gv.Instance.MissionData = null;
                            gv.Instance.SelectedEventMissionData = null;
                            gv.Instance.SelectedRunningRaidData = null;
                            gv.Instance.SelectedRescueRaidData = null;
                            gv.Instance.IsRaidBossKilled = false;
                            gv.Instance.IsAddRaidRouletteRewardFinish = false;
                            Rebirth1.Sys.cSceneManager.ChangeScene("CCS_Title", false, false);
                            // This blocks further back presses while the scene change is in
                            // progress. See the early return above.
                            this.IsEnableAndroidBackButton = false;
                        }
                    }, MessageBox.Selected.No, "Label_MessageBox_Ok", "Message_Return_Title_Confirmation_Yes", "Label_Menu_Cancel", false);
                } else {
                    // With no dialog open and a menu other than Home showing, back goes to the
                    // common handler.
                    CommonInformation.Instance.onClickBack();
                }

                // The registered window is cleared after every handled press, even when another
                // branch ran. A registration therefore covers a single back press at most.
                ActiveWindow = null;
            }
        }

		if (this.FadeInTarget != null) {

			// Fade-in moves FadeInStart → FadeInNow → ObjectEnable. This class only advances those
			// states and never sets FadeInStart itself, and the ObjectEnable state takes no action
			// here.
			switch (this.FadeInTarget.FadeState) {
                case MenuContents.Fade.FadeInStart:

                    // Enabling the menu at alpha 0 first keeps it from showing at full opacity for
                    // a frame before the fade begins.
                    this.FadeInTarget.Enable	= true;
                    this.FadeInTarget.Alpha		= 0;

                    this.FadeInTarget.FadeState	= MenuContents.Fade.FadeInNow;
                    break;

                case MenuContents.Fade.FadeInNow:

                    // Alpha rises by deltaTime / fadeSecond each frame. With fadeSecond 0.1 at 60
                    // fps (deltaTime ≈ 0.0167), each step adds about 0.167, so alpha reaches 1 in
                    // about 6 frames. A fadeSecond of 0 gives infinity, which clamps to 1 on the
                    // first frame.
                    this.FadeInTarget.Alpha += (Time.deltaTime / this.fadeSecond);
                    if (this.FadeInTarget.Alpha >= 1) {
                        // The global filter is hidden only when the new menu is fully opaque.
                        // While it shows, the back key check at the top of Update stays blocked.
                        GlobalFilter.Instance.hide();
                        this.FadeInTarget.Alpha		= 1;
                        this.FadeInTarget.FadeState	= MenuContents.Fade.ObjectEnable;
                    }
                    break;
			}
		}

        if (this.FadeOutTarget != null) {
            // Fade-out moves FadeOutStart → FadeOutNow → ObjectDisable. FadeOutStart only advances
            // the state, so alpha first drops one frame later.
            switch (this.FadeOutTarget.FadeState) {
                case MenuContents.Fade.FadeOutStart:
                    this.FadeOutTarget.FadeState = MenuContents.Fade.FadeOutNow;
                    break;

                case MenuContents.Fade.FadeOutNow:
                    // This is the same rate as the fade-in, in reverse. At 0 the menu is clamped,
                    // disabled, and marked ObjectDisable, after which neither switch acts on it.
                    this.FadeOutTarget.Alpha -= (Time.deltaTime / this.fadeSecond);
                    if (this.FadeOutTarget.Alpha <= 0) {
                        this.FadeOutTarget.Alpha = 0;
                        this.FadeOutTarget.Enable = false;
                        this.FadeOutTarget.FadeState = MenuContents.Fade.ObjectDisable;
                    }
                    break;
            }
        }
	}
    #endregion

	#region イベントハンドラ
	#region メニュー選択
	/// <summary>
	/// メニューを選択（画面遷移）します。
	/// </summary>
	/// <param name="name">メニューパス</param>
	/// <param name="isStack">戻る履歴に保持するか</param>
	public void select(string name, bool isStack = true)
	{
		// Entering the roulette is refused while gift count ≥ limit; for example 100 of 100 blocks
		// it. Yes on the dialog opens the gift box as a normal forward selection. In both cases
		// the current menu stays as it is.
		if (name == Menu_Roulette) {
			if (gv.Instance.My.GiftCount >= gv.Instance.My.LimitedGiftCount) {
				MessageBox.Instance.open(string.Empty, string.Format(Localization.Get("Message_ToRoulette_GiftBoxFull"), gv.Instance.My.LimitedGiftCount), MessageBox.Kind.YesNo, (selected) => {
					if (selected == MessageBox.Selected.Yes) {
						this.select(MenuController.Menu_GiftBox);
					}
				}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_ToRoulette_GiftBoxFull_ToGiftBox", "Label_ToRoulette_GiftBoxFull_Close", false);
				return;
			}
		}

        // The bulk-strengthen flag and a fresh two-slot PreCompositionResult array are reset only
        // on forward navigation. back() passes false, so returning to these screens keeps the
        // earlier values.
        if(isStack) {
            if (name == Menu_Custom_Weapon_Strengthen
                || name == Menu_Custom_Bike_Strengthen
                || name == Menu_Custom_Weapon_ResultStrengthen
                || name == Menu_Custom_Bike_ResultStrengthen) {
                gv.Instance.IsBulkStrengthen = false;
                gv.Instance.PreCompositionResult = new Rebirth1.Network.PreCompositionResponse[2];
            }
        }

		// NextMenuName must be set before checkPopup, because most popup conditions compare
		// against it.
		this.NextMenuName = name;
        // The popup chain runs even when name equals the current menu, where nothing else below
        // happens.
        this.checkPopup();
            
		Logger.info("[MenuController] Current Menu => " + this.CurrentMenuName + ", Next Menu => " + name);
		Logger.info("[MenuController] Before Menu => " + (this.CurrentMenuName == null ? "None" : this.CurrentMenuName));
		// Selecting the menu already shown does nothing more: no BGM change, no fade, no history
		// entry.
		if (this.CurrentMenuName != name) {

            // BGM is chosen by the target menu's name before the transition starts.
            BgmController.Instance.setBgm(name);

			if (this.CurrentMenuName != null) {

                // The leaving menu becomes the fade-out target. The next menu is entered only once
                // that menu's onLeave invokes the callback.
                this.FadeOutTarget = this.menuNode[this.CurrentMenuName];

                // フェードアウトして離脱して遷移する
                this.menuNode[this.CurrentMenuName].onLeave(() => {

                    this.onEnterNextMenu(name, isStack);

                });
			} else {

				// This is the first selection after initialize: there is no menu to leave, so
				// entry is immediate.
				this.onEnterNextMenu(name, isStack);
			}
		}
	}

    /// <summary>
    /// Shows at most one popup per call: the first whose condition holds, in this fixed order. Each
    /// popup is given checkPopupRecursion as its close callback, so closing it re-runs the chain to
    /// find the next pending one. The chain ends when no condition holds.
    /// </summary>
    public void checkPopup(bool isRecursion = false)
    {
        if (!isRecursion) {
            // Only a fresh chain resets this flag. Recursive calls keep it, so the special-mission
            // notice is checked at most once per chain.
            gv.Instance.SpecialMissionNotificationCheckFinished = false;
        }

        // ポップアップのチェック
        Logger.info("=== call checkPopup ===");
        // Logs the custom equipment list state, since the last branch depends on it.
        if (gv.Instance.CustomEquipmentList == null)
        {
            Logger.info("CustomEquipmentList is null !!");
        }
        else
        {
            Logger.info("CustomEquipmentList count is " + gv.Instance.CustomEquipmentList.Count);
        }
        // The three login-bonus branches apply only when heading to Home and not in the forced
        // tutorial. If more than one is pending, campaign comes before fixed-day, and fixed-day
        // before the daily bonus.
        if(gv.Instance.CampaignLoginBonus != null && !UI_Tutorial.Instance.IsForceTutorial() && this.NextMenuName == Menu_Home) {

			Logger.info("[MenuController] open CampaignLoginBonus !!");
            CampaignLoginBonus.Instance.open(CampaignLoginBonus.BonusType.Campaign, this.checkPopupRecursion);

        }  else if (gv.Instance.FixedDayLoginBonus != null && !UI_Tutorial.Instance.IsForceTutorial() && this.NextMenuName == Menu_Home) {
            Logger.info("[MenuController] open FixedDayLoginBonus !!");
            CampaignLoginBonus.Instance.open(CampaignLoginBonus.BonusType.FixedDay, this.checkPopupRecursion);
        } else if (gv.Instance.LoginBonusDayCount > 0 && !UI_Tutorial.Instance.IsForceTutorial() && this.NextMenuName == Menu_Home) {

			Logger.info("[MenuController] open LoginBonus !!");
			LoginBonus.Instance.open(this.checkPopupRecursion);
			
		} else if (gv.Instance.MissionReward != null) {
            
            Logger.info("[MenuController] open MissionReward !!");
            MissionReward.Instance.open(this.checkPopupRecursion);
            
        } else if (gv.Instance.IsRaidPeriod && !GameSetting.ShowRaidMessageBox) {

            // Fires during a raid period while the ShowRaidMessageBox setting is false.
            Logger.info("[MenuController open RaidEventMessageBox !!");
            RaidEventMessageBox.Instance.open(this.checkPopupRecursion);

        } else if ((gv.Instance.IsRaidBossKilled || gv.Instance.IsRaidBossOverKilled) && this.NextMenuName == Menu_Home) {
            
            Logger.info("[MenuController] check UI_RaidClear !!");
            UI_RaidClear.Instance.open(this.checkPopupRecursion);
            // The flags are cleared right after opening, so the recursive call does not reopen
            // this popup. Clearing the roulette-reward flag here also stops the next branch from
            // following it.
            gv.Instance.IsRaidBossKilled = false;
            gv.Instance.IsRaidBossOverKilled = false;
            gv.Instance.IsAddRaidRouletteRewardFinish = false;

		} else if (gv.Instance.IsAddRaidRouletteRewardFinish) {

			Logger.info("[MenuController] check AddRaidRouletteRewardFinishMessageBox !!");
			// Picks the message key from two flags. With a running raid selected, the key is
			// Encounter, otherwise Helper, each with an OverKill variant. For example, no running
			// raid plus overkill gives "Message_Raid_GetReward_HelperOverKill".
			string message = string.Empty;
			if (gv.Instance.SelectedRunningRaidData != null) {
				if (!gv.Instance.IsRaidBossOverKilled) {
					message = "Message_Raid_GetReward_Encounter";
				} else {
					message = "Message_Raid_GetReward_EncounterOverKill";
				}
			} else {
				if (!gv.Instance.IsRaidBossOverKilled) {
					message = "Message_Raid_GetReward_Helper";
				} else {
					message = "Message_Raid_GetReward_HelperOverKill";
				}
			}
			if (!string.IsNullOrEmpty(message)) {
				// Only an Ok selection continues the popup chain.
				MessageBox.Instance.open(string.Empty, Localization.Get(message), MessageBox.Kind.Ok, (selected) => {
					if (selected == MessageBox.Selected.Ok) {
						this.checkPopupRecursion();
					}
				}, MessageBox.Selected.Ok, "Label_UI_Common_MessageBox_Message", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			}
			// The overkill flag is cleared only after it has been read to pick the message above.
			gv.Instance.IsRaidBossKilled = false;
			gv.Instance.IsRaidBossOverKilled = false;
			gv.Instance.IsAddRaidRouletteRewardFinish = false;

        } else if (gv.Instance.IsResultAnnouncement && !UI_Tutorial.Instance.IsForceTutorial() && (this.NextMenuName == Menu_Home || this.NextMenuName == Menu_Home_RankingEventDetail || this.NextMenuName == Menu_Home_RankingEventFinalDetail)) {

			Logger.info("[MenuController] open Ranking Result !!");
			RankingResult.Instance.open(this.checkPopupRecursion);
			
		} else if (gv.Instance.EventMissionRewardGift != null && gv.Instance.EventMissionRewardGift.Count > 0 && gv.Instance.EventInfoData.EventMenuType == GameEnum.EventMenuType.EventMission_Ranking && this.NextMenuName == Menu_Mission_EventMissionSelect) {
			
			Logger.info("[MenuController] check EventAchieveReward !!");
            EventAchieveReward.Instance.open(this.checkPopupRecursion);
            gv.Instance.EventMissionRewardGift = null;
            
        } else if (gv.Instance.ChapterClear) {
			
            Logger.info("[MenuController] check ChapterClear !!");
			ChapterClear.Instance.open(this.checkPopupRecursion);
			
        } else if (!gv.Instance.SpecialMissionNotificationCheckFinished && !UI_Tutorial.Instance.IsForceTutorial() &&
                   !gv.Instance.My.Tutorial.IsShowMissionSelect &&
                   (this.NextMenuName == Menu_Home || this.NextMenuName == Menu_Mission || this.NextMenuName == Menu_Custom)) {
            
            Logger.info("[MenuController] check SpecialMissionNotification !!");
            SpecialMissionNotification.Instance.checkChange(this.checkPopupRecursion);
            gv.Instance.SpecialMissionNotificationCheckFinished = true;
            
        }else if (gv.Instance.CustomEquipmentList != null && gv.Instance.CustomEquipmentList.Count > 0) {

            Logger.info("[MenuController] check CustomEquipment !!");
            CustomEquipment.Instance.open(this.checkPopupRecursion);
            
        }
    }

    /// <summary>
    /// checkPopup再帰処理
    /// </summary>
    public void checkPopupRecursion()
    {
        // This is the close callback handed to every popup. Passing true keeps the special-mission
        // flag set during the chain.
        this.checkPopup(true);
    }
	#endregion
    #endregion

	#region その他
	/// <summary>
	/// メニューにEnterすることで、遷移処理を行う
	/// </summary>
	/// <param name="name">メニュー名</param>
	/// <param name="isStack">スタック保存するか</param>
	private void onEnterNextMenu(string name, bool isStack = true)
	{        
		// Only forward navigation pushes the menu being left. back() and the event-mission start
		// pass false, so their entries are not pushed again.
		if (isStack && this.CurrentMenuName != null) {
			this.MenuStack.Add(this.CurrentMenuName.ToString());
		}

        UI_Tutorial.Instance.hideMissionIconFinger(true);
        // BeforeMenuName holds the menu just left even when nothing was pushed.
        this.BeforeMenuName = this.CurrentMenuName;
		this.CurrentMenuName = name;

		if (!this.menuNode.ContainsKey(this.CurrentMenuName)) {
			
			// A name missing from the scene is loaded as a prefab under MenuParent. For example,
			// Menu_Shop_Jem loads "Prefabs/UI/Menu_Shop_Jem". The anchors are then pointed at the
			// menu camera, so the new menu lays out against that camera.
			GameObject newMenu = PrefabFactory.create("Prefabs/UI/" + this.CurrentMenuName, this.CurrentMenuName, this.MenuParent, true);
            // カメラの設定
            UIAnchor[] anchors = newMenu.GetComponentsInChildren<UIAnchor>();
            foreach (UIAnchor anchor in anchors) {
                anchor.uiCamera = this.MainMenuCamera;
            }
			// The new menu is cached, so later visits skip prefab creation.
			this.menuNode[this.CurrentMenuName] = newMenu.GetComponent<MenuContents>();
		}

        // The fade-in target is set before onEnter runs, so Update can begin the fade.
        this.FadeInTarget = this.menuNode[this.CurrentMenuName];

		this.menuNode[this.CurrentMenuName].onEnter(() => {

			// The title and help texts come from keys built on the menu name. For Menu_Shop these
			// are "Menu_Shop_Title" and "Menu_Shop_HelpMessage".
			CommonInformation.Instance.changeCommonTitle(Localization.Localize(name + "_Title").ToString());
            CommonInformation.Instance.changeTitleSprite(this.CurrentMenuName);
			CommonInformation.Instance.changeCommonHelpMessage(Localization.Localize(name + "_HelpMessage").ToString());
			GlobalMenuController.Instance.changeCurrentButton(this.CurrentMenuName);
            // The global menu is disabled on every entry.
            GlobalMenuController.Instance.enable(false);

            // The StatusB part is shown on Home and hidden on every other menu.
            bool isHome = name == Menu_Home;
            if(isHome) {
                UI_TopPlayerStatus.Instance.show(UI_TopPlayerStatus.Parts.StatusB);
            } else {
                UI_TopPlayerStatus.Instance.hide(UI_TopPlayerStatus.Parts.StatusB);
            }
			
			// The tutorial overlay for this menu runs only when the tutorial says it applies to
			// this name.
			if (UI_Tutorial.Instance.isShowTutorial(name)) {
				TutorialMenuController.Instance.select(name);
			}
		});
	}
	#endregion
	
	#region メニューを戻す
	/// <summary>
	/// 履歴に沿ってメニューを戻します。
	/// </summary>
	public void back()
	{
		// With an empty history, back does nothing.
		if (this.MenuStack.Count < 1) {
			return;
		}

		// The last list entry is the top of the stack. For example, with history [Menu_Home,
		// Menu_Mission], back selects Menu_Mission and leaves [Menu_Home]. Passing false keeps it
		// from being pushed again.
		string selectMenuName = this.MenuStack[this.MenuStack.Count - 1];
		this.MenuStack.RemoveAt(this.MenuStack.Count - 1);
        this.select(selectMenuName, false);
	}
	#endregion
	
	#region メニューを戻す上限を指定
	/// <summary>
	/// メニューを戻す上限を指定
	/// </summary>
	/// <param name="menuName">戻す上限のメニュー名</param>
	public void popMenuStack(string menuName)
	{
		// Walks down from the top, removing entries up to and including the first one equal to
		// menuName. For example, [Menu_Home, Menu_Mission, Menu_Mission_EnemyInfo] with
		// Menu_Mission becomes [Menu_Home]. Index 0 is never visited, so the bottom entry stays,
		// and if menuName is absent every entry above it is removed.
		for (int i = MenuStack.Count - 1; i > 0; i--) {
			string poppdMenuName = this.MenuStack[i];
			this.MenuStack.RemoveAt(i);
			if (poppdMenuName == menuName) {
				break;
			}
		}
	}
	#endregion

	#region メニュー履歴クリア
	/// <summary>
	/// メニュー履歴クリア
	/// </summary>
	public void clearMenuStack()
	{
		// Clears the history in place, so a later back does nothing until a new forward selection
		// pushes again.
		this.MenuStack.Clear();
	}
    #endregion

    #region アクティブのWindow登録
    /// <summary>
    /// The registered window is closed first on the next back press, and the registration is
    /// dropped after that press.
    /// </summary>
    public void SetActiveWindow(GameObject window)
    {
        ActiveWindow = window;
    }
    #endregion

    #region チュートリアル終了処理
    public void execTutorialEnd() {
        // The cast with as gives null unless the current menu is a UI_Home, so only the home menu
        // receives the tutorial-end call. The popup chain is then re-run for the last
        // NextMenuName.
        var m = this.menuNode[CurrentMenuName] as UI_Home;
        if (m != null) m.execTutorialEnd();

        this.checkPopup();
    }
    #endregion

    #region カレントメニュー(表示中)のメニューに関数をSendMessage
    /// <summary>
    /// カレントメニュー(表示中)のメニューに関数をSendMessage
    /// </summary>
    /// <param name="function">メッセージ用関数名</param>
    public void sendMessageCurrentMenu(string function, object value = null) {
        // Both calls go through Unity's SendMessage on the current menu. A null value picks the
        // no-argument form, so null can't be passed as an actual argument. Unity reports an error
        // when no method of that name receives the message.
        if (value == null) {
            this.menuNode[this.CurrentMenuName].SendMessage(function);
        } else {
            this.menuNode[this.CurrentMenuName].SendMessage(function, value);
        }
    }
    #endregion
}
