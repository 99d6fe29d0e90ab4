/*
 * Drives one chase-mode enemy (prefab enemy022) that is tuned for warping and firing bullets. It
 * spawns from statically cached prefabs and takes its tuning from stage parameters and the spawn's
 * target array. UpdateEnemy waits out the appear delay and then runs UpdateA while the race is
 * running. UpdateA recovers the position from the 2D collider and handles fence deaths, falling
 * and removal. The paired mbChaseEnemy022 behaviour holds the position and the attack settings,
 * and at the end of each update this class copies m_X, m_Y and m_Z back from it. Weapon damage and
 * fence hits both lead to SetDead, which spawns the effects and calls ExecDead.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;

/// <summary>
/// Per-instance logic; its prefab templates are static and shared by every instance.
/// </summary>
public class cChaseEnemy022 : cChaseEnemy
{
	/// <summary>
	/// Local AI phase used by UpdateA, kept separately from the base m_State.
	/// </summary>
	public enum eEAI
	{
		EAI_NONE,
		EAI_FALL,
		EAI_DEAD,	// 撃破された
		EAI_KILL,	// 消失した

		EAI_01_RUN,
	}
	
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_001/";
	
	/// <summary>
	/// Becomes EAI_01_RUN only when EntryEnemy actually creates the object.
	/// </summary>
	public cChaseEnemy022.eEAI				m_Eai;
	
	/// <summary>
	/// Behaviour on the spawned prefab that supplies the state names, the limits and the attack
	/// fields.
	/// </summary>
	private mbChaseEnemy022					m_Beh;

	/// <summary>
	/// Filled once by preload and nulled by unload.
	/// </summary>
	private static GameObject 				m_Enemy22Org;
	private static GameObject 				m_HitEffect01Org;
	private static GameObject 				m_HitEffect02Org;
	private static GameObject 				m_OutEffect00Org;
	
	// アニメ
	private Animator						m_Anim;
	
	// 振り替え
	private string 							BODY_ROOT = "en_008_001_body";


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
	/// Reading these before EntryEnemy has set m_Beh would dereference null.
	/// </summary>
	private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }

	//  Variable
	private float LOCKON_POS_Z	{ get { return m_Beh.LOCKON_POS_Z; } }
	/// <summary>
	/// Lower bound applied to m_Z in UpdateA.
	/// </summary>
	private float POS_Z_LIMIT	{ get { return m_Beh.POS_Z_LIMIT; } }

	/// <summary>
	/// Triggers the one-time asset load so EntryEnemy can instantiate straight away.
	/// </summary>
	public cChaseEnemy022(GameObject obj) :
		base(obj)
	{
		preload();
		m_Anim 				= null;
		
		m_EnemyId 			= 22;
	}
	
	/// <summary>
	/// Set after a successful preload pass and cleared by unload.
	/// </summary>
	private static bool m_Loaded = false;
	
	public static void preload()
	{
		if (m_Loaded == false) {
			var base_path = "Assets/ABResources/Chase/";
			
			m_Enemy22Org 		= Rebirth1.Sys.cResources.Load(base_path + "Enemy/enemy022.prefab") as GameObject;
			m_HitEffect01Org	= Rebirth1.Sys.cResources.Load(base_path + "Effect/Hit/Eff_Hit_Demo_00.prefab") as GameObject;
			m_HitEffect02Org	= Rebirth1.Sys.cResources.Load(base_path + "Effect/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
			m_OutEffect00Org	= Rebirth1.Sys.cResources.Load(base_path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
			
			mbChaseEnemy022.preload();
			
			m_Loaded = (true);
		}
	}
	
	/// <summary>
	/// Releases the cached templates and allows a later preload to run again.
	/// </summary>
	public static void unload()
	{
		m_Enemy22Org 		= null;
		m_HitEffect01Org 	= null;
		m_HitEffect02Org 	= null;
		m_OutEffect00Org 	= null;

		mbChaseEnemy022.unload();
		
		m_Loaded = (false);
	}
	
	~cChaseEnemy022()
	{
	}

	/// <summary>
	/// Returns the spawned object, or null for no map, no floor at 10.0, or the unsupported
	/// ENEMY_022_02..04 kinds. The _01 kind reads target[0] to target[4].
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
		m_Defense			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_022_DEFENSE);
		m_Attribute			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_022_ATTRIBUTE);
		m_Attribute2		= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_022_ATTRIBUTE2);
		
		m_IsGroup 			= (group);
				
		// Kept only for kinds absent from the switch, since the _01 branch replaces it.
		m_X 				= posX - 2.0f;			// レーンから中央への補正
		m_Z 				= 0.0f;
		
		m_Object 			= null;
		
		m_Kind 				= kind;
		
		m_Type      		= cChaseEnemy.eAIType.AI_NONE;

		// The behaviour must exist on the prefab; it is linked to this enemy and the map before
		// tuning.
		m_Object 			= Instantiate(m_Enemy22Org, m_Enemy22Org.transform.position, m_Enemy22Org.transform.rotation) as GameObject;
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy022>();
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;
		
		switch (m_Kind) {
			case cChaseItem.eItemKind.ENEMY_022_01:
			{
				// Example: posX 18 gives x = (18 - 20) * 0.1 = -0.2.
				var x = (posX - 20) *0.1f;
				// For example, target[0] = 6 adds 6 * 0.1 / 0.3 = 2.0 to the player offset.
				var z = m_MakeMap.GetPlayerOffset() + ((float) target[0] * 0.1f/0.3f); // 0.1 = fps = 0.3 が体当り(敵速度)の目安
				
				m_X = x;
				m_Z = z;
				
				m_Object.transform.parent 	= parent;
				m_Object.name 			= "enemy022_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				
				// ATTACK
				m_Beh.ATK01_WAIT1			= (target[1] <= 0 ? 1 : target[1]) * 0.01f; // 次のアクション開始までの期間
				// Zero or negative entries become 1; for example, target[4] = 5 gives a bullet
				// scale of 0.5.
				m_Beh.ATK01_WARP_NUM		= (target[2] <= 0 ? 1 : target[2]); // ワープ回数
				m_Beh.ATK01_BULLET_SPEED	= (target[3] <= 0 ? 1 : target[3]) * 1.0f; // 弾速度
				m_Beh.ATK01_BULLET_SCALE	= (target[4] <= 0 ? 1 : target[4]) * 0.1f; // 弾の大きさ
			}
			break;
			
			// Not handled for this enemy: the fresh instance is destroyed and null returned.
			case cChaseItem.eItemKind.ENEMY_022_02:
			case cChaseItem.eItemKind.ENEMY_022_03:
			case cChaseItem.eItemKind.ENEMY_022_04:
				Destroy(m_Object);
				return null;
		}

		if (m_Object) {
			m_Anim = m_Object.GetComponentInChildren<Animator>();
			
			// The last child named Hips wins as emitter.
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
			// Uses the inverse of the scaling UpdateA applies when it reads the position back.
			m_Collision2D.transform.position 	= new Vector3(m_X*m_MakeMap.GetLaneSize(),m_Z*m_MakeMap.GetCollision2DScaleY(),0);
			m_Collision2D.layer 				= 18;
			
			SetupAlphaShader("dummy", BODY_ROOT);
			
			m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Object, 16);
			
			GetObjControl();
			// ビヘイビアに初期位置を教える
			m_Beh.m_X = m_X;
			// From here on, the behaviour's coordinates are authoritative.
			m_Beh.m_Z = m_Z;
						
			// 開始
			m_Eai = cChaseEnemy022.eEAI.EAI_01_RUN;
		}
		
		return m_Object;
	}
	
	/// <summary>
	/// Collision goes off before anything else so the dying enemy cannot be hit again or trip the
	/// fence check.
	/// </summary>
	void SetDead(eCauseOfDeath deadType)
	{
		SetCollision2D(false);		// ２ＤコリューダはすぐOFF
		RemoveCollision();			// あたり判定は中止！
		
		m_CauseOfDeath = deadType;
		
		// Clearing m_Running keeps the loop sound from being stopped twice.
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
		
		// エフェクト出し分け
		GameObject obj = null;
		// HIT_TO_WEAPON uses Eff_Hit_Demo_00 and other causes use the knock-hit effect; all
		// effects become children of the enemy.
		if (deadType != eCauseOfDeath.HIT_TO_WEAPON) {
			obj = Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		} else {
			obj = Instantiate(m_HitEffect01Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		}

		obj.transform.parent = m_Object.transform;
		obj = Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		obj.transform.parent = m_Object.transform;
		
		// Life stream particles and energy come from stage parameters and are skipped for fence
		// deaths.
		if (deadType != eCauseOfDeath.HIT_TO_FENCE) {
			var mat = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_022_PARTICLE);
			var wat = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_022_ENERGY);
			EmitLifeStream(m_Object, 0f, (int)mat, (int) wat);
		}
		
		// Hands off to the base death handling once local state is final.
		ExecDead();
	}

	/// <summary>
	/// Creates cChaseAttackInfo on demand and overwrites its fields.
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
	/// Damage after death is dropped without calling the base. The HP test sees m_HP before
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
		
		// Zero or negative damage gives no local reaction but still goes to the base.
		if (damageValue <= 0) {
			// ダメージの計算方法が無いため
		} else if (m_HP <= 0) {
			m_HP = 0;

			// LIFESTREAMの定型部
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			// The run loop is stopped here as well as in SetDead.
			m_Beh.StopAudio(m_Beh.SE_RUN_LOOP);

			// 状態による変化
			m_State = eAIState.AI_STATE_DEAD;
			// SetFadeIn(false) runs before SetDead, and the death animation flag is set last.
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
			// Survivable hit: the behaviour reacts and the gauge shows m_HP / m_MaxHP, for example
			// 45 / 90 = 0.5.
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
		// Scans the map's fence hits; the first one belonging to this enemy kills it and ends the
		// scan.
		if (m_MakeMap == null) {
			return;
		}
		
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
	/// Runs only for the AI_PATTERN1..4 types, called from UpdateEnemy.
	/// </summary>
	void UpdateA(float px, float pz)
	{
		UpdateLockOn();
		
		float deltatime = Time.deltaTime;			                // Machineスピード比較用
		float udeltatime = GetDeltaTime();							// Updateスピード比較用
		
		// Detects a missing floor under m_Z unless the enemy is already falling or being removed,
		// and switches it to the falling phase at drop speed 0.25.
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
	
		// Converts collider space back to lane units, for example y 4.0 with scale 2.0 gives m_Z
		// 2.0, then clamps m_Z to POS_Z_LIMIT.
		m_X					= m_Collision2D.transform.position.x / sz;
		m_Z					= m_Collision2D.transform.position.y / csz;
		if( m_Z < POS_Z_LIMIT ) {
			m_Z 			= POS_Z_LIMIT;
		}
		switch (m_Eai) {
			case cChaseEnemy022.eEAI.EAI_NONE:
				break;
			case cChaseEnemy022.eEAI.EAI_01_RUN:
				CheckDead();
				break;
			
			// One-shot teardown; both phases return to NONE so later frames skip it.
			case cChaseEnemy022.eEAI.EAI_KILL:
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
			
			case cChaseEnemy022.eEAI.EAI_FALL:
				// 落下吸収時の落下時にはコリジョンはOFFにしている。
				m_Y -= m_Drop * udeltatime;
			
				// Below -5 the object is deactivated, and EAI_KILL destroys it next frame.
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
	/// The base update runs first, then the appear countdown, then the AI, and finally the position
	/// sync from m_Beh.
	/// </summary>
	public override void UpdateEnemy(float px, float pz)
	{
		if (m_MakeMap == null) {
			return;
		}
		
		base.UpdateEnemy(px, pz);
		
		//	レースのスタートが切れていない場合はスキップする。
		if( m_AppearWait > 0.0f ) {
			// The countdown advances only during the race; the enemy becomes visible once it
			// passes zero.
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
			// Runs when (race running and not frozen) or HP is zero.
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
		
		// Final position for this frame comes from the behaviour.
		m_X 		= m_Beh.m_X;
		m_Y 		= m_Beh.m_Y;
		m_Z 		= m_Beh.m_Z;
	}
	
	/// <summary>
	/// Plain pass-through to the base implementation.
	/// </summary>
	public void SetFadeIn(bool val)
	{
		base.SetFadeIn(val);
	}
}
