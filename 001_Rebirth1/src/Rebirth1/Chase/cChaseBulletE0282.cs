/*
 * Shows a shoot-out effect for a fixed time. EntryDirect places a copy of the shared prefab, and
 * UpdateEnemy destroys it once 5 seconds of frame time have passed.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0282 : cChaseEnemy
	{
		const float LIFE_SPAN = 5;
		const float WALL_LIMIT = 2.7f;

		static GameObject	m_Eff_Org;
		static bool	m_Loaded = false;
		public bool m_Wait;

		// Constructor
		public cChaseBulletE0282( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_001/";

		/// <summary>
		/// Loads the prefab into a static field shared by all instances. It loads only once, until
		/// unload clears the flag.
		/// </summary>
		public static void preload()
		{
			if( !m_Loaded )
			{
				m_Eff_Org = cResources.Load( EFFPATH + "Eff_ne011_001_Fire_ShootOut_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0282()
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

            return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;
			switch( m_State )
			{
				// The timer starts on the first update after entry, not in EntryDirect, so the
				// effect lives 5 seconds plus one frame.
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					avs = 5;
					break;
				case eAIState.AI_STATE_ACCEL1:
					if( avs > 0 )
					{
						avs -= dt;
					}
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
