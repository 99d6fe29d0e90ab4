/*
 * Runs a chase-mode boss's three attacks, its damage reactions and its death as coroutines on top
 * of cBossBehaviour. Effect prefabs and six bullet classes are static and shared by every
 * instance. preload loads them once behind m_Loaded, and the static unload releases them. Each
 * attack coroutine sets m_ActionRunning and waits through ActionWaitZ. It then turns off 2D
 * collision, moves to a Z offset ahead of the player and sets m_X/m_Z every frame while its timers
 * run down. Along the way it spawns muzzle effects and a bullet registered with m_MakeMap. Update
 * attaches a tire-smoke effect that the attacks switch on and off through SetTireSmoke.
 */
using UnityEngine;
using System.Collections;

using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.Sys;
using Rebirth1.GM;

public class cBoss006Behaviour : cBossBehaviour
{
	/// <summary>
	/// Folder prefix joined with each prefab file name in preload.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss003_Type001/";
	
	/// <summary>
	/// Animator bool parameters that start each attack; STATE_ATTACK001DIR is a float parameter fed
	/// the smoothed aim angle during ActionTypeAtkA.
	/// </summary>
	public string STATE_ATTACK001 = "attack001";
	public string STATE_ATTACK001DIR = "Direction";
	public string STATE_ATTACK002 = "attack002";
	public string STATE_ATTACK003 = "attack003";

	/// <summary>
	/// Damage and death bools are set in ExecDamage; the damage side depends on where the player
	/// stands relative to the boss.
	/// </summary>
	public string STATE_DAMAGE_L = "damage_left";
	public string STATE_DAMAGE_R = "damage_right";
	public string STATE_DEATH = "death";
	/// <summary>
	/// Handed to the base class as TR_RESTART_ENEMY in Start.
	/// </summary>
	public string STATE_RESTART = "chase_restart_enemy";
	
	//---
	
	public AudioClip[] m_AudioClip;
	
	public float WALL_ATTACK_RADIUS = 1;

	public float WALL_ATTACK_LIMIT = 0;

	/// <summary>
	/// Wait passed to ActionWaitZ at the start of every attack coroutine.
	/// </summary>
	public float ACTION_WAIT = 0.5f;

	/// <summary>
	/// Attack A timing: WAIT1 is the approach-and-aim phase, WAIT2 the hold before firing, and
	/// SIGNAL_TIME the elapsed seconds at which the signal effect appears; POS_Z is the offset
	/// ahead of the player offset.
	/// </summary>
	public float ATK_A_WAIT1 = 2f;
	public float ATK_A_WAIT2 = 0.5f;
	public float ATK_A_SIGNAL_TIME = 1.5f;
	public float ATK_A_POS_Z = 70;

	/// <summary>
	/// Attack B phases: slide to X 0, hold after the support launch, then hold after the animation
	/// bool is cleared.
	/// </summary>
	public float ATK_B_WAIT1 = 1f;
	public float ATK_B_WAIT2 = 1f;
	public float ATK_B_WAIT3 = 4f;

	public float ATK_B_MUZZLE_SCALE = 0.1f;
	public float ATK_B_POS_Z = 70;

	/// <summary>
	/// Lifetime given to the cChaseBullet0053 support bullet.
	/// </summary>
	public float ATK_B_SUPPORT_LIFE = 2.5f;
		
	/// <summary>
	/// Near attack phases; POS_Z is where the boss stands, POS_Z2 is the target Z passed to the
	/// bullet, and TOP_Y/LIFE values are copied onto cChaseBullet0055.
	/// </summary>
	public float ATK_NA_WAIT1 = 0.5f;
	public float ATK_NA_WAIT2 = 0.1f;
	public float ATK_NA_WAIT3 = 5f;
	public float ATK_NA_POS_Z = 20;
	public float ATK_NA_POS_Z2 = 70;
	public float ATK_NA_BULLET_LIFE1 = 1f;
	public float ATK_NA_BULLET_LIFE2 = 1.5f;
	public float ATK_NA_BULLET_TOP_Y = 6;

	private const float ATK_B_WAIT_ADD1 = 0.3f;
	private const float ATK_B_WAIT_ADD2 = 0.3f;

	private const float ATK_B_MOVE_SPEED_X1 = 7;
	private const float ATK_B_MOVE_SPEED_Z1 = 50;
	private const float ATK_B_MOVE_SPEED_Z2 = 200;
	
	private const float ATK_B_ATTACK_WALL = 2.7f;
	
	/// <summary>
	/// m_Angle2 is the raw per-frame aim toward the player; m_Angle1 is its smoothed value sent to
	/// the animator.
	/// </summary>
	private float m_Angle1 = 0;
	private float m_Angle2 = 0;

	/// <summary>
	/// Per-instance tire smoke, created lazily in Update and toggled by SetTireSmoke.
	/// </summary>
	private GameObject m_TireSmokeObj = null;
	
	/// <summary>
	/// Prefab originals shared by all instances, filled by preload and cleared by unload.
	/// </summary>
	private static GameObject m_TireSmoke_00Org = null;
	private static GameObject m_TireTurnSmoke_00Org = null;
	private static GameObject m_MuzzleSmoke_00Org = null;
	private static GameObject m_SupportMachine_MuzzleSmoke_00Org = null;
	private static GameObject m_Signal_00Org = null;
	
	private static bool m_Loaded = false;
		
	/// <summary>
	/// Boss control object whose transform is the frame for bullet spawn points and the parent for
	/// the death fade effect.
	/// </summary>
	private GameObject m_ControlObject = null;
	
	/// <summary>
	/// Z captured at defeat so ActionTypeDead can hold the boss there.
	/// </summary>
	private float m_LastZ = 0;

	private string m_oldName;
	private int m_oldLayer;

	/// <summary>
	/// A zero result from ExecDamage1st is treated as defeat, and any other result plays a hit
	/// reaction. overkillValue is filled by reference and passed on to the base. Damage of zero or
	/// less skips both branches, but the HP bar is still refreshed and the base still runs.
	/// </summary>
	public override void ExecDamage(long damageValue,int flag)
	{
		// ダメージ計算
		long overkillValue = 0;
		long result = ExecDamage1st(damageValue,ref overkillValue);
		
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp,cBattleParam.instance.enemy.hpMax);

		if(damageValue <= 0){
		}else if(result == 0){
			// やられアニメ
			if(IsActionMove()){
				m_Anim.SetBool(STATE_DEATH,true);
			}
			
			// Clears lock-on flags and disables the collider on every child collision part so the
			// defeated boss takes no further hits.
			cChaseCollision[] ch = GetComponentsInChildren< cChaseCollision >();
			foreach(cChaseCollision col in ch){
				col.m_LockOn = false;
				col.m_LockOnNext = false;
				Collider c = col.gameObject.GetComponent<Collider>();
				if(c){
					c.enabled = false;
				}
			}
			
			// User[NGUI] Messageは無し
			m_LastZ = m_Z;
			
			ChaseEnemy.Move2D.SetDirection(0,0);
			
			// Queued before ExecDead so the next action is already the dead action.
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();

		}else{
			if(IsActionMove()){
				// Player to the left of the boss gives the right-side animation; e.g. player X -1,
				// boss X 0.5 picks STATE_DAMAGE_R.
				if(m_MakeMap.GetPlayerX() < m_X){
					m_Anim.SetBool(STATE_DAMAGE_R,true);
				}else{
					m_Anim.SetBool(STATE_DAMAGE_L,true);
				}
			}
			
			ChaseEnemy.Move2D.SetDirection(0,0);
		}
		
		base.ExecDamage(overkillValue,flag);
	}
	
	/// <summary>
	/// Returning without a map leaves m_Loaded false, so a later call with a map still loads
	/// everything.
	/// </summary>
	public override void preload(){

		if(m_MakeMap == null){
			return;
		}

		if(m_Loaded == false){
			m_MuzzleSmoke_00Org = cResources.Load(EFFPATH + "Eff_Boss003_Type001_MuzzleSmoke_00.prefab",typeof(GameObject)) as GameObject;
			m_SupportMachine_MuzzleSmoke_00Org = cResources.Load(EFFPATH + "Eff_Boss003_Type001_SupportMachine_MuzzleSmoke_00.prefab",typeof(GameObject)) as GameObject;
			m_TireSmoke_00Org = cResources.Load(EFFPATH + "Eff_Boss003_Type001_TireSmoke_00.prefab",typeof(GameObject)) as GameObject;
			m_TireTurnSmoke_00Org = cResources.Load(EFFPATH + "Eff_Boss003_Type001_TireTurnSmoke_00.prefab",typeof(GameObject)) as GameObject;
			m_Signal_00Org = cResources.Load(EFFPATH + "Eff_Boss003_Type001_Explosives_Signal_00.prefab",typeof(GameObject)) as GameObject;

			cChaseBullet0051.preload();
			cChaseBullet0052.preload();
			cChaseBullet0053.preload();
			cChaseBullet0054.preload();
			cChaseBullet0055.preload();
			cChaseBullet0056.preload();

			m_Loaded = true;
		}
	}

	/// <summary>
	/// Resetting m_Loaded lets the next preload reload the prefabs and bullet resources.
	/// </summary>
	public static void unload(){
		m_MuzzleSmoke_00Org = null;
		m_SupportMachine_MuzzleSmoke_00Org = null;
		m_TireSmoke_00Org = null;
		m_TireTurnSmoke_00Org = null;
		m_Signal_00Org = null;
		
		cChaseBullet0051.unload();
		cChaseBullet0052.unload();
		cChaseBullet0053.unload();
		cChaseBullet0054.unload();
		cChaseBullet0055.unload();
		cChaseBullet0056.unload();
		
		m_Loaded = false;
	}

	// Use this for initialization
	public override void Start()
	{
		// Loads resources before base.Start and before Update can look for the tire-smoke prefab.
		preload();
			
		m_XMax = 2;
		
		m_XSpeed = 2;

		// 動く床上のアクション用に初期化
		m_ActionRunning = false;

		// Animationオブジェクトを取得
		m_Anim = GetComponentInChildren<Animator>();

		// Assigned before base.Start runs.
		TR_RESTART_ENEMY = STATE_RESTART;

		//---

		base.Start();
		
		// マイフレーム取得は負荷高いのでここで１回取る
		if(m_MakeMap != null){
			// When there is no map the control object stays null, which also stops Update from
			// creating tire smoke.
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}
		
		IllSize = 1;
	}
	
	/// <summary>
	/// Switches emission on every particle system under the tire smoke; does nothing until Update
	/// has created it.
	/// </summary>
	void SetTireSmoke(bool val)
	{
		if(m_TireSmokeObj == null){
			return;
		}
		
		ParticleSystem[] ps = m_TireSmokeObj.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem p in ps){
			p.enableEmission = val;
		}
	}

	/// <summary>
	/// Spawns the signal once, on the frame where curTime crosses ATK_A_SIGNAL_TIME. e.g. curTime
	/// 1.4 plus delta 0.2 reaches 1.6 and crosses 1.5, but the next frame starts at 1.6, which is
	/// not below 1.5, so it never repeats.
	/// </summary>
	void CheckAtkA(ref float curTime,float deltaTime)
	{
		if((curTime < ATK_A_SIGNAL_TIME)&&(curTime + deltaTime >= ATK_A_SIGNAL_TIME)){
			GameObject batteryB = ((cChaseBoss006)ChaseEnemy).m_BatteryBObj;
			GameObject signal = Instantiate(m_Signal_00Org,batteryB.transform.position,batteryB.transform.rotation) as GameObject;
			signal.transform.parent = batteryB.transform;
		}
		
		curTime += deltaTime;
	}
	
	protected override IEnumerator ActionTypeAtkA()
	{
		// アクション中
		m_ActionRunning = true;

		m_Action = eAction.ACTION_ATTACK_A;
		
			yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
			
			SetNotCollision2D(true);
		
			yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z,1));

			m_Anim.SetBool(STATE_ATTACK001,true);
			
			SetTireSmoke(false);
			GameObject TireTurnSmokeObj = null;
			if(m_TireTurnSmoke_00Org != null){
				GameObject shadowObj = ChaseEnemy.GetShadow();
				if(shadowObj != null){
					TireTurnSmokeObj = Instantiate(m_TireTurnSmoke_00Org,shadowObj.transform.position,shadowObj.transform.rotation) as GameObject;
					TireTurnSmokeObj.transform.parent = shadowObj.transform;
					TireTurnSmokeObj.transform.localScale = Vector3.one;
				}
			}
			
			// curTime runs across both wait loops, so the signal time is measured from the start
			// of the aim phase.
			float curTime = 0;
			float time1 = ATK_A_WAIT1;
			float deltaTime = 0;
			
			float oldX = m_X;
			float oldZ = m_Z;
			// Recomputed every frame inside the loop so the target follows the moving player
			// offset.
			float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			
			while(time1 > 0)
			{
				deltaTime = Time.deltaTime;
				
				time1 -= deltaTime;
				
				// Aim is the X gap scaled by 0.25 and clamped; e.g. player X 6 and boss X 2 gives
				// 4 × 0.25 = 1. m_Angle1 then moves 10% toward it each frame.
				m_Angle2 = Mathf.Clamp((m_MakeMap.GetPlayerX() - m_X) * 0.25f,-1,1);
				
				m_Angle1 = m_Angle1 * 0.9f + m_Angle2 * 0.1f;
				
				m_Anim.SetFloat(STATE_ATTACK001DIR,-m_Angle1);
			
				CheckAtkA(ref curTime,deltaTime);
					
				// Rate rises from 0 to 1 as time1 counts down; e.g. time1 0.5 of 2 gives 1 - 0.25
				// = 0.75.
				float rate = Mathf.Clamp01(1 - time1 / ATK_A_WAIT1);
				
				m_X = oldX;
				
				tgtZ = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
				
				m_Z = Mathf.Lerp(oldZ,tgtZ,rate);
				
				ResetCollision2D();
			
				yield return 0;
			}

			Destroy(TireTurnSmokeObj);

			SetTireSmoke(true);
			
			time1 = ATK_A_WAIT2;
			while(time1 > 0)
			{
				deltaTime = Time.deltaTime;
				
				time1 -= deltaTime;
				
				CheckAtkA(ref curTime,deltaTime);

				m_X = oldX;
				
				m_Z = tgtZ;
					
				ResetCollision2D();
			
				yield return 0;
			}

			// bullet発射
			GameObject batteryC = ((cChaseBoss006)ChaseEnemy).m_BatteryCObj;
			GameObject muzzle = Instantiate(m_MuzzleSmoke_00Org,batteryC.transform.position,batteryC.transform.rotation) as GameObject;
			muzzle.transform.parent = batteryC.transform;
			
			cChaseBullet0051 enemy = new cChaseBullet0051(m_MakeMap.gameObject);
			if(enemy != null) {
				// Battery position in control-object space; its z divided by m_ScaleZ is added to
				// the boss's map Z. The transform is then snapped to the battery's world pose.
				Vector3 pos2 = m_ControlObject.transform.InverseTransformPoint(batteryC.transform.position);
				GameObject enemyObj = enemy.EntryDirect(m_MakeMap.gameObject.transform,m_X,pos2.y,m_MakeMap.GetBossZ() + m_Z + (pos2.z / m_ScaleZ),m_MakeMap.GetPlayerX(),m_MakeMap.GetPlayerZ());
				enemyObj.transform.position = batteryC.transform.position;
				enemyObj.transform.rotation = batteryC.transform.rotation;
				m_MakeMap.AddBullets(enemy);
			}
			
			yield return 0;

			// Falls back to a random action only if nothing else was queued during the attack,
			// such as the dead action set by ExecDamage.
			if(m_NextAction == m_Action){
				m_NextAction = eAction.ACTION_RANDOM;
			}
			
			SetNotCollision2D(false);

		// アクション終了
		m_ActionRunning = false;
		
	}
	
	protected override IEnumerator ActionTypeAtkB()
	{
		// アクション中
		m_ActionRunning = true;

		m_Action = eAction.ACTION_ATTACK_B;
		
			yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

			SetNotCollision2D(true);
		
			yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z,1));

			float time1 = ATK_B_WAIT1;
			
			float oldX = m_X;
			float oldZ = m_Z;
			float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
	
			m_Anim.SetBool(STATE_ATTACK002,true);
	
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;
				
				// Rate falls from 1 to 0, so X shrinks toward 0 and Z lerps toward tgtZ; e.g. oldX
				// 1.5 at half time gives X 0.75.
				float rate = time1 / ATK_B_WAIT1;
				if(rate < 0){
					rate = 0;
				}
				m_X = oldX * rate;
				
				tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
				
				m_Z = Mathf.Lerp(tgtZ,oldZ,rate);
				
				ResetCollision2D();
			
				yield return 0;
			}
	
			// bullet発射っぽい動作
			
			Transform bodyTrans = ChaseEnemy.GetEmitter().transform;
			GameObject muzzle = Instantiate(m_SupportMachine_MuzzleSmoke_00Org,bodyTrans.position,bodyTrans.rotation) as GameObject;
			muzzle.transform.parent = bodyTrans;
			muzzle.transform.localPosition = Vector3.zero;
			muzzle.transform.localRotation = Quaternion.identity;
			muzzle.transform.localScale = Vector3.one * ATK_B_MUZZLE_SCALE;

			cChaseBullet0053 enemy = new cChaseBullet0053(m_MakeMap.gameObject);
			if(enemy != null){
				enemy.LIFE_SPAN = ATK_B_SUPPORT_LIFE;
				// Spawned at the boss's current X, which the slide has just brought to 0.
				GameObject enemyObj = enemy.EntryDirect(m_MakeMap.gameObject.transform,m_X,0,m_MakeMap.GetBossZ() + m_Z);
				m_MakeMap.AddBullets(enemy);
			}
			
			// Smoke stays off for both hold phases and comes back once they end.
			SetTireSmoke(false);
			
			time1 = ATK_B_WAIT2;
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;
				
				m_X = 0;
				m_Z = tgtZ;
					
				ResetCollision2D();
			
				yield return 0;
			}
	
			m_Anim.SetBool(STATE_ATTACK002,false);

			time1 = ATK_B_WAIT3;
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;

				m_X = 0;
				m_Z = tgtZ;
					
				ResetCollision2D();
			
				yield return 0;
			}
			SetTireSmoke(true);
			
			yield return 0;
			
			if(m_NextAction == m_Action){
				m_NextAction = eAction.ACTION_RANDOM;
			}
			
			SetNotCollision2D(false);

		// アクション終了
		m_ActionRunning = false;		
	}
	
	protected override IEnumerator ActionTypeNAtkA()
	{
		// アクション中
		m_ActionRunning = true;

		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		
			yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
			
			SetNotCollision2D(true);
		
			yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z,1));

			float time1 = ATK_NA_WAIT1;
			
			float oldX = m_X;
			float oldZ = m_Z;
			float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
			
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;
			
				// Rate rises from 0 to 1 over ATK_NA_WAIT1, clamped once time1 goes negative.
				float rate = Mathf.Clamp01((ATK_NA_WAIT1 - time1) / ATK_NA_WAIT1);

				m_X = oldX;
				
				tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z - m_MakeMap.GetBossZ();
				
				m_Z = Mathf.Lerp(oldZ,tgtZ,rate);

				ResetCollision2D();
			
				yield return 0;
			}
			
			time1 = ATK_NA_WAIT2;
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;
					
				m_X = oldX;
				
				m_Z = tgtZ;

				ResetCollision2D();
			
				yield return 0;
			}

			// bullet発射
			GameObject batteryC = ((cChaseBoss006)ChaseEnemy).m_BatteryCObj;
			GameObject muzzle = Instantiate(m_MuzzleSmoke_00Org,batteryC.transform.position,batteryC.transform.rotation) as GameObject;
			muzzle.transform.parent = batteryC.transform;
			
			cChaseBullet0055 enemy = new cChaseBullet0055(m_MakeMap.gameObject);
			if(enemy != null) {
				enemy.TOP_Y = ATK_NA_BULLET_TOP_Y;
				enemy.LIFE_SPAN1 = ATK_NA_BULLET_LIFE1;
				enemy.LIFE_SPAN2 = ATK_NA_BULLET_LIFE2;
				Vector3 pos2 = m_ControlObject.transform.InverseTransformPoint(batteryC.transform.position);
				// Aimed at X 0 and ATK_NA_POS_Z2 rather than at the player's position.
				GameObject enemyObj = enemy.EntryDirect(m_MakeMap.gameObject.transform,m_X,pos2.y,m_MakeMap.GetBossZ() + m_Z + (pos2.z / m_ScaleZ),0,ATK_NA_POS_Z2);
				enemyObj.transform.position = batteryC.transform.position;
				enemyObj.transform.rotation = batteryC.transform.rotation;
				m_MakeMap.AddBullets(enemy);
			}
			
			time1 = ATK_NA_WAIT3;
			while(time1 > 0)
			{
				time1 -= Time.deltaTime;
					
				m_X = oldX;
				
				m_Z = tgtZ;

				ResetCollision2D();
			
				yield return 0;
			}

			SetNotCollision2D(false);

			if(m_NextAction == m_Action){
				m_NextAction = eAction.ACTION_RANDOM;
			}

		// アクション終了
		m_ActionRunning = false;
		
	}
	
	protected override IEnumerator ActionTypeDead()
	{
		// 死にモード
		Logger.info("=========== Action Dead");

		// アクション中
		m_ActionRunning = true;

		m_Action = eAction.ACTION_DEAD;
		
			// Called before the first yield and again every frame for ten seconds, keeping the
			// boss pulled toward m_LastZ.
			MoveZ(m_LastZ,0.5f);
			
			// 最初は即返す
			yield return 0;
			
			// フェードインで消す
			if(m_FadeInL_00Org != null && m_ControlObject != null){
				// Fade effect is parented to the control object so it follows the boss.
				GameObject fadeInObj = Instantiate(m_FadeInM_00Org,m_ControlObject.transform.position,m_ControlObject.transform.rotation) as GameObject;
				fadeInObj.transform.parent = m_ControlObject.transform;
			}
			
			float time1 = 10;
			while(time1 > 0){
				time1 -= Time.deltaTime;
	
				MoveZ(m_LastZ,0.5f);

				yield return 0;
			}
			
			if(m_NextAction == m_Action){
				m_NextAction = eAction.ACTION_RANDOM;
			}
		
		// アクション終了
		m_ActionRunning = false;		
		
	}
	
	// Update is called once per frame
	public override void Update()
	{
		// Base update runs first; tire smoke creation is retried each frame until the prefab, the
		// control object and the shadow object all exist.
		base.Update();
		
		// Machine
		// 生成
		if(m_TireSmokeObj == null && m_TireSmoke_00Org != null && m_ControlObject != null){
			// 左タイヤにくっつけて
			GameObject leftTrans = ((cChaseBoss006)ChaseEnemy).m_ShadowBObj;
			if(leftTrans != null){
				m_TireSmokeObj = Instantiate(m_TireSmoke_00Org,leftTrans.transform.position,leftTrans.transform.rotation) as GameObject;
				m_TireSmokeObj.transform.parent = leftTrans.transform;
				m_TireSmokeObj.transform.localScale = Vector3.one;
			}
		}
	}

	/// <summary>
	/// Sequential identifiers numbered from 0 through 5.
	/// </summary>
	public enum eACID
	{
		SE_MISSILE = 0,
		SE_MISSILE_HIT,
		SE_SUPPORT_FLY_LOOP,
		SE_ENGINE,
		SE_BOMB,
		SWORD_HIT,
	}
}
