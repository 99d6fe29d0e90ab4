/*
 * Fires one to three comets from the map object, two seconds apart, through a coroutine started in
 * Start, then removes itself.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;
using Rebirth1.Chase;

public class cChaseMateria0009Beh : MonoBehaviour
{
	private const float INTERVAL_TIME = 2.0f;
	private const float OFFSET_Z = 10.0f;
	public cMateriaAction m_MateriaAction;
	public eMateria m_ID;
	
	public int m_FireNum  = 0;
	public int m_FireCount = 0;
	public cMakeMap mm;
	private System.Collections.IEnumerator FireActionOne()
	{
		int fireIdx = 0;
		// Each comet spawns ten units ahead of the player at height 0.2 and gets attack info
		// copied from the materia action, plus the materia id, before it is registered with
		// AddBullets.
		while (fireIdx < m_FireNum)
		{
			Rebirth1.Chase.cChaseEnemy enemy = null;
			enemy = new Rebirth1.Chase.cChaseMateria0009010(mm.gameObject, m_ID, m_MateriaAction);

			
			if (enemy != null)
			{
				GameObject objX = enemy.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), 0.2f, mm.GetPlayerZ()+OFFSET_Z);
				if (objX == null)
				{
					enemy = null;
				}
				else
				{
					cChaseAttackInfo cai = objX.AddComponent<cChaseAttackInfo>();
					cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
					cai.materiaAct = m_MateriaAction;
					cai.m_MateriaAction = m_MateriaAction.action1;
					cai.m_MateriaAction2 = m_MateriaAction.action2;
					cai.m_Element = m_MateriaAction.element;
					cai.m_Attack = m_MateriaAction.attack;
					cai.m_NoHit = false;
					cai.m_ID = m_ID;

					mm.AddBullets(enemy);
				}
			}

			// The wait also follows the last shot: with TRIPLE the comets fire at 0, 2 and 4
			// seconds, and the component is destroyed after about 6 seconds plus one frame.
			yield return new WaitForSeconds(INTERVAL_TIME);
			fireIdx++;
		}

		yield return 0;

		Destroy(this);
	}


	private void Start()
	{
		mm = gameObject.GetComponent<cMakeMap>();

		// One comet by default; a connected action raises this to 2 for DOUBLE or 3 for TRIPLE.
		m_FireNum = 1;
		if (m_MateriaAction.isConnect)
		{
			switch (m_MateriaAction.action2)
			{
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

	private void Update()
	{

	}
}
