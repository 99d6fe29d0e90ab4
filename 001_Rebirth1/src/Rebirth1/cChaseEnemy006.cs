/*
 * Runs one flying chase enemy from shared prefabs that are loaded once, and takes all its tuning
 * values from the behaviour component on each spawned copy. EntryEnemy chooses one of three
 * movement patterns from the item kind and sets the starting state. Each frame, UpdateEnemy waits
 * out the appear delay and the age check, then hands control to UpdateA, a state machine keyed on
 * m_Eai. Pattern 01 (which pattern 02 joins after a short descent) advances, strafes, aims and
 * fires a four-shot volley before backing away. Pattern 03 advances, stops, rises and then swoops
 * sideways at a target lane while carrying attack info. Hits found by CheckDead go through
 * ExecDamage; a finishing hit starts the DEAD, DEAD2 and KILL sequence, which sinks the body,
 * emits particles, fades it out and destroys it.
 */
using System.Collections;
using UnityEngine;

namespace Rebirth1
{
	namespace Chase
	{
		/// <summary>
		/// cChaseEnemy006
		/// </summary>
		public class cChaseEnemy006 : cChaseEnemy
		{
			/// <summary>
			/// 
			/// </summary>
			/// <param name="obj"></param>
			public cChaseEnemy006( GameObject obj )
					: base( obj )
			{
				// preload runs on every construction but loads only once because of m_Loaded, so
				// all instances share the same static prefab references until unload is called.
				preload();
				m_Alpha  = 1.0f;
				m_Anim   = null;
				m_Earth  = false;
				m_EnemyId = 6;

				this.QuakeCancel = true;

				this.IllSize = 1;
			}

			/// <summary>
			/// Guards preload; unload resets it so that the next preload fetches the prefabs again.
			/// </summary>
			private static bool m_Loaded = false;

			/// <summary>
			/// プリロード
			/// </summary>
			public static void preload()
			{
				if( !m_Loaded )
				{
					const string path = "Assets/ABResources/Chase/";

					// All prefabs come from the same asset folder; the instances later created
					// from them are copies made by GameObject.Instantiate.
					m_EnemyOrg           = Sys.cResources.Load( path+"Enemy/enemy006.prefab", typeof( GameObject ) ) as GameObject;
					m_OutEffect00Org     = Sys.cResources.Load( path+"Effect/HeliGunner/Eff_HeliAttack_Death_00.prefab", typeof( GameObject ) ) as GameObject;
					m_OutEffect01Org     = Sys.cResources.Load( path+"Effect/HeliGunner/Eff_HeliAttack_Death_Durst_Demo00.prefab", typeof( GameObject ) ) as GameObject;
					m_Attack_00Org       = Sys.cResources.Load( path+"Effect/HeliGunner/Eff_HeliAttack_00.prefab", typeof( GameObject ) ) as GameObject;
					m_MuzzleFlashOrg     = Sys.cResources.Load( path+"Effect/HeliGunner/Eff_HeliAttack_MuzzleFlash_00.prefab", typeof( GameObject ) ) as GameObject;
					m_AttackSpotOrg      = Sys.cResources.Load( path+"Effect/HeliGunner/Eff_HeliAttackSpot_00.prefab", typeof( GameObject ) ) as GameObject;

					m_Loaded             = true;
				}
			}

			/// <summary>
			/// アンロード
			/// </summary>
			public static void unload()
			{
				// Clearing the references and the flag lets the next constructor or preload call
				// reload everything.
				m_EnemyOrg           = null;
				m_HitEffect01Org     = null;
				m_OutEffect00Org     = null;
				m_OutEffect01Org     = null;
				m_Attack_00Org       = null;
				m_MuzzleFlashOrg     = null;
				m_AttackSpotOrg      = null;

				m_Loaded             = false;
			}

			/// <summary>
			/// デストラクタ
			/// </summary>
			~cChaseEnemy006()
			{

			}

			//----------------------------------------------------------------------
			// 敵の定義
			//----------------------------------------------------------------------
			private string STATE_DEATH {							// 死亡
				// Each of these read-only properties forwards to the mbChaseEnemy006 component
				// found at entry, so the tuning values live on the prefab. Reading any of them
				// before EntryEnemy has set m_Beh would dereference null.
				get { return m_Beh.STATE_DEATH; }
			}
			private string STATE_DIRECTION {						// 方向
				get { return m_Beh.STATE_DIRECTION; }
			}
			private string STATE_DAMAGE {							// ダメージ
				get { return m_Beh.STATE_DAMAGE; }
			}
			private string STATE_ATTACK1 {							// 攻撃1
				get { return m_Beh.STATE_ATTACK1; }
			}
			private string STATE_ATTACK2 {							// 攻撃2
				get { return m_Beh.STATE_ATTACK2; }
			}
			private string STATE_ATTACK2_DIRECTION {				// 攻撃2の方向
				get { return m_Beh.STATE_ATTACK2_DIRECTION; }
			}
			private float ATK01_DECELERATION {						// 攻撃01の減速
				get { return m_Beh.ATK01_DECELERATION; }
			}
			private float ATK02_DECELERATION {						// 攻撃02の減速
				get { return m_Beh.ATK02_DECELERATION; }
			}
			private float LOCKON_ZPOS {								// ロックオンを表示する位置
				get { return m_Beh.LOCKON_ZPOS; }
			}
			private float DEAD_Y0 {									// 死亡位置
				get { return m_Beh.DEAD_Y0; }
			}
			private float DEAD_Y {									// 死亡位置
				get { return m_Beh.DEAD_Y; }
			}
			private float AFTER_SHELLING_WAIT {						// シェルしたあとの時間
				get { return m_Beh.AFTER_SHELLING_WAIT; }
			}
			private float DRILL_ATTACK_MOVE_POS1 {					// ドリルを突く前に移動する位置1
				get { return m_Beh.DRILL_ATTACK_MOVE_POS1; }
			}
			private float DRILL_ATTACK_MOVE_POS2 {					// ドリルを突く前に移動する位置2
				get { return m_Beh.DRILL_ATTACK_MOVE_POS2; }
			}
			private float DRILL_ATTACK_MOVE_SPEED1 {				// ドリルの移動速度1
				get { return m_Beh.DRILL_ATTACK_MOVE_SPEED1; }
			}
			private float DRILL_ATTACK_MOVE_SPEED2 {				// ドリルの移動速度2
				get { return m_Beh.DRILL_ATTACK_MOVE_SPEED2; }
			}
			private float DRILL_ATTACK_WAIT_TIME {					// ドリル状態停止
				get { return m_Beh.DRILL_ATTACK_WAIT_TIME; }
			}
			private float DRILL_ATTACK_Y1 {							// ドリルを突く高さ
				get { return m_Beh.DRILL_ATTACK_Y1; }
			}
			private float DRILL_ATTACK_SPEED_Y1 {					// ドリルを突く速さ
				get { return m_Beh.DRILL_ATTACK_SPEED_Y1; }
			}
			private float DRILL_ATTACK_Y2 {							// ドリルを突いた高さ
				get { return m_Beh.DRILL_ATTACK_Y2; }
			}
			private float DRILL_ATTACK_SPEED_Y2 {					// ドリルを突いた速度
				get { return m_Beh.DRILL_ATTACK_SPEED_Y2; }
			}
			private float DRILL_ATTACK_SPEED_X {					// ドリルを突く移動速さ
				get { return m_Beh.DRILL_ATTACK_SPEED_X; }
			}
			private float DRILL_ATTACK_ANGLE_SCALE {				// ドリル方向の係数
				get { return m_Beh.DRILL_ATTACK_ANGLE_SCALE; }
			}
			private float ATTACK_BOMB_WAIT {						// 砲弾発射する間隔
				get { return m_Beh.ATTACK_BOMB_WAIT; }
			}
			private float LANE_X_SIZE {								// レーン横に移動するサイズ
				get { return m_Beh.LANE_X_SIZE; }
			}
			private float MOVE_X_SPEED {							// 横に移動する速度
				get { return m_Beh.MOVE_X_SPEED; }
			}

			/// <summary>
			/// エントリー
			/// </summary>
			/// <param name="parent"></param>
			/// <param name="kind"></param>
			/// <param name="posX"></param>
			/// <param name="delay"></param>
			/// <returns></returns>
			public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target  )
			{
				// Without a map nothing is created, and the caller receives null.
				if( m_MakeMap == null )
				{
					return( null );
				}

				// Defense is read again from the stage parameters on every entry, so it follows
				// the current stage.
				m_Defense = ( (int) m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_006_DEFENSE ));
				m_IsGroup  = group;
				m_Object   = null;
				m_Kind     = kind;
				// target must have at least one element. A value of -1 stored in avv later means
				// "aim at the player's live X"; any other value is a lane that is shifted by -2,
				// like posX below.
				avv = target[ 0 ];	// ロックターゲットID取得

				// Kinds not listed here leave m_Object null, so the shared setup below is skipped
				// and null is returned.
				switch( kind )
				{
				case cChaseItem.eItemKind.ENEMY_006_01:
				case cChaseItem.eItemKind.ENEMY_006_03:
					// The spawn is refused when there is no floor at the spawn depth POS_Z_LIMIT
					// (-10).
					if( !m_MakeMap.ExistFloor( POS_Z_LIMIT ) )
					{
						return( null );
					}
					m_Type     = eAIType.AI_PATTERN4;
					m_Object   = GameObject.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as GameObject;
					m_Beh      = m_Object.GetComponentInChildren<mbChaseEnemy006>();
					m_Object.transform.parent = parent;
					m_Object.name   = kind.ToString( );
					m_State         = eAIState.AI_STATE_RUN;
					m_Eai           = eEAI.EAI_01_APPEAR;
					// Example: posX 3 gives m_X 1. UpdateDrill and the drill attack apply the same
					// -2 to avv.
					m_X        = posX-2; // マップ内にいるようにオフセットしいます
					m_Z        = POS_Z_LIMIT;
					m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
					m_MakeMap.SetModelLayer(    m_Object, 16 );
					GetObjControl( );
					break;

				case cChaseItem.eItemKind.ENEMY_006_02:			// 上から落ちてくる 低速
					// This pattern spawns at Z 40 instead of -10, so the floor check is made at
					// that depth.
					if( !m_MakeMap.ExistFloor( 40.0f ) )
					{
						return( null );
					}
					m_Type     = eAIType.AI_PATTERN4;
					m_Object   = GameObject.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as GameObject;
					m_Beh      = m_Object.GetComponentInChildren<mbChaseEnemy006>();
					m_Object.transform.parent = parent;
					m_Object.name   = kind.ToString( );
					m_State         = eAIState.AI_STATE_RUN;
					m_Eai           = eEAI.EAI_02_APPEAR;
					m_X        = posX-2; // マップ内にいるようにオフセットしいます
					m_Z        = 40.0f;
					m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
					m_MakeMap.SetModelLayer(    m_Object, 16 );
					GetObjControl( );
					break;

				case cChaseItem.eItemKind.ENEMY_006_04:			// ドリル攻撃
					if( !m_MakeMap.ExistFloor( POS_Z_LIMIT ) )
					{
						return( null );
					}
					m_Type     = eAIType.AI_PATTERN4;
					m_Object   = GameObject.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as GameObject;
					m_Beh      = m_Object.GetComponentInChildren<mbChaseEnemy006>();
					m_Object.transform.parent = parent;
					m_State         = eAIState.AI_STATE_RUN;
					// Kind 04 is the only kind routed into the drill pattern 03.
					m_Eai           = eEAI.EAI_03_APPEAR;
					m_X        = posX-2; // マップ内にいるようにオフセットしいます
					m_Z        = POS_Z_LIMIT;
					m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
					m_MakeMap.SetModelLayer(    m_Object, 16 );
					GetObjControl( );
					break;
				}

				// The shared setup runs only when one of the cases above created the object.
				if( m_Object )
				{
					m_Anim         = m_Object.GetComponentInChildren<Animator>();
					m_AudioClip    = m_Object.GetComponentInChildren<cChaseAudioClip>( );

					// 敵の入場を行います。
					SetEntry( delay, "Hips" );

					m_Rigidbody2D.mass 	= 1.0f;

					m_WallAttackRadius 	= this.m_Beh.WALL_ATTACK_RADIUS;
					m_WallAttackLimit	= this.m_Beh.WALL_ATTACK_LIMIT;

					// 当たり判定の位置を移動する
					m_Collision2D.transform.position = new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f );
					// The collision object is placed from lane coordinates, for example m_X 1 with
					// lane size 2 gives x 2. UpdateA divides by the same factors each frame to
					// read m_X and m_Z back, so the collision object is the source of the enemy's
					// position.
					m_Collision2D.layer    = 19;

					SetupAlphaShader( "dummy", BODY_ROOT );
				}

				return( m_Object );
			}

			/// <summary>
			/// 死亡設定１
			/// </summary>
			private void SetDead1( cChaseEnemy.eCauseOfDeath deadType )
			{
				// Records the cause, stops the running-sound source once, plays the explosion,
				// attaches the death effect, turns off every collision and then runs ExecDead. It
				// is called only from the finishing branch of ExecDamage.
				m_CauseOfDeath = deadType;

				if( m_Running && m_ObjControl != null )
				{
					if( m_ObjControl.audio != null )
					{
						m_ObjControl.audio.Stop();
					}
					m_Running          = false;
				}

				// 「ヘリが被弾して爆発をしたサウンド」を再生する
				cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[ (int) eACID.SE_HELI_EXPLOSION ], false, false );

				// The effect is parented so that it follows the body while it sinks during
				// EAI_DEAD.
				GameObject obj = null;
				obj = GameObject.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				// キャラクタに同期するエフェクトは子とします
				obj.transform.parent = m_Object.transform;

				// すべての当たり判定を無効化する
				SetCollision( false );
				ExecDead( );
			}

			/// <summary>
			/// 死亡設定２
			/// </summary>
			private void SetDead2( )
			{
				// Runs once, on the frame the sinking body reaches DEAD_Y. It flags the behaviour
				// as dead and emits particles whose count comes from the stage parameters.
				cEnemyBehaviour beh = m_Object.GetComponentInChildren<cEnemyBehaviour>( );
				if( beh != null )
				{
					beh.SetDead( true );
				}

				// 粒子の個数を取得する
				int num = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_006_PARTICLE );

				float limit = GM.cBattleParam.GetLimitPointOfEnemyDead( GM.eChaseEnemy.z002003 );

				// LifeStreamを生成
				EmitLifeStream( m_Object, 1.5f, num, limit );
			}

			/// <summary>
			/// ヒット時
			/// </summary>
			/// <param name="damageValue"></param>
			protected override void ExecDamage( long damageValue, int flag )
			{
				// Hits on an enemy that is already dead are ignored, so the death sequence cannot
				// restart.
				if( m_State == eAIState.AI_STATE_DEAD )
				{
					return;
				}

				if( damageValue > 0 )
				{
					// If avt is already at or below zero when a positive hit arrives, the hit
					// finishes the enemy: avt is clamped to 0, the death animation and SetDead1
					// run, and the lock-on marker is removed.
					if( this.avt <= 0 )
					{
						this.avt = 0;
						m_State = eAIState.AI_STATE_DEAD;
						m_Eai   = eEAI.EAI_DEAD;
						SetFadeIn( false );
						if( m_Anim )
						{
							m_Anim.SetBool( STATE_DEATH, true );
						}
						SetDead1( cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON );
						m_Alpha = 1.0f;
						DestroyLockOn();
					}
					else if( flag == 0 )
					{
						// The sword-hit sound plays only for surviving hits with flag 0.
						cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[ (int) eACID.SE_SWORD_HIT ], false, false );
					}
				}
				// The base handling runs after the local checks for every live enemy, including
				// hits of zero or negative value.
				base.ExecDamage( damageValue, flag );
			}
		

			/// <summary>
			/// ヒットチェック
			/// </summary>
			private void CheckDead( )
			{
				// Scans the map's list of weapon hits. Entries without a cChaseCollision are
				// skipped. The first hit whose object belongs to this enemy is applied and ends
				// the scan, so at most one hit is taken per call.
				if( m_MakeMap == null )
				{
					return;
				}

				ArrayList items = m_MakeMap.GetEnemyPlayerWepHit( );

				for( int i=0 ; i<items.Count ; i++ )
				{
					GameObject obj  = items[ i ] as GameObject;
					cChaseCollision col    = obj.GetComponentInChildren<cChaseCollision>( );
					if( col != null )
					{
						if( IsChild( obj ) )
						{
							ExecuteDamage( col );
							return;
						}
					}
				}
			}

			/// <summary>
			/// 方向の更新
			/// </summary>
			private void UpdateDirection( )
			{
				// Facing updates only for live states. It is the opposite sign of the sideways
				// speed: moving right (m_Xadd > 0) targets -1, and no sideways motion targets 0.
				if( m_State != eAIState.AI_STATE_NONE && 
				    m_State != eAIState.AI_STATE_DEAD && 
				    m_State != eAIState.AI_STATE_KILL )
				{
					if( m_Anim != null )
					{
						float dir = 0.0f;

						if( m_Xadd > 0.0f) 
						{
							dir = -1.0f;
						}
						else if( m_Xadd < 0.0f )
						{
							dir = 1.0f;
						}

						// m_Direction eases toward dir by a frame-scaled amount of 16 × deltaTime,
						// about 0.27 at 60 fps, instead of snapping.
						cMakeMap.ApproximateValue( ref m_Direction, dir, 16.0f * Time.deltaTime );

						m_Anim.SetFloat( STATE_DIRECTION, m_Direction );
					}
				}
			}

			/// <summary>
			/// X方向の更新
			/// </summary>
			/// <param name="targetX"></param>
			/// <param name="addZ"></param>
			private void UpdateX( float targetX, float addZ )
			{
				// The target counts as reached when it lies between last frame's X and this
				// frame's X, even if it was overshot. Example: m_OldX 0.8, m_X 1.2, targetX 1
				// stops sideways motion. Setting avs to 0.01 makes any running avs countdown
				// expire on the next tick.
				if( ( m_OldX <= targetX && targetX <= m_X ) ||
				    ( m_OldX >= targetX && targetX >= m_X ) )
				{
					m_Move2D.SetDirection( 0.0f, addZ );
					this.avs  = 0.01f;
					m_Xadd    = 0.0f;
				}
				else
				{
					// Past either lane bound (±LANE_X_SIZE) the sideways direction is reversed.
					if( m_X > LANE_X_SIZE )
					{
						m_Xadd = -m_Xadd;
					}
					else if( m_X < -LANE_X_SIZE )
					{
						m_Xadd = -m_Xadd;
					}

					// When m_Move2D reports a hit, sideways motion continues only while there is
					// also forward or backward motion.
					if( m_Move2D.m_Hit )
					{
						if( addZ != 0.0f )
						{
							m_Move2D.SetDirection( m_Xadd, addZ );
						}
						else
						{
							m_Move2D.SetDirection( 0.0f, addZ );
						}
					}
					else
					{
						m_Move2D.SetDirection( m_Xadd, addZ );
					}
				}
			}

			/// <summary>
			/// ドリルの方向更新
			/// </summary>
			private void UpdateDrill( )
			{
				float targetX = 0.0f;

				// The target lane follows the same rule as the drill attack itself: the live
				// player X for -1, otherwise avv - 2.
				if( this.avv == -1 )
				{
					targetX = m_MakeMap.GetPlayerX();
				}
				else
				{
					targetX = this.avv - 2;
				}

				if( targetX != m_X )
				{
					// The blend value is atan2(dx, Y1 - Y2) × scale, clamped to ±0.99. Example: dx
					// 1, Y1 - Y2 = 1 and scale 1 give 0.785.
					float dir = Mathf.Atan2( targetX-m_X, DRILL_ATTACK_Y1-DRILL_ATTACK_Y2 )*DRILL_ATTACK_ANGLE_SCALE;
					if( dir <= -0.99f )
					{
						dir = -0.99f;
					}
					else if( dir >= 0.99f )
					{
						dir = 0.99f;
					}
					m_Anim.SetFloat( STATE_ATTACK2_DIRECTION, dir );
				}
				else 
				{
					m_Anim.SetFloat( STATE_ATTACK2_DIRECTION, 0.0f );
				}
			}

			/// <summary>
			/// 更新処理
			/// </summary>
			/// <param name="px"></param>
			private void UpdateA( float px, float pz )
			{
				UpdateLockOn();

				// timer, the raw frame time, drives the avs and bomb countdowns. timer2, from
				// GetDeltaTime, drives the height and alpha changes.
				float timer = Time.deltaTime;
				float timer2 = GetDeltaTime( );

				// The drill pattern skips lateral facing; its animator direction is set by
				// UpdateDrill instead.
				if( m_Kind != cChaseItem.eItemKind.ENEMY_006_04 )
				{
					UpdateDirection( );
				}

				// If the floor vanishes under the current depth, an enemy that is still appearing
				// is hidden and marked for removal at once. In any other state it loses collision
				// and starts falling backward.
				if( m_State != eAIState.AI_STATE_FALL && 
				    m_State != eAIState.AI_STATE_KILL && 
				    !m_MakeMap.ExistFloor( m_Z ) )
				{
					if( m_Eai == eEAI.EAI_01_APPEAR || 
					    m_Eai == eEAI.EAI_02_APPEAR ||
					    m_Eai == eEAI.EAI_03_APPEAR )
					{
						m_Object.SetActive( false );
						m_State = eAIState.AI_STATE_KILL;
						m_Eai   = eEAI.EAI_NONE;
					}
					else
					{
						SetCollision2D( false );
						m_Move2D.SetDirection( 0.0f, -1.0f );
						m_State = eAIState.AI_STATE_FALL;
						m_Eai   = eEAI.EAI_FALL;
					}
				}

				// Position is read back from the collision object. Z is clamped so that it never
				// drops below POS_Z_LIMIT.
				m_X = m_Collision2D.transform.position.x / m_MakeMap.GetLaneSize();
				m_Z = m_Collision2D.transform.position.y / m_MakeMap.GetCollision2DScaleY();
				if( m_Z < cChaseEnemy006.POS_Z_LIMIT )
				{
					m_Z = cChaseEnemy006.POS_Z_LIMIT;
				}

				switch( m_Eai )
				{
				case eEAI.EAI_NONE:		// なにもしない
					break;

				//-------------------------------------
				// 破壊処理
				case eEAI.EAI_DEAD:		// 死亡
					// While dead, the body drifts forward and its height drops by 0.1 × timer2.
					// The crash effect spawns only on the single frame Y crosses DEAD_Y0.
					UpdateX( 0.0f, 3.0f );
					float prevY = m_Y;
					m_Y-= 0.1f * timer2;

					if( prevY > DEAD_Y0 && m_Y < DEAD_Y0 )
					{
						GameObject crashEffect = null;
						crashEffect = GameObject.Instantiate( m_OutEffect01Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
						// キャラクタに同期するエフェクトは子とします
						crashEffect.transform.parent = m_Object.transform;
					}

					// On reaching DEAD_Y, sideways and forward motion stop, the height is clamped,
					// and particles are emitted once before the fade.
					if( m_Y < DEAD_Y )
					{
						UpdateX( 0.0f, 0.0f );
						m_Y    = DEAD_Y;
						SetDead2( );
						m_Eai  = eEAI.EAI_DEAD2;
					}
					break;

				case eEAI.EAI_DEAD2:		// 死亡2
					// Clamping alpha to exactly zero makes the equality test below succeed on the
					// frame the fade completes.
					m_Alpha -= 0.02f * timer2;
					if( m_Alpha < 0.0f )
					{
						m_Alpha = 0.0f;
					}
					if( m_Alpha == 0.0f )
					{
						m_Object.SetActive( false );
						m_State = eAIState.AI_STATE_KILL;
						m_Eai   = eEAI.EAI_KILL;
					}
					break;

				case eEAI.EAI_KILL:		// 削除
					// Removal plays its sound, removes the lock-on marker and destroys the object
					// and its collision. The enemy then stays in EAI_NONE, which does nothing on
					// later frames.
					SeSuccession();

					// ロックオンマーカーを削除する
					DestroyLockOn();

					GameObject.Destroy( m_Object );
					m_Object   = null;
					m_ObjControl = null;

					DestroyCollision( );	// Collisionも削除

					m_State         = eAIState.AI_STATE_NONE;
					m_Eai           = eEAI.EAI_NONE;
					break;

				case eEAI.EAI_FALL:		// 落下
					// The exit test relies on the backward direction set when the fall began;
					// below Z -5 the enemy is hidden and removed.
					m_Y-= 0.25f * timer2;
					if( m_Z < -5.0f )
					{
						m_Object.SetActive( false );
						m_State = eAIState.AI_STATE_KILL;
						m_Eai   = eEAI.EAI_KILL;
					}

					break;

				//-------------------------------------
				// 移動パターン01
				case eEAI.EAI_01_APPEAR:		// 出現
					// This state lasts one frame. The looping fly sound starts only while the race
					// is running.
					m_Y        = 0.0f;
					m_side     = m_X;	// フェードインで使用する初期Ｘ保存
					m_Eai      = eEAI.EAI_01_MOVE1;

					if( m_MakeMap.IsRaceStatRace( ) )
					{
						m_RunSePlayer = cChaseSe.PlayAtObj( m_ObjControl, m_AudioClip.m_AudioClip[ (int) eACID.SE_HELI_FLY ], true, false );
					}
					break;

				case eEAI.EAI_01_MOVE1:			// 移動1 指定位置まで移動
					// Forward motion and the checks below run only while m_Collision is null.
					if( m_Collision == null )
					{
						m_Move2D.SetDirection( 0.0f, 1.0f );

						// 走行中の設定
						if( m_Z > 0.0f && !m_Running )
						{
							m_Running = true;
						}

						// 指定位置に達したら
						if( m_Z > LOCKON_ZPOS )
						{
							// ロックオンマーカーを表示する
							if( this.avu != null && !m_LockOnVis )
							{
								m_LockOnVis = true;
								SetVisibleLockOn( m_LockOnVis );
							}
						}
						// Past Z 40, kind 03 holds its lane: avs 0.01 ends the next state almost
						// at once. Other kinds strafe toward the player's side for up to 3
						// seconds. For example, m_X 2 with player X 0 gives -MOVE_X_SPEED.
						if( m_Z > 40.0f )
						{
							if( this.m_Kind == cChaseItem.eItemKind.ENEMY_006_03 )
							{
								this.avs = 0.01f;
								m_Xadd  = 0.0f;
							}
							else
							{
								this.avs = 3.0f;
								float playerX = m_MakeMap.GetPlayerX();
								m_Xadd  = (m_X > playerX )? -MOVE_X_SPEED : MOVE_X_SPEED;
							}
							m_Eai    = eEAI.EAI_01_MOVE2;
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_01_MOVE2:			// 移動2 指定位置に並行移動
					UpdateX( px, 0.0f );

					// avs ends by timeout or when UpdateX reaches px, which sets 0.01. Either way
					// the alert sound plays and aiming lasts 0.2 s.
					if( avs > 0.0f )
					{
						avs-= timer;
						if( avs < 0.0f )
						{
							cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[ (int) eACID.SE_HELI_ALERT ], false, false );
							m_Eai       = eEAI.EAI_01_ATTACK1;
							this.avs = 0.2f;
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_01_ATTACK1:		// 攻撃1 ターゲットロックオン
					// After 0.2 s the aim effect is attached, all motion stops, and a 1 s
					// countdown starts.
					if( this.avs > 0.0f )
					{
						UpdateX( px, 0.0f );

						this.avs -= timer;
						if( this.avs < 0.0f )
						{
							if( m_Eai == eEAI.EAI_01_ATTACK1 )
							{
								m_Eai       = eEAI.EAI_01_ATTACK2;
								this.avs = 1.0f;

								// エイムのエフェクト
								GameObject spot = null;
								spot = GameObject.Instantiate( m_AttackSpotOrg, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
								// キャラクタに同期するエフェクトは子とします
								spot.transform.parent = m_Object.transform;
								m_Xadd = 0.0f;
								m_Move2D.SetDirection( 0.0f, 0.0f );
							}
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_01_ATTACK2:		// 攻撃2 左右移動しながら砲撃
					// After 1 s the attack animation begins and the volley starts at bomb index 3.
					if( this.avs > 0.0f )
					{
						UpdateX( px, 0.0f );
						this.avs -= timer;
						if( this.avs < 0.0f )
						{
							m_Eai   = eEAI.EAI_01_ATTACK3;
							this.avs = 1f;

							// 「ヘリが砲撃をするサウンド」を再生する
							cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[ (int) eACID.SE_HELI_SHELLING ], false, false );

							// 攻撃状態に変更
							if( m_Anim )
							{
								m_Anim.SetBool( STATE_ATTACK1, true );
							}

							m_BombWait  = ATTACK_BOMB_WAIT;
							m_BombIndex = 3;
							m_Move2D.SetDirection( 0.0f, 0.0f );
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_01_ATTACK3:		// 攻撃3 左右移動しながら砲撃
					// Each ATTACK_BOMB_WAIT, a shell is placed on player base 3, then 2, 1 and 0,
					// which makes four shots. Its X comes from the enemy's lane.
					m_BombWait -= timer;
					if( m_BombWait < 0.0f )
					{
						// 弾丸を発射する
						GameObject basePlayer = m_MakeMap.GetPlayerBase( m_BombIndex );
						GameObject obj        = GameObject.Instantiate( m_Attack_00Org, basePlayer.transform.position, basePlayer.transform.rotation ) as GameObject;
						cChaseAttackInfo info       = obj.AddComponent<cChaseAttackInfo>( );
						info.m_Kind                = cChaseStageParam.eStageParamKind.ENEMY_006_ATTACK1;
						info.m_SpeedDeceleration   = ATK01_DECELERATION;
						obj.transform.parent = basePlayer.transform;
						obj.transform.localPosition = new Vector3( m_X*m_MakeMap.GetLaneSize(), 0.0f, 0.0f );
						cChaseSe.PlayAtObj( obj, m_AudioClip.m_AudioClip[ (int) eACID.SE_HELI_HIT ], false, false );

						// プレイヤー後方にあるものはエフェクトのみとする
						if( m_BombIndex > 0 )
						{
							Collider[] cols = obj.GetComponentsInChildren<Collider>( );
							foreach( var col in cols )
							{
								col.enabled = false;
							}
						}

						m_BombWait = ATTACK_BOMB_WAIT;

						// マズルフラッシュを生成する
						if( m_MuzzleFlashOrg != null )
						{
							obj = GameObject.Instantiate( m_MuzzleFlashOrg, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
							// キャラクタに同期するエフェクトは子とします
							obj.transform.parent = m_Object.transform;
						}

						m_BombIndex --;
						// After the fourth shot the index reaches -1, the animation flag is
						// cleared, and the wait of AFTER_SHELLING_WAIT begins.
						if( m_BombIndex < 0 )
						{
							m_Eai       = eEAI.EAI_01_ATTACK4;
							this.avs = AFTER_SHELLING_WAIT;
							// 攻撃状態の解除
							if( m_Anim )
							{
								m_Anim.SetBool( STATE_ATTACK1, false );
							}
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_01_ATTACK4:		// 攻撃4 左右移動しながら砲撃
					// After the post-volley wait the enemy starts backing away.
					if( this.avs > 0.0f  )
					{
						this.avs -= timer;
						if( this.avs < 0.0f  )
						{
							m_Eai   = eEAI.EAI_01_DECELE;
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_01_DECELE:		// 離脱
					// Moves backward while steering toward X 10. Below LOCKON_ZPOS the marker is
					// hidden, and below Z -5 the enemy is removed.
					UpdateX( 10.0f, -1f );

					// ロックオンマーカーを隠す
					if( m_Z < LOCKON_ZPOS )
					{
						if( this.avu != null && m_LockOnVis )
						{
							m_LockOnVis = false;
							SetVisibleLockOn( m_LockOnVis );
						}
					}

					if( m_Z < -5.0f )
					{
						m_Object.SetActive( false );
						m_Eai   = eEAI.EAI_KILL;
					}
					CheckDead();
					break;

				//-------------------------------------
				// 移動パターン02 落ちて、離脱 低速
				case eEAI.EAI_02_APPEAR:		// 出現
					// Pattern 02 starts 10 above and sinks 0.16666 × timer2 while a 2 s countdown
					// runs.
					m_Y        = 10.0f;
					m_side     = m_X;	// フェードインで使用する初期Ｘ保存
					this.avs = 2.0f;
					m_Eai      = eEAI.EAI_02_MOVE1;

					if( m_MakeMap.IsRaceStatRace( ) )
					{
						m_RunSePlayer = cChaseSe.PlayAtObj( m_ObjControl, m_AudioClip.m_AudioClip[ (int) eACID.SE_HELI_FLY ], true, false );
					}
					break;

				case eEAI.EAI_02_MOVE1:			// 移動1 指定位置まで移動
					if( this.avs > 0.0f )
					{
						this.avs -= timer;
						m_Y -= 0.16666f * timer2;
						if( this.avs < 0.0f )
						{
							// When the countdown ends, the height snaps to 0 and pattern 01 takes
							// over at MOVE2, with a 1 s strafe toward the player.
							m_Y    = 0.0f;
							float playerX = m_MakeMap.GetPlayerX();
							m_Xadd = (m_X > playerX )? -MOVE_X_SPEED : MOVE_X_SPEED;
							this.avs = 1.0f;
							m_Eai    = eEAI.EAI_01_MOVE2;

							// 走行中の設定
							m_Running  = true;

							// ロックオンマーカーを表示する
							if( this.avu != null && !m_LockOnVis )
							{
								m_LockOnVis = true;
								SetVisibleLockOn( m_LockOnVis );
							}
						}
					}
					CheckDead();
					break;

				//-------------------------------------
				// 移動パターン03  ドリル攻撃
				case eEAI.EAI_03_APPEAR:		// 出現
					m_Y        = 0.0f;
					m_Xadd     = 0.0f;
					m_Eai      = eEAI.EAI_03_MOVE1;

					if( m_MakeMap.IsRaceStatRace( ) )
					{
						// 「ヘリコプターがフライ音」を再生する
						m_RunSePlayer = cChaseSe.PlayAtObj( m_ObjControl, m_AudioClip.m_AudioClip[ (int) eACID.SE_HELI_FLY ], true, false );
					}

					// The drill pattern advances at DRILL_ATTACK_MOVE_SPEED1 from its first frame.
					m_SpeedZ   = DRILL_ATTACK_MOVE_SPEED1;
					m_Move2D.SetDirection( 0.0f, m_SpeedZ );

					m_Anim.SetFloat( STATE_ATTACK2_DIRECTION, 0.0f );
					break;

				case eEAI.EAI_03_MOVE1:			// 移動1 指定位置まで移動
					if( m_Collision == null )
					{
						// 走行中の設定
						if( m_Z > 0.0f && !m_Running )
						{
							m_Running = true;
						}

						// 指定位置に達したら
						if( m_Z > DRILL_ATTACK_MOVE_POS1 )
						{
							// Attack info is added to the enemy body itself, so the body can deal
							// damage. This branch runs once, because the state changes on the same
							// frame.
							cChaseAttackInfo drillInfo    = m_Object.AddComponent<cChaseAttackInfo>( );
							drillInfo.m_Kind             = cChaseStageParam.eStageParamKind.ENEMY_006_ATTACK2;
							drillInfo.m_SpeedDeceleration= ATK02_DECELERATION;

							m_Eai      = eEAI.EAI_03_MOVE2;
							// ロックオンマーカーを表示する
							if( this.avu != null && !m_LockOnVis )
							{
								m_LockOnVis = true;
								SetVisibleLockOn( m_LockOnVis );
							}
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_03_MOVE2:			// 移動2 指定位置まで移動
					if( m_Collision == null )
					{
						// The forward speed moves toward DRILL_ATTACK_MOVE_SPEED2 in steps of 1
						// each frame.
						cMakeMap.ApproximateValue( ref m_SpeedZ, DRILL_ATTACK_MOVE_SPEED2, 1.0f );
						m_Move2D.SetDirection( 0.0f, m_SpeedZ );

						// 指定位置に達したら
						if( m_Z < DRILL_ATTACK_MOVE_POS2 )
						{
							// The collision object is snapped as well, because m_Z is read back
							// from it on the next frame.
							m_Z = DRILL_ATTACK_MOVE_POS2;
							m_Move2D.SetDirection( 0.0f, 0.0f );
							Vector3 pos = m_Collision2D.transform.position;
							pos.y = DRILL_ATTACK_MOVE_POS2 * m_MakeMap.GetCollision2DScaleY();
							m_Collision2D.transform.position = pos;
							m_Eai       = eEAI.EAI_03_MOVE3;
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_03_MOVE3:			// 移動3 プレイヤーにむかって突く準備
					if( m_Collision == null )
					{
						// Height rises toward DRILL_ATTACK_Y1 while the drill keeps aiming. On
						// arrival the spin trigger fires and the wait of DRILL_ATTACK_WAIT_TIME
						// begins.
						cMakeMap.ApproximateValue( ref m_Y, DRILL_ATTACK_Y1, DRILL_ATTACK_SPEED_Y1 );
						UpdateDrill();
						if( m_Y >= DRILL_ATTACK_Y1 )
						{
							m_Eai       = eEAI.EAI_03_ATTACK1;
							this.avs = DRILL_ATTACK_WAIT_TIME;

							// ドリルを回転させる
							m_Anim.SetTrigger( STATE_ATTACK2 );
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_03_ATTACK1:		// 攻撃1 ドリルを停止
					if( this.avs > 0.0f )
					{
						this.avs -= timer;
						if( this.avs < 0.0f )
						{
							// After the wait, the enemy aims one last time, resets its height to
							// 0, fixes the target X and starts moving sideways.
							UpdateDrill();

							m_Y        = 0.0f;
							this.avs   = 1.0f;
							m_Eai      = eEAI.EAI_03_ATTACK2;
							SetCollisionAttack();	// 判定付加
							if( this.avv == -1 )
							{
								this.m_TargetX   = m_MakeMap.GetPlayerX();
							}
							else
							{
								this.m_TargetX   = this.avv - 2;
							}
							// Sideways speed = dx × SPEED_X × SPEED_Y2 / (Y1 - Y2). Example: dx 2,
							// SPEED_X 1, SPEED_Y2 0.5 and Y1 - Y2 = 1 give 1.0.
							m_Move2D.SetDirection( ( this.m_TargetX - m_X )*DRILL_ATTACK_SPEED_X*DRILL_ATTACK_SPEED_Y2/( DRILL_ATTACK_Y1-DRILL_ATTACK_Y2 ), 0.0f );

							cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[ (int) eACID.SE_HELI_DRILLATTACK_LOOP ], true, false );
							DestroyLockOn( );
							// This break skips CheckDead for the frame on which the attack starts.
							break;
						}
					}
					CheckDead();
					break;

				case eEAI.EAI_03_ATTACK2:		// 攻撃2 ドリルを動かして移動
					// Height moves toward DRILL_ATTACK_Y2 by SPEED_Y2 each frame. Once it is
					// reached, the enemy backs away.
					cMakeMap.ApproximateValue( ref m_Y, DRILL_ATTACK_Y2, DRILL_ATTACK_SPEED_Y2 );
					if( m_Y <= DRILL_ATTACK_Y2 )
					{
						m_Eai       = eEAI.EAI_03_DECELE;
						m_Move2D.SetDirection( 0.0f, -1.0f );
					}
					CheckDead();
					break;

				case eEAI.EAI_03_DECELE:		// 離脱
					// Below Z -5 the enemy is hidden and removed.
					if( m_Z < -5.0f )
					{
						m_Object.SetActive( false );
						m_Eai   = eEAI.EAI_KILL;
					}
					CheckDead();
					break;
				}

				// Stored for the crossing test in UpdateX on the next frame.
				m_OldX = m_X;
			}

			/// <summary>
			/// 更新処理
			/// </summary>
			/// <param name="px"></param>
			public override void UpdateEnemy( float px, float pz )
			{
				// The base update always runs first. The appear delay counts down only while the
				// race is running, and until it expires no AI runs.
				base.UpdateEnemy( px, pz );
				if( m_AppearWait > 0.0f )
				{
					if( m_MakeMap.IsRaceStatRace( ) )
					{
						m_AppearWait -= Time.deltaTime;
					}

					if( m_AppearWait < 0.0f )
					{
						m_AppearWait  = 0.0f;
						// The renderer is turned on on the frame the delay expires.
						SetRenderer( true );
					}
					else
					{
						return;
					}
				}

				// When UpdateAge returns true, the AI is skipped for that frame.
				if( UpdateAge() )
				{
					return;
				}

				switch( m_Type )
				{
				case eAIType.AI_NONE:
					break;

				// All four AI types run the same state machine.
				case eAIType.AI_PATTERN1:	// 移動停止
				case eAIType.AI_PATTERN2:	// 移動する
				case eAIType.AI_PATTERN3:	// プレイヤーに移動
				case eAIType.AI_PATTERN4:	// 移動する特殊パターン
					UpdateA( px, pz );
					break;
				}
			}

			//----------------------------------------------------------------------
			// プライベート定義
			//----------------------------------------------------------------------

			enum eEAI
			{
				EAI_NONE,
				EAI_FALL,				// 落ち続ける
				EAI_DEAD,				// 死亡
				EAI_DEAD2,				// 死亡2
				EAI_KILL,				// 削除
				EAI_01_APPEAR,			// 出現
				EAI_01_MOVE1,			// 移動1
				EAI_01_MOVE2,			// 移動2
				EAI_01_ATTACK1,			// 攻撃1
				EAI_01_ATTACK2,			// 攻撃2
				EAI_01_ATTACK3,			// 攻撃3
				EAI_01_ATTACK4,			// 攻撃4
				EAI_01_DECELE,			// 離脱
				EAI_02_APPEAR,			// 出現
				EAI_02_MOVE1,			// 移動1
				EAI_02_MOVE2,			// 移動2
				EAI_02_ATTACK1,			// 攻撃1
				EAI_02_ATTACK2,			// 攻撃2
				EAI_02_ATTACK3,			// 攻撃3
				EAI_02_ATTACK4,			// 攻撃4
				EAI_02_DECELE,			// 離脱
				EAI_03_APPEAR,			// 出現
				EAI_03_MOVE1,			// 移動1
				EAI_03_MOVE2,			// 移動2
				EAI_03_MOVE3,			// 移動3
				EAI_03_ATTACK1,			// 攻撃1
				EAI_03_ATTACK2,			// 攻撃2
				EAI_03_DECELE,			// 離脱
			};

			/// <summary>
			/// Spawn depth for patterns 01 and 03, and the lowest Z that UpdateA allows.
			/// </summary>
			private const float     POS_Z_LIMIT = -10.0f;

			private eEAI			m_Eai;

			private mbChaseEnemy006	m_Beh;

			private static GameObject 	m_EnemyOrg;
			private static GameObject 	m_HitEffect01Org;	// 切った時のエフェクト
			private static GameObject 	m_OutEffect00Org;	// 死亡時のエフェクト
			private static GameObject 	m_OutEffect01Org;	// 落下時のエフェクト
			private static GameObject 	m_Attack_00Org;
			private static GameObject 	m_MuzzleFlashOrg;
			private static GameObject 	m_AttackSpotOrg;

			/// <summary>
			/// Time left until the next shell in the volley.
			/// </summary>
			private float				m_BombWait;
			/// <summary>
			/// X from the previous frame, used by UpdateX.
			/// </summary>
			private float				m_OldX;
			/// <summary>
			/// Current forward speed of the drill approach.
			/// </summary>
			private float				m_SpeedZ;
			/// <summary>
			/// Player base index for the next shell, counting 3 down to 0.
			/// </summary>
			private int					m_BombIndex;
			/// <summary>
			/// Lane fixed when the drill swoop starts.
			/// </summary>
			private float				m_TargetX;
			private Animator            m_Anim;
			/// <summary>
			/// Smoothed facing value fed to the animator.
			/// </summary>
			private float				m_Direction;


			// 再生するＳＥのＩＤ
			enum eACID : int
			{
				/// <summary>
				/// These values index m_AudioClip.m_AudioClip, so their order must match the clip
				/// array on the prefab.
				/// </summary>
				SE_HELI_FLY = 0,
				SE_HELI_ALERT,
				SE_HELI_SHELLING,
				SE_HELI_HIT,
				SE_HELI_EXPLOSION,
				SE_HELI_DRILLATTACK_LOOP,//ドリルループ音
				SE_SWORD_HIT
			}

			/// <summary>
			/// Passed to SetupAlphaShader at entry.
			/// </summary>
			private string              BODY_ROOT = "mdl_all";				// alphaカスタムシェーダーで処理するルートオブジェクト名の定義

			/// <summary>
			/// Found at entry. Every sound call in this class dereferences it.
			/// </summary>
			private cChaseAudioClip		m_AudioClip;
		}

	}
}
