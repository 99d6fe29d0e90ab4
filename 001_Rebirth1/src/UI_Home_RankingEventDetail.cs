/*
 * Ranking event detail page that waits for a server reply before showing. onEnter resets the
 * scroll, clears event items, caches gv.EventInfoData and requests the event's mission list with
 * itself as listener. onGetEventMissionList stores the matching mission in gv. setData then fills
 * the banner, description, buttons, the player's rank and points from gv.RankingEventData, and the
 * next reward still to reach. setQuotaData draws that reward's first item, using an atlas sprite
 * for crystal and gil and a loaded asset icon otherwise.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;
using System.Collections.Generic;

//!***********************************************************
//! UI_Home_RankingEventDetail.cs
//!***********************************************************
public partial class UI_Home_RankingEventDetail : MenuContents, IGetEventMissionListListener
{
    //Event
	[SerializeField]
	private GameObject scrollView;

    [SerializeField]
    private GameObject parent;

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

    [SerializeField]
    private UILabel rank;

    [SerializeField]
    private UILabel rankingPts;

    [SerializeField]
    private UILabel nextRewardPts;

    [SerializeField]
    private GameObject icon;

    [SerializeField]
    private UISprite iconBg;

    [SerializeField]
    private UILabel itemName;

    [SerializeField]
    private UISprite rarity;

    [SerializeField]
    private GameObject rewardParent;

    [SerializeField]
    private UIAtlas menuAtlas;

    private EventInfo EventInfoData;

    private gv.EventQuotaData.Quota QuotaData { get; set; }

    //***********************************************************
    // 説明
    //***********************************************************
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);
        
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        NGUIUtils.resetScroll(scrollView);
        destroyAllChilds(eventItemParent);

        EventInfoData = UniqueComponent<gv>.Instance.EventInfoData;
		// There is no startFadeIn here; the page fades in from onGetEventMissionList once the list
		// arrives.
		RequestHelper.getEventMissionListFromEventId(this, EventInfoData);

    }

	public void onGetEventMissionList(List<EventMission> list)
	{
		// Takes the first mission whose EventId matches the current event. If none matches,
		// gv.SelectedEventMissionData keeps its previous value, and setData runs either way.
		foreach (var v in list)
		{
			if (EventInfoData.Id == v.EventId)
			{
				Rebirth1.Model.EventMission eventMission = v;
				UniqueComponent<gv>.Instance.SelectedEventMissionData = eventMission;
				break;
			}
		}

        setData(EventInfoData);

        startFadeIn();
	}

    public void setQuotaData(gv.EventQuotaData.Quota quota)
    {
        QuotaData = quota;

        // Only the first item of the quota is drawn; setData passes only quotas with at least one
        // item.
        var quotaItem = QuotaData.Items[0];
        Logger.info("Quota Asset: " + quotaItem.ItemAssetBundleName);

        var name = string.Empty;
        long count = quotaItem.ItemCount;

        // Crystal uses the fixed jem sprite and an N-rarity background, but that background name
        // is replaced further down for every item type.
        if (quotaItem.ItemType == GameEnum.Item.Crystal)
        {
            name = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get("Label_Menu_Gift_Jem"), count);
            NGUIUtils.setSprite(iconBg, MenuHelper.getIconBgSpriteName(quotaItem.ItemType, GameEnum.Rarity.N));
            NGUIUtils.setSprite(icon.GetComponent<UISprite>(), menuAtlas, "ic_jem_l");
        }
        else if (quotaItem.ItemType == GameEnum.Item.Gil)
        {
            name = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get("Label_Menu_Gift_Gil"), count);
            NGUIUtils.setSprite(icon.GetComponent<UISprite>(), menuAtlas, "ic_gil_l");
        }
        else
        {
            // Other items take their localized ItemName as the label and load their icon from the
            // item's asset bundle.
            name = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get(quotaItem.ItemName.ToString()), count);
            AssetBundleHelper.Instance.loadIcon(icon.gameObject, MenuHelper.getAssetBundleModel(quotaItem.ItemType, quotaItem.ItemAssetBundleName));
        }

        // Runs for every item type, so this background, built from the item's rarity and icon
        // background, is the one finally shown.
        iconBg.spriteName = MenuHelper.getIconBgSpriteName(quotaItem.ItemType, (GameEnum.Rarity)quotaItem.ItemRarity, quotaItem.ItemIconBackground);

        rarity.spriteName = MenuHelper.getRaritySpriteName((GameEnum.Rarity)quotaItem.ItemRarity);

        itemName.text = name;
    }

    //***********************************************************
    // 表示内容の設定: 順位・ポイントと、次に届く報酬
    //***********************************************************
    private void setData(EventInfo eventInfo)
    {
        MenuHelper.setEventDetail(banner, detail, detailCollider, eventInfo);

        UI_EventItem.create(gameObject, eventItemParent, eventInfo, true);
        RewardButton.SetActive(eventInfo.IsReward);
        MissionButton.SetActive(true);

        long myPoint = UniqueComponent<gv>.Instance.RankingEventData.MyPoint;
        rank.text = UniqueComponent<gv>.Instance.RankingEventData.MyRanking.ToString();
        rankingPts.text = myPoint.ToString();

        // The next reward is the first point quota (event mission or common tier) not yet reached.
        gv.EventQuotaData.Quota next = null;
        // With no EventQuota loaded, next stays null and the reward area is hidden.
        if (UniqueComponent<gv>.Instance.EventQuota != null)
        {
            // EventMission quotas are scanned before EventCommon ones, and the next == null test
            // keeps the first match. A qualifying mission quota therefore wins over a nearer
            // common one, and within a list the first qualifying entry in list order is taken.
            foreach (GameEnum.QuotaType type in new GameEnum.QuotaType[] { GameEnum.QuotaType.EventMission, GameEnum.QuotaType.EventCommon })
            {
                foreach (gv.EventQuotaData.Quota quota in UniqueComponent<gv>.Instance.EventQuota.QuotaData[(int)type])
                {
                    // A quota qualifies when it is not achieved, its count is strictly above the
                    // player's points and it has at least one item. For example, with 1200 points
                    // and quotas of 1000, 1200 and 1500 in that order, 1500 is chosen, because
                    // 1200 is not above 1200.
                    if (next == null && !quota.IsAchieved && quota.QuotaCount > myPoint && quota.Items.Count > 0)
                    {
                        next = quota;
                    }
                }
            }
        }
        rewardParent.SetActive(next != null);
        if (next != null)
        {
            // Points still needed: QuotaCount 1500 with 1200 points shows 300.
            nextRewardPts.text = (next.QuotaCount - myPoint).ToString();
            setQuotaData(next);
        }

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
    // クエスト
    //***********************************************************
	public void onClick_Mission()
	{
		Logger.info("Click => UI_Home_EventDetail Mission");
		UniqueComponent<gv>.Instance.SelectMissionCategory = EventInfoData.MissionCategory;
		UniqueComponent<MenuController>.Instance.select("Menu_Mission_EventMissionList", true);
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
