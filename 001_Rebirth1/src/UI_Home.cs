/*
 * Drives the home menu: event banners, the information notice, a shortcut to a running guerrilla
 * mission, the raid button, and recovery or completion of in-app purchases. Entering the menu
 * requests the event list. Its callback builds the banners and the notice, then may start the
 * guerrilla lookup and the raid chain (running, then rescue, then ended raids), and always
 * requests the saved config that finally starts the fade-in. Coroutines tick the remaining-time
 * labels once per frame while their objects stay active. Purchases pass through the store,
 * shop-item lookup and a server bridge transaction, and the purchase fields stored on this object
 * are reused when a failed step is retried.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

using MiniJSON;

using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

// ホーム.
public partial class UI_Home : MenuContents, IPurchaseNotify, GetDeveloperPayloadListener.IEventListener, GetEventInfoListListener.IEventListener, IGetDailyMissionChapterListListener, IGetRunningRaidListListener, IGetConfigListener, IGetRescueRaidListListener, IGetEndRaidListListener, ISetConfigListener, GetShopItemListener.IEventListener, FinishBridgeTransactionListener.IEventListener, StartBridgeTransactionListener.IEventListener
{
	/// <summary>
	/// Config key under which onClick_InformationList saves the time the information list was
	/// opened; onGetConfig reads it back to decide whether the unread marker shows.
	/// </summary>
	private const string ConfigKey_ReadInformationUpdateTime = "read_information_update_time";			// インフォメーションが更新されたフラグ

	[SerializeField] private GameObject eventInfoObj;
	[SerializeField] private GameObject eventInfoListParent;
	[SerializeField] private UIScrollView scrollView;

	[SerializeField] private UI_ScrollBanner scrollBanner;

	[SerializeField] private GameObject giftBoxBadgeObj;
	[SerializeField] private UILabel giftBoxBadgeValue;

	[SerializeField] private GameObject informationObj;
	[SerializeField] private UILabel informationLabel;
	[SerializeField] private GameObject informationReadHideObject;

	[SerializeField] private GameObject guerrillaObj;
	[SerializeField] private UILabel guerrillaRemainTimeLabel;

	[SerializeField] private GameObject raidObj;
	[SerializeField] private GameObject runningLabelObj;
	[SerializeField] private GameObject rescueLabelObj;
	[SerializeField] private GameObject endRaidLabelObj;
	[SerializeField] private GameObject enconterRateUpLabelObj;
	[SerializeField] private GameObject raidNotRecieveLabelObj;
	[SerializeField] private GameObject raidCautionObj;

	[SerializeField] private UILabel runningRaidLostLimitLabel;
	[SerializeField] private TweenScale runningRaidTween;
	[SerializeField] private List<TweenScale> runningRaidTweenList;

	[SerializeField] private UILabel rescueRaidLostLimitLabel;
	[SerializeField] private TweenScale rescueRaidTween;
	[SerializeField] private List<TweenScale> rescueRaidTweenList;

	[SerializeField] private UILabel enconterRateUpLimitLabel;
	[SerializeField] private TweenScale enconterRateUpTween;
	[SerializeField] private List<TweenScale> enconterRateUpTweenList;

	[SerializeField] private UILabel raidRecieveLimitLabel;

	/** 購入中のアイテムモデル */
	private ShopItem ShopItem { get; set; }
	/** 購入結果 */
	private string Receipt { get; set; }
	/** 購入情報 */
	private string PurchaseInfo { get; set; }
	/** 署名 */
	private string Signature { get; set; }
	/** ブリッジトランザクション情報 */
	private string bridgeTransId;
	/** ブリッジトランザクション結果 */
	private FinishBridgeTransactionResponse BrigeResponse { get; set; }

	// ゲリラ
	private DailyMissionChapter GuerrillaChapter { get; set; }
	/// <summary>
	/// Set in setGuerrillaShortcut and read every frame by updateGuerrillaInfo to compute the
	/// remaining minutes.
	/// </summary>
	private DateTime GuerrillaEndTime { get; set; }

	// レイド
	private List<RunningRaid> RunningRaidList { get; set; }
	/// <summary>
	/// These raid lists stay null until their responses arrive, and isRunningRaid and isRescueRaid
	/// treat null as having no raids. Each list is sorted by UserRaidId before use, so the
	/// countdown coroutines walk the raids in ascending id order.
	/// </summary>
	private List<RescueRaid> RescueRaidList { get; set; }
	private List<EndRaid> EndRaidList { get; set; }

	/*
	================================================================================
	メニュー状態
	================================================================================
	*/
	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		// From here on, HTTP requests use NowLoading as their loading indicator.
		gv.Instance.HttpRequestLoadingViewer = NowLoading.Instance;
		
		CommonInformation.Instance.setCommonBackNonActive();

		// Every optional block starts hidden and is shown only when its response arrives, so stale
		// content from an earlier visit cannot show.
		informationObj.SetActive(false);
		eventInfoObj.SetActive(false);
		guerrillaObj.SetActive(false);
		raidObj.SetActive(false);

		// Clearing the cached guerrilla and raid data makes setRaidButton treat anything not yet
		// reloaded on this visit as absent.
		GuerrillaChapter = null;
		RunningRaidList = null;
		RescueRaidList = null;
		EndRaidList = null;

		// イベント取得
		RequestHelper.getEventInfoList (this);

		// ギフトボックス購読数
		if (gv.Instance.My.GiftCount > 0) {
			giftBoxBadgeObj.SetActive(true);
			giftBoxBadgeValue.text = gv.Instance.My.GiftCount.ToString();
		} else {
			giftBoxBadgeObj.SetActive(false);
		}

		MenuHelper.visibleCharacter (true);

		// 課金初期化
		Purchase.Instance.initializePurchae( this );
	}

	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		MenuHelper.visibleCharacter(false);

		// メモリ解放のためにGameObjectを削除しておく
		destroyAllChilds(eventInfoListParent);

		base.onLeave(handler);

		// The purchase service is left running only when the next menu is Menu_Shop_Jem; any other
		// destination terminates it, and onEnter initializes it again on return.
		if( MenuController.Instance.NextMenuName != "Menu_Shop_Jem" ) {
			Purchase.Instance.terminate();
		}
	}

	/*
	 ================================================================================
	イベント
	================================================================================
	*/
	public void onGetEventInfoList(List<EventInfo> list)
	{
		// The event response drives the rest of the screen load, so the banners and the
		// information notice are built before any follow-up request is sent.
		createEventInfoList(list);
		
		createInformation ();
		
		// The guerrilla and raid requests are skipped during a forced tutorial or while the
		// tutorial's mission-select flag is set. The config request is sent in every case, because
		// its callback starts the fade-in.
		if (UI_Tutorial.Instance.IsForceTutorial() == false 
		    && gv.Instance.My.Tutorial.IsShowMissionSelect == false) {
			// ゲリラ取得
			RequestHelper.getDailyMissionChapterList (this);
			// 出撃中レイド取得
			RequestHelper.getRunningRaidList (this);
		}
		// 注意喚起表示
		RequestHelper.getConfig (this, ConfigKey_ReadInformationUpdateTime);
	}

	public void onGetEventInfoListFailed()
	{
		Logger.info("onGetEventInfoListFailed");

		// 共通エラーハンドラ.
		MenuHelper.processCommonError(5, delegate(CommonErrorHelper.Type type) {
			// Do.Nothing.
		});
	}

	private void createEventInfoList(List<EventInfo> list)
	{
		// A response can arrive after the menu object has been deactivated; in that case no
		// banners are built.
		if (this.gameObject.activeSelf == false) {
			return;
		}

		// メモリ解放のためにGameObjectを削除しておく
		destroyAllChilds (eventInfoListParent);

		// リストがなければバナー非表示
		if (list == null || list.Count == 0) {
			return;
		}

		// 表示順にソート
		list.Sort((EventInfo lhs, EventInfo rhs) => {
			// The comparison parses each Id as a long, so the banners are ordered by numeric id
			// ascending. For example, ids "12" and "3" sort as 3 and then 12, not in string order.
			return (int)(long.Parse(lhs.Id) - long.Parse(rhs.Id));
		});

		// The banner area is shown only when at least one event exists; the empty case returns
		// above and leaves it hidden, as onEnter set it.
		eventInfoObj.SetActive (true);

		foreach (EventInfo info in list) {
			UI_EventBannerItem.create (this.gameObject, eventInfoListParent, info);
		}

		// スクロールパネルのリセット
		NGUIUtils.resetScroll(scrollView.gameObject, eventInfoListParent);

		// バナースライド設定
		scrollBanner.setInitPageNum (list.Count);
	}

	public void onGetDailyMissionChapterList(List<DailyMissionChapter> list)
	{
		Logger.info("=== onGetDailyMissionChapterList ===");
		
		// ゲリラ開催中ならショートカット表示
		setGuerrillaShortcut (list);
	}

	// 開催中のゲリラがあればショートカット表示
	private void setGuerrillaShortcut(List<DailyMissionChapter> list)
	{
		// A late response or a null list leaves the shortcut hidden.
		if (this.gameObject.activeSelf == false || list == null) {
			return;
		}

		foreach (DailyMissionChapter chapter in list) {
			// Only the first chapter that is both guerrilla and currently in session is used; the
			// return below stops the search and starts a single countdown coroutine.
			if (chapter.IsGuerrilla && chapter.isInSession ()) {
				GuerrillaChapter = chapter;
				// The window is a daily time of day, so it ends today at EndTime.
				GuerrillaEndTime = gv.Instance.Now.DateTimeNow.Date + chapter.EndTime;
				guerrillaObj.SetActive (true);
				StartCoroutine (updateGuerrillaInfo ());
				return;
			}
		}
	}

	public IEnumerator updateGuerrillaInfo()
	{
		// The loop ends once guerrillaObj is inactive in the hierarchy, either because the menu
		// hid it or because this loop hid it when time ran out. yield return 0 waits one frame
		// between updates.
		while (guerrillaObj.activeInHierarchy) {
			TimeSpan diffTime = GuerrillaEndTime - gv.Instance.Now.DateTimeNow;

			if (diffTime.TotalMinutes > 0) {
				// The minutes are floored. For example, 90.7 minutes left shows as 90, and 30
				// seconds left shows as 0 until the difference is no longer positive.
				guerrillaRemainTimeLabel.text = string.Format (Localization.Get ("Label_Menu_Home_Guerrilla_Minutes"), Math.Floor (diffTime.TotalMinutes));
			} else {
				guerrillaObj.SetActive (false);
			}
			yield return 0;
		}
	}

	private void createInformation()
	{
		// A null or empty update time hides the notice; otherwise the stored string is parsed and
		// only its year, month and day go into the localized label.
		if (string.IsNullOrEmpty (gv.Instance.InformationUpdateTime)) {
			informationObj.SetActive (false);
		} else {
			informationObj.SetActive (true);

			DateTime time = DateTime.Parse (gv.Instance.InformationUpdateTime);
			informationLabel.text = string.Format (Localization.Get ("Label_Menu_Home_InformationNew"), time.Year, time.Month, time.Day);
		}
	}

	public void onGetConfig(Config config)
	{
		Logger.info("=== onGetConfig ===");

		// The fade-in runs on every config response, whether or not a saved value exists, so this
		// callback is the last step of the home-screen load.
		startFadeIn ();

		string value = config == null ? null : config.Value;
		if (string.IsNullOrEmpty(value) == false) {
			// When no information update time exists, a fixed early fallback is used, so any saved
			// read time counts as later than it.
			DateTime infoDateTime = string.IsNullOrEmpty(gv.Instance.InformationUpdateTime) ? DateTime.Parse("2000-01-01 00:00:00") : DateTime.Parse(gv.Instance.InformationUpdateTime);

			// 保存された値が確認した日付と一緒かどうか
			DateTime checkDateTime = DateTime.Parse(value);

			// 現在の日付
			DateTime currentDataTime = DateTime.Today;

			// Both times are reduced to yyyyMMdd strings, so the day check ignores the time of
			// day.
			string currentStrFormat = currentDataTime.ToString("yyyyMMdd");
			string checkStrFormat = checkDateTime.ToString("yyyyMMdd");

			// 「日付が違ければ」もしくは、「確認した時間が更新時間よりも前であれば」表示
			if (checkStrFormat != currentStrFormat || checkDateTime < infoDateTime) {
				// The marker shows when the saved read time is from a day other than today, or
				// when it is earlier than the latest information update. It is hidden only when
				// the list was opened today at or after the update time.
				informationReadHideObject.SetActive (true);
			} else {
				informationReadHideObject.SetActive (false);
			}
		} else {
			// With no saved read time, the list has never been opened, so the marker shows.
			informationReadHideObject.SetActive (true);
		}
	}

	// 出撃中レイド取得時の処理.
	public void onGetRunningRaidList(List<RunningRaid> list)
	{
		Logger.info("=== onGetRunningRaidList ===");
		
		if (this.gameObject.activeSelf == false) {
			return;
		}
		
		// The list is stored and sorted in place by UserRaidId parsed as an int;
		// updateRunningLostLimit relies on this order.
		RunningRaidList = list;
		RunningRaidList.Sort((RunningRaid x, RunningRaid y) => {
			return (int.Parse(x.UserRaidId) - int.Parse(y.UserRaidId));
		});
		
		// 出撃中レイド取得 -> 救出レイド取得へ
		RequestHelper.getRescueRaidList (this);
	}
	
	// 救出レイド取得時の処理.
	public void onGetRescueRaidList(List<RescueRaid> list)
	{
		Logger.info("=== onGetRescueRaidList ===");
		
		if (this.gameObject.activeSelf == false) {
			return;
		}
		
		RescueRaidList = list;
		RescueRaidList.Sort((RescueRaid x, RescueRaid y) => {
			return (int.Parse(x.UserRaidId) - int.Parse(y.UserRaidId));
		});
		
		// 救出レイド取得 -> 結果待ちレイド取得へ
		RequestHelper.getEndRaidList (this);
	}

	// 結果待ちレイド取得時の処理.
	public void onGetEndRaidList(List<EndRaid> list)
	{
		Logger.info("=== onGetEndRaidList ===");

		if (this.gameObject.activeSelf == false) {
			return;
		}

		EndRaidList = list;

		// The shared counter is rebuilt from zero on each response, so repeated visits do not add
		// up. It counts ended raids whose reward state is NotReceive.
		gv.Instance.NotRecieveRaidRewardCount = 0;
		foreach (EndRaid raid in list) {
			if (raid.RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive) {
				gv.Instance.NotRecieveRaidRewardCount++;
			}
		}

		setRaidButton ();
	}

	// レイドボタン表示
	private void setRaidButton()
	{
		bool running = isRunningRaid ();
		bool rescue = isRescueRaid ();
		bool encounter = isEncounterRateUp ();
		// The ended-raid label shows when any ended raid has reward state None; raids in the
		// NotReceive state are handled by the next flag instead.
		bool end = EndRaidList != null && EndRaidList.Any (raid => raid.RaidBossRewardState == GameEnum.RaidBossRewardState.None);
		// The unreceived-reward label needs both a positive count and a receive deadline that is
		// still in the future.
		bool notRecieve = gv.Instance.NotRecieveRaidRewardCount > 0 && gv.Instance.AddRaidRewardEndDate > gv.Instance.Now.DateTimeNow;

		// The raid button shows when at least one of the five conditions holds. Each label is
		// shown or hidden to match its own flag.
		raidObj.SetActive (running || rescue || encounter || end || notRecieve);
		runningLabelObj.SetActive (running);
		rescueLabelObj.SetActive (rescue);
		endRaidLabelObj.SetActive (end);
		enconterRateUpLabelObj.SetActive (encounter);
		raidNotRecieveLabelObj.SetActive (notRecieve);
		raidCautionObj.SetActive (notRecieve);

		// Each visible label gets its own countdown coroutine. Each coroutine stops itself when
		// its time runs out or its label is hidden.
		if (running) {
			StartCoroutine (updateRunningLostLimit ());
		}
		if (rescue) {
			StartCoroutine (updateRescueLostLimit ());
		}
		if (encounter) {
			StartCoroutine (updateEncounterRateUpLimit ());
		}
		if (notRecieve) {
			StartCoroutine (updateRecieveLimit ());
		}
		// Only the three timed labels animate; the ended-raid and unreceived labels have no tweens
		// here.
		setRaidButtonTween (running, rescue, encounter);
	}

	// レイドボタン貼り付けアニメーション設定: 表示中の項目のアニメーションだけ最初から再生する
	private void setRaidButtonTween(bool running, bool rescue, bool encounter)
	{
		// Parallel lists pair each tween with the flag of the label it belongs to. For example,
		// with two extra running tweens, the running flag appears three times in a row.
		List<TweenScale> tweens = new List<TweenScale> ();
		List<bool> flags = new List<bool> ();
		tweens.Add (runningRaidTween); flags.Add (running);
		tweens.AddRange (runningRaidTweenList); flags.AddRange (Enumerable.Repeat (running, runningRaidTweenList.Count));
		tweens.Add (rescueRaidTween); flags.Add (rescue);
		tweens.AddRange (rescueRaidTweenList); flags.AddRange (Enumerable.Repeat (rescue, rescueRaidTweenList.Count));
		tweens.Add (enconterRateUpTween); flags.Add (encounter);
		tweens.AddRange (enconterRateUpTweenList); flags.AddRange (Enumerable.Repeat (encounter, enconterRateUpTweenList.Count));

		// Every tween is reset to its start, but only tweens whose flag is true are enabled and
		// played forward, so hidden items stay still at their first frame.
		for (int i = 0; i < tweens.Count; i++) {
			tweens[i].ResetToBeginning ();
			tweens[i].enabled = flags[i];
			if (flags[i]) {
				tweens[i].PlayForward ();
			}
		}
	}

	// 出撃中レイドボタン貼り付けアニメーションを行う場合:true
	private bool isRunningRaid()
	{
		if (RunningRaidList == null) {
			return false;
		}

		for (int i = 0; i < RunningRaidList.Count; i++) {
			// A running raid counts while at least one has an escape time later than the current
			// game time.
			if (RunningRaidList [i].EscapeDateTime > gv.Instance.Now.DateTimeNow) {
				return true;
			}
		}

		return false;
	}

	// 救出レイドボタン貼り付けアニメーションを行う場合:true
	private bool isRescueRaid()
	{
		if (RescueRaidList == null) {
			return false;
		}
		
		for (int i = 0; i < RescueRaidList.Count; i++) {
			if (RescueRaidList [i].EscapeDateTime > gv.Instance.Now.DateTimeNow) {
				return true;
			}
		}
		
		return false;
	}

	// エンカウントアップボタン貼り付けアニメーションを行う場合:true
	private bool isEncounterRateUp()
	{
		// Both ends of the encounter-rate-up window are inclusive.
		if (gv.Instance.RaidEnconterRateUpStartDate <= gv.Instance.Now.DateTimeNow && gv.Instance.Now.DateTimeNow <= gv.Instance.RaidEnconterRateUpEndDate) {
			return true;
		} else {
			return false;
		}
	}

	// レイドラスト時間更新
	public IEnumerator updateRunningLostLimit()
	{
		// The raids are walked in the sorted order. Each raid's countdown shows until its escape
		// time passes, and the loop then moves to the next raid. If the label is hidden, every
		// remaining raid is skipped at once.
		for (int i = 0; i < RunningRaidList.Count; i++) {
			while( runningLabelObj.activeSelf ) {
				TimeSpan diffTime = RunningRaidList[i].EscapeDateTime - gv.Instance.Now.DateTimeNow;
				
				if( diffTime.TotalMinutes > 0 ) {
					// Hours are floored from TotalHours, so days are folded into the hour count.
					// For example, 1 day, 2 h, 5 m and 9 s left shows as 26, 5 and 9.
					runningRaidLostLimitLabel.text = string.Format( Localization.Get("Label_Menu_Home_RaidButton_LostLimit"), Math.Floor(diffTime.TotalHours), diffTime.Minutes, diffTime.Seconds);
				} else {
					break;
				}
				yield return 0;
			}
		}

		// After the last raid expires, the running label is hidden and the animations are replayed
		// with running false. The rescue and encounter flags are evaluated again at this moment.
		runningLabelObj.SetActive( false );
		setRaidButtonTween (false, isRescueRaid (), isEncounterRateUp ());
	}
	
	// 救出ラスト時間更新
	public IEnumerator updateRescueLostLimit()
	{
		// Works like updateRunningLostLimit over the rescue list, which onGetRescueRaidList sorted
		// by UserRaidId.
		for (int i = 0; i < RescueRaidList.Count; i++) {
			while( rescueLabelObj.activeSelf ) {
				TimeSpan diffTime = RescueRaidList[i].EscapeDateTime - gv.Instance.Now.DateTimeNow;
				
				if( diffTime.TotalMinutes > 0 ) {
					rescueRaidLostLimitLabel.text = string.Format( Localization.Get("Label_Menu_Home_RaidButton_LostLimit"), Math.Floor(diffTime.TotalHours), diffTime.Minutes, diffTime.Seconds);
				} else {
					break;
				}
				yield return 0;
			}
		}

		rescueLabelObj.SetActive( false );
		setRaidButtonTween (isRunningRaid (), false, isEncounterRateUp ());
	}
	
	// エンカウントアップラスト時間更新
	public IEnumerator updateEncounterRateUpLimit()
	{
		// A single countdown to the global encounter-rate-up end date, using the same hours,
		// minutes and seconds format as the raid timers.
		while( enconterRateUpLabelObj.activeSelf ) {
			TimeSpan diffTime = gv.Instance.RaidEnconterRateUpEndDate - gv.Instance.Now.DateTimeNow;
			
			if( diffTime.TotalMinutes > 0 ) {
				enconterRateUpLimitLabel.text = string.Format( Localization.Get("Label_Menu_Home_RaidButton_EncounterRateUpLimit"), Math.Floor(diffTime.TotalHours), diffTime.Minutes, diffTime.Seconds);
			} else {
				break;
			}
			yield return 0;
		}
		
		// Once the window ends, the label is hidden and only the remaining running and rescue
		// animations play.
		enconterRateUpLabelObj.SetActive( false );
		setRaidButtonTween (isRunningRaid (), isRescueRaid (), false);
	}

	// 受取期限ラスト時間更新
	public IEnumerator updateRecieveLimit()
	{
		// Counts down to the reward receive deadline. When it passes or the label is hidden, this
		// label and the whole raid button are hidden, whatever the other labels show.
		while( raidNotRecieveLabelObj.activeSelf ) {

			// 受取期限
			TimeSpan diffTime = gv.Instance.AddRaidRewardEndDate - gv.Instance.Now.DateTimeNow;
			
			if( diffTime.TotalMinutes > 0 ) {
				raidRecieveLimitLabel.text = string.Format( Localization.Get("Label_Menu_Home_RaidButton_RecieveLimit"), Math.Floor(diffTime.TotalHours), diffTime.Minutes, diffTime.Seconds);
			} else {
				break;
			}
			yield return 0;
		}

		// 受取期限ラベル非表示
		raidNotRecieveLabelObj.SetActive (false);
		
		// レイドボタン非表示
		raidObj.SetActive (false);
	}
	
	/*
	 ================================================================================
	 メニュー操作
	 ================================================================================
	*/

	// ギフトボックス押下.
	public void onClick_GiftBox()
	{
		Logger.info("Click => GiftBox");
		
		MenuController.Instance.select("Menu_Home_GiftBox", true);
	}

	// インフォメーションリスト押下.
	public void onClick_InformationList()
	{
		Logger.info("Click => InformationList");
		
		// The timestamp is written in a format that DateTime.Parse reads back in onGetConfig. It
		// is saved before the menu changes, and onSetConfig ignores the result.
		string currentTime = DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss");

		// 日付を保存する
		RequestHelper.setConfig(this, ConfigKey_ReadInformationUpdateTime, currentTime);

		MenuController.Instance.select("Menu_Home_InformationList", true);
	}

	public void onSetConfig()
	{
		// Do.Nothing.
	}
	
	public void onClick_EventBanner()
	{
		Logger.info("Click => EventBanner");
		
		// 詳細画面へ
		MenuController.Instance.select( "Menu_Home_EventDetail", true );
	}
	
	public void onClick_EventBannerItem(EventInfo eventInfo)
	{
		// 共通プロパティ設定.
		gv.Instance.EventInfoData = eventInfo;
		gv.Instance.EventCurrentIndex = 0;
		
		// BGM設定.
		gv.Instance.BgmId = eventInfo.BgmId;
		
		// Four menu types have fixed destinations: the web type opens the event URL in the system
		// browser, and the other three open fixed menus. Every other type gets its menu name from
		// MenuHelper.
		switch (eventInfo.EventMenuType) {
		case GameEnum.EventMenuType.Campaign_Web:
			// Web表示.
			Application.OpenURL (eventInfo.Url);
			break;

		case GameEnum.EventMenuType.Campaign_Invite:
			// プロモコード
			MenuController.Instance.select( "Menu_Others_InviteCode", true );
			break;

		case GameEnum.EventMenuType.Campaign_MakoCompose:
			// マコ合成 -> マコ生成
			MenuController.Instance.select( "Menu_Custom_MakoCompose_Campaign", true );
			break;

		case GameEnum.EventMenuType.Campaign_CollaborationTicket:
			// 楽曲コインお知らせメニュー
			MenuController.Instance.select( "Menu_Home_CollaborationTicket", true );
			break;

		default:
			// 該当イベントメニュー.
			MenuController.Instance.select( MenuHelper.getEventDetailMenuName(eventInfo.EventMenuType), true );
			break;
		}
	}

	public void onClick_GuerrillaShortcut()
	{
		Logger.info("Click => GuerrillaShortcut");

		// The global menu status is reset first, and the daily category and the guerrilla chapter
		// found in setGuerrillaShortcut are then stored for the mission menu to open.
		GlobalMenuController.Instance.resetStatus ();
		
		gv.Instance.SelectMissionCategory = GameEnum.MissionCategory.Dayly;
		gv.Instance.SelectDailyMissionChapterData = GuerrillaChapter;
	
		MenuController.Instance.select("Menu_Mission", true);
	}

	public void onClick_Raid()
	{
		Logger.info("Click => Raid");

		MenuController.Instance.select("Menu_Mission_RaidHistory", true);
	}

	public void execTutorialEnd()
	{
	}

	//-------------------------------------------------------------
	// 課金処理
	//-------------------------------------------------------------
	public void onGetShopItem(ShopItem result, string receipt, string purchaseInfo, string signature)
	{
		// Reached from onPurchaseStoreSuccess or queryInventorySucceeded after the server resolves
		// the product id to a shop item.
		Logger.info("============onGetShopItem===========\n"
		            								+ "result.Id -> " + result.Id + "\n"
		            								+ "receipt -> " + receipt + "\n"
		            								+ "purchaseInfo -> " + purchaseInfo + "\n"
		            								+ "signature -> " + signature);
		string message = string.Empty;
		
		// Promotion-code products get their own message; all other products get the
		// incomplete-purchase message.
		if( gv.Instance.isPromotionCodeProduct( result.ProductKey ) ) {
			message = Localization.Get("Label_Menu_Shop_Get_Promotion_Code_Item");
		} else {
			message = Localization.Get("Label_Menu_Shop_Buy_IncompleteJem");
		}

		// The purchase data is stored so that a Retry in onStartBridgeTransactionFailed can send
		// the same request again.
		this.ShopItem = result;
		this.Receipt = receipt;
		this.PurchaseInfo = purchaseInfo;
		this.Signature = signature;
		
		MessageBox.Instance.open( string.Empty, message, MessageBox.Kind.Ok, delegate(MessageBox.Selected selected)
		{
			// Whatever button is pressed, the loading view is shown and the bridge transaction
			// starts with the arguments captured by this closure.
			NowLoading.Instance.show();

			RequestHelper.startBridgeTransaction(this,
			                                     			result,
			                                     			receipt,
			                                     			purchaseInfo,
			                                     			signature);
		}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Confirm_Menu_Shop_Buy_IncompleteJem_Yes", "Label_Menu_Cancel", false );
	}

	public void onPurchaseFailed()
	{
		// The loading view is hidden before the message opens; the message callback does nothing,
		// so the user stays on the home menu.
		NowLoading.Instance.hide();

		Logger.info( "===call onPurchaseFailed===" );
		MessageBox.Instance.open( string.Empty, Localization.Get("Label_Menu_Shop_Buy_FailureJem"), MessageBox.Kind.Ok, delegate(MessageBox.Selected selected)
		{
			// ストアが起動しない事くらいしか発生し得ないので何も処理しない
		}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
	}

	public void onPurchaseCancel()
	{
		NowLoading.Instance.hide();

		Logger.info( "===call onPurchaseCancel===" );
		MessageBox.Instance.open( string.Empty, Localization.Get("Label_Menu_Shop_Buy_Cancel"), MessageBox.Kind.Ok, delegate(MessageBox.Selected selected)
		{
			// 課金を中断しただけなので何も処理しない
		}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
	}

	public void onPurchaseStoreSuccess( string productId, string receipt, string purchaseInfo, string signature )
	{
		Logger.info( string.Format( "===call onPurchaseStoreSuccess===\n"
		                           + "productId -> {0}\n"
		                           + "receipt -> {1}\n"
		                           + "purchaseInfo -> {2}\n"
		                           + "signature -> {3}\n",
		                           productId,
		                           receipt,
		                           purchaseInfo,
		                           signature ) );

		// A store success is not final yet: the product id is resolved to a shop item first, and
		// onGetShopItem then starts the bridge transaction.
		RequestHelper.getShopItem( this, productId, receipt, purchaseInfo, signature );
	}
	
	public void onInitializeSuccess()
	{
		Logger.info( "===call onInitializeSuccess===" );

		// 成功は特に何もしない
	}
	
	public void onInitializeSuccess_NoCosumedPurchaseExisted()
	{
		Logger.info( "===call onInitializeSuccess_NoCosumedPurchaseExisted===" );//消費していない課金は存在していなかった（購入成功直後に多重起動した場合など可能性がある）
	}

	public void onInitializeFailed_NoConsumedPurchaseExecute(string errorMessage)
	{
		// When processing of an unconsumed purchase fails during initialization, the loading view
		// is hidden and the generic cannot-buy message is shown.
		NowLoading.Instance.hide();

		Logger.info( "===call onInitializeFailed_NoConsumedPurchaseExecute=== errorMessage -> " + errorMessage );

		showPurchaseFailed();
	}

	public void onCheckProductListSuccess()
	{
		Logger.info( "===call onCheckProductListSuccess===" );
	}
	
	public void onCheckProductListFailed(string error)
	{
		Logger.info( "===call onCheckProductListFailed=== errorMessage -> " + error );
	}
	
	public void queryInventorySucceeded(string purchaseInfo, string signature)
	{
		Logger.info( "===call queryInventorySucceeded===" );

		// purchaseInfo is parsed as JSON and its productId entry identifies the item. An empty
		// receipt is passed, and the non-empty purchaseInfo is what later sends
		// onStartBridgeTransaction down the finish path.
		Dictionary<string, object> dic = Json.Deserialize(purchaseInfo) as Dictionary<string, object>;
		string productId = dic["productId"].ToString();
		RequestHelper.getShopItem( this, productId, string.Empty, purchaseInfo, signature );
	}
	
	public void queryInventorySucceededNothing()
	{
		Logger.info( "===call queryInventorySucceededNothing===" );
	}

	public void onStartBridgeTransaction(StartBridgeTransactionResponse response, ShopItem shopItem, string receipt, string purchaseInfo, string signature)
	{
		Logger.info( "===call onStartBridgeTransaction===" );
		Logger.info( "receipt -> " + receipt );
		Logger.info( "purchaseInfo -> " + purchaseInfo );
		Logger.info( "signature -> " + signature );
		Logger.info( "shopItem.ProductKey -> " + shopItem.ProductKey );
		Logger.info( "shopItem.ProductKey->" + shopItem.ProductKey );

		// The transaction id is kept in a field because finishBridgeTransaction and its retry both
		// need it.
		bridgeTransId = response.BridgeTransId;

		this.ShopItem = shopItem;
		this.Receipt = receipt;
		this.PurchaseInfo = purchaseInfo;
		this.Signature = signature;

		// A receipt or purchaseInfo that is not empty means the store purchase already exists, so
		// the transaction is finished at once. When both are empty, a developer payload is
		// requested, and onGetDeveloperPayload then starts the store purchase.
		if( receipt != string.Empty || purchaseInfo != string.Empty ) {
			Logger.info("onStartBridgeTransaction -> finishBridgeTransaction");

			RequestHelper.finishBridgeTransaction( this, 
			                                       bridgeTransId, 
			                                       shopItem.Id, 
			                                       receipt,
			                                       purchaseInfo, 
			                                       signature);
		} else {
			RequestHelper.getDeveloperPayload( this, shopItem.ProductKey );
		}
	}

	// ブリッジトランザクション開始失敗時の処理
	public void onStartBridgeTransactionFailed( int errorCode)
	{
		Logger.info( "===call onStartBridgeTransactionFailed===" );
		NowLoading.Instance.hide();

		// The three listed codes each show a fixed localized error with no callback. Any other
		// code goes to the common handler, which can return to the title screen, retry, or show
		// the cannot-buy message.
		switch (errorCode) {
		case 222:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Purchase_Over_Age"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;

		case 100:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Purchase_Failed"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;
				
		case 237:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Over_Gem_Limit"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;
				
		default:
			// 共通エラーハンドラ.
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
				if (type == CommonErrorHelper.Type.Title) {
					// タイトルへ.
					MenuHelper.changeSceneTitle();
				} else if (type == CommonErrorHelper.Type.Retry) {
					// リトライ.
					RequestHelper.startBridgeTransaction( this,
					                                     		this.ShopItem,
					                                     		this.Receipt,
					                                     		this.PurchaseInfo,
					                                     		this.Signature );
				} else {
					showPurchaseFailed();
				}
			});
			break;
		}
	}

	// ブリッジトランザクション終了時の処理
	public void onFinishBridgeTransaction(FinishBridgeTransactionResponse response)
	{
		Logger.info( "===call onFinishBridgeTransaction===" );

		// The response is kept for showCompleteMessage, and the stored purchase data is cleared
		// because the transaction has finished on the server.
		BrigeResponse = response;
		this.ShopItem = null;
		this.Receipt = string.Empty;
		this.PurchaseInfo = string.Empty;
		this.Signature = string.Empty;
		
		// The store purchase for the returned product id is completed next; the result message
		// appears from onConsumePurchaseSucceeded.
		Purchase.Instance.complete( response.PrductId );
	}
	
	private void showCompleteMessage()
	{
		string message = string.Empty;
		
		// Reads the response saved in onFinishBridgeTransaction. Promotion-code products report
		// whether the code was already used; other products show the localized item name and the
		// count.
		if( gv.Instance.isPromotionCodeProduct(BrigeResponse.PrductId) ) {
			if( BrigeResponse.IsUsed ) {
				message = Localization.Get("Label_Menu_Shop_Jem_Promotion_Code_Already_Used");
			} else {
				message = Localization.Get("Label_Menu_Shop_Jem_Promotion_Code_Item_Get_Result");
			}
		} else {
			message = string.Format(Localization.Get("Label_Menu_Shop_Jem_Buy_Result"), Localization.Get(BrigeResponse.Name), BrigeResponse.Count);
		}
		
		// 購入完了処理
		MessageBox.Instance.open( string.Empty, message, MessageBox.Kind.Ok, delegate(MessageBox.Selected selected)
		{
			// 課金初期化
			Purchase.Instance.initializePurchae( this );
		}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
	}
	
	public void onConsumePurchaseSucceeded()
	{
		NowLoading.Instance.hide();

		// The completion message follows only a successful consume; a failed consume shows the
		// cannot-buy message instead.
		showCompleteMessage();
	}

	public void onConsumePurchaseFailed()
	{
		NowLoading.Instance.hide();

		showPurchaseFailed();
	}

	private void showPurchaseFailed()
	{
		MessageBox.Instance.open( "Failed", Localization.Get("Label_Menu_Shop_CanNotBuy_Jem"), MessageBox.Kind.Ok, delegate(MessageBox.Selected selected)
		{
			// ストアが起動しない事くらいしか発生し得ないので何も処理しない
		}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
	}

	public void onFinishBridgeTransactionFailed(int errorCode)
	{
		Logger.info( "===call onFinishBridgeTransactionFailed===" );
		NowLoading.Instance.hide();

		// The six listed codes each show a fixed localized error and close with no further action.
		// Any other code goes to the common handler.
		switch (errorCode) {
		case 38:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Money_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;
				
		case 88:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Device_Info_Not_Exists"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;

		case 41:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Shop_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;

		case 4:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Invalid_Params"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;

		case 98:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Invalid_Receipt"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;
			
		case 100:
			MessageBox.Instance.open( "Failed", Localization.Get("Error_Purchase_Failed"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;
			
		default:
			// 共通エラーハンドラ.
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
				if (type == CommonErrorHelper.Type.Title) {
					// タイトルへ.
					MenuHelper.changeSceneTitle();
				} else if (type == CommonErrorHelper.Type.Retry) {
					// リトライ.
					RequestHelper.finishBridgeTransaction( this, 
					                                      		bridgeTransId, 
					                                      		ShopItem.Id, 
					                                      		this.Receipt,
					                                      		this.PurchaseInfo, 
					                                      		this.Signature);
				} else {
					showPurchaseFailed();
				}
			});
			break;
		}
	}

	// 開発者ペイロード成功
	public void onGetDeveloperPayload(GetDeveloperPayloadResponse response)
	{
		Logger.info( "===call onSuccess onGetDeveloperPayload===" );

		// The product id and the developer payload from the server are passed to the store to
		// start the actual purchase, whose result comes back through onPurchaseStoreSuccess,
		// onPurchaseFailed or onPurchaseCancel.
		Purchase.Instance.purchase( response.ProductId, response.DeveloperPayload );
	}
	
	// 開発者ペイロード失敗
	public void onGetDeveloperPayloadFailed(int errorCode)
	{
		Logger.error( "===call onFailed onGetDeveloperPayloadFailed===" );
		
		// Code 77 shows the purchase-failure message. For any other code, the common handler acts
		// only on a title result; the other results do nothing here.
		switch (errorCode) {
		case 77:
			MessageBox.Instance.open( Localization.Get("Error_Message"), Localization.Get("Label_Menu_Shop_Buy_FailureJem"), MessageBox.Kind.Ok, delegate(MessageBox.Selected selected)
			{
				// ストアが起動しない事くらいしか発生し得ないので何も処理しない
			}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false );
			break;
		default:
			// 共通エラーハンドラ.
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
				if (type == CommonErrorHelper.Type.Title) {
					// タイトルへ.
					MenuHelper.changeSceneTitle();
				}
			});
			break;
		}
	}
}
