/*
 * Runs one kind of chase enemy through spawning, per-frame movement and death. The static preload
 * fills prefab originals that every instance shares. EntryEnemy clones one, picks an AI pattern
 * from the item kind and places the 2D collision proxy in lane and depth units. Each frame
 * UpdateEnemy runs the base update and the fence check, waits out the appear delay and then hands
 * over to UpdateA. UpdateA is a state machine: it reads the proxy position back into m_X/m_Z,
 * steers through m_Move2D and ends in KILL, which destroys the object. SetDead and CheckDead feed
 * fence deaths into that machine.
 */
using System.Collections;
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
public class cChaseEnemy021 : cChaseEnemy {
	/// <summary>
	/// Seconds counted down in avs during both appear sequences; in AI02D_STATE_ACCEL1, m_Y =
	/// -avs/1.0 rises from -1 to 0 over this time.
	/// </summary>
	private const float ATTACK_D_APPEAR_WAIT = 1.0f;			// 登場後待機時間

	/// <summary>
	/// Top forward speed for the AI02D charge; ACCEL2 raises the Y direction by deltaTime per
	/// second until it reaches 0.8.
	/// </summary>
	private const float ATTACK_D_SPEED_Z	= 0.8f;				// Z軸増加値
	/// <summary>
	/// Spawn depth for kind 04; EntryEnemy refuses the spawn when no floor exists at this depth.
	/// </summary>
	private const float ATTACK_D_APPEAR_POS	= 40.0f;			// 登場場所Z
	/// <summary>
	/// Depth at which the AI02D charge snaps to a stop and begins the pre-attack wait.
	/// </summary>
	private const float ATTACK_D_POS_Z		= 60.0f;			// 停止場所Z

	private const float ATTACK_D_ATTACK_WAIT = 1.5f;			// 攻撃前待機時間
	/// <summary>
	/// Fraction of the gap to the player used as attack velocity; with player X 0, enemy X 2 and
	/// lane size 1, mx = (0-2)*0.1*1 = -0.2.
	/// </summary>
	private const float ATTACK_D_ATTACK_SPEED = 0.1f;			// 攻撃時総移動量割合
	/// <summary>
	/// Once |m_X| reaches this during the attack, the wall branch reverses the enemy, and it does
	/// so only once.
	/// </summary>
	private const float ATTACK_D_ATTACK_WALL = 2.7f;			// 攻撃時の壁床位置

	/// <summary>
	/// Durations in seconds of the two Slerp turns, the turn toward the player and the turn back
	/// after the wall.
	/// </summary>
	private const float ATTACK_D_ROLL_TIME1 = 0.25f;
	private const float ATTACK_D_ROLL_TIME2 = 0.25f;
	/// <summary>
	/// Lower bound on depth; kinds 01–03 spawn here, and UpdateA clamps m_Z to it every frame.
	/// </summary>
	private const float POS_Z_LIMIT = -10.0f;					// 生成限界

	/// <summary>
	/// Static, so one set of loaded originals serves every instance until unload clears them.
	/// </summary>
	private static GameObject	m_Enemy02Org;					// オブジェクトオリジナル
	private static GameObject	m_HitEffect01Org;				// オブジェクトオリジナル
	private static GameObject	m_HitEffect02Org;				// オブジェクトオリジナル
	private static GameObject	m_InEffect00Org;				// オブジェクトオリジナル
	private static GameObject	m_OutEffect00Org;				// オブジェクトオリジナル
	private static GameObject	m_Eff_Attack_00Org;				// オブジェクトオリジナル


	/// <summary>
	/// Child name passed to SetupAlphaShader for the fade.
	/// </summary>
	private string				BODY_ROOT = "mdl_all";
	private GameObject			m_Stand1;						// スタンド１
	private GameObject			m_Stand2;						// スタンド２
	private Animator			m_Anim;							// アニメ
	private bool				m_HitWall;						// 壁接触

	/// <summary>
	/// m_Quat1 and m_Quat2 are the Slerp endpoints for m_Stand1; m_interTime counts down from
	/// m_interTimeMax to give the blend factor.
	/// </summary>
	private Quaternion			m_Quat1;
	private Quaternion			m_Quat2;
	private float				m_interTimeMax;
	private float				m_interTime;

	/// <summary>
	/// Per-delta sink rate, set to 0.25 when the floor vanishes under a moving enemy.
	/// </summary>
	private float				m_Drop;							// 落下速度


	public cChaseEnemy021(GameObject obj) : base(obj) {
		// Calling preload here means the prefabs are present before any EntryEnemy clones them.
		preload();
		m_Anim		= null;
		m_HitWall	= false;
		m_EnemyId	= 21;
		IllSize = 1;

	}

	/// <summary>
	/// Guards preload so the loads happen once, until unload resets it.
	/// </summary>
	private static bool m_Loaded = false;

	public static void preload() {
		if( m_Loaded )
			return;
		
		string path = "Assets/ABResources/Chase/";
		m_Enemy02Org = cResources.Load( path+"Enemy/enemy021.prefab" ) as GameObject;
		
		// エフェクト
		m_HitEffect02Org	= cResources.Load( path+"Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab" 	) as GameObject;
		m_InEffect00Org		= cResources.Load( path+"Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" 	) as GameObject;
		m_OutEffect00Org	= cResources.Load( path+"Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab" 	) as GameObject;
		m_Loaded = true;
	}
	
	/// <summary>
	/// Drops every cached reference and clears the flag, so the next preload reloads from disk.
	/// </summary>
	public static void unload() {
		m_Enemy02Org			= null;
		m_HitEffect01Org		= null;
		m_HitEffect02Org		= null;
		m_InEffect00Org			= null;
		m_OutEffect00Org		= null;
		m_Eff_Attack_00Org		= null;
		m_Loaded = false;
	}

	~cChaseEnemy021() {
	}

	// エネミー登場
	public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay,int[] target ) {
		// Without a map nothing can be placed; returning null tells the caller that no enemy
		// spawned.
		if( m_MakeMap == null )
			return null;
		// The player's lane is read up front; it is used below to choose a spawn side for solo
		// enemies.
		float baseX	= m_MakeMap.GetPlayerX();
		
		m_IsGroup		= group;
		// Shifts the item column into lane units; for example, posX 3 gives m_X 1.
		m_X	 			= (float)posX - 2f;
		m_Z				= 0f;
		m_Object		= null;
		m_Kind			= kind;

		switch( kind ) {
			
			case cChaseItem.eItemKind.ENEMY_021_01:
			// Kinds 01–03 share one setup and differ only in m_Type; any of them is refused when
			// no floor exists at depth -10.
			if( !m_MakeMap.ExistFloor( POS_Z_LIMIT ) )
				return null;
				m_Type			= eAIType.AI_PATTERN1;
				m_Object		= GameObject.Instantiate( m_Enemy02Org, m_Enemy02Org.transform.position, m_Enemy02Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = parent;
				m_State			= eAIState.AI_STATE_APPEAR;
				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer( m_Object, cMakeMap.LAYER_MDL_ENEMY );
				GetObjControl();
				m_Z = POS_Z_LIMIT;
			break;

			case cChaseItem.eItemKind.ENEMY_021_02:
			if( !m_MakeMap.ExistFloor( POS_Z_LIMIT ) )
				return null;
				m_Type			= eAIType.AI_PATTERN2;
				m_Object		= GameObject.Instantiate( m_Enemy02Org, m_Enemy02Org.transform.position, m_Enemy02Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = parent;
				m_State			= eAIState.AI_STATE_APPEAR;
				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer( m_Object, cMakeMap.LAYER_MDL_ENEMY );
				GetObjControl();
				m_Z = POS_Z_LIMIT;
			break;

			case cChaseItem.eItemKind.ENEMY_021_03:
			if( !m_MakeMap.ExistFloor( POS_Z_LIMIT ) )
				return null;
				m_Type			= eAIType.AI_PATTERN3;
				m_Object		= GameObject.Instantiate( m_Enemy02Org, m_Enemy02Org.transform.position, m_Enemy02Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = parent;
				m_State			= eAIState.AI_STATE_APPEAR;
				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer( m_Object, cMakeMap.LAYER_MDL_ENEMY );
				GetObjControl();
				m_Z = POS_Z_LIMIT;
			break;

			// 変則攻撃
			case cChaseItem.eItemKind.ENEMY_021_04:	
			if( !m_MakeMap.ExistFloor( ATTACK_D_APPEAR_POS ) )
				return null;
				// Kind 04 starts at depth 40 in the AI02 appear sequence and keeps its lane in
				// m_side.
				m_Type			= eAIType.AI_PATTERN4;
				m_Object		= GameObject.Instantiate( m_Enemy02Org, m_Enemy02Org.transform.position, m_Enemy02Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = parent;
				m_State			= eAIState.AI02_STATE_APPEAR;
				m_Z 			= ATTACK_D_APPEAR_POS;
				m_side			= m_X;
				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer( m_Object, cMakeMap.LAYER_MDL_ENEMY );
				GetObjControl();
			break;
		}

		// Runs only when a case matched and instantiated a clone; an unknown kind returns null.
		if( m_Object ) {
			m_Anim = m_Object.GetComponentInChildren<Animator>();
			SetEntry( delay, "Hips");

			// Solo ordinary spawns ignore posX and take the side opposite the player; with baseX
			// 1, m_X becomes -2.
			if( m_State == eAIState.AI_STATE_APPEAR && !group ) {
				if( baseX > 0 )
				     m_X = -2f;
				else m_X =  2f;
				m_side	= m_X;
			}
			
			// Sideways step that points toward the centre; m_X 2 gives -0.5.
			m_Xadd = m_X>0f?-0.5f:0.5f;

			// The proxy stores lane × lane size in x and depth × scaleY in y; UpdateA divides
			// these back each frame.
			m_Collision2D.transform.position	= new Vector3( m_X*m_MakeMap.GetLaneSize(), m_Z*m_MakeMap.GetCollision2DScaleY(), 0f );
			m_Collision2D.layer = cMakeMap.LAYER_HIT2D_0;

			SetupAlphaShader( "dummy", BODY_ROOT );

		}

		return m_Object;
	}

	// エネミー死亡
	private void SetDead( eCauseOfDeath deadType ) {
		// Switches off collisions and the footstep loop, plays the hit sound, and enters DEAD with
		// full alpha so the DEAD branch can fade from 1.
		SetCollision2D( false );
		RemoveCollision();
		m_CauseOfDeath 	= deadType;
		if( m_Running && m_ObjControl != null ) {
			if( m_ObjControl.audio != null )
				m_ObjControl.audio.Stop();
			m_Running = false;
		}
		cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/se_sword_hit_02.wav", false );
		m_State		= eAIState.AI_STATE_DEAD;
		m_Alpha		= 1f;
		GameObject obj = null;
		// Weapon deaths skip the knock-hit effect, but the fade-out effect is always attached.
		if( deadType != eCauseOfDeath.HIT_TO_WEAPON ) {
			obj = GameObject.Instantiate( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
			obj.transform.parent = m_Object.transform;
		}
		obj = GameObject.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
		obj.transform.parent = m_Object.transform;
		// Fence deaths emit no life-stream particles.
		if( deadType != eCauseOfDeath.HIT_TO_FENCE ) {
			int	num   = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_010_PARTICLE );
			float p	  = GM.cBattleParam.GetLimitPointOfEnemyDead( GM.eChaseEnemy.z007002 );
			EmitLifeStream( m_Object, 0f, num, p );
		}
		if( m_Anim ) {
			m_Anim.SetBool( "Death_Normal", true );
		}
		ExecDead();
	}

	// 柵死亡チェック
	private void CheckDead() {
		if( m_MakeMap == null )
			return;

		// Scans the map's shared fence-hit list for an object under this enemy. The first match
		// kills the enemy and is removed from the list so no later pass handles it again; the
		// break is needed because RemoveAt shifts the indices.
		ArrayList list = m_MakeMap.GetEnemyFenceHit();
		for( int i=0; i<list.Count; i++ ) {
			GameObject obj			= list[i] as GameObject;
			cChaseCollision ccol	= obj.GetComponentInChildren<cChaseCollision>();
			if( ccol != null && IsChild(obj)) {
				cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/se_sword_hit_02.wav", false );
				cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_erase.wav", false );
				m_State		= eAIState.AI_STATE_DEAD;
				SetDead( eCauseOfDeath.HIT_TO_FENCE );
				DestroyLockOn();
				avt = 0;
				list.RemoveAt( i );
				break;
			}
		}
	}

	// 種類Ａ更新
	private void UpdateA( float px, float pz ) {
		// The floor check runs before the position read-back. An enemy still appearing is removed
		// silently, and any other enemy loses its proxy collision and falls.
		UpdateLockOn();

		float dtime		= Time.deltaTime;
		float delta = GetDeltaTime();

		// 床消滅確認
		if( m_State != eAIState.AI_STATE_FALL &&
			m_State != eAIState.AI_STATE_KILL &&
			!m_MakeMap.ExistFloor( m_Z ) ) {
			if( m_State == eAIState.AI_STATE_APPEAR || 
				m_State == eAIState.AI02_STATE_APPEAR || 
				m_State == eAIState.AI02D_STATE_APPEAR ) {
				m_Object.SetActive( false );
				m_State	= eAIState.AI_STATE_KILL;
			}
			else {
				SetCollision2D( false );
				m_Move2D.SetDirection( 0f, -1f );
				m_State	= eAIState.AI_STATE_FALL;
				m_Drop	= 0.25f;
			}
		}
		
		float lane_size =m_MakeMap.GetLaneSize();
		float setY		= m_MakeMap.GetCollision2DScaleY();
		// Turns proxy units back into lanes and depth; proxy x 3 with lane size 1.5 gives m_X 2.
		m_X			 	= m_Collision2D.transform.position.x/lane_size;
		m_Z				= m_Collision2D.transform.position.y/setY;
		if( m_Z < POS_Z_LIMIT )
			m_Z = POS_Z_LIMIT;

		switch( m_State ) {
			case eAIState.AI_STATE_NONE:
			break;
			
			// 登場
			case eAIState.AI_STATE_APPEAR:
				// Lasts a single frame and then hands over to ACCEL1.
				m_Y		= 0f;
				m_State	= eAIState.AI_STATE_ACCEL1;
				cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_arrive.wav", false );
			break;
			
			// 加速
			case eAIState.AI_STATE_ACCEL1:
				// While m_Collision is null, the enemy moves forward at 0.6 until depth passes 30;
				// the footstep loop starts once, after depth passes 0.
				if( m_Collision == null ) {
					m_Move2D.SetDirection( 0f, 0.6f );
					if( m_Z > 0f && !m_Running ) {
						cChaseSe.PlayAtObj( m_ObjControl, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_footstep_loop.wav", true );
						m_Running = true;
					}
					if( m_Z > 30f ) {
						m_State  = eAIState.AI_STATE_ACCEL2;
					}
				}
				CheckDead();
			break;
			
			// 減速開始
			case eAIState.AI_STATE_ACCEL2:
				if( m_Collision == null ) {
					// Drifts back at -0.3 until depth drops under 20, then stops and starts a
					// 3-second run timer in avs.
					if( m_Z < 20f ) {
						m_Move2D.SetDirection( 0f, 0f );
						m_State = eAIState.AI_STATE_RUN;
						avs = 3f;
					}
					else m_Move2D.SetDirection( 0f, -0.3f );
				}
				CheckDead();
			break;
			
			// 走行
			case eAIState.AI_STATE_RUN:
				// When the timer expires, the enemy heads toward the centre and backward, and
				// DECELE takes over.
				if( avs > 0f) {
					avs -= dtime;
					if( avs < 0f ) {
						avs = 0f;
						m_Move2D.SetDirection( m_Xadd, -0.2f);
						m_State = eAIState.AI_STATE_DECELE;
					}
				}
				if( m_Collision != null ) {
				}
				else if( m_Type == eAIType.AI_PATTERN1 || m_Type == eAIType.AI_PATTERN2) {
					m_Xold	= m_X;
					if( m_side > 0f)
						 m_Move2D.SetDirection( -0.04f, 0f);
					else m_Move2D.SetDirection(  0.04f, 0f);
				}
				CheckDead();
			break;
			
			// 減速
			case eAIState.AI_STATE_DECELE:
				// Ramps the Y speed down by deltaTime per second to -0.2, so starting from 0 takes
				// 0.2 s; the enemy is removed once its depth passes -5.
				float vz = m_Move2D.GetDirectionY();
				if( vz > -0.2f) {
					vz -= Time.deltaTime;
					if( vz <= -0.2f ) {
						vz = -0.2f;
					}
					m_Move2D.SetDirectionY( vz );
				}
				if( m_Z < -5f ) {
					m_Object.SetActive( false );
					m_State	= eAIState.AI_STATE_KILL;
				}
				
			break;
			
			// 死亡
			case eAIState.AI_STATE_DEAD:
				// Drifts back while sinking and fading 0.02 per delta unit; from alpha 1 it
				// reaches 0 after 50 units, or is removed earlier if its depth passes -5.
				m_Move2D.SetDirection( 0f, -0.1f );

				m_Y		-= 0.02f*delta;
				m_Alpha	-= 0.02f*delta;
				if( m_Alpha < 0f )
					m_Alpha = 0f;
				SetAlpha( m_Alpha );
				
				if( m_Z < -5f || m_Alpha == 0f ) {
					m_Object.SetActive( false );
					m_State	= eAIState.AI_STATE_KILL;
				}
			break;
			
			// 消滅
			case eAIState.AI_STATE_KILL:
				// Destroys the clone, clears its references and parks the enemy in NONE, which
				// does nothing on later frames.
				GameObject.Destroy( m_Object );
				m_Object   = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = eAIState.AI_STATE_NONE;
			break;


			// 落下
			case eAIState.AI_STATE_FALL:
				// Sinks at m_Drop until depth passes -5, then goes to KILL.
				m_Y		-= m_Drop*delta;
				if( m_Z < -5f ) {
					m_Object.SetActive( false );
					m_State	= eAIState.AI_STATE_KILL;
				}
			break;


			// ------------------------------------------------
			//  変則攻撃
			// ------------------------------------------------
			// 登場
			case eAIState.AI02_STATE_APPEAR:
				// Starts one unit low with a one-second wait and a fade-in effect parented to the
				// enemy.
				m_Y		= -1f;
				m_Xadd	= m_X>0f?-0.5f:0.5f;
				avs		= ATTACK_D_APPEAR_WAIT;
				m_State	= eAIState.AI02_STATE_RUN;
				cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_arrive.wav", false );
				GameObject appearEffect = GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				appearEffect.transform.parent = m_Object.transform;

			break;
			
			// 登場中
			case eAIState.AI02_STATE_RUN:
				// タイマー減少
				if( avs > 0f) {
					// m_Y = -avs rises to 0; at expiry the enemy runs toward the centre and
					// backward at -0.4 with the footstep loop.
					avs-= dtime;
					m_Y = -avs;
					if( avs < 0f ) {
						m_Y 			= 0f;
						avs				= 0f;
						m_State			= eAIState.AI02_STATE_DECELE;
						cChaseSe.PlayAtObj( m_ObjControl, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_footstep_loop.wav", true );
						m_Move2D.SetDirection( m_Xadd, -0.4f);
						m_Running				= true;
					}
				}
			break;
			
			// 狼モード減速
			case eAIState.AI02_STATE_DECELE:
				// Same ramp as DECELE but down to -0.4, with fence checks kept active.
				float vy = m_Move2D.GetDirectionY();
				if( vy > -0.4f) {
					vy-= Time.deltaTime;
					if( vy <= -0.4f ) {
						vy = -0.4f;
					}
					m_Move2D.SetDirectionY( vy );
				}
				if( m_Z < -5f ) {
					m_Object.SetActive( false );
					m_State	= eAIState.AI_STATE_KILL;
				}
				CheckDead();
			break;
			
			// 登場２
			case eAIState.AI02D_STATE_APPEAR:
				// Holds still, one unit low, for the appear wait while the fade-in plays.
				m_Y		= -1f;
				avs		= ATTACK_D_APPEAR_WAIT;
				m_Move2D.SetDirection( 0f, 0f );
				cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_arrive.wav", false );
				GameObject appearEffectD = GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				appearEffectD.transform.parent = m_Object.transform;
				m_State	= eAIState.AI02D_STATE_ACCEL1;
			break;
			
			// 登場中２
			case eAIState.AI02D_STATE_ACCEL1:
				// タイマー減少
				if( avs > 0f) {
					// m_Y runs from -1 to 0; at expiry the charge starts at full ATTACK_D_SPEED_Z.
					m_Y = -avs/ATTACK_D_APPEAR_WAIT;
					avs-= dtime;
					if( avs < 0f ) {
						m_Y				= 0f;
						avs				= 0f;
						cChaseSe.PlayAtObj( m_ObjControl, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_footstep_loop.wav", true );
						m_Move2D.SetDirection( 0f, ATTACK_D_SPEED_Z);
						m_Running	= true;
						m_State		= eAIState.AI02D_STATE_ACCEL2;
					}
				}
			break;
			
			// 加速
			case eAIState.AI02D_STATE_ACCEL2:
				if( m_Collision == null ) {
					float accel = m_Move2D.GetDirectionY();
					if( accel < ATTACK_D_SPEED_Z) {
						accel += Time.deltaTime;
						if( accel >= ATTACK_D_SPEED_Z ) {
							accel = ATTACK_D_SPEED_Z;
						}
						m_Move2D.SetDirectionY( accel );
					}
					// At depth 60 the proxy y is snapped to the exact stop, the back-jump
					// animation is set, and the 1.5-second wait begins.
					if( m_Z >= ATTACK_D_POS_Z) {
						// 停止
						m_Z = ATTACK_D_POS_Z;
						Vector3 pos = m_Collision2D.transform.position;
						pos.y 		= m_Z*m_MakeMap.GetCollision2DScaleY();
						m_Collision2D.transform.position = pos;
						m_Anim.SetBool( "Attack_BackJump", true );
						avs			= ATTACK_D_ATTACK_WAIT;
						m_Move2D.SetDirection( 0f, 0f );
						// 当たり判定
						cChaseCollision[] list = m_Object.GetComponentsInChildren<cChaseCollision>();
						foreach( cChaseCollision cc in list ) {
							CapsuleCollider col =  cc.gameObject.GetComponent<CapsuleCollider>();
							if( col ) {
								col.enabled	= false;
							}
							BoxCollider col2 =  cc.gameObject.GetComponent<BoxCollider>();
							if( col2 ) {
								col2.enabled = true;
							}
							cc.gameObject.name = "bomb";
							cc.gameObject.layer = cMakeMap.LAYER_HIT_FENCE;
						}
						SetCollision2D( false );
						m_State		= eAIState.AI02D_STATE_ATTACK1;
					}
				}
			break;
			// 攻撃前待機
			case eAIState.AI02D_STATE_ATTACK1:
				if( avs > 0f) {
					avs-= dtime;
					if( avs < 0f ) {
						// Velocity is proportional to the gap to the player's lane and offset,
						// scaled back into proxy units.
						float mx = (m_MakeMap.GetPlayerX()-m_X)*ATTACK_D_ATTACK_SPEED*lane_size;
						float mz = (m_MakeMap.GetPlayerOffset()-m_Z)*ATTACK_D_ATTACK_SPEED*(float)setY;
						m_Move2D.SetDirection( mx, mz);
						Transform tr = m_MakeMap.GetPlayerBody().transform;
						// m_Stand2 is aimed at the player so that its rotation can serve as the
						// Slerp target, reached from a yaw of 180 over 0.25 s.
						m_Stand2.transform.LookAt( tr );
						
						m_Quat1			= Quaternion.Euler( 0f, 180f, 0f );
						m_Quat2			= m_Stand2.transform.localRotation;
						m_interTime		= m_interTimeMax = ATTACK_D_ROLL_TIME1;
			
						m_State 		= eAIState.AI02D_STATE_DECELE;
						cChaseSe.PlayAtObj( m_ObjControl, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_hound_spin_attack_loop.wav", true );
						GameObject attackEffect = GameObject.Instantiate( m_Eff_Attack_00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
						attackEffect.transform.parent = m_Object.transform;
						
					}
				}
			break;
			
			// 攻撃
			case eAIState.AI02D_STATE_DECELE:
				// The first wall contact reverses the enemy to straight back at its current speed
				// and turns m_Stand1 back to a yaw of 180.
				if( !m_HitWall ) {
					if( m_X >= ATTACK_D_ATTACK_WALL ||
						m_X <= -ATTACK_D_ATTACK_WALL ) {
						m_Move2D.SetDirection( 0f, -m_Move2D.GetSpeed() );
						m_Quat1			= m_Stand1.transform.localRotation;
						m_Quat2			= 	Quaternion.Euler( 0f, 180f, 0f );
						m_interTime		= m_interTimeMax = ATTACK_D_ROLL_TIME2;
						m_HitWall		= true;
					}
				}
				if( m_interTime > 0f) {
					m_interTime-= Time.deltaTime;
					if( m_interTime < 0f ) {
						m_interTime = 0f;
					}
					// The blend is (max - remaining)/max; with 0.1 s of 0.25 s remaining, t = 0.6.
					m_Stand1.transform.localRotation = Quaternion.Slerp( m_Quat1, m_Quat2, (m_interTimeMax-m_interTime)/m_interTimeMax );
				}

				if( m_Z < -5f ) {
					m_Object.SetActive( false );
					m_State	= eAIState.AI_STATE_KILL;
				}
			break;
			
		}
	}
	
	
	// エネミー更新
	public override void UpdateEnemy( float px, float pz ) {

		// The fence check runs every frame, even during the appear wait. That wait counts down
		// only while the race is running, and the renderer stays off until the wait expires.
		base.UpdateEnemy( px, pz );
		CheckDead();

		// 登場待機
		if( m_AppearWait > 0f ) {
			if( m_MakeMap.IsRaceStatRace() )
				m_AppearWait -= Time.deltaTime;
			if( m_AppearWait < 0f ) {
				m_AppearWait  = 0f;
				SetRenderer( true );
			}
			else return;
		}

		if( UpdateAge() )
			return;
			
		// All four patterns share UpdateA, where m_Type and the entry state choose the behaviour.
		switch( m_Type ) {
			case eAIType.AI_NONE:
			break;

			case eAIType.AI_PATTERN1:
			case eAIType.AI_PATTERN2:
			case eAIType.AI_PATTERN3:
			case eAIType.AI_PATTERN4:
				UpdateA( px, pz );
			break;
		}
	}
}


}
