/*
 * Spawns and runs a boss whose clone is set up with a fixed player ID on its cPlayerBehaviour
 * components. The "Hips" bone serves as the collision emitter, and the left and right hand bones
 * are exposed through public fields. preload caches the prefab statically, and the constructor
 * also sets QuakeCancel. EntryEnemy clones the prefab and sets physics, collision layers, a mass
 * of 10 and wall-attack limits. UpdateEnemy runs the base update and lock-on, then copies X, Y and
 * Z from the shared boss behaviour unless a wall attack is running.
 */
using Rebirth1.Sys;
using UnityEngine;


namespace Rebirth1.Chase
{
    /**
	 * 大ボスコントローラー0015
	 */
    public class cChaseBoss015 : cChaseEnemy
    {
        /** ボス質量 */
        private const float BOSS_MASS = 10.0f;

        /// <summary>
        /// Shared boss prefab. It is null until preload and after unload, and EntryEnemy returns
        /// null while it is null.
        /// </summary>
        private static GameObject m_Enemy01Org = null;
        
        /// <summary>
        /// Set to the "RightHandIndex" child during EntryEnemy, and stays null if no such child
        /// exists.
        /// </summary>
        public GameObject m_HandR = null;
        /// <summary>
        /// Set to the "LeftHandIndex" child during EntryEnemy, and stays null if no such child
        /// exists.
        /// </summary>
        public GameObject m_HandL = null;

        /** ボス共通 */
        private cBossBehaviour m_Behaviour;

        /** パラメータ */
        private cBoss015Behaviour m_Beh;

        /**
		 * コンストラクタ
		 */
        public cChaseBoss015(GameObject obj)
            : base(obj)
        {
            preload();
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
            // Runs from every constructor, so the flag makes calls after the first one do nothing.
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss015.prefab") as GameObject;
                m_Loaded = true;
            }
        }

        /**
		 * アンロード
		 */
        public static void unload()
        {
            // Clearing the reference and the flag makes the next preload load the prefab again.
            m_Enemy01Org = null;
            m_Loaded = false;
        }

        /**
		 * デストラクタ
		 */
        ~cChaseBoss015()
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
            // Defense is stored before the prefab check, so it is set even when spawning fails.
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);
            if (m_Enemy01Org == null)
            {
                return null;
            }

            // Reset so that a kind other than BOSS015 returns null.
            m_Object = null;

            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS015:	// ボス
                    m_Kind = kind;
                    m_Type = eAIType.AI_NONE;
                    // The clone uses the prefab's own position and rotation, and reparenting keeps
                    // that world pose.
                    m_Object = GameObject.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                    m_Beh = m_Object.GetComponentInChildren<cBoss015Behaviour>();
                    m_Object.transform.parent = parent;

                    // Every cPlayerBehaviour in the clone gets the same fixed player ID.
                    cPlayerBehaviour[] guards = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                    foreach(cPlayerBehaviour guard in guards)
                    {
                        guard.m_PlayerID = (int)cChasePlayer.ePlayerID.CLOUD_STRIFE;
                    }

                    // Child names are matched on all descendants. With duplicates, the last match
                    // is kept for each field.
                    Transform[] top_trans = m_Object.GetComponentsInChildren<Transform>();
                    foreach (Transform col in top_trans)
                    {
                        if (col.gameObject.name == "signal")
                        {
                            m_Signal = col.gameObject;
                        }
                        if (col.gameObject.name == "Hips")
                        {
                            m_Emitter = col.gameObject;
                        }
                        if (col.gameObject.name == "LeftHandIndex")
                        {
                            m_HandL = col.gameObject;
                        }
                        if (col.gameObject.name == "RightHandIndex")
                        {
                            m_HandR = col.gameObject;
                        }
                    }

                    Rigidbody[] rigid = m_Object.GetComponentsInChildren<Rigidbody>();
                    foreach (Rigidbody rig in rigid)
                    {
                        rig.interpolation = RigidbodyInterpolation.Interpolate;
                        rig.collisionDetectionMode = CollisionDetectionMode.Continuous; 
                    }
                    m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                    m_MakeMap.SetModelLayer(m_Object, 16);

                    // m_ObjControl is cleared and then fetched again from the finished clone.
                    m_ObjControl = null;
                    GetObjControl();

                    m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                    // Seeds the shared behaviour's m_X with 2, which UpdateEnemy copies into the
                    // enemy's own m_X.
                    m_Behaviour.m_X = 2.0f;                    

                    // Collision is built on the "Hips" bone taken as m_Emitter above.
                    SetupBossCollision(m_Emitter, 1.0f, 0.0f, Vector3.zero);

                    m_Rigidbody2D.mass = BOSS_MASS;

                    // Wall-attack radius and limit come from the parameter component fetched after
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

            UpdateLockOnBoss(18.0f);

            // 壁攻撃中は何もしない
            if (m_Type == eAIType.AI_WALL_ATTACK)
            {
                return;
            }

            // The enemy's X, Y and Z follow the shared boss behaviour each frame outside a wall
            // attack.
            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;

        }
    }
}
