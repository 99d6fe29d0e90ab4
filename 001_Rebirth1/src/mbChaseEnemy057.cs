/*
 * Drives one chase enemy through a coroutine script chosen by its kind. One variant appears, turns
 * toward the player, winds up and dashes across the road. The other appears, aims, casts a thunder
 * line along its facing, then rises and fades out. Start picks the script, and the action loops
 * poll checkStopEnemyUpdate and CheckFreeze every frame so that wall hits, freezing, suction,
 * death or the race closing can cut in. Position is held in lane units in m_X, m_Y and m_Z, and
 * the yaw in m_LastYDeg is shared by aiming, the dash direction, the range test and the effects.
 * Prefab templates loaded once by preload are static and shared by every instance.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy057 : MonoBehaviour
{
    //========================================================================
    // scriptで必要な定数
    //========================================================================
    // SEの名前
    public string SE_APPEAR = "se_appear";
    public string SE_DASH = "se_chase_thunderbird_rush";
    public string SE_MAGIC_CAST = "se_magic_cast";
    public string SE_THUNDER = "se_chase_thunderbird_spark_loop";
    public string SE_SWORD_HIT = "se_sword_hit_02";
    public string SE_MOVE = "se_chase_garuda_flap";
    public string SE_DAMAGE = "se_cry";
    public string SE_DEAD = "se_dead";
    public string SE_SCREAM = "se_scream";

    /// <summary>
    /// Map owner: it supplies the player position, lane and collision scales and the race state,
    /// and bullets made here are registered with it through AddBullets.
    /// </summary>
    public cMakeMap    m_MakeMap = null;
    /// <summary>
    /// Static, so preload loads the templates once for all instances until unload clears the flag.
    /// </summary>
    static private bool m_Loaded = false;
    #region リソース
    static private GameObject m_SeObjOrg = null;
    /// <summary>
    /// Animator object that carries the cChaseAudioClip. It stays null when no SE template was
    /// loaded, and then PlayAudio and StopAudio do nothing.
    /// </summary>
    private GameObject m_SeBody = null;
    public Animator m_Anim = null;
    public cChaseEnemy057 m_Enemy;


    static private GameObject m_InEffect00Org = null;


    static private GameObject m_Aria_00Org = null;
    static private GameObject m_Flap_00Org = null;
    static private GameObject m_Thunder_NoticeOrg = null;


    /// <summary>
    /// Live effect instances. Each stop method clears its reference, so a second stop call returns
    /// early.
    /// </summary>
    private GameObject m_flapEffect = null;
    private GameObject m_dashEffect = null;
    private GameObject m_magicCastEffect = null;
    private GameObject m_thunderNoticeEffect = null;
    private GameObject m_thunderEffect = null;


    #endregion
    /// <summary>
    /// Lane-space position. m_X and m_Z are rewritten every Update from the Collision2D object. m_Y
    /// is the height driven by ActionMoveHeight and is passed to spawned bullets and effects.
    /// </summary>
    public float m_X = 0.0f;
    public float m_Y = 0.0f;
    public float m_Z = 0.0f;
    /// <summary>
    /// Factors between lane units and the Collision2D plane, where lane X maps to plane x and lane
    /// Z maps to plane y. Start replaces these defaults with the map's values.
    /// </summary>
    private float m_ScaleX = 1.0f;
    private float m_ScaleZ = 4.0f;

    // dead動作を二重に実行しないように
    private bool m_deadedEnemy = false;

    #region 変数

    /// <summary>
    /// Animator bool parameter names, set through SetAnimationParameter.
    /// </summary>
    public string STATE_DASH = "Attack002";
    public string STATE_MAGIC_CAST = "Attack001";
    public string STATE_DEATH = "Death";
    public string STATE_DAMAGE = "Damage";
    public string STATE_ESCAPE = "Escape";

    /// <summary>
    /// Pattern 1 timings: WAIT1 is the aiming time after appearing, ATK_SPEED is the speed fed to
    /// Move2D each dash frame, and WAIT2 is the hold before rising away.
    /// </summary>
    public float ATK01_WAIT1 = 3.0f;
    public float ATK01_ATK_SPEED = 10.0f;
    public float ATK01_WAIT2 = 5.0f;

    /// <summary>
    /// Pattern 2 timings: WAIT1 is the aiming time after appearing, WAIT2 is the longest wait for
    /// the player to enter range, WAIT4 is how long the thunder stays out, and WAIT5 is the hold
    /// before rising away.
    /// </summary>
    public float ATK02_WAIT1 = 5.0f;
    public float ATK02_WAIT2 = 3.0f;
    /// <summary>
    /// Length passed to the thunder bullet. It also stretches the warning line (×2) and, times 10,
    /// bounds the distance test in checkAttack2Range.
    /// </summary>
    public float ATK02_ATK_RANGE = 10.0f;
    public float ATK02_WAIT4 = 1.0f;
    public float ATK02_WAIT5 = 3.0f;

    public float WALL_ATTACK_RADIUS = 0.3f;
    public float WALL_ATTACK_LIMIT = 5.0f;
    public float LOCKON_POS_Z = 15.0f;



    public float ATK01_POS_Z0 = 50.0f;

    /// <summary>
    /// Height used for the warning line and the thunder bullet instead of the current m_Y.
    /// </summary>
    public float ATK02_POS_Y = 1.6f;

    /// <summary>
    /// Start sets m_Y to this, and ActionAppear then lowers it to ATK_DEFAULT_Y over
    /// ATK_APPEAR_FALL_TIME.
    /// </summary>
    public float ATK_APPEAR_Y = 3.0f;
    public float ATK_APPEAR_FALL_TIME = 1.0f;

    /// <summary>
    /// With both times at 2.5, the pause before fading in ActionRiseFadeOut is 2.5 - 2.5 = 0, so
    /// the fade starts at once.
    /// </summary>
    public float ATK_DISAPPEAR_Y = 15.0f;
    public float ATK_DISAPPEAR_RISE_TIME = 2.5f;
    public float ATK_DISAPPEAR_FADE_TIME = 2.5f;

    /// <summary>
    /// Full animator state paths checked on layer 0 to learn when the wind-up or cast state has
    /// been entered.
    /// </summary>
    public string ATK01_ATK_MOTION_MECANIM_NAME = "Base Layer.Attack002_00";
    public string ATK02_ATK_MOTION_MECANIM_NAME = "Base Layer.Attack001_00";

    /// <summary>
    /// Wind-up time counted after the dash state is entered and before the enemy starts moving.
    /// </summary>
    public float ATK01_ATK_MOTION_TIME = 1.35f;

    public float ATK02_WAIT3 = 1.5f;

    public float ATK_DEFAULT_Y = 1.0f;

    public float POS_Z_LIMIT = -10.0f;

    /// <summary>
    /// Public flag cleared during wind-ups and casts and set again when they end or are
    /// interrupted.
    /// </summary>
    public bool m_DamageMotionEnable = true;
    #endregion


    #region プライベート変数
    // 高さ移動処理中かどうか判定する変数
    private bool workingMoveHeight = false;
    /// <summary>
    /// Current yaw in degrees of the "control" child, kept in the range -180..180 by
    /// aimForPlayerDirection. Zero faces toward −Z.
    /// </summary>
    private float m_LastYDeg = 0.0f;
    #endregion


    //----------------------------------------------
    // 当たり判定と表示の差異をなくす。
    //----------------------------------------------
    void ResetCollision2D()
    {
        // Inverse of the mapping done in Update. With the default scales 1 and 4, m_X = 1 and m_Z
        // = 10 place the collider at (1, 40, 0).
        Vector3 vec;
        vec = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f);
        m_Enemy.Collision2D.transform.position = (vec);
    }



    public static void preload()
    {
        // Loads every template only on the first call, or on the first call after unload.
        if (!m_Loaded)
        {
            // The SE prefab path is built from the static SE_NAME, which is set by its field
            // initializer before preload can run.
            m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;

            // フェードイン(アニマル)エフェクト
            m_InEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;

            m_Aria_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab") as GameObject;
            m_Flap_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_002/Eff_ne014_Type002_beakstrike_00.prefab") as GameObject;
            m_Thunder_NoticeOrg = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_002/Eff_ne014_002_ThunderLine_01.prefab") as GameObject;

            m_Loaded = true;
        }
    }

    public static void unload()
    {
        // Clears m_Loaded, so the next preload reloads every template.
        m_SeObjOrg = null;
        m_InEffect00Org = null;
        m_Loaded = false;
    }

    static string SE_NAME = "en_056001";





    //=========================================	
    // ActionDead
    // 行動終了処理
    //=========================================
    IEnumerator ActionDead()
    {
        //すでにやらされてたらやめろよ
        if (m_deadedEnemy == true)
        {
            // checkStopEnemyUpdate starts this coroutine on each frame it sees zero HP or the dead
            // state, so the flag keeps the death sequence to a single run.
            yield break;
        }

        m_deadedEnemy = true;

        // Turns off Move2D's target following so that the zero direction set below holds the enemy
        // in place.
        m_Enemy.Move2D.m_UseTarget = false;

        // Holds the enemy still for one second before the state is set to kill.
        float time1 = 1.0f;
        while (time1 > 0.0f)
        {
            time1 -= Time.deltaTime;
            m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
            yield return 0;
        }

        m_Enemy.Move2D.SetDirection(0.0f, 0.0f);

        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }

    // 壁ヒット・凍結・吸引中の処理
    IEnumerator CheckFreeze()
    {
        // Returns after one frame when none of wall hit, freeze or suction is active. Because it
        // always yields at least once, callers looping with yield return
        // StartCoroutine(CheckFreeze()) advance exactly one frame or more per pass, and their
        // deltaTime countdowns stay correct.
        if (m_Enemy.m_WallAttacked ||
            m_Enemy.FreezeCount > 0.0f ||
            m_Enemy.SuctionCount > 0.0f)
        {
            bool wallAttacked = m_Enemy.m_WallAttacked;

            // Height saved so it can be restored after a wall hit.
            float mem_Y = m_Y;

            if (wallAttacked)
            {
                // A wall hit drops the enemy to -1 over half a second. This runs without waiting,
                // alongside the hold loop below.
                StartCoroutine(ActionMoveHeight(-1.0f, 0.5f));
            }

            while (m_Enemy.m_WallAttacked ||
                    m_Enemy.FreezeCount > 0.0f ||
                    m_Enemy.SuctionCount > 0.0f)
            {
                if (checkStopEnemyUpdate())
                {
                    yield break;
                }
                //このあと壁にヒットする場合は、一度待ってから判定し直しをして初回扱いにしましょう
                if (wallAttacked == false && m_Enemy.m_WallAttacked == true)
                {
                    // Rerunning the check as a fresh call makes the new wall hit take the lowering
                    // and restoring path that this call skipped.
                    yield return StartCoroutine(CheckFreeze());
                    yield break;
                }
                yield return 0;
            }
            if (wallAttacked)
            {
                // Raises the enemy back to the saved height over one second. ActionMoveHeight
                // waits on workingMoveHeight, so it cannot overlap the lowering move.
                yield return StartCoroutine(ActionMoveHeight(mem_Y, 1.0f));
                if (checkStopEnemyUpdate())
                {
                    yield return StartCoroutine(ActionDead());
                    yield break;
                }
            }
        }
        yield return 0;
    }

    //----------------------------------
    // エフェクトの停止
    //----------------------------------
    private void EffectStop(GameObject effect)
    {
        // Does not destroy the effect. It only tells each Eff_EnemyEffFade child to stop.
        if (effect == null)
        {
            return;
        }

        var autoFadeArray = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
        foreach (var autoFade in autoFadeArray)
        {
            autoFade.m_EffStop = true;
        }
    }

    public void SetAnimationParameter(string stateName, bool value)
    {
        if (m_Anim == null)
        {
            return;
        }

        // A null animator is skipped, so the action scripts still run without one.
        m_Anim.SetBool(stateName, value);
    }

    private void startFlapEffect()
    {
        if (m_Flap_00Org == null)
        {
            return;
        }
        // Spawned at the enemy's pose, parented to it so it follows, and set to half scale.
        m_flapEffect = Instantiate(m_Flap_00Org, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
        m_flapEffect.transform.parent = this.transform;
        m_flapEffect.transform.localScale = Vector3.one * 0.5f;
    }

    private void stopFlapEffect()
    {
        if (m_flapEffect == null)
        {
            return;
        }
        Destroy(m_flapEffect);
        m_flapEffect = null;
    }





    /// <summary>
    /// Spawns a bullet under the map's transform rather than the enemy's, so it stays where the
    /// dash began. If it is created, it is handed to the map's bullet list.
    /// </summary>
    private void createDashShootOutEffect()
    {
        cChaseBulletE0574 newBullet = null;
        newBullet = new cChaseBulletE0574(m_MakeMap.gameObject);
        if (newBullet == null)
        {
            return;
        }

        GameObject itemObj = newBullet.EntryDirect(
                                                    m_MakeMap.transform,
                                                    m_X,
                                                    m_Y,
                                                    m_Z);

        if (itemObj == null)
        {
            newBullet = null;
            return;
        }

        m_MakeMap.AddBullets(newBullet);        
    }

    private void destroyDashShootOutEffect()
    {
    }



    private void startDashEffect()
    {
        // Two bullets come out: the fixed launch effect, then the moving dash bullet.
        createDashShootOutEffect();


        cChaseBulletE0571 newBullet = null;

        newBullet = new cChaseBulletE0571(m_MakeMap.gameObject);
        if (newBullet == null)
        {
            return;
        }

        // The dash bullet faces m_LastYDeg itself. The thunder bullet and warning line use 180 +
        // m_LastYDeg.
        newBullet.BULLET_ANGLE = new Vector3(0.0f, m_LastYDeg, 0.0f);

        // Parented to the enemy, so the dash bullet travels with it. The returned object is kept
        // so stopDashEffect can destroy it.
        m_dashEffect = newBullet.EntryDirect(
                                                    this.transform,
                                                    m_X,
                                                    m_Y,
                                                    m_Z);

        if (m_dashEffect == null)
        {
            newBullet = null;
            return;
        }

        m_MakeMap.AddBullets(newBullet);
    }

    private void stopDashEffect()
    {
        destroyDashShootOutEffect();


        if (m_dashEffect == null)
        {
            return;
        }
        Destroy(m_dashEffect);
        m_dashEffect = null;
    }

    private void startMagicCastEffect()
    {
        if (m_Aria_00Org == null)
        {
            return;
        }
        // Parented to the enemy. stopMagicCastEffect lets it fade through EffectStop and does not
        // destroy it.
        m_magicCastEffect = Instantiate(m_Aria_00Org, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
        m_magicCastEffect.transform.parent = this.gameObject.transform;
    }

    private void startNoticeThunderEffect()
    {
        if (m_Thunder_NoticeOrg == null)
        {
            return;
        }
        m_thunderNoticeEffect = Instantiate(m_Thunder_NoticeOrg, this.transform.position, this.transform.rotation) as GameObject;
        m_thunderNoticeEffect.transform.parent = this.transform;

        // The warning line is placed and turned through its "control" child, lifted to ATK02_POS_Y
        // and rotated 180 + m_LastYDeg so it matches the thunder bullet.
        Transform thundernoticeTransform = m_thunderNoticeEffect.transform.FindChild("control");
        thundernoticeTransform.localPosition = new Vector3(0.0f, ATK02_POS_Y, 0.0f);
        thundernoticeTransform.localEulerAngles = new Vector3(0.0f, 180.0f + m_LastYDeg, 0.0f);


        // Stretches the line along its local Z by twice the attack range. With the default range
        // of 10, the original Z scale grows 20 times.
        thundernoticeTransform.localScale = new Vector3(thundernoticeTransform.localScale.x, thundernoticeTransform.localScale.y, thundernoticeTransform.localScale.z * ATK02_ATK_RANGE * 2.0f);

    }

    private void stopNoticeThunderEffect()
    {
        if (m_thunderNoticeEffect == null)
        {
            return;
        }
        Destroy(m_thunderNoticeEffect);
        m_thunderNoticeEffect = null;
    }



    private void stopMagicCastEffect()
    {
        if (m_magicCastEffect == null)
        {
            return;
        }
        EffectStop(m_magicCastEffect);
        m_magicCastEffect = null;
    }

    private void startThunderEffect()
    {
        cChaseBulletE0572 newBullet = null;
        newBullet = new cChaseBulletE0572(m_MakeMap.gameObject);
        if (newBullet == null)
        {
            return;
        }


        // Aim and length match the warning line, and the height is the fixed ATK02_POS_Y.
        newBullet.BULLET_ANGLE = new Vector3(0.0f, 180.0f + m_LastYDeg, 0.0f);
        newBullet.BULLET_RANGE = ATK02_ATK_RANGE;

        m_thunderEffect = newBullet.EntryDirect(
                                                    this.transform,
                                                    m_X,
                                                    ATK02_POS_Y,
                                                    m_Z);

        if (m_thunderEffect == null)
        {
            newBullet = null;
            return;
        }

        m_MakeMap.AddBullets(newBullet);
    }

    private void stopThunderEffect()
    {
        if (m_thunderEffect == null)
        {
            return;
        }
        EffectStop(m_thunderEffect);

        // After EffectStop asks the fade components to stop, any child named "bomb" is destroyed
        // at once. The root object is left to those components.
        Transform[] childAll = m_thunderEffect.GetComponentsInChildren<Transform>();
        foreach (var child in childAll)
        {
            if (child.name == "bomb")
            {
                // 爆発予告演出を消す
                Destroy(child.gameObject);

            }
        }

        m_thunderEffect = null;
    }


    /// <summary>
    /// Stops every effect this enemy can hold. Each stop method returns early when its effect is
    /// absent.
    /// </summary>
    private void stopAllEffects()
    {
        stopFlapEffect();
        destroyDashShootOutEffect();
        stopDashEffect();

        stopMagicCastEffect();
        stopNoticeThunderEffect();
        stopThunderEffect();

    }

    //=========================================
    // 行動		：	ActionAppear
    // 概要		：	登場時の処理
    // 引数		：  なし
    // 返り値	：	なし
    //=========================================
    IEnumerator ActionAppear()
    {
        // The collider is turned on first, so the enemy can be hit while it fades in.
        m_Enemy.SetCollision2D(true);


        if (checkStopEnemyUpdate())
        {
            yield break;
        }


        // The fade-in flag is set and one frame passes before the effect is spawned. Start sets
        // m_Y to ATK_APPEAR_Y after starting this coroutine, so the effect below is lifted by that
        // height.
        m_Enemy.SetUniqueFadeIn(true);
        yield return 0;

        // フェードインエフェクト生成
        GameObject liteObj = Instantiate(m_InEffect00Org, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
        liteObj.transform.position = new Vector3(liteObj.transform.position.x, liteObj.transform.position.y + m_Y, liteObj.transform.position.z);
        liteObj.transform.parent = this.gameObject.transform;

        // The descent is started but not awaited, so it runs during the aiming wait that follows
        // in ActionAppear(float).
        StartCoroutine(ActionMoveHeight(ATK_DEFAULT_Y, ATK_APPEAR_FALL_TIME));
    }

    /// <summary>
    /// Moves m_Y linearly to targetHeight over time seconds. Calls are serialized through
    /// workingMoveHeight, so a later call starts only after an earlier one finishes.
    /// </summary>
    IEnumerator ActionMoveHeight(float targetHeight, float time)
    {
        //もしすでに行動して入れば待ってから実行する
        while (workingMoveHeight == true)
        {
            yield return 0;
        }

        workingMoveHeight = true;

        // Constant rate in units per second. For example, from 3 to 1 over 1 s gives -2, about
        // -0.033 per frame at 60 fps. The clamps below stop any overshoot from a long frame.
        float add = (targetHeight - m_Y)  / time ;
        float timer = time;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            m_Y += add * Time.deltaTime;
            if (add > 0.0f && m_Y > targetHeight)
            {
                m_Y = targetHeight;
            }
            if (add < 0.0f && m_Y < targetHeight)
            {
                m_Y = targetHeight;
            }
            yield return 0;
        }

        // Snaps to the exact target after the countdown, so the end height does not depend on
        // frame timing.
        m_Y = targetHeight;

        workingMoveHeight = false;
    }


    /// <summary>
    /// Hold, then escape: the enemy keeps facing the player for waitTime seconds, then loses its
    /// lock-on marker and collider, plays the escape motion, fades over ATK_DISAPPEAR_FADE_TIME and
    /// is set to kill. If a stop is detected in any phase, the death sequence runs instead.
    /// </summary>
    IEnumerator ActionRiseFadeOut(float waitTime)
    {
        float timer = waitTime;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            aimForPlayerDirection();
            if (checkStopEnemyUpdate())
            {
                yield return StartCoroutine(ActionDead());
                yield break;
            }
            
            yield return StartCoroutine(CheckFreeze());
        }

        //被弾のスタンに入らないように
        m_Enemy.m_WallAttackLimit = 0.0f;

        m_Enemy.SetVisibleLockOn(false);
        m_Enemy.SetCollision2D(false);
        SetAnimationParameter(STATE_ESCAPE, true);
        

        timer = ATK_DISAPPEAR_RISE_TIME - ATK_DISAPPEAR_FADE_TIME;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield return StartCoroutine(ActionDead());
                yield break;
            }
            yield return 0;
        }

        // Setting the fade time before clearing the fade-in flag makes the fade-out last
        // ATK_DISAPPEAR_FADE_TIME.
        m_Enemy.SetFadeTime(ATK_DISAPPEAR_FADE_TIME);
        m_Enemy.SetUniqueFadeIn(false);

        timer = ATK_DISAPPEAR_FADE_TIME;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield return StartCoroutine(ActionDead());
                yield break;
            }


            yield return 0;
        }


        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }

    private bool checkCurrentAnimation(string animationName)
    {
        if (m_Anim == null)
        {
            // With no animator, the motion counts as reached, so wait loops on animator states end
            // at once instead of hanging.
            return true;
        }

        return m_Anim.GetCurrentAnimatorStateInfo(0).IsName(animationName);
    }



    /// <summary>
    /// Unit XZ vector along the current facing. For example, 0° gives (0, 0, -1), toward lower Z,
    /// and 90° gives (-1, 0, 0).
    /// </summary>
    private Vector3 calculateAttackDirection()
    {
        Vector3 atkDir = new Vector3();

        float rad = m_LastYDeg * Mathf.Deg2Rad;
        atkDir.x = -Mathf.Sin(rad);
        atkDir.z = -Mathf.Cos(rad);

        return atkDir;
    }

    /// <summary>
    /// Appear, then aim at the player for waitTime seconds. Each pass also waits out any freeze or
    /// wall hit through CheckFreeze.
    /// </summary>
    IEnumerator ActionAppear(float waitTime)
    {
        yield return StartCoroutine(ActionAppear());
        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        float timer = waitTime;
        while (timer > 0.0f)
        {
            aimForPlayerDirection();
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }
        yield break;
    }


    /// <summary>
    /// The rush has three phases: wait for the animator to enter the dash state, count the wind-up
    /// time, then move along the frozen facing until Z drops to 12 or below, the road edge is
    /// passed, or a wall is hit. An interrupt during the first two phases switches to the damage
    /// motion and then the rise-and-fade escape.
    /// </summary>
    IEnumerator ActionRush()
    {
        m_DamageMotionEnable = false;
        SetAnimationParameter(STATE_DASH, true);
        startFlapEffect();

        // The collider is off while rushing. Only the road-edge exit turns it back on before
        // escaping.
        m_Enemy.SetCollision2D(false);

        while (checkCurrentAnimation(ATK01_ATK_MOTION_MECANIM_NAME) == false)
        {
            aimForPlayerDirection();

            if (checkStopEnemyUpdate())
            {
                stopFlapEffect();
                yield break;
            }

            if (m_Enemy.m_WallAttacked ||
                m_Enemy.FreezeCount > 0.0f || 
                m_Enemy.SuctionCount > 0.0f)
            {
                SetAnimationParameter(STATE_DAMAGE, true);
                SetAnimationParameter(STATE_DASH, false);

                yield return StartCoroutine(CheckFreeze());
                yield return StartCoroutine(ActionRiseFadeOut(ATK01_WAIT2));
                yield break;
            }
            yield return 0;
        }
        float timer = ATK01_ATK_MOTION_TIME;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                stopFlapEffect();
                yield break;
            }
            if (m_Enemy.m_WallAttacked ||
                m_Enemy.FreezeCount > 0.0f ||
                m_Enemy.SuctionCount > 0.0f)
            {
                SetAnimationParameter(STATE_DASH, false);
                SetAnimationParameter(STATE_DAMAGE, true);

                yield return StartCoroutine(CheckFreeze());
                yield return StartCoroutine(ActionRiseFadeOut(ATK01_WAIT2));
                yield break;
            }
            yield return 0;
        }


        // The direction is taken once, after the last aiming call, so the dash goes straight even
        // as the player moves.
        Vector3 attackDir = calculateAttackDirection();

        stopFlapEffect();
        startDashEffect();
        PlayAudio(SE_DASH);


        // Half the road width in lane units, 2.49. A dash heading right ends once m_X passes 2.49,
        // and one heading left ends once it passes -2.49.
        float RANGE_ROAD_WIDTH = 249.0f / 100.0f;

        // m_Z is refreshed every Update from the Collision2D object that Move2D drives, so this
        // loop ends as the dash carries the enemy down to Z 12.
        while (m_Z > 12.0f)
        {

            m_Enemy.Move2D.SetDirection(attackDir.x, attackDir.z);
            // Direction and speed are set again on every frame of the dash.
            m_Enemy.Move2D.SetSpeed(ATK01_ATK_SPEED);
            if (checkStopEnemyUpdate())
            {
                stopDashEffect();
                StopAudio(SE_DASH);
                yield break;
            }


            if ((attackDir.x > 0.0f  && m_X > RANGE_ROAD_WIDTH) ||
                (attackDir.x < 0.0f && m_X < -RANGE_ROAD_WIDTH))
            {
                stopDashEffect();
                m_Enemy.SetCollision2D(true);

                m_DamageMotionEnable = true;
                SetAnimationParameter(STATE_DASH, false);
                m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
                StopAudio(SE_DASH);

                yield return StartCoroutine(ActionRiseFadeOut(ATK01_WAIT2));
                yield break;



            }

            // Only wall hits are handled here. Freeze and suction are waited out by the
            // CheckFreeze call at the bottom of the loop, and the dash then resumes.
            if (m_Enemy.m_WallAttacked)
            {
                stopDashEffect();
                SetAnimationParameter(STATE_DASH, false);
                SetAnimationParameter(STATE_DAMAGE, true);
                m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
                m_DamageMotionEnable = true;
                yield return StartCoroutine(CheckFreeze());
                yield return StartCoroutine(ActionRiseFadeOut(ATK01_WAIT2));
                yield break;
            }


            yield return StartCoroutine(CheckFreeze());
        }

        // 何かでストップしても止める
        stopDashEffect();


    }



    IEnumerator ActionAttack1()
    {
        // Pattern 1: appear and aim, rush, then kill. The kill state set at the end covers the
        // case where the dash ends by reaching Z 12 without an escape.
        m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;

        //アピール
        yield return StartCoroutine(ActionAppear(ATK01_WAIT1));

        if (checkStopEnemyUpdate())
        {
            yield break;
        }
        //攻撃
        yield return StartCoroutine(ActionRush());

        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        //終了
        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }

    /// <summary>
    /// True when the player lies roughly in front of the current facing. Lane offsets are scaled to
    /// the collision plane, rejected beyond ten times ATK02_ATK_RANGE (100 with defaults), then
    /// normalized and compared with the facing (-sin, -cos).
    /// </summary>
    bool checkAttack2Range()
    {
        float MARGIN_CLOSE_GRID = 0.8f;

        float posX = ((float)m_MakeMap.GetPlayerX() - m_X) * m_ScaleX;
        float posZ = ((float)m_MakeMap.GetPlayerZ() - m_Z) * m_ScaleZ;

        Vector2 enemyToPlayer = new Vector2(posX, posZ);
        //充分離れていたら、確実にいない
        if (enemyToPlayer.magnitude > ATK02_ATK_RANGE * 10.0f)
        {
            return false;
        }

        enemyToPlayer.Normalize();

        float rad = m_LastYDeg * Mathf.Deg2Rad;
        // A dot product above 0.8 means within about 36.9° of the facing. For example, at 0° a
        // player straight toward lower Z gives a dot of 1, which passes.
        float directionDotValue = -(Mathf.Sin(rad) * enemyToPlayer.x + Mathf.Cos(rad) * enemyToPlayer.y);
        if (directionDotValue > MARGIN_CLOSE_GRID)
        {
            return true;
        }
        return false;
    }


    /// <summary>
    /// Aims for up to ATK02_WAIT2 seconds and casts early as soon as checkAttack2Range passes.
    /// Otherwise it casts when the time runs out. The damage motion is turned off for the last half
    /// second.
    /// </summary>
    IEnumerator ActionThunder()
    {
        float timer = ATK02_WAIT2;
        while (timer > 0.0f)
        {

            if (timer < 0.5f)
            {
                m_DamageMotionEnable = false;
            }


            aimForPlayerDirection();
            timer -= Time.deltaTime;


            if (checkAttack2Range())
            {
                yield return StartCoroutine(ActionAttack2Magic());
                yield break;
            }


            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        yield return StartCoroutine(ActionAttack2Magic());

    }

    IEnumerator ActionAttack2()
    {
        // Pattern 2: appear and aim, wait for range, cast the thunder, escape, then kill.
        m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2;

        //アピール
        yield return StartCoroutine(ActionAppear(ATK02_WAIT1));

        if (checkStopEnemyUpdate())
        {
            yield break;
        }
        //予兆
        yield return StartCoroutine(ActionThunder());


        if (checkStopEnemyUpdate())
        {
            yield break;
        }


        //終了
        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }



    IEnumerator ActionAttack2Magic()
    {

        // Set by any interruption. An interruption during the cast stops the thunder line from
        // spawning, but the remaining timers still run to completion.
        bool stoppedThunder = false;


        m_DamageMotionEnable = false;
        // Phases: wait for the animator to enter the cast state, hold the warning line for
        // ATK02_WAIT3, keep the thunder out for ATK02_WAIT4, then escape through ActionRiseFadeOut
        // with ATK02_WAIT5.
        SetAnimationParameter(STATE_MAGIC_CAST, true);

        while(checkCurrentAnimation(ATK02_ATK_MOTION_MECANIM_NAME) == false)
        {

            if (checkStopEnemyUpdate())
            {
                yield break;
            }


            // Interruptions here leave the loop. The enemy waits out the hold and then escapes, as
            // the cast animation will no longer be entered.
            if (m_Enemy.m_WallAttacked ||
                m_Enemy.FreezeCount > 0.0f ||
                m_Enemy.SuctionCount > 0.0f)
            {
                stoppedThunder = true;
                stopMagicCastEffect();
                m_DamageMotionEnable = true;
                SetAnimationParameter(STATE_MAGIC_CAST, false);
                SetAnimationParameter(STATE_DAMAGE, true);

                yield return StartCoroutine(CheckFreeze());
                yield return StartCoroutine(ActionRiseFadeOut(ATK02_WAIT5));
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }


        startMagicCastEffect();
        startNoticeThunderEffect();
        PlayAudio(SE_MAGIC_CAST);

        float timer = ATK02_WAIT3;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                StopAudio(SE_MAGIC_CAST);
                stopNoticeThunderEffect();
                yield break;
            }
            // An interrupt during the hold cancels the warning and cast effects and the audio, but
            // the timer keeps running. The loop exits when the hold time ends.
            if (m_Enemy.m_WallAttacked ||
                m_Enemy.FreezeCount > 0.0f ||
                m_Enemy.SuctionCount > 0.0f)
            {

                stoppedThunder = true;

                stopMagicCastEffect();
                StopAudio(SE_MAGIC_CAST);
                stopNoticeThunderEffect();

                m_DamageMotionEnable = true;
                SetAnimationParameter(STATE_MAGIC_CAST, false);
                SetAnimationParameter(STATE_DAMAGE, true);


            }

            yield return StartCoroutine(CheckFreeze());
        }

        stopMagicCastEffect();
        stopNoticeThunderEffect();
        StopAudio(SE_MAGIC_CAST);
        // The thunder bullet spawns only when the hold was not interrupted.
        if (stoppedThunder == false)
        {
            startThunderEffect();
            PlayAudio(SE_THUNDER);
        }


        timer = ATK02_WAIT4;

        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                StopAudio(SE_THUNDER);
                stopThunderEffect();
                yield break;
            }


            // An interrupt while the thunder is out stops its effect and sound early. The timer
            // still runs out before the escape.
            if (m_Enemy.m_WallAttacked ||
                m_Enemy.FreezeCount > 0.0f ||
                m_Enemy.SuctionCount > 0.0f)
            {
                StopAudio(SE_THUNDER);
                SetAnimationParameter(STATE_MAGIC_CAST, false);
                m_DamageMotionEnable = true;
                stoppedThunder = true;
                SetAnimationParameter(STATE_DAMAGE, true);


                stopThunderEffect();
            }


            yield return StartCoroutine(CheckFreeze());
        }


        SetAnimationParameter(STATE_MAGIC_CAST, false);
        m_DamageMotionEnable = true;

        stopThunderEffect();
        StopAudio(SE_THUNDER);


        yield return StartCoroutine(ActionRiseFadeOut(ATK02_WAIT5));
    }





    /// <summary>
    /// Turns the "control" child toward the player a little each frame and stores the yaw in
    /// m_LastYDeg. Kind ENEMY_057_01 turns at rate 15 and others at rate 1. At 60 fps these blend
    /// about 25% and 1.7% of the remaining angle per frame.
    /// </summary>
    private void aimForPlayerDirection()
    {
        float turnLimit = 1.0f; 
        if (m_Enemy.m_Kind == cChaseItem.eItemKind.ENEMY_057_01)
        {
            turnLimit = 15.0f;
        }

        Vector3 playerPos = m_MakeMap.GetPlayer().transform.position;
        // The player is read in the root's local space. Only the "control" child is rotated here,
        // so the root's own rotation is left alone.
        Vector3 localAimDir = transform.InverseTransformPoint(playerPos);
        // A player straight ahead along local -Z gives atan2(0, positive) = 0, matching the facing
        // that calculateAttackDirection uses for 0°.
        float aimTargetDeg = -Mathf.Atan2(localAimDir.x, -localAimDir.z) * Mathf.Rad2Deg;
        // Unwraps the target to within 180° of the current yaw so the turn takes the short way.
        // For example, from 170 toward -170 the target becomes 190, and the blend moves past 180
        // rather than sweeping back through 0.
        if (aimTargetDeg > m_LastYDeg + 180.0f)
        {
            aimTargetDeg -= 360.0f;
        }
        else if (aimTargetDeg < m_LastYDeg - 180.0f)
        {
            aimTargetDeg += 360.0f;
        }

        aimTargetDeg = Mathf.Lerp(m_LastYDeg, aimTargetDeg, Mathf.Clamp01(turnLimit * Time.deltaTime));

        // Wraps the blended result back into -180..180, so 185 becomes -175.
        if (aimTargetDeg > 180f)
        {
            aimTargetDeg -= 360f;
        }
        else if (aimTargetDeg < -180)
        {
            aimTargetDeg += 360f;
        }

        m_LastYDeg = aimTargetDeg;

        transform.FindChild("control").localRotation = Quaternion.Euler(0.0f, aimTargetDeg, 0.0f);

    }



    IEnumerator StartAction()
    {
        // Waits a frame, plays the appear cue, waits 0.2 s, plays the move cue, then shows the
        // lock-on marker.
        yield return 0;
        PlayAudio(SE_APPEAR);
        yield return new WaitForSeconds(0.2f);

        PlayAudio(SE_MOVE);

        if (m_Enemy != null)
        {
            m_Enemy.SetVisibleLockOn(true);
        }
    }


    // Use this for initialization
    void Start()
    {

        if (m_MakeMap != null)
        {
            // The map's scales replace the defaults before any coroutine runs, since each
            // coroutine runs up to its first yield inside StartCoroutine.
            m_ScaleX = m_MakeMap.GetLaneSize();
            m_ScaleZ = m_MakeMap.GetCollision2DScaleY();


            // 種類ごとに動作分け
            switch (m_Enemy.m_Kind)
            {
                case cChaseItem.eItemKind.ENEMY_057_01:
                    StartCoroutine(ActionAttack1());
                    break;
                case cChaseItem.eItemKind.ENEMY_057_02:
                    StartCoroutine(ActionAttack2());
                    break;
            }
        }

        // SE生成
        if (m_SeObjOrg != null)
        {
            // The SE object is parented to the enemy. The animator's cChaseAudioClip is pointed at
            // it, and that animator's object becomes m_SeBody for PlayAudio and StopAudio.
            GameObject obj = GameObject.Instantiate(m_SeObjOrg, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
            obj.transform.parent = this.gameObject.transform;

            // セリフ再生時にアニメが切り替わるようにAnimator登録
            m_Anim = this.gameObject.GetComponentInChildren<Animator>();
            if (m_Anim != null)
            {
                var se = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
                if (se == null)
                {
                    se = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
                }

                if (se != null)
                {
                    se.m_ReferAudioObj = obj;     // サウンドリソースは別途生成したものを参照する
                }

                m_SeBody = m_Anim.gameObject;
            }

            StartCoroutine(StartAction());
        }
        else
        {
            m_Anim = this.gameObject.GetComponentInChildren<Animator>();
            StartCoroutine(StartAction());
        }


        // Set after the coroutines have started, but before they resume, because ActionAppear
        // yields once before it reads m_Y.
        m_Y = ATK_APPEAR_Y;

    }

    // Update is called once per frame
    void Update()
    {
        if (m_MakeMap == null)
        {
            return;
        }

        //上のupdateで位置情報が書き換わってるかもしれないから再計算する
        Vector3 vec = m_Enemy.Collision2D.transform.position;
        // Converts the collider's plane position back into lane units, the inverse of
        // ResetCollision2D.
        m_X = (vec.x / m_ScaleX);
        m_Z = (vec.y / m_ScaleZ);

        // The call is made for its side effect: zero HP or the dead state starts ActionDead even
        // when no action loop is polling.
        if (checkStopEnemyUpdate())
        {
        }
    }


    //=========================================
    // 行動		：	checkStopEnemyUpdate
    // 概要		：	更新停止するかどうか
    // 引数		：  なし
    // 返り値	：	停止するときては"true"
    //=========================================
    bool checkStopEnemyUpdate()
    {
        // レース終了前は停止
        if (m_MakeMap != null &&
            m_MakeMap.IsRaceStatClosing())
        {
            return true;
        }

        if (m_Enemy == null)
        {
            return true;
        }

        // 敵のHPが0なら死亡する
        // (プレイヤ―との攻撃当たり判定で即死対応)
        if (m_Enemy.CurrentHP == 0 ||
            m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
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



    /**
        * @brief セリフ再生
        * @note  Animationイベントコール想定
        * @param str 再生するキュー
        */
    public void PlayAudio(string str, GameObject targetObj = null)
    {
        if (m_SeBody != null)
        {
            // Looks up the cChaseAudioClip on m_SeBody each call and passes the cue to it. Audio
            // is skipped when either is missing.
            var se = m_SeBody.GetComponent<cChaseAudioClip>();
            if (se != null)
            {
                se.PlayAudioTarget(str, targetObj, false);
            }

        }
    }

    public void StopAudio(string str)
    {
        if (m_SeBody != null)
        {
            // Stops the named cue through the same component that PlayAudio uses. Calls that find
            // no component do nothing.
            var se = m_SeBody.GetComponent<cChaseAudioClip>();
            if (se != null)
            {
                se.StopAudio(str);
            }

        }
    }

}
