/*
 * Shows the player's ranking event result, first-half or final, with a timed title animation and a
 * panel of buttons. open skips straight to the callback when MyRanking is 0; otherwise it
 * activates, shows the fade sprite and requests event info. onGetEventInfoList stores the first
 * ranking event and starts loadSequence, which loads two asset-bundle sprites and then calls
 * setData. setData fills the labels and rewards, shows the title animation, and starts the
 * stopwatch that Update uses to reveal the panel. Every exit ends in close, which clears
 * IsResultAnnouncement and runs the callback.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using Rebirth1.Model;
using Rebirth1.Network;

public partial class RankingResult : UniqueComponent<RankingResult>, GetEventInfoListListener.IEventListener {

	public delegate void CompleteCallback();

	[SerializeField]
	private GameObject direction;					// 演出用オブジェクト
	[SerializeField]
	private GameObject panel;       				// 演出後の画面オブジェクト
	[SerializeField]
	private GameObject titleFirstHalf;				// 前半タイトル
	[SerializeField]
	private GameObject titleFinal;					// 終了タイトル
	[SerializeField]
	private GameObject result;		// リザルト
	[SerializeField]
	private float directionSec;						//ランキング中間発表の演出時間（秒単位）
	[SerializeField]
	private UILabel labelRankTitle;					// 順位タイトル説明文
	[SerializeField]
	private UILabel labelRank;						// 順位説明文
	[SerializeField]
	private UILabel labelRankingPointTitle;			// ポイントタイトル説明文
	[SerializeField]
	private UILabel labelRankingPoint;				// ポイント説明文
	[SerializeField]
	private UILabel labelCheckRanking;				// 順位確認ボタン
	[SerializeField]
	private UISprite sprite;						// 背景
	[SerializeField]
	private UISprite bgSprite;						// タイトル
	[SerializeField]
	private GameObject fadeSprite;					// フェードスプライト
	[SerializeField]
	private UITweener[] resultTweeners;				// ランキング発表・結果演出
	[SerializeField]
	private UILabel[] resultRewards;    		    // 報酬文

	
	// 時間計算
    private Stopwatch stopwatch;

	/// 演出中のSE再生を防止するフラグ
	private bool isPlayDirectionSe = false;
	/// 演出中のSE再生を防止するフラグ
	private bool isPlayBonusListSe = false;
	/// エラー時用のフラグ
	private bool isEventLastResult = false;

	//  アセットバンドル対応
	private bool isLoadedAssetBundleBgSprite = false;
	/// <summary>
	/// These flags are set by the load callbacks of loadSequence.
	/// </summary>
	private bool isLoadedAssetBundleSprite   = false;

	// --------------------------------------

	// ハンドラ
	private CompleteCallback Callback { get; set; }

	private void Start() {
        this.deactivate();
    }
	
	private void Update() {
		// The stopwatch exists only after setData, so nothing happens during the request or the
		// loading.
		if (this.stopwatch != null) {
			// ランキング中間発表演出
			if (this.direction.activeSelf) {
				// 指定秒数が超えたら画面タップされた時と同じ処理を行う
				if (this.stopwatch.ElapsedMilliseconds >= this.directionSec * 1000f) {
					// For example, directionSec = 3 fires at 3000 ms. onCLick_Title restarts the
					// stopwatch, so while direction stays active this fires again every 3 s and
					// only sets panel active again.
					this.onCLick_Title();
				}
			}
		}
	}
	
	public void open(CompleteCallback callback = null)
	{
		this.Callback = callback;
		// A ranking of 0 means there is nothing to announce, so the announcement flag is cleared
		// without showing anything.
		if (gv.Instance.RankingEventData.MyRanking != 0) {
            this.activate();
			this.fadeSprite.SetActive(true);
			RequestHelper.getEventInfoListByMissionCategory(this, GameEnum.MissionCategory.Event);
		} else {
			gv.Instance.IsResultAnnouncement = false;
			if (this.Callback != null) {
				this.Callback();
			}
		}
    }
	
	public void close()	{
        this.deactivate();
		// The result is seen (or there was none to show): the announcement is cleared, so the pop-up check the callback runs goes on to the next.
		gv.Instance.IsResultAnnouncement = false;
		if (this.Callback != null) {
			this.Callback();
		}
	}

	// アセットバンドル読込シーケンス
	public IEnumerator loadSequence() {
		// The flags are reset so that a repeated run doesn't see the results of an earlier load.
		this.isLoadedAssetBundleBgSprite = false;
		this.isLoadedAssetBundleSprite = false;
		
		// 背景スプライト
		AssetBundleHelper.Instance.loadSprite(this.bgSprite.gameObject, gv.Instance.EventInfoData.AssetName + "R1",  delegate(GameObject obj) {
			this.isLoadedAssetBundleBgSprite = true;
		});
		if (! this.isLoadedAssetBundleBgSprite) {
			// アセットバンドル読込中は待機
			yield return null;
		}
		
		// スプライト
		AssetBundleHelper.Instance.loadSprite(this.sprite.gameObject, gv.Instance.EventInfoData.AssetName + "R2", delegate(GameObject obj) {
			this.isLoadedAssetBundleSprite = true;
		});
		if (! this.isLoadedAssetBundleSprite) {
			// アセットバンドル読込中は待機
			yield return null;
		}

		// 表示内容を設定
		this.setData();
	}

	// 表示内容を設定して演出開始
	private void setData() {
		gv.RankingEventInfo ranking = gv.Instance.RankingEventData;
		// This one flag picks the title object, the three label strings and the quota table.
		this.isEventLastResult = ranking.RankingEventState == GameEnum.RankingEventState.LastResult;

		this.titleFirstHalf.SetActive(! this.isEventLastResult);
		this.titleFinal.SetActive(this.isEventLastResult);
		this.labelRankTitle.text = this.getRankingTitleString();
		this.labelRank.text = ranking.MyRanking.ToString();
		this.labelRankingPointTitle.text = this.getRankingPointTitleString();
		this.labelRankingPoint.text = ranking.MyPoint.ToString();
		this.labelCheckRanking.text = this.getRankingCheckString();

		// Rewards of the rank tier that holds my ranking (final or first-half tiers), one item a label.
		List<gv.EventQuotaData.QuotaItem> items = new List<gv.EventQuotaData.QuotaItem>();
		if (gv.Instance.EventQuota != null) {
			GameEnum.QuotaType type = this.isEventLastResult ? GameEnum.QuotaType.RankingEvent : GameEnum.QuotaType.RankingEventFirstHalf;
			// QuotaData is indexed by the quota type's integer value. With tiers 1–10 and 11–100
			// and MyRanking 15, only the second tier's items are added; overlapping tiers each add
			// their items.
			foreach (gv.EventQuotaData.Quota quota in gv.Instance.EventQuota.QuotaData[(int)type]) {
				if (quota.QuotaCount <= ranking.MyRanking && ranking.MyRanking <= quota.QuotaCountTo) {
					items.AddRange(quota.Items);
				}
			}
		}
		// Labels beyond the item count are hidden, and items beyond the label count aren't shown.
		// With 3 labels and 2 items, labels 0 and 1 are filled and label 2 is hidden.
		for (int i = 0; i < this.resultRewards.Length; i++) {
			this.resultRewards[i].gameObject.SetActive(i < items.Count);
			if (i < items.Count) {
				this.resultRewards[i].text = string.Format(Localization.Get("Label_Menu_Reward_Info"), Localization.Get(items[i].ItemName), items[i].ItemCount);
			}
		}

		// The panel stays hidden until the title is tapped or directionSec passes.
		this.direction.SetActive(true);
		this.result.SetActive(true);
		this.panel.SetActive(false);
		this.resetResultTweeners();

		this.stopwatch = new Stopwatch();
		this.stopwatch.Start();
	}

	// タイトルタップして演出終了
	public void onCLick_Title()	{
		// The stopwatch is restarted rather than stopped, so Update's timer keeps running.
		if (this.stopwatch != null) {
			this.stopwatch.Stop();
			this.stopwatch.Reset();
			this.stopwatch.Start();
		}
		this.panel.SetActive(true);
	}

	// 順位確認ボタンタップ
	public void onClick_CheckRanking() {
		this.direction.SetActive(false);
		this.result.SetActive(false);
		this.fadeSprite.SetActive(false);
		// The ranking list menu opens only when event info was found, and the screen closes either
		// way.
		if (gv.Instance.EventInfoData != null) {
			UniqueComponent<MenuController>.Instance.select("Menu_Mission_RankingEventRankingList", true);
		}
		this.close();
	}

	/// <summary>
	/// ランキングイベント情報リクエスト完了コールバック
	/// </summary>
	/// <param name="list"></param>
	public void onGetEventInfoList (List<EventInfo> list)
	{
		// ランキングイベント情報
		foreach (EventInfo eventInfo in list) {
			// The first ranking event wins. If none matches, EventInfoData keeps whatever it held
			// before.
			if(eventInfo.IsRanking) {
				gv.Instance.EventInfoData = eventInfo;
				break;
			}
		}
		if (gv.Instance.EventInfoData != null) {
			// 表示するもの
			this.StartCoroutine("loadSequence");
		}
		else {
			close();
		}
	}

	/// <summary>
	/// ランキングイベント情報リクエスト失敗
	/// </summary>
	public void onGetEventInfoListFailed() {
		Logger.error("===onGetEventInfoListFailed===");
		
		MenuHelper.processCommonError(218, delegate(CommonErrorHelper.Type type) {
			if(type == CommonErrorHelper.Type.Title) {
				MenuHelper.changeSceneTitle();
			}
		});
		this.close();
	}

	/// <summary>
	/// ランキング結果画面を閉じるボタンの処理
	/// </summary>
	public void onClick_Close() {
		this.direction.SetActive(false);
		this.result.SetActive(false);
		this.fadeSprite.SetActive(false);
		this.resetResultTweeners();
		this.close();
	}

	/// <summary>
	/// In the third branch neither the title animation nor the panel is showing, for example while
	/// sprites are still loading, so the screen closes directly.
	/// </summary>
	public void onClick_Default() {
		// 演出中
		if (this.direction.activeSelf) {
			this.onCLick_Title();
		}
		// リザルト演出後
		else if (this.panel.activeSelf) {
			this.onClick_Close();
		}
		// リザルト演出中
		else {
			this.close();
		}
	}

	// ランキングタイトルの文字列を取得
	private string getRankingTitleString() {
		// This method and the two below each choose the final key when the event state is
		// LastResult and the first-half key otherwise.
		if (gv.Instance.RankingEventData.RankingEventState == GameEnum.RankingEventState.LastResult) {
			return Localization.Get("Label_UI_RankingResult_Ranking_Final");
		}
		return Localization.Get("Label_UI_RankingResult_Ranking_First_Half");
	}

	// ランキングポイントタイトルの文字列を取得
	private string getRankingPointTitleString() {
		if (gv.Instance.RankingEventData.RankingEventState == GameEnum.RankingEventState.LastResult) {
			return Localization.Get("Label_UI_RankingResult_Ranking_Point_Final");
		}
		return Localization.Get("Label_UI_RankingResult_Ranking_Point_First_Half");
	}

	// ランキング確認の文字列を取得
	private string getRankingCheckString() {
		if (gv.Instance.RankingEventData.RankingEventState == GameEnum.RankingEventState.LastResult) {
			return Localization.Get("Label_UI_RankingResult_Check_Final");
		}
		return Localization.Get("Label_UI_RankingResult_Check_First_Half");
	}

	// 結果表示画面にあるアニメーションを最初に戻す
	private void resetResultTweeners() {
		// Each tweener is rewound and played again, so the result animation restarts from its
		// first frame.
		foreach( UITweener tween in this.resultTweeners ) {
			tween.ResetToBeginning();
			tween.Play();
		}
	}
}
