/*
 * Shows an effect held at a fixed offset from the object GetBoss returns, and destroys it after
 * LIFE_SPAN seconds. EntryDirect stores the offset and places the effect once. In ACCEL1,
 * UpdateEnemy recomputes the position every frame, so the effect follows the boss until the timer
 * runs out.
 */
using System;
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1
{
	namespace Chase
	{
		public class cChaseBulletE0245 : cChaseEnemy
		{
			private static GameObject m_Eff_Org;
			private static bool m_Loaded;
			private const float LIFE_SPAN = 2f;

			public bool m_Wait;
			private float m_OfsX = 0f;
			private float m_OfsY = 0f;
			private float m_OfsZ = 0f;

			public cChaseBulletE0245(GameObject obj) : base(obj)
			{
				preload();
			}

			static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_001/";

			public static void preload()
			{
				if(m_Loaded == false) {
					m_Eff_Org = cResources.Load(
						"Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Attck_00/Eff_TackleHit_00.prefab",
						typeof(GameObject)
					) as GameObject;
					m_Loaded = true;
				}
			}

			public static void unload()
			{
				m_Eff_Org = null;
				m_Loaded = false;
			}

			~cChaseBulletE0245()
			{
			}

			public GameObject EntryDirect(
				Transform parent, float x, float y, float z,
				mbChaseEnemy024 beh)
			{
				m_Object = UnityEngine.Object.Instantiate(
				m_Eff_Org,
				m_Eff_Org.transform.position,
				m_Eff_Org.transform.rotation
				) as GameObject;

				//親子設定
				m_Object.transform.parent = parent;

				m_OfsX = x;
				m_OfsY = y;
				m_OfsZ = z;

				// Z adds GetBossZ() to the boss's own m_Z before the offset. Y ignores the boss
				// and uses the offset alone, so the height stays fixed.
				m_X = m_MakeMap.GetBoss().m_X + m_OfsX;
				m_Y = m_OfsY;
				m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + m_OfsZ;
				GetObjControl();
				m_State = eAIState.AI_STATE_APPEAR;

				return m_Object;
			}

			override public void UpdateEnemy(float px, float pz)
			{
				var dt = Time.deltaTime;
				switch (m_State)
				{
					case eAIState.AI_STATE_APPEAR:
						// The timer starts on the first update rather than in EntryDirect, so the
						// two seconds count from that frame.
						avs = LIFE_SPAN;
						m_State = eAIState.AI_STATE_ACCEL1;
						break;
					case eAIState.AI_STATE_ACCEL1:
						m_X = m_MakeMap.GetBoss().m_X + m_OfsX;
						m_Y = m_OfsY;
						m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + m_OfsZ;
						if (avs > 0.0f)
						{
							avs -= dt;
						}
						//タイマー0で弾消す
						if (avs <= 0.0f)
						{
							UnityEngine.Object.Destroy(m_Object);
							m_Object = null;
							m_ObjControl = null;
							m_State = eAIState.AI_STATE_NONE;
						}
						break;
				}
			}
		}
	}
}
