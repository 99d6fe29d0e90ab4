using UnityEngine;
using Rebirth1.Model;

public partial class UI_RaidHistoryRankingItem : MyMonoBehaviour
{
	[SerializeField] private GameObject userIcon;
	[SerializeField] private UILabel ranking;
	[SerializeField] private UILabel helpPoint;
	[SerializeField] private UILabel userLevel;
	[SerializeField] private UILabel userName;

	private GameObject Target { get; set; }

	private GameObject Parent { get; set; }


	/// <summary>
	/// One helper row; isMyUser marks the separate row for this user.
	/// </summary>
	public static GameObject create(GameObject target, GameObject parent, RaidBase.RescueUser userData, bool isMyUser = false)
	{
		GameObject item = PrefabFactory.create("Prefabs/UI/UI_RaidHistoryRankingItem", null, parent);
		
		UI_RaidHistoryRankingItem node = item.GetComponent< UI_RaidHistoryRankingItem>();
		node.setData(userData, isMyUser);
		
		node.Target = target;
		node.Parent = parent;
		
		return item;
	}

	/// <summary>
	/// A ranking of zero or below means unranked and shows as "---". The own row comes from the
	/// same data, so isMyUser needs nothing extra here.
	/// </summary>
	private void setData(RaidBase.RescueUser userData, bool isMyUser)
	{
		this.ranking.text = userData.PointRanking > 0 ? userData.PointRanking.ToString() : "---";
		this.helpPoint.text = userData.Point.ToString();
		this.userLevel.text = userData.Level.ToString();
		this.userName.text = userData.Name;
		AssetBundleHelper.Instance.loadIcon(this.userIcon, userData);
	}
}
