/*
 * Lets the player pick a duplicate bike as material to raise the selected bike past its level
 * limit. onEnter takes the target from the shared gv state, asks the server for matching bikes,
 * and onGetBikeList fills the scroll list with the reply. A click on an item may show a warning
 * first, then always a final confirm, and only after that is the over-limit request sent. A
 * successful reply stores the upgraded bike back in gv and plays a timed direction. Ending the
 * direction by timeout, click or back opens the over-limit result menu.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;
using System.Collections.Generic;
using System.Diagnostics;

public class UI_Custom_Bike_OverLimitBikeMaterial : MenuContents, GetBikeListListener.IEventListener, OverLimitBikeListener.IEventListener
{
	[SerializeField] private GameObject scrollView = null;
	[SerializeField] private GameObject bikeMaterialParent = null;
	[SerializeField] private UI_BikeMakoMessageBox makoMessageBox = null;
	[SerializeField] private GameObject feverParent = null;
	[SerializeField] private Vector3 feverPosition = Vector3.zero;
	[SerializeField] private GameObject direction = null;
	[SerializeField] private float directionSecond = 10;

	/// <summary>
	/// The target bike, read from gv on entry; it still holds the pre-upgrade data while the
	/// direction plays.
	/// </summary>
	private Bike SelectedBikeData { get; set; }
	/// <summary>
	/// Null until an item is clicked; the request sends "0" as the material id while it is null.
	/// </summary>
	private Bike MaterialBikeData { get; set; }
	private Item Ticket { get; set; }
	/// <summary>
	/// True only between startDirection and endDirection; Update and onClick_Back check it to end
	/// the direction.
	/// </summary>
	private bool IsRunDirection { get; set; }
	private GameObject DirectionObject { get; set; }
	private Stopwatch DirectionStopwatch { get; set; }

	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

		SelectedBikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;
		// Cleared on every entry so a material picked on an earlier visit is not sent again.
		MaterialBikeData = null;
		Ticket = null;
		makoMessageBox.gameObject.SetActive(false);

		// Replies arrive through onGetBikeList or onGetBikeListFailed, which this class implements
		// as the listener.
		RequestHelper.getSameBikeList(this, SelectedBikeData);
		createCommonObject();
	}

	public override void onLeave(CompleteEventHandler handler)
	{
		destroyAllChilds(bikeMaterialParent);
		destroyAllChilds(feverParent);
		base.onLeave(handler);
	}

	private void Update()
	{
		if (IsRunDirection)
		{
			// Ends once the elapsed time reaches directionSecond seconds, e.g. 10 gives 10000 ms.
			// Because && binds before ||, a left mouse press ends it whatever the timer shows.
			if (DirectionStopwatch != null && DirectionStopwatch.ElapsedMilliseconds >= directionSecond * 1000 || Input.GetMouseButtonDown(0))
			{
				endDirection();
			}
		}
	}

	public void onGetBikeList(List<Bike> list)
	{
		// The reply can come after the menu was hidden, and the list is then left unbuilt.
		if (!gameObject.activeSelf) { return; }
		destroyAllChilds(bikeMaterialParent);
		foreach (Bike item in list)
		{
			// Item clicks are routed by method name to onClick_BikeMaterialItem on this object, so
			// that name must stay in step.
			UI_BikeItem.create(bikeMaterialParent, gameObject, item, "onCreate_Item", "onClick_BikeMaterialItem", UI_BikeItem.DispType.HitPoint, true);
		}
		NGUIUtils.resetScroll(scrollView, bikeMaterialParent);
		startFadeIn();
	}

	public void onGetBikeListFailed()
	{
		Logger.error("===call onGetBikeListFailed===");
		MenuHelper.processCommonError(218, delegate (CommonErrorHelper.Type type)
		{
			if (type == CommonErrorHelper.Type.Title)
			{
				MenuHelper.changeSceneTitle();
			}
		});
	}

	private void createCommonObject()
	{
		destroyAllChilds(feverParent);
		UI_Fever.create(feverParent, feverPosition);
	}

	public void onClick_BikeMaterialItem(Bike materialBike)
	{
		Logger.info("OnClick => UserBike Id : " + materialBike.Id);
		MaterialBikeData = materialBike;
		// A material with more compositions than the target, e.g. 3 against 2, triggers the
		// over-limit warning.
		bool isMore = materialBike.CompositionCount > SelectedBikeData.CompositionCount;
		bool haveMakoFrame = materialBike.MakoCompositionFrameCount > 0;
		if (haveMakoFrame)
		{
			makoMessageBox.setData(materialBike);
		}
		// The two flags give four paths. Both set shows the mako box with the over-limit wording,
		// and mako alone shows the plain mako wording. More alone shows a yes/no box with the
		// material's count, and neither goes straight to the final confirm. Each Ok or Yes leads
		// to finalConfirm.
		if (isMore && haveMakoFrame)
		{
			makoMessageBox.open(Localization.Get("Message_UI_OverLimitBikeMaterialItem_MoreOverLimit_MakoComposition"), (selected) =>
			{
				if (selected == UI_BikeMakoMessageBox.Selected.Ok)
				{
					finalConfirm(materialBike);
				}
			});
		}
		else if (haveMakoFrame)
		{
			makoMessageBox.open(Localization.Get("Message_UI_OverLimitBikeMaterialItem_MakoComposition"), (selected) =>
			{
				if (selected == UI_BikeMakoMessageBox.Selected.Ok)
				{
					finalConfirm(materialBike);
				}
			});
		}
		else if (isMore)
		{
			UniqueComponent<MessageBox>.Instance.open(string.Empty, string.Format(Localization.Get("Message_UI_OverLimitBikeMaterialItem_MoreOverLimit"), materialBike.CompositionCount), MessageBox.Kind.YesNo, (selected) =>
			{
				if (selected == MessageBox.Selected.Yes)
				{
					finalConfirm(materialBike);
				}
			}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Confirm_UI_OverLimitBikeMaterialItem_Worning_Yes", "Label_Menu_Cancel", false);
		}
		else
		{
			finalConfirm(materialBike);
		}
	}

	private void finalConfirm(Bike bike)
	{
		// The message names the target and its level. If the material sits in a preset, a second
		// line gives a preset number one higher than getPresetNumBike returns, e.g. 0 shows as 1.
		UniqueComponent<IconMessageBox>.Instance.open(Localization.Get("Caption_Menu_Custom_Bike_OverLimitBikeMaterial_Check"),
			string.Format(Localization.Get("Message_Menu_Custom_Bike_OverLimitBikeMaterial_Check"), Localization.Get(SelectedBikeData.Name), SelectedBikeData.Level) +
				(UniqueComponent<gv>.Instance.My.isPresetBike(bike.Id) ? "\n" + string.Format(Localization.Get("Message_Menu_Custom_SelectBikeMaterialPreseted"), UniqueComponent<gv>.Instance.My.getPresetNumBike(bike.Id) + 1) : string.Empty), IconMessageBox.Kind.YesNo, (selected) =>
		{
			if (selected == IconMessageBox.Selected.Yes)
			{
				overLimitBike();
			}
		}, IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Confirm_Menu_Custom_Bike_OverLimitBikeMaterial_Check_Yes", "Label_Menu_Cancel");
		UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Bike, SelectedBikeData, SelectedBikeData.Rarity);
		UniqueComponent<IconMessageBox>.Instance.setIconInfo(SelectedBikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId, SelectedBikeData.Protected, SelectedBikeData.IsNew, UniqueComponent<gv>.Instance.My.isPresetBike(SelectedBikeData.Id));
	}

	private void overLimitBike()
	{
		RequestHelper.overLimitBike(this, SelectedBikeData.Id, MaterialBikeData != null ? MaterialBikeData.Id : "0", Ticket);
	}

	public void onOverLimitBike(OverLimitBikeResponse response)
	{
		Logger.info("===call onOverLimitBike===");
		// Storing the server's upgraded bike here is what UI_Custom_Bike_ResultOverLimit later
		// reads for display.
		UniqueComponent<gv>.Instance.CustomSelectedBike = response.OverLimitBike;
		startDirection(response);
	}

	private void startDirection(OverLimitBikeResponse response)
	{
		IsRunDirection = true;
		// The camera is turned off and the filter shown for the animation; endDirection reverses
		// both.
		MenuHelper.setCameraEnable(false);
		UniqueComponent<GlobalFilter>.Instance.show(true);
		DirectionObject = DirectionEvolutionBike.create(direction, SelectedBikeData, MaterialBikeData, response, Ticket);
		DirectionStopwatch = new Stopwatch();
		DirectionStopwatch.Start();
	}

	private void endDirection()
	{
		// Relies on startDirection having created the stopwatch and the direction object.
		DirectionStopwatch.Stop();
		Destroy(DirectionObject);
		UniqueComponent<GlobalFilter>.Instance.hide();
		MenuHelper.setCameraEnable(true);
		IsRunDirection = false;
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_ResultOverLimit", true);
	}

	public void onOverLimitBikeFailed(int errorCode)
	{
		Logger.info("===call onOverLimitBikeFailed===");
		// Only codes 40 and 206 get their own messages. Any other code goes to the common handler,
		// whose Retry choice resends the same request with the same ids.
		switch (errorCode)
		{
			case 40:
				UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Gil_Not_Enough"), MessageBox.Kind.Ok);
				break;
			case 206:
				UniqueComponent<MessageBox>.Instance.open("Failed", Localization.Get("Error_Over_Limit_Bike_Failed"), MessageBox.Kind.Ok);
				break;
			default:
				MenuHelper.processCommonError(errorCode, delegate (CommonErrorHelper.Type type)
				{
					if (type == CommonErrorHelper.Type.Title)
					{
						MenuHelper.changeSceneTitle();
					}
					else if (type == CommonErrorHelper.Type.Retry)
					{
						overLimitBike();
					}
				});
				break;
		}
	}

	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		// Back is consumed in priority order: first the running direction, then an open mako box,
		// then leaving the menu.
		if (IsRunDirection)
		{
			endDirection();
		}
		else
		if (makoMessageBox.gameObject.activeSelf)
		{
			makoMessageBox.close();
		}
		else
		{
			UniqueComponent<MenuController>.Instance.back();
		}
	}
}
