/*
 * Plays a drain shoot-out effect at the given position for a fixed LIFE_SPAN and then destroys it.
 * It does not move, carries no attack info and does not touch the boss. The prefab is loaded once
 * into static fields that all instances share.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	//--------------------------------------------
	// C&Cバレットクラス
	//--------------------------------------------
	public class cChaseBullet0506 : cChaseEnemy {
		
		/// <summary>
		/// The effect lasts 2 seconds after its first update frame.
		/// </summary>
		private const float LIFE_SPAN = 2.0f;

		public GameObject					m_ParentObj = null;
		public bool							m_Wait = false;

		private static GameObject		m_Eff_Org;
		private static bool				m_Loaded = false;


		//------------------
		// ctor dtor
		//------------------
		public	cChaseBullet0506( GameObject obj ) : base(obj) {
			preload();
		}

		//============================
		// Loading
		//============================
		private static string EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type002/";
		public static void preload() {
			if( !m_Loaded ) {
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_Boss013_Type002_Drain_ShootOut_00.prefab", typeof(GameObject)) as GameObject;

				m_Loaded   = true;
			}
		}

		public static void unload() {
			m_Eff_Org   = null;

			m_Loaded    = false;
		}

		~cChaseBullet0506() {
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z ) {	// ★enemyの設定

			// エフェクトバレットの実体化
			m_Object = (GameObject)GameObject.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation );
			m_Object.transform.parent = parent;

			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			m_State   = eAIState.AI_STATE_APPEAR;	// できたて
			avs = LIFE_SPAN;

			return m_Object;
		}

		//==================================
		// mainループ
		//==================================
		public override void UpdateEnemy(float px, float pz) {
			float deltaTime = Time.deltaTime;

			switch( m_State ) {
			case eAIState.AI_STATE_APPEAR:
				// APPEAR lasts exactly one frame before the countdown starts.
				m_State = eAIState.AI_STATE_ACCEL1;
				break;
			case eAIState.AI_STATE_ACCEL1:
				// ★生存時間
				if( avs > 0.0f ) {
					avs -= deltaTime;
				}
				// Checking with <= 0 ends the effect even when the countdown lands exactly on
				// zero.
				if( avs <= 0.0f ) {
					GameObject.Destroy( m_Object );
					m_Object    = null;
					m_ObjControl = null;
	
					m_State   = eAIState.AI_STATE_NONE;		// 死亡
				}
				break;

			}
		}



	}

}
