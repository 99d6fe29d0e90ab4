/*
 * Drives one chase-mode boss: it loads the boss's effect prefabs and bullet assets once into
 * static fields, handles damage and death, and runs four attack coroutines plus death and restart
 * sequences. Each attack coroutine sets m_ActionRunning and m_Action, waits, turns off 2D
 * collision, moves to a Z ahead of the player, then loops frame by frame. Each frame it pins the
 * boss's X and Z to the player offset and calls a CheckAtk* helper. That helper fires one-shot
 * events (guide, effects, bullet volleys) when a running timer first crosses a threshold. Volley
 * coroutines run alongside and end by judging the dodge from m_DistanceMin. Every frame, Update
 * turns m_ControlObject toward the player, scaled by m_AimRate.
 */
using UnityEngine;
using System;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.GM;

/// <summary>
/// Overrides cBossBehaviour's damage, preload, Start, Update and action coroutines with this boss's
/// attacks; most tuning values are public fields, and some are replaced at run time by stage
/// parameters.
/// </summary>
public class cBoss008Behaviour : cBossBehaviour
{

    /// <summary>
    /// Forms the sound-effect prefab path in preload as "Assets/ABResources/Chase/Boss/SE/" +
    /// SE_NAME + ".prefab".
    /// </summary>
    public string SE_NAME = "bo_004002";

    /// <summary>
    /// Prefix for the boss-specific effect prefabs loaded in preload; the magic-aria prefab is
    /// loaded from a separate common folder instead.
    /// </summary>
    public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type002/";

    private const float LARGE_NUM = 1e+07f;

    /// <summary>
    /// Animator parameter names: STATE_ATTACK001 is set as a bool by attack A, STATE_ATTACK004 is a
    /// trigger for attack B, and near attack B picks STATE_ATTACK003 or STATE_ATTACK003M by side.
    /// </summary>
    public string STATE_ATTACK001 = "Attack001";
    public string STATE_ATTACK002 = "Attack002";
    public string STATE_ATTACK003 = "Attack003";
    public string STATE_ATTACK004 = "Attack004";
    public string STATE_ATTACK005 = "Attack005";
    public string STATE_ATTACK003M = "Attack006";
    public string STATE_LOOP_OFF = "Loop_Off";

    /// <summary>
    /// Clip names passed to PlayAudio; the calls pass either null or the spawned object (bullet or
    /// ice) as the second argument.
    /// </summary>
    public string SE_FIREWALL_LOOP = "se_chase_risky_firewall_loop";
    public string SE_FLY_LOOP = "se_chase_risky_fly_loop";
    public string SE_LASER_LOOP = "se_chase_risky_laser_loop";
    public string SE_BOMB_EXPLOSION = "se_chase_bomb_explosion";
    public string SE_PILLAR = "se_chase_risky_pillar";
    public string SE_SWORD_HIT = "se_sword_hit_02";

    public string SE_DESTROY_ICE = "se_chase_granade_destroy_ice";
    public string SE_MAGIC_CAST = "se_chase_granade_magic_cast";
    public string SE_MAKE_ICE = "se_chase_granade_make_ice";
    public string SE_FALL_ICE = "se_chase_granade_fall_ice";
    public string SE_CRASH_ICE = "se_chase_granade_crash_ice";

    /// <summary>
    /// Passed to ActionWaitZ at the start of every attack coroutine before the boss moves into
    /// position.
    /// </summary>
    public float ACTION_WAIT = 0.5f;

    public float WALL_ATTACK_LIMIT;

    private string STATE_ATTACK101 = "close_attack001";
    public string STATE_DEATH = "death";
    public string STATE_RESTART = "chase_restart_enemy";
    public string STATE_DAMAGE = "damage";

    public float WALL_ATTACK_RADIUS = 1f;

    /// <summary>
    /// Attack A timings are seconds on the timer that CheckAtkA advances, starting at 0 when the
    /// attack loops begin; the attack lasts ATK_A_WAIT1 + ATK_A_WAIT2, and ATK_A_POS_Z is the
    /// distance kept ahead of the player offset.
    /// </summary>
    public float ATK_A_KEY_WAIT = 0.4f;
    public float ATK_A_WAIT1 = 2f;
    public float ATK_A_WAIT2 = 2f;
	public float ATK_A_EF_SCALE = 1f;
	public float ATK_A_EF_WAIT = 1f;
	public float ATK_A_EF2_WAIT = 1f;
	public float ATK_A_POS_Z = 70f;
	public float ATK_A_TUTORIAL = 1f;

	/// <summary>
	/// Attack B runs five phases (WAIT1, WAIT1W, WAIT2, WAIT2W, WAIT3) plus a final hold of WAIT3W;
	/// the pillar volley starts at ATK_B_EF1_WAIT, and PILLAR_NUM/PILLAR_INT are replaced by stage
	/// values when BOSSVAR_001 is at least 1.
	/// </summary>
	public float ATK_B_KEY_WAIT = 0.4f;
    public float ATK_B_WAIT1 = 0.9f;
    public float ATK_B_WAIT1W = 0.1f;
	public float ATK_B_WAIT2 = 5f;
	public float ATK_B_Y2 = 1f;
	public float ATK_B_WAIT2W = 5f;
	public float ATK_B_WAIT3 = 5f;
	public float ATK_B_WAIT3W = 5f;
	public float ATK_B_POS_Z1 = 30f;
	public float ATK_B_POS_Z2 = 60f;
	public float ATK_B_EF1_WAIT = 1f;
	public float ATK_B_EF1_OFSZ = -10f;
	public float ATK_B_EF1_TOPY = 1f;
	public float ATK_B_EF1_LIFE1 = 1.5f;
	public float ATK_B_EF1_LIFE2 = 1.6f;
	public float ATK_B_PILLAR_Y = 0.1f;
	public float ATK_B_PILLAR_SPD = 10f;
	public float ATK_B_SE3_WAIT = 1f;
    public int ATK_B_PILLAR_NUM = 1;
    public float ATK_B_PILLAR_INT = 0.5f;
	public float ATK_B_JUDGE_TIME = 2f;
	public float ATK_B_COOL = 2f;
	public float ATK_B_TUTORIAL = 1f;
	/// <summary>
	/// Near attack A drops ATK_NA_ICE_TIME waves of ATK_NA_ICE_NUM ice bullets spaced
	/// ATK_NA_ICE_GAP apart, with waves ATK_NA_ICE_INT seconds apart; ICE_TIME, INT, NUM, GAP and
	/// FALL come from BOSSVAR_003..007 when BOSSVAR_003 is above 0.
	/// </summary>
	public float ATK_NA_KEY_WAIT = 0.4f;
    public float ATK_NA_WAIT1 = 0.9f;
    public float ATK_NA_WAIT1W = 0.1f;
    public float ATK_NA_WAIT2 = 0.1f;
	public float ATK_NA_POS_Z1 = 30f;
	public float ATK_NA_POS_Z2 = 60f;
	public float ATK_NA_EF_WAIT = 1f;
	public int ATK_NA_ICE_TIME = 1;
    public float ATK_NA_ICE_INT = 0.5f;
    public int ATK_NA_ICE_NUM = 1;
	public float ATK_NA_ICE_GAP = 1f;
	public float ATK_NA_ICE_FALL = 0.5f;
	public float ATK_NA_CRASH_TIME = 0.6f;
	public float ATK_NA_JUDGE_TIME = 0.7f;
	public float ATK_NA_ICE_COOL = 2f;
	public float ATK_NA_TUTORIAL = 1f;
	public float ATK_NA_CAST = 1f;

	/// <summary>
	/// Reset to 10000000 at the start of each volley. After the judge wait, a value above the
	/// attack's cool threshold calls incNiceDodgeCount(false, false), a value in (0, threshold]
	/// calls incNiceDodgeCount(true, false), and 0 or less calls nothing.
	/// </summary>
	public float m_DistanceMin = 10000000f;

    /// <summary>
    /// Near attack B timings on CheckAtkNB's timer: the emitter laser appears at EF_WAIT, stops
    /// emitting at EF_END and is destroyed one second after that; the side laser exists from
    /// EF2_WAIT to EF2_END.
    /// </summary>
    public float ATK_NB_KEY_WAIT = 0.4f;
    public float ATK_NB_WAIT1 = 1f;
    public float ATK_NB_FIRE_INTERVAL = 0.5f;
    public float ATK_NB_EF_SCALE = 1f;
    public float ATK_NB_EF_WAIT = 1.2f;
    public float ATK_NB_EF_END = 3.2f;
    public float ATK_NB_EF2_WAIT = 1.2f;
    public float ATK_NB_EF2_END = 3.2f;
		public float ATK_NB_POS_Z = 60f;
	public float ATK_NB_TUTORIAL = 1f;

	/// <summary>
	/// AIM_WAIT is copied into m_AimWait in Start; ATK_RS_AIMON_TIME is how long the aim strength
	/// takes to ramp from 0 back to 1 after a restart.
	/// </summary>
	public float AIM_WAIT = 0.5f;
	public float ATK_RS_AIMON_TIME = 3f;

	/// <summary>
	/// Prefab originals are static, so every instance of this boss shares them; they are filled
	/// once under the m_Loaded guard and cleared by unload.
	/// </summary>
	private static GameObject m_FireLaser_00Org = null;
	private static GameObject m_FireLaser_01LOrg = null;
	private static GameObject m_FireLaser_01ROrg = null;
	private static GameObject m_FireWall_01Org = null;
	private static GameObject m_WarmingUp_00Org = null;
	private static GameObject m_NearEnemyBall_01Org = null;
    private static GameObject m_Aria_Demo_00Org = null;
    private static bool m_Loaded = false;

    /// <summary>
    /// Taken from the map's boss in Start; it is the object that aiming rotates and that several
    /// effects are parented to, and it stays null when there is no map.
    /// </summary>
    private GameObject m_ControlObject;
	/// <summary>
	/// Z captured at the killing blow; ActionTypeDead keeps moving the boss back to it.
	/// </summary>
	private float m_LastZ;
    /// <summary>
    /// Loaded on every preload call, outside the m_Loaded guard, then instantiated in Start.
    /// </summary>
    private static GameObject m_SeObjOrg = null;
	/// <summary>
	/// Last yaw applied to m_ControlObject, in degrees, kept within [-180, 180] by
	/// aimForCloudDirection.
	/// </summary>
	private float m_LastYDeg = 0;
	/// <summary>
	/// Multiplier from 0 to 1 on the aiming turn; 0 stops aiming entirely, and ActionAimOn ramps it
	/// back up.
	/// </summary>
	private float m_AimRate;
	private float m_AimWait;
	private float atkATime;
	private int atkAphase;
	private GameObject atkAeffect1;
	/// <summary>
	/// Random 0 or 1 chosen at the start of attack B.
	/// </summary>
	private int m_NAside;
	private string m_oldName;
	private int m_oldLayer;
	/// <summary>
	/// Chosen in ActionTypeNAtkB: 0 picks the right laser prefab and STATE_ATTACK003, 1 picks the
	/// left prefab and STATE_ATTACK003M.
	/// </summary>
	private int atkB_side;
	/// <summary>
	/// Live laser instances, shared between CheckAtkNB, which creates and times them, and
	/// ActionTypeNAtkBEnd, which removes them when the boss dies mid-attack.
	/// </summary>
	private GameObject FireLaser00 = null;
	private GameObject FireLaser01 = null;



    //=========================
    //  ダメージ実施
    //=========================
    public override void ExecDamage(System.Int64 damageValue, int flag)
    {
        // ExecDamage1st fills param and returns a result; a result of 0 takes the death path, and
        // param, not damageValue, is what reaches base.ExecDamage at the end.
        System.Int64 param = 0;
        System.Int64 damageResult = ExecDamage1st(damageValue, ref param);
        m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
        // Non-positive damage changes no state here, but the HP view update above and
        // base.ExecDamage below still run.
        if (damageValue <= 0)
        {
            // ダメージが0なら通常状態のまま
        }
        else if (damageResult == 0)
        {
            // Only flag 0 plays the sword-hit sound; any other flag applies the damage silently.
            if (flag == 0)
            {
                PlayAudio(SE_SWORD_HIT, null);
            }

            m_Anim.SetBool(STATE_DEATH, true);

            // Turns off lock-on and the Collider on every child collision part, so the dying boss
            // can no longer be targeted or hit.
            cChaseCollision[] colls = this.GetComponentsInChildren<cChaseCollision>();
            foreach (cChaseCollision coll in colls)
            {
                coll.m_LockOn = false;
                coll.m_LockOnNext = false;

                Collider col = coll.gameObject.GetComponent<Collider>();
                if (col)
                {
                    col.enabled = false;
                }
            }

            // 移動停止
            m_LastZ = m_Z;
            ChaseEnemy.Move2D.SetDirection(0, 0);

            // m_NextAction is set to dead before ExecDead so the running attack loops see
            // ACTION_DEAD at their next dead check and exit.
            m_NextAction = eAction.ACTION_DEAD;
            ExecDead();
        }
        else
        {
            if (flag == 0)
            {
                PlayAudio(SE_SWORD_HIT, null);
            }

            // The damage animation bool is set only when IsActionMove() returns true.
            if (IsActionMove() == true)
            {
                m_Anim.SetBool(STATE_DAMAGE, true);
            }

            // ダメージから復帰したら減速を止める
            ChaseEnemy.Move2D.SetDirection(0, 0);
        }

        // Runs for every damage value, including zero and negative ones.
        base.ExecDamage(param, flag);
    }

    // 起動時初期化処理
    public override void preload()
    {
        // Without a map, nothing is loaded; Start still continues, and m_SeObjOrg stays as it was.
        if (m_MakeMap == null)
        {
            return;
        }

        m_SeObjOrg = (GameObject)Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject));

        // The effect prefabs and bullet assets load only once until unload clears m_Loaded.
        if (!m_Loaded)
        {
            m_FireLaser_00Org = (GameObject)Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type002_IceLaser_00.prefab", typeof(GameObject));
            m_FireLaser_01LOrg = (GameObject)Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type002_IceLaser_01_L.prefab", typeof(GameObject));
            m_FireLaser_01ROrg = (GameObject)Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type002_IceLaser_01_R.prefab", typeof(GameObject));
            m_FireWall_01Org = (GameObject)Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type002_IceWall_01.prefab", typeof(GameObject));
            m_WarmingUp_00Org = (GameObject)Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type002_WarmingUp_00.prefab", typeof(GameObject));
            m_Aria_Demo_00Org = (GameObject)Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject));

            // Each bullet class loads its own assets, which attacks A, B and NA need before they
            // spawn bullets.
            cChaseBullet0081.preload();
            cChaseBullet0082.preload();
            cChaseBullet0083.preload();
            cChaseBullet0084.preload();
            cChaseBullet0085.preload();
            m_Loaded = true;

        }

    }

    /// <summary>
    /// Clears every static prefab and unloads the bullet classes so that the next preload loads
    /// them again.
    /// </summary>
    public static void unload()
    {
        m_FireLaser_00Org = null;
        m_FireLaser_01LOrg = null;
        m_FireLaser_01ROrg = null;
        m_FireWall_01Org = null;
        m_WarmingUp_00Org = null;
        m_Aria_Demo_00Org = null;
        m_SeObjOrg = null;
        cChaseBullet0081.unload();
        cChaseBullet0082.unload();
        cChaseBullet0083.unload();
        cChaseBullet0084.unload();
        cChaseBullet0085.unload();
        m_Loaded = false;
    }
    //=========================
    //  起動時初期化処理
    //=========================
    public override void Start()
    {
        // Must run before base.Start and before m_SeObjOrg is checked below, so the prefabs exist
        // for this instance.
        preload();

        // Values for fields defined in cBossBehaviour, set before base.Start runs.
        m_XMax = 2;     // プレイヤー位置の前後移動範囲
        m_XSpeed = 2;       // プレイヤー位置の前後移動速度

        m_ActionRunning = false;

        m_Anim = GetComponentInChildren<Animator>();
        // CutIn用のProperty
        TR_RESTART_ENEMY = STATE_RESTART;

        // Runs after m_Anim and TR_RESTART_ENEMY are set.
        base.Start();

        if (m_MakeMap != null)
        {
            // Everything that uses m_ControlObject (aiming, effect parenting, lasers, death fade)
            // assumes it was found here.
            m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
        }

        if (m_SeObjOrg != null)
        {
            // The sound object is made a sibling of the boss and is linked through the
            // cChaseAudioClip on m_SeBody before the fly loop starts.
            GameObject seObj = (GameObject)GameObject.Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation);
            seObj.transform.parent = gameObject.transform.parent;

            cChaseAudioClip chaseAudioClip = m_SeBody.GetComponent<cChaseAudioClip>();
            if (chaseAudioClip != null)
            {
                chaseAudioClip.m_ReferAudioObj = seObj;
            }
            PlayAudio(SE_FLY_LOOP, null);
        }

        // Starting yaw of -180 degrees; the first aiming frames lerp from there toward the
        // player's direction.
        m_LastYDeg = -180f;

        // Aiming starts at full strength.
        m_AimRate = 1f;
        m_AimWait = AIM_WAIT;

        IllSize = 1;

    }

    //=========================
    //  console攻撃Ａ
    //=========================
    private void CheckAtkA(ref float curTime, float deltaTime)
    {
        // Each event fires on the single call where the timer crosses its threshold (curTime < T
        // <= newTime), so it fires once per run. For example, with T = 1, curTime = 0.98 and delta
        // = 0.033, newTime is 1.013 and the event fires; on the next call curTime is 1.013, so it
        // does not fire again.
        float newTime = curTime + deltaTime;
        if (curTime < ATK_A_TUTORIAL && newTime >= ATK_A_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
        }
        if (curTime < ATK_A_EF_WAIT && newTime >= ATK_A_EF_WAIT)
        {
                                                    
            // The bullet starts at the boss's X, at height 0 and world Z = GetBossZ() + m_Z; if
            // EntryDirect returns null it is dropped without a sound or registration.
            cChaseBullet0081 soul = new cChaseBullet0081(m_MakeMap.gameObject);
            if (soul != null)
            {
                GameObject soulObject = soul.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0f, m_MakeMap.GetBossZ() + m_Z);
                if (soulObject == null )
                {
                    soul = null;
                }
                else
                {
                    // Tags the bullet with attack kind A and the stage's deceleration for A, then
                    // plays the fire-wall loop on the bullet object itself.
                    cChaseAttackInfo cai = soulObject.AddComponent<cChaseAttackInfo>();
                    cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
                    cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);

                    PlayAudio(SE_FIREWALL_LOOP, soulObject);

                    m_MakeMap.AddBullets(soul);
                }
            }
        }
        if (curTime < ATK_A_EF2_WAIT && newTime >= ATK_A_EF2_WAIT)
        {
            // The wall effect is parented to m_ControlObject so that it follows the boss's
            // position and aim.
            if (m_FireWall_01Org != null)
            {
                GameObject effectObject2 = (GameObject)GameObject.Instantiate(
                    		                   m_FireWall_01Org, 
                    		                   m_ControlObject.transform.position, 
                    		                   m_ControlObject.transform.rotation);
                effectObject2.transform.parent = m_ControlObject.transform;
            }
        }
        curTime = newTime;
    }

    //=========================
    //  console攻撃Ａアクション
    //=========================
    protected override IEnumerator ActionTypeAtkA()
    {
        // アクションに入る前の準備

        m_ActionRunning = true;

        // Sets the action kind, waits ACTION_WAIT, turns off 2D collision and moves to ATK_A_POS_Z
        // before the timed loops start.
        m_Action = eAction.ACTION_ATTACK_A;
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        SetNotCollision2D(true);

        yield return StartCoroutine(ActionMoveZ0(ATK_A_POS_Z, 1.0f));

        m_Anim.SetBool(STATE_ATTACK001, true);
        atkATime = 0f;
        atkAphase = 0;
        // X is frozen at its value when the attack starts and is rewritten every frame.
        float oldX = m_X;
        float oldZ = m_Z;
        float curtime = 0f;
        float time1 = ATK_A_WAIT1;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            CheckAtkA(ref curtime, Time.deltaTime);
            m_X = oldX;
            // m_Z is recomputed every frame so the boss stays ATK_A_POS_Z ahead of the player
            // offset as the boss Z changes. For example, offset 100, POS_Z 70 and boss Z 150 give
            // m_Z = 20, which is world Z 170.
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
            ResetCollision2D();
            // On death the loop exits at once and skips the next-action reset, the collision
            // restore and the m_ActionRunning reset at the end.
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }
        // The second phase runs the same per-frame body for ATK_A_WAIT2 more seconds while the
        // shared timer keeps counting.
        time1 = ATK_A_WAIT2;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            CheckAtkA(ref curtime, Time.deltaTime);
            m_X = oldX;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }

        // If nothing else queued a different action during the attack, the next action becomes
        // random.
        if (m_NextAction == m_Action)
        {
            // 次回アクションをリセットしていなら、次回はランダムアクション
            m_NextAction = eAction.ACTION_RANDOM;
        }

        SetNotCollision2D(false);

        m_ActionRunning = false;
    }

    /// <summary>
    /// Pillar volley started by CheckAtkB; it runs as its own coroutine alongside the attack B loop
    /// and ends with the dodge judgment.
    /// </summary>
    IEnumerator ActionTypeAtkB1()
    {
        // BOSSVAR_001 is the pillar count and BOSSVAR_002 the interval; they are applied only when
        // the count is at least 1, and they stay in the fields for later attacks.
        float pn = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
        float pi = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
        if (pn >= 1)
        {
            ATK_B_PILLAR_NUM = (int)pn;
            ATK_B_PILLAR_INT = pi;
        }

        m_DistanceMin = 10000000f;
        // -10 matches no case, so the first pillar may use any lane from -2 to 2.
        int lastX = -10;
        for (int i = 0; i < ATK_B_PILLAR_NUM; i++)
        {
            cChaseBullet0082 soul = new cChaseBullet0082(m_MakeMap.gameObject);
            if (soul != null)
            {
                // The emitter's position in m_ControlObject's local space; its y sets both the
                // bullet's top height and its spawn height above m_Y.
                Vector3 lp = m_ControlObject.transform.InverseTransformPoint(ChaseEnemy.GetEmitter().transform.position);
                soul.TOP_Y = lp.y + ATK_B_EF1_TOPY;
                soul.LIFE_SPAN1 = ATK_B_EF1_LIFE1;
                soul.LIFE_SPAN2 = ATK_B_EF1_LIFE2;
                soul.PILLAR_Y = ATK_B_PILLAR_Y;
                soul.BULLET_SPEED = ATK_B_PILLAR_SPD;

                float bz = m_MakeMap.GetBossZ() + m_Z;
                int x;
                // Lanes run from -2 to 2 (the integer Random.Range excludes its upper bound), and
                // each case keeps the new lane at least 2 away from the last. For example, after
                // lane 1 the choice is -2 or -1, and after 0 it is -2 or 2.
                switch (lastX)
                {
                    case -2:
                        x = UnityEngine.Random.Range(0, 3);
                        break;

                    case -1:
                        x = UnityEngine.Random.Range(1, 3);
                        break;

                    case 0:
                        x = (UnityEngine.Random.Range(0, 2) == 0) ? -2 : 2;
                        break;

                    case 1:
                        x = UnityEngine.Random.Range(-2, 0);
                        break;

                    case 2:
                        x = UnityEngine.Random.Range(-2, 1);
                        break;

                    default:
                        x = UnityEngine.Random.Range(-2, 3);
                        break;
                }
                lastX = x;
                // Launches from the boss toward lane x, with the target Z offset by ATK_B_EF1_OFSZ
                // from the boss Z (10 units nearer with the default of -10).
                GameObject soulObject = soul.EntryDirect(
                    m_MakeMap.gameObject.transform,
                    m_X,
                    m_Y + lp.y,
                    bz,
                    x,
                    bz + ATK_B_EF1_OFSZ);
                if (soulObject == null)
                {
                    soul = null;
                }
                else
                {
                    // 弾はそのまま
                    m_MakeMap.AddBullets(soul);

                    // Each pillar that spawned gets a companion 0084 bullet from the same start
                    // point.
                    cChaseBullet0084 soul2 = new cChaseBullet0084(m_MakeMap.gameObject);
                    if (soul2 != null)
                    {
                        GameObject soulObject2 = soul2.EntryDirect(
                            m_MakeMap.gameObject.transform,
                            m_X,
                            m_Y + lp.y,
                            bz);
                        if (soulObject2 == null)
                        {
                            soul2 = null;
                        }
                        else
                        {
                            m_MakeMap.AddBullets(soul2);
                        }
                    }

                }
            }

            // The wait also follows the last pillar, so the judgment comes PILLAR_NUM × PILLAR_INT
            // + JUDGE_TIME after the volley starts.
            yield return new WaitForSeconds(ATK_B_PILLAR_INT);
        }

        // 回避判定
        yield return new WaitForSeconds(ATK_B_JUDGE_TIME);
        if (m_DistanceMin > ATK_B_COOL)
        {
            m_MakeMap.incNiceDodgeCount(false, false);
        }
        else if (m_DistanceMin > 0)
        {
            m_MakeMap.incNiceDodgeCount(true, false);
        }
    }


    //=========================
    //  console攻撃Ｂ
    //=========================
    private void CheckAtkB(ref float curTime, float deltaTime)
    {
        // Shows the move guide at ATK_B_TUTORIAL and starts the pillar volley once at
        // ATK_B_EF1_WAIT.
        float newTime = curTime + deltaTime;

        if (curTime < ATK_B_TUTORIAL && newTime >= ATK_B_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
        }
        if (curTime < ATK_B_EF1_WAIT && newTime >= ATK_B_EF1_WAIT)
        {
            StartCoroutine(ActionTypeAtkB1());
        }
        curTime = newTime;
    }

    //=========================
    //  console攻撃Ｂアクション
    //=========================
    protected override IEnumerator ActionTypeAtkB()
    {
        // アクションに入る前の準備

        m_ActionRunning = true;

        m_Action = eAction.ACTION_ATTACK_B;
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        SetNotCollision2D(true);

        yield return StartCoroutine(ActionMoveZ0(ATK_B_POS_Z1, 1.0f));

        // Random.Range(0, 2) yields 0 or 1.
        m_NAside = UnityEngine.Random.Range(0, 2);	// 0:Right / 1:Left
        m_Anim.SetTrigger(STATE_ATTACK004);
        // The warm-up effect follows m_ControlObject; it is skipped if its prefab failed to load.
        if (m_WarmingUp_00Org != null)
        {
            GameObject effectObject1 = (GameObject)GameObject.Instantiate(
                                           m_WarmingUp_00Org,
                                           m_ControlObject.transform.position,
                                           m_ControlObject.transform.rotation);
            effectObject1.transform.parent = m_ControlObject.transform;
        }

        float curTime = 0;

        float time1 = ATK_B_WAIT1;
        float oldX = m_X;
        float oldZ = m_Z;
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
        cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            // rate runs from 0 to 1 over the phase; with WAIT1 = 0.9, after 0.45 s the rate is
            // 0.5. The eased move starts at oldZ and targets tgtZ, which is recomputed each frame
            // because the player moves.
            float rate = Mathf.Clamp01((ATK_B_WAIT1 - time1) / ATK_B_WAIT1);
            CheckAtkB(ref curTime, Time.deltaTime);
            m_X = oldX;
            tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
            m_Z = ease(oldZ, tgtZ - oldZ, rate, 1f);
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }
        // Short hold at the target Z.
        time1 = ATK_B_WAIT1W;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            CheckAtkB(ref curTime, Time.deltaTime);
            m_X = oldX;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }

        // Rises from Y 0 to ATK_B_Y2 over ATK_B_WAIT2.
        time1 = ATK_B_WAIT2;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_B_WAIT2 - time1) / ATK_B_WAIT2);
            CheckAtkB(ref curTime, Time.deltaTime);
            m_X = oldX;
            m_Y = Mathf.Lerp(0f, ATK_B_Y2, rate);
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }
        time1 = ATK_B_WAIT2W;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            CheckAtkB(ref curTime, Time.deltaTime);
            m_X = oldX;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }

        // Sinks from ATK_B_Y2 back to 0 over ATK_B_WAIT3.
        time1 = ATK_B_WAIT3;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_B_WAIT3 - time1) / ATK_B_WAIT3);
            m_Y = Mathf.Lerp(ATK_B_Y2, 0f, rate);
            CheckAtkB(ref curTime, Time.deltaTime);
            m_X = oldX;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }
        // The last hold is stretched by the volley length; with the defaults that is 5 + 0.5 × 1 =
        // 5.5 s.
        time1 = ATK_B_WAIT3W + ATK_B_PILLAR_INT * ATK_B_PILLAR_NUM;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            CheckAtkB(ref curTime, Time.deltaTime);
            m_X = oldX;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }

        if (m_NextAction == m_Action)
        {
            // 次回アクションをリセットしていなら、次回はランダムアクション
            m_NextAction = eAction.ACTION_RANDOM;
        }

        SetNotCollision2D(false);

        m_ActionRunning = false;
    }

    /// <summary>
    /// Ice volley started by CheckAtkNA; it drops rows centered on the player's position at each
    /// wave and then judges the dodge.
    /// </summary>
    IEnumerator ActionTypeAtkNA1()
    {
        m_DistanceMin = 10000000f;
        for (int i = 0; i < ATK_NA_ICE_TIME; i++)
        {
            // Centers the row on the player: with ICE_NUM 3 and GAP 1, the ice lands at playerX -
            // 1, playerX and playerX + 1.
            float xp = m_MakeMap.GetPlayerX() - ATK_NA_ICE_GAP * 0.5f * (ATK_NA_ICE_NUM - 1);
            float zp = m_MakeMap.GetPlayerZ();
            // Integer division marks the middle piece; with an even count it is the one right of
            // the middle (NUM 4 gives index 2).
            int center = ATK_NA_ICE_NUM / 2;
            for (int x = 0; x < ATK_NA_ICE_NUM; x++)
            {
                cChaseBullet0085 enemy = new cChaseBullet0085(m_MakeMap.gameObject);
                if (enemy != null)
                {
                    enemy.IS_CENTER = (x == center);
                    enemy.FALL_TIME = ATK_NA_ICE_FALL;
                    enemy.CRASH_TIME = ATK_NA_CRASH_TIME;
                    enemy.JUDGE_TIME = ATK_NA_JUDGE_TIME;
                    Vector3 lp = m_ControlObject.transform.InverseTransformPoint(ChaseEnemy.GetEmitter().transform.position);
                    GameObject enemyObject = enemy.EntryDirect(
                                                 m_MakeMap.gameObject.transform,
                                                 xp,
                                                 0,
                                                 zp);
                    if (enemyObject == null)
                    {
                        enemy = null;
                    }
                    else
                    {
                        // Only the center piece plays the make-ice sound, so each wave sounds
                        // once.
                        if (x == center)
                        {
                            PlayAudio(SE_MAKE_ICE, enemyObject);
                        }
                        cChaseAttackInfo cai = enemyObject.AddComponent<cChaseAttackInfo>();
                        cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
                        cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
                        m_MakeMap.AddBullets(enemy);
                    }
                }

                xp = xp + ATK_NA_ICE_GAP;
            }
            // There is no wait after the final wave; the judgment wait follows directly.
            if (i == ATK_NA_ICE_TIME - 1)
                break;
            yield return new WaitForSeconds(ATK_NA_ICE_INT);
        }
        // 回避判定
        yield return new WaitForSeconds(ATK_NA_ICE_FALL + ATK_NA_JUDGE_TIME);
        if (m_DistanceMin > ATK_NA_ICE_COOL)
        {
            m_MakeMap.incNiceDodgeCount(false, false);
        }
        else if (m_DistanceMin > 0)
        {
            m_MakeMap.incNiceDodgeCount(true, false);
        }
    }

    /// <summary>
    /// Plays the cast effect (parented to the boss) and cast sound at ATK_NA_CAST, the move guide
    /// at ATK_NA_TUTORIAL, and starts the ice volley at ATK_NA_EF_WAIT.
    /// </summary>
    private void CheckAtkNA(ref float curTime, float deltaTime)
    {
        float newTime = curTime + deltaTime;
        if (curTime < ATK_NA_CAST && newTime >= ATK_NA_CAST)
        {
            GameObject effectObject9 = (GameObject)GameObject.Instantiate(
                m_Aria_Demo_00Org,
                this.gameObject.transform.position,
                this.gameObject.transform.rotation);
            effectObject9.transform.parent = this.gameObject.transform;
            PlayAudio(SE_MAGIC_CAST, null);
        }
        if (curTime < ATK_NA_TUTORIAL && newTime >= ATK_NA_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
        }
        if (curTime < ATK_NA_EF_WAIT && newTime >= ATK_NA_EF_WAIT)
        {
            StartCoroutine(ActionTypeAtkNA1());
        }
        curTime = newTime;
    }

    protected override IEnumerator ActionTypeNAtkA()
    {
        // アクションに入る前の準備

        m_ActionRunning = true;

        m_Action = eAction.ACTION_NEAR_ATTACK_A;
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        SetNotCollision2D(true);

        // Stage overrides apply only when BOSSVAR_003 is above 0; they stay in the fields
        // afterwards.
        int v003 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
        if (v003 > 0)
        {
            ATK_NA_ICE_TIME = v003;
            ATK_NA_ICE_INT = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
            ATK_NA_ICE_NUM = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
            ATK_NA_ICE_GAP = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
            ATK_NA_ICE_FALL = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
        }

        // Saves the Z from before the approach; the last phase eases back toward it.
        float Z0 = m_Z;
        yield return StartCoroutine(ActionMoveZ0(ATK_NA_POS_Z1, 1.0f));

        float curTime = 0;

        float time1 = ATK_NA_WAIT1;
        float oldX = m_X;
        float oldZ = m_Z;
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();
        cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_NA_WAIT1 - time1) / ATK_NA_WAIT1);
            CheckAtkNA(ref curTime, Time.deltaTime);
            m_X = oldX;
            tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();
            m_Z = ease(oldZ, tgtZ - oldZ, rate, 1f);
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }

        // The hold is stretched by ICE_INT × ICE_TIME so that it covers the waves.
        time1 = ATK_NA_WAIT1W + ATK_NA_ICE_INT * ATK_NA_ICE_TIME;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            CheckAtkNA(ref curTime, Time.deltaTime);
            m_X = oldX;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }

        // Eases from the current Z toward GetPlayerOffset() + Z0 - GetBossZ() over ATK_NA_WAIT2.
        time1 = ATK_NA_WAIT2;
        oldZ = m_Z;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_NA_WAIT2 - time1) / ATK_NA_WAIT2);
            CheckAtkNA(ref curTime, Time.deltaTime);
            m_X = oldX;
            tgtZ = m_MakeMap.GetPlayerOffset() + Z0 - m_MakeMap.GetBossZ();
            m_Z = ease(oldZ, tgtZ - oldZ, rate, 1f);
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
                yield break;
        }

        if (m_NextAction == m_Action)
        {
            // 次回アクションをリセットしていなら、次回はランダムアクション
            m_NextAction = eAction.ACTION_RANDOM;
        }

        SetNotCollision2D(false);

        m_ActionRunning = false;
    }

    /// <summary>
    /// Shows the slide guide, creates the emitter laser and the side laser at their start times,
    /// and stops and destroys them at their end times.
    /// </summary>
    private void CheckAtkNB(ref float curTime, float deltaTime)
    {
        float newTime = curTime + deltaTime;

        if (curTime < ATK_NB_TUTORIAL && newTime >= ATK_NB_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
        }
        if (curTime < ATK_NB_EF_WAIT && newTime >= ATK_NB_EF_WAIT && m_FireLaser_00Org != null)
        {
            FireLaser00 = (GameObject)GameObject.Instantiate(
                m_FireLaser_00Org,
                Vector3.zero,
                Quaternion.identity);
            // Attached to the emitter at zero local offset, so it moves with the emitter.
            FireLaser00.transform.parent = ChaseEnemy.GetEmitter().transform;
            FireLaser00.transform.localPosition = Vector3.zero;	// ローカル座標初期位置
            FireLaser00.transform.localRotation = Quaternion.identity;
        }
        if (curTime < ATK_NB_EF2_WAIT && newTime >= ATK_NB_EF2_WAIT && m_FireLaser_01ROrg != null && m_FireLaser_01LOrg != null)
        {
            // atkB_side selects the right or left prefab; the laser is parented to
            // m_ControlObject.
            FireLaser01 = (GameObject)GameObject.Instantiate(
                (atkB_side == 0) ? m_FireLaser_01ROrg : m_FireLaser_01LOrg,
                Vector3.zero,
                Quaternion.identity);
            FireLaser01.transform.parent = m_ControlObject.transform;
            FireLaser01.transform.localPosition = Vector3.zero;	// ローカル座標初期位置
            FireLaser01.transform.localRotation = Quaternion.identity;

            // Tagging the side laser with attack kind NB and the stage's NB deceleration marks it
            // as the damaging part of this attack.
            cChaseAttackInfo cai = FireLaser01.AddComponent<cChaseAttackInfo>();
            cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
            cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
        }
        if (FireLaser00 != null)
        {
            // Emission stops at EF_END, and the object is destroyed one second later, which gives
            // live particles time to fade.
            if (curTime < ATK_NB_EF_END && newTime >= ATK_NB_EF_END)
            {
                ParticleSystem[] pslist = FireLaser00.GetComponentsInChildren<ParticleSystem>();
                foreach (ParticleSystem ps in pslist)
                {
                    ps.enableEmission = false;
                }
            }
            if (curTime < ATK_NB_EF_END + 1f && newTime >= ATK_NB_EF_END + 1f)
            {
                GameObject.Destroy(FireLaser00);
                FireLaser00 = null;
            }
        }
        if (FireLaser01 != null && curTime < ATK_NB_EF2_END && newTime >= ATK_NB_EF2_END)
        {
            GameObject.Destroy(FireLaser01);
            FireLaser01 = null;
        }
        curTime = newTime;
    }

    /// <summary>
    /// Removes any NB lasers when the boss dies mid-attack: the side laser at once, and the emitter
    /// laser after its emission stops and one second passes.
    /// </summary>
    IEnumerator ActionTypeNAtkBEnd()
    {
        if (FireLaser01 != null)
        {
            GameObject.Destroy(FireLaser01);
            FireLaser01 = null;
        }
        if (FireLaser00 != null)
        {
            ParticleSystem[] pslist = FireLaser00.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem ps in pslist)
            {
                ps.enableEmission = false;
            }
            yield return new WaitForSeconds(1f);
            GameObject.Destroy(FireLaser00);
            FireLaser00 = null;
        }

    }

    //=========================
    //  console攻撃Ｂアクション
    //=========================
    protected override IEnumerator ActionTypeNAtkB()
    {
        // アクションに入る前の準備

        m_ActionRunning = true;

        m_Action = eAction.ACTION_NEAR_ATTACK_B;
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        SetNotCollision2D(true);

        yield return StartCoroutine(ActionMoveZ0(ATK_NB_POS_Z, 1.0f));

        // 0 selects the right side and 1 the left.
        atkB_side = UnityEngine.Random.Range(0, 2);	// 0:Right / 1:Left
        m_Anim.SetTrigger((atkB_side == 0) ? STATE_ATTACK003 : STATE_ATTACK003M);

        float curTime = 0;

        float time1 = ATK_NB_WAIT1;
        float oldX = m_X;
        float oldZ = m_Z;
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            CheckAtkNB(ref curTime, Time.deltaTime);
            m_X = oldX;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return StartCoroutine(ActionDeadCheck());
            // Cleanup runs as a separate coroutine so the lasers still fade out after this action
            // ends.
            if (m_NextAction == eAction.ACTION_DEAD)
            {
                StartCoroutine(ActionTypeNAtkBEnd());
                yield break;
            }
        }


        if (m_NextAction == m_Action)
        {
            // 次回アクションをリセットしていなら、次回はランダムアクション
            m_NextAction = eAction.ACTION_RANDOM;
        }

        SetNotCollision2D(false);

        m_ActionRunning = false;
    }

    //=========================
    //  死亡アクション
    //=========================
    protected override IEnumerator ActionTypeDead()
    {
        // Death sequence: it holds the boss at the Z recorded at the killing blow for ten seconds
        // while the fade effects play.
        m_ActionRunning = true;

        m_Action = eAction.ACTION_DEAD;

        // MoveZ is called every frame toward m_LastZ with argument 0.5.
        MoveZ(m_LastZ, 0.5f);
        yield return 0;

        // The fade effect is spawned only when the shared prefab and the control object both
        // exist.
        if (cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null)
        {
            GameObject effectObject = (GameObject)GameObject.Instantiate(
                                          cBossBehaviour.m_FadeInM_00Org,
                                          m_ControlObject.transform.position,
                                          m_ControlObject.transform.rotation);
            effectObject.transform.parent = m_ControlObject.transform;
        }

        // Every Eff_EnemyFade2 under the control object is reversed and started.
        Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
        foreach (Eff_EnemyFade2 ef in efs)
        {
            ef.reverse = true;
            ef.m_DoStart = true;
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
            // 次回アクションをリセットしていなら、次回はランダムアクション
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;
    }
    //=========================
    //  毎回呼ばれる処理
    //=========================
    public override void Update()
    {
        // Base update runs first; aiming needs the map, so it stops here when the map is missing.
        base.Update();

        if (m_MakeMap == null)
        {
            return;
        }

        aimForCloudDirection();
    }

    private void aimForCloudDirection()
    {
        // Each frame the yaw moves by the fraction clamp01(15 × deltaTime) × m_AimRate; at 60 fps
        // and full rate that is about 0.25 of the remaining angle.
        float aimSpeed = 15f;

        // When m_AimBaseRate is 0 or the enemy's HP is 0, the yaw is forced to 0 every frame.
        if (m_AimBaseRate == 0f || cBattleParam.instance.enemy.hp == 0) {
            m_LastYDeg = 0;
            // ここで向きを0にしないと変な向きで転倒する
            m_ControlObject.transform.localRotation = Quaternion.Euler(0, 0f, 0f);
            return;
        }

        // A zero aim rate, as set by a restart, stops aiming.
        if (m_AimRate <= 0) {
            return;
        }

        Vector3 targetPos = m_MakeMap.GetPlayer().transform.position;
        // The player's position in the parent's space; yDeg is 0 when the player is straight along
        // local -Z. For example, local (1, 0, -1) gives atan2(1, 1) = 45, so yDeg is -45.
        Vector3 local = m_ControlObject.transform.parent.InverseTransformPoint(targetPos);

        float yDeg = -Mathf.Atan2(local.x, -local.z) * Mathf.Rad2Deg;

        // 最短方向へ向くための配慮 for ΔTime
        if (yDeg > m_LastYDeg + 180f) {
            yDeg -= 360f;
        } else if (yDeg < m_LastYDeg - 180f) {
            yDeg += 360f;
        }

        yDeg = Mathf.Lerp(m_LastYDeg, yDeg, Mathf.Clamp01(aimSpeed * Time.deltaTime) * m_AimRate);

        // Wraps the result back into [-180, 180] before it is stored.
        if (yDeg > 180f) {
            yDeg -= 360f;
        } else if (yDeg < -180f) {
            yDeg += 360f;
        }

        m_LastYDeg = yDeg;

        m_ControlObject.transform.localRotation = Quaternion.Euler(0f, yDeg, 0f);
    }

    /// <summary>
    /// Restart: aiming is turned off and the yaw zeroed before the base restart runs.
    /// </summary>
    protected override IEnumerator ActionTypeRestart()
    {
        // リセットする時に、エネミー雲の向きを初期化
        m_AimRate = 0f;
        m_LastYDeg = 0;
        m_ControlObject.transform.localRotation = Quaternion.Euler(0, m_LastYDeg, 0f);

        yield return StartCoroutine(base.ActionTypeRestart());

        // Waits until the Animator's layer 0 is in "Base Layer.Run_Normal" before aiming resumes.
        if (m_Anim != null)
        {
            // 通常状態である事を確認する
            while (!m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run_Normal"))
            {
                yield return 0;
            }
        }

        // Aiming ramps back in over ATK_RS_AIMON_TIME.
        StartCoroutine(ActionAimOn(ATK_RS_AIMON_TIME));
        yield break;
    }

    /// <summary>
    /// Sets m_AimRate = 1 - remaining / waitTime each frame; with waitTime 3, after 1.5 s the rate
    /// is 0.5. The final frame clamps it to 1, and a waitTime of 0 skips the loop, leaving the rate
    /// unchanged.
    /// </summary>
    IEnumerator ActionAimOn(float waitTime)
    {
        // リセット後に状態が安定してから、エネミー雲が動き出す
        float time1 = waitTime;
        while (time1 > 0)
        {
            time1 -= Time.deltaTime;
            m_AimRate = Mathf.Clamp01(1 - time1 / waitTime);
            yield return 0;
        }
    }

}
