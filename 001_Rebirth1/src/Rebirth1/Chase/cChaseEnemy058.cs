/*
 * Runs one chase-mode enemy. The prefab, hit effect and fade-out effect are loaded into static
 * fields that all instances share, and an mbChaseEnemy058 component on the spawned prefab holds
 * the attack tuning and the position this class reports. EntryEnemy instantiates the prefab and
 * copies the spawn array into that component through setEntryParameter. It then places the 2D
 * collision body and returns the object, or null when the map, the floor or the kind is missing.
 * Each frame UpdateEnemy waits out the appearance delay and calls UpdateA, which re-reads position
 * from the collision body, checks fences and handles falling off the floor. From the kill state,
 * UpdateA destroys the object. Weapon deaths and fence deaths both end in SetDead, which stops
 * audio, spawns effects, emits particles and calls ExecDead.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseEnemy058 : cChaseEnemy
	{
		public const string	EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_003/";
		public const string	COMPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		/// <summary>
		/// Behaviour component found on the spawned prefab. It supplies state names, the sound
		/// name, the z limit and wall-attack values, and UpdateEnemy copies its position back into
		/// this object at the end of every update.
		/// </summary>
		private mbChaseEnemy058	m_Beh;
		/// <summary>
		/// Source prefabs shared by every instance: preload fills them and unload sets them to
		/// null, so they must be loaded before EntryEnemy or SetDead instantiates from them.
		/// </summary>
		private static GameObject	m_EnemyOrg;
		private static GameObject	m_HitEffect02Org;
		private static GameObject	m_OutEffect00Org;

		/// <summary>
		/// Downward speed used while falling: set to 0.25 when the floor disappears, and each fall
		/// frame subtracts m_Drop times the frame delta from m_Y.
		/// </summary>
		private float		m_Drop;

		public cChaseEnemy058( GameObject obj ) : base( obj )
		{
			// Loading here ensures m_EnemyOrg and the effect prefabs exist before EntryEnemy or
			// SetDead instantiates them.
			preload();

			// ナンバー設定
			m_EnemyId = 58;

			// 捕縛キャンセルフラグ
			QuakeCancel = true;
			
			// めり込みサイズ
			IllSize = 1;
		}

		//-------------------------------------------------------------
		// static.
		//-------------------------------------------------------------
		static bool	m_Loaded = false;

		//-------------------------------------------------------------
		// const.
		//-------------------------------------------------------------
		private string		BODY_ROOT			= "mdl_all";
		/// <summary>
		/// These properties read through m_Beh, so they work only after EntryEnemy has assigned it;
		/// before that they dereference null.
		/// </summary>
		private string		STATE_DEATH			{ get { return m_Beh.STATE_DEATH; } }
		private string		STATE_DAMAGE		{ get { return m_Beh.STATE_DAMAGE; } }
		private string		SE_SWORD_HIT		{ get { return m_Beh.SE_SWORD_HIT; } }

		/// <summary>
		/// 画面外との境界線
		/// </summary>
		private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

		//--------------------------------------------------
		// preload & unload.
		//--------------------------------------------------
		public static void preload()
		{
			if( m_Loaded == true )
			{
				return;
			}
			
			string filepath = "Assets/ABResources/Chase/";
			
			// 親
			m_EnemyOrg			= cResources.Load( ( filepath + "Enemy/enemy058.prefab" ) ) as GameObject;

			// エフェクト系
			m_HitEffect02Org	= cResources.Load( ( COMPATH + "Hit/Eff_KnockHit_Demo_00.prefab" ) ) as GameObject;
			m_OutEffect00Org	= cResources.Load( ( COMPATH + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab" ) ) as GameObject;

			// モード
			mbChaseEnemy058.preload();

			// バレットの読み込み
			cChaseBulletE0581.preload();		// 壁に張り付く弾
		}

		/// <summary>
		/// Drops the shared prefab references, asks the behaviour and bullet classes to release
		/// theirs, and clears m_Loaded so the next preload loads again.
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg				= null;
			
			// エフェクト系
			m_HitEffect02Org		= null;
			m_OutEffect00Org		= null;

			// モード
			mbChaseEnemy058.unload();
			
			// バレットの解放
			cChaseBulletE0581.unload();					// 壁に張り付く弾
			
			m_Loaded = false;
		}

		~cChaseEnemy058()
		{
		}

		/// <summary>
		/// ゲームオブジェクトを生成して初期化する
		/// </summary>
		/// <returns>正常に開始できたかどうか</returns>
		/// <param name="parentTrans">親トランスフォーム</param>
		/// <param name="kind">種類</param>
		/// <param name="posX">X座標(200で通路一本分なので注意)</param>
		/// <param name="group">グループで生成するかどうか</param>
		/// <param name="delay">delay</param>
		/// <param name="target">目標</param>
		public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target )
		{
			// マップパーツが存在しなかったら何もしない
			if( m_MakeMap == null )
			{
				return( null );
			}

			// ゲートがあるかどうか
			if( m_MakeMap.ExistFloor( 10.0f ) == false )
			{
				// The floor must exist at z 10 before anything is instantiated; otherwise nothing
				// is created and the caller gets null.
				return( null );
			}

			// ロックオン座標
			m_MateriaHitOffsetY	= 1.0f;
			
			// 防御力確保
			m_Defense		= ( int )m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_058_DEFENSE );

			// グループかどうかを設定
			m_IsGroup		= group;

			// 自分の座標を算出
			m_X = posX - 2;
			// Provisional coordinates; they are replaced by the scaled values once the kind has
			// been accepted.
			m_Z = 0.0f;
			
			m_Object		= null;

			m_Kind			= kind;

			m_Object		= ( GameObject.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) ) as GameObject;
			if( m_Object == null ) 
			{
				return( null );
			}
			// Every following step dereferences m_Beh, so the prefab must carry an mbChaseEnemy058
			// in its hierarchy.
			m_Beh			= m_Object.GetComponentInChildren< mbChaseEnemy058 >();
			m_Beh.m_Enemy	= this;
			m_Beh.m_MakeMap	= m_MakeMap;

			// データをもとに設定
			if( setEntryParameter( kind, ref target ) == false )
			{
				// A rejected kind leaves no object behind: the instance just created is destroyed
				// before returning null.
				GameObject.Destroy( m_Object );
				return( null );
			}

			// Spawn column to lane units: posX 30 gives (30-20)*0.1 = 1.0, and posX 20 gives 0.
			m_X = ( posX - 20 ) * 0.1f;
			// Depth is the player offset plus target[0] scaled by 0.1/0.3, so target[0] = 3 adds
			// 1.0.
			m_Z = m_MakeMap.GetPlayerOffset() + ( target[ 0 ] * 0.1f ) / 0.3f;

			// 親設定
			m_Object.transform.parent = parent;
			
			// 状態設定
			m_State = eAIState.AI_STATE_RUN;

			// 出現演出設定
			SetEntry( delay, "Hips", 0.6f, 1.0f );

			// 質量を戻します
			m_Rigidbody2D.mass = 1.0f;

			// 壁攻撃MOVE
			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			// Next, m_Xadd takes the sign opposite to m_X: m_X 1.0 gives -0.5, and m_X 0 gives
			// +0.5. The collision body is then placed at m_X times lane size and m_Z times the
			// collision Y scale, which is the inverse of the division UpdateA applies when reading
			// position back.
			m_WallAttackLimit  = m_Beh.WALL_ATTACK_LIMIT;

			// Ｘ中心に寄っていく方向が違うので、ここで方向補正
			m_Xadd = m_X > 0.0f ? -0.5f : 0.5f;

			// コリジョンもあわせる
			m_Collision2D.transform.position	= new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0 );
			m_Collision2D.layer					= 18;

			// αシェーダー用。
			SetupAlphaShader( "dummy", BODY_ROOT );

			// member setting
			m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			m_MakeMap.SetModelLayer( m_Object, 16 );

			// cChaseObjectControl を取得する
			GetObjControl();

			// ShadowObjを保存
			for( int i = 0; i < m_Object.transform.childCount; i++ )
			{
				// Only direct children are searched, and the first one named "shadow" wins;
				// without a match m_ShadowObj keeps its earlier value.
				Transform t = m_Object.transform.GetChild( i );
				if( t == null )
				{
					continue;
				}

				if( t.name == "shadow" )
				{
					m_ShadowObj		= t.gameObject;
					break;	
				}
			}

			// 最後に座標保持
			m_Beh.m_X = m_X;
			// The behaviour must hold the final spawn position, because UpdateEnemy overwrites
			// m_X, m_Y and m_Z from m_Beh on every frame.
			m_Beh.m_Z = m_Z;

			return( m_Object );
		}

		/// <summary>
		/// Only ENEMY_058_01 is accepted; any other kind makes EntryEnemy destroy the object it
		/// has already instantiated and return null.
		/// </summary>
		private bool setEntryParameter( cChaseItem.eItemKind kind, ref int[] target )
		{
			switch( kind )
			{
			case cChaseItem.eItemKind.ENEMY_058_01:
				return( setAttack1EntryParameter( ref target ) );
			default:
				break;
			}

			return( false );
		}

		/// <summary>
		/// Reads target[1] to target[7], so the array needs at least eight entries. Indices 1, 3, 5
		/// and 6 are scaled by 0.01 and 2 and 4 by 0.1 (target[1] = 150 gives 1.5). Index 7 is used
		/// as given, except that a value of zero or less becomes 1.
		/// </summary>
		private bool setAttack1EntryParameter( ref int[] target )
		{
			m_Type = eAIType.AI_PATTERN1;
			
			m_Beh.ATK01_APPEAR_WAIT_TIME	= target[ 1 ] * 0.01f;
			m_Beh.ATK01_RUSH_SPD			= target[ 2 ] * 0.1f;
			m_Beh.ATK01_WALL_WAIT_TIME		= target[ 3 ] * 0.01f;
			m_Beh.ATK01_FIRE_RATE			= target[ 4 ] * 0.1f;
			m_Beh.ATK01_FIRE_SLIP_TIME		= target[ 5 ] * 0.01f;
			m_Beh.ATK01_FIRE_SLIP_INTERVAL	= target[ 6 ] * 0.01f;
			m_Beh.ATK01_FIRE_SLIP_DAMAGE	= ( target[ 7 ] > 0 )? target[ 7 ] : 1;

			m_Object.name = "enemy058_01";

			return( true );
		}

		/// <summary>
		/// 死亡モーション
		/// </summary>
		private void SetDead( eCauseOfDeath deadType )
		{
			// Collision is turned off first so no further hits or fence checks reach an enemy that
			// is dying.
			SetCollision2D( false );
			RemoveCollision();

			// どうやって死んだか設定
			m_CauseOfDeath	= deadType;

			// スピードを戻します
			if( m_Running == true && m_ObjControl != null )
			{
				if( m_ObjControl.audio != null )
				{
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			
			playAudio( SE_SWORD_HIT );

			// 状態設定
			m_State = eAIState.AI_STATE_DEAD;
			m_Alpha	= 1.0f;
			avt		= 0;

			// 死んだ時のエフェクト
			GameObject effFront = null;
			// The extra hit effect is spawned only for deaths not caused by a weapon; the fade-out
			// effect follows for every cause. Both are parented to the enemy so they move and are
			// destroyed with it.
			if( deadType != eCauseOfDeath.HIT_TO_WEAPON )
			{
				effFront			= ( GameObject.Instantiate( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation ) ) as GameObject;
				effFront.transform.parent = m_Object.transform;
			}
			GameObject effBehind = ( GameObject.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) ) as GameObject;
			effBehind.transform.parent = m_Object.transform;

			// フェンスに当たったら
			if( deadType != eCauseOfDeath.HIT_TO_FENCE )
			{
				// Fence deaths emit no particles. Otherwise the count comes from the stage
				// parameter and the limit point is looked up by this enemy's id.
				int emitCount = ( int )m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_058_PARTICLE );
				float enemyLimitPoint = Rebirth1.GM.cBattleParam.GetLimitPointOfEnemyDead( (Rebirth1.GM.eChaseEnemy)m_EnemyId );
				EmitLifeStream( m_Object, 0.0f, emitCount, enemyLimitPoint );
			}

			// Animatorにパラメーター設定
			setAnimationParameter( STATE_DEATH );

			// 死んだ時の動作
			ExecDead();
		}

		/// <summary>
		/// Hits on an enemy that is already dead or being killed are ignored. Zero or negative
		/// damage only reaches the base class. When avt is zero or less the hit is fatal. Either
		/// branch then passes the damage to the base class.
		/// </summary>
		protected override void ExecDamage( long damageValue, int flag )
		{
			// 死んでいたら何もしない
			if( m_State == eAIState.AI_STATE_DEAD || m_State == eAIState.AI_STATE_KILL )
			{
				return;
			}

			// ダメージが無ければ親のダメージのみ実行する
			if( damageValue <= 0 )
			{
				base.ExecDamage( damageValue, flag );
				return;
			}

			if ( avt <= 0 )
			{
				// 撃破演出を行うに設定する
				avt = 0;

				// 被ダメージ許可が無い場合は、効果音をならす
				if( flag == 0 )
				{
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
				}

				// モードチェンジ
				m_State = eAIState.AI_STATE_DEAD;

				// 最初のダメージがホールドの当たり判定以外だったら、死亡エフェクトが無いはず。
				// どんな初手でも大丈夫なようにマジックでセットしておく
				SetUniqueFadeIn( false );

				// 死亡演出
				SetDead( eCauseOfDeath.HIT_TO_WEAPON );
				
				// Animatorにパラメーター設定
				m_Beh.SetAnimationParameter( STATE_DEATH, true );
				
				// Removing the lock-on last means SetDead and the death animation run while the
				// target marker still exists.
				DestroyLockOn();
			}
			else
			{
				// 被ダメージ許可が無い場合は、効果音をならす
				if( flag == 0 )
				{
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
				}
				
				// Animatorにパラメーター設定
				setAnimationParameter( STATE_DAMAGE );
			}

			// 親のダメージを実行する
			base.ExecDamage( damageValue, flag );
		}

		/// <summary>
		/// 壁に衝突していたら死ぬ
		/// </summary>
		void CheckDead()
		{
			// Fence deaths are checked only while running with a live object. A matching fence
			// entry is removed from the map's shared list by index, and the method returns at once
			// so the loop never continues over the shortened list.
			if( m_MakeMap == null )
			{
				return;
			}

			if( m_Object == null || m_State != eAIState.AI_STATE_RUN )
			{
				return;
			}
			
			System.Collections.ArrayList fenceHit = m_MakeMap.GetEnemyFenceHit();
			for( int i = 0; i < fenceHit.Count; i++ )
			{
				GameObject work = fenceHit[ i ] as GameObject;

				cChaseCollision coll = work.GetComponentInChildren< cChaseCollision >();
				if( coll == null )
				{
					continue;
				}

				if( IsChild( work ) == true )
				{
					// フェンスにあたったら死ぬ
					setDeadByGimmick();
					
					// あたり判定をある程度削除しておく
					fenceHit.RemoveAt( i );
					return;
				}
			}

			// フェンスと同時に検出されないため、ギミックのスルーを検証し死ぬ。
			if( checkThroughGimmicks() == true )
			{
				setDeadByGimmick();
			}
		}

		/// <summary>
		/// SetDead records HIT_TO_FENCE, so this death skips the particle emission.
		/// </summary>
		private void setDeadByGimmick()
		{
			// 死ぬ
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );

			// モードチェンジ
			m_State = eAIState.AI_STATE_DEAD;

			// 死亡演出
			SetDead( eCauseOfDeath.HIT_TO_FENCE );

			// ロックオン削除
			DestroyLockOn();

			avt = 0;
		}


		/// <summary>
		/// 基本動作
		/// </summary>
		void UpdateA( float px, float pz )
		{
			// ロックオン
			UpdateLockOn();

			// Frame delta used for the fall distance below.
			float dt = GetDeltaTime();

			// 突き落とされた場合
			if( m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL )
			{
				// When no floor remains under m_Z, the enemy is pushed off: collision is disabled,
				// movement points down, and the state becomes FALL. A fall or kill already in
				// progress is not restarted.
				if( m_MakeMap.ExistFloor( m_Z ) == false )
				{
					SetCollision2D( false );
					
					m_Move2D.SetDirection( 0.0f, -1.0f );
					m_State		= eAIState.AI_STATE_FALL;
					m_Drop		= 0.25f;
				}
			}

			// 自分の座標を再設定
			float laneSize			= m_MakeMap.GetLaneSize();
			float coll2DScaleY		= m_MakeMap.GetCollision2DScaleY();
			// Position is rebuilt from the collision body by dividing out the scales applied at
			// spawn, then kept from going below POS_Z_LIMIT.
			m_X	= m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / coll2DScaleY;
			if( m_Z < POS_Z_LIMIT )
			{
				m_Z = POS_Z_LIMIT;
			}
			
			switch( m_State )
			{
				case eAIState.AI_STATE_NONE:
				{
					break;
				}
				
				case eAIState.AI_STATE_RUN:	// 走ってる途中
				{
					CheckDead();
					break;
				}
				
				case eAIState.AI_STATE_KILL: // キル
				{
					// オーディオのセットを行う
					SeSuccession();
					
					//////// ここから破棄処理
					// ロックオンを解除する
					DestroyLockOn();
					
					// 解除して
					GameObject.Destroy( m_Object );
					// Clearing the references makes CheckDead and later frames skip this enemy;
					// the state then drops to NONE, which does nothing.
					m_Object = null;
					m_ObjControl = null;
					
					// コリジョンを削除して
					DestroyCollision();
					//////////////////////
					
					// 状態遷移
					m_State = eAIState.AI_STATE_NONE;
	
					break;
				}
					
				case eAIState.AI_STATE_FALL:
				{
					// 下に落とす
					m_Y -= m_Drop * dt;
					Move2D.SetDirection( 0.0f, -1.0f );
					
					// Once m_Z is below -5 the object is hidden and marked KILL; the next UpdateA
					// call destroys it.
					if( m_Z < -5.0f )
					{
						m_Object.SetActive( false );
						
						// 状態遷移
						m_State = eAIState.AI_STATE_KILL;
					}
					
					break;
				}
			}
		}
		
		//--------------------------------------------------
		// cChaseEnemyvirtual.
		//--------------------------------------------------
		public override void UpdateEnemy( float px, float pz )
		{
			// Order per frame: base update, fence check, appearance countdown, and then UpdateA.
			// The countdown runs only while the race is on, and the renderer is enabled once the
			// wait drops below zero.
			if( m_MakeMap == null )
			{
				return;
			}

			// 基本更新
			base.UpdateEnemy( px, pz );

			// 状態チェック
			CheckDead();

			// まだ出現してなかったら、出現演出が完了するまでは何もしない
			if( m_AppearWait > 0.0f )
			{
				// レース中か？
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

			// The state update runs while racing and not frozen, or whenever avt is 0, which
			// SetDead sets, so a dying enemy keeps updating even when frozen.
			if( ( m_MakeMap.IsRaceStatRace() == true && Freezed == false ) || avt == 0 )
			{
				// 状態更新
				switch( m_Type )
				{
					case eAIType.AI_NONE:
					{
						break;
					}
					
					case eAIType.AI_PATTERN1:
					case eAIType.AI_PATTERN2:
					case eAIType.AI_PATTERN3:
					case eAIType.AI_PATTERN4:
					{
						UpdateA( px, pz );
						break;
					}
				}
			}
			
			// The behaviour's position overrides whatever UpdateA computed this frame.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}

		/// <summary>
		/// エフェクト用
		/// </summary>
		/// <param name="val">If set to <c>true</c> value.</param>
		public void SetUniqueFadeIn( bool val )
		{
			SetFadeIn( val );
		}

		/// <summary>
		/// Sets the fade-in time on every Eff_EnemyFade2 under m_TargetTrans; does nothing when
		/// m_TargetTrans is null.
		/// </summary>
		public void SetFadeTime( float time )
		{
			if( m_TargetTrans == null )
			{
				return;
			}

			Eff_EnemyFade2[] eFade = m_TargetTrans.gameObject.GetComponentsInChildren< Eff_EnemyFade2 >();
			foreach( Eff_EnemyFade2 elem in eFade )
			{
				elem.m_fade_in = time;
			}
		}
		
		private void playAudio( string seName )
		{
			m_Beh.PlayAudio( seName, null );
		}

		private void setAnimationParameter( string stateName, bool enable = true )
		{
			m_Beh.SetAnimationParameter( stateName, enable );
		}
	}
}
