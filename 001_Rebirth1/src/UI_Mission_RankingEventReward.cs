/*
 * Lists the reward tiers of the current event, one pulldown entry per tier that has rewards.
 * onEnter rebuilds the tier labels, sets the pulldown to the remembered choice and fills the list
 * for the tier whose label matches the pulldown value. Changing the pulldown stores the new
 * position and refills the list. setData refills at most once per frame: it raises ListUpdating,
 * and Update lowers it. The achievement panel is shown only for events that are not rankings.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Mission_RankingEventReward : MenuContents {
    
    [SerializeField]
    private GameObject eventItemParent;

    [SerializeField]
    private GameObject scrollView;

    [SerializeField]
    private GameObject eventAchieveRewardListParent;

	[SerializeField]
	private UILabel nowCountLabel;

	[SerializeField]
	private UILabel nowCount;

	[SerializeField]
	private UILabel nextCountLabel;

	[SerializeField]
	private UILabel nextCount;

	[SerializeField]
	private UIPopupList pullDownList;

	[SerializeField]
	private UIPopupList pullDownGroupList;

	[SerializeField]
	private GameObject achievementPanel;
    
    [SerializeField]
    private AudioClip audioClipPullDownListItem;

    /// <summary>
    /// pullDownStringList has labels only for tiers with entries and feeds the pulldown.
    /// quotaStringList has one label per tier, so a label's position there is its tier index in
    /// QuotaData.
    /// </summary>
    private List<string> pullDownStringList;
    private List<string> quotaStringList;
    /// <summary>
    /// Position of the chosen label in pullDownStringList; kept between visits.
    /// </summary>
    int currentIndex = 0;

    private EventInfo SelectedEventInfo {
        get;
        set;
    }

    private List<EventMission> EventMissionList {
        get;
        set;
    }

    private bool ListUpdating {
        get;
        set;
    }

	public override void onEnter(CompleteEventHandler handler) {
		base.onEnter(handler);

		destroyAllChilds (eventItemParent);

		createPulldownlistString();
		// A tier chosen before the quota data was replaced may lie past the rebuilt list; the
		// first tier is shown then.
		if (currentIndex >= pullDownStringList.Count) {
			currentIndex = 0;
		}

		// UI_EventItemの作成
		this.SelectedEventInfo = UniqueComponent<gv>.Instance.EventInfoData;
		UI_EventItem.create(gameObject, eventItemParent,this.SelectedEventInfo, true);

		// プルダウン更新
		if (UniqueComponent<gv> .Instance.EventQuota != null) {
            // The pulldown receives the pullDownStringList object itself.
            this.pullDownList.items = getLabels();
			// Every tier empty leaves no item to choose, and the list below stays empty.
			this.pullDownList.value = pullDownStringList.Count > 0 ? pullDownStringList[currentIndex].ToString() : null;
		}

		this.setData (getQuotaIndex());

		achievementPanel.SetActive (!SelectedEventInfo.IsRanking);
        startFadeIn();
    }
		
	/// <summary>
	/// Clears the flag each frame, so later calls to setData run again.
	/// </summary>
	void Update () {
		this.ListUpdating = false;
	}

    private void setData(int index) {

        if (this.ListUpdating) {
            return;
        }

        this.ListUpdating = true;

        if (!gameObject.activeSelf) {
            return;
        }

        // Old rows are removed before the tier's rows are built.
        destroyAllChilds(eventAchieveRewardListParent);

	// アイテムリスト作成
		// index is -1 when the pulldown value matches no key, and then no tier is listed.
		if (UniqueComponent<gv>.Instance.EventQuota != null && index >= 0) {
			// Builds one row for each item of each quota in the tier.
			List<gv.EventQuotaData.Quota> quotaList = UniqueComponent<gv>.Instance.EventQuota.QuotaData[index];

			foreach(gv.EventQuotaData.Quota quota in quotaList) {

				foreach(gv.EventQuotaData.QuotaItem quotaItem in quota.Items) {
					UI_RankingEventRewardItem.create(gameObject, eventAchieveRewardListParent, this.SelectedEventInfo, quota, quotaItem);
				}

			}
		}

		UnityLibs.NGUIUtils.resetScroll (this.scrollView, this.eventAchieveRewardListParent);
    }

	// プルダウンの各リストデータ作成
	private void createPulldownlistString(){

		this.quotaStringList = new List<string> ();
		this.pullDownStringList = new List<string> ();

		if(UniqueComponent<gv>.Instance.EventQuota != null) {
			// With tier 0 empty and tiers 1 and 2 filled, quotaStringList holds labels 0 to 2 and
			// the pulldown only labels 1 and 2.
			for(int index = 0; index < UniqueComponent<gv>.Instance.EventQuota.QuotaData.Count; index ++){
				this.quotaStringList.Add("Label_UI_Listbox_RankingEvent_Reward_" + index.ToString());

				if(UniqueComponent<gv>.Instance.EventQuota.QuotaData[index].Count > 0) {
					//アイテムが登録されている場合のみリストに加える
					this.pullDownStringList.Add("Label_UI_Listbox_RankingEvent_Reward_" + index.ToString());
				}
			}
		}
	}

	// プルダウンに登録する項目作成
	private List<string> getLabels() {

		return this.pullDownStringList;
	}

	// プルダウンリストで選択した項目により画面更新
	public void changeSelectedInfo() {
		Logger.info ("Click => changeSelectedInfo");

		if (this.pullDownList.isOpen) {
			Rebirth1.Sys.cSe.PlayOneShot (this.audioClipPullDownListItem);
		}

		// In that example, choosing label 2 stores position 1 here, while getQuotaIndex finds tier
		// 2.
		this.currentIndex = getCurrentIndex();

		this.setData (getQuotaIndex());
	}

	public void changeSelectedGroupInfo() {
		Logger.info ("Click => changeSelectedGroupInfo");

		}

	// プルダウンリストの選択項目取得
	public int getCurrentIndex(){

		for (int i = 0; i < this.quotaStringList.Count; i ++) {

			if (this.pullDownStringList[i].ToString() == this.pullDownList.value) {
				Logger.info("Click index => "+ i.ToString());

				return i;
			}

		}
		return -1;
	}

	// 選択された項目のクォータID取得
	public int getQuotaIndex(){

		for (int i = 0; i < this.quotaStringList.Count; i ++) {
			
			if(this.quotaStringList[i].ToString() == this.pullDownList.value) {
				Logger.info("Click index => "+ i.ToString());
				return i;
			}
		}
		return -1; 
	}
}
