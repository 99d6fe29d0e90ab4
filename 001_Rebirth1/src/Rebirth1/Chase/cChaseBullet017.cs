/*
 * Five boss attack objects for a chase stage share one pattern, each a cChaseEnemy subclass. Each
 * class loads its effect prefab once into a static field that all its instances share. EntryDirect
 * then instantiates a copy, stores the logical position in m_X/m_Y/m_Z and sets the state to
 * AI_STATE_APPEAR. UpdateEnemy runs a small per-frame state machine until it destroys the object
 * and drops to AI_STATE_NONE. cChaseBullet0172 follows a Catmull-Rom curve and, at a fixed time,
 * spawns and registers a cChaseBullet0173, which counts itself in the boss behaviour's m_BulletNum
 * while alive.
 */
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;

using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0171 :  cChaseEnemy
    {
		/// <summary>
		/// Seconds the attack effect lives after its first update, counted down in avs.
		/// </summary>
		private const float LIFE_SPAN = 3.0f;
		
		/// <summary>
		/// Prefab shared by every instance of this class; m_Loaded makes preload load it only once
		/// until unload resets both.
		/// </summary>
		static private GameObject m_Eff_00Org = null;
		static private bool m_Loaded = false;
		public bool m_Wait = false;
		float m_FireLoopVol = 0.0f;

		//--------------------------------
		//		コンストラクタ.
		//--------------------------------
		public cChaseBullet0171( GameObject obj ) : base( obj )
		{
			// Runs on every construction but loads only the first time, so the prefab exists
			// before EntryDirect instantiates it.
			preload();
		}

		static private string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";

		public static void preload()
		{
			if( m_Loaded == false )
			{
				// ファイルロード.
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type001_Attack_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		/// <summary>
		/// Clears only the shared prefab reference and flag, so the next preload reloads it;
		/// instances already created are not touched.
		/// </summary>
		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0171()
		{
		}

		/// <summary>
		/// The copy spawns at the prefab's own transform; the position that UpdateEnemy works with
		/// is the x, y, z stored afterwards.
		/// </summary>
		public GameObject EntryDirect( Transform parent, float x, float y, float z, cBoss017Behaviour beh )
		{
			// モデルセット.
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );

			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			// The stage parameter is truncated to int by the cast.
			ai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			// Called only after m_Object holds the new instance.
			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;
			
			return( m_Object );
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float deltaTime = Time.deltaTime;

			switch( m_State )
			{
			// APPEAR lasts exactly one update: it starts the countdown and hands over to ACCEL1
			// without moving the object.
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_SPAN;
				break;
			case eAIState.AI_STATE_ACCEL1:
				// The countdown removes the object on the frame avs goes below zero; at 60 fps
				// that is about 180 frames after appearing.
				if( avs > 0.0f )
				{
					avs -= deltaTime;
					if( avs < 0.0f )
					{
						avs = 0.0f;
						UnityEngine.Object.Destroy( m_Object );
						// Nulling the references and leaving the switch in AI_STATE_NONE, which
						// has no case, makes later updates do nothing.
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}

    }

    public class cChaseBullet0172 : cChaseEnemy
    {
		/// <summary>
		/// Time in seconds to run the whole curve (rate = m_time1 / 2.85), so from 2.85 s the ball
		/// rests at the curve's end. LIFE_LIMIT1A at 3.0 s spawns the burst and LIFE_LIMIT1B at 3.3
		/// s removes the ball.
		/// </summary>
		private const float LIFE_LIMIT1 = 2.85f;
		private const float LIFE_LIMIT1A = 3.0f;
		private const float LIFE_LIMIT1B = 3.3f;
		/// <summary>
		/// Subdivision count passed to NewCatmullRom when the path is built.
		/// </summary>
		private const int SUVDIVISIONS = 40;
		private const float BOSS_Y = 3.0f;

		static private GameObject m_Eff_00Org = null;
		static private bool m_Loaded = false;
		public bool m_Wait = false;
		
		/// <summary>
		/// Curve state: m_index is the current segment, smoothTipList the curve points, sum[i] the
		/// arc length from the start to point i and totalSum the full length.
		/// </summary>
		int m_index;
		private List<Vector3> smoothTipList;
		private float[] sum;
		private float totalSum;

		private float m_time1 = 0.0f;
		private Vector3 m_v2;

		//--------------------------------
		//		コンストラクタ.
		//--------------------------------
		public cChaseBullet0172( GameObject obj ) : base( obj )
		{
			preload();
		}

		static private string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";

		public static void preload()
		{
			if( m_Loaded == false )
			{
				// ファイルロード.
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type001_RayBall_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0172()
		{
		}

		//*********************************************************
		//	生成
		//*********************************************************
		public GameObject EntryDirect( Transform parent, Vector3 v1, Vector3 v2, Vector3 v3 )
		{
			// モデルセット.
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );

			// 冬眠状態にする

			m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			
			m_Object.transform.parent = parent;
			m_X = v1.x;
			m_Y = v1.y;
			m_Z = v1.z;

			Vector3[] pointList = new Vector3[3];
			m_v2 = v2;
			pointList[0] = v1;
			pointList[1] = v2;
			pointList[2] = v3;

			// 軌道の生成
			IEnumerable<Vector3> nodes = cChaseInterpolate.NewCatmullRom( pointList, SUVDIVISIONS, false);

			smoothTipList = new List<Vector3>(nodes);
			// Builds a cumulative length table, e.g. points whose gaps are 1 and 2 give sum = [0,
			// 1, 3] and totalSum = 3. The node list needs at least one point, because the last
			// entry is written at index Count - 1.
			sum         = new float[smoothTipList.Count];

			totalSum = 0;
			for (int i=0; i<smoothTipList.Count-1; i++) 
			{
				sum[i] = totalSum;
				totalSum += Vector3.Distance( smoothTipList[i+1] , smoothTipList[i]);
			}
			sum[smoothTipList.Count-1] = totalSum;

			// 軌跡走行セット
			m_index = 0;
			m_time1 = 0.0f;

			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return( m_Object );
		}
		
		/// <summary>
		/// Maps rate 0..1 to a point at that fraction of the curve's arc length, so speed along the
		/// path stays even despite uneven point spacing. Example with sum = [0, 1, 3]: rate 0.5
		/// gives d = 1.5, m_index moves to 1, and rate0 = (1.5 - 1) / (3 - 1) = 0.25, a quarter of
		/// the way from point 1 to point 2. Callers must not pass a falling rate, since the index
		/// never moves back.
		/// </summary>
		Vector3 GetPos( float rate )
		{
			if (rate >= 1) 
			{
				m_index = smoothTipList.Count - 1;
				return smoothTipList[m_index];
			}
			float d = totalSum*rate;
			// Using >= skips zero-length segments, which keeps the divisor below positive. A rate
			// under 1 keeps d below totalSum, so m_index + 1 stays in range.
			while (d >= sum[m_index + 1]) {
				m_index++;
			}
			//区間割合を求める
			float rate0 = (d - sum[m_index]) / (sum[m_index + 1] - sum[m_index]);
			return Vector3.Lerp(smoothTipList[m_index], smoothTipList[m_index + 1], rate0);
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float deltaTime = Time.deltaTime;

			switch( m_State )
			{
			// The first update already advances time and places the ball on the curve before
			// switching to ACCEL1.
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				m_time1 += deltaTime;
				Vector3 r0 = GetPos(m_time1/LIFE_LIMIT1);
				m_X = r0.x;
				m_Y = r0.y;
				m_Z = r0.z;
				break;
			case eAIState.AI_STATE_ACCEL1:
				float pretime = m_time1;
				m_time1 += deltaTime;
				Vector3 r1 = GetPos(m_time1/LIFE_LIMIT1);
				m_X = r1.x;
				m_Y = r1.y;
				m_Z = r1.z;

				// The crossing test (before 3.0 s last frame, at or past it now) fires the spawn
				// on exactly one frame. If one frame also passes 3.3 s, the spawn still happens
				// before the removal below.
				if( pretime < LIFE_LIMIT1A && m_time1 >= LIFE_LIMIT1A )
				{
					m_MakeMap.SetCollisionLayer( m_Object, 0, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );

					// The burst is parented to the map object at the ball's current position. Its
					// attack info is added here, not in its own EntryDirect, and it is registered
					// with AddBullets only when an object came back.
					cChaseBullet0173 bullet0173 = new cChaseBullet0173( m_MakeMap.gameObject );
					if( bullet0173 != null )
					{
						GameObject obj = bullet0173.EntryDirect( m_MakeMap.gameObject.transform, m_X, m_Y, m_Z );
						
						if( obj != null )
						{
							cChaseAttackInfo ai = obj.AddComponent<cChaseAttackInfo>();
							ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
							ai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

							m_MakeMap.AddBullets(bullet0173);
						}
					}

				}
				// Among the five classes, only this one also calls DestroyLockOn when it removes
				// itself.
				if( m_time1 >= LIFE_LIMIT1B )
				{
					UnityEngine.Object.Destroy( m_Object );
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
					DestroyLockOn();
				}
				break;
			}
		}

    }

    public class cChaseBullet0173 : cChaseEnemy
    {
		private const float LIFE_SPAN = 2.0f;
		
		static private GameObject m_Eff_00Org = null;
		static private bool m_Loaded = false;
		public bool m_Wait = false;

		/// <summary>
		/// Units per second the burst moves toward negative Z; over LIFE_SPAN that is 30 units of
		/// m_Z.
		/// </summary>
		public float BULLET_SPEED = 15.0f;

		/// <summary>
		/// m_Bomb is the child named "bomb" that carries cChaseCollision, used for the distance
		/// check; m_Beh is the boss behaviour cached for the counter and the distance.
		/// </summary>
		private GameObject m_Bomb = null;
		private cBoss017Behaviour m_Beh = null;

		//--------------------------------
		//		コンストラクタ.
		//--------------------------------
		public cChaseBullet0173( GameObject obj ) : base( obj )
		{
			preload();
		}

		static private string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";

		public static void preload()
		{
			if( m_Loaded == false )
			{
				// ファイルロード.
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type001_RayBurst_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0173()
		{
		}

		//*********************************************************
		//	生成
		//*********************************************************
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// モデルセット.
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );

			// 冬眠状態にする
			m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			
			m_Object.transform.parent = parent;

			// 爆音
			cBoss017Behaviour beh = (cBoss017Behaviour)m_MakeMap.GetBossBehaviour();
			// The hit sound plays only when a boss behaviour is present.
			if( beh != null )		{ beh.PlayAudio( beh.SE_RAY_HIT, m_Object ); }

			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();
			

			m_State = eAIState.AI_STATE_APPEAR;

			// Takes the first matching child; when none is named "bomb", m_Bomb stays null and the
			// distance tracking in UpdateEnemy is skipped.
			var cols=m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach( var col in cols )
			{
				if(col.gameObject.name =="bomb"){
					m_Bomb=col.gameObject;
					break;
				}
			}

			m_Beh = ( cBoss017Behaviour )m_MakeMap.GetBossBehaviour();
			// Counts the live burst; the matching decrement happens when its countdown runs out.
			m_Beh.m_BulletNum++;

			return( m_Object );
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float deltaTime = Time.deltaTime;

			switch( m_State )
			{
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_SPAN;

				break;
			case eAIState.AI_STATE_ACCEL1:
				m_Z -= BULLET_SPEED*deltaTime;
				
				// Tracks the closest approach to the player only while DistanceMin is above zero,
				// so once it is zeroed these updates never raise it again.
				if( m_Bomb != null && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0.0f)
				{
					var col  =  m_Bomb.GetComponent<Collider>();
					if( col.enabled )
					{
						// X is scaled by lane size and Z by 0.3, while Y is left raw. With lane
						// size 2, a bullet at x 1 and a player at x 0, both at the same y and z,
						// the distance is 2.
						float size = m_MakeMap.GetLaneSize();
						float sizeZ = 0.3f;
						float bx = m_X*size;
						float bz = m_Z*sizeZ;
                        float playerX = m_MakeMap.GetPlayerX()*size;
                        float py = m_MakeMap.GetPlayerY();
                        float playerZ = m_MakeMap.GetPlayerZ()*sizeZ;
                        Vector3 pos = new Vector3( playerX-bx, py-m_Y, playerZ-bz );
                        float diff = pos.magnitude;
                        if( m_Beh.DistanceMin > diff )
                        {
                            m_Beh.DistanceMin = diff;
                        }
					}
				}

                // Camera damage or barrier wait forces DistanceMin to zero, which also stops the
                // tracking above.
                if( m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f )
                {
                    m_Beh.DistanceMin = 0.0f;
                }

				// When the countdown ends, the burst leaves m_BulletNum before its object is
				// destroyed.
				if( avs > 0.0f )
				{
					avs -= deltaTime;
					if( avs < 0.0f )
					{
						
						m_Beh.m_BulletNum--;
						avs = 0.0f;
						UnityEngine.Object.Destroy( m_Object );
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}

    }

    public class cChaseBullet0174 : cChaseEnemy
    {
		static private GameObject m_Eff_00Org = null;
		static private bool m_Loaded = false;
		/// <summary>
		/// m_time1 counts from entry and includes the wait, so LIFE_LIMIT1 caps the whole life.
		/// LIFE_LIMIT2 is the time to reach the player position captured at launch; both are
		/// static, so changing them affects every instance.
		/// </summary>
		private float m_time1 = 0.0f;
		private float m_timeWait = 0.0f;
		public float m_AddX;
		public float m_AddZ;
		public static float LIFE_LIMIT1 = 10.0f;
		public static float LIFE_LIMIT2 = 4.0f;

		//--------------------------------
		//		コンストラクタ.
		//--------------------------------
		public cChaseBullet0174( GameObject obj ) : base( obj )
		{
			preload();
		}

		static private string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";
		
		public static void preload()
		{
			if( m_Loaded == false )
			{
				// ファイルロード.
                m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type001_Tornado_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0174()
		{
		}

		//*********************************************************
		//	生成
		//*********************************************************
		public GameObject EntryDirect( Transform parent, Vector3 v1, float waitTime )
		{
			// モデルセット.
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );

			m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
			ai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);

			m_Object.transform.parent = parent;
			m_X = v1.x;
			m_Y = v1.y;
			m_Z = v1.z;

			m_time1 = 0.0f;
			m_timeWait = waitTime;
			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			cBoss017Behaviour beh = (cBoss017Behaviour)m_MakeMap.GetBossBehaviour();
			// Starts the tornado loop sound on the new object when a boss behaviour exists.
			if( beh != null )		{ beh.PlayAudio( beh.SE_TORNADO_LOOP, m_Object ); }
			
			return( m_Object );
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float deltaTime = Time.deltaTime;
			switch( m_State )
			{
			case eAIState.AI_STATE_APPEAR:
				m_time1 += deltaTime;
				// After the wait, the velocity is fixed once so the tornado would reach the
				// player's position of that frame in LIFE_LIMIT2 seconds, e.g. m_X 0 and px 8 give
				// 2 units per second. It keeps that velocity afterwards and does not follow the
				// player.
				if( m_time1 > m_timeWait )
				{
					m_AddX = (px-m_X)/LIFE_LIMIT2;
					m_AddZ = (pz-m_Z)/LIFE_LIMIT2;
					
					m_State = eAIState.AI_STATE_ACCEL1;
				}
				break;
			case eAIState.AI_STATE_ACCEL1:
				m_X += m_AddX*deltaTime;
				m_Z += m_AddZ*deltaTime;
				m_time1 += deltaTime;
				// Because the wait counts toward LIFE_LIMIT1, a waitTime of 3 leaves about 7
				// seconds of movement.
				if( m_time1 >= LIFE_LIMIT1 )
				{
					UnityEngine.Object.Destroy( m_Object );
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}

    }
    
    public class cChaseBullet0175 :  cChaseEnemy
    {
		static private GameObject m_Eff_00Org = null;
		static private bool m_Loaded = false;
		private float m_time1 = 0.0f;
		public float m_AddX;
		public float m_AddZ;
		public bool m_Wait = false;
		/// <summary>
		/// Static and public, so a change applies to every thunder bolt that launches afterwards.
		/// </summary>
		public static float BULLET_SPEED = 60.0f;
		private const float LIFE_LIMIT1 = 5.0f;

		//--------------------------------
		//		コンストラクタ.
		//--------------------------------
		public cChaseBullet0175( GameObject obj ) : base( obj )
		{
			preload();
		}

		static private string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";

		public static void preload()
		{
			if( m_Loaded == false )
			{
				// ファイルロード.
                m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss009_Type001_Thunder_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0175()
		{
		}

		//*********************************************************
		//	生成
		//*********************************************************
		public GameObject EntryDirect( Transform parent, Vector3 v1 )
		{
			// モデルセット.
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );

			m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
			ai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);
			
			m_Object.transform.parent = parent;
			m_X = v1.x;
			m_Y = v1.y;
			m_Z = v1.z;

			m_time1 = 0.0f;
			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;
			
			return( m_Object );
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float deltaTime = Time.deltaTime;
			switch( m_State )
			{
			case eAIState.AI_STATE_APPEAR:
				m_time1 += deltaTime;
				// While m_Wait is true the bolt holds still, but m_time1 keeps running, so the
				// wait uses up part of LIFE_LIMIT1.
				if( m_Wait ){ break; }
				
				m_State = eAIState.AI_STATE_ACCEL1;
				// Sets a constant velocity of 60 units per second toward negative Z, applied from
				// the next update.
				m_AddZ = -BULLET_SPEED;
					
				break;
			case eAIState.AI_STATE_ACCEL1:
				m_time1 += deltaTime;
				m_Z += m_AddZ*deltaTime;
				// When the wait already used up LIFE_LIMIT1, the bolt moves for a single frame and
				// is then removed.
				if( m_time1 >= LIFE_LIMIT1 )
				{
					UnityEngine.Object.Destroy( m_Object );
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}

    }
}
