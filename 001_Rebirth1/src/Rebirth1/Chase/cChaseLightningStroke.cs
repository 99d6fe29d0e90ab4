/*
 * Spawns a lightning effect with a looping sound, waits in place, then slides it along z toward
 * the player and destroys it. EntryDirect creates the object and starts the wait. UpdateEnemy
 * counts avs down in both states, first as the 1.5 second delay and then as the 1.75 second travel
 * time.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseLightningStroke : cChaseEnemy {
	
		//==========================================================================================
		//	定数
		//==========================================================================================
		private const float		BULLET_SPEED = 0.8f;
		/// <summary>
		/// Seconds spent in APPEAR before moving.
		/// </summary>
		private const float		BULLET_WAIT = 1.5f;
		
		
		
		
		
		//==========================================================================================
		//	メンバ変数
		//==========================================================================================
		static private bool			m_Loaded = false;
		public bool					m_Wait;
		public float				m_AddX;
		public float				m_AddY;
		public float				m_AddZ;
		
		
		
		
		//==========================================================================================
		//	関数
		//==========================================================================================
		public	cChaseLightningStroke( GameObject obj ) :  base( obj ) {
			preload();
		}
		
		private static GameObject m_Eff_Thunder_Demo_00Org = null;
		static public void		preload() {
			if( m_Loaded == false) {
				m_Eff_Thunder_Demo_00Org = Rebirth1.Sys.cResources.Load( "Assets/ABResources/Chase/Effect/MagicSet/Thunder/Eff_Thunder_Demo_00.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded = true;
			}
		}

		~cChaseLightningStroke () {
		}
		
		public GameObject		EntryDirect( Transform parent, float x, float y, float z ) {
			m_Object = Object.Instantiate( m_Eff_Thunder_Demo_00Org, m_Eff_Thunder_Demo_00Org.transform.position, m_Eff_Thunder_Demo_00Org.transform.rotation ) as GameObject;//生成
			m_Object.transform.parent = parent;
			
			cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/se_boss_magic_lightning_loop.wav", true);
			
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			avs = BULLET_WAIT;
			
			return m_Object;
		}
		
		public override void		UpdateEnemy( float px, float pz ) {
			var		dtime = Time.deltaTime;
			
			switch( m_State) {
			case eAIState.AI_STATE_APPEAR:
				// avs may end a frame slightly below zero; the next frame switches state and
				// overwrites it, so the overshoot has no effect.
				if( avs > 0.0f) {
					avs -= dtime;
				} else {
					m_State = eAIState.AI_STATE_ACCEL1;
					
					// Only z moves, at 0.8 of the offset per second: z 0 with the player at 10
					// gives 8 per second.
					m_AddZ = (pz - m_Z) * BULLET_SPEED;
					
					// Travel time of 1.75 seconds, covering 1.4 times the offset, which is 14
					// units in that example.
					avs = 3.5f / 2;
				}
				break;
			
			case eAIState.AI_STATE_ACCEL1:
				m_Z		+= m_AddZ * dtime;
				
				//消える処理
				if( avs > 0.0f) {
					avs -= dtime;
					if( avs < 0.0f) {
						avs = 0.0f;
						// Destroying the object ends the effect; NONE stops further updates in
						// this switch.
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
