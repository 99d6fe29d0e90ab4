/*
 * Creates a mission cell under the parent, stores the object that receives taps, and fills the
 * labels from the mission and its event. Tapping sends onClick_EventMissionItem with the stored
 * EventMission to that target.
 */
using UnityEngine;
using Rebirth1.Model;
using GameEnum;

public partial class UI_EventMissionItem : MyMonoBehaviour {

	[SerializeField] private UILabel name;
	[SerializeField] private UILabel limitDate;
	[SerializeField] private GameObject status;
	[SerializeField] private UILabel nowCountLabel;
	[SerializeField] private UILabel nowCount;
	[SerializeField] private UILabel nextCountLabel;
	[SerializeField] private UILabel nextCount;
	[SerializeField] private GameObject achievementPanel;
	
	private GameObject Target { get; set; }
	
	public EventMission EventMissionData { get; set; }
	
	/// <summary>
	/// Nothing is returned, so the caller reaches the new cell only through the parent's hierarchy.
	/// </summary>
	public static void create( GameObject target, GameObject parent, EventMission eventMission, EventInfo eventInfo ) {
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_EventMissionItem", "UI_EventMissionItem", parent);
		UI_EventMissionItem script = obj.GetComponent<UI_EventMissionItem>();

		script.Target = target;

		script.setEventMissionData( eventMission, eventInfo );
	}
	
	public void onClick_EventMissionItem() {
		Target.SendMessage("onClick_EventMissionItem", EventMissionData);
	}

	/// <summary>
	/// Shows the mission name, the event's time left, the clear mark and, for boss-defeat events, the
	/// current and next reward counts.
	/// </summary>
	private void setEventMissionData( EventMission eventMission, EventInfo eventInfo ) {
		EventMissionData = eventMission;
		// The mission name value is turned into a string and used as the localization key.
		name.text = Localization.Get( eventMission.EventMissionName.ToString() );
		// The countdown uses the event's EndDate, so every mission of one event shows the same
		// time left.
		limitDate.text = MenuHelper.getTimeLimitString( eventInfo.EndDate, UniqueComponent<gv>.Instance.Now.DateTimeNow, string.Empty );
		status.SetActive( eventMission.IsClear );
		if ( eventInfo.EventMenuType == EventMenuType.EventMission_BossDefeat ) {
			achievementPanel.SetActive( true );
			// The current-count caption depends on the event's menu type, while the next-count
			// caption is a fixed localized label.
			nowCountLabel.text = MenuHelper.getLabelEventMissionPurpose( eventInfo.EventMenuType );
			nowCount.text = eventMission.Count.ToString();
			nextCountLabel.text = Localization.Get( "Label_EventMission_NextCount" );
			nextCount.text = eventMission.NextRewardCount.ToString();
		} else {
			achievementPanel.SetActive( false );
		}
	}
}
