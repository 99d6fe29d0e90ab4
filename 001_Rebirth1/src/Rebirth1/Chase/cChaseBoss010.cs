/*
 * Builds and updates a chase-scene boss from a prefab held in a static field shared by all
 * instances. EntryEnemy clones the prefab under the given parent and forces every rigidbody to
 * interpolate with continuous detection. It sets the collision and model layers, sets up collision
 * with a mass of 10, and copies the wall-attack limits from the boss behaviour. No child names are
 * scanned, so m_Signal and m_Emitter are not assigned here. UpdateEnemy runs the base update and
 * lock-on each frame and copies the behaviour's position values unless a wall attack is in
 * progress.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    /// <summary>
    /// チェイスシーンのエネミー010
    /// 
    /// </summary>
    public class cChaseBoss010 : cChaseEnemy
    {
        const float BOSS_MASS = 10;  // 移動制限

        static GameObject m_Enemy01Org;  // 素のゲームオブジェクト

        private cBossBehaviour m_Behaviour;

        private cBoss010Behaviour m_Beh;

        public cChaseBoss010(GameObject obj) : base(obj)
        {
            // The prefab is loaded whether or not a map exists; no distance offset is set.
            preload();
        }


        /// <summary>
        /// Set after the first load attempt even if no GameObject came back; only unload clears it.
        /// </summary>
        static bool m_Loaded = false;

        /// <summary>
        /// プレロード
        /// </summary>
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss010.prefab") as GameObject;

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
        ~cChaseBoss010()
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

            // Read before the prefab and kind checks, so m_Defense is updated even on a null
            // return.
            m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

            if (m_Enemy01Org == null) return null;

            // Cleared so that a kind other than BOSS010 returns null, not an earlier object.
            m_Object = null;

            switch (kind)
            {
                case cChaseItem.eItemKind.BOSS010:
                    {
                        m_Kind = kind;
                        m_Type = eAIType.AI_NONE;

                        m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;

                        m_Beh = m_Object.GetComponentInChildren<cBoss010Behaviour>();

                        m_Object.transform.parent = parent;

                        cPlayerBehaviour[] behv = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
                        foreach (cPlayerBehaviour v in behv)
                        {
                            v.m_PlayerID = 1;   // 役割ID
                        }

                        // The root's rigidbody, if present, is included in the interpolation and
                        // continuous-detection settings.
                        Rigidbody[] bodys = m_Object.GetComponentsInChildren<Rigidbody>();
                        foreach (Rigidbody body in bodys)
                        {
                            body.interpolation = RigidbodyInterpolation.Interpolate;
                            body.collisionDetectionMode = CollisionDetectionMode.Continuous;
                        }

                        m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
                        m_MakeMap.SetModelLayer(m_Object, 16);	// エフェクトレイヤー

                        // Cleared so that nothing from an earlier instance reaches the collision
                        // setup below.
                        m_ObjControl = null;
                        GetObjControl();

                        m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
                        // This 2 is copied into m_X on the first update that is not a wall attack.
                        m_Behaviour.m_X = 2f;

                        // Radius 2.0 and second size 2 around an offset one unit up.
                        SetupBossCollision(m_ObjControl, 2.0F, 2F, new Vector3(0, 1, 0), 0);

                        m_Rigidbody2D.mass = BOSS_MASS;

                        // Needs a cBoss010Behaviour in the clone, found right after instantiation.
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

            // Lock-on runs before the wall-attack check, so it updates every frame.
            UpdateLockOn();

            UpdateLockOnBoss(15);

            // A wall attack leaves m_X, m_Y and m_Z at their previous values.
            if (m_Type == eAIType.AI_WALL_ATTACK) return;

            m_X = m_Behaviour.m_X;
            m_Y = m_Behaviour.m_Y;
            m_Z = m_Behaviour.m_Z;
        }
    }
}
