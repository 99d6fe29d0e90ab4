/*
 * Shows an aura effect rotated to a caller-chosen angle and removes it after LIFE_SPAN seconds. It
 * attaches no attack info. The constructor preloads the shared prefab, and EntryDirect spawns,
 * parents and rotates it before setting APPEAR. UpdateEnemy starts the countdown on its first call
 * and destroys the object once the countdown goes negative. Kill shortens a running countdown so
 * the object goes away on the next update.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0331 : cChaseEnemy 
	{
		private const float LIFE_SPAN = 4;
		
		private static GameObject m_Eff_00Org;
		private static bool m_Loaded = false;
		
		/// <summary>
		/// The angle must be set before EntryDirect, which applies it as the object's world Euler
		/// angles.
		/// </summary>
		public Vector3 m_Angle;
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_004/";

		public cChaseBulletE0331( GameObject obj )
		:base( obj )
		{
			preload();
		}

		/// <summary>
		/// This only acts while the countdown is running. Setting avs to 0.01 means that any next
		/// frame longer than 0.01 s drives it negative and destroys the object.
		/// </summary>
		public void Kill(){
			if( avs > 0 ){
				avs = 0.01f;
			}
		}

		public static void preload()
		{
			if( !m_Loaded ){
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_ne005_004_Destruct_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0331()
		{
		}
		
		public override GameObject EntryDirect( Transform parent , float x , float y , float z ){
			
			// When the prefab did not load, nothing is spawned and null is returned.
			if( m_Eff_00Org == null ){
				return null;
			}
			
			//## この発射体の作成 ##//
			m_Object = Object.Instantiate( m_Eff_00Org , m_Eff_00Org.transform.position , m_Eff_00Org.transform.rotation ) as GameObject;

			//## 親をセットする ##//
			m_Object.transform.parent = parent;

			//## 配置位置をセットする ##//
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			//## 発射体の状態をセット##//
			m_State = eAIState.AI_STATE_APPEAR;

			// The rotation is set after parenting, so it is in world space rather than relative to
			// the parent.
			m_Object.transform.eulerAngles = m_Angle;

			return( m_Object );
		}

		public override void UpdateEnemy (float px , float pz)
		{
			float dt = Time.deltaTime;

			switch( m_State ){
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					// With LIFE_SPAN 4 at 60 fps, the object is destroyed on about the 240th
					// ACCEL1 update.
					this.avs = LIFE_SPAN; //4秒だけオーラ

					break;

				case eAIState.AI_STATE_ACCEL1:
					//## 経過時間分残り時間を減らす ##//
					if( this.avs > 0 ){
						this.avs -= dt;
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
