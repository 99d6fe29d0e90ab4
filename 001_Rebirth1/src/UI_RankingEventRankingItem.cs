/*
 * Shows one entry in a ranking event list with name, rank and total score, and can hide its
 * content while it is outside a vertical band.
 */
using UnityEngine;

public class UI_RankingEventRankingItem : MyMonoBehaviour
{

	[SerializeField]
	private UILabel name;
	[SerializeField]
	private UILabel ranking;
	[SerializeField]
	private UILabel point;
	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private GameObject topObject = null;
	[SerializeField]
	private float enableTop = 0f;
	[SerializeField]
	private float enableBottom = 0f;

	private GameObject Target { get; set; }
	private bool ForceEnable { get; set; }

	public static GameObject create(GameObject target, GameObject parent,Rebirth1.Network.GetRankingResponse.Ranking rankingInfo, bool forceEnable = true)
	{
		// The instance name carries the rank, for example "UI_RankingEventRankingItem - rank_12",
		// which tells rows apart in the hierarchy.
		GameObject item = PrefabFactory.create("Prefabs/UI/UI_RankingEventRankingItem"
		                                       , "UI_RankingEventRankingItem - rank_" +  rankingInfo.Rank
		                                       , parent);
		UI_RankingEventRankingItem node = item.GetComponent<  UI_RankingEventRankingItem>();
		
		node.Target = target;
		node.ForceEnable = forceEnable;
		node.setData(rankingInfo);
		return item;
	}

	/// <summary>
	/// With ForceEnable false, topObject is shown only while world y lies strictly between
	/// enableBottom and enableTop, and hidden once it leaves. Exactly on a bound, nothing changes.
	/// If both bounds stay at 0, the show test can never pass.
	/// </summary>
	private void Update()
	{
		if(this.ForceEnable) return;

		if(this.topObject.activeSelf)
		{
			if( this.gameObject.transform.position.y > this.enableTop
				|| this.gameObject.transform.position.y < this.enableBottom)
			{
				this.topObject.SetActive(false);
			}
		}
		else
		{
			if(this.gameObject.transform.position.y < this.enableTop)
			{
				if(this.gameObject.transform.position.y > this.enableBottom)
				{
					this.topObject.SetActive(true);
				}
			}
		}
	}

	public void setData( Rebirth1.Network.GetRankingResponse.Ranking rankingInfo)
	{
		this.name.text = rankingInfo.Name;
		// Rank 0 or below displays as "---".
		this.ranking.text = rankingInfo.Rank > 0 ? rankingInfo.Rank.ToString() : "---";
		this.point.text = rankingInfo.TotalScore.ToString();
		AssetBundleHelper.Instance.loadSprite(this.icon.gameObject, rankingInfo.AssetBundleName);
	}
}
