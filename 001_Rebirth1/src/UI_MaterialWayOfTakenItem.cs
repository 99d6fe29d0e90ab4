/*
 * One row in a list of missions where a material can be obtained. It shows category, chapter,
 * mission and gasoline cost, then decides whether its "go to mission" button is usable. Normal
 * missions enable the button at once. Event missions chain three requests (mission, event mission,
 * event info) and enable it only while the current time lies within the event's start and end.
 * Daily missions fetch the chapter, and if it is not in session they fetch the chapter list and
 * look for a matching chapter that is. A click passes the row's data to Target through
 * SendMessage.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;
using UnityEngine;

public class UI_MaterialWayOfTakenItem : MyMonoBehaviour, IGetDailyMissionChapterListListener, IGetMissionListener, IGetEventMissionListener, IGetEventInfoListener, IGetDailyMissionChapterListener
{
	[SerializeField]
	private UILabel missionCategory, chapterName, missionName, gasoline;
	[SerializeField]
	private UIButton toMissionButton;

	private GameObject Target { get; set; }

	public WayOfTakeMaterial WayOfTakeMaterialData { get; set; }

	private DailyMissionChapter DailyMissionCphapterData { get; set; }

	void Awake()
	{
		// The button label colour is set to its active look here, while isEnabled is decided later
		// per category.
		UI_ButtonLabelColor.setActive(toMissionButton, true);
	}

	/// <summary>
	/// Target is the object that will receive onClick_ToMission. It and the data must be set before
	/// setWayOfTakeMaterialStatus, which may start requests.
	/// </summary>
	public static GameObject create(GameObject parent, GameObject target, WayOfTakeMaterial data)
	{
		var prefab = PrefabFactory.create(
			"Prefabs/UI/UI_MaterialWayOfTakenItem", "MaterialItem", parent, true);
		var item = prefab.GetComponent<UI_MaterialWayOfTakenItem>();
		item.Target = target;
		item.WayOfTakeMaterialData = data;
		item.setWayOfTakeMaterialStatus(data);
		return prefab;
	}

	private void setWayOfTakeMaterialStatus(WayOfTakeMaterial data)
	{
		missionCategory.text = MenuHelper.trimStringLineBreak(
			MenuHelper.getMissionCategoryString(data.MissionCategory));
		chapterName.text = Localization.Get(data.ChapterName);
		missionName.text = Localization.Get(data.MissionName);
		gasoline.text = data.Gasoline.ToString();

		switch (data.MissionCategory)
		{
			case GameEnum.MissionCategory.Normal:
				toMissionButton.isEnabled = true; // その他のサブミッションはいつでも選択可能
				break;
			case GameEnum.MissionCategory.Event:
				// The button stays disabled unless the request chain below finishes with a live
				// event. A null response at any step leaves it disabled.
				toMissionButton.isEnabled = false; // イベントが始まっているか確認する

				RequestHelper.getMission(this, data.MissionId);
				break;
			case GameEnum.MissionCategory.Dayly:
				toMissionButton.isEnabled = false; // サブミッションが開催中イベントのデイリーか確認する

				RequestHelper.getDailyMissionChapter(this, data.ChapterId);
				break;
		}
	}

	public void onGetMission(Mission mission)
	{
		// Unity's overloaded equality reports a destroyed component as null. A response that
		// arrives after this row is gone is therefore dropped.
		if (this == null)
		{
			return;
		}
		if (mission != null)
		{
			RequestHelper.getEventMission(this, mission.EventMissionId);
		}
	}

	public void onGetEventMission(EventMission eventMission)
	{
		if (this == null)
		{
			return;
		}
		if (eventMission != null)
		{
			RequestHelper.getEventInfo(this, eventMission.EventId);
		}
	}

	public void onGetEventInfo(EventInfo eventInfo)
	{
		if (this == null)
		{
			return;
		}
		if (eventInfo != null)
		{
			// Both bounds are inclusive. An event starting at 10:00 and ending at 18:00 enables
			// the button at exactly 10:00 and at exactly 18:00.
			toMissionButton.isEnabled = (eventInfo.StartDate <= UniqueComponent<gv>.Instance.Now.DateTimeNow) &&
										(UniqueComponent<gv>.Instance.Now.DateTimeNow <= eventInfo.EndDate);
		}
	}

	public void onGetDailyMissionChapter(DailyMissionChapter dailyMissionChapter)
	{
		if (this == null)
		{
			return;
		}
		if (dailyMissionChapter != null)
		{
			// This is stored before the list request because onGetDailyMissionChapterList compares
			// against it, and onClick_ToMission later publishes it to gv.
			DailyMissionCphapterData = dailyMissionChapter;
			toMissionButton.isEnabled = dailyMissionChapter.isInSession();
			if (!toMissionButton.isEnabled)
			{
				RequestHelper.getDailyMissionChapterList(this);
			}
		}
	}

	public void onGetDailyMissionChapterList(List<DailyMissionChapter> list)
	{
		if (this == null)
		{
			return;
		}

		Logger.info("@@@===onGetDailyMissionChapterList===");
		foreach (var item in list)
		{
			// A chapter counts as a match only when name, start and end all equal the stored
			// chapter, and it must also be in session. The first match enables the button.
			if (item.Name == DailyMissionCphapterData.Name &&
				item.StartDate == DailyMissionCphapterData.StartDate &&
				item.EndDate == DailyMissionCphapterData.EndDate &&
			    item.isInSession())
			{
				toMissionButton.isEnabled = true;
				break;
			}
		}
	}

	public void onClick_ToMission()
	{
		Logger.info("Click => ToMission");
		switch (WayOfTakeMaterialData.MissionCategory)
		{
			case GameEnum.MissionCategory.Normal:
				break;
			case GameEnum.MissionCategory.Event:
				break;
			case GameEnum.MissionCategory.Dayly:
				// Only daily rows hand a chapter to gv, so the mission menu can reopen that daily
				// chapter.
				UniqueComponent<gv>.Instance.SelectDailyMissionChapterData = DailyMissionCphapterData;
				break;
		}
		Target.SendMessage("onClick_ToMission", WayOfTakeMaterialData);
	}

}
