/*
 * Moves a support-machine effect in two timed legs. In the first, over WAIT1 seconds, Z goes
 * linearly toward TARGET_POSZ while X shrinks linearly from its start value to zero. In the
 * second, over WAIT2 seconds, it heads back to Z = 10 and is then destroyed. The prefab is a
 * static shared by all instances and is loaded in the constructor through preload. EntryDirect
 * must run before UpdateEnemy. It sets the first leg's speed and the ACCEL1 state. The switch to
 * ACCEL2 recomputes the speed and starts the flight sound loop.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0054 : cChaseEnemy
    {
        /// <summary>
        /// End Z of the first leg; the second leg always returns to Z = 10.
        /// </summary>
        public float TARGET_POSZ = 50.0f;
        public float WAIT1 = 1.5f;
        public float WAIT2 = 2.5f;
        public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;

        //	==================
        //	エフェクトリソース
        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss003_Type001/";

        //	==================
        private static GameObject m_EffectOrg = null;
        private static bool m_Loaded = false;

        private Animator m_Anim;

        private AudioClip[] m_Clip;
        /// <summary>
        /// Starting X, kept so X can be scaled toward zero as the first leg's timer runs down.
        /// </summary>
        private float m_X0;
        //	==================

        public cChaseBullet0054(GameObject obj)
            : base(obj)
        {
            preload();
        }
        public static new void preload()
        {
            if (!m_Loaded)
            {
                m_EffectOrg = (cResources.Load(EFFPATH + "Eff_Boss003_Type001_SupportMachine_01.prefab", typeof(GameObject))) as GameObject;
                m_Loaded = true;
            }
        }
        public static new void unload()
        {
            m_EffectOrg = null;
            m_Loaded = false;
        }
        ~cChaseBullet0054()
        {
        }
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = UnityEngine.Object.Instantiate(m_EffectOrg, m_EffectOrg.transform.position, m_EffectOrg.transform.rotation)
                as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
            m_Anim = m_Object.GetComponentInChildren<Animator>();

				m_Object.transform.parent = parent;

            m_X0 = x;
            m_X = x;
            m_Y = y;
            m_Z = z;

            // Example: z = 0, so m_AddZ = 50 / 1.5, about 33.3 units per second.
            avs = WAIT1;
            m_AddZ = ((TARGET_POSZ) - m_Z) / avs;

            GetObjControl();


            m_State = eAIState.AI_STATE_ACCEL1;

            return (m_Object);
        }

        public override void UpdateEnemy(float px, float pz)
        {
            float deltaTime = Time.deltaTime;

            switch (m_State)
            {
                case eAIState.AI_STATE_ACCEL1:
                    m_Z += m_AddZ * deltaTime;

                    if (avs > 0.0f)
                    {
                        avs -= deltaTime;
                        // X is scaled by the remaining fraction of the first leg. With x = 2, X is
                        // 1.0 halfway through. On the last frame avs can be slightly negative,
                        // putting X just past zero.
                        m_X = m_X0 * (avs/WAIT1);
                        if (avs <= 0.0f)
                        {
                            avs = WAIT2;
                            // Recomputed from the actual Z, which may have overshot TARGET_POSZ a
                            // little. Example: Z = 50 gives (10 - 50) / 2.5 = -16 units per
                            // second.
                            m_AddZ = ((10) - m_Z) / avs;
                            m_State = eAIState.AI_STATE_ACCEL2;

                            cBoss005Behaviour Beh = (cBoss005Behaviour)m_MakeMap.GetBossBehaviour();
                            if (Beh != null)
                            {
                                Beh.PlayAudio(Beh.SE_SUPPORT_FLY_LOOP, m_Object);
                            }

                        }
                    }
                    break;
                case eAIState.AI_STATE_ACCEL2:
                    m_Z += m_AddZ * deltaTime;

                    if (avs > 0.0f)
                    {
                        avs -= deltaTime;
                        // Checking with <= means an exact zero also ends the second leg and
                        // removes the object.
                        if (avs <= 0.0f)
                        {
                            UnityEngine.Object.Destroy(m_Object);
                            m_Object = null;
                            m_ObjControl = null;
                            m_State = eAIState.AI_STATE_NONE;
                        }
                    }
                    break;
            }
        }
    }
}
