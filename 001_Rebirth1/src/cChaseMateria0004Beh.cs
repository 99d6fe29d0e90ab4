/*
 * Runs a lightning materia attack from a component placed on the object that also carries the
 * cMakeMap. Start reads the materia action: a connected ALLAIZE action runs ExecAll, which chains
 * beams from target to target, and any other action runs FireAction, which fires one, two or three
 * single shots. Each shot gets a cChaseAttackInfo describing the attack and is registered with the
 * map through AddBullets. When either coroutine finishes, it removes only this component, not the
 * game object.
 */
using UnityEngine;
using System.Collections;

public class cChaseMateria0004Beh : MonoBehaviour
{
	/// <summary>
	/// Pause in seconds between consecutive shots of a DOUBLE or TRIPLE.
	/// </summary>
	const float			INTERVAL_TIME = 0.1f;
	
	public Rebirth1.GM.cMateriaAction m_MateriaAction;

	public Rebirth1.Duel.eMateria m_ID;
	/// <summary>
	/// Cleared before each shot; FireAction waits for it to turn true before the next shot.
	/// </summary>
	public bool				m_Done;

	public int				m_FireNum;
	public int				m_FireCount;
	
	public cMakeMap			mm;

	void Start()
	{
		mm = this.gameObject.GetComponent<cMakeMap>();
		m_FireNum = 1;

		// Only a connected action with DOUBLE or TRIPLE raises the count; every other case fires
		// one shot.
		if (m_MateriaAction.isConnect) {
			switch (m_MateriaAction.action2) {
			case Rebirth1.GM.eMateriaAction.DOUBLE:
				m_FireNum = 2;
				break;
			case Rebirth1.GM.eMateriaAction.TRIPLE:
				m_FireNum = 3;
				break;
			}
		}

		m_FireCount = 0;

		if (m_MateriaAction.isConnect && m_MateriaAction.action2 == Rebirth1.GM.eMateriaAction.ALLAIZE) {
			StartCoroutine (ExecAll ());
		} else {
			StartCoroutine( FireAction() );
		}
	}
	IEnumerator FireAction()
	{
		int				fire_idx = 0;

		while (fire_idx < m_FireNum) {
			m_Done = false;
			
			Rebirth1.Chase.cChaseMateria0004010 enemy = new Rebirth1.Chase.cChaseMateria0004010 (this.gameObject, m_ID, this);
			if (enemy != null) {
				GameObject objX = enemy.EntryDirect (this.gameObject.transform, mm.GetPlayerX (), 1.0f, mm.GetPlayerZ ());
				if (objX == null) {
					enemy = null;
				} else {
					cChaseAttackInfo	cai = objX.AddComponent<cChaseAttackInfo>();
					cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
					cai.materiaAct = m_MateriaAction;
					cai.m_MateriaAction = m_MateriaAction.action1;
					cai.m_MateriaAction2 = m_MateriaAction.action2;
					cai.m_Element = m_MateriaAction.element;
					cai.m_Attack = m_MateriaAction.attack;
					cai.m_NoHit = false;
					cai.m_ID = m_ID;
					// Sub index takes cChaseEnemy.m_SerialID as it stands right after this shot
					// was created.
					cai.m_SubIdx = Rebirth1.Chase.cChaseEnemy.m_SerialID;
				
					mm.AddBullets(enemy);
				}
			}
			// The last shot does not wait, so the loop ends right after firing it.
			if (fire_idx == m_FireNum - 1) {
				break;
			}
			while (m_Done == false) {
				yield return 0;
			}
			yield return new WaitForSeconds(INTERVAL_TIME);
			fire_idx++;
		}

		yield return 0;
		Destroy (this);
	}

	IEnumerator ExecAll()
	{
		// Greedy nearest-neighbour chain: each round picks the living, not yet struck target
		// closest to the pivot. The pivot starts at the player and then moves to the last struck
		// target.
		Vector3			pivot = mm.GetPlayer ().transform.position;
		Rebirth1.Chase.cChaseEnemy		start_enemy = null;
		ArrayList		end_targets = new ArrayList();

		while( true ) {
			int				target = -2;
			float			min_distance = float.MaxValue;
			Rebirth1.Chase.cChaseEnemy		target_enemy = null;
			cBossBehaviour	boss_behaviour = null;
			ArrayList		enemies = mm.ChaseEnemies;
			if (enemies != null) {
				for (int i = 0; i < enemies.Count; ++i) {
					Rebirth1.Chase.cChaseEnemy			enemy = enemies [i] as Rebirth1.Chase.cChaseEnemy;
					if (enemy == null) {
						continue;
					}
					if (enemy.CurrentHP <= 0 || enemy.Disappear) {
						continue;
					}

					// end_targets stops any enemy from being chosen twice.
					if (end_targets.IndexOf (enemy) >= 0) {
						continue;
					}

					GameObject			obj = enemy.GetObject ();
					if (obj == null) {
						continue;
					}
					Vector3				pos = Rebirth1.Chase.cChaseMateriaMisc.GetWorldPosition (enemy);
					
					Vector3				diff = pos - pivot;
					float				dist = diff.magnitude;
					if (dist < min_distance) {
						min_distance = dist;
						target = i;
						target_enemy = enemy;
					}
				}
			}
			// In boss missions the boss competes by distance too, but only while the battle's
			// global enemy HP is positive; target -1 marks it.
			if (cMakeMap.m_MissionGoal == Rebirth1.GM.eMissionGoal.BOSS) {
				Rebirth1.Chase.cChaseEnemy			boss_enemy = mm.GetBoss ();
				if (boss_enemy != null && end_targets.IndexOf(boss_enemy) < 0) {
					GameObject boss_obj = boss_enemy.GetObject ();
					cBossBehaviour	bb = mm.GetBossBehaviour ();
					if (boss_obj != null && Rebirth1.GM.cBattleParam.instance.enemy.hp > 0) {
						Vector3 pos = Rebirth1.Chase.cChaseMateriaMisc.GetPosition (boss_enemy, mm, Vector3.one, true);
						Vector3 diff = pos - pivot;
						float dist = diff.magnitude;
						if (dist < min_distance) {
							min_distance = dist;
							target = -1;
							target_enemy = boss_enemy;
							boss_behaviour = bb;
						}
					}
				}
			}

			// With no candidate left, the chain ends.
			if (target == -2) {
				break;
			}

			// Recorded before firing, so a target whose shot fails to spawn is still skipped next
			// round, while pivot and start stay unchanged.
			end_targets.Add (target_enemy);
			
			Rebirth1.Chase.cChaseMateria0004013		shot = createObject4All( start_enemy, target_enemy, boss_behaviour );
			if (shot != null) {
				// Waits for the damage frame, then continues from the struck target. With enemies
				// 3 and 5 units from the player, the first beam goes to the nearer one, and the
				// next distances are measured from its TargetPoint.
				while( !shot.IsHit ) {
					yield return null;
				}
				pivot = shot.TargetPoint;
				start_enemy = target_enemy;
			}
		}
		yield return null;
		Destroy (this);
	}

	Rebirth1.Chase.cChaseMateria0004013 createObject4All( Rebirth1.Chase.cChaseEnemy start_enemy, Rebirth1.Chase.cChaseEnemy target_enemy, cBossBehaviour boss_behaviour )
	{
		Rebirth1.Chase.cChaseMateria0004013			enemy = new Rebirth1.Chase.cChaseMateria0004013(this.gameObject);
		if (enemy != null) {
			GameObject objX = enemy.EntryDirect (this.gameObject.transform, start_enemy, target_enemy, boss_behaviour);
			if (objX == null) {
				enemy = null;
			} else {
				cChaseAttackInfo	cai = objX.AddComponent<cChaseAttackInfo>();
				cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
				cai.materiaAct = m_MateriaAction;
				cai.m_MateriaAction = m_MateriaAction.action1;
				cai.m_MateriaAction2 = m_MateriaAction.action2;
				cai.m_Element = m_MateriaAction.element;
				cai.m_Attack = m_MateriaAction.attack;
				cai.m_NoHit = false;
				// Unlike FireAction, this uses action1ID and a sub index of -1.
				cai.m_ID = m_MateriaAction.action1ID;
				cai.m_SubIdx = -1;
				
				mm.AddBullets(enemy);

				return enemy;
			}
		}
		return null;
	}

	void Update()
	{
	}
}
