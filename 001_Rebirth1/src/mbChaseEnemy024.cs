/*
 * Moves one enemy rider in the chase stage through one of five scripted movement-and-attack
 * patterns, chosen in Start from the enemy's kind. The pattern coroutines either write the lane
 * coordinates m_X and m_Z and push them into the Collision2D object, or steer through Move2D.
 * Update reads the Collision2D position back every frame, so that object holds the position the
 * rest of the code sees. Smaller coroutines for jump-in, move-in, flocking and firing are chained
 * with yield StartCoroutine, and they check liveness and freeze state between frames. A finished
 * pattern sets m_Eai to EAI_KILL, and checkStopEnemyUpdate starts a once-only death retreat when
 * HP hits zero or the state turns DEAD.
 */
using Rebirth1.Chase;
using Rebirth1.Sys;
using System.Collections;
using UnityEngine;

/// <summary>
/// 敵024.
/// 総合.
/// </summary>
public class mbChaseEnemy024 : MonoBehaviour
{
	/// <summary>
	/// Folder prefix joined to the effect prefab file names in preload.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_001/";

	//ANIM
	public string FRONT_TIRE = "front_tire";
	public string REAR_TIRE = "rear_tire";
	public string BIKE_BODY_NAME = "bi_002_008_body";
	public string SE_ENGINE_LOOP = "se_chase_shinra_zako_engine_loop";
	public string SE_EXPLOSION_GRENADE = "se_chase_shinra_zako_explosion_grenade";
	public string SE_LASER_LOOP = "se_chase_shinra_zako_laser_loop";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string STATE_DIR = "Direction";
	public string STATE_SPEED = "Speed";
	public string STATE_ENABLE_JUMP = "Enable_Jump";
	public string STATE_ENABLE_JUMP2 = "Enable_Jump_2";
	public string STATE_ENABLE_SLIDE = "Enable_Slide";
	public string STATE_ATTACK01 = "Attack01";
	public string STATE_ATTACK02 = "Attack01";
	public string STATE_ATTACK03 = "Attack01";
	public string STATE_ATTACK04 = "Attack01";
	public string STATE_DAMAGE_L = "damage_left";
	public string STATE_DAMAGE_R = "damage_right";
	public string STATE_DEATH_L = "Death_Left";
	public string STATE_DEATH_R = "Death_Right";
	public string STATE_ATTACK07_R = "Attack007_R";   // 索敵 Right
	public string STATE_ATTACK07_L = "Attack007_L";   // 索敵 Left
	public string STATE_TARGET_INSITE = "Target_Insite"; // 交戦ステート

	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT = 5f;

	/// <summary>
	/// Start and end points of the jump-in arc, in lane units. Patterns 1 and 2 overwrite
	/// JUMP_IN_X2, and pattern 1 overwrites JUMP_IN_WAIT2, before they call ActionJumpIn, so these
	/// public values change at run time.
	/// </summary>
	public float JUMP_IN_X1 = 5f;
	public float JUMP_IN_X2 = 2.5f;
	public float JUMP_IN_Z1 = -5f;
	public float JUMP_IN_Z2 = 30f;
	public float JUMP_IN_WAIT1 = 1.5f;
	public float JUMP_IN_WAIT2 = 1f;
	public float MOVE_IN_WAIT = 1f;
	/// <summary>
	/// Backward speed used by ActionDead. It sets both the Move2D direction and the retreat
	/// duration.
	/// </summary>
	public float DEAD_SPEED = 1f;

	//パターン1.
	public float ATK1_POS_Z1 = 60f;
	public float ATK1_POS_ZOFF = 10f;
	public float ATK1_POS_Z2 = 100f;
	/// <summary>
	/// Pattern 1 uses only the sign of ATK1_POS_X2 - ATK1_POS_X1 for the lean animation. With both
	/// at 0, Mathf.Sign returns 1.
	/// </summary>
	public float ATK1_POS_X1;
	public float ATK1_POS_X2;
	public float ATK1_SPEED_Z = 30f;
	public float ATK1_ACT_FIRE_TIME = 1f;
	/// <summary>
	/// The beam is released ATK1_FIRE_TIME seconds after the pattern starts. The attack animation
	/// is triggered ATK1_ACT_FIRE_TIME seconds before that, so with 2.1 and 1 the animation starts
	/// at 1.1 s.
	/// </summary>
	public float ATK1_FIRE_TIME = 2.1f;
	public float ATK1_JUMP_IN_WAIT2 = 2f;
	public float ATK1_BULLET_SPEED = 0.8f;
	public float ATK1_DECELERATION = 10f;

	//パターン2.
	public float ATK2_POS_Z1 = 60f;
	public float ATK2_POS_ZOFF = 10f;
	public float ATK2_POS_Z2 = -10f;
	public float ATK2_POS_X1;
	public float ATK2_POS_X2;
	public float ATK2_SPEED_Z = 20f;
	public float ATK2_MOVE_TIME = 4.5f;
	public float ATK2_FIRE_INTERVAL = 2f;
	public float ATK2_ACT_FIRE_TIME = 0.5f;
	/// <summary>
	/// Recomputed in ActionAttack2 as ATK2_FIRE_INTERVAL - ATK2_ACT_FIRE_TIME, giving 2 - 0.5 = 1.5
	/// s with the defaults. CheckAtk2 reads it, so it must be set before the first CheckAtk2 call.
	/// </summary>
	private float ATK2_ACT_TIME = 0.5f;
	/// <summary>
	/// Number of orbs pattern 2 throws. Each throw decrements a local copy, and firing stops at
	/// zero.
	/// </summary>
	public int ATK2_FIRE_NUM = 1;
	public float ATK2_FIRE_SE_TIME = 0.5f;
	public float ATK2_FIRE_POS_X = -0.1f;
	public float ATK2_FIRE_POS_Y = 1.3f;
	public float ATK2_FIRE_POS_Z = 0.3f;
	public float ATK2_FIRE_TOP_Y = 3f;
	public float ATK2_TARGET_POS_Y;
	public float ATK2_TARGET_POS_Z = 1f;
	public float ATK2_REFLECT_POS_Y = 0.5f;
	public float ATK2_REFLECT_POS_Z;
	public float ATK2_THROWING_TIME1 = 2f;
	public float ATK2_THROWING_TIME2 = 2f;
	public float ATK2_DECELERATION = 10f;
	/// <summary>
	/// When true, pattern 2 enters with the jump-in arc. Otherwise it uses the sideways feint of
	/// ActionMoveIn.
	/// </summary>
	public bool ATK2_JUMP;

	//パターン3.
	public float ATK3_POS_Z1 = 60f;
	public float ATK3_POS_Z2 = 30f;
	public float ATK3_DECELERATION = 10f;
	public float ATK3_MOVE_TIME1 = 3.5f;
	public float ATK3_ATTACK_TIME1 = 1f;
	public float ATK3_ATTACK_TIME2 = 0.5f;
	public float ATK3_ATTACK_TIME3 = 0.5f;
	public float ATK3_BACK_TIME = 0.5f;
	public float ATK3_DEAD_TIME = 1f;
	/// <summary>
	/// Seconds of approach per unit of distance returned by GetBossDistance. A distance of 20 gives
	/// a 10 s eased approach at 0.5.
	/// </summary>
	public float ATK3_TIME_SCALE = 0.5f;
	public float ATK3_MOVE_TIME2 = 3.5f;
	public float ATK3_MOVE_SPEEDX = 2f;
	public float ATK3_MOVE_ACCELX = 1f;
	public float ATK3_MOVE_SPEEDZ = 2f;
	public float ATK3_MOVE_ACCELZ = 1f;
	public float ATK3_DISTANCE_MAX = 30f;
	public float ATK3_ROT_SPEED = 1f;
	/// <summary>
	/// Z offsets from the boss: Z1 is the rest point behind the boss, Z2 is the lunge point, Z3 is
	/// the bullet spawn Z and ZC is the flocking target.
	/// </summary>
	public float ATK3_TARGET_POS_Z1 = -15f;
	public float ATK3_TARGET_POS_Z2 = -3f;
	public float ATK3_TARGET_POS_Z3 = -3f;
	public float ATK3_TARGET_POS_ZC = -3f;
	/// <summary>
	/// Flock group id. Enemies that share an id join the same mbChaseFlock group.
	/// </summary>
	public int ATK3_FLOCK_ID = 2403;
	public float ATK3_FLOCK_SEPARATION = 0.01f;
	public float ATK3_FLOCK_ALIGNMENT = 3f;
	public float ATK3_FLOCK_COHESION = 0.25f;

	//パターン4.
	public float ATK4_POS_Z1 = 60f;
	public float ATK4_POS_ZOFF = 10f;
	public float ATK4_POS_Z2 = -10f;
	/// <summary>
	/// Pattern 4's attack timer counts down once the enemy is past this Z, even when it is not
	/// alone in its flock.
	/// </summary>
	public float ATK4_POS_ZA = 25f;
	public float ATK4_MOVE_SPEEDX = 2f;
	public float ATK4_MOVE_ACCELX = 1f;
	public float ATK4_MOVE_SPEEDZ = 2f;
	public float ATK4_MOVE_ACCELZ = 1f;
	public float ATK4_ROT_SPEED = 1f;
	public float ATK4_MOVE_TIME = 3.5f;
	public float ATK4_BACK_TIME = 1f;
	public float ATK4_JUDGE_TIME = 0.5f;
	/// <summary>
	/// Length of each pattern 4 attack window. CheckAtk4 triggers the animation at ATK4_ACT_TIME
	/// and throws at ATK4_FIRE_EF_TIME inside this window.
	/// </summary>
	public float ATK4_ATTACK_TIME = 0.7f;
	public float ATK4_ACT_TIME = 0.4f;
	public float ATK4_FIRE_EF_TIME = 0.5f;
	public float ATK4_FIRE_SE_TIME = 0.5f;
	public float ATK4_FIRE_POS_X = -0.1f;
	public float ATK4_FIRE_POS_Y = 1.3f;
	public float ATK4_FIRE_POS_Z = 0.3f;
	public float ATK4_FIRE_TOP_Y = 3f;
	public float ATK4_TARGET_POS_Y;
	public float ATK4_TARGET_POS_Z = 1f;
	public float ATK4_THROWING_TIME = 2f;
	public int ATK4_FLOCK_ID = 2404;
	public float ATK4_FLOCK_SEPARATION = 0.01f;
	public float ATK4_FLOCK_ALIGNMENT = 3f;
	public float ATK4_FLOCK_COHESION = 0.125f;

	//パターン5.
	public float ATK5_MOVE_SPEED1 = 10f;
	public float ATK5_MOVE_SPEED_X = 1f;
	public float ATK5_MOVE_SPEED_Z = 1f;
	public float ATK5_FIRE_TIME = 1f;
	/// <summary>
	/// Aim cone of pattern 5: the player must be within this local X distance and inside this full
	/// angle in degrees, measured from the enemy's local X axis.
	/// </summary>
	public float ATK5_FIRE_DISTANCE = 1f;
	public float ATK5_FIRE_ANGLE = 10f;
	public float ATK5_AIM_TIME = 2f;
	public float ATK5_ONE_TIME = 0.53f;
	public float ATK5_ONE_TIME2 = 0.1f;
	public float ATK5_MOVE_SPEED2 = 10f;
	public float ATK5_POS_Z2 = -10f;
	public float ATK5_DECELERATION = 10f;

	// SE形名声
	private static string SE_NAME = "en_024001";

	/// <summary>
	/// Lane-to-collision scale factors, set in Start from the map. Collision X is m_X * m_ScaleX,
	/// and collision Y is m_Z * m_ScaleZ.
	/// </summary>
	private float m_ScaleX;
	private float m_ScaleZ;
	/// <summary>
	/// Lane coordinates. Update overwrites them every frame from the Collision2D position.
	/// </summary>
	public float m_X;
	public float m_Y;
	public float m_Z;
	private float Collision2DX
	{
		get { return m_Enemy.Collision2D.transform.position.x / m_ScaleX; }
	}

	private float Collision2DZ
	{
		get { return m_Enemy.Collision2D.transform.position.y / m_ScaleZ; }
	}

	/// <summary>
	/// Needed after any direct write to m_X or m_Z. Without it, the next Update would read the old
	/// collision position back and undo the move.
	/// </summary>
	private void ResetCollision2D()
	{
		// 当たり判定も同期させる
		m_Enemy.Collision2D.transform.position =
			new Vector3(
			m_X * m_ScaleX,
			m_Z * m_ScaleZ, 0f);
	}

	/// <summary>
	/// Writes each animator parameter to both entries (bike at index 0, rider at index 1) so the
	/// two models stay in step. Start fills the array.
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
	/// Static cache shared by every instance. preload fills it once, and unload clears the flag so
	/// that the next preload reloads.
	/// </summary>
	private static bool m_Loaded = false;
	private static GameObject m_LaserDrum_00Org = null;
	private static GameObject m_Eff_Aria_Demo_00Org = null;
	private static GameObject m_Jump_out_00Org = null;
	private static GameObject m_AttackRange_00Org = null;
	private static GameObject m_MuzzleFlare_L_00Org = null;
	private static GameObject m_MuzzleFlare_R_00Org = null;
	private static GameObject m_Bomb_Org = null;
	private static GameObject m_SeObjOrg = null;
	/// <summary>
	/// Set to the bike object in Start. PlayAudio plays sounds through the cChaseAudioClip attached
	/// to it.
	/// </summary>
	private GameObject m_SeBody = null;

	public cMakeMap m_MakeMap;
	public cChaseEnemy024 m_Enemy;

	public GameObject m_BikeObject;
	public GameObject m_HumanObject;
	public Animator[] m_Anims;
	public bool m_Lockon;
	/// <summary>
	/// Added only by patterns 3 and 4. The other patterns leave it null, and MoveFlock and
	/// Attack3Move require it.
	/// </summary>
	private mbChaseFlock m_Flock;
	private AudioSource m_BikeAS;
	private GameObject m_AttackRangeObj;
	/// <summary>
	/// Guards ActionDead. checkStopEnemyUpdate can start it every frame, and only the first run
	/// proceeds.
	/// </summary>
	private bool m_deadedEnemy;
	/// <summary>
	/// Set by CheckWallAttack after a freeze ends. Pattern 3 clears it before each attack sequence
	/// and aborts the sequence when it turns true.
	/// </summary>
	private bool m_Freezed;

	// パターン3.定数
	private float m_direction;
	/// <summary>
	/// Sweep state for pattern 3, kept in fields because Attack3Move runs as a separate iterator,
	/// and C# iterators cannot take ref parameters.
	/// </summary>
	private float m_target;

	// パターン5.定数
	private float m_RelPlayerX;
	private float m_RangeZ;

	// 生存チェック
	private bool IsAlive()
	{
		// Alive means the race is still in progress and HP is positive. Either failing makes the
		// movement coroutines stop.
		return m_MakeMap.IsRaceStatRace() && (m_Enemy.CurrentHP > 0);
	}

	/// <summary>
	/// While the enemy is frozen, holds the caller frame by frame with the lean animation centred.
	/// It then records the freeze in m_Freezed. It always yields at least one frame, so callers can
	/// use it as their per-frame wait.
	/// </summary>
	private IEnumerator CheckWallAttack()
	{
		if (m_Enemy.Freezed)
		{
			while (m_Enemy.Freezed)
			{
				SetAnimFloat(STATE_DIR, 0f);
				yield return 0;
			}

			m_Freezed = true;
		}

		yield return 0;
	}

	/// <summary>
	/// Runs alongside ActionJumpIn. It plays the second jump state for about 0.43 s, clears it, and
	/// about 0.47 s later spawns the jump-out effect parented to this enemy.
	/// </summary>
	private IEnumerator ActionJumpInLanding()
	{
		SetAnimBool(STATE_ENABLE_JUMP2, true);
		SetAnimFloat(STATE_SPEED, 1f);
		yield return new WaitForSeconds(0.43333f);

		SetAnimBool(STATE_ENABLE_JUMP2, false);
		SetAnimFloat(STATE_SPEED, 0f);
		yield return new WaitForSeconds(0.46666f);
		GameObject obj = Instantiate(m_Jump_out_00Org, transform.position, transform.rotation) as GameObject;
		obj.transform.parent = transform;
	}

	/// <summary>
	/// Two eased legs, each driven by a countdown turned into a 0-to-1 rate. With the defaults, leg
	/// one goes from (5, -5) to (2.5, 30) over 1.5 s; after 0.75 s the rate is 0.5. Leg two goes
	/// from there to (JUMP_IN_X2, targetZ) over JUMP_IN_WAIT2.
	/// </summary>
	private IEnumerator ActionJumpIn(float targetZ)
	{
		float time1 = JUMP_IN_WAIT1;
		float x1 = JUMP_IN_X1;
		float x2 = JUMP_IN_X2;
		float z1 = JUMP_IN_Z1;
		float z2 = JUMP_IN_Z2;
		StartCoroutine(ActionJumpInLanding());

		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			// Clamp01 keeps the rate at 1 on the last frame, when time1 has gone below zero.
			float rate = Mathf.Clamp01((JUMP_IN_WAIT1 - time1) / JUMP_IN_WAIT1);
			m_X = ease.Invoke(x1, x2 - x1, rate, 1f);
			m_Z = ease.Invoke(z1, z2 - z1, rate, 1f);
			ResetCollision2D();

			if (!IsAlive())
			{
				yield break;
			}

			UpdateLockOn();
			yield return StartCoroutine(CheckWallAttack());
		}

		// Leg two starts from wherever leg one ended, so the path stays continuous even if leg one
		// ended early.
		x1 = m_X;
		x2 = JUMP_IN_X2;
		z1 = m_Z;
		z2 = targetZ;
		time1 = JUMP_IN_WAIT2;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((JUMP_IN_WAIT2 - time1) / JUMP_IN_WAIT2);
			m_X = ease.Invoke(x1, x2 - x1, rate, 1f);
			m_Z = ease.Invoke(z1, z2 - z1, rate, 1f);
			float dir = 0f;
			// Lean profile over leg two: it eases from 0 toward -1 during the first 30 percent,
			// holds -1, then eases from -1 back toward 0 during the last 30 percent.
			if(rate < 0.3f)
			{
				dir = ease.Invoke(0f, -1f, rate, 0.3f);
			}
			else if(rate > 0.7f)
			{
				dir = ease.Invoke(-1f, 1f, rate - 0.7f, 0.3f);
			}
			else
			{
				dir = -1f;
			}
			SetAnimFloat(STATE_DIR, dir);
			if (!IsAlive())
			{
				yield break;
			}

			ResetCollision2D();
			UpdateLockOn();
			yield return StartCoroutine(CheckWallAttack());
		}
	}

	// delta != 0.のフェイントを行う.
	private IEnumerator ActionMoveIn(float targetZ, float w)
	{
		// Sideways feint magnitude is random between 10 and 100 percent of w, with a random sign.
		// With w 0.1, ofsX falls in [0.01, 0.1).
		float ofsX = Random.Range(0.1f * w, w);
		if (Random.Range(0, 2) == 0)
		{
			ofsX = -ofsX;
		}

		float z1 = m_Z;
		float z2 = targetZ;
		float time1 = MOVE_IN_WAIT;
		yield return 0;
		// Base Z speed that covers a tenth of the distance per MOVE_IN_WAIT second. From Z 0 to 60
		// with a wait of 1, z0 is 6.
		float z0 = 0.1f * (z2 - z1) / MOVE_IN_WAIT;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// Speed fades within 5 units of the target. At 2 units away, dist is 0.4 and zz is 6 *
			// 0.4 = 2.4.
			float dist = Mathf.Abs(m_Z - targetZ) * 0.2f;
			float zz = z0 * Mathf.Clamp01(dist);
			m_Enemy.Move2D.SetDirection(ofsX, zz);
			// Stops once within 0.5 units of the target, which is dist under 0.1. Otherwise the
			// loop ends when MOVE_IN_WAIT runs out.
			if (dist < 0.1f)
			{
				break;
			}

			z1 = m_Z;
			UpdateLockOn();

			if (!IsAlive())
			{
				yield break;
			}

			yield return StartCoroutine(CheckWallAttack());
		}

		// Clears the Move2D direction so the enemy does not keep drifting after the feint.
		m_Enemy.Move2D.SetDirection(0f, 0f);
		yield return 0;
	}

	// ロックオンの表示など.
	private void UpdateLockOn()
	{
	}

	// 死んだ時の後方移動
	private IEnumerator ActionDead()
	{
		if (m_deadedEnemy)
		{
			yield break;
		}

		m_deadedEnemy = true;
		// Turns off target steering so the plain direction below controls the retreat.
		m_Enemy.Move2D.m_UseTarget = false;
		float ofsX = Random.Range(0.01f, 0.1f);
		if (Random.Range(0, 2) == 0)
		{
			ofsX = -ofsX;
		}

		float z1 = m_Z;
		float z2 = ATK1_POS_Z2;
		// Retreat time is the distance down to ATK1_POS_Z2 divided by DEAD_SPEED. At Z 120 with Z2
		// 100 this is 20 s; at or below Z2 it is zero or negative, the loop is skipped, and the
		// enemy is marked for kill at once.
		float time1 = (z1 - z2) / DEAD_SPEED;
		while (time1 > 0)
		{
			// Exits without marking if something else has already moved the enemy to the KILL
			// state.
			if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_KILL)
			{
				yield break;
			}

			time1 -= Time.deltaTime;
			if (m_Enemy.Move2D != null)
			{
				m_Enemy.Move2D.SetDirection(ofsX, -DEAD_SPEED);
			}

			UpdateLockOn();
			yield return 0;
		}

		if (m_Enemy.Move2D != null)
		{
			m_Enemy.Move2D.SetDirection(0f, 0f);
		}

		m_Enemy.m_Eai = cChaseEnemy024.eEAI.EAI_KILL;
		yield return 0;
	}

	// 迎撃に備える後方移動
	private IEnumerator ActionOutward()
	{
		// Phase one closes the Z gap to the player at up to ATK5_MOVE_SPEED1, with a slight random
		// sideways drift, for at most 100 s.
		float ofsX = Random.Range(0.01f, 0.1f);
		if (Random.Range(0, 2) == 0)
		{
			ofsX = -ofsX;
		}

		float z1 = m_Z;
		float z2 = m_Z;
		float time1 = 100f;
		yield return 0;
		while (time1 > 0f && IsAlive())
		{
			time1 -= Time.deltaTime;
			// Signed gap to the player. len is the gap's size capped at the speed limit, so a gap
			// of 3 with a cap of 10 moves at 3 and slows as it closes.
			float dist = m_MakeMap.GetPlayerZ() - m_Z;
			float sign = Mathf.Sign(dist);
			float len = Mathf.Min(dist * sign, ATK5_MOVE_SPEED1);
			m_Enemy.Move2D.SetDirection(ofsX, len * sign);
			// Considers the enemy level with the player once the gap is under 0.1.
			if (len < 0.1f)
			{
				break;
			}

			yield return StartCoroutine(CheckWallAttack());
		}

		// セルフフリーズ、吸い込みで停止かもしれない.
		if (checkStopEnemyUpdate())
		{
			yield break;
		}

		// Phase two weaves sideways for ATK5_FIRE_TIME seconds while still tracking the player's Z
		// at up to ATK5_MOVE_SPEED_Z.
		m_Enemy.Move2D.SetDirection(0f, 0f);
		yield return 0;

		// IN.
		time1 = ATK5_FIRE_TIME;
		// Starting side is random. The lean animation blends toward the clamped direction through
		// the SetDirection coroutine.
		ofsX = (Random.Range(0, 2) == 0) ? -ATK5_MOVE_SPEED_X : ATK5_MOVE_SPEED_X;
		StartCoroutine(SetDirection(Mathf.Clamp(ofsX, -1f, 1f)));
		while (time1 > 0f && IsAlive())
		{
			time1 -= Time.deltaTime;
			float dist = m_MakeMap.GetPlayerZ() - m_Z;
			float sign = Mathf.Sign(dist);
			float len = Mathf.Min(dist * sign, ATK5_MOVE_SPEED_Z);
			m_Enemy.Move2D.SetDirection(ofsX, len * sign);

			// Reverses the weave once past X 2 on either side and starts a new lean blend each
			// time.
			if (m_X > 2f && ofsX > 0f)
			{
				ofsX = -ofsX;
				StartCoroutine(SetDirection(Mathf.Clamp(ofsX, -1f, 1f)));
			}
			else if (m_X < -2f && ofsX < 0f)
			{
				ofsX = -ofsX;
				StartCoroutine(SetDirection(Mathf.Clamp(ofsX, -1f, 1f)));
			}

			UpdateLockOn();
			yield return StartCoroutine(CheckWallAttack());
		}

		// セルフフリーズ、吸い込みで停止かもしれない.
		if (checkStopEnemyUpdate())
		{
			yield break;
		}
	}

	/// <summary>
	/// Backs away at ATK5_MOVE_SPEED2 until Z reaches ATK5_POS_Z2. The direction is left set, and
	/// the caller clears it.
	/// </summary>
	private IEnumerator ActionReturn()
	{
		// ステージ外に行くかもしれないので X指定無し.
		while (m_Z > ATK5_POS_Z2 && IsAlive())
		{
			m_Enemy.Move2D.SetDirection(0, -ATK5_MOVE_SPEED2);
			UpdateLockOn();
			yield return StartCoroutine(CheckWallAttack());
		}

		// セルフフリーズ、吸い込みで停止かもしれない.
		if (checkStopEnemyUpdate())
		{
			yield break;
		}
	}

	// パターン1のビーム.
	private IEnumerator ActionAttack1A()
	{
		// First wait is the lead time before the animation, for example 2.1 - 1 = 1.1 s. A
		// non-positive difference skips it.
		float t = ATK1_FIRE_TIME - ATK1_ACT_FIRE_TIME;
		if (t > 0f)
		{
			// 発射.
			yield return new WaitForSeconds(t);
			if (!IsAlive())
			{
				yield break;
			}
		}

		// Animation starts ATK1_ACT_FIRE_TIME before the beam so the visual leads the shot.
		SetAnimTrigger(STATE_ATTACK01);

		t = ATK1_ACT_FIRE_TIME;
		if (t > 0f)
		{
			// 発射.
			yield return new WaitForSeconds(t);
			if (!IsAlive())
			{
				yield break;
			}
		}

		cChaseBulletE0244 enemy = new cChaseBulletE0244(m_MakeMap.gameObject);
		if (enemy != null) {
			enemy.BULLET_SPEED = ATK1_BULLET_SPEED;

			// Beam spawns at X -1.5 or 1.5, on the side of the lane the enemy is on, at the
			// enemy's current Z.
			GameObject obj = enemy.EntryDirect (
					m_MakeMap.gameObject.transform,
					m_X < 0f ? -1.5f : 1.5f,
					0f,
					m_Z,	//ner019は0 *collision2Ｄの位置は実機のデータなので0を指定しない.
					this);
			m_MakeMap.AddBullets (enemy);
		}

		// 発射ＳＥはアニメ参照.
	}

	// パターン1の動き.
	// 自滅で攻撃してくる.
	// 前方移動 -> 後方移動.
	private IEnumerator ActionAttack1()
	{
		// Pattern 1: jump in while the beam timer runs in parallel, drive forward to ATK1_POS_Z2,
		// then continue 120 units beyond it and mark for kill.
		m_Enemy.m_Type = global::Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;
		// Must be assigned before ActionJumpIn runs, because that coroutine reads these shared
		// fields.
		JUMP_IN_X2 = ATK1_POS_X1;

		// 貫通の衝突判定の実行無効化
		m_Enemy.SetCollision2D(false);

		StartCoroutine(ActionAttack1A());

		// パターン独自.
		JUMP_IN_WAIT2 = ATK1_JUMP_IN_WAIT2;
		yield return StartCoroutine(ActionJumpIn(ATK1_POS_Z1));

		// Any time the enemy stops being alive, the pattern hands over to the death retreat.
		if (!IsAlive())
		{
			yield return StartCoroutine(ActionDead());
			yield break;
		}

		yield return 0;

		float x1 = m_X;
		float z1 = m_Z;
		float curTime = 0f;
		float dir = Mathf.Sign(ATK1_POS_X2 - ATK1_POS_X1);
		// First leg ends 1 unit short of ATK1_POS_Z2, because SetTargetEnemy is given a 0.1
		// tolerance and the loop compares Z only.
		while (m_Z < ATK1_POS_Z2 - 1f)
		{
			UpdateLockOn();
			SetAnimFloat(STATE_DIR, dir);
			m_Enemy.Move2D.SetTargetEnemy(ATK1_POS_X2, ATK1_POS_Z2, 0.1f, ATK1_SPEED_Z);
			if (!IsAlive())
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}

			yield return StartCoroutine(CheckWallAttack());
		}

		// Second leg waits a plain frame instead of CheckWallAttack, so a freeze does not hold
		// this stretch.
		while (m_Z < ATK1_POS_Z2 + 119f)
		{
			UpdateLockOn();
			m_Enemy.Move2D.SetTargetEnemy(ATK1_POS_X2, ATK1_POS_Z2 + 120f, 0.1f, ATK1_SPEED_Z);
			if (!IsAlive())
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}

			yield return 0;
		}

		m_Enemy.m_Eai = cChaseEnemy024.eEAI.EAI_KILL;
	}

	// パターン2のオーブ.
	private void CheckAtk2(ref int fireCount, ref float curTime, float deltaTime)
	{
		// Both checks are edge triggers: an action fires only on the frame where curTime crosses
		// its threshold. For example, 1.49 + 0.016 crosses 1.5 and triggers the animation.
		if (curTime < ATK2_ACT_TIME && curTime + deltaTime >= ATK2_ACT_TIME)
		{
			SetAnimTrigger(STATE_ATTACK02);
		}

		if (curTime < ATK2_FIRE_INTERVAL && curTime + deltaTime >= ATK2_FIRE_INTERVAL)
		{
			// 発射.
			// 真ん中に力値付け.
			cChaseBulletE0241 enemy = new cChaseBulletE0241(m_MakeMap.gameObject);
			if (enemy != null) {
				// The orb flies an arc from the enemy's muzzle offset to just ahead of the player,
				// with the middle point at height ATK2_FIRE_TOP_Y halfway along.
				Vector3 start = new Vector3 (m_X + ATK2_FIRE_POS_X, ATK2_FIRE_POS_Y, m_Z + ATK2_FIRE_POS_Z);
				Vector3 end = new Vector3 (m_MakeMap.GetPlayerX (), ATK2_TARGET_POS_Y, m_MakeMap.GetPlayerZ () + ATK2_TARGET_POS_Z);
				Vector3 mid = new Vector3 ((start.x + end.x) * 0.5f, ATK2_FIRE_TOP_Y, (start.z +end.z) * 0.5f);
				GameObject obj = enemy.EntryDirect (
					m_MakeMap.gameObject.transform,
					start, mid, end, ATK2_THROWING_TIME1, ATK2_THROWING_TIME2,
					this);
				m_MakeMap.AddBullets(enemy);

				// After a throw the timer restarts from zero without adding this frame's delta, so
				// the next orb needs a full interval again.
				curTime = 0f;
				fireCount--;
				return;
			}
		}


		// IN.
		curTime += deltaTime;
	}

	// パターン2の動き.
	// 電気玉.
	// 斜め移動.
	private IEnumerator ActionAttack2()
	{
		m_Enemy.m_Type = global::Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;
		// Must come before any CheckAtk2 call, since the animation lead time is derived here.
		ATK2_ACT_TIME = ATK2_FIRE_INTERVAL - ATK2_ACT_FIRE_TIME;
		if(ATK2_JUMP)
		{
			JUMP_IN_X2 = ATK2_POS_X1;
			yield return StartCoroutine(ActionJumpIn(ATK2_POS_Z1));
		}
		else
		{
			// The move-in takes its duration from JUMP_IN_WAIT2 and overwrites the shared
			// MOVE_IN_WAIT field.
			MOVE_IN_WAIT = JUMP_IN_WAIT2;
			yield return StartCoroutine(ActionMoveIn(ATK2_POS_Z1, 0.05f));
		}

		if (checkStopEnemyUpdate())
		{
			yield break;
		}

		yield return 0;

		int fireCount = ATK2_FIRE_NUM;
		float x1 = m_X;
		float z1 = m_Z;
		float curTime = 0f;
		float time1 = ATK2_MOVE_TIME;
		// Drives diagonally toward (ATK2_POS_X2, ATK2_POS_Z2) until within 1 unit in Z, throwing
		// while throws remain.
		while (m_Z > ATK2_POS_Z2 + 1f)
		{
			time1 -= Time.deltaTime;

			if (fireCount > 0)
			{
				CheckAtk2(ref fireCount, ref curTime, Time.deltaTime);
			}

			UpdateLockOn();
			m_Enemy.Move2D.SetTargetEnemy(ATK2_POS_X2, ATK2_POS_Z2, 0.1f, ATK2_SPEED_Z);
			if (checkStopEnemyUpdate())
			{
				yield break;
			}

			yield return StartCoroutine(CheckWallAttack());
		}

		m_Enemy.m_Eai = cChaseEnemy024.eEAI.EAI_KILL;
	}

	// 敵のX移動量をbossと合わせる.
	// 但しbossに画面反射直前にくっついている場合は移動速度を上昇させる.
	private void MoveFlock(ref float direction, ref float target,
		Vector2 speed, Vector2 accel,
		float targetZ, float rot)
	{
		// Only the flock leader computes the group force. Every member, leader or not, reads the
		// shared force for its lean animation, which is the force's X divided by the speed cap,
		// giving -1 to 1.
		if (m_Flock.m_IsLeader)
		{
			// Works on a copy of the force and writes it back through SetFlockForce at the end.
			Vector3 f = m_Flock.m_Force;

			// cohesion みたいなもの.
			float x = m_Flock.m_FlockCenter.x;
			float y = m_Flock.m_FlockCenter.y;
			// X sweeps between target and -target. While the flock centre has not reached the
			// target, it accelerates toward it up to the speed cap. Past the target it brakes back
			// toward zero, and once stopped it flips direction and target. With accel 1 and cap 2,
			// reaching full speed takes 2 s.
			if (direction < 0f)
			{
				if (target < x)
				{
					if (f.x > -speed.x)
					{
						f.x -= Time.deltaTime * accel.x;

					}
				}
				else if (f.x < 0f)
				{
					f.x += Time.deltaTime * accel.x;
				}
				else
				{
					direction = -direction;
					target = -target;
				}
			}
			else
			{
				if (target > x)
				{
					if (f.x < speed.x)
					{
						f.x += Time.deltaTime * accel.x;
					}
				}
				else if (f.x > 0f)
				{
					f.x -= Time.deltaTime * accel.x;
				}
				else
				{
					direction = -direction;
					target = -target;
				}
			}

			// cohesion.
			float z1 = (targetZ) * m_ScaleZ;
			if (z1 > y + 1f)
			{
				if (f.y < speed.y)
				{
					f.y += Time.deltaTime * accel.y;
				}
			}
			else if (z1 < y - 1f)
			{
				if (f.y > -speed.y)
				{
					f.y -= Time.deltaTime * accel.y;
				}
			}
			else
			{
				f.y *= 0.5f;
			}

			// Writes the updated force and rotation into this flock's slot so the members follow
			// them.
			int flockId = m_Flock.GetFlockIndex();
			m_Flock.SetFlockForce(flockId, f);
			m_Flock.SetFlockRotation(flockId, rot);
		}

		// 見物.
		SetAnimFloat(STATE_DIR, m_Flock.m_Force.x / speed.x);
	}

	/// <summary>
	/// Collision-space distance from the enemy to the rest point ATK3_TARGET_POS_Z1 behind the
	/// boss. Both axes are scaled before the Pythagorean sum.
	/// </summary>
	private float GetBossDistance()
	{
		float x1 = m_X;
		float x2 = m_MakeMap.GetBoss().m_X;
		float z1 = m_Z;
		float z2 = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;
		float dx = (x2 - x1) * m_ScaleX;
		float dz = (z2 - z1) * m_ScaleZ;
		return Mathf.Sqrt(dx * dx + dz * dz);
	}

	/// <summary>
	/// Flocks for at least waitVal seconds, or 0.1 s if it is zero. After that it checks every 0.2
	/// s and exits when the flock reports no sleepers, this enemy is the nearest, and the rest
	/// point is within ATK3_DISTANCE_MAX.
	/// </summary>
	private IEnumerator Attack3Move(float waitVal)
	{
		float time1 = waitVal;
		if (time1 == 0f)
		{
			time1 = 0.1f;
		}

		while (time1 > 0f && m_Enemy.CurrentHP > 0)
		{
			if (time1 > 0f)
			{
				time1 -= Time.deltaTime;
				if (time1 <= 0f)
				{
					if (m_Flock.GetFlockSleep(-1) == 0 && m_Flock.Nearest)
					{
						float dist = GetBossDistance();
						if (dist < ATK3_DISTANCE_MAX)
						{
							break;
						}
					}

					time1 = 0.2f;
				}
			}

			// Flocking Z target follows the boss each frame at offset ATK3_TARGET_POS_ZC.
			float zt = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_ZC;
			MoveFlock(ref m_direction, ref m_target,
				new Vector2(ATK3_MOVE_SPEEDX, ATK3_MOVE_SPEEDZ),
				new Vector2(ATK3_MOVE_ACCELX, ATK3_MOVE_ACCELZ),
				zt, ATK3_ROT_SPEED);
			if (m_Flock.m_IsLeader)
			{
				Vector3 target = new Vector3(
					m_MakeMap.GetBoss().m_X * m_ScaleX,
					(m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1) * m_ScaleZ,
					0f);
				// The leader refreshes which member is nearest to the boss's rest point, and the
				// check above reads that result.
				m_Flock.GetNearestFlock(-1, target);
			}

			UpdateLockOn();
			yield return StartCoroutine(CheckWallAttack());
		}
	}

	// パターン3の動き.
	// Z前方固定.
	// 水平左右移動だが左右反転move.
	private IEnumerator ActionAttack3()
	{
		// Pattern 3 cycle: move in, flock, then repeatedly approach the boss, lunge, drop a bullet
		// and fall back, until HP reaches zero.
		m_Enemy.m_Type = global::Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;
		yield return StartCoroutine(ActionMoveIn(ATK3_POS_Z1, 0.1f));

		yield return 0;

		// 反射所より左右にくっつく.
		m_direction = (Random.Range(0, 2) == 0) ? -1f : 1f;
		float px = m_MakeMap.GetPlayerX();
		float lastX = m_X;
		m_target = 0f;
		if (m_direction < 0f)
		{
			m_target = -2f;
		}
		else
		{
			m_target = 2f;
		}

		// Flock component is created here, so MoveFlock and Attack3Move are safe to call only
		// after this point.
		m_Flock = gameObject.AddComponent<mbChaseFlock>();
		m_Flock.SetParam(ATK3_FLOCK_SEPARATION, ATK3_FLOCK_ALIGNMENT, ATK3_FLOCK_COHESION);
		m_Flock.m_MakeMap = m_MakeMap;
		m_Flock.AddFlock(m_Enemy, ATK3_FLOCK_ID);

		yield return StartCoroutine(Attack3Move(ATK3_MOVE_TIME1));

		float time1 = 0f;
		cChaseInterpolate.Function eioq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		cChaseInterpolate.Function eiq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInQuad);
		cChaseInterpolate.Function eoq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseOutQuad);
		while (m_Enemy.CurrentHP > 0)
		{
			// Sleep is set for the duration of one attack sequence and cleared afterwards. The
			// do-while(false) lets each break skip the remaining steps and still reach the reset.
			m_Flock.Sleep = true;
			do
			{
				float x1 = m_X;
				float x2 = m_MakeMap.GetBoss().m_X;
				float z1 = m_Z;
				float z2 = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;
				// The approach lasts in proportion to the current distance, and the end point is
				// re-read every frame so the enemy follows a moving boss.
				float timeMax = GetBossDistance() * ATK3_TIME_SCALE;
				time1 = timeMax;
				// Freeze flag is cleared per sequence, so only a freeze during this sequence
				// aborts it.
				m_Freezed = false;
				while (time1 > 0f && (m_Enemy.CurrentHP > 0) && !m_Freezed)
				{
					time1 -= Time.deltaTime;
					float rate = Mathf.Clamp01((timeMax - time1) / timeMax);
					x2 = m_MakeMap.GetBoss().m_X;
					z2 = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;
					m_X = eioq.Invoke(x1, x2 - x1, rate, 1f);
					m_Z = eioq.Invoke(z1, z2 - z1, rate, 1f);
					SetAnimFloat(STATE_DIR, Mathf.Clamp01(m_Flock.m_Velocity.x * 0.2f));

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}

				if (m_Freezed)
				{
					break;
				}

				// Holds at the rest point with the attack state on for ATK3_ATTACK_TIME1, then off
				// for ATK3_ATTACK_TIME2.
				SetAnimBool(STATE_ATTACK03, true);
				time1 = ATK3_ATTACK_TIME1;
				while (time1 > 0f && (m_Enemy.CurrentHP > 0) && !m_Freezed)
				{
					time1 -= Time.deltaTime;
					float rate = Mathf.Clamp01((ATK3_ATTACK_TIME1 - time1) / ATK3_ATTACK_TIME1);
					m_X = m_MakeMap.GetBoss().m_X;
					m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}

				SetAnimBool(STATE_ATTACK03, false);

				if (m_Freezed)
				{
					break;
				}

				time1 = ATK3_ATTACK_TIME2;
				while (time1 > 0f && (m_Enemy.CurrentHP > 0) && !m_Freezed)
				{
					time1 -= Time.deltaTime;
					float rate = Mathf.Clamp01((ATK3_ATTACK_TIME2 - time1) / ATK3_ATTACK_TIME2);
					m_X = m_MakeMap.GetBoss().m_X;
					m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}

				if (m_Freezed)
				{
					break;
				}

				// Lunge eases in from the rest point to the closer offset ATK3_TARGET_POS_Z2.
				time1 = ATK3_ATTACK_TIME3;
				x1 = m_X;
				z1 = m_Z;
				while (time1 > 0f && (m_Enemy.CurrentHP > 0) && !m_Freezed)
				{
					time1 -= Time.deltaTime;
					float rate = Mathf.Clamp01((ATK3_ATTACK_TIME3 - time1) / ATK3_ATTACK_TIME3);
					x2 = m_MakeMap.GetBoss().m_X;
					z2 = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z2;
					m_X = eiq.Invoke(x1, x2 - x1, rate, 1f);
					m_Z = eiq.Invoke(z1, z2 - z1, rate, 1f);

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}

				if (m_Freezed)
				{
					break;
				}

				if (m_Enemy.CurrentHP > 0)
				{
					// The bullet is registered with the map only when EntryDirect returns an
					// object, and it carries a speed deceleration.
					cChaseBulletE0245 enemy = new cChaseBulletE0245(m_MakeMap.gameObject);
					if (enemy != null) {
						GameObject obj = enemy.EntryDirect (
							m_MakeMap.gameObject.transform,
							0f, 0f, ATK3_TARGET_POS_Z3,
							this);
						if (obj != null) {
							// パラメータ加算.
							cChaseAttackInfo cai = obj.AddComponent<cChaseAttackInfo> ();
							cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_024_ATTACK3;
							cai.m_SpeedDeceleration = ATK3_DECELERATION;
							m_MakeMap.AddBullets (enemy);
						}
					}

					// 発射ＳＥはアニメ参照.
				}

				if (m_Freezed)
				{
					break;
				}

				// Falls back to the rest point with an ease-out over ATK3_BACK_TIME.
				time1 = ATK3_BACK_TIME;
				x1 = m_X;
				z1 = m_Z;
				while (time1 > 0f && (m_Enemy.CurrentHP > 0) && !m_Freezed)
				{
					time1 -= Time.deltaTime;
					float rate = Mathf.Clamp01((ATK3_BACK_TIME - time1) / ATK3_BACK_TIME);
					x2 = m_MakeMap.GetBoss().m_X;
					z2 = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + ATK3_TARGET_POS_Z1;
					m_X = eoq.Invoke(x1, x2 - x1, rate, 1f);
					m_Z = eoq.Invoke(z1, z2 - z1, rate, 1f);

					UpdateLockOn();
					ResetCollision2D();
					yield return StartCoroutine(CheckWallAttack());
				}
			} while (false);

			m_Flock.Sleep = false;
			yield return StartCoroutine(Attack3Move(ATK3_MOVE_TIME2));
		}

		// On death the enemy leaves the flock, then slides straight in Z to ATK3_POS_Z2 over
		// ATK3_DEAD_TIME with X frozen.
		if (m_Enemy.CurrentHP == 0)
		{
			// 行列を抜ける.
			m_Flock.RemoveFlock();

			// 死んだ瞬間.
			float x1 = m_X;
			float z1 = m_Z;
			time1 = ATK3_DEAD_TIME;
			while (time1 > 0f)
			{
				time1 -= Time.deltaTime;
				float rate = Mathf.Clamp01((ATK3_DEAD_TIME - time1) / ATK3_DEAD_TIME);
				m_X = x1;
				m_Z = Mathf.Lerp(z1, ATK3_POS_Z2, rate);

				UpdateLockOn();
				ResetCollision2D();
				yield return StartCoroutine(CheckWallAttack());
			}
		}

		m_Enemy.m_Eai = cChaseEnemy024.eEAI.EAI_KILL;
	}

	/// <summary>
	/// Same edge triggers as CheckAtk2, but nothing resets here. The caller zeroes curTime per
	/// attack window, giving one animation and one throw per window.
	/// </summary>
	private void CheckAtk4(ref float curTime, float deltaTime)
	{
		if (curTime < ATK4_ACT_TIME && curTime + deltaTime >= ATK4_ACT_TIME)
		{
			SetAnimTrigger(STATE_ATTACK04);
		}

		if (curTime < ATK4_FIRE_EF_TIME && curTime + deltaTime >= ATK4_FIRE_EF_TIME)
		{
			// 発射.

			// 本体から近い方へ.
			// ここでオブジェクト化.
			cChaseBulletE0243 enemy = new cChaseBulletE0243(m_MakeMap.gameObject);
			if (enemy != null) {
				Vector3 start = new Vector3 (m_X + ATK4_FIRE_POS_X, ATK4_FIRE_POS_Y, m_Z + ATK4_FIRE_POS_Z);
				// Arc ends at the boss position offset by ATK4_TARGET_POS_Z, not at the player.
				Vector3 end = new Vector3 (m_MakeMap.GetBoss().m_X,
					ATK4_TARGET_POS_Y, m_MakeMap.GetBossZ () + m_MakeMap.GetBoss ().m_Z + ATK4_TARGET_POS_Z);
				Vector3 mid = new Vector3 ((start.x + end.x) * 0.5f, ATK4_FIRE_TOP_Y, (start.z + end.z) * 0.5f);
				GameObject obj = enemy.EntryDirect (
					m_MakeMap.gameObject.transform,
					start, mid, end,
					ATK4_THROWING_TIME, 0f,
					this);
				m_MakeMap.AddBullets (enemy);
			}
		}

		curTime += deltaTime;
	}

	// パターン4の動き.
	// Z方向は止まる.
	private IEnumerator ActionAttack4()
	{
		// Pattern 4 cycle: move in, then alternate a flocking sweep with an attack window until HP
		// reaches zero.
		m_Enemy.m_Type = global::Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;
		yield return StartCoroutine(ActionMoveIn(ATK4_POS_Z1, 0.1f));

		yield return 0;

		// 反射所より左右にくっつく.
		float direction = (Random.Range(0, 2) == 0) ? -1f : 1f;
		float px = m_MakeMap.GetPlayerX();
		float lastX = m_X;
		// Sweep bound is plus or minus 2.5. Here the state is local and passed by ref, because the
		// loop stays inside this one iterator.
		float target = 0f;
		if (direction < 0f)
		{
			target = -2.5f;
		}
		else
		{
			target = 2.5f;
		}

		m_Flock = gameObject.AddComponent<mbChaseFlock>();
		m_Flock.SetParam(ATK4_FLOCK_SEPARATION, ATK4_FLOCK_ALIGNMENT, ATK4_FLOCK_COHESION);
		m_Flock.m_MakeMap = m_MakeMap;
		m_Flock.AddFlock(m_Enemy, ATK4_FLOCK_ID);

		// 行列作成待ち.
		float time1;
		while (m_Enemy.CurrentHP > 0)
		{
			time1 = ATK4_MOVE_TIME;
			while (time1 > 0f && m_Enemy.CurrentHP > 0)
			{
				// The countdown runs only while the enemy is alone in its flock near ATK4_POS_Z1
				// or has passed ATK4_POS_ZA; otherwise it keeps flocking without spending time.
				int count = m_Flock.GetFlockCount(-1);
				if (count == 1 && m_Z > (ATK4_POS_Z1 - 1f))
				{
					time1 -= Time.deltaTime;
				}
				else if (m_Z > ATK4_POS_ZA)
				{
					time1 -= Time.deltaTime;
				}

				MoveFlock(ref direction, ref target,
					new Vector2(ATK4_MOVE_SPEEDX, ATK4_MOVE_SPEEDZ),
					new Vector2(ATK4_MOVE_ACCELX, ATK4_MOVE_ACCELZ),
					ATK4_POS_Z1, ATK4_ROT_SPEED);

				UpdateLockOn();
				yield return StartCoroutine(CheckWallAttack());
			}

			// Resetting curTime each window makes CheckAtk4's edge triggers fire again in every
			// window.
			float curTime = 0f;
			time1 = ATK4_ATTACK_TIME;
			while (time1 > 0f && m_Enemy.CurrentHP > 0)
			{
				time1 -= Time.deltaTime;
				CheckAtk4(ref curTime, Time.deltaTime);

				UpdateLockOn();
				yield return StartCoroutine(CheckWallAttack());
			}
		}

		// Death slide matches pattern 3: leave the flock and lerp Z to ATK4_POS_Z2 over
		// ATK4_BACK_TIME.
		if (m_Enemy.CurrentHP == 0)
		{
			// 行列を抜ける.
			m_Flock.RemoveFlock();

			// 死んだ瞬間.
			float x1 = m_X;
			float z1 = m_Z;
			time1 = ATK4_BACK_TIME;
			while (time1 > 0f)
			{
				time1 -= Time.deltaTime;
				float rate = Mathf.Clamp01((ATK4_BACK_TIME - time1) / ATK4_BACK_TIME);
				m_X = x1;
				m_Z = Mathf.Lerp(z1, ATK4_POS_Z2, rate);

				UpdateLockOn();
				ResetCollision2D();
				yield return StartCoroutine(CheckWallAttack());
			}
		}

		m_Enemy.m_Eai = cChaseEnemy024.eEAI.EAI_KILL;
	}

	// 方向.
	private IEnumerator SetDirection(float val)
	{
		// Blends from the bike animator's current lean to val over 0.5 s. On the last frame the
		// rate passes 1, and Mathf.Lerp clamps it.
		float val0 = m_Anims[0].GetFloat(STATE_DIR);
		float time1 = 0.5f;
		while(time1 > 0)
		{
			time1 -= Time.deltaTime;
			float rate = (0.5f - time1) / 0.5f;
			SetAnimFloat(STATE_DIR, Mathf.Lerp(val0, val, rate));
			yield return 0;
		}
	}

	/// <summary>
	/// The explosion object appears ATK5_ONE_TIME2 after the shot, is parented to the player,
	/// carries its deceleration info, and is destroyed 0.1 s later.
	/// </summary>
	private IEnumerator ActionAttack5A()
	{
		yield return new WaitForSeconds (ATK5_ONE_TIME2);
		Transform playerTransform = m_MakeMap.GetPlayer().transform;
		GameObject bomb = Instantiate(m_Bomb_Org, playerTransform.position, playerTransform.rotation) as GameObject;
		bomb.transform.parent = playerTransform;

		// パラメータ加算.
		cChaseAttackInfo cai = bomb.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_024_ATTACK5;
		cai.m_SpeedDeceleration = ATK5_DECELERATION;

		yield return new WaitForSeconds(0.1f);
		Destroy(bomb);
	}

	// 当たり判定.
	private bool AimOk()
	{
		// 当たる.
		if (ATK5_FIRE_TIME == 0f)
		{
			return false;
		}

		// Works in this enemy's local space, so left and right are relative to how the rider
		// faces.
		Vector3 tpos = m_MakeMap.GetPlayer().transform.position;
		Vector3 lpos = transform.InverseTransformPoint(tpos);

		// 発生位置からの距離による範囲だった.
		// 型 tan(テータ) = 対辺/底辺.
		m_RelPlayerX = lpos.x;							// 左右.
		// Half-width of the aim cone at its far end, tan(half angle) times distance. With 10
		// degrees and 1, it is tan(5 degrees), about 0.087.
		m_RangeZ = Mathf.Tan(ATK5_FIRE_ANGLE * 0.5f * Mathf.Deg2Rad) * ATK5_FIRE_DISTANCE;					// Z方向.

		float playerAngle;
		// 左右.
		if (lpos.x > 0f)
		{
			// Angle is measured from the local X axis on whichever side the player is on, mirrored
			// for the left. For example, (0.5, 0.02) gives about 2.3 degrees, inside the 5-degree
			// half angle.
			playerAngle = Mathf.Atan2(lpos.z, lpos.x) * Mathf.Rad2Deg;
		}
		else
		{
			playerAngle = Mathf.Atan2(-lpos.z, -lpos.x) * Mathf.Rad2Deg;
		}

		return Mathf.Abs(lpos.x) < ATK5_FIRE_DISTANCE && Mathf.Abs(playerAngle) < ATK5_FIRE_ANGLE * 0.5f;
	}

	/// <summary>
	/// Pattern 5: close in on the player and weave, then aim sideways. If the player is still in
	/// the cone after the aim time, fire; then back off and mark for kill.
	/// </summary>
	private IEnumerator ActionAttack5()
	{
		m_Enemy.m_Type = global::Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;

		// 近づく.
		yield return StartCoroutine(ActionOutward());

		if (checkStopEnemyUpdate())
		{
			yield break;
		}

		m_Enemy.Move2D.SetDirection(0f, 0f);
		StartCoroutine(SetDirection(0f));

		// 止まる.
		if (AimOk())
		{
			// Freeze and suction are cancelled for the duration of the aim and shot, and switched
			// back on afterwards.
			m_Enemy.FreezeCancel = true;
			m_Enemy.SuctionCancel = true;

			m_AttackRangeObj = Instantiate(m_AttackRange_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			m_AttackRangeObj.transform.parent = gameObject.transform;

			GameObject muzzleOrg = null;
			string attackState = string.Empty;
			if (m_RelPlayerX > 0f)
			{
				attackState = STATE_ATTACK07_R;
				muzzleOrg = m_MuzzleFlare_R_00Org;
			}
			else
			{
				attackState = STATE_ATTACK07_L;
				muzzleOrg = m_MuzzleFlare_L_00Org;
			}

			SetAnimBool(attackState, true);
			Transform controlTrans = null;
			Transform scaleTrans = null;

			// 子オブジェクトを参照.
			Transform[] transforms = m_AttackRangeObj.GetComponentsInChildren<Transform>();
			// The range effect must contain children named control and pos_scale_control. The
			// first is turned toward the player's side; the second is sized to the cone.
			foreach (Transform t in transforms)
			{
				if (t.name == "control")
				{
					controlTrans = t;
				}
				else if (t.name == "pos_scale_control")
				{
					scaleTrans = t;
				}
			}

			if (m_RelPlayerX > 0f)
			{
				controlTrans.localEulerAngles = new Vector3(0f, 90f, 0f);
			}
			else
			{
				controlTrans.localEulerAngles = new Vector3(0f, -90f, 0f);
			}

			// Width is the full cone width, 2 * m_RangeZ, and depth is the fire distance.
			scaleTrans.localScale = new Vector3(m_RangeZ * 2f, 1f, ATK5_FIRE_DISTANCE);

			Animator anim1 = m_AttackRangeObj.GetComponentInChildren<Animator>();
			if (anim1 != null)
			{
				// Playback is stretched to the aim time; an aim time of 2 plays at half speed.
				anim1.speed = (1f / ATK5_AIM_TIME);
			}

			float time2 = ATK5_AIM_TIME;
			while (time2 > 0f && m_Enemy.CurrentHP > 0)
			{
				time2 -= Time.deltaTime;
				m_Enemy.Move2D.SetDirection(0f, 0f);
				UpdateLockOn();
				yield return 0;
			}

			// Aim is checked again after the wait, so a player who left the cone is not hit.
			if (checkStopEnemyUpdate())
			{
				yield break;
			}
			// 当たり判定.
			bool aim = AimOk();

			SetAnimBool(STATE_TARGET_INSITE, aim);
			SetAnimBool(attackState, false);

			if (aim)
			{
				StartCoroutine(ActionAttack5A());

				GameObject obj = Instantiate(muzzleOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				obj.transform.parent = gameObject.transform;

				time2 = ATK5_ONE_TIME;
				while (time2 > 0f && m_Enemy.CurrentHP > 0)
				{
					time2 -= Time.deltaTime;
					m_Enemy.Move2D.SetDirection(0f, 0f);
					UpdateLockOn();
					yield return 0;
				}

				if (checkStopEnemyUpdate())
				{
					yield break;
				}
			}

			SetAnimBool(STATE_TARGET_INSITE, false);
			m_Enemy.FreezeCancel = false;
			m_Enemy.SuctionCancel = false;
		}

		// 退く.
		yield return StartCoroutine(ActionReturn());
		m_Enemy.Move2D.SetDirection(0f, 0f);

		// Reached only when the pattern was not stopped early.
		m_Enemy.m_Eai = cChaseEnemy024.eEAI.EAI_KILL;
	}

	/// <summary>
	/// Loads the shared effect and sound prefabs once. Later calls do nothing until unload clears
	/// m_Loaded.
	/// </summary>
	public static void preload()
	{
		if (!m_Loaded)
		{
			m_LaserDrum_00Org = cResources.Load(EFFPATH + "Eff_ne009_001_LaserDrum_Demo_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_Aria_Demo_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject;
			m_Jump_out_00Org = cResources.Load(EFFPATH + "Eff_ne009_001_Boss_Jump_out_00.prefab") as GameObject;
			m_AttackRange_00Org = cResources.Load(EFFPATH + "Eff_ne009_001_AttackRange_00.prefab") as GameObject;
			m_MuzzleFlare_L_00Org = cResources.Load(EFFPATH + "Eff_ne009_001_MuzzleFlare_L_00.prefab") as GameObject;
			m_MuzzleFlare_R_00Org = cResources.Load(EFFPATH + "Eff_ne009_001_MuzzleFlare_R_00.prefab") as GameObject;
			m_Bomb_Org = cResources.Load(EFFPATH + "Eff_ne009_001_Bomb.prefab") as GameObject;
			m_SeObjOrg = cResources.Load ("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
	}

	// レベルシーケンス終了時にアンロード.
	public static void unload()
	{
		// Resetting m_Loaded makes the next preload load again.
		m_LaserDrum_00Org = null;
		m_Eff_Aria_Demo_00Org = null;
		m_Jump_out_00Org = null;
		m_SeObjOrg = null;
		m_Loaded = false;
	}

	// スタートタイミング.
	private IEnumerator StartAction()
	{
		// ということになってます.
		yield return new WaitForSeconds(Random.Range(0.2f, 0.6f));
		// Engine sound and lock-on marker start after a random 0.2 to 0.6 s delay.
		PlayAudio (SE_ENGINE_LOOP);

		if (m_Enemy != null) {
			m_Enemy.SetVisibleLockOn (true);
		}
	}

	private void Start()
	{
		// Without a map the scales stay zero and Update returns early, so no pattern runs.
		if (m_MakeMap != null)
		{
			// 移動中はつねに位置更新.
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
		}

		m_Anims = new Animator[2];
		if (m_BikeObject != null)
		{
			// The bike object is also the sound body that PlayAudio uses.
			m_SeBody = m_BikeObject;
			m_Anims[0] = m_BikeObject.GetComponent<Animator>();
		}

		if (m_HumanObject != null)
		{
			m_Anims[1] = m_HumanObject.GetComponent<Animator>();
		}

		// 移動指令.
		if (m_MakeMap != null)
		{
			// Kind picks exactly one pattern coroutine; any other kind starts none.
			switch (m_Enemy.m_Kind)
			{
				case global::Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_024_01:
					StartCoroutine(ActionAttack1());
					break;
				case global::Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_024_02:
					StartCoroutine(ActionAttack2());
					break;
				case global::Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_024_03:
					StartCoroutine(ActionAttack3());
					break;
				case global::Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_024_04:
					StartCoroutine(ActionAttack4());
					break;
				case global::Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_024_05:
					StartCoroutine(ActionAttack5());
					break;
			}
		}

		//SE再生.
		if (m_SeObjOrg != null) {
			// Every child Animator gets a cChaseAudioClip that points at this sound object, which
			// lets PlayAudio find one on the bike.
			GameObject seObj = Instantiate (m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			seObj.transform.parent = gameObject.transform;

			//SEの再生を子オブジェクトに投げ込む.
			Animator[] animators = gameObject.GetComponentsInChildren<Animator> ();
			foreach (Animator animator in animators) {
				cChaseAudioClip sc = animator.gameObject.AddComponent<cChaseAudioClip> ();
				if (sc != null) {
					sc.m_ReferAudioObj = seObj;
				}
			}
			// StartAction runs only when the sound prefab was loaded.
			StartCoroutine (StartAction ());
		}
	}

	private void Update()
	{
		if(m_MakeMap == null)
		{
			return;
		}

		// Reads the position moved by Move2D or by ResetCollision2D back into lane units.
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		m_X = pos.x / m_ScaleX;
		m_Z = pos.y / m_ScaleZ;

		// レースの終了で後片付け.
		if (m_MakeMap.IsRaceStatClosing())
		{
			// When the race closes, the engine audio stops and the aim-range effect is removed.
			if (m_BikeAS != null)
			{
				m_BikeAS.Stop();
				m_BikeAS = null;
			}
			if (m_AttackRangeObj != null)
			{
				Destroy(m_AttackRangeObj);
				m_AttackRangeObj = null;
			}
		}

		// Called each frame so a death starts ActionDead; the m_deadedEnemy guard keeps repeated
		// starts harmless.
		checkStopEnemyUpdate ();
	}

	private void OnDestroy()
	{
		if (m_BikeAS != null)
		{
			m_BikeAS.Stop();
		}
	}

	/// <summary>
	/// Plays a named sound through the bike's cChaseAudioClip. Nothing plays if the bike or that
	/// component is missing.
	/// </summary>
	public void PlayAudio(string str, GameObject targetObj=null)
	{
		if (m_SeBody != null) 
		{
			cChaseAudioClip cac = m_SeBody.GetComponent<cChaseAudioClip> ();
			if (cac != null) {
				// 常に最新を再生.
				cac.PlayAudioTarget (str, targetObj, false);
			}
		}
	}

	/// <summary>
	/// Player側による敵削除を含む、Update処理停止.
	/// </summary>
	/// <returns>Updateをreturnする必要があるならtrue.</returns>
	private bool checkStopEnemyUpdate()
	{
		// Race closing stops the caller without starting the death retreat.
		if( m_MakeMap != null ){
			if( m_MakeMap.IsRaceStatClosing() ){
				// レース終了での強制終了.
				return true;
			}
		}

		// HP exactly zero or the DEAD state starts the retreat. Callers that get true should end
		// their own coroutine.
		if( m_Enemy != null ){
			//自前のライフが0以下かstateが死んだ.
			if( m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD ){
				// OPからプレイヤーが来たら行列抜けを含む.
				// player側によるKILL or AIからのKILL.
				StartCoroutine(ActionDead());
				return true;
			}
		}

		return false;
	}
}
