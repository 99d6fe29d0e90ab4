/*
 * Plays the first drain hit effect, which sits on the player and follows the player every frame.
 * After LIFE_TIME1 has passed, and only if m_ParentObj carries a cBoss050Behaviour, it launches a
 * cChaseBullet0505 return shot toward the boss. It also copies the damage last recorded on its
 * attack info into the boss's m_AbsorpVal and plays the bullet sound. The effect then lingers for
 * LIFE_TIME2 and is destroyed. The prefab is loaded once into static fields that all instances
 * share.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	//--------------------------------------------
	// C&Cバレットクラス
	//１回目の吸収エフェクト
	//--------------------------------------------
	public class cChaseBullet0504 : cChaseEnemy {

		/// <summary>
		/// Must be set before EntryDirect. It decides whether attack info is attached, and it is
		/// handed on to the return shot.
		/// </summary>
		public GameObject					m_ParentObj = null;
		public bool							m_Wait = false;

		private static GameObject		m_Eff_Org;
		private static bool				m_Loaded = false;

		/// <summary>
		/// LIFE_TIME1 is the delay before the return shot. LIFE_TIME2 is how long the effect
		/// lingers after it. LIFE_TIME3 becomes the return shot's LIFE_SPAN.
		/// </summary>
		public float LIFE_TIME1 = 0.1f;
		public float LIFE_TIME2 = 1.5f;
		public float LIFE_TIME3 = 1.5f;
		public float TARGET_Y = 0.75f;


		//------------------
		// ctor dtor
		//------------------
		public	cChaseBullet0504( GameObject obj ) : base(obj) {
			preload();
		}

		//============================
		// Loading
		//============================
		private static string EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type002/";
		public static void preload() {
			if( !m_Loaded ) {
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_Boss013_Type002_Drain_hit_00.prefab", typeof(GameObject)) as GameObject;

				m_Loaded   = true;
			}
		}

		public static void unload() {
			m_Eff_Org   = null;

			m_Loaded    = false;
		}

		~cChaseBullet0504() {
		}

		// UpdateからEnemyType調整して呼ばれる
		public GameObject EntryDirect( Transform parent, float x, float y, float z ) {	// ★enemyの設定
			cChaseAttackInfo cainfo = null;
			
			// エフェクトバレットの実体化
			m_Object = (GameObject)GameObject.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation );
			m_Object.transform.parent = parent;

			// The position is taken from the player, with height fixed at 0.5.
			m_X = m_MakeMap.GetPlayerX();
			m_Y = 0.5f;
			m_Z = m_MakeMap.GetPlayerZ();

			if( m_ParentObj != null ) {
				cBoss050Behaviour boss = m_ParentObj.GetComponent<cBoss050Behaviour>();
				if( boss != null ) {
					// Attack info is attached only for a boss parent. That is the same condition
					// under which UpdateEnemy later reads m_LastDamage from it.
					cainfo = m_Object.AddComponent<cChaseAttackInfo>();
					cainfo.m_Kind   = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
					cainfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB );
				}
			}

			GetObjControl();

			m_State   = eAIState.AI_STATE_APPEAR;	// できたて
			avs = LIFE_TIME1;

			return m_Object;
		}

		//==================================
		// mainループ
		//==================================
		public override void UpdateEnemy(float px, float pz) {
			float deltaTime = Time.deltaTime;

			switch( m_State ) {
			case eAIState.AI_STATE_APPEAR:
				// プレイヤーに合わせる
				m_X = m_MakeMap.GetPlayerX();
				m_Z = m_MakeMap.GetPlayerZ();

				// ★生存時間
				if( avs > 0.0f ) {
					// With LIFE_TIME1 at 0.1 s and 60 frames per second, this phase lasts about 6
					// frames.
					avs -= deltaTime;
				}
				// This check is separate from the decrement, so the phase also ends at once when
				// avs starts at zero or below.
				if( avs <= 0.0f ) {
					// Without a parent object no return shot is sent; the effect still runs
					// its course.
					cBoss050Behaviour boss = ( m_ParentObj != null ) ? m_ParentObj.GetComponent<cBoss050Behaviour>() : null;
					if( boss != null ) {
						cChaseBullet0505 bb5 = new cChaseBullet0505( m_MakeMap.gameObject );
						if( bb5 != null ) {

							// ここでメンバー定義とか、XZ定義とか行う
							bb5.m_ParentObj = m_ParentObj;
							bb5.LIFE_SPAN = LIFE_TIME3;
							bb5.TARGET_Y = TARGET_Y;
							// The return shot starts from this effect's current position, which is
							// the player's position on this frame.
							GameObject obj = bb5.EntryDirect( m_MakeMap.gameObject.transform, m_X, m_Y, m_Z );

							// cChaseBullet0505.EntryDirect returns null when its parent has no
							// boss behaviour; only return shots that were created go into the
							// map's bullet list.
							if( obj == null ) {
								bb5 = null;
							}
							else {
								m_MakeMap.AddBullets( bb5 );
							}
						}

						cChaseAttackInfo ainfo = m_Object.GetComponent<cChaseAttackInfo>();
						if( ainfo != null ) {
							boss.m_AbsorpVal = ainfo.m_LastDamage;
						}

						boss.PlayAudio( boss.SE_BULLET, null );
					}
					// The linger phase starts whether or not a return shot was sent.
					avs = LIFE_TIME2;
					m_State = eAIState.AI_STATE_ACCEL1;		// 生存
				}
				break;
			case eAIState.AI_STATE_ACCEL1:
				// プレイヤーに合わせる
				m_X = m_MakeMap.GetPlayerX();
				m_Z = m_MakeMap.GetPlayerZ();

				// ★生存時間
				if( avs > 0.0f ) {
					avs -= deltaTime;
				}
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
