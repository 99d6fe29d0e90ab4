using UnityEngine;
using GameEnum;
using Rebirth1.Model;

public partial class UI_EventMissionRewardItem : MyMonoBehaviour {
	
	[SerializeField] private UILabel achieveCount;
	[SerializeField] private UILabel itemDescription;
	[SerializeField] private GameObject status;
	[SerializeField] private UISprite iconBg;
	[SerializeField] private GameObject icon;
	[SerializeField] private UISprite rarity;
	[SerializeField] private GameObject level;
	[SerializeField] private UILabel levelLabel;
	[SerializeField] private GameObject overLimit;
	[SerializeField] private UILabel overLimitLabel;
	[SerializeField] private UIAtlas iconAtlas;
	
	private GameObject Target { get; set; }
	
	public static void create( GameObject target, GameObject parent, EventInfo eventInfo, EventMission.Quota quota, EventMission.QuotaItem quotaItem ) {
		GameObject obj = PrefabFactory.create("Prefabs/UI/UI_EventMissionRewardItem", "UI_EventMissionRewardItem", parent);
		UI_EventMissionRewardItem script = obj.GetComponent<UI_EventMissionRewardItem>();
		
		// Target is set before the data setter runs, so it is available during setup.
		script.Target = target;
		
		script.setEventMissionRewardData( eventInfo, quota, quotaItem );
	}
}
