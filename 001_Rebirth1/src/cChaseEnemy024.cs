/*
 * Spawns and runs one chase-stage enemy, a vehicle with two spinning tires, whose movement is
 * carried out by an mbChaseEnemy024 component on the spawned object. preload loads the prefabs
 * once into static fields shared by every instance; the constructor calls it, so they exist before
 * EntryEnemy clones them. EntryEnemy sets up the instance from stage parameters and the target
 * array and hands the start position to the behaviour. Each frame, UpdateEnemy runs the eEAI state
 * machine in UpdateA, turns the tires, then copies the position back from the behaviour. Death
 * goes CheckDead or ExecDamage, then SetDead, then EAI_DEAD (fade), EAI_KILL (destroy) and finally
 * EAI_NONE.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Map;
using Rebirth1.Chase;

public class cChaseEnemy024 : cChaseEnemy
{
	/// <summary>
	/// UpdateA switches on these states. EntryEnemy starts an enemy in EAI_01_RUN. EAI_FALL lowers
	/// m_Y each frame and moves to EAI_KILL once m_Z drops below -5.
	/// </summary>
	public enum eEAI
	{
		EAI_NONE = 0,
		EAI_FALL,
		EAI_DEAD,
		EAI_KILL,
		EAI_01_RUN,
	}

	/// <summary>
	/// Turns the fixed 0.2 advance per update into a tire rotation angle in UpdateEnemy.
	/// </summary>
	private const float TireRadius = 0.6f;
	private const float RADIAN2DEGREE = Mathf.Rad2Deg;
	private const float BOSS_MASS = 2.0f;
	private const float JUMP_WAIT_TIME = 0.5f;
	private const float SLIDE_WAIT_TIME1 = 1.1f;

	/// <summary>
	/// Static, so one flag covers every instance: preload loads only while it is false, and unload
	/// clears it so the next preload loads again.
	/// </summary>
	static bool m_Loaded;									//	ロード判定用変数
    public eEAI m_Eai = eEAI.EAI_NONE;
    static GameObject m_Enemy01Org;
	bool m_BigJump;
	float m_SlideCountWait1;
	float m_JumpCountWait1;
	cChaseShadow m_ChaseBossShadow;
	float m_ChaseBossShadowRate;
	GameObject m_body;
	GameObject m_FrontTireObj;
	GameObject m_RearTireObj;
    mbChaseEnemy024 m_Beh;
	float m_TireAngle;
	string BODY_ROOT = "bi_002_008_body";
	/// <summary>
	/// The default of 1000 seconds is replaced only for kind 01, and only kind 01 checks it in
	/// CheckDead.
	/// </summary>
	float m_LifeTime = 1000.0f;


	public cChaseEnemy024(GameObject obj): base(obj)
	{
			preload();
			m_SlideCountWait1 = 0.0f;
			m_JumpCountWait1 = 0.0f;
			m_BigJump = false;
			m_body = null;
			m_Z = 0.0f;
			m_EnemyId = 24;
	}

	static GameObject m_InEffect00Org = null;
	public static void preload()
	{
		if (!m_Loaded)
		{
			string effectpath = "Assets/ABResources/Chase/";
			
			m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Enemy/enemy024.prefab") as GameObject;

			m_InEffect00Org = cResources.Load(effectpath+"Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeIn_M_00.prefab") as GameObject;

			cChaseBulletE0241.preload();
			cChaseBulletE0242.preload();
			cChaseBulletE0243.preload();
			cChaseBulletE0244.preload();
			cChaseBulletE0245.preload();

			mbChaseEnemy024.preload();
			m_Loaded = true;
		}
	}


	public static void unload()
	{
		m_Enemy01Org = null;

		cChaseBulletE0241.unload();
		cChaseBulletE0242.unload();
		cChaseBulletE0243.unload();
		cChaseBulletE0244.unload();
		cChaseBulletE0245.unload();

		mbChaseEnemy024.unload();
		m_Loaded = false;
	}

	~cChaseEnemy024()
	{
	}

    public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind
                                        , int posX, bool group, int delay, int[] target)
    {
		// Without a map there are no stage parameters or lane sizes, so nothing is spawned.
		if ( m_MakeMap == null ) return null;
		bool enemyKind = (kind == cChaseItem.eItemKind.ENEMY_024_01) 
						|| (kind == cChaseItem.eItemKind.ENEMY_024_02)
						|| (kind == cChaseItem.eItemKind.ENEMY_024_03)
						|| (kind == cChaseItem.eItemKind.ENEMY_024_04)
						|| (kind == cChaseItem.eItemKind.ENEMY_024_05);	// 本システムの対象

		// 雑魚キャラ？
		if ( !enemyKind ) return null;

		m_Defense	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_024_DEFENSE);		// 防御力
		m_Attribute	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_024_ATTRIBUTE);	// 属性
		m_Attribute2	= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_024_ATTRIBUTE2);	// 属性２
		

		m_IsGroup = group;
        m_Object = null;

		m_Kind = kind;
		m_Type = eAIType.AI_PATTERN1;

        // Placed at the prefab's own transform; the real placement comes from m_X and m_Z, which
        // are passed to the behaviour at the end.
        m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
		cMap.SetReflection(m_Object);
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy024>();
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;

		// posX is a lane value centred on 20, and target[0] is a distance ahead of the player. For
		// example, posX 25 gives x = 0.5, and target[0] 30 gives z = offset + 10.
		switch ( kind ) {
			// Kind 01 jumps in from x = ±5 toward x1, then attacks along a 45° diagonal toward the
			// other side. Example with z1 = 10, x1 = 0.5: sz1 = 3, ez1 = 13, area1 = 10*0.3/0.707
			// = 4.24, sin(-45°)*4.24 = -3, so X2 = -2.5 after the clamp.
			case cChaseItem.eItemKind.ENEMY_024_01:
				float x1 = (posX - 20f) * 0.1f;
				float z1 = m_MakeMap.GetPlayerOffset() + target[0]*0.1f/0.3f;
				float sx1 = x1 * m_MakeMap.GetLaneSize();
				float sz1 = z1 * 0.3f;
				float ez1 = z1 + 3f;
				m_Z = -5f;
				m_Beh.JUMP_IN_X2 = x1;
				m_Beh.ATK1_POS_X1 = x1;
				m_Beh.ATK1_POS_Z1 = z1;
				m_Beh.JUMP_IN_X1 = (x1 > 0) ? 5f : -5f;
				float a1 = ((x1 > 0) ? (-45f) : 45f)*Mathf.Deg2Rad;
				float area1 = (ez1 - sz1) * 0.3f / Mathf.Cos(a1);
				m_Beh.ATK1_POS_X2 = Mathf.Clamp(x1 + Mathf.Sin(a1)*area1, -2.5f, 2.5f);
				m_Beh.ATK1_POS_Z2 = ez1;
				m_Beh.ATK1_BULLET_SPEED = target[1]*0.1f;
				// A kind 01 enemy removes itself after 5 seconds through CheckDead.
				m_LifeTime = 5f;
				break;
			// Kind 02 always ends at z = -5 and takes its angle in degrees from target[3], with no
			// clamp. Example with z2 = 10, target[3] = 30: (-5 - 3)*0.3 = -2.4, divided by 0.866
			// gives -2.77, times 0.5 gives X2 = x2 - 1.39.
			case cChaseItem.eItemKind.ENEMY_024_02:
				float x2 = (posX - 20f) * 0.1f;
				float z2 = m_MakeMap.GetPlayerOffset() + target[0]*0.1f/0.3f;
				float ez2 = -5f;
				float sx2 = x2 * m_MakeMap.GetLaneSize();
				float sz2 = z2 * 0.3f;
				m_Z = -5f;
				m_X = x2;
				m_Beh.JUMP_IN_X2 = x2;
				m_Beh.ATK2_POS_X1 = x2;
				m_Beh.ATK2_POS_Z1 = z2;
				m_Beh.JUMP_IN_X1 = (x2 > 0) ? 5f : -5f;
				// Values scaled by 0.01 are times in hundredths of a second, so target[1] = 50
				// gives a 0.5 s wait.
				m_Beh.JUMP_IN_WAIT2 = target[1]*0.01f;
				float a2 = target[3]*Mathf.Deg2Rad;
				float area2 = (ez2 - sz2) * 0.3f / Mathf.Cos(a2);
				m_Beh.ATK2_POS_X2 = x2 + Mathf.Sin(a2)*area2;
				m_Beh.ATK2_POS_Z2 = ez2;
				m_Beh.ATK2_SPEED_Z = target[4]*0.5f;
				m_Beh.ATK2_FIRE_INTERVAL = target[5]*0.01f;
				m_Beh.ATK2_FIRE_NUM = target[6];
				m_Beh.ATK2_JUMP = (target[7] == 0) ? false : true;
				break;
			case cChaseItem.eItemKind.ENEMY_024_03:
				m_X = (posX - 20f) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0]*0.1f/0.3f;
				// A zero or negative entry is replaced by 1, so each of these times is at least
				// 0.01 s.
				m_Beh.ATK3_MOVE_TIME1 = ((target[1] > 0) ? target[1] : 1)*0.01f;
				m_Beh.ATK3_MOVE_TIME2 = ((target[2] > 0) ? target[2] : 1)*0.01f;
				break;
			case cChaseItem.eItemKind.ENEMY_024_04:
				m_X = (posX - 20f) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0]*0.1f/0.3f;
				m_Beh.ATK4_MOVE_TIME = ((target[1] > 0) ? target[1] : 1)*0.01f;
				m_Beh.ATK4_ATTACK_TIME = ((target[2] > 0) ? target[2] : 1)*0.01f;
				break;
			case cChaseItem.eItemKind.ENEMY_024_05:
				m_X = (posX - 20f) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0]*0.1f/0.3f;
				m_Beh.ATK5_MOVE_SPEED1 = target[1]*0.1f;
				m_Beh.ATK5_MOVE_SPEED_X = target[2]*0.1f;
				m_Beh.ATK5_MOVE_SPEED_Z = target[3]*0.1f;
				m_Beh.ATK5_FIRE_TIME = target[4]*0.01f;
				m_Beh.ATK5_FIRE_DISTANCE = target[5]*0.1f;
				m_Beh.ATK5_FIRE_ANGLE = Mathf.Max(target[6], 1);	//	atan2で計算するため、0^0が避けられない。1°を最小値にしとく、、、
				m_Beh.ATK5_MOVE_SPEED2 = target[7]*0.1f;
				break;
		}

        m_Object.transform.parent = parent;

		// シャドウＣを設定-----------------------------------------
		m_ChaseBossShadow = m_Object.GetComponentInChildren<cChaseShadow>();
		// Keeps the shadow's maximum Y rate as read from the spawned object.
		m_ChaseBossShadowRate = m_ChaseBossShadow.m_RateYmax;

		// プレイヤーコンポーネントを設定
		cPlayerBehaviour[] pCom = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
		foreach ( cPlayerBehaviour ppCom in pCom ) {
			// Every cPlayerBehaviour under the enemy gets ID 1.
			ppCom.m_PlayerID = 1;
		}
		
		// ライフストリーム、およびジョイント部品を検索します
		// 同時に、シグナル(セット先)も探します
		foreach ( Transform child in m_Object.GetComponentsInChildren<Transform>() ) {
			// Children are matched by name; if several share a name, the last one visited is kept.
			// The "signal" child serves as both emitter and signal.
			if ( child.name == "signal" ) {
				m_Emitter			= child.gameObject;
				m_Signal			= child.gameObject;
			}
			else if ( child.name == m_Beh.BIKE_BODY_NAME ) {
				// ボディのトランスフォームをとっておく
				m_body = child.gameObject;
			}
			else if ( child.name == "body_core" ) {
				// 何かするならここで
			}
			else if ( child.name == m_Beh.FRONT_TIRE ) {
				m_FrontTireObj = child.gameObject;
			}
			else if ( child.name == m_Beh.REAR_TIRE ) {
				m_RearTireObj = child.gameObject;
			}
		}
		// ライフストリーム・エフェクトの位置・回転・スール資格をセットします
		SetEntry(0, "control", new Vector3(0.0f, 1.0f, 0.0f)
									, 0.7f, 2.1f, false);

		// Comes to 1.0.
		m_Rigidbody2D.mass = BOSS_MASS / 2.0f;

		// 壁と接触判定を行う距離を取得、設定
		m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
		
		// 壁と接触判定を行う回数を取得、設定
		m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

		// 2D判定を設定する
		m_Collision2D.transform.position = new Vector3(m_X*m_MakeMap.GetLaneSize()
														, m_Z*m_MakeMap.GetCollision2DScaleY(), 0.0f);
		// The 2D collider goes on layer 18, placed at lane-scaled x and collision-scaled z.
		m_Collision2D.layer = 18;

		// フェードインの設定
		SetupAlphaShader("dummy", BODY_ROOT);

		// レイヤーを設定する
		m_MakeMap.SetCollisionLayer(m_Object, -1
									, RigidbodyInterpolation.Interpolate
									, CollisionDetectionMode.Continuous);
		
		m_MakeMap.SetModelLayer(m_Object, 16);		//	モデル表示用レイヤーの設定（１６：BGMiddle）

		// 衝突判定に使用するコンポーネントを初期化
		m_ObjControl = null;

		// 衝突判定に使用するコンポーネントを取得
		GetObjControl();

		// 位置を挙動側へ渡す
		m_Beh.m_X = m_X;
		// From here on the behaviour owns the position; UpdateEnemy reads it back every frame.
		m_Beh.m_Z = m_Z;

		m_Eai = eEAI.EAI_01_RUN;

        return m_Object;
    }

	// 死亡時の設定
	private void SetDead(eCauseOfDeath deadType)
	{
		// 自機と接触させない（この先、エネミー消滅まで自機に当たっちゃだめ）
		SetCollision2D(false);
		
		// 当たり判定＆ジョイント位置の破棄
		RemoveCollision();

		// 消滅条件を設定
		m_CauseOfDeath = deadType;

		// ビークルを停止させる
		if ( m_Running && (m_ObjControl != null) ) {
			// Sound is stopped only if the vehicle was still running and has a control component.
			if ( m_ObjControl.audio != null ) m_ObjControl.audio.Stop();
			m_Running = false;
		}

		// 自滅の場合は、ライフストリーム無しで消える
		if ( deadType == eCauseOfDeath.SUICIDE) {
			// A suicide spawns the fade effect as a child of the enemy, sets no eEAI state and
			// skips ExecDead. CheckDead has already set EAI_DEAD, and m_Alpha = 1 starts that fade
			// from full.
			GameObject inEffect1 = Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			inEffect1.transform.parent = m_Object.transform;
			m_State = eAIState.AI_STATE_DEAD;
            m_Alpha = 1.0f;
		}
		else {
	        // Any other cause plays the hit sound, zeroes HP and registers the death through
	        // ExecDead.
	        m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
	        m_HP = 0;
	        m_State = eAIState.AI_STATE_DEAD;
			m_Eai = eEAI.EAI_DEAD;
			m_Alpha = 1.0f;

			// 通常のライフストリーム生成
			if ( deadType != eCauseOfDeath.HIT_TO_FENCE ) {
				// Only deaths not caused by the fence emit the life stream, sized by stage
				// parameters. Both paths play the left death animation when m_X < 0 and the right
				// one otherwise.
				int particle = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_024_PARTICLE);
				int energy = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_024_ENERGY);
				EmitLifeStream(m_Object, 0.0f, particle, energy);

				m_Beh.SetAnimTrigger(((m_X < 0.0f) ? m_Beh.STATE_DEATH_L : m_Beh.STATE_DEATH_R));
			}
			else {

				m_Beh.SetAnimTrigger(((m_X < 0.0f) ? m_Beh.STATE_DEATH_L : m_Beh.STATE_DEATH_R));
			}

			// 死亡リストに登録する
			ExecDead();
		}
	}

	// ダメージ処理
	protected override void ExecDamage(long damageValue)
	{
		// まだ生きてるかね
		if ( m_State == eAIState.AI_STATE_DEAD || m_Eai == eEAI.EAI_DEAD ) return;

		// ダメージが無い場合は何もしない
		if ( damageValue <= 0) {
		}
		// 瀕死だったらそのまま御陀仏
		else if ( m_HP <= 0 ) {
			// Positive damage that arrives when HP is already 0 or less kills instead of knocking
			// back, and empties the gauge.
			m_HP = 0;
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
    	    m_State = eAIState.AI_STATE_DEAD;
			m_Eai = eEAI.EAI_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_WEAPON);
			if ( si != null ) {
				si.SendMessage("SetGauge", 0.0f);
			}
			DestroyLockOn();			// 死んだらロックオン消していいよ
		}
		// それ以外だったらダメージ演出
		else {
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

			// ノックバック用ステートをセットする
			if ( m_MakeMap.GetPlayerX() < m_X ) 
			{
				// The knockback points away from the player: a player to the left of the enemy
				// triggers the right-side damage state.
				m_Beh.SetAnimBool(m_Beh.STATE_DAMAGE_R, true);
			}
			else 
			{
				m_Beh.SetAnimBool(m_Beh.STATE_DAMAGE_L, true);
			}

			if ( si != null ) {
				// The gauge shows the HP fraction, so 30 of 120 shows 0.25.
				si.SendMessage("SetGauge", (float)m_HP / (float)m_MaxHP);
			}

			// レイヤー11のコリジョンをOFFる
			foreach ( cChaseCollision com in m_Object.GetComponentsInChildren<cChaseCollision>() ) {
				// Turns off the BoxCollider on each layer-11 object that carries a
				// cChaseCollision.
				if ( com.gameObject.layer == 11 ) {
					BoxCollider bc = com.gameObject.GetComponent<BoxCollider>();
					if ( bc ) {
						bc.enabled = false;
					}
				}
			}

		}
		// Runs for zero damage and for both damage branches; only the early return for dead
		// enemies skips it.
		base.ExecDamage(damageValue);
	}



	// 死亡判定
	private void CheckDead()
	{
		if ( m_MakeMap == null ) return;

		// Only kind 01 ages, by real frame time, until m_LifeTime runs out.
		if ( m_Kind == cChaseItem.eItemKind.ENEMY_024_01 ) {
			// ｘ秒たったら消える設定
			m_Age += Time.deltaTime;
			if ( m_Age > m_LifeTime ) {
				m_State = eAIState.AI_STATE_DEAD;
				m_Eai = eEAI.EAI_DEAD;

				SetFadeIn(false);
				SetDead(eCauseOfDeath.SUICIDE);
				DestroyLockOn();			// 死んだらロックオン消していいよ
				return;
			}
		}

		// ガードレールに当たった場合
		ArrayList fence = m_MakeMap.GetEnemyFenceHit();
		// Each fence hit reported by the map is checked; a hit for which IsChild reports true
		// kills this enemy with HIT_TO_FENCE.
		for ( int index = 0 ; index < fence.Count ; ++index ) {
			GameObject fObj = fence[index] as GameObject;
			
			cChaseCollision col = fObj.GetComponentInChildren<cChaseCollision>();
			if ( col != null ) {
				if ( IsChild(fObj) ) {
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					m_State = eAIState.AI_STATE_DEAD;
					m_Eai = eEAI.EAI_DEAD;
					SetDead(eCauseOfDeath.HIT_TO_FENCE);
					DestroyLockOn();			// 死んだらロックオン消していいよ
					return;
				}
			}
		}
	}
	
	// 移動処理サブ１
	private void UpdateA(float px, float pz)
	{
		// ロックオン表示を更新
		UpdateLockOn();

		float deltaTime = Time.deltaTime;
		float deltaTimeRate = GetDeltaTime();

		switch ( m_Eai ) {

		case eEAI.EAI_NONE:
			break;

		case eEAI.EAI_01_RUN:
			// 停止チェック
			CheckDead();
			break;

		case eEAI.EAI_DEAD:
			// At deltaTimeRate 1, alpha falls by 0.02 per update, so it reaches 0 from 1 after 50
			// updates.
			m_Alpha -= 2f*0.01f*deltaTimeRate;
			if ( m_Alpha < 0.0f ) m_Alpha = 0.0f;
			// The clamp above makes this exact comparison reliable.
			if ( m_Alpha == 0.0f ) {
				m_Object.SetActive(false);
				m_State = eAIState.AI_STATE_KILL;
				m_Eai = eEAI.EAI_KILL;
			}
			break;

		case eEAI.EAI_KILL:
			// サウンドを片付ける
			SeSuccession();

			// ロックオン表示を破棄
			DestroyLockOn();

			// The object is destroyed here and its references cleared, so later states must not
			// touch m_Object.
			Object.Destroy(m_Object);
			m_Object = null;
			m_ObjControl = null;

			// 自機に対する判定を破棄する
			DestroyCollision();

			// ステートの設定
			m_State = eAIState.AI_STATE_NONE;
			m_Eai = eEAI.EAI_NONE;
			break;

		case eEAI.EAI_FALL:
			// 最後の悪あがき
			m_Y -= 0.25f*deltaTimeRate;
			
			if ( m_Z < -5.0f ) {
				m_Object.SetActive(false);
				m_State = eAIState.AI_STATE_KILL;
				m_Eai = eEAI.EAI_KILL;
			}
			break;
		}
	}



	public override void UpdateEnemy(float px, float pz)
    {
		if ( m_MakeMap == null ) return;
		
		base.UpdateEnemy(px, pz);
		
		// The appear wait counts down only while the race runs. While it is still positive, the
		// method returns early, which skips tires and position sync; once it drops below zero the
		// renderer is turned on.
		if ( m_AppearWait > 0.0f ) {
			if ( m_MakeMap.IsRaceStatRace() ) {
				m_AppearWait -= Time.deltaTime;
			}
			if ( m_AppearWait < 0.0f ) {
				m_AppearWait = 0.0f;
				SetRenderer(true);
			}
			else {
				return;
			}
		}
	
		// レース進行中か、HP０の時
		if ( m_MakeMap.IsRaceStatRace() || m_HP == 0 ) {
			// 状態に応じて処理
			switch ( m_Type ) {
			case eAIType.AI_NONE:
				break;
    	 	case eAIType.AI_PATTERN1:
	    	case eAIType.AI_PATTERN2:
    	    case eAIType.AI_PATTERN3:
    	    case eAIType.AI_PATTERN4:
				this.UpdateA(px,pz);
				break;
			}
		}
		
		if ( m_FrontTireObj != null ) {
			m_FrontTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0.0f, 0.0f);
		}
		if ( m_RearTireObj != null ) {
			m_RearTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0.0f, 0.0f);
		}
		// The advance is 0.2/0.6 = 0.333 rad, about 19.1° per update, fixed per call rather than
		// scaled by frame time, and wrapped at 360.
		m_TireAngle += (0.2f / TireRadius*RADIAN2DEGREE);
        if (m_TireAngle >= 360.0f)
        {
            m_TireAngle -= 360.0f;
        }

		// 挙動側の位置を反映する
		m_X = m_Beh.m_X;
		m_Y = m_Beh.m_Y;
		m_Z = m_Beh.m_Z;
	}


}
