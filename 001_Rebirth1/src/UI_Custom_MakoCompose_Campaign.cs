/*
 * Shows a campaign event from gv: a banner, a scrollable localized description whose touch area is
 * sized to the text, and a detail link when the event has a URL. The compose buttons fetch the
 * equipped weapon or bike from the server. On success the result goes into gv with the other
 * selection cleared, and the matching compose menu opens. A failed request goes through the common
 * network error flow.
 */
using UnityEngine;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;
public class UI_Custom_MakoCompose_Campaign : MenuContents, GetWeaponListener.IEventListener, GetBikeListener.IEventListener
{
	[SerializeField]private GameObject scrollView;
	[SerializeField]private UISprite   banner;	
	[SerializeField]private UILabel	   detail;
	[SerializeField]private BoxCollider      detailCollider;
	[SerializeField]private GameObject detailButton;
	private EventInfo	EventInfoData;

	public override void onEnter( CompleteEventHandler handler ) {
		base.onEnter( handler );
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		
		EventInfoData = UniqueComponent<gv>.Instance.EventInfoData;
		setData(EventInfoData);
		startFadeIn();
	}
	
	public override void onLeave( CompleteEventHandler handler ) {
		base.onLeave( handler );
	}
	
	private void setData(EventInfo eventInfo) {
		AssetBundleHelper.Instance.loadSprite(banner.gameObject, eventInfo.LargeAssetName);
		detail.text        = Localization.Get(eventInfo.Description.ToString());
		// MakePixelPerfect sizes the label to its text before its size is read. The collider is
		// then 880 wide and as tall as the text, with its center moved down by half that height.
		// For a 300-high label this gives size.y 300 and center.y -150, covering 0 to -300 below
		// the label's origin.
		detail.MakePixelPerfect();
		Vector2    detailSize    = detail.localSize;
		Logger.info("detailSize=" + detailSize);
		Vector3    detailBcSize   = detailCollider.size;
		Vector3    detailBcCenter = detailCollider.center;
		detailBcSize.x   = 880;
		detailBcSize.y   = detailSize.y;
		detailBcCenter.y = detailSize.y * -0.5f;
		detailCollider.size   = detailBcSize; 
		detailCollider.center = detailBcCenter; 
		NGUIUtils.resetScroll(scrollView);
		detailButton.SetActive(!string.IsNullOrEmpty(eventInfo.Url));
	}

	public void onClick_Detail() {
		Logger.info("====onClick_Detail====");
		Application.OpenURL(UniqueComponent<gv>.Instance.EventInfoData.Url);
	}
	public void onClick_ComposeWeapon() {
		Logger.info("====onClick_ComposeWeapon====");
		RequestHelper.getWeapon(this, UniqueComponent<gv>.Instance.My.EquipWeaponId);
	}
	public void onClick_ComposeBike() {
		Logger.info("====onClick_ComposeBike====");
		RequestHelper.getBike(this, UniqueComponent<gv>.Instance.My.EquipBikeId);
	}
	public void onClick_Back() {
		Logger.info("====onClick_Back====");
		UniqueComponent<MenuController>.Instance.back();
	}

	//Weapon
	public void onGetWeapon(Weapon weapon) {
		// Exactly one of the two selections is left set. The mako stone and materia selection
		// screens choose the weapon or bike path by whether CustomSelectedWeapon is null.
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = weapon;
		UniqueComponent<gv>.Instance.CustomSelectedBike   = null;
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_MakoCompose", true);
	}
	public void onGetWeaponFailed() {
		Logger.error("===call getWeaponFailed===");
		// The handler acts only when the error flow reports the Title type, which returns to the
		// title scene; any other result leaves this screen as it is.
		CommonErrorHelper.CompleteHandler onComplete = (CommonErrorHelper.Type type) => {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
			return;
		};
		MenuHelper.processCommonError(ErrorCode.Error_Network_Connection_Failed, onComplete);
	}
	
	//Bike
	public void onGetBike(Bike bike) {
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = null;
		UniqueComponent<gv>.Instance.CustomSelectedBike   = bike;
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_MakoCompose", true);
	}
	public void onGetBikeFailed() {
		Logger.error("===call getBikeFailed===");
		CommonErrorHelper.CompleteHandler onComplete = (CommonErrorHelper.Type type) => {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
			return;
		};
		MenuHelper.processCommonError(ErrorCode.Error_Network_Connection_Failed, onComplete);
	}
}
