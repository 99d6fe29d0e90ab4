/*
 * Drives one large fireball of boss 013's spinning attack. EntryDirect clones a prefab shared by
 * every instance, tags the clone with attack info C and sets its start position. UpdateEnemy then
 * moves it each frame. Once m_Wait clears, the ball travels toward negative Z at a fixed 30 per
 * second and drifts sideways by its launch angle, bouncing off the X walls. Its height follows a
 * repeating parabola between 1 and 3, and it is destroyed six seconds after launch.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ボス013 攻撃A 回転攻撃
	/// </summary>
	public class cChaseBullet0130 : cChaseEnemy
	{
		const float LIFE_SPAN = 6.0f;           //生存時間

		const float TOP_Y = 2.0f;               //発射点
		const float SPEED_Y = 10.0f;            //打ち上げ速度

		const float BULLET_SPEED = 30.0f;       //弾の速度
		const float BULLET_CYCLE = 2.5f;        //弾の軌道周期

		const float BULLET_SCALE_WAIT = 1.0f;   //弾のスケールを戻す時間

		const float WALL_LIMIT = 2.7f;          //進行制限
		const float EARTH_Y = 1.0f;             //地上



		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type002/";
		/// <summary>
		/// Prefab shared by all instances of this class. preload fills it and unload clears it, so
		/// a bullet constructed after unload loads it again.
		/// </summary>
		static GameObject m_Eff_00Org;
		static bool m_Loaded = false;

		public bool m_Wait;
		public float m_AddX;
		public float m_AddZ;
		public float m_Angle;
		private float m_Gravity;

		//------------Bullet Rotation------------
		private Transform m_BulletTrans;
		private float m_ScaleCount;

		private float m_LapTime;
		private float m_CycleTime;

		//==============================constructor==============================
		public cChaseBullet0130(GameObject obj)
        :base(obj)
		{
			preload();
		}

        /// <summary>
        /// リソースロード
        /// </summary>
		public static void preload()
		{
			// The flag makes repeated construction load the prefab only once until unload resets
			// it.
			if (!m_Loaded)
			{
			    // Effect_00
			    m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss013_BigFireBall_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
		}

        /// <summary>
        /// リソース破棄
        /// </summary>
		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

		~cChaseBullet0130()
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
	    public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle = 0.0f)
	    {
	        // Clones the shared prefab at the prefab's own position and rotation, so it relies on
	        // preload having set m_Eff_00Org.
	        m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

	        //汎用パラメータ
			var attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
			// The deceleration comes from stage parameter C and is truncated to an int.
			attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);

	        m_Object.transform.parent = parent;

            // arch is the Z distance ahead of the player offset divided by 150, so 150 units ahead
            // gives 1. It serves both as the starting lap time and as half the bounce period.
            var arch = (z - m_MakeMap.GetPlayerOffset()) / 150.0f;
            m_LapTime = arch;
            m_CycleTime = arch * 2;

	        // Sized so that half a period of fall always covers 2 units: 0.5 * (4 / arch²) * arch²
	        // = 2, so the height spans 3 down to 1 whatever the distance.
	        m_Gravity = 4.0f / (arch * arch);

            m_X = x;
            // The y argument is not used, and this height is replaced by the arc formula on the
            // first ACCEL1 frame.
            m_Y = 0.5f;
            m_Z = z;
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
                    // m_Wait is public and false by default, so unless the owner sets it before
                    // the first update the ball launches on its first frame.
                    if (!m_Wait)
                    {
                        m_State = eAIState.AI_STATE_ACCEL1;
                        m_AddX = 0.0f;
                        m_AddZ = -BULLET_SPEED;
                        if (m_Angle != 0.0f)
                        {
                            var cos = Mathf.Cos(m_Angle);
                            var sin = Mathf.Sin(m_Angle);
                            // Only the X speed takes the angle. With m_AddX at zero this reduces
                            // to -30·sin(angle), so 30 degrees gives -15 sideways while Z stays at
                            // -30.
                            var x = m_AddZ * sin + m_AddX * cos;
                            m_AddX = x;
                        }

                        // The six-second lifetime starts only at launch, not while the ball is
                        // waiting.
                        avs = LIFE_SPAN;
                    }
                break;
                case eAIState.AI_STATE_ACCEL1:
                    // Lap time wraps every m_CycleTime. It started at arch, which is the low point
                    // of the bounce.
                    m_LapTime += Time.deltaTime;
                    if (m_LapTime > m_CycleTime)
                    {
                        m_LapTime -= m_CycleTime;
                    }

                    m_X += m_AddX * delta;

                    // Reflects off the wall by mirroring the overshoot back, so 2.9 becomes 2.5,
                    // and the X speed changes sign.
                    if (m_X > WALL_LIMIT)
                    {
                        m_AddX = -m_AddX;
                        m_X -= 2.0f * (m_X - WALL_LIMIT);
                    }
                    else if (m_X < -WALL_LIMIT)
                    {
                        m_AddX = -m_AddX;
                        m_X -= 2.0f * (WALL_LIMIT + m_X);
                    }

                    // t is the time from the apex, which falls at lap 0 and at the cycle end. At
                    // lap = arch, t equals arch and the height is 1. For example, with arch 1, lap
                    // 1.5 gives t 0.5 and height 3 - 0.5*4*0.25 = 2.5.
                    var t = m_LapTime < m_CycleTime * 0.5f ? m_LapTime : m_CycleTime - m_LapTime;
                    m_Y = 3.0f - 0.5f * m_Gravity * t * t;

                    m_Z += m_AddZ * delta;

                    //生存時間カウンタ
                    if (avs > 0)
                    {
                        avs -= delta;
                        if (avs < 0)
                        {
                            avs = 0;
                            // Below zero the GameObject is destroyed and the references cleared.
                            // State NONE matches no case, so later updates do nothing.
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
