/*
 * Drives one chase boss: it applies damage and switches to death, runs brief attack coroutines
 * that only set state and wait, fades out on death while held at its last Z, and each frame turns
 * a control object around its local Y axis toward the player. Start calls preload first, so the
 * shared sound prefab is loaded before it is instantiated. Update, the restart coroutine and
 * ActionAimOn share the aim angle m_LastYDeg and the aim strength m_AimRate: restart sets the
 * strength to zero, then ActionAimOn raises it back to one over ATK_RS_AIMON_TIME seconds.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.GM;

public class cBoss014Behaviour : cBossBehaviour {

	public string	SE_NAME 		= "bo_007001";					// SE名
	public string	SE_SWORD_HIT	= "se_sword_hit_02";			// SE名(sword_hit)
	public string	SE_RUN_LOOP		= "se_chase_run_loop";			// SE名(ループ)

	public string	STATE_DEATH 	= "death";						// 状態(死亡)
	public string	STATE_RESTART 	= "chase_restart_enemy";		// 状態(リスタート)
	public string	STATE_DAMAGE 	= "damage";						// 状態(ダメージ)
	public string	STATE_ATTACK001	= "Attack001";					// 状態(ダーツ投げ)
	public float	WALL_ATTACK_LIMIT;
	public float	WALL_ATTACK_RADIUS				= 1f;			// 弾の半径
	public float	ATK_A_WAIT1		= 0.4f;							// 1発目発射
	public float	ATK_B_WAIT1		= 0.3f;							// 1発目発射
	public float	ATK_B_WAIT2		= 0.3f;							// 2発目発射

	public float	AIM_WAIT = 0.5f;							// 照準までの時間
	public float	ATK_RS_AIMON_TIME = 3f;						// リスタート後の行動不能時間

public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss007_Type001/";
	/// <summary>
	/// Static, so every instance of this boss shares the loaded prefab and the flag until unload
	/// clears both.
	/// </summary>
	private static bool					m_Loaded		= false;				// 静的データロード済み
	private static GameObject			m_SeObjOrg;
	private GameObject					m_ControlObject;
	private float						m_LastZ;
	private float						m_LastYDeg;
	private float						m_AimRate;
	private float						m_AimWait;

	public override void ExecDamage( long damageValue, int flag ) {

		long damageDecValue = 0;
		// A returned ratio of zero is treated as death below; the base call receives
		// damageDecValue, not the raw damage.
		long damageValueRatio = ExecDamage1st( damageValue, ref damageDecValue );
		m_MakeMap.raceView.SetEnemyHp( cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax );
	
		if( damageValue <= 0 ) {
			// ダメージ量が０の場合は処理を行わない
		} else if( damageValueRatio == 0 ) {
			// 死亡
			if( flag == 0 ) {
				// 攻撃時
				PlayAudio( SE_SWORD_HIT );
			}
			m_Anim.SetBool(  STATE_DEATH, true );

			// Clearing lock-on and disabling each child collider stops the dead boss from being
			// targeted or hit again.
			cChaseCollision[] collisions = GetComponentsInChildren<cChaseCollision>();
			foreach ( cChaseCollision collision in collisions ) {
				collision.m_LockOn = false;
				collision.m_LockOnNext = false;
				Collider hitCollider = collision.gameObject.GetComponent<Collider>();
				if ( (bool)hitCollider ) {				
					hitCollider.enabled = false;
				}
			}

			// ActionTypeDead holds the boss at this Z while it fades.
			m_LastZ			= m_Z;		// 降下位置
		    ChaseEnemy.Move2D.SetDirection( 0.0f, 0.0f );
			m_NextAction	= eAction.ACTION_DEAD;
			ExecDead();
		} else {
			// 被弾
			if( flag == 0 ) {
				// 攻撃時
				PlayAudio( SE_SWORD_HIT );
			}			
			if( IsActionMove() ) {
				// 状態変更(被弾)
				m_Anim.SetBool(  STATE_DAMAGE, true );
			}
		    ChaseEnemy.Move2D.SetDirection( 0.0f, 0.0f );
		}
		// 基底処理
		base.ExecDamage( damageDecValue, flag );
	}
	
	public override void preload() {
		if( m_MakeMap == null ) {
			return;
		}
		// The prefab is loaded on every call; m_Loaded only records that a load has happened.
		m_SeObjOrg = cResources.Load( "Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject) ) as GameObject;
		if( !m_Loaded ) {
			// ロード完了
			m_Loaded	= true;
		}
	}
	
	public static void unload() {
		// 全ロード済みデータ破棄
		m_SeObjOrg = null;
		m_Loaded = false;
	}

    public override void Start() {

		preload();

        // X軸方向のスピードの最大値
        m_XMax      = 2f;
        // X軸方向のスピードの加速度
		m_XSpeed    = 2f;
		// アクション停止
		m_ActionRunning	= false;
		// アニメータ取得
		m_Anim 			= GetComponentInChildren<Animator>();
		// リスタートアニメ決定
		TR_RESTART_ENEMY = STATE_RESTART;

		base.Start();
		if( m_MakeMap != null ) {
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		
		if( m_SeObjOrg != null ) {
		    // The sound object is parented to the boss's own parent, and the sound body's
		    // cChaseAudioClip is pointed at it; the run loop starts only when the prefab was
		    // loaded.
		    GameObject gameMapObject = (GameObject) Object.Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation );
			gameMapObject.transform.parent = gameObject.transform.parent;
			cChaseAudioClip acSE = m_SeBody.GetComponent<cChaseAudioClip>();
			if( acSE != null ) {
				acSE.m_ReferAudioObj = gameMapObject;
			}
			// ループサウンド開始
			PlayAudio( SE_RUN_LOOP );
		}
		m_LastYDeg		= -180f;
		m_AimRate		=   1f;
		
		m_AimWait		= AIM_WAIT;	// 照準までの待ち

		IllSize = 1;
	}
	
	protected override IEnumerator ActionTypeAtkA() {
		// アクション中
		m_ActionRunning	= true;
		m_Action		= eAction.ACTION_ATTACK_A;
		
		yield return 0;
		
		float			timeLoop   		= 0.1f;
		while( timeLoop > 0) {
			// 経過時間
			timeLoop -= Time.deltaTime;
			yield return 0;
		}
		// Resetting only when m_NextAction still equals this action keeps any action that was
		// queued during the wait.
		if( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		// アクション停止
		m_ActionRunning = false;
	}

	protected override IEnumerator ActionTypeAtkB() {
		// アクション中
		m_ActionRunning	= true;
		m_Action		= eAction.ACTION_ATTACK_B;
		
		
		yield return 0;
		
		// 次回の行動
		if( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		// アクション停止
		m_ActionRunning = false;
	}

	protected override IEnumerator ActionTypeDead() {
		// アクション中
		m_ActionRunning	= true;
		m_Action		= eAction.ACTION_DEAD;
		
		MoveZ( m_LastZ, 0.5f);

		yield return 0;
		
		if( cBossBehaviour.m_FadeInM_00Org != null &&
			m_ControlObject != null ) {
			GameObject	efFadeIn  = Object.Instantiate( cBossBehaviour.m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;
			efFadeIn.transform.parent = m_ControlObject.transform;
		}
		// Flipping reverse and m_DoStart on every fade effect plays the fades backwards.
		Eff_EnemyFade2[] efs =  m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach( Eff_EnemyFade2 ef in efs ) {
			ef.reverse	= true;
			ef.m_DoStart = true;
		}
		
		// For ten seconds MoveZ is reapplied every frame, so the boss stays at the stored Z for
		// the whole fade.
		float			timeLoop   			= 10f;											// フェードの待ち時間
		while( timeLoop > 0) {
			// 経過時間
			timeLoop -= Time.deltaTime;
			MoveZ( m_LastZ, 0.5f);
			
			yield return 0;
		}
		
		// 次回の行動
		if( m_NextAction == m_Action ) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		// アクション停止
		m_ActionRunning = false;
	}
					
	// 更新処理
	public override void Update() {
		
		base.Update();
		
		if( m_MakeMap == null ) {
			return;
		}
		aimForCloudDirection();
	}
	
	private void	aimForCloudDirection() {


		float	wait    = 15f;
		// When base aiming is off or the enemy has no HP, the control object is snapped back to
		// zero rotation and no tracking happens.
		if (m_AimBaseRate == 0f || cBattleParam.instance.enemy.hp == 0)
		{
			m_LastYDeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			return  ;
		}


		if (m_AimRate <= 0.0f) {
			return;
		}
		
		Vector3		position	= m_MakeMap.GetPlayer().transform.position;
		Vector3		target = m_ControlObject.transform.parent.InverseTransformPoint(position);;

		// The angle is measured in the parent's space: a player at local (1,0,0) gives -90
		// degrees, and one straight ahead on -Z gives 0.
		float		degAngleY = -Mathf.Atan2(target.x, -target.z) * Mathf.Rad2Deg;
		
		// Unwrapping to within 180 degrees of the last angle makes the lerp take the short way
		// round: last 170 and target -170 becomes 190.
		if(degAngleY > m_LastYDeg + 180){
		    degAngleY -= 360;
		} else if(degAngleY < m_LastYDeg - 180){
		    degAngleY += 360;
		}
		
		// The blend factor is Clamp01(15 * deltaTime) scaled by m_AimRate; at 60 fps that is about
		// 0.25 per frame at full rate.
		degAngleY = Mathf.Lerp( m_LastYDeg, degAngleY, Mathf.Clamp01(wait * Time.deltaTime) * m_AimRate );
		
		// Rewrapping keeps the stored angle in -180 to 180 for the next frame's comparison.
		if(degAngleY > 180){
		    degAngleY -= 360;
		} else if(degAngleY < -180){
		    degAngleY += 360;
		}
		
		m_LastYDeg = degAngleY;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0f, degAngleY, 0f);
	}

	protected override IEnumerator ActionTypeRestart()
	{
		// A zero m_AimRate makes aimForCloudDirection return early, freezing the aim during the
		// restart.
		m_AimRate = 0f;

		m_LastYDeg		= 0;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0f, m_LastYDeg, 0f);


		yield return StartCoroutine(base.ActionTypeRestart());


		// 走りアニメになるまで待つ
		if (m_Anim != null) {
			while (!m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run_Normal")) {
				yield return 0;
			}
		}


		// Started without being awaited, so the restart coroutine ends while the aim strength is
		// still rising.
		StartCoroutine (ActionAimOn (ATK_RS_AIMON_TIME));
		
	}

	IEnumerator ActionAimOn(float waitTime) {
			
		float	time    = waitTime;

		while( time > 0) {
			// 経過時間
			time -= Time.deltaTime;
			// With waitTime 3, the rate is 0.5 after 1.5 seconds and clamps to 1 on the last
			// frame.
			m_AimRate = Mathf.Clamp01(1 - time / waitTime);

			yield return 0;
		}
		
	}

}
