/*
 * Runs one boss enemy of a chase stage as a set of coroutine actions: a move loop that surfaces
 * and dives, five attack patterns A to E, and a death sequence, each chosen through the base
 * class's m_NextAction and m_Action. Effect prefabs are static and shared, loaded once by preload
 * and cleared by unload. Each attack asks the running move loop to stop and waits for it, places
 * the body through m_X and m_Z relative to the player, and starts parallel helper coroutines for
 * effects, sounds, hit judging and camera. When it finishes it hands control back to the move
 * action. Every frame, Update restarts the move loop when needed, toggles rendering and the move
 * sound from the body's height, and places or disables the 2D ground colliders; the hit judges
 * share m_DistanceMin to score near misses.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;

/// <summary>
/// Prefab originals are static and shared by all instances; all other state is per instance, and
/// the public tuning fields are read by the coroutines at the moment each one needs them.
/// </summary>
public class cBoss061Behaviour : cBossBehaviour
{
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss016_Type001/";
	/// <summary>
	/// Start value of m_DistanceMin in every judge window. If nothing is sampled, for example
	/// because the player stays invincible, it stays at 10000, exceeds the default cool limits, and
	/// incNiceDodgeCount(false) is called.
	/// </summary>
	private const float LARGE_NUM = 10000f;

	/// <summary>
	/// Prefab originals for the sand, rock, fall-down and shock effects, cloned with Instantiate by
	/// the attack coroutines.
	/// </summary>
	private static GameObject m_SandHole_00Org = null;
	private static GameObject m_SandHole_01Org;
	private static GameObject m_SandHole_02Org;
	private static GameObject m_RockShotOut_00Org;
	private static GameObject m_FallDown_00Org;
	private static GameObject m_FallDownHole_00Org;
	private static GameObject m_GrandShockHoleUp_00Org;
	private static GameObject m_GrandShockHoleDown_00Org;
	public static GameObject m_Bomb_Org;
	/// <summary>
	/// Load guard shared by all instances: preload loads the effect prefabs and calls the bullet
	/// classes' preload only while it is false, and unload clears it so the next preload loads
	/// again.
	/// </summary>
	private static bool m_Loaded;
	/// <summary>
	/// Sound prefab original. preload loads it on every call, outside the m_Loaded guard, using the
	/// calling instance's SE_NAME, so the last call sets it for all instances.
	/// </summary>
	private static GameObject m_SeObjOrg;

	/// <summary>
	/// Taken from the boss in Start. Effects and sound objects are parented to it, ActionAimReset
	/// rotates it, and rock spawn points are converted into its local space.
	/// </summary>
	private GameObject m_ControlObject;
	/// <summary>
	/// Z at the moment of the killing hit; ActionTypeDead keeps moving the body back to it while
	/// the death fade runs.
	/// </summary>
	private float m_LastZ;
	/// <summary>
	/// Anchor for the surfacing and dive sound objects, and in attacks A and B for the second sand
	/// effect.
	/// </summary>
	public GameObject m_HeadPosObj;
	/// <summary>
	/// Anchor for the first sand effect in attacks A and B; Update also reads its local position to
	/// decide whether the ground colliders are on and where they go.
	/// </summary>
	public GameObject m_LandPosObj;
	/// <summary>
	/// Created in Start as an unrotated child at the control object's origin; every sand hole
	/// effect is parented to it, so the effects move with it.
	/// </summary>
	public GameObject m_LandPos2Obj;
	/// <summary>
	/// Carries the mbChaseColliders whose m_Type each attack sets and whose m_Target gates the sand
	/// effects; attack D also changes its layer while it judges.
	/// </summary>
	public GameObject m_HitCollisionObj;

	/// <summary>
	/// File name of the sound prefab that preload loads from the boss sound folder.
	/// </summary>
	public string SE_NAME = "bo_016001";
	/// <summary>
	/// Animator trigger names. The left or right variant is picked on each call from the sign of
	/// the target X or from the move direction.
	/// </summary>
	public string STATE_MOVE_LEFT = "Run_Normal_Left";
	public string STATE_MOVE_RIGHT = "Run_Normal_Right";
	public string STATE_ATTACK001L = "Attack001_Left";
	public string STATE_ATTACK001R = "Attack001_Right";
	public string STATE_ATTACK002L = "Attack002_Left";
	public string STATE_ATTACK002R = "Attack002_Right";
	public string STATE_ATTACK003L = "Attack003_Left";
	public string STATE_ATTACK003R = "Attack003_Right";
	public string STATE_ATTACK004 = "Attack004";
	public string STATE_ATTACK005 = "Attack005";
	/// <summary>
	/// Sound names passed to PlayAudio and StopAudio; each loop sound is stopped later by a
	/// matching StopAudio, the move loop by Update.
	/// </summary>
	public string SE_MOVE_LOOP = "se_chase_landworm_move_loop";
	public string SE_SURFACING = "se_chase_landworm_surfacing";
	public string SE_DIVE = "se_chase_landworm_dive";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_RUMBLE_LOOP = "se_chase_landworm_rumble_loop";
	public string SE_ROCK_SHOT = "se_chase_landworm_rock_shot";
	public string SE_ROCK_HIT = "se_chase_landworm_rock_hit";
	public string SE_GROW_LOOP = "se_chase_landworm_grow_loop";
	public string SE_CRUMBLE_LOOP = "se_chase_landworm_crumble_loop";
	public string SE_FALLDOWN = "se_chase_landworm_falldown";
	public string SE_SHOCKWAVE = "se_chase_landworm_shockwave";
	private string STATE_ATTACK101 = "close_attack001";
	public string STATE_DEATH = "death";
	public string STATE_RESTART = "chase_restart_enemy";
	public string STATE_DAMAGE = "damage";

	public float WALL_ATTACK_LIMIT = 0f;
	public float WALL_ATTACK_RADIUS = 1f;

	/// <summary>
	/// Time passed to ActionWaitZ before attacks C, D and E place the body.
	/// </summary>
	public float ACTION_WAIT = 0.5f;

	/// <summary>
	/// Pause at the end of each MoveActionInOut cycle.
	/// </summary>
	public float LAND_IN_WAIT = 1.0f;
	/// <summary>
	/// Height above the control object that the emitter must exceed for the body to count as up;
	/// Update uses it for render flags, the move loop sound and the ground colliders.
	/// </summary>
	public float LAND_POS_Y1 = 0.9f;
	/// <summary>
	/// Outside attack D the ground colliders stay on only while m_LandPosObj's local Y is below the
	/// control object's Y plus this value.
	/// </summary>
	public float LAND_POS_Y2 = 1.5f;
	public float LAND_MOVE_ANG = 50.0f;
	/// <summary>
	/// How long each sand hole effect lives before it is destroyed.
	/// </summary>
	public float LAND_EF_WAIT = 3.0f;
	/// <summary>
	/// Delays from the start of a move cycle to its dive and surfacing effects and sounds;
	/// LAND_IN_EF_WAIT also starts the Z drift.
	/// </summary>
	public float LAND_IN_EF_WAIT = 3.0f;
	public float LAND_OUT_EF_WAIT = 0.2f;
	public float LAND_IN_SE_WAIT = 3.0f;
	public float LAND_OUT_SE_WAIT = 0.2f;
	/// <summary>
	/// Vertical offset from the anchor at which sand holes are spawned.
	/// </summary>
	public float LAND_EF_OFS_Y = -0.8f;
	/// <summary>
	/// Z, on top of the player offset, at which each move cycle places the body.
	/// </summary>
	public float MOVE_HOMEZ = 40f;
	/// <summary>
	/// Z drift per second applied through m_Zadd once the dive starts; with -10 the body is 5 units
	/// lower in Z half a second after the dive.
	/// </summary>
	public float MOVE_IN_ADDZ = -10f;
	/// <summary>
	/// Value written to m_MakeMap.BossCamera each time a sand effect spawns.
	/// </summary>
	public float DOSIN_WAIT = 1f;
	/// <summary>
	/// Lateral X for move cycles; its sign follows the move direction.
	/// </summary>
	public float MOVE_IN_X = 1.5f;
	/// <summary>
	/// Range of the two random factors that CameraFuncD multiplies into its shake.
	/// </summary>
	public float DOSIN_CAMERA_RANGE = 0.4f;

	/// <summary>
	/// Hold in seconds after the attack trigger before polling for the return to STATE_RUN_NORMAL
	/// starts.
	/// </summary>
	public float ATK_A_TIME1 = 0.1f;
	public float ATK_A_EF_TIME = -0.25f;
	public float ATK_A_EF_END = 3.94f;
	public float ATK_A_EF_SCALE = 1f;
	public float ATK_A_SE_TIME = 1f;
	public float ATK_A_SE_WAIT = 1f;
	public float ATK_A_RANGE_X = 2f;
	public float ATK_A_RANGE_Z1 = 10f;
	public float ATK_A_RANGE_Z2 = 20f;
	/// <summary>
	/// Overwritten at the start of every attack A from stage parameter BOSSVAR_001, which is
	/// replaced by 3 when it is zero or less and then clamped to 0.01..10.
	/// </summary>
	public float ATK_A_OUT_TIME = 3f;
	public float ATK_A_OUT_TIME2 = -0.2f;
	public float ATK_A_TUTORIAL = 2f;
	public eActionGuide ATK_A_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_A_EF_FADE_TIME = 2f;
	public float ATK_A_START_WAIT1 = 3f;
	public float ATK_A_START_WAIT2 = 2f;
	public float ATK_A_OUT_EF_TIME = 0.1f;
	public float ATK_A_IN_EF_TIME = 2.1f;
	public float ATK_A_OUT_SE_TIME = 0.1f;
	public float ATK_A_IN_SE_TIME = 2.1f;
	/// <summary>
	/// Near-miss limit on the scaled nearest distance: a greater distance calls
	/// incNiceDodgeCount(false), and a non-zero distance at or under it calls
	/// incNiceDodgeCount(true).
	/// </summary>
	public float ATK_A_COOL = 2.5f;
	public float ATK_A_JUDGE_WAIT = 1.5f;
	/// <summary>
	/// Lane shift that pushes the player away from the boss's ground collider on the first frame
	/// the damage camera or the barrier wait is active during the judge.
	/// </summary>
	public float ATK_A_PUSH_X = 1.5f;

	public float ATK_B_TIME1 = 0.1f;
	public float ATK_B_EF_TIME = -0.25f;
	public float ATK_B_EF_END = 3.94f;
	public float ATK_B_SE_TIME = 1f;
	public float ATK_B_RANGE_X = 2f;
	public float ATK_B_RANGE_Z1 = 10f;
	public float ATK_B_RANGE_Z2 = 20f;
	public float ATK_B_TUTORIAL = 2f;
	public eActionGuide ATK_B_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_B_START_WAIT1 = 3f;
	public float ATK_B_START_WAIT2 = 2f;
	public float ATK_B_OUT_EF_TIME = 0.1f;
	public float ATK_B_IN_EF_TIME = 2.1f;
	public float ATK_B_OUT_SE_TIME = 0.1f;
	public float ATK_B_IN_SE_TIME = 2.1f;
	public float ATK_B_COOL = 2.5f;
	public float ATK_B_JUDGE_WAIT1 = 1.5f;
	public float ATK_B_JUDGE_WAIT2 = 1.5f;
	public float ATK_B_PUSH_X = 1.5f;
	/// <summary>
	/// Vertical offset for attack B's second sand effect at the head anchor.
	/// </summary>
	public float ATK_B_EF2_OFS_Y = -1.8f;

	/// <summary>
	/// Attack C timing. ActionTypeAtkC3 ramps steering up over WAIT1, holds it for WAIT2 and ramps
	/// it down over WAIT3. The movement phases use WAIT1+WAIT2A, WAIT2B and WAIT2C+WAIT3, and the
	/// defaults give 1+3+1 = 5 seconds of boss camera.
	/// </summary>
	public float ATK_C_WAIT1 = 1f;
	public float ATK_C_WAIT2 = 3f;
	public float ATK_C_WAIT2A = 0.5f;
	public float ATK_C_WAIT2B = 2f;
	public float ATK_C_WAIT2C = 0.5f;
	public float ATK_C_WAIT3 = 1f;
	public float ATK_C_TIME1 = 0.1f;
	public float ATK_C_EF_TIME = -0.25f;
	public Vector3 ATK_C_EF_POS = new Vector3(0f, 0f, 0f);
	public Vector3 ATK_C_EF_ROT = new Vector3(-5f,  3f,  3f);
	public float ATK_C_EF_END = 3.94f;
	public float ATK_C_SE_TIME = 1f;
	public float ATK_C_RANGE_X = 2f;
	public float ATK_C_RANGE_X2 = 2f;
	public float ATK_C_TUTORIAL = 2f;
	public eActionGuide ATK_C_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_C_START_WAIT1 = 3f;
	public float ATK_C_START_WAIT2 = 2f;
	public float ATK_C_OUT_EF_TIME = 0.1f;
	public float ATK_C_IN_EF_TIME = 2.1f;
	public float ATK_C_OUT_SE_TIME = 0.1f;
	public float ATK_C_IN_SE_TIME = 2.1f;
	/// <summary>
	/// Camera offset for attack C, added to the camera position with X mirrored by side.
	/// </summary>
	public Vector3 ATK_C_CAMPOS = new Vector3(-5f,  3f,  3f);
	/// <summary>
	/// Z Euler angle of the side view that CameraFuncC blends toward.
	/// </summary>
	public float ATK_C_CAMROT_P = 21f;
	public float ATK_C_POS_Z0 = 0f;
	public float ATK_C_POS_Z1 = -25f;
	public float ATK_C_COOL = 2.5f;
	/// <summary>
	/// Rocks per attack C volley; with 8 rocks fired 0.2 s apart, the last leaves 1.4 s after the
	/// first.
	/// </summary>
	public int ATK_C_FIRE_NUM = 8;
	public float ATK_C_FIRE_INTERVAL = 0.2f;
	/// <summary>
	/// Handed to each rock bullet as LIFE_LIMIT1, LIFE_LIMIT1A and LIFE_LIMIT1B.
	/// </summary>
	public float ATK_C_ROCK_LIFE1 = 1.85f;
	public float ATK_C_ROCK_LIFE1A = 2f;
	public float ATK_C_ROCK_LIFE1B = 2.3f;
	public Vector3 ATK_C_ROCK_POS = new Vector3(0f, 0f, 0f);
	/// <summary>
	/// Rock landing targets: X within ±ATK_C_ROCK_X, Z between ATK_C_ROCK_Z1 and ATK_C_ROCK_Z2, at
	/// height ATK_C_ROCK_Y.
	/// </summary>
	public float ATK_C_ROCK_X = 2f;
	public float ATK_C_ROCK_Y = -1f;
	public float ATK_C_ROCK_Z1 = 5f;
	public float ATK_C_ROCK_Z2 = 30f;

	/// <summary>
	/// Attack D's Z path on top of the player offset: the body is brought to Z0, eases to Z1, moves
	/// to Z2 and finally leaves toward Z3.
	/// </summary>
	public float ATK_D_POS_Z0 = 23f;
	public float ATK_D_POS_SPEED0 = 2f;
	public float ATK_D_POS_Z1 = -25f;
	public float ATK_D_POS_Z2 = -10f;
	public float ATK_D_POS_Z3 = 30f;
	public float ATK_D_MOVE_SX = 0.3f;
	public float ATK_D_WAIT1 = 1f;
	/// <summary>
	/// Total main phase time. Phase 4 gets what is left after WAIT2A to WAIT2D, which is 5 - 0.5 -
	/// 1 - 1 - 1 = 1.5 seconds with defaults.
	/// </summary>
	public float ATK_D_WAIT2 = 5f;
	/// <summary>
	/// Added to WAIT2A for the first hold, so by default the body waits 2 seconds at Z0 after the
	/// attack trigger.
	/// </summary>
	public float ATK_D_WAIT2_ = 1.5f;
	public float ATK_D_WAIT2A = 0.5f;
	public float ATK_D_WAIT2B = 1.0f;
	public float ATK_D_WAIT2C = 1.0f;
	public float ATK_D_WAIT2D = 1.0f;
	public float ATK_D_WAIT3 = 1f;
	public float ATK_D_SE_WAIT0 = 1f;
	public float ATK_D_SE_WAIT1 = 1f;
	public float ATK_D_SE_WAIT2 = 1f;
	public float ATK_D_SE_WAIT3 = 1f;
	public float ATK_D_EF_WAIT1 = 2f;
	public float ATK_D_EF2_WAIT1 = 0.5f;
	/// <summary>
	/// Timing of the shake envelope in ActionTypeAtkD4; ATK_D_FALL_DOSIN_TIME is added to the quiet
	/// gap, which by default becomes 1 - 0.5 = 0.5 seconds.
	/// </summary>
	public float ATK_D_OUT_DOSIN_TIME = 1.0f;
	public float ATK_D_OUT_DOSIN_SCALE = 2f;
	public float ATK_D_FALL_DOSIN_TIME = -0.5f;
	public float ATK_D_FALL_DOSIN_WAIT = 1.0f;
	public float ATK_D_FALL_DOSIN_SCALE = 2f;
	public float ATK_D_MOVE_DOSIN_WAIT = 2f;
	public float ATK_D_SINK_DOSIN_WAIT = 1.0f;
	public float ATK_D_SINK_DOSIN_SCALE = 0.5f;
	public float ATK_D_RUSH_ZAN = 0.05f;
	public float ATK_D_TUTORIAL = 0.5f;
	public eActionGuide ATK_D_TUTORIAL_MARK = eActionGuide.MOVE;
	/// <summary>
	/// Offsets of the middle and end points of the attack D camera path; only the middle point's X
	/// is mirrored by side.
	/// </summary>
	public Vector3 ATK_D_CAMPOS1 = new Vector3(-4, -0.1f,  2);
	public float ATK_D_CAMROT_P1 = 15;
	public Vector3 ATK_D_CAMPOS2 = new Vector3(0, 0.1f, 10);
	public float ATK_D_CAMROT_P2 = 13;
	/// <summary>
	/// Number of divisions passed to cChaseInterpolate.NewCatmullRom for the camera position and
	/// angle paths.
	/// </summary>
	public int ATK_D_DIVISIONS = 64;
	public cChaseInterpolate.EaseType ATK_D_MOVE_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_D_CAM_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_D_RUSH_EASE = cChaseInterpolate.EaseType.EaseInQuad;
	/// <summary>
	/// Limit for attack D's X, which is the player X plus a random offset in ±2.2, clamped to ±2.2.
	/// </summary>
	public float ATK_D_RANGE_X = 2.2f;
	public float ATK_D_COOL = 0.4f;
	/// <summary>
	/// Delay before attack D's hit judge starts, and the length of its window.
	/// </summary>
	public float ATK_D_JUDGE_WAIT = 1f;
	public float ATK_D_JUDGE_TIME = 1f;
	public float ATK_D_PUSH_X = 1.5f;
	/// <summary>
	/// Added to each sphere radius to form the band around Y 0 in which Update treats a hit sphere
	/// as touching the ground during attack D.
	/// </summary>
	public float ATK_D_LAND_Y = 0.5f;
	/// <summary>
	/// Minimum Z span of attack D's ground colliders; shorter spans are widened around their
	/// middle.
	/// </summary>
	public float ATK_D_2DCOLSIZE_Y = 1.333333f;


	public float ATK_E_POS_Z0 = 23f;
	public float ATK_E_POS_SPEED0 = 2f;
	public float ATK_E_POS_Z1 = -25f;
	public float ATK_E_POS_Z2 = -10f;
	public float ATK_E_POS_Z3 = 30f;
	public float ATK_E_MOVE_SX = 0.3f;
	public float ATK_E_WAIT1 = 1f;
	public float ATK_E_WAIT2 = 5f;
	public float ATK_E_WAIT2A = 0.5f;
	public float ATK_E_WAIT2B = 1.0f;
	public float ATK_E_WAIT2C = 1.0f;
	public float ATK_E_WAIT2D = 1.0f;
	public float ATK_E_WAIT3 = 1f;
	public float ATK_E_SE_WAIT1 = 1f;
	public float ATK_E_SE_WAIT2 = 1f;
	public float ATK_E_EF_WAIT1 = 2f;
	public float ATK_E_EF1_WAIT1 = 0.1f;
	public float ATK_E_EF2_WAIT1 = 2f;
	public float ATK_E_OUT_DOSIN_SCALE = 2f;
	public float ATK_E_IN_DOSIN_SCALE = 2f;
	public float ATK_E_RUSH_ZAN = 0.05f;
	/// <summary>
	/// The ring speed is ATK_E_RUSH_SPEED0 × ATK_E_RUSH_SPEED. The second factor is replaced from
	/// BOSSVAR_004 at each attack E (15 when that is zero or less, clamped to 0.1..30), which gives
	/// 0.2 × 15 = 3 by default.
	/// </summary>
	public float ATK_E_RUSH_SPEED0 = 0.2f;
	public float ATK_E_RUSH_SPEED = 5f;
	public float ATK_E_TUTORIAL = 0.5f;
	public eActionGuide ATK_E_TUTORIAL_MARK;
	public Vector3 ATK_E_CAMPOS1 = new Vector3(-4, -0.1f,  2);
	public float ATK_E_CAMROT_P1 = 15;
	public Vector3 ATK_E_CAMPOS2 = new Vector3(0, 0.1f, 10);
	public float ATK_E_CAMROT_P2 = 13;
	public int ATK_E_DIVISIONS = 64;
	public cChaseInterpolate.EaseType ATK_E_MOVE_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_E_CAM_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_E_RUSH_EASE = cChaseInterpolate.EaseType.EaseInQuad;
	/// <summary>
	/// Lateral offset for attack E; the sign is chosen at random each time.
	/// </summary>
	public float ATK_E_OUT_X = 1.5f;
	public float ATK_E_EF_TIME = 0.25f;
	public float ATK_E_EF_TIME1 = 0.01f;
	public float ATK_E_EF_LIFE1 = 2f;
	public float ATK_E_COOL = 0.4f;
	/// <summary>
	/// ActionTypeAtkE6 divides this by the ring speed, so by default it scores 1 / 3 seconds after
	/// the ring spawns.
	/// </summary>
	public float ATK_E_JUDGE_TIME = 1f;
	public float ATK_E_PUSH_X = 1.5f;
	public float ATK_E_LAND_Y = 0.5f;
	/// <summary>
	/// Passed to the ring bullet as COLLISION_SCALE and COLLISION_RADIUS.
	/// </summary>
	public float ATK_E_COLLISION_SCALE = 1.0f;
	public float ATK_E_COLLISION_RADIUS = 0.5f;
	public float AIM_RATE = 0.7f;

	/// <summary>
	/// Child whose colliders the A and B judges switch on and those attacks switch off when they
	/// end; it also carries the attack's cChaseAttackInfo.
	/// </summary>
	public GameObject m_HeadBombObj;
	/// <summary>
	/// Anchor of attack C's rock shot effect and source point of its rocks.
	/// </summary>
	public GameObject m_BodyRootObj;

	/// <summary>
	/// Current yaw of the control object as set by ActionAimReset; it starts at -180.
	/// </summary>
	float m_LastYdeg = -180f;
	/// <summary>
	/// 0..1 blend set by ActionAimReset and ActionAimRecover.
	/// </summary>
	float m_AimRate;
	float m_TargetX, m_TargetZ;
	int m_TornadeNum;
	bool m_CancelAttack;
	/// <summary>
	/// Attack C waits while this stays above zero, for at most 5 seconds; this class only resets it
	/// to zero.
	/// </summary>
	public int m_BulletNum;
	/// <summary>
	/// Nearest distance seen in the current judge window. In the A, B and D judges a 0 marks a hit
	/// and stops further sampling. The public property lets code outside this class write it, and
	/// attacks C and E score it without sampling it themselves.
	/// </summary>
	float m_DistanceMin = LARGE_NUM;
	public float DistanceMin { get { return m_DistanceMin; } set { m_DistanceMin = value; } }
	/// <summary>
	/// Applies a hit. ExecDamage1st fills damageValue2, which is what base.ExecDamage receives, and
	/// a zero result is handled as the killing hit. A kill turns off lock-on and colliders of every
	/// child cChaseCollision, stores the Z and starts the death action; any other hit only stops 2D
	/// movement. Zero or negative damage skips both branches but still reaches the base call.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long damageValue2 = 0;
		long r = ExecDamage1st(damageValue, ref damageValue2);

		// The HP bar is refreshed before the branch, so it also shows the killing hit.
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
		if (damageValue <= 0) {
		} else if (r == 0) {
			// Flag 0 plays the sword hit sound; any other flag hits silently.
			if (flag == 0) {
				PlayAudio(SE_SWORD_HIT, null);
			}
			cChaseCollision[] ccs = GetComponentsInChildren<cChaseCollision>();
			foreach (var cc in ccs) {
				cc.m_LockOn = false;
				cc.m_LockOnNext = false;
				Collider col1 = cc.gameObject.GetComponent<Collider>();
				if (col1) {
					col1.enabled = false;
				}
			}
			m_LastZ = m_Z;
			ChaseEnemy.Move2D.SetDirection(0, 0);
			// The attack loops check m_NextAction for ACTION_DEAD after each ActionDeadCheck, so
			// setting it here makes them exit.
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		} else {
			if (flag == 0) {
				PlayAudio(SE_SWORD_HIT, null);
			}
			ChaseEnemy.Move2D.SetDirection(0, 0);
		}
		base.ExecDamage(damageValue2, flag);
	}
	/// <summary>
	/// Does nothing without a map. Otherwise it reloads the sound prefab on every call, and it
	/// loads the effect prefabs and calls the four bullet classes' preload only while m_Loaded is
	/// false.
	/// </summary>
	public override void preload() {
		if (m_MakeMap == null) {
			return;
		}
		m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/"+SE_NAME+".prefab", typeof(GameObject)) as GameObject;
		if (!m_Loaded) {
			m_SandHole_00Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_SandHole_00.prefab", typeof(GameObject)) as GameObject;
			m_SandHole_01Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_SandHole_01.prefab", typeof(GameObject)) as GameObject;
			m_SandHole_02Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_SandHole_02.prefab", typeof(GameObject)) as GameObject;
			m_RockShotOut_00Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_RockShotOut_00.prefab", typeof(GameObject)) as GameObject;
			m_FallDown_00Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_FallDown_00.prefab", typeof(GameObject)) as GameObject;
			m_FallDownHole_00Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_FallDownHole_00.prefab", typeof(GameObject)) as GameObject;
			m_GrandShockHoleUp_00Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_GrandShockHoleUp_00.prefab", typeof(GameObject)) as GameObject;
			m_GrandShockHoleDown_00Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_GrandShockHoleDown_00.prefab", typeof(GameObject)) as GameObject;
			m_Bomb_Org = cResources.Load(EFFPATH + "Eff_Boss016_Type001_Bomb.prefab", typeof(GameObject)) as GameObject;

			cChaseBullet0611.preload();
			cChaseBullet0612.preload();
			cChaseBullet0613.preload();
			cChaseBullet0614.preload();
		
			m_Loaded = true;
		}
	}
	/// <summary>
	/// Clears the shared references and m_Loaded, and unloads the four bullet classes, so the next
	/// preload loads everything again.
	/// </summary>
	public static void unload()
	{
		m_SandHole_00Org = null;
		m_SandHole_01Org = null;
		m_SandHole_02Org = null;
		m_RockShotOut_00Org = null;
		m_FallDown_00Org = null;
		m_FallDownHole_00Org = null;
		m_GrandShockHoleUp_00Org = null;
		m_GrandShockHoleDown_00Org = null;

		m_SeObjOrg = null;
		cChaseBullet0611.unload();
		cChaseBullet0612.unload();
		cChaseBullet0613.unload();
		cChaseBullet0614.unload();

		m_Loaded = false;
	}
	public override void Start()
	{
		// preload runs first so m_SeObjOrg is loaded before the sound object is instantiated
		// below; the animator and TR_RESTART_ENEMY are set before base.Start.
		preload();
		
		// 初期値を設定
		m_X = 0f;
		m_XMax = 2f;
		m_XSpeed = 2f;
		m_ActionRunning = false;

		m_Anim = GetComponentInChildren<Animator>();	// Animatorの取得

		TR_RESTART_ENEMY = STATE_RESTART;

		base.Start();

		if (m_MakeMap != null) {
			// Only with a map: the control object is fetched and m_LandPos2Obj is created at its
			// origin for the sand effects.
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
			cMakeMap.PreventEnable(true);

			m_LandPos2Obj = new GameObject("LandPos2");
			m_LandPos2Obj.transform.parent = m_ControlObject.transform;
			m_LandPos2Obj.transform.localPosition = Vector3.zero;
			m_LandPos2Obj.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
		
		if (m_SeObjOrg != null) {
			// The sound prefab copy is placed beside this object and handed to the cChaseAudioClip
			// on m_SeBody as its reference object.
			GameObject obj = Instantiate(m_SeObjOrg, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
			obj.transform.parent = base.gameObject.transform.parent;
			cChaseAudioClip auch = m_SeBody.GetComponent<cChaseAudioClip>();
			if (auch != null) {
				auch.m_ReferAudioObj = obj;
			}
		}

		m_LastYdeg = -180f;
		m_AimRate = 0f;
		IllSize = 1;
		// The first action is the move action, for which Update then starts MoveActionInOut.
		m_NextAction = eAction.ACTION_MOVE_A;

		if (m_MakeMap != null) {
			m_MakeMap.ChaseCamera.SetBossAim(0f);
		}
		// Starting as up means Update's first frame starts the move loop sound if the body is
		// already below the threshold.
		m_LastIsUp = true;
	}
	public int m_Side;
	/// <summary>
	/// Idle action. The body's motion comes from MoveActionInOut, which Update starts. This
	/// coroutine counts down 10 seconds of Time.deltaTime, ends early when m_NextAction changes,
	/// and otherwise queues the move action again.
	/// </summary>
	protected override IEnumerator ActionTypeA()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_MOVE_A;
		float time1 = 10f;
		while (time1>0f) {
			time1 -= Time.deltaTime;
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction != m_Action) {
				break;
			}
		}
		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_MOVE_A;
		}
		m_ActionRunning = false;
	}
	/// <summary>
	/// m_AimRate is cleared first. A time1 of zero or less snaps the control object to zero yaw;
	/// otherwise the yaw is lerped from m_LastYdeg to 0, so from -180 over 1 second it reads -90
	/// after 0.5 seconds.
	/// </summary>
	IEnumerator ActionAimReset(float time1)
	{
		m_AimRate = 0f;
		if (time1 <= 0f) {
			m_LastYdeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		} else {
			float timeMax = time1;
			float ydeg1 = m_LastYdeg;
			while (time1 > 0f) {
				time1 -= Time.deltaTime;
				float rate = (timeMax - time1) / timeMax;
				m_LastYdeg = Mathf.Lerp(ydeg1, 0f, rate);
				m_ControlObject.transform.localRotation = Quaternion.Euler(0f, m_LastYdeg, 0f);
				yield return 0;
			}
		}
		yield return 0;
	}
	/// <summary>
	/// Ramps m_AimRate linearly from 0 to 1 over time1; with time1 zero or less the loop never runs
	/// and m_AimRate keeps its value.
	/// </summary>
	IEnumerator ActionAimRecover(float time1)
	{
		float timeMax = time1;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01((timeMax - time1) / timeMax);
			yield return 0;
		}
		yield return 0;
	}
	
	/// <summary>
	/// Does nothing without m_HeadBombObj; otherwise sets enabled on every Collider under it.
	/// </summary>
	void SetHeadBombCollision(bool enabled)
	{
		if (!m_HeadBombObj) {
			return;
		}
		Collider[] cs = m_HeadBombObj.GetComponentsInChildren<Collider>();
		foreach (var col1 in cs) {
			if (col1) {
				col1.enabled = enabled;
			}
		}
	}
	/// <summary>
	/// Reuses or adds a cChaseAttackInfo on m_HeadBombObj, then sets its kind and the deceleration
	/// read from stage parameter dec, truncated to int.
	/// </summary>
	void SetHeadBombKind(cChaseStageParam.eStageParamKind kind, cChaseStageParam.eStageParamKind dec)
	{
		if (!m_HeadBombObj) {
			return;
		}
		cChaseAttackInfo cai = m_HeadBombObj.GetComponent<cChaseAttackInfo>();
		if (cai == null) {
			cai = m_HeadBombObj.AddComponent<cChaseAttackInfo>();
		}
		cai.m_Kind = kind;
		cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(dec);
	}
	IEnumerator ActionTypeAtkA1(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	/// <summary>
	/// After waitTime it sets the collider type to 1. Only when that component has a target does it
	/// start the boss camera and spawn a sand hole under the given object, which is removed after
	/// LAND_EF_WAIT; a missing component ends it silently.
	/// </summary>
	IEnumerator ActionTypeAtkA2(float waitTime, GameObject target)
	{
		yield return new WaitForSeconds(waitTime);

		if (!m_HitCollisionObj) {
			yield break;
		}
		mbChaseColliders cc = m_HitCollisionObj.GetComponent<mbChaseColliders>();
		if (cc == null) {
			yield break;
		}
		cc.m_Type = 1;
		if (cc.m_Target == null) {
			yield break;
		}
		m_MakeMap.BossCamera = DOSIN_WAIT;
		GameObject sandHole = Instantiate(m_SandHole_00Org, target.transform.position + LAND_EF_OFS_Y * Vector3.up, target.transform.rotation) as GameObject;
		sandHole.transform.parent = m_LandPos2Obj.transform;
		
		yield return new WaitForSeconds(LAND_EF_WAIT);
		Destroy(sandHole);
	}
	/// <summary>
	/// The rumble loop starts ATK_A_SE_TIME after the call and stops ATK_A_OUT_TIME - ATK_A_SE_TIME
	/// + ATK_A_SE_WAIT later; with OUT_TIME 3 it plays from 1 s to 4 s.
	/// </summary>
	IEnumerator ActionTypeAtkA3()
	{
		yield return new WaitForSeconds(ATK_A_SE_TIME);
		PlayAudio(SE_RUMBLE_LOOP, null);
		yield return new WaitForSeconds(ATK_A_OUT_TIME -ATK_A_SE_TIME + ATK_A_SE_WAIT);
		StopAudio(SE_RUMBLE_LOOP);
	}
	/// <summary>
	/// Attack A's hit judge: it arms the head colliders, tracks the nearest player distance each
	/// frame for ATK_A_JUDGE_WAIT, then scores a near miss.
	/// </summary>
	IEnumerator ActionTypeAtkA4()
	{
		SetHeadBombCollision(true);
		SetHeadBombKind(cChaseStageParam.eStageParamKind.BOSS_ATTACK_A, cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
		DistanceMin = LARGE_NUM;
		float time1 = ATK_A_JUDGE_WAIT;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			// Once a hit has set the distance to 0 this check fails, so nothing more is sampled
			// and the push happens at most once per window.
			if (m_DistanceMin > 0f) {
				// While the player is invincible no distance is sampled.
				if (!m_MakeMap.PlayerInvincible) {
					float dist = cChaseCollision.GetDistance(m_HeadBombObj, m_MakeMap.GetPlayer().transform.position);
					if (m_DistanceMin > dist) {
						m_DistanceMin = dist;
					}
				}
				// A damage camera or barrier wait counts as a hit: the distance becomes 0 and the
				// player's lane is pushed away from the X of the boss's ground collider. GetBoss
				// must return a cChaseBoss061, or the cast throws.
				if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
					m_DistanceMin = 0f;
					cChaseEnemy boss = m_MakeMap.GetBoss();
					cChaseBoss061 boss61 = (cChaseBoss061)boss;
					Vector3 p2 = boss61.m_Collision2D2.transform.localPosition;
					Vector3 p1 = m_MakeMap.ChasePlayer.Collision2D.transform.localPosition;
					m_MakeMap.ChasePlayer.LaneAdd += (p1.x < p2.x) ? (-ATK_A_PUSH_X) : ((ATK_A_PUSH_X));
				}
			}
			yield return 0;
		}

		// The distance is scaled by the head's world X scale before the compare. For example, 2 ×
		// 1.5 = 3 > 2.5 calls incNiceDodgeCount(false), 1 × 1.5 = 1.5 calls it with true, and 0, a
		// hit, calls neither.
		Vector3 s1 = m_HeadBombObj.transform.lossyScale;
		float dist2 = DistanceMin * s1.x;
		if (dist2 > ATK_A_COOL) {
			m_MakeMap.incNiceDodgeCount(false);
		} else if (DistanceMin > 0f) {
			m_MakeMap.incNiceDodgeCount(true);
		}
	}
	/// <summary>
	/// Holds the body at x and at z ahead of the player for wait seconds. m_Z is stored relative to
	/// GetBossZ, so it is recomputed every frame as the player offset and the boss Z change,
	/// keeping GetBossZ + m_Z equal to GetPlayerOffset + z.
	/// </summary>
	IEnumerator ActionWaitXZ(float wait, float x, float z)
	{
		float time0 = wait;
		while (time0 > 0f) {
			time0 -= Time.deltaTime;
			m_X = x;
			m_Z = m_MakeMap.GetPlayerOffset() + z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return 0;
		}
	}
	/// <summary>
	/// Attack A waits for the move loop to stop, drops 2D collision and places the body at a random
	/// X on the m_Side side and a random Z ahead, where it spawns a cChaseBullet0611. After
	/// ATK_A_OUT_TIME + ATK_A_OUT_TIME2 it triggers the surfacing animation, judge, effects and
	/// sounds. It then waits up to 5 seconds for the animator to return to STATE_RUN_NORMAL,
	/// restores collision and queues the move action.
	/// </summary>
	protected override IEnumerator ActionTypeAtkA()
	{
		float v001 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		if (v001 <= 0f) {
			v001 = 3f;
		}
		// A stage parameter of 0 or less becomes 3; any value is clamped to 0.01..10, so 12
		// becomes 10.
		ATK_A_OUT_TIME = Mathf.Clamp(v001, 0.01f, 10f);
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		// A running move loop is asked to stop and awaited, so it no longer moves the body while
		// the attack places it.
		if (m_InOut) {
			yield return StartCoroutine(WaitMoveActionInOut());
		}
		SetNotCollision2D(true);
		m_MakeMap.GetBoss().SetCollision2D(false);
		// Side 0 gives X in 0..ATK_A_RANGE_X and any other side the mirrored range; attack B uses
		// the opposite sign for the same side.
		float targetX = UnityEngine.Random.Range(0f, ATK_A_RANGE_X) * ((m_Side == 0) ? 1f : -1f);
		float targetZ = UnityEngine.Random.Range(ATK_A_RANGE_Z1, ATK_A_RANGE_Z2);
		m_X = targetX;
		m_Z = m_MakeMap.GetPlayerOffset() + targetZ - m_MakeMap.GetBossZ();
		ResetCollision2D();
		// The guide appears ATK_A_TUTORIAL seconds after the surfacing time.
		StartCoroutine(ActionTypeAtkA1(ATK_A_OUT_TIME + ATK_A_TUTORIAL));
		StartCoroutine(ActionTypeAtkA3());

		cChaseBullet0611 enemy = new cChaseBullet0611(m_MakeMap.gameObject);
		if (enemy != null) {
			// With defaults the bullet lives 3 - 0.2 + 0.1 = 2.9 seconds; it is registered with
			// AddBullets only when EntryDirect returns an object.
			enemy.LIFE_SPAN = ATK_A_OUT_TIME + ATK_A_OUT_TIME2 + ATK_A_OUT_EF_TIME;
			enemy.FADE_TIME = ATK_A_EF_FADE_TIME;
			GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_MakeMap.GetBossZ() + m_Z);
			if (obj == null) {
				enemy = null;
			} else {
				m_MakeMap.AddBullets(enemy);
			}
		}

		// This hold sets when the body surfaces, 3 - 0.2 = 2.8 seconds after placement with
		// defaults.
		yield return StartCoroutine(ActionWaitXZ(ATK_A_OUT_TIME + ATK_A_OUT_TIME2, targetX, targetZ));
		
		// A negative X uses the Right trigger and any other X the Left one.
		m_Anim.SetTrigger((targetX<0f) ? STATE_ATTACK001R : STATE_ATTACK001L);
		if (m_HeadBombObj) {
			StartCoroutine(ActionTypeAtkA4());
		}
		StartCoroutine(ActionTypeAtkA2(ATK_A_OUT_EF_TIME, m_LandPosObj));
		StartCoroutine(ActionTypeAtkA2(ATK_A_IN_EF_TIME, m_HeadPosObj));
		StartCoroutine(MoveActionAudioObj(ATK_A_OUT_SE_TIME, SE_SURFACING, m_HeadPosObj));
		StartCoroutine(MoveActionAudioObj(ATK_A_IN_SE_TIME, SE_DIVE, m_HeadPosObj));

		yield return StartCoroutine(ActionWaitXZ(ATK_A_TIME1, targetX, targetZ));
		// This poll ends when the animator is back in STATE_RUN_NORMAL or after 5 seconds; on
		// death it returns at once and skips the restore steps below.
		float time1 = 5f;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_X = targetX;
			m_Z = m_MakeMap.GetPlayerOffset() + targetZ - m_MakeMap.GetBossZ();
			ResetCollision2D();
			if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_RUN_NORMAL)) {
				break;
			}
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		// Only a still-pending attack A is replaced by the move action; any other queued action is
		// kept.
		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_MOVE_A;
		}
		SetHeadBombCollision(false);
		m_MakeMap.GetBoss().SetCollision2D(true);
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	IEnumerator ActionTypeAtkB1(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(ATK_B_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	/// <summary>
	/// Attack B's first sand effect uses the same gating as attack A's, but sets collider type 0
	/// and anchors at m_LandPosObj.
	/// </summary>
	IEnumerator ActionTypeAtkB2(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		if (!m_HitCollisionObj) {
			yield break;
		}
		mbChaseColliders cc = m_HitCollisionObj.GetComponent<mbChaseColliders>();
		if (cc == null) {
			yield break;
		}
		cc.m_Type = 0;
		if (cc.m_Target == null) {
			yield break;
		}
		m_MakeMap.BossCamera = DOSIN_WAIT;
		GameObject sandHole = Instantiate(m_SandHole_01Org, m_LandPosObj.transform.position + LAND_EF_OFS_Y * Vector3.up, m_LandPosObj.transform.rotation) as GameObject;
		sandHole.transform.parent = m_LandPos2Obj.transform;
		
		yield return new WaitForSeconds(LAND_EF_WAIT);
		Destroy(sandHole);
	}
	/// <summary>
	/// Attack B's second sand effect works like ActionTypeAtkB2, but anchors at the head with
	/// ATK_B_EF2_OFS_Y.
	/// </summary>
	IEnumerator ActionTypeAtkB4(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		if (!m_HitCollisionObj) {
			yield break;
		}
		mbChaseColliders cc = m_HitCollisionObj.GetComponent<mbChaseColliders>();
		if (cc == null) {
			yield break;
		}
		cc.m_Type = 0;
		if (cc.m_Target == null) {
			yield break;
		}
		m_MakeMap.BossCamera = DOSIN_WAIT;
		GameObject sandHole = Instantiate(m_SandHole_01Org, m_HeadPosObj.transform.position + ATK_B_EF2_OFS_Y * Vector3.up, m_HeadPosObj.transform.rotation) as GameObject;
		sandHole.transform.parent = m_LandPos2Obj.transform;
		
		yield return new WaitForSeconds(LAND_EF_WAIT);
		Destroy(sandHole);
	}
	/// <summary>
	/// Same judge as attack A's, but it starts after ATK_B_JUDGE_WAIT1, lasts ATK_B_JUDGE_WAIT2,
	/// and uses B's attack kind, deceleration, push and cool values.
	/// </summary>
	IEnumerator ActionTypeAtkB3()
	{
		yield return new WaitForSeconds(ATK_B_JUDGE_WAIT1);

		SetHeadBombCollision(true);
		SetHeadBombKind(cChaseStageParam.eStageParamKind.BOSS_ATTACK_B, cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
		DistanceMin = LARGE_NUM;
		float time1 = ATK_B_JUDGE_WAIT2;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			if (m_DistanceMin > 0f) {
				if (!m_MakeMap.PlayerInvincible) {
					float dist = cChaseCollision.GetDistance(m_HeadBombObj, m_MakeMap.GetPlayer().transform.position);
					if (m_DistanceMin > dist) {
						m_DistanceMin = dist;
					}
				}
				if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
					m_DistanceMin = 0f;
					cChaseEnemy boss = m_MakeMap.GetBoss();
					cChaseBoss061 boss61 = (cChaseBoss061)boss;
					Vector3 p2 = boss61.m_Collision2D2.transform.localPosition;
					Vector3 p1 = m_MakeMap.ChasePlayer.Collision2D.transform.localPosition;
					m_MakeMap.ChasePlayer.LaneAdd += (p1.x < p2.x) ? (-ATK_B_PUSH_X) : (ATK_B_PUSH_X);
				}
			}
			yield return 0;
		}

		Vector3 s1 = m_HeadBombObj.transform.lossyScale;
		float dist2 = DistanceMin * s1.x;
		if (dist2 > ATK_B_COOL) {
			m_MakeMap.incNiceDodgeCount(false);
		} else if (DistanceMin > 0f) {
			m_MakeMap.incNiceDodgeCount(true);
		}
	}
	/// <summary>
	/// Attack B triggers the surfacing animation and starts all helpers right after placement,
	/// without spawning a bullet first, and it draws X on the side opposite to attack A for the
	/// same m_Side.
	/// </summary>
	protected override IEnumerator ActionTypeAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		if (m_InOut) {
			yield return StartCoroutine(WaitMoveActionInOut());
		}
		SetNotCollision2D(true);
		m_MakeMap.GetBoss().SetCollision2D(false);

		float targetX = UnityEngine.Random.Range(0f, ATK_B_RANGE_X) * ((m_Side == 0) ? -1f : 1f);
		float targetZ = UnityEngine.Random.Range(ATK_B_RANGE_Z1, ATK_B_RANGE_Z2);
		m_X = targetX;
		m_Z = m_MakeMap.GetPlayerOffset() + targetZ - m_MakeMap.GetBossZ();
		ResetCollision2D();
		StartCoroutine(ActionTypeAtkB1(ATK_B_TUTORIAL));

		m_Anim.SetTrigger((targetX<0f) ? STATE_ATTACK002R : STATE_ATTACK002L);

		StartCoroutine(ActionTypeAtkB3());
		StartCoroutine(ActionTypeAtkB2(ATK_B_OUT_EF_TIME));
		StartCoroutine(ActionTypeAtkB4(ATK_B_IN_EF_TIME));
		StartCoroutine(MoveActionAudioObj(ATK_B_OUT_SE_TIME, SE_SURFACING, m_HeadPosObj));
		StartCoroutine(MoveActionAudioObj(ATK_B_IN_SE_TIME, SE_DIVE, m_HeadPosObj));

		yield return StartCoroutine(ActionWaitXZ(ATK_B_TIME1, targetX, targetZ));
		float time1 = 5f;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_X = targetX;
			m_Z = m_MakeMap.GetPlayerOffset() + targetZ - m_MakeMap.GetBossZ();
			ResetCollision2D();
			if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_RUN_NORMAL)) {
				break;
			}
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		SetHeadBombCollision(false);
		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_MOVE_A;
		}
		m_MakeMap.GetBoss().SetCollision2D(true);
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	IEnumerator ActionTypeAtkC1(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(ATK_C_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	/// <summary>
	/// Attack C's sand effect anchors at the collider component's m_Land and does not set the boss
	/// camera, which ActionTypeAtkC sets for the whole attack.
	/// </summary>
	IEnumerator ActionTypeAtkC2(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);

		if (!m_HitCollisionObj) {
			yield break;
		}
		mbChaseColliders cc = m_HitCollisionObj.GetComponent<mbChaseColliders>();
		if (cc == null) {
			yield break;
		}
		cc.m_Type = 0;
		if (cc.m_Target == null) {
			yield break;
		}
		GameObject sandHole = Instantiate(m_SandHole_02Org, cc.m_Land.transform.position + LAND_EF_OFS_Y * Vector3.up, cc.m_Land.transform.rotation) as GameObject;
		sandHole.transform.parent = m_LandPos2Obj.transform;
		
		yield return new WaitForSeconds(LAND_EF_WAIT);
		Destroy(sandHole);
	}
	/// <summary>
	/// Shared camera state. m_curRate is the 0..1 blend written by the steering coroutines and read
	/// by the camera hooks; m_index, m_CameraSPos, m_CameraSAng, sum and m_totalSum describe the
	/// camera path for attacks D and E.
	/// </summary>
	float m_curRate;
	int m_index;
	List<Vector3> m_CameraSPos, m_CameraSAng;
	float[] sum;
	float m_totalSum;
	/// <summary>
	/// Turns the player's steering by r × 90 degrees, negative on side 0, so r = 0.5 on side 0
	/// gives -45.
	/// </summary>
	void SetAtkCSteer(float r) {
		m_MakeMap.ChasePlayer.SetSteerInputRotate(r * ((m_Side == 0) ? (-90.0f) : 90.0f));
	}
	/// <summary>
	/// Drives m_curRate and steers the player with it each frame: the value ramps from 0 to 1 over
	/// WAIT1, holds at 1 for WAIT2, then ramps back to 0 over WAIT3.
	/// </summary>
	IEnumerator ActionTypeAtkC3()
	{
		float time1 = ATK_C_WAIT1;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_curRate = Mathf.Clamp01((ATK_C_WAIT1 - time1)/ATK_C_WAIT1);
			SetAtkCSteer(m_curRate);
			yield return 0;
		}
		m_curRate = 1.0f;
		SetAtkCSteer(m_curRate);
		yield return new WaitForSeconds(ATK_C_WAIT2);
		time1 = ATK_C_WAIT3;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_curRate = Mathf.Clamp01((time1)/ATK_C_WAIT3);
			SetAtkCSteer(m_curRate);
			yield return 0;
		}
	}
	/// <summary>
	/// Rock volley: after the effect delay it spawns the shot effect on the body root, fires
	/// ATK_C_FIRE_NUM rocks on random arcs toward the player area, waits for the bullets, and
	/// scores m_DistanceMin.
	/// </summary>
	IEnumerator ActionTypeAtkC4()
	{
		yield return new WaitForSeconds(ATK_C_EF_TIME);
		
		GameObject rockShotOut = Instantiate(m_RockShotOut_00Org, m_BodyRootObj.transform.position, m_BodyRootObj.transform.rotation) as GameObject;
		rockShotOut.transform.parent = m_BodyRootObj.transform;
		rockShotOut.transform.localPosition = ATK_C_EF_POS;
		rockShotOut.transform.localRotation = Quaternion.Euler(ATK_C_EF_ROT.x, ATK_C_EF_ROT.y, ATK_C_EF_ROT.z);

		GameObject baseObj = m_MakeMap.GetPlayerBase(0);
		DistanceMin = LARGE_NUM;
		m_BulletNum = 0;
		for (int i=0; i<ATK_C_FIRE_NUM; i++) {
			cChaseBullet0612 enemy = new cChaseBullet0612(m_MakeMap.gameObject);
			if (enemy != null) {
				// Spawn point: ATK_C_ROCK_POS on the body root is taken to world space, converted
				// into the control object's local space and divided by the boss scales, then
				// offset by the boss X and Z.
				Vector3 p0 = m_BodyRootObj.transform.TransformPoint(ATK_C_ROCK_POS);
				Vector3 p = m_ControlObject.transform.InverseTransformPoint(p0);
				Vector3 v1 = new Vector3(m_X+p.x/m_ScaleX, p.y, m_MakeMap.GetBossZ() + m_Z+p.z/m_ScaleZ);
				float tx = UnityEngine.Random.Range(-ATK_C_ROCK_X, ATK_C_ROCK_X);
				float tz = UnityEngine.Random.Range(ATK_C_ROCK_Z1, ATK_C_ROCK_Z2);
				// The middle control point lies halfway in X and Z between start and target and is
				// lifted to half of (start Y + 0.5) plus 2. A start of (2, 1, 15) with target X -1
				// and Z 20 gives (0.5, 2.75, 17.5).
				float y2 = (v1.y + 0.5f)*0.5f + 2f;
				Vector3 v2 = new Vector3((v1.x+tx)*0.5f, y2, (v1.z+tz)*0.5f);
				Vector3 v3 = new Vector3(tx, ATK_C_ROCK_Y, tz);
				enemy.LIFE_LIMIT1 = ATK_C_ROCK_LIFE1;
				enemy.LIFE_LIMIT1A = ATK_C_ROCK_LIFE1A;
				enemy.LIFE_LIMIT1B = ATK_C_ROCK_LIFE1B;
				GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, v1, v2, v3);
				if (obj != null) {
					m_MakeMap.AddBullets(enemy);
				}
				// The shot sound plays even when EntryDirect returned nothing.
				PlayAudio(SE_ROCK_SHOT, null);
			}
			// No wait follows the last rock.
			if ((i+1) < ATK_C_FIRE_NUM) {
				yield return new WaitForSeconds(ATK_C_FIRE_INTERVAL);
			}
		}
		float time1 = 5f;
		// Waits for m_BulletNum to reach zero and gives up after 5 seconds.
		while ((m_BulletNum > 0)) {
			time1 -= Time.deltaTime;
			if (time1 < 0f) {
				break;
			}
			yield return 0;
		}
		// Unlike in attacks A and B, this distance is compared unscaled.
		if (DistanceMin > ATK_C_COOL) {
			m_MakeMap.incNiceDodgeCount(false);
		} else if (DistanceMin > 0f) {
			m_MakeMap.incNiceDodgeCount(true);
		}
	}
	/// <summary>
	/// The parent offset follows PlayerOffsetZ; an offset of 10 gives (0, 0.5, -3).
	/// </summary>
	void UpdateStandCameraParentPosition()
	{
		cChaseCamera.StandCamera.transform.parent.localPosition = new Vector3(0, m_MakeMap.ChasePlayer.PlayerOffsetZ*0.05f, -m_MakeMap.ChasePlayer.PlayerOffsetZ*0.3f);
	}
	/// <summary>
	/// Camera hook installed as ChaseCamera.func1 for attack C. Each call counts BossCamera down,
	/// collects damage and quake shake, and blends the stand camera from its base pose toward a
	/// side view by m_curRate. When BossCamera runs out it removes itself and restores the normal
	/// pose.
	/// </summary>
	void CameraFuncC()
	{
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		m_MakeMap.BossCamera = m_MakeMap.DecreaseTime(m_MakeMap.BossCamera, 1.0f);
		Vector3 r2 = new Vector3(-25 * m_MakeMap.ChasePlayer.SteerInputOld, -90f, cc.CameraPitchOld);
		Vector3 v1 = cc.m_CameraBasePos;
		float qShakeX = 0f;
		float qShakeY = 0f;
		if (m_MakeMap.DamageCameraCount > 0f) {
			cc.GetDamageCameraParam(ref qShakeX, ref qShakeY);
		}
		if (m_MakeMap.QuakeCamera > 0f) {
			cc.UpdateQuakeCamera(ref qShakeX, ref qShakeY);
		}
		if (m_MakeMap.BossCamera <= 0f) {
			m_MakeMap.ChaseCamera.func1 = null;
			cChaseCamera.StandCamera.transform.localPosition = cc.m_CameraPos;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler(r2.x, r2.y+qShakeX*5, r2.z+qShakeY*10);
			UpdateStandCameraParentPosition();
			return;
		}
		float side1 = (m_Side==0) ? 1.0f : (-1.0f);
		// The side view uses yaw 0 on side 0 and 180 otherwise, with ATK_C_CAMROT_P as the Z
		// angle.
		Vector3 r1 = new Vector3(0f, (m_Side==0) ? 0f : 180f, ATK_C_CAMROT_P);
		Vector3 p1 = cc.m_CameraPos +
			side1 * ATK_C_CAMPOS.x * Vector3.right + ATK_C_CAMPOS.y * Vector3.up + ATK_C_CAMPOS.z*Vector3.forward;
		// ypos keeps the camera's current height above its base during the blend.
		float ypos = cc.m_CameraPos.y-cc.m_CameraBasePos.y;
		cChaseCamera.StandCamera.transform.localPosition = Vector3.Lerp(cc.m_CameraBasePos, p1, m_curRate) + Vector3.right*qShakeX + Vector3.up*(ypos + qShakeY);
		Quaternion r2a = Quaternion.Euler(r2.x, r2.y+qShakeX*5, r2.z+qShakeY*10);
		Quaternion r2b = Quaternion.Euler(r1.x, r1.y+qShakeX*5, r1.z+qShakeY*10);

		cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(r2a, r2b, m_curRate);
		UpdateStandCameraParentPosition();
	}
	/// <summary>
	/// Attack C places the body on the m_Side side near the player, hands the camera to
	/// CameraFuncC, and runs the steering, effects, sounds and rock volley in parallel while it
	/// moves the body backward.
	/// </summary>
	protected override IEnumerator ActionTypeAtkC()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;
		if (m_InOut) {
			yield return StartCoroutine(WaitMoveActionInOut());
		}
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		m_MakeMap.GetBoss().SetCollision2D(false);
		float side1 = (m_Side==0) ? 1.0f : (-1.0f);
		float targetX = side1 * ATK_C_RANGE_X;
		float targetX2 = side1 * ATK_C_RANGE_X2;
		m_X = targetX;
		m_Z = m_MakeMap.GetPlayerOffset() + ATK_C_POS_Z0 - m_MakeMap.GetBossZ();
		ResetCollision2D();

		// The boss camera covers the whole steering ramp, 1 + 3 + 1 = 5 seconds with defaults.
		m_MakeMap.BossCamera = ATK_C_WAIT1 + ATK_C_WAIT2 + ATK_C_WAIT3;
		m_MakeMap.ChaseCamera.func1 = CameraFuncC;

		StartCoroutine(ActionTypeAtkC3());
		StartCoroutine(ActionTypeAtkC1(ATK_C_TUTORIAL));
		m_Anim.SetTrigger((targetX<0f) ? STATE_ATTACK003L : STATE_ATTACK003R);
		StartCoroutine(ActionTypeAtkC2(ATK_C_OUT_EF_TIME));
		StartCoroutine(ActionTypeAtkC2(ATK_C_IN_EF_TIME));
		StartCoroutine(MoveActionAudioObj(ATK_C_OUT_SE_TIME, SE_SURFACING, m_HeadPosObj));
		StartCoroutine(MoveActionAudioObj(ATK_C_IN_SE_TIME, SE_DIVE, m_HeadPosObj));
		StartCoroutine(ActionTypeAtkC4());

		// Phase 0 holds at Z0 for WAIT1 + WAIT2A (1.5 s). Phase 1 lerps X and Z from Z0 to Z1 over
		// WAIT2B (2 s). Phase 2 holds at Z1 until the animator is back in STATE_RUN_NORMAL or
		// WAIT2C + WAIT3 (1.5 s) ends, and phase 3 leaves the loop.
		int phase = 0;
		float rate = 0f;
		float time1 = ATK_C_WAIT1 + ATK_C_WAIT2A;
		while (phase < 3) {
			time1 -= Time.deltaTime;
			switch (phase) {
			case 0:
				m_X = targetX;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_C_POS_Z0 - m_MakeMap.GetBossZ();
				if (time1 < 0f) {
					time1 = ATK_C_WAIT2B;
					phase = 1;
				}
				break;
			case 1:
				rate = Mathf.Clamp01((ATK_C_WAIT2B-time1)/ATK_C_WAIT2B);
				m_X = Mathf.Lerp(targetX, targetX2, rate);
				m_Z = m_MakeMap.GetPlayerOffset() + Mathf.Lerp(ATK_C_POS_Z0, ATK_C_POS_Z1, rate) - m_MakeMap.GetBossZ();
				if (time1 < 0f) {
					time1 = ATK_C_WAIT2C + ATK_C_WAIT3;
					phase = 2;
				}
				break;
			case 2:
				m_X = targetX2;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_C_POS_Z1 - m_MakeMap.GetBossZ();
				if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_RUN_NORMAL)) {
					time1 = -0.1f;
				}
				if (time1 < 0f) {
					time1 = ATK_C_WAIT3;
					phase = 3;
				}
				break;
			}
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		// The side flips, so the next attack C comes from the other side.
		m_Side = (m_Side==0) ? 1 : 0;
		if (m_NextAction == m_Action) {
			// 連続攻撃禁止
			m_NextAction = eAction.ACTION_MOVE_A;
		}
		m_MakeMap.GetBoss().SetCollision2D(true);
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	/// <summary>
	/// Camera hook for attacks D and E. It counts BossCamera and QuakeCamera down and adds shake,
	/// including the m_DosinScale shake. It moves the camera along the precomputed path by arc
	/// length, outward while m_curRate rises and back, mirrored in X and yaw, once m_curRate has
	/// reached 1 and m_Back is set.
	/// </summary>
	void CameraFuncD()
	{
		cChaseCamera cc = m_MakeMap.ChaseCamera;

		m_MakeMap.BossCamera = m_MakeMap.DecreaseTime(m_MakeMap.BossCamera, 1.0f);
		m_MakeMap.QuakeCamera = m_MakeMap.DecreaseTime(m_MakeMap.QuakeCamera, 1.0f);
		Vector3 r2 = new Vector3(-25 * m_MakeMap.ChasePlayer.SteerInputOld, -90f, cc.CameraPitchOld);
		Vector3 v1 = cc.m_CameraBasePos;
		float qShakeX = 0f;
		float qShakeY = 0f;
		if (m_MakeMap.DamageCameraCount > 0f) {
			cc.GetDamageCameraParam(ref qShakeX, ref qShakeY);
		}
		if (m_MakeMap.QuakeCamera > 0f) {
			cc.UpdateQuakeCamera(ref qShakeX, ref qShakeY);
		}
		if (m_DosinScale > 0f) {
			float range = DOSIN_CAMERA_RANGE;
			// Each shake term is the product of two random values in ±range. With range 0.4 and
			// scale 2, the Y shake reaches 0.16 × 2 = 0.32 and the X shake a tenth of that.
			qShakeX += UnityEngine.Random.Range(-range, range) * UnityEngine.Random.Range(-range, range) * m_DosinScale*0.1f;
			qShakeY += UnityEngine.Random.Range(-range, range) * UnityEngine.Random.Range(-range, range) * m_DosinScale;
		}
		if (m_MakeMap.BossCamera <= 0f) {
			m_MakeMap.ChaseCamera.func1 = null;
			cChaseCamera.StandCamera.transform.localPosition = cc.m_CameraPos + Vector3.right*qShakeX + Vector3.up*qShakeY;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler(r2.x, r2.y+qShakeX*5, r2.z+qShakeY*10);
			UpdateStandCameraParentPosition();
			return;
		}
		// As in CameraFuncC, the camera's current height above its base is kept.
		qShakeY += cc.m_CameraPos.y-cc.m_CameraBasePos.y;
		// At the end of the path the camera sits on the last point and the return leg begins.
		if (m_curRate >= 1.0f) {
			m_index = m_CameraSPos.Count-1;

			Vector3 p1 = m_CameraSAng[m_index];
			cChaseCamera.StandCamera.transform.localPosition = m_CameraSPos[m_index] + Vector3.right*qShakeX + Vector3.up*qShakeY;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler(p1.x, p1.y+qShakeX*5, p1.z+qShakeY*10);
			m_Back = true;
		} else {
			// le is the arc length reached. With cumulative lengths [0, 5, 10] and m_curRate 0.7,
			// le = 7, the index moves to 1, and rate = (7 - 5) / 5 = 0.4.
			float le = m_totalSum * m_curRate;
			// The index moves only one way per leg, backward on the return and forward on the way
			// out, starting from where the previous frame left it.
			if (m_Back) {
				while ((le < sum[m_index]) && (m_index > 0)) {
					--m_index;
				}
			} else {
				while ((le >= sum[m_index+1]) && (m_index < (m_CameraSPos.Count-1))) {
					++m_index;
				}
			}
			float rate = (le - sum[m_index]) / (sum[m_index+1]-sum[m_index]);
			Vector3 p1 = Vector3.Lerp(m_CameraSPos[m_index], m_CameraSPos[m_index+1], rate);
			if (m_Back) {
				Vector3 p2 = Vector3.Lerp(v1, p1, m_curRate)+Vector3.right*qShakeX+Vector3.up*qShakeY;
				// On the return leg the X of the blended position is mirrored and the yaw becomes
				// 180 - y.
				cChaseCamera.StandCamera.transform.localPosition = new Vector3(-p2.x, p2.y, p2.z);

				Vector3 ang1 = Vector3.Lerp(m_CameraSAng[m_index], m_CameraSAng[m_index+1], rate);
				ang1.y = 180-ang1.y;
				Quaternion r2a = Quaternion.Euler(r2.x, r2.y+qShakeX*5, r2.z+qShakeY*10);
				Quaternion r2b = Quaternion.Euler(ang1.x, ang1.y+qShakeX*5, ang1.z+qShakeY*10);
				cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(r2a, r2b, m_curRate);
			} else {
				cChaseCamera.StandCamera.transform.localPosition = Vector3.Lerp(v1, p1, m_curRate)+Vector3.right*qShakeX+Vector3.up*qShakeY;

				Vector3 ang1 = Vector3.Lerp(m_CameraSAng[m_index], m_CameraSAng[m_index+1], rate);
				Quaternion r2a = Quaternion.Euler(r2.x, r2.y+qShakeX*5, r2.z+qShakeY*10);
				Quaternion r2b = Quaternion.Euler(ang1.x, ang1.y+qShakeX*5, ang1.z+qShakeY*10);
				cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(r2a, r2b, m_curRate);
			}
		}
		UpdateStandCameraParentPosition();
	}
	/// <summary>
	/// False while the camera moves out; CameraFuncD sets it once m_curRate reaches 1.
	/// </summary>
	bool m_Back;
	float m_time1;
	/// <summary>
	/// Shake strength read by CameraFuncD; 0 adds none.
	/// </summary>
	float m_DosinScale;
	/// <summary>
	/// Eases m_curRate from 0 to 1 over ATK_D_WAIT1 and turns the player's steering to m_curRate ×
	/// 180 degrees.
	/// </summary>
	IEnumerator ActionTypeAtkD1()
	{
		float time1 = ATK_D_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_D_CAM_EASE);
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_D_WAIT1 - time1)/ATK_D_WAIT1);
			m_curRate = ease(0f, 1f, rate, 1f);
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate *180.0f);
			yield return 0;
		}
	}
	/// <summary>
	/// Reverse of ActionTypeAtkD1 over ATK_D_WAIT3, easing m_curRate back from 1 to 0.
	/// </summary>
	IEnumerator ActionTypeAtkD2()
	{
		float time1 = ATK_D_WAIT3;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_D_CAM_EASE);
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_D_WAIT3-time1)/ATK_D_WAIT3);
			m_curRate = 1.0f - ease(0f, 1f, rate, 1f);
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate *180.0f);
			yield return 0;
		}
	}
	IEnumerator ActionTypeAtkD3()
	{
		yield return new WaitForSeconds(ATK_D_TUTORIAL);
		m_MakeMap.raceView.playActionGuide(ATK_D_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	/// <summary>
	/// Shake envelope. After ATK_D_OUT_DOSIN_TIME the shake decays from the out scale to 0 over
	/// WAIT2B and stays quiet for WAIT2C + ATK_D_FALL_DOSIN_TIME. It then decays from the fall
	/// scale, waits ATK_D_MOVE_DOSIN_WAIT, decays from the sink scale and ends at 0.
	/// </summary>
	IEnumerator ActionTypeAtkD4()
	{
		float time1 = 0f;

		m_DosinScale = 0f;

		yield return new WaitForSeconds(ATK_D_OUT_DOSIN_TIME);
		m_DosinScale = 1f;
		time1 = ATK_D_WAIT2B;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_DosinScale = Mathf.Clamp01(time1/ATK_D_WAIT2B) * ATK_D_OUT_DOSIN_SCALE;
			yield return 0;
		}
		float timeMax = ATK_D_WAIT2C + ATK_D_FALL_DOSIN_TIME;
		time1 = timeMax;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			yield return 0;
		}
		time1 = ATK_D_FALL_DOSIN_WAIT;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_DosinScale = Mathf.Clamp01(time1/ATK_D_FALL_DOSIN_WAIT) * ATK_D_FALL_DOSIN_SCALE;
			yield return 0;
		}
		yield return new WaitForSeconds(ATK_D_MOVE_DOSIN_WAIT);
		time1 = ATK_D_SINK_DOSIN_WAIT;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_DosinScale = Mathf.Clamp01(time1/ATK_D_SINK_DOSIN_WAIT) * ATK_D_SINK_DOSIN_SCALE;
			yield return 0;
		}
		m_DosinScale = 0f;
	}
	/// <summary>
	/// Sound chain: the grow loop starts after SE_WAIT1, switches to the crumble loop after
	/// SE_WAIT2 and to the fall-down sound after SE_WAIT3, at 1, 2 and 3 seconds with defaults.
	/// </summary>
	IEnumerator ActionTypeAtkD5()
	{
		float time1 = 0f;

		yield return new WaitForSeconds(ATK_D_SE_WAIT1);
		PlayAudio(SE_GROW_LOOP, null);

		yield return new WaitForSeconds(ATK_D_SE_WAIT2);
		StopAudio(SE_GROW_LOOP);
		PlayAudio(SE_CRUMBLE_LOOP, null);

		yield return new WaitForSeconds(ATK_D_SE_WAIT3);
		StopAudio(SE_CRUMBLE_LOOP);
		PlayAudio(SE_FALLDOWN, null);
	}
	IEnumerator ActionTypeAtkD5B()
	{
		float time1 = 0f;

		yield return new WaitForSeconds(ATK_D_SE_WAIT0);
		PlayAudio(SE_SURFACING, null);
	}
	/// <summary>
	/// Attack D's hit judge measures the gap between the boss's and the player's 2D circle
	/// colliders for ATK_D_JUDGE_TIME, with the hit object given an attack info.
	/// </summary>
	IEnumerator ActionTypeAtkD6()
	{
		yield return new WaitForSeconds(ATK_D_JUDGE_WAIT);
	
		// When the window ends, the old layer is restored and the added cChaseAttackInfo is
		// destroyed.
		int oldLayer = m_HitCollisionObj.layer;
		m_HitCollisionObj.layer = 11;	// TerrainでもObstacleでもPlayerと接触する様にする
		cChaseAttackInfo cai = m_HitCollisionObj.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
		cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);

		DistanceMin = LARGE_NUM;
		float time1 = ATK_D_JUDGE_TIME;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			if (m_DistanceMin > 0f) {
				cChaseEnemy boss = m_MakeMap.GetBoss();
				cChaseBoss061 boss61 = (cChaseBoss061)boss;
				Vector3 p2 = boss61.m_Collision2D2.transform.localPosition;
				Vector3 p1 = m_MakeMap.ChasePlayer.Collision2D.transform.localPosition;
				if (!m_MakeMap.PlayerInvincible) {
					// On each side, the lowest CircleCollider2D by Y supplies the X and radius
					// used, and the lowest and highest circle Y give the vertical span.
					CircleCollider2D[] cs = boss61.m_Collision2D2.GetComponents<CircleCollider2D>();
					float tskyY = 0f;
					float tskyX = p2.x;
					float yTskyMin = 1000f;
					float yTskyMax = -1000f;
					foreach (var c1 in cs) {
						float yy = p2.y + c1.center.y;
						if (yy < yTskyMin) {
							tskyY = c1.radius;
							tskyX = p2.x + c1.center.x;
							yTskyMin = yy;
						}
						if (yy > yTskyMax) {
							yTskyMax = yy;
						}
					}
					cs = m_MakeMap.ChasePlayer.Collision2D.GetComponents<CircleCollider2D>();
					float tbaseY = 0f;
					float tbaseX = p1.x;
					float yTbaseMin = 1000f;
					float yTbaseMax = -1000f;
					foreach (var c1 in cs) {
						float yy = p1.y + c1.center.y;
						if (yy < yTbaseMin) {
							tbaseY = c1.radius;
							tbaseX = p1.x + c1.center.x;
							yTbaseMin = yy;
						}
						if (yy > yTbaseMax) {
							yTbaseMax = yy;
						}
					}
					// xx is the horizontal gap between the two lowest circles minus both radii,
					// floored at 0. yy0 is the vertical gap between the spans, 0 when they
					// overlap, and the distance is the larger of the two. Circles at X 1 and X 3
					// with radii 0.5 and overlapping spans give 1.
					float xx = Mathf.Max(Mathf.Abs(tskyX - tbaseX) - (tskyY + tbaseY), 0f);
					float yy0 = 0;
					if ((yTskyMax + tskyY) < (yTbaseMin - tbaseY)) {
						yy0 = (yTbaseMin - tbaseY) - (yTskyMax + tskyY);
					} else if ((yTskyMin - tskyY) > (yTbaseMax + tbaseY)) {
						yy0 = (yTskyMin - tskyY) - (yTbaseMax + tbaseY);
					}
					float dist = Mathf.Max(xx, yy0);
					if (m_DistanceMin > dist) {
						m_DistanceMin = dist;
					}
				}
				// As in attacks A and B, a damage camera or barrier wait counts as a hit and
				// pushes the lane once.
				if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
					m_DistanceMin = 0f;
					m_MakeMap.ChasePlayer.LaneAdd += (p1.x < p2.x) ? (-ATK_D_PUSH_X) : (ATK_D_PUSH_X);
				}
			}
			yield return 0;
		}

		m_HitCollisionObj.layer = oldLayer;
		Destroy(cai);

		if (DistanceMin > ATK_D_COOL) {
			m_MakeMap.incNiceDodgeCount(false);
		} else if (DistanceMin > 0f) {
			m_MakeMap.incNiceDodgeCount(true);
		}
	}
	/// <summary>
	/// Spawns the fall-down effect after ATK_D_EF_WAIT1, parents it to the control object and
	/// destroys it 6 seconds later.
	/// </summary>
	IEnumerator ActionTypeAtkD7()
	{
		yield return new WaitForSeconds(ATK_D_EF_WAIT1);
		
		GameObject fallDown = Instantiate(m_FallDown_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		fallDown.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(6f);
		Destroy(fallDown);
	}
	IEnumerator ActionTypeAtkD8()
	{
		yield return new WaitForSeconds(ATK_D_EF2_WAIT1);
		
		GameObject fallDownHole = Instantiate(m_FallDownHole_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		fallDownHole.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(6f);
		Destroy(fallDownHole);
	}
	/// <summary>
	/// Attack D brings the body in front of the player and builds an arc-length camera path for
	/// CameraFuncD. It then triggers the attack and drives the body through five Z phases while
	/// helper coroutines run the shake, sounds, judge and effects, and finally sends the body away
	/// to Z3.
	/// </summary>
	protected override IEnumerator ActionTypeAtkD()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_D;
		if (m_InOut) {
			yield return StartCoroutine(WaitMoveActionInOut());
		}
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		// The body first moves to X 0 at Z0.
		yield return StartCoroutine(ActionMovePX(0f, ATK_D_POS_Z0, ATK_D_POS_SPEED0));
		// A player left of center gives side 0, which mirrors the middle camera point to +X.
		m_Side = (m_MakeMap.GetPlayerX() < 0f) ? 0 : 1;
		float side1 = (m_Side==0) ? 1.0f : (-1.0f);
		Vector3[] tipPoints = new Vector3[3];
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		tipPoints[0] = cc.m_CameraBasePos;
		tipPoints[1] = cc.m_CameraBasePos + Vector3.right*ATK_D_CAMPOS1.x*side1 + Vector3.up*ATK_D_CAMPOS1.y + Vector3.forward*ATK_D_CAMPOS1.z;
		tipPoints[2] = cc.m_CameraBasePos + Vector3.right*ATK_D_CAMPOS2.x + Vector3.up*ATK_D_CAMPOS2.y + Vector3.forward*ATK_D_CAMPOS2.z;
		// Position path from the base camera position through the middle and end offsets. sum
		// holds the cumulative arc length at each point and m_totalSum the whole length, so
		// CameraFuncD moves at even speed along it.
		IEnumerable<Vector3> smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_D_DIVISIONS, false);
		m_CameraSPos = new List<Vector3>(smoothTip);
		sum = new float[m_CameraSPos.Count];
		m_totalSum = 0f;
		for (int i=0; i<(m_CameraSPos.Count-1); ++i) {
			sum[i] = m_totalSum;
			m_totalSum += (m_CameraSPos[i+1]-m_CameraSPos[i]).magnitude;
		}
		sum[m_CameraSPos.Count-1] = m_totalSum;
		// Angle path for the same points: yaw -90, 0, 90 on side 0 and 270, 180, 90 otherwise, so
		// both end at 90; the Z angle goes from CameraPitchOld through the two ATK_D_CAMROT
		// values.
		if (m_Side == 0) {
			tipPoints[0] = new Vector3(0, -90, cc.CameraPitchOld);
			tipPoints[1] = new Vector3(0, 0,  ATK_D_CAMROT_P1);
			tipPoints[2] = new Vector3(0, 90, ATK_D_CAMROT_P2);
		} else {
			tipPoints[0] = new Vector3(0, 270, cc.CameraPitchOld);
			tipPoints[1] = new Vector3(0, 180,  ATK_D_CAMROT_P1);
			tipPoints[2] = new Vector3(0,  90, ATK_D_CAMROT_P2);
		}
		smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_D_DIVISIONS, false);
		m_CameraSAng = new List<Vector3>(smoothTip);
		float targetX = 2 * UnityEngine.Random.Range(0, 2) - 1;
		m_Side = (targetX < 0f) ? 1 : 0;
		m_index = 0;
		m_time1 = 0f;
		m_Back = false;

		// Boss camera for 1 + 5 + 1 = 7 seconds by default.
		m_MakeMap.BossCamera = ATK_D_WAIT1 + ATK_D_WAIT2 + ATK_D_WAIT3;
		m_MakeMap.ChaseCamera.func1 = CameraFuncD;

		StartCoroutine(ActionTypeAtkD1());
		// For example, a player X of 2 with an offset of 1.5 gives 3.5, which is clamped to 2.2.
		float x2 = Mathf.Clamp(m_MakeMap.GetPlayerX() + UnityEngine.Random.Range(-ATK_D_RANGE_X, ATK_D_RANGE_X), -ATK_D_RANGE_X, ATK_D_RANGE_X);
		float time1 = ATK_D_WAIT1;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_X = x2;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z0 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		m_Anim.SetTrigger(STATE_ATTACK004);
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_D_MOVE_EASE);
		StartCoroutine(ActionTypeAtkD3());
		StartCoroutine(ActionTypeAtkD4());
		StartCoroutine(ActionTypeAtkD5());
		StartCoroutine(ActionTypeAtkD5B());
		StartCoroutine(ActionTypeAtkD6());
		StartCoroutine(ActionTypeAtkD7());
		StartCoroutine(ActionTypeAtkD8());
		float rate = 0f;

		int phase = 0;
		// Phase 0 holds at Z0 for WAIT2A + WAIT2_ (2 s). Phase 1 eases over WAIT2B, given the
		// start and the difference Z1 - Z0 (-48 by default). Phase 2 holds at Z1 for WAIT2C, phase
		// 3 lerps to Z2 over WAIT2D, and phase 4 holds at Z2 for the rest of WAIT2 or until the
		// animator is back in STATE_RUN_NORMAL.
		time1 = ATK_D_WAIT2A + ATK_D_WAIT2_;
		while ((phase < 5)) {
			time1 -= Time.deltaTime;
			m_X = x2;
			switch (phase) {
			case 0:
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z0 - m_MakeMap.GetBossZ();
				if (time1 < 0f) {
					time1 = ATK_D_WAIT2B;
					phase = 1;
				}
				break;
			case 1:
				rate = Mathf.Clamp01((ATK_D_WAIT2B-time1)/ATK_D_WAIT2B);
				m_Z = m_MakeMap.GetPlayerOffset() + ease(ATK_D_POS_Z0, (ATK_D_POS_Z1-ATK_D_POS_Z0), rate, 1f) - m_MakeMap.GetBossZ();
				if (time1 < 0f) {
					time1 = ATK_D_WAIT2C;
					phase = 2;
				}
				break;
			case 2:
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z1 - m_MakeMap.GetBossZ();
				if (time1 < 0f) {
					time1 = ATK_D_WAIT2D;
					phase = 3;
				}
				break;
			case 3:
				rate = Mathf.Clamp01((ATK_D_WAIT2D-time1)/ATK_D_WAIT2D);
				m_Z = m_MakeMap.GetPlayerOffset() + Mathf.Lerp(ATK_D_POS_Z1, ATK_D_POS_Z2, rate) - m_MakeMap.GetBossZ();
				if (time1 < 0f) {
					time1 = ATK_D_WAIT2 - ATK_D_WAIT2A - ATK_D_WAIT2B - ATK_D_WAIT2C - ATK_D_WAIT2D;
					phase = 4;
				}
				break;
			case 4:
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z2 - m_MakeMap.GetBossZ();
				if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_RUN_NORMAL)) {
					time1 = -0.1f;
				}
				if (time1 < 0f) {
					time1 = 1f;	// 攻撃直後はかわされた感じがしないので、ちょっと待たせる
					phase = 5;
				}
				break;
			}
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		// The camera returns while the body leaves to Z3 over 1 second.
		StartCoroutine(ActionTypeAtkD2());
		yield return StartCoroutine(ActionMoveZ(ATK_D_POS_Z3, 1f));
		yield return new WaitForSeconds(1f);
		// -1 makes the next move loop pick a random side.
		m_Side = -1;
		SetNotCollision2D(false);
		if (m_NextAction == m_Action) {
			// 連続攻撃禁止
			m_NextAction = eAction.ACTION_MOVE_A;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// Same steering ramp as attack D, timed by ATK_E_WAIT1.
	/// </summary>
	IEnumerator ActionTypeAtkE1()
	{
		float time1 = ATK_E_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_E_CAM_EASE);
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_E_WAIT1 - time1)/ATK_E_WAIT1);
			m_curRate = ease(0f, 1f, rate, 1f);
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate *180.0f);
			yield return 0;
		}
	}
	IEnumerator ActionTypeAtkE2()
	{
		float time1 = ATK_E_WAIT3;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_E_CAM_EASE);
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_E_WAIT3-time1)/ATK_E_WAIT3);
			m_curRate = 1.0f - ease(0f, 1f, rate, 1f);
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate *180.0f);
			yield return 0;
		}
	}
	IEnumerator ActionTypeAtkE3()
	{
		yield return new WaitForSeconds(ATK_E_TUTORIAL);
		m_MakeMap.raceView.playActionGuide(ATK_E_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	/// <summary>
	/// Shake envelope for attack E: it waits WAIT1 + WAIT2A, decays from the out scale over WAIT2B,
	/// stays quiet for WAIT2C and decays from the in scale over WAIT2D.
	/// </summary>
	IEnumerator ActionTypeAtkE4()
	{
		float time1 = 0f;

		m_DosinScale = 0f;

		yield return new WaitForSeconds(ATK_E_WAIT1);	// 1: ヘッドバット
		yield return new WaitForSeconds(ATK_E_WAIT2A);
		
		m_DosinScale = 1f;
		time1 = ATK_E_WAIT2B;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_DosinScale = Mathf.Clamp01(time1/ATK_E_WAIT2B) * ATK_E_OUT_DOSIN_SCALE;
			yield return 0;
		}
		time1 = ATK_E_WAIT2C;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			yield return 0;
		}
		time1 = ATK_E_WAIT2D;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_DosinScale = Mathf.Clamp01(time1/ATK_E_WAIT2D) * ATK_E_IN_DOSIN_SCALE;
			yield return 0;
		}
		m_DosinScale = 0f;
	}
	/// <summary>
	/// The surfacing sound plays after SE_WAIT1, and the dive and shockwave sounds after a further
	/// SE_WAIT2.
	/// </summary>
	IEnumerator ActionTypeAtkE5()
	{
		float time1 = 0f;

		yield return new WaitForSeconds(ATK_E_SE_WAIT1);	// 1: ヘッドバット
		PlayAudio(SE_SURFACING, null);

		yield return new WaitForSeconds(ATK_E_SE_WAIT2);
		PlayAudio(SE_DIVE, null);
		PlayAudio(SE_SHOCKWAVE, null);
	}
	/// <summary>
	/// After ATK_E_EF_WAIT1 it spawns the ring bullet at the body's current X and Z at ground
	/// height, then scores m_DistanceMin after ATK_E_JUDGE_TIME / ringSpeed; this coroutine never
	/// samples the distance itself.
	/// </summary>
	IEnumerator ActionTypeAtkE6()
	{
		yield return new WaitForSeconds(ATK_E_EF_WAIT1);

		DistanceMin = LARGE_NUM;
		
		cChaseBullet0614 enemy = new cChaseBullet0614(m_MakeMap.gameObject);
		float ringSpeed = ATK_E_RUSH_SPEED0 * ATK_E_RUSH_SPEED;
		if (enemy != null) {
			enemy.COLLISION_SCALE = ATK_E_COLLISION_SCALE;
			enemy.COLLISION_RADIUS = ATK_E_COLLISION_RADIUS;
			GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0f, m_MakeMap.GetBossZ() + m_Z, ringSpeed);
			if (obj == null) {
				enemy = null;
			} else {
				m_MakeMap.AddBullets(enemy);
			}
		}
		
		yield return new WaitForSeconds(ATK_E_JUDGE_TIME / ringSpeed);

		if (m_DistanceMin > ATK_E_COOL) {
			m_MakeMap.incNiceDodgeCount(false);
		} else if (m_DistanceMin > 0f) {
			m_MakeMap.incNiceDodgeCount(true);
		}
	}
	/// <summary>
	/// Spawns the rising shock effect after ATK_E_EF1_WAIT1 and removes it 6 seconds later;
	/// ActionTypeAtkE8 does the same for the falling effect after ATK_E_EF2_WAIT1.
	/// </summary>
	IEnumerator ActionTypeAtkE7()
	{
		yield return new WaitForSeconds(ATK_E_EF1_WAIT1);
		
		GameObject shockHoleUp = Instantiate(m_GrandShockHoleUp_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		shockHoleUp.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(6f);
		Destroy(shockHoleUp);
	}
	IEnumerator ActionTypeAtkE8()
	{
		yield return new WaitForSeconds(ATK_E_EF2_WAIT1);
		
		GameObject shockHoleDown = Instantiate(m_GrandShockHoleDown_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		shockHoleDown.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(6f);
		Destroy(shockHoleDown);
	}
	/// <summary>
	/// Attack E follows attack D's setup and camera path, but holds the body at a fixed X and Z0
	/// instead of moving it through phases. At the trigger it fires a ring bullet whose speed comes
	/// from the stage parameter.
	/// </summary>
	protected override IEnumerator ActionTypeAtkE()
	{
		float v004 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		if (v004 <= 0f) {
			v004 = 15f;
		}
		ATK_E_RUSH_SPEED = Mathf.Clamp(v004, 0.1f, 30f);
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_E;
		if (m_InOut) {
			yield return StartCoroutine(WaitMoveActionInOut());
		}
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMovePX(0f, ATK_E_POS_Z0, ATK_E_POS_SPEED0));
		m_Side = (m_MakeMap.GetPlayerX() < 0f) ? 0 : 1;
		float side1 = (m_Side==0) ? 1.0f : (-1.0f);
		Vector3[] tipPoints = new Vector3[3];
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		tipPoints[0] = cc.m_CameraBasePos;
		tipPoints[1] = cc.m_CameraBasePos + Vector3.right*ATK_E_CAMPOS1.x*side1 + Vector3.up*ATK_E_CAMPOS1.y + Vector3.forward*ATK_E_CAMPOS1.z;
		tipPoints[2] = cc.m_CameraBasePos + Vector3.right*ATK_E_CAMPOS2.x + Vector3.up*ATK_E_CAMPOS2.y + Vector3.forward*ATK_E_CAMPOS2.z;
		IEnumerable<Vector3> smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_E_DIVISIONS, false);
		m_CameraSPos = new List<Vector3>(smoothTip);
		sum = new float[m_CameraSPos.Count];
		m_totalSum = 0f;
		for (int i=0; i<(m_CameraSPos.Count-1); ++i) {
			sum[i] = m_totalSum;
			m_totalSum += (m_CameraSPos[i+1]-m_CameraSPos[i]).magnitude;
		}
		sum[m_CameraSPos.Count-1] = m_totalSum;
		if (m_Side == 0) {
			tipPoints[0] = new Vector3(0, -90, cc.CameraPitchOld);
			tipPoints[1] = new Vector3(0, 0,  ATK_E_CAMROT_P1);
			tipPoints[2] = new Vector3(0, 90, ATK_E_CAMROT_P2);
		} else {
			tipPoints[0] = new Vector3(0, 270, cc.CameraPitchOld);
			tipPoints[1] = new Vector3(0, 180,  ATK_E_CAMROT_P1);
			tipPoints[2] = new Vector3(0,  90, ATK_E_CAMROT_P2);
		}
		smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_E_DIVISIONS, false);
		m_CameraSAng = new List<Vector3>(smoothTip);
		// ±ATK_E_OUT_X at random; unlike in attack D, m_Side keeps the value taken from the player
		// side until the end.
		float targetX = (2 * UnityEngine.Random.Range(0, 2) - 1) * ATK_E_OUT_X;
		m_index = 0;
		m_time1 = 0f;
		m_Back = false;

		// Boss camera for 1 + 5 + 1 = 7 seconds by default.
		m_MakeMap.BossCamera = ATK_E_WAIT1 + ATK_E_WAIT2 + ATK_E_WAIT3;

		m_DosinScale = 0f;

		// Reuses attack D's camera hook with attack E's path.
		m_MakeMap.ChaseCamera.func1 = CameraFuncD;

		StartCoroutine(ActionTypeAtkE1());
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_E_MOVE_EASE);

		StartCoroutine(ActionTypeAtkE4());

		float time1 = ATK_E_WAIT1;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_X = targetX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_E_POS_Z0 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return 0;
		}
		m_Anim.SetTrigger(STATE_ATTACK005);
		StartCoroutine(ActionTypeAtkE3());
		StartCoroutine(ActionTypeAtkE5());
		StartCoroutine(ActionTypeAtkE6());
		StartCoroutine(ActionTypeAtkE7());
		StartCoroutine(ActionTypeAtkE8());

		time1 = ATK_E_WAIT2;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_X = targetX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_E_POS_Z0 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return 0;
		}
		StartCoroutine(ActionTypeAtkE2());
		yield return StartCoroutine(ActionMoveZ(ATK_E_POS_Z3, 1f));
		yield return new WaitForSeconds(1f);
		m_Side = -1;
		SetNotCollision2D(false);
		if (m_NextAction == m_Action) {
			// 連続攻撃禁止
			m_NextAction = eAction.ACTION_MOVE_A;
		}
		m_ActionRunning = false;
	}
	bool m_LastIsUp;
	/// <summary>
	/// Death sequence: spawns the fade-in effect, reverses every enemy fade under the control
	/// object, and holds the body at m_LastZ for 10 seconds.
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;

		// Called once before the first yield and then every frame, keeping the body at m_LastZ.
		MoveZ(m_LastZ, 0.5f);
		yield return 0;
		if (cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null) {
			GameObject obj1 = Instantiate(cBossBehaviour.m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj1.transform.parent = m_ControlObject.transform;
		}
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (var ef in efs) {
			ef.reverse = true;
			ef.m_DoStart = true;
		}
		float time1 = 10f;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}
		// After 10 seconds a still-pending death hands over to ACTION_RANDOM.
		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
	/// <summary>
	/// Sand effect for the move loop: gated like the attack effects, but it leaves the collider
	/// type unchanged.
	/// </summary>
	IEnumerator MoveActionInOutEffect(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		
		if (!m_HitCollisionObj) {
			yield break;
		}
		mbChaseColliders cc = m_HitCollisionObj.GetComponent<mbChaseColliders>();
		if (cc == null) {
			yield break;
		}
		if (cc.m_Target == null) {
			yield break;
		}
		m_MakeMap.BossCamera = DOSIN_WAIT;
		GameObject sandHole = Instantiate(m_SandHole_00Org, cc.m_Land.transform.position + LAND_EF_OFS_Y * Vector3.up, cc.m_Land.transform.rotation) as GameObject;
		sandHole.transform.parent = m_LandPos2Obj.transform;
		
		yield return new WaitForSeconds(LAND_EF_WAIT);
		Destroy(sandHole);
	}
	/// <summary>
	/// Clears the drift at once and sets it to MOVE_IN_ADDZ after waitTime, so the body only drifts
	/// once the dive has started.
	/// </summary>
	IEnumerator MoveActionInOut2(float waitTime)
	{
		m_Zadd = 0f;
		yield return new WaitForSeconds(waitTime);
		m_Zadd = MOVE_IN_ADDZ;
	}
	/// <summary>
	/// An empty object placed at targetObj and parented to the control object plays the sound. It
	/// is destroyed after the clip length of an AudioSource found under it, or after 10 seconds
	/// when none is found.
	/// </summary>
	IEnumerator MoveActionAudioObj(float waitTime, string SeName, GameObject targetObj)
	{
		yield return new WaitForSeconds(waitTime);
		GameObject obj = new GameObject(SeName);
		obj.transform.position = targetObj.transform.position;
		obj.transform.localRotation = Quaternion.identity;
		obj.transform.parent = m_ControlObject.transform;
		
		PlayAudio(SeName, obj);
		float time1 = 10.0f;
		AudioSource auso = obj.GetComponentInChildren<AudioSource>();
		if (auso != null) {
			AudioClip clip1 = auso.clip;
			if (clip1 != null) {
				time1 = clip1.length;
			}
		}
		yield return new WaitForSeconds(time1);
		Destroy(obj);
	}
	IEnumerator MoveActionInOutAudio(float waitTime, string SeName)
	{
		yield return new WaitForSeconds(waitTime);
		
		PlayAudio(SeName, null);
	}
	float m_Zadd;
	/// <summary>
	/// Move loop: it places the body ahead of the player on one side, schedules surfacing and dive
	/// effects, sounds and drift, and triggers the run animation. It then drifts the body until the
	/// move action ends and the animator is back in STATE_RUN_NORMAL.
	/// </summary>
	IEnumerator MoveActionInOut()
	{
		if (!m_HitCollisionObj) {
			yield break;
		}
		mbChaseColliders cc = m_HitCollisionObj.GetComponent<mbChaseColliders>();
		if (cc == null) {
			yield break;
		}
		cc.m_Type = 0;
		m_InOut = true;
		SetNotCollision2D(true);
		// -1, which attacks D and E leave behind, picks a random side.
		if (m_Side == -1) {
			m_Side = UnityEngine.Random.Range(0, 2);
		}
		bool moveRight = (m_Side==0);
		float x0 = 0f;

		while (IsActionMove()) {
			x0 = (moveRight) ? MOVE_IN_X : (-MOVE_IN_X);
			m_X = x0;
			m_Z = m_MakeMap.GetPlayerOffset() + MOVE_HOMEZ - m_MakeMap.GetBossZ();
			ResetCollision2D();

			// Effects, sounds and drift are all timed from the start of the cycle.
			StartCoroutine(MoveActionInOutEffect(LAND_OUT_EF_WAIT));
			StartCoroutine(MoveActionInOutEffect(LAND_IN_EF_WAIT));
			StartCoroutine(MoveActionAudioObj(LAND_OUT_SE_WAIT, SE_SURFACING, m_HeadPosObj));
			StartCoroutine(MoveActionAudioObj(LAND_IN_SE_WAIT, SE_DIVE, m_HeadPosObj));
			StartCoroutine(MoveActionInOut2(LAND_IN_EF_WAIT));
			m_Anim.SetTrigger((moveRight) ? STATE_MOVE_RIGHT : STATE_MOVE_LEFT);

			float z1 = MOVE_HOMEZ;
			yield return StartCoroutine(ActionWaitXZ(LAND_OUT_EF_WAIT, x0, z1));
			// Drift continues while the move action lasts and, after it ends, until the animator
			// is back in STATE_RUN_NORMAL, so a surfacing already under way finishes.
			while ((IsActionMove() || (!m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_RUN_NORMAL)))) {
				m_X = x0;
				z1 += m_Zadd * Time.deltaTime;
				m_Z = m_MakeMap.GetPlayerOffset() + z1 - m_MakeMap.GetBossZ();
				ResetCollision2D();
				yield return 0;
			}
			// Records the side just used; attacks A, B and C read it.
			m_Side = (moveRight) ? 0 : 1;
			// A stop request from WaitMoveActionInOut ends the loop here, once the body is back in
			// the run state.
			if (m_InOutStop) {
				break;
			}

			moveRight = !moveRight;
			yield return StartCoroutine(ActionWaitXZ(LAND_IN_WAIT, x0, z1));
		}
		// Clearing m_InOut releases WaitMoveActionInOut and lets Update start a new loop.
		SetNotCollision2D(false);
		m_InOut = false;
	}
	/// <summary>
	/// True while MoveActionInOut runs; Update starts a new loop only when it is false.
	/// </summary>
	bool m_InOut;
	bool m_InOutStop;
	/// <summary>
	/// Asks the move loop to stop and waits for it to finish. The flag is cleared afterwards so the
	/// next loop is not stopped at once; when no loop runs it returns immediately.
	/// </summary>
	IEnumerator WaitMoveActionInOut()
	{
		m_InOutStop = true;
		while (m_InOut) {
			yield return 0;
		}
		m_InOutStop = false;
	}
	/// <summary>
	/// Per frame: starts the move loop when needed, sets render and move sound state from the
	/// body's height, and fits the boss's 2D ground colliders either to the ground-touching spheres
	/// (attack D) or to the land point.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if (m_MakeMap == null) {
			return;
		}

		if (IsActionMove() && !m_InOut) {
			StartCoroutine(MoveActionInOut());
		}

		cChaseEnemy boss = m_MakeMap.GetBoss();
		// GetBoss must return a cChaseBoss061, or the cast throws.
		cChaseBoss061 boss61 = (cChaseBoss061)boss;
		Vector3 p1 = boss.GetEmitter().transform.position;
		Vector3 o1 = boss.GetControlObject().transform.position;
		Vector3 q1 = m_LandPosObj.transform.localPosition;
		// b1 is true when the emitter is more than LAND_POS_Y1 above the control object, as with
		// 1.0 against the default 0.9.
		bool b1 = (p1.y > o1.y + LAND_POS_Y1);
		cChaseWillRender[] crs = gameObject.GetComponentsInChildren<cChaseWillRender>();
		foreach (var cr1 in crs) {
			cr1.m_xEnabled = b1;
		}
		// The move loop sound runs while the body is underground and stops when it is up. It only
		// toggles on a change, so the sound is not restarted every frame.
		if (m_LastIsUp != b1) {
			if (b1) {
				StopAudio(SE_MOVE_LOOP);
			} else {
				PlayAudio(SE_MOVE_LOOP, null);
			}
			m_LastIsUp = b1;
		}

		bool cond = false;
		Collider2D[] c2s = boss61.m_Collision2D2.GetComponentsInChildren<Collider2D>();
		if (m_Action == eAction.ACTION_ATTACK_D) {
			mbChaseColliders cc = m_HitCollisionObj.GetComponent<mbChaseColliders>();
			if (cc != null) {
				float zmin = LARGE_NUM;
				float zmax = -LARGE_NUM;
				int ysgn = 0;
				// Spheres are checked in order. One counts when its center lies within ±(radius +
				// ATK_D_LAND_Y) of Y 0, or when it lies on the other side of that band from the
				// previous sphere, so a body crossing the ground between two spheres still counts.
				for (int i=0; i<cc.m_Colliders.Length; ++i) {
					SphereCollider c1 = cc.m_Colliders[i].m_Sphere;
					Vector3 center1 = c1.center;
					float y1 = c1.radius + ATK_D_LAND_Y;
					bool hit1 = false;
					if (center1.y < -y1) {
						if (ysgn > 0) {
							hit1 = true;
						}
						ysgn = -1;
					} else if (center1.y > y1) {
						if (ysgn < 0) {
							hit1 = true;
						}
						ysgn = 1;
					} else {
						hit1 = true;
						ysgn = 0;
					}
					if (hit1) {
						if (zmin > center1.z) {
							zmin = center1.z;
						}
						if (zmax < center1.z) {
							zmax = center1.z;
						}
					}
				}
				// With no counted sphere, zmin stays above zmax and the colliders are turned off.
				cond = (zmin <= zmax);
				if (cond) {
					float size1 = zmax - zmin;
					// Short spans are widened around their middle: zmin 1 and zmax 1.5 become
					// 0.583 to 1.917 with the default 1.333.
					if (size1 < ATK_D_2DCOLSIZE_Y) {
						float z0 = (zmin + zmax)*0.5f;
						zmin = z0 - (ATK_D_2DCOLSIZE_Y*0.5f);
						zmax = z0 + (ATK_D_2DCOLSIZE_Y*0.5f);
					}
					// r1 converts sphere Z into collider units; with m_ScaleZ 0.3 it is 1.
					float r1 = m_ScaleZ/0.3f;
					float z1 = m_Z + m_MakeMap.GetBossZ();
					boss61.m_Collision2D2.transform.localPosition = new Vector3(m_X*m_ScaleX, z1*m_ScaleZ, 0);
					// Expects the child Collider2D order circle, box, circle, or the casts throw.
					// The box spans the two circles and takes the last circle's diameter as its
					// width.
					CircleCollider2D c2 = (CircleCollider2D)c2s[0];
					c2.center = new Vector2(0f, zmax*r1);
					c2 = (CircleCollider2D)c2s[2];
					c2.center = new Vector2(0f, zmin*r1);
					BoxCollider2D c3 = (BoxCollider2D)c2s[1];
					c3.center = new Vector2(0f, (zmin+zmax)*r1*0.5f);
					c3.size = new Vector2(c2.radius*2f, (zmax-zmin)*r1);
				}
			}
		} else {
			// Outside attack D the colliders are on only while the body is up and m_LandPosObj is
			// below LAND_POS_Y2 above the control object; they are then placed at the land point's
			// offset.
			cond = (b1 && (q1.y < (o1.y + LAND_POS_Y2)));
			if (cond) {
				float z1 = m_Z + m_MakeMap.GetBossZ() + q1.z/0.3f;
				boss61.m_Collision2D2.transform.localPosition = new Vector3(m_X*m_ScaleX + q1.x, z1*m_ScaleZ, 0);
			}
		}
		foreach (var c2 in c2s) {
			c2.enabled = cond;
		}
		// QuakeCancel is set every frame to the opposite of the collider state.
		boss.QuakeCancel = !cond;
	}
}
