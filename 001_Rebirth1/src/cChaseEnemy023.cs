/*
 * Drives one chase enemy through its life. preload caches its prefab and effect templates once in
 * static fields, and EntryEnemy clones the prefab and links it both ways with its mbChaseEnemy023
 * controller. EntryEnemy also places the enemy from stage parameters and the target array. Each
 * frame UpdateEnemy counts down the appearance wait and runs UpdateA, which starts a fall when the
 * floor is gone, checks fence hits and tears the object down. ExecDamage and SetDead handle hits,
 * death effects and lock-on removal. The tuning properties read m_Beh, so they work only after
 * EntryEnemy has set it.
 */
using System.Collections;
using Sys = Rebirth1.Sys;
using Chase = Rebirth1.Chase;
using Actiongame = Rebirth1.Actiongame;

/**
 @file      cChaseEnemy023.cs
 @brief     追跡敵
 @date      create: 2014/11/19
 @date      update: 2014/11/19
*/
public class cChaseEnemy023 : Chase.cChaseEnemy
{
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";
	/// <summary>
	/// Per-frame AI step used by UpdateA: EntryEnemy sets EAI_01_RUN, losing the floor sets
	/// EAI_FALL, dropping below z -5 sets EAI_KILL, and teardown ends in EAI_NONE.
	/// </summary>
	public eEAI m_Eai;
	//コントローラー
	mbChaseEnemy023 m_Beh;
	//プリロード用
	static UnityEngine.GameObject m_Enemy23Org = null;
	/// <summary>
	/// Static templates shared by every instance; they are null until preload runs and are cleared
	/// again by unload.
	/// </summary>
	static UnityEngine.GameObject m_HitEffect01Org = null;
	static UnityEngine.GameObject m_HitEffect02Org = null;
	static UnityEngine.GameObject m_OutEffect00Org = null;
	//アバターヒエラルキー名
	private string BODY_ROOT = "en_008_002_body";
	//アニメ
	UnityEngine.Animator m_Anim;
	//位置調整
	UnityEngine.Quaternion m_Quat1;
	UnityEngine.Quaternion m_Quat2;
	/// <summary>感電中
	/// </summary>
	float m_interTimeMax;
	float m_interTime;
	//落下
	float m_Drop;
	/// <summary>初期化
	/// </summary>
	public cChaseEnemy023(UnityEngine.GameObject obj)
        : base(obj)
	{
		// preload is guarded by m_Loaded, so building many enemies loads the templates only once.
		preload();
		m_Anim = null;
		m_EnemyId = 23;
	}
	
	/// <summary>
	/// Shared load flag; unload resets it so the next preload loads again.
	/// </summary>
	static bool m_Loaded = false;
	/// <summary>
	/// These forward to the controller; reading them while m_Beh is still null throws a
	/// NullReferenceException.
	/// </summary>
	private string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
	private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
	private float LOCKON_POS_Z { get { return m_Beh.LOCKON_POS_Z; } }
	private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
	private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

	public static void preload()
    {
        if (!m_Loaded)
        {
            string path = "Assets/ABResources/Chase/";
			m_Enemy23Org    = Sys.cResources.Load(path + "Enemy/enemy023.prefab") as UnityEngine.GameObject;
			m_HitEffect01Org= Sys.cResources.Load(path + "Effect/Hit/Eff_Hit_Demo_00.prefab") as UnityEngine.GameObject;
			m_HitEffect02Org= Sys.cResources.Load(path + "Effect/Hit/Eff_KnockHit_Demo_00.prefab") as UnityEngine.GameObject;
			m_OutEffect00Org= Sys.cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as UnityEngine.GameObject;

			// The controller's own preload runs under the same flag, so both load and unload
			// together.
			mbChaseEnemy023.preload();
			m_Loaded = true;
        }
    }
    /// <summary>
    /// Drops the cached references and the controller's cache without destroying the assets, then
    /// clears the flag.
    /// </summary>
    public static void unload()
    {
        //明示的な開放は実施しない
		m_Enemy23Org = null;
		m_HitEffect01Org = null;
		m_HitEffect02Org = null;
		m_OutEffect00Org = null;
		mbChaseEnemy023.unload();
		m_Loaded = false;
    }
    ~cChaseEnemy023()
    {
        //特に無し
    }

	/// <summary>出現
	/// </summary>
	public override UnityEngine.GameObject EntryEnemy(UnityEngine.Transform parent, Chase.cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
	{
		// No enemy is created without a map, or when ExistFloor reports no floor at 10.0.
		if (m_MakeMap == null)
		{
			return null;
		}
		if (!m_MakeMap.ExistFloor(10.0f))
		{
			return null;
		}
		//ステージパラメータ取得による初期化
		//装甲
		m_Defense	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_023_DEFENSE);
		m_Attribute	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_023_ATTRIBUTE);
		m_Attribute2= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_023_ATTRIBUTE2);
		
		Logger.info( "ENEMY23 " + m_Defense + " " + m_Attribute + " " + m_Attribute2 );
		//位置
		m_IsGroup = group;
		m_X = posX - 2.0f;
		m_Z = 0.0f;
		m_Object = null;
		m_Kind = kind;
		m_Type = Chase.cChaseEnemy.eAIType.AI_NONE;
		//制御オブジェクト生成
		m_Object = UnityEngine.GameObject.Instantiate(m_Enemy23Org, m_Enemy23Org.transform.position, m_Enemy23Org.transform.rotation) as UnityEngine.GameObject;
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy023>();
		//初期化
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = this.m_MakeMap;
		//出現位置
		switch (kind)
		{
		#region 出現位置
			// Example: posX 30 gives xx (30 - 20) * 0.1 = 1.0; target[0] 9 adds 9 * 0.1 / 0.3 =
			// 3.0 to the player offset for zz.
			case Chase.cChaseItem.eItemKind.ENEMY_023_01:
				float xx = (posX - 20.0f) * 0.1f; //offset X 2+っぽい
				float zz = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f; //+(相手のz位置-プレイヤーのz位置)
				m_X = xx;
				m_Z = zz;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy023_01";
				m_State = Chase.cChaseEnemy.eAIState.AI_STATE_RUN;
				// target needs at least four elements; a value of 0 or below becomes 1 before
				// scaling, so target[1] 50 gives 0.5 and 0 gives 0.01.
				m_Beh.ATK01_WAIT1		= ((target[1] <= 0) ? 1 : target[1]) * 0.01f;	//0:サイズ
				m_Beh.ATK01_SPEED1		= ((target[2] <= 0) ? 1 : target[2]) * 1.0f;	//0:初速 1～:停止までのフレーム
				m_Beh.ATK01_WAIT2		= ((target[3] <= 0) ? 1 : target[3]) * 0.01f;	//0:ありじごく 1～:停止までの時間間隔
				break;
			// These kinds destroy the fresh clone and return null, so no live enemy comes from
			// them.
			case Chase.cChaseItem.eItemKind.ENEMY_023_02:
			case Chase.cChaseItem.eItemKind.ENEMY_023_03:
			case Chase.cChaseItem.eItemKind.ENEMY_023_04:
				UnityEngine.GameObject.Destroy(m_Object);
				m_Object = null;
				return null;
		#endregion
		}
		if (m_Object)
		{
			m_Anim = m_Object.GetComponentInChildren<UnityEngine.Animator>();
			
			UnityEngine.Transform[] t = m_Object.GetComponentsInChildren<UnityEngine.Transform>();
			foreach (UnityEngine.Transform info in t)
			{
				// If several transforms are named Hips, the last one found becomes the emitter.
				if (info.name == "Hips")
				{
					m_Emitter = info.gameObject;//モデル内にあるHipからローラー斬りのオブジェクトを生成する
				}
			}
			//their init
			SetEntry(delay, "Hips", 0.6f, 0.65f);
			m_Rigidbody2D.mass = 1;
			//パトカーの侵入禁止幅
			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit  = m_Beh.WALL_ATTACK_LIMIT;
			//初期表示時の位置補正
			m_Collision2D.transform.position = new UnityEngine.Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f );
			m_Collision2D.layer = 18;
			//Alphaシェーダー有効化
			SetupAlphaShader("dummy", BODY_ROOT);
			//レイヤー設定
			m_MakeMap.SetCollisionLayer(m_Object, -1, UnityEngine.RigidbodyInterpolation.Interpolate, UnityEngine.CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Object, 16);
			GetObjControl();

			// The controller gets the same lane position; from then on UpdateEnemy copies the
			// controller's m_X, m_Y and m_Z back each frame.
			m_Beh.m_X = m_X;
			m_Beh.m_Z = m_Z;
			
			m_Eai = eEAI.EAI_01_RUN;
		}
		return m_Object;
	}

	/// <summary>[敵を倒した]の特殊処理を行う
	/// </summary>
	private void SetDead(eCauseOfDeath deadType)
	{
		// Collision is turned off first so nothing hits the dying enemy again; the running audio
		// stops only once because m_Running is cleared.
		SetCollision2D(false);
		RemoveCollision();
		//死亡理由
		m_CauseOfDeath = deadType;
        if (m_Running && m_ObjControl != null)
        {
            if (m_ObjControl.audio != null)
            {
                m_ObjControl.audio.Stop();
            }
            m_Running = false;
        }
		//SE
		m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
		m_State = Chase.cChaseEnemy.eAIState.AI_STATE_DEAD;
		m_Alpha = 1.0f;
		m_HP = 0;
		UnityEngine.GameObject eff = null;
		// A weapon kill uses the first hit effect and any other cause uses the knock-hit effect.
		// The fade-out effect is always added, and both are parented to the enemy so they follow
		// it and go away with it.
		if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
		{
			eff = UnityEngine.GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as UnityEngine.GameObject;
		}
		else
		{
			eff = UnityEngine.GameObject.Instantiate(m_HitEffect01Org, m_Object.transform.position, m_Object.transform.rotation) as UnityEngine.GameObject;
		}
		eff.transform.parent = m_Object.transform;
		eff = UnityEngine.GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as UnityEngine.GameObject;
		eff.transform.parent = m_Object.transform;
		//塀衝突は消失演出なし
		if (deadType != eCauseOfDeath.HIT_TO_FENCE)
		{
			int emitParticleCnt = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_023_PARTICLE);
			int emitEnergy = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_023_ENERGY);
			EmitLifeStream(m_Object, 0.0f, emitParticleCnt, emitEnergy);
		}
		//敵消滅演出
		ExecDead();
	}

	/// <summary>調整用 animation event で個別のAIの特殊処理するためのメソッド
	/// </summary>
	private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
	{
        // Reuses the attack-info component if one exists, otherwise adds it, so repeated calls
        // never stack components.
        var info = m_Object.GetComponent<cChaseAttackInfo>();
        if (info == null)
        {
            info = m_Object.AddComponent<cChaseAttackInfo>();
        }
		info.m_Kind = kind;
		info.m_SpeedDeceleration = decval;
	}
	/// <summary>ダメージを受ける & 死
	/// </summary>
	protected override void ExecDamage(long damageValue)
	{
		// Once dead, further damage is ignored, so the death effects cannot play twice.
		if (m_State == Chase.cChaseEnemy.eAIState.AI_STATE_DEAD)
		{
			return;
		}
		if (damageValue <= 0)
		{
		}
		else
		if (m_HP <= 0)
		{
			m_HP = 0;
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			m_Beh.StopAudio(m_Beh.SE_RUN_LOOP);
			m_State = Chase.cChaseEnemy.eAIState.AI_STATE_DEAD;
			SetFadeIn(false);
			SetDead(eCauseOfDeath.HIT_TO_WEAPON);
			m_Anim.SetBool(STATE_DEATH, true);
			//ロックオン削除
			if (si != null)
			{
				// The lock-on gauge is emptied and the lock-on removed when the enemy dies.
				si.SendMessage("SetGauge", 0.0f);
			}
			DestroyLockOn();
		}
		else
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			m_Beh.Damage();
			if (si != null)
			{
				// Otherwise the gauge shows the HP ratio, e.g. 30 of 120 gives 0.25.
				si.SendMessage("SetGauge", (float)m_HP / (float)m_MaxHP);
			}
		}
		base.ExecDamage(damageValue);
	}
	/// <summary>塀に激突したか
	/// </summary>
	private void CheckDead()
	{
		//マップがない
		if (m_MakeMap == null)
		{
			return;
		}
		//塀に衝突したか
		System.Collections.ArrayList targAtt = m_MakeMap.GetEnemyFenceHit();
		for (int i = 0; i < targAtt.Count; ++i)
		{
			UnityEngine.GameObject att = targAtt[i] as UnityEngine.GameObject;
			cChaseCollision col = att.GetComponentInChildren<cChaseCollision>();
			if (col != null)
			{
				if (IsChild(att))
				{
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					m_State = Chase.cChaseEnemy.eAIState.AI_STATE_DEAD;
					SetDead(eCauseOfDeath.HIT_TO_FENCE);
					DestroyLockOn();
					return;
				}
			}
		}
	}
	/// <summary>AIの実行
	/// </summary>
	private void UpdateA(float px, float pz)
	{
		UpdateLockOn();

		float t = UnityEngine.Time.deltaTime;
		float dt = GetDeltaTime();
		//落下開始
		if (	(m_State != Chase.cChaseEnemy.eAIState.AI_STATE_FALL) &&
				(m_State != Chase.cChaseEnemy.eAIState.AI_STATE_KILL) &&
				(!m_MakeMap.ExistFloor(m_Z))
		  )
		{
			SetCollision2D(false);
			//左方向へ
			m_Move2D.SetDirection(0.0f, -1.0f);
			m_Eai = eEAI.EAI_FALL;
			m_Drop = 0.25f;
			m_State = Chase.cChaseEnemy.eAIState.AI_STATE_FALL;
		}
		//座標の取得
		float laneSize = m_MakeMap.GetLaneSize();
		float scaleX = m_MakeMap.GetCollision2DScaleY();
		// Converts the collision position back to lane units and clamps z at POS_Z_LIMIT from the
		// controller.
		m_X = m_Collision2D.transform.position.x / laneSize;
		m_Z = m_Collision2D.transform.position.y / scaleX;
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
			SeSuccession();
			DestroyLockOn();
			// Destroys the object and collision, then switches to EAI_NONE so this teardown runs
			// only once.
			UnityEngine.GameObject.Destroy(m_Object);
			m_Object = null;
			m_ObjControl = null;
			DestroyCollision();
			m_State = Chase.cChaseEnemy.eAIState.AI_STATE_NONE;
			m_Eai = eEAI.EAI_NONE;
			break;
		case eEAI.EAI_FALL:
			// m_Y drops 0.25 per unit of dt.
			m_Y -= m_Drop * dt;
			if (m_Z < -5.0f)
			{
                // The object is hidden now and destroyed in the EAI_KILL step of the next AI
                // update.
                m_Object.SetActive(false);
				m_State = Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
				m_Eai = eEAI.EAI_KILL;
			}
			break;
		}
	}
	/// <summary>
	/// 毎フレームの更新
	/// </summary>
	public override void UpdateEnemy(float px, float pz)
	{
		//マップがない
		if (m_MakeMap == null)
		{
			return;
		}
		base.UpdateEnemy(px, pz);
		//生成待ち
		if (m_AppearWait > 0)
		{
			// The appearance wait counts down only while the race is running.
			if (m_MakeMap.IsRaceStatRace())
			{
				m_AppearWait -= UnityEngine.Time.deltaTime;
			}
			if (m_AppearWait < 0.0f)
			{
				m_AppearWait = 0.0f;
				SetRenderer(true);
			}
			else
			{
				return;
			}
		}
		//レース中、死亡時はAI継続
		if (	(m_MakeMap.IsRaceStatRace() && !Freezed) ||	//レース
				(m_HP == 0)										//死亡
			)
		{
			// EntryEnemy leaves m_Type at AI_NONE, which does not call UpdateA; only the four
			// pattern types run it.
			switch (m_Type)
			{
			case Chase.cChaseEnemy.eAIType.AI_NONE:
				break;
			case Chase.cChaseEnemy.eAIType.AI_PATTERN1:
			case Chase.cChaseEnemy.eAIType.AI_PATTERN2:
			case Chase.cChaseEnemy.eAIType.AI_PATTERN3:
			case Chase.cChaseEnemy.eAIType.AI_PATTERN4:
				UpdateA(px, pz);
				break;
			}
		}
		// The controller's position is taken as the final position for this frame.
		m_X = m_Beh.m_X;
		m_Y = m_Beh.m_Y;
		m_Z = m_Beh.m_Z;
	}
	/// <summary>
	/// Hides the base member with new and only forwards to it.
	/// </summary>
	public new void SetFadeIn(bool val)
	{
		base.SetFadeIn(val);
	}
	/// <summary>AIの動作ステータス
	/// </summary>
	public enum eEAI
	{
		/// <summary>死亡中
		/// </summary>
		EAI_NONE,
		/// <summary>落下演出
		/// </summary>
		EAI_FALL,
		/// <summary>撃破演出
		/// </summary>
		EAI_DEAD,
		/// <summary>消失完了
		/// </summary>
		EAI_KILL,

		EAI_01_RUN,
	};
}
