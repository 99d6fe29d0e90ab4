/*
 * Moves one small flame of boss 013's fire spray. EntryDirect clones the shared prefab with attack
 * info B at a raised height. Once m_Wait is clear, UpdateEnemy turns the launch angle into a fixed
 * velocity toward positive Z that is stretched five times along Z. The flame flies straight at
 * that velocity and is destroyed as soon as X passes either wall at ±2.7, which is its only exit
 * in this method.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス013 攻撃D 細かい火炎攻撃
	/// </summary>
	public class cChaseBullet0133 : cChaseEnemy
	{
		const float BULLET_SPEED = 3.0f;	    //弾の速度
        const float BULLET_SCALE_X = 1.0f;      //弾のX方向スケール
        const float BULLET_SCALE_Z = 5.0f;      //弾のZ方向スケール

        const float BULLET_SCALE_WAIT = 1.0f;   //弾のスケールを戻す時間

	    const float WALL_LIMIT = 2.7f;          //進行制限
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type002/";
		/// <summary>
		/// Prefab shared by all instances. preload fills it once, and unload clears it so that the
		/// next construction reloads it.
		/// </summary>
		static GameObject m_Eff_00Org;
		static bool m_Loaded = false;

		public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;
        public float m_Angle;

        //------------Bullet Rotation------------
        private Transform m_BulletTrans;
        private float m_ScaleCount;
        //==============================constructor==============================
        public cChaseBullet0133(GameObject obj)
        :base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
			    // Effect_00
			    m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss013_SmallFireBall_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

		~cChaseBullet0133()
		{
			
		}

        // Startから呼ばれる弾始動のルーチン
	    public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle = 0.0f)
	    {
	        m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

	        //汎用パラメータ
			var attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

	        m_Object.transform.parent = parent;

            m_X = x;
            // Height is 0.5 above the given y.
            m_Y = 0.5f + y;
            m_Z = z;
            m_Angle = angle * (Mathf.PI / 180.0f);

            GetObjControl();
            m_State = eAIState.AI_STATE_APPEAR;

	        m_ScaleCount = BULLET_SCALE_WAIT;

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
                    // Holds in APPEAR while the public m_Wait is set, and nothing moves until it
                    // clears.
                    if (!m_Wait)
                    {
                        m_State = eAIState.AI_STATE_ACCEL1;
                        m_AddX = 0.0f;
                        // With angle 0 only the Z scale is applied, so a straight shot moves
                        // at 15 in Z, matching nearly straight shots.
                        m_AddZ = BULLET_SPEED;
                        // Only an angle of exactly zero skips the trigonometry.
                        if (m_Angle != 0.0f)
                        {
                            var cos = Mathf.Cos(m_Angle);
                            var sin = Mathf.Sin(m_Angle);
                            // Rotates the base speed 3 by the angle, then scales Z by 5 and X by
                            // 1. At 30 degrees Z becomes 3·cos30·5 ≈ 12.99 and X becomes 3·sin30 =
                            // 1.5, so a wider angle reaches a wall sooner.
                            var x = m_AddZ * cos - m_AddX * sin;
                            var z = m_AddZ * sin + m_AddX * cos;
                            m_AddZ = x * BULLET_SCALE_Z;
                            m_AddX = z * BULLET_SCALE_X;
                        }
                        else
                        {
                            m_AddZ *= BULLET_SCALE_Z;
                        }
                    }
                break;
                case eAIState.AI_STATE_ACCEL1:
                    m_X += m_AddX * delta;
                    m_Z += m_AddZ * delta;

                    // There is no bounce and no lifetime here. Crossing either wall removes the
                    // flame at once, and a flame with no X speed never meets this test.
                    if (m_X > WALL_LIMIT || m_X < -WALL_LIMIT)
                    {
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
