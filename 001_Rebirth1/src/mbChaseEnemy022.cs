/*
 * Drives one chase enemy through a single warp-and-shoot attack using Unity coroutines and then
 * retires it. Start reads lane scales from m_MakeMap, starts ActionAttack1 when the kind is
 * ENEMY_022_01, and attaches the SE prefab plus a cChaseAudioClip to the Animator object. Update
 * copies the Collision2D position, converted to lane units, into m_X and m_Z every frame. The
 * attack fades in, hides, warps ahead of the player, reappears, fires one bullet, hides again and
 * sets state KILL. Effect originals are shared statics, so preload must run before instances
 * Start, and every timed wait polls checkStopEnemyUpdate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy022 : MonoBehaviour {
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_001/";

	public float WALL_ATTACK_LIMIT;
	public float ATK01_POS_ZE;

	public cMakeMap m_MakeMap = null;

	/// <summary>
	/// Divisors between world and lane units, set once in Start from m_MakeMap; until then they are
	/// zero.
	/// </summary>
	private float m_ScaleX;
	private float m_ScaleZ;
	/// <summary>
	/// Lane-unit position refreshed by Update; ActionAttack1 reads m_X to pick the warp side and
	/// uses m_X/m_Z as the bullet origin.
	/// </summary>
	public float m_X = 0.0f;
	public float m_Y = 0.0f;
	public float m_Z = 0.0f;

	/// <summary>
	/// Shared by all instances; preload loads only while this flag is false, and unload clears it
	/// so the next preload reloads.
	/// </summary>
	static private bool		m_Loaded = false;
	static private GameObject m_SeObjOrg = null;
	static private GameObject m_InEffect00Org = null;
	static private GameObject m_OutEffect00Org = null;
	static private GameObject m_Aria_00Org = null;
	static private GameObject m_MuzzleFlare_00Org = null;

	/// <summary>
	/// Object holding the cChaseAudioClip that PlayAudio uses; it stays null until Start finds an
	/// Animator, and until then audio calls do nothing.
	/// </summary>
	private GameObject	m_SeBody = null;
	public Animator m_Anim;
	public cChaseEnemy022 m_Enemy;

	/// <summary>
	/// Hips transform found by name during ActionAttack1; its child colliders are switched off
	/// while hidden and back on after each warp.
	/// </summary>
	private GameObject scaleObj;
	private Collider[] m_Colliders;

	// SE
	public string SE_APPEAR = "se_appear";
	public string SE_RUN_LOOP = "se_chase_fannyface_move_loop";
	public string SE_MAGIC_CAST = "se_chase_fannyface_magic_cast";
	public string SE_MAGIC_INVO = "se_chase_fannyface_magic_invocation";
	public string SE_LIGHTWALL_LOOP = "se_chase_fannyface_lightwall_loop";
	public string SE_WARP = "se_chase_fannyface_warp";
	public string SE_WARP_OUT = "se_chase_fannyface_warp_out";
	public string SE_SHOT = "se_chase_fannyface_shot";
	public string SE_CRY = "se_chase_fannyface_cry";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	// ステート名
	public string STATE_DEATH = "death";
	public string STATE_DAMAGE = "damage";
	public string STATE_ATTACK2 = "Attack002";
	public string STATE_APPEAR = "Appear";
	public string STATE_DISAPPEAR = "Disappear";

	public string STATE_INFO_RUN = "Base Layer.Run";

	//-----
	// ■調整用変数
	//-----
	// LockOnアイコンの値の調整用
	public float LOCKON_POS_Z = 15f;		// LockOnアイコンの位置

	public float WALL_ATTACK_RADIUS = 0.3f;	// 衝突半径

	// Attack1 ワープ
	// エネミーのスケール調整
	public float ATK01_SCALE = 8f ;				// スケール
	public float ATK01_POS_Z1 = 30f;			// エネミーの小ささの調整用
	public float ATK01_POS_Z2 = 27.0f;			// エネミーの小ささの調整用
	public float ATK01_WAIT1 = 9f;				// 待ち
	//
	public float ATK01_WARP_NUM = 1f;			// ワープ回数
	public float ATK01_BULLET_SPEED = 10f;		// 弾の速度
	public float ATK01_BULLET_SCALE = 1f;		// 弾のスケール
	public float ATK01_BULLET_Y = 0.5f;			// 弾の高さ
	//
	public float ATK01_WARP_IN_TIME = 0.5f;			// ワープイン時間
	public float ATK01_WARP_OFF_TIME = 0.5f;			// 出現位置確定後から移動まで
	public float ATK01_WARP_OUT_TIME = 0.5f;			// ワープアウト時間
	public float ATK01_WARP_ON_TIME = 0.5f;			// 出現位置確定など
	//
	public float ATK01_WAIT2 = 1f;				// 待ち
	public float ATK01_WAIT3 = 1f;				// 待ち
	public float ATK01_WAIT4 = 2f;				// 待ち
	//
	public float ATK01_WAIT5 = 1.5f;				// 待ち
	//
	public float ATK01_WAIT6 = 1f;				// 待ち

	public float ATK01_SPEED2 = 2f;				// 移動速度

	public float POS_Z_LIMIT = -10f ;			// ゴーストを消す

//----- ローカル関数 -----
	// 作成、現在の値の取得を行えるルーチングとする
	private float Collision2DX { // 中心の位置、だと思う
		get {
			// Converts world x to lane units, e.g. x 3 with m_ScaleX 2 gives 1.5.
			return(m_Enemy.Collision2D.transform.position.x / m_ScaleX);
		}
	}

	private float Collision2DZ { // 中心の位置、だと思う
		get {
			return(m_Enemy.Collision2D.transform.position.y / m_ScaleZ);
		}
	}

	private void ResetCollision2D(){
		// Inverse of Collision2DX/Z: multiplies lane units back by the scales, with lane z stored
		// in the Collision2D y axis.
		m_Enemy.Collision2D.transform.position = (new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0f));
	}


//----- 共通 -----
	// エネミーが複数存在する場合があるので、プリロードをアクションのたびに行う
	static private string SE_NAME = "en_022001";
	static public void preload(){
		if(!m_Loaded){
			m_SeObjOrg	= (cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject);

			// エフェクト
			string lokstr = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/" ;

			m_InEffect00Org		= (cResources.Load(lokstr + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject);
			m_Aria_00Org		= (cResources.Load(lokstr + "MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab") as GameObject);
			m_MuzzleFlare_00Org		= (cResources.Load(EFFPATH + "Eff_ne008_001_WarpIce_MuzzleFlare_00.prefab") as GameObject);

			cChaseBulletE0222.preload();
			cChaseBulletE0223.preload();

			m_Loaded = true ;
		}
	}
	static public void unload(){
		m_SeObjOrg = null;
		m_InEffect00Org = null ;
		m_OutEffect00Org = null ;
		m_Aria_00Org = null ;
		m_MuzzleFlare_00Org = null ;

		cChaseBulletE0222.unload();
		cChaseBulletE0223.unload();

		m_Loaded = false ;
	}

	//----- 死亡 -----
	private IEnumerator ActionDead() {
		// Clears target steering, then zeroes the direction every frame for about one second
		// before handing the enemy to the KILL state.
		m_Enemy.Move2D.m_UseTarget = false;

		float time1 = 1f;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection(0f, 0f);

			yield return 0;
		}

		// 動作停止する
		m_Enemy.Move2D.SetDirection(0f, 0f);

		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;

		yield return 0;
	}

	//----- 各Atack別の処理 -----
	//----- Attack1の処理 -----
	// 凍てつく魔眼(ワープして弾発射)
	
	// フリーズとサクションでさらにウェイトを入れるための処理
	private IEnumerator CheckFreeze() {
		// Each call costs at least one frame from the final yield; while freeze or suction is
		// active it waits further, and that time is not subtracted from the caller's timer, so
		// freezing stretches every phase.
		if (m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f) {
			while (m_Enemy.FreezeCount > 0.0f || m_Enemy.SuctionCount > 0.0f) {
				yield return 0;
			}
		}

		yield return 0;
	}

	// 突き当たり到達でストップ
	private IEnumerator CheckWallAttack() {
		if (m_Enemy.m_WallAttacked) {
			while (m_Enemy.m_WallAttacked) {
				yield return 0;
			}
		}

		yield return 0;
	}

	private void Dissapear(){
	  	m_Anim.SetTrigger( STATE_DISAPPEAR);
	  	PlayAudio(SE_WARP);
	  	// リティクルを消す
		if (m_MakeMap.ChasePlayer.TappedEnemy == m_Enemy) {
			m_MakeMap.ChasePlayer.TappedEnemy = null;
			m_Enemy.Targeted = false;
		}
		// 本当はDestroyして消してしまいたいが、LockOnやシャドウが消えるのはダサいので、フラグを操作する
		m_Enemy.SetVisibleLockOn(false);		// リティクル(決定マーク)
		m_Enemy.SetCollision2D(false);			// コリジョン(無敵)
		m_Enemy.m_WallAttackLimit = 0.0f;		// 境界線(Uターン)
		foreach(Collider col in m_Colliders){
			col.enabled = false;
		}

		// レーザーを出すので、エネミーモデルは削除する
		Transform parent = m_Enemy.GetObject().transform;
		// Destroy is deferred to the end of the frame, so childCount and the indices stay stable
		// while this loop runs. Children named control, shadow or SE_NAME (the SE object created
		// in Start) are kept, so audio keeps playing.
		for (int idx = 0; idx < parent.childCount; idx++) {
			Transform child = parent.GetChild(idx);
			if (child.name == "control" || child.name == "shadow" || child.name == SE_NAME) {
				continue;
			}
			Destroy(child.gameObject);
		}
	}
	private IEnumerator ActionAttack1() {
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;

		m_Enemy.SetCollision2D(true);

		// StartCoroutine runs this synchronously up to the first yield, which comes before any use
		// of m_Anim or PlayAudio, so the audio wiring done later in Start is in place by then.
		if (checkStopEnemyUpdate()) {
			yield break;
		}

		// フェードイン
		m_Enemy.SetFadeIn(true);

		// HAVE TO WAIT ---------------------------
		yield return 0;
		float time1;
		float x1;
		float z1;

		// 出現エフェクト
		{
			GameObject effect = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			effect.transform.parent = gameObject.transform;
		}

		time1 = ATK01_WAIT1;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
	
			// 倒された
			if (checkStopEnemyUpdate()) {
				yield break;
			}

			yield return StartCoroutine(CheckFreeze());
		}

			
		// Saved before Dissapear zeroes the limit, so each reappearance and the post-shot step can
		// restore it.
		float wallAttackLimit = m_Enemy.m_WallAttackLimit;	

		// ワープするエネミーと、発射する球の高さで作法が異なる
		{
			Transform[] trans = m_Enemy.GetObject().GetComponentsInChildren<Transform>();
			
			foreach(Transform t in trans){
				if(t.name == "Hips"){
					scaleObj = t.gameObject;
					break;
				}
			}

			m_Colliders = scaleObj.GetComponentsInChildren<Collider>();
		}

		//
		int warpNum = (int)ATK01_WARP_NUM;
		for(int ang = 0; ang < warpNum; ang++){
			Dissapear();

			m_Enemy.SetWarpIn(true);

			// ゴースト消す時間
			time1 = ATK01_WARP_IN_TIME;
			while (time1 > 0f) {
				time1 -= Time.deltaTime;
				yield return StartCoroutine(CheckFreeze());
			}

			// プレイヤー前方に出てくる
			x1 = (m_X < 0f ? 0f : -2.5f) + UnityEngine.Random.Range(0.5f, 2f) ;
			z1 = UnityEngine.Random.Range(ATK01_POS_Z2, ATK01_POS_Z1) ;
	
			m_Enemy.Move2D.SetTargetEnemy(x1, z1, 10f, 10f);

			time1 = ATK01_WARP_OFF_TIME;
			while (time1 > 0f) {
				time1 -= Time.deltaTime;
				yield return StartCoroutine(CheckFreeze());
			}

			// 登場、ゴーストを出す
			// FadeOut
			PlayAudio(SE_WARP_OUT);
			m_Anim.SetTrigger( STATE_APPEAR);

			// FadeOut
			time1 = ATK01_WARP_OUT_TIME;
			while (time1 > 0f) {
				time1 -= Time.deltaTime;
				yield return StartCoroutine(CheckFreeze());
			}

			// ゴーストの子オブジェクトの状態を戻す
			// ゴーストは自動で作るわけではないので、リティクルは出す
			m_Enemy.SetVisibleLockOn(true);
			// 危ない
			m_Enemy.SetCollision2D(true);
			m_Enemy.m_WallAttackLimit = wallAttackLimit;

			// 展開で使用しているコライダーのフラグをonにする
			foreach(Collider col in m_Colliders){
				// Unity's overloaded null comparison makes colliders whose objects were destroyed
				// compare equal to null, so this skips any removed with the model.
				if(col != null){
					col.enabled = true;
				}
			}

			// ゴースト出したので出現時のフラグ
			m_Enemy.SetWarpIn(false);

			//--------
			// 拡張用
			// 何度も時間経過で
			if(ang == warpNum-1){
				break;
			}

			// 時間差数
			time1 = ATK01_WARP_ON_TIME;
			while (time1 > 0f) {
				time1 -= Time.deltaTime;

				// 倒された
				if (checkStopEnemyUpdate()) {
					yield break;
				}

				yield return StartCoroutine(CheckFreeze());
			}
		}

		// Bulletを出すので、突き抜けるまで、走っては駄目
		m_Enemy.m_WallAttackLimit = 0.0f;

		// 静止する
		m_Anim.SetTrigger( STATE_ATTACK2);

		time1 = ATK01_WAIT2;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			
			// 倒された
			if (checkStopEnemyUpdate()) {
				yield break;
			}

			yield return StartCoroutine(CheckFreeze());
		}

		// 呪文詠唱開始演出
		{
			GameObject effect = Instantiate(m_Aria_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			effect.transform.parent = gameObject.transform;
		}
		time1 = ATK01_WAIT3;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			
			// 倒された
			if (checkStopEnemyUpdate()) {
				yield break;
			}

			yield return StartCoroutine(CheckFreeze());
		}

		// 弾を発射する
		PlayAudio(SE_SHOT);
		// 銃口のエフェクト
		{
			GameObject effect = Instantiate(m_MuzzleFlare_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			effect.transform.parent = gameObject.transform;
		}
		cChaseBulletE0222 enemy = new cChaseBulletE0222(m_MakeMap.gameObject);
		if (enemy != null) {
			float height = m_Enemy.GetEmitter().transform.position.y - m_Enemy.GetObject().transform.position.y;
			// Bullet starts at the enemy's current lane position at a fixed height, and it is
			// registered with the map only when EntryDirect returns an object.
			GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK01_BULLET_Y, m_Z, ATK01_BULLET_SPEED, ATK01_BULLET_SCALE);
			if (obj == null) {
				enemy = null;
			} else {
				m_MakeMap.AddBullets(enemy);
			}
		}
		// また走言う
		m_Enemy.m_WallAttackLimit = wallAttackLimit;

		// 間
		time1 = ATK01_WAIT4;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			
			// 倒された
			if (checkStopEnemyUpdate()) {
				yield break;
			}

			yield return StartCoroutine(CheckFreeze());
		}

		// 拡張用
		time1 = ATK01_WAIT5;
		while (time1 > 0f) {
			time1 -= Time.deltaTime;
			
			// 倒された
			if (checkStopEnemyUpdate()) {
				yield break;
			}

			yield return StartCoroutine(CheckFreeze());
		}

		// Hides the enemy again before retiring it; the KILL state below is set only if nothing
		// stopped the enemy during the final wait.
		Dissapear();

		// 遷移時間
		yield return new WaitForSeconds(ATK01_WAIT6);
		
		// 倒された
		if (checkStopEnemyUpdate()) {
			yield break;
		}

		// 突っ込ませない
		m_Enemy.m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	// 共通処理（スタートのアクション）
	private IEnumerator StartAction() {
		PlayAudio(SE_APPEAR);
 		// One frame separates the appear sound from the run loop start.
 		yield return 0 ;
 		
		PlayAudio(SE_RUN_LOOP);

		// 現在の速度で移動するため、待つ
		yield return new WaitForSeconds(0.5f);

		if (m_Enemy != null) {
			m_Enemy.SetVisibleLockOn(true);
		}
	}

	//
	void Start() {
		if (m_MakeMap != null) {
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			// Only ENEMY_022_01 gets an attack coroutine; any other kind just stands with the
			// audio setup below.
			switch (m_Enemy.m_Kind) {
			case cChaseItem.eItemKind.ENEMY_022_01:
				StartCoroutine(ActionAttack1());
				break;
			}
		}

		//
		if (m_SeObjOrg != null) {
			GameObject obj = (GameObject)Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation);
			obj.transform.parent = gameObject.transform;
			obj.name =  SE_NAME ;
			// SE再生用コンポーネントを、本体に設定
			m_Anim = gameObject.GetComponentInChildren<Animator>();
			if (m_Anim != null) {
				cChaseAudioClip clip = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if (clip == null) {
					clip = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if (clip != null) {
					clip.m_ReferAudioObj = obj;
				}
				m_SeBody = m_Anim.gameObject;
			}

			StartCoroutine(StartAction());
		}
	}

	void Update() {
		if (m_MakeMap == null) {
			return;
		}

		// Mirrors the collision position into lane units every frame; skipped when no map is
		// assigned, because the scales are then unset.
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		m_X = pos.x / m_ScaleX;
		m_Z = pos.y / m_ScaleZ;
	}

	/// <summary>
	/// Checks run in order: race closing, missing enemy, zero HP or DEAD (this also starts
	/// ActionDead), FALL. Callers exit on true, so ActionDead starts once per attack.
	/// </summary>
	private bool checkStopEnemyUpdate() {
		if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing()) {
			return true;
		}

		if (m_Enemy == null) {
			return true;
		}

		if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_DEAD) {
			StartCoroutine(ActionDead());
			return true;
		}
		if (m_Enemy.m_State == cChaseEnemy.eAIState.AI_STATE_FALL) {
			return true;
		}

		return false;
	}

	public void PlayAudio(string str, GameObject targetObj = null) {
		if (m_SeBody != null) {
			cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip>();
			if (clip != null) {
				clip.PlayAudioTarget(str, targetObj);
			}
		}
	}

	public void StopAudio(string str) {
		if (m_SeBody != null) {
			cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip>();
			clip.StopAudio(str);
		}
	}

	//----- ダメージ(共通) -----
	private IEnumerator DamageAction() {
		// HAVE TO WAIT ---------------------------
		yield return 0;

		m_Anim.SetBool( STATE_DAMAGE, true);
	}

	public void Damage() {
		// Layer 0 must be in the Run state for the damage bool to be set one frame later; in any
		// other state only the cry sound plays.
		if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_INFO_RUN)) {
			StartCoroutine(DamageAction());
		} else {
			PlayAudio(SE_CRY);
		}
	}
}
