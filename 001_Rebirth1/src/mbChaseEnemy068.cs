/*
 * Runs one chase-mode enemy on a bike. Start picks an AI type from m_Enemy.m_Kind and starts the
 * ActionAttack1 coroutine chain, which makes the enemy appear, close in on the player's Z, sweep
 * sideways between the map edges, throw a bomb while it sweeps again, provoke to drain energy if
 * the bomb hit, and then leave. Update turns the Collision2D position into the lane-space m_X/m_Z
 * that every coroutine reads. checkStopEnemyUpdate is polled between steps and every frame, ends
 * the chain and tells live bullets the enemy is gone. The static prefab originals are shared by
 * all instances and must be loaded by preload before Awake for sound and effects to appear.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.Chase;

/// <summary>
/// Chase 敵 モノビヘイビア ベース基底
/// </summary>
public class mbChaseEnemy068 : MonoBehaviour {
	/// <summary>
	/// Supplies player position, lane scale, energy and bullet registration; Update returns at once
	/// and Start skips the attack while this is null.
	/// </summary>
	public cMakeMap	m_MakeMap = null;

	/// <summary>
	/// Guards preload so the originals load once per preload/unload cycle.
	/// </summary>
	private static bool			m_Loaded;
	private static GameObject	m_SeObjOrg		 = null;
	private static GameObject	m_InEffect00Org  = null;
	private static GameObject	m_LifeStreamOrg	 = null;
	private static GameObject	m_ReduceEnergy00Org = null;
	private static GameObject	m_ReduceEnergy01Org = null;

	/// <summary>
	/// Object of the first Animator, which carries the cChaseAudioClip; PlayAudio and StopAudio do
	/// nothing while it is null, which is the case when m_SeObjOrg was not loaded before Awake.
	/// </summary>
	private GameObject				m_SeBody		 = null;
	/// <summary>
	/// Setters apply to every non-null Animator, GetAnimationFloatParameter reads the first
	/// non-null one, and checkCurrentAnimation and MoveProvoke index element 0 directly.
	/// </summary>
	public Animator[]				m_Anims	 = null;
    public cChaseEnemy068			m_Enemy			 = null;

	private GameObject m_reduceEnergyEffect00 = null;
	private GameObject m_reduceEnergyEffect01 = null;

	/// <summary>
	/// Cleared while the throw and provoke motions run and set back on their normal and freeze
	/// exits.
	/// </summary>
	public System.Boolean m_motionDamageEnable = true;     // モーションダメージの有効切り替えフラグ

	// どのAIタイプでも使う変数
	public float m_X;
	public float m_Y;
	public float m_Z;
	/// <summary>
	/// Lane width and Collision2D Y scale, set in Start; Update divides by them and
	/// ResetCollision2D multiplies by them to move between world and lane space.
	/// </summary>
	private float m_ScaleX;
	private float m_ScaleZ;
    /// <summary>
    /// Filled by SetBullet0681/SetBullet0682 and told of the enemy's end in setDeadForBullet.
    /// </summary>
    private cChaseBulletE0681 m_bombEffectBullet;
    private cChaseBulletE0682 m_pillarEffectBullet;
	
	// SE名称リスト
	public string SE_MOVE			= "se_chase_bandit_engine_loop"; 
	public string SE_SWORD_HIT		= "se_sword_hit_02";
	public string SE_THROW_BOMB		= "se_chase_bandit_throw"; 
	public string SE_STEAL_ENERGY	= "se_chase_bandit_steal_energy";
	public string SE_EXPLOSION		= "se_chase_bandit_explosion";
	public string SE_PILLAR_FIRE	= "se_chase_bandit_fire";
	public string SE_PILLAR_ICE		= "se_chase_bandit_ice";
	public string SE_PILLAR_ICE_CRUSH = string.Empty;
	public string SE_PILLAR_THUNDER	= "se_chase_bandit_lightning";
	public string SE_PILLAR_WIND	= "se_chase_bandit_tornado";
	public string SE_DEAD			= "se_dead";
	
	// ステート名称
	public string STATE_DAMAGE_L		= "Damage_Left";
	public string STATE_DAMAGE_R		= "Damage_Right";
	public string STATE_DEATH_L			= "Death_Left";
	public string STATE_DEATH_R			= "Death_Right";
	public string STATE_DIRECTION		= "Direction";
	public string STATE_ATTACK			= "Attack001";
	public string STATE_PROVOKE			= "Attack002";
	public string STATE_STOP_PROVOKE	= "Loop_Off";

    // モーション名
    public string ATK_RUN_MOTION_MECANIM_NAME           = "Base.Run";
    public string ATK_THROW_BOMB_MOTION_MECANIM_NAME    = "Base.Attack001_bike";
    public string ATK_PROVOKE_MOTION_MECANIM_NAME       = "Base.Attack002_bike_1";

    // 乗車モーション変更の際のダンプ時間
    public float BIKE_DIRECTION_CHANGE_TIME_SEC = 1f;

    // 死亡時の後退速度
    public float DEAD_SPEED = 2f;

	private static string	SE_NAME = "en_068001";    // SEファイル名

	// 主な AI パターン 現在の戦闘関連
	// 炸裂弾攻撃
	public float ATK01_MOVE1_SPD {get;set;}			// 1. 通常の移動速度
	public float ATK01_MOVE2_SPD_X {get;set;}		// 2. プレイヤーと同じ X 軸に移動する X 移動速度
	public float ATK01_MOVE2_SPD_Z {get;set;}		// 2. プレイヤーと同じ X 軸に移動する Z 移動速度
	/// <summary>
	/// Also the length of the first ActionMove2 sweep, so a negative value skips both the sweep and
	/// the throw.
	/// </summary>
	public float ATK01_MOVE2_TIME {get;set;}		// 2. プレイヤーと同じ X 軸に移動する時間、< 0 場合は投げない。
	public float ATK01_MOVE3_TIME {get;set;}		// 3. 離脱中の移動時間
	public int ATK01_ATK_ELEMENT {get;set;}			// 攻撃属性
	public float ATK01_ATK_SPD {get;set;}			// 攻撃球の移動速度
	/// <summary>
	/// The provoke loop lasts this minus ATK_PROVOKE_REDUCE_ENERGY_TIME.
	/// </summary>
	public float ATK01_PROVOKE_TIME {get;set;}		// プロヴォーク時間、< 0 場合はプロヴォークしない。
	/// <summary>
	/// Negative values are treated as zero by getReduceEnegyValue.
	/// </summary>
	public int ATK01_PROVOKE_ENERGY {get;set;}		// プロヴォークで奪うエネルギー

    public float WALL_ATTACK_RADIUS     = 0.3f;     // 壁の攻撃範囲
    public float WALL_ATTACK_LIMIT      = 5f;		// 壁から離脱する壁からの距離閾値

    /// <summary>
    /// Counted only after the throw motion has been reached.
    /// </summary>
    public float ATK_BOMB_THROW_TIMING                = 1.5f;       // ボムを投げるまでの時間.
    public int ATK_TRAIL_NUM_DIVISION                 = 20;         // エネルギー吸収する軌跡の分割数.
    /// <summary>
    /// Multiplied by 1.625 in MoveProvoke, so 0.8 gives a swing of 1.3 to each side.
    /// </summary>
    public float ATK_PROVOKE_AMPLITUDE                = 0.8f;       // プロヴォーク動作振幅量
    /// <summary>
    /// Z target of the exit move that checkStopEnemyUpdate sets in the kill state.
    /// </summary>
    public float POS_Z_LIMIT                          = -10;        // 退場時の位置
    /// <summary>
    /// ActionMove3 drives toward this minus 10 and stops once m_Z is no longer above it; with 10
    /// the target Z is 0.
    /// </summary>
    public float ATK1_Z_LIMIT                         = 10f;        // ATK1 の walk in/out の Z 軸の距離閾値
    /// <summary>
    /// Also subtracted from the sweep timer in ActionMove2, so the edge wait counts toward the
    /// sweep time.
    /// </summary>
    public float ATK1_MOVE2_WAIT                      = 2f;         // ATK1 の Walk in 投げる前の待ち時間
    /// <summary>
    /// Sweeps aim at plus or minus this plus 0.1 and turn once m_X passes it; MoveProvoke keeps its
    /// swing inside it.
    /// </summary>
    public float ATK_INTERVAL_MAP_WIDTH               = 2.5f;       // マップの端より少し余裕を持たせた位置
    /// <summary>
    /// Also subtracted from ATK01_PROVOKE_TIME to give the provoke loop length.
    /// </summary>
    public float ATK_PROVOKE_REDUCE_ENERGY_TIME       = 0.5f;       // プロヴォークでエネルギー吸収する間隔
    /// <summary>
    /// Added to the provoke clock when placing a trail anchor, so the anchor sits where the body
    /// swing will be this much later.
    /// </summary>
    public float ATK_PROVOKE_EFFECT_VANISH_TIME       = 0.5f;
    /// <summary>
    /// Interval at which ActionProvoke spawns another absorption effect on the enemy.
    /// </summary>
    public float ATK_PROVOKE_EFFECT_TIMING            = 0.5f;       // エフェクトタイミング.

    // 以下は Attack1 の内容で現在の内容, 命中弾ではない炸裂弾, お守りの形のイメージ
    public float ATK1_FIRE_POS_X            = 0.25f;        // 左右方向に正の場合は右に投げる
    public float ATK1_FIRE_POS_Y            = 1.3f;         // 発射位置の高さ
    public float ATK1_FIRE_POS_Z            = 0.3f;         // 前後の発射位置
    public float ATK1_FIRE_TOP_Y            = 3f;			// 発射球の頂点の位置
    public float ATK1_TARGET_POS_Y          = 0.5f;			// 目的地の高さ
    public float ATK1_TARGET_POS_Z          = -1f;			// 目的地は プレイヤーの少し後
    public float ATK1_THROWING_TIME1        = 1.5f;			// 発射位置から頂点までの時間
    public float ATK1_THROWING_TIME2        = 1f;			// 頂点から目的地までの時間

	// 初期化前

	/// <summary>
	/// 敵衝突を再設定
	/// </summary>
	void ResetCollision2D() {
        // Inverse of the conversion in Update: lane Z is written into the Collision2D's Y.
        m_Enemy.Collision2D.transform.position = new Vector3( m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f );
	}
	/// <summary>
	/// プリロード
	/// </summary>
	public static void preload() {
		// Later calls do nothing until unload clears the flag.
		if ( !m_Loaded ) {
			// SE
			m_SeObjOrg = cResources.Load( "Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject) ) as GameObject;
			// エフェクトロード
			m_InEffect00Org	 = cResources.Load( "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" ) as GameObject;
			m_LifeStreamOrg	 = cResources.Load( "Assets/ABResources/Chase/Effect/Energy/Eff_particle2D.prefab" ) as GameObject;
			m_ReduceEnergy00Org	 = cResources.Load( "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne017_001/Eff_ne017_001_EnergyDown_00.prefab" ) as GameObject;
			m_ReduceEnergy01Org	 = cResources.Load( "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne017_001/Eff_ne017_001_EnergyDown_01.prefab" ) as GameObject;

			m_Loaded = true;
		}
	}

	/// <summary>
	/// アンロード＆メモリ開放
	/// </summary>
	public static void unload() {
		// オブジェクト開放
		m_SeObjOrg          = null;
		// Only these two originals and the flag are cleared; the others keep their references
		// until the next preload overwrites them.
		m_InEffect00Org     = null;

		m_Loaded = false;
	}

	/// <summary>
	/// checkStopEnemyUpdate starts ActionDead each time it sees zero HP or the dead state, which
	/// can happen every frame and from several coroutines; this flag lets only the first one run.
	/// </summary>
	bool m_enemyDeaded = false;
	/// <summary>
	/// 死亡行動
	/// </summary>
	IEnumerator ActionDead()
	{
		if ( m_enemyDeaded ) {
			yield break;
		}

		stopAllEffects();
		m_enemyDeaded = true;

        // Range with int bounds returns 0 or 1, so the drift is 0.01 to 0.1 to a random side.
        float ofsX = UnityEngine.Random.Range(0.01f, 0.1f);
        if (UnityEngine.Random.Range(0, 2) == 0) {
            ofsX = -ofsX ;
        }

        m_Enemy.Move2D.m_UseTarget = false;

        // For one second the enemy drifts back at DEAD_SPEED; the flags and direction are set
        // again each frame so they hold for the whole second.
        float time1 = 1.0f;
        while (time1 > 0.0f) {
            time1 -= Time.deltaTime;
            m_Enemy.Move2D.m_Freeze = false;
            m_Enemy.Move2D.m_UseTarget = false;
            m_Enemy.Move2D.SetDirection(ofsX, -DEAD_SPEED);
            yield return 0;
        }

	    m_Enemy.Move2D.SetDirection(0.0f, 0.0f);

	    // The kill state makes later checkStopEnemyUpdate calls drive the exit toward POS_Z_LIMIT.
	    m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;

	    yield return 0 ;
	}

    /// <summary>
    /// フリーズ中か調べる
    /// </summary>
    IEnumerator CheckFreeze() {
        // Waits while the enemy is wall-attacked, frozen or being sucked, and stops early when HP
        // reaches zero. The final yield means it always takes at least one frame, so loops that
        // yield it run at most once per frame.
        if ( m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f ) {
            while ( m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f ) {
                if ( m_Enemy.CurrentHP == 0 ) {
                    yield break ;
                }
                yield return 0;
            }
        }
        yield return 0;
    }
	
	/// <summary>
	/// エフェクトの停止
	/// </summary>
	/// <param name="effect">エフェクト</param>
	private void EffectStop( GameObject effect )
	{
		if ( effect == null ) {
			return ;
		}

		Eff_EnemyEffFade[] scs = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach ( Eff_EnemyEffFade sc in scs ) {
			sc.m_EffStop = true;
		}
	}

	/// <summary>
	/// アニメーション パラメータを bool 値を設定。
	/// </summary>
	/// <param name="stateName">ステート名 メモ：Animator が生成した定数を使用すると＋ することを推奨。</param>
	/// <param name="value">bool 値</param>
	public void SetAnimationParameter(string stateName, bool value)
	{
		// A null array is a no-op and null entries are skipped.
		if ( m_Anims == null ) {
			return ;
		}
		foreach ( Animator anim in m_Anims ) {
			if ( anim != null ) {
				anim.SetBool( stateName, value );
			}
		}
	}

	/// <summary>
	/// アニメーション パラメータを float 値を設定。
	/// </summary>
	/// <param name="stateName">ステート名 メモ：Animator が生成した定数を使用すると＋ することを推奨。</param>
	/// <param name="value">float 値</param>
	public void SetAnimationParameter(string stateName, float value)
	{
		if ( m_Anims == null ) {
			return ;
		}
		foreach ( Animator anim in m_Anims ) {
			if ( anim != null ) {
				anim.SetFloat( stateName, value );
			}
		}
	}

	/// <summary>
	/// アニメーション パラメータを float 値を取得
	/// </summary>
	/// <param name="stateName">ステート名 メモ：Animator が生成した定数を使用すると＋ することを推奨。</param>
	public float GetAnimationFloatParameter(string stateName)
	{
		if ( m_Anims == null ) {
			return 0;
		}
		// Returns the first non-null Animator's value, so with no Animator the direction reads as
		// 0.
		foreach ( Animator anim in m_Anims ) {
			if ( anim != null ) {
				return anim.GetFloat( stateName );
			}
		}

        return 0;
	}

    bool checkCurrentAnimation(string motionMecanimName) {
	    // With no Animator array the motion counts as reached, so the waiting loops in the throw
	    // and provoke move on at once.
	    if ( m_Anims == null ) {
	    	return true;
	    }
        return m_Anims[0].GetCurrentAnimatorStateInfo(0).IsName(motionMecanimName);
    }

    void startBombEffect() {
		// The bullet gets speed and element, EntryDirect launches it from position through top to
		// target over ATK1_THROWING_TIME1 plus ATK1_THROWING_TIME2, and it is registered with the
		// map only when that returned an effect object.
		cChaseBulletE0681 bullet_0681 = new cChaseBulletE0681(m_MakeMap.gameObject );
		if (bullet_0681 == null) {
			return;
		}
        
		bullet_0681.PILLAR_SPEED = ATK01_ATK_SPD;
		bullet_0681.PILLAR_ELEMENT = ATK01_ATK_ELEMENT;

        Vector3 position = new Vector3(m_X + ATK1_FIRE_POS_X, ATK1_FIRE_POS_Y, m_Z + ATK1_FIRE_POS_Z);
        Vector3 target = new Vector3(m_MakeMap.GetPlayerX(), ATK1_TARGET_POS_Y, m_MakeMap.GetPlayerZ() + ATK1_TARGET_POS_Z);
        // The apex is the X/Z midpoint at a fixed height. With the enemy at (1, 5) and the player
        // at X 0, Z 2: position (1.25, 1.3, 5.3), target (0, 0.5, 1), top (0.625, 3, 3.15).
        Vector3 top = new Vector3((position.x + target.x) * 0.5f, ATK1_FIRE_TOP_Y, (position.z + target.z) * 0.5f);

        GameObject bulletEffect = bullet_0681.EntryDirect(m_MakeMap.transform, position, top, target, ATK1_THROWING_TIME1, ATK1_THROWING_TIME2, this);
        if (bulletEffect == null) {
            bullet_0681 = null;
            return;
        }

        m_MakeMap.AddBullets(bullet_0681);
    }

    private void stopAllEffects() {
    }

    /// <summary>
    /// スピードを考慮して enemy を target の xy にセットする。
    /// </summary>
    private bool setSpeed(float targetX, float targetZ, float speedX, float speedZ) {
    	float distXLimit = 1f;
    	float distZLimit = 0.1f;
    	float distXSlowDown = 0.25f;
    	float distZSlowDown = 0.05f;

        float distX = Mathf.Abs(targetX - m_X);
        float distZ = Mathf.Abs(targetZ - m_Z);
        float spdX = speedX * (distX > distXSlowDown || distX < distZSlowDown ? 1f : distX / distXSlowDown);
        float spdZ = speedZ * (distZ > distXLimit || distZ < distZLimit ? 1f : distZ / distXLimit);

        if (distX < distZSlowDown && distZ < distZLimit) {
            m_Enemy.Move2D.m_UseTarget = false;
            m_Enemy.Move2D.SetDirection(0, 0);
            return false;
        }

        m_Enemy.Move2D.SetTargetEnemy(targetX, targetZ, spdX, spdZ);

        return true;
    }

    /// <summary>
    /// Sets only a Z velocity, speedZ times m_ScaleZ/2.2, and stops within 0.1 of the target. If
    /// the sign of speedZ points away from the target, the velocity is reversed and halved. Within
    /// |speedZ| of the target it is scaled down: distance 0.5 with speed 2 keeps a quarter.
    /// </summary>
    private bool setDirection(float targetZ, float speedZ) {
    	float distZLimit = 0.1f;

        float distZ = Mathf.Abs(targetZ - m_Z);
        float spdZ = speedZ * m_ScaleZ / 2.2f;
        bool decelerate = (speedZ > 0 && targetZ < m_Z) || (speedZ < 0 && targetZ > m_Z);
        if (distZ < distZLimit) {
            m_Enemy.Move2D.SetDirection(0, 0);
            return false;
        }

        if (decelerate) {
            spdZ = -spdZ * 0.5f;
        }
        
        if (distZ < Mathf.Abs(speedZ)) { 
            spdZ *= distZ / Mathf.Abs(speedZ);
        }
       
        m_Enemy.Move2D.SetDirection(0, spdZ);

        return true;
    }

    /// <summary>
    /// Written by MoveProvoke and read by createReduceEnergiesEffect, so the energy trails start
    /// where the body swing is.
    /// </summary>
    struct sProvokeCalculateParam {
        public float firstX;
        public float TIME_MAX;
        public float k;
        public float time;
        public float dir;
    }

    sProvokeCalculateParam m_provokeCalcParam;

    /// <summary>
    /// Spawns one homing particle at the player that goes to targetObj and carries the amount
    /// negated; it is parented to the map with unit scale.
    /// </summary>
    private void createReduceEnergyEffect(int reduceEnergyValue, GameObject targetObj) {
        GameObject playerLimitObj = m_MakeMap.raceView.playerLimitObject;
        playerLimitObj = m_MakeMap.GetPlayer();

        GameObject obj = (GameObject)Instantiate(m_LifeStreamOrg, playerLimitObj.transform.position, playerLimitObj.transform.rotation);
        if (obj == null) {
            return;
        }

        obj.transform.parent = m_MakeMap.gameObject.transform;
        obj.transform.localScale = Vector3.one;

        cChaseHoming2D sCom = obj.GetComponentInChildren<cChaseHoming2D>();
        sCom.SetupObject(playerLimitObj, targetObj, -reduceEnergyValue, m_MakeMap);
    }

    /// <summary>
    /// Spawned on the enemy, parented to it, scaled to 0.6 and raised by 1; called repeatedly
    /// during the provoke, and the field keeps only the latest instance.
    /// </summary>
    private void createReduceEnergyAbsorptionEffect() {
        if (m_ReduceEnergy01Org == null) {
            return;
        }

        Transform transform = this.transform ;

        m_reduceEnergyEffect01 = (GameObject)Instantiate(m_ReduceEnergy01Org, transform.position, transform.rotation);
        m_reduceEnergyEffect01.transform.parent = transform;
        float scale = 0.6f;
        m_reduceEnergyEffect01.transform.localScale = new Vector3(scale, scale, scale);
        m_reduceEnergyEffect01.transform.localPosition += new Vector3(0.0f, 1.0f, 0.0f);
    }

    private void stopReduceEnergyAbsorptionEffect() {
        if (m_ReduceEnergy01Org == null) {
            return;
        }

        Destroy(m_ReduceEnergy01Org);
        m_ReduceEnergy01Org = null;
    }

    /// <summary>
    /// Attached to the player at local (0, 1, -0.25) and removed after 1 second by cChaseAutoKill;
    /// the field keeps the latest instance for destroyEnegyPlayerEffect.
    /// </summary>
    private void createReduceEnergyPlayerEffect() {
        if (m_ReduceEnergy00Org == null) {
            return;
        }

        Transform transform = m_MakeMap.GetPlayer().transform;

        m_reduceEnergyEffect00 = (GameObject)Instantiate(m_ReduceEnergy00Org, transform.position, transform.rotation);
        m_reduceEnergyEffect00.transform.parent = transform;
        m_reduceEnergyEffect00.transform.localPosition = new Vector3(0.0f, 1.0f, -0.25f);

        cChaseAutoKill autokill = m_reduceEnergyEffect00.AddComponent<cChaseAutoKill>();
        autokill.m_KillTime = 1.0f;
    }

    /// <summary>
    /// Destroys only the latest player effect; earlier ones end through their auto-kill.
    /// </summary>
    private void destroyEnegyPlayerEffect() {
        if (m_reduceEnergyEffect00 == null) {
            return;
        }

        Destroy(m_reduceEnergyEffect00);
        m_reduceEnergyEffect00 = null;
    }

    /// <summary>
    /// Finds the named body child (the last match wins) and places a temporary anchor at it, offset
    /// sideways by the current swing amplitude and 0.5 forward in the body's local space. The
    /// drained amount is then sent from the player to that anchor as homing trails.
    /// </summary>
    private void createReduceEnergiesEffect(int reduceValue) {
        if (reduceValue <= 0) {
            return;
        }

        Transform[] transforms = this.GetComponentsInChildren<Transform>();
        GameObject obj = null;
        foreach (Transform transform in transforms) {
            if (transform.name == "bi_002_013_body") {
                obj = transform.gameObject;
            }
        }
        if (obj == null) {
            return;
        }

        // Amplitude is k times sin(π·(time+vanish)/TIME_MAX); with TIME_MAX 1, time 0 and vanish
        // 0.5 the sine is 1 and the offset is k.
        float runTime = this.m_provokeCalcParam.time + ATK_PROVOKE_EFFECT_VANISH_TIME;
        float kouho = Mathf.Sin(runTime / m_provokeCalcParam.TIME_MAX * Mathf.PI);
        float runningAmplitude = m_provokeCalcParam.k * kouho;
        GameObject emptyObj = new GameObject("target_effLifeStream");
        // The anchor is removed after 5 seconds, which leaves time for the trails to reach it.
        cChaseAutoKill autokill = emptyObj.AddComponent<cChaseAutoKill>();
        autokill.m_KillTime = 5.0F;
        emptyObj.transform.parent = m_MakeMap.transform;
        emptyObj.transform.position = obj.transform.position;
        emptyObj.transform.position += obj.transform.TransformDirection(new Vector3(runningAmplitude, 0f, 0.5f));

        // The amount is split into ATK_TRAIL_NUM_DIVISION trails, plus one extra per trail while
        // remainder is left. For 45 with 20, that gives five trails of 3 and fifteen of 2. Below
        // 20, a single trail carries the whole amount.
        int num = ATK_TRAIL_NUM_DIVISION;
        int div = reduceValue / num;
        if (div == 0) {
            createReduceEnergyEffect(reduceValue, emptyObj);
            return;
        }
        int rem = reduceValue - div * num;
        for (int i = 0; i < num; ++i) {
            int add = 0;
            if (rem > 0) {
                add = 1;
                --rem;
            }
            createReduceEnergyEffect(div + add, emptyObj);
        }
        
    }

    /// <summary>
    /// プロヴォーク動作
    /// </summary>
    IEnumerator MoveProvoke() {
        // Swings the enemy left and right around firstX for as long as the provoke runs. The
        // target alternates between firstX plus and minus length, and each half-swing's speed
        // follows a half sine so the motion matches the absorption effect's timing.
        float firstX = m_X;
        float spd = 1.3f;   // 発射直前にエネルギー吸収エフェクトと同期させるため、概ね同じにする必要があるので考慮
        float dir = 1f;
	    float length = ATK_PROVOKE_AMPLITUDE * 1.625f;  // 発射直前にエネルギー吸収エフェクトと同期させる動作の マジック 1.625f は適当
     
        // The clamp keeps the swing inside plus or minus the map width: width 2.5 and length 1.3
        // keep firstX within -1.2 to 1.2.
        if (firstX > ATK_INTERVAL_MAP_WIDTH - length) {
            firstX = ATK_INTERVAL_MAP_WIDTH - length;
        }
        
        if (firstX < -ATK_INTERVAL_MAP_WIDTH + length) {
            firstX = -ATK_INTERVAL_MAP_WIDTH + length;
        }

        // Half the length of the first Animator's current layer-0 state, so this must run after
        // the provoke motion has started.
        float TIME_MAX = (m_Anims[0].GetCurrentAnimatorStateInfo(0).length * 0.5f);
        // With peak speed k = π·length/(2·TIME_MAX), the half-sine speed over TIME_MAX covers
        // exactly length; TIME_MAX 0.5 and length 1.3 give a peak of about 4.08.
        float k = length / (2.0f * TIME_MAX / Mathf.PI);    // 吸収エフェクトの起動エフェクトの動きも同じにして同期を取るため、同じにする
        m_provokeCalcParam.firstX = m_X;
        m_provokeCalcParam.TIME_MAX = TIME_MAX;
        m_provokeCalcParam.k = k;
        // The shared clock starts half a swing early; this is the time that
        // createReduceEnergiesEffect reads.
        m_provokeCalcParam.time = -TIME_MAX * 0.5f;     // モーション開始直後までは時間調整する
        float timer = TIME_MAX;

        while (!finishedProvoke) {
            timer -= Time.deltaTime;
            m_provokeCalcParam.time += Time.deltaTime;
            
            // Every TIME_MAX the direction flips and the timer restarts, so the speed sine starts
            // again from zero at each turn.
            if (timer < 0.0f) {
                dir *= -1f;
                m_provokeCalcParam.dir = dir;
                timer = TIME_MAX;
            }
            float spd_now = Mathf.Sin(Mathf.PI / TIME_MAX * (TIME_MAX - timer)) * k;
            m_Enemy.Move2D.SetTargetEnemy(firstX + dir * length, m_Z, spd_now, spd);
            yield return 0;
        }
        // finishedProvoke is set by ActionProvoke; the speed is then zeroed.
        m_Enemy.Move2D.SetSpeed(0.0f) ;
    }

    private int getReduceEnegyValue() {
		int atk01_provoke_energy = ATK01_PROVOKE_ENERGY;
		atk01_provoke_energy = (atk01_provoke_energy < 0 ? 0 : atk01_provoke_energy);
        return atk01_provoke_energy;
    }

    private void reduceEnergy() {
        int reduceValue = getReduceEnegyValue();

        int playerEnergy = m_MakeMap.EnergyNum;
        // The drain is capped at what the player holds: 30 requested with 12 held gives 12, and 0
        // held makes createReduceEnergiesEffect return early.
        reduceValue = (playerEnergy >= reduceValue ? reduceValue : playerEnergy); // 減らすエネルギーはプレイヤーの所持量以下とする。

        createReduceEnergiesEffect(reduceValue);
    }

    /// <summary>
    /// プロヴォークでエネルギー吸収する 行動
    /// </summary>
    IEnumerator actionReduceEnergy() {
        // Runs alongside ActionProvoke. Each ATK_PROVOKE_REDUCE_ENERGY_TIME it drains only if a
        // player effect was shown on the previous tick, so the effect is a warning one tick ahead.
        // It shows the next one only while EnergyNum minus the configured drain stays above zero.
        float timer = ATK_PROVOKE_REDUCE_ENERGY_TIME;
        bool createPlayerEffect = false;
        int reduceValue = 0;

        // プレイヤーエフェクト
        if (m_MakeMap.EnergyNum - reduceValue > 0) {
            createReduceEnergyPlayerEffect();
            createPlayerEffect = true;
        }

        while (!finishedProvoke) {
            timer -= Time.deltaTime;
            if (timer < 0.0f) {
                timer = ATK_PROVOKE_REDUCE_ENERGY_TIME;

                if (createPlayerEffect) {
                    reduceEnergy();
                    PlayAudio(SE_STEAL_ENERGY);
					reduceValue = getReduceEnegyValue();
                }
                else {
                    // After a skipped tick only the current energy is checked, so draining resumes
                    // once the player holds energy again.
                    reduceValue = 0;
                }

                // プレイヤーエフェクト
                if (m_MakeMap.EnergyNum - reduceValue > 0) {
                    createReduceEnergyPlayerEffect();
                    createPlayerEffect = true;
                }
                else {
                    createPlayerEffect = false;
                }
            }
            yield return 0;
        }

        // Only the latest player effect is destroyed here; older ones have their own auto-kill.
        destroyEnegyPlayerEffect();
    }

    /// <summary>
    /// 出現 行動
    /// </summary>
    IEnumerator ActionAppear() {
        // Collision is switched on before the stop check, so it is on even if the chain ends here.
        m_Enemy.SetCollision2D(true);

        if ( checkStopEnemyUpdate() ) {
            yield break ;
        }

        // 出現演出 初期化＋ 設定完了後、演出を開始。
	    m_Enemy.SetUniqueFadeIn(true);
        // One frame passes between starting the fade-in and spawning the in-effect under the
        // enemy.
        yield return 0 ;
        
        // インエフェクト再生
        GameObject obj = (GameObject)Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation);
        obj.transform.parent = gameObject.transform;
    }

    /// <summary>
    /// 移動１ 行動
    /// </summary>
    IEnumerator ActionMove1() {
        // Runs until setDirection reports the enemy within 0.1 of the player's Z; each pass waits
        // through any freeze.
        while (setDirection(m_MakeMap.GetPlayerZ(), ATK01_MOVE1_SPD)) {
            if (checkStopEnemyUpdate()) {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze()) ;
        }
        m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
    }

    /// <summary>
    /// 移動2 Wait 行動
    /// </summary>
    IEnumerator ActionMove2Wait() {
        // Only one frame's deltaTime is taken per pass, while CheckFreeze may span many frames, so
        // time spent frozen does not count toward the wait.
        float timer = ATK1_MOVE2_WAIT;
        while (timer > 0.0f) {
            timer -= Time.deltaTime;
            if (checkStopEnemyUpdate()) {
                yield break;
            }
            yield return StartCoroutine(CheckFreeze());
        }
    }

    /// <summary>
    /// 目標の方向を &m_currentTargetBikeDirection と違うか調べる
    /// </summary>
    bool checkChangeCurrentTargetDirection(float targetDirection) {
        // Directions that differ by no more than 0.01 count as the same target.
        return Mathf.Abs(m_currentTargetBikeDirection - targetDirection) > 0.01f;
    }

    /// <summary>
    /// Set by the last straightening request in a sweep and cleared after the bomb is thrown; while
    /// set, every direction change is ignored.
    /// </summary>
    bool m_restrictChangeBikeDirection = false;  // 方向変更のアニメーションを以降にしないフラグ
    float m_currentTargetBikeDirection = 0.0f; // 現在の目標方向
    /// <summary>
    /// Blends the Direction parameter from its current value to targetDirection over
    /// BIKE_DIRECTION_CHANGE_TIME_SEC. ActionMove2 starts it every frame: a request for the current
    /// target returns at once, and a new target replaces m_currentTargetBikeDirection, which makes
    /// any older running blend see the mismatch and quit.
    /// </summary>
    IEnumerator changeBikeDirectionCoroutine(float targetDirection, bool isLastDirectionChange = false) {
        if (m_restrictChangeBikeDirection) {
            yield break;
        }

        if (isLastDirectionChange) {
            // The lock is set before the same-target check, so it takes effect even when the bike
            // already points that way.
            m_restrictChangeBikeDirection = true;
        }

        if (!checkChangeCurrentTargetDirection(targetDirection)) {
            yield break;
        }
        m_currentTargetBikeDirection = targetDirection;
        float timer = BIKE_DIRECTION_CHANGE_TIME_SEC;
        float currentDir = GetAnimationFloatParameter(STATE_DIRECTION);

        while (timer > 0.0f) {
            timer -= Time.deltaTime;
            if (checkChangeCurrentTargetDirection(targetDirection)) {
                yield break;
            }
            SetAnimationParameter(STATE_DIRECTION, Mathf.Lerp((float)currentDir, (float)targetDirection, 1f - timer / BIKE_DIRECTION_CHANGE_TIME_SEC));
            yield return null;
        }

        SetAnimationParameter(STATE_DIRECTION, targetDirection);
    }

    /// <summary>
    /// The value below -10000 means no side has been chosen yet; the field keeps its value between
    /// the two sweeps, so the second one continues toward the edge the first one was heading for.
    /// </summary>
    float targetX = -10001f;
    /// <summary>
    /// 移動２ 行動
    /// </summary>
    IEnumerator ActionMove2(float timeMax) {
        // Each frame points the bike toward the side of targetX and moves toward targetX at the
        // player's current Z. Past an edge it straightens, waits, charges the wait to the timer
        // and switches to the opposite edge.
        float timer = timeMax;
        if ( targetX < -10000.0f ) {
            targetX = (UnityEngine.Random.Range(0, 2) == 0 ? ATK_INTERVAL_MAP_WIDTH + 0.1f : -ATK_INTERVAL_MAP_WIDTH - 0.1f);
        }

        while (timer > 0.0f) {
            timer -= Time.deltaTime;
            // In the last BIKE_DIRECTION_CHANGE_TIME_SEC the locked straightening is requested
            // first, so the side request on the next line, in the same frame, is ignored.
            if ( timer < BIKE_DIRECTION_CHANGE_TIME_SEC ) {
                StartCoroutine(changeBikeDirectionCoroutine(0.0f, true));
            }
            StartCoroutine(changeBikeDirectionCoroutine(targetX > 0.0f ? 1.0f : -1.0f));
            setSpeed(targetX, m_MakeMap.GetPlayerZ(), ATK01_MOVE2_SPD_X, ATK01_MOVE2_SPD_Z);
            if (m_X > ATK_INTERVAL_MAP_WIDTH || m_X < -ATK_INTERVAL_MAP_WIDTH) {
                StartCoroutine(changeBikeDirectionCoroutine(0.0f));
                yield return StartCoroutine(ActionMove2Wait());
                // Example: timeMax 6, edge reached after 3 seconds, wait 2 gives about 1 second
                // left for the return run.
                timer -= ATK1_MOVE2_WAIT;
                if (m_X > ATK_INTERVAL_MAP_WIDTH) {
                    targetX = -ATK_INTERVAL_MAP_WIDTH - 0.1f;
                }
                if (m_X < -ATK_INTERVAL_MAP_WIDTH) {
                    targetX = ATK_INTERVAL_MAP_WIDTH + 0.1f;
                }
	            if (checkStopEnemyUpdate()) {
    	            yield break ;
        	    }
            }
            else {
	            if (checkStopEnemyUpdate()) {
    	            yield break ;
        	    }
                yield return StartCoroutine(CheckFreeze()) ;
        	}
        }
        m_Enemy.Move2D.m_UseTarget = false;
        m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
    }

    /// <summary>
    /// ボム投げ行動
    /// </summary>
    IEnumerator ActionThrowBomb() {
        // Started without being awaited, so it runs during the second sweep. It raises the attack
        // parameter, waits for the throw motion, then waits ATK_BOMB_THROW_TIMING before the sound
        // and the bomb. A wall attack, freeze or suction cancels it and restores motion damage.
        if (ATK01_MOVE2_TIME < 0.0f) {
            yield break;
        }

        m_motionDamageEnable = false;

        SetAnimationParameter(STATE_ATTACK, true);
        while (!checkCurrentAnimation(ATK_THROW_BOMB_MOTION_MECANIM_NAME)) {
	        if ( checkStopEnemyUpdate() ) {
    	        yield break ;
        	}
        	if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f) {
                m_motionDamageEnable = true;
                yield break;
            }
            yield return 0;
        }

        float timer = ATK_BOMB_THROW_TIMING;
        while (timer > 0.0f) {
            timer -= Time.deltaTime;
	        if ( checkStopEnemyUpdate() ) {
    	        yield break ;
        	}
        	if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f) {
                m_motionDamageEnable = true;
                yield break;
            }
            yield return 0;
        }
        PlayAudio(SE_THROW_BOMB);
        startBombEffect();

        m_motionDamageEnable = true;
        // Lets the second sweep change direction again after its predecessor locked it.
        m_restrictChangeBikeDirection = false;
    }

    /// <summary>
    /// Stop signal read by MoveProvoke and actionReduceEnergy; it is only ever set to true.
    /// </summary>
    bool finishedProvoke = false;
    /// <summary>
    /// プロヴォーク行動
    /// </summary>
    IEnumerator ActionProvoke() {
        // Waits for the provoke motion and raises the parameter again after each freeze. It then
        // starts the swing, the drain and the absorption effect, and runs for ATK01_PROVOKE_TIME
        // minus the drain interval (3 and 0.5 give 2.5 seconds).
        if (ATK01_PROVOKE_TIME < 0.0f) {
            yield break;
        }
        
        m_motionDamageEnable = false;
	        
        SetAnimationParameter(STATE_PROVOKE, true);

        while (!checkCurrentAnimation(ATK_PROVOKE_MOTION_MECANIM_NAME)) {
	        if ( checkStopEnemyUpdate() ) {
	        	// The stop signal is raised on every exit after the wait starts, so the parallel
	        	// swing and drain coroutines also end.
	        	finishedProvoke = true;
    	        yield break ;
        	}
        	if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f) {
	        	yield return StartCoroutine(CheckFreeze()) ;
                SetAnimationParameter(STATE_PROVOKE, true);
            }
            yield return 0;
        }

        // プロヴォーク中のみの動作
        StartCoroutine(MoveProvoke());
        StartCoroutine(actionReduceEnergy());
        createReduceEnergyAbsorptionEffect();

        float effectTimer = ATK_PROVOKE_EFFECT_TIMING;
        float timer = ATK01_PROVOKE_TIME - ATK_PROVOKE_REDUCE_ENERGY_TIME;
        while (timer > 0.0f) {
            timer -= Time.deltaTime;
            effectTimer -= Time.deltaTime;
            if (effectTimer < 0.0f) {
                createReduceEnergyAbsorptionEffect();
                effectTimer = ATK_PROVOKE_EFFECT_TIMING;
            }

	        if ( checkStopEnemyUpdate() ) {
	        	finishedProvoke = true;
    	        yield break ;
        	}
        	if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f) {
                finishedProvoke = true;
                m_motionDamageEnable = true;

                // The damage animation is chosen by the player's side: a player to the right of
                // the enemy gives Damage_Left.
                if (m_MakeMap.GetPlayerX() > m_X) {
                    SetAnimationParameter(STATE_DAMAGE_L, true);
                }
                else {
                    SetAnimationParameter(STATE_DAMAGE_R, true);
                }
	        	yield return StartCoroutine(CheckFreeze()) ;
                yield break;
            }

            yield return 0;
        }
        
        // A normal end raises Loop_Off and then idles for one second, still passing through
        // freezes.
        SetAnimationParameter(STATE_STOP_PROVOKE, true);
        finishedProvoke = true;
            
        m_motionDamageEnable = true;

	    timer = 1f;
        while (timer > 0.0f) {
            timer -= Time.deltaTime;
	        if ( checkStopEnemyUpdate() ) {
    	        yield break ;
        	}
	        yield return StartCoroutine(CheckFreeze()) ;
        }
    }

    /// <summary>
    /// 移動3 行動
    /// </summary>
    IEnumerator ActionMove3() {
        // Drives straight back toward ATK1_Z_LIMIT minus 10 until m_Z is no longer above
        // ATK1_Z_LIMIT, then enters the kill state; if the enemy is already at or below it, the
        // kill state is set at once.
        float targetZ = ATK1_Z_LIMIT - 10.0f;
        while (m_Z > ATK1_Z_LIMIT) {
		    m_Enemy.Move2D.SetTargetEnemy(m_X, targetZ, ATK01_MOVE1_SPD, ATK01_MOVE1_SPD);
	        if ( checkStopEnemyUpdate() ) {
    	        yield break ;
        	}
	        yield return StartCoroutine(CheckFreeze()) ;
        }

        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }

    /// <summary>
    /// 行動　横移動
    /// </summary>
    IEnumerator ActionAttack1() {
        // After each awaited step a stop check ends the chain. The bomb throw runs in parallel
        // with the second sweep, and the provoke runs only if SetHitThrowBomb was called before
        // the sweep ended.
        yield return StartCoroutine(ActionAppear());
        if (checkStopEnemyUpdate()) {
            yield break;
        }
        yield return StartCoroutine(ActionMove1());
        if (checkStopEnemyUpdate()) {
            yield break;
        }
        
        yield return StartCoroutine(ActionMove2(ATK01_MOVE2_TIME));
        if (checkStopEnemyUpdate()) {
            yield break;
        }

        StartCoroutine(ActionThrowBomb());
        yield return StartCoroutine(ActionMove2(ATK01_MOVE3_TIME));
        if (checkStopEnemyUpdate()) {
            yield break;
        }

        // Straightens the bike for the provoke or the exit that follows.
        StartCoroutine(changeBikeDirectionCoroutine(0.0f));

        if ( m_hitThrowBomb ) {
			yield return StartCoroutine(ActionProvoke());
			if (checkStopEnemyUpdate()) {
		        yield break;
			}
        }
        
        yield return StartCoroutine(ActionMove3());
        if (checkStopEnemyUpdate()) {
            yield break;
        }

        m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
    }

	/// <summary>
	/// Runs alongside ActionAttack1: one frame plus 0.2 seconds later it starts the engine sound
	/// and shows the lock-on marker.
	/// </summary>
	IEnumerator StartAction() {
	    // 初期化
	    yield return 0 ;
        yield return new WaitForSeconds(0.2f);
        PlayAudio(SE_MOVE);

	    if ( m_Enemy != null ) {
		    m_Enemy.SetVisibleLockOn(true);
	    }
	}

    /// <summary>
    /// 読込初期化
    /// </summary>
    void Awake() {
        // With the SE original loaded, it puts an SE instance under the enemy and gives every
        // Animator object that lacks a cChaseAudioClip a new one pointing at that instance.
        // Without the original it only collects the Animators, so sounds stay silent.
        if ( m_SeObjOrg != null ) {
	        GameObject seObj = (GameObject)Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) ;
	        seObj.transform.parent	= gameObject.transform ;
            
            m_Anims = gameObject.GetComponentsInChildren<Animator>();
            if (m_Anims != null) {
                foreach (Animator anim in m_Anims) {
                    cChaseAudioClip scAudioClip = anim.gameObject.GetComponent<cChaseAudioClip>();
                    if (scAudioClip == null) {
                        scAudioClip = anim.gameObject.AddComponent<cChaseAudioClip>();
	        	        scAudioClip.m_ReferAudioObj	= seObj ;
                    }
                }
                m_SeBody = m_Anims[0].gameObject;
            }
        }
        else {
            m_Anims = gameObject.GetComponentsInChildren<Animator>();
        }
    }

    /// <summary>
    /// 初期化
    /// </summary>
	void Start() {
		Awake() ;

        if (m_MakeMap != null) {
            m_ScaleX = m_MakeMap.GetLaneSize();
            m_ScaleZ = m_MakeMap.GetCollision2DScaleY();													// Chase は 実際の当り判定の範囲と見た目が違うことがあるため、 collision2D のサイズと比率を使う。
            // All four kinds run the same ActionAttack1 and differ only in the AI type they set;
            // any other kind starts no attack, only StartAction.
            switch (m_Enemy.m_Kind) {
                case cChaseItem.eItemKind.ENEMY_068_01:
                    m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1 ;
                    StartCoroutine(ActionAttack1());
                    break;

                case cChaseItem.eItemKind.ENEMY_068_02:
                    m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2 ;
                    StartCoroutine(ActionAttack1());
                    break;

                case cChaseItem.eItemKind.ENEMY_068_03:
                    m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN3 ;
                    StartCoroutine(ActionAttack1());
                    break;

                case cChaseItem.eItemKind.ENEMY_068_04:
                    m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN4 ;
                    StartCoroutine(ActionAttack1());
                    break;
            }

        }

	    StartCoroutine(StartAction()) ;
	}

    /// <summary>
    /// 影を削除
    /// </summary>
    void destroyShadow() {
        // Only direct children named "shadow" are removed.
        foreach (Transform child in transform) {
            if (child.name == "shadow") {
                Destroy(child.gameObject);
            }
        }
    }

	/// <summary>
	/// 更新
    /// 現在の状況を見て アニメ開始・終了の原因＝ なるパラメータを設定することが可能。
    /// animator.SetBool で判定可能。
	/// </summary>
	void Update() {
        if (m_MakeMap == null) {
            return;
        }

        // Collision2D lies in the X/Y plane, so its Y holds lane Z: world (3, 20) with scales 1.5
        // and 2 gives m_X 2 and m_Z 10.
        Transform transform = m_Enemy.Collision2D.transform;
        float x = transform.position.x;
        float z = transform.position.y;
        m_X = x / m_ScaleX;		// Collision2D X
        m_Z = z / m_ScaleZ;		// Collision2D Z

	    if ( checkStopEnemyUpdate() ) {
            // m_closedRace makes the shadow removal happen once per race close.
            if (m_MakeMap.IsRaceStatClosing() & !m_closedRace) {
                m_closedRace = true;
                destroyShadow();
            }
            stopAllEffects();
            return ;
	    }
	}

    /// <summary>
    /// Checks the stop cases in order: race closing, missing enemy, zero HP or dead, kill, fall.
    /// Each case except the missing enemy and the fall first tells the registered bullets. Since
    /// Update also calls it every frame, the dead and kill side effects repeat every frame, and
    /// ActionDead relies on its own guard.
    /// </summary>
    private bool checkStopEnemyUpdate() {
        if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing()) {
            setDeadForBullet();
            return true;
        }

        if (m_Enemy == null) {
            return true;
        }

        if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD) {
            setDeadForBullet();
            StartCoroutine(ActionDead());
            return true;
        }

        if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_KILL) {
            setDeadForBullet();
            // The kill state sends the enemy back toward POS_Z_LIMIT at speed 5.
            m_Enemy.Move2D.SetTargetEnemy(m_X, POS_Z_LIMIT, 1.0f, 1.0f);
            m_Enemy.Move2D.SetDirection(0.0f, -1.0f);
            m_Enemy.Move2D.SetSpeed(5.0f);
            return true;
        }

        if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL) {
            return true;
        }

        return false;
    }

    bool m_closedRace = false;
    bool m_hitThrowBomb = false;
    /// <summary>
    /// Enables the provoke branch of ActionAttack1.
    /// </summary>
    public void SetHitThrowBomb() {
        m_hitThrowBomb = true;
    }
    public void SetBullet0681(cChaseBulletE0681 bullet) {
        m_bombEffectBullet = bullet;
    }
    public void SetBullet0682(cChaseBulletE0682 bullet) {
        // After a pillar bullet is registered, the bomb bullet is no longer notified.
        m_bombEffectBullet = null;
        m_pillarEffectBullet = bullet;
    }
    private void setDeadForBullet() {
        if (m_bombEffectBullet != null) {
            m_bombEffectBullet.SetEnemyDead();
        }
        if (m_pillarEffectBullet != null) {
            m_pillarEffectBullet.SetEnemyDead();
        }
    }

    /// <summary>
    /// Plays the sound through the cChaseAudioClip on m_SeBody and passes targetObj on; it is
    /// silent when either is missing.
    /// </summary>
    public void PlayAudio(string str, GameObject targetObj = null) {
        if (m_SeBody != null) {
            cChaseAudioClip sCom = m_SeBody.GetComponent<cChaseAudioClip>();
            if (sCom != null) {
                sCom.PlayAudioTarget(str, targetObj, false);
            }
        }
    }

    /// <summary>
    /// Follows the same route as PlayAudio and is likewise silent without m_SeBody or its audio
    /// component.
    /// </summary>
    public void StopAudio(string str) {
        if (m_SeBody != null) {
            cChaseAudioClip sCom = m_SeBody.GetComponent<cChaseAudioClip>();
            if (sCom != null) {
                sCom.StopAudio(str);
            }
        }
    }

}
