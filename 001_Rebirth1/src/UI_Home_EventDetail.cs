/*
 * Fills one of two detail windows for the event stored in gv.EventInfoData: window 0 when the
 * event lacks a menu name or label, window 1 when it has both. setData picks the banner source,
 * positions and sizes the description label and its collider, and toggles the web and menu-link
 * buttons. The click handlers then use the cached EventInfoData to open its URL or jump to its
 * named menu, or they select the reward, mission or ranking menus.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

//! Menu_Home_EventDetail
public class UI_Home_EventDetail : MenuContents
{
    [SerializeField]
    private GameObject[] windowObject;

	[SerializeField]
	private GameObject[] scrollView;

    [SerializeField]
    private GameObject[] parent;

    [SerializeField]
    private UISprite[] banner;

    [SerializeField]
    private UILabel[] detail;

    [SerializeField]
    private BoxCollider[] detailCollider;

    [SerializeField]
    private GameObject WebDetailButton;

    [SerializeField]
    private GameObject MenuLinkButton;

    [SerializeField]
    private UILabel MenuLinkLabel;

    [SerializeField]
    private Vector3 DetailLabelPositionNormal = new Vector3(0, -12, 0);

    [SerializeField]
    private Vector3 DetailLabelPositionSfenleRione = new Vector3(0, 148, 0);

    private EventInfo EventInfoData;

    //***********************************************
    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
        EventInfoData = UniqueComponent<gv>.Instance.EventInfoData;
        setData(EventInfoData);
        startFadeIn();
    }

    private void setData(EventInfo eventInfo)
    {
        // Index i selects one entry from the parallel arrays windowObject, scrollView, banner,
        // detail and detailCollider: 0 if MenuName or MenuLabel is null or empty, otherwise 1.
        // Every array therefore needs at least two entries whenever i can be 1.
        int i = (string.IsNullOrEmpty(eventInfo.MenuName) || string.IsNullOrEmpty(eventInfo.MenuLabel)) ? 0 : 1;
        for (int j = 0; j < windowObject.Length; ++j)
        {
            // Only the window at index i stays active; every other entry in windowObject is
            // hidden.
            windowObject[j].SetActive(i == j);
        }

        // Ranking result banner wins only for ranking result events that supply one; otherwise fall
        // back to the campaign banner.
        if (eventInfo.EventMenuType == GameEnum.EventMenuType.EventMission_RankingResult && !string.IsNullOrEmpty(eventInfo.RankingResultCampaignAssetName))
        {
            AssetBundleHelper.Instance.loadSprite(banner[i].gameObject, eventInfo.RankingResultCampaignAssetName);
            detail[i].gameObject.transform.localPosition = DetailLabelPositionNormal;
        }
        else if (!string.IsNullOrEmpty(eventInfo.CampaignAssetName))
        {
            AssetBundleHelper.Instance.loadSprite(banner[i].gameObject, eventInfo.CampaignAssetName);
            detail[i].gameObject.transform.localPosition = DetailLabelPositionNormal;
        }
        else
        {
            // With no banner asset at all the sprite is cleared and the label moves to the
            // alternative preset, (0, 148, 0) by default.
            banner[i].spriteName = string.Empty;
            detail[i].gameObject.transform.localPosition = DetailLabelPositionSfenleRione;
        }
        // Description is converted with ToString and used as the localization key.
        detail[i].text = Localization.Get(eventInfo.Description.ToString());
        // MakePixelPerfect resizes the label to its text, so the localSize read next follows the
        // new description height.
        detail[i].MakePixelPerfect();
        var detailSize = detail[i].localSize;
        Logger.info("detailSize=" + detailSize);

        var size = detailCollider[i].size;
        var center = detailCollider[i].center;
        // Collider is a fixed 880 wide and as tall as the text; centering at half height assumes
        // the label grows down from its top. For example, text 400 high gives size.y 400 and
        // center.y -200.
        size.x = 880;
        size.y = detailSize.y;
        center.y = -detailSize.y * 0.5f;
        detailCollider[i].size = size;
        detailCollider[i].center = center;
        WebDetailButton.SetActive(!string.IsNullOrEmpty(eventInfo.Url));

        // The link button needs both MenuName and MenuLabel, the same condition that selected
        // window 1; the label text is set even when the button stays hidden.
        MenuLinkButton.SetActive(!string.IsNullOrEmpty(eventInfo.MenuName) && !string.IsNullOrEmpty(eventInfo.MenuLabel));
        MenuLinkLabel.text = Localization.Get(eventInfo.MenuLabel);

        // Only the scroll view of the window that is shown is reset.
        NGUIUtils.resetScroll(scrollView[i]);
    }

    //***********************************************
    public void onClick_Back()
    {
		Logger.info("Click => Back Button");
        UniqueComponent<MenuController>.Instance.back();
    }

    //***********************************************
    public void onClick_RewardConfirm()
    {
        Logger.info("Click => UI_Home_EventDetail RewardConfirm");
        UniqueComponent<MenuController>.Instance.select ("Menu_Home_EventDetailReward", true);
    }

    //***********************************************
    public void onClick_Mission()
    {
		Logger.info("Click => UI_Home_EventDetail Mission");
		// The category is stored in gv before Menu_Mission is selected.
		UniqueComponent<gv>.Instance.SelectMissionCategory = EventInfoData.MissionCategory;
		UniqueComponent<MenuController>.Instance.select ("Menu_Mission", true);
	}

	//***********************************************
	public void onClick_Ranking()
	{
		Logger.info("Click => UI_Home_EventDetail Ranking");
        UniqueComponent<MenuController>.Instance.select ("Menu_Home_EventDetailRanking", true);
	}

	//***********************************************
	public void onClick_WebDetailPage()
	{
		Logger.info("Click => UI_Home_EventDetail WebDetailPage");
		UnityEngine.Application.OpenURL(EventInfoData.Url);
	}

	//***********************************************
	public void onClick_MenuLink()
	{
		Logger.info("Click => UI_Home_EventDetail MenuLink");
		UniqueComponent<MenuController>.Instance.select (EventInfoData.MenuName, true);
	}
}
