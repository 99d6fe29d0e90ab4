/*
 * Moves a rising-rock effect at constant speed along a smooth curve through three points, then
 * turns it into a shockwave. EntryDirect builds the curve with cChaseInterpolate.NewCatmullRom,
 * precomputes cumulative arc lengths and raises the boss behaviour's bullet count. UpdateEnemy
 * passes elapsed time to GetPos and tracks the player's nearest distance in the shared behaviour.
 * Once time passes LIFE_LIMIT1A it spawns a cChaseBullet0613 at the current point, and at
 * LIFE_LIMIT1B it removes itself and lowers the count again. With the defaults it travels for 2.85
 * s, rests at the end until 3.0 s, and is gone at 3.3 s.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

namespace Rebirth1.Chase
{
	//==================================================================================
	/// <summary>
	/// 岩地震
	/// </summary>
	//==================================================================================
	public class cChaseBullet0612 : cChaseEnemy
	{
		private const	int			SUVDIVISIONS		= 40;
		public float				LIFE_LIMIT1			= 2.85f;
		public float				LIFE_LIMIT1A		= 3.0f;
		public float				LIFE_LIMIT1B		= 3.3f;

		private static GameObject	m_Eff_00Org;
		private static	bool		m_Loaded;
		public	bool				m_Wait;

		private	int					m_index;
		private List<Vector3>		smoothTipList;
		/// <summary>
		/// sum[i] is the curve length from the first point up to point i; the last entry equals
		/// totalSum.
		/// </summary>
		private	float[]				sum;
		private	float				totalSum;
		private	float				m_time1;
		private	Vector3				m_v2;
		private cBoss061Behaviour	m_Beh;

		//----------------------------------------------------------------------------------
		public cChaseBullet0612( GameObject obj ) : base( obj )
		{
			preload();
		}

		//----------------------------------------------------------------------------------
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss016_Type001/" ;
		static public void preload()
		{
			if( !m_Loaded ){
				m_Eff_00Org		= Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss016_Type001_RockUp_00.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded		= true;
			}
		}

		//----------------------------------------------------------------------------------
		static public void unload()
		{
			m_Eff_00Org		= null;
			m_Loaded		= false;
		}

		//----------------------------------------------------------------------------------
		~cChaseBullet0612()
		{
		}

		//----------------------------------------------------------------------------------
		public GameObject EntryDirect( Transform	parent, Vector3 v1, Vector3 v2, Vector3 v3 )
		{
			//------ 敵オブジェクト生成
			m_Object			= Object.Instantiate(
														m_Eff_00Org,
														m_Eff_00Org.transform.position,
														m_Eff_00Org.transform.rotation
												) as GameObject;
			m_MakeMap.SetCollisionLayer( m_Object, 0, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			m_Object.transform.parent	= parent;

			m_X					= v1.x;
			m_Y					= v1.y;
			m_Z					= v1.z;

			m_v2					= v2;
			Vector3[]		initialPoints = new Vector3[] { v1, v2, v3 };
			IEnumerable<Vector3>	segments = cChaseInterpolate.NewCatmullRom( initialPoints, SUVDIVISIONS, false );
			smoothTipList			= new List<Vector3>( segments );
			sum						= new float[ smoothTipList.Count ];
			totalSum				= 0.0f;
			// Each entry takes the running total before the next segment is added, so sum[0] is 0.
			for( int i = 0; i < smoothTipList.Count - 1; i++ ) {
				sum[i]				= totalSum;
				totalSum			+= Vector3.Distance( smoothTipList[i + 1],smoothTipList[i] );
			}
			sum[smoothTipList.Count - 1]	= totalSum;
			m_index					= 0;
			m_time1					= 0;

			GetObjControl();
			m_State					= eAIState.AI_STATE_ACCEL1;

			m_Beh					= (cBoss061Behaviour)m_MakeMap.GetBossBehaviour();
			m_Beh.m_BulletNum ++;

			// Overwrites the position set above with the curve's first point.
			Vector3	v		= GetPos( 0.0f );
			m_X				= v.x;
			m_Y				= v.y;
			m_Z				= v.z;

			return m_Object;
		}

		//----------------------------------------------------------------------------------
		private Vector3 GetPos( float rate )
		{
			// Maps a 0..1 rate to the point at that fraction of the total length. m_index only
			// moves forward, so rates must not decrease between calls. For example, with sum = {0,
			// 1, 3} and rate 0.5, length is 1.5. The loop stops at index 1, and a = (1.5 - 1) / (3
			// - 1) = 0.25, a quarter of the way from point 1 to point 2. Rates of 1 or more return
			// the last point.
			if( rate >= 1.0f ){
				m_index			= smoothTipList.Count - 1;
				return smoothTipList[ m_index ];
			}
			float	length	= totalSum * rate;
			while( length >= sum[ m_index + 1 ] ) {
				m_index		++;
			}
			float	a		= (length - sum[ m_index ]) / (sum[ m_index + 1 ] - sum[ m_index ] );
			return Vector3.Lerp( smoothTipList[ m_index ], smoothTipList[ m_index + 1 ], a );
		}

		//----------------------------------------------------------------------------------
		override public void UpdateEnemy( float px, float pz )
		{
			float	tt		= Time.deltaTime;
			switch( m_State ){
				case eAIState.AI_STATE_ACCEL1:
					float	bb	= m_time1;
					m_time1	+= tt;
					// Past LIFE_LIMIT1 the rate reaches 1, so the position stays on the last curve
					// point.
					Vector3	v	= GetPos( m_time1 / LIFE_LIMIT1 );
					m_X			= v.x;
					m_Y			= v.y;
					m_Z			= v.z;
					if( !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0.0f ){
						cChaseCollision	ccc = m_Object.GetComponentInChildren<cChaseCollision>();
						if( ccc != null ){
							float	f	= cChaseCollision.GetDistance( ccc.gameObject, m_MakeMap.GetPlayer().transform.position );
							if( m_Beh.DistanceMin > f ){
								m_Beh.DistanceMin	= f;
							}
						}
					}
					if( m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f ){
						// A zero DistanceMin makes this and the other distance checks that read
						// the same behaviour skip their updates.
						m_Beh.DistanceMin		= 0.0f;
					}
					// Comparing the previous time with the current time makes this run only in the
					// one frame that crosses LIFE_LIMIT1A.
					if( bb < LIFE_LIMIT1A && m_time1 >= LIFE_LIMIT1A ){
						m_MakeMap.SetCollisionLayer( m_Object, cMakeMap.LAYER_HIT_FENCE, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
						cChaseBullet0613	ccbb	= new cChaseBullet0613( m_MakeMap.gameObject );
						if( ccbb != null ){
							GameObject	cc	= ccbb.EntryDirect( m_MakeMap.gameObject.transform, m_X, m_Y, m_Z );
							if( cc != null ){
								cChaseAttackInfo	cai	= cc.AddComponent<cChaseAttackInfo>();
								cai.m_Kind				= cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
								cai.m_SpeedDeceleration	= (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C );
								m_MakeMap.AddBullets( ccbb );
							}
						}
					}
					if( m_time1 >= LIFE_LIMIT1B ){
						m_Beh.m_BulletNum --;
						UnityEngine.Object.Destroy( m_Object );
						m_Object		= null;
						m_ObjControl	= null;
						m_State			= eAIState.AI_STATE_NONE;
						DestroyLockOn();
					}
				break;
			}
		}
	}
}
