/*
 * Shows an attack mark that follows another enemy's x and z in two timed phases. For LIFE_TIME1 it
 * tracks m_Parent. It then tells every Eff_EnemyEffFade child to stop, tracks m_Parent for
 * LIFE_TIME2 more, and is destroyed. m_Parent must be set before the first update.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0291 : cChaseEnemy
	{
		public float LIFE_TIME1 = 5;
		public float LIFE_TIME2 = 5;

		const float WALL_LIMIT = 2.7f;

		static GameObject	m_Eff_Org;
		static bool	m_Loaded = false;
		public bool m_Wait;
		public cChaseEnemy	m_Parent;

		// Constructor
		public cChaseBulletE0291( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne012_001/";

		public static void preload()
		{
			if( !m_Loaded )
			{
				m_Eff_Org = cResources.Load( EFFPATH + "Eff_ne012_001_AttackMark_00.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0291()
		{
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z, float scale )
		{
			m_Object = UnityEngine.Object.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			// The scale goes on the control object, so it must come after GetObjControl.
			GetControlObject().transform.localScale = Vector3.one * scale;
			m_State = eAIState.AI_STATE_APPEAR;
			avs = LIFE_TIME1;

            return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;
			switch( m_State )
			{
				case eAIState.AI_STATE_APPEAR:
					// The y position is never updated, so the mark keeps the height it was given
					// at entry.
					if( avs > 0 )
					{
						m_X = m_Parent.m_X;
						m_Z = m_Parent.m_Z;
						avs -= dt;
					}
					if( avs <= 0 )
					{
						// Ends the first phase by flagging the fade components; the object itself
						// lives on through the second phase.
						Eff_EnemyEffFade[]	dd = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
						foreach( Eff_EnemyEffFade p in dd )
						{
							p.m_EffStop = true;
						}
						m_State = eAIState.AI_STATE_ACCEL1;
						avs = LIFE_TIME2;
					}
					break;
				case eAIState.AI_STATE_ACCEL1:
					if( avs > 0 )
					{
						m_X = m_Parent.m_X;
						m_Z = m_Parent.m_Z;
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

		/// <summary>
		/// Ends only the current phase on the next update. Called during the first phase, the mark
		/// still starts its fade and lives for LIFE_TIME2.
		/// </summary>
		public void KillSoon()
		{
			avs = 0.001f;
		}
	}
}
