/*
 * Runs a second chase-mode enemy with the same life cycle as the first. It loads shared prefabs
 * once, then EntryEnemy instantiates the prefab and fills an mbChaseEnemy060 behaviour from the
 * spawn array. Two kinds are accepted, each with its own parameter layout, and the enemy preloads
 * two bullet classes. EntryEnemy caches the prefab's Animator, which SetDead and ExecDamage use
 * for death animation. Per frame, UpdateEnemy waits out the appearance delay and calls UpdateA,
 * which re-reads position, checks fences, handles falling and destroys the object from the kill
 * state. Death by weapon or by fence goes through SetDead.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseEnemy060 : cChaseEnemy
	{
		public const string	EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne015_001/";
		public const string	COMPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
		
		/// <summary>
		/// Behaviour component of the spawned prefab. It supplies tuning fields, state names and
		/// wall-attack values, and the position copied back each frame.
		/// </summary>
		private mbChaseEnemy060	m_Beh;
		
		/// <summary>
		/// Shared by every instance: preload fills it, unload clears it.
		/// </summary>
		private static GameObject	m_EnemyOrg;
		
		private static GameObject	m_HitEffect02Org;
		private static GameObject	m_OutEffect00Org;

		public GameObject	m_ScaleObj;
		private GameObject	m_HipsObj;
		/// <summary>
		/// First Animator found under the spawned object; SetDead checks it before use.
		/// </summary>
		private Animator	m_Anim;
		
		/// <summary>
		/// Downward speed set to 0.25 when the floor disappears, applied to m_Y each fall frame.
		/// </summary>
		private float		m_Drop;

		public cChaseEnemy060( GameObject obj ) : base( obj )
		{
			preload();

			m_Anim = null;
			
			// ナンバー設定
			m_EnemyId = 60;

			// 捕縛キャンセルフラグ
			QuakeCancel = true;

			// めり込みサイズ
			IllSize = 0;
		}

		//-------------------------------------------------------------
		// static.
		//-------------------------------------------------------------
		static bool	m_Loaded = false;

		//-------------------------------------------------------------
		// const.
		//-------------------------------------------------------------
		private string		BODY_ROOT			= "mdl_all";
		private string		STATE_DEATH			{ get { return m_Beh.STATE_DEATH; } }
		private string		STATE_DAMAGE		{ get { return m_Beh.STATE_DAMAGE; } }
		
		/// <summary>
		/// 画面外との境界線
		/// </summary>
		private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }
		
		//--------------------------------------------------
		// preload & unload.
		//--------------------------------------------------
		public static void preload()
		{
			// Loads once: m_Loaded is set true at the end, so later constructors skip the loads
			// until unload resets it.
			if ( m_Loaded == false )
			{
				string filepath = "Assets/ABResources/Chase/";

				// 親
				m_EnemyOrg				= cResources.Load( ( filepath + "Enemy/enemy060.prefab" ) ) as GameObject;
	
				// エフェクト系
				m_HitEffect02Org	= cResources.Load( ( COMPATH + "Hit/Eff_KnockHit_Demo_00.prefab" ) ) as GameObject;
				m_OutEffect00Org	= cResources.Load( ( COMPATH + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_S_00.prefab" ) ) as GameObject;
	
				// モード
				mbChaseEnemy060.preload();
	
				// バレットの読み込み
				cChaseBulletE0601.preload();		// 壁に張り付く弾
				cChaseBulletE0602.preload();		// 塔に張り付く毒沼
				

				m_Loaded = true;
			}
		}
		
		
		/// <summary>
		/// Releases shared prefabs and the behaviour and bullet resources, then clears m_Loaded so
		/// preload loads again.
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg				= null;
			
			// エフェクト系
			m_HitEffect02Org		= null;
			m_OutEffect00Org		= null;

			// モード
			mbChaseEnemy060.unload();

			// バレットの解放
			cChaseBulletE0601.unload();		// 壁に張り付く弾
			cChaseBulletE0602.unload();		// 塔に張り付く毒沼

			m_Loaded = false;
		}


		~cChaseEnemy060()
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

			// コースがなかったら何もしない
			if( m_MakeMap.ExistFloor( 10.0f ) == false )
			{
				// The floor must exist at z 10 before anything is instantiated.
				return( null );
			}
			
			// ロックオン座標
			m_MateriaHitOffsetY = 1.0f;

			// 防御力確保
			m_Defense		= ( int )m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_060_DEFENSE );

			// グループかどうかを設定
			m_IsGroup		= group;

			// 自分の座標を算出
			m_X = posX - 2;
			// Provisional values; each accepted kind below replaces them.
			m_Z = 0.0f;
			
			m_Object	= null;

			m_Kind		= kind;
			
			m_Object		= ( GameObject.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation ) ) as GameObject;
			// The prefab must carry an mbChaseEnemy060, because every kind writes tuning values
			// into m_Beh.
			m_Beh			= m_Object.GetComponentInChildren< mbChaseEnemy060 >();
			m_Beh.m_Enemy	= this;
			m_Beh.m_MakeMap	= m_MakeMap;

			// データをもとに設定
			switch( kind )
			{
				case cChaseItem.eItemKind.ENEMY_060_01:
				{
					// Kind 01 reads target[0] to target[4]: target[1] = 200 gives a wait of 2.0,
					// target[2] is the warp count as given, and target[3] is scaled by 0.1.
					// Position: posX 25 gives m_X 0.5, and target[0] = 3 adds 1.0 to the player
					// offset.
					m_X = ( posX - 20 ) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + ( target[ 0 ] * 0.1f ) / 0.3f;
	
					// 種類を設定
					m_Type = eAIType.AI_PATTERN1;
					
					m_Beh.ATK01_WAIT1		= target[ 1 ] * 0.01f;
					m_Beh.ATK01_WARP_NUM	= target[ 2 ];
					m_Beh.ATK01_ATK_SPEED	= target[ 3 ] * 0.1f;
					m_Beh.ATK01_WAIT2		= target[ 4 ] * 0.01f;
					
					// 親
					m_Object.transform.parent = parent;
					
					m_Object.name = "enemy060_01";
	
					// 状態を設定
					m_State = eAIState.AI_STATE_RUN;
	
					break;
				}
			
				case cChaseItem.eItemKind.ENEMY_060_02:
				{
					// Kind 02 reads target[0] to target[10], so the array needs eleven entries.
					// Speeds, distance and rate use 0.1 (target[2] = 35 gives 3.5) and times use
					// 0.01. The slip damage is used as given, except that zero or less becomes 1.
					m_X = ( posX - 20 ) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + ( target[ 0 ] * 0.1f ) / 0.3f;
					
					// 種類を設定
					m_Type = eAIType.AI_PATTERN2;
					
					m_Beh.ATK02_MOVE_SPD1		= target[ 1 ] * 0.1f;
					m_Beh.ATK02_PLAYER_DIST		= target[ 2 ] * 0.1f;
					m_Beh.ATK02_SPIN_STOP_TIME	= target[ 3 ] * 0.01f;
					m_Beh.ATK02_CHARGE_TIME		= target[ 4 ] * 0.01f;
					m_Beh.ATK02_ACID_MOVE_SPD	= target[ 5 ] * 0.1f;
					m_Beh.ATK02_WAIT_TIME		= target[ 6 ] * 0.01f;
					m_Beh.ATK02_POISON_RATE			= target[ 7 ] * 0.1f;
					m_Beh.ATK02_POISON_SLIP_TIME	= target[ 8 ] * 0.01f;
					m_Beh.ATK02_POISON_SLIP_INTERVAL= target[ 9 ] * 0.01f;
					m_Beh.ATK02_POISON_SLIP_DAMAGE	= ( target[ 10 ] > 0 )? target[ 10 ] : 1;
					
					// 親
					m_Object.transform.parent = parent;

					m_Object.name = "enemy060_02";
					
					//　状態を設定
					m_State = eAIState.AI_STATE_RUN;
					
					break;
				}

				case cChaseItem.eItemKind.ENEMY_060_03:
				case cChaseItem.eItemKind.ENEMY_060_04:
				{
					// Kinds 03 and 04 destroy the object already instantiated and return null.
					// Kinds not listed in this switch leave m_Type and m_State unset but still
					// complete the setup below.
					GameObject.Destroy( m_Object );
					return( null );
				}
			}
			
			
			// Unity's implicit bool here is false for a null or destroyed object, so the remaining
			// setup runs only on a live instance.
			if( m_Object )
			{
				// Cached for SetDead and ExecDamage, which set the death flag directly on it.
				m_Anim = m_Object.GetComponentInChildren<Animator>();

				// 出現演出設定
				SetEntry( delay, "Hips", 0.6f, 1.0f );
				
				// 質量を戻します
				m_Rigidbody2D.mass = 1.0f;

				// 壁攻撃MOVE
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				// Next, m_Xadd points toward the centre: m_X 0.5 gives -0.5, and m_X 0 gives +0.5.
				// The collision body is then placed at m_X times lane size and m_Z times the
				// collision Y scale, which UpdateA divides back out.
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
					// Takes the first direct child named "shadow"; deeper descendants are not
					// searched.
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
				// The behaviour must hold the spawn position, since UpdateEnemy copies m_Beh's
				// position back every frame.
				m_Beh.m_Z = m_Z;
			}
			
			return( m_Object );

		}

		
		/// <summary>
		/// 死亡モーション
		/// </summary>
		private void SetDead( eCauseOfDeath deadType )
		{
			// Collision goes off first so no further hits or fence checks reach the dying enemy.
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
			
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
			
			// 状態設定
			m_State = eAIState.AI_STATE_DEAD;
			m_Alpha	= 1.0f;
			avt		= 0;
			
			// 死んだ時のエフェクト
			GameObject effFront = null;
			// The extra hit effect is spawned only when the cause is not a weapon; the fade-out
			// effect is parented to the enemy for every cause.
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
				// Fence deaths skip particles. The limit point is looked up with the fixed enum
				// value z015001, not with m_EnemyId.
				int emitCount = ( int )m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_060_PARTICLE );
				float enemyLimitPoint	= Rebirth1.GM.cBattleParam.GetLimitPointOfEnemyDead( Rebirth1.GM.eChaseEnemy.z015001 );
				EmitLifeStream( m_Object, 0.0f, emitCount, enemyLimitPoint );
			}

			if( m_Anim )
			{
				// Animatorにパラメーター設定
				m_Anim.SetBool( STATE_DEATH, true );
			}

			// 死んだ時の動作
			ExecDead();
		}

		
		/// <summary>
		/// Only the DEAD state is ignored here; KILL is not excluded. Zero or negative damage only
		/// reaches the base class, and every other hit ends by passing the damage to the base
		/// class.
		/// </summary>
		protected override void ExecDamage( long damageValue, int flag )
		{
			// 死んでいたら何もしない
			if( m_State == eAIState.AI_STATE_DEAD )
			{
				return;
			}

			// ダメージが無ければ親のダメージのみ実行する
			if( damageValue <= 0 )
			{
				base.ExecDamage( damageValue, flag );
				return;
			}

			// Zero or less on avt is treated as the defeating hit.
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
				m_Anim.SetBool( STATE_DEATH, true );

				DestroyLockOn();
			}
			else
			{
				if( flag == 0 )
				{
					m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
				}
				
				// Animatorにパラメーター設定
				if( m_Beh.m_DamageMotionEnable == true )
				{
					// The damage animation plays only while the behaviour's m_DamageMotionEnable
					// is true; the sound plays either way when flag is 0.
					m_Beh.SetAnimationParameter( STATE_DAMAGE, true );
				}
			}

			// 親のダメージを実行する
			base.ExecDamage( damageValue, flag );
		}

		/// <summary>
		/// 壁に衝突していたら死ぬ
		/// </summary>
		void CheckDead()
		{
			// Fence deaths are checked only while running with a live object. A matched entry is
			// removed from the map's shared list and the method returns at once, so the loop never
			// walks the shortened list.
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
		/// SetDead records HIT_TO_FENCE, so no particles are emitted for this death.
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
		private void UpdateA( float px, float pz )
		{
			// ロックオン
			UpdateLockOn();

			// Frame delta used for the fall distance.
			float dt = GetDeltaTime();

			// 突き落とされた場合
			if( m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL )
			{
				// No floor under m_Z starts a fall: collision off, direction down, state FALL. A
				// fall or kill already underway is left alone.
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
			// Position comes from the collision body with the spawn scaling divided out, then kept
			// from going below POS_Z_LIMIT.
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
					// Clearing these references makes CheckDead return early. GetControlTransform
					// also relies on m_ObjControl, so it must not be called after this step.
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
					// The fall also moves at speed 3. Below -5 in depth the object is hidden and
					// marked KILL, and it is destroyed on the next call.
					Move2D.SetSpeed( 3.0f );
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
			// Order per frame: base update, fence check, appearance countdown, then UpdateA. The
			// countdown advances only during the race, and the renderer is enabled once the wait
			// drops below zero.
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
			
			// UpdateA runs while racing and not frozen, or whenever avt is 0, which SetDead sets,
			// so the death sequence continues even while frozen.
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
			
			// The behaviour's position overrides the values UpdateA computed.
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

		public void SetFadeTime( float time )
		{
			// Sets the fade-in time on every Eff_EnemyFade2 under m_TargetTrans; does nothing when
			// m_TargetTrans is null.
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

		public Transform GetControlTransform()
		{
			// Valid only once GetObjControl has set m_ObjControl during EntryEnemy.
			return( m_ObjControl.transform );
		}
	}
}
