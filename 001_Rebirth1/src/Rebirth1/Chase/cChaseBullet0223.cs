/*
 * Spawns a bullet effect at a given spot. Once released, it travels straight along negative Z at
 * BULLET_SPEED and is destroyed after LIFE_TIME seconds. A static prefab is loaded once and
 * shared. EntryDirect instantiates and places it, and UpdateEnemy runs a two-state timer. The
 * caller can set m_Wait to hold the bullet in APPEAR until it clears the flag.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBullet0223 : cChaseEnemy
    {
        private const float LIFE_TIME = 4.0f;


        private static GameObject m_Eff_00Org;
        /// <summary>
        /// Set once the prefab is loaded. unload clears both fields, so the next constructor
        /// reloads the prefab.
        /// </summary>
        private static bool m_Loaded;
        

        public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;
        public float BULLET_SPEED = 0.8f;

        private Transform m_BulletTrans;

        public cChaseBullet0223(GameObject obj) : base(obj)
        {
            // Ensures the shared prefab exists before EntryDirect uses it.
            preload();
        }


        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss011_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss011_Type001_Attack_Blizzadrd.prefab", typeof(GameObject)) as GameObject;

                m_Loaded = true;
            }
        }
        public static void unload()
        {
            m_Eff_00Org = null;

            m_Loaded = false;
        }



        // デストラクタ
        ~cChaseBullet0223()
        {

        }



        // 出現
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = (GameObject)GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
            // The stage deceleration value, truncated to int.
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
            m_Object.transform.parent = parent;
            m_X = x;
            // All three coordinates are kept as given; this bullet does no aiming.
            m_Y = y;
            m_Z = z;

            GetObjControl();
 
            m_State = eAIState.AI_STATE_APPEAR;

            return m_Object;
        }



        // 更新 
        public override void UpdateEnemy(float px, float pz)
        {
            float dTime = Time.deltaTime;

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:

                    // While m_Wait is true, the bullet stays in APPEAR, does not move, and its
                    // life timer has not started.
                    if (m_Wait == true)
                    {
                        break;
                    }

                    m_State = eAIState.AI_STATE_ACCEL1;

                    // The velocity is fixed at release, so changing BULLET_SPEED afterwards does
                    // not affect this bullet.
                    m_AddZ = -BULLET_SPEED;
                    avs = LIFE_TIME;
                    break;
                case eAIState.AI_STATE_ACCEL1:

                    // Only Z changes; m_X and m_Y stay where EntryDirect put them.
                    m_Z += m_AddZ * dTime;

                    if (avs > 0.0f)
                    {
                        avs -= dTime;
                        // After 4 seconds of travel the effect is destroyed and the state becomes
                        // NONE, so later updates fall through the switch.
                        if (avs < 0.0f)
                        {
                            avs = 0.0f;
                            GameObject.Destroy(m_Object);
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
