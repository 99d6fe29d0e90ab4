/*
 * Screen that shows where the material stored in gv.CustomSelectedMaterial can be obtained. On
 * entry it displays the material's icon, rarity, name, type and count. It then uses the route list
 * cached in gv.WayOfTakeMaterialDictionary under the item id, or requests that list from the
 * server. Both paths go through onGetWayOfTakeMaterial, which caches the list, builds one entry
 * per route sorted by mission id, and shows the empty label when there are none. Clicking an entry
 * fetches its mission. Event missions chain an event-mission request and an event-info request
 * before opening mission select; all other missions open it at once.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityLibs;

/// <summary>
/// 素材入手方法画面
/// </summary>
public class UI_Custom_Material_WayOfTaken : MenuContents,
	GetWayOfTakeMaterialListener.IEventListener,
	IGetMissionListener,
	IGetEventMissionListener,
	IGetEventInfoListener
{
	#region Inspector
	[SerializeField]
	private GameObject icon = null;
	[SerializeField]
	private GameObject iconBackground = null;
	[SerializeField]
	private UISprite rarity = null;
	[SerializeField]
	private UILabel name = null;
	[SerializeField]
	private UILabel type = null;
	[SerializeField]
	private UILabel count = null;
	[SerializeField]
	private GameObject scrollView = null;
	[SerializeField]
	private GameObject parent = null;

	[SerializeField]
	private GameObject listNoneLabelObj = null;
	#endregion

	#region PrivateProperty
	/// <summary>
	/// Read from gv on every onEnter; the cache key and the header display both depend on it.
	/// </summary>
	private Item SelectedMaterial = null;
	/// <summary>
	/// Set on click so that onGetMission can check the clicked entry's MissionCategory.
	/// </summary>
	private WayOfTakeMaterial SelectedWayOfTakeMaterial;
	#endregion

	public override void onEnter (CompleteEventHandler handler)
	{
		base.onEnter (handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler (onClick_Back);
		listNoneLabelObj.SetActive(false);

		// The cache is created lazily and lives in gv, so lists fetched on earlier visits are
		// reused on later ones.
		if (UniqueComponent<gv>.Instance.WayOfTakeMaterialDictionary == null) UniqueComponent<gv>.Instance.WayOfTakeMaterialDictionary = new Dictionary<string, object>();
		SelectedMaterial = UniqueComponent<gv>.Instance.CustomSelectedMaterial;

		setMaterialStatus ();
		// On a cache hit, a response object is built locally and the handler is called
		// synchronously, so cached and fetched data share one rendering path.
		if (UniqueComponent<gv>.Instance.WayOfTakeMaterialDictionary.ContainsKey(SelectedMaterial.ItemId))
		{
			// クラス間で直接静的にデータを受け渡しせずに辞書に保存している理由は、
			// 他のコンテンツの動作への影響を最小化する為。
			GetWayOfTakeMaterialResponse dummyResponse = new GetWayOfTakeMaterialResponse();
			dummyResponse.WayOfTakeMaterials = UniqueComponent<gv>.Instance.WayOfTakeMaterialDictionary[SelectedMaterial.ItemId] as List<WayOfTakeMaterial>;
			this.onGetWayOfTakeMaterial(dummyResponse);
		}
		else
		{
			RequestHelper.getWayOfTakeMaterialRequest (this, SelectedMaterial.ItemId);
		}
	}

	public override void onLeave (CompleteEventHandler handler)
	{
		base.destroyAllChilds (parent);
		base.onLeave (handler);
	}

	private void setMaterialStatus ()
	{
		AssetBundleHelper.Instance.loadIcon (icon, SelectedMaterial);
		NGUIUtils.setSprite (iconBackground, MenuHelper.getIconBgSpriteName (GameEnum.Item.Material, SelectedMaterial.Rarity, SelectedMaterial.IconBackground));
		rarity.spriteName = MenuHelper.getRaritySpriteName (SelectedMaterial.Rarity);
		name.text = Localization.Get (SelectedMaterial.Name.ToString ());
		type.text = MenuHelper.getEnumString (SelectedMaterial.UseType);
		count.text = SelectedMaterial.Count.ToString ();
	}

	public void onGetWayOfTakeMaterial (GetWayOfTakeMaterialResponse response)
	{
		Logger.info ("===call onGetWayOfTakeMaterialList===");
		// Stores or overwrites the cache entry. On a cache hit this writes back the same list.
		UniqueComponent<gv>.Instance.WayOfTakeMaterialDictionary[SelectedMaterial.ItemId] = response.WayOfTakeMaterials;		

		createWayOfTakeMaterialList (response.WayOfTakeMaterials);
		// Set even when list building returned early because the screen was inactive.
		listNoneLabelObj.SetActive(response.WayOfTakeMaterials.Count == 0);
		startFadeIn ();
	}

	public void onGetWayOfTakeMaterialFailed (int errorCode)
	{
		Logger.error ("===call onGetWayOfTakeMaterialListFailed===");
		MenuHelper.processCommonError (errorCode, delegate(CommonErrorHelper.Type type) {
			if (type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle ();
			} else if (type == CommonErrorHelper.Type.Retry) {
				// Retry re-requests the same item id.
				RequestHelper.getWayOfTakeMaterialRequest(this, SelectedMaterial.ItemId);
			}
		});
	}

	/// <summary>
	///  素材リストを生成する.
	/// </summary>
	private void createWayOfTakeMaterialList (List<WayOfTakeMaterial> list)
	{
		if (!this.gameObject.activeSelf) {
			return;
		}
		base.destroyAllChilds (parent);

		// Sorts by MissionId parsed as a number, which long.Parse requires to be numeric. For "12"
		// and "9", 12 - 9 = 3 is positive, so "9" comes first, unlike string order.
		list.Sort((l, r) => (int)(long.Parse(l.MissionId) - long.Parse(r.MissionId) ));
		foreach (WayOfTakeMaterial wayoftake in list) {
			UI_MaterialWayOfTakenItem.create(parent, this.gameObject, wayoftake);
		}
		NGUIUtils.resetScroll (scrollView, parent);
	}

	public void onClick_Back ()
	{
		Logger.info ("Click => Back Button");
		UniqueComponent<MenuController>.Instance.back ();
	}

	public void onClick_ToMission(WayOfTakeMaterial item)
	{
		Logger.info ("onClick_ToMission() item.Id=" + item.Id);
		SelectedWayOfTakeMaterial = item;
		RequestHelper.getMission (this, item.MissionId);
	}
	public void onGetMission (Mission mission)
	{
		// Stores the fetched mission and clears the chapter, supporter, event and raid selections,
		// so only this mission's data stays set in gv.
		UniqueComponent<gv>.Instance.MissionData = mission;
		UniqueComponent<gv>.Instance.SelectChapterData = null;
		UniqueComponent<gv>.Instance.SupporterData = null;
		UniqueComponent<gv>.Instance.SelectedEventMissionData = null;
		UniqueComponent<gv>.Instance.EventInfoData = null;
		UniqueComponent<gv>.Instance.SelectedRunningRaidData = null;
		UniqueComponent<gv>.Instance.SelectedRescueRaidData = null;

		// Only event-category entries whose mission has an EventMissionId other than "0" need the
		// extra event requests before navigation.
		if (SelectedWayOfTakeMaterial.MissionCategory == GameEnum.MissionCategory.Event &&
		    mission.EventMissionId != "0") {
			RequestHelper.getEventMission (this, mission.EventMissionId);
		} else {
			UniqueComponent<MenuController>.Instance.select ("Menu_MissionSelect", true);
			// The route through onGetEventInfo sets the same value after the same select call.
			cMissionStartBridge.isRaid = false;
		}
	}
	public void onGetEventMission (EventMission eventMission)
	{
		UniqueComponent<gv>.Instance.SelectedEventMissionData = eventMission;
		// The event-mission data is stored before the event info is requested, so both are present
		// when mission select opens.
		RequestHelper.getEventInfo (this, eventMission.EventId);
	}
	public void onGetEventInfo (EventInfo eventInfo)
	{
		UniqueComponent<gv>.Instance.EventInfoData = eventInfo;
		UniqueComponent<MenuController>.Instance.select ("Menu_MissionSelect", true);
		cMissionStartBridge.isRaid = false;
	}
}
