/*
 * Spawns a thunder ring effect that moves along a direction set by an angle, sinks to a fixed
 * height and runs toward smaller Z until its life or a Z limit ends it. EntryDirect clones the
 * prefab that preload loads once, tags it as attack kind B and stores the angle in radians. The
 * first UpdateEnemy call turns the base direction by that angle and starts the LIFE_SPAN timer,
 * and later calls move the ring and check whether to remove it.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
    //================================================================
    public class cChaseBullet0092 : cChaseEnemy
    {

        /// <summary>
        /// Floor height: m_Y drops by BULLET_SCALE_X per second and is clamped to this value.
        /// </summary>
        private const float LAND_Y = 0.8f;
        private const float BULLET_SCALE_X = 5.0f;
        /// <summary>
        /// Z moves at m_AddZ times this value per second, ten times the X rate, so the motion is
        /// mostly along Z.
        /// </summary>
        private const float BULLET_SCALE_Z = 50.0f;
        private const float LIMIT_Z = 10.0f;

        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;
        public float m_AddX;       // 移
        public float m_AddZ;       // 移
        public float m_Angle;

        //============================================================
        public cChaseBullet0092(GameObject obj)
            : base(obj)
        {
            preload();
        }

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_ThunderRing_00.prefab", typeof(GameObject)) as GameObject;
                m_Loaded = true;
            }
        }

        public static void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }

        ~cChaseBullet0092()
        {
        }

        //------------------------------------------------------------
        public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle)
        {
            m_Object = Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

            m_Object.transform.parent = parent;
            cBoss009Behaviour pBeh = (cBoss009Behaviour)m_MakeMap.GetBossBehaviour();
            if (pBeh != null)
            {
                cMakeMap.SetRigidbodySetting(m_Object, pBeh.m_Interpolation, pBeh.m_DetectionMode);
            }
            this.m_X = x;
            this.m_Y = y;
            this.m_Z = z;
            // Converts degrees to radians, so 30 becomes about 0.5236.
            this.m_Angle = angle * 0.017453292f;
            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;
            return m_Object;
        }

        private const float LIFE_SPAN = 5.1f;	// 飛んでいく時間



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
                    m_AddZ = -1.0f;
                    float fCos = Mathf.Cos(m_Angle);
                    float fSin = Mathf.Sin(m_Angle);
                    // Rotates the base direction (Z -1, X 0) by m_Angle; at 30 degrees this gives
                    // m_AddZ of about -0.866 and m_AddX of -0.5.
                    float Z1 = m_AddZ * fCos - m_AddX * fSin;
                    float X1 = m_AddZ * fSin + m_AddX * fCos;
                    m_AddZ = Z1;
                    m_AddX = X1;

                    avs = LIFE_SPAN;		// ライフ
                    break;

                //------------------
                case eAIState.AI_STATE_ACCEL1:
                    {
                        // With m_AddZ at -1 (angle 0), Z falls 50 per second, so a ring entering
                        // at Z 60 passes LIMIT_Z after about one second, well inside LIFE_SPAN.
                        m_X += m_AddX * BULLET_SCALE_X * deltaTime;
                        m_Y -= BULLET_SCALE_X * deltaTime;                    // Ｙは下げる
                        if (m_Y < LAND_Y)
                        {
                            m_Y = LAND_Y;
                        }
                        m_Z += m_AddZ * BULLET_SCALE_Z * deltaTime;                    // Ｚ方向に伸ばす

                        if (avs > 0)
                        {
                            avs -= deltaTime;
                            // The ring is removed when the timer runs out or when Z falls below
                            // LIMIT_Z, whichever comes first.
                            if ((avs < 0) || (m_Z < LIMIT_Z))
                            {
                                avs = 0;
                                Object.Destroy(m_Object);
                                m_Object = null;
                                m_ObjControl = null;
                                this.m_State = eAIState.AI_STATE_NONE;
                            }
                            else if ((m_X < -3f) || (m_X > 3f))
                            {
                                this.m_Object.SetActive(false);
                            }
                        }
                    }
                    break;

            }
        }

    }
}
