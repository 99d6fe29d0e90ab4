/*
 * Drives one chase-mode enemy type. The static preload caches prefab templates once, and
 * EntryEnemy clones one, picks one of four setups by item kind from the target array, and places
 * the 2D collision proxy that carries its position. Each frame UpdateEnemy runs the base update,
 * the fence and gimmick death check and the appear delay, then hands control to UpdateA. UpdateA
 * is a state machine that reads the position back from the proxy, counts timers down in avs and
 * sets the 2D move direction. Tuning values are read through the mbChaseEnemy008 component on the
 * clone, so they are only valid after EntryEnemy assigns m_Beh. ExecDamage and setDeadByGimmick
 * end in SetDead, which puts the enemy into AI_STATE_DEAD; UpdateA then fades it out and destroys
 * it through AI_STATE_KILL.
 */
using UnityEngine;
using System.Collections;


namespace Rebirth1.Chase
{
	
	//----------------------------------------------------------------
	/// <summary>
	/// チェイスエネミークラス
	/// </summary>
	//----------------------------------------------------------------
	public class cChaseEnemy008 : cChaseEnemy {
		
		/// <summary>
		/// In the pattern-1 wind-up, the attack-back animation flag is raised on the frame the
		/// countdown drops past this many seconds.
		/// </summary>
		private const float		ATTACK_EFFECT_TIME		= 0.5f;				// 攻撃予備動作・エフェクト消え時間（秒）
		
		/// <summary>
		/// Set in EntryEnemy from the spawned clone; every tuning property below reads through it,
		/// so none of them may be used before that.
		/// </summary>
		private mbChaseEnemy008		m_Beh;								// エネミービヘイビア
	
		/// <summary>
		/// Templates shared by all instances, filled by preload and cleared by unload; spawns and
		/// effects are made by cloning them with Instantiate.
		/// </summary>
		private static GameObject m_EnemyOrg                = null;
		private static GameObject m_HitEffect01Org          = null;
		private static GameObject m_HitEffect02Org          = null;
        private static GameObject m_InEffect00Org           = null;
        private static GameObject m_OutEffect00Org          = null;
		private static GameObject m_Eff_Attack_00Org		= null;
		/// <summary>
		/// Created only for the ENEMY_008_05 kind: stand1 takes over the model's children so
		/// rotating it turns the whole model, and stand2 stays empty and is only read as a rotation
		/// target.
		/// </summary>
		private GameObject		  m_Stand1				    = null;
		private GameObject		  m_Stand2				    = null;
		
		private	Animator		m_Anim						= null;				// アニメーション
		/// <summary>
		/// Latches the first time the ENEMY_008_05 attack reaches a screen edge, so the reversal
		/// and the second roll happen once.
		/// </summary>
		private bool			m_HitWall					= false;
		/// <summary>
		/// Start and end rotations for the stand1 roll, blended by the elapsed fraction of
		/// m_interTimeMax while m_interTime counts down to zero.
		/// </summary>
		private Quaternion		m_Quat1;
		private Quaternion		m_Quat2;
		private float			m_interTimeMax;
		private float			m_interTime;
		
		/// <summary>
		/// Set to 0.25 when the floor vanishes under an enemy that has already started; each FALL
		/// frame lowers m_Y by it times df.
		/// </summary>
		private float			m_Drop						= 0f;
		/// <summary>
		/// Warning effect from the pattern-1 attack; kept so ExecDamage can stop its fading parts
		/// on death.
		/// </summary>
		private GameObject		m_Eff_Attack				= null;
        
		private string	MY_NAME							= "enemy008";			                    // 自身の名前
		private string	BODY_ROOT						= "mdl_all";				                // エフェクトでBlend_alphaを参照しているテクスチャを持つルートオブジェクト

		/// <summary>
		/// Pattern-1 settings decoded from the target array in EntryEnemy: times in seconds, speeds
		/// as signed Z directions. The other kinds do not read them.
		/// </summary>
		private float			m_MoveSpeedZ				= 1f;
		private float			m_MoveTime					= 1f;
		private float			m_BeforeAttackTime			= 1f;
		private float			m_AttackTime				= 1f;
		private float			m_AttackSpeedZ				= 1f;

		/// <summary>
		/// Animator parameter names and tuning values come from the behaviour component rather than
		/// being stored here.
		/// </summary>
		private string	STATE_DEATH						{ get { return m_Beh.STATE_DEATH; } }	    // 状態のパラメータ名 Death
		private string	STATE_DAMAGE					{ get { return m_Beh.STATE_DAMAGE; } }	    // 状態のパラメータ名 Damage
		private string	STATE_ATTACK_BACK				{ get { return m_Beh.STATE_ATTACK_BACK; } }	// 状態のパラメータ名 AttackBack
		
		private float	LOCKON_ZPOS						{ get { return m_Beh.LOCKON_ZPOS; } }		// ロックオンするZ位置
		private float	ATK01_DECELERATION				{ get { return m_Beh.ATK01_DECELERATION; } }		// 攻撃1発生までの減速率 %
		
		private float	ATTACK_A_SPEED_Z1				{ get { return m_Beh.ATTACK_A_SPEED_Z1; } }		// 攻撃A 1 奥へ向かう加速度
		private float	ATTACK_A_SPEED_Z2				{ get { return m_Beh.ATTACK_A_SPEED_Z2; } }		// 攻撃A 2 危険地帯から抜ける加速度
		private float	ATTACK_A_SPEED_Z3				{ get { return m_Beh.ATTACK_A_SPEED_Z3; } }		// 攻撃A 3 危険地帯から抜ける加速度
		private float	ATTACK_A_Z1						{ get { return m_Beh.ATTACK_A_Z1; } }		// 攻撃A 奥行となるタイミングの位置(z)
		
		private float	ATTACK_D_APPEAR_WAIT			{ get { return m_Beh.ATTACK_D_APPEAR_WAIT; } }			// 攻撃D 出現前の待ち時間 秒
		private float	ATTACK_D_SPEED_X				{ get { return m_Beh.ATTACK_D_SPEED_X; } }		// 攻撃D X方向への加速度
		private float	ATTACK_D_SPEED_Z				{ get { return m_Beh.ATTACK_D_SPEED_Z; } }		// 攻撃D Z方向への加速度
		private float	ATTACK_D_APPEAR_POS				{ get { return m_Beh.ATTACK_D_APPEAR_POS; } }		// 攻撃D 出現時、もしくは画面外に配置されたときの奥行位置
		private float	ATTACK_D_POS_Z					{ get { return m_Beh.ATTACK_D_POS_Z; } }		// 攻撃D 停止するZ座標
		private float	ATTACK_D_ATTACK_WAIT0			{ get { return m_Beh.ATTACK_D_ATTACK_WAIT0; } }		// 攻撃D 移動後停止してからの待ち時間 秒
		private float	ATTACK_D_ATTACK_WAIT			{ get { return m_Beh.ATTACK_D_ATTACK_WAIT; } }		// 攻撃D 攻撃発生直前からの待ち時間 秒
		private float	ATTACK_D_ATTACK_SPEED			{ get { return m_Beh.ATTACK_D_ATTACK_SPEED; } }		// 攻撃D Z軸方向への攻撃発生移動速度
		private float	ATTACK_D_ATTACK_WALL			{ get { return m_Beh.ATTACK_D_ATTACK_WALL; } }		// 攻撃D 画面端とする範囲（Mathf.Absにて使用）
		private float	ATTACK_D_ROLL_TIME1 			{ get { return m_Beh.ATTACK_D_ROLL_TIME1; } }		// 攻撃D アニメーションの回転に掛かる時間 秒
		private float	ATTACK_D_ROLL_TIME2 			{ get { return m_Beh.ATTACK_D_ROLL_TIME2; } }		// 攻撃D アニメーションの回転に掛かる時間 秒
		
		private float	DEAD_ALPHA_SPEED				{ get { return m_Beh.DEAD_ALPHA_SPEED; } }		// 死後の透明にしていく速度
		private float	POS_Z_LIMIT						{ get { return m_Beh.POS_Z_LIMIT; } }		// 死後敵が消滅する座標
		
		private float	ATTACK_E_APPEAR_POS				{ get { return m_Beh.ATTACK_E_APPEAR_POS; } }
		
		/// <summary>
		/// Guards preload so the templates load once, until unload resets it.
		/// </summary>
		private static bool m_Loaded = false;



		//----------------------------------------------------------------
		public cChaseEnemy008( GameObject obj ) : base( obj ) {
			// Loading here makes sure m_EnemyOrg exists before EntryEnemy clones it, even if
			// preload was never called directly.
			preload();

			m_Anim               = null;
			m_HitWall            = false;
			m_EnemyId            = 8;
            IllSize              = 1;
		}
		
		public static void preload()
		{
			if (!m_Loaded)
			{
                // Each Load result is cast with as, so anything that is not a GameObject leaves
                // its field null.
                string path = "Assets/ABResources/Chase/";
				m_EnemyOrg            = Rebirth1.Sys.cResources.Load( path + "Enemy/enemy008.prefab" ) as GameObject;
				m_HitEffect02Org      = Rebirth1.Sys.cResources.Load( path + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab" ) as GameObject;
                m_InEffect00Org       = Rebirth1.Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
                m_OutEffect00Org      = Rebirth1.Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
				m_Eff_Attack_00Org	  = Rebirth1.Sys.cResources.Load( path + "Effect/Enemy/Eff_Enemy002_Attack_00.prefab" ) as GameObject;
				
				// The behaviour class keeps its own shared assets and is loaded and unloaded
				// together with this class.
				mbChaseEnemy008.preload();
				m_Loaded = true;
			}
		}

		/// <summary>
		/// Drops the template references and clears the flag so the next preload or constructor
		/// loads everything again; clones already made by Instantiate are separate objects.
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg            = null;
			m_HitEffect01Org      = null;
			m_HitEffect02Org      = null;
			m_InEffect00Org       = null;
			m_OutEffect00Org      = null;
			m_Eff_Attack_00Org    = null;

			mbChaseEnemy008.unload();

			m_Loaded = false;
		}

		~cChaseEnemy008() {
		}

		
		/// <summary>
		/// 敵を登録する
		/// </summary>
		/// <param name="parent">親オブジェクト</param>
		/// <param name="kind">種別</param>
		/// <param name="group">グループ出現時は true</param>
		/// <param name="delay">遅延時間(フレーム)</param>
		/// <param name="target">パラメータ</param>
		public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target ) {
			
			// Returns null without spawning when no map is attached or no floor exists 10 units
			// ahead, so callers must handle a null result.
			if ( m_MakeMap == null ) { return null; }
			
			// 高速化のため、１０ｍ先に足場がなければスキップ
			if ( !m_MakeMap.ExistFloor( 10.0f ) ) { return null; }
			
			//-------------------------------------------------------->
			// ステージパラメータから取得
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_008_DEFENSE);		// 防御力
			// Read before spawning; used below to put a lone ENEMY_008_03 spawn on the side
			// opposite the player.
			float playerX = m_MakeMap.GetPlayerX();
			//--------------------------------------------------------<
			
			// 基本処理
			m_IsGroup	= group;
			// posX packs the lane and the in-lane offset as lane*100 + x: 215 gives lane 2, x 15
			// and an initial m_X of 13. Kinds 01 and 02 overwrite m_X below.
			int lanId   = posX/ 100;      // レーンの番号
			int x       = posX- lanId*100;     // lane内のx座標
			m_X			= x-2;
			m_Z			= 0;
			m_Object	= null;
			m_Kind		= kind;
			
			// target[0] is kept in avv; the ENEMY_008_05 path later moves toward avv-2 on X.
			avv = target[ 0 ];// アニメーション種類
			
			m_Object = UnityEngine.Object.Instantiate( m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			
			// Links the behaviour and the enemy both ways; from here on the tuning properties
			// above can be read.
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy008>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;
			
			//-------------------------------------------------------->
			switch (kind) 
			{
			// Pattern 1 is a timed approach, a pause, a warning and a charge, with every number
			// taken from the target array.
			case cChaseItem.eItemKind.ENEMY_008_01:
			case cChaseItem.eItemKind.ENEMY_008_02:
                // Here posX is read in tenths with an offset of 20, so 25 gives m_X 0.5.
                m_X = (posX - 20.0f) * 0.1f;
				// Z starts at the player offset plus target[0]/3; target[0] of 30 puts it 10 ahead
				// of the offset.
				m_Z = m_MakeMap.GetPlayerOffset() + target[0]*0.1f/0.3f;	// target[0]はプレイヤーd速度調整の関係で３で除している
				m_Type = eAIType.AI_PATTERN1;
				
				// target[1] of 0 means positive Z. target[3] gives the size in tenths, scaled by
				// ATTACK_A_SPEED_Z1, so target[3] of 5 gives 0.5 times that speed. The attack
				// speed below takes the opposite sign, so the charge runs the other way.
				m_MoveSpeedZ			= target[1] == 0 ? +1 : -1;
				m_MoveSpeedZ			*= target[3] * 0.1f; 
				m_MoveSpeedZ 			*= ATTACK_A_SPEED_Z1;
				
				// Times in the array are hundredths of a second, so target[2] of 150 gives 1.5 s
				// of approach.
				m_MoveTime				= target[2] * 0.01f;

				// The pre-attack wait loses 0.5 s and is floored at 0.04 s: target[4] of 80 gives
				// 0.3 s, and 50 or less gives 0.04 s.
				m_BeforeAttackTime		= target[4] * 0.01f- 0.5f;
				if (m_BeforeAttackTime < 0.04f)
				{
					m_BeforeAttackTime = 0.04f;
				}
				m_AttackTime			= target[5] * 0.01f;
				
				m_AttackSpeedZ			= target[1] == 0 ? -1 : +1;
				m_AttackSpeedZ			*= target[6] * 0.1f;
				m_AttackSpeedZ 			*= ATTACK_A_SPEED_Z1;
				
				m_Object.transform.parent = parent;
				m_Object.transform.localScale = Vector3.one;
				
				m_State = eAIState.AI01_STATE_APPEAR;
				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				
				GetObjControl();
				
				break;
			// Pattern 3 starts 10 units behind and runs forward later, in AI_STATE_ACCEL1.
			case cChaseItem.eItemKind.ENEMY_008_03:
				m_Type 					= eAIType.AI_PATTERN3;
				m_Object.transform.parent = parent;
				m_Object.transform.localScale = Vector3.one;
				
				m_State = eAIState.AI_STATE_APPEAR;
				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				
				GetObjControl();
				m_Z = -10.0f;
				
				break;
			// Pattern 4 appears at ATTACK_D_APPEAR_POS, stores its starting X in m_side, and later
			// drifts toward the centre while moving back.
			case cChaseItem.eItemKind.ENEMY_008_04:
				m_Type 					= eAIType.AI_PATTERN4;
				m_Object.transform.parent = parent;
				m_Object.transform.localScale = Vector3.one;
				
				m_State = eAIState.AI02_STATE_APPEAR;
				m_Z	= ATTACK_D_APPEAR_POS;
                m_side = m_X;

				m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				
				GetObjControl();
				
				break;
			// Shares pattern type 4 but runs the AI02D path: it moves to a set point, waits,
			// charges toward the player and rolls.
			case cChaseItem.eItemKind.ENEMY_008_05:
				m_Type 					= eAIType.AI_PATTERN4;
				m_Object.transform.parent = parent;
				m_Object.transform.localScale = Vector3.one;
				
				m_State = eAIState.AI02D_STATE_APPEAR;
				m_Z	= ATTACK_E_APPEAR_POS;
				
				m_MakeMap.SetCollisionLayer( m_Object, -1 , RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				
				GetObjControl();
				
				if( m_ObjControl != null )
				{
					// stand1 is parented under control with a 180 degree yaw, and then every other
					// child of control is moved beneath it.
					m_Stand1 = new GameObject();
					Transform t1 = m_Stand1.transform;
					t1.parent = m_ObjControl.transform;
					t1.localRotation = Quaternion.Euler( 0, 180.0f, 0 );
					m_Stand1.name = "stand1";
					
					// Each pass moves the first child that is not stand1. Reparenting shifts the
					// child indices, so the scan restarts until stand1 is the only child.
					while( m_ObjControl.transform.childCount > 1 )
					{
						for( int i = 0; i < m_ObjControl.transform.childCount; i++ )
						{
							Transform tr = m_ObjControl.transform.GetChild( i );
							if( tr == t1 ){ continue; }
							
							tr.parent = t1;
							
							break;
						}
					}

					// Made after the move, so it has no children; only its rotation is used, as a
					// roll target in AI02D_STATE_ATTACK1.
					m_Stand2 = new GameObject();
					Transform t2 = m_Stand2.transform;
					t2.parent = m_ObjControl.transform;
					t2.localRotation = Quaternion.Euler( 0, 180.0f, 0 );
					m_Stand2.name = "stand2";
				}
				else
				{
					// Without a control object, neither stand is created.
					Logger.info("control not found");
				}
				
				break;
			}
						
			if (m_Object)
			{
                m_Object.name			= MY_NAME;
				
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				
				SetEntry( delay, "control", new Vector3( 0, 1.0f, 0 ), 0.6f, 1.0f, false );
				
				//------------------------------------------------------>
				// プレイヤーと重ならないよう移動状態でスタート
				m_Rigidbody2D.mass		= 0.1f;
				m_WallAttackRadius      = m_Beh.WALL_ATTACK_RADIUS;	// 壁を攻撃する半径
				m_WallAttackLimit       = m_Beh.WALL_ATTACK_LIMIT;	// 壁を攻撃する場所
				// Only a lone pattern-3 spawn is placed here: lane -2 when the player is right of
				// centre, otherwise lane 2. m_side records that side.
				if( m_State == eAIState.AI_STATE_APPEAR && !group )
				{
					if(playerX > 0)
					{
						m_X = -2;
					}
					else
					{
						m_X = 2;
					}
                    m_side = m_X;
				}
				// Points toward the centre: -0.5 when starting on the right, 0.5 otherwise. It is
				// used for the later sideways escape.
				m_Xadd					= m_X>0?-0.5f:0.5f;
				//------------------------------------------------------<
				
                m_Collision2D.transform.position    = new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0 );
				
                m_Collision2D.layer                 = 18;
                SetupAlphaShader("dummy", BODY_ROOT);
			}
			
			return m_Object;
		}
				
		/// <summary>
		/// Shared death step. It turns off collisions, stops the running sound, plays the hit sound
		/// and sets AI_STATE_DEAD with alpha 1. It then spawns the knock and fade-out effects and,
		/// unless a fence caused the death, emits the life stream. Callers handle lock-on removal
		/// themselves.
		/// </summary>
		void SetDead( eCauseOfDeath deadType ) 
		{
			SetCollision2D(false);
			RemoveCollision();	// SetModelLayeで剥がしてしまっているのでやってもいいのもしれないが、倒されるときには必要ないのでもう一回剥がしておく
			m_CauseOfDeath = deadType;
			
			if (m_Running)
			{
				if (m_ObjControl != null)
				{
					if (m_ObjControl.audio != null)
					{
						m_ObjControl.audio.Stop();
					}
					m_Running = false;
				}
			}
			
			// 剣が当たったときの音
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
			
			
			m_State = eAIState.AI_STATE_DEAD;
			m_Alpha = 1.0f;
			
			// ヒットマークエフェクト？
			GameObject eff = null;
			// Weapon kills skip the knock-hit effect; every other cause gets it.
			if( deadType != eCauseOfDeath.HIT_TO_WEAPON )
			{
				eff = UnityEngine.Object.Instantiate( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				eff.transform.parent = m_Object.transform;
			}
			
			// 透過
			eff = UnityEngine.Object.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			eff.transform.parent = m_Object.transform;
			
			
			// ライフを吸い取る
			if( deadType != eCauseOfDeath.HIT_TO_FENCE )
			{
				// Fence deaths give no life stream. The particle count comes from the stage
				// parameters and the limit from the battle parameters.
				int cnt  = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_008_PARTICLE );
				float limit = Rebirth1.GM.cBattleParam.GetLimitPointOfEnemyDead( Rebirth1.GM.eChaseEnemy.z003002 );
				EmitLifeStream( m_Object, 0.0f, cnt, limit  );
			}
			
			// アニメーション
			if( m_Anim ) 
			{
				m_Anim.SetBool( STATE_DEATH, true );
			}
			
			// 死亡処理（個別）
			ExecDead();
		}
		/// <summary>
		/// Ignores hits once dead, and passes non-positive damage straight to the base. If avt is
		/// already zero or less, the enemy dies here; otherwise it plays the hurt reaction and
		/// disables its attack boxes. The base handler runs last in both branches.
		/// </summary>
		protected override void ExecDamage( long damageValue, int flag ) {
			
			if (m_State == eAIState.AI_STATE_DEAD)
			{
				return;
			}
			
			if( damageValue <= 0 ) { base.ExecDamage( damageValue, flag ); return; }
			
			// Checked before base.ExecDamage runs, so it sees the value left by earlier hits.
			if( this.avt <= 0 ) { // 死亡
				
				this.avt = 0;
				
				// 死亡処理
				
				// 剣が当たったときの音
				if( flag == 0 ) { m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT ); }
				
				// SetDead below also plays the hit sound and sets this state.
				m_State = eAIState.AI_STATE_DEAD;

				// 出現フェードを強制終了
				SetFadeIn( false );

				// 攻撃予兆エフェクト消します
				if( m_Eff_Attack != null )
				{
					// Tells each fading part of the warning effect to stop so it does not outlive
					// the enemy.
					Eff_EnemyEffFade[] effs = m_Eff_Attack.GetComponentsInChildren<Eff_EnemyEffFade>();
					foreach( Eff_EnemyEffFade eff in effs ) { eff.m_EffStop = true; }
				}

				SetDead( eCauseOfDeath.HIT_TO_WEAPON );
				
				DestroyLockOn();
				
			} else {
				// 通常のダメージ処理（主に音と色）
				
				// ダメージを受けた時に出る音
				if( flag == 0 ) { m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT ); }
				
				// HIT状態に移行
				if (!m_Anim.GetBool( STATE_ATTACK_BACK ))
				{
					m_Anim.SetBool( STATE_DAMAGE, true );
				}
				
				// ダメージ時コライダー判定を削除
				cChaseCollision[] cols = m_Object.GetComponentsInChildren<cChaseCollision>();
				foreach( cChaseCollision col in cols )
				{
					if (col.gameObject.layer == 11)
					{
						BoxCollider box = col.gameObject.GetComponent<BoxCollider>();
						if (box)
						{
							box.enabled = false;
						}
					}
				}
				
			}
			
			base.ExecDamage( damageValue, flag );
		}
		
		// 行動しているオブジェクトの死亡N.Gチェック
		private void CheckDead()
		{
			if ( m_MakeMap == null ) { return; }
			
			if ( m_Object == null ) { return; }
			
			if (m_State == eAIState.AI_STATE_DEAD || m_State == eAIState.AI_STATE_KILL || m_State == eAIState.AI_STATE_FALL)
			{
				return;
			}
			
			// ステージの燃えるゴミを参照
			System.Collections.ArrayList fenceArray = m_MakeMap.GetEnemyFenceHit();
			
			int len = fenceArray.Count;
			for (int i = 0; i < len; i++)
			{
				GameObject fence = fenceArray[i] as GameObject;
				
				// 炎に当たったかどうか
				cChaseCollision col = fence.GetComponentInChildren<cChaseCollision>();
				if ( col != null && IsChild(fence) )
				{
					setDeadByGimmick();

					// The fence is consumed from the shared list. The method returns at once
					// instead of looping on with shifted indices.
					fenceArray.RemoveAt(i);
					return;
				}
			}
			

			if (checkThroughGimmicks() )
				setDeadByGimmick();
			
		}

		/// <summary>
		/// Kills with the fence cause, so SetDead spawns no life stream. It also removes the
		/// lock-on and forces avt to zero.
		/// </summary>
		private void setDeadByGimmick()
		{
				// 剣が当たったときの音
				m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
				
				m_State = eAIState.AI_STATE_DEAD;
				SetDead( eCauseOfDeath.HIT_TO_FENCE );
				DestroyLockOn();

				avt = 0;
		}

		/// <summary>
		/// Puts the enemy into an attack. It sets the next state, snaps Z and the proxy to z,
		/// starts the wait in avs and stops movement. It then adds a cChaseAttackInfo tagged as
		/// attack 1 with the deceleration rate, enables the layer-11 and layer-10 boxes, disables
		/// the layer-10 capsules and turns off the 2D collision.
		/// </summary>
		private void SetAttackInfo( bool doMotion, float z, float waitCount, eAIState state )
		{
			m_State = state;
			m_Z = z;
            Vector3 v = m_Collision2D.transform.position;
            v.y = m_Z * m_MakeMap.GetCollision2DScaleY();
            m_Collision2D.transform.position = v;
			// Pattern 1 passes false because it raised this flag earlier, during its wind-up.
			if( doMotion ) { m_Anim.SetBool( STATE_ATTACK_BACK, true ); }
			avs = waitCount;
			m_Move2D.SetDirection( 0, 0 );

			cChaseAttackInfo info  = m_Object.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_008_ATTACK1;
			info.m_SpeedDeceleration = ATK01_DECELERATION;
				
			// 攻撃時コライダー判定を付ける
			cChaseCollision[] cols = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach( cChaseCollision col in cols )
			{
				if (col.gameObject.layer == 11)
				{
					BoxCollider box = col.gameObject.GetComponent<BoxCollider>();
					if (box)
					{
						box.enabled = true;
					}
				}
				else if (col.gameObject.layer == 10)
				{
					CapsuleCollider capsule = col.gameObject.GetComponent<CapsuleCollider>();
					if (capsule)
					{
						capsule.enabled = false;	// 切る
					}
					
					BoxCollider box = col.gameObject.GetComponent<BoxCollider>();
					if (box)
					{
						box.enabled = true;
					}
				}
			}

			SetCollision2D( false );
		}

		/// <summary>
		/// Per-frame state machine for every pattern type. Timers count down in seconds of
		/// Time.deltaTime, while fades and falls use GetDeltaTime. A state hands off by setting
		/// m_State, and the new state first runs on the next call.
		/// </summary>
		private void UpdateA( float px, float pz ) {
			
			UpdateLockOn();	// ロックオンしている場合は更新
			
			float		deltaTime	  = Time.deltaTime;
			
			float df = GetDeltaTime();
			
			// The floor is checked at the current Z. Before the enemy has started, losing the
			// floor removes it at once; after that, it drops with collision off and enters FALL.
			if (m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z))
			{
				if (m_State == eAIState.AI_STATE_APPEAR || m_State == eAIState.AI01_STATE_APPEAR || m_State == eAIState.AI02_STATE_APPEAR || m_State == eAIState.AI02D_STATE_APPEAR)
				{
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
				}
				else
				{
					SetCollision2D( false );
					m_Move2D.SetDirection(0, -1f);
					m_State = eAIState.AI_STATE_FALL;
					m_Drop = 0.25f;
					
				}
			}
			
			// Position is read back from the proxy every frame, so m_X and m_Z follow the physics
			// movement instead of being integrated here.
			float laneWidth = m_MakeMap.GetLaneSize();
            float mapOffsetY = m_MakeMap.GetCollision2DScaleY();
			m_X				= m_Collision2D.transform.position.x/laneWidth;
            m_Z				= m_Collision2D.transform.position.y/mapOffsetY;
			
			switch( m_State ) {
			case eAIState.AI_STATE_NONE:
				break;
			// Fades in, spawns the fade-in effect and starts the approach timer from m_MoveTime.
			case eAIState.AI01_STATE_APPEAR:	// 出現
				m_Y = 0.0f;
				
				SetFadeIn( true );
				
				avs = m_MoveTime;
				m_State = eAIState.AI01_STATE_ACCEL1;

				{
					GameObject eff = UnityEngine.Object.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					eff.transform.parent = m_Object.transform;
				}
				
				CheckDead();
				
				break;
			case eAIState.AI01_STATE_ACCEL1:	// 指定時間待ち
				
				// Moves at m_MoveSpeedZ until m_MoveTime runs out, then starts a fixed 0.54 s
				// wait. The direction is set again below, so the stop takes effect in ACCEL2 on
				// the next frame.
				if( avs > 0.0f) {
					avs -= deltaTime;
					if( avs < 0.0f) {
						
						avs = 0.54f;
						
						m_Move2D.SetDirection( 0, 0 );
						m_State = eAIState.AI01_STATE_ACCEL2;
					}
				}
				m_Move2D.SetDirection( 0, m_MoveSpeedZ);
				
				if (!m_Running)
				{
					m_Running = true;
				}
			
				CheckDead();
				
				break;
			case eAIState.AI01_STATE_ACCEL2:	// 突撃じゃじゃーん
				// avs starts at 0.54 s, so the attack-back flag is raised about 0.04 s in, when it
				// crosses 0.5 s. Below zero, the raid effects are cancelled, the attack is set up
				// with the pre-attack wait, and the warning effect spawns.
				if( avs > 0.0f) {
					m_Move2D.SetDirection( 0, 0 );
					
					//---------------------------------------------------------------------------
					// ATTACK_EFFECT_TIME(0.5f)秒前になったら攻撃モーションを開始
					if ( avs > ATTACK_EFFECT_TIME && avs - deltaTime <= ATTACK_EFFECT_TIME )
					{
						m_Anim.SetBool( STATE_ATTACK_BACK, true );
					}
					avs -= deltaTime;
					//---------------------------------------------------------------------------
					
					if( avs < 0.0f) {
						
						FreezeCancel	= true;	// 勇者熱風レイドの無効化
						SuctionCancel	= true;	// 勇者熱風レイドの無効化
						
						SetAttackInfo( false, m_Z, m_BeforeAttackTime, eAIState.AI01_STATE_ACCEL3 );
						
						m_Eff_Attack = UnityEngine.Object.Instantiate(m_Eff_Attack_00Org, this.m_Object.transform.position, this.m_Object.transform.rotation) as GameObject;
						m_Eff_Attack.transform.parent = m_Object.transform;

					}
				}

				CheckDead();
				break;
			case eAIState.AI01_STATE_ACCEL3:	// 指定時間待ち
				
				// Holds still for m_BeforeAttackTime, then charges at m_AttackSpeedZ for
				// m_AttackTime.
				if( avs > 0.0f) {
					m_Move2D.SetDirection( 0, 0 );
					
					avs -= deltaTime;
					if( avs < 0.0f) {
						m_Move2D.SetDirection( 0, m_AttackSpeedZ);
						
						avs = m_AttackTime;
						m_State = eAIState.AI01_STATE_RUN;
					}
				}
			
				CheckDead();
				
				break;
			case eAIState.AI01_STATE_RUN:	// 指定時間待ち
				
				// Keeps charging. When the time runs out it calls SetFadeIn(false), stops, and
				// waits 1.2 s in DECELE.
				if( avs > 0.0f) {
					avs -= deltaTime;
					
					m_Move2D.SetDirection( 0, m_AttackSpeedZ);
					
					if( avs < 0.0f) {
						avs = 1.2f;
						
						SetFadeIn( false );
						
						m_Move2D.SetDirection( 0, 0 );

						m_State = eAIState.AI01_STATE_DECELE;
					}
				}
			
				CheckDead();
				break;
			case eAIState.AI01_STATE_DECELE:	// 指定時間待ち
				
				// After 1.2 s the enemy goes to KILL; CheckDead is not run in this state.
				if( avs > 0.0f) {
					avs -= deltaTime;
					if( avs < 0.0f) {
						avs = 0.0f;
						m_State = eAIState.AI_STATE_KILL;
					}
				}
			
				break;

			// Pattern 3 resets m_Y and starts moving on the next frame.
			case eAIState.AI_STATE_APPEAR:	// 出現
				m_Y = 0.0f;
				m_State = eAIState.AI_STATE_ACCEL1;
				break;
			case eAIState.AI_STATE_ACCEL1:	// 当たるかわからないので、一定の位置までは生成の優先権があります
				
				// Moves only while m_Collision is null. It runs forward at ATTACK_A_SPEED_Z1,
				// counts as running once past Z 0, and switches state after passing ATTACK_A_Z1.
				if( m_Collision == null ){	// 重複ガードが解かれるまで待ってあげる
					m_Move2D.SetDirection( 0, ATTACK_A_SPEED_Z1 );

					if( m_Z > 0f && !m_Running) { m_Running = true; }
					
					if( m_Z > ATTACK_A_Z1 ) {	// 最近優先権が解かれているので、衝突するようになってると思うのですが、当たらなくなったらDecelerateへ
						m_State = eAIState.AI_STATE_ACCEL2;
					}
				}
				
				CheckDead();
				
				break;
			case eAIState.AI_STATE_ACCEL2:	// 最近優先権は切れているかもしれないですね
				// Backs off at ATTACK_A_SPEED_Z2 until Z is below 20, then stops for a 3 s wait.
				if( m_Collision == null ){	// 重複ガードが解かれるまで待ちましょう
					
					if( m_Z < 20f ) {
						m_Move2D.SetDirection( 0, 0 );
						m_State = eAIState.AI_STATE_RUN;
						avs = 3.0f;
					} else {
						m_Move2D.SetDirection( 0, -ATTACK_A_SPEED_Z2 );		// 危険地帯から遠ざかる速度で距離を離す
					}
				}
				
				CheckDead();
				
				break;
			case eAIState.AI_STATE_RUN:		// 待機時間を管理
				
				// After 3 s, it escapes toward the centre and backward at ATTACK_A_SPEED_Z3.
				if( avs > 0.0f) {
					avs -= deltaTime;
					if( avs < 0.0f) {
						avs = 0.0f;
						m_Move2D.SetDirection( m_Xadd, -ATTACK_A_SPEED_Z3 );		// 大分離れたので、あとは幅広くよけられる
						m_State = eAIState.AI_STATE_DECELE;
					}
				}
				
				if( m_Collision != null){ 
					// 衝突中
				} else { 
							
					if( m_Type == eAIType.AI_PATTERN1 || m_Type == eAIType.AI_PATTERN2)
					{
						m_Xold = m_X;
						
						if( m_side > 0)
						{
							m_Move2D.SetDirection( -0.04f, 0 );
						}
						else
						{
							m_Move2D.SetDirection( 0.04f, 0 );
						}
					}
				}
				
				CheckDead();
				
				break;
			case eAIState.AI_STATE_DECELE:	// 逃げ速度に対して減速
				
				// 最高速までゆっくり変化させる
				float spedZ = m_Move2D.GetDirectionY();
				// Changes the Z direction only while it is above -0.2: it lowers it by 1 per
				// second and clamps at -0.2, so from 0 it takes 0.2 s. A faster escape speed is
				// left as it is.
				if( spedZ > -0.2f ) {
					
					spedZ -= Time.deltaTime*1f;
					if( spedZ <= -0.2f) {
						spedZ = -0.2f;
					}
					m_Move2D.SetDirectionY( spedZ );
					
				}
				
				if( m_Z < -5 ) {
					m_Object.SetActive(false);
					
					m_State = eAIState.AI_STATE_KILL;
				}
				break;
			case eAIState.AI_STATE_DEAD:		// 被攻撃死または炎に当たって死んだとき
				
				// Drifts back slowly while alpha drops 0.01 per df unit, so alpha 1 reaches 0
				// after df adds up to 100. The enemy is removed at alpha 0 or Z below -5.
				m_Move2D.SetDirection( 0, -0.1f );
				
				m_Alpha -= 0.01f * df;
				
				if( m_Alpha < 0f ) { m_Alpha = 0f; }
				
				if( m_Z < -5f || m_Alpha == 0f) {

					m_Object.SetActive(false);
					
					m_State = eAIState.AI_STATE_KILL;
				}
				break;
			case eAIState.AI_STATE_KILL:
				
				// Destroys the clone and the collision, clears the references and moves to NONE,
				// which does nothing.
				DestroyLockOn();	// 基本的にロックオンは切るのでこの処理は不要かも
				
				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				
				m_State = eAIState.AI_STATE_NONE;
				
				break;
			case eAIState.AI_STATE_FALL:
				
				DestroyLockOn();	// 基本的にロックオンは切るのでこの処理は不要かも
				
				// The proxy keeps the -1 Z direction set when the fall began, while m_Y sinks by
				// m_Drop times df. The enemy is removed once Z is below -5.
				m_Y -= m_Drop*df;
				
				if( m_Z < -5) {
					m_Object.SetActive(false);
					
					m_State = eAIState.AI_STATE_KILL;
				}
				break;
			
			case eAIState.AI02_STATE_APPEAR:	// 出現
				// Starts one unit below ground with a 1 s rise, and m_Xadd points toward the
				// centre.
				m_Y = -1f;
				m_Xadd					= m_X>0?-0.5f:0.5f;
			
				avs = 1.0f;
				m_State = eAIState.AI02_STATE_RUN;
				
				{
					GameObject eff = UnityEngine.Object.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					eff.transform.parent = m_Object.transform;
				}
				
				break;
			case eAIState.AI02_STATE_RUN:		// アイテム取得準備
				
				// m_Y follows -avs, rising from -1 to 0 over one second. Then the enemy moves
				// toward the centre and back at -0.4 and counts as running.
				if( avs > 0.0f) {
					avs -= deltaTime;
					
					m_Y = -avs;
					
					if( avs < 0.0f) {
						m_Y = 0;
						avs = 0.0f;
						m_State = eAIState.AI02_STATE_DECELE;
						
						m_Move2D.SetDirection( m_Xadd,  -0.4f );
						m_Running = true;
					}
				}
				break;
			case eAIState.AI02_STATE_DECELE:	// 最高速まで減速
				
				// 最高速までゆっくり変化させる
				spedZ = m_Move2D.GetDirectionY();
				// Keeps the Z direction at or below -0.4 by easing it down 1 per second. The enemy
				// is removed once Z is below -5.
				if( spedZ > -0.4f ) {
					spedZ -= Time.deltaTime*1f;
					if( spedZ <= -0.4f) {
						spedZ = -0.4f;
					}
					m_Move2D.SetDirectionY( spedZ );
					
				}
				
				if( m_Z < -5 ) {
					m_Object.SetActive(false);
					
					m_State = eAIState.AI_STATE_KILL;
				}
				CheckDead();
				break;
				
			case eAIState.AI02D_STATE_APPEAR:	// ステージ指定での出現
				
				// Stays still below ground for ATTACK_D_APPEAR_WAIT while fading in.
				m_Y			= -1f;
				SetFadeIn( true );
				avs			= ATTACK_D_APPEAR_WAIT;
				m_Move2D.SetDirection( 0, 0 );
				{
					GameObject eff = UnityEngine.Object.Instantiate( m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					eff.transform.parent = m_Object.transform;
				}
				
				m_State		= eAIState.AI02D_STATE_ACCEL1;

				CheckDead();
				
				break;
			case eAIState.AI02D_STATE_ACCEL1:	// 出現指定時間待ち
				
				if( avs > 0.0f) {
					// m_Y follows -avs/ATTACK_D_APPEAR_WAIT, so halfway through the wait it is
					// -0.5. When the wait ends, the enemy starts MoveXZ toward avv-2 and
					// ATTACK_D_POS_Z, with ATTACK_D_ATTACK_WAIT0 as its time limit.
					m_Y		= -avs/ATTACK_D_APPEAR_WAIT;
					avs		-= deltaTime;
					if( avs < 0.0f) {
						m_Y = 0.0f;
						avs = ATTACK_D_ATTACK_WAIT0;
						
						MoveXZ( avv-2, ATTACK_D_POS_Z, 0.5f, ATTACK_D_SPEED_X, ATTACK_D_SPEED_Z );
						m_Running = true;
						
						m_State		= eAIState.AI02D_STATE_ACCEL2;
					}
				}
				
				CheckDead();
				
				break;
			case eAIState.AI02D_STATE_ACCEL2:	// 指定位置へ移動
				// Repeats MoveXZ each frame while not colliding. The attack starts when Z is
				// within 0.1 of ATTACK_D_POS_Z or when the time limit reaches zero, whichever
				// comes first, and SetAttackInfo snaps Z to the target.
				if( m_Collision == null ){	// 重複ガードが解かれるまで待ちましょう
					
					MoveXZ( avv-2, ATTACK_D_POS_Z, 0.5f, ATTACK_D_SPEED_X, ATTACK_D_SPEED_Z );
					
					if( avs > 0.0f) {
						avs -= deltaTime;
						if( avs < 0.0f) {
							avs = 0.0f;
						}
					}
					
					// 到達判定
					if( Mathf.Abs( m_Z - ATTACK_D_POS_Z ) < 0.1f || avs == 0.0f) {
						SetAttackInfo( true, ATTACK_D_POS_Z, ATTACK_D_ATTACK_WAIT, eAIState.AI02D_STATE_ATTACK1 );
					}
				}
				CheckDead();
				
				break;
				
			case eAIState.AI02D_STATE_ATTACK1:	// 攻撃準備待時間機

				// After ATTACK_D_ATTACK_WAIT, it charges with a Z speed proportional to the
				// distance to the player offset. With offset 2, Z 6, speed 0.5 and Y scale 1, that
				// is (2-6)*0.5*1 = -2. stand1 then blends from a 180 degree yaw toward stand2's
				// rotation over ATTACK_D_ROLL_TIME1.
				if( avs > 0.0f) {
					avs -= deltaTime;
					if( avs < 0.0f) {
						
						float lateralMoveSpeed = 0.0f;
						float toBackMoveSpeed = ( m_MakeMap.GetPlayerOffset() - m_Z) * ATTACK_D_ATTACK_SPEED * mapOffsetY;
						m_Move2D.SetDirection( lateralMoveSpeed, toBackMoveSpeed );
						
						m_Quat1		= Quaternion.Euler( 0, 180.0f, 0 );
						m_Quat2		= m_Stand2.transform.localRotation;
						m_interTime		= m_interTimeMax	= ATTACK_D_ROLL_TIME1;
						
						
						m_State		= eAIState.AI02D_STATE_DECELE;
						
						FreezeCancel	= true;	// 勇者熱風レイドの無効化
						SuctionCancel	= true;	// 勇者熱風レイドの無効化
						
						GameObject eff = UnityEngine.Object.Instantiate(m_Eff_Attack_00Org, this.m_Object.transform.position, this.m_Object.transform.rotation) as GameObject;
						eff.transform.parent = m_Object.transform;
					}
				}
				CheckDead();
				
				break;
			case eAIState.AI02D_STATE_DECELE:	// 移動速度喪失（壁に当たったら終了 上下
				// On the first frame that |m_X| reaches ATTACK_D_ATTACK_WALL, the Z direction
				// becomes the negative of GetSpeed. A second blend then starts, from stand1's
				// current rotation back to a 180 degree yaw over ATTACK_D_ROLL_TIME2.
				if( !m_HitWall ) {
					if( m_X >= ATTACK_D_ATTACK_WALL || m_X <= -ATTACK_D_ATTACK_WALL ) {
						m_Move2D.SetDirection( 0, -m_Move2D.GetSpeed() );
						m_Quat1		= m_Stand1.transform.localRotation;
						m_Quat2		= Quaternion.Euler( 0, 180.0f, 0 );
						m_interTime		= m_interTimeMax	= ATTACK_D_ROLL_TIME2;

						m_HitWall = true;
					}
				}
				
				if( m_interTime > 0.0f ) {
					m_interTime -= Time.deltaTime;
					if( m_interTime < 0.0f) {
						m_interTime = 0.0f;
					}
					// The weight is the elapsed fraction: 0.25 s into a 1 s roll gives 0.25, and
					// at zero remaining it is 1.
					m_Stand1.transform.localRotation = Quaternion.Slerp( m_Quat1, m_Quat2, ( m_interTimeMax - m_interTime ) /m_interTimeMax  );
				}
				
				if( m_Z < -5 ) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
				}
				
				CheckDead();
				
				break;
			}
		}
		
		/// <summary>
		/// Runs each frame: the base update, a death check, then the appear delay, which counts
		/// down only while the race is running and shows the renderer when it ends. A true result
		/// from UpdateAge also skips the state machine, and all four pattern types share UpdateA.
		/// </summary>
		public override void UpdateEnemy( float px, float pz ) {
			
			base.UpdateEnemy( px, pz );
			
			CheckDead();
			
			// 出現待ち
			if( m_AppearWait > 0.0f) {
				
				if( m_MakeMap.IsRaceStatRace() == true ){
					m_AppearWait -= Time.deltaTime;
				}
				
				if( m_AppearWait < 0.0f) {
					m_AppearWait = 0.0f;
					SetRenderer(true);
				} else {
					return;
				}
			}
			
			if( UpdateAge() ) {
				return;
			}
			
			switch( m_Type ){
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
	}//end of class
}//end of namespace
