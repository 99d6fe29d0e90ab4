using UnityEngine;
using Rebirth1.Model;

public partial class UI_RankingEventRewardItem : MyMonoBehaviour
{
	[SerializeField]
	private UILabel achieveCount;
	[SerializeField]
	private UILabel itemDescription;
	[SerializeField]
	private GameObject status;

	[SerializeField]
	private UISprite iconBg = null;
	[SerializeField]
	private GameObject icon;
	[SerializeField]
	private UISprite rarity = null;
	[SerializeField]
	private UIAtlas iconAtlas;

	private GameObject Target { get; set; }

	/// <summary>
	/// Builds one reward row; setEventMissionRewardData is called after Target is set so it can use
	/// Target.
	/// </summary>
	public static void create(GameObject target, GameObject parent, Rebirth1.Model.EventInfo eventInfo, gv.EventQuotaData.Quota quota, gv.EventQuotaData.QuotaItem quotaItem)
	{
		GameObject item = PrefabFactory.create("Prefabs/UI/UI_RankingEventRewardItem"
		                                       , "UI_RankingEventRewardItem"
		                                       , parent);
		UI_RankingEventRewardItem node = item.GetComponent< UI_RankingEventRewardItem>();
		
		node.Target = target;
		node.setEventMissionRewardData(eventInfo ,quota, quotaItem);
	}
}
