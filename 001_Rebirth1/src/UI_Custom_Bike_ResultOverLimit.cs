/*
 * Shows a bike after an over-limit upgrade. It reads CustomSelectedBike from gv, which the
 * material screen replaced with the server's upgraded bike. It builds a status panel that also
 * takes CustomBikeAddValue and loads the bike into the shared common model, which
 * UI_Custom_Bike_ResultStrengthen.setModel places. Confirm or back returns to the selected-bike
 * menu.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;

public class UI_Custom_Bike_ResultOverLimit : MenuContents
{
	[SerializeField] private GameObject bikeStatusParent = null;
	private UI_BikeStatus bikeStatus;
	[SerializeField] private GameObject success = null;

	private mbCommonModel2 CommonModel;

	private Bike SelectedBikeData { get; set; }

	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Confirm);
		SelectedBikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;

		setData(SelectedBikeData);
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear) UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);
		startFadeIn();
	}

	public override void onLeave(CompleteEventHandler handler)
	{
		// Relies on setData having assigned CommonModel during onEnter.
		CommonModel.setMode(eCommonModel2.NONE);
		base.onLeave(handler);
	}

	public void setData(Bike bike)
	{
		destroyAllChilds(bikeStatusParent);
		// Unlike the create result, this panel also receives CustomBikeAddValue and opens on the
		// base status tab.
		GameObject o = UI_BikeStatus.create(gameObject, bikeStatusParent, bike, UniqueComponent<gv>.Instance.CustomBikeAddValue, false, true, true, UI_BikeStatus.DefaultTab.BaseStatus);
		bikeStatus = o.GetComponent<UI_BikeStatus>();
		o.transform.localPosition = Vector3.zero;

		success.gameObject.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);
		CommonModel = MenuHelper.getCommonModel2();
		CommonModel.setMode(eCommonModel2.BIKE);
		CommonModel.setBike(bike.BikeId, true);
		StartCoroutine(UI_Custom_Bike_ResultStrengthen.setModel(CommonModel));
	}

	public void onClick_Confirm()
	{
		Logger.info("Click => Custom_Bike_ResultOverLimit");
		UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Bike_Selected");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_Selected", false);
	}
}
