/*
 * Spawns a machine-gun shot effect for the boss whose behaviour is cBoss009Behaviour and runs it
 * through two timed phases. EntryDirect clones the shared prefab that preload loads once, tags it
 * as attack kind A and increments the behaviour's m_BulletNum. UpdateEnemy spends HIT_LIFE seconds
 * in the appear phase, recording the closest player distance into the behaviour's DistanceMin,
 * then decrements m_BulletNum and waits LIFE_SPAN seconds before destroying the object. The prefab
 * reference and the load flag are static, so every instance shares one load and unload resets it
 * for all of them.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
    //================================================================
    public class cChaseBullet0091 : cChaseEnemy
    {
        /// <summary>
        /// Value written to m_Beh.m_DistanceMin in place of a measured distance when a semi-auto
        /// jump is detected.
        /// </summary>
        private const float LARGE_NUM = 10000000.0f;

        private static GameObject m_Eff_00Org = null;
        /// <summary>
        /// Guards preload so the prefab is loaded only once until unload clears the flag.
        /// </summary>
        private static bool m_Loaded = false;

        public bool m_Wait;		// 溜め中

        /// <summary>
        /// Set when this shot sees a semi-auto jump; after that it stops updating DistanceMin and
        /// stops checking for jumps.
        /// </summary>
        private bool m_SemiAuto;
        private cBoss009Behaviour m_Beh;

        //============================================================
        public cChaseBullet0091(GameObject obj)
            : base(obj)
        {
            // Makes sure the static prefab reference is filled before EntryDirect clones it.
            preload();
        }

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_MachineGun_00.prefab", typeof(GameObject)) as GameObject;
                m_Loaded = true;
            }
        }

        public static void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }

        ~cChaseBullet0091()
        {
        }

        //------------------------------------------------------------
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
            // The stage parameter is truncated to int here, so 2.9 becomes 2.
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);

            m_Beh = (cBoss009Behaviour)m_MakeMap.GetBossBehaviour();
            if (m_Beh != null)
            {
                cMakeMap.SetRigidbodySetting(m_Object, m_Beh.m_Interpolation, m_Beh.m_DetectionMode);
                // Counts shots still in their appear phase; UpdateEnemy decrements it when a shot
                // leaves that phase, so the two must stay paired.
                m_Beh.m_BulletNum++;
            }

            m_Object.transform.parent = parent;
            this.m_X = x;
            // The y argument is ignored and the shot always sits at height 0.5.
            this.m_Y = 0.5f;
            this.m_Z = z;

            GetObjControl();
            // avs is the phase timer, and the appear phase lasts HIT_LIFE seconds.
            avs = HIT_LIFE;
            m_State = eAIState.AI_STATE_APPEAR;
            return m_Object;
        }

		private const float	HIT_LIFE = 0.6f;
        private const float LIFE_SPAN = 1.4999999f;	// 飛んでいく時間



        //============================================================
        // オブジェクトの個別更新
        public override void UpdateEnemy(float px, float pz)
        {
            float deltaTime = Time.deltaTime;

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:		// 表示した瞬間
                    if (avs > 0)
                    {
                        avs -= deltaTime;
                        if (!m_SemiAuto)
                        {
                            // A DistanceMin of 0 or less switches tracking off; it is forced to 0
                            // below while the damage camera or the barrier wait runs.
                            if (m_Beh.DistanceMin > 0f)
                            {
                                float laneSize = m_MakeMap.GetLaneSize();
                                float moveXmov = 0.3f;
                                // For both the shot and the player, X is scaled by lane size and Z
                                // by 0.3, so both points are measured in one space; with lane size
                                // 2, the shot at (1, 0.5, 10) and the player at (0, 0.5, 10), v is
                                // (-2, 0, 0) and the distance is 2.
                                float ex = m_X * laneSize;
                                float ez = m_Z * moveXmov;
                                float px2 = (m_MakeMap.GetPlayerX()) * laneSize;
                                float py = m_MakeMap.GetPlayerY();
                                float pz2 = (m_MakeMap.GetPlayerZ()) * moveXmov;
                                Vector3 v = new Vector3(px2 - ex, py - this.m_Y , pz2 - ez);
                                float distance = v.magnitude;

                                // Keeps only the smallest distance seen across frames and across
                                // shots.
                                if (m_Beh.DistanceMin > distance)
                                {
                                    m_Beh.DistanceMin = distance;
                                }
                            }

                            if (m_Beh.m_DistanceMin > 0f)
                            {
                                // A jump with semi-auto input replaces the recorded value with
                                // LARGE_NUM and marks this shot so it stops tracking.
                                if (m_MakeMap.IsJumping() && m_MakeMap.InputSemiAuto)
                                {
                                    m_Beh.m_DistanceMin = LARGE_NUM;
                                    m_SemiAuto = true;
                                }
                            }
                        }

                        if ((m_MakeMap.DamageCameraCount > 0f) || (m_MakeMap.BarrierWaitCount > 0f))
                        {
                            m_Beh.DistanceMin = 0f;
                        }
                        // Leaving the appear phase restarts avs with LIFE_SPAN, so a shot lives
                        // about 0.6 + 1.5 seconds in total.
                        if (avs < 0)
                        {
                            avs = LIFE_SPAN;
                            this.m_State = eAIState.AI_STATE_ACCEL1;
                            m_Beh.m_BulletNum--;
                        }
                    }
                    break;
                case eAIState.AI_STATE_ACCEL1:
                    if (avs > 0)
                    {
                        avs -= deltaTime;
                        if (avs < 0)
                        {
                            avs = 0;
                            // Clears both references after destroying the object and ends in
                            // AI_STATE_NONE, a state that no case of the switch handles.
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
