/*
 * Declares a cell component for a mission's clear reward. It holds a message label, a description
 * label, an item sprite, the object that receives clicks, and the EventMission it shows.
 */
using UnityEngine;
using GameEnum;
using Rebirth1.Model;
using Rebirth1.Network;

//全ての下位ミッションを達成した時に与えられるアイテムやものに付いての情報を表示するセルを管理するクラス
public class UI_EventMissionClearRewardItem : MyMonoBehaviour {

	[SerializeField] private UILabel clearRewardMesssage;
	[SerializeField] private UILabel itemDescription;
	[SerializeField] private GameObject itemSprite;
	
	private GameObject Target { get; set; }
	
	public EventMission EventMissionData { get; private set; }
	
	public static void create(GameObject target, GameObject parent, EventMission eventMission) {
	}

	public void setChapterData( Chapter chapter ) {
	}
	
	public void onClick_EventMissionItem() {
	}
}
