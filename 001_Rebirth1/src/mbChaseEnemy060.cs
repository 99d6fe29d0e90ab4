/*
 * Runs one chase-mode enemy as a chain of coroutines that move, aim, animate and spawn effects for
 * it. Start reads the lane and collision scales from m_MakeMap and picks one of two attack scripts
 * from m_Enemy.m_Kind. Update turns the enemy's 2D collision position into the grid coordinates
 * m_X and m_Z that every coroutine reads. Script 1 appears, waits, moves from side to side and
 * rushes. Script 2 appears, approaches the player, circles, spits acid and fades out. Every loop
 * polls checkStopEnemyUpdate and nests CheckFreeze, so freezing, wall hits and suction pause a
 * script and death hands it to ActionDead; preload must fill the static prefabs before any
 * instance starts.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

using Rebirth1.Chase;

using Rebirth1.Sys;

public class mbChaseEnemy060 : MonoBehaviour
{
    /// <summary>
    /// Static so that the static preload can build the sound prefab path before any instance
    /// exists.
    /// </summary>
    private static string SE_NAME = "en_060001";

    /// <summary>
    /// Sound names passed to PlayAudio and StopAudio. Of these, the code here plays SE_APPEAR,
    /// SE_MOVE, SE_RUSH and SE_ACID_CHARGE, and stops SE_RUSH and SE_ACID_CHARGE.
    /// </summary>
    public string SE_APPEAR          = "se_appear";
    public string SE_ACID_CHARGE     = "se_chase_kaikichuu_charge";
    public string SE_SWORD_HIT       = "se_sword_hit_02";
    public string SE_MOVE            = "se_chase_kaikichuu_wing";
    public string SE_HOVERING        = "se_chase_kaikichuu_hovering";
    public string SE_RUSH            = "se_chase_kaikichuu_rush";
    public string SE_HIT_WALL        = "se_chase_kaikichuu_smash";
    public string SE_DAMAGE          = "se_cry";
    public string SE_DEAD            = "se_dead";
    public string SE_SCREAM          = "se_scream";
    public string SE_ACID            = "se_chase_kaikichuu_acid";

    //-----------------------------------------------
    //定型アニメーション
    public string STATE_APPEAR  = "Hovering";
    /// <summary>
    /// These are Animator bool parameter names for SetAnimationParameter. APPEAR, MOVE and HOVERING
    /// all hold the same name, so setting any of them sets one shared bool.
    /// </summary>
    public string STATE_MOVE    = "Hovering";
    public string STATE_HOVERING= "Hovering";
    public string STATE_RUSH    = "Attack001";
    public string STATE_HIT_WALL= "Attack001_ifWallTouch";
    public string STATE_ACID    = "Attack002";
    public string STATE_DEATH   = "Death";
    public string STATE_DAMAGE  = "Damage";


    //---パラメータ
    public float ATK01_WAIT1        = 3.00f;

    /// <summary>
    /// Number of ActionMoveToSide rounds in script 1. Zero skips the side moves.
    /// </summary>
    public int ATK01_WARP_NUM       = 1;

    /// <summary>
    /// Passed to Move2D.SetSpeed on every frame of the rush.
    /// </summary>
    public float ATK01_ATK_SPEED    = 10.0f;          //攻撃時突進速度

    /// <summary>
    /// Wait passed to ActionDisappear when the rush ends at the road edge or is interrupted.
    /// </summary>
    public float ATK01_WAIT2        = 5.0f;

    /// <summary>
    /// Approach speed in script 2. It is also the base speed for circling, multiplied by
    /// ATK02_CIRCLE_SPD_COEFFICIENT, and for keeping distance during the acid charge.
    /// </summary>
    public float ATK02_MOVE_SPD1    = 1.0f;

    /// <summary>
    /// Distance in scaled units at which the approach stops. It is also the radius used for
    /// circling and the distance kept while charging.
    /// </summary>
    public float ATK02_PLAYER_DIST  = 1.0f;          //プレイヤーとの距離

    /// <summary>
    /// Seconds spent circling the player.
    /// </summary>
    public float ATK02_SPIN_STOP_TIME= 5.0f;

    /// <summary>
    /// Seconds of the acid charge loop before the spit.
    /// </summary>
    public float ATK02_CHARGE_TIME  = 5.0f;

    /// <summary>
    /// Becomes the acid bullet's BULLET_SPEED.
    /// </summary>
    public float ATK02_ACID_MOVE_SPD= 1.0f;

    /// <summary>
    /// Wait passed to ActionDisappear at the end of script 2.
    /// </summary>
    public float ATK02_WAIT_TIME    = 5.0f;

    /// <summary>
    /// These four poison values are copied unchanged onto the acid bullet in startAcidEffects.
    /// </summary>
    public float ATK02_POISON_RATE  = 50.0f;
    public float ATK02_POISON_SLIP_TIME = 10.0f;
    public float ATK02_POISON_SLIP_INTERVAL = 0.5f;
    public float ATK02_POISON_SLIP_DAMAGE = 10.0f;

    public float WALL_ATTACK_RADIUS         = 0.3f;      //近くになったらワープする半径
    public float WALL_ATTACK_LIMIT          = 5.0f;     //約今回は使わないと思われ。

    /// <summary>
    /// Length of the timed loop in ActionAppear after the fade-in effect spawns.
    /// </summary>
    public float ATK_WARP_OUT_TIME          = 0.5f;        //出現のワープ時間

    /// <summary>
    /// Range for the random z of each side move. Random.Range(ATK_POS_Z2, ATK_POS_Z1) is used, so
    /// Z2 is the lower bound and Z1 the upper.
    /// </summary>
    public float ATK_POS_Z1                 = 40.0f;        //最大位置　前
    public float ATK_POS_Z2                 = 20.0f;        //最大位置　後

    /// <summary>
    /// Side moves pass this speed as both speed arguments of SetTargetEnemy. Each move is capped at
    /// ATK01_RANDOM_MOVE_TIME seconds, then the enemy hovers for ATK01_RANDOM_MOVE_WAIT seconds.
    /// </summary>
    public float ATK01_RANDOM_MOVE_SPD      = 4.0f;
    public float ATK01_RANDOM_MOVE_TIME     = 2.0f;
    public float ATK01_RANDOM_MOVE_WAIT     = 0.5f;

    /// <summary>
    /// Lifetime given to the acid bullet and the speed multiplier used while circling.
    /// </summary>
    public float ATK02_ACID_LIFE_TIME       = 7.0f;
    public float ATK02_CIRCLE_SPD_COEFFICIENT = 1.5f;

    /// <summary>
    /// Full Animator state paths. checkCurrentAnimation compares them with IsName on layer 0 to
    /// tell which motion is playing.
    /// </summary>
    public string ATK01_RUSH_MOTION_MECANIM_NAME = "Base Layer.Attack001_00";
    public string ATK02_ACID_MOTION_MECANIM_NAME = "Base Layer.Attack002_02";
    public string ATK02_CHARGE_MOTION_MECANIM_NAME = "Base Layer.Attack002_01";
    public string ATK_HOVERING_MOTION_MECANIM_NAME = "Base Layer.Hovering";
    public string ATK_RUN_MOTION_MECANIM_NAME = "Base Layer.Run_Normal";

    public float POS_Z_LIMIT = -10.0f;

    /// <summary>
    /// Cleared at the start of the rush and the acid attack. Set again in ActionDisappear and when
    /// the acid attack is interrupted.
    /// </summary>
    public bool m_DamageMotionEnable = true;//このフラグの間はダメージを受けたらダメージ演出を実行する。

    //演出
    public cMakeMap m_MakeMap;

    /// <summary>
    /// Prefabs shared by all instances. m_Loaded makes repeated preload calls do nothing until
    /// unload resets it.
    /// </summary>
    private static bool m_Loaded = false;
    private static GameObject m_SeObjOrg = null;
    private static GameObject m_InEffect00Org = null;
    private static GameObject m_RushEffect00Org = null;
    private static GameObject m_AcidChargeEffectOrg = null;
    private static GameObject m_AcidShootOutEffectOrg = null;

    /// <summary>
    /// Object that carries the cChaseAudioClip. It is set only in Start when the sound prefab
    /// exists; while it is null, PlayAudio and StopAudio do nothing.
    /// </summary>
    private GameObject m_SeBody = null;

    /// <summary>
    /// Looked up in Awake and looked up again in Start.
    /// </summary>
    public Animator m_Anim;//アニメーションスピードを取るため。

    public cChaseEnemy060 m_Enemy;

    /// <summary>
    /// Effect handles owned by this instance. A non-null handle marks the effect as alive, and the
    /// start methods check it so they don't spawn duplicates.
    /// </summary>
    private GameObject m_rushEffect = null;
    private GameObject m_acidChargeEffect00 = null;
    private GameObject m_acidEffect00 = null;
    private GameObject m_acidEffect01 = null;

    /// <summary>
    /// m_X and m_Z are grid coordinates rebuilt in each Update from the collision position divided
    /// by the scales. With a lane size of 1.5, a collision x of 3.0 gives m_X = 2. m_Y is a height
    /// changed only by ActionMoveHeight and used as an offset for effects and bullets.
    /// </summary>
    public float m_X;
    public float m_Y;
    public float m_Z;

    /// <summary>
    /// Filled in Start from m_MakeMap. Update returns before dividing by them when m_MakeMap is
    /// null.
    /// </summary>
    private float m_ScaleX;
    private float m_ScaleZ;

    /// <summary>
    /// Yaw in degrees of the "control" child, kept within [-180, 180]. aimForTargetAngle lerps from
    /// it, and calculateAttackDirection turns it into the rush direction.
    /// </summary>
    private float m_LastYDeg;

    /// <summary>
    /// cEnemyでのXZ位置は45x45で扱うため変更。それを実位置X,Zに乗算して適応させる。
    /// </summary>
    private void ResetCollision2D()
    {
        // Reverses the division in Update: grid coordinates are multiplied back into collision
        // space, with the grid z written into the collision object's y.
        m_Enemy.Collision2D.transform.position = new Vector3(m_X*m_ScaleX, m_Z*m_ScaleZ, 0.0f);
    }

    /// <summary>
    /// Loads each prefab once. It must run before an instance reaches ActionAppear, which
    /// instantiates m_InEffect00Org directly.
    /// </summary>
    public static void preload()
    {
        if (!m_Loaded)
        {
            m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;

            m_InEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_S_00.prefab") as GameObject;

            m_RushEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne015_001/Eff_ne015_001_Rush_00.prefab") as GameObject;
            m_AcidChargeEffectOrg = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne015_001/Eff_ne015_001_ShotOut_01.prefab") as GameObject;
            m_AcidShootOutEffectOrg = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne015_001/Eff_ne015_001_ShotOut_00.prefab") as GameObject;

            m_Loaded = true;
        }
    }
    /// <summary>
    /// Drops the shared prefab references and resets m_Loaded, so the next preload loads them
    /// again.
    /// </summary>
    public static void unload()
    {
        m_SeObjOrg = null;
        m_InEffect00Org = null;
        m_RushEffect00Org = null;
        m_AcidChargeEffectOrg = null;
        m_AcidShootOutEffectOrg = null;

        m_Loaded = false;
    }

    //暫定 敵を強制的に動きを止める要素がある場合はこれを呼ぶ。
    private bool checkStopEnemyUpdate()
    {
        //リスポーン演出時 すべての動きを止める
        if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing())
        {
            // While m_MakeMap reports its closing race state, every script and effect halts.
            return true;
        }

        if (m_Enemy == null)
        {
            return true;
        }
        // A dead enemy starts ActionDead on every call, and this check runs many times per frame.
        // Only the first run acts, because ActionDead sets m_deadedEnemy before its first yield
        // and later runs return at once.
        if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
        {
            StartCoroutine(ActionDead());
            return true;
        }
        // A falling enemy stops its script without the death sequence.
        if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL)
        {
            return true;
        }

        return false;
    }

    public void PlayAudio(string str, GameObject targetObj = null)
    {
        if (m_SeBody != null)
        {
            // The component is looked up again on every call rather than cached.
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
            if (audio != null)
            {
                audio.StopAudio(str);
            }
        }
    }

    /// <summary>
    /// Guard shared by every ActionDead run; it is never reset here.
    /// </summary>
    private bool m_deadedEnemy = false;
    private IEnumerator ActionDead()
    {
        if (m_deadedEnemy) {
            yield break;
        }
        // Targeting is switched off so that the zero direction set below is not overridden by a
        // move target.
        stopAllEffects();
        m_deadedEnemy = true;
        m_Enemy.Move2D.m_UseTarget = false;

        float time1 = 1.0f;
        // Holds the enemy still for about one second of frame time, about 60 frames at 60 fps,
        // then moves it to AI_STATE_KILL.
        while (true) {
            if (time1 <= 0.0f) {
                break;
            }
            time1 = time1 - Time.deltaTime;

            m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
            yield return 0;
        }

        m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
        // AI_STATE_KILL is the same end state that both attack scripts set when they finish
        // normally.
        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;

        yield return 0;
    }
    /// <summary>
    /// setAnimationHoveringDelay restarts its one-second timer whenever it finds this true, and
    /// clears it.
    /// </summary>
    private bool m_damaged = false;
    /// <summary>
    /// Every loop nests this coroutine. When none of the three conditions holds, it costs exactly
    /// one frame. Otherwise it blocks until wall hit, freeze and suction have all cleared. After a
    /// wall hit it also lowers the enemy to height -1 and then restores the old height over one
    /// second.
    /// </summary>
    private IEnumerator CheckFreeze()
    {
        if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
        {
            // Both values are captured up front, because m_WallAttacked must already be false for
            // the wait loop to end.
            bool wallAttacked = m_Enemy.m_WallAttacked;
            float mem_Y = m_Y;
            if (wallAttacked) {
                // Started without yield, so the drop runs alongside the wait below. The
                // return-height call later queues behind it through workingMoveHeight.
                StartCoroutine(ActionMoveHeight(-1.0f, 0.5f));
            }
            while (true)
            {
                if (!m_Enemy.m_WallAttacked && m_Enemy.FreezeCount <= 0.0f  && m_Enemy.SuctionCount <= 0.0f) {
                    break;
                }
                //固まっている間
                if (checkStopEnemyUpdate()) { yield break; }
                yield return 0;
            }
            //壁に当たっている場合はもとの高さに戻る。
            if (wallAttacked) {
                yield return StartCoroutine(ActionMoveHeight(mem_Y, 1.0f));
                //死んだら死亡状態に遷移してここから抜ける。
                if (m_Enemy.CurrentHP == 0) {
                    yield return StartCoroutine(ActionDead());
                    yield break;
                }
            }
        }
        // This one-frame yield paces every caller loop whose only yield is the nested CheckFreeze,
        // such as ActionWait and ActionDisappear.
        yield return 0;
    }


    //汎用 アニメーションパラメータ設定
    public void SetAnimationParameter(string stateName, bool value)
    {
        if (m_Anim == null) {
            return;
        }

        // When the damage bool is set while the hovering state is playing, the hovering bool is
        // set true first as well.
        if (stateName == STATE_DAMAGE) {
            if (checkCurrentAnimation(ATK_HOVERING_MOTION_MECANIM_NAME)) {
                m_Anim.SetBool(STATE_HOVERING, true);
            }
        }
        m_Anim.SetBool(stateName, value);
    }

    //ホバリングアニメーションを設定。パラメータを直接Trueにすると切り替わり時にフリーズするので
    private void setAnimationHovering()
    {
        if ( ! checkCurrentAnimation(ATK_HOVERING_MOTION_MECANIM_NAME))
        {
            SetAnimationParameter(STATE_HOVERING, true);
        }
    }
    //ランアニメーションを設定。パラメータを直接Trueにすると切り替わり時にフリーズするので
    private void setAnimationRun()
    {
        // STATE_MOVE holds the same parameter name as STATE_HOVERING, so this sets that shared
        // bool, and only while the hovering state is playing.
        if (checkCurrentAnimation(ATK_HOVERING_MOTION_MECANIM_NAME))
        {
            SetAnimationParameter(STATE_MOVE, true);
        }
    }
    //しばらくハバリングアニメーションを設定しないコルーチン
    private IEnumerator setAnimationHoveringDelay()
    {
        // Hovering is set only after one full second passes without m_damaged being raised. Each
        // time it is raised, the countdown starts over from TIME_MAX.
        const float TIME_MAX = 1.0f;
        float timer = TIME_MAX;
        while (timer > 0)
        {
            timer -= Time.deltaTime;
            if (m_damaged)
            {
                m_damaged = false;
                timer = TIME_MAX;
            }
            yield return 0;
        }
        setAnimationHovering();
    }


    //汎用 エフェクト自殺処理
    private void EffectStop(GameObject effect)
    {
        if (effect == null) {	//エフェクトはあるはずなので、ない場合は何もせずに返す。
            return;
        }
		//指定したエフェクトの子を取得していき、
		Eff_EnemyEffFade[] EffChild = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		//自殺　エフェクトをループする場合は再生終了しない場合がある。 
		foreach (Eff_EnemyEffFade child in EffChild) {
			// Only sets m_EffStop on each Eff_EnemyEffFade in the hierarchy; the object is neither
			// destroyed nor unreferenced here.
			child.m_EffStop = true;
		}
    }

    //突進攻撃時のシュート演出
    private void createRushShootOutEffect()
    {
        // A new E0602 bullet is created at the current grid position and registered with the map
        // on every call. startRushEffect calls this once per rush, before its own duplicate guard.
        cChaseBulletE0602 shootOut0602 = new cChaseBulletE0602 (m_MakeMap.gameObject);
        if (shootOut0602 == null) {
            return;
        }
        GameObject instance0602 = shootOut0602.EntryDirect (m_MakeMap.transform, m_X, m_Y, m_Z);
        if (instance0602 == null) {
            shootOut0602 = null;
            return;
        }
        instance0602.SetActive (true);
        m_MakeMap.AddBullets (shootOut0602);

    }

    //突進攻撃時のエフェクトを作る（親はthis.transform）
    private void startRushEffect()
    {
        //シュート演出の作成
        createRushShootOutEffect();

        if (m_rushEffect != null) {
            return;
        }
        if (m_RushEffect00Org == null) {
            Logger.error("RushEffect is null.");
            return;
        }
        // Spawned at the enemy's control transform with its position and rotation.
        m_rushEffect = Instantiate(m_RushEffect00Org, m_Enemy.GetControlTransform().position,  m_Enemy.GetControlTransform().rotation) as GameObject;
        //	enemyのY回転角度の逆側なので、180度外側に向ける
        m_rushEffect.transform.localEulerAngles = new Vector3(0.0f, m_rushEffect.transform.localEulerAngles.y + 180.0f, 0.0f);
        //エフェクト追加オフセット
        m_rushEffect.transform.localPosition += new Vector3(0.0f, 1.2f, 0.0f);
        // Setting the parent keeps the world pose. The +1.2 applied before this step was therefore
        // an offset in world y.
        m_rushEffect.transform.parent = transform;
        cChaseAttackInfo chase = m_rushEffect.AddComponent<cChaseAttackInfo>();
        chase.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_060_ATTACK1;
        // The cChaseAttackInfo component carries the attack kind and a deceleration value on the
        // effect object.
        chase.m_SpeedDeceleration = 10.0f;//アクセル
    }
    //突進攻撃時のエフェクトを消す
    private void stopRushEffect()
    {
        if (m_rushEffect == null) {
            return;
        }
        Destroy(m_rushEffect);
        m_rushEffect = null;
    }

    //酸吐き際のチャージエフェクト生成
    private void startAcidChargeEffect()
    {
        // At most one charge effect exists. Because stopAcidChargeEffect only fades it and keeps
        // the handle, a charge effect is created at most once per enemy.
        if (m_AcidChargeEffectOrg == null || m_acidChargeEffect00 != null) {
            return;
        }
        m_acidChargeEffect00 = Instantiate(m_AcidChargeEffectOrg, m_Enemy.GetControlTransform().position, Quaternion.identity) as GameObject;
        // The effect has no parent yet, so this moves it 2.5 units up in world space.
        m_acidChargeEffect00.transform.localPosition += new Vector3(0,2.5f,0);
        m_acidChargeEffect00.transform.parent = transform;
    }

    //酸吐き際のチャージエフェクト削除
    private void stopAcidChargeEffect()
    {
        if (m_acidChargeEffect00 == null) {
            return;
        }
        // Fades the effect through EffectStop and leaves m_acidChargeEffect00 set.
        EffectStop(m_acidChargeEffect00);
    }

    //酸吐き際のエフェクト生成
    private void startAcidEffects()
    {
        //酸エフェクトを作る
        if (m_acidEffect00 == null) {
            cChaseBulletE0601 chase = new cChaseBulletE0601(m_MakeMap.gameObject);
            if (chase == null) {
                return;
            }
            // The bullet receives the enemy's control angles.
            chase.BULLET_ANGLE = m_Enemy.GetControlTransform().localEulerAngles;	//	角度がいるようだ。
            // Despite its name, yDeg holds radians after this multiplication.
            float yDeg = m_Enemy.GetControlTransform().localEulerAngles.y * Mathf.Deg2Rad;	//Deg→Rad変換
            chase.BULLET_DIRECTION.x = (m_MakeMap.GetPlayerX() - m_X) * m_ScaleX;
            chase.BULLET_DIRECTION.y = 0.0f;
            chase.BULLET_DIRECTION.z = (m_MakeMap.GetPlayerZ() - m_Z) * m_ScaleZ;
            chase.m_ScaleX = m_ScaleX;
            chase.m_ScaleZ = m_ScaleZ;
            chase.BULLET_DIRECTION.Normalize();
            chase.ATK02_POISON_RATE = ATK02_POISON_RATE;
            chase.ATK02_POISON_SLIP_DAMAGE = ATK02_POISON_SLIP_DAMAGE;
            chase.ATK02_POISON_SLIP_INTERVAL = ATK02_POISON_SLIP_INTERVAL;
            chase.ATK02_POISON_SLIP_TIME = ATK02_POISON_SLIP_TIME;
            // This assignment sets the final bullet direction from the facing yaw, the same
            // formula as calculateAttackDirection. A yaw of 0 gives (0,0,-1); a yaw of 90 gives
            // (-1,0,0).
            chase.BULLET_DIRECTION = new UnityEngine.Vector3(-Mathf.Sin(yDeg), 0.0f, -Mathf.Cos(yDeg));
            chase.BULLET_SPEED = ATK02_ACID_MOVE_SPD;
            chase.LIFE_TIME = ATK02_ACID_LIFE_TIME;
            // The bullet spawns one unit above m_Y. If EntryDirect returns null, nothing is
            // registered and the handle stays null, so a later call would try again.
            m_acidEffect00 = chase.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y + 1.0f, m_Z);
            if (m_acidEffect00 == null) {
                chase = null;
                return;
            }
            m_MakeMap.AddBullets(chase);
        }
        //打ち出し後酸エフェクトを作る
        if (m_acidEffect01 == null && m_AcidShootOutEffectOrg != null) {
            m_acidEffect01 = Instantiate(m_AcidShootOutEffectOrg, transform.position,  transform.rotation) as GameObject;
            //エフェクト追加オフセット
            m_acidEffect01.transform.localPosition += new Vector3(0.0f, 1.5f, 0.0f);
            m_acidEffect01.transform.parent = transform;
			m_acidEffect01.transform.FindChild("control").localEulerAngles = m_Enemy.GetControlTransform().localEulerAngles;
        }
    }

    //酸エフェクトを消す
    private void stopAcidEffects()
    {
        // The bullet object is destroyed directly even though it was also registered with the map
        // through AddBullets.
        if (m_acidEffect00 != null) {
            Destroy(m_acidEffect00);
            m_acidEffect00 = null;
        }
        if (m_acidEffect01 != null) {
            Destroy(m_acidEffect01);
            m_acidEffect01 = null;
        }
    }

    //全てのエフェクトを消す
    private void stopAllEffects()
    {
        // Runs when ActionDead starts and on every Update frame while a stop condition holds.
        stopRushEffect();
        stopAcidChargeEffect();
        stopAcidEffects();
    }


    #region　演出
    //出現演出
    private IEnumerator ActionAppear()
    {
        // Collision is enabled before the HP check, so a dead enemy still has it on while
        // ActionDead runs.
        m_Enemy.SetCollision2D(true);

        if (m_Enemy.CurrentHP == 0)
        {
            yield return StartCoroutine(ActionDead());
            yield break;
        }

        m_Enemy.SetUniqueFadeIn(true);
        yield return 0;

        //作成演出
        GameObject effectobj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
        // The fade-in effect is raised by the current height m_Y.
        effectobj.transform.position = new Vector3(effectobj.transform.position.x, effectobj.transform.position.y + m_Y, effectobj.transform.position.z);
        effectobj.transform.parent = gameObject.transform;

        PlayAudio(SE_APPEAR);

        SetAnimationParameter(STATE_APPEAR, true);

        // Each pass subtracts one frame's deltaTime and then nests CheckFreeze. Time spent frozen
        // is not subtracted, so 0.5 seconds means about 30 unfrozen passes at 60 fps.
        float timer = ATK_WARP_OUT_TIME;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            yield return StartCoroutine(CheckFreeze());
            if (m_Enemy.CurrentHP == 0)
            {
                yield return StartCoroutine(ActionDead());
                yield break;
            }
        }
    }

    /// <summary>
    /// Moves m_Y linearly to targetHeight over time seconds, one run at a time. With m_Y 0, target
    /// -1 and time 0.5, add is -2 per second. The clamps stop an overshoot on the last frame, and
    /// the final assignment lands exactly on the target.
    /// </summary>
    private IEnumerator ActionMoveHeight(float targetHeight, float time)
    {
        while (workingMoveHeight) {
            yield return 0;
        }
        workingMoveHeight = true;
        // Both callers pass a nonzero time, 0.5 or 1.0.
        float add = (targetHeight - m_Y) / time;
        float timer = time;
        while (timer > 0.0f)	{
            timer -= Time.deltaTime;
            if (m_Enemy.CurrentHP == 0)
            {
                yield break;
            }
            m_Y += add*Time.deltaTime;

            if (add > 0.0f  && m_Y > targetHeight) {
                m_Y = targetHeight;
            }
            if (add < 0.0f && m_Y < targetHeight) {
                m_Y = targetHeight;
            }
            yield return 0;
        }
        m_Y = targetHeight;
        workingMoveHeight = false;
    }
    private bool workingMoveHeight = false;

    //指定したアニメーションとか、ベースレイヤーでアニメーション中か
    private bool checkCurrentAnimation(string animationName)
    {
        // Without an Animator every state test passes, so loops that wait for a motion to start
        // end at once.
        if (m_Anim == null) {
            return true;
        } 
        return m_Anim.GetCurrentAnimatorStateInfo(0).IsName(animationName);
    }

    //currentAnimの場所を攻撃としたアングルを出力する。
    private Vector3 calculateAttackDirection()
    {
        // Builds a unit direction from m_LastYDeg. A yaw of 0 gives (0,0,-1), so an unturned enemy
        // faces toward lower z.
        Vector3 attackDirection = new Vector3();
        float yDeg = m_LastYDeg * Mathf.Deg2Rad;	//Deg→Rad変換
        attackDirection.x = -Mathf.Sin(yDeg);
        attackDirection.z = -Mathf.Cos(yDeg);
        return attackDirection;
    }

    //設定の秒数まち続ける
    private IEnumerator ActionWait(float waitTime, bool aimmingEnable)
    {
        // Each pass optionally turns toward the player and then nests CheckFreeze.
        float timer = waitTime;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
			if (aimmingEnable) {
				aimForPlayerDirection ();
			}
            yield return StartCoroutine(CheckFreeze());

            if (checkStopEnemyUpdate())	{ yield break; } 

        }
    }

    /// <summary>
    /// Returns one of four diagonal yaws. A target at greater x gives -45 and any other x gives 45.
    /// A target at greater z widens that by 90, to -135 or 135. For example, a target at greater x
    /// and greater z gives -135.
    /// </summary>
    private float calculateAimAngle(float x, float y) {
		float angle = 0.0f;
		if (x - m_X > 0.0f) {
			angle = -45.0f;
		}else{
			angle = 45.0f;
		}
		if (y - m_Z > 0.0f) {
			if (angle > 0.0f) {
				angle += 90.0f;
			}else {
				angle -= 90.0f;
			}
		}
		return angle;
    }

    //左右のランダムな位置へ移動し、設定の秒まち続ける
    private IEnumerator ActionMoveToSide()
    {
        // Picks x on the opposite side of the lane. For m_X < 0 it picks from [0.5, 2.0].
        // Otherwise it picks -2.5 + [0.5, 2.0], which is [-2.0, -0.5], so m_X = 0 moves left.
        float x = (m_X < 0 ? 0.0f : -2.5f) + UnityEngine.Random.Range(0.5f, 2.0f);
        float z = UnityEngine.Random.Range(ATK_POS_Z2, ATK_POS_Z1);

        //設定の秒移動
        float timer = ATK01_RANDOM_MOVE_TIME;
		setAnimationRun ();
		while (timer > 0.0f) {
			// Uses Manhattan distance in grid units. Once within 1.0, the enemy stops, hovers,
			// faces the player and leaves the loop early, before the time cap.
			if (Mathf.Abs(x - m_X) + Mathf.Abs(z - m_Z) > 1.0f) {
				aimForTargetAngle (calculateAimAngle (x,z));
			} else {
				setAnimationHovering ();
				aimForPlayerDirection ();
				m_Enemy.Move2D.SetDirection (0.0f, 0.0f);
				m_Enemy.Move2D.m_UseTarget = false;
				break;
			}
			// The move target is set again on every frame of the move.
			m_Enemy.Move2D.SetTargetEnemy(x,z, ATK01_RANDOM_MOVE_SPD, ATK01_RANDOM_MOVE_SPD);
			timer -= Time.deltaTime;

			if (checkStopEnemyUpdate())
			{
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

        //待つ
        timer = ATK01_RANDOM_MOVE_WAIT;
        // After moving, the enemy hovers and faces the player for ATK01_RANDOM_MOVE_WAIT seconds.
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
			setAnimationHovering ();
			aimForPlayerDirection ();

            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }
    }

    //左右移動を繰り返す処理
    private IEnumerator ActionMoveFromSideToSide(int warpNum)
    {
        // Each round fully finishes its move and wait before the next round starts.
        for (int i = 0; i < warpNum; ++i)
        {
            yield return StartCoroutine(ActionMoveToSide());

            if (checkStopEnemyUpdate()) { yield break; }
        }
    }

    //攻撃演出
    private IEnumerator ActionRush()
    {
        // Collision is switched off and the damage bool is cleared before the rush bool is set.
        m_DamageMotionEnable = false;

        m_Enemy.SetCollision2D(false);
        SetAnimationParameter(STATE_DAMAGE, false);
        SetAnimationParameter(STATE_RUSH, true);

        //アニメが始まるまで回す
        while (!checkCurrentAnimation(ATK01_RUSH_MOTION_MECANIM_NAME))
        {
            if (checkCurrentAnimation (ATK_RUN_MOTION_MECANIM_NAME)) {
                setAnimationHovering();
            }
            aimForPlayerDirection();

            if (checkStopEnemyUpdate()) { yield break; }

            if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
            {
                SetAnimationParameter(STATE_RUSH, false);
                SetAnimationParameter(STATE_DAMAGE, true);
                yield return StartCoroutine(CheckFreeze());
                yield return StartCoroutine(ActionDisappear(ATK01_WAIT2));
                yield break;
            }
            yield return 0;
        }
        //0.35秒合図を出す
        float timer = 0.35f;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            aimForPlayerDirection();

            if (checkStopEnemyUpdate()) { yield break; }

            if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
            {
                SetAnimationParameter(STATE_DAMAGE, true);
                yield return StartCoroutine(CheckFreeze());
                yield return StartCoroutine(ActionDisappear(ATK01_WAIT2));
                yield break;
            }
            yield return 0;
        }
        //合図が終了したら突進開始
        Vector3 attackDir = calculateAttackDirection();

        // Half-width of the road in grid x. The rush ends as a wall hit once the enemy passes it
        // in the direction it is travelling.
        const float RANGE_ROAD_WIDTH = 2.49f;
        //突進時のエフェクト生成
        startRushEffect();
        PlayAudio(SE_RUSH);

        // The rush continues each frame until m_Z drops to 12 or below, re-applying direction and
        // speed on every frame.
        while (m_Z > 12.0f)
        {
            m_Enemy.Move2D.SetDirection(attackDir.x, attackDir.z);
            m_Enemy.Move2D.SetSpeed(ATK01_ATK_SPEED);

            if (checkStopEnemyUpdate())
            {
                stopRushEffect();
                StopAudio(SE_RUSH);
                yield break;
            }

            // For example, with attackDir.x = 0.3 and m_X = 2.5 > 2.49, the enemy stops, plays the
            // wall-hit motion and fades out.
            if ((attackDir.x > 0.0f && m_X > RANGE_ROAD_WIDTH) ||
                (attackDir.x < 0.0f && m_X < -RANGE_ROAD_WIDTH))
            {
                m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
                m_Enemy.SetCollision2D(false);
                //突進時のエフェクト削除
                stopRushEffect();
                StopAudio(SE_RUSH);
                SetAnimationParameter(STATE_HIT_WALL, true);
                yield return StartCoroutine(ActionDisappear(ATK01_WAIT2));
                yield break;
            }

            // An interruption mid-rush stops movement, the effect and the sound, plays the damage
            // motion, waits for the freeze to clear and fades out.
            if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
            {
                m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
                m_Enemy.SetCollision2D(false);
                //突進時のエフェクト削除
                stopRushEffect();
                StopAudio(SE_RUSH);
                SetAnimationParameter(STATE_DAMAGE, true);
                yield return StartCoroutine(CheckFreeze());
                yield return StartCoroutine(ActionDisappear(ATK01_WAIT2));
                yield break;
            }

            yield return 0;
        }
        yield return 0;
    }

    //見えなくなる処理
    private IEnumerator ActionDisappear(float waitTime)
    {
        // Damage reactions are switched back on for the hover before fading.
        m_DamageMotionEnable = true;

        float timer = waitTime;
        while (timer > 0.0f)
        {
            // Hovers and faces the player for waitTime seconds; frozen time is not counted.
            setAnimationHovering();

            timer -= Time.deltaTime;
            aimForPlayerDirection();

            //リスポーン演出時
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        // Turns the fade-in off, then holds one more second with the same stop and freeze checks
        // before the caller sets KILL.
        m_Enemy.SetUniqueFadeIn(false);

        //1秒止めて
        timer = 1.0f;
        while (timer > 0f)
        {
            timer -= Time.deltaTime;
            //リスポーン演出時
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }
    }

    //攻撃演出１
    private IEnumerator ActionAttack1()
    {
        //設定
        m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;

        //出現
        yield return StartCoroutine(ActionAppear());

        if (checkStopEnemyUpdate()) { yield break; }

        //しばらく待ち
        yield return StartCoroutine(ActionWait(ATK01_WAIT1, true));

        if (checkStopEnemyUpdate()) { yield break; }

        //左右移動
        yield return StartCoroutine(ActionMoveFromSideToSide(ATK01_WARP_NUM));

        if (checkStopEnemyUpdate()) { yield break; }

        //突進演出(突進後死んで強制消去has型不明)
        yield return StartCoroutine(ActionRush());

        if (checkStopEnemyUpdate())
        {
            yield break;
        }

        // Reached after any rush outcome that did not trip a stop condition: reaching z 12,
        // hitting the edge, or being interrupted.
        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }

    //プレイヤーの位置に一定距離に達するまで紆余曲折しながら動く。
    private bool setMoveSpeedForPlayer(float minimumDistance, float speedValue)
    {
        // Distances are in scaled units. A player 2 grid x away with a lane size of 1.5 is 3.0
        // units away. Within minimumDistance the speed is zeroed and false ends the caller's loop.
        float moveX = (m_MakeMap.GetPlayerX() - m_X) * m_ScaleX;
        float moveZ = (m_MakeMap.GetPlayerZ() - m_Z) * m_ScaleZ;
        float dist = Mathf.Sqrt(moveX*moveX+moveZ*moveZ);
        if (dist < minimumDistance) {
            m_Enemy.Move2D.SetSpeed(0.0f);
            return false;
        }
        m_Enemy.Move2D.SetDirection(moveX, moveZ);
        m_Enemy.Move2D.SetSpeed(speedValue);
        aimForPlayerDirection();
        return true;
    }

    //擬態のままプレイヤーに向かって移動する演出
    private IEnumerator ActionMoveForPlayer()
    {
        // STATE_MOVE sets the shared hovering bool.
        SetAnimationParameter(STATE_MOVE, true);

        // Each true result has already set direction, speed and aim for this frame.
        while (setMoveSpeedForPlayer(ATK02_PLAYER_DIST, ATK02_MOVE_SPD1))
        {
            aimForPlayerDirection();

            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }
    }

    //擬態のままプレイヤーの周りをぐるぐるする
    private void setMoveSpeedToCirclePlayer()
    {
        // toVec is the unit direction from the player to the enemy. The target is the point on the
        // ring of radius ATK02_PLAYER_DIST, and the move direction is the tangent (z, -x) plus a
        // pull toward that point. With the enemy 3 units along +x of the player, scale 1 and
        // radius 1, the direction is (-2, -1).
        float moveX = (m_X - m_MakeMap.GetPlayerX()) * m_ScaleX;
        float moveZ = (m_Z - m_MakeMap.GetPlayerZ()) * m_ScaleZ;
        Vector3 toVec = new Vector3(moveX, 0.0f, moveZ);
        toVec.Normalize();
        float targetX = m_MakeMap.GetPlayerX() * m_ScaleX + toVec.x * ATK02_PLAYER_DIST;
        float targetZ = m_MakeMap.GetPlayerZ() * m_ScaleZ + toVec.z * ATK02_PLAYER_DIST;
        float circleX = toVec.z + targetX - m_X * m_ScaleX;
        float circleZ = -toVec.x + targetZ - m_Z * m_ScaleZ;
        m_Enemy.Move2D.SetDirection(circleX, circleZ);
        // With the default values, the circling speed is 1.0 × 1.5 = 1.5.
        m_Enemy.Move2D.SetSpeed(ATK02_MOVE_SPD1*ATK02_CIRCLE_SPD_COEFFICIENT);
    }
    private IEnumerator ActionCirclePlayer()
    {
        // Collision stays off while circling.
        m_Enemy.SetCollision2D(false);
        setAnimationHovering();

        float timer = ATK02_SPIN_STOP_TIME;
        while (timer > 0.0f)
        {
            aimForPlayerDirection();
            setMoveSpeedToCirclePlayer();
            timer -= Time.deltaTime;

            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }
    }

    //酸を吐くに移動する処理
    private void setMoveSpeedToKeepPlayerDistance(float keepDistance)
    {
        float playerX = m_MakeMap.GetPlayerX();
        float playerZ = m_MakeMap.GetPlayerZ();
        float moveX = (m_X - playerX) * m_ScaleX;
        float moveZ = (m_Z - playerZ) * m_ScaleZ;
        Vector3 toVec = new Vector3(moveX, 0.0f, moveZ);
        // Speed falls off near the ring. At a distance of 1.3 with a keep distance of 1, the speed
        // is 0.3 × ATK02_MOVE_SPD1; any gap of 1 or more uses full speed.
        float moveSpeedCoefficient = Mathf.Min(1.0f, Mathf.Abs(toVec.magnitude - keepDistance));
        toVec.Normalize();
        // Direction from the enemy to the point on the ring in line with the player.
        float targetX = playerX * m_ScaleX + toVec.x * keepDistance - m_X * m_ScaleX;
        float targetZ = playerZ * m_ScaleZ + toVec.z * keepDistance - m_Z * m_ScaleZ;
        m_Enemy.Move2D.SetDirection(targetX, targetZ);
        m_Enemy.Move2D.SetSpeed(moveSpeedCoefficient * ATK02_MOVE_SPD1);
    }

    private IEnumerator actionAcid()
    {
        m_DamageMotionEnable = false;

        setAnimationHovering();
        SetAnimationParameter(STATE_DAMAGE, false);
        SetAnimationParameter(STATE_ACID, true);
        PlayAudio(SE_ACID_CHARGE);

        // Targeting is turned off so that direction-based movement applies during the charge.
        m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
        m_Enemy.Move2D.m_UseTarget = false;
        //溜め演出
        float timer = ATK02_CHARGE_TIME;
        // Holds range, faces the player and spawns the charge effect once the charge motion plays.
        // Only a wall hit cancels the charge; freeze and suction just pause it through
        // CheckFreeze.
        while (timer > 0.0f)
        {
            if (checkCurrentAnimation(ATK_RUN_MOTION_MECANIM_NAME)) {
                setAnimationHovering();
            }
            if (checkCurrentAnimation(ATK02_CHARGE_MOTION_MECANIM_NAME))
            {
                startAcidChargeEffect();
            }
            aimForPlayerDirection();
            timer -= Time.deltaTime;
            setMoveSpeedToKeepPlayerDistance(ATK02_PLAYER_DIST);

            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            if (m_Enemy.m_WallAttacked)
            {
                stopAcidChargeEffect();
                m_DamageMotionEnable = true;
                SetAnimationParameter(STATE_DAMAGE, true);
                yield return StartCoroutine(CheckFreeze());
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }

        // After a full charge, the sound and charge effect stop, movement halts and the acid bool
        // is cleared.
        StopAudio(SE_ACID_CHARGE);

        stopAcidChargeEffect();

        m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
        m_Enemy.Move2D.m_UseTarget = false;

        SetAnimationParameter(STATE_ACID, false);

        //アニメが始まるまで回す
        while (!checkCurrentAnimation(ATK02_ACID_MOTION_MECANIM_NAME))
        {
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
            {
                m_DamageMotionEnable = true;
                SetAnimationParameter(STATE_DAMAGE, true);
                yield return StartCoroutine(CheckFreeze());
                yield break;
            }
            yield return 0;
        }

        startAcidEffects();

        // Two seconds pass after the spit before the script continues to disappear.
        timer = 2.0f;
        while (timer > 0.0f)
        {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate())
            {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }
    }

    //攻撃演出２
    private IEnumerator ActionAttack2()
    {
        //設定
        m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2;

        //出現
        yield return StartCoroutine(ActionAppear());

        if (checkStopEnemyUpdate()) { yield break; }

        //擬態しながらプレイヤー近くに移動
        yield return StartCoroutine(ActionMoveForPlayer());

        if (checkStopEnemyUpdate()) { yield break; }

        //しばらく周りをまわる
        yield return StartCoroutine(ActionCirclePlayer());

        if (checkStopEnemyUpdate()) { yield break; }

        yield return StartCoroutine(actionAcid());

        if (checkStopEnemyUpdate()) { yield break; }

        //攻撃演出(攻撃後死んで強制消去has型不明)
        yield return StartCoroutine(ActionDisappear(ATK02_WAIT_TIME));

        if (checkStopEnemyUpdate()) { yield break; }
        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }
    #endregion

    //特定の角度へ向く
    void aimForTargetAngle(float yDeg)
    {
        // Moves the yaw a fraction 15 × deltaTime toward the target, at most all the way. The
        // target is first unwrapped so that the turn takes the short way. With last 170 and target
        // -170, the target becomes 190, and at 60 fps the lerp gives 175. A result outside [-180,
        // 180] is wrapped back.
        const float AIM_SPEED = 15.0f;
        if (yDeg > (m_LastYDeg + 180.0f)) {
            yDeg -= 360.0f;
        }else if (yDeg < (m_LastYDeg - 180.0f)) {
            yDeg += 360.0f;
        }
        yDeg = Mathf.Lerp(m_LastYDeg, yDeg, Mathf.Clamp01(AIM_SPEED * Time.deltaTime));
        if (yDeg > 180.0f) {
            yDeg -= 360.0f;
        }else if (yDeg < -180.0f) {
            yDeg += 360.0f;
        }
        m_LastYDeg = yDeg;
        // Only the "control" child rotates; the root transform keeps its rotation.
        transform.FindChild("control").localRotation = Quaternion.Euler(0.0f, yDeg, 0.0f);
    }

    //特定の場所へ向く
    void aimForTargetDirection(Vector3 target) {
        // The target is converted into local space. A point straight along local -z gives yaw 0;
        // one along local +x gives -90. This matches calculateAttackDirection, where yaw -90
        // points along +x.
        Vector3 toLocal = transform.InverseTransformPoint(target);
        float yDeg = -Mathf.Atan2(toLocal.x, -toLocal.z) * Mathf.Rad2Deg;
        aimForTargetAngle(yDeg);
    }

    void aimForPlayerDirection()
    {
        aimForTargetDirection(m_MakeMap.GetPlayer().transform.position);
    }

    #region 本体処理
    //開始演出
    private IEnumerator StartAction()
    {
		// Waits one frame, plays the appear sound and waits 0.2 seconds before the move sound. It
		// then marks the enemy visible for lock-on.
		yield return 0;
        //SE
        PlayAudio(SE_APPEAR);
        yield return new WaitForSeconds(0.2f);
        PlayAudio(SE_MOVE);

        //重複判定用に出現したフラグを立ててあげる
        if (m_Enemy != null)
        {
            m_Enemy.SetVisibleLockOn(true);
        }
    }

    void Awake()
    {
        // Makes sure the Animator's object carries a cChaseAudioClip before Start looks for it.
        m_Anim = this.gameObject.GetComponentInChildren<Animator>();

        if (m_Anim != null)
        {
            cChaseAudioClip chase = m_Anim.gameObject.GetComponent<cChaseAudioClip>();

            if (chase == null)
            {
                chase = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
            }
        }
    }

    void Start()
    {

		// The scales and the attack script both depend on m_MakeMap. Only the ENEMY_060_01 and
		// ENEMY_060_02 kinds start a script; any other kind gets none.
		if (m_MakeMap != null) {
			m_ScaleX = m_MakeMap.GetLaneSize ();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY ();
            //モードによって処理を変える
            switch (m_Enemy.m_Kind)
            {
                //------------------------
                //Chase 決着
                //------------------------
                //スタート
                case cChaseItem.eItemKind.ENEMY_060_01:
                    StartCoroutine(ActionAttack1());
                    break;
                //最終
                case cChaseItem.eItemKind.ENEMY_060_02:
                StartCoroutine(ActionAttack2());
                    break;
            }
        }

        //各開始演出を再生する
        if (m_SeObjOrg != null)
        {
            // The sound prefab is parented to the enemy and linked as the audio clip's reference
            // object. m_SeBody is assigned only on this path.
            GameObject se = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
            se.transform.parent = gameObject.transform;

            //親が持つアニメーターを取得。自身に演出音声を再生する
            m_Anim = this.gameObject.GetComponentInChildren<Animator>();
            if (m_Anim != null)
            {
                cChaseAudioClip chase = m_Anim.gameObject.GetComponent<cChaseAudioClip>();

                if (chase == null)
                {
                    chase = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
                }
                if (chase != null) chase.m_ReferAudioObj = se;
                m_SeBody = m_Anim.gameObject;
            }
            StartCoroutine(StartAction());
        }
        else
        {
            //親が持つアニメーターを取得。演出音声を再生する
            m_Anim = this.gameObject.GetComponentInChildren<Animator>();
            // Without the sound prefab, m_SeBody stays null, so StartAction's sounds do nothing,
            // but the lock-on flag is still set.
            StartCoroutine(StartAction());
        }
    }

    //位置と停止ステータスを取得
    void Update()
    {
        if (m_MakeMap == null)
	    //GameManagerから移行時に起きたので、もまえに飛び出して来た時に終了
        { return; }

        // The collision object's y carries the grid z. For example, a collision y of 30 with a z
        // scale of 1.5 gives m_Z = 20.
        Vector3 pos = m_Enemy.Collision2D.transform.position;

        m_X = pos.x / m_ScaleX;
        m_Z = pos.y / m_ScaleZ;

        // Runs every frame, so effects stay stopped while the enemy is halted. On death this call
        // also starts ActionDead.
        if (checkStopEnemyUpdate())
        {
            stopAllEffects();
        }
    }
    #endregion

}
