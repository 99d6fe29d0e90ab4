/*
 * Launches a poison attack once from the map object and removes itself within the same Start call.
 */
using UnityEngine;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;
using Rebirth1.Chase;

public class cChaseMateria0008Beh : MonoBehaviour
{
	private const float OFFSET_POSZ = 10.0f;

	public cMateriaAction m_MateriaAction;
	public cMakeMap mm;

	private void Start()
	{
		mm = gameObject.GetComponent<cMakeMap>();

		cChaseEnemy pce = null;
		// A connected action whose second part is ALLAIZE uses the chained cChaseMateria0008100
		// effect; every other case uses cChaseMateria0008010.
		bool isConnectOfTwo = (m_MateriaAction.isConnect && 
		                       m_MateriaAction.action2 == eMateriaAction.ALLAIZE) ? true : false;
		if (isConnectOfTwo)
		{
			pce = new cChaseMateria0008100(mm.gameObject);
		}
		else
		{
			pce = new cChaseMateria0008010(mm.gameObject);
		}
		
		if (pce != null)
		{
			// Spawns ten units ahead of the player on z at height 0; only the returned root object
			// receives the attack info, which copies the materia action's parts, element and
			// attack.
			GameObject retObj = pce.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), 0.0f, mm.GetPlayerZ()+OFFSET_POSZ);
			if (retObj == null)
			{
				pce = null;
			}
			else
			{
				cChaseAttackInfo cai = retObj.AddComponent<cChaseAttackInfo>();
				cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
				cai.materiaAct = m_MateriaAction;
				cai.m_MateriaAction = m_MateriaAction.action1;
				cai.m_MateriaAction2 = m_MateriaAction.action2;
				cai.m_Element = m_MateriaAction.element;
				cai.m_Attack = m_MateriaAction.attack;
				cai.m_NoHit = false;

				mm.AddBullets(pce);
			}
		}

		Destroy(this);
	}

	private void Update()
	{

	}
}
