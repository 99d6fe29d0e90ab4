/*
 * Spawns, runs and removes enemy 72 in the chase stage, with the mbChaseEnemy072 behaviour on the
 * model holding its tuning, sounds and animation names. The lifecycle matches the other chase
 * enemies: preload, EntryEnemy, then UpdateEnemy each frame with ExecDamage leading to SetDead.
 * Entry values come from setEntryParameter, which accepts a single kind; for any other kind,
 * EntryEnemy destroys the fresh object and returns null. Small helpers pass sounds and animation
 * states on to the behaviour, and SetFadeTime and GetControlTransform give access to the fade
 * components and the control object.
 */
using System.Collections;
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
public class cChaseEnemy072 : cChaseEnemy
{
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne018_001/";
	public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
	mbChaseEnemy072		m_Beh;
	static GameObject	m_EnemyOrg = null;
	static GameObject	m_HitEffect02Org = null;
	static GameObject	m_OutEffect00Org = null;
	private float			m_Drop;
	
	private string BODY_ROOT = "chr_all";

	/// <summary>
	/// Uses the death-right state when the enemy's X is greater than the player's, and death-left
	/// otherwise, including when they are equal.
	/// </summary>
	private string STATE_DEATH {
		get {
			if( m_X > m_MakeMap.GetPlayerX() ) {
				return( m_Beh.STATE_DEATH_RIGHT );
			} else {
				return( m_Beh.STATE_DEATH_LEFT );
			}
		}
	}
	private string STATE_DAMAGE {
		get{ return( m_Beh.STATE_DAMAGE ); }
	}
	private string SE_SWORD_HIT {
		get{ return( m_Beh.SE_SWORD_HIT ); }
	}
	float POS_Z_LIMIT { get {return(m_Beh.POS_Z_LIMIT);} }

	public cChaseEnemy072(GameObject obj)
		: base(obj)
	{
		preload();
		m_EnemyId = 72;
		IllSize = 1;
	}
	
	static private bool		m_Loaded = false;

	/// <summary>
	/// Loads the model, the hit and fade-out effect prefabs, the behaviour's assets and three
	/// bullet types.
	/// </summary>
	public static void preload() {
		if (m_Loaded) return;

		string path = "Assets/ABResources/Chase/";

		// モデルを読み込み
		m_EnemyOrg = cResources.Load(path + "Enemy/enemy072.prefab") as GameObject;
		
		//被弾エフェクトを読み込み
		m_HitEffect02Org = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
		//退出エフェクトを読み込み
		m_OutEffect00Org = cResources.Load(path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
		
		//要素側の弾丸を読み込み
		mbChaseEnemy072.preload();
		//通常
		cChaseBulletE0721.preload ();
		cChaseBulletE0722.preload ();
		cChaseBulletE0723.preload ();

	}

	/// <summary>
	/// Clears the prefab references and the load flag, and unloads the behaviour's and the bullets'
	/// assets.
	/// </summary>
	public static void unload() {
		m_EnemyOrg = null;
		m_HitEffect02Org = null;
		m_OutEffect00Org = null;

		mbChaseEnemy072.unload();
		cChaseBulletE0721.unload ();
		cChaseBulletE0722.unload ();
		cChaseBulletE0723.unload ();

		m_Loaded = false;
	}
	~cChaseEnemy072()
	{
	}
	
	public override GameObject EntryEnemy(Transform parent,
										  cChaseItem.eItemKind kind,
										  int	posX,
										  bool group,
										  int delay,
										  int[] target)
	{
		if (m_MakeMap == null) return null;
		//アクションレーン、ソードレーンに床が無かったらエントリーしない
		if (!m_MakeMap.ExistFloor(10.0f)) return null;//ThroughItemか影響
		
		m_MateriaHitOffsetY = 1.0f;
		m_Defense = (int)m_MakeMap.GetStageParam(
				cChaseStageParam.eStageParamKind.ENEMY_072_DEFENSE);

		m_IsGroup = group;

		m_X = (float)(posX - 2); // 0.1 * 20 / 0.1(storyboard->size(x))
		m_Z = 0.0f;
		//target配列から侵入経路を探す
		m_Object	= null;
		m_Kind = kind;

		m_Object = UnityEngine.Object.Instantiate( m_EnemyOrg,
								m_EnemyOrg.transform.position,
								m_EnemyOrg.transform.rotation ) as GameObject;
		// Stops before the behaviour lookup when instantiation gave nothing.
		if (m_Object == null)
		{
			return null;
		}
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy072>();
		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;
		
		// Unknown kinds return null after instantiation, destroying the spawned object again.
		if (!setEntryParameter (kind, ref target)) {
			UnityEngine.Object.Destroy(m_Object);
			return null;//入り口の指定おかしかったらNULL
		}
		
		// Same conversion as other enemies: posX 30 gives m_X 1.0, and target[0] 60 puts Z at
		// player offset + 20.
		m_X = (float)(posX - 20.0f)*0.1f; // 0.1 * 20 / 0.1(storyboard->size(x))
		m_Z = m_MakeMap.GetPlayerOffset()+target[0]*0.1f/0.3f*1.0f;

		m_Object.transform.parent	= parent;
		m_State = eAIState.AI_STATE_RUN;

		float time = 0.6f;
		// Entry uses the "Hip" node and a time of 0.6.
		SetEntry(delay,"Hip",time,1.0f);
		m_Rigidbody2D.mass = 1.0f;
		m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
		m_WallAttackLimit =	 m_Beh.WALL_ATTACK_LIMIT;
		// A positive X starts with a -0.5 nudge, and zero or negative with +0.5.
		m_Xadd = (m_X > 0.0f) ? -0.5f : 0.5f;
		m_Collision2D.transform.position = new Vector3(
			m_X * m_MakeMap.GetLaneSize(),
			m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);
		m_Collision2D.layer = cMakeMap.LAYER_HIT2D_0;
		SetupAlphaShader("dummy",BODY_ROOT);
		m_MakeMap.SetCollisionLayer(m_Object, -1);
		m_MakeMap.SetModelLayer(m_Object, cMakeMap.LAYER_MDL_ENEMY);
		GetObjControl();
		// Keeps the first direct child named "shadow" as the shadow object.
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

		return m_Object;
	}
	
	//通常
	private bool setEntryParameter (cChaseItem.eItemKind kind, ref int[] target) {
		switch (kind) {
			case cChaseItem.eItemKind.ENEMY_072_01://通常
			{
				return setAttack1EntryParameter (ref target);
			}
		}
		return false;
	}
	
	//通常
	private bool setAttack1EntryParameter (ref int[] target) {
		// target[0] is used by EntryEnemy for Z. Here [1], [2] and [5] are hundredths of a second
		// (50 gives 0.5), and [3] and [4] are tenths (15 gives a bomb scale of 1.5).
		m_Type = eAIType.AI_PATTERN1;
		m_Beh.ATK01_WAIT1_TIME = target[1]*0.01f;//0.01秒単位
		m_Beh.ATK01_ATK_FIRE_TIME = target[2]*0.01f;//0.01秒単位
		m_Beh.ATK01_ATK_SPD = target[3]*0.1f;
		m_Beh.ATK01_ATK_BOMB_SCALE = target[4]*0.1f;
		m_Beh.ATK01_WAIT2_TIME = target[5]*0.01f;//0.01秒単位
		m_Object.name = "enemy072_01";
		return true;
	}

	/// <summary>
	/// Parents the fade-out effect to the model so it follows it; m_Object must still exist.
	/// </summary>
	public void CreateFadeOutEffect()
	{
		//モデルFadeOut Effectを鳴らす
		GameObject suck = UnityEngine.Object.Instantiate(m_OutEffect00Org,
										m_Object.transform.position,
										m_Object.transform.rotation) as GameObject;
		suck.transform.parent = m_Object.transform;//被爆中に消えては困る
	}
	
	/// <summary>
	/// Follows the same death sequence as the other enemies, but picks the death animation through
	/// STATE_DEATH, which compares against the player's X.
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
		playAudio( SE_SWORD_HIT );
		
		m_State = eAIState.AI_STATE_DEAD;
		m_Alpha = 1.0f;
		avt = 0;

		GameObject yado;

		//死因が武器による破壊以外の場合ヒットエフェクトを鳴らす
		if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
		{
			yado = UnityEngine.Object.Instantiate( m_HitEffect02Org,
								m_Object.transform.position, 
								m_Object.transform.rotation) as GameObject;
			yado.transform.parent = m_Object.transform;//エミッタの原点になるから
		}

		//モデルFadeOut Effectを鳴らす
		CreateFadeOutEffect ();

		//死因が弾切れ以外の場合はライフストリームを出す
		if (deadType != eCauseOfDeath.HIT_TO_FENCE)
		{
			int num = (int)m_MakeMap.GetStageParam(
						cChaseStageParam.eStageParamKind.ENEMY_072_PARTICLE);
			float point = cBattleParam.GetLimitPointOfEnemyDead(
						(eChaseEnemy)m_EnemyId);
			EmitLifeStream(m_Object, 0.0f, num, point);
		}
		
		setAnimationParameter( STATE_DEATH );
		
		ExecDead();
	}

	/// <summary>
	/// Ignores hits while dead or in KILL. A nonlethal hit always sets the damage state; the base
	/// runs last, after the avt test.
	/// </summary>
	protected override void ExecDamage(long damageValue, int flag)
	{
		if (m_State == eAIState.AI_STATE_DEAD ||
			m_State == eAIState.AI_STATE_KILL)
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
			
			setAnimationParameter( STATE_DEATH );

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

			setAnimationParameter( STATE_DAMAGE );
		}

		base.ExecDamage(damageValue, flag);
	}

	//hit or through or catch and gameover gimmick
	private void CheckDead()
	{
		// Only a live enemy in RUN can be killed here.
		if (m_MakeMap == null) return;

		if (m_Object == null ||
			m_State != eAIState.AI_STATE_RUN)
		{
			return;
		}

		// The first fence hit belonging to this enemy is removed from the shared list, and the
		// enemy dies as HIT_TO_FENCE.
		ArrayList hitList = m_MakeMap.GetEnemyFenceHit();
		for (int i = 0; i < hitList.Count; i++)
		{
			GameObject hit = hitList[i] as GameObject;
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
	/// Sets DEAD and records a fence death, so SetDead skips the life stream.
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
		// Runs only from UpdateEnemy, while the race runs unfrozen or avt is 0.
		UpdateLockOn();

		float delta = GetDeltaTime();

		//床が無くなったら落ちる
		if ( m_State != eAIState.AI_STATE_FALL &&
			 m_State != eAIState.AI_STATE_KILL)
		{
			//落下状態ではない場合
			if (!m_MakeMap.ExistFloor(m_Z))
			{
				// With no floor at Z, collision is turned off and the enemy switches to FALL with
				// a drop rate of 0.25.
				SetCollision2D(false);
				m_Move2D.SetDirection(0.0f, -1.0f);

				//落ちる
				m_State = eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}
		}

		float laneSize = m_MakeMap.GetLaneSize();
		float scaleY = m_MakeMap.GetCollision2DScaleY();
		// Turns the collision position back into lane units and keeps Z at or above the limit.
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
					// Cleanup ends in NONE, so it happens only once.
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
					// At a drop rate of 0.25, one second lowers m_Y by 0.25. Below Z -5 the object
					// is hidden and KILL follows.
					m_Y -= m_Drop * delta;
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

		// The delay counts down only during the race, and the update stops here until it passes
		// zero.
		if (m_AppearWait > 0)
		{
			//ゲーム開始済みか
			if (m_MakeMap.IsRaceStatRace())
			{
				m_AppearWait -= UnityEngine.Time.deltaTime;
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
			// Death and fall handling continue while avt is 0, even if the race is stopped.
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
	/// Only forwards to SetFadeIn; no fade components are touched here.
	/// </summary>
	public void SetUniqueFadeIn(bool val)
	{
		SetFadeIn(val);
	}

	/// <summary>
	/// Sets m_fade_in on every Eff_EnemyFade2 under the target transform, and does nothing when
	/// there is no target.
	/// </summary>
	public void SetFadeTime(float time)
	{
		//落下中にゴーストが消えないように
		if (m_TargetTrans == null)
		{
			return;
		}
		Eff_EnemyFade2[] fders = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 fdr in fders)
		{
			//戦闘中、最期フェードインしたら復活から消してしまう
			//演出が入ったらはずす
			fdr.m_fade_in = time;
		}
	}

	//SE再生
	private void playAudio( string seName ) {
		m_Beh.PlayAudio( seName, null );
	}

	private void setAnimationParameter( string stateName, bool enable = true ) {
		m_Beh.SetAnimationParameter( stateName, enable );
	}
	
	/// <summary>
	/// Needs m_ObjControl from EntryEnemy; KILL sets it to null.
	/// </summary>
	public Transform GetControlTransform()
	{
		return m_ObjControl.transform;
	}
}
}
