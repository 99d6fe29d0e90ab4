/*
 * Shows a hit effect for a fixed time. In the shown code, cChaseBulletE0281 creates it at its
 * impact point. EntryDirect places a copy of the shared prefab, and UpdateEnemy destroys it after
 * 5 seconds.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0283 : cChaseEnemy
	{
		const float LIFE_SPAN = 5;

		static GameObject	m_Eff_Org;
		static bool	m_Loaded = false;
		public bool m_Wait;

		// Constructor
		public cChaseBulletE0283( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_001/";

		/// <summary>
		/// The constructor calls this, so the static prefab is loaded before EntryDirect
		/// instantiates it; after unload, the next construction loads it again.
		/// </summary>
		public static void preload()
		{
			if( !m_Loaded )
			{
				m_Eff_Org = cResources.Load( EFFPATH + "Eff_ne011_001_Fire_hit_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0283()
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
				// The timer starts one frame after entry, so the effect lasts 5 seconds plus that
				// frame.
				case eAIState.AI_STATE_APPEAR:
					avs = 5;
					m_State = eAIState.AI_STATE_ACCEL1;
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
