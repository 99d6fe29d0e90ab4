/*
 * Plays a drain shoot-out effect at the given position, which stays fixed, for LIFE_SPAN seconds
 * and then destroys it. No attack info is attached. The first update only moves the bullet from
 * APPEAR to ACCEL1, so the countdown starts on the second update.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase {
	////////////////////////////////////////////////////////////////
	// 「突進して自分に継続ダメージ」以下
	////////////////////////////////////////////////////////////////

	public class cChaseBullet0473 : cChaseEnemy
	{
		/// <summary>
		/// Two seconds of countdown, measured from the second update.
		/// </summary>
		const float LIFE_SPAN = 2.0f;

		public GameObject m_ParentObj;

		private static GameObject  m_Eff_Org;
		private static bool        m_Loaded;
		
		public bool				   m_Wait;

		public cChaseBullet0473(GameObject obj) : base(obj) {
			preload();
		}


		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss012_Type002/";
		public static void preload()
		{
			if(!m_Loaded){
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_Drain_ShootOut_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0473() {}

		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			m_Object = GameObject.Instantiate(m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;

			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			// Set at entry, but it is only reduced once the state reaches ACCEL1.
			avs = LIFE_SPAN;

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
					// This pass-through means the lifetime is LIFE_SPAN plus one frame.
					m_State = eAIState.AI_STATE_ACCEL1;
					break;
						
				case eAIState.AI_STATE_ACCEL1:

					if( avs > 0 ) {
						avs -= delta;
					}
					// Uses <=, so a timer that lands exactly on zero also destroys the object.
					if( avs <= 0 ) {
						GameObject.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}


					break;
			}
		}
	}
}
