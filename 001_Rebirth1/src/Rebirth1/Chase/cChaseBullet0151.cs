/*
 * Runs one shot of boss 015 attack A. EntryDirect clones the shared prefab with attack info D at
 * the given position. Once m_Wait clears, UpdateEnemy aims a velocity at the player's X and Z and
 * at height 0.5, and optionally rotates it in the XZ plane by the launch angle. The shot then
 * flies at that fixed velocity and is destroyed half a second after the time it needs to cover the
 * aimed gap.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス015 攻撃A
	/// </summary>
	public class cChaseBullet0151 : cChaseEnemy
	{
        const float BULLET_SPEED = 1.5f;

        const float BULLET_SCALE_WAIT = 1.0f;   //弾のスケールを戻す時間

		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss008_Type001/";
		/// <summary>
		/// Prefab shared by all instances. It is loaded once by preload and cleared by unload, so a
		/// later construction loads it again.
		/// </summary>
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
        //==============================constructor==============================
        public cChaseBullet0151(GameObject obj)
        :base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
			    // Effect_00
			    m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss008_Type001_Attack_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

		~cChaseBullet0151()
		{
			
		}

        //=================================自分のパーティクル待ち制御=================================
	    private void SmokeEnabled(bool val)
	    {
	        //子供のもロックする
	        var pars = m_ObjControl.GetComponentsInChildren<ParticleSystem>();
	        foreach (var par in pars)
	        {
	            par.enableEmission = val;
	        }
	    }

        // Startから呼ばれる弾始動のルーチン
	    public GameObject EntryDirect(Transform parent, float x, float y, float z
            , float angle, cBoss015Behaviour beh)
	    {
	        m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

	        //汎用パラメータ
			var attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
			attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);

	        m_Object.transform.parent = parent;

            m_X = x;
            m_Y = y;
            m_Z = z;
            // Converts the angle from degrees to radians for Mathf.Cos and Mathf.Sin.
            m_Angle = angle * (Mathf.PI / 180.0f);

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;

	        m_ScaleCount = BULLET_SCALE_WAIT;

	        LookAtPlayer();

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
                    LookAtPlayer();

                    // The public m_Wait is false by default, so without the owner setting it the
                    // shot aims and launches on its first update.
                    if (!m_Wait)
                    {
                        m_State = eAIState.AI_STATE_ACCEL1;
                        // Each component is the gap to the target times 1.5, so the shot covers
                        // the whole gap in 1/1.5 ≈ 0.67 s whatever its length. For example, going
                        // from z 30 to a player at z 10 gives a Z speed of -30.
                        m_AddX = (px - m_X) * BULLET_SPEED;
                        m_AddY = (0.5f - m_Y) * BULLET_SPEED;
                        m_AddZ = (pz - m_Z) * BULLET_SPEED;
                        if (m_Angle != 0.0f)
                        {
                            var cos = Mathf.Cos(m_Angle);
                            var sin = Mathf.Sin(m_Angle);
                            // Rotates the aimed XZ vector by the angle. For a shot with Z speed
                            // -30 and X speed 0, 90 degrees gives Z 0 and X -30. Y is not rotated,
                            // so the height still reaches 0.5 after the same 0.67 s.
                            var x = m_AddZ * cos - m_AddX * sin;
                            var z = m_AddZ * sin + m_AddX * cos;
                            m_AddZ = x;
                            m_AddX = z;
                        }

						// About 1.17 s: the 0.67 s flight plus 0.5 s.
						avs = 0.5f + 1.0f / BULLET_SPEED;
                    }
                break;
                case eAIState.AI_STATE_ACCEL1:
                    // X, Y and Z are advanced by the velocity computed at release.
                    m_X += m_AddX * delta;
                    m_Y += m_AddY * delta;
                    m_Z += m_AddZ * delta;

                    //生存時間カウンタ
                    if (avs > 0)
                    {
                        avs -= delta;
                        if (avs < 0)
                        {
                            // Below zero the shot is destroyed, its references are cleared and
                            // state NONE matches no case, so later updates do nothing.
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
