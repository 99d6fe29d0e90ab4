/*
 * Shows a wing effect at the given x and z, at height 0 and rotated about y by angle. After
 * CHANGE_WAIT seconds it sets every child particle system's playback speed to PLAY_SPEED. It keeps
 * the object until about LIFE_TIME seconds after entry, then destroys it. No attack info is
 * attached.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase {
	////////////////////////////////////////////////////////////////
	// 「遠くワイドに」以下
	////////////////////////////////////////////////////////////////

	public class cChaseBullet0476 : cChaseEnemy
	{
		/// <summary>
		/// PLAY_SPEED is applied to every child particle system once CHANGE_WAIT has passed;
		/// LIFE_TIME is the total lifetime counted from entry.
		/// </summary>
		public float PLAY_SPEED   = 1.0f ;
		public float CHANGE_WAIT  = 0.3f;
		public float LIFE_TIME    = 10.3f;

		private static GameObject			m_Eff_00Org;
		private static bool					m_Loaded;

		public cChaseBullet0476(GameObject obj) : base(obj) {
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss012_Type002/";
		public static void preload()
		{
			if(!m_Loaded){
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_FarAttack1_Wing_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0476() {}

		public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = 0;
			m_Z = z;
			GetObjControl();
			// The rotation goes on the control transform fetched by GetObjControl, so that call
			// must come first.
			m_ObjControl.transform.localRotation = Quaternion.Euler(0,angle,0);
			avs = CHANGE_WAIT;
			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		/**		
			avs から経過時間を引いて 0 以下則なったら次の状態に行く

			@param	px	プレイヤーX座標
			@param	pz	プレイヤーZ座標
		*/
		public override void UpdateEnemy(float px, float pz)
		{
			float delta = Time.deltaTime;
			switch(m_State){
				case eAIState.AI_STATE_APPEAR:
					if( avs > 0 ) {
						avs -= delta;
						// Strictly below zero, so the switch happens on the first frame that
						// overshoots the wait.
						if( avs < 0 ) {
							avs = 0;
							ParticleSystem[] parts = m_Object.GetComponentsInChildren<ParticleSystem>();
							foreach (ParticleSystem part in parts) {
								part.playbackSpeed = PLAY_SPEED;
							}
							m_State = eAIState.AI_STATE_ACCEL1;
							// With the defaults the remainder is 10.3 - 0.3 = 10 s, so the total
							// is about 10.3 s. The overshoot from the first phase is discarded by
							// the reset to 0.
							avs = LIFE_TIME - CHANGE_WAIT;
						}
					}
					break;
						
				case eAIState.AI_STATE_ACCEL1:
					if( avs > 0 ) {
						avs -= delta;
						// After destruction the state is NONE and later updates do nothing.
						if( avs < 0 ) {
							avs = 0;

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
