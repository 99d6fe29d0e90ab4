/*
 * Runs one chase-stage boss that rides a bike: it loads effect prefabs and bullet types, finds the
 * rider and bike animators, and plays a set of attack coroutines. Every attack follows the same
 * shape. It sets m_ActionRunning and m_Action, waits, turns off the boss's 2D collision and its
 * child cPlayerBehaviour components, and moves to an attack Z. It then spawns effects and bullets
 * and runs timed loops that pin the boss position, reset collision and test for death each frame,
 * before restoring everything and clearing m_ActionRunning. ExecDamage switches m_NextAction to
 * ACTION_DEAD on a killing blow, which makes those loops break out. Small Check helpers advance an
 * elapsed-time counter shared across one attack's loops, and fire tutorial guides or timed effects
 * on the frame that counter crosses a threshold.
 */
using System.Collections;
using Rebirth1.Chase;
using Interpolate = cChaseInterpolate;

public class cBoss001Behaviour : cBossBehaviour
{
	/// <summary>
	/// Folder prefix for the boss-specific effect prefabs loaded in preload.
	/// </summary>
	public const	 string             EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss001_Type001/";
    /// <summary>
    /// Static, so it is shared by every instance: once one instance has loaded the effects, later
    /// preload calls skip them until unload clears the flag.
    /// </summary>
    static bool m_Loaded;

	// サウンドファイル
	private static	 string             SE_NAME = "bo_001001";

	// ボスの制御オブジェクト
	UnityEngine.GameObject m_ControlObject = null;
	// このアクションにいた時のz座標
	float m_LastZ = 0.0f;

	// サウンドオブジェクト
	static UnityEngine.GameObject m_SeObjOrg = null;

	// バイクのアニメーター
	UnityEngine.Animator m_BikeAnim = null;

	// エフェクトデータ
	static UnityEngine.GameObject m_Aria_Demo_00Org = null;
	/// <summary>
	/// These static prefab originals are filled by preload inside its m_Loaded block and cleared by
	/// unload; attack coroutines only instantiate copies of them.
	/// </summary>
	static UnityEngine.GameObject m_Charge_00Org = null;
	static UnityEngine.GameObject m_MuzzleSmoke_00Org = null;
	static UnityEngine.GameObject m_SpinAttack_00Org = null;
	static UnityEngine.GameObject m_SpinAttack_01Org = null;
	static UnityEngine.GameObject m_ConfuMark_00Org = null;

	/// <summary>
	/// アニメーションパラメータ関連
	/// </summary>
	public string FRONT_TIRE    = "front_tire";

	public string REAR_TIRE     = "rear_tire";

	public string BIKE_BODY_NAME = "bi_002_004_body";

	// エンジン音
	public string SE_ENGINE_LOOP = "se_chase_shinra_engine_loop";
	// 魔法陣詠唱開始
	public string SE_MAGIC_CAST = "se_chase_shinra_magic_cast";
	// 魔法陣展開
	public string SE_MAGIC_CIRCLE = "se_chase_shinra_magic_circle";
	// 雷弾１つ飛ばし
	public string SE_THUNDERBALL = "se_chase_shinra_thunderball";
	// レーザー予兆
	public string SE_LASER_LOOP = "se_chase_shinra_laser_loop";
	// レーザー発射！
	public string SE_LASER_SHOT = "se_chase_shinra_laser_shot";
	// 爆弾
	public string SE_EXPLOSION_P_GRENADE = "se_chase_shinra_explosion_p_grenade";
	// 前方広範囲
	public string SE_SHOCKWAVE = "se_chase_shinra_shockwave";
	// スピン気絶
	public string SE_STUN_LOOP = "se_chase_shinra_stun_loop";

	//	攻撃が当たった時（剣で）
	public string SE_SWORD_HIT = "se_sword_hit_02";

	/// <summary>
	/// Animator parameter names sent through the SetAnim helpers to both animators. Attack01,
	/// Attack003, Attack005, the Death states and Loop_Off are used as triggers; damage, Willy,
	/// Attack008 and Attack_Hit are used as bools.
	/// </summary>
	public string STATE_ATTACK01 = "Attack01";
	public string STATE_DAMAGE_L = "damage_left";
	public string STATE_DAMAGE_R = "damage_right";
	public string STATE_DEATH_L = "Death_Left";
	public string STATE_DEATH_R = "Death_Right";
	public string STATE_WILLY = "Willy";
	public string STATE_ATTACK03 = "Attack003";
	public string STATE_ATTACK05 = "Attack005";
	public string STATE_ATTACK08L = "Attack008_L";
	public string STATE_ATTACK08R = "Attack008_R";
	public string STATE_ATTACK_HIT = "Attack_Hit";
	/// <summary>
	/// Trigger fired after the stun loop in the near attack C to end the looping animation.
	/// </summary>
	public string STATE_LOOP_OFF = "Loop_Off";

	// アクション間の待ち時間
	public float ACTION_WAIT = 0.5f;

	// A攻撃関連
	public float ATK_A_KEY_WAIT = 0.4f;
	/// <summary>
	/// Z passed to ActionMoveZ before attack A starts, with a 1.0 second move time.
	/// </summary>
	public float ATK_A_POS_Z = 55.0f;
	public float ATK_A_WAIT1 = 0.5f;  // 予兆からの待ち時間
	public float ATK_A_WAIT2 = 1.5f;  // 攻撃発射からの厨二魔法の途中(HIT)
	public float ATK_A_WAIT3 = 0.5f;  // HITから終了までの待ち時間
	public float ATK_A_TUTORIAL = 1.0f;  // チュートリアルお知らせ

	// B攻撃関連
	public float ATK_B_KEY_WAIT = 0.4f;
	public float ATK_B_POS_Z = 55.0f;
	public float ATK_B_WAIT1 = 1.0f;  // 召喚までの待ち時間
	public float ATK_B_WAIT2 = 2.5f;  // 発射から終了までの待ち時間
	public float ATK_B_TUTORIAL = 2.0f;	// チュートリアルお知らせ
	/// <summary>
	/// Attack B's summon bullet is placed at the boss's map Z plus m_Z plus this value, so with
	/// -3.0 it appears three units behind the boss's own Z.
	/// </summary>
	public float ATK_B_OFFSET_Z = -3.0f;	// 弾飛んでいく場所のオフセットZ

    // 近接攻撃Ａ関連
    public float ATK_NA_KEY_WAIT = 0.4f;
    /// <summary>
    /// Near attack A first moves to POS_Z0, charges, then moves to POS_Z. POS_ZT is passed to each
    /// bomb's EntryDirect as its landing Z.
    /// </summary>
    public float ATK_NA_POS_Z0 = 30.0f;
    public float ATK_NA_POS_Z = 55.0f;
    public float ATK_NA_POS_ZT = 40.0f;
    public float ATK_NA_WAIT1 = 1.0f;  // 厨二魔法の開始からのタメ溜め中
    public float ATK_NA_WAIT2 = 0.5f;  // 爆弾の発射を終えるまでの時間
    public float ATK_NA_WAIT3 = 2.0f;  // 開始から終了までの待ち時間
    /// <summary>
    /// Together with ATK_NA_WAIT2, this sets the bomb count used for lateral spacing. ATK_NA_WAIT2
    /// must be at least this interval, because the spacing divides by bombNum - 1.
    /// </summary>
    public float ATK_NA_INTERVAL = 0.1f;	// 発射間隔
    public float ATK_NA_BULLET_Y1 = 1.2f;
    public float ATK_NA_BULLET_TOP_Y = 3.0f;
	public float ATK_NA_BULLET_LIFE1 = 1.5f;
	public float ATK_NA_BULLET_LIFE2 = 1.6f;
	public float ATK_NA_BOMB_SPEED = 30.0f;
    public float ATK_NA_TUTORIAL = 2.0f;	// チュートリアルお知らせ

    // 近接攻撃Ｂ関連
    public float ATK_NB_KEY_WAIT = 0.4f;
    public float ATK_NB_POS_Z1 = 30.0f;
    public float ATK_NB_POS_Z2 = 70.0f;
    public float ATK_NB_POS_ZT = 40.0f;
    public float ATK_NB_BULLET_TOP_Y = 3.0f;
	public float ATK_NB_BULLET_LAST_Y = 1.0f;
	public float ATK_NB_BULLET_LIFE1 = 1.5f;
	public float ATK_NB_BULLET_LIFE2 = 1.6f;
	public float ATK_NB_BULLET_LIFE3 = 1.6f;
    public float ATK_NB_WAIT1 = 1.0f;	// アニメーションの待ち時間
	public float ATK_NB_WAIT2 = 1.0f;	// 爆風発行
	public float ATK_NB_EF1_TIME = 1.0f;	// 砲身チャージエフェクト発動時間
	public float ATK_NB_EF2_TIME = 1.5f;	// 砲身スモークエフェクト発動時間
	public float ATK_NB_EF3_TIME = 1.5f;	// 発射時間
    public float ATK_NB_TUTORIAL = 2.0f;	// チュートリアルお知らせ

    // 近接攻撃Ｃ関連
    public float ATK_NC_POS_Z1 = 30.0f;
    public float ATK_NC_POS_Z2 = 70.0f;
	public float ATK_NC_WAIT1 = 1.0f;	// ロケット召喚前
	public float ATK_NC_WAIT2 = 1.0f;	// 突進
	public float ATK_NC_WAIT3 = 1.0f;	// プレイヤー目の前待ち
	public float ATK_NC_WAIT4 = 1.0f;	// 気絶プレゼント演出発行
	public float ATK_NC_WAIT5 = 1.0f;	// 終了
    public float ATK_NC_TUTORIAL = 2.0f;	// チュートリアルお知らせ

	// 壁攻撃関連
	public float 		  WALL_ATTACK_RADIUS = 0.3f;	// 壁とキャラクターの半径の合計
	public float WALL_ATTACK_LIMIT = 5.0f;	// 迫ってくる速度制限

	// 弾の出現位置
	UnityEngine.Vector3[] bulletPos =
	{
		new UnityEngine.Vector3(-1.0f, 4.0f, 0.0f),
		new UnityEngine.Vector3( 1.0f, 4.0f, 0.0f),
		new UnityEngine.Vector3( 0.0f, 6.0f, 0.0f)
	};

	// アニメーションを変更
	void SetAnimTrigger(string name)
	{
		// Both rider and bike receive the same parameter so their animations stay in step. This
		// relies on Start having assigned m_Anim and m_BikeAnim.
		m_Anim.SetTrigger(name);
		m_BikeAnim.SetTrigger(name);
	}
	void SetAnimBool(string name, bool val)
	{
		m_Anim.SetBool(name, val);
		m_BikeAnim.SetBool(name, val);
	}
	void SetAnimFloat(string name, float val)
	{
		m_Anim.SetFloat(name, val);
		m_BikeAnim.SetFloat(name, val);
	}

	/// <summary>
	/// ダメージを受けた時
	/// </summary>
	/// <param name="damageValue"></param>
	public override void ExecDamage(long damageValue, int flag)
	{
		// ダメージを受けたとき
		long damageValue2 = 0;
		// ExecDamage1st computes the HP result and fills damageValue2, which is the amount
		// forwarded to base.ExecDamage at the end, not the raw damageValue.
		long hp = ExecDamage1st(damageValue, ref damageValue2);
		// The HP bar is refreshed before branching, so it updates even when damageValue is zero or
		// negative.
		m_MakeMap.raceView.SetEnemyHp(Rebirth1.GM.cBattleParam.instance.enemy.hp, Rebirth1.GM.cBattleParam.instance.enemy.hpMax);
		if(damageValue <= 0){
			// なにもなし
		} else if(hp == 0){
			// とどめを刺した
			if(flag == 0){
				// Only flag 0 plays the sword hit sound; any other flag value applies the damage
				// silently.
				PlayAudio(SE_SWORD_HIT, null);
			}
			// The death animation side follows the boss's own lateral position: m_X below zero
			// picks Death_Left, zero or above picks Death_Right.
			SetAnimTrigger(m_X < 0.0f ? STATE_DEATH_L : STATE_DEATH_R);
			// Every child cChaseCollision loses both lock-on flags and has its Collider disabled,
			// so the dead boss can no longer be locked onto or hit.
			cChaseCollision[] collisionss = GetComponentsInChildren<cChaseCollision>();
			foreach(cChaseCollision collisions in collisionss){
				collisions.m_LockOn = false;
				collisions.m_LockOnNext = false;
				UnityEngine.Collider collider = collisions.gameObject.GetComponent<UnityEngine.Collider>();
				if(collider){
					collider.enabled = false;
				}
			}
			// Saved so ActionTypeDead can keep the body at the Z where it died.
			m_LastZ = m_Z;
			ChaseEnemy.Move2D.SetDirection(0.0f, 0.0f);
			// Attack loops compare m_NextAction with ACTION_DEAD after each ActionDeadCheck, so
			// this assignment makes any running attack break out on its next frame.
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		} else {
			// ダメージを受けた時
			if(flag == 0){
				PlayAudio(SE_SWORD_HIT, null);
			}
			// The hit reaction only plays while IsActionMove is true. The side is mirrored from
			// the player: a player left of the boss (smaller X) gives damage_right.
			if(IsActionMove()){
				if(m_MakeMap.GetPlayerX() < m_X){
					SetAnimBool(STATE_DAMAGE_R, true);
				} else {
					SetAnimBool(STATE_DAMAGE_L, true);
				}
			}
			ChaseEnemy.Move2D.SetDirection(0.0f, 0.0f);
		}

		// 基本クラスの処理も
		base.ExecDamage(damageValue2, flag);
	}

	/**
	 * プリロード
	 */
	public override void preload()
	{
		// Without a map there is nothing to attach to, so nothing is loaded, and every static
		// reference stays as it was.
		if(m_MakeMap == null){
			return;
		}
		// The sound prefab sits outside the m_Loaded guard, so it is loaded again on every preload
		// call.
		m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
		// Effects load once per load cycle; a second boss instance reuses the static references
		// set by the first.
		if(!m_Loaded){
			//----- エフェクト -----//
			// 召喚魔法陣
			m_Aria_Demo_00Org = Rebirth1.Sys.cResources.Load(
				"Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;

			// 大砲チャージ
			m_Charge_00Org = Rebirth1.Sys.cResources.Load(
				EFFPATH + "Eff_Boss001_Type001_Charge_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;

			// スモーク
			m_MuzzleSmoke_00Org = Rebirth1.Sys.cResources.Load(
				EFFPATH + "Eff_Boss001_Type001_MuzzleSmoke_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;

			// 切り裂きエフェクト
			m_SpinAttack_00Org = Rebirth1.Sys.cResources.Load(
				EFFPATH + "Eff_Boss001_Type001_SpinAttack_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;

			// 負傷エフェクト
			m_SpinAttack_01Org = Rebirth1.Sys.cResources.Load(
				EFFPATH + "Eff_Boss001_Type001_SpinAttack_01.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;

			// コンフュマーク
			m_ConfuMark_00Org = Rebirth1.Sys.cResources.Load(
				EFFPATH + "Eff_Boss001_Type001_ConfuMark_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;

            m_Loaded = true;
		}

        // 弾
        cChaseBullet0011.preload();   // 召喚魔法陣（小）
        cChaseBullet0012.preload();   // 召喚魔法陣（大）
        cChaseBullet0013.preload();   // 爆弾
        cChaseBullet0014.preload();   // ロケット
        cChaseBullet0015.preload();   // 大砲
    }

	/**
	 * アンロード
	 */
	public static void unload()
	{
		//----- エフェクト -----//
		// 召喚魔法陣
		m_Aria_Demo_00Org = null;

		// 大砲チャージ
		m_Charge_00Org = null;

		// スモーク
		m_MuzzleSmoke_00Org = null;

		// 切り裂きエフェクト
		m_SpinAttack_00Org = null;

		// 負傷エフェクト
		m_SpinAttack_01Org = null;

		// コンフュマーク
		m_ConfuMark_00Org = null;

		// SE
		m_SeObjOrg = null;

		//----- ロードフラグを降ろす
		m_Loaded = false;

		//----- 弾
		cChaseBullet0011.unload();
		// The bullet types are unloaded together with the effects. Because m_Loaded was reset
		// above, the next preload reloads everything.
		cChaseBullet0012.unload();
		cChaseBullet0013.unload();
		cChaseBullet0014.unload();
		cChaseBullet0015.unload();
	}

	/**
	 * スタート
	 */
	public override void Start()
	{
		//----- プリロード
		preload();

		// Lateral movement limit and speed for the base class; the boss starts with no action in
		// progress.
		m_XMax        = 2.0f;
		m_XSpeed      = 2.0f;
		m_ActionRunning = false;

		//----- サウンドソースの作成
		UnityEngine.GameObject audioObj = null;
		// A single audio source is spawned from the SE prefab and parented to the boss's parent.
		// Each animator child below gets a cChaseAudioClip that refers to it.
		if(m_SeObjOrg != null){
			audioObj = UnityEngine.Object.Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as UnityEngine.GameObject;
			audioObj.transform.parent = gameObject.transform.parent;
		}

		//----- アニメーター
		cPlayerBehaviour[] behs = gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		// Each cPlayerBehaviour child whose m_IsHuman is true supplies the rider animator; any
		// other supplies the bike animator. If there are several of one kind, the last one found
		// wins.
		foreach(cPlayerBehaviour beh in behs){
			UnityEngine.GameObject obj = beh.gameObject;
			if(beh.m_IsHuman){
				m_Anim = obj.GetComponent<UnityEngine.Animator>();
			} else {
				m_BikeAnim = obj.GetComponent<UnityEngine.Animator>();
			}

			// サウンドクラスをコピー
			cChaseAudioClip clip = obj.AddComponent<cChaseAudioClip>();
			if(clip != null){
				clip.m_ReferAudioObj = audioObj;

			}
			
		}




		//----- 基本のスタートを
		m_BodyRadius = 0.0f;
		// m_BodyRadius is set to zero before base.Start runs, so the base setup sees the new
		// value.
		base.Start();

		// m_ControlObject is needed later by the spin and confusion effects in ActionTypeNAtkC and
		// by ActionTypeDead; it stays null when there is no map.
		if(m_MakeMap != null){
			// コントロールオブジェクトを頂戴する
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		// The engine loop only starts when the SE prefab was found, since it plays through the
		// audio object created from it.
		if(m_SeObjOrg != null){
			PlayAudio(SE_ENGINE_LOOP, null);
		}

		IllSize = 1;
	}

	/// <summary>
	/// 攻撃Ａチェック
	/// </summary>
	void CheckAtkA(ref float curTime, float deltaTime)
	{
		// The guide fires only on the frame the counter crosses the threshold. For example,
		// curTime 0.98 plus delta 0.03 gives 1.01, which crosses 1.0 and fires; the next frame
		// starts at 1.01, is no longer below 1.0, and does not repeat.
		float nextTime = curTime + deltaTime;
		if(curTime < ATK_A_TUTORIAL && nextTime >= ATK_A_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
		}
		curTime = nextTime;
	}

	/// <summary>
	/// 型Ａ
	/// </summary>
	protected override IEnumerator ActionTypeAtkA()
	{
		// m_ActionRunning stays true until the very end, so a death break leaves it set.
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		
		// 攻撃開始待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// ボスが近づく時、当り判定なし
		SetNotCollision2D(true);

		// プレイヤー側は操作不能に
		cPlayerBehaviour[] behs = gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		// These are the cPlayerBehaviour components under this boss object, the same ones whose
		// animators Start picked; they are re-enabled only at the normal end.
		foreach(cPlayerBehaviour beh in behs){
			beh.enabled = false;
		}

		// 攻撃位置に移動
		yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z, 1.0f));

		// 召喚魔法陣（小）
		UnityEngine.GameObject demo00 = UnityEngine.Object.Instantiate(m_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as UnityEngine.GameObject;
		demo00.transform.parent = gameObject.transform;

		SetAnimTrigger(STATE_ATTACK01);

		// キーが有効になるぐらいまでの待ち時間
		float waitTime = ATK_A_WAIT1;
		// The position is captured once and re-applied every frame, so the boss holds still during
		// each wait loop whatever moved it.
		float posX = m_X;
		float posZ = m_Z;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				// Breaking here skips the restore steps at the end of the coroutine: behaviours,
				// collision and m_ActionRunning are left as they are.
				yield break;
			}
		}
	
		// 弾を作る
		cChaseBullet0011[] bullet = new cChaseBullet0011[3];
		for(int i = 0; i < 3; ++i){

			// 弾を作る
			cChaseBullet0011 beh = new cChaseBullet0011(m_MakeMap.gameObject);
			if(beh != null){
				UnityEngine.GameObject hex = beh.EntryDirect(m_MakeMap.gameObject.transform, m_X + bulletPos[i].x, bulletPos[i].y, m_MakeMap.GetBossZ() + m_Z + bulletPos[i].z, 0.0f);
				// A failed entry leaves the array slot null, and the launch loop below skips null
				// slots.
				if(hex == null){
					beh = null;
				} else {
					m_MakeMap.AddBullets(beh);
					bullet[i] = beh;
					// 作った直後はウェイト（魔法陣が完成するまで）
					beh.m_Wait = true;

					// The centre bullet is created last, so slots 0 and 1 are already filled when
					// each of its mbChaseColliderMove components is given all three bullets'
					// control objects, including its own.
					if(i == 2){
						// ３球の中央はトリッキーな動きも及ぼす操作が入る
						mbChaseColliderMove[] colliders = hex.GetComponentsInChildren<mbChaseColliderMove>();
						foreach(mbChaseColliderMove collider in colliders){
							for(int j = 0; j < 3; ++j){
								collider.m_Target[j] = bullet[j].GetControlObject();
							}
						}
						
					} else {
						// 作った柵を削ってしまう
						UnityEngine.Transform[] transes = hex.GetComponentsInChildren<UnityEngine.Transform>();
						// The side bullets have their children named fence destroyed; only the
						// centre bullet keeps them.
						foreach(UnityEngine.Transform t in transes){
							if(t.name == "fence"){
								UnityEngine.Object.Destroy(t.gameObject);
							}
						}
					}
				}
			}
		}

		//----- 弾のウェイト解除待ち（ヒット）
		float curTime = 0f;
		// curTime starts at zero here and carries on into the ATK_A_WAIT3 loop. With WAIT2 at 1.5,
		// the MOVE guide at 1.0 fires inside this loop.
		waitTime = ATK_A_WAIT2;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			CheckAtkA(ref curTime, UnityEngine.Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}
		
		// 発射
		for(int i = 0; i < 3; ++i){
			if(bullet[i] == null) continue;
			// Clearing m_Wait releases the bullets held since creation; the thunderball sound is
			// attached to the middle array slot only.
			bullet[i].m_Wait = false;
			if(i == 1){
				// 雷弾１つ飛ばし
				PlayAudio(SE_THUNDERBALL, bullet[i].GetObject());
			}
		}

		//----- 弾が出終わるのを待つ
		waitTime = ATK_A_WAIT3;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			CheckAtkA(ref curTime, UnityEngine.Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		// プレイヤー操作不能解除
		foreach(cPlayerBehaviour beh in behs){
			beh.enabled = true;
		}

		// ボスの当り判定も復活
		SetNotCollision2D(false);

		// デモ用！
		if(m_NextAction == m_Action){
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 終了
		m_ActionRunning = false;
	}

	/// <summary>
	/// 攻撃Ｂチェック
	/// </summary>
	void CheckAtkB(ref float curTime, float deltaTime)
	{
		float nextTime = curTime + deltaTime;
		if(curTime < ATK_B_TUTORIAL && nextTime >= ATK_B_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}
		curTime = nextTime;
	}

	/// <summary>
	/// 型Ｂ
	/// </summary>
	protected override IEnumerator ActionTypeAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		
		// 攻撃開始待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// ボスが近づく時、当り判定なし
		SetNotCollision2D(true);

		// プレイヤー側は操作不能に
		cPlayerBehaviour[] behs = gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach(cPlayerBehaviour beh1 in behs){
			beh1.enabled = false;
		}

		// 攻撃位置に移動
		yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z, 1.0f));

		// 魔法陣（小）を頭上に召喚
		UnityEngine.GameObject demo00 = UnityEngine.Object.Instantiate(m_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as UnityEngine.GameObject;
		demo00.transform.parent = gameObject.transform;

		// 魔法陣展開
		PlayAudio(SE_MAGIC_CIRCLE, null);
		SetAnimTrigger(STATE_ATTACK01);

		// キーが有効になるぐらいまでの待ち時間
		float waitTime = ATK_B_WAIT1;
		float posX = m_X;
		float posZ = m_Z;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		// 魔法陣で召喚
		cChaseBullet0012 beh = new cChaseBullet0012(m_MakeMap.gameObject);
		if(beh != null){
			UnityEngine.GameObject hex = beh.EntryDirect(
				m_MakeMap.gameObject.transform,
				0.0f,
				0.0f,
				m_MakeMap.GetBossZ() + m_Z + ATK_B_OFFSET_Z);
			if(hex == null){
				beh = null;

			} else {
				m_MakeMap.AddBullets(beh);
			}
		}
		//----- 弾が出終わるのを待つ
		float curTime = 0f;
		// With defaults, the SLIDE guide at 2.0 s fires inside this 2.5 s loop.
		waitTime = ATK_B_WAIT2;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			CheckAtkB(ref curTime, UnityEngine.Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}
		
		// プレイヤー操作不能解除
		foreach(cPlayerBehaviour beh2 in behs){
			beh2.enabled = true;
		}

		// ボスの当り判定も復活
		SetNotCollision2D(false);

		// デモ用！
		if(m_NextAction == m_Action){
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 終了
		m_ActionRunning = false;
	}

	//近接攻撃Ａ
	private IEnumerator ActionTypeNAtkA2()
	{
		// タメ溜め発行
		SetAnimBool(STATE_WILLY, true);

		// キーが有効になるぐらいまでの待ち時間
		float waitTime = 0.3f;
		// The Willy bool is held for a fixed 0.3 seconds with one frame per yield, and there is no
		// death check during this wait.
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			yield return 0;
		}
	
		SetAnimBool(STATE_WILLY, false);
	}

	/// <summary>
	/// 攻撃近Ａチェック
	/// </summary>
	void CheckAtkNA(ref float curTime, float deltaTime)
	{
		float nextTime = curTime + deltaTime;
		if(curTime < ATK_NA_TUTORIAL && nextTime >= ATK_NA_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}
		curTime = nextTime;
	}

	/// <summary>
	/// 型近Ａ
	/// </summary>
	protected override IEnumerator ActionTypeNAtkA()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		
		// 攻撃開始待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// ボスが近づく時、当り判定なし
		SetNotCollision2D(true);

		// プレイヤー側は操作不能に
		cPlayerBehaviour[] behs = gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach(cPlayerBehaviour beh in behs){
			beh.enabled = false;
		}

		// 攻撃位置に移動
		yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z0, 1.0f));

        

        // タメ溜め発行
		yield return StartCoroutine(ActionTypeNAtkA2());

        // The second move brings the boss from ATK_NA_POS_Z0 out to ATK_NA_POS_Z after the charge.
        yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z, 1.0f));


		// キーが可能発行
		SetAnimTrigger(STATE_ATTACK03);

		// タメ溜めのチャージするだけの待ち時間
		float waitTime = ATK_NA_WAIT1;
		float posX = m_X;
		float posZ = m_Z;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		// 爆弾によるインターバルの待ち時間
		waitTime = ATK_NA_WAIT2;
		// With defaults, 0.5 / 0.1 gives 5, so bombNum is 6. addX is 4.5 / 5 = 0.9, and x0 starts
		// at -0.9 * 5 * 0.5 = -2.25, giving landing X values -2.25, -1.35 and so on up to 2.25.
		// bombNum only sets this spacing; the loop itself runs while waitTime stays above zero.
		int bombNum = 1 + (int)(ATK_NA_WAIT2 / ATK_NA_INTERVAL);
		float addX = 4.5f / (bombNum - 1);	// 等間隔にするＸ座標
		float x0 = -addX * (bombNum - 1) * 0.5f;
		while(waitTime > 0.0f){
			// 爆弾出す
			cChaseBullet0013 beh = new cChaseBullet0013(m_MakeMap.gameObject);
			if(beh != null){
				// laps counts the interval steps since the first bomb, and both life spans are
				// shortened by it. For example, the third bomb (laps 0.2) gets LIFE_SPAN1 1.3 and
				// LIFE_SPAN2 1.4.
				float laps = ATK_NA_WAIT2 - waitTime;
				beh.TOP_Y = ATK_NA_BULLET_TOP_Y;
				beh.LIFE_SPAN1 = ATK_NA_BULLET_LIFE1 - laps;
				beh.LIFE_SPAN2 = ATK_NA_BULLET_LIFE2 - laps;
				beh.BULLET_SPEED = ATK_NA_BOMB_SPEED;
				UnityEngine.GameObject hex = beh.EntryDirect(
					m_MakeMap.gameObject.transform,
					m_X,
					ATK_NA_BULLET_Y1,
					m_MakeMap.GetBossZ() + m_Z,
					x0, ATK_NA_POS_ZT);
				m_MakeMap.AddBullets(beh);
				x0 += addX;
			}

			// INTERVAL分の待ち時間
			float subTime = ATK_NA_INTERVAL;
			while(subTime > 0.0f){
				subTime -= UnityEngine.Time.deltaTime;
				m_X = posX;
				m_Z = posZ;

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if(m_NextAction == eAction.ACTION_DEAD){
					yield break;
				}
			}

			// waitTime drops by the nominal interval, not by real elapsed time, so the number of
			// bombs does not depend on frame rate.
			waitTime -= ATK_NA_INTERVAL;
		}
		
		//----- 弾が爆発しようとする待ち時間
		float curTime = 0f;
		// With defaults this wait is 1.5 - 0.5 = 1.0 s. The explosion sound then plays, and the
		// remaining wait is ATK_NA_WAIT3 minus that, here 2.0 - 1.0 = 1.0 s.
		waitTime = ATK_NA_BULLET_LIFE1 - ATK_NA_WAIT2;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			CheckAtkNA(ref curTime, UnityEngine.Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		//----- サウンドを流すのはこの辺が妥当か
		PlayAudio(SE_EXPLOSION_P_GRENADE, null);

		//----- 弾が出終わるのを待つ
		waitTime = ATK_NA_WAIT3 - (ATK_NA_BULLET_LIFE1 - ATK_NA_WAIT2);
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			CheckAtkNA(ref curTime, UnityEngine.Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		// One extra frame passes before the restore steps.
		yield return 0;

		// プレイヤー操作不能解除
		foreach(cPlayerBehaviour beh in behs){
			beh.enabled = true;
		}

		// ボスの当り判定も復活
		SetNotCollision2D(false);

		// デモ用！
		if(m_NextAction == m_Action){
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 終了
		m_ActionRunning = false;
	}

	/// <summary>
	/// 攻撃近Ｂチェック
	/// </summary>
	void CheckAtkNB(ref float curTime, float deltaTime)
	{
		float nextTime = curTime + deltaTime;
		// Three events share one counter across both loops of near attack B. The charge effect
		// appears at 1.0 s, the smoke and the cannon bullet at 1.5 s, and the SLIDE guide at 2.0
		// s. Each effect is attached to the first child named muzzle.
		if(curTime < ATK_NB_EF1_TIME && nextTime >= ATK_NB_EF1_TIME){
			// 大砲チャージ発行
			UnityEngine.Transform[] transes = gameObject.GetComponentsInChildren<UnityEngine.Transform>();
			foreach(UnityEngine.Transform trans in transes){
				if(trans.name == "muzzle"){
					UnityEngine.GameObject muzzle = UnityEngine.Object.Instantiate(m_Charge_00Org,
						trans.position, trans.rotation) as UnityEngine.GameObject;
					muzzle.transform.parent = trans;
					break;
				}
			}
		}
		if(curTime < ATK_NB_EF2_TIME && nextTime >= ATK_NB_EF2_TIME){
			UnityEngine.Transform[] transes = gameObject.GetComponentsInChildren<UnityEngine.Transform>();
			foreach(UnityEngine.Transform trans in transes){
				if(trans.name == "muzzle"){
					UnityEngine.GameObject muzzle = UnityEngine.Object.Instantiate(m_MuzzleSmoke_00Org,
						trans.position, trans.rotation) as UnityEngine.GameObject;
					muzzle.transform.parent = trans;
					break;
				}
			}
		}
		if(curTime < ATK_NB_EF3_TIME && nextTime >= ATK_NB_EF3_TIME){
			// ボスから出ないと、ボスと当たるから注意
			cChaseBullet0015 beh = new cChaseBullet0015(m_MakeMap.gameObject);
			if(beh != null){
				// The bullet height defaults to 1.0 when no muzzle child exists; otherwise it is
				// the muzzle's height above the boss root.
				float apperY = 1.0f;
				UnityEngine.Transform[] transes = gameObject.GetComponentsInChildren<UnityEngine.Transform>();
				foreach(UnityEngine.Transform trans in transes){
					if(trans.name == "muzzle"){
						apperY = trans.position.y - this.transform.position.y;
						break;
					}
				}
				beh.TOP_Y = ATK_NB_BULLET_TOP_Y;
				beh.LAST_Y = ATK_NB_BULLET_LAST_Y;
				beh.LIFE_SPAN1 = ATK_NB_BULLET_LIFE1;
				beh.LIFE_SPAN2 = ATK_NB_BULLET_LIFE2;
				beh.LIFE_SPAN3 = ATK_NB_BULLET_LIFE3;
				UnityEngine.GameObject hex = beh.EntryDirect(
					m_MakeMap.gameObject.transform,
					m_X,
					apperY,
					m_MakeMap.GetBossZ() + m_Z,
					m_X, ATK_NB_POS_ZT);
				m_MakeMap.AddBullets(beh);
			}
		}

		if(curTime < ATK_NB_TUTORIAL && nextTime >= ATK_NB_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}
		curTime = nextTime;
	}

	// タメ発行
	private IEnumerator ActionTypeNAtkB2()
	{
		// タメ溜め発行
		SetAnimBool(STATE_WILLY, true);

		// キーが有効になるぐらいまでの待ち時間
		float waitTime = 0.3f;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			yield return 0;
		}
	
		SetAnimBool(STATE_WILLY, false);
	}

	/// <summary>
	/// 型近Ｂ
	/// </summary>
	protected override IEnumerator ActionTypeNAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		
		// 攻撃開始待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// ボスが近づく時、当り判定なし
		SetNotCollision2D(true);

		// プレイヤー側は操作不能に
		cPlayerBehaviour[] behs = gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach(cPlayerBehaviour beh in behs){
			beh.enabled = false;
		}

		// 攻撃位置に移動
		yield return StartCoroutine(ActionMoveZ(ATK_NB_POS_Z1, 1.0f));

		// タメ発行
		yield return StartCoroutine(ActionTypeNAtkB2());

        // The second move uses ActionMoveZ0 rather than ActionMoveZ, taking the boss to
        // ATK_NB_POS_Z2.
        yield return StartCoroutine(ActionMoveZ0(ATK_NB_POS_Z2, 1.0f));

		// アニメーション発行
		SetAnimTrigger(STATE_ATTACK05);

		// キーが有効になるぐらいまでの待ち時間
		float curTime = 0f;
		// curTime starts before the first loop here, so the EF timings count from the Attack005
		// trigger.
		float waitTime = ATK_NB_WAIT1;
		float posX = m_X;
		float posZ = m_Z;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			ResetCollision2D();
			CheckAtkNB(ref curTime, UnityEngine.Time.deltaTime);
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		// 大砲発射の待ち時間
		waitTime = ATK_NB_WAIT2;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			CheckAtkNB(ref curTime, UnityEngine.Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}
		
		yield return 0;

		// プレイヤー操作不能解除
		foreach(cPlayerBehaviour beh2 in behs){
			beh2.enabled = true;
		}

		// ボスの当り判定も復活
		SetNotCollision2D(false);

		// デモ用！
		if(m_NextAction == m_Action){
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 終了
		m_ActionRunning = false;
	}

	/// <summary>
	/// 攻撃近Ｃチェック
	/// </summary>
	void CheckAtkNC(ref float curTime, float deltaTime)
	{
		float nextTime = curTime + deltaTime;
		if(curTime < ATK_NC_TUTORIAL && nextTime >= ATK_NC_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}
		curTime = nextTime;
	}

	/// <summary>
	/// 型近Ｃ
	/// </summary>
	protected override IEnumerator ActionTypeNAtkC()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_C;
		
		// 攻撃開始待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// ボスが近づく時、当り判定なし
		SetNotCollision2D(true);

		// プレイヤー側は操作不能に
		cPlayerBehaviour[] behs = gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach(cPlayerBehaviour beh in behs){
			beh.enabled = false;
		}

		//******** プレイヤーと距離があるのなら、１は動かない ********//

		// キーが有効になるぐらいまでの待ち時間
		float waitTime = ATK_NC_WAIT1;
		float posX = m_X;
		// When the boss is within 10 units of the player in Z, the side comes from the player's X
		// relative to the boss. Otherwise it comes from the player's X sign alone. For example, a
		// player at X -1 and a boss at 0.5 while near gives right = true, and the boss eases to X
		// 2.5.
		float diffZ = m_MakeMap.GetPlayerZ() - m_MakeMap.GetBossZ();
		bool right = false;
		// １０未満の距離であれば、プレイヤーがどっち側にいても出現する場所は一緒
		if(UnityEngine.Mathf.Abs(diffZ) < 10.0f){
			right = m_MakeMap.GetPlayerX() < m_X;

		// 届かないと判断した場合、車線外にボスが出る可能性があるので
		// プレイヤーに近い車線にボスを出現させる
		} else {
			right = m_MakeMap.GetPlayerX() < 0.0f;
		}
		float targetX = right ? 2.5f : -2.5f;
		float posZ = m_Z;
		float targetZ = m_Z;

		//	最初の移動だけ特殊
		Interpolate.Function ease = Interpolate.Ease(Interpolate.EaseType.EaseInOutQuad);

		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			float rate = UnityEngine.Mathf.Clamp01((ATK_NC_WAIT1 - waitTime) / ATK_NC_WAIT1);
			m_X = ease(posX, targetX - posX, rate, 1.0f);
			m_Z = posZ;

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		// 魔法陣を足元に召喚
		UnityEngine.GameObject demo01 = UnityEngine.Object.Instantiate(m_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as UnityEngine.GameObject;
		demo01.transform.parent = gameObject.transform;

		// エア発射
		PlayAudio(SE_MAGIC_CIRCLE, null);
		SetAnimTrigger(STATE_ATTACK01);

		// 魔法陣が出し終わるのを待つ
		yield return StartCoroutine(ActionMovePZ(ATK_NC_POS_Z1));

		// 発生
		float curTime = 0f;
		PlayAudio(SE_SHOCKWAVE, null);
		if(right){
			// LaneAdd is set to the offset from the player's current X to the far lane on the
			// boss's opposite side. For example, right with the player at X 1.0 gives -2.5 - 1.0 =
			// -3.5.
			m_MakeMap.ChasePlayer.LaneAdd = -2.5f - m_MakeMap.GetPlayerX();
			SetAnimBool(STATE_ATTACK08L, true);
		} else {
			m_MakeMap.ChasePlayer.LaneAdd = 2.5f - m_MakeMap.GetPlayerX();
			SetAnimBool(STATE_ATTACK08R, true);
		}

		// スピン攻撃（エフェクト）を発動
		UnityEngine.GameObject spinObj = UnityEngine.Object.Instantiate(m_SpinAttack_00Org,
			m_ControlObject.transform.position, m_ControlObject.transform.rotation) as UnityEngine.GameObject;
		spinObj.transform.parent = m_ControlObject.transform;
		spinObj.transform.localRotation = UnityEngine.Quaternion.Euler(0.0f, right ? -90.0f : 90.0f, 0.0f);
		// The spin effect itself carries the attack info; its deceleration comes from the stage
		// parameter, truncated to int.
		cChaseAttackInfo attack = spinObj.AddComponent<cChaseAttackInfo>();
		attack.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC;
		attack.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NC);

		// アニメーションが終わるのを待つ
		waitTime = ATK_NC_WAIT2;
		posX = m_X;
		posZ = m_Z;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			float rate = UnityEngine.Mathf.Clamp01((ATK_NC_WAIT2 - waitTime) / ATK_NC_WAIT2);
			m_X = posX;
			// targetZ is recomputed every frame, so the boss follows the player's current Z while
			// easing toward a point ATK_NC_POS_Z1 ahead of it.
			targetZ = m_MakeMap.GetPlayerZ() - m_MakeMap.GetBossZ() + ATK_NC_POS_Z1;
			m_Z = ease(posZ, targetZ - posZ, rate, 1.0f);

			ResetCollision2D();
			CheckAtkNC(ref curTime, UnityEngine.Time.deltaTime);
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		//----- プレイヤーの後方まで移動
		m_MakeMap.GetBoss().SetCollision2D(false);
		waitTime = ATK_NC_WAIT3;
		targetX = right ? -2.5f : 2.5f;
		posX = m_X;
		posZ = m_Z;
		float midZ = 3.75f;
		bool playerDamaged = false;
		while(waitTime > 0.0f){
			// 回り込みの途中で気絶したら強制Ｚ軸移動
			if(!playerDamaged){
				// playerDamaged latches the first time either counter is positive, and from then
				// on it is never tested again. The Z push of ±15 is chosen by comparing the
				// player's offset with midZ, so the push goes toward the side with more room.
				playerDamaged = m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f;
				if(playerDamaged){
					// プレイヤーの位置によって変わらないように反転
					m_MakeMap.ChasePlayer.ZposAdd = m_MakeMap.ChasePlayer.PlayerOffsetZ < midZ ? 15.0f : -15.0f;
				}
			}
			waitTime -= UnityEngine.Time.deltaTime;
			// rate uses ATK_NC_WAIT2 while this loop counts down ATK_NC_WAIT3, so the ease ends
			// exactly at the loop's end only while the two are equal, as in the defaults.
			float rate = UnityEngine.Mathf.Clamp01((ATK_NC_WAIT2 - waitTime) / ATK_NC_WAIT2);
			m_X = ease(posX, targetX - posX, rate, 1.0f);
			targetZ = m_MakeMap.GetPlayerZ() - m_MakeMap.GetBossZ() + ATK_NC_POS_Z1;
			m_Z = ease(posZ, targetZ - posZ, rate, 1.0f);

			ResetCollision2D();
			CheckAtkNC(ref curTime, UnityEngine.Time.deltaTime);
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}
		
		m_MakeMap.GetBoss().SetCollision2D(true);

		// 発生エフェクトを止める
		UnityEngine.Object.Destroy(spinObj);

		// Attack_Hit records whether the spin connected; the lane-side Attack008 bool set earlier
		// is cleared here.
		SetAnimBool(STATE_ATTACK_HIT, playerDamaged);
		if(right){
			SetAnimBool(STATE_ATTACK08L, false);
		} else {
			SetAnimBool(STATE_ATTACK08R, false);
		}

		// 当たっていない場合、コンフュマークを出して習得演出！
		if(!playerDamaged){

			// コンフュエフェクト
			UnityEngine.GameObject piyo = UnityEngine.Object.Instantiate(m_ConfuMark_00Org,
				m_ControlObject.transform.position, m_ControlObject.transform.rotation) as UnityEngine.GameObject;
			piyo.transform.parent = m_ControlObject.transform;

			// プレゼントしてあげる 気持ちが 爆発して
			UnityEngine.GameObject spinObj1 = UnityEngine.Object.Instantiate(m_SpinAttack_01Org,
				m_ControlObject.transform.position, m_ControlObject.transform.rotation) as UnityEngine.GameObject;
			spinObj1.transform.parent = m_ControlObject.transform;

			// 気絶ループ音
			PlayAudio(SE_STUN_LOOP, null);

			// 次の攻撃待ち
			waitTime = ATK_NC_WAIT4;
			posX = m_X;
			posZ = m_Z;
			while(waitTime > 0.0f){
				waitTime -= UnityEngine.Time.deltaTime;
				m_X = posX;
				m_Z = posZ;

				ResetCollision2D();
				CheckAtkNC(ref curTime, UnityEngine.Time.deltaTime);
				yield return StartCoroutine(ActionDeadCheck());
				if(m_NextAction == eAction.ACTION_DEAD){
					StopAudio(SE_STUN_LOOP);
					yield break;
				}
			}

			// コンフュエフェクト終了
			UnityEngine.Object.Destroy(piyo);
			// ループ終了
			SetAnimTrigger(STATE_LOOP_OFF);
			StopAudio(SE_STUN_LOOP);

		// 当たってプレイヤーが気絶する場合
		} else {

			// 突進エフェクトを呼び起こすぞぉ
			UnityEngine.GameObject spinObj1 = UnityEngine.Object.Instantiate(m_SpinAttack_01Org,
				m_ControlObject.transform.position, m_ControlObject.transform.rotation) as UnityEngine.GameObject;
			spinObj1.transform.parent = m_ControlObject.transform;
		}

		// 収めた位置へ戻すのは 少しタイミングを遅らせた方が 印象が良いと思う
		if(playerDamaged){
			m_MakeMap.ChasePlayer.ZposAdd = 0.0f;
		}

		//----- ボスが下がる時間
		waitTime = ATK_NC_WAIT5;
		posX = m_X;
		posZ = m_Z;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			m_X = posX;
			m_Z = posZ;

			ResetCollision2D();
			CheckAtkNC(ref curTime, UnityEngine.Time.deltaTime);
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){
				yield break;
			}
		}

		// One extra frame passes before the restore steps.
		yield return 0;

		// プレイヤー操作不能解除
		foreach(cPlayerBehaviour beh in behs){
			beh.enabled = true;
		}

		// ボスの当り判定も復活
		SetNotCollision2D(false);

		// デモ用！
		if(m_NextAction == m_Action){
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 終了
		m_ActionRunning = false;
	}

	/// <summary>
	/// 行動パターンで決まった倒れている時の処理
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		
		// チェック用
		MoveZ(m_LastZ, 0.5f);

		yield return 0;

		//----- フェードインエフェクト
		if(m_FadeInM_00Org != null && m_ControlObject != null){
			UnityEngine.GameObject hex = UnityEngine.Object.Instantiate(m_FadeInM_00Org,
				m_ControlObject.transform.position, m_ControlObject.transform.rotation) as UnityEngine.GameObject;
			hex.transform.parent = m_ControlObject.transform;
		}
		// Every Eff_EnemyFade2 under the control object is reversed and started, which plays the
		// fade as the boss leaves.
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach(Eff_EnemyFade2 ef in efs){
			ef.reverse = true;
			ef.m_DoStart = true;
		}

		//----- フェードアウトし終わるのを待つ
		float waitTime = 10.0f;
		while(waitTime > 0.0f){
			waitTime -= UnityEngine.Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}

		// デモ用！
		if(m_NextAction == m_Action){
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// 終了
		m_ActionRunning = false;
	}

}
