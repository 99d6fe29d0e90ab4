/*
 * Drives one chase-mode boss: its damage and death reactions, its four attack patterns, its death
 * fade and restart, and the yaw of its control object, which turns to face the player. Each attack
 * coroutine follows the same path. It fades aiming off, moves to a set distance ahead of the
 * player and pins X there every frame. It then spawns bullets or effects and fades aiming back on.
 * Every wait loop yields ActionDeadCheck, so a death detected by ExecDamage ends the attack.
 * Update and the AimOff/AimOn coroutines share m_AimRate, m_LastYDeg and m_aimFadeMode. Static
 * prefab templates are shared by every instance: preload fills them and unload clears them.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Model;


/// <summary>
/// Attack coroutines follow one pattern. They set m_ActionRunning and m_Action and mark the boss as
/// not colliding in 2D. When they finish, they hand over to ACTION_RANDOM only if no other action
/// was queued meanwhile.
/// </summary>
public class cBoss009Behaviour : cBossBehaviour
{
    public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type001/";

    private const float LARGE_NUM = 10000000.0f;


    public string STATE_ATTACK001A = "Attack001_Kamae";
    public string STATE_ATTACK001B = "Attack001_Kamae_Loop";
    public string STATE_ATTACK001C = "Attack001_Shot_Loop";
    public string STATE_ATTACK002 = "Attack004";
    public string STATE_ATTACK005L = "Attack005_Left";
    public string STATE_ATTACK005R = "Attack005_Right";
    public string STATE_ATTACK006 = "Attack006";
    public string STATE_DAMAGE_L = "Damage_Left";
    public string STATE_DAMAGE_R = "Damage_Right";
    public string STATE_DEATH = "Death";
    public string STATE_RESTART = "Chase_Restart_Enemy";

    public string SE_MOVE_LOOP = "se_chase_scorpion_move_loop";
    public string SE_THUNDER_CIRCLE_LOOP = "se_chase_scorpion_thunder_circle_loop";
    public string SE_NAPALM_HIT = "se_chase_scorpion_napalm_hit";
    public string SE_FIREWALL_LOOP = "se_chase_scorpion_firewall_loop";
    public string SE_SWORD_HIT = "se_sword_hit_02";

    public float ACTION_WAIT = 0.5f;
    public float WALL_ATTACK_LIMIT = 0.0f;
    public float WALL_ATTACK_RADIUS = 1.0f;
    public float ATK_A_KEY_WAIT = 0.4f;
    public float ATK_A_WAIT1 = 2.0f;
    public float ATK_A_WAIT2 = 0.3f;
    public float ATK_A_WAIT3 = 1.5f;
    public float ATK_A_WAIT4 = 1.5f;
    public float ATK_A_INTERVAL = 0.1f;
    public float ATK_A_LANDING_X = 2.0f;
    public float ATK_A_LANDING_Z = (-2.0f);
    public float ATK_A_LANDING_I = 1.0f;
    public float ATK_A_XSCALE = 2.0f;
    public float ATK_A_POS_Z = 55.0f;
    public float ATK_A_EF_SCALE = 1.0f;
    public float ATK_A_TUTORIAL = 1.0f;
    public eActionGuide ATK_A_TUTORIAL_MARK = eActionGuide.MOVE;
    public float ATK_A_COOL = 2.0f;
    public float ATK_B_KEY_WAIT = 0.4f;
    public float ATK_B_WAIT1 = 2.0f;
    public float ATK_B_WAIT2 = 2.0f;
    public float ATK_B_INTERVAL = 0.1f;
    public float ATK_B_FIRE_Z = (-2.0f);
    public float ATK_B_FIRE_RANGE = 20.0f;
    public float ATK_B_POS_Z = 60.0f;
    public float ATK_B_TUTORIAL = 1.0f;
    public float ATK_NA_KEY_WAIT = 0.4f;
    public float ATK_NA_WAIT1 = 1.0f;
    public float ATK_NA_WAIT2 = 10.0f;
    public float ATK_NA_EF_WAIT = 1.0f;
    public float ATK_NA_SE_WAIT = 1.0f;
    public float ATK_NA_EF_END = 1.0f;
    public float ATK_NA_EF_SCALE = 1.0f;
    public float ATK_NA_POS_Z = 80.0f;
    public float ATK_NA_TUTORIAL = 1.0f;
    public float ATK_NB_KEY_WAIT = 0.4f;
    public float ATK_NB_WAIT1 = 1.0f;
    public float ATK_NB_WAIT2 = 10.0f;
	public float ATK_NB_WAIT3 = 1.0f;
	public float ATK_NB_EF_WAIT = 1.0f;
    public float ATK_NB_SE_WAIT = 1.0f;
    public float ATK_NB_EF_INTERVAL = 0.2f;
    public float ATK_NB_EF_TOP = 10.0f;
    public float ATK_NB_EF_TIME1 = 1.5f;
    public float ATK_NB_EF_TIME2 = 2.0f;
    public float ATK_NB_EF_SCALE = 1.0f;
    public float ATK_NB_EF_END = 1.0f;
    public float ATK_NB_POS_Z = 80.0f;
    public float ATK_NB_TUTORIAL = 1.0f;
    public RigidbodyInterpolation m_Interpolation = RigidbodyInterpolation.Interpolate;	//cRaceBehaviourから移植
    public CollisionDetectionMode m_DetectionMode = CollisionDetectionMode.Continuous;  //cRaceBehaviourから移植
    /// <summary>
    /// Closest distance seen during Attack A's volley. ActionTypeAtkA2 resets it to LARGE_NUM; any
    /// other writes go through the public field or the DistanceMin property.
    /// </summary>
    public float m_DistanceMin = LARGE_NUM;
    public float DistanceMin { get { return m_DistanceMin; } set { m_DistanceMin = value; } }

    /// <summary>
    /// ExecDamage1st returns the resulting state in ret and the damage to forward in dmg. The HP
    /// bar is refreshed before branching, so it updates even for zero damage. base.ExecDamage
    /// receives dmg, not the raw damageValue.
    /// </summary>
    public override void ExecDamage(long damageValue, int flag)
    {
        long dmg = 0L;
        long ret = ExecDamage1st(damageValue, ref dmg);

        m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);

        // A non-positive hit only refreshes the HP bar and forwards to the base; it plays no sound
        // or animation.
        if (damageValue <= 0)
        {
            //なにもしない
        }
        else
        if (ret == 0)
        {
            // 死亡 Death
            if (flag == 0)
            {
                this.PlayAudio(SE_SWORD_HIT);
            }

            m_Anim.SetBool(STATE_DEATH, true);

            // Clears lock-on and disables the collider on every child collision part, so a dead
            // boss can no longer be targeted or hit.
            var tbl = base.GetComponentsInChildren<cChaseCollision>();
            foreach (var cc in tbl)
            {
                cc.m_LockOn = false;
                cc.m_LockOnNext = false;
                Collider cldr = cc.gameObject.GetComponent <Collider>();;
                if (cldr) {
                    cldr.enabled = false;
                }
            }
            // ActionTypeDead keeps drifting the boss toward this saved Z while it fades out.
            m_LastZ = this.m_Z;
            ChaseEnemy.Move2D.SetDirection(0.0f, 0.0f);
            m_NextAction = eAction.ACTION_DEAD;

            ExecDead();
        }
        else
        {
            // ダメージ Ｌ
            // ダメージ Ｒ
            if (flag == 0)
            {
                this.PlayAudio(SE_SWORD_HIT);
            }

            // The flinch animation plays only while the boss is in its move action, so flinches
            // never interrupt an attack motion. A player left of the boss (smaller X) triggers
            // Damage_Right.
            if (IsActionMove()) {
                if (m_MakeMap.GetPlayerX() < this.m_X) {
                    m_Anim.SetBool(STATE_DAMAGE_R, true);
                }
                else
                {
                    m_Anim.SetBool(STATE_DAMAGE_L, true);
                }
            }

            ChaseEnemy.Move2D.SetDirection(0.0f, 0.0f);
        }

        base.ExecDamage(dmg, flag);
    }

    /// <summary>
    /// Shared by every instance, so the effect prefabs and bullet resources load once until unload
    /// resets the flag.
    /// </summary>
    static private bool m_Loaded = false;
    public override void preload()
    {
        // Without a map nothing is loaded. This also happens when Start calls preload before
        // m_MakeMap is set.
        if (m_MakeMap == null)
        {
            return;
        }

        // The sound-effect template is reloaded on every call; only the effect prefabs and bullet
        // types sit behind the m_Loaded guard.
        m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/SE/bo_005001.prefab", typeof(GameObject)) as GameObject;

        if (!m_Loaded) {
            m_LaserGun_98ROrg = cResources.Load(EFFPATH + "Eff_Boss005_Type001_98LaserGun_R_00.prefab", typeof(GameObject)) as GameObject;
            m_LaserGun_98LOrg = cResources.Load(EFFPATH + "Eff_Boss005_Type001_98LaserGun_L_00.prefab", typeof(GameObject)) as GameObject;
            m_MachineGun_MuzzleFlash_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_MachineGun_MuzzleFlash_00.prefab", typeof(GameObject)) as GameObject;
            m_MuzzleSmoke_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_MuzzleSmoke_00.prefab", typeof(GameObject)) as GameObject;
            cChaseBullet0091.preload();
            cChaseBullet0092.preload();
            cChaseBullet0093.preload();
            cChaseBullet0094.preload();

            m_Loaded = true;
        }
    }

    /// <summary>
    /// Drops every static template and sets m_Loaded to false, so the next preload loads everything
    /// again.
    /// </summary>
    public static void unload()
    {
        m_LaserGun_98ROrg = null;
        m_LaserGun_98LOrg = null;
        m_MachineGun_MuzzleFlash_00Org = null;
        m_MuzzleSmoke_00Org = null;

        m_SeObjOrg = null;
        cChaseBullet0091.unload();
        cChaseBullet0092.unload();
        cChaseBullet0093.unload();
        cChaseBullet0094.unload();

        m_Loaded = false;
    }

    private static GameObject m_SeObjOrg = null;

    private static GameObject m_LaserGun_98ROrg = null;
    private static GameObject m_LaserGun_98LOrg = null;
    private static GameObject m_MachineGun_MuzzleFlash_00Org = null;
    private static GameObject m_MuzzleSmoke_00Org = null;

    /// <summary>
    /// Multiplier on the per-frame aim turn. ActionAimOff sets it to -1 to stop
    /// aimForCloudDirection, ActionAimOn ramps it from 0 to 1, and ActionTypeRestart zeroes it.
    /// </summary>
    private float m_AimRate = 1.0f;
    private float m_Angle1 = 0.0f;
    private float m_Angle2 = 0.0f;
    /// <summary>
    /// Current yaw of the control object in degrees, kept in the range -180 to 180 by
    /// aimForCloudDirection.
    /// </summary>
    private float m_LastYDeg;

    /// <summary>
    /// ActionTypeAtkA2 resets it to 0 and then waits until it is positive-free, meaning back at 0
    /// or lower; any other changes come through this public field.
    /// </summary>
    public int m_BulletNum = 0;
    private GameObject m_ControlObject;
    private GameObject m_LaserGunObj;
    private float m_LastZ;
    private AudioSource m_LaserAS = null;

    private float ATK_AIMOFF_TIME = 1.0f;
    private float ATK_AIMON_TIME = 1.0f;
    public float ATK_RS_AIMON_TIME = 3.0f;

    public override void Start()
    {
        // Movement limits and the restart trigger name are set before base.Start, since the base
        // may read them there.
        preload();

        m_XMax = 2.0f;
        m_XSpeed = 2.0f;
        m_ActionRunning = false;
        m_Anim = GetComponentInChildren<Animator>();
        TR_RESTART_ENEMY = STATE_RESTART;
        base.Start();

        if (m_MakeMap != null) {
            // Every aim rotation and effect spawn uses this control object, so it must be set
            // before any attack or Update runs.
            m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
        }

        if (m_SeObjOrg != null)
        {
            // The sound-effect object is placed as a sibling of the boss and linked to the body's
            // audio-clip component, which then plays the loops through it.
            GameObject se_boss_005 = GameObject.Instantiate(m_SeObjOrg, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
            se_boss_005.transform.parent = base.gameObject.transform.parent;
            cChaseAudioClip cac = this.m_SeBody.GetComponent<cChaseAudioClip>();
            if (cac != null)
            {
                cac.m_ReferAudioObj = se_boss_005;
            }

            PlayAudio(SE_MOVE_LOOP);
        }

        IllSize = 2;
    }


    /// <summary>
    /// Shows Attack A's action guide after a delay, so the main attack loop does not have to wait
    /// for it.
    /// </summary>
    IEnumerator ActionTypeAtkA1(float wait)
    {
        yield return new WaitForSeconds(wait);
        m_MakeMap.raceView.playActionGuide(ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
    }

    /// <summary>
    /// Starts together with the volley. It waits ATK_A_WAIT4, then each frame until m_BulletNum is
    /// no longer positive, and then scores the dodge from m_DistanceMin. With ATK_A_COOL at 2.0, a
    /// closest distance of 3.5 counts as a missed dodge (false), 1.2 counts as a nice dodge (true),
    /// and 0 or less scores nothing.
    /// </summary>
    IEnumerator ActionTypeAtkA2()
    {
        m_BulletNum = 0;
        m_DistanceMin = LARGE_NUM;
        yield return new WaitForSeconds(ATK_A_WAIT4);
        while(m_BulletNum>0)
        {
            yield return 0;
        }

        // 避けられなかったら減らす
        if (m_DistanceMin > ATK_A_COOL) {
            m_MakeMap.incNiceDodgeCount(false);
        }else if (m_DistanceMin > 0.0f ) {
            m_MakeMap.incNiceDodgeCount(true);
        }
    }

    /// <summary>
    /// Attack_A
    /// </summary>
    protected override IEnumerator ActionTypeAtkA()
    {
        // Started without waiting, so the yaw eases back to 0 while the boss moves into position.
        StartCoroutine(ActionAimOff(ATK_AIMOFF_TIME));

        m_ActionRunning = true;
        m_Action = eAction.ACTION_ATTACK_A;

        // Z方向移動
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // Z方向移動
        SetNotCollision2D(true);
        // Moves to ATK_A_POS_Z ahead of the player.
        yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z, 1.0f));

        // 攻撃モーションへ
        m_Anim.SetBool(STATE_ATTACK001B, true);

        float time1 = ATK_A_WAIT1;
        float oldX0 = m_X;
        float oldZ = m_Z;
        // The target Z is recomputed each frame so the boss stays ATK_A_POS_Z ahead of the
        // player's offset while the map scrolls. With offset 100, BossZ 120 and ATK_A_POS_Z 55,
        // m_Z becomes 35, and BossZ plus m_Z gives 155, which is 100 plus 55.
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
        while (time1 > 0.0f)
        {
            time1 -= Time.deltaTime;

            // rate rises from 0 to 1 over ATK_A_WAIT1 seconds, easing Z from where the move ended
            // to the tracking target.
            float rate = Mathf.Clamp01(1.0f - time1/ATK_A_WAIT1);
            m_X = oldX0;
            tgtZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
            m_Z = Mathf.Lerp(oldZ, tgtZ, rate);

            // Lean toward the player's side. With the boss at X 0 and the player at 2, m_Angle2 is
            // -0.12. m_Angle1 follows it, moving 10% of the way each frame.
            m_Angle2 = Mathf.Clamp((m_X-m_MakeMap.GetPlayerX())*0.06f, -0.5f, 0.5f);
            m_Angle1 = m_Angle1*0.9f + m_Angle2*0.1f;
            float ang = m_Angle1;
            // Any magnitude under 0.02, negative ones included, becomes +0.02. The animator float
            // is set to 0 only after the volley ends.
            if (Mathf.Abs(ang)<0.02f) { ang = 0.02f;} 
            m_Anim.SetFloat(STATE_ATTACK001A, ang);

            ResetCollision2D(); // X位置を戻す

            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
            {
                yield break;
            }
        }

        //キー入力待ち
        time1 = ATK_A_WAIT2;
        while (time1 > 0.0f)
        {
            time1 -= Time.deltaTime;

            m_X = oldX0;
            m_Z = tgtZ;

            ResetCollision2D(); // X位置を戻す

            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
            {
                yield break;
            }
        }

        // The guide coroutine runs on its own, so the tutorial mark shows ATK_A_TUTORIAL seconds
        // into the shot phase.
        StartCoroutine(ActionTypeAtkA1(ATK_A_TUTORIAL));
		m_Anim.SetBool(STATE_ATTACK001C, true);

        time1 = ATK_A_WAIT3;
        while (time1 > 0.0f)
        {
            time1 -= Time.deltaTime;

            m_X = oldX0;
            m_Z = tgtZ;

            ResetCollision2D(); // X位置を戻す

            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
            {
                yield break;
            }
        }

        // zofs starts ATK_A_LANDING_Z in front of the boss and moves ATK_A_LANDING_I further each
        // volley, so successive pairs land nearer the player.
        float zofs = ATK_A_LANDING_Z;
        // Distance of the first landing row from the player's offset, used to normalise later
        // rows. Since m_Z equals tgtZ here, that is about ATK_A_POS_Z plus ATK_A_LANDING_Z, for
        // example 55 - 2 = 53.
        float zmax = m_MakeMap.GetBossZ() + m_Z + zofs - m_MakeMap.GetPlayerOffset();



        time1 = ATK_A_WAIT4;
        
        // The muzzle flash is parented to the control object so it turns with the aim, and it is
        // destroyed after the volley.
        GameObject MuzzleFlashObj = GameObject.Instantiate(m_MachineGun_MuzzleFlash_00Org, m_MachineGun_MuzzleFlash_00Org.transform.position, m_MachineGun_MuzzleFlash_00Org.transform.rotation) as GameObject;
        MuzzleFlashObj.transform.parent = m_ControlObject.transform;


        MuzzleFlashObj.transform.localPosition = Vector3.zero;
        MuzzleFlashObj.transform.localRotation = Quaternion.identity;
        MuzzleFlashObj.transform.localScale = Vector3.one * ATK_A_EF_SCALE;

        StartCoroutine(ActionTypeAtkA2());
        // X drift per unit of zofs from the lean. With defaults, 2 × 0.1 / (1 × 1.5) gives about
        // 0.133, so the first row at zofs -2 shifts by m_Angle1 × -0.27.
        float zrate = ATK_A_XSCALE*ATK_A_INTERVAL/(ATK_A_LANDING_I*ATK_A_WAIT4);
        // time1 drops by ATK_A_INTERVAL per volley, not by frame time. With defaults, 1.5 / 0.1
        // gives about 15 volleys, each followed by an ATK_A_INTERVAL-second wait.
        while (time1 > 0.0f)
        {
            time1 -= ATK_A_INTERVAL;


            float z = m_MakeMap.GetBossZ() + m_Z + zofs;
            // rate shrinks as rows move toward the player. With zmax 53 the rows give 53/53, 52/53
            // and so on, narrowing the pair's spread.
            float rate = (z - m_MakeMap.GetPlayerOffset())/zmax;
            for (int i = 0; i < 2; ++i)
            {
                cChaseBullet0091 enemy = new cChaseBullet0091(m_MakeMap.gameObject);
                if (enemy != null)
                {
                    // The two bullets sit at ±0.5 × ATK_A_LANDING_X × rate around the boss's X,
                    // which is ±1.0 on the first row, plus the lean drift.
                    float x = m_X + (i-0.5f)*ATK_A_LANDING_X*rate + m_Angle1*(zofs*zrate);
                    enemy.EntryDirect(
                        m_MakeMap.gameObject.transform,
                        x,
                        m_Y,
                        z);
                    m_MakeMap.AddBullets(enemy);
                }
            }

            float time2 = ATK_A_INTERVAL;
            while (time2 > 0.0f)
            {
                time2 -= Time.deltaTime;

                m_X = oldX0;
                m_Z = tgtZ;

                ResetCollision2D(); // X位置を戻す

                yield return StartCoroutine(ActionDeadCheck());
                if (m_NextAction == eAction.ACTION_DEAD)
                {
                    yield break;
                }
            }

            zofs -= ATK_A_LANDING_I;
        }



        m_Anim.SetFloat(STATE_ATTACK001A, 0.0f);
        m_Anim.SetBool(STATE_ATTACK001C, false);
		Destroy(MuzzleFlashObj);

        // Only an unchanged next action is replaced with a random pick, so an action queued during
        // the attack, such as death, is kept.
        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        SetNotCollision2D(false);

        m_ActionRunning = false;
        StartCoroutine(ActionAimOn(ATK_AIMON_TIME));
    }

    /// <summary>
    /// Attack_B
    /// </summary>
    protected override IEnumerator ActionTypeAtkB()
    {
        StartCoroutine(ActionAimOff(ATK_AIMOFF_TIME));

        m_ActionRunning = true;
        m_Action = eAction.ACTION_ATTACK_B;

        // Z方向移動
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // Z方向移動
        SetNotCollision2D(true);
        // Moves to ATK_B_POS_Z.
        yield return StartCoroutine(ActionMoveZ0(ATK_B_POS_Z, 1.0f));

        // 攻撃モーションへ
        m_Anim.SetBool(STATE_ATTACK002, true);

        float oldX0 = m_X;
        float oldZ0 = m_Z;
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
        float time1 = ATK_B_WAIT1;
        while (time1 > 0.0f)
        {
            time1 -= Time.deltaTime;

            float rate = Mathf.Clamp01(1.0f - time1/ATK_B_WAIT1);
            m_X = oldX0;
            tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
            m_Z = Mathf.Lerp(oldZ0, tgtZ, rate);

            ResetCollision2D(); // X位置を戻す

            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
            {
                yield break;
            }
        }

        // The guide shows as soon as the approach ends, just before the ring spawns.
        m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);

        GameObject[] objs = new GameObject[8];
        // Tail-end offsets are local to the control object. X is divided by the lane size and Z by
        // 0.3, the same conversion FireNAtkB uses for muzzle points.
        float sx = m_MakeMap.GetLaneSize();
        float sz = 0.3f;
        for (int i = 0; i < 8; ++i)
        {
            cChaseBullet0092 enemy = new cChaseBullet0092(m_MakeMap.gameObject);
            if (enemy != null)
            {
            	cChaseBoss009 boss = (cChaseBoss009)m_MakeMap.GetBoss();
        		Vector3 p = m_ControlObject.transform.InverseTransformPoint(boss.m_tail_End.transform.position);
				// Eight bullets at 45° steps shifted by -67.5°, kept under 360. The angles are i=0
				// 292.5, i=1 337.5, i=2 22.5, … i=7 247.5.
				float ang = (360 * i / 8.0f) + 360.0f - 67.5f;
				if (ang >= 360.0f) {
					ang -= 360.0f;
				}
                objs[i] = enemy.EntryDirect(
                    m_MakeMap.gameObject.transform,
                    m_X + p.x / sx,
                    m_Y + p.y,
                    m_MakeMap.GetBossZ() + m_Z + p.z / sz,
                    ang
                    );
                // The returned object is used in the linking loop below, so EntryDirect must hand
                // back the bullet's GameObject.
                objs[i].AddComponent<mbChaseRoot>();
                m_MakeMap.AddBullets(enemy);
                this.PlayAudio(SE_THUNDER_CIRCLE_LOOP, objs[i]);
            }
        }

		// Chains each bullet's resize component to the next one in the ring, with 7 wrapping to 0.
		// Only the segments from 0, 1 and 2 keep a collider resizer; it is destroyed on the other
		// five. A bullet lacking either resize component is skipped.
		for (int i = 0; i < 8; ++i) {
			mbChaseResize bcr = objs[i].GetComponentInChildren<mbChaseResize>();
			if (bcr == null) {
				continue;
			}
			mbChaseColliderResize bccr = objs[i].GetComponentInChildren<mbChaseColliderResize>();
			int next = (i < 7)? i + 1: 0;
			mbChaseResize bcrNext = objs[next].GetComponentInChildren<mbChaseResize>();
			if (bcrNext == null) {
				continue;
			}
			bcr.m_Target = bcrNext.gameObject;

			if (bccr != null) {
				if (i < 3) {
					bccr.m_Target = bcrNext.gameObject;
				}else {
					Destroy(bccr.gameObject);
				}
			}
		}

        // This loop subtracts ATK_B_INTERVAL once per frame, not deltaTime. With defaults, 2.0 /
        // 0.1 makes it last about 20 frames rather than seconds.
        time1 = ATK_B_WAIT2;
        while (time1 > 0.0f)
        {
            time1 -= ATK_B_INTERVAL;

            m_X = oldX0;
            m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();

            ResetCollision2D(); // X位置を戻す

            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
            {
                yield break;
            }
        }

		m_Anim.SetBool(STATE_ATTACK002, false);

        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        SetNotCollision2D(false);

        m_ActionRunning = false;
        StartCoroutine(ActionAimOn(ATK_AIMON_TIME));
    }

	/// <summary>
	/// Fires one-time events when the attack clock crosses a threshold, that is when curTime &lt; T
	/// ≤ curTime + deltaTime. It then advances curTime through the ref. Spawn and removal are in an
	/// else-if, so when ATK_NA_EF_WAIT and ATK_NA_EF_END are equal (1.0 by default) only the spawn
	/// fires, and ActionTypeNAtkAEnd removes the laser afterwards.
	/// </summary>
	void CheckAtkNA(ref float curTime, float deltaTime, bool sideR)
	{
		float a = curTime + deltaTime;

		//チュートリアル
		if (curTime < ATK_NA_TUTORIAL && a >= ATK_NA_TUTORIAL) {
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}

        if (curTime < ATK_NA_EF_WAIT && a >= ATK_NA_EF_WAIT)
        {
			GameObject org = sideR? m_LaserGun_98LOrg: m_LaserGun_98ROrg;
            m_LaserGunObj = GameObject.Instantiate(org, org.transform.position, org.transform.rotation) as GameObject;
            m_LaserGunObj.transform.parent = m_ControlObject.transform;
            m_LaserGunObj.transform.localPosition = Vector3.zero;
            m_LaserGunObj.transform.localRotation = Quaternion.identity;
            m_LaserGunObj.transform.localScale = Vector3.one * ATK_NA_EF_SCALE;

			// Tags the laser with the stage's attack kind and speed-deceleration value, read from
			// the map's stage parameters.
			cChaseAttackInfo cai = m_LaserGunObj.AddComponent<cChaseAttackInfo>();
            cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
            cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
        }else if (curTime < ATK_NA_EF_END && a >= ATK_NA_EF_END) {
            GameObject.Destroy(m_LaserGunObj);
            m_LaserGunObj = null;
		}
        curTime = a;
    }

    /// <summary>
    /// Removes a laser left over when the attack ends or aborts on death. It waits one frame
    /// first.
    /// </summary>
    IEnumerator ActionTypeNAtkAEnd()
    {
        // Runs at the normal end of the attack and after a death abort, so the laser is never left
        // behind.
        yield return 0;
        if (m_LaserGunObj != null)
        {
            GameObject.Destroy(m_LaserGunObj);
            m_LaserGunObj = null;
        }
    }

    protected override IEnumerator ActionTypeNAtkA()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_NEAR_ATTACK_A;

        // Z方向移動
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // Z方向移動
        SetNotCollision2D(true);

        //--近接攻撃-----------------------------
        //プレイヤーの新しい後ろ位置へ移動
        yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z, 1.0f));

        float time1 = ATK_NA_WAIT1;
        float oldX = m_X;
        float oldZ = m_Z;
        float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
        // The boss slides to X +2 when the player is left of it and to -2 otherwise. sideR and the
        // animation side come from this choice.
        float targetX = ((m_MakeMap.GetPlayerX() < m_X)? 2.0f: -2.0f);
        while (time1 > 0.0f)
        {
            time1 -= Time.deltaTime;

            // rate reaches 1 after ATK_NA_WAIT1 seconds, when the X and Z eases finish together.
            float rate = Mathf.Clamp01((ATK_NA_WAIT1 - time1) / ATK_NA_WAIT1);
            m_X = Mathf.Lerp(oldX, targetX, rate);
			tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp(oldZ, tgtZ, rate);

            ResetCollision2D(); // X位置を戻す

            yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
            {
                StartCoroutine(ActionTypeNAtkAEnd());
                yield break;
            }
        }

		//アニメーション開始
		bool sideR = (targetX > 0.0f);
		m_Anim.SetBool(sideR? STATE_ATTACK005R: STATE_ATTACK005L, true);

		//照準を合わせない
		StartCoroutine(ActionAimOff(ATK_AIMOFF_TIME));

		// Attack clock fed to CheckAtkNA, counted in seconds from the start of the side animation.
		float curTime = 0.0f;
		time1 = ATK_NA_WAIT2;
        while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			// Clamped so the loop ends as soon as the time is used up; CheckAtkNA still receives
			// the full frame delta.
			if (time1 < 0.0f) {
				time1 = 0.0f;
			}
			CheckAtkNA(ref curTime, Time.deltaTime, sideR);

			//位置再指定(アニメーションズレ対策)
			m_X = targetX;
			m_Z = tgtZ;

			ResetCollision2D(); // X位置を戻す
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
            m_NextAction = eAction.ACTION_RANDOM;
        }

        SetNotCollision2D(false);

        m_ActionRunning = false;
        StartCoroutine(ActionAimOn(ATK_AIMON_TIME));
    }

	/// <summary>
	/// Fires four shells ATK_NB_EF_INTERVAL seconds apart, alternating left and right muzzles.
	/// Their angles are 180 plus the table entries: 178.8, 181.2, 179.8 and 180.2. A death check
	/// runs before each wait step, and a death stops the remaining shells.
	/// </summary>
	IEnumerator FireNAtkB()
	{
		//射出位置補正値
		float[] tbl = { -1.2f, 1.2f, -0.2f, 0.2f };	

		//黒い煙エフェクトの生成
		GameObject smokeObj = GameObject.Instantiate(m_MuzzleSmoke_00Org, Vector3.zero, Quaternion.identity) as GameObject;
		smokeObj.transform.parent = m_ControlObject.transform;
		smokeObj.transform.localPosition = Vector3.zero;
		smokeObj.transform.localRotation = Quaternion.identity;
		smokeObj.transform.localScale = Vector3.one;

		// Converts muzzle points from control-object space into map units: X divided by the lane
		// size, Z divided by 0.3.
		float rsx = 1.0f / m_MakeMap.GetLaneSize();
		float rsz = 1.0f / 0.3f;
		float time0 = 0.0f;
		for(int i = 0; i < 4; ++i){
			cChaseBullet0093 enemy = new cChaseBullet0093(m_MakeMap.gameObject);
			if (enemy != null){
				// Arc height and the two life spans are set before EntryDirect, so the shell
				// starts with these values.
				enemy.TOP_Y = ATK_NB_EF_TOP;
				enemy.LIFE_SPAN1 = ATK_NB_EF_TIME1;
				enemy.LIFE_SPAN2 = ATK_NB_EF_TIME2;

				cChaseBoss009 boss = (cChaseBoss009)m_MakeMap.GetBoss();
				Vector3 muzzle = ((i & 1) == 0)? boss.m_MuzzleL.transform.position: boss.m_MuzzleR.transform.position;
				Vector3 p = m_ControlObject.transform.InverseTransformPoint(muzzle);
				float ang = 180.0f + tbl[i];
				// time0 carries the time elapsed since the first shell into each later shell.
				GameObject obj = enemy.EntryDirect(
					m_MakeMap.gameObject.transform,
					m_X + p.x*rsx,
					m_Y + p.y,
					m_MakeMap.GetBossZ() + m_Z + p.z*rsz,
					ang,
					time0);
				m_MakeMap.AddBullets(enemy);
			}

			float time1 = ATK_NB_EF_INTERVAL;
			while (time1 > 0.0f) {
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}

				time1 -= Time.deltaTime;
				time0 += Time.deltaTime;
			}
		}
	}

    /// <summary>
    /// Shows the jump guide once when the clock crosses ATK_NB_TUTORIAL and starts the shell
    /// barrage once when it crosses ATK_NB_EF_WAIT. Both follow the same threshold rule as
    /// CheckAtkNA.
    /// </summary>
    void CheckAtkNB(ref float curTime, float deltaTime)
    {
        float a = curTime + deltaTime;

        //チュートリアル
        if (curTime < ATK_NB_TUTORIAL && a >= ATK_NB_TUTORIAL)
        {
            m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
        }

        if (curTime < ATK_NB_EF_WAIT && a >= ATK_NB_EF_WAIT)
        {
            StartCoroutine(FireNAtkB());
        }
        curTime = a;
    }

    /// <summary>
    /// NearAttack_B
    /// </summary>
    protected override IEnumerator ActionTypeNAtkB()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_NEAR_ATTACK_B;

        // Z方向移動
        yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

        // Z方向移動
        SetNotCollision2D(true);

		//プレイヤーの新しい後ろ位置へ移動
		StartCoroutine(ActionAimOff(ATK_AIMON_TIME));
        // Moves to ATK_NB_POS_Z.
        yield return StartCoroutine(ActionMoveZ0(ATK_NB_POS_Z, 1.0f));

		//ボスを戻す
		float time1 = ATK_NB_WAIT1;
		float oldX = m_X;
		float oldZ = m_Z;
		float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
		// This attack centres the boss on X 0 instead of choosing a side.
		float targetX = 0.0f;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;

			float rate = Mathf.Clamp01((ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1);
			m_X = Mathf.Lerp(oldX, targetX, rate);
			tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp(oldZ, tgtZ, rate);

			ResetCollision2D(); // X位置を戻す

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		//煙吹き出し
		m_Anim.SetBool(STATE_ATTACK006, true);

		// One clock is shared by the smoke phase and the delay phase. Events are checked across
		// ATK_NB_WAIT2 + ATK_NB_WAIT3 seconds, and each fires at most once.
		float curTime = 0.0f;
		time1 = ATK_NB_WAIT2;
        while (time1 > 0.0f)
        {
			time1 -= Time.deltaTime;
			if (time1 < 0.0f) {
				time1 = 0.0f;
			}
            CheckAtkNB(ref curTime, Time.deltaTime);

			//位置再指定(アニメーションズレ対策)
			m_X = targetX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();

			ResetCollision2D(); // X位置を戻す
			yield return StartCoroutine(ActionDeadCheck());
            if (m_NextAction == eAction.ACTION_DEAD)
            {
                yield break;
            }
        }

		//煙吹き出し終了
		m_Anim.SetBool(STATE_ATTACK006, false);

		//遅らせ
		time1 = ATK_NB_WAIT3;
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			if (time1 < 0.0f) {
				time1 = 0.0f;
			}
			CheckAtkNB(ref curTime, Time.deltaTime);

			//位置再指定(アニメーションズレ対策)
			m_X = targetX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();

			ResetCollision2D();     // X位置を戻す
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		//アイム復帰
		StartCoroutine(ActionAimOn(ATK_AIMON_TIME));
		if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

		SetNotCollision2D(false);

        m_ActionRunning = false;
    }

    protected override IEnumerator ActionTypeDead()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_DEAD;

        // Each frame for 10 seconds, the boss is pulled toward the Z saved at death, while the
        // fade-in effect is attached and every fade component on the control object plays in
        // reverse.
        MoveZ(m_LastZ, 0.5f);

        yield return 0;

        if (cBossBehaviour.m_FadeInL_01Org != null && m_ControlObject != null) {
            GameObject obj = GameObject.Instantiate(cBossBehaviour.m_FadeInL_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
            obj.transform.parent = m_ControlObject.transform;
        }

        Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
        foreach (Eff_EnemyFade2 ef in efs) {
            ef.reverse = true;
            ef.m_DoStart = true;
        }
        float time1 = 10.0f;
        while (time1 > 0.0f)
        {
            time1 -= Time.deltaTime;

            MoveZ(m_LastZ, 0.5f);

            yield return 0;
        }

        if (m_NextAction == m_Action)
        {
            m_NextAction = eAction.ACTION_RANDOM;
        }

        m_ActionRunning = false;
    }

    /// <summary>
    /// Aiming runs after the base update each frame, so it overrides any rotation set there.
    /// </summary>
    public override void Update() {
        base.Update();
        aimForCloudDirection();
    }

    /// <summary>
    /// Turns the control object toward the player about the Y axis. The turn is smoothed by
    /// ROT_SPEED and scaled by m_AimRate. When m_AimRate is 0 or less, the method returns and
    /// leaves the rotation to the fade coroutines.
    /// </summary>
    private void aimForCloudDirection()
    {
        float ROT_SPEED = 15.0f;

        if (m_AimBaseRate == 0.0f || cBattleParam.instance.enemy.hp == 0) {
            m_LastYDeg = 0.0f;
            m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);
        }else if (m_AimRate <= 0.0f)
        {
            return;
        }

        Vector3 pos = m_MakeMap.GetPlayer().transform.position;
        Vector3 localPos = m_ControlObject.transform.parent.InverseTransformPoint(pos);

        // Yaw to the player in the parent's space, with the parent's -Z as 0°. A player straight
        // ahead gives 0, and one at local +X with Z at 0 gives -90.
        float ry2 = (-Mathf.Atan2(localPos.x, -localPos.z) / Mathf.Deg2Rad);
        // Unwraps the target to within 180° of the last yaw so the lerp takes the short way. With
        // last 170 and target -170, the target becomes 190.
        if (ry2 > m_LastYDeg+180.0f) {
            ry2 -= 360.0f;
        }else if (ry2 < m_LastYDeg-180.0f) {
            ry2 += 360.0f;
        }

        // At full aim and 60 fps, the factor is 15 × 0.0167 ≈ 0.25, so a quarter of the remaining
        // gap closes each frame.
        float ry = Mathf.Lerp(m_LastYDeg, ry2, Mathf.Clamp01(ROT_SPEED*Time.deltaTime)*m_AimRate);
       
        // Wraps the result back into the range -180 to 180, so the unwrap on the next frame starts
        // from a normal angle.
        if (ry > 180.0f) {
            ry -= 360.0f;
        }else if (ry < -180.0f) {
            ry += 360.0f;
        }

        m_LastYDeg = ry;

        m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, ry, 0.0f);
    }

    /// <summary>
    /// Marks which fade coroutine owns the aim. Starting either fade takes ownership, and the other
    /// notices on its next frame and stops.
    /// </summary>
    enum eBossAimFadeMode
    {
        NO,
        AIM_ON,
        AIM_OFF
    }
    eBossAimFadeMode m_aimFadeMode = eBossAimFadeMode.NO;

    private IEnumerator ActionAimOff(float waitTime)
    {
        m_aimFadeMode = eBossAimFadeMode.AIM_OFF;

        // Setting -1 makes aimForCloudDirection stop turning, while this coroutine turns the yaw
        // linearly to 0 over waitTime. For example, 30° over 1 s turns at -30°/s.
        m_AimRate = -1.0f;
        float time1 = waitTime;
        float yDeg = m_LastYDeg;
        float addYDeg = -yDeg/time1;
        while (time1 > 0.0f)
        {
            if (m_aimFadeMode != eBossAimFadeMode.AIM_OFF) {
                yield break;
            }

            time1 -= Time.deltaTime;
            yDeg += addYDeg*Time.deltaTime;
            m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, yDeg, 0.0f);
            yield return 0;
        }
        // Snaps to exactly 0, since the per-frame steps can overshoot or fall short.
        m_LastYDeg = 0.0f;
        m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f, 0.0f);

        m_aimFadeMode = eBossAimFadeMode.NO;
    }

    /// <summary>
    /// Ramps m_AimRate from 0 to 1 over waitTime, so aiming returns gradually. A newer ActionAimOff
    /// stops the ramp, wherever it has reached.
    /// </summary>
    private IEnumerator ActionAimOn(float waitTime)
    {
        m_aimFadeMode = eBossAimFadeMode.AIM_ON;

        float time1 = waitTime;
        while (time1 > 0.0f)
        {
            if (m_aimFadeMode != eBossAimFadeMode.AIM_ON) {
                yield break;
            }
            time1 -= Time.deltaTime;
            m_AimRate = Mathf.Clamp01(1.0f - time1 / waitTime);
            yield return 0;
        }

        m_aimFadeMode = eBossAimFadeMode.NO;
    }

    protected override IEnumerator ActionTypeRestart()
    {
        // The aim is zeroed before the base restart, so the boss faces straight ahead and stays
        // that way until the wait below ends.
        m_AimRate = 0.0f;
        m_LastYDeg = 0.0f;
        m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, m_LastYDeg, 0.0f);
        yield return StartCoroutine(base.ActionTypeRestart());

        if(this.m_Anim != null)
        {
            // Aiming waits until the animator's base layer reaches its running state, then fades
            // back on over ATK_RS_AIMON_TIME seconds.
            while (!this.m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run_Normal"))
            {
                yield return 0;
            }
        }

        StartCoroutine(ActionAimOn(ATK_RS_AIMON_TIME));
    }
}
