/*
 * Drives one chase-stage enemy through a fixed script of coroutines: it fades in, drives forward,
 * strafes between the lane edges, fires one aimed volley at the player and then drives on until it
 * passes a Z limit and marks itself for removal. Start reads the lane and collision scales from
 * m_MakeMap, picks the script from m_Enemy.m_Kind and wires the sound-effect object to the first
 * animator. Each frame Update turns the Collision2D position into map coordinates m_X and m_Z,
 * which every movement and aiming step reads. Every coroutine loop polls checkStopEnemyUpdate and
 * CheckFreeze, so race closing, death, removal, freezing or suction can cut in at any frame.
 * Effect and sound prefabs are static and shared by all instances, so preload must run before any
 * instance starts.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.Sys;


//*************************************************************************
/*! @class   mbChaseEnemy027
 *
 *  @brief   敵027クラス
 *
 *  @attention 
 *
 *  @date Thu Oct 24 12:32:09 2013 -- 作成
 */
//*************************************************************************
public class mbChaseEnemy027 : MonoBehaviour {
	/*	------------------------------------------------------------
		定数宣言
		------------------------------------------------------------ */
	/*	------------------------------------------------------------
		SE
		------------------------------------------------------------ */
	public string SE_MOVE  = "se_chase_wutai_engine_loop";
    public string SE_SWORD_HIT = "se_sword_hit_02";
    public string SE_STAND_BY = "se_chase_wutai_standby";
    public string SE_SHOT = "se_chase_wutai_shot";
    public string SE_DEAD = "se_dead";
    /// <summary>
    /// Static because the static preload builds the sound-effect prefab path from it.
    /// </summary>
    private static string SE_NAME   = "en_026001";

	/// <summary>
	/// Animator bool names; ActionFireGun sets the left variant when the player's X is greater than
	/// this enemy's X, and the right variant otherwise.
	/// </summary>
	public string STATE_DAMAGE_R = "Damage_Right";
	public string STATE_DAMAGE_L = "Damage_Left";
	public string STATE_DEATH_L = "Death_Left";
	public string STATE_DEATH_R = "Death_Right";

	/// <summary>
	/// STATE_FIRE and STATE_FIRE_TARGET_INSITE are bools. STATE_LOOP_OFF is set true and then
	/// polled until the first animator reports it false. STATE_FIRE_DIR gets lockOnDir minus 0.5,
	/// which gives -1.5 to 1.5. STATE_DIRECTION is a float blended between -1 and 1.
	/// </summary>
	public string STATE_FIRE = "Attack003";	
	public string STATE_LOOP_OFF = "Loop_Off";    
	public string STATE_FIRE_DIR = "Aim_Direction";
	public string STATE_FIRE_TARGET_INSITE = "Target_Insite";
    public string STATE_DIRECTION = "Direction";

    /*	------------------------------------------------------------
		スペック
		------------------------------------------------------------ */
	public float ATK01_MOVE_SPD1 = 1.0f;	// 移動速度1
	/// <summary>
	/// Also sets how far ActionMove1 aims: with the defaults, 1 * 4 * 10 = 40 times m_ScaleZ beyond
	/// the starting Z.
	/// </summary>
	public float ATK01_WAIT1 = 4.0f;		// 待機1
	public float ATK01_MOVE_SPD2 = 2.0f;	// 移動速度2
	public float ATK01_WAIT2 = 5.0f;		// 待機2
	/// <summary>
	/// Fire distance and half-angle are used both for the per-frame hit test while shooting and for
	/// sizing the range effect.
	/// </summary>
	public float ATK01_FIRE_DIST = 5.0f;	// 発射距離
	public float ATK01_FIRE_ANGLE = 15.0f;	// 発射角度
	public float ATK01_MOVE_SPD3 = 1.0f;	// 移動速度3
	/// <summary>
	/// Charge time before the volley; it also sets the range-effect playback speed to 1 / (3 + 5 +
	/// 1) = 1/9 with the defaults.
	/// </summary>
	public float ATK01_FIRE_WAIT = 3.0f;	// 発射前待機
	public float WALL_ATTACK_RADIUS = 0.3f;	// 攻撃を受けたと判定する半径
	public float WALL_ATTACK_LIMIT = 5.0f;	// 上記の受けたダメージを記憶する上限
	/// <summary>
	/// The pause at each strafe end is subtracted from the ATK01_WAIT2 budget.
	/// </summary>
	public float ATK1_MOVE2_WAIT = 2.0f;	// 移動2端での待機
	/// <summary>
	/// ActionFireGun keeps waiting until base layer 0 of the first animator is in this state.
	/// </summary>
	public string ATK_RUN_MOTION_MECANIM_NAME = "Base.Run";

	/// <summary>
	/// ActionDead pushes the body at -DEAD_SPEED on Z for one second.
	/// </summary>
	public float DEAD_SPEED = 2.0f;			// 撃破時の落下速度(マップ枠なし時の特別演出)
	public float POS_Z_LIMIT = -10.0f;		// Z座標制限
	/// <summary>
	/// ActionMove3 runs until m_Z is no longer above this value, steering toward this value minus
	/// 10.
	/// </summary>
	public float ATK_Z_LIMIT = 10.0f;		// z座標削除判定
	/// <summary>
	/// The strafe bounds are ±2.5. Targets are set 0.1 further out (±2.6), so the enemy always
	/// crosses a bound and triggers the turn before it reaches its target.
	/// </summary>
	public float ATK_INTERVAL_MAP_WIDTH = 2.5f;			// 左右
	/// <summary>
	/// Used only in the range-effect animation speed.
	/// </summary>
	private float ATK_FIRE_RANGE_WAIT = 5.0f;

	/*	------------------------------------------------------------
		参照実態
		------------------------------------------------------------ */
	public cMakeMap m_MakeMap;

    /// <summary>
    /// Cleared while the gun charges and fires. It is set back when an interruption switches to a
    /// damage motion, or when the volley ends.
    /// </summary>
    public bool m_DamageMotionEnable = true;

	/*	------------------------------------------------------------
		内部パラメータ
		------------------------------------------------------------ */
	private static bool m_Loaded = false;
	private static GameObject m_SeObjOrg = null;
	private static GameObject m_InEffect00Org = null;
	private static GameObject m_Range_Org = null;
	private static GameObject m_Bomb_Org = null;
	private static GameObject m_MuzzleOrg = null;

	/// <summary>
	/// GameObject of the first animator; PlayAudio and StopAudio do nothing while it is null.
	/// </summary>
	private GameObject m_SeBody;
	/// <summary>
	/// Public, but Start overwrites it with every Animator under this object.
	/// </summary>
	public Animator[] m_Anims = null;

	/// <summary>
	/// Update dereferences this without a null check once m_MakeMap is set.
	/// </summary>
	public cChaseEnemy027 m_Enemy = null;
	private GameObject m_rangeEffect;
	private Animator m_rangeAnim;
	private GameObject m_muzzleEffect;

	/// <summary>
	/// Map-space position, refreshed each Update by dividing the Collision2D position by m_ScaleX
	/// and m_ScaleZ; the collider's y axis carries the map Z.
	/// </summary>
	public float m_X;
	public float m_Y;
	public float m_Z;

	/// <summary>
	/// Set only in Start when m_MakeMap exists; Update returns early otherwise, so the divisions
	/// there never see the unset zero values.
	/// </summary>
	private float m_ScaleX;
	private float m_ScaleZ;

	/// <summary>
	/// Once a direction change flagged as last starts, every later change request is ignored for
	/// the rest of this enemy's life.
	/// </summary>
	private bool m_restrictChangeBikeDirection = false;
	/// <summary>
	/// Last requested blend target; a newer request with a different target makes the running blend
	/// coroutine exit on its next frame.
	/// </summary>
	private float m_currentTargetBikeDirection = 0.0F;
	private float BIKE_DIRECTION_CHANGE_TIME_SEC = 0.5F;

	/// <summary>
	/// checkStopEnemyUpdate starts ActionDead on every call while HP is 0, so this flag makes each
	/// start after the first return at once.
	/// </summary>
	private bool m_deadedEnemy = false;
	/// <summary>
	/// Makes the race-closing cleanup in Update run only once.
	/// </summary>
	private bool m_closedRace = false;



	/*	------------------------------------------------------------
		プレロード・アンロード
		------------------------------------------------------------ */
	public static void preload(){
		if(!m_Loaded){
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			string effPath = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
			m_InEffect00Org  = cResources.Load(effPath + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;

			m_Bomb_Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_002/Eff_ne010_002_Bomb.prefab") as GameObject;
			m_MuzzleOrg = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_002/Eff_ne010_002_MuzzleFlare_00.prefab") as GameObject;
			m_Range_Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_002/Eff_ne010_002_AttackRange_00.prefab") as GameObject;
			m_Loaded = true;
		}
	}
	/// <summary>
	/// Clears the sound, fade-in and bomb prefabs and resets the flag, so the next preload loads
	/// all five again.
	/// </summary>
	public static void unload(){
		m_SeObjOrg = null;
		m_InEffect00Org = null;
		m_Bomb_Org = null;
		m_Loaded = false;
	}
	/// <summary>
	/// Inverse of Update's conversion: it multiplies map coordinates back into Collision2D space.
	/// </summary>
	private void ResetCollision2D()
	{
		this.m_Enemy.Collision2D.transform.position = new Vector3( this.m_X * this.m_ScaleX, this.m_Z * this.m_ScaleZ, 0 );
	}

	/// <summary>
	/// For one second, each frame re-enables movement and drives a small random sideways drift plus
	/// -DEAD_SPEED on Z. It then stops the body and sets AI_STATE_KILL.
	/// </summary>
	private IEnumerator ActionDead()
	{
		if(m_deadedEnemy){
			yield break;
		}
		m_deadedEnemy = true;
		m_Enemy.Move2D.m_UseTarget = false;
		// Drift size is between 0.01 and 0.1, and a coin flip picks its sign.
		float ofsX = Random.Range( 0.01f, 0.1f );
		if( Random.Range( 0, 2 ) == 0 )
		{
			ofsX = -ofsX;
		}
		float time = 1.0f;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			m_Enemy.Move2D.m_Freeze = false;
			m_Enemy.Move2D.m_UseTarget = false;
			m_Enemy.Move2D.SetDirection(ofsX, -DEAD_SPEED);
			yield return 0;
		}

		m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;


		yield return 0;
	}

	/// <summary>
	/// Holds while the enemy is wall-attacked, frozen or being sucked, and leaves early if updates
	/// must stop. It always yields at least one frame, so callers that decrement a timer and then
	/// wait on it lose only one frame's delta per iteration; time spent frozen is not taken off
	/// their timers.
	/// </summary>
	private IEnumerator CheckFreeze()
	{
		if(m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
		{
			while(m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
			{
				if( checkStopEnemyUpdate()){
					yield break;
				}
				yield return 0;
			}
		}

		yield return 0;
	}

	/// <summary>
	/// Sets m_EffStop on every Eff_EnemyEffFade under the effect; a null effect is ignored.
	/// </summary>
	private void EffectStop(GameObject effect)
	{
		if(effect == null){
			return;
		}
		Eff_EnemyEffFade[] instances = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach(Eff_EnemyEffFade eff in instances){
			eff.m_EffStop = true;
		}
	}

	/// <summary>
	/// Writes to every non-null animator; a null array is a no-op.
	/// </summary>
	public void SetAnimationParameter(string stateName, bool value)
	{
		if( this.m_Anims==null)return;
		foreach(Animator anim in this.m_Anims){
			if( anim != null ){
				anim.SetBool(stateName, value);
			}
		}
	}

	public void SetAnimationParameter(string stateName, float value)
	{
		if( this.m_Anims==null)return;
		foreach(Animator anim in this.m_Anims){
			if( anim != null ){
				anim.SetFloat(stateName, value);
			}
		}
	}

	/// <summary>
	/// Reads from the first non-null animator only; returns 0 when there is none.
	/// </summary>
	public float GetAnimationFloatParameter(string stateName)
	{
		if( this.m_Anims==null)return 0;
		foreach(Animator anim in this.m_Anims){
			if( anim != null ){
				return anim.GetFloat(stateName);
			}
		}

		return 0;
	}

	/// <summary>
	/// Targets within 0.01 of each other count as the same.
	/// </summary>
	private bool checkChangeCurrentTargetDirection(float targetDirection){
		return Mathf.Abs(m_currentTargetBikeDirection - targetDirection) > 0.01f;
	}

	/// <summary>
	/// Blends the Direction float linearly from its current value to the target over 0.5 seconds.
	/// For example, with 0.25 s left the factor is 1 - 0.25 / 0.5 = 0.5, the midpoint.
	/// </summary>
	private IEnumerator changeBikeDirectionCoroutine(float targetDirection, bool isLastDirectionChange = false)
	{
		if(m_restrictChangeBikeDirection){
			yield break;
		}
		// The lock is taken before the same-target check, so even a last request that changes
		// nothing blocks all later ones.
		if(isLastDirectionChange){
			m_restrictChangeBikeDirection = true;
		}
		// The same target as the running blend lets that blend continue instead of restarting it.
		if(!checkChangeCurrentTargetDirection(targetDirection)){
			yield break;
		}
		m_currentTargetBikeDirection = targetDirection;

		float timer = BIKE_DIRECTION_CHANGE_TIME_SEC;
		float currentDir = GetAnimationFloatParameter(STATE_DIRECTION);
		while(timer > 0.0f)
		{
			timer -= Time.deltaTime;
			// A newer call has changed the target, so this blend hands over to it.
			if(checkChangeCurrentTargetDirection(targetDirection)){
				yield break;			// コルーチン強制終了
			}
			SetAnimationParameter(STATE_DIRECTION, Mathf.Lerp(currentDir, targetDirection, 1.0f - (timer/BIKE_DIRECTION_CHANGE_TIME_SEC)));
			yield return null;
		}
		// Snaps to the exact target, because the last loop step may stop short of it.
		SetAnimationParameter(STATE_DIRECTION, targetDirection);
	}

	/*	------------------------------------------------------------
		Title :	出現
		Desc  :
		------------------------------------------------------------ */
	//--------------------------------------------------------------------------
	private IEnumerator ActionAppear()
	{
		this.m_Enemy.SetCollision2D(true);
		if( checkStopEnemyUpdate()){
			yield break;
		}
		m_Enemy.SetUniqueFadeIn(true);
		yield return 0;
		GameObject inEffect = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		inEffect.transform.parent = gameObject.transform;
	}

	/// <summary>
	/// Steers on Z only, at speedZ * m_ScaleZ / 2.2. Within 0.1 of the target it stops and returns
	/// false. If speedZ points away from the target, the sign is flipped and the speed is halved.
	/// Within |speedZ| of the target, the speed scales down: for example, with speedZ 1 and 0.5
	/// left, it runs at half speed.
	/// </summary>
	private bool setDirection(float targetZ, float speedZ){
		float stopJudgeRadius = 0.1f;
		float subDistZ = Mathf.Abs(targetZ - m_Z);
		float dirZ = speedZ * m_ScaleZ /2.2f;
	
		bool backwardSpeed = (speedZ > 0.0f 
		                      && targetZ < m_Z 
		                      || speedZ < 0.0f 
		                      && targetZ > m_Z);
		if(subDistZ < stopJudgeRadius){
			m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
			return false;
		}

		if(backwardSpeed){
			dirZ = -dirZ * 0.5f;
		}

		// 距離が近づいたら減速する
		if(subDistZ < Mathf.Abs(speedZ)){
			dirZ *= subDistZ / Mathf.Abs(speedZ);
		}
		m_Enemy.Move2D.SetDirection(0.0f, dirZ);

		return true;
	}

	/// <summary>
	/// Steers through SetTargetEnemy. X keeps full speed except between 0.05 and 0.25 from the
	/// target, where it scales by distance / 0.25 (0.1 left gives 0.4 × speedX). Z scales by
	/// distance / 1 between 0.1 and 1. Movement stops only when X is within 0.05 and Z within 0.1.
	/// </summary>
	private bool setSpeed(float targetX, float targetZ, float speedX, float speedZ){
		float stopJudgeRadiusZ = 1;
		float stopJudgeRadiusX = 0.1f;
		float slowJudgeRadiusZ = 0.25f;
		float slowJudgeRadiusX = 0.05f;
		
		float subDistX = Mathf.Abs(targetX - m_X);
		float subDistZ = Mathf.Abs(targetZ - m_Z);
		float moveX = speedX * (subDistX > slowJudgeRadiusZ || subDistX < slowJudgeRadiusX ? 1.0f : subDistX / slowJudgeRadiusZ);
		float moveZ = speedZ * (subDistZ > stopJudgeRadiusZ || subDistZ < stopJudgeRadiusX ? 1.0f : subDistZ / stopJudgeRadiusZ);
		if(subDistX < slowJudgeRadiusX && subDistZ < stopJudgeRadiusX){
			m_Enemy.Move2D.m_UseTarget = false;
			m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
			return false;
		}

		
		m_Enemy.Move2D.SetTargetEnemy(targetX, targetZ, moveX, moveZ);
		return true;
	}
	/*	------------------------------------------------------------
		Title :	攻撃2　1/2

		Desc  :
		prof-1040 戦車(弾発射):移動の目的地まで移動する
		------------------------------------------------------------ */
	//--------------------------------------------------------------------------
	private IEnumerator ActionMove1()
	{
		// Ends on the timer rather than on arrival; if the target is reached first, setDirection
		// has already stopped the body.
		float time = ATK01_WAIT1;
		float targetZ = m_Z + (ATK01_MOVE_SPD1 * ATK01_WAIT1 * 10.0f * m_ScaleZ);
		while(time > 0) {	// ATK01_WAIT1秒前進する
			setDirection(targetZ, ATK01_MOVE_SPD1);
			time -= Time.deltaTime;
			if( checkStopEnemyUpdate()){
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		m_Enemy.Move2D.m_UseTarget = false;
	    m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
		
	}

	/// <summary>
	/// Idles ATK1_MOVE2_WAIT seconds; frozen time does not count toward it.
	/// </summary>
	private IEnumerator ActionMove2Wait()
	{
		float time = ATK1_MOVE2_WAIT;
		while(time  > 0.0f){
			time -= Time.deltaTime;
			if( checkStopEnemyUpdate()){
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
	}
	/*	------------------------------------------------------------
		Title :	攻撃2　1/2

		Desc  :
		prof-1040 戦車(弾発射):移動の目的地まで移動する
		------------------------------------------------------------ */
	//--------------------------------------------------------------------------
	private IEnumerator ActionMove2()
	{
		// A negative ATK01_WAIT2 skips both the strafing and the volley.
		if(ATK01_WAIT2 < 0){
			yield break;
		}

		float time = ATK01_WAIT2;
		// Random start side at ±2.6; the bike blend faces +1 for the right and -1 for the left.
		float targetX = Random.Range(0, 2) == 0 ? ATK_INTERVAL_MAP_WIDTH + 0.1f : -ATK_INTERVAL_MAP_WIDTH - 0.1f;
		StartCoroutine(changeBikeDirectionCoroutine(targetX > 0 ? 1.0f : -1.0f));
		while(time > 0) {	// ATK_WAIT2秒前進する
			time -= Time.deltaTime;
            setSpeed(targetX, m_Z, ATK01_MOVE_SPD2, ATK01_MOVE_SPD2);

			// In the last 0.5 s the bike faces forward and the lock is taken, so later turns in
			// this loop have no effect on the blend.
			if(time < BIKE_DIRECTION_CHANGE_TIME_SEC){
				StartCoroutine(changeBikeDirectionCoroutine(0, true));
			}

            // Past a bound: face forward, pause, charge the pause against the remaining time, then
            // aim for the opposite side. With the defaults (5 s budget, 2 s pause), much of the
            // budget goes to pauses.
            if (m_X > ATK_INTERVAL_MAP_WIDTH || m_X < -ATK_INTERVAL_MAP_WIDTH)
            {
				StartCoroutine(changeBikeDirectionCoroutine(0, false));
				yield return StartCoroutine(ActionMove2Wait());
                time -= ATK1_MOVE2_WAIT;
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
				StartCoroutine(changeBikeDirectionCoroutine(targetX > 0 ? 1.0f : -1.0f, false));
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
        m_Enemy.Move2D.SetDirection(0.0f, 0.0f);

		// With range 100 and ±45° sectors, the four sectors cover every direction except exact
		// boundaries, so a sector index comes back unless the player is more than 100 away.
		yield return StartCoroutine(ActionFireGun(checkPlayerPosInAttackRange(100, 45)));
	}

	// プレイヤーが攻撃範囲内にいるか判定
	private int checkPlayerPosInAttackRange( float rangeDist, float rangeAngle )
	{
		float attackIntervalAngle = 90f;
		float subX = (m_MakeMap.GetPlayerX() - m_X)* m_ScaleX;
		// The Z offset is shifted by 0.1 before the test.
		float subZ = (m_MakeMap.GetPlayerZ() - m_Z)* m_ScaleZ + 0.1f; // 敵のちょっと後ろ

        Vector2 d = new Vector2( subX, subZ );
		// The distance check runs on the raw offset, before normalising.
		if( d.magnitude > rangeDist )
		{
			// 遠い
			return -2;
		}

		d.Normalize();

		float angle = 45;
		float cosRange = Mathf.Cos( rangeAngle * Mathf.Deg2Rad );
		// Axis angles are 45, 135, -135 and -45 degrees for i = -1, 0, 1 and 2, each giving the
		// axis (-sin, -cos). For example, d = (0.707, 0.707) gives dot products of -1, 0 and 1, so
		// i = 1 is returned.
		for( int i = -1; i < 3; i++ )
		{	// -1, 0～2 //前後左右に設定してあるので前後左右だけチェック前後左右だったら数値が返ってくる
			float radian = angle * Mathf.Deg2Rad;
			float vx = -Mathf.Sin(radian);
			float vz = -Mathf.Cos(radian);
			if( (d.x*vx + d.y*vz) > cosRange )
			{
				return i;
			}

			angle += attackIntervalAngle;
			if( angle > 180.0f )
			{
				angle -= 360.0f;
			}
		}
		
		return -2;
	}

	// transform取得
	private Transform GetTransform(string transName)
	{
		Transform[] children = this.GetComponentsInChildren<Transform>();
		foreach( Transform c in children )
		{
			if( c.name == transName )
			{
				return c;
			}
		}
		return null;
	}

	/// <summary>
	/// Spawns the cone effect under S_body1 and turns it toward the locked sector.
	/// </summary>
	private void createAttackRangeEffect( int attackDirection )
	{
		if( m_Range_Org == null )
		{
			Logger.error("m_Range_Org == null");
			return;
		}
		
		float angle = 135f;
		// Yaw per sector: -1 → -135°, 0 → -45°, 1 → 45°, 2 → 135°. Each is the sector test's axis
		// angle plus 180°.
		for( int i = -1; i < attackDirection + 1; i++ )
		{	// -1, 0～2 //前後左右に設定してあるので前後左右だけチェック前後左右だったら数値が返ってくる
			angle += 90;
			if( angle > 180.0f )
			{
				angle -= 360.0f;
			}
		}
		
		Transform transRoot = GetTransform("S_body1");
		
		m_rangeEffect = Instantiate(m_Range_Org, transRoot.position, transRoot.rotation) as GameObject;
		m_rangeEffect.transform.parent = transRoot;
		m_rangeEffect.transform.position = transRoot.position;
		
		m_rangeAnim = m_rangeEffect.GetComponentInChildren<Animator>();
		
		// Cone width is twice tan(angle) times the distance: with the defaults, 2 × 0.268 × 5 ≈
		// 2.68 wide and 5 deep.
		float scaleX = Mathf.Tan(Mathf.Deg2Rad * ATK01_FIRE_ANGLE) * ATK01_FIRE_DIST * 2.0f;
		
		Transform[] children = m_rangeEffect.GetComponentsInChildren<Transform>();
		foreach( Transform c in children )
		{
			if(c.name == "Eff_Boss003_Type001_GroundFire_00")
			{
				c.localPosition = new Vector3(0, 0, -0.5f);
			}
			
			if( c.name == "pos_scale_control" )
			{
				c.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
				c.localScale = new Vector3( scaleX, 1.0f, ATK01_FIRE_DIST );
				c.localEulerAngles = new Vector3( 0.0f, angle, 0.0f );
			}
		}
		
		if(m_rangeAnim != null)
		{
			// Slows the effect to 1/9 speed with the defaults; the volley later sets it to 0, then
			// to 1/8.
			m_rangeAnim.speed = (1.0f / (ATK01_FIRE_WAIT + ATK_FIRE_RANGE_WAIT + 1f));		//移動に合わせる
		}
		
	}

	private void destroyAttackRangeEffect()
	{
		if( m_rangeEffect == null )
		{
			return;
		}
		
		Destroy(m_rangeEffect);
		m_rangeEffect = null;
	}

	/// <summary>
	/// Attaches the muzzle flash to the wpn_part_a transform, and does nothing if that transform is
	/// absent.
	/// </summary>
	private void createMuzzleEffect()
	{
		if( m_MuzzleOrg == null )
		{
			Logger.error("m_MuzzleOrg == null");
			return;
		}
		
		//wpn_part_a
		Transform trans = null;
		Transform[] children = this.GetComponentsInChildren<Transform>();
		foreach( Transform c in children )
		{
			if( c.name == "wpn_part_a" )
			{
				trans = c;
				break;
			}
		}
		
		if( trans == null )
		{
			return;
		}
		
		m_muzzleEffect = Instantiate(m_MuzzleOrg, trans.position, trans.rotation) as GameObject;
		m_muzzleEffect.transform.parent = trans;
	}

	private void destroyMuzzleEffect()
	{
		if( m_muzzleEffect == null )
		{
			return;
		}
		
		Destroy(m_muzzleEffect);
		m_muzzleEffect = null;
	}

	/// <summary>
	/// Spawns the bomb effect on the player and tags it with ENEMY_027_ATTACK1 as its attack kind.
	/// The object is removed after 0.1 s.
	/// </summary>
	private IEnumerator ActionBombPlayer()
	{
		if(m_Bomb_Org==null){
			Logger.error("m_Bomb_Org == null");
			yield break;
		}
		
		Transform plTrans = m_MakeMap.GetPlayer().transform;
		
		GameObject bomb = Instantiate(m_Bomb_Org, plTrans.position, plTrans.rotation) as GameObject;
		bomb.transform.parent = plTrans;


		cChaseAttackInfo cai = bomb.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_027_ATTACK1;
		
		yield return new WaitForSeconds(0.1f);
		Destroy(bomb);
	}

	/// <summary>
	/// Checks only base layer 0 of the first animator; with no animator it reports true, so waits
	/// on it end at once.
	/// </summary>
	bool checkCurrentAnimation(string motionMecanimName)
	{
		if(m_Anims == null || m_Anims[0] == null){
			return true;
		}
		return m_Anims[0].GetCurrentAnimatorStateInfo(0).IsName(motionMecanimName);
	}
	/// <summary>
	/// Runs in phases: charge for ATK01_FIRE_WAIT, wait for LOOP_OFF to clear, shoot for one
	/// second, then wait for the run state. A lockOnDir of -2 means no target: the enemy just waits
	/// out the charge time and returns.
	/// </summary>
	private IEnumerator ActionFireGun( int lockOnDir ) 
	{
		m_Enemy.Move2D.m_UseTarget = false;
		m_Enemy.Move2D.SetDirection(0.0f, 0.0f);

		if( lockOnDir != -2 )
		{
			// The sector index from -1 to 2 becomes the aim blend value from -1.5 to 1.5.
			SetAnimationParameter(STATE_FIRE_DIR, (float)lockOnDir - 0.5f);
			SetAnimationParameter(STATE_FIRE, true);
			createAttackRangeEffect( lockOnDir );
			PlayAudio(SE_STAND_BY);
            m_DamageMotionEnable = false;
		}

		float timer = ATK01_FIRE_WAIT;
		while( timer > 0.0f )
		{
			timer -= Time.deltaTime;
			
			if( checkStopEnemyUpdate() )
			{
				destroyAttackRangeEffect();
				yield break;
			}
			
			// An interruption cancels the shot by setting lockOnDir to -2 and plays the damage
			// motion for the player's side. The charge timer still runs out before the method
			// returns.
			if( m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
			{
				destroyAttackRangeEffect();
                m_DamageMotionEnable = true;
                //ダメージモーションに変更
                lockOnDir = -2;
				if(m_MakeMap.GetPlayerX() > this.m_X){
					SetAnimationParameter(STATE_DAMAGE_L, true);
				}else{
					SetAnimationParameter(STATE_DAMAGE_R, true);
				}
			}
            yield return StartCoroutine(CheckFreeze());
		}

		if( lockOnDir == -2 )
		{
			yield break;
		}

		SetAnimationParameter(STATE_FIRE_TARGET_INSITE, true);
		SetAnimationParameter(STATE_FIRE, false);

		SetAnimationParameter(STATE_LOOP_OFF, true);

		// Polls only the first animator.
		while(m_Anims[0].GetBool(STATE_LOOP_OFF)){
			if( checkStopEnemyUpdate() )
			{
				destroyAttackRangeEffect();
				yield break;
			}
			
			if( m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
			{
				destroyAttackRangeEffect();
                m_DamageMotionEnable = true;
                //ダメージモーションに変更
                lockOnDir = -2;

				if(m_MakeMap.GetPlayerX() > this.m_X){
					SetAnimationParameter(STATE_DAMAGE_L, true);
				}else{
					SetAnimationParameter(STATE_DAMAGE_R, true);
				}
				
				yield return StartCoroutine(CheckFreeze());
				break;
			}
            yield return StartCoroutine(CheckFreeze());
		}
		
		if( lockOnDir == -2 )
		{
			yield break;
		}
		
		createMuzzleEffect();

		bool bombedPlayer = false;
		// Hits only if the player is still in the locked sector within fire distance and angle (5
		// and 15° by default). bombedPlayer limits each volley to one bomb.
		if(lockOnDir == checkPlayerPosInAttackRange(ATK01_FIRE_DIST, ATK01_FIRE_ANGLE)){
			bombedPlayer = true;
			StartCoroutine(ActionBombPlayer());
		}
	

		PlayAudio(SE_SHOT);
		timer = 1.0f;
		// The shot sound repeats every 0.15 s across the one-second volley, about six plays in
		// all.
		float SHOT_TIME = 0.15f;
		float seShotTimer = SHOT_TIME;
		if(m_rangeAnim != null)
		{
			m_rangeAnim.speed = 0.0f;
		}

		while( timer > 0.0f )
		{
			timer -= Time.deltaTime;
			seShotTimer -= Time.deltaTime;
			if(!bombedPlayer && lockOnDir == checkPlayerPosInAttackRange(ATK01_FIRE_DIST, ATK01_FIRE_ANGLE)){
				bombedPlayer = true;
				StartCoroutine(ActionBombPlayer());
			}


			if(seShotTimer < 0){
				PlayAudio(SE_SHOT);
				seShotTimer = SHOT_TIME;
			}
				
			if( checkStopEnemyUpdate() )
			{
				destroyAttackRangeEffect();
				yield break;
			}
			
			if( m_Enemy.m_WallAttacked == true || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
			{
				destroyAttackRangeEffect();
                m_DamageMotionEnable = true;
                //ダメージモーションに変更
                lockOnDir = -2;

				if(m_MakeMap.GetPlayerX() > this.m_X){
					SetAnimationParameter(STATE_DAMAGE_L, true);
				}else{
					SetAnimationParameter(STATE_DAMAGE_R, true);
				}
			}
			
            yield return StartCoroutine(CheckFreeze());
		}

		// Winds down: clears the muzzle flash, restores the damage flag and resumes the range
		// effect at 1/8 speed. The standby sound plays once if the return to the run state takes
		// longer than 0.4 s.
		SetAnimationParameter(STATE_LOOP_OFF, true);
		destroyMuzzleEffect();
		m_DamageMotionEnable = true;

		if(m_rangeAnim != null)
		{
			m_rangeAnim.speed = (1.0f / (ATK01_FIRE_WAIT + ATK_FIRE_RANGE_WAIT));		//移動に合わせる
		}
		bool playedAudio = false;
		timer = 0.4f;
		while(!checkCurrentAnimation(ATK_RUN_MOTION_MECANIM_NAME)){
			timer -= Time.deltaTime;
			if(timer < 0 && !playedAudio){
				playedAudio = true;
				PlayAudio(SE_STAND_BY);
			}
			if( checkStopEnemyUpdate() )
			{
				yield break;
			}
						
            yield return StartCoroutine(CheckFreeze());
		}
	}
	/*	------------------------------------------------------------
		Title :	攻撃2　2/2

		Desc  :
		prof-1040 戦車(弾発射):コースまで戻りながら突っ込む
	------------------------------------------------------------ */
	//--------------------------------------------------------------------------
	private IEnumerator ActionMove3()
	{
		float targetZ = ATK_Z_LIMIT - 10.0f;
        m_Enemy.Move2D.SetTargetEnemy(m_X, targetZ, ATK01_MOVE_SPD3, ATK01_MOVE_SPD3);
		
		while (m_Z > ATK_Z_LIMIT){
			if( checkStopEnemyUpdate() ){
				yield break;
			}
			
			if(m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0){
                yield return StartCoroutine(CheckFreeze());
                // Reissues the move target after a freeze ends.
                m_Enemy.Move2D.SetTargetEnemy(m_X, targetZ, ATK01_MOVE_SPD3, ATK01_MOVE_SPD3);
			}else{
				yield return StartCoroutine(CheckFreeze());
			}
		}
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	/* ------------------------------------------------------------
		攻撃パターン
		------------------------------------------------------------ */
	//--------------------------------------------------------------------------
	private IEnumerator ActionAttack1()
	{
		yield return StartCoroutine(ActionAppear());

		if( checkStopEnemyUpdate() )
		{
			yield break;
		}

		// 移動1
		yield return StartCoroutine(ActionMove1());
		if( checkStopEnemyUpdate() )
		{
			yield break;
		}

		// 移動2
		yield return StartCoroutine(ActionMove2());
		if( checkStopEnemyUpdate() )
		{
			yield break;
		}

		// 移動3
		yield return StartCoroutine(ActionMove3());
		if( checkStopEnemyUpdate() )
		{
			yield break;
		}

	}

	/*	------------------------------------------------------------
		Title :	スタートアクション
		Desc  : 
		------------------------------------------------------------ */
	//--------------------------------------------------------------------------
	private IEnumerator StartAction()
	{
		// Waits one frame plus 0.2 s, then starts the engine loop and allows lock-on.
		yield return 0;
		yield return new WaitForSeconds(0.2f);

		// 再生
		PlayAudio(SE_MOVE);

		// ロックオン可能
		if( m_Enemy != null )
		{
			m_Enemy.SetVisibleLockOn(true);
		}
	}
	/*	------------------------------------------------------------
		Title :	Start関数
		Desc  : 
		------------------------------------------------------------ */
	//--------------------------------------------------------------------------
	// Use this for initialization
	void Start () {
		if( m_MakeMap != null )
		{
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			
/*	------------------------------------------------------------
		AIタイプで動作決定
		------------------------------------------------------------ */

			switch( m_Enemy.m_Kind )
			{
				// Both kinds run the same script; they differ only in the AI type they set.
				case  cChaseItem.eItemKind.ENEMY_027_01:		/** 1 */	
					m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
					StartCoroutine( ActionAttack1() );		/** 攻撃1 前進 */
					break;	


				case  cChaseItem.eItemKind.ENEMY_027_02:		/** 2 */	
					m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2;
					StartCoroutine( ActionAttack1() );		/** 攻撃1 前進 */
					break;
			}
		}

		if( m_SeObjOrg != null )
		{
			GameObject seObj = Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			seObj.transform.parent = gameObject.transform;

			// The sound object is handed to a cChaseAudioClip under the animators, which PlayAudio
			// then reaches through m_SeBody.
			m_Anims = gameObject.GetComponentsInChildren<Animator>();
			if( m_Anims != null )
			{
				// Looks for the audio clip component on the first animator, then the second when
				// there is one, and otherwise adds one to the first.
				cChaseAudioClip p = m_Anims[0].gameObject.GetComponent<cChaseAudioClip>();
				if( p == null && m_Anims.Length > 1 )
				{
					p = m_Anims[1].gameObject.GetComponent<cChaseAudioClip>();
				}
				if( p == null )
				{
					p = m_Anims[0].gameObject.AddComponent<cChaseAudioClip>();
				}
				if( p != null )
				{
					p.m_ReferAudioObj = seObj;
				}
				m_SeBody = m_Anims[0].gameObject;
			}

			StartCoroutine( StartAction() );
		}
		else
		{
			// Without the sound prefab m_SeBody stays null, so every PlayAudio call does nothing.
			StartCoroutine( StartAction() );
			m_Anims = gameObject.GetComponentsInChildren<Animator>();
		}

	}


	/// <summary>
	/// Checks direct children only and destroys each one named "shadow".
	/// </summary>
	private void destroyShadow(){
		foreach(Transform child in this.transform){
			if(child.name == "shadow")
				Destroy(child.gameObject);
		}
	}

	// Update is called once per frame
	void Update () {
		if( m_MakeMap == null )
		{
			return;
		}

		Vector3 pos = m_Enemy.Collision2D.transform.position;
		m_X = pos.x / m_ScaleX;
		m_Z = pos.y / m_ScaleZ;

		// checkStopEnemyUpdate runs first on every frame and may start ActionDead. Cleanup of the
		// effects, fade-in and shadow happens once, on the first frame the race is closing.
		if( checkStopEnemyUpdate() && !m_closedRace && m_MakeMap.IsRaceStatClosing()){
			m_closedRace = true;

			m_Enemy.SetUniqueFadeIn(false);
			destroyAttackRangeEffect();
			destroyMuzzleEffect();
			destroyShadow();
		}
	}

	/// <summary>
	/// Checks in order: race closing, missing enemy, HP 0 or dead state, then collected (FALL). Any
	/// match returns true, and the dead case also starts ActionDead.
	/// </summary>
	private  bool checkStopEnemyUpdate()
	{
		if(m_MakeMap != null && m_MakeMap.IsRaceStatClosing()){
			return true;
		}

		// 記録紙が切れたら挙動を止めます
		if(m_Enemy == null)
		{
			return true;
		}

		// 体力が０なら倒した
		if(m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
		{
			StartCoroutine( ActionDead() );
			return true;
		}
		
		//回収した
		if(m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL )
		{
			return true;
		}

		return false;
	}

	// SEの再生
	public void PlayAudio(string str, GameObject targetObj=null)
	{
		if( m_SeBody != null )
		{
			cChaseAudioClip p = m_SeBody.GetComponent<cChaseAudioClip>();
			if( p != null )
			{
				p.PlayAudioTarget(str, targetObj);
			}
		}
	}

	// SEの停止
	public void StopAudio(string str)
	{
		if( m_SeBody != null )
		{
			cChaseAudioClip p = m_SeBody.GetComponent<cChaseAudioClip>();
			if( p != null )
			{
				p.StopAudio(str);
			}
		}
	}

}
