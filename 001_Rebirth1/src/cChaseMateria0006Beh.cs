/*
 * Fires an ice materia attack from the component on the cMakeMap object. Start sets the shot count
 * and, for a connected ALLAIZE action, also spawns one all-target effect at once. FireAction then
 * fires the shots one after another. It waits for each shot's cChaseMateria0006010 to set m_Done
 * before firing the next, and it removes this component one frame after the last shot is spawned.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.GM;

public class cChaseMateria0006Beh : MonoBehaviour {
	public cMateriaAction m_MateriaAction;
	public eMateria m_ID;
	public cMakeMap mm;

	/// <summary>
	/// Cleared before each shot and set by that shot's cChaseMateria0006010 when its lifetime runs
	/// out.
	/// </summary>
	public bool m_Done;
	public int m_FireNum;
	public int m_FireCount;
	
	public cChaseMateria0006Beh(){
	}
	
	//-----------------------------------------------------------------
	private IEnumerator FireAction(){
		int fireIdx = 0;
		while( fireIdx < m_FireNum ){
			m_Done = false;
			Rebirth1.Chase.cChaseEnemy enemy = null;
			// Passes this component in so the shot can report its end through m_Done.
			enemy = new Rebirth1.Chase.cChaseMateria0006010( mm.gameObject, m_ID, this );
			if( enemy != null ){
				GameObject obj = enemy.EntryDirect( mm.gameObject.transform, mm.GetPlayerX(), 0.0f, mm.GetPlayerZ() );
				if( obj == null ){
					enemy = null;
				} else {
					cChaseAttackInfo cai = obj.AddComponent<cChaseAttackInfo>();
					cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
					cai.materiaAct	= m_MateriaAction;
					cai.m_MateriaAction = m_MateriaAction.action1;
					cai.m_MateriaAction2 = m_MateriaAction.action2;
					cai.m_Element = m_MateriaAction.element;
					cai.m_Attack = m_MateriaAction.attack;
					cai.m_NoHit = false;
					cai.m_ID = m_ID;

					mm.AddBullets( enemy );
				}
			}
			// After the last shot the loop ends without waiting, so the component is removed one
			// frame later while that shot is still playing.
			if( fireIdx == m_FireNum - 1 ){
				break;
			}
			// Yields one frame at a time until the current shot expires. For example,
			// Blizzard01_03 with DOUBLE spaces its two shots 4.0 s apart.
			while( m_Done == false ){
				yield return 0;
			}
			fireIdx++;
		}
		yield return 0;
		Destroy( this );
	}

	//-----------------------------------------------------------------
	void Start () {
		// Unlike the fire behaviour, DOUBLE and TRIPLE count here without checking isConnect.
		m_FireNum = 1;
		switch( m_MateriaAction.action2 ){
			case eMateriaAction.DOUBLE :
				m_FireNum = 2;
				break;
			case eMateriaAction.TRIPLE :
				m_FireNum = 3;
				break;
		}
		m_FireCount = 0;
		// mm must be set before the coroutine starts, since FireAction reads it.
		mm = gameObject.GetComponent<cMakeMap>();
		bool isALL = m_MateriaAction.isConnect && m_MateriaAction.action2 == eMateriaAction.ALLAIZE;
		// A connected ALLAIZE action adds one cChaseMateria0006100 effect, and FireAction still
		// runs afterwards, so both the effect and the normal shots are spawned.
		if(isALL) {
			Rebirth1.Chase.cChaseEnemy enemy = new Rebirth1.Chase.cChaseMateria0006100(mm.gameObject);
			GameObject obj = enemy.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), 0.0f, mm.GetPlayerZ());
			if(obj != null) {
				cChaseAttackInfo cai = obj.AddComponent<cChaseAttackInfo>();
				cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
				cai.materiaAct	= m_MateriaAction;
				cai.m_MateriaAction = m_MateriaAction.action1;
				cai.m_MateriaAction2 = m_MateriaAction.action2;
				cai.m_Element = m_MateriaAction.element;
				cai.m_Attack = m_MateriaAction.attack;
				cai.m_NoHit = false;
				cai.m_ID = m_ID;

				mm.AddBullets(enemy);
			}
		}
		StartCoroutine( FireAction() );
	}
	
	//-----------------------------------------------------------------
	void Update () {
	}
}
