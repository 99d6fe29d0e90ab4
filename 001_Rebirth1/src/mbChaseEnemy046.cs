/*
 * Drives one chase-stage enemy, preloading shared sound and effect prefabs once and then running
 * one of two attack scripts chosen in Start from the enemy kind. Attack 1 walks forward, closes in
 * on the player, then dashes a fixed distance along the line toward the player and retreats to a
 * set depth. Attack 2 drifts forward, casts, and fires three angled homing bullets plus one other
 * bullet from a signal point. Every frame, Update copies the 2D collision position back into m_X
 * and m_Z in map units. Each coroutine uses checkStopEnemyUpdate to stop on race closing, death or
 * falling, and uses CheckFreeze to pause while the enemy is frozen, suctioned or hit against a
 * wall.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy046 : MonoBehaviour
{
	public float	WALL_ATTACK_LIMIT = 0f;
    public float ATK01_POS_ZE;

	public cMakeMap		m_MakeMap;
	/// <summary>
	/// Set in Start from the map's lane size and the 2D collision Y scale; Update and
	/// ResetCollision2D divide or multiply by these to convert between collision-world units and
	/// map units.
	/// </summary>
	private float		m_ScaleX;
	private float		m_ScaleZ;

	/// <summary>
	/// Map-space position, refreshed in Update from the 2D collider. For example, a lane size of 2
	/// and a collider x of 3 give m_X = 1.5.
	/// </summary>
	public float		m_X;
	public float		m_Y;
	public float		m_Z;

	/// <summary>
	/// Set by CheckFreeze whenever a suction is seen, and nothing in this class clears it, so once
	/// it is set it ends every later attack loop that checks it.
	/// </summary>
	private bool m_Suctioned = false;

    public string BODY_ROOT = "en_011_002_body";
	public float	LOCKON_POS_Z = 15f;									// ロックオン位置

	/// <summary>
	/// Static, so the prefab handles below are shared by every instance, loaded by the first
	/// preload call and cleared only by unload.
	/// </summary>
	private static bool 		m_Loaded = false;							// 読み込みが完了したフラグ
	private static GameObject 	m_SeObjOrg = null;
	private static GameObject 	m_InEffect00Org = null;
	private static GameObject 	m_OutEffect00Org = null;
	private static GameObject 	m_Aria_00Org = null;
	private static GameObject 	m_ScratchAttack_00Org = null;
	private static GameObject 	m_ScratchAttack_01Org = null;	
    private static string EFFPATH     = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_002/";
    private static string SE_NAME = "en_046001";

	private GameObject 	m_SeBody = null;

	public Animator m_Anim = null;

    public cChaseEnemy046  m_Enemy = null;

	public float	HORMING_RATE		= 0.5f;
	public float	WALL_ATTACK_RADIUS	= 0.3f;								//【２Ｄコリジョン】壁に当たる半径
	/// <summary>
	/// -1, 0 or 1, chosen in ActionAttack2 from where the player sits, and multiplied into the
	/// animator Direction blend value.
	/// </summary>
	private float	m_Side		= 0f;

	public float	SIGNAL_POSY			= -0.0579829f;
	public float	ATK01_ROT_SCALE		= 4f;
	public float	ATK01_WAIT2			= 10f;
	public float	ATK01_EF1_TIME		= 0.2f;
	public float	ATK01_EF_TIME		= 0.9f;
	public float	ATK01_EF_LIFE		= 0.5f;
	public float	ATK01_MOTION_SPD	= 1.2f;
	public float	ATK01_DECELERATION	= 10f;
	public float	ATK01_WALL_LIMIT	= 2.7f;
	public float	ATK01_TIME_SCALE1	= 0.5f;
	public float	ATK01_TIME_SCALE2	= 0.5f;

	public float	ATK02_POS_Z0        = 30f;
	public float	ATK02_WAIT1			= 1f;
	public float	ATK02_WAIT2A		= 1f;
	public float	ATK02_DECELERATION	= 10f;
	public float	ATK02_DIR_WAIT1		= 0.5f;
	public float	ATK02_DIR_WAIT2		= 0.5f;
	public float	ATK02_FRONT_DEGREE  = 60f;
		
	public string 	SE_APPEAR = "se_appear";
	public string	SE_RUN_LOOP	= "se_chase_footstep_loop";
	public string	SE_MAGIC_CAST	= "se_chase_foulrangda_magic_cast";
	public string	SE_FIRE		= "se_chase_foulrangda_fire";
	public string	SE_FIRE_HIT	= "se_chase_foulrangda_fire_hit";
	public float	SE_VOLUME_WALL_HIT	= 0.3f;
	public string	SE_CRY		= "se_chase_ahriman_cry";
	public string	SE_SWORD_HIT = "se_sword_hit_02";
	private bool	m_RunSe		= false;

	public float	POS_Z_LIMIT = -10f;

	public string	SINFO_RUN = "Base Layer.Run";

	public string	STATE_DEATH		= "Death";
	public string	STATE_DAMAGE		= "Damage";
	public string STATE_ATTACK1		= "Attack001";
	public string STATE_DIRECTION		= "Direction";
	/// <summary>
	/// Guards ActionDead. checkStopEnemyUpdate can start ActionDead every frame once HP reaches
	/// zero, and this flag lets only the first run take effect.
	/// </summary>
	private bool	m_enemyDeaded = false;

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	public float ATK01_WAIT1
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	// 移動速度
	//----------------------------------------------------------------------
	public float ATK01_MOVE_SPD1
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	public float ATK01_ATTACK_Z
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	// 移動速度
	//----------------------------------------------------------------------
	public float ATK01_MOVE_SPD2
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	public float ATK01_POS_LEN
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	public float ATK02_WAIT2
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	// 移動速度
	//----------------------------------------------------------------------
	public float ATK02_MOVE_SPD2
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	public float ATK02_BULLET_SPD
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	public float ATK02_BULLET_SCALE
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	public float ATK02_WAIT3
	{
		get;
		set;
	}

	//----------------------------------------------------------------------
	//----------------------------------------------------------------------
	public float ATK02_RANGE_DEGREE
	{
		get;
		set;
	}

    private float Collision2DX
    {
        // Inverse of the mapping in ResetCollision2D: collider world x is divided by the lane
        // scale to give map x.
        get { return m_Enemy.Collision2D.transform.position.x / m_ScaleX; }
    }

    private float Collision2DZ
    {
        get { return m_Enemy.Collision2D.transform.position.y / m_ScaleZ; }
    }

    //-----------------------------------------------------//
    //-----------------------------------------------------//
    private void ResetCollision2D()
    {
        // Pushes the current map position back onto the 2D collider, scaling x by lane size and z
        // by the collision Y scale. The collider's Y axis carries map depth.
        m_Enemy.Collision2D.transform.position  = new Vector3( m_X * m_ScaleX, m_Z * m_ScaleZ, 0 );
    }

    //-----------------------------------------------------//
    //-----------------------------------------------------//
    public static void preload()
    {
        // Loading is skipped on repeat calls until unload resets m_Loaded. Start needs m_SeObjOrg
        // from here to set up the animator and audio, and the attacks need the effect prefabs.
        if ( m_Loaded == false )
        {
            m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
            
            string ENEMY_PATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
            m_InEffect00Org = cResources.Load( ENEMY_PATH + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" ) as GameObject;
            m_OutEffect00Org = cResources.Load( ENEMY_PATH + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab" ) as GameObject;
            m_Aria_00Org = cResources.Load( ENEMY_PATH + "MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab" ) as GameObject;

            
			// 突進エフェクト
			m_ScratchAttack_00Org = cResources.Load( EFFPATH + "Eff_ne011_002_Rush_00.prefab" ) as GameObject; 
			m_ScratchAttack_01Org = cResources.Load( EFFPATH + "Eff_ne011_002_ScratchAttack_01.prefab" ) as GameObject; 

            m_Loaded = true;
        }
    }

    //-----------------------------------------------------//
    //-----------------------------------------------------//
    public static void unload()
    {
        m_SeObjOrg              = null;
        m_InEffect00Org         = null;
        m_OutEffect00Org        = null;
        m_Aria_00Org            = null;
        m_ScratchAttack_00Org   = null;
        m_ScratchAttack_01Org   = null;

        m_Loaded = false;
    }

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator ActionDead()
	{
		// The first caller sets the flag, and later calls return at once, so the stop-then-kill
		// sequence runs a single time.
		if (m_enemyDeaded) {
			yield break;
		}
		m_enemyDeaded = true;
		m_Enemy.Move2D.m_UseTarget	= false;

		float	time1 = 1f;
		// Zero direction is reapplied each frame for about one second, which keeps the enemy still
		// before its state is switched to kill.
		while (time1 > 0) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection( 0f, 0f );
			yield return 0;
		}
		m_Enemy.Move2D.SetDirection( 0f, 0f );
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
		yield return 0;
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator CheckFreeze()
	{
		// Yields one frame at a time while any blocking condition holds. The final yield makes
		// every caller loop that waits on this take at least one frame per pass.
		if ( m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0 ) {
			while ( m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0 ) {
				if ( m_Enemy.SuctionCount > 0f ) {
					m_Suctioned = true;
				}
				yield return 0;
			}
		}
		yield return 0;
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator CheckWallAttack()
	{
		if ( m_Enemy.m_WallAttacked ) {
			while ( m_Enemy.m_WallAttacked ) {
				yield return 0;
			}
		}
		yield return 0;
	}

    //--------------------------------------------------------------//
    // [エフェクト]
    //--------------------------------------------------------------//
	public void FadeOutEffect()
    {
        // The fade-out effect is parented to this object, so it follows the enemy and is destroyed
        // with it.
        GameObject  eff = Instantiate(m_OutEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
        eff.transform.parent = gameObject.transform;
    }

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator ActionAttack1A()
	{
		m_Anim.SetBool(STATE_ATTACK1, false);

		// Delays are floored at 0.01 seconds, so a zero or negative tuning value still waits
		// briefly.
		yield return new WaitForSeconds( Mathf.Max( ATK01_EF1_TIME, 0.01f) );

		GameObject	scratchEffect = Instantiate(m_ScratchAttack_01Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		scratchEffect.transform.parent = m_Enemy.GetControlObject().transform;

		// This second wait is measured from the first effect. With EF_TIME 0.9 and EF1_TIME 0.2,
		// the rush effect appears 0.7 seconds after the scratch effect.
		yield return new WaitForSeconds( Mathf.Max( ATK01_EF_TIME - ATK01_EF1_TIME, 0.01f) );

		GameObject	rushEffect = Instantiate(m_ScratchAttack_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		if ( rushEffect != null ) {
			rushEffect.transform.parent = m_Enemy.GetControlObject().transform;
			// The attack info marks the rush effect as this enemy's attack-1 hit source and passes
			// on the deceleration value.
			cChaseAttackInfo	cai = rushEffect.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_046_ATTACK1;
			cai.m_SpeedDeceleration = ATK01_DECELERATION;
		}

		// The rush effect lives for ATK01_EF_LIFE seconds, or less if a suction is seen, and is
		// then destroyed.
		float	time1 = ATK01_EF_LIFE;
		while (time1 > 0) {
			time1 -= Time.deltaTime;
			yield return 0;

			if (m_Suctioned) {
				break;
			}
		}
		Destroy( rushEffect );
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator ActionAttack1()
	{
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D( true );

		if ( checkStopEnemyUpdate() ) {
			yield break;
		}

		m_Enemy.SetUniqueFadeIn( true );

		yield return 0;

		// sx and sz convert map units to world units. Depth uses a fixed 0.3, the same factor used
		// when the bullet spawn depth is derived in ActionAttack2.
		float	sx = m_MakeMap.GetLaneSize();
		float	sz = 0.3f;
		float	yDeg = 0f;

		float	time1 = ATK01_WAIT1;
		GameObject	obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;

		// Phase 1: the fade-in effect plays while the enemy moves forward at ATK01_MOVE_SPD1 for
		// ATK01_WAIT1 seconds.
		while( time1 > 0 ) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection( 0f, ATK01_MOVE_SPD1 );

			if ( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );
		}

		m_Anim.SetBool(STATE_ATTACK1, true);
		m_Anim.speed	= ATK01_MOTION_SPD;

		time1 = ATK01_WAIT2;

		// The attack distance is given in world units and converted to map depth. For example,
		// ATK01_ATTACK_Z 3 gives 10 map units, so the approach ends once the enemy is within 10 of
		// the player's Z.
		float	attackZ = ATK01_ATTACK_Z / sz;
		float	speed1	= Mathf.Abs(ATK01_MOVE_SPD1);
		// Phase 2 moves toward the player along negative Z at the same speed magnitude. It lasts
		// up to ATK01_WAIT2 seconds or until the attack distance is reached.
		m_Enemy.Move2D.SetDirection( 0f, -speed1 );

		while (time1 > 0) {
			time1 -= Time.deltaTime;

			if ( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );
			if ( m_Z < m_MakeMap.GetPlayerZ() + attackZ ) {
				break;
			}
		}

		m_Enemy.m_WallAttackLimit = 0f;

		StartCoroutine( ActionAttack1A() );
		float	dx = ( m_MakeMap.GetPlayerX() - m_X ) * sx;
		float	dz = ( m_MakeMap.GetPlayerZ() - m_Z ) * sz;
		// Heading for the dash. A player straight ahead at lower Z gives Atan2(positive, 0) = 90°,
		// so yDeg is 0 and the body turns no further. A player directly to the right gives 0° -
		// 90° = -90°.
		yDeg = Mathf.Atan2( -dz, dx ) * Mathf.Rad2Deg - 90f;
							
		GameObject	ctrlObj = m_Enemy.GetControlObject();

		Vector3 diff = new Vector3( dx, 0f, dz );
		diff.Normalize();

		float	lap = 0f;
		
		// Dash duration comes from distance and speed. POS_LEN 6, TIME_SCALE1 0.5 and MOVE_SPD2 3
		// give 1 second.
		time1 = ATK01_POS_LEN * ATK01_TIME_SCALE1 / ATK01_MOVE_SPD2;

		// The dash target lies POS_LEN world units along the normalized player direction,
		// converted back to map units by dividing by sx and sz.
		float	x2 = m_X + ( diff.x * ATK01_POS_LEN ) / sx;
		float	z2 = m_Z + ( diff.z * ATK01_POS_LEN ) / sz;

		// During the dash, freeze and suction are cancelled and the collider is moved to layer 19.
		// After the dash it returns to layer 18.
		m_Enemy.FreezeCancel	= true;
		m_Enemy.SuctionCancel	= true;
		m_Enemy.Collision2D.layer = 19;

		while(  time1 > 0 ) {
			if ( m_X < -ATK01_WALL_LIMIT || m_X > ATK01_WALL_LIMIT ) {
				break;
			}
			// Once the dash has run 0.1 seconds, it ends early if Move2D has dropped its target,
			// which is taken to mean the target was reached or movement was released.
			if ( lap > 0.1f && m_Enemy.Move2D.m_UseTarget == false ) {
				break;
			}
			lap += Time.deltaTime;
			// The turn eases in. With ROT_SCALE 4 the full yDeg is reached after 0.25 seconds.
			float	rate = Mathf.Clamp01(lap * ATK01_ROT_SCALE);
			ctrlObj.transform.localRotation = Quaternion.Euler( 0, yDeg * rate, 0 );

			time1 -= Time.deltaTime;

			m_Enemy.Move2D.SetTargetEnemy(x2 , z2 , ATK01_MOVE_SPD2, ATK01_MOVE_SPD2);

			if ( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );

			if (m_Suctioned) {
				break;
			}
		}
		m_Enemy.SetCollision2D( false );
		m_Enemy.Collision2D.layer = 18;
		// The retreat time scales with the depth gap to ATK01_POS_ZE. lap runs from 1 back down,
		// so the rotation eases back toward 0 while the enemy keeps its current lane.
		time1 = Mathf.Abs(m_Z - ATK01_POS_ZE) * ATK01_TIME_SCALE2 / ATK01_MOVE_SPD2;

		x2		= m_X;
		lap		= 1f;
		while(  time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			lap -= Time.deltaTime;
			float	rate = Mathf.Clamp01(lap * ATK01_ROT_SCALE);
			ctrlObj.transform.localRotation = Quaternion.Euler( 0, yDeg * rate, 0 );

			m_Enemy.Move2D.SetTargetEnemy(x2 , ATK01_POS_ZE , ATK01_MOVE_SPD2, ATK01_MOVE_SPD2);

			yield return StartCoroutine( CheckFreeze() );
		}

		if ( checkStopEnemyUpdate() ) {
			yield break;
		}

		// 終了
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator ActionAttack2A()
	{
		float	time1 = ATK02_DIR_WAIT1;

		while(time1 > 0) {
			time1 -= Time.deltaTime;
			// Ramps the Direction blend from 0 to m_Side across ATK02_DIR_WAIT1 seconds.
			float	rate = m_Side * Mathf.Clamp01( (ATK02_DIR_WAIT1 - time1) / ATK02_DIR_WAIT1 );

			m_Anim.SetFloat(STATE_DIRECTION, rate);

			yield return 0;
		}
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator ActionAttack2B()
	{
		float	time1 = ATK02_DIR_WAIT2;

		while(time1 > 0) {
			time1 -= Time.deltaTime;

			// Drives the Direction blend back while the shots finish, over ATK02_DIR_WAIT2
			// seconds.
			float	rate = m_Side * Mathf.Clamp01( (time1 - ATK02_DIR_WAIT2) / ATK02_DIR_WAIT2 );

			m_Anim.SetFloat(STATE_DIRECTION, rate);


			yield return 0;
		}
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator ActionAttack2()
	{
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D( true );
		if ( checkStopEnemyUpdate() ) {
			yield break;
		}

		m_Enemy.SetUniqueFadeIn( true );

		yield return 0;

		float	time1 = ATK02_WAIT1;
		{
			GameObject	obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;
		}

		while( time1 > 0 ) {
			time1 -= Time.deltaTime;

			if ( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );
		}

		time1 = ATK02_WAIT2;

		// The forward drift target is fixed at the start. For example, Z 10, MOVE_SPD2 2 and WAIT2
		// 1.5 give z2 = 13, and x stays at the current lane.
		float	z2 = m_Z + ATK02_MOVE_SPD2 * time1;
		float	x1 = m_X;
		while(  time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy(x1 , z2, 0.1f, ATK02_MOVE_SPD2 );
			yield return StartCoroutine( CheckFreeze() );
		}

		if ( checkStopEnemyUpdate() ) {
			yield break;
		}

		{
			GameObject	obj = Instantiate(m_Aria_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;
		}
		PlayAudio( SE_MAGIC_CAST );

		// The wall-attack limit is saved and zeroed while casting and firing, then restored once
		// the bullets are out.
		float	wallAttackLimit	= m_Enemy.m_WallAttackLimit;
		m_Enemy.m_WallAttackLimit	= 0f;
		float	sx = m_MakeMap.GetLaneSize();
		float	sz = 0.3f;
		float dx = ( m_MakeMap.GetPlayerX() - m_X ) * sx;
		float dz = ( m_MakeMap.GetPlayerZ() - m_Z ) * sz;

		m_Side = 0f;
		// A player behind the enemy (dz < 0) picks a side only from dx. Otherwise the angle is
		// compared with the front cone. With FRONT_DEGREE 60, angles over 150° give -1, angles
		// from 30° to 150° give 0, and angles below 30° give 1. For example, dx -1 and dz 0.1 give
		// about 174°, which is -1.
		if ( dz < 0f ) {
			m_Side = dx > 0f ? 1f : -1f;
		} else {
			float	yDeg = Mathf.Atan2( dz, dx ) * Mathf.Rad2Deg;

			if ( yDeg > ( 90f + ATK02_FRONT_DEGREE ) ) {
				m_Side = -1;
			} else if ( yDeg >= ( 90f - ATK02_FRONT_DEGREE ) ) {
				m_Side = 0;
			} else {
				m_Side = 1;
			}
		}

		if ( m_Side != 0f ) {
			StartCoroutine( ActionAttack2A() );
		}

		time1 = ATK02_WAIT2A;
		while(  time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy(x1 , z2, 0.1f, ATK02_MOVE_SPD2 );
			yield return StartCoroutine( CheckFreeze() );
		}

		if ( checkStopEnemyUpdate() ) {
			yield break;
		}

		// The muzzle is the signal object's position in the enemy's local space. Its height is
		// used as is, and its local z is divided by 0.3 to get map depth.
		Vector3	signalPos = m_Enemy.m_Signal.transform.position;
		Vector3	pos = m_Enemy.GetObject().transform.InverseTransformPoint( signalPos );
		float	y = pos.y;
		float	z3 = m_Z + pos.z / 0.3f;

		// i runs -1, 0, 1, spreading three homing bullets at -ATK02_RANGE_DEGREE, 0 and
		// +ATK02_RANGE_DEGREE. Only bullets whose EntryDirect returns an object get the fire sound
		// and are registered with the map.
		for ( int i = -1; i < 2; i ++ ) {
            cChaseBulletE0461 enemyK = new cChaseBulletE0461(m_MakeMap.gameObject);
            if (enemyK != null) {
				enemyK.HORMING_RATE		= HORMING_RATE;
				enemyK.SPEED_DECELERATION	= ATK02_DECELERATION;
				enemyK.BULLET_ANGLE		= i * ATK02_RANGE_DEGREE;
				enemyK.m_ParentObj = gameObject;
                
				GameObject	objX = enemyK.EntryDirect( m_MakeMap.gameObject.transform, m_X, y, z3, ATK02_BULLET_SPD, ATK02_BULLET_SCALE );
				if (objX == null) {
					enemyK = null;
				} else {
					PlayAudio( SE_FIRE, objX );
					m_MakeMap.AddBullets( enemyK );
				}
			}
		}

        cChaseBulletE0462 enemyA = new cChaseBulletE0462(m_MakeMap.gameObject);
        if (enemyA != null) {
            // 現在値を基にスポーン
            GameObject  objA = enemyA.EntryDirect(m_MakeMap.gameObject.transform, m_X, y, z3);
            if (objA == null) {
                enemyA   = null;
            }
            else {
                m_MakeMap.AddBullets(enemyA);
            }
        }

		if ( m_Side != 0f ) {
			StartCoroutine( ActionAttack2B() );
		}

		m_Enemy.m_WallAttackLimit	= wallAttackLimit;
		// The post-shot drift lasts one second less than ATK02_WAIT3, because a fixed one-second
		// stop follows it.
		time1 = ATK02_WAIT3 - 1f;

		z2 = m_Z + ATK02_MOVE_SPD2 * time1;
		x1 = m_X;
		while(  time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy(x1 , z2, 0.1f, ATK02_MOVE_SPD2 );
			yield return StartCoroutine( CheckFreeze() );
		}

		if ( checkStopEnemyUpdate() ) {
			yield break;
		}

		time1 = 1f;
		// Final phase: the unique fade-in is turned off and movement stops for one second before
		// the enemy is marked for removal.
		m_Enemy.SetUniqueFadeIn( false );
		m_Enemy.Move2D.m_UseTarget	= false;
		m_Enemy.Move2D.SetDirection( 0f, 0f );
		while(  time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			yield return StartCoroutine( CheckFreeze() );
		}

		if ( checkStopEnemyUpdate() ) {
			yield break;
		}

		// 終了
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private IEnumerator StartAction()
	{
		// Waits one frame before the appear sound, then 0.2 seconds before starting the run loop
		// and showing the lock-on marker.
		yield return 0; // カメラ安定

		PlayAudio( SE_APPEAR );

		yield return new WaitForSeconds( 0.2f );
		PlayAudio(SE_RUN_LOOP);

		if (m_Enemy != null) {
			m_Enemy.SetVisibleLockOn( true );
		}
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private void Start() 
	{
		// The scales must be set before any attack starts, because attack math and Update both
		// divide by them.
		if ( m_MakeMap != null ) {
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

            switch (m_Enemy.m_Kind) {
            case cChaseItem.eItemKind.ENEMY_046_01:
            {
				StartCoroutine(ActionAttack1());
            }
            break;
            case cChaseItem.eItemKind.ENEMY_046_02:
            {
				StartCoroutine(ActionAttack2());			}
			break;
            }
        }

        // サウンド作成
        if (m_SeObjOrg != null) {
            // 生成
            GameObject  se = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
            se.transform.parent = gameObject.transform;

            // The animator and the sound body are found only when the sound prefab was preloaded.
            // The sound instance is linked to the animator object's audio clip component, which
            // PlayAudio and StopAudio then use.
            m_Anim = gameObject.GetComponentInChildren<Animator>();
            if (m_Anim != null) {
                cChaseAudioClip     acf = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
                if (acf == null) {
                    acf = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
                }
                if (acf != null) {
                    acf.m_ReferAudioObj = se;
                }
                m_SeBody = m_Anim.gameObject;
            }
            
            StartCoroutine(StartAction());
        }
	}
    
	//-----------------------------------------------------//
	//-----------------------------------------------------//
    void Update () {
		if ( m_Anim != null ) {
			// m_RunSe remembers whether the footstep loop is playing. The loop starts once when
			// the Run state is entered and stops once when it is left, rather than being restarted
			// every frame.
			if ( m_Anim.GetCurrentAnimatorStateInfo(0).IsName(SINFO_RUN) ) {
				if ( m_RunSe == false ) {
					PlayAudio(SE_RUN_LOOP);
					m_RunSe	= true;
				}
			} else {
				if ( m_RunSe ) {
					StopAudio( SE_RUN_LOOP );
					m_RunSe	= false;
				}
			}
		}

		if ( m_MakeMap == null ) {
			return;
		}

        Vector3 pos = m_Enemy.Collision2D.transform.position;
        
		m_X	= pos.x / m_ScaleX;
		m_Z	= pos.y / m_ScaleZ;

		// Called here as well as in the coroutines, so death is noticed and ActionDead started
		// even between attack steps.
		checkStopEnemyUpdate();
    }

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	private bool	checkStopEnemyUpdate()
	{
		if ( m_MakeMap != null ) {
			if ( m_MakeMap.IsRaceStatClosing() ) {
				return true;
			}
		}
		if ( m_Enemy == null ) {
			return true;
		}
		// A dead or zero-HP enemy starts the death sequence and resets the animation speed from
		// the attack motion speed back to 1.
		if ( m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD ) {
			StartCoroutine( ActionDead() );
			m_Anim.speed	= 1f;
			return true;
		}
		if ( m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL ) {
			return true;
		}
		return false;
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	public void PlayAudio( string str, GameObject targetObj = null )
	{
		if( m_SeBody != null ) {
			cChaseAudioClip	adc = m_SeBody.GetComponent<cChaseAudioClip>();
			if (adc != null) {
				adc.PlayAudioTarget( str, targetObj );
			}
		}
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	public void PlayAudioSmall( string str, GameObject targetObj = null )
	{
		PlayAudio( str, targetObj );

		// After playing, every AudioSource under the target is scaled. A volume of 1.0 becomes 0.3
		// with the default SE_VOLUME_WALL_HIT.
		if ( m_SeBody == null || targetObj == null ) {
			return;
		}

		AudioSource[]	asList = targetObj.GetComponentsInChildren<AudioSource>();

		foreach( AudioSource as1 in asList ) {
			as1.volume	= as1.volume * SE_VOLUME_WALL_HIT;
		}
	}

	//-----------------------------------------------------//
	//-----------------------------------------------------//
	public void StopAudio( string str )
	{
		if( m_SeBody != null ) {
			cChaseAudioClip	adc = m_SeBody.GetComponent<cChaseAudioClip>();
			adc.StopAudio( str );
		}
	}

    //-----------------------------------------------------//
    //-----------------------------------------------------//
    private IEnumerator DamageAction()
    {
		yield return 0;
		// Stops the footsteps for the damage motion and resumes them half a second later.
		StopAudio(SE_RUN_LOOP);
		m_Anim.SetBool(STATE_DAMAGE, true);

        yield return new WaitForSeconds( 0.5f );
		PlayAudio(SE_RUN_LOOP);
    }

    //-----------------------------------------------------//
    //-----------------------------------------------------//
    public void Damage()
    {
		// While running, the enemy plays the damage trigger. In any other state, such as
		// mid-attack, it only plays the cry sound.
		if ( m_Anim.GetCurrentAnimatorStateInfo(0).IsName(SINFO_RUN) ) {
			m_Anim.SetTrigger(STATE_DAMAGE);
		} else {
			PlayAudio( SE_CRY );
		}
    }
}
