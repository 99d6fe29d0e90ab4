/*
 * Spawns a comet effect that stays where it is placed for LIFE_TIME seconds. While its bomb
 * collider is enabled, it records the closest player distance into the boss behaviour's
 * DistanceMin. EntryDirect clones the prefab that preload loads once, tags it as attack kind NC,
 * finds the child named bomb and caches the boss behaviour cast to cBoss012Behaviour. UpdateEnemy
 * starts the timer, does the distance work each frame and destroys the object when the time runs
 * out.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
    //================================================================
    public class cChaseBullet0121 : cChaseEnemy
    {
        private const float BULLET_SPEED = 0.80f;
        private const float LIFE_TIME = 5.0f;

        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;

        public float m_AddX;       // 移
        public float m_AddY;       // 移
        public float m_AddZ;       // 移
        private Transform m_BulletTrans;
		/// <summary>
		/// Shared with the boss: this bullet lowers its DistanceMin and resets it to 0.
		/// </summary>
		private cBoss012Behaviour m_Beh;
        /// <summary>
        /// Child with a cChaseCollision named bomb; it stays null if none is found, which switches
        /// the distance tracking off.
        /// </summary>
        private GameObject m_Bomb;

        //============================================================
        public cChaseBullet0121(GameObject obj)
            : base(obj)
        {
            preload();
        }

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss006_Type001_Comet00.prefab", typeof(GameObject)) as GameObject;
                m_Loaded = true;
            }
        }

        public static void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }

        ~cChaseBullet0121()
        {
        }

        //------------------------------------------------------------
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NC);

            // 親オブジェクト設定
            m_Object.transform.parent = parent;

            // 爆発
            cChaseCollision[] pCAry = m_Object.GetComponentsInChildren<cChaseCollision>();
            // The search stops at the first match.
            foreach (cChaseCollision pC in pCAry)
            {
                if (pC.gameObject.name == "bomb")
                {
                    m_Bomb = pC.gameObject;
                    break;
                }
            }

            // The y argument is ignored and the comet sits at height 0.
            this.m_X = x; this.m_Y = 0f; this.m_Z = z;
            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;
			// Cached here because UpdateEnemy reads it every frame while the comet is alive.
			m_Beh = (cBoss012Behaviour)m_MakeMap.GetBossBehaviour();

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
                    avs = LIFE_TIME;
                    break;

                case eAIState.AI_STATE_ACCEL1:
                    {
                        if( avs > 0 )
                        {
                            // 爆発エフェクトが再生中の場合のみ（モーション切り替え後となるため）
                            if (m_Bomb != null)
                            {
                                // Tracking is skipped while the player is invincible or while
                                // DistanceMin is 0 or less.
                                if (m_MakeMap.PlayerInvincible == false && m_Beh.DistanceMin > 0f)
                                {
                                    Collider col = m_Bomb.GetComponent<Collider>();
                                    // The collider's enabled state decides when the explosion
                                    // counts, so the distance is measured only while it is on.
                                    if (col.enabled == true)
                                    {
                                        // X is scaled by lane size and Z by 0.3, as for the
                                        // machine-gun shot; with lane size 2, the comet at (0, 0,
                                        // 10) and the player at (1, 0, 10), the distance is 2.
                                        float laneSize = m_MakeMap.GetLaneSize();
                                        float moveXmov = 0.3f;
                                        float ex = m_X * laneSize;
                                        float ez = m_Z * moveXmov;
                                        float px2 = (m_MakeMap.GetPlayerX()) * laneSize;
                                        float py = m_MakeMap.GetPlayerY();
                                        float pz2 = (m_MakeMap.GetPlayerZ()) * moveXmov;
                                        // プレイヤーの方向
                                        Vector3 v = new Vector3(m_AddX, m_AddY, m_AddZ);
                                        Vector3 vp = new Vector3(px2 - ex, py - this.m_Y, pz2 - ez);
                                        float distance = vp.magnitude;

                                        // Keeps the smallest distance seen over all frames.
                                        if (m_Beh.DistanceMin > distance)
                                        {
                                            m_Beh.DistanceMin = distance;
                                        }
                                    }
                                }
                            }

                            // While the damage camera or the barrier wait runs, DistanceMin is
                            // forced to 0, which also blocks the tracking above.
                            if ((m_MakeMap.DamageCameraCount > 0f) || (m_MakeMap.BarrierWaitCount > 0f))
                            {
                                m_Beh.DistanceMin = 0f;
                            }

                            // The timer runs after the distance work, so the last frame is still
                            // measured.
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
}
