using System;
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.GM;

/// <summary>
/// Boss behaviour with four attacks. The two far attacks are ActionTypeAtkA and ActionTypeAtkB, and
/// the two near attacks are ActionTypeNAtkA and ActionTypeNAtkB. Each attack moves the boss along Z
/// relative to the player and then ticks a Check method every frame. That method fires timed events
/// as an elapsed-time counter crosses thresholds. Update separately turns m_ControlObject toward
/// the player, weighted by m_AimRate.
/// </summary>
public class cBoss023Behaviour : cBossBehaviour
{
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type003/";

	public string SE_NAME = "bo_004003";

	public string STATE_ATTACK003 = "Attack003";

	public string STATE_ATTACK004 = "Attack004";

	public string STATE_ATTACK005 = "Attack005";

	/// <summary>
	/// Trigger that ActionTypeAtkA uses instead of STATE_ATTACK003 when its random atkB_side is 1.
	/// </summary>
	public string STATE_ATTACK003M = "Attack006";

	public string STATE_LOOP_OFF = "Loop_Off";

	public string SE_FLY_LOOP = "se_chase_thunderstorm_move_loop";

	public string SE_LASER_LOOP = "se_chase_risky_laser_loop";

	public string SE_PILLAR = "se_chase_thunderstorm_pillar";

	public string SE_PILLAR_LOOP = "se_chase_thunderstorm_stream_loop";

	public string SE_SPARK_CIRCLE = "se_chase_thunderstorm_spark_circle";

	public string SE_SWORD_HIT = "se_sword_hit_02";

	public string SE_MAGIC_CAST = "se_chase_thunderstorm_magic_cast";

	public string STATE_DEATH = "Death";

	public string STATE_RESTART = "Chase_Restart_Enemy";

	public string STATE_DAMAGE = "Damage";

	public float WALL_ATTACK_LIMIT;

	public float ATK_B_Y2;

	public float WALL_ATTACK_RADIUS = 1f;

	public float ACTION_WAIT = 0.5f;

	public float ATK_A_KEY_WAIT = 0.4f;

	/// <summary>
	/// Length in seconds of ActionTypeAtkA's hold loop. CheckAtkA's thresholds are measured against
	/// the same counter, so they only fire if they fall inside this span.
	/// </summary>
	public float ATK_A_WAIT1 = 6f;

	public float ATK_A_FIRE_INTERVAL = 0.7f;

	public float ATK_A_EF_SCALE = 0.1f;

	/// <summary>
	/// Elapsed time at which CheckAtkA spawns the first laser on the emitter. ATK_A_EF_END stops
	/// its particle emission, and the laser is destroyed one second after that.
	/// </summary>
	public float ATK_A_EF_WAIT = 1f;

	public float ATK_A_EF_END = 4.4f;

	/// <summary>
	/// ATK_A_EF2_WAIT starts ActionTypeAtkA1. The span (ATK_A_EF2_END - ATK_A_EF2_WAIT) /
	/// ATK_A_ANIM_SPEED is how long the second laser stays active. With the defaults that is (4.4 -
	/// 2.5) / 1 = 1.9 s, followed by ATK_A_EF2_FADE seconds of fade.
	/// </summary>
	public float ATK_A_EF2_WAIT = 2.5f;

	public float ATK_A_EF2_END = 4.4f;

	public float ATK_A_EF2_FADE = 0.5f;

	public float ATK_A_POS_SPD = 0.5f;

	public float ATK_A_POS_Z = 60f;

	public float ATK_A_POS_SPD2 = 0.5f;

	public float ATK_A_POS_Z2 = 30f;

	/// <summary>
	/// Overwritten by ActionTypeAtkA from stage parameter BOSSVAR_001, and the new value persists
	/// into later attacks.
	/// </summary>
	public float ATK_A_ANIM_SPEED = 1f;

	public float ATK_A_TUTORIAL = 3f;

	/// <summary>
	/// Passed to the player's SetSemiAutoSize when the attack begins. The B, NA and NB pairs below
	/// are used the same way by their attacks.
	/// </summary>
	public Vector3 ATK_A_SEMI_CENTER = new Vector3(-2f, 1.5f, 0f);

	public Vector3 ATK_A_SEMI_SIZE = new Vector3(7f, 3.8f, 5f);

	public float ATK_B_KEY_WAIT = 0.4f;

	public float ATK_B_WAIT1 = 0.77f;

	public float ATK_B_WAIT1W = 0.13f;

	public float ATK_B_CAST = 0.13f;

	public float ATK_B_WAIT2 = 0.53f;

	public float ATK_B_POS_SPD1 = 0.5f;

	public float ATK_B_POS_Z1 = 30f;

	public float ATK_B_POS_Z2 = 60f;

	public float ATK_B_POS_SPD3 = 0.5f;

	public float ATK_B_POS_Z3 = 20f;

	public float ATK_B_EF_POSZ1 = -3f;

	public float ATK_B_EF_POSZ2 = -13f;

	public float ATK_B_EF1_WAIT = 3.3f;

	/// <summary>
	/// Base pillar speed. ATK_B_PILLAR_SPD is recomputed as this value times BOSSVAR_003 whenever
	/// BOSSVAR_002 is at least 1.
	/// </summary>
	public float ATK_B_PILLAR_SPD0 = 6f;

	public float ATK_B_PILLAR_SPD = 6f;

	/// <summary>
	/// Replaced in ActionTypeAtkB1 by 5 - clamp(BOSSVAR_002, 1, 4), so an override always yields 1
	/// to 4 pillars.
	/// </summary>
	public int ATK_B_PILLAR_NUM = 1;

	public float ATK_B_PILLAR_INT = 0.5f;

	/// <summary>
	/// Seconds waited after the last pillar or ring ball passes the player before m_DistanceMin is
	/// scored against ATK_B_COOL.
	/// </summary>
	public float ATK_B_JUDGE_TIME = 2f;

	public float ATK_B_COOL = 3f;

	public float ATK_B_TUTORIAL = 4f;

	public Vector3 ATK_B_SEMI_CENTER = new Vector3(-2f, 1.5f, 0f);

	public Vector3 ATK_B_SEMI_SIZE = new Vector3(7f, 3.8f, 5f);

	public float ATK_NA_KEY_WAIT = 0.4f;

	public float ATK_NA_WAIT1 = 1f;

	public float ATK_NA_WAIT2 = 4f;

	public float ATK_NA_POS_SPD1 = 0.5f;

	public float ATK_NA_POS_Z1 = 30f;

	public float ATK_NA_POS_Z2 = 60f;

	public float ATK_NA_EF_WAIT = 1f;

	public float ATK_NA_TUTORIAL = 0.5f;

	/// <summary>
	/// Servant settings. ActionTypeNAtkA resets them to fixed defaults on every run and then
	/// optionally overrides them from stage parameters. ActionTypeNAtkA1 packs them into an int
	/// table.
	/// </summary>
	public float ATK_NA_SERVANT_INT = 0.5f;

	public int ATK_NA_SERVANT_NUM = 1;

	public float ATK_NA_SERVANT_TIME1 = 1f;

	public float ATK_NA_SERVANT_TIME2 = 0.5f;

	public float ATK_NA_SERVANT_DISCHARGE_SCALE = 1f;

	public float ATK_NA_SERVANT_DISCHARGE_TIME = 1f;

	public float ATK_NA_SERVANT_SPEED = 2f;

	public cChaseItem.eItemKind ATK_NA_SERVANT_KIND = cChaseItem.eItemKind.ENEMY_032_01;

	public Vector3 ATK_NA_SEMI_CENTER = new Vector3(-2f, 1.5f, 0f);

	public Vector3 ATK_NA_SEMI_SIZE = new Vector3(7f, 3.8f, 5f);

	/// <summary>
	/// Set to 1E+07 before each pillar or ring volley and read once after the judge wait. A value
	/// above the cool threshold, including one left at 1E+07, counts as a plain dodge. A value from
	/// just above 0 up to the threshold counts as a cool dodge. Zero or below counts nothing.
	/// </summary>
	public float m_DistanceMin = 1E+07f;

	private const float LARGE_NUM = 1E+07f;

	public float ATK_NB_KEY_WAIT = 0.4f;

	public float ATK_NB_WAIT1 = 3f;

	public float ATK_NB_WAIT2 = 2f;

	public float ATK_NB_EF_SCALE = 0.1f;

	public float ATK_NB_EF_WAIT = 1.55f;

	public float ATK_NB_EF2_WAIT = 1.55f;

	public float ATK_NB_POS_SPD = 0.5f;

	public float ATK_NB_POS_Z = 70f;

	public float ATK_NB_TUTORIAL = 1.8f;

	public float ATK_NB_JUDGE_TIME = 2f;

	public float ATK_NB_RING_SPEED = 1f;

	/// <summary>
	/// Number of balls in the ring. It sizes the arrays, sets the angular spacing, and BACK_BALL is
	/// a quarter of it.
	/// </summary>
	public int ATK_NB_RING_NUM = 8;

	public float ATK_NB_COOL = 3f;

	public Vector3 ATK_NB_SEMI_CENTER = new Vector3(0f, 1.5f, 0f);

	public Vector3 ATK_NB_SEMI_SIZE = new Vector3(3f, 3.8f, 3f);

	/// <summary>
	/// Scales the aim angle in Update, so the boss turns only part of the way toward the player. At
	/// 0.7, a 45 degree bearing becomes 31.5 degrees.
	/// </summary>
	public float AIM_RATE = 0.7f;

	/// <summary>
	/// Prefab originals shared by every instance. They are loaded once in preload under the
	/// m_Loaded guard and cleared by unload.
	/// </summary>
	private static GameObject m_FireLaser_00Org = null;

	private static GameObject m_FireLaser_01Org = null;

	private static GameObject m_FireWall_01Org = null;

	private static GameObject m_WarmingUp_00Org = null;

	private static GameObject m_NearEnemyBall_01Org = null;

	private static GameObject m_Aria_Demo_00Org = null;

	private static bool m_Loaded = false;

	/// <summary>
	/// Control object fetched from the map's boss in Start. Update rotates it around Y, and the
	/// second laser and the fade effect are parented to it so they follow that rotation.
	/// </summary>
	private GameObject m_ControlObject;

	/// <summary>
	/// Z at the moment of death, which ActionTypeDead keeps the boss pinned to.
	/// </summary>
	private float m_LastZ;

	public float START_SE_WAIT = 0.5f;

	/// <summary>
	/// Sound prefab. It is loaded on every preload call with a map, outside the m_Loaded guard.
	/// </summary>
	private static GameObject m_SeObjOrg = null;

	public float AIM_WAIT = 0.5f;

	/// <summary>
	/// Countdown starting at AIM_WAIT. Update does no aiming or resetting until it reaches zero.
	/// </summary>
	private float m_AimWait;

	private int atkB_side;

	private GameObject FireLaser00;

	private GameObject FireLaser01;

	/// <summary>
	/// Last yaw applied to m_ControlObject, in degrees. Update wraps it back into -180..180 after
	/// each step.
	/// </summary>
	private float m_LastYdeg = -180f;

	/// <summary>
	/// Aim blend weight from 0 to 1. At 0, Update leaves the current yaw untouched; the aim
	/// coroutines ramp it back up.
	/// </summary>
	private float m_AimRate = 1f;

	public float ATK_RS_AIMON_TIME = 3f;

	public override void ExecDamage(long damageValue, int flag)
	{
		long damageAmountRest = 0L;
		// A zero result from ExecDamage1st is treated as the kill below. damageAmountRest is what
		// the base class receives at the end.
		long num = ExecDamage1st(damageValue, ref damageAmountRest);
		// The HP bar is refreshed on every call, even when damageValue is zero or negative.
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
		if (damageValue > 0)
		{
			if (num == 0)
			{
				// Only flag 0 plays the sword hit sound; any other flag is silent.
				if (flag == 0)
				{
					PlayAudio(SE_SWORD_HIT, null);
				}
				m_Anim.SetBool(STATE_DEATH, value: true);
				// Every child collision loses its current and next lock-on and has its collider
				// disabled, so the dying boss can no longer be targeted or hit.
				cChaseCollision[] componentsInChildren = GetComponentsInChildren<cChaseCollision>();
				foreach (cChaseCollision cChaseCollision in componentsInChildren)
				{
					cChaseCollision.m_LockOn = false;
					cChaseCollision.m_LockOnNext = false;
					Collider component = cChaseCollision.gameObject.GetComponent<Collider>();
					if ((bool)component)
					{
						component.enabled = false;
					}
				}
				// Recorded before ExecDead so that ActionTypeDead holds the boss at this Z.
				m_LastZ = m_Z;
				ChaseEnemy.Move2D.SetDirection(0f, 0f);
				m_NextAction = eAction.ACTION_DEAD;
				ExecDead();
			}
			else
			{
				if (flag == 0)
				{
					PlayAudio(SE_SWORD_HIT, null);
				}
				// The Damage animation is only requested while IsActionMove is true. Sideways
				// motion is stopped either way.
				if (IsActionMove())
				{
					m_Anim.SetBool(STATE_DAMAGE, value: true);
				}
				ChaseEnemy.Move2D.SetDirection(0f, 0f);
			}
		}
		base.ExecDamage(damageAmountRest, flag);
	}

	public override void preload()
	{
		// Without a map nothing loads. Start still calls this, and Update likewise returns early.
		if (!(m_MakeMap == null))
		{
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			if (!m_Loaded)
			{
				m_FireLaser_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type003/Eff_Boss004_Type003_ThunderLaser_00.prefab", typeof(GameObject)) as GameObject);
				m_FireLaser_01Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type003/Eff_Boss004_Type003_ThunderLaser_01.prefab", typeof(GameObject)) as GameObject);
				// These two stay null after loading, so CheckAtkNB's wall spawn is skipped while
				// they are unset.
				m_FireWall_01Org = null;
				m_WarmingUp_00Org = null;
				m_Aria_Demo_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject);
				// The bullet and servant classes load their own assets in the same guarded block,
				// and unload releases them together.
				cChaseBullet0232.preload();
				cChaseBullet0233.preload();
				cChaseEnemy032.preload();
				m_Loaded = true;
			}
		}
	}

	/// <summary>
	/// Clears all shared prefabs and resets m_Loaded, so the next preload with a map loads
	/// everything again.
	/// </summary>
	public static void unload()
	{
		m_FireLaser_00Org = null;
		m_FireLaser_01Org = null;
		m_FireWall_01Org = null;
		m_WarmingUp_00Org = null;
		m_Aria_Demo_00Org = null;
		m_SeObjOrg = null;
		cChaseBullet0232.unload();
		cChaseBullet0233.unload();
		cChaseEnemy032.unload();
		m_Loaded = false;
	}

	private IEnumerator StartAction()
	{
		// Delays the flying loop sound by START_SE_WAIT seconds after spawn.
		yield return new WaitForSeconds(START_SE_WAIT);
		PlayAudio(SE_FLY_LOOP, null);
	}

	public override void Start()
	{
		// Loads first so that m_SeObjOrg is available for the sound object spawned below.
		preload();
		m_XMax = 2f;
		m_XSpeed = 2f;
		m_ActionRunning = false;
		m_Anim = GetComponentInChildren<Animator>();
		TR_RESTART_ENEMY = STATE_RESTART;
		base.Start();
		// m_ControlObject is only assigned when a map exists. The aim and attack code all
		// dereference it.
		if (m_MakeMap != null)
		{
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		if (m_SeObjOrg != null)
		{
			// The sound object is placed at the boss and parented to the boss's parent, making it
			// a sibling rather than a child. The boss's cChaseAudioClip is pointed at it, and the
			// fly loop is started after the delay.
			GameObject gameObject = UnityEngine.Object.Instantiate(m_SeObjOrg, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
			gameObject.transform.parent = base.gameObject.transform.parent;
			cChaseAudioClip component = m_SeBody.GetComponent<cChaseAudioClip>();
			if (component != null)
			{
				component.m_ReferAudioObj = gameObject;
			}
			StartCoroutine(StartAction());
		}
		// Aim starts at full weight, but Update waits AIM_WAIT seconds before turning.
		m_LastYdeg = -180f;
		m_AimRate = 1f;
		m_AimWait = AIM_WAIT;
		IllSize = 1;
	}

	/// <summary>
	/// Zeroes the aim weight and then eases the yaw from its current value to 0 over time1 seconds.
	/// A time1 of 0 or less snaps it immediately. With time1 = 1, after 0.5 s rate is 0.5 and the
	/// yaw is halfway. An overshoot on the last frame pushes rate past 1, which Mathf.Lerp clamps.
	/// </summary>
	private IEnumerator ActionAimReset(float time1)
	{
		m_AimRate = 0f;
		if (time1 <= 0f)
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
				float rate = (timeMax - time1) / timeMax;
				m_LastYdeg = Mathf.Lerp(ydeg1, 0f, rate);
				m_ControlObject.transform.localRotation = Quaternion.Euler(0f, m_LastYdeg, 0f);
				yield return 0;
			}
		}
		yield return 0;
	}

	private IEnumerator ActionAimRecover(float time1)
	{
		// Ramps m_AimRate from 0 to 1 over time1 seconds. For time1 of 0 or less the loop never
		// runs, so no division by zero occurs and the weight is left as it was.
		float timeMax = time1;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01((timeMax - time1) / timeMax);
			yield return 0;
		}
		yield return 0;
	}

	private IEnumerator ActionTypeAtkA1()
	{
		m_Anim.speed = ATK_A_ANIM_SPEED;
		// Parented to m_ControlObject so the laser turns with the boss's aim.
		FireLaser01 = (UnityEngine.Object.Instantiate(m_FireLaser_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject);
		FireLaser01.transform.parent = m_ControlObject.transform;
		cChaseShadow componentInChildren = FireLaser01.GetComponentInChildren<cChaseShadow>();
		if (componentInChildren != null)
		{
			componentInChildren.m_ReferObject = ChaseEnemy.GetEmitter();
			componentInChildren.m_PosReferObject = ChaseEnemy.GetEmitter();
		}
		// Tags the laser as a BOSS_ATTACK_A hit, with a speed penalty taken from the
		// BOSS_DECELERATION_B stage parameter and truncated to int.
		cChaseAttackInfo cChaseAttackInfo2 = FireLaser01.AddComponent<cChaseAttackInfo>();
		cChaseAttackInfo2.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
		cChaseAttackInfo2.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
		// Active time shrinks with animation speed. At speed 2 it lasts (4.4 - 2.5) / 2 = 0.95 s.
		yield return new WaitForSeconds((ATK_A_EF2_END - ATK_A_EF2_WAIT) / ATK_A_ANIM_SPEED);
		Eff_EnemyEffFade[] componentsInChildren = FireLaser01.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade eff_EnemyEffFade in componentsInChildren)
		{
			eff_EnemyEffFade.m_EffStop = true;
		}
		// The animation speed is restored here, so the faster or slower speed only covers the
		// laser's active window.
		m_Anim.speed = 1f;
		if (componentInChildren != null)
		{
			componentInChildren.enabled = false;
		}
		yield return new WaitForSeconds(ATK_A_EF2_FADE);
		UnityEngine.Object.Destroy(FireLaser01);
		FireLaser01 = null;
	}

	/// <summary>
	/// Each event fires on the single frame where the counter crosses its time, that is when
	/// curTime &lt; T &lt;= curTime + deltaTime. For example, curTime 0.98 with deltaTime 0.03
	/// reaches 1.01 and crosses ATK_A_EF_WAIT = 1. The next frame starts at 1.01 and does not fire
	/// it again. The counter is advanced through the ref at the end.
	/// </summary>
	private void CheckAtkA(ref float curTime, float deltaTime)
	{
		float num = curTime + deltaTime;
		if (curTime < ATK_A_TUTORIAL && num >= ATK_A_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}
		if (curTime < ATK_A_EF_WAIT && num >= ATK_A_EF_WAIT && m_FireLaser_00Org != null)
		{
			FireLaser00 = (UnityEngine.Object.Instantiate(m_FireLaser_00Org, Vector3.zero, Quaternion.identity) as GameObject);
			FireLaser00.transform.parent = ChaseEnemy.GetEmitter().transform;
			FireLaser00.transform.localPosition = Vector3.zero;
			FireLaser00.transform.localRotation = Quaternion.identity;
		}
		if (curTime < ATK_A_EF2_WAIT && num >= ATK_A_EF2_WAIT && m_FireLaser_01Org != null)
		{
			StartCoroutine(ActionTypeAtkA1());
		}
		if (FireLaser00 != null)
		{
			if (curTime < ATK_A_EF_END && num >= ATK_A_EF_END)
			{
				ParticleSystem[] componentsInChildren = FireLaser00.GetComponentsInChildren<ParticleSystem>();
				foreach (ParticleSystem particleSystem in componentsInChildren)
				{
					particleSystem.enableEmission = false;
				}
			}
			// Destroys the first laser one second after its emission was stopped, so emitted
			// particles can play out.
			if (curTime < ATK_A_EF_END + 1f && num >= ATK_A_EF_END + 1f)
			{
				UnityEngine.Object.Destroy(FireLaser00);
				FireLaser00 = null;
			}
		}
		curTime = num;
	}

	private IEnumerator ActionTypeAtkAEnd()
	{
		// Death cleanup. The second laser is removed at once, while the first stops emitting and
		// is destroyed a second later.
		if (FireLaser01 != null)
		{
			UnityEngine.Object.Destroy(FireLaser01);
			FireLaser01 = null;
		}
		if (FireLaser00 != null)
		{
			ParticleSystem[] componentsInChildren = FireLaser00.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem particleSystem in componentsInChildren)
			{
				particleSystem.enableEmission = false;
			}
			yield return new WaitForSeconds(1f);
			UnityEngine.Object.Destroy(FireLaser00);
			FireLaser00 = null;
		}
	}

	protected override IEnumerator ActionTypeAtkA()
	{
		// Maps BOSSVAR_001 to the second laser's duration. A value of 0.95 gives speed 1.9 / 0.95
		// = 2, so the laser lasts 0.95 s. A value of 5 gives 0.38, which is clamped to 0.5, so it
		// lasts 3.8 s. Values below 0.1 keep the previous speed.
		float stageParam = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		if (stageParam >= 0.1f)
		{
			ATK_A_ANIM_SPEED = Mathf.Clamp((ATK_A_EF2_END - ATK_A_EF2_WAIT) / stageParam, 0.5f, 2f);
		}
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		m_MakeMap.GetPlayerBehavior().SetSemiAutoSize(ATK_A_SEMI_CENTER, ATK_A_SEMI_SIZE);
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		// Collision is switched off for the whole attack and switched back on only on the normal
		// exit path.
		SetNotCollision2D(inout_flag: true);
		yield return StartCoroutine(ActionMoveZ0(ATK_A_POS_Z, ATK_A_POS_SPD));
		atkB_side = UnityEngine.Random.Range(0, 2);
		// Randomly picks between the two attack animations.
		m_Anim.SetTrigger((atkB_side != 0) ? STATE_ATTACK003M : STATE_ATTACK003);
		float curTime = 0f;
		float time = ATK_A_WAIT1;
		float oldX = m_X;
		float oldZ = m_Z;
		float z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
		// Each frame pins X and recomputes Z so that the boss stays ATK_A_POS_Z ahead of the
		// player in boss-relative coordinates while the player advances.
		while (time > 0f)
		{
			time -= Time.deltaTime;
			CheckAtkA(ref curTime, Time.deltaTime);
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			// On death, laser cleanup is handed to ActionTypeAtkAEnd and the attack exits at once.
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				StartCoroutine(ActionTypeAtkAEnd());
				yield break;
			}
		}
		yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z2, ATK_A_POS_SPD2));
		// m_NextAction is replaced only if nothing else was queued while the attack ran.
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(inout_flag: false);
		m_ActionRunning = false;
		yield break;
	}

	private IEnumerator ActionTypeAtkB1()
	{
		float stageParam = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		float stageParam2 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		// For example, BOSSVAR_002 = 2 and BOSSVAR_003 = 1.5 give 5 - 2 = 3 pillars at 6 × 1.5 =
		// 9. Values below 1 leave the previous count and speed.
		if (stageParam >= 1f)
		{
			ATK_B_PILLAR_NUM = 5 - (int)Mathf.Clamp(stageParam, 1f, 4f);
			ATK_B_PILLAR_SPD = ATK_B_PILLAR_SPD0 * stageParam2;
		}
		SetRandomIndex(5);
		m_DistanceMin = 1E+07f;
		int lastX = -10;
		cChaseBullet0233 enemyZ = null;
		int count = 0;
		while (count < ATK_B_PILLAR_NUM)
		{
			cChaseBullet0233 cChaseBullet = new cChaseBullet0233(m_MakeMap.gameObject);
			if (cChaseBullet != null)
			{
				enemyZ = cChaseBullet;
				Vector3 vector = m_ControlObject.transform.InverseTransformPoint(ChaseEnemy.GetEmitter().transform.position);
				cChaseBullet.BULLET_SPEED = ATK_B_PILLAR_SPD;
				// posIdx is read after SetRandomIndex(5). The index maps to a lateral offset of (x
				// - 2) × 1.1, so 0 gives -2.2, 2 gives 0 and 4 gives 2.2.
				int x = posIdx[count];
				float x2 = (x - 2) * 1.1f;
				// Each pillar starts at a random depth between 13 and 3 units behind the boss's
				// world Z.
				float z = m_MakeMap.GetBossZ() + m_Z + UnityEngine.Random.Range(ATK_B_EF_POSZ2, ATK_B_EF_POSZ1);
				GameObject gameObject = cChaseBullet.EntryDirect(m_MakeMap.gameObject.transform, x2, 0f, z);
				// If entry fails, the pillar gets no sound and is not registered with the map.
				if (gameObject == null)
				{
					cChaseBullet = null;
				}
				else
				{
					PlayAudio(SE_PILLAR, gameObject);
					PlayAudio(SE_PILLAR_LOOP, gameObject);
					m_MakeMap.AddBullets(cChaseBullet);
				}
			}
			yield return new WaitForSeconds(ATK_B_PILLAR_INT);
			count++;
		}
		// Waits until the last created pillar has reached the player's offset, then waits
		// ATK_B_JUDGE_TIME before scoring the dodge.
		if (enemyZ != null)
		{
			while (enemyZ.m_Z > m_MakeMap.GetPlayerOffset())
			{
				yield return 0;
			}
		}
		yield return new WaitForSeconds(ATK_B_JUDGE_TIME);
		if (m_DistanceMin > ATK_B_COOL)
		{
			m_MakeMap.incNiceDodgeCount(isCool: false, isGimmick: false);
		}
		else if (m_DistanceMin > 0f)
		{
			m_MakeMap.incNiceDodgeCount(isCool: true, isGimmick: false);
		}
	}

	/// <summary>
	/// Uses the same single-crossing rule as CheckAtkA. At ATK_B_CAST it spawns the cast effect as
	/// a child of the boss and plays the cast sound, at ATK_B_TUTORIAL it shows the move guide, and
	/// at ATK_B_EF1_WAIT it starts the pillars.
	/// </summary>
	private void CheckAtkB(ref float curTime, float deltaTime)
	{
		float num = curTime + deltaTime;
		if (curTime < ATK_B_CAST && num >= ATK_B_CAST)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(m_Aria_Demo_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
			gameObject.transform.parent = base.gameObject.transform;
			PlayAudio(SE_MAGIC_CAST, null);
		}
		if (curTime < ATK_B_TUTORIAL && num >= ATK_B_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
		}
		if (curTime < ATK_B_EF1_WAIT && num >= ATK_B_EF1_WAIT)
		{
			StartCoroutine(ActionTypeAtkB1());
		}
		curTime = num;
	}

	protected override IEnumerator ActionTypeAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		m_MakeMap.GetPlayerBehavior().SetSemiAutoSize(ATK_B_SEMI_CENTER, ATK_B_SEMI_SIZE);
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(inout_flag: true);
		yield return StartCoroutine(ActionMoveZ0(ATK_B_POS_Z1, ATK_B_POS_SPD1));
		float curTime = 0f;
		float time = ATK_B_WAIT1;
		float oldX = m_X;
		float oldZ = m_Z;
		float z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
		// Called as (start, change, t, 1). It eases m_Z from oldZ to a target ATK_B_POS_Z2 ahead
		// of the player, and the target is recomputed every frame because the player moves.
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		while (time > 0f)
		{
			time -= Time.deltaTime;
			float num = Mathf.Clamp01((ATK_B_WAIT1 - time) / ATK_B_WAIT1);
			CheckAtkB(ref curTime, Time.deltaTime);
			m_X = oldX;
			z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
			m_Z = ease(oldZ, z - oldZ, num, 1f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// The second phase holds Z directly at the target. curTime continues from the first phase,
		// so thresholds keep their absolute timing.
		time = ATK_B_WAIT2;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			CheckAtkB(ref curTime, Time.deltaTime);
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		yield return StartCoroutine(ActionMoveZ0(ATK_B_POS_Z3, ATK_B_POS_SPD3));
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(inout_flag: false);
		m_ActionRunning = false;
		yield break;
	}

	private IEnumerator ActionTypeNAtkA1()
	{
		// Ten-slot parameter table passed to the servant. Slots 6 to 9 are never written and stay
		// 0.
		int[] tbl = new int[10];
		yield return 0;
		int count = 0;
		while (count < ATK_NA_SERVANT_NUM)
		{
			cChaseEnemy032 cChaseEnemy = new cChaseEnemy032(m_MakeMap.gameObject);
			if (cChaseEnemy != null)
			{
				// Floats are packed as scaled ints and truncated. Speed 2 becomes 20, times of 1 s
				// and 5 s become 100 and 500, and a discharge scale of 1 becomes 10. Slot 0 holds
				// the boss's Z relative to the player.
				tbl[0] = (int)(m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ());
				tbl[1] = (int)(ATK_NA_SERVANT_SPEED * 10f);
				tbl[2] = (int)(ATK_NA_SERVANT_TIME1 * 100f);
				tbl[3] = (int)(ATK_NA_SERVANT_TIME2 * 100f);
				tbl[4] = (int)(ATK_NA_SERVANT_DISCHARGE_SCALE * 10f);
				tbl[5] = (int)(ATK_NA_SERVANT_DISCHARGE_TIME * 100f);
				// The lane is passed as (m_X + 2) × 10, so m_X of -2 gives 0 and 2 gives 40.
				GameObject gameObject = cChaseEnemy.EntryEnemy(m_MakeMap.transform, ATK_NA_SERVANT_KIND, (int)((m_X + 2f) * 10f), group: false, 0, tbl);
				if (gameObject == null)
				{
					cChaseEnemy = null;
				}
				else
				{
					m_MakeMap.AddChaseEnemies(cChaseEnemy);
					cChaseEnemy.SetupAttribute(cChaseItem.eItemKind.NONE, 32);
				}
			}
			yield return new WaitForSeconds(ATK_NA_SERVANT_INT);
			count++;
		}
		yield break;
	}

	private IEnumerator ActionTypeNAtkA2(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
	}

	private void CheckAtkNA(ref float curTime, float deltaTime)
	{
		float num = curTime + deltaTime;
		if (curTime < ATK_NA_EF_WAIT && num >= ATK_NA_EF_WAIT)
		{
			StartCoroutine(ActionTypeNAtkA1());
		}
		curTime = num;
	}

	protected override IEnumerator ActionTypeNAtkA()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		m_MakeMap.GetPlayerBehavior().SetSemiAutoSize(ATK_NA_SEMI_CENTER, ATK_NA_SEMI_SIZE);
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(inout_flag: true);
		// Defaults are restored on every run so that a previous stage's overrides do not carry
		// over.
		ATK_NA_SERVANT_INT = 0.7f;
		ATK_NA_SERVANT_NUM = 1;
		ATK_NA_SERVANT_TIME1 = 1f;
		ATK_NA_SERVANT_TIME2 = 5f;
		ATK_NA_SERVANT_DISCHARGE_SCALE = 1f;
		ATK_NA_SERVANT_DISCHARGE_TIME = 3f;
		ATK_NA_SERVANT_SPEED = 2f;
		int servantNum = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		// Overrides apply only when BOSSVAR_005 is positive, and each is clamped. For example, 15
		// servants becomes 10 and an interval of 0 becomes 0.01 s.
		if (servantNum > 0)
		{
			ATK_NA_SERVANT_NUM = Mathf.Clamp(servantNum, 1, 10);
			ATK_NA_SERVANT_INT = Mathf.Clamp(m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004), 0.01f, 3f);
			ATK_NA_SERVANT_TIME1 = Mathf.Clamp(m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006), 0.01f, 10f);
			ATK_NA_SERVANT_TIME2 = Mathf.Clamp(m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007), 0.01f, 10f);
			ATK_NA_SERVANT_DISCHARGE_SCALE = Mathf.Clamp(m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008), 0.1f, 10f);
			ATK_NA_SERVANT_DISCHARGE_TIME = Mathf.Clamp(m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009), 0.01f, 10f);
			ATK_NA_SERVANT_SPEED = Mathf.Clamp(m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010), 0.1f, 20f);
		}
		float Z = m_Z;
		yield return StartCoroutine(ActionMoveZ0(ATK_NA_POS_Z1, ATK_NA_POS_SPD1));
		float curTime = 0f;
		float time = ATK_NA_WAIT1;
		float oldX = m_X;
		float oldZ = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		m_Anim.SetTrigger(STATE_ATTACK004);
		while (time > 0f)
		{
			time -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NA_WAIT1 - time) / ATK_NA_WAIT1);
			CheckAtkNA(ref curTime, Time.deltaTime);
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() + ease(oldZ, ATK_NA_POS_Z2 - oldZ, rate, 1f) - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// Shows the move guide ATK_NA_TUTORIAL seconds after the approach ends.
		StartCoroutine(ActionTypeNAtkA2(ATK_NA_TUTORIAL));
		// Long enough for the servants' timings to play out. With the defaults this is 4 + 1 + 5 +
		// 3 = 13 s. Unlike the first phase, this loop does not write m_X or m_Z.
		time = ATK_NA_WAIT2 + ATK_NA_SERVANT_TIME1 + ATK_NA_SERVANT_TIME2 + ATK_NA_SERVANT_DISCHARGE_TIME;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			CheckAtkNA(ref curTime, Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(inout_flag: false);
		m_ActionRunning = false;
		yield break;
	}

	private IEnumerator ActionTypeNAtkB2(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
	}

	private IEnumerator ActionTypeNAtkB1()
	{
		// A positive BOSSVAR_011 replaces the ring speed, and the new speed persists into later
		// attacks.
		float stageParam = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		if (stageParam > 0f)
		{
			ATK_NB_RING_SPEED = stageParam;
		}
		m_DistanceMin = 1E+07f;
		int RING_BALL_NUM = ATK_NB_RING_NUM;
		GameObject[] objs = new GameObject[RING_BALL_NUM];
		cChaseBullet0232[] enemies = new cChaseBullet0232[RING_BALL_NUM];
		float sx = m_MakeMap.GetLaneSize();
		float sz = 0.3f;
		// The jump guide is shown either here or in CheckAtkNB, never both. When it is due after
		// the ring starts, the remaining delay is scaled by ring speed: (1.8 - 1.55) / 1 = 0.25 s,
		// or 0.125 s at speed 2.
		if (ATK_NB_TUTORIAL > ATK_NB_EF_WAIT)
		{
			StartCoroutine(ActionTypeNAtkB2((ATK_NB_TUTORIAL - ATK_NB_EF_WAIT) / ATK_NB_RING_SPEED));
		}
		for (int i = 0; i < RING_BALL_NUM; i++)
		{
			enemies[i] = new cChaseBullet0232(m_MakeMap.gameObject);
			if (enemies[i] != null)
			{
				// Spaces the balls evenly, offset by -540/N. With N = 8, ball 0 sits at 292.5,
				// ball 1 at 337.5 and ball 2 at 382.5, which wraps to 22.5. One subtraction is
				// enough because the raw value stays below 720.
				float ang = 360f * (float)i / (float)RING_BALL_NUM + 360f - 540f / (float)RING_BALL_NUM;
				if (ang >= 360f)
				{
					ang -= 360f;
				}
				enemies[i].BULLET_SPEED = ATK_NB_RING_SPEED;
				objs[i] = enemies[i].EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_MakeMap.GetBossZ() + m_Z, ang);
				objs[i].AddComponent<mbChaseRoot>();
				m_MakeMap.AddBullets(enemies[i]);
			}
		}
		// Links each ball to the next one, with the last linking back to ball 0, for both the
		// bullet target and the resize target. Only links 0, 1 and 2 keep a collider resize; for
		// the others, the GameObject carrying it is destroyed.
		for (int j = 0; j < RING_BALL_NUM; j++)
		{
			mbChaseResize componentInChildren = objs[j].GetComponentInChildren<mbChaseResize>();
			if (componentInChildren == null)
			{
				continue;
			}
			mbChaseColliderResize componentInChildren2 = objs[j].GetComponentInChildren<mbChaseColliderResize>();
			int num = (j < RING_BALL_NUM - 1) ? (j + 1) : 0;
			enemies[j].m_Target = enemies[num];
			mbChaseResize componentInChildren3 = objs[num].GetComponentInChildren<mbChaseResize>();
			if (!(componentInChildren3 != null))
			{
				continue;
			}
			componentInChildren.m_Target = componentInChildren3.gameObject;
			if (!(componentInChildren2 != null))
			{
				continue;
			}
			if (j < 3)
			{
				componentInChildren2.m_Target = componentInChildren3.gameObject;
				continue;
			}
			UnityEngine.Object.Destroy(componentInChildren2.gameObject);
		}
		PlayAudio(SE_SPARK_CIRCLE, null);
		// With 8 balls this watches ball 2. The wait ends when that ball passes the player or
		// after 4 s.
		int BACK_BALL = RING_BALL_NUM / 4;
		float time = 4f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			if (enemies[BACK_BALL].m_Z < m_MakeMap.GetPlayerOffset())
			{
				break;
			}
			yield return 0;
		}
		yield return new WaitForSeconds(ATK_NB_JUDGE_TIME);
		if (m_DistanceMin > ATK_NB_COOL)
		{
			m_MakeMap.incNiceDodgeCount(isCool: false, isGimmick: false);
		}
		else if (m_DistanceMin > 0f)
		{
			m_MakeMap.incNiceDodgeCount(isCool: true, isGimmick: false);
		}
	}

	private void CheckAtkNB(ref float curTime, float deltaTime)
	{
		float num = curTime + deltaTime;
		// Shows the guide here only when it falls at or before the ring start; otherwise
		// ActionTypeNAtkB1 schedules it.
		if (curTime < ATK_NB_TUTORIAL && num >= ATK_NB_TUTORIAL && ATK_NB_TUTORIAL <= ATK_NB_EF_WAIT)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}
		if (curTime < ATK_NB_EF_WAIT && num >= ATK_NB_EF_WAIT)
		{
			StartCoroutine(ActionTypeNAtkB1());
		}
		// Skipped while m_FireWall_01Org is null, as preload leaves it.
		if (curTime < ATK_NB_EF2_WAIT && num >= ATK_NB_EF2_WAIT && m_FireWall_01Org != null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(m_FireWall_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			gameObject.transform.parent = m_ControlObject.transform;
		}
		curTime = num;
	}

	protected override IEnumerator ActionTypeNAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		m_MakeMap.GetPlayerBehavior().SetSemiAutoSize(ATK_NB_SEMI_CENTER, ATK_NB_SEMI_SIZE);
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(inout_flag: true);
		// After approaching, the boss holds ATK_NB_POS_Z ahead of the player for ATK_NB_WAIT1 +
		// ATK_NB_WAIT2 seconds, 5 s with the defaults, while CheckAtkNB fires the ring.
		yield return StartCoroutine(ActionMoveZ0(ATK_NB_POS_Z, ATK_NB_POS_SPD));
		m_Anim.SetTrigger(STATE_ATTACK005);
		float oldX = m_X;
		float oldZ = m_Z;
		float curtime = 0f;
		float time = ATK_NB_WAIT1;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			CheckAtkNB(ref curtime, Time.deltaTime);
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		time = ATK_NB_WAIT2;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			CheckAtkNB(ref curtime, Time.deltaTime);
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(inout_flag: false);
		m_ActionRunning = false;
		yield break;
	}

	public override void Update()
	{
		base.Update();
		if (!(m_MakeMap == null))
		{
			if (m_AimWait > 0f)
			{
				m_AimWait -= Time.deltaTime;
			}
			else if (m_AimBaseRate == 0f || cBattleParam.instance.enemy.hp == 0L)
			{
				m_LastYdeg = 0f;
				m_ControlObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			}
			else if (m_AimRate > 0f)
			{
				Vector3 position = m_MakeMap.GetPlayer().transform.position;
				// Bearing of the player in the control object's parent space, in degrees (57.29578
				// converts radians to degrees), scaled by AIM_RATE. A player straight behind at
				// (0, 0, -10) gives 0. One at (10, 0, -10) gives -45 × 0.7 = -31.5.
				Vector3 vector = m_ControlObject.transform.parent.InverseTransformPoint(position);
				float num = (0f - Mathf.Atan2(vector.x, 0f - vector.z)) * 57.29578f * AIM_RATE;
				// Unwraps the target to within 180 degrees of the last yaw, so the lerp turns the
				// short way round.
				if (num > m_LastYdeg + 180f)
				{
					num -= 360f;
				}
				else if (num < m_LastYdeg - 180f)
				{
					num += 360f;
				}
				// Moves a fraction of the gap each frame, namely 15 × deltaTime scaled by
				// m_AimRate. At 60 fps and full weight that is a quarter of the gap.
				num = Mathf.Lerp(m_LastYdeg, num, Mathf.Clamp01(15f * Time.deltaTime) * m_AimRate);
				if (num > 180f)
				{
					num -= 360f;
				}
				else if (num < -180f)
				{
					num += 360f;
				}
				m_LastYdeg = num;
				m_ControlObject.transform.localRotation = Quaternion.Euler(0f, num, 0f);
			}
		}
	}

	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		// Keeps the boss at the Z recorded in ExecDamage, here and every frame of the 10 s loop
		// below.
		MoveZ(m_LastZ, 0.5f);
		yield return 0;
		if (cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null)
		{
			GameObject gameObject = UnityEngine.Object.Instantiate(cBossBehaviour.m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			gameObject.transform.parent = m_ControlObject.transform;
		}
		// Reversed fades on the control object's children play out during the hold.
		Eff_EnemyFade2[] componentsInChildren = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 eff_EnemyFade in componentsInChildren)
		{
			eff_EnemyFade.reverse = true;
			eff_EnemyFade.m_DoStart = true;
		}
		float time = 10f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
		yield break;
	}

	private IEnumerator ActionAimOn(float waitTime)
	{
		// Ramps m_AimRate from 0 to 1 over waitTime. With 3 s it reaches 0.5 after 1.5 s.
		float time = waitTime;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01(1f - time / waitTime);
			yield return 0;
		}
	}

	protected override IEnumerator ActionTypeRestart()
	{
		// Aiming is frozen and the yaw centred before the base restart runs.
		m_AimRate = 0f;
		m_LastYdeg = 0f;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0f, m_LastYdeg, 0f);
		yield return StartCoroutine(base.ActionTypeRestart());
		if (m_Anim != null)
		{
			// Waits until layer 0 reaches Base Layer.Run_Normal. If there is no animator, the aim
			// ramp starts immediately.
			while (!m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run_Normal"))
			{
				yield return 0;
			}
		}
		StartCoroutine(ActionAimOn(ATK_RS_AIMON_TIME));
	}
}
