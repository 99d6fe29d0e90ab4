/*
 * Plays the second drain effect, which flies from where the first hit happened back to the boss
 * along a curve. EntryDirect needs m_ParentObj to carry a cBoss050Behaviour and returns null
 * otherwise. It fixes the start point and sets a pivot above the midpoint. Each frame UpdateEnemy
 * moves the end point to the boss's current position and places the effect on the curve by the
 * share of LIFE_SPAN that has passed. The effect is destroyed when its life runs out or when the
 * enemy's hp reaches zero, which clears m_ParentObj.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	//--------------------------------------------
	// C&Cバレットクラス
	//  ２回目の吸収エフェクト
	//--------------------------------------------
	public class cChaseBullet0505 : cChaseEnemy {
		
		/// <summary>
		/// The flight time in seconds, which also scales progress along the curve. The first drain
		/// effect overwrites it with its LIFE_TIME3.
		/// </summary>
		public float LIFE_SPAN = 0.75f;
		public GameObject					m_ParentObj = null;
		public float TARGET_Y = 0.75f;
		public bool							m_Wait = false;

		private static GameObject		m_Eff_Org;
		private static bool				m_Loaded = false;

		/// <summary>
		/// The start point stays fixed, the end point follows the boss, and the pivot bends the
		/// path upward.
		/// </summary>
		private Vector3	m_SplinePivot;
		private Vector3	m_SplineStart;
		private Vector3	m_SplineEnd;

		private cChaseEnemy		m_Boss = null;


		//------------------
		// ctor dtor
		//------------------
		public	cChaseBullet0505( GameObject obj ) : base(obj) {
			preload();
		}

		//============================
		// Loading
		//============================
		private static string EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type002/";
		public static void preload() {
			if( !m_Loaded ) {
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_Boss013_Type002_Drain_00.prefab", typeof(GameObject)) as GameObject;

				m_Loaded   = true;
			}
		}

		public static void unload() {
			m_Eff_Org   = null;

			m_Loaded    = false;
		}

		~cChaseBullet0505() {
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z ) {	// ★enemyの設定

			// 親Objのチェックはここ
			if( m_ParentObj == null ) {
				return null;
			}
			cBoss050Behaviour boss = m_ParentObj.GetComponent<cBoss050Behaviour>();
			if( boss == null ) {
				return null;
			}

			// エフェクトバレットの実体化
			m_Object = (GameObject)GameObject.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation );
			m_Object.transform.parent = parent;

			m_X = x;
			m_Y = y;
			m_Z = z;

			m_SplineStart = new Vector3( m_X, m_Y, m_Z );
			m_Boss = m_MakeMap.GetBoss();
			// This is the emitter's height above the boss object. Adding TARGET_Y to it gives the
			// height of the end point; the boss's Z is offset by the map's GetBossZ.
			float pivY = m_Boss.GetEmitter().transform.position.y - m_Boss.GetObject().transform.position.y;
			m_SplineEnd   = new Vector3( boss.m_X, pivY + TARGET_Y, boss.m_Z + m_MakeMap.GetBossZ() );
			m_SplinePivot = (m_SplineEnd + m_SplineStart) / 2.0f;
			// Random.value lies in [0,1], so the pivot shifts sideways by between -2 and +2 and
			// rises 5 above the midpoint.
			m_SplinePivot.x += Random.value * 4.0f - 2.0f;
			m_SplinePivot.y += 5.0f;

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
			// APPEAR lasts one frame, so progress along the curve starts from that point.
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;		// 生存
				break;
			case eAIState.AI_STATE_ACCEL1:

				if( m_ParentObj != null ) {
					// Progress is worked out before this frame's decrement: with LIFE_SPAN 1.5 and
					// 0.5 s left, progress is 1 - 0.333 = 0.667. Clamp01 keeps it in [0,1] even if
					// avs drifts outside its range.
					float percentage = Mathf.Clamp01( 1.0f - avs / LIFE_SPAN );
					cBoss050Behaviour boss = m_ParentObj.GetComponent<cBoss050Behaviour>();

					// Once the enemy's hp is zero, clearing the parent stops the movement and
					// makes the check below destroy the effect on this same frame.
					if( Rebirth1.GM.cBattleParam.instance.enemy.hp <= 0 ) {	// もう死んでる
						m_ParentObj = null;
					}
					else {
						float pivY = m_Boss.GetEmitter().transform.position.y - m_Boss.GetObject().transform.position.y;
						m_SplineEnd = new Vector3( boss.m_X, pivY + TARGET_Y, boss.m_Z + m_MakeMap.GetBossZ() );

						Vector3 vec = Rebirth1.Duel.cAssist.CalcSpline2( m_SplineStart, m_SplinePivot, m_SplineEnd, percentage );

						m_X = vec.x;
						m_Y = vec.y;
						m_Z = vec.z;
					}
				}


				// ★生存時間
				if( avs > 0.0f ) {
					avs -= deltaTime;
					// The effect is destroyed when its life runs out or when the parent has been
					// cleared.
					if( (avs <= 0.0f) || (m_ParentObj == null) ) {

						GameObject.Destroy( m_Object );
						m_Object    = null;
						m_ObjControl = null;
		
						m_State   = eAIState.AI_STATE_NONE;		// 死亡
					}
				}
				break;

			}
		}



	}

}
