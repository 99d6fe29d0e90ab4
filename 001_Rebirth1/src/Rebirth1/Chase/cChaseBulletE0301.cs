/*
 * Shows a destruct effect at a chosen rotation for a fixed time. EntryDirect returns null if the
 * prefab did not load; otherwise it places a copy rotated by m_Angle. UpdateEnemy starts a 4
 * second timer on its first call and destroys the effect when the timer drops below zero.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0301 : cChaseEnemy
	{
		const float LIFE_SPAN = 4;
		/// <summary>
		/// Must be set before EntryDirect, which applies it once as the object's Euler angles.
		/// </summary>
		public Vector3	m_Angle = Vector3.zero;

		static GameObject	m_Eff_00Org;
		static bool	m_Loaded = false;

		// Constructor
		public cChaseBulletE0301( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_003/";

		/// <summary>
		/// Shortens the remaining time to 0.01 seconds while counting, so the effect ends on the
		/// first later update whose frame time exceeds that.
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
				m_Eff_00Org = cResources.Load( EFFPATH + "Eff_ne005_003_Destruct_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0301()
		{
		}

		public override GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// A null return tells the caller nothing was spawned, because the prefab is missing.
			if( m_Eff_00Org == null )
			{
				return null;
			}
			
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			m_Object.transform.eulerAngles = m_Angle;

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
