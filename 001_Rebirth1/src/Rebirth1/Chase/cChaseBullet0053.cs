/*
 * Flies a support-machine effect in a straight line along Z from its start to Z = 10. The trip
 * takes exactly LIFE_SPAN seconds, after which the object is destroyed. EntryDirect loads nothing
 * itself, since the constructor's preload has filled the shared static prefab. It instantiates
 * that prefab and tags it as an attack, and it fixes the per-second Z step from the start
 * position. It then starts a flight sound loop on the object and sets ACCEL1 directly, skipping
 * APPEAR. UpdateEnemy moves and counts down each frame.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0053 : cChaseEnemy
    {
        private const float WALL_LIMIT = 2.7f;
        
        /// <summary>
        /// Read once in EntryDirect, so changing it afterwards does not alter a bullet already in
        /// flight.
        /// </summary>
        public float LIFE_SPAN = 2.5f;
        public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;

        //	==================
        //	エフェクトリソース
        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss003_Type001/";

        //	==================
        private static GameObject m_EffectOrg = null;
        /// <summary>
        /// Shared across instances; preload loads the prefab only while this is false, and unload
        /// resets it.
        /// </summary>
        private static bool m_Loaded = false;

        private Vector3 m_Target1;
        private Animator m_Anim;
        int m_ID;

        private AudioClip[] m_Clip;
        //	==================

        public cChaseBullet0053(GameObject obj)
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
        ~cChaseBullet0053()
        {
        }
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = UnityEngine.Object.Instantiate(m_EffectOrg, m_EffectOrg.transform.position, m_EffectOrg.transform.rotation)
                as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
            m_Anim = m_Object.GetComponentInChildren<Animator>();

				m_Object.transform.parent = parent;

            m_X = x;
            m_Y = y;
            m_Z = z;

            // Example: z = -15 with LIFE_SPAN 2.5 gives m_AddZ = (10 + 15) / 2.5 = 10 units per
            // second.
            avs = LIFE_SPAN;
            m_AddZ = ((10) - m_Z) / avs;

            GetObjControl();

            cBoss005Behaviour Beh = (cBoss005Behaviour)m_MakeMap.GetBossBehaviour();
            if (Beh != null)
            {
                Beh.PlayAudio(Beh.SE_SUPPORT_FLY_LOOP, m_Object);
            }

            m_State = eAIState.AI_STATE_ACCEL1;

            return (m_Object);
        }

        public override void UpdateEnemy(float px, float pz)
        {
            float deltaTime = Time.deltaTime;

            switch (m_State)
            {
                case eAIState.AI_STATE_ACCEL1:
                    // Z moves before the countdown check, so the final frame still advances and
                    // may pass Z = 10 slightly.
                    m_Z += m_AddZ * deltaTime;

                    if (avs > 0.0f)
                    {
                        avs -= deltaTime;
                        // Unlike the timed bursts, this check includes zero, so an exact zero also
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
