/*
 * Spawns a whirlwind effect that moves along Z toward the Z passed into its first update and is
 * removed after a fixed 1.75 seconds. EntryDirect clones the prefab that preload loads once, tags
 * it as attack kind A, places it at height 0 and tries to face the player. UpdateEnemy sets the
 * speed once in the appear state, then moves the whirlwind and counts down.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
    //================================================================
    public class cChaseBullet0120 : cChaseEnemy
    {
        /// <summary>
        /// Fraction of the Z gap covered per second.
        /// </summary>
        private const float BULLET_SPEED = 0.80f;
        private const float BULLET_SCALE_WAIT = 1.00f;

        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;

        public float m_AddX;       // 移
        public float m_AddY;
        public float m_AddZ;       // 移
        public float m_Angle;
        private Transform m_BulletTrans;

        //============================================================
        public cChaseBullet0120(GameObject obj)
            : base(obj)
        {
            preload();
        }

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss006_Type001_Whirlwind_00.prefab", typeof(GameObject)) as GameObject;
                m_Loaded = true;
            }
        }

        public static void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }

        ~cChaseBullet0120()
        {
        }

		//============================================================
		// 煙の再生を制御
		void SmokeEnabled(bool val)
		{
			// Needs m_ObjControl, so it only works after GetObjControl has run in EntryDirect; it
			// turns emission on or off for each particle system under it.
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

            // Runs after GetObjControl and does nothing while m_BulletTrans is null.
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

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:
                    this.m_State = eAIState.AI_STATE_ACCEL1;
                    // The speed is fixed from the gap on this frame only; with m_Z 20 and pz 0 it
                    // is -16 per second, so after 1.75 s the whirlwind sits at 20 - 28 = -8, past
                    // the target.
                    m_AddZ = (pz - m_Z) * BULLET_SPEED;
                    avs = 1.75f;
                    break;

                //------------------
                case eAIState.AI_STATE_ACCEL1:
                    m_Z += m_AddZ * deltaTime;                    // Ｚ方向に伸ばす

                    // The object is removed only when the countdown goes below 0.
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
