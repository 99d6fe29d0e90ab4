/*
 * Spawns and drives one chase-stage enemy type by pairing this controller with an mbChaseEnemy017
 * component on an instantiated prefab. preload loads the shared prefabs once into static fields,
 * and EntryEnemy decodes the spawn parameters into positions, waits and speeds on that component.
 * Each frame UpdateEnemy counts down the appear wait, may run UpdateA for falling, fence checks
 * and teardown, then copies the component's X/Y/Z back. ExecDamage, CheckDead and SetDead handle
 * hits, fence deaths and the death effects, stopping attack and running audio before the object
 * goes away.
 */
using UnityEngine;
using Rebirth1.Chase; // 独自名前空間
using Rebirth1; // 独自名前空間

//===========================================================================
//【Enemy017クラス】
//===========================================================================
public class cChaseEnemy017 : cChaseEnemy
{
	// キャラクタの環境 /////////////
	public const string	EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne006_001/";
	/// <summary>
	/// Shared by every instance, so the prefab loads happen once until unload clears this flag.
	/// </summary>
	static private bool m_Loaded = false;

	// モデリングエフェクト
	static private GameObject	m_Enemy17Org;
	static private GameObject	m_HitEffect01Org;
	static private GameObject	m_HitEffect02Org;
	static private GameObject	m_OutEffect00Org;
	static private GameObject	m_DrillAttack_00Org;
	static private GameObject	m_TyphoonAttack_00Org;
	/// <summary>
	/// Divisor for splitting posX in EntryEnemy: the remainder below 100 becomes the lane position.
	/// </summary>
	private const int TURN_MASK = 100;
	private string ATK_TURN_END;

	string BODY_ROOT = "mdl_all";

	public eEAI	m_Eai;
	/// <summary>
	/// These getters forward to m_Beh, so they can only be read after EntryEnemy has assigned it.
	/// </summary>
	private string STATE_DEATH_RIGHT { get { return m_Beh.STATE_DEATH_RIGHT; } }
	private string STATE_DEATH_LEFT { get { return m_Beh.STATE_DEATH_LEFT; } }
	private string STATE_DAMAGE_RIGHT { get { return m_Beh.STATE_DAMAGE_RIGHT1; } }
	private string STATE_DAMAGE_LEFT { get { return m_Beh.STATE_DAMAGE_LEFT1; } }
	private string STATE_ATTACK001_RIGHT { get { return m_Beh.STATE_ATTACK001_RIGHT; } }
	private string STATE_ATTACK001_LEFT { get { return m_Beh.STATE_ATTACK001_LEFT; } }

	private string STATE_ATTACK002_RIGHT { get { return m_Beh.STATE_ATTACK002_RIGHT; } }
	private string STATE_ATTACK002_LEFT { get { return m_Beh.STATE_ATTACK002_LEFT; } }

	private string STATE_RIGHT_ROTATION { get { return m_Beh.STATE_RIGHT_ROTATION; } }
	private string STATE_RIGHT_ROTATION_SW { get { return m_Beh.STATE_RIGHT_ROTATION_SW; } }
	private string STATE_LEFT_ROTATION { get { return m_Beh.STATE_LEFT_ROTATION; } }
	private string STATE_LEFT_ROTATION_SW { get { return m_Beh.STATE_LEFT_ROTATION_SW; } }
	private string STATE_ATTACK003 { get { return m_Beh.STATE_ATTACK003; } }
	private float LOCKOFF_POS_Z { get { return m_Beh.LOCKOFF_POS_Z; } }
	private float ATK01_DECELERATION { get { return m_Beh.ATK01_DECELERATION; } }
	private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }

	private float ATK03_POS_Z0 { get { return m_Beh.ATK03_POS_Z0; } }
	private float ATK03_MOVE_SPD1 { get { return m_Beh.ATK03_MOVE_SPD1; } }
	private float ATK03_MOVE_SPD2 { get { return m_Beh.ATK03_MOVE_SPD2; } }
	private float ATK03_POS_ZA { get { return m_Beh.ATK03_POS_ZA; } }
	private float ATK03_MOVE_SPDX { get { return m_Beh.ATK03_MOVE_SPDX; } }
	private float ATK04_POS_Z0 { get { return m_Beh.ATK04_POS_Z0; } }

	private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

	// 個別変数 ///////
	private GameObject m_AttackObj;
	private AudioSource m_AttackAudio;
	private Animator	m_Anim;
	private Quaternion	m_Quat1;
	private Quaternion	m_Quat2;
	private float	m_interTimeMax;
	private float	m_interTime;
	private float	m_Drop;
	private float	m_MoveZ;
	private mbChaseEnemy017	m_Beh;

	// コンストラクタ ///////////////
	public cChaseEnemy017(GameObject obj) : base(obj)
	{
		// Loads the static prefabs before anything is spawned; repeat calls return at once because
		// of m_Loaded.
		preload();
		m_Anim = null;
		m_EnemyId = 17;
	}

	// プリロード
	static public void preload()
	{
		if (false == m_Loaded)
		{
			string PATH = "Assets/ABResources/Chase/";
			m_Enemy17Org = Rebirth1.Sys.cResources.Load(PATH + "Enemy/enemy017.prefab") as GameObject;
			m_HitEffect01Org = Rebirth1.Sys.cResources.Load(PATH + "Effect/Hit/Eff_Hit_Demo_00.prefab") as GameObject;
			m_HitEffect02Org = Rebirth1.Sys.cResources.Load(PATH + "Effect/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
			m_OutEffect00Org = Rebirth1.Sys.cResources.Load(PATH + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab") as GameObject;
			m_DrillAttack_00Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_en006_001_DrillAttack_00.prefab") as GameObject;
			m_TyphoonAttack_00Org = Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_en006_001_TyphoonAttack_00.prefab") as GameObject;
			// The behaviour class keeps its own shared resources, loaded and released alongside
			// these.
			mbChaseEnemy017.preload();
			m_Loaded = true;
		}
	}

	// アンロード
	static public void unload()
	{
		m_Enemy17Org = null;
		m_HitEffect01Org = null;
		m_HitEffect02Org = null;
		m_OutEffect00Org = null;
		m_DrillAttack_00Org = null;
		m_TyphoonAttack_00Org = null;
		// After this, the next preload call loads everything again, because the flag is reset.
		mbChaseEnemy017.unload();
		m_Loaded = false;
	}

	// デストラクタ ///////////////
	~cChaseEnemy017()
	{
	}

	// 敵更新
	public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
	{
		// Returns null and spawns nothing when there is no map or no floor at depth 10.0.
		if (m_MakeMap == null) return null;
		if (!m_MakeMap.ExistFloor(10.0f)) return null;

		m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_017_DEFENSE);
		m_Attribute = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_017_ATTRIBUTE);
		m_Attribute2 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_017_ATTRIBUTE2);

		m_IsGroup = group;

		// Example: posX 203 gives a = 2 and b = 3, so m_X starts at 1.0; the 017_01/02 case then
		// overwrites it.
		int a = posX / TURN_MASK;
		int b = posX - a * TURN_MASK;

		m_X = (float)(b - 2.0f);
		m_Z = 0.0f;

		m_Object = null;
		m_Kind = kind;
		m_Type = eAIType.AI_NONE;
		m_Object = Instantiate(m_Enemy17Org, m_Enemy17Org.transform.position, m_Enemy17Org.transform.rotation) as GameObject;
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy017>();
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;

		switch (kind) 
		{
		case cChaseItem.eItemKind.ENEMY_017_01:
		case cChaseItem.eItemKind.ENEMY_017_02:
			// Example: posX 25 gives an X of 0.5 for this pattern.
			float ATK01_POS_X0 = (float)(posX - 20) * 0.1f;
			// target[0] of 9 adds 3.0 to the player offset; target[1] of 150 gives a wait of 1.5
			// and target[2] of 40 a speed of 4.0, so ATK01_POS_Z1 ends 6.0 past d.
			float d = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
			var d2 = ((float)(target[1]) * 0.01f);
			var SPEED = ((float)(target[2]) * 0.1f);
			m_X = ATK01_POS_X0;
			m_Z = d;
			m_Object.transform.parent = parent;
			m_Object.name = "enemy017_01";

			// AIタイプをなくした
			m_State = eAIState.AI_STATE_RUN;
			m_Beh.ATK01_POS_X0 = m_X;
			m_Beh.ATK01_POS_Z0 = d;
			m_Beh.ATK01_SPEED1 = (float)(SPEED);
			m_Beh.ATK01_POS_Z1 = d + SPEED * d2;
			m_Beh.ATK01_POS_ZE = d;
			// The sign is +1 when target[3] is in 0..179 and -1 otherwise; the size is target[5]
			// tenths.
			m_Beh.ATK01_DIRECTION = (target[3] >= 0 && target[3] < 180 ? 1 : -1) * (target[5] * 0.1f);
			m_Beh.ATK01_WAIT1 = d2;
			m_Beh.ATK01_WAIT2 = (float)(target[4]) * 0.01f;
			m_Beh.ATK01_WAIT3 = (float)(target[6]) * 0.01f;
			break;
		case cChaseItem.eItemKind.ENEMY_017_03:
		case cChaseItem.eItemKind.ENEMY_017_04:
			var rawInt = target[0];
			// Integer division packs two values into target[0]: 5030 gives a distance of 5 and a
			// wait of 30 tenths, 3.0 seconds.
			var SPEED2 = rawInt  / 1000;
			var fwait = rawInt - SPEED2 * 1000;
			var d3 = m_MakeMap.GetPlayerOffset() + SPEED2;
			m_Beh.ATK01_POS_Z0 = m_Z = ATK03_POS_Z0;
			m_Beh.ATK01_POS_Z1 = d3;
			// Divides by whatever ATK01_SPEED1 the behaviour already holds, because this branch
			// never assigns it.
			m_Beh.ATK01_WAIT1 = (d3 - m_Z) / m_Beh.ATK01_SPEED1;
			m_Beh.ATK01_WAIT2 = (float)fwait * 0.1f;
			m_Beh.ATK01_DIRECTION = (kind == cChaseItem.eItemKind.ENEMY_017_03) ? 1 : -1;
			sj = (m_X < 0) ? 2 : -2;
			m_Object.transform.parent = parent;
			m_Object.name = kind.ToString();
			// AIタイプをなくした
			m_State = eAIState.AI_STATE_RUN;

			m_Beh.ATK01_POS_ZE = ATK03_POS_Z0;
			m_Beh.ATK01_WAIT3 = 0.0f;

			break;
		}

		if (m_Object)
		{
			// Both branches above have already read the real kind, so from here on every variant
			// is tagged as 017_01.
			m_Kind = cChaseItem.eItemKind.ENEMY_017_01;

			m_Anim = m_Object.GetComponentInChildren<Animator>();

			// エントリー
			SetEntry(delay, "Hips", 0.6f, 0.65f);
			// MAPに対して常に固定の大きさのキャラクタを登場させたい場合こちら
			m_Rigidbody2D.mass = 1.0f;

			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

			// コリジョン
			m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
			m_Collision2D.layer = 18;

			// 初期設定
			SetupAlphaShader("dummy", BODY_ROOT); // Dummy
			m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Object, 16);

			// スクリプト機能の取得
			GetObjControl();

			// The behaviour starts from the same decoded position that this controller uses.
			m_Beh.m_X = m_X;
			m_Beh.m_Z = m_Z;
			m_Eai = eEAI.EAI_01_RUN;
		}

		return m_Object;
	}

	private void SetDead(eCauseOfDeath deadType)
	{
		// Attack audio is stopped before its owning object is destroyed so that no sound keeps
		// playing after the death.
		if (m_AttackObj != null)
		{
			if (m_AttackAudio != null)
			{
				m_AttackAudio.Stop();
				m_AttackAudio = null;
			}
			Destroy(m_AttackObj);
			m_AttackObj = null;
		}

		SetCollision2D(false);
		RemoveCollision();	// コリジョン消滅

		m_CauseOfDeath = deadType;

		// 移動に使用中のオーディオをストップ
		if (m_Running && m_ObjControl != null)
		{
			if (m_ObjControl.audio != null)
			{
				m_ObjControl.audio.Stop();
			}
			m_Running = false;
		}

		m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT); // SE_SWORD_HIT
		m_State = eAIState.AI_STATE_DEAD; // 少し微妙
		m_Alpha = 1.0f;
		m_HP = 0;

		// エフェクト発生
		GameObject gobj = null;
		// A weapon death gets the normal hit effect and any other cause gets the knock-hit effect,
		// plus the fade-out effect in every case.
		switch (deadType) 
		{
		case cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON:
			gobj = Instantiate(m_HitEffect01Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			break;
		default:
			gobj = Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			break;
		}
		gobj.transform.parent = m_Object.transform;
		gobj = Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
		gobj.transform.parent = m_Object.transform;
		// A fence death gives no life-stream particles; every other cause emits the counts set in
		// the stage parameters.
		if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE)
		{
			int	partnum;
			int	energyrate;

			partnum = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_017_PARTICLE);
			energyrate = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_017_ENERGY);
			EmitLifeStream(m_Object, 0f, partnum, energyrate);
		}

		if (m_Anim)
		{
			m_Anim.SetBool(STATE_DEATH_RIGHT, true);
		}

		// Runs after effects and state are set, so it sees a dead enemy with zero HP.
		ExecDead();
	}

	// アタック情報の付与
	private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
	{
		cChaseAttackInfo	info;

		info = m_Object.GetComponent<cChaseAttackInfo>();
		// Reuses an existing attack-info component rather than adding a second one.
		if (info == null) info = m_Object.AddComponent<cChaseAttackInfo>();
		info.m_Kind = kind;
		info.m_SpeedDeceleration = decval;
	}

	// ダメージ実行
	protected override void ExecDamage(long damageValue)
	{
		// Damage to an enemy that is already dead is ignored, so it cannot die twice.
		if (m_State == eAIState.AI_STATE_DEAD) return;

		if (damageValue <= 0)
		{
			// ダメージなし
		}
		else if (m_HP <= 0)
		{
			// リミッター
			m_HP = 0;

			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT); // SE_SWORD_HIT
			m_State = eAIState.AI_STATE_DEAD; // 少し微妙
			SetFadeIn(false);

			SetDead(eCauseOfDeath.HIT_TO_WEAPON);

			// The death animation faces right when the player's X is greater than the enemy's, and
			// left otherwise.
			if (m_MakeMap.GetPlayerX() > m_X)
			{
				m_Anim.SetBool(STATE_DEATH_RIGHT, true);
			}
			else
			{
				m_Anim.SetBool(STATE_DEATH_LEFT, true);
			}
			if (si != null) si.SendMessage("SetGauge", (float)0.0f);

			DestroyLockOn();
		}
		else
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT); // SE_SWORD_HIT
			// No damage animation plays while the attack-003 state is active, so that attack is
			// not interrupted.
			if (!m_Anim.GetBool(STATE_ATTACK003))
			{
				if (m_MakeMap.GetPlayerX() > m_X)
				{
					m_Anim.SetBool(STATE_DAMAGE_RIGHT, true);
				}
				else
				{
					m_Anim.SetBool(STATE_DAMAGE_LEFT, true);
				}
			}
			// Example: 30 HP of 120 sets the gauge to 0.25.
			if (si != null) si.SendMessage("SetGauge", (float)m_HP / (float)m_MaxHP);
		}
		base.ExecDamage(damageValue);
	}

	// ウントリの判定
	private void CheckDead()
	{
		if (m_MakeMap == null) return;
		var list = m_MakeMap.GetEnemyFenceHit();
		for (int i = 0; i < list.Count; ++i)
		{
			var obj = list[i] as GameObject;
			var col = obj.GetComponentInChildren<cChaseCollision>();
			if (col != null)
			{
				// Only the first fence-hit object that belongs to this enemy counts; the break
				// stops any repeat death.
				if (IsChild(obj))
				{
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT); // SE_SWORD_HIT
					m_State = eAIState.AI_STATE_DEAD; // 少し微妙

					SetDead(eCauseOfDeath.HIT_TO_FENCE);
					DestroyLockOn();
					break;
				}
			}
		}
	}

	// 処理A
	private void UpdateA(float px, float pz)
	{
		UpdateLockOn();

		var dt = Time.deltaTime;
		var dz = GetDeltaTime();

		// With no floor under the current Z, the enemy switches to falling with collisions off,
		// unless it is already falling or being killed.
		if ((m_State != eAIState.AI_STATE_FALL) && (m_State != eAIState.AI_STATE_KILL) && (!m_MakeMap.ExistFloor(m_Z)))
		{
			SetCollision2D(false);
			m_Move2D.SetDirection(0.0f, -1.0f);
			m_Eai = eEAI.EAI_FALL;
			m_State = eAIState.AI_STATE_FALL;
			m_Drop = 0.25f;
		}

		var laneSize = m_MakeMap.GetLaneSize();
		var parentScaleZ = m_MakeMap.GetCollision2DScaleY();
		// Converts the collision position back into lane and depth units.
		m_X = m_Collision2D.transform.position.x / laneSize;
		m_Z = m_Collision2D.transform.position.y / parentScaleZ;

		// Z is clamped so that it never drops below the behaviour's lower limit.
		if (m_Z < POS_Z_LIMIT)
		{
			m_Z = POS_Z_LIMIT;
		}

		switch (m_Eai)
		{
		case eEAI.EAI_NONE:
			break;
		case eEAI.EAI_01_RUN:
			CheckDead();
			break;
		case eEAI.EAI_KILL:
			// Tears everything down once; switching to EAI_NONE makes later frames do nothing.
			SeSuccession();
			DestroyLockOn();
			Destroy(m_Object);
			m_Object = null;
			m_ObjControl = null;
			DestroyCollision();
			m_State = eAIState.AI_STATE_NONE;
			m_Eai = eEAI.EAI_NONE;
			break;

		case eEAI.EAI_FALL:
			// Each frame Y drops by 0.25 times the scaled delta time, while the kill check below
			// tests Z.
			m_Y -= m_Drop * dz;
			if (m_Z < -5.0f)
			{
				m_Object.SetActive(false);
				m_State = eAIState.AI_STATE_KILL;
				m_Eai = eEAI.EAI_KILL;
			}
			break;
		}
	}

	// 敵更新
	public override void UpdateEnemy(float px, float pz)
	{
		if (m_MakeMap == null) return;
		base.UpdateEnemy(px, pz);

		// スタート直後の登場間延び防止用
		if (m_AppearWait > 0.0f)
		{
			// The countdown runs only while the race is active; until it ends, the enemy stays
			// hidden and the rest of the update is skipped.
			if(m_MakeMap.IsRaceStatRace())	m_AppearWait -= Time.deltaTime;
			if (m_AppearWait < 0.0f)
			{
				m_AppearWait = 0.0f;
				SetRenderer(true);
			}
			else return;
		}

		// 完全カット
		if ((m_MakeMap.IsRaceStatRace() && (!Freezed)) || (m_HP == 0))
		{
			switch (m_Type)
			{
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
		// The behaviour component's position wins: these copies replace whatever UpdateA computed
		// this frame.
		m_X = m_Beh.m_X;
		m_Y = m_Beh.m_Y;
		m_Z = m_Beh.m_Z;
	}

	/// <summary>
	/// Top-level AI states for the switch in UpdateA; EntryEnemy starts in EAI_01_RUN, and falling
	/// moves on to EAI_KILL and then EAI_NONE.
	/// </summary>
	public enum eEAI
	{
		EAI_NONE, // 何もしない
		EAI_FALL,
		EAI_DEAD,
		EAI_KILL,
		EAI_01_RUN,
	};
}
