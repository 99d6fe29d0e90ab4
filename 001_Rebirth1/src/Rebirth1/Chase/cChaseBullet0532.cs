/*
 * Fires a breath bullet for the cBoss053Behaviour boss, in up to three phases. In APPEAR it drifts
 * along X for BULLET_MOVE_X_TIME. In ACCEL1 it waits for BULLET_WAIT_TIME, and this phase is
 * skipped when that time is negative. In ACCEL2 it flies toward -Z and clamps its X between the
 * walls. During flight it lowers the boss's DistanceMin. While the damage camera is counting, it
 * may also put a slip status on the player by a random roll. The boss's m_BulletNum goes up in
 * EntryDirect and back down when the bullet expires.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	//--------------------------------------------
	// C&Cバレットクラス
	//--------------------------------------------
	public class cChaseBullet0532 : cChaseEnemy {

		public float BULLET_MOVE_X_SPEED = 5.0f;
		/// <summary>
		/// Left at C#'s default of 0 unless it is set, in which case there is no sideways drift
		/// during ACCEL2.
		/// </summary>
		public float BULLET_MOVE_X_SPEED1;
		public float BULLET_MOVE_X_TIME = 5.0f;		// X移動時間s
		public float BULLET_WAIT_TIME = 5.0f;		// 待機時間s
		public float BULLET_SPEED = 5.0f;
		/// <summary>
		/// During ACCEL2, X is held within -2.7 to 2.7.
		/// </summary>
		public float WALL_LIMIT = 2.7f;			// 壁とみなす


		private static GameObject		m_Eff_00Org;
		private static bool				m_Loaded = false;

		public bool							m_Wait = false;

			// 進行方向に対するXZ成分
		public float						m_AddX;
		public float						m_AddZ;

		private GameObject					m_Bomb = null;					// ★攻撃判定子供

		private cBoss053Behaviour			m_Beh = null;



		//------------------
		// ctor dtor
		//------------------
		public	cChaseBullet0532( GameObject obj ) : base(obj) {
			preload();
		}

		//============================
		// Loading
		//============================
		private static string EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type001/";
		public static void preload() {
			if( !m_Loaded ) {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss014_Type001_Breath_00.prefab", typeof(GameObject)) as GameObject;

				m_Loaded    = true;
			}
		}

		public static void unload() {
			m_Eff_00Org = null;
			m_Loaded    = false;
		}

		~cChaseBullet0532() {
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z ) {	// ★enemyの設定

			// エフェクトバレットの実体化
			m_Object = (GameObject)GameObject.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
			m_Object.transform.parent = parent;

			// The attack info tags the effect with boss attack kind NB and its slow-down value
			// from the stage parameters.
			cChaseAttackInfo cainfo = m_Object.AddComponent<cChaseAttackInfo>();
			cainfo.m_Kind   = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
			cainfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB );

			// エフェクトの中にある攻撃判定子供を見つける
			cChaseCollision[] cols = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach( cChaseCollision col in cols ) {
				if( col.gameObject.name == "bomb" ) {
					m_Bomb = col.gameObject;
					break;
				}
			}

			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			m_State   = eAIState.AI_STATE_APPEAR;	// できたて

			// この動作をしているボスに対するもの
			m_Beh = (cBoss053Behaviour)m_MakeMap.GetBossBehaviour();
			// The first countdown is the sideways drift time.
			avs = BULLET_MOVE_X_TIME;
			m_Beh.m_BulletNum++;
			
			return m_Object;
		}

		//==================================
		// mainループ
		//==================================
		public override void UpdateEnemy(float px, float pz) {
			float deltaTime = Time.deltaTime;

			switch( m_State ) {
			case eAIState.AI_STATE_APPEAR:
				// 　プレイヤーからずれてできる
				m_X += BULLET_MOVE_X_SPEED * deltaTime;

				if( avs > 0.0f ) {
					avs -= deltaTime;
					if( avs < 0.0f ) {
						if( BULLET_WAIT_TIME < 0.0f ) {
							m_State = eAIState.AI_STATE_ACCEL2;
							
							m_AddZ = -BULLET_SPEED;
							// The flight lasts 0.5 + 30 / speed. With speed 5 that is 6.5 s, which
							// covers 32.5 units along -Z.
							avs = 0.5f + 30.0f / BULLET_SPEED;
						}
						else {
							m_State = eAIState.AI_STATE_ACCEL1;		// 待機を入れる
							avs = BULLET_WAIT_TIME;
						}
					}
				}

				break;
			case eAIState.AI_STATE_ACCEL1:
				if( avs > 0.0f ) {
					avs -= deltaTime;
					if( avs < 0.0f ) {
						m_State   = eAIState.AI_STATE_ACCEL2;
						m_AddZ = -BULLET_SPEED;
						avs = 0.5f + 30.0f / BULLET_SPEED;	// 使い回し
					}
				}
				break;
			case eAIState.AI_STATE_ACCEL2:
				m_Z += m_AddZ * deltaTime;
				// X is clamped every frame, so any drift stops at the wall.
				m_X = Mathf.Clamp( m_X + BULLET_MOVE_X_SPEED1 * deltaTime, -WALL_LIMIT, WALL_LIMIT );

				// ★生存時間
				if( avs > 0.0f ) {
					avs -= deltaTime;

					// The distance is counted only while the bomb collider is enabled, the player
					// is not invincible, and DistanceMin is not pinned at 0.
					if( m_Bomb != null && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0.0f ) {
						Collider co = m_Bomb.GetComponent<Collider>();
						if( co.enabled ) {
							float size = m_MakeMap.GetLaneSize();
							float	zsize = 0.3f;

							// エフェクト中心と、プレイヤー中心を考える
							float x1 = m_X * size;
							float z1 = m_Z * zsize;
							float x2 = m_MakeMap.GetPlayerX() * size;
							float y2 = m_MakeMap.GetPlayerY();
							float z2 = m_MakeMap.GetPlayerZ() * zsize;

							Vector3 vec = new Vector3( x2 - x1, y2 - m_Y, z2 - z1 );
							float dist = vec.magnitude;

							if( m_Beh.DistanceMin > dist ) {
          						m_Beh.DistanceMin = dist;
							}
			
						}
					}

					// This roll runs before the line below pins DistanceMin to 0. So it fires on a
					// frame where the damage camera is counting while DistanceMin is still above
					// 0, and later frames of that count are skipped.
					if( m_MakeMap.DamageCameraCount > 0.0f && m_Beh.DistanceMin > 0.0f ) {
						float percent = cChaseAttackInfo.GetPlayerIllRate( m_Beh.ATK_NB_SLIP_RATE, GameEnum.Element.None );

						// The status applies when a roll in [0,100) falls below percent: a rate of
						// 30 applies it about 30% of the time.
						float result = UnityEngine.Random.Range( 0.0f, 100.0f );
						if( result < percent ) {
							cChasePlayer.SetIllTime( (int)GameEnum.Element.None, m_Beh.ATK_NB_SLIP_TIME );
							cChasePlayer.SetIllInterval( (int)GameEnum.Element.None, m_Beh.ATK_NB_SLIP_INTERVAL );
							float v = cChaseAttackInfo.GetPlayerIllDamage( (long)m_Beh.ATK_NB_SLIP_DAMAGE, GameEnum.Element.None );
							cChasePlayer.SetIllDamage( (int)GameEnum.Element.None, v );
						}
					}


					if( m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f ) {
						m_Beh.DistanceMin = 0.0f;		// これより下になっても薄くしない
					}
					if( avs < 0.0f ) {
						// The bullet count is lowered only here, when the flight expires.
						m_Beh.m_BulletNum--;

						avs = 0.0f;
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
