/*
 * Places a fire pillar in two steps. EntryDirect instantiates a hole marker at a given scale,
 * attaches BOSS_ATTACK_B attack info and waits startTime seconds. UpdateEnemy then spawns the
 * pillar effect under the marker, scales its control transform and hit capsule, and opens a 1.5 s
 * collision window inside a 5.5 s life. During the window it lowers the shared boss behaviour's
 * DistanceMin toward the player, may inflict a slip ailment when damage is registered, and keeps
 * m_BulletNum raised. KillSoon cuts the life short from either state.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	//==================================================================================
	/// <summary>
	/// 火柱
	/// </summary>
	//==================================================================================
	public class cChaseBullet0651 : cChaseEnemy
	{
		private const	float		WALL_LIMIT			=       2.7f;
		private const	float		PILLAR_LIFE			=		5.5f;
		private const	float		COLLISION_LIFE		=		1.5f;
		private const	float		DOSIN_WAIT			=		1.2f;

		private static GameObject	m_Eff_00Org;
		private static GameObject	m_Eff_01Org;
		private static	bool		m_Loaded;
		public	bool				m_Wait;
		private	float				m_Scale		= 1.0f;

		private float				m_time1;
		private cBoss065Behaviour	m_Beh;

		private GameObject			m_Bomb;
		/// <summary>
		/// Seconds left in the collision window; a value above zero means this pillar still holds
		/// one count in m_BulletNum.
		/// </summary>
		private float				m_CollsionCount;

		public		float			SHADOW_SIZE_A	= 0.10f;
		public		float			SHADOW_SIZE_B	= 8.0f;

		//----------------------------------------------------------------------------------
		public cChaseBullet0651( GameObject obj ) : base( obj )
		{
			preload();
		}

		//----------------------------------------------------------------------------------
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss017_Type001/" ;
		static public void preload()
		{
			if( !m_Loaded ){
				m_Eff_00Org		= Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss017_Type001_FirePointHole_00.prefab", typeof(GameObject) ) as GameObject;
				m_Eff_01Org		= Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss017_Type001_FirePoint_00.prefab"    , typeof(GameObject) ) as GameObject;
				m_Loaded		= true;
			}
		}

		//----------------------------------------------------------------------------------
		static public void unload()
		{
			m_Eff_00Org		= null;
			m_Eff_01Org		= null;
			m_Loaded		= false;
		}

		//----------------------------------------------------------------------------------
		~cChaseBullet0651()
		{
		}

		//----------------------------------------------------------------------------------
		public GameObject EntryDirect( Transform	parent, float x, float y, float z, float scale, float startTime )
		{
			// Without the prefab no object is made and the caller gets null.
			if( m_Eff_00Org == null ){
				return null;
			}
			//------ 敵オブジェクト生成
			m_Object			= Object.Instantiate(
														m_Eff_00Org,
														m_Eff_00Org.transform.position,
														m_Eff_00Org.transform.rotation
												) as GameObject;
			m_Object.transform.parent	= parent;

			m_Scale				= scale;
			m_X					= x;
			m_Y					= y;
			m_Z					= z;
			GetObjControl();
			cChaseAttackInfo	cai	= m_Object.AddComponent<cChaseAttackInfo>();
			cai.m_Kind				= cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			cai.m_SpeedDeceleration	= (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B );
			m_Beh				= (cBoss065Behaviour)m_MakeMap.GetBossBehaviour();
			m_State				= eAIState.AI_STATE_APPEAR;
			avs					= startTime;
			// Raised here and lowered once when the collision window closes, or when the object
			// is removed if that comes first.
			m_Beh.m_BulletNum ++;
			m_ObjControl.transform.localScale	= Vector3.one * m_Scale;

			return m_Object;
		}

		//----------------------------------------------------------------------------------
		override public void UpdateEnemy( float px, float pz )
		{
			float	tt		= Time.deltaTime;
			switch( m_State ){
				case eAIState.AI_STATE_APPEAR:
					// Uses >= so that a startTime of 0 still fires, on the first update.
					if( avs >= 0.0f ){
						avs -= tt;
						if( avs < 0.0f ){
							// Both timers start together, so the hit window closes 1.5 s after the
							// pillar appears and the pillar is destroyed 4 s after that.
							m_CollsionCount			= COLLISION_LIFE;

							avs						= PILLAR_LIFE;
							m_State					= eAIState.AI_STATE_ACCEL1;
							GameObject	obx 		= Object.Instantiate(
																				m_Eff_01Org,
																				m_Object.transform.position,
																				m_Object.transform.rotation
																		) as GameObject;
							obx.transform.parent	= m_Object.transform;
							m_Beh.PlayAudio( m_Beh.SE_PILLAR, m_Object );

							Transform[]	qt			= obx.GetComponentsInChildren<Transform>();
							foreach( Transform a in qt ){
								// The length test keeps Substring from throwing on names shorter
								// than seven characters; only the first match is scaled.
								if( a.name.Length >= 7 && a.name.Substring( 0, 7 ) == "control" ){
									a.localScale	= Vector3.one * m_Scale;
									break;
								}
							}
							cChaseCollision[]	ccs		= obx.GetComponentsInChildren<cChaseCollision>();
							foreach( cChaseCollision q in ccs ){
								if( q.gameObject.name == "bomb" ){
									m_Bomb				= q.gameObject;
									CapsuleCollider		cc	= m_Bomb.GetComponent<CapsuleCollider>();
									if( cc != null ){
										// Scales the prefab's radius to match the visual; for
										// example, 0.5 becomes 1.0 at scale 2.
										cc.radius		*= m_Scale;
									}
									break;
								}
							}
						}
					}
				break;
				case eAIState.AI_STATE_ACCEL1:
					if( m_CollsionCount > 0.0f ){
						m_CollsionCount -= tt;
						if( m_CollsionCount < 0.0f ){
							m_Beh.m_BulletNum --;
							m_CollsionCount				= 0.0f;
							Eff_EnemyEffFade[]		eefs= m_Object.GetComponentsInChildren<Eff_EnemyEffFade>( );
							foreach( Eff_EnemyEffFade eef in eefs ){
								eef.m_EffStop		= true;
							}
						}
						if( m_Bomb != null && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0.0f ){
							float	d	= cChaseCollision.GetDistance( m_Bomb, m_MakeMap.GetPlayer().transform.position );
							// The d > 0 test keeps a zero distance from setting DistanceMin to
							// zero, which would turn off the checks that depend on it.
							if( m_Beh.DistanceMin > d && d > 0.0f ){
								m_Beh.DistanceMin			= d;
							}
						}
						// The roll needs DistanceMin above zero, and the next block zeroes it
						// whenever DamageCameraCount is positive, so this block must run first; if
						// the two were swapped, the slip roll could never happen.
						if( m_MakeMap.DamageCameraCount > 0.0f && m_Beh.DistanceMin > 0.0f ){
							float					qq		= cChaseAttackInfo.GetPlayerIllRate( m_Beh.ATK_B_SLIP_RATE, GameEnum.Element.None );
							// qq is a percentage: with a rate of 30, rolls from 0 up to 30 apply
							// the slip, about three times in ten.
							float					qr		= Random.Range( 0.0f, 100.0f );
							if( qr < qq ){
								cChasePlayer.SetIllTime(		(int) GameEnum.Element.None, m_Beh.ATK_B_SLIP_TIME );
								cChasePlayer.SetIllInterval(	(int) GameEnum.Element.None, m_Beh.ATK_B_SLIP_INTERVAL );
								float	dam	= cChaseAttackInfo.GetPlayerIllDamage( (long)m_Beh.ATK_B_SLIP_DAMAGE, GameEnum.Element.None );
								cChasePlayer.SetIllDamage(		(int) GameEnum.Element.None, dam );
							}
						}
						if( m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f ){
							m_Beh.DistanceMin		= 0.0f;
						}
					}
					if( avs > 0.0f ){
						avs -= tt;
						if( avs < 0.0f ){
							avs				= 0.0f;
							if( m_CollsionCount > 0.0f ){
								m_Beh.m_BulletNum --;
								m_CollsionCount	= 0.0f;
							}
							UnityEngine.Object.Destroy( m_Object );
							m_Object		= null;
							m_ObjControl	= null;
							m_State			= eAIState.AI_STATE_NONE;
						}
					}
				break;
			}
		}

		public void KillSoon( )
		{
			// Leaves about one frame: any frame longer than 0.001 s ends the life on the next
			// ACCEL1 update.
			avs = 0.001f;
			// A pillar that is still waiting has no open window, so its count is lowered here.
			// m_CollsionCount stays 0, so neither ACCEL1 branch lowers it again.
			if( m_State == eAIState.AI_STATE_APPEAR ){
				m_State			= eAIState.AI_STATE_ACCEL1;
				m_Beh.m_BulletNum --;
			}
		}
	}
}
