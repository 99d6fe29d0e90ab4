/*
 * Runs a helicopter-style chase enemy with three behaviours, chosen by item kind in EntryEnemy.
 * ENEMY_005_01 and _03 fly forward from behind, slide toward the player's lane and drop a volley
 * of shells; ENEMY_005_02 starts at Z 40, descends from height and then joins that same shelling
 * sequence; ENEMY_005_04 charges forward, rises and dives at a target lane with a drill attack.
 * Prefabs are shared statics loaded once by preload, and each instance gets its tuning values from
 * the mbChaseEnemy005 component found in EntryEnemy. Every frame UpdateEnemy waits out the appear
 * delay and the age check, then UpdateA reads X and Z back from the 2D physics body and advances
 * the eEAI state machine. Weapon hits reach ExecDamage through CheckDead, and death runs EAI_DEAD,
 * EAI_DEAD2 and EAI_KILL in that order, ending with the object destroyed.
 */
using System.Collections;
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//****************************************************************************
	//敵（回転翼）
	//****************************************************************************
	public class cChaseEnemy005 : cChaseEnemy
	{
		/// <summary>
		/// Each value is cast to int and used as an index into m_AudioClip.m_AudioClip, so it must
		/// match the position of its clip in that array on the prefab.
		/// </summary>
		private enum eACID 
		{
			SE_HELI_FLY			= 0,	//プロペラ音
			SE_HELI_ALERT		= 1,	//アラート音
			SE_HELI_SHELLING	= 2,	//爆撃音
			SE_HELI_HIT			= 3,	//（物理）着弾・地面に埋まってしまった時の音
			SE_HELI_EXPLOSION	= 4,	//着弾音、墜落音など
			SE_HELI_DRILLATTACK_LOOP = 5,	//ドリルアタック音
			SE_SWORD_HIT = 6,	//剣に当たったときの音
		}
		
		/// <summary>
		/// Per-instance AI step driven by UpdateA. EAI_02_APPEAR and EAI_02_MOVE1 hand over to
		/// EAI_01_MOVE2, so the 02 kind shares the shooting steps once its descent ends.
		/// </summary>
		private enum eEAI	//EnemyAI
		{
			EAI_NONE			= 0,
			EAI_FALL			= 1,
			//死亡
			EAI_DEAD			= 2,
			EAI_DEAD2			= 3,
			EAI_KILL			= 4,

			//========================
			//弾撃ち個体
			EAI_01_APPEAR		= 5,
			EAI_01_MOVE1		= 6,
			EAI_01_MOVE2		= 7,
			EAI_01_ATTACK1		= 8,
			EAI_01_ATTACK2		= 9,
			EAI_01_ATTACK3		= 10,
			EAI_01_ATTACK4		= 11,
			EAI_01_DECELE		= 12,

			//======================
			//弾撃ち個体出現時に生成したもの
			EAI_02_APPEAR		= 13,
			EAI_02_MOVE1		= 14,
			EAI_02_MOVE2		= 15,
			EAI_02_ATTACK1		= 16,
			EAI_02_ATTACK2		= 17,
			EAI_02_ATTACK3		= 18,
			EAI_02_ATTACK4		= 19,
			EAI_02_DECELE		= 20,
			
			//======================
			//Ｚ軸移動中攻撃しない個体
			EAI_03_APPEAR		= 21,
			EAI_03_MOVE1		= 22,
			EAI_03_MOVE2		= 23,
			EAI_03_MOVE3		= 24,
			EAI_03_ATTACK1		= 25,
			EAI_03_ATTACK2		= 26,
			EAI_03_DECELE		= 27,
		}
		
		/// <summary>
		/// Spawn Z for the 01, 03 and 04 kinds, and also the lower clamp that UpdateA applies to
		/// m_Z every frame.
		/// </summary>
		private const float POS_Z_LIMIT= -10.0f;
		private eEAI m_Eai;
		private mbChaseEnemy005 m_Beh;
		
		/// <summary>
		/// These prefabs are shared by all instances; preload fills them, unload clears them, and
		/// instances Instantiate copies from them.
		/// </summary>
		private static GameObject m_EnemyOrg = null;
		private static GameObject m_HitEffect01Org = null;
		private static GameObject m_OutEffect00Org = null;
		private static GameObject m_OutEffect01Org = null;
		private static GameObject m_Attack_00Org = null;	//弾
		private static GameObject m_MuzzleFlashOrg = null;
		private static GameObject m_AttackSpotOrg = null;
		
		/// <summary>
		/// Countdown between shells in EAI_01_ATTACK3, reset to ATTACK_BOMB_WAIT after each shot.
		/// </summary>
		private float m_BombWait = 0.0f;
		/// <summary>
		/// X at the end of the previous UpdateA, used by UpdateX to tell whether the target X was
		/// crossed this frame.
		/// </summary>
		private float m_OldX =0;
		/// <summary>
		/// Forward speed of the drill kind, set to DRILL_ATTACK_MOVE_SPEED1 on appear and eased
		/// toward DRILL_ATTACK_MOVE_SPEED2 in EAI_03_MOVE2.
		/// </summary>
		private float m_SpeedZ = 0.0f;
		/// <summary>
		/// Counts down from 3 to 0 during shelling, which gives four shells; it also picks which
		/// player base each shell is attached to.
		/// </summary>
		private int m_BombIndex= 0;
		/// <summary>
		/// Lane X chosen when the drill starts; it fixes the sideways speed of the dive.
		/// </summary>
		private float m_TargetX = 0.0f;
		
		private string BODY_ROOT = "mdl_all";

		private static bool m_Loaded = false;
		private Animator m_Anim = null;
		private float m_Direction = 0.0f;
		private cChaseAudioClip m_AudioClip;
		
		/// <summary>
		/// These properties read through m_Beh, so they are only valid after EntryEnemy has found
		/// the mbChaseEnemy005 component on the new instance.
		/// </summary>
		private string STATE_DEATH{ get { return m_Beh.STATE_DEATH; } }
		private string STATE_DIRECTION{ get { return m_Beh.STATE_DIRECTION; } }
		private string STATE_DAMAGE{ get { return m_Beh.STATE_DAMAGE; } }
		private string STATE_ATTACK1{ get { return m_Beh.STATE_ATTACK1; } }
		private string STATE_ATTACK2{ get { return m_Beh.STATE_ATTACK2; } }
		private string STATE_ATTACK2_DIRECTION{ get { return m_Beh.STATE_ATTACK2_DIRECTION; } }
		private float ATK01_DECELERATION{ get { return m_Beh.ATK01_DECELERATION; } }
		private float ATK02_DECELERATION{ get { return m_Beh.ATK02_DECELERATION; } }
		private float LOCKON_ZPOS{ get { return m_Beh.LOCKON_ZPOS; } }
		private float DEAD_Y0{ get { return m_Beh.DEAD_Y0; } }
		private float DEAD_Y{ get { return m_Beh.DEAD_Y; } }
		private float AFTER_SHELLING_WAIT{ get { return m_Beh.AFTER_SHELLING_WAIT; } }	//回避していいよタイミング
		private float DRILL_ATTACK_MOVE_POS1{ get { return m_Beh.DRILL_ATTACK_MOVE_POS1; } }	//ドリル開始までの移動パワーアップの場所
		private float DRILL_ATTACK_MOVE_POS2{ get { return m_Beh.DRILL_ATTACK_MOVE_POS2; } }	//ドリル開始の場所
		private float DRILL_ATTACK_MOVE_SPEED1{ get { return m_Beh.DRILL_ATTACK_MOVE_SPEED1; } }	//ドリル到達までの移動の速さ
		private float DRILL_ATTACK_MOVE_SPEED2{ get { return m_Beh.DRILL_ATTACK_MOVE_SPEED2; } }	//ドリルに入る直前の移動の速さ
		private float DRILL_ATTACK_WAIT_TIME{ get { return m_Beh.DRILL_ATTACK_WAIT_TIME; } }	//ドリル開始ギリギリに回避するために調整開始する待ち時間
		private float DRILL_ATTACK_Y1{ get { return m_Beh.DRILL_ATTACK_Y1; } }	//ドリルの当たり判定が発生するY座標
		private float DRILL_ATTACK_SPEED_Y1{ get { return m_Beh.DRILL_ATTACK_SPEED_Y1; } }	//ヘリが潜っていくスピード
		private float DRILL_ATTACK_Y2{ get { return m_Beh.DRILL_ATTACK_Y2; } }	//ヘリが最も深く潜った時のY座標
		private float DRILL_ATTACK_SPEED_Y2{ get { return m_Beh.DRILL_ATTACK_SPEED_Y2; } }	//ヘリが最も深く潜るまでのスピード
		private float DRILL_ATTACK_SPEED_X{ get { return m_Beh.DRILL_ATTACK_SPEED_X; } }	//ヘリがスピードを上げていくX方向の速さ
		private float DRILL_ATTACK_ANGLE_SCALE{ get { return m_Beh.DRILL_ATTACK_ANGLE_SCALE; } }	//ドリルを左右どちらに角度を付けるか
		private float ATTACK_BOMB_WAIT{ get { return m_Beh.ATTACK_BOMB_WAIT; } }	//1発撃ってから次の1発まで時間調整、この時間が短いと1発目にプレイヤーの位置を見ながら 2発目以降は前の位置にとんでくる
		private float LANE_X_SIZE{ get { return m_Beh.LANE_X_SIZE; } }	//レーン分
		private float MOVE_X_SPEED{ get { return m_Beh.MOVE_X_SPEED; } }	//そうかの移動スピード

		public	static void	preload()
		{
			// m_Loaded makes repeat calls cheap. The constructor calls this for every instance, so
			// after unload the next construction reloads the prefabs.
			if( m_Loaded == false )
			{
				string abName = "Assets/ABResources/Chase/";
				//オブジェクト
				m_EnemyOrg = cResources.Load( abName + "Enemy/enemy005.prefab", typeof( GameObject ) ) as GameObject;
				//生成
				m_OutEffect00Org = cResources.Load( abName + "Effect/HeliGunner/Eff_HeliAttack_Death_00.prefab", typeof( GameObject ) ) as GameObject;
				m_OutEffect01Org = cResources.Load( abName + "Effect/HeliGunner/Eff_HeliAttack_Death_Durst_Demo00.prefab", typeof( GameObject ) ) as GameObject;
				m_Attack_00Org = cResources.Load( abName + "Effect/HeliGunner/Eff_HeliAttack_00.prefab", typeof( GameObject ) ) as GameObject;
				m_MuzzleFlashOrg = cResources.Load( abName + "Effect/HeliGunner/Eff_HeliAttack_MuzzleFlash_00.prefab", typeof( GameObject ) ) as GameObject;
				m_AttackSpotOrg = cResources.Load( abName + "Effect/HeliGunner/Eff_HeliAttackSpot_00.prefab", typeof( GameObject ) ) as GameObject;
				m_Loaded = true;
			}
		}
		
		/// <summary>
		/// Drops the shared prefab references and clears m_Loaded, so the next preload loads them
		/// again.
		/// </summary>
		public	static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect01Org = null;
			m_OutEffect00Org = null;
			m_OutEffect01Org = null;
			m_Attack_00Org = null;
			m_MuzzleFlashOrg = null;
			m_AttackSpotOrg = null;
			m_Loaded = false ;
		}
		
		/// <summary>
		/// Base setup only. No object exists until EntryEnemy instantiates one.
		/// </summary>
		public cChaseEnemy005( GameObject obj ) : base( obj )
		{
			preload();
			m_Alpha = 1.0f;
			m_Anim = null;
			m_Earth = false;
			m_EnemyId = 5;
			QuakeCancel = true;
			IllSize = 1;
		}
		
		~cChaseEnemy005()
		{
		}
		
		public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target )
		{
			// Returns null without creating anything when there is no map, or when the spawn row
			// has no floor. Any kind not listed below also leaves m_Object null, skips the setup
			// block and returns null.
			if( m_MakeMap == null )
			{
				return null;
			}

			m_Defense = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_005_DEFENSE );
			m_IsGroup = group;
			m_Object = null;
			m_Kind = kind;
			// target must have at least one element. In the drill steps a value of -1 means follow
			// the player's lane; any other value is a lane index shifted by 2 in the same way as
			// posX.
			avv = target[0];
			switch( kind )
			{
				case cChaseItem.eItemKind.ENEMY_005_01:
				case cChaseItem.eItemKind.ENEMY_005_03:
					// With no floor at the spawn row the entry is held back by returning null, and
					// no object is created.
					if( m_MakeMap.ExistFloor( POS_Z_LIMIT ) == false )	//落とし穴ブロック消えた行
					{
						//保留
						return null;
					}
					m_Type = eAIType.AI_PATTERN4;
					m_Object = Object.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy005>();
					m_Object.transform.parent = parent;
					m_Object.name = kind.ToString();
					m_State = cChaseEnemy.eAIState.AI_STATE_RUN;

					m_Eai = eEAI.EAI_01_APPEAR;
					// Shifts the lane index by 2, so posX 0 gives m_X -2 and posX 2 gives m_X 0.
					// The body is then placed from this value below.
					m_X = posX - 2;
					m_Z = POS_Z_LIMIT;
					m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
					m_MakeMap.SetModelLayer( m_Object, 16 );
					GetObjControl();
					break;
				// This kind appears at Z 40, the same depth at which EAI_01_MOVE1 ends its forward
				// flight.
				case cChaseItem.eItemKind.ENEMY_005_02:	//弾発射した当たり判定を収集して生成する
					if( m_MakeMap.ExistFloor( 40.0f ) == false )	//落とし穴ブロック消えた行
					{
						//保留
						return null;
					}
					m_Type = eAIType.AI_PATTERN4;
					m_Object = Object.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy005>();
					m_Object.transform.parent = parent;
					m_Object.name = kind.ToString();
					m_State = cChaseEnemy.eAIState.AI_STATE_RUN;

					m_Eai = eEAI.EAI_02_APPEAR;
					m_X = posX - 2;
					m_Z = 40.0f;
					m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
					m_MakeMap.SetModelLayer( m_Object, 16 );
					GetObjControl();
					break;
				// The drill kind. It starts at POS_Z_LIMIT like the shooters but enters
				// EAI_03_APPEAR.
				case cChaseItem.eItemKind.ENEMY_005_04:
					//配列を走っていく
					if( m_MakeMap.ExistFloor( POS_Z_LIMIT ) == false )	//落とし穴ブロック消えた行
					{
						//保留
						return null;
					}
					m_Type = eAIType.AI_PATTERN4;
					m_Object = Object.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy005>();
					m_Object.transform.parent = parent;
					m_State = cChaseEnemy.eAIState.AI_STATE_RUN;

					m_Eai = eEAI.EAI_03_APPEAR;
					m_X = posX - 2;
					m_Z = POS_Z_LIMIT;
					m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
					m_MakeMap.SetModelLayer( m_Object, 16 );
					GetObjControl();
					break;
			}
			
			if( m_Object )
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>(); 
				
				SetEntry( delay, "Hips" );
				m_Rigidbody2D.mass = 1.0f;
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;  //壁にぶつかった場合の半径
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;  
				// Puts the physics body at lane X times lane size and Z times the 2D Y scale.
				// UpdateA divides by the same factors to read m_X and m_Z back, so the two
				// conversions must stay paired.
				m_Collision2D.transform.position = new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f );
				m_Collision2D.layer = 19;
				
				SetupAlphaShader( "dummy", BODY_ROOT );
			}

			return m_Object;
		}

		private void SetDead1( cChaseEnemy.eCauseOfDeath deadType )
		{
			m_CauseOfDeath = deadType;
			if( m_Running && m_ObjControl != null )
			{
				if( m_ObjControl.audio != null )
				{
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}

			//デスボイス
			cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_HELI_EXPLOSION], false, false );
			
			//爆破したとき
			GameObject obj = null;
			obj = Object.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
			//上に乗っている敵キャラクタ
			obj.transform.parent = m_Object.transform;
			
			SetCollision( false );
			ExecDead();
		}
	
		void SetDead2()
		{
			{
				cEnemyBehaviour enemyBeh = m_Object.GetComponentInChildren<cEnemyBehaviour>();
				if( enemyBeh != null )
				{
					enemyBeh.SetDead( true );
				}
			}
			
			{
				//パーティクル放出と報酬生成
				int emitCount = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_005_PARTICLE );
				float lifeLimit = GM.cBattleParam.GetLimitPointOfEnemyDead( GM.eChaseEnemy.z002002 );
				EmitLifeStream( m_Object, 1.5f, emitCount, lifeLimit );
			}
		}

		//意思がダメージを受けたときに呼び出される
		//damage > 0 になっているはず
		protected override void ExecDamage( long damageValue, int flag )
		{
			// Once the enemy is dead, any later hit is ignored, so the death sequence starts only
			// once.
			if( m_State == cChaseEnemy.eAIState.AI_STATE_DEAD )
			{
				//死んでいたら
				return;
			}
			
			//死は直接EXにさせる
			if( damageValue <= 0 )
			{
				//なにかおかしい
			}
			else if( avt <= 0 )
			{
				//残りＨＰが０以下になったので死亡させる
				avt = 0;
				// When avt is already zero or below, the state switches to dead and EAI_DEAD,
				// which makes UpdateA sink the body; base.ExecDamage still runs afterwards for
				// this hit.
				m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
				m_Eai = eEAI.EAI_DEAD;	//死亡
				SetFadeIn( false );
				
				if( m_Anim )
				{
					m_Anim.SetBool( STATE_DEATH, true );
				}
				SetDead1( eCauseOfDeath.HIT_TO_WEAPON );
				//無条件に即死させるかもしれない場合は
				m_Alpha = 1.0f;
				DestroyLockOn();
			}
			else if( flag == 0 )
			{
				// A non-lethal hit with flag 0 only plays the sword hit sound before the base
				// damage handling.
				cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false, false );
			}
			base.ExecDamage( damageValue, flag );
		}

		private void	CheckDead()
		{
			// Scans the map's list of weapon hits. The first hit with a cChaseCollision that
			// IsChild matches is passed to ExecuteDamage, and the loop returns, so at most one hit
			// is applied per call. Most AI steps call this at their end.
			if( m_MakeMap == null )
			{
				//破棄直前ならチェック不要
				return;
			}
			ArrayList hitArray = m_MakeMap.GetEnemyPlayerWepHit();
			for( int i = 0; i < hitArray.Count; ++i )
			{
				GameObject hitWep = hitArray[ i ] as GameObject;
				cChaseCollision hitCol = hitWep.GetComponentInChildren<cChaseCollision>();
				if( hitCol != null )
				{
					if( IsChild( hitWep ) )
					{
						ExecuteDamage( hitCol );
						return;
					}
				}
			}
		}
	
		//--------------------------------------------
		//向き制御
		private void	UpdateDirection()
		{
			// Turning is skipped while the enemy is inactive, dead or being killed, so the
			// direction value stays frozen during death.
			if(	m_State != eAIState.AI_STATE_NONE && 
				m_State != eAIState.AI_STATE_DEAD && 
				m_State != eAIState.AI_STATE_KILL )
			{
				if( m_Anim != null )
				{
					float d = 0.0f;

					// Moving toward +X targets -1, moving toward -X targets +1, and standing still
					// targets 0. m_Direction is eased toward that target with a step of 16 *
					// deltaTime and then sent to the Animator.
					if( m_Xadd > 0 )
					{
						d = -1.0f;
					}
					else if( m_Xadd < 0 )
					{
						d = 1.0f;
					}
					
					cMakeMap.ApproximateValue( ref m_Direction, d, 16.0f * Time.deltaTime );
					m_Anim.SetFloat( STATE_DIRECTION, m_Direction );
				}
			}
		}
		
		private void UpdateX( float targetX, float addZ )
		{
			// Stops sideways motion when the target X lies between the previous and current X. For
			// example, with m_OldX 0.8, m_X 1.1 and target 1 the check passes. Setting avs to 0.01
			// makes any running countdown expire on the next frame, which is how reaching the
			// player's lane cuts the EAI_01_MOVE2 wait short.
			if( ( m_OldX <= targetX && targetX <= m_X ) ||
				( m_OldX >= targetX && targetX >= m_X ) )
			{
				m_Move2D.SetDirection( 0.0f, addZ );
				avs = 0.01f;
				m_Xadd = 0;
			}
			else
			{
				// Past ±LANE_X_SIZE the sideways direction is reversed, which bounces the enemy
				// back between the lane edges.
				if( m_X > LANE_X_SIZE )
				{
					m_Xadd = -m_Xadd;
				}
				else if( m_X < -LANE_X_SIZE )
				{
					m_Xadd = -m_Xadd;
				}
				
				// After a physics hit, sideways motion is kept only while Z is also moving;
				// otherwise X is held at 0.
				if( m_Move2D.m_Hit )
				{
					if( addZ != 0.0f )
					{
						m_Move2D.SetDirection( m_Xadd, addZ );
					}
					else
					{
						m_Move2D.SetDirection( 0.0f, addZ );
					}
				}
				else
				{
					m_Move2D.SetDirection( m_Xadd, addZ );
				}
			}
		}
		
		void UpdateDrill()
		{
			float x;
			// The drill aims at the player's lane when avv is -1, and at the lane given by avv - 2
			// otherwise.
			if( avv == -1 )
			{
				x = m_MakeMap.GetPlayerX();	//プレイヤーのレーン位置
			}
			else
			{
				x = avv - 2;
			}
			
			if( x != m_X )
			{
				// Tilt is atan2 of the lane offset over the drop height DRILL_ATTACK_Y1 -
				// DRILL_ATTACK_Y2, times the angle scale. For example, an offset of 1 over a
				// height of 1 with scale 1 gives about 0.785; the result is then clamped to ±0.99.
				float d = Mathf.Atan2( x - m_X, DRILL_ATTACK_Y1 - DRILL_ATTACK_Y2 ) * DRILL_ATTACK_ANGLE_SCALE;
				if( d <= -0.99f )
				{
					d = -0.99f;
				}
				else if( d >= 0.99f )
				{
					d = 0.99f;
				}
				m_Anim.SetFloat( STATE_ATTACK2_DIRECTION, d );
			}
			else
			{
				m_Anim.SetFloat( STATE_ATTACK2_DIRECTION, 0.0f );
			}
		}

		private void UpdateA( float px, float pz )
		{
			// Main per-frame step. It checks for a fall, syncs position from physics, runs the
			// current eEAI step, then stores m_OldX.
			UpdateLockOn();

			float deltaTime = Time.deltaTime;
			float deltaFrame = GetDeltaTime();


			//--------------------------
			//向き制御
			if( m_Kind != cChaseItem.eItemKind.ENEMY_005_04 )
			{
				UpdateDirection();
			}

			//移動前にチェック
			if( m_State != eAIState.AI_STATE_FALL &&
				m_State != eAIState.AI_STATE_KILL &&
				m_MakeMap.ExistFloor( m_Z ) == false )	//落とし穴ブロック消えた行
			{
				if( m_Eai == eEAI.EAI_01_APPEAR ||
					m_Eai == eEAI.EAI_02_APPEAR ||
					m_Eai == eEAI.EAI_03_APPEAR )
				{
					//落っこち確認
					m_Object.SetActive( false );
					m_State = eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_NONE;

					//死なないレイヤーなので、落ちたかどうかの確認だけして除外
				}
				else
				{
					SetCollision2D( false );
					m_Move2D.SetDirection( 0.0f, -1.0f );
					m_State = eAIState.AI_STATE_FALL;
					m_Eai = eEAI.EAI_FALL;
				}
			}
			
			// Reads X and Z back from the physics body after the last move, so every step below
			// works on the real position.
			m_X = m_Collision2D.transform.position.x / m_MakeMap.GetLaneSize();
			m_Z = m_Collision2D.transform.position.y / m_MakeMap.GetCollision2DScaleY();
			
			if( m_Z < POS_Z_LIMIT )
			{
				//後ろの限界
				m_Z = POS_Z_LIMIT;
			}
			
			switch( m_Eai )
			{
				case eEAI.EAI_NONE:
				break;
				case eEAI.EAI_DEAD:		//死亡
					// While sinking, the enemy moves forward in Z at 3 and X heads to 0. m_Y drops
					// 0.1 per frame unit; the second effect spawns once, on the frame m_Y crosses
					// DEAD_Y0 from above.
					UpdateX( 0.0f, 3.0f );
	
					{
						float old = m_Y;
						m_Y -= 0.1f * deltaFrame;
						if( old > DEAD_Y0 && 
							m_Y < DEAD_Y0 )
						{
							GameObject obj = null;
							obj = Object.Instantiate( m_OutEffect01Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
							//上に乗っている敵キャラクタ
							obj.transform.parent = m_Object.transform;
						}
						// At DEAD_Y the motion stops, rewards are emitted once through SetDead2,
						// and the fade step begins.
						if( m_Y < DEAD_Y )
						{
							UpdateX( 0.0f, 0.0f );
							m_Y = DEAD_Y;
							SetDead2();
							m_Eai = eEAI.EAI_DEAD2;
						}
					}
				break;
				case eEAI.EAI_DEAD2:	//死亡中
					// Fades 0.02 per frame unit, so from alpha 1 the fade takes about 50 frame
					// units. Clamping to exactly 0 lets the equality test below fire.
					m_Alpha -= 0.02f * deltaFrame;
					if( m_Alpha < 0.0f )
					{
						m_Alpha = 0.0f;
					}
					
					if( m_Alpha == 0.0f )
					{
						//完了
						m_Object.SetActive( false );
						m_State = eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
					}
				break;
				case eEAI.EAI_KILL:		//完全に死亡
					// Final cleanup: destroys the object and collision, drops references, and
					// returns the state to NONE, so later updates do nothing.
					SeSuccession();
					DestroyLockOn();
					Object.Destroy( m_Object );
					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();
					m_State = eAIState.AI_STATE_NONE;
					m_Eai = eEAI.EAI_NONE;
				break;
				case eEAI.EAI_FALL:		//落っこち中
					// Sinks while the move direction set by the floor check carries it backward in
					// Z; the enemy is removed once Z goes below -5.
					m_Y -= 0.25f * deltaFrame;
					if( m_Z < -5.0f )
					{
						m_Object.SetActive( false );
						m_State = eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
					}
				break;

				//=============================================================
				//弾を撃つ個体
				//=============================================================
				case eEAI.EAI_01_APPEAR:
					// Runs for one frame only. The propeller loop starts only while the race is
					// running.
					m_Y = 0.0f;
					m_side = m_X;
					m_Eai = eEAI.EAI_01_MOVE1;

					if( m_MakeMap.IsRaceStatRace() == true )
					{
						m_RunSePlayer = cChaseSe.PlayAtObj( m_ObjControl, m_AudioClip.m_AudioClip[(int)eACID.SE_HELI_FLY], true, false );
					}
				break;
				case eEAI.EAI_01_MOVE1:
					// Flies forward only while no collision is set. Past LOCKON_ZPOS the lock-on
					// marker is shown, and past Z 40 the enemy picks its sideways plan.
					if( m_Collision == null )
					{
						m_Move2D.SetDirection( 0, 1 );

						if( m_Z > 0.0f )
						{
							if( m_Running == false )
							{
								m_Running = true;
							}
						}
						if( m_Z > LOCKON_ZPOS )
						{
							//ロックオン表示
							if( avu != null )
							{
								if( m_LockOnVis == false )
								{
									m_LockOnVis = true;
									SetVisibleLockOn( m_LockOnVis );
								}
							}
						}
						if( m_Z > 40.0f )
						{
							// ENEMY_005_03 gets avs 0.01 and no sideways speed, so it alerts
							// almost at once without moving sideways. Other kinds get 3 seconds of
							// movement toward the player's side.
							if( m_Kind == cChaseItem.eItemKind.ENEMY_005_03 )
							{
								avs = 0.01f;
								m_Xadd = 0.0f;
							}
							else
							{
								avs = 3.0f; 
								float playerX = m_MakeMap.GetPlayerX();	//プレイヤーのレーン位置
                                m_Xadd = (m_X > playerX) ? -MOVE_X_SPEED : MOVE_X_SPEED;
							}
							m_Eai = eEAI.EAI_01_MOVE2;
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_01_MOVE2:
					// The enemy follows px sideways. Reaching it cuts avs to 0.01 through UpdateX,
					// so the alert fires at the latest after 3 seconds and sooner if the lane is
					// reached.
					UpdateX( px, 0.0f );
					
					if( avs > 0.0f )
					{
						avs -= deltaTime;
						if( avs < 0.0f )
						{
							cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_HELI_ALERT], false, false );
							m_Eai = eEAI.EAI_01_ATTACK1;
							avs = 0.2f;
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_01_ATTACK1:
					// After 0.2 seconds the enemy spawns the attack-spot effect and stops all
					// motion itself, since UpdateX with px would not stop it.
					if( avs > 0.0f )
					{
						UpdateX( px, 0.0f );

						avs -= deltaTime;
						if( avs < 0.0f )
						{
							m_Eai = eEAI.EAI_01_ATTACK2;
							avs = 1.0f;
							
							GameObject obj = null;
							obj = Object.Instantiate( m_AttackSpotOrg, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
							//上に乗っている敵キャラクタ
							obj.transform.parent = m_Object.transform;

							//停止処理は UpdateX( px, 0.0f ) ではなく実施する
							m_Xadd = 0.0f;
							m_Move2D.SetDirection( 0.0f, 0.0f );
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_01_ATTACK2:
					// After a further second it starts shelling: the animation flag is set and
					// four shots are queued with index 3.
					if( avs > 0.0f )
					{
						UpdateX( px, 0.0f );

						avs -= deltaTime;
						if( avs < 0.0f )
						{
							m_Eai = eEAI.EAI_01_ATTACK3;
							avs = 1.0f;
							
							cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_HELI_SHELLING], false, false );

							if( m_Anim )
							{
								m_Anim.SetBool( STATE_ATTACK1, true );
							}
							m_BombWait = ATTACK_BOMB_WAIT;
							m_BombIndex = 3;

							//停止処理は UpdateX( px, 0.0f ) ではなく実施する
							m_Move2D.SetDirection( 0.0f, 0.0f );
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_01_ATTACK3:
					// Each ATTACK_BOMB_WAIT one shell spawns under player base m_BombIndex,
					// parented to it and placed at this enemy's lane X. Only the shell with index
					// 0 keeps its colliders, so the last of the four is the one that can hit.
					m_BombWait -= deltaTime;
					if( m_BombWait < 0.0f )
					{
						GameObject playerObj = m_MakeMap.GetPlayerBase( m_BombIndex );
						GameObject obj = Object.Instantiate( m_Attack_00Org, playerObj.transform.position, playerObj.transform.rotation ) as GameObject;
						{
							cChaseAttackInfo info = obj.AddComponent<cChaseAttackInfo>();
							info.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_005_ATTACK1;
							info.m_SpeedDeceleration = ATK01_DECELERATION;
						}
						//上に乗っている敵キャラクタ
						obj.transform.parent = playerObj.transform;
						obj.transform.localPosition = new Vector3( m_X * m_MakeMap.GetLaneSize(), 0.0f, 0.0f );
						cChaseSe.PlayAtObj( obj, m_AudioClip.m_AudioClip[(int)eACID.SE_HELI_HIT], false, false );
						
						//第２
						if( m_BombIndex > 0 )
						{
							Collider[] col = obj.GetComponentsInChildren<Collider>();
							foreach( Collider c in col )
							{
								c.enabled = false;
							}
						}
						m_BombWait = ATTACK_BOMB_WAIT;
						if( m_MuzzleFlashOrg != null )
						{
							obj = Object.Instantiate( m_MuzzleFlashOrg, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
							//上に乗っている敵キャラクタ
							obj.transform.parent = m_Object.transform;
						}

						// When the index drops to -1 the volley is over, and the wait after
						// shelling begins.
						m_BombIndex--;
						if( m_BombIndex < 0 )
						{
							m_Eai = eEAI.EAI_01_ATTACK4;
							avs = AFTER_SHELLING_WAIT;
							if( m_Anim )
							{
								m_Anim.SetBool( STATE_ATTACK1, false );
							}
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_01_ATTACK4:
					// Waits AFTER_SHELLING_WAIT seconds. This step only starts the countdown when
					// avs is above zero.
					if( avs > 0.0f )
					{
						avs -= deltaTime;
						if( avs < 0.0f )
						{
                            m_Eai = eEAI.EAI_01_DECELE;
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_01_DECELE:

					// Pulls back toward -Z. The target X of 10 is passed to UpdateX, and the
					// lock-on marker is hidden below LOCKON_ZPOS.
					UpdateX( 10.0f, -1.0f );

					if( m_Z < LOCKON_ZPOS )
					{
						// ロックオン消す
						if( avu != null )
						{
							if( m_LockOnVis == true )
							{
								m_LockOnVis = false;
								SetVisibleLockOn( m_LockOnVis );
							}
						}
					}
					// Below Z -5 the object is disabled and sent to EAI_KILL for cleanup.
					if( m_Z < -5.0f )
					{
						m_Object.SetActive( false );
						m_Eai = eEAI.EAI_KILL;
					}
					CheckDead();
					break;

				//=============================================================
				//弾発射個体が生成した弾を撃たない個体
				//=============================================================
				case eEAI.EAI_02_APPEAR:	//登場
					// This kind starts 10 units up and descends for 2 seconds before joining the
					// shooting flow.
					m_Y = 10.0f;
					m_side = m_X;
                    avs = 2.0f;
					m_Eai = eEAI.EAI_02_MOVE1;
					if( m_MakeMap.IsRaceStatRace() == true )
					{
						m_RunSePlayer = cChaseSe.PlayAtObj( m_ObjControl, m_AudioClip.m_AudioClip[(int)eACID.SE_HELI_FLY], true, false );
					}
					break;
				case eEAI.EAI_02_MOVE1:	//登場
					// m_Y drops 0.16666 per frame unit and is snapped to 0 when the timer ends.
					// The enemy then aims sideways at the player and enters EAI_01_MOVE2 with 1
					// second.
					if( avs > 0.0f )
					{
						avs -= deltaTime;
						m_Y -= 0.16666f * deltaFrame;
						if( avs < 0.0f )
						{
							m_Y = 0.0f;
							float playerX = m_MakeMap.GetPlayerX();	//プレイヤーのレーン位置
                            m_Xadd = (m_X > playerX) ? -MOVE_X_SPEED : MOVE_X_SPEED;
                            avs = 1.0f;
							m_Eai = eEAI.EAI_01_MOVE2;	//標準のＡＩとして実行
							m_Running = true;

							//ロックオン表示
							if( avu != null )
							{
								if( m_LockOnVis == false )
								{
									m_LockOnVis = true;
									SetVisibleLockOn( m_LockOnVis );
								}
							}
						}
					}
					CheckDead();
					break;

				//=============================================================
				//Ｚ軸移動中攻撃しない個体
				//=============================================================
				case eEAI.EAI_03_APPEAR:	//登場
					// The drill steps use m_Anim without a null check, so this prefab must carry
					// an Animator.
					m_Y = 0.0f;
					m_Xadd = 0.0f;
					m_Eai = eEAI.EAI_03_MOVE1;
					if( m_MakeMap.IsRaceStatRace() == true )
					{
						m_RunSePlayer = cChaseSe.PlayAtObj( m_ObjControl, m_AudioClip.m_AudioClip[(int)eACID.SE_HELI_FLY], true, false );
					}
					m_SpeedZ = DRILL_ATTACK_MOVE_SPEED1;
					m_Move2D.SetDirection( 0.0f, m_SpeedZ );
					m_Anim.SetFloat( STATE_ATTACK2_DIRECTION, 0.0f );
					break;
				case eEAI.EAI_03_MOVE1:
					// Past DRILL_ATTACK_MOVE_POS1 the enemy object itself gets attack info of kind
					// ENEMY_005_ATTACK2, and the lock-on marker is shown.
					if( m_Collision == null )
					{
						if( m_Z > 0.0f )
						{
							if( m_Running == false )
							{
								m_Running = true;
							}
						}
						if( m_Z > DRILL_ATTACK_MOVE_POS1 )
						{
							//当たり判定
							{
								cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
								info.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_005_ATTACK2;
								info.m_SpeedDeceleration = ATK02_DECELERATION;
							}
							m_Eai = eEAI.EAI_03_MOVE2;

							//ロックオン表示
							if( avu != null )
							{
								if( m_LockOnVis == false )
								{
									m_LockOnVis = true;
									SetVisibleLockOn( m_LockOnVis );
								}
							}
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_03_MOVE2:
					// Eases the Z speed toward DRILL_ATTACK_MOVE_SPEED2 with a step of 1. Once m_Z
					// is below DRILL_ATTACK_MOVE_POS2, both m_Z and the body's y are pinned to
					// that position and motion stops.
					if( m_Collision == null )
					{
						cMakeMap.ApproximateValue( ref m_SpeedZ, DRILL_ATTACK_MOVE_SPEED2, 1.0f );
						m_Move2D.SetDirection( 0.0f, m_SpeedZ );
						if( m_Z < DRILL_ATTACK_MOVE_POS2 )
						{
							m_Z = DRILL_ATTACK_MOVE_POS2;
							m_Move2D.SetDirection( 0.0f, 0.0f );
							{
								Vector3 p = m_Collision2D.transform.position;
								p.y = DRILL_ATTACK_MOVE_POS2 * m_MakeMap.GetCollision2DScaleY();
								m_Collision2D.transform.position = p;
							}
							m_Eai = eEAI.EAI_03_MOVE3;
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_03_MOVE3:
					// Rises toward DRILL_ATTACK_Y1 while aiming the tilt, then fires the drill
					// trigger and waits DRILL_ATTACK_WAIT_TIME.
					if( m_Collision == null )
					{
						cMakeMap.ApproximateValue( ref m_Y, DRILL_ATTACK_Y1, DRILL_ATTACK_SPEED_Y1 );
						UpdateDrill();
						if( m_Y >= DRILL_ATTACK_Y1 )
						{
							m_Eai = eEAI.EAI_03_ATTACK1;
							avs = DRILL_ATTACK_WAIT_TIME;
							m_Anim.SetTrigger( STATE_ATTACK2 );
						}
					}
					CheckDead();
					break;
				case eEAI.EAI_03_ATTACK1:	//ちょっと待つ
					// After the wait, m_Y resets to 0 and the body becomes an attacker. Sideways
					// speed is (target - X) * SPEED_X * SPEED_Y2 / (Y1 - Y2); for example, offset
					// 2, SPEED_X 1, SPEED_Y2 0.5 and height 2 give 0.5. The break skips CheckDead
					// on this frame.
					if( avs > 0.0f )
					{
						avs -= deltaTime;
						if( avs < 0.0f )
						{
							UpdateDrill();
							m_Y = 0.0f;
							avs = 1.0f;
							m_Eai = eEAI.EAI_03_ATTACK2;
							//攻撃判定とする
							SetCollisionAttack();

							if( avv == -1 )
							{
								m_TargetX = m_MakeMap.GetPlayerX();	//プレイヤーのレーン位置
							}
							else
							{
								m_TargetX = avv - 2;
							}
							m_Move2D.SetDirection( ( m_TargetX - m_X ) * DRILL_ATTACK_SPEED_X * DRILL_ATTACK_SPEED_Y2 / (DRILL_ATTACK_Y1 - DRILL_ATTACK_Y2), 0.0f );
							cChaseSe.PlayAtObj( m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_HELI_DRILLATTACK_LOOP], true, false );

							DestroyLockOn();
							break;
						}
					}
					CheckDead();
					break;	
				case eEAI.EAI_03_ATTACK2:	//ドリル
					// Drops toward DRILL_ATTACK_Y2. On reaching it, the enemy heads back in Z.
					cMakeMap.ApproximateValue( ref m_Y, DRILL_ATTACK_Y2, DRILL_ATTACK_SPEED_Y2 );
					
					if( m_Y <= DRILL_ATTACK_Y2 )
					{
						m_Eai = eEAI.EAI_03_DECELE;
						m_Move2D.SetDirection( 0.0f, -1.0f );
					}
					CheckDead();
					break;	
				case eEAI.EAI_03_DECELE:
					// The drill kind is removed below Z -5, the same as the other kinds.
					if( m_Z < -5.0f )
					{
						m_Object.SetActive( false );
						m_Eai = eEAI.EAI_KILL;
					}				
					CheckDead();
					break;
			}
			
			// Stored after every step, so the next UpdateX can test for crossing the target.
			m_OldX = m_X;
		}
		
		public override void UpdateEnemy( float px, float pz )
		{
			// The appear delay counts down only while the race runs. Until it reaches zero nothing
			// else updates; at zero the renderer is switched on.
			base.UpdateEnemy( px, pz );
			
			if( m_AppearWait > 0.0f )
			{
				if( m_MakeMap.IsRaceStatRace() == true )
				{
					m_AppearWait -= Time.deltaTime;
				}
				if( m_AppearWait < 0.0f )
				{
					m_AppearWait = 0.0f;
					SetRenderer( true );
				}
				else
				{
					return;
				}
			}

			//---------------------
			//寿命
			if( UpdateAge() == true )
			{
				//寿命死
				return;
			}

			// All four pattern types use the same UpdateA; EntryEnemy assigns AI_PATTERN4 for
			// every kind it creates.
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
