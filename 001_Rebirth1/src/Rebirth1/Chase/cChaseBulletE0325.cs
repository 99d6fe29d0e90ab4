/*
 * Spawns one short-lived spark effect from a prefab that is loaded once and shared by every
 * instance, tags it for hit handling, and removes it after SPARK_TIME seconds. The constructor
 * calls preload, and EntryDirect then instantiates the prefab, parents it and sets the APPEAR
 * state. UpdateEnemy moves APPEAR to ACCEL1 on its first call, starting the avs countdown. Each
 * later call subtracts the frame time until the countdown drops below zero, which destroys the
 * object and sets the state to NONE.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0325 : cChaseEnemy 
	{
		public float SPEED_DECELERATION = 10;
		public float SPARK_TIME = 5;
		public float SPARK_SCALE = 1;
		
		private static GameObject m_Eff_04Org;
		private static bool m_Loaded = false;
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_006/";

		public cChaseBulletE0325( GameObject obj )
		:base( obj )
		{
			preload();
		}

		public static void preload()
		{
			// m_Loaded makes the load happen once however many bullets are built; unload clears
			// it, so the next preload loads the prefab again.
			if( !m_Loaded ){
				m_Eff_04Org = cResources.Load(EFFPATH + "Eff_ne005_006_Destruct_03.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_04Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0325()
		{
		}
		
		public override GameObject EntryDirect( Transform parent , float x , float y , float z ){
			
			// When the prefab did not load, nothing is spawned and the caller receives null.
			if( m_Eff_04Org == null ){
				return null;
			}
			
			//## この発射体の作成 ##//
			m_Object = Object.Instantiate( m_Eff_04Org , m_Eff_04Org.transform.position , m_Eff_04Org.transform.rotation ) as GameObject;

			//## MBの作成 ##//
			cChaseAttackInfo AttackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			// The attack info travels with the spawned object, so hit handling elsewhere can read
			// its kind and the slowdown it applies.
			AttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_032_ATTACK1;
			AttackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

			//## 親をセットする ##//
			m_Object.transform.parent = parent;

			//## 配置位置をセットする ##//
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			// GetObjControl must run first because it fills m_ObjControl, which is scaled here.
			m_ObjControl.transform.localScale = Vector3.one * SPARK_SCALE;

			m_Object.transform.localPosition = Vector3.zero;

			//## 発射体の状態をセット##//
			m_State = eAIState.AI_STATE_APPEAR;

			return( m_Object );
		}

		public override void UpdateEnemy (float px , float pz)
		{
			float dt = Time.deltaTime;

			switch( m_State ){
				case eAIState.AI_STATE_APPEAR:
					// APPEAR lasts one call only; it starts the countdown that ACCEL1 then
					// consumes.
					m_State = eAIState.AI_STATE_ACCEL1;
					this.avs = SPARK_TIME; //火花散らす時間

					break;

				case eAIState.AI_STATE_ACCEL1:
					//## 経過時間分残り時間を減らす ##//
					if( this.avs > 0 ){
						this.avs -= dt;
						// With SPARK_TIME 5 at a steady 60 fps, the object is destroyed on roughly
						// the 300th ACCEL1 update, when the remaining time first goes negative.
						if( this.avs < 0 ){
							this.avs = 0;
							//火花散らす、消えます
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
