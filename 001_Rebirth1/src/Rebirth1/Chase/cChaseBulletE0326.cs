/*
 * Attaches a line-shaped effect under a character's transform and links its collider resizer to a
 * second object passed in by the caller. EntryDirect raises the stored height by the local heights
 * found above a bone named "Hips", and removes the effect's "bomb" child. Every frame, UpdateEnemy
 * pins the effect back to its parent's origin and copies the owning enemy's X and Z for hit
 * checks. It has no countdown of its own and is destroyed only when the race starts closing.
 * EntryDirect takes an extra argument, so it is a separate overload rather than an override.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBulletE0326 : cChaseEnemy 
	{
		public float SPEED_DECELERATION = 10;
		public float SPARK_TIME = 5;
		public float SPARK_SCALE = 1;
		
		private static GameObject m_Eff_05Org;
		private static bool m_Loaded = false;
		
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_006/";

		public cChaseBulletE0326( GameObject obj )
		:base( obj )
		{
			preload();
		}

		public static void preload()
		{
			if( !m_Loaded ){
				m_Eff_05Org = cResources.Load(EFFPATH + "Eff_ne005_006_ThunderLine_01.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Eff_05Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0326()
		{
		}
		
		public GameObject EntryDirect( Transform parent , float x , float y , float z, GameObject child ){
			
			if( m_Eff_05Org == null ){
				return null;
			}
			
			//## この発射体の作成 ##//
			m_Object = Object.Instantiate( m_Eff_05Org , m_Eff_05Org.transform.position , m_Eff_05Org.transform.rotation ) as GameObject;

			//## MBの作成 ##//
			cChaseAttackInfo AttackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			// This uses the second attack kind of the same enemy family, unlike the first kind
			// used by the E0325 and E0327 effects.
			AttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_032_ATTACK2;
			AttackInfo.m_SpeedDeceleration = SPEED_DECELERATION;

			//## 親をセットする ##//
			m_Object.transform.parent = parent;

			//## 配置位置をセットする ##//
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			Transform[] childrens;
			// Only the first transform named "Hips" is used. Its localPosition.y and those of its
			// ancestors are added to m_Y, stopping before the transform whose name matches
			// parent's name, or at the root. For example, Hips at 0.9 under a node at 0.1 adds
			// 1.0.
			childrens = parent.GetComponentsInChildren<Transform>();
			foreach( Transform n in childrens ){
				if( n.name == "Hips" ){
					Transform b = n;
					do{
						m_Y += b.localPosition.y;
						b = b.parent;
					}while( b != null && b.name != parent.name );
					break;
				}
			}

			childrens = m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform n in childrens ){
				// Assumes the ThunderControl child carries mbChaseColliderResize; its target
				// becomes the child argument.
				if( n.name == "ThunderControl" ){
					n.gameObject.GetComponent<mbChaseColliderResize>().m_Target = child;
				}
				// The "control" child is reset to unit scale, so the scaling that the E0325 and
				// E0327 effects get from SPARK_SCALE does not apply here.
				if( n.name == "control" ){
					n.localScale = Vector3.one;
				}
			}

			// Only the first "bomb" child is removed; Object.Destroy takes effect at the end of
			// the frame.
			foreach( Transform n in childrens ){
				if( n.name == "bomb" ){
					Object.Destroy( n.gameObject );
					break;
				}
			}


			//## 発射体の状態をセット##//
			m_State = eAIState.AI_STATE_APPEAR;

			return( m_Object );
		}

		public override void UpdateEnemy (float px , float pz)
		{
			if( m_Object == null ){
				return;
			}

			// When the race is closing, the effect is destroyed and the reference cleared, so
			// every later call returns at the null check above.
			if( m_MakeMap.IsRaceStatClosing() ){
				Object.Destroy( m_Object );
				m_Object = null;
				return;
			}


			//## Jointには配置しないためにアニメーションを打ち消す ##//
			m_Object.transform.position = m_Object.transform.parent.position;
			m_Object.transform.localPosition = Vector3.zero;

			// Assumes the parent passed to EntryDirect sits directly under an object carrying
			// mbChaseEnemy032.
			mbChaseEnemy032 Enemy = m_Object.transform.parent.parent.gameObject.GetComponent<mbChaseEnemy032>();
			m_X = Enemy.m_X;		//## 親の座標情報を当たり判定のために移す ##//
			m_Z = Enemy.m_Z;		//## 親の座標情報を当たり判定のために移す ##//
		}
	}
}
