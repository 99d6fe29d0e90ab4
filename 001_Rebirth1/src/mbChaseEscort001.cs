/*
 * Boss behaviour layered on cBossBehaviour. Start loads a shared sound prefab through preload,
 * spawns an engine sound object, and adds a red color-change component to every renderer plus a
 * blink component. ExecDamage fires those effects on a non-fatal hit. At zero HP it instead
 * disables lock-on and colliders, saves the Z to hold, and switches to the dead action.
 * ActionTypeDead then keeps the escort at that Z for about ten seconds, and Update tilts the bike
 * animation from its sideways movement each frame.
 */
using Rebirth1.GM;
using System.Collections;
using UnityEngine;

public class mbChaseEscort001 : cBossBehaviour
{
    //アニメーション
    public string SE_ENGINE_LOOP = "se_engine_loop";
    public string SE_DAMAGE = "se_damage";
    public string STATE_DIRECTION = "Direction";
    public string STATE_DAMAGE_V = "Damage_Vertical";
    public string STATE_DAMAGE_H = "Damage_Horizontal";

    //平行に動く前提
    public float DISTANCE_OFFSET = 30f;
    public float ATK_A_POS_Z = 55f;
    public float ATK_B_POS_Z = 55f;

    /** ターゲットとなるオブジェクト */
    private GameObject m_ControlObject;
    private float m_LastX;
    private float m_LastZ;
    private mbChaseBlink m_Blink;

    //SE
    private static GameObject m_SeObjOrg;

    private static bool m_Loaded = false;

    public override void ExecDamage(long damageValue, int flag)
    {
        if (Rebirth1_Debug.cDebugSetting.isRevealHp == true)
        {
            SetDamage(damageValue);
        }

        long damage = 0;
        long hp = ExecDamage1st(damageValue, ref damage);

        // Shows the shared battle enemy's HP, updated right after ExecDamage1st returns the
        // remaining hp.
        m_MakeMap.raceView.SetEscortHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);

        // At zero HP, the children's cChaseCollision lock-on flags are cleared and their colliders
        // disabled, so targeting and collisions stop. m_LastZ is saved here because ActionTypeDead
        // holds the escort at that Z.
        if (hp == 0)
        {
            //ダウン時
            cChaseCollision[] obj = GetComponentsInChildren<cChaseCollision>();
            foreach (cChaseCollision cCollision in obj)
            {
                cCollision.m_LockOn = false;
                cCollision.m_LockOnNext = false;
                Collider collider = cCollision.gameObject.GetComponent<Collider>();
                if (collider)
                {
                    collider.enabled = false;
                }
            }

            m_LastZ = m_Z;

            ChaseEnemy.Move2D.SetDirection(0, 0);

            m_NextAction = eAction.ACTION_DEAD;
            ExecDead();
        }
        else
        {
            //演出効果
            cChaseChangeColor[] changeColor = GetComponentsInChildren<cChaseChangeColor>();
            foreach (cChaseChangeColor obj in changeColor)
            {
                obj.Trigger = true;
            }
            if (m_Blink != null)
            {
                // Blink time comes from the stage parameter BOSSVAR_001, and blinking starts only
                // when it is above 0; m_Blink is null until Start adds it.
                m_Blink.m_BlinkTime = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
                if (m_Blink.m_BlinkTime > 0)
                {
                    m_Blink.Trigger = true;
                }
            }

            m_Anim.SetBool(STATE_DAMAGE_V, true);

            ChaseEnemy.Move2D.SetDirection(0, 0);
        }

        // The damage sound and the lock-on message run on both paths, fatal or not.
        PlayAudio(SE_DAMAGE, null);

        if (ChaseEnemy.LockOnObj != null)
        {
            // The long damage is narrowed to int for the message, so values beyond int range keep
            // only their low 32 bits.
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
        // Without a map nothing loads, so m_SeObjOrg keeps whatever it held and Start may skip the
        // sound object.
        if (m_MakeMap == null){ return; }

        //SE
        m_SeObjOrg = (Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Escort/SE/vi_001.prefab", typeof(GameObject))) as GameObject;

        //フラグ
        m_Loaded = true;
    }
    /** プリロードしたものをアンロードする */
    public static void unload()
    {
        // Static fields are shared by all instances, so unloading drops the prefab for every
        // instance of this class.
        m_SeObjOrg = null;

        //別のリソースがロードされるとき
        m_Loaded = false;
    }
    /// 最初に一回呼ばれる
    public override void Start()
    {
        preload();

        //移動量
        m_XMax = 2.0f;
        m_XSpeed = 2.0f;

        m_ActionRunning = false;

        //コンポーネント
        m_Anim = GetComponentInChildren<Animator>();

        m_BodyRadius = 0.0f;

        base.Start();

        //座標取得用に登録
        if (m_MakeMap != null)
        {
            m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
        }

        //SE
        if (m_SeObjOrg != null)
        {
            // The sound object is parented to this object's parent, not to this object. It is
            // handed to the body's cChaseAudioClip as its referenced audio object before the
            // engine loop starts.
            GameObject obj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;

            obj.transform.parent = gameObject.transform.parent;

            //エンジン接続
            cChaseAudioClip re = m_SeBody.GetComponent<cChaseAudioClip>();
            if (re != null)
            {
                re.m_ReferAudioObj = obj;
            }

            PlayAudio(SE_ENGINE_LOOP, null);
        }

        //変色
        Renderer[] renderer = GetComponentsInChildren<Renderer>();
        // Every child renderer gets its own cChaseChangeColor, which ExecDamage triggers on each
        // non-fatal hit.
        foreach (Renderer obj in renderer)
        {
            cChaseChangeColor cC = obj.transform.gameObject.AddComponent<cChaseChangeColor>();
            cC.m_TargetColor = Color.red;
            cC.m_FadeTime1 = 0.3f;
            cC.m_FadeTime2 = 0.3f;
        }

        m_Blink = gameObject.AddComponent<mbChaseBlink>();
    }
    protected override IEnumerator ActionTypeDead()
    {
        m_ActionRunning = true;
        m_Action = eAction.ACTION_DEAD;

        // Holds Z at the value saved on death, once before the first yield and then every frame
        // until about 10 seconds of Time.deltaTime have passed.
        MoveZ(m_LastZ, 0.5f);
        yield return 0;

        float time = 10.0f;
        while (time > 0.0f)
        {
            time -= Time.deltaTime;
            MoveZ(m_LastZ, 0.5f);
            yield return 0;
        }

        // Falls back to a random action only if nothing chose a new next action while dying.
        if (m_NextAction == m_Action) { m_NextAction = eAction.ACTION_RANDOM; }
        m_ActionRunning = false;
    }
    public override void Update()
    {
        base.Update();

        if (m_MakeMap == null) { return; }

        //バイクの傾き
        float diff = Mathf.Clamp((m_X - m_LastX) * 60.0f, -1.0f, 1.0f);
        float ave = m_Anim.GetFloat(STATE_DIRECTION);
        // The animator's current Direction value, the new target and 0.1 go to
        // cMakeMap.ApproximateValue, which updates the value by ref before it is written back.
        cMakeMap.ApproximateValue(ref ave, diff, 0.1f);
        m_Anim.SetFloat(STATE_DIRECTION, ave);

        m_LastX = m_X;
    }
}
