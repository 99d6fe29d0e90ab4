/*
 * Runs one boss in the chase stage. Each attack coroutine moves the boss sideways (m_X) and in
 * depth (m_Z, measured from the map's boss Z), drives Animator parameters, spawns effects and
 * bullets, and sets m_NextAction to ACTION_RANDOM when nothing else was queued. The six attack
 * coroutines share one frame: raise m_ActionRunning, wait ACTION_WAIT, turn 2D collision off, move
 * to the attack depth, run timed loops that call ResetCollision2D every frame, then restore
 * collision and clear m_ActionRunning. Effect prefabs live in static fields that preload fills
 * once and unload clears. The laser attacks hand m_LaserGunObj and m_LaserAS to CheckAtk helpers,
 * which fire events when elapsed time crosses a threshold.
 */
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;
using System;
using System.Collections;
using UnityEngine;


// ボス005
public class cBoss010Behaviour : cBossBehaviour
{
    /// <summary>
    /// Folder prefix that preload joins with each prefab file name to build the cResources.Load
    /// path.
    /// </summary>
    public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type001/";

    /// <summary>
    /// Animator parameter names passed to m_Anim. STATE_ATTACK001A is driven with SetFloat as the
    /// smoothed aim angle during attack A; the others are driven with SetBool.
    /// </summary>
    public string STATE_ATTACK001A = "Attack001_Kamae";
    public string STATE_ATTACK001B = "Attack001_Kamae_Loop";
    public string STATE_ATTACK001C = "Attack001_Shot_Loop";
    public string STATE_ATTACK002 = "Attack004";
    public string STATE_ATTACK003 = "Attack003";
    public string STATE_ATTACK004 = "Attack004";
    public string STATE_ATTACK005L = "Attack005_Left";
    public string STATE_ATTACK005R = "Attack005_Right";
    public string STATE_ATTACK006 = "Attack006";
    public string STATE_DAMAGE_L = "Damage_Left";
    public string STATE_DAMAGE_R = "Damage_Right";
    public string STATE_DEATH = "Death";
    /// <summary>
    /// Copied into TR_RESTART_ENEMY in Start, before base.Start runs.
    /// </summary>
    public string STATE_RESTART = "Chase_Restart_Enemy";

    public float WALL_ATTACK_LIMIT;
    public float WALL_ATTACK_RADIUS = 1.0f;

    /// <summary>
    /// Pause handed to ActionWaitZ at the start of every attack coroutine.
    /// </summary>
    public float ACTION_WAIT = 0.5f;

    public float ATK_A_KEY_WAIT = 0.4f;
    /// <summary>
    /// Attack A phases, in seconds counted down by Time.deltaTime. WAIT1 closes to ATK_A_POS_Z,
    /// WAIT2 holds, and WAIT3 holds with the shot loop animation. WAIT4 is the barrage length,
    /// spent in steps of ATK_A_INTERVAL.
    /// </summary>
    public float ATK_A_WAIT1 = 2.0f;
    public float ATK_A_WAIT2 = 0.3f;
    public float ATK_A_WAIT3 = 1.5f;
    public float ATK_A_WAIT4 = 1.5f;
    public float ATK_A_INTERVAL = 0.1f;
    /// <summary>
    /// The two bullets of each volley are placed at (i - 0.5) * ATK_A_LANDING_X around m_X. With
    /// the default 2.0, i = 0 gives -1.0 and i = 1 gives +1.0.
    /// </summary>
    public float ATK_A_LANDING_X = 2.0f;
    /// <summary>
    /// Starting Z offset of the bullet impacts from the boss. After every volley it moves by a
    /// further -ATK_A_LANDING_I, so the defaults give -2, -3, -4 and so on.
    /// </summary>
    public float ATK_A_LANDING_Z = -2.0f;
    public float ATK_A_LANDING_I = 1.0f;
    /// <summary>
    /// Used only in the zrate factor, which scales how far the impacts shift sideways with the aim
    /// angle.
    /// </summary>
    public float ATK_A_XSCALE = 2.0f;
    public float ATK_A_POS_Z = 55.0f;
    public float ATK_A_TUTORIAL = 1.0f;

    /// <summary>
    /// Attack B: WAIT1 is the approach and WAIT2 the firing time, spent one shot per
    /// ATK_B_INTERVAL. Each shot gets a random value between -ATK_B_FIRE_RANGE and
    /// +ATK_B_FIRE_RANGE.
    /// </summary>
    public float ATK_B_KEY_WAIT = 0.4f;
    public float ATK_B_WAIT1 = 2.0f;
    public float ATK_B_WAIT2 = 2.0f;
    public float ATK_B_INTERVAL = 0.1f;
    public float ATK_B_FIRE_Z = -2.0f;
    public float ATK_B_FIRE_RANGE = 20.0f;
    public float ATK_B_POS_Z = 60.0f;
    public float ATK_B_TUTORIAL = 1.0f;

    /// <summary>
    /// Attack C phases: WAIT1 slides to lane centre, WAIT2 winds up, WAIT3 keeps the field active,
    /// WAIT4 holds and WAIT5 returns. OFS_Z is the depth ahead of the player during the field, and
    /// OFS_Z2 the depth it returns to.
    /// </summary>
    public float ATK_C_KEY_WAIT = 0.4f;
    public float ATK_C_WAIT1 = 2.0f;
    public float ATK_C_WAIT2 = 1.0f;
    public float ATK_C_WAIT3 = 3.0f;
    public float ATK_C_WAIT4 = 1.0f;
    public float ATK_C_WAIT5 = 1.0f;
    public float ATK_C_OFS_Z = 10.0f;
    public float ATK_C_OFS_Z2 = 50.0f;
    public float ATK_C_EF_SCALE = 1.0f;
    public float ATK_C_DMG_SCALE = 1.0f;
    public float ATK_C_DMG_VALUE = 1.0f;
    /// <summary>
    /// Minimum seconds between two electric-field effects spawned on the player. HP damage itself
    /// is applied on every frame the player is inside the field.
    /// </summary>
    public float ATK_C_DMG_INTERVAL = 0.3f;
    /// <summary>
    /// FIELD_MIN is the sideways distance past which LaneFieldAdd is set. FIELD_INNER is the
    /// half-width around X = 0 in which the player takes damage. FIELD_ADD is the magnitude written
    /// to LaneFieldAdd.
    /// </summary>
    public float ATK_C_FIELD_MIN = 1.0f;
    public float ATK_C_FIELD_INNER = 1.0f;
    public float ATK_C_FIELD_ADD = 0.2f;
    public float ATK_C_TUTORIAL = 1.0f;

    public float ATK_D_KEY_WAIT = 0.4f;
    /// <summary>
    /// Attack D: WAIT1 and WAIT2 are the two sideways sweeps. EF_WAIT, SE_WAIT, EF_END and TUTORIAL
    /// are times counted from the start of the first sweep; CheckAtkD tests them across both
    /// sweeps.
    /// </summary>
    public float ATK_D_WAIT1 = 2.0f;
    public float ATK_D_WAIT2 = 3.0f;
    public float ATK_D_EF_WAIT = 1.0f;
    public float ATK_D_SE_WAIT = 1.0f;
    public float ATK_D_EF_END = 1.0f;
    public float ATK_D_EF_SCALE = 1.0f;
    public float ATK_D_POS_Z = 80.0f;
    public float ATK_D_TUTORIAL = 1.0f;

    public float ATK_NA_KEY_WAIT = 0.4f;
    /// <summary>
    /// Near attack A: WAIT1 moves to the chosen side and WAIT2 is the laser phase. Its EF, SE and
    /// TUTORIAL times are counted from the start of WAIT2 by CheckAtkNA.
    /// </summary>
    public float ATK_NA_WAIT1 = 1.0f;
    public float ATK_NA_WAIT2 = 10.0f;
    public float ATK_NA_EF_WAIT = 1.0f;
    public float ATK_NA_SE_WAIT = 1.0f;
    public float ATK_NA_EF_END = 1.0f;
    public float ATK_NA_EF_SCALE = 1.0f;
    public float ATK_NA_POS_Z = 80.0f;
    public float ATK_NA_TUTORIAL = 1.0f;

    public float ATK_NB_KEY_WAIT = 0.4f;
    /// <summary>
    /// Near attack B: the same layout as near attack A, but it centres on X = 0 and is timed by
    /// CheckAtkNB.
    /// </summary>
    public float ATK_NB_WAIT1 = 1.0f;
    public float ATK_NB_WAIT2 = 10.0f;
    public float ATK_NB_EF_WAIT = 1.0f;
    public float ATK_NB_SE_WAIT = 1.0f;
    public float ATK_NB_EF_END = 1.0f;
    public float ATK_NB_EF_SCALE = 1.0f;
    public float ATK_NB_POS_Z = 80.0f;
    public float ATK_NB_TUTORIAL = 1.0f;

    /// <summary>
    /// Indexed by casting eACID values, so the clips must be assigned in the enum's order.
    /// </summary>
    public AudioClip[] m_AudioClip;
    /// <summary>
    /// Attack B picks a loop sound by adding Random.Range(0,2) to SE_BARRIER_LOOP, so
    /// SE_BARRIER_LOOP and SE_BARRIER2_LOOP must stay adjacent.
    /// </summary>
    public enum eACID
    {
        SE_RUN_LOOP = 0, // ランループ　
        SE_GUN_LOOP, // ガンループ　
        SE_BARRIER_LOOP, // バリアループ　ビリビリ
        SE_BARRIER2_LOOP, // バリアループ　ジジジの音
        SE_BARRIER3_LOOP,
        SE_BARRIER4_LOOP,
        SE_SCRAPE_LOOP, // 地面を擦る音
        SE_LASER_LOOP, // レーザー
        SWORD_HIT, // 攻撃音
    };

    /// <summary>
    /// During attack A, m_Angle2 is the target aim from the boss-to-player sideways offset, and
    /// m_Angle1 follows it with smoothing. m_Angle1 is not reset between attacks.
    /// </summary>
    float m_Angle1 = 0.0f;
    float m_Angle2 = 0.0f;

    /// <summary>
    /// ExecDamage1st applies the hit first and the HP bar is refreshed from cBattleParam. The boss
    /// then either dies or plays a damage reaction. base.ExecDamage always runs last, with the
    /// subValue that ExecDamage1st wrote.
    /// </summary>
    public override void ExecDamage(long damageValue, int flag = 0)
    {
        long subValue = 0;
        long damageHp = ExecDamage1st(damageValue, ref subValue);
        m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
        if (damageValue <= 0)
        {
            // ダメージなし
        }
        else if (damageHp == 0)
        {
            // Flag 0 plays the hit sound; any other flag value hits silently.
            if (flag == 0)
            {
                cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false);
            }
            // この攻撃でやられた
            m_Anim.SetBool(STATE_DEATH, true);
            // Clears both lock-on flags and disables the Collider on every cChaseCollision child,
            // so the dead boss can no longer be locked onto or hit.
            cChaseCollision[] cols = GetComponentsInChildren<cChaseCollision>();
            foreach (cChaseCollision col in cols)
            {
                // 死んだので当たり判定オフ
                col.m_LockOn = false;
                col.m_LockOnNext = false;
                var o = col.gameObject.GetComponent<Collider>();
                if (o != null)
                {
                    o.enabled = false;
                }
            }
            // 移動アクション停止
            m_LastZ = m_Z;
            ChaseEnemy.Move2D.SetDirection(0.0f, 0.0f);
            // ACTION_DEAD is queued before ExecDead runs, so the next action picked is the death
            // coroutine.
            m_NextAction = eAction.ACTION_DEAD;
            // 死亡する
            ExecDead();
        }
        else
        {
            if (flag == 0)
            {
                cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false);
            }
            // The damage animation plays only during a move action. A player with smaller X than
            // the boss triggers Damage_Right, otherwise Damage_Left. For example, player X -1 with
            // boss X 0.5 gives Damage_Right.
            if (IsActionMove())
            {
                // 移動アクション時しかエフェクトは取れない
                if (m_MakeMap.GetPlayerX() < m_X)
                {
                    m_Anim.SetBool(STATE_DAMAGE_R, true);
                }
                else
                {
                    m_Anim.SetBool(STATE_DAMAGE_L, true);
                }
            }
            // 移動アクション停止
            ChaseEnemy.Move2D.SetDirection(0.0f, 0.0f);
        }
        base.ExecDamage(subValue, flag);
    }

    public cBoss010Behaviour()
    {
    }
    
    /// <summary>
    /// Static guard shared by every instance, so the prefabs load once; unload sets it back to
    /// false so the next preload loads them again.
    /// </summary>
    private static bool m_Loaded = false;

    /// <summary>
    /// Prefab originals shared by all instances. Attacks Instantiate copies of them and never
    /// modify these directly.
    /// </summary>
    private static GameObject m_ElectricField_00Org;
    private static GameObject m_Electromagnetic_00Org;
    private static GameObject m_Landing_00Org;
    private static GameObject m_LaserGun_00Org;
    private static GameObject m_LaserGun_98ROrg;
    private static GameObject m_LaserGun_98LOrg;
    private static GameObject m_NearLaser_Org;
    private static GameObject m_MachineGun_MuzzleFlash_00Org;

    /// <summary>
    /// Boss control object fetched from the map in Start. Effects are parented to it, it is the
    /// source of most sounds, and it is the origin used to aim the attack D laser.
    /// </summary>
    private GameObject m_ControlObject = null;
    private float m_LastZ = 0.0f;
    /// <summary>
    /// Laser sound and laser object shared between a laser coroutine and its CheckAtk helper. The
    /// D, NA and NB coroutines set m_LaserAS to null before starting.
    /// </summary>
    private AudioSource m_LaserAS = null;
    private GameObject m_LaserGunObj = null;

    /// <summary>
    /// Loads the eight effect prefabs and the two bullet types used by attacks A and B, but only on
    /// the first call after a load or unload.
    /// </summary>
    public override void preload()
    {
        if (!m_Loaded)
        {
            m_ElectricField_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_Electrified_00.prefab") as GameObject;
            m_Electromagnetic_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_Electromagnetic_00.prefab") as GameObject;
            m_Landing_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_Landing_00.prefab") as GameObject;
            m_LaserGun_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_LaserGun_00.prefab") as GameObject;
            m_LaserGun_98ROrg = cResources.Load(EFFPATH + "Eff_Boss005_Type001_98LaserGun_R_00.prefab") as GameObject;
            m_LaserGun_98LOrg = cResources.Load(EFFPATH + "Eff_Boss005_Type001_98LaserGun_L_00.prefab") as GameObject;
            m_NearLaser_Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_NearLaser_00.prefab") as GameObject;
            m_MachineGun_MuzzleFlash_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_MachineGun_MuzzleFlash_00.prefab") as GameObject;
            cChaseBullet0091.preload();
            cChaseBullet0092.preload();
            m_Loaded = true;
        }
    }

    /// <summary>
    /// Static, so it clears the prefabs shared by every instance. Those attacks need preload to run
    /// again before they can spawn effects.
    /// </summary>
    public static void unload()
    {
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

    /// <summary>
    /// Returns before any setup when there is no map, leaving the animator and control object
    /// unset. Otherwise preload, the animator lookup and TR_RESTART_ENEMY all happen before
    /// base.Start, so the base start code sees them.
    /// </summary>
    public override void Start()
    {
        if (m_MakeMap == null)
        {
            return;
        }
        preload();
        m_XMax = 2.0f;
        m_XSpeed = 2.0f;
        m_ActionRunning = false;
        m_Anim = GetComponentInChildren<Animator>();
        TR_RESTART_ENEMY = STATE_RESTART;
        base.Start();
        if (m_MakeMap != null)
        {
            // Fetched after base.Start; the attack and death code use this object for effect
            // parents and sound sources.
            m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
        }
        IllSize = 2;
    }

    /// <summary>
    /// Machine-gun barrage: the boss holds its lane at ATK_A_POS_Z ahead of the player and fires
    /// volleys of two impact bullets. The impacts march toward negative Z and drift sideways with
    /// the smoothed aim angle.
    /// </summary>
    protected override IEnumerator ActionTypeAtkA()
    {
        // 実行開始
        m_ActionRunning = true;

        // 行動設定
        m_Action = eAction.ACTION_ATTACK_A;

        // ちょっと待ち
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // 当たり判定停止
        SetNotCollision2D(true);

        // プレイヤーとあわせる
        yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z));

        m_Anim.SetBool(STATE_ATTACK001B, true);

        float time1 = ATK_A_WAIT1;
        float oldX0 = m_X;
        float oldZ = m_Z;
        // Boss-relative depth that keeps the boss ATK_A_POS_Z ahead of the player. For example, a
        // player offset of 100 and a boss Z of 120 give 100 + 55 - 120 = 35. It is recomputed
        // every approach frame so the boss follows the player.
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            // rate runs from 0 to 1 over WAIT1. Clamp01 keeps the final frame, where time1 goes
            // negative, from overshooting tgtZ.
            float rate = Mathf.Clamp01((ATK_A_WAIT1 - time1) / ATK_A_WAIT1);
            m_X = oldX0;
            tgtZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
            m_Z = Mathf.Lerp(oldZ, tgtZ, rate);
            // Sideways offset times 0.06, clamped to ±0.5; an offset of 10 gives 0.6, which clamps
            // to 0.5. m_Angle1 then moves 10% of the way toward it each frame.
            m_Angle2 = Mathf.Clamp((m_X - m_MakeMap.GetPlayerX()) * 0.06f, -0.5f, 0.5f);
            m_Angle1 = m_Angle1 * 0.9f + m_Angle2 * 0.1f;
            m_Anim.SetFloat(STATE_ATTACK001A, m_Angle1);
            ResetCollision2D();
            yield return 0;
        }

        // From here on, tgtZ is no longer recomputed; the boss is held at the last depth found
        // during the approach.
        time1 = ATK_A_WAIT2;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            m_X = oldX0;
            m_Z = tgtZ;
            ResetCollision2D();
            yield return 0;
        }

        m_Anim.SetBool(STATE_ATTACK001C, true);

        time1 = ATK_A_WAIT3;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            m_X = oldX0;
            m_Z = tgtZ;
            ResetCollision2D();
            yield return 0;
        }

        float zofs = ATK_A_LANDING_Z;
        time1 = ATK_A_WAIT4;
        // マズルフラッシュ発生
        GameObject MuzzleFlashObj = Instantiate(m_MachineGun_MuzzleFlash_00Org, m_MachineGun_MuzzleFlash_00Org.transform.position, m_MachineGun_MuzzleFlash_00Org.transform.rotation) as GameObject;
        MuzzleFlashObj.transform.parent = m_ControlObject.transform;
        MuzzleFlashObj.transform.localPosition = Vector3.zero;
        MuzzleFlashObj.transform.localRotation = Quaternion.identity;
        MuzzleFlashObj.transform.localScale = Vector3.one * ATK_D_EF_SCALE;

        // プレイヤーに移動操作を促す
        m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
        // Scale factor for the sideways drift. The defaults give 2.0 * 0.1 / (1.0 * 1.5) ≈ 0.133.
        float zrate = ATK_A_XSCALE * ATK_A_INTERVAL / (ATK_A_LANDING_I * ATK_A_WAIT4);
        var gunLoop = cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SE_GUN_LOOP], true);
        // Each volley subtracts ATK_A_INTERVAL, so WAIT4 sets the volley count rather than elapsed
        // time: about 15 volleys with the defaults.
        while (time1 > 0)
        {
            // 着弾攻撃
            time1 = time1 - ATK_A_INTERVAL;
            for (int i = 0; i < 2; i++)
            {
                cChaseBullet0091 enemy = new cChaseBullet0091(m_MakeMap.gameObject);
                if (enemy != null)
                {
                    // Drift is m_Angle1 * zofs * zrate. On the first volley, with m_Angle1 = 0.5,
                    // zofs = -2 and zrate ≈ 0.133, both bullets shift by about -0.133, giving x of
                    // m_X - 1.133 and m_X + 0.867.
                    float x = m_X + (i - 0.5f) * ATK_A_LANDING_X + m_Angle1 * zofs * zrate;
                    enemy.EntryDirect(m_MakeMap.gameObject.transform, x, m_Y, m_MakeMap.GetBossZ() + m_Z + zofs);
                    m_MakeMap.AddBullets(enemy);
                }
            }
            // Real-time spacing between volleys; the boss is pinned at its position and depth
            // while it waits.
            float time2 = ATK_A_INTERVAL;
            while (time2 > 0)
            {
                time2 = time2 - Time.deltaTime;
                m_X = oldX0;
                m_Z = tgtZ;
                ResetCollision2D();
                yield return 0;
            }
            zofs = zofs - ATK_A_LANDING_I;
        }
        gunLoop.Stop();
        // Resets the aim float so the animator returns to neutral once the shot loop ends.
        m_Anim.SetFloat(STATE_ATTACK001A, 0.0f);
        m_Anim.SetBool(STATE_ATTACK001C, false);

        Destroy(MuzzleFlashObj);

        // 次の動作が指定されていなければ強制的にランダム攻撃になる
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        // 当たり判定を戻す
        SetNotCollision2D(false);

        // 終了
        m_ActionRunning = false;
    }

    /// <summary>
    /// Ranged shots: the boss approaches to ATK_B_POS_Z, then fires one bullet per ATK_B_INTERVAL
    /// from its own position at random values within ±ATK_B_FIRE_RANGE. Each bullet carries its own
    /// looping sound.
    /// </summary>
    protected override IEnumerator ActionTypeAtkB()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_ATTACK_B;

        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        SetNotCollision2D(true);

        yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z));

        m_Anim.SetBool(STATE_ATTACK002, true);

        // 威嚇して移動
        float oldX0 = m_X;
        float oldZ0 = m_Z;
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();

        float time1 = ATK_B_WAIT1;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            // The same 0-to-1 ramp as attack A, written as 1 - time1 / WAIT1.
            float rate = Mathf.Clamp01(1.0f - time1 / ATK_B_WAIT1);
            m_X = oldX0;
            tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
            m_Z = Mathf.Lerp(oldZ0, tgtZ, rate);
            ResetCollision2D();
            yield return 0;
        }

        // プレイヤーに移動操作を促す
        m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);

        // Shot count comes from WAIT2 / INTERVAL (about 20 shots with the defaults), since each
        // shot subtracts the interval instead of the frame time.
        time1 = ATK_B_WAIT2;
        while (time1 > 0)
        {
            // 射撃
            time1 = time1 - ATK_B_INTERVAL;
            cChaseBullet0092 enemy = new cChaseBullet0092(m_MakeMap.gameObject);
            if (enemy != null)
            {
                // 中でベクトルを射撃方向に変える
                var ofs = Vector3.zero;
                // ofs is zero, so every bullet starts at the boss's current world position; only
                // the last argument varies between shots.
                var obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_X + ofs.x, m_Y + ofs.y, m_MakeMap.GetBossZ() + m_Z + ofs.z / 0.3f, UnityEngine.Random.Range(-ATK_B_FIRE_RANGE, ATK_B_FIRE_RANGE));
                // Random.Range(0,2) returns 0 or 1, picking SE_BARRIER_LOOP or SE_BARRIER2_LOOP.
                // The sound loops on the bullet object.
                int seid = (int)eACID.SE_BARRIER_LOOP + UnityEngine.Random.Range(0,2);
                cChaseSe.PlayAtObj(obj, m_AudioClip[seid], true);
                m_MakeMap.AddBullets(enemy);
            }

            float time2 = ATK_B_INTERVAL;
            while (time2 > 0)
            {
                time2 = time2 - Time.deltaTime;
                m_X = oldX0;
                m_Z = tgtZ;
                ResetCollision2D();
                yield return 0;
            }
        }
        m_Anim.SetBool(STATE_ATTACK002, false);

        // 次の動作が指定されていなければ強制的にランダム攻撃になる
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        // 当たり判定を戻す
        SetNotCollision2D(false);

        // 終了
        m_ActionRunning = false;
    }

    /// <summary>
    /// Electric field: the boss slides to lane centre OFS_Z ahead of the player and forces the
    /// player to slide. While the field is active it sets the player's LaneFieldAdd by side and
    /// damages and slows the player near centre. It then returns to its former lane at OFS_Z2.
    /// </summary>
    protected override IEnumerator ActionTypeAtkC()
    {
        // 実行開始
        m_ActionRunning = true;

        // 行動設定
        m_Action = eAction.ACTION_ATTACK_C;

        // ちょっと待ち
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // 当たり判定停止
        SetNotCollision2D(true);

        // プレイヤーとあわせる
        yield return StartCoroutine(ActionMoveZ(ATK_C_OFS_Z));

        float time1 = ATK_C_WAIT1;
        float oldX0 = m_X;
        float oldZ0 = m_Z;
        float targetZ = m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ() + ATK_C_OFS_Z;
        // Set for the whole movement and field phases and cleared only after the field ends.
        m_CollisionSleep = true;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_C_WAIT1 - time1) / ATK_C_WAIT1);
            // Moves the boss from its lane to X = 0 at the same rate as the depth change.
            m_X = Mathf.Lerp(oldX0, 0.0f, rate);
            targetZ = m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ() + ATK_C_OFS_Z;
            m_Z = Mathf.Lerp(oldZ0, targetZ, rate);
            ResetCollision2D();
            yield return 0;
        }

        // プレイヤーに移動操作を促す
        m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);

        m_Anim.SetBool(STATE_ATTACK003, true);

        time1 = ATK_C_WAIT2;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            m_X = 0;
            m_Z = targetZ;
            ResetCollision2D();
            yield return 0;
        }

        // エレクトロ出現
        GameObject magObj = Instantiate(m_Electromagnetic_00Org, m_Electromagnetic_00Org.transform.position, m_Electromagnetic_00Org.transform.rotation) as GameObject;
        magObj.transform.parent = m_ControlObject.transform;
        magObj.transform.localPosition = Vector3.zero;
        magObj.transform.localRotation = Quaternion.identity;
        magObj.transform.localScale = Vector3.one * ATK_C_EF_SCALE;

        time1 = ATK_C_WAIT3;
        // Must be switched back off after the field; otherwise the player would stay forced into a
        // slide after this attack.
        m_MakeMap.ChasePlayer.ForceSlide = true;
        var bariLoop1 = cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SE_BARRIER3_LOOP], true);
        var bariLoop2 = cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SE_BARRIER4_LOOP], true);
        // Cooldown before the next field effect may spawn; 0 means one can spawn this frame.
        float time2 = 0.0f;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            m_X = 0;
            m_Z = targetZ;
            cChasePlayer player = m_MakeMap.ChasePlayer;
            float x = m_MakeMap.GetPlayerX();
            // tx is the player's offset from the boss at X = 0. For example, X 1.5 > 1.0 sets
            // LaneFieldAdd to -0.2, and X -1.5 sets +0.2. Inside ±FIELD_MIN the value is not
            // reassigned and keeps whatever was last written.
            float tx = x - m_X;
            if (tx > ATK_C_FIELD_MIN)
            {
                // 右に引っ張られる
                player.LaneFieldAdd = -ATK_C_FIELD_ADD;
            }
            else if (tx < -ATK_C_FIELD_MIN)
            {
                // 左に引っ張られる
                player.LaneFieldAdd = ATK_C_FIELD_ADD;
            }
            if (time2 > 0.0f)
            {
                time2 = time2 - Time.deltaTime;
                // Clamped to exactly 0 so the equality test below sees an expired cooldown.
                if (time2 < 0.0f)
                {
                    time2 = 0.0f;
                }
            }
            // 近いか？
            if ((x > -ATK_C_FIELD_INNER) && (x < ATK_C_FIELD_INNER))
            {
                if (time2 == 0.0f)
                {
                    // エレクトロフィールド
                    GameObject eleObj = Instantiate(m_ElectricField_00Org, m_ElectricField_00Org.transform.position, m_ElectricField_00Org.transform.rotation) as GameObject;
                    eleObj.transform.parent = player.GetPlayerHips().transform;
                    eleObj.transform.localPosition = Vector3.zero;
                    eleObj.transform.localRotation = Quaternion.identity;
                    eleObj.transform.localScale = Vector3.one * ATK_C_DMG_SCALE;
                    time2 = ATK_C_DMG_INTERVAL;
                }
                m_MakeMap.DamageCameraCountW = 0.5f;
                bool No = false;
                // Damage, camera shake value and deceleration are applied on every frame inside
                // the band, not once per ATK_C_DMG_INTERVAL.
                player.ReducePlayerHP(cChaseStageParam.eStageParamKind.BOSS_ATTACK_C, ATK_C_DMG_VALUE, out No);
                // 大きい値なら減速する
                int deceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);
                m_MakeMap.ChaseCamera.DecSpeedByKMPH(deceleration);
            }
            ResetCollision2D();
            yield return 0;
        }
        // Stops both loops, clears the collision-sleep and forced-slide flags and removes the
        // field effect before the final phases.
        bariLoop1.Stop();
        bariLoop2.Stop();
        m_CollisionSleep = false;
        m_MakeMap.ChasePlayer.ForceSlide = false;
        Destroy(magObj);

        m_Anim.SetBool(STATE_ATTACK003, false);

        time1 = ATK_C_WAIT4;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            m_X = 0;
            m_Z = targetZ;
            ResetCollision2D();
            yield return 0;
        }

        // 帰ってくる
        float oldX1 = m_X;
        float oldZ1 = m_Z;
        targetZ = m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ() + ATK_C_OFS_Z2;
        time1 = ATK_C_WAIT5;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_C_WAIT5 - time1) / ATK_C_WAIT5);
            m_X = Mathf.Lerp(oldX1, oldX0, rate);
            m_Z = Mathf.Lerp(oldZ1, targetZ, rate);
            ResetCollision2D();
            yield return 0;
        }

        // 次の動作が指定されていなければ強制的にランダム攻撃になる
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        // 当たり判定を戻す
        SetNotCollision2D(false);

        // 終了
        m_ActionRunning = false;
    }

    /// <summary>
    /// Fires timed laser events when curTime + deltaTime reaches a threshold that curTime was still
    /// below. Because curTime starts at 0 and only grows, each event fires at most once per attack.
    /// While the laser exists, it also turns the laser each frame to face the player's side
    /// position.
    /// </summary>
    void CheckAtkD(ref float curTime, float deltaTime)
    {
        float nextTime = curTime + deltaTime;
        if ((curTime < ATK_D_TUTORIAL) && (nextTime >= ATK_D_TUTORIAL))
        {
            // プレイヤーにスライド操作を促す
            m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
        }
        // The laser gets a cChaseAttackInfo carrying the attack-D stage kind and an integer
        // deceleration read from the stage parameters.
        if ((curTime < ATK_D_EF_WAIT) && (nextTime >= ATK_D_EF_WAIT))
        {
            // レーザー出現
            m_LaserGunObj = Instantiate(m_LaserGun_00Org, m_LaserGun_00Org.transform.position, m_LaserGun_00Org.transform.rotation) as GameObject;
            m_LaserGunObj.transform.parent = m_ControlObject.transform;
            m_LaserGunObj.transform.localPosition = Vector3.zero;
            m_LaserGunObj.transform.localRotation = Quaternion.identity;
            m_LaserGunObj.transform.localScale = Vector3.one * ATK_D_EF_SCALE;
            var atk = m_LaserGunObj.AddComponent<cChaseAttackInfo>();
            atk.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
            atk.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);
        }
        else if ((curTime < ATK_D_EF_END) && (nextTime >= ATK_D_EF_END))
        {
            // レーザー消滅
            m_LaserAS.Stop();
            m_LaserAS = null;
            Destroy(m_LaserGunObj);
            m_LaserGunObj = null;
        }

        // Runs after the spawn check, so if EF_WAIT and SE_WAIT are crossed on the same frame the
        // sound attaches to the freshly spawned laser.
        if ((curTime < ATK_D_SE_WAIT) && (nextTime >= ATK_D_SE_WAIT))
        {
            m_LaserAS = cChaseSe.PlayAtObj(m_LaserGunObj, m_AudioClip[(int)eACID.SE_LASER_LOOP], true);
        }

        if (m_LaserGunObj != null)
        {
            // 方向を正面にする
            var body = m_MakeMap.GetPlayerBase(0).transform;
            // Aim point: player base 0 shifted sideways by m_X * 1.5 lane sizes, then converted
            // into control-object local space.
            Vector3 pos = body.position + body.right * (m_X * 1.5f * m_MakeMap.GetLaneSize());
            Vector3 local = m_ControlObject.transform.InverseTransformPoint(pos);
            float torad = Mathf.Rad2Deg;
            // ローカル座標にある敵の位置から角度を求める
            float ax = Mathf.Atan2(local.y, -local.z) * torad;
            float ay = Mathf.Atan2(local.x, -local.z) * torad;
            // その方向に向かないといけない
            m_LaserGunObj.transform.localRotation = Quaternion.Euler(ax, -ay, 0.0f);
        }

        // Advanced only after all checks, so every threshold is compared against the previous
        // frame's time.
        curTime = nextTime;
    }

    /// <summary>
    /// Sweeping laser: the boss drifts to one side during WAIT1 and then across to the other during
    /// WAIT2. CheckAtkD runs every frame of both phases with a single curTime, so its thresholds
    /// span WAIT1 + WAIT2.
    /// </summary>
    protected override IEnumerator ActionTypeAtkD()
    {
        // 実行開始
        m_ActionRunning = true;
        m_LaserAS = null;

        // 行動設定
        m_Action = eAction.ACTION_ATTACK_D;

        // ちょっと待ち
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // 当たり判定停止
        SetNotCollision2D(true);

        // プレイヤーとあわせる
        yield return StartCoroutine(ActionMoveZ(ATK_D_POS_Z));

        m_Anim.SetBool(STATE_ATTACK004, true);

        // 左右にレーザーを発射
        int muki = UnityEngine.Random.Range(0,2);

        float oldX = m_X;
        float oldZ = m_Z;
        float targetX = (muki == 0) ? -2 : 2;
        float time1 = ATK_D_WAIT1;
        float targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();

        float curTime = 0;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            // Clamping to 0 makes the final rate exactly 1, so the boss ends the first sweep
            // exactly on targetX.
            if (time1 < 0)
            {
                time1 = 0.0f;
            }
            float rate = Mathf.Clamp01((ATK_D_WAIT1 - time1) / ATK_D_WAIT1);
            m_X = Mathf.Lerp(oldX, targetX, rate);
            targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
            m_Z = Mathf.Lerp(oldZ, targetZ, rate);
            CheckAtkD(ref curTime, Time.deltaTime);
            ResetCollision2D();
            yield return 0;
        }

        oldX = m_X;
        targetX = (muki == 0) ? 2 : -2;
        time1 = ATK_D_WAIT2;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_D_WAIT2 - time1) / ATK_D_WAIT2);
            m_X = Mathf.Lerp(oldX, targetX, rate);
            // targetZ keeps the last value computed in the first sweep.
            m_Z = targetZ;
            CheckAtkD(ref curTime, Time.deltaTime);
            ResetCollision2D();
            yield return 0;
        }

        m_Anim.SetBool(STATE_ATTACK004, false);

        // 次の動作が指定されていなければ強制的にランダム攻撃になる
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        // 当たり判定を戻す
        SetNotCollision2D(false);

        // 終了
        m_ActionRunning = false;
    }

    /// <summary>
    /// The same threshold pattern as CheckAtkD, but the laser is not re-aimed. sideR selects the
    /// 98L prefab, and its absence selects 98R.
    /// </summary>
    void CheckAtkNA(ref float curTime, float deltaTime, bool sideR)
    {
        float nextTime = curTime + deltaTime;
        if ((curTime < ATK_NA_TUTORIAL) && (nextTime >= ATK_NA_TUTORIAL))
        {
            // プレイヤーにスライド操作を促す
            m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
        }
        if ((curTime < ATK_NA_EF_WAIT) && (nextTime >= ATK_NA_EF_WAIT))
        {
            // レーザー出現
            var prefab = sideR ? m_LaserGun_98LOrg : m_LaserGun_98ROrg;
            m_LaserGunObj = Instantiate(prefab, prefab.transform.position, prefab.transform.rotation) as GameObject;
            m_LaserGunObj.transform.parent = m_ControlObject.transform;
            m_LaserGunObj.transform.localPosition = Vector3.zero;
            m_LaserGunObj.transform.localRotation = Quaternion.identity;
            m_LaserGunObj.transform.localScale = Vector3.one * ATK_NA_EF_SCALE;
            var atk = m_LaserGunObj.AddComponent<cChaseAttackInfo>();
            atk.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
            atk.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
        }
        else if ((curTime < ATK_NA_EF_END) && (nextTime >= ATK_NA_EF_END))
        {
            // レーザー消滅
            m_LaserAS.Stop();
            m_LaserAS = null;
            Destroy(m_LaserGunObj);
        }

        if ((curTime < ATK_NA_SE_WAIT) && (nextTime >= ATK_NA_SE_WAIT))
        {
            m_LaserAS = cChaseSe.PlayAtObj(m_LaserGunObj, m_AudioClip[(int)eACID.SE_LASER_LOOP], true);
        }

        curTime = nextTime;
    }

    /// <summary>
    /// Near side laser: the boss moves to X = ±2 on the side away from the player, plays the
    /// matching Attack005 side and runs CheckAtkNA for WAIT2.
    /// </summary>
    protected override IEnumerator ActionTypeNAtkA()
    {
        // 実行開始
        m_ActionRunning = true;

        // 行動設定
        m_Action = eAction.ACTION_NEAR_ATTACK_A;
        m_LaserAS = null;

        // ちょっと待ち
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // 当たり判定停止
        SetNotCollision2D(true);

        // プレイヤーとあわせる
        yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z));

        float time1 = ATK_NA_WAIT1;
        float oldX = m_X;
        float oldZ = m_Z;
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
        // A player left of the boss sends it to +2; otherwise it goes to -2. For example, player X
        // -1 with boss X 0.5 gives +2, so sideR is true, Attack005_Right plays and CheckAtkNA uses
        // the 98L prefab.
        float targetX = m_MakeMap.GetPlayerX() < m_X ? 2.0f : -2.0f;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_NA_WAIT1 - time1) / ATK_NA_WAIT1);
            m_X = Mathf.Lerp(oldX, targetX, rate);
            tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
            m_Z = Mathf.Lerp(oldZ, tgtZ, rate);
            ResetCollision2D();
            yield return 0;
        }

        bool sideR = targetX > 0;
        m_Anim.SetBool(sideR ? STATE_ATTACK005R : STATE_ATTACK005L, true);
        cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false);

        float curTime = 0;
        time1 = ATK_NA_WAIT2;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            if (time1 < 0)
            {
                time1 = 0.0f;
            }
            CheckAtkNA(ref curTime, Time.deltaTime, sideR);
            m_X = targetX;
            m_Z = tgtZ;
            ResetCollision2D();
            yield return 0;
        }

        // Removes any laser object still referenced when the phase ends, so none carries into the
        // next action.
        if (m_LaserGunObj != null)
        {
            Destroy(m_LaserGunObj);
            m_LaserGunObj = null;
        }

        // 次の動作が指定されていなければ強制的にランダム攻撃になる
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        // 当たり判定を戻す
        SetNotCollision2D(false);

        // 終了
        m_ActionRunning = false;
    }

    /// <summary>
    /// The same timed events as CheckAtkNA, using the near-laser prefab. The removal branch
    /// null-checks both the sound and the object before clearing them.
    /// </summary>
    void CheckAtkNB(ref float curTime, float deltaTime)
    {
        float nextTime = curTime + deltaTime;
        if ((curTime < ATK_NB_TUTORIAL) && (nextTime >= ATK_NB_TUTORIAL))
        {
            // プレイヤーにジャンプ操作を促す
            m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
        }
        if ((curTime < ATK_NB_EF_WAIT) && (nextTime >= ATK_NB_EF_WAIT))
        {
            // レーザー出現
            m_LaserGunObj = Instantiate(m_NearLaser_Org, Vector3.zero, Quaternion.identity) as GameObject;
            m_LaserGunObj.transform.parent = m_ControlObject.transform;
            m_LaserGunObj.transform.localPosition = Vector3.zero;
            m_LaserGunObj.transform.localRotation = Quaternion.identity;
            m_LaserGunObj.transform.localScale = Vector3.one * ATK_NB_EF_SCALE;
            var atk = m_LaserGunObj.AddComponent<cChaseAttackInfo>();
            atk.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
            atk.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
        }
        else if ((curTime < ATK_NB_EF_END) && (nextTime >= ATK_NB_EF_END))
        {
            // レーザー消滅
            if (m_LaserAS != null)
            {
                m_LaserAS.Stop();
                m_LaserAS = null;
            }
            if (m_LaserGunObj != null)
            {
                Destroy(m_LaserGunObj);
                m_LaserGunObj = null;
            }
        }

        if ((curTime < ATK_NB_SE_WAIT) && (nextTime >= ATK_NB_SE_WAIT))
        {
            m_LaserAS = cChaseSe.PlayAtObj(m_LaserGunObj, m_AudioClip[(int)eACID.SE_LASER_LOOP], true);
        }

        curTime = nextTime;
    }

    /// <summary>
    /// Near centre laser: the boss moves to X = 0 at ATK_NB_POS_Z, plays Attack006 and runs
    /// CheckAtkNB for WAIT2.
    /// </summary>
    protected override IEnumerator ActionTypeNAtkB()
    {
        // 実行開始
        m_ActionRunning = true;

        // 行動設定
        m_Action = eAction.ACTION_NEAR_ATTACK_B;
        m_LaserAS = null;

        // ちょっと待ち
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // 当たり判定停止
        SetNotCollision2D(true);

        // プレイヤーとあわせる
        yield return StartCoroutine(ActionMoveZ(ATK_NB_POS_Z));

        float time1 = ATK_NB_WAIT1;
        float oldX = m_X;
        float oldZ = m_Z;
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
        float targetX = 0;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            float rate = Mathf.Clamp01((ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1);
            m_X = Mathf.Lerp(oldX, targetX, rate);
            tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
            m_Z = Mathf.Lerp(oldZ, tgtZ, rate);
            ResetCollision2D();
            yield return 0;
        }

        m_Anim.SetBool(STATE_ATTACK006, true);
        cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false);

        float curTime = 0;
        time1 = ATK_NB_WAIT2;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            if (time1 < 0)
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

        // 次の動作が指定されていなければ強制的にランダム攻撃になる
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        // 当たり判定を戻す
        SetNotCollision2D(false);

        // 終了
        m_ActionRunning = false;
    }

    /// <summary>
    /// Death: holds the boss at m_LastZ for ten seconds. It spawns the shared fade circle when both
    /// that prefab and the control object exist, and starts every Eff_EnemyFade2 below the control
    /// object in reverse.
    /// </summary>
    protected override IEnumerator ActionTypeDead()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_DEAD;

        // Called each frame with the depth recorded in ExecDamage, so the boss stays at its death
        // depth.
        MoveZ(m_LastZ, 0.5f);
        yield return 0;
        if (cBossBehaviour.m_FadeInL_01Org != null)
        {
            if (m_ControlObject != null)
            {
                var circleObj = Instantiate(m_FadeInL_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
                circleObj.transform.parent = m_ControlObject.transform;
            }
        }
        Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
        foreach (var ef in efs)
        {
            ef.reverse = true;
            ef.m_DoStart = true;
        }

        // Fixed ten-second hold. m_ActionRunning stays true throughout, so no other action starts
        // during the fade.
        float time1 = 10.0f;
        while (time1 > 0)
        {
            time1 = time1 - Time.deltaTime;
            MoveZ(m_LastZ, 0.5f);
            yield return 0;
        }
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }
        m_ActionRunning = false;
    }
}
