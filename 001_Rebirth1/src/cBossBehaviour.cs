/*
 * Drives a chase boss through a single pending action. Callers set m_NextAction through SetAction,
 * and Update uses StartAction and GetActionCoroutine to start the matching coroutine once nothing
 * is running, or at once for ACTION_DEAD. Each action coroutine sets m_ActionRunning, moves m_X
 * and m_Z in lane units, keeps the 2D collider in step through ResetCollision2D, and yields
 * ActionDeadCheck every frame so that defeat interrupts it. ExecuteDamage turns an attack into a
 * damage value for the virtual ExecDamage, while ExecDamage1st and HealHP change the HP shared
 * through cBattleParam.instance.enemy. The fade-in prefabs are static, shared by every boss, and
 * cleared by unloadCommon.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;

/// <summary>
/// ボスの基本動作。mbChaseBossAI や cMakeMap が SetAction で次のアクションを指定し、
/// Update が空いた時に対応する ActionType* コルーチンを起動する。
/// 位置 m_X / m_Z はレーン単位で、m_Z は GetBossZ() からのオフセット。
/// </summary>
public class cBossBehaviour : MonoBehaviour
{
	/// <summary>
	/// The order here matters. IsMoveAction tests the range MOVE_A..COURSE_B, and ActionTypeA turns
	/// MOVE_A..MOVE_E into lane positions by their offset from MOVE_A.
	/// </summary>
	public enum eAction {
		ACTION_DEAD,
		ACTION_RANDOM,
		ACTION_ATTACK_A,
		ACTION_ATTACK_B,
		ACTION_ATTACK_C,
		ACTION_ATTACK_D,
		ACTION_ATTACK_E,
		ACTION_ATTACK_F,
		ACTION_ATTACK_G,
		ACTION_NEAR_ATTACK_A,
		ACTION_NEAR_ATTACK_B,
		ACTION_NEAR_ATTACK_C,
		ACTION_RESTART,
		ACTION_RESTART2,
		ACTION_JUMP,
		ACTION_MOVE_A,
		ACTION_MOVE_B,
		ACTION_MOVE_C,
		ACTION_MOVE_D,
		ACTION_MOVE_E,
		ACTION_COURSE_A,
		ACTION_COURSE_B,
	}

	// 共通エフェクト（フェードイン）
	public const string COMMON_FADE_PATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/";
	/// <summary>
	/// These are loaded once by the first Start that finds them null and are then shared by every
	/// boss until unloadCommon.
	/// </summary>
	protected static GameObject m_FadeInM_00Org = null;
	protected static GameObject m_FadeInL_00Org = null;
	protected static GameObject m_FadeInL_01Org = null;

	[HideInInspector]
	public cMakeMap m_MakeMap;
	[HideInInspector]
	public Animator m_Anim = null;
	protected GameObject m_SeBody = null;

	/// <summary>
	/// m_Action is the action last started; m_NextAction is the pending request. Running loops
	/// compare the two to tell when they have been replaced.
	/// </summary>
	public eAction m_Action = eAction.ACTION_RANDOM;
	public eAction m_NextAction = eAction.ACTION_RANDOM;
	/// <summary>
	/// Update starts the next action only while this is false; each action coroutine clears it when
	/// it ends.
	/// </summary>
	public bool m_ActionRunning = false;
	/// <summary>
	/// Becomes true once ACTION_DEAD starts, and stays true. After that, Update and StartAction do
	/// nothing.
	/// </summary>
	bool m_Dead = false;

	/// <summary>
	/// m_X is in lanes and scaled by m_ScaleX. m_Z is an offset from GetBossZ scaled by m_ScaleZ.
	/// m_Y is the 0..1 jump height.
	/// </summary>
	public float m_X;
	public float m_Y;
	public float m_Z;
	/// <summary>
	/// m_XSpeed is in lanes per second. m_XMax bounds both the random wander and the MOVE lane
	/// positions to plus or minus that value.
	/// </summary>
	protected float m_XSpeed = 2.0f;
	protected float m_XMax = 2.0f;
	protected float m_ScaleX = 0;
	protected float m_ScaleZ = 0;
	protected float m_AimBaseRate = 1.0f;
	protected float m_BodyRadius = 0.5f;

	/// <summary>
	/// Only slot 0 lets ActionDeadCheck queue death from the shared HP.
	/// </summary>
	public int m_Slot = 0;
	public bool m_ThroughCollision = false;
	protected bool m_ChanceTime = false;
	protected bool m_CollisionSleep = false;
	bool m_NotCollision2D = false;

	public string TR_RESTART_ENEMY = "Restart";
	public string STATE_RUN_NORMAL = "Base Layer.Run_Normal";
	public float RESTART_WAIT = 1.0f;
	public float AFTER_LIMIT_BREAK_ESCAPE = 20.0f;
	public float AVEX_SCALE = 0.5f;
	public float BOSS_BORDER_LINE = 30.0f;
	public float m_VisibilityInRange = 30.0f;
	public float m_VisibilityOutRange = 100.0f;
	// アクションに合わせて流すボスの台詞（空なら流さない）
	public string SE_ACTION_CAPTION = "";

	protected int[] posIdx = null;

	cChaseEnemy m_ChaseEnemy = null;
	/// <summary>
	/// The previous frame's X, from which UpdateBoss derives the steering value.
	/// </summary>
	float m_PrevX = 0;
	float m_HandleDir = 0;

	public long HealSum { get; set; }
	public float EscapeLength { get; set; }
	public float CurrentSpeed { get; set; }
	public float DefaultSpeed { get; set; }
	public bool NotCollision2D { get { return m_NotCollision2D; } }
	public bool CollisionSleep { get { return m_CollisionSleep; } }

	public cChaseEnemy ChaseEnemy
	{
		get
		{
			// Fetched from the map on demand; while GetBoss returns null, each access tries again.
			if (m_ChaseEnemy == null && m_MakeMap != null) m_ChaseEnemy = m_MakeMap.GetBoss();
			return m_ChaseEnemy;
		}
		set { m_ChaseEnemy = value; }
	}

	public cChaseMove2D Move2D
	{
		get { return (ChaseEnemy != null) ? ChaseEnemy.Move2D : null; }
	}

	protected int IllSize
	{
		get { return (ChaseEnemy != null) ? ChaseEnemy.IllSize : 0; }
		set { if (ChaseEnemy != null) ChaseEnemy.IllSize = value; }
	}

	public void SetMakeMap(cMakeMap map)
	{
		m_MakeMap = map;
	}

	/// <summary>
	/// ステージパラメータの種類からボスのアクションへ
	/// </summary>
	public static eAction GetAction(cChaseStageParam.eStageParamKind kind)
	{
		switch (kind) {
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_A: return eAction.ACTION_ATTACK_A;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_B: return eAction.ACTION_ATTACK_B;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_C: return eAction.ACTION_ATTACK_C;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_D: return eAction.ACTION_ATTACK_D;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_E: return eAction.ACTION_ATTACK_E;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_F: return eAction.ACTION_ATTACK_F;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_G: return eAction.ACTION_ATTACK_G;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA: return eAction.ACTION_NEAR_ATTACK_A;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB: return eAction.ACTION_NEAR_ATTACK_B;
		case cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC: return eAction.ACTION_NEAR_ATTACK_C;
		case cChaseStageParam.eStageParamKind.BOSS_MOVE_A: return eAction.ACTION_MOVE_A;
		case cChaseStageParam.eStageParamKind.BOSS_MOVE_B: return eAction.ACTION_MOVE_B;
		case cChaseStageParam.eStageParamKind.BOSS_MOVE_C: return eAction.ACTION_MOVE_C;
		case cChaseStageParam.eStageParamKind.BOSS_MOVE_D: return eAction.ACTION_MOVE_D;
		case cChaseStageParam.eStageParamKind.BOSS_MOVE_E: return eAction.ACTION_MOVE_E;
		}
		return eAction.ACTION_RANDOM;
	}

	static bool IsMoveAction(eAction action)
	{
		return action == eAction.ACTION_RANDOM || (action >= eAction.ACTION_MOVE_A && action <= eAction.ACTION_COURSE_B);
	}

	/// <summary>
	/// After clearing, the next Start loads the prefabs again.
	/// </summary>
	public static void unloadCommon()
	{
		m_FadeInM_00Org = null;
		m_FadeInL_00Org = null;
		m_FadeInL_01Org = null;
	}

	public virtual void preload()
	{
	}

	public virtual void Start()
	{
		// SetMakeMap must be called before Start. Without a map, Start returns early, the scales
		// stay 0 and the speeds are never set.
		if (m_MakeMap == null) return;
		m_ScaleX = m_MakeMap.GetLaneSize();
		m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

		if (m_FadeInM_00Org == null) {
			m_FadeInM_00Org = cResources.Load(COMMON_FADE_PATH + "Eff_EnemyFadeIn_M_00.prefab", typeof(GameObject)) as GameObject;
			m_FadeInL_00Org = cResources.Load(COMMON_FADE_PATH + "Eff_EnemyFadeIn_L_00.prefab", typeof(GameObject)) as GameObject;
			m_FadeInL_01Org = cResources.Load(COMMON_FADE_PATH + "Eff_EnemyFadeIn_L_01.prefab", typeof(GameObject)) as GameObject;
		}

		// アニメーターとサウンドの本体
		if (m_Anim == null) m_Anim = gameObject.GetComponentInChildren<Animator>();
		// Ensures the animator's object carries a cChaseAudioClip for GetAudio to find.
		if (m_SeBody == null && m_Anim != null) {
			m_SeBody = m_Anim.gameObject;
			if (m_SeBody.GetComponent<cChaseAudioClip>() == null) m_SeBody.AddComponent<cChaseAudioClip>();
		}

		// ステージパラメータ
		float border = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_BORDER_LINE);
		// A stage value of 0 or below keeps the value set in the inspector.
		if (border > 0) BOSS_BORDER_LINE = border;
		if (m_MakeMap.ChasePlayer != null) {
			// For example, a stage speed of 150 with Camera2DispSpeed 2 gives 150 × 0.01 × 2 = 3.
			// Without a player, DefaultSpeed keeps its default of 0.
			DefaultSpeed = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_SPEED) * 0.01f * m_MakeMap.ChasePlayer.Camera2DispSpeed;
		}
		CurrentSpeed = DefaultSpeed;
		// Seeding m_PrevX keeps the first HandleDir from reading a jump from 0.
		m_PrevX = m_X;
	}

	/// <summary>
	/// 空いていれば次のアクションを起動する
	/// </summary>
	public virtual void Update()
	{
		if (m_MakeMap == null || m_Dead) return;
		if (m_NextAction == eAction.ACTION_DEAD) {
			// 実行中の攻撃は ActionDeadCheck で抜けるので、待たずに倒れる
			StartAction();
		} else if (!m_ActionRunning) {
			StartAction();
		}
	}

	public void StartAction(eAction action)
	{
		// This sets the request directly, so it also works where SetAction would refuse;
		// StartAction still does nothing once m_Dead is set.
		m_NextAction = action;
		StartAction();
	}

	public void StartAction()
	{
		if (m_Dead) return;
		// RESTART2 is folded into RESTART, so m_Action never holds RESTART2.
		if (m_NextAction == eAction.ACTION_RESTART2) m_NextAction = eAction.ACTION_RESTART;
		m_Dead = (m_NextAction == eAction.ACTION_DEAD);
		m_ChanceTime = false;
		m_Action = m_NextAction;
		m_ActionRunning = true;
		// A coroutine that is already running is not stopped here. It ends through its own loop
		// check once m_NextAction differs from the action it is running.
		StartCoroutine(GetActionCoroutine(m_NextAction));
	}

	IEnumerator GetActionCoroutine(eAction action)
	{
		switch (action) {
		case eAction.ACTION_DEAD: return ActionTypeDead();
		case eAction.ACTION_ATTACK_A: return ActionTypeAtkA();
		case eAction.ACTION_ATTACK_B: return ActionTypeAtkB();
		case eAction.ACTION_ATTACK_C: return ActionTypeAtkC();
		case eAction.ACTION_ATTACK_D: return ActionTypeAtkD();
		case eAction.ACTION_ATTACK_E: return ActionTypeAtkE();
		case eAction.ACTION_ATTACK_F: return ActionTypeAtkF();
		case eAction.ACTION_ATTACK_G: return ActionTypeAtkG();
		case eAction.ACTION_NEAR_ATTACK_A: return ActionTypeNAtkA();
		case eAction.ACTION_NEAR_ATTACK_B: return ActionTypeNAtkB();
		case eAction.ACTION_NEAR_ATTACK_C: return ActionTypeNAtkC();
		case eAction.ACTION_RESTART:
		case eAction.ACTION_RESTART2: return ActionTypeRestart();
		case eAction.ACTION_JUMP: return ActionTypeJump();
		case eAction.ACTION_RANDOM: return ActionTypeRandom();
		}
		// MOVE_A..MOVE_E and the COURSE actions all run through ActionTypeA.
		return ActionTypeA();
	}

	public void SetAction(eAction action)
	{
		// 倒れた後は受け付けない
		if (m_Dead || m_NextAction == eAction.ACTION_DEAD) return;
		m_NextAction = action;
	}

	/// <summary>
	/// For example, a pending ATTACK_A that has not started yet counts as busy, and so does a
	/// running ATTACK_A. A running MOVE_B with MOVE_C pending does not.
	/// </summary>
	public bool IsActionBusy()
	{
		if (m_NextAction != m_Action && !IsMoveAction(m_NextAction)) return true;
		return m_ActionRunning && !IsActionMove();
	}

	public bool IsActionMove()
	{
		return IsMoveAction(m_Action);
	}

	public bool IsChanceTime()
	{
		return m_ChanceTime;
	}

	public bool IsFar()
	{
		return m_MakeMap != null && m_MakeMap.DistanceToBoss >= m_VisibilityOutRange;
	}

	public void UpdateBoss()
	{
		if (m_MakeMap == null || Time.deltaTime <= 0 || m_XSpeed <= 0) return;
		// Divides this frame's X change by the largest possible step. With m_XSpeed 2 and
		// deltaTime 0.02 the largest step is 0.04, so a move of 0.02 gives 0.5. Call this after
		// the frame's movement and before LateUpdateBoss; when paused, the guard keeps the old
		// value.
		m_HandleDir = Mathf.Clamp((m_X - m_PrevX) / (m_XSpeed * Time.deltaTime), -1.0f, 1.0f);
	}

	public void LateUpdateBoss()
	{
		m_PrevX = m_X;
	}

	// 左右の舵（-1..1）
	public float HandleDir()
	{
		return m_HandleDir;
	}

	// プレイヤーのバリアに当たったら距離をとる
	public void BarrierHit()
	{
		// This only ever raises EscapeLength to at least AFTER_LIMIT_BREAK_ESCAPE and never lowers
		// it.
		if (EscapeLength < AFTER_LIMIT_BREAK_ESCAPE) EscapeLength = AFTER_LIMIT_BREAK_ESCAPE;
	}

	public void SetNotCollision2D(bool inout_flag)
	{
		m_NotCollision2D = inout_flag;
	}

	/// <summary>
	/// 2D当たり判定を m_X / m_Z の位置に合わせる
	/// </summary>
	public void ResetCollision2D()
	{
		if (m_MakeMap == null || ChaseEnemy == null || ChaseEnemy.Collision2D == null) return;
		// For example, m_X 1 with a lane size of 1.5 puts the collider at x = 1.5.
		ChaseEnemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, (m_MakeMap.GetBossZ() + m_Z) * m_ScaleZ, 0.0f);
	}

	public void MoveZ(float z, float rate = 1.0f)
	{
		// A rate of 1 snaps straight to z; a rate of 0.5 closes half the remaining gap on each
		// call.
		m_Z = Mathf.Lerp(m_Z, z, rate);
		ResetCollision2D();
	}

	public GameObject GetEmitter()
	{
		return (ChaseEnemy != null) ? ChaseEnemy.GetEmitter() : gameObject;
	}

	// 0..num-1 を並べ替えて posIdx へ
	protected void SetRandomIndex(int num)
	{
		posIdx = new int[num];
		for (int i = 0; i < num; ++i) posIdx[i] = i;
		for (int i = num - 1; i > 0; --i) {
			int j = Random.Range(0, i + 1);
			int t = posIdx[i];
			posIdx[i] = posIdx[j];
			posIdx[j] = t;
		}
	}

	cChaseAudioClip GetAudio()
	{
		// Prefers m_SeBody and otherwise the animator's object; Start adds the clip component
		// there.
		GameObject body = (m_SeBody != null) ? m_SeBody : ((m_Anim != null) ? m_Anim.gameObject : null);
		return (body != null) ? body.GetComponent<cChaseAudioClip>() : null;
	}

	public void PlayAudio(string str, GameObject targetObj = null)
	{
		cChaseAudioClip audio = GetAudio();
		if (audio != null) audio.PlayAudioTarget(str, targetObj);
	}

	public void PlayAudioForce(string str)
	{
		cChaseAudioClip audio = GetAudio();
		if (audio != null) audio.PlayAudioTarget(str, null, true);
	}

	public void StopAudio(string str)
	{
		cChaseAudioClip audio = GetAudio();
		if (audio != null) audio.StopAudio(str);
	}

	public void ExecActionCaption()
	{
		if (!string.IsNullOrEmpty(SE_ACTION_CAPTION)) PlayAudio(SE_ACTION_CAPTION);
	}

	/// <summary>
	/// Waits waitTime seconds of frame time, then plays the caption. A value of 0 or below plays it
	/// on the first step.
	/// </summary>
	protected IEnumerator ActionCaption(float waitTime)
	{
		while (waitTime > 0) {
			waitTime -= Time.deltaTime;
			yield return 0;
		}
		ExecActionCaption();
	}

	//------------------------------------------------------------------
	// ダメージ
	//------------------------------------------------------------------

	public void ExecuteDamage(cChaseCollision cc)
	{
		cChaseAttackInfo cai = cChaseAttackInfo.GetFromParent(cc.m_OtherObject);
		// Hits with no attack info, or marked m_NoHit, are ignored.
		if (cai == null || cai.m_NoHit) return;
		if (cai.m_MateriaAction == eMateriaAction.POISON) {
			// 毒は時間をかけて削る
			cChaseMateria00081Beh poison = gameObject.AddComponent<cChaseMateria00081Beh>();
			poison.m_Cai = cai;
			poison.m_Enemy = ChaseEnemy;
			poison.m_Behaviour = this;
			return;
		}
		ExecuteDamage(cai, true, 0);
	}

	public void ExecuteDamage(cChaseAttackInfo cai, bool hitEffect, int flag = 0)
	{
		cChaseEnemy enemy = ChaseEnemy;
		if (m_MakeMap == null || enemy == null || !m_MakeMap.IsRaceStatRace()) return;
		// Nothing happens outside the race state or once the shared HP reaches 0, so hits after
		// defeat are not counted.
		if (cBattleParam.instance.enemy.hp == 0) return;

		long damageValue = cChaseAttackInfo.GetDamage(cai, enemy.m_DefenceParam);
		enemy.DamageType = cChaseAttackInfo.GetEffectType(cai, enemy.m_DefenceParam);
		if (hitEffect) {
			float attributeEffect = cChaseAttackInfo.GetAttributeEffect(cai, enemy.m_DefenceParam);
			enemy.SetHitEffect(GetEmitter(), m_BodyRadius, cai, true, attributeEffect);
		}
		// Only positive damage counts toward the max-damage and total statistics.
		if (damageValue > 0) {
			cBattleParam.instance.addMaxDamage(damageValue);
			cBattleParam.instance.totalDamageCount += damageValue;
		}
		// Every LIMIT_BURST hit adds to the count, even one that deals no damage.
		if (cai.m_Kind == cChaseStageParam.eStageParamKind.LIMIT_BURST) {
			m_MakeMap.m_LimitBurstDefeatCount++;
		}
		ExecDamage(damageValue, flag);
		cai.isCalcDamage = false;
	}

	/// <summary>
	/// 共有のボス体力を削る。戻り値は残り体力、damage は実際に減った量（回復は負）
	/// </summary>
	protected long ExecDamage1st(long damageValue, ref long damage)
	{
		cBattlePlayerParam param = cBattleParam.instance.enemy;
		long before = param.hp;
		// With hp 100 and max 120: damageValue 30 gives hp 70 and damage 30; damageValue -50 is
		// clamped to 120, gives damage -20 and adds 20 to HealSum; damageValue 200 gives hp 0 and
		// damage 100.
		long hp = before - damageValue;
		if (hp < 0) hp = 0;
		if (hp > param.hpMax) hp = param.hpMax;
		param.hp = hp;
		damage = before - hp;
		if (hp > before) HealSum += hp - before;
		return hp;
	}

	public void HealHP(long value)
	{
		cBattlePlayerParam param = cBattleParam.instance.enemy;
		// A defeated boss cannot be healed. For example, hp 110 with max 120 and a value of 30
		// becomes 120, and HealSum grows by 10.
		if (param.hp == 0) return;
		long hp = param.hp + value;
		if (hp > param.hpMax) hp = param.hpMax;
		HealSum += hp - param.hp;
		param.hp = hp;
		if (m_MakeMap != null) m_MakeMap.raceView.SetEnemyHp(param.hp, param.hpMax);
	}

	/// <summary>
	/// 照準マークにダメージ値を出す
	/// </summary>
	public virtual void ExecDamage(long damageValue, int flag)
	{
		cChaseEnemy enemy = ChaseEnemy;
		if (enemy == null) return;
		enemy.LastDamageValue = damageValue;
		if (enemy.LockOnObj == null) return;
		// The damage type chosen in ExecuteDamage picks the lock-on message. ABSORB sends the
		// absolute value, so a negative amount shows as positive.
		switch (enemy.DamageType) {
		case cChaseAttackInfo.eEffectType.WEAK: enemy.LockOnObj.SendMessage("SetDamageW1", (int)damageValue); break;
		case cChaseAttackInfo.eEffectType.WEAK2: enemy.LockOnObj.SendMessage("SetDamageW2", (int)damageValue); break;
		case cChaseAttackInfo.eEffectType.RESIST: enemy.LockOnObj.SendMessage("SetDamageR1", (int)damageValue); break;
		case cChaseAttackInfo.eEffectType.ABSORB: enemy.LockOnObj.SendMessage("SetDamageAB", (int)Mathf.Abs((float)damageValue)); break;
		case cChaseAttackInfo.eEffectType.NO_EFFECT: enemy.LockOnObj.SendMessage("SetDamageNE", (int)damageValue); break;
		case cChaseAttackInfo.eEffectType.NO_EFFECT2: enemy.LockOnObj.SendMessage("SetDamageNE2", (int)damageValue); break;
		default: enemy.LockOnObj.SendMessage("SetDamage", (int)damageValue); break;
		}
	}

	// デバッグ用の体力表示
	protected void SetDamage(long damageValue)
	{
		// Sends the current hp/hpMax ratio to the lock-on gauge.
		if (ChaseEnemy != null && ChaseEnemy.LockOnObj != null) ChaseEnemy.LockOnObj.SendMessage("SetGauge", (float)cBattleParam.instance.enemy.hp / (float)cBattleParam.instance.enemy.hpMax);
	}

	/// <summary>
	/// 倒れた時：照準を外す
	/// </summary>
	protected void ExecDead()
	{
		// Update starts the death action on the next frame even if an attack is still running.
		m_NextAction = eAction.ACTION_DEAD;
		cChaseEnemy enemy = ChaseEnemy;
		if (enemy != null) enemy.Targeted = false;
	}

	//------------------------------------------------------------------
	// アクション
	//------------------------------------------------------------------

	// 1フレーム待って、倒れていたら m_NextAction を ACTION_DEAD に
	protected IEnumerator ActionDeadCheck()
	{
		// Callers yield this once per frame, so it doubles as the frame wait, and it queues death
		// for slot 0 when the shared HP is 0.
		yield return 0;
		if (m_Slot == 0 && cBattleParam.instance.enemy.hp == 0) m_NextAction = eAction.ACTION_DEAD;
	}

	// その場で待つ
	protected IEnumerator ActionWaitZ(float waitTime)
	{
		float posX = m_X;
		float posZ = m_Z;
		while (waitTime > 0) {
			waitTime -= Time.deltaTime;
			// Position is reset every frame, which undoes any change made elsewhere while waiting.
			m_X = posX;
			m_Z = posZ;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
	}

	// waitTime1 待ってから、走りに戻るまで（最大 waitTime2）待つ
	protected IEnumerator WaitForRun(float waitTime1, float waitTime2)
	{
		yield return StartCoroutine(ActionWaitZ(waitTime1));
		while (waitTime2 > 0 && m_NextAction != eAction.ACTION_DEAD) {
			// Ends early once the animator is back in the normal run state; otherwise it waits at
			// most waitTime2 seconds.
			if (m_Anim != null && m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_RUN_NORMAL)) yield break;
			waitTime2 -= Time.deltaTime;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
		}
	}

	// プレイヤーから見た Z を m_Z に
	float PlayerRelativeZ(float z)
	{
		// Converts a distance from the player into the boss offset. For example, player Z 50, boss
		// Z 40 and z 5 give m_Z = 15.
		return m_MakeMap.GetPlayerZ() - m_MakeMap.GetBossZ() + z;
	}

	// (x, z) へ time 秒で移動。z はプレイヤーからの距離。track ならプレイヤーを追い続ける
	IEnumerator ActionMove(bool moveX, float x, float z, float time, bool track)
	{
		float posX = m_X;
		float posZ = m_Z;
		float targetZ = PlayerRelativeZ(z);
		// A time of 0 or below becomes 0.001, which avoids dividing by zero and finishes in one
		// frame.
		if (time <= 0) time = 0.001f;
		float waitTime = time;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		while (waitTime > 0) {
			waitTime -= Time.deltaTime;
			// This is the 0..1 progress. With time 1, after 0.25 s the rate is 0.25, which is
			// passed to the ease as start, change, progress and duration 1.
			float rate = Mathf.Clamp01((time - waitTime) / time);
			// Tracking recomputes the target each frame so that it follows the player's Z; without
			// tracking, the target is fixed at the start.
			if (track) targetZ = PlayerRelativeZ(z);
			if (moveX) m_X = ease(posX, x - posX, rate, 1.0f);
			m_Z = ease(posZ, targetZ - posZ, rate, 1.0f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) yield break;
		}
	}

	protected IEnumerator ActionMoveZ(float z, float time = 1.0f)
	{
		yield return StartCoroutine(ActionMove(false, 0, z, time, true));
	}

	protected IEnumerator ActionMoveZ0(float z, float time = 1.0f)
	{
		yield return StartCoroutine(ActionMove(false, 0, z, time, false));
	}

	protected IEnumerator ActionMovePZ(float z, float time = 1.0f)
	{
		yield return StartCoroutine(ActionMove(true, m_MakeMap.GetPlayerX(), z, time, true));
	}

	protected IEnumerator ActionMovePX(float x, float z, float time)
	{
		// ActionMovePX and ActionMovePXZ make the same call and differ only in the default time.
		yield return StartCoroutine(ActionMove(true, x, z, time, true));
	}

	protected IEnumerator ActionMovePXZ(float x, float z, float time = 1.0f)
	{
		yield return StartCoroutine(ActionMove(true, x, z, time, true));
	}

	protected IEnumerator ActionMoveXZ(float x, float z, float time)
	{
		yield return StartCoroutine(ActionMove(true, x, z, time, false));
	}

	// 何もしない攻撃（派生で上書き）
	IEnumerator ActionTypeNone()
	{
		yield return StartCoroutine(ActionDeadCheck());
		// When nothing else has been requested in the meantime, the boss falls back to
		// ACTION_RANDOM.
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}

	protected virtual IEnumerator ActionTypeAtkA() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeAtkB() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeAtkC() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeAtkD() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeAtkE() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeAtkF() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeAtkG() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeNAtkA() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeNAtkB() { return ActionTypeNone(); }
	protected virtual IEnumerator ActionTypeNAtkC() { return ActionTypeNone(); }

	// 通常走行：左右にうろうろしながら定位置（m_Z=0）へ戻る
	IEnumerator ActionTypeRandom()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_RANDOM;
		float targetX = Random.Range(-m_XMax, m_XMax);
		while (m_NextAction == eAction.ACTION_RANDOM) {
			float step = m_XSpeed * Time.deltaTime;
			// Snapping to the target when it is within one step avoids overshooting; a new random
			// target is then chosen in the range -m_XMax..m_XMax.
			if (Mathf.Abs(targetX - m_X) <= step) {
				m_X = targetX;
				targetX = Random.Range(-m_XMax, m_XMax);
			} else {
				m_X += Mathf.Sign(targetX - m_X) * step;
			}
			// The boss moves toward m_Z 0 by a deltaTime fraction of the gap, so at 0.02 s per
			// frame it closes 2% of the distance each frame.
			m_Z = Mathf.Lerp(m_Z, 0.0f, Mathf.Clamp01(Time.deltaTime));
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
		}
		m_ActionRunning = false;
	}

	// 移動指定（MOVE_A..E は左から右への５レーン、COURSE はその場）：次の指定まで続ける
	protected virtual IEnumerator ActionTypeA()
	{
		m_ActionRunning = true;
		eAction action = m_Action;
		float targetX = m_X;
		if (action >= eAction.ACTION_MOVE_A && action <= eAction.ACTION_MOVE_E) {
			// With m_XMax 2, MOVE_A..MOVE_E map to -2, -1, 0, 1 and 2. The COURSE actions keep the
			// current X.
			targetX = Mathf.Lerp(-m_XMax, m_XMax, (float)(action - eAction.ACTION_MOVE_A) / 4.0f);
		}
		// Runs until the request changes; this loop never clears m_NextAction.
		while (m_NextAction == action) {
			m_X = Mathf.MoveTowards(m_X, targetX, m_XSpeed * Time.deltaTime);
			m_Z = Mathf.Lerp(m_Z, 0.0f, Mathf.Clamp01(Time.deltaTime));
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
		}
		m_ActionRunning = false;
	}

	protected virtual IEnumerator ActionTypeJump()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_JUMP;
		float time = 0.5f;
		float waitTime = time;
		while (waitTime > 0) {
			waitTime -= Time.deltaTime;
			// Rises from 0 to 1 at 0.25 s and falls back to 0 at 0.5 s.
			m_Y = Mathf.Sin(Mathf.Clamp01((time - waitTime) / time) * Mathf.PI);
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD) break;
		}
		m_Y = 0;
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}

	protected virtual IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		float lastZ = m_Z;
		float waitTime = 10.0f;
		while (waitTime > 0) {
			waitTime -= Time.deltaTime;
			// This pins m_Z at its value when death started and keeps the collider refreshed for
			// 10 s. Afterwards m_Dead stops Update, so nothing restarts.
			MoveZ(lastZ, 0.5f);
			yield return 0;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// 再出現：定位置で再出現モーションを待ち、プレイヤーが近ければ逃げる距離をとる
	/// </summary>
	protected IEnumerator ActionTypeRestartSub()
	{
		if (m_Anim != null) m_Anim.SetBool(TR_RESTART_ENEMY, true);
		float time = RESTART_WAIT;
		while (time > 0) {
			time -= Time.deltaTime;
			// The boss is held at m_X 0.5, m_Z 0 for RESTART_WAIT seconds.
			m_Z = 0.0f;
			m_X = 0.5f;
			ResetCollision2D();
			yield return 0;
		}
		if (m_Anim != null) m_Anim.SetBool(TR_RESTART_ENEMY, false);
		float distance = m_MakeMap.ChaseCamera.GetPlayerBossDistance();
		// For example, a distance of 5 gives an EscapeLength of 20 - 5 = 15. A distance of 20 or
		// more leaves EscapeLength unchanged.
		if (distance < AFTER_LIMIT_BREAK_ESCAPE) EscapeLength = AFTER_LIMIT_BREAK_ESCAPE - distance;
	}

	protected virtual IEnumerator ActionTypeRestart()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_RESTART;
		yield return StartCoroutine(ActionTypeRestartSub());
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}
}
