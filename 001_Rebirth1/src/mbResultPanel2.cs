using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Network;
using Rebirth1.Common;

/// <summary>
/// Shows score, bonus time and funds, then finishes after 1 s or on a tap.
/// </summary>
public class mbResultPanel2 : MonoBehaviour
{
	public mbPanel2Parts  m_s1;			///< 点数
	public mbPanel2Parts  m_s2;			///< ボーナスタイム
	public mbPanel2Parts  m_s3;			///< 資金追加
	public mbRankBarParts[] m_ss;
	public bool m_DoneAll;
	private float m_Time;
	
	// Use this for initialization
	void Start()
	{
		m_DoneAll= false;
		m_Time= 1.0f;
	}
	
	// Update is called once per frame
	void Update()
	{
		if (m_DoneAll) {
			return;
		}
		
		// A tap finishes the panel at once without waiting for the timer.
		if (cInput.GetTouchUp()) {
			m_DoneAll = true;
			return;
		}
		
		m_Time -= Time.deltaTime;
		if (m_Time <= 0) {
			m_DoneAll = true;
		}
	}
}
