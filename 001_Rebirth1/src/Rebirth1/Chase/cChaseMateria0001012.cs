/*
 * Shows a wind spell hit effect for two seconds and plays its hit sound with the attribute value
 * passed to the constructor. The prefab is loaded once into a shared static field, and unload
 * clears it. EntryDirect returns null without creating anything if the prefab is not loaded;
 * otherwise it creates the object and sets APPEAR. The first update starts the timer and plays the
 * sound, and expiry destroys the object and sets NONE.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
public class cChaseMateria0001012 : cChaseEnemy {

	private const float LIFE_TIME = 2.0f;

	private const float WALL_LIMIT         = 2.7f;
	private	static	bool            m_Loaded = false;

	/// <summary>
	/// Value passed to the hit sound player; it is 1.0 unless the constructor receives another
	/// value.
	/// </summary>
	private float                   m_AttributeEffect  = 1.0f;

	// 初期化
	public cChaseMateria0001012( GameObject obj ,float AttributeEffect )
	: base( obj )
	{
		preload();

		m_AttributeEffect = AttributeEffect;
	}

	static GameObject m_BulletOrg = null;

	private void PlayAttributeEffect()
	{
		// Without an object there is nothing to play from; the sound also depends on an
		// mbChaseLoadAudio being on the root object.
		if(m_Object == null)
		{
			return;
		}

		mbChaseLoadAudio		audMB = m_Object.GetComponent<mbChaseLoadAudio>();
		if( audMB != null )
		{
			audMB.PlayHit( m_AttributeEffect );
		}
	}

	public	static void preload()
	{
		if( m_Loaded == false )
		{
			m_BulletOrg    = cResources.Load( "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_01_hit.prefab", typeof(GameObject) ) as GameObject;

			m_Loaded    = true;
		}
	}
	public static void unload()
	{
		m_BulletOrg = null;
		m_Loaded    = false;
	}

	~cChaseMateria0001012()
	{
	}

	//=========================================================================
	public override GameObject EntryDirect( Transform parent, float x, float y, float z )
	{
		// A null return here means no object was made, and the state stays as it was.
		if( m_BulletOrg == null )
		{
			return null;
		}

		m_X			= x;
		m_Y 		= y;
		m_Z			= z;

		// The hit effect spawns at the prefab's stored transform, not at x, y, z.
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

				// The object lives two seconds from this first update.
				avs = 2.0f;

				//PlayAttributeEffect をインスタンス後に呼んだ場合、フレーム遅れて鳴ってしまうのでこちらで鳴らす
				PlayAttributeEffect();
			}
			break;
		case cChaseEnemy.eAIState.AI_STATE_ACCEL1:
			{
				if( avs > 0.0f )
				{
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
