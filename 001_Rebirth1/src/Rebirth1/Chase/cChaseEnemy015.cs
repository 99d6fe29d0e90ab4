/*
 * Drives one chase enemy through a per-instance state machine held in m_Eai. EntryEnemy
 * instantiates a shared preloaded prefab according to the item kind and picks an APPEAR step;
 * UpdateEnemy then calls UpdateA each frame to advance that step. Each pattern fades in, moves
 * along Z through m_Move2D, and spawns its bullets from the E0141 to E0145 classes, registering
 * them with m_MakeMap. It then hides itself, and the EAI_KILL step destroys the object and its
 * collision on the next update. Position round-trips through the 2D collision object: UpdateA
 * reads m_X and m_Z back from its transform, and ResetCollision2D writes them out again. Weapon
 * damage, fence hits and gimmicks all lead into SetDead, which clears spawned effects, stops the
 * run audio and switches to the fading EAI_DEAD step.
 */
using UnityEngine;
using System;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.GM;

namespace Rebirth1.Chase {

	public class cChaseEnemy015:cChaseEnemy {	// 炸弾なげ

		/// <summary>
		/// Steps of UpdateA's state machine. The number in each name groups the steps of one attack
		/// pattern, and EntryEnemy picks the _01, _02 or _03 APPEAR step from the item kind.
		/// </summary>
		private enum eEAI {					// 敵AI
			EAI_NONE	=	0,
			EAI_FALL,
			EAI_DEAD,
			EAI_KILL,

			EAI_01_APPEAR,
			EAI_01_RUN,
			EAI_01_DECELE1,
			EAI_01_DECELE2,
			EAI_01_STOP1,
			EAI_01_STOP2,
			EAI_01_BOMB,

			EAI_02_APPEAR,
			EAI_02_RUN,
			EAI_02_DECELE1,
			EAI_02_DECELE2,
			EAI_02_DECELE3,

			EAI_03_APPEAR,
			EAI_03_RUN1,
			EAI_03_RUN2,
			EAI_03_STOP1,
			EAI_03_DECELE2,

			EAI_04_APPEAR,
			EAI_04_RUN,
			EAI_04_DECELE1,
			EAI_04_DECELE2,
			EAI_04_DECELE3,

			EAI_05_APPEAR,
			EAI_05_RUN1,
			EAI_05_RUN2,
			EAI_05_STOP1,
			EAI_05_DECELE2,
		};

		// SE
		private enum eACID {
			/// <summary>
			/// Index into m_AudioClip.m_AudioClip; this one clip is played for weapon hits, fence
			/// kills and death.
			/// </summary>
			SE_SWORD_HIT	= 0,
		};

		// エフェクトファイル定義
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_001/";
		/// <summary>
		/// Shared boss effect folder, used by preload for the aria prefab.
		/// </summary>
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		// 敵AI現在情報
		private cChaseEnemy015.eEAI			m_Eai;				// 敵AI
		/// <summary>
		/// Tuning component found on the instantiated object. Every upper-case property below reads
		/// from it, so none of them may be used before EntryEnemy has set it.
		/// </summary>
		private mbChaseEnemy015				m_Beh;				// 敵のビヘビア情報

		private cChaseAudioClip m_AudioClip;
		// プリロードデータ
		static private GameObject			m_InforLoopOrg		= null;		// オブジェクト インフォループ
		static private GameObject			m_BigBurst_01Org	= null;		// オブジェクト ビックバースト

		static private GameObject			m_Enemy15Org		= null;		// オブジェクト
		static private GameObject			m_HitEffect01Org	= null;		// オブジェクト
		static private GameObject			m_HitEffect02Org	= null;		// オブジェクト
		static private GameObject			m_InEffect00Org		= null;		// オブジェクト
		static private GameObject			m_OutEffect00Org	= null;		// オブジェクト
		static private GameObject			m_Aria_00Org		= null;		// オブジェクト

		/// <summary>
		/// Effect spawned when pattern 02 starts its attack, parented to the enemy object.
		/// </summary>
		public GameObject					m_AriaObj;						// アリア
		/// <summary>
		/// Bullet spawned by pattern 01 before its bomb; kept so SetDead can call Kill on it if the
		/// enemy dies first.
		/// </summary>
		private cChaseBulletE0141			m_Yokoku;						// 予告

		/// <summary>
		/// Guards preload so the prefabs load once, until unload resets it.
		/// </summary>
		static private bool m_Loaded = false;

		/// <summary>
		/// Root object name passed to SetupAlphaShader.
		/// </summary>
		private string BODY_ROOT = "mdl_all";

		// アニメのエントリ
		private string STATE_DEATH {
			get { return m_Beh.STATE_DEATH; }
		}
		private string STATE_DAMAGE {
			get { return m_Beh.STATE_DAMAGE; }
		}
		private string STATE_ATTACK001 {
			get { return m_Beh.STATE_ATTACK001; }
		}
		private string STATE_ATTACK002 {
			get { return m_Beh.STATE_ATTACK002; }
		}
		private string STATE_ATTACK003 {
			get { return m_Beh.STATE_ATTACK003; }
		}
		private string STATE_ATTACK004 {
			get { return m_Beh.STATE_ATTACK004; }
		}

		/// <summary>
		/// Swing parameters. SetParam1 overwrites all three; SetParam3 sets m_SwingSize to zero,
		/// which makes UpdateA skip the swing.
		/// </summary>
		private float m_SwingSize		= 0.5f;	// 振幅
		private float m_SwingTimeScale	= 2.0f;	// 周期

		/// <summary>
		/// Phase accumulator; it starts at the offset from SetParam1 and grows by deltaTime while
		/// swinging.
		/// </summary>
		private float m_SwingTime;				// 時間

		/// <summary>
		/// Pattern 03's countdown in seconds once near the target, from SetParam3; also the divisor
		/// of its scale interpolation.
		/// </summary>
		private float m_MoveTime;
		/// <summary>
		/// Child named scale under ObjControl, found in EntryEnemy; pattern 03 scales and raises
		/// it.
		/// </summary>
		public	GameObject m_ScaleObj;

		private Animator m_Anim;				// アニメータ

		private Quaternion m_Quat1;				// 向き
		private Quaternion m_Quat2;

		// ビヘビアから取得
		private float LOCKON_POS_Z {
			get { return m_Beh.LOCKON_POS_Z; }
		}
		private float ATK01_POS_Z0 {
			get { return m_Beh.ATK01_POS_Z0; }
		}
		private float ATK01_POS_Z1 {
			get { return m_Beh.ATK01_POS_Z1; }
		}
		private float ATK01_POS_Z2 {
			get { return m_Beh.ATK01_POS_Z2; }
		}
		private float ATK01_POS_Y {
			get { return m_Beh.ATK01_POS_Y; }
		}
		private float ATK01_POS_ZE {
			get { return m_Beh.ATK01_POS_ZE; }
		}
		private float ATK01_MOVE_SPD1T {
			get { return m_Beh.ATK01_MOVE_SPD1T; }
		}
		private float ATK01_MOVE_SPD1X {
			get { return m_Beh.ATK01_MOVE_SPD1X; }
		}
		private float ATK01_MOVE_SPD1Y {
			get { return m_Beh.ATK01_MOVE_SPD1Y; }
		}
		private float ATK01_MOVE_SPD2 {
			get { return m_Beh.ATK01_MOVE_SPD2; }
		}
		private float ATK01_MOVE_SPD3 {
			get { return m_Beh.ATK01_MOVE_SPD3; }
		}
		private float ATK01_WAIT {
			get { return m_Beh.ATK01_WAIT; }
		}
		private float ATK01_BOMB_TIME {
			get { return m_Beh.ATK01_BOMB_TIME; }
		}
		private float ATK01_DECELERATION {
			get { return m_Beh.ATK01_DECELERATION; }
		}

		private float ATK02_POS_Y {
			get { return m_Beh.ATK02_POS_Y; }
		}
		private float ATK02_POS_Z0 {
			get { return m_Beh.ATK02_POS_Z0; }
		}
		private float ATK02_POS_Z1 {
			get { return m_Beh.ATK02_POS_Z1; }
		}
		private float ATK02_POS_ZE {
			get { return m_Beh.ATK02_POS_ZE; }
		}
		private float ATK02_MOVE_SPD2 {
			get { return m_Beh.ATK02_MOVE_SPD2; }
		}
		private float ATK02_MOVE_SPD1X {
			get { return m_Beh.ATK02_MOVE_SPD1X; }
		}
		private float ATK02_MOVE_SPD1Y {
			get { return m_Beh.ATK02_MOVE_SPD1Y; }
		}
		private float ATK02_FIRE_TIME {
			get { return m_Beh.ATK02_FIRE_TIME; }
		}
		private float ATK02_DECELERATION {
			get { return m_Beh.ATK02_DECELERATION; }
		}
		private float ATK03_POS_Z0 {
			get { return m_Beh.ATK03_POS_Z0; }
		}
		private float ATK03_POS_Z1 {
			get { return m_Beh.ATK03_POS_Z1; }
		}
		private float ATK03_SCALE_1 {
			get { return m_Beh.ATK03_SCALE_1; }
		}
		private float ATK03_SCALE_2 {
			get { return m_Beh.ATK03_SCALE_2; }
		}
		private float ATK03_SCALE_POSY1 {
			get { return m_Beh.ATK03_SCALE_POSY1; }
		}
		private float ATK03_SCALE_POSY2 {
			get { return m_Beh.ATK03_SCALE_POSY2; }
		}
		private float ATK03_OFFSET_X {
			get { return m_Beh.ATK03_OFFSET_X; }
		}
		private float ATK03_OFFSET_ROOM {
			get { return m_Beh.ATK03_OFFSET_ROOM; }
		}
		private float ATK03_MOVE_SPD_X {
			get { return m_Beh.ATK03_MOVE_SPD_X; }
		}
		private float ATK03_MOVE_SPD_Z1 {
			get { return m_Beh.ATK03_MOVE_SPD_Z1; }
		}
		private float ATK03_MOVE_SPD_Z2 {
			get { return m_Beh.ATK03_MOVE_SPD_Z2; }
		}
		private float ATK03_YOKOKU_TIME {
			get { return m_Beh.ATK03_YOKOKU_TIME; }
		}
		private float ATK03_DECELERATION {
			get { return m_Beh.ATK03_DECELERATION; }
		}
		private float ATK05_POS_Z0 {
			get { return m_Beh.ATK05_POS_Z0; }
		}
		private float ATK05_EF_TIME {
			// The ATK05 EF, SE and BOMB values are delays from the start of the STOP1 countdown,
			// turned here into remaining-time thresholds. With KILL_TIME 3 and EF_TIME 1 the
			// threshold is 2, so the burst spawns when avs falls past 2, one second in.
			get { return m_Beh.ATK05_KILL_TIME - m_Beh.ATK05_EF_TIME; }
		}
		private float ATK05_SE_TIME {
			get { return m_Beh.ATK05_KILL_TIME - m_Beh.ATK05_SE_TIME; }
		}
		private float ATK05_BOMB_TIME {
			get { return m_Beh.ATK05_KILL_TIME - m_Beh.ATK05_BOMB_TIME; }
		}
		private float ATK05_KILL_TIME {
			get { return m_Beh.ATK05_KILL_TIME; }
		}
		private float ATK05_DECELERATION {
			get { return m_Beh.ATK05_DECELERATION; }
		}
		private float ATK05_WAIT_TIME;

		private float DEAD_MOVE_SPD {
			get { return m_Beh.DEAD_MOVE_SPD; }
		}
		private float m_interTimeMax;
		private float POS_Z_LIMIT {
			get { return m_Beh.POS_Z_LIMIT; }
		}

		/// <summary>
		/// Grows by deltaTime in UpdateA and is reset when pattern 01 becomes collidable.
		/// </summary>
		private float	m_lapTime;				// 経過時間
		/// <summary>
		/// Set to 0.25 when falling; EAI_FALL lowers m_Y by it times the game delta.
		/// </summary>
		private float	m_Drop = 0f;			// 落下速度
		/// <summary>
		/// Lane size and collision Y scale, cached by EntryEnemy for ResetCollision2D.
		/// </summary>
		private float	m_ScaleX;
		private float	m_ScaleZ;

		/// <summary>
		/// Set by SetParam3; chooses whether pattern 03 aims to the right or the left of px by
		/// ATK03_OFFSET_X.
		/// </summary>
		private bool	m_RightSide;

		/// <summary>
		/// Becomes true in pattern 03 once the enemy reaches the pz band; from then on it switches
		/// the Z speed, runs the m_MoveTime countdown and grows the scale.
		/// </summary>
		private bool	m_IsNear = false;

		/// <summary>
		/// Looping effect created when pattern 03 gets near; destroyed when it fires or in SetDead.
		/// </summary>
		private GameObject m_InforLoopObj = null;

		/// <summary>
		/// Places the collider from the logical position, the inverse of the division at the start
		/// of UpdateA. Pattern 05 needs it because it assigns m_Z directly instead of moving
		/// through m_Move2D.
		/// </summary>
		private void ResetCollision2D() {
			Collision2D.transform.position = new Vector3(
				m_X * m_ScaleX,
				m_Z * m_ScaleZ,
				0
			);
		}

		// プリロード
		public static void preload() {
			// Loads every prototype and the prefabs of the five bullet classes only on the first
			// call after start or after unload. The constructor calls this, so each further enemy
			// costs just a flag check.
			if(!m_Loaded) {
				// Common prefix for the prefab paths below.
				string YUKISHOKIKAE = "Assets/ABResources/Chase/";
				m_Enemy15Org = cResources.Load(YUKISHOKIKAE + "Enemy/enemy015.prefab") as GameObject;

				m_HitEffect02Org = cResources.Load(YUKISHOKIKAE + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;

				m_InEffect00Org = cResources.Load(YUKISHOKIKAE + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
				m_OutEffect00Org = cResources.Load(YUKISHOKIKAE + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;

				// アリア
				m_Aria_00Org = cResources.Load(COMPATH + "MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab") as GameObject;

				// 油虫専用
				m_InforLoopOrg = cResources.Load(cChaseEnemy015.EFFPATH + "Eff_en005_001_BigBurst_InforLoop_00.prefab") as GameObject;
				m_BigBurst_01Org = cResources.Load(cChaseEnemy015.EFFPATH + "Eff_en005_001_BigBurst_01.prefab") as GameObject;

				// 弾プリロード
				cChaseBulletE0141.preload();
				cChaseBulletE0142.preload();
				cChaseBulletE0143.preload();
				cChaseBulletE0144.preload();
				cChaseBulletE0145.preload();

				m_Loaded = true;
			}
		}
		// アンロード
		public static void unload() {
			// Drops every reference and resets the flag so that the next preload loads everything
			// again.
			m_Enemy15Org = null;
			m_HitEffect01Org = null;
			m_HitEffect02Org = null;
			m_InEffect00Org = null;
			m_OutEffect00Org = null;
			m_Aria_00Org = null;

			m_InforLoopOrg = null;
			m_BigBurst_01Org = null;

			// 弾アンロード
			cChaseBulletE0141.unload();
			cChaseBulletE0142.unload();
			cChaseBulletE0143.unload();
			cChaseBulletE0144.unload();
			cChaseBulletE0145.unload();

			m_Loaded = false;
		}

		// コンストラクタ
		public cChaseEnemy015(GameObject obj) : base(obj) {
			// Makes sure the static prototypes exist before EntryEnemy instantiates them.
			preload();
			m_Anim = null;

			m_EnemyId = 15;
			QuakeCancel = true;
			IllSize = 1;
		}

		// デストラクタ
		~cChaseEnemy015() {
		}

		/// <summary>
		/// Unpacks a decimal code: the digits from 100000 upward give LEN, the next three digits
		/// give ARI and the last two give SCL. For 205010, LEN is 2, ARI is 50 and SCL is 10, so
		/// the time scale is 1.0, the swing size is 0.03 × 2 × 1.0 = 0.06 and the phase is about
		/// 0.87. Dividing by the scale here makes q in UpdateA start at exactly ARI degrees.
		/// </summary>
		private void SetParam1(int target) {
			int LEN			= target / 100000;
			int ARI			= (target - LEN * 100000) / 100;
			int SCL			= target - LEN * 100000 - ARI * 100;
			// A zero SCL falls back to 1.0, which also keeps the phase division from dividing by
			// zero.
			if(SCL != 0) {
				m_SwingTimeScale	= 0.1f * SCL;
			} else {
				m_SwingTimeScale	= 1.0f;
			}
			m_SwingSize			= 0.03f * LEN * m_SwingTimeScale;				// 振り幅
			m_SwingTime			= Mathf.Deg2Rad * ARI / m_SwingTimeScale;		// 周期
		}
		/// <summary>
		/// Unpacks the thousands and above into SID and the last three digits into MOVE, in tenths
		/// of a second. For 1050, SID is 1, so m_RightSide is false, and m_MoveTime is 5.0. Only
		/// SID 0 selects the right side.
		/// </summary>
		private void SetParam3(int target) {
			int SID			= target / 1000;
			int MOVE		= target - SID * 1000;
			m_MoveTime			= MOVE * 0.1f;					// 追跡時間
			if(SID == 0) {
				m_RightSide = true;
			} else {
				m_RightSide = false;
			}
			Logger.info("SetParam3 " + target.ToString() + " " + m_RightSide.ToString() + " " + m_MoveTime.ToString());
			// Pattern 03 never swings.
			m_SwingSize			= 0.0f;							// 振り幅
		}

		// モデルの作成
		public
		override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target) {
			// Creates nothing and returns null when there is no map, when no floor exists at Z
			// -10, or for ENEMY_015_04. Otherwise it instantiates the shared prefab, binds m_Beh
			// and starts at the chosen APPEAR step.
			if(m_MakeMap == null) {
				return null;
			}
			// 防御力の取得
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_015_DEFENSE);
			// 位置
			float playerX = m_MakeMap.GetPlayerX();

			m_IsGroup = group;
			// posX is shifted by 2, so posX 2 becomes lane 0 and posX 4 becomes 2.
			m_X = posX - 2;
			m_Z = 0;
			m_Object = null;
			m_Kind = kind;
			// Each kind instantiates the same prefab and differs only in the parameter decoder, AI
			// type, starting step and starting Z. m_Beh must be bound before the Z property is
			// read.
			switch(kind) {
			case cChaseItem.eItemKind.ENEMY_015_01: // 炸弾なげ
				// この下に射出レーンが存在するかを確認する
				if(!m_MakeMap.ExistFloor( -10 )) { return null; }

				// target needs at least one element; its first value holds the swing code.
				SetParam1(target[0]);

				m_Type = eAIType.AI_PATTERN1;
				m_Object = UnityEngine.Object.Instantiate(m_Enemy15Org, m_Enemy15Org.transform.position, m_Enemy15Org.transform.rotation) as GameObject;
				m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy015>();
				m_Object.transform.parent = parent;
				m_Object.name = "enemy015_01";

				m_State = eAIState.AI_STATE_RUN;
				m_Eai = eEAI.EAI_01_APPEAR;
				m_MakeMap.SetCollisionLayer(
					m_Object,
					-1,
					RigidbodyInterpolation.Interpolate,
					CollisionDetectionMode.Continuous
				);
				m_MakeMap.SetModelLayer(m_Object, 16);
				GetObjControl();
				m_Z = ATK01_POS_Z0;

				m_lapTime		= 0f;
				break;

			case cChaseItem.eItemKind.ENEMY_015_02: // 火炎放射
				// この下に射出レーンが存在するかを確認する
				if(!m_MakeMap.ExistFloor( -10 )) { return null; }

				SetParam1(target[0]);

				m_Type = eAIType.AI_PATTERN2;
				m_Object = UnityEngine.Object.Instantiate(m_Enemy15Org, m_Enemy15Org.transform.position, m_Enemy15Org.transform.rotation) as GameObject;
				m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy015>();
				m_Object.transform.parent = parent;
				m_Object.name = "enemy015_02";

				m_State = eAIState.AI_STATE_RUN;
				m_Eai = eEAI.EAI_02_APPEAR;
				m_MakeMap.SetCollisionLayer(
					m_Object,
					-1,
					RigidbodyInterpolation.Interpolate,
					CollisionDetectionMode.Continuous
				);
				m_MakeMap.SetModelLayer(m_Object, 16);
				GetObjControl();
				m_Z = ATK02_POS_Z0;

				m_lapTime		= 0f;
				break;

			case cChaseItem.eItemKind.ENEMY_015_03: // リップタール
				// この下に射出レーンが存在するかを確認する
				if(!m_MakeMap.ExistFloor( -10 )) { return null; }

				// Pattern 03 decodes a side and an approach time instead of swing parameters.
				SetParam3(target[0]);
				// The AI type only routes the update to UpdateA; the pattern's behaviour comes
				// from m_Eai.
				m_Type = eAIType.AI_PATTERN1;
				m_Object = UnityEngine.Object.Instantiate(m_Enemy15Org, m_Enemy15Org.transform.position, m_Enemy15Org.transform.rotation) as GameObject;
				m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy015>();
				m_Object.transform.parent = parent;
				m_Object.name = "enemy015_03";

				m_State = eAIState.AI_STATE_RUN;
				m_Eai = eEAI.EAI_03_APPEAR;
				m_MakeMap.SetCollisionLayer(
					m_Object,
					-1,
					RigidbodyInterpolation.Interpolate,
					CollisionDetectionMode.Continuous
				);
				m_MakeMap.SetModelLayer(m_Object, 16);
				GetObjControl();
				m_Z = ATK03_POS_Z0;

				m_lapTime		= 0f;
				break;

			case cChaseItem.eItemKind.ENEMY_015_04: // アリア
				return null;
			}

			if(m_Object) {
				// Animator の取得
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				// オーディオクリップの取得
				m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
				SetEntry(delay, "Hips", 0.6f, 1.0f);		// CapsuleCollider の長さの 0.6 padding 1.0

				m_Rigidbody2D.mass = 1f;

				m_WallAttackRadius	= m_Beh.WALL_ATTACK_RADIUS;		// 半径の取得
				m_WallAttackLimit	= m_Beh.WALL_ATTACK_LIMIT;		// カウントの取得

				if(m_State == eAIState.AI_STATE_APPEAR && !group) {
					if(playerX > 0) {
						m_X = -2;
					} else {
						m_X = 2;
					}
					m_side = m_X;
				}
				// Sideways drift points toward the centre: a positive m_X gives -0.5, and zero or
				// negative gives 0.5. The APPEAR steps of patterns 01 and 02 then reset it to 0.
				m_Xadd = m_X > 0 ? -0.5f : 0.5f;
				// The collider sits at the lane index times the lane size and at Z times the Y
				// scale; UpdateA divides these back out each update.
				m_Collision2D.transform.position = new Vector3(
					m_X * m_MakeMap.GetLaneSize(),
					m_Z * m_MakeMap.GetCollision2DScaleY(),
					0
				);
				m_Collision2D.layer = 18;
				// アルファシェーダを入れる
				SetupAlphaShader("dummy", BODY_ROOT);
				// ObjControl 内の scale を取得する
				Transform objControlTransform = m_ObjControl.transform;
				// Keeps the first direct child named scale; later matches and deeper descendants
				// are ignored. The shadow search below works the same way on the root's children.
				for (int j = 0; j < objControlTransform.childCount; j ++) {
					Transform childTransform = objControlTransform.GetChild(j);
					if(childTransform == null) {
						continue;
					}
					if (childTransform.name == "scale") {
						m_ScaleObj = childTransform.gameObject;
						break;
					}
				}
				for (int j = 0; j < m_Object.transform.childCount; j++) {
					Transform childTransform = m_Object.transform.GetChild(j);
					if(childTransform == null) {
						continue;
					}
					if (childTransform.name == "shadow") {
						m_ShadowObj = childTransform.gameObject;
						break;
					}
				}

				// ステージ設定からの取得
				m_ScaleX = m_MakeMap.GetLaneSize();
				m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

				Logger.info("=== Entry " + kind.ToString());
			}
			return m_Object;
		}

		// 死亡
		private void SetDead(eCauseOfDeath deadType) {
			// Removes what this enemy spawned that would otherwise outlive it: the looping effect
			// and the pending m_Yokoku bullet.
			if(m_InforLoopObj != null) {
				UnityEngine.Object.Destroy(m_InforLoopObj);
				m_InforLoopObj = null;
			}

			// 予告の消去
			if(m_Yokoku != null) {
				m_Yokoku.Kill();
			}

			SetCollision2D(false);
			RemoveCollision();
			m_CauseOfDeath = deadType;
			// The run audio is stopped, and the flag cleared, only if a step set m_Running and
			// ObjControl still exists.
			if(m_Running) {
				if(m_ObjControl != null) {
					if(m_ObjControl.audio != null) {
						m_ObjControl.audio.Stop();
					}
					m_Running = false;
				}
			}
			cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false, false);

			m_State = eAIState.AI_STATE_DEAD;		// 状態を死亡にする
			m_Alpha = 1f;

			GameObject effObj = null;
			// A weapon death gets only the fade-out effect; every other cause also gets the
			// knock-hit effect. Both effects are parented to the enemy.
			if(deadType != eCauseOfDeath.HIT_TO_WEAPON) {
				effObj = UnityEngine.Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				effObj.transform.parent = m_Object.transform;
			}
			effObj = UnityEngine.Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			effObj.transform.parent = m_Object.transform;

			// Fence deaths emit no life stream. Other causes emit the stage's particle count, each
			// worth the enemy-dead limit point value.
			if(deadType != eCauseOfDeath.HIT_TO_FENCE) {
				int particleParam = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_015_PARTICLE);
				float pointPerParticle = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z005002);
				EmitLifeStream( m_Object, 0, particleParam, pointPerParticle );
			}
			// ステートをセットする
			if(m_Anim) {
				m_Anim.SetBool(STATE_DEATH, true);
			}
			ExecDead();					// ダメージの実行
		}

		/// <summary>
		/// Does nothing once dead. A positive hit while avt is zero or below kills the enemy as a
		/// weapon death; any other positive hit plays the damage animation. flag 0 plays the hit
		/// sound and other values stay silent. base.ExecDamage still runs for every call that was
		/// not already dead, including the killing one.
		/// </summary>
		protected override void ExecDamage(long damageValue, int flag) {
			if(m_State == eAIState.AI_STATE_DEAD) {
				return;
			}
			if(damageValue <= 0) {
				// ダメージなし
			} else if(avt <= 0) {
				avt = 0;
				if(flag == 0) {
					cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false, false);
				}
				m_State = eAIState.AI_STATE_DEAD;
				m_Eai = eEAI.EAI_DEAD;
				SetFadeIn(false);
				SetDead(eCauseOfDeath.HIT_TO_WEAPON);
				m_Anim.SetBool(STATE_DEATH, true);
				// ロックオンの消去
				DestroyLockOn();
			} else {
				if(flag == 0) {
					cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false, false);
				}
				m_Anim.SetBool(STATE_DAMAGE, true);
			}
			base.ExecDamage(damageValue, flag);
		}

		// 生死をチェックする
		private void CheckDead() {
			// Kills the enemy when a fence hit in the map's list belongs to it, or when
			// checkThroughGimmicks returns true. It does nothing without a map or object, or once
			// the state is DEAD or KILL. It is called from UpdateEnemy and inside most UpdateA
			// steps, and the state test stops a second call in the same update from killing twice.
			if(m_MakeMap == null) {
				return;
			}
			if(m_Object == null || m_State == eAIState.AI_STATE_DEAD || m_State == eAIState.AI_STATE_KILL) {
				return;
			}
			ArrayList enemyHit = m_MakeMap.GetEnemyFenceHit();

			for(int i = 0; i < enemyHit.Count; i ++) {
				GameObject hitter = enemyHit[i] as GameObject;
				cChaseCollision collision = hitter.GetComponentInChildren<cChaseCollision>();
				if(collision != null) {
					// Only the first matching entry is handled; it is removed from the returned
					// list and the method returns at once.
					if(IsChild(hitter)) {
						cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false, false);
						setDeadByGimmick();
						enemyHit.RemoveAt(i);
						return;
					}
				}
			}

			if(checkThroughGimmicks()) {
				setDeadByGimmick();
			}
		}

		/// <summary>
		/// Handles every death found by CheckDead: calls SetDead with HIT_TO_FENCE, which skips the
		/// life stream, then clears the lock-on and sets avt to 0.
		/// </summary>
		private void setDeadByGimmick() {
			m_State = eAIState.AI_STATE_DEAD;		// 状態を死亡にする
			m_Eai = eEAI.EAI_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_FENCE);
			// ロックオンの消去
			DestroyLockOn();
			avt = 0;
		}

		// 更新A
		private void UpdateA(float px, float pz) {
			// Advances the state machine by one frame. It first handles a missing floor, then
			// rebuilds m_X and m_Z from the collider, computes the swing offset and clamps Z, and
			// finally runs the current step. px and pz are read only by pattern 03.
			UpdateLockOn();

			// deltaTime drives the avs countdowns; gameDeltaTime from GetDeltaTime drives the
			// death fade and the fall.
			float deltaTime = Time.deltaTime;
			float gameDeltaTime = GetDeltaTime();
			m_lapTime		+= deltaTime;
			// With no floor under m_Z during an APPEAR step, the enemy is hidden and marked KILL
			// with EAI_NONE. In any other step it turns off collision and starts falling.
			if(m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z)) {
				if( m_Eai == eEAI.EAI_01_APPEAR || m_Eai == eEAI.EAI_02_APPEAR || m_Eai == eEAI.EAI_03_APPEAR || m_Eai == eEAI.EAI_05_APPEAR || m_Eai == eEAI.EAI_04_APPEAR ) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_NONE;
				} else {
					// アペアーが終わっていて、且つ足場が無い場合は落下させる
					SetCollision2D(false);
					m_Move2D.SetDirection(0, -1);
					m_Eai = eEAI.EAI_FALL;
					m_Drop = 0.25f;
				}
			}

			float scaleX = m_MakeMap.GetLaneSize(); 
			float scaleY = m_MakeMap.GetCollision2DScaleY();
			// The logical position is recovered from the collider that m_Move2D moves: with lane
			// size 2, a collider x of 2 gives m_X 1.
			m_X = m_Collision2D.transform.position.x / scaleX; 
			m_Z = m_Collision2D.transform.position.y / scaleY;

			float add		= 0;							// 揺れの増分
			// q wraps into [0, π), so add slides from +m_SwingSize down to -m_SwingSize and then
			// restarts at the top; with size 0.06, q of π/2 gives 0. Patterns 01 and 02 use add as
			// their X speed.
			if(m_SwingSize != 0) {
				m_SwingTime		+= deltaTime;
				float q			= m_SwingTime * m_SwingTimeScale;
				q		= Mathf.Repeat(q, Mathf.PI);		// 余りを求める
				add		= Mathf.Cos(q) * m_SwingSize;
			}

			// Clamps only the local value; the collider is not moved here.
			if(m_Z < POS_Z_LIMIT) {
				m_Z = POS_Z_LIMIT;
			}
			switch(m_Eai) {
			case eEAI.EAI_NONE:
				break;

			// Drifts by DEAD_MOVE_SPD while alpha drops 0.02 per unit of gameDeltaTime. At 1 per
			// update, alpha goes from 1 to 0 in 50 updates; then the enemy is hidden and EAI_KILL
			// destroys it.
			case eEAI.EAI_DEAD:
				m_Move2D.SetDirectionY( DEAD_MOVE_SPD );
				m_Alpha -= 0.02f * gameDeltaTime;
				if(m_Alpha < 0f) {
					m_Alpha = 0f;
				}
				if(m_Alpha == 0) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_KILL;
				}
				break;
			// =============================================
			case eEAI.EAI_01_APPEAR:
				m_Xadd = 0f;
				avs = 1f;
				m_Eai = eEAI.EAI_01_RUN;
				SetFadeIn(true);
				m_Move2D.SetDirection(add, ATK01_MOVE_SPD1Y);
				GameObject effObj = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				effObj.transform.parent = m_Object.transform;
				break;

			case eEAI.EAI_01_RUN:
				m_Move2D.SetDirection(add, ATK01_MOVE_SPD1Y);
				// The step changes on the update in which avs drops below zero; the timed steps
				// below use the same countdown pattern.
				if(avs > 0) {
					avs -= deltaTime;
					if(avs < 0) {
						SetCollision2D(true);
						avs = 0;
						m_Eai = eEAI.EAI_01_DECELE1;
						m_Running = true;
						m_lapTime	= 0f;
						// The lock-on is shown only if avu is set.
						if(avu != null) {
							SetVisibleLockOn(true);
						}
					}
				}
				CheckDead();
				break;

			case eEAI.EAI_01_DECELE1:
				m_Move2D.SetDirection(add, ATK01_MOVE_SPD1Y);
				// Stops once m_Z falls below ATK01_POS_Z1, then waits ATK01_WAIT seconds.
				if(m_Z < ATK01_POS_Z1) {
					m_Move2D.SetDirection(0f, 0f);
					m_Eai = eEAI.EAI_01_DECELE2;
					avs = ATK01_WAIT;
				}
				CheckDead();
				break;

			case eEAI.EAI_01_DECELE2:
				m_Move2D.SetDirection(0f, 0f);
				if(avs > 0) {
					avs -= deltaTime;
					if(avs < 0) {
						m_Anim.SetBool(STATE_ATTACK001, true);
						m_Move2D.SetDirection(0f, 0f);
						m_Eai = eEAI.EAI_01_STOP1;
						// m_Yokoku is spawned at the current position and registered with the map.
						// It stays referenced so SetDead can kill it, and is cleared if
						// EntryDirect returns null.
						m_Yokoku = new cChaseBulletE0141(m_MakeMap.gameObject);
						if(m_Yokoku != null) {
							GameObject newGameObject = m_Yokoku.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
							if(newGameObject == null) {
								m_Yokoku = null;
							} else {
								m_MakeMap.AddBullets(m_Yokoku);
							}
						}

						// Delay from the start of the attack animation to the bomb throw.
						avs = ATK01_BOMB_TIME;
					}
				}
				CheckDead();
				break;

			case eEAI.EAI_01_STOP1:
				m_Move2D.SetDirection(0f, 0f);
				if(avs > 0) {
					avs -= deltaTime;
					if(avs < 0) {
						// Throws the bomb bullet with the tuned deceleration, then hides the
						// enemy; EAI_KILL destroys it on the next update. The break skips
						// CheckDead on this update.
						cChaseBulletE0142 shot1 = new cChaseBulletE0142(m_MakeMap.gameObject);
						if(shot1 != null) {
							shot1.SPEED_DECELERATION = this.ATK01_DECELERATION;
							GameObject newGameObject = shot1.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
							if(newGameObject == null) {
								shot1 = null;
							} else {
								m_MakeMap.AddBullets(shot1);
							}
						}
						avs = 0;

						// 生死フラグのセットと
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
						break;
					}
					CheckDead();
				}
				break;
			// =============================================
			case eEAI.EAI_02_APPEAR:
				// Pattern 02 never stops: every one of its steps keeps moving at ATK02_MOVE_SPD1Y
				// with the sideways swing.
				m_Xadd = 0f;
				avs = 1f;
				SetFadeIn(true);
				m_Eai = eEAI.EAI_02_RUN;
				m_Move2D.SetDirection(add, ATK02_MOVE_SPD1Y);
				GameObject effObj2 = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				effObj2.transform.parent = m_Object.transform;
				break;

			case eEAI.EAI_02_RUN:
				m_Move2D.SetDirection(add, ATK02_MOVE_SPD1Y);
				if(avs > 0) {
					avs -= deltaTime;
					if(avs < 0) {
						avs = 0;
						m_Eai = eEAI.EAI_02_DECELE1;
						m_Running = true;
						if(avu != null) {
							SetVisibleLockOn(true);
						}
					}
				}
				CheckDead();
				break;

			case eEAI.EAI_02_DECELE1:
				m_Move2D.SetDirection(add, ATK02_MOVE_SPD1Y);
				// Crossing ATK02_POS_Z1 starts the attack animation and the aria effect, and arms
				// the fire delay.
				if(m_Z < ATK02_POS_Z1) {
					m_Anim.SetBool(STATE_ATTACK002, true);
					m_Eai = eEAI.EAI_02_DECELE2;
					m_AriaObj = UnityEngine.Object.Instantiate(m_Aria_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					m_AriaObj.transform.parent = m_Object.transform;
					avs = ATK02_FIRE_TIME;
				}
				CheckDead();
				break;

			case eEAI.EAI_02_DECELE2:
				m_Move2D.SetDirection(add, ATK02_MOVE_SPD1Y);
				if(avs > 0) {
					avs -= deltaTime;
					if(avs < 0) {
						avs = 0;
						cChaseBulletE0143 shot3 = new cChaseBulletE0143(m_MakeMap.gameObject);
						if(shot3 != null) {
							shot3.SPEED_DECELERATION = this.ATK02_DECELERATION;
							Transform t = null;
							// Searches all descendants for Hips, and with several matches the last
							// one wins. Its height in the enemy's local space becomes the bullet's
							// Y. If Hips is missing no bullet is made, but the step still
							// advances.
							Transform[] transforms = m_Object.GetComponentsInChildren<Transform>();
							foreach(Transform q in transforms) {
								if(q.name == "Hips") {
									t = q;
								}
							}
							if(t != null) {
								Vector3 v = m_Object.transform.InverseTransformPoint(t.position);
								GameObject newGameObject = shot3.EntryDirect(m_MakeMap.gameObject.transform, m_X, v.y, m_Z);
								if(newGameObject == null) {
									shot3 = null;
								} else {
									m_MakeMap.AddBullets(shot3);
								}
							}
						}

						m_Eai = eEAI.EAI_02_DECELE3;
					}
				}
				CheckDead();
				break;

			case eEAI.EAI_02_DECELE3:
				m_Move2D.SetDirection(add, ATK02_MOVE_SPD1Y);
				// Lock-on is removed below LOCKON_POS_Z and the enemy is hidden below
				// ATK02_POS_ZE; the two checks are independent of each other.
				if(m_Z < LOCKON_POS_Z) {
					DestroyLockOn();
				}

				if(m_Z < ATK02_POS_ZE) {
					// 生死フラグのセットと
					m_Object.SetActive(false);
					m_Eai = eEAI.EAI_KILL;
				}
				CheckDead();
				break;
			// =============================================

			case eEAI.EAI_03_APPEAR:
				// Pattern 03 stands still without collision for one second while fading in.
				avs = 1f;
				SetFadeIn(true);
				m_Eai = eEAI.EAI_03_RUN1;
				m_Move2D.SetDirection(0f, 0f);
				SetCollision2D(false);
				GameObject effObj3 = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				effObj3.transform.parent = m_Object.transform;
				break;

			case eEAI.EAI_03_RUN1:
				m_Move2D.SetDirection(0f, 0f);
				if(avs > 0) {
					avs -= deltaTime;
					if(avs < 0) {
						m_IsNear = false;
						// A large value keeps the countdown from ending until the enemy gets near,
						// at which point it is replaced with m_MoveTime.
						avs = 1000;
						m_Eai = eEAI.EAI_03_RUN2;
						SetCollision2D(true);
						m_Running = true;
						if(avu != null) {
							SetVisibleLockOn(true);
						}
					}
				}
				CheckDead();
				break;

			case eEAI.EAI_03_RUN2:
				if(avs > 0) {
					// Only after getting near does avs count down; the burst spawns once, as avs
					// crosses ATK03_YOKOKU_TIME.
					if(m_IsNear) {
						float prevAvs = avs;
						avs -= deltaTime;
						if(prevAvs > ATK03_YOKOKU_TIME && avs < ATK03_YOKOKU_TIME) {
							GameObject effObj4 = UnityEngine.Object.Instantiate(m_BigBurst_01Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
							effObj4.transform.parent = m_ObjControl.transform;
						}

						// t rises from 0 to 1 as avs runs from m_MoveTime down to 0. With
						// m_MoveTime 5 and 2.5 s left, t is 0.5, so scale and height are halfway
						// between their ATK03 values. The shadow scale is relative to the start
						// size, so it begins at 1.
						float t = Mathf.Clamp01(1.0f - avs / m_MoveTime);
						float newScale = Mathf.Lerp(ATK03_SCALE_1, ATK03_SCALE_2, t);
						float newPosY = Mathf.Lerp(ATK03_SCALE_POSY1, ATK03_SCALE_POSY2, t);
						if(m_ScaleObj != null) {
							m_ScaleObj.transform.localScale = Vector3.one * newScale;
							m_ScaleObj.transform.localPosition = new Vector3(0, newPosY, 0);
						}
						if(m_ShadowObj != null) {
							m_ShadowObj.transform.localScale = Vector3.one * (newScale / ATK03_SCALE_1);
						}
					}
					float speedX = 0;
					float speedZ = 0;
					// X follows a point ATK03_OFFSET_X to the right or left of px, with a dead
					// zone of ±ATK03_OFFSET_ROOM. For px 0, offset 1 and room 0.2 on the right
					// side, it moves right below 0.8, left above 1.2, and holds between them.
					if(m_RightSide) {
						if(m_X < px + ATK03_OFFSET_X - ATK03_OFFSET_ROOM) {
							speedX = ATK03_MOVE_SPD_X;
						} else if(m_X > px + ATK03_OFFSET_X + ATK03_OFFSET_ROOM) {
							speedX = -ATK03_MOVE_SPD_X;
						}
					} else {
						if(m_X < px - ATK03_OFFSET_X - ATK03_OFFSET_ROOM) {
							speedX = ATK03_MOVE_SPD_X;
						} else if(m_X > px - ATK03_OFFSET_X + ATK03_OFFSET_ROOM) {
							speedX = -ATK03_MOVE_SPD_X;
						}
					}
					// Above pz + room it closes in at SPD_Z1, or at SPD_Z2 once near. On first
					// entering the band it becomes near and starts the attack animation, the
					// m_MoveTime countdown and the loop effect; below pz - room it moves at
					// +SPD_Z2.
					if(m_Z > pz + ATK03_OFFSET_ROOM) {
						speedZ = -(m_IsNear ? ATK03_MOVE_SPD_Z2 : ATK03_MOVE_SPD_Z1);
					} else {
						if(m_IsNear == false) {
							m_Anim.SetBool(STATE_ATTACK004, true);
							m_IsNear = true;
							avs = m_MoveTime;
							m_InforLoopObj = UnityEngine.Object.Instantiate(m_InforLoopOrg, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
							m_InforLoopObj.transform.parent = m_ObjControl.transform;
						}
						if(m_Z < pz - ATK03_OFFSET_ROOM) {
							speedZ = ATK03_MOVE_SPD_Z2;
						}
					}
					m_Move2D.SetDirection(speedX, speedZ);
					// When the near countdown ends, a 0.1 s stop follows before firing.
					if(avs < 0) {
						avs = 0.1f;
						m_Eai = eEAI.EAI_03_STOP1;
						m_Anim.SetBool(STATE_ATTACK004, false);
						m_Running = true;
						if(avu != null) {
							SetVisibleLockOn(true);
						}
					}
				}
				CheckDead();
				break;

			case eEAI.EAI_03_STOP1:
				m_Move2D.SetDirection(0f, 0f);
				if(avs > 0) {
					avs -= deltaTime;
					if(avs < 0) {
						// Hides the lock-on, fires E0144, removes the loop effect and hides the
						// enemy for EAI_KILL.
						SetVisibleLockOn(false);

						cChaseBulletE0144 shot4 = new cChaseBulletE0144(m_MakeMap.gameObject);
						if(shot4 != null) {
							shot4.SPEED_DECELERATION = this.ATK03_DECELERATION;
							GameObject newGameObject = shot4.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
							if(newGameObject == null) {
								shot4 = null;
							} else {
								m_MakeMap.AddBullets(shot4);
							}
						}

						if(m_InforLoopObj != null) {
							UnityEngine.Object.Destroy(m_InforLoopObj);
							m_InforLoopObj = null;
						}

						avs = 0;

						// 生死フラグのセットと
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
						break;
					}
					CheckDead();
				}
				break;
			// =============================================

			case eEAI.EAI_05_APPEAR:
				// Pattern 05 sits at a fixed offset from the boss. Each timed step resets m_Z from
				// the boss's two Z values plus ATK05_POS_Z0 and moves the collider to match.
				avs = 1f;
				SetFadeIn(true);
				m_Eai = eEAI.EAI_05_RUN1;
				m_Move2D.SetDirection(0f, 0f);
				SetCollision2D(false);
				GameObject effObj5 = UnityEngine.Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				effObj5.transform.parent = m_Object.transform;
				break;

			case eEAI.EAI_05_RUN1:
				m_Move2D.SetDirection(0f, 0f);
				if(avs > 0) {
					avs -= deltaTime;

					m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + this.ATK05_POS_Z0;
					ResetCollision2D();
					if(avs < 0) {
						avs = this.ATK05_WAIT_TIME;
						m_Eai = eEAI.EAI_05_RUN2;
						SetCollision2D(true);
						m_Running = true;
						if(avu != null) {
							SetVisibleLockOn(true);
						}
					}
				}
				CheckDead();

				break;

			case eEAI.EAI_05_RUN2:
				if(avs > 0) {
					avs -= deltaTime;

					m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + this.ATK05_POS_Z0;
					ResetCollision2D();
					if(avs < 0) {
						// Starts the attack and a countdown of ATK05_KILL_TIME, which the EF and
						// BOMB thresholds are compared against.
						m_Anim.SetBool(STATE_ATTACK003, true);
						avs = this.ATK05_KILL_TIME;
						m_Eai = eEAI.EAI_05_STOP1;
					}
				}
				CheckDead();
				break;

			case eEAI.EAI_05_STOP1:
				if(avs > 0) {
					float prevAvs = avs;
					avs -= deltaTime;

					m_Z = m_MakeMap.GetBossZ() + m_MakeMap.GetBoss().m_Z + this.ATK05_POS_Z0;
					ResetCollision2D();

					// Each one-off event compares the previous and new avs, so it fires only on
					// the update the countdown crosses its threshold.
					if(prevAvs > ATK05_EF_TIME && avs < ATK05_EF_TIME) {
						GameObject effObj4 = UnityEngine.Object.Instantiate(m_BigBurst_01Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
						effObj4.transform.parent = m_ObjControl.transform;
					}
					// Hides the lock-on and fires E0145 with ATK05_DECELERATION.
					if(prevAvs > ATK05_BOMB_TIME && avs < ATK05_BOMB_TIME) {
						// ロックオンの消去
						SetVisibleLockOn(false);
						cChaseBulletE0145 shot5 = new cChaseBulletE0145(m_MakeMap.gameObject);
						if(shot5 != null) {
							shot5.SPEED_DECELERATION = this.ATK05_DECELERATION;
							GameObject newGameObject = shot5.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
							if(newGameObject == null) {
								shot5 = null;
							} else {
								m_MakeMap.AddBullets(shot5);
							}
						}
					}

					if(avs < 0) {
						if(m_InforLoopObj != null) {
							UnityEngine.Object.Destroy(m_InforLoopObj);
							m_InforLoopObj = null;
						}

						avs = 0;

						// 生死フラグのセットと
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
						break;
					}
					CheckDead();
				}
				break;

			// =============================================
			case eEAI.EAI_KILL:
				// Final cleanup, reached one update after a step hides the enemy. It plays
				// SeSuccession, removes the lock-on, destroys the object and collision, clears the
				// references and returns both states to none.
				SeSuccession();
				DestroyLockOn();
				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = eAIState.AI_STATE_NONE;
				m_Eai = eEAI.EAI_NONE;
				break;

			case eEAI.EAI_FALL:
				// Lowers m_Y by m_Drop per unit of game delta while m_Move2D carries the collider
				// down; once m_Z is below -5 the enemy is handed to EAI_KILL.
				m_Y -= m_Drop * gameDeltaTime;
				if(m_Z < -5) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_KILL;
				}
				break;
			// =============================================
			}
		}

		// 更新
		public override void UpdateEnemy(float px, float pz) {
			// Runs the base update and CheckDead, then waits out m_AppearWait, which counts down
			// only while the race is running, and shows the renderers when it ends. Returns early
			// while waiting or when UpdateAge returns true.
			base.UpdateEnemy(px, pz);

			CheckDead();
			if(m_AppearWait > 0) {
				if(m_MakeMap.IsRaceStatRace()) {
					m_AppearWait -= Time.deltaTime;
				}
				if(m_AppearWait < 0) {
					m_AppearWait = 0;
					SetRenderer(true);
				} else {
					return;
				}
			}

			if(UpdateAge()) {
				return;
			}

			// All four pattern types share UpdateA; the actual pattern is the m_Eai step set by
			// EntryEnemy.
			switch(m_Type) {
			case eAIType.AI_NONE:
				break;
			case eAIType.AI_PATTERN1:
			case eAIType.AI_PATTERN2:
			case eAIType.AI_PATTERN3:
			case eAIType.AI_PATTERN4:
				UpdateA(px, pz);
				break;
			}
		}
	}
}
