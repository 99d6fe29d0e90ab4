/*
 * Spawns a ground fire effect that runs toward smaller Z at a fixed speed and is removed once it
 * passes WALL_LIMIT_Z. EntryDirect clones the prefab that preload loads once, tags it as attack
 * kind NB, and plays two sounds through the boss behaviour when X is strictly between 0 and 1. The
 * first update sets the velocity and later updates move the object. cChaseBullet0093 creates one
 * of these at the point where its shell lands.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
    //================================================================
    public class cChaseBullet0094 : cChaseEnemy
    {
        /// <summary>
        /// Units per second along Z; the value is negative so the fire moves toward smaller Z.
        /// </summary>
        private const float BULLET_SPEED = -90f;
        private const float WALL_LIMIT = 5.7f;
        private const float WALL_LIMIT_Z = -7f;

        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;

        public bool m_Wait;		// 溜め中
        public float m_AddX;       // 移
        public float m_AddY;
        public float m_AddZ;       // 移
        public float m_Angle;
        private Transform m_BulletTrans;

        //============================================================
        public cChaseBullet0094(GameObject obj)
            : base(obj)
        {
            preload();
        }

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_GroundFire_00.prefab", typeof(GameObject)) as GameObject;
                m_Loaded = true;
            }
        }

        public static void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }

        ~cChaseBullet0094()
        {
        }

        //------------------------------------------------------------
        public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle = 0f)
        {
            m_Object = Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);

            m_Object.transform.parent = parent;
            cBoss009Behaviour pBeh = (cBoss009Behaviour)m_MakeMap.GetBossBehaviour();
            if (pBeh != null)
            {
                cMakeMap.SetRigidbodySetting(m_Object, pBeh.m_Interpolation, pBeh.m_DetectionMode);
                // Sounds play only for X in the open range (0, 1); fires spawned at any other X
                // are silent.
                if ((x > 0.0f) && (x < 1.0f))
                {
                    pBeh.PlayAudio(pBeh.SE_NAPALM_HIT, m_Object);
                    pBeh.PlayAudio(pBeh.SE_FIREWALL_LOOP, m_Object);
                }
            }

            this.m_X = x;
            this.m_Y = y;
            this.m_Z = z;
            // Stored in radians after adding 180 degrees, so the default of 0 becomes about
            // 3.1416.
            this.m_Angle = (angle + 180f) * 0.017453292f;
            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;
            return m_Object;
        }

        //============================================================
        // オブジェクトの個別更新
        public override void UpdateEnemy(float px, float pz)
        {
            float deltaTime = Time.deltaTime;

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:
                    this.m_State = eAIState.AI_STATE_ACCEL1;
                    m_AddX = 0;
                    // The appear frame only sets the velocity; movement begins on the next update.
                    m_AddZ = BULLET_SPEED;
                    break;

                //------------------
                case eAIState.AI_STATE_ACCEL1:
                    // At -90 per second, a fire spawned at Z 20 passes -7 after 0.3 seconds.
                    m_Z += m_AddZ * deltaTime;                    // Ｚ方向に伸ばす
                    if (m_Z < WALL_LIMIT_Z)
                    {
                        Object.Destroy(m_Object);
                        m_Object = null;
                        m_ObjControl = null;
                        this.m_State = eAIState.AI_STATE_NONE;
                    }
                    break;

            }
        }

    }
}
