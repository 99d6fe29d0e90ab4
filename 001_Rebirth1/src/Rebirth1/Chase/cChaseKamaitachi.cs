/*
 * Spawns an attack effect from a prefab loaded once per class and flies it as a straight shot.
 * EntryDirect must run first to create the object, set its start position and angle, and enter
 * APPEAR. UpdateEnemy then holds in APPEAR while m_Wait is true. On release it computes a velocity
 * toward the player's position and moves until a 1.5 second lifetime runs out.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
    public class cChaseKamaitachi : cChaseEnemy {
	
		//==========================================================================================
		//	定数
		//==========================================================================================
		private const float		BULLET_SPEED = 1.0f;
		private const float		BULLET_SCALE_WAIT = 1.0f;
		
		
		
		
		
		//==========================================================================================
		//	メンバ変数
		//==========================================================================================
		static private bool			m_Loaded = false;
		public bool					m_Wait;
		public float				m_AddX;
		public float				m_AddY;
		public float				m_AddZ;
		public float				m_Angle;
		private Transform			m_BulletTrans;
		private float				m_ScaleCount;
		
		
		
		
		
		//==========================================================================================
		//	関数
		//==========================================================================================
		public	cChaseKamaitachi( GameObject obj ) :  base( obj ) {
			preload();
		}
		
		private static GameObject m_Eff_Attack_00Org = null;
		static public void		preload() {
			// Guarded by the static flag so the asset loads once; the constructor calls this, so
			// the prefab reference is assigned before EntryDirect uses it.
			if( m_Loaded == false) {
				m_Eff_Attack_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Eff_Enemy_Behemoth_Attack_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		
		~cChaseKamaitachi () {
		}
		
		private void		SmokeEnabled( bool val ) {
			ParticleSystem[] particleSystems = m_ObjControl.GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem ps in particleSystems ) {
				ps.enableEmission = val;
			}
		}
		
		public GameObject		EntryDirect( Transform parent, float x, float y, float z, float angle = 0.0f ) {
			// Created at the prefab's own position and rotation, then parented; the start
			// coordinates are stored separately in m_X, m_Y, m_Z below.
			m_Object = Object.Instantiate( m_Eff_Attack_00Org, m_Eff_Attack_00Org.transform.position, m_Eff_Attack_00Org.transform.rotation ) as GameObject;//生成
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			// The angle arrives in degrees and is kept in radians for the Cos and Sin calls at
			// launch.
			m_Angle = angle *Mathf.Deg2Rad;
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			m_ScaleCount = BULLET_SCALE_WAIT;
			
			LookAtPlayer();
			return m_Object;
		}
		
		private void		LookAtPlayer() {
			if( m_BulletTrans == null) {
				return;
			}
			m_BulletTrans.LookAt( m_MakeMap.GetPlayerBody().transform );
		}
		
		public override void		UpdateEnemy( float px, float pz ) {
			var		dtime = Time.deltaTime;
			
			if( m_BulletTrans != null) {
				if( m_ScaleCount > 0.0f) {
					m_ScaleCount -= Time.deltaTime;
					if( m_ScaleCount < 0.0f) {
						m_ScaleCount = 0.0f;
					}
				}
			}
			
			switch( m_State) {
			case eAIState.AI_STATE_APPEAR:
				LookAtPlayer();
				if( m_Wait != true) {
					m_State = eAIState.AI_STATE_ACCEL1;
					
					// Example: start x 2, y 1.5, z 0 and player at 2, 6 give a velocity of 0, -1,
					// 6 per second.
					m_AddX = (px - m_X) * BULLET_SPEED;
					m_AddY	= (.5f-m_Y)*BULLET_SPEED;
					m_AddZ = (pz - m_Z) * BULLET_SPEED;
					
					
					// Rotates the horizontal velocity in the z-x plane; an angle of exactly 0
					// skips the trigonometry.
					if( m_Angle != 0.0f) {
						float	c = Mathf.Cos( m_Angle );
						float	s = Mathf.Sin( m_Angle );
						
						float	work = m_AddZ * c - m_AddX * s;
						float	work2 = m_AddZ * s + m_AddX * c;
						
						m_AddZ = work;
						m_AddX = work2;
					}
					
					// Lifetime: after 1.5 seconds of flight, covering 1.5 times the launch offset,
					// the object is destroyed.
					avs = 1.5f;
				}
				break;
			
			case eAIState.AI_STATE_ACCEL1:
				m_X		+= m_AddX * dtime;
				m_Y		+= m_AddY * dtime;
				m_Z		+= m_AddZ * dtime;
				
				//消える処理
				if( avs > 0.0f) {
					avs -= dtime;
					if( avs < 0.0f) {
						avs = 0.0f;
						Object.Destroy( m_Object);
						m_Object		= null;
						m_ObjControl	= null;
						m_State			= eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}
	}
}
