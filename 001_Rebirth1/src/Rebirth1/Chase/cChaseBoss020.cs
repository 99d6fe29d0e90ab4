/*
 * Creates one boss from a cached prefab. While walking the clone's child transforms, EntryEnemy
 * creates three empty marker objects and keeps them in public fields: tail_End under 'tail1', and
 * MuzzleL and MuzzleR under the hands at fixed local offsets. It also remembers the rigidbody
 * object that carries a cChaseCollision. UpdateEnemy copies the behaviour's CollisionSleep flag
 * into that collision every frame, including in wall-attack mode. After that, outside wall-attack
 * mode, it copies the behaviour's position into m_X, m_Y and m_Z.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
    /// <summary>
    /// Enemy クラスのうち自機を追いかける者です。
    /// </summary>
    public class cChaseBoss020 : cChaseEnemy
    {
        /// <summary>
        /// Written to m_Rigidbody2D.mass at the end of EntryEnemy.
        /// </summary>
        private const float BOSS_MASS = 10.0f;
        /// <summary>
        /// An int constant, passed to BossDistanceOffset in the constructor.
        /// </summary>
        private const int DISTANCE_OFFSET = 9;

        private static GameObject m_Enemy01Org = null;
        /// <summary>
        /// The three public markers are null until EntryEnemy finds the matching bones, and each
        /// spawn replaces them.
        /// </summary>
        public GameObject m_tail_End = null;
        public GameObject m_MuzzleR = null;
        public GameObject m_MuzzleL = null;
        private cBossBehaviour m_Behaviour = null;
        private cBoss020Behaviour m_Beh = null;
        /// <summary>
        /// The object whose cChaseCollision gets the sleep flag. It stays null when no rigidbody in
        /// the clone carries that component.
        /// </summary>
        private GameObject m_collision = null;

        public cChaseBoss020(GameObject obj) : base(obj)
        {
            preload();
            this.BossDistanceOffset = DISTANCE_OFFSET;
            return;
        }

        /// <summary>
        /// Set to true after the first load attempt, even if it gave null. Only unload clears it.
        /// </summary>
        private static bool m_Loaded = false;

        /// <summary>
        /// このクラスで使用する、Projectionオブジェクトの初期化を行います。
        /// </summary>
        public static void preload()
        {
            if (m_Loaded == false)
            {
                m_Enemy01Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/boss020.prefab") as GameObject;
                m_Loaded = true;
            }
            return;
        }

        /// <summary>
        /// このクラスで使用する、Projectionオブジェクトを破棄します。
        /// </summary>
        public static void unload()
        {
            m_Enemy01Org = null;
            m_Loaded = false;
            return;
        }

        ~cChaseBoss020()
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

            // Read before the prefab check, so it is refreshed even when no clone is made.
            m_Defense = (long)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

            if (m_Enemy01Org == null)
            {
                // A null cached prefab, for example after a failed load, means nothing is spawned.
                return (null);
            }

            // Cleared first, so any kind other than BOSS020 returns null.
            m_Object = null;
            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS020:
                    {
                        m_Kind = kind;
                        m_Type = eAIType.AI_NONE;

                        //１体目生成
                        m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                        m_Beh = m_Object.GetComponentInChildren<cBoss020Behaviour>();

                        m_Object.transform.parent = parent;

                        // プレイヤーＩＤの設定
                        cPlayerBehaviour[] player00 = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                        foreach (cPlayerBehaviour player in player00)
                        {
                            player.m_PlayerID = 1;
                        }

                        Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
                        foreach (Transform tran in trans)
                        {
                            if (tran.name == "signal")
                            {
                                m_Signal = tran.gameObject;
                            }
                            else if (tran.name == "hip")
                            {
                                // The 'hip' child becomes the emitter, and SetupBossCollision is
                                // later anchored on it.
                                m_Emitter = tran.gameObject;
                            }
                            else if (tran.name == "tail1")
                            {
                                // A new empty object is created and then moved under the bone.
                                // Zero local position, unit scale and identity rotation make it
                                // coincide with the bone's origin.
                                m_tail_End = new GameObject();
                                m_tail_End.name = "tail_End";
                                m_tail_End.transform.parent = tran;
                                m_tail_End.transform.localPosition = new Vector3(0f, 0f, 0f);
                                m_tail_End.transform.localScale = Vector3.one;
                                m_tail_End.transform.localRotation = Quaternion.identity;
                            }
                            else if (tran.name == "L_hand")
                            {
                                m_MuzzleL = new GameObject();
                                m_MuzzleL.name = "MuzzleL";
                                m_MuzzleL.transform.parent = tran;
                                // MuzzleL and MuzzleR use the same local X and Y offsets and
                                // differ only in their small Z value.
                                m_MuzzleL.transform.localPosition = new Vector3(-0.201438405f, -0.0138156256f, -0.0007924251f);
                                m_MuzzleL.transform.localScale = Vector3.one;
                                m_MuzzleL.transform.localRotation = Quaternion.identity;

                            }
                            else if (tran.name == "R_hand")
                            {
                                m_MuzzleR = new GameObject();
                                m_MuzzleR.name = "MuzzleR";
                                m_MuzzleR.transform.parent = tran;

                                m_MuzzleR.transform.localPosition = new Vector3(-0.201438405f, -0.0138156256f, 0.000524666231f);
                                m_MuzzleR.transform.localScale = Vector3.one;
                                m_MuzzleR.transform.localRotation = Quaternion.identity;
                            }
                        }

                        Rigidbody[] rigids = m_Object.GetComponentsInChildren<Rigidbody>();
                        foreach (Rigidbody rigid in rigids)
                        {
                            rigid.interpolation = RigidbodyInterpolation.Interpolate; //補間
                            rigid.collisionDetectionMode = CollisionDetectionMode.ContinuousDynamic; //精度あげる

                            // If several rigidbodies carry cChaseCollision, the last one visited
                            // is kept.
                            cChaseCollision cll = rigid.gameObject.GetComponent<cChaseCollision>();
                            if (cll != null)
                            {
                                m_collision = rigid.gameObject;
                            }
                        }

                        //自機にコリジョン設定
                        m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.ContinuousDynamic); //補間、精度あげる
                        //自機にレイヤー設定
                        m_MakeMap.SetModelLayer(m_Object, 16); //BOSS

                        m_ObjControl = null;
                        this.GetObjControl();


                        //１体目の初期位置
                        m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                        m_Behaviour.m_X = 2.0f;
                        // The collision is anchored on the emitter ('hip') with sizes 2.5 and 4.0.
                        // The 'hip' child must therefore have been found above.
                        this.SetupBossCollision(m_Emitter, 2.5f, 4.0f, new Vector3(0.0f, 0.0f, 0.0f), 0);

                        // Set after the collision setup.
                        m_Rigidbody2D.mass = BOSS_MASS;

                        // Both wall-attack values come from the cBoss020Behaviour constants.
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
            // Without a map, the base update, lock-on and sleep sync are all skipped.
            if (m_MakeMap == null)
            {
                return;
            }

            base.UpdateEnemy(px, pz);

            this.UpdateLockOn();
            // The lock-on offset here is 15.0f.
            this.UpdateLockOnBoss(15.0f);

            // GetComponent is called again every frame rather than cached.
            if (m_collision != null)
            {
                cChaseCollision cc = m_collision.GetComponent<cChaseCollision>();
                // This runs before the wall-attack return, so the sleep flag keeps following the
                // behaviour during a wall attack as well.
                cc.m_Sleep = m_Behaviour.CollisionSleep;
            }

            // During a wall attack the behaviour's position is not copied into m_X, m_Y and m_Z.
            if (m_Type == eAIType.AI_WALL_ATTACK)
            {
                return;
            }

            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;

            return;
        }
    }
}
