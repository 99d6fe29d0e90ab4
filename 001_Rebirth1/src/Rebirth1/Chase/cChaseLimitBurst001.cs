/*
 * Spawns the level 1 limit burst effect, plays its release sound and removes it after a fixed
 * lifetime. The prefab is loaded once into a static field that all instances share. The
 * constructor calls preload, and unload clears the field so the next preload loads it again.
 * EntryDirect creates the object and sets the state to APPEAR. UpdateEnemy arms the timer on its
 * first call and counts it down with frame time until the object is destroyed and the state
 * becomes NONE.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
public class cChaseLimitBurst001 : cChaseEnemy {

	/// <summary>
	/// Seconds the effect stays alive; at 60 frames per second that is about 126 updates.
	/// </summary>
	private const float LIFE_SPAN = 2.1f;
	private	static	bool            m_Loaded = false;
	private cChaseAudioClip m_AudioClip;

	// 初期化
	public cChaseLimitBurst001( GameObject obj )
	: base( obj )
	{
		preload();
	}
	static	GameObject m_Eff_00Org = null;
	public	static void preload()
	{
		if(!m_Loaded)
		{
			//=========
			string base_path = "Assets/ABResources/Chase/Effect/Player/Etc/";
			// Loads the prefab only while m_Loaded is false, so later constructors reuse the
			// loaded object.
			m_Eff_00Org	= cResources.Load(base_path+"Eff_LimitBurst_LV1_00.prefab",typeof(GameObject)) as GameObject;
	
	      	m_Loaded = true;
		}
	}

	public static void unload()
	{
		m_Eff_00Org = null;
		m_Loaded    = false;
	}

	~cChaseLimitBurst001()
	{
	}

	//=========================================================================
	public override GameObject EntryDirect( Transform parent, float x, float y, float z )
	{
		// Spawns at the prefab's own stored position and rotation, not at x, y, z, which are only
		// kept in the fields below.
		m_Object = (GameObject)GameObject.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
		m_Object.transform.parent = parent;

		//  SEの指定
		m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
		// 呪文解放SE
		cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[0], false, false);
		//=========

		m_X				= x;
		m_Y             = y;
		m_Z				= z;

		GetObjControl();

		m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
		return m_Object;
	}

	public override void UpdateEnemy( float px, float pz )
	{
		float dt = Time.deltaTime;

		switch( m_State )
		{
		case cChaseEnemy.eAIState.AI_STATE_APPEAR:
			{
				m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;

				avs = LIFE_SPAN;
			}
			break;
		case cChaseEnemy.eAIState.AI_STATE_ACCEL1:
			{
				if( avs > 0.0f )
				{
					avs -= dt;
					if( avs < 0.0f )
					{
						avs = 0.0f;

						// Clearing both references after Destroy means nothing keeps using the
						// destroyed object, and NONE has no case in this switch, so later calls do
						// nothing.
						UnityEngine.Object.Destroy( m_Object );
						m_Object     = null;
						m_ObjControl = null;

						m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
					}
				}
			}
			break;
		}
	}
};

}
