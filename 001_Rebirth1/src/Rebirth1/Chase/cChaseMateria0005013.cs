/*
 * Spawns one copy of a shared prefab template under a given parent and destroys it after ten
 * seconds of game time. A static preload/unload pair manages that template and a loaded flag, and
 * the constructor calls preload. EntryDirect must run before UpdateEnemy. UpdateEnemy runs a
 * two-state machine: the first tick arms the timer, and later ticks count it down and tear the
 * object down.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Duel;
using Rebirth1.GM;

namespace Rebirth1.Chase {
	//*****************************************************************
	public class cChaseMateria0005013 : cChaseEnemy {
		private const float LIFE_TIME = 10.0f;
		private const float WALL_LIMIT = 2.7f;
		/// <summary>
		/// Shared by every instance. Preload sets it and unload clears it, so a preload after an
		/// unload runs its body again.
		/// </summary>
		private static bool m_Loaded = false;

		private cChaseAudioClip m_AudioClip;

		public cChaseMateria0005013(GameObject obj)
		    : base(obj) {
			preload();
		}

		//***** m_BulletOrg
		private static GameObject m_BulletOrg = null;

		//-----------------------------------------------------------------
		public static void preload() {
			if (m_Loaded == false) {
				m_BulletOrg = null;
				m_Loaded = true;
			}
		}

		//-----------------------------------------------------------------
		public static void unload() {
			m_BulletOrg = null;
			m_Loaded = false;
		}

		~cChaseMateria0005013() {
		}


		//-----------------------------------------------------------------
		public override GameObject EntryDirect(Transform parent, float x, float y, float z) {
			// If no template is held, nothing is spawned, the caller gets null and no state is
			// changed.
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
			
			GetObjControl();
			//--- 初期状態設定
			m_State = eAIState.AI_STATE_APPEAR;

			return(m_Object);
		}

		//-----------------------------------------------------------------
		public override void UpdateEnemy(float px, float pz) {
			float at = Time.deltaTime;

			switch(m_State) {
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					// AI_STATE_APPEAR lasts one tick: it arms avs with the ten-second lifetime and
					// moves on. At 60 frames per second the countdown below takes about 600 ticks.
					avs = LIFE_TIME;
					break;
				case eAIState.AI_STATE_ACCEL1:
					if(avs > 0.0f) {
						avs -= at;
					}
					// This is checked separately from the decrement, so a timer already at or
					// below zero still tears down. AI_STATE_NONE has no case in this switch, so
					// later calls do nothing.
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
