/*
 * Drives one boss in a chase stage: six attack patterns run as coroutines, plus death and restart
 * sequences, damage handling, asset loading and turning to face the player. Each attack coroutine
 * reads stage parameters into its tuning fields, moves the boss, starts an animation, then runs
 * timed loops that each frame pass a running clock to its Check* method, which spawns effects,
 * bullets, voice lines and tutorial guides as their trigger times are crossed. Spawned bullets are
 * handed to m_MakeMap.AddBullets. Static prefab references are shared by all instances and filled
 * by preload until unload clears them. Update turns m_ControlObject toward the player at a speed
 * scaled by m_AimRate, which the aim coroutines ramp, while m_BulletNum and m_DistanceMin, exposed
 * as properties, feed the dodge scoring of the two near attacks.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class cBoss022Behaviour : cBossBehaviour
{
	/// <summary>
	/// Folder prefix joined with each effect prefab file name in preload.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss011_Type001/";
	/// <summary>
	/// Start value for m_DistanceMin before dodge scoring; it exceeds every cool threshold here, so
	/// an unchanged value scores as an ordinary dodge.
	/// </summary>
	private const float LARGE_NUM = 10000.0f;

	public float WALL_ATTACK_LIMIT;
	/// <summary>
	/// Y height given to attack A's shockwave bullet when it is entered.
	/// </summary>
	public float ATK_A_BULLET_Y;
	/// <summary>
	/// Taken from the map's boss in Start, and stays null if m_MakeMap was null then; effects are
	/// parented to it, Update rotates it, and death searches it for fade effects.
	/// </summary>
	private UnityEngine.GameObject m_ControlObject;
	/// <summary>
	/// Z offset recorded when HP runs out; ActionTypeDead holds the boss at it each frame.
	/// </summary>
	private float m_LastZ;

	/// <summary>
	/// Animator parameter names; Attack002 is driven as a bool, the other attack names as triggers.
	/// </summary>
	public string STATE_ATTACK001 = "Attack001";
	public string STATE_ATTACK001DIR = "Direction";
	public string STATE_DAMAGE = "Damage";
	public string STATE_DEATH = "Death";
	/// <summary>
	/// Copied into TR_RESTART_ENEMY in Start; restart sets it as a bool on every child animator.
	/// </summary>
	public string STATE_RESTART = "Chase_Restart_Enemy";
	public string STATE_ATTACK002 = "Attack002";
	public string STATE_ATTACK003 = "Attack003";
	public string STATE_ATTACK004 = "Attack004";
	public string STATE_ATTACK005 = "Attack005";
	public string STATE_ATTACK006 = "Attack005";

	/// <summary>
	/// File name of the sound prefab that preload loads from the boss sound folder.
	/// </summary>
	public string SE_DATA 						= "bo_011001";
	public string SE_MOVE_LOOP 					= "se_chase_sephiros_move_loop";			// 移動
	public string SE_SWORD_SWISH 				= "se_chase_sephiros_sword_swish";			// 剣ズバーッ（空ぶったとき）
	public string SE_SCRATCH_ROAD 				= "se_chase_sephiros_scratch_road";			// 地面ガリガリ
	public string SE_SHOCKWAVE_FIRE				= "se_chase_sephiros_shockwave_fire";		// 衝撃波発射
	public string SE_WHITE_SMOKE 				= "se_chase_sephiros_white_smoke";			// 白煙
	public string SE_ICE_PILLAR 				= "se_chase_sephiros_ice_pillar";			// 地面から氷柱
	public string SE_DARKBALL 					= "se_chase_sephiros_darkball";				// 弾発射
	public string SE_BLACK_SPOT 				= "se_chase_sephiros_black_spot";			// 黒いシミ
	public string SE_TORNADO_LOOP 				= "se_chase_sephiros_tornado_loop";			// 竜巻
	public string SE_SWORD_HIT					= "se_sword_hit_02";						// ダメージ1（プレイヤー共通）
	public string NA_04_001_001 				= "na_04_001_001_sephiroth";				// 地 こんなとこまで来ちゃったんだ… NB
	public string NA_04_002_001 				= "na_04_002_001_sephiroth";				// こたえてあげる NB-1
	public string NA_04_003_001 				= "na_04_003_001_sephiroth";				// きみは楽しませてくれるのかな A-1
	public string NA_04_004_001 				= "na_04_004_001_sephiroth";				// やっとここまで来たんだね C
	public string NA_04_005_001 				= "na_04_005_001_sephiroth";				// 諦めが悪いね　バナ バナ！A-2
	public string NA_04_006_001 				= "na_04_006_001_sephiroth";				// ５年間の  B-1
	public string NA_04_006_002 				= "na_04_006_002_sephiroth";				// 私を恨んでるんでしょ  B-2
	public string NA_07_003_001 				= "na_07_003_001_sephiroth";				// 再開
	public string NA_07_004_001 				= "na_07_004_001_sephiroth";				// 死亡

	/// <summary>
	/// Counted in scaled time, since PlayNa decrements by Time.deltaTime.
	/// </summary>
	public float ATK_RS_WAITNA        			= 0.5f ;		// 再開台詞待ち
	public float WALL_ATTACK_RADIUS				= 1.0f;
	/// <summary>
	/// Wait passed to ActionWaitZ at the start of every attack.
	/// </summary>
	public float ACTION_WAIT					= 0.5f;

	/// <summary>
	/// Static prefab references are shared by all instances, set by preload and nulled by unload;
	/// every spawn site checks its prefab for null first.
	/// </summary>
	private static UnityEngine.GameObject m_SeObjOrg;
	private static UnityEngine.GameObject m_Attack_SwordLine_01Org;
	private static UnityEngine.GameObject m_Attack_Swordshine_00Org;
	private static UnityEngine.GameObject m_FarAttack2_Dash_00Org;
	private static UnityEngine.GameObject m_FarAttack2_Kick_00Org;
	private static UnityEngine.GameObject m_FarAttack3_Charge_00Org;
	private static UnityEngine.GameObject m_FarAttack3_Shot_00Org;
	private static UnityEngine.GameObject m_BackStep_00Org;
	private static UnityEngine.GameObject m_EarthHand_00Org;
	private static UnityEngine.GameObject m_Warp_00Org;
	/// <summary>
	/// Live instances from attack C kept so CheckAtkC can destroy them at their OFF times.
	/// </summary>
	private UnityEngine.GameObject m_ChargeObj;
	private UnityEngine.GameObject m_ShotObj;
	/// <summary>
	/// True while ActionTypeNAtkB1 runs; ActionTypeNAtkB waits on it before its last phase.
	/// </summary>
	private bool m_ActionTypeNAtkB1;
	/// <summary>
	/// Guards the one-time part of preload; unload resets it so the next preload reloads.
	/// </summary>
	private static bool m_Loaded = false;

	/// <summary>
	/// Runs preload before base.Start so the sound prefab can be used below, presets movement
	/// values, then links a fresh sound object to the body's audio clip and starts the move loop
	/// only when the sound prefab is loaded.
	/// </summary>
	public override void Start ()
	{
		// preload returns without loading anything when m_MakeMap is still null here.
		preload();

		m_XMax = 2.0f;
		m_XSpeed = 2.0f;
		m_ActionRunning = false;
		m_Anim = GetComponentInChildren<Animator>();
		TR_RESTART_ENEMY = STATE_RESTART;
		m_BodyRadius = 0.5f;

		base.Start();

		if (m_MakeMap != null)
		{
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		if (m_SeObjOrg != null)
		{
			// The sound object is made a sibling of the boss, and its reference is stored on
			// m_SeBody's cChaseAudioClip when that component exists.
			GameObject obj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent 							= gameObject.transform.parent;
			cChaseAudioClip clip 							= m_SeBody.GetComponent<cChaseAudioClip>();
			if(clip != null)
			{
				clip.m_ReferAudioObj						= obj;
			}
			PlayAudio( SE_MOVE_LOOP );
		}

		// Starting yaw and full aim rate, so Update begins turning toward the player at once.
		m_LastYdeg = -180.0f;
		m_AimRate = 1.0f;

		IllSize=1;
	}

	/// <summary>
	/// Times below are seconds on the attack clock, which starts at zero when the attack animation
	/// is triggered.
	/// </summary>
	public float ATK_A_KEY_WAIT    		 	= 0.4f;		// キー操作待ち
	public float ATK_A_WAIT1        		= 2.0f;		// 攻撃
	public float ATK_A_SWISH_TIME        	= 1.0f;		// 時間　剣ズバーッ（空ぶったとき）
	public float ATK_A_SHINE_TIME        	= 1.0f;		// 時間　剣光る
	public float ATK_A_NA_TIME        	 	= 1.0f;		// 時間　台詞再生
	public float ATK_A_SCRATCH_TIME        	= 1.5f;		// 時間　地面ガリガリ
	public float ATK_A_BULLET_SPEED0		= 4.0f;		// 弾速1　鳥居の現在移動速度倍速
	public float ATK_A_BULLET_SPEED			= 1.5f;		// 弾速2　キャラの現在移動速度倍速
	public float ATK_A_POS_Z        		= 70.0f;	// Z　ブースト
	public float ATK_A_POS_Z_SPD     		= 0.50f;	// Z速度
	public float ATK_A_TUTORIAL				= 0.5f;		// チュートリアル

	/// <summary>
	/// Counts waitTime down in scaled time, one frame per yield, then plays the clip; a waitTime of
	/// zero or less plays it inside StartCoroutine without yielding.
	/// </summary>
	IEnumerator PlayNa(string na, float waitTime)
	{
		float time 				= waitTime;
		while (time > 0.0f)
		{
			time 				-= Time.deltaTime;
			yield return 0;
		}
		PlayAudio( na );
	}

	/// <summary>
	/// Same countdown as PlayNa but ends in PlayAudioForce; used for the death line.
	/// </summary>
	IEnumerator PlayNaForce(string na, float waitTime)
	{
		float time 				= waitTime;
		while (time > 0.0f)
		{
			time 				-= Time.deltaTime;
			yield return 0;
		}
		PlayAudioForce( na );
	}

	/// <summary>
	/// Each Check* method fires the events whose trigger time falls in (curTime,
	/// curTime+deltaTime], or [curTime, curTime+deltaTime) in CheckAtkNC, so each one fires
	/// exactly once however the frames land. Outside CheckAtkNC, a trigger time at or below zero
	/// never fires.
	/// </summary>
	void CheckAtkA(ref float curTime, float deltaTime)
	{
		float t0				= curTime;
		float t1				= curTime + deltaTime;

		if(t0 < ATK_A_SWISH_TIME && t1 >= ATK_A_SWISH_TIME)
		{
			if(m_Attack_SwordLine_01Org != null)
			{
				GameObject obj 								= Instantiate(m_Attack_SwordLine_01Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				obj.transform.parent						= gameObject.transform.parent;
			}
		}
		if(t0 < ATK_A_SHINE_TIME && t1 >= ATK_A_SHINE_TIME)			// 時間　剣光る
		{
			if(m_Attack_Swordshine_00Org != null)
			{
				GameObject obj 								= Instantiate(m_Attack_Swordshine_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				obj.transform.parent						= gameObject.transform.parent;
			}
		}
		if(t0 < ATK_A_NA_TIME && t1 >= ATK_A_NA_TIME)			// 時間　台詞再生
		{
			PlayAudio( NA_04_003_001 );
		}
		if(t0 < ATK_A_SCRATCH_TIME && t1 >= ATK_A_SCRATCH_TIME)
		{
			// Bullet speed is the product of two fields; with the stage fallback of 10 set in
			// ActionTypeAtkA, 4.0 * 10 gives 40.
			cChaseBullet0220 bullet 						= new cChaseBullet0220(m_MakeMap.gameObject);
			if(bullet != null)
			{
				// 個々の情報を受け渡す
				bullet.BULLET_SPEED						= (ATK_A_BULLET_SPEED0 * ATK_A_BULLET_SPEED);

				// m_Z is kept relative to the boss Z elsewhere, so adding GetBossZ gives the spawn
				// its absolute Z; X is fixed at 0 for this attack.
				GameObject col 								= bullet.EntryDirect(m_MakeMap.gameObject.transform, 0, ATK_A_BULLET_Y, m_MakeMap.GetBossZ() + m_Z);
				// A null entry means the bullet was not placed: it is dropped, no sound plays and
				// nothing is registered.
				if(col == null)
				{
					bullet 									= null;
				}
				else
				{
					PlayAudio( SE_SCRATCH_ROAD );
					PlayAudio( SE_SHOCKWAVE_FIRE, col );
					m_MakeMap.AddBullets(bullet);
				}
			}
		}
		if(t0 < ATK_A_TUTORIAL && t1 >= ATK_A_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial );
		}

		// The clock advances after the checks, so the next call tests the following window.
		curTime 										+= deltaTime;
	}

/// <summary>
/// A stage value of zero or below falls back to 10 before clamping to 0.1..30; for example 50
/// becomes 30 and 0 becomes 10.
/// </summary>
protected override IEnumerator ActionTypeAtkA()
	{
		float v001 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		if(v001 <= 0.0f)	v001						= 10.0f;
		ATK_A_BULLET_SPEED								= Mathf.Clamp(v001, 0.1f, 30.0f);


			// m_Action is what the end-of-action test compares m_NextAction against.
			m_ActionRunning = true;
			m_Action = eAction.ACTION_ATTACK_A;
			yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));	// ウエイト１

			// Set for the length of the attack and cleared in the closing steps.
			SetNotCollision2D(true);

			yield return StartCoroutine(ActionMoveZ0(ATK_A_POS_Z, ATK_A_POS_Z_SPD));	// 移動

			// Triggered at clock zero, so every ATK_A time counts from here; a time past
			// ATK_A_WAIT1 (2.0) never fires, since the clock stops with the loop.
			m_Anim.SetTrigger(STATE_ATTACK001);

			float curTime = 0.0f;

			// Start position captured once and written back each frame so the boss holds still
			// during the swing.
			float x1	= m_X;
			float z1	= m_Z;

			float time = ATK_A_WAIT1;
			while (time > 0.0f)
			{
				time 									-= Time.deltaTime;

				m_X 			 						= x1;
				m_Z										= z1;

				CheckAtkA(ref curTime, Time.deltaTime);

				ResetCollision2D();
				// Each frame yields to ActionDeadCheck; when the next action has become DEAD the
				// coroutine returns at once, skipping the closing steps below.
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
			// One extra frame before the action hands over.
			yield return 0;

			// Only an unchanged queue is replaced with RANDOM, so an action queued meanwhile is
			// kept.
			if (m_NextAction == m_Action)
			{
				m_NextAction = eAction.ACTION_RANDOM;
			}

			SetNotCollision2D(false);
			m_ActionRunning = false;

	}

	public float ATK_B_KEY_WAIT    		 	= 0.4f;		// キー操作待ち
	public float ATK_B_WAIT1        		= 2.0f;		// 攻撃
	public float ATK_B_WAIT2        		= 0.5f;		// 攻撃
	public float ATK_B_WAIT3        		= 2.0f;		// 攻撃
	public float ATK_B_DASH_TIME        	= 1.5f;		// 時間　噴き出し
	public float ATK_B_KICK_TIME        	= 1.5f;		// 時間　噴き出し
	public float ATK_B_SLOW_ON        	 	= 1.5f;		// 時間　噴き出し
	public float ATK_B_SLOW_OFF        		= 1.5f;		// 時間　噴き出し
	public float ATK_B_SLOW_TIME        	= 0.4f;		// 時間　噴き出し
	public float ATK_B_SLASH_TIME        	= 1.5f;		// 時間　噴き出し
	public float ATK_B_SLASH_Y        	  	= 0.5f;
	public float ATK_B_POS_Z1        		= 70.0f;	// Z　ブースト
	public float ATK_B_POS_Z2        		= 30.0f;	// Z　ブースト
	public float ATK_B_TUTORIAL				= 0.5f;		// チュートリアル
	public float ATK_B_NA1_TIME        	 	= 1.0f;		// 時間　台詞再生
	public float ATK_B_NA2_TIME        	 	= 2.0f;		// 時間　台詞再生
	public float ATK_B_BULLET_COOL			= 0.5f;		// スロー終わるまでにここまで溜めてたらチェスト
	public float ATK_B_AIMOFF_TIME        	= 0.5f;		// 時間
	public float ATK_B_AIMON_TIME        	= 0.5f;		// 時間
	public cChaseInterpolate.EaseType ATK_B_EASE = cChaseInterpolate.EaseType.EaseInOutQuad;

	/// <summary>
	/// Runs the slow-motion dodge window beside attack B and scores it; the window ends early as
	/// soon as the player slides.
	/// </summary>
	IEnumerator ActionTypeAtkB1()
	{
		float oldScale 					= Time.timeScale;
		bool playerDamaged				= false;
		// Slow motion for the dodge window: SLOW_TIME seconds of game time stretched over SLOW_OFF
		// seconds. With SLOW_TIME 0.4 and SLOW_OFF 2.0 the scale drops to 0.2 of its old value,
		// and the scaled countdown below lasts 0.4 s of game time, 2 s of real time.
		Time.timeScale					= (oldScale * ATK_B_SLOW_TIME / ATK_B_SLOW_OFF);
		float timeMax					= ATK_B_SLOW_TIME;
		float time						= timeMax;
		long lastHP						= cBattleParam.instance.player.hp;
		bool SemiAuto					= false;
		while(time > 0.0f)
		{
			// Yields before the first check, so the window starts testing on the next frame.
			yield return 0;
			if(!playerDamaged)
			{
				// Damage is latched if the damage camera or barrier wait counter is running at any
				// frame of the window; a latched hit skips scoring.
				if(m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f)
				{
					playerDamaged			= true;
				}
			}
			if(!SemiAuto)
			{
				// Latched when a slide happens with semi-auto input; such a slide never scores the
				// nice flag.
				if(m_MakeMap.IsSliding() && m_MakeMap.InputSemiAuto)
				{
					SemiAuto			= true;
				}
			}
			time						-= Time.deltaTime;

			if(m_MakeMap.IsSliding())
            {
				break;
            }
		}
		if(!playerDamaged)
		{
			// Fraction of the window left when it ended. A slide with 0.1 of 0.4 s left gives
			// 0.25, under ATK_B_BULLET_COOL 0.5, so the flag is true; a slide with 0.35 left gives
			// 0.875 and scores false.
			float rate						= time / timeMax;
			m_MakeMap.incNiceDodgeCount( ((rate < ATK_B_BULLET_COOL) && !SemiAuto), false );

		}
		// Restores the scale read at the start, so any other change made during the window is
		// overwritten.
		Time.timeScale					= oldScale;
	}

	/// <summary>
	/// Same crossing checks as CheckAtkA; the clock carries over all three phases of
	/// ActionTypeAtkB, so trigger times can lie anywhere up to WAIT1 + WAIT2 + WAIT3.
	/// </summary>
	void CheckAtkB(ref float curTime, float deltaTime)
	{
		float t0				= curTime;
		float t1				= curTime + deltaTime;

		if(t0 < ATK_B_DASH_TIME && t1 >= ATK_B_DASH_TIME)			// 噴き出し
		{
			if(m_FarAttack2_Dash_00Org != null)
			{
				GameObject obj 								= Instantiate(m_FarAttack2_Dash_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				// Dash and kick effects are parented to m_ControlObject, which must be set by
				// Start or this line throws.
				obj.transform.parent						= m_ControlObject.transform;
			}
		}
		if(t0 < ATK_B_KICK_TIME && t1 >= ATK_B_KICK_TIME)			// 噴き出し
		{
			if(m_FarAttack2_Kick_00Org != null)
			{
				GameObject obj 								= Instantiate(m_FarAttack2_Kick_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				obj.transform.parent						= m_ControlObject.transform;
			}
		}
		// The slow window runs as its own coroutine so the attack loop keeps ticking; at the
		// default 1.5 s it starts in the same call as the slash bullet, just before it.
		if(t0 < ATK_B_SLOW_ON && t1 >= ATK_B_SLOW_ON)
		{
			StartCoroutine(ActionTypeAtkB1());
		}
		if(t0 < ATK_B_SLASH_TIME && t1 >= ATK_B_SLASH_TIME)
		{
			cChaseBullet0221 bullet 						= new cChaseBullet0221(m_MakeMap.gameObject);
			if(bullet != null)
			{
				// The slash spawns at the boss's current X, which by then has been lerped to the
				// player's lane.
				GameObject col 								= bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_B_SLASH_Y, m_MakeMap.GetBossZ() + m_Z);
				if(col == null)
				{
					bullet 									= null;
				}
				else
				{
					m_MakeMap.AddBullets(bullet);
				}
			}
		}
		if(t0 < ATK_B_NA1_TIME && t1 >= ATK_B_NA1_TIME)			// 時間　台詞再生
		{
			PlayAudio( NA_04_006_001 );
		}
		if(t0 < ATK_B_NA2_TIME && t1 >= ATK_B_NA2_TIME)			// 時間　台詞再生
		{
			// At 2.0 s this lands on the last frame of the first phase or the first of the second;
			// either way it fires once.
			PlayAudio( NA_04_006_002 );
		}
		if(t0 < ATK_B_TUTORIAL && t1 >= ATK_B_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial );
		}

		curTime 										+= deltaTime;
	}

	/// <summary>
	/// Ramps m_AimRate from 1 down to 0 over waitTime; with 0.5 s, rate is 0.5 after 0.25 s. A
	/// waitTime of zero skips the loop and leaves the rate unchanged.
	/// </summary>
	IEnumerator ActionAimOff(float waitTime)
	{
		float time = waitTime;
		while (time > 0.0f)
		{
			time 									-= Time.deltaTime;

			m_AimRate								= Mathf.Clamp01(time / waitTime);

			yield return 0;
		}
	}

	/// <summary>
	/// Mirror of ActionAimOff, ending at 1; a zero waitTime leaves the rate unchanged.
	/// </summary>
	IEnumerator ActionAimOn(float waitTime)
	{
		float time = waitTime;
		while (time > 0.0f)
		{
			time 									-= Time.deltaTime;

			m_AimRate								= Mathf.Clamp01(1.0f - time / waitTime);

			yield return 0;
		}
	}

	/// <summary>
	/// When the first stage value is zero or below, both fall back to 2 and 3, so the second value
	/// is replaced even if it was positive; they then clamp to 0.01..5 and 0.1..5.
	/// </summary>
	protected override IEnumerator ActionTypeAtkB()
	{
		float v002 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		float v003 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		if(v002 <= 0.0f)
		{
			v002 										= 2.0f;
			v003 										= 3.0f;
		}
		ATK_B_SLOW_OFF									= Mathf.Clamp(v002, 0.01f, 5.0f);
		ATK_B_WAIT3										= Mathf.Clamp(v003, 0.1f, 5.0f);


			m_ActionRunning = true;
			m_Action = eAction.ACTION_ATTACK_B;
			yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));	// ウエイト１

			SetNotCollision2D(true);

			// Moves onto the player's lane first; aim-off then runs in parallel so the boss stops
			// turning during the charge.
			yield return StartCoroutine(ActionMovePXZ(m_MakeMap.GetPlayerX(), ATK_B_POS_Z1));	// 移動
			StartCoroutine(ActionAimOff(ATK_B_AIMOFF_TIME));

			m_Anim.SetBool(STATE_ATTACK002, true);

			cChaseInterpolate.Function ease					= cChaseInterpolate.Ease(ATK_B_EASE);

			float curTime = 0.0f;

			float x1	= m_X;
			float z1	= m_Z;
			float z2	= m_Z;

			float time = ATK_B_WAIT1;
			while (time > 0.0f)
			{
				time 									-= Time.deltaTime;

				// rate goes 0 to 1 over ATK_B_WAIT1, so X slides from the start lane to wherever
				// the player is at the end.
				float rate			 					= Mathf.Clamp01((ATK_B_WAIT1 - time) / ATK_B_WAIT1);
				m_X 			 						= Mathf.Lerp(x1, m_MakeMap.GetPlayerX(), rate);
				//X軸のみ移動、追従中
				m_Z										= m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z1 - m_MakeMap.GetBossZ();

				CheckAtkB(ref curTime, Time.deltaTime);

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			// Phase two eases in absolute Z: z1 is the phase-one end point before subtracting boss
			// Z, and poz is read once here.
			z1										= m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z1;
			float poz								= m_MakeMap.ChasePlayer.PlayerOffsetZ;
			time 									= ATK_B_WAIT2;
			while (time > 0.0f)
			{
				time 									-= Time.deltaTime;

				float rate			 					= Mathf.Clamp01((ATK_B_WAIT2 - time) / ATK_B_WAIT2);
				m_X 			 						= m_MakeMap.GetPlayerX();
				// The target is re-read each frame, so the ease (start z1, change z2 - z1, rate,
				// duration 1) tracks the player while closing from offset + 70 toward poz + offset
				// + 30.
				z2										= poz + m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2;
				m_Z										= ease(z1, z2 - z1, rate, 1.0f) - m_MakeMap.GetBossZ();

				CheckAtkB(ref curTime, Time.deltaTime);

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			m_Anim.SetBool(STATE_ATTACK002, false);
			// Aim returns over ATK_B_AIMON_TIME while phase three runs; m_X and m_Z are not
			// written in that phase, so the boss keeps its last position.
			StartCoroutine(ActionAimOn(ATK_B_AIMON_TIME));

			time 									= ATK_B_WAIT3;
			while (time > 0.0f)
			{
				time 									-= Time.deltaTime;

				CheckAtkB(ref curTime, Time.deltaTime);

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			yield return 0;
			if (m_NextAction == m_Action)
			{
				m_NextAction = eAction.ACTION_RANDOM;
			}

			SetNotCollision2D(false);
			m_ActionRunning = false;
	}

	public float ATK_C_KEY_WAIT    		 	= 0.4f;		// キー操作待ち
	public float ATK_C_WAIT1        		= 2.0f;		// 攻撃
	public float ATK_C_WAIT2        		= 2.0f;		// 攻撃
	public float ATK_C_CHARGE_TIME        	= 1.0f;		// 時間　噴き出し
	public float ATK_C_CHARGE_OFF           = 1.0f;		// 時間　噴き出し
	public float ATK_C_SHOT_TIME            = 1.5f;		// 時間　噴き出し
	public float ATK_C_SHOT_OFF       	 	= 1.5f;		// 時間　噴き出し
	public float ATK_C_BULLET_TIME        	= 1.5f;		// 時間　噴き出し
	public float ATK_C_BULLET_SPEED0		= 2;		// 弾速1　鳥居の現在移動速度倍速
	public float ATK_C_BULLET_SPEED			= 1.5f;		// 弾速2　キャラの現在移動速度倍速
	public float ATK_C_POS_Z1        		= 70.0f;	// Z　ブースト
	public float ATK_C_POS_Z1_SPEED        	= 0.5f;
	public float ATK_C_NA_TIME        	 	= 1.0f;		// 時間　台詞再生
	public float ATK_C_TUTORIAL				= 0.5f;		// チュートリアル
	/// <summary>
	/// With the defaults each ON and OFF time is equal, so an effect is created and destroyed in
	/// the same call, since the ON check runs first; an OFF time below its ON time finds no object
	/// to destroy.
	/// </summary>
	void CheckAtkC(ref float curTime, float deltaTime)
	{
		float t0				= curTime;
		float t1				= curTime + deltaTime;

		if(t0 < ATK_C_CHARGE_TIME && t1 >= ATK_C_CHARGE_TIME)			// 噴き出し
		{
			if(m_FarAttack3_Charge_00Org != null)
			{
				m_ChargeObj									= Instantiate(m_FarAttack3_Charge_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				m_ChargeObj.transform.parent				= gameObject.transform.parent;
			}
		}
		if(t0 < ATK_C_CHARGE_OFF && t1 >= ATK_C_CHARGE_OFF)			// 時間　噴き出し
		{
			if(m_ChargeObj != null)
			{
				Destroy(m_ChargeObj);
				m_ChargeObj									= null;
			}
		}
		if(t0 < ATK_C_SHOT_TIME && t1 >= ATK_C_SHOT_TIME)			// 噴き出し
		{
			if(m_FarAttack3_Shot_00Org != null)
			{
				m_ShotObj 									= Instantiate(m_FarAttack3_Shot_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				m_ShotObj.transform.parent					= gameObject.transform.parent;
			}
		}
		if(t0 < ATK_C_SHOT_OFF && t1 >= ATK_C_SHOT_OFF)			// 時間　噴き出し
		{
			if(m_ShotObj != null)
			{
				Destroy(m_ShotObj);
				m_ShotObj									= null;
			}
		}
		if(t0 < ATK_C_BULLET_TIME && t1 >= ATK_C_BULLET_TIME)
		{
			cChaseBullet0222 bullet 						= new cChaseBullet0222(m_MakeMap.gameObject);
			if(bullet != null)
			{
				// 個々の情報を受け渡す
				bullet.BULLET_SPEED						= (ATK_C_BULLET_SPEED0 * ATK_C_BULLET_SPEED);

				// Bullet at the boss's X and Y 0; with the stage fallback its speed is 2 * 10 =
				// 20.
				GameObject col 								= bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0, m_MakeMap.GetBossZ() + m_Z);
				if(col == null)
				{
					bullet 									= null;
				}
				else
				{
					m_MakeMap.AddBullets(bullet);
				}
			}
		}
		if(t0 < ATK_C_NA_TIME && t1 >= ATK_C_NA_TIME)			// 時間　台詞再生
		{
			PlayAudio( NA_04_004_001 );
		}
		if(t0 < ATK_C_TUTORIAL && t1 >= ATK_C_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial );
		}

		curTime 										+= deltaTime;
	}


	/// <summary>
	/// Same stage-value rule as attack A: zero or below becomes 10, then clamps to 0.1..30.
	/// </summary>
	protected override IEnumerator ActionTypeAtkC()
	{
		float v004 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		if(v004 <= 0.0f)	v004						= 10.0f;
		ATK_C_BULLET_SPEED								= Mathf.Clamp(v004, 0.1f, 30.0f);
		

			m_ActionRunning = true;
			m_Action = eAction.ACTION_ATTACK_C;
			yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));	// ウエイト１

			SetNotCollision2D(true);

			yield return StartCoroutine(ActionMoveZ(ATK_C_POS_Z1, ATK_C_POS_Z1_SPEED));	// 移動

			m_Anim.SetTrigger(STATE_ATTACK003);

			float curTime = 0.0f;

			float x1	= m_X;
			float z1	= m_Z;

			// Both phases pin X and hold the boss at player offset + ATK_C_POS_Z1 in absolute Z,
			// so it keeps a fixed gap ahead of the player while firing.
			float time = ATK_C_WAIT1;
			while (time > 0.0f)
			{
				time 									-= Time.deltaTime;

				m_X 			 						= x1;
				m_Z			 							= m_MakeMap.GetPlayerOffset() + ATK_C_POS_Z1 - m_MakeMap.GetBossZ();

				CheckAtkC(ref curTime, Time.deltaTime);

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			x1	= m_X;
			z1	= m_Z;

			time = ATK_C_WAIT2;
			while (time > 0.0f)
			{
				time 									-= Time.deltaTime;

				m_X 			 						= x1;
				m_Z			 							= m_MakeMap.GetPlayerOffset() + ATK_C_POS_Z1 - m_MakeMap.GetBossZ();

				CheckAtkC(ref curTime, Time.deltaTime);

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			yield return 0;
			if (m_NextAction == m_Action)
			{
				m_NextAction = eAction.ACTION_RANDOM;
			}

			SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	// 近い型1
	public float ATK_NA_KEY_WAIT    		 	= 0.4f;		// キー操作待ち
	public float ATK_NA_WAIT1        			= 2.0f;		// 攻撃
	public float ATK_NA_WAIT2        			= 2.0f;		// 攻撃
	public float ATK_NA_HAND_TIME        		= 1.0f;		// 時間　噴き出し
	public float ATK_NA_BULLET_TIME        		= 1.5f;		// 時間　噴き出し
	public float ATK_NA_BULLET_SPEED0			= 4;		// 弾速1　鳥居の現在移動速度倍速
	public float ATK_NA_BULLET_SPEED			= 1.5f;		// 弾速2　キャラの現在移動速度倍速
	public float ATK_NA_POS_Z1        			= 70.0f;	// Z　ブースト
	public float ATK_NA_POS_Z1_SPEED        	= 0.5f;
	public float ATK_NA_NA_TIME        	 		= 1.0f;		// 時間　台詞再生
	public float ATK_NA_TUTORIAL				= 0.5f;		// チュートリアル
	public float ATK_NA_DOSIN_WAIT				= 1.0f;		// 時間　攻撃開始時間
	/// <summary>
	/// Crossing checks as in CheckAtkA; the hand effect, its smoke sound and the camera timer
	/// happen only when the hand prefab is loaded.
	/// </summary>
	void CheckAtkNA(ref float curTime, float deltaTime)
	{
		float t0				= curTime;
		float t1				= curTime + deltaTime;

		if(t0 < ATK_NA_HAND_TIME && t1 >= ATK_NA_HAND_TIME)			// 噴き出し
		{
			if(m_EarthHand_00Org != null)
			{
				PlayAudio( SE_WHITE_SMOKE );

				GameObject obj 								= Instantiate(m_EarthHand_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
				obj.transform.parent						= m_ControlObject.transform;

				m_MakeMap.BossCamera								= ATK_NA_DOSIN_WAIT;	// ドシーンの揺れ（味方出現から１秒後ぐらい）

			}
		}
		if(t0 < ATK_NA_BULLET_TIME && t1 >= ATK_NA_BULLET_TIME)
		{
			// The ice pillar sound plays even when the bullet entry then fails.
			PlayAudio( SE_ICE_PILLAR );
			cChaseBullet0223 bullet 						= new cChaseBullet0223(m_MakeMap.gameObject);
			if(bullet != null)
			{
				// 個々の情報を受け渡す
				bullet.BULLET_SPEED						= (ATK_NA_BULLET_SPEED0 * ATK_NA_BULLET_SPEED);

				GameObject col 								= bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0, m_MakeMap.GetBossZ() + m_Z);
				if(col == null)
				{
					bullet 									= null;
				}
				else
				{
					m_MakeMap.AddBullets(bullet);
				}
			}
		}
		if(t0 < ATK_NA_NA_TIME && t1 >= ATK_NA_NA_TIME)			// 時間　台詞再生
		{
			PlayAudio( NA_04_005_001 );
		}
		if(t0 < ATK_NA_TUTORIAL && t1 >= ATK_NA_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial );
		}

		curTime 										+= deltaTime;
	}


	/// <summary>
	/// Same shape as attack C, but moves with ActionMoveZ0 and reads stage value 005; fallback
	/// speed is 4 * 10 = 40.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkA()
	{
		float v005 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		if(v005 <= 0.0f)	v005						= 10.0f;
		ATK_NA_BULLET_SPEED								= Mathf.Clamp(v005, 0.1f, 30.0f);	

		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));	// ウエイト１

		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ0(ATK_NA_POS_Z1, ATK_NA_POS_Z1_SPEED));	// 移動

		m_Anim.SetTrigger(STATE_ATTACK004);

		float curTime = 0.0f;

		float x1	= m_X;
		float z1	= m_Z;

		float time = ATK_NA_WAIT1;
		while (time > 0.0f)
		{
			time 									-= Time.deltaTime;

			m_X 			 						= x1;
			m_Z			 							= m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z1 - m_MakeMap.GetBossZ();

			CheckAtkNA(ref curTime, Time.deltaTime);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		x1	= m_X;
		z1	= m_Z;

		time = ATK_NA_WAIT2;
		while (time > 0.0f)
		{
			time 									-= Time.deltaTime;

			m_X 			 						= x1;
			m_Z			 							= m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z1 - m_MakeMap.GetBossZ();

			CheckAtkNA(ref curTime, Time.deltaTime);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		yield return 0;
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	// 近い型2
	public float ATK_NB_KEY_WAIT    		 	= 0.4f;		// キー操作待ち
	public float ATK_NB_WAIT1        			= 2.0f;		// 攻撃
	public float ATK_NB_WAIT2        			= 2.0f;		// 攻撃
	public float ATK_NB_BACK_TIME        		= 0.2f;		// 時間　噴き出し
	public float ATK_NB_BULLET_TIME        		= 1.5f;		// 時間　噴き出し
	public float ATK_NB_BULLET_INTERVAL        	= 0.2f;		// 時間　噴き出し
	public float ATK_NB_BULLET_Y        	 	= 1.0f;
	public float ATK_NB_BULLET_STEP   			= 0.5f;		// 時間　噴き出し
	public int ATK_NB_BULLET_NUM 		 		= 5;
	public float ATK_NB_BULLET_WID        	 	= 6.0f;
	public float ATK_NB_BULLET_WAIT        		= 2.0f;		// 時間　噴き出し
	public float ATK_NB_BULLET_SPEED0			= 40;		// 弾速1　鳥居の現在移動速度倍速
	public float ATK_NB_BULLET_SPEED1			= 4.0f;		// 弾速2　キャラの現在移動速度倍速
	public float ATK_NB_BULLET_SPEED2			= 10.0f;	// 弾速2　キャラの現在移動速度倍速
	public float ATK_NB_BULLET_SPEED3			= 5.0f;		// 弾速2　キャラの現在移動速度倍速
	public float ATK_NB_POS_Z1        			= 30.0f;	// Z　ブースト
	public float ATK_NB_POS_Z1_SPEED        	= 0.5f;
	public float ATK_NB_POS_Z2        			= 70.0f;	// Z　ブースト
	public float ATK_NB_NA_TIME        	 		= 1.0f;		// 時間　台詞再生
	public float ATK_NB_TUTORIAL				= 0.5f;		// チュートリアル
	public cChaseInterpolate.EaseType ATK_NB_EASE = cChaseInterpolate.EaseType.EaseInOutQuad;
	public float ATK_NB_COOL					= 0.5f;		// クール

	/// <summary>
	/// Resets the distance and bullet counters, fires ATK_NB_BULLET_NUM bullets
	/// ATK_NB_BULLET_INTERVAL apart, waits for the counter to drain, then scores the dodge.
	/// </summary>
	IEnumerator ActionTypeNAtkB1()
	{
		m_ActionTypeNAtkB1								= true;
		m_DistanceMin 									= LARGE_NUM;
		m_BulletNum = 0;
		PlayAudio( SE_DARKBALL );

		cChaseBullet0224 leaderEnemy					= null;
		for(int i=0; i<ATK_NB_BULLET_NUM; i++)
		{
			cChaseBullet0224 enemy 						= new cChaseBullet0224(m_MakeMap.gameObject);
			if(enemy != null)
			{
				// 個々の情報を受け渡す
				enemy.BULLET_SPEED					= (ATK_NB_BULLET_SPEED1 * Random.Range(ATK_NB_BULLET_SPEED3, ATK_NB_BULLET_SPEED2));

				// Splits the width into equal lanes right to left: width 6 and 5 bullets give 2.4,
				// 1.2, 0, -1.2, -2.4.
				enemy.TARGET_X						= (ATK_NB_BULLET_WID*0.5f) - (i+0.5f) * (ATK_NB_BULLET_WID/ATK_NB_BULLET_NUM);
				// Later bullets get less time to reach their lane so that all arrive together.
				// With STEP 0.5, INTERVAL 0.2 and 5 bullets the times are 1.3, 1.1, 0.9, 0.7, 0.5;
				// a time of zero or below would make the next line divide by zero or go negative.
				enemy.TARGET_TIME					= ATK_NB_BULLET_STEP + (ATK_NB_BULLET_INTERVAL * (ATK_NB_BULLET_NUM - 1 - i));
				// Speed scales inversely with the remaining time, for example 40 * 0.5 / 1.1 ≈
				// 18.2 for the second bullet.
				enemy.BULLET_SPEED0					= (ATK_NB_BULLET_SPEED0 * ATK_NB_BULLET_STEP / enemy.TARGET_TIME);
				enemy.BULLET_WAIT					= ATK_NB_BULLET_WAIT;

				GameObject obj 							= enemy.EntryDirect(m_MakeMap.gameObject.transform, 0, ATK_NB_BULLET_Y, m_MakeMap.GetBossZ() + m_Z);
				if(obj == null)
				{
					enemy 									= null;
				}
				else
				{
					m_MakeMap.AddBullets(enemy);
				}

			}
			// Also waits after the last bullet, so with defaults the drain wait starts 5 * 0.2 =
			// 1.0 s after the first spawn.
			yield return new WaitForSeconds(ATK_NB_BULLET_INTERVAL) ;
		}
		// Nothing here raises the count; if nothing registered through BulletNum it is still 0 and
		// the wait ends at once.
		while(m_BulletNum > 0)
		{
			yield return 0;
		}
		// Above ATK_NB_COOL scores an ordinary dodge, between zero and COOL a nice one, and zero
		// or below scores nothing; 0.3 is nice, an untouched LARGE_NUM is ordinary.
		if(m_DistanceMin > ATK_NB_COOL)
		{
			m_MakeMap.incNiceDodgeCount( false, false );

		}
		else
		if(m_DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount( true, false );

		}
		// Cleared after scoring, so ActionTypeNAtkB moves on only once the score is in.
		m_ActionTypeNAtkB1								= false;
	}

	void CheckAtkNB(ref float curTime, float deltaTime)
	{
		float t0				= curTime;
		float t1				= curTime + deltaTime;

		if(t0 < ATK_NB_BACK_TIME && t1 >= ATK_NB_BACK_TIME)			// 噴き出し
		{
			if(m_BackStep_00Org != null)
			{
				GameObject obj 								= Instantiate(m_BackStep_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
				obj.transform.parent						= m_ControlObject.transform;

			}
		}
		if(t0 < ATK_NB_BULLET_TIME && t1 >= ATK_NB_BULLET_TIME)
		{
			StartCoroutine(ActionTypeNAtkB1());
		}
		if(t0 < ATK_NB_NA_TIME && t1 >= ATK_NB_NA_TIME)			// 時間　台詞再生
		{
			PlayAudio( NA_04_002_001 );
		}
		// The guide waits on BULLET_WAIT as well: with the stage fallback that is 10 + 0.5 = 10.5
		// s, reached only if the action's later loops keep the clock running that long.
		if(t0 < (ATK_NB_BULLET_WAIT + ATK_NB_TUTORIAL) && t1 >= (ATK_NB_BULLET_WAIT + ATK_NB_TUTORIAL))
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial );
		}

		curTime 										+= deltaTime;
	}


	/// <summary>
	/// When the first stage value is zero or below, all four fall back together to 10, 10, 5 and 3,
	/// each then clamped to 0.1..30.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkB()
	{
		float v006 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		float v007 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		float v008 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);
		float v009 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
		if(v006 <= 0.0f)
		{
			v006 										= 10.0f;
			v007 										= 10.0f;
			v008 										= 5.0f;
			v009 										= 3.0f;
		}
		ATK_NB_BULLET_WAIT								= Mathf.Clamp(v006, 0.1f, 30.0f);	
		ATK_NB_BULLET_SPEED2							= Mathf.Clamp(v007, 0.1f, 30.0f);	
		ATK_NB_BULLET_SPEED3							= Mathf.Clamp(v008, 0.1f, 30.0f);	
		ATK_NB_WAIT2									= Mathf.Clamp(v009, 0.1f, 30.0f);

		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));	// ウエイト１

		SetNotCollision2D(true);

		// Closes to ATK_NB_POS_Z1 (30), then eases back to player offset + ATK_NB_POS_Z2 (70) over
		// WAIT1 while staying on its lane.
		yield return StartCoroutine(ActionMoveZ0(ATK_NB_POS_Z1, ATK_NB_POS_Z1_SPEED));	// 移動

		m_Anim.SetTrigger(STATE_ATTACK005);

		cChaseInterpolate.Function ease					= cChaseInterpolate.Ease(ATK_NB_EASE);

		float curTime = 0.0f;

		float x1	= m_X;
		float z1	= m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z1;
		float z2	= m_Z;

		float time = ATK_NB_WAIT1;
		while (time > 0.0f)
		{
			time 									-= Time.deltaTime;

			float rate			 					= Mathf.Clamp01((ATK_NB_WAIT1 - time) / ATK_NB_WAIT1);

			m_X 			 						= x1;
			z2										= m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z2;	// 移動完了
			m_Z										= ease(z1, z2 - z1, rate, 1.0f) - m_MakeMap.GetBossZ();

			CheckAtkNB(ref curTime, Time.deltaTime);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// Holds here while the bullet coroutine runs, still ticking the clock each frame so later
		// triggers fire, but without the dead check; this wait is skipped if the bullets have not
		// started yet.
		if (m_ActionTypeNAtkB1)
		{
			while(m_ActionTypeNAtkB1)
			{
				CheckAtkNB(ref curTime, Time.deltaTime);
				yield return 0;
			}
		}
		time = ATK_NB_WAIT2;
		while (time > 0.0f)
		{
			time 										-= Time.deltaTime;

			CheckAtkNB(ref curTime, Time.deltaTime);
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}

		yield return 0;
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	// 近い型3
	public float ATK_NC_KEY_WAIT    		 	= 0.4f;		// キー操作待ち
	public float ATK_NC_WAIT1        			= 2.0f;		// 攻撃
	public float ATK_NC_WAIT2        			= 2.0f;		// 攻撃
	public float ATK_NC_BULLET_TIME        		= 1.5f;		// 時間　噴き出し
	public float ATK_NC_BULLET_SPEED			= 1.5f;		// 弾速
	public float ATK_NC_STAIN_RADIUS			= 0.5f;		// 判定
	public float ATK_NC_TORNADE_TIME        	= 1.0f;		// 時間　噴き出し
	public float ATK_NC_STAIN_SCALE				= 1.0f;		// 黒いしみの大きさ
	public float ATK_NC_TORNADE_LIFE			= 1.0f;		// 竜巻残る時間
	public float ATK_NC_POS_Z1        			= 70.0f;	// Z　ブースト
	public float ATK_NC_NA_TIME        	 		= 1.0f;		// 時間　台詞再生
	public float ATK_NC_TUTORIAL				= 0.5f;		// チュートリアル
	public float ATK_NC_COOL					= 0.5f;		// クール

	/// <summary>
	/// Resets the counters, waits for the count to rise above zero and then fall back to zero, so
	/// scoring comes only after at least one bullet was counted.
	/// </summary>
	IEnumerator ActionTypeNAtkC1()
	{
		m_DistanceMin 									= LARGE_NUM;
		m_BulletNum = 0;

		while(m_BulletNum == 0)
		{
			yield return 0;
		}
		while(m_BulletNum > 0)
		{
			yield return 0;
		}
		// The threshold widens with the stain: the fallback values give 0.5 + 1.0 * 0.5 = 1.0, so
		// a closest distance of 0.8 scores nice.
		if(m_DistanceMin > (ATK_NC_COOL + ATK_NC_STAIN_SCALE*ATK_NC_STAIN_RADIUS))
		{
			m_MakeMap.incNiceDodgeCount( false, false );

		}
		else
		if(m_DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount( true, false );

		}
	}

	void CheckAtkNC(ref float curTime, float deltaTime)
	{
		float t0				= curTime;
		float t1				= curTime + deltaTime;

		// NC trigger times are shifted back by the tornado delay and can land at zero or below;
		// such times are held at zero and, being checked over [t0, t1), fire on the first frame.
		float ta01 = Mathf.Max(ATK_NC_BULLET_TIME - ATK_NC_TORNADE_TIME, 0.0f);
		// With the stage fallback TORNADE_TIME of 1.5, the bullet (1.5 - 1.5), voice (1.0 - 1.5)
		// and tutorial (0.5 - 1.5) times all clamp to zero and fire together on the first frame.
		if(t0 <= ta01 && t1 > ta01)
		{
			// Started first so its reset of the counters runs, up to its first yield, before this
			// bullet exists to change them.
			StartCoroutine(ActionTypeNAtkC1());

			PlayAudio( SE_BLACK_SPOT );

			float slotSize									= m_MakeMap.GetLaneSize();
			float speed					            		= 0.3f;
			cChaseBullet0225 bullet 						= new cChaseBullet0225(m_MakeMap.gameObject);
			if(bullet != null)
			{
				// 個々の情報を受け渡す
				bullet.TORNADE_TIME							= ATK_NC_TORNADE_TIME;
				bullet.TORNADE_LIFE							= ATK_NC_TORNADE_LIFE;
				bullet.BULLET_SPEED							= ATK_NC_BULLET_SPEED;

				// The stain is placed at the player's position, not the boss's, scaled by
				// ATK_NC_STAIN_SCALE, and carries the tornado delay and life.
				GameObject col 								= bullet.EntryDirect(m_MakeMap.gameObject.transform, m_MakeMap.GetPlayerX(), 0, m_MakeMap.GetPlayerZ(), ATK_NC_STAIN_SCALE);
				if(col == null)
				{
					bullet 									= null;
				}
				else
				{
					m_MakeMap.AddBullets(bullet);
				}
			}
		}
		float ta02 = Mathf.Max(ATK_NC_NA_TIME - ATK_NC_TORNADE_TIME, 0.0f);
		if(t0 <= ta02 && t1 > ta02)			// 時間　台詞再生
		{
			PlayAudio( NA_04_001_001 );
		}
		float ta03 = Mathf.Max(ATK_NC_TUTORIAL - ATK_NC_TORNADE_TIME, 0.0f);
		if(t0 <= ta03 && t1 > ta03)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial );
		}
		curTime 										+= deltaTime;
	}

	/// <summary>
	/// When the first stage value is zero or below, all four fall back to 1.5, 1.0, 1.0 and 3.0
	/// before clamping.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkC()
	{
		float v010 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
		float v011 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		float v012 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_012);
		float v013 										= m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_013);
		if(v010 <= 0.0f)
		{
			v010 										= 1.5f;
			v011 										= 1.0f;
			v012 										= 1.0f;
			v013 										= 3.0f;
		}
		ATK_NC_TORNADE_TIME								= Mathf.Clamp(v010, 0.01f, 5.0f);	
		ATK_NC_STAIN_SCALE								= Mathf.Clamp(v011, 0.1f, 10.0f);	
		ATK_NC_TORNADE_LIFE								= Mathf.Clamp(v012, 0.01f, 5.0f);	
		ATK_NC_WAIT2									= Mathf.Clamp(v013, 0.01f, 5.0f);	


			m_ActionRunning = true;
			m_Action = eAction.ACTION_NEAR_ATTACK_C;
			yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));	// ウエイト１

			SetNotCollision2D(true);

			yield return StartCoroutine(ActionMovePXZ(m_MakeMap.GetPlayerX(), ATK_NC_POS_Z1));	// 移動

			m_Anim.SetTrigger(STATE_ATTACK006);

			float curTime = 0.0f;

			float x1	= m_X;
			float z1	= m_Z;

			// These loops neither pin position nor reset collision; only the clock and the dead
			// check run.
			float time = ATK_NC_WAIT1;
			while (time > 0.0f)
			{
				time 									-= Time.deltaTime;

				CheckAtkNC(ref curTime, Time.deltaTime);

				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			x1	= m_X;
			z1	= m_Z;

			// Long enough for the delayed tornado to appear and expire: the fallbacks give 3 + 1 +
			// 1.5 = 5.5 s after the 2 s first phase.
			time = ATK_NC_WAIT2 + ATK_NC_TORNADE_LIFE + ATK_NC_TORNADE_TIME;
			while (time > 0.0f)
			{
				time 									-= Time.deltaTime;

				CheckAtkNC(ref curTime, Time.deltaTime);

				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			yield return 0;

			if (m_NextAction == m_Action)
			{
				m_NextAction = eAction.ACTION_RANDOM;
			}

			SetNotCollision2D(false);
		m_ActionRunning = false;

	}

	public float ATK_DEAD_NA_TIME				= 0.5f ;		// やられると叫ぶ

	/// <summary>
	/// Holds Z at m_LastZ every frame for 10 s with no early exit, playing the base class fade-in
	/// effect under m_ControlObject and flipping every Eff_EnemyFade2 beneath it to run reversed.
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{

		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;

		MoveZ(m_LastZ, 0.5f);
		yield return 0;

		if (cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null)
		{
			GameObject obj				= Instantiate(cBossBehaviour.m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj.transform.parent		= m_ControlObject.transform;
		}
		// Runs even when the fade prefab is missing, so any fade components already present are
		// still reversed.
		Eff_EnemyFade2[] efs 			= m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach(Eff_EnemyFade2 ef in efs)
		{
			ef.reverse 					= true;
			ef.m_DoStart 				= true;			// 処理順
		}


		float time = 10;
		while (time > 0.0f)
		{
			time 									-= Time.deltaTime;

			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		m_ActionRunning = false;
	}

	public float ATK_RS_WARP_TIME        		= 0.5f;		// 再開位置へ移動してるところ
	public float ATK_RS_WARP_LIFE        		= 3.0f;		// 再開位置へ移動してるところ
	public float ATK_RS_AIMON_TIME        		= 0.2f;		// 時間

	/// <summary>
	/// After ATK_RS_WARP_TIME spawns the warp effect under m_ControlObject and destroys it
	/// ATK_RS_WARP_LIFE later; nothing happens when the prefab is missing.
	/// </summary>
	IEnumerator ActionTypeRestart2()
	{
		yield return new WaitForSeconds(ATK_RS_WARP_TIME);
		if(m_Warp_00Org != null)
		{
			GameObject obj				= Instantiate(m_Warp_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj.transform.parent		= m_ControlObject.transform;
			yield return new WaitForSeconds(ATK_RS_WARP_LIFE);
			Destroy(obj);
			obj							= null;
		}
		yield return 0;
	}
	/// <summary>
	/// Snaps aim off and faces -180 at once, sets the restart bool on all child animators, pins the
	/// boss at X 0.5, Z 0, then waits out RESTART_WAIT before restoring aim.
	/// </summary>
	protected override IEnumerator ActionTypeRestart()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_RESTART;
		m_AimRate							= 0.0f;
		m_LastYdeg							= -180.0f;
		m_ControlObject.transform.localRotation	= Quaternion.Euler(0, m_LastYdeg, 0);

		SetNotCollision2D(false);

		Animator[] animators = gameObject.GetComponentsInChildren<Animator>();
		foreach(Animator anim in animators)
		{
			anim.SetBool(TR_RESTART_ENEMY, true);
		}
		// The warp runs in parallel and the restart line follows after ATK_RS_WAITNA.
		StartCoroutine(ActionTypeRestart2());

		m_Z = 0;
		m_X = 0.5f;
		float rate				= ((float)(cBattleParam.instance.enemy.hp) / (float)(cBattleParam.instance.enemy.hpMax));

		StartCoroutine(PlayNa(NA_07_003_001, ATK_RS_WAITNA));

		ResetCollision2D();
		yield return 0;

		float time = 0.5f;
		while (time > 0.0f)
		{
			time 									-= Time.deltaTime;

			//positionは動かない

			m_Z = 0;
			m_X = 0.5f;

			ResetCollision2D();

			// Both waits end early when another action is queued.
			if (m_NextAction != m_Action)
			{
				break;
			}

			yield return 0;
		}

		time = RESTART_WAIT;
		while (time > 0.0f)
		{
			time 									-= Time.deltaTime;

			if (m_NextAction != m_Action)
			{
				break;
			}

			yield return 0;
		}

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}

		float dist			 					= m_MakeMap.ChaseCamera.GetPlayerBossDistance();
		// Pushes the boss out by the shortfall: for a limit of 20 and a distance of 15,
		// EscapeLength becomes 5.
		if(dist < AFTER_LIMIT_BREAK_ESCAPE)
        {
			EscapeLength							= (AFTER_LIMIT_BREAK_ESCAPE - dist);
        }
	
		// Restart leaves the collision flag true, the opposite of the attacks' closing step.
		SetNotCollision2D(true);
		StartCoroutine(ActionAimOn(ATK_RS_AIMON_TIME));

		m_ActionRunning = false;
	}

	public float DISTANCE_OFFSET				= 5.0f;
	/// <summary>
	/// Closest recorded distance; only reset here, so any lower value arrives through DistanceMin.
	/// </summary>
	private float m_DistanceMin					= 10000.0f;
	public float DistanceMin
    {
		get{return m_DistanceMin;}
		set{m_DistanceMin=value;}
    }
	/// <summary>
	/// Live bullet count for the dodge coroutines, changed only through BulletNum outside the
	/// resets here.
	/// </summary>
	private int m_BulletNum;
	public int BulletNum
	{
		get { return m_BulletNum; }
		set { m_BulletNum = value; }
	}

	/// <summary>
	/// Last yaw applied in degrees, kept within -180..180 by Update.
	/// </summary>
	private float m_LastYdeg					= -180.0f;
	/// <summary>
	/// 0..1 factor on Update's turn speed; 0 freezes the facing.
	/// </summary>
	private float m_AimRate           			= 1.0f;
	/// <summary>
	/// Refreshes the HP bar, then takes the death branch when ExecDamage1st returns zero and the
	/// hurt branch otherwise; every path ends in base.ExecDamage with the superDamage filled by
	/// ExecDamage1st.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long superDamage = 0;
		long oldHP = ExecDamage1st(damageValue, ref superDamage);
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
		// Zero or negative damage skips sound, animation and death handling.
		if (damageValue <= 0)
		{
			base.ExecDamage(superDamage, flag);
			return;
		}

		if ( oldHP == 0 )
		{
			if (flag == 0)
			{
				PlayAudio( SE_SWORD_HIT );
			}
			m_Anim.SetTrigger(STATE_DEATH);

			// Unlocks every child collision and disables its collider so the dead boss can no
			// longer be targeted.
			cChaseCollision[] cols		= GetComponentsInChildren<cChaseCollision>();
			foreach(cChaseCollision col in cols)
			{
				col.m_LockOn			= false;
				col.m_LockOnNext		= false;
				Collider collider		= col.gameObject.GetComponent<Collider>();
				if(collider != null)
				{
					collider.enabled	= false;
				}
			}
			// Saved for ActionTypeDead, and the DEAD queue is what the attack loops see through
			// ActionDeadCheck.
			m_LastZ 					= m_Z;
			ChaseEnemy.Move2D.SetDirection(0, 0);
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
			StartCoroutine(PlayNaForce( NA_07_004_001, ATK_DEAD_NA_TIME ));
		}
		else
		{
			if (flag == 0)
			{
				PlayAudio( SE_SWORD_HIT );
			}

			// The damage animation plays only while IsActionMove() holds; movement direction is
			// cleared either way.
			if(IsActionMove())
			{
				m_Anim.SetTrigger(STATE_DAMAGE);
			}
			ChaseEnemy.Move2D.SetDirection(0, 0);
		}

		base.ExecDamage(superDamage, flag);
	}

	/// <summary>
	/// Returns without loading anything when m_MakeMap is null; the sound prefab reloads on each
	/// call, the rest only once until unload.
	/// </summary>
	public override void preload() 
	{
		if(m_MakeMap == null)
        {
			return;
        }
		m_SeObjOrg 						= cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_DATA + ".prefab", typeof(GameObject)) as GameObject;

		if(!m_Loaded)
        {
			m_Attack_SwordLine_01Org 		= cResources.Load(EFFPATH + "Eff_Boss011_Type001_Attack_SwordLine_01.prefab", typeof(GameObject)) as GameObject;
			m_Attack_Swordshine_00Org 		= cResources.Load(EFFPATH + "Eff_Boss011_Type001_Attack_Swordshine_00.prefab", typeof(GameObject)) as GameObject;
			m_FarAttack2_Dash_00Org 		= cResources.Load(EFFPATH + "Eff_Boss011_Type001_FarAttack2_Dash_00.prefab", typeof(GameObject)) as GameObject;
			m_FarAttack2_Kick_00Org 		= cResources.Load(EFFPATH + "Eff_Boss011_Type001_FarAttack2_Kick_00.prefab", typeof(GameObject)) as GameObject;
			m_FarAttack3_Charge_00Org 		= cResources.Load(EFFPATH + "Eff_Boss011_Type001_FarAttack3_Charge_00.prefab", typeof(GameObject)) as GameObject;
			m_FarAttack3_Shot_00Org 		= cResources.Load(EFFPATH + "Eff_Boss011_Type001_FarAttack3_Shot_00.prefab", typeof(GameObject)) as GameObject;
			m_BackStep_00Org 				= cResources.Load(EFFPATH + "Eff_Boss011_Type001_BackStep_00.prefab", typeof(GameObject)) as GameObject;
			m_EarthHand_00Org 				= cResources.Load(EFFPATH + "Eff_Boss011_Type001_Earth_Hand_00.prefab", typeof(GameObject)) as GameObject;
			m_Warp_00Org 					= cResources.Load(EFFPATH + "Eff_Boss011_Type001_Warp_00.prefab", typeof(GameObject)) as GameObject;

			cChaseBullet0220.preload();
			cChaseBullet0221.preload();
			cChaseBullet0222.preload();
			cChaseBullet0223.preload();
			cChaseBullet0224.preload();
			cChaseBullet0225.preload();
			cChaseBullet0226.preload();

			m_Loaded = true;
        }
	}

	/// <summary>
	/// Static, so it clears the shared prefab references for every instance and resets m_Loaded for
	/// the next preload.
	/// </summary>
	public static void unload()
    {
		cChaseBullet0220.unload();
		cChaseBullet0221.unload();
		cChaseBullet0222.unload();
		cChaseBullet0223.unload();
		cChaseBullet0224.unload();
		cChaseBullet0225.unload();
		cChaseBullet0226.unload();

		m_Attack_SwordLine_01Org 		= null;
		m_Attack_Swordshine_00Org 		= null;
		m_FarAttack2_Dash_00Org 		= null;
		m_FarAttack2_Kick_00Org 		= null;
		m_FarAttack3_Charge_00Org 		= null;
		m_FarAttack3_Shot_00Org 		= null;
		m_BackStep_00Org 				= null;
		m_EarthHand_00Org 				= null;
		m_Warp_00Org 					= null;

		m_SeObjOrg 						= null;
		m_Loaded = false;

	}

	/// <summary>
	/// While aim rate is above zero, turns m_ControlObject's yaw a fraction of the way toward the
	/// player each frame.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if(m_AimRate > 0 && m_MakeMap != null)
		{
			// ターゲット(プレイヤー)
			Vector3 playerPos = m_MakeMap.GetPlayer().transform.position;
 
			// オブジェクトからみたプレイヤーの方向を算出
			Vector3 aimPos = m_ControlObject.transform.parent.InverseTransformPoint(playerPos);

			// 57.29578 converts radians to degrees. A player at local (1, 0, -1) gives atan2(1, 1)
			// = 45°, so ydeg = -225.
			float ydeg = -180.0f - Mathf.Atan2(aimPos.x, -aimPos.z)*57.29578f;

			// Brings the target within 180° of the last yaw so the lerp takes the short way round.
			if(ydeg > m_LastYdeg+180.0f)	ydeg -= 360.0f;
			else
			if(ydeg < m_LastYdeg-180.0f)	ydeg += 360.0f;

			// At 60 fps the factor is 0.25 * m_AimRate; from -180 toward -225 at full rate that
			// gives -191.25, which the next step wraps to 168.75.
			ydeg					= Mathf.Lerp(m_LastYdeg, ydeg, (Mathf.Clamp01(15.0f * Time.deltaTime) * m_AimRate));
			if(ydeg > 180.0f)	ydeg -= 360.0f;
			else
			if(ydeg < -180.0f)	ydeg += 360.0f;

			m_LastYdeg										= ydeg;
			m_ControlObject.transform.localRotation			= Quaternion.Euler(0, ydeg, 0);
		}
	}
}
