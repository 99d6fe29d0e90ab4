/*
 * Runs one chase-stage boss: four attack routines (two bullet attacks, a leaping strike and a
 * drain spell), damage and death handling, and per-frame turning of a control object toward the
 * player. Each attack coroutine sets m_ActionRunning and m_Action, waits through ActionWaitZ,
 * turns off 2D collision, then steps through timed phases. During those phases it usually re-pins
 * position relative to the player offset and yields to ActionDeadCheck so a death can stop it. At
 * the end it restores collision and hands the next choice back to ACTION_RANDOM. Shared prefab
 * originals are static, loaded once by preload and cleared by unload. Update, ActionAimReset and
 * ActionAimRecover all share m_LastYdeg and m_AimRate.
 */
using Rebirth1;
using Rebirth1.Chase;
using Rebirth1.Common;
using Rebirth1.GM;
using Rebirth1.Network;
using Rebirth1.Sys;
using System.Collections;
using UnityEngine;

/// <summary>
/// ボスの行動決定１
/// </summary>
public class cBoss050Behaviour : cBossBehaviour
{
	//=========================================================================
	// 宣言
	//=========================================================================
	public const string EFFPATH = @"Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type002/";
	// SE
	public string SE_NAME = "bo_013001";
	public string STATE_ATTACK004 = "Attack004";
	public string STATE_ATTACK006 = "Attack006";
	public string STATE_ATTACK007 = "Attack007";
	public string SE_TORNADE_LOOP = "se_chase_simorgh_tornado_loop";
	public string SE_DRAIN_LOOP = "se_chase_simorgh_drain_loop";
	public string SE_BULLET = "se_chase_simorgh_bullet";
	public string SE_RECOVER = "se_chase_simorgh_recover";
	public string SE_MISS = "se_chase_simorgh_miss";

	public string SE_WALLWIND = "se_chase_garuda_wallwind";
	public string SE_RISING = "se_chase_garuda_rising";
	public string SE_ATK_SIGN = "se_chase_garuda_atk_sign";
	public string SE_SWOOP = "se_chase_garuda_swoop";
	public string SE_CLAW = "se_chase_garuda_claw";
	public string SE_MAGIC_CAST = "se_magic_cast";
	public string SE_MAGIC_CIRCLE = "se_magic_circle";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	// アニメ
	private string STATE_ATTACK101 = "close_attack001";
	public string STATE_DEATH = "death";
	public string STATE_RESTART = "chase_restart_enemy";
	public string STATE_DAMAGE = "damage";
	// 壁攻撃の当たり判定
	public float WALL_ATTACK_RADIUS = 1f;
	public float WALL_ATTACK_LIMIT;
	// Ａ攻撃
	public float ACTION_WAIT = 0.5f; // 初期位置移動
	public float ATK_A_WAIT1 = 0.4f; // 作成までの間隔
	public float ATK_A_WAIT2 = 1.3f; // 間隔
	public float ATK_A_EF_SPEED0 = 0.5f;
	public float ATK_A_EF_SPEED = 5f;
	public float ATK_A_EF_INTERVAL = 1f;
	public float ATK_A_EF_POSY;
	public int ATK_A_EF_NUM = 2; // 作成個数
	public float ATK_A_TUTORIAL = 1f;
	public float ATK_A_COOL = 3.0f;
	// Ｂ攻撃
	public float ATK_B_WAIT1 = 0.4f; // 作成までの間隔
	public float ATK_B_WAIT2 = 1.3f; // 間隔
	public float ATK_B_EF_SPEED0 = 0.5f;
	public float ATK_B_EF_SPEED = 5f;
	public float ATK_B_EF_POSY = 1f;
	public float ATK_B_TUTORIAL = 1f;
	// 近接Ａ攻撃
	public float ATK_NA_WAIT1 = 0.9f; // 構え
	public float ATK_NA_WAIT2 = 0.9f; // せり上がり
	public float ATK_NA_WAIT3 = 0.9f; // しゃがみ
	public float ATK_NA_WAIT4 = 0.9f; // 移動
	public float ATK_NA_WAIT5 = 0.9f; // 着地
	public float ATK_NA_WAIT6 = -0.3f; // 攻撃発生
	public float ATK_NA_WAIT7 = 0.3f;
	public float ATK_NA_SPEED = 1f;
	public float ATK_NA_WIND_WAIT = 0.5f;
	public float ATK_NA_WIND_LAND = -0.2f;
	public float ATK_NA_POS_Z1 = 30f;
	public float ATK_NA_POS_Y2 = 20f;
	public float ATK_NA_POS_Z2 = 60f;
	public float ATK_NA_MARK_Y = 0.1f;
	public float ATK_NA_MARK_WAIT = 1f;
	public float ATK_NA_MARK_SCALE = 2f;
	public float ATK_NA_EF_ZAN = 0.5f;
	public float ATK_NA_TUTORIAL = -0.5f;
	private float ATK_NA_TUTORIAL2 = 0.5f;
	public float ATK_NA_LIFE_TIME1;
	public float ATK_NA_LIFE_TIME2 = 1f;
	public float ATK_NA_LIFE_TIME3 = 0.166666f;
	public float ATK_NA_SLASH_LIFE = 0.3f;
	public float ATK_NA_COOL = 3.0f;
	public cChaseInterpolate.EaseType ATK_NA_EASE1 = cChaseInterpolate.EaseType.EaseInQuad;
	public cChaseInterpolate.EaseType ATK_NA_EASE2 = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_NA_EASE3 = cChaseInterpolate.EaseType.EaseInOutQuad;

	// 近接Ｂ攻撃
	public float ATK_NB_WAIT1A = 0.43f;
	public float ATK_NB_WAIT1B = 0.43f;
	public float ATK_NB_WAIT2 = 0.50f;
	public float ATK_NB_WAIT3 = 0.50f;
	public float ATK_NB_MARK_POSY = 0.1f;
	public float ATK_NB_MISS_Y = 1.5f;
	public string ATK_NB_MISS_NAME = "MISS!";
	public float ATK_NB_MOVE_SPEED0 = 10f;
	public float ATK_NB_RADIUS = 2f;
	public float ATK_NB_MOVE_TIME = 3f;
	public float ATK_NB_MOVE_SPEED = 2f;
	public float ATK_NB_DRAIN_SCALE = 2f;
	public float ATK_NB_DRAIN_TIME = 2f;
	public float ATK_NB_SLOWDOWN_TIME = 3f;
	public float ATK_NB_DRAIN_T1 = 0.10f;
	public float ATK_NB_DRAIN_T2 = 1.40f;
	public float ATK_NB_DRAIN_T3 = 1.50f;
	public float ATK_NB_DRAIN_Y0 = 0.88f;
	public float ATK_NB_DRAIN_Y1 = 0.88f;
	public float ATK_NB_SPEED = 1f;
	public float ATK_NB_POS_Z1 = 30f;
	public float ATK_NB_TUTORIAL = 1f;
	public float ATK_NB_AIMON_TIME = 0.5f;
	public float ATK_NB_AIMOFF_TIME = 1f;

	public float ATK_NB_COOL = 3.0f;
	public float AIM_RATE = 0.7f;

	/// <summary>
	/// Zeroed when the drain hits. After the drain it is negated and passed to ExecDamage, so a
	/// positive value here comes out as a heal.
	/// </summary>
	public long m_AbsorpVal;

	/* 以下プロパティ */
	public float DistanceMin { get { return m_DistanceMin; } set { m_DistanceMin = value; } }
	/// <summary>
	/// ActionTypeAtkA1 polls this count to tell when its shockwaves have come and gone. This class
	/// itself only resets it to zero.
	/// </summary>
	public int TornadeNum { get { return m_TornadeNum; } set { m_TornadeNum = value; } }
	/* 以下プロパティここまで*/
	private const float ATK_A_POS_Z = 70f;
	private const float ATK_B_POS_Z = 70f;
	private GameObject m_ControlObject = null;
	/// <summary>
	/// Static so every instance shares one loaded original. preload fills these, and unload clears
	/// them together with the bullet classes' own caches.
	/// </summary>
	private static GameObject m_Aria_Demo_00Org = null;
	private static GameObject m_Wind_00Org = null;
	private GameObject m_Wind_Obj = null;
	private static GameObject m_Slash_00Org = null;
	private static GameObject m_Drain_getOrg = null;
	private static GameObject m_SeObjOrg = null;
	/// <summary>
	/// Guards the one-time load in preload; unload resets it so the next preload loads again.
	/// </summary>
	private static bool m_Loaded;
	/// <summary>
	/// Z captured at the moment of death; ActionTypeDead keeps moving back toward it.
	/// </summary>
	private float m_LastZ = 0f;
	/// <summary>
	/// Player position sampled when the near-attack mark appears. The swoop later flies to this
	/// point, not to where the player is by then.
	/// </summary>
	private float m_TargetX;
	private float m_TargetZ;
	private bool m_CancelAttack;
	/// <summary>
	/// Sentinel for "no distance measured yet"; any real distance is smaller, so the first sample
	/// always replaces it.
	/// </summary>
	private const float LARGE_NUM = 10000f;
	private float m_DistanceMin = LARGE_NUM;
	private int m_TornadeNum;
	/// <summary>
	/// Current yaw of the control object in degrees, kept within -180..180 by Update so wrap-around
	/// can be handled.
	/// </summary>
	private float m_LastYdeg = -180f;
	/// <summary>
	/// Scales how fast Update turns toward the player. 0 stops tracking (ActionAimReset), 1 is full
	/// speed, and ActionAimRecover ramps between them.
	/// </summary>
	private float m_AimRate = 1f;
	//=========================================================================
	// ダメージの実行
	//  参 照 ： damageValue = ダメージ
	//          flag         = フラグ
	//  返 値 ： なし
	//=========================================================================
	public override void ExecDamage(long damageValue, int flag)
	{
		long damage = 0;
		// ExecDamage1st returns the remaining HP and writes the damage it actually applied into
		// damage. That value, not the raw input, is what later goes to the base class.
		long nHitPoint = ExecDamage1st(damageValue, ref damage);
		// The HP bar is refreshed before branching, so it also updates for zero or negative
		// (healing) values.
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
		// Zero or negative input, such as the drain heal, takes no hit reaction: no sound, no
		// animation, no stop.
		if (damageValue <= 0)
		{	// ダメージ無し
		}
		else if (nHitPoint == 0)
		{	// 死亡した
			if (flag == 0)
			{	// 剣
				PlayAudio(SE_SWORD_HIT);
			}
			m_Anim.SetBool(STATE_DEATH, true);
			// Every child collision stops being a lock-on target and loses its collider, so a dead
			// boss can't be targeted or hit again.
			cChaseCollision[] cols = GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision col in cols)
			{
				col.m_LockOn = false;
				col.m_LockOnNext = false;
				Collider colobj = col.gameObject.GetComponent<Collider>();
				if (colobj)
				{
					colobj.enabled = false;
				}
			}
			// Saved for ActionTypeDead, which holds the boss at this Z while the fade runs.
			m_LastZ = m_Z;
			ChaseEnemy.Move2D.SetDirection(0f, 0f);
			// Setting ACTION_DEAD is what makes every running attack loop quit at its next
			// ActionDeadCheck test.
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		}
		else
		{	// 死亡直前
			if (flag == 0)
			{	// 剣
				PlayAudio(SE_SWORD_HIT);
			}
			// The damage animation plays only while in a move action, so it won't cut into an
			// attack in progress; movement is stopped in both cases.
			if (IsActionMove()) m_Anim.SetBool(STATE_DAMAGE, true);
			ChaseEnemy.Move2D.SetDirection(0f, 0f);
		}
		// Runs for every branch, including no damage, with the damage figure from ExecDamage1st.
		base.ExecDamage(damage,flag);
	}
	//=========================================================================
	//  事前ロード
	//=========================================================================
	public override void preload()
	{
		if (m_MakeMap == null) return;
		// The SE prefab is loaded on every call, outside the m_Loaded guard, so each instance has
		// it even when the effects are already cached.
		m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
		// Effects and bullet resources load only once until unload resets m_Loaded.
		if (m_Loaded == false)
		{
			m_Wind_00Org = cResources.Load(EFFPATH + "Eff_boss013_Type002_NearAttack1_wind_00.prefab", typeof(GameObject)) as GameObject;
			m_Aria_Demo_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject;
			m_Slash_00Org = cResources.Load(EFFPATH + "Eff_boss013_Type002_NearAttack1_Slash_00.prefab", typeof(GameObject)) as GameObject;
			m_Drain_getOrg = cResources.Load(EFFPATH + "Eff_Boss013_Type002_Drain_get_00.prefab", typeof(GameObject)) as GameObject;

			// Each bullet type keeps its own cache; they are loaded together here and released
			// together in unload.
			cChaseBullet0501.preload();
			cChaseBullet0502.preload();
			cChaseBullet0503.preload();
			cChaseBullet0504.preload();
			cChaseBullet0505.preload();
			cChaseBullet0506.preload();
			m_Loaded = true;
		}
	}
	//=========================================================================
	//  事前ロード解放
	//=========================================================================
	public static void unload()
	{
		// Static, so it clears the shared originals for every instance; call preload again before
		// any attack runs.
		m_Wind_00Org = null;
		m_Aria_Demo_00Org = null;
		m_Slash_00Org = null;
		m_Drain_getOrg = null;
		m_SeObjOrg = null;
		cChaseBullet0501.unload();
		cChaseBullet0502.unload();
		cChaseBullet0503.unload();
		cChaseBullet0504.unload();
		cChaseBullet0505.unload();
		cChaseBullet0506.unload();
		m_Loaded = false;
	}
	//=========================================================================
	// 初期化：Startメソッドの前に１回だけ呼ばれるメソッド
	//=========================================================================
	public override void Start()
	{
		// Loads before base.Start, so the shared originals exist when the base setup and first
		// attacks run.
		preload();
		m_XMax = 2f;
		m_XSpeed = 2f;
		m_ActionRunning = false;
		m_Anim = GetComponentInChildren<Animator>();
		// Set before base.Start so the base setup sees this class's restart animation state.
		TR_RESTART_ENEMY = STATE_RESTART;
		base.Start();
		if (m_MakeMap != null)
		{
			// The control object is the part that Update rotates toward the player and that the
			// slash and spell effects attach to.
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		if (m_SeObjOrg != null)
		{
			// The sound object sits beside the boss under the same parent. The audio clip
			// component on m_SeBody is pointed at it so its sounds come from there.
			GameObject soundObj = Object.Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			soundObj.transform.parent = gameObject.transform.parent;
			cChaseAudioClip acomp = m_SeBody.GetComponent<cChaseAudioClip>();
			if (acomp != null) acomp.m_ReferAudioObj = soundObj;
		}
		// Resets aim state in case an earlier run left the yaw or aim rate partway through a
		// reset.
		m_LastYdeg = -180f;
		m_AimRate = 1f;
		IllSize = 1;
	}
	//=========================================================================
	// エイム停止と復帰
	//=========================================================================
	IEnumerator ActionAimReset(float time1)
	{
		// Setting the rate to 0 first stops Update from fighting this coroutine over the rotation.
		m_AimRate = 0;
		// A zero or negative time snaps straight to 0 degrees, which also avoids dividing by zero
		// below.
		if (time1 <= 0)
		{
			m_LastYdeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
		else
		{
			float timeMax = time1;
			float ydeg1 = m_LastYdeg;
			while (time1 > 0f)
			{
				time1 -= Time.deltaTime;
				// Rate goes from 0 to 1 over the time given. Example: from 40 degrees over 0.9 s,
				// yaw is 20 after 0.45 s. The last frame can overshoot past 1 slightly.
				float rate = (timeMax - time1) / timeMax;
				m_LastYdeg = Mathf.Lerp(ydeg1, 0f, rate);
				m_ControlObject.transform.localRotation = Quaternion.Euler(0f, m_LastYdeg, 0f);
				yield return 0;
			}
		}
		yield return 0;
	}
	IEnumerator ActionAimRecover(float time1)
	{
		float timeMax = time1;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// Ramps m_AimRate from 0 back to 1. With ATK_NA_WAIT7 = 0.3 it reaches 0.5 after 0.15
			// s. The clamp keeps it at 1 on the last frame.
			m_AimRate = Mathf.Clamp01((timeMax - time1) / timeMax);
			yield return 0;
		}
		yield return 0;
	}
	//=========================================================================
	// 弾：突進型（衝撃波）
	//=========================================================================
	void CheckAtkA(ref float curTime, float deltaTime)
	{
		float newTime = curTime + deltaTime;
		// Fires the guide once, on the frame the running time crosses the threshold. Example: 0.98
		// + 0.033 = 1.013 crosses 1; the next frame starts at 1.013 and won't fire again.
		if (curTime < ATK_A_TUTORIAL && newTime >= ATK_A_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}
	IEnumerator ActionTypeAtkA1()
	{
		// First waits up to 3 s for shockwaves to be counted, then up to 3 s for the count to drop
		// back to 0.
		float time1 = 3f;
		while (time1 > 0f && TornadeNum == 0)
		{
			time1 -= Time.deltaTime;
			yield return 0;
		}
		time1 = 3f;
		while (time1 > 0f && TornadeNum > 0)
		{
			time1 -= Time.deltaTime;
			yield return 0;
		}
		// Dodge grading: a closest distance above the cooldown of 3 counts as a plain dodge and
		// one in (0, 3] as a nice dodge. Zero means nothing is counted, and so does the untouched
		// 10000 sentinel if it was never lowered.
		if (m_DistanceMin > ATK_A_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0f)
		{
			m_MakeMap.incNiceDodgeCount(true, false);
		}
	}
	protected override IEnumerator ActionTypeAtkA()
	{
		// Stage parameters set bullet speed and spacing. A zero or negative first parameter falls
		// back to the defaults 7 and 1 for both.
		float vv1 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		float vv2 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		if (vv1 <= 0f)
		{
			vv1 = 7f;
			vv2 = 1f;
		}
		// Clamped so stage data can't stop the bullets or space them absurdly: speed 0.1..20,
		// interval 0.01..5 s.
		ATK_A_EF_SPEED = Mathf.Clamp(vv1, 0.1f, 20f);
		ATK_A_EF_INTERVAL = Mathf.Clamp(vv2, 0.01f, 5f);
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		// ActionMoveZ0 then brings the boss to 70 units ahead before the animation starts.
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ0(ATK_A_POS_Z, 1f));
		m_Anim.SetTrigger(STATE_ATTACK006);
		float curTime = 0f;
		float time1 = ATK_A_WAIT1;
		float x1 = m_X;
		float z1 = m_Z;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// 移動停止
			m_X = x1;
			// Keeps the boss a fixed 70 units ahead of the player in world terms. m_Z is measured
			// from the boss base Z, so both offsets are turned back into that frame.
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkA(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return 0;
		}
		// Reset just before the first shot so ActionTypeAtkA1 judges only this attack.
		m_DistanceMin = LARGE_NUM;
		TornadeNum = 0;
		StartCoroutine(ActionTypeAtkA1());
		// Shots are separated by the interval. With the default of two, the break after the last
		// shot skips a trailing wait, so there is exactly one 1 s gap.
		for (int i = 0; i < ATK_A_EF_NUM; ++i)
		{
			cChaseBullet0503 enemy = new cChaseBullet0503(m_MakeMap.gameObject);
			if (enemy != null)
			{
				// Final speed is the base factor times the stage value. Example with the defaults:
				// 0.5 * 7 = 3.5.
				enemy.BULLET_SPEED = ATK_A_EF_SPEED0 * ATK_A_EF_SPEED;
				// Spawned on the centre line at the boss's world Z: base Z plus relative m_Z.
				GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, 0, ATK_A_EF_POSY, m_MakeMap.GetBossZ() + m_Z, 0);
				if (obj == null)
				{	// リソース無し
					enemy = null;
				}
				else
				{
					m_MakeMap.AddBullets(enemy);
					enemy.m_Wait = false;
				}
			}
			// Ends the loop after the last shot, so the interval wait only runs between shots.
			if (i == ATK_A_EF_NUM - 1) break;
			time1 = ATK_A_EF_INTERVAL;
			while (time1 > 0f)
			{
				time1 -= Time.deltaTime;
				// 移動停止
				m_X = x1;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
				CheckAtkA(ref curTime, Time.deltaTime);
				ResetCollision2D();
				// From here on, each frame yields to the death check and leaves at once if the
				// boss died. The pre-shot wait before this does no such check.
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD) yield break;
			}
		}
		time1 = ATK_A_WAIT2;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// 移動停止
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkA(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		// Collision comes back on only on a normal finish; the death exits above skip this
		// restore.
		SetNotCollision2D(false);
		// Only hands control back to random choice if nothing else set a next action during the
		// attack.
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}
	//=========================================================================
	// 弾：直進型（壁から何か出てくる）
	//=========================================================================
	void CheckAtkB(ref float curTime, float deltaTime)
	{
		float newTime = curTime + deltaTime;
		if (curTime < ATK_B_TUTORIAL && newTime >= ATK_B_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}
	protected override IEnumerator ActionTypeAtkB()
	{
		float vv3 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		if (vv3 <= 0f)
		{
			vv3 = 5f;
		}
		// A zero or negative stage value defaults to 5. After clamping to 0.1..10, the bullet
		// speed is 0.5 * 5 = 2.5 by default.
		ATK_B_EF_SPEED = Mathf.Clamp(vv3, 0.1f, 10f);
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ0(ATK_B_POS_Z, 1f));
		m_Anim.SetTrigger(STATE_ATTACK006);
		float curTime = 0f;
		float time1 = ATK_B_WAIT1;
		float x1 = m_X;
		float z1 = m_Z;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// 移動停止
			m_X = x1;
			// Same 70-ahead pinning as attack A, with a JUMP guide at 1 s instead of MOVE.
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkB(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return 0;
		}
		// A single bullet at height ATK_B_EF_POSY. The wind sound plays from the bullet's own
		// object, so it follows it.
		cChaseBullet0501 enemy = new cChaseBullet0501(m_MakeMap.gameObject);
		if (enemy != null)
		{
			enemy.BULLET_SPEED = ATK_B_EF_SPEED0 * ATK_B_EF_SPEED;
			GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, 0, ATK_B_EF_POSY, m_MakeMap.GetBossZ() + m_Z, 0);
			if (obj == null)
			{	// リソース無し
				enemy = null;
			}
			else
			{
				PlayAudio(SE_WALLWIND, obj);
				m_MakeMap.AddBullets(enemy);
				enemy.m_Wait = false;
			}
		}
		time1 = ATK_B_WAIT2;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// 移動停止
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkB(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return 0;
		}
		SetNotCollision2D(false);
		// Unlike the other attacks, these waits never yield to ActionDeadCheck, so the whole
		// sequence always runs to the end.
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}
	//=========================================================================
	// 近接物理攻撃タイプ
	//=========================================================================
	IEnumerator ActionTypeNAtkA1()
	{
		// Slash effect is parented to the control object, so it turns and moves with the boss
		// during the swoop.
		Transform target = m_ControlObject.transform;
		GameObject slashObj;
		slashObj = Object.Instantiate(m_Slash_00Org, target.position, target.rotation) as GameObject;
		slashObj.transform.parent = target;
		cChaseAttackInfo cai = slashObj.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
		// The attack info tells the hit code which stage parameter sets the damage and how much to
		// slow the player.
		cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
		// SE
		PlayAudio(SE_CLAW);
		float time1 = ATK_NA_SLASH_LIFE;
		// Local tracker for this slash only, starting from the sentinel.
		float m_DistanceMin = LARGE_NUM;
		while (time1 > 0f && m_NextAction != eAction.ACTION_DEAD)
		{
			time1 -= Time.deltaTime;
			if (m_DistanceMin > 0f)
			{
				// Player position is taken in the control object's parent space and measured on
				// the horizontal plane only (x, z).
				Vector3 p = m_ControlObject.transform.parent.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
				Vector2 v = new Vector2(p.x, p.z);
				float d = v.magnitude;
				if (m_DistanceMin > d)
				{
					m_DistanceMin = d;
				}
				// Taking damage or being in barrier wait during the slash sets the distance to 0,
				// which rules out dodge credit below.
				if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f)
				{	// ダメージ受けてたらアウト
					m_DistanceMin = 0f;
				}
			}
			yield return 0;
		}
		// Same grading as attack A with cooldown 3: over 3 is a plain dodge, (0, 3] a nice dodge,
		// 0 nothing.
		if (m_DistanceMin > ATK_NA_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0f)
		{
			m_MakeMap.incNiceDodgeCount(true, false);
		}
		// The slash lives only ATK_NA_SLASH_LIFE (0.3 s) or until death, then is destroyed.
		if (slashObj != null)
		{
			Object.Destroy(slashObj);
			slashObj = null;
		}
		yield return 0;
	}
	IEnumerator ActionTypeNAtkA2(float waitTime)
	{
		// Delayed by the caller to swoop time plus ATK_NA_WIND_LAND. Any earlier wind object is
		// destroyed before a new one is put on the boss's shadow.
		yield return new WaitForSeconds(waitTime);
		Transform target = m_MakeMap.GetBoss().GetShadow().transform;
		if (m_Wind_Obj != null)
		{
			Object.Destroy(m_Wind_Obj);
		}
		m_Wind_Obj = Object.Instantiate(m_Wind_00Org, target.position, target.rotation) as GameObject;
		m_Wind_Obj.transform.parent = target;
	}
	void CheckAtkNA(ref float curTime, float deltaTime)
	{
		float newTime = curTime + deltaTime;
		// All three triggers here compare the running attack time against fixed points, so each
		// fires once on the frame it is crossed.
		if (curTime < ATK_NA_TUTORIAL2 && newTime >= ATK_NA_TUTORIAL2)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
		}
		// At 0.5 s a wind effect goes on the shadow. ActionTypeNAtkA2 replaces it at landing, and
		// the end of ActionTypeNAtkA destroys whatever is left.
		if (curTime < ATK_NA_WIND_WAIT && newTime >= ATK_NA_WIND_WAIT && m_Wind_00Org != null)
		{
			Transform target = m_MakeMap.GetBoss().GetShadow().transform;
			m_Wind_Obj = Object.Instantiate(m_Wind_00Org, target.position, target.rotation) as GameObject;
			m_Wind_Obj.transform.parent = target;
		}
		// At 1 s the landing mark is placed on the player and the target point for the swoop is
		// fixed.
		if (curTime < ATK_NA_MARK_WAIT && newTime >= ATK_NA_MARK_WAIT)
		{
			cChaseBullet0502 enemy = new cChaseBullet0502(m_MakeMap.gameObject);
			if (enemy != null)
			{
				// Mark life is sized to last until the swoop lands. Example with defaults: 0.9 +
				// 0.9 + 2 + 0.9/1 + 0 - 1 = 3.7 s, so a mark made at 1 s lasts to 4.7 s, the end
				// of the swoop.
				enemy.LIFE_TIME1 = ATK_NA_WAIT1 + ATK_NA_WAIT2 + ATK_NA_WAIT3 + (ATK_NA_WAIT4 / ATK_NA_SPEED) + ATK_NA_LIFE_TIME1 - ATK_NA_MARK_WAIT;
				enemy.LIFE_TIME2 = ATK_NA_LIFE_TIME2;
				enemy.LIFE_TIME3 = ATK_NA_LIFE_TIME3;
				m_TargetX = m_MakeMap.GetPlayerX();
				m_TargetZ = m_MakeMap.GetPlayerZ();
				float BASE_AX = 2.6f;
				float BASE_AZ = 0.3f;
				// Offsets are scaled (x by 2.6, z by 0.3) before the angle is taken, the same
				// scaling ActionTypeNAtkB uses for movement.
				float dx = (m_TargetX - m_X) * BASE_AX;
				float dz = (m_TargetZ - m_Z - m_MakeMap.GetBossZ()) * BASE_AZ;
				// Yaw from the scaled offset, shifted by -90. Example: dx = 0 with dz positive
				// gives atan2(-dz, 0) = -90, so -180 degrees; dz = 0 with dx positive gives -90.
				m_LastYdeg = Mathf.Atan2(-dz, dx) * Mathf.Rad2Deg - 90;
				m_ControlObject.transform.localRotation = Quaternion.Euler(0f, m_LastYdeg, 0f);
				// Mark is placed at the sampled player x, z, raised by ATK_NA_MARK_Y and scaled by
				// ATK_NA_MARK_SCALE.
				GameObject target = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_TargetX, ATK_NA_MARK_Y, m_TargetZ, ATK_NA_MARK_SCALE);
				if (target == null)
				{	// リソース無し
				    enemy = null;
				}
				else
				{
					PlayAudio(SE_ATK_SIGN);
					// The mark's light, if it has one, is set to follow the player object.
					mbChaseLight chaselight = target.GetComponentInChildren<mbChaseLight>();
					if (chaselight!=null) chaselight.m_Target = m_MakeMap.ChasePlayer.GetPlayer();
				    m_MakeMap.AddBullets(enemy);
				}
			}
		}
		curTime = newTime;
	}
	protected override IEnumerator ActionTypeNAtkA()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		// Three stage values set crouch time, swoop speed and landing time. A zero or negative
		// first value uses 2, 10 and 1.5.
		float vv4 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		float vv5 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		float vv6 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		if (vv4 <= 0f)
		{
			vv4 = 2f;
			vv5 = 10f;
			vv6 = 1.5f;
		}
		ATK_NA_WAIT3 = Mathf.Clamp(vv4, 0.1f, 10f);
		// The speed value is divided by ten: the default 10 gives 1.0, so the 0.9 s base swoop
		// lasts 0.9 / 1.0 = 0.9 s.
		ATK_NA_SPEED = Mathf.Clamp(vv5, 0.1f, 20f) * 0.1f;
		// The guide is timed relative to the moment the swoop lands. With defaults: 0.9 + 0.9 + 2
		// + 0.9 - 0.5 = 4.2 s, half a second before landing at 4.7 s.
		ATK_NA_TUTORIAL2 = ATK_NA_WAIT1 + ATK_NA_WAIT2 + ATK_NA_WAIT3 + ATK_NA_WAIT4 / ATK_NA_SPEED + ATK_NA_TUTORIAL; //tutorial takeaction pleace timing
		// Keeps the guide time positive, so it still fires early in the attack when stage values
		// make the sum zero or less.
		if(ATK_NA_TUTORIAL2 <= 0f)
		{
			ATK_NA_TUTORIAL2 = 0.02f;
		}
		ATK_NA_WAIT5 = Mathf.Clamp(vv6, 0.1f, 10f);
		float Z0 = m_Z;
		// The camera stops aiming at the boss for the whole leap and is given back after the
		// landing.
		m_MakeMap.ChaseCamera.SetBossAim(0f);
		m_Anim.SetBool(STATE_ATTACK007, true);
		float curTime = 0f;
		float time1 = ATK_NA_WAIT1;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// 移動停止
			CheckAtkNA(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		// Runs alongside the rise: over 0.9 s the yaw eases to 0 and tracking is off until
		// ActionAimRecover.
		StartCoroutine(ActionAimReset(ATK_NA_WAIT1));
		// The boss's own 2D collision stays off from the rise until landing.
		m_MakeMap.GetBoss().SetCollision2D(false);
		time1 = ATK_NA_WAIT2;
		float oldY = m_Y;
		// Converted into the player-relative frame, so the Z distance to the player stays fixed
		// during the rise while the player moves.
		float oldZ = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();
		var ease = cChaseInterpolate.Ease(ATK_NA_EASE1);
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// 移動
			float rate = Mathf.Clamp01((ATK_NA_WAIT2 - time1) / ATK_NA_WAIT2);
			CheckAtkNA(ref curTime, Time.deltaTime);
			// Rises from the current height toward ATK_NA_POS_Y2 (20) with ease-in. The ease takes
			// a start value and a change.
			m_Y = ease(oldY, ATK_NA_POS_Y2 - oldY, rate, 1f);
			m_Z = m_MakeMap.GetPlayerOffset() + oldZ - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		time1 = ATK_NA_WAIT3;
		// During the crouch the position isn't updated, so the boss stays where m_Z last left it.
		oldZ = m_Z;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// プレイヤー追尾
			CheckAtkNA(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		PlayAudio(SE_SWOOP);
		// Swoop length is the base time divided by speed. Example: speed 0.5 makes 0.9 / 0.5 = 1.8
		// s.
		float timeMax = ATK_NA_WAIT4 / ATK_NA_SPEED;
		time1 = timeMax;
		float oldX = m_X;
		oldY = m_Y;
		oldZ = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		// Target Z is the sampled player Z moved into the player-offset frame, the same frame as
		// oldZ.
		tgtZ = m_TargetZ - m_MakeMap.GetPlayerOffset();
		ease = cChaseInterpolate.Ease(ATK_NA_EASE2);
		// Wind replacement is timed off the swoop length: 0.9 - 0.2 = 0.7 s into the swoop by
		// default.
		StartCoroutine(ActionTypeNAtkA2(timeMax + ATK_NA_WIND_LAND));
		while (time1 > 0f)
		{
			float saveTime = time1;
			time1 -= Time.deltaTime;
			// Starts the slash once, on the frame the remaining time drops past 0.5 s, which is
			// 0.4 s into a 0.9 s swoop.
			if (saveTime > ATK_NA_EF_ZAN && time1 <= ATK_NA_EF_ZAN && m_Slash_00Org!=null)
			{	// 攻撃発生時効果表示
				StartCoroutine(ActionTypeNAtkA1());
			}
			// 移動
			float rate = Mathf.Clamp01((timeMax - time1) / timeMax);
			CheckAtkNA(ref curTime, Time.deltaTime);
			// X and Z ease out toward the target sampled at the mark, and Y eases down to 0. The
			// interpolation is in the player frame, then converted back to boss-relative Z.
			m_X = ease(oldX, m_TargetX - oldX, rate, 1f);
			m_Y = ease(oldY, -oldY, rate, 1f);
			m_Z = m_MakeMap.GetPlayerOffset() + ease(oldZ, tgtZ - oldZ, rate, 1f) - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		// Boss collision comes back and the attack animation ends as the swoop lands.
		m_MakeMap.GetBoss().SetCollision2D(true);
		m_Anim.SetBool(STATE_ATTACK007, false);
		time1 = ATK_NA_WAIT5;
		// During the landing wait only Z is re-pinned to keep the same distance from the player; X
		// and Y stay at the landing point.
		oldZ = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		ease = cChaseInterpolate.Ease(ATK_NA_EASE3);
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			// 移動
			float rate = Mathf.Clamp01((ATK_NA_WAIT5 - time1) / ATK_NA_WAIT5);
			CheckAtkNA(ref curTime, Time.deltaTime);
			m_Z = m_MakeMap.GetPlayerOffset() + oldZ - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		// Aim tracking ramps back in over ATK_NA_WAIT7 before the camera aim is restored.
		yield return StartCoroutine(ActionAimRecover(ATK_NA_WAIT7));
		m_MakeMap.ChaseCamera.SetBossAim(1f);
		if (m_Wind_Obj != null)
		{
			Object.Destroy(m_Wind_Obj);
			m_Wind_Obj = null;
		}
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	//=========================================================================
	// 近接魔法攻撃タイプ
	//=========================================================================
	IEnumerator ActionTypeNAtkB1(float waitTime)
	{
		// Separate coroutine, so the move guide appears ATK_NB_TUTORIAL seconds after the mark
		// while the attack keeps running.
		yield return new WaitForSeconds(waitTime);
		m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
	}
	protected override IEnumerator ActionTypeNAtkB()
	{
		cChaseEnemy enemy0 = m_MakeMap.GetBoss();
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		float vv7 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		float vv8 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);
		float vv9 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
		float vv10 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
		float vv11 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		// Five stage values set approach time, approach speed, circle size, drain time and the
		// slowdown after a miss. A zero or negative first value uses 3, 2, 5, 2 and 3.
		if (vv7 <= 0f)
		{
			vv7 = 3f;
			vv8 = 2f;
			vv9 = 5f;
			vv10 = 2f;
			vv11 = 3f;
		}
		ATK_NB_MOVE_TIME = Mathf.Clamp(vv7, 0.01f, 20f);
		ATK_NB_MOVE_SPEED = Mathf.Clamp(vv8, 0.1f, 20f);
		ATK_NB_DRAIN_SCALE = Mathf.Clamp(vv9, 0.1f, 20f);
		ATK_NB_DRAIN_TIME = Mathf.Clamp(vv10, 0.01f, 10f);
		ATK_NB_SLOWDOWN_TIME = Mathf.Clamp(vv11, 0.01f, 10f);
		// First phase: the boss closes in on the player for the approach time.
		float time1 = ATK_NB_MOVE_TIME;
		const float BASE_AX = 2.6f;
		// Distance is measured in a scaled space (x times 2.6, z times 0.3). The reciprocals turn
		// the step back into world units.
		float sx = BASE_AX;
		float rsx = 1f / sx;
		float BASE_AZ = 0.3f;
		float sz = BASE_AZ;
		float rsz = 1f / sz;
		// 移動
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			float x1 = m_X;
			float z1 = m_Z;
			float x2 = m_MakeMap.GetPlayerX();
			float z2 = m_MakeMap.GetPlayerZ();
			float dx = (x2 - m_X) * sx;
			float dz = (z2 - m_Z - m_MakeMap.GetBossZ()) * sz;
			Vector2 v = new Vector2(dx, dz);
			float vmag = v.magnitude;
			// Per-frame step = 10 * speed * dt. Example: speed 2 at 60 fps is about 0.333 scaled
			// units.
			float m_MOVE_SPEED = ATK_NB_MOVE_SPEED0 * ATK_NB_MOVE_SPEED * Time.deltaTime;
			if (vmag > ATK_NB_RADIUS)
			{
				// Shortens the last step so the boss stops right on the radius. Example: distance
				// 2.2 with step 0.333 would overshoot, so the step becomes 0.2.
				if (vmag - m_MOVE_SPEED < ATK_NB_RADIUS)
				{
					m_MOVE_SPEED = vmag - ATK_NB_RADIUS;
				}
				// Normalised so the step length is set by the speed alone, not by the distance.
				v = v * (1f / vmag);
				m_X += v.x * m_MOVE_SPEED * rsx;
				m_Z += v.y * m_MOVE_SPEED * rsz;
			}
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		// Cast effect attaches to the control object, then the cast animation and sound start.
		if (m_Aria_Demo_00Org != null)
		{
			GameObject aria = Object.Instantiate(m_Aria_Demo_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			aria.transform.parent = m_ControlObject.transform;
		}
		m_Anim.SetTrigger(STATE_ATTACK004);
		PlayAudio(SE_MAGIC_CAST);
		m_CancelAttack = false;
		// The warning circle sits under the boss and is parented to it. Its first stage takes 30%
		// of the drain time, for example 0.6 s of 2 s.
		cChaseBullet0502 enemy1 = new cChaseBullet0502(m_MakeMap.gameObject);
		if (enemy1 != null)
		{
			enemy1.m_Parent = m_MakeMap.GetBoss();
			enemy1.LIFE_TIME1 = ATK_NB_DRAIN_TIME * 0.3f;
			enemy1.LIFE_TIME2 = ATK_NB_DRAIN_TIME;
			GameObject target = enemy1.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_NB_MARK_POSY, m_Z + m_MakeMap.GetBossZ(), ATK_NB_DRAIN_SCALE);
			if (target == null)
			{	// リソース無し
				enemy1 = null;
			}
			else
			{
				mbChaseLight chaselight = target.GetComponentInChildren<mbChaseLight>();
				if (chaselight != null) chaselight.m_Target = m_MakeMap.ChasePlayer.GetPlayer();
				m_MakeMap.AddBullets(enemy1);
			}
		}
		// Move guide, delayed on its own.
		StartCoroutine(ActionTypeNAtkB1(ATK_NB_TUTORIAL));
		time1 = ATK_NB_DRAIN_TIME;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		m_Anim.SetTrigger(STATE_ATTACK004);
		// 当てた？
		bool isin = false;
		float mag = 0f;
		// The hit test runs only when the player's invincibility count is exactly 0. Otherwise
		// isin stays false and mag stays 0.
		if (m_MakeMap.ChasePlayer.InvincibleCount == 0f)
		{
			Vector3 p1 = m_MakeMap.GetPlayer().transform.position;
			Vector3 p2 = gameObject.transform.InverseTransformPoint(p1);
			Vector2 diff = new Vector2(p2.x, p2.z);
			mag = diff.magnitude;
			// A hit means the player is horizontally inside half the circle size in the boss's
			// local space, for example within 2.5 for size 5.
			isin = mag < ATK_NB_DRAIN_SCALE * 0.5f;
		}
		m_Anim.SetTrigger(STATE_ATTACK004);
		GameObject drainGetObj = null;
		if (isin)
		{
			// Reset before the drain so only the amount gathered for this hit is returned below.
			m_AbsorpVal = 0;
			PlayAudio(SE_MAGIC_CIRCLE);
			cChaseBullet0506 enemy4 = new cChaseBullet0506(m_MakeMap.gameObject);
			if (enemy4 != null)
			{
				// The second bullet is fixed after a 0.43 s wait. Its last three lifetimes (0.1,
				// 1.4, 1.5) are set from the drain fields.
				GameObject target = enemy4.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_NB_DRAIN_Y0, m_Z);
				if (target == null)
				{	// リソース無し
					enemy4 = null;
				}
				else
				{
					m_MakeMap.AddBullets(enemy4);
				}
			}
			time1 = ATK_NB_WAIT1A;
			while (time1 > 0f)
			{
				time1 -= Time.deltaTime;
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD) yield break;
			}
			PlayAudio(SE_DRAIN_LOOP);
			cChaseBullet0504 enemy2 = new cChaseBullet0504(m_MakeMap.gameObject);
			if (enemy2 != null)
			{
				enemy2.m_ParentObj = gameObject;
				enemy2.LIFE_TIME1 = ATK_NB_DRAIN_T1;
				enemy2.LIFE_TIME2 = ATK_NB_DRAIN_T2;
				enemy2.LIFE_TIME3 = ATK_NB_DRAIN_T3;
				enemy2.TARGET_Y = ATK_NB_DRAIN_Y1;
				GameObject target = enemy2.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0f, m_Z);
				if (target == null)
				{	// リソース無し
					enemy2 = null;
				}
				else
				{
					m_MakeMap.AddBullets(enemy2);
				}
			}
			// Waits for the drain bullet's first and third times plus a tail: 0.1 + 1.5 + 0.43 =
			// 2.03 s by default.
			time1 = ATK_NB_DRAIN_T1 + ATK_NB_DRAIN_T3 + ATK_NB_WAIT1B;
			while (time1 > 0f)
			{
				time1 -= Time.deltaTime;
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD) yield break;
			}
			// The recovery effect attaches to the boss emitter and runs only if that prefab
			// loaded.
			Transform emitter = enemy0.GetEmitter().transform;
			if (m_Drain_getOrg != null)
			{
				drainGetObj = Object.Instantiate(m_Drain_getOrg, emitter.position, emitter.rotation) as GameObject;
				if (drainGetObj != null)
				{
					drainGetObj.transform.parent = emitter;
					PlayAudio(SE_RECOVER);
					cChaseEnemy cbc = m_MakeMap.GetBoss();
					cbc.DamageType = cChaseAttackInfo.eEffectType.ABSORB;
					// Negated amount goes through ExecDamage; zero or negative input takes its
					// no-damage branch, where only the HP bar and the base class are updated.
					ExecDamage(-m_AbsorpVal, 0);
				}
			}
			// The drain loop sound stops here whether or not the recovery effect ran.
			StopAudio(SE_DRAIN_LOOP);
	    }
	    else
	    {
		    cChaseNamePanel cmp = new cChaseNamePanel();
			Vector3 missPos = gameObject.transform.position + Vector3.up * ATK_NB_MISS_Y;
			// The miss label's world point is turned into screen coordinates measured from the
			// screen centre.
			Vector3 sp = cChaseCamera.TrueCamera.camera.WorldToScreenPoint(missPos);
			float x = sp.x - cChaseCamera.TrueCamera.camera.pixelWidth * 0.5f;
			float y = sp.y - cChaseCamera.TrueCamera.camera.pixelHeight * 0.5f;
			cmp.generateObj(new Vector3(x, y, -101f), ATK_NB_MISS_NAME);
            PlayAudio(SE_MISS);
			// Margin outside the circle decides the dodge grade. Example: mag 4 with size 5 gives
			// 1.5, not over 3, so nice dodge; mag 6 gives 3.5, so plain dodge. When invincible,
			// mag is 0, so -2.5 also counts as nice.
			float zan = mag - ATK_NB_DRAIN_SCALE * 0.5f;
			if (zan > ATK_NB_COOL)
			{
				m_MakeMap.incNiceDodgeCount(false, false);
			}
			else
			{
				m_MakeMap.incNiceDodgeCount(true, false);
			}
			time1 = ATK_NB_WAIT2;
			while (time1 > 0f)
			{
				time1 -= Time.deltaTime;
				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD) yield break;
			}
	    }
		m_Anim.SetTrigger(STATE_ATTACK004);
		// After a hit the boss recovers for ATK_NB_WAIT3 (0.5 s). After a miss it waits the longer
		// slowdown time, 3 s by default.
		time1 = (isin) ? ATK_NB_WAIT3 : ATK_NB_SLOWDOWN_TIME;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
		// The recovery effect lives until the end of the attack, and only the hit path creates it.
		if (drainGetObj!=null)
		{
			Object.Destroy(drainGetObj);
			drainGetObj = null;
		}
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	//=========================================================================
	// 死亡時
	//=========================================================================
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		// Holds Z at the position saved when death came, one move before and each frame of the
		// fade.
		MoveZ(m_LastZ, 0.5f);
		yield return 0;
		if (cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null)
		{
			GameObject obj1 = Object.Instantiate(cBossBehaviour.m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj1.transform.parent = m_ControlObject.transform;
		}
		// Every fade component under the control object, including the one just added, is set to
		// play in reverse and started.
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 ef in efs)
		{
			ef.reverse = true;
			ef.m_DoStart = true;
		}
		// The death routine lasts a fixed 10 s before giving the action back.
		float time1 = 10f;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}
	//=========================================================================
	// 更新
	//=========================================================================
	public override void Update()
	{
		// Base update runs first, even before the m_MakeMap null check.
		base.Update();
		if (m_MakeMap == null) return;
		// ボディ
		if (m_AimBaseRate == 0f || cBattleParam.instance.enemy.hp == 0)
		{	// 死亡時や照準いらない時
			// With aiming off or HP at 0, the body snaps forward and m_LastYdeg resets, so later
			// tracking starts from 0.
			m_LastYdeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
		}
		else if (m_AimRate > 0f)
		{
			Vector3 p1 = m_MakeMap.GetPlayer().transform.position;
			Vector3 p2 = m_ControlObject.transform.parent.InverseTransformPoint(p1);
			// Same angle rule as the swoop mark, but in unscaled parent space.
			float r1 = Mathf.Atan2(-p2.z, p2.x);
			float ydeg = r1 * Mathf.Rad2Deg - 90f;
			// Picks the turn of 180 degrees or less. Example: last 170, target -170 is below -10,
			// so it becomes 190 and the boss turns 20 degrees instead of 340.
			if (ydeg > m_LastYdeg + 180f)
			{
				ydeg -= 360f;
			}
			else if (ydeg < m_LastYdeg - 180f)
			{
				ydeg += 360f;
			}
			// Moves a share of the way each frame: 15 * dt, capped at 1, times m_AimRate. At 60
			// fps and full rate that is 25%, so 170 to 190 gives 175.
			ydeg = Mathf.Lerp(m_LastYdeg, ydeg, Mathf.Clamp01(15f * Time.deltaTime) * m_AimRate);
			// Wraps the result back into -180..180. Example: 178 easing toward 190 reaches 181,
			// stored as -179.
			if (ydeg > 180f)
			{
				ydeg -= 360f;
			}
			else if (ydeg < -180f)
			{
				ydeg += 360f;
			}
			m_LastYdeg = ydeg;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0f, ydeg, 0f);
		}
	}
}
