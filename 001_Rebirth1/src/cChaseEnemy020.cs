/*
 * Drives one chase-mode enemy (prefab enemy020) from spawn to removal. It spawns it from
 * statically cached prefabs, and it reads tuning values from the stage parameters and the spawn
 * record's target array. Each frame, UpdateEnemy counts down the appear delay and then runs
 * UpdateA while the race is running. UpdateA reads the position back from the 2D collider, checks
 * for fence hits and handles falling and removal. The paired mbChaseEnemy020 behaviour shares the
 * position and the attack settings, and at the end of every update this class copies m_X, m_Y and
 * m_Z back from it. Damage and fence hits both end in SetDead, which spawns the death effects and
 * calls ExecDead.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;

/// <summary>
/// Per-instance enemy logic; the prefabs it spawns are static and are shared by every instance.
/// </summary>
public class cChaseEnemy020 : cChaseEnemy
{
	/// <summary>
	/// Local AI phases, tracked in m_Eai alongside the base class m_State.
	/// </summary>
	public enum eEAI
	{
		EAI_NONE,
		EAI_FALL,
		EAI_DEAD,	// 撃破された
		EAI_KILL,	// 消失した

		EAI_01_RUN,
	}
	
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne004_001/";
	
	/// <summary>
	/// Current local phase; UpdateA switches on it. EntryEnemy sets it to EAI_01_RUN only when an
	/// object was created.
	/// </summary>
	public cChaseEnemy020.eEAI				m_Eai;
	
	/// <summary>
	/// Behaviour component found on the spawned prefab. It is the source of the state names, the
	/// limits and the attack timings used here.
	/// </summary>
	private mbChaseEnemy020					m_Beh;

	/// <summary>
	/// Prefab templates filled by preload and cleared by unload, shared across all cChaseEnemy020
	/// instances.
	/// </summary>
	private static GameObject 				m_Enemy20Org;
	private static GameObject 				m_HitEffect01Org;
	private static GameObject 				m_HitEffect02Org;
	private static GameObject 				m_OutEffect00Org;
	
	// アニメ
	private Animator						m_Anim;
	
	// 振り替え
	private string 							BODY_ROOT = "en_007_001_body";


	// 回転時クォータニオン計算用
	private Quaternion						m_Quat1;
	private Quaternion						m_Quat2;
	private float 							m_interTimeMax;		// 回転にかかる時間
	private float 							m_interTime;		// 回転の途中経過

	// 落下時スピード
	private float							m_Drop;
	
	// アクセスヘルパ

	//  States
	private string STATE_DEATH 	{ get { return m_Beh.STATE_DEATH; } }
	/// <summary>
	/// These accessors forward to m_Beh, so they are only valid after EntryEnemy has found the
	/// behaviour.
	/// </summary>
	private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
	
	//  Variable
	private float LOCKON_POS_Z	{ get { return m_Beh.LOCKON_POS_Z; } }
	private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
	private float POS_Z_LIMIT	{ get { return m_Beh.POS_Z_LIMIT; } }


	/// <summary>
	/// Loads the shared assets on first construction, so EntryEnemy can instantiate without a
	/// separate setup call.
	/// </summary>
	public cChaseEnemy020(GameObject obj) :
		base(obj)
	{
		preload();
		m_Anim 				= null;
		
		m_EnemyId 			= 20;
	}
	
	/// <summary>
	/// Guards preload so the resources and mbChaseEnemy020.preload are loaded once until unload
	/// resets it.
	/// </summary>
	private static bool m_Loaded = false;
	
	public static void preload()
	{
		if (m_Loaded == false) {
			var base_path = "Assets/ABResources/Chase/";
			
			m_Enemy20Org 		= Rebirth1.Sys.cResources.Load(base_path + "Enemy/enemy020.prefab") as GameObject;
			m_HitEffect01Org	= Rebirth1.Sys.cResources.Load(base_path + "Effect/Hit/Eff_Hit_Demo_00.prefab") as GameObject;
			m_HitEffect02Org	= Rebirth1.Sys.cResources.Load(base_path + "Effect/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
			m_OutEffect00Org	= Rebirth1.Sys.cResources.Load(base_path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
			
			mbChaseEnemy020.preload();
			
			m_Loaded = (true);
		}
	}
	
	/// <summary>
	/// Drops the cached references and resets m_Loaded, so the next construction or preload loads
	/// everything again.
	/// </summary>
	public static void unload()
	{
		m_Enemy20Org 		= null;
		m_HitEffect01Org 	= null;
		m_HitEffect02Org 	= null;
		m_OutEffect00Org 	= null;

		mbChaseEnemy020.unload();
		
		m_Loaded = (false);
	}
	
	~cChaseEnemy020()
	{
	}

	/// <summary>
	/// Spawns the enemy and returns its GameObject, or returns null when there is no map, no floor
	/// at 10.0, or an ENEMY_020_02..04 kind. For the _01 kind, target needs at least seven entries.
	/// </summary>
	public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
	{
		if (m_MakeMap == null) {
			return null;
		}
		
		if (m_MakeMap.ExistFloor(10.0f) == false) {
			return null;
		}

		// パラメータ
		m_Defense			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_020_DEFENSE);
		m_Attribute			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_020_ATTRIBUTE);
		m_Attribute2		= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_020_ATTRIBUTE2);
		
		m_IsGroup 			= (group);
				
		// Provisional value; the ENEMY_020_01 case overwrites it, so it only survives for kinds
		// not listed in the switch.
		m_X 				= posX - 2.0f;			// レーンから中央への補正
		m_Z 				= 0.0f;
		
		m_Object 			= null;
		
		m_Kind 				= kind;
		
		m_Type      		= cChaseEnemy.eAIType.AI_NONE;

		m_Object 			= Instantiate(m_Enemy20Org, m_Enemy20Org.transform.position, m_Enemy20Org.transform.rotation) as GameObject;
		// Links the behaviour back to this enemy and the map before the switch writes its tuning
		// fields.
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy020>();
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;
		
		switch (m_Kind) {
			case cChaseItem.eItemKind.ENEMY_020_01:
			{
				// Example: posX 25 gives x = (25 - 20) * 0.1 = 0.5.
				var x = (posX - 20) *0.1f;
				// target[0] is scaled by 0.1/0.3; for example, target[0] = 3 places the enemy 1.0
				// beyond GetPlayerOffset().
				var z = m_MakeMap.GetPlayerOffset() + ((float) target[0] * 0.1f/0.3f); // 0.1 = fps = 0.3 が体当り(敵速度)の目安
				
				m_X = x;
				m_Z = z;
				
				m_Object.transform.parent 	= parent;
				m_Object.name 			= "enemy020_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				
				// ATTACK
				m_Beh.ATK01_WAIT1			= (target[1] <= 0 ? 1 : target[1]) * 0.01f;// 攻撃開始待ち(重心が変わるのを待つ)
				// Zero or negative entries fall back to 1, except WAIT2, which falls back to 0;
				// for example, target[1] = 50 gives a 0.5 wait.
				m_Beh.ATK01_SPEED1			= (target[2] <= 0 ? 1 : target[2]) * 1.0f; // アニメ再生速度上昇値(1.0*「この値」)
				m_Beh.ATK01_WAIT2			= (target[3] <= 0 ? 0 : target[3]) * 0.01f;// ローリングスタートから　回転開始までの待ち時間。
				m_Beh.ATK01_WAIT5			= (target[4] <= 0 ? 1 : target[4]) * 0.01f;// 攻撃終了待ち(ジャンプ前の蓄積に時間がかかりかわり、しきれなくなる）
				m_Beh.ATK01_SPEED2			= (target[5] <= 0 ? 1 : target[5]) * 1.0f; // アニメ再生速度上昇値 (1.0*「この値」)
				m_Beh.ATK01_SKIP			= (target[6] > 0 ); //SECOND　スキップ。壁キャラアタックとして2回目があるのでリストアのスキップ設定として利用する。
			}
			break;
			
			// These kinds are not supported: the instance just created is destroyed and the spawn
			// fails.
			case cChaseItem.eItemKind.ENEMY_020_02:
			case cChaseItem.eItemKind.ENEMY_020_03:
			case cChaseItem.eItemKind.ENEMY_020_04:
				Destroy(m_Object);
				return null;
		}

		if (m_Object) {
			m_Anim = m_Object.GetComponentInChildren<Animator>();
			
			// If several children are named Hips, the last one found becomes the emitter.
			var trans = m_Object.GetComponentsInChildren<Transform>();
			foreach(Transform t in trans){
				if (t.name == "Hips") {
					m_Emitter = t.gameObject;
				}
			}
			
			SetEntry(delay, "Hips", 0.6f, 0.65f);
			
			m_Rigidbody2D.mass 					= 1.0f;
			m_WallAttackRadius					= m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit					= m_Beh.WALL_ATTACK_LIMIT;
			// Places the collider in 2D space; UpdateA divides by the same two scales to recover
			// m_X and m_Z, so both must stay in step.
			m_Collision2D.transform.position 	= new Vector3(m_X*m_MakeMap.GetLaneSize(),m_Z*m_MakeMap.GetCollision2DScaleY(),0);
			m_Collision2D.layer 				= 18;
			
			SetupAlphaShader("dummy", BODY_ROOT);
			
			m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Object, 16);
			
			GetObjControl();
			// ビヘイビアに初期位置を教える
			m_Beh.m_X = m_X;
			// Hands the final spawn position to the behaviour, which owns the position from here
			// on.
			m_Beh.m_Z = m_Z;
						
			// 開始
			m_Eai = cChaseEnemy020.eEAI.EAI_01_RUN;
		}
		
		return m_Object;
	}
	
	/// <summary>
	/// Ends the enemy's life. Collision is switched off first so no further hits or fence checks
	/// land while the effects spawn.
	/// </summary>
	void SetDead(eCauseOfDeath deadType)
	{
		SetCollision2D(false);		// ２ＤコリューダはすぐOFF
		RemoveCollision();			// あたり判定は中止！
		
		m_CauseOfDeath = deadType;
		
		// Stops the running sound only once, by clearing m_Running.
		if (m_Running && m_ObjControl != null) {
			// 音
			if (m_ObjControl.audio != null) {
				m_ObjControl.audio.Stop();
			}
			m_Running = false;
		}
		
		m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
		
		m_State = eAIState.AI_STATE_DEAD;
		m_Alpha = 1.0f;
		m_HP = 0;
		
		GameObject obj = null;
		// A weapon kill uses the plain hit effect and every other cause uses the knock-hit effect;
		// both effects and the fade-out are parented to the enemy, so they move and are removed
		// with it.
		if (deadType != eCauseOfDeath.HIT_TO_WEAPON) {
			obj = Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		} else {
			obj = Instantiate(m_HitEffect01Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		}

		obj.transform.parent = m_Object.transform;
		obj = Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		obj.transform.parent = m_Object.transform;
		
		// Fence deaths emit no life stream; the other causes emit the amounts given by the stage
		// parameters.
		if (deadType != eCauseOfDeath.HIT_TO_FENCE) {
			var mat = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_020_PARTICLE);
			var wat = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_020_ENERGY);
			EmitLifeStream(m_Object, 0f, (int)mat, (int) wat);
		}
		
		ExecDead();
	}

	/// <summary>
	/// Reuses an existing cChaseAttackInfo or adds one, then overwrites its kind and deceleration.
	/// </summary>
	void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
	{		
		cChaseAttackInfo ai = m_Object.GetComponent<cChaseAttackInfo>();
		if (ai == null) {
			ai = m_Object.AddComponent<cChaseAttackInfo>();
		}
		
		ai.m_Kind				= kind;
		ai.m_SpeedDeceleration	= decval;
	}
	
	/// <summary>
	/// Dead enemies ignore damage entirely and skip base.ExecDamage. m_HP is tested here before
	/// base.ExecDamage runs.
	/// </summary>
	protected override void ExecDamage(long damageValue)
	{
		///////////////////////
		// 生きていない時は無視
		///////////////////////
		if (m_State == eAIState.AI_STATE_DEAD) {
			return;
		}
		
		// Non-positive damage plays nothing but still reaches base.ExecDamage.
		if (damageValue <= 0) {
			// ダメージの計算方法が無いため
		} else if (m_HP <= 0) {
			// Death path: SetDead sets the state and the effects, then the death animation flag is
			// raised.
			m_HP = 0;

			// LIFESTREAMの定型部
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			m_Beh.StopAudio(m_Beh.SE_RUN_LOOP);

			// 状態による変化
			m_State = eAIState.AI_STATE_DEAD;
			SetFadeIn(false);
			SetDead(eCauseOfDeath.HIT_TO_WEAPON);
			m_Anim.SetBool(STATE_DEATH, true);
			
			if (si != null) {
				// 被ダメージ演出 デッドは 0f
				si.SendMessage("SetGauge", 0.0f);
			}
			
			DestroyLockOn();
		} else {
			// ダメージ時効果音
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			// Non-fatal hit: the gauge gets the remaining ratio, for example 30 / 120 = 0.25. The
			// float casts avoid integer division.
			m_Beh.Damage();
			
			if (si != null) {
				// 被ダメージ演出
				si.SendMessage("SetGauge", (float)m_HP / (float)m_MaxHP);
			}
		}
		
		base.ExecDamage(damageValue);
	}
	
	// 死のチェック
	private void CheckDead()
	{
		if (m_MakeMap == null) {
			return;
		}
		
		// Only the first fence hit that carries a cChaseCollision and belongs to this enemy
		// counts; it kills with HIT_TO_FENCE and stops the scan.
		ArrayList	fhits = m_MakeMap.GetEnemyFenceHit();
		for (int i = 0; i < fhits.Count; i++) {
			GameObject hitobj = fhits[i] as GameObject;
			
			cChaseCollision ccollision = hitobj.GetComponentInChildren<cChaseCollision>();
			if (ccollision != null) {
				if (IsChild(hitobj) == true) {
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					m_State = eAIState.AI_STATE_DEAD;
					SetDead(eCauseOfDeath.HIT_TO_FENCE);
					
					DestroyLockOn();
					return;
				}
			}
		}
	}

	/// <summary>
	/// Per-frame logic, reached only from UpdateEnemy for the AI_PATTERN types.
	/// </summary>
	void UpdateA(float px, float pz)
	{
		UpdateLockOn();
		
		float deltatime = Time.deltaTime;			                // Machineスピード比較用
		float udeltatime = GetDeltaTime();							// Updateスピード比較用
		
		// Falling starts only when the enemy is not already falling or being removed and the map
		// has no floor at the current m_Z.
		if( m_State != eAIState.AI_STATE_FALL &&  
		    m_State != eAIState.AI_STATE_KILL && 
		    !m_MakeMap.ExistFloor(m_Z) )          {
			// 床無し 落下(吸収中でもない場合に)
			SetCollision2D(false);		// ２ＤコリューダはすぐOFF
			m_Move2D.SetDirection(0,-1);// 行方を下に
		
			m_Eai 			= eEAI.EAI_FALL;
			m_Drop 			= 0.25f;
		}
		
		float sz			= m_MakeMap.GetLaneSize();
		float csz			= m_MakeMap.GetCollision2DScaleY();
	
		// Example: a collider x of 3.0 with lane size 1.5 gives m_X = 2.0. m_Z is then clamped up
		// to POS_Z_LIMIT.
		m_X					= m_Collision2D.transform.position.x / sz;
		m_Z					= m_Collision2D.transform.position.y / csz;
		if( m_Z < POS_Z_LIMIT ) {
			m_Z 			= POS_Z_LIMIT;
		}
		switch (m_Eai) {
			case cChaseEnemy020.eEAI.EAI_NONE:
				break;
			case cChaseEnemy020.eEAI.EAI_01_RUN:
				CheckDead();
				break;
			
			// Final cleanup runs once, because resetting m_Eai and m_State to NONE leaves later
			// frames with nothing to do.
			case cChaseEnemy020.eEAI.EAI_KILL:
				// 削除
				SeSuccession(); // Destroyより先に
				DestroyLockOn();	// ロックオンの削除
				Destroy(m_Object);
				m_Object 		= null;
				m_ObjControl	= null;
				DestroyCollision();	// 当り判定の削除
				
				m_State 		= eAIState.AI_STATE_NONE;
				m_Eai 			= eEAI.EAI_NONE;
				break;
			
			case cChaseEnemy020.eEAI.EAI_FALL:
				// 落下吸収時の落下時にはコリジョンはOFFにしている。
				m_Y -= m_Drop * udeltatime;
			
				// Once m_Z is below -5, the object is hidden and the next frame removes it through
				// EAI_KILL.
				if( m_Z < -5.00f ) {
					// ある程度下に移動するとこの場からいなくする
					m_Object.SetActive(false);
				
					m_State = eAIState.AI_STATE_KILL;
					m_Eai 			= eEAI.EAI_KILL;
				}
				break;
		};
	}

	/// <summary>
	/// Order matters: the base update runs first, then the appear delay, then the AI, and last the
	/// position copy from m_Beh.
	/// </summary>
	public override void UpdateEnemy(float px, float pz)
	{
		if (m_MakeMap == null) {
			return;
		}
		
		base.UpdateEnemy(px, pz);
		
		//	レースのスタートが切れていない場合はスキップする。
		if( m_AppearWait > 0.0f ) {
			// The delay only counts down while the race is running. When it drops below zero it is
			// clamped and the enemy is shown; until then the method returns early.
			if ( m_MakeMap.IsRaceStatRace() == true ) {
				m_AppearWait -= Time.deltaTime;
			}
			if ( m_AppearWait < 0.0f ) {
				m_AppearWait = 0.0f;
				
				SetRenderer(true);
			} else {
				return;
			}
		}


		/////////////
		// 戦闘開始
		/////////////
		if( m_MakeMap.IsRaceStatRace() == true && Freezed == false || m_HP == 0 ) {
			// The condition groups as (race running and not frozen) or HP is zero, so a dead enemy
			// still updates while frozen or before the race.
			switch (m_Type) {
				case cChaseEnemy.eAIType.AI_NONE:
					break;
				
				case cChaseEnemy.eAIType.AI_PATTERN1:
				case cChaseEnemy.eAIType.AI_PATTERN2:
				case cChaseEnemy.eAIType.AI_PATTERN3:
				case cChaseEnemy.eAIType.AI_PATTERN4:
					UpdateA(px, pz);
					break;
			};
		}
		
		// Overwrites this frame's values with the behaviour's position.
		m_X 		= m_Beh.m_X;
		m_Y 		= m_Beh.m_Y;
		m_Z 		= m_Beh.m_Z;
	}
	
	/// <summary>
	/// Forwards to the base fade-in.
	/// </summary>
	public void SetFadeIn(bool val)
	{
		base.SetFadeIn(val);
	}
}
