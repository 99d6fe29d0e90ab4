/*
 * Drives one chase enemy through a scripted attack run by chaining coroutines. It drops in while
 * fading in, aims at the player for a while, winds up a charge, rushes along a fixed heading, and
 * then rises and fades out. Update turns the 2D collision object's position into logical m_X/m_Z
 * every frame, while the coroutines write m_Y and steer Move2D. Every step polls
 * checkStopEnemyUpdate, which also launches the death sequence. Freeze, suction and wall attacks
 * pause the script through CheckFreeze. preload must fill the shared prefabs before any instance
 * runs Start.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.Chase;

/// <summary>
/// Start reads m_MakeMap and m_Enemy, so both must be assigned before the first frame.
/// </summary>
public class mbChaseEnemy056 : MonoBehaviour {

	public string		SE_APPEAR = "se_appear";
	public string		SE_DASH = "se_chase_thunderbird_rush";
	public string		SE_MAGIC_CAST = "se_magic_cast";
	public string		SE_THUNDER = "se_chase_thunderbird_spark_loop";
	public string		SE_SWORD_HIT = "se_sword_hit_02";
	public string		SE_MOVE		= "se_chase_garuda_flap";
	public string		SE_DAMAGE	= "se_cry";
	public string		SE_DEAD		= "se_dead";
	public string		SE_SCREAM	= "se_scream";
	
	public string		STATE_DASH			= "Attack008";
	public string		STATE_DEATH			= "Death";
	public string		STATE_DAMAGE		= "Damage";
	public string		STATE_ESCAPE		= "Escape";
	
	/// <summary>
	/// Seconds of aimed waiting before the rush, Move2D speed during the rush, and the aimed wait
	/// passed to ActionRiseFadeOut.
	/// </summary>
	public float		ATK01_WAIT1			= 3.00f;
	public float		ATK01_ATK_SPEED		= 10.00f;
	public float		ATK01_WAIT2			= 5.00f;

	public float		WALL_ATTACK_RADIUS	= 0.3f;
	public float		WALL_ATTACK_LIMIT	= 5.00f;
	
	public float		LOCKON_POS_Z		= 15.00f;
	public float		ATK01_POS_Z0		= 50.00f;
	
	public float		ATK02_POS_Y			= 1.6f;
	
	/// <summary>
	/// Start sets m_Y to ATK_APPEAR_Y, and ActionAppear then moves it to ATK_DEFAULT_Y over
	/// ATK_APPEAR_FALL_TIME seconds (3 to 1 over 1 s with the defaults).
	/// </summary>
	public float		ATK_APPEAR_Y		= 3.00f;
	public float		ATK_APPEAR_FALL_TIME= 1.00f;

	public float		ATK_DISAPPEAR_Y		= 15.00f;
	/// <summary>
	/// Rise time minus fade time is the delay before fading starts; with 2.5 and 2.5 there is no
	/// delay at all.
	/// </summary>
	public float		ATK_DISAPPEAR_RISE_TIME = 2.50f;
	public float		ATK_DISAPPEAR_FADE_TIME = 2.50f;

	/// <summary>
	/// Full state path matched with IsName on animator layer 0; the motion time is how long the
	/// wind-up lasts after that state is entered, before the rush starts moving.
	/// </summary>
	public string		ATK01_ATK_MOTION_MECANIM_NAME = "Base Layer.Attack008_00";
	public float		ATK01_ATK_MOTION_TIME = 1.35f;
	public float		ATK02_WAIT3			= 1.50f;

	public float		ATK_DEFAULT_Y = 1.00f;
	public float		POS_Z_LIMIT = -10f;

	public cMakeMap		m_MakeMap;
	// for sound effect
	private static bool m_Loaded;
	private static GameObject 	m_SeObjOrg;
	private GameObject 			m_SeBody;
	
	// for visual effect
	private static GameObject	m_InEffect00Org;

	// for animation.
	public Animator		m_Anim;
	
	// link main object class.
	public cChaseEnemy056 m_Enemy;

	/// <summary>
	/// Per-instance effect objects, parented to this enemy and destroyed by the stop methods.
	/// </summary>
	private GameObject m_flapEffect;
	private GameObject m_dashEffect;

	private static GameObject m_Flap_00Org;
	private static GameObject m_Dash_00Org;
	
	// for logic value.
	public float	m_X;
	public float	m_Y;
	public float	m_Z;
	
	private float	m_ScaleX;
	private float	m_ScaleZ;
	
	/// <summary>
	/// Lets ActionDead run its body only once, because checkStopEnemyUpdate starts it again on
	/// every call while the enemy is dead.
	/// </summary>
	private bool	m_deadedEnemy;

	/// <summary>
	/// Lock shared by ActionMoveHeight calls, so height moves run one after another rather than at
	/// the same time.
	/// </summary>
	private bool	workingMoveHeight;
	/// <summary>
	/// Set by ActionRush when the rush ends early; ActionAttack1 then runs the rise-and-fade exit.
	/// </summary>
	private bool	m_enableFadeOut;
	
	public bool		m_DamageMotionEnable = true;


	private static string SE_NAME = "en_056001";


	/// <summary>
	/// Current yaw of the "control" child in degrees, kept within -180..180; aimForPlayerDirection
	/// writes it and calculateAttackDirection reads it.
	/// </summary>
	private float m_LastYDeg;
	
	
	
	/// <summary>
	/// Inverse of Update's mapping: logical X times lane size gives collision x, and logical Z
	/// times the collision scale gives collision y.
	/// </summary>
	private void ResetCollision2D()
	{
		m_Enemy.Collision2D.transform.position = new Vector3( m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f );
	}

	//------------------------------------------------------------------
	public static void preload()
	{
		// Loads only once; after unload clears m_Loaded, the next call loads again.
		if( m_Loaded == false )
		{
			m_SeObjOrg = cResources.Load ("Assets/ABResources/Chase/Enemy/SE/"+SE_NAME+".prefab", typeof(GameObject)) as GameObject;
			m_InEffect00Org = cResources.Load ("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
			m_Flap_00Org = cResources.Load ("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_001/Eff_ne014_001_dust_00.prefab") as GameObject;
			m_Dash_00Org = cResources.Load ("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_001/Eff_ne014_001_Rush_00.prefab") as GameObject;
			
			m_Loaded = true;
		}
	}
	
	//------------------------------------------------------------------
	public static void unload()
	{
		m_SeObjOrg = null;
		m_InEffect00Org = null;
		m_Loaded = false;
	}

	//------------------------------------------------------------------
	private bool checkStopEnemyUpdate()
	{
		// Order matters: race closing and a missing enemy stop at once; death also starts
		// ActionDead; a falling enemy stops without dying here.
		if( m_MakeMap != null && m_MakeMap.IsRaceStatClosing() ){
			return true;
		}

		if( m_Enemy == null ){
			return true;
		}
		if( m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD ){
			StartCoroutine( ActionDead() );
			return true;
		}
		if( m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL ){
			return true;
		}

		return false;
	}
	
	//------------------------------------------------------------------
	public void PlayAudio( string str, GameObject targetObj = null )
	{
		// Silent when m_SeBody was never set up, which happens when no SE prefab was loaded at
		// Start.
		if( m_SeBody != null ){
			cChaseAudioClip audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if( audioClip != null ){
				audioClip.PlayAudioTarget( str, targetObj, false );
			}
		}
	}
	
	//------------------------------------------------------------------
	public void StopAudio( string str )
	{
		if( m_SeBody != null ){
			cChaseAudioClip audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if( audioClip != null ){
				audioClip.StopAudio( str );
			}
		}
	}

	// ---------------------------------------------------------------------
	private IEnumerator ActionDead()
	{
		// Repeat starts from checkStopEnemyUpdate end here.
		if( m_deadedEnemy == true ){
			yield break;
		}
		
		stopAllEffects();
		
		m_deadedEnemy = true;
		m_Enemy.Move2D.m_UseTarget = false;

		// For one second the movement direction is zeroed every frame, then the state becomes
		// KILL.
		float time1 = 1.0f;
		while( time1 > 0.0f ){
			time1 -= Time.deltaTime;

			m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
			yield return 0;
		}

		m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
		yield return 0;
	}

	// ---------------------------------------------------------------------
	private IEnumerator CheckFreeze()
	{
		// With no wall attack, freeze or suction, only the final single-frame yield runs.
		if( m_Enemy.m_WallAttacked == true ||
			m_Enemy.FreezeCount > 0.0f ||
			m_Enemy.SuctionCount > 0.0f )
		{
			// Remembers whether a wall attack caused this pause, and the height to go back to
			// afterwards.
			bool wallAttacked = m_Enemy.m_WallAttacked;
			float mem_Y = m_Y;

			if( wallAttacked == true ){
				// Not awaited, so the drop toward -1 runs alongside the wait loop; the later
				// restore queues behind it on workingMoveHeight.
				StartCoroutine( ActionMoveHeight( -1.0f, 0.5f ) );
			}

			while( m_Enemy.m_WallAttacked == true ||
				m_Enemy.FreezeCount > 0.0f ||
				m_Enemy.SuctionCount > 0.0f )
			{
				if( checkStopEnemyUpdate() == true ){
					yield break;
				}

				// A wall attack arriving during a freeze or suction restarts the check, so the
				// drop and restore still happen; the outer call then ends.
				if( wallAttacked == false && m_Enemy.m_WallAttacked == true ){
					yield return StartCoroutine( CheckFreeze() );
					yield break;
				}

				yield return 0;
			}

			if( wallAttacked == true ){
				yield return StartCoroutine( ActionMoveHeight( mem_Y, 1.0f ) );
				if( checkStopEnemyUpdate() == true ){
					yield break;
				}
			}
		}
		// Always yields at least one frame, so loops that await CheckFreeze move forward one frame
		// per pass.
		yield return 0;
	}

	// ---------------------------------------------------------------------
	public void SetAnimationParameter( string stateName, bool value )
	{
		if( m_Anim == null ){
			return;
		}
		m_Anim.SetBool(stateName, value);
	}
	
	// ---------------------------------------------------------------------
	private void EffectStop( GameObject effect )
	{
		if( effect == null ){
			return;
		}
		
		// Only flags the fade components; the effect objects are not destroyed here.
		Eff_EnemyEffFade[] struct_effect = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach( Eff_EnemyEffFade child in struct_effect ){
			child.m_EffStop = true;
		}
	}

	// ---------------------------------------------------------------------
	private void startFlapEffect()
	{
		if( m_Flap_00Org == null ){
			Logger.error( "FlapEffect is null." );
			return;
		}
		
		// Spawned at the enemy and parented to it at half scale, so it follows the enemy until
		// stopFlapEffect destroys it.
		m_flapEffect = Instantiate( m_Flap_00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;;
		m_flapEffect.transform.parent = transform;
		m_flapEffect.transform.localScale = Vector3.one * 0.5f;
	}
	
	// ---------------------------------------------------------------------
	private void stopFlapEffect()
	{
		if( m_flapEffect == null ){
			return;
		}
		Destroy( m_flapEffect );
		m_flapEffect = null;
	}
	
	// ---------------------------------------------------------------------
	private void createDashShootOutEffect()
	{
		// Spawns a bullet at the current logical position and hands it to m_MakeMap through
		// AddBullets; nothing is registered if EntryDirect returns null.
		cChaseBulletE0561 bullet = new cChaseBulletE0561( m_MakeMap.gameObject );
		if( bullet == null ){
			return;
		}
		
		GameObject gameObject = bullet.EntryDirect( m_MakeMap.transform, m_X, m_Y, m_Z );
		if( gameObject == null ){
			bullet = null;
			return;
		}
		
		gameObject.SetActive( true );
		
		m_MakeMap.AddBullets( bullet );
	}

	// ---------------------------------------------------------------------
	private void destroyDashShootOutEffect()
	{
	}

	// ---------------------------------------------------------------------
	private void startDashEffect()
	{
		createDashShootOutEffect();

		if( m_Dash_00Org == null ){
			Logger.error( "DashEffect is null." );
			return;
		}
		
		// Placed at the control transform and turned 180 degrees about Y, then parented to the
		// enemy.
		m_dashEffect = Instantiate( m_Dash_00Org, m_Enemy.GetControlTransform().position, m_Enemy.GetControlTransform().rotation ) as GameObject;
		m_dashEffect.transform.localEulerAngles = new Vector3( 0, m_dashEffect.transform.localEulerAngles.y + 180, 0 );
		m_dashEffect.transform.parent = transform;

		// Attack info tags the dash effect with the enemy attack kind and a speed deceleration of
		// 10.
		cChaseAttackInfo info = m_dashEffect.AddComponent<cChaseAttackInfo>();
		info.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_056_ATTACK1;
		info.m_SpeedDeceleration = 10.0f;
	}

	// ---------------------------------------------------------------------
	private void stopDashEffect()
	{
		destroyDashShootOutEffect();

		if( m_dashEffect == null ){
			return;
		}
		Destroy( m_dashEffect );
		m_dashEffect = null;
	}
	
	// ---------------------------------------------------------------------
	private void stopAllEffects()
	{
		stopFlapEffect();
		stopDashEffect();
		destroyDashShootOutEffect();
	}

	// ---------------------------------------------------------------------
	private IEnumerator ActionAppear()
	{
		// Collision is turned on before the first stop check.
		m_Enemy.SetCollision2D( true );
		
		if( checkStopEnemyUpdate() == true ){
			yield break;
		}
		m_Enemy.SetUniqueFadeIn( true );
		// The one-frame yield returns control to Start, which sets m_Y to ATK_APPEAR_Y before the
		// fall below reads it.
		yield return 0;
		
		GameObject		inObj;
		// Needs preload to have filled m_InEffect00Org; the effect is raised by the current m_Y.
		inObj = (GameObject)Instantiate( m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		inObj.transform.position = new Vector3( inObj.transform.position.x, inObj.transform.position.y+m_Y, inObj.transform.position.z );
		inObj.transform.parent = gameObject.transform;
		
		// Not awaited, so ActionAttack1 goes on to its aimed wait while the enemy is still
		// falling.
		StartCoroutine ( ActionMoveHeight( ATK_DEFAULT_Y, ATK_APPEAR_FALL_TIME ) );
	}
	
	// ---------------------------------------------------------------------
	private IEnumerator ActionMoveHeight( float targetHeight, float time )
	{
		// Waits until any earlier height move has finished.
		while( workingMoveHeight == true ){
			yield return 0;
		}
		
		workingMoveHeight = true;
		// Constant rate per second; for example, from 3 to 1 over 1 s gives -2, so each frame adds
		// -2 × deltaTime, clamped so it never overshoots the target.
		float add = ( targetHeight - m_Y ) / time;
		
		float timer = time;
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			
			if( checkStopEnemyUpdate() == true ){
				yield break;
			}
			
			m_Y += (add * Time.deltaTime);
			if( add > 0 && m_Y > targetHeight ){
				m_Y = targetHeight;
			}
			
			if( add < 0 && m_Y < targetHeight ){
				m_Y = targetHeight;
			}
			yield return 0;
		}
		// Snaps exactly to the target, since the timer can run out slightly before or after it is
		// reached.
		m_Y = targetHeight;
		workingMoveHeight = false;
	}
	
	// ---------------------------------------------------------------------
	private IEnumerator ActionRiseFadeOut( float waitTime )
	{
		// Aims and handles freezes for waitTime, then turns off lock-on, collision and wall
		// attacks, plays Escape, waits out the delay, fades, and finally sets the state to KILL.
		float timer = waitTime;
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			aimForPlayerDirection();
			
			if( checkStopEnemyUpdate() == true ){
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );
			
		}
		
		m_Enemy.m_WallAttackLimit = 0;
		m_Enemy.SetVisibleLockOn( false );
		m_Enemy.SetCollision2D( false );
		SetAnimationParameter( STATE_ESCAPE, true );
		
		timer = ATK_DISAPPEAR_RISE_TIME - ATK_DISAPPEAR_FADE_TIME;
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() == true ){
				yield break;
			}
			yield return 0;
		}
		
		m_Enemy.SetFadeTime( ATK_DISAPPEAR_FADE_TIME );
		m_Enemy.SetUniqueFadeIn( false );
		
		timer = ATK_DISAPPEAR_FADE_TIME;
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() == true ){
				yield break;
			}
			yield return 0;
		}
		
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	// ---------------------------------------------------------------------
	private bool checkCurrentAnimation( string animationName )
	{
		// Reports a match when there is no animator, so ActionRush's wind-up wait cannot stall
		// waiting for a state.
		if( m_Anim == null ){
			return true;
		}
		return m_Anim.GetCurrentAnimatorStateInfo( 0 ).IsName( animationName );
	}
	
	// ---------------------------------------------------------------------
	private Vector3 calculateAttackDirection()
	{
		// Heading from yaw: 0° gives (0, 0, -1) and 90° gives (-1, 0, 0), so yaw 0 moves toward
		// decreasing Z.
		Vector3 attackDir;
		attackDir = new Vector3();
		float rote = m_LastYDeg * Mathf.Deg2Rad;
		attackDir.x = -Mathf.Sin( rote );
		attackDir.z = -Mathf.Cos( rote );

		return(attackDir);
	}
	
	// ---------------------------------------------------------------------
	private IEnumerator ActionWait( float waitTime, bool aimmingEnable )
	{
		float timer = waitTime;
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			
			if( aimmingEnable == true ){
				aimForPlayerDirection();
			}

			// The freeze check comes before the stop check, so a pause finishes before the wait
			// can end.
			yield return StartCoroutine( CheckFreeze() );

			if( checkStopEnemyUpdate() == true ){
				yield break;
			}
		}
	}

	// ---------------------------------------------------------------------
	private IEnumerator ActionRush()
	{
		// Damage motion and collision stay off for the whole rush unless it ends by leaving the
		// road or by a wall attack.
		m_DamageMotionEnable = false;
		SetAnimationParameter( STATE_DASH, true );
		startFlapEffect();
		m_Enemy.SetCollision2D( false );
		
		// Keeps aiming until the animator enters the attack state; a hit during this time cancels
		// the rush and flags the fade-out.
		while( checkCurrentAnimation( ATK01_ATK_MOTION_MECANIM_NAME ) == false ){
			aimForPlayerDirection();

			if( checkStopEnemyUpdate() == true ){
				yield break;
			}

			if( m_Enemy.m_WallAttacked == true ||
				m_Enemy.FreezeCount > 0.0f ||
				m_Enemy.SuctionCount > 0.0f )
			{
				SetAnimationParameter( STATE_DAMAGE, true );
				SetAnimationParameter( STATE_DASH, false );
				yield return StartCoroutine( CheckFreeze() );
				m_enableFadeOut = true;
				yield break;
			}

			yield return 0;
		}
		
		float timer = ATK01_ATK_MOTION_TIME;
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			
			if( checkStopEnemyUpdate() == true ){
				yield break;
			}
			
			if( m_Enemy.m_WallAttacked == true ||
				m_Enemy.FreezeCount > 0.0f ||
				m_Enemy.SuctionCount > 0.0f )
			{
				SetAnimationParameter( STATE_DASH, false );
				SetAnimationParameter( STATE_DAMAGE, true );
				yield return StartCoroutine( CheckFreeze() );
				m_enableFadeOut = true;
				yield break;
			}
			
			yield return 0;
		}

		// The heading is fixed from the last yaw here; the enemy stops aiming during the rush
		// itself.
		Vector3 attackDir = calculateAttackDirection();
		stopFlapEffect();
		startDashEffect();
		
		PlayAudio( SE_DASH );
		
		// Half-width of the road in logical X units.
		float RANGE_ROAD_WIDTH = 2.49f;
		// Direction and speed are set again every frame until logical Z reaches 12 or below.
		while( m_Z > 12.0f ){
			m_Enemy.Move2D.SetDirection( attackDir.x, attackDir.z );
			m_Enemy.Move2D.SetSpeed( ATK01_ATK_SPEED );
			
			if( checkStopEnemyUpdate() == true ){
				StopAudio( SE_DASH );
				yield break;
			}
			
			// Only the side the rush is heading toward is checked; for example, x direction 0.5
			// with m_X at 2.6 ends the rush and flags the fade-out.
			if( (attackDir.x > 0.0f && m_X > RANGE_ROAD_WIDTH) ||
				(attackDir.x < 0.0f && m_X < -RANGE_ROAD_WIDTH) )
			{
				stopDashEffect();
				m_Enemy.SetCollision2D( true );
				m_DamageMotionEnable = true;
				SetAnimationParameter( STATE_DASH, false );
				m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
				StopAudio( SE_DASH );
				m_enableFadeOut = true;
				yield break;
			}
			
			// After CheckFreeze returns, the next pass sets direction and speed again, so the rush
			// goes on without the dash effect.
			if( m_Enemy.m_WallAttacked == true ){
				stopDashEffect();
				SetAnimationParameter( STATE_DASH, false );
				SetAnimationParameter( STATE_DAMAGE, true );
				m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
				m_DamageMotionEnable = true;
			}
			
			yield return StartCoroutine( CheckFreeze() );
		}
		stopDashEffect();
	}

	// ---------------------------------------------------------------------
	private IEnumerator ActionAttack1()
	{
		// Appear, aimed wait, rush, then an optional rise-and-fade; each step ends the run early
		// if checkStopEnemyUpdate reports a stop.
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;

		yield return StartCoroutine( ActionAppear() );

		if( checkStopEnemyUpdate() == true ){
			yield break;
		}

		yield return StartCoroutine( ActionWait( ATK01_WAIT1, true ) );
		if( checkStopEnemyUpdate() == true ){
			yield break;
		}
		
		yield return StartCoroutine( ActionRush() );
		if( checkStopEnemyUpdate() == true ){
			yield break;
		}
		
		if( m_enableFadeOut == true ){
			yield return StartCoroutine( ActionRiseFadeOut( ATK01_WAIT2 ) );
			if( checkStopEnemyUpdate() == true ){
				yield break;
			}
		}
		
		// Reached when the rush ends normally by passing Z 12, or after the fade-out.
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	// ---------------------------------------------------------------------
	private void aimForPlayerDirection()
	{
		// The Lerp factor is clamp(speed × deltaTime); at 60 fps with speed 15 that is 0.25, a
		// quarter of the remaining angle each frame.
		float rotationSpeed = 1.0f;
		if( m_Enemy.m_Kind == cChaseItem.eItemKind.ENEMY_056_01 ){
			rotationSpeed = 15.0f;
		}

		Vector3 targetPosition = m_MakeMap.GetPlayer().transform.position;
		// The player's position in this object's local space; a player straight toward -Z gives
		// angle 0, and one at +X gives -90.
		Vector3 relative = transform.InverseTransformPoint(targetPosition);
		float angle = -Mathf.Atan2( relative.x, -relative.z ) * Mathf.Rad2Deg;
		// Moves the target to within 180° of the last yaw so Lerp turns the short way; for
		// example, last 170 and target -170 becomes 190.
		if( angle > m_LastYDeg+180.0f) {
			angle -= 360.0f;
		}
		else if( angle < m_LastYDeg-180.0f ) {
			angle += 360.0f;
		}
		angle = Mathf.Lerp( m_LastYDeg, angle, Mathf.Clamp01( rotationSpeed * Time.deltaTime ) );

		// Brings the blended yaw back into -180..180 before it is stored.
		if(angle > 180f) {
			angle -= 360f;
		}
		else if(angle < -180f) {
			angle += 360f;
		}
		
		m_LastYDeg = angle;
		// Requires a child named "control"; only that child is rotated, not this transform.
		transform.FindChild("control").localRotation = Quaternion.Euler(0, angle, 0);
	}

	// ---------------------------------------------------------------------
	private IEnumerator StartAction()
	{
		// 1フレーム待たないとenemy位置が(0,0,0)になる.
		yield return 0;
		
		PlayAudio( SE_APPEAR );

		yield return new WaitForSeconds( 0.2f );
		
		PlayAudio( SE_MOVE );
		
		if( m_Enemy != null ){
			m_Enemy.SetVisibleLockOn( true );
		}
	}

	// ---------------------------------------------------------------------
	void Start()
	{
		if( m_MakeMap != null ){
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

			// Only ENEMY_056_01 starts an attack script; any other kind just sits, with audio and
			// lock-on still started below.
			switch( m_Enemy.m_Kind )
			{
			case cChaseItem.eItemKind.ENEMY_056_01 :
				StartCoroutine( ActionAttack1() );			
				break;
			}
		}

		// The SE prefab instance is linked into a cChaseAudioClip on the animator's object, which
		// becomes m_SeBody for PlayAudio and StopAudio.
		if( m_SeObjOrg != null ){	// se_con in model
			GameObject seObj = (GameObject)Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			seObj.transform.parent = gameObject.transform;
			
			m_Anim = gameObject.GetComponentInChildren<Animator>();
			if( m_Anim != null ){
				cChaseAudioClip clip = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if( clip == null ){
					clip = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if( clip != null ){
					clip.m_ReferAudioObj = seObj;
				}
				
				m_SeBody = m_Anim.gameObject;
			}

			StartCoroutine( StartAction () );
		}
		else{
			m_Anim = gameObject.GetComponentInChildren<Animator>();
			
			StartCoroutine( StartAction () );
		}
		
		// Runs after ActionAttack1 has paused at its first yield, so the fall starts from this
		// height.
		m_Y = ATK_APPEAR_Y;
	}

	// ---------------------------------------------------------------------
	void Update()
	{
		if( m_MakeMap == null ){
			return;
		}

		// Collision y maps to logical Z; both axes are divided by the scales taken from m_MakeMap
		// in Start.
		Vector3	pos = m_Enemy.Collision2D.transform.position;
		m_X = pos.x / m_ScaleX;
		m_Z = pos.y / m_ScaleZ;

		// Effects are stopped on every frame in which the enemy is stopped.
		if( checkStopEnemyUpdate() == true ){
			stopAllEffects();
		}
	}

}
