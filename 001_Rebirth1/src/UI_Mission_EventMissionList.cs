/*
 * Shows the missions of the event stored in gv.EventInfoData. onEnter redraws the event header and
 * requests that event's missions. The callback rebuilds the sorted list and starts the fade-in.
 * Clicking a mission stores it in gv and opens the mission select menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

using Rebirth1.Network;
using Rebirth1.Model;

using GameEnum;
using UnityLibs;

public class UI_Mission_EventMissionList : MenuContents, IGetEventMissionListListener
{
	[SerializeField] private GameObject scrollView;
	[SerializeField] private GameObject listParent;
	[SerializeField] private GameObject eventParent;
	
	EventInfo SelectedEventInfo { get; set; }

	public override void onEnter (CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		destroyAllChilds(eventParent);
		
		SelectedEventInfo = UniqueComponent<gv>.Instance.EventInfoData;
		
		UI_EventItem.create(gameObject, eventParent, SelectedEventInfo, true);

		RequestHelper.getEventMissionListFromEventId(this, SelectedEventInfo);
	}
	
	public void onGetEventMissionList (List<EventMission> list)
	{
		createEventMissionList(list);
		
		startFadeIn();
	}
	
	void createEventMissionList (List<EventMission> list)
	{
		// An inactive menu skips the rebuild.
		if(gameObject.activeSelf == false) return;
		
		destroyAllChilds(listParent);
		
		// Sorts by numeric id in descending order, so "12" comes before "3". int.Parse throws on
		// an id that is not a number.
		list.Sort(delegate (EventMission lhs, EventMission rhs) {
			return int.Parse(rhs.EventMissionId) - int.Parse(lhs.EventMissionId);
		});

		foreach(EventMission storyMission in list)
		{
			UI_EventMissionItem.create(gameObject, listParent, storyMission, SelectedEventInfo);
		}
		
		NGUIUtils.resetScroll(scrollView, listParent);
	}
	//===================================================================================
	public void onClick_EventMissionItem (EventMission eventMission)
	{
		Logger.info("Click => UI_Home_EventDetail Mission");
		
		// The choice goes through gv because the select menu is opened by name and receives no
		// arguments.
		UniqueComponent<gv>.Instance.SelectedEventMissionData = eventMission;
		
		UniqueComponent<MenuController>.Instance.select("Menu_Mission_EventMissionSelect", true);
	}
}
