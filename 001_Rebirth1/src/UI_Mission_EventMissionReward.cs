/*
 * Shows the missions of the event stored in gv.EventInfoData and the reward items of one selected
 * mission. onEnter draws the event banner and requests the event's mission list. The response
 * callback sorts the list, fills the pull-down with mission names, selects the mission at
 * gv.EventCurrentIndex and fills the counts and reward rows. When the pull-down changes, the
 * chosen name is mapped back to a list index, saved in gv and passed to setData. A flag cleared in
 * every Update lets setData run at most once per frame.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;
using Rebirth1.Sys;

public class UI_Mission_EventMissionReward : MenuContents, IGetEventMissionListListener
{
	[SerializeField] GameObject eventItemParent;
	[SerializeField] GameObject scrollView;
	[SerializeField] GameObject eventAchieveRewardListParent;
	[SerializeField] UILabel nowCountLabel;
	[SerializeField] UILabel nowCount;
	[SerializeField] UILabel nextCountLabel;
	[SerializeField] UILabel nextCount;
	[SerializeField] UIPopupList pullDownList;
	[SerializeField] UIPopupList pullDownGroupList;
	[SerializeField] GameObject achievementPanel;
	[SerializeField] AudioClip audioClipPullDownListItem;
	/// <summary>
	/// Set in onEnter and used by setData for the purpose label, the reward rows and the ranking
	/// check.
	/// </summary>
	private EventInfo SelectedEventInfo { get; set; }
	private List<EventMission> EventMissionList { get; set; }
	/// <summary>
	/// Set by setData and cleared in every Update, so a second setData call in the same frame
	/// returns at once. It is set before the activeSelf check, so a call on an inactive object
	/// still blocks later calls in that frame.
	/// </summary>
	private bool ListUpdating { get; set; }

	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);

		base.destroyAllChilds(eventItemParent);

		SelectedEventInfo = UniqueComponent<gv> .Instance.EventInfoData;
		UI_EventItem.create(gameObject, eventItemParent, SelectedEventInfo, true);

		RequestHelper.getEventMissionListFromEventId(this, SelectedEventInfo);
	}

	private void Update()
	{
		ListUpdating = false;
	}

	#region Callback Event from API.

	public void onGetEventMissionList(List<EventMission> list)
	{
		// Sorts ascending by the numeric value of EventMissionId, so ids "10", "2", "7" end up as
		// 2, 7, 10. int.Parse throws on an id that is not an integer.
		list.Sort((EventMission x, EventMission y) => {return int.Parse(x.EventMissionId) - int.Parse(y.EventMissionId); });
		EventMissionList = list;

		pullDownList.items = getLabels();
		// gv.EventCurrentIndex has to be a valid index into the sorted list: opening an event (from
		// the mission menu or a home banner) resets it to 0.
		pullDownList.value = EventMissionList[UniqueComponent<gv>.Instance.EventCurrentIndex].EventMissionName.ToString();

		setData(UniqueComponent<gv> .Instance.EventCurrentIndex);

		// The progress panel is shown only for events that are not ranking events.
		achievementPanel.SetActive(!SelectedEventInfo.IsRanking);

		startFadeIn();
	}

	private void setData(int index)
	{
		if (ListUpdating)
		{
			return;
		}

		ListUpdating = true;

		if (!gameObject.activeSelf)
		{
			return;
		}

		base.destroyAllChilds(eventAchieveRewardListParent);

		// Every rebuild destroys the old reward rows first. It creates one row for each QuotaItem
		// in each Quota, then resets the scroll to the top.
		EventMission eventMission = EventMissionList[index];

		this.nowCountLabel.text = MenuHelper.getLabelEventMissionPurpose(SelectedEventInfo.EventMenuType);
		this.nowCount.text = eventMission.Count.ToString();
		this.nextCountLabel.text = Localization.Get("Label_EventMission_NextCount");
		this.nextCount.text = eventMission.NextRewardCount.ToString();

		foreach (EventMission.Quota data in eventMission.EventQuota)
		{
			foreach (EventMission.QuotaItem itemData in data.Items)
			{
				UI_EventMissionRewardItem.create(gameObject, eventAchieveRewardListParent, SelectedEventInfo, data, itemData);
			}
		}

		UnityLibs.NGUIUtils.resetScroll(scrollView, eventAchieveRewardListParent);
	}

	#endregion 

	private List<string> getLabels()
	{
		List<string> list = new List<string>();
		foreach (EventMission mission in EventMissionList)
		{
			list.Add(mission.EventMissionName.ToString());
		}

		return list;
	}

	#region Callback Event.

	public void changeSelectedInfo()
	{
		Logger.info("Click => changeSelectedInfo");

		if (pullDownList.isOpen)
		{
			cSe.PlayOneShot(audioClipPullDownListItem);
		}

		UniqueComponent<gv>.Instance.EventCurrentIndex = getCurrentIndex();
		this.setData(getCurrentIndex());
	}

	public void changeSelectedGroupInfo()
	{
		Logger.info("Click => changeSelectedGroupInfo");
	}

	#endregion

	/// <summary>
	/// Returns the first index whose mission name equals the pull-down value, or -1 if none
	/// matches. For names [A, B, C] with value "B" it returns 1. If two missions share a name, only
	/// the first can be selected.
	/// </summary>
	public int getCurrentIndex()
	{
		for(int i = 0; i < EventMissionList.Count; i++)
		{
			if(EventMissionList[i].EventMissionName.ToString() == pullDownList.value)
			{
				Logger.info("Click index => " + i.ToString());
				return i;
			}
		}

		return -1;
	}
}
