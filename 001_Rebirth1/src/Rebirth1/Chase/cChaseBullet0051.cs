/*
 * Fires a lobbed boss bomb along a parabola from its start point to a target on the ground. The
 * target is (tx, tz), reached after LIFE_SPAN1 seconds. EntryDirect solves the height curve once,
 * storing a coefficient and a vertex offset. It also sets a linear X/Z velocity, finds a named
 * child object and sets up shadows. UpdateEnemy then advances time each frame and samples the
 * curve. On the frame the flight time is reached, it spawns a cChaseBullet0052 burst at the
 * landing point and removes the shadow. The bomb itself is destroyed at LIFE_SPAN2.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0051 : cChaseEnemy
    {
        private const float WALL_LIMIT = 2.7f;
        private const float BULLET_RADIUS = 0.40f;

        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss003_Type001/";

        /// <summary>
        /// Peak height of the arc; the start height y must not exceed it, or the square root below
        /// has a negative argument.
        /// </summary>
        public float TOP_Y = 6.0f;
        /// <summary>
        /// Flight time to the target; GetPosY reaches zero height at this time.
        /// </summary>
        public float LIFE_SPAN1 = 1.5f;
        /// <summary>
        /// Time at which the bomb object is removed, later than landing, so it keeps following the
        /// curve briefly after the burst spawns.
        /// </summary>
        public float LIFE_SPAN2 = 2.0f;
        public bool m_Wait;
        public float m_AddX;
        public float m_AddY;
        public float m_AddZ;

        //	==================
        //	エフェクトリソース
        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;
        /// <summary>
        /// Coefficient and vertex offset of the height curve y = a(t + h)^2 + TOP_Y, where t is
        /// flight time divided by LIFE_SPAN1.
        /// </summary>
        private float m_pA = 0.0f;		// a
        private float m_pK = 0.0f;		// h
        private GameObject m_StandObj;
        /// <summary>
        /// Seconds elapsed since EntryDirect, used both for the curve and for the landing and
        /// removal checks.
        /// </summary>
        private float m_time1 = 0.0f;
        //	==================

        public cChaseBullet0051(GameObject obj)
            : base(obj)
        {
            preload();
        }
        public static new void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = (cResources.Load(EFFPATH + "Eff_Boss003_Type001_Explosives_00.prefab", typeof(GameObject))) as GameObject;
                m_Loaded = true;
            }
        }
        public static new void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }
        ~cChaseBullet0051()
        {
        }
        public GameObject EntryDirect(Transform parent, float x, float y, float z, float tx, float tz)
        {
            m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation)
                as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
				m_Object.transform.parent = parent;

            m_X = x;
            m_Y = y;
            m_Z = z;

            GetObjControl();

            // The last child with this name wins; m_StandObj stays null if none matches.
            Transform[] aobj = GetControlObject().GetComponentsInChildren<Transform>();
            foreach (Transform trs in aobj)
            {
                if (trs.name == "Eff_Boss003_Type001_Explosives_00")
                {
                    m_StandObj = trs.gameObject;
                }
            }

            // Every child named "shadow" is passed to SetupShadow.
            aobj = m_Object.GetComponentsInChildren<Transform>();
            foreach (Transform trs in aobj)
            {
                if (trs.name == "shadow")
                {
                    SetupShadow(trs.gameObject);
                }
            }
            
            // The curve must equal y at t = 0 and 0 at t = 1. Substituting a = (y - TOP_Y)/h^2
            // into the second condition gives y*h^2 + 2(y - TOP_Y)*h + (y - TOP_Y) = 0, solved
            // here for h. y must not be zero, as it is the divisor.
            float a = y;
            float b = 2.0f * (y - TOP_Y);
            float c = (y - TOP_Y);
            float d;

            d = (float)Mathf.Sqrt(b * b - 4 * a * c);
            float k1 = (-b + d) / (2 * a);
            float k2 = (-b - d) / (2 * a);

            // Prefers the root in [-1, 0], which puts the peak inside the flight. Example: y = 2,
            // TOP_Y = 6 gives roots about 4.449 and -0.449, so h = -0.449 and a is about -19.8.
            // The peak is then at t = 0.449, and height returns to about 0 at t = 1.
            if (k2 <= 0.0f && k2 >= -1.0f)
                m_pK = k2;
            else
                m_pK = k1;

            m_pA = (y - TOP_Y) / (m_pK * m_pK);
            avs = LIFE_SPAN1;

            // Constant velocity that covers the distance to the target in exactly LIFE_SPAN1
            // seconds.
            m_AddX = (tx - m_X) / avs;
            m_AddZ = (tz - m_Z) / avs;

            m_State = eAIState.AI_STATE_ACCEL1;

            m_time1 = 0.0f;

            return (m_Object);
        }
        // 指定した距離のときの高さを計算する
        private float GetPosY(float rate)
        {
            return (m_pA * (rate + m_pK) * (rate + m_pK) + TOP_Y);
        }
        public override void UpdateEnemy(float px, float pz)
        {
            float deltaTime = Time.deltaTime;
            float time;
            cChaseBullet0052 Exp;
            GameObject NewExp;
            switch (m_State)
            {
                case eAIState.AI_STATE_ACCEL1:
                    time = m_time1;
                    m_time1 += deltaTime;

                    m_X += m_AddX * deltaTime;
                    // Height is taken from the curve rather than integrated, so it depends only on
                    // elapsed time; past t = 1 it goes below zero.
                    m_Y = GetPosY(m_time1 / LIFE_SPAN1);
                    m_Z += m_AddZ * deltaTime;

                    // True on exactly one frame, the one on which elapsed time crosses LIFE_SPAN1,
                    // so only one burst is spawned.
                    if (time < LIFE_SPAN1 && m_time1 >= LIFE_SPAN1)
                    {
                        Exp = new cChaseBullet0052(m_MakeMap.gameObject);
                        if (Exp != null)
                        {
                            // The burst is placed at the current X and Z, which may overshoot the
                            // target slightly by up to one frame's movement.
                            NewExp = Exp.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_Z);
                            if (NewExp != null)
                            {
                                m_MakeMap.AddBullets(Exp);
                            }
                        }
                        UnityEngine.Object.Destroy(m_ShadowObj);
                        m_ShadowObj = null;
                    }
                    // Checked after the landing branch, so a single long frame can both spawn the
                    // burst and remove the bomb.
                    if(m_time1 >= LIFE_SPAN2)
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
