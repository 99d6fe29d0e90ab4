/*
 * Drives a chase-stage boss through six timed attacks (A to F), a death retreat and a restart, by
 * overriding the base behaviour's per-action coroutines. Each attack reads stage parameters, uses
 * built-in defaults when the first of them is zero or less, and clamps them into the public
 * fields. It then loops per frame, pinning the boss relative to the player, while a CheckAtk
 * helper fires each effect once as an accumulated clock crosses its threshold. Update turns
 * m_ControlObject toward the player, weighted by m_AimRate and stored in m_LastYdeg. Attacks drop
 * that weight to 0, and ActionAimRecover or ActionAimOn ramp it back.
 */
using System.Collections;
using UnityEngine;
using Rebirth1.Chase;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Common;

/// <summary>
/// Hit effects in attacks A, B, C and F record how close the player came and report it through
/// incNiceDodgeCount. The first argument is false when the closest gap exceeds that attack's COOL
/// distance and true when it is smaller. No report is made once a hit zeroed the gap, or, in F,
/// when the drain caught the player.
/// </summary>
public class cBoss047Behaviour : cBossBehaviour
{
	/// <summary>
	/// Folder prefix joined with file names in preload to load this boss's effect prefabs.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss012_Type002/";

	/// <summary>
	/// Fixed distance ahead of the player offset that attack E moves to and then holds every frame;
	/// attack A uses its own public ATK_A_POS_Z instead.
	/// </summary>
	private const float ATK_E_POS_Z = 70f;
	/// <summary>
	/// Starting value for the minimum-distance trackers, so the first measured gap always replaces
	/// it.
	/// </summary>
	private const float LARGE_NUM = 10000f;
	/// <summary>
	/// Prefab name under Chase/Boss/SE; preload loads it and Start instantiates it and links it to
	/// the audio clip component on m_SeBody.
	/// </summary>
	public string SE_NAME = "bo_012002";

	/// <summary>
	/// Animator parameter names. Attack001, 002_bool, 003, 004 and 006_bool are driven with
	/// SetBool, 005 and 006_triger with SetTrigger, and Attack002_trigger is set through
	/// SetBool(true) when the laser stops.
	/// </summary>
	public string STATE_ATTACK001 = "Attack001";
	public string STATE_ATTACK002B = "Attack002_bool";
	public string STATE_ATTACK002T = "Attack002_trigger";
	public string STATE_ATTACK003 = "Attack003";
	public string STATE_ATTACK004 = "Attack004";
	public string STATE_ATTACK005 = "Attack005";
	public string STATE_ATTACK006B = "Attack006_bool";
	public string STATE_ATTACK006T = "Attack006_triger";

	/// <summary>
	/// Sound names handed to PlayAudio; SE_DRAIN_LOOP is also passed to StopAudio once the drain in
	/// attack F completes.
	/// </summary>
	public string SE_ATK_SIGN = "se_chase_gryphon_atk_sign";
	public string SE_SWOOP = "se_chase_gryphon_swoop";
	public string SE_CLAW = "se_chase_gryphon_claw";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_MAGIC_CAST = "se_magic_cast";
	public string SE_MAGIC_CIRCLE = "se_magic_circle";
	public string SE_DRAIN_LOOP = "se_chase_simorgh_drain_loop";
	public string SE_BULLET = "se_chase_simorgh_bullet";
	public string SE_RECOVER = "se_chase_simorgh_recover";
	public string SE_MISS = "se_chase_simorgh_miss";

	/// <summary>
	/// STATE_DEATH is set when HP reaches 0, STATE_RESTART is copied into TR_RESTART_ENEMY in
	/// Start, and STATE_DAMAGE is set on a non-lethal hit while IsActionMove is true.
	/// </summary>
	public string STATE_DEATH = "death";
	public string STATE_RESTART = "chase_restart_enemy";
	public string STATE_DAMAGE = "damage";

	public float WALL_ATTACK_LIMIT;
	public float WALL_ATTACK_RADIUS = 1f;

	/// <summary>
	/// Passed to ActionWaitZ as the first step of every attack coroutine.
	/// </summary>
	public float ACTION_WAIT = 0.5f;

	/// <summary>
	/// Attack A times below are measured on the clock that CheckAtkA advances, starting from 0 when
	/// the Attack001 pose begins.
	/// </summary>
	public float ATK_A_KEY_WAIT = 0.4f;
	public float ATK_A_WAIT1 = 2f;
	public float ATK_A_WAIT2 = 2f;
	public float ATK_A_WAIT3 = 1f;
	public float ATK_A_AIM_TIME = 0.5f;
	public float ATK_A_WIND_WAIT = 0.5f;	//  衝撃波エフェクトを出現させるまでの時間
	public float ATK_A_EF_WAIT = 1f;
	public float ATK_A_EF_WAIT2 = 0.2f;
	public float ATK_A_EF_TIME = 0.5f;
	public float ATK_A_EF_FADE = 0.5f;
	public float ATK_A_EF_PLAY_SPEED = 0.2f;
	public float ATK_A_EF_SPEED = 1f;
	/// <summary>
	/// Upper limit on the local z of each moving "bomb" child in ActionEffectAtkA2.
	/// </summary>
	public float ATK_A_EF_MAX = 20f;
	/// <summary>
	/// ATK_A_POS_SPD and ATK_A_POS_Z are handed to ActionMoveZ0 before the attack; ATK_A_POS_Z is
	/// also the distance ahead of the player offset that is re-applied every frame while the attack
	/// runs.
	/// </summary>
	public float ATK_A_POS_SPD = 0.5f;
	public float ATK_A_POS_Z = 70f;
	public float ATK_A_POS_Z2 = 15f;
	/// <summary>
	/// Clock time at which attack A shows the MOVE action guide.
	/// </summary>
	public float ATK_A_TUTORIAL = 1f;
	public float ATK_A_FEATHER_SPEED = 1f;	// 風切エフェクトのスピード
	public float ATK_A_FEATHER_ANGLE = 30f;	// 風切エフェクトの角度
	/// <summary>
	/// Dodge threshold for attack A: a closest gap above this reports a plain dodge, and a gap
	/// between 0 and this reports a near dodge.
	/// </summary>
	public float ATK_A_COOL = 2f;
	/// <summary>
	/// START_WAIT pairs in every attack group are passed to WaitForRun right after ActionWaitZ.
	/// </summary>
	public float ATK_A_START_WAIT1 = 3f;
	public float ATK_A_START_WAIT2 = 2f;

	/// <summary>
	/// ActionTypeAtkB rewrites EF_END, EF1_END, EF2_WAIT, EF2_END, EF2_WAIT2, ROT_DEGREE, WAIT1 and
	/// the private TUTORIAL1 from stage parameters each time it starts, so the inspector values of
	/// those fields only act until the first attack B.
	/// </summary>
	public float ATK_B_KEY_WAIT = 0.4f;     // チュートリアルメッセージEx001の表示まで待ち時間
	public float ATK_B_WAIT1 = 6f;          // ボスが技B用の位置座標へ移動してから、技Bを整えるまでの待ち時間
	public float ATK_B_WAIT2 = 2f;          // 技Bの状態を整えてから、技Bを使用するまでの待ち時間
	public float ATK_B_WAIT3 = 0.5f;
	public float ATK_B_EF_WAIT = 1f;                    // 技Bを使用してから、技B用の目印を置くまでの待ち時間
	public float ATK_B_EF_END = 4.4f;		// Eff_Boss012_Type002_SearchLight_00が終了するまでの時間
	public float ATK_B_EF1_WAIT = 1f;                   // 技Bを使用してから、技B用の目印を置くまでの待ち時間
	public float ATK_B_EF1_END = 4.4f;		// Eff_Boss012_Type002_SearchLight_01が終了するまでの時間
	public float ATK_B_EF2_WAIT0 = 0.1f;
	public float ATK_B_EF2_WAIT = 2.5f;         // 光線攻撃を放ちはじめるまでの時間（光線が放たれ始めると待たずに次の処理に進む）
	public float ATK_B_EF2_WAIT2 = 1f;		// 光線攻撃が発生してから回転を開始するまでの時間
	public float ATK_B_EF2_END = 4.4f;      // 光線攻撃の努力が終了するまでの時間（Eff_Boss012_Type002_LaserGun_scale.prefabのm_laserLifeの値）
	public float ATK_B_EF2_FADE = 0.2f;
	public float ATK_B_POS_SPD = 0.5f;
	public float ATK_B_POS_Z = 60f;
	public float ATK_B_ROT_DEGREE = 60f;
	public float ATK_B_COOL = 2f;
	/// <summary>
	/// Clock time of attack B's MOVE guide, recomputed as EF_WAIT + EF_END + ATK_B_TUTORIAL; with
	/// defaults that is 1 + 5 + 3 = 9.
	/// </summary>
	private float ATK_B_TUTORIAL1 = 3f;
	public float ATK_B_TUTORIAL = 3f;
	public float ATK_B_START_WAIT1 = 3f;
	public float ATK_B_START_WAIT2 = 2f;

	/// <summary>
	/// Attack C clock thresholds. ATK_C_WAIT3, ATK_C_SPEED, ATK_C_WAIT5 and the private
	/// ATK_C_TUTORIAL2 are overwritten from stage parameters on every attack C.
	/// </summary>
	public float ATK_C_KEY_WAIT = 0.4f;

	public float ATK_C_WAIT1 = 0.9f;		// 技Cを使用してから、しびれエフェクトを生成するまでの待ち時間
	public float ATK_C_WAIT2 = 0.9f;        // しびれエフェクトを生成してから、目印が表示されるまでの待ち時間
	public float ATK_C_WAIT3 = 0.9f;        // 目印が表示されてから、目印を消し、攻撃用のエフェクトを生成するまでの待ち時間
	public float ATK_C_WAIT4 = 0.9f;        // 攻撃用のエフェクトを生成してから、墜落を開始するまでの待ち時間
	public float ATK_C_WAIT5 = 0.9f;
	public float ATK_C_WAIT6 = -0.3f;		//	ボスが正しい移動位置に戻ってから、エイムを戻し始めるまでの待ち時間。
	public float ATK_C_WAIT7 = 0.3f;		//	Aimを戻すのに掛かる時間

	/// <summary>
	/// Divides ATK_C_WAIT4 to give the dive duration, so 0.5 doubles it.
	/// </summary>
	public float ATK_C_SPEED = 1f;

	public float ATK_C_WIND_WAIT = 0.5f;	// 風エフェクトを生成するまでの時間

	public float ATK_C_POS_Z1 = 30f;

	/// <summary>
	/// Height the boss climbs to during the ATK_C_WAIT2 phase before diving to height 0.
	/// </summary>
	public float ATK_C_POS_Y2 = 20f;
	public float ATK_C_POS_Z2 = 60f;

	/// <summary>
	/// ATK_C_MARK_Y and ATK_C_MARK_SCALE are the height and scale of the target mark placed at the
	/// player; ATK_C_MARK_WAIT is the clock time at which it is placed.
	/// </summary>
	public float ATK_C_MARK_Y = 0.1f;
	public float ATK_C_MARK_WAIT = 1f;

	/// <summary>
	/// Remaining dive time at which the slash effect is spawned.
	/// </summary>
	public float ATK_C_EF_ZAN = 0.5f;
	public float ATK_C_MARK_SCALE = 1f;

	/// <summary>
	/// Offset added to the end of the dive to get the MOVE guide time; negative values show the
	/// guide before the dive ends.
	/// </summary>
	public float ATK_C_TUTORIAL = -0.5f;
	private float ATK_C_TUTORIAL2 = 0.5f;

	/// <summary>
	/// Extra lifetime added to the mark's first phase beyond the end of the dive (0 by default).
	/// </summary>
	public float ATK_C_LIFE_TIME1;
	public float ATK_C_LIFE_TIME2 = 1f;
	public float ATK_C_LIFE_TIME3 = 0.166666f;

	public float ATK_C_SLASH_LIFE = 0.3f;

	public float ATK_C_COOL = 3f;

	/// <summary>
	/// Ease curves: EASE1 for the climb, EASE2 for the dive, and EASE3 for the hold after it.
	/// </summary>
	public cChaseInterpolate.EaseType ATK_C_EASE1 = cChaseInterpolate.EaseType.EaseInQuad;
	public cChaseInterpolate.EaseType ATK_C_EASE2 = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_C_EASE3 = cChaseInterpolate.EaseType.EaseInOutQuad;
	public float ATK_C_START_WAIT1 = 3f;
	public float ATK_C_START_WAIT2 = 2f;

	/// <summary>
	/// Attack D distances: ATK_D_POS_Z1 goes to ActionMoveZ, while Z2, Z3 and Z4 are offsets from
	/// the player's Z for the slide-in, the rush past the player and the return.
	/// </summary>
	public float ATK_D_KEY_WAIT = 0.4f;

	public float ATK_D_WAIT0 = 0.5f;		//	ボスがエイムを元に戻すまでの時間。
	public float ATK_D_WAIT1 = 1.5f;		//	技Dを開始してから、ボスがスライドへ移動し終えるまでの時間。
	public float ATK_D_WAIT2 = 2f;			//	突進攻撃を開始して、ボスがプレーヤーの前に出るまでの時間。
	public float ATK_D_WAIT3 = 2f;			//	ボスがプレーヤーの前に出てから、突進攻撃を終了するまでの時間。
	public float ATK_D_WAIT4 = 1.5f;		//	ボスが正しい移動位置へ戻り終えるまでの時間。
	public float ATK_D_WAIT5 = 0.5f;		//	ボスが正しい移動位置に戻ってから、エイムを戻し始めるまでの待ち時間。

	public float ATK_D_POS_SPD1 = 0.3f;		//	ボスがスライドへ移動するスピード。

	public float ATK_D_POS_Z1 = 10f;
	public float ATK_D_POS_Z2 = 90f;
	public float ATK_D_POS_Z3 = -50f;
	public float ATK_D_POS_Z4 = 30f;

	public float ATK_D_EF_TIME = 0.01f;     // 突進準備エフェクトを実行するタイミング。（0f以下の場合は、技を開始してから、最初のフレームで実行）
	public float ATK_D_EF_END = 3.94f;      // 突進準備エフェクトが終了するまでの時間。
	public float ATK_D_EF_SCALE = 1f;

	public float ATK_D_SE_TIME = 1f;		//	唸り声の効果音を再生し、開始するまでの時間（下記の値を1以下にすると、効果音が重なるため、1以上にしてくだっさい）。

	public float ATK_D_RUSH_SPEED = 2f;     // 技Dが使われて突進攻撃中にボスが進む速度。

	public float ATK_D_TUTORIAL = 2f;
	public float ATK_D_WIND_WAIT1 = 0.1f;	// 突進準備エフェクトの場所に風エフェクトを生成するまでの時間
	public float ATK_D_WIND_WAIT2 = 0.4f;	// 突進準備を中止して、風エフェクトの場所に風エフェクトを再生成するまでの時間
	public float ATK_D_START_WAIT1 = 3f;
	public float ATK_D_START_WAIT2 = 2f;

	/// <summary>
	/// Attack E runs on its own clock only for the wind effect and the JUMP guide; the bullet is
	/// spawned after ATK_E_WAIT1 seconds of real time.
	/// </summary>
	public float ATK_E_WAIT1 = 1f;          // 技Eが使われて、実際に攻撃を開始するまでの待ち時間。
	public float ATK_E_WAIT2 = 1.5f;        // 実際に攻撃を開始してから、ボスがAim戻しを開始するまでの待ち時間。

	public float ATK_E_WIND_WAIT = 0.01f;
	public float ATK_E_EF_SPEED0 = 0.5f;    // 技E側から見た雷玉のスピード
	public float ATK_E_EF_SPEED = 5f;       // ボス側から見た雷玉のスピード
	public float ATK_E_EF_POSY = 1f;        // 技Eが放つ雷玉の高さ

	public float ATK_E_TUTORIAL = 0.7f;
	public float ATK_E_START_WAIT1 = 3f;
	public float ATK_E_START_WAIT2 = 2f;

	/// <summary>
	/// Attack F timings; MOVE_TIME, MOVE_SPEED, DRAIN_TIME, DRAIN_SCALE and WAIT3 are overwritten
	/// from stage parameters on each attack F.
	/// </summary>
	public float ATK_F_WAIT1A = 0.1f;       // 技Fが使われて雷雲が表れるまでの待ち時間
	public float ATK_F_WAIT1B = 0.1f;       // 一度生命エネルギーを放出してからピタッと止まるまでの待ち時間
	public float ATK_F_WAIT2 = 0.5f;        // MISS表示を出してから、ボスの状態を攻撃可能な状態に戻し始めるまでの待ち時間
	public float ATK_F_WAIT3 = 3f;          // 攻撃可能な状態に戻るまでの時間。

	public float ATK_F_MARK_POSY = 0.1f;    // 技Fを発動すると発生する、生命エネルギーのエフェクト（目印）の高さ

	public float ATK_F_MISS_Y = 3f;         // MISS表示の高さ
	public string ATK_F_MISS_NAME = "MISS!";

	public float ATK_F_MOVE_SPEED0 = 5f;    // 技Fを使用してからプレーヤーの前に来るまでの移動速度
	public float ATK_F_RADIUS = 2.3f;       // 技Fを使用してからプレーヤーとこれくらいの距離（半径）まで近づく。
	public float ATK_F_MOVE_TIME = 3f;      // m_MoveSpeedを使用してプレーヤーの前に来る時間。
	public float ATK_F_MOVE_SPEED = 2f;     // 技Fを使用してからプレーヤーの前に来るまでの移動速度
	public float ATK_F_DRAIN_TIME = 2f;

	public float ATK_F_DRAIN_SCALE = 2f;

	/// <summary>
	/// Per-turn limit on attack F uses, compared with the static m_DrainNum; Start replaces it with
	/// BOSSVAR_016 clamped to 0..5, so 0 turns attack F into a one-frame no-op.
	/// </summary>
	public int ATK_F_DRAIN_NUM = 1;

	public float ATK_F_DRAIN_T1 = 0.7f;
	public float ATK_F_DRAIN_T2 = 0.65f;
	public float ATK_F_DRAIN_T3 = 0.75f;
	public float ATK_F_DRAIN_Y0 = 0.88f;
	/// <summary>
	/// Passed as TARGET_Y to the rising drain bullet (0 by default).
	/// </summary>
	public float ATK_F_DRAIN_Y1;

	public float ATK_F_SPEED = 1f;
	public float ATK_F_POS_Z1 = 30f;
	public float ATK_F_TUTORIAL = -1f;

	public float ATK_F_AIMON_TIME = 0.5f;
	public float ATK_F_AIMOFF_TIME = 1f;
	public float ATK_F_COOL = 2f;
	public float ATK_F_START_WAIT1 = 3f;
	public float ATK_F_START_WAIT2 = 2f;

	public float AIM_RATE = 1f;

	/// <summary>
	/// Current yaw of m_ControlObject in degrees. It is shared by Update, ActionAimReset,
	/// ActionEffectAtkB2 and CheckAtkC, so each of them continues from wherever the last one left
	/// it.
	/// </summary>
	private float m_LastYdeg = -180;
	/// <summary>
	/// Weight from 0 to 1 on Update's per-frame turn toward the player; 0 freezes the yaw so an
	/// attack can own it.
	/// </summary>
	private float m_AimRate = 1f;
	/// <summary>
	/// Closest gap between the player and any of the three bombs in attack A, shared across all
	/// wings; 0 means a hit was registered.
	/// </summary>
	private float m_DistanceMin = LARGE_NUM;

	/// <summary>
	/// Static prefab originals shared by every instance of this boss, loaded in preload and cleared
	/// in unload.
	/// </summary>
	private static GameObject m_Wing_bombOrg;
	private static GameObject m_Wind_00Org;
	private static GameObject m_Wind_01Org;
	private static GameObject m_Searchlight_00Org;
	private static GameObject m_Searchlight_01Org;
	private static GameObject m_Laser_00Org;
	private static GameObject m_Slash_00Org;
	private GameObject m_Wind_Obj;
	private static GameObject m_NearRushAttack_00Org;

	private static GameObject m_Drain_getOrg;

	private bool m_CancelAttack;
	/// <summary>
	/// Reset to 0 before each drain; its negation is later passed to ExecDamage as the damage
	/// value.
	/// </summary>
	public long m_AbsorpVal;

	/// <summary>
	/// Set once preload has loaded the static prefabs and bullet resources, and cleared by unload
	/// so the next preload loads them again.
	/// </summary>
	private static bool m_Loaded;
	/// <summary>
	/// The boss's control object, fetched in Start only when m_MakeMap exists; its local Y rotation
	/// is the aim direction.
	/// </summary>
	private GameObject m_ControlObject;

	/// <summary>
	/// Z captured at the moment of death; ActionTypeDead keeps moving the boss toward it.
	/// </summary>
	private float m_LastZ;

	// SEオブジェクト.
	static private GameObject m_SeObjOrg;

	/// <summary>
	/// Player position captured when attack C's mark is placed; the dive ends there even if the
	/// player moves on.
	/// </summary>
	private float m_TargetX;
	private float m_TargetZ;
	/// <summary>
	/// Static, so attack F uses persist across instances; Start resets the count only when GetTurn
	/// returns 1 or less.
	/// </summary>
	private static int m_DrainNum;
	private string m_oldName;
	private int m_oldLayer;
	private int atkB_side;
	/// <summary>
	/// Laser instance created in ActionEffectAtkB2; ActionEffectAtkB3 switches its collision types.
	/// </summary>
	private GameObject m_LaserObj;

	/// <summary>
	/// Length of the aim ramp started after a restart.
	/// </summary>
	public float ATK_RS_AIMON_TIME = 3f;

	/// <summary>
	/// Applies a hit in three steps. ExecDamage1st returns the remaining HP and fills v, and v, not
	/// damageValue, is what reaches base.ExecDamage. The HP bar is refreshed before branching. A
	/// lethal hit disables every child collision and records m_LastZ before ExecDead runs.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long v = 0;
		long enemyhp = ExecDamage1st(damageValue, ref v);

		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);

		// A zero or negative value, such as the drain's negated m_AbsorpVal, plays no sound and
		// changes no animation, but it still refreshes the HP bar and reaches base.ExecDamage.
		if (damageValue <= 0) {
		}
		else if (enemyhp == 0)
		{
			// Flag 0 plays the sword hit sound; other flags hit silently.
			if (flag == 0) { PlayAudio(SE_SWORD_HIT); }

			m_Anim.SetBool(STATE_DEATH, true);

			{
				// Clears lock-on and disables colliders on every child collision, so the dying
				// boss can no longer be targeted or hit.
				cChaseCollision[] cs = GetComponentsInChildren<cChaseCollision>();
				foreach (var c in cs)
				{
					c.m_LockOn = false;
					c.m_LockOnNext = false;
					Collider col = c.gameObject.GetComponent<Collider>();
					if (col) col.enabled = false;
				}
			}

			// Saved so ActionTypeDead can hold the boss at this depth while it fades.
			m_LastZ = m_Z;

			ChaseEnemy.Move2D.SetDirection(0f, 0f);

			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		}
		else
		{
			if (flag == 0) { PlayAudio(SE_SWORD_HIT); }

			// The damage animation plays only while IsActionMove is true, so hits taken during an
			// attack leave the attack pose alone.
			if (IsActionMove())
				m_Anim.SetBool(STATE_DAMAGE, true);
			ChaseEnemy.Move2D.SetDirection(0f, 0f);
		}
		base.ExecDamage(v, flag);
	}

	private static GameObject m_Aria_Demo_00Org = null;

	/// <summary>
	/// Returns at once without a map. The SE prefab is reloaded on every call because its path
	/// depends on this instance's SE_NAME. The effect prefabs and the six bullet classes load only
	/// while m_Loaded is false.
	/// </summary>
	public override void preload()
	{
		if(m_MakeMap == null) return;

		{
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab") as GameObject;
		}

		if (!m_Loaded)
		{
			m_Aria_Demo_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab") as GameObject;

			m_Wind_00Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_FarAttack1_Wind_00.prefab") as GameObject;

			m_Wing_bombOrg = cResources.Load(EFFPATH + "Eff_Boss012_Type002_FarAttack1_Bomb.prefab") as GameObject;

			m_Wind_01Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_NearAttack1_Wind_00.prefab") as GameObject;
			m_Searchlight_00Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_SearchLight_00.prefab") as GameObject;
			m_Searchlight_01Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_SearchLight_01.prefab") as GameObject;
			m_Laser_00Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_Laser_00.prefab") as GameObject;
			m_NearRushAttack_00Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_NearRushAttack_00.prefab") as GameObject;
			m_Slash_00Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_NearAttack1_Slash_00.prefab") as GameObject;

			m_Drain_getOrg = cResources.Load(EFFPATH + "Eff_Boss012_Type002_Drain_Get_00.prefab") as GameObject;

			cChaseBullet0471.preload();
			cChaseBullet0472.preload();
			cChaseBullet0473.preload();
			cChaseBullet0474.preload();
			cChaseBullet0475.preload();
			cChaseBullet0476.preload();
			m_Loaded = true;
		}
	}

	/// <summary>
	/// Drops the shared prefab references and unloads the bullet classes. It clears m_Loaded so the
	/// next preload fetches everything again.
	/// </summary>
	public static void unload()
	{
		m_Wing_bombOrg = null;
		m_Wind_00Org = null;
		m_Wind_01Org = null;
		m_Searchlight_00Org = null;
		m_Searchlight_01Org = null;
		m_Laser_00Org = null;
		m_NearRushAttack_00Org = null;
		m_Slash_00Org = null;
		m_SeObjOrg = null;
		cChaseBullet0471.unload();
		cChaseBullet0472.unload();
		cChaseBullet0473.unload();
		cChaseBullet0474.unload();
		cChaseBullet0475.unload();
		cChaseBullet0476.unload();
		m_Loaded = false;
	}

	/// <summary>
	/// preload runs before base.Start, and m_Anim and TR_RESTART_ENEMY are set before base.Start as
	/// well. Map-dependent state (drain count, drain limit, control object) is filled only when
	/// m_MakeMap exists.
	/// </summary>
	public override void Start()
	{
		preload();

		m_XMax = 2.0f;
		m_XSpeed = 2.0f * 1.0f;

		m_ActionRunning = false;
		m_Anim = GetComponentInChildren<Animator>();
		TR_RESTART_ENEMY = STATE_RESTART;

		base.Start();
		if (m_MakeMap != null)
		{
			if (cBattleParam.GetTurn() <= 1) {
				m_DrainNum = 0;
			}

			// The stage value is truncated to int and then clamped: 7.9 becomes 7 and then 5, and
			// -2 becomes 0.
			int v = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_016);
			ATK_F_DRAIN_NUM = Mathf.Clamp(v, 0, 5);
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}

		if (m_SeObjOrg != null){
			// The SE object is parented to the boss's parent rather than to the boss, then handed
			// to the cChaseAudioClip on m_SeBody as its reference object.
			GameObject o = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			// チェイスの親に接続させる.
			o.transform.parent = gameObject.transform.parent;

			cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip> ();
			if (clip != null) { clip.m_ReferAudioObj = o; }
		}

		// Yaw starts at -180 with full aim weight, so Update swings the control object toward the
		// player from the first frames.
		m_LastYdeg = -180;
		m_AimRate = 1f;
		IllSize = 1;
	}

	// 前方と後方を向き直すまでの待ち
	private IEnumerator ActionAimReset(float time0)
	{
		m_AimRate = 0f;
		if (time0 <= 0.0f) {
			m_LastYdeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0, 0f, 0);
		} else {
			float timeMax = time0;
			float ydeg0 = m_LastYdeg;
			while (time0 > 0) {
				time0 -= Time.deltaTime;
				float rate = (timeMax - time0) / timeMax;
				m_LastYdeg = Mathf.Lerp(ydeg0, 0f, rate);
				m_ControlObject.transform.localRotation = Quaternion.Euler(0, m_LastYdeg, 0);
				yield return  0;
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Ramps m_AimRate linearly from 0 to 1 over time0 seconds, clamped so the last frame is
	/// exactly 1. With time0 of zero or less the loop is skipped and m_AimRate keeps its current
	/// value, only one frame passes.
	/// </summary>
	private IEnumerator ActionAimRecover(float time0)
	{
		float timeMax = time0;
		while (time0 > 0) {
			time0 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01((timeMax - time0) / timeMax);
			yield return  0;
		}
		yield return 0;
	}

	// 当たり判定エフェクト生成
	private IEnumerator ActionEffectAtkA2()
	{
		cChaseBullet0476 [] Wing = new cChaseBullet0476[]{ null,null,null };
		GameObject[] Wing_Bomb_Obj = new GameObject[] {null,null,null};
		GameObject[] Wing_BombBomb = new GameObject[]{null,null,null};

		// Fallback hit box used for the gap test when the first wing's bomb child has no
		// BoxCollider.
		Vector3 bombCenter = new Vector3(0, 2.5f, -5);
		Vector3 bombSize = new Vector3(2,5,10);

		m_DistanceMin = LARGE_NUM;
		Vector3 localPosition = m_Anim.gameObject.transform.localPosition;
		Vector3 localEulerAngles = m_ControlObject.transform.localRotation.eulerAngles;
		for (int i = 0; i < 3; i++) {
			// eulerAngles.y lies in 0..360 and the spread is at most 90, so ang never goes below
			// 90, and only the upper wrap is needed. Example: yaw 10 with a 30-degree spread gives
			// 160, 190 and 220.
			float ang = 180 + localEulerAngles.y + (i - 1) * ATK_A_FEATHER_ANGLE;
			if (ang >= 360) {
				ang -= 360;
			}
			Wing[i] = new cChaseBullet0476(m_MakeMap.gameObject);
			if (Wing[i] != null) {
				Wing[i].PLAY_SPEED = ATK_A_EF_PLAY_SPEED * ATK_A_FEATHER_SPEED;
				Wing[i].CHANGE_WAIT = ATK_A_EF_WAIT2;
				// Lifetime is the switch delay plus the remaining effect time slowed by the play
				// speed. Example: 0.2 + (0.5 - 0.2) / (0.2 * 5) = 0.5.
				Wing[i].LIFE_TIME = ATK_A_EF_WAIT2 + (ATK_A_EF_TIME - ATK_A_EF_WAIT2) / (ATK_A_EF_PLAY_SPEED * ATK_A_FEATHER_SPEED);
				// A wing whose EntryDirect returns null is dropped, and the later loops skip it.
				GameObject p0 = Wing[i].EntryDirect(m_MakeMap.gameObject.transform, m_X, 0.0f, m_Z + m_MakeMap.GetBossZ(), ang);
				if (p0 == null) {
					Wing[i] = null;
				} else {
					m_MakeMap.AddBullets(Wing[i]);
				}
			}
		}
		yield return new WaitForSeconds(ATK_A_EF_WAIT2);

		if (m_Wing_bombOrg != null) {
			for (int i = 0; i < 3; i++) {
				if (Wing[i] == null)
					continue;
				GameObject wingObj = Wing[i].GetControlObject();
				if (!wingObj)
					continue;
				// The bomb is parented to the wing's control object so it travels with the wing,
				// and its cChaseAttackInfo tags it as attack A with the stage's deceleration
				// value.
				Wing_Bomb_Obj[i] = Instantiate(m_Wing_bombOrg, wingObj.transform.position, wingObj.transform.rotation) as GameObject;
				Wing_Bomb_Obj[i].transform.parent = wingObj.transform;
				Transform[] list = Wing_Bomb_Obj[i].GetComponentsInChildren<Transform>();
				cChaseAttackInfo bcc0 = Wing_Bomb_Obj[i].AddComponent<cChaseAttackInfo>();
				bcc0.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
				bcc0.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
				foreach (var c in list) {
					// Only the first child named "bomb" is kept per wing, and only wing 0's
					// BoxCollider sets the box bounds used for all three.
					if (c.name == "bomb") {
						Wing_BombBomb[i] = c.gameObject;
						if (i == 0) {
							BoxCollider bc = Wing_BombBomb[0].GetComponent<BoxCollider>();
							if (bc != null) {
								bombCenter = bc.center;
								bombSize = bc.size;
							}
						}
						break;
					}
				}
			}
		}

		// The moving phase lasts the same scaled time as the wing's playback; with the defaults of
		// speed 5 and play speed 0.2 it is 0.5 / 1 = 0.5 s.
		float time0 = ATK_A_EF_TIME / (ATK_A_EF_PLAY_SPEED * ATK_A_FEATHER_SPEED);
		// Box edges in the bomb's local space; with the default box they are x from -1 to 1 and z
		// from -10 to 0.
		float xP = bombCenter.x + bombSize.x * 0.5f;
		float xM = bombCenter.x - bombSize.x * 0.5f;
		float zP = bombCenter.z + bombSize.z * 0.5f;
		float zM = bombCenter.z - bombSize.z * 0.5f;
		while (time0 > 0) {
			float deltaTime = Time.deltaTime;
			time0 -= deltaTime;
			Vector3 p1 = m_MakeMap.GetPlayer().transform.position;
			for (int i = 0; i < 3; i++) {
				if (Wing_BombBomb[i] != null) {
					Vector3 p0 = Wing_BombBomb[i].transform.localPosition;
					// Pushes the bomb forward each frame at the feather speed until its local z
					// reaches ATK_A_EF_MAX.
					p0.z = Mathf.Min(p0.z + deltaTime * ATK_A_EF_SPEED * ATK_A_FEATHER_SPEED, ATK_A_EF_MAX);
					Wing_BombBomb[i].transform.localPosition = p0;
					if (m_DistanceMin > 0f) {
						// The gap is the larger of the x and z distances outside the box, and 0
						// when inside. Example with the default box: player at local (4, y, -12)
						// gives z gap 2 and x gap 3, so 3. Once the minimum reaches 0, measuring
						// stops.
						Vector3 p = Wing_BombBomb[i].transform.InverseTransformPoint(p1);
						float val = 0f;
						if (p.z > zP) {
							val = (p.z - zP);
						} else if (p.z < zM) {
							val = (zM - p.z);
						}
						
						if (p.x > xP) {
							float v2 = (p.x - xP);
							if (val < v2) { val = v2; }
						} else if (p.x < xM) {
							float v2 = (xM - p.x);
							if (val < v2) { val = v2; }
						}

						if (m_DistanceMin > val) {
							m_DistanceMin = val;
						}
					}

					// A running damage camera or barrier wait counts as a hit by forcing the gap
					// to 0, which suppresses the dodge report.
					if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
						m_DistanceMin = 0f;
					}
				}
			}
			yield return 0;
		}

		if (m_DistanceMin > ATK_A_COOL) {
			m_MakeMap.incNiceDodgeCount(false, false);
		} else if (m_DistanceMin > 0f) {
			m_MakeMap.incNiceDodgeCount(true, false);
		}

		// Bombs stay for ATK_A_EF_FADE seconds plus one frame after the report, and then are
		// destroyed.
		time0 = ATK_A_EF_FADE;
		while (time0 > 0) {
			time0 -= Time.deltaTime;
			yield return 0;
		}

		yield return 0;
		for (int i = 0; i < 3; i++) {
			if (Wing_Bomb_Obj[i] != null) {
				Destroy(Wing_Bomb_Obj[i]);
				Wing_Bomb_Obj[i] = null;
			}
		}
	}

	/// <summary>
	/// Advances the attack A clock by deltaTime and fires each event only on the frame the clock
	/// first reaches its threshold. Because the clock starts at 0 and the test needs the old time
	/// below the threshold, a threshold of 0 or less never fires.
	/// </summary>
	private void CheckAtkA(ref float curTime, float deltaTime)
	{
		float newTime = curTime + deltaTime;
		float curTime2 = curTime;

		if (curTime2 < ATK_A_AIM_TIME && newTime >= ATK_A_AIM_TIME) {
			m_AimRate = 0f;
		}

		if (curTime2 < ATK_A_TUTORIAL && newTime >= ATK_A_TUTORIAL)
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);

		if (curTime2 < ATK_A_WIND_WAIT && newTime >= ATK_A_WIND_WAIT)
		{
			if (m_Wind_00Org != null)
			{
				Transform trans = m_Anim.gameObject.transform;
				// The wind effect follows the animator object and is kept in m_Wind_Obj so
				// ActionTypeAtkA can destroy it at the end.
				m_Wind_Obj = Instantiate(m_Wind_00Org, trans.position, trans.rotation) as GameObject;
				m_Wind_Obj.transform.parent = trans;
			}
		}

		if (curTime2 < ATK_A_EF_WAIT && newTime >= ATK_A_EF_WAIT)
		{
			StartCoroutine(ActionEffectAtkA2());
		}

		curTime = newTime;
	}

	/// <summary>
	/// Sets the feather speed and angle, waits through ActionWaitZ and WaitForRun, clears
	/// collisions and moves to ATK_A_POS_Z. It then holds the pose for WAIT1 plus WAIT2 seconds
	/// while CheckAtkA fires the timed effects. After that it removes the wind, ramps the aim back
	/// and restores collisions.
	/// </summary>
	protected override IEnumerator ActionTypeAtkA()
	{
		float val1 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		float val2 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);

		if (val1 <= 0f) {
			val1 = 5;		// スピード
			val2 = 0f;		// 角度
		}

		ATK_A_FEATHER_SPEED = Mathf.Clamp(val1, 0.1f, 10f);
		// Example: with no stage values the angle falls back to 0, which the clamp lifts to 0.1,
		// so the three wings fly almost on the same line.
		ATK_A_FEATHER_ANGLE = Mathf.Clamp(val2, 0.1f, 90f);

		m_ActionRunning = true;

		m_Action = eAction.ACTION_ATTACK_A;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_A_START_WAIT1, ATK_A_START_WAIT2));

		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ0(ATK_A_POS_Z, ATK_A_POS_SPD));

		m_Anim.SetBool(STATE_ATTACK001, true);

		float old_x = m_X;
		float old_z = m_Z;
		// One clock shared by both hold loops, so CheckAtkA thresholds count across WAIT1 and
		// WAIT2 together (4 s with defaults).
		float curTime = 0;

		float time0 = ATK_A_WAIT1;
		while (time0 > 0)
		{
			time0 -= Time.deltaTime;
			CheckAtkA(ref curTime, Time.deltaTime);
			m_X = old_x;
			// Recomputed each frame so the boss stays exactly ATK_A_POS_Z ahead of the player
			// offset while the map advances.
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			// After ActionDeadCheck, a pending death ends the coroutine immediately, skipping the
			// cleanup below.
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		float time1 = ATK_A_WAIT2;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			CheckAtkA(ref curTime, Time.deltaTime);
			m_X = old_x;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		if (m_Wind_Obj != null)
		{
			Destroy(m_Wind_Obj);
			m_Wind_Obj = null;
		}

		yield return  StartCoroutine(ActionAimRecover(ATK_A_WAIT3));

		// Chooses a random next action only if nothing else was queued while this attack ran.
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		SetNotCollision2D(false);

		m_ActionRunning = false;
	}

	/// <summary>
	/// Shows search light 00 at the origin of ChaseEnemy.m_Signal for ATK_B_EF_END seconds, sets
	/// m_EffStop on its fade components, and destroys it one second later. A pending death cuts
	/// both waits short.
	/// </summary>
	private IEnumerator ActionEffectAtkB0()
	{
		GameObject Laser00 = Instantiate(m_Searchlight_00Org, Vector3.zero, Quaternion.identity) as GameObject;
		if (Laser00 != null)
		{
			Laser00.transform.parent = ChaseEnemy.m_Signal.transform;
			Laser00.transform.localPosition = Vector3.zero;
			Laser00.transform.localRotation = Quaternion.identity;

			float time0 = ATK_B_EF_END;
			while (time0 > 0 && m_NextAction != eAction.ACTION_DEAD)
			{
				time0 -= Time.deltaTime;

				yield return 0;
			}

			Eff_EnemyEffFade[] list = Laser00.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (var f in list) {
				f.m_EffStop = true;
			}

			time0 = 1f;
			while (time0 > 0 && m_NextAction != eAction.ACTION_DEAD)
			{
				time0 -= Time.deltaTime;

				yield return 0;
			}

			Destroy(Laser00);
			Laser00 = null;
		}
		yield return 0;
	}

	/// <summary>
	/// Shows search light 01 on m_ControlObject so it turns with the boss, and zeroes m_AimRate so
	/// Update stops steering while it is shown; timing and teardown match ActionEffectAtkB0.
	/// </summary>
	private IEnumerator ActionEffectAtkB1()
	{
		Transform parent = m_ControlObject.transform;
		GameObject Laser00 = Instantiate(m_Searchlight_01Org, parent.position, parent.rotation) as GameObject;
		if (Laser00 != null)
		{
			m_AimRate = 0f;
			Laser00.transform.parent = parent;

			float time0 = ATK_B_EF1_END;
			while (time0 > 0 && m_NextAction != eAction.ACTION_DEAD)
			{
				time0 -= Time.deltaTime;

				yield return 0;
			}

			Eff_EnemyEffFade[] list = Laser00.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (var f in list) {
				f.m_EffStop = true;
			}

			time0 = 1f;
			while (time0 > 0 && m_NextAction != eAction.ACTION_DEAD)
			{
				time0 -= Time.deltaTime;

				yield return 0;
			}

			Destroy(Laser00);
			Laser00 = null;
		}
		yield return 0;
	}

	/// <summary>
	/// Keeps the laser's collisions as TYPE_MOVE for ATK_B_EF2_WAIT2 seconds, the same delay
	/// ActionEffectAtkB2 waits before sweeping, and then switches them to TYPE_SLIDE.
	/// </summary>
	private IEnumerator ActionEffectAtkB3()
	{
		if (m_LaserObj != null)
		{
			cChaseCollision[] cs = m_LaserObj.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision c in cs) {
				c.m_Type = cChaseCollision.eType.TYPE_MOVE;
			}

			yield return new WaitForSeconds(ATK_B_EF2_WAIT2);

			foreach (cChaseCollision c in cs) {
				c.m_Type = cChaseCollision.eType.TYPE_SLIDE;
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Waits ATK_B_EF2_WAIT0, spawns the laser under m_Signal, tags it as attack B and starts
	/// ActionEffectAtkB3. Over ATK_B_EF2_END seconds it holds the yaw and then sweeps it by
	/// ATK_B_ROT_DEGREE while measuring the player's sideways gap. It then sets the stop parameter
	/// and destroys the laser a second later.
	/// </summary>
	private IEnumerator ActionEffectAtkB2()
	{
		m_Anim.SetBool(STATE_ATTACK002B, false);
		
		float time0 = ATK_B_EF2_WAIT0;
		while (time0 > 0)
		{
			time0 -= Time.deltaTime;

			yield return 0;
		}

		m_LaserObj = Instantiate(m_Laser_00Org, Vector3.zero, Quaternion.identity) as GameObject;
		if (m_LaserObj != null)
		{
			Eff_Boss012_Type002_LaserGun_scale scale = m_LaserObj.GetComponentInChildren<Eff_Boss012_Type002_LaserGun_scale>();
			if (scale != null) {
				// Hands the sweep delay and laser lifetime to the laser prefab's own component, so
				// its timing matches the sweep below.
				scale.m_laserRotation = ATK_B_EF2_WAIT2;
				scale.m_laserLife = ATK_B_EF2_END;
			}

			m_LaserObj.transform.parent = ChaseEnemy.m_Signal.transform;
			m_LaserObj.transform.localPosition = Vector3.zero;
			m_LaserObj.transform.localRotation = Quaternion.identity;

			cChaseAttackInfo bcc = m_LaserObj.AddComponent<cChaseAttackInfo>();
			bcc.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			bcc.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

			StartCoroutine(ActionEffectAtkB3());

			m_LaserObj.transform.parent = ChaseEnemy.m_Signal.transform;
			m_LaserObj.transform.localPosition = Vector3.zero;
			m_LaserObj.transform.localRotation = Quaternion.identity;

			float rotateTime = ATK_B_EF2_END - ATK_B_EF2_WAIT2;
			time0 = ATK_B_EF2_END;

			Vector3 p1 = m_ControlObject.transform.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
			float DistanceMin = LARGE_NUM;
			float ydeg0 = m_LastYdeg;
			// The sweep direction depends on which side the player is on: player at positive local
			// x turns the yaw by -ATK_B_ROT_DEGREE, otherwise by +ATK_B_ROT_DEGREE.
			float ydeg1 = m_LastYdeg + (p1.x > 0f ? -ATK_B_ROT_DEGREE : ATK_B_ROT_DEGREE);

			bool SemiAuto = false;
			while (time0 > 0 && m_NextAction != eAction.ACTION_DEAD)
			{
				time0 -= Time.deltaTime;

				// For the first ATK_B_EF2_WAIT2 seconds the ratio is negative and held at 0, then
				// it rises linearly to 1. Example: END 2 and WAIT2 1 give rotateTime 1; at time0
				// 1.5 the rate is 0, and at time0 0.5 the sweep is half done.
				float rate = Mathf.Max((rotateTime - time0) / rotateTime, 0f);
				float ydeg = Mathf.Lerp(ydeg0, ydeg1, rate);
				m_LastYdeg = ydeg;
				m_ControlObject.transform.localRotation = Quaternion.Euler(0, ydeg, 0);

				if (DistanceMin > 0f)
				{
					Vector3 p2 = m_MakeMap.GetPlayer().transform.position;
					Vector3 p = m_ControlObject.transform.InverseTransformPoint(p2);

					// The gap is the player's absolute sideways distance from the laser line,
					// updated only while not sliding and not 0. Sliding with semi-auto input
					// resets it to LARGE_NUM and freezes it, which reports a plain dodge unless a
					// hit follows.
					float px = Mathf.Abs(p.x);

					if (!SemiAuto && !m_MakeMap.IsSliding() && DistanceMin > px && px > 0f) {
						DistanceMin = px;
					}

					if (m_MakeMap.IsSliding() && m_MakeMap.InputSemiAuto) {
						DistanceMin = LARGE_NUM;
						SemiAuto = true;
					}

					if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
						DistanceMin = 0f;
					}
				}

				yield return 0;
			}

			if (DistanceMin > ATK_B_COOL) {
				m_MakeMap.incNiceDodgeCount(false, false);
			} else if (DistanceMin > 0f) {
				m_MakeMap.incNiceDodgeCount(true, false);
			}
			// 光線攻撃を止める
			m_Anim.SetBool(STATE_ATTACK002T, true);

			time0 = 1f;
			while (time0 > 0 && m_NextAction != eAction.ACTION_DEAD)
			{
				time0 -= Time.deltaTime;

				yield return 0;
			}

			Destroy(m_LaserObj);
			m_LaserObj = null;
		}
		yield return 0;
	}

	/// <summary>
	/// Advances the attack B clock and starts the two search lights and the laser as their
	/// thresholds are crossed. With defaults the lights start at 1 and last 5, and the laser
	/// threshold is 1 + 5 - 0.1 = 5.9, so the laser appears at 6.0 as the lights end.
	/// </summary>
	private void CheckAtkB(ref float curTime, float deltaTime)
	{
		float newTime = curTime + deltaTime;
		float curTime2 = curTime;

		if (curTime2 < ATK_B_TUTORIAL1 && newTime >= ATK_B_TUTORIAL1) {
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
		}

		if (curTime2 < ATK_B_EF_WAIT && newTime >= ATK_B_EF_WAIT)
		{
			if (m_Searchlight_00Org != null)
			{
				StartCoroutine(ActionEffectAtkB0());
			}
		}

		if (curTime2 < ATK_B_EF1_WAIT && newTime >= ATK_B_EF1_WAIT)
		{
			if (m_Searchlight_01Org != null) {
				StartCoroutine(ActionEffectAtkB1());
			}
		}

		if (curTime2 < ATK_B_EF2_WAIT && newTime >= ATK_B_EF2_WAIT)
		{
			if (m_Laser_00Org != null) {
				StartCoroutine(ActionEffectAtkB2());
			}
		}

		curTime = newTime;
	}

	/// <summary>
	/// Derives attack B timings from four stage values, moves to ATK_B_POS_Z and picks a random
	/// side. It holds the pose for WAIT1 plus WAIT2 while CheckAtkB launches the search lights and
	/// laser, then ramps the aim back and restores collisions.
	/// </summary>
	protected override IEnumerator ActionTypeAtkB()
	{
		float val3 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		float val4 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		float val5 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		float val18 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_018);

		if (val3 <= 0f) {
			val3 = 5f;		// 攻撃発生時間
			val4 = 2f;		// 攻撃落下時間
			val5 = 40f;		// 攻撃範囲角度
			ATK_B_EF_END = val3;
			ATK_B_EF1_END = val3;
			val18 = 1f;		// 攻撃開始時間
		}

		val3 = Mathf.Clamp(val3, 0.1f, 10f);
		ATK_B_EF_END = val3;
		ATK_B_EF1_END = val3;
		ATK_B_EF2_WAIT = ATK_B_EF1_WAIT + val3 - ATK_B_EF2_WAIT0;
		ATK_B_EF2_END = Mathf.Clamp(val4, 0.1f, 10);
		// The upper limit keeps the sweep delay at least 0.1 s shorter than the laser life; a
		// laser life of 2 caps the delay at 1.9.
		ATK_B_EF2_WAIT2 = Mathf.Clamp(val18 , 0.1f, Mathf.Min(10f, ATK_B_EF2_END - 0.1f));
		ATK_B_ROT_DEGREE = Mathf.Clamp(val5, 0.1f, 90f);

		// Extends the first hold so it outlasts the laser; with defaults this is max(6, 5.9 + 2) =
		// 7.9.
		ATK_B_WAIT1 = Mathf.Max(ATK_B_WAIT1, ATK_B_EF2_WAIT + ATK_B_EF2_END);

		ATK_B_TUTORIAL1 = ATK_B_EF_WAIT + ATK_B_EF_END + ATK_B_TUTORIAL;

		m_ActionRunning = true;

		m_Action = eAction.ACTION_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// ゲーム開始と同時に技を使われないように最初の待ち時間を設定
		yield return StartCoroutine(WaitForRun(ATK_B_START_WAIT1, ATK_B_START_WAIT2));

		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z, 1f));

		atkB_side = UnityEngine.Random.Range(0, 2);

		m_Anim.SetBool(STATE_ATTACK002B, true);

		float curTime = 0;
		float time0 = ATK_B_WAIT1;
		float old_x = m_X;
		float old_z = m_Z;
		float tgt_z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
		while (time0 > 0)
		{
			time0 -= Time.deltaTime;
			CheckAtkB(ref curTime, Time.deltaTime);
			m_X = old_x;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		float time1 = ATK_B_WAIT2;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			CheckAtkB(ref curTime, Time.deltaTime);
			m_X = old_x;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		float time = ATK_B_WAIT3;
		yield return StartCoroutine(ActionAimRecover(ATK_B_WAIT3));

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 技の動作が終わるので、当たり判定をつける
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	/// <summary>
	/// Spawns the claw slash on m_ControlObject, tags it as attack C and plays its sound. For
	/// ATK_C_SLASH_LIFE seconds it records the player's closest flat distance, then reports the
	/// dodge and destroys the slash.
	/// </summary>
	private IEnumerator ActionEffectAtkC1()
	{
		Transform parent = m_ControlObject.transform;
		GameObject slashObj = Instantiate(m_Slash_00Org, parent.position, parent.rotation) as GameObject;
		slashObj.transform.parent = parent;

		cChaseAttackInfo bcc = slashObj.AddComponent<cChaseAttackInfo>();
		bcc.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
		bcc.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);

		PlayAudio(SE_CLAW);

		float DistanceMin = LARGE_NUM;
		float time0 = ATK_C_SLASH_LIFE;
		while (time0 > 0 && m_NextAction != eAction.ACTION_DEAD)
		{
			time0 -= Time.deltaTime;
			if (DistanceMin > 0f)
			{
				Vector3 p2 = m_MakeMap.GetPlayer().transform.position;
				// Distance is taken in the local X-Z plane of m_ControlObject's parent, so it is
				// measured from the boss's position, not from the slash shape.
				Vector3 p = m_ControlObject.transform.parent.InverseTransformPoint(p2);

				Vector2 v = new Vector2(p.x, p.z);
				float dis = v.magnitude;

				if (DistanceMin > dis)
				{
					DistanceMin = dis;
				}

				if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
					DistanceMin = 0f;
				}
			}

			yield return 0;
		}

		if (DistanceMin > ATK_C_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (DistanceMin > 0f)
		{
			m_MakeMap.incNiceDodgeCount(true, false);
		}

		if (slashObj != null)
		{
			Destroy(slashObj);
			slashObj = null;
		}

		yield return 0;
	}

	/// <summary>
	/// Advances the attack C clock, shows the guide and spawns the wind on the boss shadow at their
	/// thresholds. At ATK_C_MARK_WAIT it captures the player's position, turns the boss toward it
	/// and places the target mark there.
	/// </summary>
	private void CheckAtkC(ref float curTime, float deltaTime)
	{
		float newTime = curTime + deltaTime;
		float curTime2 = curTime;

		if (curTime2 < ATK_C_TUTORIAL2 && newTime >= ATK_C_TUTORIAL2)
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);

		if (curTime2 < ATK_C_WIND_WAIT && newTime >= ATK_C_WIND_WAIT)
		{
			if (m_Wind_01Org != null)
			{
				Transform trans = m_MakeMap.GetBoss().GetShadow().transform;
				m_Wind_Obj = Instantiate(m_Wind_01Org, trans.position, trans.rotation) as GameObject;
				m_Wind_Obj.transform.parent = trans;
			}
		}

		if (curTime2 < ATK_C_MARK_WAIT && newTime >= ATK_C_MARK_WAIT)
		{
			cChaseBullet0471 enemy = new cChaseBullet0471(m_MakeMap.gameObject);

			if (enemy != null)
			{
				// The mark lives until the dive ends. Example with defaults and stage values 2 and
				// 10: 0.9 + 0.9 + 2 + 0.9 / 1 + 0 - 1 = 3.7 s after its placement at clock 1, that
				// is, until clock 4.7.
				enemy.LIFE_TIME1 = ATK_C_WAIT1 + ATK_C_WAIT2 + ATK_C_WAIT3 + ATK_C_WAIT4 / ATK_C_SPEED + ATK_C_LIFE_TIME1 - ATK_C_MARK_WAIT;
				enemy.LIFE_TIME2 = ATK_C_LIFE_TIME2;
				enemy.LIFE_TIME3 = ATK_C_LIFE_TIME3;

				m_TargetX = m_MakeMap.GetPlayerX();
				m_TargetZ = m_MakeMap.GetPlayerZ();

				// The offsets are scaled by 2.6 on x and 0.3 on z before the angle is taken. A
				// target straight behind in z (dx 0, dz -1) gives Atan2(1, 0) = 90, minus 90, so
				// yaw 0.
				float dx = (m_TargetX - m_X) * 2.6f;
				float dz = (m_TargetZ - m_Z - m_MakeMap.GetBossZ()) * 0.3f;
				m_LastYdeg = Mathf.Atan2(-dz, dx) * Mathf.Rad2Deg - 90;
				m_ControlObject.transform.localRotation = Quaternion.Euler(0, m_LastYdeg, 0);

				GameObject p = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_TargetX, ATK_C_MARK_Y, m_TargetZ, ATK_C_MARK_SCALE);
				if (p == null)
				{
					enemy = null;
				}
				else
				{
					PlayAudio(SE_ATK_SIGN);

					mbChaseLight cl = p.GetComponentInChildren<mbChaseLight>();
					if (cl != null) {
						cl.m_Target = m_MakeMap.ChasePlayer.GetPlayer();
					}

					m_MakeMap.AddBullets(enemy);
				}
			}
		}

		curTime = newTime;
	}

	/// <summary>
	/// Rises over ATK_C_WAIT2, hovers for ATK_C_WAIT3 while the mark is placed, then dives to the
	/// captured target, spawning the slash near the end. Afterwards it re-enables boss collision,
	/// holds for ATK_C_WAIT5, ramps the aim back and restores the camera aim and collisions.
	/// ActionAimReset runs alongside the climb.
	/// </summary>
	protected override IEnumerator ActionTypeAtkC()
	{
		m_ActionRunning = true;

		m_Action = eAction.ACTION_ATTACK_C;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
														// ゲーム開始と同時に技を使われないように最初の待ち時間を設定
		yield return StartCoroutine(WaitForRun(ATK_C_START_WAIT1, ATK_C_START_WAIT2));

		// 技の動作が開始されるので、当たり判定を削除
		SetNotCollision2D(true);


		float v006 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		float v007 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		float v008 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);

		if (v006 <= 0) {
			v006 = 2f;
			v007 = 10;
			v008 = 1.5f;
		}

		ATK_C_WAIT3 = Mathf.Clamp(v006, 0.1f, 10f);
		// The stage value is read in tenths: 10 becomes speed 1.0, and the clamp limits the result
		// to 0.01..2.
		ATK_C_SPEED = Mathf.Clamp(v007, 0.1f, 20f) * 0.1f;

		// The guide lands ATK_C_TUTORIAL seconds after the dive ends; with defaults 0.9 + 0.9 + 2
		// + 0.9 - 0.5 = 4.2. A non-positive result is lifted to 0.02, since CheckAtkC could never
		// fire a threshold at 0 or below.
		ATK_C_TUTORIAL2 = ATK_C_WAIT1 + ATK_C_WAIT2 + ATK_C_WAIT3 + ATK_C_WAIT4 / ATK_C_SPEED + ATK_C_TUTORIAL;
		if (ATK_C_TUTORIAL2 <= 0f) {
			ATK_C_TUTORIAL2 = 0.02f;
		}

		ATK_C_WAIT5 = Mathf.Clamp(v008, 0.1f, 10f);

		float Z0 = m_Z;

		m_MakeMap.ChaseCamera.SetBossAim(0f);
		m_Anim.SetBool(STATE_ATTACK003, true);

		float curTime = 0;
		float time0 = ATK_C_WAIT1;
		while (time0 > 0)
		{
			time0 -= Time.deltaTime;
			CheckAtkC(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		StartCoroutine(ActionAimReset(ATK_C_WAIT1));
		
		m_MakeMap.GetBoss().SetCollision2D(false);

		float time1 = ATK_C_WAIT2;
		float old_y = m_Y;
		// Distance from the player offset, held fixed while rising so the boss keeps pace with the
		// player; the climb changes only m_Y.
		float old_z = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		float tgt_z = m_MakeMap.GetPlayerOffset() + ATK_C_POS_Z2 - m_MakeMap.GetBossZ();
		cChaseInterpolate.Function func0 = cChaseInterpolate.Ease(ATK_C_EASE1);
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_C_WAIT2 - time1) / ATK_C_WAIT2);
			CheckAtkC(ref curTime, Time.deltaTime);
			// The ease functions are called as (start, change, progress, 1), so this eases m_Y
			// from old_y to ATK_C_POS_Y2.
			m_Y = func0(old_y, ATK_C_POS_Y2 - old_y, rate, 1f);
			m_Z = m_MakeMap.GetPlayerOffset() + old_z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		time1 = ATK_C_WAIT3;
		old_z = m_Z;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			CheckAtkC(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		PlayAudio(SE_SWOOP);

		float timeMax = ATK_C_WAIT4 / ATK_C_SPEED;
		time1 = timeMax;
		float old_x = m_X;
		old_y = m_Y;
		old_z = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		// The dive ends at the mark's captured Z, expressed relative to the player offset that is
		// re-added each frame.
		tgt_z = m_TargetZ - m_MakeMap.GetPlayerOffset();
		func0 = cChaseInterpolate.Ease(ATK_C_EASE2);
		while (time1 > 0)
		{
			float t1 = time1;
			time1 -= Time.deltaTime;
			// Fires once, when the remaining dive time first drops to ATK_C_EF_ZAN. If the whole
			// dive is already that short (speed 2 gives 0.45 against 0.5), no frame starts above
			// it and no slash appears.
			if (t1 > ATK_C_EF_ZAN && time1 <= ATK_C_EF_ZAN && m_Slash_00Org != null) {
				StartCoroutine(ActionEffectAtkC1());
			}
			float rate = Mathf.Clamp01((timeMax - time1) / timeMax);
			CheckAtkC(ref curTime, Time.deltaTime);
			m_X = func0(old_x, m_TargetX - old_x, rate, 1f);
			m_Y = func0(old_y, -old_y, rate, 1f);
			m_Z = m_MakeMap.GetPlayerOffset() + func0(old_z, tgt_z - old_z, rate, 1f) - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		m_MakeMap.GetBoss().SetCollision2D(true);
		m_Anim.SetBool(STATE_ATTACK003, false);

		time1 = ATK_C_WAIT5;
		// Holds the distance to the player reached at the end of the dive during the ATK_C_WAIT5
		// pause.
		old_z = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		func0 = cChaseInterpolate.Ease(ATK_C_EASE3);
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_C_WAIT5 - time1) / ATK_C_WAIT5);
			CheckAtkC(ref curTime, Time.deltaTime);
			m_Z = m_MakeMap.GetPlayerOffset() + old_z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}
		yield return StartCoroutine(ActionAimRecover(ATK_C_WAIT7));

		m_MakeMap.ChaseCamera.SetBossAim(1f);

		if (m_Wind_Obj != null)
		{
			Destroy(m_Wind_Obj);
			m_Wind_Obj = null;
		}

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 技の動作が終わるので、当たり判定をつける
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	/// <summary>
	/// Advances the attack D clock. When it crosses 0 it sets the Attack004 bool, at ATK_D_EF_TIME
	/// it spawns the rush effect on the boss shadow as attack D, and then it shows the SLIDE guide
	/// and spawns the wind. In the rush loop the clock is fed rush-scaled time, so these thresholds
	/// arrive sooner there.
	/// </summary>
	private void CheckAtkD(ref float curTime, float deltaTime)
	{
		float newTime = curTime + deltaTime;
		float curTime2 = curTime;

		if (curTime2 < 0f && newTime >= 0f)
		{
			m_Anim.SetBool(STATE_ATTACK004, true);
		}

		if (curTime2 < ATK_D_EF_TIME && newTime >= ATK_D_EF_TIME)
		{
			if (m_NearRushAttack_00Org != null)
			{
				Transform trans = m_MakeMap.GetBoss().GetShadow().transform;
				rushEffect = Instantiate(m_NearRushAttack_00Org, trans.position, trans.rotation) as GameObject;
				rushEffect.transform.parent = trans;
				rushEffect.transform.localScale = Vector3.one * ATK_D_EF_SCALE;

				cChaseAttackInfo bcc = rushEffect.AddComponent<cChaseAttackInfo>();
				bcc.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
				bcc.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);
			}
		}

		if (curTime2 < ATK_D_TUTORIAL && newTime >= ATK_D_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}

		if (curTime2 < ATK_D_WIND_WAIT1 && newTime >= ATK_D_WIND_WAIT1)
		{
			if (m_Wind_00Org != null)
			{
				Transform trans = m_MakeMap.GetBoss().GetShadow().transform;
				m_Wind_Obj = Instantiate(m_Wind_00Org, trans.position, trans.rotation) as GameObject;
				m_Wind_Obj.transform.parent = trans;
			}
		}

		curTime = newTime;
	}

	/// <summary>
	/// Waits one frame, removes the rush effect, and after ATK_D_WIND_WAIT2 puts a fresh wind
	/// effect on the boss shadow into m_Wind_Obj, which the end of ActionTypeAtkD destroys.
	/// </summary>
	private IEnumerator ActionTypeAtkDEnd()
	{
		yield return 0;
		if (rushEffect != null)
		{
			Destroy(rushEffect);
			rushEffect = null;
		}

		yield return new WaitForSeconds(ATK_D_WIND_WAIT2);
		if (m_Wind_00Org != null)
		{
			Transform trans = m_MakeMap.GetBoss().GetShadow().transform;
			m_Wind_Obj = Instantiate(m_Wind_00Org, trans.position, trans.rotation) as GameObject;
			m_Wind_Obj.transform.parent = trans;
		}
	}

	/// <summary>
	/// Rush effect created by CheckAtkD and destroyed by ActionTypeAtkDEnd.
	/// </summary>
	GameObject rushEffect = null;

	/// <summary>
	/// Resets the aim, moves to ATK_D_POS_Z1, then slides to x 0 and Z2 ahead of the player. It
	/// rushes to Z3 behind the player at rush-scaled speed, holds there, and then runs the end
	/// effect, aim recovery and a hold at Z4. Each death exit also starts ActionTypeAtkDEnd so the
	/// rush effect is removed.
	/// </summary>
	protected override IEnumerator ActionTypeAtkD()
	{
		float val09 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
		float val10 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);

		if (val09 <= 0f) {
			val09 = 7f;			// 突進の速度
			val10 = 2f;			// 突進終了までの待ち時間
		}

		ATK_D_RUSH_SPEED = Mathf.Clamp(val09, 0.1f, 20f);			// 突進の速度
		ATK_D_WAIT4 = Mathf.Clamp(val10, 0.1f, 10f);			// 突進終了までの待ち時間

		m_ActionRunning = true;

		m_Action = eAction.ACTION_ATTACK_D;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
														// ゲーム開始と同時に技を使われないように最初の待ち時間を設定
		yield return StartCoroutine(WaitForRun(ATK_D_START_WAIT1, ATK_D_START_WAIT2));

		// 技の動作が開始されるので、当たり判定を削除
		SetNotCollision2D(true);

		m_MakeMap.ChaseCamera.SetBossAim(0f);

		yield return StartCoroutine(ActionAimReset(ATK_D_WAIT0));

		yield return StartCoroutine(ActionMoveZ(ATK_D_POS_Z1, ATK_D_POS_SPD1));
		m_MakeMap.GetBoss().SetCollision2D(false);

		m_AimRate = 0f;

		cChaseInterpolate.Function eoq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseOutQuad);
		cChaseInterpolate.Function eiq = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInQuad);

		if (ATK_D_EF_TIME > 0f) {
			m_Anim.SetBool(STATE_ATTACK004, true);
		}

		float old_x = m_X;
		float old_z = m_Z;
		float z2 = m_Z;

		float time1 = ATK_D_WAIT1;

		// With a negative ATK_D_EF_TIME the clock starts 0.01 below it, so the rush effect fires
		// on the first frame and the Attack004 bool when the clock reaches 0. Example: -0.5 starts
		// at -0.51, and the bool is set about 0.51 s later.
		float curTime = ATK_D_EF_TIME < 0f ? ATK_D_EF_TIME - 0.01f : 0f;   

		while (time1 > 0)
		{
			float deltaTime = Time.deltaTime;
			time1 -= deltaTime;

			float rate = Mathf.Clamp01((ATK_D_WAIT1 - time1) / ATK_D_WAIT1);

			m_X = eoq(old_x, 0f - old_x, rate, 1f);
			// Target Z is recomputed from the live player Z each frame, so the slide follows the
			// player while easing.
			z2 = m_MakeMap.GetPlayerZ() + ATK_D_POS_Z2 - m_MakeMap.GetBossZ();
			m_Z = eoq(old_z, z2 - old_z, rate, 1f);

			ResetCollision2D();

			CheckAtkD(ref curTime, deltaTime);

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) {
				StartCoroutine(ActionTypeAtkDEnd());
				yield break;
			}
		}

		old_x = m_X;
		old_z = m_Z;

		time1 = ATK_D_WAIT2;

		while (time1 > 0)
		{
			// Game time is multiplied by the rush speed. Example: speed 7 and WAIT2 2 at 60 fps
			// take away 7/60 per frame, so the rush lasts about 0.29 s.
			float deltaTime = Time.deltaTime * ATK_D_RUSH_SPEED;
			time1 -= deltaTime;

			float rate = Mathf.Clamp01((ATK_D_WAIT2 - time1) / ATK_D_WAIT2);

			m_X = old_x;
			z2 = m_MakeMap.GetPlayerZ() + ATK_D_POS_Z3 - m_MakeMap.GetBossZ();
			m_Z = eiq(old_z, z2 - old_z, rate, 1f);


			ResetCollision2D();

			CheckAtkD(ref curTime, deltaTime);

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) {
				StartCoroutine(ActionTypeAtkDEnd());
				yield break;
			}
		}

		time1 = ATK_D_WAIT3;
		while (time1 > 0)
		{
			float deltaTime = Time.deltaTime;
			time1 -= deltaTime;

			m_X = old_x;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_D_POS_Z3 - m_MakeMap.GetBossZ();
			ResetCollision2D();

			CheckAtkD(ref curTime, deltaTime);

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) {
				StartCoroutine(ActionTypeAtkDEnd());
				yield break;
			}
		}

		StartCoroutine(ActionTypeAtkDEnd());
		yield return StartCoroutine(ActionAimRecover(ATK_D_WAIT5));

		m_Anim.SetBool(STATE_ATTACK004, false);

		old_x = m_X;
		old_z = m_Z;
		time1 = ATK_D_WAIT4;
		while (time1 > 0)
		{
			float deltaTime = Time.deltaTime;
			time1 -= deltaTime;

			m_X = old_x;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_D_POS_Z4 - m_MakeMap.GetBossZ();
			ResetCollision2D();

			CheckAtkD(ref curTime, deltaTime);

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		if (m_Wind_Obj != null)
		{
			Destroy(m_Wind_Obj);
			m_Wind_Obj = null;
		}

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		m_MakeMap.ChaseCamera.SetBossAim(1f);
		m_MakeMap.GetBoss().SetCollision2D(true);

		// 技の動作が終わるので、当たり判定をつける
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	/// <summary>
	/// Advances the attack E clock, spawning the wind on the boss shadow and showing the JUMP guide
	/// at their thresholds.
	/// </summary>
	private void CheckAtkE(ref float curTime, float deltaTime)
	{
		float newTime = curTime + deltaTime;
		float curTime2 = curTime;

		if (curTime2 < ATK_E_WIND_WAIT && newTime >= ATK_E_WIND_WAIT)
		{
			if (m_Wind_00Org != null)
			{
				Transform trans = m_MakeMap.GetBoss().GetShadow().transform;
				m_Wind_Obj = Instantiate(m_Wind_00Org, trans.position, trans.rotation) as GameObject;
				m_Wind_Obj.transform.parent = trans;
			}
		}

		if (curTime2 < ATK_E_TUTORIAL && newTime >= ATK_E_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}

		curTime = newTime;
	}

	/// <summary>
	/// Sets the ball speed from BOSSVAR_011 (default 7), moves to ATK_E_POS_Z and fires the attack
	/// trigger. It holds for ATK_E_WAIT1, launches one ball bullet, holds for ATK_E_WAIT2 and then
	/// restores collisions.
	/// </summary>
	protected override IEnumerator ActionTypeAtkE()
	{
		float val11 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);

		if (val11 <= 0f) {
			val11 = 7f;			// 雷玉の速度
		}
		ATK_E_EF_SPEED = Mathf.Clamp(val11, 0.1f, 20f);			// 雷玉の速度

		m_ActionRunning = true;

		m_Action = eAction.ACTION_ATTACK_E;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
														// ゲーム開始と同時に技を使われないように最初の待ち時間を設定
		yield return StartCoroutine(WaitForRun(ATK_E_START_WAIT1, ATK_E_START_WAIT2));

		// 技の動作が開始されるので、当たり判定を削除
		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ0(ATK_E_POS_Z, 1f));
		m_Anim.SetTrigger(STATE_ATTACK005);

		float curTime = 0;
		float time1 = ATK_E_WAIT1;
		float old_x = m_X;
		float old_z = m_Z;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			m_X = old_x;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_E_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkE(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return 0;
		}

		cChaseBullet0472 enemy = new cChaseBullet0472(m_MakeMap.gameObject);
		if (enemy != null)
		{
			// Example: 0.5 * 7 = 3.5 with the default stage value.
			enemy.BULLET_SPEED = ATK_E_EF_SPEED0 * ATK_E_EF_SPEED;
			// The ball starts at lane x 0, at height ATK_E_EF_POSY and at the boss's world Z.
			GameObject p = enemy.EntryDirect(m_MakeMap.gameObject.transform, 0f, ATK_E_EF_POSY, m_MakeMap.GetBossZ() + m_Z, 0f);
			if (p == null)
			{
				enemy = null;
			}
			else
			{
				m_MakeMap.AddBullets(enemy);
				enemy.m_Wait = false;
			}
		}

		time1 = ATK_E_WAIT2;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			m_X = old_x;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_E_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkE(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return 0;
		}

		// 技の動作が終わるので、当たり判定をつける
		SetNotCollision2D(false);

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		m_ActionRunning = false;
	}

	/// <summary>
	/// Shows the MOVE guide after waitTime seconds; started from attack F without waiting for it.
	/// </summary>
	private IEnumerator ActionTypeAtkF1(float waitTime)
	{
		yield return new WaitForSeconds(waitTime);
		m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
	}

	/// <summary>
	/// Chases the player until within the drain circle or the move time ends, then casts the drain
	/// mark and waits ATK_F_DRAIN_TIME. If the player is then inside the circle and not invincible,
	/// it plays the drain bullets and absorb effect and calls ExecDamage with -m_AbsorpVal.
	/// Otherwise it shows MISS and reports a dodge. Both paths end with the trigger and
	/// ATK_F_WAIT3.
	/// </summary>
	protected override IEnumerator ActionTypeAtkF()
	{
		cChaseEnemy boss = m_MakeMap.GetBoss();
		m_ActionRunning = true;

		m_Action = eAction.ACTION_ATTACK_F;

		// Once the per-turn limit is reached, the attack yields one frame, queues a random action
		// and ends. The count rises before any waiting, so a death during the approach still uses
		// a charge.
		if (ATK_F_DRAIN_NUM <= m_DrainNum) {
			yield return 0;
			m_NextAction = eAction.ACTION_RANDOM;
			m_ActionRunning = false;
			yield break;
		}
		m_DrainNum ++;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_F_START_WAIT1, ATK_F_START_WAIT2));

		// 技の動作が開始されるので、当たり判定を削除
		SetNotCollision2D(true);


		float v012 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_012);
		float v013 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_013);
		float v014 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_014);
		float v015 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_015);
		float v017 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_017);

		if (v012 <= 0) {
			v012 = 8f;		// 効果時間
			v013 = 2f;		// 回復スピード
			v014 = 1.5f;	// 吸い取り時間
			v015 = 5f;		// 吸い取り範囲
			v017 = 3f;
		}

		ATK_F_MOVE_TIME = Mathf.Clamp(v012, 0.01f, 20f);
		ATK_F_MOVE_SPEED = Mathf.Clamp(v013, 0.1f, 20f);
		ATK_F_DRAIN_TIME = Mathf.Clamp(v014, 0.1f, 20f);
		ATK_F_DRAIN_SCALE = Mathf.Clamp(v015, 0.01f, 10f);
		ATK_F_WAIT3 = Mathf.Clamp(v017, 0.01f, 10f);

		float time0 = ATK_F_MOVE_TIME;
		// Movement is computed in a space scaled 2.6 on x and 0.3 on z, and converted back with
		// the reciprocals.
		float sx = 2.6f;
		float rsx = 1f / sx;
		float sz = 0.3f;
		float rsz = 1f / sz;
		while (time0 > 0)
		{
			time0 -= Time.deltaTime;
			float x0 = m_X;
			float z0 = m_Z;
			float x1 = m_MakeMap.GetPlayerX();
			float z1 = m_MakeMap.GetPlayerZ();

			float dx = (x1 - m_X) * sx;
			float dz = (z1 - m_Z - m_MakeMap.GetBossZ()) * sz;
			Vector2 v = new Vector2(dx, dz);
			float vmag = v.magnitude;
			// The step is capped so the boss stops at ATK_F_RADIUS. Example: speed 2 at dt 0.02
			// gives f 0.2; with a scaled offset of (4, 3), vmag is 5, so m_X gains 0.8 * 0.2 / 2.6
			// and m_Z gains 0.6 * 0.2 / 0.3 = 0.4. At vmag 2.4 the step shrinks to 0.1.
			float f = ATK_F_MOVE_SPEED0 * ATK_F_MOVE_SPEED * Time.deltaTime;
			if (vmag > ATK_F_RADIUS) {
				if (vmag - f < ATK_F_RADIUS) {
					f = vmag - ATK_F_RADIUS;
				}
				v *= (1f / vmag);
				m_X += v.x * f * rsx;
				m_Z += v.y * f * rsz;
			}

			Vector3 p2 = gameObject.transform.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
			Vector2 diff = new Vector2(p2.x, p2.z);

			// Ends the approach early once the player is within half of ATK_F_DRAIN_SCALE in the
			// boss's local X-Z plane; 2.5 with the default scale of 5.
			if (diff.magnitude < ATK_F_DRAIN_SCALE * .5f)
			{
				break;
			}

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		if (m_Aria_Demo_00Org != null) {
			GameObject aria_demo = GameObject.Instantiate(m_Aria_Demo_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			aria_demo.transform.parent = m_ControlObject.transform;
		}

		m_Anim.SetBool(STATE_ATTACK006B, true);
		PlayAudio(SE_MAGIC_CAST);

		m_CancelAttack = false;

		cChaseBullet0471 enemy = new cChaseBullet0471(m_MakeMap.gameObject);
		if (enemy != null)
		{
			enemy.m_Parent = m_MakeMap.GetBoss();
			// The mark's first phase is 30% of the drain time and its second phase the whole drain
			// time; it is centred on the boss at ATK_F_DRAIN_SCALE, the same value halved for the
			// hit test below.
			enemy.LIFE_TIME1 = ATK_F_DRAIN_TIME * 0.3f;
			enemy.LIFE_TIME2 = ATK_F_DRAIN_TIME;
			GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_F_MARK_POSY, m_Z + m_MakeMap.GetBossZ(), ATK_F_DRAIN_SCALE);
			if (obj == null)
			{
				enemy = null;
			}
			else
			{
				mbChaseLight cl = obj.GetComponentInChildren<mbChaseLight> ();
				if (cl != null) {
					cl.m_Target = m_MakeMap.ChasePlayer.GetPlayer();
				}

				m_MakeMap.AddBullets(enemy);
			}
		}

		StartCoroutine(ActionTypeAtkF1(ATK_F_TUTORIAL));

		float time1 = ATK_F_DRAIN_TIME;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}
		m_Anim.SetBool(STATE_ATTACK006B, false);

		bool isin = false;
		float mag = 0f;

		// The drain counts only when InvincibleCount is exactly 0. Otherwise isin stays false and
		// mag stays 0, so the player gets the MISS branch, and the negative zan reports a near
		// dodge.
		if (m_MakeMap.ChasePlayer.InvincibleCount == 0f) {
			Vector3 p1 = m_MakeMap.GetPlayer().transform.position;
			Vector3 p2 = gameObject.transform.InverseTransformPoint(p1);
			Vector2 diff = new Vector2(p2.x, p2.z);
			mag = diff.magnitude;
			isin = mag < ATK_F_DRAIN_SCALE * 0.5f;
		}

		GameObject drainGetObj = null;

		if(isin)
		{
			// Zeroed here so the amount later passed to ExecDamage reflects only what is set
			// during this drain.
			m_AbsorpVal = 0L;
			PlayAudio(SE_MAGIC_CIRCLE);

			{
				cChaseBullet0473 enemy2 = new cChaseBullet0473(m_MakeMap.gameObject);
				if (enemy2 != null)
				{
					GameObject obj = enemy2.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_F_DRAIN_Y0, m_Z);
					if (obj == null)
					{
						enemy2 = null;
					}
					else
					{
						m_MakeMap.AddBullets(enemy2);
					}
				}
			}

			time1 = ATK_F_WAIT1A;
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;
				yield return StartCoroutine(ActionDeadCheck());
				if(m_NextAction == eAction.ACTION_DEAD)
					yield break;
			}

			PlayAudio(SE_DRAIN_LOOP);

			cChaseBullet0474 enemy2b = new cChaseBullet0474(m_MakeMap.gameObject);
			if (enemy2b != null)
			{
				enemy2b.m_ParentObj = gameObject;
				enemy2b.LIFE_TIME1 = ATK_F_DRAIN_T1;
				enemy2b.LIFE_TIME2 = ATK_F_DRAIN_T2;
				enemy2b.LIFE_TIME3 = ATK_F_DRAIN_T3;
				enemy2b.TARGET_Y = ATK_F_DRAIN_Y1;
				GameObject obj = enemy2b.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0, m_Z);
				if (obj == null)
				{
					enemy2b = null;
				}
				else
				{
					m_MakeMap.AddBullets(enemy2b);
				}
			}

			// Waits through the drain bullet's rise and fall plus the stop pause; 0.7 + 0.75 + 0.1
			// = 1.55 s with defaults.
			time1 = ATK_F_DRAIN_T1 + ATK_F_DRAIN_T3 + ATK_F_WAIT1B;
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;
				yield return StartCoroutine(ActionDeadCheck());
				if(m_NextAction == eAction.ACTION_DEAD)
					yield break;
			}

			Transform emitter = boss.GetEmitter().transform;
			if (m_Drain_getOrg != null) {
				// ボスが生命エネルギーを吸い取ったエフェクトを発生させる
				drainGetObj = Instantiate(m_Drain_getOrg, emitter.position, emitter.rotation) as GameObject;
				if (drainGetObj != null) {
					// ボスに接続させる
					drainGetObj.transform.parent = emitter;
					PlayAudio(SE_RECOVER);

					cChaseEnemy boss2 = m_MakeMap.GetBoss();
					boss2.DamageType = cChaseAttackInfo.eEffectType.ABSORB;
					// Marks the boss's damage type as ABSORB and passes the negated amount; this
					// runs only when the absorb effect was created. A non-negative m_AbsorpVal
					// becomes a non-positive damage value, so ExecDamage plays no hit sound.
					ExecDamage(-m_AbsorpVal, 0);
				}
			}

			StopAudio(SE_DRAIN_LOOP);
		}
		else
		{
			cChaseNamePanel cmp = new cChaseNamePanel();
			Vector3 missPos = gameObject.transform.position + Vector3.up * ATK_F_MISS_Y;
			// Converts the point above the boss to screen coordinates centred on the screen
			// middle. Example: on a 1920x1080 screen, pixel (960, 700) becomes (0, 160).
			Vector3 sp = cChaseCamera.TrueCamera.camera.WorldToScreenPoint(missPos);
			float x = sp.x - cChaseCamera.TrueCamera.camera.pixelWidth * 0.50f;
			float y = sp.y - cChaseCamera.TrueCamera.camera.pixelHeight * 0.50f;
			cmp.generateObj(new Vector3(x, y, -101), ATK_F_MISS_NAME);

			PlayAudio(SE_MISS);

			// Gap between the player and the edge of the drain circle, compared with ATK_F_COOL to
			// choose the dodge kind.
			float zan = mag - ATK_F_DRAIN_SCALE * .5f;
			if (zan > ATK_F_COOL) {
				m_MakeMap.incNiceDodgeCount(false, false);
			} else {
				m_MakeMap.incNiceDodgeCount(true, false);
			}

			time1 = ATK_F_WAIT2;
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;
				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if(m_NextAction == eAction.ACTION_DEAD)
					yield break;
			}
		}
		// Fired on both the drain and the miss path to end the pose.
		m_Anim.SetTrigger(STATE_ATTACK006T);

		time1 = ATK_F_WAIT3;
		while(time1 > 0)
		{
			time1 -= Time.deltaTime;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD)
				yield break;
		}

		if (drainGetObj != null) {
			Destroy(drainGetObj);
			drainGetObj = null;
		}

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 技の動作が終わるので、当たり判定をつける
		SetNotCollision2D(false);

		m_ActionRunning = false;
	}

	// *** 逃げる ***
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;

		m_Action = eAction.ACTION_DEAD;

		MoveZ(m_LastZ, 0.5f);
		yield return 0;

		// 死亡時の演出処理
		if (cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null)
		{
			GameObject obj = Instantiate(m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj.transform.parent = m_ControlObject.transform;
		}

		// Setting reverse and m_DoStart replays each child fade effect backwards.
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (var e in efs)
		{
			e.reverse = true;
			e.m_DoStart = true;
		}

		float time1 = 10f;
		while (time1 > 0)
		{
			time1 -= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		m_ActionRunning = false;
	}

	/// <summary>
	/// After the base update, keeps the yaw at 0 while m_AimBaseRate is 0 or the enemy's HP is 0.
	/// Otherwise, when m_AimRate is above 0, it turns m_ControlObject toward the player. Attacks
	/// set m_AimRate to 0 to take over the yaw themselves.
	/// </summary>
	public override void Update()
	{
		base.Update();

		if(m_MakeMap == null) return;

		if (m_AimBaseRate == 0 || cBattleParam.instance.enemy.hp == 0) {
			m_LastYdeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0, 0f, 0);
		} else {
			if (m_AimRate > 0f) {
				// プレイヤーの位置を取得
				Vector3 p1 = m_MakeMap.GetPlayer().transform.position;
				Vector3 p = m_ControlObject.transform.parent.InverseTransformPoint(p1);

				// プレイヤーの位置が向いている方向取得
				float rad = Mathf.Atan2(-p.z, p.x);
				// Same angle formula as CheckAtkC, with the player taken in the local space of
				// m_ControlObject's parent.
				float ydeg = rad * Mathf.Rad2Deg - 90;
				// 値の補正処理
				if (ydeg > m_LastYdeg + 180) {
					ydeg -= 360;
				} else if (ydeg < m_LastYdeg - 180) {
					ydeg += 360;
				}

				// The turn covers 15 * deltaTime of the remaining angle per frame, scaled by
				// m_AimRate, so m_AimRate 0.5 halves the speed.
				ydeg = Mathf.Lerp(m_LastYdeg, ydeg, Mathf.Clamp01(15 * Time.deltaTime) * m_AimRate);
				// Wraps the result back into -180..180 so m_LastYdeg stays comparable with the
				// next frame's target.
				if (ydeg > 180) {
					ydeg -= 360;
				} else if (ydeg < -180) {
					ydeg += 360;
				}

				m_LastYdeg = ydeg;
				m_ControlObject.transform.localRotation = Quaternion.Euler(0, ydeg, 0);
			}
		}
	}

	/// <summary>
	/// Ramps m_AimRate from 0 to 1 over waitTime seconds; with waitTime of zero or less the loop is
	/// skipped and m_AimRate keeps its current value.
	/// </summary>
	private IEnumerator ActionAimOn(float waitTime)
	{
		float time1 = waitTime;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01(1.0f - time1 / waitTime);
			yield return 0;
		}
	}

	/// <summary>
	/// Zeroes the aim and yaw before the base restart. It then waits until animator layer 0 is in
	/// Base Layer.Run_Normal and starts the aim ramp without waiting for it to finish.
	/// </summary>
	protected override IEnumerator ActionTypeRestart()
	{
		m_AimRate = 0f;
		m_LastYdeg = 0;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0, m_LastYdeg, 0);
		yield return StartCoroutine(base.ActionTypeRestart());
		if (m_Anim != null)
		{
			while (!m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run_Normal"))
			{
				yield return 0;
			}
		}
		StartCoroutine(ActionAimOn(ATK_RS_AIMON_TIME));
	}
}
