/*
 * Plays the explosion effect that cChaseBulletE0233 leaves behind, then removes it after five
 * seconds. EntryDirect instantiates the cached prefab at the given position and scale. UpdateEnemy
 * sets avs in its first APPEAR frame, counts it down in ACCEL1, and destroys the object and sets
 * the state to NONE once avs reaches zero.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// 消滅エフェクト
	/// </summary>
	public class cChaseBulletE0235 : cChaseEnemy
	{
		private const float LIFE_SPAN = 5.0f;		// 生存時間

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";

		//*** prefab
		private static GameObject	m_Eff_Org			= null;		// エフェクト

		private static bool			m_Loaded = false;

		public bool m_Wait;

		/// <summary>
		/// Set by the spawning bolt before EntryDirect so the explosion matches the bolt's size.
		/// </summary>
		public float BULLET_SCALE = 1.0f;

		// コンストラクタ
		public cChaseBulletE0235(GameObject obj) : base(obj)
		{
			preload();
		}

		static public void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_ne008_002_Fire_hit_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded  = true;
			}
		}

		static public void unload()
		{
			m_Eff_Org  = null;
			m_Loaded   = false;
		}

		~cChaseBulletE0235()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Eff_Org == null)
			{
				return null;
			}

			m_Object = Object.Instantiate(m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;
			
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
					// The guard stops avs once it reaches zero. For example, at 60 frames per
					// second the object lasts about 300 frames after APPEAR.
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
