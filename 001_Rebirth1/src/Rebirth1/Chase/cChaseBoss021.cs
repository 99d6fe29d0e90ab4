/*
 * Creates one boss from a cached prefab and runs a slide/jump state from the fence hits the map
 * reports each frame. EntryEnemy links the 'emitter', 'signal' and 'effect' children, and the body
 * child whose name is given by the behaviour's BIKE_BODY_NAME. Two countdowns in seconds are kept:
 * 1.1 for a slide and 0.5 for a jump. UpdateEnemy decrements them and clamps them at 0, and
 * IsSliding and IsJumping read them. Hits with objects whose names start with 'Tunnel' are
 * ignored. Slides start on 'SlideWall', and a lower-collider 'JumpStart' hit begins a big jump
 * that hides the shadow and holds the jump timer until 'JumpEnd'.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase
{
    /// <summary>
    /// Enemy クラスのうち自機を追いかける者です。
    /// </summary>
    public class cChaseBoss021 : cChaseEnemy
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
        /// While true, the jump countdown is not decremented. It is set by a lower-collider
        /// 'JumpStart' hit and cleared by 'JumpEnd'.
        /// </summary>
        private bool m_BigJump;
        /// <summary>
        /// 0 means idle. A new slide can only start from 0.
        /// </summary>
        private float m_SlideCountWait1; //滑る間隔
        /// <summary>
        /// 0 means idle, and only then can a jump start. The value 0.01 marks a jump that has just
        /// ended.
        /// </summary>
        private float m_JumpCountWait1; //ジャンプする間隔
        /// <summary>
        /// Renderer under the cChaseShadow child. It is hidden during a big jump.
        /// </summary>
        private MeshRenderer m_ChaseBossShadow;
        /// <summary>
        /// Parent of the jump effect clones. It is found by the behaviour's BIKE_BODY_NAME.
        /// </summary>
        private GameObject m_body = null;
        private cBossBehaviour m_Behaviour = null;
        private cBoss021Behaviour m_Beh = null;

        /// <summary>
        /// Public reference to the clone's 'effect' child. It stays null if there is no such child.
        /// </summary>
        public GameObject m_EffectObject;

        /// <summary>
        /// Both countdowns start at 0. Unlike cChaseBoss019, this constructor does not set
        /// BossDistanceOffset.
        /// </summary>
        public cChaseBoss021(GameObject obj) : base(obj)
        {
            preload();
            m_SlideCountWait1 = 0f; //滑る間隔
            m_JumpCountWait1 = 0f; //ジャンプする間隔
            m_BigJump = false;
            m_body = null;
            m_Z = 0.0f;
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
                m_Enemy01Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/boss021.prefab") as GameObject;
                m_Loaded = true;
            }
            return;
        }

        /// <summary>
        /// このクラスで使用する、Projectionオブジェクトを破棄します。
        /// </summary>
        public static void unload()
        {
            // Clears the cache and the flag, so the next preload loads the prefab again.
            m_Enemy01Org = null;
            m_Loaded = false;
            return;
        }

        ~cChaseBoss021()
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

            // Read before the kind is checked, so it is refreshed even when nothing is spawned.
            m_Defense = (long)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

            Logger.info("cChaseBoss021 Entry");
            // Cleared first, so any kind other than BOSS021 returns null.
            m_Object = null;
            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS021:
                    {
                        m_Kind = kind;
                        m_Type = eAIType.AI_NONE;
                        cChaseShadow shadow;

                        //１体目生成
                        m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                        Rebirth1.Map.cMap.SetReflection(m_Object);
                        // Looked up before the loop, because the loop compares child names with
                        // m_Beh.BIKE_BODY_NAME.
                        m_Beh = m_Object.GetComponentInChildren<cBoss021Behaviour>();

                        m_Object.transform.parent = parent;

                        shadow = m_Object.GetComponentInChildren<cChaseShadow>();
                        // Kept so the jump logic can hide and restore the shadow. This needs a
                        // cChaseShadow child in the prefab.
                        m_ChaseBossShadow = shadow.gameObject.GetComponentInChildren<MeshRenderer>();

                        // プレイヤーＩＤの設定
                        cPlayerBehaviour[] player00 = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                        // Every cPlayerBehaviour in the clone gets ID 1.
                        foreach (cPlayerBehaviour player in player00)
                        {
                            player.m_PlayerID = 1;
                        }

                        Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
                        // Names are matched in the order 'emitter', 'signal', body name, 'effect'.
                        // A body name equal to 'emitter' or 'signal' would therefore never set
                        // m_body. If names repeat, the last match wins.
                        foreach (Transform tran in trans)
                        {
                            if (tran.name == "emitter")
                            {
                                m_Emitter = tran.gameObject;
                            }
                            else if (tran.name == "signal")
                            {
                                m_Signal = tran.gameObject;
                            }
                            else if (tran.name == m_Beh.BIKE_BODY_NAME)
                            {
                                m_body = tran.gameObject;
                            }
                            else if (tran.name == "effect")
                            {
                                m_EffectObject = tran.gameObject;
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
                        // GetObjControl runs before SetupBossCollision, which is anchored on
                        // m_ObjControl.
                        this.GetObjControl();


                        //１体目の初期位置
                        m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                        m_Behaviour.m_X = 2.0f;
                        // The collision is anchored on the control object, raised by 1 on Y, with
                        // sizes 1.0 and 2.0.
                        this.SetupBossCollision(m_ObjControl, 1.0f, 2.0f, new Vector3(0.0f, 1.0f, 0.0f), 0); //体力問題の対処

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

            // Returns the new clone, or null when the kind did not match.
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

            // The base update runs first, then the lock-on steps with an offset of 15.0f.
            base.UpdateEnemy(px, pz);

            this.UpdateLockOn();
            this.UpdateLockOnBoss(15.0f);

            // Returning here also skips the countdowns below, so both timers stay frozen during a
            // wall attack.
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
                            // The length check guards Substring, which would throw on names
                            // shorter than six characters. For example, 'Tunnel01' is skipped,
                            // while 'Tun' goes on to the checks below.
                            if (cc.m_OtherObject.name.Length >= 6 && cc.m_OtherObject.name.Substring(0, 6) == "Tunnel")
                            {
                                continue;
                            }

                            // Only 'SlideWall' starts a slide here. Every other name, 'GoodWall'
                            // included, goes to the jump branch.
                            if (cc.m_OtherObject.name == "SlideWall")
                            {//滑る OK
                                // The slide needs the upper collider and an idle slide timer, so
                                // hits during a running slide do nothing.
                                if ((m_SlideCountWait1 == 0f) && (obj.name == "bikecollisionU"))
                                {
                                    m_SlideCountWait1 = SLIDE_WAIT_TIME1;

                                    // The slide effect clone is parented to the boss root at its
                                    // current pose.
                                    GameObject effectObj = m_MakeMap.GetChasePlayer().GetEff_Slide_00();
                                    GameObject cloneObj = Object.Instantiate(effectObj, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
                                    cloneObj.transform.parent = m_Object.transform;

                                    //ジャンプは終わり
                                    m_JumpCountWait1 = 0.0f;
                                }
                            }
                            else
                            {
                                // While a jump is running, only 'JumpEnd' is acted on. The `break`
                                // after it skips any remaining hits this frame.
                                if (m_JumpCountWait1 > 0f)
                                {//飛んでいる時
                                    if (cc.m_OtherObject.name == "JumpEnd")
                                    {//通常終了
                                        m_ChaseBossShadow.enabled = true;
                                        m_BigJump = false;
                                        // Leaves the jump just above 0 so it runs out on the
                                        // countdown below. With deltaTime 0.0167, 0.01 becomes
                                        // negative and is clamped to 0 in this same frame.
                                        m_JumpCountWait1 = 0.01f;
                                        // ジャンプを無視する
                                        break;
                                    }
                                }
                                else if (m_JumpCountWait1 == 0f && obj.name == "bikecollisionD" && cc.m_OtherObject.name == "JumpStart")
                                {//ジャンプビッグ
                                    m_ChaseBossShadow.enabled = false;
                                    m_BigJump = true;
                                }

                                // From idle, any hit not skipped above and not 'JumpEnd' starts a
                                // jump with a 0.5 s timer.
                                if (m_JumpCountWait1 == 0f && cc.m_OtherObject.name != "JumpEnd")
                                {//ジャンプ OK
                                    m_JumpCountWait1 = JUMP_WAIT_TIME;

                                    GameObject effectObj = m_MakeMap.GetChasePlayer().GetEff_AfterFire_Jump_Demo();
                                    // The timer and the slide reset below still apply when no
                                    // effect prefab is returned. Only the effect clone is skipped.
                                    if (effectObj != null)
                                    {
                                        GameObject cloneObj = Object.Instantiate(effectObj, m_body.transform.position, m_body.transform.rotation) as GameObject;
                                        cloneObj.transform.parent = m_body.transform;
                                        cloneObj.transform.localPosition = new Vector3(0, 0, 0);
                                        // The effect sits at the body's origin, turned 270 degrees
                                        // about Y relative to it.
                                        cloneObj.transform.localRotation = Quaternion.Euler(0, 270, 0);
                                    }

                                    //すべり終わり
                                    m_SlideCountWait1 = 0f;
                                }
                            }
                        }
                    }
                }
            }
            // The slide countdown runs every frame, even without hits.
            m_SlideCountWait1 -= Time.deltaTime;
            if (m_SlideCountWait1 < 0f)
            {
                m_SlideCountWait1 = 0f;
            }
            // During a big jump the timer stays at 0.5 until 'JumpEnd' sets it to 0.01.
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
