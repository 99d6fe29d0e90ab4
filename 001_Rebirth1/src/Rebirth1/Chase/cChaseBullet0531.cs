/*
 * Plays the ground shock ring for the cBoss053Behaviour boss. EntryDirect instantiates the ring
 * and scales the speed of every enabled animation and particle system by speed. It shortens the
 * lifetime to match and finds the "anim" child, whose X scale is used as the ring's radius. Each
 * frame UpdateEnemy measures how far the player is from the ring's edge. Under autoplay a close
 * ring makes the player jump. Otherwise a ring within COLLISION_RADIUS drops a bomb attack effect
 * on the player. The distance is also fed into the boss's DistanceMin.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
	//--------------------------------------------
	// C&Cバレットクラス
	// ★ボス攻撃
	//--------------------------------------------
	public class cChaseBullet0531 : cChaseEnemy {

		/// <summary>
		/// Written to DistanceMin after an auto jump, so that the smallest distance starts over
		/// from a large value.
		/// </summary>
		private const float LARGE_NUM = 10000000.0f;
		private const float WALL_LIMIT = 2.70000f;
		private const float DEFAULT_LIFE = 3.0f;

        /// <summary>
        /// Multiplies the "anim" child's X scale to give the ring radius. COLLISION_RADIUS is the
        /// hit width on either side of the ring, and the debug torus draws it as R2.
        /// </summary>
        public float COLLISION_SCALE = 100.0f / 100.0f;     		// 攻撃当たり判定 - スケール倍率	
		public float COLLISION_RADIUS = 50.0f / 100.0f;				// 攻撃当たり判定 - 基本

		/// <summary>
		/// An extra margin beyond COLLISION_RADIUS in which autoplay makes the player jump.
		/// </summary>
		private float SEMI_COLLISION_RADIUS = 150.0f / 100.0f;		// オート放電でのフレームをおさめる判定範囲


		private static GameObject		m_Eff_00Org;
		private static GameObject		m_Bomb_Org;
		private static bool				m_Loaded = false;

		public bool							m_Wait = false;


		private cBoss053Behaviour			m_Beh = null;			// 親のBeh参照

		private GameObject					m_AnimObj;				// アニメーションのエフェクトを接続*


		/// <summary>
		/// Once set, this ring no longer changes DistanceMin and makes no further jump or hit
		/// checks.
		/// </summary>
		private bool						m_SemiAuto = false;		// オート放電でのフレーム補正範囲を発動した
		private float						m_time1;




		//------------------
		// ctor dtor
		//------------------
		public	cChaseBullet0531( GameObject obj ) : base(obj) {
			preload();
		}

		//============================
		// Loading
		//============================
		private static string EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type001/";
		public static void preload() {
			if( !m_Loaded ) {
				m_Eff_00Org    = cResources.Load(EFFPATH + "Eff_Boss014_Type001_GrandShock_00.prefab", typeof(GameObject)) as GameObject;
m_Bomb_Org = cResources.Load(EFFPATH + "Eff_Boss014_Type001_Bomb.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload() {
			m_Eff_00Org = null;
			m_Bomb_Org  = null;

			m_Loaded    = false;
		}

		~cChaseBullet0531() {
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z, float speed ) {	// ★enemyの設定

			// エフェクトバレットの実体化
			m_Object  = (GameObject)GameObject.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
			m_Object.transform.parent = parent;

			m_X = x;
			m_Y = y;	// Emitter座標から引かれてる*
			m_Z = z;

			GetObjControl();

			Animation[] anims = m_Object.GetComponentsInChildren<Animation>();
			foreach( Animation anim in anims ) {
				foreach( AnimationState state in anim ) {
					if( state.enabled ) {
						state.speed = speed;
					}
				}
			}
			// Particle playback speed is scaled by the same factor, so particles stay in step with
			// the animations.
			ParticleSystem[] eff = m_Object.GetComponentsInChildren<ParticleSystem>();	// ★parのほうを処理する
			foreach( ParticleSystem ps in eff ) {
				ps.playbackSpeed = speed;
			}

			Transform[] trs = m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform tr in trs ) {
				if( tr.name == "anim" ) {
					m_AnimObj = tr.gameObject;
					break;
				}
			}
			// The torus outline is shown only when the debug collision display is on.
			if( m_AnimObj != null && Rebirth1_Debug.cDebugSetting.showCollision ) {
				mbChaseDispCollider disp = m_AnimObj.AddComponent<mbChaseDispCollider>();
				disp.m_Shape = mbChaseDispCollider.eShapeType.TORUS;
				disp.m_Color = new Color( 1.0f, 0.0f, 0.0f, 0.3f );
				disp.m_TorusCenter = Vector3.zero;
				disp.m_TorusR1 = COLLISION_SCALE;
				disp.m_TorusR2 = COLLISION_RADIUS;
			}

			// この動作をしているボスに対するもの
			m_Beh = (cBoss053Behaviour)m_MakeMap.GetBossBehaviour();
			
			// The ring skips APPEAR and counts down from its first update.
			m_State   = eAIState.AI_STATE_ACCEL1;
			// The lifetime shrinks with the speed factor: speed 2 gives 3.0 / 2 = 1.5 s.
			avs = DEFAULT_LIFE / speed;

			return m_Object;
		}

		//==================================
		// mainループ
		//==================================
		public override void UpdateEnemy(float px, float pz) {
			float deltaTime = Time.deltaTime;

			switch( m_State ) {
			case eAIState.AI_STATE_ACCEL1:
				// ★生存時間
				if( avs > 0.0f ) {
					avs -= deltaTime;

					if( m_AnimObj != null && !m_MakeMap.IsJumping() && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0.0f ) {

						//--------------------------------
						// エフェクト他の中心と、プレイヤー中心の衝突判定
						//--------------------------------
						float size = m_MakeMap.GetLaneSize();
						float zsize = 0.3f;
						float x1 = m_X * size;
						float z1 = m_Z * zsize;
						float x2 = m_MakeMap.GetPlayerX() * size;
						float y2 = m_MakeMap.GetPlayerY();
						float z2 = m_MakeMap.GetPlayerZ() * zsize;

						Vector3 vec = new Vector3( x2 - x1, y2 - m_Y, z2 - z1 );
						float scMove = m_AnimObj.transform.localScale.x * COLLISION_SCALE;
						// This is the player's distance from the ring line, not from the centre.
						// With anim scale 2, the radius is 2. A player 2.3 from the centre gives a
						// distance of 0.3, which is inside 0.5, a hit. A player 0.2 from the
						// centre gives 1.8, which is inside the 2.0 jump band but not a hit.
						float dist = Mathf.Abs( vec.magnitude - scMove );

						// 距離x透明度
						if( !m_SemiAuto ) {	// ★検出範囲
							if( dist < COLLISION_RADIUS + SEMI_COLLISION_RADIUS ) {

								// The auto jump needs autoplay to be on, no paralysis, no damage
								// wait, and the player able to act; in any other case, the hit
								// test runs instead.
								if( cChasePlayer.ParalyzeCount == 0.0f && !cMakeMap.PlayerNoOp() &&
									m_MakeMap.ChasePlayer.DamageWaitCount == 0.0f &&
									cMakeMap.m_IsAutoPlay ) {

									m_MakeMap.InputJump = true;
									m_Beh.DistanceMin = LARGE_NUM;
									m_SemiAuto = true;
								}
								else {
									if( dist < COLLISION_RADIUS ) {
										Transform pl = m_MakeMap.GetPlayer().transform;
										GameObject obj = (GameObject)GameObject.Instantiate( m_Bomb_Org, pl.position, pl.rotation );
										obj.transform.parent = pl;

										cChaseAttackInfo cainfo = obj.AddComponent<cChaseAttackInfo>();
										cainfo.m_Kind   = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
										cainfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA );

										// DistanceMin is set to 0 after a hit. While it stays 0,
										// the guard above skips the test, so one hit does not
										// spawn a bomb on every frame.
										m_Beh.DistanceMin = 0.0f;		// これより下になっても薄くしない
									}
								}
							}
						}

						// 自分の距離をセット**
						if( m_Beh.DistanceMin > dist && !m_SemiAuto ) {
							m_Beh.DistanceMin = dist;
						}
					}
					if( avs < 0.0f ) {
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

		public void KillSoon() {
			// A tiny remaining life, so the next frame's decrement drops avs below zero and runs
			// the cleanup.
			avs = 0.001f;
		}


	}

}
