/*
 * Applies damage to an enemy or a boss every half second for ten seconds, then removes itself and
 * its attack info.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;
using Rebirth1.Chase;

public class cChaseMateria00081Beh : MonoBehaviour
{
	private const float TOTAL_TIME		= 10.0f;
	private const float INTERVAL_TIME	= 0.5f;

	public cChaseAttackInfo m_Cai;
	public cChaseEnemy m_Enemy;
	public cBossBehaviour m_Behaviour;
	public long m_Damage;
	private float m_IntervalCount;
	private float m_WaitCount;
	
	private void Start()
	{
		m_IntervalCount = 0.0f;
		m_WaitCount = TOTAL_TIME;
	}

	private void Update()
	{
		// The interval starts at zero, so the first Update deals damage at once; both counters
		// only run down while the interval is positive.
		if (m_IntervalCount > 0.0f)
		{
			m_IntervalCount -= Time.deltaTime;
			m_WaitCount -= Time.deltaTime;
		}
		if (m_IntervalCount <= 0.0f)
		{
			if (m_Behaviour != null)
			{
				// ボスのＨＰが0以下になることもありうる.
				long hp = cBattleParam.instance.enemy.hp;
				// The cause of death is only recorded while the boss still has HP left.
				if (hp > 0)
				{
					m_Enemy.m_CauseOfDeath = cChaseEnemy.eCauseOfDeath.HIT_TO_MATERIA;
				}
				m_Behaviour.ExecDamage(m_Damage, 0);
			}
			else
			{
				m_Enemy.ExecuteDamage(m_Cai, true, true, 0);
			}
			
			m_IntervalCount = INTERVAL_TIME;
		}
		if (m_WaitCount < 0.0f)
		{
			Destroy(m_Cai);
			Destroy(this);
		}
	}

}
