/*
 * Runs one chase-stage boss: it takes damage and dies, loads shared effect prefabs and bullet
 * types, and plays each attack as a coroutine that moves the boss in X and Z relative to the
 * player offset and spawns effects and bullets when timers cross set thresholds. Every attack
 * follows the same frame: it sets m_ActionRunning and m_Action, waits in ActionWaitZ, turns 2D
 * collision off, then runs timed phases that call ResetCollision2D and ActionDeadCheck each frame
 * and stop if the boss died. At the end it turns collision back on and picks a random next action
 * if m_NextAction was not changed. Separately, Update turns m_ControlObject's yaw toward the
 * player, scaled by m_AimRate. ActionAimOff, ActionAimOn and the restart path fade that rate, and
 * m_aimFadeMode lets a newer fade cancel an older one.
 */
using UnityEngine;
using System;
using Rebirth1.Chase;

public class cBoss015Behaviour : cBossBehaviour {
	/// <summary>
	/// Folder prefix joined with each effect file name in preload.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss008_Type001/";

	public float WALL_ATTACK_LIMIT = 0.0f;

	/// <summary>
	/// Taken from the boss's control object in Start when a map exists. Effects are parented to it
	/// and its local yaw is the aim, so most actions and the aim code use it without a null check
	/// and rely on Start having found m_MakeMap.
	/// </summary>
	GameObject m_ControlObject = null;

	/// <summary>
	/// Z captured at the killing blow in ExecDamage; ActionTypeDead keeps steering the boss back to
	/// it.
	/// </summary>
	float m_LastZ = 0;

	//	攻撃Ｂ用壁付オブジェクト
	static GameObject m_Boost_00Org = null;
	/// <summary>
	/// Static prefab references shared by every instance of this boss; preload fills them only
	/// while m_Loaded is false, and unload clears them.
	/// </summary>
	static GameObject m_NearRollingAttack_00Org = null;
	static GameObject m_FireLaser_00Org = null;
	static GameObject m_FireLaser_01Org = null;
	static GameObject m_FireWall_00Org = null;
	static GameObject m_FireWall_03Org = null;
	static GameObject m_Attack_00Org = null;
	/// <summary>
	/// Unlike the effect prefabs above, this sound prefab is reloaded on every preload call.
	/// </summary>
	static GameObject m_SeObjOrg = null;
	/// <summary>
	/// Last applied aim yaw in degrees, kept within -180..180 by aimForCloudDirection; it is the
	/// start point for the next smoothing step and for the ActionAimOff fade.
	/// </summary>
	float m_LastYDeg = 0.0f;

	/// <summary>
	/// Scales the per-frame aim lerp. Any value at or below 0 pauses aiming without resetting the
	/// rotation, so a coroutine can drive the yaw instead; ActionAimOn ramps it from 0 to 1.
	/// </summary>
	float m_AimRate = 0.0f;
	/// <summary>
	/// Seconds that Update skips aiming after Start, counted down each frame.
	/// </summary>
	float m_AimWait = 0.0f;

	/// <summary>
	/// Guards the effect loads in preload so they happen once until unload resets it.
	/// </summary>
	private static bool m_Loaded = false;

	//*************************************************************
	//* 
	//*************************************************************
	public override void ExecDamage( long damageValue , int flag ) {
		// ExecDamage1st splits the hit: damageValue2 comes back through ref and is the amount
		// later passed to the base. A zero return with positive damage is treated below as the
		// killing blow.
		long damageValue2 = 0;
		long damageValue1 = ExecDamage1st( damageValue , ref damageValue2 );
		
		// Refreshes the HP bar from the shared battle parameters after the first damage pass has
		// run.
		m_MakeMap.raceView.SetEnemyHp( Rebirth1.GM.cBattleParam.instance.enemy.hp , Rebirth1.GM.cBattleParam.instance.enemy.hpMax );
		
		// Zero or negative damage changes nothing here and goes straight to the base call.
		if ( damageValue <= 0 ) {
		} else if ( damageValue1 == 0 ) {
			// Only flag 0 plays the hit sound; any other flag applies the damage silently.
			if ( flag == 0 ) {
				PlayAudio( SE_SWORD_HIT );
			}
			m_Anim.SetBool( STATE_DEATH , true );
			// On death every child chase collision loses both lock-on flags and its collider is
			// disabled, so the boss can no longer be hit or targeted.
			cChaseCollision[] cc = GetComponentsInChildren<cChaseCollision>();
			foreach ( cChaseCollision c in cc ) {
				c.m_LockOn = false;
				c.m_LockOnNext = false;
				Collider cl = c.gameObject.GetComponent<Collider>();
				if ( cl ) {
					cl.enabled = false;
				}
			}
			// Stored before the death action starts so ActionTypeDead can hold the boss at this Z.
			m_LastZ = m_Z;
			//	方向停止
			ChaseEnemy.Move2D.SetDirection( 0 , 0 );
			// Set before ExecDead so the running attack's ActionDeadCheck sees the death and ends
			// its coroutine.
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		} else {
			if ( flag == 0 ) {
				PlayAudio( SE_SWORD_HIT );
			}
			// The damage animation is only set while the boss is in its move action; during
			// attacks only the sound plays and movement stops.
			if ( IsActionMove() ) {
				m_Anim.SetBool( STATE_DAMAGE , true );
			}
			//	方向停止
			ChaseEnemy.Move2D.SetDirection( 0 , 0 );
		}
		
		// The base receives the second amount from ExecDamage1st, not the raw damage.
		base.ExecDamage( damageValue2 , flag );
	}

	//*************************************************************
	//* 
	//*************************************************************
	public override void preload() {
		// Without a map nothing is loaded, including the bullet types.
		if ( m_MakeMap == null ) {
			return;
		}

		m_SeObjOrg = Rebirth1.Sys.cResources.Load( "Assets/ABResources/Chase/Boss/SE/bo_008001.prefab" , typeof( GameObject ) ) as GameObject;
		
		if ( ! m_Loaded ) {
			m_Boost_00Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss008_Type001_Boost_00.prefab" , typeof( GameObject ) ) as GameObject;
			m_NearRollingAttack_00Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss008_Type001_NearRollingAttack_00.prefab" , typeof( GameObject ) ) as GameObject;
			m_FireLaser_00Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss008_Type001_FireLaser_00.prefab" , typeof( GameObject ) ) as GameObject;
			m_FireLaser_01Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss008_Type001_FireLaser_01.prefab" , typeof( GameObject ) ) as GameObject;
			m_FireWall_00Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss008_Type001_FireWall_00.prefab" , typeof( GameObject ) ) as GameObject;
			m_FireWall_03Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss008_Type001_FireWall_03.prefab" , typeof( GameObject ) ) as GameObject;
			m_Attack_00Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss008_Type001_Attack_00.prefab" , typeof( GameObject ) ) as GameObject;
			
			m_Loaded = true;
		}
		// The bullet types are preloaded on every call, not gated by m_Loaded.
		cChaseBullet0152.preload();
		cChaseBullet0153.preload();
		cChaseBullet0154.preload();
		cChaseBullet0155.preload();
		cChaseBullet0156.preload();
		cChaseBullet0157.preload();
	}
	
	//*************************************************************
	//* 
	//*************************************************************
	public static void unload() {
		// Static, so this clears the prefabs for every instance; resetting m_Loaded makes the next
		// preload load them again.
		m_Boost_00Org = null;
		m_NearRollingAttack_00Org = null;
		m_FireLaser_00Org = null;
		m_FireLaser_01Org = null;
		m_FireWall_00Org = null;
		m_FireWall_03Org = null;
		m_Attack_00Org = null;
		m_SeObjOrg = null;

		m_Loaded = false;

		cChaseBullet0152.unload();
		cChaseBullet0153.unload();
		cChaseBullet0154.unload();
		cChaseBullet0155.unload();
		cChaseBullet0156.unload();
		cChaseBullet0157.unload();
	}

	//*************************************************************
	//* 
	//*************************************************************
	public override void Start () {
		// Runs first so the prefabs exist before the sound instance below is created.
		preload();
		
		m_XMax = 2;
		m_XSpeed = 2;
		m_ActionRunning = false;

		m_Anim = GetComponentInChildren<Animator>();

		// Assigned before base.Start runs.
		TR_RESTART_ENEMY = STATE_RESTART;
		
		base.Start();
		
		if ( m_MakeMap != null ) {
			// Stays null when there is no map; the aim and effect code then has no control object.
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		
		//	SEのインスタンス生成
		if ( m_SeObjOrg != null ) {
			// The sound instance is made a sibling of the boss under the same parent and is linked
			// to m_SeBody's audio clip component. The move loop only starts if the sound prefab
			// loaded.
			GameObject seObj = Instantiate( m_SeObjOrg , gameObject.transform.position , gameObject.transform.rotation ) as GameObject;
			seObj.transform.parent = gameObject.transform.parent;
			cChaseAudioClip s = m_SeBody.GetComponent<cChaseAudioClip>();
			if ( s != null ) {
				s.m_ReferAudioObj = seObj;
			}

			PlayAudio( SE_MOVE_LOOP );
		}
		

		m_LastYDeg = 0.0f;

		// Aim starts at full rate but Update holds it off for AIM_WAIT seconds.
		m_AimRate = 1.0f;
		m_AimWait = AIM_WAIT;

		IllSize = 1;
	}
	public float WALL_ATTACK_RADIUS = 1.0f;

	public string STATE_ATTACK002 = "attack002";
	public string STATE_ATTACK002_01 = "Attack002_01";
	public string STATE_ATTACK005L = "attack005_left";
	public string STATE_ATTACK005R = "attack005_right";
	public string STATE_DAMAGE = "damage";
	public string STATE_DEATH = "death";
	public string STATE_RESTART = "chase_restart_enemy";

	public string STATE_ATTACK007 = "Attack007";
	public string STATE_ATTACK008 = "Attack008";
	public string STATE_ATTACK009 = "Attack009";
	public string STATE_ATTACK010 = "Attack010";
	
	public string SE_SWORD_HIT = "se_sword_hit_02";
    public string SE_FIREBALL = "se_chase_efreet_fireball";
    public string SE_FIREBALL_HIT = "se_chase_efreet_fireball_hit";
    public string SE_FIREWALL_LOOP = "se_chase_efreet_firewall_loop";
    public string SE_FIREPILLAR = "se_chase_efreet_firepillar";
    public string SE_MOVE_LOOP = "se_chase_efreet_move_loop";

	/// <summary>
	/// Seconds passed to ActionWaitZ before every attack starts.
	/// </summary>
	public float ACTION_WAIT = 0.5f;
	
	/// <summary>
	/// Attack B tuning: the WAIT values are phase lengths in seconds, the Z values are distances
	/// from the player offset, and the EF and TUTORIAL times are read against curTime in CheckAtkB.
	/// </summary>
	public float ATK_B_KEY_WAIT = 0.4f;
	public float ATK_B_WAIT1 = 1;
	public float ATK_B_Z1 = 70;
	public float ATK_B_Z2 = 5;
	public float ATK_B_WAIT2 = 1.5f;
	public float ATK_B_WAIT3 = 1;
	public float ATK_B_WAIT4 = 1;
	public float ATK_B_EF1_TIME = 0.5f;
	public float ATK_B_EF2_TIME = 1.5f;
	public float ATK_B_OFFSET_Z = -10;
	public float ATK_B_TUTORIAL = 2;

	public float ATK_C_KEY_WAIT = 0.4f;
	public float ATK_C_WAIT1 = 0.6f;
	public float ATK_C_WAIT2 = 0.4f;
	public float ATK_C_WAIT3 = 0.4f;
	public float ATK_C_Z1 = 70;
	public float ATK_C_EF1_TIME = 1f;
	public float ATK_C_EF2_TIME = 2f;
	public float ATK_C_EF3_TIME = 2f;
	public float ATK_C_EF4_TIME = 3f;
	public float ATK_C_SE4_TIME = 3f;
	public float ATK_C_BULLET_SPEED_Y = 5;
	public float ATK_C_BULLET_GRAVITY = 5;
	public float ATK_C_TUTORIAL = 2;

	public float ATK_E_KEY_WAIT = 0.4f;
	public float ATK_E_WAIT1 = 0.4f;
	public float ATK_E_WAIT2 = 3.0f;
	public float ATK_E_Z1 = 50;
	public float ATK_E_Z2 = 50f;
	public float ATK_E_TUTORIAL = 1;

	public float ATK_G_KEY_WAIT = 0.4f;
	public float ATK_G_WAIT1 = 10;
	public float ATK_G_WAIT2 = 3;
	public float ATK_G_Z1 = 50;
	public float ATK_G_EF1_TIME = 1f;
	public float ATK_G_EF2_TIME = 1f;
	public float ATK_G_ROT1 = 1;
	public float ATK_G_ROT2 = 1;
	public float ATK_G_ROT_SCALE1 = 60;
	public float ATK_G_TUTORIAL = 1;

	public float ATK_NA_KEY_WAIT = 0.4f;
	public float ATK_NA_WAIT1 = 5.4f;
	public float ATK_NA_WAIT2 = 2;
	public float ATK_NA_POS_Z1 = 60;
	public float ATK_NA_EF1_TIME = 1f;
	public float ATK_NA_EF2_TIME = 2f;
	public float ATK_NA_TUTORIAL = 2;

	public float ATK_NB_KEY_WAIT = 0.4f;
	public float ATK_NB_WAIT1 = 1;
	public float ATK_NB_WAIT2 = 1;
	public float ATK_NB_WAIT3 = 3.4f;
	public float ATK_NB_WAIT4 = 1;
	public float ATK_NB_WAIT5 = 1;
	public float ATK_NB_WAIT6 = 1;
	public float ATK_NB_POS_Z1 = 60;
	public float ATK_NB_POS_Z2 = -20;
	public float ATK_NB_POS_Z3 = 20;
	public float ATK_NB_TUTORIAL = 2;
	public float ATK_NB_EF_TIME1 = 1;
	public float ATK_NB_EF_SCALE = 1;
	public float ATK_NB_EF_TIME2 = 3;
	public float ATK_NB_SE_TIME = 1;
	
	public float AIM_WAIT = 0.5f;

	/// <summary>
	/// Each event fires on the frame curTime goes from below its time to at or above it, so it
	/// fires once per attack while curTime starts at 0 and only grows. Example: curTime 0.48, delta
	/// 0.03 gives 0.51, which crosses 0.5 and spawns the boost effect; the next frame starts at
	/// 0.51 and skips it.
	/// </summary>
	void CheckAtkB( ref float curTime , float deltaTime ) {
		float newTime = curTime + deltaTime;
		if ( curTime < ATK_B_EF1_TIME && newTime >= ATK_B_EF1_TIME ) {
			GameObject efObj = Instantiate( m_Boost_00Org , gameObject.transform.position , gameObject.transform.rotation ) as GameObject;
			efObj.transform.parent = gameObject.transform;
		}
		if ( curTime < ATK_B_EF2_TIME && newTime >= ATK_B_EF2_TIME ) {
			// The hit object of attack B. It is tagged with its attack kind and a stage
			// deceleration value, and is destroyed by ActionTypeAtkB after the approach or by
			// ActionTypeAtkBEnd on death.
			m_AtkBObj = Instantiate( m_Attack_00Org , gameObject.transform.position , gameObject.transform.rotation ) as GameObject;
			m_AtkBObj.transform.parent = gameObject.transform;
			cChaseAttackInfo atk = m_AtkBObj.AddComponent<cChaseAttackInfo>();
			atk.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			atk.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B );
		}
		if ( curTime < ATK_B_TUTORIAL && newTime >= ATK_B_TUTORIAL  ) {
			m_MakeMap.raceView.playActionGuide( eActionGuide.SLIDE , m_MakeMap.m_IsTutorial );
		}
		curTime = newTime;
	}

	/// <summary>
	/// Waits one frame, then removes the attack B hit object if one exists; started when the boss
	/// dies mid-attack.
	/// </summary>
	System.Collections.IEnumerator ActionTypeAtkBEnd() {
		yield return 0;
		if ( m_AtkBObj != null ) {
			Destroy( m_AtkBObj );
			m_AtkBObj = null;
		}
	}

	/// <summary>
	/// Attack B: glide to X 0 and ATK_B_Z1 ahead of the player. Play attack002 until the animator
	/// reaches Attack002_01, close in to ATK_B_Z2, remove the hit object and pause. Then sink to Y
	/// -5, spawn a fire pillar and rise back to 0.
	/// </summary>
	protected override System.Collections.IEnumerator ActionTypeAtkB() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		
		SetNotCollision2D( true );
		
		// Started without yield, so the aim fades out while the boss moves.
		StartCoroutine( ActionAimOff( ATK_B_AIMOFF_TIME ) );
		
		float time1 = ATK_B_WAIT1;
		float x0 = m_X;
		float z0 = m_Z;
		float z2 = 0;
		cChaseInterpolate.Function func = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			// Normalised progress 0..1; with ATK_B_WAIT1 1 and time1 at 0.75 after a quarter
			// second, r is 0.25.
			float r = Mathf.Clamp01( ( ATK_B_WAIT1 - time1 ) / ATK_B_WAIT1 );
			// Eased with start x0 and change -x0, toward X 0, and Z with start z0 toward z2. z2 is
			// recomputed each frame so the target follows the player offset.
			m_X = func( x0 , -x0 , r , 1 );
			// m_Z is kept relative to GetBossZ, as the spawn calls below add GetBossZ back, so the
			// target is player offset plus distance minus boss Z.
			z2 = m_MakeMap.GetPlayerOffset() + ATK_B_Z1 - m_MakeMap.GetBossZ();
			m_Z = func( z0 , z2 - z0 , r , 1 );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		m_MakeMap.ChaseCamera.SetBossAim( 0.0f );
		
		m_Anim.SetBool( STATE_ATTACK002 , true );
		float curTime = 0;
		// A 3-second cap, so the phase ends even if the animator never reports Attack002_01.
		time1 = 3;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			AnimatorStateInfo stateInfo = m_Anim.GetCurrentAnimatorStateInfo(0);
			string layerName = m_Anim.GetLayerName(0);
			// State names are matched with the layer prefix, as in Base Layer.Attack002_01.
			if ( stateInfo.IsName(layerName + "." + STATE_ATTACK002_01 ) ) {
				break;
			}
			m_X = 0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_B_Z1 - m_MakeMap.GetBossZ();
			m_Z = z2;

			// curTime carries on from this phase into the next, so an effect whose time falls past
			// this phase still fires in the approach loop.
			CheckAtkB( ref curTime , Time.deltaTime );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				// The hit object may already exist here, so it is removed one frame later.
				StartCoroutine( ActionTypeAtkBEnd() );
				yield break;
			}
		}
		
		z0 = m_Z;
		float t1 = 0.0f;
		time1 = ATK_B_WAIT2;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01( ( ATK_B_WAIT2 - time1 ) / ATK_B_WAIT2 );

			m_X = 0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_B_Z2 - m_MakeMap.GetBossZ();
			// Linear approach from the current Z to ATK_B_Z2 ahead of the player.
			m_Z = Mathf.Lerp( z0 , z2 , rate );

			CheckAtkB( ref curTime , Time.deltaTime );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				StartCoroutine( ActionTypeAtkBEnd() );
				yield break;
			}
		}
		
		Destroy( m_AtkBObj );
		m_AtkBObj = null;
		
		time1 = ATK_B_WAIT3;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		m_Anim.SetBool( STATE_ATTACK002 , false );

		// The boss drops 5 units and rises at 5 / ATK_B_WAIT4 units per second; with ATK_B_WAIT4 1
		// it rises at 5 per second, and the loop ends on the frame Y passes 0.
		m_Y = -5;
		
		z2 = m_MakeMap.GetPlayerOffset() + ATK_B_Z1 - m_MakeMap.GetBossZ();
		m_Z = z2;

		ResetCollision2D();

		//	火柱発生
		cChaseBullet0156 enemy = new cChaseBullet0156( m_MakeMap.gameObject );
		if ( enemy != null ) {
			GameObject obj = enemy.EntryDirect(
				m_MakeMap.gameObject.transform ,
				m_X , 0 , (m_MakeMap.GetBossZ() + m_Z) 
				);
			if ( obj == null ) {
				enemy = null;
			} else {
				m_MakeMap.AddBullets( enemy );
			}
		}
		time1 = ATK_B_WAIT4;
		float addY = -m_Y / ATK_B_WAIT4;
		while ( time1 > 0 ) {
			m_Y += Time.deltaTime * addY;
			if ( m_Y > 0 ) {
				m_Y = 0;
				break;
			}
			time1 -= Time.deltaTime;
			
			m_X = 0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_B_Z1 - m_MakeMap.GetBossZ();
			m_Z = z2;

			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		// A short 0.1-second hold at the attack position before control returns.
		time1 = 0.1f;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;

			m_X = 0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_B_Z1 - m_MakeMap.GetBossZ();
			m_Z = z2;

			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		// Restores the camera boss aim, turns collision back on and fades the aim back in.
		m_MakeMap.ChaseCamera.SetBossAim( 1.0f );
		// A next action set by someone else during the attack, such as death, is kept.
		if ( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D( false );
		m_ActionRunning = false;
		
		StartCoroutine( ActionAimOn( ATK_B_AIMON_TIME ) );
	}

	GameObject m_AtkBObj = null;

	/// <summary>
	/// Attack C events on the same crossing rule as CheckAtkB; the wall effects are parented to the
	/// control object, so they follow its yaw.
	/// </summary>
	void CheckAtkC( ref float curTime , float deltaTime ) {
		float newTime = curTime + deltaTime;
		if ( curTime < ATK_C_EF1_TIME && newTime >= ATK_C_EF1_TIME ) {
			GameObject efObj = Instantiate( m_FireWall_03Org , m_ControlObject.transform.position , m_ControlObject.transform.rotation ) as GameObject;
			efObj.transform.parent = m_ControlObject.transform;
		}
		if ( curTime < ATK_C_EF2_TIME && newTime >= ATK_C_EF2_TIME ) {
			GameObject efObj = Instantiate( m_FireWall_00Org , m_ControlObject.transform.position , m_ControlObject.transform.rotation ) as GameObject;
			efObj.transform.parent = m_ControlObject.transform;
		}
		if ( curTime < ATK_C_EF3_TIME && newTime >= ATK_C_EF3_TIME ) {
			cChaseBullet0154 enemy = new cChaseBullet0154( m_MakeMap.gameObject );
			if ( enemy != null ) {
				GameObject emObj = ChaseEnemy.GetEmitter();
				// The bullet starts at the emitter's height above the boss root; boss Y 0 and
				// emitter Y 3 give a start height of 3.
				float Yoff1 = gameObject.transform.position.y;
				float Yoff2 = emObj.transform.position.y;
				// Speed and gravity must be set before EntryDirect so the new bullet uses them.
				enemy.BULLET_SPEED_Y = ATK_C_BULLET_SPEED_Y;
				enemy.BULLET_GRAVITY = ATK_C_BULLET_GRAVITY;
				GameObject obj = enemy.EntryDirect(
					m_MakeMap.gameObject.transform ,
					m_X , (Yoff2 - Yoff1) , (m_Z + m_MakeMap.GetBossZ()) 
					);
				if ( obj == null ) {
					enemy = null;
				} else {
					m_MakeMap.AddBullets( enemy );
				}
			}
		}
		if ( curTime < ATK_C_EF4_TIME && newTime >= ATK_C_EF4_TIME ) {
			GameObject efObj = Instantiate( m_FireWall_03Org , m_ControlObject.transform.position , m_ControlObject.transform.rotation ) as GameObject;
			efObj.transform.parent = m_ControlObject.transform;
		}
		if ( curTime < ATK_C_TUTORIAL && newTime >= ATK_C_TUTORIAL  ) {
			m_MakeMap.raceView.playActionGuide( eActionGuide.JUMP , m_MakeMap.m_IsTutorial );
		}
		curTime = newTime;
	}

	/// <summary>
	/// Attack C: glide to X 0 and ATK_C_Z1 ahead of the player over ATK_C_WAIT1, then trigger
	/// attack010 and hold position for ATK_C_WAIT2 while CheckAtkC runs on its clock.
	/// </summary>
	protected override System.Collections.IEnumerator ActionTypeAtkC() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		
		SetNotCollision2D( true );
		
		float time1 = ATK_C_WAIT1;
		float x0 = m_X;
		float z0 = m_Z;
		float z2 = m_Z;
		cChaseInterpolate.Function func = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float r = Mathf.Clamp01( ( ATK_C_WAIT1 - time1 ) / ATK_C_WAIT1 );
			m_X = func( x0 , -x0 , r , 1 );
			z2 = m_MakeMap.GetPlayerOffset() + ATK_C_Z1 - m_MakeMap.GetBossZ();
			m_Z = func( z0 , z2 - z0 , r , 1 );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		// Uses a trigger rather than a bool, so nothing has to reset it afterwards.
		m_Anim.SetTrigger( STATE_ATTACK010 );
		float curTime = 0;
		time1 = ATK_C_WAIT2;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			m_X = 0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_C_Z1 - m_MakeMap.GetBossZ();
			m_Z = z2;
			CheckAtkC( ref curTime , Time.deltaTime );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		
		if ( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D( false );
		m_ActionRunning = false;
	}

	Vector3[] bulletPos = new Vector3[] {
		new Vector3( 0 , 6 , 0 ) ,
	};

	Vector3[] bulletPosB = new Vector3[] {
		new Vector3( 0 , 0 , 0 ) ,
		new Vector3( -2 , 0 , 0 ) ,
		new Vector3( 2 , 0 , 0 ) ,
	};

	/// <summary>
	/// One row per fireball. Index 0 is added to m_X and index 1 is the height. Index 3 is the fire
	/// time in seconds after shooting begins, and rows are in rising time order. Indices 2, 4 and 5
	/// are passed on to EntryDirect.
	/// </summary>
	float[][] bulletER = new float[][] {
		new float[] { -0.8f , 8.5f , 90 , 0.1f , 1.5f , 1.5f } ,
		new float[] { -0.4f , 8.2f , 60 , 0.2f , 1.2f , 1.0f } ,
		new float[] { 0.0f , 7.9f , 9 , 0.3f , 1.0f , 0.0f } ,
		new float[] { 0.4f , 7.6f , -60 , 0.4f , 1.5f , 1.5f } ,
		new float[] { 0.8f , 7.3f , -90 , 0.5f , 2.0f , 2.0f } ,
	};
	
	/// <summary>
	/// Mirror of bulletER with the X offsets and the third values negated.
	/// </summary>
	float[][] bulletEL = new float[][] {
		new float[] { 0.8f , 8.5f , -90 , 0.1f , 1.5f , 1.5f } ,
		new float[] { 0.4f , 8.2f , -60 , 0.2f , 1.2f , 1.0f } ,
		new float[] { 0.0f , 7.9f , -9 , 0.3f , 1.0f , 0.0f } ,
		new float[] { -0.4f , 7.6f , 60 , 0.4f , 1.5f , 1.5f } ,
		new float[] { -0.8f , 7.3f , 90 , 0.5f , 2.0f , 2.0f } ,
	};

	public float ATK_RS_AIMON_TIME = 3;
	float ATK_G_AIMOFF_TIME = 0.0f;
	float ATK_G_AIMON_TIME = 0.5f;
	float ATK_B_AIMOFF_TIME = 0.5f;
	float ATK_B_AIMON_TIME = 0.5f;
	
	/// <summary>
	/// Only shows the attack E move guide once curTime crosses ATK_E_TUTORIAL.
	/// </summary>
	void CheckAtkE( ref float curTime , float deltaTime ) {
		float newTime = curTime + deltaTime;
		if ( curTime < ATK_E_TUTORIAL && newTime >= ATK_E_TUTORIAL  ) {
			m_MakeMap.raceView.playActionGuide( eActionGuide.MOVE , m_MakeMap.m_IsTutorial );
		}
		curTime = newTime;
	}

	/// <summary>
	/// Attack E: play a random left or right swing while gliding to ATK_E_Z1. Fire the fireball
	/// rows at their times, move to ATK_E_Z2 over ATK_E_WAIT2, then idle for another ATK_E_WAIT2.
	/// </summary>
	protected override System.Collections.IEnumerator ActionTypeAtkE() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_E;
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		
		SetNotCollision2D( true );
		
		// The integer overload excludes its upper bound, so rr is 0 or 1.
		int rr = UnityEngine.Random.Range( 0 , 2 );
		m_Anim.SetBool( rr == 0 ? STATE_ATTACK005R : STATE_ATTACK005L , true );
		
		float curTime = 0;
		float time1 = ATK_E_WAIT1;
		float z0 = m_Z;
		float z2 = m_Z;
		float x0 = m_X;
		cChaseInterpolate.Function func = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float r = Mathf.Clamp01( ( ATK_E_WAIT1 - time1 ) / ATK_E_WAIT1 );
			m_X = func( x0 , -x0 , r , 1 );
			z2 = m_MakeMap.GetPlayerOffset() + ATK_E_Z1 - m_MakeMap.GetBossZ();
			m_Z = func( z0 , z2 - z0 , r , 1 );

			CheckAtkE( ref curTime , Time.deltaTime );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}

		//	撃つ
		float t1 = 0.0f;
		bool lastDone = false;
		while ( ! lastDone ) {
			float t0 = t1;
			t1 += Time.deltaTime;
			
			// rr 0 plays the right swing with bulletEL; rr 1 plays the left swing with bulletER.
			float[][] bulletE = (rr != 0) ? bulletER : bulletEL;
			for ( int i = 0 ; i < bulletE.Length ; i ++ ) {
				float[] tbl = bulletE[i];
				// A row fires when its time lies within this frame's span from t0 to t1. With t0
				// 0.18 and t1 0.21, the 0.2 row fires.
				if ( tbl[3] < t0 || tbl[3] > t1 ) { continue; }
				cChaseBullet0157 enemy = new cChaseBullet0157( m_MakeMap.gameObject );
				if ( enemy != null ) {
					GameObject obj = enemy.EntryDirect(
						m_MakeMap.gameObject.transform ,
						m_X + tbl[0] , tbl[1] , (m_Z + m_MakeMap.GetBossZ()) , tbl[2] , tbl[4] , tbl[5]
						);
					if ( obj == null ) {
						enemy = null;
					} else {
						PlayAudio( SE_FIREBALL , obj );
						m_MakeMap.AddBullets( enemy );
					}
				}
				
				// Set only when the final row fires, so shooting ends on the frame the last
				// fireball spawns.
				if ( i == ( bulletE.Length - 1 ) ) {
					lastDone = true;
				}
			}
			m_X = 0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_E_Z1 - m_MakeMap.GetBossZ();
			m_Z = z2;

			CheckAtkE( ref curTime , Time.deltaTime );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}

		// z0 is taken after shooting, so the lerp runs from where the boss stood while firing.
		z0 = m_Z;
		time1 = ATK_E_WAIT2;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float r = Mathf.Clamp01( ( ATK_E_WAIT2 - time1 ) / ATK_E_WAIT2 );

			m_X = 0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_E_Z2 - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp( z0 , z2 , r );

			CheckAtkE( ref curTime , Time.deltaTime );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		time1 = ATK_E_WAIT2;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		if ( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D( false );
		m_ActionRunning = false;
	}
	
	/// <summary>
	/// Laser instances shared by attack G and near attack A; ActionTypeAtkGEnd and ActionTypeNAtkA
	/// destroy them.
	/// </summary>
	GameObject m_FireLaser_00 = null;
	GameObject m_FireLaser_01 = null;
	
	/// <summary>
	/// Attack G events on the crossing rule. Laser 00 is parented to the boss, while laser 01 is
	/// parented to the control object and carries the hit info, so it sweeps with the spin.
	/// </summary>
	void CheckAtkG( ref float curTime , float deltaTime ) {
		float newTime = curTime + deltaTime;
		if ( curTime < ATK_G_TUTORIAL && newTime >= ATK_G_TUTORIAL  ) {
			m_MakeMap.raceView.playActionGuide( eActionGuide.SLIDE , m_MakeMap.m_IsTutorial );
		}
		if ( curTime < ATK_G_EF1_TIME && newTime >= ATK_G_EF1_TIME ) {
			m_FireLaser_00 = Instantiate( m_FireLaser_00Org , gameObject.transform.position , gameObject.transform.rotation ) as GameObject;
			m_FireLaser_00.transform.parent = gameObject.transform;
		}
		if ( curTime < ATK_G_EF2_TIME && newTime >= ATK_G_EF2_TIME ) {
			m_FireLaser_01 = Instantiate( m_FireLaser_01Org , m_ControlObject.transform.position , m_ControlObject.transform.rotation ) as GameObject;
			m_FireLaser_01.transform.parent = m_ControlObject.transform;
			cChaseAttackInfo atk = m_FireLaser_01.AddComponent<cChaseAttackInfo>();
			atk.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_G;
			atk.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_G );
		}
		curTime = newTime;
	}
	
	/// <summary>
	/// Ends attack G after one frame: removes both lasers, does the usual completion bookkeeping
	/// and fades the aim back in. Used both at normal end and on death.
	/// </summary>
	System.Collections.IEnumerator ActionTypeAtkGEnd() {
		yield return 0;
		if ( m_FireLaser_00 != null ) {
			Destroy( m_FireLaser_00 );
			m_FireLaser_00 = null;
		}
		if ( m_FireLaser_01 != null ) {
			Destroy( m_FireLaser_01 );
			m_FireLaser_01 = null;
		}
		if ( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D( false );
		m_ActionRunning = false;
		
		StartCoroutine( ActionAimOn( ATK_G_AIMON_TIME ) );
	}
	
	//*************************************************************
	//* 
	//*************************************************************
	private System.Collections.IEnumerator ActionMoveZAndAimReset( float zval ) {

		// Moves to zval ahead of the player while turning the control object's yaw back to 0.
		float x1 = m_X;
		float z1 = m_Z;
		float z2 = m_MakeMap.GetPlayerOffset() + zval - m_MakeMap.GetBossZ();
		
		// Duration grows with distance but is at least 0.5 s; a 40-unit move takes 0.8 s and a
		// 10-unit move gives 0.2, so 0.5 is used.
		float maxTime = Mathf.Max( Mathf.Abs( z2 - z1 ) * 0.02f , 0.5f );
		float time1 = maxTime;
		cChaseInterpolate.Function func = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );

		//	エイム反転
		m_AimRate = -0.1f;

		m_LastYDeg = 0;
		// Euler angles come back as 0..360; mapping to -180..180 makes the turn take the short
		// way, so 300 becomes -60 and the yaw rises by 60 / time1 degrees per second.
		Vector3 aimAng = m_ControlObject.transform.transform.localRotation.eulerAngles;
		if ( aimAng.y > 180 ) {
			aimAng.y -= 360;
		}
		if ( aimAng.y < -180 ) {
			aimAng.y += 360;
		}

		float angAdd = -aimAng.y / time1;
		while ( time1 > 0 ) {
			aimAng.y += angAdd * Time.deltaTime;
			m_ControlObject.transform.transform.localEulerAngles = aimAng;

			//	ボスが処理中なら待つ
			cChaseEnemy boss = m_MakeMap.GetBoss();
			if ( boss != null ) {
				// While the map's boss is in its wall attack, this waits without counting time
				// down, so the move resumes afterwards.
				while ( boss.m_Type == cChaseEnemy.eAIType.AI_WALL_ATTACK ) {
					yield return 0;
				}
			}

			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01( ( maxTime - time1 ) / maxTime );
			m_X = x1;
			z2 = m_MakeMap.GetPlayerOffset() + zval - m_MakeMap.GetBossZ();
			m_Z = func( z1 , z2 - z1 , rate , 1 );
			ResetCollision2D();

			yield return 0;
		}

		// Snaps to exactly 0 to remove any overshoot left by the last frame step.
		aimAng.y = 0;
		m_ControlObject.transform.transform.localEulerAngles = aimAng;

		if ( maxTime <= 0 ) {
			yield return 0;
		}
	}

	/// <summary>
	/// Attack G: move to ATK_G_Z1 and reset the aim, then spin the control object in three phases.
	/// First turn 90 degrees at ATK_G_ROT1, then make an accelerating 720-degree sweep, then turn
	/// back to the start at ATK_G_ROT2.
	/// </summary>
	protected override System.Collections.IEnumerator ActionTypeAtkG() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_G;
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		
		SetNotCollision2D( true );
		
		yield return StartCoroutine( ActionMoveZAndAimReset( ATK_G_Z1 ) );
		
		m_Anim.SetBool( STATE_ATTACK009,true );
		float curTime = 0;
		float time1 = ATK_G_WAIT1;
		
		Vector3 euAng = m_ControlObject.transform.transform.localRotation.eulerAngles;
		// The yaw applied is 360 - angY, so angY 360 means a yaw of 0 and lowering angY to 270
		// turns the yaw to 90; at ATK_G_ROT1 degrees per second that takes 90 / ATK_G_ROT1
		// seconds.
		float angY = euAng.y + 360;
		float addAng = 0.0f;
		while ( angY > 270 ) {
			time1 -= Time.deltaTime;
			angY -= ATK_G_ROT1 * Time.deltaTime;
			if ( angY < 270 ) {
				angY = 270;
			}
			m_ControlObject.transform.transform.localEulerAngles = new Vector3( euAng.x , 360 - angY , euAng.z );

			CheckAtkG( ref curTime , Time.deltaTime );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				StartCoroutine( ActionTypeAtkGEnd() );
				yield break;
			}
		}
		
		float angSum = 0.0f;
		while ( angSum < 720 ) {
			time1 -= Time.deltaTime;
			// Angular speed grows by ATK_G_ROT_SCALE1 degrees per second each second. With 60 the
			// angle is 30·t², so 720 degrees is reached after about 4.9 s.
			addAng += Time.deltaTime * ATK_G_ROT_SCALE1;
			float deltaAng = addAng * Time.deltaTime;
			angSum += deltaAng;
			angY += deltaAng;
			// Keeps angY within 0..360 while angSum counts the total sweep.
			if ( angY >= 360 ) {
				angY -= 360;
			}
			m_ControlObject.transform.transform.localEulerAngles = new Vector3( euAng.x , 360 - angY , euAng.z );

			CheckAtkG( ref curTime , Time.deltaTime );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				StartCoroutine( ActionTypeAtkGEnd() );
				yield break;
			}
		}
		m_Anim.SetBool( STATE_ATTACK009,false );
		// The 720-degree sweep returns angY to about 270, so this phase turns the yaw from about
		// 90 back to 0.
		while ( angY < 360 ) {
			time1 -= Time.deltaTime;
			angY += ATK_G_ROT2 * Time.deltaTime;
			if ( angY > 360 ) {
				angY = 360;
			}
			m_ControlObject.transform.transform.localEulerAngles = new Vector3( euAng.x , 360 - angY , euAng.z );

			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				StartCoroutine( ActionTypeAtkGEnd() );
				yield break;
			}
		}

		// Yielded here, so the attack ends only after the lasers are gone.
		yield return StartCoroutine( ActionTypeAtkGEnd() );
	}
	
	
	
	

	/// <summary>
	/// Near attack A events on the crossing rule: the laser effect on the control object, then a
	/// fire-wall bullet at the boss position. The wall gets the hit info on its own object and
	/// carries the looping sound.
	/// </summary>
	void CheckAtkNA( ref float curTime , float deltaTime ) {
		float newTime = curTime + deltaTime;
		if ( curTime < ATK_NA_TUTORIAL && newTime >= ATK_NA_TUTORIAL  ) {
			m_MakeMap.raceView.playActionGuide( eActionGuide.JUMP , m_MakeMap.m_IsTutorial );
		}
		if ( curTime < ATK_NA_EF1_TIME && newTime >= ATK_NA_EF1_TIME ) {
			m_FireLaser_00 = Instantiate( m_FireLaser_00Org , m_ControlObject.transform.position , m_ControlObject.transform.rotation ) as GameObject;
			m_FireLaser_00.transform.parent = m_ControlObject.transform;
		}
		if ( curTime < ATK_NA_EF2_TIME && newTime >= ATK_NA_EF2_TIME ) {
			cChaseBullet0155 enemy = new cChaseBullet0155( m_MakeMap.gameObject );
			if ( enemy != null ) {
				GameObject obj = enemy.EntryDirect(
					m_MakeMap.gameObject.transform ,
					(m_X) , 0 , (m_Z + m_MakeMap.GetBossZ())
					);
				if ( obj == null ) {
					enemy = null;
				} else {
					cChaseAttackInfo atk = obj.AddComponent<cChaseAttackInfo>();
					atk.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
					atk.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA );
					m_MakeMap.AddBullets( enemy );

					PlayAudio( SE_FIREWALL_LOOP , obj );
				}
			}
		}
		curTime = newTime;
	}
	
	//*************************************************************
	//* 近距離Ａ遠距離攻撃
	//*************************************************************
	protected override System.Collections.IEnumerator ActionTypeNAtkA() {
		// Near attack A: move to ATK_NA_POS_Z1 through ActionMoveZ0, play attack008 while holding
		// X for ATK_NA_WAIT1, remove the laser, then hold for ATK_NA_WAIT2. curTime runs across
		// both holds.
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		
		SetNotCollision2D( true );
		
		yield return StartCoroutine( ActionMoveZ0( ATK_NA_POS_Z1 , 1.0f ) );
		
		m_Anim.SetBool( STATE_ATTACK008 , true );
		// One frame passes after setting the bool before the timed hold starts.
		yield return 0;

		float curTime = 0.0f;
		float time1 = ATK_NA_WAIT1;
		float x0 = m_X;
		float z0 = m_Z;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			//	偏光攻撃
			m_X = x0;
			// Z is recomputed each frame, so the boss keeps its distance from the moving player
			// offset.
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z1 - m_MakeMap.GetBossZ();
			ResetCollision2D();

			CheckAtkNA( ref curTime , Time.deltaTime );

			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		//	偏光終了
		m_Anim.SetBool( STATE_ATTACK008 , false );
		
		// Removed after the first hold; the fire wall bullet is not touched here.
		if ( m_FireLaser_00 != null ) {
			Destroy( m_FireLaser_00 );
			m_FireLaser_00 = null;
		}
		
		time1 = ATK_NA_WAIT2;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			m_X = x0;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z1 - m_MakeMap.GetBossZ();
			ResetCollision2D();

			CheckAtkNA( ref curTime , Time.deltaTime );

			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		if ( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D( false );
		m_ActionRunning = false;
	}


	//*************************************************************
	//* 近距離Ｂ攻撃
	//*************************************************************
	void CheckAtkNB( ref float curTime , float deltaTime ) {
		float newTime = curTime + deltaTime;
		if ( curTime < ATK_NB_TUTORIAL && newTime >= ATK_NB_TUTORIAL ) {
			m_MakeMap.raceView.playActionGuide( eActionGuide.SLIDE , m_MakeMap.m_IsTutorial );
		}
		
		if ( curTime < ATK_NB_EF_TIME1 && newTime >= ATK_NB_EF_TIME1 ) {
			m_NearRollingAttackObj = Instantiate( m_NearRollingAttack_00Org , m_ControlObject.transform.position , m_ControlObject.transform.rotation ) as GameObject;
			m_NearRollingAttackObj.transform.parent = m_ControlObject.transform;
			m_NearRollingAttackObj.transform.localScale = Vector3.one * ATK_NB_EF_SCALE;
			cChaseAttackInfo atk = m_NearRollingAttackObj.AddComponent<cChaseAttackInfo>();
			atk.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
			atk.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB );
		}
		curTime = newTime;
	}

	GameObject m_NearRollingAttackObj = null;
	
	/// <summary>
	/// Removes the rolling attack object one frame later.
	/// </summary>
	System.Collections.IEnumerator ActionTypeNAtkBEnd() {
		yield return 0;
		if ( m_NearRollingAttackObj != null ) {
			Destroy( m_NearRollingAttackObj );
			m_NearRollingAttackObj = null;
		}
	}
	
	/// <summary>
	/// Near attack B: glide to X 0 and ATK_NB_POS_Z1 while the camera aim fades out. Play attack007
	/// and hold, charge to ATK_NB_POS_Z2 with the rolling attack, remove it, then return to
	/// ATK_NB_POS_Z3 and fade the camera aim back in.
	/// </summary>
	protected override System.Collections.IEnumerator ActionTypeNAtkB() {
		// The aim fade starts before the wait, so it runs while ActionWaitZ holds the boss.
		StartCoroutine( ActionAimOff( ATK_B_AIMOFF_TIME ) );
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		
		SetNotCollision2D( true );
		
		float time1 = ATK_NB_WAIT1;
		float z0 = m_Z;
		float z2 = m_Z;
		float x0 = m_X;
		float x2 = m_X;
		cChaseInterpolate.Function func = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float r = Mathf.Clamp01( ( ATK_NB_WAIT1 - time1 ) / ATK_NB_WAIT1 );
			m_X = func( x0 , -x0 , r , 1 );
			z2 = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z1 - m_MakeMap.GetBossZ();
			m_Z = func( z0 , z2 - z0 , r , 1 );

			// Camera boss aim falls from 1 to 0 as the glide progresses.
			m_MakeMap.ChaseCamera.SetBossAim( 1-r );
			
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}

		float curTime = 0;
		m_Anim.SetBool( STATE_ATTACK007,true );
		
		time1 = ATK_NB_WAIT2;
		x0 = m_X;
		z0 = m_Z;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			m_X = x0;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z1 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				StartCoroutine( ActionTypeNAtkBEnd() );
				yield break;
			}
		}

		x0 = m_X;
		z0 = m_Z;
		time1 = ATK_NB_WAIT3;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float r = Mathf.Clamp01( ( ATK_NB_WAIT3 - time1 ) / ATK_NB_WAIT3 );
			
			// CheckAtkNB runs only during the charge, so its times count from the charge start;
			// with ATK_NB_EF_TIME1 1 the rolling object appears one second in.
			CheckAtkNB( ref curTime , Time.deltaTime );
			
			m_X = x0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z2 - m_MakeMap.GetBossZ();
			// The default ATK_NB_POS_Z2 of -20 puts the charge target on the negative side of the
			// player offset.
			m_Z = func( z0 , z2 - z0 , r , 1 );
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				StartCoroutine( ActionTypeNAtkBEnd() );
				yield break;
			}
		}
		// The rolling object is removed one frame after the charge, whether or not it spawned.
		StartCoroutine( ActionTypeNAtkBEnd() );
		
		m_Anim.SetBool( STATE_ATTACK007,false );
		
		x0 = m_X;
		z0 = m_Z;
		time1 = ATK_NB_WAIT4;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			m_X = x0;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z2 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		x0 = m_X;
		z0 = m_Z;
		time1 = ATK_NB_WAIT5;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float r = Mathf.Clamp01( ( ATK_NB_WAIT5 - time1 ) / ATK_NB_WAIT5 );
			
			m_X = x0;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z3 - m_MakeMap.GetBossZ();
			m_Z = func( z0 , z2 - z0 , r , 1 );
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		x0 = m_X;
		time1 = ATK_NB_WAIT6;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float r = Mathf.Clamp01( ( ATK_NB_WAIT6 - time1 ) / ATK_NB_WAIT6 );
			
			m_X = x0;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z3 - m_MakeMap.GetBossZ();
			// Camera boss aim rises from 0 back to 1 over the final hold.
			m_MakeMap.ChaseCamera.SetBossAim( r );
			ResetCollision2D();
			//	デスチェック
			yield return StartCoroutine( ActionDeadCheck() );
			if ( m_NextAction == eAction.ACTION_DEAD ) {
				yield break;
			}
		}
		
		if ( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D( false );
		m_ActionRunning = false;
		
		StartCoroutine( ActionAimOn( ATK_B_AIMON_TIME ) );
	}

	//*************************************************************
	//* 
	//*************************************************************
	protected override System.Collections.IEnumerator ActionTypeDead() {
		// Death: hold at m_LastZ and spawn the fade effect. Reverse and start every enemy fade
		// component and stop the effect fades, then wait 10 s before releasing the action.
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		MoveZ( m_LastZ , 0.5f );
		yield return 0;
		//	演出エフェクト
		if ( m_FadeInM_00Org != null && m_ControlObject != null ) {
			GameObject efObj = Instantiate( m_FadeInM_00Org , m_ControlObject.transform.position , m_ControlObject.transform.rotation ) as GameObject;
			efObj.transform.parent = m_ControlObject.transform;
		}
		//	フェードイン
		{
			Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach ( Eff_EnemyFade2 ef in efs ) {
				// All reverse flags are set before any fade is started.
				ef.reverse = true;
			}
				foreach ( Eff_EnemyFade2 ef in efs ) {
					ef.m_DoStart = true;
				}
				
				Eff_EnemyEffFade[] fades = m_ControlObject.GetComponentsInChildren<Eff_EnemyEffFade>();
				foreach ( Eff_EnemyEffFade fade in fades ) {
					fade.m_EffStop = true;
				}
				
				float time1 = 10.0f;
				while ( time1 > 0 ) {
					time1 -= Time.deltaTime;
					MoveZ( m_LastZ , 0.5f );
					yield return 0;
				}
		}
		
		// After a death m_NextAction is normally ACTION_DEAD and equals m_Action, so it switches
		// to a random action after the 10 s.
		if ( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	//*************************************************************
	//* 
	//*************************************************************
	public override void Update() {
		// Base update runs first; aiming waits until m_AimWait has counted down, about 0.5 s with
		// the default AIM_WAIT.
		base.Update();

		if ( m_AimWait > 0 ) {
			m_AimWait -= Time.deltaTime;
			return;
		}

		aimForCloudDirection();
	}
	
	void aimForCloudDirection() {
		float ROTATE_SPEED = 15.0f;
		
		// m_AimBaseRate at 0 or enemy HP at 0 snaps the yaw straight back to 0.
		if ( m_AimBaseRate == 0 || Rebirth1.GM.cBattleParam.instance.enemy.hp == 0 ) {
			//	エイムしない
			m_LastYDeg = 0;
			m_ControlObject.transform.localRotation = Quaternion.Euler( 0 , 0 , 0 );
			return;
		}
		// A non-positive rate leaves the rotation as it is, for the fade coroutines to set.
		if ( m_AimRate <= 0.0f ) {
			//	エイムしない
			return;
		}
		
		//	プレーヤ方向を向く
		Vector3 playerPos = m_MakeMap.GetPlayer().transform.position;
		// Player position in the control object's parent space; the player straight along -Z gives
		// 0 degrees, and a player at local X 1, Z 0 gives -90.
		Vector3 localPos = m_ControlObject.transform.parent.InverseTransformPoint( playerPos );
		float deg = -Mathf.Atan2( localPos.x , -localPos.z ) * Mathf.Rad2Deg;
		// Unwraps the target around the last yaw so the lerp goes the short way; a last yaw of 170
		// and a target of -170 become 170 to 190.
		if ( deg > ( m_LastYDeg + 180 ) ) {
			deg -= 360;
		} else if ( deg < ( m_LastYDeg - 180 ) ) {
			deg += 360;
		}
		// Lerp factor is 15·deltaTime clamped to 1 and scaled by the rate; at 60 fps and full rate
		// the yaw closes a quarter of the gap each frame.
		deg = Mathf.Lerp( m_LastYDeg , deg , Mathf.Clamp01( ROTATE_SPEED * Time.deltaTime ) * m_AimRate  );
		// Wraps the result back into -180..180 before storing it.
		if ( deg > 180 ) {
			deg -= 360;
		} else if ( deg < -180 ) {
			deg += 360;
		}
		m_LastYDeg = deg;
		m_ControlObject.transform.localRotation = Quaternion.Euler( 0 , deg , 0 );
		
	}
	
	/// <summary>
	/// Records which aim fade coroutine is running; each fade exits when the mode changes, so
	/// starting one fade cancels the other.
	/// </summary>
	enum eBossAimFadeMode {
		NO = 0 ,
		AIM_ON ,
		AIM_OFF ,
	};
	eBossAimFadeMode m_aimFadeMode = eBossAimFadeMode.NO;
	
	/// <summary>
	/// Does nothing if aim is already paused. Otherwise it pauses Update aiming and turns the yaw
	/// linearly from m_LastYDeg to 0; a yaw of 30 over 0.5 s turns at -60 degrees per second.
	/// </summary>
	private System.Collections.IEnumerator ActionAimOff( float waitTime ) {
		if ( m_AimRate <= 0.0f ) {
			yield break;
		}
		
		m_aimFadeMode = eBossAimFadeMode.AIM_OFF;
		
		m_AimRate = -1; // カメラ視線操作を無視
		float time1 = waitTime;
		float yDeg = m_LastYDeg;
		float addYDeg = -yDeg / time1;
		while ( time1 > 0 ) {
			if ( m_aimFadeMode != eBossAimFadeMode.AIM_OFF ) {
				yield break;
			}
			time1 -= Time.deltaTime;
			yDeg += addYDeg * Time.deltaTime;
			m_ControlObject.transform.localRotation = Quaternion.Euler( 0 , yDeg , 0 );
			yield return 0;
		}
		
		// Snaps to exactly 0 and clears the mode once the fade completes.
		m_LastYDeg = 0;
		m_ControlObject.transform.localRotation = Quaternion.Euler( 0 , 0 , 0 );
		
		m_aimFadeMode = eBossAimFadeMode.NO;
	}
	
	/// <summary>
	/// Ramps m_AimRate linearly from 0 to 1 over waitTime, for example 0.5 at the halfway point,
	/// unless another fade takes over.
	/// </summary>
	private System.Collections.IEnumerator ActionAimOn( float waitTime ) {
		float time1 = waitTime;

		m_aimFadeMode = eBossAimFadeMode.AIM_ON;
		
		while ( time1 > 0 ) {
			if ( m_aimFadeMode != eBossAimFadeMode.AIM_ON ) {
				yield break;
			}
			time1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01( 1-(time1/waitTime) );
			yield return 0;
		}
		
		m_aimFadeMode = eBossAimFadeMode.NO;
	}

	/// <summary>
	/// Restart: pause aim and zero the yaw before the base restart runs. Then wait until the
	/// animator's base layer is in Run_Normal, and fade the aim back in over ATK_RS_AIMON_TIME.
	/// </summary>
	protected override	System.Collections.IEnumerator	ActionTypeRestart() {

		m_AimRate = -1;
		m_LastYDeg = 0;
		m_ControlObject.transform.localRotation = Quaternion.Euler( 0 , m_LastYDeg , 0 );

		yield return StartCoroutine( base.ActionTypeRestart() );
	
		if ( m_Anim != null ) {
			// If the animator never enters Run_Normal, this keeps waiting and the aim stays
			// paused.
			while ( ! m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run_Normal") ) {
				yield return 0;
			}
		}

		StartCoroutine( ActionAimOn( ATK_RS_AIMON_TIME ) );
	}
}
