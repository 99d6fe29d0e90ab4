/*
 * Spawns an attack effect that can be held in place while m_Wait is set, turning toward the player
 * each frame. Once released, it moves along Z toward the Z given to the update for 1.75 seconds
 * and is then removed. EntryDirect clones the prefab that preload loads once, tags it as attack
 * kind A and places it at height 0. UpdateEnemy first runs down m_ScaleCount, then handles the
 * hold, the launch and the countdown.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
    //================================================================
    public class cChaseBullet0122 : cChaseEnemy
    {
        private const float BULLET_SPEED = 0.80f;
        private const float BULLET_SCALE_WAIT = 1.00f;

        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;

        /// <summary>
        /// Public hold flag: while it is true the object stays in the appear state and keeps facing
        /// the player.
        /// </summary>
        public bool m_Wait;		// 溜め中
        public float m_AddX;       // 移
        public float m_AddY;
        public float m_AddZ;       // 移
        public float m_Angle;
        private Transform m_BulletTrans;
        /// <summary>
        /// Counts down from 1 to 0 in seconds, but only while m_BulletTrans is set.
        /// </summary>
        private float m_ScaleCount;

        //============================================================
        public cChaseBullet0122(GameObject obj)
            : base(obj)
        {
            preload();
        }

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Enemy_Behemoth_Attack_00.prefab", typeof(GameObject)) as GameObject;
                m_Loaded = true;
            }
        }

        public static void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }

        ~cChaseBullet0122()
        {
        }

        //============================================================
        // 煙の再生を制御
        void SmokeEnabled(bool val)
        {
            // Needs m_ObjControl, so it only works after GetObjControl; it turns emission on or
            // off for each particle system under it.
            ParticleSystem[] pCArray = m_ObjControl.GetComponentsInChildren<ParticleSystem>();
            foreach (ParticleSystem pC in pCArray)
            {
                pC.enableEmission = val;
            }
        }

        //------------------------------------------------------------
        public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle = 0f)
        {
            m_Object = Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);

            m_Object.transform.parent = parent;
            this.m_X = x;
            this.m_Y = 0f;
            this.m_Z = z;
            this.m_Angle = angle * 0.017453292f;
            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;
            // Starts the one-second count that the top of UpdateEnemy runs down.
            m_ScaleCount = 1.0f;

            LookAtPlayer();

            return m_Object;
        }

        //------------------------------------------------------------
        // 向きを変える
        void LookAtPlayer()
        {
            if (m_BulletTrans == null)
            {
                return;
            }
            m_BulletTrans.LookAt(m_MakeMap.GetPlayerBody().transform);
        }

        //============================================================
        // オブジェクトの個別更新
        public override void UpdateEnemy(float px, float pz)
        {
            float deltaTime = Time.deltaTime;

            // The count is clamped at 0 and is not reset afterwards.
            if ((m_BulletTrans != null) && (m_ScaleCount > 0f) )
            {
                m_ScaleCount -= Time.deltaTime;
                if (m_ScaleCount < 0f)
                {
                    m_ScaleCount = 0f;
                }
            }

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:
                    LookAtPlayer();
                    // While held, the launch waits; the speed is taken from the gap on the frame
                    // m_Wait is cleared.
                    if (m_Wait)
                    {
                        break;
                    }
                    this.m_State = eAIState.AI_STATE_ACCEL1;
                    // With m_Z 30 and pz 5 the speed is -20 per second, so the object ends 35
                    // units lower, at Z -5, after 1.75 s.
                    m_AddZ = (pz - m_Z) * BULLET_SPEED;
                    avs = 1.75f;
                    break;

                //------------------
                case eAIState.AI_STATE_ACCEL1:
                    m_Z += m_AddZ * deltaTime;                    // Ｚ方向に伸ばす

                    // Removal waits for the countdown to go below 0.
                    if (avs > 0)
                    {
                        avs -= deltaTime;
                        if (avs < 0)
                        {
                            avs = 0;
                            Object.Destroy(m_Object);
                            m_Object = null;
                            m_ObjControl = null;
                            this.m_State = eAIState.AI_STATE_NONE;

                        }
                    }
                    break;

            }
        }

    }
}
