/*
 * Drives one chase-stage enemy whose routine is picked in Start from m_Enemy.m_Kind: ENEMY_084_01
 * runs the charge-and-scratch coroutine ActionAttack1, and ENEMY_084_02 runs the ice-spell
 * coroutine ActionAttack2. Both routines end by setting the AI state to AI_STATE_KILL. preload
 * must fill the static prefab fields before instances spawn, because both routines instantiate
 * from them; unload clears the fields and lets preload load again. Each routine yields every frame
 * and calls checkStopEnemyUpdate after its waits, which starts the death routine when
 * m_needActionDead is set and otherwise drops the unique fade-in. The ice bullet field is shared
 * by the cast, FalledBillizaga, the death routine and destroyAllEffect.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy084 : mbChaseEnemy {
	public string BODY_ROOT = "en_021_001_body";

	public float HORMING_RATE = 0.5f;

	public float SIGNAL_POSY = -0.0579829f;

	public string SE_APPEAR = "se_appear";

	public string SE_RUN_LOOP = "se_chase_footstep_loop";

	public string SE_MAGIC_CAST = "se_chase_foulrangda_magic_cast";

	public string SE_MAKE_ICE = "se_chase_nightmare_make_ice";

	public string SE_FALL_ICE = "se_chase_nightmare_fall_ice";

	public string SE_CRASH_ICE = "se_chase_nightmare_crash_ice";

	public string SE_DAMAGE = string.Empty;

	public string SE_CRY = "se_chase_ahriman_cry";

	public string SE_SWORD_HIT = "se_sword_hit_02";

	public string SINFO_RUN = "Base Layer.Run";

	public string STATE_DEATH = "Death";

	public string STATE_ATTACK1 = "Attack001";

	public string STATE_DIRECTION = "Direction";

	public float LOCKON_POS_Z = 15f;

	/// <summary>
	/// Multiplies elapsed time in ActionAttack1 to get a 0..1 turn rate: at 4 the body is fully
	/// turned toward the player after 0.25 s.
	/// </summary>
	public float ATK01_ROT_SCALE = 4f;

	/// <summary>
	/// Upper bound in seconds on the approach phase, which ends sooner once m_Z drops below the
	/// player's Z plus attackZ.
	/// </summary>
	public float ATK01_WAIT2 = 10f;

	public float ATK01_EF1_TIME = 0.2f;

	/// <summary>
	/// Measured from the start of ActionAttack1A, whose second wait subtracts ATK01_EF1_TIME: with
	/// 0.2 and 0.9 the waits are 0.2 s and then 0.7 s.
	/// </summary>
	public float ATK01_EF_TIME = 0.9f;

	public float ATK01_EF_LIFE = 0.5f;

	public float ATK01_MOTION_SPD = 1.2f;

	public float ATK01_DECELERATION = 10f;

	/// <summary>
	/// Lane-unit X bound: the lunge loop exits as soon as m_X leaves the range -2.7 to 2.7.
	/// </summary>
	public float ATK01_WALL_LIMIT = 2.7f;

	public float ATK01_TIME_SCALE1 = 0.5f;

	public float ATK01_TIME_SCALE2 = 0.5f;

	public float ATK02_POS_Z0 = 30f;

	public float ATK02_WAIT1 = 1f;

	public float ATK02_WAIT2A = 1f;

	public float ATK02_DIR_WAIT1 = 0.5f;

	public float ATK02_DIR_WAIT2 = 0.5f;

	public float ATK02_DECELERATION = 10f;

	/// <summary>
	/// Half-width in degrees of the front cone centred on 90: with 60, angles from 30 to 150 count
	/// as in front, and setNeckDirection leaves m_Side at 0.
	/// </summary>
	public float ATK02_FRONT_DEGREE = 60f;

	public float ATK02_BULLET_Y = 3f;

	public float SE_VOLUME_WALL_HIT = 0.3f;

	private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne021_001/";

	private static string SE_NAME = "en_084001";

	/// <summary>
	/// Only read in the shown code. ATK01_POS_ZE is the Z the enemy heads to after the lunge.
	/// </summary>
	public float ATK01_WAIT1 {get;set;}
	public float ATK01_MOVE_SPD1 {get;set;}
	public float ATK01_ATTACK_Z {get;set;}
	public float ATK01_MOVE_SPD2 {get;set;}
	public float ATK01_POS_LEN {get;set;}
	public float ATK01_POS_ZE;

	public float ATK02_WAIT2 {get;set;}
	public float ATK02_MOVE_SPD2 {get;set;}
	public float ATK02_BULLET_WAIT {get;set;}
	public float ATK02_BULLET_SPD {get;set;}
	public float ATK02_BULLET_SCALE {get;set;}
	public float ATK02_WAIT3 {get;set;}

	/// <summary>
	/// Set to -1, 0 or 1 by setNeckDirection. It scales the Direction animation blend, and 0 skips
	/// both head turns.
	/// </summary>
	private float m_Side = 0f;

	/// <summary>
	/// Makes preload load once for all instances until unload resets it.
	/// </summary>
	private static bool s_Loaded = false;

	private static GameObject s_SeObjOrg = null;
	private static GameObject s_InEffect00Org = null;
	private static GameObject s_OutEffect00Org = null;
	private static GameObject s_Aria_00Org = null;
	private static GameObject s_ScratchAttack_00Org = null;
	private static GameObject s_ScratchAttack_01Org = null;

	/// <summary>
	/// Null before the cast, after a failed EntryDirect, after FalledBillizaga and after
	/// destroyBlizzagaEffect.
	/// </summary>
	private cChaseBulletE0841 m_blizzagaBullet;

	public cChaseEnemy084 m_Enemy;

	private bool m_RunSe = false;
	private GameObject m_magicCastEffect;

	/// <summary>
	/// Z that setAtk2MoveSpd2 steers toward. It is recomputed before each advance as the current Z
	/// plus ATK02_MOVE_SPD2 times the phase length.
	/// </summary>
	private float	m_atk2MoveTargetZ;

	/// <summary>
	/// Converts the collider's world position back to lane units by dividing by the scales. Lane Z
	/// is held in world Y, as ResetCollision2D writes it.
	/// </summary>
	private float Collision2DX{
		get{ return m_Enemy.Collision2D.transform.position.x / m_ScaleX; }
	}
	private float Collision2DZ{
		get{ return m_Enemy.Collision2D.transform.position.y / m_ScaleZ; }
	}
	private void ResetCollision2D()
	{
		m_Enemy.Collision2D.transform.position = new Vector3( m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f );
	}

	// ロード(他の敵と共同)
	public static void preload()
	{
		if( !s_Loaded )
		{
			s_SeObjOrg = cResources.Load( "Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof( GameObject ) ) as GameObject;

			string path = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
			s_InEffect00Org   = cResources.Load( path + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" ) as GameObject;
			s_OutEffect00Org  = cResources.Load( path + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab" ) as GameObject;
			s_Aria_00Org      = cResources.Load( path + "MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab" ) as GameObject;
			s_ScratchAttack_00Org      = cResources.Load( EFFPATH + "Eff_ne021_001_ScratchAttack_00.prefab" ) as GameObject;
			s_ScratchAttack_01Org      = cResources.Load( EFFPATH + "Eff_ne021_001_ScratchAttack_01.prefab" ) as GameObject;
			
			s_Loaded = true;
		}
	}

	// ロード緩和(他の敵と共同)
	public static void unload()
	{
		s_SeObjOrg = null;
		s_InEffect00Org   = null;
		s_OutEffect00Org  = null;
		s_Aria_00Org      = null;
		s_ScratchAttack_00Org	  = null;
		s_ScratchAttack_01Org	  = null;
		
		s_Loaded = false;
	}

	// デストロイ(他の敵と共同)
	IEnumerator ActionDeadCoroutine()
	{
		// Returns at once if death was already handled, so repeated triggers do not run it twice.
		if( m_deadedEnemy ){ yield break; }
		
		if( m_blizzagaBullet != null ) m_blizzagaBullet.m_ParentObj = null;

		yield return StartCoroutine( actionDeadCoroutine( m_Enemy, false ) );
	}

	IEnumerator CheckFreeze()
	{
		yield return StartCoroutine( checkFreezeCoroutine( m_Enemy ) );
	}

	public void FadeOutEffect()
	{
		GameObject obj = Instantiate( s_OutEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;

		obj.transform.parent = gameObject.transform;
	}

	IEnumerator ActionAttack1A()
	{
		SetAnimationParameter( STATE_ATTACK1, false );

		// Mathf.Max keeps both waits at least 0.01 s, even if ATK01_EF_TIME is smaller than
		// ATK01_EF1_TIME.
		yield return new WaitForSeconds( Mathf.Max( ATK01_EF1_TIME, 0.01f ) );

		GameObject ef_a = Instantiate( s_ScratchAttack_01Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		ef_a.transform.parent = m_Enemy.GetControlObject().transform;

		yield return new WaitForSeconds( Mathf.Max( ATK01_EF_TIME - ATK01_EF1_TIME, 0.01f ) );

		GameObject ef_b = Instantiate( s_ScratchAttack_00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;

		if( ef_b != null ) 
		{
			ef_b.transform.parent = m_Enemy.GetControlObject().transform;
			
			// Only this second effect is tagged as the ENEMY_084_ATTACK1 hit, with its
			// deceleration.
			cChaseAttackInfo cai = ef_b.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_084_ATTACK1;
			cai.m_SpeedDeceleration = ATK01_DECELERATION;
		}

		float time = ATK01_EF_LIFE;
		
		// Counts the effect's life down per frame and stops early if the enemy is suctioned, then
		// destroys ef_b.
		while( time > 0.0f )
		{
			time -= Time.deltaTime;

			yield return null;

			if( m_Suctioned ) break;
		}

		Destroy( ef_b );
	}

	/// <summary>
	/// Passed to waitCoroutine during the first wait. It sets a straight Z direction at
	/// ATK01_MOVE_SPD1 and returns true.
	/// </summary>
	private bool setAtk1MoveSpd1()
	{
		m_Enemy.Move2D.SetDirection( 0, ATK01_MOVE_SPD1 );
		return true;
	}

	IEnumerator ActionAttack1()
	{
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		
		// 当たり判定オフ
		m_Enemy.SetCollision2D( true );
		
		if( checkStopEnemyUpdate() ){ yield break; }
		
		m_Enemy.SetUniqueFadeIn( true );
		
		yield return null;
		
		// サイズ
		float sx = m_MakeMap.GetLaneSize();
		
		// sx and sz turn lane-unit offsets into the distances used for aiming. Dividing by them
		// converts back, as attackZ and the lunge endpoint do.
		float sz = 0.3f;

		GameObject fadeIn = Instantiate( s_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;

		fadeIn.transform.parent = gameObject.transform;

		yield return StartCoroutine( waitCoroutine( ATK01_WAIT1, m_Enemy, false, setAtk1MoveSpd1 ) );

		if( checkStopEnemyUpdate() ){ yield break; }

		SetAnimationParameter( STATE_ATTACK1, true );

		m_Anim.speed = ATK01_MOTION_SPD;

		float time = ATK01_WAIT2;

		float attackZ = ATK01_ATTACK_Z / sz;

		// Abs keeps the approach moving toward lower Z whatever the sign of ATK01_MOVE_SPD1.
		float speed = Mathf.Abs( ATK01_MOVE_SPD1 );

		while( time > 0.0f )
		{
			time -= Time.deltaTime;

			m_Enemy.Move2D.SetDirection( 0, -speed );

			if( checkStopEnemyUpdate() ){ yield break; }
			
			yield return StartCoroutine( CheckFreeze() );

			if( m_Z < m_MakeMap.GetPlayerZ() + attackZ ) break;
		}

		m_Enemy.m_WallAttackLimit = 0.0f;

		// Started without yield, so the scratch effects play alongside the lunge below.
		StartCoroutine( ActionAttack1A() );
		
		float dx = ( m_MakeMap.GetPlayerX() - m_X ) * sx;
		float dz = ( m_MakeMap.GetPlayerZ() - m_Z ) * sz;
		
		// With the player straight ahead at lower Z (dx 0, dz < 0), atan2 gives 90, minus 90 is 0,
		// so there is no turn. With the player to the right at the same Z, it gives -90.
		float yDeg = Mathf.Atan2( -dz, dx ) * Mathf.Rad2Deg - 90.0f;
		
		GameObject ctrlObj = m_Enemy.GetControlObject();
		
		Vector3 diff = new Vector3( dx, 0, dz );
		
		diff.Normalize();

		float lap  = 0.0f;

		// Example: POS_LEN 10, scale 0.5 and speed 20 give a 0.25 s lunge.
		time = ATK01_POS_LEN * ATK01_TIME_SCALE1 / ATK01_MOVE_SPD2;
		
		// The lunge endpoint lies ATK01_POS_LEN along the normalized aim, converted back to lane
		// units per axis.
		float x2 = m_X + diff.x * ATK01_POS_LEN / sx;
		float z2 = m_Z + diff.z * ATK01_POS_LEN / sz;
		
		m_Enemy.FreezeCancel  = true;
		m_Enemy.SuctionCancel = true;

		// The collider's layer is 19 only for the lunge and is set back to 18 after it.
		m_Enemy.Collision2D.layer = 19;
		
		while( time > 0.0f )
		{
			if( m_X < -ATK01_WALL_LIMIT || m_X > ATK01_WALL_LIMIT ) break;
			// The 0.1 s grace gives SetTargetEnemy a frame to take effect before the loop checks
			// whether Move2D still uses a target.
			if( lap > 0.1f && !m_Enemy.Move2D.m_UseTarget ) break;
			
			lap += Time.deltaTime;
			
			float rate = Mathf.Clamp01( lap * ATK01_ROT_SCALE ); 
			
			ctrlObj.transform.localRotation = Quaternion.Euler( 0, yDeg * rate , 0 );
			
			time -= Time.deltaTime;
			
			m_Enemy.Move2D.SetTargetEnemy( x2, z2, ATK01_MOVE_SPD2 , ATK01_MOVE_SPD2 );
			
			if( checkStopEnemyUpdate() ){ yield break; }
			
			yield return StartCoroutine( CheckFreeze() );
			
			if( m_Suctioned ) break;	// 抜けた
		}

		m_Enemy.SetCollision2D( false );
		
		m_Enemy.Collision2D.layer = 18;
		
		// ↑
		// ターゲット範囲外に( 初回はめったに当たらない )

		time = Mathf.Abs( m_Z - ATK01_POS_ZE ) * ATK01_TIME_SCALE2 / ATK01_MOVE_SPD2;
		
		x2 = m_X;
		lap = 1.0f;
		
		while( time > 0.0f )
		{
			time -= Time.deltaTime;
			
			lap -= Time.deltaTime;
			
			float rate = Mathf.Clamp01( lap * ATK01_ROT_SCALE ); 
			
			ctrlObj.transform.localRotation = Quaternion.Euler( 0, yDeg * rate , 0 );
			
			m_Enemy.Move2D.SetTargetEnemy( x2, ATK01_POS_ZE, ATK01_MOVE_SPD2 , ATK01_MOVE_SPD2 );
			
			if( checkStopEnemyUpdate() ){ yield break; }
			
			yield return StartCoroutine( CheckFreeze() );
		}

		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	void createMagicCastEffect()
	{
		m_magicCastEffect = Instantiate( s_Aria_00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		// If instantiation yields null, no effect is parented and no cast sound plays.
		if( m_magicCastEffect == null ){ return; }
		
		m_magicCastEffect.transform.parent = gameObject.transform;
		
		PlayAudio( SE_MAGIC_CAST, null );
	}
	
	void destroyMagicCastEffect()
	{
		if( m_magicCastEffect == null ){ return; }
		
		Destroy( m_magicCastEffect );
		m_magicCastEffect = null;
	}

	void createBlizzagaEffect()
	{
		// Drops ice at the player's current X and Z. If entry fails, the field is cleared so later
		// code sees no bullet.
		m_blizzagaBullet = new cChaseBulletE0841( m_MakeMap.gameObject );
		if( m_blizzagaBullet == null ){ return; }
		
		m_blizzagaBullet.m_Angle = m_firstDeg;
		m_blizzagaBullet.m_ParentObj = gameObject;
		
		m_blizzagaBullet.BULLET_SPEED = ATK02_BULLET_SPD;
		m_blizzagaBullet.BULLET_SCALE = ATK02_BULLET_SCALE;
		m_blizzagaBullet.FALL_TIME = ATK02_BULLET_WAIT;

		GameObject obj = m_blizzagaBullet.EntryDirect( m_MakeMap.gameObject.transform, m_MakeMap.GetPlayerX(), ATK02_BULLET_Y, m_MakeMap.GetPlayerZ() );
		if( obj == null )
		{
			m_blizzagaBullet = null;
			return;
		}
		
		PlayAudio( SE_MAKE_ICE, obj );
		
		m_MakeMap.AddBullets( m_blizzagaBullet );
	}
	
	void destroyBlizzagaEffect()
	{
		if( m_blizzagaBullet == null ){ return; }
		m_blizzagaBullet.StopEffect();
		
		m_blizzagaBullet = null;
	}

	/// <summary>
	/// Blends Direction from 0 to m_Side over ATK02_DIR_WAIT1: with m_Side -1, 0.25 s into 0.5 s
	/// gives -0.5. ActionAttack2B runs the same blend back to 0.
	/// </summary>
	IEnumerator ActionAttack2A()
	{
		float time = ATK02_DIR_WAIT1;
		
		while( time > 0.0f )
		{
			time -= Time.deltaTime;
			
			float rate = m_Side * Mathf.Clamp01( ( ATK02_DIR_WAIT1 - time ) / ATK02_DIR_WAIT1 );
			
			SetAnimationParameter( STATE_DIRECTION, rate );
			
			yield return null;
		}
	}

	IEnumerator ActionAttack2B()
	{
		float time = ATK02_DIR_WAIT2;
		
		while( time > 0.0f )
		{
			time -= Time.deltaTime;
			
			float rate = m_Side * Mathf.Clamp01( time / ATK02_DIR_WAIT2 );
			
			SetAnimationParameter( STATE_DIRECTION, rate );
			
			yield return null;
		}
	}

	private bool setAtk2MoveSpd2()
	{
		m_Enemy.Move2D.SetTargetEnemy( m_X, m_atk2MoveTargetZ, 0.1f, ATK02_MOVE_SPD2 );
		return true;
	}
	
	/// <summary>
	/// Sets m_Side from the player's position. When the player is at lower Z, only the sign of dx
	/// counts, and dx 0 gives -1. Otherwise the angle decides: for example dx 1 and dz 1 give 45,
	/// which is in front.
	/// </summary>
	void setNeckDirection()
	{
		float sx = m_MakeMap.GetLaneSize();
		float sz = 0.3f;
		
		float dx = ( m_MakeMap.GetPlayerX() - m_X ) * sx;
		float dz = ( m_MakeMap.GetPlayerZ() - m_Z ) * sz;
		
		m_Side = 0.0f;
		
		if( dz < 0.0f )
		{
			m_Side = ( dx > 0.0f ) ? 1.0f : -1.0f; 
		}
		else
		{
			float deg = Mathf.Atan2( dz, dx ) * Mathf.Rad2Deg;
			
			if( deg > 90.0f + ATK02_FRONT_DEGREE )
			{
				m_Side = -1.0f;
			}
			else if( deg >= 90.0f - ATK02_FRONT_DEGREE )
			{
				m_Side = 0.0f;
			}
			else
			{
				m_Side = 1.0f;
			}
		}
		
		if( m_Side != 0.0f )
		{
			StartCoroutine( ActionAttack2A() );
		}
	}

	/// <summary>
	/// Sequence: fade in, wait, advance, turn the head, cast, drop ice, advance again, stop, then
	/// kill. The wall-attack limit is saved and zeroed from the turn until the ice is created, then
	/// restored.
	/// </summary>
	IEnumerator ActionAttack2()
	{
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2;
		
		// 当たり判定オフ
		m_Enemy.SetCollision2D( true );
		
		if( checkStopEnemyUpdate() ){ yield break; }
		
		m_Enemy.SetUniqueFadeIn( true );
		
		yield return null;

		GameObject fadeIn = Instantiate( s_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		
		fadeIn.transform.parent = gameObject.transform;
		
		yield return StartCoroutine( waitCoroutine( ATK02_WAIT1, m_Enemy, false ) );
		
		if( checkStopEnemyUpdate() ){ yield break; }
		
		m_atk2MoveTargetZ = m_Z + ATK02_MOVE_SPD2 * ATK02_WAIT2;

		yield return StartCoroutine( waitCoroutine( ATK02_WAIT2, m_Enemy, false, setAtk2MoveSpd2 ) );
			
		if( checkStopEnemyUpdate() ){ yield break; }

		float wallAttackLimit = m_Enemy.m_WallAttackLimit;

		m_Enemy.m_WallAttackLimit = 0.0f;
		
		setNeckDirection();

		yield return StartCoroutine( waitCoroutine( ATK02_DIR_WAIT1, m_Enemy, false, setAtk2MoveSpd2 ) );
			
		if( checkStopEnemyUpdate() ){ yield break; }

		createMagicCastEffect();

		yield return StartCoroutine( waitCoroutine( ATK02_WAIT2A, m_Enemy, false, setAtk2MoveSpd2 ) );
			
		if( checkStopEnemyUpdate() ){ yield break; }

		createBlizzagaEffect();
		
		m_Enemy.m_WallAttackLimit = wallAttackLimit;

		m_atk2MoveTargetZ = m_Z + ATK02_MOVE_SPD2 * ATK02_WAIT3;

		// ATK02_WAIT3 - 1 plus the one-second stopped wait below keeps this phase at ATK02_WAIT3
		// seconds in total.
		yield return StartCoroutine( waitCoroutine( ATK02_WAIT3 - 1.0f, m_Enemy, false, setAtk2MoveSpd2 ) );
			
		if( checkStopEnemyUpdate() ){ yield break; }
		
		m_Enemy.SetUniqueFadeIn( false );

		m_Enemy.Move2D.m_UseTarget = false;

		m_Enemy.Move2D.SetDirection( 0, 0 );

		m_Enemy.m_WallAttackLimit = 0.0f;
		
		yield return StartCoroutine( waitCoroutine( 1.0f, m_Enemy, false ) );

		if( checkStopEnemyUpdate() ){ yield break; }

		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	IEnumerator StartAction()
	{
		// Waits one frame before the appear sound, then 0.2 s before starting the footstep loop
		// and showing the lock-on.
		yield return null;
		
		PlayAudio( SE_APPEAR, null );
		
		yield return new WaitForSeconds( 0.2f );
		
		PlayAudio( SE_RUN_LOOP, null );
		
		if( m_Enemy != null )
		{
			m_Enemy.SetVisibleLockOn( true );
		}
	}

	void Start()
	{
		if( m_MakeMap != null )
		{
			// Kinds other than these two start no attack routine.
			switch( m_Enemy.m_Kind )
			{
			case cChaseItem.eItemKind.ENEMY_084_01:
				StartCoroutine( ActionAttack1() );
				break;
			case cChaseItem.eItemKind.ENEMY_084_02:
				StartCoroutine( ActionAttack2() );
				break;
			}
		}
		
		start( s_SeObjOrg );

		StartCoroutine( StartAction() );
	}

	void Update()
	{
		// m_RunSe tracks whether the loop is playing, so the sound starts and stops only when the
		// Run state is entered or left.
		if( checkCurrentAnimation( SINFO_RUN ) )
		{
			if( !m_RunSe )
			{
				PlayAudio( SE_RUN_LOOP, null );
				
				m_RunSe = true;
			}
		}
		else
		{
			if( m_RunSe )
			{
				StopAudio( SE_RUN_LOOP );
				
				m_RunSe = false;
			}
		}
		
		if( m_MakeMap == null ){ return; }
		
		update( m_Enemy );
		
		checkStopEnemyUpdate();

		// Also starts death from Update when a routine has already ended, as long as death has not
		// run yet.
		if( m_needActionDead && !m_deadedEnemy )
		{
			StartCoroutine( actionDeadCoroutine( m_Enemy, false ) );
		}
	}
	
	protected override void destroyAllEffect()
	{
		destroyBlizzagaEffect();
		destroyMagicCastEffect();
	}
	
	private bool checkStopEnemyUpdate()
	{
		if( !checkStopEnemyUpdate( m_Enemy ) ){ return false; }

		if( m_needActionDead )
		{
			// Restores normal animation speed, which ActionAttack1 may have set to
			// ATK01_MOTION_SPD, before death plays.
			m_Anim.speed = 1.0f;
			StartCoroutine( ActionDeadCoroutine() );
		}
		else
		{
			m_Enemy.SetUniqueFadeIn( false );
		}
		
		return true;
	}
	
	public void Damage()
	{
		// Plays the damage animation only while in Run. In any other state it plays just the cry
		// sound.
		if( m_Anim.GetCurrentAnimatorStateInfo( 0 ).IsName( SINFO_RUN ) )
		{
			SetAnimationParameter( STATE_DAMAGE, true );
		}
		else
		{
			PlayAudio( SE_CRY, null );
		}
	}

	/// <summary>
	/// Called once the ice has fallen. It turns the head back if it was turned and drops the
	/// reference, so destroyAllEffect no longer stops it.
	/// </summary>
	public void FalledBillizaga()
	{
		if( m_Side != 0.0f )
		{
			StartCoroutine( ActionAttack2B() );
		}
		m_blizzagaBullet = null;
	}
}
