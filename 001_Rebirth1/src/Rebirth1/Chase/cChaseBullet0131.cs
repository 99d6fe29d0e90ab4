/*
 * Controls one comet of boss 013's fast meteor attack. EntryDirect clones the shared prefab, tags
 * it with attack info B, remembers the collision object named "bomb" and fetches the boss 013
 * behaviour. UpdateEnemy never changes the comet's position. For five seconds it lowers the
 * behaviour's DistanceMin to the closest distance seen between this comet and the player. While
 * the camera-damage or barrier-wait counters run, that distance is forced to zero.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス013 攻撃B 高速隕石
	/// </summary>
	public class cChaseBullet0131 : cChaseEnemy
	{
        const float BULLET_SPEED = 0.8f;
	    const float LIFE_TIME = 5.0f;
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type002/";
		/// <summary>
		/// Prefab shared by all instances. It is loaded once by preload, and constructing a bullet
		/// after unload loads it again.
		/// </summary>
		static GameObject m_Eff_00Org;
		static bool m_Loaded = false;

        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;

        private Transform m_BulletTrans;

	    private cBoss013Behaviour m_Beh;
	    private GameObject m_Bomb;
        //==============================constructor==============================
        public cChaseBullet0131(GameObject obj)
        :base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
			    // Effect_00
			    m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss006_Type002_Comet_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

		~cChaseBullet0131()
		{
			
		}

        // Startから呼ばれる弾始動のルーチン
	    public GameObject EntryDirect(Transform parent, float x, float y, float z)
	    {
	        m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

	        //汎用パラメータ
			var attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

	        m_Object.transform.parent = parent;

            //多段ヒットでの最大距離保管の為の子供の衝突判定をとっておく
	        var cols = m_Object.GetComponentsInChildren<cChaseCollision>();
	        // Takes the first collision component whose object is named "bomb". If none matches,
	        // m_Bomb stays null and the distance tracking below is skipped.
	        foreach (var c in cols)
	        {
	            if (c.gameObject.name == "bomb")
	            {
	                m_Bomb = c.gameObject;
	                break;
	            }
	        }

            m_X = x;
            // Height starts at 0 regardless of the y argument.
            m_Y = 0.0f;
            m_Z = z;

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;

	        // This is a direct cast, so the map's boss behaviour has to be a cBoss013Behaviour.
	        // DistanceMin is read and written through it.
	        m_Beh = (cBoss013Behaviour) m_MakeMap.GetBossBehaviour();

	        return m_Object;
	    }

	    //==============================AI==============================
		override public void UpdateEnemy(float px, float pz)
		{
            //経過時間
            var delta = Time.deltaTime;

            switch(m_State)
            {
                case eAIState.AI_STATE_APPEAR:
                    // Launches on the first update, with no wait flag, and starts the five-second
                    // lifetime.
                    m_State = eAIState.AI_STATE_ACCEL1;

			        avs = LIFE_TIME;
                    break;
				case eAIState.AI_STATE_ACCEL1:
                    if (avs > 0)
                    {
                        //残像距離の更新
                        if (m_Bomb != null && !m_MakeMap.PlayerInvincible && (m_Beh.DistanceMin > 0))
                        {
                            var col = m_Bomb.GetComponent<Collider>();
                            if (col.enabled)
                            {
                                //判定の距離
                                var ls = m_MakeMap.GetLaneSize();
                                var zs = 0.3f;

                                // X is scaled by the lane size and Z by 0.3, while Y is compared
                                // unscaled. For example, with lane size 2, a one-lane X gap, a
                                // 10-unit Z gap and equal heights, the distance is √(4+9) ≈ 3.61.
                                var bx = m_X * ls;
                                var bz = m_Z * zs;
                                var playerX = m_MakeMap.GetPlayerX() * ls;
                                var py = m_MakeMap.GetPlayerY();
                                var playerZ = m_MakeMap.GetPlayerZ() * zs;

                                var dif = new Vector3(m_AddX, m_AddY, m_AddZ);
                                var pos = new Vector3(playerX - bx, py - m_Y, playerZ - bz);

                                var mg = pos.magnitude;

                                // Keeps only the minimum, so DistanceMin never grows in this
                                // method.
                                if (m_Beh.DistanceMin > mg)
                                {
                                    m_Beh.DistanceMin = mg;
                                }
                            }
                        }

                        //画面破損中は距離を0にする
						if (m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0)
                        {
                            m_Beh.DistanceMin = 0.0f;
                        }

                        //生存時間カウンタ
                        avs -= delta;
                        // When the counter drops below zero, the comet is destroyed, its
                        // references are cleared and state NONE stops further updates.
                        if (avs < 0)
                        {
                            avs = 0;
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
