/*
 * A chase-stage boss behaviour that loads its effect prefabs into static fields, turns a control
 * object toward the player each frame, and runs five attack coroutines plus death handling. The
 * attacks are a laser (A), a tornado pillar (B), a wind push (C), a servant spawn (NA) and a
 * shockwave ring (NB). Each attack sets m_ActionRunning and m_Action, waits, turns 2D collision
 * off and moves to a Z offset ahead of the player. It then runs per-frame loops in which a
 * CheckAtkX helper fires timed events as a running clock crosses thresholds, and ActionDeadCheck
 * lets the loop exit once m_NextAction becomes ACTION_DEAD. On a normal finish the attack restores
 * collision and sets ACTION_RANDOM if m_NextAction still equals m_Action. preload must fill the
 * statics before the attacks instantiate them, and unload clears them along with the m_Loaded
 * flag.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class cBoss031Behaviour : cBossBehaviour {
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type004/";
	/// <summary>
	/// Value that m_DistanceMin is reset to before a pillar or ring is judged; if nothing lowers
	/// it, the judgement takes its first branch and calls incNiceDodgeCount(false,false).
	/// </summary>
	private const float LARGE_NUM = 1e+07f;
	// public
	public float 	WALL_ATTACK_LIMIT = 0;
	public float 	WALL_ATTACK_RADIUS = 1f;
	
	public string	SE_NAME = "bo_004004";
	// common
	public 	string	STATE_ATTACK003 = "Attack003";
	public 	string	STATE_ATTACK004 = "Attack004";
	public 	string	STATE_ATTACK007 = "Attack007";
	/// <summary>
	/// Animator trigger picked with even odds against STATE_ATTACK003 when attack A starts.
	/// </summary>
	public 	string	STATE_ATTACK003M = "Attack006";
	public 	string	STATE_ATTACK008 = "Attack008";
	/// <summary>
	/// Trigger set in attack B between its eased move phase and its hold phase.
	/// </summary>
	public 	string	STATE_LOOP_OFF = "Loop_Off";

	public	string	SE_STRONGWIND_LOOP = "se_chase_hurricane_strongwind_loop";
	public	string	SE_TORNADE_LOOP = "se_chase_hurricane_tornado_loop";
	public string	SE_FLY_LOOP = "se_chase_thunderstorm_move_loop";
	public string	SE_LASER_LOOP = "se_chase_risky_laser_loop";
	public string	SE_PILLAR = "se_chase_thunderstorm_pillar";
	public string	SE_PILLAR_LOOP = "se_chase_thunderstorm_stream_loop";
	public string	SE_SHOCKWAVE = "se_chase_hurricane_shockwave";
	public string	SE_SWORD_HIT = "se_sword_hit_02";
	public string	SE_MAGIC_CAST = "se_chase_thunderstorm_magic_cast";
	
	public 	string	STATE_DEATH = "Death";
	public 	string	STATE_RESTART = "Chase_Restart_Enemy";
	public 	string	STATE_DAMAGE = "Damage";

	// A
	public float 	ACTION_WAIT = 0.5f;
	public float	ATK_A_WAIT1 = 6f;
	public float	ATK_A_FIRE_INTERVAL = 0.7f;
	public float	ATK_A_EF_SCALE  = 0.1f;
	/// <summary>
	/// The ATK_A thresholds below are seconds on the clock that CheckAtkA advances.
	/// </summary>
	public float	ATK_A_EF_WAIT = 1f;
	public float	ATK_A_EF_END = 4.4f;
	public float	ATK_A_EF2_WAIT	= 2.5f;
	public float	ATK_A_EF2_END = 4.4f;
	public float	ATK_A_EF2_FADE = 0.5f;
	public float	ATK_A_POS_Z = 60f;
	/// <summary>
	/// ActionTypeAtkA overwrites this each run with (ATK_A_EF2_END-ATK_A_EF2_WAIT)/speedRate, so
	/// the inspector value only holds until the first attack A; with defaults it is (4.4-2.5)/3.5,
	/// about 0.543.
	/// </summary>
	public float	ATK_A_ANIM_SPEED = 1f;
	public float	ATK_A_TUTORIAL = 3f;
	public Rebirth1.Chase.eActionGuide ATK_A_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.SLIDE;

	// B
	public float	ATK_B_KEY_WAIT = 0.4f;
	public float 	ATK_B_WAIT1 = 0.77f;
	public float 	ATK_B_WAIT1W = 0.13f;
	public float 	ATK_B_CAST = 0.13f;
	public float 	ATK_B_WAIT2 = 0.53f;
	public float	ATK_B_POS_Z1 = 30f;
	public float	ATK_B_POS_Z2 = 60f;
	public float	ATK_B_Y2;
	public float	ATK_B_EF_POSZ1 = -3f;
	public float	ATK_B_EF_POSZ2 = -13f;
	public float	ATK_B_EF1_WAIT = 3.3f;
	public float	ATK_B_PILLAR_SPD0 = 6f;
	/// <summary>
	/// ActionTypeAtkB1 overwrites this from BOSSVAR_002, falling back to 7 when that is zero or
	/// less, and the pillar speed is ATK_B_PILLAR_SPD0 times this value, so the defaults give 6*7 =
	/// 42.
	/// </summary>
	public float	ATK_B_PILLAR_SPD = 6f;
	public float	ATK_B_JUDGE_TIME = 2f;
	/// <summary>
	/// Distance threshold for the pillar judgement: above it no nice dodge, above zero but at or
	/// below it a nice dodge.
	/// </summary>
	public float	ATK_B_COOL = 3f;
	public float	ATK_B_TUTORIAL = 4f;
	public Rebirth1.Chase.eActionGuide ATK_B_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;
	
	// C
	public float	ATK_C_KEY_WAIT = 0.4f;
	public float 	ATK_C_WAIT1 = 0.77f;
	public float 	ATK_C_WAIT2 = 1.5f;
	public float	ATK_C_WIND_Z_SCALE = 0.5f;
	public float	ATK_C_WAIT_ARIA1 = 1f;
	public float	ATK_C_WAIT_ARIA2 = 1f;
	public float	ATK_C_POS_Z1 = 30f;

	// NA
	public float	ATK_NA_WAIT1 = 1f;
	public float	ATK_NA_WAIT2 = 4f;
	public float	ATK_NA_POS_Z1 = 30f;
	public float	ATK_NA_POS_Z2 = 60f;
	public float	ATK_NA_EF_WAIT = 1f;
	public float	ATK_NA_TUTORIAL = 0.5f;
	public Rebirth1.Chase.eActionGuide ATK_NA_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;

	/// <summary>
	/// The seven servant values ATK_NA_SERVANT_INT through ATK_NA_SERVANT_TIME3 are overwritten
	/// from stage parameters at the start of every ActionTypeNAtkA.
	/// </summary>
	public float	ATK_NA_SERVANT_INT = 0.5f;
	public int		ATK_NA_SERVANT_NUM = 1;
	public float ATK_NA_SERVANT_SPEED = 1f;
	public float ATK_NA_SERVANT_TIME1 = 0.5f;
	public float ATK_NA_SERVANT_TIME2 = 1f;
	public float ATK_NA_SERVANT_BULLET_SCALE = 1f;
	public float ATK_NA_SERVANT_TIME3 = 2f;
	public float ATK_NA_SERVANT_BULLET_SPEED = 1f;
	public cChaseItem.eItemKind ATK_NA_SERVANT_KIND = cChaseItem.eItemKind.ENEMY_033_02;
	
	// NB
	public float	ATK_NB_WAIT1 = 3f;
	public float	ATK_NB_WAIT2 = 2f;
	public float	ATK_NB_EF_SCALE  = 0.1f;
	public float	ATK_NB_EF_WAIT = 1.55f;
	public float	ATK_NB_EF2_WAIT	= 1.55f;
	public float	ATK_NB_POS_Z = 70f;
	public float	ATK_NB_TUTORIAL = 1.8f;
	public Rebirth1.Chase.eActionGuide ATK_NB_TUTORIAL_MARK;
	public float	ATK_NB_JUDGE_TIME = 2f;
	public float	ATK_NB_RING_SPEED0 = 0.2f;
	/// <summary>
	/// Overwritten from BOSSVAR_010 and clamped to 0.1..20; the ring's actual speed is
	/// ATK_NB_RING_SPEED0 times this, 0.2*5 = 1 with defaults.
	/// </summary>
	public float	ATK_NB_RING_SPEED = 5f;
	public float	ATK_NB_SLOWDOWN_TIME = 3f;
	public float	ATK_NB_COLLISION_SCALE = 1f;
	public float	ATK_NB_COLLISION_RADIUS = 0.5f;
	public float	ATK_NB_COOL = 3f;

	/// <summary>
	/// Fraction of the player's bearing that the boss turns through: at 0.7 a player 45 degrees
	/// off-axis gives a target yaw of 31.5 degrees.
	/// </summary>
	public float AIM_RATE = 0.7f;
	/// <summary>
	/// Static prefab references are shared by every instance and filled once by preload.
	/// </summary>
	private static UnityEngine.GameObject	m_wind_00Org	= null;
	/// <summary>
	/// Current yaw of m_ControlObject in degrees, kept in the -180..180 range by Update; Start
	/// resets it to -180.
	/// </summary>
	private float m_LastYdeg = -180f;
	/// <summary>
	/// Multiplier from 0 to 1 on the aim lerp in Update; zero stops turning without snapping the
	/// yaw back.
	/// </summary>
	private float m_AimRate = 1;
	/// <summary>
	/// Seconds left before Update starts aiming, counted down from AIM_WAIT.
	/// </summary>
	private float m_AimWait;
	
	/// <summary>
	/// Public access to m_DistanceMin, the closest distance that the B and NB judgements read.
	/// </summary>
	public				float				DistanceMin{ get{ return m_DistanceMin;} set{m_DistanceMin = value;} }
	/// <summary>
	/// Applies a hit: ExecDamage1st returns a code and the value to pass on through now_value, and
	/// a code of 0 on positive damage is handled as the killing hit. The HP bar is refreshed from
	/// cBattleParam before branching, and a flag of 0 plays the sword hit SE in both branches. A
	/// non-lethal hit plays the damage animation only while IsActionMove is true, and it stops 2D
	/// movement either way.
	/// </summary>
	public override void ExecDamage(long damageValue,int flag)
	{
		long now_value = 0;
		long rtn = ExecDamage1st(damageValue,ref now_value);
		m_MakeMap.raceView.SetEnemyHp
				(cBattleParam.instance.enemy.hp,cBattleParam.instance.enemy.hpMax);
		if( damageValue > 0 )
		{
			if( rtn == 0 )
			{
				if(flag == 0)
				{
					PlayAudio(SE_SWORD_HIT,null);
				}
				m_Anim.SetBool(STATE_DEATH,true);
				// Clearing lock-on and disabling the colliders on every child cChaseCollision
				// keeps the dead boss from being targeted or hit again.
				cChaseCollision[] cis = GetComponentsInChildren<cChaseCollision>();
				foreach(cChaseCollision ci in cis)
				{
					ci.m_LockOn = false;
					ci.m_LockOnNext = false;
					Collider co = ci.gameObject.GetComponent<Collider>();
					if( co ) co.enabled = false;
				}
				// ActionTypeDead keeps the boss at this Z through MoveZ.
				m_LastZ = m_Z;
				ChaseEnemy.Move2D.SetDirection(0,0);
				// The attack loops read this after ActionDeadCheck and exit at once.
				m_NextAction = eAction.ACTION_DEAD;
				ExecDead();
			}
			else
			{
				if(flag == 0)
				{
					PlayAudio(SE_SWORD_HIT,null);
				}
				if( IsActionMove() ){ m_Anim.SetBool(STATE_DAMAGE,true); }
				ChaseEnemy.Move2D.SetDirection(0,0);
			}
		}
		// The base receives now_value from ExecDamage1st, not the raw damageValue, and it is
		// called even when damageValue is zero or negative.
		base.ExecDamage(now_value,flag);
		
	}
	/// <summary>
	/// Guards the static prefab loads so they run once until unload clears the flag.
	/// </summary>
	private static bool m_Loaded = false;
	// preload
	private static GameObject	m_Laser_00Org = null;
	private static GameObject	m_Laser_01Org = null;
	/// <summary>
	/// Live wind effect parented to the camera rig; StopWind takes it over and destroys it.
	/// </summary>
	private GameObject	m_WindObj = null;
	/// <summary>
	/// Wind direction index: 0 pushes the player along -Z, 1 along -X, 2 along +Z and 3 along +X,
	/// and the effect is rotated by 90 degrees times this value; attack C keeps it so the next draw
	/// can exclude the same side.
	/// </summary>
	int					m_WindSide = 0;
	private static GameObject	m_Aria_Demo_00Org = null;
	private static GameObject	m_Aria_Loop_00Org = null;
	private static GameObject	m_SeObjOrg = null;
	/// <summary>
	/// Boss control object fetched in Start only when m_MakeMap exists; aiming, the laser beam and
	/// the death fade all attach to or rotate it.
	/// </summary>
	private GameObject			m_ControlObject = null;
	private float				m_LastZ = 0;
	/// <summary>
	/// Does nothing without a map; the SE prefab is loaded on every call from this instance's
	/// SE_NAME, while the shared effects and the bullet and enemy classes load only while m_Loaded
	/// is false.
	/// </summary>
	public	override void preload() {
		if( m_MakeMap == null ) return;
		
		m_SeObjOrg = cResources.Load
			("Assets/ABResources/Chase/Boss/SE/"+SE_NAME+".prefab",
			typeof(GameObject)) as GameObject;
			
		if(m_Loaded == false)
		{
			m_wind_00Org  = cResources.Load
				("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type004/Eff_Boss004_Type004_wind_00.prefab",
				typeof(GameObject)) as GameObject;
			m_Laser_00Org = cResources.Load
				("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type004/Eff_Boss004_Type004_Laser_00.prefab",
				typeof(GameObject)) as GameObject;
			m_Laser_01Org = cResources.Load
				("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type004/Eff_Boss004_Type004_Laser_01.prefab",
				typeof(GameObject)) as GameObject;
			m_Aria_Demo_00Org = cResources.Load
				("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab",
				typeof(GameObject)) as GameObject;
			m_Aria_Loop_00Org = cResources.Load
				("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Loop_00.prefab",
				typeof(GameObject)) as GameObject;
			cChaseBullet0311.preload();
			cChaseBullet0312.preload();
			cChaseEnemy033.preload();
			m_Loaded = true;
		}
	}
	/// <summary>
	/// Clears every static prefab reference and unloads the bullet and enemy classes, so the next
	/// preload loads everything again.
	/// </summary>
	public 			static void 	unload() {
		m_wind_00Org = null;
		m_Laser_00Org = null;
		m_Laser_01Org = null;
		m_Aria_Demo_00Org = null;
		m_Aria_Loop_00Org = null;
		m_SeObjOrg = null;
		cChaseBullet0311.unload();
		cChaseBullet0312.unload();
		cChaseEnemy033.unload();
		m_Loaded = false;
	}
	[SerializeField]
	public float 		START_SE_WAIT	= 0.5f;
	/// <summary>
	/// Delays the flying loop SE by START_SE_WAIT; Start runs it only when the SE prefab loaded.
	/// </summary>
	IEnumerator StartAction()
	{
		yield return new WaitForSeconds(START_SE_WAIT);
		PlayAudio(SE_FLY_LOOP,null);
	}
	/// <summary>
	/// preload runs before base.Start, and TR_RESTART_ENEMY is set before base.Start is called.
	/// </summary>
	public	override void Start () {
		preload();
		// common
		m_XMax			= 2f;
		m_XSpeed		= 2f;
		m_ActionRunning = false;
		m_Anim = GetComponentInChildren<Animator>();
		TR_RESTART_ENEMY = STATE_RESTART;
		base.Start();
		if( m_MakeMap != null )
		{
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		if( m_SeObjOrg != null )
		{
			GameObject seObj = Instantiate(m_SeObjOrg,gameObject.transform.position,gameObject.transform.rotation) as GameObject;
			// The SE object goes under the boss's parent rather than the boss, and m_SeBody's
			// cChaseAudioClip is pointed at it when present.
			seObj.transform.parent = gameObject.transform.parent;
			cChaseAudioClip cac = m_SeBody.GetComponent<cChaseAudioClip>();
			if( cac != null ) cac.m_ReferAudioObj = seObj;
			StartCoroutine(StartAction());
		}
		m_LastYdeg = -180f;
		m_AimRate = 1f;
		// Aiming begins AIM_WAIT seconds after Start.
		m_AimWait = AIM_WAIT;
		IllSize = 1;
	}
	public float 	AIM_WAIT = 0.5f;
	/// <summary>
	/// Switches aiming off and brings the yaw back to 0: at once when time1 is zero or less,
	/// otherwise linearly over time1, so from 40 degrees over 0.5 s the yaw is 20 after 0.25 s.
	/// </summary>
	IEnumerator ActionAimReset(float time1)
	{
		m_AimRate = 0;
		if( time1 <= 0 ) 
		{
			m_LastYdeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0,0,0);
		}
		else
		{
			float timeMax = time1;
			float ydeg1 = m_LastYdeg;
			while( time1>0 ) {
				time1 -= Time.deltaTime;
				// On the last frame time1 goes negative and rate exceeds 1, but Mathf.Lerp clamps
				// its factor, so the yaw ends at exactly 0.
				float rate = (timeMax - time1)/timeMax;
				m_LastYdeg = Mathf.Lerp(ydeg1,0,rate);
				m_ControlObject.transform.localRotation = Quaternion.Euler(0,m_LastYdeg,0);
				yield return 0;
			}
		}
		yield return 0;
	}
	/// <summary>
	/// Ramps m_AimRate from 0 to 1 over time1; with time1 at zero or less the loop is skipped and
	/// m_AimRate is left unchanged.
	/// </summary>
	IEnumerator ActionAimRecover(float time1)
	{
		float timeMax = time1;
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01((timeMax - time1)/timeMax);
			yield return 0;
		}
		yield return 0;
	}
	
	/// <summary>
	/// Clearing m_WindObj before the fade means a second call during the one-second fade finds null
	/// and exits. After the fade it stops the wind SE, destroys the effect and zeroes the player's
	/// wind; with no wind object it returns without touching WindX or WindZ.
	/// </summary>
	IEnumerator StopWind()
	{
		if( m_WindObj == null ) yield break;
		GameObject obj = m_WindObj;
		m_WindObj = null;
		
		Eff_EnemyEffFade[] effs = 
		  obj.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach( Eff_EnemyEffFade eff in effs)
		{
			eff.m_EffStop = true;
		}
		float time1 = 1f;
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			yield return 0;
		}
		StopAudio(SE_STRONGWIND_LOOP);
		if( obj != null )
		{
			Destroy(obj);
			obj = null;
		}
		m_MakeMap.ChasePlayer.WindX = 0;
		m_MakeMap.ChasePlayer.WindZ = 0;
		yield return 0;
	}
	
	/// <summary>
	/// FireLaser00 is the charge effect on the emitter and FireLaser01 the beam on the control
	/// object; CheckAtkA, ActionTypeAtkA1 and ActionTypeAtkAEnd all create or destroy them.
	/// </summary>
	GameObject FireLaser00 = null;
	GameObject FireLaser01 = null;
	
	
	// Type_A2
	IEnumerator			ActionTypeAtkA1() {
		m_Anim.speed = ATK_A_ANIM_SPEED;
		FireLaser01 = Instantiate(m_Laser_01Org,m_ControlObject.transform.position,m_ControlObject.transform.rotation) as GameObject;
		FireLaser01.transform.parent = m_ControlObject.transform;
		
		// 影の親を設定
		cChaseShadow ccs = FireLaser01.GetComponentInChildren<cChaseShadow>();
		if( ccs != null )
		{
			ccs.m_ReferObject = ChaseEnemy.GetEmitter();
			ccs.m_PosReferObject = ChaseEnemy.GetEmitter();
		}

		// 攻撃範囲の登録
		cChaseAttackInfo cai = FireLaser01.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
		cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A );
		
		// 終了
		yield return new WaitForSeconds( (ATK_A_EF2_END-ATK_A_EF2_WAIT)/ATK_A_ANIM_SPEED );
		Eff_EnemyEffFade[] eefs = FireLaser01.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach( Eff_EnemyEffFade eef in eefs )
		{
			eef.m_EffStop = true;
		}
		// Animator speed goes back to 1 when the beam stops, before the fade.
		m_Anim.speed = 1.0f;
		if( ccs != null ) ccs.enabled = false;
		yield return new WaitForSeconds(ATK_A_EF2_FADE);
		Destroy(FireLaser01);
		FireLaser01 = null;
	}
	/// <summary>
	/// Each event fires once, on the frame the clock passes its threshold from below, and the new
	/// time is written back through curTime. With defaults, the charge appears at 1 s, the beam at
	/// 2.5 s, the guide at 3 s, charge emission stops at 4.4 s and the charge is destroyed at 5.4
	/// s, all within the 6 s loop. A threshold of 0 never fires, because curTime starts at 0 and 0
	/// &lt; 0 is false.
	/// </summary>
	void 				CheckAtkA(ref float curTime,float deltaTime)
	{
		float newTime = curTime + deltaTime;
		if( curTime < ATK_A_TUTORIAL && newTime >= ATK_A_TUTORIAL )
		{
			m_MakeMap.raceView.playActionGuide(ATK_A_TUTORIAL_MARK,m_MakeMap.m_IsTutorial);
		}
		if( curTime < ATK_A_EF_WAIT && newTime >= ATK_A_EF_WAIT )
		{
			if(m_Laser_00Org != null)
			{
				FireLaser00 = Instantiate(m_Laser_00Org,Vector3.zero,Quaternion.identity) as GameObject;
				FireLaser00.transform.parent = ChaseEnemy.GetEmitter().transform;
				FireLaser00.transform.localPosition = Vector3.zero;
				FireLaser00.transform.localRotation = Quaternion.identity;
			}
		}
		if( curTime < ATK_A_EF2_WAIT && newTime >= ATK_A_EF2_WAIT )
		{
			if(m_Laser_01Org != null)
			{
				StartCoroutine(ActionTypeAtkA1());
			}
		}
		if( FireLaser00 != null )
		{
			if( curTime < ATK_A_EF_END && newTime >= ATK_A_EF_END )
			{
				ParticleSystem[] pss = FireLaser00.GetComponentsInChildren<ParticleSystem>();
				foreach( ParticleSystem ps in pss ) ps.enableEmission = false;
			}
			// Destroying one second after emission stops lets the particles already emitted
			// finish.
			if( curTime < (ATK_A_EF_END+1) && newTime >= (ATK_A_EF_END+1) )
			{
				Destroy(FireLaser00);
				FireLaser00 = null;
			}
		}
		curTime = newTime;
	}
	/// <summary>
	/// Cleanup on death: the beam is destroyed at once, while the charge stops emitting and is
	/// destroyed one second later.
	/// </summary>
	private IEnumerator 
			ActionTypeAtkAEnd()
	{
		if( FireLaser01 != null ){ Destroy(FireLaser01); FireLaser01 = null; }
		if( FireLaser00 != null )
		{
			ParticleSystem[] pss = FireLaser00.GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem ps in pss ) ps.enableEmission = false;
			yield return new WaitForSeconds(1f);
			Destroy(FireLaser00);
			FireLaser00 = null;
		}
	}
	/// <summary>
	/// Laser attack: BOSSVAR_001 sets the beam duration, falls back to 3.5 when zero or less and is
	/// clamped to 0.01..10 before it sets the animator speed.
	/// </summary>
	protected override IEnumerator
			ActionTypeAtkA() {
		float speedRate = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_001 );
		if( speedRate <= 0 ) speedRate = 3.5f;
		speedRate = Mathf.Clamp(speedRate,0.01f,10);
		ATK_A_ANIM_SPEED = (ATK_A_EF2_END-ATK_A_EF2_WAIT)/speedRate;

		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ0(ATK_A_POS_Z,1f));
		
		// The integer Random.Range excludes its maximum, so _side is 0 or 1.
		int _side = UnityEngine.Random.Range(0, 2);
		m_Anim.SetTrigger(_side==0?STATE_ATTACK003:STATE_ATTACK003M);

		float curTime = 0;
		float time1 = ATK_A_WAIT1;
		float oldX = m_X;
		float oldZ = m_Z;
		float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			CheckAtkA(ref curTime,Time.deltaTime);
			m_X = oldX;
			// Recomputed every frame from the player offset minus the boss Z, so the boss holds
			// ATK_A_POS_Z ahead of the moving player.
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				// The cleanup runs as its own coroutine because this one ends here.
				StartCoroutine(ActionTypeAtkAEnd());
				yield break;
			}
		}
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	// Type_B
	public	float				m_DistanceMin = LARGE_NUM;
	/// <summary>
	/// Spawns one pillar bullet at the boss's X and map Z, then judges the dodge after
	/// ATK_B_JUDGE_TIME. With ATK_B_COOL at 3, a closest distance of 2 counts as a nice dodge, 5
	/// calls incNiceDodgeCount(false,false), and 0 or less counts nothing. The tornado SE is tied
	/// to the pillar and stopped after the judgement; if the spawn fails, nothing is judged.
	/// </summary>
	IEnumerator			ActionTypeAtkB1() {
		float pillarSpdScale = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_002 );
		if( pillarSpdScale <= 0 ) pillarSpdScale = 7;
		ATK_B_PILLAR_SPD = Mathf.Clamp(pillarSpdScale,0.1f,20);
		
		m_DistanceMin = LARGE_NUM;
		int lastX=-10;
		GameObject objX = null;
		cChaseBullet0311 enemy = new cChaseBullet0311(m_MakeMap.gameObject);
		if( enemy != null )
		{
			Vector3 p = m_ControlObject.transform.InverseTransformPoint(ChaseEnemy.GetEmitter().transform.position);
			enemy.BULLET_SPEED = ATK_B_PILLAR_SPD0 * ATK_B_PILLAR_SPD;
			float x1 = m_X;
			// Adds GetBossZ to turn the boss-relative m_Z into a map Z.
			float z1 = m_MakeMap.GetBossZ() + m_Z;
			
			objX = enemy.EntryDirect( m_MakeMap.gameObject.transform, x1, 0, z1);
			if( objX == null )
			{
				enemy = null;
			}
			else
			{
				PlayAudio(SE_TORNADE_LOOP,objX);
				m_MakeMap.AddBullets(enemy);
			}
		}
		if( objX != null )
		{
			yield return new WaitForSeconds(ATK_B_JUDGE_TIME);
			if( m_DistanceMin > ATK_B_COOL )
			{
				m_MakeMap.incNiceDodgeCount(false,false);
			}
			else
			if( m_DistanceMin > 0 )
			{
				m_MakeMap.incNiceDodgeCount(true,false);
			}
			StopAudio(SE_TORNADE_LOOP);
		}
	}
	/// <summary>
	/// Edge-triggered like CheckAtkA: the cast effect and SE at ATK_B_CAST, the pillar at
	/// ATK_B_EF1_WAIT and the guide at ATK_B_TUTORIAL.
	/// </summary>
	void 				CheckAtkB(ref float curTime,float deltaTime)
	{
		float newTime = curTime + deltaTime;
		if( curTime < ATK_B_CAST && newTime >= ATK_B_CAST )
		{
			if(m_Aria_Demo_00Org != null)
			{
				GameObject eff = Instantiate(m_Aria_Demo_00Org,gameObject.transform.position,gameObject.transform.rotation) as GameObject;
				eff.transform.parent = gameObject.transform;
			}
			PlayAudio(SE_MAGIC_CAST,null);
		}
		if( curTime < ATK_B_TUTORIAL && newTime >= ATK_B_TUTORIAL )
		{
			m_MakeMap.raceView.playActionGuide(ATK_B_TUTORIAL_MARK,m_MakeMap.m_IsTutorial);
		}
		if( curTime < ATK_B_EF1_WAIT && newTime >= ATK_B_EF1_WAIT )
		{
			StartCoroutine(ActionTypeAtkB1());
		}
		curTime = newTime;
	}
	/// <summary>
	/// Pillar attack: ActionTypeAtkB eases forward to ATK_B_POS_Z2 ahead of the player over
	/// ATK_B_WAIT1, then holds for ATK_B_WAIT2, and one clock runs through both loops so
	/// CheckAtkB's thresholds count from the first frame.
	/// </summary>
	protected override IEnumerator
			ActionTypeAtkB() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ0(ATK_B_POS_Z1,1f));
		
		float curTime = 0;
		float time1 = ATK_B_WAIT1;
		float oldX = m_X;
		float oldZ = m_Z;
		float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
		m_Anim.SetTrigger(STATE_ATTACK008);
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			// Progress from 0 to 1 across the first phase, clamped against the overshoot on its
			// last frame.
			float rate = Mathf.Clamp01((ATK_B_WAIT1-time1)/ATK_B_WAIT1);
			CheckAtkB(ref curTime,Time.deltaTime);
			m_X = oldX;
			// The target is recomputed each frame so the end of the ease follows the player.
			tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
			m_Z = ease.Invoke(oldZ,tgtZ - oldZ,rate,1f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				yield break;
			}
		}
		m_Anim.SetTrigger(STATE_LOOP_OFF);
		time1 = ATK_B_WAIT2;
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			CheckAtkB(ref curTime,Time.deltaTime);
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z2 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				yield break;
			}
		}
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	// Type_C
	IEnumerator				ActionTypeAtkC1()
	{
		if( m_Aria_Loop_00Org == null ) yield break;
		
		GameObject obj = Instantiate(m_Aria_Loop_00Org,gameObject.transform.position,gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;
		
		yield return new WaitForSeconds(ATK_C_WAIT_ARIA1);
		Eff_InstanceLoopStop[] efs = obj.GetComponentsInChildren<Eff_InstanceLoopStop>();
		foreach( Eff_InstanceLoopStop ef in efs )
		{
			ef.m_fadeOut = true;
		}
		yield return new WaitForSeconds(ATK_C_WAIT_ARIA2);
		Destroy(obj);
		obj = null;
	}
	/// <summary>
	/// Wind attack: it picks a push direction by weight, waits ATK_C_WAIT1, then applies wind to
	/// the player and shows the effect for ATK_C_WAIT2.
	/// </summary>
	protected override IEnumerator
			ActionTypeAtkC() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;
		
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		
		// Any earlier wind is faded and cleared first, which takes its full one-second fade.
		yield return StartCoroutine(StopWind());

		float windSpeed = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_013 );
		float rateL = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_014 );
		float rateR = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_015 );
		float rateU = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_016 );
		float rateD = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_017 );
		// A wind speed of zero or less replaces all four weights with the fallback, even
		// configured ones.
		if( windSpeed <= 0 )
		{
			windSpeed = 5;
			rateL = 40;
			rateR = 40;
			rateU = 10;
			rateD = 10;
		}
		windSpeed = Mathf.Clamp(windSpeed,0.1f,10);
		rateL = Mathf.Clamp(rateL,0,100);
		rateR = Mathf.Clamp(rateR,0,100);
		rateU = Mathf.Clamp(rateU,0,100);
		rateD = Mathf.Clamp(rateD,0,100);
		float sum = rateL+rateR+rateU+rateD;
		// With every weight at zero no side can be drawn, so the attack stops here.
		if( sum == 0 )
		{
			if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
			SetNotCollision2D(false);
			m_ActionRunning = false;
			yield break;
		}
		
		// Zeroes the weight of the side used last time, so the same side is not drawn twice in a
		// row while another side has weight.
		switch( m_WindSide )
		{
		case 0: rateD = 0; break;
		case 1: rateL = 0; break;
		case 2: rateU = 0; break;
		case 3: rateR = 0; break;
		default: break;
		}
		sum = rateL+rateR+rateU+rateD;
		// A sum of 0 here means only the excluded side had weight, so m_WindSide stays as it was:
		// with only D weighted and a previous side of 0, the side stays 0.
		if( sum != 0 )
		{
			// With fallback weights and a previous side of 0, D is zeroed and the sum is 90; r =
			// 85 passes L (45 left), passes R (5 left), and 5 < 10 picks side 2.
			float r = UnityEngine.Random.Range(0,sum);
			if( r < rateL ){ m_WindSide = 1; }
			else
			{
				r-=rateL;
				if( r < rateR ){ m_WindSide = 3; }
				else
				{
					r-=rateR;
					if( r < rateU ){ m_WindSide = 2; }
					else
					{ m_WindSide = 0; }
				}
			}
		}
		
		StartCoroutine(ActionTypeAtkC1());
		
		PlayAudio(SE_MAGIC_CAST,null);
		float time1 = ATK_C_WAIT1;
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				yield break;
			}
		}
		
		time1 = ATK_C_WAIT2;
		StartCoroutine(ActionCaption(ATK_C_KEY_WAIT));
		
		PlayAudio(SE_STRONGWIND_LOOP,null);
		
		// The wind effect is parented to the camera's parent so it moves with the view.
		Transform targetTrans = cChaseCamera.StandCamera.transform.parent ;
		if( m_wind_00Org != null )
		{
			m_WindObj = Instantiate(m_wind_00Org,targetTrans.position,targetTrans.rotation) as GameObject;
			m_WindObj.transform.parent = targetTrans;
			m_WindObj.transform.localRotation = Quaternion.Euler(0,90f*m_WindSide,0);
		}
		// X speed is measured in lanes, and Z speed is ATK_C_WIND_Z_SCALE*windSpeed/0.3, about
		// 8.33 with fallback values.
		float speedX = windSpeed/m_MakeMap.GetLaneSize();
		float speedZ = ATK_C_WIND_Z_SCALE*windSpeed/0.3f;
		switch( m_WindSide )
		{
		case 0: m_MakeMap.ChasePlayer.WindZ = -speedZ; break;
		case 1: m_MakeMap.ChasePlayer.WindX = -speedX; break;
		case 2: m_MakeMap.ChasePlayer.WindZ =  speedZ; break;
		case 3: m_MakeMap.ChasePlayer.WindX =  speedX; break;
		default: break;
		}
		// The wind stays on when this attack ends; StopWind at the start of its next run removes
		// it.
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				yield break;
			}
		}
		
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	// Type_NA
	IEnumerator			ActionTypeNAtkA1() {
		int[] tbl = new int[10];
		yield return 0;
		m_MakeMap.GetBoss().SetCollision2D(false);
		for( int i = 0; i < ATK_NA_SERVANT_NUM; i++ )
		{
			cChaseEnemy033 enemy = new cChaseEnemy033(m_MakeMap.gameObject);
			if( enemy != null )
			{
				// The servant's start distance is the boss's Z relative to the player, times 0.3
				// and times 10.
				tbl[0] 		= (int)((m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ())*0.3f*10);
				tbl[1] 		= (int)(ATK_NA_SERVANT_SPEED*10f);
				tbl[2] 		= (int)(ATK_NA_SERVANT_TIME1*100);
				tbl[3] 		= (int)(ATK_NA_SERVANT_TIME2*100);
				tbl[4] 		= (int)(ATK_NA_SERVANT_BULLET_SCALE*10);
				tbl[5] 		= (int)(ATK_NA_SERVANT_TIME3*100);
				// X passed as (m_X + 2) * 10, so m_X = 0 gives 20.
				GameObject obj = enemy.EntryEnemy(m_MakeMap.transform,ATK_NA_SERVANT_KIND ,(int)((m_X + 2f)*10),false,0,tbl);
				if( obj == null )
				{
					enemy = null;
				}
				else
				{
					m_MakeMap.AddChaseEnemies(enemy);
					enemy.SetupAttribute(cChaseItem.eItemKind.NONE,33);
				}
			}
			yield return new WaitForSeconds(ATK_NA_SERVANT_INT);
		}
		m_MakeMap.GetBoss().SetCollision2D(true);
	}
	IEnumerator			ActionTypeNAtkA2(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(ATK_NA_TUTORIAL_MARK,m_MakeMap.m_IsTutorial);
	}
	/// <summary>
	/// Starts the servant spawn once, when the clock passes ATK_NA_EF_WAIT.
	/// </summary>
	void 				CheckAtkNA(ref float curTime,float deltaTime)
	{
		float newTime = curTime + deltaTime;
		if( curTime < ATK_NA_EF_WAIT && newTime >= ATK_NA_EF_WAIT )
		{
			StartCoroutine(ActionTypeNAtkA1());
		}
		curTime = newTime;
	}
	/// <summary>
	/// Servant attack: BOSSVAR_003..009 fill the servant fields, and a BOSSVAR_003 of zero or less
	/// replaces all seven with the fallback set.
	/// </summary>
	protected override IEnumerator
			ActionTypeNAtkA() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		float v003 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_003 );
		int   v004 = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_004 );
		float v005 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_005 );
		float v006 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_006 );
		float v007 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_007 );
		float v008 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_008 );
		float v009 = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_009 );
		if( v003 <= 0 )
		{
			v003 = 0.7f;
			v004 = 3;
			v005 = 2;
			v006 = 1;
			v007 = 5;
			v008 = 1;
			v009 = 3;
		}
		ATK_NA_SERVANT_INT    = v003;
		ATK_NA_SERVANT_NUM    = v004;
		ATK_NA_SERVANT_SPEED  = v005;
		ATK_NA_SERVANT_TIME1  = v006;
		ATK_NA_SERVANT_TIME2  = v007;
		ATK_NA_SERVANT_BULLET_SCALE  = v008;
		ATK_NA_SERVANT_TIME3  = v009;
		
		float Z0 =  m_Z;
		yield return StartCoroutine(ActionMoveZ0(ATK_NA_POS_Z1,1f));
		
		float curTime = 0;
		float time1 = ATK_NA_WAIT1;
		float oldX = m_X;
		// oldZ is a distance ahead of the player, so the ease moves that distance toward
		// ATK_NA_POS_Z2 while the player moves.
		float oldZ = m_Z - m_MakeMap.GetPlayerOffset() + m_MakeMap.GetBossZ();
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		m_Anim.SetTrigger(STATE_ATTACK004);
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NA_WAIT1-time1)/ATK_NA_WAIT1);
			CheckAtkNA(ref curTime,Time.deltaTime);
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() +  ease.Invoke(oldZ,ATK_NA_POS_Z2 - oldZ,rate,1f) - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				yield break;
			}
		}
		
		StartCoroutine(ActionTypeNAtkA2(ATK_NA_TUTORIAL));
		// The second phase lasts long enough to cover the servant timings: 4 + 1 + 5 + 3 = 13 s
		// with fallback values, and it does not reposition the boss.
		time1 = ATK_NA_WAIT2 + ATK_NA_SERVANT_TIME1 + ATK_NA_SERVANT_TIME2 + ATK_NA_SERVANT_TIME3;
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			CheckAtkNA(ref curTime,Time.deltaTime);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				yield break;
			}
		}
		
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	// Type_NB
	IEnumerator			ActionTypeNAtkB2(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(ATK_NB_TUTORIAL_MARK,m_MakeMap.m_IsTutorial);
	}
	/// <summary>
	/// Fires one ring at ringSpeed = ATK_NB_RING_SPEED0 * ATK_NB_RING_SPEED, and the guide delay
	/// and the judgement delay are both divided by it. With defaults the speed is 1, the guide
	/// shows after (1.8-1.55)/1 = 0.25 s and the judgement comes after 2 s. At ATK_NB_RING_SPEED 10
	/// the judgement comes after 1 s.
	/// </summary>
	IEnumerator			ActionTypeNAtkB1() {
		float ringSpeed = ATK_NB_RING_SPEED0 * ATK_NB_RING_SPEED;
		m_DistanceMin = LARGE_NUM;
		float sx = m_MakeMap.GetLaneSize();
		float sz = 0.3f;
		StartCoroutine(ActionTypeNAtkB2((ATK_NB_TUTORIAL-ATK_NB_EF_WAIT)/ringSpeed));
		cChaseBullet0312 enemy = new cChaseBullet0312(m_MakeMap.gameObject);
		if( enemy != null )
		{
			enemy.COLLISION_SCALE = ATK_NB_COLLISION_SCALE;
			enemy.COLLISION_RADIUS = ATK_NB_COLLISION_RADIUS;
			GameObject objX = enemy.EntryDirect( 
				m_MakeMap.gameObject.transform,
				m_X,m_Y,m_MakeMap.GetBossZ() + m_Z, ringSpeed);
			// The bullet is added below only if it spawned.
			if( objX == null )
			{
				enemy = null;
			}
			else
			{
				PlayAudio(SE_SHOCKWAVE,null);
				m_MakeMap.AddBullets(enemy);
			}
		}
		
		yield return new WaitForSeconds(ATK_NB_JUDGE_TIME/ringSpeed);
		// Same judgement as the pillar, against ATK_NB_COOL.
		if( m_DistanceMin > ATK_NB_COOL )
		{
			m_MakeMap.incNiceDodgeCount(false,false);
		}
		else
		if( m_DistanceMin > 0 )
		{
			m_MakeMap.incNiceDodgeCount(true,false);
		}
	}
	/// <summary>
	/// Starts the ring once, when the clock passes ATK_NB_EF_WAIT.
	/// </summary>
	void 				CheckAtkNB(ref float curTime,float deltaTime)
	{
		float newTime = curTime + deltaTime;
		if( curTime < ATK_NB_EF_WAIT && newTime >= ATK_NB_EF_WAIT )
		{
			StartCoroutine(ActionTypeNAtkB1());
		}
		curTime = newTime;
	}
	/// <summary>
	/// Ring attack: a BOSSVAR_010 of zero or less replaces both the ring speed and the slowdown
	/// time, which are then clamped to 0.1..20 and 0.01..10.
	/// </summary>
	protected override IEnumerator
			ActionTypeNAtkB() {
		// 通常攻撃
		float ringSpeed = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_010 );
		float ringSlow  = m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSSVAR_011 );
		if( ringSpeed <= 0 )
		{
			ringSpeed = 5;
			ringSlow  = 3;
		}
		ATK_NB_RING_SPEED = Mathf.Clamp(ringSpeed,0.1f,20);
		ATK_NB_SLOWDOWN_TIME = Mathf.Clamp(ringSlow,0.01f,10);
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ0(ATK_NB_POS_Z,1f));
		m_Anim.SetTrigger(STATE_ATTACK007);
		float oldX = m_X;
		float oldZ = m_Z;
		float curtime = 0;
		// With defaults the first phase lasts 3/5 = 0.6 s and the slowdown 3 s; the clock carries
		// across both, so the ring at 1.55 s fires during the slowdown.
		float time1 = ATK_NB_WAIT1/ATK_NB_RING_SPEED;
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			CheckAtkNB(ref curtime,Time.deltaTime);
			
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				yield break;
			}
		}
		time1 = ATK_NB_SLOWDOWN_TIME;
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			CheckAtkNB(ref curtime,Time.deltaTime);
			
			m_X = oldX;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				yield break;
			}
		}
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	/// <summary>
	/// Update runs the base first, then counts down m_AimWait. It snaps the yaw to 0 when
	/// m_AimBaseRate is 0 or the enemy HP is 0; otherwise, while m_AimRate is above zero, it turns
	/// toward the player.
	/// </summary>
	public override void Update () {
		base.Update();
		if( m_MakeMap == null ) return;
		if( m_AimWait > 0 )
		{
			m_AimWait -= Time.deltaTime;
			return;
		}
		if( m_AimBaseRate == 0 || cBattleParam.instance.enemy.hp == 0 )
		{
			m_LastYdeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0,0,0);
		}
		else
		if( m_AimRate > 0 )
		{
			Vector3 pl = m_MakeMap.GetPlayer().transform.position;
			// Puts the player in the control object's parent space; a player straight along -Z
			// gives 0, and (1,0,-1) gives atan2(1,1) = 45, negated and scaled by 0.7 to -31.5.
			Vector3 pi = m_ControlObject.transform.parent.InverseTransformPoint(pl);
			float wdeg = -Mathf.Atan2(pi.x,-pi.z)*Mathf.Rad2Deg*AIM_RATE;
			// Unwraps the target to within 180 degrees of the current yaw so the lerp turns the
			// short way.
			if( wdeg > m_LastYdeg + 180f ) wdeg -= 360f;
			else
			if( wdeg < m_LastYdeg - 180f ) wdeg += 360f;
			// Smoothing factor 15*deltaTime, clamped to 1 and scaled by m_AimRate, is 0.25 per
			// frame at 60 fps.
			wdeg = Mathf.Lerp(m_LastYdeg,wdeg,Mathf.Clamp01(15f*Time.deltaTime)*m_AimRate);
			// Wraps back into -180..180 so m_LastYdeg stays in range for the next frame's unwrap.
			if( wdeg > 180f ) wdeg -= 360f;
			else
			if( wdeg< -180f ) wdeg += 360f;
			m_LastYdeg = wdeg;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0,wdeg,0);
		}
	}
	/// <summary>
	/// Death: it holds the boss at m_LastZ, adds the shared fade effect to the control object,
	/// plays its Eff_EnemyFade2 components in reverse and runs for 10 seconds before releasing the
	/// action.
	/// </summary>
	protected override IEnumerator
			ActionTypeDead() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;

		MoveZ(m_LastZ,0.5f);
		yield return 0;
		if( cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null )
		{
			GameObject obj = Instantiate(cBossBehaviour.m_FadeInM_00Org,m_ControlObject.transform.position,m_ControlObject.transform.rotation) as GameObject;
			obj.transform.parent = m_ControlObject.transform;
		}
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach( Eff_EnemyFade2 ef in efs )
		{
			ef.reverse = true;
			ef.m_DoStart = true;
		}
		

		float time1 = 10f;
		while( time1>0 ) {
			time1 -= Time.deltaTime;
			MoveZ(m_LastZ,0.5f);
			yield return 0;
		}
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}
}
