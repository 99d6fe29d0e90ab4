/*
 * Flies a drain effect along a quadratic spline from the given start point to a point at the boss
 * emitter's height over LIFE_SPAN seconds. EntryDirect spawns nothing and returns null unless
 * m_ParentObj has a cBoss047Behaviour. Each frame the end point is recomputed from the behaviour's
 * current position, so the arc follows a moving boss. If the battle enemy's hp reaches 0, the
 * parent link is dropped and the object is destroyed on that update.
 */
using UnityEngine;
using System;

using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;

namespace Rebirth1.Chase {
	////////////////////////////////////////////////////////////////
	// 「突進して自分に継続ダメージ」－プレイヤー上弾発射＞突進発生＞エフェクト発生＞終了
	////////////////////////////////////////////////////////////////

	public class cChaseBullet0475 : cChaseEnemy
	{
		public	GameObject	m_ParentObj;

		private static GameObject	m_Eff_Org;
		private static bool			m_Loaded;
		public	bool		m_Wait;
		/// <summary>
		/// cChaseBullet0474 overwrites both values before calling EntryDirect.
		/// </summary>
		public	float		LIFE_SPAN = 0.75f ;
		public  float		TARGET_Y  = 0.75f ;

		/// <summary>
		/// Control points for the spline. The start is fixed at entry, the end is refreshed every
		/// frame, and the pivot is fixed at entry.
		/// </summary>
		Vector3				m_SplinePivot;
		Vector3				m_SplineStart;
		Vector3				m_SplineEnd;

		cChaseEnemy			m_Boss;


		public cChaseBullet0475(GameObject obj) : base(obj) {
			preload();
		}

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss012_Type002/";
		public static void preload()
		{
			if(!m_Loaded){
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_Boss012_Type002_Drain_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0475() {}

		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if(m_ParentObj==null){
				return null;
			}
			cBoss047Behaviour	beh = m_ParentObj.GetComponent<cBoss047Behaviour>();
			if(beh==null) {
				return null;
			}

			m_Object = GameObject.Instantiate(m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;

			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;

			m_SplineStart	= new Vector3(m_X,             m_Y,		m_Z );

			m_Boss = m_MakeMap.GetBoss();

			// The emitter's height above the boss's root object.
			float hoseY = m_Boss.GetEmitter().transform.position.y - m_Boss.GetObject().transform.position.y;
			m_SplineEnd		= new Vector3(beh.m_X, hoseY+TARGET_Y, beh.m_Z+m_MakeMap.GetBossZ());

			// The pivot is the midpoint, shifted sideways by a random amount in [-2, 2] and lifted
			// 5 units. For example, start (0, 0.5, 0) and end (0, 3, 10) give a pivot of (x, 6.75,
			// 5).
			m_SplinePivot	= (m_SplineEnd+m_SplineStart)/2;
			m_SplinePivot.x	+= UnityEngine.Random.value*4-2;
			m_SplinePivot.y	+=  5;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			avs = LIFE_SPAN;

	 		return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float delta = Time.deltaTime;
			switch(m_State){
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					break;
						
				case eAIState.AI_STATE_ACCEL1:
					if(m_ParentObj!=null){
						// Progress runs from 0 to 1. With LIFE_SPAN 0.75 and avs 0.3 it is 0.6. It
						// is computed before this frame's decrement, so the first frame sits
						// exactly at the start.
						float rate = Mathf.Clamp01( 1 - avs/LIFE_SPAN );
						cBoss047Behaviour	beh = m_ParentObj.GetComponent<cBoss047Behaviour>();
						// Once the enemy's hp is gone, the parent link is cleared, which triggers
						// destruction below.
						if( cBattleParam.instance.enemy.hp <= 0 ) {
							m_ParentObj =  null;
						}else{
							float hoseY = m_Boss.GetEmitter().transform.position.y - m_Boss.GetObject().transform.position.y;
							m_SplineEnd	= new Vector3(beh.m_X, hoseY+TARGET_Y, beh.m_Z+m_MakeMap.GetBossZ());

							Vector3	posPrev = cAssist.CalcSpline2(m_SplineStart,m_SplinePivot,m_SplineEnd,rate);
							m_X = posPrev.x;
							m_Y = posPrev.y;
							m_Z = posPrev.z;
						}
					}
					if( avs > 0 ) {
						avs -= delta;
						// Ends on timeout or when the parent link has been lost.
						if( avs <= 0  || m_ParentObj == null ) {
							GameObject.Destroy(m_Object);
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
