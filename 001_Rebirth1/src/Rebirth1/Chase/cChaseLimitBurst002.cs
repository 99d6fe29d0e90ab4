/*
 * Spawns the level 2 limit burst effect, plays its release sound and removes it after a fixed
 * lifetime. A static prefab field and m_Loaded flag are shared by every instance: preload fills
 * them once, and unload resets them so the next preload reloads. EntryDirect must run before
 * UpdateEnemy, since it creates the object and sets the APPEAR state. The first update then starts
 * the LIFE_SPAN countdown, and the update that takes it below zero destroys the object and sets
 * NONE.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
public class cChaseLimitBurst002 : cChaseEnemy {

	private const float LIFE_SPAN = 2.1f;
	private	static	bool            m_Loaded = false;
	private cChaseAudioClip m_AudioClip;

	// 初期化
	public cChaseLimitBurst002( GameObject obj )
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
			m_Eff_00Org	= cResources.Load(base_path+"Eff_LimitBurst_LV2_00.prefab",typeof(GameObject)) as GameObject;
	
	      	m_Loaded = true;
		}
	}

	public static void unload()
	{
		m_Eff_00Org = null;
		m_Loaded    = false;
	}

	~cChaseLimitBurst002()
	{
	}

	//=========================================================================
	public override GameObject EntryDirect( Transform parent, float x, float y, float z )
	{
		// The clone takes the prefab's stored transform; the x, y, z arguments are only written to
		// the position fields below.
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
				// The state changes on the first update, so the timer starts one frame after
				// EntryDirect.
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
