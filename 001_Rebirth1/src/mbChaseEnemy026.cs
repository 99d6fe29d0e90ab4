/*
 * Drives one chase-race enemy from its spawn to its exit, as a chain of coroutines started from
 * Start. ActionAttack1 runs these steps in order: appear, push forward for a set time, keep a
 * distance band from the player, do a swaying provoke phase that sends energy trails from the
 * player, then drive down to a Z limit and set the kill state. Update turns the Collision2D
 * position into lane units (m_X, m_Z) each frame, and every movement step reads those values.
 * After each step, checkStopEnemyUpdate can end the chain. The static prefab references are shared
 * by all instances and are only set once preload has run.
 */
using System.Collections;
using Rebirth1.Chase;
using UnityEngine;
using Rebirth1.Sys;

/// <summary>
/// PegasusMutant.
/// 035:ペガサス変異体.
/// </summary>
public class mbChaseEnemy026 : MonoBehaviour
{
	/// <summary>
	/// Clip names passed to PlayAudio, which looks them up through the cChaseAudioClip on m_SeBody.
	/// </summary>
	public string SE_MOVE = "se_chase_wutai_engine_loop";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_STEAL_ENERGY = "se_chase_wutai_steal_energy";
	public string SE_DEAD = "se_dead";

	/// <summary>
	/// Animator parameter names; SetAnimationParameter writes them to every animator in m_Anims.
	/// </summary>
	public string STATE_DAMAGE_R = "Damage_Right";
	public string STATE_DAMAGE_L = "Damage_Left";
	public string STATE_DEATH_L = "Death_Left";
	public string STATE_DEATH_R = "Death_Right";
	public string STATE_PROVOKE = "Attack006";
	public string STATE_STOP_PROVOKE_BIKE = "Loop_Off";
	public string STATE_DIRECTION = "Direction";

	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT = 5f;

	/// <summary>
	/// Gives player position, lane and collision scales, energy and race state; when null, Start
	/// picks no pattern and Update does nothing.
	/// </summary>
	public cMakeMap m_MakeMap;					// マップ.
	/// <summary>
	/// Static fields are shared by every instance: preload fills them once and unload clears the
	/// flag and some of the references.
	/// </summary>
	private static bool m_Loaded = false;
	private static GameObject m_SeObjOrg = null;
	private static GameObject m_InEffect00Org = null;
	private static GameObject m_LifeStreamOrg = null;
	private static GameObject m_ReduceEnergy00Org = null;
	private static GameObject m_ReduceEnergy01Org = null;
	/// <summary>
	/// Object of the first animator, which holds the cChaseAudioClip; stays null when no SE prefab
	/// was loaded, and then PlayAudio and StopAudio do nothing.
	/// </summary>
	private GameObject m_SeBody = null;			// モーション情報を持っているオブジェクトを指す.

	public Animator[] m_Anims = null;			// アニムーターリスト.
	public cChaseEnemy026 m_Enemy = null;		// エネミー情報.

	// エフェクト.
	private GameObject m_reduceEnergyEffect00 = null;
	private GameObject m_reduceEnergyEffect01 = null;

	// ベース位置.
	public float m_X = 0f;
	public float m_Y = 0f;
	public float m_Z = 0f;
	/// <summary>
	/// World units per lane unit on X and Z, read from the map in Start; they stay 0 when m_MakeMap
	/// is null.
	/// </summary>
	private float m_ScaleX = 0f;
	private float m_ScaleZ = 0f;
	
	// 所有パラメータ.
	public float ATK_PROVOKE_TIME = 5.5f;						// 妨害中の時間.
	public float ATK_PROVOKE_EFFECT_TIME = 0.7f;				//エフェクト生成してる時間.		
	/// <summary>
	/// Length of one energy tick in actionReduceEnergy; ActionProvoke also takes it off
	/// ATK_PROVOKE_TIME for its main loop and adds it back for the wind-down wait.
	/// </summary>
	private float ATK_PROVOKE_REDUCE_ENERGY_TIME = 0.5f;		// エネルギー減少間隔.
	private float ATK_PROVOKE_EFFECT_VANISH_TIME = 0.5f;		// 最初の発射をずらす.
	private float ATK_PROVOKE_EFFECT_TIMING = 0.5f;				// エフェクト再生タイミング.
	public float ATK_PROVOKE_AMPLITUDE = 0.8f;					// 移動時の振動.
	public string ATK_PROVOKE_MOTION_MECANIM_NAME = "Base.Attack006_bike";	// 妨害モーション名.
	public int ATK_TRAIL_NUM_DIVISION = 20;				// 妨害エフェクトの分割数.
	public float DEAD_SPEED = 2f;
	public float POS_Z_LIMIT = -10f;					// Zの上限.
	public float ATK_Z_LIMIT = 10f;						// 攻撃行動時のZの上限.

	/// <summary>
	/// Distance band kept from the player in setMoveSpdByDistance, and the X/Z box (±2.5, 17 to 31)
	/// that setMoveSpdMapEdge holds the flight inside.
	/// </summary>
	private float ATK_INTERVAL_DISTANCE = 5f;			// 攻撃行動の時の間隔.
	private float ATK_INTERVAL_SPARE_DISTANCE = 2f;		// 移動開始の余裕.
	private float ATK_INTERVAL_MAP_WIDTH = 2.5f;		// 攻撃行動の時のX.
	private float ATK_INTERVAL_MAP_HEIGHT_MIN = 17f;	// 攻撃行動の時のZの下限.
	private float ATK_INTERVAL_MAP_HEIGHT_MAX = 31f;	// 攻撃行動の時のZの上限.

	public bool m_motionDamageEnable = true;
	private float BIKE_DIRECTION_CHANGE_TIME_SEC = 0.5f;
	/// <summary>
	/// Once a change marked as last has been requested, every later changeBikeDirectionCoroutine
	/// call returns at once.
	/// </summary>
	private bool m_restrictChangeBikeDirection = false;
	private float m_currentTargetBikeDirection = 0f;

	/// <summary>
	/// Written by MoveProvoke and read by createReduceEnergiesEffect, so the trail target follows
	/// the sway phase.
	/// </summary>
	private struct sProvokeCalculateParam
	{
		public float firstX;
		public float TIME_MAX;
		public float k;
		public float time;
		public float dir;
	}
	/// <summary>
	/// Guards ActionDead, which Update and checkStopEnemyUpdate start again on every frame while HP
	/// is 0.
	/// </summary>
	private bool m_enemyDeaded = false;
	private float m_targetX;
	private float m_targetZ;
	/// <summary>
	/// Set while fleeing has reached the map box edge; it keeps the edge target from being replaced
	/// by a new flee vector.
	/// </summary>
	private bool touchedEdge = false;
	/// <summary>
	/// Ends the loops of MoveProvoke and actionReduceEnergy, which run alongside ActionProvoke;
	/// only ActionProvoke sets it.
	/// </summary>
	private bool finishedProvoke = false;
	private sProvokeCalculateParam m_provokeCalcParam;
	private bool m_closedRace = false;

	// 以下設定項目.
	private static string SE_NAME = "en_026001";

	// ジェットアターック.Idle状態.
	public float ATK01_MOVE_SPD1 { get; set; }
	public float ATK01_WAIT1 { get; set; }
	public float ATK01_MOVE_SPD2 { get; set; }
	public float ATK01_WAIT2 { get; set; }
	public float ATK01_MOVE_SPD3 { get; set; }
	public int ATK01_REDUCE_ENERGY { get; set; }

	/// <summary>
	/// 動きで使用する部分をAPIに抑える.
	/// </summary>
	private void ResetCollision2D()
	{
		// Inverse of the conversion in Update: lane units times scale give the collision's world
		// X/Y.
		m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0f);
	}

	/// <summary>
	/// preload.
	/// </summary>
	public static void preload()
	{
		// Loads only once until unload resets the flag, so later calls keep the references they
		// already have.
		if (m_Loaded == false)
		{
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			string effectDir = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
			m_InEffect00Org = cResources.Load(effectDir + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
			m_LifeStreamOrg = cResources.Load("Assets/ABResources/Chase/Effect/Energy/Eff_particle2D.prefab") as GameObject;
			m_ReduceEnergy00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_003/Eff_ne010_003_EnergyDown_00.prefab") as GameObject;
			m_ReduceEnergy01Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_003/Eff_ne010_003_EnergyDown_01.prefab") as GameObject;
			m_Loaded = true;
		}
	}

	/// <summary>
	/// unload.
	/// </summary>
	public static void unload()
	{
		m_SeObjOrg = null;
		m_InEffect00Org = null;
		m_LifeStreamOrg = null;
		m_Loaded = false;
	}

	/// <summary>
	/// 消滅.
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionDead()
	{
		// The first call sets the flag, so the copies started on later frames exit at once.
		if (m_enemyDeaded == true) { yield break; }
		m_enemyDeaded = true;
		// 各エフェクト削除.
		stopAllEffects();
		m_Enemy.Move2D.m_UseTarget = false;
		
		// Random sideways drift of 0.01 to 0.1, with a random sign.
		float ofsX = Random.Range(0.01f, 0.1f);
		if (Random.Range(0, 2) == 0)
		{
			ofsX = -ofsX;
		}
		
		// For one second it backs off at -DEAD_SPEED, clearing freeze and target every frame so
		// nothing else holds it in place.
		float time1 = 1f;
		while (time1 > 0f)
		{
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.m_Freeze = false;
			m_Enemy.Move2D.m_UseTarget = false;
			m_Enemy.Move2D.SetDirection(ofsX, -DEAD_SPEED);
			yield return 0;
		}
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
		// Keeps setting the kill state on every frame; this loop only ends when the coroutine is
		// stopped or the object is destroyed.
		while (true)
		{
			m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
			yield return 0;
		}
	}

	/// <summary>
	/// 凍結時の動作.
	/// </summary>
	/// <returns></returns>
	private IEnumerator CheckFreeze()
	{
		// Waits while the enemy is wall-attacked, frozen or under suction, and quits if the enemy
		// has to stop; the last yield makes each call take at least one frame, so the movement
		// loops that await it move forward one frame per pass.
		if (m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0f)
		{
			while (m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0f)
			{
				if (checkStopEnemyUpdate() == true) { yield break; }
				yield return 0;
			}
		}
		yield return 0;
	}
	/// <summary>
	/// Sets the stop flag on every Eff_EnemyEffFade under the given effect; a null effect is
	/// ignored.
	/// </summary>
	private void EffectStop(GameObject effect){
		if (effect == null){
			return;
		}

		Eff_EnemyEffFade[] effectlist = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade script in effectlist){
			script.m_EffStop = true;
		}
	}
	/// <summary>
	/// Only the player-side drain effect is removed here.
	/// </summary>
	private void stopAllEffects()
	{
		destroyEnegyPlayerEffect();
	}
	
	/// <summary>
	/// Sends the value to every animator in m_Anims and skips null entries, so all animators stay
	/// in step.
	/// </summary>
	public void SetAnimationParameter(string stateName, bool value)
	{
		if (m_Anims == null) { return; }

		foreach (Animator item in m_Anims)
		{
			if (item != null)
			{
				item.SetBool(stateName, value);
			}
		}
	}
	
	public void SetAnimationParameter(string stateName, float value)
	{
		if (m_Anims == null) { return; }

		foreach (Animator item in m_Anims)
		{
			if (item != null)
			{
				item.SetFloat(stateName, value);
			}
		}
	}
	
	/// <summary>
	/// Reads from the first non-null animator only; returns 0 when there are no animators.
	/// </summary>
	public float GetAnimationFloatParameter(string stateName)
	{
		if (m_Anims == null) { return 0f; }

		foreach (Animator item in m_Anims)
		{
			if (item != null)
			{
				return item.GetFloat(stateName);
			}
		}
		return 0f;
	}
	
	/// <summary>
	/// Uses a 0.01 tolerance so float noise doesn't count as a new direction.
	/// </summary>
	private bool checkChangeCurrentTargetDirection(float targetDirection)
	{
		return Mathf.Abs(m_currentTargetBikeDirection - targetDirection) > 0.01f;
	}
	
	/// <summary>
	/// Blends the Direction float to the target over BIKE_DIRECTION_CHANGE_TIME_SEC. A new request
	/// with another target replaces m_currentTargetBikeDirection, which makes the older coroutine
	/// exit. A repeat of the same target returns at once, so calls made every frame don't stack up.
	/// Example: halfway through (timer 0.25 of 0.5) a blend from -1 to 0 sets -0.5.
	/// </summary>
	IEnumerator changeBikeDirectionCoroutine(float targetDirection, bool isLastDirectionChange = false)
	{
		// The lock is checked before the target comparison, so a last request still sets the lock
		// even when it asks for the current direction.
		if (m_restrictChangeBikeDirection) { yield break; }
		if (isLastDirectionChange)
		{
			m_restrictChangeBikeDirection = true;
		}
		if (!checkChangeCurrentTargetDirection(targetDirection)) { yield break; }
		m_currentTargetBikeDirection = targetDirection;
		
		float timer = BIKE_DIRECTION_CHANGE_TIME_SEC;
		float currentDir = GetAnimationFloatParameter(STATE_DIRECTION);
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			if (checkChangeCurrentTargetDirection(targetDirection)) { yield break; }
			SetAnimationParameter(STATE_DIRECTION, Mathf.Lerp(currentDir, targetDirection, 1f - timer / BIKE_DIRECTION_CHANGE_TIME_SEC));
			yield return null;
		}
		SetAnimationParameter(STATE_DIRECTION, targetDirection);
	}
	
	/// <summary>
	/// 出現.
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionAppear()
	{
		// The code before the first yield uses no animator, so the m_Anims that Start fills in
		// after starting this chain is ready before any animator is used.
		m_Enemy.SetCollision2D(true);
		if (checkStopEnemyUpdate() == true) { yield break; }

		// フェードイン開始.
		m_Enemy.SetUniqueFadeIn(true);
		// フェードイン終了待機.
		yield return 0;
		// The fade-in effect is spawned one frame after the fade starts and is parented so it
		// moves with the enemy.
		GameObject obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// 移動処理.
	/// </summary>
	/// <returns></returns>
	private bool setDirection(float targetZ, float speedZ)
	{
		float NEAR_DISTANCE = 0.1f;
		// ターゲットとの距離を計算.
		float dz = Mathf.Abs(targetZ - m_Z);
		float spdZ = speedZ * m_ScaleZ / 2f;
		bool isBackward = ((speedZ > 0f && targetZ < m_Z) || (speedZ < 0f && targetZ > m_Z));
		if (dz < NEAR_DISTANCE)
		{
			m_Enemy.Move2D.SetDirection(0f, 0f); // 停止.
			return false;
		}

		if (isBackward == true)
		{
			spdZ = -spdZ * 0.5f;
		}

		if (dz < Mathf.Abs(speedZ))
		{
			spdZ = spdZ * (dz / Mathf.Abs(speedZ));
		}
		m_Enemy.Move2D.SetDirection(0f, spdZ);
		return true;
	}
	/// <summary>
	/// Slows each axis in proportion inside its near band and keeps full speed outside it or below
	/// the minimum. Example: dx 0.1 gives a factor of 0.1/0.25 = 0.4. When both axes are below
	/// their minimums it clears targeting, stops and returns false.
	/// </summary>
	private bool setSpeed(float targetX, float targetZ, float speedX, float speedZ)
	{
		float NEAR_DISTANCE_Z = 1f;
		float NEAR_DISTANCE_Z_MIN = 0.1f;
		float NEAR_DISTANCE_X = 0.25f;
		float NEAR_DISTANCE_X_MIN = 0.05f;
		// ターゲットとの距離を計算.
		float dx = Mathf.Abs(targetX - m_X);
		float dz = Mathf.Abs(targetZ - m_Z);
		// ターゲットにより近い場合は減速.
		float factorX = (dx > NEAR_DISTANCE_X || dx < NEAR_DISTANCE_X_MIN) ? 1f : dx / NEAR_DISTANCE_X;
		float factorZ = (dz > NEAR_DISTANCE_Z || dz < NEAR_DISTANCE_Z_MIN) ? 1f : dz / NEAR_DISTANCE_Z;
		float spdX = speedX * factorX;
		float spdZ = speedZ * factorZ;
		if (dx < NEAR_DISTANCE_X_MIN && dz < NEAR_DISTANCE_Z_MIN)
		{	
			m_Enemy.Move2D.m_UseTarget = false;
			m_Enemy.Move2D.SetDirection(0f, 0f); // 停止.
			return false;
		}
		// 移動方向セット.
		m_Enemy.Move2D.SetTargetEnemy(targetX, targetZ, spdX, spdZ);
		return true;
	}

	/// <summary>
	/// 行動パターン: 移動１.
	/// </summary>
	/// <param name="spd"></param>
	/// <param name="time"></param>
	/// <returns></returns>
	private IEnumerator ActionMove1(float spd, float time)
	{
		float timer = time;
		// Target distance grows with speed and duration. Example: spd 0.5, scale 1, time 2 puts
		// the target 10 lanes ahead.
		float targetZ = m_Z + spd * m_ScaleZ * time * 10f;
		while (timer > 0f)
		{
			setDirection(targetZ, ATK01_MOVE_SPD1);

			timer -= Time.deltaTime;
			if (checkStopEnemyUpdate() == true) { yield break; }
			yield return StartCoroutine(CheckFreeze());
		}
	}

	/// <summary>
	/// Returns true while an edge target is in force. Past an X edge, if it isn't already heading
	/// back in, the target is set 0.1 inside that edge and at the far end of the Z band: above the
	/// middle (24) it goes to 16, otherwise to 32. Once touchedEdge is set, leaving the Z band pins
	/// the target to the current position, which stops the move.
	/// </summary>
	private bool setMoveSpdMapEdge(float playerX, float playerZ)
	{
		if (touchedEdge == true)
		{
			if (m_Z > ATK_INTERVAL_MAP_HEIGHT_MAX)
			{
				m_targetX = m_X;
				m_targetZ = m_Z;
			}
			if (m_Z < ATK_INTERVAL_MAP_HEIGHT_MIN)
			{
				m_targetX = m_X;
				m_targetZ = m_Z;
			}
			return true;
		}
		if (m_X > ATK_INTERVAL_MAP_WIDTH)
		{
			if (m_targetX < m_X) { return true; }
			m_targetX = ATK_INTERVAL_MAP_WIDTH - 0.1f;
			if (m_Z > (ATK_INTERVAL_MAP_HEIGHT_MAX + ATK_INTERVAL_MAP_HEIGHT_MIN) * 0.5f)
			{
				m_targetZ = ATK_INTERVAL_MAP_HEIGHT_MIN - 1f;
			}
			else
			{
				m_targetZ = ATK_INTERVAL_MAP_HEIGHT_MAX + 1f;
			}
			return true;
		}
		if (m_X < -ATK_INTERVAL_MAP_WIDTH)
		{
			if (m_targetX > m_X) { return true; }
			m_targetX = -ATK_INTERVAL_MAP_WIDTH + 0.1f;
			if (m_Z > (ATK_INTERVAL_MAP_HEIGHT_MAX + ATK_INTERVAL_MAP_HEIGHT_MIN) * 0.5f)
			{
				m_targetZ = ATK_INTERVAL_MAP_HEIGHT_MIN - 1f;
			}
			else
			{
				m_targetZ = ATK_INTERVAL_MAP_HEIGHT_MAX + 1f;
			}
			return true;
		}
		if (touchedEdge == true) { return true; }
		return false;
	}
	/// <summary>
	/// Distance to the player is measured in world units and sets one of three bands. Above 7 it
	/// chases the player. From 5 to 7 speed ramps as spd×(d−6)/1, so 6.5 gives half speed and
	/// anything up to about 6.1 stops. Below 5 it flees along the away-from-player vector,
	/// normalised against the map box, one scaled step at a time, and then applies the edge rules.
	/// </summary>
	private void setMoveSpdByDistance(float spd)
	{
		// 移動計算.
		float playerX = m_MakeMap.GetPlayerX();
		float playerZ = m_MakeMap.GetPlayerZ();
		float dx = (playerX - m_X) * m_ScaleX;
		float dz = (playerZ - m_Z) * m_ScaleZ;
		float distance = Mathf.Sqrt(dx * dx + dz * dz);
		if (distance > ATK_INTERVAL_DISTANCE + ATK_INTERVAL_SPARE_DISTANCE)
		{
			m_targetX = playerX;
			m_targetZ = playerZ;
			touchedEdge = false;
		}
		else if (distance > ATK_INTERVAL_DISTANCE)
		{
			spd = spd * (distance - ATK_INTERVAL_DISTANCE - ATK_INTERVAL_SPARE_DISTANCE * 0.5f) / (ATK_INTERVAL_SPARE_DISTANCE * 0.5f);
			touchedEdge = false;
			if (spd < 0.1f)
			{
				m_Enemy.Move2D.SetDirection(0f, 0f);
				m_Enemy.Move2D.m_UseTarget = false;
				StartCoroutine(changeBikeDirectionCoroutine(0f));
				return;
			}
		}
		else
		{
			if (!touchedEdge)
			{
				float mapHeight = (ATK_INTERVAL_MAP_HEIGHT_MAX - ATK_INTERVAL_MAP_HEIGHT_MIN);
				float mapWidth = (ATK_INTERVAL_MAP_WIDTH * 2f);
				float targetVecX = (m_X - m_MakeMap.GetPlayerX()) / mapWidth;
				float targetVecZ = (m_Z - m_MakeMap.GetPlayerZ()) / mapHeight;
				Vector3 moveVec = new Vector3(targetVecX, 0f, targetVecZ).normalized;
				m_targetX = m_X + moveVec.x * m_ScaleX;
				m_targetZ = m_Z + moveVec.z * m_ScaleZ;
			}
			touchedEdge = setMoveSpdMapEdge(playerX, playerZ);
		}
		// Z speed is divided by m_ScaleZ, which appears to keep it in step with X.
		setSpeed(m_targetX, m_targetZ, spd, spd / m_ScaleZ);
		// The bike leans ±1 toward the target side when the X offset is over 0.1, otherwise it
		// faces straight.
		float targetBikeDirection = 0f;
		if (Mathf.Abs(m_targetX - m_X)  > 0.1f)
		{
			targetBikeDirection = m_targetX - m_X > 0f ? 1f : -1f;
		}
		StartCoroutine(changeBikeDirectionCoroutine(targetBikeDirection));
	}

	/// <summary>
	/// 行動パターン: 移動２.
	/// </summary>
	/// <param name="spd"></param>
	/// <param name="time"></param>
	/// <returns></returns>
	private IEnumerator ActionMove2(float spd, float time)
	{
		float timer = time;
		while (timer > 0f)
		{
			// In the last 0.5 s it asks for a locked straight direction, so the provoke starts
			// facing forward.
			if (timer < BIKE_DIRECTION_CHANGE_TIME_SEC)
			{
				StartCoroutine(changeBikeDirectionCoroutine(0f, true));
			}
			setMoveSpdByDistance(spd);
			timer -= Time.deltaTime;
			if (checkStopEnemyUpdate() == true) { yield break; }
			yield return StartCoroutine(CheckFreeze());
		}
	}

	/// <summary>
	/// エネルギー減少エフェクトを作成.
	/// </summary>
	/// <param name="targetObj"></param>
	private void createReduceEnergyEffect(int reduceEnergyValue, GameObject targetObj)
	{
		// プレイヤー取得.
		GameObject playerObj = m_MakeMap.raceView.playerLimitObject;
		playerObj = m_MakeMap.GetPlayer();
		// One trail starts at the player, is parented to the map and gets the negated amount plus
		// the target; this class never subtracts from EnergyNum itself.
		GameObject effectObj = Instantiate(m_LifeStreamOrg, playerObj.transform.position, playerObj.transform.rotation) as GameObject;
		if (effectObj == null) { return; }
		// 親の設定を行う.
		effectObj.transform.parent = m_MakeMap.gameObject.transform;
		effectObj.transform.localScale = Vector3.one;
		cChaseHoming2D homing = effectObj.GetComponentInChildren<cChaseHoming2D>();
		homing.SetupObject(playerObj, targetObj, -reduceEnergyValue, m_MakeMap);
	}

	/// <summary>
	/// エネルギー減少エフェクト作成：敵吸い込みエフェクト.
	/// </summary>
	private void createReduceEnergyAbsorptionEffect()
	{
		// Spawns the suction effect on the enemy, at scale 0.6 and one unit up; each call replaces
		// the stored reference.
		if(m_ReduceEnergy01Org == null){
			return;
		}
		Transform parentTransform = this.transform;
		m_reduceEnergyEffect01 = Instantiate(m_ReduceEnergy01Org, parentTransform.position, parentTransform.rotation) as GameObject;
		m_reduceEnergyEffect01.transform.parent = parentTransform;
		float scale = 0.6f;
		m_reduceEnergyEffect01.transform.localScale = new Vector3(scale, scale, scale);
		m_reduceEnergyEffect01.transform.localPosition += new Vector3(0f, 1f, 0f);
	}
	
	private void stopReduceEnergyAbsorptionEffect(){
		if(m_ReduceEnergy01Org == null){
			return;
		}
		Destroy(m_ReduceEnergy01Org);
		m_ReduceEnergy01Org = null;
	}

	/// <summary>
	/// エネルギー減少エフェクト作成：プレイヤーエフェクト.
	/// </summary>
	private void createReduceEnergyPlayerEffect()
	{
		// エネルギー減少時発生エフェクトが設定されていなかったら処理しない.
		if(m_ReduceEnergy00Org == null){
			return;
		}

		// Parented to the player, and cChaseAutoKill is given a one-second kill time.
		Transform parentTransform = m_MakeMap.GetPlayer().transform;
		m_reduceEnergyEffect00 = Instantiate(m_ReduceEnergy00Org, parentTransform.position, parentTransform.rotation) as GameObject;
		m_reduceEnergyEffect00.transform.parent = parentTransform;
		m_reduceEnergyEffect00.transform.localPosition = new Vector3(0f, 1f, -0.25f);
		m_reduceEnergyEffect00.AddComponent<cChaseAutoKill>().m_KillTime = 1f;
	}
	
	private void destroyEnegyPlayerEffect()
	{
		if (m_reduceEnergyEffect00 == null) { return; }
		Destroy(m_reduceEnergyEffect00);
		m_reduceEnergyEffect00 = null;
	}

	/// <summary>
	/// エネルギー減少エフェクト作成：減少エフェクト.
	/// </summary>
	private void createReduceEnergiesEffect(int reduceValue)
	{
		// ゼロ以下の値なら作成しない.
		if (reduceValue <= 0)
		{
			return;
		}
		GameObject bodyObject = null;
		// Searches every descendant by name; when several match, the last one found wins, and with
		// none there are no trails.
		Transform[] allComponents = GetComponentsInChildren<Transform>();
		foreach( Transform child in allComponents )
		{
			if(child.name == "bi_001_009_body"){
				bodyObject = child.gameObject;
			}
		}
		if (bodyObject == null) { return; }
		// Temporary target at the body, offset sideways along the sway curve and 0.5 forward.
		// Example: time 0, vanish 0.5, TIME_MAX 1 gives sin(π/2)=1, so the offset is k.
		GameObject targetObj = new GameObject();
		targetObj.transform.position = bodyObject.transform.position;
		float decrementRateX = Mathf.Sin((m_provokeCalcParam.time + ATK_PROVOKE_EFFECT_VANISH_TIME) / m_provokeCalcParam.TIME_MAX * Mathf.PI);
		float targetPosValueX = m_provokeCalcParam.k * decrementRateX;
		targetObj.transform.position += bodyObject.transform.TransformDirection(new Vector3(targetPosValueX, 0f, 0.5f));
		int trailCount = ATK_TRAIL_NUM_DIVISION;
		// The energy is split into ATK_TRAIL_NUM_DIVISION trails. For example, 45 with 20
		// gives each=2 and rem=5. The remainder is spread by one per trail, so the total sent
		// equals reduceValue. Values below the division count go out
		// as one trail.
		int each = reduceValue / trailCount;
		if (each == 0)
		{
			createReduceEnergyEffect(reduceValue, targetObj);
		}
		else
		{
			int rem = reduceValue - (each * trailCount);
			for (int i = 0; i < trailCount; i++)
			{
				int val = 0;
				if (rem > 0)
				{
					val = 1;
					rem--;
				}
				createReduceEnergyEffect(each + val, targetObj);
			}
		}
	}

	/// <summary>
	/// エネルギー減少行動.
	/// </summary>
	/// <returns></returns>
	private IEnumerator MoveProvoke()
	{
		// 中間位置調整.
		float firstX = m_X;
		// Clamps the sway centre so the swing of length = 0.8×1.625 = 1.3 stays inside ±2.5; the
		// centre is held to [-1.2, 1.2].
		float spd = 1.3f;
		float dir = 1f;
		float length = ATK_PROVOKE_AMPLITUDE * 1.625f;	// 移動幅.
		if (firstX > ATK_INTERVAL_MAP_WIDTH - length)
		{
			firstX = ATK_INTERVAL_MAP_WIDTH - length;
		}
		if (firstX < -ATK_INTERVAL_MAP_WIDTH + length)
		{
			firstX = -ATK_INTERVAL_MAP_WIDTH + length;
		}
		// Needs at least one animator; the length of its current state sets the half-period.
		float TIME_MAX = m_Anims[0].GetCurrentAnimatorStateInfo(0).length * 0.5f;	// アニメーションフレームをピッタリ合わせるために2で割る.
		// Speed goes as k·sin(πt/T); with k = length·π/(2T), the speed summed over one half-period
		// equals length.
		float k = length / (2f * TIME_MAX / Mathf.PI);
		m_provokeCalcParam.firstX = m_X;
		m_provokeCalcParam.TIME_MAX = TIME_MAX;
		m_provokeCalcParam.k = k;
		m_provokeCalcParam.time = -TIME_MAX * 0.5f;	// 初期位置に戻っている事が分かるように0.5秒遅延する.
		float timer = TIME_MAX;
		while (finishedProvoke == false)
		{
			timer -= Time.deltaTime;
			m_provokeCalcParam.time += Time.deltaTime;
			if (timer < 0f)
			{
				// The direction flips every TIME_MAX, which swings the target between the two
				// sides of the centre.
				dir *= -1f;
				m_provokeCalcParam.dir = dir;
				timer = TIME_MAX;
			}
			// 近づくにつれて減速し、離れていくほど加速する設定を行う。
			float spd_now = Mathf.Sin(Mathf.PI / TIME_MAX * (TIME_MAX - timer)) * k;
			m_Enemy.Move2D.SetTargetEnemy(firstX + dir * length, m_Z, spd_now, spd);
			yield return 0;
		}
		// 停止するのは時間後としている.
		m_Enemy.Move2D.SetSpeed(0f);
	}
	
	private bool checkCurrentAnimation(string animationName)
	{
		// With no animators this returns true, so the wait in ActionProvoke doesn't block.
		if (m_Anims == null) { return true; }
		return m_Anims[0].GetCurrentAnimatorStateInfo(0).IsName(animationName);
	}
	
	private int getReduceEnegyValue()
	{
		// Negative settings count as zero energy.
		int reduceValue = ATK01_REDUCE_ENERGY >= 0 ? ATK01_REDUCE_ENERGY : 0;
		return reduceValue;
	}

	private void reduceEnergy()
	{
		//プレイヤーのエネルギーを減少.
		// 減少値をセット.
		int reduceEnergyValue = getReduceEnegyValue();
		int energy = m_MakeMap.EnergyNum;
		// Capped at the player's remaining energy. Example: energy 3 and a setting of 10 give 3.
		reduceEnergyValue = energy >= reduceEnergyValue ? reduceEnergyValue : energy;
		//エネルギー減少エフェクト.
		createReduceEnergiesEffect(reduceEnergyValue);
	}
	
	/// <summary>
	/// Every 0.5 s, if a player effect was spawned on the previous tick, it sends trails and plays
	/// the steal sound. A new player effect is spawned only while the energy minus the per-tick
	/// amount stays positive. reduceValue starts at 0, so the first check only needs energy above
	/// 0.
	/// </summary>
	private IEnumerator actionReduceEnergy()
	{
		float timer = ATK_PROVOKE_REDUCE_ENERGY_TIME;
		bool createPlayerEffect = false;
		int reduceValue = 0;
		//クリア演出中の場合はプレイヤーエフェクトを作成しない.
		if (m_MakeMap.EnergyNum - reduceValue > 0)
		{
			createReduceEnergyPlayerEffect();
			createPlayerEffect = true;
		}
		while (finishedProvoke == false)
		{
			timer -= Time.deltaTime;
			if (timer < 0f)
			{
				timer = ATK_PROVOKE_REDUCE_ENERGY_TIME;
				//プレイヤーのエフェクトが有効ならエネルギーを減少させる.
				if (createPlayerEffect == true)
				{
					reduceEnergy();
					PlayAudio(SE_STEAL_ENERGY);
					reduceValue = getReduceEnegyValue();
				}
				else
				{
					reduceValue = 0;
				}
				//エネルギーが残っている場合はプレイヤーのエフェクトを作成する.
				if (m_MakeMap.EnergyNum - reduceValue > 0)
				{
					createReduceEnergyPlayerEffect();
					createPlayerEffect = true;
				}
				else
				{
					createPlayerEffect = false;
				}
			}
			yield return 0;
		}
		destroyEnegyPlayerEffect();
	}
	
	/// <summary>
	/// エネルギー減少行動.
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionProvoke(float move2Time)
	{
		// Damage motion is turned off for the whole provoke, and each exit path below decides
		// whether it comes back on.
		if (move2Time < 0f) { yield break; }
		m_motionDamageEnable = false;
		SetAnimationParameter(STATE_PROVOKE, true);
		// Waits for the provoke state to play; after a freeze the bool is set again because the
		// damage reaction may have replaced it.
		while (checkCurrentAnimation(ATK_PROVOKE_MOTION_MECANIM_NAME) == false)
		{
			if (checkStopEnemyUpdate() == true) { finishedProvoke = true; yield break; }
			if (m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0f)
			{
				yield return StartCoroutine(CheckFreeze());
				SetAnimationParameter(STATE_PROVOKE, true);
			}
			yield return 0;
		}

		// 移動開始.
		StartCoroutine(MoveProvoke());
		StartCoroutine(actionReduceEnergy());
		// 敵吸い込みのエフェクトを生成.
		createReduceEnergyAbsorptionEffect();
		// タイマー開始.
		float effectTimer = ATK_PROVOKE_EFFECT_TIMING;
		// The main drain window, 5.5 − 0.5 = 5 s by default; a suction effect is added every 0.5
		// s.
		float timer = ATK_PROVOKE_TIME - ATK_PROVOKE_REDUCE_ENERGY_TIME;
		// 指定時間エネルギー減少.
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			effectTimer -= Time.deltaTime;
			if (effectTimer < 0f)
			{
				// 敵吸い込みのエフェクトを生成.
				createReduceEnergyAbsorptionEffect();
				effectTimer = ATK_PROVOKE_EFFECT_TIMING;
			}
			if (checkStopEnemyUpdate() == true) { finishedProvoke = true; yield break; }
			// An interruption ends the provoke early and plays the damage animation on the side
			// away from the player's X.
			if (m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0f)
			{
				finishedProvoke = true;
				m_motionDamageEnable = true;
				if (m_MakeMap.GetPlayerX() > m_X)
				{
					SetAnimationParameter(STATE_DAMAGE_L, true);
				}
				else
				{
					SetAnimationParameter(STATE_DAMAGE_R, true);
				}
				yield return StartCoroutine(CheckFreeze());
				yield break;
			}
			yield return 0;
		}
		SetAnimationParameter(STATE_PROVOKE, false);
		//発車状態へ.
		SetAnimationParameter(STATE_STOP_PROVOKE_BIKE, true);
		finishedProvoke = true;
		// エネルギー減少ステート終了待機.
		timer += ATK_PROVOKE_REDUCE_ENERGY_TIME;
		while (timer > 0f)
		{
			timer -= Time.deltaTime;
			if (checkStopEnemyUpdate() == true) { yield break; }
			if (m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0f)
			{
				if (m_MakeMap.GetPlayerX() > m_X)
				{
					SetAnimationParameter(STATE_DAMAGE_L, true);
				}
				else
				{
					SetAnimationParameter(STATE_DAMAGE_R, true);
				}
				yield return StartCoroutine(CheckFreeze());
				if (checkStopEnemyUpdate() == true) { yield break; }
				yield break;
			}
			yield return 0;
		}
		m_motionDamageEnable = true;
	}
	
	/// <summary>
	/// 行動パターン: 移動３.
	/// </summary>
	/// <param name="spd"></param>
	/// <returns></returns>
	private IEnumerator ActionMove3(float spd)
	{
		// Drives straight down on the current X to ATK_Z_LIMIT, then sets the kill state.
		while (m_Z > ATK_Z_LIMIT)
		{
			m_Enemy.Move2D.SetTargetEnemy(m_X, ATK_Z_LIMIT, spd, spd);
			if (checkStopEnemyUpdate() == true) { yield break; }
			yield return StartCoroutine(CheckFreeze());
		}
		// 退場.
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	/// <summary>
	/// 行動パターン: ジェットアター.
	/// </summary>
	/// <returns></returns>
	private IEnumerator ActionAttack1()
	{
		// 出現.
		yield return StartCoroutine(ActionAppear());
		if (checkStopEnemyUpdate() == true) { yield break; }

		// 移動1.
		yield return StartCoroutine(ActionMove1(ATK01_MOVE_SPD1, ATK01_WAIT1));
		if (checkStopEnemyUpdate() == true) { yield break; }

		// 移動2 + 妨害．
		yield return StartCoroutine(ActionMove2(ATK01_MOVE_SPD2, ATK01_WAIT2));
		if (checkStopEnemyUpdate() == true) { yield break; }
		yield return StartCoroutine(ActionProvoke(ATK01_WAIT2));
		if (checkStopEnemyUpdate() == true) { yield break; }

		// 移動3.
		yield return StartCoroutine(ActionMove3(ATK01_MOVE_SPD3));
		if (checkStopEnemyUpdate() == true) { yield break; }

		// 退場.
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}
	
	private IEnumerator StartAction()
	{
		// One frame plus 0.2 s pass before the engine loop sound starts and the lock-on marker
		// shows.
		yield return 0;
		yield return new WaitForSeconds(0.2f);
		PlayAudio(SE_MOVE);
		
		if (m_Enemy != null)
		{
			m_Enemy.SetVisibleLockOn(true);
		}
	}

	/// <summary>
	/// 開始.
	/// </summary>
	void Start()
	{
		if (m_MakeMap != null)
		{
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			// Both kinds run the same chain and differ only in the AI type set here.
			switch (m_Enemy.m_Kind)
			{
			case cChaseItem.eItemKind.ENEMY_026_01:	// ジェットアタック.
				m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				StartCoroutine(ActionAttack1());
				break;
			case cChaseItem.eItemKind.ENEMY_026_02:	// ジェットアタック.
				m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2;
				StartCoroutine(ActionAttack1());
				break;
			}
		}
		
		// Without the SE prefab, only the animators are gathered and m_SeBody stays null.
		if (m_SeObjOrg != null)
		{
			GameObject seObj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			seObj.transform.parent = gameObject.transform;
			m_Anims = gameObject.GetComponentsInChildren<Animator>();
			if (m_Anims != null)
			{
				// The audio clip is looked up on the first animator, then on the second when there
				// is one, and is otherwise added to the first.
				cChaseAudioClip clip = m_Anims[0].gameObject.GetComponent<cChaseAudioClip>();
				if (clip == null && m_Anims.Length > 1)
				{
					clip = m_Anims[1].gameObject.GetComponent<cChaseAudioClip>();
				}
				if (clip == null)
				{
					clip = m_Anims[0].gameObject.AddComponent<cChaseAudioClip>();
				}
				if (clip != null)
				{
					clip.m_ReferAudioObj = seObj;
				}
				m_SeBody = m_Anims[0].gameObject;
			}
			StartCoroutine(StartAction());
		}
		else
		{
			StartCoroutine(StartAction());
			m_Anims = gameObject.GetComponentsInChildren<Animator>();
		}
	}

	/// <summary>
	/// Only direct children named "shadow" are removed.
	/// </summary>
	private void destroyShadow()
	{
		foreach(Transform child in transform){
			if(child.name == "shadow"){
				Destroy(child.gameObject);
			}
		}
	}
	
	/// <summary>
	/// 毎フレーム毎の処理.
	/// </summary>
	void Update()
	{
		// This has to run before anything else on the frame, since the movement coroutines compare
		// against m_X and m_Z.
		if (m_MakeMap == null) { return; }
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		m_X = pos.x / m_ScaleX; 
		m_Z = pos.y / m_ScaleZ;
		if (checkStopEnemyUpdate() == true)
		{
			// The race-closing fade and shadow removal happen once; effects are cleared on every
			// stopped frame.
			if (m_MakeMap.IsRaceStatClosing() & !m_closedRace)
			{
				m_Enemy.SetUniqueFadeWhite();
				m_closedRace = true;
				destroyShadow();
			}
			stopAllEffects();
		}
		//体力がゼロになったら死ぬ.
		if ((m_Enemy.CurrentHP == 0))
		{
			StartCoroutine(ActionDead());
		}
	}
	
	/// <summary>
	/// Checks in order: race closing, missing enemy, dead (which also starts ActionDead), falling.
	/// The first match ends the caller's coroutine.
	/// </summary>
	private bool checkStopEnemyUpdate()
	{
		if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing() == true ) { return true; }
		if (m_Enemy == null) { return true; }
		if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
		{
			StartCoroutine(ActionDead());
			return true;
		}
		else if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL)
		{
			return true;
		}
		return false;
	}

	/// <summary>
	/// サウンド再生.
	/// </summary>
	/// <param name="str"></param>
	public void PlayAudio(string str, GameObject targetObj = null)
	{
		if (m_SeBody != null)
		{
			cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip>();
			if (clip != null)
			{
				clip.PlayAudioTarget(str, targetObj, false);
			}
		}
	}
	
	/// <summary>
	/// サウンド停止.
	/// </summary>
	/// <param name="str"></param>
	public void StopAudio(string str)
	{
		if (m_SeBody != null)
		{
			cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip>();
			if (clip != null)
			{
				clip.StopAudio(str);
			}
		}
	}
}
