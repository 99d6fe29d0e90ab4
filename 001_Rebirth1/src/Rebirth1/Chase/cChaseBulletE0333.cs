/*
 * Spawns a tornado effect that carries attack info and follows its owner. EntryDirect instantiates
 * the shared prefab, tags it, parents it, scales it by TORNADO_SCALE and sets APPEAR. Each
 * UpdateEnemy call moves any "bomb" child, re-pins the effect to its parent, and copies the owning
 * mbChaseEnemy033's X and Z for hit checks. UpdateEnemy never changes m_State and has no
 * countdown, so the object stays in place until it is destroyed elsewhere.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0333 : cChaseEnemy 
	{
		public float SPEED_DECELERATION = 10;
		public float TORNADO_SCALE = 1;

		public float VANISH_TIME = 0.5f;
		public float LIFE_SPAN = 3;

		private static GameObject m_Eff_02Org;
		private static bool m_Loaded = false;
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_004/";

		public cChaseBulletE0333( GameObject obj )
		:base( obj )
		{
			preload();
		}

		public static void preload()
		{
			if( !m_Loaded ){
				m_Eff_02Org = cResources.Load(EFFPATH + "Eff_ne005_004_Tornado_00.prefab", typeof(GameObject)) as GameObject;
				if( m_Eff_02Org != null ){
				}
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_02Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0333()
		{
		}
		
		public override GameObject EntryDirect( Transform parent , float x , float y , float z ){
			
			// When the prefab did not load, nothing is spawned and null is returned.
			if( m_Eff_02Org == null ){
				return null;
			}
			
			//## この発射体の作成 ##//
			m_Object = Object.Instantiate( m_Eff_02Org , m_Eff_02Org.transform.position , m_Eff_02Org.transform.rotation ) as GameObject;

			//## MBの作成 ##//
			cChaseAttackInfo AttackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			AttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_033_ATTACK1;
			AttackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

			//## 親をセットする ##//
			m_Object.transform.parent = parent;
			
			//## 配置位置をセットする ##//
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			// GetObjControl must run first so that m_ObjControl is available to scale.
			m_ObjControl.transform.localScale = Vector3.one * TORNADO_SCALE;			

			//## 発射体の状態をセット##//
			m_State = eAIState.AI_STATE_APPEAR;

			return( m_Object );
		}

		public override void UpdateEnemy (float px , float pz)
		{
			//## ボムのeffが画面外にあるかもしれないのでとりあえず見栄え優先的に画面内に入れておく ##//
			Transform[] childrens;
			// There is no null check here, so this must only be called while m_Object exists.
			childrens = m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform n in childrens ){
				// Each "bomb" child alternates on every call: a y below 1 goes to 1000, and 1 or
				// more goes back to 0.
				if( n.name == "bomb" ){
					if( n.localPosition.y < 1.0f ){
						n.localPosition = new Vector3( 0 , 1000 , 0);
					}else{
						n.localPosition = Vector3.zero;
					}
				}
			}

			//## Jointには配置しないためにアニメーションを打ち消す ##//
			m_Object.transform.localPosition = Vector3.zero;
			// Assumes the parent passed to EntryDirect sits directly under an object carrying
			// mbChaseEnemy033.
			mbChaseEnemy033 Enemy = m_Object.transform.parent.parent.gameObject.GetComponent<mbChaseEnemy033>();
			m_X = Enemy.m_X;		//## 親の座標情報を当たり判定のために移す ##//
			m_Z = Enemy.m_Z;		//## 親の座標情報を当たり判定のために移す ##//
		}

		/// <summary>
		/// This removes the mbChaseLoadAudio component from the shared prefab itself. Every
		/// instance made afterwards is therefore built without it.
		/// </summary>
		static private void deleteLoadAudio(){
			mbChaseLoadAudio LoadAudio = m_Eff_02Org.GetComponent<mbChaseLoadAudio>();
			if( LoadAudio != null ){
				Object.Destroy( LoadAudio );
			}
		}
	}
}
