/*
 * Moves a projectile along a smooth curve through three points at constant speed along the curve,
 * then replaces it with a cChaseBulletE0682 pillar where it ends. EntryDirect samples a
 * Catmull-Rom curve, builds a table of cumulative segment lengths and registers the bullet with
 * its mbChaseEnemy068. UpdateEnemy turns elapsed time into a fraction of the total length, and
 * GetPos converts that fraction into a point. The flight lasts LIFE_LIMIT1 seconds in the normal
 * states and LIFE_LIMIT2 in AI_STATE_REFLECT1, whose pillar is tagged as a player weapon.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBulletE0681 : cChaseEnemy
    {
        const float REFLECT_TOP_Y = 3.0f;
        private const int SUVDIVISIONS = 40;

        /// <summary>
        /// Flight times for the normal and reflected paths; EntryDirect replaces both defaults.
        /// </summary>
        private float LIFE_LIMIT1 = 3.0f;
        private float LIFE_LIMIT2 = 2.0f;
        /// <summary>
        /// Deceleration stored on the landing pillar's attack info.
        /// </summary>
        private float DECELERATION = 100.0f;
        public float PILLAR_SPEED = 3.0f;

        private static GameObject m_Eff_00Org;
        private static bool m_Loaded;

        public bool m_Wait;

        /// <summary>
        /// Segment reached by the last GetPos call; it only moves forward.
        /// </summary>
        private int m_index;
        System.Collections.Generic.List<Vector3> smoothTipList;
        /// <summary>
        /// sum[i] is the curve length from the first sample to sample i, and totalSum the full
        /// length; EntryDirect fills both.
        /// </summary>
        float[] sum;
        float totalSum;
        float m_time1;

        mbChaseEnemy068 m_Beh;

        public int PILLAR_ELEMENT;

        //-- Contructor -->
        public cChaseBulletE0681(GameObject obj)
            : base(obj)
        {
            preload();
        }

        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne017_001/";
        public static void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_ne017_001_Grenadel_00.prefab", typeof(GameObject)) as GameObject;
                m_Loaded = true;
            }
        }

        //------------------------------------------------------------
        public static void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }

        //-- Desstructor -->
        ~cChaseBulletE0681()
        {
        }

        //--------------------------------------------------------
        //
        //--------------------------------------------------------
        public GameObject EntryDirect(Transform parent, Vector3 v1, Vector3 v2, Vector3 v3, float time1, float time2, mbChaseEnemy068 beh)
        {
            if (m_Eff_00Org == null)
            {
                Logger.error("cChaseBulletE0681.EntryDirect : EffectOrg is null.");
                return null;
            }
            LIFE_LIMIT1 = time1;
            LIFE_LIMIT2 = time2;
            m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
            m_MakeMap.SetCollisionLayer(m_Object, -1);
            m_Object.transform.parent = parent;

            m_X = v1.x;
            m_Y = v1.y;
            m_Z = v1.z;

            // The curve runs from v1 through v2 to v3, and m_X, m_Y and m_Z start at v1.
            Vector3[] points = new Vector3[3] { v1, v2, v3 };
            System.Collections.Generic.IEnumerable<Vector3> buffer = cChaseInterpolate.NewCatmullRom(points, SUVDIVISIONS, false);

            smoothTipList = new System.Collections.Generic.List<Vector3>(buffer);
            sum = new float[smoothTipList.Count];
            totalSum = 0f;
            // Example: samples spaced 1 and 2 apart give sum = [0, 1, 3] and totalSum 3; the last
            // entry is written after the loop because the loop stops one short.
            for (int i = 0; i < smoothTipList.Count - 1; i++)
            {
                sum[i] = totalSum;
                totalSum += Vector3.Distance(smoothTipList[i + 1], smoothTipList[i]);
            }
            sum[smoothTipList.Count - 1] = totalSum;
            m_index = 0;
            m_time1 = 0;

            GetObjControl();

            m_State = eAIState.AI_STATE_APPEAR;
            m_Beh = beh;
            // Registering lets the behaviour reach this bullet; SetEnemyDead clears the link held
            // here.
            if (m_Beh != null) {
                m_Beh.SetBullet0681(this);
            }

            return m_Object;
        }

        private Vector3 GetPos(float rate)
        {
            // A finished flight pins the index to the last sample, so the end point is returned
            // exactly with no table lookup.
            if (rate >= 1.0f)
            {
                m_index = smoothTipList.Count - 1;
                return smoothTipList[m_index];
            }

            float tote;
            float s;

            tote = totalSum * rate;
            // The search resumes from the previous index, which works because the rate only grows
            // during a flight; with sum = [0, 1, 3] and rate 2/3, tote is 2, the index moves to 1
            // and s = (2 - 1) / (3 - 1) = 0.5, the midpoint of the second segment.
            while (tote >= sum[m_index + 1])
            {
                m_index++;
            }

            s = (tote - sum[m_index]) / (sum[m_index + 1] - sum[m_index]);
            return (Vector3.Lerp(smoothTipList[m_index], smoothTipList[m_index + 1], s));
        }

        //------------------------------------------------------------
        public override void UpdateEnemy(float px, float pz)
        {
            float delta = Time.deltaTime;

            UpdateLockOn();

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:
                    // The appear frame switches to ACCEL1 and already advances along the curve,
                    // then sends SetVisible true to avu when it is set.
                    m_State = eAIState.AI_STATE_ACCEL1;

                    m_time1 += delta;
                    Vector3 v2 = GetPos(m_time1 / LIFE_LIMIT1);
                    m_X = v2.x;
                    m_Y = v2.y;
                    m_Z = v2.z;
                    if (avu != null) {
                        avu.SendMessage("SetVisible", true);
                    }
                    break;
                case eAIState.AI_STATE_ACCEL1:
                    m_time1 += delta;
                    Vector3 v3 = GetPos(m_time1 / LIFE_LIMIT1);
                    m_X = v3.x;
                    m_Y = v3.y;
                    m_Z = v3.z;

                    // Landing: the grenade object is destroyed and the state becomes
                    // AI_STATE_NONE, so later calls match no case; a pillar is then spawned at the
                    // landing x and z with y 0.
                    if (m_time1 >= LIFE_LIMIT1)
                    {
                        GameObject.Destroy(m_Object);
                        m_Object = null;
                        m_ObjControl = null;
                        m_State = eAIState.AI_STATE_NONE;

                        DestroyLockOn();

                        cChaseBulletE0682 p = new cChaseBulletE0682(m_MakeMap.gameObject);
                        if (p == null)
                        {
                            return;
                        }
                        GameObject pillar = p.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0f, m_Z,
                                          PILLAR_ELEMENT,
                                          PILLAR_SPEED, m_Beh);
                        // If the pillar cannot be created, nothing is tagged or registered.
                        if (pillar == null)
                        {
                            p = null;
                            return;
                        }

                        // 範囲内当たり判定用に追加
                        cChaseAttackInfo attack = pillar.AddComponent<cChaseAttackInfo>();
                        // The kind is offset from ENEMY_068_ATTACK1_0 by PILLAR_ELEMENT, so
                        // element 2 selects the enum member two places after it.
                        attack.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_068_ATTACK1_0 + PILLAR_ELEMENT;
                        attack.m_SpeedDeceleration = DECELERATION;

                        m_MakeMap.AddBullets(p);

                        if (m_Beh != null) {
                            // The explosion sound needs the behaviour, so after SetEnemyDead it is
                            // skipped.
                            m_Beh.PlayAudio(m_Beh.SE_EXPLOSION, pillar);
                        }
                    }
                    break;
                case eAIState.AI_STATE_REFLECT1:
                    m_time1 += delta;
                    Vector3 v = GetPos(m_time1 / LIFE_LIMIT2);
                    m_X = v.x;
                    m_Y = v.y;
                    m_Z = v.z;

                    // The reflected path ends the same way but yields a pillar that hits as a
                    // level 1 player weapon on collision layer 13, without the lock-on cleanup or
                    // explosion sound of the landing branch.
                    if (m_time1 >= LIFE_LIMIT2)
                    {
                        GameObject.Destroy(m_Object);
                        m_Object = null;
                        m_ObjControl = null;
                        m_State = eAIState.AI_STATE_NONE;

                        cChaseBulletE0682 p = new cChaseBulletE0682(m_MakeMap.gameObject);
                        if (p != null)
                        {
                            GameObject pillar = p.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0f, m_Z,
                                              PILLAR_ELEMENT,
                                              PILLAR_SPEED, m_Beh);
                            if (pillar != null)
                            {
                                cChaseAttackInfo attack = pillar.AddComponent<cChaseAttackInfo>();
                                attack.m_Kind = cChaseStageParam.eStageParamKind.PLAYER_WEAPON;
                                attack.m_Level = 1;
                                attack.m_Speed = 1;

                                m_MakeMap.SetCollisionLayer(pillar, 13);

                                m_MakeMap.AddBullets(p);
                            }
                        }
                    }
                    break;
            }
        }

        //------------------------------------------------------------
        public void SetEnemyDead()
        {
            // Drops the reference to the owning behaviour; pillars spawned later receive null, and
            // no explosion sound is played.
            m_Beh = null;
        }
	}
}
