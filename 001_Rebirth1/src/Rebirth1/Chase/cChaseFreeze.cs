/*
 * Spawns a freeze bullet from a prefab that is loaded once and shared by all instances, then
 * drives it frame by frame. EntryDirect creates the object and enters APPEAR. Each UpdateEnemy
 * call grows the rotating child to its prefab size and keeps it aimed at the player while m_Wait
 * holds it. Once released, the bullet fixes a velocity toward the player and moves until a 1.5
 * second lifetime ends and the object is destroyed.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseFreeze : cChaseEnemy {
	
		//==========================================================================================
		//	定数
		//==========================================================================================
		private const float		BULLET_SPEED = 1.0f;
		private const float		BULLET_SCALE_WAIT = 1.0f;
		
		
		
		
		
		//==========================================================================================
		//	メンバ変数
		//==========================================================================================
		static private bool			m_Loaded = false;
		/// <summary>
		/// Set from outside; while true the bullet stays in APPEAR, and the launch uses the player
		/// position of the first frame it is false.
		/// </summary>
		public bool					m_Wait;
		public float				m_AddX;
		public float				m_AddY;
		public float				m_AddZ;
		public float				m_Angle;
		private Transform			m_BulletTrans;
		private float				m_ScaleCount;
		private float				m_Scale = 1.0f;
		
		
		
		
		
		//==========================================================================================
		//	関数
		//==========================================================================================
		public	cChaseFreeze( GameObject obj ) :  base( obj ) {
			preload();
		}
		
		private static GameObject m_Eff_Freeze_Bullet_00Org = null;
		static public void		preload() {
			if( m_Loaded == false) {
				m_Eff_Freeze_Bullet_00Org = Rebirth1.Sys.cResources.Load( "Assets/ABResources/Chase/Effect/MagicSet/Freeze/Eff_Freeze_Bullet_00.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded = true;
			}
		}
		
		~cChaseFreeze () {
		}
		
		private void		SmokeEnabled( bool val ) {
			ParticleSystem[] particleSystems = m_ObjControl.GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem ps in particleSystems ) {
				ps.enableEmission = val;
			}
		}
		
		public GameObject		EntryDirect( Transform parent, float x, float y, float z, float angle = 0.0f ) {
			m_Object = Object.Instantiate( m_Eff_Freeze_Bullet_00Org, m_Eff_Freeze_Bullet_00Org.transform.position, m_Eff_Freeze_Bullet_00Org.transform.rotation ) as GameObject;//生成
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			m_Angle = angle *Mathf.Deg2Rad;
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			// Finds the first child with this name, keeps its x scale as the grow target and
			// zeroes its scale; with no match the grow and aim steps never run.
			Transform[]	allChildren = m_ObjControl.GetComponentsInChildren<Transform>();
			foreach( Transform obj in allChildren ) {
				if( obj.name == "Eff_Freeze_Bullet_Rotation_00" ) {
					m_BulletTrans = obj;
					Vector3	lscale = obj.localScale;
					m_Scale = lscale.x;
					obj.localScale = new Vector3( 0.0f,0.0f,0.0f );
					break;
				}
			}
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
					
					// With the 1 second wait, 0.25 seconds left gives 0.75 of m_Scale, so the
					// child grows linearly to full size.
					float	scale = m_Scale * ( 1.0f -  m_ScaleCount) / BULLET_SCALE_WAIT;
					m_BulletTrans.localScale = new Vector3( scale,scale,scale );
				}
			}
			
			switch( m_State) {
			case eAIState.AI_STATE_APPEAR:
				LookAtPlayer();
				if( m_Wait != true) {
					m_State = eAIState.AI_STATE_ACCEL1;
					
					// Velocity is the whole offset per second: from x 0, z 0 to a player at 3, 4
					// it is 3, 4, reaching that spot after 1 second; y heads for 0.5.
					m_AddX = (px - m_X) * BULLET_SPEED;
					m_AddY	= (.5f-m_Y)*BULLET_SPEED;
					m_AddZ = (pz - m_Z) * BULLET_SPEED;
					
					
					// Turns the (z, x) vector by the entry angle; at 90 degrees z 4, x 3 becomes z
					// -3, x 4.
					if( m_Angle != 0.0f) {
						float	c = Mathf.Cos( m_Angle );
						float	s = Mathf.Sin( m_Angle );
						
						float	work = m_AddZ * c - m_AddX * s;
						float	work2 = m_AddZ * s + m_AddX * c;
						
						m_AddZ = work;
						m_AddX = work2;
					}
					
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
						// State NONE ends movement here, and the cleared references drop the
						// destroyed object.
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
