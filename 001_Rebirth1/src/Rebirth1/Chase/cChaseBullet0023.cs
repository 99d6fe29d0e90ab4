/*
 * Moves a ground-level shockwave steadily toward negative z for LIFE_SPAN seconds, then destroys
 * it. EntryDirect ignores the given height and pins it to 0. Its speed comes from BOMB_SPEED,
 * which the spawner must set before the call. UpdateEnemy spends its first frame only arming the
 * countdown.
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
	public class cChaseBullet0023 : cChaseEnemy
	{
		// パラメータ
		private const float LIFE_SPAN = 2.1f;		// 前進時間

		//------ member ------
		static UnityEngine.GameObject m_Eff_00Org = null;
		static bool	m_Loaded = false;
		public	float	m_AddZ;
		public	bool	m_Wait;
		// パラメータ
		public	float	BOMB_SPEED = 30f;		// 爆発体速度
		//------ field ------
		public cChaseBullet0023 (UnityEngine.GameObject obj) : base(obj)
		{
			preload();
		}
		private	static string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss001_Type002/";
		public	static void	preload ()
		{
			if (m_Loaded)	return;
			m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss001_Type002_ShockWave_00.prefab",typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
		public	static void	unload	()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0023 ()
		{
		}
		public	GameObject	EntryDirect	(Transform parent, float x, float y, float z)
		{
			m_Object = (GameObject)GameObject.Instantiate((UnityEngine.Object)m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
			cChaseAttackInfo aInfo = m_Object.AddComponent<cChaseAttackInfo>();
			aInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			aInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
			m_Object.transform.parent = parent;
			m_X = x;		// 横位置
			m_Y = 0f;
			m_Z = z;
			// The speed is read only here, so changing BOMB_SPEED after EntryDirect has no effect
			// on this wave.
			m_AddZ = BOMB_SPEED;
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
				// Nothing moves on this frame; the countdown and motion start on the next one.
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_SPAN;
				break;
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0f)
				{
					avs -= delta;
					// At the default 30 units per second over 2.1 s, the wave travels about 63
					// units. The object is destroyed once avs drops below zero.
					m_Z -= m_AddZ*delta;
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
