/*
 * Provides a pull-down entry for ranking event lists that jumps to the player's own rank, a rank
 * position or a daily ranking. create sets the label and a click handler, and a click sends
 * onClickEventName to Target.
 */
using UnityEngine;

public class UI_RankingEventSelectItem : MyMonoBehaviour
{
	private delegate void ClickEventHandler();
	
	[SerializeField]
	private UILabel buttonLabel;
	
	private GameObject Target { get; set; }

	private ClickEventHandler handler { get; set; }

	private int StartRank { get; set; }

	private System.DateTime DailyDate { get; set; }

	public static void create(GameObject target, GameObject parent, string onClickEventName, int startRank = -1, bool isMySelf = false, System.DateTime dailyDate = new System.DateTime())
	{
		GameObject item = PrefabFactory.create("Prefabs/UI/UI_RankingEventSelectItem"
		                                       , "UI_RankingEventSelectItem"
		                                       , parent);
		UI_RankingEventSelectItem node = item.GetComponent< UI_RankingEventSelectItem>();
		
		node.Target = target;
		// Mode order: isMySelf wins, then any startRank other than -1, and otherwise daily mode
		// with dailyDate. The default dailyDate shows month 1, day 1 in the label.
		if(isMySelf)
		{
			node.buttonLabel.text = Localization.Get("Label_Menu_RankingEventRankingList_PullDown_MySelf");
			node.handler = () => { node.Target.SendMessage(onClickEventName); };
		}
		else if (startRank != -1)
		{
			node.buttonLabel.text = string.Format(Localization.Get("Label_Menu_RankingEventRankingList_PullDown_Ranking"),startRank);
			node.StartRank = startRank;
			// The lambda reads StartRank from the node at click time, so it sends the value stored
			// here, for example 101 for a rank button.
			node.handler = () => { node.Target.SendMessage(onClickEventName, node.StartRank); };
		}
		else
		{
			node.buttonLabel.text = string.Format(Localization.Get("Label_Menu_RankingEventRankingList_PullDown_Daily"),dailyDate.Month,dailyDate.Day);
			node.DailyDate = dailyDate;
			node.handler = () => { node.Target.SendMessage(onClickEventName, node.DailyDate); };
		}
	}
	
	public void onClick_SlelectButton()
	{
		// Only create sets handler, so the row must be built through create before it is clicked.
		this.handler.Invoke();
	}
}
