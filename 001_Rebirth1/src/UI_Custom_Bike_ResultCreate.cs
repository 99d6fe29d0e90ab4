/*
 * Shows the outcome of building a new bike. It reads CreateBikeResult from gv, builds a status
 * panel and shows the success marker when IsGreatSuccess is set. It also loads the bike into the
 * shared common model, which UI_Custom_Bike_ResultStrengthen.setModel then places. Confirm and
 * back both return to the create list.
 */
using UnityEngine;
using UnityLibs;

public partial class UI_Custom_Bike_ResultCreate : MenuContents
{
	[SerializeField] private GameObject bikeStatusParent = null;
	private UI_BikeStatus bikeStatus;
	[SerializeField] private GameObject success = null;

	private mbCommonModel2 CommonModel;

	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Confirm);
		setData(UniqueComponent<gv>.Instance.CreateBikeResult);
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear) UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);
		startFadeIn();
	}

	public override void onLeave(CompleteEventHandler handler)
	{
		// CommonModel is assigned in setData during onEnter. Here the shared model is switched out
		// of bike mode before the next menu takes over.
		CommonModel.setMode(eCommonModel2.NONE);
		base.onLeave(handler);
	}

	private void setData(Rebirth1.Model.Bike bike)
	{
		destroyAllChilds(bikeStatusParent);
		GameObject o = UI_BikeStatus.create(gameObject, bikeStatusParent, bike, null, false);
		bikeStatus = o.GetComponent<UI_BikeStatus>();
		o.transform.localPosition = Vector3.zero;

		success.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);
		CommonModel = MenuHelper.getCommonModel2();
		CommonModel.setMode(eCommonModel2.BIKE);
		CommonModel.setBike(bike.BikeId, true);
		StartCoroutine(UI_Custom_Bike_ResultStrengthen.setModel(CommonModel));
	}

	public void onClick_Confirm()
	{
		Logger.info("Click => Custom_Bike_ResultCreate");
		UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Bike_CreateList");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_CreateList", false);
	}
}
