/*
 * Runs one chase-stage enemy with id 22. Its prefabs load once into static fields. EntryEnemy
 * builds a scene instance for the ENEMY_022_01 kind and passes per-spawn attack settings to the
 * attached mbChaseEnemy022 behaviour. Each frame UpdateEnemy waits out the appearance delay,
 * checks fence and gimmick kills and, for pattern AI types, runs UpdateA to detect a missing floor
 * and drive the fall and removal states. Weapon hits and gimmick kills both end in SetDead, and
 * the final coordinates are copied back from the behaviour after every update.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase{
public class cChaseEnemy022 : cChaseEnemy {

	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_001/";
	//
	// 参照するビヘイビアー定義 やられた時、走っている時など状態を判定する
	//
	mbChaseEnemy022 m_Beh;

	// data
	private static GameObject m_Enemy22Org; // 敵008 インスタンスのオリジナル 003-1

	private static GameObject m_HitEffect01Org; // ヒットエフェクト 溜まる 仕様変更で未使用
	private static GameObject m_HitEffect02Org; // ヒットエフェクト 通常 踏み潰される
	private static GameObject m_OutEffect00Org; // フェードアウト時のエフェクト

	/// <summary>
	/// Body node name handed to SetupAlphaShader when the instance is built.
	/// </summary>
	private string BODY_ROOT ="en_008_001_body";

	private Animator m_Anim;

	private Quaternion m_Quat1;
	private Quaternion m_Quat2;

	private float m_interTimeMax;
	private float m_interTime;

	/// <summary>
	/// Fall rate per unit of move time; it stays 0 until UpdateA finds no floor and sets 0.25,
	/// after which the FALL state lowers m_Y by 0.25 times GetDeltaTime each pass.
	/// </summary>
	private float m_Drop = 0;

	/// <summary>
	/// Shared by every instance: preload sets it after the prefabs load and unload clears it, so
	/// only the first construction after start or after an unload reads the resources.
	/// </summary>
	private static bool m_Loaded = false;

	/// <summary>
	/// These state names and limits are read through m_Beh on each access, so they only work after
	/// EntryEnemy has found the behaviour component.
	/// </summary>
	private string STATE_DEATH {
		get { return m_Beh.STATE_DEATH; }
	}

	private string STATE_DAMAGE {
		get { return m_Beh.STATE_DAMAGE; }
	}

	// 画面上で表示する目標を定めるポインタ座標
	private float LOCKON_POS_Z {
		get { return m_Beh.LOCKON_POS_Z; }
	}

	private float POS_Z_LIMIT {
		get { return m_Beh.POS_Z_LIMIT; }
	}

	//
	//コンストラクタ
	//
	public cChaseEnemy022( GameObject obj ) : base( obj ) {
		// Loads the shared prefabs first, because EntryEnemy instantiates m_Enemy22Org and SetDead
		// instantiates the effect prefabs.
		preload();
		m_Anim=null;
		m_EnemyId = 22;
		QuakeCancel=true;
		IllSize=1;
	}

	public static void preload(){
		if(!m_Loaded){

			string rootPath = "Assets/ABResources/Chase/";

			m_Enemy22Org = Rebirth1.Sys.cResources.Load( rootPath+"Enemy/enemy022.prefab" ) as GameObject;
			m_HitEffect02Org = Rebirth1.Sys.cResources.Load( rootPath+"Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab" ) as GameObject;

			m_OutEffect00Org = Rebirth1.Sys.cResources.Load( rootPath+"Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab"  ) as GameObject;

			// The behaviour class keeps its own static resources; they load under this class's
			// flag and unload releases both together.
			mbChaseEnemy022.preload();

			m_Loaded = true;
		}
	}


	/// <summary>
	/// Drops the static references and resets m_Loaded, so the next constructor or preload call
	/// loads everything again.
	/// </summary>
	public static void unload(){
		m_Enemy22Org = null;
		m_HitEffect01Org = null;
		m_HitEffect02Org = null;
		m_OutEffect00Org = null;
		mbChaseEnemy022.unload();

		m_Loaded = false;
	}

	//
	// destroy
	//
	~cChaseEnemy022(){
	}
	//
	// 敵キャラ生成
	//
	public override GameObject EntryEnemy( Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target ) {

		// Spawning needs a map and a floor at position 10; without them no object is made and the
		// caller gets null.
		if ( m_MakeMap == null ) return null;

		if ( !m_MakeMap.ExistFloor(10) ) return null;

		m_Defense = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_022_DEFENSE );

		m_IsGroup = group;
		// Default X; the ENEMY_022_01 branch overwrites it with its own formula.
		m_X = posX - 2.0f;
		m_Z = 0;

		m_Object = null;

		m_Kind = kind;

		m_Type = eAIType.AI_NONE;

		// Instantiate runs before the kind switch, so the kinds that return null destroy this
		// new object again.
		m_Object = Object.Instantiate(m_Enemy22Org, m_Enemy22Org.transform.position, m_Enemy22Org.transform.rotation) as GameObject;

		// The prefab must carry an mbChaseEnemy022 somewhere in its hierarchy; the behaviour is
		// given back-references to this enemy and to the map.
		m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy022>();

		m_Beh.m_Enemy = this;
		m_Beh.m_MakeMap = m_MakeMap;

		switch(kind)
		{
		case cChaseItem.eItemKind.ENEMY_022_01:
			{
				// Grid column to lane units: posX 25 gives (25-20)*0.1 = 0.5. target[0] is scaled
				// by 0.1/0.3, so target[0]=6 places the enemy 2.0 ahead of the player offset.
				float posx = (((float)posX)-20)*0.1f;
				float posz = m_MakeMap.GetPlayerOffset() + (((float)target[ 0 ])*0.1f/0.3f) ;
				m_X = posx;
				m_Z = posz;

				m_Object.transform.parent = parent;
				m_Object.name = "enemy022_01";
				m_State = eAIState.AI_STATE_RUN;
				// target must hold at least five values. Each value of zero or less falls back to
				// 1 before scaling: target[1]=50 gives a wait of 0.5, target[1]=0 gives 0.01, and
				// target[4]=5 gives a bullet scale of 0.5.
				m_Beh.ATK01_WAIT1 =  (target[1] > 0 ? target[1] : 1)*0.01f;
				m_Beh.ATK01_WARP_NUM =  target[2] > 0 ? target[2] : 1;
				m_Beh.ATK01_BULLET_SPEED =  (target[3] > 0 ? target[3] : 1)*1.0f;
				m_Beh.ATK01_BULLET_SCALE =  (target[4] > 0 ? target[4] : 1)*0.1f;
			}
			break;
		case cChaseItem.eItemKind.ENEMY_022_02:
		case cChaseItem.eItemKind.ENEMY_022_03:
		case cChaseItem.eItemKind.ENEMY_022_04:
			{
				Object.Destroy( m_Object );
				m_Object = null;
				return null;
			}
		}

		// Kinds the switch does not list also reach this setup, keeping the default X, no parent
		// and the current state.
		if ( m_Object ) {
			m_Anim = m_Object.GetComponentInChildren<Animator>();
			//
			// キャラの中心座標を取得
			Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
			// If several children are named Hips, the last one found becomes the emitter.
			foreach ( Transform child in trans ) {
				if(child.name == "Hips"){
					m_Emitter = child.gameObject;
				}
			}
			SetEntry( delay, "Hips", 0.6f, 0.65f );
			m_Rigidbody2D.mass = 1.0f;
			m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

			// X Y いじるならこっち
			m_Collision2D.transform.position = new Vector3( m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f );
			m_Collision2D.layer = 18; // 特に何かあるわけではない

			SetupAlphaShader( "dummy", BODY_ROOT );
			m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			m_MakeMap.SetModelLayer( m_Object, 16 );
			GetObjControl();
			// Seeds the behaviour with the spawn position, since UpdateEnemy copies coordinates
			// from the behaviour into this object on every update.
			m_Beh.m_X = m_X;
			m_Beh.m_Z = m_Z;

		}

		return m_Object;
	}
	//
	// mbに処理を分散させた関数
	//
	private void SetDead( eCauseOfDeath deadType ) {

		SetCollision2D(false);
		RemoveCollision();
		m_CauseOfDeath = deadType;
		if ( m_Running && m_ObjControl != null ) {
			if ( m_ObjControl.audio != null ) {
				m_ObjControl.audio.Stop();
			}
			m_Running = false;
		}
		m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
		m_State = eAIState.AI_STATE_DEAD;
		m_Alpha=1;
		avt=0;
		GameObject work;
		if ( deadType != eCauseOfDeath.HIT_TO_WEAPON ) {
			work = Object.Instantiate( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
			work.transform.parent = m_Object.transform;
		}
		work = Object.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
		work.transform.parent = m_Object.transform;

		// The particle count comes from the stage parameter, and the limit comes from the battle
		// parameters for this enemy kind.
		if ( deadType != eCauseOfDeath.HIT_TO_FENCE ) {
			int num = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.ENEMY_022_PARTICLE );
			float limit = Rebirth1.GM.cBattleParam.GetLimitPointOfEnemyDead( Rebirth1.GM.eChaseEnemy.z008001 );
			EmitLifeStream( m_Object, 0f, num, limit );
		}
		ExecDead();
	}
	//
	// 攻撃情報設定
	//
	private void SetAttackInfo(
		cChaseStageParam.eStageParamKind kind,
		float decval
	) {
		cChaseAttackInfo info = m_Object.GetComponent< cChaseAttackInfo >();
		if ( info == null ) {
			info = m_Object.AddComponent< cChaseAttackInfo >();
		}
		info.m_Kind = kind;
		info.m_SpeedDeceleration = decval;
	}
	//---------------------------------------
	// override
	//---------------------------------------
	//
	// ダメージ
	//
	protected override void ExecDamage( long damageValue, int flag ) {
		if ( m_State == eAIState.AI_STATE_DEAD ) return;
		if ( damageValue > 0 ) {
			if ( avt <= 0 )
			{ // 死亡ダメージ
				avt = 0;
				if(flag==0)m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				m_Beh.StopAudio( m_Beh.SE_RUN_LOOP);
				m_State = eAIState.AI_STATE_DEAD;
				SetFadeIn(false);
				SetDead(eCauseOfDeath.HIT_TO_WEAPON);

				m_Anim.SetBool( STATE_DEATH, true );
				DestroyLockOn();
			}
			else
			{
				if(flag==0)m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				m_Beh.Damage();
			}
		}

		base.ExecDamage(damageValue,flag);
	}
	//
	// 死亡チェック
	//
	private void CheckDead() {
		if ( m_MakeMap == null ) return;
		if ( m_Object == null || m_State != eAIState.AI_STATE_RUN ) return;
		System.Collections.ArrayList fh = m_MakeMap.GetEnemyFenceHit();
		for (int n=0; n<fh.Count; n++) {
			GameObject obj = fh[ n ] as GameObject;
			cChaseCollision collision = obj.GetComponentInChildren< cChaseCollision >();
			if ( collision != null  && IsChild(obj)) {
				setDeadByGimmick();
				fh.RemoveAt( n );
				return;
			}
		}
		if ( checkThroughGimmicks() ) {
			setDeadByGimmick();
		}
	}
	//
	private void setDeadByGimmick() {
		m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );
		m_State = eAIState.AI_STATE_DEAD;
		SetDead( eCauseOfDeath.HIT_TO_FENCE );

		DestroyLockOn();

		avt = 0;
	}
	//
	// 行動更新
	//
	private void UpdateA(float px, float pz) {
		UpdateLockOn();
		float deltaTime = Time.deltaTime;
		float deltaMoveTime = GetDeltaTime();

		if ( m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor( m_Z )) {
			SetCollision2D( false );
			m_Move2D.SetDirection(0f,-1f);

			m_State = eAIState.AI_STATE_FALL;
			m_Drop = 0.25f;
		}
		float scaleX = m_MakeMap.GetLaneSize();
		float scaleZ = m_MakeMap.GetCollision2DScaleY();
		m_X = m_Collision2D.transform.position.x / scaleX;
		m_Z = m_Collision2D.transform.position.y / scaleZ;
		// Keeps the derived Z from going below the behaviour's limit.
		if ( m_Z < POS_Z_LIMIT ) m_Z = POS_Z_LIMIT;

		// 行動選択
		switch( m_State ) {
			case eAIState.AI_STATE_NONE:
				break;
			case eAIState.AI_STATE_RUN:
				CheckDead();
				break;
			case eAIState.AI_STATE_KILL:
				SeSuccession();
				DestroyLockOn();
				Object.Destroy( m_Object );
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = eAIState.AI_STATE_NONE;
				break;
			case eAIState.AI_STATE_FALL:
				m_Y -= m_Drop*deltaMoveTime;
				m_Move2D.SetDirection(0f,-1f);
				if ( m_Z < -5 ) {
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
				}
				break;
		}

	}
	//
	// 更新
	//
	public override void UpdateEnemy( float px, float pz ) {

		if ( m_MakeMap == null ) return;

		base.UpdateEnemy( px, pz );

		// 死亡チェック
		CheckDead();

		if ( m_AppearWait > 0 ) {
			if ( m_MakeMap.IsRaceStatRace() ) {
				m_AppearWait -= Time.deltaTime; //経過時間をマイナス計算してエントリー時間の経過を待つ
			}
			if ( m_AppearWait < 0 ) {
				m_AppearWait = 0;
				SetRenderer( true );
			} else {
				return;
			}
		}


		// Reads as (racing and not frozen) or avt == 0, because && binds tighter than ||; with avt
		// at 0 the AI runs even when frozen or outside the race.
		if ( m_MakeMap.IsRaceStatRace() && !Freezed || avt==0 ) {

			switch( m_Type ) {
				case eAIType.AI_NONE:
					break;
				case eAIType.AI_PATTERN1:
				case eAIType.AI_PATTERN2:
				case eAIType.AI_PATTERN3:
				case eAIType.AI_PATTERN4:
					{
						UpdateA( px, pz );
					}
					break;
			}

		}

		// The behaviour owns the final position: anything UpdateA derived from the collider is
		// replaced by the behaviour's values.
		m_X = m_Beh.m_X;
		m_Y = m_Beh.m_Y;
		m_Z = m_Beh.m_Z;
	}

	public void SetFadeIn( bool val ) {
		base.SetFadeIn( val );
	}
	//
	public void SetWarpIn( bool val ) {
		m_enableHitGate= !val;
		m_enableHitFence= !val;
	}
}
}
