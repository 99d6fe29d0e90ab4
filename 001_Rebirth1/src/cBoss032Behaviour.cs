/*
 * Drives one boss in the chase mode. Effect prefabs are loaded once into static fields and shared,
 * and each attack pattern runs as a coroutine override. Most attacks follow one protocol: set
 * m_ActionRunning and m_Action, wait through ActionWaitZ, enable 2D collision, and move the boss
 * by rewriting m_X/m_Z each frame with ResetCollision2D. They then disable collision, turn a
 * still-pending request for the same action back into ACTION_RANDOM, and clear m_ActionRunning.
 * Helper coroutines run alongside for guides, effects, barriers and dodge scoring, sharing fields
 * such as m_AtkB2, m_BulletNum, m_DistanceMin and m_curRate. Attack C also installs CameraFuncC as
 * a camera callback that follows a precomputed spline while BossCamera is positive.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1;
using Rebirth1.GM;
using Rebirth1.Chase;
using Rebirth1.Sys;

/// <summary>
/// Overrides the base class's attack A to F, dead, jump and restart coroutines, plus the damage,
/// loading, start and per-frame hooks.
/// </summary>
public class cBoss032Behaviour : cBossBehaviour
{
	// 定数ここから
	public const string EFFCOMM = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/";
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type003/";	// フンババのエフェクト読み込みパス
	
	public const float DOSIN_CAMERA_COUNT = 0.5f;		// 揺れる時間
	public const float DOSIN_CAMERA_COUNT1 = 0.2f;		// 揺れる時間1
	private const float DOSIN_CAMERA_RANGE = 0.4f;		// 揺れるカメラの範囲（ｾﾝﾀｰから）
	private const float DOSIN_CAMERA_SCALE = 0.7f;		// 揺れるサイズ
	
	private const float DAMAGE_FADE_START = 0.25f;	// ダメージ時のフェード開始時間
	private const float DAMAGE_FADE_TIME = 0.2f;		// ダメージ時のフェード時間
	private const float DAMAGE_FADE_VALUE = 2f;		// ダメージ時に明るすぎるので明るさを調整
	
	private const float COUNTER_FADE_CYCLE = 1f;		// カウンター受付中の揺れる時間
	private const int BULLET_NUM = 1;		// 水の玉の数
	
	/// <summary>
	/// Sentinel meaning no approach has been measured yet; any real distance is smaller, so the
	/// first sample replaces it.
	/// </summary>
	private const float LARGE_NUM = 10000f;				// 大きな数
	
	public string	SE_RUN = "se_chase_behemoth_run";
	public string	SE_SHOCKWAVE = "se_chase_behemoth_shockwave";
	public string	SE_MAGIC_CAST = "se_chase_kingbehemoth_magic_cast";
	public string	SE_THUNDER = "se_chase_humbaba_thunder";
	public string	SE_ROAR = "se_chase_humbaba_roar";
	public string	SE_BARRIER = "se_chase_humbaba_barrier";
	public string	SE_SWORD_HIT = "se_sword_hit_02";
	public string	SE_NAME = "bo_006003";
	
	// A:予備動作・モーションが終わるまで位置修正
	public float	ACTION_WAIT = 0.5f;
	
	/// <summary>
	/// Animator parameter names: attacks A, C and D set these as bools, while B, E and F fire them
	/// as triggers.
	/// </summary>
	public string STATE_ATTACK003 = "Attack003";
	public string STATE_ATTACK007 = "Attack007";
	public string STATE_ATTACK008 = "Attack008";
	public string STATE_ATTACK005 = "Attack005";
	public string STATE_ATTACK009 = "Attack009";
	
	public string STATE_DAMAGE_L = "Damage_Left";		// L:右側からダメージを受けるモーション名
	public string STATE_DAMAGE_R = "Damage_Right";		// L:左側からダメージを受けるモーション名
	public string STATE_DEATH = "Death";		// L:死亡モーション名
	public string STATE_JUMP = "Jump";			// L:ジャンプで脱出するモーション名
	public string STATE_RESTART = "Chase_Restart_Enemy";	   // P:コース再開時･ゲームオーバー時（やり直し）イベントモーションを強制的に再生する
	public string STATE_RUN = "Base Layer.Run_Natural";	   // P:走る
	
	public float WALL_ATTACK_LIMIT;		// 衝突した後の2度当たり防止時間
	public float WALL_ATTACK_RADIUS = 1.0f;		// 分身の衝突判定できる円

	// A:弾に追加
	public float	ATK_A_POS_Z = 70.0f;					// 移動後の距離
	public float	ATK_A_WAIT1 = 0.25f;					// モーションが終わるまで移動するまでの時間
	public float	ATK_A_WAIT2 = 1.5f;						// 移動からの調整時間
	public float	ATK_A_TUTORIAL = 0.7f;					// チュートリアル表示タイマー
	public eActionGuide		ATK_A_TUTORIAL_MARK;			// チュートリアル表示マーク
	public float	ATK_A_BULLET_SPEED0 = 0.8f;				// 弾の倍率
	/// <summary>
	/// Overwritten from a stage parameter at the start of every attack A, so the value set here
	/// does not reach the bullets.
	/// </summary>
	public float	ATK_A_BULLET_SPEED = 1.0f;				// 弾の倍率
	
	// B:火炎の波
	public float	ATK_B_POS_Z = 28.0f;					// 移動後の距離(最終的に設定される値)
	public float	ATK_B_POS_Z1 = 28.0f;					// 距離の乱数範囲の一番大きい値
	public float	ATK_B_POS_Z2 = 28.0f;					// 距離の乱数範囲の一番小さい値
	public float	ATK_B_WAIT1 = 1.0f;						// カメラ移動のタイマー
	public float	ATK_B_WAIT2 = 1.0f;						// スタン後の待機タイマー
	
	public float	ATK_B_EF_TIME = 1.0f;					// 火柱が出現するまでのタイマー
	public float	ATK_B_EF_LIFE = 1.0f;					// 火柱の生存時間
	public float	ATK_B_EF_POSY;							// 火柱の出現高さ
	/// <summary>
	/// The count, interval, radius and both slip values are overwritten from stage parameters at
	/// the start of every attack B.
	/// </summary>
	public int 		ATK_B_EF_NUM = 5;						// ﾌｧｲｱｳｨﾙの数
	public float	ATK_B_EF_INTERVAL = 0.2f;				// ﾌｧｲｱｳｨﾙの出現間隔
	public float	ATK_B_EF_RADIUS = 8.0f;					// ﾌｧｲｱｳｨﾙの出現範囲（ﾌﾟﾚｰﾔｰからの半径）
	public float	ATK_B_TUTORIAL = 0.7f;					// チュートリアル表示タイマー
	public eActionGuide		ATK_B_TUTORIAL_MARK = eActionGuide.MOVE;			// チュートリアル表示マーク
	public float	ATK_B_COOL = 2.0f;						// 上に1段階登録する時の移動量
	public float	ATK_B_SLIP_RATE = 70f;					// 被弾した時の痺れ度合い
	public float	ATK_B_SLIP_TIME = 10f;					// 被弾した時の痺れ時間
	
	public float	ATK_B_DOSIN_WAIT = 1f;					// 被弾した時のスロットルの振動時間
	
	// C:突進
	public float	ATK_C_POS_Z0 = 23.0f;						// 開始位置
	public float	ATK_C_POS_SPEED0 = 2f;						// 開始移動時間短縮
	public float	ATK_C_POS_Z1 = -25.0f;						// 移動後の位置
	public float	ATK_C_POS_Z2 = -10.0f;						// 移動後の位置
	public float	ATK_C_POS_Z3 = 30.0f;						// 移動後の位置
	
	public float	ATK_C_MOVE_SX = 0.3f;					// 最初の移動時のｼﾌﾃｨﾝｸﾞ量
	public float	ATK_C_WAIT1 = 1.0f;						// 待機時間
	public float	ATK_C_WAIT2 = 5f;						// モーション終わるまでにかかる時間合わせ
	public float	ATK_C_RUSH_ZAN = 0.05f;					// 突撃後の残像時間
	/// <summary>
	/// Rush speed, rush count and ATK_C_WAIT3 are replaced from stage parameters at the start of
	/// every attack C.
	/// </summary>
	public float	ATK_C_RUSH_SPEED = 5.0f;				// 突撃時の早さ倍率
	public int		ATK_C_RUSH_NUM = 3;						// 突撃回数
	public float	ATK_C_WAIT3 = 1.0f;						// 突撃後の停止時間

	public float	ATK_C_TUTORIAL = 0.5f;					// チュートリアル表示タイマー
	public eActionGuide		ATK_C_TUTORIAL_MARK = eActionGuide.MOVE;			// チュートリアル表示マーク
	
	// C:突撃撮影
	public float	ATK_C_CAMPOS_R1 = -4.0f;				// 横に移動量
	public float	ATK_C_CAMPOS_U1 = -0.1f;				// 高さの移動量
	public float	ATK_C_CAMPOS_F1 = 2.0f;					// 前の移動量
	public float	ATK_C_CAMROT_P1 = 15.0f;				// ﾋﾟｯﾁの移動量
	
	public float	ATK_C_CAMPOS_R2;						// 横に移動量
	public float	ATK_C_CAMPOS_U2 = 0.1f;					// 高さの移動量
	public float	ATK_C_CAMPOS_F2 = 10.0f;				// 前の移動量
	public float	ATK_C_CAMROT_P2 = 13.0f;				// ﾋﾟｯﾁの移動量
	
	public int		ATK_C_DIVISIONS = 64;					// 補間の数
	public cChaseInterpolate.EaseType	ATK_C_MOVE_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType	ATK_C_CAM_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType	ATK_C_RUSH_EASE = cChaseInterpolate.EaseType.EaseInQuad;
	public float	ATK_C_RANGE_X = 2.2f;					// 横の範囲制限
	
	public float    ATK_C_EF_TIME = 0.25f;					// ｴﾌｪｸﾄ出すまでの待機
	public float    ATK_C_EF_TIME1 = 0.01f;					// 2つ目のｴﾌｪｸﾄ出すまでの待機
	public float    ATK_C_EF_LIFE1 = 2.0f;					// エフェクトの時間
	public float    ATK_C_COOL = 0.4f;    					// ｸｰﾙﾀｲﾑ
	public float    ATK_C_JUDGE_TIME = 1.0f;				// あたり判定時間
	
	public float	ATK_C_PUSH_X = 1.5f;					// 当たった時の跳ね返り量
	
	// D:突進２
	public float	ATK_D_KEY_WAIT = 0.4f;					// 字幕の予告時間
	public float	ATK_D_WAIT1 = 1.4f;						// 腕を振り上げるまで待つ
	public float	ATK_D_WAIT2 = 2.0f;						// 前進するまで待つ
	public float	ATK_D_WAIT3 = 0f;					// 後退まで待つ
	public float	ATK_D_SE_TIME = 1.2f;					// SE再生（おおよそのタイミング
	public float	ATK_D_EF_TIME = 0.05f;					// エフェクトが発生する時間
	public float	ATK_D_CL_TIME1 = 2.8f;					// エフェクトが消滅する時間
	public float	ATK_D_CL_TIME2 = 3.2f;					// エフェクトが消滅する時間
	public float	ATK_D_POS_Z1 = 60.0f;					// 前進後の位置
	public float	ATK_D_POS_Z2 = -20.0f;					// 後退後の位置
	public float	ATK_D_POS_Z3 = 15.0f;					// 前方移動後の位置
	
	public float	ATK_D_TUTORIAL = 2.0f;					// チュートリアル表示タイマー
	public eActionGuide		ATK_D_TUTORIAL_MARK;			// チュートリアル表示マーク
	public float	ATK_D_MOVE_XRATE = 2f;					// 前出るときに横へ移動するまでの時間短縮
	public float	ATK_D_OFFSETX = 1f;						// 前出るときに横へずらす量
	
	//  E:HP制限解除
	public float	ATK_E_KEY_WAIT = 0.4f;					// 字幕の予告時間
	public float	ATK_E_WAIT0 = 0.1f;						// 既にﾊﾞﾘｱを発動中の時に待つ時間
	public float	ATK_E_WAIT1 = 1.4f;						// 発動後に行動を終わるまで待つ
	/// <summary>
	/// Replaced by a clamped stage parameter each time attack E actually casts its barrier.
	/// </summary>
	public float	ATK_E_TIMER = 15.0f;					// ﾊﾟｯｼﾌﾟ無効にする時間
	
	public float	ATK_E_EF_TIME1 = 1.0f;					// ｴﾌｪｸﾄ開始時間
	public float	ATK_E_EF_FADE = 2f;						// ﾌｪｰﾄﾞｱｳﾄ時間
	
	//  F:解除無効
	public float	ATK_F_KEY_WAIT = 0.4f;					// 字幕の予告時間
	public float	ATK_F_WAIT0 = 0.1f;						// 既にﾊﾞﾘｱを発動中の時に待つ時間
	public float	ATK_F_WAIT1 = 1.4f;						// 発動後に行動を終わるまで待つ
	/// <summary>
	/// Replaced by a clamped stage parameter each time attack F actually casts its barrier.
	/// </summary>
	public float	ATK_F_TIMER = 15.0f;					// 無効にする時間
	
	public float	ATK_F_EF_TIME1 = 1.0f;					// ｴﾌｪｸﾄ開始時間
	public float	ATK_F_EF_FADE = 2f;						// ﾌｪｰﾄﾞｱｳﾄ時間
	
	//  R:　やり直し
	public float	RESTART_EF_TIME = 0.4f;					// ｴﾌｪｸﾄ開始時間
	public float	RESTART_EF_SCALE = 1.0f;				// ｴﾌｪｸﾄサイズ
	
	// ギミック回避処理
	public float LAYER_Y = 5f;								// 着地させるレイヤー高さ
	// 定数ここまで

	float m_DistanceMin = LARGE_NUM;
	
	/// <summary>
	/// Public access to m_DistanceMin. During attack B this class only resets it to LARGE_NUM and
	/// reads it after the fireballs are gone, so any smaller value in that attack is written from
	/// outside this class.
	/// </summary>
	public float	DistanceMin
	{
		get { return m_DistanceMin; }
		set { m_DistanceMin = value; }
	}
	
	Vector3[] bulletPosC =
	{
		new Vector3(0.0f, 0.0f, 0.0f)
		, new Vector3(-0.1f, 0.0f, -10.0f)
		, new Vector3(0.1f, 0.0f, 10.0f)
    };
	
	/// <summary>
	/// Spawn offsets for attack A, indexed by bullet number, so it needs at least BULLET_NUM
	/// entries; y is the spawn height and z is added to the boss's Z.
	/// </summary>
	Vector3[] bulletPosA =
	{
		new Vector3(0.0f, +6.0f, 0.0f)
    };
	
	/// <summary>
	/// Spline state used by CameraFuncC. m_CameraSPos and m_CameraSAng are sampled camera positions
	/// and Euler angles. sum[i] is the path length up to point i, m_totalSum is the full length,
	/// and m_index is the segment the camera is currently in.
	/// </summary>
	int m_index;
	List<Vector3> m_CameraSPos = null;
	List<Vector3> m_CameraSAng = null;
	float[] sum = null;
	float m_totalSum;
	float m_time1;
	int m_Side;
	
	/// <summary>
	/// Camera progress along the spline from 0 to 1. ActionTypeAtkC1 raises it, ActionTypeAtkC2
	/// lowers it, and CameraFuncC reads it.
	/// </summary>
	float m_curTime;
	float m_curRate;
	/// <summary>
	/// Latched once the camera reaches the spline end; after that CameraFuncC searches segments
	/// backwards and mirrors the pose in X.
	/// </summary>
	bool m_Back;
	
	/// <summary>
	/// One slot shared by attacks E and F; while it holds a barrier, either attack skips casting
	/// and only waits.
	/// </summary>
	GameObject m_BarrierObj = null;
	
	/// <summary>
	/// ActionTypeAtkB2 resets this to 0 and then waits for it to be 0; no code in this class
	/// increments it.
	/// </summary>
	public int m_BulletNum = 0;		// 玉の発生数
	/// <summary>
	/// Prefab templates shared by every instance: loaded by preload while m_Loaded is false and
	/// cleared by unload.
	/// </summary>
	static GameObject m_NearRollingAttack_00Org;
	static GameObject m_Restart_00Org;
	static GameObject m_HeadAttack_00Org;
	static GameObject m_HeadAttack_01Org;
	static GameObject m_Barrier_00Org;
	static GameObject m_MBarrier_00Org;
	
	/// <summary>
	/// Boss control object taken from the map; head effects, barriers and the death fade are
	/// parented to it so they move with the boss.
	/// </summary>
	GameObject m_ControlObject;
	/// <summary>
	/// Z at the killing hit; ActionTypeDead keeps steering the boss toward it.
	/// </summary>
	float m_LastZ;
	
	/// <summary>
	/// Unlike the effect templates, this prefab is reloaded on every preload call regardless of
	/// m_Loaded.
	/// </summary>
	static GameObject m_SeObjOrg = null;
	
	/// <summary>
	/// True while ActionTypeAtkB2 runs; ActionTypeAtkB keeps its second wait going until this
	/// clears.
	/// </summary>
	bool m_AtkB2;
	/// <summary>
	/// Attack D's shockwave, created and destroyed by CheckAtkD at fixed points on its timeline.
	/// </summary>
	GameObject m_NearRollingAttack;
	GameObject restartObj;
	
	static bool m_Loaded = false;
	
	/// <summary>
	/// Applies the damage through ExecDamage1st and refreshes the HP gauge. It then branches three
	/// ways: no reaction for damage of zero or less, the death sequence when ExecDamage1st returns
	/// 0, and a hit reaction otherwise. Both hit branches play the sword sound only when flag is 0.
	/// The base call always receives the value ExecDamage1st wrote into orgBeforDamageHp, not
	/// damageValue.
	/// </summary>
	public override void ExecDamage(long damageValue,int flag)
	{
		long orgBeforDamageHp=0;
		long addValue = ExecDamage1st(damageValue, ref orgBeforDamageHp);
		
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
		
		//２回目以降の当たり判定は無効
		if (damageValue <= 0)
		{
			// do nothing
		}
		else if (addValue == 0)
		{
			if(flag == 0)
			{
				//斬撃SE(キングビッグベアー攻撃時のみ再生)
				PlayAudio(SE_SWORD_HIT);
			}
			
			m_Anim.SetBool(STATE_DEATH, true);
			
			// Clears lock-on and disables the collider on every cChaseCollision child, so the
			// dying boss stops registering hits through those parts.
			var cs = GetComponentsInChildren<cChaseCollision>();
            foreach (var c in cs)
            {
                c.m_LockOn = false;
                c.m_LockOnNext = false;
                var coll = c.gameObject.GetComponent<Collider>();
                if (coll)
                {
                    coll.enabled = false;
                }
            }
            
            // Remembers Z for ActionTypeDead and stops 2D movement before queuing the death action
            // and calling ExecDead.
            m_LastZ = m_Z;
            ChaseEnemy.Move2D.SetDirection(0, 0);
            
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		}
		else
		{
			if(flag == 0)
			{
				//斬撃SE(キングビッグベアー攻撃時のみ再生)
				PlayAudio(SE_SWORD_HIT);
			}
			
			//ダメージをくらったモーションが走る状況か？
			if (IsActionMove())
			{
				//直前にプレイヤーが移動した方向に合わせてダメージモーション変更
				if(m_MakeMap.GetPlayerX() < m_X)
				{
					m_Anim.SetBool(STATE_DAMAGE_R, true);
				}
				else
				{
					m_Anim.SetBool(STATE_DAMAGE_L, true);
				}
			}
			
			ChaseEnemy.Move2D.SetDirection(0, 0);
		}
	
		base.ExecDamage(orgBeforDamageHp, flag);	// 親クラスを呼んで終了。
	}
	
	/// <summary>
	/// Does nothing without m_MakeMap. Both bullet classes are preloaded on every call, even when
	/// the effect templates are already loaded.
	/// </summary>
	public override void preload()
	{
		if (m_MakeMap != null)
		{
			m_SeObjOrg = (GameObject)cResources.Load("Assets/ABResources/Chase/Boss/SE/"+SE_NAME+".prefab", typeof(GameObject));
			
			if(!m_Loaded)
			{
				m_NearRollingAttack_00Org= (GameObject)cResources.Load(EFFPATH + "Eff_Boss006_Type003_NearRollingAttack_00.prefab", typeof(GameObject));
				m_Restart_00Org = (GameObject)cResources.Load(EFFPATH + "Eff_Boss006_Type003_Restart_00.prefab", typeof(GameObject));
				m_HeadAttack_00Org = (GameObject)cResources.Load(EFFPATH + "Eff_Boss006_Type003_HeadAttack_00.prefab", typeof(GameObject));
				m_HeadAttack_01Org = (GameObject)cResources.Load(EFFPATH + "Eff_Boss006_Type003_HeadAttack_01.prefab", typeof(GameObject));
				m_Barrier_00Org = (GameObject)cResources.Load(EFFPATH + "Eff_Boss006_Type003_Barrier_00.prefab", typeof(GameObject));
				m_MBarrier_00Org = (GameObject)cResources.Load(EFFPATH + "Eff_Boss006_Type003_MBarrier_00.prefab", typeof(GameObject));
				
				m_Loaded = true;
			}

			cChaseBullet0321.preload();
	        cChaseBullet0322.preload();
		}
	}
	
	/// <summary>
	/// Declared new static, so it hides the base unload rather than overriding it; a call made
	/// through cBossBehaviour runs the base version instead. It nulls every template and resets
	/// m_Loaded so the next preload reloads them.
	/// </summary>
	public new static void unload()
	{
		m_NearRollingAttack_00Org = null;
		m_Restart_00Org = null;
		m_HeadAttack_00Org = null;
		m_HeadAttack_01Org = null;
		m_Barrier_00Org = null;
		m_MBarrier_00Org = null;
		m_SeObjOrg = null;
		
		m_Loaded = false;
		cChaseBullet0321.unload();
        cChaseBullet0322.unload();
	}
	
	/// <summary>
	/// Polls layer 0 of the animator every frame without end. The run sound starts when the run
	/// state is entered and stops when it is left, and PlayRun makes each transition play or stop
	/// only once.
	/// </summary>
	IEnumerator RunAction()
	{
		bool PlayRun = false;
		
		while (true)
		{
			var state = m_Anim.GetCurrentAnimatorStateInfo(0);
			if (state.IsName(STATE_RUN) == true)
			{
				if (PlayRun == false)
				{
					PlayAudio(SE_RUN);
					PlayRun = true;
				}
			}
			else
			{
				if (PlayRun == true)
				{
					StopAudio(SE_RUN);
					PlayRun = false;
				}
			}
			
			yield return 0;
		}
	}
	
	public override void Start()
	{
		// Runs first so m_SeObjOrg is available for the sound setup after base.Start.
		preload();	// ロード
		
		m_XMax = 2.0f;	// 前後に動ける範囲(辞めてしまったが．．)
		m_XSpeed = 2.0f;	// ボスの移動速度
		
		m_ActionRunning = false;
		
		m_Anim = GetComponentInChildren<Animator>();
		TR_RESTART_ENEMY = STATE_RESTART;
		
		base.Start();
		
		if (m_MakeMap != null)
		{
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		
		if (m_SeObjOrg != null)
		{
			// The SE instance is placed beside the boss under the same parent and linked to the
			// cChaseAudioClip on m_SeBody.
			GameObject orgChildObj = (GameObject)Instantiate(m_SeObjOrg, this.gameObject.transform.position, this.gameObject.transform.rotation);
			orgChildObj.transform.parent = this.gameObject.transform.parent;//子オブジェクトとして追加
			
			cChaseAudioClip audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if (audioClip != null)
			{
				audioClip.m_ReferAudioObj = orgChildObj;
			}
			
			// The run-sound watcher starts only when the SE prefab loaded.
			StartCoroutine(RunAction());
		}
		
		IllSize = 2;
	}
	
	// 単純に上下に撃つだけの攻撃
	void CheckAtkA(ref float curTime, float deltaTime)
	{
		float nt = curTime + deltaTime;
		if ((curTime < ATK_A_TUTORIAL) && (nt >= ATK_A_TUTORIAL))
		{
			m_MakeMap.raceView.playActionGuide (ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
		}
		curTime = nt;
	}
	
	protected override IEnumerator ActionTypeAtkA()
	{
		// ｲﾝｽﾍﾟｸﾀｰから値取得
		var val01 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		// A stage value of zero or less means unset and falls back to 5, which is then clamped to
		// 0.1–10. The final bullet speed is ATK_A_BULLET_SPEED0 times this, for example 0.8 × 5 =
		// 4.
		if (val01 <= 0)
		{
			val01 = 5.0f;
		}
		ATK_A_BULLET_SPEED = Mathf.Clamp(val01, 0.1f, 10.0f);
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		
		// キングベヒーモスの昔から決まっていた待機（大まかな位置調整）
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		// 衝突判定をありにする。
		SetNotCollision2D(true);
		
		// ベヒーモス第１弾攻撃
		yield return StartCoroutine(ActionMoveZ0(ATK_A_POS_Z, 1.0f));
		
		//「キングport」攻撃開始
		m_Anim.SetBool(STATE_ATTACK003, true);
		
		float curTime = 0;
		float time1 = ATK_A_WAIT1;
		float x1 = m_X;
		float z1 = m_Z;
		
		// m_Z is stored relative to GetBossZ, so the hold position is recomputed every frame as
		// player offset + ATK_A_POS_Z − boss Z, with X frozen at its starting value.
		while (time1 > 0)
		{
			time1-=Time.deltaTime;		// モーション開始から時間まで移動量計算（大まかなキングベヒーモスの昔からの動き）
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			
			CheckAtkA(ref curTime, Time.deltaTime);
			ResetCollision2D();
			
			yield return 0;
		}
		
		cChaseBullet0321[] bullet = new cChaseBullet0321[BULLET_NUM];
		
		for (int i = 0; i < BULLET_NUM; i++)
		{
			cChaseBullet0321 enemy = new cChaseBullet0321(m_MakeMap.gameObject);
			enemy.BULLET_SPEED = ATK_A_BULLET_SPEED0 * ATK_A_BULLET_SPEED;
			
			if (enemy != null)
			{
				// The bullet spawns at X 0 in the map transform, at world Z equal to boss Z +
				// boss-local Z + the table offset.
				GameObject objX = enemy.EntryDirect(m_MakeMap.gameObject.transform
														, 0
														, bulletPosA[i].y
														, m_MakeMap.GetBossZ() + (m_Z + bulletPosA[i].z)
														, 0
														);
				if (objX == null)
				{
					enemy = null;
				}
				else
				{
					PlayAudio(SE_SHOCKWAVE, objX);
				
					m_MakeMap.AddBullets(enemy);
					bullet[i] = enemy;
					bullet[i].m_Wait = false;
				}
			}
		}
		
		// Second hold after firing; the tutorial check keeps running so the guide can still fire
		// if the first hold was shorter than ATK_A_TUTORIAL.
		time1 = ATK_A_WAIT2;
		
		while (time1 > 0)
		{
			time1-=Time.deltaTime;		// 弾を出すまでのタイマー
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			
			CheckAtkA(ref curTime, Time.deltaTime);
			ResetCollision2D();
			
			yield return 0;
		}
		
		// 衝突判定をなしにする。
		SetNotCollision2D(false);
									
		// Only a still-pending request for this same action is turned into ACTION_RANDOM; another
		// action queued meanwhile, such as ACTION_DEAD, is kept.
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		m_ActionRunning = false;
	}
	
	// ギミック表示
	IEnumerator ActionTypeAtkB1()
	{
		// Runs in parallel with the main attack coroutine and shows the guide ATK_B_TUTORIAL
		// seconds after the animation trigger.
		yield return new WaitForSeconds(ATK_B_TUTORIAL);
		
		m_MakeMap.raceView.playActionGuide (ATK_B_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	
	// 火の玉発生後の判定
	IEnumerator ActionTypeAtkB2()
	{
		// Set before the first wait so ActionTypeAtkB cannot finish its second hold while this
		// coroutine is still pending.
		m_AtkB2 = true;
		
		yield return new WaitForSeconds(ATK_B_EF_TIME);
		
		// Converts the radius into lane units for X and into Z units with a fixed 0.3 divisor,
		// which gives an ellipse. For example, radius 8 with lane size 2 gives sx 4 and sz ≈ 26.7.
		float sx = ATK_B_EF_RADIUS / m_MakeMap.GetLaneSize();
		float sz = ATK_B_EF_RADIUS / 0.3f;
		
		// AttackBの時は玉はm_MakeMapに入る
		m_BulletNum = 0;
		m_DistanceMin = LARGE_NUM;
		
		for (int i = 0; i < ATK_B_EF_NUM; i++)
		{
			cChaseBullet0322 enemy = new cChaseBullet0322(m_MakeMap.gameObject);
			if (enemy != null)
			{
				// Fireballs are spaced evenly around the ellipse. With 5 of them the angles are
				// 0°, 72° … 288°, and the first sits straight ahead in Z (sin 0 = 0, cos 0 = 1).
				float ang = (Mathf.PI * 2f) * i / ATK_B_EF_NUM;
				float x = m_X + Mathf.Sin(ang) * sx;
				float z = m_MakeMap.GetBossZ() + m_Z + Mathf.Cos(ang) * sz;
				enemy.LIFE_TIME = ATK_B_EF_LIFE;
				GameObject objX = enemy.EntryDirect(m_MakeMap.gameObject.transform
														, x
														, ATK_B_EF_POSY
														, z
														);
				if (objX == null)
				{
					enemy = null;
				}
				else
				{
					m_MakeMap.AddBullets(enemy);
				
					// Each successful spawn restarts the camera timer that CameraFuncC and other
					// camera code count down.
					m_MakeMap.BossCamera = ATK_B_DOSIN_WAIT;
				}
			}
			
			// There is no wait after the last fireball, so spawning takes (N − 1) × interval, for
			// example 4 × 0.2 = 0.8 s.
			if (i < ATK_B_EF_NUM - 1)
			{
				yield return new WaitForSeconds(ATK_B_EF_INTERVAL);
			}
		}
		
		while (m_BulletNum > 0)
		{
			yield return 0;
		}
		
		// A closest distance above ATK_B_COOL calls incNiceDodgeCount with false, one in (0,
		// ATK_B_COOL] calls it with true, and 0 or less records nothing. For example, with 2.0 a
		// pass at 1.5 gives true.
		if (m_DistanceMin > ATK_B_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true, false);
		}
		
		m_AtkB2 = false;
	}
	
	// 火炎放射
	protected override IEnumerator ActionTypeAtkB()
	{
		// ｲﾝｽﾍﾟｸﾀｰから値取得
		var val02 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		var val03 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		var val04 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		
		var val10 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
		var val11 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		if (val02 <= 0)
		{
			val02 = 5;
			val03 = 0.2f;
			val04 = 8.0f;
			
			val10 = 70.0f;
			val11 = 10.0f;
		}
		ATK_B_EF_NUM = Mathf.Clamp(val02, 1, 16);
		ATK_B_EF_INTERVAL = Mathf.Clamp(val03, 0.01f, 1.0f);
		ATK_B_EF_RADIUS = Mathf.Clamp(val04, 0.1f, 20.0f);
		
		ATK_B_SLIP_RATE = Mathf.Clamp(val10, 0f, 1000000f);
		ATK_B_SLIP_TIME = Mathf.Clamp(val11, 0.01f, 120f);
		
		// Float Random.Range between the two bounds; with both defaults at 28 the result is always
		// 28.
		ATK_B_POS_Z = UnityEngine.Random.Range(ATK_B_POS_Z1, ATK_B_POS_Z2);
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		// 衝突判定をありにする。
		SetNotCollision2D(true);
		
		// Ｚ値を指定位置まで移動し停止する、移動量は１（自然に移動）
		yield return StartCoroutine(ActionMoveZ0(ATK_B_POS_Z, 1.0f));
		
		//「キングport」攻撃開始
		m_Anim.SetTrigger(STATE_ATTACK007);
		
		// Both helpers are started without waiting, so the guide and the fireballs run alongside
		// the holds below.
		StartCoroutine(ActionTypeAtkB1());
		StartCoroutine(ActionTypeAtkB2());
		
		float curTime = 0;
		float time1 = ATK_B_WAIT1;
		float x1 = m_X;
		float z1 = m_Z;
		while (time1 > 0)
		{
			time1-=Time.deltaTime;		// モーション開始から時間まで移動量計算（大まかなキングベヒーモスの昔からの動き）
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			
			yield return 0;
		}
		
		time1 = ATK_B_WAIT2;
		
		// Lasts at least ATK_B_WAIT2 and keeps going until ActionTypeAtkB2 has seen its bullet
		// count reach zero and scored the dodge.
		while (time1 > 0 || m_AtkB2)
		{
			time1-=Time.deltaTime;		// 弾を出すまでのタイマー
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return 0;
		}
		
		// 衝突判定をなしにする。
		SetNotCollision2D(false);
		
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		m_ActionRunning = false;
	}
	
	// カメラの親の高さ調整
	void UpdateStandCameraParentPosition()
	{
		// Lifts the stand camera's parent by 5% of PlayerOffsetZ and pulls it back by 30%; for
		// example, an offset of 10 gives (0, 0.5, −3).
		cChaseCamera.StandCamera.transform.parent.localPosition = new Vector3(0f, + m_MakeMap.ChasePlayer.PlayerOffsetZ * 0.05f, - m_MakeMap.ChasePlayer.PlayerOffsetZ * 0.3f);
	}
	
	// 攻撃後カメラ動かす
	void CameraFuncC()
	{
		// Installed as ChaseCamera.func1 during attack C. Each call counts BossCamera and
		// QuakeCamera down and gathers damage and quake shake offsets. It then either returns the
		// camera to its default pose and removes itself from func1 (BossCamera ≤ 0), or places the
		// camera on the spline at m_curRate.
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		m_MakeMap.BossCamera = m_MakeMap.DecreaseTime(m_MakeMap.BossCamera, 1f);
		m_MakeMap.QuakeCamera = m_MakeMap.DecreaseTime(m_MakeMap.QuakeCamera, 1f);
		
		// Default pose: x follows the last steering input, y is −90, and z is the last pitch.
		Vector3 oAngle = new Vector3(-25 * m_MakeMap.ChasePlayer.SteerInputOld, -90, cc.CameraPitchOld);
		
		Vector3 oPos = cc.m_CameraBasePos;
		
		// ダメージを受けたときの揺れ
		float fOffsetX = 0;
		float fOffsetY = 0;
		if (m_MakeMap.DamageCameraCount > 0)
		{
			cc.GetDamageCameraParam(ref fOffsetX, ref fOffsetY);
		}

		// ダメージイベント演出のための画面揺れ
		if (m_MakeMap.QuakeCamera > 0)
		{
			cc.UpdateQuakeCamera(ref fOffsetX, ref fOffsetY);
		}
		
		if (m_MakeMap.BossCamera <= 0)
		{
			m_MakeMap.ChaseCamera.func1 = null;
			cChaseCamera.StandCamera.transform.localPosition = cc.m_CameraPos + Vector3.right * fOffsetX + Vector3.up * fOffsetY;		//カメラ位置
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler(oAngle.x, oAngle.y + fOffsetX * 5, oAngle.z + fOffsetY * 10);			//カメラ回転
			UpdateStandCameraParentPosition();
		}
		else
		{
			// Carries the camera's current vertical offset from its base position into the spline
			// pose.
			fOffsetY += cc.m_CameraPos.y - cc.m_CameraBasePos.y;			// スロットルのコロコロが無ければ足し算無し
			
			// 一番最後の座標になったら
			if (m_curRate >= 1.0f)
			{
				m_index = m_CameraSPos.Count - 1;
				Vector3 cAngle = m_CameraSAng[m_index];
				
				cChaseCamera.StandCamera.transform.localPosition = m_CameraSPos[m_index] + Vector3.right * fOffsetX + Vector3.up * fOffsetY;
				cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler(cAngle.x, cAngle.y + fOffsetX * 5, cAngle.z + fOffsetY * 10);
				
				m_Back = true;
			}
			else
			{
				// どの座標にいるか調べ、割合を求める
				float curTime = m_totalSum * m_curRate;
				if (m_Back)		// 戻されている過程
				{
					while (curTime < sum[m_index] && m_index > 0)
					{
						m_index--;
					}
				}
				else
				{
					while (curTime >= sum[m_index+1] && m_index < m_CameraSPos.Count - 1)
					{
						m_index++;
					}
				}
				
				// Fraction within the current segment; for example, sum[i] = 3, sum[i+1] = 5 and
				// curTime 4 give 0.5.
				float sumNow = (curTime - sum[m_index]) / (sum[m_index+1] - sum[m_index]);
				
				Vector3 oCPos = Vector3.Lerp(m_CameraSPos[m_index], m_CameraSPos[m_index+1], sumNow);
				
				if (m_Back)		// 戻されている過程
				{
					// On the return pass the spline point is blended from the default pose by
					// m_curRate. X is then negated and the yaw is mirrored as 180 − y.
					Vector3 nPos = Vector3.Lerp(oPos, oCPos, m_curRate) + Vector3.right * fOffsetX + Vector3.up * fOffsetY;
					cChaseCamera.StandCamera.transform.localPosition = new Vector3(-nPos.x, nPos.y, nPos.z);		// X反転に対応する為
					
					Vector3 oCAng = Vector3.Lerp(m_CameraSAng[m_index], m_CameraSAng[m_index+1], sumNow);
					oCAng.y = 180 - oCAng.y;		// X反転に対応する為
					
					Quaternion qu1 = Quaternion.Euler(oAngle.x, oAngle.y + fOffsetX * 5, oAngle.z + fOffsetY * 10);
					Quaternion qu2 = Quaternion.Euler(oCAng.x, oCAng.y + fOffsetX * 5, oCAng.z + fOffsetY * 10);
					
					cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(qu1, qu2, m_curRate);
				}
				else
				{
					cChaseCamera.StandCamera.transform.localPosition = Vector3.Lerp(oPos, oCPos, m_curRate) + Vector3.right * fOffsetX + Vector3.up * fOffsetY;
					
					Vector3 oCAng = Vector3.Lerp(m_CameraSAng[m_index], m_CameraSAng[m_index+1], sumNow);
					
					Quaternion qu1 = Quaternion.Euler(oAngle.x, oAngle.y + fOffsetX * 5, oAngle.z + fOffsetY * 10);
					Quaternion qu2 = Quaternion.Euler(oCAng.x, oCAng.y + fOffsetX * 5, oCAng.z + fOffsetY * 10);
					
					cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(qu1, qu2, m_curRate);
				}
			}
			
			UpdateStandCameraParentPosition();
		}
	}
	
	// 突進開始前から最後まで
	IEnumerator ActionTypeAtkC1()
	{
		// Eases m_curRate from 0 to 1 over ATK_C_WAIT1 and turns the steering input with it, up to
		// 180.
		float time1 = ATK_C_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_C_CAM_EASE);
		while (time1 > 0)
		{
			time1-=Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_C_WAIT1 - time1) / ATK_C_WAIT1);
			
			// カメラ回転値
			m_curRate = ease.Invoke(0, 1, rate, 1);
			
			// ハンドル回転値
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate * 180);
			
			yield return 0;
		}
	}
	
	IEnumerator ActionTypeAtkC2()
	{
		// Mirror of ActionTypeAtkC1: eases m_curRate from 1 back to 0, which drives CameraFuncC
		// along its mirrored return path.
		float time1 = ATK_C_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_C_CAM_EASE);
		while (time1 > 0)
		{
			time1-=Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_C_WAIT1 - time1) / ATK_C_WAIT1);
			
			// カメラ回転値
			m_curRate = 1f - ease.Invoke(0, 1, rate, 1);
			
			// ハンドル回転値
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate * 180);
			
			yield return 0;
		}
	}
	
	// 突進中のｴﾌｪｸﾄ
	IEnumerator ActionTypeAtkC3()
	{
		// Waits ATK_C_EF_TIME after the rush, attaches the head blast with its attack info, and
		// then, for ATK_C_JUDGE_TIME, tracks the player's closest distance to the collision object
		// in that object's parent space.
		yield return new WaitForSeconds(ATK_C_EF_TIME);
		// ヘッド爆発
		GameObject bombObj = null;
		
		// ヘッド爆発
		GameObject headBlast = (GameObject)Instantiate(m_HeadAttack_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation );
		headBlast.transform.parent = m_ControlObject.transform;
		
		cChaseCollision cc1 = m_ControlObject.GetComponentInChildren<cChaseCollision>();
		if (cc1 != null)
		{
			bombObj = cc1.gameObject;
		}
		
		cChaseAttackInfo cai = headBlast.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
		cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);
		
		m_DistanceMin = LARGE_NUM;
		float judgeTime = ATK_C_JUDGE_TIME;
		while(judgeTime > 0)
		{	
			judgeTime -= Time.deltaTime;
			
			if (m_DistanceMin > 0 && bombObj != null)
			{
				Vector3 p = bombObj.transform.parent.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
				float d = p.magnitude;
				if (m_DistanceMin > d)
				{
					m_DistanceMin = d;
				}
			
				// Damage or a barrier wait during the window counts as a hit. The distance becomes
				// 0 and the player's lane is pushed away from the boss by ATK_C_PUSH_X; because
				// tracking requires a distance above 0, the push happens only once.
				if( (m_MakeMap.DamageCameraCount > 0) ||
					(m_MakeMap.BarrierWaitCount > 0) )
				{
					m_DistanceMin = 0;
					
					if (m_MakeMap.GetPlayerX() < m_X)
					{
						m_MakeMap.ChasePlayer.LaneAdd -= ATK_C_PUSH_X;
					}
					else
					{
						m_MakeMap.ChasePlayer.LaneAdd += ATK_C_PUSH_X;
					}
				}
			}
			
			yield return 0;
		}
		
		// Same scoring as attack B but with ATK_C_COOL as the threshold; a hit leaves 0 and
		// records nothing.
		if (m_DistanceMin > ATK_C_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true, false);
		}
		
		Destroy(headBlast);
		headBlast = null;
	}
	
	// ギミック表示
	IEnumerator ActionTypeAtkC4()
	{
		yield return new WaitForSeconds(ATK_C_TUTORIAL);
		
		m_MakeMap.raceView.playActionGuide (ATK_C_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	
	// 突進中のｴﾌｪｸﾄ
	IEnumerator ActionTypeAtkC5()
	{
		// The rear effect appears ATK_C_EF_TIME1 after each rush begins and is removed
		// ATK_C_EF_LIFE1 later, independently of the rush loop.
		yield return new WaitForSeconds(ATK_C_EF_TIME1);
		// ヘッド爆発
		GameObject headEffect = (GameObject)Instantiate(m_HeadAttack_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation );
		headEffect.transform.parent = m_ControlObject.transform;
		
		yield return new WaitForSeconds(ATK_C_EF_LIFE1);
		
		Destroy(headEffect);
		headEffect = null;
	}
	
	// ボス赤ダッシュ
	protected override IEnumerator ActionTypeAtkC()
	{
		// ｲﾝｽﾍﾟｸﾀｰから値取得
		var val05 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		var val06 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		var val07 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		
		// When the rush speed parameter is unset, all three values fall back together; the count
		// uses the int Clamp overload, giving 1–5.
		if (val05 <= 0)
		{
			val05 = 5.0f;
			val06 = 3;
			val07 = 2.0f;
		}
		
		ATK_C_RUSH_SPEED = Mathf.Clamp(val05, 0.1f, 20.0f);
		ATK_C_RUSH_NUM = Mathf.Clamp(val06, 1, 5);
		ATK_C_WAIT3 = Mathf.Clamp(val07, 0.01f, 10.0f);
		
		m_MakeMap.ChaseCamera.SetBossAim(0.0f);
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;
		
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		// 衝突判定をありにする。
		SetNotCollision2D(true);
		
		// Ｚ値を指定位置まで移動し停止する、移動量Ｚ１（自然に移動）
		yield return StartCoroutine(ActionMovePX(0f, ATK_C_POS_Z0, ATK_C_POS_SPEED0));

		// 座標計算

		// 赤ベヒーモスの初期位置
		m_Side = (m_MakeMap.GetPlayerX() < 0) ? 0 : 1;
		
		// カメラとかの差分計算用
		float side = (m_Side == 0) ? 1.0f : -1.0f;
		
		// カメラ（回転）初期設定
		Vector3[] tipPoints = new Vector3[3];
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		tipPoints[0] = cc.m_CameraBasePos;
		tipPoints[1] = cc.m_CameraBasePos + Vector3.right * ATK_C_CAMPOS_R1 * side + Vector3.up * ATK_C_CAMPOS_U1 + Vector3.forward * ATK_C_CAMPOS_F1;
		tipPoints[2] = cc.m_CameraBasePos + Vector3.right * ATK_C_CAMPOS_R2 + Vector3.up * ATK_C_CAMPOS_U2 + Vector3.forward * ATK_C_CAMPOS_F2;
		
		// カメラ（位置）初期設定
		IEnumerable<Vector3> smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_C_DIVISIONS, false);
		
		m_CameraSPos = new List<Vector3>(smoothTip);
		sum = new float[m_CameraSPos.Count];
		
		// sum[i] is the path length up to point i. For example, points (0,0,0), (3,0,0) and
		// (3,4,0) give sum 0, 3, 7 and an m_totalSum of 7.
		m_totalSum = 0;
		for (int i = 0; i < m_CameraSPos.Count - 1; i++)
		{
			sum[i] = m_totalSum;
			m_totalSum += Vector3.Distance(m_CameraSPos[i + 1], m_CameraSPos[i]);
		}
		sum[m_CameraSPos.Count - 1] = m_totalSum;
		
		// カメラ（角度）初期設定
		if (m_Side == 0)
		{
			tipPoints[0] = new Vector3(0f,  -90f, cc.CameraPitchOld);
			tipPoints[1] = new Vector3(0f,    0f, ATK_C_CAMROT_P1);
			tipPoints[2] = new Vector3(0f,  +90f, ATK_C_CAMROT_P2);
		}
		else
		{
			tipPoints[0] = new Vector3(0f, 270f, cc.CameraPitchOld);
			tipPoints[1] = new Vector3(0f, 180f, ATK_C_CAMROT_P1);
			tipPoints[2] = new Vector3(0f,  90f, ATK_C_CAMROT_P2);
		}
		
		smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_C_DIVISIONS, false);
		
		m_CameraSAng = new List<Vector3>(smoothTip);
		
		// カメラ移動初期化
		m_index = 0;
		m_time1 = 0;
		m_Back = false;



		
		// 空間を左右に軸回転させる
		
		float rushTime = ATK_C_WAIT2 / ATK_C_RUSH_SPEED;		// 突撃速度
		// Covers the whole sequence: two camera turns plus, for each rush, the pause and a rush
		// out and back. Fallback values give 1 × 2 + (2 + 1 × 2) × 3 = 14 s.
		m_MakeMap.BossCamera = ATK_C_WAIT1 * 2 + (ATK_C_WAIT3 + rushTime * 2) * ATK_C_RUSH_NUM;
		
		m_MakeMap.ChaseCamera.func1 = new cChaseCamera.func1Delegate(CameraFuncC);
		
		StartCoroutine(ActionTypeAtkC1());
		
		float time1 = ATK_C_WAIT1;		// 待ち時間経過計算
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_C_MOVE_EASE);
		
		float sx = 2.6f;
		float sz = 0.3f;
		
		// Offsets from the player in map Z; the swing below rotates these around the player.
		float x0 = m_X - m_MakeMap.GetPlayerX();		//現在のプレイヤーとベヒーモスの座標の差分を取得、プレイヤー基準の回転で使う
		float z0 = m_Z - m_MakeMap.GetPlayerZ() + m_MakeMap.GetBossZ();
		
		while (time1 > 0)
		{
			time1-=Time.deltaTime;		// 回転量によってベヒーモスの座標を変更する
			float r1 = (ATK_C_WAIT1 - time1) / ATK_C_WAIT1;
			
			// r2 eases to ±180°, so the boss swings half an ellipse around the player: X mixes in
			// Z scaled by sz/sx, and Z mixes in X scaled by sx/sz. At the end Z ≈ player Z − z0,
			// so a boss 23 ahead ends 23 behind, and X shrinks by ATK_C_MOVE_SX within
			// ±ATK_C_RANGE_X.
			float r2 = -side * ease.Invoke(0, 1, r1, 1) * Mathf.Deg2Rad * 180;
			float cth = Mathf.Cos(r2);
			float sth = Mathf.Sin(r2);
			
			m_X = Mathf.Clamp(m_MakeMap.GetPlayerX() + (x0 * cth + -z0 * sth * sz / sx) * ATK_C_MOVE_SX,
								-ATK_C_RANGE_X,
								ATK_C_RANGE_X
								);		// プレイヤー基準の円移動.近いほど前に移動
			
			m_Z = m_MakeMap.GetPlayerZ() + x0 * sth * sx / sz + z0 * cth - m_MakeMap.GetBossZ();
			ResetCollision2D();
			
			yield return 0;
		}
		
		StartCoroutine(ActionTypeAtkC4());
		
		// 突進前の初期設定
		ease = cChaseInterpolate.Ease(ATK_C_RUSH_EASE);
		
		// 突進回数分突進
		for (int i = 0; i < ATK_C_RUSH_NUM; i++)
		{
			// 「キングport構え」ｱｻｲﾝ 
			m_Anim.SetBool(STATE_ATTACK008, true);
			
			StartCoroutine(ActionTypeAtkC5());					// エフェクト（後方）発生
			
			// プレイヤーの位置へ突進
			time1 = rushTime;
			
			// Target X keeps following the player until the last ATK_C_RUSH_ZAN seconds of the
			// rush and then stays fixed.
			float x1 = m_X;
			float x2 = m_MakeMap.GetPlayerX();
			float z1 = m_Z;
		
			while (time1 > 0)
			{
				time1-=Time.deltaTime;
				
				float rate = (rushTime - time1) / rushTime;
				
				if (time1 > ATK_C_RUSH_ZAN)
				{
					x2 = m_MakeMap.GetPlayerX();
				}
				
				// ベヒーモス移動：プレイヤーのX方向へX突進
				m_X = Mathf.Clamp(ease.Invoke(x1, x2 - x1, rate, 1)
									, -ATK_C_RANGE_X
									, ATK_C_RANGE_X
									);
				
				// ベヒーモス移動：プレイヤー達Z位置へZ突進　ｸﾞﾝ
				float z2 = m_MakeMap.GetPlayerZ() + ATK_C_POS_Z2 - m_MakeMap.GetBossZ();	// 移動先Z座標
				m_Z = ease.Invoke(z1, z2 - z1, rate, 1);
				
				ResetCollision2D();
				
				yield return 0;
			}
			
			// The head blast and hit window start after each rush and run while the boss pauses
			// for ATK_C_WAIT3.
			StartCoroutine(ActionTypeAtkC3());					// エフェクト（ヘッド）発生
			
			// 「キングport構え」ｱｻｲﾝ終了
			m_Anim.SetBool(STATE_ATTACK008, false);
			
			yield return new WaitForSeconds(ATK_C_WAIT3);		// 停止時間（ヘッドがﾌﾟﾚｲﾔｰ側にいくまで）
			
			// Every rush except the last returns the boss to ATK_C_POS_Z1 relative to the player;
			// after the last one ActionMoveZ takes over.
			if(i < ATK_C_RUSH_NUM - 1)							// 最後の一回以外は（発動時間からいくつ)で移動前の立ち位置まで戻ってくる
			{
				time1 = rushTime;
			
				x1 = m_X;
				z1 = m_Z;
				while (time1 > 0)
				{
					time1-=Time.deltaTime;
					
					float rate = (rushTime - time1) / rushTime;
					m_X = Mathf.Clamp(	ease.Invoke(x1, m_MakeMap.GetPlayerX() - x1, rate, 1f)
											, -ATK_C_RANGE_X
											, ATK_C_RANGE_X
						 				);
					
					float z2 = m_MakeMap.GetPlayerZ() + ATK_C_POS_Z1 - m_MakeMap.GetBossZ(); // 移動先Z座標
					m_Z = ease.Invoke(z1, z2 - z1, rate, 1);
					ResetCollision2D();
					
					yield return 0;
				}
			}
		}
		
		// カメラ戻す
		StartCoroutine(ActionTypeAtkC2());
		
		// 突進終了後Z方向へ移動（自然）
		yield return StartCoroutine(ActionMoveZ(ATK_C_POS_Z3, 1.0f));
		
		yield return new WaitForSeconds(1.0f);
		
		m_MakeMap.ChaseCamera.SetBossAim(1.0f);
		// 衝突判定をなしにする。
		SetNotCollision2D(false);
		
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		m_ActionRunning = false;
	}
	
	// 地震発動前に呼ばれてプレイヤーを衝撃波から守る
	void CheckAtkD(ref float landTime, float deltaTime)
	{
		if ((landTime < ATK_D_TUTORIAL) && (landTime + deltaTime >= ATK_D_TUTORIAL))
		{
			m_MakeMap.raceView.playActionGuide (ATK_D_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
		}
		
		if (landTime < ATK_D_CL_TIME2 && landTime + deltaTime >= ATK_D_CL_TIME2)
		{
			if (m_NearRollingAttack != null)
			{
				Destroy(m_NearRollingAttack);
				m_NearRollingAttack = null;
			}
		}
		
		if (landTime < ATK_D_EF_TIME && landTime + deltaTime >= ATK_D_EF_TIME)
		{
			m_NearRollingAttack = (GameObject)Instantiate (m_NearRollingAttack_00Org, this.gameObject.transform.position, this.gameObject.transform.rotation);
			m_NearRollingAttack.transform.parent = this.gameObject.transform;				//子オブジェクトとして追加

			m_NearRollingAttack.AddComponent<mbChaseRoot>();	// ボス座標に合わせて消すのが追従が必要．．無いと飛び出していく
			// Attack info tags the shockwave with its attack kind and a deceleration taken from a
			// stage parameter.
			cChaseAttackInfo cai = m_NearRollingAttack.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
			cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);

		}
		landTime += deltaTime;
	}
	
	// キングベヒーモス行動欲求大２（始動→サンダー）
	// 地震
	protected override IEnumerator ActionTypeAtkD()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_D;
		
		// ボスのパンアップ開始
		m_MakeMap.ChaseCamera.SetBossAim(0.0f);
		
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		// 衝突判定をありにする。
		SetNotCollision2D(true);
		
		float oldX = m_X;
		float oldZ = m_Z;

		float targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z1 - m_MakeMap.GetBossZ();

		// 「キングport構え」ｱｻｲﾝ
		m_Anim.SetBool(STATE_ATTACK005, true);
		
		float landTime = 0;
		float time1 = ATK_D_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		// Every phase of this attack stops early once ACTION_DEAD is queued.
		while (time1 > 0 && m_NextAction != eAction.ACTION_DEAD)
		{
			time1 -= UnityEngine.Time.deltaTime;
			
			CheckAtkD(ref landTime, UnityEngine.Time.deltaTime);
			
			float rate = Mathf.Clamp01((ATK_D_WAIT1 - time1) / ATK_D_WAIT1);
			
			m_X = oldX;
			
			targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z1 - m_MakeMap.GetBossZ();
			// Eased from the starting Z toward ATK_D_POS_Z1 ahead of the player offset, with the
			// target recomputed each frame.
			m_Z = ease.Invoke(oldZ, targetZ - oldZ, rate, 1);

			ResetCollision2D();
			
			yield return 0;
		}
		
		// 前に出る
		{
			time1 = ATK_D_WAIT2;
		
			// Aims beside the player on the side toward centre: a player at X > 0 gets
			// −ATK_D_OFFSETX.
			float offsetX = (m_MakeMap.GetPlayerX() > 0) ? -ATK_D_OFFSETX : ATK_D_OFFSETX;
			
			oldX = m_X;
			oldZ = m_Z;
			while (time1 > 0 && m_NextAction != eAction.ACTION_DEAD)
			{
				time1 -= UnityEngine.Time.deltaTime;
				
				CheckAtkD(ref landTime, UnityEngine.Time.deltaTime);
				
				float rate = Mathf.Clamp01((ATK_D_WAIT2 - time1) / ATK_D_WAIT2);
				
				// With ATK_D_MOVE_XRATE at 2, X reaches its target at half the phase because rate
				// × 2 clamps to 1, while Z moves linearly over the full phase.
				m_X = ease.Invoke(oldX, m_MakeMap.GetPlayerX() - oldX + offsetX, Mathf.Clamp01(rate*ATK_D_MOVE_XRATE), 1);		//プレイヤーの横に寄る
				
				targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z2 - m_MakeMap.GetBossZ();
				m_Z = Mathf.Lerp(oldZ, targetZ, rate);
				
				ResetCollision2D();
				
				yield return 0;
			}
		}
		
		// 後ろに下がる
		if(ATK_D_WAIT3 > 0)
		{
			time1 = ATK_D_WAIT3;
			
			oldZ = m_Z;
			while (time1 > 0 && m_NextAction != eAction.ACTION_DEAD)
			{
				time1 -= UnityEngine.Time.deltaTime;
				
				float rate = Mathf.Clamp01((ATK_D_WAIT3 - time1) / ATK_D_WAIT3);
				targetZ = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z3 - m_MakeMap.GetBossZ();
				m_Z = Mathf.Lerp(oldZ, targetZ, rate);
				ResetCollision2D();
				
				yield return 0;
			}
		}
		
		// The camera aim is restored only when the boss is not dying.
		if (m_NextAction != eAction.ACTION_DEAD)
		{
			// ボスのパンダウンに戻す
			m_MakeMap.ChaseCamera.SetBossAim(1.0f);
		}
		
		// 衝突判定をなしにする。
		SetNotCollision2D(false);
		yield return 0;
		
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		m_ActionRunning = false;
	}
	
	IEnumerator ActionTypeAtkE1()
	{
		// After ATK_E_EF_TIME1 this sets the player's barrier counter and shows the barrier for
		// ATK_E_TIMER. It then stops the barrier's fades and destroys it ATK_E_EF_FADE later,
		// freeing m_BarrierObj; by default that is 1 + 15 + 2 = 18 s.
		yield return new WaitForSeconds(ATK_E_EF_TIME1);
		
		cChasePlayer.BossMBarrierCount = ATK_E_TIMER;
		
		PlayAudio(SE_BARRIER);
		
		// 出撃ヘル給え
		m_BarrierObj = (GameObject)Instantiate(m_MBarrier_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation );
		m_BarrierObj.transform.parent = m_ControlObject.transform;
		
		yield return new WaitForSeconds(ATK_E_TIMER);
		
		// FadeOut
		Eff_EnemyEffFade[] fades = m_BarrierObj.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade fade in fades)
		{
			fade.m_EffStop = true;
		}
		
		yield return new WaitForSeconds(ATK_E_EF_FADE);
		
		// FadeOut後で削除
		Destroy(m_BarrierObj);
		m_BarrierObj = null;
	}
	
	protected override IEnumerator ActionTypeAtkE()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_E;
		
		// Skips the cast when a barrier from E or F is active or the prefab is missing, and forces
		// ACTION_RANDOM without the usual same-action check.
		if (m_BarrierObj != null || m_MBarrier_00Org == null)
		{
			// 既にﾊﾞﾘｱを発動中でもう一回発動で失敗するのは無理なので、何もせずに待つ
			yield return new WaitForSeconds(ATK_E_WAIT0);
			
			m_NextAction = eAction.ACTION_RANDOM;
			m_ActionRunning = false;
			yield break;
		}

		// ｲﾝｽﾍﾟｸﾀｰから値取得
		var val08 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);

		if (val08 <= 0)
		{
			val08 = 15.0f;
		}
		
		ATK_E_TIMER = Mathf.Clamp(val08, 0.01f, 30.0f);
		
		// HP制限解除ﾊﾞﾘｱ
		StartCoroutine(ActionCaption(ATK_E_KEY_WAIT));
		
		// ﾊﾞﾘｱ発動
		m_Anim.SetTrigger(STATE_ATTACK009);
		// The barrier coroutine outlives this action, which ends after ATK_E_WAIT1.
		StartCoroutine(ActionTypeAtkE1());
		
		yield return new WaitForSeconds(ATK_E_WAIT1);
		
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		m_ActionRunning = false;
	}
	
	IEnumerator ActionTypeAtkF1()
	{
		// Same timeline as ActionTypeAtkE1, but it sets BossBarrierCount and uses the F prefab and
		// timings.
		yield return new WaitForSeconds(ATK_F_EF_TIME1);
		
		cChasePlayer.BossBarrierCount =ATK_F_TIMER;
		
		PlayAudio(SE_BARRIER);
		
		// 出撃ヘル給え
		m_BarrierObj = (GameObject)Instantiate(m_Barrier_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation );
		m_BarrierObj.transform.parent = m_ControlObject.transform;
		
		yield return new WaitForSeconds(ATK_F_TIMER);
		
		// FadeOut
		Eff_EnemyEffFade[] fades = m_BarrierObj.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade fade in fades)
		{
			fade.m_EffStop = true;
		}
		
		yield return new WaitForSeconds(ATK_F_EF_FADE);
		
		// FadeOut後で削除
		Destroy(m_BarrierObj);
		m_BarrierObj = null;
	}
	
	protected override IEnumerator ActionTypeAtkF()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_F;
		
		// Same skip rule as attack E, and it shares the same m_BarrierObj slot.
		if (m_BarrierObj != null || m_Barrier_00Org == null)
		{
			// 既にﾊﾞﾘｱを発動中でもう一回発動で失敗するのは無理なので、何もせずに待つ
			yield return new WaitForSeconds(ATK_F_WAIT0);
			
			m_NextAction = eAction.ACTION_RANDOM;
			m_ActionRunning = false;
			yield break;
		}
		
		// ｲﾝｽﾍﾟｸﾀｰから値取得
		var val09 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);

		if (val09 <= 0)
		{
			val09 = 15.0f;
		}
		
		ATK_F_TIMER = Mathf.Clamp(val09, 0.01f, 30.0f);
		
		// HP制限解除ﾊﾞﾘｱ
		StartCoroutine(ActionCaption(ATK_F_KEY_WAIT));
		
		// ﾊﾞﾘｱ発動
		m_Anim.SetTrigger(STATE_ATTACK009);
		StartCoroutine(ActionTypeAtkF1());
		
		yield return new WaitForSeconds(ATK_F_WAIT1);
		
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		m_ActionRunning = false;
	}
	
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		
		// Moves toward the Z remembered at the killing hit for one frame before the fade starts.
		MoveZ(m_LastZ, 0.5f);
		yield return 0;
		
		// ボスが黒くなって消えていく
		if (m_FadeInL_00Org != null && m_ControlObject != null)
		{
			GameObject obj1 = (GameObject)Instantiate(m_FadeInL_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation );
			obj1.transform.parent = m_ControlObject.transform;
		}
		else
		{
			if (m_FadeInL_00Org == null)
			{
				Logger.info("m_FadeInL_00Org null");
			}
			if (m_ControlObject == null)
			{
				Logger.info("m_ControlObject null");
			}
		}
		
		// Eff_EnemyFade2 components are switched to reverse and started.
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 ef in efs)
		{
			ef.reverse = true;
			ef.m_DoStart = true;
		}
		
		// Holds for 10 s, re-pinning Z toward m_LastZ every frame.
		float time1 = 10.0f;
		while(time1 > 0)
		{	
			time1 -= UnityEngine.Time.deltaTime;
			
			MoveZ(m_LastZ, 0.5f);
			
			yield return 0;
		}
		
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		m_ActionRunning = false;
	}
	
	// ジャンプアクション
	protected override IEnumerator ActionTypeJump()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_JUMP;
		
		// Sets the jump animation and holds for a fixed 1 s without moving.
		m_Anim.SetBool(STATE_JUMP, true);
		
		float time1 = 1.0f;
		while(time1 > 0)
		{
			time1 -= UnityEngine.Time.deltaTime;
			
			yield return 0;
		}
		
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		m_ActionRunning = false;
	}
	
	// キングベヒーモス行動欲求大５，６（噛みつき、尻尾攻撃、サンダー）
	void CheckRestart(ref float curTime, float deltaTime)
	{
		// Spawns the restart effect at the boss shadow when the time crosses RESTART_EF_TIME.
		// curTime carries across both loops of ActionTypeRestart, so this fires once within 0.5 s
		// + RESTART_WAIT.
		if (curTime < RESTART_EF_TIME && curTime + deltaTime >= RESTART_EF_TIME)
		{
			GameObject obj = m_MakeMap.GetBoss().GetShadow();
			if (obj != null && m_Restart_00Org != null)
			{
				restartObj = (GameObject)Instantiate(m_Restart_00Org, obj.transform.position, obj.transform.rotation );
				restartObj.transform.parent = obj.transform;	// キングの子に設定
				restartObj.transform.localScale = Vector3.one * RESTART_EF_SCALE;
			}
		}
		curTime += deltaTime;
	}
	
	// リスタート
	protected override IEnumerator ActionTypeRestart()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_RESTART;
		
		if(m_Anim != null) { m_Anim.SetBool(TR_RESTART_ENEMY, true);	}
		
		// このﾀｲﾐﾝｸﾞ以外だとリスタートで敵の前に遮蔽物がくる
		m_Z = 0;
		m_X = 0.5f;
		ResetCollision2D();
		yield return 0;

		// アウト効果
		float time1 = 0.5f;
		float curTime = 0f;
		while(time1 > 0)
		{	
			time1 -= UnityEngine.Time.deltaTime;
			
			// このﾀｲﾐﾝｸﾞ以外だとリスタートで敵の前に遮蔽物がくる
			m_Z = 0;
			m_X = 0.5f;
			ResetCollision2D();
			
			CheckRestart(ref curTime, Time.deltaTime);
			
			yield return 0;
		}
		
		// 待ち時間
		time1 = RESTART_WAIT;
		while(time1 > 0)
		{	
			time1 -= UnityEngine.Time.deltaTime;
			
			// このﾀｲﾐﾝｸﾞ以外だとリスタートで敵の前に遮蔽物がくる
			m_Z = 0;
			m_X = 0.5f;
			ResetCollision2D();
			CheckRestart(ref curTime, Time.deltaTime);
			yield return 0;
		}
		
		// 発生して移動しないｴﾌｪｸﾄだけ消える
		if (restartObj != null)
		{
			Destroy(restartObj);
			restartObj = null;
		}
		
		if(m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;		// ｱｸｼｮﾝを終わるときに予約ｱｸｼｮﾝがｾｯﾄされていたらﾗﾝﾀﾞﾑﾓｰﾄﾞに戻す
		}
		
		// strong enemies
		float dist = m_MakeMap.ChaseCamera.GetPlayerBossDistance();
		if (dist < AFTER_LIMIT_BREAK_ESCAPE)
		{
			EscapeLength = AFTER_LIMIT_BREAK_ESCAPE - dist;
		}
		
		m_ActionRunning = false;
	}
	
	public override void Update()
	{
		// Without a map nothing runs, including base.Update.
		if (m_MakeMap == null){ return; }
		
		base.Update();
		
		cChaseEnemy boss = m_MakeMap.GetBoss();
		// ギミック判定
		float h = boss.m_Signal.transform.position.y - boss.GetObject().transform.position.y;
		if (boss.Collision2D.layer == 18 && h > LAYER_Y)
		{	// 低い通常のギミック判定レイヤーを新たに作ったギミック判定レイヤーで上書きし判定の高さを変更、プレイヤーのジャンプが低いと当たらない
			boss.Collision2D.layer = 19;
		}
		else if (boss.Collision2D.layer == 19 && h < LAYER_Y)
		{	// 新たに作ったギミック判定レイヤーを低めの通常レイヤーに戻す
			boss.Collision2D.layer = 18;
		}
	}
}
