/*
 * Builds and updates a chase-scene boss from a prefab shared by all instances through a static
 * field. EntryEnemy clones the prefab under the given parent and records the signal and hip
 * children. It creates empty anchor objects under the tail and both hands, and records the
 * rigidbody object that carries a cChaseCollision. Interpolation and detection mode come from the
 * boss behaviour, and collision is set up on the hip object. Each frame, UpdateEnemy runs the base
 * update and lock-on and passes the behaviour's CollisionSleep to that collision object. After
 * that it copies the position values unless a wall attack is running.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    /// <summary>
    /// チェイスシーンのエネミー009
    /// 
    /// </summary>
    public class cChaseBoss009 : cChaseEnemy
    {
        const float BOSS_MASS = 10;  // 移動制限

        /// <summary>
        /// Assigned to BossDistanceOffset by the constructor for every instance.
        /// </summary>
        const int DISTANCE_OFFSET = 9;

        static GameObject m_Enemy01Org;  // 素のゲームオブジェクト

        /// <summary>
        /// Empty anchor made under tail_A by EntryEnemy; it stays null if the prefab has no tail_A
        /// child.
        /// </summary>
        public GameObject m_tail_End;

        /// <summary>
        /// Empty anchor made under R_hand; null when no such child exists.
        /// </summary>
        public GameObject m_MuzzleR;

        /// <summary>
        /// Empty anchor made under L_hand; null when no such child exists.
        /// </summary>
        public GameObject m_MuzzleL;

        private cBossBehaviour m_Behaviour;

        private cBoss009Behaviour m_Beh;

        /// <summary>
        /// The last rigidbody object under the clone that also has a cChaseCollision; UpdateEnemy
        /// drives its sleep flag.
        /// </summary>
        private GameObject m_collision;

        public cChaseBoss009(GameObject obj) : base(obj)
        {
            // Unlike bosses 007 and 008, the load and offset happen whether or not a map exists.
            preload();

            BossDistanceOffset = DISTANCE_OFFSET;
        }

        static bool m_Loaded = false;

        /// <summary>
        /// プレロード
        /// </summary>
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss009.prefab") as GameObject;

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
        ~cChaseBoss009()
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
            if (m_MakeMap == null) return null;

            // Read before the prefab and kind checks, so m_Defense changes even when null is
            // returned.
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

            if (m_Enemy01Org == null) return null;

            // Reset so that an unmatched kind returns null rather than an earlier object.
            m_Object = null;

            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS009:
                    {
                        m_Kind = kind;
                        m_Type = eAIType.AI_NONE;

                        m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;

                        m_Beh = m_Object.GetComponentInChildren<cBoss009Behaviour>();

                        m_Object.transform.parent = parent;

                        cPlayerBehaviour[] behv = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                        foreach (cPlayerBehaviour v in behv)
                        {
                            v.m_PlayerID = 1;   // 役割ID
                        }

                        // The root is scanned too, and a repeated name makes the later match win.
                        Transform[] objs = m_Object.GetComponentsInChildren<Transform>();
                        foreach (Transform obj in objs)
                        {
                            if (obj.name == "signal")
                            {
                                m_Signal = obj.gameObject;
                            }
                            else if (obj.name == "hip")
                            {
                                m_Emitter = obj.gameObject;
                            }
                            else if (obj.name == "tail_A")
                            {
                                // The anchor is created at scene root and then parented to tail_A.
                                m_tail_End = new GameObject();
                                m_tail_End.name = "tail_End";
                                m_tail_End.transform.parent = obj;
                                // The local offset is set after parenting, so it is measured in
                                // tail_A's space; unit scale and identity rotation make the anchor
                                // follow tail_A exactly.
                                m_tail_End.transform.localPosition = new Vector3(-0.22f, 0f, 0f);
                                m_tail_End.transform.localScale = Vector3.one;
                                m_tail_End.transform.localRotation = Quaternion.identity;
                            }
                            else if (obj.name == "L_hand")
                            {
                                // The left and right muzzles use the same local offset except for
                                // its z value.
                                m_MuzzleL = new GameObject();
                                m_MuzzleL.name = "MuzzleL";
                                m_MuzzleL.transform.parent = obj;
                                m_MuzzleL.transform.localPosition = new Vector3(-0.2014384f, -0.01381563f, -0.0007924251f);
                                m_MuzzleL.transform.localScale = Vector3.one;
                                m_MuzzleL.transform.localRotation = Quaternion.identity;
                            }
                            else if (obj.name == "R_hand")
                            {
                                m_MuzzleR = new GameObject();
                                m_MuzzleR.name = "MuzzleR";
                                m_MuzzleR.transform.parent = obj;
                                m_MuzzleR.transform.localPosition = new Vector3(-0.2014384f, -0.01381563f, 0.0005246662f);
                                m_MuzzleR.transform.localScale = Vector3.one;
                                m_MuzzleR.transform.localRotation = Quaternion.identity;
                            }
                        }

                        Rigidbody[] bodys = m_Object.GetComponentsInChildren<Rigidbody>();
                        foreach (Rigidbody body in bodys)
                        {

                            // Rigidbody settings are left as the prefab has them; only the
                            // collision object is recorded, and with several such objects the last
                            // in the list wins.
                            cChaseCollision c = body.gameObject.GetComponent<cChaseCollision>();
                            if (c != null)
                            {
                                m_collision = body.gameObject;
                            }

                        }

                        // Interpolation and detection mode are taken from the behaviour instead of
                        // the fixed values the other bosses use.
                        m_MakeMap.SetCollisionLayer(m_Object, -1, m_Beh.m_Interpolation, m_Beh.m_DetectionMode);
                        m_MakeMap.SetModelLayer(m_Object, 16);

                        m_ObjControl = null;
                        GetObjControl();

                        m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                        m_Behaviour.m_X = 2f;

                        // Collision is set up on the hip object found above rather than on
                        // m_ObjControl, with a zero offset.
                        SetupBossCollision(m_Emitter, 2.5F, 4F, new Vector3(0, 0, 0), 0);

                        m_Rigidbody2D.mass = BOSS_MASS;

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

            UpdateLockOn();

            UpdateLockOnBoss(15);

            // 当たり判定の更新
            if (m_collision != null)
            {
                // Looked up every frame from the stored object. This runs before the wall-attack
                // return, so the sleep flag follows the behaviour during wall attacks too.
                cChaseCollision col = m_collision.GetComponent<cChaseCollision>();
                col.m_Sleep = m_Behaviour.CollisionSleep;
            }

            // During a wall attack, m_X, m_Y and m_Z keep their last values.
            if (m_Type == eAIType.AI_WALL_ATTACK) return;

            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;
        }
    }
}
