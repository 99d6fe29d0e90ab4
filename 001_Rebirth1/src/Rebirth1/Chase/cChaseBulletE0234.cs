/*
 * Shows a one-shot effect at a given position for three seconds. EntryDirect instantiates the
 * cached prefab, scales it by BULLET_SCALE and starts the avs countdown. UpdateEnemy only counts
 * down, destroying the object once avs drops below zero; m_State stays at AI_STATE_APPEAR
 * throughout.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// アタックエフェクト弾
	/// </summary>
	public class cChaseBulletE0234 : cChaseEnemy
	{
		private const float LIFE_SPAN = 3.0f;		// 生存時間
		private const float WALL_LIMIT = 2.7f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";

		//*** prefab
		private static GameObject	m_Eff_Org			= null;		// エフェクト

		private static bool			m_Loaded = false;

		public bool m_Wait;

		public float BULLET_SCALE = 1.0f;

		// コンストラクタ
		public cChaseBulletE0234(GameObject obj) : base(obj)
		{
			preload();
		}

		static public void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_ne008_002_Fire_ShootOut_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded  = true;
			}
		}

		static public void unload()
		{
			m_Eff_Org  = null;
			m_Loaded   = false;
		}

		~cChaseBulletE0234()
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
			// The countdown starts here rather than in UpdateEnemy, so the very first update
			// already counts.
			avs		 = LIFE_SPAN;

			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			avs -= Time.deltaTime;
			if (avs < 0.0f)
			{
				Object.Destroy(m_Object);
			}
		}
	}
}
