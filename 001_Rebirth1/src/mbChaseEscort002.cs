/*
 * Boss behaviour on cBossBehaviour. Its ExecDamage emits a life-stream particle effect from the
 * enemy emitter on every hit and updates the enemy HP view. It then either sets the death state
 * and switches to the dead action, or plays a left or right damage state. Start sets movement
 * limits and records the boss control object, and ActionTypeDead holds the Z saved at death for
 * about ten seconds.
 */
using System.Collections;
using UnityEngine;

public class mbChaseEscort002 : cBossBehaviour
{
    //リソース情報/////////////////////////////////////////////////////////////////////

    public AudioClip[] m_AudioClip;

    //アニメーション
    public string FRONT_TIRE = "front_tire";
    public string REAR_TIRE = "rear_tire";
    public string BIKE_BODY_NAME = "bi_002_004_body";

    //ANIMATE_NAME//
    public enum eACID
    {
        BIKE_RUN,
    }

    /// ANIMATE_STATE_NAME///
    public string STATE_ATTACK01 = "Attack01";
    public string STATE_DAMAGE_L = "damage_left";
    public string STATE_DAMAGE_R = "damage_right";
    public string STATE_DEATH = "death";

    //平行に動く前提
    public float DISTANCE_OFFSET = 30f;
    public float ATK_A_POS_Z = 55f;
    public float ATK_B_POS_Z = 55f;

    //エネルギー
    public int ENERGY_PARTICLE = 4;
    public float ENERGY_NUM = 4f;

    private static bool m_Loaded = false;

    private Vector3[] bulletPos = new Vector3[]
    {
        new Vector3(0, 6.0f, 0),
        new Vector3(-1, 4.0f, 0),
        new Vector3(1, 4.0f, 0)
    };

    /** ターゲットとなるオブジェクト */
    private GameObject m_ControlObject;
    private float m_LastZ;

    //SE
    private static GameObject m_Eff_Aria_Demo_00Org;

    //サブルーチン/////////////////////////////////////////////////////////////

    public override void ExecDamage(long damageValue, int flag)
    {
        if (Rebirth1_Debug.cDebugSetting.isRevealHp == true)
        {
            SetDamage(damageValue);
        }

        long damage = 0;
        long hp = ExecDamage1st(damageValue, ref damage);

        //自身にエネルギーの髑髏
        GameObject obj = ChaseEnemy.GetEmitter();
        // ENERGY_PARTICLE and ENERGY_NUM are passed on every hit, including the fatal one, since
        // this runs before the HP check.
        ChaseEnemy.EmitLifeStream(obj, 0, ENERGY_PARTICLE, ENERGY_NUM);

        m_MakeMap.raceView.SetEnemyHp(Rebirth1.GM.cBattleParam.instance.enemy.hp, Rebirth1.GM.cBattleParam.instance.enemy.hpMax);

        // Death sets the STATE_DEATH bool first, then clears lock-on and colliders on the children
        // and saves m_LastZ for ActionTypeDead.
        if (hp == 0)
        {
            //ダウン時
            m_Anim.SetBool(STATE_DEATH, true);

            cChaseCollision[] cList = GetComponentsInChildren<cChaseCollision>();
            foreach (cChaseCollision chaseCollision in cList)
            {
                chaseCollision.m_LockOn = false;
                chaseCollision.m_LockOnNext = false;
                Collider colider = chaseCollision.gameObject.GetComponent<Collider>();
                if (colider)
                {
                    colider.enabled = false;
                }
            }

            m_LastZ = m_Z;

            ChaseEnemy.Move2D.SetDirection(0, 0);

            m_NextAction = eAction.ACTION_DEAD;
            ExecDead();
        }
        else
        {
            // A player to the left of the escort (smaller X) sets STATE_DAMAGE_R; equal or greater
            // X sets STATE_DAMAGE_L.
            if (m_MakeMap.GetPlayerX() < m_X)
            {
                m_Anim.SetBool(STATE_DAMAGE_R, true);
            }
            else
            {
                m_Anim.SetBool(STATE_DAMAGE_L, true);
            }

            ChaseEnemy.Move2D.SetDirection(0, 0);
        }

        if (ChaseEnemy.LockOnObj != null)
        {
            // Damage is narrowed to int for the lock-on message.
            ChaseEnemy.LockOnObj.SendMessage("SetDamage", (int)damageValue);
        }
    }

    /**
    * 描画に必要なリソースを raceSceneから予め生成する
    * 予め必要なリソースは ChaseEnemy.cs で定義されたデフォルトリソースを利用する
    * ただし raceSceneから予め動的に読み込みを行わなければならないリソースはここに記述する
    */
    public override void preload()
    {
    }
    /// 最初に一回呼ばれる
    public override void Start()
    {
        // With no map, Start returns before base.Start, so neither the base setup nor the movement
        // values below are applied.
        if (m_MakeMap == null) { return; }

        preload();

        //移動量
        m_XMax = 2.0f;
        m_XSpeed = 2.0f;

        m_ActionRunning = false;
        
        m_BodyRadius = 0.0f;

        base.Start();

        //座標取得用に登録
        m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
    }

    protected override IEnumerator ActionTypeDead()
    {
        Logger.info("=========== Action Dead");
        m_ActionRunning = true;
        m_Action = eAction.ACTION_DEAD;

        MoveZ(m_LastZ, 0.5f);
        yield return 0;

        // The same ten-second hold as mbChaseEscort001, logging once when it begins.
        float time = 10.0f;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            MoveZ(m_LastZ, 0.5f);
            yield return 0;
        }

        // Resets to a random action only if the next action is still the dead one.
        if (m_NextAction == m_Action) { m_NextAction = eAction.ACTION_RANDOM; }
        m_ActionRunning = false;
    }
}
