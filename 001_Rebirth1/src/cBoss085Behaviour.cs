/*
 * Runs one chase-mode boss as a cBossBehaviour subclass. It loads shared effect and sound prefabs
 * once, keeps the boss's control object turned toward the player, and provides six attack
 * coroutines plus death and restart sequences. Each attack override reads tuning values from the
 * stage table, falling back to built-in defaults when the first value is 0 or less. It then waits
 * through the inherited approach helpers, calls SetNotCollision2D(true), and runs a worker
 * coroutine that spawns bullets or effects. Afterwards it calls SetNotCollision2D(false) and
 * returns to ACTION_RANDOM if nothing else was requested meanwhile. Workers reset the shared
 * counters BulletNum and BulletCount and the closest-approach value DistanceMin, wait for the
 * counters to reach zero, and use DistanceMin to choose the incNiceDodgeCount call; Update and the
 * aim coroutines share m_AimRate and m_LastYdeg to fade yaw tracking in and out.
 */
using UnityEngine;
using System.Collections;

public class cBoss085Behaviour : cBossBehaviour
{
	#region member_variable
	/// <summary>
	/// Folder prefix joined with file names in preload to load the cold-breath, ice-sword, tornado,
	/// attack-mark and harbinger prefabs; the magic-aria prefab is loaded from its own full path.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss022_Type001/";
	/// <summary>
	/// Reset value for m_DistanceMin before each volley; it is larger than any distance an attack
	/// records, so if it is still 10000 when scoring runs, the incNiceDodgeCount(false,false)
	/// branch is taken.
	/// </summary>
	private const float LARGE_NUM = 10000f;

    // -----------------------------
    public string STATE_RUN_NORMAL_DIR = "Run_Normal_dir";
    /// <summary>
    /// Animator names: STATE_RUN_NORMAL_DIR is a float parameter driven by ActionTypeDir and held
    /// at 0 outside the run state. The ATTACK names are fired with SetTrigger, each attack firing
    /// its own trigger more than once to step through phases. STATE_RESTART is copied into
    /// TR_RESTART_ENEMY in Start.
    /// </summary>
    public string STATE_ATTACK001 = "Attack001";
    public string STATE_DAMAGE = "Damage";
    public string STATE_DEATH = "Death";
    public string STATE_RESTART = "Chase_Restart_Enemy";
    public string STATE_ATTACK002 = "Attack002";
    public string STATE_ATTACK003 = "Attack003";
    public string STATE_ATTACK004 = "Attack004";
    public string STATE_ATTACK004_DIR = "Attack004_dir";
    public string STATE_ATTACK005 = "Attack005";
    public string STATE_ATTACK006 = "Attack006";
    /// <summary>
    /// Prefab name of the sound object loaded in preload from the boss SE folder; the SE_ strings
    /// below are clip keys for PlayAudio and StopAudio, and the spear-spin, breath and storm loop
    /// keys are stopped explicitly when their phase ends.
    /// </summary>
    public string SE_DATA = "bo_022001";
    public string SE_MOVE_LOOP = "se_chase_shiva_move_loop";
    public string SE_ICE_PILLAR = "se_chase_shiva_pillar";
    public string SE_ICE_PILLAR_SMASH = "se_chase_shiva_pillar_smash";
    public string SE_SPAIR_MAKE = "se_chase_shiva_spair_make";
    public string SE_SPAIR_SPIN_LOOP = "se_chase_shiva_spair_spin_loop";
    public string SE_SPAIR_SHOT = "se_chase_shiva_spair_shot";
    public string SE_SPAIR_FALL = "se_chase_shiva_spair_fall";
    public string SE_SPAIR_HIT = "se_chase_shiva_spair_hit";
    public string SE_ROCK_MAKE = "se_chase_shiva_rock_make";
    public string SE_ROCK_FALL = "se_chase_shiva_rock_fall";
    public string SE_ROCK_HIT = "se_chase_shiva_rock_hit";
    public string SE_ROCK_BREATH_LOOP = "se_chase_shiva_breath_loop";
    public string SE_ROCK_SWORD_MAKE = "se_chase_shiva_sword_make";
    public string SE_ROCK_SWORD_HIT = "se_chase_shiva_sword_hit";
    public string SE_ROCK_STORM_LOOP = "se_chase_shiva_storm_loop";
    public string SE_SWORD_HIT = "se_sword_hit_02";

    // ------------------------------
    public float WALL_ATTACK_LIMIT; //−4m　< map < 4m
    public float WALL_ATTACK_RADIUS = 1.0f; //半径1m
	/// <summary>
	/// Passed to the inherited ActionWaitZ as the first step of every attack, before WaitForRun.
	/// </summary>
	public float ACTION_WAIT = 0.5f; //画面内移動ウェイト

    // ------------------------------
    private Vector3 SEMI_CENTER_BOSS = new Vector3(-2, 1.5f, 0);
    /// <summary>
    /// Together with SEMI_CENTER_BOSS, the player's semi-auto box that attack D restores after
    /// swapping in ATK_D_SEMI_CENTER and ATK_D_SEMI_SIZE.
    /// </summary>
    private Vector3 SEMI_SIZE_BOSS = new Vector3(7, 3.8f, 5);

	// アタック001 ------------------------------
    public float ATK_A_POS_Z1 = 26;
	/// <summary>
	/// With ATK_A_POS_Z1, the target and speed handed to ActionMoveZ before the pillars start.
	/// </summary>
	public float ATK_A_POS_SPD1 = 0.5f;
    /// <summary>
    /// Pillar spawn bounds: a pillar is placed only when its map X is strictly inside
    /// ±ATK_A_LIMIT_X and its map Z is above ATK_A_LIMIT_Z, and the first ring with no pillar
    /// inside ends the volley.
    /// </summary>
    public float ATK_A_LIMIT_X = 2.7f;
    public float ATK_A_LIMIT_Z = 5;
	/// <summary>
	/// Delay, counted from the first Attack001 trigger, before the action guide ATK_A_TUTORIAL_MARK
	/// is shown.
	/// </summary>
	public float ATK_A_TUTORIAL = 0.5f;
	public Rebirth1.Chase.eActionGuide ATK_A_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;
	/// <summary>
	/// Y handed to cChaseBullet0851.EntryDirect for every pillar.
	/// </summary>
	public float ATK_A_EF_POS_Y;
	/// <summary>
	/// The harbinger effect appears ATK_A_EF_TIME1 seconds after the first trigger and is destroyed
	/// ATK_A_EF_TIME2 seconds later.
	/// </summary>
	public float ATK_A_EF_TIME1 = 0.5f;
	public float ATK_A_EF_TIME2 = 3f;
	public float ATK_A_WAIT0 = 1; //中心に集まる
	public float ATK_A_WAIT1 = 1; //wait
	public float ATK_A_WAIT1B = 0.5f; //wait
	/// <summary>
	/// Halved with integer division to centre the fan: with 5 marks halfNum is 2, so offsets run
	/// from -2 to +2 times ATK_A_EF_ANGLE; with 4 they run from -2 to +1.
	/// </summary>
	public int ATK_A_EF_NUM = 5; //放物数量
    public float ATK_A_EF_START = 1; //距離開始（m）
    public float ATK_A_EF_LENGTH = 15; //距離修正（m）
	/// <summary>
	/// This field and the other A fields assigned in ActionTypeAtkA are overwritten each time the
	/// attack starts, so the fallback values that matter live in that method's default block.
	/// </summary>
	public float ATK_A_EF_ANGLE = 45;  //角度
	public float ATK_A_EF_INT_TIME = 0.3f; //Time
	public float ATK_A_EF_INT_LEN = 2; //Length
	public float ATK_A_WAIT2 = 3; //終了まで待ち時間
	public float ATK_A_SLIP_RATE = 70; //　汚染確率※
	public float ATK_A_SLIP_TIME = 10; //　汚染時間
	public float ATK_A_SLIP_INTERVAL = 1.5f; //　汚染間隔
	public float ATK_A_SLIP_DAMAGE = 100; //汚染ダメージ（精神攻撃力）
	/// <summary>
	/// Compared with DistanceMin after the volley: a value above it calls
	/// incNiceDodgeCount(false,false), a value above 0 up to it calls
	/// incNiceDodgeCount(true,false), and 0 or less makes no call; the B to F COOL fields work the
	/// same way.
	/// </summary>
	public float ATK_A_COOL = 2.5f; //クールタイム（回避ボーナス判定秒）以内なら連続回避、0以内なら踏みつけ
	public float ATK_A_AIMOFF_TIME = 1; //aimのOff時間
	public float ATK_A_AIMON_TIME = 1; //aimのOn時間
	public float ATK_A_START_WAIT1 = 3; //開始時のAuraLight光弱化開始時間
	public float ATK_A_START_WAIT2 = 2; //開始時のAuraLight光弱化時間
	public float ATK_A_MARK_Y = 0.2f; //Pillarの地面からの高さ
	
    // ------------------------------
    private int m_BulletNum;

    // アタック002 ------------------------------
    public float ATK_B_WAIT0 = 1;
    public float ATK_B_POS_Z1 = 70; //位置補正
    public float ATK_B_POS_Z2 = 30; //位置補正
	public float ATK_B_TUTORIAL = 0.5f;
	public Rebirth1.Chase.eActionGuide ATK_B_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;
	/// <summary>
	/// Negative, so ActionTypeAtkB3 snapshots the player 0.1 s before ATK_B_EF_TIME1, the moment
	/// ActionTypeAtkB5 reads m_PlayerX and m_PlayerZ when both start together.
	/// </summary>
	public float ATK_B_LOCKON_TIME = -0.1f; //ターゲティングマーク切り替えまでの時間
	public float ATK_B_EF_AREA = 1.5f; //アーク半径
	public float ATK_B_EF_POS_Y;
	public float ATK_B_EF_OFFSET = 2; //オフセット(m)
	public float ATK_B_EF_ROT_SPEED = 100; //回転速度
	public float ATK_B_EF_TOP_Y = 20; //上端
	public float ATK_B_EF_BOTTOM_Y = -1; //下端
	public int ATK_B_EF_NUM = 1; //効果数
	public float ATK_B_EF_FIRE_INT = 0.2f; //発生時間ずれ
	public float ATK_B_EF_TIME0 = 0.5f; //回転開始
	public float ATK_B_EF_TIME1 = 3; //回転入り待ち時間
	/// <summary>
	/// Extra delays after the first and second Attack002 triggers in ActionTypeAtkB4; at their
	/// default 0 the triggers fall at 0, ATK_B_EF_TIME1 and ATK_B_EF_TIME1 + ATK_B_EF_TIME2.
	/// </summary>
	public float ATK_B_EF_TIME1B;
	public float ATK_B_EF_TIME2 = 2; //回転待ち時間
	public float ATK_B_EF_TIME2B;
    /// <summary>
    /// Gap between spear launches: the spear in slot posIdx gets an extra posIdx ×
    /// ATK_B_EF_INTERVAL in its WAIT2, so consecutive slots launch 0.7 s apart by default.
    /// </summary>
    public float ATK_B_EF_INTERVAL = 0.7f; //発射間隔(s)
	public float ATK_B_EF_TIME3 = 1; //発射前待ち時間
	public float ATK_B_EF_TIME4 = 1; //発射時間
	public float ATK_B_EF_TIME5 = 1; //発射後待ち時間
	/// <summary>
	/// Divides ATK_B_EF_TIME4 together with ATK_B_EF_SPEED to give each spear's WAIT4: 1 / (1 × 15)
	/// ≈ 0.067 s by default.
	/// </summary>
	public float ATK_B_EF_SPEED0 = 1; //遅延係数
    public float ATK_B_EF_SPEED = 15; //発射速度
	public float ATK_B_WAIT2 = 3; //終了まで待ち時間
	public float ATK_B_SLIP_RATE = 70; //　汚染確率※
	public float ATK_B_SLIP_TIME = 10; //　汚染時間
	public float ATK_B_SLIP_INTERVAL = 1.5f; //　汚染間隔
	public float ATK_B_SLIP_DAMAGE = 100; //汚染ダメージ（精神攻撃力）
	public float ATK_B_EF_SPEED2 = 10; //　発射速度
	public float ATK_B_COOL = 2.5f; //クールタイム（回避ボーナス判定秒）以内なら連続回避、0以内なら踏みつけ
	public float ATK_B_START_WAIT1 = 3; //開始時のAuraLight光弱化開始時間
	public float ATK_B_START_WAIT2 = 2; //開始時のAuraLight光弱化時間
	public float ATK_B_MARK_SCALE = 1; //マーキングサイズ
	public float ATK_B_MARK_Y = 0.1f; //マーキング地面からの距離
	/// <summary>
	/// These two lifetimes go both to the spears (MARK_TIME2, MARK_TIME3) and to the ground mark in
	/// ActionTypeAtkB5 (LIFE_TIME2, LIFE_TIME3), keeping both timelines in step.
	/// </summary>
	public float ATK_B_LIFE_TIME2 = 7f / 6f; //まく時間
	public float ATK_B_LIFE_TIME3 = 1f / 6f; //まいて残る時間

    // ------------------------------
    public float m_PlayerZ; //プレイヤー位置(現在値)
    /// <summary>
    /// Player position captured once by ActionTypeAtkB3 and read by ActionTypeAtkB5 as the mark
    /// spot, so the mark stays where the player was at lock-on.
    /// </summary>
    public float m_PlayerX; //プレイヤー位置(現在値)
    /// <summary>
    /// Only outside access to the volley counter; each worker sets it to 0 before spawning and then
    /// waits frame by frame while it is above 0, so anything that raises it must lower it again or
    /// the attack never ends.
    /// </summary>
    public int BulletNum
    {
        get { return m_BulletNum; }
        set { m_BulletNum = value; }
    }
    /// <summary>
    /// Second counter, read only by attack B: the spear-spin loop sound stops once it is 0 or less,
    /// before the wait on BulletNum.
    /// </summary>
    private int m_BulletCount;
    public int BulletCount
    {
        get { return m_BulletCount; }
        set { m_BulletCount = value; }
    }
    // ------------------------------

    // アタック003 ------------------------------
    public float ATK_C_WAIT1 = 0.95f; //ウェイト時間
    public float ATK_C_POS_Z1 = 70; //位置補正
	public float ATK_C_TUTORIAL = 0.5f;
	public Rebirth1.Chase.eActionGuide ATK_C_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;
	/// <summary>
	/// Added to ATK_C_EF_TIME1 in ActionTypeAtkC3, so the second Attack003 trigger fires 2.5 - 0.7
	/// = 1.8 s after that helper starts with default values.
	/// </summary>
	public float ATK_C_EF_TIME2 = -0.7f;
	public float ATK_C_EF_INTERVAL = 0.7f; //発射間隔(s)
	public int ATK_C_EF_NUM = 4; //発射数
	public float ATK_C_EF_TIME1 = 2.5f; //回転待ち時間
	public float ATK_C_EF_SPEED0 = 1; //遅延係数
	public float ATK_C_EF_SPEED = 5; //発射速度
	public float ATK_C_WAIT2 = 3; //終了まで待ち時間
	public float ATK_C_SLIP_RATE = 70; //　汚染確率※
	public float ATK_C_SLIP_TIME = 10; //　汚染時間
	public float ATK_C_SLIP_INTERVAL = 1.5f; //　汚染間隔
	public float ATK_C_SLIP_DAMAGE = 100; //汚染ダメージ（精神攻撃力）
	public float ATK_C_COOL = 2.5f; //クールタイム（回避ボーナス判定秒）以内なら連続回避、0以内なら踏みつけ
	/// <summary>
	/// Grid for the rocks: columns = (int)(ATK_C_EF_X2 × 2 / ATK_C_GAP_X) = (int)(4 / 0.769) = 5
	/// and rows = (int)((23 - 12) / 6.666) = 1 with these values, giving 5 cells.
	/// </summary>
	public float ATK_C_EF_X2 = 2; //X最大値（一列なら0）
    public float ATK_C_EF_Z1 = 12; //Z最小値
    public float ATK_C_EF_Z2 = 23; //Z最大値
    public float ATK_C_SHADOW_A = 0.1f;
    public float ATK_C_SHADOW_B = 8;
    public float ATK_C_GAP_X = 0.769f; //間隔値
    public float ATK_C_GAP_Z = 6.666f; //間隔値
    public float ATK_C_EF_WAIT1 = 0.95f; //ウェイト
	public float ATK_C_COLLISION_SCALE = 4.5f; //Collisionサイズ
	public float ATK_C_COLLISION_RADIUS = 0.5f; //Collision半径
	public float ATK_C_JUDGE_TIME = 2; //判定時間
	public float ATK_C_DOSIN_WAIT = 1; //戦闘不能まで待ち時間
	public float ATK_C_START_WAIT1 = 3; //開始時のAuraLight光弱化開始時間
	public float ATK_C_START_WAIT2 = 2; //開始時のAuraLight光弱化時間

    // アタック004 ------------------------------
	public float ATK_D_POS_Z0_SPEED = 0.5f;
	/// <summary>
	/// Z target and speed for ActionMoveZ0 before the breath starts.
	/// </summary>
	public float ATK_D_POS_Z0 = 26;
    /// <summary>
    /// Added to GetPlayerOffset() - GetBossZ() to give the m_Z the boss is held at while breathing.
    /// </summary>
    public float ATK_D_POS_Z = 33;
    public float ATK_D_KEY_WAIT = 0.4f;
    public float ATK_D_WAIT1 = 0.25f;
    public float ATK_D_WAIT2 = 5f;
    /// <summary>
    /// Breath timeline in ActionTypeAtkD1: the storm spawns after STORM_TIME1, stays active for
    /// STORM_TIME2 while the Attack004_dir blend rises from 0 to 1, then its colliders are switched
    /// off and it is destroyed STORM_TIME3 later: 1.9, 3.8 and 5.3 s with these values.
    /// </summary>
    public float ATK_D_STORM_TIME1 = 1.9f;
    public float ATK_D_STORM_TIME2 = 1.9f;
    public float ATK_D_STORM_TIME3 = 1.5f;
	public float ATK_D_AIMOFF_TIME = 1; //aimのOff時間
	public float ATK_D_AIMON_TIME = 1; //aimのOn時間
	public float ATK_D_TUTORIAL = 0.5f;
	public Rebirth1.Chase.eActionGuide ATK_D_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.SLIDE;
	public float ATK_D_SLIP_RATE = 70; //　汚染確率※
	public float ATK_D_SLIP_TIME = 10; //　汚染時間
	public float ATK_D_SLIP_INTERVAL = 1.5f; //　汚染間隔
	public float ATK_D_SLIP_DAMAGE = 100; //汚染ダメージ（精神攻撃力）
	public float ATK_D_COOL = 2.5f; //クールタイム（回避ボーナス判定秒）以内なら連続回避、0以内なら踏みつけ
	public float ATK_D_START_WAIT1 = 3; //開始時のAuraLight光弱化開始時間
	public float ATK_D_START_WAIT2 = 2; //開始時のAuraLight光弱化時間
	/// <summary>
	/// Player semi-auto box used only during attack D.
	/// </summary>
	public Vector3 ATK_D_SEMI_CENTER = new Vector3(0, 1.5f, 0);
	public Vector3 ATK_D_SEMI_SIZE = new Vector3(3, 3.8f, 3);
	
	// アタック005 ------------------------------
	public float ATK_E_WAIT0 = 1; //Idle時間
	public float ATK_E_WAIT1 = 1; //Sword発生時間
	/// <summary>
	/// ATK_E_WAIT1 is the pause after the sword appears; ATK_E_WAIT1MIN is the shortest the charge
	/// phase may last, even when the charge stops early.
	/// </summary>
	public float ATK_E_WAIT1MIN = 1; //Sword発生時間
	public float ATK_E_TUTORIAL = 0.5f;
	public Rebirth1.Chase.eActionGuide ATK_E_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;
	/// <summary>
	/// Multiplies the clamped stage speed in ActionTypeAtkE, so ATK_E_SPEED ends up as the stage
	/// value clamped to 0.1..5 times ATK_E_SPEED0.
	/// </summary>
	public float ATK_E_SPEED0 = 1; //Speed遅延係数
	public float ATK_E_SPEED = 5; //移動速度
	public float ATK_E_TIME1 = 5; //攻撃構え～攻撃開始時間
	public float ATK_E_TIME1B = 0.2f; //攻撃構え～攻撃開始時間
	public float ATK_E_WAIT2 = 3; //終了まで待ち時間
	public float ATK_E_SLIP_RATE = 70; //　汚染確率※
	public float ATK_E_SLIP_TIME = 10; //　汚染時間
	public float ATK_E_SLIP_INTERVAL = 1.5f; //　汚染間隔
	public float ATK_E_SLIP_DAMAGE = 100; //汚染ダメージ（精神攻撃源）
	public float ATK_E_COOL = 2.5f; //クールタイム（回避ボーナス判定秒）以内なら連続回避、0以内なら踏みつけ
	/// <summary>
	/// Distance, in the scaled plane the charge measures in, at which the charge stops short of the
	/// player.
	/// </summary>
	public float ATK_E_AREA = 2.5f; //破裂エリアレンジ
	public float ATK_E_BREAK_TIME1 = 1; //攻撃開始～攻撃破裂時間
	public float ATK_E_BREAK_TIME2 = 1.5f; //Sword消滅時間
	public float ATK_E_START_WAIT1 = 3; //開始時のAuraLight光弱化開始時間
	public float ATK_E_START_WAIT2 = 2; //開始時のAuraLight光弱化時間
	/// <summary>
	/// Local offset under m_ControlObject of the helper whose position becomes the burst bullet's
	/// spawn point; ATK_E_SWORD_ROT is the sword's local Euler rotation in the hand.
	/// </summary>
	public Vector3 ATK_E_BURST_POS = new Vector3(0, 0, 1.86f);
	public Vector3 ATK_E_SWORD_ROT = new Vector3(90, 0, 0);
	
	// アタック006 ------------------------------
	public float ATK_F_WAIT0 = 1; //エフェクト表示までの時間
    public float ATK_F_POS_Z1 = 70; //位置補正
    public float ATK_F_POS_Z1_SPEED = 0.5f;
	public float ATK_F_TUTORIAL = 0.5f;
	public Rebirth1.Chase.eActionGuide ATK_F_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;
	public float ATK_F_EF_TIME = 1; //竜巻発生までの時間
    /// <summary>
    /// ATK_F_EF_SIZE0 and ATK_F_SPEED0 multiply the clamped stage values, so a stage size of 1
    /// yields ATK_F_EF_SIZE = 2.
    /// </summary>
    public float ATK_F_EF_SIZE0 = 2; //エフェクトサイズ
    public float ATK_F_EF_SIZE = 1; //エフェクトサイズ
    public float ATK_F_EF_LIFE = 2; //竜巻エフェクト持続時間
    public float ATK_F_SPEED0 = 1; //移動スピード
    public float ATK_F_SPEED = 3; //移動スピード
    public float ATK_F_WAIT2 = 3; //起動時間
    public float ATK_F_SLIP_RATE = 70; //　汚染確率※
    public float ATK_F_SLIP_TIME = 10; //　汚染時間
    public float ATK_F_SLIP_INTERVAL = 1.5f; //　汚染間隔
    public float ATK_F_SLIP_DAMAGE = 100; //汚染ダメージ（精神攻撃力）
    /// <summary>
    /// Tornado dodge threshold, widened by half the effect size at scoring: 0.5 + 2 × 0.5 = 1.5
    /// with default sizes.
    /// </summary>
    public float ATK_F_COOL = 0.5f; //クールタイム（回避ボーナス判定秒）以内なら連続回避、0以内なら踏みつけ
    public float ATK_F_EF_FADE = 1; //エフェクト効果が消滅するまでの時間
    public float ATK_F_START_WAIT1 = 3; //開始時のAuraLight光弱化開始時間
    public float ATK_F_START_WAIT2 = 2; //開始時のAuraLight光弱化時間
    /// <summary>
    /// The boss stops homing while its scaled distance to the player is at or below this, but the
    /// tornado phase still runs until ATK_F_EF_LIFE expires.
    /// </summary>
    public float ATK_F_AREA = 1.5f; //ホーミング停止エリアレンジ
    // ------------------------------

    // リスタート時 ------------------------------
	public float ATK_RS_WARP_TIME = 0.5f; //ワープ構え時間
	public float ATK_RS_WARP_LIFE = 3; //ワープ武器残り時間
	/// <summary>
	/// Length of the aim ramp started at the end of ActionTypeRestart.
	/// </summary>
	public float ATK_RS_AIMON_TIME = 0.2f;

	//　その他------------------------------
	private float m_DistanceMin = 10000;
	/// <summary>
	/// Closest player approach recorded in an attack: workers reset it to LARGE_NUM, attack F
	/// lowers it to the tornado distance, and attacks D and F set it to 0 when DamageCameraCount or
	/// BarrierWaitCount is positive, which also stops further ailment rolls.
	/// </summary>
	public float DistanceMin
	{
		get { return m_DistanceMin; }
		set { m_DistanceMin = value; }
	}
	public float DISTANCE_OFFSET = 5; //BossとPlayerがこの距離以上進んでたら失敗
	public float TAIL_LENGTH = 1;
	/// <summary>
	/// Gain applied to the projected movement rate and step handed to ApproximateValue in
	/// ActionTypeDir.
	/// </summary>
	public float DIR_RATE = 0.1f;
	public float DIR_STEP = 1;

    /// <summary>
    /// Static, so shared by every instance: once set, preload skips the effect prefabs and bullet
    /// classes until unload clears it.
    /// </summary>
    private static bool m_Loaded = false;

    /// <summary>
    /// Static SE prefab; loaded again on every preload call that has a map, even when m_Loaded is
    /// set.
    /// </summary>
    private static GameObject m_SeObjOrg = null;

    // アタック001 ------------------------------
    private static GameObject m_Aria_Demo_00Org = null; //全般攻撃予兆エフェクト
    /// <summary>
    /// Static effect prefabs shared by all instances, loaded in preload and cleared in unload; the
    /// attacks Instantiate copies of them.
    /// </summary>
    private static GameObject m_ColdBreath_00Org = null;
    private static GameObject m_IceSword_00Org = null;
    private static GameObject m_Tornado_00Org = null;
    private static GameObject m_AttackMark_00Org = null;
    private static GameObject m_FrozenNovaHarbinger_00rg = null;

    // 特殊
    private bool m_ActionC1done = false;
    /// <summary>
    /// Live breath and sword instances; each is destroyed and set back to null by the coroutine
    /// that created it.
    /// </summary>
    GameObject m_StormObj = null;
    GameObject m_IceSwordObj = null;
    /// <summary>
    /// Hand transform the ice sword is parented to in ActionTypeAtkE1, so it must be assigned
    /// whenever the sword prefab is loaded.
    /// </summary>
    public GameObject m_HandPosObj = null;
    public GameObject m_RightHandObj = null;
    /// <summary>
    /// Taken from the map's boss in Start; its local yaw is what Update, ActionAimOff and
    /// ActionTypeRestart rotate, and the harbinger, pillar marks, burst helper and tornado are
    /// parented to it so they turn with it.
    /// </summary>
    GameObject m_ControlObject = null; //コントロールオブジェクト
    // ------------------------------------------------------------

    private float m_LastZ = 0; //Boss死亡時のZ位置
	#endregion
 
	// 特殊Action
	IEnumerator ActionTypeDir()//進行しているかどうか判別し、そのつど変数に格納
	{
		// Runs for the boss's whole life from Start: in STATE_RUN_NORMAL it measures each frame's
		// movement in scaled units (X times lane size, Z times 0.3), projects it onto the facing
		// axis and writes the smoothed result to STATE_RUN_NORMAL_DIR; in any other state the
		// parameter is held at 0.
		float sx = m_MakeMap.GetLaneSize();
		float sz = 0.3f;
		float rsx = 1f/sx;
		float rsz = 1f/sz;
		Vector3 eang = m_ControlObject.transform.localRotation.eulerAngles; 
		float theta = (eang.y + 180) * Mathf.Deg2Rad;
		float cth = Mathf.Cos (theta);
		float sth = Mathf.Sin (theta);
		// Seeds the previous position so the first measured step starts from the current spot, not
		// from the origin.
		float lastX = m_X * sx;
		float lastZ = m_Z * sz;
		
		float dir1 = 0;
		// One frame passes before the animator state is first read.
		yield return 0;
		while ( true )
		{
			while(!m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_RUN_NORMAL))
			{
				m_Anim.SetFloat(STATE_RUN_NORMAL_DIR,0);
				yield return 0;
			}
			while (m_Anim.GetCurrentAnimatorStateInfo (0).IsName (STATE_RUN_NORMAL)) {
				float time1 = Time.deltaTime;

				eang = m_ControlObject.transform.localRotation.eulerAngles;
				theta = (eang.y + 180) * Mathf.Deg2Rad;
				cth = Mathf.Cos (theta);
				sth = Mathf.Sin (theta);
				float x1 = m_X * sx;
				float z1 = m_Z * sz;
				// Projection on the axis at yaw + 180°, turned into a rate by dividing by frame
				// time, scaled by -DIR_RATE and clamped: at yaw 180° (cos 1, sin 0) a 0.5-unit X
				// step in 0.05 s gives -0.1 × 10 = -1.
				float dp = Mathf.Clamp (-DIR_RATE * ((x1 - lastX) * cth + (z1 - lastZ) * sth) / time1, -1.0f, 1.0f);
				// dir1 is passed by reference to cMakeMap.ApproximateValue with target dp and step
				// DIR_STEP, and the updated dir1 goes to the animator below.
				cMakeMap.ApproximateValue( ref dir1 , dp , DIR_STEP );
				
				lastX = x1;
				lastZ = z1;
				m_Anim.SetFloat (STATE_RUN_NORMAL_DIR, dir1);
				
				yield return 0;
			}
			yield return 0;
		}
	}
	
	
	
    // ---------------------------------------------------------------------
	IEnumerator PlayNa(string na, float waitTime)
	{
		// Counts waitTime down by frame time, then plays the clip; with waitTime 0 or less it
		// plays on the coroutine's first step without yielding.
		float time1 = waitTime;
		while( time1 > 0.0f)
		{
			time1 -= Time.deltaTime;
			yield return 0;
		}
		PlayAudio(na);
	}
	/// <summary>
	/// Same countdown as PlayNa, ending in PlayAudioForce instead of PlayAudio.
	/// </summary>
	IEnumerator PlayNaForce(string na, float waitTime)
	{
		float time1 = waitTime;
		while( time1 > 0.0f)
		{
			time1 -= Time.deltaTime;
			yield return 0;
		}
		PlayAudioForce(na);
	}

    // ------------------------
    public override void ExecDamage(long damageValue, int flag)
    {

        // ExecDamage1st returns the value that selects the branch below and fills hp_b, which is
        // what base.ExecDamage receives at the end instead of damageValue.
        long hp_b = 0;
        long val = ExecDamage1st(damageValue, ref hp_b);

		// Refreshes the enemy HP bar from the shared battle parameters on every call, including
		// calls with no damage.
		m_MakeMap.raceView.SetEnemyHp ( Rebirth1.GM.cBattleParam.instance.enemy.hp , Rebirth1.GM.cBattleParam.instance.enemy.hpMax );


        // Zero or negative damage skips both reactions but still reaches base.ExecDamage.
        if (damageValue <= 0)
        {
        }
        else if (val == 0)
        {
            // Only flag 0 plays the sword-hit sound; other flag values hit silently, in both
            // branches.
            if (flag == 0)
            {
                PlayAudio(SE_SWORD_HIT);
            }

            // A zero result counts as death: death animation, then the collision shutdown below.
            m_Anim.SetTrigger(STATE_DEATH);

            // Every cChaseCollision under the boss loses both lock-on flags and has its Collider
            // disabled, so none stays locked or keeps an active collider.
            cChaseCollision[] cc = GetComponentsInChildren<cChaseCollision>();
            foreach (cChaseCollision c in cc)
            {
                c.m_LockOn = false;
                c.m_LockOnNext = false;
                Collider cS = c.gameObject.GetComponent<Collider>();
                if (cS)
                {
                    cS.enabled = false;
                }
            }

            // Death Z that ActionTypeDead keeps passing to MoveZ.
            m_LastZ = m_Z;

			ChaseEnemy.Move2D.SetDirection(0,0);

            // Set before ExecDead; the end waits that check ACTION_DEAD then stop early, and the
            // end-of-attack handoff leaves this value in place.
            m_NextAction = eAction.ACTION_DEAD;
            ExecDead();
            // 死亡
        }
        else
        {
            if (flag == 0 )
            {
                PlayAudio(SE_SWORD_HIT);
            }
			// The damage animation plays only during movement or chance time; in other attack
			// phases a hit changes only HP and sound.
			if ( IsActionMove () || IsChanceTime () )
			{
            	m_Anim.SetTrigger(STATE_DAMAGE);
			}


			ChaseEnemy.Move2D.SetDirection(0,0);

            // ダメージ
        }
        // Runs for every call, whatever branch was taken above.
        base.ExecDamage(hp_b, flag);
    }

    // ---------------------------------------------------------------------
    public override void preload()
    {
        // Without a map nothing is loaded, not even the SE prefab.
        if (m_MakeMap == null)
        {
            return;
        }
        m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/SE/"+SE_DATA+".prefab", typeof(GameObject)) as GameObject;

        // The SE load sits before this guard and repeats on each call; everything below runs once
        // per load cycle until unload.
        if (m_Loaded)
        {
            return;
        }

        // アタック001
        m_Aria_Demo_00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject;

        //Effectのprefabロード        
		m_ColdBreath_00Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss022_Type001_ColdBreath_00.prefab", typeof(GameObject)) as GameObject;
		m_IceSword_00Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss022_Type001_IceSword_00.prefab", typeof(GameObject)) as GameObject;
		m_Tornado_00Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss022_Type001_Tornado_00.prefab", typeof(GameObject)) as GameObject;
		m_AttackMark_00Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss022_Type001_FrozenNova_AttackMark_00.prefab", typeof(GameObject)) as GameObject;
		m_FrozenNovaHarbinger_00rg = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss022_Type001_FrozenNovaHarbinger_00.prefab", typeof(GameObject)) as GameObject;

        // The five bullet classes are preloaded here and unloaded in unload, so their state
        // follows m_Loaded.
        Rebirth1.Chase.cChaseBullet0851.preload();
        Rebirth1.Chase.cChaseBullet0852.preload();
        Rebirth1.Chase.cChaseBullet0853.preload();
        Rebirth1.Chase.cChaseBullet0854.preload();
        Rebirth1.Chase.cChaseBullet0855.preload();
        m_Loaded = true;

    }
    /// <summary>
    /// Static counterpart of preload: drops every shared prefab reference, unloads the five bullet
    /// classes and clears m_Loaded so the next preload loads everything again.
    /// </summary>
    public static void unload()
    {
        // アタック001
        m_Aria_Demo_00Org = null;

		m_ColdBreath_00Org = null;
        m_IceSword_00Org = null;

		m_Tornado_00Org = null;
		m_AttackMark_00Org = null;
		m_FrozenNovaHarbinger_00rg = null;

        Rebirth1.Chase.cChaseBullet0851.unload();
        Rebirth1.Chase.cChaseBullet0852.unload();
        Rebirth1.Chase.cChaseBullet0853.unload();
        Rebirth1.Chase.cChaseBullet0854.unload();
        Rebirth1.Chase.cChaseBullet0855.unload();

        m_SeObjOrg = null;

        m_Loaded = false;
    }

    // ---------------------------------------------------------------------
    public override void Start()
    {
        // preload runs before base.Start, so if m_MakeMap is still null at this point it loads
        // nothing.
        preload();

		// Lateral limits, animator, restart trigger name and body radius are all set before
		// base.Start runs.
		m_XMax = 2;
		m_XSpeed = 2;

        m_ActionRunning = false;
        m_Anim = GetComponentInChildren<Animator>();

		TR_RESTART_ENEMY = STATE_RESTART;
        m_BodyRadius = 0.5f;

        base.Start();

        // map取得
        if ( m_MakeMap != null )
        {
            // Only with a map are m_ControlObject and the run-direction coroutine set up; Update
            // and the attacks use m_ControlObject once a map exists.
            m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
            StartCoroutine ( ActionTypeDir () );
        }

        if (m_SeObjOrg != null)
        {
            // The SE object becomes a sibling of the boss under the same parent and is registered
            // on m_SeBody's cChaseAudioClip as m_ReferAudioObj before the move loop starts.
            GameObject seObj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
            seObj.transform.parent = gameObject.transform.parent;

            cChaseAudioClip ac = m_SeBody.GetComponent<cChaseAudioClip>();
            if (ac != null)
            {
                ac.m_ReferAudioObj = seObj;
            }
            // auto再生
            PlayAudio(SE_MOVE_LOOP);
        }

		// Aim starts at yaw -180 with full tracking strength, so Update turns toward the player
		// from the first frame.
		m_LastYdeg = -180;
		m_AimRate = 1.0f;

		IllSize = 1;

    }


    /// <summary>
    /// Aim state shared by Update, ActionAimOff, ActionAimOn and ActionTypeRestart: m_LastYdeg is
    /// the last yaw applied to m_ControlObject in degrees, and m_AimRate in 0..1 scales how fast
    /// Update follows the player, 0 stopping it.
    /// </summary>
    private float m_LastYdeg = -180;
    private float m_AimRate = 1.0f;

	/// <summary>
	/// Stops tracking at once, then lerps the yaw from its current value to -180 over waitTime:
	/// from -120 with waitTime 1, the yaw is -150 after 0.5 s; Mathf.Lerp clamps the last frame's
	/// rate above 1, so it ends at exactly -180. With waitTime 0 only m_AimRate changes.
	/// </summary>
	IEnumerator ActionAimOff( float waitTime )
	{
		float time1 = waitTime;
		m_AimRate = 0;
		float oldY = m_LastYdeg;
		while ( time1 > 0.0f )
		{
			time1 -= Time.deltaTime;
			float rate = (waitTime - time1) / waitTime;
			m_LastYdeg = Mathf.Lerp( oldY , -180 , rate );
			m_ControlObject.transform.localRotation = Quaternion.Euler ( 0 , m_LastYdeg , 0 );
			yield return 0;
		}
	}



	/// <summary>
	/// Raises m_AimRate from about deltaTime / waitTime up to 1: with waitTime 1 it is 0.25 after
	/// 0.25 s, and Clamp01 pins the last frame's overshoot at 1. With waitTime 0 or less the loop
	/// never runs and m_AimRate keeps its old value.
	/// </summary>
	IEnumerator ActionAimOn( float waitTime )
	{
		float time1 = waitTime;
		while ( time1 > 0.0f )
		{
			time1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01(1.0f - time1 / waitTime);
			yield return 0;
		}
	}



	//=========================== Attack
	IEnumerator ActionTypeAtkA2()
	{
		// Shows the guide ATK_A_TUTORIAL seconds after the trigger, passing the map's tutorial
		// flag.
		yield return new WaitForSeconds(ATK_A_TUTORIAL);
		m_MakeMap.raceView.playActionGuide ( ATK_A_TUTORIAL_MARK , m_MakeMap.m_IsTutorial );
	}
	/// <summary>
	/// The harbinger is parented to m_ControlObject, so it follows the boss and its yaw while it
	/// lives.
	/// </summary>
	IEnumerator ActionTypeAtkA3()
	{
		yield return new WaitForSeconds(ATK_A_EF_TIME1);
		GameObject harbinger = Instantiate(m_FrozenNovaHarbinger_00rg, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		harbinger.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(ATK_A_EF_TIME2);
		Destroy ( harbinger );
	}

	/// <summary>
	/// Worker for attack A: stops aiming, fires Attack001 and lays a fan of ground marks. It then
	/// spawns pillar rings outward along the same fan until a ring has no pillar in bounds, waits
	/// for every pillar and scores the dodge.
	/// </summary>
	IEnumerator ActionTypeAtkA1()
	{
		yield return new WaitForSeconds(ATK_A_WAIT0);
		
		// Freezes the yaw so the mark and pillar angles below come from one fixed facing.
		m_AimRate = 0;
		
		m_Anim.SetTrigger(STATE_ATTACK001);
		
		StartCoroutine( ActionTypeAtkA2() );
		StartCoroutine( ActionTypeAtkA3() );
		
		// Marks appear ATK_A_WAIT1B after the trigger, and the pillars ATK_A_WAIT1 after it,
		// because the next wait is the difference.
		yield return new WaitForSeconds(ATK_A_WAIT1B);
		
		int halfNum = ATK_A_EF_NUM / 2;
		float deltaAng = ATK_A_EF_ANGLE;
		float startAng = -deltaAng*halfNum;

		GameObject[] markObjs =  new GameObject[ATK_A_EF_NUM];
		for ( int i = 0 ; i < ATK_A_EF_NUM ; i++ )
		{
			float ang = startAng + deltaAng * i;
			markObjs[i] = Instantiate(m_AttackMark_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			markObjs[i].transform.parent = m_ControlObject.transform;
			// Mark angles are local to m_ControlObject: -90, -45, 0, 45 and 90 with five marks 45°
			// apart.
			markObjs[i].transform.localRotation = Quaternion.Euler(0, ang, 0);
			markObjs[i].transform.localPosition = new Vector3(0,ATK_A_MARK_Y,0);
		}
		
		Vector3 eang = m_ControlObject.transform.localRotation.eulerAngles;
		// Converts the fan to map angles: control yaw plus 180 minus the half spread, wrapped once
		// (eulerAngles.y lies in 0..360); yaw 180 gives 180 - 90 + 180 = 270, so the angles run
		// 270, 315, 360, 405, 450.
		startAng = eang.y-deltaAng*halfNum+180;
		if (startAng >= 360)
		{
			startAng -= 360;
		}
		
		yield return new WaitForSeconds(ATK_A_WAIT1-ATK_A_WAIT1B);
		
		float radius = ATK_A_EF_START;
		// Ring cap from length divided by interval time: 15 / 0.3 = 50 rings with defaults; the
		// bounds check usually ends the loop much earlier.
		int effNum = (int)(ATK_A_EF_LENGTH / ATK_A_EF_INT_TIME);
		
		// Counter and distance are reset right before the first pillar so only this volley affects
		// the score.
		m_BulletNum = 0;
		m_DistanceMin = LARGE_NUM;
		PlayAudio(SE_ICE_PILLAR);
		for ( int j = 0 ; j < effNum; j++ )
		{
			int fireCount = 0;
			for ( int i = 0 ; i < ATK_A_EF_NUM ; i++ )
			{
				float ang = startAng + deltaAng * i;
				
				float theta = ang * Mathf.Deg2Rad;
				float ax = 0;
				float az = -1;
				float cth = Mathf.Cos (theta);
				float sth = Mathf.Sin (theta);
				// Rotates the unit vector (0, -1) by ang, giving x = -sin and z = -cos, so ang 360
				// points to -Z and ang 270 to +X.
				float z = az * cth - ax * sth;
				float x = az * sth + ax * cth;
				
				// Metres to map units: X is divided by lane size, Z by 0.3 and offset by GetBossZ;
				// a pillar at radius 3 along -Z lands 3 / 0.3 = 10 Z units below the boss.
				ax = m_X + x*radius / m_MakeMap.GetLaneSize ();
				az = m_MakeMap.GetBossZ() + m_Z + z*radius / 0.3f;
				
				// Out-of-bounds positions create no pillar and do not count toward fireCount.
				if ( ax > -ATK_A_LIMIT_X && ax < ATK_A_LIMIT_X && az > ATK_A_LIMIT_Z )
				{
					Rebirth1.Chase.cChaseBullet0851 enemy = new Rebirth1.Chase.cChaseBullet0851(m_MakeMap.gameObject);
					
					if ( enemy != null )
					{
						// Pillars are created with BULLET_SPEED 0 and angled by ang; a failed
						// EntryDirect drops the bullet without adding it to the map.
						enemy.BULLET_SPEED = 0;
						GameObject objX = enemy.EntryDirect ( m_MakeMap.gameObject.transform , ax , ATK_A_EF_POS_Y , az , ang );
						if ( objX == null )
						{
							enemy = null;
						} else
						{
							m_MakeMap.AddBullets ( enemy );
						}
					}
					
					fireCount ++;
				}
			}
			
			// The volley ends at the first ring with no pillar in bounds, and no wait follows the
			// final ring.
			if ( fireCount == 0 )
			{
				break;
			}
			
			if ( j == effNum - 1 )
			{
				break;
			}
			
			// Wait floored at 0.01 s, the same floor the stage clamp puts on ATK_A_EF_INT_TIME.
			float t1 = Mathf.Max(ATK_A_EF_INT_TIME,0.01f);
			yield return new WaitForSeconds(t1);
			
			radius += ATK_A_EF_INT_LEN;
		}
		
		PlayAudio(SE_ICE_PILLAR_SMASH);
		m_Anim.SetTrigger(STATE_ATTACK001);
		
		// Holds until BulletNum is 0 or less, then the second trigger's animation has played and
		// scoring runs.
		while ( m_BulletNum > 0 )
		{
			yield return 0;
		}
		
		// Scoring with ATK_A_COOL 2.5: closest distance 3.0 gives incNiceDodgeCount(false,false),
		// 1.8 gives (true,false), 0 gives no call, and an untouched 10000 gives (false,false).
		if ( DistanceMin > ATK_A_COOL )
		{
			m_MakeMap.incNiceDodgeCount(false,false);
		} else if ( DistanceMin > 0 )
		{
			m_MakeMap.incNiceDodgeCount(true,false);
		}
		
		//削除間違えないようにここで消す
		for ( int i = 0 ; i < ATK_A_EF_NUM ; i++ )
		{
			// Marks are destroyed only after every pillar is finished, so they stay visible for
			// the whole volley.
			Destroy ( markObjs[i] );
			markObjs[i] = null;
		}
		markObjs = null;
		
	}
	
	/// <summary>
	/// Attack A entry: reads eight stage values, substitutes the whole default set when the angle
	/// value is 0 or less and clamps each value into range. It then runs ActionWaitZ, WaitForRun,
	/// SetNotCollision2D(true), ActionMoveZ and the worker, then chance time with the aim
	/// returning, the end wait and SetNotCollision2D(false).
	/// </summary>
	protected override IEnumerator ActionTypeAtkA()
	{
		float v001 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_001 );
		float v002 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_002 );
		float v003 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_003 );
		float v004 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_004 );
		float v005 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_005 );
		float v006 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_006 );
		float v007 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_007 );
		float v008 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_008 );
		// One check covers all eight values: if only v001 is invalid, the other stage values are
		// replaced too.
		if(v001 <= 0)//データ異常
		{
			v001 = 45; //角度
			v002 = 0.3f;
			v003 = 2f;
			v004 = 3; //終了まで待ち時間
			v005 = 70; //　汚染確率※
			v006 = 10; //　汚染時間
			v007 = 1.5f; //　汚染間隔
			v008 = 100; //汚染ダメージ（精神攻撃力）
		}
		
		// Clamp examples: an angle of 90 becomes 72 and an interval of 0 becomes 0.01.
		ATK_A_EF_ANGLE = Mathf.Clamp ( v001 , 0.1f , 72 ); //角度
		ATK_A_EF_INT_TIME = Mathf.Clamp ( v002 , 0.01f , 1f );
		ATK_A_EF_INT_LEN = Mathf.Clamp ( v003 , 0.1f , 5 );
		ATK_A_WAIT2 = Mathf.Clamp ( v004 , 0.1f , 10 ); //終了まで待ち時間
		ATK_A_SLIP_RATE = Mathf.Clamp ( v005 , 0 , 1000000 ); //　汚染確率※
		ATK_A_SLIP_TIME = Mathf.Clamp ( v006 , 0.01f , 120 ); //　汚染時間
		ATK_A_SLIP_INTERVAL = Mathf.Clamp ( v007 , 0.01f , 10 ); //　汚染間隔
		ATK_A_SLIP_DAMAGE = Mathf.Clamp ( v008 , 1 , 1000000000 ); //汚染ダメージ（精神攻撃力）
		
		// m_ActionRunning stays true until the last line, and m_Action is the value compared with
		// m_NextAction at the end.
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		
		yield return StartCoroutine( ActionWaitZ ( ACTION_WAIT ) );
		
		yield return StartCoroutine( WaitForRun(ATK_A_START_WAIT1,ATK_A_START_WAIT2) );
		
		//Collision解除
		SetNotCollision2D(true);
		
		yield return StartCoroutine( ActionMoveZ(ATK_A_POS_Z1,ATK_A_POS_SPD1) );
		
		yield return StartCoroutine( ActionTypeAtkA1() );
		
		m_ChanceTime = true;
		
		// Tracking fades back in over ATK_A_AIMON_TIME while the end wait runs.
		StartCoroutine( ActionAimOn( ATK_A_AIMON_TIME ) );
		
		float time1 = ATK_A_WAIT2;
		// The end wait stops early once m_NextAction becomes ACTION_DEAD.
		while( time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD )
		{
			time1 -= Time.deltaTime;
			
			yield return 0;
		}
		
		//Collision復帰
		SetNotCollision2D(false);
		
		// Returns to random selection only when no other action was requested during the attack; a
		// death or other request set meanwhile is kept.
		if ( m_NextAction == m_Action )
		{
			m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
		
	}



    // ------------------------------
	IEnumerator ActionTypeAtkB2()
	{
		// Guide at ATK_B_EF_TIME1 + ATK_B_EF_TIME2 + ATK_B_TUTORIAL, 3 + 2 + 0.5 = 5.5 s after
		// start with defaults.
		yield return new WaitForSeconds(ATK_B_EF_TIME1+ATK_B_EF_TIME2 + ATK_B_TUTORIAL);
		m_MakeMap.raceView.playActionGuide ( ATK_B_TUTORIAL_MARK , m_MakeMap.m_IsTutorial );
	}
	IEnumerator ActionTypeAtkB4()
	{
		// Three Attack002 triggers: at start, after TIME1 + TIME1B and after a further TIME2 +
		// TIME2B, i.e. 0, 3 and 5 s with defaults.
		m_Anim.SetTrigger(STATE_ATTACK002);
		yield return new WaitForSeconds(ATK_B_EF_TIME1+ATK_B_EF_TIME1B);
		m_Anim.SetTrigger(STATE_ATTACK002);

		yield return new WaitForSeconds(ATK_B_EF_TIME2+ATK_B_EF_TIME2B);
		m_Anim.SetTrigger(STATE_ATTACK002);
	}
	IEnumerator ActionTypeAtkB5()
	{
		// After ATK_B_EF_TIME1, places a cChaseBullet0855 ground mark at the captured player
		// position with radius ATK_B_EF_AREA × ATK_B_MARK_SCALE and lifetimes matching the spears,
		// and points any mbChaseLight inside it at the player.
		yield return new WaitForSeconds(ATK_B_EF_TIME1);

		Rebirth1.Chase.cChaseBullet0855 enemy = new Rebirth1.Chase.cChaseBullet0855(m_MakeMap.gameObject);
		if ( enemy != null )
		{
			enemy.LIFE_TIME1 = ATK_B_EF_TIME2;
			enemy.LIFE_TIME2 = ATK_B_LIFE_TIME2;
			enemy.LIFE_TIME3 = ATK_B_LIFE_TIME3;

			float tX = m_PlayerX;
			float tZ = m_PlayerZ;

			GameObject objX = enemy.EntryDirect( m_MakeMap.gameObject.transform , tX , ATK_B_MARK_Y , tZ , ATK_B_EF_AREA * ATK_B_MARK_SCALE );

			if ( objX == null )
			{
				enemy = null;
			} else
			{
			
				mbChaseLight cl = objX.GetComponentInChildren<mbChaseLight>();
				if ( cl != null )
				{
					cl.m_Target = m_MakeMap.ChasePlayer.GetPlayer();
				}
			
				m_MakeMap.AddBullets ( enemy );
			}
		}

	}
	IEnumerator ActionTypeAtkB1()
	{
		// Aim, both counters and the distance are reset before WAIT0, so the helpers and spears
		// start from zero.
		m_AimRate = 0;
		m_BulletNum = 0;
		m_BulletCount = 0;
		m_DistanceMin = LARGE_NUM;
		
		yield return new WaitForSeconds(ATK_B_WAIT0);

		// Guide, lock-on snapshot and animation helpers run alongside the spear loop.
		StartCoroutine( ActionTypeAtkB2() );

		StartCoroutine( ActionTypeAtkB3() );

		StartCoroutine( ActionTypeAtkB4() );

		// Spears are spread evenly around a circle, so 4 spears get angles 0, 90, 180 and 270; the
		// count is clamped to 1..10, so the divisor is never zero.
		float deltaAngle = 360f / ATK_B_EF_NUM;
		float angle = 0;

		// SetRandomIndex is called with the spear count before posIdx is read, and posIdx[i] sets
		// each spear's launch slot below.
		SetRandomIndex ( ATK_B_EF_NUM );
		PlayAudio(SE_SPAIR_SPIN_LOOP);
		for ( int i = 0 ; i < ATK_B_EF_NUM ; i++ )
		{
			Rebirth1.Chase.cChaseBullet0852 enemy = new Rebirth1.Chase.cChaseBullet0852(m_MakeMap.gameObject);
			if ( enemy != null )
			{
				enemy.OFFSET = ATK_B_EF_OFFSET;
				enemy.ROT_SPEED = ATK_B_EF_ROT_SPEED;
				enemy.WAIT0 = ATK_B_EF_TIME0;
				// Slot timing with fire gap 0.2, interval 0.7, TIME1 3, TIME2 2 and slot 2: t =
				// 0.4, WAIT1 = 3.4, WAIT2 = 2 - 0.4 + 1.4 = 3.0, so WAIT1 + WAIT2 = 6.4 and each
				// slot launches one interval after the one before.
				float t = ATK_B_EF_FIRE_INT * posIdx[i];
				enemy.WAIT1 = ATK_B_EF_TIME1 + t;
				enemy.WAIT2 = ATK_B_EF_TIME2 - t + ATK_B_EF_INTERVAL * posIdx[i];
				enemy.WAIT3 = ATK_B_EF_TIME3;
				enemy.WAIT4 = ATK_B_EF_TIME4 / (ATK_B_EF_SPEED0 * ATK_B_EF_SPEED);
				enemy.WAIT5 = ATK_B_EF_TIME5;
				enemy.TOP_Y = ATK_B_EF_TOP_Y;
				enemy.BOTTOM_Y = ATK_B_EF_BOTTOM_Y;

				enemy.AREA = ATK_B_EF_AREA;
				enemy.BULLET_SPEED = ATK_B_EF_SPEED2;
				// A spear's mark phase starts WAIT5 before its WAIT2 ends: 3.0 - 1 = 2.0 for slot
				// 2.
				enemy.MARK_TIME1 = enemy.WAIT2 - enemy.WAIT5;
				enemy.MARK_TIME2 = ATK_B_LIFE_TIME2;
				enemy.MARK_TIME3 = ATK_B_LIFE_TIME3;
				enemy.MARK_SCALE = ATK_B_MARK_SCALE;
				enemy.MARK_Y = ATK_B_MARK_Y;

				// Each spear starts at the boss position in map units (boss X, GetBossZ plus boss
				// Z).
				GameObject objX = enemy.EntryDirect( m_MakeMap.gameObject.transform , m_X , ATK_B_EF_POS_Y , m_MakeMap.GetBossZ () + m_Z , angle );

				if ( objX == null )
				{
					enemy = null;
				} else
				{
					m_MakeMap.AddBullets ( enemy );
				}
			}
			angle += deltaAngle;
			
			// One spear is created per frame.
			yield return 0;
		}

		// BulletCount must drain first to stop the spin loop, then BulletNum must reach 0 before
		// scoring.
		while ( m_BulletCount > 0 )
		{
			yield return 0;
		}
		StopAudio(SE_SPAIR_SPIN_LOOP);

		while ( m_BulletNum > 0 )
		{
			yield return 0;
		}
		
		if ( DistanceMin > ATK_B_COOL )
		{
			m_MakeMap.incNiceDodgeCount(false,false);
		} else if ( DistanceMin > 0 )
		{
			m_MakeMap.incNiceDodgeCount(true,false);
		}
	}

	IEnumerator ActionTypeAtkB3()
	{
		// Snapshot at ATK_B_EF_TIME1 + ATK_B_LOCKON_TIME, e.g. 3 - 0.1 = 2.9 s after the helper
		// starts.
		yield return new WaitForSeconds(ATK_B_EF_TIME1 + ATK_B_LOCKON_TIME);
		m_PlayerX = m_MakeMap.GetPlayerX(); 
		m_PlayerZ = m_MakeMap.GetPlayerZ(); 
	}

	protected override IEnumerator ActionTypeAtkB()
	{
		// The count is read as an int, so 4.7 in the table becomes 4; v009 at 0 or less replaces
		// all ten values with defaults.
		int v009 = (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_009 );
		float v010 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_010 );
		float v011 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_011 );
		float v012 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_012 );
		float v013 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_013 );
		float v014 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_014 );
		float v015 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_015 );
		float v016 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_016 );
		float v017 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_017 );
		float v018 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_018 );
		
		if ( v009 <= 0 ) //データ異常
		{
			v009 = 4; //効果数
			v010 = 3; //タイミング1
			v011 = 2; //タイミング2
			v012 = 0.7f; //発射間隔(s)
			v013 = 15; //発射速度
			v014 = 3; //終了まで待ち時間
			v015 = 70; //　汚染確率※
			v016 = 10; //　汚染時間
			v017 = 1.5f; //　汚染間隔
			v018 = 100; //汚染ダメージ（精神攻撃力）
		}
		
		ATK_B_EF_NUM = Mathf.Clamp ( v009 , 1 , 10 ); //効果数
		ATK_B_EF_TIME1 = Mathf.Clamp ( v010 , 0.01f , 10 ); //タイミング1
		ATK_B_EF_TIME2 = Mathf.Clamp ( v011 , 0.01f , 10 ); //タイミング2
		ATK_B_EF_INTERVAL = Mathf.Clamp ( v012 , 0.01f , 3 ); //発射間隔(s)
		ATK_B_EF_SPEED = Mathf.Clamp ( v013 , 0.1f , 30 ); //発射速度
		ATK_B_WAIT2 = Mathf.Clamp ( v014 , 0.01f , 10 ); //終了まで待ち時間
		ATK_B_SLIP_RATE = Mathf.Clamp ( v015 , 0 , 1000000 ); //　汚染確率※
		ATK_B_SLIP_TIME = Mathf.Clamp ( v016 , 0.01f , 120 ); //　汚染時間
		ATK_B_SLIP_INTERVAL = Mathf.Clamp ( v017 , 0.01f , 10 ); //　汚染間隔
		ATK_B_SLIP_DAMAGE = Mathf.Clamp ( v018 , 1 , 1000000000 ); //汚染ダメージ（精神攻撃力）
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		
		yield return StartCoroutine( ActionWaitZ ( ACTION_WAIT ) );
		
		yield return StartCoroutine( WaitForRun(ATK_B_START_WAIT1,ATK_B_START_WAIT2) );
		
		//Collision解除
		SetNotCollision2D(true);
		
		yield return StartCoroutine( ActionTypeAtkB1() );
		
		m_ChanceTime = true;
		
		// Camera boss aim goes back to 1 before the aim ramp, which uses ATK_A_AIMON_TIME here as
		// attack F also does.
		m_MakeMap.ChaseCamera.SetBossAim ( 1.0f );
		
		StartCoroutine( ActionAimOn( ATK_A_AIMON_TIME ) );
		
		float time1 = ATK_B_WAIT2;
		while( time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD )
		{
			time1 -= Time.deltaTime;
			
			yield return 0;
		}
		
		//Collision復帰
		SetNotCollision2D(false);
		
		if ( m_NextAction == m_Action )
		{
			m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	//=========================== Attack
	IEnumerator ActionTypeAtkC2( float wait )
	{
		// Shows the guide after the given delay; ActionTypeAtkC1 passes ATK_C_TUTORIAL.
		yield return new WaitForSeconds( wait );
		m_MakeMap.raceView.playActionGuide ( ATK_C_TUTORIAL_MARK , m_MakeMap.m_IsTutorial );
	}

	IEnumerator ActionTypeAtkC3()
	{
		// A sum of 0 or less waits a single frame instead of calling WaitForSeconds.
		float t = ATK_C_EF_TIME1 + ATK_C_EF_TIME2;
		if ( t <= 0 )
		{
			yield return 0;
		} else
		{
			yield return new WaitForSeconds(t);
		}
		m_Anim.SetTrigger(STATE_ATTACK003);
	}

	IEnumerator ActionTypeAtkC1()
	{
		// Worker for attack C: after ATK_C_EF_WAIT1 it drops ATK_C_EF_NUM rocks on distinct grid
		// cells, ATK_C_EF_INTERVAL apart. It tops up the wait to the first rock's fall time and
		// waits for every rock. It then scores the dodge and sets m_ActionC1done for
		// ActionTypeAtkC.
		yield return new WaitForSeconds(ATK_C_EF_WAIT1);
		
		m_DistanceMin = LARGE_NUM;
		m_BulletNum = 0;

		StartCoroutine( ActionTypeAtkC2( ATK_C_TUTORIAL ) );


		// Cell index of each rock so far, filled one entry per rock.
		int[] rockPos = new int[ATK_C_EF_NUM];
		int xnum=(int)(ATK_C_EF_X2*2/ATK_C_GAP_X);
		int znum=(int)((ATK_C_EF_Z2-ATK_C_EF_Z1)/ATK_C_GAP_Z);
		int masu = xnum * znum;

		for(int i = 0; i < ATK_C_EF_NUM; i ++)
		{
			Rebirth1.Chase.cChaseBullet0853 enemy = new Rebirth1.Chase.cChaseBullet0853(m_MakeMap.gameObject);
			if( enemy != null )
			{
				//rock判別
				int r=Random.Range(0,masu-i);
				//ng処理
				bool ng = true;
				// The draw comes from a range that shrinks by one per rock, then r is bumped
				// upward past every earlier pick; with i earlier picks there are at most i bumps,
				// so r stays below masu. Example: earlier picks {1, 2}, a draw of 1 bumps to 2,
				// then to 3.
				while(ng)
				{
					ng = false;
					for(int k = 0; k < i; k++)
					{
						if( rockPos[k] == r ) { r ++; ng = true; }
					}
				}
				//rock登録
				rockPos[i] = r;
				// Row-major cell: with 5 columns cell 3 is row 0, column 3.
				int zn=r/xnum;
				int xn=r-zn*xnum;     				
				
				float x = 0;
				//Xが1列なら0
				float z = (ATK_C_EF_Z1 + ATK_C_EF_Z2) * 0.5f;
				// Columns spread from -ATK_C_EF_X2 to +ATK_C_EF_X2 with ±0.25 cell of jitter:
				// column 3 of 5 gives x = -2 + 4 × (3 ± 0.25) / 4 ≈ 1 ± 0.25. With one column x
				// stays 0.
				if(xnum>1)
			    {
					float xx=UnityEngine.Random.Range(-0.25f,0.25f)+xn;
		            x=-ATK_C_EF_X2+ATK_C_EF_X2*2*xx/(xnum-1);
				}
				// With several rows Z is placed the same way between ATK_C_EF_Z1 and ATK_C_EF_Z2;
				// with a single row, as with these values, Z is drawn uniformly between them.
				if ( znum > 1 )
				{
					float zz=UnityEngine.Random.Range(-0.25f,0.25f)+zn;
			        z=ATK_C_EF_Z1+(ATK_C_EF_Z2-ATK_C_EF_Z1)*zz/(znum-1);
				} else
				{
					z = UnityEngine.Random.Range ( ATK_C_EF_Z1 , ATK_C_EF_Z2 );
				}
				
				//-----------------------------------------------------------
				
				enemy.SHADOW_SIZE_A = ATK_C_SHADOW_A;
				enemy.SHADOW_SIZE_B = ATK_C_SHADOW_B;

				// Each rock gets fall speed ATK_C_EF_SPEED0 × ATK_C_EF_SPEED and fall time
				// ATK_C_EF_TIME1.
				GameObject objX = enemy.EntryDirect( m_MakeMap.gameObject.transform , x , 0 , z , ATK_C_EF_SPEED0*ATK_C_EF_SPEED ,
				                 ATK_C_EF_TIME1);
				if ( objX == null )
				{
					enemy = null;
				} else
				{
					m_MakeMap.AddBullets ( enemy );
				}
			}

			// No wait after the last rock.
			if ( i < ATK_C_EF_NUM - 1 )
			{
				yield return new WaitForSeconds(ATK_C_EF_INTERVAL);
			}

		}
		
		{
			// Tops the wait up so the time since the first rock equals its fall time: 2.5 - 3 ×
			// 0.7 = 0.4 s with defaults; when the rocks took longer, nothing is added.
			float t = ATK_C_EF_TIME1-(ATK_C_EF_NUM-1)* ATK_C_EF_INTERVAL;
			if ( t > 0 )
			{
				yield return new WaitForSeconds (t);
			}
		}
		
		while ( m_BulletNum > 0 )
		{
			yield return 0;
		}
		
		if ( m_DistanceMin > ATK_C_COOL )
		{
			m_MakeMap.incNiceDodgeCount(false,false);
		} else if ( m_DistanceMin > 0 )
		{
			m_MakeMap.incNiceDodgeCount(true,false);
		}

		// Tells ActionTypeAtkC the worker is finished; the flag is cleared before the worker
		// starts.
		m_ActionC1done = true;
	}


	protected override IEnumerator ActionTypeAtkC()
	{
		// Stage values for attack C; the validity check is on v019, the interval, read after the
		// others, and v020 is truncated to int.
		int v020 = (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_020 );
		float v021 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_021 );
		float v022 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_022 );
		float v023 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_023 );
		float v024 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_024 );
		float v025 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_025 );
		float v026 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_026 );
		float v027 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_027 );
		
		float v019 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_019 );
		if ( v019 <= 0 ) //データ異常
		{
			v019 = 0.7f; //発射間隔(s)
			v020 = 4; //発射数
			v021 = 2.5f; //回転待ち時間
			v022 = 5; //発射速度
			v023 = 3; //終了まで待ち時間
			v024 = 70; //　汚染確率※
			v025 = 10; //　汚染時間
			v026 = 1.5f; //　汚染間隔
			v027 = 100; //汚染ダメージ（精神攻撃力）
		}
		
		ATK_C_EF_INTERVAL = Mathf.Clamp ( v019 , 0.01f , 10 ); //発射間隔(s)
		ATK_C_EF_NUM = Mathf.Clamp ( v020 , 1 , 10 ); //発射数
		ATK_C_EF_TIME1 = Mathf.Clamp ( v021 , 0.01f , 10 ); //回転待ち時間
		ATK_C_EF_SPEED = Mathf.Clamp ( v022 , 0.1f , 10 ); //発射速度
		ATK_C_WAIT2 = Mathf.Clamp ( v023 , 0.01f , 10 ); //終了まで待ち時間
		ATK_C_SLIP_RATE = Mathf.Clamp ( v024 , 0 , 1000000 ); //　汚染確率※
		ATK_C_SLIP_TIME = Mathf.Clamp ( v025 , 0.01f , 120 ); //　汚染時間
		ATK_C_SLIP_INTERVAL = Mathf.Clamp ( v026 , 0.01f , 10 ); //　汚染間隔
		ATK_C_SLIP_DAMAGE = Mathf.Clamp ( v027 , 1 , 1000000000 ); //汚染ダメージ（精神攻撃力）
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;
		
		yield return StartCoroutine( ActionWaitZ ( ACTION_WAIT ) );
		
		yield return StartCoroutine( WaitForRun(ATK_C_START_WAIT1,ATK_C_START_WAIT2) );
		
		//Collision解除
		SetNotCollision2D(true);
		
		// ActionMoveZ to ATK_C_POS_Z1 with speed 1.
		yield return StartCoroutine( ActionMoveZ(ATK_C_POS_Z1,1) );
		
		// Magic-aria warning effect parented to the boss when its prefab is loaded.
		if ( m_Aria_Demo_00Org != null )
		{
			GameObject obj = Instantiate(m_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;
		}
		m_Anim.SetTrigger(STATE_ATTACK003);
		
		// The worker and the second-trigger helper run in parallel, and this coroutine polls the
		// flag instead of yielding on the worker.
		m_ActionC1done = false;
		StartCoroutine( ActionTypeAtkC1 () );
		StartCoroutine( ActionTypeAtkC3 () );
		while ( !m_ActionC1done )
		{
			yield return 0;
		}
		
		m_ChanceTime = true;
		
		// A plain WaitForSeconds, so unlike the end waits of A, B, E and F it runs its full length
		// even after ACTION_DEAD is set.
		yield return new WaitForSeconds(ATK_C_WAIT2);
		
		//Collision復帰
		SetNotCollision2D(false);
		
		if ( m_NextAction == m_Action )
		{
			m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
	
	//=========================== Attack
    void CheckAtkD(ref float curTime , float deltaTime )
    {
        // Only adds deltaTime to the caller's curTime.
        curTime += deltaTime;
    }
    //------------------------------
    IEnumerator ActionTypeAtkD1()
    {
        // Breath helper for attack D, running independently of ActionTypeAtkD's own phases; the
        // stored m_StormObj is destroyed and cleared at its end.
        yield return new WaitForSeconds(ATK_D_STORM_TIME1);
        
        m_StormObj = Instantiate(m_ColdBreath_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
        m_StormObj.transform.parent = gameObject.transform;
        m_StormObj.transform.localRotation = Quaternion.Euler(0, 180, 0);
        cChaseCollision cc1 = m_StormObj.GetComponentInChildren<cChaseCollision>();
        // Marks the breath's collision as a slide-type hit and attaches attack info with kind
        // BOSS_ATTACK_D and the stage deceleration value truncated to int.
        cc1.m_Type = cChaseCollision.eType.TYPE_SLIDE;
        cChaseAttackInfo cai = m_StormObj.AddComponent<cChaseAttackInfo>();
        cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
        cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);

        PlayAudio(SE_ROCK_BREATH_LOOP);
        float time1 = 0;
        while (time1 < ATK_D_STORM_TIME2)
        {
            time1 += Time.deltaTime;
            float rate = Mathf.Clamp01(time1 / ATK_D_STORM_TIME2);

			// The Attack004_dir blend follows elapsed time: halfway through STORM_TIME2 it is 0.5.
			m_Anim.SetFloat(STATE_ATTACK004_DIR,rate);
            
            // The ailment roll runs only while DamageCameraCount is positive and m_DistanceMin is
            // above 0; the block below then sets it to 0, so later frames skip the roll. A random
            // 0..100 below GetPlayerIllRate's value hits, e.g. 70% of rolls at rate 70.
            if (m_MakeMap.DamageCameraCount > 0 && m_DistanceMin > 0)
            {
                float hitRate = cChaseAttackInfo.GetPlayerIllRate(ATK_D_SLIP_RATE, GameEnum.Element.Water); 
                float rndRate = Random.Range(0f, 100f);
                if (rndRate < hitRate) 
                {
                    // A hit sets the SD_WATER ailment's time, interval and element-adjusted damage
                    // on the player.
                    cChasePlayer.SetIllTime(mbChaseIll.SD_WATER , ATK_D_SLIP_TIME); 
                    cChasePlayer.SetIllInterval(mbChaseIll.SD_WATER , ATK_D_SLIP_INTERVAL); 
                    float damage = cChaseAttackInfo.GetPlayerIllDamage((long)ATK_D_SLIP_DAMAGE, GameEnum.Element.Water); 
                    cChasePlayer.SetIllDamage(mbChaseIll.SD_WATER, damage); 
                }
            }
            
            if ( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0 )
            {
                m_DistanceMin = 0;
            }
            
            yield return 0;
        }
        m_Anim.SetTrigger(STATE_ATTACK004);
        
        StopAudio(SE_ROCK_BREATH_LOOP);
        // All colliders on the collision object go off at once while the effect stays visible for
        // STORM_TIME3.
        UnityEngine.Collider[] ccs = cc1.gameObject.GetComponents<UnityEngine.Collider>();
        foreach (UnityEngine.Collider cc in ccs)
        {
            cc.enabled = false;
        }

        yield return new WaitForSeconds(ATK_D_STORM_TIME3);

        if (m_StormObj != null)
        {
            Destroy(m_StormObj);
            m_StormObj = null;
        }
        
    }
    IEnumerator ActionTypeAtkD2()
    {
        yield return new WaitForSeconds(ATK_D_TUTORIAL);
        m_MakeMap.raceView.playActionGuide ( ATK_D_TUTORIAL_MARK , m_MakeMap.m_IsTutorial );
    }

    //-----------
    
	protected override IEnumerator ActionTypeAtkD()
	{
		// Only the ailment values come from the stage table for attack D; timings and positions
		// keep the component's values.
		float v028 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_028 );
		float v029 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_029 );
		float v030 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_030 );
		float v031 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_031 );
		if ( v028 <= 0 ) //データ異常
		{
			v028 = 70; //　汚染確率※
			v029 = 10; //　汚染時間
			v030 = 1.5f; //　汚染間隔
			v031 = 100; //汚染ダメージ（精神攻撃力）
		}
		
		ATK_D_SLIP_RATE = Mathf.Clamp ( v028 , 0 , 1000000 ); //　汚染確率※
		ATK_D_SLIP_TIME = Mathf.Clamp ( v029 , 0.01f , 120 ); //　汚染時間
		ATK_D_SLIP_INTERVAL = Mathf.Clamp ( v030 , 0.01f , 10 ); //　汚染間隔
		ATK_D_SLIP_DAMAGE = Mathf.Clamp ( v031 , 1 , 1000000000 ); //汚染ダメージ（精神攻撃力）

		// Reset before the breath; attack D scores no dodge, but this value gates the ailment roll
		// in ActionTypeAtkD1.
		m_DistanceMin = LARGE_NUM;
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_D;
		
		// Swaps the player's semi-auto box to the D box, 3 × 3.8 × 3 around (0, 1.5, 0), for the
		// whole attack.
		m_MakeMap.GetPlayerBehavior().SetSemiAutoSize ( ATK_D_SEMI_CENTER , ATK_D_SEMI_SIZE ); //コルト補正
		
		yield return StartCoroutine( ActionWaitZ ( ACTION_WAIT ) );
		
		yield return StartCoroutine( WaitForRun(ATK_D_START_WAIT1,ATK_D_START_WAIT2) );
		
		//Collision解除
		SetNotCollision2D(true);
		
		// Moves to ATK_D_POS_Z0 at ATK_D_POS_Z0_SPEED before the breath starts.
		yield return StartCoroutine( ActionMoveZ0 ( ATK_D_POS_Z0 , ATK_D_POS_Z0_SPEED ) );
		
		// Camera boss aim goes to 0 and the yaw eases to -180 over ATK_D_AIMOFF_TIME, so the
		// control object holds a fixed yaw while breathing.
		m_MakeMap.ChaseCamera.SetBossAim ( 0.0f );
		
		StartCoroutine( ActionAimOff( ATK_D_AIMOFF_TIME ) );
		
		// The blend is reset before the trigger so the animation starts at its 0 end.
		m_Anim.SetFloat(STATE_ATTACK004_DIR,0);
		
		m_Anim.SetTrigger(STATE_ATTACK004);
		StartCoroutine( ActionTypeAtkD1 () );
		StartCoroutine( ActionTypeAtkD2 () );

		// Target in the boss's own Z: player offset + ATK_D_POS_Z - boss Z; an offset of 10 and a
		// boss Z of 40 give 3.
		float targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
		
		float curTime = 0;
		float time1 = ATK_D_WAIT1;

		float oldX = m_X;
		float oldZ = m_Z;
		// Phase 1: for ATK_D_WAIT1, X is held and Z lerps from its start toward a target
		// recomputed each frame, following the player; going from 0 to 3 it is 1.5 at 0.125 s. The
		// collision position is refreshed each frame.
		while ( time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD )
		{
			time1 -= Time.deltaTime;
			
			float rate = Mathf.Clamp01((ATK_D_WAIT1 - time1) / ATK_D_WAIT1);
			
			m_X = oldX;
			targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp ( oldZ , targetZ , rate );
			
			ResetCollision2D();
			
			CheckAtkD ( ref curTime , Time.deltaTime );
			
			yield return 0;
		}
		
		// Phase 2: Z is locked to the moving target for ATK_D_WAIT2. Both phases stop early on
		// ACTION_DEAD, and the breath helper keeps its own timeline (storm destroyed at 5.3 s
		// against 5.25 s here).
		time1 = ATK_D_WAIT2;
		oldX = m_X;
		oldZ = m_Z;
		while ( time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD )
		{
			time1 -= Time.deltaTime;
			
			m_X = oldX;
			targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
			m_Z = targetZ;
			
			ResetCollision2D();
			
			CheckAtkD ( ref curTime , Time.deltaTime );
			
			yield return 0;
		}

		m_MakeMap.ChaseCamera.SetBossAim ( 1.0f );
		
		StartCoroutine( ActionAimOn( ATK_D_AIMON_TIME ) );
		
		// The boss semi-auto box is restored before SetNotCollision2D(false); unlike the other
		// attacks, D does not set m_ChanceTime.
		m_MakeMap.GetPlayerBehavior().SetSemiAutoSize ( SEMI_CENTER_BOSS , SEMI_SIZE_BOSS ); //コルト補正
		
		SetNotCollision2D(false);
		
		if ( m_NextAction == m_Action )
		{
			m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
		
	}

	IEnumerator ActionTypeAtkE2()
	{
		// Guide at WAIT0 + TIME1B + TIME1 + TUTORIAL, counted from when this helper starts after
		// the charge.
		yield return new WaitForSeconds( ATK_E_WAIT0 + ATK_E_TIME1B + ATK_E_TIME1 + ATK_E_TUTORIAL);
		m_MakeMap.raceView.playActionGuide ( ATK_E_TUTORIAL_MARK , m_MakeMap.m_IsTutorial );
	}
	IEnumerator ActionTypeAtkE1()
	{
		
		// Worker for attack E: raises an ice sword, charges toward the player, fires two more
		// Attack005 triggers, then bursts the sword into a cChaseBullet0854 and scores the dodge.
		m_Anim.SetTrigger(STATE_ATTACK005);
		
		yield return new WaitForSeconds(ATK_E_WAIT0);
		
		GameObject burstPosObj = null;
		// Without the sword prefab, the sword, the burst helper and the WAIT1 pause are skipped,
		// and so is the burst block later, because m_IceSwordObj stays null.
		if ( m_IceSword_00Org != null )
		{
			m_IceSwordObj = Instantiate(m_IceSword_00Org, m_HandPosObj.transform.position, m_HandPosObj.transform.rotation) as GameObject;
			m_IceSwordObj.transform.parent = m_HandPosObj.transform;
			m_IceSwordObj.transform.localPosition = Vector3.zero;
			m_IceSwordObj.transform.localRotation = Quaternion.Euler(ATK_E_SWORD_ROT);
			
			// Helper under m_ControlObject at ATK_E_BURST_POS; it turns with the yaw and later
			// supplies the burst spawn point.
			burstPosObj = new GameObject();
			burstPosObj.name = "burstPos";
			burstPosObj.transform.parent = m_ControlObject.transform;
			burstPosObj.transform.localPosition = ATK_E_BURST_POS;
			burstPosObj.transform.localRotation = Quaternion.identity;
			
			PlayAudio(SE_ROCK_SWORD_MAKE);
			
			
			yield return new WaitForSeconds(ATK_E_WAIT1);
		}
		
		//突撃
		
		// 移動回転無
		float sx = m_MakeMap.GetLaneSize();
		// Scaled plane: X times lane size and Z times 0.3 are used for distance and speed during
		// the charge, and rsx and rsz map steps back to boss units.
		float sz = 0.3f;
		float rsx = 1f / sx;
		float rsz = 1f / sz;
		float px = m_MakeMap.GetPlayerX() * sx;
		float pz = m_MakeMap.GetPlayerZ() * sz;
		float bx = m_X * sx;
		float bz = (m_Z + m_MakeMap.GetBossZ ()) * sz;
		// The boss position includes GetBossZ so it is compared with the player in the same map
		// frame.
		Vector2 d1 = new Vector2 ( px - bx , pz - bz );
		
		
		
		// Charge time is distance divided by speed, at least ATK_E_WAIT1MIN: a gap of (3, 4) is 5
		// units, 1 s at speed 5.
		float time1 = d1.magnitude/ATK_E_SPEED;
		float time1min = ATK_E_WAIT1MIN;
		if(time1 < time1min )
		{
			time1 = time1min;
		}
		
		while ( time1 > 0.0f )
		{
			// Yields first, so each step uses that frame's deltaTime, and the player position is
			// re-read every frame so the charge homes.
			yield return 0;
			float deltaTime = Time.deltaTime;
			time1 -= deltaTime;
			time1min -= deltaTime;
			
			px = m_MakeMap.GetPlayerX()*sx;
			pz = m_MakeMap.GetPlayerZ()*sz;
			bx = m_X * sx;
			bz = (m_Z + m_MakeMap.GetBossZ ())*sz;
			
			d1 = new Vector2 ( px - bx , pz - bz );
			
			// Within ATK_E_AREA the charge ends early.
			if ( d1.magnitude < ATK_E_AREA ){ break; }
			
			float d1m = d1.magnitude;
			// Moves exactly ATK_E_SPEED × deltaTime along the direction to the player, converted
			// back through rsx and rsz.
			float r = ATK_E_SPEED*deltaTime/d1m;
			
			m_X += d1.x*rsx*r;
			m_Z += d1.y*rsz*r;
			ResetCollision2D();
			
		}
		
		// An early stop waits out the rest of the minimum, so the charge phase always lasts at
		// least ATK_E_WAIT1MIN.
		if ( time1min > 0 )
		{
			yield return new WaitForSeconds (time1min);
		}
		
		// The guide helper starts only now, after the charge.
		StartCoroutine( ActionTypeAtkE2 () );
		
		m_Anim.SetTrigger(STATE_ATTACK005);
		
		yield return new WaitForSeconds(ATK_E_TIME1B + ATK_E_TIME1);
		
		m_Anim.SetTrigger(STATE_ATTACK005);
		
		yield return new WaitForSeconds(ATK_E_BREAK_TIME1);
		
		// Reset right before the burst, so the score below reflects only the burst.
		m_DistanceMin = LARGE_NUM;
		
		
		//Sword抜く
		if ( m_IceSwordObj != null )
		{
			// Stops the sword's fade effects before the burst bullet is spawned.
			Eff_EnemyEffFade[] efs2 = m_IceSwordObj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach ( Eff_EnemyEffFade ef in efs2 )
			{
				ef.m_EffStop = true;
			}
			
			PlayAudio(SE_ROCK_SWORD_HIT);
			
			Rebirth1.Chase.cChaseBullet0854 enemy = new Rebirth1.Chase.cChaseBullet0854(m_MakeMap.gameObject);
			if ( enemy != null )
			{
				Vector3 burstPos = burstPosObj.transform.position;
				// The burst helper's position is taken into the boss parent's space, then into map
				// units: X offset divided by lane size, Z offset by 0.3, added to the boss
				// position and GetBossZ.
				Vector3 p2 = gameObject.transform.parent.InverseTransformPoint ( burstPosObj.transform.position );
				float x1 = m_X + p2.x * rsx;
				float z1 = m_MakeMap.GetBossZ () + m_Z + p2.z * rsz;
				GameObject objX = enemy.EntryDirect( m_MakeMap.gameObject.transform , x1 , 0 , z1  );
				if ( objX == null )
				{
					enemy = null;
				} else
				{
					m_MakeMap.AddBullets ( enemy );
				}
			}
			
			// The sword is removed ATK_E_BREAK_TIME2 after the burst.
			yield return new WaitForSeconds(ATK_E_BREAK_TIME2);
			
			Destroy ( m_IceSwordObj );
			m_IceSwordObj = null;
		}
		
		
		if ( m_DistanceMin > ATK_E_COOL )
		{
			m_MakeMap.incNiceDodgeCount(false,false);
		} else if ( m_DistanceMin > 0 )
		{
			m_MakeMap.incNiceDodgeCount(true,false);
		}
	}
	
	protected override IEnumerator ActionTypeAtkE()
	{

		float v032 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_032 );
		float v033 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_033 );
		float v034 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_034 );
		float v035 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_035 );
		float v036 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_036 );
		float v037 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_037 );
		float v038 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_038 );
		// v032 at 0 or less replaces all seven values with defaults.
		if ( v032 <= 0 ) //データ異常
		{
			v032 = 5; //移動速度
			v033 = 2; //攻撃構え～攻撃開始時間
			v034 = 3; //終了まで待ち時間
			v035 = 70; //　汚染確率※
			v036 = 10; //　汚染時間
			v037 = 1.5f; //　汚染間隔
			v038 = 100; //汚染ダメージ（精神攻撃源）
		}
		
		// Speed is clamped to 0.1..5 before the ATK_E_SPEED0 factor; TIME1 goes to 0.01..2 and
		// WAIT2 to 0.01..3.
		ATK_E_SPEED = Mathf.Clamp ( v032 , 0.1f , 5 ) * ATK_E_SPEED0; //移動速度
		ATK_E_TIME1 = Mathf.Clamp ( v033 , 0.01f , 2 ); //攻撃構え～攻撃開始時間
		ATK_E_WAIT2 = Mathf.Clamp ( v034 , 0.01f , 3 ); //終了まで待ち時間
		ATK_E_SLIP_RATE = Mathf.Clamp ( v035 , 0 , 1000000 ); //　汚染確率※
		ATK_E_SLIP_TIME = Mathf.Clamp ( v036 , 0.01f , 120 ); //　汚染時間
		ATK_E_SLIP_INTERVAL = Mathf.Clamp ( v037 , 0.01f , 10 ); //　汚染間隔
		ATK_E_SLIP_DAMAGE = Mathf.Clamp ( v038 , 1 , 1000000000 ); //汚染ダメージ（精神攻撃源）
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_E;
		
		yield return StartCoroutine( ActionWaitZ ( ACTION_WAIT ) );
		
		yield return StartCoroutine( WaitForRun(ATK_E_START_WAIT1,ATK_E_START_WAIT2) );
		
		//Collision解除
		SetNotCollision2D(true);

		yield return StartCoroutine( ActionTypeAtkE1 () );
		
		m_ChanceTime = true;
		
		float time1 = ATK_E_WAIT2;
		while( time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD )
		{
			time1 -= Time.deltaTime;
			
			yield return 0;
		}
		
		//Collision復帰
		SetNotCollision2D(false);
		
		if ( m_NextAction == m_Action )
		{
			m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	IEnumerator ActionTypeAtkF2()
	{
		// Guide ATK_F_WAIT0 + ATK_F_TUTORIAL after the worker starts.
		yield return new WaitForSeconds( ATK_F_WAIT0 + ATK_F_TUTORIAL);
		m_MakeMap.raceView.playActionGuide ( ATK_F_TUTORIAL_MARK , m_MakeMap.m_IsTutorial );
	}
	IEnumerator ActionTypeAtkF1()
	{
		
		// Worker for attack F: fires Attack006 and the warning after WAIT0, spawns the tornado
		// after EF_TIME, and homes the boss on the player for EF_LIFE seconds while tracking the
		// closest distance and rolling the ailment. It then disables the tornado, scores the
		// dodge, and destroys it after the fade.
		StartCoroutine( ActionTypeAtkF2() );
		
		yield return new WaitForSeconds(ATK_F_WAIT0);
		
		m_Anim.SetTrigger(STATE_ATTACK006);
		
		if ( m_Aria_Demo_00Org != null )
		{
			GameObject obj = Instantiate(m_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;
		}
		
		yield return new WaitForSeconds(ATK_F_EF_TIME);
		
		GameObject m_TornadoObj = null;
		cChaseCollision cc1 = null;
		
		if ( m_Tornado_00Org != null )
		{
			m_TornadoObj = Instantiate(m_Tornado_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			m_TornadoObj.transform.parent = m_ControlObject.transform;
			Transform t1 = m_TornadoObj.transform.GetChild(0); //TornadoAnima
			// Only the first child is scaled in X and Z, and the capsule radii below are
			// multiplied by the same size, so the visual and the hit area grow together: size 2
			// doubles both.
			t1.localScale = new Vector3 ( ATK_F_EF_SIZE , 1 , ATK_F_EF_SIZE ); //サイズ
			cChaseAttackInfo cai = m_TornadoObj.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_F;
			cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_F);

			// Collision component used both for the radius scaling and for the distance
			// measurement in the loop.
			cc1 = m_TornadoObj.GetComponentInChildren<cChaseCollision>();
			PlayAudio(SE_ROCK_STORM_LOOP);
			
			if ( cc1 != null )
			{
				UnityEngine.CapsuleCollider[] ccs1 = cc1.gameObject.GetComponents<UnityEngine.CapsuleCollider>();
				foreach (UnityEngine.CapsuleCollider cc in ccs1)
				{
					cc.radius *= ATK_F_EF_SIZE;
				}
			}
		}
		
		// Reset once the tornado exists, so only this phase counts.
		m_DistanceMin = LARGE_NUM;

		float sx = m_MakeMap.GetLaneSize ();
		float sz = 0.3f;
		float rsx = 1f / sx;
		float rsz = 1f / sz;
		
		float time1 = ATK_F_EF_LIFE;
		while ( time1 > 0.0f  )
		{
			yield return 0;
			float deltaTime = Time.deltaTime;
			time1 -= deltaTime;
			
			float px = m_MakeMap.GetPlayerX() * sx;
			float pz = m_MakeMap.GetPlayerZ() * sz;
			float bx = m_X * sx;
			float bz = (m_Z + m_MakeMap.GetBossZ ()) * sz;
			
			Vector2 d1 = new Vector2 ( px - bx , pz - bz );
			
			float d1m = d1.magnitude;
			// Homing: while farther than ATK_F_AREA the boss moves ATK_F_SPEED × deltaTime toward
			// the player, converted back through rsx and rsz.
			if ( d1m > ATK_F_AREA )
			{
				float r = ATK_F_SPEED*deltaTime/d1m;
				
				m_X += d1.x*rsx*r;
				m_Z += d1.y*rsz*r;
				ResetCollision2D();
			}
			
			if ( m_DistanceMin > 0 )
			{
				// The closest distance from the tornado collider to the player is tracked only
				// while the player is not invincible.
				if ( m_MakeMap.PlayerInvincible == false && cc1 != null )
				{
					float dist = cChaseCollision.GetDistance ( cc1.gameObject , m_MakeMap.GetPlayer().transform.position );
					if ( m_DistanceMin > dist )
					{
						m_DistanceMin = dist;
					}
				}
				
				// Same single ailment roll as the breath, with the F ailment values.
				if (m_MakeMap.DamageCameraCount > 0)
				{
					float hitRate = cChaseAttackInfo.GetPlayerIllRate(ATK_F_SLIP_RATE, GameEnum.Element.Water); 
					float rndRate = Random.Range(0f, 100f);
					if (rndRate < hitRate) 
					{
						cChasePlayer.SetIllTime(mbChaseIll.SD_WATER , ATK_F_SLIP_TIME); 
						cChasePlayer.SetIllInterval(mbChaseIll.SD_WATER , ATK_F_SLIP_INTERVAL); 
						float damage = cChaseAttackInfo.GetPlayerIllDamage((long)ATK_F_SLIP_DAMAGE, GameEnum.Element.Water); 
						cChasePlayer.SetIllDamage(mbChaseIll.SD_WATER, damage); 
					}
				}
				// Any positive DamageCameraCount or BarrierWaitCount sets the distance to 0, which
				// ends the tracking and the rolls above.
				if ( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0 )
				{
					m_DistanceMin = 0;
				}
			}
			
		}
		
		StopAudio(SE_ROCK_STORM_LOOP);
		
		// Fade effects are stopped and colliders disabled at once, while the object lingers for
		// ATK_F_EF_FADE.
		Eff_EnemyEffFade[] efs = m_TornadoObj.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade ef in efs)
	    {
			ef.m_EffStop = true;
		}
		
		cChaseCollision[] ccs = m_TornadoObj.GetComponentsInChildren<cChaseCollision>();
		foreach (cChaseCollision cc in ccs )
		{
			UnityEngine.Collider c1 = cc.gameObject.GetComponent<UnityEngine.Collider>();
			if ( c1 )
			{
				c1.enabled = false;
			}
		}
		
		// With default sizes the threshold is 0.5 + 2 × 0.5 = 1.5: a closest distance of 2 gives
		// (false,false), 1 gives (true,false), and 0 gives no call.
		if ( m_DistanceMin > ATK_F_COOL + ATK_F_EF_SIZE * 0.5f )
		{
			m_MakeMap.incNiceDodgeCount(false,false);
		} else if ( m_DistanceMin > 0 )
		{
			m_MakeMap.incNiceDodgeCount(true,false);
		}
		
		yield return new WaitForSeconds(ATK_F_EF_FADE);
		
		Destroy ( m_TornadoObj );
		m_TornadoObj = null;
		
		m_Anim.SetTrigger(STATE_ATTACK006);
		
		// Fixed 1 s after the final Attack006 trigger before the entry coroutine resumes.
		yield return new WaitForSeconds( 1 ); //Animation終了待ち
	}
	
	protected override IEnumerator ActionTypeAtkF()
	{
		// v039 at 0 or less replaces all eight values with defaults.
		float v039 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_039 );
		float v040 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_040 );
		float v041 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_041 );
		float v042 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_042 );
		float v043 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_043 );
		float v044 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_044 );
		float v045 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_045 );
		float v046 = m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSSVAR_046 );
		if ( v039 <= 0 ) //データ異常
		{
			v039 = 1; //エフェクトサイズ
			v040 = 2; //竜巻エフェクト持続時間
			v041 = 3; //移動スピード
			v042 = 3; //起動時間
			v043 = 70; //　汚染確率※
			v044 = 10; //　汚染時間
			v045 = 1.5f; //　汚染間隔
			v046 = 100; //汚染ダメージ（精神攻撃力）
		}
		
		ATK_F_EF_SIZE = Mathf.Clamp ( v039 , 0.1f , 10 ) * ATK_F_EF_SIZE0; //エフェクトサイズ
		ATK_F_EF_LIFE = Mathf.Clamp ( v040 , 0.01f , 5 ); //竜巻エフェクト持続時間
		// Speed is clamped to 0.1..72 before the ATK_F_SPEED0 factor.
		ATK_F_SPEED = Mathf.Clamp ( v041 , 0.1f , 72 ) * ATK_F_SPEED0; //移動スピード
		ATK_F_WAIT2 = Mathf.Clamp ( v042 , 0.01f , 15 ); //起動時間
		ATK_F_SLIP_RATE = Mathf.Clamp ( v043 , 0 , 1000000 ); //　汚染確率※
		ATK_F_SLIP_TIME = Mathf.Clamp ( v044 , 0.01f , 120 ); //　汚染時間
		ATK_F_SLIP_INTERVAL = Mathf.Clamp ( v045 , 0.01f , 10 ); //　汚染間隔
		ATK_F_SLIP_DAMAGE = Mathf.Clamp ( v046 , 1 , 1000000000 ); //汚染ダメージ（精神攻撃力）
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_F;
		
		yield return StartCoroutine( ActionWaitZ ( ACTION_WAIT ) );
		
		yield return StartCoroutine( WaitForRun(ATK_F_START_WAIT1,ATK_F_START_WAIT2) );
		
		//Collision解除
		SetNotCollision2D(true);
		
		// Lines up on the player's current X at ATK_F_POS_Z1 before the worker starts.
		yield return StartCoroutine( ActionMoveXZ ( m_MakeMap.GetPlayerX() , ATK_F_POS_Z1 , ATK_F_POS_Z1_SPEED ) );
		yield return StartCoroutine( ActionTypeAtkF1() );
		
		m_ChanceTime = true;

		m_MakeMap.ChaseCamera.SetBossAim ( 1.0f );
		
		StartCoroutine( ActionAimOn( ATK_A_AIMON_TIME ) );
		
		float time1 = ATK_F_WAIT2;
		while( time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD )
		{
			time1 -= Time.deltaTime;
			
			yield return 0;
		}
		
		//Collision復帰
		SetNotCollision2D(false);
		
		if ( m_NextAction == m_Action )
		{
			m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	//=========================== Dead
	protected override IEnumerator ActionTypeDead()
	{
		
		// Dead sequence: keeps the boss at m_LastZ for 10 s while its fade effects play in
		// reverse, then hands back control like the attacks do.
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		
		MoveZ(m_LastZ,0.5f);
		
		yield return 0;
		
		// The fade-in effect from the base class is spawned only when both it and m_ControlObject
		// exist.
		if ( cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null)
		{
			GameObject obj1 = Instantiate(cBossBehaviour.m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj1.transform.parent = m_ControlObject.transform;
		}
		
		// Every Eff_EnemyFade2 under the control object is reversed and started.
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 ef in efs)
		{
			ef.reverse = true;
			ef.m_DoStart = true;
		}
		// For 10 seconds MoveZ is called again each frame, so the position stays at m_LastZ.
		float time1 = 10;
		while ( time1 > 0.0f )
		{
			time1 -= Time.deltaTime;
			MoveZ ( m_LastZ , 0.5f );
			yield return 0;
		}

		// Returns to random selection only if m_NextAction still equals ACTION_DEAD.
		if ( m_NextAction == m_Action )
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

    protected override IEnumerator ActionTypeRestart()
    {
        
        m_ActionRunning = true;
        m_Action = eAction.ACTION_RESTART;

        // Tracking stops and the yaw snaps to -180 at once, with no easing, so the boss restarts
        // with a fixed yaw.
        m_AimRate = 0;
        m_LastYdeg = -180;
        m_ControlObject.transform.localRotation = Quaternion.Euler ( 0 , m_LastYdeg , 0 );
        
        // SetNotCollision2D(false) here, and SetNotCollision2D(true) again once the restart waits
        // finish.
        SetNotCollision2D(false);
        
        // The restart bool goes to every animator under the boss, not only m_Anim.
        Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
        foreach (Animator anim in animators)
        {
            anim.SetBool(TR_RESTART_ENEMY, true);
        }

        // The boss is placed at X 0.5, Z 0 and held there for 0.5 s.
        m_Z = 0;
        m_X = 0.5f;
        
        float rate = (float)Rebirth1.GM.cBattleParam.instance.enemy.hp / (float)Rebirth1.GM.cBattleParam.instance.enemy.hpMax;

        ResetCollision2D();
        //-------------------------------------------
        
        yield return 0;
        float time1 = 0.5f;
        while ( time1 > 0 )
        {

            time1 -= Time.deltaTime;
            m_Z = 0;
            m_X = 0.5f;
            ResetCollision2D();
            // Both waits end early as soon as m_NextAction changes.
            if ( m_NextAction != m_Action ) { break; }
            yield return 0;
        }

        time1 = RESTART_WAIT;
        while ( time1 > 0 )
        {
            time1 -= Time.deltaTime;
            if ( m_NextAction != m_Action ) { break; }
            yield return 0;
        }
        
        if ( m_NextAction == m_Action )
        {
            m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
        }
        
        // If the camera's player-boss distance is below AFTER_LIMIT_BREAK_ESCAPE, the shortfall
        // becomes EscapeLength: a limit of 10 and a distance of 6 give 4.
        float dist = m_MakeMap.ChaseCamera.GetPlayerBossDistance();

        if ( dist < AFTER_LIMIT_BREAK_ESCAPE )
        {
            EscapeLength = AFTER_LIMIT_BREAK_ESCAPE - dist;
        }

        SetNotCollision2D(true);

        // Tracking fades back in over ATK_RS_AIMON_TIME after the restart.
        StartCoroutine( ActionAimOn( ATK_RS_AIMON_TIME ) );
        m_ActionRunning = false;
    }

	public override void Update()
	{
		// After the base update, turns m_ControlObject toward the player whenever m_AimRate is
		// above 0 and a map exists.
		base.Update();

		if ( m_AimRate > 0 && m_MakeMap != null )
		{
			Vector3 p1 = m_MakeMap.GetPlayer ().transform.position;
			
			// Player position in the control object's parent space, so the yaw is relative to that
			// parent.
			Vector3 p2 = m_ControlObject.transform.parent.InverseTransformPoint(p1);
			
			// Yaw toward the player: a local position (0, 0, -5) gives -180, and (5, 0, -5) gives
			// -180 - 45 = -225.
			float ydeg = -180 - Mathf.Atan2 ( p2.x , -p2.z ) * Mathf.Rad2Deg;
			// Unwraps the target to within 180° of the last yaw so the lerp takes the short way:
			// last 170 and target -175 become 170 and 185.
			if ( ydeg > m_LastYdeg + 180 )
			{
				ydeg -= 360;
			} else
			if ( ydeg < m_LastYdeg - 180 )
			{
				ydeg += 360;
			}
			// Lerp factor is Clamp01(15 × deltaTime) × m_AimRate: 0.25 at 60 fps with full rate,
			// so going from -180 toward -225 gives -191.25.
			ydeg = Mathf.Lerp ( m_LastYdeg , ydeg , Mathf.Clamp01(15.0f * Time.deltaTime) * m_AimRate );
			
			// Folds the result back into -180..180: -191.25 becomes 168.75.
			if ( ydeg > 180 )
			{
				ydeg -= 360;
			} else
			if ( ydeg < -180 )
			{
				ydeg += 360;
			}
			
			m_LastYdeg = ydeg;
			
			m_ControlObject.transform.localRotation = Quaternion.Euler(0, ydeg, 0);
		}

	}


}
