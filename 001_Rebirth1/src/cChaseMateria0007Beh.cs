/*
 * Component that fires the drain attack from the object carrying cMakeMap. Start builds an
 * attack-info component from m_MateriaAction, which must be assigned before Start runs, and then
 * picks a coroutine. With the ALLAIZE link it hits every enemy that has an object and then the
 * boss; otherwise it hits the aimed target up to three times. Each hit creates a
 * cChaseMateria0007012, and the component destroys itself when its coroutine ends.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Duel;

public class cChaseMateria0007Beh : MonoBehaviour {

	private const float INTERVAL_TIME = 1.0f;				// 弾の発射間隔

	public cMateriaAction m_MateriaAction = null;
	public eMateria m_ID;
	public int m_FireNum = 0;
	public int m_FireCount = 0;
	public cMakeMap mm;
	private cChaseAttackInfo m_Cai = null;

	// Use this for initialization
	void Start () {
		mm = gameObject.GetComponent<cMakeMap>();
		m_FireNum = 1;								// 弾の発射回数
		if (m_MateriaAction.isConnect)
		{
			switch(m_MateriaAction.action2)
			{
			case eMateriaAction.DOUBLE:				// ダブル
				m_FireNum = 2;						// 弾の発射回数を2回に
				break;
			case eMateriaAction.TRIPLE:				// トリプル
				m_FireNum = 3;						// 弾の発射回数を3回に
				break;
			}
		}

		// 攻撃属性情報の保持
		m_Cai = gameObject.AddComponent<cChaseAttackInfo>();
		m_Cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
		m_Cai.materiaAct = m_MateriaAction;
		m_Cai.m_MateriaAction = m_MateriaAction.action1;
		m_Cai.m_MateriaAction2 = m_MateriaAction.action2;
		m_Cai.m_Element = m_MateriaAction.element;
		m_Cai.m_Attack = m_MateriaAction.attack;
		m_Cai.m_NoHit = false;
		m_Cai.m_ID = m_ID;

		m_FireCount = 0;							// 発射回数カウントの初期化
		if (m_MateriaAction.isConnect && eMateriaAction.ALLAIZE == m_MateriaAction.action2)
		{
			StartCoroutine(FireActionAll());			// コルーチン開始
		}
		else{
			StartCoroutine(FireActionOne());			// コルーチン開始
		}
	}

	/// <summary>
	/// An id of -2 means nothing is aimed, -1 means the boss, and any other value is an index into
	/// ChaseEnemies. Targets that are gone, have no HP or are disappearing are skipped. A null
	/// entry still reaches EntryDirect, which logs an error and returns null, so nothing is added.
	/// </summary>
	private void AddBullet(eMateriaBranch branch, int id)
	{
		Rebirth1.Chase.cChaseEnemy target = null;
		cBossBehaviour boss = null;
		if (id == -2){
			return;
		}
		else if (id == -1){
			var Hp = cBattleParam.instance.enemy.hp;
			target = mm.GetBoss();
			if (target != null)
			{
				if (Hp > 0)
				{
					target.m_CauseOfDeath = cChaseEnemy.eCauseOfDeath.HIT_TO_MATERIA;
				}
				else
				{
					return;
				}
			}
			else
			{
				return;
			}
			boss = mm.GetBossBehaviour();
		}
		else{
			target = mm.ChaseEnemies[id] as Rebirth1.Chase.cChaseEnemy;
			if (target != null)
			{
				if (null == target.GetObject())
				{
					return;
				}
				if (0 >= target.CurrentHP || target.Disappear)
				{
					return;
				}
			}
		}

		// バレット生成
		cChaseMateria0007012 materia0007012 = new cChaseMateria0007012(mm.gameObject, 1.0f, branch);
		GameObject obj = materia0007012.EntryDirect(mm, target, boss, m_Cai);
		if (obj != null)
		{
			mm.AddBullets(materia0007012);
		}
	}

	/**
	 * 弾を順番に出していくコルーチン
	 */
	private IEnumerator FireActionAll()
	{
		// Fire 演出開始
		ArrayList enemies = mm.ChaseEnemies;
		// enemies.Count is re-read after each 1/16 second wait. Example: with five live enemies,
		// the sweep takes about 0.31 seconds before the boss shot.
		for (var idx = 0; idx < enemies.Count; idx++)
		{
			Rebirth1.Chase.cChaseEnemy enemy = enemies[idx] as Rebirth1.Chase.cChaseEnemy;
			GameObject obj = enemy.GetObject();
			if (null == obj)
			{
				continue;
			}

			AddBullet(eMateriaBranch.All01, idx);

			yield return new WaitForSeconds(0.0625f);
		}
		// ボスが生存していたら
		if (cMakeMap.m_MissionGoal == eMissionGoal.BOSS)
		{
			AddBullet(eMateriaBranch.All01, -1);
		}

		// Fire 演出終了
		yield return 0;
		Destroy(this);
	}
	
	private IEnumerator FireActionOne()
	{
		int fireIdx = 0;
		while(fireIdx < m_FireNum)					// 所定の回数になるまで
		{
			// In the returning projectile, Burst01 selects the Drain_02 prefab and Base01 selects
			// Drain_01.
			if (m_MateriaAction.isBurst())                           // RBボタン処理
			{
				AddBullet(eMateriaBranch.Burst01, mm.m_AimedEnemy);
			}
			else
			{
                AddBullet(eMateriaBranch.Base01, mm.m_AimedEnemy);
			}

			// mm.m_AimedEnemy is read again for each shot, so later shots follow a changed aim.
			// Example: TRIPLE fires at 0, 1 and 2 seconds, and the component is destroyed just
			// after 3 seconds.
			yield return new WaitForSeconds(INTERVAL_TIME);	// 一定時間待つ
			fireIdx++;
		}
		
		// Fire 演出終了
		yield return 0;
		Destroy(this);
	}

	// Update is called once per frame
	void Update () {

	}
}
