/*
 * Runs one chase-mode boss: it reacts to damage, loads effect and bullet prefabs shared by all
 * instances, and runs each attack as a coroutine. Each attack pins or lerps the boss's lane
 * position (m_X) and depth (m_Z) relative to the player, spawns bullets through m_MakeMap, and
 * then hands control back by setting m_NextAction to ACTION_RANDOM. Attacks switch off 2D
 * collision and fade out the control object's aiming while they run. Update turns the control
 * object toward the player each frame, scaled by m_AimRate, which ActionAimOff and ActionAimOn
 * fade. Start calls preload so the static prefabs exist before any attack instantiates them.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class cBoss020Behaviour : cBossBehaviour
{
	/// <summary>
	/// Folder prefix that preload joins to each effect prefab file name.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type004/";

	public float	WALL_ATTACK_LIMIT;
	public float	WALL_ATTACK_RADIUS			= 1f;

	/// <summary>
	/// Sentinel meaning no distance has been recorded yet; ActionTypeAtkA2 resets m_DistanceMin to
	/// it before each volley.
	/// </summary>
	private const float	LARGE_NUM = 10000000.0f;

	/// <summary>
	/// Read by ActionTypeAtkA2 after a volley ends to grade the dodge. Nothing in this class lowers
	/// it, so any smaller value must arrive through this public field or the DistanceMin property.
	/// </summary>
	public float m_DistanceMin = LARGE_NUM;

	public float DistanceMin
	{
		get { return m_DistanceMin; }
		set { m_DistanceMin = value; }
	}

	/////////////
	//攻撃用データ
	public	string	STATE_ATTACK001A			= "Attack001_Kamae";
	/// <summary>
	/// Animator parameter names. STATE_ATTACK001A is driven with SetFloat as the lean amount, and
	/// the others with SetBool.
	/// </summary>
	public	string	STATE_ATTACK001B			= "Attack001_Kamae_Loop";
	public	string	STATE_ATTACK001C			= "Attack001_Shot_Loop";
	public	string	STATE_ATTACK002				= "Attack004";
	public	string	STATE_ATTACK005L			= "Attack005_Left";
	public	string	STATE_ATTACK005R			= "Attack005_Right";
	public	string	STATE_ATTACK006				= "Attack006";
	/// <summary>
	/// ダメージトリガー名（左）
	/// </summary>
	public	string	STATE_DAMAGE_L	= "Damage_Left";

	/// <summary>
	/// ダメージトリガー名（右）
	/// </summary>
	public	string	STATE_DAMAGE_R	= "Damage_Right";
	public	string	STATE_DEATH		= "Death";
	public	string	STATE_RESTART	= "Chase_Restart_Enemy";
	
	/// <summary>
	/// Delay passed to ActionWaitZ at the start of every attack.
	/// </summary>
	public	float	ACTION_WAIT					= 0.5f;

	public	float	ATK_A_KEY_WAIT				= 0.4f;
	public	float	ATK_A_WAIT1					= 2.0f;
	public	float	ATK_A_WAIT2					= 0.3f;
	public	float	ATK_A_WAIT3					= 1.5f;
	public	float	ATK_A_WAIT4					= 1.5f;
	public	float	ATK_A_INTERVAL				= 0.1f;
	/// <summary>
	/// Lateral gap between the two bullets of each volley when rate is 1; the bullets sit at plus
	/// and minus half of it.
	/// </summary>
	public	float	ATK_A_LANDING_X				= 2.0f;
	/// <summary>
	/// Starting depth offset of the first volley's landing point. Each later volley moves it by
	/// ATK_A_LANDING_I.
	/// </summary>
	public	float	ATK_A_LANDING_Z				= -2.0f;
	public	float	ATK_A_LANDING_I				= 1.0f;
	/// <summary>
	/// Scales how far the boss's lean (m_Angle1) shifts the landing points sideways; see zrate in
	/// ActionTypeAtkA.
	/// </summary>
	public	float	ATK_A_XSCALE				= 2.0f;
	/// <summary>
	/// Distance ahead of the player offset that attack A keeps the boss at.
	/// </summary>
	public	float	ATK_A_POS_Z					= 55.0f;
	public	float	ATK_A_EF_SCALE				= 1.0f;
	/// <summary>
	/// Delay after the shot animation starts before the MOVE action guide is shown.
	/// </summary>
	public	float	ATK_A_TUTORIAL				= 1.0f;
	public	eActionGuide	ATK_A_TUTORIAL_MARK		= eActionGuide.MOVE;
	/// <summary>
	/// Distance threshold that ActionTypeAtkA2 uses to choose between the two nice-dodge calls.
	/// </summary>
	public	float	ATK_A_COOL					= 2.0f;

	public	float	ATK_B_KEY_WAIT				= 0.4f;
	public	float	ATK_B_WAIT1					= 2.0f;
	public	float	ATK_B_WAIT2					= 2.0f;
	public	float	ATK_B_INTERVAL				= 0.1f;
	public	float	ATK_B_FIRE_Z				= -2.0f;
	public	float	ATK_B_FIRE_RANGE			= 20.0f;
	public	float	ATK_B_POS_Z					= 60.0f;
	public	float	ATK_B_TUTORIAL				= 1.0f;

	public	float	ATK_NA_KEY_WAIT				= 0.4f;
	public	float	ATK_NA_WAIT1				= 1.0f;
	public	float	ATK_NA_WAIT2				= 10.0f;
	public	float	ATK_NA_EF_WAIT				= 1.0f;
	public	float	ATK_NA_SE_WAIT				= 1.0f;
	public	float	ATK_NA_EF_END				= 1.0f;
	public	float	ATK_NA_EF_SCALE				= 1.0f;
	public	float	ATK_NA_POS_Z				= 80.0f;
	public	float	ATK_NA_TUTORIAL				= 1.0f;

	public	float	ATK_NB_KEY_WAIT				= 0.4f;
	public	float	ATK_NB_WAIT1				= 1.0f;
	public	float	ATK_NB_WAIT2				= 10.0f;
	public	float	ATK_NB_WAIT3				= 1.0f;
	public	float	ATK_NB_EF_WAIT				= 1.0f;
	public	float	ATK_NB_SE_WAIT				= 1.0f;
	/// <summary>
	/// Gap in seconds between the four shots fired by FireNAtkB.
	/// </summary>
	public	float	ATK_NB_EF_INTERVAL			= 0.2f;
	public	float	ATK_NB_EF_TOP				= 10.0f;
	public	float	ATK_NB_EF_TIME1				= 1.5f;
	public	float	ATK_NB_EF_TIME2				= 2.0f;
	public	float	ATK_NB_EF_SCALE				= 1.0f;
	public	float	ATK_NB_EF_END				= 1.0f;
	public	float	ATK_NB_POS_Z				= 80.0f;
	public	float	ATK_NB_TUTORIAL				= 1.0f;

	/// <summary>
	/// m_Angle2 is the target lean computed from the player's lateral offset. m_Angle1 is the
	/// smoothed lean that follows it by 10% per frame.
	/// </summary>
	private float m_Angle1;
	private float m_Angle2;

	/// <summary>
	/// Zeroed by ActionTypeAtkA2, which then waits until the count returns to zero before grading
	/// the dodge.
	/// </summary>
	public	int		m_BulletNum;
	private	GameObject	m_ControlObject;

	/// <summary>
	/// Weight of the per-frame aiming in aimForCloudDirection, where 1 means full aiming.
	/// ActionAimOff sets it to -1 so that aiming returns early, and ActionAimOn ramps it back from
	/// 0 to 1.
	/// </summary>
	private	float	m_AimRate = 1.0f;

	private	float	ATK_AIMOFF_TIME	= 1.0f;
	private	float	ATK_AIMON_TIME	= 1.0f;
	public	float	ATK_RS_AIMON_TIME	= 3.0f;

	/// <summary>
	/// Depth recorded at the moment of death; ActionTypeDead keeps moving the boss toward it.
	/// </summary>
	private	float	m_LastZ;

	private	AudioSource	m_LaserAS = null;
	private GameObject	m_LaserGunObj = null;

	/// <summary>
	/// These statics are shared by every instance. m_Loaded stops the effect prefabs and bullet
	/// classes from being loaded again until unload clears it, but the SE prefab is reloaded on
	/// every preload call.
	/// </summary>
	private static	bool                m_Loaded   = false;
	private static	GameObject	m_SeObjOrg = null;
	private static	GameObject	m_LaserGun_98ROrg = null;
	private static	GameObject	m_LaserGun_98LOrg = null;
	private static	GameObject	m_MachineGun_MuzzleFlash_00Org = null;
	private static	GameObject	m_MuzzleSmoke_00Org = null;

	public string SE_MOVE_LOOP				= "se_chase_scorpion_move_loop";
	public string SE_THUNDER_CIRCLE_LOOP	= "se_chase_scorpion_thunder_circle_loop";
	public string SE_NAPALM_HIT				= "se_chase_scorpion_napalm_hit";
	public string SE_FIREWALL_LOOP			= "se_chase_scorpion_firewall_loop";
	public string SE_SWORD_HIT				= "se_sword_hit_02";


	/// <summary>
	/// Last yaw in degrees applied to the control object, wrapped into roughly plus or minus 180.
	/// Used to unwrap the next target angle.
	/// </summary>
	private float	m_LastYDeg;

	/// <summary>
	/// Updates the HP bar before branching. On death it drops all lock-ons and colliders, stops
	/// movement and enters the dead action. Otherwise it may play a side-dependent damage
	/// animation. Either way the base class then receives the value adjusted by ExecDamage1st.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long	param = 0;
		long	s;

		// s is zero when HP has reached zero. param, not the raw damageValue, is what
		// base.ExecDamage receives at the end.
		s = ExecDamage1st(damageValue, ref param);
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);

		// ダメージ量が 0 以下の場合はなにもしない
		if (damageValue <= 0)
		{
		}
		// まず初めに、HP が 0 かどうか調べて大元の処理全体の分岐を行う
		else if (s == 0)
		{
			// HP が 0 になった場合

			// SE を鳴らす
			if (flag == 0)
			{
				// flag 0 is the only case that plays the hit sound, in both branches.
				PlayAudio(SE_SWORD_HIT, null);
			}

			// 死亡ステートにする
			m_Anim.SetBool(STATE_DEATH, true);

			// 当たり判定を全て無効にする
			cChaseCollision[] cols = GetComponentsInChildren<cChaseCollision>();
			// Clearing both lock-on flags and disabling every child collider keeps a dying boss
			// from being targeted or hit again.
			foreach (cChaseCollision col in cols)
			{
				col.m_LockOn = false;
				col.m_LockOnNext = false;
				Collider	cl = col.gameObject.GetComponent<Collider>();
				if (cl)
				{
					cl.enabled = false;
				}
			}

			// Stored before movement stops so that ActionTypeDead holds the boss at this depth.
			m_LastZ	= m_Z;
			// 移動処理を停止する
			ChaseEnemy.Move2D.SetDirection(0, 0);

			// 次のアクションを死亡にする
			m_NextAction = eAction.ACTION_DEAD;
			// m_NextAction is set first, so attack coroutines see ACTION_DEAD at their next
			// ActionDeadCheck and stop.
			ExecDead();
		}
		else
		{
			// ここから HP 1 以上における攻撃を受けた時の処理

			// SE を鳴らす
			if (flag == 0)
			{
				PlayAudio(SE_SWORD_HIT, null);
			}

			// 行動状態によって処理を振り分けする
			if (IsActionMove())
			{
				// The damage animation plays only while the boss is moving. A player with smaller
				// X than the boss triggers Damage_Right; otherwise Damage_Left plays.
				if (m_MakeMap.GetPlayerX() < m_X)
				{
					m_Anim.SetBool(STATE_DAMAGE_R, true);
				}
				else
				{
					m_Anim.SetBool(STATE_DAMAGE_L, true);
				}
			}

			// 移動処理を停止する
			ChaseEnemy.Move2D.SetDirection(0, 0);
		}

		// Reached in all three branches, including when damageValue is zero or negative.
		base.ExecDamage(param, flag);
	}

	/// <summary>
	/// Returns without loading anything while m_MakeMap is unset. The boss SE prefab is loaded on
	/// every call, while the effect prefabs and the four bullet classes load once until unload
	/// runs.
	/// </summary>
	public	override	void	preload()
	{
		if (m_MakeMap == null)
		{
			return;
		}

		m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/bo_005001.prefab", typeof(GameObject)) as GameObject;

		if (m_Loaded == false)
		{
			m_LaserGun_98ROrg = cResources.Load(EFFPATH + "Eff_Boss005_Type004_98LaserGun_R_00.prefab", typeof(GameObject)) as GameObject;
			m_LaserGun_98LOrg = cResources.Load(EFFPATH + "Eff_Boss005_Type004_98LaserGun_L_00.prefab", typeof(GameObject)) as GameObject;
			m_MachineGun_MuzzleFlash_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type004_MachineGun_MuzzleFlash_00.prefab", typeof(GameObject)) as GameObject;
			m_MuzzleSmoke_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type004_MuzzleSmoke_00.prefab", typeof(GameObject)) as GameObject;

			cChaseBullet0201.preload();
			cChaseBullet0202.preload();
			cChaseBullet0203.preload();
			cChaseBullet0204.preload();

			m_Loaded  = true;
		}

	}
	/// <summary>
	/// Drops every shared prefab reference, unloads the four bullet classes and clears m_Loaded, so
	/// the next preload loads everything again.
	/// </summary>
	public	static	void	unload()
	{
		m_LaserGun_98ROrg = null;
		m_LaserGun_98LOrg = null;
		m_MachineGun_MuzzleFlash_00Org = null;
		m_MuzzleSmoke_00Org = null;
		m_SeObjOrg = null;

		cChaseBullet0201.unload();
		cChaseBullet0202.unload();
		cChaseBullet0203.unload();
		cChaseBullet0204.unload();
		m_Loaded = false;
	}

	// Use this for initialization
	public override void Start ()
	{
		// Must come first so the static prefabs are in place before the SE object below and any
		// attack use them.
		preload();

		m_XMax			= 2.0f;
		m_XSpeed		= 2.0f;
		m_ActionRunning = false;

		m_Anim = GetComponentInChildren<Animator>();

		// Assigned before base.Start so the restart trigger name is in place when the base class
		// starts.
		TR_RESTART_ENEMY		= STATE_RESTART;
		base.Start();
		
		if (m_MakeMap != null)
		{
			// The control object is the transform that aiming rotates and that effects are
			// parented under. Every attack and aim routine depends on it.
			m_ControlObject	= m_MakeMap.GetBoss().GetControlObject();
		}
		
		if (m_SeObjOrg != null)
		{
			// The SE instance is parented beside the boss and linked to m_SeBody's
			// cChaseAudioClip, adding that component if it is missing. The movement loop sound
			// starts only on this path.
			GameObject	obj	= Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent	= gameObject.transform.parent;

			cChaseAudioClip	bcac	= m_SeBody.GetComponent<cChaseAudioClip>();
			if (bcac == null)
			{
				bcac = m_SeBody.AddComponent<cChaseAudioClip>();
			}
			if (bcac != null)
			{
				bcac.m_ReferAudioObj	= obj;
			}
			PlayAudio(SE_MOVE_LOOP, null);
		}
		else
		{
			Logger.info("SE OBJ ORG null");
		}

		IllSize		= 2;
	}

	/// <summary>
	/// Shows the move guide after the given delay, in parallel with the attack.
	/// </summary>
	IEnumerator ActionTypeAtkA1(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}

	/// <summary>
	/// Waits out the bullet phase (ATK_A_WAIT4), then for m_BulletNum to reach zero, then grades
	/// the dodge. For example, with ATK_A_COOL 2, a distance of 1.5 calls incNiceDodgeCount(true,
	/// false) and 3 calls incNiceDodgeCount(false, false). A value of 0 or less calls neither.
	/// </summary>
	IEnumerator ActionTypeAtkA2()
	{
		m_BulletNum = 0;
		m_DistanceMin = LARGE_NUM;
		yield return new WaitForSeconds(ATK_A_WAIT4);
		while (m_BulletNum > 0)
		{
			yield return 0;
		}
		if (m_DistanceMin > ATK_A_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0f)
		{
			m_MakeMap.incNiceDodgeCount(true, false);
		}
	}

	// 範囲攻撃その1（難易度Normal)
	protected override IEnumerator ActionTypeAtkA()
	{
		// Aim fades out in parallel. The attack then moves into position, lerps to a depth tracked
		// from the player while leaning, holds, starts shooting, and fires paired bullets whose
		// landing point steps toward the player each volley.
		StartCoroutine(ActionAimOff(ATK_AIMOFF_TIME));

		m_ActionRunning	= true;
		m_Action		= eAction.ACTION_ATTACK_A;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z, 1.0f));

		m_Anim.SetBool(STATE_ATTACK001B, true);
		
		float	time1		= ATK_A_WAIT1;
		float	oldX0		= m_X;
		float	oldZ		= m_Z;
		// Local depth that keeps the boss ATK_A_POS_Z ahead of the player. It is recomputed every
		// frame because the player offset and boss Z change.
		float	tgtZ		= m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;
			// Progress from 0 to 1 over the wait. With ATK_A_WAIT1 at 2, after 0.5 s time1 is 1.5
			// and rate is 0.25.
			float	rate	 = Mathf.Clamp01(1.0f - time1 / ATK_A_WAIT1);

			m_X					= oldX0;
			tgtZ				= m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			m_Z					= Mathf.Lerp(oldZ, tgtZ, rate);

			// The lean target is proportional to the lateral gap and clamped. A gap of 5 gives
			// 0.3, and a gap of 10 clamps to 0.5.
			m_Angle2 = Mathf.Clamp((m_X - m_MakeMap.GetPlayerX()) * 0.06f, -0.5f, 0.5f);
			m_Angle1 = m_Angle1 * 0.9f + m_Angle2 * 0.1f;
			float ang = m_Angle1;
			// Any lean smaller than 0.02 in magnitude, including small negative values, is sent to
			// the animator as +0.02.
			if (Mathf.Abs(ang) < 0.02f)
			{
				ang = 0.02f;
			}
			m_Anim.SetFloat(STATE_ATTACK001A, ang);


			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// Hold phase: the position stays pinned at oldX0 and tgtZ.
		time1		= ATK_A_WAIT2;
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;

			m_X				= oldX0;
			m_Z				= tgtZ;

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// Runs in parallel, so the guide appears ATK_A_TUTORIAL seconds after the shot animation
		// starts.
		StartCoroutine(ActionTypeAtkA1(ATK_A_TUTORIAL));

		m_Anim.SetBool(STATE_ATTACK001C, true);
		
		time1		= ATK_A_WAIT3;
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;

			m_X				= oldX0;
			m_Z				= tgtZ;

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		
		// ビームを引いたり戻したりしながら弾を撃つ
		float	zofs	= ATK_A_LANDING_Z;
		// Distance from the player offset to the first landing point. Dividing later distances by
		// it makes rate start at 1 and shrink as the landing point approaches.
		float	zmax	= m_MakeMap.GetBossZ() + m_Z + zofs - m_MakeMap.GetPlayerOffset();

		time1		= ATK_A_WAIT4;

		// The muzzle flash sits at the control object's origin, so it turns with the aim, and it
		// is destroyed once the volleys end.
		GameObject	MuzzleFlashObj	= Instantiate(m_MachineGun_MuzzleFlash_00Org, m_MachineGun_MuzzleFlash_00Org.transform.position, m_MachineGun_MuzzleFlash_00Org.transform.rotation) as GameObject;
		MuzzleFlashObj.transform.parent			= m_ControlObject.transform;
		MuzzleFlashObj.transform.localPosition	= Vector3.zero;
		MuzzleFlashObj.transform.localRotation	= Quaternion.identity;
		MuzzleFlashObj.transform.localScale		= Vector3.one * ATK_A_EF_SCALE;

		// Started together with the volleys so its ATK_A_WAIT4 wait matches their duration.
		StartCoroutine(ActionTypeAtkA2());

		// With the defaults this is 2 × 0.1 / (1 × 1.5), about 0.133. It converts the lean into a
		// sideways landing shift.
		float	zrate	= ATK_A_XSCALE * ATK_A_INTERVAL / (ATK_A_LANDING_I * ATK_A_WAIT4);

		// time1 drops by ATK_A_INTERVAL per volley rather than by frame time, so the defaults give
		// about 15 volleys, each followed by an ATK_A_INTERVAL wait.
		while (time1 > 0)
		{
			time1		-= ATK_A_INTERVAL;
			// Absolute landing depth. Because zofs goes -2, -3, -4 and so on, each volley lands
			// one unit closer.
			float	z	= m_MakeMap.GetBossZ() + m_Z + zofs;
			float	rate	= (z - m_MakeMap.GetPlayerOffset()) / zmax;

			for (int i = 0; i < 2; i++)
			{
				cChaseBullet0201	enemy	= new cChaseBullet0201(m_MakeMap.gameObject);
				if (enemy != null)
				{
					// With rate 1 and ATK_A_LANDING_X 2, the bullets land at m_X minus 1 and m_X
					// plus 1. The lean term shifts both bullets together.
					float	x = m_X + (i - 0.5f) * ATK_A_LANDING_X * rate + m_Angle1 * zofs * zrate;
					enemy.EntryDirect(m_MakeMap.gameObject.transform, x, m_Y, z);
					m_MakeMap.AddBullets(enemy);
				}
			}

			float	time2	= ATK_A_INTERVAL;
			while (time2 > 0)
			{
				time2		-= Time.deltaTime;

				m_X				= oldX0;
				m_Z				= tgtZ;

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
			zofs		-= ATK_A_LANDING_I;
		}

		m_Anim.SetFloat(STATE_ATTACK001A, 0);
		m_Anim.SetBool(STATE_ATTACK001C, false);

		Destroy(MuzzleFlashObj);

		// Only replaced when no other action, such as ACTION_DEAD, was queued meanwhile.
		if (m_NextAction == m_Action)
		{
			m_NextAction	= eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);

		m_ActionRunning	= false;

		StartCoroutine(ActionAimOn(ATK_AIMON_TIME));
	}

	// 範囲攻撃その2（難易度Hard)
	protected override IEnumerator ActionTypeAtkB()
	{
		// Aim fades out in parallel. The boss moves into place, lerps to its tracked depth, shows
		// the jump guide, spawns a ring of eight bullets from the tail tip, and holds.
		StartCoroutine(ActionAimOff(ATK_AIMOFF_TIME));

		m_ActionRunning	= true;
		m_Action		= eAction.ACTION_ATTACK_B;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ0(ATK_B_POS_Z, 1.0f));

		// モーション設定
		m_Anim.SetBool(STATE_ATTACK002, true);
		
		float	oldX0		= m_X;
		float	oldZ0		= m_Z;
		float	tgtZ		= m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
		float	time1		= ATK_B_WAIT1;
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;
			float	rate	 = Mathf.Clamp01(1.0f - time1 / ATK_B_WAIT1);

			m_X					= oldX0;
			tgtZ				= m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			m_Z					= Mathf.Lerp(oldZ0, tgtZ, rate);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);

		// Eight bullets spawn at the tail tip with headings of 45 × i + 292.5, wrapped below 360.
		// For example, i=0 gives 292.5, i=1 gives 337.5 and i=2 gives 22.5.
		GameObject[]	objs	= new GameObject[8];

		float	sx	= m_MakeMap.GetLaneSize();
		float	sz	= 0.3f;

		for (int i = 0; i < 8; i++)
		{
			cChaseBullet0202	enemy	= new cChaseBullet0202(m_MakeMap.gameObject);
			if (enemy != null)
			{
				// 尾のワールド位置を、CONTROL OBJECTから見て位置で求める
				cChaseBoss020	boss	= m_MakeMap.GetBoss() as cChaseBoss020;
				// The tail tip is taken in control-object space, then converted to chase
				// coordinates: x is divided by lane size and z by 0.3.
				Vector3	pos		= m_ControlObject.transform.InverseTransformPoint(boss.m_tail_End.transform.position);
				float	angofs	= (360.0f * i / 8.0f) + 360.0f - 67.5f;
				if (angofs >= 360.0f)
				{
					angofs -= 360.0f;
				}
				objs[i]			= enemy.EntryDirect(m_MakeMap.gameObject.transform,
								                    m_X + pos.x / sx,
								                    m_Y + pos.y,
								                    m_MakeMap.GetBossZ() + m_Z + pos.z / sz,
								                    angofs);

				objs[i].AddComponent<mbChaseRoot>();
				m_MakeMap.AddBullets(enemy);
				PlayAudio(SE_THUNDER_CIRCLE_LOOP, objs[i]);
			}
		}
		// Each bullet's resize target is the next bullet, with 7 wrapping to 0, which closes a
		// ring. Only bullets 0 to 2 keep a collider resizer aimed at the next one; the rest are
		// destroyed.
		for (int i = 0; i < 8; i++)
		{
			mbChaseResize	bcr		= objs[i].GetComponentInChildren<mbChaseResize>();
			if (bcr == null) continue;
			mbChaseColliderResize	bccr	= objs[i].GetComponentInChildren<mbChaseColliderResize>();
			int		j		= (i < 7) ? i + 1 : 0;
			mbChaseResize	bcr2	= objs[j].GetComponentInChildren<mbChaseResize>();
			if (bcr2 != null)
			{
				bcr.m_Target		= bcr2.gameObject;
				if (bccr != null)
				{
					if (i < 3)
					{
						bccr.m_Target		= bcr2.gameObject;
					}
					else
					{
						Destroy(bccr.gameObject);
					}
				}
			}
		}

		time1		= ATK_B_WAIT2;
		while (time1 > 0)
		{
			// time1 drops by ATK_B_INTERVAL per frame, not by elapsed time, so the defaults (2.0 /
			// 0.1) hold for about 20 frames.
			time1		-= ATK_B_INTERVAL;

			m_X				= oldX0;
			m_Z				= m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// モーション設定
		m_Anim.SetBool(STATE_ATTACK002, false);

		if (m_NextAction == m_Action)
		{
			m_NextAction	= eAction.ACTION_RANDOM;
		}

		SetNotCollision2D(false);

		m_ActionRunning	= false;

		StartCoroutine(ActionAimOn(ATK_AIMON_TIME));
	}

	/// <summary>
	/// Each event fires on the frame when the elapsed time crosses its threshold, so it fires once
	/// per attack at any frame rate. sideR picks the L laser prefab and otherwise the R one. The
	/// laser carries attack info with the stage's deceleration value.
	/// </summary>
	void CheckAtkNA(ref float curTime, float deltaTime, bool sideR)
	{
		float		newTime = curTime + deltaTime;

		if (curTime < ATK_NA_TUTORIAL && newTime >= ATK_NA_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}
		// エフェクトOBJを作る
		if (curTime < ATK_NA_EF_WAIT && newTime >= ATK_NA_EF_WAIT)
		{
			GameObject		laserOrg	= sideR ? m_LaserGun_98LOrg : m_LaserGun_98ROrg;
			m_LaserGunObj	= Instantiate(laserOrg, laserOrg.transform.position, laserOrg.transform.rotation) as GameObject;
			m_LaserGunObj.transform.parent			= m_ControlObject.transform;
			m_LaserGunObj.transform.localPosition	= Vector3.zero;
			m_LaserGunObj.transform.localRotation	= Quaternion.identity;
			m_LaserGunObj.transform.localScale		= Vector3.one * ATK_NA_EF_SCALE;

			cChaseAttackInfo	att	= m_LaserGunObj.AddComponent<cChaseAttackInfo>();
			att.m_Kind					= cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			att.m_SpeedDeceleration	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
		}
		// エフェクトOBJを消す
		else if (curTime < ATK_NA_EF_END && newTime >= ATK_NA_EF_END)
		{
			Destroy(m_LaserGunObj);
			m_LaserGunObj	= null;
		}
		curTime	= newTime;
	}

	/// <summary>
	/// Lets at least one frame pass before removing any laser still present. It is used at normal
	/// end and on death.
	/// </summary>
	IEnumerator ActionTypeNAtkAEnd()
	{
		// １フレームは必ず動作させる
		yield return 0;
		if (m_LaserGunObj != null)
		{
			Destroy(m_LaserGunObj);
			m_LaserGunObj	= null;
		}
	}

	// 至近距離攻撃（瞬殺モード）
	protected override IEnumerator ActionTypeNAtkA()
	{
		m_ActionRunning	= true;
		m_Action		= eAction.ACTION_NEAR_ATTACK_A;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		SetNotCollision2D(true);

		// ここにプレイヤー近傍への移動処理が入る
		yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z, 1.0f));

		float	time1		= ATK_NA_WAIT1;
		float	oldX		= m_X;
		float	oldZ		= m_Z;
		float	tgtZ		= m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
		// The boss slides to the lane on the far side: a player with smaller X than the boss sends
		// it to +2, otherwise to -2. That side also chooses the left or right attack animation.
		float	targetX		= (m_MakeMap.GetPlayerX() < m_X) ? 2f : -2f;
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NA_WAIT1 - time1) / ATK_NA_WAIT1);
			m_X = Mathf.Lerp(oldX, targetX, rate);
			tgtZ		= m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
			m_Z			= Mathf.Lerp(oldZ, tgtZ, rate);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				StartCoroutine(ActionTypeNAtkAEnd());
				yield break;
			}
		}

		bool	sideR = (targetX > 0f);
		// ここからモーションと攻撃の開始
		m_Anim.SetBool(sideR ? STATE_ATTACK005R : STATE_ATTACK005L, true);

		// Aim fades out only after the side move, so the boss keeps facing the player while it
		// slides.
		StartCoroutine(ActionAimOff(ATK_AIMOFF_TIME));

		float	curTime	= 0.0f;

		time1		= ATK_NA_WAIT2;
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;
			if (time1 < 0f)
			{
				time1 = 0f;
			}

			// curTime counts seconds since the attack animation began, which drives CheckAtkNA's
			// thresholds.
			CheckAtkNA(ref curTime, Time.deltaTime, sideR);

			// 位置固定
			m_X			= targetX;
			m_Z			= tgtZ;

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				StartCoroutine(ActionTypeNAtkAEnd());
				yield break;
			}
		}

		StartCoroutine(ActionTypeNAtkAEnd());

		if (m_NextAction == m_Action)
		{
			m_NextAction	= eAction.ACTION_RANDOM;
		}

		SetNotCollision2D(false);

		m_ActionRunning	= false;

		StartCoroutine(ActionAimOn(ATK_AIMON_TIME));
	}

	/// <summary>
	/// Fires four shots ATK_NB_EF_INTERVAL apart. Even shots come from the left muzzle and odd
	/// shots from the right. Their headings are 180 plus the table entries: 178.8, 181.2, 179.8 and
	/// 180.2.
	/// </summary>
	IEnumerator FireNAtkB()
	{
		float[]	tbl	= { -1.2f, +1.2f, -0.2f, +0.2f };
		GameObject	smoke	= Instantiate(m_MuzzleSmoke_00Org, Vector3.zero, Quaternion.identity) as GameObject;
		smoke.transform.parent				= m_ControlObject.transform;
		smoke.transform.localPosition	= Vector3.zero;
		smoke.transform.localRotation	= Quaternion.identity;
		smoke.transform.localScale		= Vector3.one;
		float	rsx					= 1.0f / m_MakeMap.GetLaneSize();
		// 1 / 0.3, about 3.33, matches the division by 0.3 used for tail positions in attack B.
		float	rsz					= 1.0f / (3.0f / 10.0f);
		float	time0				= 0f;

		for (int i = 0; i < 4; i++)
		{
			// 範囲攻撃する弾を生成する
			cChaseBullet0203	enemy	= new cChaseBullet0203(m_MakeMap.gameObject);
			if (enemy != null)
			{
				enemy.TOP_Y				= ATK_NB_EF_TOP;
				enemy.LIFE_SPAN1		= ATK_NB_EF_TIME1;
				enemy.LIFE_SPAN2		= ATK_NB_EF_TIME2;

				cChaseBoss020	boss	= m_MakeMap.GetBoss() as cChaseBoss020;
				Vector3	muzzlePos	= ((i & 1) == 0) ?  boss.m_MuzzleL.transform.position : boss.m_MuzzleR.transform.position;
				Vector3	pos		= m_ControlObject.transform.InverseTransformPoint(muzzlePos); 
				GameObject	obj	= enemy.EntryDirect(m_MakeMap.gameObject.transform,
								                        m_X + pos.x * rsx,
								                        m_Y + pos.y,
								                        m_MakeMap.GetBossZ() + m_Z + pos.z * rsz,
								180f + tbl[i], time0);
				m_MakeMap.AddBullets(enemy);
			}

			float	time1	= ATK_NB_EF_INTERVAL;
			while (time1 > 0)
			{
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}

				time1	-= Time.deltaTime;
				time0	+= Time.deltaTime;
			}
		}
	}

	/// <summary>
	/// Uses the same threshold-crossing rule as CheckAtkNA. FireNAtkB is started once and then runs
	/// on its own.
	/// </summary>
	void CheckAtkNB(ref float curTime, float deltaTime)
	{
		float		newTime = curTime + deltaTime;

		if (curTime < ATK_NB_TUTORIAL && newTime >= ATK_NB_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}

		if (curTime < ATK_NB_EF_WAIT && newTime >= ATK_NB_EF_WAIT)
		{
			StartCoroutine(FireNAtkB());
		}
		curTime	= newTime;
	}

	// 至近距離攻撃（ライフゲージを減らすモード）
	protected override IEnumerator ActionTypeNAtkB()
	{
		m_ActionRunning	= true;
		m_Action		= eAction.ACTION_NEAR_ATTACK_B;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		SetNotCollision2D(true);

		StartCoroutine(ActionAimOff(ATK_AIMON_TIME));

		// ここにプレイヤー近傍への移動処理が入る
		yield return StartCoroutine(ActionMoveZ0(ATK_NB_POS_Z, 1.0f));

		float	time1	= ATK_NB_WAIT1;
		float	oldX	= m_X;
		float	oldZ	= m_Z;
		float	tgtZ	= m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
		// Attack NB centres the boss on lane 0 before firing.
		float	targetX	= 0.0f;
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1);
			m_X = Mathf.Lerp(oldX, targetX, rate);
			tgtZ		= m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			m_Z			= Mathf.Lerp(oldZ, tgtZ, rate);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// ここからモーションと攻撃の開始
		m_Anim.SetBool(STATE_ATTACK006, true);

		float	curTime	= 0.0f;

		time1		= ATK_NB_WAIT2;
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;
			if (time1 < 0f)
			{
				time1 = 0f;
			}

			CheckAtkNB(ref curTime, Time.deltaTime);

			m_X			= targetX;
			m_Z			= m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		m_Anim.SetBool(STATE_ATTACK006, false);

		// CheckAtkNB keeps counting through this phase, so thresholds later than ATK_NB_WAIT2 can
		// still fire after the animation flag is cleared.
		time1		= ATK_NB_WAIT3;
		while (time1 > 0)
		{
			time1		-= Time.deltaTime;
			if (time1 < 0f)
			{
				time1 = 0f;
			}

			CheckAtkNB(ref curTime, Time.deltaTime);

			m_X			= targetX;
			m_Z			= m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		StartCoroutine(ActionAimOn(ATK_AIMON_TIME));

		if (m_NextAction == m_Action)
		{
			m_NextAction	= eAction.ACTION_RANDOM;
		}

		SetNotCollision2D(false);

		m_ActionRunning	= false;
	}

	/// <summary>
	/// Holds the boss at the recorded death depth for 10 seconds. It spawns the shared fade-in
	/// effect under the control object and starts every Eff_EnemyFade2 below it in reverse.
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning	= true;
		m_Action		= eAction.ACTION_DEAD;

		// 定位置まで移動する
		MoveZ(m_LastZ, 0.5f);

		yield return 0;

		if (cBossBehaviour.m_FadeInL_01Org != null && m_ControlObject != null)
		{
			GameObject	obj1	= Instantiate(cBossBehaviour.m_FadeInL_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj1.transform.parent	= m_ControlObject.transform;
		}

		Eff_EnemyFade2[] efs	= m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 ef in efs)
		{
			ef.reverse		= true;
			ef.m_DoStart	= true;
		}

		float	time1	= 10;
		while (time1 > 0)
		{
			time1	-= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}

		if (m_NextAction == m_Action)
		{
			m_NextAction	= eAction.ACTION_RANDOM;
		}
		m_ActionRunning	= false;
	}

	public override void Update()
	{
		base.Update();
		// Runs after the base update so its rotation is applied after that frame's base logic.
		aimForCloudDirection();
	}

	/// <summary>
	/// Turns the control object toward the player. When aim base or HP is zero it resets yaw and
	/// rotation and then still falls through to the aiming below. When m_AimRate is 0 or less it
	/// returns, which leaves ActionAimOff in charge.
	/// </summary>
	void	aimForCloudDirection()
	{
		float	speed	= 15.0f;
		if (m_AimBaseRate == 0.0f || cBattleParam.instance.enemy.hp == 0)
		{
			m_LastYDeg	= 0.0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		}
		else if (m_AimRate <= 0.0f)
		{
			return;
		}

		Vector3 Gpl = m_MakeMap.GetPlayer().transform.position;
		Vector3 Lpl = m_ControlObject.transform.parent.InverseTransformPoint(Gpl);

		// A player straight down local -z gives 0. A player at local (1, 0, -1) gives atan2(1, 1)
		// = 45°, so the yaw is -45.
		float yDeg = -Mathf.Atan2(Lpl.x, -Lpl.z) * Mathf.Rad2Deg;
		// Picks the equivalent angle within 180 of the last one so the lerp turns the short way.
		// For example, last 170 and raw -170 become 190.
		if (yDeg > m_LastYDeg + 180.0f)
		{
			yDeg	-= 360.0f;
		}
		else if (yDeg < m_LastYDeg - 180.0f)
		{
			yDeg	+= 360.0f;
		}
		// With full aim at 60 fps the step is 15 × 1/60 = 0.25 of the remaining angle per frame.
		yDeg = Mathf.Lerp(m_LastYDeg, yDeg, Mathf.Clamp01(speed * Time.deltaTime) * m_AimRate);
		if (yDeg > 180.0f)
		{
			yDeg	-= 360.0f;
		}
		else if (yDeg < -180.0f)
		{
			yDeg	+= 360.0f;
		}

		m_LastYDeg = yDeg;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, yDeg, 0.0f);
	}

	/// <summary>
	/// Records which fade coroutine currently owns the aim. Starting one changes the mode, so the
	/// other exits on its next frame.
	/// </summary>
	private enum eBossAimFadeMode
	{
		NO = 0,
		AIM_ON = 1,
		AIM_OFF = 2,
	}
	private eBossAimFadeMode m_aimFadeMode = eBossAimFadeMode.NO;

	/// <summary>
	/// Turns aiming off at once with m_AimRate -1, then rotates the yaw linearly to zero. For
	/// example, 30° over 1 s turns at -30°/s. It finishes exactly at 0.
	/// </summary>
	IEnumerator ActionAimOff(float waitTime)
	{
		m_aimFadeMode = eBossAimFadeMode.AIM_OFF;
		m_AimRate	= -1.0f;
		float	time1	= waitTime;
		float	yDeg	= m_LastYDeg;
		float	addYDeg	= -yDeg / time1;
		while (time1 > 0)
		{
			if (m_aimFadeMode != eBossAimFadeMode.AIM_OFF)
			{
				yield break;
			}
			time1	-= Time.deltaTime;
			yDeg += addYDeg * Time.deltaTime;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, yDeg, 0.0f);
			yield return 0;
		}
		m_LastYDeg = 0f;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
		m_aimFadeMode = eBossAimFadeMode.NO;
	}

	/// <summary>
	/// Ramps m_AimRate linearly from 0 to 1. With waitTime 3 the rate is 0.5 after 1.5 s, and on
	/// the last frame the clamp gives exactly 1.
	/// </summary>
	IEnumerator ActionAimOn(float waitTime)
	{
		m_aimFadeMode = eBossAimFadeMode.AIM_ON;
		float	time1	= waitTime;
		while (time1 > 0)
		{
			if (m_aimFadeMode != eBossAimFadeMode.AIM_ON)
			{
				yield break;
			}
			time1	-= Time.deltaTime;
			m_AimRate		= Mathf.Clamp01(1.0f - time1 / waitTime);
			yield return 0;
		}
		m_aimFadeMode = eBossAimFadeMode.NO;
	}

	/// <summary>
	/// Zeroes aim and yaw, runs the base restart, then waits until the base animator layer is in
	/// Run_Normal before fading the aim back in over ATK_RS_AIMON_TIME.
	/// </summary>
	protected	override	IEnumerator	ActionTypeRestart()
	{
		m_AimRate = 0.0f;
		m_LastYDeg = 0.0f;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, m_LastYDeg, 0.0f);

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
