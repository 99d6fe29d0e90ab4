using UnityEngine;

/// <summary>
/// Auto-regene support skill: every m_TimerMax seconds of the race heals m_HealValue of the
/// player's max HP.
/// </summary>
public class mbChaseRegene : MonoBehaviour
{
	public float m_Timer;
	public float m_TimerMax = 1.0f;
	public float m_HealValue;

	cMakeMap m_MakeMap;

	void Start()
	{
		m_MakeMap = GetComponent<cMakeMap>();
	}

	void Update()
	{
		if (m_MakeMap == null || !m_MakeMap.IsRaceStatRace() || m_MakeMap.ChasePlayer == null) {
			return;
		}
		m_Timer += Time.deltaTime;
		if (m_Timer < m_TimerMax) {
			return;
		}
		m_Timer -= m_TimerMax;
		long heal = (long)(Rebirth1.GM.cBattleParam.instance.player.hpMax * m_HealValue);
		if (heal > 0) {
			m_MakeMap.ChasePlayer.HealHP(heal);
		}
	}
}
