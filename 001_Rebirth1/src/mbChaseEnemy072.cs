/*
 * Drives one enemy through a scripted missile attack on top of the shared mbChaseEnemy behaviour.
 * preload must run before any instance starts, because Start, actionAppearCoroutine and
 * createMuzzleSmokeEffect read the static prefabs it fills. Start runs an attack chain of
 * coroutines: appear and advance, track the player, fire a volley of missiles at a marked spot,
 * then fade out and move away, with a stop check after every phase. Update advances the shared
 * enemy state each frame, starts the death sequence when flagged and spins the tire. The aim spot
 * taken in createTargetEffect is reused by every missile in the volley.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy072 : mbChaseEnemy
{
	// setting parameter area
	public string SE_APPEAR = String.Empty;
	public string SE_MOVE = String.Empty;
	public string SE_DAMAGE = String.Empty;
	public string SE_SWORD_HIT = String.Empty;
	public string SE_SHOT_MISSILE = String.Empty;
	public string SE_HIT_MISSILE = String.Empty;

	public string STATE_DEATH_RIGHT = "Death_Right";
	public string STATE_DEATH_LEFT = "Death_Left";
	public string STATE_ATTACK1 = String.Empty;
	public string STATE_LOOP_OFF = "loop_Off";
	public string STATE_DIRECTION = String.Empty;

	public int MISSILE_FIRE_COUNT = 3;
	public float MISSILE_SHOOT_WAIT = 0.2f;
	public string ATK01_ATK_MOTION_MECANIM_NAME = "Base Layer.Attack001_1";
	/// <summary>
	/// Static, so the sound object, fade-in effect and muzzle smoke loaded from it are shared by
	/// every instance of this enemy.
	/// </summary>
	private static string SE_NAME = "en_072001";
	private static bool s_loaded = false;	// AssetBundle化時にstaticは消えます
	
	public float MOVE_DIST = 2.0f;
	public float MOVE_SPD = 1.0f;
	public float MISSILE_OFFSET_Z = 2.0f;
	public string ATK01_CHARGE_POSTURE_MOTION_MECANIM_NAME = "Base Layer.Attack001_0";

	public string TireObjectName = "front_tire";
	public float TireRotateSpd_deg = 10.0f;
	public float AttackRangeDispTime_sec = 2.5f;
	public float ATK01_MISSILE_SPD0 = 20;
	public float ATK01_MISSILE_LERP = 0.05f;
	public float ATK01_MISSILE_TURN_LERP = 0.02f;
	public float ATK01_MISSILE_ATK_LERP = 0.3f;
	public float ATK01_MISSILE_ANGLE_LERP = 0.5f;
	public float ATK01_MISSILE_BOTTOM_TIME = 0.3f;
	public float ATK01_MISSILE_TURN_TIME = 1.0f;
	public float ATK01_MISSILE_ACCEL_TIME = 1.0f;

	/// <summary>
	/// These are auto-properties, so the Inspector does not show them and each reads 0 until code
	/// assigns it; with ATK01_WAIT1_TIME at 0 the aiming phase ends on its first check.
	/// </summary>
	public float ATK01_WAIT1_TIME   { get; set; }
	public float ATK01_ATK_FIRE_TIME{ get; set; }
	public float ATK01_ATK_SPD      { get; set; }
	public float ATK01_ATK_BOMB_SCALE{ get; set; }
	public float ATK01_WAIT2_TIME   { get; set; }

	// --------------------------------------

	[HideInInspector]
	public Rebirth1.Chase.cChaseEnemy072	m_Enemy = null;
	
	private cChaseBulletE0721 m_targetBullet = null;
	private float m_missileTargetX = 0.0f;
	private float m_missileTargetZ = 0.0f;
	private float m_moveTargetZ = 0.0f;

	private static GameObject s_SeObjOrg = null;	// Resource上のオブジェクト.
	private static GameObject s_InEffect00Org = null;	// Resource上のオブジェクト.
	private static GameObject s_MuzzleSmoke00Org = null; // Resource上のオブジェクト.
	private Transform m_tireTrans = null;

	/// <summary>
	/// Loads the shared prefabs once; later calls return at once until unload clears s_loaded.
	/// </summary>
	public static void preload()
	{
		if(s_loaded == true){
			return;
		}
		s_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
		s_InEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeIn_M_00.prefab") as GameObject;
		s_MuzzleSmoke00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne018_001/Ef_ne018_MuzzleSmoke_00.prefab") as GameObject;
		s_loaded = true;
	}
	/// <summary>
	/// Drops the static references and resets the flag so the next preload loads the prefabs again.
	/// </summary>
	public static void unload()
	{
		s_SeObjOrg = null;	// Resource上のオブジェクト.
		s_InEffect00Org = null;	// Resource上のオブジェクト.
		s_MuzzleSmoke00Org = null; // Resource上のオブジェクト.
		s_loaded = false;
	}
	
	//------------------------------------------------
	// Use this for initialization
	void Start ()
	{
		// Looked up before anything else so rotateTire has it from the first Update; if the name
		// is not found, rotateTire skips.
		m_tireTrans = getTransform( TireObjectName );

		// The base start runs with the preloaded sound object before any coroutine starts; the
		// attack chain begins only when a map exists and the kind is ENEMY_072_01.
		this.start(s_SeObjOrg);
		if(m_MakeMap != null)
		{
			switch(m_Enemy.m_Kind ){
			case cChaseItem.eItemKind.ENEMY_072_01:
				StartCoroutine( actionAttack1Coroutine() );
				break;
			}
		}else{
		}
		StartCoroutine( startActionCoroutine() );
	}
	
	//---------------------------------------
	private void rotateTire()
	{
		if(m_tireTrans == null){
			return;
		}
		// Turns the tire about its local x axis at a frame-independent rate, e.g. 10 deg/s at 60
		// fps gives about 0.17 degrees per frame.
		m_tireTrans.Rotate( TireRotateSpd_deg * Time.deltaTime, 0.0f, 0.0f );
	}
	//---------------------------------------
	private bool checkStopEnemyUpdate()
	{
		return checkStopEnemyUpdate( m_Enemy );
	}
	//---------------------------------------
	// Update is called once per frame
	void Update ()
	{
		if(this.m_MakeMap == null){
			return;
		}
		
		this.update(m_Enemy);
		
		// The base update runs first, so this check sees the state of the current frame; the death
		// coroutine repeats the m_deadedEnemy check itself.
		if( checkStopEnemyUpdate() )
		{
			if(m_needActionDead == true &&
			   m_deadedEnemy == false )
			{
				StartCoroutine( actionDeadCoroutine() );
			}
		}

		rotateTire();
	}

	//---------------------------------------
	private IEnumerator actionAttack1Coroutine()
	{
		// Each phase runs to its end before the next; any stop stops the chain, and only a full
		// run reaches the kill state.
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;

		yield return StartCoroutine( actionAppearCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;

		yield return StartCoroutine( actionAimmingPlayerCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;

		yield return StartCoroutine( actionFireMissileCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;

		yield return StartCoroutine( actionFadeOutCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;

		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}
	
	//---------------------------------------
	private IEnumerator actionDeadCoroutine()
	{
		if(m_deadedEnemy == true){
			yield break;
		}
		yield return StartCoroutine( actionDeadCoroutine( m_Enemy, true ) );
	}
	//---------------------------------------
	private IEnumerator checkFreezeCoroutine()
	{
		yield return StartCoroutine( checkFreezeCoroutine( m_Enemy ) );
	}
	
	//---------------------------------------
	private IEnumerator startActionCoroutine()
	{
		// Waits one frame, then plays the appear sound, waits 0.2 s more before the move sound and
		// turns on lock-on display.
		yield return 0;

		PlayAudio( SE_APPEAR );
		yield return new WaitForSeconds( 0.2f);
		PlayAudio( SE_MOVE );
		if(m_Enemy != null){
			m_Enemy.SetVisibleLockOn( true );
		}
	}
	//---------------------------------------
	private bool setMoveSpd()
	{
		// Passed as the per-step callback of the wait helpers; each call re-sends the same target
		// and speed, and returns false once Move2D no longer uses a target.
		if(m_Enemy.Move2D.m_UseTarget == false)	return false;

		m_Enemy.Move2D.SetTargetEnemy(m_X,m_moveTargetZ,MOVE_SPD,MOVE_SPD);

		return true;
	}
	//---------------------------------------
	private IEnumerator actionAppearCoroutine()
	{
		m_Enemy.SetCollision2D(true);

		if( checkStopEnemyUpdate() ) yield break;
		
		m_Enemy.SetUniqueFadeIn( true );
		yield return 0;

		// The fade-in effect is raised by m_Y and parented to this object so it follows the enemy.
		GameObject obj = (GameObject)Instantiate
			(s_InEffect00Org,this.gameObject.transform.position,this.gameObject.transform.rotation);

		obj.transform.position = new Vector3
			(obj.transform.position.x,obj.transform.position.y+m_Y,obj.transform.position.z);
		obj.transform.parent = this.gameObject.transform;
		
		// Moves forward by MOVE_DIST from where it stands, e.g. m_Z 10 and MOVE_DIST 2 give a
		// target of 12.
		m_moveTargetZ = m_Z + MOVE_DIST;
		m_Enemy.Move2D.SetTargetEnemy(m_X,m_moveTargetZ,MOVE_SPD,MOVE_SPD);

		yield return StartCoroutine( waitCoroutine
			( 100.0f, m_Enemy, false, new dCoroutineUpdateFunction( setMoveSpd )) );

		if( checkStopEnemyUpdate() ) yield break;
	}

	//------------------------
	private IEnumerator actionAimmingPlayerCoroutine()
	{
		float DirectionMoveSpd_sec = 0.5f;
		float currentDir = 0.0f;

		float timer = ATK01_WAIT1_TIME;
		while(timer > 0.0f){
			timer -= Time.deltaTime;

			if( checkStopEnemyUpdate() ) yield break;
			
			Vector3 dir;
			// Vector from the player to the enemy in scaled map units, flattened and normalised.
			dir.x = ( m_X - m_MakeMap.GetPlayerX() ) * m_ScaleX;
			dir.y = 0.0f;
			dir.z = ( m_Z - m_MakeMap.GetPlayerZ() ) * m_ScaleZ;
			dir.Normalize();

			// 前方向のみに制限.
			if(dir.z > 0.0f){
				// When the enemy is ahead of the player in z, x becomes -1 or +1 (Mathf.Sign gives
				// +1 for 0), so the turn goes to a full side.
				dir.x = Mathf.Sign(dir.x);
			}
			
			// Moves currentDir toward dir.x at 0.5 per second and snaps when within one step, e.g.
			// from 0 to 1 at 0.02 s per frame takes 100 frames.
			if(Mathf.Abs(dir.x - currentDir) < DirectionMoveSpd_sec*Time.deltaTime){
				currentDir = dir.x;
			}else{
				currentDir += Mathf.Sign(dir.x - currentDir) * DirectionMoveSpd_sec*Time.deltaTime;
			}
			
			SetAnimationParameter( STATE_DIRECTION, currentDir );

			yield return StartCoroutine( checkFreezeCoroutine() );	// freeze状態のチェック
		}
	}

	//----------------------------
	private bool checkAttack1Animation()
	{
		// True while the attack motion is not the current state; used as the callback of the
		// charge wait below.
		return !checkCurrentAnimation(ATK01_ATK_MOTION_MECANIM_NAME);
	}
	//----------------------------
	private IEnumerator actionFireMissileCoroutine()
	{
		// Damage motion is off during the attack, so a true value after a wait means something set
		// it again, and the attack ends.
		m_enableDamageMotion = false;
		SetAnimationParameter( STATE_DAMAGE, false );
		yield return null;
		
		// 通常の状態 --> チャージ状態  のアニメーション
		SetAnimationParameter( STATE_ATTACK1, true );

		//   ターゲットするエフェクト生成
		createTargetEffect();
		
		// 攻撃タイミングまで時間消化
		yield return StartCoroutine( attackCoroutine( ATK01_ATK_FIRE_TIME, m_Enemy, false, null, true ) );

		if(m_enableDamageMotion || checkStopEnemyUpdate()){	// 被ダメージorやられた
			yield break;
		}

		// Re-sends the charge trigger if the charge pose is not playing.
		if(checkCurrentAnimation(ATK01_CHARGE_POSTURE_MOTION_MECANIM_NAME)==false){
			// 通常の状態 --> チャージ状態  のアニメーションを保証する
			SetAnimationParameter( STATE_ATTACK1, true );
		}
		SetAnimationParameter( STATE_LOOP_OFF, true );	//チャージ状態をループさせない
		
		yield return StartCoroutine( attackCoroutine( 100.0f, m_Enemy, false, new dCoroutineUpdateFunction( checkAttack1Animation ), true ) );

		if(m_enableDamageMotion || checkStopEnemyUpdate()){	// 被ダメージorやられた
			yield break;
		}

		// ミサイル発射
		int count = MISSILE_FIRE_COUNT;
		// missileNumber runs 0, 1, 2 for a count of 3, and the wait comes before each shot.
		while(count > 0){
			
			// 発射タイミングまで待機
			yield return StartCoroutine( attackCoroutine( MISSILE_SHOOT_WAIT, m_Enemy, false, null, true ) );

			if(m_enableDamageMotion || checkStopEnemyUpdate()){	// 被ダメージorやられた
				// An interrupted volley removes the aim marker at once.
				destroyTargetEffect();
				yield break;
			}

			PlayAudio( SE_SHOT_MISSILE );

			//   発射エフェクト生成
			createFireMissileEffect( MISSILE_FIRE_COUNT - count );

			// マズルフラッシュ
			createMuzzleSmokeEffect();
			count--;
		}

		SetAnimationParameter( STATE_LOOP_OFF, true );	//チャージ状態をループさせない
		// Damage motion comes back only after the whole volley is out.
		m_enableDamageMotion = true;
	}

	//----------------------------------------------
	private IEnumerator actionFadeOutCoroutine()
	{
		yield return StartCoroutine( waitCoroutine( ATK01_WAIT2_TIME, m_Enemy, false, null ) );

		if( checkStopEnemyUpdate() ) yield break;
		
		// Resets the wall attack counter and ends the fade-in before the fade-out effect and the
		// retreat move.
		m_Enemy.m_WallAttackCount = 0.0f;
		m_Enemy.SetUniqueFadeIn( false);

		m_moveTargetZ = m_Z + MOVE_DIST;
		m_Enemy.CreateFadeOutEffect();
		m_Enemy.Move2D.SetTargetEnemy(m_X,m_moveTargetZ,MOVE_SPD,MOVE_SPD);

		yield return StartCoroutine( waitCoroutine
			( 1.0f, m_Enemy, false, new dCoroutineUpdateFunction( setMoveSpd )) );

		if( checkStopEnemyUpdate() ) yield break;
	}

	//---------------------------------------
	private void createTargetEffect()
	{
		// The player position is taken once here; every missile of the volley aims at this spot,
		// not the live position.
		m_missileTargetX = m_MakeMap.GetPlayerX();
		m_missileTargetZ = m_MakeMap.GetPlayerZ();
		
		m_targetBullet = new cChaseBulletE0721(m_MakeMap.gameObject);
		if(m_targetBullet == null )			return;
		
		// The marker lives for the charge time plus the display time, e.g. 1.5 + 2.5 = 4 s.
		m_targetBullet.LIFE_TIME = ATK01_ATK_FIRE_TIME + AttackRangeDispTime_sec;
		m_targetBullet.BOMB_SCALE = ATK01_ATK_BOMB_SCALE;

		GameObject marker = m_targetBullet.EntryDirect(m_MakeMap.transform,m_missileTargetX,0.0f,m_missileTargetZ);
		// If the marker could not be entered, the reference is cleared so destroyTargetEffect
		// skips it, and nothing is added to the map.
		if(marker == null){
			m_targetBullet = null;	return;
		}
		m_MakeMap.AddBullets( m_targetBullet );
	}

	//---------------------------------------
	private void destroyTargetEffect()
	{
		// Clearing the reference afterwards makes a repeat call do nothing.
		if(m_targetBullet == null)	return;

		m_targetBullet.DestroyEffect();
		m_targetBullet = null;
		return;
	}

	//---------------------------------------
	private void createFireMissileEffect(int missileNumber)
	{
		cChaseBulletE0722 bullet2 = new cChaseBulletE0722(m_MakeMap.gameObject);
		if(bullet2 == null)		return;
		
		bullet2.BULLET_SPD  = ATK01_ATK_SPD;
		bullet2.BOMB_SCALE  = ATK01_ATK_BOMB_SCALE;
		bullet2.m_ScaleX    = this.m_ScaleX;
		bullet2.m_ScaleZ    = this.m_ScaleZ;
		bullet2.m_TargetPos.x = m_missileTargetX;
		// Each missile aims 2 units further in z than the marked spot.
		bullet2.m_TargetPos.z = m_missileTargetZ + 2.0f;
		// Integer division centres the spread: 3 missiles give 0-1, 1-1, 2-1, so -1, 0, 1; 4
		// missiles give -2, -1, 0, 1.
		bullet2.m_ShootDir  = missileNumber - MISSILE_FIRE_COUNT/2;
		bullet2.m_EnemyObj  = this.gameObject;

		bullet2.BulletDefaultSpd  = ATK01_MISSILE_SPD0;
		bullet2.LERP_COEFFICIENT  = ATK01_MISSILE_LERP;
		bullet2.TURN_LERP_COEFFICIENT = ATK01_MISSILE_TURN_LERP;
		bullet2.AttackLerpCoefficient = ATK01_MISSILE_ATK_LERP;
		bullet2.AngleLerpCoefficient  = ATK01_MISSILE_ANGLE_LERP;
		bullet2.BottomTargetTime  = ATK01_MISSILE_BOTTOM_TIME;
		bullet2.TurnTime          = ATK01_MISSILE_TURN_TIME;
		bullet2.AccelerationTimeMax_sec = ATK01_MISSILE_ACCEL_TIME;

		// Spawns half a unit above and MISSILE_OFFSET_Z ahead of the enemy, facing its last y
		// angle.
		GameObject missile = bullet2.EntryDirect(m_MakeMap.transform,m_X,m_Y + 0.5f,m_Z + MISSILE_OFFSET_Z,this.m_LastYDeg);

		// Only a missile that entered the map is registered with it.
		if(missile == null){
			bullet2 = null;	return;
		}
		m_MakeMap.AddBullets( bullet2 );
	}
	//---------------------------------------
	private void destroyFireMissileEffect()
	{
	}
	//---------------------------------------
	private void createMuzzleSmokeEffect()
	{
		// Does nothing if preload has not filled the prefab.
		if(s_MuzzleSmoke00Org == null){
			return;
		}
		GameObject smoke = (GameObject)Instantiate( s_MuzzleSmoke00Org );
		smoke.transform.parent = this.transform;
		
		// Each smoke removes itself after 3 seconds via cChaseAutoKill.
		smoke.AddComponent<cChaseAutoKill>().m_KillTime = 3.0f;
	}
	//---------------------------------------
	private void destroyMuzzleSmokeEffect()
	{
		// Destroys every child that carries cChaseAutoKill, which includes all smoke still alive.
		cChaseAutoKill[] killObjs = base.GetComponentsInChildren<cChaseAutoKill>();
		foreach( cChaseAutoKill killObj in killObjs ){
			Destroy( killObj.gameObject );
		}
	}
	//---------------------------------------
	protected override void destroyAllEffect()
	{
		destroyTargetEffect();
		destroyFireMissileEffect();
		destroyMuzzleSmokeEffect();
	}
}
