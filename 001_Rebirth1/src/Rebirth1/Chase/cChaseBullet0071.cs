/*
 * Creates a fire-wall effect that waits WAIT_TIME seconds in place and then sweeps toward negative
 * Z at 50 units per second. It is destroyed once its Z passes below WALL_LIMIT_Z. Unlike the other
 * bullets here, its EntryDirect overrides a base method and adds no attack-info component. The
 * prefab is a static shared by all instances and loaded on construction. UpdateEnemy counts down
 * the wait in APPEAR, then switches to ACCEL1 with a fixed velocity.
 */
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0071 : cChaseEnemy
    {
        /// <summary>
        /// Negative, so adding it per second moves the wall toward smaller Z. Example: from z = 40,
        /// the wall reaches -10 after 1 second of movement.
        /// </summary>
        private const float BULLET_SPEED = -50.0f;
        private const float WALL_LIMIT = 5.7f;
        /// <summary>
        /// The wall is removed on the first frame its Z is strictly below this value.
        /// </summary>
        private const float WALL_LIMIT_Z = -10f;
        private const float WAIT_TIME = 0.5f;

        //	==================
        //	エフェクトリソース
        private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type001/";

        //	==================
        private static GameObject m_Eff_00Org = null;
        private static bool m_Loaded = false;
		
		public bool m_Wait;
		public float m_AddX;
		public float m_AddY;
		public float m_AddZ;
        private float m_WaitCount;
        
		private Transform m_BulletTrans;
		//	==================

		public cChaseBullet0071(GameObject obj)
			: base(obj)
		{
			preload();
		}
        public static new void preload()
		{
			if (!m_Loaded)
			{
                m_Eff_00Org = (cResources.Load(EFFPATH + "Eff_Boss004_Type001_FireWall_00.prefab", typeof(GameObject))) as GameObject;
                m_Loaded = true;
            }
		}
        public static new void unload()
		{
            m_Eff_00Org = null;
			m_Loaded = false;
		}
		~cChaseBullet0071()
		{
		}
        public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
            m_Object = UnityEngine.Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation)
							as GameObject;
				m_Object.transform.parent = parent;

				m_X = x;
				m_Y = y;
				m_Z = z;

                GetObjControl();

				m_State = eAIState.AI_STATE_APPEAR;
                // The wait runs in APPEAR before any movement; it must drop strictly below zero to
                // start the sweep.
                m_WaitCount = WAIT_TIME;

				return(m_Object);
		}

        public override void UpdateEnemy(float px, float pz)
		{
			float		deltaTime = Time.deltaTime;

			switch(m_State)
			{
				case eAIState.AI_STATE_APPEAR:
                    if (m_WaitCount > 0.0f)
                    {
                        m_WaitCount -= deltaTime;
                        if (m_WaitCount < 0.0f)
                        {
                            m_State = eAIState.AI_STATE_ACCEL1;
                            // Velocity is fixed here at the transition and stays constant for the
                            // rest of the sweep.
                            m_AddX = 0.0f;
                            m_AddZ = BULLET_SPEED;
                        }
                    }
                    break;
                case eAIState.AI_STATE_ACCEL1:
                    m_Z += m_AddZ * deltaTime;

                    if (m_Z < WALL_LIMIT_Z)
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
