/*
 * Drives one chase-stage enemy, a bike with a human rider, through one of four scripted attack
 * routines. Start picks the routine from m_Enemy.m_Kind and runs it as a coroutine. The routines
 * move the enemy in two ways: by steering m_Enemy.Move2D, or by writing m_X/m_Z directly and
 * pushing them into the 2D collider with ResetCollision2D. Update copies the collider position
 * back into m_X/m_Z every frame, then calls checkStopEnemyUpdate, which starts ActionDead once HP
 * reaches zero. The effect prefabs are static and shared by all instances, so preload must run
 * before any instance starts.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy025 : MonoBehaviour
{
	/// <summary>
	/// Folder prefix that preload joins to the effect prefab file names.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_002/";

	/// <summary>
	/// Used by preload to build the path of the sound prefab; Start then instantiates that prefab
	/// under each enemy.
	/// </summary>
	private static string	SE_NAME		= "en_024001";	

	public string FRONT_TIRE		= "front_tire";
	public string REAR_TIRE			= "rear_tire";
	public string BIKE_BODY_NAME	= "bi_002_009_body";
	/// <summary>
	/// Sound names passed to PlayAudio/StopAudio. The engine loop starts in StartAction; the shield
	/// loop plays only while attack 1's barrier is up.
	/// </summary>
	public string SE_ENGINE_LOOP	= "se_chase_shinra_zako_engine_loop";
	public string SE_EXPLOSION_GRENADE	= "se_chase_shinra_zako_explosion_grenade";
	public string SE_LANDING		= "se_chase_shinra_zako_landing";
	public string SE_LASER_LOOP		= "se_chase_shinra_zako_laser_loop";
	public string SE_SHIELD_LOOP	= "se_chase_shinra_shield_loop";
	public string SE_SWORD_HIT		= "se_sword_hit_02";

	/// <summary>
	/// Animator parameter names. SetAnimTrigger/Bool/Float apply each one to both the bike and the
	/// human animator. STATE_ATTACK02 to 04 all hold "Attack01", so attack 3 (as a bool) and attack
	/// 4 (as a trigger) drive that same parameter.
	/// </summary>
	public string STATE_DIR				= "Direction";
	public string STATE_SPEED			= "Speed";
	public string STATE_ENABLE_JUMP		= "Enable_Jump";
	public string STATE_ENABLE_JUMP2	= "Enable_Jump_2";
	public string STATE_ENABLE_SLIDE	= "Enable_Slide";
	public string STATE_ATTACK01		= "Attack01";
	public string STATE_ATTACK02		= "Attack01";
	public string STATE_ATTACK03		= "Attack01";
	public string STATE_ATTACK04		= "Attack01";
	public string STATE_DAMAGE_L		= "damage_left";
	public string STATE_DAMAGE_R		= "damage_right";
	public string STATE_DEATH_L			= "Death_Left";
	public string STATE_DEATH_R			= "Death_Right";
	public string STATE_ATTACK07_R		= "Attack007_R";
	public string STATE_ATTACK07_L		= "Attack007_L";
	public string STATE_TARGET_INSITE	= "Target_Insite";
	
	public float WALL_ATTACK_RADIUS		= 0.3f;	// 壁からこの値以上離れたら特攻する方向に向かう
	public float WALL_ATTACK_LIMIT		= 5f;	// 上記の状態が X 秒以上たっていると爆弾飛んでくるぞ

	/// <summary>
	/// Tuning values, mostly seconds or lane/depth units. They are public, so Unity serializes them
	/// and an inspector value overrides the default here.
	/// </summary>
	public float JUMP_IN_WAIT1	= 1f;
	public float JUMP_IN_WAIT2	= 1f;
	public float MOVE_IN_WAIT	= 1f;
	/// <summary>
	/// ActionDead drives z at -DEAD_SPEED for (startZ - ATK1_POS_Z2) / DEAD_SPEED seconds. From z =
	/// 20 with the defaults, that is 30 seconds.
	/// </summary>
	public float DEAD_SPEED		= 1f;
	public float ATK1_ARIA_SHIELD_WAIT	= 0.2f;
	public float ATK1_BLOW_WAIT			= 1f;
	public float ATK1_BLOW_SPEED2	= 1f;
	/// <summary>
	/// Half-extents of the box, in the enemy's local space, that Attack1Ok tests the player
	/// against.
	/// </summary>
	public float ATK1_BLOW_RANGE_X = 7f;
	public float ATK1_BLOW_RANGE_Z = 1.5f;
	public float ATK1_FADE_WAIT	= 0.5f;
	public float ATK1_DECELERATION	= 10f;	// 減速毎秒値
	public float ATK1_POS_ZOFF	= 10f;
	public float ATK1_POS_Z2	= -10f;
	public float ATK2_POS_Z1	= 60f;
	public float ATK2_POS_ZOFF	= 10f;
	public float ATK2_POS_Z2	= -10f;
	public float ATK2_SPEED_Z	= 20f;
	public float ATK2_MOVE_TIME	= 4.5f;
	public float ATK2_ACT_TIME	= 0.5f;
	public float ATK2_FIRE_EF_TIME	= 0.5f;
	public float ATK2_FIRE_SE_TIME	= 0.5f;
	public float ATK2_FIRE_POS_X	= -0.1f;
	public float ATK2_FIRE_POS_Y	= 1.3f;
	public float ATK2_FIRE_POS_Z	= 0.3f;
	public float ATK2_FIRE_TOP_Y	= 3f;
	public float ATK2_TARGET_POS_Y	= 0f;
	public float ATK2_TARGET_POS_Z	= 1f;
	public float ATK2_REFLECT_POS_Y	= 0.5f;
	public float ATK2_REFLECT_POS_Z	= 0f;
	public float ATK2_THROWING_TIME1	= 2f;
	public float ATK2_THROWING_TIME2	= 2f;
	public float ATK2_DECELERATION	= 10f;	// 減速毎秒値
	public float ATK3_POS_Z1	= 60f;
	public float ATK3_POS_Z2	= 30f;
	public float ATK3_DECELERATION	= 10f;	// 減速毎秒値
	public float ATK3_MOVE_TIME1	= 3.5f;
	public float ATK3_ATTACK_TIME1	= 1f;
	public float ATK3_ATTACK_TIME2	= 0.5f;
	public float ATK3_ATTACK_TIME3	= 0.5f;
	public float ATK3_BACK_TIME		= 0.5f;
	public float ATK3_DEAD_TIME		= 1f;
	public float ATK3_TIME_SCALE	= 0.5f;
	public float ATK3_MOVE_TIME2	= 3.5f;
	public float ATK3_MOVE_SPEEDX	= 2f;
	public float ATK3_MOVE_ACCELX	= 1f;
	public float ATK3_MOVE_SPEEDZ	= 2f;
	public float ATK3_MOVE_ACCELZ	= 1f;
	public float ATK3_DISTANCE_MAX	= 30f;
	public float ATK3_ROT_SPEED		= 1f;
	public float ATK3_TARGET_POS_Z1	= -15f;
	public float ATK3_TARGET_POS_Z2	= -3f;
	public float ATK3_TARGET_POS_Z3	= -3f;		//	の予定だったけど、3 と同じにする
	public float ATK3_TARGET_POS_ZC	= -3f;
	/// <summary>
	/// Enemies that pass the same id to mbChaseFlock.AddFlock share a flock; attacks 3 and 4 use
	/// different ids.
	/// </summary>
	public int   ATK3_FLOCK_ID	= 2503;
	public float ATK3_FLOCK_SEPARATION	= 0.01f;
	public float ATK3_FLOCK_ALIGNMENT	= 3f;
	public float ATK3_FLOCK_COHESION	= 0.25f;
	public float ATK4_POS_Z1	= 60f;
	public float ATK4_POS_ZOFF	= 10f;
	public float ATK4_POS_Z2	= -10f;
	/// <summary>
	/// During attack 4's move phase, a flock with more than one member only counts the timer down
	/// while m_Z is above this depth.
	/// </summary>
	public float ATK4_POS_ZA	= 25f;
	public float ATK4_MOVE_SPEEDX	= 2f;
	public float ATK4_MOVE_ACCELX	= 1f;
	public float ATK4_MOVE_SPEEDZ	= 2f;
	public float ATK4_MOVE_ACCELZ	= 1f;
	public float ATK4_ROT_SPEED		= 1f;
	public float ATK4_MOVE_TIME		= 3.5f;
	public float ATK4_BACK_TIME		= 1f;
	public float ATK4_JUDGE_TIME	= 0.5f;
	public float ATK4_ATTACK_TIME	= 0.7f;
	public float ATK4_ACT_TIME		= 0.4f;
	public float ATK4_FIRE_EF_TIME	= 0.5f;
	public float ATK4_FIRE_SE_TIME	= 0.5f;
	public float ATK4_FIRE_POS_X	= -0.1f;
	public float ATK4_FIRE_POS_Y	= 1.3f;
	public float ATK4_FIRE_POS_Z	= 0.3f;
	public float ATK4_FIRE_TOP_Y	= 3f;
	public float ATK4_TARGET_POS_Y;
	public float ATK4_TARGET_POS_Z	= 1f;
	public float ATK4_THROWING_TIME	= 2f;
	public int   ATK4_FLOCK_ID	= 2504;
	public float ATK4_FLOCK_SEPARATION	= 0.01f;
	public float ATK4_FLOCK_ALIGNMENT	= 3f;
	public float ATK4_FLOCK_COHESION	= 0.125f;

	public float ATK5_MOVE_SPEED1	= 10f;
	public float ATK5_MOVE_SPEED_X	= 1f;
	public float ATK5_MOVE_SPEED_Z	= 1f;
	public float ATK5_FIRE_TIME		= 1f;
	public float ATK5_FIRE_DISTANCE	= 1f;
	/// <summary>
	/// Full cone width in degrees. AimOk compares against half of it.
	/// </summary>
	public float ATK5_FIRE_ANGLE	= 10f;
	public float ATK5_AIM_TIME		= 2f;
	public float ATK5_ONE_TIME		= 0.53f;
	public float ATK5_ONE_TIME2		= 0.1f;
	public float ATK5_MOVE_SPEED2	= 10f;
	public float ATK5_POS_Z2		= -10f;
	public float ATK5_DECELERATION	= 10f;	// 減速毎秒値
	/// <summary>
	/// The 2D collider stores lane in x and depth in y. Dividing by the lane and depth scales turns
	/// them back into the m_X/m_Z space.
	/// </summary>
	private float Collision2DX	{ get { return (m_Enemy.Collision2D.transform.position.x / m_ScaleX); } }
	private float Collision2DZ	{ get { return (m_Enemy.Collision2D.transform.position.y / m_ScaleZ); } }
	/// <summary>
	/// Needed after any code that writes m_X/m_Z directly. Update overwrites both from the collider
	/// each frame, so without this push the written position would be lost.
	/// </summary>
	private void ResetCollision2D()
	{
		m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0f);
	}

	public cMakeMap			m_MakeMap		= null; 
	public GameObject		m_BikeObject	= null;		// バイクビジュアルの GameObject
	public GameObject		m_HumanObject	= null;		// 人間ビジュアルの GameObject
	private mbChaseFlock	m_Flock			= null;
	/// <summary>
	/// Filled in Start from m_MakeMap. They stay 0 when m_MakeMap is null, and in that case Update
	/// returns before dividing by them.
	/// </summary>
	private float m_ScaleX	=   0;
	private float m_ScaleZ	=   0;
	/// <summary>
	/// Lane (m_X) and depth (m_Z) position in map units. They are either read from the collider in
	/// Update or written by a routine and then pushed with ResetCollision2D.
	/// </summary>
	public	float m_X		=   0;
	public	float m_Y		=   0;
	public	float m_Z		=   0;

	/// <summary>
	/// Static: shared by every instance. preload sets them once per load, guarded by m_Loaded.
	/// </summary>
	private static bool			m_Loaded			= false;
	private static GameObject	m_Eff_Aria_Demo_00Org	= null;
	private static GameObject	m_AttackRange_00Org		= null;
	private static GameObject	m_MuzzleFlare_L_00Org	= null;
	private static GameObject	m_MuzzleFlare_R_00Org	= null;
	private static GameObject	m_Bomb_Org				= null;
	private static GameObject	m_BarrierAttack_00Org	= null;
	private static GameObject	m_SeObjOrg			= null;
	/// <summary>
	/// The bike object. PlayAudio and StopAudio look for a cChaseAudioClip on it, and Start adds
	/// one only when the sound prefab is loaded.
	/// </summary>
	private GameObject			m_SeBody			= null;
	public	cChaseEnemy025		m_Enemy				= null;
	/// <summary>
	/// Index 0 is the bike animator and index 1 is the rider's. The SetAnim methods write to both,
	/// so both objects need an Animator.
	/// </summary>
	public	Animator[]			m_Anims				= null;
	public	bool				m_Lockon			= false;
	/// <summary>
	/// Stopped and cleared when the race starts closing, and stopped again in OnDestroy.
	/// </summary>
	private AudioSource			m_BikeAS			= null;		// バイクのエンジン音をループする为に使用する
	private GameObject			m_BarrierAttackObj	= null;
	private GameObject			m_AttackRangeObj	= null;
	/// <summary>
	/// Makes ActionDead run only once, even though checkStopEnemyUpdate may start it on every frame
	/// after HP hits zero.
	/// </summary>
	private bool				m_deadedEnemy		= false;
	/// <summary>
	/// Set by CheckWallAttack after a freeze ends. ActionAttack3 clears it at the start of each
	/// cycle and abandons the rest of the cycle when it becomes set.
	/// </summary>
	private bool				m_Freezed			= false;

	/// <summary>
	/// Used by the routines as their per-frame wait. While the enemy is frozen, it holds the lean
	/// at 0 each frame and then sets m_Freezed; in every case it yields one more frame before
	/// finishing.
	/// </summary>
	private IEnumerator CheckWallAttack()
	{
		if (m_Enemy.Freezed) {
			while (m_Enemy.Freezed) {
				SetAnimFloat(STATE_DIR, 0f);
				yield return 0;
			}
			m_Freezed = true;
		}
		yield return 0;
	}

	/// <summary>
	/// Fires the trigger on both animators so the bike and the rider stay in step.
	/// </summary>
	public void SetAnimTrigger(string name)
	{
		m_Anims[0].SetTrigger(name);
		m_Anims[1].SetTrigger(name);
	}

	public void SetAnimBool(string name, bool val)
	{
		m_Anims[0].SetBool(name, val);
		m_Anims[1].SetBool(name, val);
	}

	public void SetAnimFloat(string name, float val)
	{
		m_Anims[0].SetFloat(name, val);
		m_Anims[1].SetFloat(name, val);
	}

	/// <summary>
	/// Brings the enemy from its current depth toward targetZ with a random sideways drift of 0.01
	/// to 0.1 in either direction. It stops on whichever comes first: MOVE_IN_WAIT seconds, or
	/// arriving within 0.5 units.
	/// </summary>
	private IEnumerator ActionMoveIn(float targetZ)
	{
		// 奥から手前に出現してくる
		
		float	ofsX	= UnityEngine.Random.Range(0.01f, 0.1f);
		if (UnityEngine.Random.Range(0, 2) == 0)
			ofsX = -ofsX;
		
		float	z1	= m_Z;
		float	z2	= targetZ;

		float time1	= MOVE_IN_WAIT;

		yield return 0;
		// Base speed is a tenth of the gap per MOVE_IN_WAIT, measured one frame after the start.
		// Example: from 100 to 60 with a 1-second wait, z0 = -4.
		float z0 = 0.1f * (z2 - z1) / MOVE_IN_WAIT;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;

			float	dist	= Mathf.Abs(m_Z - targetZ) * 0.2f;

			// Speed is scaled by clamp01(0.2 * remaining gap), so it is full beyond 5 units and
			// slows inside them. A gap of 2.5 halves -4 to -2.
			float	zz	= z0 * Mathf.Clamp01(dist);
			m_Enemy.Move2D.SetDirection(ofsX, zz);
			
			// dist is 0.2 times the gap, so this breaks once the enemy is within 0.5 units of
			// targetZ.
			if (dist < 0.1f)
				break;
			z1	= m_Z;

			UpdateLockOn();
			// A true result also means checkStopEnemyUpdate may already have started ActionDead.
			if (checkStopEnemyUpdate())
				yield break;
			yield return StartCoroutine(CheckWallAttack());
		}

		m_Enemy.Move2D.SetDirection(0f, 0f);
		yield return 0;
	}

	private void UpdateLockOn()
	{
	}

	/// <summary>
	/// Exit sequence. It gives up Move2D's target and drives the enemy backward in depth with a
	/// random sideways drift. Once the computed time runs out, it marks the enemy for removal with
	/// EAI_KILL.
	/// </summary>
	private IEnumerator ActionDead()
	{
		if (m_deadedEnemy)
			yield break;
		m_deadedEnemy = true;

		// Z で、カメラの外に移動してから死ぬところまで行う
		m_Enemy.Move2D.m_UseTarget	= false;
		
		float	ofsX	= UnityEngine.Random.Range(0.01f, 0.1f);
		if (UnityEngine.Random.Range(0, 2) == 0)
			ofsX = -ofsX;
		
		float	z1	= m_Z;
		float	z2	= ATK1_POS_Z2;

		// If the enemy is already below ATK1_POS_Z2, the time is negative, the loop is skipped,
		// and the kill state is set right away.
		float time1	= (z1 - z2) / DEAD_SPEED;

		while (time1 > 0f) {
			// Leaves without touching m_Eai if another path has already put the enemy into the
			// KILL state.
			if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_KILL)
				yield break;
			
			time1	-= Time.deltaTime;
			if (m_Enemy.Move2D != null)
				m_Enemy.Move2D.SetDirection(ofsX, -DEAD_SPEED);
			UpdateLockOn();
			yield return 0;
		}
		if (m_Enemy.Move2D != null)
			m_Enemy.Move2D.SetDirection(0f, 0f);
		m_Enemy.m_Eai = cChaseEnemy025.eEAI.EAI_KILL;
		yield return 0;
	}

	/// <summary>
	/// Approach used by attacks 1 and 5. Phase one chases the player's depth, capped at
	/// ATK5_MOVE_SPEED1 per step, until within 0.1 or 100 seconds pass. Phase two weaves sideways
	/// for ATK5_FIRE_TIME seconds while tracking the player's depth at a lower cap.
	/// </summary>
	private IEnumerator ActionOutward()
	{
		// プレイヤーの位置まで移動して来る
		float	ofsX	= UnityEngine.Random.Range(0.01f, 0.1f);
		if (UnityEngine.Random.Range(0, 2) == 0)
			ofsX = -ofsX;

		float	z1	= m_Z;
		float	z2	= m_Z;
		float time1 = 100f;
		yield return 0;

		while(time1 > 0 && m_Enemy.CurrentHP > 0) {
			time1	-= Time.deltaTime;

			float	dist	= m_MakeMap.GetPlayerZ() - m_Z;
			float	sign	= Mathf.Sign(dist);
			// Magnitude is min(|gap|, cap) and the sign is put back afterwards. A gap of -25 with
			// cap 10 gives -10; a gap of 0.05 gives 0.05, which ends the loop.
			float	len		= Mathf.Min(dist * sign, ATK5_MOVE_SPEED1);

			m_Enemy.Move2D.SetDirection(ofsX, len * sign);

			if (len < 0.1f)
				break;
			yield return StartCoroutine(CheckWallAttack());
		}
		if (checkStopEnemyUpdate())
			yield break;

		m_Enemy.Move2D.SetDirection(0f, 0f);
		yield return 0;

		time1 = ATK5_FIRE_TIME;
		// Picks a random side for the weave. SetDirection eases the lean animation toward it,
		// clamped to the range -1 to 1.
		ofsX = UnityEngine.Random.Range(0, 2) == 0 ? -ATK5_MOVE_SPEED_X : ATK5_MOVE_SPEED_X;
		StartCoroutine(SetDirection(Mathf.Clamp(ofsX, -1f, 1f)));
		while (time1 > 0f && m_Enemy.CurrentHP > 0) {
			time1	-= Time.deltaTime;
			
			float	dist	= m_MakeMap.GetPlayerZ() - m_Z;
			float	sign	= Mathf.Sign(dist);
			float	len		= Mathf.Min(dist * sign, ATK5_MOVE_SPEED_Z);
			
			m_Enemy.Move2D.SetDirection(ofsX, len * sign);

			// Reverses the weave once the enemy has gone past lane +2 or -2 while still heading
			// outward, and starts a new lean blend.
			if (m_X > 2f && ofsX > 0f) {
				ofsX = -ofsX;
				StartCoroutine(SetDirection(Mathf.Clamp(ofsX, -1f, 1f)));
			} else if (m_X < -2f && ofsX < 0f) {
				ofsX = -ofsX;
				StartCoroutine(SetDirection(Mathf.Clamp(ofsX, -1f, 1f)));
			}

			UpdateLockOn();
			yield return StartCoroutine(CheckWallAttack());
		}
		if (checkStopEnemyUpdate())
			yield break;
	}

	/// <summary>
	/// Drives the enemy backward at ATK5_MOVE_SPEED2 until it reaches ATK5_POS_Z2 or dies.
	/// </summary>
	private IEnumerator ActionReturn()
	{
		while (m_Z > ATK5_POS_Z2 && m_Enemy.CurrentHP > 0) {
			m_Enemy.Move2D.SetDirection(0f, -ATK5_MOVE_SPEED2);

			UpdateLockOn();
			yield return StartCoroutine(CheckWallAttack());
		}
		if (checkStopEnemyUpdate())
			{yield return StartCoroutine(ActionDead()); yield break;}
	}

	/// <summary>
	/// Player x in the enemy's local space, saved by Attack1Ok/AimOk. Its sign picks which side
	/// attacks 1 and 5 aim at.
	/// </summary>
	private	float	m_RelPlayerX = 0f;
	/// <summary>
	/// Half-width of the aim cone at ATK5_FIRE_DISTANCE, worked out by AimOk and used to size the
	/// range effect.
	/// </summary>
	private	float	m_RangeZ = 0f;
	
	/// <summary>
	/// True when the player, moved into the enemy's local space, is inside the ±ATK1_BLOW_RANGE_X
	/// by ±ATK1_BLOW_RANGE_Z box. It returns false whenever ATK5_FIRE_TIME is zero.
	/// </summary>
	bool Attack1Ok()
	{
		if (ATK5_FIRE_TIME == 0f)
			return false;
		
		var vec		= m_MakeMap.GetPlayer().transform.position;
		var vec2	= transform.InverseTransformPoint(vec);
		m_RelPlayerX	= vec2.x;
		
		return Mathf.Abs(vec2.x) < ATK1_BLOW_RANGE_X && Mathf.Abs(vec2.z) < ATK1_BLOW_RANGE_Z;
	}
	
	/// <summary>
	/// Barrier dash. After the approach, and only if the player is in range: it shows the aria
	/// effect, raises a barrier with the enemy made invincible, then dashes to lane ±2.5 on the
	/// player's side. The dash can knock the player in depth once. Afterwards the routine retreats
	/// and marks itself for kill.
	/// </summary>
	private IEnumerator ActionAttack1()
	{
		m_Enemy.m_Type	= cChaseEnemy.eAIType.AI_PATTERN1;

		yield return StartCoroutine(ActionOutward());
		if (checkStopEnemyUpdate())
			yield break;
		
		StartCoroutine(SetDirection(0f));
		
		if (Attack1Ok()) {
			SetAnimTrigger(STATE_ATTACK01);
			
			var	aria	= Instantiate(m_Eff_Aria_Demo_00Org, transform.position, transform.rotation) as GameObject;
			aria.transform.parent	= transform;

			float	time1	= ATK1_ARIA_SHIELD_WAIT;
			while (time1 > 0f && m_Enemy.CurrentHP > 0) {
				time1	-= Time.deltaTime;
	
				m_Enemy.Move2D.SetDirection(0f, 0f);
				UpdateLockOn();
				yield return 0;
			}
			if (checkStopEnemyUpdate()) {
				Destroy(aria);
				yield break;
			}
			
			// These three stay set through the barrier wait and the dash. They are cleared again
			// after the dash.
			m_Enemy.FreezeCancel	= true;
			m_Enemy.SuctionCancel	= true;
			m_Enemy.m_Invincible	= true;
			
			m_BarrierAttackObj = Instantiate(m_BarrierAttack_00Org, transform.position, transform.rotation) as GameObject;
			m_BarrierAttackObj.transform.parent	= transform;

			var barrierAnim	= m_BarrierAttackObj.GetComponentInChildren<Animator>();
			if (barrierAnim != null)
				barrierAnim.speed	= 1f / ATK1_BLOW_WAIT;

			PlayAudio(SE_SHIELD_LOOP, null);

			time1	= ATK1_BLOW_WAIT;
			while (time1 > 0f) {
				time1	-= Time.deltaTime;
				
				m_Enemy.Move2D.SetDirection(0f, 0f);
				yield return 0;
			}

			// The collider is off during the dash and turned back on once the dash ends.
			m_Enemy.SetCollision2D(false);
			
			var	x1	= m_X;
			var	x2	= 0f;
			if (m_RelPlayerX > 0f) {
				x2	= 2.5f;
				StartCoroutine(SetDirection(1f));
			} else {
				x2	= -2.5f;
				StartCoroutine(SetDirection(-1f));
			}
			
			// Keeps maxTime from being 0, which would make the rate a division by zero. Example:
			// starting at 2.5 gives a target of 2.525 and a dash of 0.005 s at the default speed.
			if (x2 == x1)
				x2	*= 1.01f;
			
			// Dash length in seconds. Example: from -1 to 2.5 at speed 1, |3.5| * 0.2 = 0.7 s.
			var	maxTime	= Mathf.Abs(x2 - x1) * 0.2f / ATK1_BLOW_SPEED2;
			
			time1	= maxTime;
			var	z1		= m_Z;
			
			cChaseInterpolate.Function	eiq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInQuad);

			bool	hit = false;
			float	midZ = 3.75f;
			
			GameObject	bomb	= null;

			while (time1 > 0f) {
				time1	-= Time.deltaTime;
			
				float	rate	= (maxTime - time1) / maxTime;
			
				// Eases in from x1 to x2 as rate goes from 0 to 1, with depth pinned to where the
				// dash began.
				m_X = eiq(x1, x2 - x1, rate, 1f);
				m_Z	= z1;

				// Only one hit per dash. It needs the enemy within 0.5 lanes of the player, the
				// player inside the local depth range, and the player not jumping.
				if (!hit && Mathf.Abs(m_X - m_MakeMap.GetPlayerX()) < 0.5f) {
					var	pos1	= m_MakeMap.GetPlayer().transform.position;
					var	pos2	= transform.InverseTransformPoint(pos1);
					
					if (Mathf.Abs(pos2.z) < ATK1_BLOW_RANGE_Z && !m_MakeMap.IsJumping()) {
						// Shoves the player 15 units forward if its offset is below 3.75, or 15
						// back otherwise. The shove is cleared after the dash.
						m_MakeMap.ChasePlayer.ZposAdd	= m_MakeMap.ChasePlayer.PlayerOffsetZ < midZ ? 15f : -15f;
						
						var	playerTransform	= m_MakeMap.GetPlayer().transform;
						// A bomb object parented to the player carries the attack kind and the
						// deceleration. Its collision is set to the jump type, and it lives until
						// the dash ends.
						bomb				= Instantiate(m_Bomb_Org, playerTransform.position, playerTransform.rotation) as GameObject;
						bomb.transform.parent	= playerTransform;
						
						var	cai				= bomb.AddComponent<cChaseAttackInfo>();
						cai.m_Kind			= cChaseStageParam.eStageParamKind.ENEMY_025_ATTACK1;
						cai.m_SpeedDeceleration	= ATK1_DECELERATION;
						
						var	cc				= bomb.GetComponentInChildren<cChaseCollision>();
						cc.m_Type			= cChaseCollision.eType.TYPE_JUMP;

						hit					= true;
					}
				}
				ResetCollision2D();
				yield return 0;
			}
			m_MakeMap.ChasePlayer.ZposAdd	= 0;
			m_Enemy.SetCollision2D(true);
			StartCoroutine(SetDirection(0f));//くるんて戻す
			Destroy(bomb);

			m_Enemy.m_Invincible	= false;

			StopAudio(SE_SHIELD_LOOP);

			if (m_BarrierAttackObj != null)
				barrierAnim.SetBool("FadeOut", true);

			m_Enemy.FreezeCancel	= false;
			m_Enemy.SuctionCancel	= false;

			time1	= ATK1_FADE_WAIT;
			while (time1 > 0f) {
				time1	-= Time.deltaTime;
				
				m_Enemy.Move2D.SetDirection(0f, 0f);
				yield return 0;
			}
		}
		// Every path through attack 1, hit or miss, ends with the retreat and the kill state.
		yield return StartCoroutine(ActionReturn());
		m_Enemy.Move2D.SetDirection(0f, 0f);
		m_Enemy.m_Eai	= cChaseEnemy025.eEAI.EAI_KILL;
		yield break;
	}


	/// <summary>
	/// Steers the flock. Only the leader computes a force. In x it accelerates toward the target
	/// lane; once past it, it slows until force.x changes sign, then flips both direction and
	/// target to head for the other side. In z it accelerates toward targetZ outside a ±1 band and
	/// halves force.y inside it.
	/// </summary>
	void MoveFlock(ref float direction, ref float target, Vector2 speed, Vector2 accel, float targetZ, float rot)
	{
		if (m_Flock.m_IsLeader) {
			Vector3 force	= m_Flock.m_Force;
			float x = m_Flock.m_FlockCenter.x;
			float z = m_Flock.m_FlockCenter.y;
			if (direction < 0f) {
				if (target < x) {
					if (force.x > -speed.x)
						force.x	-= Time.deltaTime * accel.x;
				} else {
					if (force.x < 0f)
						force.x	+= Time.deltaTime * accel.x;
					else {
						direction	= -direction;
						target		= -target;
					}
				}
			} else {
				if (target > x) {
					if (force.x < speed.x)
						force.x	+= Time.deltaTime * accel.x;
				} else {
					if (force.x > 0f)
						force.x	-= Time.deltaTime * accel.x;
					else {
						direction	= -direction;
						target		= -target;
					}
				}
			}
			
			// Only the z target is multiplied by m_ScaleZ before it is compared with the flock
			// centre; the x target is compared as given.
			float tarZ = targetZ * m_ScaleZ;
			if (tarZ > z + 1f) {
				if (force.y < speed.y)
					force.y	+= Time.deltaTime * accel.y;
			}
			else if (tarZ < z - 1f) {
				if (force.y > -speed.y)
					force.y	-= Time.deltaTime * accel.y;
			}
			else
				force.y	*= 0.5f;
			
			int	index = m_Flock.GetFlockIndex();
			m_Flock.SetFlockForce(index, force);
			m_Flock.SetFlockRotation(index, rot);
		}

		// Every member, leader or not, sets its lean from force.x / speed.x. Example: a force of 1
		// with a speed of 2 gives 0.5.
		SetAnimFloat(STATE_DIR, m_Flock.m_Force.x / speed.x);
	}

	/// <summary>
	/// Distance, in collider units, from the enemy to the boss strike point. That point is at the
	/// boss's lane and ATK3_TARGET_POS_Z1 from the boss depth. Example: one lane apart at scale 2
	/// with no depth gap gives 2.
	/// </summary>
	private float GetBossDistance()
	{
		float x = m_X;
		float bx = m_MakeMap.GetBoss().m_X;
		float z = m_Z;
		float bz = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;
		float distX = (bx - x) * m_ScaleX;
		float distZ = (bz - z) * m_ScaleZ;
		return Mathf.Sqrt(distX * distX + distZ * distZ);
	}

	/// <summary>
	/// Flocks toward a depth near the boss for at least waitVal seconds, or 0.1 s if waitVal is 0.
	/// After that it re-checks every 0.2 s and leaves only when GetFlockSleep(-1) is 0, this enemy
	/// is Nearest, and the boss is closer than ATK3_DISTANCE_MAX.
	/// </summary>
	private IEnumerator Attack3Move(float waitVal)
	{
		float time1 = waitVal;
		if (time1 == 0f)
			time1 = 0.1f;
		while (time1 > 0 && m_Enemy.CurrentHP > 0) {
			if (time1 > 0f) {
				time1 -= Time.deltaTime;
				// 実行中はここ、Flock で出会ったら移動
				if (time1 <= 0f) {
					if (m_Flock.GetFlockSleep(-1) == 0 && m_Flock.Nearest) {	// 自分が一番近くて誰も行ってなかったら
						float dist = GetBossDistance();
						if (dist < ATK3_DISTANCE_MAX)
							break;
					}
					time1 = 0.2f;
				}
			}
			float zt = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_ZC;
			MoveFlock(ref m_direction, ref m_target, new Vector2(ATK3_MOVE_SPEEDX, ATK3_MOVE_SPEEDZ), new Vector2(ATK3_MOVE_ACCELX, ATK3_MOVE_ACCELZ), zt, ATK3_ROT_SPEED);
			
			if (m_Flock.m_IsLeader) {
				// The leader passes the boss strike point in collider units so that the flock can
				// choose its nearest member.
				Vector3 t = new Vector3(m_MakeMap.GetBoss().m_X * m_ScaleX, (m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1) * m_ScaleZ, 0f);
				m_Flock.GetNearestFlock(-1, t);	// 自分が行くもの
			}

			UpdateLockOn();
			yield return StartCoroutine(CheckWallAttack());
		}
	}

	/// <summary>
	/// Kept as fields so MoveFlock's flips carry over between the separate Attack3Move coroutine
	/// runs.
	/// </summary>
	private float m_direction = 0f;
	private float m_target = 0f;
	/// <summary>
	/// Charge on the boss point. The enemy enters, joins flock ATK3_FLOCK_ID and flocks until
	/// picked. Each cycle it eases onto the boss strike point, holds the attack pose, feints,
	/// lunges nearer, fires a bullet, eases back, and then flocks again. When it exits with HP 0,
	/// it leaves the flock and sinks to ATK3_POS_Z2.
	/// </summary>
	private IEnumerator ActionAttack3()
	{
		m_Enemy.m_Type	= cChaseEnemy.eAIType.AI_PATTERN1;
		// Z 奥から手前まで移動してくる
		yield return StartCoroutine(ActionMoveIn(ATK3_POS_Z1));
		yield return 0;

		// 移動開始地点決め
		m_direction = UnityEngine.Random.Range(0, 2) == 0 ? -1f : 1f;
		float px = m_MakeMap.GetPlayerX();
		float last_x = m_X;
		m_target = 0f;
		if (m_direction < 0f) {
			m_target = -2f;
		} else {
			m_target = 2f;
		}
		
		m_Flock = gameObject.AddComponent<mbChaseFlock>();
		m_Flock.SetParam(ATK3_FLOCK_SEPARATION, ATK3_FLOCK_ALIGNMENT, ATK3_FLOCK_COHESION);
		m_Flock.m_MakeMap = m_MakeMap;
		m_Flock.AddFlock(m_Enemy, ATK3_FLOCK_ID);
		
		yield return StartCoroutine(Attack3Move(ATK3_MOVE_TIME1));
		
		// ここから攻撃、ボススペシャル終るまで１サイクル
		float time1 = 0f;
		cChaseInterpolate.Function	eioq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		cChaseInterpolate.Function	eiq	 = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInQuad);
		cChaseInterpolate.Function	eoq  = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseOutQuad);
		
		while (m_Enemy.CurrentHP > 0) {
			// Put to sleep while this member is on its attack run, and woken before it rejoins the
			// movement.
			m_Flock.Sleep = true;
			
			var	x1 = m_X;
			var	x2 = m_MakeMap.GetBoss().m_X;
			var	z1 = m_Z;
			var	z2 = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;
			// Approach time grows with distance. Example: 10 units at scale 0.5 gives 5 s. A
			// distance of 0 gives 0, so the approach loop is skipped.
			float	timeMax	= GetBossDistance() * ATK3_TIME_SCALE;

			time1	= timeMax;
			m_Freezed	= false;

			// A single pass. Each break on a freeze skips the remaining steps and goes straight to
			// the flock move.
			do {
				while (time1 > 0f && m_Enemy.CurrentHP > 0 && !m_Freezed) {
					time1	-= Time.deltaTime;
					float	rate	= Mathf.Clamp01((timeMax - time1) / timeMax);
					
					x2	= m_MakeMap.GetBoss().m_X;
					z2	= m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;

					// The endpoint is re-read every frame, so the ease tracks the boss as it
					// moves.
					m_X	= eioq(x1, x2 - x1, rate, 1f);
					m_Z	= eioq(z1, z2 - z1, rate, 1f);

					SetAnimFloat(STATE_DIR, Mathf.Clamp01(m_Flock.m_Velocity.x * 0.2f));

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}
				if (m_Freezed)
					break;
				
				SetAnimBool(STATE_ATTACK03, true);
				
				time1	= ATK3_ATTACK_TIME1;
				while (time1 > 0f && m_Enemy.CurrentHP > 0 && !m_Freezed) {
					time1	-= Time.deltaTime;
					float	rate	= Mathf.Clamp01((ATK3_ATTACK_TIME1 - time1) / ATK3_ATTACK_TIME1);
					m_X	= m_MakeMap.GetBoss().m_X;	// 必殺技の位置に横と縦を固定する
					m_Z	= m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}
				SetAnimBool(STATE_ATTACK03, false);
				if (m_Freezed)
					break;
				// フェイント
				time1	= ATK3_ATTACK_TIME2;
				while (time1 > 0f && m_Enemy.CurrentHP > 0 && !m_Freezed) {
					time1	-= Time.deltaTime;
					float	rate	= Mathf.Clamp01((ATK3_ATTACK_TIME2 - time1) / ATK3_ATTACK_TIME2);
					m_X	= m_MakeMap.GetBoss().m_X;	// 必殺技の位置に横と縦を固定する
					m_Z	= m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}
				if (m_Freezed)
					break;
				// アタック
				time1	= ATK3_ATTACK_TIME3;
				x1 = m_X;
				z1 = m_Z;
				while (time1 > 0f && m_Enemy.CurrentHP > 0 && !m_Freezed) {
					time1	-= Time.deltaTime;
					float	rate	= Mathf.Clamp01((ATK3_ATTACK_TIME3 - time1) / ATK3_ATTACK_TIME3);

					x2	= m_MakeMap.GetBoss().m_X;	// 必殺技の位置に横と縦を固定する
					z2	= m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z2;
					m_X	= eiq(x1, x2 - x1, rate, 1f);
					m_Z	= eiq(z1, z2 - z1, rate, 1f);

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}
				if (m_Freezed)
					break;
				
				// 弾発射
				if (m_Enemy.CurrentHP > 0) {
					// Spawns the bullet at depth ATK3_TARGET_POS_Z3 under the map. Only when an
					// object comes back is it tagged as attack 3 and registered with the map.
					cChaseBulletE0255	enemy = new cChaseBulletE0255(m_MakeMap.gameObject);
					if (enemy != null) {
						GameObject	obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, 0f, 0f, ATK3_TARGET_POS_Z3, this);
						if (obj != null) {
							var	cai				= obj.AddComponent<cChaseAttackInfo>();
							cai.m_Kind			= cChaseStageParam.eStageParamKind.ENEMY_025_ATTACK3;
							cai.m_SpeedDeceleration	= ATK3_DECELERATION;
							
							m_MakeMap.AddBullets(enemy);
						}
					}
				}
				
				// 自分の位置に戻る
				time1	= ATK3_BACK_TIME;
				x1 = m_X;
				z1 = m_Z;
				while (time1 > 0f && m_Enemy.CurrentHP > 0 && !m_Freezed) {
					time1	-= Time.deltaTime;
					float	rate	= Mathf.Clamp01((ATK3_BACK_TIME - time1) / ATK3_BACK_TIME);

					x2	= m_MakeMap.GetBoss().m_X;	// 必殺技の位置に横と縦を固定する
					z2	= m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;
					m_X	= eoq(x1, x2 - x1, rate, 1f);
					m_Z	= eoq(z1, z2 - z1, rate, 1f);
					
					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}
			} while (false);
			
			m_Flock.Sleep = false;
			yield return StartCoroutine(Attack3Move(ATK3_MOVE_TIME2));
		}
		
		// The retreat runs only when HP is exactly 0. Other exits go straight to the kill state.
		if (m_Enemy.CurrentHP == 0) {
			m_Flock.RemoveFlock();
			
			float	x1 = m_X;
			float	z1 = m_Z;
			
			time1	= ATK3_DEAD_TIME;
			while (time1 > 0f) {
				time1	-= Time.deltaTime;
				float	rate	= Mathf.Clamp01((ATK3_DEAD_TIME - time1) / ATK3_DEAD_TIME);
				m_X	= x1;
				m_Z	= Mathf.Lerp(z1, ATK3_POS_Z2, rate);
				
				UpdateLockOn();
				ResetCollision2D();
				yield return StartCoroutine(CheckWallAttack());
			}
		}
		m_Enemy.m_Eai	= cChaseEnemy025.eEAI.EAI_KILL;
		yield break;
	}

	/// <summary>
	/// Advances the attack clock by deltaTime and fires each event in the one frame where the clock
	/// crosses its threshold. Example: 0.38 + 0.03 crosses 0.4 and fires the trigger. Because
	/// ActionAttack4 resets the clock each cycle, each event fires once per cycle.
	/// </summary>
	private void CheckAtk4(ref float curTime, float deltaTime)
	{
		// きっかけメッセージ
		if (curTime < ATK4_ACT_TIME && curTime + deltaTime >= ATK4_ACT_TIME) {
			SetAnimTrigger(STATE_ATTACK04);
		}
		// 火炎放射エフェクト
		if (curTime < ATK4_FIRE_EF_TIME && curTime + deltaTime >= ATK4_FIRE_EF_TIME) {
			cChaseBulletE0253	enemy = new cChaseBulletE0253(m_MakeMap.gameObject);
			if (enemy != null) {
				Vector3 startPos = new Vector3(m_X + ATK4_FIRE_POS_X, ATK4_FIRE_POS_Y, m_Z + ATK4_FIRE_POS_Z);
				// The flame arcs from an offset on the enemy to the boss point ATK4_TARGET_POS_Z
				// from the boss depth. The arc's apex is at the midpoint at height
				// ATK4_FIRE_TOP_Y, and the flight takes ATK4_THROWING_TIME.
				Vector3 targetPos = new Vector3(m_MakeMap.GetBoss().m_X, ATK4_TARGET_POS_Y, m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK4_TARGET_POS_Z);
				Vector3 centerPos = new Vector3((startPos.x + targetPos.x) * 0.5f, ATK4_FIRE_TOP_Y, (startPos.z + targetPos.z) * 0.5f);
				
				GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, startPos, centerPos, targetPos, ATK4_THROWING_TIME, 0f, this);
				m_MakeMap.AddBullets(enemy);
			}
		}
		curTime	= curTime + deltaTime;
	}

	/// <summary>
	/// Flock and fire. After entering to ATK4_POS_Z1 and joining flock ATK4_FLOCK_ID, it alternates
	/// a move phase with an attack phase driven by CheckAtk4 until HP runs out. It then sinks to
	/// ATK4_POS_Z2 if HP is exactly 0 and marks itself for kill.
	/// </summary>
	private IEnumerator ActionAttack4()
	{
		m_Enemy.m_Type	= cChaseEnemy.eAIType.AI_PATTERN1;
		
		// Z 奥から手前まで移動してくる
		yield return StartCoroutine(ActionMoveIn(ATK4_POS_Z1));
		yield return 0;
		
		// 移動開始地点決め
		float direction = UnityEngine.Random.Range(0, 2) == 0 ? -1f : 1f;
		float px = m_MakeMap.GetPlayerX();
		float last_x = m_X;
		float target = 0f;
		if (direction < 0f) {
			target = -2.5f;
		} else {
			target = 2.5f;
		}
		
		// 編隊システム開始
		m_Flock = gameObject.AddComponent<mbChaseFlock>();
		m_Flock.SetParam(ATK4_FLOCK_SEPARATION, ATK4_FLOCK_ALIGNMENT, ATK4_FLOCK_COHESION);
		m_Flock.m_MakeMap = m_MakeMap;
		m_Flock.AddFlock(m_Enemy, ATK4_FLOCK_ID);
		
		while (m_Enemy.CurrentHP > 0) {
			float time1 = ATK4_MOVE_TIME;
			while (time1 > 0 && m_Enemy.CurrentHP > 0) {
				int count = m_Flock.GetFlockCount(-1);
				// The move timer only runs in two cases: when the flock has one member within 1
				// unit of ATK4_POS_Z1, or when m_Z is above ATK4_POS_ZA. Example: with three
				// members at z = 20, the timer pauses.
				if (count == 1 && m_Z > ATK4_POS_Z1 - 1f)
					time1 -= Time.deltaTime;
				else if (m_Z > ATK4_POS_ZA)
					time1 -= Time.deltaTime;
				MoveFlock(ref direction, ref target, new Vector2(ATK4_MOVE_SPEEDX, ATK4_MOVE_SPEEDZ), new Vector2(ATK4_MOVE_ACCELX, ATK4_MOVE_ACCELZ), ATK4_POS_Z1, ATK4_ROT_SPEED);
				
				UpdateLockOn();
				yield return StartCoroutine(CheckWallAttack());
			}
			
			// ここから攻撃、攻撃終るまで１サイクル
			float curTime	= 0f;
			time1	= ATK4_ATTACK_TIME;
			while (time1 > 0f && m_Enemy.CurrentHP > 0) {
				time1	-= Time.deltaTime;
				CheckAtk4(ref curTime, Time.deltaTime);

				UpdateLockOn();
				yield return StartCoroutine(CheckWallAttack());
			}
		}
		
		if (m_Enemy.CurrentHP == 0) {
			m_Flock.RemoveFlock();
			
			float	x1 = m_X;
			float	z1 = m_Z;
			
			float	time1	= ATK4_BACK_TIME;
			while (time1 > 0f) {
				time1	-= Time.deltaTime;
				float	rate	= Mathf.Clamp01((ATK4_BACK_TIME - time1) / ATK4_BACK_TIME);
				m_X	= x1;
				m_Z	= Mathf.Lerp(z1, ATK4_POS_Z2, rate);
				
				UpdateLockOn();
				ResetCollision2D();
				yield return StartCoroutine(CheckWallAttack());
			}
		}

		m_Enemy.m_Eai	= cChaseEnemy025.eEAI.EAI_KILL;
		yield break;
	}

	/// <summary>
	/// Blends the lean parameter on both animators from the bike animator's current value to val
	/// over 0.5 s. Mathf.Lerp clamps the rate, so overshoot on the last frame is harmless.
	/// </summary>
	private IEnumerator SetDirection(float val)
	{
		var	val0	= m_Anims[0].GetFloat(STATE_DIR);

		var	time1	= 0.5f;
		while (time1 > 0f) {
			time1	-= Time.deltaTime;
			
			var	rate	= (0.5f - time1) / 0.5f;

			SetAnimFloat(STATE_DIR, Mathf.Lerp(val0, val, rate));
			yield return 0;
		}
	}
	
	/// <summary>
	/// Delayed hit for attack 5. After ATK5_ONE_TIME2 it attaches a bomb to the player, tagged as
	/// attack 2 with ATK5_DECELERATION, and removes it 0.1 s later.
	/// </summary>
	private IEnumerator ActionAttack5A()
	{
		yield return new WaitForSeconds(ATK5_ONE_TIME2);
		
		var	playerTransform	= m_MakeMap.GetPlayer().transform;
		var	bomb			= Instantiate(m_Bomb_Org, playerTransform.position, playerTransform.rotation) as GameObject;
		bomb.transform.parent	= playerTransform;
		
		var	cai				= bomb.AddComponent<cChaseAttackInfo>();
		cai.m_Kind			= cChaseStageParam.eStageParamKind.ENEMY_025_ATTACK2;
		cai.m_SpeedDeceleration	= ATK5_DECELERATION;

		yield return new WaitForSeconds(0.1f);
		Destroy(bomb);
	}

	/// <summary>
	/// Aim test. The player's local position must be within ATK5_FIRE_DISTANCE sideways and within
	/// half of ATK5_FIRE_ANGLE of the local x axis on its own side. Example: local (0.5, 0, 0.02)
	/// is about 2.3°, which is inside 5°. It also records the side and the cone half-width, about
	/// 0.087 with the defaults.
	/// </summary>
	bool AimOk()
	{
		if (ATK5_FIRE_TIME == 0f)
			return false;
		
		var vec		= m_MakeMap.GetPlayer().transform.position;
		var vec2	= transform.InverseTransformPoint(vec);
		m_RelPlayerX	= vec2.x;
		
		m_RangeZ	= Mathf.Tan(Mathf.Deg2Rad * ATK5_FIRE_ANGLE * 0.5f) * ATK5_FIRE_DISTANCE;
		
		float arc = 0f;
		if (vec2.x > 0f)
			arc = Mathf.Atan2(vec2.z, vec2.x) * Mathf.Rad2Deg;
		else
			arc = Mathf.Atan2(-vec2.z, -vec2.x) * Mathf.Rad2Deg;
		
		return Mathf.Abs(vec2.x) < ATK5_FIRE_DISTANCE && Mathf.Abs(arc) < ATK5_FIRE_ANGLE * 0.5f;
	}

	/// <summary>
	/// Gunner. After the approach it stops. If the player is in the cone, it shows a range marker
	/// on the player's side and aims for ATK5_AIM_TIME, then checks again. Only if the player is
	/// still in the cone does it flash the muzzle and start the delayed hit. It always retreats and
	/// marks itself for kill.
	/// </summary>
	private IEnumerator ActionAttack5()
	{
		m_Enemy.m_Type	= cChaseEnemy.eAIType.AI_PATTERN1;

		yield return StartCoroutine(ActionOutward());
		if (checkStopEnemyUpdate())
			yield break;
		
		m_Enemy.Move2D.SetDirection(0f, 0f);
		StartCoroutine(SetDirection(0f));
		
		if (AimOk()) {
			m_Enemy.FreezeCancel	= true;

			m_AttackRangeObj			= Instantiate(m_AttackRange_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			m_AttackRangeObj.transform.parent	= gameObject.transform;
			
			GameObject	muzzleOrg	= null;
			string		attackState	= string.Empty;
			if (m_RelPlayerX > 0f) {
				attackState	= STATE_ATTACK07_R;
				muzzleOrg	= m_MuzzleFlare_R_00Org;
			} else {
				attackState	= STATE_ATTACK07_L;
				muzzleOrg	= m_MuzzleFlare_L_00Org;
			}
			SetAnimBool(attackState, true);
			
			Transform	controlTrans	= null;
			Transform	scaleTrans		= null;
			
			// ここで取得しなければならんちょべ　初期化タイミングがちげーちょべ！
			var	transforms	= m_AttackRangeObj.GetComponentsInChildren<Transform>();
			foreach (var t in transforms) {
				if (t.name == "control")
					controlTrans	= t;
				else if (t.name == "pos_scale_control")
					scaleTrans		= t;
			}
			
			// Turns the marker to face the player's side, ±90° about y.
			if (m_RelPlayerX > 0f)
				controlTrans.localEulerAngles	= new Vector3(0f, 90f, 0f);
			else
				controlTrans.localEulerAngles	= new Vector3(0f, -90f, 0f);
			
			// Sizes the marker to the cone: the width is twice the half-width and the length is
			// the fire distance.
			scaleTrans.localScale	= new Vector3(m_RangeZ * 2f, 1f, ATK5_FIRE_DISTANCE);

			var	anim1	= m_AttackRangeObj.GetComponentInChildren<Animator>();
			if (anim1 != null)
				anim1.speed	= 1f / ATK5_AIM_TIME;

			float	time1	= ATK5_AIM_TIME;
			while (time1 > 0f && m_Enemy.CurrentHP > 0) {
				time1	-= Time.deltaTime;

				m_Enemy.Move2D.SetDirection(0f, 0f);

				UpdateLockOn();
				yield return 0;
			}
			if (checkStopEnemyUpdate())
				yield break;

			// The second check decides hit or miss, and TARGET_INSITE tells the animators which
			// one it was.
			bool	aim	= AimOk();
			SetAnimBool(STATE_TARGET_INSITE, aim);
			SetAnimBool(attackState, false);
			if (aim) {
				StartCoroutine(ActionAttack5A());
				
				var	obj1		= Instantiate(muzzleOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				obj1.transform.parent	= gameObject.transform;
				
				time1	= ATK5_ONE_TIME;
				while (time1 > 0f && m_Enemy.CurrentHP > 0) {
					time1	-= Time.deltaTime;
					
					m_Enemy.Move2D.SetDirection(0f, 0f);
					UpdateLockOn();
					yield return 0;
				}
				
				if (checkStopEnemyUpdate())
					yield break;
			}
			SetAnimBool(STATE_TARGET_INSITE, false);

			m_Enemy.FreezeCancel	= false;
		}

		yield return StartCoroutine(ActionReturn());
		m_Enemy.Move2D.SetDirection(0f, 0f);
		m_Enemy.m_Eai	= cChaseEnemy025.eEAI.EAI_KILL;
		yield break;
	}
	
	
	/// <summary>
	/// Loads the shared prefabs once, until unload is called. It must run before an enemy starts,
	/// because Start and the attacks instantiate these originals.
	/// </summary>
	public static void preload()
	{
		if (!m_Loaded) {
			string fileName = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab";
			m_Eff_Aria_Demo_00Org = cResources.Load(fileName, typeof(GameObject)) as GameObject;
			fileName = EFFPATH + "Eff_ne009_002_AttackRange_00.prefab";
			m_AttackRange_00Org = cResources.Load(fileName) as GameObject;
			fileName = EFFPATH + "Eff_ne009_002_MuzzleFlare_L_00.prefab";
			m_MuzzleFlare_L_00Org = cResources.Load(fileName) as GameObject;
			fileName = EFFPATH + "Eff_ne009_002_MuzzleFlare_R_00.prefab";
			m_MuzzleFlare_R_00Org = cResources.Load(fileName) as GameObject;
			fileName = EFFPATH + "Eff_ne009_002_Bomb.prefab";
			m_Bomb_Org = cResources.Load(fileName) as GameObject;
			string magicfileName = EFFPATH + "Eff_ne009_002_BarrierAttack_00.prefab";
			m_BarrierAttack_00Org= cResources.Load(magicfileName) as GameObject;
			string se_name = "Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab";
			m_SeObjOrg = cResources.Load(se_name, typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
	}
	
	/// <summary>
	/// Clears only the aria and sound originals along with the flag. The next preload reloads every
	/// prefab.
	/// </summary>
	public static void unload()
	{
		m_Eff_Aria_Demo_00Org = null;
		m_SeObjOrg = null;
		m_Loaded = false;
	}

	/// <summary>
	/// Runs only when the sound prefab exists. It waits a random 0.2 to 0.6 s, then starts the
	/// engine loop and shows the lock-on marker.
	/// </summary>
	private IEnumerator StartAction()
	{
		yield return new WaitForSeconds(UnityEngine.Random.Range(0.2f, 0.6f));
		PlayAudio(SE_ENGINE_LOOP);
		if (m_Enemy != null) {
			m_Enemy.SetVisibleLockOn(true);
		}
	}
	
	// Use this for initialization
	void Start ()
	{
		// Lane and depth scales that convert between m_X/m_Z and collider space.
		if (m_MakeMap != null) {
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
		}
		
		// A fresh two-slot array. A slot stays null if its visual object is not assigned.
		m_Anims	= new Animator[2];
		if (m_BikeObject != null) {
			m_SeBody	= m_BikeObject;
			m_Anims[0]	= m_BikeObject.GetComponent<Animator>();
		}
		if (m_HumanObject != null) {
			m_Anims[1]	= m_HumanObject.GetComponent<Animator>();
		}
		
		if (m_MakeMap != null) {	// instantiate と MakeMap の Update の間に行う
			// Kinds 01, 02, 03 and 04 map to attacks 1, 5, 3 and 4. Any other kind starts no
			// routine.
			switch (m_Enemy.m_Kind) {
			case cChaseItem.eItemKind.ENEMY_025_01:
				// ムキムキグッジョブ
				StartCoroutine(ActionAttack1());
				break;
			case cChaseItem.eItemKind.ENEMY_025_02:
				// マシンガン
				StartCoroutine(ActionAttack5());
				break;
			case cChaseItem.eItemKind.ENEMY_025_03:
				// 突撃
				StartCoroutine(ActionAttack3());
				break;
			case cChaseItem.eItemKind.ENEMY_025_04:
				// 砲撃
				StartCoroutine(ActionAttack4());
				break;
			}
		}
		if (m_SeObjOrg != null) {
			var SeObj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			SeObj.transform.parent	= gameObject.transform;

			// Every animator object under the enemy, the bike included, gets a cChaseAudioClip
			// that points at this sound object. That is what makes PlayAudio and StopAudio work.
			var anims = gameObject.GetComponentsInChildren<Animator>();
			foreach (var anim in anims) {
				var audioClip = anim.gameObject.AddComponent<cChaseAudioClip>();
				if (audioClip != null)
					audioClip.m_ReferAudioObj = SeObj;
			}
			StartCoroutine(StartAction());
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// With no map the scales are 0, so returning here also avoids dividing by them.
		if (m_MakeMap == null)
			return;
		
		// Routines that write m_X/m_Z resume after Update in the same frame and push their values
		// back with ResetCollision2D.
		Vector3 vec	= m_Enemy.Collision2D.transform.position;
		m_X = vec.x / m_ScaleX;
		m_Z = vec.y / m_ScaleZ;

		// While the race is closing, it stops the engine and removes any barrier or range effect
		// still alive.
		if (m_MakeMap.IsRaceStatClosing()) {
			if (m_BikeAS != null) {
				m_BikeAS.Stop();
				m_BikeAS = null;
			}

			if (m_BarrierAttackObj != null) {
				Destroy(m_BarrierAttackObj);
				m_BarrierAttackObj = null;
			}

			if (m_AttackRangeObj != null) {
				Destroy(m_AttackRangeObj);
				m_AttackRangeObj = null;
			}
		}
		
		// Run every frame mainly for its side effect: starting ActionDead once the enemy dies.
		checkStopEnemyUpdate();
	}
	
	// 破棄されたときに呼び出されます
	void OnDestroy()
	{
	    if (m_BikeAS != null) {
			m_BikeAS.Stop();
		}
	}

	/// <summary>
	/// Does nothing when m_SeBody is unset or has no cChaseAudioClip.
	/// </summary>
	public void PlayAudio(string str, GameObject targetObj = null)
	{
		if (m_SeBody != null) {
			var audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if (audioClip != null)
				audioClip.PlayAudioTarget(str, targetObj, false);
		}
	}

	public void StopAudio(string str)
	{
		if (m_SeBody != null) {
			var audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if (audioClip != null) {
				audioClip.StopAudio(str);
			}
		}
	}

	/// <summary>
	/// Returns true when routines should stop. A closing race returns true only. HP 0 or the DEAD
	/// state also starts ActionDead, which m_deadedEnemy limits to one run.
	/// </summary>
	private bool checkStopEnemyUpdate()
	{
		if (m_MakeMap != null) {
			if (m_MakeMap.IsRaceStatClosing()) {
				return true;
			}
		}
		
		if (m_Enemy != null) {
			if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD) {
				StartCoroutine(ActionDead());
				return true;
			}
		}
		return false;
	}

}
