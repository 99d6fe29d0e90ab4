/*
 * Spawns and drives a second escort vehicle. preload loads the vehicle prefab and a tail-lamp
 * effect once into static fields. EntryEnemy builds the vehicle only for the ESCORT002 kind. It
 * hangs a tail lamp on the body core, finds the body and tire children, configures rigidbodies and
 * collision, and plays the first audio clip of the vehicle's behaviour. UpdateEnemy spins both
 * tires by a fixed step per call and copies the cBossBehaviour position into m_X, m_Y and m_Z.
 * EntryEnemy must succeed before UpdateEnemy, which reads m_Behaviour without a null check.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using Rebirth1.Sys;
    public class cChaseEscort002 : cChaseEnemy
    {
        private const float TireRadius = 0.6f; // タイヤ半径
        private const float RADIAN2DEGREE = 57.29576f;
        private const float BOSS_MASS = 2.0f;
        private const float JUMP_WAIT_TIME = 0.5f;		// ジャンプ待ち時間（秒）
        private const float SLIDE_WAIT_TIME1 = 1.1f;    // スライド待ち時間（秒）

        /// <summary>
        /// Vehicle prefab shared by all instances and loaded once by preload.
        /// </summary>
        private static GameObject m_Enemy01Org = null;
        /// <summary>
        /// Tail-lamp effect prefab, cloned onto the body_core child of each spawned vehicle.
        /// </summary>
        private static GameObject m_Eff_Enemy_TailLamp_00Org = null;
        private bool m_BigJump = false;
        private float m_SlideCountWait1 = 0;
        private float m_JumpCountWait1 = 0;
        /// <summary>
        /// Mesh renderer of the shadow child, found at spawn time.
        /// </summary>
        private MeshRenderer m_ChaseBossShadow;
        private GameObject m_body;
        private GameObject m_FrontTireObj = null;
        private GameObject m_RearTireObj = null;
        private cBossBehaviour m_Behaviour = null;
        private mbChaseEscort002 m_Beh = null;
        /// <summary>
        /// Current tire rotation in degrees about the local X axis, kept within 0 to 360.
        /// </summary>
        private float m_TireAngle = 0.0f;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="obj"></param>
        public cChaseEscort002(GameObject obj) : base(obj)
        {
            // Makes sure both prefabs exist before EntryEnemy needs them.
            preload();
            m_SlideCountWait1 = 0;
            m_JumpCountWait1 = 0;
            m_BigJump = false;
            m_body = null;
            m_Z = 0;
        }
        /// <summary>
        /// Nothing in this class clears the flag, so once loaded the prefabs stay in the static
        /// fields.
        /// </summary>
        private static bool m_Loaded = false;

        /// <summary>
        /// Preload
        /// </summary>
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Escort/vehicle002.prefab") as GameObject;
                m_Eff_Enemy_TailLamp_00Org = cResources.Load("Assets/ABResources/Chase/Effect/EnemyBikeLight/Eff_Enemy_TailLamp_00.prefab") as GameObject;
                m_Loaded = true;
            }
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~cChaseEscort002()
        {
        }

        /// <summary>
        /// 登録
        /// </summary>
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
        {
            if (m_MakeMap == null)
            {
                return null;
            }
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);
            m_Object = null;
            // Only ESCORT002 builds a vehicle; any other kind leaves m_Object null, so null is
            // returned.
            switch (kind)
            {
                case cChaseItem.eItemKind.ESCORT002:
                    m_Kind = kind;
                    m_Type = eAIType.AI_NONE;
                    m_Object = UnityEngine.Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                    Rebirth1.Map.cMap.SetReflection(m_Object);
                    m_Beh = m_Object.GetComponentInChildren<mbChaseEscort002>();
                    BossDistanceOffset = m_Beh.DISTANCE_OFFSET;
                    m_Object.transform.parent = parent;
                    cChaseShadow shadow = m_Object.GetComponentInChildren<cChaseShadow>();
                    // Takes the first MeshRenderer found under the cChaseShadow child.
                    m_ChaseBossShadow = shadow.gameObject.GetComponentInChildren<MeshRenderer>();
                    cPlayerBehaviour[] beh = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                    foreach (cPlayerBehaviour b in beh) {
                        b.m_PlayerID = 1;
                    }
                    Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
                    // One pass over all descendants finds the signal, body and tire objects by
                    // name and attaches a tail lamp to body_core. The body and tire names come
                    // from the behaviour component.
                    foreach (Transform t in trans) {
                        if (t.name == "signal") {
                            m_Emitter = t.gameObject;
                            m_Signal = t.gameObject;
                        } else if (t.name == m_Beh.BIKE_BODY_NAME) {
                            m_body = t.gameObject;
                        } else if (t.name == "body_core") {
                            // The lamp is created at body_core's world pose, then parented to it
                            // and scaled to one eighth.
                            GameObject tailLamp = UnityEngine.Object.Instantiate(m_Eff_Enemy_TailLamp_00Org, t.position, t.rotation) as GameObject;
                            tailLamp.transform.parent = t.gameObject.transform;
                            tailLamp.transform.localScale = Vector3.one * 0.125f;
                        } else if (t.name == m_Beh.FRONT_TIRE) {
                            m_FrontTireObj = t.gameObject;
                        } else if (t.name == m_Beh.REAR_TIRE) {
                            m_RearTireObj = t.gameObject;
                        }
                    }
                    Rigidbody[] rigid = m_Object.GetComponentsInChildren<Rigidbody>();
                    // Interpolation and continuous collision detection keep the moving bodies
                    // smooth and stop fast contacts from passing through.
                    foreach (Rigidbody r in rigid) {
                        r.interpolation = RigidbodyInterpolation.Interpolate;
                        r.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    }
                    m_MakeMap.SetCollisionLayer(m_Object, -1);
                    m_MakeMap.SetModelLayer(m_Object, 16);

                    // Cleared first so that GetObjControl looks up the control of the new object.
                    m_ObjControl = null;
                    GetObjControl();
                    // The sound plays only when an object control was found.
                    if (m_ObjControl != null)
                    {
                        cChaseSe.PlayAtObj(m_ObjControl, m_Beh.m_AudioClip[0], false, false);
                    }
                    m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                    m_Behaviour.m_X = 2.0f;
                    SetupBossCollision(null, 1.0f, 2.0f, new Vector3(0, 1, 0));
                    // 質量を増やすことにより、衝突してもあまり吹き飛ばないようにする
                    m_Rigidbody2D.mass = BOSS_MASS;
                    break;

                default:
                    break;
            }
            return m_Object;
        }

        /// <summary>
        /// 速度調整
        /// </summary>
        /// <param name="px"></param>
        /// <param name="pz"></param>
        private void UpdateA(float px, float pz)
        {
        }

        /// <summary>
        /// 更新
        /// </summary>
        /// <param name="px"></param>
        /// <param name="pz"></param>
        public override void UpdateEnemy(float px, float pz)
        {
            if (m_MakeMap == null)
            {
                return;
            }
            // Both tires receive the same angle; a tire child that was not found is skipped.
            if (m_FrontTireObj != null)
            {
                m_FrontTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0, 0);
            }
            if (m_RearTireObj != null)
            {
                m_RearTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0, 0);
            }
            // The angle advances after it is applied, so the first update shows 0. It wraps by
            // 360, e.g. 350 + 19.098587 = 369.098587 becomes 9.098587.
            m_TireAngle += 19.098587f;
            if (360 <= m_TireAngle)
            {
                m_TireAngle -= 360;
            }
            // Position comes from the behaviour component, so these fields mirror it on every
            // update.
            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;
        }
    }
}
