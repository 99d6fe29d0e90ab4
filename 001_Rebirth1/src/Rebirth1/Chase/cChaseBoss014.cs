/*
 * Spawns and runs a boss with mass 3 and no shadow or spark effect. preload caches the prefab in a
 * static field, and EntryEnemy clones it, records its "signal" and "Emitter" children, then sets
 * physics, collision layers and wall-attack limits. UpdateEnemy runs the base update, then copies
 * only X and Z from the shared boss behaviour, and skips even that during a wall attack. It calls
 * no lock-on update and has no step jump.
 */
using Rebirth1.Sys;
using UnityEngine;


namespace Rebirth1.Chase
{
    /**
	 * 大ボスコントローラー0014
	 */
    public class cChaseBoss014 : cChaseEnemy
    {
        /** ボス質量 */
        private const float BOSS_MASS = 3.0f;

        /// <summary>
        /// Shared boss prefab. It is null until preload and after unload, and EntryEnemy returns
        /// null while it is null.
        /// </summary>
        private static GameObject m_Enemy01Org = null;

        /** ボス共通 */
        private cBossBehaviour m_Behaviour;

        /** パラメータ */
        private cBoss014Behaviour m_Beh;


        private Animator m_FootSparkAnim;

        /**
		 * コンストラクタ
		 */
        public cChaseBoss014(GameObject obj)
            : base(obj)
        {
            preload();
        }

        /// <summary>
        /// Static flag that makes preload load the prefab only once until unload clears it.
        /// </summary>
        private static bool m_Loaded = false;

        /**
		 * プリロード
		 */
        public static void preload()
        {
            // The constructor calls this for each instance, so repeat calls are no-ops.
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss014.prefab") as GameObject;

                m_Loaded = true;
            }
        }

        /**
		 * アンロード
		 */
        public static void unload()
        {
            // Clearing the reference and the flag lets the next preload load the prefab again.
            m_Enemy01Org = null;
            m_Loaded = false;
        }

        /**
		 * デストラクタ
		 */
        ~cChaseBoss014()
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

            // Reset so that a kind other than BOSS014 returns null.
            m_Object = null;

            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS014:	// ボス
                    m_Kind = kind;
                    m_Type = eAIType.AI_NONE;
                    // The clone keeps the prefab's position and rotation, and reparenting keeps
                    // that world pose.
                    m_Object = GameObject.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
                    m_Beh = m_Object.GetComponentInChildren<cBoss014Behaviour>();
                    m_Object.transform.parent = parent;

                    // Names are matched on every descendant. With duplicates, the last match is
                    // kept.
                    Transform[] top_trans = m_Object.GetComponentsInChildren<Transform>();
                    foreach (Transform col in top_trans)
                    {
                        if (col.gameObject.name == "signal")
                        {
                            m_Signal = col.gameObject;
                        }
                        if (col.gameObject.name == "Emitter")
                        {
                            m_Emitter = col.gameObject;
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
                    
                    // m_ObjControl is cleared and fetched again after the layer setup. The
                    // Animator lookup below reads it, so it must be filled first.
                    m_ObjControl = null;
                    GetObjControl();

                    m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                    // Seeds the shared behaviour's m_X with 2, which UpdateEnemy copies into the
                    // enemy's own m_X.
                    m_Behaviour.m_X = 2.0f;
                    m_FootSparkAnim = m_ObjControl.GetComponentInChildren<Animator>();

                    SetupBossCollision(m_Emitter, 1.0f, 0.0f, Vector3.zero);

                    // Mass 3, against 10 in the other boss types here.
                    m_Rigidbody2D.mass = BOSS_MASS;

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

            // The base update runs before the wall-attack check, so it still runs during a wall
            // attack.
            base.UpdateEnemy(px, pz);
            
            // 壁攻撃中は何もしない
            if (m_Type == eAIType.AI_WALL_ATTACK)
            {
                return;
            }

            // Only X and Z follow the behaviour. The enemy's m_Y is left unchanged here.
            m_X = m_Behaviour.m_X;
            m_Z = m_Behaviour.m_Z;

        }
    }
}
