/*
 * Runs one enemy of a chase stage through one of three scripted attack patterns, picked in Start
 * from the enemy's kind and run as a coroutine. Each pattern fades the enemy in, steers it through
 * Move2D, checks HP on every pass and ends by setting the enemy's AI state to kill. Update turns
 * the 2D collision object's position into lane coordinates m_X/m_Z, and the pattern coroutines
 * read these each frame. The shared prefabs live in static fields that preload fills once and
 * unload clears, so preload must run before instances start or the effect originals are null.
 * Sound goes through a cChaseAudioClip that Start sets up on the animator's object.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy028 : MonoBehaviour {
	public string BODY_ROOT = "en_011_001_body";
	public float HORMING_RATE = 0.5f;
	public float SIGNAL_POSY = -0.0579829f;
	public string SE_APPEAR = "se_appear";
	static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_001/";
	public string SE_RUN_LOOP = "se_chase_footstep_loop";
	public string SE_MAGIC_CAST = "se_chase_foulrangda_magic_cast";
	public string SE_FIRE = "se_chase_foulrangda_fire";
	public string SE_FIRE_HIT = "se_chase_foulrangda_fire_hit";
	public string SE_CRY = "se_chase_ahriman_cry";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	static string SE_NAME = "en_028001";
	public string SINFO_RUN = "Base Layer.Run";
	public string STATE_DEATH = "Death";
	public string STATE_DAMAGE = "Damage";
	public string STATE_ATTACK1 = "Attack001";
	public string STATE_DIRECTION = "Direction";
	public cMakeMap m_MakeMap = null;
	/// <summary>
	/// Lane size and collision Y scale taken from m_MakeMap in Start; they stay zero until then, so
	/// the conversions that divide by them depend on Start having found a map.
	/// </summary>
	float m_ScaleX = 0.0f, m_ScaleZ = 0.0f;
	/// <summary>
	/// Lane-space position refreshed by every Update; the pattern coroutines read m_X and m_Z for
	/// their targets and checks.
	/// </summary>
	public float m_X = 0.0f, m_Y = 0.0f, m_Z = 0.0f;
	public float LOCKON_POS_Z = 15.0f;
	public float WALL_ATTACK_LIMIT = 0.0f, WALL_ATTACK_RADIUS = 0.3f;
	/// <summary>
	/// Latched true by CheckFreeze whenever suction is seen; it ends the attack 2 dash and removes
	/// the attack 2 hit effect early.
	/// </summary>
	private bool m_Suctioned = false;
	/// <summary>
	/// -1, 0 or 1 as chosen in ActionAttack3; it is the end value of the Direction animator
	/// parameter in ActionAttack3A/3B.
	/// </summary>
	private float m_Side = 0.0f;
	public float ATK01_POS_Z0 = 30.0f, ATK01_POS_Y = 0.6f;
	public float ATK01_WAIT1 = 1.0f, ATK01_WAIT2 = 9.0f, ATK01_WAIT3 = 1.0f;
	public float ATK01_MOVE_SPD2 = 1.0f;
	public float DEAD_MOVE_SPD = -0.4f;
	/// <summary>
	/// ATK02_POS_ZE has no initializer, so it is 0 unless set on the component; attack 2 retreats
	/// to this lane z at its end.
	/// </summary>
	public float ATK02_POS_Z0 = 30.0f, ATK02_POS_ZE;
	public float ATK02_WAIT1 = 1.0f;
	public float ATK02_MOVE_SPD1 = 10.0f;
	public float ATK02_ATTACK_Z = 1.0f;
	public float ATK02_MOVE_SPD2 = 10.0f;
	public float ATK02_POS_LEN = 30.0f;
	public float ATK02_ROT_SCALE = 4.0f;
	public float ATK02_WAIT2 = 10.0f;
	public float ATK02_EF1_TIME = 0.6666f;
	public float ATK02_EF_TIME = 0.6666f;
	public float ATK02_EF_LIFE = 1.0f;
	public float ATK02_DECELERATION = 10.0f;
	public float ATK02_WALL_LIMIT = 2.7f;
	public float ATK02_TIME_SCALE1 = 0.5f, ATK02_TIME_SCALE2 = 0.5f;
	public float ATK03_POS_Z0 = 30.0f;
	public float ATK03_WAIT1 = 1.0f, ATK03_WAIT2 = 1.0f, ATK03_WAIT2A = 1.0f;
	public float ATK03_DIR_WAIT1 = 0.5f, ATK03_DIR_WAIT2 = 0.5f;
	public float ATK03_MOVE_SPD2 = 10.0f;
	public float ATK03_BULLET_SPD = 10.0f;
	public float ATK03_BULLET_SCALE = 1.0f;
	public float ATK03_WAIT3 = 1.0f;
	public float ATK03_DECELERATION = 10.0f;
	public float ATK03_FRONT_DEGREE = 60.0f;
	public float POS_Z_LIMIT = -10.0f;
	/// <summary>
	/// The collision object stores lane x in its world x and lane z in its world y, each multiplied
	/// by the matching scale.
	/// </summary>
	private float Collision2DX { get { return m_Enemy.Collision2D.transform.position.x / m_ScaleX; } }

	private float Collision2DZ { get { return m_Enemy.Collision2D.transform.position.y / m_ScaleZ; } }

	/// <summary>
	/// Inverse of Update's conversion, with world z forced to zero; for example m_X = 1 with a lane
	/// size of 2 puts the collider at x = 2.
	/// </summary>
	private void ResetCollision2D() {
		m_Enemy.Collision2D.transform.position = new Vector3( m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f );
	}

	static GameObject m_SeObjOrg = null;
	static GameObject m_InEffect00Org = null;
	static GameObject m_OutEffect00Org = null;
	static GameObject m_Aria_00Org = null;
	static GameObject m_ScratchAttack_00Org = null;
	static GameObject m_ScratchAttack_01Org = null;
	static GameObject m_EyeLight_00_Org = null;
	static bool m_Loaded = false;
	/// <summary>
	/// Guarded by m_Loaded, so further calls do nothing until unload clears the flag.
	/// </summary>
	public static void preload() {
		if ( !m_Loaded ) {
			m_SeObjOrg = cResources.Load( "Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof( GameObject ) ) as GameObject;
			string path = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
			m_InEffect00Org = cResources.Load( path + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" ) as GameObject;
			m_OutEffect00Org = cResources.Load( path + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab" ) as GameObject;
			m_Aria_00Org = cResources.Load( path + "MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab" ) as GameObject;
			m_ScratchAttack_00Org = cResources.Load( EFFPATH + "Eff_ne011_001_ScratchAttack_00.prefab" ) as GameObject;
			m_ScratchAttack_01Org = cResources.Load( EFFPATH + "Eff_ne011_001_ScratchAttack_01.prefab" ) as GameObject;
			m_Loaded = true;
		}
	}

	/// <summary>
	/// Only drops the static references; objects already instantiated from them are left as they
	/// are.
	/// </summary>
	public static void unload() {
		m_SeObjOrg = null;
		m_InEffect00Org = null;
		m_OutEffect00Org = null;
		m_Aria_00Org = null;
		m_ScratchAttack_00Org = null;
		m_ScratchAttack_01Org =	null;
		m_Loaded = false;
	}

	/// <summary>
	/// Turns off target following and writes a zero direction on every frame for about one second,
	/// overriding any other movement, then marks the enemy for removal.
	/// </summary>
	IEnumerator ActionDead() {
		m_Enemy.Move2D.m_UseTarget = false;
		float time1 = 1.0f;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
			yield return 0;
		}
		m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );
		m_Enemy.m_Eai = cChaseEnemy028.eEAI.EAI_KILL;
		yield return 0;

	}

	/// <summary>
	/// Waits frame by frame while the enemy is wall-attacked, frozen or suctioned, and always adds
	/// one more frame. Callers yield on this once per loop pass after decrementing their timers, so
	/// time spent frozen is not taken off their countdowns.
	/// </summary>
	IEnumerator CheckFreeze() {
		if ( m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0 ) {
			while ( m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0 ) {
				if ( m_Enemy.SuctionCount > 0 ) {
					m_Suctioned = true;
				}
				yield return 0;
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Same wait as CheckFreeze, limited to the wall-attacked state and without recording suction.
	/// </summary>
	IEnumerator CheckWallAttack() {
		if ( m_Enemy.m_WallAttacked ) {
			while ( m_Enemy.m_WallAttacked ) {
				yield return 0;
			}
		}
		yield return 0;
	}
/// <summary>
/// Parenting the fade-out effect to this object makes it follow the enemy.
/// </summary>
public	void FadeOutEffect() {
		GameObject objEff = Instantiate( m_OutEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		objEff.transform.parent = gameObject.transform;

	}

	/// <summary>
	/// Pattern 1 waits ATK01_WAIT1 in place, then drives toward a point ahead for ATK01_WAIT2
	/// seconds and fades out once less than ATK01_WAIT3 remains.
	/// </summary>
	IEnumerator ActionAttack1() {
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D( true );
		// An enemy already at zero HP goes straight to the death sequence and never fades in.
		if ( m_Enemy.CurrentHP == 0 ) {
			yield return StartCoroutine( ActionDead() );
			yield break;
		}
		m_Enemy.SetFadeIn( true );
		yield return 0;

		float time1 = ATK01_WAIT1;
        float x1 = m_X, z1 = m_Z;
        float curTime = 0.0f;

		// Entry Effect
		{
			GameObject objEff = Instantiate( m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			objEff.transform.parent = gameObject.transform;
		}

		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			if ( m_Enemy.CurrentHP == 0 ) {
				yield return StartCoroutine( ActionDead() );
				yield break;
			}

			yield return StartCoroutine( CheckFreeze() );
		}

		time1 = ATK01_WAIT2;
		// Fixed once from the starting z so the target does not move along with the enemy;
		// defaults give m_Z + 1 * 9 = m_Z + 9, with the fade at 1 s left.
		float targetZ = m_Z + ATK01_MOVE_SPD2 * time1;
		x1 = m_X;
		z1 = m_Z;
		bool faded = false;
		while ( time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			if ( time1 < ATK01_WAIT3 && !faded ) {
				m_Enemy.SetFadeIn( false );
				FadeOutEffect();
				faded = true;
			}
			m_Enemy.Move2D.SetTargetEnemy( x1, targetZ, 0.1f, ATK01_MOVE_SPD2 );
			
			yield return StartCoroutine( CheckFreeze() );
		}
		if ( m_Enemy.CurrentHP == 0 ) {
			yield return StartCoroutine( ActionDead() );
		}
		// Reached whether or not the death sequence ran, so the pattern always ends in the kill
		// state.
		m_Enemy.m_Eai = cChaseEnemy028.eEAI.EAI_KILL;
	}

	/// <summary>
	/// Runs alongside ActionAttack2 once the dash starts. It spawns the first scratch effect after
	/// ATK02_EF1_TIME, then, after the rest of ATK02_EF_TIME, the hit effect carrying an
	/// ENEMY_028_ATTACK2 attack info. Mathf.Max keeps each wait positive; with both defaults at
	/// 0.6666 the second wait is 0.01 s.
	/// </summary>
	IEnumerator ActionAttack2A() {
		m_Anim.SetBool( STATE_ATTACK1, false );
		yield return new WaitForSeconds( Mathf.Max( ATK02_EF1_TIME, 0.01f ) );
		GameObject objEf1 = Instantiate(
			m_ScratchAttack_01Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		// Parented to the control object so the effects turn with the dash heading set in
		// ActionAttack2.
		objEf1.transform.parent = m_Enemy.GetControlObject().transform;

		yield return new WaitForSeconds( Mathf.Max( ATK02_EF_TIME - ATK02_EF1_TIME, 0.01f ) );
		GameObject objEf = Instantiate(
			m_ScratchAttack_00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		objEf.transform.parent = m_Enemy.GetControlObject().transform;
		cChaseAttackInfo cai = objEf.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_028_ATTACK2;
		cai.m_SpeedDeceleration = ATK02_DECELERATION;
		float time1 = ATK02_EF_LIFE;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			yield return 0;
			// Checked after the yield, so suction removes the hit effect before ATK02_EF_LIFE runs
			// out.
			if ( m_Suctioned ) break;
		}
		Destroy( objEf );
	}

	/// <summary>
	/// Pattern 2 moves at ATK02_MOVE_SPD1 for ATK02_WAIT1, then moves back toward the player until
	/// within attack range or ATK02_WAIT2 ends. It then dashes at the player's position while
	/// turning toward it, and finally returns to ATK02_POS_ZE while turning back.
	/// </summary>
	IEnumerator ActionAttack2() {
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D( true );
		if ( m_Enemy.CurrentHP == 0 ) {
			yield return StartCoroutine( ActionDead() );
			yield break;
		}
		m_Enemy.SetFadeIn( true );
		yield return 0;

		float sx = m_MakeMap.GetLaneSize();
		// Factor from lane z to world distance, playing the part sx plays for x; attack 3 and the
		// bullet z use the same 0.3.
		float sz = 0.3f;
		float yDeg = 0.0f;

		float time1 = ATK02_WAIT1;
        float x1 = m_X, z1 = m_Z;
        float curTime = 0.0f;

		// Entry Effect
		{
			GameObject objEff = Instantiate( m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			objEff.transform.parent = gameObject.transform;
		}

		m_Enemy.Move2D.SetDirection( 0.0f, ATK02_MOVE_SPD1 );
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			if ( m_Enemy.CurrentHP == 0 ) {
				yield return StartCoroutine( ActionDead() );
				yield break;
			}

			yield return StartCoroutine( CheckFreeze() );
		}

		m_Anim.SetBool( STATE_ATTACK1, true );
		time1 = ATK02_WAIT2;

		// Attack distance in lane units: the default 1.0 / 0.3 gives about 3.33 lanes in front of
		// the player.
		float attackZ = ATK02_ATTACK_Z / sz;

		float speed1 = Mathf.Abs( ATK02_MOVE_SPD1 );
		m_Enemy.Move2D.SetDirection( 0.0f, -speed1 );
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			if ( m_Enemy.CurrentHP == 0 ) {
				yield return StartCoroutine( ActionDead() );
				yield break;
			}

			yield return StartCoroutine( CheckFreeze() );
			if ( m_Z < m_MakeMap.GetPlayerZ() + attackZ ) {
				break;
			}
		}

		m_Enemy.m_WallAttackLimit = 0;

		StartCoroutine( ActionAttack2A() );

		float dx = ( m_MakeMap.GetPlayerX() - m_X ) * sx;
		float dz = ( m_MakeMap.GetPlayerZ() - m_Z ) * sz;
		// Heading to the player in world units. A player straight behind (dx = 0, dz = -3) gives
		// Atan2(3, 0) = 90, minus 90 = 0; a player straight to the side (dx = 1, dz = 0) gives
		// -90.
		yDeg = Mathf.Atan2( -dz, dx ) * Mathf.Rad2Deg - 90;
		GameObject cObj = m_Enemy.GetControlObject();
		Vector3 diff = new Vector3( dx, 0.0f, dz );
		diff.Normalize();
		float lap = 0;

		// Wait motion
		time1 = ATK02_POS_LEN * ATK02_TIME_SCALE1 / ATK02_MOVE_SPD2;
		x1 = m_X + diff.x * ATK02_POS_LEN / sx;
		z1 = m_Z + diff.z * ATK02_POS_LEN / sz;
		// For the dash only, the freeze and suction cancel flags are set and the collider moves to
		// layer 19; the layer goes back to 18 after the loop.
		m_Enemy.FreezeCancel = true;
		m_Enemy.SuctionCancel = true;
		m_Enemy.Collision2D.layer = 19;
		while ( time1 > 0 ) {
			// Clamp
			if ( m_X < -ATK02_WALL_LIMIT || m_X > ATK02_WALL_LIMIT ) {
				break;
			}
			// After the first 0.1 s, the dash ends as soon as Move2D is no longer following a
			// target.
			if ( lap > 0.1f && !m_Enemy.Move2D.m_UseTarget ) {
				break;
			}
			lap += Time.deltaTime;
			// The turn grows with elapsed time and is complete after 1 / ATK02_ROT_SCALE = 0.25 s
			// with the default.
			float rate1 = Mathf.Clamp01( lap * ATK02_ROT_SCALE );
			cObj.transform.localRotation = Quaternion.Euler( 0.0f, yDeg * rate1, 0.0f );

			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x1, z1, ATK02_MOVE_SPD2, ATK02_MOVE_SPD2 );
			if ( m_Enemy.CurrentHP == 0 ) {
				yield return StartCoroutine( ActionDead() );
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );

			if ( m_Suctioned ) {
				break;
			}
		}

		m_Enemy.SetCollision2D( false );
		m_Enemy.Collision2D.layer = 18;

		// Return time scales with the distance left: 20 lane units * 0.5 / 10 = 1 s.
		time1 = Mathf.Abs( m_Z - ATK02_POS_ZE ) * ATK02_TIME_SCALE2 / ATK02_MOVE_SPD2;
		x1 = m_X;
		// Because lap starts at 1, the rate stays at 1 until lap falls below 0.25, so the heading
		// holds for 0.75 s and then unwinds over 0.25 s.
		lap = 1.0f;
		while ( time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			lap -= Time.deltaTime;
			float rate1 = Mathf.Clamp01( lap * ATK02_ROT_SCALE );
			cObj.transform.localRotation = Quaternion.Euler( 0.0f, yDeg * rate1, 0.0f );

			m_Enemy.Move2D.SetTargetEnemy( x1, ATK02_POS_ZE, ATK02_MOVE_SPD2, ATK02_MOVE_SPD2 );

			yield return StartCoroutine( CheckFreeze() );
		}
		if ( m_Enemy.CurrentHP == 0 ) {
			yield return StartCoroutine( ActionDead() );
		}
		m_Enemy.m_Eai = cChaseEnemy028.eEAI.EAI_KILL;
	}

	/// <summary>
	/// Started without waiting, so it runs beside ActionAttack3, ramping Direction from 0 to m_Side
	/// over ATK03_DIR_WAIT1. ActionAttack3B ramps it back to 0 over ATK03_DIR_WAIT2.
	/// </summary>
	IEnumerator ActionAttack3A() {
		float time1 = ATK03_DIR_WAIT1;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float param1 = m_Side * Mathf.Clamp01( ( ATK03_DIR_WAIT1 - time1 ) / ATK03_DIR_WAIT1 );
			m_Anim.SetFloat( STATE_DIRECTION, param1 );
			yield return 0;
		}
	}

	IEnumerator ActionAttack3B() {
		float time1 = ATK03_DIR_WAIT2;
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			float param1 = m_Side * Mathf.Clamp01( time1 / ATK03_DIR_WAIT2 );
			m_Anim.SetFloat( STATE_DIRECTION, param1 );
			yield return 0;
		}
	}

	/// <summary>
	/// Pattern 3 fades in, waits, drifts forward, casts, picks a turn side and keeps drifting. It
	/// then fires two bullets from the signal point, drifts once more and ends.
	/// </summary>
	IEnumerator ActionAttack3() {
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D( true );
		if ( m_Enemy.CurrentHP == 0 ) {
			yield return StartCoroutine( ActionDead() );
			yield break;
		}
		m_Enemy.SetFadeIn( true );
		yield return 0;

		float time1 = ATK03_WAIT1;
        float x1 = m_X, z1 = m_Z;
        float curTime = 0.0f;
		{
			GameObject objEff = Instantiate( m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			objEff.transform.parent = gameObject.transform;
		}
		while ( time1 > 0 ) {
			time1 -= Time.deltaTime;
			if ( m_Enemy.CurrentHP == 0 ) {
				yield return StartCoroutine( ActionDead() );
				yield break;
			}

			yield return StartCoroutine( CheckFreeze() );
		}

		time1 = ATK03_WAIT2;
		// With the defaults the target is 10 * 1 = 10 lane units ahead of the current z.
		float targetZ = m_Z + ATK03_MOVE_SPD2 * time1;
		x1 = m_X;
		z1 = m_Z;
		while ( time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x1, targetZ, 0.1f, ATK03_MOVE_SPD2 );

			yield return StartCoroutine( CheckFreeze() );
		}
		if ( m_Enemy.CurrentHP == 0 ) {
			yield return StartCoroutine( ActionDead() );
			yield break;
		}

		// Magic Aria Effect
		{
			GameObject objEff = Instantiate( m_Aria_00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			objEff.transform.parent = gameObject.transform;
		}
		PlayAudio( SE_MAGIC_CAST );

		// The wall-attack limit is saved and zeroed while the enemy casts and fires, then restored
		// before the last drift.
		float wallAttackLimit = m_Enemy.m_WallAttackLimit;
		m_Enemy.m_WallAttackLimit = 0;

		float sx = m_MakeMap.GetLaneSize();
		float sz = 0.3f;
		float dx = ( m_MakeMap.GetPlayerX() - m_X ) * sx;
		float dz = ( m_MakeMap.GetPlayerZ() - m_Z ) * sz;
		m_Side = 0.0f;
		// A player behind the enemy (dz < 0) takes its side from the sign of dx, so dx = 0 gives
		// -1. Otherwise, with the 60 degree default, angles above 150 give -1, angles of 30 to 150
		// give 0 and smaller angles give 1; for example dx = dz = 1 gives 45, so 0.
		if ( dz < 0.0f ) {
			m_Side = dx > 0 ? 1.0f : - 1.0f;
		}
		else{
			float yDeg =  Mathf.Atan2( dz, dx ) * Mathf.Rad2Deg;
			if ( yDeg > 90 + ATK03_FRONT_DEGREE ) {
				m_Side = -1.0f;
			}
			else if ( yDeg >= 90 - ATK03_FRONT_DEGREE ) {
				m_Side = 0;
			}
			else{
				m_Side = 1;
			}
		}
		if ( m_Side != 0 ) {
			StartCoroutine( ActionAttack3A() );
		}
		
		// Reuses x1 and targetZ from the previous drift, so the enemy keeps heading for the same
		// point.
		time1 = ATK03_WAIT2A;
		while ( time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x1, targetZ, 0.1f, ATK03_MOVE_SPD2 );

			yield return StartCoroutine( CheckFreeze() );
		}
		if ( m_Enemy.CurrentHP == 0 ) {
			yield return StartCoroutine( ActionDead() );
			yield break;
		}

		// Fire Front
		cChaseBulletE0281 pnl = new cChaseBulletE0281( m_MakeMap.gameObject );
		Vector3 signalPos = m_Enemy.m_Signal.transform.position;
		// The signal point is taken in the enemy object's local space: its y becomes the bullet
		// height and its z is turned into lane units with 0.3 and added to m_Z.
		Vector3 pos = m_Enemy.GetObject().transform.InverseTransformPoint( signalPos );
		float y = pos.y;
		float z = m_Z + pos.z / 0.3f;
		if ( pnl != null ) {
			pnl.HORMING_RATE = HORMING_RATE;
			pnl.SPEED_DECELERATION = ATK03_DECELERATION;
			pnl.m_ParentObj = gameObject;
			GameObject obj = pnl.EntryDirect( m_MakeMap.gameObject.transform, m_X, y, z, ATK03_BULLET_SPD, ATK03_BULLET_SCALE );
			// With no bullet object created, the bullet is neither registered with the map nor
			// given a fire sound.
			if ( obj == null ) {
				pnl = null;
			}
			else{
				// The fire sound is played on the bullet object through PlayAudio's target
				// argument.
				PlayAudio( SE_FIRE, obj );
				m_MakeMap.AddBullets( pnl );
			}
		}
		
		// Fire Front2
		cChaseBulletE0282 pnl2 = new cChaseBulletE0282( m_MakeMap.gameObject );
		// The second bullet starts from the same point, takes no speed or scale arguments and has
		// no sound.
		if ( pnl2 != null ) {
			GameObject obj = pnl2.EntryDirect( m_MakeMap.gameObject.transform, m_X, y, z );
			if ( obj == null ) {
				pnl2 = null;
			}
			else{
				m_MakeMap.AddBullets( pnl2 );
			}
		}


		// Started only when ActionAttack3A was, so Direction returns to 0 from the side it turned
		// to.
		if ( m_Side != 0 ) {
			StartCoroutine( ActionAttack3B() );
		}

		m_Enemy.m_WallAttackLimit = wallAttackLimit;

		time1 = ATK03_WAIT3;
		targetZ = m_Z + ATK03_MOVE_SPD2 * time1;
		x1 = m_X;
		z1 = m_Z;
		while ( time1 > 0 && m_Enemy.CurrentHP > 0 ) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x1, targetZ, 0.1f, ATK03_MOVE_SPD2 );

			yield return StartCoroutine( CheckFreeze() );
		}
		if ( m_Enemy.CurrentHP == 0 ) {
			yield return StartCoroutine( ActionDead() );
		}
		m_Enemy.m_Eai = cChaseEnemy028.eEAI.EAI_KILL;
	}

	/// <summary>
	/// Waits one frame, plays the appear sound, then starts the run loop 0.2 s later and shows the
	/// lock-on marker.
	/// </summary>
	IEnumerator StartAction() {
		yield return 0;
		PlayAudio(SE_APPEAR);
		yield return new WaitForSeconds( 0.2f );
		PlayAudio(SE_RUN_LOOP);

		if (m_Enemy != null) {
			// 最初にロックオンを表示する
			m_Enemy.SetVisibleLockOn(true);
		}
	}

	// Use this for initialization
	void Start() {
		// Without a map no pattern starts, and Update also skips the position conversion.
		if ( m_MakeMap != null ) {
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

			switch ( m_Enemy.m_Kind ) {
				case cChaseItem.eItemKind.ENEMY_028_01:
					StartCoroutine( ActionAttack1() );
					break;
				case cChaseItem.eItemKind.ENEMY_028_02:
					StartCoroutine( ActionAttack2() );
					break;
				case cChaseItem.eItemKind.ENEMY_028_03:
					StartCoroutine( ActionAttack3() );
					break;
				default:
					break;
			}
		}
		// The SE prefab instance is attached to this object and linked to a cChaseAudioClip on the
		// animator's object, which becomes m_SeBody. Without an animator m_SeBody stays null and
		// PlayAudio does nothing.
		if ( m_SeObjOrg != null ) {
			GameObject objNew = Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			objNew.transform.parent = gameObject.transform;
			m_Anim = gameObject.GetComponentInChildren<Animator>();
			if ( m_Anim != null ) {
				cChaseAudioClip ac = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if ( ac == null ) {
					ac = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if ( ac != null ) {
					ac.m_ReferAudioObj = objNew;
				}
				m_SeBody = m_Anim.gameObject;

			}
			StartCoroutine( StartAction() );
		}

	}

	/// <summary>
	/// Tracks whether Update has started the run loop, so the loop starts and stops once per change
	/// of state.
	/// </summary>
	bool m_RunSe = false;
	// Update is called once per frame
	void Update() {
		if ( m_Anim != null ) {
			// Checks only animator layer 0.
			if ( m_Anim.GetCurrentAnimatorStateInfo( 0 ).IsName( SINFO_RUN ) ) {
				if ( !m_RunSe ) {
					PlayAudio( SE_RUN_LOOP );
					m_RunSe = true;
				}
			} else {
				if ( m_RunSe ) {					
					StopAudio( SE_RUN_LOOP );
					m_RunSe = false;
				}
			}
		}

		if ( m_MakeMap == null ) {
			return;
		}
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		m_X = pos.x / m_ScaleX;
		m_Z = pos.y / m_ScaleZ;
	}

	private GameObject m_SeBody;
	public Animator m_Anim;
	public cChaseEnemy028 m_Enemy = null;
	private Transform m_ControlTrans;
	private Transform m_HipTrans;
	/// <summary>
	/// Silent when there is no SE body or it has no cChaseAudioClip.
	/// </summary>
	public void PlayAudio( string str, GameObject targetObj = null ) {
		if ( m_SeBody != null ) {
			cChaseAudioClip tc = m_SeBody.GetComponent<cChaseAudioClip>();
			if ( tc != null ) {
				tc.PlayAudioTarget( str, targetObj );
			}
		}
	}

	public void StopAudio( string str ) {
		if ( m_SeBody != null ) {
			cChaseAudioClip tc = m_SeBody.GetComponent<cChaseAudioClip>();
			tc.StopAudio( str );
		}
	}

	/// <summary>
	/// Stops the run loop, sets the damage flag, then restarts the loop after 0.5 s.
	/// </summary>
	IEnumerator DamageAction()
	{
		yield return 0;
		StopAudio( SE_RUN_LOOP );
		m_Anim.SetBool( STATE_DAMAGE, true );

		yield return new WaitForSeconds( .5f );

		PlayAudio( SE_RUN_LOOP );
	}

	/// <summary>
	/// A running enemy fires the damage trigger; in any other state only the cry sound plays.
	/// </summary>
	public void Damage() {
		if ( m_Anim.GetCurrentAnimatorStateInfo( 0 ).IsName( SINFO_RUN ) ) {
			m_Anim.SetTrigger(STATE_DAMAGE);
		} else {
			PlayAudio( SE_CRY );
		}
	}

}
