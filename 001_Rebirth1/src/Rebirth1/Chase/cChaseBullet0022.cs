/*
 * Drives a laser that waits BULLET_WAIT seconds after spawning, then slides along z toward the
 * player's z at that moment and removes itself after a fixed flight. EntryDirect instantiates the
 * preloaded prefab, tags it with attack info and starts the shot and loop sounds through the boss
 * behaviour. UpdateEnemy then runs the wait state and the flight state, using avs as the countdown
 * for both.
 */
namespace Rebirth1.Chase
{
	using System;
	using System.Diagnostics;
	using UnityEngine;
	using Rebirth1.Sys;
	using Debug = UnityEngine.Debug;
	using Random = UnityEngine.Random;

	/// <summary>
	/// 光線弾
	/// </summary>
	public class cChaseBullet0022 : cChaseEnemy
	{
		// パラメータ
		private const float BULLET_SPEED = 1.2f;
		private const float BULLET_WAIT = 1.5f;		// 出現後動作を留保する

		//------ member ------
		static UnityEngine.GameObject m_Eff_00Org = null;
		static bool	m_Loaded = false;
		public	bool	m_Wait;
		public	float	m_AddX;
		public	float	m_AddY;
		public	float	m_AddZ;
		//------ field ------
		public cChaseBullet0022 (UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		private	static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss001_Type002/";
		public	static void	preload ()
		{
			if (m_Loaded)	return;
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss001_Type002_DoubleLaserDrum_00.prefab",typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
		public	static void	unload	()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0022 ()
		{
		}
		public	GameObject	EntryDirect	(Transform parent, float x, float y, float z)
		{
			m_Object = (GameObject)GameObject.Instantiate((UnityEngine.Object)m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
			cChaseAttackInfo aInfo = m_Object.AddComponent<cChaseAttackInfo>();
			aInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			aInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
			m_Object.transform.parent = parent;
			cMakeMap.SetRigidContinuous(m_Object);
			// The cast expects the boss behaviour to be a cBoss002Behaviour; a null behaviour only
			// skips the sounds.
			cBoss002Behaviour	beh = (cBoss002Behaviour)m_MakeMap.GetBossBehaviour();
			if (beh!=null)
			{
				beh.PlayAudio(beh.SE_LASER_SHOT, null);
				beh.PlayAudio(beh.SE_LASER_LOOP, m_Object);
			}
			m_X = x;		// 横位置
			m_Y = y;
			m_Z = z;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			avs = BULLET_WAIT;
			return m_Object;
		}
		public override	void	UpdateEnemy (float px, float pz)
		{
			float delta = Time.deltaTime;
			switch (m_State)
			{
			case eAIState.AI_STATE_APPEAR://「移動完了状態」
				if (avs <= 0f)
				{
					m_State = eAIState.AI_STATE_ACCEL1;
					// The speed is 1.2 times the z gap per second, so over the 1.333 s flight the
					// laser covers 1.6 times the gap. From z 10 with the player at 0, m_AddZ is
					// -12 and the laser ends near z -6.
					m_AddZ = (pz-m_Z)*BULLET_SPEED;
					avs = 1.3333333f;
				}
				else
				{
					avs -= delta;
				}
				break;
			case eAIState.AI_STATE_ACCEL1:
				m_Z += m_AddZ*delta;
				if (avs > 0f)
				{
					avs -= delta;
					if (avs < 0f)
					{
						avs = 0f;
						GameObject.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}
	}
}
