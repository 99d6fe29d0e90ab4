/*
 * Shows a raid's helper ranking in a window. setData rebuilds a sorted list of helper rows plus a
 * separate row for the current player, and onClick_Confirm hides the window, clears both lists and
 * calls the optional close handler given to create.
 */
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Model;
using UnityLibs;

public class UI_RaidRankingWindow : MyMonoBehaviour
{
	public delegate void CloseEventHandler();
	
	private CloseEventHandler Handler { get; set; }
	
	
	[SerializeField] private UILabel helperValue;

	[SerializeField] private GameObject parentRanking;

	[SerializeField] private GameObject parentMyRanking;


	public static GameObject create(GameObject parent, RaidBase raidData, CloseEventHandler closeEventHandler = null)
	{
		GameObject item = PrefabFactory.create("Prefabs/UI/UI_RaidRankingWindow", null, parent);
		
		UI_RaidRankingWindow node = item.GetComponent< UI_RaidRankingWindow>();
		node.setData(raidData);

		node.Handler = closeEventHandler;

		return item;
	}


	public void setData(RaidBase raidData)
	{
		this.helperValue.text = string.Format(Localization.Get("Label_RaidHistory_HelperValue"), raidData.RescueUserNum);
						
		// Clearing both containers first lets setData run again on an open window without leaving
		// duplicate rows.
		this.destroyAllChilds(this.parentRanking);
		this.destroyAllChilds(this.parentMyRanking);
		
		// The player's own row is built from gv's profile plus the raid's own point, ranking and
		// ranking diff, not looked up in the list.
		RaidBase.RescueUser tempUser = new RaidBase.RescueUser();
		tempUser.AssetName		= UniqueComponent< gv>.Instance.My.UserIcon.AssetName;
		tempUser.Name			= UniqueComponent< gv>.Instance.My.Name;
		tempUser.Point			= raidData.Point;
		tempUser.PointRanking	= raidData.PointRanking;
		tempUser.RankingDiff	= raidData.RankingDiff;
		tempUser.Level			= UniqueComponent< gv>.Instance.My.Level;
		
		if (raidData.RescueUserRankingList != null)
		{
			// Sorting a copy leaves the raid data's list order unchanged. Rows are added in
			// ascending PointRanking, for example 1, 2, 5.
			List<RaidBase.RescueUser> tempList = new List<RaidBase.RescueUser>(raidData.RescueUserRankingList);
			if ((tempList != null) && (tempList.Count > 0))
			{
				tempList.Sort((x, y) => (int)(x.PointRanking - y.PointRanking));
				
				for (int i = 0; i < tempList.Count; i++)
				{
					UI_RaidHistoryRankingItem.create(this.gameObject, this.parentRanking, tempList[i], false);
				}

				// Lays out the children of parentRanking after all rows exist.
				NGUIUtils.reposition(this.parentRanking);
			}
		}
		
		GameObject temp = UI_RaidHistoryRankingItem.create(this.gameObject, this.parentMyRanking, tempUser, true);
		temp.transform.localPosition = Vector3.zero;
	}

	public void onClick_Confirm()
	{
		this.gameObject.SetActive(false);
		
		this.destroyAllChilds(this.parentRanking);
		this.destroyAllChilds(this.parentMyRanking);
		
		if (this.Handler != null)
		{
			this.Handler.Invoke();
		}
	}
}
