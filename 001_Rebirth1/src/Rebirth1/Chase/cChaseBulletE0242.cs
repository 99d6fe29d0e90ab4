/*
 * Plays the bomb blast for two seconds. EntryDirect instantiates the cached prefab under the given
 * parent, passes it to SetCool, plays the explosion sound through the owning enemy and records the
 * position; the caller attaches the attack data. UpdateEnemy sets avs to LIFE_SPAN on the first
 * frame, counts it down, then destroys the object and sets the state to NONE.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// 爆弾の爆発エフェクト
	/// </summary>
	public class cChaseBulletE0242 : cChaseEnemy
	{
		private const float LIFE_SPAN = 2.0f;		// 生存時間
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_001/";

		//*** prefab
		private static GameObject	m_Eff_Org			= null;		// エフェクト

		private static bool			m_Loaded = false;

		public bool m_Wait;

		// コンストラクタ
		public cChaseBulletE0242(GameObject obj) : base(obj)
		{
			preload();
		}

		static public void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_ne009_001_Explosives_Burst_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded  = true;
			}
		}

		static public void unload()
		{
			m_Eff_Org  = null;
			m_Loaded   = false;
		}

		~cChaseBulletE0242()
		{
		}

		// 爆発させるやつ
		public GameObject EntryDirect(Transform parent, float x, float y, float z, mbChaseEnemy024 beh)
		{
			// The cached prefab and beh are used without checks, so preload must have loaded the
			// prefab and beh must be set before this call.
			m_Object = Object.Instantiate(m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;
			
			m_Object.transform.parent = parent;
			
			m_MakeMap.SetCool(m_Object);
			
			// The blast sound plays as the object is created, not when the effect ends.
			beh.PlayAudio (beh.SE_EXPLOSION_GRENADE, null);
			
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float	dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:
					avs		 = LIFE_SPAN;
					m_State  = eAIState.AI_STATE_ACCEL1;
					break;
					
				case eAIState.AI_STATE_ACCEL1:
					if (avs > 0.0f)
					{
						avs -= dt;
					}
					if (avs <= 0.0f)
					{
						Object.Destroy(m_Object);
						m_Object   = null;
						m_ObjControl = null;
						m_State    = eAIState.AI_STATE_NONE;
					}
					break;
			}
		}
	}
}
