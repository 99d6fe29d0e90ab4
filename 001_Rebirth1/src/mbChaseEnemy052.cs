/*
 * Drives one chase enemy through a scripted attack: it comes in with fade-in effects, casts, runs
 * a timed blizzard, and keeps moving until it passes Z 10, where it vanishes. The static preload
 * loads shared prefabs once and must run before Start, or no sound object or cast effect is
 * created. Each frame, Update turns the Collision2D position into lane coordinates m_X and m_Z,
 * which the coroutines read as their exit test. Every wait loop polls checkStopEnemyUpdate and
 * m_HitFire, so a closing race, death or fire hit can cut in at any frame, and a fire hit hands
 * control to ActionHitFire.
 */
using UnityEngine;
using System.Collections;

public class mbChaseEnemy052 : MonoBehaviour
{
    //敵SEの名前
    private static string SE_NAME = "en_052001";

	public string SE_CROSS_LIGHT = "se_chase_ashikirisou_cross_light";
	public string SE_APPEAR = "se_appear";
	public string SE_MOVE = "se_chase_ashikirisou_move_loop";
	public string SE_JUMP = "se_chase_ashikirisou_jump";
	public string SE_MAGIC_CAST = "se_magic_cast";
	public string SE_BLIZZARD = "se_chase_ashikirisou_blizzard_loop";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_DAMAGE = "se_cry";
	public string SE_DEAD = "se_dead";
	public string SE_SCREAM = "se_scream";

	public string STATE_DEATH = "Death";
	public string STATE_DAMAGE = "Damage";
	public string STATE_FIRE_HIT = "Fire_Hit";

	/// <summary>
	/// Added to the camera-scaled speed in setMoveSpeed during every attack phase.
	/// </summary>
	public float ATK01_MOVE_SPD_CORRECTION;

	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT = 5.0f;

	public float LOCKON_POS_Z = 15.0f;
	public float ATK01_POS_Z0 = 50.0f;
	public float ATK01_POS_Y = 0.1f;
	public float ATK01_WAIT1 = 3.0f;
	public float ATK01_FIRE_HIT_DECELERATION = 10.0f;
	public float ATK01_FIRE_HIT_DECELERATION_TIME = 3.0f;
	public float ATK01_WAIT2 = 0.5f;
	public float ATK01_BLIZZARD_TIME = 5.0f;
	/// <summary>
	/// Multiplies the map's camera speed in setMoveSpeed so the enemy's speed follows the
	/// scrolling.
	/// </summary>
	private float ATK01_SPEED_COEFFICIENT = 3.8f;
	public float ATK01_DECELERATION = 100.0f;
	public float DEAD_MOVE_SPD = -0.4f;
	public float POS_Z_LIMIT = -10.0f;

	public cMakeMap m_MakeMap = null;
    /// <summary>
    /// Shared by all instances, so the prefabs below are loaded once until unload resets it.
    /// </summary>
    private static bool m_Loaded = false;
    //敵SEのオリジナル
    private static GameObject m_SeObjOrg = null;
    private static GameObject m_InEffect00Org = null;
    private static GameObject m_InEffect01Org = null;
    private static GameObject m_Aria_00Org = null;

	//敵のサウンドエフェクトオブジェクト
	private GameObject m_SeBody = null;
	public Animator m_Anim = null;

    //敵のクラス
    public Rebirth1.Chase.cChaseEnemy052 m_Enemy = null;

	private GameObject m_magicCastEffect = null;
	private GameObject m_blizzardEffect = null;

	//座標・領域サイズ
	public float m_X;
	public float m_Y;
	public float m_Z;
	/// <summary>
	/// Set from the map in Start and used both to read and to write the Collision2D position.
	/// </summary>
	private float m_ScaleX;
	private float m_ScaleZ;

	/// <summary>
	/// Polled by the attack loops to hand control to ActionHitFire, which clears it after its first
	/// phase.
	/// </summary>
	public bool m_HitFire;
	/// <summary>
	/// Once true, the cast effect and blizzard are not started; a fire hit or wall attack sets it.
	/// </summary>
	private bool m_stoppedBlizzard = false;
	/// <summary>
	/// checkStopEnemyUpdate can start ActionDead many times, so this flag lets only the first run
	/// act.
	/// </summary>
	private bool m_enemyDeaded = false;

	private cChaseCollision m_chaseCollision = null;

	/// <summary>
	/// Reverses the mapping in Update, e.g. m_X 2 with lane size 1.5 puts the collider at x 3.
	/// </summary>
	private void ResetCollision2D()
	{
		m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f);
	}

    public static void preload()
    {
        // Later calls do nothing until unload clears the flag.
        if (!m_Loaded)
        {
            m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
            m_InEffect00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_S_00.prefab") as GameObject;
            m_InEffect01Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne013_001/Eff_ne013_001_FadeIn_00.prefab") as GameObject;
            m_Aria_00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_01.prefab") as GameObject;
            m_Loaded = true;
        }
    }

    public static void unload()
    {
        // Resetting m_Loaded makes the next preload assign all four prefab fields again.
        m_SeObjOrg = null;
        m_InEffect00Org = null;
        m_InEffect01Org = null;
        m_Loaded = false;
    }

	/// <summary>
	/// Holds the enemy still for about one second, setting a zero direction each frame, then marks
	/// it killed and vanishes it.
	/// </summary>
	IEnumerator ActionDead()
	{
		if (m_enemyDeaded) {
			yield break;
		}
		m_enemyDeaded = true;

		m_Enemy.Move2D.m_UseTarget = false;

		float time1 = 1.0f;
		while (0.0f < time1) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
			yield return 0;
		}
		m_Enemy.Move2D.SetDirection(0.0f, 0.0f);

		m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
		m_Enemy.VanishEnemy052();
	}

	IEnumerator CheckFreeze()
	{
		// Waits while the enemy is wall-attacked, frozen or held by suction, and stops early if
		// checkStopEnemyUpdate reports a stop. It always yields at least one frame, so the
		// callers' yield on it also serves as their per-frame wait.
		if( m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0 )
		{
			while (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0) {
				if (checkStopEnemyUpdate()) {
					yield break;
				}
				yield return 0;
			}
		}
		yield return 0;
	}

	IEnumerator CheckWallAttack()
	{
		// Waits only for the wall attack to end, with no stop check.
		if( m_Enemy.m_WallAttacked )
		{
			while (m_Enemy.m_WallAttacked) {
				yield return 0;
			}
		}
		yield return 0;
	}

	private void EffectStop(GameObject effect) {
		if (effect == null) {
			return;
		}

		// Sets the stop flag on every fade script under the effect and leaves the objects in
		// place.
		Eff_EnemyEffFade[] scripts = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade script in scripts) {
			script.m_EffStop = true;
		}
	}

	public void SetAnimationParameter(string stateName, bool value)
	{
		if (m_Anim == null) {
			return;
		}
		m_Anim.SetBool(stateName, value);
	}

	private void startMagicCastEffect() {
		if (m_Aria_00Org == null) {
			return;
		}
		
		// Made a child of the enemy so it follows it, and shown at twice its prefab scale.
		m_magicCastEffect = Instantiate(m_Aria_00Org,
		                                this.gameObject.transform.position,
		                                this.gameObject.transform.rotation) as GameObject;
		m_magicCastEffect.transform.parent = this.gameObject.transform;
		m_magicCastEffect.transform.localScale = Vector3.one * 2.0f;
	}

	private void stopMagicCastEffect() {
		if (m_magicCastEffect == null) {
			return;
		}
		Object.Destroy(m_magicCastEffect);
		m_magicCastEffect = null;
	}

	private void setBlizzardLifeTime(float lifeTime) {
		if (m_blizzardEffect == null) {
			return;
		}
		// The fade-out time on the blizzard's Eff_MagicGrade sets how long it keeps going.
		Eff_MagicGrade eff_MagicGrade = m_blizzardEffect.GetComponent<Eff_MagicGrade>();
		if (eff_MagicGrade == null) {
			return;
		}
		eff_MagicGrade.m_FadeOutTime = lifeTime;
	}

	private void startBlizzardEffect() {
		Rebirth1.Chase.cChaseBulletE0521 blizzard = new Rebirth1.Chase.cChaseBulletE0521(m_MakeMap.gameObject);
		if (blizzard == null) {
			return;
		}
		m_blizzardEffect = blizzard.EntryDirect(this.transform, m_X, m_Y, m_Z);
		setBlizzardLifeTime(ATK01_BLIZZARD_TIME);
		if (m_blizzardEffect != null) {
			// The bullet is registered with the map only when EntryDirect returned an effect
			// object.
			m_MakeMap.AddBullets(blizzard);
		}
	}

	private void stopBlizzardEffect(float stopTime) {
		if (m_blizzardEffect == null) {
			return;
		}
		// Sets the fade-out time and removes the children named "bomb". Clearing the field makes
		// later calls return early, which the attack relies on when it stops the blizzard more
		// than once.
		setBlizzardLifeTime(stopTime);
		Transform[] transforms = m_blizzardEffect.GetComponentsInChildren<Transform>();
		foreach (Transform childTransform in transforms) {
			if (childTransform.name == "bomb") {
				Destroy(childTransform.gameObject);
			}
		}
		m_blizzardEffect = null;
	}

	private Transform GetTransform(GameObject parent, string objectName) {
		// Returns the first match from a search that includes the parent itself, or null if
		// nothing has that name.
		Transform[] transforms = parent.GetComponentsInChildren<Transform>();
		foreach (Transform childTransform in transforms) {
			if (childTransform.name == objectName) {
				return childTransform;
			}
		}
		return null;
	}

	private float calcPosY(float time) {
		float fadeInSec  = 0.165f;
		float opacitySec = 0.2f;
		float fadeOutSec = 0.4f;
		float startSec   = 0.7f;
		float defPosY    = 0.15f;
		float addPosY    = 0.12f;

		// The curve holds 0.15 until 0.165 s, rises to 0.27 by 0.2 s, holds until 0.4 s, falls
		// back to 0.15 at 0.7 s and then stays there. For example, at 0.55 s it gives 0.15 + 0.5 *
		// 0.12 = 0.21.
		if (time < fadeInSec) {
			return defPosY;
		}
		if (time < opacitySec) {
			return defPosY + addPosY * (time - fadeInSec) / (opacitySec - fadeInSec);
		}
		if (time < fadeOutSec) {
			return defPosY + addPosY;
		}
		if (time < startSec) {
			return defPosY + (1.0f - (time - fadeOutSec) / (startSec - fadeOutSec)) * addPosY;
		}
		return defPosY;
	}

	IEnumerator setGaugePosition() {
		Transform trans = GetTransform(this.gameObject, "gaugeAttackPoint");
		float timer = 0.0f;
		// Runs for 1.4 s, the same length as the first phase of ActionHitFire.
		while (timer < 1.4f) {
			timer += Time.deltaTime;
			trans.localPosition = new Vector3(trans.localPosition.x, calcPosY(timer), trans.localPosition.z);
			yield return 0;
		}
	}

	IEnumerator ActionHitFire()
	{
		// Set first so the attack does not start the cast or blizzard again after a hit.
		m_stoppedBlizzard = true;
		if (checkStopEnemyUpdate()) {
			yield break;
		}

		SetAnimationParameter(STATE_DAMAGE, false);
		SetAnimationParameter(STATE_FIRE_HIT, true);

		m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
		m_Enemy.Move2D.m_UseTarget = false;
		// The first phase lasts 1.4 s and cannot be interrupted; the enemy slows with
		// ATK01_FIRE_HIT_DECELERATION added to its speed.
		float timer = 1.4f;
		StartCoroutine(setGaugePosition());

		while(timer > 0) {
			setMoveSpeed(ATK01_FIRE_HIT_DECELERATION);
			timer -= Time.deltaTime;
			if(checkStopEnemyUpdate()){
				yield break;
			}
			if(m_Z <= 10.0f) {
				m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		// Cleared here so that a new hit during the second phase can be seen and restart this
		// coroutine from the top.
		m_HitFire = false;
		m_Enemy.Move2D.SetDirection(0.0f, 0.0f);
		
		timer = ATK01_FIRE_HIT_DECELERATION_TIME;
		while(timer > 0) {
			setMoveSpeed(ATK01_FIRE_HIT_DECELERATION);
			if(m_HitFire) {
				yield return StartCoroutine(ActionHitFire());
				yield break;
			}
			timer -= Time.deltaTime;
			if(checkStopEnemyUpdate()){
				yield break;
			}
			if(m_Z <= 10.0f) {
				m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
	}

	private void setMoveSpeed(float speed) {
		// Moves toward negative Z at coefficient times camera speed plus speed, never below zero.
		// For example, 3.8 * 1.0 + 10 = 13.8, and a large negative correction gives 0 rather than
		// reversing.
		m_Enemy.Move2D.SetDirection(0.0f, -1.0f);
		float move_spd = ATK01_SPEED_COEFFICIENT * m_MakeMap.CameraSpeed + speed;
		move_spd = Mathf.Max(move_spd, 0.0f);
		m_Enemy.Move2D.SetSpeed(move_spd);	
	}

	IEnumerator ActionAttack1()
	{
		// The collider is switched on before the fade-in; StartAction later switches it off.
		m_Enemy.m_Type = Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;

		m_Enemy.SetCollision2D(true);
		if(checkStopEnemyUpdate()) {
			yield break;
		}
		m_Enemy.SetUniqueFadeIn(true);
		yield return 0;
		
		GameObject dmyEffOut = Instantiate(	m_InEffect00Org,
		                                   this.gameObject.transform.position,
		                                   this.gameObject.transform.rotation) as GameObject;
		dmyEffOut.transform.parent = this.gameObject.transform;
		GameObject fadeInEffect = Instantiate(	m_InEffect01Org,
		                                   this.gameObject.transform.position,
		                                   this.gameObject.transform.rotation) as GameObject;
		fadeInEffect.transform.parent = this.gameObject.transform;

		// First phase: the enemy advances for ATK01_WAIT1 seconds with fade-in effects attached.
		float timer = ATK01_WAIT1;
		while(timer > 0.0f) {
			setMoveSpeed(ATK01_MOVE_SPD_CORRECTION);
			if(m_HitFire) {
				yield return StartCoroutine(ActionHitFire());
				if(checkStopEnemyUpdate()) {
					yield break;
				}
			}
			timer -= Time.deltaTime;
			if(checkStopEnemyUpdate()){
				yield break;
			}
			if(m_Z <= 10.0f) {
				m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		// Cast phase: the cast effect and sound are stopped on a hit, and a wall attack cancels
		// the blizzard before it begins.
		timer = ATK01_WAIT2;
		if (!m_stoppedBlizzard) {
			startMagicCastEffect();
			PlayAudio(SE_MAGIC_CAST);
		}
		while(timer > 0.0f) {
			setMoveSpeed(ATK01_MOVE_SPD_CORRECTION);
			timer -= Time.deltaTime;
			if(m_HitFire) {
				StopAudio(SE_MAGIC_CAST);
				stopMagicCastEffect();
				yield return StartCoroutine(ActionHitFire());
				if(checkStopEnemyUpdate()) {
					yield break;
				}
			}
			if(checkStopEnemyUpdate()){
				stopMagicCastEffect();
				StopAudio(SE_MAGIC_CAST);
				yield break;
			}
			if (m_Enemy.m_WallAttacked) {
				m_stoppedBlizzard = true;
				stopMagicCastEffect();
			}
			if(m_Z <= 10.0f) {
				m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		
		stopMagicCastEffect();
		StopAudio(SE_MAGIC_CAST);

		if (!m_stoppedBlizzard) {
			startBlizzardEffect();
			PlayAudio(SE_BLIZZARD);
		}
		timer = ATK01_BLIZZARD_TIME;
		// The timer counts down only until it first drops below zero, stopping the blizzard there.
		// The loop itself runs until the enemy passes Z 10.
		while(m_Z > 10.0f) {
			if (timer >= 0.0f) {
				timer -= Time.deltaTime;
				if (timer < 0.0f) {
					StopAudio(SE_BLIZZARD);
					stopBlizzardEffect(ATK01_BLIZZARD_TIME);
				}
			}

			setMoveSpeed(ATK01_MOVE_SPD_CORRECTION);
			if(m_HitFire) {
				StopAudio(SE_BLIZZARD);
				// Elapsed blizzard time becomes the fade-out time, e.g. timer 3 of 5 gives 2.
				stopBlizzardEffect(ATK01_BLIZZARD_TIME - timer);
				yield return StartCoroutine(ActionHitFire());
				if(checkStopEnemyUpdate()) {
					yield break;
				}
			}
			if(checkStopEnemyUpdate()){
				StopAudio(SE_BLIZZARD);
				stopBlizzardEffect(ATK01_BLIZZARD_TIME - timer);
				yield break;
			}
			if( m_MakeMap.IsRaceStatClosing() )
			{	//俺たちのたたかいはこれからだ。
				stopBlizzardEffect(ATK01_BLIZZARD_TIME - timer);
				yield break;
			}
			if (m_Enemy.m_WallAttacked) {
				m_stoppedBlizzard = true;
				stopBlizzardEffect(ATK01_BLIZZARD_TIME - timer);
			}
			yield return StartCoroutine(CheckFreeze());
		}
		// Returns early if an earlier branch already stopped the blizzard.
		stopBlizzardEffect(ATK01_BLIZZARD_TIME - timer);
		StopAudio(SE_BLIZZARD);
		StopAudio(SE_MOVE);

		m_Enemy.VanishEnemy052();
		m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	IEnumerator StartAction()
	{
		// Waits one frame so that Start has finished, then plays the entry sounds half a second
		// apart.
		yield return 0;

		PlayAudio(SE_CROSS_LIGHT);
		yield return new WaitForSeconds(0.5f);
		PlayAudio(SE_MOVE);

        if (m_Enemy != null)
        {
            m_Enemy.SetVisibleLockOn(true);
            m_Enemy.SetCollision2D(false);
        }
	}

    // Use this for initialization
    void Start ()
    {
		// Without a map, no scale is set and no attack starts.
		if( m_MakeMap != null )
		{
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

    		switch(m_Enemy.m_Kind)
    		{
        		// Only ENEMY_052_01 starts a behaviour; any other kind just stays idle.
        		case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_052_01:		StartCoroutine(ActionAttack1());	break;	//敵052
		 	}
		}
		
		// The sound object is parented to the enemy, and the Animator's object gets a
		// cChaseAudioClip that refers to it. That object becomes m_SeBody, which PlayAudio and
		// StopAudio depend on.
		if (m_SeObjOrg != null) {
			GameObject seObj = Instantiate(m_SeObjOrg, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
            seObj.transform.parent = this.gameObject.transform;
			
			m_Anim = this.gameObject.GetComponentInChildren<Animator>();
			if( m_Anim != null )
			{
				cChaseAudioClip ca = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				
				if( ca == null )
				{
					ca = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				
				if( ca != null )
				{
					ca.m_ReferAudioObj = seObj;
				}
				
				m_SeBody = m_Anim.gameObject;
			}
			StartCoroutine(StartAction());
		}
		
    }

	private void searchChaseCollision()
	{
		// Keeps the first cChaseCollision found on an object named "hitcollision".
		if (m_chaseCollision != null)
		{
			return;
		}
		cChaseCollision[] scripts = this.GetComponentsInChildren<cChaseCollision>();
		foreach (cChaseCollision script in scripts) {
			if (script.gameObject.name == "hitcollision") {
				m_chaseCollision = script;
				break;
			}
		}
	}

    // Update is called once per frame
    void Update ()
    {
		if (m_MakeMap == null)
		{
			return;
		}

		// Recomputed each frame so that the coroutines' Z 10 tests see the current position.
		Vector3 tmpPos = m_Enemy.Collision2D.transform.position;
		m_X = tmpPos.x / m_ScaleX;
		m_Z = tmpPos.y / m_ScaleZ;
		
		// Restarts the movement loop sound and clears the appear flag in a coroutine.
		if( m_Enemy.ReduceAppearEnemy052() )
		{
			StopAudio( SE_MOVE );
			PlayAudio( SE_MOVE );
			StartCoroutine( m_Enemy.ReduceFlagClear() );
		}
		
		// Called here so that death still starts ActionDead even when no attack loop is polling.
		checkStopEnemyUpdate();
    }

    private bool checkStopEnemyUpdate()
    {
		// A closing race stops updates first; then zero HP or the dead state starts ActionDead; a
		// fall only stops updates.
		if( m_MakeMap != null && m_MakeMap.IsRaceStatClosing() )
		{	//俺たちのたたかいはこれからだ。
			return true;
		}
		if( m_Enemy == null )	return true;
		if( m_Enemy.CurrentHP == 0 || m_Enemy.m_State == Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_DEAD )
		{
			StartCoroutine(ActionDead());
			return true;
		}
		if( m_Enemy.m_State == Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_FALL )	return true;
        return false;
    }

	//オーディオ再生
	public void PlayAudio( string str, GameObject targetObj = null )
	{
		// Silently does nothing until Start has found an Animator and set m_SeBody.
		if( m_SeBody != null )
		{
			cChaseAudioClip ca = m_SeBody.GetComponent<cChaseAudioClip>();
			
			if( ca != null )
			{
				ca.PlayAudioTarget( str, targetObj, false );
			}
		}
	}
	
	/// <summary>
	/// Does nothing if m_SeBody or its audio component is missing.
	/// </summary>
	public void StopAudio( string str )
	{
		if( m_SeBody != null )
		{
			cChaseAudioClip ca = m_SeBody.GetComponent<cChaseAudioClip>();
			
			if( ca != null )
			{
				ca.StopAudio( str );
			}
		}
	}
}
