/*
 * Runs a chase-mode boss in Unity that has four attacks: a thrown weapon that flies back to the
 * hand, a spread of falling bombs, a decoy split in which four bodies circle the player, and a
 * spin dash. It also runs a death and fade-out sequence. Effect prefabs are loaded once into
 * static fields that all instances share. Each attack coroutine first overwrites its tuning fields
 * from stage parameters, then sets m_ActionRunning and m_Action. Each frame it pins or eases
 * m_X/m_Z and calls ResetCollision2D. When it finishes normally it hands m_NextAction back to
 * ACTION_RANDOM. Slot 0 is the body that spawns decoys into slots 1 to 3, and ExecDamage uses
 * m_AcceptPiyo to turn a hit on it during the split into a stun that removes every decoy.
 */
using Rebirth1.GM;
using Rebirth1.Sys;
using System.Collections;
using UnityEngine;
using Rebirth1.Chase;

public class cBoss004Behaviour : cBossBehaviour {

	/// <summary>
	/// Number of boss slots used by the decoy split: slot 0 plus three decoys, so the decoy loops
	/// in ExecDamage walk slots 1 to 3.
	/// </summary>
	private const int ATK_NA_BUNSIN_NUM = 4;

	/// <summary>
	/// Folder prefix for the boss effect prefabs that preload loads.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type002/";

	/// <summary>
	/// Taken from this slot's boss in Start after base.Start. It is the parent for the gun and
	/// smoke effects, and the root searched for fade components on death.
	/// </summary>
	private GameObject		m_ControlObject;
	/// <summary>
	/// Z captured when the body starts dying; ActionTypeDead calls MoveZ toward it every frame so
	/// the body holds still while it fades.
	/// </summary>
	private float			m_LastZ;
	/// <summary>
	/// Set only on slot 0 while the decoy bodies circle. While it is true, the next damage stops
	/// that phase and stuns the boss instead of taking the normal damage path.
	/// </summary>
	public bool				m_AcceptPiyo;
	private GameObject		m_RushObj;
	/// <summary>
	/// Reset to zero before the bombs are thrown. The wait after throwing continues only while this
	/// public counter stays above zero.
	/// </summary>
	public int				m_BulletCount;
	/// <summary>
	/// Corner index from 0 to 3. Bit 0 picks the right side (+ATK_NA_BUN_POS_X) or the left, and
	/// values 2 and 3 pick the far Z (ATK_NA_BUN_POS_Z2) over the near one. m_CW picks which table
	/// advances it after each hop.
	/// </summary>
	public int				m_BodyX;
	public bool				m_CW;
	/// <summary>
	/// Set to 5 / ATK_A_EF_SPEED when Attack A starts. The hold loop also ends once this falls to
	/// ATK_A_CATCH_TIME or below, so whatever lowers it ends the hold before its timer does.
	/// </summary>
	public float			m_WaitCount;
	/// <summary>
	/// Animator of the non-human cPlayerBehaviour child. The SetAnim helpers send every parameter
	/// to this and to m_Anim, so rider and bike stay in matching states.
	/// </summary>
	private Animator		m_BikeAnim;
	/// <summary>
	/// Prefab originals are static and shared by every instance, decoys included; preload fills
	/// them and unload clears most of them.
	/// </summary>
	private static GameObject m_Aria_Demo_00Org;
	private static GameObject m_SeObjOrg;
	private static GameObject m_Gun_01Org;
	private static GameObject m_Smoke_00Org;
	private static GameObject m_Rush_ConfuMark_00Org;
	private static GameObject m_SpinAttack_00Org;
	private static GameObject m_SpinAttack_01Org;
	/// <summary>
	/// Right-hand position in the control object's local space, measured on the frame the thrown
	/// weapon is spawned.
	/// </summary>
	private Vector3			m_HandPos;
	/// <summary>
	/// This field holds the instance of SpinAttack_01, which gets the colliders and the
	/// cChaseAttackInfo. m_SpinAttack01Obj holds the SpinAttack_00 instance parented to the boss
	/// effect object.
	/// </summary>
	private GameObject		m_SpinAttack00Obj;
	private GameObject		m_SpinAttack01Obj;
	private static bool		m_Loaded = false;

	//	SEファイル
	public string SE_NAME				= "bo_002002";
	public string SE_ENGINE_LOOP		= "se_chase_shinra_engine_loop";
	public string SE_WEAPON_SPIN_LOOP	= "se_chase_wutaiboss_weapon_spin_loop";
	public string SE_WEAPON_CATCH		= "se_chase_wutaiboss_weapon_catch";
	public string SE_BOMB_EXPLO			= "se_chase_wutaiboss_bomb_explo";
	public string SE_LIGHTNING			= "se_chase_wutaiboss_lightning";
	public string SE_LIGHTNING_LOOP		= "se_chase_wutaiboss_lightning_loop";
	public string SE_TURN				= "se_chase_wutaiboss_turn";
	public string SE_MAGIC_CAST			= "se_magic_cast";
	public string SE_DIVISION			= "se_chase_wutaiboss_division";
	public string SE_SPIN				= "se_chase_wutaiboss_spin";
	public string SE_STUN_LOOP			= "se_chase_wutaiboss_stun_loop";
	public string SE_THUNDER			= "se_chase_wutaiboss_thunder";
	public string SE_SMOKE				= "se_chase_wutaiboss_smoke";
	public string SE_WEAPON_STANDBY		= "se_chase_wutaiboss_weapon_standby";
	public string SE_FIRE_SPIN			= "se_chase_wutaiboss_fire_spin";
	public string SE_CRASH				= "se_chase_wutaiboss_crash";
	public string SE_SWORD_HIT			= "se_sword_hit_02";

	//	アタッチパーツ
	public string FRONT_TIRE		= "front_tire";
	public string REAR_TIRE			= "rear_tire";
	public string RIGHT_HAND		= "RightHand";
	public string BIKE_BODY_NAME	= "bi_002_004_body";

	//	アニメステート
	public string STATE_ATTACK07		= "Attack007";
	public string STATE_ATTACK07_OFF	= "Attack007_Off";		// OFFは特殊
	public string STATE_ATTACK05		= "Attack005";
	public string STATE_ATTACK01		= "Attack001";
	public string STATE_ATTACK04		= "Attack004";
	public string STATE_ATTACK08		= "Attack008";
	public string STATE_DAMAGE_SPIN		= "Damage_Spin";
	public string STATE_SPIN_OFF		= "Damage_Spin_Off";	// OFFは特殊
	public string STATE_LOOP_OFF		= "Loop_Off";			// OFFは特殊
	public string STATE_DAMAGE_L		= "Damage_Left";
	public string STATE_DAMAGE_R		= "Damage_Right";
	public string STATE_DEATH_L			= "Death_Left";
	public string STATE_DEATH_R			= "Death_Right";

	public float	WALL_ATTACK_RADIUS			= 0.3f;			//壁サーチ用やられ判定半径（PlayerCollision2D.cs:RADIUS=0.5参考）
	public float	WALL_ATTACK_LIMIT			= 5f;			//自分、ラインボスの場合はアームの長さとしても使える（0の場合注意！）

	//	共通，ゼロ
	public float	ACTION_WAIT					= 0.5f;			//アクション開始時の待ち

	//	ボスアクション「ATK_A:ダッシュ＆振り回し攻撃」
	public float	ATK_A_POS_Z					= 55f;			//アクションの前のブリンクポジ（まずは、プレイヤーの距離15m、でどのくらいから決まれる）
	public float	ATK_A_POS_SPD				= 0.5f;			//そこまで近くにいく速さ
	public float	ATK_A_WAIT1					= 0.5f;			//アニメ待ち（次に動くまでの短い時間）
	public float	ATK_A_WAIT2					= 0.5f;			//投げた後の待ち時間（この後に戻ってきて爆裂）
	public float	ATK_A_WAIT3					= 0.5f;			//終わりの待ち時間
	public float	ATK_A_SE_CATCH				= 0.01f;		//wutai_boss_wepon_catchを呼び出す秒
	public float	ATK_A_GUN01_TIME			= 0.1f;			//eff_boss002_type002_gun_01 を作る時間
	public float	ATK_A_EF_TIME				= 0.5f;			//飛ばすエフェクトを何秒後に出すか（この秒で、手から出して動き出す）
	public float	ATK_A_EF_POS_Y				= 1.5f;
	public float	ATK_A_CATCH_TIME			= 0.01f;
	float			ATK_A_COOL_TIME				= 0.5f;			//THIS IS AUTO, NO NEED TO TOUCH
	public float	ATK_A_COOL_TIME_RATE		= 0.75f;		//ATK_A_WAIT1の何パーセントまでCoolが有効か？に変更
	public float	ATK_A_COOL					= 0.2f;			//とても近い判定
	public cChaseInterpolate.EaseType ATK_A_EASE = cChaseInterpolate.EaseType.EaseInOutQuad;
	public float	ATK_A_EF_SPEED				= 3f;			//飛ぶスピード
	public float	ATK_A_EF_RATE				= 0.7f;			//回転率（0～1f）	0.2f=ほとんど回転しない（直線）	1f=一周回る（円を描く飛び方）
	public float	ATK_A_EF_ASPECT				= 0.2f;			//縦楕円なら大きい、横楕円なら小さい（おおよそ、2D=0.2fぐらい、3D(高さあり)=1fぐらい）
	public int		ATK_A_EF_DIV				= 40;
	public float	ATK_A_TUTORIAL 				= 0.5f;			//チュートリアル
	public eActionGuide ATK_A_TUTORIAL_MARK		= eActionGuide.SLIDE;

	//	ボスアクション「ATK_B:シャワー攻撃（爆弾投下）」
	public float	ATK_B_POS_Z0				= 30f;			//アクションの前のブリンクポジ
	public float	ATK_B_POS_Z					= 55f;			//アクションの前のブリンクポジ（まずは、プレイヤーの距離15m、でどのくらいから決まれる）
	public float	ATK_B_POS_ZT				= 40f;			//出現位置Z（爆弾が出現してくる場所）
	public float	ATK_B_WAIT1					= 1f;			//前の間合い
	public float	ATK_B_WAIT2					= 0.5f;			//爆弾発射の間隔
	public float	ATK_B_WAIT3					= 2f;			//終わりの間
	public float	ATK_B_BULLET_Y1				= 1.2f;			//投げ出すY
	public float	ATK_B_BULLET_Z1				= -1f;			//投げ出す距離（離せば、前から投げたように見える）
	public float	ATK_B_BULLET_TOP_Y			= 3f;			//上に上がる高透明Y位置
	public float	ATK_B_BULLET_LIFE1			= 1.5f;			//滞空時間
	public float	ATK_B_BULLET_LIFE2			= 1.6f;			//滞空時間（爆裂）
	public cChaseInterpolate.EaseType ATK_B_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public float	ATK_B_BOMB_RANGE			= 1f;			//当たり判定の距離
	public float	ATK_B_BOMB_MINGAP			= 5f;			//弾と弾の距離
	public float	ATK_B_BOMB_SPEED0			= 5f;			//0～本体決める能力
	public float	ATK_B_BOMB_SPEED			= 30f;			//普通のspeed
	public int		ATK_B_BOMB_NUM				= 3;			//投げる弾の数
	public float    ATK_B_SLIP_RATE				= 70f;			//滑る確率
	public float    ATK_B_SLIP_TIME				= 10f;			//滑る時間
	public float	ATK_B_SCALE_TIME			= 0.3f;			//最高にビッグになる時間
	public float	ATK_B_TUTORIAL 				= 2f;			//チュートリアル
	public eActionGuide	ATK_B_TUTORIAL_MARK;
	public float	ATK_B_ROAD_W				= 15f;			//道幅（爆弾投げまくる道）
	public float	ATK_B_COOL					= 0.2f;			//とても近い判定
	public float	ATK_B_Z_LIMIT				= 10f;			//爆弾が出現する前Z位置（プレイヤーからこの距離だけ離れている位置に出現する）

	//	ボスアクション「ATK_NA:短距離通常攻撃」
	public float	ATK_NA_WAIT1				= 0.5f;			//アニメ待ち（次に動くまでの短い時間）
	public float	ATK_NA_WAIT2				= 0.5f;			//分身して襲うまでの待ち時間
	public float	ATK_NA_WAIT3				= 0.5f;			//襲い方のSpeed（飛び込んでいくスピード）
	public float	ATK_NA_WAIT5				= 0.5f;			//終わりの間
	public float	ATK_NA_BUN_POS_X			= 2.5f;			//分身して襲うまでの位置X（分身した時のBOSS位置決定）
	public float	ATK_NA_BUN_POS_Z1			= 20f;			//分身して襲うまでの位置Z（２つ目に変えた時のBOSS位置決定）
	public float	ATK_NA_BUN_POS_Z2			= 40f;			//分身して襲うまでの位置Z（３つ目に変えた時のBOSS位置決定）
	public float	ATK_NA_TUTORIAL 			= 2.5f;			//チュートリアル
	public eActionGuide	ATK_NA_TUTORIAL_MARK	= eActionGuide.MOVE;
	public float	ATK_NA_BUNSIN				= 1f;			//分身の時間
	public float	ATK_NA_BOMB_INT0			= 1f;			//最初の爆弾を投げる間
	public float	ATK_NA_BUNSIN_SPEED			= 10f;			//分身して襲うまでのスピード（CW, CCWが変わるスピード）
	public float	ATK_NA_BOMB_INT1			= 1f;			//爆弾を投げる間MIN
	public float	ATK_NA_BOMB_INT2			= 5f;			//爆弾を投げる間MAX
	public float	ATK_NA_BUNSIN_TIME			= 10f;			//分身する時間
	public float	ATK_NA_PIYO_TIME			= 4f;			//プルプルする時間
	public float	ATK_NA_BOMB_SPEED0			= 2f;			//爆弾0
	public float	ATK_NA_BOMB_SPEED			= 7f;			//爆弾通常
	public float	ATK_NA_BOMB_Y1				= 1.2f;			//爆弾の発生高さ
	public float	ATK_NA_BOMB_FIRE			= 1f;			//爆弾を発射したタイミング
	public float	ATK_NA_BOMB_TIME1			= 1.5f;			//爆弾の進む時間１
	public float	ATK_NA_BOMB_TIME2			= 1.51f;		//爆弾の進む時間２
	public float	ATK_NA_SMOKE_Y;								//スモークのY位置（Z位置はボスの真ん中）
	public float	ATK_NA_PIYO_TIME0			= 1f;			//本体プルプル距離：この時間からだんだん近づいてくる
	public float	ATK_NA_PIYO_SPEED			= 1f;			//本体プルプル距離：近づいてくるスピード
	public float	ATK_NA_SPIN_TIME			= 1f;			//本体回転時間
	public float	ATK_NA_FADE					= 1f;			//両方のフェード時間
	public float	ATK_NA_FADE2				= 1f;			//両方のフェード時間（こちらは、フェードし終わる時間）
	public float	ATK_NA_COOL					= 2f;			//とても近い判定
	public cChaseInterpolate.EaseType ATK_NA_EASE1 = cChaseInterpolate.EaseType.EaseInOutQuad;
	public cChaseInterpolate.EaseType ATK_NA_EASE2 = cChaseInterpolate.EaseType.EaseInOutQuad;
	public float	ATK_NA_NOBANK_TIME1			= 0.5f;			//カメラ徐々に固定Y＝Targetになる時間（吹っ飛んでくる途中でこの時間までに固定）
	public float	ATK_NA_NOBANK_TIME2			= 0.5f;			//カメラ徐々に回転になる時間

	//	ボスアクション「ATK_NB:スピン」
	public float	ATK_NB_WAIT1				= 0.5f;			//アニメ待ち（次に動くまでの短い時間）
	public float	ATK_NB_WAIT2				= 0.5f;			//スピンさせて滑りまくる時間
	public float	ATK_NB_MO_TIME				= 0.5f;			//モーション変更時間
	public float	ATK_NB_EF1_TIME				= 0.1f;			//近くに衝撃波エフェクトを出す時間
	public float	ATK_NB_EF_TIME				= 0.5f;			//スピン前エフェクトを出す時間（当たり判定を出す時間）
	public float	ATK_NB_SE_TIME				= 0.5f;			//火花のSE
	public float	ATK_NB_SPEED				= 10f;			//スピンのスピード
	public float	ATK_NB_AFTER_WAIT			= 1f;			//スピン後の時間（壁激突時は、ATK_NB_PIYO_WAITで上書き、その後の次に行くまで時間、小さいと早くATK_NB_WALL_WAIT1に	壁激突時は２で設定かも）
	public float	ATK_NB_PIYO_WAIT			= 3f;			//壁激突後プルプルしている時間（テロップ出る感じ、小さいと早くATK_NB_AFTER_WAITになる）
	public float	ATK_NB_MIN_TIME				= 0.5f;			//スピンする時間MIN
	public float	ATK_NB_LENGTH				= 12f;			//スピンする距離
	public float	ATK_NB_LIMIT_X				= 2.3f;			//　どこまで移動できるかMAX幅X	これを超えたらPIYO状態
	public float	ATK_NB_LIMIT_Z2				= 20f;			//　どこまで移動できるかMAX幅Z	これを超えたらPIYO状態
	public float	ATK_NB_RADIUS				= 3f;			//攻撃アタリ判定
	public float	ATK_NB_COOL					= 2f;			//とても近い判定
	public float	ATK_NB_POS_Z1				= 20f;			//プルプル後、離れた位置
	public float	ATK_NB_TUTORIAL 			= 0.5f;			//チュートリアル
	public eActionGuide	ATK_NB_TUTORIAL_MARK;

	//	NiceDodge用
	public float   m_DistanceMin		= 10000000f;			//このマイナスはペケ

	const float LARGE_NUM = 10000000f;

	/// <summary>
	/// Centre and size handed to the player's SetSemiAutoSize in Start.
	/// </summary>
	public Vector3 SEMI_CENTER_BOSS		= new Vector3(-2f, 1.5f, 0f);
	public Vector3 SEMI_SIZE_BOSS		= new Vector3(5f, 3.8f, 5f);

	//-----------------------------------------------------------------------------------
	void SetAnimTrigger(string name) {
		m_Anim.SetTrigger(name);
		m_BikeAnim.SetTrigger(name);
	}

	//-----------------------------------------------------------------------------------
	void SetAnimBool(string name, bool val) {
		m_Anim.SetBool(name, val);
		m_BikeAnim.SetBool(name, val);
	}

	//-----------------------------------------------------------------------------------
	void SetAnimFloat(string name, float val) {
		m_Anim.SetFloat(name, val);
		m_BikeAnim.SetFloat(name, val);
	}

	//-----------------------------------------------------------------------------------
	public override void ExecDamage(long damageValue, int flag)
	{
		// Decoys never call ExecDamage1st, so for them leaveHP stays 0 and isAlive stays 1 when
		// passed on to the base class.
		long leaveHP = 0, isAlive = 1;
		if (m_Slot == 0) {
			isAlive = ExecDamage1st(damageValue, ref leaveHP);
		}
		// A killing blow clears m_AcceptPiyo, so the death path below runs instead of the stun
		// path.
		if (isAlive == 0) {
			m_AcceptPiyo = false;
		}
		// A decoy that is hit must stop being the player's tapped target, or the player would keep
		// a lock on a body that is about to vanish.
		if (m_Slot > 0 && m_MakeMap.ChasePlayer.TappedEnemy == m_MakeMap.ChaseBosses[m_Slot]) {
			m_MakeMap.ChasePlayer.TappedEnemy = null;
			ChaseEnemy.Targeted = false;
		}
		if (m_AcceptPiyo) {
			// Stops the running decoy-split coroutine and its bomb coroutine on this body.
			// ActionTypeNAtkA2 then finishes the action and clears m_ActionRunning.
			StopAllCoroutines();
			m_AcceptPiyo = false;
			m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
			base.ExecDamage(leaveHP, flag);
			StartCoroutine(ActionTypeNAtkA2());
			for (int i = 1; i < ATK_NA_BUNSIN_NUM; i++) {
				cChaseBoss004 boss = (cChaseBoss004)m_MakeMap.ChaseBosses[i];
				if (boss == null) continue;
				GameObject obj = boss.GetObject();
				if (obj == null) continue;
				cBoss004Behaviour behaviour = obj.GetComponentInChildren<cBoss004Behaviour>();
				if (behaviour == null) continue;
				// A decoy already running its death action is skipped so its fade is not
				// restarted.
				if (behaviour.m_ActionRunning && behaviour.m_Action == eAction.ACTION_DEAD) continue;
				behaviour.StopAllCoroutines();
				// Lock-on and colliders are switched off so a dying decoy can be neither targeted
				// nor hit again.
				cChaseCollision[] collisions = obj.GetComponentsInChildren<cChaseCollision>();
				foreach (cChaseCollision col in collisions) {
					col.m_LockOn = false;
					col.m_LockOnNext = false;
					Collider[] colliders = col.gameObject.GetComponents<Collider>();
					foreach (Collider c in colliders) {
						c.enabled = false;
					}
				}
				m_MakeMap.raceView.DestroyBossGauge(i);
				behaviour.m_LastZ = behaviour.m_Z;
				behaviour.StartAction(eAction.ACTION_DEAD);
			}
			return;
		}

		if (m_Slot == 0) {
			m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
			// Zero or negative damage only refreshes the HP bar.
			if (damageValue <= 0) {
			} else if (isAlive == 0) {
				if(flag == 0) {
					PlayAudio(SE_SWORD_HIT);
				}
				// Picks the death animation by side: with the player at X 0 and the boss at X 1, 0
				// < 1 selects Death_Right.
				SetAnimTrigger(m_MakeMap.GetPlayerX() < m_X ? STATE_DEATH_R : STATE_DEATH_L);
				cChaseCollision[] collisions = GetComponentsInChildren<cChaseCollision>();
				foreach (cChaseCollision col in collisions) {
					col.m_LockOn = false;
					col.m_LockOnNext = false;
					Collider con = col.gameObject.GetComponent<Collider>();
					if (con) {
						con.enabled = false;
					}
				}
				m_LastZ = m_Z;
				// Stops 2D steering so the dying boss does not drift.
				ChaseEnemy.Move2D.SetDirection(0, 0);
				m_NextAction = eAction.ACTION_DEAD;
				ExecDead();
			} else {
				if(flag == 0) {
					PlayAudio(SE_SWORD_HIT);
				}
				// The damage pose is only played while IsActionMove is true, so attack animations
				// are not interrupted.
				if(IsActionMove()) {
					if (m_MakeMap.GetPlayerX() < m_X) {
						SetAnimBool(STATE_DAMAGE_R, true);
					}else {
						SetAnimBool(STATE_DAMAGE_L, true);
					}
				}
				ChaseEnemy.Move2D.SetDirection(0, 0);
			}
		} else {
			PlayAudio(SE_SWORD_HIT);
			StopAllCoroutines();
			cChaseCollision[] collisions = GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision col in collisions) {
				col.m_LockOn = false;
				col.m_LockOnNext = false;
				Collider[] colliders = col.gameObject.GetComponents<Collider>();
				foreach (Collider c in colliders) {
					c.enabled = false;
				}
			}
			m_MakeMap.raceView.DestroyBossGauge(m_Slot);
			m_LastZ = m_Z;
			StartAction(eAction.ACTION_DEAD);
			ExecDead();
		}
		// Slot 0 passes the remaining HP from ExecDamage1st; decoys pass 0.
		base.ExecDamage(leaveHP, flag);
	}

	//-----------------------------------------------------------------------------------
	public override void preload() {
		if(m_MakeMap == null) return;

		m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
		m_Aria_Demo_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject;
		m_Gun_01Org  = cResources.Load(EFFPATH + "Eff_Boss002_Type002_Gun_01.prefab", typeof(GameObject)) as GameObject;
		m_Rush_ConfuMark_00Org  = cResources.Load(EFFPATH + "Eff_Boss002_Type002_Rush_ConfuMark_00.prefab", typeof(GameObject)) as GameObject;
		m_SpinAttack_00Org  = cResources.Load(EFFPATH + "Eff_Boss002_Type002_SpinAttack_00.prefab", typeof(GameObject)) as GameObject;
		m_SpinAttack_01Org  = cResources.Load(EFFPATH + "Eff_Boss002_Type002_SpinAttack_01.prefab", typeof(GameObject)) as GameObject;
		m_Smoke_00Org  = cResources.Load(EFFPATH + "Eff_Boss002_Type002_Smoke_00.prefab", typeof(GameObject)) as GameObject;
		m_Loaded = true;

		cChaseBullet0041.preload();
		cChaseBullet0042.preload();
		cChaseBullet0043.preload();
		cChaseBullet0044.preload();
		cChaseBullet0045.preload();

	}

	//-----------------------------------------------------------------------------------
	public static void unload () {
		m_Aria_Demo_00Org = null;
		m_Gun_01Org  = null;
		m_SpinAttack_00Org  = null;
		m_SpinAttack_01Org  = null;
		m_Smoke_00Org  = null;
		m_Loaded = false;

		cChaseBullet0041.unload();
		cChaseBullet0042.unload();
		cChaseBullet0043.unload();
		cChaseBullet0044.unload();
		cChaseBullet0045.unload();
	}

	//-----------------------------------------------------------------------------------
	public override void Start(){

		preload();

		m_XMax			= 2f;
		m_XSpeed		= 2f;
		m_ActionRunning = false;

		GameObject audioObj = null;
		if(m_SeObjOrg != null) {
			audioObj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			audioObj.transform.parent = gameObject.transform.parent;
		}

		// Each child with cPlayerBehaviour supplies an animator: a human child fills m_Anim, any
		// other fills m_BikeAnim, and if more than one matches, the last one wins.
		cPlayerBehaviour[] behs =gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach(cPlayerBehaviour beh in behs) {
			GameObject obj = beh.gameObject;
			if(beh.m_IsHuman) {
				m_Anim = obj.GetComponent<Animator>();
			}else {
				m_BikeAnim = obj.GetComponent<Animator>();
			}
			cChaseAudioClip chaseAudioClip	= obj.AddComponent<cChaseAudioClip>();
			if(chaseAudioClip !=null) {
				chaseAudioClip.m_ReferAudioObj	= audioObj;
			}
		}
		m_BodyRadius = 0;
	
		base.Start();
		if(m_MakeMap != null) {
			m_ControlObject = m_MakeMap.ChaseBosses[m_Slot].GetControlObject();
		}
		if(m_SeObjOrg != null) {
			PlayAudio(SE_ENGINE_LOOP);
		}

		//IllSizeを1にしたい　今は2になっているので
		IllSize = 1;
		m_MakeMap.GetPlayerBehavior().SetSemiAutoSize(SEMI_CENTER_BOSS, SEMI_SIZE_BOSS);
	}

	//-----------------------------------------------------------------------------------
	void CheckAtkA(ref float curTime, float deltaTime) {
		float newTime = curTime + deltaTime;
		// Dodge scoring at ATK_A_COOL_TIME: a distance above ATK_A_COOL counts a plain dodge, a
		// positive one up to it counts a near dodge, and zero counts nothing.
		if(curTime < ATK_A_COOL_TIME && newTime >= ATK_A_COOL_TIME) {
			if(m_DistanceMin > ATK_A_COOL) {
				m_MakeMap.incNiceDodgeCount( false, false);
			}else if(m_DistanceMin > 0) {
				m_MakeMap.incNiceDodgeCount( true, false);
			}
		}
		if(curTime < ATK_A_GUN01_TIME && newTime >= ATK_A_GUN01_TIME) {
			if(m_Gun_01Org != null) {
				GameObject obj = Instantiate(m_Gun_01Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				obj.transform.parent = m_ControlObject.transform;
			}
		}

		// Spawns the thrown weapon at the right hand. Local hand X is divided by the lane size and
		// added to m_X; local Z is scaled by 10/3 and added to the boss's Z. For example, hand X
		// 0.6 with lane size 2 gives sx = m_X + 0.3.
		if(curTime < ATK_A_EF_TIME && newTime >= ATK_A_EF_TIME) {
			cChaseBullet0041 bullet = new cChaseBullet0041(m_MakeMap.gameObject);
			if(bullet != null) {
				bullet.BULLET_SPEED			= ATK_A_EF_SPEED;
				bullet.ORBITAL_RATE			= ATK_A_EF_RATE;
				bullet.ORBITAL_ASPECT		= ATK_A_EF_ASPECT;
				bullet.SUVDIVISIONS			= ATK_A_EF_DIV;
				bullet.EASE_TYPE			= ATK_A_EASE;
				float laneSize				= 1.0f / m_MakeMap.GetLaneSize();
				float zRate					= 10f / 3f;
				cChaseBoss004 boss			= (cChaseBoss004)m_MakeMap.GetBoss();
				Vector3 pos					= boss.RightHand.transform.position;
				m_HandPos					= m_ControlObject.transform.InverseTransformPoint (pos);
				float sx					= m_X + m_HandPos.x * laneSize;
				float sz					= m_MakeMap.GetBossZ() + m_Z + m_HandPos.z * zRate;
				// A bullet whose entry returns no object is dropped instead of being registered
				// with the map.
				GameObject ev				= bullet.EntryDirect(m_MakeMap.gameObject.transform, sx, m_HandPos.y, sz);
				if(ev == null) {
					bullet					= null;
				}else {
					m_MakeMap.AddBullets(bullet);
				}
			}
		}
		if(curTime < ATK_A_TUTORIAL && newTime >= ATK_A_TUTORIAL) {
			m_MakeMap.raceView.playActionGuide(ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}

	//-----------------------------------------------------------------------------------
	IEnumerator ActionTypeAtkA1(float waitTime){
		yield return new WaitForSeconds(waitTime);
		PlayAudio(SE_WEAPON_CATCH);
	}

	//-----------------------------------------------------------------------------------
	protected override IEnumerator ActionTypeAtkA() {
		float val1 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		if(val1 <= 0) {
			val1 = 3f;
		}
		ATK_A_EF_SPEED = Mathf.Clamp(val1, 0.1f, 10f);

		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z, ATK_A_POS_SPD));

		SetAnimTrigger(STATE_ATTACK07);

		m_DistanceMin					= LARGE_NUM;
		// The flight time is 5 / speed, so speed 3 gives about 1.67 s for the weapon to go out and
		// return.
		m_WaitCount						= 5f / ATK_A_EF_SPEED;

		float	curTime = 0;
		float	x1		= m_X;
		float	t2		= 5f / ATK_A_EF_SPEED;
		float	time1	= ATK_A_WAIT1 + t2;
		// Dodge scoring is moved to ATK_A_WAIT1 + flight time × ATK_A_COOL_TIME_RATE. With
		// defaults: 0.5 + 1.67 × 0.75 ≈ 1.75 s after the animation starts.
		ATK_A_COOL_TIME					=ATK_A_WAIT1 + t2 * ATK_A_COOL_TIME_RATE;
		// The hold lasts ATK_A_WAIT1 plus the flight time (about 2.17 s at speed 3), or ends early
		// once m_WaitCount drops to the catch time.
		while(time1 > 0 && m_WaitCount > ATK_A_CATCH_TIME) {
			time1						-= Time.deltaTime;
			CheckAtkA(ref curTime, Time.deltaTime);
			m_X							= x1;
			// Keeps the boss a fixed ATK_A_POS_Z ahead of the player offset, expressed relative to
			// the map's boss Z, so it does not fall back while it throws.
			m_Z							= m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}

		// The catch sound is played after a short delay so it lines up with the OFF animation.
		SetAnimTrigger(STATE_ATTACK07_OFF);

		StartCoroutine(ActionTypeAtkA1(ATK_A_SE_CATCH));

		x1		= m_X;
		time1	= ATK_A_WAIT3;
		while(time1 > 0) {
			time1		-= Time.deltaTime;
			CheckAtkA(ref curTime, Time.deltaTime);
			m_X							= x1;
			m_Z							= m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}

		// Reached only when the action was not killed; handing m_NextAction to ACTION_RANDOM lets
		// the base class choose the next attack.
		SetNotCollision2D(false);
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
    //-----------------------------------------------------------------------------------
    void CheckAtkB(ref float curTime, float deltaTime) {
		float newTime = curTime + deltaTime;
		if(curTime < ATK_B_TUTORIAL && newTime >= ATK_B_TUTORIAL) {
			m_MakeMap.raceView.playActionGuide(ATK_B_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}

	//-----------------------------------------------------------------------------------
	protected override IEnumerator ActionTypeAtkB() {

		float val2 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		float val3 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		float val4 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		int   val5 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		float val6 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		float val7 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		if(val2 <= 0) {
			val2 = 1f;
			val3 = 5f;
			val4 = 9f;
			val5 = 3;
			val6 = 70f;
			val7 = 10f;
		}
		ATK_B_BOMB_RANGE		= val2;
		ATK_B_BOMB_MINGAP		= val3;
		ATK_B_BOMB_SPEED		= val4;
		ATK_B_BOMB_NUM			= val5;
		ATK_B_SLIP_RATE			= val6;
		ATK_B_SLIP_TIME			= val7;

		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);

		// The rider and bike behaviours are disabled for the whole attack and re-enabled only when
		// the attack ends normally.
		cPlayerBehaviour[] behs = gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach(cPlayerBehaviour beh in behs) {
			beh.enabled = false;
		}

		yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z0, 1f));
		if(m_Aria_Demo_00Org != null) {
			GameObject obj = Instantiate(m_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;
			PlayAudio(SE_MAGIC_CAST);
		}

		SetAnimTrigger(STATE_ATTACK05);

		// Width needed = two radii + gap × (count − 1). If it exceeds the road, the count shrinks
		// to what fits. For example, radius 1, gap 5, count 4 gives 17 > 15, so count becomes
		// (int)(13 / 5) + 1 = 3 and the width becomes 12.
		float w = ATK_B_BOMB_RANGE * 2 + ATK_B_BOMB_MINGAP * (ATK_B_BOMB_NUM - 1);
		if(w > ATK_B_ROAD_W) {
			ATK_B_BOMB_NUM = (int)((ATK_B_ROAD_W - ATK_B_BOMB_RANGE * 2) / ATK_B_BOMB_MINGAP) + 1;
			if(ATK_B_BOMB_NUM <= 0) {
				ATK_B_BOMB_NUM = 1;
			}
			w = ATK_B_BOMB_RANGE * 2 + ATK_B_BOMB_MINGAP * (ATK_B_BOMB_NUM - 1);
		}
		float[] gaps = new float[ATK_B_BOMB_NUM];
		// The road width left over is split into random gaps, each drawn from what remains, so the
		// bombs shift sideways at random but stay on the road. With no spare width, every gap
		// stays 0.
		float gap1 = ATK_B_ROAD_W - w;
		if (gap1 <= 0) {
			gaps[0] = 0;
		}else {
			float zan = gap1;
			for (int i = 0; i < ATK_B_BOMB_NUM; i++) {
				float t = Random.Range (0, zan - 0.01f);
				gaps [i] = t;
				zan -= t;
			}
		}

		float time1			= ATK_B_WAIT1;
		float x1			= m_X;
		float z1			= m_Z;
		while(time1 > 0) {
			time1			-= Time.deltaTime;
			m_X				= x1;
			m_Z				= z1;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}

		m_DistanceMin					= LARGE_NUM;
		m_BulletCount					= 0;
		// x0 starts one bomb radius in from the left road edge (−6.5 road units for road 15 and
		// radius 1). Road units are multiplied by rsx to get the bomb X passed to EntryDirect.
		float rsx = 0.3846154f;
		float x0 = (-0.5f * ATK_B_ROAD_W + ATK_B_BOMB_RANGE) * rsx;
		time1			= ATK_B_WAIT2;
		for(int index = 0; index < ATK_B_BOMB_NUM; index++) {
			// One bomb is thrown per frame, so time1 loses one frame each time. laps is the
			// elapsed time, and it shortens each later bomb's LIFE_SPAN1 so all the bombs land
			// together.
			time1-= Time.deltaTime;
			cChaseBullet0042	bullet = new cChaseBullet0042(m_MakeMap.gameObject);
			x0 += gaps[index] * rsx;
			if (bullet != null) {
				float laps = ATK_B_WAIT2 - time1;
				bullet.TOP_Y				= ATK_B_BULLET_TOP_Y;
				bullet.LIFE_SPAN1			= ATK_B_BULLET_LIFE1 - laps;
				// Final speed is the product of the two fields: 5 × 9 = 45 with the stage
				// defaults.
				bullet.BULLET_SPEED			= ATK_B_BOMB_SPEED0 * ATK_B_BOMB_SPEED;
				bullet.BULLET_SCALE			= ATK_B_BOMB_RANGE * 2;
				bullet.SCALE_TIME			= ATK_B_SCALE_TIME;
				bullet.EASE_TYPE 			= ATK_B_EASE;
				bullet.Z_LIMIT				= ATK_B_Z_LIMIT;

				GameObject ev				= bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_B_BULLET_Y1, m_MakeMap.GetBossZ() + m_Z + ATK_B_BULLET_Z1, x0, ATK_B_POS_ZT);
				m_MakeMap.AddBullets(bullet);
			}
			x0 += ATK_B_BOMB_MINGAP * rsx;
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		time1			= ATK_B_WAIT2;
		float curTime	= 0;
		while(time1 > 0 && m_BulletCount > 0) {
			time1			-= Time.deltaTime;
			m_X				= x1;
			m_Z				= z1;
			CheckAtkB(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		// The near-dodge distance includes the bomb radius: with cool 0.2 and radius 1, distances
		// above 1.2 count as plain dodges.
		if(m_DistanceMin > ATK_B_COOL + ATK_B_BOMB_RANGE ) {
			m_MakeMap.incNiceDodgeCount( false, false);
		}else if(m_DistanceMin > 0) {
			m_MakeMap.incNiceDodgeCount( true, false);
		}

		time1			= ATK_B_WAIT3;
		while(time1 > 0) {
			time1			-= Time.deltaTime;
			m_X				= x1;
			m_Z				= z1;
			CheckAtkB(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}

		foreach(cPlayerBehaviour beh in behs) {
			beh.enabled = true;
		}
		SetNotCollision2D(false);
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
    //-----------------------------------------------------------------------------------
    void CheckAtkNA(ref float curTime, float deltaTime) {
		float newTime = curTime + deltaTime;
		curTime = newTime;
	}

	//-----------------------------------------------------------------------------------
	IEnumerator ActionTypeNAtkA1(float waitTime){
		yield return new WaitForSeconds(waitTime);
		m_MakeMap.raceView.playActionGuide(ATK_NA_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}

	//-----------------------------------------------------------------------------------
	IEnumerator ActionTypeNAtkA2() {
		SetAnimTrigger(STATE_DAMAGE_SPIN);

		float time1		= ATK_NA_SPIN_TIME;
		float x1		= m_X;
		float z1		= m_Z;
		float z2		= m_Z;
		while(time1 > 0) {
			time1		-= Time.deltaTime;
			m_X			= x1;
			m_Z			= z1;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		z1 = m_Z;
		z2 = m_Z;

		PlayAudio(SE_STUN_LOOP);
		m_MakeMap.GetBoss().m_Unconscious = true;
		GameObject obj = null;
		float timeMax = ATK_NA_PIYO_TIME;
		time1		= timeMax;
		obj = Instantiate(m_Rush_ConfuMark_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject ;
		obj.transform.parent = gameObject.transform ;
		time1		= ATK_NA_PIYO_TIME;
		// The stun loop yields plain frames but still leaves early if death was queued.
		while(time1 > 0) {
			time1		-= Time.deltaTime;
			ResetCollision2D();
			yield return 0;
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		Destroy(obj);
		obj = null;
		StopAudio(SE_STUN_LOOP);
		m_MakeMap.GetBoss().m_Unconscious = false;
		SetAnimTrigger(STATE_SPIN_OFF);

		m_MakeMap.ChaseCamera.SetBossAim(1f);
		SetNotCollision2D(false);
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	//-----------------------------------------------------------------------------------
	IEnumerator ActionTypeNAtkA3() {
		float time1			= ATK_NA_BUNSIN_TIME;
		float wait			= Random.Range(0.01f, ATK_NA_BOMB_INT0);
		yield return new WaitForSeconds(wait);
		time1-= wait;
		while(time1 > 0) {
			SetAnimTrigger(STATE_ATTACK08);
			yield return new WaitForSeconds(ATK_NA_BOMB_FIRE);
			time1-=ATK_NA_BOMB_FIRE;

			//爆弾を出す
			cChaseBullet0044	bullet = new cChaseBullet0044(m_MakeMap.gameObject);
			if(bullet != null) {
				bullet.LIFE_SPAN1			= ATK_NA_BOMB_TIME1;
				bullet.LIFE_SPAN2			= ATK_NA_BOMB_TIME2;
				// The bomb aims at the player's X and Z at the moment of firing.
				GameObject objx =  bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_NA_BOMB_Y1, m_Z + m_MakeMap.GetBossZ(), m_MakeMap.GetPlayerX(), m_MakeMap.GetPlayerZ() );
				if(objx == null) {
					bullet					= null;
				}else {
					m_MakeMap.AddBullets(bullet);
				}
			}
			wait = Mathf.Max( Random.Range(ATK_NA_BOMB_INT1,ATK_NA_BOMB_INT2) - ATK_NA_BOMB_FIRE, 0.01f);
			yield return new WaitForSeconds(wait);
			time1-=wait;
		}
	}

	/// <summary>
	/// Ramps AVEX_SCALE from 0.5 down to 0 over waitTime; halfway through it is 0.25.
	/// </summary>
	IEnumerator ActionTypeNAtkA4(float waitTime) {
		float time1			= waitTime;
		while(time1 > 0) {
			time1			-= Time.deltaTime;
			float rate = Mathf.Clamp01(time1 / waitTime);
			AVEX_SCALE = 0.5f * rate;
			yield return 0;
		}
	}

	/// <summary>
	/// The reverse ramp: AVEX_SCALE rises from 0 back to 0.5 over waitTime.
	/// </summary>
	IEnumerator ActionTypeNAtkA5(float waitTime) {
		float time1			= waitTime;
		while(time1 > 0) {
			time1			-= Time.deltaTime;
			float rate = Mathf.Clamp01((waitTime - time1)/waitTime);
			AVEX_SCALE = 0.5f * rate;
			yield return 0;
		}
	}


	//-----------------------------------------------------------------------------------
	protected override IEnumerator ActionTypeNAtkA() {

		int[]  tblCCW = new int[4]{1, 3, 0, 2};
		int[]  tblCW  = new int[4]{2, 0, 3, 1};
		float val08 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);
		float val09 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
		float val10 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
		float val11 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		float val12 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_012);
		float val13 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_013);
		// If BOSSVAR_008 is zero or below, all six parameters fall back together; each is then
		// clamped to its own range below.
		if(val08 <= 0) {
			val08 = 5f;
			val09 = 1f;
			val10 = 5f;
			val11 = 10f;
			val12 = 4f;
			val13 = 7f;
		}
		ATK_NA_BUNSIN_SPEED	= Mathf.Clamp(val08, 0.1f, 10f);	//分身して襲うまでのスピード（CW, CCWが変わるスピード）
		ATK_NA_BOMB_INT1	= Mathf.Clamp(val09, 0.01f, 5f);	//爆弾を投げる間隔MIN
		ATK_NA_BOMB_INT2	= Mathf.Clamp(val10, 0.01f, 10f);	//爆弾を投げる間隔MAX
		ATK_NA_BUNSIN_TIME	= Mathf.Clamp(val11, 0.01f, 20f);	//分身する時間
		ATK_NA_PIYO_TIME	= Mathf.Clamp(val12, 0.01f, 10f);	//プルプルする時間
		ATK_NA_BOMB_SPEED	= Mathf.Clamp(val13, 0.1f, 20f);

		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		StartCoroutine(ActionTypeNAtkA4(ATK_NA_NOBANK_TIME1));
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		float	curTime		= 0;
		float	time1		= 0;
		float	x1			= 0;
		float	z1			= 0;
		float	x2			= 0;
		float	z2			= 0;
		// Only slot 0 runs the setup and spawns the decoys; a decoy started by it takes the else
		// branch and just shows its own HP gauge.
		if(m_Slot == 0) {
			m_DistanceMin				= LARGE_NUM;
			m_MakeMap.ChaseCamera.SetBossAim (0f);
			m_CW = Random.Range (0, 2) == 1;
			m_BodyX = Random.Range (0, 4);

			GameObject obj = Instantiate(m_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;
			PlayAudio(SE_MAGIC_CAST);
			SetAnimTrigger(STATE_ATTACK04);

			//吹っ飛んできて停止するまで=ATK_NA_WAIT1
			curTime		= 0;
			time1		= ATK_NA_WAIT1;
			x1			= m_X;
			z1			= m_Z;
			while(time1 > 0) {
				time1		-= Time.deltaTime;
				CheckAtkNA(ref curTime, Time.deltaTime);
				ResetCollision2D();
				yield return 0;
			}

			if(m_MakeMap.ChasePlayer.TappedEnemy == m_MakeMap.GetBoss()) {
				m_MakeMap.ChasePlayer.TappedEnemy = null;		//選択解除
				ChaseEnemy.Targeted = false;
			}
			// The real boss stops colliding while the decoys spawn, so all four bodies can be
			// passed through until the hops begin.
			m_ThroughCollision			= true;
			m_MakeMap.GetBoss().SetCollision2D(false);
			PlayAudio(SE_DIVISION);

			time1				= 0;
			SetRandomIndex(3);
			cChaseItem.eItemKind kind		= cMakeMap.bossKind;
			GameObject mapObj = m_MakeMap.gameObject;
			// Spawns up to three decoys into slots 1 to 3, one per frame. If any creation step
			// fails, the loop stops and the remaining slots stay as they were.
			for (int i = 1; i < 4; i++) {
				cChaseEnemy boss = cChaseEnemy.CreateBoss(kind, mapObj);
				if(boss==null) break;
				boss.EntryEnemy(mapObj.transform, kind, 2, false, 0, 0, i);
				GameObject decoyObj = boss.GetObject();
				if(decoyObj == null) break;
				cBoss004Behaviour beh = decoyObj.GetComponentInChildren<cBoss004Behaviour>();
				if(beh == null) break;
				beh.ResetCollision2D();
				m_MakeMap.ChaseBosses[i] = boss;
				// time1 counts the frames spent spawning, so each later decoy's first move is
				// shorter. With WAIT2 0.5, decoy 1 gets 0.5 and decoy 2 about 0.484, so all bodies
				// reach their first corner together.
				beh.ATK_NA_WAIT2	= ATK_NA_WAIT2 - time1;
				beh.m_CW			= m_CW;
				// Each decoy starts one corner ahead, wrapping at 4. For example, m_BodyX 3 gives
				// decoys 0, 1 and 2, so the four bodies hold four different corners.
				beh.m_BodyX			= (m_BodyX + i) % 4;
				beh.m_ThroughCollision = true;
				boss.SetCollision2D(false);
				yield return 0;
				time1 += Time.deltaTime;
				// Each decoy runs this same coroutine, takes the else path, and circles with its
				// own m_BodyX. That value is set above so each body starts on a different corner.
				beh.StartAction(eAction.ACTION_NEAR_ATTACK_A);
			}
			StartCoroutine(ActionTypeNAtkA1(ATK_NA_WAIT2 + ATK_NA_TUTORIAL));

			// Releases the split smoke at the real boss's position.
			cChaseBullet0043	bullet = new cChaseBullet0043(m_MakeMap.gameObject);
			if(bullet != null) {
				GameObject objx =  bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_NA_SMOKE_Y, m_Z + m_MakeMap.GetBossZ());
				if(objx == null) {
					bullet					= null;
				}else {
					m_MakeMap.AddBullets(bullet);
				}
			}
		}else {
			m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax, m_Slot);
		}

		// Started on every body, so all four throw bombs during the split.
		StartCoroutine(ActionTypeNAtkA3());

		if(m_Slot == 0) {
			m_AcceptPiyo = true;
		}

		// Round 0 eases from the current position to the first corner over ATK_NA_WAIT2. From
		// round 1, each hop takes ATK_NA_WAIT3 / BUNSIN_SPEED and collision is back on. With the
		// defaults 0.5 / 5 = 0.1 s, a 10 s split gives about 95 hops after the first.
		int		round = 0;
		float	maxTime = ATK_NA_WAIT2;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_NA_EASE1);
		maxTime				= ATK_NA_WAIT2;
		float	time2		= ATK_NA_BUNSIN_TIME;
		cChaseBoss004 boss1 = (cChaseBoss004)m_MakeMap.ChaseBosses[m_Slot] ;
		while(time2 > 0) {
			if(round == 1) {
				ease = cChaseInterpolate.Ease(ATK_NA_EASE2);
				maxTime			= ATK_NA_WAIT3 / ATK_NA_BUNSIN_SPEED;
				m_ThroughCollision = false;
				boss1.SetCollision2D(true);
			}
			time1			= maxTime;
			x1				= m_X;
			// The start Z is taken relative to the player offset, and the player offset is added
			// back every frame, so the corners move along with the player.
			z1				= m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
			x2				= (m_BodyX & 1) == 1 ? ATK_NA_BUN_POS_X : -ATK_NA_BUN_POS_X;
			z2				= m_BodyX >= 2 ? ATK_NA_BUN_POS_Z2 : ATK_NA_BUN_POS_Z1;

			while(time1 > 0) {
				time1		-= Time.deltaTime;
				float rate	= Mathf.Clamp01((maxTime - time1) / maxTime);
				m_X			= ease(x1, x2 - x1, rate, 1f);
				m_Z			= ease(z1, z2 - z1, rate, 1f) + m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return 0;
			}
			round ++;

			if(m_CW == true) {
				m_BodyX = tblCW[m_BodyX];
			}else {
				m_BodyX = tblCCW[m_BodyX];
			}

			time2		-= maxTime;
		}
		// A decoy ends its split by dying; only slot 0 goes on to the closing wait.
		if(m_Slot > 0) {
			m_MakeMap.raceView.DestroyBossGauge(m_Slot);
			m_LastZ = m_Z;
			StartAction(eAction.ACTION_DEAD);
			yield break;
		}
		// The split timed out without a hit, so a later hit no longer causes the stun.
		m_AcceptPiyo = false;

		x1			= m_X;
		time1		= ATK_NA_WAIT5;
		while(time1 > 0) {
			time1		-= Time.deltaTime;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}

		StartCoroutine(ActionTypeNAtkA5(ATK_NA_NOBANK_TIME2));
		m_MakeMap.ChaseCamera.SetBossAim (1f);
		SetNotCollision2D(false);
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
    //-----------------------------------------------------------------------------------
    IEnumerator ActionTypeNAtkB1(float waitTime) {
 		SetAnimTrigger(STATE_DAMAGE_SPIN);

		GameObject obj = null;
		if(m_Rush_ConfuMark_00Org != null) {
			obj = Instantiate(m_Rush_ConfuMark_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject ;
			obj.transform.parent = gameObject.transform ;
			PlayAudio(SE_STUN_LOOP);
		}
		m_MakeMap.GetBoss().m_Unconscious = true;

		yield return new WaitForSeconds(waitTime);

		if(obj != null) {
			Destroy(obj);
			obj = null;
			StopAudio(SE_STUN_LOOP);
		}
		m_MakeMap.GetBoss().m_Unconscious = false;
		SetAnimTrigger(STATE_SPIN_OFF);
	}

    //-----------------------------------------------------------------------------------
    void CheckAtkNB(ref float curTime, float deltaTime) {
		float newTime = curTime + deltaTime;

		if(curTime < ATK_NB_MO_TIME && newTime >= ATK_NB_MO_TIME) {
			SetAnimTrigger(STATE_LOOP_OFF);
		}
		if(curTime < ATK_NB_EF1_TIME && newTime >= ATK_NB_EF1_TIME) {
			if(m_SpinAttack_00Org != null) {
				cChaseBoss004 boss	=(cChaseBoss004)m_MakeMap.GetBoss();
				Transform tr		= boss.m_EffectObject.transform;
				m_SpinAttack01Obj = Instantiate(m_SpinAttack_00Org, tr.position, tr.rotation) as GameObject;
				m_SpinAttack01Obj.transform.parent = tr;
			}
		}

		if(curTime < ATK_NB_EF_TIME && newTime >= ATK_NB_EF_TIME) {
			if(m_SpinAttack_01Org != null) {
				m_SpinAttack00Obj = Instantiate(m_SpinAttack_01Org, transform.position, transform.rotation) as GameObject;
				m_SpinAttack00Obj.transform.parent = gameObject.transform;
				cChaseAttackInfo attackInfo = m_SpinAttack00Obj.AddComponent<cChaseAttackInfo>();
				attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
				attackInfo.m_SpeedDeceleration
											= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
			}
		}
		if(curTime < ATK_NB_SE_TIME && newTime >= ATK_NB_SE_TIME) {
			PlayAudio(SE_FIRE_SPIN);
		}
		if(curTime < ATK_NB_TUTORIAL && newTime >= ATK_NB_TUTORIAL) {
			m_MakeMap.raceView.playActionGuide(ATK_NB_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}

	//-----------------------------------------------------------------------------------
	protected override IEnumerator ActionTypeNAtkB() {

		// BOSSVAR_014 and 015 set the dash speed and the stun wait; they fall back to 10 and 3
		// when 014 is zero or below.
		float  val14	= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_014);
		float  val15	= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_015);
		if(val14 <= 0) {
			val14 = 10f;
			val15 = 3f;
		}
		ATK_NB_SPEED							= Mathf.Clamp(val14, 0.1f, 10f);
		ATK_NB_PIYO_WAIT						= Mathf.Clamp(val15, 0.01f, 10f);

		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);

 		SetAnimBool(STATE_ATTACK01, true);

		float	curTime			= 0;
		float time1				= ATK_NB_WAIT1;
		float x1				= m_X;
		float z1				= m_Z;
		while(time1 > 0) {
			time1				-= Time.deltaTime;
			m_X					= x1;
			m_Z					= z1;
			CheckAtkNB(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		time1						= ATK_NB_WAIT2;
		// The path is planned in a scaled plane: X times lane size, Z times 0.3. The dash aims at
		// the player, whose Z is clamped to between the offset and offset + 10, and is
		// ATK_NB_LENGTH long.
		float	sx					= m_MakeMap.GetLaneSize();
		float	sz					= 0.3f;
		float	wallX				= ATK_NB_LIMIT_X * sx;
		float	wallZ				= ATK_NB_LIMIT_Z2 * sz;
		float	px					= m_MakeMap.GetPlayerX() * sx;
		float	pz					= Mathf.Clamp(m_MakeMap.GetPlayerZ(), m_MakeMap.GetPlayerOffset(), m_MakeMap.GetPlayerOffset() + 10) * sz;
		float	bx					= m_X * sx;
		float	bz					= (m_Z + m_MakeMap.GetBossZ()) * sz;
		Vector3 vt					=  new Vector3(px - bx, pz - bz, 0);
		vt.Normalize();

		float	tx					= bx + vt.x * ATK_NB_LENGTH;
		float	tz					= bz + vt.y * ATK_NB_LENGTH;
		bool	clip				= false;
		bool	clipZ				= false;
		//まず z が、下になってしまって限界を超えるか、チェック
		if(Mathf.Abs(vt.y) > 0.01f) {
			if(tz < wallZ) {
				float	k		= (-bz + wallZ) / (vt.y * ATK_NB_LENGTH);
				float	_tx		= bx + vt.x * ATK_NB_LENGTH * k;
				if(_tx > -wallX && _tx < wallX) {
					tz			= wallZ;
					tx			= _tx;
					clipZ		= true;
				}
			}
		}
		//次に、左右ではみ出すかチェック
		if(Mathf.Abs(vt.x) > 0.01f && clipZ == false) {
			if(tx < -wallX) {
				float	k		= (-bx - wallX) / (vt.x * ATK_NB_LENGTH);
				tx				= -wallX;
				tz				= bz + vt.y * ATK_NB_LENGTH * k;
				clip			= true;
			}else
			if(tx > wallX) {
				float	k		= (-bx + wallX) / (vt.x * ATK_NB_LENGTH);
				tx				= wallX;
				tz				= bz + vt.y * ATK_NB_LENGTH * k;
				clip			= true;
			}
		}
		// Dash time is scaled by the fraction of the length that remains, so speed stays about the
		// same: a halved path halves ATK_NB_WAIT2. The floor below then applies, and with the
		// defaults 0.5 and 0.5 it cancels the shortening.
		if(clip || clipZ) {
			float	dx			= tx - bx;
			float	dz			= tz - bz;
			float	d			= Mathf.Sqrt(dx * dx + dz * dz);
			float	r			= d / ATK_NB_LENGTH;
			time1				*= r;
		}
		m_DistanceMin					= LARGE_NUM;
		time1						= Mathf.Max(time1, ATK_NB_MIN_TIME);
		float	timeMax				= time1;
		x1							= m_X;
		z1							= m_Z;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease((cChaseInterpolate.EaseType)(clip ? 1 : 3));
		bool	ColliderOk			= true;

		bool	SemiAuto			= false;
		while(time1 > 0) {
			time1					-= Time.deltaTime;
			float	rate			= Mathf.Clamp01((timeMax - time1) / timeMax);
			float	_bx				= ease(bx, tx - bx, rate, 1f);
			float	_bz				= ease(bz, tz - bz, rate, 1f);
			m_X						= _bx / sx;
			m_Z						= (_bz / sz) - m_MakeMap.GetBossZ() ;

			ResetCollision2D();

			float	px2				= m_MakeMap.GetPlayerX() * sx;
			float	py2				= m_MakeMap.GetPlayerY();
			float	pz2				= m_MakeMap.GetPlayerZ() * sz;
			Vector3	_vt				=  new Vector3(px2 - _bx, 0, pz2 - _bz);
			float	diff			= _vt.magnitude;
			// Jumping while using semi-auto input resets the distance and blocks any further
			// recording, so the dash scores as a plain dodge.
			if(m_MakeMap.IsJumping() && m_MakeMap.InputSemiAuto) {
				m_DistanceMin		= LARGE_NUM;
				SemiAuto			= true;
			}
			// Zero marks the player as hit during camera damage or while a barrier is active, so
			// no dodge is counted.
			if(m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0) {
				m_DistanceMin		= 0;
			}
			// Jumping within ATK_NB_RADIUS of the body switches off the spin's hit colliders once,
			// for the rest of the dash.
			if(ColliderOk && m_SpinAttack00Obj != null && m_MakeMap.IsJumping() && diff < ATK_NB_RADIUS) {
				Collider[] colliders = m_SpinAttack00Obj.GetComponentsInChildren<Collider>();
				foreach(Collider c in colliders) {
					c.enabled			= false;
				}
				ColliderOk 			= false;
			}
			// The distance is recorded only while the player is grounded, not invincible and not
			// already marked as hit, and only if it is smaller than before.
			if(!SemiAuto && ColliderOk && m_MakeMap.PlayerInvincible == false && m_DistanceMin > 0 && !m_MakeMap.IsJumping() && m_DistanceMin > diff) {
				m_DistanceMin	= diff;
			}
			CheckAtkNB(ref curTime, Time.deltaTime);
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		// Ends the spin: hit colliders are switched off and both effects are told to fade. The
		// objects themselves are destroyed after the final wait.
		if(m_SpinAttack00Obj != null) {
			Collider[] colliders = m_SpinAttack00Obj.GetComponentsInChildren<Collider>();
			foreach(Collider c in colliders) {
				c.enabled			= false;
			}

			Eff_EnemyEffFade[] efs =	m_SpinAttack00Obj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach(Eff_EnemyEffFade ef in efs) {
				ef.m_EffStop = true;
			}
			efs =	m_SpinAttack01Obj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach(Eff_EnemyEffFade ef in efs) {
				ef.m_EffStop = true;
			}
		}
		// Only a side-wall clip with the player not hit leads to the stun and ATK_NB_PIYO_WAIT; a
		// near-wall clip or a hit plays the normal loop-off animation and waits ATK_NB_AFTER_WAIT.
		if(clip && m_DistanceMin > 0) {
			time1			= ATK_NB_PIYO_WAIT;
			StartCoroutine(ActionTypeNAtkB1(time1));
		}else {
 			SetAnimTrigger(STATE_LOOP_OFF);
			time1			= ATK_NB_AFTER_WAIT;
		}

		if(m_DistanceMin > ATK_NB_COOL) {
			m_MakeMap.incNiceDodgeCount( false, false);
		}else if(m_DistanceMin > 0) {
			m_MakeMap.incNiceDodgeCount( true, false);
		}
		//---------------

		x1						= m_X;
		z1						= m_Z;

		while(time1 > 0) {
			time1				-= Time.deltaTime;
			m_X					= x1;
			m_Z					= z1;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD) {
				yield break;
			}
		}
		Destroy(m_SpinAttack00Obj);
		m_SpinAttack00Obj		= null;
		Destroy(m_SpinAttack01Obj);
		m_SpinAttack01Obj		= null;

		SetNotCollision2D(false);
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	//-----------------------------------------------------------------------------------
	protected override IEnumerator ActionTypeDead() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;

		// MoveZ toward m_LastZ is called every frame of the death so the body stays where it died.
		MoveZ(m_LastZ, 0.5f);
		yield return 0;

		GameObject obj;
		if(m_Slot > 0 ) {
			if(m_Smoke_00Org != null) {
				obj								= Instantiate(
					m_Smoke_00Org, 
					m_ControlObject.transform.position, 
					m_ControlObject.transform.rotation) as GameObject;
				obj.transform.parent			= m_ControlObject.transform;
				PlayAudio(SE_SMOKE);
			}

			Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach(Eff_EnemyFade2 ef in efs) {
				ef.reverse = true;
				ef.m_DoStart = true;
				ef.m_fade_in = ATK_NA_FADE;
				// The fade starts at half the fade length: 0.5 s for ATK_NA_FADE 1.
				ef.m_start_time = ATK_NA_FADE * 0.5f;
			}

			cChaseBoss004 boss = (cChaseBoss004)m_MakeMap.ChaseBosses[m_Slot] ;
			if(boss != null) {
				if(m_MakeMap.ChasePlayer.TappedEnemy == boss) {
					m_MakeMap.ChasePlayer.TappedEnemy = null;		//選択解除
					boss.Targeted = false;
				}
				float time2		= ATK_NA_FADE2;
				while(time2 > 0) {
					time2		-= Time.deltaTime;
					MoveZ(m_LastZ, 0.5f);
					yield return 0;
				}
				// One extra frame passes after the fade before the collision and the object are
				// removed.
				yield return 0;
				boss.DestroyCollision2D();
				m_MakeMap.ChaseBosses[m_Slot] 	= null;
				Destroy(gameObject.transform.parent.gameObject);
				yield break;
			}
		}else {
			if(cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null) {
				obj								= Instantiate(
					cBossBehaviour.m_FadeInM_00Org, 
					m_ControlObject.transform.position, 
					m_ControlObject.transform.rotation) as GameObject;
				obj.transform.parent			= m_ControlObject.transform;
			}

			Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach(Eff_EnemyFade2 ef in efs) {
				ef.reverse = true;
				ef.m_DoStart = true;
			}
		}

		float time1		= 10f;
		while(time1 > 0) {
			time1		-= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
}
