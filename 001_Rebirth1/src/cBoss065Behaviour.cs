//======================================================================================
/*!
@file	cBoss065Behaviour.cs
@brief	ボス挙動 ボス065クラス
@date	2017/02/24
@version  Unity5.5.2f1 & VisualStudio2013
*/
//======================================================================================
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;

/// <summary>
/// ボス挙動 ボス065クラス
/// </summary>
public class cBoss065Behaviour : cBossBehaviour
{
	//---------------------------------------------------
	// 定数
	//---------------------------------------------------
	
	// プレハブリソースパス
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss017_Type001/";
	
	// MAX値
	private const float LARGE_NUM = 10000.0f;
	
	// SEのリソースファイル名
	public string SE_NAME = "bo_013001";
	
	// シーリングモーション名
	public string STATE_ATTACK001 = "Attack001";
	/// <summary>
	/// Animator trigger names: action A fires Attack001, B fires Attack002 once to vanish and once
	/// to reappear, C fires Attack003 at take-off and again on landing, D fires Attack004 at its
	/// start and twice inside ActionTypeAtkD2, and E fires Attack005 before and after its passes.
	/// </summary>
	public string STATE_ATTACK002 = "Attack002";
	public string STATE_ATTACK003 = "Attack003";
	public string STATE_ATTACK004 = "Attack004";
	public string STATE_ATTACK005 = "Attack005";
	
	// SE名
	public string SE_SWORD_HIT			= "se_sword_hit_02";		// 剣ヒットSE
	public string SE_WIDE_WING			= "se_chase_phoenix_wide_wing";		// 広域攻撃SE
	public string SE_WIDE_RUSH			= "se_chase_phoenix_rush";		// 広域攻撃突進SE
	public string SE_DIVE				= "se_chase_phoenix_dive";		// 急降下飛翔SE
	public string SE_RUMBLE_LOOP		= "se_chase_phoenix_rumble_loop";		// 急降下飛翔での地響きSE
	public string SE_FLYOUT				= "se_chase_phoenix_flyout";		// 急降下飛翔脱出SE
	public string SE_MAGMA				= "se_chase_phoenix_magma";		// 急降下飛翔地面破裂SE
	public string SE_PILLAR				= "se_chase_phoenix_pillar";		// 急降下飛翔主砲チャージループSE
	/// <summary>
	/// Played by ActionTypeAtkC3 in the same step that spawns the explosion effect.
	/// </summary>
	public string SE_EXPLOSION			= "se_chase_phoenix_explosion";		// 急降下飛翔主砲SE
	/// <summary>
	/// Played by CheckAtkC only when the warning marker under the player was created successfully.
	/// </summary>
	public string SE_ATK_SIGN			= "se_chase_phoenix_atk_sign";		// ロックオンSE
	/// <summary>
	/// Played once, as action C begins its glide toward the position locked by the warning marker.
	/// </summary>
	public string SE_SWOOP				= "se_chase_phoenix_swoop";		// 関羽斬降下SE
	/// <summary>
	/// Played by ActionTypeAtkC1 right after the slash effect is attached to the control object.
	/// </summary>
	public string SE_CLAW				= "se_chase_phoenix_claw";		// 関羽斬斬撃SE
	public string SE_CHARGE				= "se_chase_phoenix_charge";		// レーザー発射前チャージSE
	public string SE_LASER_LOOP			= "se_chase_phoenix_laser_loop";		// レーザーループSE
	public string SE_FIRE_BREATH_LOOP	= "se_chase_phoenix_fire_breath_loop";		// 火炎放射ループSE
	public string SE_FLAME				= "se_chase_phoenix_flame";		// カーテンレーザーSE
	
	// 各アクションのアニメーションID
	private string STATE_ATTACK101		= "close_attack001";		// 攻撃１
	/// <summary>
	/// Set as an Animator bool, not a trigger, by ExecDamage when the damage leaves no HP.
	/// </summary>
	public string STATE_DEATH			= "death";			// 死亡
	/// <summary>
	/// Copied into TR_RESTART_ENEMY in Start before base.Start runs.
	/// </summary>
	public string STATE_RESTART			= "chase_restart_enemy";	// 死亡からの再スタート
	/// <summary>
	/// Set only while IsActionMove or IsChanceTime holds, so a hit taken during other phases of an
	/// attack leaves that attack's animation alone.
	/// </summary>
	public string STATE_DAMAGE			= "damage";			// ダメージ
	
	// 共通定数
	public float WALL_ATTACK_RADIUS	= 1.0f;		// 画面を超える攻撃の見た目幅
	public float WALL_ATTACK_LIMIT;				// 画面を超える攻撃の判定限界
	/// <summary>
	/// Passed to ActionWaitZ as the first step of every attack from A to F.
	/// </summary>
	public float ACTION_WAIT		= 0.5f;	// 行動後の登場待機
	
	// A 広域攻撃
	public float ATK_A_WAIT0		= 0.5f;			// 攻撃前待機ローカルカメラ戻る時間
	public float ATK_A_WAIT1		= 1.5f;			// 攻撃前待機
	/// <summary>
	/// Rush length in scaled time: the rush loop subtracts Time.deltaTime * ATK_A_RUSH_SPEED, so
	/// with the stage default speed of 7 these 14 units pass in 2 real seconds.
	/// </summary>
	public float ATK_A_WAIT2		= 14.0f;		// 突進
	public float ATK_A_WAIT3		= 1.0f;			// 攻撃後待機
	/// <summary>
	/// Length of the closing phase after the rush; replaced on each run by BOSSVAR_002 clamped to
	/// 0.1–10.
	/// </summary>
	public float ATK_A_WAIT4		= 3.0f;			// プレイヤー攻撃後待機
	public float ATK_A_WAIT5		= 0.3f;			// アクション終了前カメラ戻し時間
	public float ATK_A_POS_SPD1		= 1.0f;			// 移動スピード
	/// <summary>
	/// Z target handed to ActionMoveZ before action A's approach loop starts.
	/// </summary>
	public float ATK_A_POS_Z1		= 90.0f;		// Z位置
	/// <summary>
	/// Offset ahead of the player Z that the approach loop eases toward; recomputed every frame so
	/// the target follows the player.
	/// </summary>
	public float ATK_A_POS_Z2		= 90.0f;		// Z位置
	/// <summary>
	/// Negative offset: during the rush and the hold after it the boss is driven toward 50 units
	/// behind the player Z.
	/// </summary>
	public float ATK_A_POS_Z3		= -50.0f;		// Z位置
	/// <summary>
	/// Offset ahead of the player held during the closing phase of action A.
	/// </summary>
	public float ATK_A_POS_Z4		= 5.0f;			// Z位置
	/// <summary>
	/// Timeline time at which CheckAtkA spawns the rush effect. When negative, curTime starts 0.01
	/// below it (-0.26 here), so the effect appears on the first frame and Attack001 follows when
	/// curTime crosses 0; when positive, Attack001 is fired up front and curTime starts at 0, so
	/// the crossing-zero trigger never fires.
	/// </summary>
	public float ATK_A_EF_TIME		= -0.25f;		// エフェクト生成時間
	public float ATK_A_EF_END		= 3.94f;		// エフェクト消去時間
	public float ATK_A_EF_SCALE		= 1.0f;			// エフェクトスケール
	public float ATK_A_SE_TIME		= 1.0f;			// 斬撃SE生成時間
	/// <summary>
	/// Overwritten on each run from BOSSVAR_001 clamped to 0.1–20; it scales only the rush loop's
	/// clock.
	/// </summary>
	public float ATK_A_RUSH_SPEED	= 2.0f;			// 突進速度
	/// <summary>
	/// Timeline time at which CheckAtkA shows the action guide.
	/// </summary>
	public float ATK_A_TUTORIAL		= 2.0f;			// チュートリアル攻撃終了時間
	public eActionGuide ATK_A_TUTORIAL_MARK = eActionGuide.SLIDE;	// チュートリアルメッセージ
	/// <summary>
	/// Timeline time at which CheckAtkA calls SetWind.
	/// </summary>
	public float ATK_A_WIND_WAIT1	= 0.1F;			// 風発生時間
	/// <summary>
	/// Trailing wait in ActionTypeAtkAEnd after the rush effect is destroyed.
	/// </summary>
	public float ATK_A_WIND_WAIT2	= 0.4F;			// エフェクト消去時間
	/// <summary>
	/// Percent chance passed through GetPlayerIllRate and compared with a 0–100 roll; overwritten
	/// on each run from BOSSVAR_003.
	/// </summary>
	public float ATK_A_SLIP_RATE	= 70.0f;		// プレイヤー状態異常発生確率
	public float ATK_A_SLIP_TIME	= 10.0f;		// プレイヤー状態異常持続時間
	/// <summary>
	/// Interval handed to cChasePlayer.SetIllInterval for ill slot 1 when the burn roll succeeds.
	/// </summary>
	public float ATK_A_SLIP_INTERVAL= 1.50f;		// プレイヤー状態異常間隔
	public float ATK_A_SLIP_DAMAGE	= 100.0f;		// プレイヤー状態異常ダメージ量
	/// <summary>
	/// First argument to WaitForRun; ATK_A_START_WAIT2 is the second.
	/// </summary>
	public float ATK_A_START_WAIT1	= 3.0f;			// アクション入り待機
	public float ATK_A_START_WAIT2	= 2.0f;			// アクション入り待機
	
	// B 正面からの巨大火球
	public float ATK_B_WAIT1		= 0.95f;		// 攻撃前待機
	/// <summary>
	/// Wait after the dodge judgment and the charge effect swap, before the reappear animation.
	/// </summary>
	public float ATK_B_WAIT2		= 1.0f;			// 攻撃後待機
	/// <summary>
	/// Wait after the reappear trigger before the second charge effect is destroyed and
	/// ActionTypeAtkB2 finishes.
	/// </summary>
	public float ATK_B_WAIT3		= 1.0f;			// 攻撃後隠れている時間
	/// <summary>
	/// Duration of ActionAimRecover after the fireballs; replaced by BOSSVAR_047 clamped to
	/// 0.01–10.
	/// </summary>
	public float ATK_B_WAIT4		= 1.00f;		// アクション終了前リカバー時間
	/// <summary>
	/// Delay before ActionTypeAtkB3 flips the cChaseWillRender flags, used both for vanishing and
	/// for reappearing.
	/// </summary>
	public float ATK_B_VIS1			= 1.0f;			// 隠れる時間
	public float ATK_B_VIS2			= 1.0f;			// 破壊アニメ前待機
	/// <summary>
	/// Z target handed to ActionMoveZ before the fireballs start.
	/// </summary>
	public float ATK_B_POS_Z1		= 23.0f;		// Z位置
	/// <summary>
	/// Half width of the fireball grid: columns are spread evenly from -2.5 to 2.5 in X.
	/// </summary>
	public float ATK_B_EF_X2		= 2.5f;			// X幅
	/// <summary>
	/// Near edge of the grid in Z; rows spread evenly from here to ATK_B_EF_Z2, or sit at the
	/// midpoint when there is only one row.
	/// </summary>
	public float ATK_B_EF_Z1		= 12.0f;		// Z開始
	public float ATK_B_EF_Z2		= 28.0f;		// Z終了
	/// <summary>
	/// Copied into SHADOW_SIZE_A and SHADOW_SIZE_B of each fireball before EntryDirect.
	/// </summary>
	public float ATK_B_SHADOW_A		= 0.1f;			// 影サイズ
	public float ATK_B_SHADOW_B		= 5.0f;			// 影サイズ
	/// <summary>
	/// Cell width is ATK_B_EF_RANGE * ATK_B_GAP_X and cell depth ATK_B_EF_RANGE * ATK_B_GAP_Z; the
	/// grid counts are the spans divided by these, truncated, with a floor of 1.
	/// </summary>
	public float ATK_B_GAP_X		= 1.0f;			// 火球同士のX間隔比率
	public float ATK_B_GAP_Z		= 5.0f;			// 火球同士のZ間隔比率
	/// <summary>
	/// Wait after the charge effect spawns before the vanish animation.
	/// </summary>
	public float ATK_B_EF_WAIT1		= 0.95f;		// 火球生成開始時間
	/// <summary>
	/// Wait after the vanish animation before the first fireball spawns.
	/// </summary>
	public float ATK_B_EF_WAIT1B	= 1.50f;		// 火球生成開始時間
	/// <summary>
	/// Fall time given to each fireball and the base of the wait after spawning; replaced by
	/// BOSSVAR_007 clamped to 0.01–10.
	/// </summary>
	public float ATK_B_EF_WAIT2		= 2.0f;			// 火球落下時間
	/// <summary>
	/// Fireball count, replaced by BOSSVAR_008 clamped to 1–5; also the length of the rockPos
	/// array.
	/// </summary>
	public int ATK_B_EF_NUM			= 3;			// 火球生成数
	/// <summary>
	/// Pause between fireball spawns; none follows the last one.
	/// </summary>
	public float ATK_B_EF_INTERVAL	= 0.7f;			// 火球生成間隔時間
	/// <summary>
	/// Multiplied with ATK_B_EF_SCALE to give the scale passed to each fireball.
	/// </summary>
	public float ATK_B_EF_SCALE0	= 1.0f;			// 火球スケール
	public float ATK_B_EF_SCALE		= 1.0f;			// 火球スケール
	/// <summary>
	/// Grid cell size in enemy-size units; replaced by BOSSVAR_010 clamped to 0.1–30, so larger
	/// values give fewer cells.
	/// </summary>
	public float ATK_B_EF_RANGE		= 1.0f;			// 火球ランダム範囲（敵サイズ単位）
	/// <summary>
	/// Delay before ActionTypeAtkB1 shows the action guide, counted from the start of
	/// ActionTypeAtkB2.
	/// </summary>
	public float ATK_B_TUTORIAL		= 1.1f;			// チュートリアル攻撃終了時間
	public eActionGuide ATK_B_TUTORIAL_MARK = eActionGuide.MOVE;	// チュートリアルメッセージ
	public float ATK_B_COLLISION_SCALE	= 4.5f;			// 当たり判定スケール
	public float ATK_B_COLLISION_RADIUS	= 0.5f;			// デバッグ表示
	/// <summary>
	/// Dodge threshold: a closest distance above it counts as an ordinary dodge, one in (0,
	/// ATK_B_COOL] as a nice dodge, and 0 (a hit) as neither.
	/// </summary>
	public float ATK_B_COOL			= 3.0f;			// どの距離でかわしたことにするか
	public float ATK_B_JUDGE_TIME	= 2.0f;			// 避け判定時間
	/// <summary>
	/// Delay in ActionTypeAtkB4 before m_MakeMap.BossCamera is set to ATK_B_DOSIN_WAIT.
	/// </summary>
	public float ATK_B_DOSIN_TIME	= 1.00f;		// アニメ終了時間
	public float ATK_B_DOSIN_WAIT	= 1.00f;		// 揺れ終了までの待ち時間
	public float ATK_B_SLIP_RATE	= 70.0f;		// プレイヤー状態異常発生確率
	public float ATK_B_SLIP_TIME	= 10.0f;		// プレイヤー状態異常持続時間
	public float ATK_B_SLIP_INTERVAL= 10.00f;		// プレイヤー状態異常間隔
	public float ATK_B_SLIP_DAMAGE	= 100.0f;		// プレイヤー状態異常ダメージ量
	public float ATK_B_START_WAIT1	= 3.0f;			// アクション入り待機
	public float ATK_B_START_WAIT2	= 2.0f;			// アクション入り待機
	
	// C 突進＋急滑空からの闘気拡散
	public float ATK_C_WAIT1		= 0.43f;		// 攻撃前待機
	/// <summary>
	/// Climb phase: Y eases to ATK_C_POS_Y2 while Z keeps its gap from the player.
	/// </summary>
	public float ATK_C_WAIT2		= 0.5f;			// 攻撃後待機
	/// <summary>
	/// Hover time, replaced by BOSSVAR_015 clamped to 0.1–10; it also lengthens the marker lifetime
	/// and moves the tutorial time.
	/// </summary>
	public float ATK_C_WAIT3		= 0.9f;			// 攻撃後隠れている時間
	/// <summary>
	/// Base glide time, divided by ATK_C_SPEED: 0.5 / 1.0 gives a 0.5 s glide with stage defaults.
	/// </summary>
	public float ATK_C_WAIT4		= 0.5f;			// 攻撃後滑空
	/// <summary>
	/// Landing hold after the glide, replaced by BOSSVAR_017 clamped to 0.1–10.
	/// </summary>
	public float ATK_C_WAIT5		= 0.4f;			// アクション終了前プレイヤー位置戻り
	public float ATK_C_WAIT6		= -0.8f;		// アクション終了前カメラ状態戻る（調整用）
	/// <summary>
	/// Duration of ActionAimRecover at the end of action C.
	/// </summary>
	public float ATK_C_WAIT7		= 0.3f;			// アクション終了前リカバー時間
	/// <summary>
	/// Replaced by BOSSVAR_016 clamped to 0.1–20 and multiplied by 0.1, so the stage default of 10
	/// gives 1.0 and 20 halves the glide time.
	/// </summary>
	public float ATK_C_SPEED		= 1.0f;			// 滑空する時間の係数
	/// <summary>
	/// The product ATK_C_EF_SCALE0 * ATK_C_EF_SCALE sizes the warning marker and the explosion's
	/// control transform; together with ATK_C_EF_SCALE1 it also gives the radius subtracted in the
	/// slash dodge judgment.
	/// </summary>
	public float ATK_C_EF_SCALE0	= 1.0f;			// 火球スケール
	public float ATK_C_EF_SCALE1	= 0.5f;			// 爆破エフェクトスケール
	public float ATK_C_EF_SCALE		= 1.0f;			// 火球スケール
	/// <summary>
	/// Timeline time at which CheckAtkC calls SetWind.
	/// </summary>
	public float ATK_C_WIND_WAIT	= 0.15f;		// 攻撃前待機
	/// <summary>
	/// Added to the glide duration to time a second wind, 0.2 s before the glide ends.
	/// </summary>
	public float ATK_C_WIND_LAND	= -0.2f;		// 滑り終わる少し前
	public float ATK_C_POS_Z1		= 30.0f;		// Z位置
	/// <summary>
	/// Height reached at the end of the climb phase; the glide then eases Y back to 0.
	/// </summary>
	public float ATK_C_POS_Y2		= 18.0f;		// Y位置
	public float ATK_C_POS_Z2		= 50.0f;		// Z位置
	/// <summary>
	/// Y at which the warning marker is placed under the locked player position.
	/// </summary>
	public float ATK_C_MARK_Y		= 0.1f;			// マーク表示位置
	/// <summary>
	/// Timeline time at which CheckAtkC locks the player position and places the warning marker.
	/// </summary>
	public float ATK_C_MARK_WAIT	= 1.0f;			// マーク表示遅れ
	/// <summary>
	/// When the remaining glide time crosses this value, the slash and the delayed explosion
	/// coroutines start.
	/// </summary>
	public float ATK_C_EF_ZAN		= 0.1f;			// 残像生成時間
	/// <summary>
	/// Delay between the slash and the explosion in ActionTypeAtkC3.
	/// </summary>
	public float ATK_C_EXP_TIME		= 0.3f;			// 斬撃エフェクト生成遅れ
	/// <summary>
	/// Offset added to the summed phase times to give ATK_C_TUTORIAL2: 0.43 + 0.5 + 2.0 + 0.5 - 2.0
	/// = 1.43 s with stage defaults.
	/// </summary>
	public float ATK_C_TUTORIAL		= -2.0f;		// チュートリアル攻撃終了時間
	public eActionGuide ATK_C_TUTORIAL_MARK = eActionGuide.MOVE;	// チュートリアルメッセージ
	/// <summary>
	/// Timeline time of action C's guide, recomputed on each run and forced to 0.02 when the sum is
	/// not positive.
	/// </summary>
	private float ATK_C_TUTORIAL2	= 0.5f;			// チュートリアル攻撃終了時間
	/// <summary>
	/// Has no initializer, so it adds 0 to the marker lifetime unless given a value; with stage
	/// defaults the lifetime is 0.43 + 0.5 + 2.0 + 0.5 + 0 - 1.0 = 2.43 s, lasting from placement
	/// to about the end of the glide.
	/// </summary>
	public float ATK_C_LIFE_TIME1;					// 警告の寿命
	public float ATK_C_LIFE_TIME2	= 1.00f;		// 警告の寿命
	public float ATK_C_LIFE_TIME3	= 0.166666f;	// 警告の寿命
	/// <summary>
	/// Seconds the slash effect stays and the slash dodge judgment runs, cut short on death.
	/// </summary>
	public float ATK_C_SLASH_LIFE	= 0.9f;			// 関羽斬寿命
	/// <summary>
	/// Seconds the explosion effect with its attack info stays before being destroyed, cut short on
	/// death.
	/// </summary>
	public float ATK_C_EXPLOSION_LIFE= 0.9f;		// 闘気爆発の判定有効寿命
	/// <summary>
	/// Dodge threshold applied to the closest slash distance after the effect radius is subtracted.
	/// </summary>
	public float ATK_C_COOL			= 3.00f;		// どの距離でかわしたことにするか
	/// <summary>
	/// Easing for Y during the climb.
	/// </summary>
	public cChaseInterpolate.EaseType ATK_C_EASE1 = cChaseInterpolate.EaseType.EaseOutQuad;	// 上昇時のイージング調整
	/// <summary>
	/// Easing for X, Y and Z during the glide.
	/// </summary>
	public cChaseInterpolate.EaseType ATK_C_EASE2 = cChaseInterpolate.EaseType.EaseOutQuad;	// 移動時のイージング調整
	public cChaseInterpolate.EaseType ATK_C_EASE3 = cChaseInterpolate.EaseType.EaseInOutQuad;	// 着地時のイージング調整
	public float ATK_C_SLIP_RATE	= 70.0f;		// プレイヤー状態異常発生確率
	public float ATK_C_SLIP_TIME	= 10.0f;		// プレイヤー状態異常持続時間
	public float ATK_C_SLIP_INTERVAL=10.00f;		// プレイヤー状態異常間隔
	public float ATK_C_SLIP_DAMAGE	= 100.0f;		// プレイヤー状態異常ダメージ量
	public float ATK_C_START_WAIT1	= 3.0f;			// アクション入り待機
	public float ATK_C_START_WAIT2	= 2.0f;			// アクション入り待機
	
	// D 前方への２連続大レーザー
	public float ATK_D_KEY_WAIT		= 0.4f;			// 攻撃前待機２
	/// <summary>
	/// Length of the first timeline phase; on each run it becomes at least ATK_D_EF2_WAIT +
	/// ATK_D_EF2_END, 6.4 + 2 = 8.4 s with stage defaults.
	/// </summary>
	public float ATK_D_WAIT1		= 1.0f;			// 攻撃前待機１
	/// <summary>
	/// Second timeline phase, during which CheckAtkD keeps running so late events can still fire.
	/// </summary>
	public float ATK_D_WAIT2		= 1.5f;			// 攻撃前待機２
	/// <summary>
	/// Duration of ActionAimRecover at the end of action D.
	/// </summary>
	public float ATK_D_WAIT3		= 0.3f;			// 攻撃終了待機時間
	/// <summary>
	/// Timeline time at which CheckAtkD starts the first laser, ActionTypeAtkD0.
	/// </summary>
	public float ATK_D_EF_WAIT		= 1.0f;			// 溜め発生時間
	/// <summary>
	/// Lifetime of the first laser before it fades, replaced by BOSSVAR_023 clamped to 0.1–10
	/// (stage default 5).
	/// </summary>
	public float ATK_D_EF_END		= 2.0f;			// 溜め終了時間
	/// <summary>
	/// Timeline time at which CheckAtkD starts the second laser, ActionTypeAtkD1.
	/// </summary>
	public float ATK_D_EF1_WAIT		= 1.5f;			// ビーム発生時間
	public float ATK_D_EF1_END		= 4.25f;		// ビーム終了時間
	/// <summary>
	/// Delay inside ActionTypeAtkD2 between its animation trigger and the beam; subtracting it from
	/// ATK_D_EF2_WAIT makes the beam appear when the second laser's lifetime ends.
	/// </summary>
	public float ATK_D_EF2_WAIT0	= 0.1f;			// レーザー発射遅れ
	/// <summary>
	/// Recomputed as ATK_D_EF1_WAIT + lifetime - ATK_D_EF2_WAIT0: 1.5 + 5 - 0.1 = 6.4 with stage
	/// defaults, so the beam itself spawns at 6.5.
	/// </summary>
	public float ATK_D_EF2_WAIT		= 2.9f;			// レーザー発射時間
	/// <summary>
	/// Length of the beam's sweep, replaced by BOSSVAR_024 clamped to 0.1–10.
	/// </summary>
	public float ATK_D_EF2_END		= 4.5f;			// レーザー終了時間
	/// <summary>
	/// FadeLaser runs once the remaining sweep time drops below this.
	/// </summary>
	public float ATK_D_EF2_FADE		= 0.4f;			// レーザー消え時間
	/// <summary>
	/// Seconds at the start of the sweep during which no distance or burn check runs.
	/// </summary>
	public float ATK_D_EF2_HIT_WAIT	= 0.1f;			// レーザー最初の当たり判定カット
	public float ATK_D_POS_SPD		= 0.3f;			// 移動スピード
	/// <summary>
	/// Z target for ActionMoveZ and the gap ahead of the player held throughout action D.
	/// </summary>
	public float ATK_D_POS_Z		= 50.0f;		// Z位置
	/// <summary>
	/// Total yaw of the beam's sweep, replaced by BOSSVAR_025 clamped to 0.1–90; its sign is chosen
	/// from the side the player is on.
	/// </summary>
	public float ATK_D_ROT_DEGREE	= 60.0f;		// レーザー旋回する角度
	/// <summary>
	/// Dodge threshold on the smallest lateral distance seen during the sweep.
	/// </summary>
	public float ATK_D_COOL			= 2.00f;		// どの距離でかわしたことにするか
	/// <summary>
	/// Timeline time of action D's guide, recomputed as ATK_D_EF_WAIT + lifetime + ATK_D_TUTORIAL:
	/// 1 + 5 - 0.5 = 5.5 s with stage defaults.
	/// </summary>
	private float ATK_D_TUTORIAL1	= 3.0f;			// チュートリアル攻撃終了時間
	public float ATK_D_TUTORIAL		= -0.5f;		// チュートリアル攻撃終了時間
	public eActionGuide ATK_D_TUTORIAL_MARK = eActionGuide.SLIDE;	// チュートリアルメッセージ
	public float ATK_D_SLIP_RATE	= 70.0f;		// プレイヤー状態異常発生確率
	public float ATK_D_SLIP_TIME	= 10.0f;		// プレイヤー状態異常持続時間
	public float ATK_D_SLIP_INTERVAL= 10.00f;		// プレイヤー状態異常間隔
	public float ATK_D_SLIP_DAMAGE	= 100.0f;		// プレイヤー状態異常ダメージ量
	public float ATK_D_START_WAIT1	= 3.0f;			// アクション入り待機
	public float ATK_D_START_WAIT2	= 2.0f;			// アクション入り待機
	
	// E 前方からの左右対称２連続攻撃
	public float ATK_E_WAIT0A		= 0.5f;			// 攻撃前待機Z移動
	/// <summary>
	/// Height hold: Y is pinned to ATK_E_POS1.y for this long before the passes begin.
	/// </summary>
	public float ATK_E_WAIT0B		= 0.5f;			// 攻撃前待機XY移動
	public float ATK_E_WAIT1		= 1.0f;			// 攻撃前待機
	/// <summary>
	/// Duration of each pass from ATK_E_POS1 to ATK_E_POS2.
	/// </summary>
	public float ATK_E_WAIT1A		= 1.0f;			// 攻撃前待機
	/// <summary>
	/// Duration of the quarter turn from ATK_E_POS2 to ATK_E_POS3 after each pass.
	/// </summary>
	public float ATK_E_WAIT1B		= 1.0f;			// 攻撃前待機
	/// <summary>
	/// Hold at ATK_E_POS4 after the passes.
	/// </summary>
	public float ATK_E_WAIT2		= 0.5f;			// 攻撃後待機
	/// <summary>
	/// Duration of the closing ActionAimRecover, replaced by BOSSVAR_033 clamped to 0.01–5.
	/// </summary>
	public float ATK_E_WAIT3		= 3.0f;			// プレイヤー攻撃後待機
	/// <summary>
	/// Number of passes, replaced by BOSSVAR_030 clamped to 1–5; passes alternate sides.
	/// </summary>
	public int ATK_E_NUM			= 2;			// 火球生成数
	/// <summary>
	/// Pause between passes, with none after the last.
	/// </summary>
	public float ATK_E_INTERVAL		= 1.5f;			// 火球生成間隔
	/// <summary>
	/// Fireball speed is ATK_E_SPEED0 * ATK_E_SPEED: 3 * 7 = 21 with stage defaults.
	/// </summary>
	public float ATK_E_SPEED0		= 3.0f;			// 発射速度
	public float ATK_E_SPEED		= 7.0f;			// 発射速度
	/// <summary>
	/// Start of each pass; X is negated on side 0.
	/// </summary>
	public Vector3 ATK_E_POS1		= new Vector3(5.0f, 20.0f, 50.0f);	// ファイアボール発射開始位置
	/// <summary>
	/// End of each pass; X is negated on side 0.
	/// </summary>
	public Vector3 ATK_E_POS2		= new Vector3(0.0f, 0.0f, 10.0f);	// ファイアボール発射最終位置
	/// <summary>
	/// End of the quarter turn; X is negated on side 0.
	/// </summary>
	public Vector3 ATK_E_POS3		= new Vector3(-5.0f, 20.0f, -10.0f);	// ファイアボール発射待機位置
	/// <summary>
	/// X and Y are set to this directly after the passes, and Z holds this gap ahead of the player.
	/// </summary>
	public Vector3 ATK_E_POS4		= new Vector3(0.0f, 0.0f, 20.0f);	// 攻撃後待機位置
	public float ATK_E_POS_Z1		= 50.0f;			// 開始位置Z
	public float ATK_E_POS_X		= 5.0f;			// 開始位置X
	/// <summary>
	/// Head yaw set at the start of each pass, negated on side 0.
	/// </summary>
	public float ATK_E_YDEG			= 15.0f;		// 頭部Y回転度数
	/// <summary>
	/// Delay in ActionTypeAtkE1 before the ground fire effect spawns on the head.
	/// </summary>
	public float ATK_E_EF_WAIT1		= 1.0f;			// エフェクト生成時間
	/// <summary>
	/// Firing window measured from the ground fire spawn; the part after ATK_E_EF_WAIT1A is when
	/// fireballs launch.
	/// </summary>
	public float ATK_E_EF_WAIT2		= 1.0f;			// エフェクト消去時間
	/// <summary>
	/// Delay before ActionTypeAtkE2 calls SetWind.
	/// </summary>
	public float ATK_E_EF_WAIT3		= 0.1f;			// エフェクト消去時間
	/// <summary>
	/// Delay after the ground fire spawns before the first fireball.
	/// </summary>
	public float ATK_E_EF_WAIT1A	= 0.1f;			// 発射開始時間
	/// <summary>
	/// Spacing between fireballs: with a 0.9 s window and 0.5 s spacing, two fireballs launch per
	/// pass at a steady frame rate.
	/// </summary>
	public float ATK_E_EF_INTERVAL	= 0.5f;			// 発射間隔時間
	/// <summary>
	/// Launch offset from the boss; X is negated when m_Atk_side is not 0.
	/// </summary>
	public Vector3 ATK_E_EF_POS		= new Vector3(1.0f, 0.0f, 20.0f);						// 発射位置
	public float ATK_E_TUTORIAL		= -0.5f;		// チュートリアル攻撃終了時間
	public eActionGuide ATK_E_TUTORIAL_MARK;		// チュートリアルメッセージ
	public float ATK_E_SLIP_RATE	= 70.0f;		// プレイヤー状態異常発生確率
	public float ATK_E_SLIP_TIME	= 10.0f;		// プレイヤー状態異常持続時間
	public float ATK_E_SLIP_INTERVAL= 10.00f;		// プレイヤー状態異常間隔
	public float ATK_E_SLIP_DAMAGE	= 100.0f;		// プレイヤー状態異常ダメージ量
	public cChaseInterpolate.EaseType ATK_E_EASE1 = cChaseInterpolate.EaseType.EaseOutQuad;	// 上昇時のイージング調整
	public cChaseInterpolate.EaseType ATK_E_EASE2 = cChaseInterpolate.EaseType.EaseInQuad;	// 位置１時のイージング調整
	public cChaseInterpolate.EaseType ATK_E_EASE3 = cChaseInterpolate.EaseType.EaseInQuad;	// 位置２時のイージング調整
	public cChaseInterpolate.EaseType ATK_E_EASE2Y= cChaseInterpolate.EaseType.EaseInQuad;	// 位置１時のイージング調整
	public cChaseInterpolate.EaseType ATK_E_EASE3Y= cChaseInterpolate.EaseType.EaseInQuad;	// 位置２時のイージング調整
	/// <summary>
	/// Dodge threshold applied to m_DistanceMin after all of action E's fireballs are gone.
	/// </summary>
	public float ATK_E_COOL			= 3.00f;		// どの距離でかわしたことにするか
	public float ATK_E_START_WAIT1	= 3.0f;			// アクション入り待機
	public float ATK_E_START_WAIT2	= 2.0f;			// アクション入り待機
	
	// F 前方から配下の召喚
	public float ATK_F_WAIT1		= 1.0f;			// 攻撃前待機
	/// <summary>
	/// Z target for ActionMoveZ before summoning.
	/// </summary>
	public float ATK_F_POS_Z		= 50.0f;		// Z位置
	/// <summary>
	/// Enemies whose m_EnemyId equals this are counted as living servants.
	/// </summary>
	public int	ATK_F_SERVANT_ID	= 58;			// 配下ID
	public cChaseItem.eItemKind	ATK_F_SERVANT_KIND	= cChaseItem.eItemKind.ENEMY_058_01;	// 召喚配下種類
	/// <summary>
	/// Servant count, replaced by BOSSVAR_038 clamped to 1–10.
	/// </summary>
	public int ATK_F_SERVANT_NUM	= 3;			// 配下生成数
	/// <summary>
	/// Wait after each spawn in ActionTypeAtkF1, including the last.
	/// </summary>
	public float ATK_F_SERVANT_INTERVAL	= 1.5f;		// 配下生成間隔
	/// <summary>
	/// Passed to each servant in hundredths in tbl[1]: 2.0 becomes 200.
	/// </summary>
	public float ATK_F_SERVANT_WAIT1	= 2.0f;		// 配下召喚前待機
	/// <summary>
	/// Passed in tenths in tbl[2]: 10 becomes 100.
	/// </summary>
	public float ATK_F_SERVANT_SPEED	= 10.0f;	// 配下移動速度
	public float ATK_F_SERVANT_WAIT2	= 2.0f;		// 配下召喚後待機
	public float ATK_F_SLIP_RATE	= 70.0f;		// プレイヤー状態異常発生確率
	public float ATK_F_SLIP_TIME	= 10.0f;		// プレイヤー状態異常持続時間
	public float ATK_F_SLIP_INTERVAL= 10.00f;		// プレイヤー状態異常間隔
	public float ATK_F_SLIP_DAMAGE	= 100.0f;		// プレイヤー状態異常ダメージ量
	public float ATK_F_TUTORIAL		= -0.5f;		// チュートリアル攻撃終了時間
	public eActionGuide ATK_F_TUTORIAL_MARK = eActionGuide.MOVE;	// チュートリアルメッセージ
	/// <summary>
	/// Dodge threshold on the closest servant distance.
	/// </summary>
	public float ATK_F_COOL			= 2.0f;			// どの距離でかわしたことにするか
	/// <summary>
	/// A servant's X offset from the boss is random between ATK_F_EF_X1 and ATK_F_EF_X2 with a
	/// random sign, then the result is clamped to plus or minus ATK_F_EF_MAX_X.
	/// </summary>
	public float ATK_F_EF_X1		= 1.0f;			// イージング価係数
	public float ATK_F_EF_X2		= 2.0f;			// イージング価係数
	public float ATK_F_EF_MAX_X		= 2.6f;			// イージング価係数
	public float ATK_F_START_WAIT1	= 3.0f;			// アクション入り待機
	public float ATK_F_START_WAIT2	= 2.0f;			// アクション入り待機
	
	// エフェクトプレハブのオリジナル
	private static GameObject m_Attack_00Org				= null;	// 攻撃０
	private static GameObject m_FireHole_00Org			= null;	// 巨大火球エフェクト原紙
	private static GameObject m_FireHole_01Org			= null;	// 巨大火球エフェクト原紙
	private static GameObject m_Mark_00Org				= null;	// ビーム用レーザー予告
	private static GameObject m_ExplosionSlash_00Org		= null;	// 閃光斬プレハブオリジナル
	private static GameObject m_Explosion_00Org			= null;	// 主砲プレハブオリジナル
	private static GameObject m_FireLaser_00Org			= null;	// 火炎放射プレハブオリジナル
	private static GameObject m_FireLaser_01Org			= null;	// 火炎放射プレハブオリジナル
	private static GameObject m_FireLaser_02Org			= null;	// 火炎放射プレハブオリジナル
	private static GameObject m_GroundFire_00Org			= null;	// 火炎放射プレハブオリジナル
	private static GameObject m_Searchlight_00Org		= null;	// サーチライトプレハブオリジナル
	private static GameObject m_Searchlight_01Org		= null;	// サーチライトプレハブオリジナル
	private GameObject m_Wind_Obj						= null;	// 風エフェクト
	public float AIM_RATE							= 0.7f;	// 視点への反映割合
	
	// リソース読み込み済みフラグ
	private static bool m_Loaded = false;
	
	// ControlObj
	private GameObject	m_ControlObject			= null;
	
	// 向き履歴
	private float m_LastZ						= 0.0f;
	/// <summary>
	/// Current yaw of the control object in degrees; written by Update, the aim coroutines, the
	/// action C marker, the action E passes and the action D sweep, and read as the start point of
	/// each.
	/// </summary>
	private float m_LastYdeg					= -180.0f;
	
	// 視線指定
	private float m_AimRate						= 1.0f;
	
	// SEオブジェクトオリジナル
	private static GameObject m_SeObjOrg					= null;	// SEオブジェクトオリジナル
	
	// プレイヤー位置
	float	m_TargetX;
	/// <summary>
	/// Player position locked by CheckAtkC when the warning marker is placed; the glide of action C
	/// ends there.
	/// </summary>
	float	m_TargetZ;

	// プレイヤーとの距離を保存する
	private float	m_DistanceMin = LARGE_NUM;
	/// <summary>
	/// Closest distance recorded during a dodge judgment; LARGE_NUM means none yet and 0 marks a
	/// hit. Actions B and E reset it before firing and judge it once m_BulletNum is back to 0;
	/// ActionTypeAtkC1 writes it itself.
	/// </summary>
	public float	DistanceMin { set { m_DistanceMin = value; } get { return m_DistanceMin; } }

	// 竜巻数
	int		m_TornadeNum = 0;
	
	// キャンセルフラグ
	bool	m_CancelAttack = false;
	
	// 火球数
	public int	m_BulletNum = 0;
	
	// プレイヤーに向ける頭部
	public GameObject	m_HeadPosObj;
	
	// 衝撃波の原紙
	private GameObject	rushEffect	= null;
	
	// D０１行動が終わったか
	private bool m_ActionNA1done = false;
	
	// 攻撃の左右
	private int atkB_side;
	/// <summary>
	/// Side of the current action E pass: (atkB_side + i) &amp; 1 alternates, so atkB_side 1 gives
	/// sides 1, 0, 1 for passes 0, 1, 2; ActionTypeAtkE1 reads it to mirror the launch X.
	/// </summary>
	private int m_Atk_side;
	
	/// <summary>
	/// ダメージ処理
	/// </summary>
	/// <param name="damageValue">与えるダメージ</param>
	public override void ExecDamage(Int64 damageValue, int flag)
	{
		// ExecDamage1st fills damage with the amount it applies and returns 0 when the boss dies;
		// base.ExecDamage later receives that amount, not damageValue.
		Int64	damage = 0;
		Int64	ret = ExecDamage1st(damageValue, ref damage);
		
		// The HP bar is refreshed before branching, so it updates even for zero damage.
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);

		// ダメージなし
		if (damageValue <= 0)
		{
		}
		// 死亡
		else if (ret == 0)
		{
			// Only flag 0 plays the sword hit sound.
			if (flag == 0)
				PlayAudio(SE_SWORD_HIT);

			m_Anim.SetBool(STATE_DEATH, true);

			// Every child cChaseCollision loses its lock-on flags and its Collider is disabled, so
			// the dead boss can no longer be targeted or hit.
			cChaseCollision[]	ccs = GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision cc in ccs)
			{
				cc.m_LockOn			= false;
				cc.m_LockOnNext		= false;
				Collider	c	= cc.gameObject.GetComponent<Collider>();
				if (c != null)
				{
					c.enabled			= false;
				}
			}

			// ActionTypeDead holds the boss at this Z while it fades.
			m_LastZ = m_Z;

			// 方向制御
			ChaseEnemy.Move2D.SetDirection(0.0f, 0.0f);

			// m_NextAction is set to ACTION_DEAD before ExecDead; the attack loops compare against
			// this value to stop.
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		}
		// 被弾
		else
		{
			if (flag == 0)
				PlayAudio(SE_SWORD_HIT);

			// The damage animation plays only while moving or during chance time.
			if (IsActionMove() || IsChanceTime())
			{
				m_Anim.SetBool(STATE_DAMAGE, true);
			}

			// 方向制御
			ChaseEnemy.Move2D.SetDirection(0.0f, 0.0f);
		}

		base.ExecDamage(damage, flag);
	}
	
	/// <summary>
	/// Preload
	/// </summary>
	public override void preload()
	{
		// Without a map nothing is loaded, not even the SE prefab.
		if (m_MakeMap == null)
		{
			return;
		}

		// The SE prefab sits before the m_Loaded guard, so it loads on every call; the effect
		// prefabs and bullet classes below load only once until unload resets the flag.
		m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject))	as GameObject;

		if (m_Loaded)
		{
			return;
		}

		// エフェクト読み込み
		m_Attack_00Org					= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_Boss017_Type001_Attack_00.prefab", typeof(GameObject))				as GameObject;	// プレハブリソースのオリジナル
		m_FireHole_00Org				= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_Boss017_Type001_FireHole_00.prefab", typeof(GameObject))				as GameObject;	// プレハブリソースのオリジナル
		m_FireHole_01Org				= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_Boss017_Type001_FireHole_01.prefab", typeof(GameObject))				as GameObject;	// プレハブリソースのオリジナル
		m_ExplosionSlash_00Org			= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_boss017_Type001_ExplosionSlash_00.prefab", typeof(GameObject))		as GameObject;	// プレハブリソースのオリジナル
		m_Explosion_00Org				= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_Boss017_Type001_Explosion_00.prefab", typeof(GameObject))			as GameObject;	// プレハブリソースのオリジナル
		m_FireLaser_00Org				= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_Boss017_Type001_FireLaser_00.prefab", typeof(GameObject))			as GameObject;	// プレハブリソースのオリジナル
		m_FireLaser_01Org				= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_Boss017_Type001_FireLaser_01.prefab", typeof(GameObject))			as GameObject;	// プレハブリソースのオリジナル
		m_FireLaser_02Org				= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_Boss017_Type001_FireLaser_02.prefab", typeof(GameObject))			as GameObject;	// プレハブリソースのオリジナル
		m_GroundFire_00Org				= cResources.Load(cBoss065Behaviour.EFFPATH + "Eff_Boss017_Type001_GroundFire_00.prefab", typeof(GameObject))			as GameObject;	// プレハブリソースのオリジナル
		
		// バレット
		cChaseBullet0651.preload();
		// Each bullet class and the servant enemy class get their own preload here, paired with
		// the unload calls in unload.
		cChaseBullet0652.preload();
		cChaseBullet0653.preload();
		cChaseBullet0654.preload();
		cChaseEnemy058.preload();
		m_Loaded						= true;
	}

	/// <summary>
	/// 終了処理
	/// </summary>
	public static void unload()
	{
		// Clears every loaded original and resets m_Loaded so the next preload loads them again.
		m_Attack_00Org					= null;	// プレハブリソースのオリジナル
		m_FireHole_00Org				= null;	// プレハブリソースのオリジナル
		m_FireHole_01Org				= null;	// プレハブリソースのオリジナル
		m_ExplosionSlash_00Org			= null;	// プレハブリソースのオリジナル
		m_Explosion_00Org				= null;	// プレハブリソースのオリジナル
		m_FireLaser_00Org				= null;	// プレハブリソースのオリジナル
		m_FireLaser_01Org				= null;	// プレハブリソースのオリジナル
		m_FireLaser_02Org				= null;	// プレハブリソースのオリジナル
		m_GroundFire_00Org				= null;	// プレハブリソースのオリジナル
		m_SeObjOrg						= null;	// プレハブリソースのオリジナル
		cChaseBullet0651.unload();
		cChaseBullet0652.unload();
		cChaseBullet0653.unload();
		cChaseBullet0654.unload();
		cChaseEnemy058.unload();
		m_Loaded = false;
	}
	
	// 毎回の最初に呼ばれる
	public override void Start() {
		// preload runs first, so the SE original is in place before it is instantiated below.
		preload();
		
		// パラメーター
		m_XMax					= 2.0f;
		m_XSpeed				= 2.0f;
		
		m_ActionRunning			= false;
		
		// Animじゃないところに取り付けられてしまっているので検索してみる
		m_Anim = GetComponentInChildren<Animator>();

		// TR_RESTART_ENEMY is set before base.Start runs.
		TR_RESTART_ENEMY		= STATE_RESTART;

		base.Start();

		// The control object is the transform turned by the aim code and the parent of most attack
		// effects.
		if (m_MakeMap != null)
		{
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}

		if (m_SeObjOrg != null)
		{
			// The SE object is spawned as a sibling of the boss and linked to the cChaseAudioClip
			// on m_SeBody through m_ReferAudioObj.
			GameObject obj = GameObject.Instantiate(m_SeObjOrg, this.transform.position, this.transform.rotation) as GameObject;
			obj.transform.parent = this.transform.parent;
			cChaseAudioClip cca = m_SeBody.GetComponent<cChaseAudioClip>();
			if (cca != null)
			{
				cca.m_ReferAudioObj = obj;
			}
		}

		// Aim state is reset on each start: yaw -180 and full aim rate.
		m_LastYdeg				= -180.0f;
		m_AimRate				= 1.0f;

		IllSize = 1;
	}

	/// <summary>
	/// 視線を正面に向ける処理。この列挙は正常に終了しない。終了するとアニメが切り替わるようにすること
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionAimReset(float time1)
	{
		// Aim rate 0 stops Update from steering, so this coroutine owns the yaw until
		// ActionAimRecover raises the rate again.
		m_AimRate		= 0.0f;

		// A non-positive time snaps the yaw to 0 at once.
		if (time1 <= 0.0f)
		{
			m_LastYdeg		= 0.0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f , 0.0f );
		}
		else
		{
			float timeMax		= time1;
			float ydeg1			= m_LastYdeg;
			while (time1 > 0.0f)
			{
				time1			-= Time.deltaTime;

				// Yaw moves linearly from its start to 0: with 0.5 s and 0.1 s frames, after the
				// first frame rate is 0.2 and the yaw is at 80% of its start; Mathf.Lerp clamps
				// the overshoot on the last frame.
				float rate		= (timeMax - time1) / timeMax;
				m_LastYdeg		= Mathf.Lerp(ydeg1, 0.0f, rate);
				m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, m_LastYdeg , 0.0f );

				yield return 0;
			}
		}
		yield return 0;
	}
	
	/// <summary>
	/// 視線を動かすを初める。視線を戻すためにはm_AimRateへの値の設定で行う
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionAimRecover(float time1)
	{
		// Ramps m_AimRate from 0 to 1 over time1 so Update's steering fades back in; with time1 at
		// or below 0 the loop is skipped and the rate is left as it was.
		float timeMax		= time1;

		while (time1 > 0.0f)
		{
			time1			-= Time.deltaTime;

			m_AimRate		= Mathf.Clamp01((timeMax - time1) / timeMax);

			yield return 0;
		}
		yield return 0;
	}
	
	/// <summary>
	/// 前面に風を起こす
	/// </summary>
	private void SetWind()
	{
		// Spawns a cChaseBullet0654 at the boss X, ground height and the boss world Z (GetBossZ +
		// m_Z), and registers it with the map only when EntryDirect returns an object.
		cChaseBullet0654	cb			= new cChaseBullet0654(m_MakeMap.gameObject);
		if (cb != null)
		{
			GameObject		obj			= cb.EntryDirect(m_MakeMap.transform, m_X, 0.0f, m_MakeMap.GetBossZ() + m_Z);
			if (obj == null)
			{
				cb						= null;
			}
			else
			{
				m_MakeMap.AddBullets(cb);
			}
		}
	}

	/// <summary>
	/// Advances action A's event timeline by deltaTime: each event fires on the call in which
	/// curTime crosses its threshold, so it fires at most once per run and never if the timeline
	/// already starts past it.
	/// </summary>
	private void CheckAtkA(ref float curTime, float deltaTime)
	{
		float nextTime				= curTime + deltaTime;

		// 攻撃アニメ用タイミング
		if (curTime < 0.0f && nextTime >= 0.0f)
		{
			m_Anim.SetTrigger(STATE_ATTACK001);
		}

		// 衝撃波生成
		if (curTime < ATK_A_EF_TIME && nextTime >= ATK_A_EF_TIME && m_Attack_00Org != null)
		{
			// The rush effect is parented to the boss shadow and tagged with cChaseAttackInfo,
			// carrying BOSS_ATTACK_A and the stage's deceleration value.
			Transform	target	= m_MakeMap.GetBoss().GetShadow().transform;
			rushEffect			= GameObject.Instantiate(m_Attack_00Org, target.position, target.rotation) as GameObject;
			rushEffect.transform.parent	= target;
			rushEffect.transform.localScale	= Vector3.one * ATK_A_EF_SCALE;

			cChaseAttackInfo	cai	= rushEffect.AddComponent<cChaseAttackInfo>();
			cai.m_Kind				= cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			cai.m_SpeedDeceleration	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
		}
		
		// チュートリアル用
		if (curTime < ATK_A_TUTORIAL && nextTime >= ATK_A_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
		}
		
		// 風発生
		if (curTime < ATK_A_WIND_WAIT1 && nextTime >= ATK_A_WIND_WAIT1)
		{
			SetWind();
		}

		curTime					= nextTime;
	}
	
	/// <summary>
	/// Waits one frame, destroys the rush effect, then waits ATK_A_WIND_WAIT2; callers start it
	/// without waiting on it.
	/// </summary>
	private IEnumerator ActionTypeAtkAEnd()
	{
		yield return 0;

		// 後始末（別コルーチンでもよい）
		if (rushEffect != null)
		{
			Destroy(rushEffect);
			rushEffect = null;
		}
		
		yield return new WaitForSeconds(ATK_A_WIND_WAIT2);
	}

	/// <summary>
	/// アクションＡ 広域攻撃
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator ActionTypeAtkA()
	{
		// Stage parameters 1–6 tune action A.
		float		val01			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		float		val02			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		float		val03			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		float		val04			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		float		val05			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		float		val06			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		
		// Only val01 is tested: when it is 0 or less all six take the defaults, otherwise each
		// stage value is used and clamped below.
		if (val01 <= 0)
		{
			val01				= 7;
			val02				= 2;
			val03				= 70.0f;
			val04				= 10.0f;
			val05				= 1.50f;
			val06				= 100.0f;
		}

		ATK_A_RUSH_SPEED		= Mathf.Clamp(val01, 0.1f, 20.00f);
		ATK_A_WAIT4				= Mathf.Clamp(val02, 0.1f, 10.0f);
		ATK_A_SLIP_RATE			= Mathf.Clamp(val03, 0.0f, 1000000.0f);
		ATK_A_SLIP_TIME			= Mathf.Clamp(val04, 0.01f, 120.0f);
		ATK_A_SLIP_INTERVAL		= Mathf.Clamp(val05, 0.01f, 10.0f);
		ATK_A_SLIP_DAMAGE		= Mathf.Clamp(val06, 1.0f, 1000000000.0f);

		// Every action A to F follows the same frame: mark running and record the action, wait
		// through ActionWaitZ and WaitForRun, turn off 2D collision, and at the end swap a
		// repeated m_NextAction for ACTION_RANDOM, restore collision and clear m_ActionRunning.
		m_ActionRunning			= true;
		m_Action				= eAction.ACTION_ATTACK_A;


		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_A_START_WAIT1, ATK_A_START_WAIT2));
		SetNotCollision2D(true);

		// カメラを調整
		m_MakeMap.ChaseCamera.SetBossAim(0.0f);

		// aim戻る
		yield return StartCoroutine(ActionAimReset(ATK_A_WAIT0));

		// プレイヤーに近づく
		yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z1, ATK_A_POS_SPD1));

		// 基準位置を決定
		m_MakeMap.GetBoss().SetCollision2D(false);
		m_AimRate				= 0.0f;
		// The ease functions take start, change, rate and 1; eoq slows into the target and eiq
		// speeds away from the start.
		cChaseInterpolate.Function	eoq	= cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseOutQuad);
		cChaseInterpolate.Function	eiq	= cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInQuad);
		
		// 攻撃アニメーション
		if (ATK_A_EF_TIME > 0.0f)
		{
			m_Anim.SetTrigger(STATE_ATTACK001);
		}
		
		float	x1				= m_X;
		float	z1				= m_Z;
		float	z2				= m_Z;
		float	time1			= ATK_A_WAIT1;
		// Timeline start: 0.01 below ATK_A_EF_TIME when that is negative, otherwise 0.
		float	curTime			= (ATK_A_EF_TIME < 0.0f ? ATK_A_EF_TIME - 0.01f : 0.0f);
		// Approach phase: X eases to 0 and Z eases toward ATK_A_POS_Z2 ahead of the player, with
		// the target recomputed each frame as the player moves.
		while (time1 > 0.0f)
		{
			// プレイヤー方向へ移動
			float	dt			= Time.deltaTime;
			time1				-= dt;
			float	rate		= Mathf.Clamp01((ATK_A_WAIT1 - time1) / ATK_A_WAIT1);
			m_X					= eoq(x1, 0.0f - x1, rate, 1.0f);
			
			//プレイヤー位置  プレイヤーからの位置　自機からの位置
			z2 = m_MakeMap.GetPlayerZ() + ATK_A_POS_Z2 - m_MakeMap.GetBossZ();

			//Z位置　Z開始　Z終了
			m_Z					= eoq(z1, z2 - z1, rate, 1.0f);

			// Collision is refreshed each frame after m_X and m_Z change.
			ResetCollision2D();

			CheckAtkA(ref curTime, dt);
					
			// The loop has no other yield, so its pacing comes from waiting on ActionDeadCheck; on
			// death the cleanup coroutine starts and the action ends at once.
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				StartCoroutine(ActionTypeAtkAEnd());
				yield break;
			}
		}

		// Rush phase: X is held and Z eases in toward 50 units behind the player.
		x1						= m_X;
		z1						= m_Z;
		time1					= ATK_A_WAIT2;
		while (time1 > 0.0f)
		{
			float	dt			= Time.deltaTime * ATK_A_RUSH_SPEED;
			time1				-= dt;
			// Example with stage defaults: speed 7 at 60 fps removes about 0.117 of the 14 units
			// per frame, so rate reaches 1 after 2 seconds.
			float	rate		= Mathf.Clamp01((ATK_A_WAIT2 - time1) / ATK_A_WAIT2);
			m_X					= x1;
			z2					= m_MakeMap.GetPlayerZ() + ATK_A_POS_Z3 - m_MakeMap.GetBossZ();
			m_Z					= eiq(z1, z2 - z1, rate, 1.0f);

			ResetCollision2D();

			// The rush feeds its scaled dt to CheckAtkA, so action A's remaining events also run
			// faster during the rush.
			CheckAtkA(ref curTime, dt);

			// プレイヤー状態異常付与
			if (m_MakeMap.DamageCameraCount > 0.0f)
			{
				// While the player is in the damage camera state, a burn roll happens on every
				// frame of the rush: GetPlayerIllRate adjusts the rate for Fire, and a 0–100 roll
				// below it sets time, interval and Fire-adjusted damage for ill slot 1.
				float hitRate = cChaseAttackInfo.GetPlayerIllRate(ATK_A_SLIP_RATE, (GameEnum.Element.Fire));
				float rndRate = UnityEngine.Random.Range(0.0f, 100.0f);
				if (rndRate < hitRate)
				{
					//状態異常：灼熱
					//状態異常持続時間
					cChasePlayer.SetIllTime(1, ATK_A_SLIP_TIME);

					//状態異常間隔
					cChasePlayer.SetIllInterval(1, ATK_A_SLIP_INTERVAL);

					//状態異常ダメージ
					float	damage	= cChaseAttackInfo.GetPlayerIllDamage((long)ATK_A_SLIP_DAMAGE, GameEnum.Element.Fire);
					cChasePlayer.SetIllDamage(1, damage);
				}
			}

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				StartCoroutine(ActionTypeAtkAEnd());
				yield break;
			}
		}

		// Hold phase: Z is pinned 50 units behind the player for ATK_A_WAIT3.
		time1					= ATK_A_WAIT3;
		while (time1 > 0.0f)
		{
			float	dt			= Time.deltaTime;
			time1				-= dt;
			m_X					= x1;
			m_Z					= m_MakeMap.GetPlayerZ() + ATK_A_POS_Z3 - m_MakeMap.GetBossZ();

			ResetCollision2D();

			CheckAtkA(ref curTime, dt);

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				StartCoroutine(ActionTypeAtkAEnd());
				yield break;
			}
		}
		
		// Cleanup runs alongside the aim recovery instead of blocking it.
		StartCoroutine(ActionTypeAtkAEnd());

		yield return StartCoroutine(ActionAimRecover(ATK_A_WAIT5));

		// プレイヤー攻撃アニメーション
		m_Anim.SetTrigger(STATE_ATTACK001);
		// m_ChanceTime is set here and the boss holds ATK_A_POS_Z4 ahead of the player for
		// ATK_A_WAIT4.
		m_ChanceTime			= true;
		x1						= m_X;
		z1						= m_Z;
		time1					= ATK_A_WAIT4;
		while (time1 > 0.0f)
		{
			float	dt			= Time.deltaTime;
			time1				-= dt;
			m_X					= x1;
			m_Z					= m_MakeMap.GetPlayerZ() + ATK_A_POS_Z4 - m_MakeMap.GetBossZ();

			ResetCollision2D();

			CheckAtkA(ref curTime, dt);
					
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		
		// 消去
		if (m_Wind_Obj != null)
		{
			Destroy(m_Wind_Obj);
			m_Wind_Obj = null;
		}

		// 繰り返し防止
		if (m_NextAction == m_Action)
		{
			// Keeps the same attack from being chosen twice in a row.
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// カメラを戻す
		m_MakeMap.ChaseCamera.SetBossAim(1.0f);
		m_MakeMap.GetBoss().SetCollision2D(true);
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	
	/// <summary>
	/// タイミングを制御する
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkB1(float wait)
	{
		// Shows action B's guide after wait seconds.
		yield return new WaitForSeconds(wait);
		
		m_MakeMap.raceView.playActionGuide(ATK_B_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	
	/// <summary>
	/// タイミングを制御する
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkB3(float wait, bool value)
	{
		yield return new WaitForSeconds(wait);

		// Sets m_xEnabled on every cChaseWillRender under the boss to value after wait;
		// ActionTypeAtkB2 calls it with false after the vanish trigger and with true after the
		// reappear trigger.
		cChaseWillRender[]	cwrs	= gameObject.GetComponentsInChildren<cChaseWillRender>();
		foreach (cChaseWillRender cwr in cwrs)
		{
			cwr.m_xEnabled	= value;
		}
	}
	
	/// <summary>
	/// 背後での揺れ用
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkB4()
	{
		// After ATK_B_DOSIN_TIME, writes ATK_B_DOSIN_WAIT into m_MakeMap.BossCamera.
		yield return new WaitForSeconds(ATK_B_DOSIN_TIME);
		m_MakeMap.BossCamera			= ATK_B_DOSIN_WAIT;
	
	}
	
	/// <summary>
	/// 巨大火球発射
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkB2()
	{
		// Closest distance and live fireball count start fresh for this volley.
		m_DistanceMin = LARGE_NUM;
		m_BulletNum = 0;		// 火球数

		// Aim steering is off for the volley; ActionTypeAtkB restores it after this coroutine.
		m_AimRate					= 0.0f;

		// チュートリアル用
		StartCoroutine(ActionTypeAtkB1(ATK_B_TUTORIAL));
		
		// 溜めエフェクト
		Transform	target			= m_ControlObject.transform;
		// The charge effect follows the control object; it is swapped for the second charge effect
		// after judging and destroyed at the end.
		GameObject	holeObj			= GameObject.Instantiate(m_FireHole_00Org, target.position, target.rotation) as GameObject;
		holeObj.transform.parent	= target;
		
		yield return new WaitForSeconds(ATK_B_EF_WAIT1);

		// 消えるアニメーション
		m_Anim.SetTrigger(STATE_ATTACK002);

		StartCoroutine(ActionTypeAtkB3(ATK_B_VIS1, false));

		yield return new WaitForSeconds(ATK_B_EF_WAIT1B);

		// 火球生成
		int[]	rockPos					= new int[ATK_B_EF_NUM];
		
		// 各エリアの大きさ
		int	xnum						= (int)((ATK_B_EF_X2 * 2) / (ATK_B_EF_RANGE * ATK_B_GAP_X));
		if (xnum < 1)
		{
			xnum					= 1;
		}
		int	znum					= (int)((ATK_B_EF_Z2 - ATK_B_EF_Z1) / (ATK_B_EF_RANGE * ATK_B_GAP_Z));
		if (znum < 1)
		{
			znum					= 1;
		}
		
		// エリアの合計数
		int	masu					= xnum * znum;
		float	efScale				= ATK_B_EF_SCALE0 * ATK_B_EF_SCALE;
		
		for (int i = 0; i < ATK_B_EF_NUM; i++)
		{
			cChaseBullet0651	enemy	= new cChaseBullet0651(m_MakeMap.gameObject);
			if (enemy != null)
			{
				// ランダム位置を決定
				int	r					= UnityEngine.Random.Range(0, masu - i);
				// r is drawn from the masu - i cells not yet taken, then bumped by one past each
				// earlier pick it equals, repeating until none matches, so no two fireballs share
				// a cell.
				bool	ng				= true;
				while (ng)
				{
					ng					= false;
					for (int k = 0; k < i; k++)
					{
						if (rockPos[k] == r)
						{
							r++;
							ng			= true;
						}
					}
				}

				rockPos[i]				= r;
				// Row-major decode: with xnum 5, r = 7 gives row 1 and column 2, which maps to x =
				// -2.5 + 5 * 2 / 4 = 0 and z = 12 + 16 * 1 / 2 = 20.
				int	zn					= r / xnum;
				int	xn					= r - (zn * xnum);
				float	x				= 0;
				// A single column or row sits at X 0 or at the middle of the Z span.
				float	z				= (ATK_B_EF_Z1 + ATK_B_EF_Z2) * 0.5f;
				if (xnum > 1)
				{
					x				= -ATK_B_EF_X2 + ATK_B_EF_X2 * 2 * xn / (xnum - 1);
				}
				if (znum > 1)
				{
					z				= ATK_B_EF_Z1 + (ATK_B_EF_Z2 - ATK_B_EF_Z1) * zn / (znum - 1);
				}

				// ショットを生成
				enemy.SHADOW_SIZE_A		= ATK_B_SHADOW_A;
				enemy.SHADOW_SIZE_B		= ATK_B_SHADOW_B;
				// EntryDirect gets the combined scale and the fall time; a null result drops the
				// bullet, otherwise the map tracks it.
				GameObject		objX	= enemy.EntryDirect(m_MakeMap.transform, x, 0.0f, z, efScale, ATK_B_EF_WAIT2);

				if (objX == null)
				{
					enemy				= null;
				}
				else
				{
					m_MakeMap.AddBullets(enemy);
				}
			}
			if (i < ATK_B_EF_NUM - 1)
			{
				yield return new WaitForSeconds(ATK_B_EF_INTERVAL);
			}
		}

		// 攻撃終了までの待ち時間
		float	t				= ATK_B_EF_WAIT2 - ((ATK_B_EF_NUM - 1) * ATK_B_EF_INTERVAL);
		// The wait covers the first fireball's fall time: 2.0 - 2 * 0.7 = 0.6 s with three
		// fireballs at the defaults; a non-positive result skips it.
		if (t > 0)
		{
			yield return new WaitForSeconds(t);
		}

		// 弾が終わるのを待つ
		while (m_BulletNum > 0)
		{
			// Then waits frame by frame until m_BulletNum returns to 0.
			yield return 0;
		}

		// m_DistanceMin above ATK_B_COOL counts as a plain dodge, between 0 and ATK_B_COOL as a
		// nice dodge, and exactly 0 as neither.
		if (m_DistanceMin > ATK_B_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false);
		}
		else if (m_DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true);
		}
		
		// 溜めエフェクト
		Destroy(holeObj);
		holeObj						= GameObject.Instantiate(m_FireHole_01Org, target.position, target.rotation) as GameObject;
		holeObj.transform.parent	= target;

		// 最後の待機	
		yield return new WaitForSeconds(ATK_B_WAIT2);

		// 消えるアニメーション
		m_Anim.SetTrigger(STATE_ATTACK002);

		StartCoroutine(ActionTypeAtkB3(ATK_B_VIS1, true));

		yield return new WaitForSeconds(ATK_B_WAIT3);

		// 溜めエフェクト消去
		Destroy(holeObj);
		
		// 次の行動
		m_ActionNA1done				= true;
	}

	/// <summary>
	/// アクションＢ 正面からの巨大火球
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator ActionTypeAtkB()
	{
		// Stage parameters 7–14 and 47 tune action B; only v007 decides whether the defaults
		// replace all nine.
		float	v007				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		int		v008				= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);
		float	v009				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
		float	v010				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
		float	v011				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		float	v012				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_012);
		float	v013				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_013);
		float	v014				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_014);
		float	v047				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_047);

		if (v007 <= 0)
		{
			v007					= 2.0f;
			v008					= 3;
			v009					= 1.0f;
			v010					= 5.0f;
			v011					= 70.0f;
			v012					= 10.0f;
			v013					= 1.50f;
			v014					= 100.0f;
			v047					= 3.0f;
		}

		// 火球生成タイミング
		ATK_B_EF_WAIT2				= Mathf.Clamp(v007, 0.01f, 10.00f);

		// 火球数
		ATK_B_EF_NUM				= Mathf.Clamp(v008, 1, 5);

		// スケール
		ATK_B_EF_SCALE				= Mathf.Clamp(v009, 0.1f, 10.00f);
		
		// ランダム区間
		ATK_B_EF_RANGE				= Mathf.Clamp(v010, 0.1f, 30.00f);
		
		// プレイヤー状態異常発生確率
		ATK_B_SLIP_RATE				= Mathf.Clamp(v011, 0.0f, 1000000.0f);
		
		// プレイヤー状態異常持続時間
		ATK_B_SLIP_TIME				= Mathf.Clamp(v012, 0.01f, 120.0f);
		
		// プレイヤー状態異常間隔
		ATK_B_SLIP_INTERVAL			= Mathf.Clamp(v013, 0.01f, 10.0f);
		
		// プレイヤー状態異常ダメージ量
		ATK_B_SLIP_DAMAGE			= Mathf.Clamp(v014, 1.0f, 1000000000.0f);

		// 回復時間
		ATK_B_WAIT4					= Mathf.Clamp(v047, 0.01f, 10.0f);

		m_ActionRunning				= true;
		m_Action					= eAction.ACTION_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_B_START_WAIT1, ATK_B_START_WAIT2));
		SetNotCollision2D(true);
		
		// プレイヤーに近づく
		yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z1, 1.0f));
		
		// 巨大火球発射
		m_ActionNA1done				= false;
		// ActionTypeAtkB4 runs alongside the volley.
		StartCoroutine(ActionTypeAtkB4());
		// ActionTypeAtkB2 sets m_ActionNA1done as its last step.
		yield return StartCoroutine(ActionTypeAtkB2());
		while (!m_ActionNA1done)
		{
			yield return 0;
		}

		// 攻撃アニメーション
		m_ChanceTime			= true;

		// aim戻る
		yield return StartCoroutine(ActionAimRecover(ATK_B_WAIT4));

		SetNotCollision2D(false);

		// 繰り返し防止
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		m_ActionRunning = false;
	}
	
	/// <summary>
	/// Runs action C's slash: attaches the slash effect, then for ATK_C_SLASH_LIFE seconds tracks
	/// the player's closest horizontal distance and applies burn rolls, and finally scores the
	/// dodge and destroys the effect.
	/// </summary>
	private IEnumerator ActionTypeAtkC1()
	{
		Transform	target			= m_ControlObject.transform;
		GameObject	slashObj		= GameObject.Instantiate(m_ExplosionSlash_00Org, target.position, target.rotation) as GameObject;
		slashObj.transform.parent	= target;

		// SE
		PlayAudio(SE_CLAW);
		
		// 寿命
		float	time1				= ATK_C_SLASH_LIFE;
		m_DistanceMin				= LARGE_NUM;

		while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
		{
			// エフェクト消去
			time1					-= Time.deltaTime;
			
			// 判定
			if (m_DistanceMin > 0.0f)
			{
				// Distance is measured in the XZ plane of the control object's parent space.
				Vector3		p2		= m_ControlObject.transform.parent.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
				Vector2		v2		= new Vector2(p2.x, p2.z);
				float		d		= v2.magnitude;
				if (m_DistanceMin > d)
				{
					m_DistanceMin	= d;
				}
				
				// プレイヤーがダメージを受けているカメラ状態にあるか否か
				// プレイヤーが攻撃に触れているか否か
				if (m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f)
				{
					// A damage camera or barrier wait marks a hit: the distance becomes 0 and the
					// guard above stops further checks.
					m_DistanceMin	= 0.0f;
				}

				// プレイヤー状態異常付与
				if (m_MakeMap.DamageCameraCount > 0.0f)
				{
					// Same per-frame burn roll as in action A, with action C's values.
					float hitRate = cChaseAttackInfo.GetPlayerIllRate(ATK_C_SLIP_RATE, (GameEnum.Element.Fire));
					float rndRate = UnityEngine.Random.Range(0.0f, 100.0f);
					if (rndRate < hitRate)
					{
						//状態異常：灼熱
						//状態異常持続時間
						cChasePlayer.SetIllTime(1, ATK_C_SLIP_TIME);

						//状態異常間隔
						cChasePlayer.SetIllInterval(1, ATK_C_SLIP_INTERVAL);

						//状態異常ダメージ
						float	damage	= cChaseAttackInfo.GetPlayerIllDamage((long)ATK_C_SLIP_DAMAGE, GameEnum.Element.Fire);
						cChasePlayer.SetIllDamage(1, damage);
					}
				}
			}

			yield return 0;
		}
		
		// 判定終了後の判定
		if (m_DistanceMin <= 0.0f)
		{
			// 判定無
		}
		else
		{
			// The effect radius is taken off first: with scales 1 * 0.5 * 1 = 0.5 and a closest
			// distance of 2.0, dm is 1.5, under ATK_C_COOL 3, so it counts as a nice dodge; the
			// 0.01 floor makes any unhit overlap a nice dodge too.
			float dm				= Mathf.Max(m_DistanceMin - (ATK_C_EF_SCALE0 * ATK_C_EF_SCALE1 * ATK_C_EF_SCALE), 0.01f);

			if (dm > ATK_C_COOL)
			{
				m_MakeMap.incNiceDodgeCount(false);
			}
			else if (dm > 0)
			{
				m_MakeMap.incNiceDodgeCount(true);
			}
		}

		// 後始末（別コルーチンでもよい）
		if (slashObj != null)
		{
			Destroy(slashObj);
			slashObj = null;
		}

		yield return 0;
	}

	/// <summary>
	/// アクションＣ 突進＋急滑空からの闘気拡散
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkC2(float waitTime)
	{
		// Calls SetWind after waitTime.
		yield return new WaitForSeconds(waitTime);

		// 風発生
		SetWind();
	}

	private IEnumerator ActionTypeAtkC3(float waitTime)
	{
		// Spawns the explosion on the control object after waitTime, scales its first transform
		// whose name starts with control, tags it as BOSS_ATTACK_C, and destroys it after
		// ATK_C_EXPLOSION_LIFE or on death.
		yield return new WaitForSeconds(waitTime);

		Transform	target			= m_ControlObject.transform;
		GameObject	expObj			= GameObject.Instantiate(m_Explosion_00Org, target.position, target.rotation) as GameObject;
		expObj.transform.parent		= target;
		
		Transform[]	transes			= expObj.GetComponentsInChildren<Transform>();
		foreach (Transform t in transes)
		{
			// GetComponentsInChildren includes the root, so the root itself can be the transform
			// scaled.
			if (t.name.Length >= 7 && t.name.Substring(0, 7) == "control")
			{
				t.localScale		= Vector3.one * (ATK_C_EF_SCALE0 * ATK_C_EF_SCALE);
				break;
			}
		}
		
		cChaseAttackInfo	cai	= expObj.AddComponent<cChaseAttackInfo>();
		cai.m_Kind				= cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
		cai.m_SpeedDeceleration	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);

		PlayAudio(SE_EXPLOSION);
		
		// 寿命
		float	time1				= ATK_C_EXPLOSION_LIFE;
		while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
		{
			// エフェクト消去
			time1					-= Time.deltaTime;

			yield return 0;
		}

		// 後始末（別コルーチンでもよい）
		if (expObj != null)
		{
			Destroy(expObj);
			expObj = null;
		}

		yield return 0;
	}

	private void CheckAtkC(ref float curTime, float deltaTime)
	{
		// Action C's timeline: one curTime runs through every phase, so each event fires once when
		// crossed, whichever phase it falls in.
		float nextTime				= curTime + deltaTime;
		
		// チュートリアル用
		if (curTime < ATK_C_TUTORIAL2 && nextTime >= ATK_C_TUTORIAL2)
		{
			m_MakeMap.raceView.playActionGuide(ATK_C_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
		}
		
		// 風発生
		if (curTime < ATK_C_WIND_WAIT && nextTime >= ATK_C_WIND_WAIT)
		{
			SetWind();
		}

		// 警告マーク
		if (curTime < ATK_C_MARK_WAIT && nextTime >= ATK_C_MARK_WAIT)
		{
			cChaseBullet0652	cb			= new cChaseBullet0652(m_MakeMap.gameObject);
			if (cb != null)
			{
				// The lifetime runs from the marker time to the end of the glide.
				cb.LIFE_TIME1			= ATK_C_WAIT1 + ATK_C_WAIT2 + ATK_C_WAIT3 + ATK_C_WAIT4 / ATK_C_SPEED + ATK_C_LIFE_TIME1 - ATK_C_MARK_WAIT;
				cb.LIFE_TIME2			= ATK_C_LIFE_TIME2;
				cb.LIFE_TIME3			= ATK_C_LIFE_TIME3;

				// The player position is locked here and becomes the glide target.
				m_TargetX				= m_MakeMap.GetPlayerX();
				m_TargetZ				= m_MakeMap.GetPlayerZ();
				// Yaw toward the locked target: the X gap is scaled by 2.6 and the Z gap by 0.3,
				// then yaw = atan2(-z, x) - 90; a target straight behind the boss (x 0, z below 0)
				// gives atan2 = 90 and a yaw of 0.
				float	x				= (m_TargetX - m_X) * 2.6f;
				float	z				= (m_TargetZ - m_Z - m_MakeMap.GetBossZ()) * 0.3f;

				m_LastYdeg				= Mathf.Atan2(-z, x) * Mathf.Rad2Deg - 90.0f;

				m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, m_LastYdeg , 0.0f );
				
				// The marker size uses the same scale product as the explosion.
				GameObject		objX	= cb.EntryDirect(m_MakeMap.transform, m_TargetX, ATK_C_MARK_Y, m_TargetZ, ATK_C_EF_SCALE0 * ATK_C_EF_SCALE);
				if (objX == null)
				{
					cb						= null;
				}
				else
				{
					PlayAudio(SE_ATK_SIGN);

					// マーカー
					mbChaseLight	mcl		= objX.GetComponentInChildren<mbChaseLight>();
					if (mcl != null)
					{
						// The marker light is given the player as its target.
						mcl.m_Target	= m_MakeMap.ChasePlayer.GetPlayer();
					}
					m_MakeMap.AddBullets(cb);
				}
			}
		}
		
		curTime					= nextTime;
	}

	/// <summary>
	/// Unlike the other actions, action C reads its stage parameters only after the opening waits.
	/// </summary>
	protected override IEnumerator ActionTypeAtkC()
	{
		m_ActionRunning			= true;
		m_Action				= eAction.ACTION_ATTACK_C;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_C_START_WAIT1, ATK_C_START_WAIT2));
		SetNotCollision2D(true);
		
		// Stage parameters 15–22; only v015 decides whether the defaults replace all eight.
		float		v015		= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_015);
		float		v016		= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_016);
		float		v017		= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_017);
		float		v018		= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_018);
		float		v019		= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_019);
		float		v020		= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_020);
		float		v021		= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_021);
		float		v022		= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_022);
		
		if (v015 <= 0)
		{
			v015				= 2.0f;
			v016				= 10.0f;
			v017				= 1.50f;
			v018				= 1.0f;
			v019				= 70.0f;
			v020				= 10.0f;
			v021				= 1.50f;
			v022				= 100.0f;
		}

		ATK_C_WAIT3				= Mathf.Clamp(v015, 0.1f, 10.00f);
		// The stage value is in tenths: 10 gives 1.0.
		ATK_C_SPEED				= Mathf.Clamp(v016, 0.1f, 20.00f) * 0.1f;
		// The guide time is the end of the glide plus ATK_C_TUTORIAL: 0.43 + 0.5 + 2.0 + 0.5 - 2.0
		// = 1.43 with defaults.
		ATK_C_TUTORIAL2			= ATK_C_WAIT1 + ATK_C_WAIT2 + ATK_C_WAIT3 + ATK_C_WAIT4 / ATK_C_SPEED + ATK_C_TUTORIAL;
		if (ATK_C_TUTORIAL2 <= 0.0f)
		{
			ATK_C_TUTORIAL2		= 0.02f;
		}
		ATK_C_WAIT5				= Mathf.Clamp(v017, 0.1f, 10.00f);
		ATK_C_EF_SCALE			= Mathf.Clamp(v018, 0.1f, 10.00f);
		ATK_C_SLIP_RATE			= Mathf.Clamp(v019, 0.0f, 1000000.0f);
		ATK_C_SLIP_TIME			= Mathf.Clamp(v020, 0.01f, 120.0f);
		ATK_C_SLIP_INTERVAL		= Mathf.Clamp(v021, 0.01f, 10.0f);
		ATK_C_SLIP_DAMAGE		= Mathf.Clamp(v022, 1.0f, 1000000000.0f);
		
		float	Z0				= m_Z;

		// カメラを調整
		m_MakeMap.ChaseCamera.SetBossAim(0.0f);

		// State
		m_Anim.SetTrigger(STATE_ATTACK003);

		// 上昇
		float	curTime			= 0.0f;
		// curTime starts at 0 here and is never reset, so CheckAtkC's events are measured from the
		// rise.
		float	time1			= ATK_C_WAIT1;
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
			
			// 警告
			CheckAtkC(ref curTime, Time.deltaTime);

			ResetCollision2D();

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// 視線を移動
		StartCoroutine(ActionAimReset(ATK_C_WAIT1));
		
		// 空中移動
		m_MakeMap.GetBoss().SetCollision2D(false);
		time1					= ATK_C_WAIT2;
		float	oldY			= m_Y;
		// oldZ is stored relative to the player offset and boss Z, so adding them back each frame
		// keeps the boss at a fixed gap from the moving player.
		float	oldZ			= m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		float	tgtZ			= m_MakeMap.GetPlayerOffset() + ATK_C_POS_Z2 - m_MakeMap.GetBossZ();
		cChaseInterpolate.Function	ease	= cChaseInterpolate.Ease(ATK_C_EASE1);
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
			float	rate		= Mathf.Clamp01((ATK_C_WAIT2 - time1) / ATK_C_WAIT2);
			
			// 警告
			CheckAtkC(ref curTime, Time.deltaTime);

			// Only Y moves during the climb.
			m_Y					= ease(oldY, ATK_C_POS_Y2 - oldY, rate, 1.0f);
			m_Z					= m_MakeMap.GetPlayerOffset() + oldZ - m_MakeMap.GetBossZ();
			
			ResetCollision2D();

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// 空中停止
		time1					= ATK_C_WAIT3;
		oldZ					= m_Z;
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
			
			// 警告
			CheckAtkC(ref curTime, Time.deltaTime);

			ResetCollision2D();

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		
		// プレイヤー位置に向けて滑空
		PlayAudio(SE_SWOOP);
		// Glide time: 0.5 / 1.0 = 0.5 s with stage defaults.
		float	timeMax			= ATK_C_WAIT4 / ATK_C_SPEED;
		time1					= timeMax;
		float	oldX			= m_X;
		oldY					= m_Y;
		oldZ					= m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		// Glide Z target in the same relative space as oldZ, ending at the Z locked by CheckAtkC.
		tgtZ					= m_TargetZ - m_MakeMap.GetPlayerOffset();
		ease					= cChaseInterpolate.Ease(ATK_C_EASE2);
		
		// 風発生
		StartCoroutine(ActionTypeAtkC2(timeMax + ATK_C_WIND_LAND));

		while (time1 > 0.0f)
		{
			// 残像エフェクト 
			float	t1			= time1;
			time1				-= Time.deltaTime;
			// Fires on the frame the remaining glide crosses ATK_C_EF_ZAN, and only when the slash
			// prefab loaded.
			if (t1 > ATK_C_EF_ZAN && time1 <= ATK_C_EF_ZAN && m_ExplosionSlash_00Org != null)
			{
				StartCoroutine(ActionTypeAtkC1());
				StartCoroutine(ActionTypeAtkC3(ATK_C_EXP_TIME));
			}
			
			float	rate		= Mathf.Clamp01((timeMax - time1) / timeMax);
			
			// 警告
			CheckAtkC(ref curTime, Time.deltaTime);

			// イージング
			m_X					= ease(oldX, m_TargetX - oldX, rate, 1.0f);
			// Y eases from its hover height down to 0.
			m_Y					= ease(oldY, -oldY, rate, 1.0f);
			m_Z					= m_MakeMap.GetPlayerOffset() + (ease(oldZ, tgtZ - oldZ, rate, 1.0f)) - m_MakeMap.GetBossZ();
			
			ResetCollision2D();
			
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		
		m_MakeMap.GetBoss().SetCollision2D(true);

		// 攻撃アニメーション
		m_Anim.SetTrigger(STATE_ATTACK003);
		m_ChanceTime			= true;
		
		// 着地
		time1					= ATK_C_WAIT5;
		// Landing keeps the glide's end Z relative to the player for ATK_C_WAIT5.
		oldZ					= m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		ease					= cChaseInterpolate.Ease(ATK_C_EASE3);
		
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
			float	rate		= Mathf.Clamp01((ATK_C_WAIT5 - time1) / ATK_C_WAIT5);
			
			// 警告
			CheckAtkC(ref curTime, Time.deltaTime);

			m_Z					= m_MakeMap.GetPlayerOffset() + oldZ - m_MakeMap.GetBossZ();
			
			ResetCollision2D();
			
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// aim戻る
		yield return StartCoroutine(ActionAimRecover(ATK_C_WAIT7));

		// カメラを戻す
		m_MakeMap.ChaseCamera.SetBossAim(1.0f);

		// 消去
		if (m_Wind_Obj != null)
		{
			Destroy(m_Wind_Obj);
			m_Wind_Obj = null;
		}

		// 繰り返し防止
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning			= false;
	}

	
	/// <summary>
	/// アクションD ビーム
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkD0()
	{
		// ビーム発射
		Transform	target			= m_HeadPosObj.transform;
		// First laser: lives ATK_D_EF_END seconds on the head, then its Eff_EnemyEffFade parts are
		// told to stop and it is destroyed after one more second; death shortens both waits.
		GameObject	Laser00			= GameObject.Instantiate(m_FireLaser_01Org, target.position, target.rotation) as GameObject;
		if (Laser00 != null)
		{
			Laser00.transform.parent	= target;
			
			float	time1			= ATK_D_EF_END;
			while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
			{
				time1				-= Time.deltaTime;

				yield return 0;
			}

			// フェードアウト
			Eff_EnemyEffFade[]	efs	= Laser00.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade ef in efs)
			{
				ef.m_EffStop = true;
			}

			time1				= 1.0f;
			while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
			{
				time1				-= Time.deltaTime;

				yield return 0;
			}
			
			Destroy(Laser00);
			Laser00					= null;
		}
		yield return 0;
	}

	private IEnumerator ActionTypeAtkD1()
	{
		// ビーム発射
		Transform	target			= m_HeadPosObj.transform;
		// Second laser, with the same life cycle on ATK_D_EF1_END; aim steering is switched off
		// while it lives.
		GameObject	Laser00			= GameObject.Instantiate(m_FireLaser_02Org, target.position, target.rotation) as GameObject;
		if (Laser00 != null)
		{
			m_AimRate = 0.0f;
			Laser00.transform.parent	= target;

			float	time1			= ATK_D_EF1_END;
			while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
			{
				time1				-= Time.deltaTime;

				yield return 0;
			}

			// フェードアウト
			Eff_EnemyEffFade[]	efs	= Laser00.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade ef in efs)
			{
				ef.m_EffStop = true;
			}

			time1				= 1.0f;
			while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
			{
				time1				-= Time.deltaTime;

				yield return 0;
			}
			
			Destroy(Laser00);
			Laser00					= null;
		}
		yield return 0;
	}

	/// <summary>
	/// Stops the fade components and disables the Collider of each cChaseCollision on layer 11, so
	/// the beam stops hitting while it fades.
	/// </summary>
	private void FadeLaser(GameObject	Laser00)
	{
		// フェードアウト
		Eff_EnemyEffFade[]	efs	= Laser00.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade ef in efs)
		{
			ef.m_EffStop = true;
		}
		cChaseCollision[]		ccs		= Laser00.GetComponentsInChildren<cChaseCollision>();
		foreach (cChaseCollision cc in ccs)
		{
			if (cc.gameObject.layer != 11)
				continue;

			Collider	col = cc.gameObject.GetComponent<Collider>();
			if (col == null)
				continue;

			col.enabled		= false;
		}
	}

	private IEnumerator ActionTypeAtkD2()
	{
		// Beam: after ATK_D_EF2_WAIT0 the beam spawns on the head, sweeps the control object's
		// yaw, judges the player's lateral distance, then fades and is destroyed after one more
		// second.
		m_Anim.SetTrigger(STATE_ATTACK004);

		// 溜め発射待ち
		float	time1	= ATK_D_EF2_WAIT0;
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
		
			yield return 0;
		}

		// ビーム発射
		Transform	target			= m_HeadPosObj.transform;
		GameObject	Laser00			= null;
		if (m_FireLaser_00Org != null)
		{
			Laser00					= GameObject.Instantiate(m_FireLaser_00Org, target.position, target.rotation) as GameObject;
		}

		if (Laser00 != null && m_HeadPosObj != null)
		{
			Laser00.transform.parent	= target;

			cChaseAttackInfo	cai	= Laser00.AddComponent<cChaseAttackInfo>();
			cai.m_Kind				= cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
			cai.m_SpeedDeceleration	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);

			time1					= ATK_D_EF2_END;
			Vector3	p1				= m_ControlObject.transform.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
			
			float		DistanceMin = LARGE_NUM;
			float		ydeg1		= m_LastYdeg;
			// Sweep direction depends on the player's side: with yaw 0 and the player at local x
			// 1.2, ATK_D_ROT_DEGREE 40 gives a sweep to -40.
			float		ydeg2		= m_LastYdeg + (p1.x > 0 ? -ATK_D_ROT_DEGREE : ATK_D_ROT_DEGREE);
			bool		faded		= false;
			float		time2		= ATK_D_EF2_HIT_WAIT;

			bool		SemiAuto = false;

			while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
			{
				time1				-= Time.deltaTime;

				if (time1 < ATK_D_EF2_FADE && ! faded)
				{
					// フェードアウト
					FadeLaser(Laser00);
					faded = true;
				}

				// 回転
				float	rate		= (ATK_D_EF2_END - time1) / ATK_D_EF2_END;
				float	ydeg		= Mathf.Lerp(ydeg1, ydeg2, rate);
				m_LastYdeg			= ydeg;
				m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, ydeg , 0.0f );

				// 当たり判定遅れ
				if (time2 > 0)
				{
					// time2 is pinned to exactly 0 so the equality test below opens the check once
					// the hit delay ends.
					time2			-= Time.deltaTime;
					if (time2 < 0)
					{
						time2		= 0;
					}
				}
				
				// 判定
				if (DistanceMin > 0.0f && time2 == 0.0f)
				{
					Vector3		pos2	= m_MakeMap.GetPlayer().transform.position;
					
					Vector3		p		= m_ControlObject.transform.InverseTransformPoint(pos2);
					
					// Only the control-space X distance counts, the player's lateral offset from
					// the beam.
					float		px		= Mathf.Abs(p.x);

					// A lateral distance is recorded only while not sliding, before any semi-auto
					// slide has been seen, and when px is above 0.
					if (!SemiAuto && !m_MakeMap.IsSliding() && DistanceMin > px && px > 0)
					{
						DistanceMin		= px;
					}

					// Sliding with semi-auto input sets the distance to LARGE_NUM and blocks
					// further recording, so it scores as a plain dodge unless a hit later sets it
					// to 0.
					if(m_MakeMap.IsSliding() && m_MakeMap.InputSemiAuto)
					{
						DistanceMin		= LARGE_NUM;
						SemiAuto		= true;
					}

					// プレイヤーがダメージを受けているカメラ状態にあるか否か
					if (m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f)
					{
						DistanceMin			= 0.0f;
					}

					// プレイヤー状態異常付与
					if (m_MakeMap.DamageCameraCount > 0.0f)
					{
						float hitRate = cChaseAttackInfo.GetPlayerIllRate(ATK_D_SLIP_RATE, (GameEnum.Element.Fire));
						float rndRate = UnityEngine.Random.Range(0.0f, 100.0f);
						if (rndRate < hitRate)
						{
							//状態異常：灼熱
							//状態異常持続時間
							cChasePlayer.SetIllTime(1, ATK_D_SLIP_TIME);

							//状態異常間隔
							cChasePlayer.SetIllInterval(1, ATK_D_SLIP_INTERVAL);

							//状態異常ダメージ
							float	damage	= cChaseAttackInfo.GetPlayerIllDamage((long)ATK_D_SLIP_DAMAGE, GameEnum.Element.Fire);
							cChasePlayer.SetIllDamage(1, damage);
						}
					}
				}

				yield return 0;
			}
			
			// 消える
			if (!faded)
			{
				FadeLaser(Laser00);
			}
			
			// 判定終了
			if (DistanceMin > ATK_D_COOL)
			{
				m_MakeMap.incNiceDodgeCount(false);
			}
			else if (DistanceMin > 0)
			{
				m_MakeMap.incNiceDodgeCount(true);
			}
		}

		m_Anim.SetTrigger(STATE_ATTACK004);
		
		// フェードアウトの時間
		time1				= 1.0f;
		while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
		{
			time1				-= Time.deltaTime;

			yield return 0;
		}
		
		if (Laser00 != null)
		{
			Destroy(Laser00);
			Laser00					= null;
		}

		yield return 0;
	}

	private void CheckAtkD(ref float curTime, float deltaTime)
	{
		// Action D's timeline starts the three laser coroutines as curTime crosses their times,
		// each only if its prefab is loaded.
		float nextTime				= curTime + deltaTime;

		// チュートリアル用
		if (curTime < ATK_D_TUTORIAL1 && nextTime >= ATK_D_TUTORIAL1)
		{
			m_MakeMap.raceView.playActionGuide(ATK_D_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
		}
		
		// 第一レーザー
		if (curTime < ATK_D_EF_WAIT && nextTime >= ATK_D_EF_WAIT && m_FireLaser_01Org != null)
		{
			StartCoroutine(ActionTypeAtkD0());
		}
		
		// 第二レーザー
		if (curTime < ATK_D_EF1_WAIT && nextTime >= ATK_D_EF1_WAIT && m_FireLaser_02Org != null)
		{
			StartCoroutine(ActionTypeAtkD1());
		}

		// ビーム発射
		if (curTime < ATK_D_EF2_WAIT && nextTime >= ATK_D_EF2_WAIT && m_FireLaser_00Org != null)
		{
			StartCoroutine(ActionTypeAtkD2());
		}

		curTime					= nextTime;
	}

	/// <summary>
	/// アクションＤ 前方への２連続大レーザー
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator ActionTypeAtkD()
	{
		// Stage parameters 23–29; only val23 decides whether the defaults replace all seven.
		float	val23			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_023);
		float	val24			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_024);
		float	val25			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_025);
		float	val26			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_026);
		float	val27			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_027);
		float	val28			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_028);
		float	val29			= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_029);

		if (val23 <= 0)
		{
			val23				= 5;
			val24				= 2;
			val25				= 40.0f;
			ATK_D_EF_END		= val23;
			ATK_D_EF1_END		= val23;
			val26				= 70.0f;
			val27				= 10.0f;
			val28				= 1.50f;
			val29				= 100.0f;
		}
		
		// エフェクト生存
		val23					= Mathf.Clamp(val23, 0.1f, 10.0f);
		// One value sets both laser lifetimes, then the beam time follows: 1.5 + 5 - 0.1 = 6.4,
		// and ATK_D_WAIT1 grows to 6.4 + 2 = 8.4 so the first phase holds the whole sweep.
		ATK_D_EF_END			= val23;
		ATK_D_EF1_END			= val23;
		// エフェクト生成タイミング
		ATK_D_EF2_WAIT			= ATK_D_EF1_WAIT + val23 - ATK_D_EF2_WAIT0;
		// エフェクトの回転時間
		ATK_D_EF2_END			= Mathf.Clamp(val24, 0.1f, 10.0f);
		// 回転する角度
		ATK_D_ROT_DEGREE		= Mathf.Clamp(val25, 0.1f, 90.0f);

		// 行動終了タイミング
		ATK_D_WAIT1				= Mathf.Max(ATK_D_WAIT1, ATK_D_EF2_WAIT + ATK_D_EF2_END);
		
		// 回転し終わり直前
		ATK_D_TUTORIAL1			= ATK_D_EF_WAIT + ATK_D_EF_END + ATK_D_TUTORIAL;

		// プレイヤー状態異常発生確率
		ATK_D_SLIP_RATE			= Mathf.Clamp(val26, 0.0f, 1000000.0f);
		
		// プレイヤー状態異常持続時間
		ATK_D_SLIP_TIME			= Mathf.Clamp(val27, 0.01f, 120.0f);
		
		// プレイヤー状態異常間隔
		ATK_D_SLIP_INTERVAL		= Mathf.Clamp(val28, 0.01f, 10.0f);
		
		// プレイヤー状態異常ダメージ量
		ATK_D_SLIP_DAMAGE		= Mathf.Clamp(val29, 1.0f, 1000000000.0f);

		m_ActionRunning			= true;
		m_Action				= eAction.ACTION_ATTACK_D;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_D_START_WAIT1, ATK_D_START_WAIT2));
		SetNotCollision2D(true);
		
		// 前方へ移動
		yield return StartCoroutine(ActionMoveZ(ATK_D_POS_Z, 1.0f));
		
		// 左右をランダムに決定
		atkB_side				= UnityEngine.Random.Range(0, 2);
		
		// State
		m_Anim.SetTrigger(STATE_ATTACK004);

		// キー予告
		float	curTime			= 0.0f;
		// curTime runs across both phases; with defaults the first laser starts at 1.0, the second
		// at 1.5, the guide at 5.5 and the beam coroutine at 6.4.
		float	time1			= ATK_D_WAIT1;
		float	oldX			= m_X;
		float	oldZ			= m_Z;
		float	tgtZ			= m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;

			// 演出
			CheckAtkD(ref curTime, Time.deltaTime);

			// X is held and Z follows the player at ATK_D_POS_Z.
			m_X					= oldX;
			m_Z					= m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
			
			ResetCollision2D();

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		
		// ビーム発射
		time1					= ATK_D_WAIT2;
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
			
			// 演出
			CheckAtkD(ref curTime, Time.deltaTime);

			m_X					= oldX;
			m_Z					= m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
			
			ResetCollision2D();

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// 終了
		time1					= ATK_D_WAIT3;

		// aim戻る
		yield return StartCoroutine(ActionAimRecover(ATK_D_WAIT3));

		// 繰り返し防止
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning			= false;
	}
	
	/// <summary>
	/// アクションＥ 前方からの左右対称２連続攻撃
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkE1()
	{
		// One pass's fire: after ATK_E_EF_WAIT1 the ground fire spawns on the head, fireballs
		// launch during the window, then the effect fades for a second and is destroyed.
		yield return new WaitForSeconds(ATK_E_EF_WAIT1);
		
		Transform	target			= m_HeadPosObj.transform;
		GameObject	Laser00			= GameObject.Instantiate(m_GroundFire_00Org, target.position, target.rotation) as GameObject;
		if (Laser00 != null)
		{
			Laser00.transform.parent	= target;
		
			float	time1			= ATK_E_EF_WAIT1A;
			while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
			{
				time1				-= Time.deltaTime;

				yield return 0;
			}
		
			// ファイアボール発射開始
			time1					= ATK_E_EF_WAIT2 - ATK_E_EF_WAIT1A;
			// time2 starts just under one frame, so the first decrement makes it negative and a
			// fireball launches on the first frame of the window.
			float	time2			= Time.deltaTime - 0.001f;
			while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
			{
				time1				-= Time.deltaTime;
				time2				-= Time.deltaTime;

				// 発射間隔
				if (time2 < 0.0f)
				{
					// Adding the interval instead of resetting carries any overshoot into the next
					// gap.
					time2						+= ATK_E_EF_INTERVAL;

					// ファイアボール原紙用意
					cChaseBullet0653	enemy	= new cChaseBullet0653(m_MakeMap.gameObject);
					if (enemy != null)
					{
						enemy.BULLET_SPEED		= ATK_E_SPEED0 * ATK_E_SPEED;
						// The launch point is the boss position plus ATK_E_EF_POS, with X mirrored
						// by m_Atk_side.
						GameObject		objX	= enemy.EntryDirect(m_MakeMap.transform, m_X + (m_Atk_side == 0 ? ATK_E_EF_POS.x : -ATK_E_EF_POS.x), ATK_E_EF_POS.y, m_Z + ATK_E_EF_POS.z);
						if (objX == null)
						{
							enemy								= null;
						}
						else
						{
							// マーカー
							mbChaseLight	cl					= objX.GetComponentInChildren<mbChaseLight>();
							if (cl != null)
							{
								cl.m_Target						= m_MakeMap.ChasePlayer.GetPlayer();
							}

							m_MakeMap.AddBullets(enemy);
						}
					}
				}

				yield return 0;
			}

			// フェードアウト
			Eff_EnemyEffFade[]	efs	= Laser00.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade ef in efs)
			{
				ef.m_EffStop = true;
			}

			time1				= 1.0f;
			while (time1 > 0.0f && m_NextAction != eAction.ACTION_DEAD)
			{
				time1				-= Time.deltaTime;

				yield return 0;
			}
		
			Destroy(Laser00);
			Laser00					= null;
		}
		
		yield return 0;
	}

	private IEnumerator ActionTypeAtkE2()
	{
		// Calls SetWind after ATK_E_EF_WAIT3.
		yield return new WaitForSeconds(ATK_E_EF_WAIT3);
		
		// 風発生
		SetWind();
	}

	private IEnumerator ActionTypeAtkE3()
	{
		// Shows action E's guide after ATK_E_TUTORIAL.
		yield return new WaitForSeconds(ATK_E_TUTORIAL);

		// チュートリアル用
		m_MakeMap.raceView.playActionGuide(ATK_E_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}

	protected override IEnumerator ActionTypeAtkE()
	{
		// Stage parameters 30–37; only val30 decides whether the defaults replace all eight.
		int		val30					= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_030);
		float	val31					= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_031);
		float	val32					= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_032);
		float	val33					= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_033);
		float	val34					= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_034);
		float	val35					= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_035);
		float	val36					= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_036);
		float	val37					= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_037);

		if (val30 <= 0)
		{
			val30					= 2;
			val31					= 1.50f;
			val32					= 7.0f;
			val33					= 3.0f;
			val34					= 70.0f;
			val35					= 10.0f;
			val36					= 1.50f;
			val37					= 100.0f;
		}
		
		// ファイアボール数
		ATK_E_NUM				= Mathf.Clamp(val30, 1, 5);

		// 発射間隔
		ATK_E_INTERVAL			= Mathf.Clamp(val31, 0.01f, 10.0f);
		
		// 発射速度
		ATK_E_SPEED				= Mathf.Clamp(val32,0.1f, 20.0f);
		
		// プレイヤー攻撃予備
		ATK_E_WAIT3				= Mathf.Clamp(val33, 0.01f, 5.0f);
		
		// プレイヤー状態異常発生確率
		ATK_E_SLIP_RATE			= Mathf.Clamp(val34, 0.0f, 1000000.0f);
		
		// プレイヤー状態異常持続時間
		ATK_E_SLIP_TIME			= Mathf.Clamp(val35, 0.01f, 120.0f);
		
		// プレイヤー状態異常間隔
		ATK_E_SLIP_INTERVAL		= Mathf.Clamp(val36, 0.01f, 10.0f);
		
		// プレイヤー状態異常ダメージ量
		ATK_E_SLIP_DAMAGE		= Mathf.Clamp(val37, 1.0f, 1000000000.0f);

		m_ActionRunning			= true;
		m_Action				= eAction.ACTION_ATTACK_E;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_E_START_WAIT1, ATK_E_START_WAIT2));
		SetNotCollision2D(true);

		// カメラ設定
		m_MakeMap.ChaseCamera.SetBossAim(0.0f);

		// Yaw snaps to 0 with steering off before the passes.
		m_AimRate				= 0.0f;
		m_LastYdeg				= 0;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f , 0.0f );

		// 左右をランダムに決定
		atkB_side				= UnityEngine.Random.Range(0, 2);

		// State
		m_Anim.SetTrigger(STATE_ATTACK005);

		// チュートリアル用	
		StartCoroutine(ActionTypeAtkE2());
		StartCoroutine(ActionTypeAtkE3());

		// 左右どちらかから近づく
		float	curTime			= 0.0f;
		float	time1			= ATK_E_WAIT0A;
		float	oldX			= m_X;
		float	oldY			= m_Y;
		float	oldZ			= m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		// Approach side from atkB_side: 0 goes to -ATK_E_POS_X, 1 to +ATK_E_POS_X.
		float	tgtX			= atkB_side == 0 ? -ATK_E_POS_X : ATK_E_POS_X;
		float	tgtY			= 0;
		float	tgtZ			= m_MakeMap.GetPlayerOffset() + ATK_E_POS_Z1;
		cChaseInterpolate.Function	ease	= cChaseInterpolate.Ease(ATK_E_EASE1);
		
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
			float	rate		= (ATK_E_WAIT0A - time1) / ATK_E_WAIT0A;

			m_X					= ease(oldX, tgtX - oldX, rate, 1.0f);
			m_Z					= m_MakeMap.GetPlayerOffset() + ease(oldZ, tgtZ - oldZ, rate, 1.0f)- m_MakeMap.GetBossZ();

			ResetCollision2D();

			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
	
		}
		
		// 高さ調整
		time1					= ATK_E_WAIT0B;
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;

			// 高さ固定
			m_Y					= ATK_E_POS1.y;

			ResetCollision2D();
			
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		// Reset before the passes and judged only after all passes, once m_BulletNum is back to 0.
		m_DistanceMin		= LARGE_NUM;
		m_BulletNum			= 0;
		// Each pass starts a new ActionTypeAtkE1 that runs alongside the movement.
		for (int	i = 0; i < ATK_E_NUM; i++)
		{
			// 溜めエフェクト
			StartCoroutine(ActionTypeAtkE1());

			// バレットは単一原紙の仕様に則る 
			time1				= ATK_E_WAIT1A;
			m_Atk_side			= (atkB_side + i) & 1;
			oldX				= ATK_E_POS1.x;
			tgtX				= ATK_E_POS2.x;
			m_LastYdeg			= ATK_E_YDEG;
			// Side 0 mirrors the start X, the end X and the head yaw.
			if (m_Atk_side == 0)
			{
				oldX			= -oldX;
				tgtX			= -tgtX;
				m_LastYdeg		= -m_LastYdeg;
			}
			oldY				= ATK_E_POS1.y;
			tgtY					= ATK_E_POS2.y;
			oldZ				= ATK_E_POS1.z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
			tgtZ				= m_MakeMap.GetPlayerOffset() + ATK_E_POS2.z;
			ease				= cChaseInterpolate.Ease(ATK_E_EASE2);
			// Y uses its own easing so height and position can be shaped apart.
			cChaseInterpolate.Function	easeY		= cChaseInterpolate.Ease(ATK_E_EASE2Y);

			// 頭部の角度
			m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, m_LastYdeg , 0.0f );

			// 近づきながらファイアボールを飛ばす
			while (time1 > 0.0f)
			{
				time1				-= Time.deltaTime;
				float	rate		= (ATK_E_WAIT1A - time1) / ATK_E_WAIT1A;

				m_X					= ease(oldX, tgtX - oldX, rate, 1.0f);
				m_Y					= easeY(oldY, tgtY - oldY, rate, 1.0f);
				m_Z					= m_MakeMap.GetPlayerOffset() + ease(oldZ, tgtZ - oldZ, rate, 1.0f) - m_MakeMap.GetBossZ();

				ResetCollision2D();

				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			// ４分の１周
			time1				= ATK_E_WAIT1B;
			// The quarter turn starts from the pass's end point.
			oldX				= tgtX;
			tgtX				= ATK_E_POS3.x;
			if (m_Atk_side == 0)
			{
				tgtX			= -tgtX;
			}
			oldY					= tgtY;
			tgtY				= ATK_E_POS3.y;
			oldZ				= tgtZ;
			tgtZ				= m_MakeMap.GetPlayerOffset() + ATK_E_POS3.z;
			ease				= cChaseInterpolate.Ease(ATK_E_EASE3);
			easeY				= cChaseInterpolate.Ease(ATK_E_EASE3Y);
			while (time1 > 0.0f)
			{
				time1			-= Time.deltaTime;

				float	rate	= (ATK_E_WAIT1B - time1) / ATK_E_WAIT1B;

				m_X				= ease(oldX, tgtX - oldX, rate, 1.0f);
				m_Y				= easeY(oldY, tgtY - oldY, rate, 1.0f);
				m_Z				= m_MakeMap.GetPlayerOffset() + ease(oldZ, tgtZ - oldZ, rate, 1.0f) - m_MakeMap.GetBossZ();

				ResetCollision2D();

				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}			

			if (i < ATK_E_NUM - 1)
			{
				yield return new WaitForSeconds(ATK_E_INTERVAL);
			}
		}

		// 弾が終わるのを待つ
		while (m_BulletNum > 0)
		{
			yield return 0;
		}

		if (m_DistanceMin > ATK_E_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false);
		}
		else if (m_DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true);
		}

		// 攻撃アニメーション
		m_Anim.SetTrigger(STATE_ATTACK005);
		m_ChanceTime			= true;
		
		// 待機
		m_X						= ATK_E_POS4.x;
		m_Y						= ATK_E_POS4.y;
		
		time1					= ATK_E_WAIT2;
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
			
			m_Z					= m_MakeMap.GetPlayerOffset() + ATK_E_POS4.z - m_MakeMap.GetBossZ();

			ResetCollision2D();
			
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		
		// カメラを戻す
		m_MakeMap.ChaseCamera.SetBossAim(1.0f);

		// aim戻る
		yield return StartCoroutine(ActionAimRecover(ATK_E_WAIT3));

		// 繰り返し防止
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning			= false;
	}
	
	/// <summary>
	/// アクションＦ 前方から配下の召喚
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkF1()
	{
		// Spawns ATK_F_SERVANT_NUM servants, one every ATK_F_SERVANT_INTERVAL, each handed the
		// same tbl array refilled with integer-scaled parameters.
		int[]	tbl					= new int[10];
		
		// 仲間から見えるように
		yield return 0;

		for (int i = 0; i < ATK_F_SERVANT_NUM; i++)
		{
			cChaseEnemy058	enemy	                        = new cChaseEnemy058(m_MakeMap.gameObject);
			if (enemy != null)
			{
				// tbl[0] is the boss Z relative to the player offset, truncated; times are in
				// hundredths and speed in tenths.
				tbl[0]                              = (int)(m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ());
				tbl[1]                              = (int)(ATK_F_SERVANT_WAIT1 * 100);
				tbl[2]                              = (int)(ATK_F_SERVANT_SPEED * 10);
				tbl[3]                              = (int)(ATK_F_SERVANT_WAIT2 * 100);
				tbl[4]                              = (int)(ATK_F_SLIP_RATE);
				tbl[5]                              = (int)(ATK_F_SLIP_TIME * 100);
				tbl[6]                              = (int)(ATK_F_SLIP_INTERVAL * 100);
				tbl[7]                              = (int)(ATK_F_SLIP_DAMAGE);
				int	        side                    = UnityEngine.Random.Range(0, 2);
				float	    x                       = UnityEngine.Random.Range(ATK_F_EF_X1, ATK_F_EF_X2) * (side == 0 ? -1.0f : 1.0f);

				// 召喚位置を範囲内に収める
				x							        = Mathf.Clamp(m_X + x, -ATK_F_EF_MAX_X, ATK_F_EF_MAX_X);
				
				// The lane argument is (x + 2) * 10 truncated: x 0 gives 20, x 2.6 gives 46, x
				// -2.6 gives -6.
				GameObject	obj                     = enemy.EntryEnemy(m_MakeMap.transform, ATK_F_SERVANT_KIND, (int)((x + 2.0f) * 10), false, 0, tbl);
				
				if (obj == null)
				{
					enemy                           = null;
				}
				else
				{
					m_MakeMap.AddChaseEnemies(enemy);
					enemy.SetupAttribute(cChaseItem.eItemKind.NONE, 58);
				}
			}
			yield return new WaitForSeconds(ATK_F_SERVANT_INTERVAL);
		}
	}

	/// <summary>
	/// 配下へのチュートリアル 前方から配下の召喚
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionTypeAtkF2(float wait)
	{
		// Shows the MOVE guide after wait seconds.
		yield return new WaitForSeconds(wait);
		
		// チュートリアル用	
		m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
	}

	protected override IEnumerator ActionTypeAtkF()
	{
		// Stage parameters 38–46; only val38 decides whether the defaults replace all nine.
		int		val38				= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_038);
		float	val39				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_039);
		float	val40				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_040);
		float	val41				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_041);
		float	val42				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_042);
		float	val43				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_043);
		float	val44				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_044);
		float	val45				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_045);
		float	val46				= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_046);

		if (val38 <= 0)
		{
			val38					= 3;
			val39					= 1.50f;
			val40					= 2.0f;
			val41					= 10.0f;
			val42					= 2.0f;
			val43					= 70.0f;
			val44					= 10.0f;
			val45					= 1.50f;
			val46					= 100.0f;
		}
		
		// 召喚数
		ATK_F_SERVANT_NUM			= Mathf.Clamp(val38, 1, 10);

		// 召喚間隔
		ATK_F_SERVANT_INTERVAL		= Mathf.Clamp(val39, 0.01f, 10.0f);

		// 配下出現待機
		ATK_F_SERVANT_WAIT1			= Mathf.Clamp(val40, 0.01f, 10.0f);

		// 配下移動速度
		ATK_F_SERVANT_SPEED			= Mathf.Clamp(val41, 0.01f, 20.0f);

		// プレイヤー攻撃予備
		ATK_F_SERVANT_WAIT2			= Mathf.Clamp(val42, 0.01f, 10.0f);
		
		// プレイヤー状態異常発生確率
		ATK_F_SLIP_RATE				= Mathf.Clamp(val43, 0.0f, 1000000.0f);
		
		// プレイヤー状態異常持続時間
		ATK_F_SLIP_TIME				= Mathf.Clamp(val44, 0.01f, 120.0f);
		
		// プレイヤー状態異常間隔
		ATK_F_SLIP_INTERVAL			= Mathf.Clamp(val45, 0.01f, 10.0f);
		
		// プレイヤー状態異常ダメージ量
		ATK_F_SLIP_DAMAGE			= Mathf.Clamp(val46, 1.0f, 1000000000.0f);

		m_ActionRunning				= true;
		m_Action					= eAction.ACTION_ATTACK_F;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_F_START_WAIT1, ATK_F_START_WAIT2));
		SetNotCollision2D(true);
		
		// 前方へ移動
		yield return StartCoroutine(ActionMoveZ(ATK_F_POS_Z, 1.0f));
		
		// 配下召喚
		StartCoroutine(ActionTypeAtkF1());

		// チュートリアル用	
		StartCoroutine(ActionTypeAtkF2(ATK_F_TUTORIAL));
		
		// 召喚後の待機時間
		yield return new WaitForSeconds(ATK_F_WAIT1);
		
		// 配下全滅待ち
		float	DistanceMin = LARGE_NUM;
		// Each frame scans m_MakeMap.ChaseEnemies for servants and tracks the closest horizontal
		// distance to the first enabled layer 11 collider of each.
		while (true)
		{
			ArrayList	enemies		= m_MakeMap.ChaseEnemies;
			int		enemyNum		= enemies.Count;

			int		found			= 0;
			for (int i = 0; i < enemyNum; i++)
			{
				cChaseEnemy e1		= enemies[i] as cChaseEnemy;
				if (e1.m_EnemyId == ATK_F_SERVANT_ID)
				{
					found++;
					
					// 判定
					if (DistanceMin > 0.0f)
					{
						GameObject	servantObj		= e1.GetObject();
						if (servantObj != null)
						{
							cChaseCollision[]		ccs		= servantObj.GetComponentsInChildren<cChaseCollision>();
							
							GameObject	hitObj		= null;
							foreach (cChaseCollision cc in ccs)
							{
								if (cc.gameObject.layer != 11)
									continue;

								Collider	col = cc.gameObject.GetComponent<Collider>();
								if (col == null)
									continue;

								if(col.enabled == false)
									continue;

								hitObj		= cc.gameObject;
								break;
							}
							
							if (hitObj != null)
							{
								Vector3		pos2	= m_MakeMap.GetPlayer().transform.position;
								
								// Distance is taken in the collider parent's space, in the XZ
								// plane.
								Vector3		p		= hitObj.transform.parent.InverseTransformPoint(pos2);

								Vector2		v		= new Vector2(p.x, p.z);
								
								float		d		= v.magnitude;

								if (DistanceMin > d)
								{
									DistanceMin		= d;
								}
							}
						}
					}

				}
			}

			// プレイヤーがダメージを受けているカメラ状態にあるか否か
			if (m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f)
			{
				// A damage camera or barrier wait marks a hit and stops further distance checks.
				DistanceMin			= 0.0f;
			}
			
			// Ends on the first frame that no registered enemy carries ATK_F_SERVANT_ID; it does
			// not wait for ActionTypeAtkF1 to finish spawning.
			if (found == 0)
			{
				break;
			}
			
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		
		// 判定終了
		if (DistanceMin > ATK_F_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false);
		}
		else if (DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true);
		}

		// 繰り返し防止
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning				= false;
	}

	
	/// <summary>
	/// アクションＨ 死亡
	/// </summary>
	/// <returns></returns>
	protected override IEnumerator ActionTypeDead()
	{
		// Death: hold at m_LastZ, spawn the fade-in effect on the control object, run every
		// Eff_EnemyFade2 in reverse, and keep holding position for 10 seconds.
		m_ActionRunning				= true;
		m_Action					= eAction.ACTION_DEAD;
		
		// 画面上りで倒す　ダメージが大きすぎるとプレイヤーが触れて死ぬ演出
		MoveZ(m_LastZ, 0.5f);
		yield return 0;

		// 何かエフェクトを発生
		if (m_FadeInM_00Org != null && m_ControlObject != null)
		{
			GameObject	obj1			= GameObject.Instantiate(m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj1.transform.parent		= m_ControlObject.transform;
		}
		
		// モデルをフェードアウトさせる
		Eff_EnemyFade2[]		efs		= m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 ef in efs)
		{
			ef.reverse		= true;
			ef.m_DoStart	= true;
		}
		
		// 終了待ち
		float	time1					= 10.0f;
		while (time1 > 0.0f)
		{
			time1				-= Time.deltaTime;
			
			MoveZ(m_LastZ, 0.5f);

			yield return 0;
		}
		
		// 繰り返し防止
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// Update
	/// </summary>
	public override void Update()
	{
		// After base.Update, steers the control object's yaw toward the player.
		base.Update();
		
		// 視線
		if (m_MakeMap == null)
		{
			return;
		}

		// 視線方向調整
		if (m_AimBaseRate == 0.0f || cBattleParam.instance.enemy.hp == 0)
		{
			// With base aim off or HP at 0, yaw snaps to 0 every frame, overriding any other
			// writer.
			m_LastYdeg				= 0;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, 0.0f , 0.0f );
		}
		else if (m_AimRate > 0.0f)
		{
			Vector3		pos2		= m_MakeMap.GetPlayer().transform.position;
			Vector3		p1			= m_ControlObject.transform.parent.InverseTransformPoint(pos2);
			// Target yaw from the player's position in the control object's parent space, using
			// the same atan2 minus 90 form as CheckAtkC.
			float		yrad1		= Mathf.Atan2(-p1.z, p1.x);
			float		ydeg1		= yrad1 * Mathf.Rad2Deg - 90.0f;

			// 近い方向へ回るように角度を補正
			if (ydeg1 > m_LastYdeg + 180.0f)
			{
				// Unwrap toward the nearer turn: from -170 to a target of 170, 170 is above -170 +
				// 180, so it becomes -190 and the head turns 20 degrees instead of 340.
				ydeg1				-= 360.0f;
			}
			else if (ydeg1 < m_LastYdeg - 180.0f)
			{
				ydeg1				+= 360.0f;
			}

			// Smoothing step: at 60 fps, 15 * 0.0167 is about 0.25, scaled by m_AimRate, so with
			// full aim the yaw closes a quarter of the gap each frame.
			ydeg1					= Mathf.Lerp(m_LastYdeg, ydeg1, Mathf.Clamp01(15.0f * Time.deltaTime) * m_AimRate);
			// The result is wrapped back into -180 to 180 before it is stored.
			if (ydeg1 > 180.0f)
			{
				ydeg1				-= 360.0f;
			}
			else if (ydeg1 < -180.0f)
			{
				ydeg1				+= 360.0f;
			}

			m_LastYdeg				= ydeg1;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0.0f, ydeg1 , 0.0f );
		}
	}
}
