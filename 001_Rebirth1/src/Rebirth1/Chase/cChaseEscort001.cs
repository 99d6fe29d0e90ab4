/*
 * Spawns and drives one escort vehicle enemy in the chase mode. preload fills static prefab slots
 * once: the vehicle variant chosen by idx and three crash-smoke effects. EntryEnemy instantiates
 * the vehicle under a parent and sets up its physics, collision and lock-on gauge. UpdateEnemy
 * refreshes the damage smoke from the enemy HP and copies the position held by the child
 * cBossBehaviour into m_X, m_Y and m_Z. The static prefabs are shared by every instance until
 * unload clears them. EntryEnemy must run before UpdateEnemy, because UpdateEnemy reads
 * m_Behaviour and m_Object, which only EntryEnemy assigns.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using Rebirth1.GM;
    using Rebirth1.Sys;
    public class cChaseEscort001 : cChaseEnemy
    {
        private const float TireRadius = 0.6f; // タイヤ半径
        private const float RADIAN2DEGREE = 57.29576f;
        private const float BOSS_MASS = 2.0f;
        private const float JUMP_WAIT_TIME = 0.5f;		// ジャンプ待ち時間（秒）
        private const float SLIDE_WAIT_TIME1 = 1.1f;    // スライド待ち時間（秒）

        /// <summary>
        /// Vehicle prefab shared by all instances; preload sets it and unload clears it.
        /// </summary>
        private static GameObject m_Enemy01Org = null;
        /// <summary>
        /// Crash-smoke prefabs indexed by smoke level minus one, so levels 1 to 3 map to slots 0 to
        /// 2.
        /// </summary>
        private static GameObject[] m_CrashOrg = null;
        private GameObject m_FrontTireObj = null;
        private GameObject m_RearTireObj = null;
        private cBossBehaviour m_Behaviour = null;
        private mbChaseEscort001 m_Beh = null;
        private float m_TireAngle = 0.0f;
        private GameObject m_LockOnObj = null;
        /// <summary>
        /// Smoke level currently shown; UpdateSmoke compares against it so the effect is rebuilt
        /// only when the level changes.
        /// </summary>
        private int m_LastSmokeLevel = 0;
        private GameObject m_SmokeObj = null;
        /// <summary>
        /// HP seen at the last UpdateSmoke call; the constructor seeds it with the current HP, so
        /// no smoke work happens until HP actually changes.
        /// </summary>
        private long m_LastHP = 1000;

        /// <summary>
        /// コンストラクタ
        /// </summary>
        /// <param name="obj"></param>
        public cChaseEscort001(GameObject obj, int idx = 0) : base(obj)
        {
            // Makes sure the prefabs exist before any EntryEnemy call; does nothing if they are
            // already loaded.
            preload(idx);
            m_LastHP = cBattleParam.instance.enemy.hp;
            m_Z = 0;
        }
        /// <summary>
        /// Guards preload so the prefabs load once per load/unload cycle; while it is set, a later
        /// preload with a different idx keeps the prefab from the first call.
        /// </summary>
        private static bool m_Loaded = false;

        /// <summary>
        /// Preload
        /// </summary>
        public static void preload(int idx)
        {
            if (!m_Loaded)
            {
                if (idx == 0)
                {
                    m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Escort/vehicle001.prefab") as GameObject;
                } else {
                    // Variant prefabs append "_0" and idx to the name, e.g. idx 2 loads
                    // vehicle001_02.prefab.
                    m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Escort/vehicle001_0"+idx.ToString()+".prefab") as GameObject;
                }
                string p = "Assets/ABResources/Chase/Effect/Escort/Vehicle/";
                m_CrashOrg = new GameObject[3];
                m_CrashOrg[0] = cResources.Load(p + "Eff_VehicleCrash_LV1_00.prefab") as GameObject;
                m_CrashOrg[1] = cResources.Load(p + "Eff_VehicleCrash_LV2_00.prefab") as GameObject;
                m_CrashOrg[2] = cResources.Load(p + "Eff_VehicleCrash_LV3_00.prefab") as GameObject;
                m_Loaded = true;
            }
        }

        /// <summary>
        /// Unload
        /// </summary>
        public static void unload()
        {
            // Clearing the flag along with the references makes the next preload load the assets
            // again.
            m_Enemy01Org = null;
            m_CrashOrg = null;
            m_Loaded = false;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~cChaseEscort001()
        {
        }

        /// <summary>
        /// 登録
        /// </summary>
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
        {
            // Without the map owner there are no stage parameters or gauge, so nothing is spawned
            // and null is returned.
            if (m_MakeMap == null)
            {
                return null;
            }
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);
            m_Object = null;
            m_Kind = kind;
            m_Type = eAIType.AI_NONE;
            m_Object = UnityEngine.Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
            Rebirth1.Map.cMap.SetReflection(m_Object);
            m_Beh = m_Object.GetComponentInChildren<mbChaseEscort001>();
            // The gauge is made visible only when the race view returned one.
            m_LockOnObj = m_MakeMap.raceView.CreateEscortGauge(m_Object.transform, new Vector3(0, 1, 0));
            if (m_LockOnObj != null)
            {
                m_LockOnObj.SendMessage("SetVisible", true);
            }
            BossDistanceOffset = m_Beh.DISTANCE_OFFSET;
            m_Object.transform.parent = parent;

            cPlayerBehaviour[] beh = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
            // Tags every player behaviour inside the vehicle with ID 1.
            foreach (cPlayerBehaviour b in beh) {
                b.m_PlayerID = 1;
            }
            Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
            foreach (Transform t in trans) {
                // The child named "signal" serves as both the emitter and the signal object.
                if (t.name == "signal") {
                    m_Emitter = t.gameObject;
                    m_Signal = t.gameObject;
                } else if (t.name == "body_core") {

                }
            }
            Rigidbody[] rigid = m_Object.GetComponentsInChildren<Rigidbody>();
            // Interpolation and continuous collision detection keep the moving bodies smooth and
            // stop fast contacts from passing through.
            foreach (Rigidbody r in rigid) {
                r.interpolation = RigidbodyInterpolation.Interpolate;
                r.collisionDetectionMode = CollisionDetectionMode.Continuous;
            }
            m_MakeMap.SetCollisionLayer(m_Object, -1);
            m_MakeMap.SetModelLayer(m_Object, 16);
            // Cleared first so that GetObjControl looks up the control of the newly created
            // object.
            m_ObjControl = null;
            GetObjControl();
            m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
            m_Behaviour.m_X = 2.0f;
            SetupBossCollision(null, 1.0f, 3.0f, new Vector3(0, 1, 0));
            // 質量を増やすことにより、衝突してもあまり吹き飛ばないようにする
            m_Rigidbody2D.mass = BOSS_MASS;
            return m_Object;
        }

        /// <summary>
        /// 破損エフェクト更新
        /// </summary>
        private void UpdateSmoke()
        {
            // Runs the threshold check only when HP has changed since the last call.
            if (m_LastHP == cBattleParam.instance.enemy.hp)
            {
                return;
            }
            int smoke = -1;
            m_LastHP = cBattleParam.instance.enemy.hp;
            // The fraction of max HP picks the level: below 0.1 gives 3, below 0.4 gives 2, below
            // 0.7 gives 1, and anything else gives -1, meaning no smoke. For example, 300 of 1000
            // gives 0.3, which is level 2 and the LV2 prefab.
            float hp = (float)cBattleParam.instance.enemy.hp / (float)cBattleParam.instance.enemy.hpMax;
            if (hp < 0.1f)
            {
                smoke = 3;
            } else if (hp < 0.4f)
            {
                smoke = 2;
            } else if (hp < 0.7f)
            {
                smoke = 1;
            }
            // On a level change the old effect is destroyed first, so at most one smoke object is
            // attached at a time; level -1 leaves none.
            if (m_LastSmokeLevel != smoke)
            {
                if (m_SmokeObj != null)
                {
                    UnityEngine.Object.Destroy(m_SmokeObj);
                    m_SmokeObj = null;
                }
                if (0 < smoke)
                {
                    m_SmokeObj = UnityEngine.Object.Instantiate(m_CrashOrg[smoke - 1], Vector3.zero, Quaternion.identity) as GameObject;
                    // Parented to the vehicle with an identity local transform so the smoke
                    // follows the body.
                    m_SmokeObj.transform.parent = m_Object.transform;
                    m_SmokeObj.transform.localPosition = Vector3.zero;
                    m_SmokeObj.transform.localRotation = Quaternion.identity;
                    m_SmokeObj.transform.localScale = Vector3.one;
                }
                m_LastSmokeLevel = smoke;
            }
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
            UpdateSmoke();
            // Position comes from the behaviour component, so m_X, m_Y and m_Z mirror it on every
            // update.
            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;
        }
    }
}
