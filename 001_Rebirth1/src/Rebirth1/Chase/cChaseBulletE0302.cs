/*
 * Shows a second destruct effect for a fixed time. EntryDirect returns null when the prefab did
 * not load; otherwise it places a copy at the given position. UpdateEnemy starts a 4 second timer
 * on its first call and destroys the effect once the timer drops below zero.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0302 : cChaseEnemy
	{
		const float LIFE_SPAN = 4;

		static GameObject	m_Eff_01Org;
		static bool	m_Loaded = false;

		// Constructor
		public cChaseBulletE0302( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_003/";

		/// <summary>
		/// Cuts the remaining time to 0.01 seconds while the timer is running, so the effect ends
		/// on the first later update whose frame time exceeds that.
		/// </summary>
		public void Kill()
		{
			if( avs > 0 )
			{
				avs = 0.01f;
			}
		}

		public static void preload()
		{
			if( !m_Loaded )
			{
				m_Eff_01Org = cResources.Load( EFFPATH + "Eff_ne005_003_Destruct_01.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_01Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0302()
		{
		}

		public override GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			if( m_Eff_01Org == null )
			{
				return null;
			}
			
			m_Object = UnityEngine.Object.Instantiate( m_Eff_01Org, m_Eff_01Org.transform.position, m_Eff_01Org.transform.rotation ) as GameObject;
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
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					avs = 4;
					break;
				case eAIState.AI_STATE_ACCEL1:
					if( avs > 0 )
					{
						avs -= dt;
						// Before destroying, the timer is clamped to zero, so later calls to Kill
						// leave it untouched.
						if( avs < 0 )
						{
							avs = 0;
							UnityEngine.Object.Destroy( m_Object );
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
