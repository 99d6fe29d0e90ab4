/*
 * Runs one fire point of boss 015 attack C. EntryDirect clones the shared prefab with attack info
 * E half a unit above the given height. It also plays the fireball-hit and fire-pillar sounds
 * through the boss 015 behaviour. UpdateEnemy then sends the fire point toward negative Z at 40
 * per second. It is destroyed when its 5.1-second lifetime runs out or as soon as Z falls below
 * 10, whichever comes first.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス015 攻撃C
	/// </summary>
	public class cChaseBullet0152 : cChaseEnemy
	{
        const float LIFE_SPAN = 5.1f;           //生存時間
        const float LIMIT_Z = 10.0f;            //進行限界

        const float BULLET_SPEED = 40.0f;       //弾の速度
        const float BULLET_SCALE_X = 1.0f;      //弾のX方向スケール
        const float BULLET_SCALE_Z = 5.0f;      //弾のZ方向スケール

        const float BULLET_SCALE_WAIT = 1.0f;   //弾のスケールを戻す時間

		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss008_Type001/";
		/// <summary>
		/// Prefab shared by all instances, loaded once by preload and cleared by unload.
		/// </summary>
		static GameObject m_Eff_00Org;
		static bool m_Loaded = false;

		public bool m_Wait;

        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;

        //------------Bullet Rotation------------
        private Transform m_BulletTrans;
        private float m_ScaleCount;
        //==============================constructor==============================
        public cChaseBullet0152(GameObject obj)
        :base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
			    // Effect_00
			    m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss008_Type001_FirePoint_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

		~cChaseBullet0152()
		{
			
		}

        // Startから呼ばれる弾始動のルーチン
	    public GameObject EntryDirect(Transform parent, float x, float y, float z)
	    {
	        m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

	        //汎用パラメータ
			var attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
			attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E);

	        m_Object.transform.parent = parent;

            m_X = x;
            // Height is 0.5 above the given y.
            m_Y = 0.5f + y;
            m_Z = z;

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;

	        m_ScaleCount = BULLET_SCALE_WAIT;

	        {
	            // This is a direct cast to cBoss015Behaviour. When the map returns no behaviour,
	            // both sounds are skipped; otherwise each is passed the new object.
	            var beh = (cBoss015Behaviour) m_MakeMap.GetBossBehaviour();
	            if (beh != null)
	            {
	                beh.PlayAudio(beh.SE_FIREBALL_HIT, m_Object);
	                beh.PlayAudio(beh.SE_FIREPILLAR, m_Object);
	            }
	        }

	        return m_Object;
	    }

        private void LookAtPlayer()
        {
            if (m_BulletTrans == null) { return; }
            m_BulletTrans.LookAt(m_MakeMap.GetPlayerBody().transform);
        }

	    //==============================AI==============================
		override public void UpdateEnemy(float px, float pz)
		{
            //経過時間
            var delta = Time.deltaTime;

            //回転の逆回転
            if (m_BulletTrans != null && m_ScaleCount > 0)
            {
                m_ScaleCount -= Time.deltaTime;
                if (m_ScaleCount < 0)
                {
                    m_ScaleCount = 0;
                }
            }

			switch(m_State)
			{
                case eAIState.AI_STATE_APPEAR:
                    // Launches on the first update, since m_Wait is not read in this class.
                    m_State = eAIState.AI_STATE_ACCEL1;
                    m_AddX = 0.0f;
                    // The fire point always moves along negative Z at 40 per second, and X keeps
                    // its entry value.
                    m_AddZ = -BULLET_SPEED;

			        avs = LIFE_SPAN;
                    break;
				case eAIState.AI_STATE_ACCEL1:
                    m_Z += m_AddZ * delta;

                    //生存時間カウンタ
                    if (avs > 0)
                    {
                        avs -= delta;
                        // The Z limit usually ends the shot first: starting at z 50 it passes
                        // below 10 after 1 s, well before 5.1 s. Both checks run only while the
                        // counter is positive.
                        if (avs < 0 || m_Z < LIMIT_Z)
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
