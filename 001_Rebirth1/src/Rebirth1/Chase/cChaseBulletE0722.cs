/*
 * Flies one missile for the enemy whose behaviour is mbChaseEnemy072 and drops an explosion bullet
 * when the missile comes down. EntryDirect launches it sideways and upward at an angle set by
 * m_ShootDir, then plans a low point ahead and a turn point above and behind it. UpdateEnemy steps
 * a three-state machine: steer to the low point, climb toward the turn point, then dive at
 * m_TargetPos. In every state m_bulletDirection is applied as a velocity in units per second.
 * createBomb spawns a cChaseBulletE0723 at m_TargetPos and hands it to the map. EntryDirect reads
 * m_ShootDir, m_ScaleX and m_ScaleZ, so they must be set first.
 */
namespace Rebirth1.Chase
{
    using UnityEngine;
    using Sys;

    //-------------------------------------------------------
    //
    //	cChaseBulletE0722.cs
    //
    //-------------------------------------------------------
    public class cChaseBulletE0722 : cChaseEnemy
	{
		private	static	bool		s_Loaded	= false;
		private	static	GameObject	s_Eff_00Org;

		public			Vector3		m_TargetPos;
		/// <summary>
		/// Factors between position units and the space used for steering and facing; speeds are
		/// divided by them, so neither may be zero.
		/// </summary>
		public			float		m_ScaleX;
		public			float		m_ScaleZ;

		public			GameObject	m_EnemyObj;

		public			int			m_ShootDir;

		/// <summary>
		/// Current velocity, blended each frame toward the target velocity of the current state.
		/// </summary>
		private			Vector3		m_bulletDirection;
		private			float		m_lifeTime;

		private			Transform	m_controlTrans;

		private			Vector3		m_bottomTarget;
		private			Vector3		m_turnTarget;

		private			float		m_bulletSpd;
		/// <summary>
		/// Never reset, so the speed ramp of the second state continues into the third.
		/// </summary>
		private			float		m_accelTime;

		/// <summary>
		/// Keeps it to one bomb per missile even though both ground checks call createBomb.
		/// </summary>
		private			bool		m_createdBomb;

		public			float		SPEED_DECELERATION	=	10;
		public			float		BULLET_SPD			=	1f;
		
		public			float		BOMB_SCALE			=	1f;
		public			float		LIFE_TIME			=	5f;

		public			float		LERP_COEFFICIENT			=	0.05f;
		public			float		TURN_LERP_COEFFICIENT		=	0.02f;
		public			float		AttackLerpCoefficient		=	0.3f;
		public			float		AngleLerpCoefficient		=	0.5f;
		private			float		SHOOT_OFFSET_ANGLE			=	15f;
		private			float		ANGLE_RANDOM_RANGE			=	3f;
		private			float		MISSILE_SHOOT_Y_SPD			=	12f;

		public			float		BulletDefaultSpd			=	20f;
		public			float		BottomTargetTime			=	0.3f;
		public			float		TurnTime					=	1f;
		public			float		AccelerationTimeMax_sec		=	1f;

		//-----------------------------------------
		// コンストラクタ.
		//-----------------------------------------
		public cChaseBulletE0722( GameObject obj ) : base( obj )
		{
			preload();
		}

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		private static  string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne018_001/";

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		public  static  void preload()
		{
			if( s_Loaded == false )
			{
				s_Eff_00Org = cResources.Load( EFFPATH + "Eff_ne018_001_Explosives_00.prefab", typeof( GameObject ) ) as GameObject;
				s_Loaded = true;
			}
		}

		//--------------------------------------------------------------------------
		//--------------------------------------------------------------------------
		public  static  void unload()
		{
			s_Eff_00Org	= null;
			s_Loaded = false;
		}

		//-----------------------------------------
		// デストラクタ.
		//-----------------------------------------
		~cChaseBulletE0722()
		{
		}

		//-----------------------------------------
		// エネミー弾発生処理.
		//-----------------------------------------
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float degY )
		{
			if( s_Eff_00Org == null )
			{
				return null;
			}

			m_Object = GameObject.Instantiate( s_Eff_00Org, s_Eff_00Org.transform.position, s_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			m_lifeTime			=	LIFE_TIME;

			// Example: m_ShootDir 1 with a random offset of 0 gives 15 degrees; sin is 0.259, and
			// (0.259, 0.5, 1) normalized and scaled by 12 is about (2.71, 5.23, 10.46).
			float	degZ	=	( m_ShootDir * SHOOT_OFFSET_ANGLE + Random.Range( -ANGLE_RANDOM_RANGE, ANGLE_RANDOM_RANGE ) ) * Mathf.Deg2Rad;

			m_bulletDirection.x	=	Mathf.Sin( degZ );
			m_bulletDirection.y	=	0.5f;
			m_bulletDirection.z	=	1f;

			m_bulletDirection.Normalize();
			m_bulletDirection	*=	MISSILE_SHOOT_Y_SPD;

			m_bulletSpd			=	BulletDefaultSpd;

			float	bottomTargetTime	=	BottomTargetTime;

			// Low point: X is where the sideways drift reaches after BottomTargetTime, kept inside
			// ±2.5, at height 1 and BulletDefaultSpd × (BottomTargetTime + 1) ahead in Z, 26 units
			// with the defaults.
			m_bottomTarget.x	=	Mathf.Clamp( m_X + m_bulletDirection.x * bottomTargetTime, -2.5f, 2.5f );
			m_bottomTarget.y	=	1f;
			m_bottomTarget.z	=	m_Z + BulletDefaultSpd * ( BottomTargetTime + 1 );
			// Overwrites the LIFE_TIME set above, so the first state lasts BottomTargetTime
			// seconds.
			m_lifeTime			=	bottomTargetTime;



			// The turn point sits 4 units above the low point and 5 units back in Z.
			m_turnTarget		=	m_bottomTarget;
			m_turnTarget.y		+=	4;
			m_turnTarget.z		-=	5;

			m_State				=	eAIState.AI_STATE_ACCEL1;

			// A coefficient of 1 snaps the model straight to the launch direction instead of
			// easing.
			updateAngle( 1f );

			return m_Object;
		}

		//-----------------------------
		//
		//-----------------------------
		private	float	calculateMoveSpeedForTarget( ref Vector3 spd, Vector3 target, float bulletSpd, bool enableY = true )
		{
			// The offset is measured and normalized in scaled space, then divided back so the move
			// covers bulletSpd per second there. Example: with m_ScaleX 2 and a target 1 unit away
			// in X only, spd is (2,0,0), the distance is 2 and the X speed is bulletSpd / 2.
			// Returns that scaled distance.
			spd.x	=	( target.x - m_X ) * m_ScaleX;
			spd.y	=	enableY ? target.y - m_Y : 0f;
			spd.z	=	( target.z - m_Z ) * m_ScaleZ;

			float	distance	=	spd.magnitude;

			spd.Normalize();
			spd.x	*=	bulletSpd / m_ScaleX;
			spd.y	*=	bulletSpd;
			spd.z	*=	bulletSpd / m_ScaleZ;

			return	distance;
		}

		//-----------------------------
		//
		//-----------------------------
		private void	updateAngle( float lerpCoefficient )
		{
			// Finds the child named "control" once and caches it; the last match wins if several
			// exist.
			if( m_controlTrans == null )
			{
				Transform[]	pTransformArray;
				pTransformArray = m_Object.GetComponentsInChildren<Transform>();
				foreach( Transform pTransform in pTransformArray )
				{
					if( pTransform.name == "control" )
					{
						m_controlTrans	=	pTransform;
					}
				}
			}

			Vector3		pParentScale	=	m_bulletDirection;

				pParentScale.x	*=	m_ScaleX;
				pParentScale.z	*=	m_ScaleZ;

				pParentScale.Normalize();

			// Turns the model's local -Z axis onto the direction as seen in scaled space, eased by
			// the coefficient.
			Quaternion	pTargetRotation	=	Quaternion.FromToRotation( new Vector3( 0, 0, -1f ), pParentScale );;
			m_controlTrans.localRotation	=	Quaternion.Slerp( m_controlTrans.localRotation, pTargetRotation, lerpCoefficient );
		}

		//------------------------------
		//
		//------------------------------
		private	void	moveChangeDirectionForTarget( Vector3 target, float bulletSpd, float lerpCoefficient )
		{
			Vector3		pTargetSpd	=	Vector3.zero;
			calculateMoveSpeedForTarget( ref pTargetSpd, target, bulletSpd, true );

			// Lerp blends whole velocities, so speed and heading both drift toward the target;
			// 0.05 closes 5% of the gap per frame, which makes the rate depend on frame rate.
			m_bulletDirection	=	Vector3.Lerp( m_bulletDirection, pTargetSpd, lerpCoefficient );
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

			float	deltaTime	=	Time.deltaTime;

			switch( m_State )
			{
			case	eAIState.AI_STATE_ACCEL1:
				moveChangeDirectionForTarget( m_bottomTarget, m_bulletSpd, LERP_COEFFICIENT );

				m_lifeTime -= deltaTime;
				if( m_lifeTime < 0 )
				{
					m_lifeTime	=	TurnTime;
					m_State	=	eAIState.AI_STATE_ACCEL2;
				}
				break;

			case	eAIState.AI_STATE_ACCEL2:
				m_accelTime	+=	deltaTime;
				// Linear ramp from BulletDefaultSpd toward BULLET_SPD over
				// AccelerationTimeMax_sec, capped at BULLET_SPD. With BULLET_SPD 40, after 0.5 s
				// the speed is 20 + 20 × 0.5 = 30. With the default of 1, the cap holds the speed
				// at 1 from the first frame.
				m_bulletSpd	=	BulletDefaultSpd + ( BULLET_SPD - BulletDefaultSpd ) * ( m_accelTime / AccelerationTimeMax_sec );
				m_bulletSpd	=	Mathf.Min( m_bulletSpd, BULLET_SPD );

				moveChangeDirectionForTarget( m_turnTarget, m_bulletSpd, TURN_LERP_COEFFICIENT );

				m_lifeTime -= deltaTime;
				if( m_lifeTime < 0 )
				{
					m_lifeTime	=	LIFE_TIME;
					m_State	=	eAIState.AI01_STATE_ACCEL3;
					// Doubles the field itself, so the cap in the third state is twice that of the
					// second for this missile.
					BULLET_SPD	*=	2f;
				}
				break;

			case	eAIState.AI01_STATE_ACCEL3:
				m_accelTime	+=	deltaTime;
				m_bulletSpd	=	BulletDefaultSpd + ( BULLET_SPD - BulletDefaultSpd ) * ( m_accelTime / AccelerationTimeMax_sec );
				m_bulletSpd	=	Mathf.Min( m_bulletSpd, BULLET_SPD );

				moveChangeDirectionForTarget( m_TargetPos, m_bulletSpd, AttackLerpCoefficient );

				m_lifeTime -= deltaTime;
				if( m_lifeTime < 0 )
				{
					DestroyEffect();
				}
				break;
			}

			// Movement is applied after the state step, so a state change takes effect on the same
			// frame.
			m_X		+=	m_bulletDirection.x * deltaTime;
			m_Y		+=	m_bulletDirection.y * deltaTime;
			m_Z		+=	m_bulletDirection.z * deltaTime;

			updateAngle( AngleLerpCoefficient );

			// Below ground the missile drops its bomb, if it has not yet, and disappears.
			if( m_Y < 0 )
			{
				createBomb();
				DestroyEffect();
				return;
			}
			// In the dive state the bomb drops once the missile falls below height 0.8, while the
			// missile keeps flying.
			if( m_State == eAIState.AI01_STATE_ACCEL3 && m_Y < ( 1f - 0.2f ) )
			{
				createBomb();
				return;
			}

			// When the race closes, the missile is removed without a bomb.
			if( m_MakeMap != null && m_MakeMap.IsRaceStatClosing() )
			{
				DestroyEffect();
				return;
			}
		}

		//------------------------
		//
		//------------------------
		private	void	createBomb()
		{
			if( m_createdBomb )
			{
				return;
			}

			m_createdBomb	=	true;

            cChaseBulletE0723 pBomb = new cChaseBulletE0723( m_MakeMap.gameObject );
			if( pBomb == null )
			{
				return;
			}

			pBomb.BOMB_SCALE = BOMB_SCALE;

			// The bomb is placed on the ground at m_TargetPos rather than at the missile's
			// position, parented to the map's transform, with this missile's BOMB_SCALE.
			GameObject	pBombObj	=	pBomb.EntryDirect( m_MakeMap.transform, m_TargetPos.x, 0f, m_TargetPos.z );
			if( pBombObj == null )
			{
				pBomb	=	null;
			}

			if( m_EnemyObj )
			{
				mbChaseEnemy072	pBeh	=	m_EnemyObj.GetComponent<mbChaseEnemy072>();
				if( pBeh )
				{
					// The hit sound plays through the behaviour on m_EnemyObj and is attached to
					// the bomb object, which is null if its entry failed.
					pBeh.PlayAudio( pBeh.SE_HIT_MISSILE, pBombObj );
				}
			}

			// From here the map takes over updating the bomb.
			m_MakeMap.AddBullets( pBomb );
		}

		//-----------------------------------------
		//
		//-----------------------------------------
		public	void	DestroyEffect()
		{
			GameObject.Destroy( m_Object );
			m_Object	=	null;
		}
	}
}
