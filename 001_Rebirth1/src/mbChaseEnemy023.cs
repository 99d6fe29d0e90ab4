/*
 * Runs a chase-mode enemy through one of two scripted attacks, with frame-by-frame aiming and stop
 * handling. Start chooses the script from m_Enemy.m_Kind. Each script appears, idles, warps to a
 * new lane spot, casts, fires (a fireball at its own position or an ice bullet at the player's),
 * then disappears and sets the enemy to AI_STATE_KILL. Update converts the 2D collision position
 * into the lane coordinates m_X and m_Z that the spawns use. Every timed wait polls
 * checkStopEnemyUpdate and CheckFreeze, and the static preload must run before Start or no sound
 * object, Animator link or magic circle prefab is available.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.Chase;


public class mbChaseEnemy023 : MonoBehaviour
{
    public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";

    /// <summary>
    /// Sound names handed to PlayAudio and StopAudio; they are public fields, so a prefab can
    /// override them per instance.
    /// </summary>
    public string SE_APPEAR = "se_appear";
    public string SE_RUN_LOOP = "se_chase_fannyface_move_loop";
    public string SE_MAGIC_CAST = "se_chase_fannyface_magic_cast";
    public string SE_WARP = "se_chase_fannyface_warp";
    public string SE_WARP_OUT = "se_chase_fannyface_warp_out";
    public string SE_FIRE = "se_chase_fannyface_shot";
    public string SE_FIRE_HIT = "se_chase_nightmare_shot";
    public string SE_CRY = "se_cry";
    public string SE_SCREAM = "se_scream";
    public string SE_MAKE_ICE = "se_chase_nightmare_make_ice";
    public string SE_FALL_ICE = "se_chase_nightmare_fall_ice";
    public string SE_CRASH_ICE = "se_chase_nightmare_crash_ice";
    public string SE_SWORD_HIT = "se_sword_hit_02";

    /// <summary>
    /// Animator trigger and bool names; STATE_INFO_RUN is a full state path, which is the form
    /// Damage passes to IsName.
    /// </summary>
    public string STATE_DEATH = "Death";
    public string STATE_DAMAGE = "Damage";
    public string STATE_ATTACK2 = "Attack002";
    public string STATE_APPEAR = "Appear";
    public string STATE_DISAPPEAR = "Disappear";
    public string STATE_INFO_RUN = "Base Layer.Run";

    public float LOCKON_POS_Z = 15f;
    public float WALL_ATTACK_RADIUS = 0.3f;
    public float WALL_ATTACK_LIMIT = 5f;

    /// <summary>
    /// Tuning for the first attack. POS_Z1 and POS_Z2 bound the random warp depth, and the WAIT
    /// values are seconds between the steps of ActionAttack1. WARP_NUM is cast to int, so 1.9 gives
    /// one warp.
    /// </summary>
    public float ATK01_SCALE = 8f;
    public float ATK01_POS_Z1 = 40f;
    public float ATK01_POS_Z2 = 20f;
    public float ATK01_WAIT1 = 9f;
    public float ATK01_WARP_NUM = 1;
    public float ATK01_BULLET_SPEED = 10f;
    public float ATK01_BULLET_SCALE = 1;
    public float ATK01_BULLET_Y = 0.5f;
    public float ATK01_WARP_IN_TIME = 0.66f;
    public float ATK01_WARP_OFF_TIME = 0.4f;
    public float ATK01_WARP_OUT_TIME = 0.66f;
    public float ATK01_WARP_ON_TIME = 1.5f;
    public float ATK01_WAIT2 = 0.5f;
    public float ATK01_WAIT3 = 1.3f;
    public float ATK01_WAIT4 = 1.5f;
    public float ATK01_WAIT5 = 1.5f;
    public float ATK01_WAIT6 = 1f;

    /// <summary>
    /// Tuning for the second attack. ActionWarp and ActionWarpOut still read the ATK01 warp timings
    /// and depth range whichever attack is running.
    /// </summary>
    public float ATK02_SCALE = 8f;
    public float ATK02_POS_Z1 = 40f;
    public float ATK02_POS_Z2 = 20f;
    public float ATK02_WAIT1 = 9f;
    public float ATK02_WARP_NUM = 1;
    public float ATK02_BULLET_SPEED = 10f;
    public float ATK02_BULLET_SCALE = 1;
    public float ATK02_BULLET_Y = 3f;
    public float ATK02_WAIT2 = 0.5f;
    public float ATK02_WAIT3 = 1.3f;
    public float ATK02_WAIT4 = 1.5f;
    public float ATK02_WAIT5 = 1.5f;
    public float ATK02_WAIT6 = 1f;


    public float POS_Z_LIMIT = -10f;

    /// <summary>
    /// Ice bullet from createBlizzagaEffect, kept so stopAllEffects can stop it. It is cleared on
    /// stop, on a failed spawn or through StopBlizzaga.
    /// </summary>
    cChaseBulletE0236 m_blizzagaBullet = null;

    /// <summary>
    /// Base name of the sound prefab. Dissapear spares the child named SE_NAME + "(Clone)", which
    /// is the instance Start creates.
    /// </summary>
    static string SE_NAME = "en_023001";
    public cMakeMap m_MakeMap;
    /// <summary>
    /// Lane-to-world factors set in Start. For example, with a lane size of 2, a collision x of 3
    /// gives m_X = 1.5.
    /// </summary>
    private float m_ScaleX;
    private float m_ScaleZ;
    /// <summary>
    /// Lane-space position. Update rewrites only m_X and m_Z each frame, so m_Y keeps whatever
    /// value it was given.
    /// </summary>
    public float m_X;
    public float m_Y;
    public float m_Z;

    public float ATK01_POS_ZE;
    public float ATK02_POS_ZE;

    /// <summary>
    /// Inverse of the conversion in Update: it puts the 2D collider back at the lane position times
    /// the scale factors.
    /// </summary>
    void ResetCollision2D()
    {
        m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0);
    }

    /// <summary>
    /// Shared by every instance, so preload loads the prefabs only once until unload resets the
    /// flag.
    /// </summary>
    static bool m_Loaded = false;
    static GameObject m_SeObjOrg = null;
    static GameObject m_Aria_00Org = null;

    public static void preload()
    {
        if (m_Loaded == false)
        {
            m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
            string route = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
            m_Aria_00Org = cResources.Load(route + "MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab") as GameObject;
            m_Loaded = true;
        }
    }

    /// <summary>
    /// Clears the flag, so the next preload call loads the prefabs again.
    /// </summary>
    public static void unload()
    {
        m_SeObjOrg = null;
        m_Loaded = false;
    }

    /// <summary>
    /// The Animator's object, which carries the cChaseAudioClip that PlayAudio and StopAudio go
    /// through. It stays null if no sound prefab was loaded, and then both calls do nothing.
    /// </summary>
    GameObject m_SeBody = null;
    public Animator m_Anim;

    public cChaseEnemy023 m_Enemy;
    private GameObject m_scaleObj = null;
    /// <summary>
    /// Colliders under the "Hips" bone, collected by ActionWarp. Dissapear walks this array, so
    /// ActionWarp must run first; both attack scripts call it before their final Dissapear.
    /// </summary>
    private Collider[] m_Colliders;

    /// <summary>
    /// The m_enemyDeaded flag stops repeat calls from checkStopEnemyUpdate at once. The first call
    /// stops target following, holds the direction at zero for about one second, then hands the
    /// enemy to AI_STATE_KILL.
    /// </summary>
    IEnumerator ActionDead()
    {
        if (m_enemyDeaded)
        {
            yield break;
        }

        m_enemyDeaded = true;

        m_Enemy.Move2D.m_UseTarget = false;

        float time = 1.0f;

        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            m_Enemy.Move2D.SetDirection(0, 0);
            yield return 0;
        }

        m_Enemy.Move2D.SetDirection(0, 0);
        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;

        yield return 0;
    }

    /// <summary>
    /// Waits while freeze or suction is active, then yields one more frame. Each pass of a wait
    /// loop therefore takes at least one frame, and the countdowns do not advance while the enemy
    /// is frozen.
    /// </summary>
    IEnumerator CheckFreeze()
    {

        if (m_Enemy.FreezeCount > 0.0f ||
            m_Enemy.SuctionCount > 0.0f)
        {
            while (m_Enemy.FreezeCount > 0.0f ||
                   m_Enemy.SuctionCount > 0.0f)
            {
                yield return 0;
            }
        }
        yield return 0;
    }

    /// <summary>
    /// Same waiting pattern as CheckFreeze, keyed on m_WallAttacked.
    /// </summary>
    IEnumerator CheckWallAttack()
    {
        if (m_Enemy.m_WallAttacked)
        {
            while (m_Enemy.m_WallAttacked)
            {
                yield return 0;
            }
        }
        yield return 0;
    }

    /// <summary>
    /// Hides the enemy for a warp or exit. It drops the player's tap target if that target is this
    /// enemy, and turns off lock-on, 2D collision, wall attacks and the bone colliders. It then
    /// leaves a warp effect at the current lane position.
    /// </summary>
    void Dissapear()
    {
        m_Anim.SetTrigger(STATE_DISAPPEAR);
        PlayAudio(SE_WARP, null);

        if (m_MakeMap.ChasePlayer.TappedEnemy == m_Enemy)
        {
            m_MakeMap.ChasePlayer.TappedEnemy = null;
            m_Enemy.Targeted = false;
        }

        m_Enemy.SetVisibleLockOn(false);
        m_Enemy.SetCollision2D(false);

        m_Enemy.m_WallAttackLimit = 0.0f;

        foreach (var col in m_Colliders)
        {
            if (col != null && col != null)
            {
                col.enabled = false;
            }
        }

        // Destroys every child of the enemy object except the control node, the shadow and the
        // sound instance, because aiming and audio still need those three.
        Transform t = m_Enemy.GetObject().transform;

        for (int i = 0; i < t.childCount; ++i)
        {
            Transform cT = t.GetChild(i);
            if (cT.name == "control"
                || cT.name == "shadow"
                || cT.name == SE_NAME + "(Clone)")
            {
                continue;
            }
            GameObject.Destroy(cT.gameObject);
        }

        cChaseBulletE0231 bullet = new cChaseBulletE0231(m_MakeMap.gameObject);
        if (bullet != null)
        {
            GameObject obj = bullet.EntryDirect(this.transform, m_X, m_Y, m_Z);
            if (obj != null)
            {
                m_MakeMap.AddBullets(bullet);
            }
        }
    }

    /// <summary>
    /// Plays the reappear effect, sound and Appear trigger, then waits ATK01_WARP_OUT_TIME. The
    /// wait can be frozen and ends early when the enemy must stop.
    /// </summary>
    IEnumerator ActionWarpOut()
    {
        cChaseBulletE0232 appearEff = new cChaseBulletE0232(m_MakeMap.gameObject);
        if (appearEff != null)
        {
            GameObject obj = appearEff.EntryDirect(this.transform, m_X, m_Y, m_Z);
            if (obj != null)
            {
                m_MakeMap.AddBullets(appearEff);
            }
        }
        PlayAudio(SE_WARP_OUT, null);

        m_Anim.SetTrigger(STATE_APPEAR);
        float time = ATK01_WARP_OUT_TIME;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;

            yield return StartCoroutine(CheckFreeze());
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
        }
    }

    /// <summary>
    /// Saves the wall attack limit first, because Dissapear zeroes it and the limit is put back
    /// after each reappearance. Each warp runs: vanish, wait WARP_IN_TIME, set a new target, wait
    /// WARP_OFF_TIME, reappear, restore, then wait WARP_ON_TIME unless it was the last warp.
    /// </summary>
    IEnumerator ActionWarp(int warpMax)
    {
        float wallAttackLimit = m_Enemy.m_WallAttackLimit;

        Transform[] transes = m_Enemy.GetObject().GetComponentsInChildren<Transform>();
        foreach (Transform t in transes)
        {
            if (t.name == "Hips")
            {
                m_scaleObj = t.gameObject;
                break;
            }
        }
        m_Colliders = m_scaleObj.GetComponentsInChildren<Collider>();

        int warpNum = warpMax;
        for (int i = 0; i < warpNum; ++i) 
        {
            Dissapear();
            m_Enemy.SetWarpIn(true);

            float time = ATK01_WARP_IN_TIME;
            while (time > 0.0f)
            {
                time -= Time.deltaTime;
                yield return StartCoroutine(CheckFreeze());
                if (checkStopEnemyUpdate())
                {
                    yield break;
                }
            }

            // Moves toward the other side of centre. For m_X = 1 the range is -2.5 + [0.5, 2],
            // which is [-2, -0.5]. For m_X = -1 it is [0.5, 2].
            float x = ( (m_X < 0) ? 0 : -2.5f) + UnityEngine.Random.Range(0.5f, 2);
            float z = UnityEngine.Random.Range(ATK01_POS_Z2, ATK01_POS_Z1);
            m_Enemy.Move2D.SetTargetEnemy(x, z, 10f, 10f);
            time = ATK01_WARP_OFF_TIME;

            while (time > 0.0f)
            {
                time -= Time.deltaTime;
                yield return StartCoroutine(CheckFreeze());
                if (checkStopEnemyUpdate())
                {
                    yield break;
                }
            }

            yield return StartCoroutine(ActionWarpOut());
            if (checkStopEnemyUpdate())
            {
                yield break;
            }

            m_Enemy.SetVisibleLockOn(true);
            m_Enemy.SetCollision2D(true);
            m_Enemy.m_WallAttackLimit = wallAttackLimit;
            foreach (var col in m_Colliders)
            {
                col.enabled = true;
            }
            m_Enemy.SetWarpIn(false);

            // Skips the pause after the last warp, so the caller starts casting as soon as the
            // enemy is visible again.
            if (i == warpNum - 1)
            {
                break;
            }

            time = ATK01_WARP_ON_TIME;

            while (time > 0.0f)
            {
                time -= Time.deltaTime;
                if (checkStopEnemyUpdate())
                {
                    yield break;
                }
                yield return StartCoroutine(CheckFreeze());
            }
        }
    }

    /// <summary>
    /// Zeroes the wall attack limit for the whole cast; the attack scripts restore it after firing.
    /// It triggers Attack002, waits waitTime2, spawns the magic circle as a child so it follows the
    /// enemy, waits waitTime3, then stops the cast sound.
    /// </summary>
    IEnumerator ActionCantillateMagic(float waitTime2, float waitTime3)
    {
        m_Enemy.m_WallAttackLimit = 0.0f;

        // Attack002
        m_Anim.SetTrigger(STATE_ATTACK2);

        float time = waitTime2;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        GameObject obj = Instantiate(m_Aria_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
        obj.transform.parent = base.gameObject.transform;

        time = waitTime3;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        StopAudio(SE_MAGIC_CAST);
    }

    /// <summary>
    /// Spawns the fireball at the enemy's own lane x and z, at height ATK01_BULLET_Y, registers it
    /// with the map, and adds a separate attack effect at the same spot.
    /// </summary>
    void createFireEffect()
    {
        cChaseBulletE0233 fireball = new cChaseBulletE0233(m_MakeMap.gameObject);
        if (fireball == null)
        {
            return;
        }
        fireball.BULLET_SCALE = ATK01_BULLET_SCALE;
        fireball.BULLET_SPEED = ATK01_BULLET_SPEED;
        GameObject fireballObj = fireball.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK01_BULLET_Y, m_Z);
        if (fireballObj == null)
        {
            fireball = null;
            return;
        }
        m_MakeMap.AddBullets(fireball);

        cChaseBulletE0234 attackEffect = new cChaseBulletE0234(m_MakeMap.gameObject);
        if (attackEffect == null)
        {
            return;
        }
        attackEffect.BULLET_SCALE = ATK01_BULLET_SCALE;
        GameObject attackEffectObj = attackEffect.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK01_BULLET_Y, m_Z);
        if (attackEffectObj == null)
        {
            attackEffect = null;
            return;
        }
    }


    /// <summary>
    /// Timeline with default values: appear, 9 s idle, one warp, 0.5 + 1.3 s cast, fire, 1.5 + 1.5
    /// s, disappear, 1 s, then kill.
    /// </summary>
    IEnumerator ActionAttack1()
    {
        float wallAttackLimit = m_Enemy.m_WallAttackLimit;

        m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
        m_Enemy.SetCollision2D(true);

        if (checkStopEnemyUpdate())
        {
            yield break;
        }
        // This first yield lets Start finish and set m_Anim and m_SeBody before any trigger or
        // sound call below.
        yield return 0;

        // Not awaited, so the reappear animation plays during the WAIT1 idle.
        StartCoroutine(ActionWarpOut());
        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        float time = ATK01_WAIT1;

        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        yield return StartCoroutine(ActionWarp((int)ATK01_WARP_NUM));
        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        yield return StartCoroutine(ActionCantillateMagic(ATK01_WAIT2, ATK01_WAIT3));
        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        PlayAudio(SE_FIRE, null);
        createFireEffect();

        // Puts back the limit that ActionWarp and ActionCantillateMagic set to zero.
        m_Enemy.m_WallAttackLimit = wallAttackLimit;

        time = ATK01_WAIT4;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        time = ATK01_WAIT5;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        Dissapear();
        // WaitForSeconds does not pause for freeze the way the loops above do.
        yield return new WaitForSeconds(ATK01_WAIT6);
        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }


    /// <summary>
    /// Same timeline as ActionAttack1, but it spawns the ice bullet at the player instead of a
    /// fireball.
    /// </summary>
    IEnumerator ActionAttack2()
    {
        float wallAttackLimit = m_Enemy.m_WallAttackLimit;

        m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2;
        m_Enemy.SetCollision2D(true);

        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        yield return 0;
        StartCoroutine(ActionWarpOut());

        float time = ATK02_WAIT1;

        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        yield return StartCoroutine(ActionWarp((int)ATK02_WARP_NUM));
        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        yield return StartCoroutine(ActionCantillateMagic(ATK02_WAIT2, ATK02_WAIT3));
        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        PlayAudio(SE_MAKE_ICE, null);

        createBlizzagaEffect();

        m_Enemy.m_WallAttackLimit = wallAttackLimit;

        time = ATK02_WAIT4;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                // A stop during WAIT4 detaches the ice bullet from this enemy before the coroutine
                // ends.
                if (m_blizzagaBullet != null)
                {
                    m_blizzagaBullet.m_ParentObj = null;
                }
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        time = ATK02_WAIT5;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        Dissapear();
        yield return new WaitForSeconds(ATK02_WAIT6);
        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }

    /// <summary>
    /// Aims the ice bullet with the parent rotation that aimForPlayerDirection recorded on its
    /// first call, and places it at the player's lane position at height ATK02_BULLET_Y.
    /// </summary>
    void createBlizzagaEffect()
    {
        m_blizzagaBullet = new cChaseBulletE0236(m_MakeMap.gameObject);
        if (m_blizzagaBullet == null)
        {
            return;
        }

        if (m_blizzagaBullet != null)
        {
            m_blizzagaBullet.m_Angle = m_firstDeg;
            m_blizzagaBullet.m_ParentObj = this.transform.gameObject;
        }
        m_blizzagaBullet.BULLET_SPEED = ATK02_BULLET_SPEED;
        m_blizzagaBullet.BULLET_SCALE = ATK02_BULLET_SCALE;
        GameObject obj = m_blizzagaBullet.EntryDirect(m_MakeMap.gameObject.transform, m_MakeMap.GetPlayerX(), ATK02_BULLET_Y, m_MakeMap.GetPlayerZ());
        if (obj == null)
        {
            m_blizzagaBullet = null;
            return;
        }

        m_MakeMap.AddBullets(m_blizzagaBullet);
    }

    /// <summary>
    /// Plays the appear sound, starts the run loop on the next frame, and shows the lock-on marker
    /// half a second later. Start runs it only when the sound prefab exists.
    /// </summary>
    IEnumerator StartAction()
    {
        PlayAudio(SE_APPEAR, null);
        yield return 0;
        PlayAudio(SE_RUN_LOOP, null);
        yield return new WaitForSeconds(0.5f);
        if (m_Enemy != null)
        {
            m_Enemy.SetVisibleLockOn(true);
        }
    }

    /// <summary>
    /// m_firstDeg holds the first parent rotation, captured once. m_LastYDeg is the smoothed yaw
    /// carried between frames.
    /// </summary>
    bool m_enemyDeaded = false;
    Vector3 m_firstDeg;
    bool m_memoryFirstDeg = false;
    float m_LastYDeg;

    /// <summary>
    /// Turns the "control" child to face the player, measured in this object's local space. Because
    /// the child, not the root, is rotated, the measurement does not change with the result.
    /// </summary>
    void aimForPlayerDirection()
    {
        if (!m_memoryFirstDeg)
        {
            m_firstDeg = m_Enemy.GetControlTransform().parent.eulerAngles;
            m_memoryFirstDeg = true;
        }

        float rotateSpeed = 15f;
        // 向きを回転．
        Vector3 pos = m_MakeMap.GetPlayer().transform.position; 
        Vector3 targetPosition = transform.InverseTransformPoint(pos);
        // Yaw to the player. A point straight ahead on local -z gives 0 degrees.
        float targetYDeg = -Mathf.Atan2(targetPosition.x, -targetPosition.z) * Mathf.Rad2Deg;

        // Unwraps the target toward the last yaw so the turn takes the short way. Example: last
        // 170, target -170, which is below -10, becomes 190.
        if (targetYDeg > m_LastYDeg + 180f)
        {
            targetYDeg -= 360f;
        }
        else if (targetYDeg < m_LastYDeg - 180f)
        {
            targetYDeg += 360f;
        }

        // Eases toward the target. At 60 fps the fraction is 15 × 0.0167 ≈ 0.25, so 170 toward 190
        // gives 175.
        targetYDeg = Mathf.Lerp(m_LastYDeg, targetYDeg, Mathf.Clamp01(rotateSpeed * Time.deltaTime));

        // Folds the result back into [-180, 180]. For example, 185 becomes -175, which keeps the
        // next frame's unwrap correct.
        if (targetYDeg > 180f)
        {
            targetYDeg -= 360f;
        }
        else if (targetYDeg < -180f)
        {
            targetYDeg += 360f;
        }

        m_LastYDeg = targetYDeg;

        transform.FindChild("control").localRotation = Quaternion.Euler(0f, targetYDeg, 0f);
    }

    private void Start()
    {
        if (m_MakeMap != null) 
        {
            m_ScaleX = m_MakeMap.GetLaneSize();
            m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

            // StartCoroutine runs each attack up to its first yield right away, so the collision
            // and AI type are set before the sound setup below.
            switch (m_Enemy.m_Kind) {
                case cChaseItem.eItemKind.ENEMY_023_01:
                    StartCoroutine(ActionAttack1());
                    break;

                case cChaseItem.eItemKind.ENEMY_023_02:
                    StartCoroutine(ActionAttack2());
                    break;
            }

        }

		// Creates the sound instance and links it to a cChaseAudioClip on the Animator's object,
		// adding that component if it is missing, so every PlayAudio call can reach it.
		if (m_SeObjOrg != null)
		{
		    GameObject obj = Instantiate(m_SeObjOrg, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
            obj.transform.parent = base.gameObject.transform;

            m_Anim = base.gameObject.GetComponentInChildren<Animator>();
            if (m_Anim != null)
            {
                cChaseAudioClip audio = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
                if (audio == null)
                {
                    audio = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
                }
                if (audio != null)
                {
                    audio.m_ReferAudioObj = obj;
                }

                m_SeBody = m_Anim.gameObject;
            }

            StartCoroutine(StartAction());
		}

    }

    /// <summary>
    /// Refreshes the lane position from the 2D collider, then aims. Once the enemy must stop, it
    /// also stops effects on every frame.
    /// </summary>
    private void Update()
    {
        if (m_MakeMap == null) return;

        Vector3 v = m_Enemy.Collision2D.transform.position;

        // The 2D collision plane stores depth in y, so m_Z is read from v.y.
        m_X = v.x / m_ScaleX;
        m_Z = v.y / m_ScaleZ;

        aimForPlayerDirection();

        if (checkStopEnemyUpdate())
        {
            stopAllEffects();
        }
    }


    /// <summary>
    /// Clears the reference after stopping, so the calls from Update on later frames do nothing.
    /// </summary>
    void stopAllEffects()
    {
        if (m_blizzagaBullet != null)
        {
            m_blizzagaBullet.StopEffect();
            m_blizzagaBullet = null;
        }
    }


    /// <summary>
    /// Reports whether the scripted actions should end: the race is closing, there is no enemy, the
    /// enemy has 0 HP or is dead, or it is falling. The order matters because only the death case
    /// starts ActionDead.
    /// </summary>
    bool checkStopEnemyUpdate()
    {
        if (m_MakeMap != null)
        {
            if (m_MakeMap.IsRaceStatClosing() == true)
            {
                return true;
            }
        }

        if (m_Enemy == null)
        {
            return true;
        }

        if (m_Enemy.CurrentHP == 0
            || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
        {
            StartCoroutine(ActionDead());
            return true;
        }

        if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL)
        {
            return true;
        }

        return false;
    }

    /// <summary>
    /// Goes through the linked audio component; it does nothing if no sound object was set up in
    /// Start.
    /// </summary>
    public void PlayAudio(string str, GameObject targetObj = null)
    {
        if (m_SeBody != null)
        {
            cChaseAudioClip audio = m_SeBody.GetComponent<cChaseAudioClip>();
            if (audio != null)
            {
                audio.PlayAudioTarget(str, targetObj, false);
            }
        }
    }

    public void StopAudio(string str)
    {
        if (m_SeBody != null)
        {
            cChaseAudioClip audio = m_SeBody.GetComponent<cChaseAudioClip>();
            audio.StopAudio(str);
        }
    }
    /// <summary>
    /// Sets the Damage bool one frame later instead of at once.
    /// </summary>
    IEnumerator DamageAction()
    {
        yield return 0;

        m_Anim.SetBool(STATE_DAMAGE, true);
    }

    /// <summary>
    /// Plays the damage animation only while the Animator is in the run state; otherwise it plays a
    /// cry sound.
    /// </summary>
    public void Damage()
    {
        if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_INFO_RUN))
        {
            StartCoroutine(DamageAction());
        }
        else
        {
            PlayAudio(SE_CRY, null);
        }
    }

    /// <summary>
    /// Drops the reference without stopping the bullet, so stopAllEffects will no longer stop it.
    /// </summary>
    public void StopBlizzaga()
    {
        m_blizzagaBullet = null;
    }
}
