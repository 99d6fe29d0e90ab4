/*
 * Drives one kind of chase-stage enemy, numbered 13, from spawn to removal. Prefab originals are
 * held in static fields that preload fills once and unload clears. EntryEnemy instantiates the
 * model for one of four item kinds, picks an AI type and starting state, and places the 2D
 * collision object in world units. Each frame UpdateEnemy waits out any appear delay and then runs
 * the UpdateA state machine. UpdateA reads lane position back from that collision object and polls
 * CheckDead, which calls SetDead on a weapon or fence hit.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseEnemy013 : cChaseEnemy
	{
		/// <summary>
		/// The ATTACK_D values drive the AI02D_* states; ATTACK_D_APPEAR_POS is also the spawn
		/// depth for ENEMY_013_04. Z values are lane-space depths, turned into world Y by
		/// GetCollision2DScaleY.
		/// </summary>
		const float		ATTACK_D_APPEAR_WAIT	= 1.0f;			/* 登場待ち.	*/
		const float		ATTACK_D_SPEED_Z		= 0.8f;			/* 登場速度.	*/
		const float		ATTACK_D_APPEAR_POS		= 40.0f;		/* 出現位置.	*/
		const float		ATTACK_D_POS_Z			= 60.0f;	/* ターゲット位置.	*/
		const float		ATTACK_D_ATTACK_WAIT	= 1.5f;			/* 攻撃待ち.	*/
		const float		ATTACK_D_ATTACK_SPEED	= 0.1f;			/* プレイヤーへの移動速度.	*/
		const float		ATTACK_D_ATTACK_WALL	= 2.7f;			/* 壁.	*/
		const float		ATTACK_D_ROLL_TIME1		= 0.25f;		/* 回転1.	*/
		const float		ATTACK_D_ROLL_TIME2		= 0.25f;		/* 回転2.	*/
		/// <summary>
		/// Spawn depth for kinds 1 to 3, and the floor that UpdateA clamps m_Z to every frame after
		/// reading it back.
		/// </summary>
		const float		POS_Z_LIMIT				= -10.0f;		/* Z位置リミット.	*/
		/// <summary>
		/// The static originals are shared by every instance. Instances copy them with Instantiate
		/// and never change them.
		/// </summary>
		private		static	GameObject		m_Enemy02Org				= null;		/* 親.	*/	
		private		static	GameObject		m_HitEffect01Org			= null;
		private		static	GameObject		m_HitEffect02Org			= null;
		private		static	GameObject		m_InEffect00Org				= null;
		private		static	GameObject		m_OutEffect00Org			= null;
		private		static	GameObject		m_Eff_Attack_00Org			= null;
		/// <summary>
		/// UpdateA aims m_Stand2 at the player with LookAt and uses its local rotation as one end
		/// of m_Stand1's roll.
		/// </summary>
		private		GameObject		m_Stand1				= null;			/* スタンドオブジェクト.	*/
		private		GameObject		m_Stand2				= null;
		private		Animator		m_Anim					= null;			/* アニメータ.	*/
		/// <summary>
		/// Latches on the first frame the attack run reaches the wall, so the turn-back setup runs
		/// once per instance.
		/// </summary>
		private		bool			m_HitWall				= false;		/* 壁クリア.	*/
		/// <summary>
		/// m_Quat1 and m_Quat2 are the start and end of the current m_Stand1 roll.
		/// </summary>
		private		Quaternion		m_Quat1					= default(Quaternion);
		private		Quaternion		m_Quat2					= default(Quaternion);
		/// <summary>
		/// m_interTime counts down from m_interTimeMax, and the Slerp fraction is (max - remaining)
		/// / max.
		/// </summary>
		private		float			m_interTimeMax			= 0.0f;
		private		float			m_interTime				= 0.0f;
		/// <summary>
		/// General-purpose countdown in seconds, lowered by Time.deltaTime. Each state that uses it
		/// sets it again on entry.
		/// </summary>
		private		float			m_wait_time				= 0.0f;
		/// <summary>
		/// Sink rate for m_Y while falling into a hole. It is applied per GetDeltaTime unit and set
		/// to 0.25 when the floor disappears.
		/// </summary>
		private		float			m_Drop					= 0.0f;

		// モデルのボーン名.
		private	string BODY_ROOT = "mdl_all";

		//================================
		// コンストラクタ.
		//================================
		public cChaseEnemy013( GameObject obj ) : base( obj )
		{
			// Calling preload here means a directly constructed instance still finds its prefabs.
			// After the first load the m_Loaded guard makes this call do nothing.
			preload();
			m_Anim		= null;
			m_HitWall	= false;
			m_EnemyId	= 13;
		}

		/// <summary>
		/// Set by preload and reset by unload, so a preload after an unload loads the prefabs
		/// again.
		/// </summary>
		static bool m_Loaded =false;
		public static void preload()
		{
			if(!m_Loaded)
			{
				string resPath = "Assets/ABResources/Chase/";
				m_Enemy02Org = cResources.Load(resPath + "Enemy/enemy013.prefab") as GameObject;
				m_HitEffect02Org			= cResources.Load(resPath + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_InEffect00Org				= cResources.Load(resPath + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;/* 出現エフェクト.	*/
				m_OutEffect00Org			= cResources.Load(resPath + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;/* 死亡エフェクト.	*/
				m_Loaded =true;
			}
		}
		/// <summary>
		/// Drops the static references and clears m_Loaded. Objects already instantiated from them
		/// are separate copies and stay in the scene.
		/// </summary>
		public static void unload()
		{
			m_Enemy02Org				= null;	/* 猛獣.	*/
			m_HitEffect01Org			= null;
			m_HitEffect02Org			= null;
			m_InEffect00Org				= null;	/* 出現エフェクト.	*/
			m_OutEffect00Org			= null;	/* 死亡エフェクト.	*/
			m_Eff_Attack_00Org			= null;	/* 風車攻撃エフェクト.	*/
			m_Loaded =false;
		}
		//================================
		// デストラクタ.
		//================================
		~cChaseEnemy013()
		{
		}
		//================================
		// 配置.
		//================================
		public override GameObject	EntryEnemy( Transform parent , cChaseItem.eItemKind kind , int posX , bool group , int delay , int[] target )
		{
			// Without a map there is no floor or player data, so nothing is spawned.
			if ( m_MakeMap == null )
			{
				return null;
			}
			// The player X is read before m_X is overwritten, because it decides the side for
			// single enemies below.
			float px = m_MakeMap.GetPlayerX();
			m_IsGroup	= group;
			// posX is shifted by two lanes; for example posX 0 gives m_X -2.0 and posX 4 gives
			// 2.0.
			m_X			= (float)posX - 2.0f;
			m_Z			= 0.0f;
			m_Object	= null;
			m_Kind		= kind;
			// Every case first checks for floor at its spawn depth and returns null if there is
			// none. An unlisted kind leaves m_Object null, skips the shared setup and returns
			// null.
			switch( kind )
			{
			case cChaseItem.eItemKind.ENEMY_013_01	:	/* 右から下る.	*/
				if ( m_MakeMap.ExistFloor( POS_Z_LIMIT ) == false )
				{
					return null;
				}
				m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				// Kinds 1 to 3 differ only in m_Type. Each starts at POS_Z_LIMIT in
				// AI_STATE_APPEAR.
				m_Object = UnityEngine.Object.Instantiate( m_Enemy02Org , m_Enemy02Org.transform.position , m_Enemy02Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = parent;
				m_State = eAIState.AI_STATE_APPEAR;
				// The object is parented before its layers are set, so the new layers also reach
				// its child objects.
				m_MakeMap.SetCollisionLayer(m_Object, -1);
				m_MakeMap.SetModelLayer( m_Object , 16 );

				GetObjControl();

				m_Z = POS_Z_LIMIT;
				break;
			case cChaseItem.eItemKind.ENEMY_013_02	:	/* 左から下る.	*/
				if ( m_MakeMap.ExistFloor( POS_Z_LIMIT ) == false )
				{
					return null;
				}
				m_Type = cChaseEnemy.eAIType.AI_PATTERN2;
				m_Object = UnityEngine.Object.Instantiate( m_Enemy02Org , m_Enemy02Org.transform.position , m_Enemy02Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = parent;
				m_State = eAIState.AI_STATE_APPEAR;
				m_MakeMap.SetCollisionLayer(m_Object, -1);
				m_MakeMap.SetModelLayer( m_Object , 16 );

				GetObjControl();

				m_Z = POS_Z_LIMIT;
				break;
			case cChaseItem.eItemKind.ENEMY_013_03	:	/* 右左が連動.	*/
				if ( m_MakeMap.ExistFloor( POS_Z_LIMIT ) == false )
				{
					return null;
				}
				m_Type = cChaseEnemy.eAIType.AI_PATTERN3;
				m_Object = UnityEngine.Object.Instantiate( m_Enemy02Org , m_Enemy02Org.transform.position , m_Enemy02Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = parent;
				m_State = eAIState.AI_STATE_APPEAR;
				m_MakeMap.SetCollisionLayer(m_Object, -1);
				m_MakeMap.SetModelLayer( m_Object , 16 );

				GetObjControl();

				m_Z = POS_Z_LIMIT;
				break;
			// This kind spawns ahead of the player at depth 40 and enters the AI02 diagonal-run
			// states rather than AI_STATE_APPEAR.
			case cChaseItem.eItemKind.ENEMY_013_04	:	/* 下るが正面へ攻撃.	*/
				if ( m_MakeMap.ExistFloor( ATTACK_D_APPEAR_POS ) == false )
				{
					return null;
				}
				m_Type = cChaseEnemy.eAIType.AI_PATTERN4;
				m_Object = UnityEngine.Object.Instantiate( m_Enemy02Org , m_Enemy02Org.transform.position , m_Enemy02Org.transform.rotation ) as GameObject;
				m_Object.transform.parent = parent;
				m_State = eAIState.AI02_STATE_APPEAR;
				m_Z = ATTACK_D_APPEAR_POS;
				// m_side keeps the spawn lane; the sideways drift in AI_STATE_RUN reads its sign.
				m_side = m_X;
				m_MakeMap.SetCollisionLayer(m_Object, -1);
				m_MakeMap.SetModelLayer( m_Object , 16 );
				GetObjControl();

				break;
			}
			// The common setup runs only when a case created an object.
			if ( m_Object )
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				
				SetEntry( delay , "Hips" );
				// Single enemies of kinds 1 to 3 ignore posX and appear on the side away from the
				// player. With the player at X 1.0, m_X becomes -2.0. Kind 4 keeps its posX lane
				// because its state is AI02_STATE_APPEAR.
				if ( ( m_State == eAIState.AI_STATE_APPEAR ) && ( !group ) )
				{
					if ( px > (float)0.0f )
					{
						m_X			= -2.0f;
					}
					else
					{
						m_X			= 2.0f;
					}
					m_side	= m_X;
				}
				// Points m_Xadd toward the centre. m_X 2.0 gives -0.5, and m_X -2.0 or 0.0 gives
				// 0.5.
				m_Xadd		= ( m_X > (float)0.0f ) ? -0.5f : 0.5f;	/* 右側はプレイヤーと内側移動方向が逆.	*/
				// This transform is the enemy's real position. UpdateA divides it back into lanes
				// each frame, so X is lanes times lane size and Y is depth times the Y scale.
				m_Collision2D.transform.position = new Vector3( m_X * m_MakeMap.GetLaneSize() , m_Z * m_MakeMap.GetCollision2DScaleY() , (float)0.0f );
				m_Collision2D.layer = 18;
				SetupAlphaShader( "dummy" , BODY_ROOT);
			}
			return m_Object;
		}
		//================================
		// 死亡状態を設定.
		//================================
		private void SetDead( cChaseEnemy.eCauseOfDeath deadType )
		{
			SetCollision2D( false );
			RemoveCollision();
			
			m_CauseOfDeath	= deadType;
			// Only a running enemy has the footstep loop on its control object to stop.
			if ( ( m_Running ) && ( m_ObjControl != null ) )
			{
				if  ( m_ObjControl.audio != null )
				{
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/se_sword_hit_02.wav" , false );
			m_State = eAIState.AI_STATE_DEAD;
			// The fade in AI_STATE_DEAD starts from full opacity.
			m_Alpha = 1.0f;
			GameObject cpy = null;
			if ( deadType != eCauseOfDeath.HIT_TO_WEAPON )	/* 武器と当たった時はクリーチャの死亡モーションエフェクトが代わりに追加されるため不要.	*/
			{
				cpy = UnityEngine.Object.Instantiate( m_HitEffect02Org , m_Object.transform.position , m_Object.transform.rotation ) as GameObject;
				cpy.transform.parent = m_Object.transform;
			}
			cpy = UnityEngine.Object.Instantiate( m_OutEffect00Org , m_Object.transform.position , m_Object.transform.rotation ) as GameObject;
			cpy.transform.parent = m_Object.transform;
			// Fence deaths release no life-stream particles. Other deaths take the particle count
			// from a stage parameter and the point value from the battle parameters.
			if ( deadType != eCauseOfDeath.HIT_TO_FENCE )
			{
				int num = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_011_PARTICLE );
				float plus = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z004003);
				EmitLifeStream( m_Object , (float)0.0f , num , plus );
			}
			if ( m_Anim )
			{
				m_Anim.SetBool( "Death_Normal" , true );
			}
			// Hands over to the base class's death handling after this class's own effects are in
			// place.
			ExecDead();
		}
		//================================
		// 武器やフェンスとの当たり判定チェック.
		//================================
		private void CheckDead()
		{
			if ( m_MakeMap == null )
			{
				return;
			}
			// Weapons are checked before fences, so when both hit in the same frame the death is
			// recorded as a weapon hit.
			System.Collections.ArrayList weaponHits = m_MakeMap.GetEnemyPlayerWepHit();
			for ( int weaponIdx = 0 ; weaponIdx < weaponHits.Count ; weaponIdx++ )
			{
				GameObject weaponObj = weaponHits[ weaponIdx ] as GameObject;
				cChaseCollision weaponCol = weaponObj.GetComponentInChildren<cChaseCollision>();
				// A hit counts when the hitting object has a cChaseCollision in its children and
				// IsChild accepts it. The first match ends the check.
				if ( ( weaponCol != null ) && ( IsChild( weaponObj ) == true ) )
				{
					cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/se_sword_hit_02.wav" , false );
					cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_erase.wav" , false );
					m_State = eAIState.AI_STATE_DEAD;
					SetDead( eCauseOfDeath.HIT_TO_WEAPON );
					return;
				}
			}
			System.Collections.ArrayList fenceHits = m_MakeMap.GetEnemyFenceHit();
			for ( int fenceIdx = 0 ; fenceIdx < fenceHits.Count ; fenceIdx++ )
			{
				GameObject fenceObj = fenceHits[ fenceIdx ] as GameObject;
				cChaseCollision fenceCol = fenceObj.GetComponentInChildren<cChaseCollision>();
				if ( ( fenceCol != null ) && ( IsChild( fenceObj ) == true ) )
				{
					cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/se_sword_hit_02.wav" , false );
					cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_erase.wav" , false );
					m_State = eAIState.AI_STATE_DEAD;
					SetDead( eCauseOfDeath.HIT_TO_FENCE );
					return;
				}
			}
		}	

		//================================
		// 更新(パターン1).
		//================================
		private void UpdateA( float px , float pz )
		{
			// ロックオンの更新.
			UpdateLockOn();
			
			// scale is raw frame time for the countdown timers. speed comes from GetDeltaTime and
			// scales the per-frame fade and sink amounts.
			float scale =  Time.deltaTime;
			float speed = GetDeltaTime();
			
			/* 床が無い場合は消去または落下させる.	*/
			if ( ( m_State != eAIState.AI_STATE_FALL ) && ( m_State != eAIState.AI_STATE_KILL ) )
			{
				if ( m_MakeMap.ExistFloor( m_Z ) == false )
				{
					if ( ( m_State == eAIState.AI_STATE_APPEAR ) || ( m_State == eAIState.AI02_STATE_APPEAR ) || ( m_State == eAIState.AI02D_STATE_APPEAR ) )
					{
						m_Object.SetActive( false );
						m_State = eAIState.AI_STATE_KILL;
					}
					else
					{
						SetCollision2D( false );
						m_Move2D.SetDirection( (float)0.0f, (float)-1.0f );
						m_State	= eAIState.AI_STATE_FALL;
						m_Drop	= 0.25f;
					}
				}
			}

			float lz = m_MakeMap.GetLaneSize();	/* 横座標.	*/
			float vs = m_MakeMap.GetCollision2DScaleY();		/* Y座標スケール.	*/

			// For example, a collision X of 3.0 with lane size 1.5 gives m_X 2.0.
			m_X = m_Collision2D.transform.position.x / lz;
			m_Z = m_Collision2D.transform.position.y / vs;
			
			// Only the local depth is clamped; the transform itself is left where it is.
			if ( m_Z < POS_Z_LIMIT )
			{
				m_Z = POS_Z_LIMIT;
			}
			switch ( m_State )
			{
			case eAIState.AI_STATE_NONE		:	/* カラである.	*/
				break;

			// This state lasts one frame and moves straight on to ACCEL1.
			case eAIState.AI_STATE_APPEAR	:	/* 最初の出現.	*/
				m_Y				= 0.0f;
				m_State			= eAIState.AI_STATE_ACCEL1;
				cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_arrive.wav" , false );
				break;

			// While no floor collision is reported, it moves forward at 0.6. The footstep loop
			// starts once the depth passes 0, and ACCEL2 starts past depth 30.
			case eAIState.AI_STATE_ACCEL1	:	/* 前進していくよ!!.	*/
				if ( m_Collision == null )
				{
					/* 床の衝突が無くなったら.	*/
					m_Move2D.SetDirection( 0.0f , 0.6f );
					if ( m_Z > (float)0.0f )
					{
						if ( m_Running == false )
						{
							cChaseSe.PlayAtObj( m_ObjControl, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_footstep_loop.wav" , true );
							m_Running	= true;
						}
					}
					if ( m_Z > (float)30.0f )
					{
						m_State			= eAIState.AI_STATE_ACCEL2;
					}
				}
				CheckDead();
				break;

			// Moves back at -0.3 until the depth drops below 20, then stops and waits 3 seconds in
			// AI_STATE_RUN.
			case eAIState.AI_STATE_ACCEL2	:	/* スピードアップ.	*/
				if ( m_Collision == null )
				{
					/* 床の衝突が無くなったら.	*/
					if ( m_Z < (float)20.0f )
					{
						m_Move2D.SetDirection( 0.0f , 0.0f );
						m_State			= eAIState.AI_STATE_RUN;
						m_wait_time			= 3.0f;
					}
					else
					{
						m_Move2D.SetDirection( 0.0f , -0.3f );
					}
				}
				CheckDead();
				break;

			// When the 3 seconds run out, it heads inward along m_Xadd while moving back at -0.2.
			case eAIState.AI_STATE_RUN		:	/* 走る.	*/
				/* スピードダウン待ち.	*/
				if ( m_wait_time > (float)0.0f )
				{
					m_wait_time -= scale;
					if ( m_wait_time < (float)0.0f )
					{
						m_wait_time = 0.0f;
						m_Move2D.SetDirection( m_Xadd , -0.2f );
						m_State			= eAIState.AI_STATE_DECELE;
					}
				}
				if ( m_Collision != null )
				{
					/* 当たり.	*/
				}
				else
				{
					/* 当たっていない.	*/
					if ( ( m_Type == eAIType.AI_PATTERN1 ) || ( m_Type == eAIType.AI_PATTERN2 ) )
					{
						m_Xold	= m_X;
						if ( m_side > (float)0.0f ) {
							m_Move2D.SetDirection( -0.04f , (float)0.0f );
						} else {
							m_Move2D.SetDirection( 0.04f , (float)0.0f );
						}
					}
				}
				CheckDead();
				break;

			// Eases the backward speed down by 1 per second until it reaches -0.2. From 0 this
			// takes 0.2 seconds. The enemy is removed once it passes depth -5.
			case eAIState.AI_STATE_DECELE	:	/* スピードダウン.	*/
				float z_s = m_Move2D.GetDirectionY();
				if ( z_s > (float)-0.2f )
				{
					z_s -= Time.deltaTime;

					if ( z_s <= (float)-0.2f ) {
						z_s = (float)-0.2f;
					}
					m_Move2D.SetDirectionY( z_s );
				}
				if ( m_Z < (float)-5.0f )
				{
					m_Object.SetActive( false );
					m_State			= eAIState.AI_STATE_KILL;
				}
				break;

			// Alpha drops by 0.02 per speed unit, so from 1.0 it reaches 0 after 50 units. The
			// enemy is removed then, or earlier if it passes depth -5.
			case eAIState.AI_STATE_DEAD		:	/* 死亡により回転.	*/
				m_Move2D.SetDirection( 0.0f , -0.1f );
				m_Y -= ( (float)0.02f * speed );
				m_Alpha -= ( (float)0.02f * speed );
				if ( m_Alpha < (float)0.0f )
				{
					m_Alpha = 0.0f;
				}
				SetAlpha( m_Alpha );
				if ( ( m_Z < (float)-5.0f ) || ( m_Alpha == 0.0f ) )
				{
					m_Object.SetActive( false );
					m_State			= eAIState.AI_STATE_KILL;
				}
				break;

			// Destroys the instance and clears the references. The state becomes NONE, so later
			// frames do nothing.
			case eAIState.AI_STATE_KILL		:	/* カラになる.	*/
				UnityEngine.Object.Destroy( m_Object );
				m_Object		= null;	/* 消した実体をクリアする.	*/
				m_ObjControl	= null;
				DestroyCollision();
				m_State			= eAIState.AI_STATE_NONE;
				break;

			// It sinks by m_Drop each step and is removed only once its depth passes -5.
			case eAIState.AI_STATE_FALL		:	/* 消失穴に落ちる.	*/
				m_Y -= ( m_Drop * speed );
				if ( m_Z < (float)-5.0f )
				{
					m_Object.SetActive( false );
					m_State			= eAIState.AI_STATE_KILL;
				}
				break;


			// Starts one unit below ground with a 1-second wait. AI02_STATE_RUN raises m_Y to 0 as
			// the wait runs down, since m_Y equals minus the remaining wait.
			case eAIState.AI02_STATE_APPEAR	:	/* 最初の出現.	*/
				m_Y = -1.0f;
				m_Xadd				= ( m_X > (float)0.0f ) ? -0.5f : 0.5f;	/* 右側はプレイヤーと内側移動方向が逆.	*/
				m_wait_time			= 1.0f;
				m_State				= eAIState.AI02_STATE_RUN;
				cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_arrive.wav" , false );

				GameObject cpy02 = UnityEngine.Object.Instantiate( m_InEffect00Org , m_Object.transform.position , m_Object.transform.rotation ) as GameObject;	/* 出現エフェクト.	*/
				cpy02.transform.parent = m_Object.transform;

				break;

			// When the wait runs out, it starts the footstep loop and runs diagonally along m_Xadd
			// while moving back at -0.4.
			case eAIState.AI02_STATE_RUN	:	/* 斜め走り。12系統.	*/
				if ( m_wait_time > (float)0.0f )
				{
					m_wait_time -= scale;
					m_Y = -m_wait_time;
					if ( m_wait_time < (float)0.0f )
					{
						m_Y = 0.0f;
						m_wait_time			= 0.0f;
						m_State				= eAIState.AI02_STATE_DECELE;
						cChaseSe.PlayAtObj( m_ObjControl, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_footstep_loop.wav" , true );
						m_Move2D.SetDirection( m_Xadd , -0.4f );
						m_Running	= true;
					}
				}
				break;

			// Holds the backward speed at -0.4 and stays open to weapon and fence hits until it
			// passes depth -5.
			case eAIState.AI02_STATE_DECELE	:	/* スピードダウン.	*/
				float z_s3 = m_Move2D.GetDirectionY();
				if ( z_s3 > (float)-0.4f )
				{
					z_s3 -= Time.deltaTime;

					if ( z_s3 <= (float)-0.4f ) {
						z_s3 = (float)-0.4f;
					}
					m_Move2D.SetDirectionY( z_s3 );
				}

				if ( m_Z < (float)-5.0f )
				{
					m_Object.SetActive( false );
					m_State			= eAIState.AI_STATE_KILL;
				}
				CheckDead();
				break;

			// Stands still one unit below ground for ATTACK_D_APPEAR_WAIT seconds.
			case eAIState.AI02D_STATE_APPEAR	:	/* 最初の出現.	*/

				m_Y = -1.0f;
				m_wait_time	= ATTACK_D_APPEAR_WAIT;
				m_Move2D.SetDirection( (float)0.0f , (float)0.0f );


				cChaseSe.PlayAtObj( m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_arrive.wav" , false );

				GameObject cpy03 = UnityEngine.Object.Instantiate( m_InEffect00Org , m_Object.transform.position , m_Object.transform.rotation ) as GameObject;	/* 出現エフェクト.	*/
				cpy03.transform.parent = m_Object.transform;

				m_State	= eAIState.AI02D_STATE_ACCEL1;
				break;

			case eAIState.AI02D_STATE_ACCEL1:	/* 出現待ち.	*/
				if ( m_wait_time > (float)0.0f )
				{
					// m_Y is set before the decrement and rises from -1 toward 0. Halfway through
					// a 1-second wait it is -0.5.
					m_Y = -m_wait_time / ATTACK_D_APPEAR_WAIT;
					m_wait_time -= scale;
					if ( m_wait_time < (float)0.0f )
					{
						m_Y = 0.0f;
						m_wait_time			= 0.0f;
						cChaseSe.PlayAtObj( m_ObjControl, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_footstep_loop.wav" , true );
						m_Move2D.SetDirection( (float)0.0f , ATTACK_D_SPEED_Z );
						m_Running	= true;

						m_State				= eAIState.AI02D_STATE_ACCEL2;
					}
				}
				break;

			// Speeds up by 1 per second, capped at ATTACK_D_SPEED_Z, until it reaches depth 60.
			case eAIState.AI02D_STATE_ACCEL2	:	/* スピードアップ.	*/
				if ( m_Collision == null )
				{
					/* 床の衝突が無くなったら.	*/
					float z_s4 = m_Move2D.GetDirectionY();
					if ( z_s4 < ATTACK_D_SPEED_Z )
					{
						z_s4 += Time.deltaTime;
						if ( z_s4 >= ATTACK_D_SPEED_Z )
						{
							z_s4 = ATTACK_D_SPEED_Z;
						}
						m_Move2D.SetDirectionY( z_s4 );
					}

					if ( m_Z >= ATTACK_D_POS_Z )
					{
						/* プレイヤー攻撃位置に到達.	*/
						m_Z = ATTACK_D_POS_Z;

						// Writes depth 60 back into the transform, so an overshoot within the
						// frame does not carry over.
						Vector3 pos2 = m_Collision2D.transform.position;
						pos2.y = m_Z * m_MakeMap.GetCollision2DScaleY(); 
						m_Collision2D.transform.position = pos2;

						// Child colliders switch from capsule to box and are renamed and moved to
						// layer 11, and the 2D collision is turned off.
						m_Anim.SetBool( "Attack_BackJump" , true );
						m_wait_time	= ATTACK_D_ATTACK_WAIT;
						m_Move2D.SetDirection( (float)0.0f , (float)0.0f );
						/* 当たりをまともなものに.	*/
						cChaseCollision[] colls = m_Object.GetComponentsInChildren<cChaseCollision>();
						foreach( cChaseCollision coll in colls )
						{
							CapsuleCollider cap = coll.gameObject.GetComponent<CapsuleCollider>();
							if ( cap )
							{
								cap.enabled = false;
							}
							BoxCollider box = coll.gameObject.GetComponent<BoxCollider>();
							if ( box )
							{
								box.enabled = true;
							}
							coll.gameObject.name = "bomb";
							coll.gameObject.layer = 11;
						}
						SetCollision2D( false );

						m_State				= eAIState.AI02D_STATE_ATTACK1;
					}
				}
				break;

			case eAIState.AI02D_STATE_ATTACK1	:	/* 待ち.	*/
				if ( m_wait_time > (float)0.0f )
				{
					m_wait_time -= scale;
					if ( m_wait_time < (float)0.0f )
					{
						// The step is a tenth of the remaining gap. With the player at X 0, m_X
						// 2.0 and lane size 1.0, xlen is -0.2.
						float xlen =  ( m_MakeMap.GetPlayerX() - m_X ) * ATTACK_D_ATTACK_SPEED * lz;
						float zlen =  ( m_MakeMap.GetPlayerOffset() - m_Z ) * ATTACK_D_ATTACK_SPEED * vs;

						m_Move2D.SetDirection( xlen , zlen );
						m_Stand2.transform.LookAt( m_MakeMap.GetPlayerBody().transform );

						// Sets up a 0.25-second roll of m_Stand1 from a 180-degree yaw to the
						// rotation m_Stand2 took when it faced the player.
						m_Quat1 = Quaternion.Euler(0, 180, 0);
						m_Quat2 = m_Stand2.transform.localRotation;
						m_interTime = m_interTimeMax = ATTACK_D_ROLL_TIME1;

						m_State			= eAIState.AI02D_STATE_DECELE;
						cChaseSe.PlayAtObj( m_ObjControl, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_hound_spin_attack_loop.wav" , true );

						/* 回転攻撃エフェクトを出現.	*/
						GameObject cpy02_00 = UnityEngine.Object.Instantiate( m_Eff_Attack_00Org , m_Object.transform.position , m_Object.transform.rotation ) as GameObject;
						cpy02_00.transform.parent = m_Object.transform;

					}
				}
				break;

			case eAIState.AI02D_STATE_DECELE	:	/* スピードダウン(攻撃).	*/
				// Once X reaches ±2.7, it moves straight back at the current speed and rolls
				// m_Stand1 back to 180 degrees over 0.25 seconds.
				if ( m_HitWall == false )
				{
					if ( ( m_X >= ATTACK_D_ATTACK_WALL ) || ( m_X <= -ATTACK_D_ATTACK_WALL ) )
					{
						/* 攻撃終了.	*/
						m_Move2D.SetDirection( (float)0.0f , -m_Move2D.GetSpeed() );

						m_Quat1 = m_Stand1.transform.localRotation;
						m_Quat2 = Quaternion.Euler(0, 180, 0);
						m_interTime = m_interTimeMax = ATTACK_D_ROLL_TIME2;

						m_HitWall = true;
					}
				}

				// With max 0.25 and 0.1 seconds left, the Slerp fraction is 0.6. The clamp to 0
				// lets the last frame land exactly on m_Quat2.
				if ( m_interTime > (float)0.0f )
				{
					m_interTime -= Time.deltaTime;
					if ( m_interTime < (float)0.0f )
					{
						m_interTime = 0.0f;
					}
					m_Stand1.transform.localRotation = Quaternion.Slerp( m_Quat1 , m_Quat2 , ( ( m_interTimeMax - m_interTime ) / m_interTimeMax ) );
				}

				if ( m_Z < (float)-5.0f )
				{
					m_Object.SetActive( false );
					m_State			= eAIState.AI_STATE_KILL;
				}
				break;
			}
		}
		//================================
		// 更新.
		//================================
		public override void UpdateEnemy( float px , float pz )
		{
			// Base processing runs first, then the appear delay holds everything else back. On the
			// frame the delay expires, the renderers turn on and the update goes ahead.
			base.UpdateEnemy( px , pz );
			
			if ( m_AppearWait > (float)0.0f )
			{
				m_AppearWait -= Time.deltaTime;
				
				if ( m_AppearWait < (float)0.0f )
				{
					m_AppearWait = 0.0f;
					SetRenderer( true );
				}
				else
				{
					return;
				}
			}
	
			// All four patterns share UpdateA, which branches on m_Type and m_State. AI_NONE does
			// nothing.
			switch ( m_Type )
			{
			case eAIType.AI_NONE		:	/* 動かない.	*/
				break;
				
			case eAIType.AI_PATTERN1	:	/* 右から死滅回遊魚.	*/
			case eAIType.AI_PATTERN2	:	/* 左から死滅回遊魚.	*/
			case eAIType.AI_PATTERN3	:	/* 右左からの死滅回遊魚.	*/
			case eAIType.AI_PATTERN4	:	/* 右左からの死滅回遊魚.	*/
				UpdateA( px , pz );
				break;
			}
		}
	}
}
