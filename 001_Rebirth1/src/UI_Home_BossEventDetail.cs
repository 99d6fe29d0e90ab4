/*
 * Shows the detail page for the event in gv.EventInfoData. onEnter registers the back handler and
 * clears old event items, then decides whether the scroll should reset before replacing the cached
 * event. It then fills the banner, description, event item and buttons through setData and starts
 * the fade-in. Reopening the same event keeps the scroll position, while a different event resets
 * it. The button handlers go back through MenuController or select a mission menu; the mission
 * handler first stores the event's mission category in gv.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

//!***********************************************************
//! UI_Home_BossEventDetail.cs
//!***********************************************************
public partial class UI_Home_BossEventDetail : MenuContents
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
    private GameObject RewardButton;

    [SerializeField]
    private GameObject MissionButton;

    private EventInfo EventInfoData;

    /// <summary>
    /// Set in onEnter before EventInfoData is replaced, so it compares the previous event with the
    /// new one; it is also true on the first entry, while EventInfoData is still null.
    /// </summary>
    private bool IsResetScroll { get; set; }		// 別のイベントを開いたらスクロールの位置をリセットするか

    //***********************************************************
    // 説明
    //***********************************************************
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);
       
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        // Removes the previous event items before setData creates a new one, so reopening the page
        // does not stack duplicates.
        destroyAllChilds(eventItemParent);

        // Must run before the next line overwrites EventInfoData; after that the Id comparison
        // would always be equal and the scroll would never reset.
        IsResetScroll = (EventInfoData == null || EventInfoData.Id != UniqueComponent<gv>.Instance.EventInfoData.Id);
        EventInfoData = UniqueComponent<gv>.Instance.EventInfoData;

        setData(EventInfoData);

        startFadeIn();
    }

    //***********************************************************
    // 表示内容の設定
    //***********************************************************
    private void setData(EventInfo eventInfo)
    {
        MenuHelper.setEventDetail(banner, detail, detailCollider, eventInfo);

        UI_EventItem.create(gameObject, eventItemParent, eventInfo, true);
        RewardButton.SetActive(eventInfo.IsReward);
        MissionButton.SetActive(true);

        if (IsResetScroll)
        {
            NGUIUtils.resetScroll(scrollView);
        }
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
        UniqueComponent<MenuController>.Instance.select ("Menu_Mission_EventMissionReward",true);
    }

    //***********************************************************
    // クエスト
    //***********************************************************
    public void onClick_Mission()
    {
		Logger.info("Click => UI_Home_EventDetail Mission");
		// The category is stored in gv before the mission list menu is selected.
		UniqueComponent<gv>.Instance.SelectMissionCategory = EventInfoData.MissionCategory;
		UniqueComponent<MenuController>.Instance.select ("Menu_Mission_EventMissionList", true);
	}

	//***********************************************************
	public void OnDestroy()
	{
        if (banner != null)
        {
			banner.atlas = null;
		}
	}
}
