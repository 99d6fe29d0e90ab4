/*
 * Drives one kind of chase-mode enemy through its whole life. preload loads the prefab templates
 * once into static fields that every instance shares. EntryEnemy instantiates and configures an
 * enemy from its item kind and a target parameter array, and UpdateEnemy runs it each frame.
 * UpdateA steps a private state machine: appear, wait, move toward a target lane and depth, pause,
 * swap lanes and move again, firing one bullet when the move count reaches zero. Damage, lifetime
 * expiry, fence gimmick hits or a missing floor end it, with a fade before EAI_KILL destroys it.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using Rebirth1.Chase;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
	public class cChaseEnemy001 : cChaseEnemy
	{
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne001_001/";
		
		/// <summary>
		/// Once m_Z drops below this depth while moving, the lock-on is destroyed.
		/// </summary>
		private const float LOCKON_POS_Z = 15.0f;
		/// <summary>
		/// EntryEnemy refuses to spawn when there is no floor at this depth, and UpdateA never lets
		/// m_Z go below it.
		/// </summary>
		private const float POS_Z_LIMIT = -10.0f;
		private enum eEAI {
			EAI_NONE,					//なにもしない
			EAI_FALL,					//落下中
			EAI_DEAD,
			EAI_KILL,

			EAI_02_APPEAR,				//攻撃状態.通常弾
			EAI_02_RUN,					//攻撃状態.通常弾
			EAI_02_DECELE1,				//攻撃状態.通常弾
			EAI_02_PAUSE1,				//攻撃状態.通常弾
			EAI_02_DECELE3,				//攻撃状態.通常弾
		};

		/// <summary>
		/// Selects the branch UpdateA runs each frame; m_State is the base-class state that the
		/// guards in ExecDamage and CheckDead test.
		/// </summary>
		private eEAI m_Eai = eEAI.EAI_NONE;

		private mbChaseEnemy001 m_Beh;

		private string BODY_ROOT = "en_001_001_body";

		private float m_Scale = 1.0f;

		/// <summary>
		/// These defaults are overwritten by EntryEnemy for kinds 01 and 02.
		/// </summary>
		private float m_MoveSpeedX = 1f;
		private float m_MoveSpeedZ = 1f;
		private float m_BulletSpeed = 1f;
		private float m_BulletScale = 1f;
		private float m_LifeTime = 100f;

		/// <summary>
		/// Templates shared by all instances; they stay null until preload runs and are cleared
		/// again by unload.
		/// </summary>
		private static GameObject m_Enemy01Org;
		private static GameObject m_HitEffect01Org;
		private static GameObject m_HitEffect02Org;
		private static GameObject m_InEffect00Org;
		private static GameObject m_OutEffect00Org;
		private static GameObject m_ThunderBallStart_00Org;

		/// <summary>
		/// preload runs before anything else so the static templates exist by the time EntryEnemy
		/// instantiates them.
		/// </summary>
		public cChaseEnemy001( GameObject obj ) : base( obj )
		{
			preload();
			m_Anim = null;
			m_EnemyId = 1;
			IllSize = 0;
		}

		/// <summary>
		/// Guards preload so that constructing many enemies loads the templates only once; unload
		/// resets it so the next preload reloads.
		/// </summary>
		private static bool m_Loaded = false;
	    public static void preload() 
	    {
			if ( m_Loaded == false )
			{
				string chasepath = "Assets/ABResources/Chase/";
				m_Enemy01Org = cResources.Load( chasepath + "Enemy/enemy001.prefab" ) as GameObject;	
				m_HitEffect02Org = cResources.Load( chasepath + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab" ) as GameObject;	
				m_InEffect00Org = cResources.Load( chasepath + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeIn_S_00.prefab" ) as GameObject;	
				m_OutEffect00Org = cResources.Load( chasepath + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_S_00.prefab" ) as GameObject;	
				m_ThunderBallStart_00Org = cResources.Load( cChaseEnemy001.EFFPATH + "Eff_ne001_001_ThunderBallStart_00.prefab" ) as GameObject;
				// The bullet class and the behaviour class are loaded with this enemy because
				// UpdateA creates bullets and EntryEnemy reads the behaviour component.
				cChaseBulletE0011.preload();
				mbChaseEnemy001.preload();
				m_Loaded = true;
			}
	    }
		/// <summary>
		/// Clears the shared templates and cascades to the bullet and behaviour classes; a later
		/// constructor call reloads them through preload.
		/// </summary>
		public static void unload() 
		{
			m_Enemy01Org = null;
			m_HitEffect01Org = null;
			m_HitEffect02Org = null;
			m_InEffect00Org = null;
			m_OutEffect00Org = null;
			m_ThunderBallStart_00Org = null;
			cChaseBulletE0011.unload();
			mbChaseEnemy001.unload();
			m_Loaded = false;
	    }

		~cChaseEnemy001()  
		{ 
		}

		/// <summary>
		/// These properties forward to m_Beh, so they can only be read after EntryEnemy has
		/// assigned it; before that they throw NullReferenceException.
		/// </summary>
		private string STATE_DEATH {
			get { return m_Beh.STATE_DEATH; }
		}

		private string STATE_DAMAGE {
			get { return m_Beh.STATE_DAMAGE; }
		}

		private string STATE_ATTACK2 {
			get { return m_Beh.STATE_ATTACK2; }
		}

		private string STATE_ATTACK3 {
			get { return m_Beh.STATE_ATTACK3; }
		}

		private string STATE_ATTACK4 {
			get { return m_Beh.STATE_ATTACK4; }
		}

		private float ATK02_DECELERATION {
			get { return m_Beh.ATK02_DECELERATION; }
		}
		
		private float ATK02_POS_Y {
			get { return m_Beh.ATK02_POS_Y; }
		}

		private float ATK02_POS_Z0 {
			get { return m_Beh.ATK02_POS_Z0; }
		}

		private float ATK02_POS_ZE {
			get { return m_Beh.ATK02_POS_ZE; }
		}

		private float ATK02_OFS_Z {
			get { return m_Beh.ATK02_OFS_Z; }
		}

		private float ATK02_WAIT_1 {
			get { return m_Beh.ATK02_WAIT_1; }
		}

		private float ATK02_WAIT_2 {
			get { return m_Beh.ATK02_WAIT_2; }
		}

		private float ATK02_MOVE_SPDX {
			get { return m_Beh.ATK02_MOVE_SPDX; }
		}

		private float ATK02_MOVE_SPDZ {
			get { return m_Beh.ATK02_MOVE_SPDZ; }
		}
		
		private float DEAD_MOVE_SPD {
			get { return m_Beh.DEAD_MOVE_SPD; }
		}

		private Animator m_Anim;

		private float m_interTimeMax;
		private float m_interTime;

		/// <summary>
		/// Falling speed per delta unit, set to 0.25 when the floor disappears under a moving
		/// enemy.
		/// </summary>
		private float m_Drop = 0.0f;

		/// <summary>
		/// Upper depth bound: past it, a negative Z speed is flipped so the enemy turns back.
		/// </summary>
		private const float ATK02_POS_ZEND = 100.0f;
		/// <summary>
		/// Target depth of the current leg, computed as current Z minus ATK02_OFS_Z times
		/// m_MoveSpeedZ.
		/// </summary>
		private float m_NextZ;
		/// <summary>
		/// The two lanes are swapped after each pause, so the enemy zigzags between them.
		/// </summary>
		private float m_X0;
		private float m_X1;
		private float m_PauseTime;
		/// <summary>
		/// Pauses left before the bullet; it is only decremented while above zero, so a starting
		/// value of 0 never fires.
		/// </summary>
		private int m_MoveCount;

		/// <summary>
		/// Returns null without creating anything when there is no map or no floor at POS_Z_LIMIT.
		/// </summary>
		public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target ) 
		{
			if ( !m_MakeMap ) { return null; }
			if ( !m_MakeMap.ExistFloor( POS_Z_LIMIT ) ) { return null; }
			m_Defense = (long) m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_001_DEFENSE );
			m_IsGroup = group;
			m_Object = null;
			m_Kind = kind;

			// The object is instantiated before the kind switch, which is why the kinds that
			// return null must destroy it.
			m_Object = GameObject.Instantiate( m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation ) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy001>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch ( kind ) 
			{
			case cChaseItem.eItemKind.ENEMY_001_01:
				m_Type = eAIType.AI_PATTERN2;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy001_01";
				m_State = eAIState.AI_STATE_RUN;
				m_Eai = eEAI.EAI_02_APPEAR;
				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer( m_Object, 16 );
				GetObjControl();
				// Lane positions come from a 0–40 scale centred on 20: posX 25 gives m_X = 0.1 * 5
				// = 0.5.
				m_X = m_X0 = 0.1f * ( posX - 20 );
				m_Z = m_MakeMap.GetPlayerOffset() + target[0];
				m_X1 = 0.1f * ( target[1] - 20 );
				// Time values are stored in hundredths: target[2] = 500 gives a lifetime of 5.0,
				// and target[5] = 150 gives a 1.5 pause.
				m_LifeTime = ( target[2] * 0.01f );
				m_MoveSpeedX = 0.1f * ( target[3] );
				m_MoveSpeedZ = 0.1f * ( target[4] );
				m_PauseTime = 0.01f * ( target[5] );
				m_MoveCount = target[6];
				m_BulletSpeed = 0.1f * target[7];
				m_BulletScale = 0.1f * target[8];
				break;
				
			case cChaseItem.eItemKind.ENEMY_001_02:
				m_Type = eAIType.AI_PATTERN2;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy001_02";
				m_State = eAIState.AI_STATE_RUN;
				m_Eai = eEAI.EAI_02_APPEAR;
				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
				m_MakeMap.SetModelLayer( m_Object, 16 );
				GetObjControl();
				// target[0] packs two values: 305 gives m_MoveCount 3 and avv 5, so m_X1 = 3.0.
				m_MoveCount = target[0] / 100;
				avv = target[0] - ( m_MoveCount * 100 );
				m_X = posX - 2.0f;
				m_X0 = m_X;
				m_X1 = avv - 2.0f;
				m_Z = ATK02_POS_Z0;
				m_MoveSpeedX = 1f;
				m_MoveSpeedZ = 1f;
				m_PauseTime = ATK02_WAIT_1;
				m_BulletSpeed = 1f;
				m_BulletScale = 1f;
				break;
				
			// Kinds 03 and 04 return null after the object has already been instantiated, so
			// they destroy it first.
			case cChaseItem.eItemKind.ENEMY_001_03:
				GameObject.Destroy( m_Object );
				return null;
				
			case cChaseItem.eItemKind.ENEMY_001_04:
				GameObject.Destroy( m_Object );
				return null;
				
			default:
				break;
			}

			// Kinds reaching the default case also get this setup, but without the per-kind
			// settings above.
			if( m_Object )
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				SetEntry( delay, "S_body", 0.6f, 0.6f );
				m_Rigidbody2D.mass = 0.1f;
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				// Maps lane X and depth Z into 2D collision space; UpdateA divides by the same
				// factors each frame to read them back.
				m_Collision2D.transform.position = new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f );
				m_Collision2D.layer = 18;
				SetupAlphaShader("dummy", BODY_ROOT );
			}
			return m_Object;
		}

		/// <summary>
		/// Collisions are removed first so no further hits arrive while the enemy fades out.
		/// </summary>
		private void SetDead( cChaseEnemy.eCauseOfDeath deadType )
		{
			SetCollision2D( false );
			RemoveCollision();

			m_CauseOfDeath = deadType;
			// Looping audio is stopped only if the enemy had started running.
			if ( m_Running && m_ObjControl )
			{
				if ( m_ObjControl.audio ){ m_ObjControl.audio.Stop(); }
				m_Running = false;
			}

			// Lifetime expiry only attaches the fade-in effect; it skips the hit sound, the hit
			// and fade-out effects, the life stream, the death animation and ExecDead.
			if ( deadType == eCauseOfDeath.SUICIDE ) 
			{
				GameObject effect = GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				effect.transform.parent = m_Object.transform;
				m_State = eAIState.AI_STATE_DEAD;
				m_Alpha = 1.0f;
				return;
			}
			
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );
			m_State = eAIState.AI_STATE_DEAD;
			m_Alpha = 1.0f;

			GameObject obj = null;
			// A weapon hit skips the knock-hit effect, and a fence hit skips the life stream.
			if ( deadType != eCauseOfDeath.HIT_TO_WEAPON )
			{
				obj = GameObject.Instantiate( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				obj.transform.parent = m_Object.transform;
			}
			obj = GameObject.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
			obj.transform.parent = m_Object.transform;
			if ( deadType != eCauseOfDeath.HIT_TO_FENCE )
			{
				int lifeStreamMaxCnt = (int) m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_001_PARTICLE );
				float limitPoint = cBattleParam.GetLimitPointOfEnemyDead( eChaseEnemy.z001001 );
				EmitLifeStream( m_Object, 0, lifeStreamMaxCnt, limitPoint );
			}
			if( m_Anim )
			{
				m_Anim.SetBool( STATE_DEATH, true );
			}
			ExecDead();
		}

		/// <summary>
		/// Damage is ignored once the enemy is dead; otherwise avt is tested before base.ExecDamage
		/// runs, and the base is called on every non-dead path. A flag of 0 plays the hit sound.
		/// </summary>
		protected override void ExecDamage( long damageValue, int flag ) 
		{ 
			if( m_State == eAIState.AI_STATE_DEAD ) 
			{
				return;
			}
			if ( damageValue <= 0 ) 
			{
				// ダメージ無し
			}
			else if ( avt <= 0 ) 
			{
				avt = 0;
				if ( flag == 0 ) { m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null ); }
				m_State = eAIState.AI_STATE_DEAD;
				m_Eai = eEAI.EAI_DEAD;
				SetFadeIn( false );
				SetDead( eCauseOfDeath.HIT_TO_WEAPON );
				m_Anim.SetBool( STATE_DEATH, true );
				DestroyLockOn();
			}
			else
			{
				if ( flag == 0 ) { m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null ); }
				m_Anim.SetBool( STATE_DAMAGE, true );
			}
			base.ExecDamage( damageValue, flag );
		}
		/// <summary>
		/// Lifetime expiry is checked first and still runs when m_Object is gone; it is skipped
		/// while dead, killed or falling.
		/// </summary>
		private void CheckDead( ) 
		{
			if ( !m_MakeMap ) { return; }
			if ( m_Age > m_LifeTime )
			{
				if ( m_Eai == eEAI.EAI_DEAD || m_Eai == eEAI.EAI_KILL || m_Eai == eEAI.EAI_FALL ) { return; }
				m_State = eAIState.AI_STATE_DEAD;
				m_Eai = eEAI.EAI_DEAD;
				SetFadeIn( false );
				SetDead( eCauseOfDeath.SUICIDE );
				DestroyLockOn();
				return;
			}
			if ( !m_Object ) { return; }
			if ( m_State == eAIState.AI_STATE_DEAD || m_State == eAIState.AI_STATE_KILL ) { return; }
			// The first fence hit that belongs to this enemy (IsChild) kills it and is removed
			// from the shared list, so that hit is consumed.
			ArrayList array = m_MakeMap.GetEnemyFenceHit();
			for ( int i = 0; i < array.Count; i++ )
			{
				GameObject obj = array[i] as GameObject;
				cChaseCollision col = obj.GetComponentInChildren<cChaseCollision>();
				if ( col != null )
				{
					// 仕掛けへの判定がヒットした
					if ( IsChild( obj ) )
					{
						// ターゲットの仕掛け
						setDeadByGimmick();
						array.RemoveAt( i );
						return;
					}
				}
			}
			if ( checkThroughGimmicks() ) 
			{
				//すり抜けて処理ヒットしてしまう仕掛け調査
				setDeadByGimmick();
			}
		}
		/// <summary>
		/// Same kill path as a weapon hit, but with the fence cause, so no life stream is emitted.
		/// </summary>
		private void setDeadByGimmick() 
		{
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT, null );
			m_State = eAIState.AI_STATE_DEAD;
			m_Eai = eEAI.EAI_DEAD;
			SetDead( eCauseOfDeath.HIT_TO_FENCE );
			DestroyLockOn();
			avt = 0;
		}
		/// <summary>
		/// Only lowers the Y direction toward valY at scale per second, and never raises it: y 1.0,
		/// valY 0, scale 2, dt 0.1 gives 0.8.
		/// </summary>
		private void MoveY( float valY, float scale )
		{
			float y = m_Move2D.GetDirectionY();
			if ( y > valY )
			{
				y -= ( Time.deltaTime * scale );
				if ( y <= valY )
				{
					y = valY;
				}
				m_Move2D.SetDirectionY( y );
			}
		}

		/// <summary>
		/// Counts avs down by frame time and plays the charge sound once when it reaches zero.
		/// </summary>
		private void CheckSe1( float deltaTime )
		{
			if ( avs > 0f )
			{
				avs -= deltaTime;
				if ( avs <= 0f )
				{
					avs = 0f;
					m_Beh.PlayAudio( m_Beh.SE_CHARGE, null );
				}
			}
		}

		private void UpdateA( float px, float pz )
		{
			UpdateLockOn();
			
			// Real frame time drives the timers, while the GetDeltaTime factor scales the fade and
			// fall steps.
			float deltaTime = Time.deltaTime;
			float delta=1;
			delta = GetDeltaTime();

			if( m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL ) 
			{
				// If the floor vanishes while the enemy is still appearing, it is removed
				// silently; otherwise it starts falling with collision off.
				if ( m_MakeMap.ExistFloor( m_Z ) == false ) 
				{
					if ( m_Eai == eEAI.EAI_02_APPEAR )
					{
						m_Object.SetActive( false );
						m_State = eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_NONE;
					}
					else
					{
						SetCollision2D( false );
						m_Move2D.SetDirection( 0, -1 );
						m_Eai = eEAI.EAI_FALL;
						m_Drop = 0.25f;
					}
				}
			}
			float laneSize = m_MakeMap.GetLaneSize();
			float scaleY = m_MakeMap.GetCollision2DScaleY();
			// Position is read back from the physics-driven collision object, so the 2D movement,
			// not m_X/m_Z, is the source of truth.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / scaleY;
			if ( m_Z < POS_Z_LIMIT ) { m_Z = POS_Z_LIMIT; }

			switch( m_Eai ) 
			{
			case eEAI.EAI_NONE:		//なにもしない
				break;

			case eEAI.EAI_DEAD:
				m_Move2D.SetDirectionY( DEAD_MOVE_SPD );
				// Alpha drops 0.02 per delta unit, so from 1.0 the fade takes about 50 units
				// before the object is handed to EAI_KILL.
				m_Alpha -= ( 0.02f * delta );
				if ( m_Alpha < 0.0f ) { m_Alpha = 0.0f; }
				if ( m_Alpha == 0.0f )
				{
					m_Object.SetActive( false );
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_KILL;
				}
				break;

			// Lasts one frame: it sets avs to 1 so EAI_02_RUN waits about one second before the
			// first leg.
			case eEAI.EAI_02_APPEAR:
				{
					m_Y = ATK02_POS_Y;
					SetFadeIn( true );
					m_Xadd = 0;
					avs = 1f;
					m_Eai = eEAI.EAI_02_RUN;
					GameObject effect;
					effect = GameObject.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
					effect.transform.parent = m_Object.transform;
				}
				break;

			case eEAI.EAI_02_RUN:
				if ( avs > 0f )
				{
					avs -= deltaTime;
					if ( avs < 0f ) 
					{
						m_Y = ATK02_POS_Y;
						avs = 0;
						m_Eai = eEAI.EAI_02_DECELE1;
						// First leg target: at Z 40 with ATK02_OFS_Z 10 and speed Z 1, m_NextZ is
						// 30.
						m_NextZ = m_Z - ( ATK02_OFS_Z * m_MoveSpeedZ );
						m_Running = true;
						if ( avu )
						{
							avu.SendMessage( "SetVisible", true );
						}
					}
				}
				CheckDead();
				break;

			case eEAI.EAI_02_DECELE1:
				Move2D.SetTargetEnemy( m_X1, m_NextZ, m_MoveSpeedX * ATK02_MOVE_SPDX, m_MoveSpeedZ * ATK02_MOVE_SPDZ );
				// Arrival is tested within 0.1 in the direction of travel, so a negative Z speed
				// checks from the other side.
				if ( ( m_Z < m_NextZ + 0.1f && m_MoveSpeedZ > 0.0f ) || 
					 ( m_Z > m_NextZ - 0.1f && m_MoveSpeedZ < 0.0f ) ) 
				{
					m_Move2D.SetDirection( 0, 0 );
					m_Eai = eEAI.EAI_02_PAUSE1;
					avs = m_PauseTime;
				}
				if ( m_Z < LOCKON_POS_Z ) 
				{
					DestroyLockOn();
				}
				if ( m_Z > ATK02_POS_ZEND && m_MoveSpeedZ < 0.0f ) 
				{
					m_MoveSpeedZ = -m_MoveSpeedZ;
				}
				// Passing ATK02_POS_ZE removes the enemy without death effects.
				if ( m_Z < ATK02_POS_ZE ) 
				{
					m_Object.SetActive( false );
					m_Eai = eEAI.EAI_KILL;
				}
				CheckDead();
				break;
				
			case eEAI.EAI_02_PAUSE1:
				if ( avs > 0f )
				{
					float prevTime = avs;
					avs -= deltaTime;
					// The attack animation and effect fire once, when the timer crosses
					// ATK02_WAIT_2, and only in the pause just before the bullet: with m_MoveCount
					// 2, the first pause leaves 1, and the second animates and then fires.
					if ( prevTime >= ATK02_WAIT_2 && avs < ATK02_WAIT_2 )
					{
						if ( m_MoveCount == 1 )
						{
							m_Anim.SetTrigger( STATE_ATTACK2 );
							GameObject effect = GameObject.Instantiate( m_ThunderBallStart_00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
							effect.transform.parent = m_Object.transform;
						}
					}
					if ( avs < 0f )
					{
						m_Eai = eEAI.EAI_02_DECELE1;
						m_NextZ = m_Z - ( ATK02_OFS_Z * m_MoveSpeedZ );
						float xwork = m_X1;
						m_X1 = m_X0;
						m_X0 = xwork;
						if ( m_MoveCount > 0 )
						{
							m_MoveCount--;
							if ( m_MoveCount == 0 )
							{
								// The bullet starts at the enemy's current position and is
								// registered with the map only if EntryDirect returned an object.
								cChaseBulletE0011 enemy = new cChaseBulletE0011( ( m_MakeMap.gameObject ) );
								if ( enemy != null )
								{
									enemy.SPEED_DECELERATION = ATK02_DECELERATION;
									GameObject eobj = enemy.EntryDirect( m_MakeMap.gameObject.transform, m_X, m_Y, m_Z, m_BulletSpeed, m_BulletScale );
									if ( eobj == null ) 
									{
										enemy = null;
									}
									else
									{
										m_Beh.PlayAudio( m_Beh.SE_THUNDER_BULLET, eobj );
										m_MakeMap.AddBullets( enemy );
									}
								}
							}
						}
					}
				}
				CheckDead();
				break;

			// Final cleanup; state NONE leaves nothing for later frames to do.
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
				m_Y -= ( m_Drop * delta );
				// Because m_Z is clamped at POS_Z_LIMIT, this -5 threshold can still be reached
				// while falling.
				if ( m_Z < -5.0f ) 
				{ 
					m_Object.SetActive( false );
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_KILL;
				}
				break;
			}
		}

		/// <summary>
		/// CheckDead runs every frame here, before the appear wait, and again inside several
		/// UpdateA branches.
		/// </summary>
		public override void UpdateEnemy( float px, float pz )
		{
			base.UpdateEnemy( px, pz );
			CheckDead();

			if ( m_AppearWait > 0.0f )
			{
				// The appear wait only counts down while the race is running; when it runs out,
				// the renderer is switched on.
				if ( m_MakeMap.IsRaceStatRace() ){ m_AppearWait -= Time.deltaTime; }
				if ( m_AppearWait < 0.0f ) 
				{ 
					m_AppearWait = 0f;
					SetRenderer( true ); 
				}
				else { return; }
			}
			if ( UpdateAge() ) { return; }
			// All four pattern types share the same UpdateA state machine.
			switch( m_Type )
			{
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
	}
}
