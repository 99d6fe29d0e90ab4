/*
 * Spawns and runs a boss that uses the "Hips" bone as its collision emitter and sets up a shadow
 * node. It sets a fixed player ID on its cPlayerBehaviour components and uses a death-camera
 * distance offset of 10. preload caches the prefab statically, and the constructor applies the
 * distance offset and QuakeCancel. EntryEnemy clones the prefab and sets physics, collision
 * layers, a mass of 10 and wall-attack limits. UpdateEnemy runs the base update and lock-on with
 * -100 passed to UpdateLockOnBoss, then copies X, Y and Z from the shared boss behaviour unless a
 * wall attack is running.
 */
using Rebirth1.Sys;
using UnityEngine;


namespace Rebirth1.Chase
{
    /**
	 * 大ボスコントローラー0017
	 */
    public class cChaseBoss017 : cChaseEnemy
    {
        /** ボス質量 */
        private const float BOSS_MASS = 10.0f;

        /** 死亡時カメラの距離オフセット値 */
        private const float DISTANCE_OFFSET = 10.0f;

        /// <summary>
        /// Shared boss prefab. It is null until preload and after unload, and EntryEnemy returns
        /// null while it is null.
        /// </summary>
        private static GameObject m_Enemy01Org = null;

        /** ボス共通 */
        private cBossBehaviour m_Behaviour;

        /** パラメータ */
        private cBoss017Behaviour m_Beh;

        /**
		 * コンストラクタ
		 */
        public cChaseBoss017(GameObject obj)
            : base(obj)
        {
            preload();
            // Applies the 10.0 offset defined above. The constructor also sets QuakeCancel.
            BossDistanceOffset = DISTANCE_OFFSET;
            QuakeCancel = true;
        }

        /// <summary>
        /// Static flag so the prefab loads once for all instances until unload clears it.
        /// </summary>
        private static bool m_Loaded = false;

        /**
		 * プリロード
		 */
        public static void preload()
        {
            // Every constructor calls this, so the flag turns repeat calls into no-ops.
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss017.prefab") as GameObject;
                m_Loaded = true;
            }
        }

        /**
		 * アンロード
		 */
        public static void unload()
        {
            // Clearing the reference and the flag lets a later preload load the prefab again.
            m_Enemy01Org = null;
            m_Loaded = false;
        }

        /**
		 * デストラクタ
		 */
        ~cChaseBoss017()
        {
        }


        /**
		 * 出現処理
		 */
        public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
        {
            // チェイスマップ情報取得失敗
            if (m_MakeMap == null)
            {
                return null;
            }
            // Defense is assigned before the prefab check, so it is set even when spawning fails.
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);
            if (m_Enemy01Org == null)
            {
                return null;
            }

            // Reset so that a kind other than BOSS017 returns null instead of an old object.
            m_Object = null;

            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS017:	// ボス
                    m_Kind = kind;
                    m_Type = eAIType.AI_NONE;
                    // The clone keeps the prefab's position and rotation, and reparenting keeps
                    // that world pose.
                    m_Object = GameObject.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                    m_Beh = m_Object.GetComponentInChildren<cBoss017Behaviour>();
                    m_Object.transform.parent = parent;
                                
                    // Every cPlayerBehaviour in the clone gets the same fixed player ID.
                    cPlayerBehaviour[] enemys = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                    foreach(cPlayerBehaviour enemy in enemys)
                    {
                        enemy.m_PlayerID = (int)cChasePlayer.ePlayerID.CLOUD_STRIFE;
                    }

                    // Descendants are matched by name. With duplicates, the last "signal" and
                    // "Hips" win, and each "shadow" match gets SetupShadow.
                    Transform[] top_trans = m_Object.GetComponentsInChildren<Transform>();
                    foreach (Transform col in top_trans)
                    {
                        if (col.gameObject.name == "signal")
                        {
                            m_Signal = col.gameObject;
                        }
                        if (col.gameObject.name == "shadow")
                        {
                            SetupShadow(col.gameObject);
                        }
                        if (col.gameObject.name == "Hips")
                        {
                            m_Emitter = col.gameObject;
                        }
                    }

                    // All child bodies get interpolation and continuous collision before the map
                    // applies the same modes with its layer settings.
                    Rigidbody[] rigids = m_Object.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody rlg in rigids)
                    {
                        rlg.interpolation = RigidbodyInterpolation.Interpolate;
                        rlg.collisionDetectionMode = CollisionDetectionMode.Continuous;
                    }
                    m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                    m_MakeMap.SetModelLayer(m_Object, 16);

                    // m_ObjControl is cleared and then fetched again from the fully set-up clone.
                    m_ObjControl = null;
                    GetObjControl();

                    m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                    // Seeds the shared behaviour's m_X with 2, which UpdateEnemy copies into the
                    // enemy's own m_X.
                    m_Behaviour.m_X = 2.0f;

                    // Built on the "Hips" bone with 2.0 and 2.0 as the numeric arguments.
                    SetupBossCollision(m_Emitter, 2.0f, 2.0f, Vector3.zero);

                    m_Rigidbody2D.mass = BOSS_MASS;

                    // Wall-attack radius and limit come from the parameter component found after
                    // cloning.
                    m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
                    m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
                    break;
                default:
                    break;
            }
            return m_Object;
        }

        private void UpdateA(float px, float pz)
        {
        }

        /**
		 * 進行処理
		 */
        public override void UpdateEnemy(float px, float pz)
        {
            // チェイスマップ情報取得失敗
            if (m_MakeMap == null)
            {
                return;
            }

            // The base update and lock-on run before the wall-attack return, so they continue
            // during a wall attack.
            base.UpdateEnemy(px, pz);

            UpdateLockOn();

            // Passes -100 here, where the bosses with foot sparks pass 18.
            UpdateLockOnBoss(-100.0f);

            // 壁攻撃中は何もしない
            if (m_Type == eAIType.AI_WALL_ATTACK)
            {
                return;
            }

            // The enemy's X, Y and Z follow the shared boss behaviour on each frame outside a wall
            // attack.
            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;

        }
    }
}
