/*
 * Reveals the bars in m_ss one at a time, each fading in with its own sound; the valuation gauge
 * sits on the second-last bar and the clear rank on the last. Start hides all bars. Update runs a
 * countdown for each step that advances m_VisibleIdx, fades the current bar in and plays its sound
 * once. A touch shows everything, skips the gauge and ends the panel.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Network;
using Rebirth1.Common;

public class mbResultPanel1 : MonoBehaviour
{
	
	public enum eSe
	{
		Evalution = 0,
		S,
		A,
		B,
		C,
		ProgressGauge,
	};

	public mbRankBarParts[] m_ss;
	public bool m_DoneAll;
	public AudioClip[] m_Se;
	/// <summary>
	/// -1 means no bar is shown yet; the first FIRST_INTERVAL countdown moves it to 0.
	/// </summary>
	private int m_VisibleIdx = -1;
	private float m_TimeCount;
	private float m_TimeLap;
	private bool m_playedSe;
	private const float FIRST_INTERVAL = 1.0f;
	private const float VISIBLE_INTERVAL = 0.5f;
	private const float EVAL_INTERVAL = 1.0f;
	private const float FADEIN_TIME = 0.1f;

	private iAudioPlayer m_audioPlayer;

	private void SetVisible(int idx, float val)
	{
		GameObject obj = m_ss[idx].gameObject;
		Renderer[] rs = obj.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rs) {
			for (int i = 0; i < r.materials.Length; i++) {
				Material mtrl = r.materials[i];
				if (!mtrl.HasProperty("_Color")) {
					continue;
				}
				
				mtrl.SetColor("_Color", new Color(1, 1, 1, val));
			}
		}
		
	}
	
	// Use this for initialization
	void Start()
	{
		if (m_ss == null) {
			return;
		}
		
		m_TimeCount  = FIRST_INTERVAL;
		m_TimeLap    = 0;
		m_VisibleIdx = -1;
		m_DoneAll    = false;
		for (int i = 0; i < m_ss.Length; ++i) {
			SetVisible(i, 0);
		}
	}
	
	// Update is called once per frame
	void Update()
	{
		// 注：Start()で見えなくしたあとスタート、　そして全部終了後はずっと抜ける
		if (m_ss == null || m_DoneAll) {
			return;
		}
		// 注；表示がするしないを別のカウントで判定して、タッチ時にみせて終了処理
		if (m_TimeCount > 0 && cInput.GetTouchUp()) {
			for (int i = 0; i < m_ss.Length; ++i) {
				SetVisible(i, 1);
			}
			// The gauge is taken from the second-last bar, the same bar whose step starts it.
			mbValuationGauge gauge = m_ss[m_ss.Length - 2].gameObject.GetComponentInChildren<mbValuationGauge>();
			gauge.SkipAdvanceGauge();
			if (m_audioPlayer != null) {
				m_audioPlayer.Stop();
				m_audioPlayer = null;
			}
			
			m_DoneAll = true;
			return;
		}
		
		float deltaTime = Time.deltaTime;
		m_TimeCount -= deltaTime;
		m_TimeLap += deltaTime;
		// The fade runs for FADEIN_TIME plus one frame so that the final frame reaches alpha 1; at
		// 0.016 s per frame the lap reaches 0.112 and Clamp01 gives 1.
		if (m_TimeLap < FADEIN_TIME + deltaTime && m_VisibleIdx >= 0 && m_VisibleIdx < m_ss.Length) {
			if (!m_playedSe) {
				// On the last bar, the looping gauge sound stops and the S, A or B sound plays, or
				// the C sound for any other rank.
				if (m_VisibleIdx == m_ss.Length - 1) {
					if (m_audioPlayer != null) {
						m_audioPlayer.Stop();
						m_audioPlayer = null;
					}
					switch (cBattleParam.getMissionClearRank()) {
						case GameEnum.ClearRank.S:
							cSe.PlayOneShot(m_Se[(int)(eSe.S)]);
							break;
						case GameEnum.ClearRank.A:
							cSe.PlayOneShot(m_Se[(int)(eSe.A)]);
							break;
						case GameEnum.ClearRank.B:
							cSe.PlayOneShot(m_Se[(int)(eSe.B)]);
							break;
						default:
							cSe.PlayOneShot(m_Se[(int)(eSe.C)]);
							break;
					}
				} else if (m_VisibleIdx == m_ss.Length - 2) {
					m_audioPlayer = cSe.PlaySlot(m_Se[(int)(eSe.ProgressGauge)], true);
					mbValuationGauge gauge = m_ss[m_VisibleIdx].gameObject.GetComponentInChildren<mbValuationGauge>();
					gauge.StartAdvanceGauge();
				} else if (m_ss[m_VisibleIdx].gameObject.activeSelf && m_VisibleIdx < m_ss.Length - 3) {
					cSe.PlayOneShot(m_Se[(int)(eSe.Evalution)]);
				}
				m_playedSe = true;
			}
			
			SetVisible(m_VisibleIdx, Mathf.Clamp01(m_TimeLap / FADEIN_TIME));
		}
		
		if (m_TimeCount < 0) {
			++m_VisibleIdx;
			// With 5 bars, the steps to indices 0-2 are each followed by 0.5 s and indices 3-4 by
			// 1 s.
			m_TimeCount = m_VisibleIdx < m_ss.Length - 2 ? VISIBLE_INTERVAL : EVAL_INTERVAL;
			m_TimeLap   = 0;
			m_playedSe  = false;
		}
		
		if (m_VisibleIdx >= m_ss.Length) {
			m_DoneAll = true;
		}
		
	}
}
