/*
 * Drives one chase-mode enemy through a scripted attack: it fades in, lines up with the player's
 * Z, weaves between the two lane bounds, then charges forward in a rush. Start reads the map
 * scales and, for kind ENEMY_044_01, launches ActionAttack1, which runs the phase coroutines in
 * order. Each phase polls checkStopEnemyUpdate and yields CheckFreeze every loop, so race closing,
 * death, falling, freezes and wall hits pause or end it. Update converts the Collision2D world
 * position into map units m_X/m_Z, which every phase reads. preload must fill the static prefabs
 * before Start instantiates them.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy044 : MonoBehaviour {

	private const string SE_NAME = "en_026001";
	
	public cMakeMap m_MakeMap;
	
	/// <summary>
	/// Static, so all instances share one set of loaded prefabs; preload loads them once until
	/// unload clears the flag.
	/// </summary>
	private static bool m_Loaded = false;
	private static GameObject m_SeObjOrg = null;
	
	private static GameObject m_InEffect00Org = null;
	
	private static GameObject m_TurnEffectOrg = null;
	private static GameObject m_RushEffect00Org = null;
	
	/// <summary>
	/// Object whose cChaseAudioClip plays every sound; it stays null when no SE prefab was loaded,
	/// and then PlayAudio and StopAudio do nothing.
	/// </summary>
	private GameObject m_SeBody = null;
	public Animator[] m_Anims = null;

	public cChaseEnemy044 m_Enemy = null;
	
	/// <summary>
	/// m_X and m_Z are refreshed by Update every frame. m_Y is not updated in the shown code and is
	/// only passed on to the rush bullet.
	/// </summary>
	public float m_X = 0;
	public float m_Y = 0;
	public float m_Z = 0;
	
	public string SE_MOVE = "se_chase_wutai_engine_loop";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_RUSH = "se_chase_wutai_rush";
	public string SE_SPEED_UP = "se_chase_wutai_speedup";
	public string SE_TURN = "se_chase_wutai_turn";
	public string SE_DEAD = "se_dead";
	
	public string STATE_DAMAGE_R = "Damage_Right";
	public string STATE_DAMAGE_L = "Damage_Left";
	public string STATE_DEATH_L = "Death_Left";
	public string STATE_DEATH_R = "Death_Right";
	
	public string STATE_RUSH = "Attack002";
	public string STATE_STOP_RUSH = "Loop_Off";
	public string STATE_DIRECTION = "Direction";

	public float ATK01_MOVE_SPD1 = 1.0f;
	public float ATK01_MOVE_SPD2X = 1.0f;
	public float ATK01_MOVE_SPD2Z = 1.0f;
	public float ATK01_WAIT1 = 4.0f;
	public float ATK01_MOVE_DIST = 20.0f;
	public float ATK01_MOVE_SPD4 = 3.0f;

	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT = 5;


	private float ATK1_MOVE2_WAIT = 2.0f;
	private float ATK1_MOVE_SPD3 = 5.0f;
	private string ATK_RUSH_MOTION_MECANIM_NAME = "Base.Attack002_bike_1";
	private float ATK1_HIT_PLAYER_MOVE_DIST = 1.0f;

	
	/// <summary>
	/// Downward Z speed used while sliding away in ActionDead.
	/// </summary>
	public float DEAD_SPEED = 2;
	public float POS_Z_LIMIT = -10;
	/// <summary>
	/// The rush runs while m_Z stays above this value and aims 10 units below it, so with the
	/// default 10 it heads for Z 0 and ends on passing Z 10.
	/// </summary>
	public float ATK_Z_LIMIT = 10;
	/// <summary>
	/// Half-width of the weave: ActionMove2 aims 0.1 beyond ±this value so the enemy actually
	/// crosses the bound that triggers its pause.
	/// </summary>
	public float ATK_INTERVAL_MAP_WIDTH = 2.5f;
	
	/// <summary>
	/// Set only in Start when m_MakeMap exists; Update returns early without a map, so it never
	/// divides by these zeros.
	/// </summary>
	private float m_ScaleX = 0;
	private float m_ScaleZ = 0;

	private GameObject m_turnEffect = null;
	private GameObject m_rushEffect = null;

	/// <summary>
	/// Cleared when the rush begins and not set back by the shown code.
	/// </summary>
	public bool m_damageMotionEnable = true;

	private float BIKE_DIRECTION_CHANGE_TIME_SEC = 0.5f;

	public mbChaseEnemy044()
	{
	}
	/// <summary>
	/// Inverse of Update's conversion: multiplies map units back into the collider's world X/Y.
	/// </summary>
	private void ResetCollision2D()
	{
		m_Enemy.Collision2D.transform.position = new Vector3 (m_X * m_ScaleX,
		                                                      m_Z * m_ScaleZ,
		                                                      0);
	}
	
	public static void preload()
	{
		if( m_Loaded == false ) {
			m_SeObjOrg = cResources.Load( "Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject) ) as GameObject;
			m_InEffect00Org = cResources.Load( "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" ) as GameObject;
			m_TurnEffectOrg = cResources.Load( "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_001/Eff_ne010_Type001_Rush_smoke_00.prefab") as GameObject;
			m_RushEffect00Org = cResources.Load( "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_001/Eff_ne010_Type001_Rush_00.prefab") as GameObject;
			
			m_Loaded = true;
		}
	}
	
	/// <summary>
	/// Clears only the SE and fade-in prefabs; the turn and rush prefabs are kept until the next
	/// preload overwrites them.
	/// </summary>
	public static void unload()
	{
		m_SeObjOrg = null;
		m_InEffect00Org = null;
		m_Loaded = false;
	}

	private bool m_deadedEnemy = false;
	/// <summary>
	/// checkStopEnemyUpdate starts this every time it sees death, possibly from several coroutines
	/// in the same frame, so the m_deadedEnemy guard lets only the first run. The enemy drifts
	/// sideways by a random ±0.01 to 0.1 and slides down at DEAD_SPEED for about one second, then
	/// is marked for removal.
	/// </summary>
	private IEnumerator ActionDead()
	{
		if (m_deadedEnemy)
		{
			yield break;
		}
		m_deadedEnemy = true;

		m_Enemy.Move2D.m_UseTarget = false;
		
		float ofsX = UnityEngine.Random.Range (0.01f, 0.1f);
		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			ofsX = -ofsX;
		}
		
		float time = 1.0f;
		while (time > 0.0f )
		{
			time -= Time.deltaTime;
			// Freeze and target mode are cleared every frame so that nothing else can hold the
			// slide in place.
			m_Enemy.Move2D.m_Freeze = false;
			m_Enemy.Move2D.m_UseTarget = false;
			m_Enemy.Move2D.SetDirection (ofsX, -DEAD_SPEED);
			yield return 0;
		}
		
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
		yield break;
	}

	
	/// <summary>
	/// Holds for as long as the enemy is wall-attacked, frozen or sucked. It exits early if the
	/// update should stop, and it always ends with one extra yield, so callers can use it as their
	/// per-frame wait.
	/// </summary>
	private IEnumerator CheckFreeze()
	{
		if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
		{
			while (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f)
			{
				if (checkStopEnemyUpdate())
				{
					yield break;
				}
				yield return 0;
			}
		}
		yield return 0;
	}

	private void EffectStop(GameObject effect)
	{
		if (effect == null)
		{
			return;
		}
		Eff_EnemyEffFade[] fades = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade fade in fades)
		{
			fade.m_EffStop = true;
		}
	}

	/// <summary>
	/// Applied to every non-null Animator so that a model made of several parts stays in sync.
	/// </summary>
	public void SetAnimationParameter(string stateName, bool value) {
		if( m_Anims == null ) return;		
		
		foreach (Animator anime in m_Anims) 
		{
			if (anime != null) 
			{
				anime.SetBool (stateName, value);
			}
		}
	}
	
	
	public void SetAnimationParameter(string stateName, float value) {
		if( m_Anims == null ) return;		
		
		foreach (Animator anime in m_Anims) 
		{
			if (anime != null) 
			{
				anime.SetFloat (stateName, value);
			}
		}
	}
	
	/// <summary>
	/// Reads the first non-null Animator only, and returns 0 when there is none.
	/// </summary>
	public float GetAnimationFloatParameter(string stateName) {
		if( m_Anims == null ) return 0;		
		
		foreach (Animator anime in m_Anims) 
		{
			if (anime != null) 
			{
				return anime.GetFloat ( stateName);
			}
		}
		return 0;
	}

	private bool checkChangeCurrentTargetDirection(float targetDirection)
	{
		return Mathf.Abs (m_currentTargetBikeDirection - targetDirection) > 0.01f;
	}

	private bool m_restrictChangeBikeDirection = false;
	private float m_currentTargetBikeDirection = 0.0f;
	/// <summary>
	/// Blends the Direction float toward the target over BIKE_DIRECTION_CHANGE_TIME_SEC. A newer
	/// call with a different target overwrites m_currentTargetBikeDirection, so the older blend
	/// sees the mismatch and quits, and the newest call wins. A call with the current target
	/// returns at once. For example, with 0.25 of 0.5 s left, the lerp factor is 0.5, which is
	/// halfway.
	/// </summary>
	private IEnumerator changeBikeDirectionCoroutine(float targetDirection, bool isLastDirectionChange = false)
	{
		if (m_restrictChangeBikeDirection)
		{
			yield break;
		}
		
		if (isLastDirectionChange)
		{
			// The lock is set before the same-target check, so later calls are ignored even when
			// this last call itself changes nothing.
			m_restrictChangeBikeDirection = true;
		}
		if (!checkChangeCurrentTargetDirection(targetDirection))
		{
			yield break;
		}

		m_currentTargetBikeDirection = targetDirection;
		float timer = BIKE_DIRECTION_CHANGE_TIME_SEC;
		float currentDir = GetAnimationFloatParameter(STATE_DIRECTION);
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			
			if (checkChangeCurrentTargetDirection(targetDirection))
			{
				yield break;
			}
			SetAnimationParameter(STATE_DIRECTION, Mathf.Lerp(currentDir, targetDirection, 1.0f - (timer / BIKE_DIRECTION_CHANGE_TIME_SEC)));
			yield return null;
		}
		SetAnimationParameter(STATE_DIRECTION, targetDirection);
	}
	
	/// <summary>
	/// Enables the collider and the unique fade-in, waits one frame, then attaches the fade-in
	/// effect as a child.
	/// </summary>
	private IEnumerator ActionAppear()
	{
		m_Enemy.SetCollision2D (true);
		if (checkStopEnemyUpdate())
		{
			yield break;
		}
		m_Enemy.SetUniqueFadeIn(true);
		
		yield return 0;	

		GameObject obj = Instantiate (m_InEffect00Org, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
		obj.transform.parent = this.gameObject.transform;
	}

	/// <summary>
	/// Moves along Z only and returns false once within 0.1 of targetZ. Example: speedZ 1 with
	/// scale 2 gives 1. If the target lies behind, the speed is reversed and halved to -0.5. If
	/// diffZ is 0.5, below |speedZ|, it is scaled by 0.5 to -0.25.
	/// </summary>
	private bool setDirection(float targetZ, float speedZ)
	{
		/* 
		 * 敵を到達させたい地点にようやく到達したらfalse
		 */

		/* 敵がこの値以上targetZと近づくと移動し終わらない */
		float limitDiff2 = 0.1f;
		
		/* 敵のz座標とターゲットのz座標の差の絶対値 */
		float diffZ = Mathf.Abs (targetZ - m_Z);

		/* speedZ * m_ScaleZとして使う速度。 */
		float absSpeedZ = (speedZ * m_ScaleZ)/2;

		// True when the sign of speedZ points away from the target, so moving at that speed would
		// carry the enemy past it.
		bool isExcess = (speedZ >  0.0f && targetZ < m_Z) || (speedZ < 0.0f && targetZ > m_Z);

		/* diffZ > limitDiff2なら移動継続 */
		if( diffZ < limitDiff2) {

			m_Enemy.Move2D.SetDirection(0, 0);
			return false;
		}
		
		
		if (isExcess)
		{
			absSpeedZ = -absSpeedZ * 0.5f;
		}
		
		/* 微妙な移動に入るときに、急に速度が落ちるように調整する */
		if (diffZ < Mathf.Abs(speedZ))
		{
			absSpeedZ = absSpeedZ * diffZ / Mathf.Abs(speedZ);
		}
		
		m_Enemy.Move2D.SetDirection(0, absSpeedZ);
		
		return true;
	}



	
	/// <summary>
	/// Scales each axis speed by distance. Above the outer limit the speed is full. Between the
	/// limits it is scaled by diff/limit, so a diffX of 0.1 gives 0.4 × speedX. Under the inner
	/// limit it is also full. It returns false, and leaves target mode, only when both axes are
	/// inside their inner limits.
	/// </summary>
	private bool setSpeed(float targetX, float targetZ, float speedX, float speedZ)
	{
		/* 
		 * 敵を到達させたい地点にようやく到達したらfalse
		 */
		
		/* 敵がこの値以上ターゲットと離れているならspeedX, speedZのまま移動 */
		float limitDiffX1 = 0.25f;
		float limitDiffZ1 = 1;

		/* 敵がこの値以上targetXと近づくと移動し終わらない */
		float limitDiffX2 = 0.05f;
		float limitDiffZ2 = 0.1f;

		/* 敵のx座標とターゲットのx座標の差の絶対値 */
		float diffX = Mathf.Abs (targetX - m_X);
		float diffZ = Mathf.Abs (targetZ - m_Z);

		/* 距離に応じて調整した速度。 */
		float absSpeedX = speedX * (diffX > limitDiffX1 || diffX < limitDiffX2? 1.0f : (diffX / limitDiffX1));
		float absSpeedZ = speedZ * (diffZ > limitDiffZ1 || diffZ < limitDiffZ2? 1.0f : (diffZ / limitDiffZ1));
		
		/* diffZ > limitDiffZ2なら移動継続 */
		if( diffX < limitDiffX2
		   && diffZ < limitDiffZ2) {
			m_Enemy.Move2D.m_UseTarget = false;
			m_Enemy.Move2D.SetDirection(0, 0);
			return false;
		}
		
		m_Enemy.Move2D.SetTargetEnemy(targetX, targetZ, absSpeedX, absSpeedZ);
		
		return true;
	}
	/// <summary>
	/// Matches the player's current Z along Z only, re-reading the player each loop.
	/// </summary>
	private IEnumerator ActionMove1()
	{
		while( setDirection(m_MakeMap.GetPlayerZ(), ATK01_MOVE_SPD1) ) {
			if (checkStopEnemyUpdate())
			{
				yield break;
			}
			yield return StartCoroutine (CheckFreeze());
		}
		
		m_Enemy.Move2D.SetDirection(0, 0);
	}

	/// <summary>
	/// Each loop subtracts one frame's deltaTime, but CheckFreeze may hold for several frames, so
	/// most of the frozen time does not count toward the wait.
	/// </summary>
	private IEnumerator ActionMove2Wait()
	{
		float timer = ATK1_MOVE2_WAIT;
		while( timer > 0.0f ) {
			timer -= Time.deltaTime;
			if (checkStopEnemyUpdate())
			{
				yield break;
			}
			yield return StartCoroutine (CheckFreeze());
		}
		yield break;
	}
	/// <summary>
	/// Weaves for ATK01_WAIT1 seconds while tracking the player's Z. It picks a random side and
	/// aims at ±2.6 with the defaults. On crossing a bound it centres the lean, pauses, charges the
	/// pause against the timer, flips the target to the other side and leans toward it. The
	/// setSpeed result is ignored, so the timer alone ends the phase.
	/// </summary>
	private IEnumerator ActionMove2()
	{
		float timer = ATK01_WAIT1;
		float targetX;

		if (UnityEngine.Random.Range(0, 2) == 0)
		{
			targetX = ATK_INTERVAL_MAP_WIDTH + 0.1f;
		}
		else
		{
			targetX = -ATK_INTERVAL_MAP_WIDTH - 0.1f;
		}

		StartCoroutine (changeBikeDirectionCoroutine(targetX > 0 ? 1.0f : -1.0f, false));
		while( timer > 0.0f ) {
			// In the final blend window this locks the lean to neutral, and every later direction
			// call, including the one after a pause, is ignored; it repeats each frame but returns
			// at once.
			if (timer < BIKE_DIRECTION_CHANGE_TIME_SEC)
			{
				StartCoroutine(changeBikeDirectionCoroutine(0.0f, true));
			}

			timer -= Time.deltaTime;
			setSpeed(targetX, m_MakeMap.GetPlayerZ(), ATK01_MOVE_SPD2X, ATK01_MOVE_SPD2Z);
			if (m_X > ATK_INTERVAL_MAP_WIDTH || m_X < -ATK_INTERVAL_MAP_WIDTH)
			{
				StartCoroutine (changeBikeDirectionCoroutine(0, false));
				yield return StartCoroutine (ActionMove2Wait());
				timer -= ATK1_MOVE2_WAIT;
				if (m_X > ATK_INTERVAL_MAP_WIDTH)
				{
					targetX = -ATK_INTERVAL_MAP_WIDTH - 0.1f;
				}
				if (m_X < -ATK_INTERVAL_MAP_WIDTH)
				{
					targetX = ATK_INTERVAL_MAP_WIDTH + 0.1f;
				}
				if (checkStopEnemyUpdate())
				{
					yield break;
				}
				StartCoroutine (changeBikeDirectionCoroutine(targetX > 0 ? 1.0f : -1.0f, false));
			}
			else
			{
				if (checkStopEnemyUpdate())
				{
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
			}
		}
		m_Enemy.Move2D.m_UseTarget = false;
		m_Enemy.Move2D.SetDirection (0, 0);
		yield break;
	}

	/// <summary>
	/// Returns true when there is no Animator, so the rush's wait for its state cannot hang.
	/// </summary>
	private bool checkCurrentAnimation(string motionMecanimName)
	{
		if (m_Anims == null || m_Anims[0] == null)
		{
			return true;
		}
		return m_Anims[0].GetCurrentAnimatorStateInfo(0).IsName( motionMecanimName );
	}



	private void createTurnEffect()
	{
		if (m_TurnEffectOrg == null)
		{
			return;
		}
		Transform trans = this.transform;
		m_turnEffect = Instantiate ( m_TurnEffectOrg, trans.position, trans.rotation ) as GameObject;
		m_turnEffect.transform.parent = trans;
	}
	private void destroyTurnEffect()
	{
		if (m_turnEffect == null)
		{
			return;
		}
		
		Destroy(m_turnEffect);
		
		m_turnEffect = null;

		return;
	}

	/// <summary>
	/// Spawns a bullet at the enemy's map position under the map. The bullet is registered with the
	/// map only if EntryDirect returned an object.
	/// </summary>
	private void createRushShootOutEffect()
	{

		cChaseBulletE0441 bullet = new cChaseBulletE0441 (m_MakeMap.gameObject);
		if (bullet == null)
		{
			return;
		}
		
		GameObject gameObj = bullet.EntryDirect (m_MakeMap.transform, m_X, m_Y, m_Z);
		if (gameObj == null)
		{
			bullet = null;
			return;
		}

		m_MakeMap.AddBullets (bullet);
	}

	private void destroyRushShootOutEffect()
	{
	}

	/// <summary>
	/// The rush effect is turned 180° about Y from the enemy and tagged ENEMY_044_ATTACK1, so its
	/// hits count as this attack.
	/// </summary>
	private void createRushEffect()
	{
		createRushShootOutEffect ();
		if (m_RushEffect00Org == null)
		{
			return;
		}
		Transform trans = this.transform;	
		m_rushEffect = Instantiate ( m_RushEffect00Org, trans.position, trans.rotation ) as GameObject;
		m_rushEffect.transform.parent = trans;
		m_rushEffect.transform.localEulerAngles = new Vector3(0, 180, 0);
		cChaseAttackInfo attackInfo = m_rushEffect.AddComponent<cChaseAttackInfo>();
		attackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_044_ATTACK1;
	}
	private void destroyRushEffect()
	{
		destroyRushShootOutEffect();
		if (m_rushEffect == null)
		{
			return;
		}
		
		Destroy(m_rushEffect);
		
		m_rushEffect = null;

		return;
	}

	/// <summary>
	/// Has three phases. First it moves to the player's X and ATK01_MOVE_DIST ahead in Z (m_Z 3
	/// gives a target of 23), re-aiming at the player's X each loop until Move2D drops target mode.
	/// Then it stops and triggers the rush animation, waiting until the Animator reaches that
	/// state. Finally it charges down toward ATK_Z_LIMIT - 10.
	/// </summary>
	private IEnumerator ActionRush()
	{
		PlayAudio (SE_SPEED_UP);
		// 位置合わせ
		float targetZ = m_Z + ATK01_MOVE_DIST;
		m_Enemy.Move2D.SetTargetEnemy ( m_MakeMap.GetPlayerX(), targetZ, ATK1_MOVE_SPD3, ATK1_MOVE_SPD3);
		while (m_Enemy.Move2D.m_UseTarget) 
		{
			m_Enemy.Move2D.SetTargetEnemy ( m_MakeMap.GetPlayerX(), targetZ, ATK1_MOVE_SPD3, ATK1_MOVE_SPD3);
			if (checkStopEnemyUpdate())
			{
				yield break;
			}
			yield return StartCoroutine (CheckFreeze());
		} 
		
		// 攻撃開始
		m_damageMotionEnable = false;
		m_Enemy.m_WallAttackLimit = 0;
		PlayAudio (SE_TURN);
		createTurnEffect ();
		m_Enemy.Move2D.SetDirection (0, 0);
		SetAnimationParameter ( STATE_RUSH, true);
		bool playerDamaged = false;
		while (!checkCurrentAnimation (ATK_RUSH_MOTION_MECANIM_NAME)) {
			if (checkStopEnemyUpdate())
			{
				destroyTurnEffect ();
				yield break;
			}

			yield return 0;
		}
		PlayAudio (SE_RUSH);
		destroyTurnEffect ();
		createRushEffect ();
		m_Enemy.Move2D.SetTargetEnemy (m_X, ATK_Z_LIMIT - 10, ATK01_MOVE_SPD4, ATK01_MOVE_SPD4);		
		while (m_Z > ATK_Z_LIMIT) {
			// Only the first camera-damage hit of the rush does this. LaneAdd becomes
			// ±ATK1_HIT_PLAYER_MOVE_DIST minus the player's X; for example, an X of 0.3 with +1
			// gives 0.7.
			if (!playerDamaged && m_MakeMap.DamageCameraCount > 0.0f)
			{
				playerDamaged = true;
				float add = 0.0f;
				if (UnityEngine.Random.Range(0, 2) == 0)
				{
					add = ATK1_HIT_PLAYER_MOVE_DIST;
				}
				else
				{
					add = -ATK1_HIT_PLAYER_MOVE_DIST;
				}
				
				m_MakeMap.ChasePlayer.LaneAdd = add - m_MakeMap.GetPlayerX();
			}

			if (checkStopEnemyUpdate())
			{
				destroyRushEffect();
				yield break;
			}

			// A freeze during the charge removes the rush effect, clears the freeze and resumes
			// the charge at a fixed speed of 5.
			if (m_Enemy.Move2D.m_Freeze)
			{
				destroyRushEffect();
				m_Enemy.Move2D.m_Freeze = false;
				float spd = 5.0f;
				m_Enemy.Move2D.SetTargetEnemy (m_X, ATK_Z_LIMIT - 10, spd, spd);
			}

			yield return 0;
		}
		yield break;
	}
	/// <summary>
	/// Runs the phases in order, checking between them for a stop. After a complete rush the enemy
	/// is marked for removal.
	/// </summary>
	private IEnumerator ActionAttack1()
	{
		yield return StartCoroutine(ActionAppear());


		if (checkStopEnemyUpdate())
		{
			yield break;
		}
		yield return StartCoroutine(ActionMove1());
		if (checkStopEnemyUpdate())
		{
			yield break;
		}

		yield return StartCoroutine(ActionMove2());

		if (checkStopEnemyUpdate())
		{
			yield break;
		}
		yield return StartCoroutine(ActionRush());
		
		if (checkStopEnemyUpdate())
		{
			yield break;
		}
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
		yield break;
	}
	
	/// <summary>
	/// Waits one frame plus 0.2 s, after Start has set up m_SeBody, before it starts the engine
	/// loop and shows the lock-on.
	/// </summary>
	private IEnumerator StartAction()
	{
		yield return 0;
		
		yield return new WaitForSeconds(0.2f);
		
		PlayAudio (SE_MOVE);
		if (m_Enemy != null)
		{
			m_Enemy.SetVisibleLockOn(true);
		}
	}
	
	
	void Start () 
	{	
		if( m_MakeMap != null ) {
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			
			// Only ENEMY_044_01 starts an attack sequence; any other kind just sits with its sound
			// and lock-on.
			switch (m_Enemy.m_Kind)
			{
			case cChaseItem.eItemKind.ENEMY_044_01:
				m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				StartCoroutine(ActionAttack1());
				break;
			}
		}
		
		if( m_SeObjOrg != null ) {
			GameObject bmObj = Instantiate( m_SeObjOrg, this.gameObject.transform.position, this.gameObject.transform.rotation ) as GameObject;
			bmObj.transform.parent = this.gameObject.transform;
		
			// m_Anims is filled only here, so the animation setters do nothing until Start has
			// run.
			m_Anims = this.gameObject.GetComponentsInChildren<Animator>();
			if (m_Anims != null)
			{
				// Looks for an audio component on the first Animator's object, then on the
				// second's, and otherwise adds one to the first; it is then pointed at the spawned
				// SE object.
				cChaseAudioClip audio = m_Anims[0].gameObject.GetComponent<cChaseAudioClip>();
				if (audio == null && m_Anims.Length > 1)
				{
					// This tries the second Animator, when there is one, if the first one has no
					// audio component.
					audio = m_Anims[1].gameObject.GetComponent<cChaseAudioClip>();
				}
				if (audio == null)
				{
					audio = m_Anims[0].gameObject.AddComponent<cChaseAudioClip>();
				}
				if (audio != null)
				{
					audio.m_ReferAudioObj = bmObj;
				}
				m_SeBody = m_Anims[0].gameObject;
			}
			StartCoroutine( StartAction() );
		}
		else
		{
			StartCoroutine( StartAction() );
			
			m_Anims = this.gameObject.GetComponentsInChildren<Animator>();
		}
	}
	/// <summary>
	/// Destroys every direct child named "shadow".
	/// </summary>
	private void destroyShadow()
	{
		foreach (Transform t in transform)
		{
			if (t.name == "shadow")
			{
				Destroy( t.gameObject );
			}
		}
	}
	/// <summary>
	/// Makes the race-closing cleanup in Update run only once.
	/// </summary>
	private bool m_closedRace = false;
	void Update () 
	{
		if( m_MakeMap == null ) return;
		
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		m_X =  pos.x/m_ScaleX;
		m_Z =  pos.y/m_ScaleZ;

		// Once the race starts closing, this stops the fade-in and removes the shadow and the rush
		// effects a single time.
		if (checkStopEnemyUpdate() && !m_closedRace && m_MakeMap.IsRaceStatClosing())
		{
			m_closedRace = true;

			m_Enemy.SetUniqueFadeIn(false);
			destroyShadow();

			destroyRushEffect();
			destroyRushShootOutEffect();
		}
	}
	
	/// <summary>
	/// The checks run in order: race closing, a missing enemy, death, then falling. The death case
	/// also starts ActionDead as a side effect, which is why that coroutine guards itself.
	/// </summary>
	private bool checkStopEnemyUpdate()
	{
		if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing())
		{
			// コアブレイク中とコースアウト中はステ止め
			return true;
		}
		if (m_Enemy == null)
		{
			return true;
		}

		if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
		{
			StartCoroutine(ActionDead());
			return true;
		}
		if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL)
		{
			return true;
		}
		return false;
	}
	/// <summary>
	/// Does nothing without an SE body or its audio component; targetObj is passed through
	/// unchanged.
	/// </summary>
	public void PlayAudio ( string str, GameObject targetObj = null )
	{
		if( m_SeBody != null ) {
			cChaseAudioClip audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if( audioClip != null ) {
				audioClip.PlayAudioTarget( str, targetObj );
			}
		}	
	}

	public void StopAudio ( string str )
	{
		if( m_SeBody != null ) {
			cChaseAudioClip audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if( audioClip != null ) {
				audioClip.StopAudio( str );
			}
		}	
	}
}
