/*
 * Drops one fireball of boss 015 attack D and turns its landing into a fire wall. Once m_Wait
 * clears, UpdateEnemy moves the ball down along Y with a speed that starts at BULLET_SPEED_Y and
 * grows by BULLET_GRAVITY each second. On the frame it passes below 0.5, it spawns a
 * cChaseBullet0155 at the same X and Z with attack info C, hands it to the map and plays two
 * sounds. Below -0.5 the ball itself is destroyed.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス015 攻撃D
	/// </summary>
	public class cChaseBullet0154 : cChaseEnemy
	{
		/// <summary>
		/// Both values are public fields, so they can be tuned per instance before launch.
		/// </summary>
		public float BULLET_SPEED_Y = 5.0f;		//打ち上げ速度
        public float BULLET_GRAVITY = 5.0f;		//空中での上り速度

        const float BOMB_Y = 0.5f;              //爆発する高さ
        const float LIMIT_Y = -0.5f;            //消えるまでの高さ

        const float LIFE_SPAN = 4.0f;           //生存時間

		const float WALL_LIMIT = 2.7f;		    //壁の制限

		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss008_Type001/";
		static GameObject m_Eff_00Org;
		static bool m_Loaded = false;

		public bool m_Wait;

        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;

        //------------Bullet Rotation------------
        public float m_Angle;

        private Transform m_BulletTrans;
        private float m_ScaleCount;

        private float m_TargetX;
        private float m_TargetZ;

        //==============================constructor==============================
        public cChaseBullet0154(GameObject obj)
        :base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
			    // Effect_00
			    m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss008_Type001_FireBall_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

		~cChaseBullet0154()
		{
			
		}
        // Startから呼ばれる弾始動のルーチン
	    public GameObject EntryDirect(Transform parent, float x, float y, float z)
	    {
	        m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

	        // No attack info is attached to the falling ball itself; only the spawned object gets
	        // it.
	        m_Object.transform.parent = parent;

            m_X = x;
            m_Y = y;
            m_Z = z;

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;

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
                    if (!m_Wait)
                    {
                        avs = LIFE_SPAN;
                        m_State = eAIState.AI_STATE_ACCEL1;
                        m_AddY = BULLET_SPEED_Y;
                    }
                break;
                case eAIState.AI_STATE_ACCEL1:
                    // With a start height of 3 and both values at 5, the height follows roughly 3
                    // - 5t - 2.5t². It crosses 0.5 after about 0.41 s and -0.5 after about 0.55 s.
                    var pre = m_Y;
                    // m_AddY is subtracted, so a positive value moves the ball down, and the added
                    // BULLET_GRAVITY makes it fall faster. A negative BULLET_SPEED_Y would rise
                    // first and then fall.
                    m_Y -= m_AddY * delta;
                    m_AddY += BULLET_GRAVITY * delta;

                    // Compares against the previous height, so the spawn happens once per downward
                    // crossing. A ball that enters below 0.5 never spawns anything.
                    if (m_Y < BOMB_Y && pre >= BOMB_Y)
                    {
                        //爆発
						var obj = new cChaseBullet0155(m_MakeMap.gameObject);
                        if (obj != null)
                        {
                            // The new object is placed under the map's own transform at height 0,
                            // not under this ball, so destroying the ball leaves it in place.
                            var bullet = obj.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0.0f, m_Z);
							// A null return skips the attack info, the registration and the
							// sounds.
							if (bullet == null) //読み込めなかった
							{
								obj = null;
							}
							else
							{
								//汎用パラメータ
								var attack = bullet.AddComponent<cChaseAttackInfo>();
								attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
								attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);

								// The spawned bullet is passed to m_MakeMap.AddBullets only after
								// its attack info is set.
								m_MakeMap.AddBullets(obj);

								//音
								{
									var beh = (cBoss015Behaviour) m_MakeMap.GetBossBehaviour();
									if (beh != null)
									{
										beh.PlayAudio(beh.SE_FIREBALL_HIT, bullet);
										beh.PlayAudio(beh.SE_FIREWALL_LOOP, bullet);
									}
								}
							}
                        }
                    }

                    // Checked after the spawn, so a frame that jumps past both 0.5 and -0.5 still
                    // spawns the fire wall before the ball is removed.
                    if (m_Y < LIMIT_Y)
                    {
                        //消滅
                        UnityEngine.Object.Destroy(m_Object);
                        m_Object = null;
						m_ObjControl = null;
                        m_State = eAIState.AI_STATE_NONE;
                    }
				break;
			}
		}
	}
}
