/*
 * Runs one chase-stage boss as a set of action coroutines, each overriding a cBossBehaviour hook.
 * Each action reads stage tuning values and clamps them, sets m_ActionRunning, and moves the boss
 * by writing m_X/m_Z every frame followed by ResetCollision2D. Side work runs in helper coroutines
 * started without waiting: bullets, effects, action guides and dodge judging. The helpers share
 * m_DistanceMin, which is reset to LARGE_NUM, lowered as the player comes close, and finally
 * compared with a cool threshold to call incNiceDodgeCount. ExecDamage may roll a counter, which
 * Update turns into ACTION_ATTACK_A and Counter2Model shows as a pulsing rim colour. preload must
 * fill the static prefab fields before any action instantiates them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Chase;
using Rebirth1.GM;

/// <summary>
/// Keeps per-action tuning in public fields, several of which the actions overwrite from stage
/// parameters at the start of each run.
/// </summary>
public class cBoss053Behaviour : cBossBehaviour {
	public const string EFFCOMM = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/";
	/// <summary>
	/// Path prefix that preload joins with the effect prefab file names.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type001/";

    private const float DOSIN_CAMERA_RANGE = 0.4f;
    private const float DOSIN_CAMERA_SCALE = 0.7f;

    private const float DAMAGE_FADE_START = 0.25f;
    private const float DAMAGE_FADE_TIME = 0.2f;
    /// <summary>
    /// DAMAGE_FADE_VALUE is the red channel of the colour Counter2Model pulses the rim toward; at
    /// 2.0 it lies above the usual 0..1 range, so the blend can over-brighten.
    /// </summary>
    private const float DAMAGE_FADE_VALUE = 2.0f;

    /// <summary>
    /// Sentinel for m_DistanceMin meaning "no approach measured yet". Because it is far above every
    /// cool threshold, an untouched value falls into the incNiceDodgeCount(false, false) branch.
    /// </summary>
    private const float LARGE_NUM = 10000.0f;

    public string SE_SWORD_HIT = "se_sword_hit_02";
    public string SE_POISON = "se_chase_dualhorn_poison";

	public string SE_NAME = "bo_014001";

	/// <summary>
	/// Passed to ActionWaitZ at the start of every attack, before the boss starts moving.
	/// </summary>
	public float ACTION_WAIT = 0.5f;

    /// <summary>
    /// Animator parameter names, used with SetTrigger, SetBool or SetFloat depending on the action.
    /// STATE_DIRECTION is a float that ActionTypeAtkNB3 and ActionTypeAtkNB4 ramp between 0 and ±1.
    /// </summary>
    public string STATE_ATTACK001 = "Attack001";		// 特殊攻撃
    public string STATE_DIRECTION  = "Direction";		// 特殊攻撃
	public string STATE_ATTACK002 = "Attack002";		// 突進攻撃
	public string STATE_ATTACK003L = "Attack003_Left";	// 突進攻撃L
	public string STATE_ATTACK003R = "Attack003_Right";	// 突進攻撃R
	public string STATE_ATTACK003RUN = "Attack003_RunFast";	// 突進攻撃RUN
	public string STATE_ATTACK003E = "Attack003_End";	// 突進攻撃E
	public string STATE_ATTACK004 = "Attack004";		// 頭攻撃

	public string STATE_DAMAGE_L = "Damage_Left";		// ダメージL
	public string STATE_DAMAGE_R = "Damage_Right";		// ダメージR
	public string STATE_DEATH_R = "Death_Right";		// 死亡R
	public string STATE_DEATH_L = "Death_Left";		// 死亡L

	public string STATE_JUMP = "Jump";		// 配置

	/// <summary>
	/// Start copies this into TR_RESTART_ENEMY before base.Start runs, and ActionTypeRestart sets
	/// it as an animator bool.
	/// </summary>
	public string STATE_RESTART = "Chase_Restart_Enemy";
	public string BASE_RUN = "Base Layer.Run_Natural";

	public float WALL_ATTACK_LIMIT;
	public float WALL_ATTACK_RADIUS = 1.0f;

	/// <summary>
	/// Tuning for ActionTypeNAtkA. ATK_NA_EF_SPEED and ATK_NA_WAIT2 are replaced from
	/// BOSSVAR_001/002 on each run. The guide delay and the judge window are divided by the ring
	/// speed ATK_NA_EF_SPEED0*ATK_NA_EF_SPEED.
	/// </summary>
	public float ATK_NA_WAIT1 = 1.4f;
	public float ATK_NA_POS_Z1 = 80.0f;
	public float ATK_NA_EF_WAIT = 1.55f;
    public float ATK_NA_EF_SPEED0 = 0.2f;
    public float ATK_NA_EF_SPEED = 5.0f;
	public float ATK_NA_WAIT2 = 3.0f;
	public eActionGuide ATK_NA_TUTORIAL_MARK;
	public float ATK_NA_TUTORIAL = 3.0f;
	public float ATK_NA_COLLISION_SCALE = 1.0f;			// 当たり判定スケール
	public float ATK_NA_COLLISION_RADIUS = 0.5f;		// 当たり判定半径
	public float ATK_NA_COOL = 3.0f;
	public float ATK_NA_JUDGE_TIME = 2.0f;
	public float ATK_NA_DOSIN_WAIT = 1.0f;


	/// <summary>
	/// Tuning for ActionTypeNAtkB. ATK_NB_EF_SPEED, WAIT2, WAIT3, the SLIP values and ATK_NB_SPREAD
	/// are replaced from BOSSVAR_003/004/005/012..016 on each run.
	/// </summary>
	public float ATK_NB_POS_Z1 = 20.0f;
	public float ATK_NB_WALL_X = 2.2f;
	public float ATK_NB_WAIT0 = 1.0f;
	public float ATK_NB_WAIT1 = 1.4f;
	public float ATK_NB_EF_TIME = 5.0f;
	public float ATK_NB_EF_POS_Y = 1.0f;
	public float ATK_NB_EF_SLIDE_TIME = 5.0f;
	public float ATK_NB_EF_SLIDE_SPEED = 5.0f;
    public float ATK_NB_EF_SPEED0 = 1.0f;
	public float ATK_NB_EF_SPEED = 5.0f;
	public float ATK_NB_EF_WAIT = 0.1f;
	public float ATK_NB_EF_INTERVAL = 0.15f;
	public int ATK_NB_EF_NUM = 8;
	public float ATK_NB_WAIT2 = 3.0f;
	public float ATK_NB_WAIT3 = 1.0f;
	public float ATK_NB_SLIP_RATE = 70.0f;
	public float ATK_NB_SLIP_TIME = 10.0f;
	public float ATK_NB_SLIP_INTERVAL = 1.5f;
	public float ATK_NB_SLIP_DAMAGE = 100;
	public float ATK_NB_TUTORIAL = 1.0f;
	public eActionGuide ATK_NB_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_NB_COOL = 2.0f;
	public float ATK_NB_HEAD_TIME = 0.5f;
    public float ATK_NB_SPREAD = 0.5f;


	/// <summary>
	/// Tuning for ActionTypeNAtkC. RUSH_SPEED, RUSH_NUM and WAIT3 are replaced from
	/// BOSSVAR_006..008. The CAMPOS and CAMROT values are offsets and pitches for the camera
	/// spline's middle and end control points.
	/// </summary>
	public float ATK_NC_POS_Z0 = 25.0f;
	public float ATK_NC_POS_SPEED0 = 2.0f;
	public float ATK_NC_POS_Z1 = 1.0f;
	public float ATK_NC_POS_Z2 = 1.0f;
	public float ATK_NC_POS_Z3 = 30.0f;
	public float ATK_NC_MOVE_SX = 0.3f;
	public float ATK_NC_WAIT1 = 1.0f;
	public float ATK_NC_WAIT2 = 5.0f;
	public float ATK_NC_RUSH_ZAN = 0.5f;
	public float ATK_NC_RUSH_SPEED = 5.0f;
	public int ATK_NC_RUSH_NUM = 3;
	public float ATK_NC_WAIT3 = 2.0f;
	public float ATK_NC_TUTORIAL = 1.0f;
	public eActionGuide ATK_NC_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_NC_CAMPOS_U1;
	public float ATK_NC_CAMPOS_R1 = -2.0f;
	public float ATK_NC_CAMPOS_F1 = 3.0f;
	public float ATK_NC_CAMROT_P1 = 15.0f;
	public float ATK_NC_CAMPOS_R2;
	public float ATK_NC_CAMPOS_U2 = 1.0f;
	public float ATK_NC_CAMPOS_F2 = 6.0f;
	public float ATK_NC_CAMROT_P2 = 10.0f;
	public int ATK_NC_DIVISIONS = 64;
	public cChaseInterpolate.EaseType ATK_NC_MOVE_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_NC_CAM_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_NC_RUSH_EASE = cChaseInterpolate.EaseType.EaseInQuad;
	public float ATK_NC_RANGE_X = 2.2f;
	public float ATK_NC_EF_TIME = 0.1f;
	public float ATK_NC_EF_TIME1 = 0.01f;
	public float ATK_NC_COOL = 3.0f;
	public float ATK_NC_JUDGE_TIME = 1.0f;
    public float ATK_NC_PUSH_X = 1.5f;

	/// <summary>
	/// Tuning for ActionTypeAtkA. ATK_A_MOVE_SPEED and ATK_A_MOVE_TIME are replaced from
	/// BOSSVAR_010/011 on each run.
	/// </summary>
	public float ATK_A_RANGE_X = 1.8f;
	public float ATK_A_POS_X1 = 1.0f;
	public float ATK_A_SPEED = 1.0f;
	public float ATK_A_POS_Z1;
	public float ATK_A_POS_Z2;
	public float ATK_A_COUNTER_RATE = 2.0f;
	public float ATK_A_WAIT1 = 2.0f;
	public float ATK_A_WAIT2 = 2.0f;
	public float ATK_A_MOVE_SPEED = 5.0f;
	public float ATK_A_MOVE_TIME = 2.0f;
	public float ATK_A_DAMAGEON_TIME = 1.0f;
	public float ATK_A_DAMAGEOFF_TIME = 1.0f;
	public float ATK_A_TOUCH_DOWN = 0.5f;
	public float ATK_A_BACK_SPEED = 30.0f;
	public float ATK_A_RUN_SPEED = 10.0f;
	public float ATK_A_EF_TIME = 1.0f;
	public float ATK_A_EF_LIFE = 2.0f;
	public float ATK_A_COOL = 2.0f;
    public float ATK_A_PUSH_X = 1.0f;
	public float ATK_A_TUTORIAL = 1.0f;
	public eActionGuide ATK_A_TUTORIAL_MARK = eActionGuide.MOVE;
    public float ATK_A_DOSIN_WAIT = 1.0f;

	/// <summary>
	/// Seconds into ActionTypeRestart at which CheckRestart spawns the restart effect, and that
	/// effect's scale.
	/// </summary>
	public float RESTART_EF_TIME = 0.4f;
	public float RESTART_EF_SCALE = 1.0f;

	public float COUNTER_FADE_CYCLE = 1.0f;

	/// <summary>
	/// Camera spline state shared by ActionTypeNAtkC, which builds it, ActionTypeAtkNC1 and
	/// ActionTypeAtkNC2, which drive m_curRate, and CameraFuncNC, which reads it. sum[i] is the
	/// path length from the first sample up to sample i. m_Back turns true once m_curRate reaches
	/// 1, so the return pass searches segments backward.
	/// </summary>
	private int m_index;
	private List<Vector3> m_CameraSPos;
	private List<Vector3> m_CameraSAng;
	private float[] sum;
	private float m_totalSum;
	private float m_time1;
	/// <summary>
	/// Reused with different ranges: ActionTypeNAtkB stores -1, 0 or 1 in it, and ActionTypeNAtkC
	/// stores 0 or 1.
	/// </summary>
	private int m_Side;
	private float m_curTime;
	private float m_curRate;
	private bool m_Back;

	/// <summary>
	/// Prefab templates shared by all instances, filled by preload and cleared by unload.
	/// CheckRestart skips its effect while m_Restart_00Org is null.
	/// </summary>
	static private GameObject m_GrandShock_00Org;
	static private GameObject m_HeadAttack_00Org;
	static private GameObject m_HeadAttack_01Org;
	static private GameObject m_SidePress_L_00Org;
	static private GameObject m_SidePress_R_00Org;
	static private GameObject m_Restart_00Org;
	static private GameObject m_Aria_Demo_00Org;

	private GameObject m_ControlObject;
	private float m_LastZ;

	static private GameObject m_SeObjOrg;
	static private GameObject m_Counter_00Org;

	/// <summary>
	/// Original _RimColor values, stored in the order of renderer and then material traversal. The
	/// fade loop must walk the same order so that each index still matches its material.
	/// </summary>
	private Color[] m_RimCol;
	private int m_MaterialNum;
	/// <summary>
	/// Keeps a second Counter2Model from starting while one is already pulsing.
	/// </summary>
	private bool m_InCounter2Model;
	private bool m_NextHit;
	/// <summary>
	/// Nothing in this class raises it. ActionTypeNAtkB sets it to zero, and ActionTypeAtkNB1 waits
	/// while it is above zero.
	/// </summary>
	public int m_BulletNum;
	/// <summary>
	/// m_CounterAttack marks a counter that is pending or running; ActionTypeAtkA1 and
	/// ActionTypeDead clear it. m_RejectCounterAttack blocks further counter rolls until
	/// ActionTypeNAtkA, B or C resets it; ActionTypeAtkA does not reset it.
	/// </summary>
	private bool m_CounterAttack;
	private bool m_RejectCounterAttack;
	private GameObject m_CounterObj;
	/// <summary>
	/// True when the player was left of the boss as ActionTypeAtkA began. It picks the animation,
	/// the side-press effect and the direction of the lane push.
	/// </summary>
	private bool m_AttackASide;
	private GameObject restartObj;

	static private bool m_Loaded = false;

	/// <summary>
	/// Closest player distance seen in the current judge window. Zero means the player was hit or
	/// blocked, and the judge loops stop measuring once it reaches zero.
	/// </summary>
	private float m_DistanceMin = LARGE_NUM;
	public float DistanceMin { get { return m_DistanceMin; } set { m_DistanceMin = value;} }

	/// <summary>
	/// On first use, counts and caches every _RimColor material under m_ControlObject. Then, while
	/// m_CounterAttack holds, it runs whole COUNTER_FADE_CYCLE pulses and yields one frame if no
	/// material qualifies. A pulse that has started always finishes, so clearing the flag ends the
	/// effect only at a cycle boundary.
	/// </summary>
	IEnumerator Counter2Model() {
		if (m_ControlObject == null) {
			yield break;
		}
		m_InCounter2Model = true;
		m_NextHit = false;
		if (m_RimCol == null) {
			m_MaterialNum = 0;
			Renderer[] rs = m_ControlObject.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in rs) {
				foreach (Material mat in r.materials) {
					if (mat.HasProperty("_RimColor")) {
						m_MaterialNum++;
					}       
				}
			}

			// The two passes over renderers let the array be sized exactly before the colours are
			// copied in.
			if (m_MaterialNum > 0) {
				m_RimCol = new Color[m_MaterialNum];
				int i = 0;
				foreach (Renderer r in rs) {
					foreach (Material mat in r.materials) {
						if (mat.HasProperty("_RimColor")) {
							Color c1 = mat.GetColor("_RimColor");
							m_RimCol[i++] = new Color(c1.r, c1.g, c1.b, c1.a);
						}       
					}
				}
			}
		}

		if (m_MaterialNum > 0) {
			while (m_CounterAttack) {

				float time1 = COUNTER_FADE_CYCLE;
				Color tcol = new Color(DAMAGE_FADE_VALUE, 0.0f, 0.0f, 1.0f);
				cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);

				while (time1 > 0.0f) {

					time1 -= Time.deltaTime;

					// Triangle wave over one cycle of 1.0: when time1 is 1.0, r0 is 0; at 0.5, r0
					// is 1; at 0 or a slightly negative last step, r0 is 0 again. The last frame
					// therefore leaves the rim at its cached colour.
					float r0 = Mathf.Clamp01( (0.5f - Mathf.Abs(0.5f - time1))*2.0f );
					float rate = ease(0.0f, 1.0f, r0, 1.0f);

					// Renderers are fetched again on every frame, but the counter index must still
					// line up with the cached array.
					Renderer[] rs = m_ControlObject.GetComponentsInChildren<Renderer>();
					int i = 0;
					foreach (Renderer r in rs) {
						foreach (Material mat in r.materials) {
							if (mat.HasProperty("_RimColor")) {
								mat.SetColor("_RimColor", Color.Lerp(m_RimCol[i++], tcol, rate));
							}       
						}
					}

					yield return 0;
				}
			}
		}
		else {
			yield return 0;
		}

		m_InCounter2Model = false;
	}

	/// <summary>
	/// Applies the hit through ExecDamage1st and refreshes the HP bar. It then chooses between the
	/// death and hit reactions, may roll a counter, and forwards sendDamage rather than the raw
	/// damageValue to the base class.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long sendDamage = 0;
		long realDamage = ExecDamage1st( damageValue, ref sendDamage);
		m_MakeMap.raceView.SetEnemyHp( cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);

		// A zero or negative damageValue skips both reactions but still reaches the counter roll
		// and base.ExecDamage below.
		if (damageValue <= 0) {
			// do nothing
		}
		else if (realDamage == 0) {
			// A zero result from ExecDamage1st is treated as the killing hit. flag 0 selects the
			// sword-hit sound.
			if (flag == 0) {
				PlayAudio( SE_SWORD_HIT );
			}
			// The death animation faces the player's side: a player left of the boss plays
			// Death_Left. The damage animation below uses the opposite name.
			if (m_MakeMap.GetPlayerX() < m_X) m_Anim.SetTrigger( STATE_DEATH_L );
			else m_Anim.SetTrigger( STATE_DEATH_R );

			// Clears lock-on and disables the colliders so the dying boss can no longer be
			// targeted or hit.
			cChaseCollision[] c = GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision d in c) {
				d.m_LockOn = false;
				d.m_LockOnNext = false;
				Collider h = d.gameObject.GetComponent<Collider>();
				if (h) {
					h.enabled = false;
				}
			}

			// ActionTypeDead holds the boss at this Z while it fades.
			m_LastZ = m_Z;
			ChaseEnemy.Move2D.SetDirection(0, 0);
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		}
		else {
			if (flag == 0) {
				PlayAudio( SE_SWORD_HIT );
			}
			if (IsActionMove()) {
				// The damage reaction plays only while IsActionMove holds, so attacks are not
				// interrupted by a flinch animation.
				if (m_MakeMap.GetPlayerX() < m_X) m_Anim.SetBool( STATE_DAMAGE_R, true);
				else m_Anim.SetBool( STATE_DAMAGE_L, true);
			}
			ChaseEnemy.Move2D.SetDirection(0, 0);
		}
		// A counter can be rolled only for player-weapon damage, only outside a running
		// ACTION_ATTACK_A, and only when no counter is active or already rolled. The roll also
		// runs on the killing hit.
		if (ChaseEnemy.m_LastDamageKind == cChaseStageParam.eStageParamKind.PLAYER_WEAPON) {
			if (!m_ActionRunning || m_Action != eAction.ACTION_ATTACK_A) {
				if (!m_CounterAttack && !m_RejectCounterAttack) {
					// BOSSVAR_009 is a percentage. For example, 30 becomes 0.3, so about three
					// hits in ten start a counter. Values of 100 or more always trigger it.
					float counterRate = Mathf.Clamp01(m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009) * 0.01f );
					if (Random.Range(0.0f, 1.0f) < counterRate) {
						m_CounterAttack = true;
						m_RejectCounterAttack = true;
					}
					if (m_CounterAttack && !m_InCounter2Model) {
						StartCoroutine(Counter2Model());
					}
				}
			}
		}

		base.ExecDamage( sendDamage, flag);
	}

	/// <summary>
	/// Does nothing without m_MakeMap. The sound prefab is reloaded on every call, the effect
	/// prefabs only while m_Loaded is false, and both bullet classes preload on every call.
	/// </summary>
	public override void preload()
	{
		if (m_MakeMap == null) {
			return;
		}
        m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;

		if (!m_Loaded) {
			m_GrandShock_00Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss014_Type001_GrandShock_00.prefab", typeof(GameObject)) as GameObject;
			m_HeadAttack_00Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss014_Type001_HeadAttack_00.prefab", typeof(GameObject)) as GameObject;
			m_HeadAttack_01Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss014_Type001_HeadAttack_01.prefab", typeof(GameObject)) as GameObject;
			m_SidePress_L_00Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss014_Type001_SidePress_L_00.prefab", typeof(GameObject)) as GameObject;
			m_SidePress_R_00Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss014_Type001_SidePress_R_00.prefab", typeof(GameObject)) as GameObject;
			m_Counter_00Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss014_Type001_Counter_00.prefab", typeof(GameObject)) as GameObject;

			m_Loaded = true;
		}

		cChaseBullet0531.preload();
		cChaseBullet0532.preload();
	}

	/// <summary>
	/// Hides the base unload. Resetting m_Loaded makes the next preload load the effect prefabs
	/// again.
	/// </summary>
	public static new void unload()
	{
		m_GrandShock_00Org = null;
		m_HeadAttack_00Org = null;
		m_HeadAttack_01Org = null;
		m_SidePress_L_00Org = null;
		m_SidePress_R_00Org = null;
		m_Restart_00Org = null;
		m_Aria_Demo_00Org = null;
		m_SeObjOrg = null;
		m_Counter_00Org = null;

		m_Loaded = false;

		cChaseBullet0531.unload();
		cChaseBullet0532.unload();
	}

	// Use this for initialization
	public override void Start ()
	{
		// preload runs before base.Start, and TR_RESTART_ENEMY is set before base.Start too, so
		// the base setup sees the prefabs and the restart name.
		preload();

		m_CounterAttack = false;
		m_RejectCounterAttack = false;

		m_XMax = 2.0f;
		m_XSpeed = 2.0f;
		m_ActionRunning = false;

		GameObject seBody = null;
		m_Anim = GetComponentInChildren<Animator>();
		TR_RESTART_ENEMY = STATE_RESTART;
		base.Start();

		if (m_MakeMap != null) {
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
			cMakeMap.PreventEnable( true );
		}

		// Spawns the sound prefab as a sibling of the boss under the same parent, and links it
		// into the cChaseAudioClip found on m_SeBody.
		if (m_SeObjOrg != null) {
			seBody = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			seBody.transform.parent = gameObject.transform.parent;
			cChaseAudioClip audClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if (audClip != null) {
				audClip.m_ReferAudioObj = seBody;
			}
		}
		IllSize = 2;
	}

	private IEnumerator ActionTypeNAtkA2(float wait)
	{
		yield return new WaitForSeconds( wait );
		m_MakeMap.raceView.playActionGuide( ATK_NA_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}


	/// <summary>
	/// Helper for ActionTypeNAtkA, started as the Attack004 trigger fires. After ATK_NA_EF_WAIT it
	/// starts the camera effect and fires one cChaseBullet0531 ring, schedules the guide, and
	/// judges the dodge once the ring's judge time has passed.
	/// </summary>
	private IEnumerator ActionTypeNAtkA1()
	{
		yield return new WaitForSeconds( ATK_NA_EF_WAIT );
		m_MakeMap.BossCamera = ATK_NA_DOSIN_WAIT;
		// With defaults, 0.2*5 gives 1.0, so the guide appears (3.0-1.55)/1.0 = 1.45 s later and
		// the judge waits 2.0 s. At the clamped maximum speed of 20 the ring speed is 4, and the
		// judge wait is 0.5 s.
		float ringSpeed = ATK_NA_EF_SPEED0*ATK_NA_EF_SPEED;
		m_DistanceMin = LARGE_NUM;
		StartCoroutine(ActionTypeNAtkA2((ATK_NA_TUTORIAL-ATK_NA_EF_WAIT)/ringSpeed));

		cChaseBullet0531	enemy0 = new cChaseBullet0531(m_MakeMap.gameObject);
		if (enemy0 != null){
            enemy0.COLLISION_SCALE = ATK_NA_COLLISION_SCALE;
            enemy0.COLLISION_RADIUS = ATK_NA_COLLISION_RADIUS;
		    GameObject ringObj = enemy0.EntryDirect( m_MakeMap.gameObject.transform, m_X, m_Y, m_MakeMap.GetBossZ()+m_Z, ringSpeed );
		    if (ringObj == null) {
		    	enemy0 = null;
		    }
		    else {
				m_MakeMap.AddBullets( enemy0 );
			}
		}
		// Nothing here lowers m_DistanceMin after the reset, so the verdict depends on what
		// reaches it through the DistanceMin setter during this wait. A value of zero counts as a
		// hit and calls neither branch.
		yield return new WaitForSeconds( ATK_NA_JUDGE_TIME/ringSpeed );
		if (m_DistanceMin > ATK_NA_COOL) {
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0) {
			m_MakeMap.incNiceDodgeCount(true, false);
		}
	}

	/// <summary>
	/// Reads and clamps the stage values, rises to ATK_NA_POS_Z1, and triggers the attack. It keeps
	/// refreshing collision for ATK_NA_WAIT1, then waits ATK_NA_WAIT2. m_NextAction is reset to
	/// random only if nothing else was queued in the meantime.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkA()
	{
		float v001 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_001 );
		float v002 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_002 );
		// devide by zero とjsonパース失敗が原因でバグが出る場合があるので、ここでチェック。
		if (v001 <= 0) {
			v001 = 5.0f;
			v002 = 3.0f;
		}
		// A v001 of zero or below means the stage value is missing, so both values fall back to
		// defaults even when v002 was valid. The clamp keeps the speed above zero, since it is
		// used as a divisor.
		ATK_NA_EF_SPEED = Mathf.Clamp( v001, 0.1f, 20.0f);
		ATK_NA_WAIT2 = Mathf.Clamp( v002, 0.01f, 10.0f);

		m_RejectCounterAttack = false;
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ));

		// Paired with SetNotCollision2D(false) at the end of the action.
		SetNotCollision2D(true);

		yield return StartCoroutine( ActionMoveZ( ATK_NA_POS_Z1, 1.0f ));

		m_Anim.SetTrigger( STATE_ATTACK004 );

		StartCoroutine(ActionTypeNAtkA1());

		float time1 = ATK_NA_WAIT1;
		while (time1 > 0.0f) {

		    time1 -= Time.deltaTime;
			ResetCollision2D();
			yield return 0;
		}
		yield return new WaitForSeconds( ATK_NA_WAIT2 );
		SetNotCollision2D(false);

		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}


	/// <summary>
	/// Helper for ActionTypeNAtkB. After ATK_NB_EF_TIME it fires ATK_NB_EF_NUM bullets,
	/// ATK_NB_EF_INTERVAL apart, each sliding away from the wall the boss stands at. It then waits
	/// until m_BulletNum reaches zero before judging the dodge.
	/// </summary>
	private IEnumerator ActionTypeAtkNB1()
	{
		yield return new WaitForSeconds( ATK_NB_EF_TIME );
		m_DistanceMin = LARGE_NUM;
		for (int i = 0; i < ATK_NB_EF_NUM; ++i) {
			cChaseBullet0532	enemy0 = new cChaseBullet0532(m_MakeMap.gameObject);
			if (enemy0 != null){
				enemy0.BULLET_SPEED = ATK_NB_EF_SPEED0*ATK_NB_EF_SPEED;
				// m_Side has already been re-rolled to ±1, so the slide is always sideways. A boss
				// on the right wall (m_Side 1) sends the bullets toward negative X.
				enemy0.BULLET_MOVE_X_SPEED = ATK_NB_EF_SLIDE_SPEED * -m_Side;
				enemy0.BULLET_MOVE_X_TIME = ATK_NB_EF_SLIDE_TIME;
				enemy0.BULLET_WAIT_TIME = ATK_NB_EF_WAIT;
                // Random drift per bullet. With a spread of 0.5 it lies between -0.5 and 0.5.
                enemy0.BULLET_MOVE_X_SPEED1 = Random.Range(-1.0f, 1.0f) * ATK_NB_SPREAD;
				GameObject bulletObj = enemy0.EntryDirect( m_MakeMap.gameObject.transform, m_X, ATK_NB_EF_POS_Y, m_MakeMap.GetBossZ()+m_Z  );
				if (bulletObj == null) {
					enemy0 = null;
				}
				else {
					// The poison sound plays once, for the first bullet, and only if that bullet
					// spawned.
					if (i == 0) {
						PlayAudio( SE_POISON );
					}
					m_MakeMap.AddBullets( enemy0 );
				}
			}

			yield return new WaitForSeconds( ATK_NB_EF_INTERVAL );
		}

		while (m_BulletNum > 0) {
			yield return 0;
		}
		if (m_DistanceMin > ATK_NB_COOL) {
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0) {
			m_MakeMap.incNiceDodgeCount(true, false);
		}
	}

	private IEnumerator ActionTypeAtkNB2()
	{
		// With defaults the guide appears after 1+5 = 6 s. The 0.01 floor keeps the wait positive.
		yield return new WaitForSeconds( Mathf.Max(ATK_NB_TUTORIAL + ATK_NB_EF_SLIDE_TIME, 0.01f) );
		m_MakeMap.raceView.playActionGuide( ATK_NB_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}

	/// <summary>
	/// Ramps the Direction parameter from 0 to direction over ATK_NB_HEAD_TIME. With 0.5 s it reads
	/// half of direction after 0.25 s, and the clamp makes the final frame land exactly on
	/// direction.
	/// </summary>
	private IEnumerator ActionTypeAtkNB3(float direction)
	{
		float time1 = ATK_NB_HEAD_TIME;
		yield return 0;

		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NB_HEAD_TIME - time1) / ATK_NB_HEAD_TIME)*direction;
			m_Anim.SetFloat( STATE_DIRECTION, rate );
			yield return 0;
		}
	}

	/// <summary>
	/// The reverse of ActionTypeAtkNB3: ramps Direction from direction back to 0, ending exactly at
	/// 0.
	/// </summary>
	private IEnumerator ActionTypeAtkNB4(float direction)
	{
		float time1 = ATK_NB_HEAD_TIME;
		yield return 0;

		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((time1)/ ATK_NB_HEAD_TIME)*direction;
			m_Anim.SetFloat( STATE_DIRECTION, rate );
			yield return 0;
		}
	}

	/// <summary>
	/// Reads and clamps the stage values, then glides to a wall or to the centre. It turns the
	/// head, holds Attack001 while the bullet and guide helpers run, then turns the head back and
	/// ends the action.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkB()
	{
		float v003 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_003 );
		float v004 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_004 );
		float v005 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_005 );
		float v012 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_012 );
		float v013 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_013 );
		float v014 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_014 );
		float v015 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_015 );
		float v016 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_016 );
		if (v003 <= 0) {
			v003 = 5.0f;
			v004 = 3.0f;
			v005 = 1.0f;
			v012 = 70.0f;
			v013 = 10.0f;
			v014 = 1.5f;
			v015 = 100;
            v016 = 1.0f;
		}

		ATK_NB_EF_SPEED = Mathf.Clamp( v003, 0.1f, 20.0f);
		ATK_NB_WAIT2 = Mathf.Clamp( v004, 0.01f, 10.0f);
		ATK_NB_WAIT3 = Mathf.Clamp( v005, 0.01f, 5.0f);
		ATK_NB_SLIP_RATE = Mathf.Clamp( v012, 0.0f, 1000000.0f);
		ATK_NB_SLIP_TIME = Mathf.Clamp( v013, 0.01f, 120.0f);
		ATK_NB_SLIP_INTERVAL = Mathf.Clamp( v014, 0.01f, 10.0f);
		ATK_NB_SLIP_DAMAGE = Mathf.Clamp( v015, 1.0f, 1000000000.0f);
        ATK_NB_SPREAD = Mathf.Clamp(v016, 0.0f, 2.0f);

		m_BulletNum = 0;
		m_RejectCounterAttack = false;
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ));
		SetNotCollision2D(true);

		float sx = 2.6f;
		float sz = 0.3f;
		float tz = ATK_NB_POS_Z1;

		// The int overload of Random.Range excludes its maximum, so m_Side is -1, 0 or 1, which
		// means left wall, centre or right wall.
		m_Side = Random.Range(0, 3) - 1;
		float tx = ATK_NB_WALL_X*m_Side;

		// Distance is measured with X scaled by 2.6 and Z by 0.3. Going from x 0 and total Z 40 to
		// x 2.2 and Z 20 gives d2 = (5.72, -6), length about 8.29, so the move lasts about 11.6 s
		// at WAIT1 1.4. A zero distance gives maxTime 0 and skips the loop.
		Vector2 d2 = new Vector2( (tx - m_X)*sx, (tz-(m_Z+m_MakeMap.GetBossZ()))*sz);
		float maxTime = d2.magnitude*ATK_NB_WAIT1;
		float time1 = maxTime;
		float x0 = m_X;
		float z0 = m_Z;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		while (time1 > 0.0f) {

		    time1 -= Time.deltaTime;
			float rate = (maxTime - time1)/maxTime;
			m_X = ease(x0, tx - x0, rate, 1.0f);
			// The length of the move is fixed above, but its Z target follows GetPlayerOffset on
			// every frame.
			float targetZ = m_MakeMap.GetPlayerOffset()+ATK_NB_POS_Z1-m_MakeMap.GetBossZ();
			m_Z = ease(z0, targetZ - z0, rate, 1.0f);

			ResetCollision2D();
			yield return 0;
		}

		// A centre position still needs a facing, so a side is chosen at random for the head turn
		// and the bullet slide.
		if (m_Side == 0) {
			m_Side = (Random.Range(0, 2) == 0 ? -1 : 1);
		}

		yield return StartCoroutine( ActionTypeAtkNB3(-m_Side));

		m_Anim.SetBool( STATE_ATTACK001, true );

		StartCoroutine(ActionTypeAtkNB1());
		StartCoroutine(ActionTypeAtkNB2());

		time1 = ATK_NB_WAIT1 + ATK_NB_WAIT3;
		while (time1 > 0.0f) {

		    time1 -= Time.deltaTime;

			ResetCollision2D();
			yield return 0;
		}
		yield return new WaitForSeconds( ATK_NB_WAIT2 );

		m_Anim.SetBool( STATE_ATTACK001, false );
		yield return StartCoroutine( ActionTypeAtkNB4(-m_Side));
		SetNotCollision2D(false);

		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
		 

	/// <summary>
	/// Moves the stand camera's parent with the player's Z offset. An offset of 10 gives (0, 0.5,
	/// -3).
	/// </summary>
	private void UpdateStandCameraParentPosition()
	{
		cChaseCamera.StandCamera.transform.parent.localPosition = new Vector3(0, m_MakeMap.ChasePlayer.PlayerOffsetZ*0.05f, -m_MakeMap.ChasePlayer.PlayerOffsetZ*0.3f);
	}

	/// <summary>
	/// Installed as ChaseCamera.func1 by ActionTypeNAtkC. It counts down BossCamera and
	/// QuakeCamera, and while BossCamera lasts it places the camera on the precomputed spline at
	/// m_curRate, with shake added. When BossCamera runs out it restores the default pose and
	/// removes itself.
	/// </summary>
	void CameraFuncNC()
	{
		cChaseCamera cha = m_MakeMap.ChaseCamera;

		m_MakeMap.BossCamera = m_MakeMap.DecreaseTime( m_MakeMap.BossCamera, 1.0f );
		m_MakeMap.QuakeCamera = m_MakeMap.DecreaseTime( m_MakeMap.QuakeCamera, 1.0f );

		Vector3 preRotate = new Vector3(-25.0f*m_MakeMap.ChasePlayer.SteerInputOld, -90.0f, cha.CameraPitchOld );
		Vector3 pos = cha.m_CameraBasePos;

		float dosinWidth = 0;
		float dosinHeight = 0;

		if (m_MakeMap.DamageCameraCount > 0) {
			cha.GetDamageCameraParam(ref dosinWidth, ref dosinHeight);
		}

		if (m_MakeMap.QuakeCamera > 0) {
			cha.UpdateQuakeCamera(ref dosinWidth, ref dosinHeight);
		}

		if (m_MakeMap.BossCamera <= 0) {
			m_MakeMap.ChaseCamera.func1 = null;
			cChaseCamera.StandCamera.transform.localPosition = cha.m_CameraPos + Vector3.right*dosinWidth + Vector3.up*dosinHeight;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler( preRotate.x, preRotate.y + dosinWidth*5, preRotate.z + dosinHeight*10 );
			UpdateStandCameraParentPosition();
			return;
		}

		// Carries the current vertical offset of m_CameraPos from its base into the spline pose.
		dosinHeight += (cha.m_CameraPos.y - cha.m_CameraBasePos.y);

		// Reaching the end snaps to the last sample and sets m_Back, so the falling rate from
		// ActionTypeAtkNC2 walks the segments backward from there.
		if (m_curRate >= 1.0f) {
			m_index = m_CameraSPos.Count - 1;
			Vector3 rot = m_CameraSAng[ m_index ];

			cChaseCamera.StandCamera.transform.localPosition = m_CameraSPos[ m_index ] + Vector3.right*dosinWidth + Vector3.up*dosinHeight;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler( rot.x, rot.y + dosinWidth*5, rot.z + dosinHeight*10 );
			m_Back = true;
		}
		else {
			// Maps progress to path length, then finds the segment that holds it. With a total of
			// 10 and a rate of 0.35, dis2 is 3.5; if sum begins 0, 2, 4, the index stops at 1 and
			// lerpRate is (3.5-2)/2 = 0.75.
			float dis2 = m_totalSum * m_curRate;
			if (m_Back) {
				while ( dis2 < sum[m_index] && m_index > 0 ) {
					m_index--;
				}
			}
			else {
				while ( dis2 >= sum[m_index + 1] && m_index < m_CameraSPos.Count-1 ) {
					m_index++;
				}
			}
			float lerpRate = (dis2 - sum[m_index])/(sum[m_index + 1] - sum[m_index]);

			Vector3 spos = Vector3.Lerp( m_CameraSPos[ m_index ], m_CameraSPos[ m_index + 1 ], lerpRate );
			// On the return pass the position X and yaw (180 - y) are mirrored. Both passes blend
			// again from the base pose by m_curRate, so the camera starts and ends at the normal
			// pose.
			if (m_Back) {
				Vector3 pos1 = Vector3.Lerp( pos, spos, m_curRate ) + Vector3.right*dosinWidth + Vector3.up*dosinHeight;
				cChaseCamera.StandCamera.transform.localPosition = new Vector3(-pos1.x, pos1.y, pos1.z);

				Vector3 rot1 = Vector3.Lerp( m_CameraSAng[ m_index ], m_CameraSAng[ m_index + 1 ], lerpRate );
				rot1.y = 180.0f-rot1.y;
				Quaternion q1 = Quaternion.Euler( preRotate.x, preRotate.y + dosinWidth*5, preRotate.z + dosinHeight*10);
				Quaternion q2 = Quaternion.Euler( rot1.x, rot1.y + dosinWidth*5, rot1.z + dosinHeight*10 );
				cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(q1, q2, m_curRate);
			}
			else {
				cChaseCamera.StandCamera.transform.localPosition = Vector3.Lerp( pos, spos, m_curRate ) + Vector3.right*dosinWidth + Vector3.up*dosinHeight;

				Vector3 spos1 = Vector3.Lerp( m_CameraSAng[ m_index ], m_CameraSAng[ m_index + 1 ], lerpRate );
				Quaternion q1 = Quaternion.Euler( preRotate.x, preRotate.y + dosinWidth*5, preRotate.z + dosinHeight*10);
				Quaternion q2 = Quaternion.Euler( spos1.x, spos1.y + dosinWidth*5, spos1.z + dosinHeight*10 );
				cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(q1, q2, m_curRate);
			}
		}
		UpdateStandCameraParentPosition();
	}


	/// <summary>
	/// Eases m_curRate from 0 to 1 over ATK_NC_WAIT1 and turns the player's steer rotation with it,
	/// up to 180 degrees.
	/// </summary>
	private IEnumerator ActionTypeAtkNC1()
	{
		float time1 = ATK_NC_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_NC_CAM_EASE);
		while (time1 > 0.0f) {

		    time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NC_WAIT1 - time1) / ATK_NC_WAIT1);

			m_curRate = ease(0, 1.0f, rate, 1.0f);
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate*180.0f);
			yield return 0;
		}
	}

	/// <summary>
	/// The mirror of ActionTypeAtkNC1: m_curRate falls from 1 to 0, and the steer rotation goes
	/// back to 0.
	/// </summary>
	private IEnumerator ActionTypeAtkNC2()
	{
		float time1 = ATK_NC_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_NC_CAM_EASE);
		while (time1 > 0.0f) {

		    time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NC_WAIT1 - time1) / ATK_NC_WAIT1);

			m_curRate = 1.0f - ease(0, 1.0f, rate, 1.0f);
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate*180.0f);
			yield return 0;
		}
	}

	/// <summary>
	/// After ATK_NC_EF_TIME, attaches the head-attack effect and tags it with cChaseAttackInfo. It
	/// then tracks the player's distance in the local space of the collision object's parent for
	/// ATK_NC_JUDGE_TIME, and judges the dodge before destroying the effect.
	/// </summary>
	private IEnumerator ActionTypeAtkNC3()
	{
		yield return new WaitForSeconds( ATK_NC_EF_TIME );

		GameObject	bombObj = null;
		GameObject	headAttack = Instantiate(m_HeadAttack_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		headAttack.transform.parent = m_ControlObject.transform;

		cChaseCollision cc1 = m_ControlObject.GetComponentInChildren<cChaseCollision>();
		if (cc1 != null) {
			bombObj = cc1.gameObject;
		}
		cChaseAttackInfo cai = headAttack.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC;
		cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NC );

		m_DistanceMin = LARGE_NUM;
		float time1 = ATK_NC_JUDGE_TIME;
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			if (m_DistanceMin > 0) {
				if (bombObj != null) {
					Vector3 relVec = bombObj.transform.parent.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
					float distance = relVec.magnitude;
					if (m_DistanceMin > distance) {
						m_DistanceMin = distance;
					}
	                // A damage or barrier reaction counts as a hit: distance becomes 0, which
	                // stops the loop from measuring. The player's lane is pushed once, away from
	                // the boss.
	                if (m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount>0) {
						m_DistanceMin = 0;
                        m_MakeMap.ChasePlayer.LaneAdd += (m_MakeMap.GetPlayerX() < m_X ? -ATK_NC_PUSH_X : ATK_NC_PUSH_X);
                    }
				}
			}
			yield return 0;
		}
		if (m_DistanceMin > ATK_NC_COOL) {
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0) {
			m_MakeMap.incNiceDodgeCount(true, false);
		}
        Destroy(headAttack);
        headAttack = null;
	}

	private IEnumerator ActionTypeAtkNC4()
	{
		yield return new WaitForSeconds( ATK_NC_TUTORIAL );
		m_MakeMap.raceView.playActionGuide( ATK_NC_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}

	/// <summary>
	/// After ATK_NC_EF_TIME1, attaches the second head-attack effect to the control object for each
	/// rush.
	/// </summary>
	private IEnumerator ActionTypeAtkNC5()
	{
		yield return new WaitForSeconds( ATK_NC_EF_TIME1 );

		GameObject headAttack = Instantiate(m_HeadAttack_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		headAttack.transform.parent = m_ControlObject.transform;
	}

	/// <summary>
	/// Reads and clamps the stage values. It centres in front of the player and builds the camera
	/// spline, then circles around the player. It performs ATK_NC_RUSH_NUM rushes, each followed by
	/// a judge, and finally unwinds the camera and drops back.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkC()
	{
		float v006 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_006 );
		float v007 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_007 );
		float v008 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_008 );
		// devide by zero とjsonパース失敗が原因でバグが出る場合があるので、ここでチェック。
		if (v006 <= 0) {
			v006 = 5.0f;
			v007 = 3.0f;
			v008 = 2.0f;
		}
		ATK_NC_RUSH_SPEED = Mathf.Clamp( v006, 0.1f, 20.0f);
		// The cast truncates, so 3.7 gives 3 rushes, and the clamp keeps the count between 1 and
		// 5.
		ATK_NC_RUSH_NUM = (int)Mathf.Clamp( v007, 1, 5);
		ATK_NC_WAIT3 = Mathf.Clamp( v008, 0.01f, 10.0f);

		m_MakeMap.ChaseCamera.SetBossAim(  0.0f );
		m_RejectCounterAttack = false;

		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_C;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ));

		SetNotCollision2D(true);

		yield return StartCoroutine( ActionMovePX( 0.0f, ATK_NC_POS_Z0, ATK_NC_POS_SPEED0 ));
		// A player left of centre gives side +1, and the camera swings to the right.
		m_Side = m_MakeMap.GetPlayerX() < 0f ? 0 : 1;
		float side = (m_Side == 0 ? 1.0f : -1.0f);
		{
			Vector3[] tipPoints = new Vector3[3];
			cChaseCamera cha = m_MakeMap.ChaseCamera;
			tipPoints[0] = cha.m_CameraBasePos;
			tipPoints[1] = cha.m_CameraBasePos + Vector3.right*ATK_NC_CAMPOS_R1*side + Vector3.up*ATK_NC_CAMPOS_U1 + Vector3.forward*ATK_NC_CAMPOS_F1;
			tipPoints[2] = cha.m_CameraBasePos + Vector3.right*ATK_NC_CAMPOS_R2 + Vector3.up*ATK_NC_CAMPOS_U2 + Vector3.forward*ATK_NC_CAMPOS_F2;

			IEnumerable<Vector3> smoothTip = cChaseInterpolate.NewCatmullRom (tipPoints, ATK_NC_DIVISIONS, false);
			m_CameraSPos = new List<Vector3>(smoothTip);	

			// Cumulative path lengths over the Catmull-Rom samples, which CameraFuncNC uses to
			// move along the path at an even rate by distance.
			sum = new float[ m_CameraSPos.Count ];
			m_totalSum = 0.0f;
			for (int i = 0; i < m_CameraSPos.Count-1; i++) {
				sum[i] = m_totalSum;
				m_totalSum += Vector3.Distance(m_CameraSPos[ i + 1 ], m_CameraSPos[ i ]);
			}
			sum[ m_CameraSPos.Count-1] = m_totalSum;

			// The angle spline reuses the same points array as yaw and pitch keys. Side 0 sweeps
			// the yaw -90 → 0 → 90 and side 1 sweeps 270 → 180 → 90, so the camera passes around
			// opposite sides.
			if (m_Side == 0) {
				tipPoints[0] = new Vector3(0, -90, cha.CameraPitchOld);
				tipPoints[1] = new Vector3(0, 0, ATK_NC_CAMROT_P1);
				tipPoints[2] = new Vector3(0, 90, ATK_NC_CAMROT_P2);
			}
			else {
				tipPoints[0] = new Vector3(0, 270, cha.CameraPitchOld);
				tipPoints[1] = new Vector3(0, 180, ATK_NC_CAMROT_P1);
				tipPoints[2] = new Vector3(0, 90, ATK_NC_CAMROT_P2);
			}
			smoothTip = cChaseInterpolate.NewCatmullRom (tipPoints, ATK_NC_DIVISIONS, false);
			m_CameraSAng = new List<Vector3>(smoothTip);	
			m_index = 0;
			m_time1 = 0.0f;
			m_Back = false;
		}
		// With defaults, rushTime is 5/5 = 1 s and the camera lasts 1*2 + (2 + 1*2)*3 = 14 s. That
		// covers the camera swing in and out and every rush with its pause.
		float rushTime = ATK_NC_WAIT2/ATK_NC_RUSH_SPEED;
		m_MakeMap.BossCamera = ATK_NC_WAIT1*2 + (ATK_NC_WAIT3 + rushTime*2)*ATK_NC_RUSH_NUM;
		m_MakeMap.ChaseCamera.func1 = CameraFuncNC;

		StartCoroutine(ActionTypeAtkNC1());
		float time1 = ATK_NC_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_NC_MOVE_EASE);

		float sx = 2.6f;
		float sz = 0.3f;

		// Offset of the boss from the player. The loop below rotates it by up to 180 degrees,
		// eased, to swing the boss around the player.
		float x0 = m_X - m_MakeMap.GetPlayerX();
		float z0 = m_Z - m_MakeMap.GetPlayerZ() + m_MakeMap.GetBossZ();
		while (time1 > 0.0f) {

		    time1 -= Time.deltaTime;
			float r1 = (ATK_NC_WAIT1 - time1) / ATK_NC_WAIT1;
			// 0.017453292 converts degrees to radians. At r1 = 0.5 with EaseOutQuad the angle is
			// 135 degrees.
			float r2 = -side*ease(0, 1.0f, r1, 1.0f)*0.017453292f*180.0f;
			float cth = Mathf.Cos( r2 );
			float sth = Mathf.Sin( r2 );
			// The sx/sz ratio makes the orbit elliptical in world units. X is then scaled by
			// ATK_NC_MOVE_SX and clamped to ±ATK_NC_RANGE_X, so the boss stays on the road.
			m_X = Mathf.Clamp(m_MakeMap.GetPlayerX() + (x0*cth - z0*sth*sz/sx)*ATK_NC_MOVE_SX, -ATK_NC_RANGE_X, ATK_NC_RANGE_X);
			m_Z = m_MakeMap.GetPlayerZ() + x0*sth*sx/sz + z0*cth - m_MakeMap.GetBossZ();

			ResetCollision2D();
			yield return 0;
		}
		StartCoroutine(ActionTypeAtkNC4());

		ease = cChaseInterpolate.Ease(ATK_NC_RUSH_EASE);
		for (int i = 0; i < ATK_NC_RUSH_NUM; ++i) {

			m_Anim.SetBool( STATE_ATTACK002, true );

			StartCoroutine(ActionTypeAtkNC5());
			time1 = rushTime;
			float x1 = m_X;
			float x2 = m_MakeMap.GetPlayerX();
			float z1 = m_Z;
			
			while (time1 > 0.0f) {

			    time1 -= Time.deltaTime;
				float rate = (rushTime - time1)/rushTime;
				// The target X follows the player until the last ATK_NC_RUSH_ZAN seconds, then
				// freezes, which leaves a window to dodge.
				if(time1 > ATK_NC_RUSH_ZAN) {
					x2 = m_MakeMap.GetPlayerX();
				}
				m_X = ease(x1, x2 - x1, rate, 1.0f);

				float z2 = m_MakeMap.GetPlayerZ() + ATK_NC_POS_Z2 - m_MakeMap.GetBossZ();
				m_Z = ease(z1, z2 - z1, rate, 1.0f);

				ResetCollision2D();
				yield return 0;
			}

			StartCoroutine(ActionTypeAtkNC3());
			m_Anim.SetBool( STATE_ATTACK002, false );
			yield return new WaitForSeconds( ATK_NC_WAIT3 );

			// Every rush except the last is followed by a pull back to ATK_NC_POS_Z1 in front of
			// the player.
			if (i < ATK_NC_RUSH_NUM-1) {
				time1 = rushTime;
				x1 = m_X;
				z1 = m_Z;
				while (time1 > 0.0f) {

				    time1 -= Time.deltaTime;
					float rate = (rushTime - time1)/rushTime;
					m_X = ease(x1, m_MakeMap.GetPlayerX() - x1, rate, 1.0f);

					float z2 = m_MakeMap.GetPlayerZ() + ATK_NC_POS_Z1 - m_MakeMap.GetBossZ();
					m_Z = ease(z1, z2 - z1, rate, 1.0f);

					ResetCollision2D();
					yield return 0;
				}
			}
		}

		StartCoroutine(ActionTypeAtkNC2());
		yield return StartCoroutine( ActionMoveZ( ATK_NC_POS_Z3, 1.0f ));
		yield return new WaitForSeconds( 1.0f );

		m_MakeMap.ChaseCamera.SetBossAim(  1.0f );
		SetNotCollision2D(false);
		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}


	/// <summary>
	/// Finds the child collision object named "bomb" and ends at once if there is none. After
	/// ATK_A_DAMAGEON_TIME it enables that collider with attack info and judges the dodge for
	/// ATK_A_DAMAGEOFF_TIME. Afterwards it disables the collider, ends the counter and removes the
	/// counter effect.
	/// </summary>
	private IEnumerator ActionTypeAtkA1()
	{
		cChaseCollision[] ccs = m_ControlObject.GetComponentsInChildren<cChaseCollision>();
		GameObject	bombObj = null;
		foreach (cChaseCollision cc in ccs) {
			if (cc.gameObject.name == "bomb") {
				bombObj = cc.gameObject;
				break;
			}
		}
		if (bombObj == null) {
			yield break;
		}

		Collider c1 = bombObj.GetComponent<Collider>();
		if (c1 != null) {
			yield return new WaitForSeconds( ATK_A_DAMAGEON_TIME );
			c1.enabled = true;
			cChaseAttackInfo cai = bombObj.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A );

			m_DistanceMin = LARGE_NUM;
			float time1 = ATK_A_DAMAGEOFF_TIME;
			while (time1 > 0.0f) {
				time1 -= Time.deltaTime;
				if (m_DistanceMin > 0) {
					Vector3 relVec = bombObj.transform.parent.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
					float distance = relVec.magnitude;
					if (m_DistanceMin > distance) {
						m_DistanceMin = distance;
					}
	                if (m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount>0) {
						m_DistanceMin = 0;
                        // The push is away from the boss's approach side: with m_AttackASide true
                        // the lane shifts by -ATK_A_PUSH_X.
                        m_MakeMap.ChasePlayer.LaneAdd += (!m_AttackASide ? ATK_A_PUSH_X : -ATK_A_PUSH_X);
                    }
				}
				yield return 0;
			}
			if (m_DistanceMin > ATK_A_COOL) {
				m_MakeMap.incNiceDodgeCount(false, false);
			}
			else if (m_DistanceMin > 0) {
				m_MakeMap.incNiceDodgeCount(true, false);
			}
			Destroy( cai );
			cai = null;
			c1.enabled = false;
			m_CounterAttack = false;
			if (m_CounterObj != null) {
				Destroy( m_CounterObj );
				m_CounterObj = null;
			}
		}   
	}

	/// <summary>
	/// Starts the camera effect and shows the left or right side-press effect for ATK_A_EF_LIFE
	/// seconds.
	/// </summary>
	private IEnumerator ActionTypeAtkA2(float waitTime)
	{
		yield return new WaitForSeconds( waitTime );
		m_MakeMap.BossCamera = ATK_A_DOSIN_WAIT;
		GameObject sidePress = Instantiate(m_AttackASide ? m_SidePress_L_00Org : m_SidePress_R_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		sidePress.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds( ATK_A_EF_LIFE );
		Destroy( sidePress );
		sidePress = null;

	}

	private IEnumerator ActionTypeAtkA3(float waitTime)
	{
		yield return new WaitForSeconds( waitTime );
		m_MakeMap.raceView.playActionGuide( ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}

	/// <summary>
	/// Chosen by a counter or by normal selection. It closes in beside the player, strikes, falls
	/// back in Z, reappears on the far side, and runs forward to its strike depth. It clears
	/// m_CounterAttack through ActionTypeAtkA1 but does not reset m_RejectCounterAttack.
	/// </summary>
	protected override IEnumerator ActionTypeAtkA()
	{
		float v010 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_010 );
		float v011 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_011 );
		// devide by zero とjsonパース失敗が原因でバグが出る場合があるので、ここでチェック。
		if (v010 <= 0) {
			v010 = 5.0f;
			v011 = 2.0f;
		}
		ATK_A_MOVE_SPEED = Mathf.Clamp( v010, 0.1f, 20.0f);
		ATK_A_MOVE_TIME = Mathf.Clamp( v011, 0.01f, 10.0f);

		m_MakeMap.ChaseCamera.SetBossAim(  0.0f );
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ));
		SetNotCollision2D(true);

		m_AttackASide = m_MakeMap.GetPlayerX() < m_X;
		m_Anim.SetTrigger( m_AttackASide ? STATE_ATTACK003L : STATE_ATTACK003R );

		StartCoroutine(ActionTypeAtkA2(ATK_A_MOVE_TIME + ATK_A_EF_TIME));
		StartCoroutine(ActionTypeAtkA3(ATK_A_MOVE_TIME + ATK_A_TUTORIAL));

		float time1 = ATK_A_MOVE_TIME;

		float px0 = m_MakeMap.GetPlayerX();
		float pxAdd = 0.0f;
		// The target sits ATK_A_POS_X1 beside the player, on the boss's side, and flips if that
		// would leave ±ATK_A_RANGE_X. With the player at 1.2 and the boss at 2, +1 would give 2.2,
		// above 1.8, so -1 is used and the target is 0.2.
		if (px0 < m_X) {
			pxAdd = ATK_A_POS_X1;
			if (px0 + pxAdd > ATK_A_RANGE_X) {
				pxAdd = -ATK_A_POS_X1;
			}
		}
		else {
			pxAdd = -ATK_A_POS_X1;
			if (px0 + pxAdd < -ATK_A_RANGE_X) {
				pxAdd = ATK_A_POS_X1;
			}
		}
		float sx = m_MakeMap.GetLaneSize();
		float sz = 0.3f;

		while (time1 > 0.0f) {

			time1 -= Time.deltaTime;

			float tx = Mathf.Clamp(m_MakeMap.GetPlayerX() + pxAdd, -ATK_A_RANGE_X, ATK_A_RANGE_X);
			float tz = m_MakeMap.GetPlayerZ() + ATK_A_POS_Z1;

			Vector2 d2 = new Vector2( (tx - m_X)*sx, (tz-m_Z-m_MakeMap.GetBossZ())*sz);
			// Moves a fixed distance per frame in lane-scaled space, then divides by each axis
			// scale to return to world units. When closer than one step it snaps to the target.
			float moveLength = ATK_A_SPEED * ATK_A_MOVE_SPEED*Time.deltaTime;

			float d2mag = d2.magnitude;
			if (d2mag > moveLength) {
				m_X += d2.x*moveLength/(d2mag*sx);
				m_Z += d2.y*moveLength/(d2mag*sz);
			}
			else {
				m_X = tx;
				m_Z = tz-m_MakeMap.GetBossZ();
			}

			ResetCollision2D();
			yield return 0;
		}

		float	oldZ = m_Z;
		m_Anim.SetTrigger( m_AttackASide ? STATE_ATTACK003L : STATE_ATTACK003R );
		StartCoroutine(ActionTypeAtkA1());

		yield return new WaitForSeconds( ATK_A_TOUCH_DOWN );

		// With defaults, the boss backs off for 2 - 0.5 = 1.5 s at 30, which is 45 units.
		time1 = ATK_A_WAIT1 - ATK_A_TOUCH_DOWN;
		while (time1 > 0.0f) {

			time1 -= Time.deltaTime;
			m_Z -= ATK_A_BACK_SPEED*Time.deltaTime;
			ResetCollision2D();
			yield return 0;
		}

		m_Anim.SetTrigger( STATE_ATTACK003RUN );

		// Reappears on the side opposite the player and drops the player's tap target if it was
		// the boss.
		m_X = m_MakeMap.GetPlayerX() > 0.0f ? -2.0f : 2.0f;

		cChaseEnemy enemy = m_MakeMap.GetBoss();
		if (m_MakeMap.ChasePlayer.TappedEnemy == enemy) {
			m_MakeMap.ChasePlayer.TappedEnemy = null;
			enemy.Targeted = false;
		}

		// The run lasts exactly long enough to return to oldZ. With defaults, 45 units at 10 take
		// 4.5 s.
		time1 = (oldZ - m_Z)/ATK_A_RUN_SPEED;
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			m_Z += ATK_A_RUN_SPEED*Time.deltaTime;
			ResetCollision2D();
			yield return 0;
		}

		m_Anim.SetTrigger( STATE_ATTACK003E );

		yield return new WaitForSeconds( ATK_A_WAIT2 );

		m_MakeMap.ChaseCamera.SetBossAim(  1.0f );
		SetNotCollision2D(false);
		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// Clears any counter, starts the fade-in effect and reverses every Eff_EnemyFade2, then pins
	/// the boss to m_LastZ for 10 seconds before freeing the action slot.
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_CounterAttack = false;

		m_Action = eAction.ACTION_DEAD;

		MoveZ( m_LastZ, 0.5f);
		yield return 0;
		if (cBossBehaviour.m_FadeInL_00Org != null && m_ControlObject != null) {
			GameObject obj = Instantiate(cBossBehaviour.m_FadeInL_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj.transform.parent = m_ControlObject.transform;
		}
		else {
			if (cBossBehaviour.m_FadeInL_00Org == null) {
				Logger.info("m_FadeInL_00Org null");
			}
			if (m_ControlObject == null) {
				Logger.info("m_ControlObject null");
			}
		}
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 ef in efs) {
			ef.reverse = true;
			ef.m_DoStart = true;
		}

		float time1 = 10.0f;
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			MoveZ( m_LastZ, 0.5f);
			yield return 0;
		}

		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// Spawns the restart effect on the boss shadow on the frame the accumulated time crosses
	/// RESTART_EF_TIME. With curTime 0.38 and dt 0.03, it fires. A threshold of zero or below never
	/// fires, since curTime starts at 0.
	/// </summary>
	private void CheckRestart( ref float curTime, float deltaTime)
	{
		if (curTime < RESTART_EF_TIME && curTime + deltaTime >= RESTART_EF_TIME) {
			GameObject shadowObj = m_MakeMap.GetBoss().GetShadow();
			if (shadowObj != null && m_Restart_00Org != null) {
				restartObj = Instantiate(m_Restart_00Org, shadowObj.transform.position, shadowObj.transform.rotation) as GameObject;
				restartObj.transform.parent = shadowObj.transform;
				restartObj.transform.localScale = Vector3.one*RESTART_EF_SCALE;
			}
		}
		curTime += deltaTime;
	}

	/// <summary>
	/// Pins the boss at X 0.5, Z 0 for 0.5 s plus RESTART_WAIT, with one curTime running across
	/// both waits for the effect timing. It then removes the effect and sets an escape length.
	/// </summary>
	protected override IEnumerator ActionTypeRestart()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_RESTART;
		if (m_Anim != null) {
			m_Anim.SetBool( TR_RESTART_ENEMY, true);
		}

		m_Z = 0.0f;
		m_X = 0.5f;
		ResetCollision2D();
		yield return 0;
		float time1 = 0.5f;
		float curTime = 0;
		while (time1 > 0.0f) {
		    time1 -= Time.deltaTime;
			m_Z = 0.0f;
			m_X = 0.5f;
			ResetCollision2D();
			CheckRestart( ref curTime, Time.deltaTime );
			yield return 0;
		}

		time1 = RESTART_WAIT;
		while (time1 > 0.0f) {

		    time1 -= Time.deltaTime;
			m_Z = 0.0f;
			m_X = 0.5f;
			ResetCollision2D();
			CheckRestart( ref curTime, Time.deltaTime );
			yield return 0;
		}
		if (restartObj != null) {
			Destroy( restartObj );
			restartObj = null;
		}

		if (m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// Sets EscapeLength to any shortfall below AFTER_LIMIT_BREAK_ESCAPE. With a limit of 10
		// and a distance of 4 it is 6.
		float	dist = m_MakeMap.ChaseCamera.GetPlayerBossDistance();
		if (dist < AFTER_LIMIT_BREAK_ESCAPE) {
			EscapeLength = AFTER_LIMIT_BREAK_ESCAPE - dist;
		}

		m_ActionRunning = false;
	}

	// Update is called once per frame
	public override void Update ()
	{
		base.Update();

		// While a counter is pending, every frame forces ACTION_ATTACK_A as the next action. The
		// counter effect is spawned once and destroyed by ActionTypeAtkA1.
		if (m_CounterAttack) {
			m_NextAction = eAction.ACTION_ATTACK_A;
			if (m_CounterObj == null && m_Counter_00Org != null) {
				m_CounterObj = Instantiate(m_Counter_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				m_CounterObj.transform.parent = gameObject.transform;
			}
		}

	}
}
