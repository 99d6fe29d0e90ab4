/*
 * Runs as a component on the map object for the Bio attack. Start maps the ID to a level index and
 * sets one to three rounds from the connected action. Each round, the coroutine spawns a
 * cChaseMateria0011011 effect and a cChaseMateria0011010 projectile at the player's position, at
 * height BIO_POS_Y. Only the projectile gets attack info. The coroutine waits the level's time
 * between rounds and then removes this component.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.Chase;
using Rebirth1.Duel;
using Rebirth1.GM;

public class cChaseMateria0011Beh : MonoBehaviour {

	/// <summary>
	/// Height used for both objects spawned each round.
	/// </summary>
	private const float BIO_POS_Y = 1.0f;

	public cMateriaAction m_MateriaAction;
	public int		m_FireNum;
	public eMateria	m_ID;

	public int m_FireCount;
	public cMakeMap mm;

	private float	m_IntervalTime	= 2.0f;

	private int		m_PrefabIndex	= -1;
	//						Q1	  Q2		Q3		Q4		  Q5
	private float[] effTime	= {2.0f, 2.5f, 3.0f, 3.5f, 4.0f};

	IEnumerator FireActionOne()
	{
		int fireIdx = 0;
		while (fireIdx < m_FireNum) {
			cChaseMateria0011011	fire = new cChaseMateria0011011(mm.gameObject);
			if (fire != null) {
				// This effect gets no attack info. It is only registered with the map.
				GameObject objX = fire.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), BIO_POS_Y, mm.GetPlayerZ());
				if (objX == null) {	// 生成不可能
					fire = null;
				}
				else {
					mm.AddBullets(fire);
				}
			}
			cChaseMateria0011010	enemy = null;
			enemy = new cChaseMateria0011010(mm.gameObject, m_ID, m_MateriaAction);

			if (enemy != null) {
				// A round's projectile is spawned even if the effect before it failed.
				GameObject objX = enemy.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), BIO_POS_Y, mm.GetPlayerZ());
				if (objX == null) {	// 生成不可能
					enemy = null;
				}
				else {
					cChaseAttackInfo cai	= objX.AddComponent<cChaseAttackInfo>();
					cai.m_Kind				= cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
					cai.materiaAct			= m_MateriaAction;
					cai.m_MateriaAction		= m_MateriaAction.action1;
					cai.m_MateriaAction2	= m_MateriaAction.action2;
					cai.m_Element			= m_MateriaAction.element;
					cai.m_Attack			= m_MateriaAction.attack;
					cai.m_NoHit				= false;
					cai.m_ID				= m_ID;
					mm.AddBullets(enemy);
				}
			}
			// With TRIPLE at level 1, rounds start at 0, 2 and 4 seconds.
			yield return new WaitForSeconds(effTime[m_PrefabIndex]);
			++fireIdx;
		}
		yield return 0;

		// Removes only this component, after the last wait.
		Destroy(this);
	}

	// Use this for initialization
	void Start () {
		mm = gameObject.GetComponent<cMakeMap>();

		switch (m_ID) {
		case eMateria.Bio01:
			m_PrefabIndex = 0;
			break;
		case eMateria.Bio01_02:
			m_PrefabIndex = 1;
			break;
		case eMateria.Bio01_03:
			m_PrefabIndex = 2;
			break;
		case eMateria.Bio01_04:
			m_PrefabIndex = 3;
			break;
		case eMateria.Bio01_05:
			m_PrefabIndex = 4;
			break;
		}

		m_FireNum = 1;
		// Extra rounds come only from a connected action whose second action is DOUBLE or TRIPLE.
		if (m_MateriaAction.isConnect) {
			switch (m_MateriaAction.action2) {
			case eMateriaAction.DOUBLE:
				m_FireNum = 2;
				break;
			case eMateriaAction.TRIPLE:
				m_FireNum = 3;
				break;
			}
		}

		m_FireCount = 0;

		StartCoroutine(FireActionOne());
	}
	
	// Update is called once per frame
	void Update () {

	}

}
