/*
 * Drives one kind of chase-stage enemy: static preload caches its prefab, a fade effect and the
 * assets of related bullet and behaviour classes, then EntryEnemy instantiates the prefab and
 * configures its mbChaseEnemy025 behaviour from the stage item kind and a parameter array. Each
 * frame UpdateEnemy waits out the appearance delay, runs the UpdateA state machine, spins the
 * tires and copies the position back from the behaviour. The behaviour component owns the
 * movement, and this class reads its m_X, m_Y and m_Z every frame. Damage, the lifetime limit and
 * fence hits all lead to SetDead, after which the object fades out, is deactivated and is finally
 * destroyed.
 */
using System.Collections;
using UnityEngine;
using Rebirth1.Chase;

public class cChaseEnemy025 : cChaseEnemy
{
	public enum eEAI : int
	{
		EAI_NONE = 0,		//!< なし
		EAI_FALL = 1, // 落下中
		EAI_DEAD = 2, // 死亡
		EAI_KILL = 3, // 強制削除
		/// <summary>
		/// Takes the implicit value 4, following EAI_KILL.
		/// </summary>
		EAI_01_RUN,
	};
	private	const	float	TireRadius = 0.6f;	// 車輪半径 (1.8/2.0*0.6=0.54) 1.8=接地の大きさ
	/// <summary>
	/// Degrees per radian; UpdateEnemy uses a third of it as the per-frame tire step.
	/// </summary>
	private	const	float	RADIAN2DEGREE	= 57.29576f;

	private	const float
			BOSS_MASS = 2.0f;
	private	const	float
			JUMP_WAIT_TIME = 0.5f,
			SLIDE_WAIT_TIME1 = 1.1f;

	static	private	bool m_Loaded = false;
	static	private	GameObject m_Enemy01Org = null;

	public	eEAI	m_Eai;
	private	bool	m_BigJump;
	private	float	m_SlideCountWait1,
					m_JumpCountWait1;
	private	cChaseShadow	m_ChaseBossShadow;
	private	float	m_ChaseBossShadowRate;

	private	GameObject	m_body;
	private	GameObject	m_FrontTireObj;
	private	GameObject	m_RearTireObj;
	private	float	m_TireAngle;

	public	cChaseEnemy025( GameObject obj ) : base( obj )
	{
		preload();

		m_SlideCountWait1 = 0.0f;
		m_JumpCountWait1 = 0.0f;
		m_BigJump = false;
		m_body = null;
		m_Z = 0.0f;
		m_EnemyId = 25;
	}
	private	float	m_LifeTime = 1000f;	// 被害安定化のため寿命をもたせる?
	private	string	BODY_ROOT = "bi_002_009_body";

	private	mbChaseEnemy025		m_Beh;

	private	static	GameObject	m_InEffect00Org = null;
	/// <summary>
	/// The static m_Loaded flag makes this load only once, however many enemies are built, until
	/// unload resets it.
	/// </summary>
	public	static	void	preload()
	{
		if( !m_Loaded ) {
			Logger.info( "cChaseEnemy025 preload" );
			string prefix = "Assets/ABResources/Chase/";
			m_Enemy01Org = Rebirth1.Sys.cResources.Load( "Assets/ABResources/Chase/Enemy/enemy025.prefab" ) as GameObject;
			m_InEffect00Org = Rebirth1.Sys.cResources.Load( prefix + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeIn_M_00.prefab" ) as GameObject;
			cChaseBulletE0251.preload();
			cChaseBulletE0252.preload();
			cChaseBulletE0253.preload();
			cChaseBulletE0255.preload();
			mbChaseEnemy025.preload();
			m_Loaded = true;
		}
	}
	public	static	void	unload()
	{
		m_Enemy01Org = null;
		cChaseBulletE0251.unload();
		cChaseBulletE0252.unload();
		cChaseBulletE0253.unload();
		cChaseBulletE0255.unload();
		mbChaseEnemy025.unload();
		m_Loaded = false;
	}

	// デストラクタ
	~cChaseEnemy025()
	{
	}

	// Use this for initialization
	public	override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target )
	{
		// Without a map the stage parameters and player offset can't be read, so no object is
		// created.
		if( m_MakeMap == null ) {
			return null;
		}
		// Only the four ENEMY_025 kinds are accepted; any other kind returns null before anything
		// is instantiated.
		bool useEnemy = (kind == cChaseItem.eItemKind.ENEMY_025_01) ||
						(kind == cChaseItem.eItemKind.ENEMY_025_02) ||
						(kind == cChaseItem.eItemKind.ENEMY_025_03) ||
						(kind == cChaseItem.eItemKind.ENEMY_025_04);
		if( !useEnemy ) {
			return	null;
		}
		m_Defense = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_025_DEFENSE );
		m_Attribute = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_025_ATTRIBUTE );
		m_Attribute2 = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_025_ATTRIBUTE2 );

		m_IsGroup = group;

		m_Object = null;

		m_Kind = kind;
		m_Type = eAIType.AI_PATTERN1;

		m_Object = (GameObject)Object.Instantiate( m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation );
		Rebirth1.Map.cMap.SetReflection(m_Object);

		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy025>();
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;
		// target holds integer map data scaled into floats, and its needed length depends on the
		// kind: indices up to 6 for _01, 7 for _02 and 2 for _03 and _04. For example, posX 25
		// gives m_X = (25-20)*0.1 = 0.5, and target[0] 30 places m_Z at the player offset plus 10.
		switch( kind ) {
		case cChaseItem.eItemKind.ENEMY_025_01:
			m_X = (posX - 20.0f) * 0.1f;
			m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f/0.3f;
			m_Beh.ATK5_MOVE_SPEED1 = target[1] * 0.1f;
			m_Beh.ATK5_MOVE_SPEED_X = target[2] * 0.1f;
			m_Beh.ATK5_MOVE_SPEED_Z = target[3] * 0.1f;
			m_Beh.ATK5_FIRE_TIME = target[4] * 0.01f;
			// A zero or negative entry is raised to 1, so the wait is at least 0.01.
			m_Beh.ATK1_BLOW_WAIT = ((target[5] <= 0 ? 1 : target[5])) * 0.01f;
			m_Beh.ATK1_BLOW_SPEED2 = target[6] * 0.1f;
			m_Beh.ATK5_MOVE_SPEED2 = target[1] * 0.1f;
			break;
		case cChaseItem.eItemKind.ENEMY_025_02:
			m_X = (posX - 20.0f) * 0.1f;
			m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f/0.3f;
			m_Beh.ATK5_MOVE_SPEED1 = target[1] * 0.1f;
			m_Beh.ATK5_MOVE_SPEED_X = target[2] * 0.1f;
			m_Beh.ATK5_MOVE_SPEED_Z = target[3] * 0.1f;
			m_Beh.ATK5_FIRE_TIME = target[4] * 0.01f;
			m_Beh.ATK5_FIRE_DISTANCE = target[5] * 0.1f;
			// The fire angle is forced to at least 1, so an entry of 0 becomes 1.
			m_Beh.ATK5_FIRE_ANGLE = Mathf.Max( target[6], 1 );
			m_Beh.ATK5_MOVE_SPEED2 = target[7] * 0.1f;
			break;
		case cChaseItem.eItemKind.ENEMY_025_03:
			m_X = (posX - 20.0f) * 0.1f;
			m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f/0.3f;
			// Non-positive times fall back to 1, giving 0.01.
			m_Beh.ATK3_MOVE_TIME1 = (target[1] > 0 ? target[1] : 1) * 0.01f;
			m_Beh.ATK3_MOVE_TIME2 = (target[2] > 0 ? target[2] : 1) * 0.01f;
			break;
		case cChaseItem.eItemKind.ENEMY_025_04:
			m_X = (posX - 20.0f) * 0.1f;
			m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f/0.3f;
			m_Beh.ATK4_MOVE_TIME = (target[1] > 0 ? target[1] : 1) * 0.01f;
			m_Beh.ATK4_ATTACK_TIME = (target[2] > 0 ? target[2] : 1) * 0.01f;
			break;
		}
		m_Object.transform.parent = parent;
		m_ChaseBossShadow = m_Object.GetComponentInChildren<cChaseShadow>();
		m_ChaseBossShadowRate = m_ChaseBossShadow.m_RateYmax;

		cPlayerBehaviour[] behaviours = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
		foreach( cPlayerBehaviour a in behaviours ) {
			a.m_PlayerID = 1;
		}

		// Finds the parts by child name: the signal object serves as both emitter and signal,
		// while the body and the two tires are matched against names the behaviour supplies.
		Transform[] transforms = m_Object.GetComponentsInChildren<Transform>();
		foreach( Transform a in transforms ) {
			if( a.name == "signal" ) {
				m_Emitter = a.gameObject;
				m_Signal = a.gameObject;
			} else if( a.name == m_Beh.BIKE_BODY_NAME ) {
				m_body = a.gameObject;
			} else if( a.name == "body_core" ) {
				;
			} else if( a.name == m_Beh.FRONT_TIRE ) {
				m_FrontTireObj = a.gameObject;
			} else if( a.name == m_Beh.REAR_TIRE ) {
				m_RearTireObj = a.gameObject;
			}
		}

		SetEntry( 0, "control", new Vector3( 0.0f, 1.0f, 0.0f ), 0.7f, 2.1f, false );
		m_Rigidbody2D.mass = 1.0f;
		m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
		m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

		// Maps lane units to 2D collision space. X is scaled by the lane size and Z by the map's
		// collision Y scale.
		m_Collision2D.transform.position = new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0f );
		m_Collision2D.layer = 18;

		SetupAlphaShader( "dummy", BODY_ROOT );
		m_MakeMap.SetCollisionLayer( m_Object, -1,
											 RigidbodyInterpolation.Interpolate,
											 CollisionDetectionMode.Continuous );
		m_MakeMap.SetModelLayer( m_Object, 16 );	// Chase
		m_ObjControl = null;
		GetObjControl();

		// Hands the starting position to the behaviour, which moves it from here on; UpdateEnemy
		// reads it back.
		m_Beh.m_X = m_X;
		m_Beh.m_Z = m_Z;

		m_Eai = eEAI.EAI_01_RUN;

		return	m_Object;
	}

	private	void	SetDead( eCauseOfDeath deadType )
	{
		// Turns collision off first so that a dying enemy takes no further hits while it fades.
		SetCollision2D( false );
		RemoveCollision();
		m_CauseOfDeath = deadType;
		// 実行中ならば、SEを止める
		if( m_Running && m_ObjControl != null ) {
			if( m_ObjControl.audio != null ) {
				m_ObjControl.audio.Stop();
			}
			m_Running = false;
		}

		// A suicide (lifetime expiry) only spawns the fade effect under the object and sets the
		// state; m_Eai is expected to have been set to EAI_DEAD by the caller.
		if( deadType == eCauseOfDeath.SUICIDE ) {
			// 自然消滅
			GameObject a = GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
			a.transform.parent = m_Object.transform;

			m_State = eAIState.AI_STATE_DEAD;
			m_Alpha = 1.0f;
		} else {
			// 撃破された
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
			m_HP = 0;
			m_State = eAIState.AI_STATE_DEAD;
			m_Eai = eEAI.EAI_DEAD;
			m_Alpha = 1.0f;
			// A fence crash gives no life stream; weapon kills emit one sized by the stage
			// parameters.
			if( deadType != eCauseOfDeath.HIT_TO_FENCE ) {
				int life = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_025_PARTICLE );
				int energy = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_025_ENERGY );
				EmitLifeStream( m_Object, 0.0f, life, energy );
			}
			// The death animation side follows the sign of m_X: negative plays the left version.
			m_Beh.SetAnimTrigger( m_X < 0.0f ? m_Beh.STATE_DEATH_L : m_Beh.STATE_DEATH_R );
			ExecDead();
		}
	}

	protected	override void	ExecDamage( long damageValue )
	{
		// Hits on an already dead enemy are dropped entirely, including the base call.
		if( m_State == eAIState.AI_STATE_DEAD ||
			m_Eai == eEAI.EAI_DEAD ) {
			return;
		}
		if( damageValue <= 0 ) {
			;
		} else if( m_HP <= 0L ) {
			m_HP = 0;
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
			m_State = eAIState.AI_STATE_DEAD;
			m_Eai = eEAI.EAI_DEAD;
			SetDead( eCauseOfDeath.HIT_TO_WEAPON );
			if( si != null ) {
				si.SendMessage( "SetGauge", 0.0f );
			}
			DestroyLockOn();
		} else {
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
			if( m_MakeMap.GetPlayerX() < m_X ) {
				m_Beh.SetAnimBool( m_Beh.STATE_DAMAGE_R, true );
			} else {
				m_Beh.SetAnimBool( m_Beh.STATE_DAMAGE_L, true );
			}
			if( si != null ) {
				si.SendMessage( "SetGauge", (float)m_HP / (float)m_MaxHP );
			}
			// After a non-lethal hit, disables the BoxCollider on every cChaseCollision child in
			// layer 11.
			cChaseCollision[] cols = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach( cChaseCollision c in cols ) {
				if( c.gameObject.layer == 11 ) {
					BoxCollider b = c.gameObject.GetComponent<BoxCollider>();
					if( b ) {
						b.enabled = false;
					}
				}
			}
		}

		base.ExecDamage( damageValue );
	}

	// 死亡調査
	private	void	CheckDead()
	{
		if( m_MakeMap == null ) {
			return;
		}

		// 寿命 #12753 最大時間をとって、長寿命のものが残らないようにする。
		if( m_Kind == cChaseItem.eItemKind.ENEMY_025_01 ) {
			m_Age += Time.deltaTime;
			if( m_Age > m_LifeTime ) {
				m_State = eAIState.AI_STATE_DEAD;
				m_Eai = eEAI.EAI_DEAD;
				SetFadeIn( false );
				SetDead( eCauseOfDeath.SUICIDE );
				DestroyLockOn();
				return;
			}
		}

		// 高速道路のポストに衝突？
		ArrayList m_FenceHitList = m_MakeMap.GetEnemyFenceHit();
		// Each fence hit reported by the map is checked against this enemy's own children with
		// IsChild; the first match kills it with HIT_TO_FENCE.
		for( int i=0; i<m_FenceHitList.Count; i++ ) {
			GameObject t = (GameObject)m_FenceHitList[i];
			cChaseCollision	c = t.GetComponentInChildren<cChaseCollision>();
			if( c != null ) {
				if( IsChild( t ) ) {
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
					m_State = eAIState.AI_STATE_DEAD;
					m_Eai = eEAI.EAI_DEAD;
					SetDead( eCauseOfDeath.HIT_TO_FENCE );
					DestroyLockOn();
					return;
				}
			}
		}
	}

	private	void	UpdateA( float px, float pz )
	{
		UpdateLockOn();

		float delta = Time.deltaTime;
		// spdRate scales the per-frame fade and fall steps, while delta is left unused.
		float spdRate = GetDeltaTime();

		switch( m_Eai ) {
		case eEAI.EAI_NONE:
			break;
		case eEAI.EAI_01_RUN:
			CheckDead();
			break;
		case eEAI.EAI_DEAD:
			// From alpha 1.0 at spdRate 1, this takes 50 frames to reach 0. The clamp below makes
			// the exact comparison with 0 reliable.
			m_Alpha -= 0.02f * spdRate;
			if( m_Alpha < 0.0f ) {
				m_Alpha = 0.0f;
			}
			if( m_Alpha == 0.0f ) {
				m_Object.SetActive( false );
				m_State = eAIState.AI_STATE_KILL;
				m_Eai = eEAI.EAI_KILL;
			}
			break;
		// Runs one frame after deactivation: it releases the object, lock-on and collision, then
		// rests in EAI_NONE, where nothing more happens.
		case eEAI.EAI_KILL:
			SeSuccession();
			DestroyLockOn();
			GameObject.Destroy( m_Object );
			m_Object = null;
			m_ObjControl = null;
			DestroyCollision();
			m_State = eAIState.AI_STATE_NONE;
			m_Eai = eEAI.EAI_NONE;
			break;
		case eEAI.EAI_FALL:
			m_Y -= 0.25f * spdRate;
			// The fall lowers m_Y, but ending it depends on m_Z dropping below -5.
			if( m_Z < -5.0f ) {
				m_Object.SetActive( false );
				m_State = eAIState.AI_STATE_KILL;
				m_Eai = eEAI.EAI_KILL;
			}
			break;
		}
	}

	// Update is called once per frame
	public	override void UpdateEnemy( float px, float pz )
	{
		if( m_MakeMap == null ) {
			return;
		}
		base.UpdateEnemy( px, pz );

		// 待機中
		if( m_AppearWait > 0.0f ) {
			if( m_MakeMap.IsRaceStatRace() ) {
				m_AppearWait -= Time.deltaTime;
			}
			if( m_AppearWait < 0.0f ) {
				m_AppearWait = 0.0f;
				SetRenderer( true );
			} else {
				return;
			}
		}

		// レースモードかHPが0なら、動きを実行
		if( m_MakeMap.IsRaceStatRace() || m_HP == 0 ) {
			switch( m_Type ) {
			case eAIType.AI_NONE:
				break;
			case eAIType.AI_PATTERN1:
			case eAIType.AI_PATTERN2:
			case eAIType.AI_PATTERN3:
			case eAIType.AI_PATTERN4:
				UpdateA( px, pz );
				break;
			}
		}

		// 車輪を回転する
		if( m_FrontTireObj != null ) {
			m_FrontTireObj.transform.localRotation = Quaternion.Euler( m_TireAngle, 0.0f, 0.0f );
		}
		if( m_RearTireObj != null ) {
			m_RearTireObj.transform.localRotation = Quaternion.Euler( m_TireAngle, 0.0f, 0.0f );
		}
		// The step is about 19.1 degrees per frame, not scaled by time, and wraps back below 360.
		m_TireAngle += RADIAN2DEGREE / 3.0f;
		if( m_TireAngle >= 360.0f ) {
			m_TireAngle -= 360.0f;
		}

		// 座標の反映
		m_X = m_Beh.m_X;
		// The behaviour's position overwrites this object's every frame, so any change to m_X, m_Y
		// or m_Z made above does not last.
		m_Y = m_Beh.m_Y;
		m_Z = m_Beh.m_Z;
	}
}
