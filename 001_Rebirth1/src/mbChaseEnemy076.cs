/*
 * Drives one enemy through a spin-in, a weaving advance, a tornado attack and a final weave until
 * it passes a z limit, on top of the shared mbChaseEnemy behaviour. preload must run before Start,
 * since Start and actionAppearCoroutine use the static prefabs it loads. Start runs the attack
 * chain for kind ENEMY_076_01; each phase is a coroutine and the chain stops when the stop check
 * is true. The tornado bullet is kept in m_tornadeEffect so Update can destroy it while the enemy
 * is stopped, and ShootedTornadeEffect clears that reference.
 */
using UnityEngine;
using System.Collections;
using System;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy076 : mbChaseEnemy
{
	//---------------------------------- パラメーター
	[NonSerialized]
	public float ATK01_MOVE_SPD_X;
	[NonSerialized]
	public float ATK01_MOVE_SPD_Z;
	[NonSerialized]
	public float ATK01_MOVE_TIME_SEC;
	[NonSerialized]
	public float ATK01_TORNADE_MOVE_START_TIME_SEC;
	[NonSerialized]
	public float ATK01_TORNADE_SCALE;
	[NonSerialized]
	public float ATK01_TORNADE_MOVE_SPD;
	[NonSerialized]
	public float ATK01_DARKNESS_RATE;
	[NonSerialized]
	public float ATK01_DARKNESS_TIME;
	[NonSerialized]
	public float ATK01_DARKNESS_MISS_RATE;
	public string SE_APPEAR = "se_appear";
	public string SE_DEAD = String.Empty;
	public string SE_SCREAM = String.Empty;
	public string SE_DAMAGE = String.Empty;
	public string SE_SWORD_HIT = String.Empty;
	public string SE_MOVE = "se_chase_malldancer_move_loop";
	public string SE_DANCE = String.Empty;
	public string SE_TORNADE = String.Empty;

	/// <summary>
	/// Static, so the loaded prefabs are shared by all instances of this enemy.
	/// </summary>
	private static string SE_NAME = "en_076001";
	private static bool s_loaded = false;	// AssetBundle化時にstaticは消えます
	
	public string STATE_DEATH = String.Empty;
	public string STATE_DANCE = String.Empty;
	public string STATE_SHOT = String.Empty;
	
	public float ATK1_MEANDER_CYCLE_TIME = 2.0f;
	public float ATK1_VANISH_POS_Z = 8.0f;
	public float Atk01AppearSpinAngle = 1080.0f;
	public float Atk01AppearSpinDecDelayTime = 1.0f;
	public float Atk01AppearSpinDec = 720.0f;
	public float Atk01AppearStopThresholdSpd = 180.0f;
	public float Atk01AppearStopThresholdAngle = 45.0f;

	//---------------
	[NonSerialized]
	public Rebirth1.Chase.cChaseEnemy076	m_Enemy = null;
	
	private cChaseBulletE0761 m_tornadeEffect = null;

	private static GameObject s_SeObjOrg = null;	// Resource上のオブジェクト.
	private static GameObject s_InEffect00Org = null;	// Resource上のオブジェクト.


	//---------------------------------
	public static void preload()
	{
		// Loads once; later calls return until unload resets s_loaded.
		if(s_loaded == true){
			return;
		}
		s_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
		s_InEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
		s_loaded = true;
	}
	//---------------------------------
	public static void unload()
	{
		s_SeObjOrg = null;	// Resource上のオブジェクト.
		s_InEffect00Org = null;	// Resource上のオブジェクト.
		s_loaded = false;
	}
	// -------------------------------------------------
	
	//---------------------------------------
	private bool checkStopEnemyUpdate()
	{
		if(checkStopEnemyUpdate( m_Enemy ) == true)	return true;
		return false;
	}
	//------------------------
	private void createTornadeEffect()
	{
		// Sets the tornado's timing, speed, scale, darkness values and a reference back to this
		// script before entering it into the map.
		m_tornadeEffect = new cChaseBulletE0761(m_MakeMap.gameObject);
		if(m_tornadeEffect == null )		return;
		
		m_tornadeEffect.BULLET_MOVE_START_TIME = ATK01_TORNADE_MOVE_START_TIME_SEC;
		m_tornadeEffect.BULLET_SPEED = ATK01_TORNADE_MOVE_SPD;
		m_tornadeEffect.BULLET_SCALE = ATK01_TORNADE_SCALE;
		m_tornadeEffect.m_ScaleX = this.m_ScaleX;
		m_tornadeEffect.m_ScaleZ = this.m_ScaleZ;
		m_tornadeEffect.ILL_DARKNESS_RATE = ATK01_DARKNESS_RATE;
		m_tornadeEffect.ILL_DARKNESS_TIME = ATK01_DARKNESS_TIME;
		m_tornadeEffect.ILL_DARKNESS_MISS_RATE = ATK01_DARKNESS_MISS_RATE;
		m_tornadeEffect.m_ParentScript = this;

		GameObject tornadeObj = m_tornadeEffect.EntryDirect(m_MakeMap.transform,m_X,m_Y,m_Z);
		// If entry fails, the reference is cleared, no sound plays and nothing is registered.
		if(tornadeObj == null){
			m_tornadeEffect = null;	return;
		}
		PlayAudio( SE_TORNADE, tornadeObj );
		m_MakeMap.AddBullets( m_tornadeEffect );
	}
	//------------------------
	private void destroyTornadeEffect()
	{
		// Leaves the reference set, so each call reaches the same bullet until
		// ShootedTornadeEffect clears it.
		if(m_tornadeEffect != null){
			m_tornadeEffect.DestroyParent();
		}
	}
	//---------------------------------------
	private void destroyAllEffect()
	{
		destroyTornadeEffect();
	}

	//---------------------------------
	private IEnumerator actionAppearCoroutine()
	{
		m_Enemy.SetCollision2D(true);

		if( checkStopEnemyUpdate() ) yield break;
		
		m_Enemy.SetUniqueFadeIn( true );
		yield return null;
		
		GameObject obj = (GameObject)Instantiate
			(s_InEffect00Org,this.gameObject.transform.position,this.gameObject.transform.rotation);
		
		obj.transform.position = new Vector3
			(obj.transform.position.x,obj.transform.position.y+m_Y,obj.transform.position.z);
		obj.transform.parent = this.gameObject.transform;
	}

	//---------------------------------
	private float calculateSpinAngle(float spinSpd)
	{
		// Adds spinSpd * deltaTime to the local y angle, wrapped by clampAngleRange, and stores it
		// in m_LastYDeg, e.g. 1080 deg/s at 1/60 s turns 18 degrees per frame.
		Vector3 angle = m_controlTrans.localEulerAngles;
		angle.y = clampAngleRange( angle.y + spinSpd * Time.deltaTime );
		m_controlTrans.localEulerAngles = angle;
		m_LastYDeg = angle.y;
		return angle.y;
	}
	//---------------------------------
	private IEnumerator actionSpinCoroutine()
	{
		// Must come first, since calculateSpinAngle rotates m_controlTrans.
		getControlTrans();	// 回転対象の取得
		
		float spinSpd = Atk01AppearSpinAngle;
		MOVE_TIME_K = 5.0f;
		float timer = Atk01AppearSpinDecDelayTime;
		
		// Full speed for the delay time, then slowing by Atk01AppearSpinDec per second: 1080 falls
		// below 180 after (1080 - 180) / 720 = 1.25 s.
		while(timer > 0.0f){
			if( checkStopEnemyUpdate() ) yield break;
			
			timer -= Time.deltaTime;
			calculateSpinAngle( spinSpd );
			yield return StartCoroutine( checkFreezeCoroutine( m_Enemy ) );
		}
		
		while(true){
			if( checkStopEnemyUpdate() ) yield break;
			
			// Speed keeps falling with no lower bound, so with no match it goes negative and the
			// spin reverses.
			spinSpd -= Atk01AppearSpinDec * Time.deltaTime;
			
			// 現在の回転角度
			float angle = calculateSpinAngle( spinSpd );
			
			if(spinSpd < Atk01AppearStopThresholdSpd){
				// 回転が遅くなったら、角度で判断
				
				// プレイヤーの条件確認
				float angleDist = Mathf.Abs( angle - calculatePlayerAngle() );
				// プレイヤーが近い
				if( (angleDist <= Atk01AppearStopThresholdAngle) ||	// 180度より小さい時
				    (360.0f - Atk01AppearStopThresholdAngle <= angleDist)	// 180度より大きい時
				  ){
					// プレイヤーが前方で止まったので表示出来る.
					yield break;
				}
			}
			yield return StartCoroutine( checkFreezeCoroutine( m_Enemy ) );
		}
	}

	//---------------------------------
	private void calculateMeanderMoveSpd(float time)
	{
		// sin((0.5 + 2t/T)π) equals cos(2πt/T): full side speed at t = 0, zero at T/4, full
		// opposite at T/2; with T = 2 the weave repeats every 2 s while z speed stays constant and
		// negative.
		float dir = Mathf.Sin( (0.5f + (time/ATK1_MEANDER_CYCLE_TIME) * 2.0f) * Mathf.PI)
			* ATK01_MOVE_SPD_X;
		
		m_Enemy.Move2D.SetDirection(
			dir * m_ScaleX, -ATK01_MOVE_SPD_Z * m_ScaleZ );
	}
	//---------------------------------
	private IEnumerator actionMeanderInTimeCoroutine()
	{
		PlayAudio( SE_MOVE );
		
		float timer = ATK01_MOVE_TIME_SEC;
		while(timer > 0.0f){
			timer -= Time.deltaTime;
			aimForPlayerDirection();
			if( checkStopEnemyUpdate() ) yield break;

			// Passes elapsed time, counting up from 0.
			calculateMeanderMoveSpd(ATK01_MOVE_TIME_SEC-timer);
			yield return StartCoroutine( checkFreezeCoroutine( m_Enemy ) );
		}
		StopAudio( SE_MOVE );
	}
	//---------------------------------
	private IEnumerator actionTornadeCoroutine()
	{
		// 方向転換できない
		m_Enemy.Move2D.m_UseTarget = false; 
		// Steering off and direction zeroed so the enemy stands still while it dances.
		m_Enemy.Move2D.SetDirection(0.0f,0.0f);
		// やられモーションを再生しない
		m_enableDamageMotion = false;
		
		// ダンスアニメーションの開始
		SetAnimationParameter( STATE_DANCE, true );
		createTornadeEffect();
		yield return StartCoroutine( attackCoroutine( ATK01_TORNADE_MOVE_START_TIME_SEC, m_Enemy,true,null,true) );
		
		if( checkStopEnemyUpdate() ) yield break;
		
		// ショットステートに遷移
		SetAnimationParameter( STATE_SHOT, true );
		
		m_enableDamageMotion = true; // やられモーション有効
		// Damage motion returns for the 3 s wait after the shot.
		yield return StartCoroutine( waitCoroutine(3.0f,m_Enemy,true,null) );
	}
	//---------------------------------
	private IEnumerator actionMeanderForDispFrontCoroutine()
	{
		PlayAudio( SE_MOVE );
		
		// Starting at ATK01_MOVE_TIME_SEC and counting up continues the sine from where the first
		// weave ended, so the side speed does not jump.
		float timer = ATK01_MOVE_TIME_SEC;
		// Runs until m_Z falls to ATK1_VANISH_POS_Z, not for a set time.
		while(m_Z > ATK1_VANISH_POS_Z){	
			timer += Time.deltaTime;
			aimForPlayerDirection();
			
			if( checkStopEnemyUpdate() ) yield break;

			calculateMeanderMoveSpd(timer);
			yield return StartCoroutine( checkFreezeCoroutine( m_Enemy ) );
		}
	}
	
	//---------------------------------
	private IEnumerator actionDeadCoroutine()
	{
		if(m_deadedEnemy == true){
			yield break;
		}
		// The second argument here is false, where mbChaseEnemy072 passes true; the kill state is
		// set once the death coroutine returns.
		yield return StartCoroutine( actionDeadCoroutine( m_Enemy, false ) );
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}
	//---------------------------------------
	private IEnumerator startActionCoroutine()
	{
		// Waits a frame, plays the appear sound, and turns on lock-on display 0.2 s later.
		yield return null;	// 1フレーム待つ
		
		PlayAudio( SE_APPEAR );
		yield return new WaitForSeconds( 0.2f );	
		if(m_Enemy != null){
			m_Enemy.SetVisibleLockOn( true );
		}
	}

	//---------------------------------------
	private IEnumerator actionAttack1Coroutine()
	{
		yield return StartCoroutine( actionAppearCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;

		yield return StartCoroutine( actionSpinCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;

		yield return StartCoroutine( actionMeanderInTimeCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;

		yield return StartCoroutine( actionTornadeCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;

		yield return StartCoroutine( actionMeanderForDispFrontCoroutine() );
		if( checkStopEnemyUpdate() ) yield break;
		
		// Reached only if no phase was stopped.
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	//---------------------------------
	void Start ()
	{
		this.start(s_SeObjOrg);
		if(m_MakeMap != null){
			switch(m_Enemy.m_Kind ){
			case cChaseItem.eItemKind.ENEMY_076_01:
				StartCoroutine( actionAttack1Coroutine() );
				break;
			}
		}else{
		}
		StartCoroutine( startActionCoroutine() );
	}
	//---------------------------------
	// Update is called once per frame
	void Update ()
	{
		if(m_MakeMap == null){
			return;
		}
		this.update(m_Enemy);
		
		// Effects are destroyed on every frame while the stop check holds.
		if( checkStopEnemyUpdate() )
		{
			destroyAllEffect();
		}
		// 消滅処理ステートに遷移しているか確認
		if(m_needActionDead == true)
		{
			// Started on every frame with the flag set; actionDeadCoroutine returns at once once
			// m_deadedEnemy is true.
			StartCoroutine( actionDeadCoroutine() );
		}
	}
	// callback
	public void ShootedTornadeEffect()
	{
		// Drops the reference so destroyTornadeEffect no longer reaches that bullet.
		m_tornadeEffect = null;
	}
}
