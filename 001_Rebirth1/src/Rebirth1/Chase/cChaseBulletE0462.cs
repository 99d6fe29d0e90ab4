/*
 * Shows a flame shoot-out effect for LIFE_SPAN seconds and attaches no attack info. EntryDirect
 * instantiates and parents the shared prefab and sets APPEAR. UpdateEnemy starts the countdown on
 * its first call, subtracts the frame time on each later call, and destroys the object once the
 * countdown reaches zero or below.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0462 : cChaseEnemy 
	{
		private const float LIFE_SPAN = 5;
		private const float WALL_LIMIT = 2.7f;
		
		private static GameObject m_Eff_Org;
		private static bool m_Loaded = false;
		
		public bool m_Wait = false;

		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_002/";

		public cChaseBulletE0462( GameObject obj )
		:base( obj )
		{
			preload();
		}

		public static void preload()
		{
			if( !m_Loaded ){
				// The prefab is loaded once per class; unload resets the flag so the next preload
				// reloads it.
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_ne011_002_Fire_ShootOut_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0462()
		{
		}
		
		public override GameObject EntryDirect( Transform parent , float x , float y , float z ){

			//## この発射体の作成 ##//
			m_Object = Object.Instantiate( m_Eff_Org , m_Eff_Org.transform.position , m_Eff_Org.transform.rotation ) as GameObject;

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
					m_State = eAIState.AI_STATE_ACCEL1;
					// With LIFE_SPAN 5 at 60 fps, the flame lasts about 300 ACCEL1 updates after
					// this first one.
					this.avs = LIFE_SPAN; //火炎の寿命

					break;

				case eAIState.AI_STATE_ACCEL1:
					//## 経過時間分残り時間を減らす ##//
					if( this.avs > 0 ){
						this.avs -= dt;
					}

					// This check sits outside the decrement, so a countdown that lands exactly on
					// zero also removes the flame.
					if( this.avs <= 0 ){
						//火炎消えます
						Object.Destroy( m_Object );
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
					break;
			}
		}
	}
}
