/*
 * Shows a second aura effect from its own shared prefab and removes it after LIFE_SPAN seconds. It
 * attaches no attack info. EntryDirect spawns and parents the prefab and sets APPEAR. UpdateEnemy
 * sets the countdown on its first call and destroys the object once the countdown goes negative.
 * Kill cuts a running countdown to 0.01 s so the object is removed on the next update.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0332 : cChaseEnemy 
	{
		private const float LIFE_SPAN = 4;
		
		private static GameObject m_Eff_01Org;
		private static bool m_Loaded = false;
	
		public float m_Angle;
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_004/";

		public cChaseBulletE0332( GameObject obj )
		:base( obj )
		{
			preload();
		}

		/// <summary>
		/// This only changes a countdown that is already running; any frame longer than 0.01 s then
		/// ends it.
		/// </summary>
		public void Kill(){
			if( avs > 0 ){
				avs = 0.01f;
			}
		}

		public static void preload()
		{
			// The prefab is loaded once per class until unload resets the flag.
			if( !m_Loaded ){
				m_Eff_01Org = cResources.Load(EFFPATH + "Eff_ne005_004_Destruct_01.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_01Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0332()
		{
		}
		
		public override GameObject EntryDirect( Transform parent , float x , float y , float z ){
			
			// When the prefab did not load, no object is made and null is returned.
			if( m_Eff_01Org == null ){
				return null;
			}
			
			//## この発射体の作成 ##//
			m_Object = Object.Instantiate( m_Eff_01Org , m_Eff_01Org.transform.position , m_Eff_01Org.transform.rotation ) as GameObject;

			//## 親をセットする ##//
			m_Object.transform.parent = parent;
			
			//## 配置位置をセットする ##//
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();

			//## 発射体の状態をセット##//
			m_State = eAIState.AI_STATE_APPEAR;

			return( m_Object );
		}

		public override void UpdateEnemy (float px , float pz)
		{
			float dt = Time.deltaTime;

			switch( m_State ){
				case eAIState.AI_STATE_APPEAR:
					// The countdown starts one update after spawning, which adds one frame to the
					// four seconds.
					m_State = eAIState.AI_STATE_ACCEL1;
					this.avs = LIFE_SPAN; //4秒だけオーラ

					break;

				case eAIState.AI_STATE_ACCEL1:
					//## 経過時間分残り時間を減らす ##//
					if( this.avs > 0 ){
						this.avs -= dt;
						// Only a negative remainder triggers destruction. Clearing the references
						// and setting NONE stops further work in this switch.
						if( this.avs < 0 ){
							this.avs = 0;
							//オーラ消えます
							Object.Destroy( m_Object );
							m_Object = null;
							m_ObjControl = null;
							m_State = eAIState.AI_STATE_NONE;
						}
					}
					break;
			}
		}
	}
}
