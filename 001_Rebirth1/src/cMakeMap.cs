/*
 * Holds the shared state, tuning constants and accessors for one chase stage: the course layout,
 * static mission settings, lock-on and boss-distance values, hit lists, and audio clip lookup.
 * Many fields are static, including the mission name, time limit, chase time, map root, cameras
 * and part tables, so their values are shared by every instance and persist across instances. Most
 * player-related properties and helper methods hold no state here; they forward to m_ChasePlayer,
 * which must be assigned before any of them is used. Boss queries read slot 0 of m_ChaseBoss, and
 * boss distance is kept as a live value plus a snapshot that only FlashBossZ refreshes.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1;
using Rebirth1.Chase;

public partial class cMakeMap : MonoBehaviour
{
	public GameObject m_PlayerVoice;
	public GameObject m_PlayerNarration;
	public GameObject m_BikeAudio;
	
	public cChaseAudioClip m_BikeAudioClip;
	public cChaseAudioClip m_AudioClip;
	
	/// <summary>
	/// Built on every read instead of being stored, so the clip name switches to the super variant
	/// as soon as HaveSuperWallAttack() starts returning true and switches back when it stops.
	/// </summary>
	public string SE_MAP_WALL_ATK_LOOP {get{ return ChasePlayer.HaveSuperWallAttack() ? "se_super_wall_atk_loop" : "se_wall_atk_loop";}}
	public string SE_MAP_BIKE_SLIDE_LOOP = "se_bike_slide_loop";
	public string SE_MAP_BIKE_SLIP  = "se_bike_slip";
	
	private GameObject m_SettingSeObj = null;
	private cChaseAudioClip m_SettingAC;
	public cChaseAudioClip SettingAC{get{return m_SettingAC;}}

	/// <summary>
	/// Uses the enum's integer value as the position in the clip container, so the enum order must
	/// match the clip order in m_BikeAudioClip; a value past the end throws instead of returning
	/// null.
	/// </summary>
	public AudioClip GetBikeAC( eACIDbike val ){
		return m_BikeAudioClip.m_AudioClip[(int)val];
	}
	/// <summary>
	/// Same lookup as GetBikeAC, but against m_AudioClip and eACID, so those two orders must also
	/// match.
	/// </summary>
	public AudioClip GetAC( eACID val ){
		return m_AudioClip.m_AudioClip[(int)val];
	}
#region 基本情報
	
	public eBike m_BikeID			= eBike.b001001;
	public int   m_PlayerID			= 1;
	public int   m_CostumeID		= 1;
	public eWeapon m_WeaponID		= eWeapon.w001001;
	public int	m_WeaponAttackMax	= 1;
	public float	m_WeaponAttackSpeed	= 1.0f;
	
	public float m_AttackScale = 1.0f;
	public float m_DamageScale = 1.0f;
	
	public float m_DeathTime = 4.0f;
	
#region 施設攻撃関係
	public bool m_SetBike = false;
	public bool m_AutoAttack = false;
	public bool m_AlwaysHitLottery = false;
	public bool m_FinishWin = false;
	public cChaseEnemy m_WallEnemy = null;
	
	private const float	WINNING_TIME_SCALE			= 0.3f;
	private const float	WINNING_TIME_SCALE_START	= 0.1f;
	private const float	WINNING_TIME_SCALE_WAIT1	= 0.5f;
	private const float	WINNING_TIME_SCALE_WAIT2	= 2.2f;
	private const float	WINNING_RUN_WAIT1			= 1.2f;
	private const float	WINNING_RUN_WAIT2			= 0.48f;
	private const float WALL_ATTACK_MIN_INIT    = 1000;
	private const float WALL_ATTACK_PLAYER_X	= 0.4f;
	private const float WALL_ATTACK_LIMIT		= 0.001f;
	private const float WALL_ATTACK_RANGE_Z	= 8;
	private const float ZAKO_RANGE_Z = 5;
	private const float BOSS_RANGE_Z = 5;
#endregion

#region エネミーロックオン関連
	/// <summary>
	/// -2 equals InvalidIndexInEnemies, meaning no enemy is chosen; -1 would be BossIndexInEnemies,
	/// and 0 or more is a position in the enemy list.
	/// </summary>
	public int m_NearestEnemy = -2;
	/// <summary>
	/// Uses the same -2 / -1 / index convention as m_NearestEnemy.
	/// </summary>
	public int m_AimedEnemy = -2;
	public int m_AimedSlot = -1;
	public int[] m_LockOnNums = null;
	public int[] m_LockOnFly = null;
	
	/// <summary>
	/// Works in pairs with m_NearEnemy: entry i holds the distance to m_NearEnemy[i], so both
	/// arrays must stay the same length (2).
	/// </summary>
	private float[] m_EnemyDistance = new float[2];
	public cChaseEnemy[] m_NearEnemy = new cChaseEnemy[2];
	
	private const float MIN_AIM_Y = -1f;
#endregion
#endregion

#region マップ管理
	public bool m_IsTutorial;
	public int m_LimitBurstDefeatCount;
	private const float  BAN_TIME = 3.0f;
	
	private const int ITEM_NO_GROUP = -1;
	
	private const float MAP_SCALE		  = 1;
	/// <summary>
	/// Static and writable even though it is named like a constant: the TimeLimit setter and
	/// ReduceBossLimitBreak both change it, and the new value stays after the instance is gone.
	/// </summary>
	private static float TIME_LIMIT = 180f;
	
	/// <summary>
	/// Multiplying seconds by this gives a frame count at 60 per second; for example, BAN_TIME 3.0
	/// becomes 180 frames.
	/// </summary>
	public const float SEC2FRAME = 60f;
	private const float MAGIC_BULLET_INTERVAL = 0.05f;
	
	private const int ENTER_BACK_MAP_NUM = 4;
	private const int ITEM_CANCEL_MAP_NUM = 4;
	
	private const string CHASE = "Assets/ABResources/Chase/";
	
	private const float CAMERA_SPEED = 1.5432099f;
	
	/// <summary>
	/// Unity layer numbers, so they must stay within 0 to 31; for a raycast or culling mask, shift
	/// 1 left by the number, so LAYER_HIT_MAP becomes 1&lt;&lt;8 = 256.
	/// </summary>
	public const int LAYER_HIT_MAP       =  8;
	public const int LAYER_HIT_ITEM      =  9;
	public const int LAYER_HIT_ENEMY     = 10;
	public const int LAYER_HIT_FENCE     = 11;
	public const int LAYER_HIT_PLAYER    = 12;
	public const int LAYER_HIT_PLAYER_WEP= 13;
	public const int LAYER_HIT_BOSS      = 14;
	public const int LAYER_MDL_PLAYER    = 15;
	public const int LAYER_MDL_ENEMY     = 16;
	public const int LAYER_HIT2D_WALL    = 17;
	public const int LAYER_HIT2D_0       = 18;
	public const int LAYER_HIT2D_1       = 19;
	public const int LAYER_HIT_SCAN      = 20;
	public const int LAYER_HIT_COOL      = 24;
	public const int LAYER_SEMI_SCAN     = 26;	// セミオート当たり
	/// <summary>
	/// This is a bit mask, not a layer number: 98304 = (1&lt;&lt;15) | (1&lt;&lt;16), which selects
	/// LAYER_MDL_PLAYER and LAYER_MDL_ENEMY.
	/// </summary>
	private const int ROAD_LIGHT_LAYER    = 98304;	//コースティックライトを当てるレイヤ
	
	public const float DAMAGE_WAIT_COUNT = 2.0f;
	public const float NO_OP_WAIT_COUNT = 1.0f;
	public const float SLIP_WAIT_COUNT = 2.0f;
	
	/// <summary>
	/// Static, so it is shared and can only be read from outside through the ChaseTime property.
	/// </summary>
	private static float	m_ChaseTime = 0f;
	
	private const int ZAKO_ENERGY_NUM = 3;
	
	public const float PLAYER_DEFAULT_Z = 20f;
	
	private const int PLAYER_FRAME = 20;
	
	private int m_animIdxOld = 0;
	
	private const float ENEMY_NEAR_X = 1.0f;
	private const float ENEMY_NEAR_Z = 3.0f;
	
	private const float ENERGY_HIT_RADIUS = 1.0f;
	// コースをBGで一杯にするフレーム数
	private const int FRAME_FAR_COUNT  = 700;
	private const int FRAME_MID_COUNT  = 250;
	private const int FRAME_GONE_COUNT = 200;
	
	private const int UPDATE_WAIT_COUNT = 2;
	
	/// <summary>
	/// Must equal the number of rows in partsName (26); m_Clips and m_Parts are also sized from it,
	/// and each kind value is a row index into all three.
	/// </summary>
	private const int MAP_PARTS_KIND = 26;
	private const int MAP_PARTS_SUB = 2;
	/// <summary>
	/// Sets how many course slots there are; m_Maps, m_PartsIdx and m_MapFrameSum are all sized
	/// from it, so one slot index means the same place in all three arrays.
	/// </summary>
	private const int MAP_PARTS_NUM = 50;
	
	private const int BASE_COUNT = 4;
	
	/// <summary>
	/// These are row indices into partsName: 0 is RoadStraight00 and 4 is RoadJump01.
	/// </summary>
	private const int MAP_KIND_STRAIGHT00 = 0;
	private const int MAP_KIND_JUMP       = 4;
	
	public const int	LANE_MASK = 100;
	public const float	LANE_MAX = 5.0f; // プレイヤーの左右移動最大値
	public const float	PLAYER_LANE_MAX = 6.7f;
	public const float	LANE_SIZE = 2.6f;
	public const float	LANE_SCALE = 0.7692308f;
	
	private const float PLAYER_2D_RADIUS = 0.3f;
	private const float PC_DAMAGE_SPEED_RATE = 10f;
	
	private const float ENEMY_DEAD_SPEED_BONUS = 1f;
	private const float BOSS_ROLLING_TIME = 0.2f;
	
	/// <summary>
	/// Each row is one part kind: the first entry is the road piece and any later entries are its
	/// background pieces. Rows have either two or three entries (row 0 has three), so code that
	/// reads background names must check each row's Length.
	/// </summary>
	private static string[][] partsName = {
		new string[]{"RoadStraight00","Straight00_BG00","Straight00x2_BG00"},
		new string[]{"RoadStraight01","Straight01_BG00"},
		new string[]{"RoadR140L","R140L_BG00"},
		new string[]{"RoadR140R","R140R_BG00"},
		new string[]{"RoadJump01","Jump_BG00"},
		new string[]{"RoadDownStart","DownStart_BG00"},
		new string[]{"RoadDownMid","DownMid_BG00"},
		new string[]{"RoadDownEnd","DownEnd_BG00"},
		new string[]{"RoadUpStart","UpStart_BG00"},
		new string[]{"RoadUpMid","UpMid_BG00"},
		new string[]{"RoadUpEnd","UpEnd_BG00"},
		new string[]{"RoadLJuncStart",""},
		new string[]{"RoadLJuncMid",""},
		new string[]{"RoadLJuncMid",""},
		new string[]{"RoadRBankStart","RBankStart_BG00"},
		new string[]{"RoadRBankMid","RBankMid_BG00"},
		new string[]{"RoadRBankEnd","RBankEnd_BG00"},
		new string[]{"RoadLBankStart","LBankStart_BG00"},
		new string[]{"RoadLBankMid","LBankMid_BG00"},
		new string[]{"RoadLBankEnd","LBankEnd_BG00"},
		new string[]{"RoadTunnelStart","TunnelStart_BG00"},
		new string[]{"RoadTunnelMid",""},
		new string[]{"RoadTunnelL",""},
		new string[]{"RoadTunnelR",""},
		new string[]{"RoadTunnelEnd","TunnelEnd_BG00"},
		new string[]{"RoadStraight02","Straight02_BG00"}
	};
	/// <summary>
	/// Static, so it is shared across instances; it holds one clip for each part kind and is
	/// indexed like partsName.
	/// </summary>
	public static UnityEngine.AnimationClip[] m_Clips = new UnityEngine.AnimationClip[MAP_PARTS_KIND];
	
	public const int ITEM_INTERVAL=30; // アイテムボックスが出現するフレーム間隔
	
	/// <summary>
	/// The root object and both rail cameras are static, so every instance of the class uses the
	/// same objects.
	/// </summary>
	private static GameObject       m_MapRoot = null;
	private static GameObject m_RootCamera = null; // マップ用のカメラルート
	private static GameObject m_RailCamera = null; // マップ用のカメラ
	public  static Animation m_CameraAnim  = null;
	
	private int    m_PlayerMapIdx;
	private int    m_MapPartsNum;
	
	/// <summary>
	/// m_Maps holds the spawned objects for each slot, while m_PartsIdx, which is static, holds
	/// each slot's part kind.
	/// </summary>
	private GameObject[] m_Maps = new GameObject[MAP_PARTS_NUM];
	public static int[] m_PartsIdx = new int[MAP_PARTS_NUM];
	/// <summary>
	/// GetMapFrameSum reads this array; its length is MAP_PARTS_NUM (50).
	/// </summary>
	private int[] m_MapFrameSum = new int[MAP_PARTS_NUM];
	
	public static string m_MissionName = "mission0001";
	public static bool m_CircuitCource = true;
	public  string m_DefaultMissionName = "mission0001";
	public  string m_DefaultStageName = "stage0001";
	public  static  string m_DefaultEntryName = "entry0001";
	public  static  string m_DefaultBossAI = "bossai0001";
	public  string m_DefaultMapName = "map001";
	public const string m_DefaultStageParam = "StageParam0001";

	public static string m_NextMission = string.Empty;
	public static  Rebirth1.Map.eMap m_MapID = Rebirth1.Map.eMap.m001003;
	public static int m_LastDuel = 0;

	public static eMissionGoal m_MissionGoal = eMissionGoal.BOSS;
	/// <summary>
	/// Starts with a single goal entry; because it is static, a replacement array stays for later
	/// stages.
	/// </summary>
	public static cChaseGoalEnemy[] m_GoalEnemy = { new cChaseGoalEnemy(8,1) };
	public static int m_TotalDeadCount = 0;
	public static  bool m_EnemyGoal = false;
	public static bool m_IsAutoPlayEnabled = false;
	public static bool m_IsAutoPlay = false;
	
	private float m_PlayerCourse;
	private float m_BossCourse;
	private static cChaseMissionBinary	m_MissionBinary = null;
	private static cChaseStageBinary    m_StageBinary   = null;
	public static bool m_Setuped = false;
	
	private static Rebirth1.Chase.cChaseItem.eItemKind m_BossKind = Rebirth1.Chase.cChaseItem.eItemKind.NONE;
	
	public static mbChasePrevent m_Prevent = null;
	
	private static string m_PlayerName = "Char/001/char001001.prefab";
	private static string m_WeaponName = "Weapon/001/wep001001.prefab";
	public static string m_MapPath = "MapParts/BG/m001/003/";
	
	private static bool lastPause = false;
	private static eChaseEntry s_EntryReservation = eChaseEntry.None;
	
	private float m_MapPartsTime;
	
	private float m_MinSpeed;
	private float m_MaxSpeed;
	private float m_RateSpeed;
	
	private float m_GameTime;
	private float m_TotalTime;
	
	const float CONTINUE_BACK_FRAME = 5.0f;	// リトライコンティニューした場合は残り５フレーム
	
	const float BOSS_LB_TIME    = 60.0f;
	const float LIMIT_BURST_INVINCIBLE_TIME = 1.0f;
	public bool       m_GameTimeStop;
	public bool       m_PlayerInvincible;
	private bool		m_FireLimitBurst;
	const float BOSS_IS_NEAR      = 200f;
	
	private static Animation m_DummyAnim = null;
	
	private static int    m_CheckPoint;
	
	private AnimationState m_CurrentAnim;
	public  static  int       m_animIdx;
	private static  bool      m_is1stRound;

	private int m_EnergyNum;
	private int m_EnergyNumOld;
	
	private int m_LimitLevel;

	private float m_SuperSpeedTime;

	private float m_DuelBossDistanceStep;
	private float m_Ctime;
	
	private float m_GoalLine;
	private float m_TotalDistance;
	public float m_OdoMeter;
	public float m_DistanceMax;
	public float m_DistanceToGoal;
	private float m_DistanceGoalBoss;
	
	/// <summary>
	/// Slot 0 of m_ChaseBoss is treated as the main boss; every boss query below that uses
	/// ChaseBoss reads this slot.
	/// </summary>
	public Rebirth1.Chase.cChaseEnemy ChaseBoss    {get{return m_ChaseBoss[0];} set{m_ChaseBoss[0] = value;}}
	/// <summary>
	/// Returns the array itself, not a copy, so callers that write to it change this object's
	/// bosses directly.
	/// </summary>
	public Rebirth1.Chase.cChaseEnemy[] ChaseBosses{get{return m_ChaseBoss;}}
	
	private mbChaseEnemyEntry m_EntryEnemy;
	private mbChaseGimicEntry m_EntryGimic;
	private mbChaseBossAI     m_BossAI;
	
	public int  m_LockOnNum;
	
	
	public  float DistanceGoalBoss{get{return m_DistanceGoalBoss;} set{ m_DistanceGoalBoss = value;}}
	
	/// <summary>
	/// Increases whenever AddChaseEnemies runs.
	/// </summary>
	public  int   EnemyAlive      {get{return m_EnemyAlive;}}
	
	public  float TotalDistance	{ get { return m_TotalDistance; } }
	
	public int PlayerMapIdx {get {return m_PlayerMapIdx;}}
	
	public int MapPartsNum {get {return m_MapPartsNum;}}
	
	public float GoalLine {get{return m_GoalLine;} set{m_GoalLine = value;}}
	
	private int       m_SpeedGeta;
	
	private int  m_EnemyAlive;
	
	private bool m_BossShield;
	
	
	
	public int LimitLevel{ get{ return m_LimitLevel; }  }
	
	private System.Collections.ArrayList m_ChaseEnemies = new System.Collections.ArrayList();
	
	private System.Collections.ArrayList m_Bullets = new System.Collections.ArrayList();
	
	private System.Collections.ArrayList m_Item = new System.Collections.ArrayList();
	
	public System.Collections.ArrayList ChaseEnemies{get{return m_ChaseEnemies;}}
	
	public static float TimeLimit{get{return TIME_LIMIT;}set{TIME_LIMIT = value;}}
	
	public static	float ChaseTime{ get { return m_ChaseTime; } }
	
	public static Rebirth1.Chase.cChaseItem.eItemKind bossKind { get { return m_BossKind; } }
	
	public static int RareDropVal1 { get; set; }
	public static int RareDropVal2 { get; set; }
	
	public static string PlayerName { get { return m_PlayerName; } }
	
	/// <summary>
	/// Returns true only for the ENEMY and BOSS goals.
	/// </summary>
	public bool IsMissionGoalTimeOnly()
	{
		return (m_MissionGoal == eMissionGoal.ENEMY || m_MissionGoal == eMissionGoal.BOSS);
	}
	/// <summary>
	/// Covers the same goals as IsMissionGoalTimeOnly, plus TIMELIMIT.
	/// </summary>
	public bool IsShowRestTime()
	{
		return (m_MissionGoal == eMissionGoal.ENEMY ||
				m_MissionGoal == eMissionGoal.BOSS ||
				m_MissionGoal == eMissionGoal.TIMELIMIT);
	}
	
	/// <summary>
	/// Clamps an index that is too large to the last slot; for example, idx 60 with length 50 reads
	/// element 49. A negative index is not clamped and throws. The 0 result only occurs if the
	/// array has been set to null, because the field starts out allocated.
	/// </summary>
	public int GetMapFrameSum( int idx )
	{
		if( m_MapFrameSum != null )
		{
			if( idx >= m_MapFrameSum.Length )
			{
				idx = m_MapFrameSum.Length - 1;
			}
			return m_MapFrameSum[idx];
		}
		return 0;
	}
	
	/// <summary>
	/// Adds the enemy and increases the alive count in one step; adding to m_ChaseEnemies any other
	/// way would leave m_EnemyAlive out of step with the list.
	/// </summary>
	public void AddChaseEnemies(cChaseEnemy enemy)
	{
		m_ChaseEnemies.Add(enemy);
		m_EnemyAlive++;
	}
#endregion
	
#region スーパースロー関連
	public int      m_DebugMode;
	public bool       m_SuperSlow;
	public int        m_SuperSlowCount;

	private float m_CameraSpeedStep;
	public float m_CameraSpeed = 1.0f;
	private float m_CameraSpeedTarget = 1.0f;
	
	public float CameraSpeed{get{return m_CameraSpeed;} set{m_CameraSpeed = value;}}
	public float CameraSpeedTarget{get{return m_CameraSpeedTarget;} set{m_CameraSpeedTarget = value;}}
	
	private GameObject m_CameraGUI3d = null;
	private GameObject m_GuiRootObj  = null;

	private GameObject m_SkyBox      = null;
	
	private GameObject m_SettingObj = null;
	
	/// <summary>
	/// This method and the four after it call the player object with no null check, so they throw
	/// if m_ChasePlayer has not been assigned.
	/// </summary>
	private void StopSe_BikeSlide()
	{
		m_ChasePlayer.StopSe_BikeSlide();
	}
	private void PlaySe_BikeSlide()
	{
		m_ChasePlayer.PlaySe_BikeSlide();
	}
	private void StopSe_BikeSpin()
	{
		m_ChasePlayer.StopSe_BikeSpin();
	}
	private void PlaySe_BikeSpin()
	{
		m_ChasePlayer.PlaySe_BikeSpin();
	}
	private void StopSe_BikeWallHit()
	{
		m_ChasePlayer.StopSe_BikeWallHit();
	}
	private void CollisionCheckPlayerFence( float ctime )
	{
		m_ChasePlayer.CollisionCheckPlayerFence( ctime );
	}
#endregion
	
#region アイテム関係
	private const float ENTRY_LIMIT1 = 10f;
	private const float ENTRY_LIMIT2 =  5f;
	
	/// <summary>
	/// Starts as null, so code reading it must handle the state before it is filled.
	/// </summary>
	private Rebirth1.GM.cMateriaAction[] m_SSMateriaAction = null;
	
	private int m_ItemFarOrg;
	public  int m_ItemFar;
	private int m_ItemMiddleOrg;
	public  int m_ItemMiddle;
	public  int m_ItemIdx;
	public  int m_ItemLastIdx;
	public  int m_ItemGone;
	
	
	/// <summary>
	/// Each list collects the hits for one pair of kinds, such as item-player or enemy-fence; every
	/// list is created empty along with the instance.
	/// </summary>
	private System.Collections.ArrayList m_ItemPlayerHit = new System.Collections.ArrayList();
	private System.Collections.ArrayList m_PlayerFenceHit = new System.Collections.ArrayList();
	private System.Collections.ArrayList m_PlayerFenceOut = new System.Collections.ArrayList();
	private System.Collections.ArrayList m_EnemyFenceHit = new System.Collections.ArrayList();
	private System.Collections.ArrayList m_EnemyPlayerHit = new System.Collections.ArrayList();
	private System.Collections.ArrayList m_EnemyPlayerWepHit = new System.Collections.ArrayList();
	private System.Collections.ArrayList m_EnemyEnemyHit = new System.Collections.ArrayList();
	private System.Collections.ArrayList m_BossFenceHit = new System.Collections.ArrayList();
	
#endregion
	
	public float m_CullingLength = 400.0f;	// カリンダーグの描画長
	public float m_FadeInWait = 0.3f;		// フェードイン時間（チェイスエネミー登場時間）
	
	private float m_BossCamera;
	private float m_QuakeCamera;
	private float m_QuakeRate;
	
	public float BossCamera{get{return m_BossCamera;} set{m_BossCamera = value;}}
	public float QuakeCamera{get{return m_QuakeCamera;} set{m_QuakeCamera = value;}}
	public float QuakeRate{get{return m_QuakeRate;} set{m_QuakeRate = value;}}
	
	public  float m_FrameSum;
	public  float m_FrameLastSum;
	public  float m_FrameSumAll;
	
	private float m_ClipTime;
	private float m_ClipLengthOld;
	private float m_ClipLength;
	
	private bool m_Pause;
	public bool Pause{get{return m_Pause;}}
	
	private int m_updateCount;
	public  int updateCount{get{return m_updateCount;}}
	
	public const float FRAME_2_METER = 0.3f;
	
	private cChaseMapCourseBinary m_CourseBinary;
	
	public  bool RaidBoss {get{return m_RaidBoss;}}
	
	public static cFloorInfo[][][] m_FloorInfo;	
	
	private GameObject m_BossBase = null;
	
	private cChaseRenderSettingsBinary m_SettingsBinary = null;
	
	private GameObject   m_Collision2DObj   = null;
	
	private const float	GUARD_HOUND_ATTACK_ROOM = 1f;
	private const float	HELI_GUNNER_ATTACK_ROOM = 1f;
	private const float BOSS_ATTACK_ROOM = 80f;
	private cBossBehaviour m_BossBehaviour = null;
	
	private const float COLLISION2D_SCALE_X = 0.4f;
	private const float COLLISION2D_SCALE_Y = 0.4f;
	
	private const float JUNC_DISTANCE_MIN = 0.5f;
	private const float JUNC_DISTANCE_MAX = 10f;
	
	public const int BossIndexInEnemies = -1;
	/// <summary>
	/// The two sentinel values for enemy indices, used by m_NearestEnemy and m_AimedEnemy above.
	/// </summary>
	public const int InvalidIndexInEnemies = -2;
	private GameObject[] m_BikeBase = new GameObject[BASE_COUNT];
	private const float Camera2BikeLen =6f;

	private const float ITEMBOX_ICON_ANGX = -15f;
	private const Rebirth1.Sys.eLayout ITEMBOX_LAYOUT = Rebirth1.Sys.eLayout.LEFT;
	private const float ITEMBOX_ICON_X = 30f;
	private const float ITEMBOX_ICON_Y = 625f;
	private const float ITEMBOX_ICON_Z = -100f;
	private const float ITEMBOX_ICON_W = 40f;
	private const float ITEMBOX_ICON_SIZE1 = 300f;
	private const float ITEMBOX_ICON_SIZE2 = 100f;
	private const float ITEMBOX_ICON_WAIT = 0.5f;
	
	private      cChasePlayer m_ChasePlayer;

	private const float TireRadius = 0.6f;
	private float m_ChainTime;
	private int m_Chain;

	/// <summary>
	/// About 180/π; multiplying radians by it gives degrees, so π/2 becomes 90.
	/// </summary>
	private const float RADIAN2DEGREE = 57.29576f;

	private const float SLIDE_WAIT_TIME1 = 1.1f;
	private const float SLIDE_WAIT_TIME2 = 0.5f;
	private const float SLIDE_WAIT_TIME3 = 0.5f;
	
	private const float JUMP_WAIT_TIME1 = 1.0f;
	private const float JUMP_WAIT_TIME3 = 0.5f;
	
	/// <summary>
	/// This property and every one down to ForceSlideWait keep no value in this class; they read
	/// and write m_ChasePlayer, so that object is where the state actually lives. The ones with no
	/// setter are read-only here.
	/// </summary>
	public float JumpCountWait1	{get{return m_ChasePlayer.JumpCountWait1 	;} set{ m_ChasePlayer.JumpCountWait1 = value;}}
	public float JumpCountWait2	{get{return m_ChasePlayer.JumpCountWait2 	;} set{ m_ChasePlayer.JumpCountWait2 = value;}}
	private	bool	BigJumping	{get{return m_ChasePlayer.BigJumping   		;} set{ m_ChasePlayer.BigJumping = value;}}
	private bool 	SuperJumping{get{return m_ChasePlayer.SuperJumping 		;} set{ m_ChasePlayer.SuperJumping = value;}}
	private float SlideCountWait1 {get{return m_ChasePlayer.SlideCountWait1 ;} set{ m_ChasePlayer.SlideCountWait1 = value;}}
	public		float JumpYOrg			{get{return m_ChasePlayer.JumpYOrg 			;} set{ m_ChasePlayer.JumpYOrg = value;}}
	private		float NoOpWaitCount	{get{return m_ChasePlayer.NoOpWaitCount	;} set{ m_ChasePlayer.NoOpWaitCount = value;}}
	public		float DamageCameraCount		{get{return m_ChasePlayer.DamageCameraCount 	;}}
	public		float DamageCameraCountW		{get{return m_ChasePlayer.DamageCameraCountW 	;} set{ m_ChasePlayer.DamageCameraCountW = value;}}
	public		float BarrierWaitCount		{get{return m_ChasePlayer.BarrierWaitCount 	;}}
	public		float WallHitCameraCount		{get{return m_ChasePlayer.WallHitCameraCount 	;} set{ m_ChasePlayer.WallHitCameraCount = value;}}
	public  	float JumpCountHeight		{get{return m_ChasePlayer.JumpCountHeight 	;} set{ m_ChasePlayer.JumpCountHeight = value;}}
	public  	bool  GoodSliding			{get{return m_ChasePlayer.GoodSliding		;} set{ m_ChasePlayer.GoodSliding = value;}}
	public  	bool BigJumpAction		{get{return m_ChasePlayer.BigJumpAction	;} set{ m_ChasePlayer.BigJumpAction = value;}}
	public  	bool InputJump			{get{return m_ChasePlayer.InputJump			;} set{ m_ChasePlayer.InputJump = value;}}
	public  	bool InputSlide			{get{return m_ChasePlayer.InputSlide		;} set{ m_ChasePlayer.InputSlide = value;}}
	public  	bool InputSemiAuto		{get{return m_ChasePlayer.InputSemiAuto	;} set{ m_ChasePlayer.InputSemiAuto = value;}}
	private  	float PushBike			{get{return m_ChasePlayer.PushBike			;} set{ m_ChasePlayer.PushBike = value;}}
	
	public  	bool ForceSlide			{get{return m_ChasePlayer.ForceSlide		;} set{ m_ChasePlayer.ForceSlide = value;}}
	public  	bool ForceSlideWait		{get{return m_ChasePlayer.ForceSlideWait	;}}
	
	public cChasePlayer ChasePlayer{get{return m_ChasePlayer;}}
	
	public float SuperSpeedTime{get{return m_SuperSpeedTime;} set{m_SuperSpeedTime = value;}}
	public int EnergyNum{get{return m_EnergyNum;} set{m_EnergyNum = value;}}
	public int animIdx{get{return m_animIdx;} set{m_animIdx = value;}}
	public bool is1stRound{get{return m_is1stRound;}}
	public float DuelBossDistance{get{return m_DuelBossDistance;} set{m_DuelBossDistance = value;}}
	public float DuelBossDistanceStep{get{return m_DuelBossDistanceStep;} set{m_DuelBossDistanceStep = value;}}
	public float PlayerCourse{get{return m_PlayerCourse;} set{m_PlayerCourse = value;}}
	public float BossCourse{get{return m_BossCourse;} set{m_BossCourse = value;}}
	
	public void JumpParamSetup()
	{
		m_ChasePlayer.JumpParamSetup();
	}
	
	public GameObject GetPlayer()
	{
		return m_ChasePlayer.GetPlayer();
	}
	public UnityEngine.GameObject GetPlayerControl()
	{
		return m_ChasePlayer.GetPlayerControl();
	}
	public GameObject GetPlayerBody()
	{
		return m_ChasePlayer.GetPlayerBody();
	}
	public UnityEngine.GameObject GetPlayerHole()
	{
		return m_ChasePlayer.GetPlayerHole();
	}
	public GameObject GetPlayerHips()
	{
		return m_ChasePlayer.GetPlayerHips();
	}
	public GameObject GetPlayerBike001()
	{
		return m_ChasePlayer.GetPlayerBike001();
	}
	public GameObject GetSwordRoot()
	{
		return m_ChasePlayer.GetSwordRoot();
	}
	
	public cChasePlayer GetChasePlayer()
	{
		return m_ChasePlayer;
	}
	
	/// <summary>
	/// Gives the height of the hips above the player root in world units; for example, hips at y
	/// 1.4 and root at y 0.5 give 0.9.
	/// </summary>
	public float GetPlayerY()
	{
		return ( GetPlayerHips().transform.position.y - 
				GetPlayer().transform.position.y);
	}
	
	public cPlayer01Behaviour GetPlayerBehavior()
	{
		return m_ChasePlayer.GetPlayerBehavior();
	}
	/// <summary>
	/// Returns 1.0 while JumpCountWait1 is above zero and 0.4 otherwise, so a zero or negative
	/// count gives 0.4.
	/// </summary>
	public float GetPlayerBodyOffsetY()
	{
		return ( JumpCountWait1 > 0f ? 1.0f : 0.4f );
	}
	
	public float GetCollision2DScaleY()
	{
		return COLLISION2D_SCALE_Y;
	}
	
	public float GetLaneSize()
	{
		return LANE_SIZE;
	}
	/// <summary>
	/// Valid indices are 0 to 3 because m_BikeBase has BASE_COUNT slots; any other index throws.
	/// </summary>
	public UnityEngine.GameObject GetPlayerBase( int index )
	{
		return m_BikeBase[index];
	}
	public UnityEngine.GameObject GetBossBase()
	{
		return m_BossBase;
	}
	
	/// <summary>
	/// Checks for null here, whereas GetBoss just returns whatever is in slot 0, which may be null.
	/// </summary>
	public GameObject GetBossObj()
	{
		if( ChaseBoss != null)
		{
			return ChaseBoss.GetObject();
		}
		return null;
	}
	
	public cChaseEnemy GetBoss()
	{
		return ChaseBoss;
	}
	
	public cBossBehaviour GetBossBehaviour()
	{
		return m_BossBehaviour;
	}
	
	/// <summary>
	/// The live distance value; GetBossZ and PlayerLimitIsBreak read m_DuelBossDistanceOld instead,
	/// which only changes when FlashBossZ copies this value into it.
	/// </summary>
	private float m_DuelBossDistance    = 100; // 最大近づいてきてるところ
	private float m_DuelBossDistanceOld = 100;
	
	/// <summary>
	/// Returns the snapshot, so the value lags the live distance until FlashBossZ is called.
	/// </summary>
	public float GetBossZ()
	{
		return m_DuelBossDistanceOld;
	}
	public void FlashBossZ()
	{
		m_DuelBossDistanceOld = m_DuelBossDistance;
	}
	
	private int m_LastMapIdx;
	
	private bool m_is1stTurn;
	
	private bool m_CourseChanging;
	
	public bool GetBigJumping()
	{
		return BigJumping;
	}
	
	/// <summary>
	/// Setting true calls m_BossBehaviour.BarrierHit() before the flag is stored, so
	/// m_BossBehaviour must exist at that point; setting false only stores the flag.
	/// </summary>
	public bool BossShield
	{
		get
		{
			return m_BossShield;
		}
		set
		{
			if( value )
			{
				m_BossBehaviour.BarrierHit();
			}
			m_BossShield = value;
		}
	}
	
	/// <summary>
	/// Returns false when there is no boss behaviour, so the boss then counts as having 2D
	/// collision.
	/// </summary>
	public bool BossNotCollision2D
	{
		get
		{
			return ( m_BossBehaviour != null ) ? m_BossBehaviour.NotCollision2D : false;
		}
	}
	
	/// <summary>
	/// True whenever the race state is not RACE, whatever m_PlayerInvincible holds; the flag only
	/// matters while racing.
	/// </summary>
	public bool PlayerInvincible { get{return m_raceStat != eRaceStat.RACE || m_PlayerInvincible;} }
	
	/// <summary>
	/// The enemy's limit break goes down by val and the static TIME_LIMIT goes up by the same
	/// amount; for example, val 5 with TIME_LIMIT 180 gives 185. A negative val does the reverse.
	/// </summary>
	public void ReduceBossLimitBreak(float val)
	{
		m_btlEnemy.addLimitBreak( - val);
		
		// 減らした量を、タイムリミットに入れてる
		TIME_LIMIT += val;
	}
	
	/// <summary>
	/// Compares the snapshot distance, not the live one, against the boss's m_LimitBreakDistance;
	/// it returns false when there is no boss.
	/// </summary>
	public bool PlayerLimitIsBreak
	{
		get
		{
			return ( ChaseBoss != null ) ? m_DuelBossDistanceOld < ChaseBoss.m_LimitBreakDistance : false;
		}
	}
	
	/// <summary>
	/// Returns metres only while a boss exists and the entry reservation is None or MissionStart,
	/// and 0 otherwise. Example: distance 100, boss m_Z 10 and player offset 20 give (100 + 10 -
	/// 20) × 0.3 = 27. Unlike PlayerLimitIsBreak, it uses the live distance.
	/// </summary>
	public float DistanceToBoss
	{
		get
		{
			return ( ChaseBoss != null && 
					( EntryReservation == eChaseEntry.None || EntryReservation == eChaseEntry.MissionStart)) ? 
				( DuelBossDistance + ChaseBoss.m_Z - GetPlayerOffset() ) * FRAME_2_METER : 0.0f;
		}
	}
	
	private static float m_DistanceToGoalCopy = 0.0f;
	
	/// <summary>
	/// Uses exact float equality, so it is true only after FlashBossZ when the live distance has
	/// not changed since.
	/// </summary>
	public bool DistanceBossFixed()
	{
		return ( m_DuelBossDistanceOld == m_DuelBossDistance );
	}
	
	public static cChaseStageParams m_StageParam = null;
	
	//--------------------------
	private static bool m_RaidBoss = false;
	//--------------------------
	// 各キャラのスタートからの距離
	public static float[][] m_BossIllParams = null;
	
	/// <summary>
	/// With no stage parameters loaded, a set does nothing and a get returns 0.
	/// </summary>
	public void SetStageParam( cChaseStageParam.eStageParamKind kind, float value )
	{
		if( m_StageParam == null )
		{
			return;
		}
		m_StageParam.SetValue( kind, value );
	}
	
	public float GetStageParam( cChaseStageParam.eStageParamKind kind )
	{
		if( m_StageParam == null )
		{
			return 0.0f;
		}
		return m_StageParam.GetValue( kind);
	}
	
#region ライバル機能関係
	
	private Rebirth1.Chase.cChaseRaceView m_raceView;
	public  Rebirth1.Chase.cChaseRaceView raceView{ get{ return m_raceView; } }

	private eRaceStat m_raceStat;
	
	private cBattleParam m_btlParam;
	private cBattlePlayerParam m_btlPlayer;
	private cBattlePlayerParam m_btlEnemy;
#endregion

	public  bool	CircuitCource{ get { return m_CircuitCource; } }
	
	private Rebirth1.Chase.cChaseInput m_input;
	
	public cChaseCamera ChaseCamera{ get{ return  m_ChaseCamera; } }
	
	private cChaseCamera m_ChaseCamera;
	
	private int      w_EnergyNum;
	
	private bool     m_InTunnel;
	
	private AudioSource m_TunnelAS;
	
	public GameObject MainCamera{get{return cChaseCamera.MainCamera;}}
	public GameObject SubCamera {get{return cChaseCamera.SubCamera;}}
	public GameObject TrueCamera{get{return cChaseCamera.TrueCamera;}}
	public GameObject StandCamera{get{return cChaseCamera.StandCamera;}}
	
	public GameObject GetTrueCamera()
	{
		return cChaseCamera.TrueCamera;
	}
	
	/// <summary>
	/// Holds up to five bosses; slot 0 is the one ChaseBoss uses.
	/// </summary>
	private Rebirth1.Chase.cChaseEnemy[] m_ChaseBoss = new Rebirth1.Chase.cChaseEnemy[5];
	
	public  GameObject GetMapRoot()
	{
		return m_MapRoot;
	}
	
	/// <summary>
	/// Returns the array itself, not a copy. GetMapNum gives its length, which is always
	/// MAP_PARTS_NUM (50) however many slots hold objects.
	/// </summary>
	public  GameObject[] GetMaps()
	{
		return m_Maps;
	}
	public int GetMapNum()
	{
		return m_Maps.Length;
	}
	
	private float m_niceDodgeTime;
	private bool PlayActionGuideActionIEbusy;
	
	/// <summary>
	/// Reads m_btlEnemy without a null check, so it throws if the battle parameters have not been
	/// assigned.
	/// </summary>
	public float BossLimitBreak{get{ return m_btlEnemy.limitBreak; }}
	
#region マテリア発動
	private GameEnum.Element m_materiaElement;
	private long m_materiaAttack;
#endregion
	
	private static UnityEngine.GameObject s_PartsParent = null;
	/// <summary>
	/// Static and sized by MAP_PARTS_KIND, so there is one entry per part kind, shared by all
	/// instances and indexed like partsName.
	/// </summary>
	private static UnityEngine.GameObject[]  m_Parts = new UnityEngine.GameObject[MAP_PARTS_KIND];
	
	private GameObject m_UI_Common;
	private static GameObject[][] m_MiddleBG = null;
	public float SUPER_SPEED_WAIT_COUNT = 3f;
}
