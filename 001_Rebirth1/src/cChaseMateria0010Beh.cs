/*
 * Runs as a component on the map object for the Quake attack. Start maps the ID to a level index
 * and sets one to three rounds from the connected action. A coroutine then spawns a
 * cChaseMateria0010010 at the player for each round, shakes the camera and gives the attack its
 * lifetime. Each spawn gets attack info and is registered with the map. The coroutine waits the
 * level's time between rounds, then removes this component.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.Chase;
using Rebirth1.Duel;
using Rebirth1.GM;

public class cChaseMateria0010Beh : MonoBehaviour {

	public cMateriaAction m_MateriaAction;
	public int		m_FireNum;
	public eMateria	m_ID;

	public int m_FireCount;
	public cMakeMap mm;

	private float	m_IntervalTime	= 2.0f;

	/// <summary>
	/// Stays -1 for an ID that is not a Quake level, and effTime is indexed with it.
	/// </summary>
	private int		m_PrefabIndex	= -1;
	//						Q1	  Q2		Q3		Q4		  Q5
	private float[] effTime	= {3.0f, 3.5f, 4.0f, 4.5f, 5.0f};

	IEnumerator FireActionOne()
	{
		int fireIdx = 0;
		while (fireIdx < m_FireNum) {
			cChaseMateria0010010	enemy = null;
			enemy = new cChaseMateria0010010(mm.gameObject, m_ID, m_MateriaAction);

			if (enemy != null) {
				mm.QuakeCamera = effTime[m_PrefabIndex];

				enemy.LIFE_TIME = effTime[m_PrefabIndex];
				GameObject objX = enemy.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), 0.2f, mm.GetPlayerZ());
				if (objX == null) {	// 生成不可能
					enemy = null;
				}
				else {
					cChaseAttackInfo	cai	= objX.AddComponent<cChaseAttackInfo>();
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
			// The wait happens even when the spawn failed, so the round count is always used up.
			yield return new WaitForSeconds(effTime[m_PrefabIndex]);
			++fireIdx;
		}
		yield return 0;

		// Removes only this component, not the map object.
		Destroy(this);
	}

	// Use this for initialization
	void Start () {
		mm = gameObject.GetComponent<cMakeMap>();

		switch (m_ID) {
		case eMateria.Quake01:
			m_PrefabIndex = 0;
			break;
		case eMateria.Quake01_02:
			m_PrefabIndex = 1;
			break;
		case eMateria.Quake01_03:
			m_PrefabIndex = 2;
			break;
		case eMateria.Quake01_04:
			m_PrefabIndex = 3;
			break;
		case eMateria.Quake01_05:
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
