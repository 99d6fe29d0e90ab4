/*
 * Creates one boss from a prefab that is loaded once and cached in a static field, and updates its
 * position each frame. The constructor calls preload. EntryEnemy clones the cached prefab under
 * the given parent and links named child transforms to the inherited signal and emitter fields and
 * to the behaviour's m_PosObj slots. It also sets up the clone's rigidbodies, layers and boss
 * collision. UpdateEnemy runs the base update and the lock-on steps, then copies the
 * cBossBehaviour position into m_X, m_Y and m_Z, except in wall-attack mode.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
    /// <summary>
    /// Enemy クラスのうち自機を追いかける者です。
    /// </summary>
    public class cChaseBoss018 : cChaseEnemy
    {
        /// <summary>
        /// Written to m_Rigidbody2D.mass at the end of EntryEnemy, after the boss collision has
        /// been set up.
        /// </summary>
        private const float BOSS_MASS = 10.0f;
        /// <summary>
        /// Passed to BossDistanceOffset in the constructor.
        /// </summary>
        private const float DISTANCE_OFFSET = 10.0f;
        /// <summary>
        /// Static, so every instance shares one cached prefab. It stays null until preload has run,
        /// and it is null again after unload.
        /// </summary>
        private static GameObject m_Enemy01Org = null;
        private cBossBehaviour  m_Behaviour = null;
        /// <summary>
        /// This component is looked up before the child-transform loop, because that loop writes
        /// into its m_PosObj array. Its wall-attack constants are read at the end of EntryEnemy.
        /// </summary>
        private cBoss018Behaviour m_Beh = null;

        public cChaseBoss018(GameObject obj) : base(obj)
        {
            // A repeated construction does not load the prefab again, because preload returns
            // early while m_Loaded is true.
            preload();
            this.BossDistanceOffset = DISTANCE_OFFSET;
            this.QuakeCancel = true;
            return;
        }

        /// <summary>
        /// Set to true after the first load attempt even if that load gave null. In that case
        /// EntryEnemy keeps returning null until unload clears the flag and preload tries again.
        /// </summary>
        private static bool m_Loaded = false;

        /// <summary>
        /// このクラスで使用する、Projectionオブジェクトの初期化を行います。
        /// </summary>
        public static void preload()
        {
            if (m_Loaded == false)
            {
                // The `as` cast leaves the field null when the loaded asset is not a GameObject.
                m_Enemy01Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/boss018.prefab") as GameObject;
                m_Loaded = true;
            }
            return;
        }

        /// <summary>
        /// このクラスで使用する、Projectionオブジェクトを破棄します。
        /// </summary>
        public static void unload()
        {
            // Clears the cache and the flag, so the next preload call (or the next construction)
            // loads the prefab again.
            m_Enemy01Org = null;
            m_Loaded = false;
            return;
        }

        ~cChaseBoss018()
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
            // Returns before m_Object is cleared, so an earlier clone reference is kept when there
            // is no map.
            if (m_MakeMap == null)
            {
                return (null);
            }

            // Read before the prefab check, so m_Defense is refreshed even when no clone can be
            // made.
            m_Defense = (long)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

            if (m_Enemy01Org == null)
            {
                return (null);
            }

            // Cleared first, so any kind other than BOSS018 returns null.
            m_Object = null;
            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS018:
                    {
                        m_Kind = kind;
                        m_Type = eAIType.AI_NONE;

                        //１体目生成
                        m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                        // If the clone has no cBoss018Behaviour, the m_PosObj writes in the loop
                        // below would fail.
                        m_Beh = m_Object.GetComponentInChildren<cBoss018Behaviour>();

                        // Setting transform.parent keeps the clone's world pose, which was copied
                        // from the prefab.
                        m_Object.transform.parent = parent;

                        // プレイヤーＩＤの設定
                        cPlayerBehaviour[] player00 = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                        // Every cPlayerBehaviour in the clone, at any depth, gets ID 1.
                        foreach (cPlayerBehaviour player in player00)
                        {
                            player.m_PlayerID = 1;
                        }

                        // ティランノス
                        Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
                        // The array includes the root, and children are matched by exact name. If
                        // two children share a name, the one visited last wins. The m_PosObj slots
                        // are filled in this order: 0 belly, 1 right hand, 2 left hand, 3 muzzle.
                        foreach (Transform tran in trans)
                        {
                            if (tran.name == "signal")
                            {
                                m_Signal = tran.gameObject;
                            }
                            else if (tran.name == "shadow")
                            {
                                this.SetupShadow(tran.gameObject);
                            }
                            else if (tran.name == "Hips")
                            {
                                m_Emitter = tran.gameObject;
                            }
                            else if (tran.name == "posBelly")
                            {
                                m_Beh.m_PosObj[0] = tran.gameObject;
                            }
                            else if (tran.name == "posHandR")
                            {
                                m_Beh.m_PosObj[1] = tran.gameObject;
                            }
                            else if (tran.name == "posHandL")
                            {
                                m_Beh.m_PosObj[2] = tran.gameObject;
                            }
                            else if (tran.name == "Muzzle")
                            {
                                m_Beh.m_PosObj[3] = tran.gameObject;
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

                        // Cleared just before GetObjControl runs for this clone.
                        m_ObjControl = null;
                        this.GetObjControl();


                        //１体目の初期位置
                        m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                        // Starting X for the behaviour. UpdateEnemy later copies it back into m_X.
                        m_Behaviour.m_X = 2.0f;
                        // The collision is anchored on the 'signal' child found above, so that
                        // child must exist in the prefab.
                        this.SetupBossCollision(m_Signal, 2.0f, 2.0f, new Vector3(0.0f, 0.0f, 0.0f), 0);

                        m_Rigidbody2D.mass = BOSS_MASS;

                        // Both wall-attack values are taken from the behaviour's own constants.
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
            // Without a map, none of the updates below run.
            if (m_MakeMap == null)
            {
                return;
            }

            // The base update runs first. The lock-on calls and the position copy come after it.
            base.UpdateEnemy(px, pz);

            this.UpdateLockOn();
            // Here the argument is -100.0f, while the other bosses in this folder pass 15.0f.
            this.UpdateLockOnBoss(-100.0f);

            // In wall-attack mode the behaviour's position is not copied, so m_X, m_Y and m_Z keep
            // the values the steps above left there.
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
