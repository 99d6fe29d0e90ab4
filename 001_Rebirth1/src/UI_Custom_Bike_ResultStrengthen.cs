/*
 * Shows a bike after strengthening, and owns the setModel coroutine that the other bike result
 * screens also use. On entry it keeps the previous CustomSelectedBike and takes
 * StrengthenBikeResult as the displayed bike. It writes that result back into gv so later menus
 * see the new level. Confirm picks the next menu from the equip-change flag and the level limit.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using System.Collections;

public class UI_Custom_Bike_ResultStrengthen : MenuContents
{
	[SerializeField] private GameObject bikeStatusParent = null;
	private UI_BikeStatus bikeStatus;
	[SerializeField] private GameObject success = null;
	[SerializeField] private UIButton buttonConfirm = null;

	private mbCommonModel2 CommonModel;

	private Bike SelectBikeData { get; set; }
	private Bike ResultBikeData { get; set; }

	private void Awake()
	{
		UI_ButtonLabelColor.setActive(buttonConfirm, true, true);
	}

	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		SelectBikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;
		ResultBikeData = UniqueComponent<gv>.Instance.StrengthenBikeResult;
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Confirm);
		// Overwritten only after the old value is saved in SelectBikeData; later menus such as the
		// selected-bike screen read this field.
		UniqueComponent<gv>.Instance.CustomSelectedBike = ResultBikeData;

		setData();
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear) UniqueComponent<AchievementBar>.Instance.open(UniqueComponent<gv>.Instance.My.AchievementClearCount);

		buttonConfirm.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		startFadeIn();
	}

	public override void onLeave(CompleteEventHandler handler)
	{
		CommonModel.setMode(eCommonModel2.NONE);
		base.onLeave(handler);
	}

	private void setData()
	{
		destroyAllChilds(bikeStatusParent);
		GameObject o = UI_BikeStatus.create(gameObject, bikeStatusParent, ResultBikeData, UniqueComponent<gv>.Instance.CustomBikeAddValue, false, true, false, UI_BikeStatus.DefaultTab.BaseStatus);
		bikeStatus = o.GetComponent<UI_BikeStatus>();
		o.transform.localPosition = Vector3.zero;

		success.SetActive(UniqueComponent<gv>.Instance.IsGreatSuccess);
		CommonModel = MenuHelper.getCommonModel2();
		CommonModel.setMode(eCommonModel2.BIKE);
		CommonModel.setBike(ResultBikeData.BikeId, true);
		StartCoroutine(setModel(CommonModel));
	}

	public static IEnumerator setModel(mbCommonModel2 CommonModel)
	{
		// The camera stays off while the model loads, and the loop waits at least one frame before
		// the first isLoading check. Once loading ends, the viewport is set in normalized screen
		// units (x 0.62, y 0.2, 0.4 wide, 0.525 high) and the model is turned -50 degrees about y.
		CommonModel.getLocalCamera().enabled = false;
		do
		{
			yield return null;
		}
		while (CommonModel.isLoading());
		CommonModel.getLocalCamera().enabled = true;
		Camera cam = CommonModel.getLocalCamera();
		GameObject rot = CommonModel.getLocalRotObj();
		cam.rect = new Rect(0.62f, 0.2f, 0.4f, 0.525f);
		rot.transform.eulerAngles = new Vector3(0, -50, 0);
	}

	public void onClick_Confirm()
	{
		Logger.info("Click => Custom_Bike_ResultStrengthen_Confirm");
		UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
		if (UniqueComponent<gv>.Instance.IsChangeEquip)
		{
			// In the equip-change flow, a bike below its current limit returns one step, e.g.
			// level 10 with limit 20. A bike at the limit clears the stack and opens the
			// equip-change menu instead.
			if (ResultBikeData.Level < ResultBikeData.CurrentLimitLevel)
			{
				UniqueComponent<MenuController>.Instance.back();
			}
			else {
				UniqueComponent<MenuController>.Instance.clearMenuStack();
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_ChangeEquip", false);
			}
		}
		else {
			UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Bike_Selected");
			UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_Selected", false);
		}
	}
}
