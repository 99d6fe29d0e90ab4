/*
 * Spawns a tornado bullet for the cBoss050Behaviour boss. Its effect prefab is loaded once into
 * static fields and shared by every instance. EntryDirect instantiates the prefab, tags it with
 * attack info, finds its "bomb" collider child, starts the loop sound and raises the boss's
 * TornadeNum. UpdateEnemy holds the bullet while m_Wait is set, then fires it at the player point
 * it was given. While it flies, it lowers the boss's DistanceMin to its own distance from the
 * player. When its life runs out it lowers TornadeNum, stops the sound and destroys the object.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	//--------------------------------------------
	// C&Cバレットクラス
	//--------------------------------------------
	public class cChaseBullet0503 : cChaseEnemy {

		private const float BULLET_SCALE_WAIT = 1.0f; 		// 大きくなるまで待つ時間s


		private static GameObject		m_Eff_00Org;
		/// <summary>
		/// Makes preload do its work once for all instances; unload clears it so the next preload
		/// loads the prefab again.
		/// </summary>
		private static bool				m_Loaded = false;

		/// <summary>
		/// While true, the bullet stays in APPEAR and does not fire; outside code must clear it.
		/// </summary>
		public bool							m_Wait = false;
		public float						BULLET_SPEED = 5.0f;

			// 進行方向に対するXZ成分
		public float						m_AddX;
		public float						m_AddZ;

		private GameObject				m_Bomb = null;					// ★攻撃判定子供

		private cBoss050Behaviour		m_Beh = null;



		//------------------
		// ctor dtor
		//------------------
		public	cChaseBullet0503( GameObject obj ) : base(obj) {
			preload();
		}

		//============================
		// Loading
		//============================
		private static string EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type002/";
		public static void preload() {
			if( !m_Loaded ) {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss013_Type002_Tornado_00.prefab", typeof(GameObject)) as GameObject;

				m_Loaded   = true;
			}
		}

		public static void unload() {
			m_Eff_00Org = null;
			m_Loaded    = false;
		}

		~cChaseBullet0503() {
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z, float angle=0.0f ) {	// ★enemyの設定

			// エフェクトバレットの実体化
			m_Object  = (GameObject)GameObject.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
			cChaseAttackInfo cainfo = m_Object.AddComponent<cChaseAttackInfo>();
			cainfo.m_Kind   = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			cainfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A );

			m_Object.transform.parent = parent;

			// エフェクトの中にある攻撃判定子供を見つける
			cChaseCollision[] cols = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach( cChaseCollision col in cols ) {
				if( col.gameObject.name == "bomb" ) {
					m_Bomb = col.gameObject;
					break;
				}
			}

			m_X = x;
			m_Y = 0.0f;
			m_Z = z;

			GetObjControl();

			m_State   = eAIState.AI_STATE_APPEAR;	// できたて

			// この動作をしているボスに対するもの
			m_Beh = (cBoss050Behaviour)m_MakeMap.GetBossBehaviour();
			m_Beh.PlayAudio( m_Beh.SE_TORNADE_LOOP, m_Object );
			// Counts the tornadoes that are alive; the expiry branch in UpdateEnemy lowers it
			// again.
			m_Beh.TornadeNum++;
			
			return( m_Object );
		}

		//==================================
		// mainループ
		//==================================
		public override void UpdateEnemy(float px, float pz) {
			float deltaTime = Time.deltaTime;

			switch( m_State ) {
			case eAIState.AI_STATE_APPEAR:
				if( m_Wait ) break;

				// The velocity is worked out once, on the first frame after the wait ends, from
				// the player position passed in on that frame.
				m_State = eAIState.AI_STATE_ACCEL1;

				// XZ成分を計算
				m_AddX = (px - m_X) * BULLET_SPEED;
				// The velocity is not normalized, so the bullet reaches the aim point after
				// 1/BULLET_SPEED seconds, however far away it is. With speed 5 and an offset of 2,
				// it moves at 10 per second and arrives in 0.2 s.
				m_AddZ = (pz - m_Z) * BULLET_SPEED;

				// The lifetime is the time needed to reach the aim point plus 0.5 s of overshoot:
				// with speed 5 that is 0.2 + 0.5 = 0.7 s.
				avs = 0.5f + 1.0f / BULLET_SPEED;

				break;
			case eAIState.AI_STATE_ACCEL1:
				m_X += m_AddX * deltaTime;
				m_Z += m_AddZ * deltaTime;

				// ★生存時間
				if( avs > 0.0f ) {
					avs -= deltaTime;

					// DistanceMin only ever shrinks here, and a value of 0 stops further updates.
					// The distance counts only while the bomb collider is enabled and the player
					// is not invincible.
					if( m_Bomb != null && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0.0f ) {
						Collider co = m_Bomb.GetComponent<Collider>();
						if( co.enabled ) {
							float size = m_MakeMap.GetLaneSize();
							float	zsize = 0.3f;

							// Before the distance is measured, X is scaled by the lane size and Z
							// by 0.3, for both the bullet and the player.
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
					// While the damage camera or the barrier wait is counting, DistanceMin is
					// pinned to 0, which also blocks the update above on later frames.
					if( m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f ) {
						m_Beh.DistanceMin = 0.0f;
					}
					if( avs < 0.0f ) {

						// This cleanup undoes the count and the sound started in EntryDirect;
						// state NONE marks the bullet as dead.
						m_Beh.TornadeNum--;
						m_Beh.StopAudio( m_Beh.SE_TORNADE_LOOP );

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
