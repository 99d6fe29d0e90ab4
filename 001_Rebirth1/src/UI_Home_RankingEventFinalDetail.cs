/*
 * Final-result page of a ranking event, filled synchronously on entry from gv. It clears old event
 * items, then shows the banner, description and event item for gv.EventInfoData. It toggles the
 * reward button by IsReward and shows the player's final rank and points from gv.RankingEventData,
 * along with the time left until the event's EndDate. The buttons go back, open the ranking event
 * reward menu, or store the mission category in gv and open the ranking list.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

//!***********************************************************
//! UI_Home_RankingEventFinalDetail.cs
//!***********************************************************
public partial class UI_Home_RankingEventFinalDetail : MenuContents
{
    //Event
	[SerializeField]
	private GameObject scrollView;

    [SerializeField]
    private GameObject eventItemParent;

    //Scroll Title
    [SerializeField]
    private UISprite banner;

    [SerializeField]
    private UILabel detail;

    [SerializeField]
    private BoxCollider detailCollider;

    [SerializeField]
    private GameObject rewardButton;

    [SerializeField]
    private UILabel rank;

    [SerializeField]
    private UILabel rankingPts;

    [SerializeField]
    private UILabel remaingDay;

    private EventInfo EventInfoData;

    //***********************************************************
    // 説明
    //***********************************************************
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);
        
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        // Removes earlier event items before setData adds a new one, so re-entering the page does
        // not leave duplicates.
        destroyAllChilds(eventItemParent);

        EventInfoData = UniqueComponent<gv>.Instance.EventInfoData;
        setData(EventInfoData);

        startFadeIn();
    }

    //***********************************************************
    // 表示内容の設定: 最終順位・ポイントと、結果発表の残り期間
    //***********************************************************
    private void setData(EventInfo eventInfo)
    {
        MenuHelper.setEventDetail(banner, detail, detailCollider, eventInfo);

        UI_EventItem.create(gameObject, eventItemParent, eventInfo, true);
        rewardButton.SetActive(eventInfo.IsReward);

        rank.text = UniqueComponent<gv>.Instance.RankingEventData.MyRanking.ToString();
        rankingPts.text = UniqueComponent<gv>.Instance.RankingEventData.MyPoint.ToString();
        // The remaining time is measured from the game clock gv.Now.DateTimeNow to
        // eventInfo.EndDate.
        remaingDay.text = MenuHelper.getTimeLimitString(eventInfo.EndDate, UniqueComponent<gv>.Instance.Now.DateTimeNow, string.Empty);

        // The scroll resets on every entry, whichever event is shown.
        NGUIUtils.resetScroll(scrollView);
    }

    //***********************************************************
    // 戻る
    //***********************************************************
    public void onClick_Back ()
    {
		Logger.info("Click => Back Button");
        UniqueComponent<MenuController>.Instance.back();
    }

    //***********************************************************
    // 報酬の確認へ
    //***********************************************************
    public void onClick_RewardConfirm()
    {
        Logger.info("Click => UI_Home_EventDetail RewardConfirm");
        UniqueComponent<MenuController>.Instance.select ("Menu_Mission_RankingEventReward",true);
    }

    //***********************************************************
    // 指定のランキング
    //***********************************************************
    public void onClick_Ranking()
    {
		Logger.info("Click => UI_Home_EventDetail Ranking");
		// The category is stored in gv before the ranking list is selected.
		UniqueComponent<gv>.Instance.SelectMissionCategory = EventInfoData.MissionCategory;
		UniqueComponent<MenuController>.Instance.select("Menu_Mission_RankingEventRankingList", true);
	}
}
