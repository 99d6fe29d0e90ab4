/*
 * Runs one kind of chase-mode enemy. Its prefab and effect templates are loaded once into static
 * fields; the constructor triggers that load, and unload clears it. EntryEnemy creates the model,
 * copies tuning values from the placement data into the mbChaseEnemy011 behaviour, and sets up
 * collision. Each frame, UpdateEnemy runs a small sub-state machine (run, fall, kill), then copies
 * the position back from the behaviour. A weapon hit at zero HP or contact with a fence leads to
 * SetDead, which spawns the effects and hands off to ExecDead.
 */
using System.Collections;

using UnityEngine;

using Rebirth1.Chase;
using Rebirth1.Sys;

/// <summary>
/// 熊
/// </summary>
public class cChaseEnemy011 : cChaseEnemy {
	
	public const string EFFPATH = ABPATH + "Chase/Effect/Enemy/NormalEnemy/ne004_001/";		// 敵エフェクトパス

	// enum
	public enum eEAI
	{
		EAI_NONE = 0,
		EAI_FALL,
		EAI_DEAD,
		EAI_KILL,					// 画面外に行ったので削除
		EAI_01_RUN
	};
	// public

	public eEAI			m_Eai;

	// private

	private mbChaseEnemy011 m_Beh;

	// プレハブ元
	private static GameObject	m_Enemy11Org;			// キャラクター
	private static GameObject	m_HitEffect01Org;		// 斬られた時のエフェクト
	private static GameObject	m_HitEffect02Org;		// 斬られた時のエフェクト
	private static GameObject	m_OutEffect00Org;		// ミスのエフェクト

	private Animator			m_Anim;			// アニメーター
	private Quaternion			m_Quat1;		// クォータニオン
	private Quaternion			m_Quat2;		// クォータニオン
	private float				m_interTimeMax;	// 補間の最大時間
	private float				m_interTime;	// 補間時間

	/// <summary>
	/// Set to 0.25 when the floor disappears. While falling, it is subtracted from m_Y scaled by
	/// GetDeltaTime: with adt 0.02, m_Y drops 0.005 per frame.
	/// </summary>
	private float				m_Drop;			// 落下速度

	/// <summary>
	/// Passed to SetupAlphaShader as the name of the body root.
	/// </summary>
	private string BODY_ROOT = "en_004_001_body";

	// メンバ関数
	public cChaseEnemy011 ( GameObject obj ) : base (obj)
	{
		// Loads the shared prefabs before any EntryEnemy call can instantiate m_Enemy11Org;
		// repeated construction does no extra loading because of m_Loaded.
		preload ();
		m_Anim = null;
		m_EnemyId = 11;
	}

	/// <summary>
	/// Shared by all instances; set by preload, cleared by unload so the next preload loads again.
	/// </summary>
	private static bool m_Loaded = false;

	/// <summary>
	/// 停止する時のステート
	/// </summary>
	private string STATE_DEATH
	{
		// These forwarding properties read m_Beh, which is assigned only in EntryEnemy, so they
		// are usable only after placement.
		get
		{
			return m_Beh.STATE_DEATH;
		}
	}

	/// <summary>
	/// ダメージを受けた時のステート
	/// </summary>
	private string STATE_DAMAGE
	{
		get
		{
			return m_Beh.STATE_DAMAGE;
		}
	}

	private float LOCKON_POS_Z
	{
		get
		{
			return m_Beh.LOCKON_POS_Z;
		}
	}

	private float DEAD_MOVE_SPD
	{
		get
		{
			return m_Beh.DEAD_MOVE_SPD;
		}
	}

	/// <summary>
	/// Used in UpdateA as the lower clamp for m_Z.
	/// </summary>
	private float POS_Z_LIMIT
	{
		get
		{
			return m_Beh.POS_Z_LIMIT;
		}
	}

	// プリロード
	public static void preload ()
	{
		if ( m_Loaded == false ) {

			// リソース取得
			string path = ABPATH + "Chase/";

			// All four paths are relative to ABPATH + "Chase/".
			m_Enemy11Org		= cResources.Load ( path + "Enemy/enemy011.prefab" )						as GameObject;
			m_HitEffect01Org	= cResources.Load ( path + "Effect/Hit/Eff_Hit_Demo_00.prefab" )			as GameObject;
			m_HitEffect02Org	= cResources.Load ( path + "Effect/Hit/Eff_KnockHit_Demo_00.prefab" )		as GameObject;
			m_OutEffect00Org	= cResources.Load ( path + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab" ) as GameObject;
			
			// 子弾を取得
			cChaseBulletE0111.preload ();

			// 挙動を取得
			mbChaseEnemy011.preload ();

			// Set only after the bullet and behaviour preloads have also run.
			m_Loaded = true;
		}
	}

	// アンロード
	public static void unload ()
	{
		// Clears the shared templates and the flag, so the next preload reads them again.
		m_Enemy11Org = null;
		m_HitEffect01Org = null;
		m_HitEffect02Org = null;
		m_OutEffect00Org = null;

		cChaseBulletE0111.unload ();
		mbChaseEnemy011.unload ();

		m_Loaded = false;
	}

	/// <summary>
	/// デストラクタ
	/// </summary>
	~cChaseEnemy011 ()
	{
	}

	// 敵をマップ状に設置する
	public override GameObject EntryEnemy (
		Transform			parent,				// 親
		cChaseItem.eItemKind kind,				// 種類（スターか、ブロックか）
		int					posX,				// 配置Ｘ座標
		bool				group,				// グループ
		int					delay,				// ディレイ
		int[]				target				// 表示パターン番号
	)
	{
		// Returns null without placing anything when there is no map, or when ExistFloor(10.0f)
		// reports no floor.
		if ( m_MakeMap == null ) {
			return null;
		}

		// 床が無い時
		if ( m_MakeMap.ExistFloor ( 10.0f ) == false ) {
			return null;
		}

		// Read again from the stage parameters on every placement.
		m_Defense		= (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.ENEMY_011_DEFENSE );
		m_Attribute		= (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.ENEMY_011_ATTRIBUTE );
		m_Attribute2	= (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.ENEMY_011_ATTRIBUTE2 );

		m_IsGroup		= group;
		// Default position, kept only for kinds the switch below does not match.
		m_X				= posX - 2.0f;
		m_Z				= 0.0f;
		m_Object		= null;
		m_Kind			= kind;
		m_Type			= eAIType.AI_NONE;

		// 顔設定
		m_Object		= GameObject.Instantiate ( m_Enemy11Org, m_Enemy11Org.transform.position, m_Enemy11Org.transform.rotation ) as GameObject;
		// The behaviour must exist in the prefab, because the next lines dereference it.
		m_Beh			= m_Object.GetComponentInChildren< mbChaseEnemy011 > ();
		m_Beh.m_Enemy	= this;
		m_Beh.m_MakeMap	= m_MakeMap;

		switch ( kind ) {
		case cChaseItem.eItemKind.ENEMY_011_01:
			// 左右の表示
			float xpos = ( posX - 20 ) * 0.1f;
			// Example: posX 25 gives xpos (25-20)*0.1 = 0.5; target[0] = 3 gives zpos = player
			// offset + 0.3/0.3 = offset + 1.0.
			float zpos = m_MakeMap.GetPlayerOffset () + (target[0]*0.1f)/0.3f;
			
			m_X		= xpos;
			m_Z		= zpos;
			
			m_Object.transform.parent = parent;
			m_Object.name = "enemy011_01";
			
			m_State = eAIState.AI_STATE_RUN;

			// Each entry at or below zero is replaced by 1 before scaling. So target[2] = 5 gives
			// 0.1, while 0 gives the minimum 0.02. target needs at least five entries for this
			// kind.
			m_Beh.ATK01_WAIT1		= ( target [1] <= 0 ? 1 : target [1] ) * 0.01f;
			m_Beh.ATK01_SEARCH_SPD	= ( target [2] <= 0 ? 1 : target [2] ) * 0.02f;
			m_Beh.ATK01_SEARCH_TIME	= ( target [3] <= 0 ? 1 : target [3] ) * 0.01f;
			m_Beh.ATK01_MOVE_SPD2	= ( target [4] <= 0 ? 1 : target [4] ) * 1.0f;
			break;

		case cChaseItem.eItemKind.ENEMY_011_02:
		case cChaseItem.eItemKind.ENEMY_011_03:
		case cChaseItem.eItemKind.ENEMY_011_04:
			// These kinds are not placed; the instantiated model is destroyed again and null is
			// returned.
			GameObject.Destroy( m_Object );
			return null;

		}

		// Kinds not matched above reach here with the default m_X and m_Z, no parent and no name.
		if ( m_Object ) {

			m_Anim = m_Object.GetComponentInChildren< Animator >();

			// エミッター指定
			Transform[] children = m_Object.GetComponentsInChildren<Transform> ();
			// If several children are named "Hips", the last one found becomes the emitter.
			foreach ( Transform child in children ) {
				if ( child.name == "Hips" ) {
					m_Emitter = child.gameObject;
				}
			}

			SetEntry ( 0, "Hips", new Vector3 ( 0.0f, 0.5f, 0.0f ), 0.6f, 0.65f, false );
			m_Rigidbody2D.mass = 1.0f;

			m_WallAttackRadius 	= m_Beh.WALL_ATTACK_RADIUS;
			m_WallAttackLimit 	= m_Beh.WALL_ATTACK_LIMIT;

			// Converts lane units to 2D collision space; UpdateA divides by the same two factors
			// to get back to lane units.
			m_Collision2D.transform.position = new Vector3 ( m_X * m_MakeMap.GetLaneSize (), m_Z * m_MakeMap.GetCollision2DScaleY (), 0.0f );
			m_Collision2D.layer = 19;
			SetupAlphaShader ( "dummy", BODY_ROOT );
			m_MakeMap.SetCollisionLayer ( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			m_MakeMap.SetModelLayer ( m_Object, eChaseLayer.MODEL );
			GetObjControl ();
				
			// Starting coordinates for the behaviour; UpdateEnemy copies m_X, m_Y and m_Z back
			// from it every frame.
			m_Beh.m_X	= m_X;
			m_Beh.m_Z	= m_Z;

			// ステートセット
			m_Eai = eEAI.EAI_01_RUN;
		}
		return m_Object;
	}

	// 死亡セット
	private void SetDead ( eCauseOfDeath deadType )
	{
		// Collision is turned off first, so the dying enemy takes no further hits.
		SetCollision2D ( false );
		RemoveCollision ();

		m_CauseOfDeath	= deadType;
		// The running sound is stopped only while m_Running is set, and the flag is cleared so it
		// happens once.
		if ( m_Running && m_ObjControl != null ) {
			if ( m_ObjControl.audio != null ) {
				m_ObjControl.audio.Stop ();
			}
			m_Running = false;
		}

		m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT);

		m_State		= eAIState.AI_STATE_DEAD;
		m_Alpha		= 1.0f;
		m_HP		= 0;

		GameObject	eff = null;
		// A weapon hit uses the first hit effect; every other cause uses the knock effect. The
		// fade-out effect is always added. All of them are parented to the model so they follow
		// it.
		if ( deadType != eCauseOfDeath.HIT_TO_WEAPON) {
			eff = GameObject.Instantiate ( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
		}
		else {
			eff = GameObject.Instantiate ( m_HitEffect01Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
		}
		eff.transform.parent = m_Object.transform;

		{
			eff = GameObject.Instantiate ( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
			eff.transform.parent = m_Object.transform;
		}

		// Deaths by fence emit no life stream; the particle and energy counts come from stage
		// parameters.
		if ( deadType != eCauseOfDeath.HIT_TO_FENCE) {
			int particle = (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.ENEMY_011_PARTICLE );
			int energy = (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.ENEMY_011_ENERGY );
			EmitLifeStream ( m_Object, 0.0f, particle, energy );
		}

		// 死亡実行
		ExecDead ();
	}

	// 使えたら使いたい，周囲のスパートをゆっくりにするポイント
	private void SetAttackInfo ( cChaseStageParam.eStageParamKind kind, float decval )
	{
		cChaseAttackInfo	atk = m_Object.GetComponent< cChaseAttackInfo > ();
		if ( atk == null ) {
			atk = m_Object.AddComponent< cChaseAttackInfo > ();
		}

		atk.m_Kind = kind;
		atk.m_SpeedDeceleration = decval; ;
	}
	

	// ダメージ実行
	protected override void ExecDamage ( long damageValue )
	{
		// Damage arriving after death is ignored, including the base handling.
		if ( m_State == eAIState.AI_STATE_DEAD) {
			return;
		}

		// Damage of zero or less skips both branches but still reaches base.ExecDamage. The HP
		// checks read m_HP before that base call runs.
		if ( damageValue <= 0 ) {
			;
		}
		else if ( m_HP <= 0 ) {
			m_HP = 0;

			m_Beh.PlayAudio ( m_Beh.SE_SWORD_HIT);

			m_State = eAIState.AI_STATE_DEAD;
			SetFadeIn ( false );
			SetDead ( eCauseOfDeath.HIT_TO_WEAPON );

			// 停止ステートへ
			m_Anim.SetBool ( STATE_DEATH, true);
			if ( si != null ) {
				// The gauge gets the HP ratio, for example 30/120 = 0.25.
				si.SendMessage ( "SetGauge", 0.0f );
			}
			
			DestroyLockOn ();
		}
		else {
			m_Beh.PlayAudio ( m_Beh.SE_SWORD_HIT);
			m_Beh.Damage ();

			if ( si != null ) {
				si.SendMessage ( "SetGauge", (float)m_HP / (float)m_MaxHP );
			}
		}

		base.ExecDamage ( damageValue );
	}

	// 防壁との接触による死亡判定
	private void CheckDead ()
	{
		if ( m_MakeMap == null ) {
			return;
		}

		// Entries without a cChaseCollision are skipped. The first entry that is a child of this
		// enemy kills it with HIT_TO_FENCE and ends the scan.
		ArrayList	tbl = m_MakeMap.GetEnemyFenceHit ();
		for ( int i = 0; i < tbl.Count; i++ ) {
			GameObject	atk = tbl [i] as GameObject;			
			cChaseCollision	col = atk.GetComponentInChildren< cChaseCollision > ();		// 当たり判定用
			if ( col != null ) {
				
				if ( IsChild ( atk ) == true ) {
					m_Beh.PlayAudio ( m_Beh.SE_SWORD_HIT);
					m_State = eAIState.AI_STATE_DEAD;
					SetDead ( eCauseOfDeath.HIT_TO_FENCE );

					DestroyLockOn ();
					return;
				}
			}
		}
	}
	
	// 使用者側の更新系
	private void UpdateA ( float px, float pz )
	{
		UpdateLockOn ();

		float	dt	= Time.deltaTime* 1;
		// Game-adjusted delta time, used for the fall below.
		float	adt	= GetDeltaTime ();

		// 落下ステートで無く地面が無い場合は，落下ステートに移る
		if ( m_State != eAIState.AI_STATE_FALL && 
			m_State != eAIState.AI_STATE_KILL &&
			m_MakeMap.ExistFloor ( m_Z ) == false ) {
			// The guard tests m_State, which this branch leaves unchanged, so it runs again on
			// every floorless frame and resets m_Drop to 0.25.
			SetCollision2D ( false );
			m_Move2D.SetDirection ( 0, -1 );
			m_Eai = eEAI.EAI_FALL;

			m_Drop = 0.25f;
		}

		float	lanesize = m_MakeMap.GetLaneSize ();
		float	lanesize2 = m_MakeMap.GetCollision2DScaleY ();

		// Reads the position back from the collision object, in lane units.
		m_X 	= m_Collision2D.transform.position.x / lanesize;
		m_Z 	= m_Collision2D.transform.position.y / lanesize2;

		if ( m_Z < POS_Z_LIMIT ) {
			m_Z = POS_Z_LIMIT;
		}

		// 動作確認
		switch ( m_Eai ) {
		case eEAI.EAI_NONE:
			break;
		
		case eEAI.EAI_01_RUN:
			// Only the running sub-state checks for fence contact.
			CheckDead ();
			break;

		case eEAI.EAI_KILL:
			// Tears down the model, lock-on and collision, then ends in NONE, so later frames do
			// nothing here.
			SeSuccession ();

			DestroyLockOn ();
			GameObject.Destroy( m_Object );
			m_Object = null;
			m_ObjControl = null;
			DestroyCollision ();
			
			m_State = eAIState.AI_STATE_NONE;
			m_Eai = eEAI.EAI_NONE;
			break;

		// 落下中
		case eEAI.EAI_FALL:
			// m_Z, taken from the collision object, decides when the fall ends at -5.0.
			m_Y -= m_Drop * adt * 1;

			// 画面から消すと同時に削除地メッセージを送る
			if ( m_Z < -5.0f ) {
				// Hidden now; the EAI_KILL case destroys it on the next UpdateA call.
				m_Object.SetActive ( false );
				m_State = eAIState.AI_STATE_KILL;
				m_Eai = eEAI.EAI_KILL;
			}
			break;
		}
	}

	/// <summary>
	/// 更新
	/// </summary>
	/// <param name="px">Px.</param>
	/// <param name="pz">Pz.</param>
	public override void UpdateEnemy ( float px, float pz )
	{
		if ( m_MakeMap == null ) {
			return;
		}

		base.UpdateEnemy ( px, pz );

		// アパート待ちの時は，無視する．
		if ( m_AppearWait > 0.0f ) {
			// レース中のみ減少
			if ( m_MakeMap.IsRaceStatRace () == true ) {
				// Counts down only while racing. Example: 0.5 seconds at 0.02 per frame takes 25
				// race frames, then the renderer is turned on.
				m_AppearWait -= Time.deltaTime;
			}

			if ( m_AppearWait < 0.0f ) {
				m_AppearWait = 0.0f;
				SetRenderer ( true );
			}
			else {
				return;
			}
		}

		// && binds tighter than ||, so an enemy at zero HP is updated even when not racing or when
		// frozen.
		if ( m_MakeMap.IsRaceStatRace () == true && Freezed == false || m_HP == 0) {

			// 死亡中か生存中か
			switch ( m_Type ) {
			
			case eAIType.AI_NONE:
				break;

			// スタート
			case eAIType.AI_PATTERN1:
			case eAIType.AI_PATTERN2:
			case eAIType.AI_PATTERN3:
			case eAIType.AI_PATTERN4:
				UpdateA ( px, pz );
				break;
			}
		}
		// Overwritten from the behaviour every frame, even when UpdateA did not run.
		m_X = m_Beh.m_X;
		m_Y = m_Beh.m_Y;
		m_Z = m_Beh.m_Z;
	}

	public void SetFadeIn ( bool val )
	{
		// Public access to the base fade; ExecDamage calls it with false before SetDead.
		base.SetFadeIn ( val );
	}
}
