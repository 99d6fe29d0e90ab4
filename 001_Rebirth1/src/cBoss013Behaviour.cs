/*
 * Drives a chase-stage boss through a set of coroutine actions. Each action places the boss
 * relative to the player every frame and times its effects, sounds, bullets, heals and guide
 * prompts off a clock that advances by frame time. The attack actions turn off 2D collision while
 * they move the boss. Every action sets the next action to random on exit, but only if nothing
 * else was requested meanwhile. Damage handling feeds a counter: a materia hit whose effect type
 * matches a stage-configured bitmask raises a flag, Update then keeps requesting the magic attack
 * and shows a counter effect, and a rim-colour pulse runs until the magic attack clears the flag.
 * Effect prefabs load once into static fields shared by every instance, and unload releases them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;

public class cBoss013Behaviour : cBossBehaviour
{
    public const float DOSIN_CAMERA_COUNT = 0.5f;
    public const float DOSIN_CAMERA_COUNT1 = 0.2f;
    private const float DOSIN_CAMERA_RANGE = 0.4f;
    private const float DOSIN_CAMERA_SCALE = 0.7f;
    private const float DAMAGE_FADE_START = 0.25f;
    private const float DAMAGE_FADE_TIME = 0.2f;
    private const float DAMAGE_FADE_VALUE = 2f;
    private const float COUNTER_FADE_CYCLE = 1f;
    private const int BULLET_NUM = 1;

    public string SE_RUN = "se_chase_behemoth_run";
    public string SE_SHOCKWAVE = "se_chase_behemoth_shockwave";
    public string SE_FIREWAVE = "se_chase_behemoth_firewave";
    public string SE_CHARGE = "se_chase_behemoth_charge";
    public string SE_CHARGE_END = "se_chase_behemoth_charge_end";
    public string SE_COUNTER = "se_chase_kingbehemoth_counter";
    public string SE_COMET_AURA = "se_chase_behemoth_comet_aura";
    public string SE_MAGIC_CAST = "se_chase_kingbehemoth_magic_cast";
    public string SE_REGENE = "se_chase_kingbehemoth_regene";
    public string SE_SWORD_HIT = "se_sword_hit_02";

    public float ACTION_WAIT = 0.5f;

    public string STATE_ATTACK001 = "Attack001";
    public string STATE_DAMAGE_L = "Damage_Left";
    public string STATE_DAMAGE_R = "Damage_Right";
    public string STATE_DEATH = "Death";
    public string STATE_ATTACK005 = "Attack005";
    public string STATE_ATTACK006 = "Attack006";
    public string STATE_JUMP = "Jump";
    public string STATE_RESTART = "Chase_Restart_Enemy";

    public string STATE_RUN = "Base Layer.Run_Natural";

    public float WALL_ATTACK_LIMIT;
    public float WALL_ATTACK_RADIUS = 1f;

    private static string SE_NAME = "bo_006002";

    // A. プレスアタック
    public float ATK_A_KEY_WAIT = 0.4f;
    public float ATK_A_POS_Z = 70f;
    public float ATK_A_WAIT1 = 0.25f;
    public float ATK_A_WAIT2 = 1.5f;
    public float ATK_A_TUTORIAL = 0.7f;
    public eActionGuide ATK_A_TUTORIAL_MARK;

    public const string EFFCOMM = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/";
    public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type002/";

    private Vector3[] bulletPosA = { new Vector3( 0f,  6f, 0 ) };
    public float ATK_A_BULLET_SPEED0 = 0.8f;
    public float ATK_A_BULLET_SPEED = 1f;

    // NA. スロー＆スラッシュ
    public float ATK_NA_KEY_WAIT = 0.4f;
    public float ATK_NA_WAIT1 = 1.4f;
    public float ATK_NA_WAIT2 = 2f;
    public float ATK_NA_WAIT3;
    public float ATK_NA_SE_TIME = 1.2f;
    public float ATK_NA_EF_TIME = 0.05f;
    public float ATK_NA_CL_TIME1 = 2.8f;
    public float ATK_NA_CL_TIME2 = 3.2f;
    public float ATK_NA_POS_Z1 = 60f;
    public float ATK_NA_POS_Z2 = -20f;
    public float ATK_NA_POS_Z3 = 15f;
    public float ATK_NA_TUTORIAL = 2f;
    public eActionGuide ATK_NA_TUTORIAL_MARK;
    public float ATK_NA_MOVE_XRATE = 2f;
    public float ATK_NA_OFFSETX = 1f;

    // NB. ストーム
    public float ATK_NB_KEY_WAIT = 0.4f;
    public float ATK_NB_TUTORIAL = 1.6f;
    public eActionGuide ATK_NB_TUTORIAL_MARK = eActionGuide.SLIDE;
    public float ATK_NB_WAIT1 = 0.25f;
    public float ATK_NB_WAIT2 = 5f;
    public float ATK_NB_POS_Z0 = 26f;
    public float ATK_NB_POS_Z = 33f;
    public float ATK_NB_CHARGE_TIME = -2f;
    public float ATK_NB_CHARGE_SE0 = -2f;
    public float ATK_NB_CHARGE_SE1 = -0.5f;
    public float ATK_NB_CHARGE_SE2;
    public float ATK_NB_CHARGE_SE3;
    public float ATK_NB_STORM_TIME = 1.9f;
    public float ATK_NB_LAND_EF_TIME = 3.5f;

    // B. 魔法
    public float ATK_B_KEY_WAIT = 0.4f;
    public float ATK_B_TUTORIAL = 0.5f;
    public eActionGuide ATK_B_TUTORIAL_MARK = eActionGuide.MOVE;
    public float ATK_B_WAIT1 = 1f;
    public float ATK_B_WAIT2 = 2.5f;
    public int ATK_B_BULLTE_NUM = 4;
    public float ATK_B_BULLTE_INT = 0.5f;
    public float ATK_B_BULLTE_SCALE = 1f;
    public float ATK_B_BULLET_COOL = 2f;
    public float ATK_B_WAIT3 = 2f;
    public float ATK_B_POS_Z0 = 20f;
    public float ATK_B_POS_Z1 = 40f;
    private Vector3[] bulletPosC = { new Vector3( 0f, 0f, 0 ),
                                     new Vector3(-0.1f, 0f, -10),
                                     new Vector3( 0.1f, 0f, 10)};

    public float ATK_NC_KEY_WAIT = 0.4f;
    public float ATK_NC_POS_Z = 50f;
    public float ATK_NC_WAIT1 = 2f;
    public float ATK_NC_CAST_TIME = 1f;
    public float ATK_NC_REGENE_TIME = 2f;
    public float ATK_NC_HEAL_INT = 1.5f;
    public float ATK_NC_HEAL = 1000f;
    public float ATK_NC_HEAL_TIME = 4f;
    public float ATK_NC_TUTORIAL = 2f;
    public eActionGuide ATK_NC_TUTORIAL_MARK = eActionGuide.NONE;

    public float RESTART_EF_TIME = 0.4f;
    public float RESTART_EF_SCALE = 1f;
    public float LAYER_Y = 5f;

    /// <summary>
    /// Bitmask built in Start from five stage parameters. Bit i set means a materia hit of the i-th
    /// effect type in ExecDamage's table (WEAK, RESIST, ABSORB, NO_EFFECT, NORMAL) arms a counter;
    /// zero turns counters off.
    /// </summary>
    private int m_Affinity;
    /// <summary>
    /// Set by ExecDamage on a matching materia hit and cleared only when ActionTypeAtkB starts.
    /// While it is set, Update requests ACTION_ATTACK_B every frame and Counter2Model keeps
    /// pulsing.
    /// </summary>
    private bool m_CounterAttack;
    /// <summary>
    /// Counter effect that Update creates while countering. Update recreates it only when this is
    /// null and ActionTypeAtkB destroys it, so this field holds at most one.
    /// </summary>
    private GameObject m_CounterObj;
    /// <summary>
    /// Closest distance recorded during a magic volley. ActionTypeAtkB resets it to 10000 before
    /// firing and grades the dodge from it afterwards, so the large start value means nothing came
    /// close.
    /// </summary>
    private float m_DistanceMin = 10000f;

    /// <summary>
    /// Guards the once-only effect loads in preload. It is static, so all instances share it, and
    /// unload resets it.
    /// </summary>
    private static bool m_Loaded;
    private static GameObject m_NearRollingAttack_00Org;
    private static GameObject m_NearMaelstrom_00Org;
    private static GameObject m_NearMaelstrom_01Org;
    private static GameObject m_Restart_00Org;
    private static GameObject m_Aria_Demo_00Org;
    private static GameObject m_Counter_00Org;
    private static GameObject m_Regen_00Org;
    private static GameObject m_SeObjOrg;

    private GameObject m_ControlObject;
    /// <summary>
    /// Z captured when the killing hit lands; ActionTypeDead keeps the boss pinned there.
    /// </summary>
    private float m_LastZ;
    /// <summary>
    /// Original rim colours, one per material that exposes _RimColor, captured on the first
    /// Counter2Model run in renderer-then-material order. The pulse walks the same order to pair
    /// each material with its own colour.
    /// </summary>
    private Color[] m_RimCol;
    private int m_MaterialNum;
    /// <summary>
    /// True while a Counter2Model coroutine is pulsing, so ExecDamage does not start a second one.
    /// </summary>
    private bool m_InCounter2Model;
    private bool m_NextHit;
    private GameObject m_NearRollingAttack;
    private GameObject m_ChargeObj;
    private GameObject m_StormObj;
    private GameObject restartObj;

    public float DistanceMin
    {
        get
        {
            return m_DistanceMin;
        }
        set
        {
            m_DistanceMin = value;
        }
    }

    /// <summary>
    /// Pulses the boss model's rim colour toward a bright red, one second per pulse, for as long as
    /// the counter flag stays set.
    /// </summary>
    private IEnumerator Counter2Model()
    {
        // Exits before marking itself active, so a missing control object leaves m_InCounter2Model
        // false and a later matching hit can try again.
        if (m_ControlObject == null)
        {
            yield break;
        }
        m_InCounter2Model = true;
        m_NextHit = false;
        // The first pass counts matching materials and the second copies their colours. The array
        // is built once and reused by every later run.
        if (m_RimCol == null)
        {
            m_MaterialNum = 0;
            Renderer[] rs = m_ControlObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rs)
            {
                foreach (Material mat in r.materials)
                {
                    if (mat.HasProperty("_RimColor"))
                    {
                        m_MaterialNum++;
                    }
                }
            }
            if (m_MaterialNum > 0)
            {
                m_RimCol = new Color[m_MaterialNum];
                int i = 0;
                foreach (Renderer r in rs)
                {
                    foreach (Material mat in r.materials)
                    {
                        if (mat.HasProperty("_RimColor"))
                        {
                            Color c = mat.GetColor("_RimColor");
                            m_RimCol[ i++ ] = new Color(c.r, c.g, c.b, c.a);
                        }
                    }
                }
            }
        }
        if (m_MaterialNum > 0)
        {
            // The flag is tested only between pulses, so a pulse that has begun runs its full
            // second even after ActionTypeAtkB clears the flag.
            while (m_CounterAttack)
            {
                float time = 1f;
                Color tcol = new Color(2f, 0f, 0f, 1f);
                cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
                while (time > 0f)
                {
                    time -= Time.deltaTime;
                    // r0 is a triangle over the pulse: time 1 gives 0, 0.75 gives 0.5, 0.5 gives
                    // 1, and once time falls below 0 it clamps to 0. The last frame of each pulse
                    // therefore blends at r0 = 0.
                    float r0 = Mathf.Clamp01((0.5f - Mathf.Abs(0.5f - time)) * 2f);
                    float rate = ease(0f, 1f, r0, 1f);
                    // Renderers are fetched again each frame. i counts matching materials in the
                    // same order as the capture, so each material lerps from its own original
                    // colour.
                    Renderer[] rs = m_ControlObject.GetComponentsInChildren<Renderer>();
                    int i = 0;
                    foreach (Renderer r in rs)
                    {
                        foreach (Material mat in r.materials)
                        {
                            if (mat.HasProperty("_RimColor"))
                            {
                                mat.SetColor("_RimColor", Color.Lerp(m_RimCol[ i ], tcol, rate));
                                i++;
                            }
                        }
                    }
                    yield return 0;
                }
            }
        }
        else
        {
            // With no rim materials, it only waits one frame before clearing the busy flag.
            yield return 0;
        }
        m_InCounter2Model = false;
    }

    /// <summary>
    /// Applies a hit. A lethal hit stops the boss, drops its colliders and requests death; any
    /// other positive hit plays a reaction. The hit may then arm the counter before the base class
    /// handles the damage.
    /// </summary>
    public override void ExecDamage(long damageValue, int flag)
    {
        long diffDamageValue = 0;
        // ExecDamage1st returns the value used for the death test and writes a second amount into
        // diffDamageValue, which is what base.ExecDamage receives at the end. The HP bar is
        // refreshed from the shared battle parameters right after.
        long exeDamageValue = ExecDamage1st(damageValue, ref diffDamageValue);
        m_MakeMap.raceView.SetEnemyHp( cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax );
        // Zero or negative damage skips both death and hit reactions, but still reaches the
        // counter check and the base call.
        if (damageValue <= 0)
        {
            // contiune
        }
        else if (exeDamageValue == 0)
        {
            // Death
            m_Anim.SetBool(STATE_DEATH, true);
            // RemoveColider
            cChaseCollision[] cs = GetComponentsInChildren<cChaseCollision>();
            // Clearing both lock-on flags and disabling every child collider stops the dying boss
            // from being targeted or hit again.
            foreach (cChaseCollision c in cs)
            {
                c.m_LockOn = false;
                c.m_LockOnNext = false;
                Collider col = c.gameObject.GetComponent<Collider>();
                if (col)
                {
                    col.enabled = false;
                }
            }
            // Saved before ExecDead so ActionTypeDead can hold this Z.
            m_LastZ = m_Z;
            ChaseEnemy.Move2D.SetDirection( 0f, 0f ); // Move STOP
            // Requesting ACTION_DEAD here also makes the attack loops that test for it stop early.
            m_NextAction = eAction.ACTION_DEAD;
            ExecDead();
        }
        else
        {
            // Damage
            if (flag == 0)
            {
                // Flag 0 selects the sword-hit sound; other flag values play no sound here.
                PlayAudio(SE_SWORD_HIT);
            }
            //eActionの外ではｵﾌﾞｼﾞｪｸﾄのｶﾚﾝﾄﾌﾚｰﾑによって座標移動される可能性がある為移動のない動きをする
            if (IsActionMove())
            {
                // The reaction side comes from the player's position. A player left of the boss
                // (player X < m_X) gets Damage_Right; otherwise, including equal X, Damage_Left.
                if (m_MakeMap.GetPlayerX() < m_X)
                {
                    m_Anim.SetBool(STATE_DAMAGE_R, true);
                }
                else
                {
                    m_Anim.SetBool(STATE_DAMAGE_L, true);
                }
            }
            ChaseEnemy.Move2D.SetDirection( 0f, 0f ); // Move STOP
        }
        // Only materia hits can arm the counter, and only when at least one affinity bit is set.
        if (m_Affinity != 0 && ChaseEnemy.m_LastDamageKind == cChaseStageParam.eStageParamKind.MATERIA_ATTACK)
        {
            // No counter is armed while the magic attack itself is running, and none while one is
            // already pending.
            if (!m_ActionRunning || m_Action != eAction.ACTION_ATTACK_B)
            {
                if (!m_CounterAttack)
                {
                    cChaseAttackInfo.eEffectType[] t =
                    {
                        cChaseAttackInfo.eEffectType.WEAK,
                        cChaseAttackInfo.eEffectType.RESIST,
                        cChaseAttackInfo.eEffectType.ABSORB,
                        cChaseAttackInfo.eEffectType.NO_EFFECT,
                        cChaseAttackInfo.eEffectType.NORMAL};
                    // Example: with only BOSSVAR_006 positive, m_Affinity is 2. Only i = 1
                    // matches, so a RESIST materia hit arms the counter and a WEAK one does not.
                    for (int i = 0; i < t.Length; i++)
                    {
                        if ((m_Affinity & (1 << i)) != 0 && ChaseEnemy.DamageType == t[i])
                        {
                            m_CounterAttack = true;
                            break;
                        }
                    }
                    // m_InCounter2Model prevents a second pulse coroutine while an earlier one is
                    // still finishing its last pulse.
                    if (m_CounterAttack && !m_InCounter2Model)
                    {
                        StartCoroutine(Counter2Model());
                    }
                }
            }
        }
        // The base receives diffDamageValue from ExecDamage1st rather than the raw damage.
        base.ExecDamage(diffDamageValue, flag);
    }

    public override void preload()
    {
        // With no map, nothing is loaded.
        if (m_MakeMap == null)
        {
            return;
        }
        // The sound prefab reloads on every call, outside the m_Loaded guard. The effect prefabs
        // below load only until unload resets the flag.
        m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;

        if (!m_Loaded)
        {
            // NA) Slow＆Slush
            m_NearRollingAttack_00Org       = cResources.Load(EFFPATH + "Eff_Boss006_Type002_NearRollingAttack_00.prefab", typeof(GameObject)) as GameObject;
            // NB. ストーム
            m_NearMaelstrom_00Org      = cResources.Load(EFFPATH + "Eff_Boss006_Type002_NearMaelstrom_00.prefab", typeof(GameObject)) as GameObject;
            m_NearMaelstrom_01Org      = cResources.Load(EFFPATH + "Eff_Boss006_Type002_NearMaelstrom_01.prefab", typeof(GameObject)) as GameObject;

            // RE. 再復活
            m_Restart_00Org            = cResources.Load(EFFPATH + "Eff_Boss006_Type002_Restart_00.prefab", typeof(GameObject)) as GameObject;

            // B.マテリア
            m_Aria_Demo_00Org          = cResources.Load(EFFCOMM + "Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject;

            m_Counter_00Org            = cResources.Load(EFFPATH + "Eff_Boss006_Type002_Counter_00.prefab", typeof(GameObject)) as GameObject;

            m_Regen_00Org              = cResources.Load(EFFPATH + "Eff_Boss006_Type002_Regen_00.prefab", typeof(GameObject)) as GameObject;

            m_Loaded = true;
        }

        // The bullet types used by the A and B attacks preload on every call, whatever m_Loaded
        // says.
        cChaseBullet0131.preload();
        cChaseBullet0132.preload();
    }

    /// <summary>
    /// Drops the shared prefab references and the loaded flag so the next preload reloads
    /// everything, then unloads both bullet types.
    /// </summary>
    public static void unload()
    {
        m_NearRollingAttack_00Org = null;
        m_NearMaelstrom_00Org = null;
        m_NearMaelstrom_01Org = null;
        m_Restart_00Org = null;
        m_Counter_00Org = null;
        m_Aria_Demo_00Org = null;
        m_Regen_00Org = null;

        m_SeObjOrg = null;

        m_Loaded = false;

        cChaseBullet0131.unload();
        cChaseBullet0132.unload();
    }

    /// <summary>
    /// Endless monitor of animator layer 0. It starts the run sound when the Run_Natural state is
    /// entered and stops it when that state is left; PlayRun makes each change fire once. Start
    /// launches it only when the sound prefab loaded.
    /// </summary>
    private IEnumerator RunAction()
    {
        bool PlayRun = false;
        while (true)
        {
            AnimatorStateInfo state = m_Anim.GetCurrentAnimatorStateInfo(0);
            if (state.IsName(STATE_RUN))
            {
                if (!PlayRun)
                {
                    PlayAudio(SE_RUN);
                    PlayRun = true;
                }
            }
            else if (PlayRun)
            {
                StopAudio(SE_RUN);
                PlayRun = false;
            }
            yield return 0;
        }
    }

    public override void Start()
    {
        // Shared prefabs must be loaded before anything below instantiates them.
        preload();
        m_XMax = 2f;
        m_XSpeed = 2f;
        m_ActionRunning = false;
        m_Anim = GetComponentInChildren<Animator>();
        // The restart trigger name is assigned before base.Start runs, and ActionTypeRestart later
        // sets it on the animator.
        TR_RESTART_ENEMY = STATE_RESTART;
        base.Start();

        m_CounterAttack = false;
        m_Affinity = 0;
        if (m_MakeMap != null)
        {
            m_ControlObject = m_MakeMap.GetBoss().GetControlObject();

            // These five stage parameters line up, by index, with the five effect types tested in
            // ExecDamage.
            cChaseStageParam.eStageParamKind[] matkind =
            {
                cChaseStageParam.eStageParamKind.BOSSVAR_005,
                cChaseStageParam.eStageParamKind.BOSSVAR_006,
                cChaseStageParam.eStageParamKind.BOSSVAR_007,
                cChaseStageParam.eStageParamKind.BOSSVAR_008,
                cChaseStageParam.eStageParamKind.BOSSVAR_009
            };
            for (int j = 0; j < matkind.Length; j++)
            {
                // Example: BOSSVAR_007 = 3 with the others at 0 gives m_Affinity = 4 (bit 2,
                // ABSORB). The j & 31 mask keeps the shift count inside the int's 32 bits.
                m_Affinity |= (m_MakeMap.GetStageParam(matkind[j]) > 0f) ? (1 << (j & 31)) : 0;
            }
        }
        if (m_SeObjOrg != null)
        {
            // The sound object is created at the boss and parented to the boss's parent, making it
            // a sibling. It is then handed to m_SeBody's clip component as m_ReferAudioObj.
            GameObject sePrefab = Instantiate(m_SeObjOrg, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
            sePrefab.transform.parent = base.gameObject.transform.parent;
			cChaseAudioClip audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
            if ( audioClip != null )
            {
                audioClip.m_ReferAudioObj = sePrefab;
            }
            StartCoroutine(RunAction());
        }

        IllSize = 2;
    }

    /// <summary>
    /// Advances the attack-A clock by one frame and shows the guide on the frame the clock crosses
    /// ATK_A_TUTORIAL. With 0.7, a clock of 0.69 plus 0.016 fires it; later frames start at or past
    /// 0.7, so it cannot fire twice.
    /// </summary>
    private void CheckAtkA(ref float curTime, float deltaTime)
    {
        float nextTime = curTime + deltaTime;
        if (curTime < ATK_A_TUTORIAL && nextTime >= ATK_A_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
        }

        curTime = nextTime;
    }

    /// <summary>
    /// Press attack: moves to a fixed lead over the player, plays Attack001, fires the shockwave
    /// bullet after a short wind-up, then holds position before handing back control.
    /// </summary>
    protected override IEnumerator ActionTypeAtkA()
    {
        // BOSSVAR_001 scales the bullet speed: 1.5 gives 0.8 * 1.5 = 1.2, and zero or less keeps
        // 0.8. The result overwrites the public field on every run.
        float val1 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
        if (val1 > 0f)
        {
            ATK_A_BULLET_SPEED = ATK_A_BULLET_SPEED0 * val1;
        }
        else
        {
            ATK_A_BULLET_SPEED = ATK_A_BULLET_SPEED0;
        }

        m_ActionRunning = true;
        m_Action = eAction.ACTION_ATTACK_A;
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
        SetNotCollision2D(true);
        yield return StartCoroutine(ActionMoveZ0(ATK_A_POS_Z));
        m_Anim.SetBool(STATE_ATTACK001, true);

        // curTime carries over from the wind-up into the hold phase. With the defaults, the 0.7 s
        // guide fires 0.45 s into the hold, after the 0.25 s wind-up.
        float curTime = 0f;
        float time = ATK_A_WAIT1;
        float ox = m_X;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            m_X = ox;
            // Z is recomputed from the player offset each frame, which keeps the boss's absolute Z
            // (GetBossZ() + m_Z) at player offset + ATK_A_POS_Z while the chase scrolls. X stays
            // where the wind-up began.
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
            CheckAtkA(ref curTime, Time.deltaTime);
            ResetCollision2D();
            yield return 0;
        }
        // Each bullet spawns at centre X with bulletPosA's height of 6, at the boss's absolute Z.
        // A null result from EntryDirect drops it; otherwise the shockwave sound plays on the
        // bullet, the map registers it, and clearing m_Wait releases it.
        cChaseBullet0132[] bullet = new cChaseBullet0132[BULLET_NUM];
        for (int i = 0; i < bullet.Length; i++)
        {
            cChaseBullet0132 enemy = new cChaseBullet0132(m_MakeMap.gameObject);
            enemy.BULLET_SPEED = ATK_A_BULLET_SPEED;
            if (enemy != null)
            {
                GameObject objX = enemy.EntryDirect(m_MakeMap.gameObject.transform, 0, bulletPosA[i].y, m_MakeMap.GetBossZ() + m_Z + bulletPosA[i].z);
                if (objX == null)
                {
                    enemy = null;
                }
                else
                {
                    PlayAudio(SE_SHOCKWAVE, objX);
                    m_MakeMap.AddBullets(enemy);
                    bullet[i] = enemy;
                    enemy.m_Wait = false;
                }
            }
        }
        time = ATK_A_WAIT2;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            m_X = ox;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
            CheckAtkA(ref curTime, Time.deltaTime);
            ResetCollision2D();
            yield return 0;
        }
        SetNotCollision2D(false);
        // The request is cleared only if it still names this action, so a death or counter request
        // made meanwhile survives.
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;
    }

    /// <summary>
    /// Attack-NA clock events: the rolling-attack effect at 0.05 s, the guide at 2 s and the
    /// effect's removal at 3.2 s. The effect is parented to the boss and tagged with attack kind
    /// BOSS_ATTACK_NA and a stage deceleration truncated to int.
    /// </summary>
    private void CheckNAtkA(ref float landTime, float deltaTime)
    {
        if (landTime < ATK_NA_TUTORIAL && landTime + deltaTime >= ATK_NA_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(ATK_NA_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
        }
        // With the defaults, the first two phases total 3.4 s, so the 3.2 s removal falls inside
        // the second phase. The optional third phase does not advance this clock.
        if (landTime < ATK_NA_CL_TIME2 && (landTime + deltaTime) >= ATK_NA_CL_TIME2 && m_NearRollingAttack != null)
        {
            Destroy(m_NearRollingAttack);
            m_NearRollingAttack = null;
        }
        if (landTime < ATK_NA_EF_TIME && (landTime + deltaTime) >= ATK_NA_EF_TIME)
        {
            m_NearRollingAttack = Instantiate(m_NearRollingAttack_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
            m_NearRollingAttack.transform.parent = base.gameObject.transform;
            m_NearRollingAttack.gameObject.AddComponent<mbChaseRoot>();
            cChaseAttackInfo info = m_NearRollingAttack.gameObject.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
            info.m_SpeedDeceleration = (int) m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
        }

        landTime += deltaTime;
    }

    /// <summary>
    /// Throw and slash. The boss eases away to a lead ahead of the player, then sweeps back past
    /// the player while easing toward the player's side, with an optional final drift.
    /// </summary>
    protected override IEnumerator ActionTypeNAtkA()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_NEAR_ATTACK_A;
        // The camera's boss aim is set to 0 for the attack and restored to 1 at the end unless the
        // boss died.
        m_MakeMap.ChaseCamera.SetBossAim( 0f );
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
        SetNotCollision2D(true);

        // 開始位置へ待避
        float oldX = m_X;
        float oldZ = m_Z;
        // The retreat target is absolute Z player offset + 60. It is re-read every frame, so the
        // ease follows the moving player.
        float targetZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z1  - m_MakeMap.GetBossZ();
        m_Anim.SetBool(STATE_ATTACK005, true);

        float landTime = 0f;
        float time = ATK_NA_WAIT1;
        cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
        while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time -= Time.deltaTime;
            CheckNAtkA(ref landTime, Time.deltaTime);
            float rate = Mathf.Clamp01((ATK_NA_WAIT1 - time) / ATK_NA_WAIT1);
            m_X = oldX;
            targetZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z1  - m_MakeMap.GetBossZ();
            // ease is called as (start, change, rate, 1), so rate 0 gives oldZ and rate 1 gives
            // the current target.
            m_Z = ease(oldZ, targetZ - oldZ, rate, 1f);
            ResetCollision2D();
            yield return 0;
        }
        time = ATK_NA_WAIT2;
        // The side is picked once, at the start of the slash. Player X 1.5 gives offset -1 and
        // target 0.5; player X of 0 or below gives +1. A player off centre is therefore approached
        // from the side nearer X = 0.
        float offsetX = (m_MakeMap.GetPlayerX() > 0f) ? -ATK_NA_OFFSETX : ATK_NA_OFFSETX;

        oldX = m_X;
        oldZ = m_Z;
        while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time -= Time.deltaTime;
            CheckNAtkA(ref landTime, Time.deltaTime);
            float rate = Mathf.Clamp01((ATK_NA_WAIT2 - time) / ATK_NA_WAIT2);
            // X uses rate doubled and clamped. At 1.0 s into the 2 s phase, rate is 0.5, so the X
            // ease is complete and the boss sits at player X + offset for the remaining second.
            m_X = ease(oldX, m_MakeMap.GetPlayerX() + offsetX - oldX, Mathf.Clamp01(rate * ATK_NA_MOVE_XRATE), 1f);
            targetZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2  - m_MakeMap.GetBossZ();
            // Meanwhile Z moves linearly over the whole phase to absolute player offset - 20.
            m_Z =  Mathf.Lerp( oldZ, targetZ, rate);
            ResetCollision2D();
            yield return 0;
        }

        // ATK_NA_WAIT3 defaults to 0, so this drift to player offset + 15 runs only when it is set
        // positive.
        if (ATK_NA_WAIT3 > 0f)
        {
            time = ATK_NA_WAIT3;
            oldZ = m_Z;
            while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
            {
                time -= Time.deltaTime;
                float rate = Mathf.Clamp01((ATK_NA_WAIT3 - time) / ATK_NA_WAIT3);
                targetZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z3  - m_MakeMap.GetBossZ();
                m_Z = Mathf.Lerp(oldZ, targetZ, rate);
                ResetCollision2D();
                yield return 0;
            }
        }

        if (m_NextAction != eAction.ACTION_DEAD)
        {
            m_MakeMap.ChaseCamera.SetBossAim(1f);
        }
        SetNotCollision2D(false);
        // One extra frame passes after collision is restored before another action may be chosen.
        yield return 0;
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;
    }

    /// <summary>
    /// Storm clock events. Times may be negative: with the defaults, the charge effect and charge
    /// sound at -2 and the first charge-end sound at -0.5 fall in the charge phase, before the
    /// clock resets to 0.
    /// </summary>
    private void CheckNAtkB(ref float curTime, float deltaTime)
    {
        if (curTime < ATK_NB_TUTORIAL && curTime + deltaTime >= ATK_NB_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(ATK_NB_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
        }
        if (curTime < ATK_NB_CHARGE_TIME && curTime + deltaTime >= ATK_NB_CHARGE_TIME)
        {
            m_ChargeObj = Instantiate(m_NearMaelstrom_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
            m_ChargeObj.transform.parent = base.gameObject.transform;
        }
        // The sound checks form an else-if chain, so at most one plays per frame. With SE2 and SE3
        // both at their default 0, a frame crossing 0 plays only the SE2 branch.
        if (curTime < ATK_NB_CHARGE_SE0 && curTime + deltaTime >= ATK_NB_CHARGE_SE0)
        {
            PlayAudio(SE_CHARGE);
        }
        else if (curTime < ATK_NB_CHARGE_SE1 && curTime + deltaTime >= ATK_NB_CHARGE_SE1)
        {
            PlayAudio(SE_CHARGE_END);
        }
        else if (curTime < ATK_NB_CHARGE_SE2 && curTime + deltaTime >= ATK_NB_CHARGE_SE2)
        {
            PlayAudio(SE_CHARGE_END);
        }
        else if (curTime < ATK_NB_CHARGE_SE3 && curTime + deltaTime >= ATK_NB_CHARGE_SE3)
        {
            PlayAudio(SE_CHARGE_END);
        }
        // The storm hitbox uses the slide collision type and is tagged BOSS_ATTACK_NB with its own
        // stage deceleration.
        if (curTime < ATK_NB_STORM_TIME && curTime + deltaTime >= ATK_NB_STORM_TIME)
        {
            m_StormObj = Instantiate(m_NearMaelstrom_01Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
            m_StormObj.transform.parent = base.gameObject.transform;
            cChaseCollision c = m_StormObj.GetComponentInChildren<cChaseCollision>();
            c.m_Type = cChaseCollision.eType.TYPE_SLIDE;
            cChaseAttackInfo info = m_StormObj.gameObject.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
        }

        curTime += deltaTime;
    }

    /// <summary>
    /// Storm: an optional charge phase at the approach distance, then Attack006, a short advance,
    /// and a long hold during which the storm effect appears.
    /// </summary>
    protected override IEnumerator ActionTypeNAtkB()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_NEAR_ATTACK_B;
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
        SetNotCollision2D(true);
        yield return StartCoroutine(ActionMoveZ0(ATK_NB_POS_Z0));
        // The crossing tests need the clock strictly below an event time. Starting at exactly -2
        // would never fire the -2 events; at -2.01, both the charge effect and the charge sound
        // fire on the first frame.
        float landTime = Mathf.Min(ATK_NB_CHARGE_TIME, ATK_NB_CHARGE_SE0);
		if( landTime < 0 ){
			landTime -= 0.01f;	// 同じ時間の場合に飛ばされる現象回避のため

	        // The charge phase lasts -ATK_NB_CHARGE_TIME seconds (2 s by default) while Z drifts
	        // linearly toward absolute player offset + 26. A non-negative charge time makes the
	        // duration zero or less, and the loop is skipped.
	        float maxTime = -ATK_NB_CHARGE_TIME;
			float time = maxTime;
	        float ox = m_X;
	        float oz = m_Z;
	        while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
	        {
	            time -= Time.deltaTime;
	            CheckNAtkB(ref landTime, Time.deltaTime);
	            float rate = Mathf.Clamp01((maxTime - time) / maxTime);
	            m_X = ox;
	            float tz = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z0 - m_MakeMap.GetBossZ();
	            m_Z = Mathf.Lerp(oz, tz, rate);
	            ResetCollision2D();
	            yield return 0;
	        }
		}
        float targetZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
        m_Anim.SetBool(STATE_ATTACK006, true);
        // The clock restarts at 0 with the Attack006 trigger. The guide at 1.6 s and the storm at
        // 1.9 s count from here and fall in the 5 s hold after the 0.25 s advance.
        landTime = 0f;
        float time2 = ATK_NB_WAIT1;
        float ox2 = m_X;
        float oz2 = m_Z;
        while (time2 > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time2 -= Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_NB_WAIT1 - time2) / ATK_NB_WAIT1);
            m_X = ox2;
            targetZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
            m_Z = Mathf.Lerp(oz2, targetZ, rate);
            ResetCollision2D();
            CheckNAtkB(ref landTime, Time.deltaTime);
            yield return 0;
        }
        time2 = ATK_NB_WAIT2;
        ox2 = m_X;
        oz2 = m_Z;
        while (time2 > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time2 -= Time.deltaTime;
            m_X = ox2;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
            ResetCollision2D();
            CheckNAtkB(ref landTime, Time.deltaTime);
            yield return 0;
        }
        // Both effects are removed whether the hold ran out or a death request cut it short.
        if (m_ChargeObj != null)
        {
            Destroy(m_ChargeObj);
            m_ChargeObj = null;
        }
        if (m_StormObj != null)
        {
            Destroy(m_StormObj);
            m_StormObj = null;
        }

        SetNotCollision2D(false);
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;
    }

    /// <summary>
    /// Runs alongside the volley and shows the B guide ATK_B_TUTORIAL seconds after it is started.
    /// </summary>
    private IEnumerator ActionTypeAtkB1()
    {
        yield return new WaitForSeconds(ATK_B_TUTORIAL);
        m_MakeMap.raceView.playActionGuide(ATK_B_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
    }

    /// <summary>
    /// Magic volley, also used as the counter attack. The boss backs off to a lead, drops bullets
    /// one by one at random spots near the player, grades the player's closest dodge, then returns.
    /// </summary>
    protected override IEnumerator ActionTypeAtkB()
    {
        float val2 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
        float val3 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
        float val4 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
        // Stage overrides apply only when BOSSVAR_002 is positive. 3.7 gives 3 bullets and 0.4
        // gives 1; the interval and scale then take BOSSVAR_003 and BOSSVAR_004 as they are, even
        // when zero.
        if (val2 > 0f)
        {
            ATK_B_BULLTE_NUM = (int)Mathf.Max(val2, 1f);
            ATK_B_BULLTE_INT = val3;
            ATK_B_BULLTE_SCALE = val4;
        }

        m_ActionRunning = true;
        m_Action = eAction.ACTION_ATTACK_B;
        // Clearing the counter flag here stops Update from re-requesting this attack, and the rim
        // pulse ends after its current cycle.
        m_CounterAttack = false;
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
        SetNotCollision2D(true);
        yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z0));

        cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
        // The counter effect is removed only once the approach move has finished.
        if (m_CounterObj != null)
        {
            Destroy(m_CounterObj);
            m_CounterObj = null;
        }
        GameObject objA = Instantiate(m_Aria_Demo_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
        objA.transform.parent = base.gameObject.transform;
        PlayAudio(SE_COMET_AURA);
        float time = ATK_B_WAIT1;
        float ox = m_X;
        float oz1 = m_Z;
        float oz2 = m_Z;
        while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time -= Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_B_WAIT1 - time) / ATK_B_WAIT1);
            m_X = ox;
            oz2 = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z1 - m_MakeMap.GetBossZ();
            m_Z = ease(oz1, oz2 - oz1, rate, 1f);
            ResetCollision2D();
            yield return 0;
        }
        StartCoroutine(ActionTypeAtkB1());

		// Reset before firing, so only this volley's closest approach is graded afterwards.
		DistanceMin = 10000f;

        SetRandomIndex( ATK_B_BULLTE_NUM );
        // Bullets land between player offset - 2.5 and + 10, split at the midpoint, player offset
        // + 3.75.
        float pminZ = -2.5f + m_MakeMap.GetPlayerOffset() ;
		float pmaxZ = 10f + m_MakeMap.GetPlayerOffset() ;
		float pmidZ = (pminZ + pmaxZ)*0.5f;
        for (int i = 0; i < ATK_B_BULLTE_NUM; i++)
        {
            // posIdx is filled by SetRandomIndex. Bit 0 picks the side and bit 1 picks the near or
            // far Z half; higher bits are ignored. n = 3 gives X in 0.5..2 in the far half, and n
            // = 0 gives X in -2..-0.5 in the near half.
            int n = posIdx[i];
            cChaseBullet0131 enemy = new cChaseBullet0131( m_MakeMap.gameObject );
            if (enemy != null)
            {
                float x = ((n & 1) == 0) ? Random.Range(-2f, -0.5f) : Random.Range(0.5f, 2f);
				float z = 0f;
                switch( n & 2 ){
                case 0:
					z = Random.Range( pminZ, pmidZ );
					break;
				case 2:
					z = Random.Range( pmidZ, pmaxZ );
					break;
				}
				GameObject objX = enemy.EntryDirect(m_MakeMap.gameObject.transform, x, 0f, z);
                if (objX == null)
                {
                    enemy = null;
                }
                else
                {
                    m_MakeMap.AddBullets(enemy);
                }
            }
            // Each bullet is followed by ATK_B_BULLTE_INT seconds of holding position, so 4
            // bullets at 0.5 s take about 2 s.
            time = ATK_B_BULLTE_INT;
            while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
            {
                time -= Time.deltaTime;
                m_X = ox;
                m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z1 - m_MakeMap.GetBossZ();
                ResetCollision2D();
                yield return 0;
            }
        }
        time = ATK_B_WAIT2;
        while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time -= Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_B_WAIT3 - time) / ATK_B_WAIT3);
            m_X = ox;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z1 - m_MakeMap.GetBossZ();
            ResetCollision2D();
            yield return 0;
        }
        // The index table is dropped once the volley is over.
        posIdx = null;

        if (m_NextAction != eAction.ACTION_DEAD)
        {
            // Dodge grading, skipped on death. DistanceMin above ATK_B_BULLET_COOL (2), including
            // the untouched 10000, counts as (false, false). A value in (0, 2] counts as (true,
            // false). Zero or below records nothing.
            if (DistanceMin > ATK_B_BULLET_COOL)
            {
				m_MakeMap.incNiceDodgeCount(false, false);
            }
            else if (DistanceMin > 0)
            {
				m_MakeMap.incNiceDodgeCount(true, false);
            }
        }
        // The return eases from the hold position back to absolute player offset + ATK_B_POS_Z0.
        oz1 = m_Z;
        time = ATK_B_WAIT3;
        while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time -= Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_B_WAIT3 - time) / ATK_B_WAIT3);
            m_X = ox;
            oz2 = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z0 - m_MakeMap.GetBossZ();
            m_Z = ease(oz1, oz2 - oz1, rate, 1f);
            ResetCollision2D();
            yield return 0;
        }
        SetNotCollision2D(false);

        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;
    }

    /// <summary>
    /// Heal-over-time that runs independently of the action that started it, with its own regen
    /// effect.
    /// </summary>
    private IEnumerator ActionTypeNAtkC1()
    {
        PlayAudio(SE_REGENE);
        GameObject regen = null;
        if (m_Regen_00Org != null)
        {
            regen = Instantiate(m_Regen_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
            if (regen != null)
            {
                regen.transform.parent = base.gameObject.transform;
            }
        }

        // Each heal comes before its wait. Defaults of 4 s at 1.5 s heal with time at 4, 2.5 and
        // 1.0; the next step reaches -0.5 and stops. That is three heals of 1000, with the effect
        // removed about 4.5 s after the start.
        float time = ATK_NC_HEAL_TIME;
        while (time > 0f)
        {
            HealHP((long) ATK_NC_HEAL);
            yield return new WaitForSeconds(ATK_NC_HEAL_INT);
            time -= ATK_NC_HEAL_INT;
        }
        if (regen != null)
        {
            Destroy(regen);
            regen = null;
        }
    }

    /// <summary>
    /// Attack-NC clock events: the cast effect and sound at 1 s, then the heal coroutine and guide
    /// at 2 s. With their shared default time, the heal and guide fire on the same frame.
    /// </summary>
    private void CheckAtkNC(ref float curTime, float deltaTime)
    {
        float nextTime = curTime + deltaTime;
        if (curTime < ATK_NC_TUTORIAL && nextTime >= ATK_NC_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(ATK_NC_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
        }
        if (curTime < ATK_NC_CAST_TIME && nextTime >= ATK_NC_CAST_TIME)
        {
            GameObject objA = Instantiate(m_Aria_Demo_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
            objA.transform.parent = base.gameObject.transform;
            PlayAudio(SE_MAGIC_CAST);
        }
        if (curTime < ATK_NC_REGENE_TIME && nextTime >= ATK_NC_REGENE_TIME)
        {
            StartCoroutine(ActionTypeNAtkC1());
        }

        curTime = nextTime;
    }

    /// <summary>
    /// Regeneration: moves to a lead, casts, heals over time while holding, then eases back to
    /// where it arrived relative to the player.
    /// </summary>
    protected override IEnumerator ActionTypeNAtkC()
    {
        float val10 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
        float val11 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
        float val12 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_012);
        // Overrides apply only when the heal amount BOSSVAR_011 is positive. Each value is then
        // clamped: interval 0.01..5, amount 1..100000000, duration 0.01..10. For example,
        // BOSSVAR_010 = 0 becomes an interval of 0.01.
        if (val11 > 0f)
        {
            ATK_NC_HEAL_INT = Mathf.Clamp(val10, 0.01f, 5f);
            ATK_NC_HEAL = Mathf.Clamp(val11, 1, 100000000);
            ATK_NC_HEAL_TIME = Mathf.Clamp(val12, 0.01f, 10f);
        }
        m_ActionRunning = true;
        m_Action = eAction.ACTION_NEAR_ATTACK_C;
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
        SetNotCollision2D(true);
        yield return StartCoroutine(ActionMoveZ(ATK_NC_POS_Z));

        // Turns the position where ActionMoveZ left the boss into a distance from the player. The
        // return phase targets player offset + zOld, which is the same distance after the chase
        // has moved on.
        float zOld = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
        float curTime = 0f;
        // The hold lasts REGENE_TIME + HEAL_TIME (2 + 4 = 6 s by default). The heal coroutine
        // started at 2 s runs on its own and can outlast it: 4 s at 1.5 s ends at 6.5 s.
        float time = ATK_NC_REGENE_TIME + ATK_NC_HEAL_TIME;
        float ox = m_X;
        float oz = m_Z;
        cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
        while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time -= Time.deltaTime;
            m_X = ox;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_NC_POS_Z - m_MakeMap.GetBossZ();
            CheckAtkNC(ref curTime, Time.deltaTime);
            ResetCollision2D();
            yield return 0;
        }
        float oz2 = m_Z;
        oz = m_Z;
        time = ATK_NC_WAIT1;
        while (time > 0f && m_NextAction != eAction.ACTION_DEAD)
        {
            time -= Time.deltaTime;
            m_X = ox;
            float rate = Mathf.Clamp01((ATK_NC_WAIT1 - time) / ATK_NC_WAIT1);
            oz2 = m_MakeMap.GetPlayerOffset() + zOld - m_MakeMap.GetBossZ();
            m_Z = ease(oz, oz2 - oz, rate, 1f);
            ResetCollision2D();
            yield return 0;
        }
        SetNotCollision2D(false);
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;
    }

    /// <summary>
    /// Death sequence: the boss stays at the Z it died at, a fade effect is attached to the model,
    /// the model's fade components run in reverse, and the action slot is held for 10 s.
    /// </summary>
    protected override IEnumerator ActionTypeDead()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_DEAD;
        MoveZ(m_LastZ);
        yield return 0;
        if (m_FadeInL_00Org != null && m_ControlObject != null)
        {
            GameObject objX = Instantiate(m_FadeInL_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
            objX.transform.parent = m_ControlObject.transform;
        }
        else
        {
            if (m_FadeInL_00Org == null)
            {
                Logger.info("m_FadeInL_00Org null");
            }
            if (m_ControlObject == null)
            {
                Logger.info("m_ControlObject null");
            }
        }
        // Every Eff_EnemyFade2 under the control object is reversed and started, including any on
        // the effect just attached.
        Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
        foreach (Eff_EnemyFade2 ef in efs)
        {
            ef.reverse = true;
            ef.m_DoStart = true;
        }
        float time = 10f;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            MoveZ(m_LastZ);
            yield return 0;
        }
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;

    }

    /// <summary>
    /// Plays the jump animation and holds the action slot for one second without moving the boss.
    /// </summary>
    protected override IEnumerator ActionTypeJump()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_JUMP;
        m_Anim.SetBool(STATE_JUMP, true);
        float time = 1f;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            yield return 0;
        }
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;
    }
    /// <summary>
    /// At RESTART_EF_TIME (0.4 s), attaches the restart effect to the boss's shadow, scaled
    /// uniformly by RESTART_EF_SCALE. It is skipped if the shadow or prefab is missing.
    /// </summary>
    private void CheckRestart(ref float curTime, float deltaTime)
    {
        if (curTime < RESTART_EF_TIME && curTime + deltaTime >= RESTART_EF_TIME)
        {
            GameObject objShadow = m_MakeMap.GetBoss().GetShadow();
            if (objShadow != null && m_Restart_00Org != null)
            {
                restartObj = Instantiate(m_Restart_00Org, objShadow.transform.position, objShadow.transform.rotation) as GameObject;
                restartObj.transform.parent = objShadow.transform;
                restartObj.transform.localScale = Vector3.one * RESTART_EF_SCALE;
            }
        }

        curTime += deltaTime;
    }

    /// <summary>
    /// Restart: the boss is pinned at X 0.5, Z 0 through a 0.5 s phase and a RESTART_WAIT phase,
    /// with the restart effect shown, then pushed back if the camera finds it too close to the
    /// player.
    /// </summary>
    protected override IEnumerator ActionTypeRestart()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_RESTART;
        if (m_Anim != null)
        {
            m_Anim.SetBool(TR_RESTART_ENEMY, true);
        }
        m_Z = 0f;
        m_X = 0.5f;
        ResetCollision2D();
        yield return 0;
        float time = 0.5f;
        // The clock spans both phases, so with the defaults the 0.4 s effect fires inside the
        // first 0.5 s.
        float curTime = 0f;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            m_Z = 0f;
            m_X = 0.5f;
            ResetCollision2D();
            CheckRestart(ref curTime, Time.deltaTime);
            yield return 0;
        }
        time = RESTART_WAIT;
        while (time > 0f)
        {
            time -= Time.deltaTime;
            m_Z = 0f;
            m_X = 0.5f;
            ResetCollision2D();
            CheckRestart(ref curTime, Time.deltaTime);
            yield return 0;
        }

        if (restartObj != null)
        {
            Destroy(restartObj);
            restartObj = null;
        }

        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        // A camera distance below AFTER_LIMIT_BREAK_ESCAPE sets EscapeLength to the shortfall; for
        // example, limit 30 and distance 12 give 18. At or above the limit, EscapeLength is left
        // unchanged.
        float dist = m_MakeMap.ChaseCamera.GetPlayerBossDistance();
        if (dist < AFTER_LIMIT_BREAK_ESCAPE)
        {
            EscapeLength = AFTER_LIMIT_BREAK_ESCAPE - dist;
        }
        m_ActionRunning = false;
    }

    public override void Update()
    {
        if (m_MakeMap == null)
        {
            return;
        }
        // base.Update runs first, so the counter request below overrides whatever it chose this
        // frame.
        base.Update();

        if (m_CounterAttack)
        {
            // Re-requested every frame while the flag is set, so any other choice is replaced
            // until ActionTypeAtkB clears the flag.
            m_NextAction = eAction.ACTION_ATTACK_B;
            if (m_CounterObj == null)
            {
                m_CounterObj = Instantiate(m_Counter_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
                m_CounterObj.transform.parent = base.gameObject.transform;
                PlayAudio(SE_COUNTER);
            }
        }

        cChaseEnemy cEnemy = m_MakeMap.GetBoss();
        // dy is how far the signal object sits above the boss object.
        float dy = cEnemy.m_Signal.transform.position.y - cEnemy.GetObject().transform.position.y;
        // The collision layer moves from 18 to 19 when dy rises above LAYER_Y (5) and back when it
        // falls below. dy exactly 5 leaves it as is, and any other layer is left alone.
        if (cEnemy.Collision2D.layer == 18 && dy > LAYER_Y)
        {
            cEnemy.Collision2D.layer = 19;
        }
        else if (cEnemy.Collision2D.layer == 19 && dy < LAYER_Y)
        {
            cEnemy.Collision2D.layer = 18;
        }
    }
}
