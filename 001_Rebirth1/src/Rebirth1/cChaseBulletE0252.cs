/*
 * Creates a stationary burst effect that plays beh.SE_EXPLOSION_GRENADE once and is destroyed
 * LIFE_SPAN seconds later. cChaseBulletE0251 and cChaseBulletE0253 create it where their
 * projectiles land, and they attach its attack info themselves after EntryDirect returns.
 */
using System;
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1
{
	namespace Chase
	{
		public class cChaseBulletE0252 : cChaseEnemy
		{
			private static GameObject m_Eff_Org;
			private static bool m_Loaded;

			public bool m_Wait;
			private const float LIFE_SPAN = 2f;

			public cChaseBulletE0252(GameObject obj) : base(obj)
			{
				preload();
			}

			static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_002/";

			public static void preload()
			{
				if(m_Loaded == false) {
					m_Eff_Org = cResources.Load(
						EFFPATH + "Eff_ne009_001_Explosives_Burst_00.prefab",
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

			~cChaseBulletE0252()
			{
			}

			public GameObject EntryDirect(
				Transform parent, float x, float y, float z,
				mbChaseEnemy025 beh)
			{
				m_Object = UnityEngine.Object.Instantiate(
				m_Eff_Org,
				m_Eff_Org.transform.position,
				m_Eff_Org.transform.rotation
				) as GameObject;

				//親子設定
				m_Object.transform.parent = parent;

				// The sound is played once here, during EntryDirect, rather than from UpdateEnemy.
				beh.PlayAudio(beh.SE_EXPLOSION_GRENADE, null);

				m_X = x;
				m_Y = y;
				m_Z = z;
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
						// The two-second countdown starts on the first update. The effect never
						// moves, because nothing in this class changes m_X, m_Y or m_Z after
						// EntryDirect.
						avs = LIFE_SPAN;
						m_State = eAIState.AI_STATE_ACCEL1;
						break;
					case eAIState.AI_STATE_ACCEL1:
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
