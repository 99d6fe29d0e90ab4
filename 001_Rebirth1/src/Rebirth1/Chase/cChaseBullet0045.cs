/*
 * Spawns a boss projectile effect at ground level and slides it toward negative Z at a fixed speed
 * until its lifetime runs out. The prefab is loaded once into a static field that every instance
 * shares: the constructor calls preload, and unload clears it so the next construction loads it
 * again. EntryDirect must follow construction. It instantiates the prefab, tags it with attack
 * info, plays a sound through the boss behaviour and sets the APPEAR state, which UpdateEnemy then
 * advances each frame.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0045 : cChaseEnemy
    {
        /// <summary>
        /// Seconds the effect lives after its APPEAR frame; at 30 units per second it covers about
        /// 300 units of -Z in that time.
        /// </summary>
        private const float LIFE_SPAN = 10.0f;

        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss002_Type002/";

        /// <summary>
        /// Per-second Z step, copied from BULLET_SPEED in EntryDirect, so changing BULLET_SPEED
        /// later does not affect a bullet already entered.
        /// </summary>
        public float m_AddZ;

        //	==================
        //	エフェクトリソース
        private static GameObject m_Eff_00Org = null;
        /// <summary>
        /// True once the shared prefab is loaded, so preload skips the load until unload resets it.
        /// </summary>
        private static bool m_Loaded = false;
        //	==================
        public float BULLET_SPEED = 30.0f;
        cBoss004Behaviour m_Beh;

        public cChaseBullet0045(GameObject obj)
            : base(obj)
        {
            preload();
        }
        public static new void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = (cResources.Load(EFFPATH + "Eff_Boss002_Type002_ThunderPillar_00.prefab", typeof(GameObject))) as GameObject;
                m_Loaded = true;
            }
        }
        public static new void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }
        ~cChaseBullet0045()
        {
        }
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation)
                as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
				m_Object.transform.parent = parent;

            m_Beh = (cBoss004Behaviour)m_MakeMap.GetBossBehaviour();
            m_Beh.PlayAudio(m_Beh.SE_THUNDER, null);

            m_X = x;
            // The y argument is ignored; the effect is always placed at height zero.
            m_Y = 0.0f;
            m_Z = z;

            m_AddZ = BULLET_SPEED;
            GetObjControl();

            m_State = eAIState.AI_STATE_APPEAR;
            return (m_Object);
        }

        public override void UpdateEnemy(float px, float pz)
        {
             float deltaTime = Time.deltaTime;

             switch (m_State)
             {
                 // APPEAR lasts one frame and only starts the countdown, so movement begins on the
                 // following update.
                 case eAIState.AI_STATE_APPEAR:
                     m_State = eAIState.AI_STATE_ACCEL1;
                     avs = LIFE_SPAN;
                     break;
                 case eAIState.AI_STATE_ACCEL1:
                     if (avs > 0.0f)
                     {
                         m_Z -= m_AddZ * deltaTime;
                         avs -= deltaTime;
                         // Removal happens on the frame avs first drops below zero; state NONE
                         // matches no case, so later calls do nothing.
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
