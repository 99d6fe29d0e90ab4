/*
 * Drives the player's bike in the chase mode. Each frame, stick, tap and auto-attack input become
 * lane and forward movement of a 2D collision proxy, and jump, slide, wall-attack and damage
 * timers are advanced. Static preload methods load the shared effect prefabs once and warm the
 * pool. Other code reaches the one live instance through the static m_ChasePlayer, which the
 * ill-state accessors and basePreload read and so need set first. Init must run before any update
 * so the map, camera and damage helpers exist. UpdatePlayerAction returns the camera speed that
 * UpdatePlayer takes to turn the tires, and CollisionCheckPlayerFence consumes the fence hit lists
 * the map gathered. Models and most effect prefabs come from virtual getters that return null
 * here.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Chase;
using GameEnum;
using Rebirth1_Debug;
using Rebirth1.Common;
using System;

/// <summary>
/// Base player behaviour. EntryPlayer, Get_Bike and most GetEff_ getters return null at this level,
/// so effect spawning in jump, slide, wall-hit and crash paths needs a subclass that overrides
/// them.
/// </summary>
public class cChasePlayer : MonoBehaviour {
	public enum ePlayerID {
		PLAYER_NONE = 0,
		CLOUD_STRIFE
	}

	const float STURDY_WAIT = 0.5f;

	/// <summary>
	/// Per-second ramp applied to m_Kpx and m_Kpy when a tap target is far away. Both are clamped
	/// to ±2, so from zero the clamp is reached after 2/240 ≈ 0.008 s, in effect a jump to full
	/// steer.
	/// </summary>
	const float KEY_PAD_SPEED = 240.0f;
	const float PAD_ROOMX = 0.3f;
	const float PAD_ROOMY = 0.3f;
	const float GOOD_SLIDING_ROOM = 8.0f;
	const float PLAYER_RADIUS = 0.6f;
	const float COLLISION_SCALE = 0.8f;
	const float BARRIER_INVINCIBLE_TIME = 1.0f;

	/// <summary>
	/// Forward range of the player relative to m_MakeMap.GetPlayerOffset(). The tapped-enemy
	/// reconnect check widens it by 6 on each side, to offset-8.5 … offset+16.
	/// </summary>
	public const float PLAYER_RANGE_MINZ = -2.5f;
	public const float PLAYER_RANGE_MAXZ = 10.0f;
	public const float PLAYER_RANGE_ROOMZ1 = 0.2f;
	public const float PLAYER_RANGE_ROOMZ2 = 6.0f;

	/// <summary>
	/// When a tapped enemy lies beyond ±WALL_ATTACK_AREAX, or a wall attack is running, the tap X
	/// target is pinned: WALL_ATTACK_TAPX on the right, PLAYER_RANGE_MINZ (-2.5) on the left.
	/// Otherwise the target is placed next to the enemy with WALL_ATTACK_GAP spacing.
	/// </summary>
	const float WALL_ATTACK_TAPX = 2.5f;
	const float WALL_ATTACK_AREAX = 2.0f;
	const float WALL_ATTACK_GAP = 0.1f;
	/// <summary>
	/// A wall attack may only start once |LaneNow| exceeds this and the handle pushes further
	/// outward.
	/// </summary>
	const float WALL_ATTACK_LANE = 2.4f;
	/// <summary>
	/// Jitter applied to m_SwingObj after the wall-attack approach. Perlin noise sampled at a time
	/// wrapped to 0..1 gives offsets within ±0.1 on x and ±0.2 on y.
	/// </summary>
	const float WALL_ATTACK_SWING_SPEED = 15.0f;
	const float WALL_ATTACK_SWING_X = 0.1f;
	const float WALL_ATTACK_SWING_Y = 0.2f;

	const float WIND_WAIT_TIME = 0.1f;
	/// <summary>
	/// Wind is added to the 2D move direction scaled by these. For example, WindX 30 adds about 1.0
	/// to the x direction.
	/// </summary>
	const float WIND_SCALE_X = 0.0333f;
	const float WIND_SCALE_Z = 0.0333f;

	/// <summary>
	/// DamagedCameraAction drains m_DamagedCameraRate at SPEED1 per second for TIME1, then refills
	/// it at SPEED2 for TIME2. From 1.0 it falls to 0.2 after 0.4 s and climbs back to the clamp of
	/// 1.0 within the 4 s phase.
	/// </summary>
	const float DAMAGED_CAMERA_SPEED1 = 2.0f;
	const float DAMAGED_CAMERA_SPEED2 = 0.25f;
	const float DAMAGED_CAMERA_TIME1 = 0.4f;
	const float DAMAGED_CAMERA_TIME2 = 4.0f;

	/// <summary>
	/// Minimum time an interrupted air-speed boost keeps m_AirSpeedAction set. setHandling also
	/// uses it as a multiplier.
	/// </summary>
	const float SPEED_MAX_TIME0 = 1.5f;
	const float SPEED_MAX_TIME1 = 0.5f;
	const float SPEED_MAX_TIME2 = 3.0f;

	/// <summary>
	/// Camera yaw offsets for the best slide: OFS1 when the player is within 1 lane unit of centre,
	/// OFS2 between 1 and 2, OFS3 beyond 2. The last two are signed by which side the player is on.
	/// </summary>
	const float BEST_SLIDING_ROT_OFS1 = 180f;
	const float BEST_SLIDING_ROT_OFS2 = 210f;
	const float BEST_SLIDING_ROT_OFS3 = 190f;
	/// <summary>
	/// Enemies count as best-slide targets when their Z lies strictly between playerZ-30 and
	/// playerZ+2.
	/// </summary>
	const float BEST_SLIDING_Z1 = -30.0f;
	const float BEST_SLIDING_Z2 = 2.0f;
	/// <summary>
	/// Time.timeScale during the best slide. Scaled waits therefore last 1/0.3 times longer in real
	/// time.
	/// </summary>
	const float BEST_SLIDING_TIME_SCALE = 0.3f;

	const float NEAR_GAP_X = 0.2f;
	const float NEAR_GAP_Z = 0.2f;
	const float COLLISION2D_WALLX = 7.5f;
	const float PLAYER_FOLLOW_RATEX = 7.5f;
	const float PLAYER_FOLLOW_RATEZ = 7.5f;

	public const float GOOD_JOB_SPEED_BONUS	= 1.0f;

	/// <summary>
	/// Set into m_ForceSlideWait when ForceSlide turns off. Auto attack stays blocked until it
	/// counts down to zero.
	/// </summary>
	const float LATENCY_AFTER_FORCE_SLIDE = 1.0f;

	/// <summary>
	/// Degrees per radian (180/π), used to turn travelled distance into tire spin angle.
	/// </summary>
	const float RADIAN2DEGREE = 57.29576f;
	/// <summary>
	/// Length of one slide. SLIDE_WAIT_TIMES also acts as a divisor in the good-slide delay and is
	/// subtracted from the plain slide's hold time.
	/// </summary>
	const float SLIDE_WAIT_TIME1 = 1.1f;
	const float SLIDE_WAIT_TIMES = 0.3f;
	const float SLIDE_WAIT_TIME2 = 0.3f;
	const float SLIDE_WAIT_TIME2B = 0.5f;
	const float SLIDE_WAIT_TIME3 = 0.5f;
	const float SLIDE_WAIT_TIMEB = 0.45f;
	const float JUMP_WAIT_TIME1 = 0.3f;
	const float JUMP_WAIT_TIME3 = 0.5f;
	const float AFTER_JUMP_WAIT = 0.6666667f;
	const float AFTER_SLIDE_WAIT = 0.1f;
	const float JUMP_ATTACK_TIME = 0.5f;
	const float HANDLE_SCALE_X = 0.2f;
	const float HANDLE_SCALE_Z = 0.2f;
	const float STEER_INPUT_GAP = 0.4f;
	const float PUSH_SPEED = 6.0f;
	
	/// <summary>
	/// Engine sound pitch rises linearly from BIKE_SE_PITCH_MIN to MIN+ADD (1.0 to 1.3) over
	/// BIKE_SE_COUNT_MAX seconds. A crash resets the count to zero.
	/// </summary>
	protected const float BIKE_SE_COUNT_MAX = 5.0f;
	protected const float BIKE_SE_PITCH_MIN = 1.0f;
	protected const float BIKE_SE_PITCH_ADD = 0.3f;

	/// <summary>
	/// Divisor that turns per-call distance into tire rotation in UpdatePlayer.
	/// </summary>
	const float TireRadius = 0.6f;

	/// <summary>
	/// Tap steering dead zones and proportional bands. Inside ROOM_X1/Z1 the axis counts as
	/// arrived. Inside the second band the pad value is distance/(ROOM2-ROOM1). Beyond it the value
	/// ramps at KEY_PAD_SPEED.
	/// </summary>
	const float TAP_ROOM_X1 = 0.01f;
	const float TAP_ROOM_Z1 = 0.0867f;
	const float TAP_ROOM_X2 = 0.4f;
	const float TAP_ROOM_Z2 = 3.467f;
	/// <summary>
	/// Arrival tolerances used instead of the tap rooms when wind is blowing. Each is widened by
	/// the wind drift of the current frame.
	/// </summary>
	const float WIND_ROOM_X1 = 0.1f;
	const float WIND_ROOM_Z1 = 0.867f;
	const float WIND_ROOM_X2 = 0.2f;
	const float WIND_ROOM_Z2 = 1.7333f;

	public const int SD_POISON		= 8;
	public const int SD_PARALIZE	= 10;

	/// <summary>
	/// Protected tunables that a subclass may overwrite. ATTACK_LANE has no initializer, so it
	/// stays 0 unless set, and then every auto-attack lane offset is clamped to 0.
	/// </summary>
	protected float ATTACK_MOVE_SPEED = 6.0f;
	protected float ATTACK_BANK_RATE = 6.0f;
	protected float ATTACK_LANE;
	protected float BLOW_MOVE_SPEED = 1.7f;
	/// <summary>
	/// Rate at which m_ZposAdd is run down while the bike is blown back along Z.
	/// </summary>
	float BLOW_REDUCE_SCALE = 30.0f;
	protected float X_SPEED_RATE = 1.0f;
	protected float Z_SPEED_RATE = 1.0f;
	protected float STEER_UP_SPEED = 0.05f;
	protected float STEER_DOWN_SPEED = 0.025f;
	/// <summary>
	/// Exposed only through the read-only ImpactResistance and Camera2DispSpeed properties.
	/// </summary>
	protected float m_ImpactResistance = 0.2f;
	protected float m_Camera2DispSpeed = 153.3f;
	protected string BARRICADE_BREAK_ATTACH = "eff_BarricadeBreak_00";

	/// <summary>
	/// Bike skill switches. setSkill fills SuperWallAttack and BarricadeBreak and turns HeatUp and
	/// ChargeBoost into 1.2 rates. m_WallAttackSkill gates UpdateWallAttackSkill and EndWallAttack.
	/// </summary>
	protected bool m_BarricadeBreakSkill;
	protected float m_HeatUpRate = 1.0f;
	protected bool m_WallAttackSkill;
	protected float m_ChargeBoostRate = 1.0f;
	protected bool m_SuperWallAttackSkill;

	/// <summary>
	/// Cooldown after a barricade break, run down in CollisionCheckPlayerFence. While it is
	/// positive, barricade hits still skip damage but spawn no new break effect. IsBarricadeBreak
	/// reports it.
	/// </summary>
	float m_SturdyWait = 0.0f;

	protected float PLAYER_2D_RADIUS = 0.6f;
	protected float PLAYER_2D_HEIGHT = 1.3f;
	/// <summary>
	/// WALL_ATTACK_SEPARATE is the lane push-back when a wall attack times out. WAIT_TIME is the
	/// input lock that follows. TIME2 is how long the slide toward the wall lasts.
	/// </summary>
	float WALL_ATTACK_SEPARATE = 2.0f;
	float WALL_ATTACK_WAIT_TIME = 1.0f;
	float WALL_ATTACK_TIME2 = 0.4f;
	/// <summary>
	/// Added to the enemy's own m_WallAttackRadius to give the stop distance before the wall-attack
	/// end X.
	/// </summary>
	public float m_WallAttackRadius = 0.15f;

	float m_BikeSeCount = 0;

	public ePlayerID m_ID;
	public GameObject m_MakeMapObject;
	public cMakeMap m_MakeMap;

	/// <summary>
	/// Wall-attack state. m_WallAttackSide holds the handle sign at the start. X1 and X2 are the
	/// start and end lane positions of the approach, and m_WallAttackTime counts up from 0.
	/// </summary>
	public bool m_WallAttacked;
	public float m_WallCounterAttack;
	public float m_WallAttackSide;
	public cChaseEnemy m_WallAttackEnemy;
	float m_WallAttackX1;
	float m_WallAttackX2;
	float m_WallAttackTime;

	public cChaseInput m_input;
	cChaseCamera m_CC;
	float m_TireAngle = 0;
	public bool m_BikeVisible = true;

	protected GameObject m_SwingObj;
	protected GameObject m_Bike;
	protected GameObject m_Char;
	protected GameObject m_Weapon;
	protected GameObject m_BikeControl;
	protected GameObject m_BikeFrontTire;
	protected GameObject m_BikeRearTire;
	protected GameObject m_Player_body;
	protected GameObject m_Player_hd_body;
	protected GameObject m_Player_hd_hole;
	protected GameObject m_Player_bike001;
	protected GameObject m_SwordRoot;

	protected GameObject m_BarricadeBreakAttach;

	protected cChaseShadow m_BikeShadow;
	protected float m_BikeShadowRate0;
	protected float m_BikeShadowRate1;

	protected cPlayer01Behaviour m_PlayerBehaviour;

	protected GameObject m_PlayerCollision2D;
	protected Rigidbody2D m_PlayerRigidbody2D;
	protected Collider2D[] m_PlayerCollider2D;
	protected cChaseMove2D m_PlayerMove2D;

	/// <summary>
	/// Rows of a 2×2 rotation applied to (handle, keypadY) in UpdatePlayerAction; the middle
	/// components are never read. The defaults (1,1,0) and (0,1,1) leave the input unchanged.
	/// </summary>
	private Vector3 m_SteerInputScale = Vector3.one;
	private Vector3 m_SteerInputRotateX = new Vector3(1,1,0);
	private Vector3 m_SteerInputRotateZ = new Vector3(0,1,1);

	protected AudioSource m_BikeSePlayer = null;
	bool m_SeEnd = false;
	float m_SteerLaneScale = 1.0f;

	/// <summary>
	/// Handles of looping sounds, kept so the matching Stop method can end them. Each is nulled
	/// once stopped.
	/// </summary>
	iAudioPlayer m_BikeSlidePlayer;
	iAudioPlayer m_BikeSpinPlayer;
	iAudioPlayer m_BikeWallHitPlayer;
	iAudioPlayer m_BikeSlipPlayer;

	/// <summary>
	/// Most timers below are run down through m_MakeMap.ReduceTime. The code treats its true result
	/// as the moment the timer reaches zero.
	/// </summary>
	float m_JumpAttackTime;
	float m_JumpProhibitedTime;
	/// <summary>
	/// Air time of the current jump. A nonzero value means airborne. On expiry it starts
	/// m_JumpCountWait2 and m_AfterJumpCount.
	/// </summary>
	float m_JumpCountWait1;
	float m_JumpCountWait2;
	/// <summary>
	/// Set to 1 on take-off. Landing clears it only once the hips come back below m_LandingHeight.
	/// </summary>
	float m_JumpCountHeight;
	float m_WallHitCount;
	float m_AfterJumpCount;
	/// <summary>
	/// A jump or slide requested during its after-action cooldown is buffered here and fires on the
	/// first frame the cooldown is over.
	/// </summary>
	bool m_ReserveJump;
	bool m_BigJumping;
	bool m_BigJumpAction;
	bool m_SuperJumping;
	bool m_GoodSliding;
	bool m_BestSliding;
	bool m_ReserveSlide;
	float m_SlideCountWait1;
	float m_SlideProhibitedTime;
	float m_AfterSlideCount;
	float m_SlipCountWait1;
	bool m_InputJump;
	bool m_InputSlide;
	bool m_InputSemiAuto;
	/// <summary>
	/// While positive, handle and jump/slide input are ignored. When it runs out in UpdatePlayer,
	/// m_input is re-enabled.
	/// </summary>
	float m_NoOpWaitCount;
	float m_InvincibleCount;
	/// <summary>
	/// Crash blink time. The bike flickers and fence hits are ignored while it is positive.
	/// </summary>
	float m_DamageWaitCount;
	float m_BarrierWaitCount;
	float m_SlipWaitCount;
	float m_DamageCameraCount;
	/// <summary>
	/// Set for comet materia hits. DamageCameraCount then reads 0. Cleared when the blink or no-op
	/// time ends.
	/// </summary>
	bool m_NoDamaged;
	float m_PushBike;
	float m_WallHitCameraCount;
	float m_JumpYOrg;
	float m_LandingHeight;
	float m_Steer;
	float m_CurveSteer;
	float m_SteerInput;
	float m_SteerInputOld;
	float m_SteerZInput;
	/// <summary>
	/// Pending lateral displacement from attacks and escapes. Each frame a fraction proportional to
	/// ATTACK_MOVE_SPEED is consumed. It is zeroed below 0.1.
	/// </summary>
	float m_LaneAdd;
	/// <summary>
	/// Nonzero while blown back along Z. Its sign picks the ±BLOW_MOVE_SPEED direction.
	/// </summary>
	float m_ZposAdd;
	/// <summary>
	/// One-frame extra steering added to the handle. It is cleared after use in the non-attack
	/// movement branch.
	/// </summary>
	float m_LaneFieldAdd;
	/// <summary>
	/// m_Attack is the attack pulse, decayed toward 0 by GetHandleAttack. m_AttackSide remembers
	/// which side the current attack started on.
	/// </summary>
	float m_Attack;
	float m_AttackSide;
	float m_WheelSmokeWait;
	float m_ForceSlideWait;
	bool m_ForceSlide;
	float m_WindX;
	float m_WindZ;
	/// <summary>
	/// Tap target. Either a floor point (m_TapX/m_TapZ) or an enemy. The enemy tap is suspended
	/// through m_TappedEnemyDisconnected when the enemy leaves the Z range.
	/// </summary>
	bool m_TappedFloor;
	float m_TapX;
	float m_TapZ;
	cChaseEnemy m_TappedEnemy;
	bool m_TappedEnemyDisconnected;
	/// <summary>
	/// LaneNow and PlayerOffsetZ are what the rest of the scene reads. They follow LaneTarget and
	/// PlayerOffsetZTarget, which come from the 2D proxy position.
	/// </summary>
	float m_LaneNow;
	float m_LaneTarget;
	float m_PlayerOffsetZ;
	float m_PlayerOffsetZTarget;

	public mbChaseIll m_Ill;
	public mbChaseBuff m_Buff;
	/// <summary>
	/// Counted down by deltaTime in UpdatePlayer while positive, so they may end slightly below
	/// zero.
	/// </summary>
	float m_BossBarrierCount;
	float m_BossMBarrierCount;

	GameObject m_Effect01;
	GameObject m_Effect03;
	GameObject m_Eff_Wheelmark;
	GameObject m_SuperWallAttackObj;
	GameObject m_BarricadeBreakObj;
	cChaseDamage m_ChaseDamage;
	bool m_RedAction;
	bool m_DamagedCameraAction;
	/// <summary>
	/// m_Kpx and m_Kpy persist across frames so the far-target ramp can build up. m_KeypadX and
	/// m_KeypadY are this frame's values.
	/// </summary>
	float m_Kpx;
	float m_Kpy;
	float m_KeypadX;
	float m_KeypadY;
	int m_LastSwordLevel;
	GameObject m_SwordSignal;
	/// <summary>
	/// m_SpeedLevel indexes m_AirSpeedTable and m_AirSpeed_Org as level-1, so it must be 1..3
	/// whenever a boost starts.
	/// </summary>
	int m_SpeedLevel;
	int m_LastSpeedLevel;
	bool m_AirSpeedAction;
	/// <summary>
	/// When m_Damaged changes, UpdateSpeedSignal spends one frame resyncing and m_LastDamaged
	/// records the change.
	/// </summary>
	bool m_Damaged;
	bool m_LastDamaged;
	GameObject m_AirSpeedLoop;
	bool m_ExecGoodSlidingOk = true;
	float m_DamagedCameraRate = 1.0f;

	public bool ExecGoodSlidingOk
	{
		set { m_ExecGoodSlidingOk = value; }
		get { return m_ExecGoodSlidingOk; }
	}

	/// <summary>
	/// Wind in units per second. It is subtracted from the tap target as per-frame drift and added
	/// to the move direction through WIND_SCALE_X and WIND_SCALE_Z.
	/// </summary>
	public float WindX { set { m_WindX = value; } get { return m_WindX; } }
	public float WindZ { set { m_WindZ = value; } get { return m_WindZ; } }

	/// <summary>
	/// Static pass-throughs to the live instance's m_Ill. Each throws NullReferenceException if
	/// m_ChasePlayer or its m_Ill is not set.
	/// </summary>
	public static void SetIllTime(int id, float value) { m_ChasePlayer.m_Ill.SetIllTime(id, value); }
	public static float GetIllTime(int id) { return (m_ChasePlayer.m_Ill.GetIllTime(id)); }
	public static void SetIllInterval(int sdIdx, float value) { m_ChasePlayer.m_Ill.SetIllInterval(sdIdx, value); }
	public static void SetIllDamage(int sdIdx, float value) { m_ChasePlayer.m_Ill.SetIllDamage(sdIdx, value); }
	public static void ResetIll() { m_ChasePlayer.m_Ill.ResetIll(); }
	public static float PoisonCount { get { return m_ChasePlayer.m_Ill.PoisonCount; } }
	public static float ParalyzeCount { get { return (m_ChasePlayer.m_Ill.ParalyzeCount); } }
	public static float AngryCount { get { return m_ChasePlayer.m_Ill.AngryCount; } }
	public static float AngryDamage { set { m_ChasePlayer.m_Ill.AngryDamage = value; } get { return m_ChasePlayer.m_Ill.AngryDamage; } }
	public static float AngryEnergy { set { m_ChasePlayer.m_Ill.AngryEnergy = value; } get { return m_ChasePlayer.m_Ill.AngryEnergy; } }
	public static float SadCount { get { return m_ChasePlayer.m_Ill.SadCount; } }
	public static float SadDamage { set { m_ChasePlayer.m_Ill.SadDamage = value; } get { return m_ChasePlayer.m_Ill.SadDamage; } }
	public static float SadEnergy { set { m_ChasePlayer.m_Ill.SadEnergy = value; } get { return m_ChasePlayer.m_Ill.SadEnergy; } }
	public static float SilenceCount { get { return m_ChasePlayer.m_Ill.SilenceCount; } }
	public static float DarknessCount { get { return m_ChasePlayer.m_Ill.DarknessCount; } }
	public static float DarknessRate { set { m_ChasePlayer.m_Ill.DarknessRate = value; } get { return m_ChasePlayer.m_Ill.DarknessRate; } }
	public static float MinimumCount { get { return m_ChasePlayer.m_Ill.MinimumCount; } }
	public static float MinimumAttack { set { m_ChasePlayer.m_Ill.MinimumAttack = value; } get { return m_ChasePlayer.m_Ill.MinimumAttack; } }
	public static float MinimumDefense { set { m_ChasePlayer.m_Ill.MinimumDefense = value; } get { return m_ChasePlayer.m_Ill.MinimumDefense; } }

	public static float BossBarrierCount { set { m_ChasePlayer.m_BossBarrierCount = value; } get { return m_ChasePlayer.m_BossBarrierCount; } }
	public static float BossMBarrierCount { set { m_ChasePlayer.m_BossMBarrierCount = value; } get { return m_ChasePlayer.m_BossMBarrierCount; } }

	/// <summary>
	/// Static, so the running heal total is shared across instances and survives instance changes.
	/// HealHP adds only the amount actually restored after the HP cap.
	/// </summary>
	private static long m_HealSum = 0;
	
	/// <summary>
	/// The single live player. basePreload, afterBasePreload and every static accessor dereference
	/// it.
	/// </summary>
	public static cChasePlayer m_ChasePlayer = null;
	/// <summary>
	/// A 5×16 table allocated once by basePreload and handed by reference to m_Ill on every
	/// preload.
	/// </summary>
	static float[][] m_IllParams = null;
	static bool m_baseLoaded = false;
	static GameObject[] m_Sword_Org = null;
	static GameObject[][] m_SwordLine_Org = null;
	static GameObject m_BackBodyHit_Org = null;
	static GameObject[][] m_AirSpeed_Org = null;
	/// <summary>
	/// Row 0 is the camera distance and row 1 the FOV for boost levels 1..3. For example, level 2
	/// eases toward distance 0.1 and FOV 95.
	/// </summary>
	static float[][] m_AirSpeedTable = new float[][] {
		new float[] {0.2f, 0.1f, 0.0f}, new float[] {90, 95, 100}
	};
	static GameObject m_Eff_SlideSpin_Demo_00_Org = null;
	static GameObject m_Eff_AirSword_Attack_Demo_00_Org = null;
	static GameObject m_SuperWallAttack_00_Org = null;
	static GameObject m_SuperWallAttack_01_Org = null;
	static GameObject m_BarricadeBreak_00_Org = null;
	static GameObject m_BarricadeBreakHit_00_Org = null;
	static GameObject m_BarricadeBreakHit_02_Org = null;

	/// <summary>
	/// Model prefab cache. The character and weapon are reloaded only when cMakeMap's names differ
	/// from the cached names.
	/// </summary>
	protected static GameObject m_BikeOrg = null;
	protected static GameObject m_CharOrg = null;
	protected static GameObject m_WeaponOrg = null;
	protected static string m_CharOrgName = string.Empty;
	protected static string m_WeaponOrgName = string.Empty;

	public bool ForceSlide
	{
		// Turning ForceSlide from true to false starts the 1 s latency. Setting false when already
		// false leaves m_ForceSlideWait alone.
		set {
			if (m_ForceSlide && !value) {
				m_ForceSlideWait = LATENCY_AFTER_FORCE_SLIDE;
			}
			m_ForceSlide = value;
		}
		get { return m_ForceSlide; }
	}
	public bool ForceSlideWait { get { return m_ForceSlideWait > 0.0f; } }

	public float JumpAttackTime { set { m_JumpAttackTime = value; } get { return m_JumpAttackTime; } }
	public float JumpProhibitedTime { set { m_JumpProhibitedTime = value; } get { return m_JumpProhibitedTime; } }
	public float JumpCountWait1 { set { m_JumpCountWait1 = value; } get { return m_JumpCountWait1; } }
	public float JumpCountWait2 { set { m_JumpCountWait2 = value; } get { return m_JumpCountWait2; } }
	public float JumpCountHeight { set { m_JumpCountHeight = value; } get { return m_JumpCountHeight; } }
	public bool BigJumping { set { m_BigJumping = value; } get { return m_BigJumping; } }
	public bool BigJumpAction { set { m_BigJumpAction = value; } get { return m_BigJumpAction; } }
	public bool SuperJumping { set { m_SuperJumping = value; } get { return m_SuperJumping; } }
	public bool GoodSliding { set { m_GoodSliding = value; } get { return m_GoodSliding; } }
	public bool BestSliding { set { m_BestSliding = value; } get { return m_BestSliding; } }
	public bool DamagedCamera { set { m_DamagedCameraAction = value; } get { return m_DamagedCameraAction; } }
	public bool AirSpeedAction { get { return m_AirSpeedAction; } }
	public float SlideCountWait1 { set { m_SlideCountWait1 = value; } get { return m_SlideCountWait1; } }
	public float SlideProhibitedTime { set { m_SlideProhibitedTime = value; } get { return m_SlideProhibitedTime; } }
	public bool InputJump { set { m_InputJump = value; } get { return m_InputJump; } }
	public bool InputSlide { set { m_InputSlide = value; } get { return m_InputSlide; } }
	public bool InputSemiAuto { set { m_InputSemiAuto = value; } get { return m_InputSemiAuto; } }
	public float NoOpWaitCount { set { m_NoOpWaitCount = value; } get { return m_NoOpWaitCount; } }
	public float InvincibleCount { set { m_InvincibleCount = value; } get { return m_InvincibleCount; } }
	public float DamageCameraCountW { set { m_DamageCameraCount = value; } get { return m_DamageCameraCount; } }
	public float DamageCameraCount { get { return m_NoDamaged ? 0.0f : m_DamageCameraCount; } }
	public float DamageWaitCount { get { return m_DamageWaitCount; } }
	public float BarrierWaitCount { get { return m_BarrierWaitCount; } }
	public float SlipWaitCount { get { return m_SlipWaitCount; } }
	public float PushBike { set { m_PushBike = value; } get { return m_PushBike; } }
	public float WallHitCameraCount { set { m_WallHitCameraCount = value; } get { return m_WallHitCameraCount; } }
	public float JumpYOrg { set { m_JumpYOrg = value; } get { return m_JumpYOrg; } }

	public float Steer { set { m_Steer = value; } get { return m_Steer; } }
	public float CurveSteer { set { m_CurveSteer = value; } get { return m_CurveSteer; } }
	public float SteerInput { set { m_SteerInput = value; } get { return m_SteerInput; } }
	public float SteerInputOld { set { m_SteerInputOld = value; } get { return m_SteerInputOld; } }
	public Vector3 SteerInputScale { set { m_SteerInputScale = value; } get { return m_SteerInputScale; } }
	public Vector3 SteerInputRotateX { set { m_SteerInputRotateX = value; } get { return m_SteerInputRotateX; } }
	public Vector3 SteerInputRotateZ { set { m_SteerInputRotateZ = value; } get { return m_SteerInputRotateZ; } }
	public float SteerZInput { get { return m_SteerZInput; } }
	public float SteerLaneScale { set { m_SteerLaneScale = value; } get { return m_SteerLaneScale; } }
	public float LaneFieldAdd { set { m_LaneFieldAdd = value; } get { return m_LaneFieldAdd; } }
	public float ImpactResistance { get { return m_ImpactResistance; } }
	public float Camera2DispSpeed { get { return m_Camera2DispSpeed; } }
	public GameObject Collision2D { get { return m_PlayerCollision2D; } }
	public long HealSum { set { m_HealSum = value; } get { return m_HealSum; } }

	public bool Damaged { set { m_Damaged = value; } get { return m_Damaged; } }
	public bool TappedFloor { set { m_TappedFloor = value; } get { return m_TappedFloor; } }
	public float TapX { set { m_TapX = value; } get { return m_TapX; } }
	public float TapZ { set { m_TapZ = value; } get { return m_TapZ; } }
	public cChaseEnemy TappedEnemy { set { m_TappedEnemy = value; } get { return m_TappedEnemy; } }
	public float LaneTarget { set { m_LaneTarget = value; } get { return m_LaneTarget; } }
	public float LaneNow { set { m_LaneNow = value; } get { return m_LaneNow; } }
	public float PlayerOffsetZ { set { m_PlayerOffsetZ = value; } get { return m_PlayerOffsetZ; } }
	public float PlayerOffsetZTarget { set { m_PlayerOffsetZTarget = value; } get { return m_PlayerOffsetZTarget; } }
	public float ZposAdd { set { m_ZposAdd = value; } get { return m_ZposAdd; } }
	public float LaneAdd { set { m_LaneAdd = value; } get { return m_LaneAdd; } }

	/// <summary>
	/// Fills the two rows with cos/sin of the angle. At 90°, c=0 and s=1, so opHandle becomes
	/// -keypadY and opAccel becomes the handle.
	/// </summary>
	public void SetSteerInputRotate(float degree) {
		float r = degree * Mathf.Deg2Rad;
		float c = Mathf.Cos(r);
		float s = Mathf.Sin(r);
		m_SteerInputRotateX = new Vector3(c, 1, -s);
		m_SteerInputRotateZ = new Vector3(s, 1, c);
	}

	/// <summary>
	/// Only in boss and convoy missions is attacking, and fence damage, allowed just while the
	/// enemy battle HP is above zero. Every other mission returns true.
	/// </summary>
	bool CheckAttackOk()
	{
		if (cMakeMap.m_MissionGoal == eMissionGoal.BOSS || cMakeMap.m_MissionGoal == eMissionGoal.CONVOY)	// ボス戦、護衛任務のみ
		{
			return (cBattleParam.instance.enemy.hp > 0);
		}
		return true;
	}

	
	/// <summary>
	/// The bike prefab is loaded only while m_BikeOrg is null, so a later call with another name
	/// keeps the first bike. Character and weapon paths come from cMakeMap, not from name.
	/// </summary>
	static protected void PreloadModel(string name)
	{
		const string RESOURCE_PATH = "Assets/ABResources/Chase/";
		
		if (m_BikeOrg == null) {
			m_BikeOrg = cResources.Load(RESOURCE_PATH + "Bike/bike" + name + ".prefab") as GameObject;
		}

		if (m_CharOrgName != cMakeMap.PlayerName)
		{
			m_CharOrgName = cMakeMap.PlayerName;
			m_CharOrg = cResources.Load(RESOURCE_PATH + m_CharOrgName) as GameObject;
		}
		if (m_WeaponOrgName != cMakeMap.WeaponName)
		{
			m_WeaponOrgName = cMakeMap.WeaponName;
			m_WeaponOrg = cResources.Load(RESOURCE_PATH + m_WeaponOrgName) as GameObject;
		}
	}
	
	/// <summary>
	/// The 002 bikes seat the rider differently: the rider's animator takes the controller made
	/// for them, kept next to the rider's prefab.
	/// </summary>
	protected void ChangeController2()
	{
		// Only the first Animator found under m_Char is changed. With no Animator nothing happens.
		Animator anim = m_Char.GetComponentInChildren<Animator>();
		if (anim != null) {
			anim.runtimeAnimatorController = cResources.Load("Assets/ABResources/Chase/" + m_CharOrgName + "_002.controller") as RuntimeAnimatorController;
		}
	}

	/// <summary>
	/// Takes each pooled effect once, turns off every cChaseAutoKill in it and releases it back to
	/// the pool. This covers 3 sword signals and 8 sword lines. Air-speed row 1 gets the same
	/// treatment, and row 0 is skipped because its slots are null. It ends by giving the live m_Ill
	/// the cached ill table.
	/// </summary>
	static public void afterBasePreload()
	{
		for (int i = 0; i < 3; i++)
		{
			GameObject stmp = mbChasePool.instance.GetGameObject(m_Sword_Org[i], Vector3.zero, Quaternion.identity);
			cChaseAutoKill[] dl = stmp.GetComponentsInChildren<cChaseAutoKill>();
			foreach (cChaseAutoKill d in dl) {
				d.enabled = false;
			}
			mbChasePool.instance.ReleaseGameObject(stmp);
		}
		
		for (int i = 0; i < 2; i++)
		{
			for (int j = 0; j < 4; j++)
			{
				GameObject stmp = mbChasePool.instance.GetGameObject(m_SwordLine_Org[i][j], Vector3.zero, Quaternion.identity);
				cChaseAutoKill[] dl = stmp.GetComponentsInChildren<cChaseAutoKill>();
				foreach (cChaseAutoKill d in dl) {
					d.enabled = false;
				}
				mbChasePool.instance.ReleaseGameObject(stmp);
			}
			
			if (i == 0) {
				continue;
			}
			
			for (int j = 0; j < 3; j++)
			{
				GameObject stmp = mbChasePool.instance.GetGameObject(m_AirSpeed_Org[i][j], Vector3.zero, Quaternion.identity);
				cChaseAutoKill[] dl = stmp.GetComponentsInChildren<cChaseAutoKill>();
				foreach (cChaseAutoKill d in dl) {
					d.enabled = false;
				}
				mbChasePool.instance.ReleaseGameObject(stmp);
			}
		}

		// Runs on repeat calls too, so a new instance gets the same static m_IllParams.
		mbChaseIll.preload();
		m_ChasePlayer.m_Ill.m_IllParams = m_IllParams;
	}

	/// <summary>
	/// The first call loads every prefab and builds the tables, then marks them loaded. Later calls
	/// only repeat the pool warm-up. m_ChasePlayer with m_Ill and m_Buff must exist before either
	/// path.
	/// </summary>
	static public void basePreload()
	{
		if (m_baseLoaded) {
			afterBasePreload();
			return;
		}
		
		string sPath;
		string sPath2;
		
		sPath = "Assets/ABResources/Chase/Effect/Player/Etc/";
		sPath2 = "Assets/ABResources/Chase/Effect/Hit/";
		m_SuperWallAttack_00_Org = cResources.Load(sPath + "BarrierAttack/Eff_SuperWallAttack_00.prefab", typeof(GameObject)) as GameObject;
		m_SuperWallAttack_01_Org = cResources.Load(sPath + "BarrierAttack/Eff_SuperWallAttack_01.prefab", typeof(GameObject)) as GameObject;
		m_BarricadeBreak_00_Org = cResources.Load(sPath + "BarrierAttack/Eff_BarricadeBreak_00.prefab", typeof(GameObject)) as GameObject;
		m_BarricadeBreakHit_00_Org = cResources.Load(sPath2 + "Eff_BarricadeBreakHit_00.prefab", typeof(GameObject)) as GameObject;
		m_BarricadeBreakHit_02_Org = cResources.Load(sPath2 + "Eff_BarricadeBreakHit_02.prefab", typeof(GameObject)) as GameObject;

		m_SwordLine_Org = new GameObject[2][];
		for (int i = 0; i < 2; i++) {
			m_SwordLine_Org[i] = new GameObject[4];
		}
		
		sPath = "Assets/ABResources/Chase/Effect/Player/Sword/";
		m_Sword_Org = new GameObject[3];
		m_Sword_Org[0] = cResources.Load(sPath + "Eff_Sword_Type01_LV1_01.prefab", typeof(GameObject)) as GameObject;
		m_Sword_Org[1] = cResources.Load(sPath + "Eff_Sword_Type01_LV2_01.prefab", typeof(GameObject)) as GameObject;
		m_Sword_Org[2] = cResources.Load(sPath + "Eff_Sword_Type01_LV3_01.prefab", typeof(GameObject)) as GameObject;
		
		m_SwordLine_Org[0][0] = cResources.Load(sPath + "SwordLine/Eff_SwordLine_Type01_Attack_L_00.prefab", typeof(GameObject)) as GameObject;
		m_SwordLine_Org[0][1] = cResources.Load(sPath + "SwordLine/Eff_SwordLine_Type01_Attack_L_01.prefab", typeof(GameObject)) as GameObject;
		m_SwordLine_Org[0][2] = cResources.Load(sPath + "SwordLine/Eff_SwordLine_Type01_Attack_L_02.prefab", typeof(GameObject)) as GameObject;
		m_SwordLine_Org[0][3] = cResources.Load(sPath + "SwordLine/Eff_SwordLine_Type01_Attack_L_03.prefab", typeof(GameObject)) as GameObject;
		m_SwordLine_Org[1][0] = cResources.Load(sPath + "SwordLine/Eff_SwordLine_Type01_Attack_R_00.prefab", typeof(GameObject)) as GameObject;
		m_SwordLine_Org[1][1] = cResources.Load(sPath + "SwordLine/Eff_SwordLine_Type01_Attack_R_01.prefab", typeof(GameObject)) as GameObject;
		m_SwordLine_Org[1][2] = cResources.Load(sPath + "SwordLine/Eff_SwordLine_Type01_Attack_R_02.prefab", typeof(GameObject)) as GameObject;
		m_SwordLine_Org[1][3] = cResources.Load(sPath + "SwordLine/Eff_SwordLine_Type01_Attack_R_03.prefab", typeof(GameObject)) as GameObject;

		m_BackBodyHit_Org = cResources.Load(sPath2 + "Eff_BackBodyHit_00.prefab", typeof(GameObject)) as GameObject;

		sPath = "Assets/ABResources/Chase/Effect/AirSpeedUP/";
		m_AirSpeed_Org = new GameObject[2][];
		for (int i = 0; i < 2; i++) {
			m_AirSpeed_Org[i] = new GameObject[3];
		}
		m_AirSpeed_Org[1][0] = cResources.Load(sPath + "Eff_AirSpeedUP_loop_Demo_02.prefab", typeof(GameObject)) as GameObject;
		m_AirSpeed_Org[1][1] = cResources.Load(sPath + "Eff_AirSpeedUP_loop_Demo_03.prefab", typeof(GameObject)) as GameObject;
		m_AirSpeed_Org[1][2] = cResources.Load(sPath + "Eff_AirSpeedUP_loop_Demo_04.prefab", typeof(GameObject)) as GameObject;
		m_AirSpeed_Org[0][0] = null;
		m_AirSpeed_Org[0][1] = null;
		m_AirSpeed_Org[0][2] = null;

		sPath = "Assets/ABResources/Chase/";
		m_Eff_SlideSpin_Demo_00_Org = cResources.Load(sPath + "Effect/Slide/Eff_SlideSpin_Demo_00.prefab", typeof(GameObject)) as GameObject;
		m_Eff_AirSword_Attack_Demo_00_Org = cResources.Load(sPath + "Effect/SwordTrack/Eff_AirSword_Attack_Demo_00.prefab", typeof(GameObject)) as GameObject;

		m_IllParams = new float[5][];
		for (int i = 0; i < 5; i++) {
			m_IllParams[i] = new float[16];
		}
		
		// Ill and buff states are reset only on the loading call, not when the already-loaded path
		// runs.
		m_ChasePlayer.m_Ill.m_IllParams = m_IllParams;

		m_ChasePlayer.m_Ill.ResetIll();
		m_ChasePlayer.m_Buff.ResetIll();

		m_baseLoaded = true;
		
		afterBasePreload();
	}
	
	/// <summary>
	/// Drops the static prefab references and clears m_baseLoaded, so the next basePreload reloads
	/// everything. The model cache and m_ChasePlayer are left as they are.
	/// </summary>
	static public void baseUnload()
	{
		m_SwordLine_Org = null;
		m_Sword_Org = null;
		m_BackBodyHit_Org = null;
		m_AirSpeed_Org = null;
		m_Eff_SlideSpin_Demo_00_Org = null;
		m_Eff_AirSword_Attack_Demo_00_Org = null;
		m_SuperWallAttack_00_Org = null;
		m_SuperWallAttack_01_Org = null;
		m_BarricadeBreak_00_Org = null;
		m_BarricadeBreakHit_00_Org = null;
		m_BarricadeBreakHit_02_Org = null;
		m_IllParams = null;

		mbChaseIll.unload();

		m_baseLoaded = false;
	}

	static public void unloadAll() {
		cChaseBike.unload();
	}

	/// <summary>
	/// Start runs before the instance's first Update. It restores the steer transform to identity
	/// and centres lane and Z offset. m_Ill is linked back to the player only when the bike control
	/// object already exists.
	/// </summary>
	void Start()
	{
		m_SeEnd = false;
		m_SteerInputScale = Vector3.one;
		m_SteerInputRotateX = new Vector3(1, 1, 0);
		m_SteerInputRotateZ = new Vector3(0, 1, 1);
		m_SteerLaneScale = 1.0f;
		m_SteerZInput = 0.0f;
		m_LaneTarget = 0.0f;
		m_LaneNow = 0.0f;
		m_PlayerOffsetZ = 0.0f;
		m_PlayerOffsetZTarget = 0.0f;
		
		if (m_PlayerMove2D != null) {
			m_PlayerMove2D.IsPlayer = true;
		}
		
		m_ExecGoodSlidingOk = true;
		
		if (m_BikeControl != null) {
			m_Ill.m_Player = m_ChasePlayer;
		}
	}
	
	/// <summary>
	/// Creates num bullets at the player's X. A bullet whose EntryDirect returns null is dropped
	/// instead of being added to the map.
	/// </summary>
	public void FireMagic(int num)
	{
		for (int i = 0; i < num; i++)
		{
			cChaseBulletM001 stmp = new cChaseBulletM001(m_MakeMap.gameObject);
			if (stmp != null) {
				GameObject obj = stmp.EntryDirect(m_MakeMap.gameObject.transform, m_MakeMap.GetPlayerX(), 1.5f, 20.0f);
				if (obj == null) {
					stmp = null;
				} else {
					m_MakeMap.AddBullets(stmp);
				}
			}
		}
	}

	/// <summary>
	/// Steps val toward target by 30·step·deltaTime and stops exactly on it. At 60 fps with step
	/// 0.3 that is 0.15 per frame.
	/// </summary>
	float ApproximateValue(float val, float target, float step)
	{
		if (val < target) {
			val+=30.0f*step*Time.deltaTime;
			if (val > target) {
				val = target;
			}
		} else if (val > target) {
			val-=30.0f*step*Time.deltaTime;
			if (val < target) {
				val = target;
			}
		}
		
		return val;
	}

	public float BikeSeCount { set { m_BikeSeCount = value; } get { return m_BikeSeCount; } }

	public GameObject GetSwordRoot()
	{
		return m_SwordRoot;
	}
	
	public GameObject GetPlayer()
	{
		return m_Bike;
	}

	public GameObject GetPlayerControl()
	{
		return m_BikeControl;
	}

	public GameObject GetPlayerBody()
	{
		return m_Player_hd_body;
	}

	public GameObject GetPlayerHole()
	{
		return m_Player_hd_hole;
	}

	public GameObject GetPlayerHips()
	{
		return m_Player_body;
	}

	public GameObject GetPlayerBike001()
	{
		return m_Player_bike001;
	}

	public cPlayer01Behaviour GetPlayerBehavior()
	{
		return m_PlayerBehaviour;
	}

	/// <summary>
	/// Must run before any update. It finds the map, camera and damage helpers among obj's children
	/// and nulls the model references so EntryPlayer can fill them. The damage helper is only
	/// looked up the first time.
	/// </summary>
	public void Init(GameObject obj)
	{
		m_MakeMapObject = obj;
		m_MakeMap = m_MakeMapObject.GetComponentInChildren<cMakeMap>();
		m_CC = m_MakeMapObject.GetComponentInChildren<cChaseCamera>();
		
		m_Bike = null;
		m_BikeControl = null;
		m_SwingObj = null;
		m_Player_body = null;
		m_Player_hd_body = null;
		m_Player_hd_hole = null;
		m_Player_bike001 = null;

		m_BikeSlidePlayer = null;
		m_BikeSpinPlayer = null;
		m_BikeSlipPlayer = null;
		m_BikeWallHitPlayer = null;
		
		if (m_ChaseDamage == null) {
			m_ChaseDamage = m_MakeMapObject.GetComponentInChildren<cChaseDamage>();
		}
	}

	/// <summary>
	/// Destroys the 2D proxy object and drops every cached reference into it. Later code that moves
	/// the proxy needs a new one.
	/// </summary>
	protected void DestroyCollision()
	{
		Destroy(m_PlayerCollision2D);
		m_PlayerCollision2D = null;
		m_PlayerRigidbody2D = null;
		if (m_PlayerCollider2D != null) {
			for (int i = 0; i < m_PlayerCollider2D.Length; i++) {
				m_PlayerCollider2D[i] = null;
			}
			m_PlayerCollider2D = null;
		}
		m_PlayerMove2D = null;
	}

	/// <summary>
	/// Applies the two shadow rates to every cChaseShadow under the bike.
	/// </summary>
	public void SetShadowRate(float rate0, float rate1)
	{
		cChaseShadow[] arr = GetPlayer().GetComponentsInChildren<cChaseShadow>();
		foreach (cChaseShadow sh in arr) {
			sh.m_RateYmin = rate0;
			sh.m_RateYmax = rate1;
		}
	}

	#region Bike Se
	/// <summary>
	/// Loops with a kept handle are stopped before being restarted, so at most one copy of each
	/// plays.
	/// </summary>
	public void StopSe_BikeSpin()
	{
		if (m_BikeSpinPlayer != null) {
			m_BikeSpinPlayer.Stop();		// スピン
			m_BikeSpinPlayer = null;
		}
	}
	public void PlaySe_BikeSpin()
	{
		// Starts the spin loop and, alongside it, the one-shot spin-end sound.
		StopSe_BikeSpin();
		m_BikeSpinPlayer = cChaseSe.PlaySlot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_SLIDING_ROLL), true);		// スピン
		cChaseSe.PlaySlot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_SLIDING_ROLL_02), false);			// おわり
	}

	public void StopSe_BikeSlip()
	{
		if (m_BikeSlipPlayer != null) {
			m_BikeSlipPlayer.Stop();
			m_BikeSlipPlayer = null;
		}
	}
	public void PlaySe_BikeSlip()
	{
		StopSe_BikeSlip();
		m_BikeSlipPlayer = cChaseSe.PlaySlot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_BIKE_SPIN_LOOP), true);
	}

	/// <summary>
	/// Stopping the slide also stops the spin, since both effects belong to the slide.
	/// </summary>
	public void StopSe_BikeSlide()
	{
		m_MakeMap.SettingAC.StopAudio(m_MakeMap.SE_MAP_BIKE_SLIDE_LOOP);
		StopSe_BikeSpin();
	}
	public void PlaySe_BikeSlide()
	{
		StopSe_BikeSlide();
		
		m_MakeMap.SettingAC.PlayAudio(m_MakeMap.SE_MAP_BIKE_SLIDE_LOOP);
	}

	public void StopSe_BikeWallHit()
	{
		if (m_BikeWallHitPlayer != null) {
			m_BikeWallHitPlayer.Stop();
			m_BikeWallHitPlayer = null;
		}
	}
	/// <summary>
	/// Starts the wall-scrape loop only when none is playing. WallHitCheck calls it every frame
	/// while the bike touches the wall.
	/// </summary>
	void PlaySe_BikeWallHit()
	{
		if (m_BikeWallHitPlayer == null) {
			m_BikeWallHitPlayer = cChaseSe.PlaySlot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_DAMAGE_ROADWALL_LOOP), true);
		}
	}

	public void PauseSe()
	{
		StopSe_BikeSlide();
		StopSe_BikeWallHit();
	}
	#endregion

	/// <summary>
	/// Fades the damage tint up from 0 over m_FadeOutTime, then back to 0 over m_FadeInTime.
	/// m_RedAction blocks a second copy starting in ReducePlayerHP.
	/// </summary>
	IEnumerator RedAction()
	{
		m_RedAction = true;
		
		float time1 = m_ChaseDamage.m_FadeOutTime;
		while (time1 > 0.0f) {
			float alpha = (m_ChaseDamage.m_FadeOutTime - time1) / m_ChaseDamage.m_FadeOutTime;
			time1 -= Time.deltaTime;
			m_ChaseDamage.fadeSet(m_ChaseDamage.m_FadeColor, alpha);
			yield return 0;
		}
		
		time1 = m_ChaseDamage.m_FadeInTime;
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			
			float alpha = time1;
			if (alpha < 0.0f) {
				alpha = 0.0f;
			}
			m_ChaseDamage.fadeSet(m_ChaseDamage.m_FadeColor, alpha / m_ChaseDamage.m_FadeInTime);
			
			yield return 0;
		}

		m_RedAction = false;
	}

	/// <summary>
	/// Phase one eases the camera toward fixed close values (distance 0.65, Y 0.6, FOV 67) over 0.4
	/// s. Phase two eases from wherever that left it back to the camera's own targets over 4 s. Any
	/// boost streak effect is released at the start.
	/// </summary>
	IEnumerator DamagedCameraAction()
	{
		m_DamagedCameraAction = true;
		
		m_DamagedCameraRate = 1.0f;
		float time1 = DAMAGED_CAMERA_TIME1;
		float d1 = m_CC.CameraDistanceOld;
		float d2 = 0.65f;
		float y1 = m_CC.CameraYOld;
		float y2 = 0.6f;
		float fov1 = m_CC.CameraFovOld;
		float fov2 = 67.0f;
		
		if (m_AirSpeedLoop != null) {
			mbChasePool.instance.ReleaseGameObject(m_AirSpeedLoop);
			m_AirSpeedLoop= null;
		}

		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);

		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			
			m_DamagedCameraRate = Mathf.Clamp01(m_DamagedCameraRate - Time.deltaTime * DAMAGED_CAMERA_SPEED1);
			
			float rate = Mathf.Clamp01((DAMAGED_CAMERA_TIME1 - time1)/DAMAGED_CAMERA_TIME1);
			m_CC.CameraDistanceOld = ease(d1, d2-d1, rate, 1.0f);
			m_CC.CameraYOld = ease(y1, y2-y1, rate, 1.0f);
			m_CC.CameraFovOld = ease(fov1, fov2-fov1, rate, 1.0f);
			
			yield return 0;
		}

		time1 = DAMAGED_CAMERA_TIME2;
		d1 = m_CC.CameraDistanceOld;
		d2 = m_CC.CameraDistance;
		y1 = m_CC.CameraYOld;
		y2 = m_CC.CameraY;
		fov1 = m_CC.CameraFovOld;
		fov2 = m_CC.CameraFov;
		
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			
			m_DamagedCameraRate = Mathf.Clamp01(m_DamagedCameraRate + Time.deltaTime * DAMAGED_CAMERA_SPEED2);

			float rate = Mathf.Clamp01((DAMAGED_CAMERA_TIME2 - time1)/DAMAGED_CAMERA_TIME2);
			m_CC.CameraDistanceOld = ease(d1, d2-d1, rate, 1.0f);
			m_CC.CameraYOld = ease(y1, y2-y1, rate, 1.0f);
			m_CC.CameraFovOld = ease(fov1, fov2-fov1, rate, 1.0f);
			
			yield return 0;
		}
		
		m_DamagedCameraAction = false;
	}

	/// <summary>
	/// Unlike ReducePlayerHP, no barrier, camera shake, tint or chain reset applies, and the number
	/// is always shown. Damage 100 at scale 0.75 truncates to 75, and HP stops at 0.
	/// </summary>
	public void DirectReducePlayerHP(long damage, float scale)
	{
		cBattleParam playerParam = cBattleParam.instance;
		cBattlePlayerParam _param = playerParam.player;
		if (_param.hp <= 0) return;
		damage = (long) (scale * damage);

		cChaseAttackInfo.eEffectType effType;
		//ダメージ数値の更新、表示
		Vector3 camPos = cChaseCamera.TrueCamera.camera.WorldToScreenPoint(GetPlayerHips().transform.position);
		float w = camPos.x - cChaseCamera.TrueCamera.camera.pixelWidth * 0.5f;
		float h = camPos.y - cChaseCamera.TrueCamera.camera.pixelHeight * 0.5f;
		m_MakeMap.raceView.SetDamage((int)damage, new Vector3(w, h, -101.0f), false, cChaseAttackInfo.eEffectType.NORMAL);

		//HPの更新、表示
		long nowHp = _param.hp - damage;
		if (nowHp < 0L) nowHp = 0L;
		_param.hp = nowHp;
		m_MakeMap.raceView.SetPlayerHp(_param.hp, _param.hpMax);
		m_MakeMap.raceView.AnimPlayerDamage();
		if (nowHp == 0 && m_MakeMap.CircuitCource == false) StopSe_BikeSlide();
	}

	/// <summary>
	/// Returns the damage applied, 0 when HP was already 0. WALL_CONTACT skips the camera hit
	/// reaction. A barrier-absorbed hit returns at once with 1 s of invincibility and no HP change.
	/// </summary>
	public long ReducePlayerHP(cChaseStageParam.eStageParamKind kind, float scale, out bool NoEffect)
	{
		NoEffect = false;

		cBattleParam playerParam = cBattleParam.instance;
		cBattlePlayerParam _param = playerParam.player;
		long damage = 0;
		if (_param.hp > 0) {
			if (kind != cChaseStageParam.eStageParamKind.WALL_CONTACT) {
				m_CC.Damaged();
			}
			cChaseAttackInfo.eEffectType effType;
			damage = calcDamage(kind, scale, out effType, out NoEffect);

			if (NoEffect) {
				InvincibleCount = 1.0f;
				return damage;		// バリヤーによるノーダメージ
			}

			//ダメージ数値の更新、表示
			if (cDebugSetting.isRevealHp)
			{
				Vector3 camPos = cChaseCamera.TrueCamera.camera.WorldToScreenPoint(GetPlayerHips().transform.position);
				float w = camPos.x - cChaseCamera.TrueCamera.camera.pixelWidth * 0.5f;
				float h = camPos.y - cChaseCamera.TrueCamera.camera.pixelHeight * 0.5f;
				m_MakeMap.raceView.SetDamage((int)damage, new Vector3(w, h, -101.0f), false, effType);
			}
			
			if (m_RedAction == false) {
				StartCoroutine(RedAction());
			}
			// Each coroutine only starts when its own flag shows no copy running.
			if (m_DamagedCameraAction == false) {
				StartCoroutine(DamagedCameraAction());
			}
			
			//HPの更新、表示
			long newHp = _param.hp - damage;
			if (newHp < 0L){
				newHp = 0L;
			}
			_param.hp = newHp;
			m_MakeMap.raceView.SetPlayerHp(_param.hp, _param.hpMax);
			m_MakeMap.raceView.AnimPlayerDamage();
			if (newHp == 0 && m_MakeMap.CircuitCource == false) StopSe_BikeSlide();
			// Any HP damage here also resets the map's kill chain.
			m_MakeMap.ResetChainKill();	// プレイヤがダメージを受けたらチェイン解除
		}
		
		return damage;
	}

	/// <summary>
	/// Enemy attacks are recognised by the enum name. In a name shaped like ENEMY_012_ATTACK2,
	/// characters 6-8 give enemy id 12 and character 16 gives type 2, which selects attack slot 1.
	/// An id or type that parses to 0, or a missing param, yields 1 damage.
	/// </summary>
	long calcDamage(cChaseStageParam.eStageParamKind kind, float scale, out cChaseAttackInfo.eEffectType effType, out bool NoEffect)
	{
		cAttackParam _attack = null;
		effType = cChaseAttackInfo.eEffectType.NORMAL;
		NoEffect = false;

		// エネミーアタック
		string kindStr = kind.ToString();
		if (kindStr.IndexOf("ENEMY_") == 0 && kindStr.IndexOf("_ATTACK") == 9) {
			int idint = cMisc.intParse(kindStr.Substring(6, 3), 0);
			if (idint == 0) {
				return 1L;
			}
			int type = cMisc.intParse(kindStr.Substring(16, 1), 0);
			if (type == 0) {
				return 1L;
			}
			
			_attack = cBattleParam.GetEnemyAttackParam((eChaseEnemy)idint, type - 1);
			if (_attack == null) {
				return 1L;
			}
		}

		// ボスアタック
		else if (kindStr.IndexOf("BOSS_ATTACK_") == 0) {
			_attack = cBattleParam.GetBossAttackParam(kind);
			if (_attack == null) {
				return 1L;
			}
		}

		// それ以外
		else {
			// Any other kind uses the stage param value as attack power, except MATERIA_ATTACK,
			// which uses 0. It returns before the barrier step, so NoEffect stays false.
			long paramATK = 0;
			if (kind != cChaseStageParam.eStageParamKind.MATERIA_ATTACK) {
				paramATK = (long)m_MakeMap.GetStageParam(kind);
			}

			_attack = new cAttackParam(paramATK, null, 1.0f);
			return cBattleDamage.calcDamage_PlayerDefence(_attack, out effType, true);
		}
		
		long damage = cBattleDamage.calcDamage_PlayerDefence(_attack, out effType, false);
		long reducedDamage = Rebirth1.Chase.cChaseDuelCalcAdapter.calcDamageBarrier(damage, _attack);
		// NoEffect is true only when the barrier cut a positive hit down to exactly 0.
		NoEffect = (reducedDamage == 0 && damage > 0);
		
		return reducedDamage;
	}

	/// <summary>
	/// Clamps to hpMax. With hp 900, max 1000 and val 300, hp becomes 1000 and m_HealSum grows by
	/// 100, while the heal popup is still given the requested 300. Nothing happens when HP is
	/// already 0.
	/// </summary>
	public void HealHP(long val)
	{
		cBattleParam playerParam = cBattleParam.instance;
		cBattlePlayerParam _param = playerParam.player;
		if (_param.hp <= 0) return;

		long up;
		up = val;
		long nowval = _param.hp + up;
		if (nowval > _param.hpMax){
			up = _param.hpMax - _param.hp;
			nowval = _param.hpMax;
		}
		m_HealSum += up;
		_param.hp = nowval;
		//キャラクターパラメータのHPを操作しただけでは、プレー画面上のHPは更新されないのでここにて更新
		m_MakeMap.raceView.HealPlayerHp(_param.hp, _param.hpMax);
		//回復量をプレー中にステータスバーで知らせてくれるアニメーションの為のインスタンスを作る
		cPlayerHealPanel healPanel = new cPlayerHealPanel();
		//アニメーションを実際に発生させる
		Vector3 camPos = cChaseCamera.TrueCamera.camera.WorldToScreenPoint(GetPlayerHips().transform.position);
		float w = camPos.x - cChaseCamera.TrueCamera.camera.pixelWidth * 0.5f;
		float h = camPos.y - cChaseCamera.TrueCamera.camera.pixelHeight * 0.5f;
		healPanel.generateObj((int)val, new Vector3(w, h, -101.0f), cChaseCamera.IsFullSpeed);
	}

	/// <summary>
	/// Holds m_WallHitCount at 1 for 0.5 s, so WallHitCheck spawns at most one spark effect per
	/// half second.
	/// </summary>
	IEnumerator WallHitAction()
	{
		m_WallHitCount = 1.0f;
		float time1 = 0.5f;
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			yield return 0;
		}
		m_WallHitCount = 0.0f;
	}

	/// <summary>
	/// Airborne states, including the after-jump cooldown, stop the scrape loop and skip sparks.
	/// |LaneNow| ≥ 6.7 counts as touching the left or right wall.
	/// </summary>
	public void WallHitCheck()
	{
		if (m_MakeMap.IsJumping() || m_JumpCountWait2 > 0.0f || m_BigJumpAction) {
			StopSe_BikeWallHit();
			return ;
		}
		
		if (LaneNow >= 6.7f || LaneNow <= -6.7f) {
			PlaySe_BikeWallHit();	// 壁ヒットSE
		}
		else {
			StopSe_BikeWallHit();	// 壁ヒットSE
		}
		
		if (m_WallHitCount == 0.0f) {
			if (LaneNow >= 6.7f) {
				Transform trans = GetPlayerBody().transform;
				GameObject obj = Instantiate(GetEff_WallSlideHit_R_00(), trans.position, trans.rotation) as GameObject;
				obj.transform.parent = trans;
				StartCoroutine(WallHitAction());
			}
			else if (LaneNow <= -6.7f) {
				Transform trans = GetPlayerBody().transform;
				GameObject obj = Instantiate(GetEff_WallSlideHit_L_00(), trans.position, trans.rotation) as GameObject;
				obj.transform.parent = trans;
				StartCoroutine(WallHitAction());
			}
		}
	}

	/// <summary>
	/// Eases the stand camera parent's yaw from r1 to r2 over wait·0.3 of scaled time. Its position
	/// is pulled from the Z-offset pose back toward zero at the same time.
	/// </summary>
	IEnumerator BestSlidingRotation(float r1, float r2, float wait)
	{
		float timeMax = wait*BEST_SLIDING_TIME_SCALE;
		float time1 = timeMax;
		
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		Vector3 v1 = new Vector3(0.0f, PlayerOffsetZ * 0.05f, -PlayerOffsetZ * 0.3f);
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((timeMax - time1) / timeMax);
			float r = ease(r1, r2-r1, rate, 1.0f);
			cChaseCamera.StandCamera.transform.parent.localRotation = Quaternion.Euler(0.0f, r, 0.0f);
			cChaseCamera.StandCamera.transform.parent.localPosition = Vector3.Lerp(v1, Vector3.zero, r);
			yield return 0;
		}
		yield return 0;
	}
	/// <summary>
	/// Eases the stand camera parent out to (0, 0.05·Z, -0.3·Z) for the current PlayerOffsetZ. At
	/// an offset of 4 it ends at (0, 0.2, -1.2).
	/// </summary>
	IEnumerator BestSlidingBack1(float wait)
	{
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInQuad);
		float time1 = wait;
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((wait - time1) / wait);
			float r = ease(0.0f, 1.0f, rate, 1.0f);
			cChaseCamera.StandCamera.transform.parent.localPosition = new Vector3(0.0f, PlayerOffsetZ * 0.05f * r, -PlayerOffsetZ * 0.3f * r);
			yield return 0;
		}
		yield return 0;
	}

	/// <summary>
	/// Marks a good slide for its whole run. After preWait it counts live enemies in the best-slide
	/// Z window. With targets it plays the slow-motion orbit, without them a plain camera dip and
	/// return.
	/// </summary>
	IEnumerator GoodSlidingAction(float preWait, GameObject fenceObj = null)
	{
		m_GoodSliding = true;

		int targetCount = 0;
		ArrayList enemies = m_MakeMap.ChaseEnemies;
		float aveX = 0f, aveZ = 0f;
		float pz = m_MakeMap.GetPlayerZ();
		if (preWait > 0.0f) {
			yield return new WaitForSeconds(preWait);
		}
		for (int i = 0; i < enemies.Count; i++) {
			cChaseEnemy enemy = enemies[i] as cChaseEnemy;
			GameObject obj = enemy.GetObject();
			if (obj == null) {
				continue;
			}
			
			if (enemy.CurrentHP == 0L || enemy.Disappear) {
				continue;
			}
			if ((pz + BEST_SLIDING_Z1) < enemy.m_Z && enemy.m_Z < (pz + BEST_SLIDING_Z2)) {
				++targetCount;
				aveX += enemy.m_X;
				aveZ += enemy.m_Z;
			}
		}
		
		// フェンスの親はmapか？正面から壊されているんじゃなくてワープで横から壊されてたら対象外にする
		if (targetCount > 0 && fenceObj != null && !cMakeMap.IsParent(fenceObj.transform, "fence01")) {
			targetCount = 0;
		}
		
		if (targetCount > 0) {

			BestSliding = true;
			m_NoOpWaitCount = 0.63f;
			float rt = 1.0f / targetCount;
			aveX *= rt;
			aveZ *= rt;
			// Slow motion scales the WaitForSeconds calls below too. The 0.24 s hold lasts 0.8 s
			// of real time.
			Time.timeScale = BEST_SLIDING_TIME_SCALE;			// スローにする

			float timeMax = 0.09f;
			float time1 = timeMax;
			
			float rotY1 = m_CC.StandCameraParentRotY;
			float rotY2 = rotY1;

			float px = m_MakeMap.GetPlayerX();
			float apx = Mathf.Abs(px);
			float spx = Mathf.Sign(px);
			float rotTime = 0.3f;
			// For example, px = -1.5 falls in the middle band, so the yaw goes by -210. px = 0.5
			// adds +180 whatever its side. Beyond 2 the rotation also lasts SLIDE_WAIT_TIMEB
			// instead of 0.3.
			if (apx > 2.0f) {
				rotY2 += BEST_SLIDING_ROT_OFS3*spx;
				rotTime = SLIDE_WAIT_TIMEB;
			} else if (apx > 1.0f) {
				rotY2 += BEST_SLIDING_ROT_OFS2*spx;
			} else {
				rotY2 += BEST_SLIDING_ROT_OFS1;
			}
			
			float d1 = m_CC.CameraDistanceOld;
			float d2 = d1 + 0.3f;
			float y1 = m_CC.CameraYOld;
			float y2 = -0.2f;
			float p1 = m_CC.CameraPitchOld;
			float p2 = 20.0f;
			
			cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
			StartCoroutine(BestSlidingRotation(rotY1, rotY2, rotTime));
			while (time1 > 0.0f) {
				time1 -= Time.deltaTime;
				float rate = Mathf.Clamp01((timeMax - time1) / timeMax);
				m_CC.CameraDistanceOld = ease(d1, d2-d1, rate, 1.0f);
				m_CC.CameraYOld = ease(y1, y2-y1, rate, 1.0f);
				m_CC.CameraPitchOld = ease(p1, p2-p1, rate, 1.0f);
				float r = ease(rotY1, rotY2-rotY1, rate, 1.0f);
				yield return 0;
			}
			yield return new WaitForSeconds(0.24000001f);
			
			StartCoroutine(BestSlidingBack1(SLIDE_WAIT_TIME3));
			// Normal speed is restored before the 0.3 s ease back, so that ease and the later
			// waits run in real time.
			Time.timeScale = 1.0f;			// スローを戻す
			time1 = 0.3f;
			d1 = m_CC.CameraDistanceOld;
			d2 = m_CC.CameraDistance;
			y1 = m_CC.CameraYOld;
			y2 = m_CC.CameraY;
			p1 = m_CC.CameraPitchOld;
			p2 = m_CC.CameraPitch;
			while (time1 > 0.0f) {
				time1 -= Time.deltaTime;
				float rate = Mathf.Clamp01((0.3f - time1) / 0.3f);
				m_CC.CameraDistanceOld = ease(d1, d2-d1, rate, 1.0f);
				m_CC.CameraYOld = ease(y1, y2-y1, rate, 1.0f);
				m_CC.CameraPitchOld = ease(p1, p2-p1, rate, 1.0f);
				float r = ease(rotY2, rotY1-rotY2, rate, 1.0f);
				cChaseCamera.StandCamera.transform.parent.localRotation = Quaternion.Euler(0.0f, r, 0.0f);
				yield return 0;
			}
			yield return new WaitForSeconds(0.19999999f);

			BestSliding = false;
		}
		else {
			float time1 = 0.3f;
			float d1 = m_CC.CameraDistanceOld;
			float d2 = d1 + 0.3f;
			float y1 = m_CC.CameraYOld;
			float y2 = -0.2f;
			float p1 = m_CC.CameraPitchOld;
			float p2 = 20.0f;
			
			while (time1 > 0.0f) {
				time1 -= Time.deltaTime;
				float rate = Mathf.Clamp01((0.3f - time1) / 0.3f);
				m_CC.CameraDistanceOld = Mathf.Lerp(d1, d2, rate);
				m_CC.CameraYOld = Mathf.Lerp(y1, y2, rate);
				m_CC.CameraPitchOld = Mathf.Lerp(p1, p2, rate);
				cChaseCamera.StandCamera.transform.parent.localPosition = new Vector3(0.0f, Mathf.Lerp(PlayerOffsetZ * 0.05f, 0.0f, rate), -PlayerOffsetZ * 0.3f);
				yield return 0;
			}

			// 5メートル離れてる時の移動分を考慮して待つ
			float addWait = PlayerOffsetZ / (m_MakeMap.CameraSpeed * 60);
			yield return new WaitForSeconds(addWait + SLIDE_WAIT_TIME1 - SLIDE_WAIT_TIMES);
			
			time1 = 0.3f;
			d1 = m_CC.CameraDistanceOld;
			d2 = m_CC.CameraDistance;
			y1 = m_CC.CameraYOld;
			y2 = m_CC.CameraY;
			p1 = m_CC.CameraPitchOld;
			p2 = m_CC.CameraPitch;
			
			while (time1 > 0.0f) {
				time1 -= Time.deltaTime;
				float rate = Mathf.Clamp01((0.3f - time1) / 0.3f);
				m_CC.CameraDistanceOld = Mathf.Lerp(d1, d2, rate);
				m_CC.CameraYOld = Mathf.Lerp(y1, y2, rate);
				m_CC.CameraPitchOld = Mathf.Lerp(p1, p2, rate);
				cChaseCamera.StandCamera.transform.parent.localPosition = new Vector3(0.0f, Mathf.Lerp(0.0f, PlayerOffsetZ * 0.05f, rate), -PlayerOffsetZ * 0.3f);
				yield return 0;
			}
		}
		
		m_GoodSliding = false;
	}

	/// <summary>
	/// Ends slide sound, the slide effect and the wheel mark together. Jump start, slide end and
	/// big jump all call it.
	/// </summary>
	void StopBikeSlide()
	{
		StopSe_BikeSlide();		// 壁にぶつかった時スライド音が止まらない様に
		
		Destroy(m_Effect03);		// Eff_Slide_00を止めるために追加
		m_Effect03 = null;

		Destroy(m_Eff_Wheelmark);		// Eff_Wheelmark_00を止めるために追加
		m_Eff_Wheelmark = null;
	}

	/// <summary>
	/// Runs while m_BigJumping is set. The bike's distance behind the current map piece picks a
	/// segment of _z (85-108-172-184-210-222). The camera is then interpolated through keyframes
	/// 0-3, or 4-7 for a super jump, and distances outside the table leave it unchanged.
	/// </summary>
	IEnumerator BigJumpActionIE()
	{
		m_BigJumpAction = true;
		
		GameObject TrueCamera = m_MakeMap.GetTrueCamera();
		GameObject[] Maps = m_MakeMap.GetMaps();
		// The piece index is animIdx-1, wrapping to the last map when animIdx is 0.
		int aIdx = m_MakeMap.animIdx - 1;
		if (aIdx < 0) {
			aIdx = m_MakeMap.GetMapNum() - 1;
		}
		Transform baseTrans = Maps[aIdx].transform;

		float distanceOld = m_CC.CameraDistanceOld;
		float yOld = m_CC.CameraYOld;
		float pitchOld = m_CC.CameraPitchOld;
		float FovOld = m_CC.CameraFovOld;
		float[] distance = { 0.4f, 0.5f, 0.55f, 0.6f, 0.2f, 1.0f, 0.8f, 0.6f};
		float[] pitch = { 20.0f, -15.0f, -11.0f, -7.0f, 25.0f, 20.0f, 15.0f, 10.0f };
		float[] Y = { yOld, 1.0f, 1.2f, 1.3f , -1.0f, 1.4f, 1.3f, 1.3f};
		float[] FOV = { FovOld, 90.0f, 92.0f, 110.0f , 110.0f, 98.0f, 96.0f, 110.0f };
		float[] _z = { 85.0f, 108.0f, 172.0f, 184.0f, 210.0f, 222.0f};
		int idx = SuperJumping ? 4 : 0;

		StopBikeSlide();
		
		while (m_BigJumping) {
			Vector3 bikePos = m_MakeMap.GetPlayerBase(0).transform.position;
			float z = -Vector3.Dot(baseTrans.forward, (bikePos - baseTrans.position));
			int hit = -1;
			for (int i = 0; i < _z.Length-1; i++) {
				if (z >= _z[i] && z < _z[i+1]) {
					hit = i;
					break;
				}
			}
			
			// With z = 140 the segment is 108..172, so r = 0.5 and ofs = idx. A normal jump then
			// gets distance lerp(0.4, 0.5, 0.5) = 0.45. The first segment blends out of the saved
			// camera and fades shadows to 0, and the last blends back and restores them.
			if (hit >= 0) {
				float r = (z - _z[hit]) / (_z[hit+1] - _z[hit]);
				if (hit == 0) {
					m_CC.CameraDistanceOld = Mathf.Lerp(distanceOld, distance[idx] , r);
					m_CC.CameraPitchOld = Mathf.Lerp(pitchOld, pitch[idx] , r);
					m_CC.CameraYOld = Mathf.Lerp(yOld, Y[idx] , r);
					TrueCamera.camera.fieldOfView = Mathf.Lerp(m_CC.CameraFovOld, FOV[idx] , r);
					SetShadowRate(Mathf.Lerp(m_BikeShadowRate0, 0.0f,r), Mathf.Lerp(m_BikeShadowRate1, 0.0f,r));
				} else if (hit == _z.Length - 2) {
					int ofs = idx + hit - 1;
					m_CC.CameraDistanceOld = Mathf.Lerp(distance[ofs], distanceOld, r);
					m_CC.CameraPitchOld = Mathf.Lerp(pitch[ofs], pitchOld, r);
					m_CC.CameraYOld = Mathf.Lerp(Y[ofs], yOld, r);
					TrueCamera.camera.fieldOfView = Mathf.Lerp(FOV[ofs], m_CC.CameraFovOld, r);
					SetShadowRate(m_BikeShadowRate0 * r, m_BikeShadowRate1 * r);
				} else {
					int ofs = idx + hit - 1;
					m_CC.CameraDistanceOld = Mathf.Lerp(distance[ofs], distance[ofs+1], r);
					m_CC.CameraPitchOld = Mathf.Lerp(pitch[ofs], pitch[ofs+1] , r);
					m_CC.CameraYOld = Mathf.Lerp(Y[ofs], Y[ofs+1] , r);
					TrueCamera.camera.fieldOfView = Mathf.Lerp(FOV[ofs], FOV[ofs+1] , r);
				}
			}
			
			yield return 0;
		}

		m_BigJumpAction = false;
	}

	/// <summary>
	/// Looks for children named "escape…" on the hit object and projects each onto the sideways
	/// course direction, scaled by 10/13. Of those within ±4.99, the one nearest LaneNow wins. The
	/// lane gap is queued into m_LaneAdd, divided by ATTACK_MOVE_SPEED so the decay in
	/// UpdatePlayerAction travels about that far.
	/// </summary>
	void EscapePlayer(cChaseCollision cc, Vector3 pos1, Vector3 dir1)
	{
		Transform[] bp = cc.m_OtherObject.GetComponentsInChildren<Transform>();
		float min = 10000.0f;
		Transform ptmp = null;
		float tx = LaneNow;
		foreach (Transform pp in bp) {
			if (pp.name.Length >= 6 && pp.name.Substring(0, 6) == "escape") {
				Vector3 pos2 = pp.position; 
				Vector3 d1 = pos2 - pos1;
				float z = Vector3.Dot(d1, dir1);
				float x = z * (10.0f / 13.0f);
				if (x > -4.99f && x < 4.99f) {
					float d = Mathf.Abs(x - LaneNow);
					if (d < min) {
						ptmp = pp;
						min = d;
						tx = x;
					}
				}
			}
		}
		if (ptmp != null) {
			m_LaneAdd += (tx - LaneNow) * (m_MakeMap.GetLaneSize() / ATTACK_MOVE_SPEED);
		}
	}
	
	/// <summary>
	/// Skipped when disabled, while a good slide runs or while blinking. The fence root is the
	/// ancestor whose grandparent is the map. If the fence is more than 8 units ahead in the bike's
	/// space, the slide waits. At 14 units and CameraSpeed 0.5 the wait is (14-8)/(0.5·60·0.3) ≈
	/// 0.67 s.
	/// </summary>
	public void ExecGoodSliding(bool cool, GameObject fence)
	{
		if (!ExecGoodSlidingOk) {
			return;
		}
		
		if (!m_GoodSliding) {
			if (m_DamageWaitCount == 0.0f) {
				Transform mapTrans = m_MakeMap.transform;
				Transform fenceTrans = fence.transform.parent;
				for (; fenceTrans != null; fenceTrans = fenceTrans.parent) {
					if (fenceTrans.parent.parent == mapTrans) {
						break;
					}
				}
				
				Transform bikeTrans = GetPlayer().transform;
				Vector3 localFencePos = bikeTrans.InverseTransformPoint(fenceTrans.position);
				float addWait = 0.0f;
				if (localFencePos.z > GOOD_SLIDING_ROOM) {
					addWait = (localFencePos.z - GOOD_SLIDING_ROOM) / (m_MakeMap.CameraSpeed * 60 * SLIDE_WAIT_TIMES);
				}
				StartCoroutine(GoodSlidingAction(addWait, fence));
			}
		}
	}

	/// <summary>
	/// Processes the fence enter and exit lists the map gathered and clears both at the end. At
	/// most one damaging hit is acted on per call, because the loop breaks after it. Exiting a
	/// JumpStart trigger launches a big jump.
	/// </summary>
	public void CollisionCheckPlayerFence(float ctime)
	{
		if (m_SturdyWait > 0.0f) {
			m_SturdyWait -= Time.deltaTime;
			if (m_SturdyWait < 0) {
				m_SturdyWait = 0;
			}
		}
		
		ArrayList FenceHitArr = m_MakeMap.GetPlayerFenceHit();
		ArrayList FenceOutArr = m_MakeMap.GetPlayerFenceOut();
		if (FenceHitArr.Count == 0 && FenceOutArr.Count == 0) {
			return;
		}
		
		// The player's course position and the sideways direction in world space. The sideways
		// vector is the floor direction turned 90° as (dz, -dx). EscapePlayer uses both.
		Vector3 oldPos = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 oldPosGl = new Vector3(0.0f, 0.0f, 0.0f);
		Vector3 oldPosGlDir = new Vector3(0.0f, 0.0f, 0.0f);
		if (FenceHitArr.Count > 0) {
			Matrix4x4 mat = Matrix4x4.identity;
			cFloorInfo fInfo = null;
			Vector3 v3 = Vector3.zero;
			oldPos = m_MakeMap.CalcObjectTrans(ref fInfo, ref mat, ref v3, m_MakeMap.GetPlayerZ(), ctime, m_MakeMap.PlayerCourse, 0.0f);
			oldPosGl = mat.MultiplyPoint(oldPos);
			
			Vector3 oldPosGl2 = mat.MultiplyPoint(new Vector3(oldPos.x + fInfo.direction.z, oldPos.y, oldPos.z - fInfo.direction.x));
			oldPosGlDir = oldPosGl2 - oldPosGl;
		}

		// While airborne and not blinking, a GoodFence hit puts its partner collider under the
		// same parent to idle for 1 s and drops this hit from the list. Only the first GoodFence
		// found is handled.
		if (m_DamageWaitCount == 0.0f && m_JumpCountWait1 > 0.0f) {
			for (int i = 0; i < FenceHitArr.Count; i++) {
				GameObject fenceHitObj = FenceHitArr[i] as GameObject;
				if (fenceHitObj == null) {
					continue;
				}
				cChaseCollision fenceHcc = fenceHitObj.GetComponentInChildren<cChaseCollision>();
				if (fenceHcc != null && fenceHcc.m_OtherObject.name == "GoodFence") {
					cChaseCollision fhcc = fenceHcc.m_OtherObject.GetComponentInChildren<cChaseCollision>();
					cChaseCollision fhcc2 = null;
					cChaseCollision[] a = fenceHcc.m_OtherObject.transform.parent.GetComponentsInChildren<cChaseCollision>();
					foreach (cChaseCollision ccc in a) {
						if (ccc == fhcc) {
							continue;
						}
						fhcc2 = ccc;
						break;
					}
					if (fhcc2 != null && !fhcc2.m_Idle) {
						FenceHitArr[i] = null;
						fhcc2.SetIdle(1.0f);
					}
					break;
				}
			}
		}
		
		for (int i = 0; i < FenceHitArr.Count; i++) {
			GameObject fenceHitObj = FenceHitArr[i] as GameObject;
			if (fenceHitObj == null) {
				continue;
			}
			cChaseCollision fenceHcc = fenceHitObj.GetComponentInChildren<cChaseCollision>();
			if (fenceHcc != null) {
				GameObject obj = fenceHcc.m_OtherObject;
				if (obj == null) {
					continue;
				}
				
				// While sliding, top-collider hits only matter for GoodWall, which starts a good
				// slide. Front-collider hits and NiceFence are passed through.
				if (m_SlideCountWait1 > 0.0f) {		// slide
					if (fenceHitObj.name == "bikecollisionU") {
						if (fenceHcc.m_OtherObject.name == "GoodWall") {
							if (!m_GoodSliding && m_DamageWaitCount == 0.0f) {
								StartCoroutine(GoodSlidingAction(0.0f));
							}
						}
						continue;
					}
					else if (fenceHitObj.name == "bikecollisionF") {
						continue;
					}
					else if (fenceHcc.m_OtherObject.name == "NiceFence") {
						continue;
					}
				}
				
				if (fenceHcc.m_OtherObject.name == "GoodWall") {
					continue;
				}
				
				if (fenceHcc.m_OtherObject.name == "GoodFence") {
					continue;
				}
				cChaseCollision bcc = fenceHcc.m_OtherObject.GetComponentInChildren<cChaseCollision>();
				if (bcc != null && bcc.m_Idle) {
					continue;
				}
				
				// Landing on a JumpStart already airborne from a normal jump turns it into a super
				// big jump. During a big jump, JumpEnd ends it and leaves 0.01 s of air time so
				// landing follows at once.
				if (fenceHitObj.name == "bikecollisionD" || fenceHitObj.name == "bikecollisionU") {
					if (!m_BigJumping) {
						if (fenceHcc.m_OtherObject.name == "JumpStart" && m_JumpCountHeight == 1.0f) {
							m_SuperJumping = true;
							m_BigJumping = true;
							StartCoroutine(BigJumpActionIE());
							m_JumpCountWait1 = JUMP_WAIT_TIME1;
							continue ;
						}
					}
					else {
						if (fenceHcc.m_OtherObject.name == "JumpEnd") {
							m_BigJumping = false;
							m_SuperJumping = false;
							m_JumpCountWait1 = 0.01f;
							continue;
						}
					}
				}
				
				if (fenceHcc.m_OtherObject.name == "JumpStart" || fenceHcc.m_OtherObject.name == "JumpEnd") {
					continue;
				}
				
				if (m_BigJumping) {
					continue;
				}

				if (m_JumpCountHeight > 0.0f && (fenceHitObj.name == "bikecollisionD" || fenceHitObj.name == "bikecollisionF")) {
					continue;		// 飛んでる時は側面・底面はｽﾙｰ
				}

				// Hits are ignored while attacking is disallowed, while the map makes the player
				// invincible, or while blink or invincibility time remains.
				if (!CheckAttackOk() || m_MakeMap.PlayerInvincible || m_DamageWaitCount > 0.0f || m_InvincibleCount > 0.0f) {
					continue;
				}
				
				// The nearest cChaseID up the parent chain decides the barricade handling.
				Transform t1 = fenceHcc.m_OtherObject.transform;
				cChaseID cid = null;
				for (; t1 != null; t1 = t1.parent) {
					cid = t1.GetComponent<cChaseID>();
					if (cid != null) {
						break;
					}
				}
				
				if (cid != null) {
					bool bBreakOk = false;

					// Kinds 14 and 15 break only with the skill, and outside the sturdy cooldown
					// they spawn effects and hide the object. Kinds 19 and 473 always shatter the
					// parent object, but without the skill the crash damage below still applies.
					switch (cid.m_Kind)
					{
						case 14:
							if (m_BarricadeBreakSkill) {
								if (m_SturdyWait == 0.0f) {
									GameObject bbhit = Instantiate(m_BarricadeBreakHit_00_Org, fenceHcc.m_ContactPos, GetPlayer().transform.rotation) as GameObject;
									bbhit.transform.parent = GetPlayer().transform;
									cChaseSe.PlayOneShot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_CRASH_BLOCK));
									cChaseSe.PlayOneShot(m_MakeMap.GetAC(cMakeMap.eACID.SE_BARRICADE_BREAK));
									m_SturdyWait = 0.5f;
									obj.SetActive(false);
								}
								bBreakOk = true;
							}
							break;
						case 15:
							if (m_BarricadeBreakSkill) {
								if (m_SturdyWait == 0.0f) {
									Vector3 localHit = GetPlayer().transform.InverseTransformPoint(fenceHcc.m_ContactPos);
									float x = m_MakeMap.GetPlayerX();
									float x2 = 1.3f;
									for (int k = 0; k < 3; k++) {
										GameObject bbhit = Instantiate(m_BarricadeBreakHit_00_Org, fenceHcc.m_ContactPos, GetPlayer().transform.rotation) as GameObject;
										bbhit.transform.parent = GetPlayer().transform;
										// Three bursts are spread 3 units apart (k-1 = -1, 0, +1)
										// around the contact point, shifted by -1.3 × player X.
										bbhit.transform.localPosition = new Vector3((localHit.x - x*x2)+3*(k-1), localHit.y, localHit.z);
									}
									cChaseSe.PlayOneShot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_CRASH_BLOCK));
									cChaseSe.PlayOneShot(m_MakeMap.GetAC(cMakeMap.eACID.SE_BARRICADE_BREAK));
									m_SturdyWait = 0.5f;
									obj.SetActive(false);
								}
								bBreakOk = true;
							}
							break;
						case 19:
						case 473:
							GameObject bbhit2 = Instantiate(m_BarricadeBreakHit_02_Org, fenceHcc.m_ContactPos, GetPlayer().transform.rotation) as GameObject;
							bbhit2.transform.parent = GetPlayer().transform;
							cChaseSe.PlayOneShot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_CRASH_BLOCK));
							cChaseSe.PlayOneShot(m_MakeMap.GetAC(cMakeMap.eACID.SE_BARRICADE_BREAK));
							if (m_BarricadeBreakSkill) {
								if (m_SturdyWait == 0.0f) {
									m_SturdyWait = 0.5f;
								}
								bBreakOk = true;
							}
							fenceHcc.m_OtherObject.transform.parent.gameObject.SetActive(false);
							break;
					}
					if (bBreakOk) {
						continue;
					}
				}
				
				cChaseStageParam.eStageParamKind breakKind = cChaseStageParam.eStageParamKind.NONE;
				bool slipOk = false;
				bool neverAttack = false;
				cChaseAttackInfo attInfo = null;
				
				Transform t2 = fenceHcc.m_OtherObject.transform.parent;
				if (t2 != null) {
					attInfo = cMakeMap.GetAttackInfo(t2);
					if (attInfo == null) {
						attInfo = cMakeMap.GetAttackInfo(fenceHcc.m_OtherObject.transform);
					}
					
					bool normal = true;
					if (attInfo != null && attInfo.m_Kind != cChaseStageParam.eStageParamKind.NONE) {
						breakKind = attInfo.m_Kind;
						// FENCE_HIT walls cost speed, not HP. HAPPA and YEPZ walls make the bike
						// slip, with no voice and no crash blink. Other walls play the damage
						// voice.
						if (attInfo.m_Kind == cChaseStageParam.eStageParamKind.FENCE_HIT) {
							bool bNormal = false;
							cChaseID cid2 = cChaseID.GetComponent(t2);
							if (cid2 != null) {
								switch (cid2.m_Kind) {
									case (int)cChaseCommon.eWallID.HAPPA_WALL:
									case (int)cChaseCommon.eWallID.YEPZ_WALL:
										StartCoroutine(DamagedCameraAction());
										attInfo.m_LastDamage = 0;
										m_CC.DecSpeedByKMPH(attInfo.m_SpeedDeceleration);
										m_MakeMap.raceView.SetDamageShake(false, true);
										slipOk = true;
										break;
									default:
										bNormal = true;
										break;
								}
							}
							if (bNormal) {
								StartCoroutine(DamagedCameraAction());
								m_MakeMap.PlayVoice(cMakeMap.eVoicePlayer.VO_DAMAGE_01);
								attInfo.m_LastDamage = 0;
								m_CC.DecSpeedByKMPH(attInfo.m_SpeedDeceleration);
								m_MakeMap.raceView.SetDamageShake(false, true);			// ゲージ変動エフェクト表示なし
							}
						} else {
							// Other attack kinds take HP. If the barrier absorbs the hit, only 2 s
							// of barrier time is set and the crash reaction below is skipped.
							long damage = ReducePlayerHP(attInfo.m_Kind, 1.0f, out neverAttack);
							if (!neverAttack) {
								m_MakeMap.PlayVoice(cMakeMap.eVoicePlayer.VO_DAMAGE_01);
								attInfo.m_LastDamage = damage;
								m_CC.DecSpeedByKMPH(attInfo.m_SpeedDeceleration);
								m_MakeMap.raceView.SetDamageShake(true, true);			// ゲージ変動エフェクト表示あり
							} else {
								m_BarrierWaitCount = BARRIER_INVINCIBLE_TIME * 2;
								continue;
							}
						}
						normal = false;
						fenceHcc.m_Hit = false;
					}
					// Without attack info, the hit counts as FENCE_HIT damage with a fixed 100
					// km/h slowdown.
					if (normal) {
						m_MakeMap.PlayVoice(cMakeMap.eVoicePlayer.VO_DAMAGE_01);
						ReducePlayerHP(cChaseStageParam.eStageParamKind.FENCE_HIT, 1.0f, out neverAttack);
						m_CC.DecSpeedByKMPH(100);
						fenceHcc.m_Hit = false;
						m_MakeMap.raceView.SetDamageShake(true, true);			// ゲージ変動エフェクト表示あり
					}
				}
				
				// Touching a SlideWall with the top collider starts a slide if none is running.
				if (m_SlideCountWait1 == 0.0f && fenceHitObj.name == "bikecollisionU" && fenceHcc.m_OtherObject.name == "SlideWall") {
					m_SlideCountWait1 = SLIDE_WAIT_TIME1;
					m_SlideProhibitedTime = 0.5f;
				}
				
				EscapePlayer(fenceHcc, oldPosGl, oldPosGlDir);
				// A slip locks input for 2 s with no blink. A crash blinks for 2 s and locks input
				// for 1 s.
				if (slipOk) {
					PlaySe_BikeSlip();
					m_SlipWaitCount = BARRIER_INVINCIBLE_TIME * 2;
					m_NoOpWaitCount = BARRIER_INVINCIBLE_TIME * 2;
				} else {
					m_DamageWaitCount = BARRIER_INVINCIBLE_TIME * 2;
					m_NoOpWaitCount = BARRIER_INVINCIBLE_TIME;
				}
				m_input.enable = false;
				cChaseSe.PlayOneShot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_CRASH_BLOCK));
				m_BikeSeCount = 0;
				
				if (breakKind == cChaseStageParam.eStageParamKind.FENCE_HIT) {
					if (!slipOk) {
						GameObject hit = Instantiate(GetEff_WallHit_00(), fenceHcc.m_ContactPos, GetEff_WallHit_00().transform.rotation) as GameObject;
						hit.transform.parent = transform;
					}
				} else {
					// Non-wall hits set 0.5 of damaged-camera time.
					m_DamageCameraCount = 0.05f*10.0f;
					
					// コメットダメージはダメージなしに
					if (attInfo != null) {
						if (attInfo.m_Kind == cChaseStageParam.eStageParamKind.MATERIA_ATTACK) {
							if (attInfo.materiaAct.action1 == eMateriaAction.COMET) {
								m_NoDamaged = true;
							}
						}
					}
				}
				
				// Only one crash per call, since the remaining hits are dropped by the clear
				// below.
				break;
			}
		}
		
		m_MakeMap.ClearPlayerFenceHit();
		for (int i = 0; i < FenceOutArr.Count; i++) {
			GameObject fenceHitObj = FenceOutArr[i] as GameObject;
			cChaseCollision fenceHcc = fenceHitObj.GetComponentInChildren<cChaseCollision>();
			if (fenceHcc == null) {
				continue;
			}
			
			// Exiting JumpStart without a big jump in progress cancels any slide, starts a normal
			// big jump with full air height and its camera coroutine.
			if (fenceHitObj.name == "bikecollisionD" || fenceHitObj.name == "bikecollisionU") {
				if (!m_BigJumping && fenceHcc.m_OtherObject.name == "JumpStart") {		// ”！”が付く所が当たっていれば
					if (m_SlideCountWait1 > 0.0f) {
						m_SlideCountWait1 = 0.0f;

						if (GetPlayer().audio != null) {
							GetPlayer().audio.Stop();
						}
						StopBikeSlide();
					}
					m_ReserveJump = false;
					m_JumpCountWait1 = JUMP_WAIT_TIME1;
					m_JumpCountHeight = 1.0f;
					cChaseSe.PlayOneShot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_BIKE_JUMP));
					Transform bodyTrans = GetPlayerBody().transform;		// Bip001_Spine2立ち姿勢は回転していなので値が取れない
					m_Effect01 = Instantiate(GetEff_AfterFire_Jump_Demo(), bodyTrans.position, bodyTrans.rotation) as GameObject;
					m_Effect01.transform.parent = bodyTrans;
					m_BigJumping = true;
					StartCoroutine(BigJumpActionIE());
				}
			}
		}
		m_MakeMap.ClearPlayerFenceOut();
	}

	/// <summary>
	/// Runs each frame from UpdatePlayerAction. During a big jump only the landing check below
	/// runs.
	/// </summary>
	public void UpdatePlayerJump(float v)
	{
		cPlayer01Behaviour behaviour = GetPlayerBehavior();
		// The 2D proxy moves to the other hit layer while the jump-start animation plays.
		m_PlayerCollision2D.layer = behaviour.IsJumpStart() ? cMakeMap.LAYER_HIT2D_1 : cMakeMap.LAYER_HIT2D_0;
		
		m_MakeMap.ReduceTime(ref m_AfterJumpCount, 1.0f);
		
		if (!m_BigJumping) {
			bool ok = false;
			
			// A new jump needs no air time, or the prohibition over. The latter allows a second
			// press while airborne, which becomes a 0.5 s jump attack instead.
			if (m_JumpCountWait1 == 0.0f || m_JumpProhibitedTime == 0.0f) {
				// Stick-up or a buffered request fires even during m_JumpCountWait2. A button
				// press also needs that cooldown over.
				if ((m_JumpCountWait2 == 0.0f && m_InputJump) || (v > 0.1f || m_ReserveJump)) {
					if (m_AfterJumpCount > 0.0f) {
						m_ReserveJump = true;
						m_InputJump = false;
					}
					else {
						ok = true;
						m_ReserveJump = false;
						m_InputJump = false;
						if (m_JumpCountWait1 == 0.0f) {
							m_JumpCountWait1 = JUMP_WAIT_TIME1;
							cChaseSe.PlayOneShot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_BIKE_JUMP));
							Transform bodyTrans = GetPlayerBody().transform;	// Bip001_Spine2立ち姿勢は回転していなので値が取れない
							m_Effect01 = Instantiate(GetEff_AfterFire_Jump_Demo(), bodyTrans.position, bodyTrans.rotation) as GameObject;
							m_Effect01.transform.parent = bodyTrans;
						}
						else {
							m_JumpAttackTime = JUMP_ATTACK_TIME;
						}
						m_JumpCountHeight = 1.0f;
						m_JumpProhibitedTime = 0.5f;

						StopBikeSlide();

						m_SlideCountWait1 = 0.0f;		// ブレーキジャンプ時にブレーキＳＥが鳴らない様に
						m_SlideProhibitedTime = 0.0f;
					}
				}
			}

			if (!ok) {
				// When air time runs out, the 0.667 s post-jump cooldown and the jump buffer
				// window both start, and the take-off effect is removed.
				if (m_MakeMap.ReduceTime(ref m_JumpCountWait1, 1.0f)) {
					m_JumpCountWait2 = AFTER_JUMP_WAIT;
					m_AfterJumpCount = AFTER_JUMP_WAIT;
					Destroy(m_Effect01);
					m_Effect01 = null;
				}
			}

			m_MakeMap.ReduceTime(ref m_JumpAttackTime, 1.0f);
			m_MakeMap.ReduceTime(ref m_JumpProhibitedTime, 1.0f);
			m_MakeMap.ReduceTime(ref m_JumpCountWait2, 1.0f);
		}
		
		// Landing is retried every frame until the hips come down, because it only clears the
		// height once they are low enough.
		if (m_JumpCountHeight > 0.0f && m_JumpCountWait1 == 0.0f) {
			Landing();
		}
	}

	/// <summary>
	/// Started with each slide. It waits through the first 0.2 s unless the behaviour reports a
	/// spin slide. Then, once the slide kind is known, it spawns one set of effects: brake sound,
	/// slide effect and wheel mark for kind 0, spin sound and effect for kind 1.
	/// </summary>
	IEnumerator SlidingAction()
	{
		cPlayer01Behaviour behaviour = GetPlayerBehavior();
		
		while (m_SlideCountWait1 > (SLIDE_WAIT_TIME1 - 0.2f)) {
			if (behaviour.m_SlideKind == 1) {		// スピンスライド
				break;
			}
			
			yield return 0;
		}
		while (m_SlideCountWait1 > 0.0f) {
			if (behaviour != null) {
				if (behaviour.m_SlideKind == -1) {
					yield return 0;
				} else if (behaviour.m_SlideKind == 0) {		// 初回から停止寸前まで
					PlaySe_BikeSlide();		// ブレーキ推移音
					
					if (m_Effect03 != null) {
						Destroy(m_Effect03);		//初回から停止寸前まで前回のスピンが残る不具合
						m_Effect03 = null;
					}
					// A missing prefab or bone ends the coroutine without spawning the slide
					// effects.
					if (GetEff_Slide_00() == null) {
						break;
					}
					if (GetPlayerBike001() == null) {
						break;
					}
					if (GetPlayerBody() == null) {
						break;
					}
					if (GetEff_Wheelmark_00() == null) {
						break;
					}
					
					m_Effect03 = Instantiate(GetEff_Slide_00(), GetPlayerBike001().transform.position, GetPlayerBike001().transform.rotation) as GameObject;
					m_Effect03.transform.parent = GetPlayerBike001().transform;

					Transform bodyTrans = GetPlayerBody().transform;
					m_Eff_Wheelmark = Instantiate(GetEff_Wheelmark_00(), bodyTrans.position, bodyTrans.rotation) as GameObject;
					m_Eff_Wheelmark.transform.parent = bodyTrans;
					
					break;
				} else if (behaviour.m_SlideKind == 1) {		// スピンスライド中の最後に生成してほしい
					PlaySe_BikeSpin();

					if (m_Effect03 != null) {
						Destroy(m_Effect03);
						m_Effect03 = null;
					}
					
					Transform bodyTrans = GetPlayerBike001().transform;
					m_Effect03 = Instantiate(GetEff_SlideSpin(), bodyTrans.position, bodyTrans.rotation) as GameObject;
					m_Effect03.transform.parent = bodyTrans;
					
					break;
				}
			}
			
			yield return 0;
		}
	}

	/// <summary>
	/// Mirrors UpdatePlayerJump. A slide starts from the button or a stick below -0.1 when the
	/// behaviour allows it, or from a buffered request, and is buffered during the 0.1 s
	/// after-slide window.
	/// </summary>
	public void UpdatePlayerSlide(float v)
	{
		m_MakeMap.ReduceTime(ref m_AfterSlideCount, 1.0f);

		if (!m_BigJumping) {
			bool ok = false;
			
			if (m_SlideCountWait1 == 0.0f || m_SlideProhibitedTime == 0.0f) {
				if ((GetPlayerBehavior().GetEnableSlide() && (m_InputSlide || v < -0.1f)) || m_ReserveSlide) {
					if (m_AfterSlideCount > 0.0f) {
						m_ReserveSlide = true;
					} else {
						ok = true;
						m_ReserveSlide = false;
						m_SlideProhibitedTime = 0.5f;
						m_SlideCountWait1 = SLIDE_WAIT_TIME1;

						// Starting a slide mid-jump lands the bike first.
						if (m_JumpCountWait1 > 0.0f) {		// ジャンプに余韻がなくなる時の対応
							Landing();
						}

						StartCoroutine(SlidingAction());
					}
					m_InputSlide = false;
				}
			}

			if (!ok) {
				// Under ForceSlide the timer freezes once it drops below 0.2 s, holding the slide
				// until ForceSlide is cleared.
				float rate = ForceSlide && m_SlideCountWait1 < 0.2f ? 0.0f : 1.0f;
				if (m_MakeMap.ReduceTime(ref m_SlideCountWait1, rate)) {
					m_AfterSlideCount = AFTER_SLIDE_WAIT;		// 停止してから発射するためのウェイト

					if (GetPlayer().audio != null) {
						GetPlayer().audio.Stop();
					}

					StopBikeSlide();
					
					Transform bodyTrans = GetPlayerBody().transform;
					GameObject eff = Instantiate(GetEff_Slide_01(), bodyTrans.position, bodyTrans.rotation) as GameObject;
					cChaseAutoKill ak = eff.AddComponent<cChaseAutoKill>();
					ak.m_KillTime = 2.5f;
					eff.transform.parent = bodyTrans;
				}
			}

			m_MakeMap.ReduceTime(ref m_SlideProhibitedTime, 1.0f);
		}
	}

	/// <summary>
	/// For 0.5 s it eases the camera Y toward its target plus how far the hips still sit above
	/// their standing height.
	/// </summary>
	IEnumerator LandingCamera()
	{
		float waitCount = 0.5f;
		
		Transform hipTrans = GetPlayerHips().transform;
		Transform baseTrans = m_MakeMap.GetPlayer().transform;

		while (waitCount > 0.0f) {
			waitCount -= Time.deltaTime;
			float yofs = hipTrans.position.y - (baseTrans.position.y + m_JumpYOrg);
			m_CC.CameraYOld = ApproximateValue(m_CC.CameraYOld, m_CC.CameraY + yofs, 0.3f);
			yield return 0;
		}
	}

	/// <summary>
	/// Landing effects play only once the hips are within 0.1 of their standing height over the
	/// base, and only then is m_JumpCountHeight cleared. Air time, though, is ended on the first
	/// call.
	/// </summary>
	void Landing()
	{
		Transform hipTrans = GetPlayerHips().transform;
		float jumpH = hipTrans.position.y - m_MakeMap.GetPlayer().transform.position.y;
		if (jumpH < m_LandingHeight) {
			cChaseSe.PlayOneShot(m_MakeMap.GetBikeAC(cMakeMap.eACIDbike.SE_BIKE_LANDING));
			GameObject op = Instantiate(GetEff_Jump_out_Demo_00(), hipTrans.position, hipTrans.rotation) as GameObject;
			op.transform.parent = hipTrans;
			m_JumpCountHeight = 0;
		}
		
		if (m_JumpCountWait1 > 0.0f) {		// 落下姿勢時の着地処理
			m_JumpCountWait1 = 0.0f;
			
			StartCoroutine(LandingCamera());
		}
	}

	/// <summary>
	/// Must be called while the rider is in the standing pose. It records the hip height that
	/// Landing and LandingCamera compare against.
	/// </summary>
	public void JumpParamSetup()
	{
		m_JumpYOrg = GetPlayerHips().transform.position.y - GetPlayer().transform.position.y;
		m_LandingHeight = m_JumpYOrg+0.1f;
	}

	/// <summary>
	/// Toggles every renderer under the bike control. The crash blink drives it each frame.
	/// </summary>
	void SetBikeVisible(bool val)
	{
		if (m_BikeControl == null) {
			return;
		}

		Renderer[] rdl = m_BikeControl.GetComponentsInChildren<Renderer>();
		foreach (Renderer rdr in rdl) {
			rdr.enabled = val;
		}
		
		m_BikeVisible = val;
	}
	
	/// <summary>
	/// Runs from 1 down to 0 over the jump attack. With 0.25 s left it returns 0.5.
	/// </summary>
	public float GetHandleVertical()
	{
		if (m_JumpAttackTime > 0.0f) {
			return m_JumpAttackTime / JUMP_ATTACK_TIME;
		}
		return 0.0f;
	}

	/// <summary>
	/// The per-frame input step. It gates input, turns stick up and down into jump and slide
	/// requests and runs them. Then it builds the handle and accel from the stick, the tap target
	/// and the steer transform, and applies boss, wall-attack and auto-attack rules. Finally it
	/// drives the 2D proxy and smooths the steering values. It returns the camera speed.
	/// </summary>
	public float UpdatePlayerAction(float v)
	{
		int iptime = 6;
		if (ParalyzeCount > 0.0f) {
			iptime = 4;
		}
		if (!m_MakeMap.PlayerOperationOk() || m_NoOpWaitCount > 0.0f) {
			iptime = 0;
		}
		
		// Paralysis and blocked operation both zero the stick.
		if (ParalyzeCount > 0.0f) {
			v = 0;		// 麻痺では後から
		}
		if (!m_MakeMap.PlayerOperationOk() || m_NoOpWaitCount > 0.0f) {
			v = 0.0f;
		}
		
		// Stick input becomes a request only while that action is not prohibited. Otherwise the
		// pending flag is cleared, so a held stick does not queue actions.
		if (m_JumpProhibitedTime == 0.0f) {
			if (v > 0.0f) {
				InputJump = true;
				v = 0;
			}
		}
		else {
			InputJump = false;
		}
		
		if (SlideProhibitedTime == 0.0f) {
			if (v < 0.0f) {
				InputSlide = true;
				v = 0;
			}
		}
		else {
			InputSlide = false;
		}

		UpdatePlayerJump(v);

		// ForceSlide feeds -1 to start a slide when none runs and 0 to keep the current one,
		// ignoring the stick.
		m_MakeMap.ReduceTime(ref m_ForceSlideWait, 1.0f);
		if (ForceSlide) {
			if (!m_MakeMap.IsSliding()) {
				UpdatePlayerSlide(-1);
			} else {
				UpdatePlayerSlide(0);
			}
		}
		else {
			UpdatePlayerSlide(v);
		}
		
		float speed = m_MakeMap.ChaseCamera.m_CameraSpeed;
		m_SteerInput = 0;

		bool virtualPad = cDebugSetting.isVirtualPad;
		float tpBike = 0;
		float opHandle = m_input.handle * m_SteerInputScale.x;
		float opAccel = 0;
		
		if (!m_MakeMap.PlayerOperationOk() || m_NoOpWaitCount > 0.0f) {
			opHandle = 0;
		}

		bool tapOk = false;
		float enemyX = 0.0f;
		float tx = 0.0f;
		float tz = 0.0f;
		if (!virtualPad) {
			// The target X sits just beside the tapped enemy. With enemy X 1.0 right of a player
			// at 0, radii totalling 1.2 and lane width 2.4, hsize is 0.5 and tx = 1.0-0.5-0.1 =
			// 0.4.
			if (m_TappedEnemy != null) {
				float px = m_MakeMap.GetPlayerX();
				float laneWidth = m_MakeMap.GetLaneSize();
				enemyX = m_TappedEnemy.m_X;
				
				// 大きいやつを考慮する、他はまぁまぁ近いから平気
				float hsize = (m_TappedEnemy.Collision2DRadius + PLAYER_2D_RADIUS) / laneWidth;
				if (enemyX < px) {
		            if (m_WallAttacked || enemyX < -WALL_ATTACK_AREAX) {
						tx = PLAYER_RANGE_MINZ;
					} else {
						tx = m_TappedEnemy.m_X + hsize + WALL_ATTACK_GAP;
					}
				} else {
		            if (m_WallAttacked || enemyX > WALL_ATTACK_AREAX) {
						tx = WALL_ATTACK_TAPX;
					} else {
						tx = m_TappedEnemy.m_X - hsize - WALL_ATTACK_GAP;
					}
				}
				tz = m_TappedEnemy.m_Z;
				// Boss Z is stored relative to the boss offset, so it is added here.
				if (m_TappedEnemy == m_MakeMap.GetBoss()) {
					tz += m_MakeMap.GetBossZ();
				}
				// 捕えたはずの対象が逃げてるかもしれないので判定する
				if (m_TappedEnemyDisconnected) {
					float pz = m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ - 6.0f;
					float pz2 = m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MAXZ + 6.0f;
					if (tz > pz && tz < pz2) {
						m_TappedEnemyDisconnected = false;
					}
				}
				tapOk = !m_TappedEnemyDisconnected;
			}
			else if (m_TappedFloor) {
				tx = m_TapX;
				tz = m_TapZ;
				tapOk = true;
			}
		}
		
		if (tapOk) {
			float px = m_MakeMap.GetPlayerX();
			bool xok = false;
			bool zok = false;
			float wx = WindX * Time.deltaTime;
			float wz = WindZ * Time.deltaTime;

			// X pad value from the gap to the wind-corrected target. A gap of 0.2 gives 0.2/0.39 ≈
			// 0.51. Gaps of 0.4 or more ramp toward ±2.
			if (px < tx - wx - TAP_ROOM_X1) {
				if ((tx - wx - px) < 0.4f) {
					m_Kpx = (tx - wx - px) / (TAP_ROOM_X2 - TAP_ROOM_X1);
				}
				else {
					m_Kpx = Mathf.Clamp(m_Kpx + KEY_PAD_SPEED * 1.0f * Time.deltaTime, -2.0f, 2.0f);
				}
			}
			else if (px > tx - wx + TAP_ROOM_X1) {
				if (px - (tx - wx) < 0.4f) {
					m_Kpx = -(px - (tx - wx)) / (TAP_ROOM_X2 - TAP_ROOM_X1);
				}
				else {
					m_Kpx = Mathf.Clamp(m_Kpx - KEY_PAD_SPEED * 1.0f * Time.deltaTime, -2.0f, 2.0f);
				}
			}
			else {
				xok = true;
				m_Kpx = 0.0f;
			}
			// Sign of the enemy's side, used by auto attack as if the handle pointed at it.
			if (m_TappedEnemy != null) {
				tpBike = Mathf.Sign(enemyX - px);
			}
			float pz = m_MakeMap.GetPlayerZ();
			// Same scheme on Z with the wider band. A gap of 1.7 gives 1.7/3.38 ≈ 0.50.
			if (pz < tz - wz - TAP_ROOM_Z1) {
				if ((tz - wz - pz) < TAP_ROOM_Z2) {
					m_Kpy = (tz - wz - pz) / (TAP_ROOM_Z2 - TAP_ROOM_Z1);
				}
				else {
					m_Kpy = Mathf.Clamp(m_Kpy + KEY_PAD_SPEED * 1.0f * Time.deltaTime, -2.0f, 2.0f);
				}
			}
			else if (pz > tz - wz + TAP_ROOM_Z1) {
				if (pz - (tz - wz) <  TAP_ROOM_Z2) {
					m_Kpy = -(pz - (tz - wz)) / (TAP_ROOM_Z2 - TAP_ROOM_Z1);
				}
				else {
					m_Kpy = Mathf.Clamp(m_Kpy - KEY_PAD_SPEED * 1.0f * Time.deltaTime, -2.0f, 2.0f);
				}
			}
			else {
				zok = true;
				m_Kpy = 0.0f;
			}
			
			m_KeypadX = m_Kpx;
			m_KeypadY = m_Kpy;
			
			float sx = m_KeypadX * m_SteerInputScale.x;
			float sy = m_KeypadY * m_SteerInputScale.z;
			
			// With the handle idle, the tap fully steers. Otherwise the handle keeps 70% and the
			// tap adds 30%, and accel becomes 30% of the tap's.
			if (Mathf.Abs(opHandle) < 0.1f) {
				opHandle = sx;
				opAccel = sy;
			}
			else {
				opHandle = Mathf.Lerp(opHandle, sx, 0.3f);
				opAccel = Mathf.Lerp(opAccel, sy, 0.3f);
			}
			
			// とりあえず風が吹いてるときだけにしておく
			if (WindX != 0.0f || WindZ != 0.0f) {
				if (pz <= m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ + WIND_ROOM_Z2
				    || pz >= m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MAXZ - WIND_ROOM_Z2) {
					// 抜けてるのにTapが解除されていない時は解除する
					if (m_TappedEnemy != null && !m_TappedEnemyDisconnected) {
						m_TappedEnemyDisconnected = true;
					}
				}
			}
			
			// In wind, arrival on a floor tap uses the wind rooms widened by this frame's drift.
			// Near a range end, the target collapses onto the player when X already matches.
			if (m_TappedFloor) {
				if (WindX != 0.0f || WindZ != 0.0f) {
					float roomX = WIND_ROOM_X2;
					float roomZ = WIND_ROOM_Z2;
					float runZ = m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ + WIND_ROOM_X2;
					float runZ2 = m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MAXZ - WIND_ROOM_X2;
					if (WindX == 0f) {
						roomZ = Mathf.Abs(WindZ * Time.deltaTime) + WIND_ROOM_Z2;
					} else {
						roomX = Mathf.Abs(WindX * Time.deltaTime) + WIND_ROOM_X2;
						if (Mathf.Abs(px - tx) < roomX) {
							if ((tz + WIND_ROOM_Z2 < pz && pz < runZ) || (tz - WIND_ROOM_Z2 > pz && pz > runZ2)) {
								tx = px;	// PLAYER_RANGE_MINZ/MAXZ時にちょっと補正する
								tz = pz;
							}
						}
					}
					
					if (Mathf.Abs(px - tx) < roomX && Mathf.Abs(pz - tz) < roomZ) {
						xok = true;
						zok = true;
						m_KeypadX = 0.0f;		// パッドで動かない様に
					}
				}
			}
			
			// A floor tap ends when both axes arrive. An enemy tap stays until cleared elsewhere.
			if (m_TappedFloor && xok && zok) {
				m_TappedFloor = false;
			}
		}
		
		if (m_MakeMap.PlayerOperationOk() && m_NoOpWaitCount == 0.0f) {
			m_KeypadX = 0;
			if(!tapOk){
				if(virtualPad){
					m_KeypadY = Mathf.Clamp(m_input.accel * 2.0f, -2.0f, 2.0f);
				}
				m_KeypadY = 0;
			}
			// Without a tap, the steer rotation and scale are applied to (handle, keypadY).
			if (!tapOk) {
				float hdl = m_KeypadX + opHandle;
				opHandle = (hdl * m_SteerInputRotateX.x + m_KeypadY * m_SteerInputRotateX.z) * m_SteerInputScale.x;
				opAccel = (hdl * m_SteerInputRotateZ.x + m_KeypadY * m_SteerInputRotateZ.z) * m_SteerInputScale.z;
			}
		}
		
		// The boss factor and wall attack see the handle before a disallowed attack zeroes it.
		float bossBkGetMagni = CheckAgainstBoss(opHandle);
		
		bool WallAttacking = UpdateWallAttackSkill(opHandle);
		
		if (!CheckAttackOk()) {
			opHandle = 0;
		}
		
		if (m_MakeMap.m_AutoAttack && CheckAttackOk()) {
			if (!WallAttacking && !ForceSlide && m_ForceSlideWait == 0.0f && ParalyzeCount == 0.0f) {		// slide
				// In auto play, on the ground and not sliding, a locked-on side whose enemy has no
				// enabled collider on the fence layer counts as attackable without handle input.
				bool[] pNoHit = new bool[2];
				if (!m_MakeMap.IsJumping() && !m_MakeMap.IsSliding() && cMakeMap.m_IsAutoPlay) {
					for (int i = 0; i < 2; i++) {
						if (m_MakeMap.m_LockOnNums[i] == 0) {
							continue;
						}
						
						cChaseEnemy enemy = m_MakeMap.m_NearEnemy[i];
						if (enemy == null) {
							continue;
						}
						
						GameObject obj = enemy.GetControlObject();
						if (obj == null) {
							continue;
						}
						
						cChaseCollision[] claArr = obj.GetComponentsInChildren<cChaseCollision>();
						bool pHit = false;
						foreach (cChaseCollision cla in claArr) {
							if (cla.gameObject.layer != cMakeMap.LAYER_HIT_FENCE) {
								continue;
							}
							
							Collider[] cl = cla.gameObject.GetComponentsInChildren<Collider>();
							foreach (Collider c in cl) {
								if (c.enabled) {
									pHit = true;
									break;
								}
							}
							if (pHit) {
								break;
							}
						}
						
						if (!pHit) {
							pNoHit[i] = true;
						}
					}
				}
				
				// A new attack starts only when the behaviour is idle, and the left side is tried
				// first. The lane move stops short of contact. With enemy radius 0.7 the gap is
				// 1.3·0.8/2.6 = 0.4, so player X 2.0 and enemy X 0.5 give a move of
				// min(ATTACK_LANE, 1.1) to the left.
				if (m_PlayerBehaviour.m_AttackCount == 0) {
					bool attacked = false;
					if (m_MakeMap.m_LockOnNums[0] > 0) {
						if (opHandle < -0.1f || tpBike == -1f || pNoHit[0]) {
							if (m_TappedEnemy == null) {
								if (tapOk) {
									float dis = m_MakeMap.GetPlayerX() - tx;
									m_LaneAdd = -Mathf.Min(ATTACK_LANE, dis);
									if (dis < 0.4f) {
										m_TappedFloor = false;
									}
								} else {
									cChaseEnemy enemy = m_MakeMap.m_NearEnemy[0];
									if (enemy != null) {
										float dis = Mathf.Max(m_MakeMap.GetPlayerX() - enemy.m_X - (0.6f + enemy.Collision2DRadius) * COLLISION_SCALE / (13.0f/5.0f), 0.0f);
										m_LaneAdd = -Mathf.Min(ATTACK_LANE, dis);
									} else {
										m_LaneAdd = -ATTACK_LANE;
									}
								}
							}
							m_Attack = -1.0f;
							m_AttackSide = -1.0f;
							attacked = true;
						}
					}
					if (!attacked && m_MakeMap.m_LockOnNums[1] > 0) {
						if (opHandle > 0.1f || tpBike == 1f || pNoHit[1]) {
							if (m_TappedEnemy == null) {
								if (tapOk) {
									float dis = tx - m_MakeMap.GetPlayerX();
									m_LaneAdd = Mathf.Min(ATTACK_LANE, dis);
									if (dis < 0.4f) {
										m_TappedFloor = false;
									}
								} else {
									cChaseEnemy enemy = m_MakeMap.m_NearEnemy[1];
									if (enemy != null) {
										float dis = Mathf.Max(enemy.m_X - m_MakeMap.GetPlayerX() - (0.6f + enemy.Collision2DRadius) * COLLISION_SCALE / (13.0f/5.0f), 0.0f);
										m_LaneAdd = Mathf.Min(ATTACK_LANE, dis);
									} else {
										m_LaneAdd = ATTACK_LANE;
									}
								}
							}
							m_Attack = 1.0f;
							m_AttackSide = 1.0f;
							attacked = true;
						}
					}
					if (!attacked) {
						m_AttackSide = 0.0f;
					}
				} else if (m_AttackSide > 0.0f) {
					if (m_MakeMap.m_LockOnNums[1] > 0) {
						m_Attack = 1;
					} else if (m_MakeMap.m_LockOnNums[0] > 0) {
						if (opHandle < -0.1f || tpBike == -1f || pNoHit[0]) {
							m_Attack = -1;
						}
					}
				} else if (m_AttackSide < 0.0f) {
					if (m_MakeMap.m_LockOnNums[0] > 0) {
						m_Attack = -1;
					} else if (m_MakeMap.m_LockOnNums[1] > 0) {
						if (opHandle > 0.1f || tpBike == 1f || pNoHit[1]) {
							m_Attack = 1;
						}
					}
				}
			}
		}
		else {
			// Outside auto attack, the attack buttons give a full ATTACK_LANE move.
			if (m_input.isLeftAttack) {
				m_LaneAdd = -ATTACK_LANE;
				m_Attack = -1.0f;
			} else if (m_input.isRightAttack) {
				m_LaneAdd = ATTACK_LANE;
				m_Attack = 1.0f;
			}
		}
		
		if (m_WallAttacked) {
			m_LaneAdd = 0.0f;
		}
		
		float laneSize = m_MakeMap.GetLaneSize();
		Vector3 pos = m_PlayerCollision2D.transform.position;
		// Lane and Z targets follow the 2D proxy unless a wall attack holds LaneTarget itself.
		if (!m_WallAttacked) {
			LaneTarget = pos.x * m_SteerLaneScale;
			PlayerOffsetZTarget = (pos.y / m_MakeMap.GetCollision2DScaleY()) - m_MakeMap.GetPlayerOffset();
		}
		
		// Each frame removes LaneAdd·6·factor·dt, so at 60 fps with factor 1 about 10% goes per
		// frame. The bank angle comes from that step.
		if (m_LaneAdd != 0.0f) {
			float addSpeed = m_LaneAdd * ATTACK_MOVE_SPEED * bossBkGetMagni;
			float moveSpeed = addSpeed * Time.deltaTime;
			m_LaneAdd -= moveSpeed;
			if (Mathf.Abs(m_LaneAdd) < 0.1f) {
				m_LaneAdd = 0.0f;
			}
			m_SteerInput = moveSpeed * ATTACK_BANK_RATE;
			m_SteerZInput = opAccel;
			
			m_PlayerMove2D.SetDirection((addSpeed * 0.2f) + (WindX * WIND_SCALE_X), (opAccel * Z_SPEED_RATE) + (WindZ * WIND_SCALE_Z));
		} else {
			float ih = opHandle + m_LaneFieldAdd;
			m_SteerInput = ih * 0.2f;
			m_SteerZInput = opAccel;
			
			float aXSR = X_SPEED_RATE * cDebugSetting.xMoveScale;
			float aZSR = Z_SPEED_RATE * cDebugSetting.zMoveScale;
			
			float zm = opAccel * aZSR;
			// While blown back, Z moves at a fixed ±1.7 until m_ZposAdd runs out.
			if (m_ZposAdd != 0.0f) {
				zm = (m_ZposAdd > 0.0f ? BLOW_MOVE_SPEED : -BLOW_MOVE_SPEED)*aZSR;
				m_MakeMap.ReduceTime(ref m_ZposAdd, BLOW_REDUCE_SCALE);
			}
			
			m_PlayerMove2D.SetDirection((ih * laneSize * aXSR * 0.2f) + (WindX * WIND_SCALE_X), zm + (WindZ * WIND_SCALE_Z));
			m_PlayerMove2D.ForceUpdate();
			m_LaneFieldAdd = 0.0f;
		}
		
		WallHitCheck();
		
		m_MakeMap.ReduceTime(ref m_WheelSmokeWait, 1.0f);
		// A jump of more than 0.4 between the raw and smoothed steer, on the ground and outside
		// the 1 s cooldown, plays the skid sound and smoke.
		float sa = Mathf.Abs(m_SteerInput - m_SteerInputOld);
		if (sa > STEER_INPUT_GAP && !m_BigJumping && !m_MakeMap.IsJumping() && !m_MakeMap.IsSliding() && m_WheelSmokeWait == 0.0f) {
			m_MakeMap.SettingAC.PlayAudio(m_MakeMap.SE_MAP_BIKE_SLIP);		// 前輪スキッドＳＥ
			
			Transform bodyTrans = GetPlayerBody().transform;
			GameObject obj = Instantiate(GetEff_WheelSmoke_Move(), bodyTrans.position, bodyTrans.rotation) as GameObject;
			obj.transform.parent = bodyTrans;
			
			m_WheelSmokeWait = 1.0f;
		}

		// PushBike loses PUSH_SPEED·dt of itself each frame and is zeroed below 0.01. LaneNow
		// leaves this block equal to LaneTarget.
		if (PushBike != 0.0f || LaneNow != LaneTarget) {
			float dl = PushBike * PUSH_SPEED * Time.deltaTime;
			LaneNow += dl;
			if (LaneNow != LaneTarget) {
				LaneNow = LaneTarget;
			}
			PushBike -= dl;
			if (Mathf.Abs(PushBike) < TAP_ROOM_X1) {
				PushBike = 0f;
			}
		}

		// The step grows with distance: t = clamp01(7.5·dt·|gap|). A gap of 2 at 60 fps gives t =
		// 0.25, so the offset moves 0.5.
		if (PlayerOffsetZ != PlayerOffsetZTarget) {
			float target = PlayerOffsetZTarget;
			float val = PlayerOffsetZ;
			float min = Mathf.Clamp01(PLAYER_FOLLOW_RATEZ * Time.deltaTime * Mathf.Abs(val - target));
			PlayerOffsetZ = Mathf.Lerp(val, target, min);
		}

		// ハンドル下げる方
		if (m_SteerInput == 0.0f) {
			cMakeMap.ApproximateValue(ref m_SteerInputOld, m_SteerInput, STEER_DOWN_SPEED);
		}
		// ハンドル上げる方
		else {
			cMakeMap.ApproximateValue(ref m_SteerInputOld, m_SteerInput, STEER_UP_SPEED);
		}
		
		// ジャンプ中はハンドルは動かさない
		if (JumpCountWait1 > 0.0f || SlideCountWait1 > 0.0f) {
			m_SteerInput = 0.0f;
		}

		int idx = m_MakeMap.animIdx - 1;
		if (idx < 0) {
			idx = m_MakeMap.GetMapNum() - 1;
		}
		float temp = 0.0f;
		// The current piece type gives a curve lean of -1, 0 or 1.
		switch (cMakeMap.m_PartsIdx[idx]) {
		case 0:		// 直進
			temp = 0.0f;
			break;
		case 1:		// ゆるやかに
			temp = 0.0f;
			break;
		case 2:		// 急激に左へ
			temp = -1.0f;
			break;
		case 3:		// 急激に右へ
			temp = 1.0f;
			break;
		case 4:		// 直進
			temp = 0.0f;		// 特別処理
			break;
		}
		// Both leans move 0.1 per call, so going from 0 to -1 takes 10 frames whatever the frame
		// rate.
		if (m_CurveSteer < temp) {
			m_CurveSteer += 0.1f;
			if (m_CurveSteer > temp) {
				m_CurveSteer = temp;
			}
		}
		else if (m_CurveSteer > temp) {
			m_CurveSteer -= 0.1f;
			if (m_CurveSteer < temp) {
				m_CurveSteer = temp;
			}
		}
		
		if (m_Steer < m_SteerInput) {
			m_Steer += 0.1f;
			if (m_Steer > m_SteerInput) {
				m_Steer = m_SteerInput;
			}
		}
		else if (m_Steer > m_SteerInput) {
			m_Steer -= 0.1f;
			if (m_Steer < m_SteerInput) {
				m_Steer = m_SteerInput;
			}
		}
		
		return speed;
	}

	/// <summary>
	/// Reports the attack side as -1, 0 or 1 and decays m_Attack each call. The caller is expected
	/// to read it once per frame.
	/// </summary>
	public float GetHandleAttack()
	{
		float ret = 0;
		if (m_Attack > 0.0f) {
			ret = 1;
		}
		else if (m_Attack < 0.0f) {
			ret = -1;
		}
		
		if (m_Attack != 0.0f) {
			cMakeMap.ApproximateValue(ref m_Attack, 0.0f, 0.5f);
		}
		
		return ret;
	}

	public float GetHandleWallAttack()
	{
		if (m_WallAttacked) {
			return m_WallAttackSide;
		}
		return 0.0f;
	}

	/// <summary>
	/// One-shot read: the counter-attack sign is cleared once returned.
	/// </summary>
	public float GetHandleWallCounterAttack()
	{
		float ret = m_WallCounterAttack;
		m_WallCounterAttack = 0.0f;
		return ret;
	}

	/// <summary>
	/// Overridden to build the bike and rider and fill the model fields; returns null here.
	/// </summary>
	public virtual GameObject EntryPlayer(Transform parent)
	{
		return null;
	}
	
	/// <summary>
	/// Refreshes the speed meter every frame. On a level change the pooled sword effect for level
	/// 1..3 is swapped under the sword root at 1/8 scale. The attack-up popup plays only when the
	/// level rose.
	/// </summary>
	void UpdateSwordSignal()
	{
		int lv = m_CC.GetSpeedLevel();
		bool gmflg = m_LastSwordLevel < lv;
		m_MakeMap.raceView.updateSpeedMeter(lv, m_CC.GetSpeedMiddleRate(), gmflg);
		if (m_LastSwordLevel != lv) {
			if (m_SwordSignal != null) {
				mbChasePool.instance.ReleaseGameObject(m_SwordSignal);
				m_SwordSignal = null;
			}
			if (lv > 0) {
				if (gmflg) {
					m_MakeMap.raceView.launchAttackUp(m_MakeMap.GetPlayer());
				}
				if (m_Sword_Org != null && m_Sword_Org[lv - 1] != null) {
					m_SwordSignal = mbChasePool.instance.GetGameObject(m_Sword_Org[lv - 1], Vector3.zero, Quaternion.identity);
					m_SwordSignal.transform.parent = m_SwordRoot.transform;
					m_SwordSignal.transform.localPosition = Vector3.zero;
					m_SwordSignal.transform.localRotation = Quaternion.identity;
					m_SwordSignal.transform.localScale = Vector3.one * 0.125f;
				}
			}
			m_LastSwordLevel = lv;
		}
	}

	/// <summary>
	/// A boost plays its sound, attaches the level's streak loop to the stand camera and eases FOV
	/// and distance to the table values over 0.5 s, then back over 3 s. A good slide aborts it. An
	/// aborted boost still holds the flag until 1.5 s in total: stopped 0.3 s in, it waits another
	/// 1.2 s.
	/// </summary>
	IEnumerator IEAirSpeedAction()
	{
		m_AirSpeedAction = true;
		
		cChaseSe.PlayAtObj(GetPlayer(), m_MakeMap.GetAC(cMakeMap.eACID.SE_BIKE_BOOST), false, false);
		
		if (m_AirSpeedLoop != null) {
			mbChasePool.instance.ReleaseGameObject(m_AirSpeedLoop);
		}
		
		m_AirSpeedLoop = mbChasePool.instance.GetGameObject(m_AirSpeed_Org[1][m_SpeedLevel - 1], Vector3.zero, Quaternion.identity);
		m_AirSpeedLoop.transform.parent = cChaseCamera.StandCamera.transform.parent;
		m_AirSpeedLoop.transform.localPosition = Vector3.zero;
		m_AirSpeedLoop.transform.localRotation = Quaternion.identity;
		m_AirSpeedLoop.transform.localScale = Vector3.one;
		
		float fov1 = m_CC.CameraFovOld;
		float fov2 = m_AirSpeedTable[1][m_SpeedLevel - 1];
		float dist1 = m_CC.CameraDistanceOld;
		float dist2 = m_AirSpeedTable[0][m_SpeedLevel - 1];
		
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		
		float time1 = 0.50f;
		while (time1 > 0.0f) {
			if (m_GoodSliding) {
				break;
			}
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((0.50f - time1)/0.50f);
			float fov = ease(fov1, fov2-fov1, rate, 1.0f);
			m_CC.CameraFovOld = fov;
			float dist = ease(dist1, dist2-dist1, rate, 1.0f);
			m_CC.CameraDistanceOld = dist;
			m_CC.UpdateCameraY();
			yield return 0;
		}
		
		float time2 = 3.0f;
		fov1 = m_CC.CameraFovOld;
		fov2 = m_CC.CameraFov;
		dist1 = m_CC.CameraDistanceOld;
		dist2 = m_CC.CameraDistance;
		while (time2 > 0.0f) {
			if (m_GoodSliding) {
				break;
			}
			time2 -= Time.deltaTime;
			float rate = Mathf.Clamp01((3.0f - time2)/3.0f);
			float fov = ease(fov1, fov2-fov1, rate, 1.0f);
			m_CC.CameraFovOld = fov;
			float dist = ease(dist1, dist2-dist1, rate, 1.0f);
			m_CC.CameraDistanceOld = dist;
			m_CC.UpdateCameraY();
			yield return 0;
		}
		
		if (time1 > 0.0f || time2 > 0.0f) {
			float t = 0.50f - time1 + (3.0f - time2);
			if (t < SPEED_MAX_TIME0) {
				yield return new WaitForSeconds(SPEED_MAX_TIME0 - t);
			}
		}
		
		m_AirSpeedAction = false;
	}
	
	/// <summary>
	/// When Damaged changes, the levels are resynced and no boost is played, so a level change
	/// during damage does not trigger one. A boost starts on any change to a nonzero level, up or
	/// down, unless a boost or hit zoom is running.
	/// </summary>
	void UpdateSpeedSignal()
	{
		if (m_Damaged != m_LastDamaged) {
			if (!m_Damaged) {
				m_LastSpeedLevel = m_SpeedLevel = m_CC.GetSpeedLevel();
			}
			m_LastDamaged = m_Damaged;
			return ;
		}
		
		int lv = m_CC.GetSpeedLevel();
		if (m_LastSpeedLevel != lv && !m_AirSpeedAction && !m_DamagedCameraAction) {
			m_SpeedLevel = lv;
			if (lv > 0 && m_AirSpeed_Org != null) {
				StartCoroutine(IEAirSpeedAction());
			}
			m_LastSpeedLevel = lv;
		}
	}

	/// <summary>
	/// Advances barrier, slip, blink, invincibility and no-op timers, then the engine pitch, tire
	/// spin, sword and speed signals, the barricade aura and the boss barrier counts.
	/// </summary>
	public virtual void UpdatePlayer(float speed)
	{
		if (m_BarrierWaitCount > 0.0f) {
			m_MakeMap.ReduceTime(ref m_BarrierWaitCount, 1.0f);
		}
		
		if (m_SlipWaitCount > 0.0f) {
			m_MakeMap.ReduceTime(ref m_SlipWaitCount, 1.0f);
			if (m_SlipWaitCount == 0.0f) {
				StopSe_BikeSlip();
			}
		}
		
		if (m_DamageWaitCount > 0.0f) {
			const float FLASH_TIMES = 60.475f;
			
			// The sine of the remaining blink time turns the bike on and off. The period 2π/60.475
			// ≈ 0.104 s gives about ten flashes a second.
			float code = Mathf.Sin(m_DamageWaitCount * FLASH_TIMES);
			bool view = (code >= 0.0f);
			SetBikeVisible(view);
			
			m_MakeMap.ReduceTime(ref m_DamageWaitCount, 1.0f);
			if (m_DamageWaitCount == 0.0f) {
				m_NoDamaged = false;
			}
		} else {
			if (!m_BikeVisible) {
				SetBikeVisible(true);
			}
		}
		
		if (m_InvincibleCount > 0.0f) {
			m_MakeMap.ReduceTime(ref m_InvincibleCount, 1.0f);
		}
		
		if (m_MakeMap.ReduceTime(ref m_NoOpWaitCount, 1.0f)) {
			m_input.enable = true;
			m_NoDamaged = false;
		}
		
		if (m_BikeSePlayer != null) {
			if (m_MakeMap.IsRaceStatClosing()) {
				if (!m_SeEnd) {
					m_BikeSePlayer.Stop();
					m_SeEnd = true;
				}
			}
			else if (m_BikeSeCount < BIKE_SE_COUNT_MAX) {
				m_BikeSeCount += Time.deltaTime;
				// At 2.5 s the pitch is 1 + 2.5·0.3/5 = 1.15.
				m_BikeSePlayer.audio.pitch = BIKE_SE_PITCH_MIN + m_BikeSeCount * BIKE_SE_PITCH_ADD / BIKE_SE_COUNT_MAX;
			}
		}
		
		if (m_BikeFrontTire != null) {
			m_BikeFrontTire.transform.localRotation = Quaternion.Euler(m_TireAngle, 0.0f, 0.0f);
		}
		if (m_BikeRearTire != null) {
			m_BikeRearTire.transform.localRotation = Quaternion.Euler(m_TireAngle, 0.0f, 0.0f);
		}
		
		// A speed of 0.3 adds 57.3·0.3·0.2/0.6 ≈ 5.7° per call. Only one 360° wrap is taken per
		// call.
		m_TireAngle += RADIAN2DEGREE * speed * 0.2f / TireRadius;
		if (m_TireAngle >= 360.0f) {
			m_TireAngle -= 360.0f;
		}
		
		UpdateSwordSignal();
		UpdateSpeedSignal();
		
		// The aura is created once while the skill is held and re-created if destroyed.
		if (m_BarricadeBreakSkill) {
			if (m_BarricadeBreakObj == null) {
				m_BarricadeBreakObj = Instantiate(m_BarricadeBreak_00_Org, m_BarricadeBreakAttach.transform.position, m_BarricadeBreakAttach.transform.rotation) as GameObject;
				m_BarricadeBreakObj.transform.parent = m_BarricadeBreakAttach.transform;
			}
		}
		
		if (m_BossBarrierCount > 0.0f) {
			m_BossBarrierCount -= Time.deltaTime;
		}
		if (m_BossMBarrierCount > 0.0f) {
			m_BossMBarrierCount -= Time.deltaTime;
		}
	}

	public bool IsBarricadeBreak() { return m_SturdyWait > 0.0f; }
	public bool HaveBarricadeBreak() { return m_BarricadeBreakSkill; }
	public bool HaveWallAttack() { return m_WallAttackSkill; }
	public bool HaveSuperWallAttack() { return m_SuperWallAttackSkill; }
	
	public bool HaveHeatUp() { return (m_HeatUpRate != 1.0f); }
	public bool HaveChargeBoost() { return (m_ChargeBoostRate != 1.0f); }
	public float HeatUpRate() { return m_HeatUpRate; }
	public float ChargeBoostRate() { return m_ChargeBoostRate; }

	/// <summary>
	/// Jumps the wall-attack time to the enemy's limit, so the next UpdateWallAttackSkill runs the
	/// counter and push-back, unless the enemy is unconscious.
	/// </summary>
	public void EndWallAttack()
	{
		if (!m_WallAttackSkill) {
			return;
		}
		
		if (m_WallAttacked) {
			m_WallAttackTime = m_WallAttackEnemy.m_WallAttackLimit;
		}
	}

	/// <summary>
	/// Returns true on every frame a wall attack is running, including the frame it ends.
	/// UpdatePlayerAction then skips its own lane target update.
	/// </summary>
	bool UpdateWallAttackSkill(float handle)
	{
		if (ParalyzeCount > 0.0f) {
			return false;
		}
		if (!m_WallAttackSkill || m_NoOpWaitCount > 0.0f) {
			return false;
		}

		cChaseEnemy boss = m_MakeMap.m_WallEnemy;
		float laneSize = m_MakeMap.GetLaneSize();
		float sign = Mathf.Sign(handle);
		
		if (m_WallAttacked) {
			bool ok = false;

			bool fOk = false;
			bool sideOk = false;

			// The wall enemy counts as a boss if it is among ChaseBosses. Its death is then read
			// from the battle HP, not from CurrentHP.
			int isBoss = -1;
			for (int l = m_MakeMap.ChaseBosses.Length, i = 0; i < l; i++) {
				cChaseEnemy enemy = m_MakeMap.ChaseBosses[i];
				if (enemy == null) {
					continue;
				}
				if (m_WallAttackEnemy == enemy) {
					isBoss = 0;
					break;
				}
			}
			
			if (isBoss == 0) {
				if (cBattleParam.instance.enemy.hp <= 0L) {
					ok = true;
				}
			} else {
				if (m_WallAttackEnemy.CurrentHP <= 0L || m_WallAttackEnemy.Disappear) {
					ok = true;
				}
			}
			
			// When time reaches the limit, the player is thrown 2 lanes back from the wall, the
			// counter-attack sign is set and input is locked for 1 s. The back-hit effect appears
			// only for a positive limit.
			if (m_WallAttackTime >= m_WallAttackEnemy.m_WallAttackLimit && !m_WallAttackEnemy.m_Unconscious) {
				if (m_TappedEnemy != null) {
					m_TappedEnemy.Targeted = false;
					m_TappedEnemy = null;
					m_TappedFloor = false;
				}
				m_WallCounterAttack = sign;
				m_LaneAdd = -sign * WALL_ATTACK_SEPARATE;
				m_NoOpWaitCount = WALL_ATTACK_WAIT_TIME;
				m_input.enable = false;
				if (m_WallAttackEnemy.m_WallAttackLimit > 0.0f) {
					m_WallAttackEnemy.AddWallAttackEffect(m_BackBodyHit_Org, false, false);
				}
				ok = true;
			}
			
			if (handle == 0.0f) {
				ok = true;
			}
			
			if (m_SlideCountWait1 > 0.0f || m_JumpCountWait1 > 0.0f || ForceSlide) {	// スライディング入力時
				fOk = true;
			}
			
			// 壁側へ押し続けていなければ終了
			if (!(LaneNow < -1.0f && handle < 0.0f) && !(LaneNow > 1.0f && handle > 0.0f)) {
				sideOk = true;
			}
			
			// Ending clears both sides' flags, removes the attack info, recentres the swing
			// object, drops the super effect and snaps the 2D proxy to the current lane and Z.
			if (ok || fOk || sideOk) {
				m_WallAttackEnemy.m_WallAttacked = false;
				m_WallAttackEnemy.m_WallAttackHit = false;
				m_WallAttackEnemy = null;
				m_WallAttacked = false;
				
				cChaseAttackInfo cai = GetPlayer().GetComponent<cChaseAttackInfo>();
				Destroy(cai);
				
				if (m_SwingObj != null) {
					m_SwingObj.transform.localPosition = Vector3.zero;
				}

				if (m_SuperWallAttackObj != null) {
					Destroy(m_SuperWallAttackObj);
					m_SuperWallAttackObj = null;
				}
				
				m_PlayerCollision2D.transform.position = new Vector3(m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(), m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY());
				return true;
			} else {				// ウォールアタック続行中
				// For 0.4 s the lane slides from X1 to X2, and the enemy is marked hit once that
				// time passes. After that the swing object jitters.
				float dx = m_WallAttackX2;
				if (m_WallAttackTime < WALL_ATTACK_TIME2) {
					m_WallAttackTime += Time.deltaTime;
					if (m_WallAttackTime > WALL_ATTACK_TIME2) {
						m_WallAttackEnemy.m_WallAttackHit = true;
					}
					
					float tRate = m_WallAttackTime/WALL_ATTACK_TIME2;
					dx = Mathf.Lerp(m_WallAttackX1, m_WallAttackX2, tRate);
				}
				else {
					if (m_SwingObj != null) {
						float t = Mathf.Repeat(m_WallAttackTime * WALL_ATTACK_SWING_SPEED, 1.0f);
						float p = Mathf.PerlinNoise(t, WALL_ATTACK_SWING_Y) * WALL_ATTACK_SWING_X * 2.0f - WALL_ATTACK_SWING_X;
						float q = Mathf.PerlinNoise(WALL_ATTACK_SWING_Y, t) * WALL_ATTACK_SWING_Y * 2.0f - WALL_ATTACK_SWING_Y;
						m_SwingObj.transform.localPosition = new Vector3(p, q, 0);
					}
					m_WallAttackTime += Time.deltaTime;
				}
				
				dx *= laneSize;
				PushBike = 0.0f;
				LaneTarget = dx;
				m_PlayerCollision2D.transform.position = new Vector3(m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(), m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY());
				return true;
			}
		}

		// A start needs handle input, an existing wall enemy, no slide, jump, post-jump cooldown
		// or forced slide, and the bike beyond ±2.4 pushing outward. That enemy must also be the
		// tapped one.
		if (handle == 0.0f || boss == null || m_SlideCountWait1 > 0.0f || m_JumpCountWait1 > 0.0f || m_AfterJumpCount > 0.0f || ForceSlide) {
			return false;
		}
		if (!(LaneNow < (-WALL_ATTACK_LANE) && handle < 0.0f) && !(LaneNow > WALL_ATTACK_LANE && handle > 0.0f)) {
			return false;
		}
		
		if (m_TappedEnemy != boss) {
			return false;
		}
		
		if (m_SuperWallAttackSkill) {
			if (m_SuperWallAttackObj == null) {
				float ppx = m_MakeMap.GetPlayerX();
				m_SuperWallAttackObj = Instantiate(ppx > 0 ? m_SuperWallAttack_00_Org : m_SuperWallAttack_01_Org, m_Bike.transform.position, m_Bike.transform.rotation) as GameObject;
				m_SuperWallAttackObj.transform.parent = m_Bike.transform;
			}
		}

		m_WallAttacked = true;
		m_WallAttackSide = sign;
		m_WallAttackEnemy = boss;
		m_WallAttackTime = 0;
		m_WallAttackX1 = m_MakeMap.GetPlayerX();
		// The end X stops short by both radii. With gap 0.4 and a left push, X2 = -(2.5769231-0.4)
		// ≈ -2.18.
		float gap = m_WallAttackRadius + boss.m_WallAttackRadius;
		float rng = 2.5769231f - gap;
		m_WallAttackX2 = sign * rng;
		boss.m_WallAttacked = true;
		
		Vector3 bpos = boss.Collision2D.transform.position;
		float bx = bpos.x / laneSize;
		float fx = bx - (gap * sign);
		// The enemy's hit time is the fraction of the approach where the contact point lies. With
		// X1 -2.5, X2 -2.18 and contact at -2.34 it is half, so 0.2 s.
		float tw = Mathf.Clamp01((fx - m_WallAttackX1) / (m_WallAttackX2 - m_WallAttackX1));
		boss.WALL_ATTACK_TIME = WALL_ATTACK_TIME2 * tw;
		
		// Marks the bike as a WALL_ATTACK source for the duration. The ending branch destroys this
		// component.
		cChaseAttackInfo cad = GetPlayer().AddComponent<cChaseAttackInfo>();
		cad.m_Kind = cChaseStageParam.eStageParamKind.WALL_ATTACK;
		cad.m_MateriaAction = eMateriaAction.NONE;
		cad.m_Element = default(Element);
		cad.m_Attack = 0L;
		cad.m_NoHit = false;
		
		m_MakeMap.PlayVoice(cMakeMap.eVoicePlayer.VO_ATTACK_WALL);
		
		m_LaneAdd = 0.0f;
		m_PlayerBehaviour.m_AttackCount = 0;
		
		// A floor tap turns into a tap on the wall enemy, so the attack keeps its target.
		if (m_TappedFloor) {
			m_TappedFloor = false;
			m_TappedEnemy = boss;
			boss.Targeted = true;
		}
		
		return true;
	}

	/// <summary>
	/// Each of these returns a prefab to instantiate. Callers instantiate the result at once, so a
	/// subclass must override the ones its actions use.
	/// </summary>
	public virtual GameObject Get_Bike()
	{
		return null;
	}

	public virtual GameObject GetEff_AfterFire_Jump_Demo()
	{
		return null;
	}

	public virtual GameObject GetEff_Slide_00()
	{
		return null;
	}
	
	public virtual GameObject GetEff_Slide_01()
	{
		return null;
	}
	
	public GameObject GetEff_SlideSpin()
	{
		return m_Eff_SlideSpin_Demo_00_Org;
	}

	public virtual GameObject GetEff_WheelSmoke_Move()
	{
		return null;
	}

	public virtual GameObject GetEff_WallHit_00()
	{
		return null;
	}

	public virtual GameObject GetEff_Jump_out_Demo_00()
	{
		return null;
	}

	public virtual GameObject GetEff_FrontLight_00()
	{
		return null;
	}
	
	public virtual GameObject GetEff_TailLight_00()
	{
		return null;
	}
	
	public virtual GameObject GetEff_WallSlideHit_L_00()
	{
		return null;
	}
	
	public virtual GameObject GetEff_WallSlideHit_R_00()
	{
		return null;
	}

	public virtual GameObject GetEff_Wheelmark_00()
	{
		return null;
	}

	public GameObject GetEff_AirSword_Attack_Demo_00()
	{
		return m_Eff_AirSword_Attack_Demo_00_Org;
	}
	
	/// <summary>
	/// side 0 is left and 1 is right, count 0..3. Returns null after baseUnload.
	/// </summary>
	public GameObject GetEff_Sword_Line(int side, int count)
	{
		if (m_SwordLine_Org != null) {
			return m_SwordLine_Org[side][count];
		}
		return null;
	}

	/// <summary>
	/// In boss missions, turning while overlapping the boss (radii + 0.2 on each axis) toward its
	/// side slows lateral attack moves to 0.3. If the boss already sits within its radius + 0.2 of
	/// the ±7.5 edge it stops them entirely.
	/// </summary>
	float CheckAgainstBoss(float handle)
	{
		if (cMakeMap.m_MissionGoal != eMissionGoal.BOSS) {
			return 1.0f;
		}
		
		if (handle > -0.1f && handle < 0.1f) {
			return 1.0f;
		}
		
		cChaseEnemy boss = m_MakeMap.GetBoss();
		if (boss == null) {
			return 1.0f;
		}
		
		Vector3 me = m_PlayerCollision2D.transform.position;
		Vector3 bs = boss.Collision2D.transform.position;
		float minx = m_PlayerMove2D.m_XRadius + boss.Move2D.m_XRadius + 0.2f;
		float miny = m_PlayerMove2D.m_YRadius + boss.Move2D.m_YRadius + 0.2f;
		
		if (Mathf.Abs(me.x - bs.x) < minx && Mathf.Abs(me.y - bs.y) < miny) {
			if (me.x < bs.x && handle > 0.0f) {		// 右に逸れる
				if (bs.x + boss.Move2D.m_XRadius + 0.2f > 7.5f) {
					return 0.0f;
				}
				return 0.3f;
			}
			if (bs.x < me.x && handle < 0.0f) {		// 左に逸れる
				if (bs.x - boss.Move2D.m_XRadius - 0.2f < -7.5f) {
					return 0.0f;
				}
				return 0.3f;
			}
		}
		
		return 1.0f;
	}

	/// <summary>
	/// HeatUp and ChargeBoost become 1.2 rates; HaveHeatUp and HaveChargeBoost are true only when a
	/// rate differs from 1.
	/// </summary>
	public void setSkill(eBikeSkillFlag flag)
	{
		bool ok;
		
		ok = cGM.hasFlag(flag, eBikeSkillFlag.SuperWallAttack);
		m_SuperWallAttackSkill = ok;
		
		ok = cGM.hasFlag(flag, eBikeSkillFlag.BarricadeBreak);
		m_BarricadeBreakSkill = ok;

		ok = cGM.hasFlag(flag, eBikeSkillFlag.HeatUp);
		m_HeatUpRate = ok ? 1.2f : 1.0f;
		
		ok = cGM.hasFlag(flag, eBikeSkillFlag.ChargeBoost);
		m_ChargeBoostRate = ok ? 1.2f : 1.0f;
	}

	/// <summary>
	/// value 500 gives 500·1.5/1000 = 0.75, clamped to 0.2..2.
	/// </summary>
	public void setHandling(int value)
	{
		float n = (float)value* SPEED_MAX_TIME0/ 1000;
		X_SPEED_RATE = Mathf.Clamp(n, 0.2f, 1.0f+1.0f);
	}

	/// <summary>
	/// Writes the camera's static gear limit, shared by every user. value 600 gives 30, and values
	/// of 1140 or more clamp to 3.
	/// </summary>
	public void setAccel(int value)
	{
		float n = (1200 - value) / 20.0f;
		cChaseCamera.GEAR_TIME_LIMIT = Mathf.Clamp(n, 3.0f, 60f);
	}
}
