/*
 * Runs one chase-stage boss: it takes damage and dies, and it plays a set of coroutine attacks
 * (ranged A to D, near A and B, and death). Each attack coroutine sets m_ActionRunning and
 * m_Action, waits through ActionWaitZ, turns 2D collision off, and moves with ActionMoveZ. It then
 * runs timed per-frame phases that set m_X and m_Z against the player's offset and call
 * ResetCollision2D. At the end it picks a random next action unless one was already chosen, and
 * restores collision. Effect prefabs are cached in static fields by preload and cleared by unload.
 * Attack D and the near attacks share m_LaserGunObj and m_LaserAS, which their Check helpers drive
 * by time thresholds.
 */
using System.Collections;
using System.Collections.Generic;

using UnityEngine;

using Rebirth1;
using Rebirth1.GM;
using Rebirth1.Chase;
using Rebirth1.Sys;

/// <summary>
/// Boss built on cBossBehaviour. Its public fields are tuning values that Unity serializes, so a
/// scene or prefab can override the defaults written here.
/// </summary>
public class cBoss011Behaviour : cBossBehaviour
{
	//パス
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type001/";

	//サウンドアイデックス
	public enum eACID
	{
		/// <summary>
		/// Values index m_AudioClip, so the array needs at least nine clips in this order. Attack B
		/// also indexes it directly with 2 or 3, which are the two barrier loops.
		/// </summary>
		SE_RUN_LOOP = 0,			//ボス 走る
		SE_GUN_LOOP = 1,			//ボス 銃
		SE_BARRIER_LOOP = 2,		//ボス バリア放射
		SE_BARRIER2_LOOP = 3,		//ボス バリアチャージ
		SE_BARRIER3_LOOP = 4,		//ボス バリア照射
		SE_BARRIER4_LOOP = 5,		//ボス バリア
		SE_SCRAPE_LOOP = 6,			//ボス 着地
		SE_LASER_LOOP = 7,			//ボス レーザー2
		SWORD_HIT = 8,				//被弾時の効果音
	}
	/// <summary>
	/// Indexed by casting eACID values, and in attack B by a raw random index.
	/// </summary>
	public AudioClip[] m_AudioClip;

	//攻撃設定
	public string STATE_ATTACK001A = "Attack001_Kamae";			//遠距離通常攻撃
	public string STATE_ATTACK001B = "Attack001_Kamae_Loop";	//遠距離通常攻撃
	public string STATE_ATTACK001C = "Attack001_Shot_Loop";		//遠距離通常攻撃
	public string STATE_ATTACK002 = "Attack004";				//遠距離通常攻撃
	public string STATE_ATTACK003 = "Attack003";				//遠距離通常攻撃
	public string STATE_ATTACK004 = "Attack004";				//遠距離通常攻撃
	public string STATE_ATTACK005L = "Attack005_Left";			//近距離通常攻撃左
	public string STATE_ATTACK005R = "Attack005_Right";			//近距離通常攻撃右
	public string STATE_ATTACK006 = "Attack006";				//近距離通常攻撃
	public string STATE_DAMAGE_L = "Damage_Left";				//ダメージ
	public string STATE_DAMAGE_R = "Damage_Right";				//ダメージ
	public string STATE_DEATH = "Death";						//死亡
	public string STATE_RESTART = "Chase_Restart_Enemy";		//復帰時

	public float WALL_ATTACK_RADIUS = 1.0f;
	public float WALL_ATTACK_LIMIT = 0.0f;		//左に迂回を許す限界Z

	/// <summary>
	/// Delay passed to ActionWaitZ at the start of every attack coroutine.
	/// </summary>
	public float ACTION_WAIT = 0.5f;		//行動発動ディレイ

	/// <summary>
	/// Attack A phases: WAIT1 approach, WAIT2 hold, WAIT3 after the shot animation starts, and
	/// WAIT4 total firing time, spent in ATK_A_INTERVAL steps.
	/// </summary>
	public float ATK_A_WAIT1 = 2.0f;		//攻撃Aタイミング
	public float ATK_A_WAIT2 = 0.30f;		//攻撃Aタイミング
	public float ATK_A_WAIT3 = 1.5f;		//攻撃Aタイミング
	public float ATK_A_WAIT4 = 1.5f;		//攻撃Aタイミング
	public float ATK_A_INTERVAL = 0.1f;		//攻撃A発射間隔
	/// <summary>
	/// The two bullets in a volley sit at -0.5 and +0.5 times LANDING_X from the boss (±1.0 with
	/// the default 2.0). LANDING_Z is the Z offset of the first volley, and LANDING_I is subtracted
	/// after each volley.
	/// </summary>
	public float ATK_A_LANDING_X = 2.0f;	//攻撃A着弾座標
	public float ATK_A_LANDING_Z = -2.0f;	//攻撃A着弾座標
	public float ATK_A_LANDING_I = 1.0f;	//攻撃A着弾ディレイ
	public float ATK_A_XSCALE = 2.0f;		//攻撃A横のスケール
	public float ATK_A_POS_Z = 55.0f;		//攻撃A初期位置
	public float ATK_A_TUTORIAL = 1.0f;		//攻撃Aでチュートリアルを出す空き時間

	public float ATK_B_WAIT1 = 2.0f;		//攻撃Bタイミング
	public float ATK_B_WAIT2 = 2.0f;		//攻撃終了待ち
	public float ATK_B_INTERVAL = 0.1f;		//攻撃B発射間隔
	public float ATK_B_FIRE_Z = -2.0f;		//攻撃B発射ディレイ
	public float ATK_B_FIRE_RANGE = 20.0f;	//攻撃B発射角度
	public float ATK_B_POS_Z = 60.0f;		//攻撃B初期位置
	public float ATK_B_TUTORIAL = 1.0f;		//攻撃Bでチュートリアルを出す空き時間

	public float ATK_C_WAIT1 = 2.0f;		//攻撃Cタイミング
	public float ATK_C_WAIT2 = 1.0f;		//攻撃Cタイミング
	public float ATK_C_WAIT3 = 3.0f;		//攻撃Cタイミング
	public float ATK_C_WAIT4 = 1.0f;		//攻撃Cタイミング
	public float ATK_C_WAIT5 = 1.0f;		//攻撃Cタイミング
	public float ATK_C_OFS_Z = 10.0f;		//攻撃Cタイミング
	public float ATK_C_OFS_Z2 = 50.0f;		//攻撃Cタイミング
	public float ATK_C_EF_SCALE = 1.0f;		//攻撃Cエフェクトスケール
	public float ATK_C_DMG_SCALE = 1.0f;	//攻撃Cエフェクトスケール
	public float ATK_C_DMG_VALUE = 1.0f;	//攻撃Cダメージ
	public float ATK_C_DMG_INTERVAL = 0.3f;	//攻撃Cダメージ
	public float ATK_C_FIELD_MIN = 1.0f;	//攻撃C
	public float ATK_C_FIELD_INNER = 1.0f;	//攻撃C
	public float ATK_C_FIELD_ADD = 0.2f;	//攻撃C
	public float ATK_C_TUTORIAL = 1.0f;		//攻撃Cでチュートリアルを出す空き時間

	public float ATK_D_WAIT1 = 2.0f;		//攻撃Dタイミング
	public float ATK_D_WAIT2 = 3.0f;		//攻撃終了待ち
	public float ATK_D_EF_WAIT = 1.0f;		//攻撃Dエフェクト開始
	public float ATK_D_SE_WAIT = 1.0f;		//攻撃D効果音開始
	public float ATK_D_EF_END = 1.0f;		//攻撃Dエフェクト終了
	public float ATK_D_EF_SCALE = 1.0f;		//攻撃Dエフェクトスケール
	public float ATK_D_POS_Z = 80.0f;		//攻撃D初期位置
	public float ATK_D_TUTORIAL = 1.0f;		//攻撃Dでチュートリアルを出す空き時間

	public float ATK_NA_WAIT1 = 1.0f;		//攻撃近距離Aタイミング
	public float ATK_NA_WAIT2 = 10.0f;		//攻撃終了待ち
	public float ATK_NA_EF_WAIT = 1.0f;		//攻撃近距離Aエフェクト開始
	public float ATK_NA_SE_WAIT = 1.0f;		//攻撃近距離A効果音開始
	public float ATK_NA_EF_END = 1.0f;		//攻撃近距離Aエフェクト終了
	public float ATK_NA_EF_SCALE = 1.0f;	//攻撃近距離Aエフェクトスケール
	public float ATK_NA_POS_Z = 80.0f;		//攻撃近距離A初期位置
	public float ATK_NA_TUTORIAL = 1.0f;	//攻撃近距離Aでチュートリアルを出す空き時間

	public float ATK_NB_WAIT1 = 1.0f;		//攻撃近距離Bタイミング
	public float ATK_NB_WAIT2 = 10.0f;		//攻撃終了待ち
	public float ATK_NB_EF_WAIT = 1.0f;		//攻撃近距離Bエフェクト開始
	public float ATK_NB_SE_WAIT = 1.0f;		//攻撃近距離B効果音開始
	public float ATK_NB_EF_END = 1.0f;		//攻撃近距離Bエフェクト終了
	public float ATK_NB_EF_SCALE = 1.0f;	//攻撃近距離Bエフェクトスケール
	public float ATK_NB_POS_Z = 80.0f;		//攻撃近距離B初期位置
	public float ATK_NB_TUTORIAL = 1.0f;	//攻撃近距離Bでチュートリアルを出す空き時間

	/// <summary>
	/// m_Angle2 is the per-frame aim target and m_Angle1 its smoothed value. Attack A feeds
	/// m_Angle1 to the animator and uses it to skew bullet X.
	/// </summary>
	float m_Angle1 = 0.0f;
	float m_Angle2 = 0.0f;

	/// <summary>
	/// Taken from the map's boss in Start. It is the parent for attack effects and the source
	/// object for most sounds.
	/// </summary>
	GameObject m_ControlObject;
	/// <summary>
	/// Z recorded at death, which ActionTypeDead keeps the boss at.
	/// </summary>
	float m_LastZ = 0.0f;

	/// <summary>
	/// Looping laser sound shared by attack D and the near attacks. Each of those coroutines clears
	/// it at start, and their Check helpers start and stop it.
	/// </summary>
	AudioSource m_LaserAS = null;

	/// <summary>
	/// ExecDamage1st returns the new HP and fills old_hp. Only positive damage triggers reactions.
	/// At zero HP the boss goes to death, otherwise it plays a hit reaction. Either way the hit
	/// sound plays only when flag is 0.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long old_hp = 0;
		long new_hp = ExecDamage1st(damageValue, ref old_hp);
		// Runs for any damage value, so the HP bar is refreshed even when no reaction follows.
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);

		if (damageValue > 0)
		{
			if (new_hp == 0)
			{
				if (flag == 0)
				{
					cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false, false);
				}
				m_Anim.SetBool(STATE_DEATH, true);
				// Clears lock-on and disables the collider on every cChaseCollision child, so the
				// dying boss can no longer be targeted or hit.
				cChaseCollision[] cs = this.GetComponentsInChildren<cChaseCollision>();
				foreach(cChaseCollision se in cs)
				{
					se.m_LockOn = false;
					se.m_LockOnNext = false;
					Collider sc = se.gameObject.GetComponent<Collider>();
					if (sc)
					{
						sc.enabled = false;
					}
				}
				m_LastZ = m_Z;
				ChaseEnemy.Move2D.SetDirection(0,0);
				// Set before ExecDead. Because ACTION_DEAD differs from the running m_Action, an
				// attack coroutine that ends later will not replace it with a random action.
				m_NextAction = eAction.ACTION_DEAD;
				ExecDead();
			}
			else
			{
				if (flag == 0)
				{
					cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false, false);
				}
				if (IsActionMove())
				{
					// A player with a smaller X than the boss gets the right-side reaction. The
					// reaction plays only while IsActionMove is true, but movement is stopped in
					// every non-fatal case.
					if (m_MakeMap.GetPlayerX() < m_X)
					{
						m_Anim.SetBool(STATE_DAMAGE_R, true);
					}
					else
					{
						m_Anim.SetBool(STATE_DAMAGE_L, true);
					}
				}
				ChaseEnemy.Move2D.SetDirection(0,0);

			}
		}
		// The base receives the HP from before this hit, as captured by ExecDamage1st, not the
		// damage amount.
		base.ExecDamage(old_hp, flag);
	}

	//メモリーロード用
	static GameObject m_ElectricField_00Org = null;
	/// <summary>
	/// Prefab caches are static and shared by every instance. m_LaserGunObj, declared among them,
	/// is per instance and holds the live laser.
	/// </summary>
	static GameObject m_Electromagnetic_00Org = null;
	static GameObject m_Landing_00Org = null;
	GameObject m_LaserGunObj = null;
	static GameObject m_LaserGun_00Org = null;
	static GameObject m_LaserGun_98ROrg = null;
	static GameObject m_LaserGun_98LOrg = null;
	static GameObject m_NearLaser_Org = null;
	static GameObject m_MachineGun_MuzzleFlash_00Org = null;

	/// <summary>
	/// Static guard, so only the first preload after start-up or after unload actually loads.
	/// </summary>
	static private bool m_Loaded = false;

	/// <summary>
	/// Loads every effect prefab from EFFPATH and preloads both bullet types. Later calls do
	/// nothing until unload resets m_Loaded.
	/// </summary>
	public override void preload()
	{
		if (!m_Loaded)
		{

			m_ElectricField_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_Electrified_00.prefab", typeof(GameObject)) as GameObject;
			m_Electromagnetic_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_Electromagnetic_00.prefab", typeof(GameObject)) as GameObject;
			m_Landing_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_Landing_00.prefab", typeof(GameObject)) as GameObject;
			m_LaserGun_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_LaserGun_00.prefab", typeof(GameObject)) as GameObject;
			m_LaserGun_98ROrg = cResources.Load(EFFPATH + "Eff_Boss005_Type001_98LaserGun_R_00.prefab", typeof(GameObject)) as GameObject;
			m_LaserGun_98LOrg = cResources.Load(EFFPATH + "Eff_Boss005_Type001_98LaserGun_L_00.prefab", typeof(GameObject)) as GameObject;
			m_NearLaser_Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_NearLaser_00.prefab", typeof(GameObject)) as GameObject;
			m_MachineGun_MuzzleFlash_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_MachineGun_MuzzleFlash_00.prefab", typeof(GameObject)) as GameObject;

			cChaseBullet0091.preload();
			cChaseBullet0092.preload();
			m_Loaded = true;
		}
	}

	//解放
	public static void unload()
	{

		// Drops all cached prefab references and the bullet caches, and resets m_Loaded so the
		// next preload loads again.
		m_ElectricField_00Org = null;
		m_Electromagnetic_00Org = null;
		m_Landing_00Org = null;
		m_LaserGun_00Org = null;
		m_LaserGun_98ROrg = null;
		m_LaserGun_98LOrg = null;
		m_NearLaser_Org = null;
		m_MachineGun_MuzzleFlash_00Org = null;

		cChaseBullet0091.unload();
		cChaseBullet0092.unload();
		m_Loaded = false;
	}

	//生成
	public override void Start()
	{
		//チェースマップ以外では行わない
		if (m_MakeMap == null)
		{
			// Off a chase map nothing is set up, including m_Anim and m_ControlObject.
			return;
		}
		// Loads before base.Start, so the prefabs exist before any behaviour starts.
		preload();
		m_XMax = 2.0f;
		m_XSpeed = 2.0f;
		m_ActionRunning = false;
		m_Anim = this.GetComponentInChildren<Animator>();
		// Assigned before base.Start runs, so the base setup sees this boss's restart state name.
		TR_RESTART_ENEMY = STATE_RESTART;
		base.Start();

		if (m_MakeMap != null)
		{
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		IllSize = 2;
	}

	//遠距離通常攻撃A
	protected override IEnumerator ActionTypeAtkA()
	{
		// Attack A: approach ATK_A_POS_Z ahead of the player, aim, then fire pairs of landing
		// bullets in fixed-interval volleys.
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z, 1.0f));

		m_Anim.SetBool(STATE_ATTACK001B, true);

		//待ち
		float time1 = ATK_A_WAIT1;

		float oldX0 = m_X;
		float oldZ = m_Z;
		// m_Z is relative to the boss Z (bullets spawn at GetBossZ()+m_Z). This puts the boss
		// POS_Z ahead of the player offset. Example: offset 100, boss Z 30 and POS_Z 55 give m_Z
		// 125, which is absolute 155.
		float targetZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			// Rises from 0 to 1 over WAIT1. With WAIT1 2.0 and 0.5 s gone, time1 is 1.5 and the
			// rate is 0.25. Clamp01 holds it at 1 once time1 goes negative.
			float moveRate = Mathf.Clamp01(1.0f - time1 / ATK_A_WAIT1);

			m_X = oldX0;
			// Recomputed each frame because both the player offset and the boss Z keep moving.
			targetZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp(oldZ, targetZ, moveRate);


			// Scales the X gap to the player and clamps it to ±0.5. For example, boss X 2 and
			// player X -2 give 0.24. m_Angle1 then moves 10% toward it per frame, so the smoothing
			// speed depends on frame rate.
			m_Angle2 = Mathf.Clamp((m_X - m_MakeMap.GetPlayerX()) * 0.06f, -0.5f, 0.5f);
			m_Angle1 = m_Angle1 * 0.9f + m_Angle2 * 0.1f;


			m_Anim.SetFloat(STATE_ATTACK001A, m_Angle1);


			ResetCollision2D();
			yield return 0;
		}

		time1 = ATK_A_WAIT2;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			m_X = oldX0;
			m_Z = targetZ;

			ResetCollision2D();
			yield return 0;
		}
		m_Anim.SetBool(STATE_ATTACK001C, true);

		//待ち
		time1 = ATK_A_WAIT3;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			m_X = oldX0;
			m_Z = targetZ;

			ResetCollision2D();
			yield return 0;
		}

		//落下地点作成
		float zofs = ATK_A_LANDING_Z;
		time1 = ATK_A_WAIT4;

		// The muzzle flash is parented to the control object at its origin. It uses ATK_D_EF_SCALE
		// as written.
		GameObject MuzzleFlashObj = Instantiate(m_MachineGun_MuzzleFlash_00Org, m_MachineGun_MuzzleFlash_00Org.transform.position, m_MachineGun_MuzzleFlash_00Org.transform.rotation) as GameObject;
		MuzzleFlashObj.transform.parent = m_ControlObject.transform;
		MuzzleFlashObj.transform.localPosition = Vector3.zero;
		MuzzleFlashObj.transform.localRotation = Quaternion.identity;
		MuzzleFlashObj.transform.localScale = Vector3.one * ATK_D_EF_SCALE;

		m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);

		// Skew per unit of Z offset. With the defaults it is 2.0×0.1/(1.0×1.5) ≈ 0.133.
		float zrate = ATK_A_XSCALE * ATK_A_INTERVAL / (ATK_A_LANDING_I * ATK_A_WAIT4);

		// Looping gun sound, stopped when the volleys end.
		AudioSource gunLoop = cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SE_GUN_LOOP], true, false);


		while (time1 > 0.0f)
		{
			// Counts down by the interval, not by frame time, so the number of volleys is about
			// WAIT4/INTERVAL (around 15 with the defaults) at any frame rate.
			time1 -= ATK_A_INTERVAL;

			for (int i=0; i<2; ++i)
			{
				cChaseBullet0091 obj = new cChaseBullet0091(m_MakeMap.gameObject);
				if (obj != null)
				{
					// Example: i=0, m_X 0, m_Angle1 0.24, zofs -2 and zrate 0.133 give -1 +
					// (-0.064) ≈ -1.06. The skew grows as zofs becomes more negative.
					float x = m_X + (((float)i)-0.5f)*ATK_A_LANDING_X + m_Angle1 * zofs * zrate;
					obj.EntryDirect(m_MakeMap.gameObject.transform, x, m_Y, m_MakeMap.GetBossZ()+ m_Z + zofs);

					m_MakeMap.AddBullets(obj);
				}
			}

			// Waits at least one frame per volley, so at low frame rates the volleys spread out
			// over more time.
			float time2 = ATK_A_INTERVAL;
			while (time2 > 0.0f)
			{
				time2 -= Time.deltaTime;

				m_X = oldX0;
				m_Z = targetZ;

				ResetCollision2D();
				yield return 0;
			}

			// Each volley lands ATK_A_LANDING_I further along -Z (-2, -3, -4 … with the defaults).
			zofs -= ATK_A_LANDING_I;
		}

		gunLoop.Stop();

		m_Anim.SetFloat(STATE_ATTACK001A, 0.0f);
		m_Anim.SetBool(STATE_ATTACK001C, false);
		GameObject.Destroy(MuzzleFlashObj);

		//次の攻撃を決めてない場合決める
		if (m_NextAction == m_Action)
		{
			// Keeps a next action set while the attack ran, such as ACTION_DEAD from ExecDamage.
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	//遠距離通常攻撃B
	protected override IEnumerator ActionTypeAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z, 1.0f));

		// Attack B: approach, then spray barrier bullets at random angles while holding position.
		m_Anim.SetBool(STATE_ATTACK002, true);

		float oldX0 = m_X;
		float oldZ0 = m_Z;
		float targetZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();

		//待ち
		float time1 = ATK_B_WAIT1;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			float moveRate = Mathf.Clamp01(1.0f - time1 / ATK_B_WAIT1);

			m_X = oldX0;

			targetZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();

			m_Z = Mathf.Lerp(oldZ0, targetZ, moveRate);

			ResetCollision2D();
			yield return 0;
		}

		m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);

		//待ち
		time1 = ATK_B_WAIT2;
		while (time1 > 0.0f)
		{
			// Counted in interval steps like attack A: about WAIT2/INTERVAL bullets (around 20
			// with the defaults).
			time1 -= ATK_B_INTERVAL;

			cChaseBullet0092 obj = new cChaseBullet0092(m_MakeMap.gameObject);
			if (obj != null)
			{
				// p is zero, so every bullet spawns exactly at the boss position.
				Vector3 p = Vector3.zero;
				// Float Random.Range gives an angle between -ATK_B_FIRE_RANGE and
				// +ATK_B_FIRE_RANGE (±20 by default).
				GameObject go = obj.EntryDirect(m_MakeMap.gameObject.transform, m_X + p.x, m_Y + p.y, m_MakeMap.GetBossZ()+ m_Z + (p.z / 0.3f), Random.Range(-ATK_B_FIRE_RANGE, ATK_B_FIRE_RANGE));
				// Integer Random.Range(0,2) returns 0 or 1, so the clip index is 2 or 3. The loop
				// sound is attached to the bullet's own object.
				int seid = 2 + Random.Range(0, 2);
				cChaseSe.PlayAtObj(go, m_AudioClip[seid], true, false);

				m_MakeMap.AddBullets(obj);
			}

			float time2 = ATK_B_INTERVAL;
			while (time2 > 0.0f)
			{
				time2 -= Time.deltaTime;

				m_X = oldX0;
				m_Z = targetZ;

				ResetCollision2D();
				yield return 0;
			}
		}

		m_Anim.SetBool(STATE_ATTACK002, false);

		//次の攻撃を決めてない場合決める
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	//遠距離通常攻撃C
	protected override IEnumerator ActionTypeAtkC()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		// Attack C: move to lane centre just ahead of the player, then project a field that pulls
		// the player sideways and damages them near the centre.
		yield return StartCoroutine(ActionMoveZ(ATK_C_OFS_Z, 1.0f));

		//待ち
		float time1 = ATK_C_WAIT1;

		float oldX0 = m_X;
		float oldZ0 = m_Z;

		float targetZ = m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ() + ATK_C_OFS_Z;
		// Held true through the field phase and cleared after the barrier sounds stop.
		m_CollisionSleep = true;

		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			float moveRate = Mathf.Clamp01((ATK_C_WAIT1 - time1) / ATK_C_WAIT1);

			// Slides X from the starting lane to centre 0 over WAIT1. The starting X is kept in
			// oldX0 for the return.
			m_X = Mathf.Lerp(oldX0, 0.0f, moveRate);

			targetZ = m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ() + ATK_C_OFS_Z;

			m_Z = Mathf.Lerp(oldZ0, targetZ, moveRate);

			ResetCollision2D();
			yield return 0;
		}
		m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);

		m_Anim.SetBool(STATE_ATTACK003, true);
		time1 = ATK_C_WAIT2;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			m_X = 0.0f;
			m_Z = targetZ;

			ResetCollision2D();
			yield return 0;
		}

		GameObject magObj = Instantiate(m_Electromagnetic_00Org, m_Electromagnetic_00Org.transform.position, m_Electromagnetic_00Org.transform.rotation) as GameObject;
		magObj.transform.parent = m_ControlObject.transform;
		magObj.transform.localPosition = Vector3.zero;
		magObj.transform.localRotation = Quaternion.identity;
		magObj.transform.localScale = Vector3.one * ATK_C_EF_SCALE;

		//待ち
		time1 = ATK_C_WAIT3;

		// The player is forced to slide for the whole field phase and released afterwards.
		m_MakeMap.ChasePlayer.ForceSlide = true;

		AudioSource bariLoop1 = cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SE_BARRIER3_LOOP], true, false);
		AudioSource bariLoop2 = cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SE_BARRIER4_LOOP], true, false);

		float time2 = 0.0f;

		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			m_X = 0.0f;
			m_Z = targetZ;

			cChasePlayer cp = m_MakeMap.ChasePlayer;

			float px = m_MakeMap.GetPlayerX();
			float dx = px - m_X;
			// Outside ±FIELD_MIN the player is pushed back toward the boss. Example: px 1.5 with
			// MIN 1.0 sets LaneFieldAdd to -0.2. Inside the band it is not changed here.
			if (dx > ATK_C_FIELD_MIN)
			{
				cp.LaneFieldAdd = -ATK_C_FIELD_ADD;
			}
			else if (dx < -ATK_C_FIELD_MIN)
			{
				cp.LaneFieldAdd = ATK_C_FIELD_ADD;
			}
			// Cooldown for the spark effect, clamped at 0 so the == 0 test below can succeed.
			if (time2 > 0.0f)
			{
				time2 -= Time.deltaTime;
				if (time2 < 0.0f)
				{
					time2 = 0.0f;
				}
			}
			// Inside the inner band the spark effect spawns at most once per DMG_INTERVAL. HP
			// loss, camera shake and slowdown, however, apply on every frame the player stays
			// inside.
			if (px > -ATK_C_FIELD_INNER && px < ATK_C_FIELD_INNER)
			{
				if (time2 == 0.0f)
				{
					GameObject exp = Instantiate(m_ElectricField_00Org, m_ElectricField_00Org.transform.position, m_ElectricField_00Org.transform.rotation) as GameObject;
					exp.transform.parent = cp.GetPlayerHips().transform;
					exp.transform.localPosition = Vector3.zero;
					exp.transform.localRotation = Quaternion.identity;
					exp.transform.localScale = Vector3.one * ATK_C_DMG_SCALE;


					time2 = ATK_C_DMG_INTERVAL;

				}

				m_MakeMap.DamageCameraCountW = 0.5f;
				bool NoEffect = false;
				cp.ReducePlayerHP(cChaseStageParam.eStageParamKind.BOSS_ATTACK_C, ATK_C_DMG_VALUE, out NoEffect);

				//ダメージ後に減速
				int deceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);
				m_MakeMap.ChaseCamera.DecSpeedByKMPH(deceleration);
			}

			ResetCollision2D();
			yield return 0;
		}
		bariLoop1.Stop();
		bariLoop2.Stop();

		m_CollisionSleep = false;

		m_MakeMap.ChasePlayer.ForceSlide = false;

		GameObject.Destroy(magObj);
		m_Anim.SetBool(STATE_ATTACK003, false);


		//待ち
		time1 = ATK_C_WAIT4;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			m_X = 0.0f;
			m_Z = targetZ;

			ResetCollision2D();
			yield return 0;
		}

		float oldX1 = m_X;
		float oldZ1 = m_Z;

		// Exit target: ATK_C_OFS_Z2 ahead of the player. X returns to the lane held before the
		// attack.
		targetZ = m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ() + ATK_C_OFS_Z2;


		//待ち
		time1 = ATK_C_WAIT5;

		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			float moveRate = Mathf.Clamp01((ATK_C_WAIT5 - time1) / ATK_C_WAIT5);

			m_X = Mathf.Lerp(oldX1, oldX0, moveRate);

			m_Z = Mathf.Lerp(oldZ1, targetZ, moveRate);

			ResetCollision2D();
			yield return 0;
		}

		//次の攻撃を決めてない場合決める
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}



	//遠距離通常攻撃Ｄ
	void CheckAtkD(ref float curTime, float deltaTime)
	{
		// Events fire on the one call where the running time crosses a threshold. For example,
		// curTime 0.98 with delta 0.03 crosses 1.0. Large deltas still trigger, and a threshold of
		// 0 or less never fires because callers start at 0.
		float nextTime = curTime + deltaTime;

		if ((curTime < ATK_D_TUTORIAL) && (nextTime >= ATK_D_TUTORIAL))
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}

		// Creates the aimed laser under the control object. Because the end check is an else-if, a
		// call that crosses both EF_WAIT and EF_END only creates.
		if ((curTime < ATK_D_EF_WAIT) && (nextTime >= ATK_D_EF_WAIT))
		{
			m_LaserGunObj = Instantiate(m_LaserGun_00Org, m_LaserGun_00Org.transform.position, m_LaserGun_00Org.transform.rotation) as GameObject;
			m_LaserGunObj.transform.parent = m_ControlObject.transform;
			m_LaserGunObj.transform.localPosition = Vector3.zero;
			m_LaserGunObj.transform.localRotation = Quaternion.identity;
			m_LaserGunObj.transform.localScale = Vector3.one * ATK_D_EF_SCALE;

			// Marks the laser with this attack's stage-parameter kind and its speed penalty for
			// whatever handles the hit.
			cChaseAttackInfo info = m_LaserGunObj.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);
		}
		else if ((curTime < ATK_D_EF_END) && (nextTime >= ATK_D_EF_END))
		{
			m_LaserAS.Stop();
			m_LaserAS = null;
			GameObject.Destroy(m_LaserGunObj);
			m_LaserGunObj = null;
		}

		// Checked after creation, so when SE_WAIT equals EF_WAIT the loop attaches to the laser
		// just made.
		if ((curTime < ATK_D_SE_WAIT) && (nextTime >= ATK_D_SE_WAIT))
		{
			m_LaserAS = cChaseSe.PlayAtObj(m_LaserGunObj, m_AudioClip[(int)eACID.SE_LASER_LOOP], true, false);
		}

		if (m_LaserGunObj != null)
		{
			// Aims at a point beside the player base, offset by m_X×1.5 lane widths, converted
			// into the control object's local space. Pitch and yaw are measured from the local -Z
			// axis.
			Transform pt = m_MakeMap.GetPlayerBase(0).transform;
			Vector3 ppp = pt.position + pt.right * m_X * 1.5f * m_MakeMap.GetLaneSize();
			Vector3 lsp = m_ControlObject.transform.InverseTransformPoint(ppp);
			float x = Mathf.Atan2(lsp.y, -lsp.z) * Mathf.Rad2Deg;
			float z = Mathf.Atan2(lsp.x, -lsp.z) * Mathf.Rad2Deg;

			m_LaserGunObj.transform.localRotation = Quaternion.Euler(x, -z, 0.0f);
		}

		// Callers pass one curTime through both phases, so thresholds count from the start of
		// WAIT1.
		curTime = nextTime;

	}

	protected override IEnumerator ActionTypeAtkD()
	{
		m_ActionRunning = true;
		m_LaserAS = null;
		m_Action = eAction.ACTION_ATTACK_D;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ(ATK_D_POS_Z, 1.0f));

		m_Anim.SetBool(STATE_ATTACK004, true);

		// 0 or 1: the boss first moves to X -2 or +2, then sweeps to the opposite side during
		// WAIT2.
		int muki = Random.Range(0, 2);

		float oldX = m_X;
		float oldZ = m_Z;
		float targetX = muki == 0 ? -2.0f : 2.0f;

		//待ち
		float time1 = ATK_D_WAIT1;

		float targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
		float curTime = 0.0f;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			// Clamped so the last frame lands exactly on targetX and targetZ.
			if (time1 < 0.0f)
			{
				time1 = 0.0f;
			}
			float moveRate = Mathf.Clamp01((ATK_D_WAIT1 - time1) / ATK_D_WAIT1);
			m_X = Mathf.Lerp(oldX, targetX, moveRate);

			targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp(oldZ, targetZ, moveRate);

			CheckAtkD(ref curTime, Time.deltaTime);

			ResetCollision2D();
			yield return 0;
		}

		oldX = m_X;
		targetX = muki == 0 ? 2.0f : -2.0f;

		time1 = ATK_D_WAIT2;

		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			float moveRate = Mathf.Clamp01((ATK_D_WAIT2 - time1) / ATK_D_WAIT2);

			m_X = Mathf.Lerp(oldX, targetX, moveRate);

			m_Z = targetZ;

			CheckAtkD(ref curTime, Time.deltaTime);

			ResetCollision2D();
			yield return 0;
		}
		m_Anim.SetBool(STATE_ATTACK004, false);


		//次の攻撃を決めてない場合決める
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	//近距離攻撃Ａ
	void CheckAtkNA(ref float curTime, float deltaTime, bool sideR)
	{
		float nextTime = curTime + deltaTime;

		if ((curTime < ATK_NA_TUTORIAL) && (nextTime >= ATK_NA_TUTORIAL))
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}

		//レーザ生成
		if ((curTime < ATK_NA_EF_WAIT) && (nextTime >= ATK_NA_EF_WAIT))
		{
			// sideR true picks the 98L prefab and false picks 98R.
			GameObject prf = sideR ? m_LaserGun_98LOrg : m_LaserGun_98ROrg;
			m_LaserGunObj = Instantiate(prf, prf.transform.position, prf.transform.rotation) as GameObject;
			m_LaserGunObj.transform.parent = m_ControlObject.transform;
			m_LaserGunObj.transform.localPosition = Vector3.zero;
			m_LaserGunObj.transform.localRotation = Quaternion.identity;
			m_LaserGunObj.transform.localScale = Vector3.one * ATK_NA_EF_SCALE;

			cChaseAttackInfo info = m_LaserGunObj.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
		}
		else if ((curTime < ATK_NA_EF_END) && (nextTime >= ATK_NA_EF_END))
		{

			m_LaserAS.Stop();
			m_LaserAS = null;
			GameObject.Destroy(m_LaserGunObj);
		}

		if ((curTime < ATK_NA_SE_WAIT) && (nextTime >= ATK_NA_SE_WAIT))
		{
			m_LaserAS = cChaseSe.PlayAtObj(m_LaserGunObj, m_AudioClip[(int)eACID.SE_LASER_LOOP], true, false);
		}
		curTime = nextTime;

	}

	protected override IEnumerator ActionTypeNAtkA()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		m_LaserAS = null;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z, 1.0f));

		//待ち
		float time1 = ATK_NA_WAIT1;

		float oldX = m_X;
		float oldZ = m_Z;

		float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
		// The boss takes the side away from the player: +2 when the player is left of it,
		// otherwise -2.
		float targetX = m_MakeMap.GetPlayerX() < m_X ? 2.0f : -2.0f;

		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;


			float moveRate = Mathf.Clamp01((ATK_NA_WAIT1 - time1) / ATK_NA_WAIT1);
			m_X = Mathf.Lerp(oldX, targetX, moveRate);

			tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp(oldZ, tgtZ, moveRate);

			ResetCollision2D();
			yield return 0;
		}

		bool sideR = targetX > 0.0f;


		m_Anim.SetBool(sideR ? STATE_ATTACK005R : STATE_ATTACK005L, true);
		// Starts the side animation and plays the hit clip as the strike begins.
		cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false, false);

		float curTime = 0.0f;

		time1 = ATK_NA_WAIT2;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;
			if (time1 < 0.0f)
			{
				time1 = 0.0f;
			}

			// curTime starts at 0 here, so the NA thresholds count from the start of WAIT2 (10 s
			// by default).
			CheckAtkNA(ref curTime, Time.deltaTime, sideR);

			m_X = targetX;
			m_Z = tgtZ;
			ResetCollision2D();
			yield return 0;
		}

		// Destroys any laser still referenced when the phase ends.
		if (m_LaserGunObj != null)
		{
			GameObject.Destroy(m_LaserGunObj);
			m_LaserGunObj = null;
		}

		//次の攻撃を決めてない場合決める
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	//近距離攻撃Ｂ
	void CheckAtkNB(ref float curTime, float deltaTime)
	{
		float nextTime = curTime + deltaTime;

		if ((curTime < ATK_NB_TUTORIAL) && (nextTime >= ATK_NB_TUTORIAL))
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}

		//レーザ生成
		if ((curTime < ATK_NB_EF_WAIT) && (nextTime >= ATK_NB_EF_WAIT))
		{
			// Spawned at the origin, then reparented and reset to the control object's local
			// origin.
			m_LaserGunObj = Instantiate(m_NearLaser_Org, Vector3.zero, Quaternion.identity) as GameObject;
			m_LaserGunObj.transform.parent = m_ControlObject.transform;
			m_LaserGunObj.transform.localPosition = Vector3.zero;
			m_LaserGunObj.transform.localRotation = Quaternion.identity;
			m_LaserGunObj.transform.localScale = Vector3.one * ATK_NB_EF_SCALE;

			cChaseAttackInfo info = m_LaserGunObj.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
		}
		else if ((curTime < ATK_NB_EF_END) && (nextTime >= ATK_NB_EF_END))
		{
			// Guards let this end branch run even if the sound or laser was never created.
			if (m_LaserAS != null)
			{
				m_LaserAS.Stop();
				m_LaserAS = null;
			}
			if (m_LaserGunObj != null)
			{
				GameObject.Destroy(m_LaserGunObj);
				m_LaserGunObj = null;
			}
		}

		if ((curTime < ATK_NB_SE_WAIT) && (nextTime >= ATK_NB_SE_WAIT))
		{
			m_LaserAS = cChaseSe.PlayAtObj(m_LaserGunObj, m_AudioClip[(int)eACID.SE_LASER_LOOP], true, false);
		}
		curTime = nextTime;

	}

	protected override IEnumerator ActionTypeNAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		m_LaserAS = null;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ(ATK_NB_POS_Z, 1.0f));

		//待ち
		float time1 = ATK_NB_WAIT1;

		float oldX = m_X;
		float oldZ = m_Z;

		float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
		// Attack near B strikes from lane centre.
		float targetX = 0.0f;

		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;


			float moveRate = Mathf.Clamp01((ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1);
			m_X = Mathf.Lerp(oldX, targetX, moveRate);

			tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp(oldZ, tgtZ, moveRate);

			ResetCollision2D();
			yield return 0;
		}

		m_Anim.SetBool(STATE_ATTACK006, true);
		cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false, false);

		float curTime = 0.0f;

		time1 = ATK_NB_WAIT2;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;
			if (time1 < 0.0f)
			{
				time1 = 0.0f;
			}

			CheckAtkNB(ref curTime, Time.deltaTime);

			m_X = targetX;
			m_Z = tgtZ;
			ResetCollision2D();
			yield return 0;
		}

		m_Anim.SetBool(STATE_ATTACK006, false);
		//次の攻撃を決めてない場合決める
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	//死亡
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;

		// Holds the boss at the Z recorded when it died.
		MoveZ(m_LastZ, 0.5f);

		//体感用に死亡との時間差
		yield return 0;


		// Fade effect from the base class's cache, spawned only when that prefab and the control
		// object exist.
		if (cBossBehaviour.m_FadeInL_01Org != null && m_ControlObject != null)
		{
			GameObject ef = GameObject.Instantiate(cBossBehaviour.m_FadeInL_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			ef.transform.parent = m_ControlObject.transform;
		}

		// Runs every fade component under the control object in reverse.
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 ef in efs)
		{
			ef.reverse = true;
			ef.m_DoStart = true;
		}

		// Keeps the boss pinned at m_LastZ for 10 seconds while the fade plays.
		float time1 = 10.0f;

		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			MoveZ(m_LastZ, 0.5f);

			yield return 0;
		}

		//次の攻撃を決めてない場合決める
		if (m_NextAction == m_Action)
		{
			// Reached only after the 10 s hold.
			m_NextAction = eAction.ACTION_RANDOM;
		}

		m_ActionRunning = false;
	}

}
