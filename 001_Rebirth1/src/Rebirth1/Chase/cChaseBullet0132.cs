/*
 * Runs one lava ball of boss 013 aimed at the player. EntryDirect clones the shared prefab with
 * attack info A at the given X and Z. On its first call UpdateEnemy sets a Z speed that reaches
 * the player's Z in 1/BULLET_SPEED seconds. After that the ball moves only along Z until a
 * lifetime of half a second beyond that time runs out.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス013 攻撃C プレイヤー狙い溶岩玉
	/// </summary>
	public class cChaseBullet0132 : cChaseEnemy
	{
		/// <summary>
		/// This is a public field, not a constant, so it can be changed per instance before the
		/// first update. It sets both the approach speed and the lifetime.
		/// </summary>
		public float BULLET_SPEED = 0.8f;
		
		const float BULLET_SCALE_WAIT = 1.0f;   //弾のスケールを戻す時間
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type002/";
		static GameObject m_Eff_00Org;
		static bool m_Loaded = false;

		public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;
        public float m_Angle;

        private Transform m_BulletTrans;

        //==============================constructor==============================
        public cChaseBullet0132(GameObject obj)
        :base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
			    // Effect_00
			    m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss006_Type002_Attack_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

		~cChaseBullet0132()
		{
			
		}

        // Startから呼ばれる弾始動のルーチン
	    public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle = 0.0f)
	    {
	        m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

	        //汎用パラメータ
			var attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);

	        m_Object.transform.parent = parent;

            m_X = x;
            m_Y = 0.0f;
            m_Z = z;
            m_Angle = angle * (Mathf.PI / 180.0f);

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
                    m_State = eAIState.AI_STATE_ACCEL1;
                    // pz is sampled only once. With pz 10, m_Z 30 and speed 0.8, the ball moves at
                    // -16 per second and reaches z 10 after 1.25 seconds.
                    m_AddZ = (pz - m_Z) * BULLET_SPEED;

			        // This gives 1.75 seconds for speed 0.8, so the ball flies on for 0.5 s past
			        // the aimed Z before it is removed.
			        avs = 0.5f + 1.0f / BULLET_SPEED;
                    break;
				case eAIState.AI_STATE_ACCEL1:
                    // X and Y keep their entry values; only Z advances.
                    m_Z += m_AddZ * delta;

                    if (avs > 0)
                    {
                        avs -= delta;
                        if (avs < 0)
                        {
                            // Below zero the ball is destroyed, its references are cleared and
                            // state NONE ends its updates.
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
