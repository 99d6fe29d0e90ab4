/*
 * Moves a thunder-ring attack that starts above the ground and sweeps along a direction turned by
 * a given angle. While it moves, it measures how close the player is to its strip. EntryDirect
 * instantiates the shared prefab, converts the angle to radians, and finds the child named bomb
 * and the collider-resize component. UpdateEnemy turns the base direction by the angle once. After
 * that, each frame it moves the ring, lowers it to LAND_Y, updates the boss behaviour's
 * m_DistanceMin, and destroys the ring after LIFE_SPAN. A ring that is past a side wall together
 * with its m_Target is hidden.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseBullet0232 : cChaseEnemy
    {
        const float LARGE_NUM = 10000000.0f;  // 大きい数
        private const float LAND_Y = 0.8f;                  // LAND Y軸
        private const float LIFE_SPAN = 5.1f;
        private const float BULLET_SCALE_X = 5.0f;
        /// <summary>
        /// Z motion is scaled ten times more than X, so the ring travels mostly along Z. Example:
        /// at 45 degrees with BULLET_SPEED 1, X moves at about 3.5 and Z at about 35 units per
        /// second.
        /// </summary>
        private const float BULLET_SCALE_Z = 50.0f;   
        private const float LIMIT_Z = 10.0f;
        /// <summary>
        /// A ring is hidden when both its own X and its m_Target's X are past this value on the
        /// same side.
        /// </summary>
        private const float WALL_LIMIT = 3.0f;




        private static GameObject m_Eff_00Org;
        private static bool m_Loaded;

        public float m_AddX;
        public float m_AddZ;
        public float m_Angle;
        private bool m_SemiAuto;

        public float BULLET_SPEED = 1.0f;

        private mbChaseColliderResize m_ChaseResize;

        /// <summary>
        /// The partner ring used in the wall test. It must be non-null before the ring's updates
        /// reach that test.
        /// </summary>
        public cChaseBullet0232 m_Target;

        public cChaseBullet0232(GameObject obj) : base(obj)
        {
            preload();
        }


        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type003/";
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss004_Type003_ThunderRing_00.prefab", typeof(GameObject)) as GameObject;

                m_Loaded = true;
            }
        }
        public static void unload()
        {
            m_Eff_00Org = null;

            m_Loaded = false;
        }



        // デストラクタ
        ~cChaseBullet0232()
        {

        }



        // 出現
        public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle)
        {
            m_Object = (GameObject)GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation);
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
            m_Object.transform.parent = parent;
            m_X = x;
            m_Y = y;
            m_Z = z;

            // Converts degrees to radians.
            m_Angle = angle * 0.017453292f;

            GetObjControl();

           
            Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
            foreach (Transform every in trans)
            {
                if (every.name == "bomb")
                {
                    // m_Emitter is the first child named bomb. Distance checks are skipped when
                    // there is none.
                    m_Emitter = every.gameObject;
                    break;
                }
            }

            // The gap from this component to its m_Target gives the strip length used in distance
            // checks.
            m_ChaseResize = m_Object.GetComponentInChildren<mbChaseColliderResize>();

            m_State = eAIState.AI_STATE_APPEAR;

            return m_Object;
        }




        // 更新 
        public override void UpdateEnemy(float px, float pz)
        {
            float dTime = Time.deltaTime;

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:

                    m_State = eAIState.AI_STATE_ACCEL1;

                    m_AddX = 0.0f;
                    m_AddZ = -1.0f;
                    // Rotates the base direction (0, -1) in X/Z by m_Angle, giving m_AddZ = -cos
                    // and m_AddX = -sin. Example: 0 degrees moves straight along negative Z; 90
                    // degrees gives m_AddX -1 and m_AddZ about 0.
                    float cosVal = Mathf.Cos(m_Angle);
                    float sinVal = Mathf.Sin(m_Angle);
                    float x1 = m_AddZ * cosVal - m_AddX * sinVal;
                    float z1 = m_AddZ * sinVal + m_AddX * cosVal;
                    m_AddZ = x1;
                    m_AddX = z1;

                    avs = LIFE_SPAN;
                    break;
                case eAIState.AI_STATE_ACCEL1:
                    m_X += m_AddX * BULLET_SCALE_X * BULLET_SPEED * dTime;
                    // The ring falls at the X speed scale regardless of angle, then rests at
                    // LAND_Y.
                    m_Y -= BULLET_SCALE_X * BULLET_SPEED * dTime;
                    if (m_Y < LAND_Y)
                    {
                        m_Y = LAND_Y;
                    }
                    m_Z += m_AddZ * BULLET_SCALE_Z * BULLET_SPEED * dTime;

                    if (avs > 0.0f)
                    {
                        // This is a direct cast, so the current boss behaviour must be a
                        // cBoss023Behaviour.
                        cBoss023Behaviour beha = (cBoss023Behaviour)m_MakeMap.GetBossBehaviour();

                        // メテオまたはダメージこちらを向いていない場合
                        if (m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f)
                        {
                            // A damage camera or barrier wait zeroes m_DistanceMin, which turns
                            // off the tracking below.
                            if (beha != null)
                            {
                                beha.m_DistanceMin = 0.0f;
                            }
                        }

                        if (m_SemiAuto == false)
                        {

                            // プレイヤーの座標
                            if (m_Emitter != null && m_ChaseResize != null && beha.m_DistanceMin > 0.0f && !m_MakeMap.IsJumping())
                            {
                                // The player's world position is taken into the bomb's local
                                // space, so pos.z is the distance ahead along the ring and pos.x
                                // is the sideways offset. These checks are skipped while the
                                // player jumps.
                                Vector3 vec2 = m_MakeMap.GetPlayer().transform.position;
                                Vector3 pos = m_Emitter.transform.InverseTransformPoint(vec2);
                                // len is the strip length: the world distance between the resize
                                // object and its target.
                                float len = Vector3.Distance(m_ChaseResize.gameObject.transform.position, m_ChaseResize.m_Target.transform.position);

                                // Only a player ahead of the emitter counts, and the height pos.y
                                // is ignored.
                                if (pos.z > 0)
                                {
                                    float colcDistance = Mathf.Abs(pos.x);

                                    // Beyond the strip's end, the distance is measured to the end
                                    // point instead. Example: pos (1, y, 10) with len 6 gives
                                    // sqrt(1 + 16), about 4.12; with pos.z 5 the result would be
                                    // 1.
                                    if (pos.z > len)
                                    {
                                        float z2 = pos.z - len;
                                        colcDistance = Mathf.Sqrt(pos.x * pos.x + z2 * z2);
                                    }

                                    if (colcDistance < beha.m_DistanceMin)
                                    {
                                        beha.m_DistanceMin = colcDistance;
                                    }
                                }
                            }

                            // Jumping with semi-auto input sets m_DistanceMin to LARGE_NUM and
                            // stops this ring's tracking for good.
                            if (beha.m_DistanceMin > 0.0f && m_MakeMap.IsJumping() && m_MakeMap.InputSemiAuto)
                            {
                                beha.m_DistanceMin = LARGE_NUM;
                                m_SemiAuto = true;
                            }
                        }
                        // The timer runs only while it is positive. Expiry destroys the ring and
                        // sets NONE.
                        avs -= dTime;
                        if (avs < 0.0f)
                        {
                            avs = 0.0f;
                            GameObject.Destroy(m_Object);
                            m_Object = null;
                            m_ObjControl = null;
                            m_State = eAIState.AI_STATE_NONE;
                        }
                        else if ((m_X < -WALL_LIMIT && (m_Target.m_X < -WALL_LIMIT)) || (m_X > WALL_LIMIT && (m_Target.m_X > WALL_LIMIT)))
                        {
                            // The ring is hidden, not destroyed. Its timer keeps running, and the
                            // destroy above still ends it.
                            m_Object.SetActive(false);
                        }
                    }
                    break;

            }
        }


        
    }
}
