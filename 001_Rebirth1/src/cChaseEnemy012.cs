/*
 * Spawns and drives one kind of chase-mode enemy from a shared prefab, whose behaviour component
 * holds its attack tuning and position. The static preload caches the prefabs once behind a flag,
 * and unload clears them. EntryEnemy needs m_MakeMap set; it builds the instance and fills the
 * behaviour's timings from the target array. UpdateEnemy waits out the appear delay, then runs
 * UpdateA, which handles falling into holes, fence hits and removal. ExecDamage and SetDead handle
 * hits and death, spawning hit and fade effects and a particle stream.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.Sys;
using Rebirth1.UI;

public class cChaseEnemy012 : cChaseEnemy
{
	/// <summary>
	/// Enemy-specific step that UpdateA switches on, kept alongside the base class m_State.
	/// </summary>
	public enum eEAI
	{
		EAI_NONE,
		EAI_FALL,
		EAI_DEAD,
		EAI_KILL,
		EAI_01_RUN,
	}
	public eEAI m_Eai;

	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne004_002/";

	mbChaseEnemy012				m_Beh = null;

	/// <summary>
	/// Read through m_Beh, so these are only usable after EntryEnemy has set it.
	/// </summary>
	string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
	string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
	/// <summary>
	/// Prefab originals shared by every instance; preload fills them and unload nulls them.
	/// </summary>
	static GameObject			m_Enemy12Org = null;
	static GameObject			m_HitEffect01Org = null;
	static GameObject			m_HitEffect02Org = null;
	static GameObject			m_OutEffect00Org = null;
	string BODY_ROOT = "en_004_002_body";

	Animator					m_Anim;
	Quaternion					m_Quat1;
	Quaternion					m_Quat2;

	/// <summary>
	/// preload runs in the constructor, so the prefabs exist before EntryEnemy; the static flag
	/// keeps repeated construction from reloading.
	/// </summary>
	public cChaseEnemy012(GameObject obj) : base(obj){ preload(); m_Anim = null; m_EnemyId = 12; }

	///////////////////////////////////////
	// 読み込みロック
	static bool m_Loaded = false;
	
	// キャッシュ用
	float LOCKON_POS_Z { get { return m_Beh.LOCKON_POS_Z; } }
	/// <summary>
	/// Also read through m_Beh, so only valid after EntryEnemy.
	/// </summary>
	float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
	float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

	///////////////////////////////////////
	// 読み込み
	public static void preload()
	{
		// Only the first call loads; unload clears the flag, so a later preload loads again.
		if(!m_Loaded){
			string ASSET_PATH = "Assets/ABResources/Chase/";
			m_Enemy12Org = cResources.Load(ASSET_PATH + "Enemy/enemy012.prefab") as GameObject;

			m_HitEffect01Org = cResources.Load(ASSET_PATH + "Effect/Hit/Eff_Hit_Demo_00.prefab") as GameObject;
			m_HitEffect02Org = cResources.Load(ASSET_PATH + "Effect/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
			m_OutEffect00Org = cResources.Load(ASSET_PATH + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
			
			mbChaseEnemy012.preload();
			m_Loaded = true;
		}
	}
	
	///////////////////////////////////////
	// アンロード
	public static void unload()
	{
		m_Enemy12Org = null;
		m_HitEffect01Org = null;
		m_HitEffect02Org = null;
		m_OutEffect00Org = null;
		mbChaseEnemy012.unload();
		m_Loaded = false;
	}

	~cChaseEnemy012(){ }

	public override GameObject EntryEnemy(Transform parent,
											cChaseItem.eItemKind kind,
											int posX, bool group, int delay, int[] target)
	{
		// Spawns nothing and returns null when there is no map or no floor at Z 10.
		if (m_MakeMap == null) return null;
		if (!m_MakeMap.ExistFloor(10.0f)) return null;

		m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_012_DEFENSE);
		m_Attribute = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_012_ATTRIBUTE);
		m_Attribute2 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_012_ATTRIBUTE2);

		m_IsGroup = group;
		// Default X, offset by 2; the ENEMY_012_01 case replaces it.
		m_X = (float)posX - 2.0f;
		m_Z = 0.0f;

		m_Object = null;
		m_Kind = kind;
		m_Type = cChaseEnemy.eAIType.AI_NONE;
		m_Object = Object.Instantiate(m_Enemy12Org, m_Enemy12Org.transform.position, m_Enemy12Org.transform.rotation) as GameObject;
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy012>();
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;

		switch(kind){
		case cChaseItem.eItemKind.ENEMY_012_01:
			// Example: posX 25 gives X 0.5, and target[0] 3 gives Z equal to the player offset
			// plus 1.0, since 3 * 0.1 / 0.3 is 1.
			float sx = ((float)posX - 20.0f) * 0.1f;
			float sz = (m_MakeMap.GetPlayerOffset() + ((float)target[0]  * 0.1f / 0.3f));
			m_X = sx;
			m_Z = sz;
			m_Object.transform.parent = parent;
			m_Object.name = "enemy012_01";
			m_State = eAIState.AI_STATE_RUN;
			m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
			// Each timing comes from target[1] to target[6], so target needs at least seven
			// entries; zero or negative entries count as 1, e.g. target[2] of 0 gives a search
			// speed of 0.02.
			m_Beh.ATK01_WAIT1 = (target[1] <= 0 ? 1 : target[1]) * 0.01f;
			m_Beh.ATK01_SEARCH_SPD = (target[2] <= 0 ? 1 : target[2]) * 0.02f;
			m_Beh.ATK01_SEARCH_TIME = (target[3] <= 0 ? 1 : target[3]) * 0.01f;
			m_Beh.ATK01_LASER_SPD = (target[4] <= 0 ? 1 : target[4]) * 0.1f;
			m_Beh.ATK01_LASER_TIME = (target[5] <= 0 ? 1 : target[5]) * 0.01f;
			m_Beh.ATK01_MOVE_SPD2 = (target[6] <= 0 ? 1 : target[6]) * 1.0f;
			break;

		// These kinds destroy the new instance at once and return null.
		case cChaseItem.eItemKind.ENEMY_012_02:
		case cChaseItem.eItemKind.ENEMY_012_03:
		case cChaseItem.eItemKind.ENEMY_012_04:
			Object.Destroy(m_Object);
			m_Object = null;
			return null;
		}

		// Kinds not handled above keep m_Type AI_NONE, so UpdateEnemy never runs UpdateA for them.
		if(m_Object){
			m_Anim = m_Object.GetComponentInChildren<Animator>();

			Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
			// If several transforms are named Hips, the last one found becomes the emitter.
			foreach(Transform tran in trans){
				if(tran.name == "Hips"){
					m_Emitter = tran.gameObject;
				}
			}
			SetEntry(0, "Hips", new Vector3(0, 0.5f, 0), 0.6f, 0.65f, false);

			m_Rigidbody2D.mass = 1.0f;
			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

			// The 2D collider stands for the lane position: X is scaled by the lane size and Z by
			// the collision scale into the Y axis; UpdateA divides these back out.
			m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
			m_Collision2D.layer = 19;
			
			SetupAlphaShader("dummy", BODY_ROOT);
			m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Object, 16);

			GetObjControl();	// オブジェクト管理取得

			// Starting position goes to the behaviour, which UpdateEnemy reads back every frame.
			m_Beh.m_X = m_X;
			m_Beh.m_Z = m_Z;
			m_Eai = eEAI.EAI_01_RUN;
		}

		return m_Object;
	}

	///////////////////////////////////////
	// 破壊

	// やられた
	void SetDead(cChaseEnemy.eCauseOfDeath deadType)
	{
		// Collision is switched off before the effects spawn, so no further hits register on a
		// dying enemy.
		SetCollision2D(false);
		RemoveCollision();

		m_CauseOfDeath = deadType;
		// Running audio is stopped once, and only if an object control exists.
		if(m_Running && m_ObjControl != null){
			if(m_ObjControl.audio != null) m_ObjControl.audio.Stop();
			m_Running = false;
		}

		m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
		m_State = eAIState.AI_STATE_DEAD;
		m_Alpha = 1;

		m_HP = 0;
		GameObject hitEffect = null;
		// Weapon kills get the first hit effect and other causes the knock-hit effect. The
		// fade-out effect is always added. Both are parented to the enemy so they follow it.
		if(deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON){
			hitEffect = Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		}else{
			hitEffect = Object.Instantiate(m_HitEffect01Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		}
		hitEffect.transform.parent = m_Object.transform;
		hitEffect = Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		hitEffect.transform.parent = m_Object.transform;

		// Deaths by fence emit no life stream.
		if(deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE){
			int Particle = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_012_PARTICLE);
			int Energy = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_012_ENERGY);
			EmitLifeStream(m_Object, 0, Particle, Energy);
		}
		ExecDead();
	}

	// 攻撃情報セット
	void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
	{
		cChaseAttackInfo attackInfo = m_Object.GetComponent<cChaseAttackInfo>();
		// Reuses an existing component, or adds one if none is present.
		if(attackInfo == null) attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
		attackInfo.m_Kind = kind;
		attackInfo.m_SpeedDeceleration = decval;
	}

	protected override void ExecDamage(long damageValue)
	{
		// Once dead, the enemy ignores damage and skips the base call too.
		if(m_State == eAIState.AI_STATE_DEAD) return;

		// Non-positive damage does nothing here but still reaches base.ExecDamage. The HP test
		// below runs before that base call, so it sees the HP left by earlier hits.
		if(damageValue <= 0){
		}else if(m_HP <= 0){
			m_HP = 0;
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
			m_State = eAIState.AI_STATE_DEAD;
			SetFadeIn(false);
			SetDead(eCauseOfDeath.HIT_TO_WEAPON);
			m_Anim.SetBool(STATE_DEATH, true);
			if(si != null) si.SendMessage("SetGauge", 0.0f);
			DestroyLockOn();
		}else{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
			m_Beh.Damage();
			// Gauge shows the remaining fraction, e.g. 30 of 120 HP gives 0.25.
			if(si != null) si.SendMessage("SetGauge", (float)m_HP / (float)m_MaxHP);
		}

		base.ExecDamage(damageValue);
	}

	/// <summary>
	/// Dies on the first fence-hit object that has a cChaseCollision and is a child of this enemy.
	/// </summary>
	void CheckDead(){
		if(m_MakeMap == null) return;
		ArrayList list = m_MakeMap.GetEnemyFenceHit();
		for(int i = 0; i < list.Count; i++){
			GameObject obj = list[i] as GameObject;
			cChaseCollision col = obj.GetComponentInChildren<cChaseCollision>();
			if(col != null && IsChild(obj)){
				m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				m_State = eAIState.AI_STATE_DEAD;
				SetDead(eCauseOfDeath.HIT_TO_FENCE);
				DestroyLockOn();
				break;
			}
		}
	}
	
	float m_interTimeMax;
	float m_interTime;
	/// <summary>
	/// Fall rate, set when the enemy leaves the floor.
	/// </summary>
	float m_Drop;
	void UpdateA(float px, float pz)
	{
		UpdateLockOn();

		float dt2 = GetDeltaTime();

		// 穴に墜ちた判定
		if(m_State != eAIState.AI_STATE_FALL
			&& m_State != eAIState.AI_STATE_KILL
			&& !m_MakeMap.ExistFloor(m_Z)){
			// Losing the floor while not falling or killed disables collision, pushes the 2D body
			// down and switches to EAI_FALL, dropping 0.25 per second.
			SetCollision2D(false);
			m_Move2D.SetDirection(0.0f, -1.0f);
			m_Eai = eEAI.EAI_FALL;
			m_Drop = 0.25f;
		}

		float laneSizeZ = m_MakeMap.GetLaneSize();
		float collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
		// Lane X and Z are recovered from the collider, with Z clamped to POS_Z_LIMIT.
		m_X = m_Collision2D.transform.position.x / laneSizeZ;
		m_Z = m_Collision2D.transform.position.y / collision2DScaleY;
		if(m_Z < POS_Z_LIMIT) m_Z = POS_Z_LIMIT;

		switch(m_Eai){
		case eEAI.EAI_NONE:
			break;

		case eEAI.EAI_01_RUN:
			CheckDead();
			break;

		// 消滅
		case eEAI.EAI_KILL:
			// Removes the object and its collision and clears both states, so later updates do
			// nothing.
			SeSuccession();
			DestroyLockOn();
			Object.Destroy(m_Object);
			m_Object = null;
			m_ObjControl = null;
			DestroyCollision();
			m_State = eAIState.AI_STATE_NONE;
			m_Eai = eEAI.EAI_NONE;
			break;

		// 穴に落ちていく
		case eEAI.EAI_FALL:
			// Scaled by the frame time, so at 0.25, m_Y drops 0.25 per second.
			m_Y -= m_Drop * dt2;

			// Below Z -5 the object is hidden and EAI_KILL removes it on the next update.
			if(m_Z < -5.0f){
				m_Object.SetActive(false);
				m_State = eAIState.AI_STATE_KILL;
				m_Eai = eEAI.EAI_KILL;
			}
			break;
		}
	}

	public override void UpdateEnemy(float px, float pz)
	{
		if(m_MakeMap == null) return;
		base.UpdateEnemy(px, pz);

		// The appear wait counts down only during the race. When it passes zero the renderer turns
		// on; until then nothing else runs.
		if(m_AppearWait > 0){
			if(m_MakeMap.IsRaceStatRace()){
				m_AppearWait -= Time.deltaTime;
			}
			if(m_AppearWait < 0){
				m_AppearWait = 0;
				SetRenderer(true);
			}else{
				return;	// 出現待ち
			}
		}

		// The AI runs during the race when not frozen, or whenever HP is zero, so a death can play
		// out outside the race.
		if((m_MakeMap.IsRaceStatRace() && !Freezed) || m_HP == 0){
			switch(m_Type){
			case eAIType.AI_NONE:
				break;

			case eAIType.AI_PATTERN1:
			case eAIType.AI_PATTERN2:
			case eAIType.AI_PATTERN3:
			case eAIType.AI_PATTERN4:
				UpdateA(px, pz);
				break;
			}
		}

		// Position always comes back from the behaviour, overriding what UpdateA computed this
		// frame.
		m_X = m_Beh.m_X;
		m_Y = m_Beh.m_Y;
		m_Z = m_Beh.m_Z;
	}

	public void SetFadeIn(bool val)
	{
		base.SetFadeIn(val);
	}
}
