/*
 * Shows a drain shoot-out effect for a fixed time. EntryDirect places a copy of the shared prefab
 * and starts a 2 second timer. UpdateEnemy switches to the counting state on its first call and
 * destroys the effect when the timer runs out.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0294 : cChaseEnemy
	{
		const float LIFE_SPAN = 2;

		static GameObject	m_Eff_Org;
		static bool	m_Loaded = false;
		public GameObject	m_ParentObj = null;
		public bool m_Wait;

		// Constructor
		public cChaseBulletE0294( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne012_001/";

		public static void preload()
		{
			if( !m_Loaded )
			{
				m_Eff_Org = cResources.Load( EFFPATH + "Eff_ne012_001_Drain_ShootOut.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0294()
		{
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			m_Object = UnityEngine.Object.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			// The timer is set at entry, but the first update only changes state, so counting
			// starts one frame later.
			avs = LIFE_SPAN;

            return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;
			switch( m_State )
			{
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					break;
				case eAIState.AI_STATE_ACCEL1:
					if( avs > 0 )
					{
						avs -= dt;
					}
					// Destroying the object and setting the state to NONE marks this entry as
					// finished.
					if( avs <= 0 )
					{
						UnityEngine.Object.Destroy( m_Object );
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
					break;
			}
		}
	}
}
