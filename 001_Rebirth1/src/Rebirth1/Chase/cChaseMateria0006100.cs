/*
 * Spawns the all-target blizzard effect, which follows the player for 2.7 seconds. Its first child
 * collider grows from scale 1 to 1025 over a quarter second, starting one second after the effect
 * appears. When the growth finishes, that collider is switched off. The effect object is destroyed
 * when the lifetime runs out.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Duel;

namespace Rebirth1.Chase {
	//*****************************************************************
	public class cChaseMateria0006100 : cChaseEnemy {
		private const float LIFE_TIME = 2.7f;
		private const float ERASE_TIME = 1.5f;
		private const float COLLIDER_START_TIME = 1.0f;
		private const float COLLIDER_SCALE_TIME = 0.25f;
		/// <summary>
		/// The collider's scale ramps from 1 to 1 + COLLIDER_MAX_SCALE over COLLIDER_SCALE_TIME,
		/// starting COLLIDER_START_TIME after the lifetime is armed.
		/// </summary>
		private const float COLLIDER_MAX_SCALE = 1024;

		private static bool m_Loaded = false;
		
		private enum eACID {
			SE_ARRIVE = 0,
			SE_LOOP = 1,
			SE_ERASE = 2,
		};
		
		private cChaseAudioClip m_AudioClip;
		private AudioSource m_AudioSource;
		private Collider m_SpreadCollider;
		/// <summary>
		/// Set when the ramp reaches full size; the next tick then disables the collider.
		/// </summary>
		private bool m_ColliderEnd = false;

		public cChaseMateria0006100(GameObject obj)
		    : base(obj) {
			preload();
		}

		//***** m_BulletOrg
		private static GameObject m_BulletOrg = null;

		//-----------------------------------------------------------------
		public static void preload() {
			if(m_Loaded == false) {
				m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Blizzard01/Blizzard01_01_All.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		//-----------------------------------------------------------------
		public static void unload() {
			m_BulletOrg = null;
			m_Loaded = false;
		}

		~cChaseMateria0006100() {
		}

		//-----------------------------------------------------------------
		public override GameObject EntryDirect(Transform parent, float x, float y, float z) {
			if(m_BulletOrg == null) {
				return(null);
			}
			//--- エネミー初期値
			m_X = x;	//初期位置
			m_Y = y;
			m_Z = z;
			m_Object = (GameObject)Object.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation);
			m_Object.transform.parent = parent;
			
			m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
			
			SetCollisionSingleHit(false);
			
			GetObjControl();
			//--- 初期状態設定
			m_State = eAIState.AI_STATE_APPEAR;

			// Keeps the first collider found on the instance or its children. If none is found,
			// the scaling block in UpdateEnemy is skipped.
			m_SpreadCollider = m_Object.GetComponentInChildren<Collider>();

			return(m_Object);
		}

		//-----------------------------------------------------------------
		public override void UpdateEnemy(float px, float pz) {
			float at = Time.deltaTime;
			bool ret = false;
			
			switch(m_State) {
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					avs = LIFE_TIME;
					break;
				case eAIState.AI_STATE_ACCEL1:
					// Keeps the effect on the player: X from px, Z from the map.
					m_X = px;
					m_Z = m_MakeMap.GetPlayerZ();
					
					float beforeSeconds = avs;
					//--- 寿命が来た場合
					if(avs > 0.0f) {
						avs -= at;
					}
					
					if((beforeSeconds > ERASE_TIME) && (avs < ERASE_TIME)) {
					}
					
					if(avs <= 0.0f) {
						avs = 0.0f;
						Object.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}

					if(m_SpreadCollider != null) {
						if(m_ColliderEnd) {
							m_SpreadCollider.enabled = false;
							m_SpreadCollider = null;
						}
						else {
							// Time since the lifetime was armed. For example, at avs 1.575 this is
							// 1.125 s, giving v = (1.125 - 1.0) / 0.25 = 0.5 and a scale of 0.5 *
							// 1024 + 1 = 513.
							float time = LIFE_TIME - avs;
							if(time >= COLLIDER_START_TIME) {
								float v = (time - COLLIDER_START_TIME) / COLLIDER_SCALE_TIME;
								// v is clamped to 1, so the last scale is exactly 1025.
								// m_ColliderEnd makes the next tick disable the collider and drop
								// the reference, so after about 1.25 s the rest of the 2.7 s
								// lifetime runs with this collider off.
								if(v >= 1.0f) {
									m_ColliderEnd = true;
									v = 1.0f;
								}

								float size = v * COLLIDER_MAX_SCALE + 1;
								m_SpreadCollider.gameObject.transform.localScale = Vector3.one * size;
							}
						}
					}
					break;
			}
		}
	}
}
