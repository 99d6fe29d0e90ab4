/*
 * Drives one boss enemy in a chase stage: it loads shared effect prefabs and bullet types once,
 * runs four timed attack coroutines plus a death coroutine, and reacts to hits. Each attack
 * coroutine follows the same outline. It marks the action as running, waits, turns off push-out
 * collision and moves to a Z offset. It then runs frame loops that pin m_X/m_Z and check for death
 * every frame, spawns a bullet and effects, hands control back by setting ACTION_RANDOM, and
 * restores collision. ExecDamage can change m_NextAction to ACTION_DEAD, which makes any running
 * loop exit on its next death check. Update creates the tire-smoke object lazily, and SetTireSmoke
 * switches its emission during and after attacks.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class cBoss005Behaviour : cBossBehaviour {
	public const string EFFPATH  = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss003_Type001/";

	public string STATE_ATTACK001    = "attack001";
	public string STATE_ATTACK001DIR = "Direction";
	public string STATE_DAMAGE_L	 = "damage_left";
	public string STATE_DAMAGE_R 	 = "damage_right";
	public string STATE_DEATH 		 = "death";
	public string STATE_RESTART 	 = "chase_restart_enemy";
	public string STATE_ATTACK003    = "attack003";
	
	public string SE_ENGINE_LOOP        = "se_chase_tank_engine_loop";
	public string SE_FIRE_LOOP			= "se_chase_tank_fire_loop";
	public string SE_MISSILE_HIT		= "se_chase_tank_hit";
	public string SE_SUPPORT_TAKEOFF    = "se_chase_tank_support_takeoff";
	public string SE_SUPPORT_FLY_LOOP   = "se_chase_tank_support_fly_loop";
	public string SE_SUPPORT_LASER_LOOP = "se_chase_tank_support_laser_loop";

	public string SE_SWORD_HIT		= "se_sword_hit_02";
	
	public float WALL_ATTACK_RADIUS=1f;
	public float WALL_ATTACK_LIMIT;
	const float ATK_B_WAIT_ADD1				= 0.3f;
	const float ATK_B_WAIT_ADD2				= 0.3f;
	const float ATK_B_MOVE_SPEED_X1		= 7f;
	const float ATK_B_MOVE_SPEED_Z1 		= 50f;
	const float ATK_B_MOVE_SPEED_Z2 		= 200f;
	const float ATK_B_ATTACK_WALL 		= 2.7f;
	// ---------------------------------
	const float ATK_NB_WAIT_ADD1 		= 0.3f;
	const float ATK_NB_WAIT_ADD2 		= 0.3f;
	const float ATK_NB_MOVE_SPEED_X1 	= 7f;
	const float ATK_NB_MOVE_SPEED_Z1 	= 50f;
	const float ATK_NB_MOVE_SPEED_Z2 	= 200f;
	const float ATK_NB_ATTACK_WALL 		= 2.7f;

	public float	ACTION_WAIT				= 0.5f;

	public float 	ATK_A_KEY_WAIT			= 0.4f;
	public float 	ATK_A_WAIT1				= 2f;
	public float 	ATK_A_WAIT2				= 0.5f;
	public float 	ATK_A_WAIT3				= 2f;
	public float 	ATK_A_BULLET_LIFE1		= 1f;
	public float 	ATK_A_BULLET_LIFE2		= 1.5f;
	public float 	ATK_A_BULLET_TOP_Y		= 6f;
	public float 	ATK_A_SIGNAL_TIME		= 1.5f;
	public float 	ATK_A_POS_Z				= 70f;
	public float 	ATK_A_TUTORIAL			= 0.5f;

	public float 	ATK_B_KEY_WAIT			= 0.4f;
	public float 	ATK_B_WAIT1				= 1f;
	public float 	ATK_B_WAIT2				= 1f;
	public float 	ATK_B_WAIT3				= 4f;
	public float 	ATK_B_MUZZLE_SCALE		= 0.1f;
	public float 	ATK_B_POS_Z				= 70f;
	public float 	ATK_B_SUPPORT_LIFE		= 2.5f;
	public float 	ATK_B_TUTORIAL			= 0.5f;

	public float 	ATK_NA_KEY_WAIT			= 0.4f;
	public float 	ATK_NA_WAIT1			= 0.5f;
	public float 	ATK_NA_WAIT2			= 0.1f;
	public float 	ATK_NA_WAIT3			= 5f;
	public float 	ATK_NA_POS_Z			= 20f;
	public float 	ATK_NA_POS_Z2			= 70f;
	public float 	ATK_NA_BULLET_LIFE1		= 1f;
	public float 	ATK_NA_BULLET_LIFE2		= 1.5f;
	public float 	ATK_NA_BULLET_TOP_Y		= 6f;
	public float 	ATK_NA_TUTORIAL			= 0.5f;

	public float 	ATK_NB_KEY_WAIT			= 0.4f;
	public float 	ATK_NB_WAIT1			= 1f;
	public float 	ATK_NB_WAIT2			= 1f;
	public float 	ATK_NB_WAIT3			= 4f;
	public float 	ATK_NB_MUZZLE_SCALE		= 0.1f;
	public float 	ATK_NB_POS_Z			= 30f;
	public float 	ATK_NB_SUPPORT_POS_Z	= 70f;
	public float	ATK_NB_SUPPORT_WAIT1	= 0.5f;
	public float	ATK_NB_SUPPORT_WAIT2	= 2f;
	public float 	ATK_NB_TUTORIAL			= 0.5f;

	public float	DISTANCE_OFFSET			= 10f;
	/// <summary>
	/// m_Angle2 is the raw barrel angle toward the player, in units of 90 degrees; m_Angle1 is a
	/// smoothed copy that is sent to the animator.
	/// </summary>
	private float	m_Angle1;
	private float	m_Angle2;

	private GameObject m_TireSmokeObj;

	/// <summary>
	/// These prefab originals are static, so every instance of this behaviour shares them; preload
	/// fills them and unload clears them.
	/// </summary>
	static private GameObject m_TireTurnSmoke_00Org=null;
	static private GameObject m_MuzzleSmoke_00Org=null;
	static private GameObject m_SupportMachine_MuzzleSmoke_00Org=null;
	static private GameObject m_Signal_00Org=null;

	/// <summary>
	/// This flag keeps the effect prefabs and bullet preloads to one load for all instances until
	/// unload resets it.
	/// </summary>
	static bool m_Loaded = false;

	private GameObject m_ControlObject;
	/// <summary>
	/// Z position saved at the moment of death; ActionTypeDead keeps moving the boss back to it.
	/// </summary>
	private float m_LastZ;
	static private GameObject m_SeObjOrg;

	/// <summary>
	/// Handles a hit. The HP bar is refreshed on every call. Non-positive damage does nothing more.
	/// Zero remaining HP starts the death sequence. Any other hit plays a hurt animation and stops
	/// movement. All paths end by passing the base damage on to the base class.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long base_damage=0;
		// ExecDamage1st returns the remaining HP and fills base_damage through the ref parameter;
		// that value is what the base class receives at the end.
		long hp=ExecDamage1st(damageValue, ref base_damage);

		m_MakeMap.raceView.SetEnemyHp(Rebirth1.GM.cBattleParam.instance.enemy.hp,Rebirth1.GM.cBattleParam.instance.enemy.hpMax);

     	// The empty branch skips the sound, the animation and the stop, so a zero or negative hit
     	// only refreshes the HP bar and calls the base.
     	if(damageValue<=0){
		}
		// 残りのHPが０ならやられモードへ
		else if(hp==0){
			if(flag==0){
				// 魔法以外はダメージ音を出す
				PlayAudio(SE_SWORD_HIT,null);
			}

			// Turns off lock-on and disables the collider on every cChaseCollision child, so the
			// dying boss can no longer be targeted or hit.
			m_Anim.SetBool(STATE_DEATH,true);
			// ヒットチェックを無効化する
			cChaseCollision[] cols=base.GetComponentsInChildren<cChaseCollision>();
			foreach(var temp in cols){
				temp.m_LockOn=false;
				temp.m_LockOnNext=false;
				Collider collider=temp.gameObject.GetComponent<Collider>();
				if(collider){collider.enabled=false;}
			}

			// Records Z before movement stops, so the death coroutine holds the boss at this
			// depth.
			m_LastZ=m_Z;
			// 動きも止める
			ChaseEnemy.Move2D.SetDirection(0f,0f);

			// 行動切り替えを無効にする
			m_NextAction=eAction.ACTION_DEAD;
			// 殺されたモードへ入る
			ExecDead();
		}else{
			if(flag==0){
				// 魔法以外はダメージ音を出す
				PlayAudio(SE_SWORD_HIT,null);
			}

			// 動きを一旦止める
			if(IsActionMove()){
				// Hurt animation side: with the player at X 0 and the boss at X 1.5, the player is
				// to the left, so damage_right plays. The animation plays only while a move action
				// is active, but movement is stopped in both cases.
				if(m_MakeMap.GetPlayerX()<m_X){
					m_Anim.SetBool(STATE_DAMAGE_R,true);
				}else{
					m_Anim.SetBool(STATE_DAMAGE_L,true);
				}
			}
			ChaseEnemy.Move2D.SetDirection(0f,0f);
		}
		//ダメージ噴射
		base.ExecDamage(base_damage, flag);
	}
	//==========================================================================================
	public override void preload()
	{
		// Without a map the method returns before loading anything, and Start then carries on with
		// whatever static prefabs are already set.
		if(m_MakeMap==null){ return; }

		// The sound prefab is loaded outside the m_Loaded guard, so it is fetched again on every
		// preload call.
		m_SeObjOrg=cResources.Load("Assets/ABResources/Chase/Boss/SE/bo_003001.prefab", typeof(GameObject)) as GameObject;	// ボス３のSEオブジェクト

		// The first instance to get here loads the effects and preloads bullet types 0051 to 0057;
		// later instances skip the block until unload clears the flag.
		if(!m_Loaded){
			m_MuzzleSmoke_00Org			= cResources.Load(EFFPATH+"Eff_Boss003_Type001_MuzzleSmoke_00.prefab", typeof(GameObject)) as GameObject;
			m_SupportMachine_MuzzleSmoke_00Org	= cResources.Load(EFFPATH+"Eff_Boss003_Type001_SupportMachine_MuzzleSmoke_00.prefab", typeof(GameObject)) as GameObject;
			m_TireSmoke_00Org			= cResources.Load(EFFPATH+"Eff_Boss003_Type001_TireSmoke_00.prefab", typeof(GameObject)) as GameObject;
			m_TireTurnSmoke_00Org		= cResources.Load(EFFPATH+"Eff_Boss003_Type001_TireTurnSmoke_00.prefab", typeof(GameObject)) as GameObject;
			m_Signal_00Org				= cResources.Load(EFFPATH+"Eff_Boss003_Type001_Explosives_Signal_00.prefab", typeof(GameObject)) as GameObject;

			cChaseBullet0051.preload();
			cChaseBullet0052.preload();
			cChaseBullet0053.preload();
			cChaseBullet0054.preload();
			cChaseBullet0055.preload();
			cChaseBullet0056.preload();
			cChaseBullet0057.preload();
			
			m_Loaded = true;
		}
	}

	/// <summary>
	/// Static teardown: it clears every shared prefab, unloads the same seven bullet types and
	/// resets m_Loaded, so the next preload loads everything again.
	/// </summary>
	public static void unload()
	{
		m_MuzzleSmoke_00Org			= null;
		m_SupportMachine_MuzzleSmoke_00Org	= null;
		m_TireSmoke_00Org			= null;
		m_TireTurnSmoke_00Org		= null;
		m_Signal_00Org				= null;
		m_SeObjOrg				= null;

		cChaseBullet0051.unload();
		cChaseBullet0052.unload();
		cChaseBullet0053.unload();
		cChaseBullet0054.unload();
		cChaseBullet0055.unload();
		cChaseBullet0056.unload();
		cChaseBullet0057.unload();

		m_Loaded = false;
	}
	
	// Use this for initialization
	public override void Start () {

		// Prefabs must be loaded before base.Start and before the sound object is cloned below.
		preload();

		m_XMax	 = 2.0f;		// 左右の幅は2.0f
		m_XSpeed = 2.0f;		// 歩く速さは2.0f

		// 動いているか
		m_ActionRunning = false;

		// 戦闘開始のアニメーション取得
		m_Anim = base.GetComponentInChildren<Animator>();
	
		// The restart state name is assigned before base.Start runs.
		TR_RESTART_ENEMY = STATE_RESTART;

		base.Start();

		if(m_MakeMap != null){
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}

		if(m_SeObjOrg != null){
			//　ボスが保有するオーディオオブジェクトを複製する
			GameObject newObj=GameObject.Instantiate(m_SeObjOrg, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject;
			// The clone is parented to the boss's parent rather than to the boss, and is handed to
			// the audio clip component as the object it plays through.
			newObj.transform.parent = base.gameObject.transform.parent;	// 自然に壊れない為に、ぶら下げておく

			// オーディオにオブジェクトを引き渡す
			cChaseAudioClip clip=m_SeBody.GetComponent<cChaseAudioClip>();
			if(clip!=null){
				clip.m_ReferAudioObj=newObj;
			}

			//　再生を行う モーションの中にも入れていたが足音がなるため
			PlayAudio(SE_ENGINE_LOOP,null);
		}

		IllSize = 2;

	}

	/// <summary>
	/// Turns emission on or off for every particle system under the tire-smoke object. It does
	/// nothing until Update has created that object.
	/// </summary>
	void SetTireSmoke(bool val)
	{
		if(m_TireSmokeObj == null){ return; }
		ParticleSystem[] emittes = m_TireSmokeObj.GetComponentsInChildren<ParticleSystem>();
		foreach(ParticleSystem temp in emittes){temp.enableEmission = val;}
	}

	/// <summary>
	/// Fires once, on the frame where curTime passes ATK_A_SIGNAL_TIME. Example: with curTime 1.49
	/// and a delta of 0.02, the signal effect spawns on battery B and is parented to it. curTime
	/// always advances by the delta.
	/// </summary>
	void CheckAtkA(ref float curTime,float deltaTime)
	{
		if(curTime < ATK_A_SIGNAL_TIME && curTime+deltaTime >= ATK_A_SIGNAL_TIME){
			GameObject battery=((cChaseBoss005)ChaseEnemy).m_BatteryBObj;
			GameObject obj1=GameObject.Instantiate(m_Signal_00Org,battery.transform.position,battery.transform.rotation) as GameObject;
			obj1.transform.parent = battery.transform;
		}
		curTime += deltaTime;
	}

	/// <summary>
	/// Same edge test as CheckAtkA. It shows the MOVE action guide once, when the running time
	/// passes ATK_A_TUTORIAL.
	/// </summary>
	void CheckAtkA2(ref float curTime,float deltaTime)
	{
		float newTime=curTime+deltaTime;
		if(curTime < ATK_A_TUTORIAL && newTime >= ATK_A_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE,m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}
	
	//------------------------------------------------------------------------
	// アクション A [長い距離を照準を合わせて大砲発射](カウンターアタックは無効)
	//------------------------------------------------------------------------
	protected override IEnumerator ActionTypeAtkA()
	{
		// Long-range cannon attack. The boss backs off to ATK_A_POS_Z and aims at the player for
		// ATK_A_WAIT1 seconds while a marker follows the player. It holds for ATK_A_WAIT2, fires a
		// shell from battery C at the marker's last position, then holds for ATK_A_WAIT3.
		m_ActionRunning=true;
		m_Action=eAction.ACTION_ATTACK_A;

		// 少し待つ
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// 押し退けを無効にする
		SetNotCollision2D(true);
    
		// 後ろへ下がる
		yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z,1f));

		// アニメーション開始
		m_Anim.SetBool(STATE_ATTACK001,true);

		// やっぱキャタピラのほうは止める
		SetTireSmoke(false);

		// キャタピラを止める時に大量に煙を撒く
		GameObject TireTurnSmokeObj = null;
		// A one-off burst of smoke is parented to the shadow and is destroyed when the aiming loop
		// ends.
		if(m_TireTurnSmoke_00Org!=null){
			GameObject shadowObj=ChaseEnemy.GetShadow();
			if(shadowObj!=null){
				TireTurnSmokeObj=GameObject.Instantiate(m_TireTurnSmoke_00Org,shadowObj.transform.position,shadowObj.transform.rotation) as GameObject;
				TireTurnSmokeObj.transform.parent = shadowObj.transform;
				TireTurnSmokeObj.transform.localScale = Vector3.one;
			}
		}

		float curTime=0f;
		// 次のアクションへ移動するまでの待ち時間
		float time1=this.ATK_A_WAIT1;

		float deltaTime;
    
		float oldX=m_X;
		float oldZ=m_Z;
		// The target Z is relative to the boss. It is the player offset plus the attack distance,
		// minus the boss's map Z, and it is recomputed every frame so it follows the scrolling.
		float tgtZ=m_MakeMap.GetPlayerOffset()+ATK_A_POS_Z-m_MakeMap.GetBossZ();

		// もう少し溜める
		cChaseBullet0057 aim=new cChaseBullet0057(m_MakeMap.gameObject);
		// The marker starts at the player's X/Z. It is updated every aiming frame, and its final
		// m_X/m_Z become the shell's landing point.
		if(aim!=null){
			aim.EntryDirect(m_MakeMap.gameObject.transform,m_MakeMap.GetPlayerX(),0,m_MakeMap.GetPlayerZ());
			m_MakeMap.AddBullets(aim);
		}

		while(time1>0f){
			// フレームのデルタ時間を出す
			deltaTime=Time.deltaTime;
        
			time1-=deltaTime;
        
			// 砲身をプレイヤーの方向へ向ける
			Vector3 p1=m_MakeMap.GetPlayer().transform.position;
			// The player's position is converted into the control object's local space. atan2(x,
			// -z) gives the yaw in degrees: a player directly to the side (x 1, z 0) gives 90, so
			// m_Angle2 is 1.
			Vector3 p2=m_ControlObject.transform.InverseTransformPoint(p1);
			float ydeg=Mathf.Atan2(p2.x,-p2.z)*Mathf.Rad2Deg;
			if(ydeg > 180){ ydeg -= 360; }
			m_Angle2=ydeg/90f;
			// Each frame moves the smoothed angle 10% of the way toward the target. From 0 toward
			// 1 this gives 0.1, then 0.19 and so on, so how fast the barrel swings depends on the
			// frame rate.
			m_Angle1=m_Angle1*0.9f + m_Angle2*0.1f;
			m_Anim.SetFloat(STATE_ATTACK001DIR,-m_Angle1);

			// 合図を出す
			CheckAtkA(ref curTime,deltaTime);

			// マーカーの上へ移動
			float rate = Mathf.Clamp01(1f-time1/ATK_A_WAIT1);
			m_X=oldX;
			tgtZ=m_MakeMap.GetPlayerOffset()+ATK_A_POS_Z-m_MakeMap.GetBossZ();
			// rate goes from 0 to 1 over ATK_A_WAIT1. With WAIT1 2 and time1 1, rate is 0.5, so Z
			// is halfway from the starting Z to the current target.
			m_Z=Mathf.Lerp(oldZ,tgtZ,rate);

			aim.m_X=m_MakeMap.GetPlayerX();
			aim.m_Z=m_MakeMap.GetPlayerZ();

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

		//攻撃前の動き終わり

		GameObject.Destroy(TireTurnSmokeObj);
		// Tire smoke was switched off when the attack animation began and is switched back on
		// here.
		SetTireSmoke(true);

		// 砲撃する前の少し止まる時間
		curTime=0f;
		// curTime restarts for the tutorial guide; the WAIT3 loop then keeps counting from where
		// this loop stops.
		time1=ATK_A_WAIT2;

		while(time1>0f){
			// フレームのデルタ時間を出す
			deltaTime=Time.deltaTime;
        
			time1-=deltaTime;
        
			CheckAtkA2(ref curTime,deltaTime);

			// 前に固定
			m_X=oldX;
			m_Z=tgtZ;
        
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

		// 砲身のマズルフラッシュをつける
		GameObject batteryC=((cChaseBoss005)ChaseEnemy).m_BatteryCObj;
		GameObject obj1=GameObject.Instantiate(m_MuzzleSmoke_00Org, batteryC.transform.position, batteryC.transform.rotation) as GameObject;
		obj1.transform.parent = batteryC.transform;

		//砲弾発射		
		cChaseBullet0051 enemy=new cChaseBullet0051(m_MakeMap.gameObject);
		if(enemy!=null){
			// The battery's local offset in control-object space gives the shell's start height,
			// and its local Z divided by m_ScaleZ is added to the boss's map Z.
			Vector3 p2=m_ControlObject.transform.InverseTransformPoint(batteryC.transform.position);
			enemy.TOP_Y=ATK_A_BULLET_TOP_Y;
			enemy.LIFE_SPAN1=ATK_A_BULLET_LIFE1;
			enemy.LIFE_SPAN2=ATK_A_BULLET_LIFE2;
			GameObject newObj=enemy.EntryDirect(m_MakeMap.gameObject.transform,
												m_X,
												p2.y,
												m_MakeMap.GetBossZ()+m_Z+p2.z/m_ScaleZ,
												aim.m_X,
												aim.m_Z);
			// After registration, the shell's world transform is overwritten with the battery's,
			// so it visually leaves the muzzle.
			newObj.transform.position=batteryC.transform.position;
			newObj.transform.rotation=batteryC.transform.rotation;
			m_MakeMap.AddBullets(enemy);
		}

		// 少しとまってる
		time1=ATK_A_WAIT3;
		while(time1>0f){
			// フレームのデルタ時間を出す
			deltaTime=Time.deltaTime;
        
			time1-=deltaTime;
        
			// curTime carries over from the WAIT2 loop. With WAIT2 0.5 it starts near 0.5, so the
			// signal fires again about 1 second into this hold.
			CheckAtkA(ref curTime,deltaTime);

			// 前に固定
			m_X=oldX;
			m_Z=tgtZ;
        
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

		yield return 0;
		//攻撃後の動き終わり

		if(m_NextAction==m_Action){
			m_NextAction=eAction.ACTION_RANDOM;
		}
		// 押し退けを有効に戻す
		SetNotCollision2D(false);
		m_ActionRunning=false;
	}

	/// <summary>
	/// Shows the SLIDE guide once, when the running time passes ATK_B_TUTORIAL. Both
	/// support-missile attacks call it.
	/// </summary>
	void CheckAtkB(ref float curTime,float deltaTime)
	{
		float newTime=curTime+deltaTime;
		if(curTime < ATK_B_TUTORIAL && newTime >= ATK_B_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE,m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}

	//-----------------------------------------------------------------------
	// 砲撃
	//-----------------------------------------------------------------------
	protected override IEnumerator ActionTypeAtkB()
	{
		// Support-missile attack. Over ATK_B_WAIT1 the boss centres on X and moves to its Z
		// target. It launches missile 0053 from the emitter, then holds at X 0 for ATK_B_WAIT2
		// plus ATK_B_WAIT3 with the tires stopped.
		m_ActionRunning=true;
		m_Action=eAction.ACTION_ATTACK_B;
    
		//ボスフェードイン待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// 押し退けを無効にする
		SetNotCollision2D(true);

		// 後ろへ下がる
		yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z,1f));

		// 次のアクションへ移動するまでの待ち時間
		float time1=ATK_B_WAIT1;

		// 前に移動しながら待つ
		float oldX=m_X;
		float oldZ=m_Z;
		float tgtZ=m_MakeMap.GetPlayerOffset()+ATK_B_POS_Z-m_MakeMap.GetBossZ();
    
		while(time1>0f){
			time1-=Time.deltaTime;
        
			// 位置を戻す
			float rate=time1/ATK_B_WAIT1;
			if(rate<0){rate=0;}
			// rate counts down from 1 to 0, so X shrinks toward 0 and Z slides from the starting Z
			// to the target. With oldX 1.5 at rate 0.5, X is 0.75.
			m_X=oldX*rate;
			tgtZ=m_MakeMap.GetPlayerOffset()+ATK_B_POS_Z-m_MakeMap.GetBossZ();
			m_Z=Mathf.Lerp(tgtZ,oldZ,rate);
        
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

		// 発射口にマズルフラッシュを出す
		Transform bodyTrans=ChaseEnemy.GetEmitter().transform;
		// The muzzle effect is attached at the emitter's origin and scaled by ATK_B_MUZZLE_SCALE.
		GameObject muzzleSmoke=GameObject.Instantiate(m_SupportMachine_MuzzleSmoke_00Org,bodyTrans.position,bodyTrans.rotation) as GameObject;
		muzzleSmoke.transform.parent = bodyTrans;
		muzzleSmoke.transform.localPosition=Vector3.zero;
		muzzleSmoke.transform.localRotation=Quaternion.identity;
		muzzleSmoke.transform.localScale=Vector3.one*ATK_B_MUZZLE_SCALE;


		// ミサイルを生成
		cChaseBullet0053 enemy=new cChaseBullet0053(m_MakeMap.gameObject);
		if(enemy!=null){
			enemy.LIFE_SPAN=ATK_B_SUPPORT_LIFE;
			GameObject newObj=enemy.EntryDirect(m_MakeMap.gameObject.transform,
												m_X,
												0f,
												m_MakeMap.GetBossZ()+m_Z);
			m_MakeMap.AddBullets(enemy);
			PlayAudio(SE_SUPPORT_TAKEOFF,null);
		}
    
		// 足止め
		SetTireSmoke(false);
    
		// 少し止まる
		time1=ATK_B_WAIT2;
    
		// One counter runs across both hold loops, so the guide fires only once across the two.
		float curTime=0f;
		while(time1>0f){
			time1-=Time.deltaTime;
        
			m_X=0f;
			m_Z=tgtZ;
        
			CheckAtkB(ref curTime,Time.deltaTime);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

    	//元の場所に戻る
		time1=ATK_B_WAIT3;
		while(time1>0f){
			time1-=Time.deltaTime;
        
			m_X=0f;
			m_Z=tgtZ;

			CheckAtkB(ref curTime,Time.deltaTime);
        
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}
    
		//キャタピラ復活
		SetTireSmoke(true);

		yield return 0;

		if(m_NextAction==m_Action){
			m_NextAction=eAction.ACTION_RANDOM;
		}
		// 押し退けを有効に戻す
		SetNotCollision2D(false);
		m_ActionRunning=false;
	}

	// --------------------------- 近距離行動 A ---------------------------
	void CheckNAtkA(ref float curTime,float deltaTime)
	{
		// Shows the JUMP guide once, when the running time passes ATK_NA_TUTORIAL.
		float newTime=curTime+deltaTime;
		if(curTime < ATK_NA_TUTORIAL && newTime >= ATK_NA_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP,m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}
	//-----------------------------------------------------------------------
	// プレイヤーが近くにいるとき用の砲撃
	//-----------------------------------------------------------------------
	protected override IEnumerator ActionTypeNAtkA()
	{
		// Close-range shot. The boss moves to ATK_NA_POS_Z, triggers the attack003 animation and
		// closes in over ATK_NA_WAIT1. It pauses for ATK_NA_WAIT2, fires shell 0055 from battery
		// C, then holds for ATK_NA_WAIT3.
		m_ActionRunning=true;
		m_Action=eAction.ACTION_NEAR_ATTACK_A;
    
		//ボスフェードイン待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// 押し退けを無効にする
		SetNotCollision2D(true);

		// 後ろへ下がる
		yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z,1f));

		// アニメーション開始
		m_Anim.SetTrigger(STATE_ATTACK003);
    
		// 次のアクションへ移動するまでの待ち時間
		float time1 = ATK_NA_WAIT1;

		// 前に移動しながら待つ
		float oldX = m_X;
		float oldZ = m_Z;
		float tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z-m_MakeMap.GetBossZ();
    
		while(time1 > 0f){
			time1 -= Time.deltaTime;
        
 			// 位置を戻す
			float rate = Mathf.Clamp01((ATK_NA_WAIT1-time1)/ATK_NA_WAIT1);
			m_X = oldX;
			tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z-m_MakeMap.GetBossZ();
			// rate rises from 0 to 1. With WAIT1 0.5 and time1 0.25 it is 0.5, so Z is halfway to
			// the target. X stays where it was.
			m_Z = Mathf.Lerp(oldZ,tgtZ,rate);
        
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

    	// 射撃発射の間待つ
    	time1 = ATK_NA_WAIT2;
		while(time1>0f){
			time1 -= Time.deltaTime;
		
			m_X=oldX;
			m_Z=tgtZ;
		
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

		GameObject batteryC=((cChaseBoss005)ChaseEnemy).m_BatteryCObj;
		
		// 砲身のマズルフラッシュをつける
		GameObject obj1=GameObject.Instantiate(m_MuzzleSmoke_00Org, batteryC.transform.position, batteryC.transform.rotation) as GameObject;
		obj1.transform.parent = batteryC.transform;

		//弾発射
		cChaseBullet0055 enemy=new cChaseBullet0055(m_MakeMap.gameObject);
		if(enemy!=null){
			enemy.TOP_Y=ATK_NA_BULLET_TOP_Y;
			enemy.LIFE_SPAN1=ATK_NA_BULLET_LIFE1;
			enemy.LIFE_SPAN2=ATK_NA_BULLET_LIFE2;
			Vector3 p=m_ControlObject.transform.InverseTransformPoint(batteryC.transform.position);
			// Unlike attack A, this shell aims at a fixed point: X 0 at Z ATK_NA_POS_Z2, not at
			// the player.
			GameObject newObj=enemy.EntryDirect(m_MakeMap.gameObject.transform,
												m_X,
												p.y,
												m_MakeMap.GetBossZ()+m_Z+p.z/m_ScaleZ,
												0f,
												ATK_NA_POS_Z2);
			newObj.transform.position=batteryC.transform.position;
			newObj.transform.rotation=batteryC.transform.rotation;
			m_MakeMap.AddBullets(enemy);
		}

    	//元の場所に戻る
		float curTime=0;
		time1=ATK_NA_WAIT3;
		// Tire smoke is not changed in this attack, and the guide counter starts only after the
		// shot.
		while(time1>0f){
			time1-=Time.deltaTime;
        
			m_X=oldX;
			m_Z=tgtZ;
        
			CheckNAtkA(ref curTime,Time.deltaTime);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

		// 押し退けを有効に戻す
		SetNotCollision2D(false);
    
		if(m_NextAction==m_Action){
			m_NextAction=eAction.ACTION_RANDOM;
		}
		m_ActionRunning=false;
	}
		
	//------------------------------------------------------------------------
	// プレイヤーが近くにいるときの援護射撃
	//------------------------------------------------------------------------
	void CheckNAtkB(ref float curTime,float deltaTime)
	{
		// Shows the SLIDE guide once, when the running time passes ATK_NB_TUTORIAL.
		float newTime=curTime+deltaTime;
		if(curTime < ATK_NB_TUTORIAL && newTime >= ATK_NB_TUTORIAL){
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE,m_MakeMap.m_IsTutorial);
		}
		curTime = newTime;
	}
	protected override IEnumerator ActionTypeNAtkB()
	{
		// Close-range support missile. X is never set, and Z is pinned every frame to the player
		// offset plus ATK_NB_POS_Z. Missile 0054 is launched with its own waits and target Z.
		m_ActionRunning=true;
		// This sets the near-range attack B action id.
		m_Action=eAction.ACTION_NEAR_ATTACK_B;
    
		//ボスフェードイン待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// 押し退けを無効にする
		SetNotCollision2D(true);

		// 後ろへ下がる
		yield return StartCoroutine(ActionMoveZ(ATK_NB_POS_Z,1f));

		// 次のアクションへ移動するまでの待ち時間
		float time1=ATK_NB_WAIT1;

		// 前に移動しながら待つ
		float oldX=m_X;
		float oldZ=m_Z;
		float tgtZ=m_MakeMap.GetPlayerOffset()+ATK_NB_POS_Z-m_MakeMap.GetBossZ();
    
		while(time1>0f){
			time1-=Time.deltaTime;
        
			// tgtZ is not used here; the target is recomputed straight into m_Z, so the boss stays
			// at a fixed distance from the player.
			m_Z=m_MakeMap.GetPlayerOffset()+ATK_NB_POS_Z-m_MakeMap.GetBossZ();

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

		// 発射口にマズルフラッシュを出す
		Transform bodyTrans=ChaseEnemy.GetEmitter().transform;
		GameObject muzzleSmoke=GameObject.Instantiate(m_SupportMachine_MuzzleSmoke_00Org,bodyTrans.position,bodyTrans.rotation) as GameObject;
		muzzleSmoke.transform.parent = bodyTrans;
		muzzleSmoke.transform.localPosition=Vector3.zero;
		muzzleSmoke.transform.localRotation=Quaternion.identity;
		muzzleSmoke.transform.localScale=Vector3.one*ATK_NB_MUZZLE_SCALE;

		// ミサイルを生成
		cChaseBullet0054 enemy=new cChaseBullet0054(m_MakeMap.gameObject);
		if(enemy!=null){
			// The missile gets the two waits and the target Z from this class's fields before
			// EntryDirect is called.
			enemy.WAIT1=ATK_NB_SUPPORT_WAIT1;
			enemy.WAIT2=ATK_NB_SUPPORT_WAIT2;
			enemy.TARGET_POSZ=ATK_NB_SUPPORT_POS_Z;
			
			GameObject newObj=enemy.EntryDirect(m_MakeMap.gameObject.transform,
												m_X,
												0f,
												m_MakeMap.GetBossZ()+m_Z);

			m_MakeMap.AddBullets(enemy);
			PlayAudio(SE_SUPPORT_TAKEOFF,null);
		}
    
		// 足止め
		SetTireSmoke(false);
    
		// 少し止まる
		time1=ATK_NB_WAIT2;
    
		float curTime=0f;
		while(time1>0f){
			time1-=Time.deltaTime;
        
			m_Z=m_MakeMap.GetPlayerOffset()+ATK_NB_POS_Z-m_MakeMap.GetBossZ();
        
			// The hold loops call CheckAtkB, so the guide timing follows ATK_B_TUTORIAL rather
			// than ATK_NB_TUTORIAL.
			CheckAtkB(ref curTime,Time.deltaTime);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}

    	//元の場所に戻る
		time1=ATK_NB_WAIT3;
		while(time1>0f){
			time1-=Time.deltaTime;
        
			m_Z=m_MakeMap.GetPlayerOffset()+ATK_NB_POS_Z-m_MakeMap.GetBossZ();
        
			CheckAtkB(ref curTime,Time.deltaTime);

			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if(m_NextAction == eAction.ACTION_DEAD){yield break;}
		}
    
		//キャタピラ復活
		SetTireSmoke(true);

		yield return 0;

		if(m_NextAction==m_Action){
			m_NextAction=eAction.ACTION_RANDOM;
		}
		// 押し退けを有効に戻す
		SetNotCollision2D(false);
		m_ActionRunning=false;
	}

	//-----------------------------------------------------------------------
	// 撃破
	//-----------------------------------------------------------------------
	protected override IEnumerator ActionTypeDead()
	{
		// Death sequence. It holds Z at m_LastZ, covers the boss with a fade effect, reverses
		// every fade child, then waits 10 seconds before handing control back.
		m_ActionRunning=true;
		m_Action=eAction.ACTION_DEAD;

		// The death animation itself is set in ExecDamage.
		MoveZ(m_LastZ,0.5f);
		// アニメは外で呼び出している

    	// 画面全体を覆って消す
		yield return 0;
		// The full-cover fade effect spawns only when both the inherited fade prefab and the
		// control object exist.
		if((m_FadeInL_01Org!=null)&&(m_ControlObject!=null)){
			GameObject fxObj=GameObject.Instantiate(m_FadeInL_01Org,
													m_ControlObject.transform.position,
													m_ControlObject.transform.rotation) as GameObject;
			fxObj.transform.parent=m_ControlObject.transform;
		}

		// フェードアウト
		Eff_EnemyFade2[] efs=m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		// Each fade child is started in reverse, so the boss fades out.
		foreach(var temp in efs){
			temp.reverse=true;
			temp.m_DoStart=true;
		}

		//消えるアニメ
		float time1=10f;
    	// 消えるまで飛んでいく例
		while(time1>0f){
			// MoveZ is called again every frame for the 10 seconds, which keeps the boss at its
			// death depth while it fades.
			time1-=Time.deltaTime;
			MoveZ(m_LastZ,0.5f);
			yield return 0;
		}

		// Same handover as the attacks: control returns to random selection only if nothing else
		// has claimed the next action.
		if(m_NextAction==m_Action){
			m_NextAction=eAction.ACTION_RANDOM;
		}
		m_ActionRunning=false;

	}

	//============================================================================
	// プレハブの変形
	//============================================================================
	private static GameObject m_TireSmoke_00Org=null;

	//=========================================================
	//           現在の情報をもとにプレハブを作りなおす
	//=========================================================
	public override void Update () {
		
		base.Update();

		// プレハブがなければなにもしない
		if(m_TireSmokeObj == null && m_TireSmoke_00Org != null && m_ControlObject != null){
			//タイヤ痕のオブジェクト作成
			GameObject shadowObj=((cChaseBoss005)ChaseEnemy).m_ShadowBObj;
			// The tire smoke is created lazily. Update keeps trying each frame until the prefab,
			// the control object and shadow B all exist, then parents the smoke to shadow B at
			// unit scale.
			if(shadowObj!=null){
				m_TireSmokeObj=GameObject.Instantiate(m_TireSmoke_00Org,shadowObj.transform.position,shadowObj.transform.rotation) as GameObject;
				m_TireSmokeObj.transform.parent = shadowObj.transform;
				m_TireSmokeObj.transform.localScale = Vector3.one;
			}
		}

	}
}
