/*
 * Shows the roulette banners as a paged scroller, keeps the page arrows and the ticket count in
 * step with the page in view, and moves to the ChargeRoulette scene when a roulette is started.
 * Entry waits out any tutorial explanation step, then requests the roulette list. Its callback
 * builds one banner per entry, or sends the player home when there is none. Update watches the
 * banner page each frame and requests the ticket item of a newly shown page, and that request's
 * callback fills the ticket button. The list and chosen page reach the next scene through the
 * shared gv component, which onLeave resets.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Linq;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using Rebirth1.Sys;
using UnityLibs;

public class UI_Roulette : MenuContents, RouletteListener.IEventListener, GetItemListener.IEventListener, IGetRouletteInfoListListener {

	[SerializeField]
	GameObject rouletteInfoObj;
	[SerializeField]
	GameObject rouletteInfoListParent;
	[SerializeField]
	UI_ScrollBanner scrollBanner;
	[SerializeField]
	UIButton normalButton;
	[SerializeField]
	UIButton campaignButton;
	[SerializeField]
	UIButton ticketButton;
	[SerializeField]
	UILabel[] buttonLabel;
	[SerializeField]
	UILabel ticketButtonLabel;
	[SerializeField]
	GameObject leftButton;
	[SerializeField]
	GameObject rightButton;

	/// <summary>
	/// Set by onGetRouletteInfoList and read by Update and onClick_StarRoulette; it stays null
	/// until the first response, which keeps Update from fetching tickets.
	/// </summary>
	List<RouletteInfo> RouletteInfoList { get; set; }
	/// <summary>
	/// Page whose ticket count was last requested; it is reset to -1 whenever a new list arrives.
	/// </summary>
	int SelectedRouletteIndex { get; set; }

	public override void onEnter (MenuContents.CompleteEventHandler handler)
	{
		base.onEnter (handler);

		if ( ! UniqueComponent<UI_Tutorial>.Instance.isExplanationStep() ){
			this.initialize();
		} else {
			StartCoroutine(this.waitExplanationStepFinish());
		}
	}

	/// <summary>
	/// Polls once per frame, so initialization starts on the first frame after the explanation step
	/// ends.
	/// </summary>
	private System.Collections.IEnumerator waitExplanationStepFinish()
	{
		while(UniqueComponent<UI_Tutorial>.Instance.isExplanationStep()) {
			yield return 0;
		}
		this.initialize();
	}

	private void initialize()
	{
		UniqueComponent<CommonInformation>.Instance.setCommonBackNonActive();
		rouletteInfoObj.SetActive(false);
		RequestHelper.getRouletteInfoList(this);
	}

	public override void onLeave (MenuContents.CompleteEventHandler handler)
	{
		UniqueComponent<gv>.Instance.ChargeRouletteInfoList = null;
		UniqueComponent<gv>.Instance.SelectedChargeRouletteIndex = 0;
		base.onLeave(handler);
	}

	public void onGetRouletteInfoList (List<RouletteInfo> list)
	{
		RouletteInfoList = list;
		// -1 matches no page, so the next Update requests the ticket of the page in view, for
		// example page 0 right after load.
		SelectedRouletteIndex = -1;
		if (list != null && list.Count > 0) {
			this.createRouletteInfoList(list);
		} else {
			// For a null or empty list the player is told the roulette is not open and, on OK,
			// sent back to Menu_Home; the fade-in below still runs.
			UniqueComponent<MessageBox>.Instance.ok(string.Empty, Localization.Get("Message_Menu_Roulette_NotOpen")
			                                        , "Label_MessageBox_Ok", (MessageBox.Selected selected) => {
				UniqueComponent<MenuController>.Instance.select("Menu_Home", false);
			}
			, MessageBox.Selected.No);
		}
		this.startFadeIn();
	}

	private void createRouletteInfoList (List<RouletteInfo> list)
	{
		// On an inactive object no banners are built, though the list is already stored.
		if ( ! this.gameObject.activeSelf )
			return;
		
		// Clearing first keeps a second response from stacking new banners on the old ones.
		this.destroyAllChilds(this.rouletteInfoListParent);
		
		if (list == null || list.Count == 0)
			return;
		this.rouletteInfoObj.SetActive(true);
		for (int i = 0; i < list.Count; ++i) {
			UI_RouletteBannerItem.create(this.gameObject, this.rouletteInfoListParent, list[i]);
		}
		
		NGUIUtils.resetScroll(this.rouletteInfoListParent, this.rouletteInfoListParent);
		// The page count equals the entry count, so PageNow indexes RouletteInfoList directly.
		this.scrollBanner.setInitPageNum( list.Count );
	}

	public void onClick_StarRoulette ()
	{
		// The list and current page are handed over through gv; onLeave sets them back to null and
		// 0.
		UniqueComponent<gv>.Instance.ChargeRouletteInfoList = this.RouletteInfoList;
		UniqueComponent<gv>.Instance.SelectedChargeRouletteIndex = this.scrollBanner.PageNow;
		UniqueComponent<NowLoading>.Instance.show();
		UniqueComponent<gv>.Instance.ReturnMenu = "Menu_Roulette";
		cSceneManager.ChangeScene("ChargeRoulette", false);
	}

	public void onRoulette (RouletteResponse response)
	{
		Logger.info("====onRoulette====");
	}

	public void onRouletteFailed (int errorCode)
	{
		Logger.info("====onRouletteFailed====");
	}

	void Update ()
	{
		bool isLeft = true;
		bool isRight = true;
		
		if (this.scrollBanner.PageNow <= 0) {
			// 左ボタンタップ不可
			isLeft = false;
		}
		
		if (this.scrollBanner.PageNow >= this.scrollBanner.PageNum - 1) {
			// 右ボタンタップ不可
			isRight = false;
		}

		// activeSelf == !isLeft is true only when the current state differs, so SetActive runs
		// just on changes. Example: with 3 pages on page 2 the right arrow hides, and with a
		// single page both arrows hide.
		if (this.leftButton.activeSelf == !isLeft) {
			this.leftButton.SetActive(isLeft);
		}

		if (this.rightButton.activeSelf == !isRight) {
			this.rightButton.SetActive(isRight);
		}

		if (SelectedRouletteIndex != this.scrollBanner.PageNow
		    && RouletteInfoList != null
		    && 0 <= this.scrollBanner.PageNow && this.scrollBanner.PageNow < RouletteInfoList.Count) {

			var rouletteInfo = this.RouletteInfoList[this.scrollBanner.PageNow];

			// Recorded before the request, so each page is requested once per visit even if the
			// request fails.
			SelectedRouletteIndex = this.scrollBanner.PageNow;

			// TicketData を取得
			RequestHelper.getItem(this, rouletteInfo.TicketId);
		}
	}

	public void onGetItem (Item item)
	{
		Logger.info ( "===onGetItem===" );
		// The ticket button shows how many tickets of the banner in view are held (no row: none).
		long count = item != null ? item.Count : 0;
		this.ticketButtonLabel.text = count.ToString();
		this.ticketButton.isEnabled = count > 0;
	}

	public void onGetItemFailed()
	{
		Logger.info ( "===onGetItemFailed===" );
		// On failure the common error handler runs, and only the Title outcome leads anywhere: a
		// switch to the title scene.
		MenuHelper.processCommonError(218, (CommonErrorHelper.Type type) => {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
		});
	}

}

public class UI_RouletteBannerItem : MyMonoBehaviour
{
	[SerializeField]
	GameObject bannerSprite;

	GameObject Target { get; set; }
	public RouletteInfo RouletteInfoData { get; private set; }

	/// <summary>
	/// Instantiates the banner prefab under parent, names it after the roulette Id, and loads the
	/// banner sprite from the entry's AssetName.
	/// </summary>
	public static void create (GameObject target, GameObject parent, RouletteInfo rouletteInfo)
	{
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_RouletteBannerItem", "RouletteBannerItem - " + rouletteInfo.Id.ToString(), parent, true);
		
		UI_RouletteBannerItem comp = obj.GetComponent<UI_RouletteBannerItem>();
		comp.Target = target;
		comp.RouletteInfoData = rouletteInfo;
		comp.setData( rouletteInfo );
	}

	public void setData (RouletteInfo rouletteInfo)
	{
		AssetBundleHelper.Instance.loadSprite(this.bannerSprite, rouletteInfo.AssetName, null, null);
	}
}
