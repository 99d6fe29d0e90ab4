/*
 * Drives one chase enemy. It appears, walks to a set Z, leaps in an arc toward the player's
 * position while spawning a repeating tusk attack effect, then walks on until it is marked for
 * kill. Effect and sound prefabs are static: preload loads them once for all instances, and unload
 * clears them. Start runs the attack chain for kind ENEMY_088_01 alongside the appear coroutine.
 * Each frame, Update ticks the base enemy, and checkStopEnemyUpdate starts the death sequence and
 * cuts effects once the base check reports a stop.
 */
using Rebirth1.Chase;
using UnityEngine;
using System.Collections;

public class mbChaseEnemy088 : mbChaseEnemy {
	/// <summary>
	/// Guards preload so that repeated calls reuse the loaded prefabs until unload resets it.
	/// </summary>
	private static bool s_loaded = false;
	private static GameObject s_SeObjOrg = null;
	private static GameObject s_InEffect00Org = null;
	private static GameObject s_TuskOrg = null;
	private static GameObject s_JumpOrg = null;

	[System.NonSerialized] public cChaseEnemy088 m_Enemy = null;

	private static string SE_NAME = "en_088001";
	public string SE_APPEAR   = "se_appear";
	public string SE_DEAD     = string.Empty;
	public string SE_SCREAM   = string.Empty;
	public string SE_DAMAGE   = string.Empty;
	public string SE_SWORD_HIT= string.Empty;
	public string SE_JUMP     = string.Empty;
	public string SE_EAT      = string.Empty;

	public string STATE_DEATH= string.Empty;
	public string STATE_EAT	 = string.Empty;
	public string STATE_STOP_EAT = string.Empty;

//	########データ########

#region style

	public float ATK01_EAT_TIME_OFFSET = 0.5f;
	/// <summary>
	/// Period in seconds between tusk effects during the jump. A new effect appears at half of each
	/// period.
	/// </summary>
	public float ATK01_EAT_TIMMING_SEC = 0.23325f;
	public string ATK01_EAT_MOTION_MECANIM_NAME = string.Empty;
	public float ATK01_EAT_HEIGHT = 3f;
	public float ATK01_WALL_LIMIT = 2.5f;
	public float ATK01_EAT_START_FRAME = 12.0f; //ジャンプ演出開始時にジャンプ固有のコストが無いため、帳尻合わせ用

	// Jump中に進むZ方向の移動力値（現状100のプレイヤーに対して20で１マス分くらいの進み幅）
	[System.NonSerialized] public float ATK01_MOVE_SPD	 = 8f;
	// Jumpを開始する地点に到達するまでの距離
	[System.NonSerialized] public float ATK01_JUMP_DIST_Z= 11f;
	/// <summary>
	/// Also sets jump duration: ATK01_JUMP_DIST / ATK01_JUMP_SPD = 14 / 20 = 0.7 s.
	/// </summary>
	[System.NonSerialized] public float ATK01_JUMP_SPD	 = 20f;
	// Jumpを開始してから着地するまでの行動距離
	[System.NonSerialized] public float ATK01_JUMP_DIST = 14f;
	
	/// <summary>
	/// Target Z that waitUpdate compares against. actionWaitDistCoroutine sets it before each wait.
	/// </summary>
	private float m_moveTargetZ = 0.0f;
	/// <summary>
	/// Unit direction toward the player, fixed at jump start and reused by attackUpdate every jump
	/// frame.
	/// </summary>
	private float m_attackDirectionX = 0.0f;
	private float m_attackDirectionZ = 0.0f;
	/// <summary>
	/// Holds the latest tusk effect so destroyEatEffect can shorten its life. It is null when no
	/// effect is pending.
	/// </summary>
	private GameObject m_eatEffectObject = null;
	/// <summary>
	/// Serves both as the Z below which a jump ends in AI_STATE_KILL and as the target of the final
	/// walk.
	/// </summary>
	private float MoveZLimit = 10.0f;

#endregion
//	########データ########

/// <summary>
/// Preload this instance.
/// </summary>
	public static void preload() {
		if( s_loaded == true ) {
			return;
		}

		// SE_NAME is static so that this static method can build the path.
		s_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;

		// フェードイン用エフェクト
		s_InEffect00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_S_00.prefab") as GameObject;
		s_TuskOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne022_001/Eff_ne022_001_Tusk_01.prefab") as GameObject;
		s_JumpOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne022_001/Eff_ne022_001_ScratchAttack_01.prefab") as GameObject;

		s_loaded = true;
	}

	/// <summary>
	/// Unload this instance.
	/// </summary>
	public static void unload() {
		s_SeObjOrg= null;
		s_InEffect00Org = null;
		s_TuskOrg = null;
		s_JumpOrg = null;

		s_loaded = false;
	}

/// <summary>
/// checkStopEnemyUpdate.
/// </summary>
/// <returns><c>true</c>, if stop was checkStopEnemyUpdated, <c>false</c> otherwise.</returns>
	bool checkStopEnemyUpdate() {
		// When the base check says to stop, the death coroutine starts only if m_needActionDead is
		// set, but effects are cut in every stop case. The result is true on every frame the stop
		// condition holds.
		if( checkStopEnemyUpdate(m_Enemy) ) {
			if( m_needActionDead ) {
				StartCoroutine( actionDeadCoroutine() );
			}
			//何かアクションをしている途中にHPがなくなるように設計されている場合もしばしばあり、死亡ムービー再生時にアクション中エフェクトを破棄する。
			destroyAllEffect();

			return true;
		}
		return false;
	}

	/// <summary>
	/// ジャンプエフェクトの作成.
	/// </summary>
	void createJumpEffect() {
		if( s_JumpOrg == null ) {
			Logger.error("mbChaseEnemy088 : jumpEffect is null.");
			return;
		}

		Transform controlTrans = m_Enemy.GetControlObject().transform;
		GameObject obj = Instantiate( s_JumpOrg, controlTrans.position, controlTrans.rotation ) as GameObject;
		// Parenting makes the effect follow the enemy, and the 3 s auto-kill removes it, so
		// destroyJumpEffect has nothing to do.
		obj.transform.parent = controlTrans;
		var autoKill = obj.AddComponent<cChaseAutoKill>();
		autoKill.m_KillTime = 3f;
	}

	/// <summary>
	/// ジャンプエフェクトの破棄.
	/// </summary>
	void destroyJumpEffect() {
		// cChaseAutoKillがつけていて、mbが不要なためここで削除する処理は不要
	}

	/// <summary>
	/// 牙エフェクトの作成.
	/// </summary>
	void createEatEffect() {
		if( s_TuskOrg == null ) {
			Logger.error("mbChaseEnemy088 : tuskEffect is null.");
			return;
		}

		float speedDeceleration = 50f;

		// Without a "control" child, no tusk effect is made and m_eatEffectObject keeps its
		// previous value.
		Transform parentObj = getTransform("control", null);
		if( parentObj == null ) {
			return;
		}

		float yOffset = 0.1f;
		m_eatEffectObject = Instantiate( s_TuskOrg, parentObj.position, Quaternion.identity ) as GameObject;
		m_eatEffectObject.transform.parent = parentObj;
		m_eatEffectObject.transform.localEulerAngles = Vector3.zero;
		// Lowers the effect by ATK01_EAT_HEIGHT and adds m_Y. With height 3, the effect sits 3.1
		// below control on the ground and 0.1 below it at the jump's peak.
		m_eatEffectObject.transform.localPosition  = new Vector3( 0f, -ATK01_EAT_HEIGHT + m_Y - yOffset, -1f );

		// 攻撃情報をエフェクト自身に持たせる
		var attackInfo = m_eatEffectObject.AddComponent<cChaseAttackInfo>();
		// The effect carries its own attack kind and deceleration, so whatever it touches reads
		// the attack from the effect itself.
		attackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_088_ATTACK1;
		attackInfo.m_SpeedDeceleration = speedDeceleration;

		var autoKill = m_eatEffectObject.AddComponent<cChaseAutoKill>();
		autoKill.m_KillTime = 3f;
	}

	/// <summary>
	/// 牙エフェクトの破棄.
	/// </summary>
	void destroyEatEffect() {
		if( m_eatEffectObject == null ) {
			return;
		}

		// Shortening the kill time lets cChaseAutoKill remove the effect on its own. Clearing the
		// field makes a second call a no-op.
		m_eatEffectObject.GetComponent<cChaseAutoKill>().m_KillTime = 0.05f;
		m_eatEffectObject = null;
	}

	override protected void destroyAllEffect() {
		destroyJumpEffect();
		destroyEatEffect();
	}

	/// <summary>
	/// actionDeadCoroutine.
	/// </summary>
	/// <returns>The dead coroutine.</returns>
	IEnumerator actionDeadCoroutine() {
		// Skips the death sequence if this enemy has already been handled as dead.
		if( m_deadedEnemy == true ) {
			yield break;
		}
		yield return StartCoroutine( actionDeadCoroutine(m_Enemy,true) );
	}

	/// <summary>
	/// Called the first time Enemies are shown.
	/// </summary>
	IEnumerator startActionCoroutine() {
		yield return null;

		PlayAudio(SE_APPEAR, null);

		// Lock-on becomes possible 0.2 s after the appear sound, provided the enemy still exists.
		yield return new WaitForSeconds(0.2f);
		if( m_Enemy != null ) {
			m_Enemy.SetVisibleLockOn( true );
		}
	}

	/// <summary>
	/// 定位置まで進んでいるかの判定
	/// </summary>
	/// <returns>定位置に來たかどうか</returns>
	bool waitUpdate() {
		// Steers toward (m_X, m_moveTargetZ) at ATK01_MOVE_SPD each tick and eases the facing. It
		// returns true while m_Z is still above the target.
		m_Enemy.Move2D.SetTargetEnemy( m_X, m_moveTargetZ, ATK01_MOVE_SPD, ATK01_MOVE_SPD);
		aimForFrontDirection();		// プレイヤーの正面へ

		// XZ平面なので、zに対する値のみチェック
		return (m_Z > m_moveTargetZ) ;
	}

	/// <summary>
	/// 登場演出の処理
	/// </summary>
	IEnumerator actionAppearCoroutine() {
		// Collision is enabled before the stop check, so it is on even if the coroutine exits
		// here.
		m_Enemy.SetCollision2D(true);
		if (checkStopEnemyUpdate(m_Enemy)) {
			yield break;
		}
		m_Enemy.SetUniqueFadeIn(true);

		yield return 0;

		// The fade-in effect spawns at the enemy, is raised by m_Y, and is parented so it follows
		// the enemy.
		GameObject ifObj = Instantiate( s_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		Transform trans = ifObj.transform;
		trans.position = new Vector3( trans.position.x, trans.position.y+ m_Y, trans.position.z );
		ifObj.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// デフォルトの移動の待ち時間
	/// </summary>
	/// <param name="targetZ">ターゲットZ座標</param>
	IEnumerator actionWaitDistCoroutine( float targetZ ) {
		m_moveTargetZ = targetZ;
		yield return StartCoroutine( waitCoroutine( 100f, m_Enemy, false, waitUpdate ));
	}

	/// <summary>
	/// 地上から飛んでいるかどうかの判定
	/// </summary>
	/// <returns>空中にいたらtrue</returns>
	bool jumpWaitUpdate() {
		// True once the current animation is no longer the eat motion.
		return ( ! checkCurrentAnimation(ATK01_EAT_MOTION_MECANIM_NAME) );
	}

	bool attackUpdate(){
		// && binds tighter than ||, so movement stops only when the enemy is past
		// ±ATK01_WALL_LIMIT and still heading outward. For example, m_X = 2.6 with a positive
		// direction stops, while the same X with a negative direction keeps moving inward.
		if( m_X > ATK01_WALL_LIMIT && m_attackDirectionX > 0 || m_X < -ATK01_WALL_LIMIT && m_attackDirectionX < 0 ) {	// x方向に画面の枠ギリギリまで近づいている場合、停止
			m_Enemy.Move2D.SetDirection( 0f,0f );
		} else {
			m_Enemy.Move2D.SetDirection( m_attackDirectionX,m_attackDirectionZ );
			m_Enemy.Move2D.SetSpeed( ATK01_JUMP_SPD );
		}

		// Once the enemy has been sucked in, the pending tusk effect is cut short.
		if( m_Enemy.SuctionCount > 0 ) {
			destroyEatEffect();
		}

		return true;
	}

	/// <summary>
	/// 攻撃用のパラメータをキャラクタに適用するメソッド
	/// </summary>
	/// <param name="attackEnable">攻撃用パラメータを適用しているかどうか.</param>
	void setAttackParameter(bool attackEnable) {
		// While attacking, damage motions, freeze and quake are all suppressed.
		m_enableDamageMotion  = !attackEnable;	//ダメージ動作を禁止
		m_Enemy.FreezeCancel  = attackEnable;	//フリーズをキャンセル
		m_Enemy.QuakeCancel   = attackEnable;	//地震キャンセル
		m_Enemy.Collision2D.layer = 19;
	}

	/// <summary>
	/// actionJumpEatCoroutine.
	/// ジャンプ攻撃の処理
	/// </summary>
	/// <returns></returns>
	IEnumerator actionJumpEatCoroutine() {

		SetAnimationParameter(STATE_EAT, true);
		setAttackParameter(true);

		// Waits with jumpWaitUpdate as the per-tick check, then exits if the enemy must stop.
		yield return StartCoroutine( attackCoroutine( 100f, m_Enemy, true, jumpWaitUpdate, true ) );
		if (checkStopEnemyUpdate()) {
			yield break;
		}

		float framePerSec = 1f / 30f;
		// Adds ATK01_EAT_START_FRAME frames at 30 fps: 12 × 1/30 = 0.4 s of extra lead-in before
		// the leap.
		yield return StartCoroutine( attackCoroutine( ATK01_EAT_START_FRAME * framePerSec, m_Enemy, false, null, true ) );

		if (checkStopEnemyUpdate()) {
			yield break;
		}

		createJumpEffect();

		//-- ジャンプ処理

		float jumpTime = ATK01_JUMP_DIST / ATK01_JUMP_SPD;	// ジャンプの予定時間(落下も含む正真正銘のジャンプ状態の時間であることに注意)
		// ジャンプ開始地点→目標地点までの正規化した方向ベクトルを用意
		Vector3 dist = Vector3.zero;
		// Lane and collision scales convert map units to world units before normalising, so the
		// direction is not skewed by the map's grid spacing.
		dist.x = (m_MakeMap.GetPlayerX() - m_X)*m_ScaleX;
		dist.z = (m_MakeMap.GetPlayerZ() - m_Z)*m_ScaleZ;
		dist.Normalize();
		m_attackDirectionX = dist.x;
		m_attackDirectionZ = dist.z;
		m_Suctioned = false;

		// Gravity is chosen so the arc peaks at ATK01_EAT_HEIGHT halfway through jumpTime. With the defaults,
		// 14/20 = 0.7 s and 2×3/0.49 ≈ 12.24.
		float gravity = 2f * ATK01_EAT_HEIGHT / (jumpTime * jumpTime);
		float timer = 0f;		// ジャンプを始動させてからの経過時間
		// Starting at 0.5 already exceeds half the 0.23325 s period, so the first tusk effect
		// spawns on the first jump frame.
		float motionTimer = ATK01_EAT_TIME_OFFSET;		// モーションに連動したエフェクトを作る時間を調節するタイマー
		bool createdEffect = false;		// エフェクトを作ったかどうかのトリガー
		bool isJumpedPlayer = false;	// プレイヤーとのコリジョンを無効化したかどうかのトリガー

		while( timer < jumpTime ) {

			if( checkStopEnemyUpdate() ) {
				yield break;
			}

			// Once the player's collision layer becomes 19, the enemy's collision turns off, and
			// only once per jump.
			if( ! isJumpedPlayer && m_MakeMap.GetChasePlayer().Collision2D.layer == 19) {
				m_Enemy.SetCollision2D(false);
				isJumpedPlayer = true;
			}

			timer += Time.deltaTime;
			motionTimer +=  Time.deltaTime;	// 一部エフェクトをmotionTimeの値で動かしているので更新する

			// m_Y rises from 0 to ATK01_EAT_HEIGHT at t = jumpTime / 2 and falls back to 0 at t =
			// jumpTime.
			m_Y = Mathf.Max( 0f, 2f * gravity * timer * (jumpTime - timer) );	// height = 2 * gravity * t * (T - t)

			attackUpdate();

			// Each period replaces the old tusk effect with a new one. The period's remainder is
			// kept, so spawn times do not drift when frame times vary.
			if( ! createdEffect && motionTimer >= ATK01_EAT_TIMMING_SEC * 0.5f ) {
				destroyEatEffect();
				createEatEffect();
				createdEffect = true;
			}
			if( motionTimer >= ATK01_EAT_TIMMING_SEC ) {
				motionTimer -= ATK01_EAT_TIMMING_SEC;
				createdEffect = false;
			}

			// Dropping below MoveZLimit mid-jump ends the attack by marking the enemy for kill.
			if( m_Z < MoveZLimit ) {
				m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
				yield break;
			}

			yield return null;
		}
		// Lands exactly on the ground whatever height the last frame reached.
		m_Y = 0f;

		yield return null;	// エフェクトの配置がアレなのでAnimatorのupdateを挟む

		SetAnimationParameter(STATE_STOP_EAT, true);

	}

	/// <summary>
	/// actionAttack1Coroutine.
	/// 通常行動1の処理
	/// </summary>
	/// <returns></returns>
	IEnumerator actionAttack1Coroutine() {
		yield return StartCoroutine( actionAppearCoroutine() );			//登場

		yield return StartCoroutine( actionWaitDistCoroutine(ATK01_JUMP_DIST_Z) );	//ジャンプ開始地点に到達するまで待つ

		if ( checkStopEnemyUpdate() ) {
			yield break;
		}

		yield return StartCoroutine( actionJumpEatCoroutine() );	//ジャンプで狩る

		// Stops the chain if the enemy fell below the base POS_Z_LIMIT during the jump or must
		// stop now.
		if ( m_Z < POS_Z_LIMIT || checkStopEnemyUpdate() ) {	// ジャンプ攻撃に失敗するパターンはメッセージが来てアクション強制終了しているのでここで帰す
			yield break;
		}

		// Attack-time immunities are removed for the walk out.
		setAttackParameter(false);		// 画面外に退場するまでの間は攻撃用の能力を撤廃

		yield return StartCoroutine( actionWaitDistCoroutine( MoveZLimit ) );	// ある程度移動する

		if ( checkStopEnemyUpdate() ) {
			yield break;
		}
		
		// Reached only after the walk to MoveZLimit finishes without a stop.
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

/// <summary>
/// Awake
/// </summary>
	void Awake() {

		start(s_SeObjOrg);
	}
	
/// <summary>
/// Start
/// </summary>
	void Start() {
		Awake();
		if( m_MakeMap != null ) {

			var kind = m_Enemy.m_Kind;

			// Only ENEMY_088_01 starts the attack chain. Any other kind runs just the appear
			// coroutine.
			switch( kind ) {
			case cChaseItem.eItemKind.ENEMY_088_01:
				StartCoroutine( actionAttack1Coroutine() );		// 攻撃に移る
				break;
			}

		}
		StartCoroutine( startActionCoroutine() );
	}

/// <summary>
/// Update
/// </summary>
	void Update () {
		if( m_MakeMap == null ) {
			return;
		}

		update(m_Enemy);
		// Runs after the base update so a death caught this frame starts its sequence at once.
		checkStopEnemyUpdate();
	}

	void aimForFrontDirection() {
		if( m_controlTrans == null ) {
			return;
		}

		// Eases the yaw toward 0 by a fraction MOVE_TIME_K·dt, capped at 1. For example, a
		// fraction of 0.2 turns 30° into 24°, and m_YDegOffset is added on top.
		float yDeg = Mathf.Lerp( m_LastYDeg ,0, Mathf.Clamp01( MOVE_TIME_K * Time.deltaTime ) );
		m_LastYDeg = yDeg;

		m_controlTrans.localRotation = Quaternion.Euler( 0, yDeg + m_YDegOffset, 0 );
	}
}
