/*
 * Places an effect on the player that can send a drain projectile back to its parent enemy.
 * m_ParentObj must be set before EntryDirect for the attack data to be attached. The effect
 * follows the player's x and z. After LIFE_TIME1 it launches a cChaseBulletE0293 toward the
 * parent, copies the last damage into the parent's m_AbsorpVal and plays a sound. It then stays
 * for LIFE_TIME2 before it is destroyed.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0292 : cChaseEnemy
	{
		public float LIFE_TIME1 = 0.1f;
		public float LIFE_TIME2 = 1.5f;
		public float LIFE_TIME3 = 1.5f;

		public float TARGET_Y = 0.75f;

		static GameObject	m_Eff_Org;
		static bool	m_Loaded = false;
		public GameObject	m_ParentObj = null;
		public bool m_Wait;

		// Constructor
		public cChaseBulletE0292( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne012_001/";

		public static void preload()
		{
			if( !m_Loaded )
			{
				m_Eff_Org = cResources.Load( EFFPATH + "Eff_ne012_001_Drain_hit.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0292()
		{
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			m_Object = UnityEngine.Object.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			// The x, y and z arguments are not used: the effect starts at the player's position at
			// a fixed height of 0.5.
			m_X = m_MakeMap.GetPlayerX();
			m_Y = 0.5f;
			m_Z = m_MakeMap.GetPlayerZ();
			// The attack data is added only when the parent carries mbChaseEnemy029; its
			// deceleration comes from that enemy's ATK01_DECELERATION.
			if( m_ParentObj != null )
			{
				mbChaseEnemy029	enemy = m_ParentObj.GetComponent<mbChaseEnemy029>();
				if( enemy != null )
				{
					cChaseAttackInfo atk = m_Object.AddComponent<cChaseAttackInfo>();
					atk.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_029_ATTACK1;
					atk.m_SpeedDeceleration = enemy.ATK01_DECELERATION;
				}
			}
			GetObjControl();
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
					m_X = m_MakeMap.GetPlayerX();
					m_Z = m_MakeMap.GetPlayerZ();
					if( avs > 0 )
					{
						avs -= dt;
					}
					if( avs <= 0 )
					{
						// Without a parent object no return shot is sent; the effect still runs
						// its course.
						mbChaseEnemy029	enemy = ( m_ParentObj != null ) ? m_ParentObj.GetComponent<mbChaseEnemy029>() : null;
						if( enemy != null )
						{
							cChaseBulletE0293 _blt = new cChaseBulletE0293( m_MakeMap.gameObject );
							if( _blt != null )
							{
								_blt.m_ParentObj = m_ParentObj;
								// LIFE_SPAN and TARGET_Y must be set before EntryDirect, because
								// the projectile reads them there to set its timer and end point.
								_blt.LIFE_SPAN = LIFE_TIME3;
								_blt.TARGET_Y = TARGET_Y;
								GameObject obj = _blt.EntryDirect( m_MakeMap.gameObject.transform, m_X, m_Y, m_Z );
								// EntryDirect of the projectile returns null when it has no valid
								// parent, and such a projectile is not registered.
								if( obj == null )
								{
									_blt = null;
								}
								else
								{
									m_MakeMap.AddBullets( _blt );
								}
							}
							// m_LastDamage is read once, at the end of the first phase, so only
							// damage recorded by then reaches the parent.
							cChaseAttackInfo atk = m_Object.GetComponent<cChaseAttackInfo>();
							if( atk != null )
							{
								enemy.m_AbsorpVal = atk.m_LastDamage;
							}
							enemy.PlayAudio( enemy.SE_BULLET, null );
						}
						avs = LIFE_TIME2;
						m_State = eAIState.AI_STATE_ACCEL1;
					}
					break;
				case eAIState.AI_STATE_ACCEL1:
					m_X = m_MakeMap.GetPlayerX();
					m_Z = m_MakeMap.GetPlayerZ();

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
