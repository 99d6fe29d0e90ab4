/*
 * Spawns and updates one chase-mode boss whose prefab is held in static fields shared by all
 * instances. preload loads it once and unload releases it. The constructor preloads and sets the
 * distance offset and quake flag only when a map exists. EntryEnemy clones the prefab, passes its
 * signal, shadow and Hips children to the base enemy, applies physics settings and builds
 * collision around the Hips object. UpdateEnemy runs each frame: it calls the base update and
 * lock-on, then copies the behaviour's coordinates unless a wall attack is active.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using Sys;

     /// <summary>
    /// エネミークラス
    /// </summary>	/// 
    public class cChaseBoss025 : cChaseEnemy
    {
        private const float BOSS_MASS = 3.0f;

        /// <summary>
        /// Used twice. The constructor stores it as BossDistanceOffset, and UpdateEnemy passes it
        /// plus 5, giving 15, as the lock-on argument.
        /// </summary>
        private const float DISTANCE_OFFSET = 10f;

        static GameObject m_Enemy01Org = null;
        //プレイヤーの挙動
        cBossBehaviour m_Behaviour = null;
        cBoss025Behaviour m_Beh;
        /// <summary>
        /// 生成
        /// </summary>
        /// <param name="obj">対象の親オブジェクト</param>
        public cChaseBoss025(GameObject obj) : base(obj)
        {
            if (null != m_MakeMap)
            {
                preload();
                BossDistanceOffset = DISTANCE_OFFSET;
                QuakeCancel = true;

            }
        }

        /// <summary>
        /// Guards the one-time load. The flag becomes true even if the prefab load returned null,
        /// and only unload sets it back.
        /// </summary>
        static bool m_Loaded = false;
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss025.prefab") as GameObject;

                m_Loaded = true;
            }
        }
        public static void unload()
        {
            m_Enemy01Org = null;
            m_Loaded = false;
        }

        /// <summary>
        /// デストラクタ
        /// </summary>
        ~cChaseBoss025()
        {

        }



        /// <summary>
        /// エネミーの出現条件が揃った時
        /// 対象をインスタンスして生存状態にする
        /// </summary>
        /// <param name="parent">エネミーの親</param>
        /// <param name="kind">対象の種類</param>
        /// <returns></returns>
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
        {
            if (null == m_MakeMap)
            {
                return null;
            }

            // ボスの防御力の設定
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

            //Unity側で生成している時は復活させない
            if (null == m_Enemy01Org)
            {
                return null;
            }
            // Cleared so any kind other than BOSS025 leaves the switch with a null result.
            m_Object = null;

            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS025:
                    m_Kind = kind;
                    m_Type = eAIType.AI_NONE;
                    m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                    m_Beh = m_Object.GetComponentInChildren<cBoss025Behaviour>();

                    m_Object.transform.parent = parent;
                    cPlayerBehaviour[] l = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                    // Every player behaviour found in the clone is assigned player ID 1.
                    foreach (cPlayerBehaviour pb in l)
                    {
                        pb.m_PlayerID = 1;
                    }
                    Transform[] self = m_Object.GetComponentsInChildren<Transform>();
                    // The root and every descendant are compared by exact name. If two children
                    // share a name the later one is kept, and an absent name leaves that field as
                    // it was.
                    foreach (Transform t in self)
                    {
                        if (t.name == "signal")
                        {
                            m_Signal = t.gameObject;
                        }
                        else if (t.name == "shadow")
                        {
                            SetupShadow(t.gameObject);
                        }
                        else if (t.name == "Hips")
                        {
                            m_Emitter = t.gameObject;
                        }
                    }
                    Rigidbody[] possessRigidbody = m_Object.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody rb in possessRigidbody)
                    {
                        rb.interpolation = RigidbodyInterpolation.Interpolate;
                        rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    }
                    //衝突判定対応

                    m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                    m_MakeMap.SetModelLayer(m_Object, 16);

                    //モーション付属のコンポーネントを取得しておく
                    m_ObjControl = null;
                    GetObjControl();

                    m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                    // Seeds the behaviour's m_X, which UpdateEnemy copies into the enemy's m_X on
                    // each normal frame.
                    m_Behaviour.m_X = 2f;

                    // Collision is centred on the Hips object with no offset, with 1.3 and 1.5 as
                    // its two numeric arguments. m_Emitter must already be found above.
                    SetupBossCollision(m_Emitter, 1.3f, 1.5f, new Vector3(0f, 0f, 0f));
                    m_Rigidbody2D.mass = BOSS_MASS;
                    m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                    m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
                    break;

                default:
                    // 対応する種類がなし
                    break;
            }
            return m_Object;
        }

        /// <summary>
        /// AIモード:Aの処理
        /// 自由に動く
        /// </summary>
        /// <param name="px"></param>
        /// <param name="pz"></param>
        private void UpdateA(float px, float pz)
        {

        }
        /// <summary>
        /// エネミーの処理(毎フレーム呼ぶ)
        /// </summary>
        public override void UpdateEnemy(float px, float pz)
        {
            if (null == m_MakeMap)
            {
                return;
            }
            base.UpdateEnemy(px, pz);

            UpdateLockOn();
            UpdateLockOnBoss(DISTANCE_OFFSET + 5);

            // In a wall attack the method stops here, so the enemy's m_X, m_Y and m_Z are not
            // overwritten from the behaviour that frame.
            if (m_Type == eAIType.AI_WALL_ATTACK)
            {
                return;
            }

            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;

        }
    }
}
