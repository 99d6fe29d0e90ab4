/*
 * Shows the player's raid history in three tabs: raids they met, raids they were asked to help
 * with, and ended raids. Clicking a tab clears the list and requests that tab's data. The response
 * then switches the tab's objects on, builds the items, shows the empty label for an empty list
 * and fades in. The active tab is saved in gv.LastRaidHistoryTab and reopened on the next onEnter.
 * The ended tab counts unclaimed rewards for the badge. Claiming a reward sends a request, shows a
 * result message and, once the message is confirmed, marks the item and decrements the count.
 * Choosing a battle fetches its mission and opens the mission-select menu in raid mode.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;
using Rebirth1.Duel;

public class UI_Mission_RaidHistory : MenuContents, AddRaidRewardListener.IEventListener, IGetMissionListener, IGetRunningRaidListListener, IGetRescueRaidListListener, IGetEndRaidListListener
{
	#region Define.

	/// <summary>
	/// Values are cast to and from the int in gv.LastRaidHistoryTab, so the member order fixes the
	/// stored numbers 0, 1 and 2.
	/// </summary>
	public enum RaidHistoryTab
	{
		EncountInfo,
		HelpInfo,
		EndInfo,
	}

	#endregion

	#region Variables.

	/// <summary>
	/// Each array holds the objects shown only while its tab is active, and the show methods switch
	/// them as groups.
	/// </summary>
	[SerializeField] GameObject[] encountTabObjects;
	[SerializeField] GameObject[] helpTabObjects;
	[SerializeField] GameObject[] endTabObjects;

	[SerializeField] GameObject scrollView;
	[SerializeField] GameObject parent;

	[SerializeField] UILabel defeatCountValue;

	// 受け取っていない報酬の数
	[SerializeField] GameObject endBadgeObj;
	[SerializeField] UILabel endBadgeValue;

	[SerializeField] GameObject runningNoneLabelObj;
	// ヘルプ
	[SerializeField] GameObject rescueNoneLabelObj;
	// 終わったもの
	[SerializeField] GameObject endNoneLabelObj;

	// ランキング表示
	[SerializeField] private GameObject rankingWindow;

	/// <summary>
	/// Set by onClick_EndGetReward and read by addRaidRewardRequest and onAddRaidReward, so a retry
	/// after an error re-sends the same raid and updates the same item.
	/// </summary>
	private EndRaid SelectedEndRaidData;
	private UI_RaidHistoryItem SelectedItem;

	#endregion

	#region Common.

	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);

		destroyAllChilds(parent);

		if(rankingWindow != null)
		{
			rankingWindow.SetActive(false);
		}

		UniqueComponent<gv>.Instance.SelectedRunningRaidData = null;
		UniqueComponent<gv>.Instance.SelectedRescueRaidData = null;
		// レイド討伐時に画面をタップして進むとRaid史が消えるため今回の新規はじめからのフラグをfalseにする
		UniqueComponent<gv>.Instance.IsRaidBossKilled = false;

		UniqueComponent<CommonInformation> .Instance.setClickBackHandler(onClick_Back);

		this.defeatCountValue.text = UniqueComponent<gv> .Instance.My.RaidKillCount.ToString();

		setEndBadge();

		// Restores the last tab. A stored value outside 0–2 matches no case, so no list is
		// requested and no fade-in starts from a response.
		switch ((RaidHistoryTab)UniqueComponent<gv>.Instance.LastRaidHistoryTab)
		{
			case RaidHistoryTab.EncountInfo:
				onClick_EncountTab();
				break;
			case RaidHistoryTab.HelpInfo:
				onClick_HelpTab();
				break;
			case RaidHistoryTab.EndInfo:
				onClick_EndTab();
				break;
		}

		Logger.warning("gv.Instance.IsAddRaidRouletteRewardFinish="+UniqueComponent<gv>.Instance.IsAddRaidRouletteRewardFinish);
		// The reward notice is shown once and the flag is cleared right away, so re-entering the
		// menu does not show it again.
		if(UniqueComponent<gv>.Instance.IsAddRaidRouletteRewardFinish)
		{
			string message = Localization.Get("Message_Raid_GetReward_Encounter");
			UniqueComponent<MessageBox>.Instance.open("", message,
				MessageBox.Kind.Ok, null, MessageBox.Selected.Ok,
				"Label_UI_Common_MessageBox_Message", "Label_MessageBox_Yes", "Label_MessageBox_No");

			// 戦闘が全て終わったのでここで初期化しておく
			UniqueComponent<gv>.Instance.IsAddRaidRouletteRewardFinish = false;
		}
	}

	public override void onLeave(CompleteEventHandler handler)
	{
		destroyAllChilds(parent);
		// 現状DestroyではEffectRootの子供からは消えないので事前に消しておく・・・
		Destroy(rankingWindow);

		base.onLeave(handler);
	}

	private void setEndBadge()
	{
		// The badge is hidden when the count is zero, but the label text is still updated.
		endBadgeObj.SetActive(UniqueComponent<gv>.Instance.NotRecieveRaidRewardCount > 0);
		endBadgeValue.text = UniqueComponent<gv>.Instance.NotRecieveRaidRewardCount.ToString();
	}

	#endregion

	#region Callback Event.

	public void onClick_Back()
	{
		// レイドランキング表示中の戻るボタンは、ランキングウィンドウを閉じます
		if(rankingWindow != null && rankingWindow.activeSelf)
		{
			rankingWindow.SetActive(false);
		}
		else
		{
			UniqueComponent<MenuController>.Instance.back();
		}
	}

	/// <summary>
	/// Shares the back path, so confirming closes the ranking window when it is open and otherwise
	/// leaves the menu.
	/// </summary>
	public void onClick_RankingConfirm()
	{
		onClick_Back();
	}

	#endregion

	#region Callback Event From API.

	public void onGetRunningRaidList(List<RunningRaid> list)
	{
		Logger.info("=== onGetRunningRaidList ===");

		// A response that arrives while the object is inactive builds nothing and skips the
		// fade-in.
		if (!gameObject.activeSelf)
		{
			return;
		}

	    // The kill-count panel is shown only on the encounter tab. The help and ended callbacks
	    // hide it.
	    this.defeatCountValue.gameObject.transform.parent.gameObject.SetActive(true);

		showEncountTab();
		createEncountList(list);

		runningNoneLabelObj.SetActive(list.Count == 0);

		startFadeIn();
	}

	private void createEncountList(List<RunningRaid> list)
	{
		destroyAllChilds(parent);

		if(list == null || list.Count == 0)
		{
			return;
		}

		// Sorts ascending by numeric UserRaidId, so ids 12, 3, 8 are shown as 3, 8, 12.
		list.Sort((RunningRaid x, RunningRaid y) => {return int.Parse(x.UserRaidId) - int.Parse(y.UserRaidId);});

		for(int i = 0; i < list.Count; i++)
		{
			UI_RaidHistoryItem.create(gameObject, parent, list[i], true);
		}

		UnityLibs.NGUIUtils.resetScroll(scrollView, parent);
	}

	public void onGetRescueRaidList(List<RescueRaid> list)
	{
		Logger.info("=== onGetRunningRaidList ===");

		if (!gameObject.activeSelf)
		{
			return;
		}

		this.defeatCountValue.gameObject.transform.parent.gameObject.SetActive(false);
		showHelpTab();
		createHelpList(list);

		rescueNoneLabelObj.SetActive(list.Count == 0);

		startFadeIn();
	}

	private void createHelpList(List<RescueRaid> list)
	{
		destroyAllChilds(parent);

		list.Sort((RescueRaid x, RescueRaid y) => {return int.Parse(x.UserRaidId) - int.Parse(y.UserRaidId);});

		for(int i = 0; i < list.Count; i++)
		{
			UI_RaidHistoryItem.create(gameObject, parent, list[i], true);
		}

		UnityLibs.NGUIUtils.resetScroll(scrollView, parent);
	}

	public void onGetEndRaidList(List<EndRaid> list)
	{
		Logger.info("=== onGetRunningRaidList ===");

		if (!gameObject.activeSelf)
		{
			return;
		}

		this.defeatCountValue.gameObject.transform.parent.gameObject.SetActive(false);
		showEndTab();
		createEndList(list);

		endNoneLabelObj.SetActive(list.Count == 0);
		setEndBadge();

		startFadeIn();
	}

	private void createEndList(List<EndRaid> list)
	{
		destroyAllChilds(parent);

		list.Sort(compareEndRaid);

		// The unclaimed count is rebuilt from the whole ended list each time. For five raids of
		// which two are NotReceive it ends at 2, and onGetEndRaidList then refreshes the badge.
		UniqueComponent<gv>.Instance.NotRecieveRaidRewardCount = 0;
		for(int i = 0; i < list.Count; i++)
		{
			UI_RaidHistoryItem.create(gameObject, parent, list[i], true);

			// 報酬受け取り前のものをカウント
			if(list[i].RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive)
			{
				UniqueComponent<gv>.Instance.NotRecieveRaidRewardCount += 1;
			}
		}

		UnityLibs.NGUIUtils.resetScroll(scrollView, parent);
	}

	// 1: 報酬を受け取ってない 2: レイドボスを倒した
	// 上記以外 ID順
	public int compareEndRaid(EndRaid lhs, EndRaid rhs)
	{
		// Ranks unclaimed raids first, then Received, then any other state. Raids with the same
		// state are ordered by ascending numeric UserRaidId. For example, Received id 5,
		// NotReceive id 9 and NotReceive id 2 sort as 2, 9, 5.
		if(lhs.RaidBossRewardState != rhs.RaidBossRewardState)
		{
			if(lhs.RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive)
			{
				return -1;
			}
			else if(rhs.RaidBossRewardState == GameEnum.RaidBossRewardState.NotReceive)
			{
				return 1;
			}
			else if(lhs.RaidBossRewardState == GameEnum.RaidBossRewardState.Received)
			{
				return -1;
			}
			else
			{
				return 1;
			}
		}

		// 昇順基準を逆にする場合はマイナス表示
		return int.Parse(lhs.UserRaidId) - int.Parse(rhs.UserRaidId);
	}

	#endregion

	#region Callback Event.

	public void onCreate_Item(UI_RaidHistoryItem item, GameObject go)
	{
	}

	/// <summary>
	/// The old tab's items are cleared and the scroll reset before the request. The tab objects
	/// switch only when the response arrives.
	/// </summary>
	public void onClick_EncountTab()
	{
		destroyAllChilds(parent);

		UnityLibs.NGUIUtils.resetScroll(scrollView, parent);

		RequestHelper.getRunningRaidList(this);
	}

	public void onClick_HelpTab()
	{
		destroyAllChilds(parent);

		UnityLibs.NGUIUtils.resetScroll(scrollView, parent);

		RequestHelper.getRescueRaidList(this);
	}

	public void onClick_EndTab()
	{
		destroyAllChilds(parent);

		UnityLibs.NGUIUtils.resetScroll(scrollView, parent);

		RequestHelper.getEndRaidList(this);
	}

	/// <summary>
	/// Hides the other tabs' objects and all three empty labels, then shows this tab's objects. It
	/// records the tab in gv so the next onEnter reopens it. The caller sets the empty label
	/// afterwards.
	/// </summary>
	public void showEncountTab()
	{
		foreach(GameObject go in helpTabObjects)
		{
			go.SetActive(false);
		}
		foreach(GameObject go in endTabObjects)
		{
			go.SetActive(false);
		}

		runningNoneLabelObj.SetActive(false);
		rescueNoneLabelObj.SetActive(false);
		endNoneLabelObj.SetActive(false);

		foreach(GameObject go in encountTabObjects)
		{
			go.SetActive(true);
		}

		UniqueComponent<gv>.Instance.LastRaidHistoryTab = (int)RaidHistoryTab.EncountInfo;
	}

	public void showHelpTab()
	{
		foreach(GameObject go in encountTabObjects)
		{
			go.SetActive(false);
		}
		foreach(GameObject go in endTabObjects)
		{
			go.SetActive(false);
		}

		runningNoneLabelObj.SetActive(false);
		rescueNoneLabelObj.SetActive(false);
		endNoneLabelObj.SetActive(false);

		foreach(GameObject go in helpTabObjects)
		{
			go.SetActive(true);
		}

		UniqueComponent<gv>.Instance.LastRaidHistoryTab = (int)RaidHistoryTab.HelpInfo;
	}

	public void showEndTab()
	{
		foreach(GameObject go in encountTabObjects)
		{
			go.SetActive(false);
		}
		foreach(GameObject go in helpTabObjects)
		{
			go.SetActive(false);
		}

		runningNoneLabelObj.SetActive(false);
		rescueNoneLabelObj.SetActive(false);
		endNoneLabelObj.SetActive(false);

		foreach(GameObject go in endTabObjects)
		{
			go.SetActive(true);
		}

		UniqueComponent<gv>.Instance.LastRaidHistoryTab = (int)RaidHistoryTab.EndInfo;
	}

	/// <summary>
	/// Stores the raid in gv and requests its mission. onGetMission finishes the move to mission
	/// select, using the user raid id placed on the bridge here.
	/// </summary>
	public void onClick_EncountBattle(UI_RaidHistoryItem item)
	{
		Logger.info("Click => EncountBattle");

		UniqueComponent<gv>.Instance.SelectedRunningRaidData = item.RunningRaidData;
		RequestHelper.getMission(this, item.RunningRaidData.MissionId);//current mission

		cMissionStartBridge.userRaidId = item.RunningRaidData.UserRaidId;
	}

	public void onClick_RescueBattle(UI_RaidHistoryItem item)
	{
		Logger.info("Click => HelpBattle");

		UniqueComponent<gv>.Instance.SelectedRescueRaidData = item.RescueRaidData;
		RequestHelper.getMission(this, item.RescueRaidData.MissionId);//current mission

		cMissionStartBridge.userRaidId = item.RescueRaidData.UserRaidId;
	}

	public void onClick_EndGetReward(UI_RaidHistoryItem item)
	{
		Logger.info("Click => EndGetReward");

		// Only ended-raid items start a claim. The item and its data are kept for the response and
		// for a retry.
		if(item.EndRaidData != null)
		{
			SelectedItem = item;
			SelectedEndRaidData = item.EndRaidData;

			addRaidRewardRequest();//ここで、報酬を受け取る。
		}
	}

	public void onClick_Item(UI_RaidHistoryItem item)
	{
		Logger.info("Click => Item");

        // Chooses the raid data in the order running, rescue, ended. The ranking window is created
        // on the first click and reused on later clicks with the new data.
        RaidBase raidBase;
        if (item.RunningRaidData != null)
        {
            raidBase = item.RunningRaidData;
        }
        else if (item.RescueRaidData != null)
        {
            raidBase = item.RescueRaidData;
        }
        else
        {
            raidBase = item.EndRaidData;
        }

	    if(rankingWindow == null)
        {
            rankingWindow = UI_RaidRankingWindow.create(gameObject, raidBase, null);
        }
        else
        {
            rankingWindow.SetActive(true);
	        rankingWindow.GetComponent<UI_RaidRankingWindow>().setData(raidBase);
	    }

	}

	#endregion

	#region Utility.

	void startRoulette()
	{
		UniqueComponent<gv>.Instance.HttpRequestLoadingViewer = null;
		StartCoroutine(cRaidRoulette.Sequence());

	}

	/// <summary>
	/// For another user's raid, that user's id is sent with the raid id. For the player's own raid,
	/// null is sent instead.
	/// </summary>
	private void addRaidRewardRequest()
	{
		if (SelectedEndRaidData.UserId != UniqueComponent<gv> .Instance.My.UserId)
		{
			RequestHelper.addRaidReward(this, SelectedEndRaidData.UserRaidId, SelectedEndRaidData.UserId);
		}
		else
		{
			RequestHelper.addRaidReward(this, SelectedEndRaidData.UserRaidId, null);
		}
	}

	public void onAddRaidReward(AddRaidRewardResponse response)
	{
		string message = string.Empty;
		// The message key depends on whose raid it is, IsOverKill, IsKill, Point and whether the
		// clear reward was already taken. For example, a helper with IsOverKill true and Point 0
		// gets HelperOverKillOnly.
		if (SelectedEndRaidData.UserId == UniqueComponent<gv>.Instance.My.UserId)
		{
			if (!SelectedEndRaidData.IsOverKill)
			{
				if (response.IsAlreadyGotClearReward)
				{
					message = "Message_Raid_GetReward_EncounterHistoryGotClearReward";
				}
				else
				{
					message = "Message_Raid_GetReward_EncounterHistory";
				}
			}
			else
			{
				if (SelectedEndRaidData.IsKill)
				{
					message = "Message_Raid_GetReward_EncounterHistoryOverKill";
				}
				else
				{
					message = "Message_Raid_GetReward_EncounterHistoryOverKillOnly";
				}
			}
		}
		else
		{
			if (!SelectedEndRaidData.IsOverKill)
			{
				message = "Message_Raid_GetReward_Helper";
			}
			else
			{
				if (SelectedEndRaidData.Point > 0 && SelectedEndRaidData.IsKill)
				{
					message = "Message_Raid_GetReward_HelperOverKill";
				}
				else
				{
					message = "Message_Raid_GetReward_HelperOverKillOnly";
				}
			}
		}

		UniqueComponent<MessageBox>.Instance.open("", Localization.Get(message), MessageBox.Kind.Ok, (selected) =>
		{
			// The item is marked received and the count lowered only after the message is
			// confirmed. Mathf.Max keeps the count from dropping below 0.
			SelectedItem.setRecieved();
			UniqueComponent<gv>.Instance.NotRecieveRaidRewardCount = Mathf.Max(UniqueComponent<gv>.Instance.NotRecieveRaidRewardCount - 1, 0);
			setEndBadge();
		}, MessageBox.Selected.Ok, "Label_UI_Common_MessageBox_Message", "Label_MessageBox_Yes", "Label_MessageBox_No");
	}

	public void onAddRaidRewardFailed(int errorCode)
	{
		Logger.error("===call onAddRaidRewardFailed===");

		// Codes 257 and 260 show their own error text. Any other code goes to the common handler,
		// where Title returns to the title scene and Retry re-sends the stored claim.
		switch (errorCode)
		{
			case 257:	// ギフトBOX満杯
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Gift_Box_Already_Full"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok");
				break;
			case 260:	// 報酬受け取り失敗
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Raid_Not_Exist"), MessageBox.Kind.Ok, null, MessageBox.Selected.No, "Label_MessageBox_Ok");
				break;
			default:
				MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type)
				{
					if (type == CommonErrorHelper.Type.Title)
					{
						MenuHelper.changeSceneTitle();
					}
					else if (type == CommonErrorHelper.Type.Retry)
					{
						addRaidRewardRequest();
					}
				});
				break;
		}
	}

	#endregion

	#region Callback Event From API.

	public void onGetMission(Mission mission)
	{
		UniqueComponent<gv> .Instance.MissionData = mission;
		// Clears the chapter, supporter, event mission and event info in gv so mission select does
		// not reuse them for this raid. isRaid is set true after the menu is selected.
		UniqueComponent<gv> .Instance.SelectChapterData = null;
		UniqueComponent<gv> .Instance.SupporterData = null;
		UniqueComponent<gv> .Instance.SelectedEventMissionData = null;
		UniqueComponent<gv> .Instance.EventInfoData = null;

		UniqueComponent<MenuController>.Instance.select("Menu_MissionSelect", true);
		cMissionStartBridge.isRaid = true;
	}

	#endregion
}
