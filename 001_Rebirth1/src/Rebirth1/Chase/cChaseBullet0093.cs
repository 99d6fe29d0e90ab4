/*
 * Launches an explosive shell that travels along Z on a parabolic height curve and spawns a
 * cChaseBullet0094 ground fire at its position when its flight time is reached. EntryDirect sets
 * the flight time from LIFE_SPAN1 minus lap, scales the forward speed so the distance travelled
 * stays the same, and solves the parabola coefficients m_pA and m_pK. UpdateEnemy advances
 * m_time1, reads the height from GetPos with m_time1 / m_LifeSpan, and removes the shell once
 * m_time1 reaches LIFE_SPAN2.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
    //================================================================
    public class cChaseBullet0093 : cChaseEnemy
    {

        /// <summary>
        /// Apex height of the parabola, used both in the coefficient solve and in GetPos.
        /// </summary>
        public float TOP_Y = 10f;
        private const float BULLET_SCALE = 50f;
        private const float WALL_LIMIT = 2.7f;

        private float m_BulletScale = 25f;
        public float LIFE_SPAN1 = 1.5f;	// 終了開始
        public float LIFE_SPAN2 = 2f;	// 終了
        /// <summary>
        /// Flight time after which GetPos returns height 0; EntryDirect sets it for each shot.
        /// </summary>
        private float m_LifeSpan = 1.5f;	// 飛んでいく時間
        private float m_BulletSpeed = 50f;
        private const float BULLET_RADIUS = 0.4f;   // 友好半径
        private const int SUVDIVISIONS = 40;		// 放物線の分割数

        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;

        public bool m_Wait;		// 溜め中
        public float m_AddX;       // 移
        public float m_AddY;
        public float m_AddZ;       // 移
        public float m_Angle;
        /// <summary>
        /// Child found by name in EntryDirect and turned on the first update.
        /// </summary>
        private GameObject m_StandObj;

        // 放物線の計算係数
        private float m_pA;
        private float m_pK;
        private float m_time1;

        //============================================================
        public cChaseBullet0093(GameObject obj)
            : base(obj)
        {
            preload();
        }

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss005_Type001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss005_Type001_Explosives_00.prefab", typeof(GameObject)) as GameObject;
                m_Loaded = true;
            }
        }

        public static void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }

        ~cChaseBullet0093()
        {
        }

        //------------------------------------------------------------
        public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle, float lap)
        {
            m_Object = Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

            m_Object.transform.parent = parent;
            cBoss009Behaviour pBeh = (cBoss009Behaviour)m_MakeMap.GetBossBehaviour();
            if (pBeh != null)
            {
                cMakeMap.SetRigidbodySetting(m_Object, pBeh.m_Interpolation, pBeh.m_DetectionMode);
            }

            // ライフスパンは揃える為にずらしを入れる
            m_LifeSpan = LIFE_SPAN1 - lap + Random.Range(-0.002f, 0.002f);
            // Speed scales inversely with flight time, so the Z distance covered in m_LifeSpan
            // stays about 50 × 1.5 = 75; lap 0.5 gives m_LifeSpan of about 1.0 and m_BulletScale
            // of about 75.
            m_BulletScale = BULLET_SCALE * (LIFE_SPAN1 / m_LifeSpan);

            this.m_X = x;
            this.m_Y = y;
            this.m_Z = z;
            this.m_Angle = angle * 0.017453292f;
            GetObjControl();

            Transform[] pTArray = GetControlObject().GetComponentsInChildren<Transform>();
            foreach (Transform pObj in pTArray)
            {
                // If several children match, the last one found is kept; if none match, m_StandObj
                // stays null and the turn is skipped.
                if (pObj.name == "Eff_Boss003_Type001_Explosives_00")
                {
                    m_StandObj = pObj.gameObject;
                }
            }

            m_State = eAIState.AI_STATE_APPEAR;

            // ここから放物線の計算
            // 二次関数 y = pA * (x + pK)^2 + TOP_Y
            // と、(0, y)(-1, 0) or (-2, 0) 
            // 上２点を通る式から係数( pA, pK )を求める

            // 連立方程式を解く
            //      / 1;    _pK ^2  = y - TOP_Y                 ①
            //      \1;   (_pK+1)^2 = 0  ←y=0となるp            ②
            //           y = l;   pK^2+2pK+1 - pK^2   = 0
            //             = _p21 * pK +  _p22        = 0
            //		pK = -_p22/_p21

            float p21 = y;							// l
            // These coefficients form y·pK² + 2(y − TOP_Y)·pK + (y − TOP_Y) = 0. The equation
            // comes from requiring GetPos(0) = y and GetPos(1) = 0 once pA = (y − TOP_Y)/pK² is
            // substituted.
            float p22 = 2f * (y - TOP_Y);			// 2(y - TOP_Y)
            float p23 = y - TOP_Y;				// +(y - TOP_Y) - TOP_Y
            float p24 = (float)Mathf.Sqrt(p22 * p22 - 4f * p21 * p23);	// 判別式
            // Worked case with y 2.5 and TOP_Y 10: p22 is -15, p23 is -7.5 and the root term is
            // √300 ≈ 17.32, so p1 ≈ 6.46 and p3 ≈ -0.46.
            float p1 = (-p22 + p24) / (2 * p21);		// 判別式解①
            float p3 = (-p22 - p24) / (2 * p21);		// 判別式解②
            // The root in [-1, 0] is preferred, which puts the apex at rate -pK inside the flight;
            // in the example pK ≈ -0.46, so the apex comes at 46% of the flight.
            this.m_pK = ((p3 <= 0f) && (p3 >= (-1f))) ? p3 : p1;

            // pA follows from GetPos(0) = y; in the example pA ≈ -7.5 / 0.215 ≈ -34.8, and
            // GetPos(1) ≈ -34.8 × 0.287 + 10 ≈ 0.
            this.m_pA = (y - TOP_Y) / (this.m_pK * m_pK);
            this.m_time1 = 0f;

            return m_Object;
        }

        //==============================================================
        // 放物線求める
        // !rate		位置（０〜１）０で y = 0, １で頂点
        Vector3 GetPos(float rate)
        {
            // Returns the entry height y at rate 0, TOP_Y at rate -pK and 0 at rate 1; with y
            // below TOP_Y, pA is negative, so rates past 1 give heights below 0.
            return new Vector3(0.0f, this.m_pA * (rate + this.m_pK) * (rate + this.m_pK) + TOP_Y, 0.0f);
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
                    m_AddX = 0;
                    m_AddZ = -m_BulletScale;

                    if (m_StandObj != null)
                    {
                        // Before the angle is applied m_AddX is 0 and m_AddZ is negative, so Atan2
                        // gives 90 degrees and the child is turned to a yaw of 180.
                        float rot = Mathf.Atan2(-m_AddZ * 0.3f, m_AddX * m_MakeMap.GetLaneSize()) * Mathf.Rad2Deg;
                        m_StandObj.transform.localRotation = Quaternion.Euler(0.0f, rot + 90.0f, 0.0f);
                    }

                    // Uses the same (Z, X) rotation as the thunder ring and skips it when the
                    // angle is 0.
                    if (this.m_Angle != 0.0f)
                    {
                        float fCos = Mathf.Cos(this.m_Angle);
                        float fSin = Mathf.Sin(this.m_Angle);
                        float Z1 = m_AddZ * fCos - m_AddX * fSin;
                        float X1 = m_AddZ * fSin + m_AddX * fCos;
                        m_AddZ = Z1;
                        m_AddX = X1;
                    }

                    // The appear frame already advances time and position, so the flight starts on
                    // the spawn frame.
                    m_time1 += deltaTime;
                    Vector3 pos = GetPos(m_time1 / m_LifeSpan);
                    m_X += m_AddX * deltaTime;
                    m_Y = pos.y;
                    m_Z += m_AddZ * deltaTime;                    // Ｚ方向に伸ばす
                    break;

                //------------------
                case eAIState.AI_STATE_ACCEL1:
                    {
                        float oldTime = m_time1;
                        m_time1 += deltaTime;
                        Vector3 pos1 = GetPos(m_time1 / m_LifeSpan);
                        m_X += m_AddX * deltaTime;
                        m_Y = pos1.y;
                        m_Z += m_AddZ * deltaTime;                    // Ｚ方向に伸ばす

                        // Fires only on the frame where m_time1 first passes m_LifeSpan, so at
                        // most one ground fire spawns, at the shell's current X and Z with height
                        // 0.
                        if ((oldTime < m_LifeSpan) && (m_time1 >= m_LifeSpan))
                        {
                            cChaseBullet0094 pBullet = new cChaseBullet0094(m_MakeMap.gameObject);
                            if (pBullet != null)
                            {
                                GameObject eff = pBullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0f, m_Z, 0f);
                                if (eff != null)
                                {
                                    m_MakeMap.AddBullets(pBullet);
                                }
                            }
                        }

                        // Removal is keyed to LIFE_SPAN2 on the same clock and does not depend on
                        // m_LifeSpan.
                        if (m_time1 >= LIFE_SPAN2)
                        {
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
