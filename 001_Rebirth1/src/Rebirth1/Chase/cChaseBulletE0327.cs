/*
 * Spawns a second spark effect that follows its owner, tags it with the same attack kind as E0325,
 * and removes it after SPARK_TIME seconds. EntryDirect instantiates the shared prefab, parents and
 * scales it, and sets APPEAR. Each UpdateEnemy call first re-pins the effect to its parent and
 * copies the owning mbChaseEnemy032's X and Z for hit checks. It then moves any "bomb" child, and
 * runs the same APPEAR to ACCEL1 countdown as E0325. Once the object is destroyed, every later
 * call returns at the null check.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0327 : cChaseEnemy 
	{
		public float SPEED_DECELERATION = 10;
		public float SPARK_TIME = 5;
		public float SPARK_SCALE = 1;
		
		private static GameObject m_Eff_06Org;
		private static bool m_Loaded = false;
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_006/";

		public cChaseBulletE0327( GameObject obj )
		:base( obj )
		{
			preload();
		}

		public static void preload()
		{
			if( !m_Loaded ){
				m_Eff_06Org = cResources.Load(EFFPATH + "Eff_ne005_006_Destruct_04.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_06Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0327()
		{
		}
		
		public override GameObject EntryDirect( Transform parent , float x , float y , float z ){
			
			if( m_Eff_06Org == null ){
				return null;
			}
			
			//## この発射体の作成 ##//
			m_Object = Object.Instantiate( m_Eff_06Org , m_Eff_06Org.transform.position , m_Eff_06Org.transform.rotation ) as GameObject;

			//## MBの作成 ##//
			cChaseAttackInfo AttackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			AttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_032_ATTACK1;
			AttackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

			//## 親をセットする ##//
			m_Object.transform.parent = parent;
			
			//## 配置位置をセットする ##//
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl();
			// GetObjControl must run first so that m_ObjControl exists to be scaled by
			// SPARK_SCALE.
			m_ObjControl.transform.localScale = Vector3.one * SPARK_SCALE;			

			//## 発射体の状態をセット##//
			m_State = eAIState.AI_STATE_APPEAR;

			return( m_Object );
		}

		public override void UpdateEnemy (float px , float pz)
		{
			float dt = Time.deltaTime;
			if( m_Object == null ){
				return;
			}

			//## Jointには配置しないためにアニメーションを打ち消す ##//
			m_Object.transform.localPosition = Vector3.zero;
			// Assumes the parent passed to EntryDirect sits directly under an object carrying
			// mbChaseEnemy032.
			mbChaseEnemy032 Enemy = m_Object.transform.parent.parent.gameObject.GetComponent<mbChaseEnemy032>();
			m_X = Enemy.m_X;		//## 親の座標情報を当たり判定のために移す ##//
			m_Z = Enemy.m_Z;		//## 親の座標情報を当たり判定のために移す ##//

			//## ボムのeffが画面外にあるかもしれないのでとりあえず見栄え優先的に画面内に入れておく ##//
			Transform[] childrens;
			// Each "bomb" child switches position on every call. A local y below 1 jumps to 1000,
			// and a y of 1 or more returns to 0. For example, a bomb starting at y 0 alternates
			// between 1000 and 0 on successive frames.
			childrens = m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform n in childrens ){
				if( n.name == "bomb" ){
					if( n.localPosition.y < 1.0f ){
						n.localPosition = new Vector3( 0 , 1000 , 0);
					}else{
						n.localPosition = Vector3.zero;
					}
				}
			}

			switch( m_State ){
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					// The countdown starts on the first update, not at spawn, so the object lives
					// SPARK_TIME seconds plus one frame.
					this.avs = SPARK_TIME; //火花散らす時間
		
					break;
		
				case eAIState.AI_STATE_ACCEL1:
					//## 経過時間分残り時間を減らす ##//
					if( this.avs > 0 ){
						this.avs -= dt;
						// The object is destroyed only once the remaining time goes negative.
						// Clearing m_Object then makes later updates return early.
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
