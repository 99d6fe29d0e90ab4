/*
 * Creates one boss from a cached prefab, puts a tail-lamp effect clone on its 'body_core' child,
 * and plays a looping sound on its control object when one is found. Each frame UpdateEnemy copies
 * the behaviour's position and then runs a slide/jump state driven by the fence hits the map
 * reports. Two countdowns in seconds are kept: a slide starts at 1.1 and a jump at 0.5. Both are
 * reduced by Time.deltaTime and clamped at 0, and IsSliding and IsJumping report whether each is
 * above 0. A big jump hides the shadow and holds the jump countdown until a 'JumpEnd' hit.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase
{
    /// <summary>
    /// Enemy クラスのうち自機を追いかける者です。
    /// </summary>
    public class cChaseBoss019 : cChaseEnemy
    {
        /// <summary>
        /// Written to m_Rigidbody2D.mass at the end of EntryEnemy.
        /// </summary>
        private const float BOSS_MASS = 2.0f;
        /// <summary>
        /// Seconds a jump lasts once started. A big jump holds this value until 'JumpEnd' is hit.
        /// </summary>
        private const float JUMP_WAIT_TIME = 0.5f; //ジャンプする間隔
        /// <summary>
        /// Seconds a slide lasts; at 60 frames per second this is about 66 frames.
        /// </summary>
        private const float SLIDE_WAIT_TIME1 = 1.1f; //滑る間隔
        private static GameObject m_Enemy01Org = null;
        /// <summary>
        /// Lamp prefab, loaded together with the boss prefab and cloned once for each spawn.
        /// </summary>
        private static GameObject m_Eff_Enemy_TailLamp_00Org = null;
        /// <summary>
        /// While true, the jump countdown is not decremented. It is set by a lower-collider
        /// 'JumpStart' hit and cleared by a 'JumpEnd' hit.
        /// </summary>
        private bool m_BigJump;
        /// <summary>
        /// 0 means idle. A new slide can only start from 0.
        /// </summary>
        private float m_SlideCountWait1; //滑る間隔
        /// <summary>
        /// 0 means idle, and only then can a new jump start. The value 0.01 marks a jump that has
        /// just ended.
        /// </summary>
        private float m_JumpCountWait1; //ジャンプする間隔
        /// <summary>
        /// Renderer under the cChaseShadow child. It is hidden for the length of a big jump.
        /// </summary>
        private MeshRenderer m_ChaseBossShadow;
        /// <summary>
        /// Parent of the jump effect clones. It is found by the name 'body' during EntryEnemy.
        /// </summary>
        private GameObject m_body = null;
        private cBossBehaviour m_Behaviour = null;
        private cBoss019Behaviour m_Beh = null;

        /// <summary>
        /// Both countdowns start at 0, so a new boss is neither sliding nor jumping.
        /// </summary>
        public cChaseBoss019(GameObject obj) : base(obj)
        {
            preload();
            m_SlideCountWait1 = 0f; //滑る間隔
            m_JumpCountWait1 = 0f; //ジャンプする間隔
            m_BigJump = false;
            m_body = null;
            m_Z = 0.0f;
            // This boss uses a distance offset of 0.
            this.BossDistanceOffset = 0;
            return;
        }

        /// <summary>
        /// Set to true after the first load attempt, whatever that attempt returned. Only unload
        /// clears it.
        /// </summary>
        private static bool m_Loaded = false;

        /// <summary>
        /// このクラスで使用する、Projectionオブジェクトの初期化を行います。
        /// </summary>
        public static void preload()
        {
            if (m_Loaded == false)
            {
                m_Enemy01Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/boss019.prefab") as GameObject;
                // Both prefabs are loaded under the same flag, so they are always loaded and
                // cleared together.
                m_Eff_Enemy_TailLamp_00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/EnemyBikeLight/Eff_Enemy_TailLamp_00.prefab") as GameObject;
                m_Loaded = true;
            }
            return;
        }

        /// <summary>
        /// このクラスで使用する、Projectionオブジェクトを破棄します。
        /// </summary>
        public static void unload()
        {
            // Clears both caches, so the next preload loads both again.
            m_Enemy01Org = null;
            m_Eff_Enemy_TailLamp_00Org = null;
            m_Loaded = false;
            return;
        }

        ~cChaseBoss019()
        {
        }


        //============================================================
        // 
        // 招かれざる敵の登場するたびに呼ばれます。
        // Projectionオブジェクトを作成し、初期化を行います。
        //
        //============================================================
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
        {
            if (m_MakeMap == null)
            {
                return (null);
            }

            // Read before the kind is checked, so it is refreshed even for a kind that makes no
            // clone.
            m_Defense = (long)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

            // Cleared first, so any kind other than BOSS019 returns null.
            m_Object = null;
            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS019:
                    {
                        m_Kind = kind;
                        m_Type = eAIType.AI_NONE;
                        cChaseShadow shadow;

                        //１体目生成
                        m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                        Rebirth1.Map.cMap.SetReflection(m_Object);
                        m_Beh = m_Object.GetComponentInChildren<cBoss019Behaviour>();

                        m_Object.transform.parent = parent;

                        shadow = m_Object.GetComponentInChildren<cChaseShadow>();
                        // The shadow renderer is kept so the jump logic can turn it off and on.
                        // This needs a cChaseShadow child in the prefab.
                        m_ChaseBossShadow = shadow.gameObject.GetComponentInChildren<MeshRenderer>();

                        // プレイヤーＩＤの設定
                        cPlayerBehaviour[] player00 = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                        // Every cPlayerBehaviour in the clone gets ID 1.
                        foreach (cPlayerBehaviour player in player00)
                        {
                            player.m_PlayerID = 1;
                        }

                        // ティランノス
                        Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
                        foreach (Transform tran in trans)
                        {
                            if (tran.name == "signal")
                            {
                                // The 'signal' child is used as both the emitter and the signal.
                                m_Emitter = tran.gameObject; //emitter
                                m_Signal = tran.gameObject; 
                            }
                            else if (tran.name == "body")
                            {
                                // Must be found here, because jump starts in UpdateEnemy parent
                                // their effect to m_body.
                                m_body = tran.gameObject;
                            }
                            else if (tran.name == "body_core")
                            {
                                // 尻尾の灯り生成
                                GameObject lampObject = Object.Instantiate(m_Eff_Enemy_TailLamp_00Org, m_Eff_Enemy_TailLamp_00Org.transform.position, m_Eff_Enemy_TailLamp_00Org.transform.rotation) as GameObject;
                                // The lamp keeps the world pose it took from the lamp prefab's
                                // transform, since the parent setter preserves world placement.
                                lampObject.transform.parent = tran.gameObject.transform;
                            }
                        }

                        Rigidbody[] rigids = m_Object.GetComponentsInChildren<Rigidbody>();
                        foreach (Rigidbody rigid in rigids)
                        {
                            rigid.interpolation = RigidbodyInterpolation.Interpolate; //補間
                            rigid.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic; //精度あげる
                        }

                        //自機にコリジョン設定
                        m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.ContinuousDynamic); //補間、精度あげる
                        //自機にレイヤー設定
                        m_MakeMap.SetModelLayer(m_Object, 16); //BOSS

                        m_ObjControl = null;
                        this.GetObjControl();

                        // The looping sound (the final true argument) plays only when
                        // GetObjControl has found a control object.
                        if (m_ObjControl != null)
                        {
                            cChaseSe.PlayAtObj(m_ObjControl, "Assets/ABResources/Sound/Se/se_bike_enemy_loop.wav", true); // SE再生
                        }

                        //１体目の初期位置
                        m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                        m_Behaviour.m_X = 2.0f;
                        // The collision is anchored on m_ObjControl rather than on the signal
                        // object, raised by 1 on Y.
                        this.SetupBossCollision(m_ObjControl, 0.6f, 1.2f, new Vector3(0.0f, 1.0f, 0.0f), 0); //体力問題の対処

                        m_Rigidbody2D.mass = BOSS_MASS;

                        m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                        m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
                    }
                    break;
                default:
                    {
                    }
                    break;
            }

            return (m_Object);
        }

        private void UpdateA(float px, float pz)
        {
            return;
        }

        //============================================================
        // 
        // Projectionの更新処理を行います。
        //
        //============================================================
        public override void UpdateEnemy(float px, float pz)
        {
            if (m_MakeMap == null)
            {
                return;
            }

            base.UpdateEnemy(px, pz);

            this.UpdateLockOn();
            // The lock-on offset here is 15.0f.
            this.UpdateLockOnBoss(15.0f);

            // Returning here also skips the countdown updates below, so the slide and jump timers
            // stay frozen during a wall attack.
            if (m_Type == eAIType.AI_WALL_ATTACK)
            {
                return;
            }

            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;

            {
                // Each entry is one of the boss's collider objects that hit something this frame.
                // Entries without a cChaseCollision are skipped.
                ArrayList fenceHigList = m_MakeMap.GetBossFenceHit();
                if (fenceHigList.Count > 0)
                {
                    for (int i = 0; i < fenceHigList.Count; i++)
                    {
                        GameObject obj = fenceHigList[i] as GameObject;
                        cChaseCollision cc = obj.GetComponentInChildren<cChaseCollision>();
                        if (cc != null)
                        {
                            // Only a 'GoodWall' hit can start a slide.
                            if (cc.m_OtherObject.name == "GoodWall")
                            {
                                // The slide needs the upper collider and an idle slide timer, so
                                // repeated hits during a slide do nothing.
                                if ((m_SlideCountWait1 == 0f) && (obj.name == "bikecollisionU") )
                                {//滑る OK
                                    m_SlideCountWait1 = SLIDE_WAIT_TIME1;

                                    // The slide effect clone is parented to the boss root at the
                                    // boss's current pose.
                                    GameObject effectObj = m_MakeMap.GetChasePlayer().GetEff_Slide_00();
                                    GameObject cloneObj = Object.Instantiate(effectObj, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                                    cloneObj.transform.parent = m_Object.transform;

                                    //ジャンプは終わり
                                    m_JumpCountWait1 = 0.0f;
                                }
                            }
                            else if (cc.m_OtherObject.name == "SlideWall")
                            {//滑る OK
                            }
                            else
                            {
                                // While a jump is running, only 'JumpEnd' is acted on. Other hits
                                // fail the jump==0 test below.
                                if (m_JumpCountWait1 > 0f)
                                {//飛んでいる時
                                    if (cc.m_OtherObject.name == "JumpEnd")
                                    {//通常終了
                                        m_ChaseBossShadow.enabled = true;
                                        m_BigJump = false;
                                        // Leaves the jump just above 0 so it runs out on the
                                        // countdown below. For example, with deltaTime 0.0167:
                                        // 0.01 - 0.0167 < 0 is clamped to 0, so IsJumping is false
                                        // after this same frame.
                                        m_JumpCountWait1 = 0.01f;
                                        // ジャンプを無視する
                                        break;
                                    }
                                }
                                else if (m_JumpCountWait1 == 0f && obj.name == "bikecollisionD" && cc.m_OtherObject.name == "JumpStart") 
                                {//ジャンプビッグ
                                    // Only the lower collider touching 'JumpStart' from idle
                                    // starts a big jump. Execution then falls through to the
                                    // normal jump start below, which sets the timer to 0.5.
                                    m_ChaseBossShadow.enabled = false;
                                    m_BigJump = true;
                                }                                

                                // Any other hit from idle starts a normal jump, except 'GoodWall',
                                // 'SlideWall' and 'JumpEnd'.
                                if (m_JumpCountWait1 == 0f && cc.m_OtherObject.name != "JumpEnd")
                                {//ジャンプ OK
                                    // Starting a jump zeroes the slide timer. Starting a slide
                                    // zeroes the jump timer but leaves m_BigJump and the shadow as
                                    // they are.
                                    m_JumpCountWait1 = JUMP_WAIT_TIME;

                                    GameObject effectObj = m_MakeMap.GetChasePlayer().GetEff_AfterFire_Jump_Demo();
                                    GameObject cloneObj = Object.Instantiate(effectObj, m_body.transform.position, m_body.transform.rotation) as GameObject;
                                    cloneObj.transform.parent = m_body.transform;
                                    cloneObj.transform.localPosition = new Vector3(0, 0, 0);
                                    // The effect sits at the body's origin, turned 270 degrees
                                    // about Y relative to it.
                                    cloneObj.transform.localRotation = Quaternion.Euler(0, 270, 0);

                                    //すべり終わり
                                    m_SlideCountWait1 = 0f;
                                }
                            }
                        }
                    }
                }
            }
            // The slide countdown runs every frame, even when there were no hits. For example, 1.1
            // reaches 0 after about 66 frames of 1/60 s.
            m_SlideCountWait1 -= Time.deltaTime;
            if(m_SlideCountWait1 < 0f)
            {
                m_SlideCountWait1 = 0f;
            }
            // During a big jump the jump timer stays at 0.5 until 'JumpEnd' sets it to 0.01.
            if (!m_BigJump)
            {
                m_JumpCountWait1 -= Time.deltaTime;
            }
            if (m_JumpCountWait1 < 0f)
            {
                m_JumpCountWait1 = 0f;
            }
            return;
        }

        /// <summary>
        /// ボスが滑り中か取得する
        /// </summary>
        /// <returns>ボスが滑り中ならば true。</returns>
        public override bool IsSliding()
        {
            // True from a slide start until the countdown is clamped to 0.
            return (m_SlideCountWait1 > 0f) ? true : false;
        }

        /// <summary>
        /// ボスがジャンプ中か取得する
        /// </summary>
        /// <returns>ボスがジャンプ中ならば true。</returns>
        public override bool IsJumping()
        {
            // Stays true for the whole of a big jump, because its countdown is held.
            return (m_JumpCountWait1 > 0f) ? true : false;
        }
    }
}
