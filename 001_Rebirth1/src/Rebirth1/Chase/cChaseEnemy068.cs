/*
 * Spawns, runs and removes enemy 68 in the chase stage, sharing the work with the mbChaseEnemy068
 * behaviour found on the spawned model. The constructor calls preload, which loads the shared
 * static prefabs once until unload clears them. EntryEnemy instantiates the model, copies values
 * from the target array into the behaviour's attack settings and places the 2D collision. After
 * that, UpdateEnemy runs each frame: it checks fence and gimmick hits, counts down the appear
 * delay, runs UpdateA for falling and removal, and then takes the drawing position back from the
 * behaviour. Damage comes in through ExecDamage, which hands a lethal hit to SetDead.
 */
using System.Collections;
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
public class cChaseEnemy068 : cChaseEnemy
{
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne017_001/";
	public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
	mbChaseEnemy068		m_Beh;
	/// <summary>
	/// Prefab originals are static, so every instance shares them; they stay null until preload
	/// runs.
	/// </summary>
	static GameObject	m_EnemyOrg = null;
	static GameObject	m_HitEffect02Org = null;
	static GameObject	m_OutEffect00Org = null;
	
	private string BODY_ROOT = "bi_002_013_body";
	public GameObject	m_ScaleObj = null;
	private GameObject	m_HipsObj;
	private Animator	m_Anim;
	private float			m_Drop;

	public cChaseEnemy068(GameObject obj)
		: base(obj)
	{
		preload();
		m_Anim = null;
		m_EnemyId = 68;
		IllSize = 1;
	}
	
	/// <summary>
	/// Stops preload from loading again until unload clears it.
	/// </summary>
	static private bool		m_Loaded = false;
	/// <summary>
	/// Reads through m_Beh, so this is only usable after EntryEnemy has set the behaviour.
	/// </summary>
	float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

	/// <summary>
	/// Loads the model, the hit and fade-out effect prefabs, the behaviour's own assets and both
	/// bullet types, then sets the flag.
	/// </summary>
	public static void preload() {
		if (m_Loaded) return;

		string path = "Assets/ABResources/Chase/";

		// モデルを読み込み
		m_EnemyOrg = cResources.Load(path + "Enemy/enemy068.prefab") as GameObject;
		
		//被弾エフェクトを読み込み
		m_HitEffect02Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
		//退出エフェクトを読み込み
		m_OutEffect00Org = cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab") as GameObject;
		
		//要素側の弾丸を読み込み
		mbChaseEnemy068.preload();
		//通常


		cChaseBulletE0681.preload ();
		cChaseBulletE0682.preload ();

		m_Loaded = true;
	}

	/// <summary>
	/// Drops every static reference and clears the flag, so the next preload loads everything
	/// again.
	/// </summary>
	public static void unload() {
		m_EnemyOrg = null;
		m_HitEffect02Org = null;
		m_OutEffect00Org = null;

		mbChaseEnemy068.unload();
		cChaseBulletE0681.unload ();
		cChaseBulletE0682.unload ();

		m_Loaded = false;
	}
	~cChaseEnemy068()
	{
	}
	
	public override GameObject EntryEnemy(Transform parent,
										  cChaseItem.eItemKind kind,
										  int	posX,
										  bool group,
										  int delay,
										  int[] target)
	{
		// Spawns nothing unless a map is set and it reports floor at Z 10.
		if (m_MakeMap == null) return null;
		//アクションレーン、ソードレーンに床が無かったらエントリーしない
		if (!m_MakeMap.ExistFloor(10.0f)) return null;//ThroughItemか影響

		m_Defense = (int)m_MakeMap.GetStageParam(
				cChaseStageParam.eStageParamKind.ENEMY_068_DEFENSE);

		m_IsGroup = group;

		// Only a placeholder; each accepted kind overwrites it in the switch below.
		m_X = (float)(posX - 2); // 0.1 * 20 / 0.1(storyboard->size(x))
		m_Z = 0.0f;
		//target配列から侵入経路を探す
		m_Object	= null;
		m_Kind = kind;

		m_Object = UnityEngine.Object.Instantiate( m_EnemyOrg,
								m_EnemyOrg.transform.position,
								m_EnemyOrg.transform.rotation ) as GameObject;
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy068>();
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;

		// Only the four ENEMY_068 kinds get settings; any other kind returns null from this
		// switch.
		switch (kind)
		{
			case cChaseItem.eItemKind.ENEMY_068_01:
			case cChaseItem.eItemKind.ENEMY_068_02:
			case cChaseItem.eItemKind.ENEMY_068_03:
			case cChaseItem.eItemKind.ENEMY_068_04:
			{
				// Converts storyboard units to lane units: posX 25 gives m_X 0.5, and posX 20
				// gives the centre 0. Z is the player offset plus target[0]/3, so target[0] 30
				// gives offset + 10.
				m_X = (posX - 20.0f) * 0.1f; // 0.1 * 20 / 0.1(storyboard->size(x))
				m_Z = m_MakeMap.GetPlayerOffset() + target[0]*0.1f/0.3f*1.0f;

				m_Type = eAIType.AI_PATTERN1;
				m_Object.transform.parent	= parent;
				m_Object.name = "enemy068_01";
				m_State = eAIState.AI_STATE_RUN;

				// target[1] to [3] are tenths, and [4] and [5] are hundredths. A zero in target[4]
				// becomes -1.0 instead; for example, 150 gives 1.5.
				m_Beh.ATK01_MOVE1_SPD = target[1]*0.1f;//0.1秒単位
				m_Beh.ATK01_MOVE2_SPD_X = target[2] * 0.1f;//カーブ用X
				m_Beh.ATK01_MOVE2_SPD_Z = target[3] * 0.1f;//カーブ用Z
				m_Beh.ATK01_MOVE2_TIME = (target[4] == 0) ? -1.0f:(target[4]*0.01f);//0.01秒単位
				m_Beh.ATK01_MOVE3_TIME = target[5] * 0.01f;//0.01秒単位
				// The element is this kind's enum value minus that of ENEMY_068_01.
				m_Beh.ATK01_ATK_ELEMENT = (int)kind - (int)cChaseItem.eItemKind.ENEMY_068_01;
				m_Beh.ATK01_ATK_SPD = target[7]*0.1f;
				// A negative target[8] becomes -1.0, and a target[9] of zero or less becomes 0.
				m_Beh.ATK01_PROVOKE_TIME = (target[8] < 0)?-1.0f:(target[8]*0.01f);
				m_Beh.ATK01_PROVOKE_ENERGY = (target[9] > 0)?target[9]:0;
			}
				break;
			default:return null;
		}
		if (m_Object)
		{
			m_Anim = m_Object.GetComponentInChildren<Animator>();
			SetEntry(delay,"hips",0.6f,1.0f);
			m_Rigidbody2D.mass = 1.0f;
			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit =	 m_Beh.WALL_ATTACK_LIMIT;
			// Starting nudge points toward the centre: a positive X gets -0.5, and zero or
			// negative gets +0.5.
			m_Xadd = (m_X>0.0f)?-0.5f:0.5f;
			// Places the collision in 2D space with X scaled by lane size and Z by the collision Y
			// scale; UpdateA divides by the same factors to get back.
			m_Collision2D.transform.position = new Vector3(
					m_X * m_MakeMap.GetLaneSize(),
					m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
			m_Collision2D.layer = cMakeMap.LAYER_HIT2D_0;
			SetupAlphaShader("dummy",BODY_ROOT);
			m_MakeMap.SetCollisionLayer(m_Object, -1);
			m_MakeMap.SetModelLayer(m_Object,cMakeMap.LAYER_MDL_ENEMY);
			GetObjControl();

			Transform control = m_ObjControl.transform;
			// Keeps the first direct child of the control object named "scale", if there is one.
			for (int i = 0; i < control.childCount; i++)
			{
				Transform transform = control.GetChild(i);
				if( transform == null ) { continue; }
				if (transform.name == "scale")
				{
					m_ScaleObj = transform.gameObject;
					break;
				}
			}
			for (int i = 0; i < m_Object.transform.childCount; i++)
			{
				Transform transform = m_Object.transform.GetChild(i);
				if( transform == null ) { continue; }
				if (transform.name == "shadow")
				{
					m_ShadowObj = transform.gameObject;
					break;
				}
			}

			//設定した地点からエントリー
			m_Beh.m_X = m_X;
			m_Beh.m_Z = m_Z;
		}

		return m_Object;
	}

	/// <summary>
	/// Turns off collision, stops any walking sound, spawns the hit effect (not for weapon deaths)
	/// and the fade-out effect, and emits the life stream (not for fence deaths). It then plays the
	/// death animation, chosen by the sign of m_X, and calls ExecDead.
	/// </summary>
	void SetDead(eCauseOfDeath deadType)
	{
		SetCollision2D(false);
		RemoveCollision();
		m_CauseOfDeath = deadType;

		//歩行音が鳴っていたら止める
		if (m_Running && m_ObjControl != null)
		{
			if (m_ObjControl.audio != null)
			{
				m_ObjControl.audio.Stop();
			}
			m_Running = false;
		}

		//ダメージ音
		m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT,null);

		m_State = eAIState.AI_STATE_DEAD;
		m_Alpha = 1.0f;
		avt = 0;

		GameObject suck;

		//死因が武器による破壊以外の場合ヒットエフェクトを鳴らす
		if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
		{
			suck = UnityEngine.Object.Instantiate( m_HitEffect02Org,
								m_Object.transform.position, 
								m_Object.transform.rotation) as GameObject;
			suck.transform.parent = m_Object.transform;//エミッタの原点になるから
		}

		//モデルFadeOut Effectを鳴らす
		suck = UnityEngine.Object.Instantiate( m_OutEffect00Org,
							m_Object.transform.position, 
							m_Object.transform.rotation) as GameObject;
		suck.transform.parent = m_Object.transform;//被爆中に消えては困る

		//死因が弾切れ以外の場合はライフストリームを出す
		if (deadType != eCauseOfDeath.HIT_TO_FENCE)
		{
			int num = (int)m_MakeMap.GetStageParam(
						cChaseStageParam.eStageParamKind.ENEMY_068_PARTICLE);
			float point = cBattleParam.GetLimitPointOfEnemyDead(
						(eChaseEnemy)m_EnemyId);
			EmitLifeStream(m_Object, 0.0f, num, point);
		}

		if( m_Anim ) {
			if( m_X < 0.0f ) {
				m_Beh.SetAnimationParameter( m_Beh.STATE_DEATH_L, true );
			} else {
				m_Beh.SetAnimationParameter( m_Beh.STATE_DEATH_R, true );
			}
		}

		ExecDead();
	}

	/// <summary>
	/// Ignored once dead. A damage value of zero or less changes nothing here but still reaches the
	/// base. If avt is already zero or below, the hit kills; otherwise it plays the damage
	/// reaction. A flag of 0 adds the hit sound.
	/// </summary>
	protected override void ExecDamage(long damageValue, int flag)
	{
		if (m_State == eAIState.AI_STATE_DEAD)
		{
			return;
		}

		if (damageValue <= 0)
		{
			// 弾の影響で回復しないのでここでガード
		}
		else if (avt <= 0)
		{
			avt = 0;

			//デッドに遷移
			if (flag == 0)
			{
				//ダメージ音設定
				m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT,null);
			}

			m_State = eAIState.AI_STATE_DEAD;
			SetUniqueFadeIn(false);

			SetDead(eCauseOfDeath.HIT_TO_WEAPON);

			if( m_X < 0.0f ) {
				m_Beh.SetAnimationParameter( m_Beh.STATE_DEATH_L, true );
			} else {
				m_Beh.SetAnimationParameter( m_Beh.STATE_DEATH_R, true );
			}

			//ＨＰ０になったらロックオン解除
			DestroyLockOn();
		}
		else
		{
			if (flag == 0)
			{
				//ダメージ音設定
				m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT,null);
			}

			// The damage animation plays only when the behaviour allows it, on the side facing
			// away from the player's X.
			if( m_Beh.m_motionDamageEnable ) {
				if( m_MakeMap.GetPlayerX() < m_X ) {
					m_Beh.SetAnimationParameter( m_Beh.STATE_DAMAGE_R , true );
				} else {
					m_Beh.SetAnimationParameter( m_Beh.STATE_DAMAGE_L , true );
				}
			}
		}

		// The base runs after the branches above, so the avt test saw the value from before this
		// call.
		base.ExecDamage(damageValue, flag);
	}

	//hit or through or catch and gameover gimmick
	private void CheckDead()
	{
		// Checks only an enemy that exists and is in RUN, so one that is already dead or falling
		// is never killed twice.
		if (m_MakeMap == null) return;

		if (m_Object == null || m_State != eAIState.AI_STATE_RUN)
		{
			return;
		}

		// Scans the map's shared fence-hit list. The first entry belonging to this enemy kills it
		// and is removed from the list before returning.
		ArrayList hitList = m_MakeMap.GetEnemyFenceHit();
		for (int i = 0; i < hitList.Count; i++)
		{
			GameObject hit = hitList[i] as GameObject;
			if (hit == null) continue;

			cChaseCollision collision = hit.GetComponentInChildren<cChaseCollision>();
			if (collision != null)
			{
				if (IsChild(hit))
				{
					setDeadByGimmick();
					hitList.RemoveAt(i);
					return;
				}
			}
		}

		if( checkThroughGimmicks() ) {
			// gimmickに当たった
			setDeadByGimmick();
		}
	}

	/// <summary>
	/// A gimmick or fence death: sets DEAD before SetDead and marks the death as HIT_TO_FENCE, so
	/// no life stream is emitted.
	/// </summary>
	private void setDeadByGimmick()
	{
		//ダメージ音設定
		m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT,null);
		m_State = eAIState.AI_STATE_DEAD;
		SetDead(eCauseOfDeath.HIT_TO_FENCE);
		DestroyLockOn();

		avt = 0;
	}

	/// <summary>
	/// アクションによる敵の進行方向の設定等
	/// </summary>
	/// <param name="px">Px.</param>
	/// <param name="pz">Pz.</param>
	private void UpdateA(float px, float pz)
	{
		// Called only from UpdateEnemy, and only while the race runs unfrozen or avt is 0.
		UpdateLockOn();

		float delta = GetDeltaTime();

		//床が無くなったら落ちる
		if ( m_State != eAIState.AI_STATE_FALL &&
			 m_State != eAIState.AI_STATE_KILL)
		{
			//落下状態ではない場合
			if (!m_MakeMap.ExistFloor(m_Z))
			{
				// Floor is gone under the current Z: collision is turned off and the enemy starts
				// falling downward at a drop rate of 0.25.
				SetCollision2D(false);
				Move2D.SetDirection(0.0f, -1.0f);

				//落ちる
				m_State = eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}
		}

		float laneSize = m_MakeMap.GetLaneSize();
		float scaleY = m_MakeMap.GetCollision2DScaleY();
		// Converts the collision position back to lane units and keeps Z at or above the
		// behaviour's limit.
		m_X = m_Collision2D.transform.position.x / laneSize;
		m_Z = m_Collision2D.transform.position.y / scaleY;
		if (m_Z < POS_Z_LIMIT)
		{
			m_Z = POS_Z_LIMIT;
		}
		switch (m_State)
		{
			case eAIState.AI_STATE_NONE:
				{
				}
				break;
			//通常
			case eAIState.AI_STATE_RUN:
				{
					CheckDead();
				}
				break;
			//キル
			case eAIState.AI_STATE_KILL:
				{
					// Destroys the model and collision, then moves to NONE so this cleanup runs
					// only once.
					SeSuccession();
					DestroyLockOn();
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
				
					DestroyCollision();
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			//落ちる
			case eAIState.AI_STATE_FALL:
				{
					// m_Y sinks by 0.25 per second, so half a second lowers it by 0.125. Once Z is
					// below -5 the object is hidden and KILL cleans it up on a later update.
					m_Y -= m_Drop * delta;
					Move2D.SetTargetEnemy(
						m_X, POS_Z_LIMIT, 1.0f, 1.0f);
					Move2D.m_UseTarget = false;
					Move2D.SetDirection(0.0f, -1.0f);
					if (m_Z < -5.0f)
					{
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
				}
				break;
		}
	}

	//毎フレームの実行
	public override void UpdateEnemy(float px, float pz)
	{
		if (m_MakeMap == null) return;

		//ライフストリーム処理等
		base.UpdateEnemy(px, pz);

		//hit or through or catch and gameover gimmick
		CheckDead();

		// The appear delay counts down only during the race. Until it passes zero the method
		// returns early; after that the renderer is switched on.
		if (m_AppearWait > 0)
		{
			//ゲーム開始済みか
			if (m_MakeMap.IsRaceStatRace())
			{
				m_AppearWait -= Time.deltaTime;
			}
			if (m_AppearWait < 0)
			{
				//初期化
				m_AppearWait = 0;
				//ここから表示
				SetRenderer(true);
			}
			else
			{
				return;
			}
		}

		//レース開始してなかったらとまる
		//ダメージ状態ならとまる
		if ((m_MakeMap.IsRaceStatRace() && !Freezed) || avt == 0)
		{
			// The death, fall and kill steps still run while avt is 0, even when the race is
			// stopped or frozen.
			switch (m_Type)
			{
				case eAIType.AI_NONE:
					break;
				case eAIType.AI_PATTERN1:
				case eAIType.AI_PATTERN2:
				case eAIType.AI_PATTERN3:
				case eAIType.AI_PATTERN4:
					{
						//プレーヤーアクションによる敵の進行方向の設定等
						UpdateA(px, pz);
					}
					break;
			}
		}
		//描画位置をビヘイビアから受ける
		m_X = m_Beh.m_X;
		m_Y = m_Beh.m_Y;
		m_Z = m_Beh.m_Z;
	}

	/// <summary>
	/// Besides SetFadeIn, this sets m_EffStop on every Eff_EnemyEffFade under the target transform
	/// to the opposite of val. It does nothing more when no target transform is set.
	/// </summary>
	public void SetUniqueFadeIn(bool val)
	{
		SetFadeIn(val);
		//落下中にゴーストが消えないように
		if (m_TargetTrans == null)
		{
			return;
		}
		Eff_EnemyEffFade[] fders = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade fdr in fders)
		{
			//戦闘中、最期フェードインしたら復活から消してしまう
			//演出が入ったらはずす
			fdr.m_EffStop = !val;
		}
	}
}
}
