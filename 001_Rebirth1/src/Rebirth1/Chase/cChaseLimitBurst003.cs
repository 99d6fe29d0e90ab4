/*
 * Spawns the level 3 limit burst effect, which plays no sound, and removes it after a fixed
 * lifetime. The prefab sits in a static field shared by all instances; preload loads it once and
 * unload clears it for a later reload. After EntryDirect sets APPEAR, the first update arms the
 * LIFE_SPAN timer and later updates count it down. When the timer expires, the object is
 * destroyed, the state becomes NONE, and the battle parameter's recorded defeat count is raised to
 * the map's count if the map's count is higher.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase {
public class cChaseLimitBurst003 : cChaseEnemy {

	private const float LIFE_SPAN = 2.1f;
	private	static	bool            m_Loaded = false;

	// 初期化
	public cChaseLimitBurst003( GameObject obj )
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
			m_Eff_00Org	= cResources.Load(base_path+"Eff_LimitBurst_LV3_00.prefab",typeof(GameObject)) as GameObject;
	
	      	m_Loaded = true;
		}
	}

	public static void unload()
	{
		m_Eff_00Org = null;
		m_Loaded    = false;
	}

	~cChaseLimitBurst003()
	{
	}

	//=========================================================================
	public override GameObject EntryDirect( Transform parent, float x, float y, float z )
	{
		m_Object = (GameObject)GameObject.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
		m_Object.transform.parent = parent;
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
					// Expiry is detected only when the timer falls below zero; the value is then
					// clamped to zero.
					if( avs < 0.0f )
					{
						avs = 0.0f;

						UnityEngine.Object.Destroy( m_Object );
						m_Object     = null;
						m_ObjControl = null;

						m_State = cChaseEnemy.eAIState.AI_STATE_NONE;

						//救済メダル獲得限界バーストレベル更新
						if (m_MakeMap.m_LimitBurstDefeatCount > Rebirth1.GM.cBattleParam.instance.limitBurstDefeatCount)
						{
							Rebirth1.GM.cBattleParam.instance.limitBurstDefeatCount = m_MakeMap.m_LimitBurstDefeatCount;
						}
					}
				}
			}
			break;
		}
	}
};

}
