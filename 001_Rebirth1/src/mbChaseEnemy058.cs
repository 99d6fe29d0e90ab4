/*
 * Drives one chase-stage enemy that fades in high, descends, winds up and then rushes along its
 * facing direction, spawning a bullet, a damaging effect and a chance to set the player on fire.
 * Effect and sound templates are static and loaded once by preload, and are shared by every
 * instance. Start scales coordinates from the map, starts the attack coroutine for kind
 * ENEMY_058_01 and sets the starting height. Update copies the 2D collider position into m_X/m_Z
 * each frame. The coroutines read that position and call checkStopEnemyUpdate at each step so that
 * death, falling or race closing cuts the sequence short. The sequence ends by setting
 * AI_STATE_KILL, directly or through the rise-and-fade exit.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy058 : mbChaseEnemy
{
    // アタッチメントの生成
    private static GameObject m_SeObjOrg;
	/// <summary>
	/// Fade-in effect template; actionAppearCoroutine instantiates it under this object, raised by
	/// the current m_Y.
	/// </summary>
	private static GameObject s_InEffect00Org;

	// エフェくとリソース
	private static GameObject s_Flap_00Org;
	private static GameObject s_Rush_00Org;

	// インスタンスオブジェクト
	private GameObject m_flapEffect = null;
	/// <summary>
	/// Live effect instances parented to this object; null means none exists, which lets the
	/// destroy functions run repeatedly.
	/// </summary>
	private GameObject m_rushEffect = null;

	// SE
    public string SE_APPEAR = "se_appear";
    /// <summary>
    /// Clip names passed to PlayAudio/StopAudio; SE_MOVE plays on appear and SE_RUSH is stopped
    /// when a rush is cut short.
    /// </summary>
    public string SE_MOVE = "se_chase_garuda_flap";
    public string SE_RUSH = "se_chase_thunderbird_rush";
	public string SE_DAMAGE = "se_cry";
	public string SE_DEATH = "se_dead";
	public string SE_SCREAM = "se_scream";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	// ステートID
	public string STATE_DEATH = "Death";
	public string STATE_RUSH = "Attack001";
	public string STATE_ESCAPE = "Escape";

	// 開始を出現させる時に使用される変数群
	public float ATK_APPEAR_Y = 3.0f;
	/// <summary>
	/// Seconds to descend from ATK_APPEAR_Y to ATK_DEFAULT_Y; with the defaults, 3 to 1 in 1 s is
	/// -2 units per second.
	/// </summary>
	public float ATK_APPEAR_FALL_TIME = 1.0f;

	// 終了を出現させる時に使用される変数群
	public float ATK_DISAPPEAR_Y = 15.0f;
	/// <summary>
	/// actionRiseFadeOutCoroutine waits RISE minus FADE before fading; with both at 2.5 that wait
	/// is zero and the fade starts at once.
	/// </summary>
	public float ATK_DISAPPEAR_RISE_TIME = 2.5f;
	public float ATK_DISAPPEAR_FADE_TIME = 2.5f;

	// ATK01に使用される変数群
	public string ATK01_ATK_MOTION_MECANIM_NAME = "Base Layer.Attack002_00";
	/// <summary>
	/// Seconds of wind-up after the animator reaches ATK01_ATK_MOTION_MECANIM_NAME, before the rush
	/// starts moving.
	/// </summary>
	public float ATK01_ATK_MOTION_TIME = 1.35f;
	public float ATK_DEFAULT_Y = 1.0f;
	/// <summary>
	/// The shown code only reads these properties; unset, they stay 0, so for example a zero
	/// ATK01_APPEAR_WAIT_TIME skips the appear wait loop.
	/// </summary>
	public float ATK01_APPEAR_WAIT_TIME { get; set; }
	public float ATK01_RUSH_SPD { get; set; }
	public float ATK01_WALL_WAIT_TIME { get; set; }
	/// <summary>
	/// Percent chance fed to GetPlayerIllRate and compared with a 0–100 roll in catchFirePlayer.
	/// </summary>
	public float ATK01_FIRE_RATE { get; set; }
	public float ATK01_FIRE_SLIP_TIME { get; set; }
	public float ATK01_FIRE_SLIP_INTERVAL { get; set; }
	public float ATK01_FIRE_SLIP_DAMAGE { get; set; }

	// ***************************************
	// static関数
	// ***************************************
	// リソースの読み込み
	private static bool s_Loaded = false;
    /// <summary>
    /// Combined into the SE prefab path in preload.
    /// </summary>
    private static string SE_NAME = "en_056001";
	/// <summary>
	/// Loads all shared templates the first time only; later calls return at once until unload
	/// clears s_Loaded.
	/// </summary>
	public static void preload()
	{
		if (s_Loaded) {
			return;
		}

		// SE
		m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/"+SE_NAME+".prefab", typeof(GameObject)) as GameObject;
		s_InEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;

		// エフェクト
		s_Flap_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_003/Eff_ne014_003_dust_00.prefab") as GameObject;
		s_Rush_00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_003/Eff_ne014_003_Rush_00.prefab") as GameObject;

		// Set even when a load returned null; the create functions check their template and log
		// instead of instantiating.
		s_Loaded = true;
    }

	/// <summary>
	/// Clears the sound and fade-in templates and the loaded flag, so the next preload reloads
	/// everything.
	/// </summary>
	public static void unload()
	{
		// SE
		m_SeObjOrg = null;
		s_InEffect00Org = null;

		s_Loaded = false;
	}

	// ***************************************
	// inspector用公開変数
	// ***************************************
	[HideInInspector]
	public cChaseEnemy058 m_Enemy;
	
	// ***************************************
	// 内部変数
	// ***************************************
	// Timer 系統の変数
	private bool m_workingMoveHeight = false;
	/// <summary>
	/// Latch so the fire roll happens once per stretch in which the map's DamageCameraCount is
	/// positive, not every frame of it.
	/// </summary>
	private bool m_hittedFireEffect = false;

	// ***************************************
	// 関数
	// ***************************************
	// とまれ、命令の迅速化の為
	private bool checkStopEnemyUpdate()
	{
		// Returns true when behaviour must stop: race closing, no enemy, zero HP or dead, or
		// falling. The dead case also starts actionDeadCoroutine, so every call in that state
		// starts another one.
		if( m_MakeMap != null &&
		   m_MakeMap.IsRaceStatClosing()){
			return true;
		}
		if( m_Enemy == null ){
			return true;
		}
		// Either signal counts as dead, so HP reaching 0 ends the behaviour before the state
		// changes.
		if( m_Enemy.CurrentHP == 0 ||
		   m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD ){
			StartCoroutine(actionDeadCoroutine());
			return true;
		}
		if( m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL ){
			return true;
		}
		return false;
	}

	// 死亡専用の関数
	private IEnumerator actionDeadCoroutine()
	{
		// Later death starts return here once m_deadedEnemy is set.
		if( m_deadedEnemy ){
			yield break;
		}
		// Waits for the base death sequence to finish before marking the enemy for removal.
		yield return StartCoroutine(actionDeadCoroutine(m_Enemy, false));
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	// ブロックと衝突した時の停止関数
	private IEnumerator checkFreezeCoroutine()
	{
		// Holds the calling sequence while a wall hit, freeze or suction is active; with none
		// active it only yields one frame.
		if( m_Enemy.m_WallAttacked ||
		   m_Enemy.FreezeCount       > 0.0f ||
		   m_Enemy.SuctionCount      > 0.0f ){
			// Remembers whether this hold began with a wall hit and the height to return to; a
			// wall hit drops the enemy to -1 over 0.5 s and afterwards restores mem_Y over 1 s.
			bool first_wall_attacked = m_Enemy.m_WallAttacked;
			float mem_Y = m_Y;
			if( first_wall_attacked ){
				// Not awaited, so the drop runs alongside the wait loop; m_workingMoveHeight makes
				// the restore at the end queue behind it.
				StartCoroutine(actionMoveHeightCoroutine(-1.0f, 0.5f));
			}
			while( m_Enemy.m_WallAttacked ||
			      m_Enemy.FreezeCount       > 0.0f ||
			      m_Enemy.SuctionCount      > 0.0f ){
				if( m_Enemy.SuctionCount > 0.0f ){
					// Records that suction happened.
					m_Suctioned = true;
				}
				if( checkStopEnemyUpdate() ){
					yield break;
				}
				// A wall hit arriving during a freeze or suction restarts the hold so it gets the
				// drop-and-restore handling; the nested call finishes the work.
				if( !first_wall_attacked &&
				   m_Enemy.m_WallAttacked ){
					yield return StartCoroutine(checkFreezeCoroutine());
					yield break;
				}
				yield return 0;
			}
			if( first_wall_attacked ){
				// Awaited, so callers resume only once the enemy is back at its original height.
				yield return StartCoroutine(actionMoveHeightCoroutine(mem_Y, 1.0f));
				if( checkStopEnemyUpdate() ){
					yield return StartCoroutine(actionDeadCoroutine());
					yield break;
				}
			}
		}
		// This final yield means each call takes at least one frame, which lets callers use it as
		// their per-frame yield inside loops.
		yield return 0;
	}

	// ***********************************
	// エフェクト専用の関数群
	// ***********************************
	// 生成系統の関数
	private void createFlapEffect()
	{
		if( s_Flap_00Org == null ){
			Logger.error( "RushEffect is null." );
			return;
		}
		// インスタンスを生成する
		m_flapEffect = Instantiate
		(
			s_Flap_00Org,
			gameObject.transform.position,
			gameObject.transform.rotation
		) as GameObject;
		// 姿勢、座標の修復
		// 親を指定する
		m_flapEffect.transform.parent = transform;
		// 基本サイズは0.25にしているので調整する
		m_flapEffect.transform.localScale = Vector3.one * 0.5f;
	}

	// 破棄系統の関数
	private void destroyFlapEffect()
	{
		// Safe to call when no flap effect exists.
		if( m_flapEffect == null ){
			return;
		}

		// 削除
		UnityEngine.GameObject.Destroy( m_flapEffect );
		m_flapEffect = null;
	}

	// 生成系統の関数
	private void createRushEffect()
	{
		// The rush bullet is spawned before the template check, so it appears even when the rush
		// effect template is missing.
		createRushShootOutEffect();

		if( s_Rush_00Org == null ){
			Logger.error( "DashEffect is null." );
			return;
		}
		// インスタンスを生成する
		m_rushEffect = Instantiate
		(
			s_Rush_00Org,
			m_controlTrans.position,
			m_controlTrans.rotation
		) as GameObject;
		// 見えている方向がおかしいので、逆にさせる
		m_rushEffect.transform.localEulerAngles = new Vector3(0,m_rushEffect.transform.localEulerAngles.y+180,0 );
		// 姿勢、座標の修復
		// 親を指定する
		m_rushEffect.transform.parent = transform;
		// ダメージ付与を行う
		cChaseAttackInfo chaseAttackInfo = m_rushEffect.AddComponent< cChaseAttackInfo >();
		// Marks the rush effect as an ENEMY_058_ATTACK1 damage source that also slows by 10.
		chaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_058_ATTACK1;
		chaseAttackInfo.m_SpeedDeceleration = 10;
	}

	// 破棄系統の関数
	private void destroyRushEffect()
	{
		// Safe to call when no rush effect exists.
		if( m_rushEffect == null ){
			return;
		}

		// 削除
		UnityEngine.GameObject.Destroy( m_rushEffect );
		m_rushEffect = null;
	}

	// **************************************
	// 突進時の弾の関数群
	// **************************************
	// 生成系関数
	private void createRushShootOutEffect()
	{
		// 弾の生成
		cChaseBulletE0581 slimeObj = new cChaseBulletE0581( m_MakeMap.gameObject );
		if( slimeObj==null ){
			return;
		}
		// Spawned at the enemy's lane coordinates under the map and handed to the map's bullet
		// list.
		GameObject prfObj = slimeObj.EntryDirect( m_MakeMap.transform, m_X, m_Y, m_Z	);
		if( prfObj == null ){
			slimeObj = null;
			return;
		}
		// 管理オブジェクト追加
		m_MakeMap.AddBullets( slimeObj );
	}

	// 破棄系の関数
	private void destroyRushShootOutEffect()
	{
	}

	// 全てエフェクトを破棄する処理
	protected override void destroyAllEffect()
	{
		// Override called from Update when the enemy stops, so no effect outlives the behaviour.
		destroyFlapEffect();
		destroyRushEffect();
		destroyRushShootOutEffect();
	}
	
	// ***********************************
	// 高さを変更する関数群
	// ***********************************
	private IEnumerator actionMoveHeightCoroutine( float targetHeight, float time )
	{
		// Height moves queue rather than overlap: a second call waits here until the running one
		// clears the flag.
		while( m_workingMoveHeight ){
			yield return 0;
		}
		m_workingMoveHeight = true;
		// Rate per second. The appear case gives (1 - 3) / 1 = -2; with time 0 the loop is skipped
		// and the final assignment sets the target directly.
		float add = (targetHeight - m_Y ) / time;
		float timer = time;
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ){
				yield break;
			}
			// 移動処理
			m_Y += add*Time.deltaTime;
			// Clamps overshoot caused by a large last deltaTime.
			if( add > 0 &&
			   m_Y > targetHeight ){
				m_Y = targetHeight;
			}
			if( add < 0 &&
			   m_Y < targetHeight ){
				m_Y = targetHeight;
			}
			yield return 0;
		}
		// 高さを調整する
		m_Y = targetHeight;
		m_workingMoveHeight = false;
	}
	
	// ***********************************
	// Action 関数群
	// ***********************************
	// 上昇して消え
	private IEnumerator actionRiseFadeOutCoroutine( float waitTime )
	{
		// 待機時間
		float timer = waitTime;
		// Waits while turning toward the player; each pass yields through checkFreezeCoroutine, so
		// freezes pause this countdown frame by frame.
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			// プレイヤーの方に向ける
			aimForPlayerDirection();
			if( checkStopEnemyUpdate() ){
				yield return StartCoroutine(actionDeadCoroutine());
				yield break;
			}
			// フリーズ系
			yield return StartCoroutine(checkFreezeCoroutine());
		}
		// 当たり判定・フェードアウトを開始させる
		m_Enemy.m_WallAttackLimit = 0;
		m_Enemy.SetVisibleLockOn( false );
		m_Enemy.SetCollision2D(false);
		// アニメーションへ
		SetAnimationParameter(STATE_ESCAPE, true);
		// フェードアウト開始まで待機する
		timer = ATK_DISAPPEAR_RISE_TIME - ATK_DISAPPEAR_FADE_TIME;
		// Pre-fade wait; zero with the default values.
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ){
				yield return StartCoroutine(actionDeadCoroutine());
				yield break;
			}
			yield return 0;
		}
		// フェードアウトさせる
		m_Enemy.SetFadeTime( ATK_DISAPPEAR_FADE_TIME );
		m_Enemy.SetUniqueFadeIn(false);
		// フェードアウト分を待つ
		timer = ATK_DISAPPEAR_FADE_TIME;
		// Waits out the fade so the kill state follows the enemy becoming invisible.
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ){
				yield return StartCoroutine(actionDeadCoroutine());
				yield break;
			}
			yield return 0;
		}
		// Normal end of the escape path.
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}
	
	// 万能なスタート関数
	private IEnumerator startActionCoroutine()
	{
		// One frame later the appear sound plays, then the flap sound follows 0.2 s after.
		yield return 0;
		PlayAudio(SE_APPEAR);
		yield return new WaitForSeconds(0.2f);
		PlayAudio(SE_MOVE);
		// Lock-on is shown only once the enemy exists.
		if( m_Enemy != null ){
			m_Enemy.SetVisibleLockOn( true );
		}
	}
	
	// 出現専用Coroutine
	private IEnumerator actionAppearCoroutine()
	{
		// 当たり判定を付ける
		m_Enemy.SetCollision2D( true );
		// Collision is enabled before the stop check, so the enemy is hittable from its first
		// frame.
		if( checkStopEnemyUpdate() ){
			yield break;
		}
		// フェードイン指定( それの専用モード使用 )
		m_Enemy.SetUniqueFadeIn(true);
		// オブジェクトを１フレーム止めたいので、待機する
		yield return 0;
		// 効果生成
		GameObject inEffect = Instantiate
		(
			s_InEffect00Org,
			gameObject.transform.position,
			gameObject.transform.rotation
		) as GameObject;
		// By now Start has set m_Y to ATK_APPEAR_Y, 3 by default, because Start continues past
		// this coroutine's first yield, so the effect sits 3 units up.
		inEffect.transform.position = new Vector3(inEffect.transform.position.x, inEffect.transform.position.y+m_Y, inEffect.transform.position.z);
		inEffect.transform.parent = gameObject.transform;
		// エネミーの掲げた位置まで下がらせる
		StartCoroutine(actionMoveHeightCoroutine(ATK_DEFAULT_Y, ATK_APPEAR_FALL_TIME));
	}
	
	// 出現 + 指定秒を止まる Coroutine
	private IEnumerator actionAppearCoroutine( float waitTime )
	{
		// 出現まで
		yield return StartCoroutine(actionAppearCoroutine());
		if( checkStopEnemyUpdate() ){
			yield break;
		}
		// A zero or negative wait skips straight to the rush.
		float timer = waitTime;
		while( timer > 0.0f ){
			// プレイヤーの方に向ける
			aimForPlayerDirection();
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ){
				yield break;
			}
			// フリーズ系
			yield return StartCoroutine(checkFreezeCoroutine());
		}
	}
	
	// 突撃方向の算出する
	private Vector3 calculateAttackDirection()
	{
		Vector3 dir = new Vector3();
		// 正面の方向へ行かす
		float rad = m_LastYDeg * Mathf.Deg2Rad;
		dir.x = -Mathf.Sin(rad);
		dir.z = -Mathf.Cos(rad);

		return dir;
	}
	
	// 炎を上げさせる
	private void catchFirePlayer()
	{
		// A zero count also resets the latch so the next hit can roll again.
		if( m_MakeMap.DamageCameraCount <= 0.0f ){
			m_hittedFireEffect = false;
			return;
		}
		if( m_hittedFireEffect ){
			return;
		}
		m_hittedFireEffect = true;
		// 確率を計算する
		float rate = cChaseAttackInfo.GetPlayerIllRate( ATK01_FIRE_RATE, GameEnum.Element.Fire	);
		float result = UnityEngine.Random.Range( 0.0f, 100.0f );
		// Applies only when the roll is below the rate; for example, a rate of 30 lets rolls 0–30
		// through.
		if( result >= rate ){
			return;
		}
		int type = 8;// FIRE = 1 << 3
		type = 1;// N05 : CHASE BUGFIX
		// 炎上を上げる
		cChasePlayer.SetIllTime( type, ATK01_FIRE_SLIP_TIME );
		cChasePlayer.SetIllInterval( type, ATK01_FIRE_SLIP_INTERVAL );
		// The slip damage is truncated to a whole number before scaling.
		float damage = cChaseAttackInfo.GetPlayerIllDamage( (long)ATK01_FIRE_SLIP_DAMAGE, GameEnum.Element.Fire );
		cChasePlayer.SetIllDamage( type, damage );
	}
	
	// 突進して待機(Rush + wait)
	private IEnumerator actionRushCoroutine()
	{
		// ダメージモーションを行なわない
		m_enableDamageMotion = false;
		// 突進するモーションを開始させる
		SetAnimationParameter(STATE_RUSH, true);
		// 食らい判定を消して、フワフワのエフェクト出す
		createFlapEffect();
		// Collision is off during the wind-up and the rush, and is restored only on the lane-edge
		// exit.
		m_Enemy.SetCollision2D(false);
		// アニメーションでの移動を待機する
		while( true ){
			// Polls until the animator enters the attack state, turning toward the player
			// meanwhile.
			if( checkCurrentAnimation(ATK01_ATK_MOTION_MECANIM_NAME) ){
				break;
			}
			// 常にプレイヤーの方を向く
			aimForPlayerDirection();
			if( checkStopEnemyUpdate() ){
				destroyFlapEffect();
				yield break;
			}
			// A wall hit, freeze or suction during the wind-up aborts it into the damage
			// animation, the freeze hold and then the escape.
			if( m_Enemy.m_WallAttacked       ||
			   m_Enemy.FreezeCount      > 0.0f ||
			   m_Enemy.SuctionCount     > 0.0f ){
				SetAnimationParameter(STATE_DAMAGE, true);
				SetAnimationParameter(STATE_RUSH, false);
				destroyFlapEffect();
				yield return StartCoroutine(checkFreezeCoroutine());
				yield return StartCoroutine(actionRiseFadeOutCoroutine(ATK01_WALL_WAIT_TIME));
				yield break;
			}
			yield return 0;
		}
		// 移動時間分を待機する
		float timer = ATK01_ATK_MOTION_TIME;
		// Wind-up countdown with the same interrupt handling as the loop above.
		while( timer > 0.0f ){
			timer -= Time.deltaTime;
			if( checkStopEnemyUpdate() ){
				destroyFlapEffect();
				yield break;
			}
			if( m_Enemy.m_WallAttacked       ||
			   m_Enemy.FreezeCount      > 0.0f ||
			   m_Enemy.SuctionCount     > 0.0f ){
				SetAnimationParameter(STATE_RUSH, false);
				SetAnimationParameter(STATE_DAMAGE, true);
				destroyFlapEffect();
				yield return StartCoroutine(checkFreezeCoroutine());
				yield return StartCoroutine(actionRiseFadeOutCoroutine(ATK01_WALL_WAIT_TIME));
				yield break;
			}
			yield return 0;
		}
		// 完了後は方向を確定させて、どんどん近付いてく
		Vector3 attackDir = calculateAttackDirection();
		// Swaps the wind-up effect for the damaging rush effect and spawns the bullet.
		destroyFlapEffect();
		createRushEffect();
		// 突撃開始の音を流す
		PlayAudio(SE_RUSH);
		// 特定の距離まで移動し続ける
		float RANGE_ROAD_WIDTH = 4.98f/2.0f;
		// The rush continues while m_Z, refreshed by Update from the collider, is above 12;
		// leaving normally just removes the effect and the caller sets the kill state.
		while( m_Z > 12.0f ){
			// 移動方向を掲げたスピードで進む
			m_Enemy.Move2D.SetDirection(attackDir.x, attackDir.z);
			// Direction and speed are applied again each frame.
			m_Enemy.Move2D.SetSpeed(ATK01_RUSH_SPD);
			if( checkStopEnemyUpdate() ){
				destroyRushEffect();
				StopAudio(SE_RUSH);
				yield break;
			}
			// 炎属性にかかったかチェックする
			catchFirePlayer();
			// 反射壁を超えてたら何かの処理
			if( (attackDir.x >  0 &&
				 m_X > RANGE_ROAD_WIDTH )      ||
			   (attackDir.x <  0 &&
				m_X < -RANGE_ROAD_WIDTH )     ){
				// Lane edge reached: half of 4.98, 2.49, in the direction of travel; a rush with x
				// = 0 never takes this exit.
				destroyRushEffect();
				m_Enemy.SetCollision2D( true );
				m_enableDamageMotion = true;
				SetAnimationParameter(STATE_RUSH, false);
				m_Enemy.Move2D.SetDirection(0,0);
				//音を止めておく
				StopAudio(SE_RUSH);
				// 待機pattern
				yield return StartCoroutine(actionRiseFadeOutCoroutine(ATK01_WALL_WAIT_TIME));
				yield break;
			}
			// 壁にぶつかってたら、
			if( m_Enemy.m_WallAttacked ){
				// A wall hit stops movement, plays the damage animation and then waits out the
				// freeze before escaping.
				destroyRushEffect();
				SetAnimationParameter(STATE_RUSH, false);
				m_Enemy.Move2D.SetDirection(0,0);
				m_enableDamageMotion = true;
				SetAnimationParameter(STATE_DAMAGE, true);
				// 壁にぶつかり時の停止処理
				yield return StartCoroutine(checkFreezeCoroutine());
				// 特定時間での消え待機処理
				yield return StartCoroutine(actionRiseFadeOutCoroutine(ATK01_WALL_WAIT_TIME));
				yield break;
			}
			// Per-frame yield that also handles freezes mid-rush.
			yield return StartCoroutine(checkFreezeCoroutine());
		}
		// 破棄
		destroyRushEffect();
	}

	// ATK01の関数
	private IEnumerator actionAttack1Coroutine()
	{
		// 敵の行動パターンを設定する(エネミーから受けないように処理するため)
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		// 出現と待機
		yield return StartCoroutine(actionAppearCoroutine(ATK01_APPEAR_WAIT_TIME));
		// Stops here if appearing ended in death or a fall.
		if( checkStopEnemyUpdate() ){
			yield break;
		}
		// 突進と戻りまで待つ
		yield return StartCoroutine(actionRushCoroutine());
		if( checkStopEnemyUpdate() ){
			yield break;
		}

		// Reached after a rush that ran out its distance or after an escape.
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}
		
    // Use this for initialization
    void Start ()
    {
		// マスコンかのチェック
		if( m_MakeMap != null ){
			// 座標に関する値を調整する
			m_ScaleX = m_MakeMap.GetLaneSize();
			// Scales used by Update to turn collider coordinates into lane units.
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			// Only ENEMY_058_01 gets an attack sequence; other kinds only get the sound start.
			switch (m_Enemy.m_Kind) {
				case cChaseItem.eItemKind.ENEMY_058_01:
					StartCoroutine (actionAttack1Coroutine ());
					break;
			}
		}

		// The SE object is parented here and linked through a cChaseAudioClip on the animator's
		// object, which becomes m_SeBody.
		if (m_SeObjOrg != null) {
			GameObject seObj = Instantiate (m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			seObj.transform.parent = gameObject.transform;
				
			m_Anim = gameObject.GetComponentInChildren<Animator> ();
			if (m_Anim != null) {
				cChaseAudioClip seObj2 = m_Anim.gameObject.GetComponent<cChaseAudioClip> ();
				if (seObj2 == null) {
					seObj2 = m_Anim.gameObject.AddComponent<cChaseAudioClip> ();
				}
				if (seObj2 != null) {
					seObj2.m_ReferAudioObj = seObj;
				}
				m_SeBody = m_Anim.gameObject;
			}
				
			StartCoroutine (startActionCoroutine ());
		} else {
			// Animatorのキャッシュを記録する
			m_Anim = gameObject.GetComponentInChildren<Animator>();
			StartCoroutine(startActionCoroutine());
		}
		// Runs after the attack coroutine's first yield, so the appear code reads this height on
		// its next frame.
		m_Y = ATK_APPEAR_Y;
    }
    
    // Update is called once per frame
    void Update ()
    {
		// マスコンが登録されてなければ弾く
		if( m_MakeMap == null ){
			return;
		}

		// 2Dとの同期を行う
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		// Converts to lane units; for example, collider x 2.0 with a lane size of 0.8 gives m_X
		// 2.5.
		m_X = pos.x / m_ScaleX;
		m_Z = pos.y / m_ScaleZ;
		// Stopping clears the effects each frame without running the rest of Update.
		if( checkStopEnemyUpdate() ){
			// エフェクトの全破棄
			destroyAllEffect();
			// ここからの下の処理を行わない
			return;
		}
	}
}
