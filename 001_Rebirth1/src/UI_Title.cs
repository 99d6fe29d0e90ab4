/*
 * Runs the title screen from the first tap through server login to the next scene. A tap calls
 * login, and RequestHelper reports back through the listener methods here. A new user picks
 * whether to skip the tutorial and creates a character. Every other user goes straight to two
 * parallel sync requests, user data and mission data, which share completion flags and one stored
 * error code. When both finish, the code opens the prologue, the main menu or a restarted roulette
 * mission. The same component also handles the title menu: data inheritance, cache clear, sign-in
 * to the social platform and name entry.
 */
using UnityEngine;
using System;
using System.Collections;
using Rebirth1.Network;
using Rebirth1.Sys;
using Rebirth1.Model;
using Rebirth1.Common;

public class UI_Title : MyMonoBehaviour,
IGetMissionListListener,
LoginListener.IEventListener,
CreateCharacterListener.IEventListener,
GetAchievementListListener.IEventListener,
IGetMissionListener,
IGetEventMissionListener,
IGetEventInfoListener,
SyncUserDataListener.IEventListener,
GetMissionListener.IEventListener,
GetInheritUniqueIdListener.IEventListener
{
	/// <summary>
	/// タイトルメニュー項目
	/// </summary>
	private enum MenuDetail
	{
		/// <summary>
		/// Each value is also the index of its panel in titleMenuDetail, so the two must stay in
		/// the same order.
		/// </summary>
		Menu = 0,				//メニュー一覧
		InheritConfirmFirst,	//引き継ぎのバックアップ説明
		InheritConfirmFinal,	//引き継ぎのメッセージ
		InheritDeleted,			//引き継ぎ終了メッセージ
	}

	[SerializeField]
	private GameObject		filter;				// 画面上のフィルター(うえ)
	
	[SerializeField]
	private UIButton		touchFilter;		// タッチ検知用のフィルター
	
	[SerializeField]
	private GameObject		touchScreen;		// タイトルのタッチ画面
	
	[SerializeField]
	private GameObject		nameInput;			// エラー発生時のネーム入力
	
	[SerializeField]
	private GameObject		titleScreen;		// タイトル初期画面
	
	[SerializeField]
	private GameObject		titleMenu;			// タイトルのメニュー

	/// <summary>
	/// Names longer than this are cut to this many characters by onClick_NameEntryDecide.
	/// </summary>
	[SerializeField]
	private int				maxNameLength = 11;	// 名前の最大文字数

	/// <summary>
	/// Entry i is shown only when the current MenuDetail equals i, so only indices 0 to 3 can ever
	/// be made active.
	/// </summary>
	[SerializeField]
	private GameObject[]	titleMenuDetail;	// メニュー内の表示要素

	/// <summary>
	/// The execute button is enabled only when every toggle in this array is on; an empty array
	/// counts as all checked.
	/// </summary>
	[SerializeField]
	private UIToggle[]		inheritConfirmToggle;	//引き継ぎ時の説明チェック
	
	[SerializeField]
	private UIButton		inheritExecuteButton;	//引き継ぎ時の実行ボタン

	[SerializeField]
	private UIInput			nameValue;			// 登録している名前

	[SerializeField]
	private UILabel			version;			// バージョン数字

	[SerializeField]
	private GameObject menuButtonInfo;	// カメラ右上のetc

	[SerializeField]
	private GameObject inheritButton;	// birdプレイヤーデータ引き継ぎボタン

	[SerializeField]
	private GameObject supportButton;	// サポートボタン

	[SerializeField]
	private GameObject cacheClearButton;	//ゲームキャッシュクリアボタン

	[SerializeField]
	private GameObject gpgsButton;		//GooglePlayGameServicesボタン

	[SerializeField]
	private UISprite gpgsButtonSprite;	//GooglePlayGameServicesボタン Sprite

	/// <summary>
	/// The sprite names read in reverse: while signed in, the button shows gpgsSignoutSpriteName,
	/// and while signed out it shows gpgsSigninSpriteName.
	/// </summary>
	[SerializeField]
	private string gpgsSigninSpriteName;	//GooglePlayGameServicesボタン Signin時のSpriteの名前

	[SerializeField]
	private string gpgsSignoutSpriteName;	//GooglePlayGameServicesボタン Signout時のSpriteの名前

	[SerializeField]
	private GameObject repaymentWindow;	// 返済ウィンドウ

	[SerializeField]
	private GameObject repaymentWindowButton;	// 返済ウィンドウを開くための返済ボタン

	[SerializeField]
	private GameObject repaymentButton;	// 返済サイトを開くための返済ボタン

	/// <summary>
	/// Set true in onLogin and checkLogin, false in syncRequest and when name entry is cancelled;
	/// cache clear works only while it is false.
	/// </summary>
	private bool isLogin { get; set; }	//ログイン後か？
	private LoginResponse.UserState LoginState { get; set; }	//初期化状況
	private bool IsGpgsSignin { get; set; }	//GooglePlayGameServciesにサインインしているか
	private string inheritUniqueId { get; set; }	//引き継ぎ番号
	/// <summary>
	/// This flag and IsFinishSyncMission let a retry resend only the sync request that has not yet
	/// succeeded.
	/// </summary>
	private bool IsFinishSyncUserData { get; set; }	//タイトル画面すりぬけ対策フラグ
	private bool IsFinishSyncMission { get; set; }	//タイトル画面すりぬけ対策フラグ
	/// <summary>
	/// Zero means no error is pending; otherwise it holds the code of the first failure, kept until
	/// the other sync request reports.
	/// </summary>
	private int syncErrorCode { get; set; }	//同期失敗のときのエラーコード

	/// <summary>
	/// Chosen in the tutorial-skip dialogs and sent with createCharacter. It decides whether a new
	/// user gets the prologue or goes straight to the main menu.
	/// </summary>
	private bool IsTutorialSkip { get; set; }

	//=============================================
	// 毎回起動
	//=============================================
	void Start () {

		// Points gv's loading viewer at NowLoading; startRoulette and executePrologueMission clear
		// it again before leaving this screen.
		UniqueComponent<gv>.Instance.HttpRequestLoadingViewer = UniqueComponent<NowLoading>.Instance;

		nameValue.value = "クラウド";

		// StartSeq waits one frame before enabling the tap screen.
		StartCoroutine(StartSeq());

		// Touch演出を初期化
		cTouchEffect.Start();
	}
	//=============================================
	// 更新
	//=============================================
	void Update () {
		// 戻るボタンを押したら終了ダイアログを表示
		if (!UniqueComponent<NowLoading>.Instance.isShowing() && Input.GetKeyDown(KeyCode.Escape)) {
			// Escape is ignored while NowLoading is showing. Otherwise an open message box takes
			// it first, then the menu or name entry, and only then does the exit dialog open.
			if (UniqueComponent<MessageBox>.Instance.gameObject.activeSelf) {
				// メッセージボックスが出ているときはNoと同じ動作
				UniqueComponent<MessageBox>.Instance.onClick_Default();
			}
			else if(titleMenu.activeSelf || nameInput.activeSelf)
			{
				//メニューと名前入力（エラー）の画面なら、Cancelボタンと同じ
				onClick_Cancel();
			}
			else

			{
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Caption_Exit_Confirmation"), Localization.Get("Message_Exit_Confirmation"), MessageBox.Kind.YesNo,
					delegate(MessageBox.Selected selected) {
						if(selected == MessageBox.Selected.Yes)
						{
							Application.Quit();
						}
					}, MessageBox.Selected.No,"Label_MessageBox_Ok", "Confirm_Exit_Confirmation_Yes", "Label_Menu_Cancel" );
			}
		}

		//googlePlayGamesボタン
		if (IsGpgsSignin && !UniqueComponent<SocialPlatforms>.Instance.isSignedIn())
		{
			// Polls sign-in state every frame, so the sprite also follows sign-ins and sign-outs
			// started outside onClick_GooglePlayGameServices.
			IsGpgsSignin = false;
			gpgsButtonSprite.spriteName = gpgsSigninSpriteName;
		}
		else if(!IsGpgsSignin && UniqueComponent<SocialPlatforms>.Instance.isSignedIn())
		{
			IsGpgsSignin = true;
			gpgsButtonSprite.spriteName = gpgsSignoutSpriteName;
		}
	}
	IEnumerator StartSeq()
	{
		yield return null;
		releaseTapScreen();
	}
	/// <summary>
	/// Yields once per frame until mbGameManager.IsReady() is true, and always at least one frame.
	/// </summary>
	IEnumerator waitStartUpLoadSeq() {
		do {
			yield return null;
		} while (!mbGameManager.IsReady());
	}

	//=============================================
	// ログイン
	//=============================================
	private void login()
	{
		// Resets the progress division before the login request; syncRequestInitialize later sets
		// it to a share of NowloadingProgressDivideNum.
		UniqueComponent<gv>.Instance.NowloadingProgressDivide = 0f;
		RequestHelper.login(this, MenuHelper.IsShowedLoginBonus());
		UniqueComponent<PushNotification>.Instance.setConfig(GameSetting.PushNotification,GameSetting.PushRescue);
	}

	void onClick_ErrorLaunchRequest(MessageBox.Selected selected)
	{
	}
	void onClick_ErrorAssetBundle(MessageBox.Selected selected) {
		reloadAssetBundle();
	}
	private void reloadAssetBundle() {
	}
	/// <summary>
	/// New users go through the tutorial-skip dialogs and character creation before any sync. Other
	/// users start the two sync requests at once.
	/// </summary>
	public void onLogin(LoginResponse response)
	{
		Logger.info("===call onLogin ===");

		isLogin = true;
		LoginState = response.State;

		//新規ユーザーならtouchScreenをオフにする
		if(LoginState == LoginResponse.UserState.Newer)
		{
			//タイトル画面表示を外す
			touchScreen.SetActive(false);
			titleScreen.SetActive(false);

			//ソートフィルター初期化
			UI_SortFilterWindow.clearSetting();

			//確認
			confirmTutorialSkip();
		}
		else
		{
			syncRequestInitialize();
			syncRequest();
		}
	}

	/// <summary>
	/// Prepares a full sync. Both flags and the stored error are cleared, and progress starts at
	/// 1/NowloadingProgressDivideNum; with the value 3 that createCharacterRequest sets, that is
	/// one third.
	/// </summary>
	private void syncRequestInitialize()
	{
		UniqueComponent<gv>.Instance.NowloadingProgressDivide = 1f / UniqueComponent<gv>.Instance.NowloadingProgressDivideNum;
		IsFinishSyncUserData = false;
		IsFinishSyncMission = false;
		syncErrorCode = 0;
		UniqueComponent<gv>.Instance.IsLastLoginSync = false;
		UniqueComponent<gv>.Instance.IsParallelSync = true;
		UniqueComponent<NowLoading>.Instance.showWithProgress();
	}
	
	private void syncRequest()
	{
		Logger.info("===call syncRequest ===");

		syncErrorCode = 0;

		// Keeps cache clear usable while the sync is running or after it fails; checkLogin sets
		// the flag back once both syncs finish.
		isLogin = false;

		//同期取得
		if(!IsFinishSyncUserData)
		{
			// On a retry after syncFailed, a request whose flag is already true is not sent again.
			RequestHelper.syncUserDataRequest(this);
		}

		if(!IsFinishSyncMission)
		{
			RequestHelper.getMissionRequest(this);
		}
	}
	public void onSyncUserData(SyncUserDataResponse response)
	{
		Logger.info("===call onSyncUserData ===");
		
		IsFinishSyncUserData = true;
		
		checkSyncFinish();
	}
	public void onSyncUserDataFailed(int errorCode)
	{
		//すでにエラーダイアログを開いている可能性があるので、エラーコードだけ保存
		Logger.error("===call onSyncUserDataFailed===");
		
		// A stored code means the mission sync already failed, so the first stored code is
		// reported. If the mission sync already succeeded, this code is reported at once.
		// Otherwise it is stored until onGetMission or onGetMissionFailed arrives.
		if (syncErrorCode != 0)
		{
			syncFailed(syncErrorCode);
		}
		else if (IsFinishSyncMission)
		{
			syncFailed(errorCode);
		}
		else
		{
			syncErrorCode = errorCode;
		}
	}

	public void onGetMission(GetMissionResponse response)
	{
		Logger.info("===call onGetMission ===");

		IsFinishSyncMission = true;

		checkSyncFinish();
	}

	/// <summary>
	/// Mirrors onSyncUserDataFailed. For example, if user data failed first with code 500 and
	/// stored it, a later mission failure with 300 still reports 500.
	/// </summary>
	public void onGetMissionFailed(int errorCode)
	{
		//すでにエラーダイアログを開いている可能性があるので、エラーコードだけ保存
		Logger.error("===call onGetMissionFailed===");

		if (syncErrorCode != 0)
		{
			syncFailed(syncErrorCode);
		}
		else if (IsFinishSyncUserData)
		{
			syncFailed(errorCode);
		}
		else
		{
			syncErrorCode = errorCode;
		}
	}

	private void syncFailed(int errorCode)
	{
		Logger.error("===call syncFailed===");

		UniqueComponent<NowLoading>.Instance.hide();

		syncErrorCode = errorCode;

		// Retry resends only the unfinished sync through syncRequest, which clears the stored
		// code. Any other choice returns to the tap screen.
		MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
		                              {
			if(type == CommonErrorHelper.Type.Retry)
			{
				syncRequest();
			}
			else
			{
				releaseTapScreen();
			}
		});
	}

	//ユーザーデータとミッションデータの同期ができたらTouchScreenのボタンをおせるようにする
	private void checkSyncFinish()
	{
		Logger.warning("===call checkSyncFinish=== IsFinishSyncUserData=" + IsFinishSyncUserData + ", IsFinishSyncMission=" + IsFinishSyncMission);

		// With only one of the two syncs done, progress moves to 2/NowloadingProgressDivideNum. If
		// the other already failed, its stored code is reported now, because its failure handler
		// only stored it.
		if(!IsFinishSyncUserData || !IsFinishSyncMission)
		{
			UniqueComponent<gv>.Instance.NowloadingProgressDivide = 2f / UniqueComponent<gv>.Instance.NowloadingProgressDivideNum;
			if (syncErrorCode != 0)
			{
				syncFailed(syncErrorCode);
			}
			return;
		}

		// Reached only when both syncs are done, so the parallel-sync mode in gv is switched off
		// here.
		UniqueComponent<gv>.Instance.IsParallelSync = false;
		UniqueComponent<NowLoading>.Instance.hide();
		
		// A new user who declined the skip goes straight to the prologue; everyone else goes
		// through the login-state checks.
		if(LoginState == LoginResponse.UserState.Newer && !IsTutorialSkip)
		{
			executePrologueMission();
		}
		else
		{
			checkLogin();
		}
	}

	//touchScreenのボタンを押すことができたためログインの状態をチェックする
	private void checkLogin()
	{
		Logger.info("===call checkLogin=== IsFinishSyncUserData=" + IsFinishSyncUserData + ", IsFinishSyncMission=" + IsFinishSyncMission);

		isLogin = true;

		StartCoroutine(checkLoginSeq());
	}
	
	private IEnumerator checkLoginSeq()
	{
		// Waits one frame before choosing where to go next.
		yield return null;

		//ルーレットからの再起動
		if(UniqueComponent<gv>.Instance.IsRouletteInterrupt)
		{
			// A pending roulette restart takes priority over every other login state.
			interruptRoulette();
		}
		else if(LoginState < LoginResponse.UserState.Created)
		{
			// Relies on the enum order of LoginResponse.UserState: any state below Created means
			// the player has not finished setup. A new user who skipped the tutorial goes to the
			// main menu; other such states fetch the mission list for the prologue.
			Logger.warning("LoginState=" + LoginState);

			//チュートリアル終了
			if(LoginState == LoginResponse.UserState.Newer && IsTutorialSkip)
			{
				changeMainMenu();
			}
			else
			{
				RequestHelper.getMissionList(this);
			}
		}
		else if(MenuHelper.IsCreateAPPlayerPrefs())
		{
			// When MenuHelper.IsCreateAPPlayerPrefs() is true, the achievement list is fetched
			// first; onGetAchievementList then continues to the roulette or the main menu.
			Logger.info("AchievementPlayerPrefs Not Created!!");
			
			RequestHelper.getAchievementList(this);
		}
		else
		{
			//ミッション一覧シーンへの遷移
			changeMainMenu();
		}
	}
	
	private void changeMainMenu()
	{
		StartCoroutine(changeMainMenuSeq());
	}
	
	private IEnumerator changeMainMenuSeq()
	{
		// The scene change waits until mbGameManager reports ready, then updates the screen
		// rotation setting through MenuHelper.UpdateAPWork.
		yield return StartCoroutine(waitStartUpLoadSeq());

		//画面回転設定
		MenuHelper.UpdateAPWork();
		
		//ミッション一覧画面に遷移
		Alarm.create(delegate(){
			// Scheduled through Alarm.create with 1f rather than called directly.
			cSceneManager.ChangeScene("CCS_MainMenu", false);
		}, 1f);
	}

	//ルーレットからミッションスタートした時のリスタート
	public void interruptRoulette()
	{
		// First step of the roulette restart: mission, then event mission, then event info, then
		// startRoulette. A null result at any step skips the remaining steps.
		RequestHelper.getMission(this, UniqueComponent<gv>.Instance.InterruptMissionId);
	}
	
	//ルーレットからミッションスタートした時のミッションデータ取得
	public void onGetMission(Rebirth1.Model.Mission mission)	//GetMissionListener
	{
		// This overload takes a Mission and belongs to the roulette restart. The
		// GetMissionResponse overload above handles the mission sync.
		UniqueComponent<gv>.Instance.MissionData = mission;

		//ルーレットからスタートした時に、イベントミッションデータもあった場合
		if((UniqueComponent<gv>.Instance.IsInterruptEventMission
		    && mission != null))
		{
			RequestHelper.getEventMission(this, mission.EventMissionId);
		}
		else
		{
			startRoulette();
		}
	}

	//ルーレットからミッションスタートした時のイベントミッションデータ取得
	public void onGetEventMission(EventMission eventMission)	//GetEventMissionListener
	{
		// A null event mission is still stored, so gv holds no stale event mission when the
		// roulette starts.
		UniqueComponent<gv>.Instance.SelectedEventMissionData = eventMission;

		if(eventMission != null)
		{
			RequestHelper.getEventInfo(this, eventMission.EventId);
		}
		else
		{
			startRoulette();
		}
	}

	//ルーレットからミッションスタートした時のイベント情報データ取得
	public void onGetEventInfo(Rebirth1.Model.EventInfo eventInfo)	//GetEventInfoListener
	{
		UniqueComponent<gv>.Instance.EventInfoData = eventInfo;
		
		// Without event info the selected event mission is cleared, so the roulette starts as a
		// plain mission.
		if(eventInfo == null)
		{
			UniqueComponent<gv>.Instance.SelectedEventMissionData = null;
		}

		startRoulette();
	}

	//ルーレットスタート
	private void startRoulette()
	{
		//画面回転設定
		MenuHelper.UpdateAPWork();
		
		// Clears the loading viewer before leaving this screen. The restart coroutine runs on
		// mbGameManager.instance rather than on this component.
		UniqueComponent<gv>.Instance.HttpRequestLoadingViewer = null;
		mbGameManager.instance.StartCoroutine(cRouletteRestart.Sequence());
	}

	//=============================================
	// プログレス
	//=============================================
	public void onLoginProgress(float p)
	{
		// All four progress callbacks forward the raw value to NowLoading and log it with two
		// decimals.
		Logger.info("===call onLoginProgress === " + p.ToString("f2"));
		UniqueComponent<NowLoading>.Instance.progress(p);
	}
	
	public void onCreateCharacterProgress(float p)
	{
		Logger.info("===call onCreateCharacterProgress === " + p.ToString("f2"));
		UniqueComponent<NowLoading>.Instance.progress(p);
	}
	
	public void onSyncUserDataProgress(float p)
	{
		Logger.info("===call onSyncUserDataProgress === " + p.ToString("f2"));
		UniqueComponent<NowLoading>.Instance.progress(p);
	}
	
	public void onGetMissionProgress(float p)
	{
		Logger.info("===call onGetMissionProgress === " + p.ToString("f2"));
		UniqueComponent<NowLoading>.Instance.progress(p);
	}

	//リトライ時
	public void onGetMissionList(System.Collections.Generic.List<Mission> list)
	{
		// 解析ミッションIDを基準にミッションIDでソートして先頭のミッションからスタートさせる
		list.Sort (delegate(Rebirth1.Model.Mission lhs, Rebirth1.Model.Mission rhs) {
			// Compares by the numeric value of Id, not the string. For example, "3" comes before
			// "12" because 3 - 12 is negative.
			return int.Parse(lhs.Id) - int.Parse(rhs.Id);
		});
		
		// Without FirstMissionId, the lowest-numbered mission is chosen. With it, only an exact Id
		// match is stored; if nothing matches, or the list is empty, MissionData keeps its
		// previous value.
		foreach(Mission mission in list)
		{
			if(!string.IsNullOrEmpty(UniqueComponent<gv>.Instance.FirstMissionId))
			{
				if(mission.Id == UniqueComponent<gv>.Instance.FirstMissionId)
				{
					UniqueComponent<gv>.Instance.MissionData = mission;
					break;
				}
			}else{
				UniqueComponent<gv>.Instance.MissionData = mission;
				break;
			}
		}

		// The prologue starts whether or not a mission was found above.
		executePrologueMission();
	}

	public void onLoginFailed(int errorCode)
	{
		Logger.info("===call onLoginFailed===");

		// Each specific code shows its own dialog and calls login again after OK; codes 124, 123
		// and 215 also open a page first.
		switch(errorCode)
		{
			case 27:
				//デバイス情報更新失敗のため、更新を促す
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Device_Update_Failed"), MessageBox.Kind.Ok, 
				                   delegate(MessageBox.Selected select) {
					login();
				}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
				break;
			case 124:	//メンテナンス中
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Label_Error_Maintenance_Message"), MessageBox.Kind.Ok,
				                                          delegate(MessageBox.Selected select) {
					Application.OpenURL("http://www.publisher.example/title_app/");
					login();
				}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
				break;
			case 123:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Message_Menu_Title_Account_Locked"), MessageBox.Kind.Ok,
				                                          delegate(MessageBox.Selected select) {
					Application.OpenURL(UniqueComponent<gv>.Instance.SupportUrl);
					login();
				}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No");
				break;
			case 215:
				UniqueComponent<UpdateMessageBox>.Instance.open(Localization.Get("Error_Current_App_Version_Need_Update"), Localization.Get("Error_Current_App_Version_Need_Update_Message"), UpdateMessageBox.UpdateKind.Ok,
				                                     delegate(UpdateMessageBox.UpdateSelected select) {
					Application.OpenURL("https://play.google.com/store/apps/details?id=com.example.title_app");
					login();
				}, UpdateMessageBox.UpdateSelected.No, "Label_App_Version_Need_Update", "Label_UpdateMessageBox_Yes", "Label_UpdateMessageBox_No");
				break;
			default:
				// Every outcome here deletes the local Database first. Retry then logs in again,
				// and any other choice returns to the tap screen.
				MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type){
					Database.Instance.delete();
					if(type == CommonErrorHelper.Type.Retry)
					{
						login();
					}
					else
					{
						releaseTapScreen();
					}
				});
				break;
		}
	}

	//=============================================
	// タッチ　→　ログイン
	//=============================================
	public void onClick_TouchScreen()
	{
		Logger.info("[TouchScreen] OnClick");
		// Hides the tap screen and shows the filter so it cannot be tapped again during login;
		// releaseTapScreen undoes both.
		touchScreen.SetActive(false);
		filter.SetActive(true);
		login();
	}

	//=============================================
	// ネーム入力
	//=============================================
	public void onCreateCharacter(CreateCharacterResponse response)
	{
		Logger.info("===call onCreateCharacter===");

		Partytrack.sendEvent(GameConfig.PartyTrack_Id_Name);
		
		// After a character is created, the same two-part sync runs as for a returning user.
		// LoginState stays Newer, so checkSyncFinish later picks the prologue or the main menu
		// from IsTutorialSkip.
		syncRequestInitialize();
		syncRequest();
	}

	//=============================================
	// プロローグからミッションスタート
	//=============================================
	private void executePrologueMission()
	{
		//遷移中はなにもしない
		if(cMissionStartBridge.IsBusy())
		{
			// Ignores the call while cMissionStartBridge is busy, so a second prologue start
			// cannot overlap the first.
			return;
		}
	
		//プロローグFPS30.0
		Application.targetFrameRate = 30;
	
		UniqueComponent<NowLoading>.Instance.hide();
	
		// As in startRoulette, the viewer is cleared and the start sequence runs on
		// mbGameManager.instance, with a null argument.
		UniqueComponent<gv>.Instance.HttpRequestLoadingViewer = null;
		mbGameManager.instance.StartCoroutine(cMissionStartBridge.Sequence(null));
	}
	
	//=============================================
	// キャラクター作成に失敗
	//=============================================
	public void onCreateCharacterFailed(int errorCode)
	{
		StartCoroutine(failedCreateCharacterSeq(errorCode));
	}
	
	private IEnumerator failedCreateCharacterSeq(int errorCode)
	{
		// Waits one frame before handling the failure.
		yield return null;

		Logger.error("===call onCreateCharacterFailed===");
		UniqueComponent<NowLoading>.Instance.hide();
		
		switch(errorCode)
		{
		// For codes 10 and 26 the message has no callback, and the title scene is reloaded
		// immediately rather than after OK.
		case 10:	//ユーザー情報生成失敗
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_User_Create_Failed"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
			MenuHelper.changeSceneTitle();
			break;
		}
		// For codes 11 and 231 the name entry window reopens after OK, keeping the entered name so
		// it can be corrected.
		case 11:	//NGワードが含まれている
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Ng_Word_Failed"), MessageBox.Kind.Ok,
			                   delegate(MessageBox.Selected selected) {
				nameInput.SetActive(true);
			}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
			break;
		}
		case 26:	//すでに作成されている
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_User_Created"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
			MenuHelper.changeSceneTitle();
			break;
		}
		case 231:	//不正なワード
		{
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Invalid_Word"), MessageBox.Kind.Ok,
			                   delegate(MessageBox.Selected selected) {
				nameInput.SetActive(true);
			}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
			break;
		}
		default:
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
          		{
				// Retry resends the creation with the same name and skip choice. Title reloads the
				// title scene, and any other choice does nothing.
				if(type == CommonErrorHelper.Type.Retry)
				{
					createCharacterRequest();
				}
				else if(type == CommonErrorHelper.Type.Title)
				{
					MenuHelper.changeSceneTitle();
				}
				});
			break;
		}
	}

	//=============================================
	// 右下のメニューアイコンをおしたときに開くメニュー
	//=============================================
	public void onClick_Menu()
	{
		StartCoroutine(clickMenuSeq());
	}
	
	private IEnumerator clickMenuSeq()
	{
		// Waits one frame before opening the menu on its first page.
		yield return null;
		
		titleMenu.SetActive(true);
		changeMenuDetail(MenuDetail.Menu);
	}

	//=============================================
	// メニューの内部アイコン変更
	//=============================================
	private void changeMenuDetail(MenuDetail menuDetail)
	{
		for(int i = 0; i < titleMenuDetail.Length; i++)
		{
			// Casts the index to MenuDetail, so only the panel at the requested enum value is
			// shown. For example, InheritConfirmFinal (2) shows index 2 and hides all others.
			titleMenuDetail[i].SetActive((menuDetail == (MenuDetail)i));
		}
	}

	//=============================================
	// メニュー閉じる
	//=============================================
	public void onClick_Cancel()
	{
		// Name entry is checked before the menu. Cancelling it restores the title and tap screens
		// and clears isLogin.
		if(nameInput.activeSelf)
		{
			//名前入力画面だったらタイトルへ戻す
			nameInput.SetActive(false);
			titleScreen.SetActive(true);
			releaseTapScreen();
			isLogin = false;
		}
		else
		{
			//現在のメニュー
			MenuDetail nowMenu = MenuDetail.Menu;
			// Finds the first panel active in the hierarchy. If none is active, nowMenu stays Menu
			// and the whole menu closes.
			for(int i = 0; i < titleMenuDetail.Length; i++)
			{
				if(titleMenuDetail[i].activeInHierarchy)
				{
					nowMenu = (MenuDetail)i;
					break;
				}
			}

			switch(nowMenu)
			{
			//アイコン一覧
			case MenuDetail.Menu:
				titleMenu.SetActive(false);
				break;
			//引き継ぎ中
			case MenuDetail.InheritDeleted:
				// After the data has been deleted, cancel does nothing, so the inherit-finished
				// panel cannot be left this way.
				break;
			//引き継ぎのバックアップに戻る
			case MenuDetail.InheritConfirmFirst:
			case MenuDetail.InheritConfirmFinal:
				changeMenuDetail(MenuDetail.Menu);
				break;
			}

		}

	}

	//=============================================
	// 戻るボタン（メニューナンバーと名前入力の時有り）
	//=============================================
	public void onClick_ReturnTitle()
	{
		// Closes the menu without changing which detail panel is active; clickMenuSeq resets it to
		// Menu the next time it opens.
		titleMenu.SetActive(false);	//メニューを閉じる
	}

	//=============================================
	// チェックボックス
	//=============================================
	public void onValueChange_ConfirmToggle(bool enable)
	{
		// Both toggle handlers ignore their argument and recheck every toggle.
		MenuHelper.setEnableCanPressButton(inheritExecuteButton, isAllChecked());
	}
	//=============================================
	// チェックボックス
	//=============================================
	public void onValueChange_ConfirmToggle2(bool enable)
	{
		MenuHelper.setEnableCanPressButton(inheritExecuteButton, isAllChecked());
	}

	//=============================================
	// 継承メニューへ遷移
	//=============================================
	public void onClick_Inherit()
	{
		// Each entry into the inherit flow clears all checks and disables execute, so the user
		// must confirm again.
		changeMenuDetail(MenuDetail.InheritConfirmFirst);
		
		//チェックボタン解除
		foreach( UIToggle ut in inheritConfirmToggle)
		{
			ut.value = false;
		}
		
		//実行ボタン非表示
		MenuHelper.setEnableCanPressButton(inheritExecuteButton, false);
	}

	//=============================================
	// バックアップ完了
	//=============================================
	public void onClick_Backuped()
	{
		changeMenuDetail(MenuDetail.InheritConfirmFinal);
	}
	
	//=============================================
	// バックアックのヘルプ
	//=============================================
	public void onClick_InheritHelp()
	{
		Application.OpenURL(UniqueComponent<gv>.Instance.DataBuckupHelpUrl);
	}
	//=============================================
	// バックアップが完了したか？
	//=============================================
	private bool isAllChecked()
	{
		// Stops at the first toggle that is off.
		bool isAllChecked = true;
		foreach(UIToggle ut in inheritConfirmToggle)
		{
			if (!ut.value)
			{
				isAllChecked = false;
				break;
			}
		}
		return isAllChecked;
	}

	//=============================================
	// 実行
	//=============================================
	public void onClick_IheritExecute()
	{
		//必要な事項が満たされているかを確認する
		if (!isAllChecked())
		{
			// Checked again here as well as through the button state, so execute without every
			// check only shows a message.
			UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Message_Title_Inherit_AllCheck"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
		}
		else
		{
			getInheritUniqueId();
		}
	}

	//=============================================
	// 引き継ぎ番号リクエスト
	//=============================================
	public void onGetInheritUniqueId(GetInheritUniqueIdResponse response)
	{
		Logger.info("===call onGetInheritUniqueId ===");

		// Kept so that onClick_OpenBridge can later build the inherit URL from it.
		inheritUniqueId = response.newId;
		
		startInhert();
	}
	
	//=============================================
	// 数字引き継ぎ番号リクエストが失敗
	//=============================================
	public void onGetInheritUniqueIdFailed(int errorCode)
	{
		Logger.info("===call onGetInheritUniqueIdFailed===");
		
		// Retry requests a new id. Any other choice reloads the title scene.
		MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
		                              {
			if(type == CommonErrorHelper.Type.Retry)
			{
				getInheritUniqueId();
			}
			else
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	//=============================================
	// 引き継ぎ番号リクエスト
	//=============================================
	private void getInheritUniqueId()
	{
		RequestHelper.getInheritUniqueId(this);
	}

	//=============================================
	// 引き継ぎ開始
	//=============================================
	private void startInhert()
	{
		// Deletes the local Database and then shows the finished panel, which cancel will not
		// leave.
		Database.Instance.delete();
		
		//引き継ぎ終了画面を開く
		changeMenuDetail(MenuDetail.InheritDeleted);
	}

	//=============================================
	// 引き継ぎ用URLに飛ぶ
	//=============================================
	public void onClick_OpenBridge()
	{
		// Uses the id from the last successful onGetInheritUniqueId. Before one has arrived, the
		// property still has its default value.
		Application.OpenURL(GameConfig.getInhertUrl(inheritUniqueId));
	}

	//=============================================
	// バックグラウンドまでいったとき
	//=============================================
	public void OnApplicationPause(bool pauseStatus)
	{
	}
	
	//=============================================
	// フォーカスがうしなわれた時
	//=============================================
	public void OnApplicationFocus(bool focusStatus)
	{
	}

	//=============================================
	// TouchScreenのボタンを解除してタッチ可能画面にする
	//=============================================
	private void releaseTapScreen()
	{
		// First resets the tap screen to usable, then overrides it: if gv reports the service has
		// ended, the tap filter is disabled and the tap screen hidden. The top filter is hidden in
		// both cases.
		touchFilter.isEnabled = true;
		touchScreen.SetActive(true);
		filter.SetActive(false);
		
		//サービス終了画面制御
		touchFilter.isEnabled = !UniqueComponent<gv>.Instance.IsServiceEnd;
		touchScreen.SetActive(!UniqueComponent<gv>.Instance.IsServiceEnd);
	}
	
	//=============================================
	// ブリッジサイトを開く
	//=============================================
	public void onClick_EMark()
	{
		Application.OpenURL("http://bridge.publisher.example/?utm_source=title_app&utm_medium=app");
	}

	//=============================================
	// キャッシュクリア
	//=============================================
	public void onClick_CacheClear()
	{
		// Only works while isLogin is false, so it is ignored between onLogin and the start of the
		// sync and after checkLogin.
		if(!isLogin)
		{
			Logger.info("onClick_CacheClear()");

			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Caption_CacheClear_Confirmation"), Localization.Get("Message_CacheClear_Confirmation"),
			   			MessageBox.Kind.YesNo,
			   			delegate(MessageBox.Selected selected) {
							if(selected == MessageBox.Selected.Yes)
							{
								// Local data is deleted only after Yes, followed by a completion
								// message.
								Database.Instance.delete();
								UniqueComponent<MessageBox>.Instance.open(Localization.Get("Caption_CacheClear_Completed"), Localization.Get("Message_CacheClear_Completed"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
							}
						}, MessageBox.Selected.No,"Label_MessageBox_Ok", "Confirm_CacheClear_Confirmation_Yes", "Label_Menu_Cancel" );
		}
	}

	//=============================================
	// GooglePlayGameService Signin OR Signout
	//=============================================
	public void onClick_GooglePlayGameServices()
	{
		// Toggles sign-in when the platform service is available, otherwise only shows a message.
		// Update changes the sprite once the state changes.
		if(UniqueComponent<SocialPlatforms>.Instance.isGooglePlayServicesAvailable())
		{
			if(UniqueComponent<SocialPlatforms>.Instance.isSignedIn())
			{
				UniqueComponent<SocialPlatforms>.Instance.signout();
			}
			else
			{
				UniqueComponent<SocialPlatforms>.Instance.signin();
			}
		}
		else
		{
			UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Label_Menu_Other_Gpgs_Message"), MessageBox.Kind.Ok, delegate(MessageBox.Selected selected){
			}, MessageBox.Selected.No,"Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
		}
	}

	//=============================================
	// サポートサイトを開く
	//=============================================
	public void onClick_Support()
	{
		Logger.info("Click => Support");
		
		Application.OpenURL(UniqueComponent<gv>.Instance.SupportUrl);
	}

	//=============================================
	// 名前入力の決定ボタン
	//=============================================
	public void onClick_NameEntryDecide()
	{
		//改行削除
		nameValue.value = nameValue.value.Replace("\r", string.Empty).Replace("\n", string.Empty);

		//最大文字数制御
		if(nameValue.value.Length > maxNameLength)
		{
			// Length counts UTF-16 code units after line breaks are removed. For example, a
			// 14-unit name with the default 11 keeps its first 11 units.
			nameValue.value = nameValue.value.Substring(0, maxNameLength);
		}

		//文字列が空
		if(nameValue.value == string.Empty)
		{
			// An empty name returns without any message.
			return;
		}

		//空白以外文字列が存在
		if(MenuHelper.trimStringSpace(nameValue.value).Length > 0)
		{
			//名前入力ウィンドウをたたむ
			nameInput.SetActive(false);
			
			// The name input closes before the request is sent; failedCreateCharacterSeq reopens
			// it for rejected words.
			createCharacterRequest();
		}
		else
		{
			// A name made only of spaces, as judged by MenuHelper.trimStringSpace, shows an error
			// and clears the field.
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Input_String_Empty"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No" );
			nameValue.value = string.Empty;
		}
	}
	//=============================================
	// 返済ウィンドウを開く
	//=============================================
	public void onClick_RepaymentWindow()
	{
		Logger.info("Click => Repayment Window");
		// Only toggles the repayment window; onClick_RepaymentBack hides it again.
		repaymentWindow.SetActive(true);
	}

	//=============================================
	// 返済インタビューを開く
	//=============================================
	public void onClick_Repayment()
	{
		Logger.info("Click => Repayment");
		Application.OpenURL("http://support.publisher.example/main.php?la=0&id=10121&h=aac5fa72");
	}

	//=============================================
	// 返済インタビューから返済ウィンドウに戻る
	//=============================================
	public void onClick_RepaymentBack()
	{
		Logger.info("Click => Repayment Back");
		repaymentWindow.SetActive(false);
	}

	//=============================================
	// チュートリアルスキップ確認
	//=============================================
	private void confirmTutorialSkip()
	{
		// Yes creates the character without skipping. No leads to a second question, and these two
		// dialogs keep alternating until one of them starts creation.
		UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Message_Title_ConfirmTutorialSkip"), MessageBox.Kind.YesNo,
			delegate(MessageBox.Selected selected) {
				if(selected == MessageBox.Selected.No)
				{
					reconfirmTutorialSkip();
				}else{
					IsTutorialSkip = false;
					createCharacterRequest();
				}
			}, MessageBox.Selected.No,"Label_MessageBox_Ok", "Label_Title_ConfirmTutorialSkip_MessageBox_Yes", "Label_Title_ConfirmTutorialSkip_MessageBox_No" );
	}
	private void reconfirmTutorialSkip()
	{
		// Yes here is the only path that sets IsTutorialSkip to true; No goes back to the first
		// question.
		UniqueComponent<MessageBox>.Instance.open(string.Empty, Localization.Get("Message_Title_ReconfirmTutorialSkip"), MessageBox.Kind.YesNo,
			delegate(MessageBox.Selected selected) {
				if(selected == MessageBox.Selected.Yes)
				{
					IsTutorialSkip = true;
					createCharacterRequest();
				}else{
					confirmTutorialSkip();
				}
			}, MessageBox.Selected.No,"Label_MessageBox_Ok", "Label_Title_ReConfirmTutorialSkip_MessageBox_Yes", "Label_Title_ReConfirmTutorialSkip_MessageBox_No" );
	}

	//=============================================
	// キャラクター作成
	//=============================================
	private void createCharacterRequest()
	{
		// Progress is split into three parts for the creation and sync that follow, starting from
		// zero.
		UniqueComponent<gv>.Instance.NowloadingProgressDivideNum = 3;
		UniqueComponent<gv>.Instance.NowloadingProgressDivide = 0;
		RequestHelper.createCharacter(this, nameValue.value, IsTutorialSkip);
	}

	//=============================================
	// アチーブメントリスト取得成功
	//=============================================
	public void onGetAchievementList(System.Collections.Generic.List<Achievement> list)
	{
		// The list is processed in a coroutine that first waits for mbGameManager to be ready.
		StartCoroutine(getAchievementListSeq(list));

		//受け取り忘れのものがあればOKにならない
	}
	
	private IEnumerator getAchievementListSeq(System.Collections.Generic.List<Achievement> list)
	{
		yield return StartCoroutine(waitStartUpLoadSeq());
	
		
		// Starts true, so an empty list or one with no cleared achievements counts as all
		// received.
		bool isAllReceipt = true;
		
		for(int i = 0; i < list.Count; i++)
		{
			if(list[i].IsClear)
			{
				// Only cleared achievements count. For example, cleared and received, cleared and
				// not received, and not cleared gives false.
				isAllReceipt &= list[i].IsReceipt;
			}
		}
		
		// Stored in MenuHelper for use outside this screen.
		MenuHelper.IsAPAllReceipt = isAllReceipt;
		
		//ルーレットからの再起動
		if(UniqueComponent<gv>.Instance.IsRouletteInterrupt)
		{
			interruptRoulette();
		}
		else
		{
			//ミッション一覧シーンへの遷移
			changeMainMenu();
		}
	}

	//アチーブメントリスト取得失敗
	public void onGetAchievementListFailed()
	{
		// The failure carries no code, so a fixed code is passed to processCommonError. Only the
		// Title choice does anything: it reloads the title scene.
		Logger.info("アチーブメントリスト取得失敗");

		//エラー
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type)		//Type : Retry Cancel Title
		                              {
			if(type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	//=============================================
	// デバッグGUI
	//=============================================
	private void OnGUI()
	{
		// 仮の何もない場所に見えないボタンを置いてみる
		if (GUI.Button(new Rect(-100, 0, 1, 1), "")) {
		}
	}
}
