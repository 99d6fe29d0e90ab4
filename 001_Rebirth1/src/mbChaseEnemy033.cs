/*
 * Drives one chase-mode enemy through a scripted attack that Start picks from m_Enemy.m_Kind. Kind
 * 01 fades in, chases the player, swells while charging, then spawns a tornado bullet and shrinks
 * away. Kind 02 first hops in an arc toward a random lane position, then runs the same chase,
 * charge and tornado sequence. Position moves between lane units (m_X, m_Z) and the 2D collision
 * object's coordinates through m_ScaleX and m_ScaleZ, and Update reads it back each frame. Every
 * coroutine polls checkStopEnemyUpdate, which also starts the one-shot death routine, and waits in
 * CheckFreeze while the enemy is wall-attacked, frozen or sucked.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy033 : MonoBehaviour {
    public cMakeMap		m_MakeMap;
    
    /// <summary>
    /// Shared by all instances, so preload loads the sound and fade-in prefabs only once until
    /// unload clears them.
    /// </summary>
    static bool			m_Loaded = false;
	static GameObject	m_SeObjOrg;
	static GameObject	m_InEffect00Org;
    /// <summary>
    /// Set in Start to the Animator's object; PlayAudio, StopAudio and FadeOutAudio do nothing
    /// while it is null.
    /// </summary>
    GameObject			m_SeBody;
    public Animator     m_Anim;
	public cChaseEnemy033 m_Enemy;
	
	private GameObject	m_destruct00;
	private GameObject	m_destruct01;
	private GameObject	m_destruct02;

	/// <summary>
	/// Set once the spin or tornado has begun; it makes CheckFreeze return early, so a freeze no
	/// longer holds up the attack.
	/// </summary>
	private bool		m_doingAttack;

    public float        m_X;
    public float        m_Y;
    public float        m_Z;
	
	private float		m_ScaleX;	// m_X *m_ScaleX がポジション
	private float		m_ScaleZ;	// m_Z *m_ScaleZ がポジション
	
    public string       SE_APPEAR          = "se_appear";
    public string       SE_FLY_LOOP          = "se_chase_bomb_fly_loop";
    public string       SE_DAMAGE            = "se_cry";
    public string       SE_DEAD              = "se_dead";
    public string       SE_SCREAM            = "se_scream";
    public string       SE_SWELL             = "se_chase_bomb_swell";
    public string       SE_CHARGE            = "se_chase_bomb_charge";
    public string       SE_TORNADO           = "se_chase_avolcano_tornado_loop";
    public string       SE_SWORD_HIT         = "se_sword_hit_02";

    public string       STATE_DEATH             = @"Death";
    public string       STATE_DAMAGE            = @"Damage";
    public string       STATE_ATTACK005         = @"Attack005";
    public string       STATE_ATTACK007         = @"Attack007";
    public string       STATE_LOOP_OFF          = @"Loop_Off";

	public float		WALL_ATTACK_RADIUS                  = 0.3f;
	public float		WALL_ATTACK_LIMIT                   = 5.0f;
	public float		LOCKON_POS_Z                        = 15.0f;

//-------common-------
	public float		ATK01_POS_Z0                        = 50.0f;
	public float		ATK01_POS_Y                         = 0.1f;
	public float		ATK01_WAIT1                         = 3.0f;
	public float		ATK01_WAIT2                         = 1.5f;
	public float		ATK01_MOVE_SPD                      = 0.2f;
	public float		ATK01_STOP_DIST1                    = 0.6f;
	public float		ATK01_TORNADO_TIME                  = 1.4f;
	public float		ATK01_TORNADO_SCALE                 = 1.0f;
	public float		ATK01_DECELERATION                  = 100.0f; 
	public float		ATK1_VANISH_TIME                    = 0.5f;
	public float		ATK01_SPIN_ANIMATION_TIMING         = 1.2f;
	public float		ATK01_ANIMATION_NO_DAMAGE_TIMING    = 2.4f;
	
	public float		ATK02_LAND_OFFSET_Y                 = -0.5f;

    /// <summary>
    /// Cleared during the charge and during the kind 02 hop, and set back to true when each of them
    /// finishes normally.
    /// </summary>
    public bool         m_DamageMotionEnable = true;

	public float		DEAD_MOVE_SPD                       = -0.4f;
	public float		POS_Z_LIMIT                         = -10.0f;
	
	static string       SE_NAME = "en_033001";
	/// <summary>
	/// Guards ActionDead, which checkStopEnemyUpdate may start from several coroutines in the same
	/// frame.
	/// </summary>
	private bool		m_enemyDeaded;

	private void ResetCollision2D()
	{
		// Converts lane units back to collision coordinates, the reverse of the division in
		// Update.
		m_Enemy.Collision2D.transform.position = new Vector3(m_X *m_ScaleX, m_Z *m_ScaleZ, 0.0f);
	}

    public static void preload()
    {
        if (!m_Loaded)
        {
            m_SeObjOrg      = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			m_InEffect00Org	= Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;

            m_Loaded        = true;
        }
    }

    public static void unload()
    {
        m_SeObjOrg          = null;
		m_InEffect00Org		= null;

        m_Loaded			= false;
    }

    /// <summary>
    /// Stops all effects, holds the enemy still for one second, then sets AI_STATE_KILL; any later
    /// start returns at once because of m_enemyDeaded.
    /// </summary>
    private IEnumerator ActionDead()
	{
		if (m_enemyDeaded) {
			yield break;
		}
		
		m_enemyDeaded = true;
		
		stopAllEffects();
		m_Enemy.Move2D.m_UseTarget = false;
		float time1 = 1.0f;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime;
			
			m_Enemy.Move2D.SetDirection(0, 0);
			
			yield return 0;
		}
		m_Enemy.Move2D.SetDirection(0, 0);
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}
	
	private Vector3 m_firstDeg;
	private bool m_memoryFirstDeg;

	/// <summary>
	/// Waits while any freeze condition holds, and stops waiting if the enemy must stop or the
	/// attack has begun. When it finishes normally it yields one more frame, so each caller loop
	/// that waits on it moves forward at least one frame per pass.
	/// </summary>
	private IEnumerator CheckFreeze()
	{
		if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
		{
			while( m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0 )
			{
				if (checkStopEnemyUpdate()) {
					yield break;
				}
				
				if (m_doingAttack) {
					yield break;
				}
				
				yield return 0;
			}
		}
        yield return 0;
	}
    
	/// <summary>
	/// Same wait as CheckFreeze, but only for the wall-attack flag and with no early exit.
	/// </summary>
	private IEnumerator CheckWallAttack()
	{
		if (m_Enemy.m_WallAttacked)
		{
			while (m_Enemy.m_WallAttacked) {
				yield return 0;
			}
		}
        yield return 0;
	}

	/// <summary>
	/// A swell adds (maxSize - 1) / maxTime per second, so a scale of 1 reaches maxSize after
	/// maxTime. A shrink removes maxSize / maxTime per second, so maxSize falls to the 0.0001 floor
	/// over maxTime. Example: maxSize 3 and maxTime 1.5 grow about 1.33 per second; a shrink over
	/// 0.5 removes 6 per second.
	/// </summary>
	private void updateScale (bool isSwell, float maxSize, float maxTime)
	{
		mbChasePostST postST = m_Enemy.GetHipsPostST();
		if (postST == null) {
			return;
		}
		float minSize = 0.0001f;
		
		float newSize;
		if (isSwell) {
			newSize = postST.m_Scale + Time.deltaTime *(maxSize - 1.0f) /maxTime;
		}
		else {
			newSize = postST.m_Scale - Time.deltaTime *maxSize /maxTime;
		}
		
		if (newSize < minSize) {
			newSize = minSize;
		}
		if (newSize > maxSize) {
			newSize = maxSize;
		}
		
		postST.m_Scale = newSize;
	}

	/// <summary>
	/// Last smoothed yaw in degrees, kept within -180 to 180 and used as the start point of the
	/// next Lerp.
	/// </summary>
	float		m_LastYDeg;
	
	/// <summary>
	/// The first call stores the parent's euler angles in m_firstDeg, which startDestructEffects
	/// uses. The target yaw comes from the player's position in this object's local space: a player
	/// at local (0,0,-5) gives 0, and one at (5,0,0) gives -90.
	/// </summary>
	private void aimForPlayerDirection()
	{
		if (!m_memoryFirstDeg) {
			m_firstDeg = m_Enemy.GetControlTransform().parent.eulerAngles;
			m_memoryFirstDeg = true;
		}
		
		float speed = 15.0f;
		
		Vector3 playerWorldPos = m_MakeMap.GetPlayer().transform.position;
		Vector3 playerLocalPos = base.transform.InverseTransformPoint(playerWorldPos);
		float angle = -Mathf.Atan2(playerLocalPos.x, -playerLocalPos.z) *Mathf.Rad2Deg;
		
		// Unwraps the target toward the last yaw so the turn takes the short way. Example: last
		// 170 and target -170 makes 190, and a Lerp factor of 0.25 gives 175 rather than swinging
		// back through 0.
		if(angle > m_LastYDeg +180)
			angle -= 360;
		else if(angle < m_LastYDeg -180)
			angle += 360;
		
		// The blend factor is 15 × deltaTime clamped to 1, so at 60 fps each frame covers about a
		// quarter of the remaining turn.
		angle = Mathf.Lerp (m_LastYDeg, angle, Mathf.Clamp01 (speed *Time.deltaTime));
		
		if(angle > 180)
			angle -= 360;
		else if(angle < -180)
			angle += 360;
		
		m_LastYDeg = angle;
		// Looks up the child named "control" by name on every call.
		base.transform.FindChild ("control").localRotation = Quaternion.Euler (0, angle, 0);
	}
		
	/// <summary>
	/// Distance is measured in lane units. Inside minimumDistance only the speed drops to zero and
	/// the last direction stays set; the enemy keeps turning toward the player either way.
	/// </summary>
	private void setMoveSpeedForPlayer(float minimumDistance, float speedValue)
    {
		float addX = m_MakeMap.GetPlayerX() -m_X;
		float addZ = m_MakeMap.GetPlayerZ() -m_Z;
		float dist = Mathf.Sqrt (addX *addX + addZ *addZ);
		
		if (dist < minimumDistance) {
			m_Enemy.Move2D.SetSpeed (0);
		}
		else {
			m_Enemy.Move2D.SetDirection(addX, addZ);
			m_Enemy.Move2D.SetSpeed(speedValue);
		}
		
		aimForPlayerDirection();
	}

	/// <summary>
	/// Does nothing for null; otherwise flags every Eff_EnemyEffFade below the effect to stop.
	/// </summary>
	private void EffectStop(GameObject effect) {
		if (effect == null) {
			return;
		}
		
		Eff_EnemyEffFade[] comp = effect.GetComponentsInChildren <Eff_EnemyEffFade>();
		foreach(Eff_EnemyEffFade ef in comp){
			ef.m_EffStop = true;
		}
	}

	private void SetAnimationParameter(string stateName, bool value) {
		if (m_Anim == null) {
			return;
		}
		m_Anim.SetBool(stateName, value);
	}
	
	/// <summary>
	/// The first bullet is placed under this transform at local height ATK01_POS_Y and scaled by
	/// ATK01_TORNADO_SCALE. The second is attached to m_ScaleObj, so it follows the swelling body.
	/// m_firstDeg is already set, because the chase loop calls aimForPlayerDirection before this
	/// runs.
	/// </summary>
	private void startDestructEffects()
	{
		if (checkStopEnemyUpdate()) {
			return;
		}
		
		cChaseBulletE0331 bullet0331 = new cChaseBulletE0331 (m_MakeMap.gameObject);
		if (bullet0331 != null) {
			bullet0331.m_Angle = m_firstDeg;
			m_destruct00 = bullet0331.EntryDirect (transform, m_X, m_Y, m_Z);
			
			if (m_destruct00 != null) {
				m_destruct00.transform.localScale = Vector3.one *ATK01_TORNADO_SCALE;
				m_destruct00.transform.localPosition = new Vector3 (0.0f, ATK01_POS_Y, 0.0f);
			}
		}
		
		cChaseBulletE0332 bullet0332 = new cChaseBulletE0332 (m_MakeMap.gameObject);
		if (bullet0332 != null) {
			m_destruct01 = bullet0332.EntryDirect (m_Enemy.m_ScaleObj.transform, 0.0f, 0.0f, 0.0f);
		}
	}
	
	private void stopDestructEffects()
	{
		EffectStop(m_destruct00);
		EffectStop(m_destruct01);
	}
	
	/// <summary>
	/// Returns false when the enemy must stop or EntryDirect gives no object. Only a successful
	/// tornado goes to m_MakeMap.AddBullets, and it is kept in m_destruct02 so the fade-out and
	/// stop code can reach it.
	/// </summary>
	private bool createTornado()
	{
		if (checkStopEnemyUpdate()) {
			return false;
		}
		
		cChaseBulletE0333 bullet0333 = new cChaseBulletE0333 (m_MakeMap.gameObject);
		if (bullet0333 == null) {
			m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
			return false;
		}
		
		bullet0333.SPEED_DECELERATION = ATK01_DECELERATION;
		bullet0333.TORNADO_SCALE = ATK01_TORNADO_SCALE;
		m_destruct02 = bullet0333.EntryDirect (m_Enemy.GetControlTransform(), m_X, m_Y, m_Z);
		
		if (m_destruct02 == null) {
			bullet0333 = null;
			return false;
		}
		
		m_MakeMap.AddBullets (bullet0333);
		return true;
	}

	/// <summary>
	/// With false it only fades the visuals and keeps the reference, so the audio fade can still
	/// find the tornado. With true it also destroys the first descendant named "bomb" and clears
	/// m_destruct02, so later calls return at once.
	/// </summary>
	private void stopTornadoEffect(bool disableCollision)
	{
		if (m_destruct02 == null) {
			return;
		}
		EffectStop(m_destruct02);
		
		if (!disableCollision) {
			return;
		}

		Transform[] childComp = m_destruct02.GetComponentsInChildren <Transform>();			
		foreach (Transform chTrans in childComp) {
			if(chTrans.name == "bomb")
			{
				Destroy (chTrans.gameObject);
				break;
			}
		}
		
		m_destruct02 = null;
	}

	private void stopAllEffects() 
	{
		stopDestructEffects();
		stopTornadoEffect(true);
	}

	/// <summary>
	/// Entry for kind 01. It sets the pattern, enables collision, starts the unique fade-in, waits
	/// one frame and attaches the fade-in effect. It then hands off to ActionAttack1StartedMove as
	/// a separate coroutine and ends.
	/// </summary>
	private IEnumerator ActionAttack1()
	{
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D (true);

		if (checkStopEnemyUpdate()) {
			yield break;
		}
		m_Enemy.SetUniqueFadeIn(true);
		yield return 0;
			
		GameObject		obj;
		obj = Instantiate (m_InEffect00Org, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
		obj.transform.parent = this.gameObject.transform;
		
		StartCoroutine (ActionAttack1StartedMove());
	}

	/// <summary>
	/// Runs three timed phases in order: chasing for ATK01_WAIT1 seconds, charging and swelling for
	/// ATK01_WAIT2, then the tornado for ATK01_TORNADO_TIME. It is also the ending of
	/// ActionAttack2.
	/// </summary>
	private IEnumerator ActionAttack1StartedMove()
	{
		float timer = ATK01_WAIT1;
		while (timer > 0.0f){
			timer -= Time.deltaTime;
			
			setMoveSpeedForPlayer(ATK01_STOP_DIST1, ATK01_MOVE_SPD);
			
			if (checkStopEnemyUpdate()) {
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());			
		}
		
		timer = ATK01_WAIT2;
		
		SetAnimationParameter(STATE_ATTACK005, true);
		startDestructEffects();
		PlayAudio(SE_SWELL);
		PlayAudio(SE_CHARGE);
		
		while (timer > 0.0f) {
			setMoveSpeedForPlayer(ATK01_STOP_DIST1, ATK01_MOVE_SPD);
			
			timer -= Time.deltaTime;
			// With the defaults (WAIT2 1.5, no-damage timing 2.4) the timer is already below 2.4,
			// so damage motion is switched off from the first charge frame.
			if (timer < ATK01_ANIMATION_NO_DAMAGE_TIMING) {
				m_DamageMotionEnable = false;
			}
			
			// Below 1.2 seconds left (0.3 s into the charge by default), Attack005 stays set until
			// the animator is in Attack004_2; then it is cleared and the attack is marked as
			// begun.
			if (timer < ATK01_SPIN_ANIMATION_TIMING) {
				if (m_Anim.GetCurrentAnimatorStateInfo (0).IsName("Base Layer.Attack004_2")) {
					SetAnimationParameter(STATE_ATTACK005, false);
					m_doingAttack = true;
				}
				else {
					SetAnimationParameter(STATE_ATTACK005, true);
				}
			}
			else {
				SetAnimationParameter(STATE_ATTACK005, true);
			}
			
			// Grows toward scale 3 over the whole charge time.
			updateScale(true, 3.0f, ATK01_WAIT2);
			
			yield return StartCoroutine(CheckFreeze());
			
			if (checkStopEnemyUpdate()) {
				stopDestructEffects();
				yield break;
			}
		}
		
		stopDestructEffects();
		m_Enemy.Move2D.SetDirection(0, 0);
		StopAudio(SE_FLY_LOOP);
		// On failure the coroutine just ends; createTornado's own fallback sets AI_STATE_KILL only
		// when the bullet is null.
		if (!createTornado()) {
			yield break;
		}
		
		bool startedFadeOut = false;

		SetAnimationParameter(STATE_ATTACK005, false);
		PlayAudio(SE_TORNADO);
		m_doingAttack = true;
		
		// With the defaults, the last 0.5 of the 1.4 seconds fade the tornado visuals and both
		// loop sounds once, and shrink the body from 3 at 6 per second.
		timer = ATK01_TORNADO_TIME;
		while (timer > 0.0f){
			timer -= Time.deltaTime;
			
			yield return StartCoroutine(CheckFreeze());
			
			if (timer < ATK1_VANISH_TIME)
			{
				if (!startedFadeOut) {
					stopTornadoEffect(false);
					FadeOutAudio(SE_TORNADO, ATK1_VANISH_TIME);
					FadeOutEffectAudio(ATK1_VANISH_TIME);
					startedFadeOut = true;
				}
				updateScale(false, 3.0f, ATK1_VANISH_TIME);
			}
			
			// On the stop path the tornado is removed completely, not just faded.
			if (checkStopEnemyUpdate()) {
				stopTornadoEffect(true);
				FadeOutAudio(SE_TORNADO, ATK1_VANISH_TIME);
				FadeOutEffectAudio(ATK1_VANISH_TIME);
				yield break;
			}
		}
		
		stopTornadoEffect(true);
		m_DamageMotionEnable = true;
		m_doingAttack = false;
		// A normal finish hands the enemy to the kill state.
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

//-------Attack2--------
	
	private float calculateTargetPositionX()
	{
		// Chooses a lane x within -2.5 to 2.5 that is more than 1.5 away from m_X. Near a side it
		// draws from the far span. Otherwise it draws from -1 to 1 and pushes the result 1.5 away
		// from the side m_X is on. Example: at m_X 0.5, a draw of 0.3 becomes -1.2, and 0.6
		// becomes 2.1.
		float minWallZ = -2.5f;
		float maxWallZ = 2.5f;
		float rad = 1.5f;
		
		if (m_X < minWallZ +rad) {
			return Random.Range(m_X +rad, maxWallZ);
		}
		else if (m_X > maxWallZ -rad) {
			return Random.Range(minWallZ, m_X -rad);
		}
		
		float fromX = Random.Range(minWallZ +rad, maxWallZ -rad);
		if (fromX < m_X) {
			fromX -= rad;
		}
		else {
			fromX += rad;
		}
		
		return fromX;
	}

	/// <summary>
	/// Entry for kind 02. It zeroes m_WallAttackLimit for the hop and restores the saved value when
	/// the enemy lands normally.
	/// </summary>
	private IEnumerator ActionAttack2()
	{
		float ATK03_APPEAR_Y = 1.0f;
		float ATK03_TOP_Y = 3.0f;
		float ATK03_ACCEL_Y = -10.0f;
		float wallAttackLimit = m_Enemy.m_WallAttackLimit;
		m_Enemy.m_WallAttackLimit = 0;
		
		m_DamageMotionEnable = false;
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2;
		m_Enemy.SetCollision2D (true);
		
		if (checkStopEnemyUpdate()) {
			yield break;
		}
		
		m_Enemy.SetUniqueFadeIn(true);
		yield return 0;
		
		GameObject obj;
		obj = Instantiate (m_InEffect00Org, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
		obj.transform.parent = this.gameObject.transform;
		
		SetAnimationParameter(STATE_ATTACK007, true);
		SetAnimationParameter(STATE_LOOP_OFF, false);
		
		float targetX = calculateTargetPositionX();
		// The integer overload excludes the upper bound, so targetZ is a whole number from 20 up
		// to below m_Z.
		float targetZ = Random.Range(20, (int)m_Z);
		
		// vy0 makes the arc's peak reach ATK03_TOP_Y. With the defaults, vy0 = √40 ≈ 6.32 and tmax
		// ≈ 0.632 + √(0.4 + 0.6) ≈ 1.63. The speed is the scaled lane distance divided by tmax and
		// multiplied by 0.1.
		float vy0 = Mathf.Sqrt( -2 *ATK03_ACCEL_Y *(ATK03_TOP_Y -ATK03_APPEAR_Y) );
		float tmax = -vy0 /ATK03_ACCEL_Y +Mathf.Sqrt( Mathf.Max(0, vy0 *vy0 /(ATK03_ACCEL_Y *ATK03_ACCEL_Y) -2 *ATK03_TOP_Y /ATK03_ACCEL_Y) );
		float addX = (targetX -m_X) *m_ScaleX;
		float addZ = (targetZ -m_Z) *m_ScaleZ;
		float spd = Mathf.Sqrt(addX *addX +addZ *addZ) /tmax *0.1f;
		
		float timer = 0.0f;
		while (true)
		{
			timer += Time.deltaTime;
			
			m_Enemy.Move2D.SetDirection(addX, addZ);
			m_Enemy.Move2D.SetSpeed(spd);
			
			// Height is 1 + 6.32t − 5t² by default. It drops below the -0.5 landing level after
			// about 1.47 s, where it is clamped and the hop ends.
			m_Y = ATK03_APPEAR_Y +(vy0 +0.5f *ATK03_ACCEL_Y *timer) *timer;
			if (m_Y < ATK02_LAND_OFFSET_Y) {
				m_Y = ATK02_LAND_OFFSET_Y;
				break;
			}
			
			yield return 0;
			if (checkStopEnemyUpdate()) {
				yield break;
			}
		}
		
		m_Enemy.m_WallAttackLimit = wallAttackLimit;
		
		m_DamageMotionEnable = true;
		
		SetAnimationParameter(STATE_ATTACK007, false);
		SetAnimationParameter(STATE_LOOP_OFF, true);
		
		// Runs in parallel with the chase and raises m_Y from -0.5 back to 0 at 1 unit per second,
		// about half a second.
		StartCoroutine (ActionAttack2ResetY ());
		
		yield return StartCoroutine (ActionAttack1StartedMove());
	}

	private IEnumerator ActionAttack2ResetY()
	{
		float SPEED = 1.0f;
		
		while(m_Y < 0.0f){
			m_Y += SPEED *Time.deltaTime;
			
			if(m_Y >= 0.0f){
				m_Y = 0.0f;
				
				yield break;
			}
			yield return 0;
		}
	}

//-------共通----------

    private IEnumerator StartAction()
    {
        // Waits one frame, plays the appear sound, then after 0.2 s starts the flight loop and
        // shows the lock-on marker.
        yield return 0;

		PlayAudio(SE_APPEAR);

        yield return new WaitForSeconds(0.2f);
        
        PlayAudio(SE_FLY_LOOP);
        
        if (m_Enemy != null) {
            m_Enemy.SetVisibleLockOn(true);
        }
    }

    // Use this for initialization
    void Start()
    {
        // m_MakeMap must be set before Start. The lane scales are read here before any attack
        // coroutine uses them, and kinds other than 033_01 and 033_02 start no attack.
        if (m_MakeMap != null)
        {
            m_ScaleX    = m_MakeMap.GetLaneSize();
            m_ScaleZ    = m_MakeMap.GetCollision2DScaleY();

            switch (m_Enemy.m_Kind)
            {
            case cChaseItem.eItemKind.ENEMY_033_01:
                StartCoroutine(ActionAttack1());
                break;
            case cChaseItem.eItemKind.ENEMY_033_02:
                StartCoroutine(ActionAttack2());
                break;
            }
        }

        // Parents a copy of the sound prefab to the enemy and points the Animator object's
        // cChaseAudioClip at it, adding the component if it is missing. m_SeBody is set only on
        // this path, so without the prefab every PlayAudio call does nothing.
        if (m_SeObjOrg != null)
        {
            GameObject obj;
            obj             = Instantiate( m_SeObjOrg, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
            obj.transform.parent = this.gameObject.transform;

            m_Anim          = this.gameObject.GetComponentInChildren<Animator>();
            if (m_Anim != null)
            {
                cChaseAudioClip audioClip = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
                if (audioClip == null)
                    audioClip = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
                if (audioClip != null)
                    audioClip.m_ReferAudioObj = obj;
				
				// レベル動作中のSE停止用
				m_SeBody = m_Anim.gameObject;
            }
            
            StartCoroutine(StartAction());
        }
		
        SetAnimationParameter(STATE_ATTACK005, false);
    }
	
	/// <summary>
	/// Returns true while the race is closing, when the enemy is missing, dead (HP 0 or
	/// AI_STATE_DEAD) or falling. The dead case also starts ActionDead, so callers should not call
	/// this more often than needed.
	/// </summary>
	private bool checkStopEnemyUpdate()
	{
		if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing()) {
			return true;
		}
		
        if (m_Enemy == null)
            return(true);
		
        if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
        {
            StartCoroutine(ActionDead());
            return(true);
        }
        
        if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL)
            return (true);
		
		return false;
	}

    // Update is called once per frame
    void Update()
    {
        // Reads the collision position back into lane units, for example x 3 with a lane size of 2
        // gives m_X 1.5. While stopped, it asks every effect to stop on every frame.
        if (m_MakeMap == null)
            return;

        Vector3 pos     = m_Enemy.Collision2D.transform.position;
        m_X             = pos.x /m_ScaleX;
        m_Z             = pos.y /m_ScaleZ;

		if (checkStopEnemyUpdate()) {
			stopAllEffects();
		}
    }

	/// <summary>
	/// Returns the AudioSource of the first object named audioName below the control transform's
	/// parent, or null if there is none.
	/// </summary>
	private AudioSource GetAudioSource(string audioName)
	{
		GameObject obj = null;
		if (m_Enemy == null || m_Enemy.GetControlTransform() == null) {
			return null;
		}
		
		Transform[] childComp = m_Enemy.GetControlTransform().parent.GetComponentsInChildren <Transform>();
		
		foreach (Transform chTrans in childComp) {
			if (chTrans.name == (audioName)) {
				obj = chTrans.gameObject;
				break;
			}
		}
		
		if (obj == null) {
			return null;
		}
		
		return obj.GetComponent <AudioSource>();
	}
	
    /// <summary>
    /// Lowers the volume in a straight line from cSe.volume to zero over fadeTimeMax, then stops
    /// the source. Example: with 0.5 s it is at half volume after 0.25 s.
    /// </summary>
    IEnumerator FadeOutAudio(AudioSource audio, float fadeTimeMax)
    {
		if (audio == null) {
			yield break;
		}
		
        float timer = fadeTimeMax;
		while (timer > 0) {
			timer -= Time.deltaTime;
			
			audio.volume = (timer /fadeTimeMax) *cSe.volume;
			yield return 0;
		}
		
        audio.Stop();
    }
	
	/// <summary>
	/// Looks through the referenced sound instance with no break, so the last match wins; a null
	/// result makes the fade coroutine end at once.
	/// </summary>
	void FadeOutAudio(string audioName, float fadeTimeMax)
	{
		if (m_SeBody == null) {
			return;
		}
		cChaseAudioClip audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
		if (audioClip == null) {
			return;
		}
		
		AudioSource target = null;
		Transform[] childComp = audioClip.m_ReferAudioObj.GetComponentsInChildren <Transform>();
		
		foreach (Transform chTrans in childComp) {
			if (chTrans.name == (audioName)) {
				target = chTrans.GetComponent <AudioSource>();
			}
		}
		
		StartCoroutine(this.FadeOutAudio(target, fadeTimeMax));
	}
	
	/// <summary>
	/// Fades the tornado's own loop sound, found by a fixed name under the audio object that the
	/// tornado's cChaseAudioClip refers to.
	/// </summary>
	void FadeOutEffectAudio(float fadeTimeMax)
	{
		if (m_destruct02 == null) {
			return;
		}
		
		mbChaseLoadAudio load = m_destruct02.GetComponent<mbChaseLoadAudio>();
		if (load == null || load.m_ReferObject == null) {
			return;
		}
		
		cChaseAudioClip audioClip = load.GetComponent<cChaseAudioClip>();
		if (audioClip == null) {
			return;
		}
		
		AudioSource target = null;
		Transform[] childComp = audioClip.m_ReferAudioObj.GetComponentsInChildren <Transform>();
		
		foreach (Transform chTrans in childComp) {
			if(chTrans.name == ("se_chase_sephiros_tornado_loop"))
			{
				target = chTrans.gameObject.GetComponent <AudioSource>();
			}
		}
		
		StartCoroutine(this.FadeOutAudio(target, fadeTimeMax));
	}

    /// <summary>
    /// Sends the sound name and optional target to the cChaseAudioClip on m_SeBody with false as
    /// the third argument.
    /// </summary>
    public void PlayAudio(string str, GameObject targetObj = null)
    {
        if (m_SeBody == null)
            return;
        cChaseAudioClip audioClip   = m_SeBody.GetComponent<cChaseAudioClip>();
        if (audioClip == null)
            return;
        audioClip.PlayAudioTarget(str, targetObj, false);
    }
    
    /// <summary>
    /// Stops the named sound on m_SeBody's cChaseAudioClip, and does nothing before Start has set
    /// it up.
    /// </summary>
    public void StopAudio(string str)
    {   
        if (m_SeBody == null)
            return;
        cChaseAudioClip audioClip   = m_SeBody.GetComponent<cChaseAudioClip>();
        if (audioClip == null)
            return;
        audioClip.StopAudio(str);
    }
}
