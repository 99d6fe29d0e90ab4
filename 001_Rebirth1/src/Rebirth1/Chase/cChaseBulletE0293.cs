/*
 * Moves a drain effect along a curve from a start point to its parent enemy, which the curve
 * follows as it moves. EntryDirect needs m_ParentObj with an mbChaseEnemy029 and sets the start,
 * end and pivot. UpdateEnemy evaluates cAssist.CalcSpline2 with progress taken from the remaining
 * time. It destroys the effect when time runs out or the parent's HP reaches zero.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0293 : cChaseEnemy
	{
		public float LIFE_SPAN = 0.75f;
		public float TARGET_Y = 0.75f;
		static GameObject	m_Eff_Org;
		static bool	m_Loaded = false;
		public GameObject	m_ParentObj = null;
		public bool m_Wait;

		Vector3	m_SplinePivot;
		Vector3	m_SplineStart;
		Vector3	m_SplineEnd;

		// Constructor
		public cChaseBulletE0293( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne012_001/";

		public static void preload()
		{
			if( !m_Loaded )
			{
				m_Eff_Org = cResources.Load( EFFPATH + "Eff_ne012_001_Drain.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0293()
		{
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// A null return tells the caller nothing was created, and no object is instantiated in
			// that case.
			if( m_ParentObj == null )
			{
				return null;
			}
			mbChaseEnemy029	enemy = m_ParentObj.GetComponent<mbChaseEnemy029>();
			if( enemy == null )
			{
				return null;
			}

			m_Object = UnityEngine.Object.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			m_SplineStart = new Vector3( m_X, m_Y, m_Z );
			m_SplineEnd = new Vector3( enemy.m_X, enemy.m_Y + TARGET_Y, enemy.m_Z );
			m_SplinePivot = (m_SplineEnd + m_SplineStart) / 2.0f;
			// The pivot sits above the midpoint: x is shifted by a random amount in [-2, 2) and y
			// is raised by 5, so each drain arcs differently.
			m_SplinePivot.x += Random.value * 4.0f - 2.0f;
			m_SplinePivot.y += 5.0f;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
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
					if( m_ParentObj != null )
					{
						// Progress grows as the time left shrinks. With LIFE_SPAN 0.75 and avs
						// 0.5, t is about 0.33. The first moving frame has t 0, so the effect
						// begins at the start point.
						float t = Mathf.Clamp01( 1.0f - avs / LIFE_SPAN );
						mbChaseEnemy029	enemy = m_ParentObj.GetComponent<mbChaseEnemy029>();
						if( enemy.m_Enemy.CurrentHP <= 0 )
						{
							// Dropping the parent makes the check below destroy the effect in this
							// same frame.
							m_ParentObj = null;
						}
						else
						{
							// The end point is refreshed every frame, so the curve keeps ending on
							// the enemy's current position plus TARGET_Y.
							m_SplineEnd = new Vector3( enemy.m_X, enemy.m_Y + TARGET_Y, enemy.m_Z );
							Vector3 res = Rebirth1.Duel.cAssist.CalcSpline2( m_SplineStart, m_SplinePivot, m_SplineEnd, t );
							m_X = res.x;
							m_Y = res.y;
							m_Z = res.z;
						}
					}
					if( avs > 0 )
					{
						avs -= dt;
						if( avs <= 0 || m_ParentObj == null )
						{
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
