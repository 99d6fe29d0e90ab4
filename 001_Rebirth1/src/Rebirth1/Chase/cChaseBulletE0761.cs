/*
 * Runs a tornado bullet for the enemy whose script is mbChaseEnemy076 in stages kept in m_State.
 * While waiting in AI_STATE_ACCEL1 it sits on the parent's position. When BULLET_MOVE_START_TIME
 * runs out, it fixes a heading toward the player's current spot and tells the parent it was shot.
 * It then travels in AI_STATE_ACCEL2 until LIFE_TIME ends or it passes the road edge, and fades
 * out for one second in AI_STATE_ACCEL3 while still moving before its object is destroyed. During
 * the first two stages it can inflict a darkness ailment on a random roll. DestroyParent jumps
 * straight to the fade.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using Sys;

    //-------------------------------------------------------
	//
	//	cChaseBulletE0761.cs
	//
	//-------------------------------------------------------
	public class cChaseBulletE0761 : cChaseEnemy
	{
		/// <summary>
		/// Road half-width in X; crossing ±2 in the direction of travel ends the travel stage.
		/// </summary>
		private const float ROAD_WIDTH = 2f;

		//-----------------------------------------
		// コンストラクタ.
		//-----------------------------------------
		public cChaseBulletE0761( GameObject obj ) : base( obj )
		{
			preload();
		}


		/// <summary>
		/// These tuning fields have no defaults here: BULLET_SCALE and BULLET_MOVE_START_TIME must
		/// be set before EntryDirect, and the ILL_DARKNESS values before the first hit check.
		/// </summary>
		public float	BULLET_MOVE_START_TIME;
		public float	BULLET_SCALE;
		public float	ILL_DARKNESS_RATE;
		public float	ILL_DARKNESS_TIME;
		public float	ILL_DARKNESS_MISS_RATE;
		

		private static	GameObject	s_Eff_01Org;


		private static  bool	m_Loaded = false;

		public float			m_ScaleX;
		public float			m_ScaleZ;

		private float			m_lifeTime;

		private Vector3			m_moveSpd;

		/// <summary>
		/// True once the darkness check for the current damage window has run.
		/// </summary>
		private bool			m_hitForPlayer;

		public mbChaseEnemy076	m_ParentScript;

		public float			SPEED_DECELERATION				=	10f;
		public float			BULLET_SPEED					=	6f;
		public float			LIFE_TIME						=	3f;

		/// <summary>
		/// The hit radius is BULLET_SCALE times this; BULLET_SCALE 1.5 gives 3.
		/// </summary>
		private float			m_bulletCollisionScale			=	2f;

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		private static  string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne019_001/";

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		public  static  void preload()
		{
			if( m_Loaded == false )
			{
				s_Eff_01Org = cResources.Load( EFFPATH + "Eff_ne019_001_Tornado_00.prefab", typeof( GameObject ) ) as GameObject;
				m_Loaded = true;
			}
		}

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		public  static  void unload()
		{
			s_Eff_01Org	= null;
			m_Loaded = false;
		}

		//-----------------------------------------
		// デストラクタ.
		//-----------------------------------------
		~cChaseBulletE0761()
		{
		}


		//----------------------------------------
		//
		//----------------------------------------
		private Transform	getTransform( string objName, GameObject parent )
		{
			Transform[]	pTransformArray;
			// Returns the first transform with the exact name, searching the parent itself and its
			// children; inactive children are skipped by default.
			pTransformArray = parent.GetComponentsInChildren<Transform>();
			foreach( Transform pTransform in pTransformArray )
			{
				if( pTransform.name == objName )
				{
					return	pTransform;
				}
			}

			return	null;
		}

		//-----------------------------------------
		// エネミー弾発生処理.
		//-----------------------------------------
		public override GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			if( s_Eff_01Org == null )
			{
				Logger.error( "TornadeEffect is null." );
				return	null;
			}

			m_Object = GameObject.Instantiate( s_Eff_01Org, s_Eff_01Org.transform.position, s_Eff_01Org.transform.rotation ) as GameObject;

			// The attack info is added before the control check, so a failed entry destroys it
			// along with the object.
			cChaseAttackInfo	pAtackInfo	=	m_Object.AddComponent<cChaseAttackInfo>();
			pAtackInfo.m_Kind				=	cChaseStageParam.eStageParamKind.ENEMY_076_ATTACK1;
			pAtackInfo.m_SpeedDeceleration	=	SPEED_DECELERATION;

			m_Object.transform.parent	=	parent;

			Transform	controlTrans	=	getTransform( "control", m_Object );
			if( controlTrans == null )
			{
				// Without a "control" child the bullet cannot be scaled, so the object is removed
				// and null is returned.
				GameObject.Destroy( m_Object );
				m_Object				=	null;
				return	null;
			}

			// Only X and Z take BULLET_SCALE; the height keeps the prefab's value.
			controlTrans.localScale	=	new Vector3( BULLET_SCALE, controlTrans.localScale.y, BULLET_SCALE );

			m_X = x;
			// The y argument is ignored, so the tornado always sits at ground level.
			m_Y = 0.0f;
			m_Z = z;

			GetObjControl();

			m_State			=	eAIState.AI_STATE_ACCEL1;
			// The waiting stage lasts BULLET_MOVE_START_TIME seconds.
			m_lifeTime		=	BULLET_MOVE_START_TIME;

			return m_Object;
		}

		//-----------------------------------------
		//
		//-----------------------------------------
		private		void	fadeOutEffect()
		{
			if( m_Object == null )
			{
				return;
			}

			Transform[]	pTransformArray;
			pTransformArray = m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform pTransform in pTransformArray )
			{
				// Removing the "bomb" children, stopping each Eff_EnemyEffFade and muting audio
				// leaves the rest of the effect to play out during the one-second fade.
				if( pTransform.name == "bomb" )
				{
					GameObject.Destroy( pTransform.gameObject );
				}
			}

			Eff_EnemyEffFade[]	pEnemyEffFadeArray;
			pEnemyEffFadeArray = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach( Eff_EnemyEffFade pEnemyEffFade in pEnemyEffFadeArray )
			{
				pEnemyEffFade.m_EffStop	=	true;
			}

			AudioSource[]	pAudioSourceArray;
			pAudioSourceArray = m_Object.GetComponentsInChildren<AudioSource>();
			foreach( AudioSource pAudio in pAudioSourceArray )
			{
				pAudio.volume	=	0;
			}
		}

		//--------------------------------------------
		//
		//--------------------------------------------
		private		void	destroyEffect()
		{
			if( m_Object == null )
			{
				return;
			}
			GameObject.Destroy( m_Object );
			m_Object	=	null;
		}

		//------------------------------------------
		//
		//------------------------------------------
		private		void	calculateBulletMoveDirection()
		{
			// The heading is computed once, from the player's position at launch; it is normalized
			// in scaled space and divided back, so the speed there is BULLET_SPEED. If the player
			// is on the same spot, the vector becomes zero and the tornado stays put.
			m_moveSpd.x	=	( m_MakeMap.GetPlayerX() - m_X ) * m_ScaleX;
			m_moveSpd.y	=	0;
			m_moveSpd.z	=	( m_MakeMap.GetPlayerZ() - m_Z ) * m_ScaleZ;

			m_moveSpd.Normalize();
			m_moveSpd.x	*=	BULLET_SPEED / m_ScaleX;
			m_moveSpd.z	*=	BULLET_SPEED / m_ScaleZ;
		}

		//--------------------------------
		//
		//--------------------------------
		private void	updatePosition()
		{
			m_X	+=	m_moveSpd.x * Time.deltaTime;
			m_Z	+=	m_moveSpd.z * Time.deltaTime;
		}

		private void	checkHitIllDarkness()
		{
			// Outside a damage window the flag resets; inside one, only the first frame checks
			// distance, so each window gets at most one roll.
			if( m_MakeMap.DamageCameraCount <= 0f )
			{
				m_hitForPlayer			=	false;
				return;
			}

			if( m_hitForPlayer )
			{
				return;
			}
			m_hitForPlayer	=	true;

			// Ground-plane distance measured in scaled space.
			float	tmp				=	( m_X - m_MakeMap.GetPlayerX() ) * m_ScaleX;
			float	tmp2			=	( m_Z - m_MakeMap.GetPlayerZ() ) * m_ScaleZ;
			Vector2	distanceVector	=	new Vector2( tmp, tmp2 );
			float	pDist			=	distanceVector.magnitude;
			if( ( pDist ) >= BULLET_SCALE * m_bulletCollisionScale )
			{
				return;
			}

			hitIllDarkness();
		}

		private		void	hitIllDarkness()
		{
			// A roll from 0 to 100 is compared with the rate from GetPlayerIllRate; with a rate of
			// 30, a roll of 29.9 inflicts darkness and 30 does not.
			float	trandum	=	UnityEngine.Random.Range( 0f, 100f );

			float	illRate	=	cChaseAttackInfo.GetPlayerIllRate( ILL_DARKNESS_RATE, GameEnum.Element.None );
			
			if( trandum >= illRate )
			{
				return;
			}
			
			cChasePlayer.SetIllTime(        mbChaseIll.SD_DARKNESS, ILL_DARKNESS_TIME );
			cChasePlayer.SetIllInterval(    mbChaseIll.SD_DARKNESS, ILL_DARKNESS_MISS_RATE );
		}


		//-----------------------------------------
		// エネミー更新.
		//-----------------------------------------
		public override void UpdateEnemy( float px, float pz )
		{
			if( m_Object == null )
			{
				return;
			}

			// One countdown serves every stage and is reloaded on each transition.
			m_lifeTime	-=	Time.deltaTime;
			switch( m_State )
			{
			case	eAIState.AI_STATE_ACCEL1:
				checkHitIllDarkness();

				if( m_ParentScript )
				{
					// While waiting, the tornado follows the parent's position each frame; without
					// a parent it keeps its last position.
					m_X		=	m_ParentScript.m_X;
					m_Z		=	m_ParentScript.m_Z;
				}

				if( m_lifeTime < 0 )
				{
					m_State	=	eAIState.AI_STATE_ACCEL2;
					m_lifeTime	= LIFE_TIME;
					calculateBulletMoveDirection();

					if( m_ParentScript )
					{
						m_ParentScript.ShootedTornadeEffect();
					}
				}
				break;

			case	eAIState.AI_STATE_ACCEL2:
				updatePosition();
				checkHitIllDarkness();
				// The edge test uses the sign of the heading's X: moving right, it stops past X 2;
				// moving left or straight ahead, past X -2.
				if( m_lifeTime < 0 ||
					( m_moveSpd.x > 0f && m_X > ROAD_WIDTH ) ||
					( m_moveSpd.x <= 0f && m_X < -ROAD_WIDTH ) )
				{
					m_State	=	eAIState.AI_STATE_ACCEL3;
					fadeOutEffect();
					// The fade lasts a fixed one second while movement continues.
					m_lifeTime	= 1f;
				}
				break;

			case	eAIState.AI_STATE_ACCEL3:
				updatePosition();
				if( m_lifeTime<0 )
				{
					// AI_STATE_DECELE has no case, so after destruction the machine stays idle and
					// the null check at the top returns early.
					m_State	=	eAIState.AI_STATE_DECELE;
					destroyEffect();
				}
				break;
			}

			// When the race closes, the object is destroyed in any stage.
			if( m_MakeMap.IsRaceStatClosing() )
			{
				destroyEffect();
			}
		}

		public	void	DestroyParent()
		{
			// Clearing the parent stops the position following and the ShootedTornadeEffect call;
			// the fade starts at once, even from the waiting stage.
			m_ParentScript	=	null;

			m_State	=	eAIState.AI_STATE_ACCEL3;
			fadeOutEffect();

			m_lifeTime	= 1f;
		}
	}
}
