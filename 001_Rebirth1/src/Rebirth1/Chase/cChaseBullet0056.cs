/*
 * Creates a ground-fire effect that travels toward negative Z at a fixed 40 units per second for
 * LIFE_SPAN seconds and is then destroyed. EntryDirect places it at the given position, tags it as
 * an attack and plays a hit sound and a fire loop on the boss behaviour when one is present. It
 * then sets APPEAR, which UpdateEnemy turns into the countdown on its first call. Within this
 * code, cChaseBullet0055 creates it at its landing Z. The prefab is a static shared by all
 * instances.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0056 : cChaseEnemy
    {
        private const float BULLET_SPEED = 40.0f;
        /// <summary>
        /// Over this lifetime the fire covers about 40 * 10.5 = 420 units of -Z.
        /// </summary>
        private const float LIFE_SPAN = 10.5f;

        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss003_Type001/";

        public float m_AddZ;

        //	==================
        //	エフェクトリソース
        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;
        //	==================
        public cChaseBullet0056(GameObject obj)
            : base(obj)
        {
            preload();
        }
        public static new void preload()
        {
            if (!m_Loaded)
            {
                m_Eff_00Org = (cResources.Load(EFFPATH + "Eff_Boss003_Type001_GroundFire_00.prefab", typeof(GameObject))) as GameObject;
                m_Loaded = true;
            }
        }
        public static new void unload()
        {
            m_Eff_00Org = null;
            m_Loaded = false;
        }
        ~cChaseBullet0056()
        {
        }
        public GameObject EntryDirect(Transform parent, float x, float y, float z)
        {
            m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation)
                as GameObject;
            cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
            info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
            info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
				m_Object.transform.parent = parent;

            m_X = x;
            // The given y is used as is; cChaseBullet0055 passes 0.1.
            m_Y = y;
            m_Z = z;

            GetObjControl();

            m_State = eAIState.AI_STATE_APPEAR;

            cBoss005Behaviour Beh = (cBoss005Behaviour)m_MakeMap.GetBossBehaviour();
            if (Beh != null)
            {
                Beh.PlayAudio(Beh.SE_MISSILE_HIT, m_Object);
                Beh.PlayAudio(Beh.SE_FIRE_LOOP, m_Object);
            }

            return (m_Object);
        }

        public override void UpdateEnemy(float px, float pz)
        {
            float deltaTime = Time.deltaTime;

            switch (m_State)
            {
                case eAIState.AI_STATE_APPEAR:
                    m_State = eAIState.AI_STATE_ACCEL1;
                    avs = LIFE_SPAN;
                    break;
                case eAIState.AI_STATE_ACCEL1:
						// Movement happens every ACCEL1 frame, including the one that destroys the
						// object.
						m_Z -= BULLET_SPEED * deltaTime;

                    if (avs > 0.0f)
                    {
                        avs -= deltaTime;
                    }
                    // Kept outside the countdown block, so the object is removed once avs reaches
                    // zero or below, including an exact zero.
                    if (avs <= 0.0f)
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
