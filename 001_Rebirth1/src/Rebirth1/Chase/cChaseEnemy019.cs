/*
 * Runs one kind of chase-mode enemy (m_EnemyId 19) from spawn to removal. EntryEnemy decodes the
 * spawn values, clones a prefab that preload loads once for all instances, and picks one of three
 * movement patterns. UpdateEnemy is then called every frame and, once the appear wait and age
 * checks pass, hands control to UpdateA, a state machine keyed on m_Eai. Patterns 1 and 2 charge
 * forward, start a drill or typhoon attack, steer toward a target lane and then pull back. Pattern
 * 3 weaves between lanes -2 and 2 for a set time. Weapon damage, fence hits, gimmicks and missing
 * floor lead to death or fall states that end in EAI_KILL, which destroys the object.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase
{
public class cChaseEnemy019 : cChaseEnemy
{
	/// <summary>
	/// Per-instance AI phase read by UpdateA. Each pattern moves APPEAR, then ACCEL1, ACCEL2 and
	/// DECELE1, and ends in KILL. DEAD and FALL can cut in from any phase; NONE means nothing is
	/// left to update.
	/// </summary>
	private enum eEAI {
		EAI_NONE,
		EAI_FALL,
		EAI_DEAD,
		EAI_KILL,
		EAI_01_APPEAR,
		EAI_01_ACCEL1,
		EAI_01_ACCEL2,
		EAI_01_DECELE1,
		EAI_02_APPEAR,
		EAI_02_ACCEL1,
		EAI_02_ACCEL2,
		EAI_02_DECELE1,
		EAI_03_APPEAR,
		EAI_03_ACCEL1,
		EAI_03_ACCEL2,
		EAI_03_DECELE1,
	};
	
	private eEAI		m_Eai;
	/// <summary>
	/// Lateral goal. In patterns 1 and 2 it is a lane index from 0, so steering subtracts 2 from it
	/// to compare with m_X. In pattern 3 it holds the far lane, 2 or -2, and is flipped at each
	/// turn.
	/// </summary>
	private float		ATX;
	/// <summary>
	/// Countdown in seconds. In patterns 1 and 2 it delays the attack loop sound (see CheckSe1). In
	/// pattern 3 it times the side-to-side phase. Zero means the timer is idle.
	/// </summary>
	private float		ATSE;
	
	/// <summary>
	/// Root object name passed to SetupAlphaShader, so the fade-out alpha reaches the body model
	/// under it.
	/// </summary>
	private string		BODY_ROOT = "mdl_all";
	public const string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne006_001/";
	
	public cChaseEnemy019(GameObject obj) : base(obj) 
	{
		// Loads the shared prefabs before any instance clones them. Only the first call loads
		// anything.
		preload();
		m_Anim = null;
		m_EnemyId = 19;
		QuakeCancel = true;
		IllSize = 1;
	}
	/// <summary>
	/// Loads the enemy and effect prefabs into static fields shared by all instances. The m_Loaded
	/// flag skips the work on later calls until unload clears it.
	/// </summary>
	public	static	void	preload() {
		if(!m_Loaded) {
			string path		= "Assets/ABResources/Chase/";
			m_Enemy19Org		= Sys.cResources.Load(path + "Enemy/enemy019.prefab") as GameObject;
			m_HitEffect02Org	= Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
			m_OutEffect00Org	= Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab") as GameObject;
			m_DrillAttack_00Org	= Sys.cResources.Load(EFFPATH + "Eff_en006_001_DrillAttack_00.prefab") as GameObject;
			m_TyphoonAttack_00Org	= Sys.cResources.Load(EFFPATH + "Eff_en006_001_TyphoonAttack_00.prefab") as GameObject;
			m_Loaded = true;
		}
	}
	/// <summary>
	/// Drops the shared prefab references and resets m_Loaded, so the next preload fetches them
	/// again. Instances created after this and before a new preload would clone null.
	/// </summary>
	public	static	void	unload() {
		m_Enemy19Org 		= null;
		m_HitEffect01Org	= null;
		m_HitEffect02Org	= null;
		m_OutEffect00Org	= null;
		m_DrillAttack_00Org	= null;
		m_TyphoonAttack_00Org	= null;
		m_Loaded		= false;
	}
	private	static		bool			m_Loaded = false;
	~cChaseEnemy019() { }
	/// <summary>
	/// Creates the enemy object for one spawn entry and returns it, or null when there is no map,
	/// no floor at z -10, or a kind this class does not handle. posX packs a value above TURN_MASK
	/// and a lane index 0..4. target[0] is read differently by pattern 1/2 and pattern 3.
	/// </summary>
	public override GameObject EntryEnemy(Transform parent,cChaseItem.eItemKind kind, int posX,bool group,
												int delay,int[] target) {
		if(m_MakeMap == null)	{		// キャラ生成マップが空の場合は失敗
			return(null);
		}
		// パラメータ取得  020518-05↓
		m_Defense				= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_019_DEFENSE);
		// パラメータ取得  020518-05↑
		m_IsGroup				= group;
		// 唐突に追加  030303
		int		px				= posX / TURN_MASK;
		// pt is the lane index below TURN_MASK. m_X centres it on zero: posX 103 gives pt 3 and
		// m_X 1.
		int		pt				= posX - px * TURN_MASK;
		m_X					= pt - 2;
		m_Z					= 0;
		// 020407-01
		m_Object				= null;
		m_Kind					= kind;
		switch(kind) {
		case	cChaseItem.eItemKind.ENEMY_019_01:
			if(!m_MakeMap.ExistFloor(-10.0f))
				return(null);
			// A target of TURN_MASK or more means a right turn and carries the lane in the
			// remainder. For example, 103 gives a right turn with ATX 3, and 3 gives a left turn
			// with ATX 3.
			m_TurnRight	= (target[0] >= TURN_MASK);
			ATX		= m_TurnRight ? target[0] - TURN_MASK : target[0];
			m_Type		= eAIType.AI_PATTERN1;		// 020408-01
			m_Object	= (GameObject)GameObject.Instantiate(m_Enemy19Org,
							     m_Enemy19Org.transform.position,
							     m_Enemy19Org.transform.rotation); 
			// m_Beh supplies every tuning property below, so nothing that reads them may run
			// before this assignment.
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy019>();
			m_Object.transform.parent	= parent;	// 030130-03
			m_Object.name		= "enemy019_01";
			m_State			= eAIState.AI_STATE_RUN;
			m_Eai			= eEAI.EAI_01_APPEAR;
			m_MakeMap.SetCollisionLayer(m_Object,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous);			// コリジョン判定レイヤーを設定 // 020316-09
			m_MakeMap.SetModelLayer(m_Object,16);				// モデルレイヤーを設定         // 020407-04
			GetObjControl();						// オブジェクト制御クラスの取得
			m_Z		= ATK01_POS_Z0;
			// The animator state name that marks the end of the turn animation. UpdateA waits for
			// it before switching to the pull-back speed.
			ATK_TURN_END	= m_TurnRight ? ATK01_TURN_R_END : ATK01_TURN_L_END;
			break;
		case	cChaseItem.eItemKind.ENEMY_019_02:
			if(!m_MakeMap.ExistFloor(-10.0f))
				return(null);
			m_TurnRight	= (target[0] >= TURN_MASK);
			ATX		= m_TurnRight ? target[0] - TURN_MASK : target[0];
			m_Type		= eAIType.AI_PATTERN2;		// 020408-01
			m_Object	= (GameObject)GameObject.Instantiate(m_Enemy19Org,
							     m_Enemy19Org.transform.position,
							     m_Enemy19Org.transform.rotation); 
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy019>();
			m_Object.transform.parent	= parent;	// 030130-03
			m_Object.name		= "enemy019_02";
			m_State			= eAIState.AI_STATE_RUN;
			m_Eai			= eEAI.EAI_02_APPEAR;
			m_MakeMap.SetCollisionLayer(m_Object,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous);			// コリジョン判定レイヤーを設定 // 020316-09
			m_MakeMap.SetModelLayer(m_Object,16);				// モデルレイヤーを設定         // 020407-04
			GetObjControl();						// オブジェクト制御クラスの取得
			m_Z		= ATK02_POS_Z0;
			ATK_TURN_END	= m_TurnRight ? ATK02_TURN_R_END : ATK02_TURN_L_END;
			break;
		case	cChaseItem.eItemKind.ENEMY_019_03:
		case	cChaseItem.eItemKind.ENEMY_019_04:
			if(!m_MakeMap.ExistFloor(-10.0f))
				return(null);
			// target[0] packs thousands and a remainder. 2035 gives ti 2 (extra forward distance
			// before weaving, m_MoveZ) and td 35, which becomes 3.5 seconds of weaving.
			int ti =	target[0] / 1000;
			int td	=	target[0] - ti * 1000;
			m_RambleTime	=	td * 0.1f;
			m_MoveZ = ti;
			// ENEMY_019_03 turns right and ENEMY_019_04 turns left. Both use pattern-3 movement
			// under the AI_PATTERN1 type.
			m_TurnRight = kind == cChaseItem.eItemKind.ENEMY_019_03;
			// Weaving starts toward the lane edge opposite the spawn side. m_X -1 gives a first
			// goal of 2, while m_X 0 or more gives -2.
			ATX		= (m_X < 0) ? 2 : -2;
			m_Type		= eAIType.AI_PATTERN1;		// 020408-01
			m_Object	= (GameObject)GameObject.Instantiate(m_Enemy19Org,
							     m_Enemy19Org.transform.position,
							     m_Enemy19Org.transform.rotation); 
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy019>();
			m_Object.transform.parent	= parent;	// 030130-03
			m_Object.name		= kind.ToString();
			m_State			= eAIState.AI_STATE_RUN;
			m_Eai			= eEAI.EAI_03_APPEAR;
			m_MakeMap.SetCollisionLayer(m_Object,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous);			// コリジョン判定レイヤーを設定 // 020316-09
			m_MakeMap.SetModelLayer(m_Object,16);				// モデルレイヤーを設定         // 020407-04
			GetObjControl();						// オブジェクト制御クラスの取得
			m_Z		= ATK03_POS_Z0;
			break;
		}
		// Falsy when the kind matched no case, in which case null is returned without further
		// setup.
		if(m_Object) {
			m_Anim = m_Object.GetComponentInChildren<Animator>();
			m_AudioClip	=m_Object.GetComponentInChildren<cChaseAudioClip>();
			SetEntry(delay,"Hips",0.6f,1.0f);
			m_Rigidbody2D.mass	= 1.0f; // 020516-06
			m_WallAttackRadius	= m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit	= m_Beh.WALL_ATTACK_LIMIT;
			// Converts lane and depth units to 2D collision space. UpdateA reverses this every
			// frame by dividing by the same two factors.
			m_Collision2D.transform.position
				= new Vector3(m_X * m_MakeMap.GetLaneSize(),
					      m_Z * m_MakeMap.GetCollision2DScaleY(),
					      0.0f);
			m_Collision2D.layer = 18;
			SetupAlphaShader("dummy",BODY_ROOT);
		}
		return(m_Object);
	}
	
	
// 020414-03v
	// 死亡判定
	private void SetDead(cChaseEnemy.eCauseOfDeath deadType) {
		// The attack sounds are only stopped here when an attack effect exists. That happens after
		// ACCEL1 of pattern 1 or 2 has started the attack.
		if(m_AttackObj != null) {		// 020408-02
			if(m_RunSePlayer != null)	// 020415-01
			{
				m_RunSePlayer.Stop();		// 020415-01
				m_RunSePlayer = null;		// 020415-01
			}
			//	SE停止
			if(m_AttackAudio != null)
			{
				m_AttackAudio.Stop();		// 020415-01
				m_AttackAudio = null;		// 020415-01
			}
			
			GameObject.Destroy(m_AttackObj);
			m_AttackObj = null;
		}
		SetCollision2D(false);
		RemoveCollision();
		m_CauseOfDeath = deadType;
		if(m_Running && m_ObjControl!=null)				// 020415-01
		{
			if(m_ObjControl.audio!=null)
				m_ObjControl.audio.Stop();
			m_Running=false;
		}
		
		//	SE再生
		cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT],false,false);		// 020415-01
		
		m_State                 = eAIState.AI_STATE_DEAD;
		m_Alpha			= 1.0f;
		GameObject eff		= null;						// 020405-01v
		// A weapon kill skips the knock-hit effect. The fade-out effect below is spawned for every
		// cause.
		if(deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON) {			// 020410-01
			eff = (GameObject)GameObject.Instantiate(m_HitEffect02Org,
	                                				 m_Object.transform.position,
		                                			 m_Object.transform.rotation); 
			// Parented so the effect follows the body and goes away when EAI_KILL destroys the
			// object.
			eff.transform.parent	= m_Object.transform;
		}
		eff			= (GameObject)GameObject.Instantiate(m_OutEffect00Org,
			 						     m_Object.transform.position,
				 					     m_Object.transform.rotation); 
		eff.transform.parent		= m_Object.transform;			// 020405-01^
		
		// ライフストリームイベント発行  020509-01
		// 自然死の場合は発行しない
		if(deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE)
		{
			// ライフストリーム放出数設定  020509-01
			int num = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_019_PARTICLE);
			// 020910-01v
			// linestreamの放出上限を変更
			float lmtPoint = Rebirth1.GM.cBattleParam.GetLimitPointOfEnemyDead(Rebirth1.GM.eChaseEnemy.z006003);
			// 020910-01^
			EmitLifeStream(m_Object, 0.0f, num, lmtPoint);
		}

		if(m_Anim)
			m_Anim.SetBool(m_TurnRight ? STATE_DEATH_RIGHT : STATE_DEATH_LEFT,true);
		ExecDead(); // 020404-02   // 020507-01
	}
	/// <summary>
	/// Tags the root object with the stage parameter kind and deceleration for the current attack.
	/// An existing cChaseAttackInfo is reused, so each instance carries at most one, updated for
	/// the latest attack.
	/// </summary>
	private void SetAttackInfo(cChaseStageParam.eStageParamKind kind,float decval) {
		cChaseAttackInfo info = m_Object.GetComponent<cChaseAttackInfo>();
		if(info == null)
		{
			info = m_Object.AddComponent<cChaseAttackInfo>();
		}
		info.m_Kind			= kind;
		info.m_SpeedDeceleration	= decval;
		
	}

	/// <summary>
	/// Handles a hit. Damage to an already dead enemy is ignored. A positive hit either kills the
	/// enemy or plays the damage animation facing m_TurnRight. base.ExecDamage then runs in both
	/// branches, including the killing one.
	/// </summary>
	protected override void ExecDamage(long damageValue,int flag)
	{
		// 既に死んでいたらここまで
		if(m_State == eAIState.AI_STATE_DEAD)
		{
			return;
		}
		if(damageValue > 0)
		{
			// m_CurrentHP is checked before base.ExecDamage runs, so the death test sees the value
			// left by earlier damage. A flag of 0 means the hit sound is played here.
			if(m_CurrentHP <= 0)
			{
				m_CurrentHP = 0;
				if(flag == 0) {
					cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT],false,false);// 020507-02
				}
				m_State				= eAIState.AI_STATE_DEAD;
				m_Eai					= eEAI.EAI_DEAD;
				// m_State is set to dead before SetDead, so CheckDead returns early from now on
				// and a fence cannot trigger a second death.
				SetFadeIn(false);
				SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON);
				m_Anim.SetBool(m_TurnRight ? STATE_DEATH_RIGHT : STATE_DEATH_LEFT,true);
				DestroyLockOn();	// 020506-01
			} else {
				if(flag == 0) {
					cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT],false,false);// 020507-02
				}
				m_Anim.SetBool(m_TurnRight ? STATE_DAMAGE_RIGHT : STATE_DAMAGE_LEFT,true);
			}
		}
		// 020507-01v
		base.ExecDamage(damageValue,flag);
		// 020507-01^
	}
// 020414-03^
	
	
// 020415-04v
	// フェンスとの衝突判定などを行う  030131-01
	private void CheckDead() {
		if(m_MakeMap == null)
			return;
		if(m_Object == null
		|| m_State	!= eAIState.AI_STATE_RUN)	// 020415-04
			return;
		// Shared list of fence hits kept by the map. An entry that kills this enemy is removed so
		// it is used only once.
		ArrayList fence = m_MakeMap.GetEnemyFenceHit();
		for(int i=0;i<fence.Count;i++) 
		{
			GameObject obj = fence[i] as GameObject;
			cChaseCollision cols = obj.GetComponentInChildren<cChaseCollision>();
			// IsChild ties the fence entry to this enemy's object. Entries for other enemies are
			// left in the list.
			if(cols!=null && IsChild(obj))
			{			// 020410-01
				setDeadByGimmick();
				fence.RemoveAt(i);
				return;
			}
		}
		if(checkThroughGimmicks())
		{
			setDeadByGimmick();
		}
	}
	// 030131-01
	private void setDeadByGimmick()
	{
		//	SE再生
		cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT],false,false);		// 020415-01
		m_State				= eAIState.AI_STATE_DEAD;
		m_Eai					= eEAI.EAI_DEAD;		// 020410-01
		SetDead(cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE);	// 020410-01
		DestroyLockOn();	// 020506-01
		m_CurrentHP			= 0;			// 020506-01
	}
	// SE_1再生チェック
	private void	CheckSe1(float deltaTime,int id)
	{
		if(ATSE>0)
		{
			ATSE-= deltaTime;
			if(ATSE<=0)
			{
				ATSE	=0.0f;
				if(m_MakeMap.IsRaceStatRace())						// 021001-01 
					m_AttackAudio	= cChaseSe.PlayAtObj(m_Object,	
								     m_AudioClip.m_AudioClip[id],
									true,false);		// 020415-01 
			}
		}
	}
// 020415-04^
	
	// 3章の基本AI  020218-01
	void UpdateA(float px,float pz) 
	{
		UpdateLockOn();			// ロックオン表示更新  020219-03
		float	deltaTime = Time.deltaTime;
		// A time scale for movie playback, used for the fade and fall rates. The timers use raw
		// deltaTime instead.
		float	moveRate		=	GetDeltaTime();		// ムービー再生時速度変化対応  020902-01

		//--------------------------------------------------------------
		// 020424-04v
		// 地面が無い場合のみ落下への移行ＳＴＡＲＴ
		// 初期AI状態と 死亡AI状態と 青白AI状態 以外に 地面がない場合
		// 落下へと移行する
		// 地面が無いときは落ちる
		if(m_State != eAIState.AI_STATE_FALL
		&& m_State != eAIState.AI_STATE_KILL
		&& m_MakeMap.ExistFloor(m_Z) != true)
		{
			// An enemy still in its first-frame appear phase has not started moving, so it is
			// hidden and removed without a fall.
			if(m_Eai == eEAI.EAI_01_APPEAR
			|| m_Eai == eEAI.EAI_02_APPEAR)
			{
				m_Object.SetActive(false);
				m_State			= eAIState.AI_STATE_KILL;
				m_Eai			= eEAI.EAI_NONE;
			}
			else
			{
				SetCollision2D(false);
				m_Move2D.SetDirection(0.0f,-1.0f);
				m_Eai			= eEAI.EAI_FALL;
				m_Drop			= 0.25f;
			}
		}
		// 020424-04^
		
		float		laneSize	= m_MakeMap.GetLaneSize();
		float		scaleY		= m_MakeMap.GetCollision2DScaleY();
		// Recovers lane and depth units from the physics body, the reverse of the placement in
		// EntryEnemy. Every threshold below compares against these values.
		m_X = m_Collision2D.transform.position.x / laneSize;
		m_Z = m_Collision2D.transform.position.y / scaleY;

		if(POS_Z_LIMIT > m_Z) {
			m_Z = POS_Z_LIMIT;
		}
		switch(m_Eai) {
		case eEAI.EAI_NONE:
			break;
		// Fades alpha by 0.02 per moveRate unit. At moveRate 1 it goes from 1.0 to zero in about
		// 50 updates, then hands over to EAI_KILL.
		case eEAI.EAI_DEAD:
			m_Move2D.SetDirectionY(DEAD_MOVE_SPD);
			m_Alpha			-= 0.02f * moveRate;
			if(m_Alpha < 0.0f ) {
				m_Alpha		= 0.0f;
			}
			if(m_Alpha == 0.0f) {
				m_Object.SetActive(false);
				m_State			= eAIState.AI_STATE_KILL;
				m_Eai			= eEAI.EAI_KILL;
			}
			break;
		// One-frame phase: it starts the forward run and the attack-sound delay, disables 2D
		// collision and starts the motor loop only during a race.
		case eEAI.EAI_01_APPEAR:
			m_Eai			= eEAI.EAI_01_ACCEL1;
			ATSE			= ATK01_WAIT2;
			// 登場と同時に加速
			m_Move2D.SetDirection(0,ATK01_MOVE_SPD1);
			SetCollision2D(false);
			if(m_MakeMap.IsRaceStatRace())							// 021001-01 
				m_RunSePlayer=cChaseSe.PlayAtObj(m_Object,m_AudioClip.m_AudioClip[(int)eACID.SE_MOTOR_LOOP],true,false);
		break;
		case eEAI.EAI_01_ACCEL1:
			CheckSe1(deltaTime,(int)eACID.SE_DRILL_LOOP);
			// The lock-on marker is shown once, the first time the enemy passes ATK01_POS_ZA.
			// m_LockOnVis keeps it from being set again.
			if(m_Z >= ATK01_POS_ZA
			&& m_LockOnObj
			&&!m_LockOnVis) {
				m_LockOnVis		= true;
				SetVisibleLockOn(m_LockOnVis);
			}
			// Past ATK01_POS_Z1 the attack begins: animation, hit collision on, attack info for
			// the hit, new speed and a drill effect parented to the body.
			if(m_Z > ATK01_POS_Z1) {
				m_Anim.SetBool(m_TurnRight ? STATE_ATTACK001_RIGHT : STATE_ATTACK001_LEFT,true);
				SetCollision2D(false);
				SetCollisionOn();
				SetAttackInfo(cChaseStageParam.eStageParamKind.ENEMY_019_ATTACK1,ATK01_DECELERATION);
				m_Move2D.SetDirectionY(ATK01_MOVE_SPD2);
				
				m_AttackObj = (GameObject)GameObject.Instantiate(m_DrillAttack_00Org,
							     			 m_Object.transform.position,
							     			 m_Object.transform.rotation); 
				// 020507-03
				m_AttackObj.transform.parent	= m_Object.transform;
				
				m_Eai			= eEAI.EAI_01_ACCEL2;
			}
			// 020415-04v
			CheckDead();
			// 020415-04^
		break;
		case eEAI.EAI_01_ACCEL2:
			CheckSe1(deltaTime,(int)eACID.SE_DRILL_LOOP);
			// Ｘ座標移動
			float	vecx		= ATX - 2 - m_X;
			m_Move2D.SetDirectionX(vecx);
			AnimatorStateInfo state   = m_Anim.GetCurrentAnimatorStateInfo(0);
			// Only animator layer 0 is checked. The pull-back starts once the turn-end state
			// picked at entry is playing.
			if(state.IsName(ATK_TURN_END)) {
				m_Move2D.SetDirectionY(ATK01_MOVE_SPD3);
				m_Eai			= eEAI.EAI_01_DECELE1;
			}
			// 020415-04v
			CheckDead();
			// 020415-04^
		break;
		case eEAI.EAI_01_DECELE1:
			if(LOCKOFF_POS_Z > m_Z) {
				DestroyLockOn();
			}
			// Past ATK01_POS_ZE the enemy is hidden and removed next update through EAI_KILL.
			if(m_Z < ATK01_POS_ZE) {
				m_Object.SetActive(false);
				m_Eai			= eEAI.EAI_KILL;
			}
			CheckDead();		// 020415-04
		break;
		// Same flow as pattern 1, with the typhoon loop sound, attack 2 stage parameter and
		// typhoon effect.
		case eEAI.EAI_02_APPEAR:
			m_Eai			= eEAI.EAI_02_ACCEL1;
			ATSE			= ATK02_WAIT2;
			// 登場と同時に加速
			m_Move2D.SetDirection(0,ATK02_MOVE_SPD1);
			SetCollision2D(false);
			if(m_MakeMap.IsRaceStatRace())							// 021001-01 
				m_RunSePlayer=cChaseSe.PlayAtObj(m_Object,m_AudioClip.m_AudioClip[(int)eACID.SE_MOTOR_LOOP],true,false);
		break;
		case eEAI.EAI_02_ACCEL1:
			CheckSe1(deltaTime,(int)eACID.SE_TYPHOON_LOOP);
			if(m_Z >= ATK02_POS_ZA
			&& m_LockOnObj
			&&!m_LockOnVis) {
				m_LockOnVis		= true;
				SetVisibleLockOn(m_LockOnVis);
			}
			if(m_Z > ATK02_POS_Z1) {
				m_Anim.SetBool(m_TurnRight ? STATE_ATTACK002_RIGHT : STATE_ATTACK002_LEFT,true);
				SetCollision2D(false);
				SetCollisionOn();
				SetAttackInfo(cChaseStageParam.eStageParamKind.ENEMY_019_ATTACK2,ATK02_DECELERATION);
				m_Move2D.SetDirectionY(ATK02_MOVE_SPD2);
				
				m_AttackObj = (GameObject)GameObject.Instantiate(m_TyphoonAttack_00Org,
							     			 m_Object.transform.position,
							     			 m_Object.transform.rotation); 
				m_AttackObj.transform.parent	= m_Object.transform;
				
				m_Eai			= eEAI.EAI_02_ACCEL2;
			}
			// 020415-04v
			CheckDead();
			// 020415-04^
		break;
		case eEAI.EAI_02_ACCEL2:
			CheckSe1(deltaTime,(int)eACID.SE_TYPHOON_LOOP);
			// Ｘ座標移動
			float	vecx2		= ATX - 2 - m_X;
			m_Move2D.SetDirectionX(vecx2);
			AnimatorStateInfo state2   = m_Anim.GetCurrentAnimatorStateInfo(0);
			if(state2.IsName(ATK_TURN_END)) {
				m_Move2D.SetDirectionY(ATK02_MOVE_SPD3);
				m_Eai			= eEAI.EAI_02_DECELE1;
			}
			// 020415-04v
			CheckDead();
			// 020415-04^
		break;
		// Unlike pattern 1, this pull-back phase keeps polling the attack-sound timer.
		case eEAI.EAI_02_DECELE1:
			CheckSe1(deltaTime,(int)eACID.SE_TYPHOON_LOOP);
			if(LOCKOFF_POS_Z > m_Z) {
				DestroyLockOn();
			}
			if(m_Z < ATK02_POS_ZE) {
				m_Object.SetActive(false);
				m_Eai			= eEAI.EAI_KILL;
			}
			CheckDead();		// 020415-04
		break;
		// Pattern 3 sets no sound delay, so ATSE stays free for the weaving timer.
		case eEAI.EAI_03_APPEAR:
			m_Eai			= eEAI.EAI_03_ACCEL1;
			// 登場と同時に加速
			m_Move2D.SetDirection(0,ATK03_MOVE_SPD1);
			SetCollision2D(false);
			if(m_MakeMap.IsRaceStatRace())							// 021001-01 
				m_RunSePlayer=cChaseSe.PlayAtObj(m_Object,m_AudioClip.m_AudioClip[(int)eACID.SE_MOTOR_LOOP],true,false);
		break;
		case eEAI.EAI_03_ACCEL1:
			m_Move2D.SetDirectionY(ATK03_MOVE_SPD1);
			if(m_Z >= ATK03_POS_ZA
			&& m_LockOnObj
			&&!m_LockOnVis) {
				m_LockOnVis		= true;
				SetVisibleLockOn(m_LockOnVis);
			}
			// m_MoveZ pushes the turn point past the lock-on position. m_MoveZ 2 makes the enemy
			// start weaving 2 units beyond ATK03_POS_ZA.
			if(m_Z > ATK03_POS_ZA + m_MoveZ) {
				m_Anim.SetBool(m_TurnRight ? STATE_RIGHT_ROTATION : STATE_LEFT_ROTATION,true);
				m_Move2D.SetDirection((m_X < ATX) ? ATK03_MOVE_SPDX : -ATK03_MOVE_SPDX, 0);
				m_Eai			= eEAI.EAI_03_ACCEL2;
				// ATSE now counts the weaving time. With m_RambleTime zero the countdown block in
				// ACCEL2 is skipped, so weaving has no timed end.
				ATSE				= m_RambleTime;
			}
			// 020415-04v
			CheckDead();
			// 020415-04^
		break;
		case eEAI.EAI_03_ACCEL2:
			if(ATSE>0)
			{
				ATSE -= deltaTime;
				if(ATSE<=0)
				{
					ATSE=0.0f;
					// When time runs out, rotation stops and the enemy moves backward. The break
					// skips the lane-bounce logic for this frame.
					m_Eai			= eEAI.EAI_03_DECELE1;
							m_Anim.SetBool(m_TurnRight ? STATE_RIGHT_ROTATION : STATE_LEFT_ROTATION,false);
							m_Move2D.SetDirection(0,-ATK03_MOVE_SPD2);
					// 020415-04v
					CheckDead();
					break;
					// 020415-04^
				}
			}
			m_Move2D.SetDirection((m_X < ATX) ? ATK03_MOVE_SPDX : -ATK03_MOVE_SPDX, 0);
			// Within 0.1 lane of the current edge the enemy plays the switch animation, reverses
			// direction and targets the opposite edge, so it swings between -2 and 2.
			if(ATX>0 && ATX-0.1f <= m_X) {
				m_Anim.SetBool(m_TurnRight ? STATE_RIGHT_ROTATION_SW : STATE_LEFT_ROTATION_SW,true);
				m_Move2D.SetDirectionX(-ATK03_MOVE_SPDX);
				ATX = -2;
			} else if(ATX<0 && ATX + 0.1f >= m_X) {
				m_Anim.SetBool(m_TurnRight ? STATE_RIGHT_ROTATION_SW : STATE_LEFT_ROTATION_SW,true);
				m_Move2D.SetDirectionX(ATK03_MOVE_SPDX);
				ATX = 2;
			}
			// 020415-04v
			CheckDead();
			break;
			// 020415-04^
		case eEAI.EAI_03_DECELE1:
			m_Move2D.SetDirectionY(-ATK03_MOVE_SPD2);
			if(LOCKOFF_POS_Z > m_Z) {
				DestroyLockOn();
			}
			// Pattern 3 ends at the ATK02_POS_ZE threshold, shared with pattern 2.
			if(m_Z < ATK02_POS_ZE) {
				m_Object.SetActive(false);
				m_Eai			= eEAI.EAI_KILL;
			}
			CheckDead();		// 020415-04
			break;
		// Final cleanup: sound hand-off, lock-on removal, object and collision destruction. The
		// state ends as NONE/NONE, so later updates do nothing.
		case eEAI.EAI_KILL:
			SeSuccession();	//SEを継承   // 020415-03
			DestroyLockOn();
			GameObject.Destroy(m_Object);
			m_Object		= null;
			m_ObjControl		= null;
			DestroyCollision();
			m_State			= eAIState.AI_STATE_NONE;
			m_Eai			= eEAI.EAI_NONE;
		break;
		case eEAI.EAI_FALL:
			// Downward motion comes from the direction set when the fall began. Once the body
			// drops below z -5 it is hidden and queued for EAI_KILL.
			m_Y			-= m_Drop * moveRate;
			if(m_Z < -5) {
				m_Object.SetActive(false);
				m_State			= eAIState.AI_STATE_KILL;
				m_Eai			= eEAI.EAI_KILL;
			}
		break;
		}
	}
	/// <summary>
	/// Per-frame entry point. The appear wait counts down only while racing, and the model is shown
	/// once it goes negative. Until then, or while UpdateAge reports true, no AI step runs. All
	/// four pattern types share UpdateA.
	/// </summary>
	public override void UpdateEnemy(float px,float pz)
	{
		base.UpdateEnemy(px,pz);
		CheckDead();
		if(m_AppearWait > 0.0f) {
			if(m_MakeMap.IsRaceStatRace())
				m_AppearWait	-= Time.deltaTime;
			if(m_AppearWait < 0.0f) {
				m_AppearWait	= 0.0f;
				SetRenderer(true);
			} else {
				return;
			}
		}
		if(UpdateAge())
			return;
		switch(m_Type) {
		case eAIType.AI_NONE:
			break;
		case eAIType.AI_PATTERN1:
		case eAIType.AI_PATTERN2:
		case eAIType.AI_PATTERN3:
		case eAIType.AI_PATTERN4:
			UpdateA(px,pz);
			break;
		}
	}
	// 020424-02v
	private const int TURN_MASK	= 100;
	/// <summary>
	/// Tuning values are read from the mbChaseEnemy019 component on the instance, so they are only
	/// valid after EntryEnemy sets m_Beh.
	/// </summary>
	private float	ATK01_DECELERATION	{ get { return m_Beh.ATK01_DECELERATION; } }	// 減速値
	private float	ATK02_DECELERATION	{ get { return m_Beh.ATK02_DECELERATION; } }	// 減速値
	private float	ATK01_WAIT2		{ get { return m_Beh.ATK01_WAIT2; } }
	private float	ATK02_WAIT2		{ get { return m_Beh.ATK02_WAIT2; } }
	private float	ATK01_POS_Y		{ get { return m_Beh.ATK01_POS_Y; } }
	private float	ATK02_POS_Y		{ get { return m_Beh.ATK02_POS_Y; } }

	private float	ATK01_POS_Z0		{ get { return m_Beh.ATK01_POS_Z0; } }	// 初期
	private float	ATK01_POS_ZA		{ get { return m_Beh.ATK01_POS_ZA; } }	// ロックオン表示開始位置
	private float	ATK01_POS_Z1		{ get { return m_Beh.ATK01_POS_Z1; } }	// 攻撃開始
	private float	ATK01_POS_ZE		{ get { return m_Beh.ATK01_POS_ZE; } }	// 攻撃終了
	private string	ATK01_TURN_L_END	{ get { return m_Beh.ATK01_TURN_L_END; } }
	private string	ATK01_TURN_R_END	{ get { return m_Beh.ATK01_TURN_R_END; } }
	
	private float	ATK02_POS_Z0		{ get { return m_Beh.ATK02_POS_Z0; } }	// 初期
	private float	ATK02_POS_ZA		{ get { return m_Beh.ATK02_POS_ZA; } }	// ロックオン表示開始位置
	private float	ATK02_POS_Z1		{ get { return m_Beh.ATK02_POS_Z1; } }	// 攻撃開始
	private float	ATK02_POS_ZE		{ get { return m_Beh.ATK02_POS_ZE; } }	// 攻撃終了
	private string	ATK02_TURN_L_END	{ get { return m_Beh.ATK02_TURN_L_END; } }
	private string	ATK02_TURN_R_END	{ get { return m_Beh.ATK02_TURN_R_END; } }
	
	private float	ATK01_MOVE_SPD1		{ get { return m_Beh.ATK01_MOVE_SPD1; } }
	private float	ATK01_MOVE_SPD2		{ get { return m_Beh.ATK01_MOVE_SPD2; } }
	private float	ATK01_MOVE_SPD3		{ get { return m_Beh.ATK01_MOVE_SPD3; } }	// 020510-02
	private float	ATK02_MOVE_SPD1		{ get { return m_Beh.ATK02_MOVE_SPD1; } }
	private float	ATK02_MOVE_SPD2		{ get { return m_Beh.ATK02_MOVE_SPD2; } }
	private float	ATK02_MOVE_SPD3		{ get { return m_Beh.ATK02_MOVE_SPD3; } }
	private float	ATK03_POS_Z0		{ get { return m_Beh.ATK03_POS_Z0; } }	// 初期
	private float	ATK03_MOVE_SPD1		{ get { return m_Beh.ATK03_MOVE_SPD1; } }
	private float	ATK03_MOVE_SPD2		{ get { return m_Beh.ATK03_MOVE_SPD2; } }
	private float	ATK03_POS_ZA		{ get { return m_Beh.ATK03_POS_ZA; } }	// ロックオン表示開始位置
	private float	ATK03_MOVE_SPDX		{ get { return m_Beh.ATK03_MOVE_SPDX; } }
	
	private float	ATK04_POS_Z0		{ get { return m_Beh.ATK04_POS_Z0; } }	// 初期
	
	private float	POS_Z_LIMIT		{ get { return m_Beh.POS_Z_LIMIT; } }	// 020628-01
	
	private float	LOCKOFF_POS_Z		{ get { return m_Beh.LOCKOFF_POS_Z; } }	// ロックオン消滅位置
	
	/// <summary>
	/// Animator state name set in EntryEnemy for patterns 1 and 2 only. Pattern 3 never reads it.
	/// </summary>
	string	ATK_TURN_END;
	
	private float	DEAD_MOVE_SPD		{ get { return m_Beh.DEAD_MOVE_SPD; } }
	
	private string	STATE_DEATH_RIGHT	{ get { return m_Beh.STATE_DEATH_RIGHT; } }
	private string	STATE_DEATH_LEFT	{ get { return m_Beh.STATE_DEATH_LEFT; } }
	private string	STATE_DAMAGE_RIGHT	{ get { return m_Beh.STATE_DAMAGE_RIGHT; } }
	private string	STATE_DAMAGE_LEFT	{ get { return m_Beh.STATE_DAMAGE_LEFT; } }
	private string	STATE_ATTACK001_RIGHT	{ get { return m_Beh.STATE_ATTACK001_RIGHT; } }
	private string	STATE_ATTACK001_LEFT	{ get { return m_Beh.STATE_ATTACK001_LEFT; } }
	private string	STATE_ATTACK002_RIGHT	{ get { return m_Beh.STATE_ATTACK002_RIGHT; } }
	private string	STATE_ATTACK002_LEFT	{ get { return m_Beh.STATE_ATTACK002_LEFT; } }
	private string	STATE_RIGHT_ROTATION	{ get { return m_Beh.STATE_RIGHT_ROTATION; } }
	private string	STATE_RIGHT_ROTATION_SW	{ get { return m_Beh.STATE_RIGHT_ROTATION_SW; } }
	private string	STATE_LEFT_ROTATION	{ get { return m_Beh.STATE_LEFT_ROTATION; } }
	private string	STATE_LEFT_ROTATION_SW	{ get { return m_Beh.STATE_LEFT_ROTATION_SW; } }
	
	/// <summary>
	/// Prefab templates shared by every instance and filled by preload.
	/// </summary>
	static GameObject m_Enemy19Org;	
	static GameObject m_HitEffect01Org;	
	static GameObject m_HitEffect02Org;	
	static GameObject m_OutEffect00Org;	
	static GameObject m_DrillAttack_00Org;	
	static GameObject m_TyphoonAttack_00Org;	

	/// <summary>
	/// Attack effect spawned in ACCEL1 of pattern 1 or 2. SetDead destroys it early; otherwise it
	/// goes with its parent object.
	/// </summary>
	GameObject m_AttackObj;
	
	/// <summary>
	/// Looping attack sound started by CheckSe1 and stopped in SetDead.
	/// </summary>
	AudioSource m_AttackAudio;		// 020415-01

	//	020415-01
	cChaseAudioClip			m_AudioClip;
	Animator			m_Anim;
	Quaternion			m_Quat1;	// 下方への補正
	Quaternion			m_Quat2;	// 上方への補正
	float				m_interTimeMax;	// 020506-07
	float				m_interTime;	// 020506-07
	
	/// <summary>
	/// Fall rate applied to m_Y per moveRate unit while in EAI_FALL.
	/// </summary>
	float				m_Drop;		// 020424-04
	
	// 方向転換  020510-01
	bool				m_TurnRight;	// 020510-01
	
	// パターン3パラメータ  020425-02
	float				m_MoveZ;	// 020425-02
	// ランブル持続時間  020509-02
	float				m_RambleTime;	// 020509-02
	
	// 020424-02^
	private mbChaseEnemy019 m_Beh;
	/// <summary>
	/// Values are indices into m_AudioClip.m_AudioClip, so their order must match that array on the
	/// prefab.
	/// </summary>
	private enum eACID
	{
		SE_DRILL_LOOP	= 0,
		SE_MOTOR_LOOP,
		SE_TYPHOON_LOOP,
		SE_SWORD_HIT,
	};	
}
}
