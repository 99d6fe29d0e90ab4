/*
 * Shows the event ranking list, with a pulldown for the range (top, reward start ranks or around
 * the player), a date pulldown for daily rankings and left/right buttons that cycle the ranking
 * type. onEnter resets to the total ranking around the player, builds the date popup and header,
 * then requests the list; onGetRanking receives it. The response becomes one row per entry. Rows
 * near the top, the last row and a window around the player are real items, the rest placeholders,
 * and the view scrolls to centre the player. Update then swaps the remaining placeholders for real
 * items, one step per frame.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Mission_RankingEventRankingList : MenuContents, GetRankingListener.IEventListener {

	[SerializeField]
	private GameObject eventItemParent;

	[SerializeField]
	private GameObject scrollView;

	[SerializeField]
	private GameObject listParent;

	[SerializeField]
	private GameObject[] category;

	[SerializeField]
	private GameObject[] categoryChangeButton;

	[SerializeField]
	private UILabel dailyRankingDayValue;

	[SerializeField]
	private UILabel firstHalfRankingDayValue;

	[SerializeField]
	private UIPopupList[] pullDownLists;

	[SerializeField]
	private UILabel[] pullDownLabels;

	[SerializeField]
	private GameObject[] popupWindows;

	[SerializeField]
	private GameObject[] popupScrollViews;

	[SerializeField]
	private GameObject[] popupListParents;

	[SerializeField]
	private AudioClip audioClipPullDownListItem;

    [SerializeField]
    private int initializeListCount = 5;	// 初回作成件数

	[SerializeField]
	private float listScrollEndOffsetPosition = 5.0f;	// スクロールの終端位置

	/// <summary>
	/// Entries of the last response in display order; createList holds one object per entry at the
	/// same index, either a real row or a placeholder.
	/// </summary>
	private List<GetRankingResponse.Ranking> RankingList;
	private List<GameObject> createList;
	/// <summary>
	/// Both indexes start at initializeListCount; Update advances them in turn, removing a
	/// placeholder on one frame and building its real row on the next.
	/// </summary>
	private int listDeleteIndex;
	private int listCreateIndex;
	/// <summary>
	/// Local position of the last placeholder removed, given to the real row that takes its slot.
	/// </summary>
	private Vector3 createPosition;
	/// <summary>
	/// The player's index within RankingList as sent by the server; isMySelf measures its window
	/// around this value.
	/// </summary>
	private long MyRankingIndex;
	/// <summary>
	/// Whole rows that fit in the scroll panel, set in onGetRanking and used as the half-width of
	/// the player's window.
	/// </summary>
	private int InPanelCount;

    private enum PullDownType {
		Ranking,
		Daily,
	}

	private EventInfo SelectedEventInfo {
		get;
		set;
	}

    private List<EventMission> EventMissionList {
        get;
        set;
    }

    private bool ListUpdating {
        get;
        set;
    }

	private GameEnum.RankingType RankingType {
		get;
		set;
	}

	private GameEnum.RankingRangeType RankingRangeType {
		get;
		set;
	}

	private int Group {
		get;
		set;
	}

	private int StartRank {
		get;
		set;
	}

	private DateTime DailyDate {
		get;
		set;
	}

	public override void onEnter(CompleteEventHandler handler) {
		base.onEnter(handler);

		// Removes the header item of a previous visit before a new one is created.
		destroyAllChilds (eventItemParent);

		// UI_EventItemの作成
		this.SelectedEventInfo = UniqueComponent<gv>.Instance.EventInfoData;
		UI_EventItem.create(gameObject, eventItemParent,this.SelectedEventInfo, true);

		// Each visit starts on the total ranking around the player, with today as the daily date.
		this.RankingType = GameEnum.RankingType.Total;
		this.RankingRangeType = GameEnum.RankingRangeType.MySelf;
		this.Group = 0;
		this.StartRank = 0;
		this.DailyDate = UniqueComponent<gv>.Instance.Now.DateTimeNow;

		// Builds the date popup and header first; the list itself arrives later in onGetRanking.
		setInitialize ();
		setHeader ();
		getRanking();

	}

	public override void onLeave(CompleteEventHandler handler) {

		destroyAllChilds (eventItemParent);
		destroyAllChilds (listParent);
		destroyAllChilds (popupListParents [0]);
		destroyAllChilds (popupListParents [1]);
		// Nulling both lists makes Update stop touching rows that were just destroyed.
		this.RankingList = null;
		this.createList = null;

		base.onLeave (handler);
	}

	/// <summary>
	/// Runs only while both lists exist and rows before the last remain; the last row is real from
	/// the start, so it is never replaced.
	/// </summary>
	void Update () {

		// 表示中のランキングリストを監視
		if (this.RankingList != null && this.createList != null
		    && this.listCreateIndex < this.RankingList.Count - 1) {
			
			// Equal indexes mean the slot still holds a placeholder. With initializeListCount 5,
			// frame one removes placeholder 5, frame two builds real row 5, frame three removes
			// placeholder 6, and so on.
			if(this.listDeleteIndex == this.listCreateIndex) {
				// Rows in the player's window were built real in onGetRanking, so both steps skip
				// them and only the indexes advance.
				if(!isMySelf(this.listDeleteIndex)) {
					this.createPosition = this.createList[this.listDeleteIndex].transform.localPosition;
					DelayedDestroy.destroy(this.createList[this.listDeleteIndex],0);
				}
				this.listDeleteIndex++;
			} else {
				if(!isMySelf(this.listCreateIndex)) {
					GameObject item = UI_RankingEventRankingItem.create(gameObject, this.listParent, this.RankingList[this.listCreateIndex], false);
					this.createList[this.listCreateIndex] = item;
					item.transform.localPosition = this.createPosition;
				}
				this.listCreateIndex++;
			}
		}

	}

	// ランキングリスト取得
	private void getRanking() {
		destroyAllChilds (listParent);
		// A null createList halts Update until the new response rebuilds it.
		this.createList = null;

		// The result comes back through onGetRanking or onGetRankingFailed.
		RequestHelper.getRanking(this,
			this.SelectedEventInfo.Id,
			this.RankingType,
			this.RankingRangeType,
			this.StartRank,
			this.DailyDate
			);
	}

	public void onGetRanking(GetRankingResponse response) {
		// A response that arrives after the screen is hidden is dropped.
		if (!gameObject.activeSelf) {
			return;
		}
		destroyAllChilds (listParent);

		UIGrid _uiGrid = this.listParent.GetComponent<UIGrid>();
		Vector3 _listPosition = this.scrollView.transform.localPosition;
		UIPanel _uiPanel = this.scrollView.GetComponent<UIPanel> ();
		Vector2 _offset = _uiPanel.clipOffset;

		// With panel height 600 and cell height 100, InPanelCount is 6 and halfPanelCount is (500
		// × 0.5) / 100 = 2.5, truncated to 2.
		this.InPanelCount = (int)(_uiPanel.height / _uiGrid.cellHeight);
		int halfPanelCount = (int)(((_uiPanel.height - _uiGrid.cellHeight) * 0.5f) / _uiGrid.cellHeight);

		this.MyRankingIndex = response.MyRankingIndex;
		this.RankingList = response.RankingList;
		// Rows below initializeListCount are real from the start, so Update resumes from that
		// index.
		this.listCreateIndex = this.initializeListCount;
		this.listDeleteIndex = this.initializeListCount;
		this.createList = new List<GameObject>();

		for (int i=0; i < RankingList.Count; i++) {
			// Real rows are the first initializeListCount, the last, and the player's window;
			// every other entry gets a placeholder named after its rank, holding its slot in the
			// grid.
			if(i < this.listCreateIndex || i == RankingList.Count - 1 || isMySelf(i)) {
				createList.Add(UI_RankingEventRankingItem.create(gameObject, listParent, RankingList[i], true));
			} else {
				createList.Add(UI_DummyItem.create(gameObject, listParent, "DummyItem - Rank_" + RankingList[i].Rank.ToString()));
			}
		}

		// Only the view around the player scrolls to the player, and only when the list is longer
		// than the panel; other cases reset the scroll.
		if (this.RankingRangeType == GameEnum.RankingRangeType.MySelf) {

			if(this.InPanelCount < RankingList.Count) {

				// The grid is laid out first so the rows sit in place before the scroll is set.
				_uiGrid.Reposition();

				// With halfPanelCount 2, an index of 0 to 2 stays at the top; an index before
				// Count − InPanelCount + 2 is centred; later indexes scroll to the end.
				if(response.MyRankingIndex <= halfPanelCount) {
					UnityLibs.NGUIUtils.resetScroll(this.scrollView, this.listParent);
				} else if(RankingList.Count - this.InPanelCount + halfPanelCount > response.MyRankingIndex) {
					// Centres the player's row: with cell 100, panel 600 and index 10, y = 1000 −
					// 300 + 50 = 750.
					_listPosition.y = (this.listParent.GetComponent<UIGrid>().cellHeight * response.MyRankingIndex) - (_uiPanel.height * 0.5f) + (this.listParent.GetComponent<UIGrid>().cellHeight * 0.5f);
					_offset.y = -_listPosition.y;
				} else {
					// Scrolls to the end: with cell 100, panel 600, offset 5 and 20 entries, y =
					// 100 − 600 − 5 + 1900 = 1395.
					_listPosition.y = (this.listParent.GetComponent<UIGrid>().cellHeight - _uiPanel.height - this.listScrollEndOffsetPosition) + (this.RankingList.Count - 1) * this.listParent.GetComponent<UIGrid>().cellHeight;
					_offset.y = -_listPosition.y;
				}

				this.scrollView.transform.localPosition = _listPosition;
				// The clip offset is set to the negated position so the clipped area moves with
				// the panel.
				_uiPanel.clipOffset = _offset;

			} else {
				UnityLibs.NGUIUtils.resetScroll(this.scrollView, this.listParent);
			} 
		} else {
			UnityLibs.NGUIUtils.resetScroll(this.scrollView, this.listParent);
		}
		startFadeIn ();
	}


	/// <summary>
	/// True only in the view around the player. With MyRankingIndex 50 and InPanelCount 6, indexes
	/// 44 to 56 match.
	/// </summary>
	private bool isMySelf(int index) {

		if (this.RankingRangeType == GameEnum.RankingRangeType.MySelf
		    && this.MyRankingIndex - this.InPanelCount <= index
		    && index <= this.MyRankingIndex + this.InPanelCount) {
			return true;
		}
		return false;
	}

	public void onGetRankingFailed(int errorCode) {
		Logger.error ("===call onGetRankingFailed===");

		// Error 122 shows the ranking-not-found message; any other code goes to the common error
		// handler.
		switch(errorCode) {
			// ランキング情報が作成されていない場合
		case 122:
			UniqueComponent<MessageBox>.Instance.open(
				"Failed",
				Localization.Get("Error_Event_Ranking_Not_Found"),
				MessageBox.Kind.Ok,
				null,
				MessageBox.Selected.No,
				"Label_MessageBox_Ok",
				"Label_MessageBox_Yes",
				"Label_MessageBox_No"
				);
			break;
		default:
			// Title goes back to the title scene; Retry repeats the request with the same type,
			// range, start rank and date.
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type) {
				if(type == CommonErrorHelper.Type.Title) {	
					MenuHelper.changeSceneTitle();	// タイトルへ遷移
				} else if(type == CommonErrorHelper.Type.Retry) {
					getRanking();
				}
			});
			break;
		}
	}

	// プルダウン（日付）の項目作成
	private void setInitialize() {
		this.popupWindows [1].SetActive (true);
		destroyAllChilds (this.popupListParents [1]);

		// Starts at the earlier of the event end and now, and steps back one day while the date is
		// not before the event start, so the newest day comes first.
		for(DateTime d = this.SelectedEventInfo.EndDate > UniqueComponent<gv>.Instance.Now.DateTimeNow ? UniqueComponent<gv>.Instance.Now.DateTimeNow : this.SelectedEventInfo.EndDate; d >= this.SelectedEventInfo.StartDate; d = d.AddDays(-1)) {
			DateTime date = d;

			// Each date item calls onClick_RankingSelectDailyDate with its own date.
			UI_RankingEventSelectItem.create(gameObject, popupListParents[1], "onClick_RankingSelectDailyDate", -1, false, date);
		}

		// Both popups start hidden once the date items exist.
		popupWindows [1].SetActive (false);
		popupWindows [0].SetActive (false);
	}

	// UIヘッダー項目作成
	private void setHeader() {

		pullDownLabels [0].text = Localization.Get ("Label_Menu_RankingEventRankingList_PullDown_MySelf");
		pullDownLabels [1].text = string.Empty;

		// Daily shows today's date; FirstHalf shows the span from event start to first-half end;
		// other types leave the date labels as they were.
		switch (this.RankingType) {
		case GameEnum.RankingType.Daily:
			DateTime day = UniqueComponent<gv>.Instance.Now.DateTimeNow;

			this.dailyRankingDayValue.text = string.Format(Localization.Get("Label_Menu_RankingEventRankingList_Category_DailyDate"), day.Year, day.Month, day.Day);
			pullDownLabels [1].text = string.Format (Localization.Get ("Label_Menu_RankingEventRankingList_PullDown_Daily"), day.Month, day.Day);

			break;
		case GameEnum.RankingType.FirstHalf:
			this.firstHalfRankingDayValue.text = string.Format(
					Localization.Get("Label_Menu_RankingEventRankingList_Category_FirstHalfDate"),
				this.SelectedEventInfo.StartDate.Year,
				this.SelectedEventInfo.StartDate.Month,
				this.SelectedEventInfo.StartDate.Day,
				this.SelectedEventInfo.FirstHalfEndDate.Year,
				this.SelectedEventInfo.FirstHalfEndDate.Month,
				this.SelectedEventInfo.FirstHalfEndDate.Day					
				);
			break;
		default:
			break;
		}

		// Only the category object whose index equals the RankingType value is shown.
		for (int i = 0; i < category.Length; i++) {
			category [i].SetActive (i == (int)this.RankingType);
		}
	}

	// 200件リストの切り替え（未処理）
	public void onChange_PullDownGroup() {
		Logger.info ("Click => onChange_PullDownGloup");


	}

	// ランキング切り替えよう　プルダウンリスト表示
	public void onClick_PullDownRanking() {
		Logger.info ("Click => onClick_PullDownRanking");

		// Does nothing until a ranking list has arrived.
		if (this.RankingList == null) {
			return;
		}

		// The pulldown sound plays only when the list is open.
		if (this.pullDownLists [(int)PullDownType.Ranking].isOpen) {
			Rebirth1.Sys.cSe.PlayOneShot (this.audioClipPullDownListItem);
		}

		this.popupWindows [0].SetActive (true);
		destroyAllChilds (this.popupListParents [0]);

		// The first two entries are rank 1, which selects the top range, and the player's own
		// rank.
		UI_RankingEventSelectItem.create(gameObject, popupListParents[0], "onClick_RankingSelectStartRank", 1, false, default(DateTime));
		UI_RankingEventSelectItem.create(gameObject, popupListParents[0], "onClick_RankingSelectMySelf", -1, true, default(DateTime));

		List<long> startRanking = new List<long>();
		// SecondHalf has no case here, so its popup holds only those two entries.
		switch (RankingType) {
		case GameEnum.RankingType.Total:
			startRanking = UniqueComponent<gv>.Instance.RankingEventData.TotalRankingStartRank;
			break;
		case GameEnum.RankingType.Daily:
			startRanking = UniqueComponent<gv>.Instance.RankingEventData.DailyRankingStartRank;
			break;
		case GameEnum.RankingType.FirstHalf:
			startRanking = UniqueComponent<gv>.Instance.RankingEventData.FirstHalfRankingStartRank;
			break;
		}

		//ランキングリストを作成
        if (null != startRanking)
        {
            foreach (long startRank in startRanking)
            {           
                if (startRank == 1)	// 先頭ランキング項目のみランキング名変更
                    continue; 

                UI_RankingEventSelectItem.create(gameObject, popupListParents[0], "onClick_RankingSelectStartRank", (int)startRank, false, default(DateTime));
            }    
        }

		// Resets the popup scroll after it is rebuilt.
		UnityLibs.NGUIUtils.resetScroll (this.popupScrollViews [0], this.popupListParents [0]);
	}

	// 自分の順位
	public void onClick_RankingSelectMySelf() {
		Logger.info("Click => SelectRankingMySelf");
		this.RankingRangeType = GameEnum.RankingRangeType.MySelf;
		this.popupWindows [0].SetActive (false);

		this.pullDownLabels [0].text = Localization.Get ("Label_Menu_RankingEventRankingList_PullDown_MySelf");

		getRanking ();

	}

	// 上位ランキング
	public void onClick_RankingSelectStartRank(int startRank) {
		Logger.info("Click => SelectRankingStartRank" + startRank.ToString());

		// Start rank 1 selects the top range; any other start rank selects the reward range.
		this.RankingRangeType = startRank == 1 ? GameEnum.RankingRangeType.Top : GameEnum.RankingRangeType.Reward;
		this.StartRank = startRank;
		this.popupWindows [0].SetActive (false);
		this.pullDownLabels [0].text = string.Format (Localization.Get ("Label_Menu_RankingEventRankingList_PullDown_Ranking"), startRank);
		getRanking ();
	}

    // ランキング切り替えよう　プルダウンリスト表示
	public void onClick_PullDownDaily() {
        Logger.info("Click => PullDownDaily");

		if (this.RankingList == null) {
			return;
		}
		// The date pulldown opens only in the daily ranking, and only after a list has arrived.
		if (this.RankingType != GameEnum.RankingType.Daily) {
			return;
		}

		if (this.pullDownLists [(int)PullDownType.Daily].isOpen) {
			Rebirth1.Sys.cSe.PlayOneShot (this.audioClipPullDownListItem);
		}

		this.popupWindows [1].SetActive (true);
		// Shows the date items built in setInitialize; they are not rebuilt here.
		UnityLibs.NGUIUtils.resetScroll (this.popupScrollViews [1], this.popupListParents [1]);
	}

	public void onClick_RankingSelectDailyDate(DateTime dailyDate) {
		Logger.info("Click => RankingSelectDailyDate" + dailyDate);

		this.DailyDate = dailyDate;
		this.popupWindows [1].SetActive (false);
		this.pullDownLabels [1].text = string.Format (
			Localization.Get ("Label_Menu_RankingEventRankingList_PullDown_Daily"), 
			dailyDate.Month, 
			dailyDate.Day
		);
		getRanking ();
	}
	
	public void onClick_ClosePopupWindow() {
		Logger.info("Click => ClosePopupWindow");
		this.popupWindows [0].SetActive (false);
		this.popupWindows [1].SetActive (false);
	}

	public void onClick_Left() {
		Logger.info("Click => onClick_Left");

		// Cycles leftward: Total to FirstHalf, Daily to Total, and FirstHalf or SecondHalf to
		// Daily, or to Total when there are no daily start ranks.
		switch (this.RankingType) {
		case GameEnum.RankingType.Total:
			RankingType = GameEnum.RankingType.FirstHalf;
			break;
		case GameEnum.RankingType.Daily:
			RankingType = GameEnum.RankingType.Total;
			break;
		case GameEnum.RankingType.FirstHalf:
		case GameEnum.RankingType.SecondHalf:
			if(UniqueComponent<gv>.Instance.RankingEventData.DailyRankingStartRank != null) {
				RankingType = GameEnum.RankingType.Daily;
				// Entering Daily always starts from today's date.
				this.DailyDate = UniqueComponent<gv>.Instance.Now.DateTimeNow;
			} else {
				RankingType = GameEnum.RankingType.Total;
			} 
			break;
		}

		// Changing type always returns to the view around the player.
		this.RankingRangeType = GameEnum.RankingRangeType.MySelf;
		setHeader ();
		getRanking ();
	}
	
	public void onClick_Right() {
		Logger.info("Click => onClick_Right");

		// Cycles rightward: Total to Daily, or to FirstHalf without daily start ranks; Daily to
		// FirstHalf; FirstHalf or SecondHalf to Total.
		switch (this.RankingType) {
		case GameEnum.RankingType.Total:
			if(UniqueComponent<gv>.Instance.RankingEventData.DailyRankingStartRank != null) {
				RankingType = GameEnum.RankingType.Daily;
				this.DailyDate = UniqueComponent<gv>.Instance.Now.DateTimeNow;
			} else {
				RankingType = GameEnum.RankingType.FirstHalf;
			} 
			break;
		case GameEnum.RankingType.Daily:
			RankingType = GameEnum.RankingType.FirstHalf;
			break;
		case GameEnum.RankingType.FirstHalf:
		case GameEnum.RankingType.SecondHalf:
			RankingType = GameEnum.RankingType.Total;
			break;
		}
		this.RankingRangeType = GameEnum.RankingRangeType.MySelf;
		setHeader ();
		getRanking ();
	}
}
