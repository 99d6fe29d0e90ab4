/*
 * Creates a stationary aim-marker effect at ground level that stays for LIFE_SPAN seconds and is
 * then destroyed. The prefab is loaded once into a static field that all instances share, through
 * preload in the constructor. EntryDirect instantiates it at the given X and Z, tags it as an
 * attack and sets APPEAR. UpdateEnemy starts the countdown on its first call and removes the
 * object when the countdown drops below zero. Unlike the burst and fire effects, it plays no
 * sound.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0057 : cChaseEnemy
    {
        /// <summary>
        /// Seconds the marker remains after its APPEAR frame.
        /// </summary>
        private const float LIFE_SPAN = 5.0f;

        public bool m_Wait;

        //	==================
        //	エフェクトリソース
        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss003_Type001/";

        //	==================
        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;
        //	==================

        public cChaseBullet0057(GameObject obj)
            : base(obj)
        {
            preload();
        }
        public static new void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = (cResources.Load(EFFPATH + "Eff_Boss003_Type001_aim_00.prefab", typeof(GameObject))) as GameObject;
                m_Loaded = true;
            }
        }
        public static new void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }
        ~cChaseBullet0057()
        {
        }
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation)
                as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
				m_Object.transform.parent = parent;

            m_X = x;
            // The y argument is ignored; the marker is always at height zero.
            m_Y = 0.0f;
            m_Z = z;

            GetObjControl();

            m_State = eAIState.AI_STATE_APPEAR;

            return (m_Object);
        }

        public override void UpdateEnemy(float px, float pz)
        {
             float deltaTime = Time.deltaTime;

             switch (m_State)
             {
                 case eAIState.AI_STATE_APPEAR:
                     // The countdown starts one frame after entry, so the marker lives LIFE_SPAN
                     // plus one frame.
                     m_State = eAIState.AI_STATE_ACCEL1;
                     avs = LIFE_SPAN;
                     break;
                 case eAIState.AI_STATE_ACCEL1:
                     if (avs > 0.0f)
                     {
                         avs -= deltaTime;
                         // Removal needs avs strictly below zero; afterwards state NONE matches no
                         // case.
                         if (avs < 0.0f)
                         {
                             avs = 0.0f;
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
