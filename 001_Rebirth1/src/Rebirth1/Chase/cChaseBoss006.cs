/*
 * Builds and drives one chase-scene boss from a prefab held in a static field that every instance
 * shares. preload loads that prefab once, and unload clears it so the next preload loads it again.
 * EntryEnemy clones the prefab under the given parent and records named child objects. It also
 * tunes rigidbodies and layers, starts a sound on the boss behaviour and copies the wall-attack
 * limits from it. Each frame, UpdateEnemy runs the base update and lock-on, then copies the
 * behaviour's position values into m_X, m_Y and m_Z unless a wall attack is in progress.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    /// <summary>
    /// チェイスシーンのエネミー006
    /// 
    /// </summary>
    public class cChaseBoss006 : cChaseEnemy
    {
        const float BOSS_MASS = 10;  // 移動制限

        const float DISTANCE_OFFSET = 0;

        /// <summary>
        /// Shared by all instances of this class; it is null until preload runs and null again
        /// after unload.
        /// </summary>
        static GameObject m_Enemy01Org;  // 素のゲームオブジェクト

        private cBossBehaviour m_Behaviour;

        private cBoss006Behaviour m_Beh;

        public GameObject m_BatteryBObj;

        public GameObject m_BatteryCObj;

        public GameObject m_ShadowBObj;

        /// <summary>
        /// Four slots that EntryEnemy fills from children named SMHole1 to SMHole4; a slot stays
        /// null when its child is absent.
        /// </summary>
        public GameObject[] m_SMHoleObj;

        public cChaseBoss006(GameObject obj) : base(obj)
        {
            // The array must exist before EntryEnemy indexes it, and its length of 4 matches the 1
            // to 4 range accepted there.
            m_SMHoleObj = new GameObject[4];
            preload();
        }


        /// <summary>
        /// Keeps preload from loading more than once until unload resets it. If the load yields no
        /// GameObject the flag is still set, so EntryEnemy keeps returning null until unload and
        /// preload run again.
        /// </summary>
        static bool m_Loaded = false;

        /// <summary>
        /// プレロード
        /// </summary>
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss006.prefab") as GameObject;

                m_Loaded = true;
            }
        }

        /// <summary>
        /// アンロード
        /// </summary>
        public static void unload()
        {
            m_Enemy01Org = null;

            m_Loaded = false;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~cChaseBoss006()
        {

        }

        /// <summary>
        /// エネミーエントリー
        /// </summary>
        /// <param name="parent"></param>
        /// <param name="kind"></param>
        /// <param name="posX"></param>
        /// <param name="group"></param>
        /// <param name="delay"></param>
        /// <param name="target"></param>
        /// <param name="slot"></param>
        /// <returns></returns>
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
        {
            // With no map, nothing is built and null is returned before any field changes.
            if (m_MakeMap == null) return null;

			// Defense is read before the prefab and kind checks, so a null prefab or an unmatched
			// kind still leaves m_Defense updated.
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

            if (m_Enemy01Org == null) return null;

            // Cleared first so that any kind other than BOSS006 returns null rather than an object
            // built by an earlier call.
            m_Object = null;

            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS006:
                    {
                        m_Kind = kind;
                        m_Type = eAIType.AI_NONE;

                        m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;

                        m_Beh = m_Object.GetComponentInChildren<cBoss006Behaviour>();

                        m_Object.transform.parent = parent;

                        cPlayerBehaviour[] behv = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                        foreach (cPlayerBehaviour v in behv)
                        {
                            v.m_PlayerID = 1;   // 役割ID
                        }

                        // GetComponentsInChildren includes the root itself, so the root's name is
                        // tested too. When two children share a name, the later one in the list
                        // overwrites the earlier.
                        Transform[] objs = m_Object.GetComponentsInChildren<Transform>();
                        foreach (Transform obj in objs)
                        {
                            if (obj.name == "signal")
                            {
                                m_Signal = obj.gameObject;
                            }
                            else if (obj.name == "shadow")
                            {
                                m_ShadowObj = obj.gameObject;
                            }
                            else if (obj.name == "shadowB")
                            {
                                m_ShadowBObj = obj.gameObject;
                            }
                            else if (obj.name == "body")
                            {
                                m_Emitter = obj.gameObject;
                            }
                            else if (obj.name == "Battery_B")
                            {
                                m_BatteryBObj = obj.gameObject;
                            }
                            else if (obj.name == "Battery_C")
                            {
                                m_BatteryCObj = obj.gameObject;
                            }
                            else if (obj.name.Length == 7 && obj.name.Substring(0, 6) == "SMHole")
                            {
                                int no = int.Parse(obj.name.Substring(6, 1));
                                // Digits outside 1 to 4, as in SMHole0 or SMHole9, are skipped so
                                // the index stays within the four slots.
                                if (no >= 1 && no <= 4)
                                {
                                    m_SMHoleObj[no - 1] = obj.gameObject;
                                }
                            }

                        }

                        Rigidbody[] bodys = m_Object.GetComponentsInChildren<Rigidbody>();
                        foreach (Rigidbody body in bodys)
                        {
                            body.interpolation = RigidbodyInterpolation.Interpolate;
                            body.collisionDetectionMode = CollisionDetectionMode.Continuous;
                        }

                        m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                        m_MakeMap.SetModelLayer(m_Object, 16);	// エフェクトレイヤー

                        // Cleared so that a control object from an earlier instance cannot carry
                        // over; the sound and collision calls below use whatever GetObjControl
                        // leaves here.
                        m_ObjControl = null;
                        GetObjControl();

                        m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                        // Starts the behaviour at 2, and UpdateEnemy copies that value into m_X on
                        // the next update that is not a wall attack.
                        m_Behaviour.m_X = 2f;
                        cBoss006Behaviour bk = m_Behaviour as cBoss006Behaviour;
                        // The sound starts only when the cBossBehaviour found is a
                        // cBoss006Behaviour; with any other type it is skipped.
                        if (bk != null)
                        {
                            cChaseSe.PlayAtObj(m_ObjControl, bk.m_AudioClip[(int)cBoss006Behaviour.eACID.SE_SUPPORT_FLY_LOOP], true, false);
                        }

                        SetupBossCollision(m_ObjControl, 1.8F, 2.4F, new Vector3(0, 1, 0), 0);

                        m_Rigidbody2D.mass = BOSS_MASS;

                        // Radius and limit come from the cBoss006Behaviour found right after
                        // cloning, so the prefab must carry one.
                        m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                        m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
                    }
                    break;
                default:
                    break;
            }

            return m_Object;
        }

        /// <summary>
        /// 更新Ａ
        /// </summary>
        private void UpdateA(float px, float pz)
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        public override void UpdateEnemy(float px, float pz)
        {
            if (m_MakeMap == null) return;

            base.UpdateEnemy(px, pz);

            // Both lock-on updates run before the wall-attack check, so they happen every frame.
            UpdateLockOn();

            UpdateLockOnBoss(15);

            // During a wall attack the copy is skipped and m_X, m_Y and m_Z keep their last
            // values.
            if (m_Type == eAIType.AI_WALL_ATTACK) return;

            // m_Behaviour is set by EntryEnemy, so this copy depends on EntryEnemy having built
            // the boss first.
            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;
        }
    }
}
