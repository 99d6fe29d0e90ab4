/*
 * Spawns a rush effect that lives for LIFE_TIME seconds and attaches no attack info. EntryDirect
 * instantiates and parents the shared prefab, sets APPEAR and starts m_lifeTime. UpdateEnemy
 * destroys the object when the race is closing or when m_lifeTime drops below zero. Unlike the
 * state-machine bullets, it counts down from the first update and does not use m_State.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0441 : cChaseEnemy 
	{
		public float SPEED_DECELERATION = 10;
		public float BULLET_SPEED = 6.0f;
		
		private static GameObject m_Eff_01Org;
		private static bool m_Loaded = false;
		
		/// <summary>
		/// Seconds left before destruction; EntryDirect resets this to LIFE_TIME.
		/// </summary>
		private float m_lifeTime;
		
		private const float LIFE_TIME = 3.0f;

		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_001/";

		public cChaseBulletE0441( GameObject obj )
		:base( obj )
		{
			preload();
		}

		public static void preload()
		{
			if( !m_Loaded ){
				m_Eff_01Org = cResources.Load(EFFPATH + "Eff_ne010_Type001_Rush_01.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_01Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0441()
		{
		}
		
		public override GameObject EntryDirect( Transform parent , float x , float y , float z ){
			
			// When the prefab did not load, nothing is spawned and null is returned.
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
			
			m_lifeTime = LIFE_TIME;

			return( m_Object );
		}

		public override void UpdateEnemy (float px , float pz)
		{
			if( m_Object == null ){
				return;
			}
			
			//## レース終了処理 ##//
			if( m_MakeMap.IsRaceStatClosing() ){
				Object.Destroy( m_Object );
				m_Object = null;
			}
			
			m_lifeTime -= Time.deltaTime;
			
			// With LIFE_TIME 3 at 60 fps, this fires after about 180 updates.
			if( m_lifeTime < 0.0f ){
				Object.Destroy( m_Object );
			}
		}
	}
}
