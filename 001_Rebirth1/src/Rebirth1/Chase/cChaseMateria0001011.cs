/*
 * Spawns a wind spell launch effect from a prefab loaded once into a static field and removes it
 * after ten seconds. The constructor calls preload, and unload clears the field for a later
 * reload. EntryDirect creates the object at the prefab's stored transform and sets APPEAR. The
 * first update arms the timer, and once it reaches zero or below, the object is destroyed and the
 * state becomes NONE.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
public class cChaseMateria0001011 : cChaseEnemy {

	private const float LIFE_TIME = 10.0f;

	private const float WALL_LIMIT = 2.7f;
	private	static	bool            m_Loaded = false;

	// 初期化
	public cChaseMateria0001011( GameObject obj )
	: base( obj )
	{
		preload();
	}

	static GameObject m_BulletOrg = null;
	public	static void preload()
	{
		if( m_Loaded == false )
		{
			m_BulletOrg    = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_01_ShootOut.prefab", typeof(GameObject) ) as GameObject;
			m_Loaded    = true;
		}
	}
	public static void unload()
	{
		m_BulletOrg = null;
		m_Loaded    = false;
	}

	~cChaseMateria0001011()
	{
	}

	//=========================================================================
	public override GameObject EntryDirect( Transform parent, float x, float y, float z )
	{
		m_X			= x;
		m_Y 		= y;
		m_Z			= z;

		// Uses the prefab's own position and rotation; x, y, z only set the logical fields.
		m_Object = (GameObject)GameObject.Instantiate( m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation );
		m_Object.transform.parent = parent;
		GetObjControl();

		m_State  = cChaseEnemy.eAIState.AI_STATE_APPEAR;
		return m_Object;
	}

	public override void UpdateEnemy( float px, float pz )
	{
		float dt         = Time.deltaTime;
		switch( m_State )
		{
		case cChaseEnemy.eAIState.AI_STATE_APPEAR:
			{
				m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;

				avs = LIFE_TIME;
			}
			break;
		case cChaseEnemy.eAIState.AI_STATE_ACCEL1:
			{
				if( avs > 0.0f )
				{
					// The timer stops decreasing once it is no longer positive, and the check
					// below fires on that same frame, including at exactly zero.
					avs -= dt;
				}

				if( avs <= 0.0f )
				{
					UnityEngine.Object.Destroy( m_Object );
					m_Object     = null;
					m_ObjControl = null;

					m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				}
			}
			break;
		}
	}
};

}
