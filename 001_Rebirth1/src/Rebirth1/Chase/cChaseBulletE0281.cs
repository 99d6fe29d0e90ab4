/*
 * Fires a homing projectile that steers toward the player and ends in a hit effect. EntryDirect
 * must run first: it instantiates the shared fire prefab with a bomb child that carries attack
 * data, and sets the position, speed, size and the APPEAR state. UpdateEnemy then aims once at the
 * player and turns toward the player's current position each frame, for up to 4 seconds. Touching
 * the player, or leaving the x range while time remains, spawns a cChaseBulletE0283 hit effect
 * before the bullet is destroyed; a timeout destroys it with no effect.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0281 : cChaseEnemy
	{
		public float SPEED_DECELERATION = 10;
		/// <summary>
		/// Maximum turn toward the player in radians per second; at 0.5 and 60 frames per second
		/// the heading turns at most about 0.0083 radians a frame.
		/// </summary>
		public float HORMING_RATE = 0.5f;

		const float LIFE_SPAN = 4;
		const float WALL_LIMIT = 2.7f;
		/// <summary>
		/// Per-axis weights for the steering space, set in EntryDirect: x becomes the lane size and
		/// z becomes 0.3. Aiming and the hit test use these weighted distances.
		/// </summary>
		private float	BULLET_SCALE_X = 1.0f;
		private float	BULLET_SCALE_Z = 1.0f;

		static GameObject	m_Eff_Org;
		static GameObject	m_Bomb_Org;
		static bool	m_Loaded = false;
		public bool m_Wait;

		public float	m_AddX;
		public float	m_AddY;
		public float	m_AddZ;
		public float	m_Speed = 1.0f;

		private float	m_Radius = 0.5f;
		public GameObject	m_ParentObj = null;

		private float	m_TargetX;
		private float	m_TargetY;
		private float	m_TargetZ;

		/// <summary>
		/// Stays true once the bullet has come within m_Radius, so later frames still count as a
		/// hit even if the distance grows again.
		/// </summary>
		private bool	m_hittedFire = false;

		// Constructor
		public cChaseBulletE0281( GameObject obj ) : base( obj )
		{
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_001/";

		public static void preload()
		{
			if( !m_Loaded )
			{
				m_Eff_Org = cResources.Load( EFFPATH + "Eff_ne011_001_Fire_00.prefab", typeof(GameObject) ) as GameObject;
				m_Bomb_Org = cResources.Load( EFFPATH + "Eff_ne011_001_Bomb.prefab", typeof(GameObject) ) as GameObject;
                m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0281()
		{
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z, float speed, float scale )
		{
			m_Object = UnityEngine.Object.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			GameObject bomb = UnityEngine.Object.Instantiate( m_Bomb_Org, m_Bomb_Org.transform.position, m_Bomb_Org.transform.rotation ) as GameObject;
			bomb.transform.parent = m_Object.FindDeep("control", false).transform;
			cChaseAttackInfo atk = bomb.AddComponent<cChaseAttackInfo>();
			atk.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_028_ATTACK3;
			atk.m_SpeedDeceleration = SPEED_DECELERATION;
			m_X = x;
			m_Y = y;
			m_Z = z;
			m_Speed = speed;
			GetObjControl();
			// The hit radius is half the scale, so a scale of 1.2 gives 0.6, measured against the
			// weighted distance.
			m_Radius = scale * 0.5f;
			m_ObjControl.transform.localScale = Vector3.one * scale;
			m_State = eAIState.AI_STATE_APPEAR;

			BULLET_SCALE_X = m_MakeMap.GetLaneSize();
			BULLET_SCALE_Z = 0.3f;

            return m_Object;
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;
			switch( m_State )
			{
				// This state lasts one frame: it starts the 4 second timer and points the heading
				// straight at the player, normalized in the weighted space.
				case eAIState.AI_STATE_APPEAR:
					avs = 4;
					m_State = eAIState.AI_STATE_ACCEL1;
					m_TargetX = m_MakeMap.GetPlayerX();
					m_TargetY = m_MakeMap.GetPlayerY();
					m_TargetZ = m_MakeMap.GetPlayerZ();
					Vector3 vec1 = new Vector3( (m_TargetX - m_X) * BULLET_SCALE_X, m_TargetY - m_Y, (m_TargetZ - m_Z) * BULLET_SCALE_Z );
					vec1.Normalize();
					m_AddX = vec1.x;
					m_AddY = vec1.y;
					m_AddZ = vec1.z;
					break;
				case eAIState.AI_STATE_ACCEL1:
					Vector3 vecc = new Vector3( m_AddX, m_AddY, m_AddZ );

					m_TargetX = m_MakeMap.GetPlayerX();
					m_TargetY = m_MakeMap.GetPlayerY();
					m_TargetZ = m_MakeMap.GetPlayerZ();
					Vector3 vec2 = new Vector3( (m_TargetX - m_X) * BULLET_SCALE_X, m_TargetY - m_Y, (m_TargetZ - m_Z) * BULLET_SCALE_Z );
					float _mag = vec2.magnitude;
					bool hitted = m_hittedFire;
					if( _mag < m_Radius )
					{
						hitted = true;
					}
					vec2.Normalize();
					
					// A maximum magnitude change of 0 keeps the heading at unit length while it
					// turns by at most HORMING_RATE * dt.
					vecc = Vector3.RotateTowards( vecc, vec2, HORMING_RATE * dt, 0 );
					vecc.Normalize();
					m_AddX = vecc.x;
					m_AddY = vecc.y;
					m_AddZ = vecc.z;

					// Dividing by the weights converts the heading back to world units: with a z
					// weight of 0.3, a z component of 0.6 at speed 1 and dt 0.1 moves z by 0.2.
					m_X += m_AddX / BULLET_SCALE_X * dt * m_Speed;
					m_Y += m_AddY * dt * m_Speed;
					m_Z += m_AddZ / BULLET_SCALE_Z * dt * m_Speed;

					if( avs > 0 )
					{
						avs -= dt;
					}
					if( avs <= 0 || m_X > WALL_LIMIT || m_X < -WALL_LIMIT || hitted )
					{
						if( avs > 0 )
						{
							// While the bullet touches the player and DamageCameraCount is not
							// positive, the bullet lives on and retries next frame. If its time
							// runs out first, it ends with no hit effect.
							if( m_MakeMap.DamageCameraCount <= 0.0f && hitted )
							{
								m_hittedFire |= hitted;
								return;
							}
							cChaseBulletE0283 _bomb = new cChaseBulletE0283( m_MakeMap.gameObject );
							if( _bomb != null )
							{
								// If the bullet has already passed the player in its direction of
								// travel, the effect's x snaps to the player's x. For example, a
								// bullet moving right at x 1.2 with the player at 1.0 places the
								// effect at 1.0.
								float _fire_x = m_X;
								if( hitted && m_AddX > 0 )
								{
									if( m_X > m_MakeMap.GetPlayerX() )
									{
										_fire_x = m_MakeMap.GetPlayerX();
									}
								}
								if( hitted && m_AddX <= 0 )
								{
									if( m_X < m_MakeMap.GetPlayerX() )
									{
										_fire_x = m_MakeMap.GetPlayerX();
									}
								}
								GameObject obj = _bomb.EntryDirect( m_MakeMap.gameObject.transform, _fire_x, m_Y, m_Z );
								if( obj == null )
								{
									_bomb = null;
								}
								else
								{
									m_MakeMap.AddBullets( _bomb );
									if( m_ParentObj != null )
									{
										mbChaseEnemy028	enemy = m_ParentObj.GetComponent<mbChaseEnemy028>();
										if( enemy != null )
										{
											enemy.PlayAudio( enemy.SE_FIRE_HIT, null );
										}
									}
								}
							}
						}
						{
							UnityEngine.Object.Destroy( m_Object );
							m_Object = null;
							m_ObjControl = null;
							m_State = eAIState.AI_STATE_NONE;
						}
					}
					m_hittedFire |= hitted;
					break;
			}
		}
	}
}
