/*
 * Moves a ground-level spark toward negative z at BULLET_SPEED for LIFE_SPAN seconds, then
 * destroys it. It is tagged as attack kind A with that kind's deceleration. EntryDirect pins the
 * height to 0 and copies the speed. UpdateEnemy uses its first frame only to start the countdown
 * in avs.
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
	/// 通常弾C
	/// </summary>
	public class cChaseBullet0025 : cChaseEnemy
	{
		// パラメータ
		private const float LIFE_SPAN = 10f;		// 前進時間

		//------ member ------
		static UnityEngine.GameObject m_Eff_00Org = null;
		static bool	m_Loaded = false;
		public	float	m_AddZ;
		public	bool	m_Wait;
		// パラメータ
		public	float	BULLET_SPEED = 30f;		// 爆発体速度
		//------ field ------
		public cChaseBullet0025 (UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		private	static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss001_Type002/";
		public	static void	preload ()
		{
			if (m_Loaded)	return;
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss001_Type002_ThunderGrandSpark_00.prefab",typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
		/// <summary>
		/// Clears the cached prefab so that the next constructor reloads it.
		/// </summary>
		public	static void	unload	()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0025 ()
		{
		}
		public	GameObject	EntryDirect	(Transform parent, float x, float y, float z)
		{
			m_Object = (GameObject)GameObject.Instantiate((UnityEngine.Object)m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
			cChaseAttackInfo aInfo = m_Object.AddComponent<cChaseAttackInfo>();
			aInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			aInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
			m_Object.transform.parent = parent;
			m_X = x;		// 横位置
			m_Y = 0f;
			m_Z = z;
			// The speed is copied once, so the spawner must set BULLET_SPEED before calling
			// EntryDirect.
			m_AddZ = BULLET_SPEED;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}
		public override	void	UpdateEnemy (float px, float pz)
		{
			float delta = Time.deltaTime;
			switch (m_State)
			{
			case eAIState.AI_STATE_APPEAR://「移動完了状態」
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_SPAN;
				break;
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0f)
				{
					// At the default 30 units per second over 10 s, the spark covers about 300
					// units before avs falls below zero and the object is destroyed.
					m_Z -= m_AddZ*delta;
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
