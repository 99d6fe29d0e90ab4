/*
 * Shows a blizzard hit effect at its parent and plays a hit sound once, weighted by an attribute
 * value. Preload loads two hit prefabs, and the level passed to EntryDirect chooses between them.
 * UpdateEnemy plays the sound on its first tick, then removes the effect after three seconds.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Duel;

namespace Rebirth1.Chase {
	//*****************************************************************
	public class cChaseMateria0006011 : cChaseEnemy {
		private const float LIFE_TIME = 3.0f;
		private const float WALL_LIMIT = 2.7f;
		private static GameObject m_Bullet02Org;
		private static bool m_Loaded = false;

		/// <summary>
		/// Passed on to mbChaseLoadAudio.PlayHit when the effect appears; it is 1.0 until the
		/// constructor overwrites it.
		/// </summary>
		private float m_AttributeEffect = 1.0f;

		public cChaseMateria0006011(GameObject obj, float AttributeEffect)
		    : base(obj) {
			preload();
			m_AttributeEffect = AttributeEffect;
		}

		//***** m_Bullet01Org
		private static GameObject m_Bullet01Org = null;

		private void PlayAttributeEffect() {
			// Without an object, or without an mbChaseLoadAudio component on its root, no sound
			// plays.
			if(m_Object == null) {
				return;
			}
			mbChaseLoadAudio aobj = m_Object.GetComponent<mbChaseLoadAudio>();
			if(aobj != null) {
				aobj.PlayHit(m_AttributeEffect);
			}
		}

		//-----------------------------------------------------------------
		public static void preload() {
			// Loads both hit prefabs once per load cycle through cResources.Load. Unload clears
			// them and the flag, so the next preload loads them again.
			if(m_Loaded == false) {
				m_Bullet01Org = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Blizzard01/Blizzard01_01_hit.prefab", typeof(GameObject)) as GameObject;
				m_Bullet02Org = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Blizzard01/Blizzard01_02_hit.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		//-----------------------------------------------------------------
		public static void unload() {
			m_Bullet01Org = null;
			m_Bullet02Org = null;
			m_Loaded = false;
		}

		~cChaseMateria0006011() {
		}

		//-----------------------------------------------------------------
		public GameObject EntryDirect(Transform parent, float x, float y, float z, int level) {
			//--- エネミー初期値
			m_X = x;	//初期位置
			m_Y = y;
			m_Z = z;

			// Level 1 or below uses the first hit prefab and any higher level the second. The copy
			// starts at the parent's position and rotation.
			if(level <= 1) {
				m_Object = (GameObject)Object.Instantiate(m_Bullet01Org, parent.position, parent.rotation);
			}
			else {
				m_Object = (GameObject)Object.Instantiate(m_Bullet02Org, parent.position, parent.rotation);
			}
			m_Object.transform.parent = parent;
			GetObjControl();

			//--- 初期状態設定
			m_State = eAIState.AI_STATE_APPEAR;

			return(m_Object);
		}

		// ---------------------------------------------------------------
		public override void UpdateEnemy(float px, float pz) {
			float at = Time.deltaTime;
			switch(m_State) {
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					//--- 寿命セット
					avs = LIFE_TIME;
					// Runs only on this first tick, since the state then moves on to the
					// countdown.
					PlayAttributeEffect();
					break;
				case eAIState.AI_STATE_ACCEL1:
					//--- 寿命が来た場合
					if(avs > 0.0f) {
						avs -= at;
					}
					if(avs <= 0.0f) {
						Object.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
					break;
			}
		}
	}
}
