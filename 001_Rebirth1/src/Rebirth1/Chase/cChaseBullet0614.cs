using UnityEngine;

namespace Rebirth1.Chase
{
	//==================================================================================
	/// <summary>
	/// し、震撃
	/// </summary>
	//==================================================================================
	public class cChaseBullet0614 : cChaseEnemy
	{
		private const	float		LARGE_NUM			= 10000000.0f;
		private const	float		WALL_LIMIT			=       2.7f;
		private const	float		DEFAULT_LIFE		=       5.0f;

		private static GameObject	m_Eff_00Org;
		private static	bool		m_Loaded;
		public			float		COLLISION_SCALE		= 1.0f;
		public			float		COLLISION_RADIUS	= 0.5f;
		private			float		SEMI_COLLISION_RADIUS	= 1.5f;
		public	bool				m_Wait;
		private bool				m_SemiAuto;

		private float				m_time1;
		private cBoss061Behaviour	m_Beh;
		private GameObject			m_AnimObj;

		//----------------------------------------------------------------------------------
		public cChaseBullet0614( GameObject obj ) : base( obj )
		{
			preload();
		}

		//----------------------------------------------------------------------------------
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss016_Type001/" ;
		static public void preload()
		{
			if( !m_Loaded ){
				m_Eff_00Org		= Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_Boss016_Type001_GrandShock_00.prefab", typeof(GameObject) ) as GameObject;
				m_Loaded		= true;
			}
		}

		//----------------------------------------------------------------------------------
		static public void unload()
		{
			m_Eff_00Org		= null;
			m_Loaded		= false;
		}

		//----------------------------------------------------------------------------------
		~cChaseBullet0614()
		{
		}

		//----------------------------------------------------------------------------------
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float speed )
		{
			if( m_Eff_00Org == null ){
				Logger.info( "cChaseBullet0614 NULL" );
				return null;
			}
			//------ 敵オブジェクト生成
			m_Object			= Object.Instantiate(
														m_Eff_00Org,
														m_Eff_00Org.transform.position,
														m_Eff_00Org.transform.rotation
												) as GameObject;
			if( m_Eff_00Org == null ){
				Logger.info( "cChaseBullet0614 Instantiate NULL" );
				return null;
			}
			m_Object.transform.parent	= parent;

			m_X					= x;
			m_Y					= y;
			m_Z					= z;
			GetObjControl();
			Animation[]			qq	= m_Object.GetComponentsInChildren<Animation>();
			foreach( Animation q in qq ){
				foreach( AnimationState a in q.animation ){
					if( a.enabled ){
						a.speed			= speed;
					}
				}
			}
			ParticleSystem[]	qp	= m_Object.GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem q in qp ){
				q.playbackSpeed		= speed;
			}
			Transform[]			qt	= m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform t in qt ){
				if( t.name == "anim" ){
					m_AnimObj	= t.gameObject;
					break;
				}
			}

			m_Beh				= (cBoss061Behaviour)m_MakeMap.GetBossBehaviour();
			m_State				= eAIState.AI_STATE_ACCEL1;
			avs					= DEFAULT_LIFE / speed;
#if UNITY_EDITOR
			if( m_AnimObj != null && Rebirth1_Debug.cDebugSetting.showCollision ){
				mbChaseDispCollider	qc	= m_AnimObj.AddComponent<mbChaseDispCollider>();
				qc.m_Shape				= mbChaseDispCollider.eShapeType.TORUS;
				qc.m_Color				= new Color( 1.0f, 0.0f, 0.0f, 0.3f );
				qc.m_TorusCenter		= Vector3.zero;
				qc.m_TorusR1			= COLLISION_SCALE;
				qc.m_TorusR2			= COLLISION_RADIUS;
			}
#endif
			return m_Object;
		}

		//----------------------------------------------------------------------------------
		override public void UpdateEnemy( float px, float pz )
		{
			float	tt		= Time.deltaTime;
			switch( m_State ){
				case eAIState.AI_STATE_ACCEL1:
					if( avs > 0.0f ){
						avs -= tt;
						if( m_AnimObj != null && !m_MakeMap.IsJumping() && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0.0f ){
							float	bsz	= m_MakeMap.GetLaneSize();
							float	csz	= 0.3f;
							float	bx	= m_X * bsz;
							float	bz	= m_Z * csz;
							float	qx	= m_MakeMap.GetPlayerX() * bsz;
							float	qy	= m_MakeMap.GetPlayerY();
							float	qz	= m_MakeMap.GetPlayerZ() * csz;
							Vector3	vv	= new Vector3( qx - bx, qy - m_Y, qz - bz );
							float	ss	= m_AnimObj.transform.localScale.x * COLLISION_SCALE;
							float	qd	= Mathf.Abs( vv.magnitude - ss );
							if( !m_SemiAuto ){
								if( qd < COLLISION_RADIUS + SEMI_COLLISION_RADIUS && cChasePlayer.ParalyzeCount == 0.0f && !cMakeMap.PlayerNoOp() && m_MakeMap.ChasePlayer.DamageWaitCount == 0.0f && cMakeMap.m_IsAutoPlay ){
									m_MakeMap.InputJump	= true;
									m_Beh.DistanceMin	= LARGE_NUM;
									m_SemiAuto			= true;
								}else if( qd < COLLISION_RADIUS && cBoss061Behaviour.m_Bomb_Org != null ){
									Transform			qq	= m_MakeMap.GetPlayer().transform;
									GameObject			qo	= Object.Instantiate( cBoss061Behaviour.m_Bomb_Org, qq.position, qq.rotation ) as GameObject;
									qo.transform.parent	= qq;
									cChaseAttackInfo	cai	= qo.AddComponent<cChaseAttackInfo>();
									cai.m_Kind				= cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
									cai.m_SpeedDeceleration	= (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E );
									m_Beh.DistanceMin		= 0.0f;
								}
							}
							if( m_Beh.DistanceMin > qd && !m_SemiAuto ){
								m_Beh.DistanceMin		= qd;
							}
						}
						if( avs < 0.0f ){
							avs				= 0.0f;
							UnityEngine.Object.Destroy( m_Object );
							m_Object		= null;
							m_ObjControl	= null;
							m_State			= eAIState.AI_STATE_NONE;
						}
					}
				break;
			}
		}

		public void KillSoon( )
		{
			avs = 0.001f;
		}
	}
}
