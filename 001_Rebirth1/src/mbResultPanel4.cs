/*
 * Runs the ranking-event result panel. Start builds a framed window with the event banner and a
 * first page showing points, total points, rank change and bonus badges, and starts loading the
 * reward icons. Update waits one second and for the icons, then shows the ahead object of the
 * panel passed to SetPanel0. After that, each touch swaps in the next reward page until every
 * reward has been shown, and then IsBusy returns false. The field defaults fill the pages unless
 * cDebugSetting.isCCSMenu is set and response data is present.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Network;
using Rebirth1.Common;
using Rebirth1_Debug;

public class mbResultPanel4 : MonoBehaviour
{
	/// <summary>
	/// Cleared in Start and set once the touch after the last page arrives; IsBusy returns its
	/// inverse.
	/// </summary>
	private bool m_DoneAll = false;
	private float m_WaitTime = 1.0f;
	/// <summary>
	/// Counts touches: page 0 is the points page, and page n shows reward n-1.
	/// </summary>
	private int m_Pages = 0;
	private GameObject m_Window = null;
	private GameObject m_Panel1 = null;
	private GameObject m_Panel2 = null;
	private bool m_IconLoaded = false;
	/// <summary>
	/// Must be set through SetPanel0 before the wait ends, because Update calls it with no null
	/// check.
	/// </summary>
	private mbResultPanel0 m_Panel0;
	private bool m_ShowAhead = false;

	/// <summary>
	/// The defaults below are what the pages show whenever Start or Update does not copy values
	/// from the mission-end response.
	/// </summary>
	private int   m_BannerId = 1;
	private long  m_RankPoint = 123456L;
	private long  m_TotalRankPoint = 12345600L;
	private long  m_PrevRank = 0L;
	private long  m_NowRank = 24680L;
	private bool  m_BonusTime = true;
	private float m_Boost = 1.0f;

	/// <summary>
	/// The number of reward pages after the points page; it decides which touch ends the panel.
	/// </summary>
	private int   m_RewardCount = 2;
	private long  m_RewardPoint = 100000L;
	private string m_RewardIcon = "iWeapon0001";
	private string m_RewardName = "【アイテム名○○】";
	private long  m_RewardNum = 1L;

	public void SetPanel0(mbResultPanel0 panel)
	{
		m_Panel0 = panel;
	}

	public bool IsBusy()
	{
		return !m_DoneAll;
	}
	
	// Use this for initialization
	void Start()
	{
		m_DoneAll = false;
		m_WaitTime = 1.0f;
		m_ShowAhead = false;
		m_Pages = 0;

		// Response values replace the defaults only when the flag is set and ranking event data
		// exists; m_Boost keeps its default here.
		if( cDebugSetting.isCCSMenu &&
		    gv.Instance.EventInfoData != null &&
			gv.Instance.EventInfoData.IsRanking ) {
			m_BannerId = cBattleParam.GetEventBannerId();
			EndMissionResponse res = cMissionEndBridge.endMissionRes;
			if( res != null ) {
				m_RankPoint      = res.EventMissionGetScore;
				m_TotalRankPoint = res.AfterEventScore;
				m_PrevRank       = res.BeforeEventRank;
				m_NowRank        = res.AfterEventRank;
				m_BonusTime      = res.IsBonusTime;
				// A null reward list counts as zero, so icon loading is skipped and the first
				// touch after the wait ends the panel.
				m_RewardCount    = (res.EventCommonRewards != null)? res.EventCommonRewards.Count: 0;
			}
		}
		// While loadIcon runs, m_IconLoaded stays false and Update returns before reading any
		// touch.
		if( m_RewardCount > 0 ) {
			m_IconLoaded = false;
			StartCoroutine(loadIcon());
		}
		else {
			m_IconLoaded = true;
		}
		// setup must run first because it creates m_Window, the parent of the first page.
		setup();
		m_Panel1 = setupPanel1(m_Window);
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_DoneAll) {
			return;
		}

		if (m_WaitTime > 0) {
			m_WaitTime -= Time.deltaTime;
			return;
		}

		if (!m_IconLoaded) {
			return;
		}
		if (!m_ShowAhead) {
			// Shown a single time, on the first frame where both the wait and icon loading are
			// over.
			m_Panel0.setAheadVisible(true);
			m_ShowAhead = true;
		}
		if( cInput.GetTouchUp() ) {
			Common.AudioStore.playOneShot("se_ui_tap_general");
			++m_Pages;
			// With 2 rewards, touches 1 and 2 show rewards 0 and 1. Touch 3 makes m_Pages 3 > 2
			// and ends the panel before anything is destroyed, so the last page stays on screen.
			if (m_Pages > m_RewardCount) {
				m_DoneAll = true;
				return;
			}
			// Both page objects are destroyed before the new page is built, so the window holds
			// one page at a time.
			if (m_Panel1 != null) {
				Destroy(m_Panel1);
				m_Panel1 = null;
			}
			if (m_Panel2 != null) {
				Destroy(m_Panel2);
				m_Panel2 = null;
			}
			if( cDebugSetting.isCCSMenu ) {
				int rewardIdx = m_Pages - 1;
				EndMissionResponse res = cMissionEndBridge.endMissionRes;
				// The first reward page reads entry 0. Only the first information entry supplies
				// the icon, name and count, and when a reward has no entries the previous page's
				// values stay.
				if( res != null && rewardIdx < res.EventCommonRewards.Count ) {
					m_RewardPoint = res.EventCommonRewards[rewardIdx].EventRewardThreshold;
					if( res.EventCommonRewards[rewardIdx].EventRewardInformationDataList != null &&
					    res.EventCommonRewards[rewardIdx].EventRewardInformationDataList.Count > 0 ) {
						m_RewardIcon = res.EventCommonRewards[rewardIdx].EventRewardInformationDataList[0].AssetName;
						m_RewardName = Localization.Get(res.EventCommonRewards[rewardIdx].EventRewardInformationDataList[0].Name);
						m_RewardNum  = res.EventCommonRewards[rewardIdx].EventRewardInformationDataList[0].Count;
					}
				}
			}
			m_Panel2 = setupPanel2(m_Window);
		}
	}

	private void setup() {
		// The window is 1279.5 by 512, centred on this object; the banner placement below uses the
		// same 512 height.
		m_Window = genWindow(new Rect(0, 0, 1279.5f, 512), gameObject);
		
		GameObject banner = cIconManager.GenerateObj(eIcon.EVENT_BANNERS, m_BannerId, eOriginIs.CENTER);
		if (banner != null) {
			banner.transform.parent        = m_Window.transform;
			// Puts the banner's top 48 units below the window top; a 128-high banner centres at
			// (512-128)/2-48 = 144, so its top edge is at 208 against the window's 256.
			banner.transform.localPosition = new Vector3( 0, (512 - cIconManager.GetHeight(eIcon.EVENT_BANNERS))/2 - 48, 0 );
			banner.transform.localScale    = Vector3.one;
		}
	}
	
	private GameObject setupPanel1(GameObject win) {
		GameObject panel = new GameObject("Panel1");
		panel.transform.parent = win.transform;
		panel.transform.localPosition = Vector3.zero;
		panel.transform.localScale    = Vector3.one;
		
		float hw = cIconManager.GetWidth(eIcon.EVENT_BANNERS);
		genLine(0, 16, hw, panel); // 中央線
		genLine(0, -80, hw, panel); // 列挙部分線
		genLine(0, -176, hw, panel); // 下部分線
		
		cChaseDuelAtlas atlas = cChaseDuelAtlas.instance;
		
		// arrow部分
		GameObject arrow = atlas.GenerateObj("arrow_gold", Color.white, new Vector3(0, -194, 0.5f), eOriginIs.CENTER, 0, 0, false);
		arrow.transform.parent = panel.transform;
		arrow.transform.localScale = Vector3.one;
		
		// ポイント
		genString(22, -hw / 2, 32, Localization.Get("Ranking_Result_Point"), eOriginIs.LEFT_MIDDLE, panel);
		genString(24, hw / 2, 0, String.Format("{0} "+Localization.Get("Ranking_Result_Pts"), m_RankPoint), eOriginIs.RIGHT_MIDDLE, panel);
		
		// トータルポイント
		genString(22, -hw / 2, -64, Localization.Get("Ranking_Result_Total"), eOriginIs.LEFT_MIDDLE, panel);
		genString(24, hw / 2,  -96, String.Format("{0} "+Localization.Get("Ranking_Result_Pts"), m_TotalRankPoint), eOriginIs.RIGHT_MIDDLE, panel);
		
		// ランキング順位
		genString(22, -hw / 2, -160, Localization.Get("Ranking_Result_Rank"), eOriginIs.LEFT_MIDDLE, panel);
		// A previous rank of 0 or less shows as "--" and adds no up or down text.
		genString(24, -32, -192, String.Format("{0} "+Localization.Get("Ranking_Result_Unit"), m_PrevRank > 0 ? m_PrevRank.ToString() : "--"), eOriginIs.RIGHT_MIDDLE, panel);
		genString(32, 160, -192, String.Format("{0}", m_NowRank), eOriginIs.RIGHT_MIDDLE, panel);
		genString(24, 176, -192, Localization.Get("Ranking_Result_Unit"), eOriginIs.LEFT_MIDDLE, panel);
		if (m_PrevRank > 0) {
			// A drop in the rank number uses the Up text with the difference: previous 120 and now
			// 100 gives 20. Equal ranks add nothing.
			if (m_PrevRank - m_NowRank > 0) {
				genString(24, hw / 2 + 64, -192, String.Format(Localization.Get("Ranking_Result_Up"), m_PrevRank - m_NowRank), eOriginIs.RIGHT_MIDDLE, panel);
			} else if (m_PrevRank - m_NowRank < 0) {
				genString(24, hw / 2 + 64, -192, String.Format(Localization.Get("Ranking_Result_Down"), m_NowRank - m_PrevRank), eOriginIs.RIGHT_MIDDLE, panel);
			}
		}
		
		if (m_BonusTime) {
			GameObject bonus = atlas.GenerateObj("bonus_r_orange", Color.white, new Vector3(50, 36, 0.5f), eOriginIs.CENTER, 0, 0, false);
			bonus.transform.parent = panel.transform;
			bonus.transform.localScale = Vector3.one;
			genString(18, 50, 36, Localization.Get("Ranking_Result_BonusTime"), eOriginIs.CENTER, bonus);
		}

		// The boost badge appears only when m_Boost is above 1.0.
		if (m_Boost > 1.0f) {
			GameObject boost = atlas.GenerateObj("bonus_r_blue", Color.white, new Vector3(230, 36, 0.5f), eOriginIs.CENTER, 0, 0, false);   
			boost.transform.parent = panel.transform;
			boost.transform.localScale = Vector3.one;
			genString(18, 230, 36, String.Format(Localization.Get("Ranking_Result_BoostRate"),m_Boost), eOriginIs.CENTER, boost);
		}

		return panel;
	}

	private GameObject setupPanel2(GameObject win) {
		GameObject panel = new GameObject("Panel2");
		panel.transform.parent = win.transform;
		panel.transform.localPosition = Vector3.zero;
		panel.transform.localScale    = Vector3.one;
		
		float hw = cIconManager.GetWidth(eIcon.EVENT_BANNERS);
		// The icon is looked up by the asset name that loadIcon queued; if the lookup gives null,
		// the page is built without it.
		GameObject logo = cIconManager.GenerateObj(m_RewardIcon, "RewardIcon", eOriginIs.CENTER);
		if (logo != null) {
			logo.transform.parent        = panel.transform;
			logo.transform.localPosition = new Vector3( 0, -80, 0);
			logo.transform.localScale    = Vector3.one;
		}

		genLine(0, 32, hw, panel); // 中央線
		
		genString(22, 0, 48, Localization.Get("Ranking_Result_Total"), eOriginIs.CENTER, panel);
		genString(32, -8, 0, String.Format("{0}", m_RewardPoint), eOriginIs.RIGHT_MIDDLE, panel);
		genString(24, 8, 0, Localization.Get("Ranking_Result_RewardPoint"), eOriginIs.LEFT_MIDDLE, panel);
		
		genString(24, 0, -160, String.Format(Localization.Get("Ranking_Result_RewardGet"), m_RewardName, m_RewardNum), eOriginIs.CENTER, panel);
		genString(20, 0, -192, Localization.Get("Ranking_Result_Present"), eOriginIs.CENTER, panel);
		
		return panel;
	}

	private GameObject genString(int size, float x, float y, String str, eOriginIs origin, GameObject top) {
		cTextObjParam param = new cTextObjParam();
		param.fontSize = size;
		cTextObj to = new cTextObj(param);
		GameObject obj = to.GenerateObj(str, origin);
		obj.transform.parent        = top.transform;
		obj.transform.localPosition = new Vector3(x, y, 0);
		obj.transform.localScale    = Vector3.one;
		return obj;
	}

	private GameObject genWindow(Rect r, GameObject top) {
		GameObject window = new GameObject("Window");
		window.transform.parent = top.transform;
		window.transform.localPosition = Vector3.zero;
		window.transform.localScale    = Vector3.one;
		cChaseDuelAtlas atlas = cChaseDuelAtlas.instance;
		string[] names    = new string[] {
			"result_win1", "result_win2", "result_win3"
		};
		cAtlasInfo[] infos = new cAtlasInfo[] {
			atlas.GetInfo(names[0]), atlas.GetInfo(names[1]), atlas.GetInfo(names[2]),
		};
		// The frame is three stretched atlas pieces: top and bottom keep their texture heights at
		// the edges and the middle takes the rest. Height 512 with 32-high ends gives a 448
		// middle, with the ends centred at ±240.
		GameObject[] objs  = new GameObject[] {
			atlas.GenerateObj(names[0], Color.white, new Vector3(r.x, r.y + (r.height - infos[0].texHei) / 2, 1), eOriginIs.CENTER, r.width, infos[0].texHei, true), 
			atlas.GenerateObj(names[1], Color.white, new Vector3(r.x, r.y, 1), eOriginIs.CENTER, r.width, r.height - infos[0].texHei - infos[2].texHei, true),
			atlas.GenerateObj(names[2], Color.white, new Vector3(r.x, r.y - (r.height - infos[2].texHei) / 2, 1), eOriginIs.CENTER, r.width, infos[2].texHei, true) 
		};
		for (int i = 0; i < names.Length; ++i) {
			objs[i].transform.parent = window.transform;
			objs[i].transform.localScale = Vector3.one;
		}
		return window;
	}
	
	private GameObject genLine(float x, float y, float w, GameObject top) {
		cCommonLine cl  = new cCommonLine();
		GameObject obj  = cl.generateObj(eLineKind.ONE, w, eOriginIs.CENTER);
		obj.transform.parent        = top.transform;
		obj.transform.localPosition = new Vector3(x, y, 0);
		obj.transform.localScale    = Vector3.one;
		return obj;
	}

	IEnumerator loadIcon() {
		// With the flag set, every information entry of every reward is queued; otherwise only the
		// default icon name is.
		if( cDebugSetting.isCCSMenu ) {
			EndMissionResponse res = cMissionEndBridge.endMissionRes;
			if( res != null &&
				res.EventCommonRewards != null ) {
				for( int i = 0; i < res.EventCommonRewards.Count; ++i ) {
					if( res.EventCommonRewards[i].EventRewardInformationDataList != null ) {
						for( int j = 0; j < res.EventCommonRewards[i].EventRewardInformationDataList.Count; ++j ) {
							cIconManager.RegistLoad(res.EventCommonRewards[i].EventRewardInformationDataList[j].AssetName);
						}
					}
				}
			}
		}
		else {
			cIconManager.RegistLoad(m_RewardIcon);
		}
		// Checks once per frame until the icon manager has nothing loading, then lets Update
		// continue.
		while (cIconManager.IsLoading()) {
			yield return null;
		}
		m_IconLoaded = true;
		yield return null;
	}
}
