/*
 * Controls acid-spitting chase enemies of kinds ENEMY_065_01 and ENEMY_065_02. The static preload
 * caches a sound prefab, a fade-in prefab and left and right acid shoot-out prefabs. Start sets up
 * audio through Awake, reads the scales and runs ActionAttack1. That coroutine chains these steps:
 * appear, a timed move along Z, chasing the player's Z, spitting acid at the player, advancing to
 * ATK_Z_LIMIT, and finally AI_STATE_KILL. After each wait, every step asks checkStopEnemyUpdate
 * whether to abort and uses CheckFreeze to pause while the enemy is hit, frozen or sucked. Update
 * keeps m_X and m_Z in lane units; setDirection and the acid bullet both read them.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy065 : MonoBehaviour {
	private	static	string	SE_NAME	= "en_065001" ;
	private	static	bool			m_Loaded	= false ;
	private	static	GameObject	m_SeObjOrg ;
	private	static	GameObject	m_InEffect00Org ;	/* ボスっぽいエフェクト */
	private	GameObject			m_SeBody ;
	public	cMakeMap			m_MakeMap ;

	public	Animator			m_Anim ;
	public	cChaseEnemy065		m_Enemy ;

	/// <summary>
	/// Left and right acid shoot-out prefabs; startAcidShootOutEffect picks one by the sign of
	/// side.
	/// </summary>
	private	static	GameObject	s_AcidShootOutL00Org ;	/* 酸を飛ばすエフェクト左 */
	private	static	GameObject	s_AcidShootOutR00Org ;	/* 酸を飛ばすエフェクト右 */
	
	/// <summary>
	/// The live shoot-out instance, kept so that stopAcidShootOutEffect can destroy it.
	/// </summary>
	GameObject	m_acidShootOutEffect ;	// 酸を飛ばすエフェクト
	
	/// <summary>
	/// Lane coordinates that Update refreshes from the collision object on every frame.
	/// </summary>
	public	float	m_X ;
	public	float	m_Y ;
	public	float	m_Z ;
	private	float	m_ScaleX ;
	private	float	m_ScaleZ ;
	
    public float ATK01_MOVE_TIME1 { get; set; }
    public float ATK01_MOVE_SPD1 { get; set; }
    public float ATK01_MOVE_TIME2 { get; set; }
    public float ATK01_MOVE_SPD2 { get; set; }
    public float ATK01_ACID_DISTANCE { get; set; }
    public float ATK01_ATKED_WAIT { get; set; }

    public float ATK01_POISON_RATE { get; set; }
    public float ATK01_POISON_SLIP_TIME { get; set; }
    public float ATK01_POISON_SLIP_INTERVAL { get; set; }
    public float ATK01_POISON_SLIP_DAMAGE { get; set; }

	public string SE_APPEAR = "se_appear" ;
	public string SE_MOVE = "se_chase_wutai_engine_loop" ;
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_SMOKE = "se_chase_aepyornis_smoke" ;
	public string SE_CHARGE = "se_chase_aepyornis_charge" ;
	public string SE_DEAD = "se_dead" ;
	
	public string STATE_DAMAGE = "Damage" ;
	public string STATE_DEATH = "Death" ;
	public string STATE_DIRECTION = "Direction" ;
	public string STATE_ATTACK = "Attack001" ;
	private string ATK_RUN_MOTION_MECANIM_NAME = "Base Layer.Run" ;
	
	/// <summary>
	/// Speed away from the player, in the negative Z direction, while ActionDead runs.
	/// </summary>
	public float	DEAD_SPEED = 2.0f ;
	
	public float WALL_ATTACK_RADIUS = 0.3f ;		/* 装飾壁への衝突判定で使用する円の半径 */
	public float WALL_ATTACK_LIMIT = 5.0f ;			/* 仰け反りが有効になるまでのダメージ */
	
	public float ATK_AIM_TIME = 0.5f ;		// プレイヤー向き変更時間
	/// <summary>
	/// Length of the acid motion in frames at 30 per second; ActionAcid turns it into seconds.
	/// </summary>
	public float ATK_ACID_MOTION_FRAME = 19.0f ;	// 酸を飛ばすモーションの長さ
	public float POS_Z_LIMIT = -10.0f ;
	/// <summary>
	/// ActionMove3 keeps advancing while m_Z is above this value, aiming at a point 10 below it.
	/// </summary>
	public float ATK_Z_LIMIT = 10.0f ;
	
	public bool m_motionDamageEnable = true ;		/* true=被ダメージ時仰け反り有効 */

    private void ResetCollision2D()
    {
        // ２Ｄ当たり判定の状態をリセット
        m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f);
    }
	
	public static void preload()
	{
		if (!m_Loaded)
		{
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			m_InEffect00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject ;
			s_AcidShootOutL00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne016_002/Eff_ne016_002_ShotOut_00_L.prefab")
							as GameObject ;
			s_AcidShootOutR00Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne016_002/Eff_ne016_002_ShotOut_00_R.prefab")
							as GameObject ;
			m_Loaded = true ;
		}
	}
	
	public static void unload()
	{
		m_SeObjOrg = null ;
		m_InEffect00Org = null ;
		m_Loaded = false ;
	}
	
	/// <summary>
	/// Lets the body of ActionDead run only once, even though every stop check may start it.
	/// </summary>
	bool m_enemyDeaded = false;
	
	private IEnumerator ActionDead()
	{
		if (m_enemyDeaded)	// 死亡処理既に行われていたら処理しない
		{
			yield break ;
		}
	
		stopAllEffects() ;

		m_enemyDeaded = true ;
		m_Enemy.Move2D.m_UseTarget = false ;
		// Random sideways drift of 0.01 to 0.1 with a random sign. Range(0, 2) returns 0 or 1, so
		// each sign has an even chance.
		float ofsX = Random.Range(0.01f, 0.1f) ;
		if (Random.Range(0, 2) == 0)
		{
			ofsX = -ofsX ;
		}
		float time1 = 1.0f ;
		while (time1 > 0.0f)
		{
			time1 -= Time.deltaTime ;

			// Cleared on every frame so that the falling-back motion is not held by freeze or
			// target following.
			m_Enemy.Move2D.m_Freeze = false ;
			m_Enemy.Move2D.m_UseTarget = false ;
			m_Enemy.Move2D.SetDirection(ofsX, -DEAD_SPEED) ;
			yield return 0;
		}
		
		// 移動中断
		m_Enemy.Move2D.SetDirection(0.0f, 0.0f) ;
		
		// 行動終了へ移行
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
		yield return 0 ;
	}

	/// <summary>
	/// Waits while the wall-hit flag, freeze count or suction count is active and returns at 0 HP.
	/// It always yields at least one frame, so a loop that calls it moves on one frame at a time.
	/// </summary>
	private IEnumerator CheckFreeze()
	{
		if (m_Enemy.m_WallAttacked || 0.0f < m_Enemy.FreezeCount || 0.0f < m_Enemy.SuctionCount)
		{
			while (m_Enemy.m_WallAttacked ||
				   0.0f < m_Enemy.FreezeCount ||
				   0.0f < m_Enemy.SuctionCount)
			{
				if (0 == m_Enemy.CurrentHP)
				{
					yield break ;
				}
				yield return 0;
			}
		}
		yield return 0;

		// ここで処理終了
	}
	
	private void EffectStop(GameObject effect)
	{
		if (effect == null)
		{
			return ;
		}
		var fadeEff = effect.GetComponentsInChildren<Eff_EnemyEffFade>() ;
		foreach (Eff_EnemyEffFade fade in fadeEff)
		{
			fade.m_EffStop = true ;
		}
	}
	
	/// <summary>
	/// Does nothing when there is no animator; the float overload below feeds the Direction blend.
	/// </summary>
	public void SetAnimationParameter(string stateName, bool value)
	{
		if (m_Anim == null)
		{
			return ;
		}
		
		m_Anim.SetBool(stateName, value) ;
	}
	
	public void SetAnimationParameter(string stateName, float value)
	{
		if (m_Anim == null)
		{
			return ;
		}
		
		m_Anim.SetFloat(stateName, value) ;
	}
	
	/// <summary>
	/// Reports whether layer 0 is in the named state. It reports true when there is no animator.
	/// </summary>
	private bool checkCurrentAnimation(string motionMecanimName)
	{
		if (m_Anim == null)
		{
			return true ;
		}
		return m_Anim.GetCurrentAnimatorStateInfo(0).IsName(motionMecanimName);
	}

	/// <summary>
	/// Builds a poison bullet that takes the ATK01 poison settings, flies along the side direction
	/// for ATK01_ACID_DISTANCE and uses the same lane scales. It starts 0.8 lanes toward that side
	/// and 1.2 up from the enemy.
	/// </summary>
	private void startAcidEffect(float side)
	{
		// 酸をセットアップ
		cChaseBulletE0651 bullet = new cChaseBulletE0651(m_MakeMap.gameObject) ;
		if (bullet == null)
		{
			return ;
		}
		bullet.ATK_POISON_RATE = ATK01_POISON_RATE ;
		bullet.ATK_POISON_SLIP_DAMAGE = ATK01_POISON_SLIP_DAMAGE ;
		bullet.ATK_POISON_SLIP_INTERVAL = ATK01_POISON_SLIP_INTERVAL ;
		bullet.ATK_POISON_SLIP_TIME = ATK01_POISON_SLIP_TIME ;
		
		bullet.BULLET_DIRECTION = new Vector3(side,0,0) ;
		bullet.BULLET_DISTANCE = ATK01_ACID_DISTANCE ;
		bullet.m_ScaleX = m_ScaleX ;
		bullet.m_ScaleZ = m_ScaleZ ;
		GameObject bulletInst = bullet.EntryDirect(
			m_MakeMap.transform,
			m_X + side * 0.8f,
			m_Y + 1.2f,
			m_Z  ) ;
		// The bullet is registered with the map only when EntryDirect returned an instance.
		if (bulletInst == null)
		{
			bullet = null ;
			return ;
		}
		m_MakeMap.AddBullets(bullet) ;
	}

	private void stopAcidEffect()
	{
	}

	/// <summary>
	/// Spawns the shoot-out effect at the control object and parents it there so that it follows. A
	/// positive side picks the right prefab; zero or a negative side picks the left one.
	/// </summary>
	private void startAcidShootOutEffect(float side)
	{
		Transform effectPos = m_Enemy.GetControlObject().transform ;
		GameObject effectObject = (side > 0.0f) ? s_AcidShootOutR00Org : s_AcidShootOutL00Org ;
		
		if (effectObject == null)
		{
			return ;
		}
		m_acidShootOutEffect = Instantiate(effectObject, effectPos.position, effectPos.rotation) as GameObject ;
		m_acidShootOutEffect.transform.parent = effectPos ;
	}

	/// <summary>
	/// Destroys the current shoot-out effect and clears the reference so that a second call does
	/// nothing.
	/// </summary>
	private void stopAcidShootOutEffect()
	{
		if (m_acidShootOutEffect == null)
		{
			return ;
		}
		Destroy(m_acidShootOutEffect) ;
        m_acidShootOutEffect = null;
	}
	
	/// <summary>
	/// Called from ActionDead and from Update while the stop check holds.
	/// </summary>
	private void stopAllEffects()
	{
		stopAcidEffect() ;
		stopAcidShootOutEffect() ;
	}

	/// <summary>
	/// Sets the Z speed toward targetZ and returns false once it is within 0.1 lanes. For example,
	/// speedZ 2 with m_ScaleZ 1.1 gives move 1.0. With 0.5 lanes left, it is cut to 0.25 so that it
	/// slows near the target.
	/// </summary>
	private bool setDirection(float targetZ, float speedZ)
	{
		const float STOP_LENGTH = 0.1f ;
		float restZ = Mathf.Abs(targetZ - m_Z) ;
		
		float move = speedZ * m_ScaleZ / 2.2f ;
		
		// True when the target lies opposite to the sign of the speed; the move is then reversed
		// and halved.
		bool back = ((speedZ > 0.0f && targetZ < m_Z) || (speedZ < 0.0f && targetZ > m_Z)) ;
		if (restZ < STOP_LENGTH)	// 誤差範囲以内ならば移動を中断する
		{
			m_Enemy.Move2D.SetDirection(0.0f, 0.0f) ;
			return false ;
		}
		if (back)
		{
			move = -move * 0.5f ;
		}
		if (restZ < Mathf.Abs(speedZ))
		{
			move = move * (restZ / Mathf.Abs(speedZ)) ;
		}
		m_Enemy.Move2D.SetDirection(0.0f, move) ;
		return true ;
	}

	/// <summary>
	/// Set once per instance and never reset, so the acid smoke and bullet are created a single
	/// time.
	/// </summary>
	bool m_createdAttack = false ;	// 酸を出すエフェクトは作成済み？
	
	/// <summary>
	/// Spawns the shoot-out effect, the poison bullet and the smoke sound, but only on the first
	/// call.
	/// </summary>
	private void createAttackSmoke(float side)
	{
		if (m_createdAttack)
		{
			return ;
		}
		m_createdAttack = true ;
		startAcidShootOutEffect(side) ;

		// ボスなので継続危険エフェクトは生成後も持続させる
		startAcidEffect(side) ;
		PlayAudio(SE_SMOKE) ;
	}
	
	/// <summary>
	/// Turns on collision before the stop check, starts the fade-in, and one frame later parents
	/// the fade-in effect to the enemy.
	/// </summary>
	private IEnumerator ActionAppear()
	{
		m_Enemy.SetCollision2D(true);
		
		// 死んでいたら処理しない
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}
		
		m_Enemy.SetUniqueFadeIn(true);
		
		yield return 0;
		GameObject effect01 = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		effect01.transform.parent = gameObject.transform;
	}
	/// <summary>
	/// Moves along Z for ATK01_MOVE_TIME1 seconds. Kind 065_01 moves toward negative Z and other
	/// kinds move toward positive Z. It stops early if the computed target is reached.
	/// </summary>
	private IEnumerator ActionMove1()
	{
		float timer = ATK01_MOVE_TIME1 ;
		float spdDir = (m_Enemy.m_Kind == cChaseItem.eItemKind.ENEMY_065_01) ? -ATK01_MOVE_SPD1 : ATK01_MOVE_SPD1 ;
		// 指定時間進もうとして足りない場合は指定位置で停止する
		float targetZ = m_Z + spdDir * ATK01_MOVE_TIME1 * 10.0f * m_ScaleZ ;
		while (0.0f < timer)
		{
			setDirection(targetZ, spdDir) ;
			timer -= Time.deltaTime ;
			if (checkStopEnemyUpdate())
			{
				yield break;
			}
			
			yield return StartCoroutine(CheckFreeze());
		}
		
		m_Enemy.Move2D.m_UseTarget = false ;
		m_Enemy.Move2D.SetDirection(0.0f, 0.0f) ;
	}

	/// <summary>
	/// For ATK01_MOVE_TIME2 seconds, moves toward the player's current Z, which is read again on
	/// every frame.
	/// </summary>
	private IEnumerator ActionMove2()
	{
		float timer = ATK01_MOVE_TIME2 ;
		while (0.0f < timer)
		{
			timer -= Time.deltaTime ;
			setDirection(m_MakeMap.GetPlayerZ(), ATK01_MOVE_SPD2) ;
			if (checkStopEnemyUpdate())
			{
				yield break;
			}
			
			yield return StartCoroutine(CheckFreeze());
		}
		
		m_Enemy.Move2D.SetDirection(0.0f, 0.0f) ;
	}

	/// <summary>
	/// Turns toward the player, plays the attack motion, and creates the acid near the end of the
	/// motion. Damage recoil is turned off during the motion. A hit, freeze or suction turns recoil
	/// back on, plays Damage, waits out CheckFreeze and ends this step; ActionAttack1 then goes on
	/// to ActionMove3.
	/// </summary>
	private IEnumerator ActionAcid()
	{
		// side is -1 when the player is to the left and +1 otherwise.
		float side = (m_X > m_MakeMap.GetPlayerX()) ? -1.0f : 1.0f ;		// プレイヤーが自分より右側にいる＝右方向に飛ばす
		
		// プレイヤーの方向を向く処理
		yield return StartCoroutine(aimForPlayerDirection(side, ATK_AIM_TIME));
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}
		
		m_motionDamageEnable = false ;

		// 攻撃モーションの開始
		SetAnimationParameter(STATE_ATTACK, true) ;
		
		// モーションが開始されることを待つ
		while (checkCurrentAnimation(ATK_RUN_MOTION_MECANIM_NAME))
		{
			// This loop keeps going while layer 0 is still in Run, which means the attack motion
			// has not started yet.
			if (checkStopEnemyUpdate())
			{
				yield break ;
			}
			if (m_Enemy.m_WallAttacked || 0.0f < m_Enemy.FreezeCount || 0.0f < m_Enemy.SuctionCount)
			{
				m_motionDamageEnable = true ;
				SetAnimationParameter(STATE_DAMAGE, true) ;
				yield return StartCoroutine(CheckFreeze());
				yield break ;
			}
			yield return 0 ;
		}

		// 19 frames at 30 per second is about 0.633 seconds; after dividing by the 1.3 motion
		// speed, it is about 0.487 seconds.
		float FRAME_PER_SEC = 30.0f ;	// 1秒あたりのフレーム数
		// 指定フレーム数の間は被ダメージ仰け反りを無効にしておく
		float timer = ATK_ACID_MOTION_FRAME / FRAME_PER_SEC ;

		// モーションに合わせてSEやエフェクトを出す
		const float ATK_SMOKE_CREATE_TIMING = 0.08f ;

		const float INV_MOTION_SPD = (1.0f / 1.3f) ;
		timer *= INV_MOTION_SPD ;
		// The smoke is created once the remaining time drops below about 0.0615 seconds, which is
		// roughly 0.43 seconds into the motion.
		const float CHECK_POS = ATK_SMOKE_CREATE_TIMING * INV_MOTION_SPD ;

		while (0.0f < timer)
		{
			timer -= Time.deltaTime ;
			if (checkStopEnemyUpdate())
			{
				yield break ;
			}
			
			// SEはスモーク側で出す

			// エフェクト生成
			if (timer < CHECK_POS)
			{
				// Called on every frame after that point; the m_createdAttack flag makes the calls
				// after the first do nothing.
				createAttackSmoke(side) ;
			}

			if (m_Enemy.m_WallAttacked || 0.0f < m_Enemy.FreezeCount || 0.0f < m_Enemy.SuctionCount)
			{
				m_motionDamageEnable = true ;
				SetAnimationParameter(STATE_DAMAGE, true) ;
				yield return StartCoroutine(CheckFreeze());
				yield break ;
			}
			yield return 0 ;
		}

		// 指定フレームで被ダメージ仰け反りを有効にする
		m_motionDamageEnable = true ;
		
		//////////////////////////////////////////////////
		// モーションを止めていいはタイミング調整の為にある程度待つ
		timer = this.ATK01_ATKED_WAIT ;
		// Holds still for ATK01_ATKED_WAIT seconds. CheckFreeze can stretch this wait while the
		// enemy is hit or frozen.
		while (0.0f < timer)
		{
			timer -= Time.deltaTime ;
			if (checkStopEnemyUpdate())
			{
				yield break;
			}
			
			yield return StartCoroutine(CheckFreeze());
		}

		//////////////////////////////////////////////////
		// 攻撃モーション停止に伴ってプレイヤーの方向の向く制御を無効する
		StartCoroutine(aimForPlayerDirection(0.0f, ATK_AIM_TIME)) ;
	}

	/// <summary>
	/// Advances until m_Z is no longer above ATK_Z_LIMIT, then ends the enemy with AI_STATE_KILL.
	/// </summary>
	private IEnumerator ActionMove3()
	{
		// With the default limit of 10, the target is 0, which lies beyond the limit, so the enemy
		// passes the limit at full speed.
		float targetZ = ATK_Z_LIMIT - 10.0f ;
		
		// 指定位置まで接近を行う
		while (m_Z > ATK_Z_LIMIT)
		{
			m_Enemy.Move2D.SetTargetEnemy(m_X, targetZ, ATK01_MOVE_SPD1, ATK01_MOVE_SPD1) ;
			if (checkStopEnemyUpdate())
			{
				yield break ;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		
		//　ここまで来たら行動終了
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL ;
	}

	/// <summary>
	/// Runs the phases in order and calls the stop check after each one, so a death or race close
	/// stops the chain.
	/// </summary>
	private IEnumerator ActionAttack1()
	{
		// 初期動作
		yield return StartCoroutine(ActionAppear()) ;
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}
		
		yield return StartCoroutine(ActionMove1()) ;
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}

		yield return StartCoroutine(ActionMove2()) ;
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}
		yield return StartCoroutine(ActionAcid()) ;
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}
		yield return StartCoroutine(ActionMove3()) ;
		if (checkStopEnemyUpdate())
		{
			yield break ;
		}
		
		// 行動終了へ移行
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}
	
	/// <summary>
	/// Plays the appear sound after one frame. After 0.2 more seconds it starts the engine loop and
	/// shows the lock-on marker.
	/// </summary>
	private IEnumerator StartAction()
	{
		yield return 0;

		// サウンド
		PlayAudio(SE_APPEAR) ;

		yield return new WaitForSeconds(0.2f);
		// サウンド
		PlayAudio(SE_MOVE) ;
		
		if (m_Enemy != null) {
			m_Enemy.SetVisibleLockOn(true);
		}
	}
	
	/// <summary>
	/// When a sound prefab is loaded, spawns it as a child and links it to the cChaseAudioClip of
	/// the first animator found, adding that component if it is missing. That animator's object
	/// becomes m_SeBody.
	/// </summary>
	void Awake()
	{
		if (m_SeObjOrg != null) {
			GameObject se = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			se.transform.parent = gameObject.transform;
			
			// animators
			m_Anim = gameObject.GetComponentInChildren<Animator> () ;	// かなり無駄が多い
			
			if (m_Anim != null) {
				// Audio Dataを取得する
				var body = m_Anim.gameObject.GetComponent<cChaseAudioClip>() ;
				if (body == null) {
					body = m_Anim.gameObject.AddComponent<cChaseAudioClip>() ;
				}
				if (body != null) {
					body.m_ReferAudioObj = se;
				}
				// とりあえず前足をSEを鳴らすオブジェクトとして記憶する
				m_SeBody = m_Anim.gameObject ;
			}
		} else {
			// 次に開始時のコルーチンを初期化時に走らせます
			StartCoroutine(StartAction());
			// animators
			m_Anim = gameObject.GetComponentInChildren<Animator> () ;	// かなり無駄が多い
		}	
	
	}
	
	// Use this for initialization
	void Start ()
	{
		Awake () ;

		// Lane scales that Update and setDirection use to convert between lane units and
		// Collision2D world space.
		if (m_MakeMap != null) {
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			// Both kinds run the same ActionAttack1 and differ in AI type; ActionMove1 also
			// reverses its direction for 065_01.
			switch (m_Enemy.m_Kind)
			{
			case cChaseItem.eItemKind.ENEMY_065_01:
				m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1 ;
				// 次に基本的な敵の挙動のコルーチンを初期化時に走らせます
				StartCoroutine( ActionAttack1() ) ;
				break ;
				case cChaseItem.eItemKind.ENEMY_065_02:
					m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN2 ;
					// 次に基本的な敵の挙動のコルーチンを初期化時に走らせます
					StartCoroutine( ActionAttack1() ) ;
					break ;
				}
		}

		StartCoroutine(StartAction());

	}

	/// <summary>
	/// Goes through direct children only and destroys each one named "shadow".
	/// </summary>
	private void destroyShadow()
	{
		foreach (Transform obj in transform) {
			if (obj.name == "shadow") {
				Destroy(obj.gameObject) ;
			}
		}
	}
	
	/// <summary>
	/// Makes the shadow removal at race close happen only once.
	/// </summary>
	bool m_closedRace = false ;
	
	// Update is called once per frame
	void Update ()
	{
		if (m_MakeMap == null) {
			// 生成直後にリセットした場合
			return ;
		}
		// Converts the collision position to lane units, using world y for Z.
		Vector3 position = m_Enemy.Collision2D.transform.position;
		m_X = position.x / m_ScaleX;
		m_Z = position.y / m_ScaleZ;

		// While stopped, stops the effects on every frame; at race close it also removes the
		// shadow once.
		if (checkStopEnemyUpdate())
		{
			if (m_MakeMap.IsRaceStatClosing() && !m_closedRace)
			{
				m_closedRace = true ;
				destroyShadow() ;
			}
			stopAllEffects() ;
		}
	}
	
	/// <summary>
	/// Blends the Direction parameter from 0 to side over aimTime. With side 0, it resets the
	/// parameter to 0. If aimTime is 0, the loop is skipped, so no division by zero happens.
	/// </summary>
	private IEnumerator aimForPlayerDirection(float side, float aimTime)
	{
		float timer = aimTime ;
		while (0.0f < timer)
		{
			timer -= Time.deltaTime ;
			// For example, with aimTime 0.5 and 0.25 seconds gone, the rate is 0.5 × side.
			float rate = side * Mathf.Clamp01((aimTime - timer) / aimTime) ;
			SetAnimationParameter(STATE_DIRECTION, rate) ;
			if (checkStopEnemyUpdate())
			{
				yield break ;
			}
			
			yield return 0 ;
		}
	}

	/// <summary>
	/// Returns true during the race close, when no enemy is set, at 0 HP or in the dead state (both
	/// also start ActionDead), or while the enemy is falling.
	/// </summary>
	private bool checkStopEnemyUpdate()
	{
		// リザルトを処理中は実行しない
		if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing())
		{
			return true ;
		}
		
		if (m_Enemy == null) {
			return true;
		}
		
		// HPが０ならば死亡処理を実行する
		if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD) {
			StartCoroutine(ActionDead()) ;
			return true ;
		}
		
		// ステージ外へ落ちる演出中も動作を停止する
		if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL) {
			// The falling state stops all behaviour but does not start death handling.
			return true ;
		}
		return false ;
	}

	/// <summary>
	/// Plays the sound through m_SeBody's cChaseAudioClip; it does nothing when either is missing.
	/// </summary>
	public void PlayAudio(string str, GameObject targetObj = null)
	{
		if (m_SeBody != null)
		{
			var play = m_SeBody.GetComponent<cChaseAudioClip>() ;
			if (play != null)
			{
				play.PlayAudioTarget(str, targetObj) ;
			}
		}
	}
	
	public void StopAudio(string str)
	{
		if (m_SeBody != null)
		{
			var play = m_SeBody.GetComponent<cChaseAudioClip>() ;
			if (play != null)
			{
				play.StopAudio(str) ;
			}
		}
	}
}
