/*
 * Three boss attack effects that share one pattern, each subclassing cChaseEnemy. The first
 * constructor of each class loads its effect prefab into a static field shared by all its
 * instances, and unload clears that field so a later construction loads it again. EntryDirect
 * clones the prefab under the given parent, sets the position and enters APPEAR. UpdateEnemy,
 * called once a frame, moves APPEAR to ACCEL1, then runs the object until it is destroyed and the
 * state becomes NONE. The last class is a falling fireball that spawns a cChaseBullet0152 where it
 * comes down through EARTH_Y1.
 */
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;

using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBullet0155 :  cChaseEnemy
    {
		private const float LIFE_SPAN = 5.10f;
		private const float LIFE_SE = 1.80f;
		private const float LIMIT_Z = 10.0f;
		private const float BULLET_SPEED = 0.0f;
		private const float BULLET_SCALE_X = 1.0f;
		private const float BULLET_SCALE_Z = 5.0f;
		private const float BULLET_SCALE_WAIT = 1.0f;

		/// <summary>
		/// Static, so every cChaseBullet0155 shares one loaded prefab. m_Loaded keeps preload from
		/// loading it twice.
		/// </summary>
		static private GameObject m_Eff_00Org = null;
		static private bool m_Loaded = false;
		public bool m_Wait = false;
		public float m_AddX;
		public float m_AddY;
		public float m_AddZ;

		private Transform m_BulletTrans;
		private float m_SeCount = 0;

		//--------------------------------
		//		コンストラクタ.
		//--------------------------------
		public cChaseBullet0155( GameObject obj ) : base( obj )
		{
			// Loading here means m_Eff_00Org is set before EntryDirect clones it.
			preload();
		}

		static private string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss008_Type001/";

		public static void preload()
		{
			if( m_Loaded == false )
			{
				// ファイルロード.
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss008_Type001_FireWall_01.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0155()
		{
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// モデルセット.
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
			m_Object.transform.parent = parent;
			m_X = x;
			// The fire wall sits 0.5 above the requested y.
			m_Y = 0.50f + y;
			m_Z = z;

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
				m_State = eAIState.AI_STATE_ACCEL1;
				m_AddX = 0.0f;
				// With both steps zero, m_Z stays where EntryDirect put it.
				m_AddZ = -0.0f;
				// The base-class avs field serves as the remaining lifetime in seconds, 5.1 here.
				avs = LIFE_SPAN;
				m_SeCount = LIFE_SE;
				break;
			case eAIState.AI_STATE_ACCEL1:
				
				m_Z += m_AddZ * deltaTime;
				// After LIFE_SE (1.8 s) the looping sound on this object is stopped once. The
				// timer then stays below zero, so this block does not run again.
				if( m_SeCount > 0.0f )
				{
					m_SeCount -= deltaTime;
					if( m_SeCount < 0.0f )
					{
						cChaseAudioClip.StopAudio( "se_loop_all", m_Object );
					}
				}
				if( avs > 0.0f )
				{
					avs -= deltaTime;
					// The wall also ends on the first ACCEL1 frame if its z is below LIMIT_Z (10).
					// The lifetime only ends once avs drops strictly below zero.
					if( avs < 0.0f || m_Z < LIMIT_Z)
					{
						avs = 0.0f;
						UnityEngine.Object.Destroy( m_Object );
						m_Object = null;
						// With the state at NONE, later UpdateEnemy calls match no case and do
						// nothing.
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}

    }

    public class cChaseBullet0156 :  cChaseEnemy
    {
		private const float LIFE_SPAN = 5.0f;

		static private GameObject m_Eff_00Org = null;
		static private bool m_Loaded = false;
		public bool m_Wait = false;

		//--------------------------------
		//		コンストラクタ.
		//--------------------------------
		public cChaseBullet0156( GameObject obj ) : base( obj )
		{
			preload();
		}

		static private string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss008_Type001/";

		public static void preload()
		{
			if( m_Loaded == false )
			{
				// ファイルロード.
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss008_Type001_GrandIn_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0156()
		{
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// モデルセット.
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
			// The attached cChaseAttackInfo carries the attack kind, plus a deceleration stage
			// parameter truncated to int.
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			ai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
			
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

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
				m_State = eAIState.AI_STATE_ACCEL1;
				// This effect does not move. It only lives for LIFE_SPAN seconds and is then
				// destroyed.
				avs = LIFE_SPAN;
				break;
			case eAIState.AI_STATE_ACCEL1:
				if( avs > 0.0f )
				{
					avs -= deltaTime;
					if( avs < 0.0f )
					{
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

	public class cChaseBullet0157 : cChaseEnemy
    {
		private const float HORMING_RATE = 1.0f;
		private const float BULLET_SCALE_X = 5.0f;
		private const float BULLET_SCALE_Z = 10.0f;
		private const float BULLET_SCALE_WAIT = 1.0f;
		private const float LIFE_SPAN = 5.0f;
		private const float WALL_LIMIT = 2.7f;
		private const float GRAVITY = 15.0f;
		private const float EARTH_Y1 = 2.0f;
		private const float EARTH_Y2 = -2.5f;

		static private GameObject m_Eff_00Org = null;
		static private bool m_Loaded = false;
		public bool m_Wait = false;
		public float m_AddX;
		public float m_AddY;
		public float m_AddZ;
		public float m_Angle;
		public float m_SpeedX;
		public float m_SpeedY;

		private Transform m_BulletTrans;
		private float m_ScaleCount = 0;
		private GameObject m_SpawnObj = null;

		//--------------------------------
		//		コンストラクタ.
		//--------------------------------
		public cChaseBullet0157( GameObject obj ) : base( obj )
		{
			preload();
		}

		static private string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss008_Type001/";

		public static void preload()
		{
			if( m_Loaded == false )
			{
				// ファイルロード.
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_Boss008_Type001_BigFireBall_00.prefab", typeof(GameObject)) as GameObject;

				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBullet0157()
		{
		}

		public GameObject EntryDirect( Transform parent, float x, float y, float z, float angle, float speedX, float speedY )
		{
			// モデルセット.
			m_Object = (GameObject)UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation );
			cChaseAttackInfo ai = m_Object.AddComponent<cChaseAttackInfo>();
			ai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
			ai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E);
			
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			// The angle is given in degrees and stored in radians for the rotation in UpdateEnemy.
			m_Angle = angle * (Mathf.PI / 180.0f);
			m_SpeedX = speedX;
			m_SpeedY = speedY;

			GetObjControl();
			

			m_State = eAIState.AI_STATE_APPEAR;

			m_ScaleCount = BULLET_SCALE_WAIT;

			return( m_Object );
		}

		private void LookAtPlayer()
		{
			if( m_BulletTrans == null ){ return; }

			m_BulletTrans.LookAt( m_MakeMap.GetPlayerBody().transform );	// 角度計算
		}

		public override void UpdateEnemy( float px, float pz )
		{
			float deltaTime = Time.deltaTime;

			if( m_BulletTrans != null )
			{
				if( m_ScaleCount > 0.0f )
				{
					m_ScaleCount -= Time.deltaTime;
					if( m_ScaleCount < 0.0f ){ m_ScaleCount = 0.0f; }
				}

			}

			switch( m_State )
			{
			case eAIState.AI_STATE_APPEAR:
				// While m_Wait is true the fireball stays in APPEAR, and its velocity is not set
				// up yet.
				if( m_Wait ){ break; }
				avs = LIFE_SPAN;
				m_State = eAIState.AI_STATE_ACCEL1;
				m_AddX = 0.0f;
				m_AddY = m_SpeedY;
				// speedX drives forward travel along -z, and speedY is the initial upward speed.
				m_AddZ = -m_SpeedX;
				// This rotates the (z, x) step by m_Angle. For example, with speedX 2 at 90°, the
				// step (z -2, x 0) becomes (z ≈0, x -2), so the ball travels along -x instead.
				if( m_Angle != 0.0f )
				{
					float xx = Mathf.Cos(m_Angle);
					float yy = Mathf.Sin(m_Angle);
					float x = m_AddZ*xx-m_AddX*yy;
					float y = m_AddZ*yy+m_AddX*xx;
					m_AddZ = x;
					m_AddX = y;
				}
				break;
			case eAIState.AI_STATE_ACCEL1:
				float fireballPrevY = m_Y;
				// The x and z steps are scaled by 5 and 10, and y is not scaled. Gravity takes 15
				// per second off the vertical speed, so a speedY of 10 reaches 2.5 after 0.5 s.
				m_X += m_AddX*BULLET_SCALE_X*deltaTime;
				m_Y += m_AddY*deltaTime;
				m_Z += m_AddZ*BULLET_SCALE_Z*deltaTime;
				m_AddY -= deltaTime*GRAVITY;
				if( avs > 0.0f )
				{
					avs -= deltaTime;
				}
				// Comparing the previous y with the new y fires this only on the frame the ball
				// passes downward through EARTH_Y1. It still fires if a large deltaTime carries y
				// well past it.
				if( fireballPrevY >= EARTH_Y1 && m_Y < EARTH_Y1 )
				{
					cBoss015Behaviour beh = (cBoss015Behaviour)m_MakeMap.GetBossBehaviour();
					if( beh != null )		{ beh.PlayAudio( beh.SE_FIREBALL_HIT, m_Object ); }

					cChaseBullet0152 bullet0152 = new cChaseBullet0152( m_MakeMap.gameObject );
					if( bullet0152 != null )
					{
						// The ground effect is placed at the ball's x and z, at y 0, under the map
						// object. It is registered with the map only if EntryDirect returned an
						// object.
						m_SpawnObj = bullet0152.EntryDirect( m_MakeMap.gameObject.transform, m_X, 0.0f, m_Z );
						if( m_SpawnObj != null )
						{
							m_MakeMap.AddBullets(bullet0152);	
						}
					}
				}
				// The fireball's life ends by height: it is destroyed once it falls below EARTH_Y2
				// (-2.5).
				if( m_Y < EARTH_Y2 )
				{
					if( m_Object != null )
					{
						UnityEngine.Object.Destroy( m_Object );
						m_Object = null;
					}
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}

    }
}
