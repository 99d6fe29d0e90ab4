/*
 * Shows one event mission's progress and the missions that belong to it, then opens the
 * mission-select menu for the mission the user clicks. onEnter reads the event and the event
 * mission from gv, draws the event banner, fills or hides the progress panel and requests the
 * mission list by event mission id. The response builds one item per mission, newest id first, and
 * starts the fade-in. The back button is routed to the menu controller's back.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;

public class UI_Mission_EventMissionSelect : MenuContents, IGetMissionListListener
{
	[SerializeField] private GameObject scrollView;
	[SerializeField] private GameObject listParent;
	[SerializeField] private GameObject eventParent;
	[SerializeField] private UILabel nowCountLabel;
	[SerializeField] private UILabel nowCount;
	[SerializeField] private UILabel nextCountLabel;
	[SerializeField] private UILabel nextCount;
	[SerializeField] private GameObject achievementPanel;

	private EventInfo SelectedEventInfo;
	private EventMission SelectedEventMission;

	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

		destroyAllChilds(eventParent);
	
		SelectedEventInfo = UniqueComponent<gv> .Instance.EventInfoData;
		// Unlike the reward screen, the counts come from the event mission already stored in gv,
		// not from a server response.
		SelectedEventMission = UniqueComponent<gv>.Instance.SelectedEventMissionData;

		SelectedEventInfo = UniqueComponent<gv> .Instance.EventInfoData;
		UI_EventItem.create(gameObject, eventParent, SelectedEventInfo, true);

		// The progress counts are shown only for the boss-defeat event menu type. All other types hide
		// the panel.
		if(SelectedEventInfo.EventMenuType == GameEnum.EventMenuType.EventMission_BossDefeat)
		{
			achievementPanel.SetActive(true);
			this.nowCountLabel.text = MenuHelper.getLabelEventMissionPurpose(SelectedEventInfo.EventMenuType);
			this.nowCount.text = SelectedEventMission.Count.ToString();
			this.nextCountLabel.text = Localization.Get("Label_EventMission_NextCount");
			this.nextCount.text = SelectedEventMission.NextRewardCount.ToString();
		}
		else
		{
			achievementPanel.SetActive(false);
		}

		RequestHelper.getMissionListByEventMissionId(this, SelectedEventMission.EventMissionId);
	}

	public void onGetMissionList(List<Mission> list)
	{
		createMissionList(list);
		startFadeIn();
	}

	private void createMissionList(List<Mission> list)
	{
		// If the response arrives while the object is inactive, no rows are built, but
		// onGetMissionList still starts the fade-in.
		if (!gameObject.activeSelf)
		{
			return;
		}

		destroyAllChilds(listParent);

		// Sorts descending by numeric id (rhs minus lhs), so ids 3, 10, 7 are listed as 10, 7, 3.
		list.Sort((Mission lhs, Mission rhs) => {return int.Parse(rhs.Id) - int.Parse(lhs.Id);});

		foreach (Mission mission in list)
		{
			UI_MissionItem.create(gameObject, listParent, mission);
		}

		UnityLibs.NGUIUtils.resetScroll(scrollView, listParent);
	}

	public void onClick_MissionItem(Mission mission)
	{
		// The mission-select menu reads the chosen mission from gv.MissionData. isRaid is set
		// false so that screen treats it as a normal mission.
		UniqueComponent<gv> .Instance.MissionData = mission;

		UniqueComponent<MenuController>.Instance.select("Menu_MissionSelect", true);
		cMissionStartBridge.isRaid = false;
	}

	#region Callback Event.

	public void onClick_Back()
	{
		Logger.info("Click => Back Button");

		UniqueComponent<MenuController>.Instance.back();
	}

	#endregion
}
