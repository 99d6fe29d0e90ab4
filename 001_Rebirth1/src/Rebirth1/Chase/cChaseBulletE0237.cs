/*
 * Places the ground marker for the falling ice and gives it ENEMY_023_ATTACK2 attack data.
 * EntryDirect instantiates the cached prefab, scales it and sets m_timer to LIFE_SPAN. UpdateEnemy
 * only lowers m_timer, and nothing in this class destroys the object. Its effects are stopped
 * through StopEffect, which cChaseBulletE0236 calls on impact or when it is itself stopped.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// 魔法陣
	/// </summary>
	public class cChaseBulletE0237 : cChaseEnemy
	{
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";

		//*** prefab
		private static GameObject	m_Eff_01Org = null;		// エフェクト

		public bool m_Wait;

		//*** Work
		public float m_AddX;
		public float m_AddY;
		public float m_AddZ;
		public float m_Angle;
		private  float m_timer;
		public float SPEED_DECELERATION = 50.0f;
		public float BULLET_SCALE = 1.0f;
		public float LIFE_SPAN    = 10.0f;

		private static bool		m_Loaded = false;
		// コンストラクタ
		public cChaseBulletE0237(GameObject obj) : base(obj)
		{
			preload();
		}

		static public void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_01Org  = cResources.Load(EFFPATH + "Eff_ne008_002_Blizzaga_01.prefab", typeof(GameObject)) as GameObject;
				m_Loaded  = true;
			}
		}

		static public void unload()
		{
			m_Eff_01Org  = null;
			m_Loaded   = false;
		}

		~cChaseBulletE0237()
		{
		}

		// 地面に置くやつ
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_01Org == null)
			{
				return null;
			}

			m_Object = Object.Instantiate(m_Eff_01Org, m_Eff_01Org.transform.position, m_Eff_01Org.transform.rotation) as GameObject;
			
			m_Object.transform.parent = parent;

			// 攻撃力の付与
			cChaseAttackInfo attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_023_ATTACK2;
			// The deceleration is copied from SPEED_DECELERATION at entry, so that field must be
			// set before EntryDirect is called.
			attack.m_SpeedDeceleration = SPEED_DECELERATION;
			
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			m_timer = LIFE_SPAN;

			m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;

			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			m_timer -= Time.deltaTime;
		}
		
		// エフェクトを止める
		public void StopEffect()
		{
			// Sets m_EffStop on every active Eff_EnemyEffFade on the object and its children. The
			// GameObject itself is left in place, and m_Object must be set, so call this only
			// after a successful EntryDirect.
			Eff_EnemyEffFade[] effectScriptList =m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			
			foreach( Eff_EnemyEffFade effFadeScript in effectScriptList )
			{
				effFadeScript.m_EffStop = true;
			}
		}
		
	}
}
