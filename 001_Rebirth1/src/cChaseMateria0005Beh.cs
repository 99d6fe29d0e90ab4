/*
 * Fires a fire-type materia attack from the player, as a component on the object that holds
 * cMakeMap. Start works out the shot count and picks one of two coroutines. A connected ALLAIZE
 * action runs FireActionAll, which fires one spore plus one bullet at every live enemy, and at
 * every boss in boss missions. Any other action runs FireActionOne, which fires a spore and an
 * aimed bullet once per shot. Each bullet is tagged with attack info and handed to the map's
 * bullet list. Each coroutine removes this component when it finishes.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.GM;

public class cChaseMateria0005Beh : MonoBehaviour {
	/// <summary>
	/// Pause between shots in FireActionOne; a TRIPLE action fires at 0, 1 and 2 seconds.
	/// </summary>
	private const float INTERVAL_TIME	= 1.0f;

	public cMateriaAction m_MateriaAction;
	public eMateria m_ID;
	public int m_FireNum;
	public int m_FireCount;
	
	public cMakeMap mm;

	public cChaseMateria0005Beh() {
	}

	//-----------------------------------------------------------------
	void Start () {
		// cMakeMap supplies the player position, the targets and the bullet list.
		mm = gameObject.GetComponent<cMakeMap>();
		// One shot by default; DOUBLE and TRIPLE raise it only when the action is connected.
		m_FireNum = 1;
		if(m_MateriaAction.isConnect) {
			switch(m_MateriaAction.action2) {
				case eMateriaAction.DOUBLE:
					m_FireNum = 2;
					break;
				case eMateriaAction.TRIPLE:
					m_FireNum = 3;
					break;
			}
		}
		m_FireCount = 0;
		if(m_MateriaAction.isConnect && m_MateriaAction.action2 == eMateriaAction.ALLAIZE) {
			StartCoroutine(FireActionAll());
		}
		else {
			StartCoroutine(FireActionOne());
		}
	}
	
	/// <summary>
	/// Enters the bullet at the player's X and Z, 1.0 up, aimed at the given enemy id and slot. It
	/// then tags the object with cChaseAttackInfo copied from m_MateriaAction and registers the
	/// bullet with the map. If EntryDirect returns null, the bullet is neither tagged nor
	/// registered.
	/// </summary>
	private void AddBullet(Rebirth1.Chase.cChaseMateria0005010 enemy, int id, int slot) {
		if(enemy != null) {
			GameObject obj = enemy.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), 1.0f, mm.GetPlayerZ(), id, slot);
			if(obj == null) {
				enemy = null;
			}
			else {
				cChaseAttackInfo cai = obj.AddComponent<cChaseAttackInfo>();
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
	}
	
	private IEnumerator FireActionAll() {
		Rebirth1.Chase.cChaseMateria0005011 spore = new Rebirth1.Chase.cChaseMateria0005011(mm.gameObject);
		if(spore != null) {
			// The spore's level is 1 for Fire01 and 2 for every other id.
			GameObject obj = spore.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), 1.0f, mm.GetPlayerZ(), m_ID == eMateria.Fire01 ? 1 : 2);
			if(obj == null) {
				spore = null;
			}
			else {
				mm.AddBullets(spore);
			}
		}
		
		ArrayList enemies = mm.ChaseEnemies;
		// Fires one bullet per ChaseEnemies entry that still has an object, aimed by list index i
		// with slot 0. Entries without an object are skipped but keep their index.
		for(int i=0; i<enemies.Count; i++) {
			Rebirth1.Chase.cChaseEnemy enemy = enemies[i] as Rebirth1.Chase.cChaseEnemy;
			GameObject obj = enemy.GetObject();
			if(obj == null) {
				continue;
			}
			Rebirth1.Chase.cChaseMateria0005010 bullet = new Rebirth1.Chase.cChaseMateria0005010(mm.gameObject, Rebirth1.Chase.eMateriaBranch.All01);
			AddBullet(bullet, i, 0);
		}
		
		// In boss missions each non-null boss slot gets one bullet, with enemy id -1 and slot i.
		if(cMakeMap.m_MissionGoal == eMissionGoal.BOSS) {
			int i = 0;
			for(; i<mm.ChaseBosses.Length; i++) {
				if(mm.ChaseBosses[i] == null) {
					continue;
				}
				Rebirth1.Chase.cChaseMateria0005010 bullet = new Rebirth1.Chase.cChaseMateria0005010(mm.gameObject, Rebirth1.Chase.eMateriaBranch.All01);
				AddBullet(bullet, -1, i);
			}
		}
		// Waits one frame, then removes this component.
		yield return 0;
		Destroy(this);
	}
	
	private IEnumerator FireActionOne() {
		int fireIdx = 0;
		while(fireIdx < m_FireNum) {
			Rebirth1.Chase.cChaseMateria0005011 spore = new Rebirth1.Chase.cChaseMateria0005011(mm.gameObject);
			if(spore != null) {
				GameObject obj = spore.EntryDirect(mm.gameObject.transform, mm.GetPlayerX(), 1.0f, mm.GetPlayerZ(), m_ID == eMateria.Fire01 ? 1 : 2);
				if(obj == null) {
					spore = null;
				}
				else {
					mm.AddBullets(spore);
				}
			}
			// Burst actions use the Burst01 branch and all others Base01. Both aim at the map's
			// current aimed enemy and slot, which are read again for each shot.
			if(m_MateriaAction.isBurst()) {
				Rebirth1.Chase.cChaseMateria0005010 bullet = new Rebirth1.Chase.cChaseMateria0005010(mm.gameObject, Rebirth1.Chase.eMateriaBranch.Burst01);
				AddBullet(bullet, mm.m_AimedEnemy, mm.m_AimedSlot);
			}
			else {
				Rebirth1.Chase.cChaseMateria0005010 bullet = new Rebirth1.Chase.cChaseMateria0005010(mm.gameObject, Rebirth1.Chase.eMateriaBranch.Base01);
				AddBullet(bullet, mm.m_AimedEnemy, mm.m_AimedSlot);
			}
			yield return new WaitForSeconds(INTERVAL_TIME);
			fireIdx++;
		}
		yield return 0;
		Destroy(this);
	}
	
	//-----------------------------------------------------------------
	void Update () {
	}
}
