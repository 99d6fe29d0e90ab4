/*
 * Drives one cactus-type chase enemy. Start reads lane and 2D-collision scales from m_MakeMap,
 * starts the attack coroutine for kind ENEMY_020_01, and attaches a sound object so StartAction
 * can play looping SEs that follow the Animator state. ActionAttack1 runs a timed sequence: fade
 * in, advance along Z, provoke with a warning area, fire the thousand-needle attack, then move
 * toward ATK01_POS_ZE. It checks HP on every frame and switches to ActionDead at zero. Update
 * converts the Collision2D position back into lane units in m_X and m_Z, which the coroutines
 * read, and switches the collision layer by height.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Chase;
using Rebirth1.Sys;

/////////////////////////////////////////////////////////////////
// 敵挙動（サボテン）.
/////////////////////////////////////////////////////////////////
public class mbChaseEnemy020 : MonoBehaviour {
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne007_001/";

	//////////////////////////////
	// 公開パラメータ.
	//////////////////////////////
	public float WALL_ATTACK_LIMIT;
	/// <summary>
	/// Target Z, in lane units, for the final move. It also sets that move's duration through (m_Z
	/// - ATK01_POS_ZE) / ATK01_SPEED2.
	/// </summary>
	public float ATK01_POS_ZE;
	/// <summary>
	/// When true, no warning area is created and the whole needle attack block is skipped. The
	/// provocation animation still plays if ATK01_WAIT2 is positive.
	/// </summary>
	public bool ATK01_SKIP;
	public float LOCKON_POS_Z = 15f;
	public float WALL_ATTACK_RADIUS = 0.3f;
	public float ATK01_OFS_Z = 30f;
	public float ATK01_POS_Z1 = 30f;
	public float ATK01_POS_Z2 = 27f;
	public float ATK01_POS_Y = 0.6f;
	public float ATK01_WAIT0 = 0.5f;
	public float ATK01_WAIT1 = 9.0f;
	public float ATK01_SPEED1 = 1f;
	public float ATK01_WAIT2 = 1f;
	public float ATK01_WAIT2B = 0.5f;
	public float ATK01_WAIT3 = 2.0f;
	public float ATK01_WAIT4 = 2.0f;
	public float ATK01_WAIT5 = 2.0f;
	public float ATK01_WAIT6 = 2.0f;
	/// <summary>
	/// Seconds before the end of the provocation wait at which SE_JUMP is stopped.
	/// </summary>
	public float ATK01_JUMP_OFF = 0.2f;
	public float ATK01_SPEED2 = 2f;
	/// <summary>
	/// Copied to m_SpeedDeceleration of the cChaseAttackInfo added to the needle effect.
	/// </summary>
	public float ATK01_DECELERATION = 10f;
	public float DEAD_MOVE_SPD = -0.4f;
	public float POS_Z_LIMIT = -10f;
	/// <summary>
	/// Height of the emitter above the enemy object that separates collision layers 18 and 19 in
	/// Update.
	/// </summary>
	public float LAYER_Y = 1.5f;

	//////////////////////////////
	// メンバ.
	//////////////////////////////
	public cMakeMap m_MakeMap = null;
	/// <summary>
	/// Lane units are multiplied by this to get Collision2D world coordinates. It stays 0 when
	/// m_MakeMap is null, and then Update does no conversion.
	/// </summary>
	private float m_ScaleX = 0f;
	private float m_ScaleZ = 0f;
	/// <summary>
	/// m_X and m_Z hold the enemy position in lane units, refreshed every frame by Update and read
	/// by the attack coroutines.
	/// </summary>
	public float m_X = 0f;
	public float m_Y = 0f;
	public float m_Z = 0f;

	
	//////////////////////////////
	// SE・ステート名.
	//////////////////////////////
	public string SE_CROSS_LIGHT = "se_chase_cactus_cross_light";
	public string SE_APPEAR = "se_appear";
	public string SE_RUN_LOOP = "se_chase_cactus_run_loop";
	public string SE_JUMP = "se_chase_cactus_jump";
	public string SE_CRY = "se_chase_cactus_cry";
	public string SE_SWORD_HIT = "se_sword_hit_02"; //ダメージヒットにてSEを流すのはこちらになります

	//ステート
	public string STATE_DEATH = "death";
	public string STATE_DAMAGE = "damage";
	public string STATE_ATTACK2 = "Attack002";
	public string STATE_PROVOCATION = "Provocation";
	public string STATE_INFO_RUN1 = "Base Layer.Run_Nomal";
	public string STATE_INFO_RUN2 = "Base Layer.Provocation";

	//サウンドオブジェクト(AssetBundle化の際はリソース要ダウンロード)
	private static string SE_NAME = "en_020001";
	/// <summary>
	/// Static, so all instances share one set of loaded prefab originals; preload loads them only
	/// while this is false.
	/// </summary>
	private static bool  m_Loaded = false;
	private static GameObject m_SeObjOrg = null;

	//エフェクト(AssetBundle化の際はリソース要ダウンロード)
	private static GameObject m_InEffect00Org = null;
	private static GameObject m_WarningArea_00Org = null;
	private static GameObject m_ThousandNeedle00Org = null;
	private static GameObject m_FootSmoke_00Org = null;

	//フットスモークオブジェクト
	private GameObject m_FootSmokeObj;
	
	/// <summary>
	/// Per-instance effect copies. They are destroyed and nulled at the end of the attack, in
	/// ActionDead, or in CheckFreeze when the race is closing.
	/// </summary>
	private GameObject	m_WarningAreaObj;
	private GameObject	m_ThousandNeedleObj;
	
	//オーディオコンポ.
	[SerializeField]
	private GameObject m_SeBody = null;
	//アニメーションコンポ.
	public Animator m_Anim;
	
	//Enemy.
	public cChaseEnemy020 m_Enemy = null;

	/*------------------------------------------------------------*/
	/*	属性															*/
	/*------------------------------------------------------------*/
	private float Collision2DX
	{
		// Collision2D uses its y axis for the lane Z, so dividing by the scales gives lane
		// coordinates again.
		get { return (m_Enemy.Collision2D.transform.position.x / m_ScaleX); }
	}
	private float Collision2DZ
	{
		get { return (m_Enemy.Collision2D.transform.position.y / m_ScaleZ); }
	}

	/*------------------------------------------------------------*/
	/*	関数														*/
	/*------------------------------------------------------------*/
	private void ResetCollision2D()
	{
		// Inverse of the Update conversion: it places the 2D collision at the current lane
		// coordinates.
		m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0f);
	}


	//昔の loadサウンドオブジェクト.
	public static void preload()
	{
		if(!m_Loaded){
		  // ActionAttack1 instantiates these originals without null checks, so preload has to run
		  // before an enemy of this kind starts.
		  m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab",typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;

		  m_InEffect00Org  = cResources.Load(EFFPATH + "Eff_ne007_001_FadeIn_00.prefab",typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
		  m_WarningArea_00Org  = cResources.Load(EFFPATH + "Eff_ne007_001_WarningArea_00.prefab",typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
		  m_ThousandNeedle00Org  = cResources.Load(EFFPATH + "Eff_ne007_001_ThousandNeedle_00.prefab",typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
		  m_FootSmoke_00Org  = cResources.Load(EFFPATH + "Eff_ne007_001_FootSmoke_00.prefab",typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;

		  m_Loaded = true;
	  }
	}
	
	// 削除
	public static void unload()
	{
		// Clearing m_Loaded makes the next preload call load the prefabs again.
		m_SeObjOrg = null;
		m_WarningArea_00Org = null;
		m_ThousandNeedle00Org = null;
		m_InEffect00Org = null;
		m_Loaded = false;
	}
	
	/*-------------------------------------------------------------*/
	//フットスモーク
	private void SetFootSmoke(bool val)
	{
		// The foot smoke exists only from the approach phase on, so earlier calls do nothing.
		if(m_FootSmokeObj == null) return;
		// Switches every repeating random-spawn component under the smoke object at once.
		var effect = m_FootSmokeObj.GetComponentsInChildren<Eff_BOXAreaRandomInstance_Repeat01>();
		foreach (Eff_BOXAreaRandomInstance_Repeat01 tmp in effect){
			tmp.Active = val;  //アクティブ切替
		}
	}


	/*-------------------------------------------------------------*/
	/*  行動													   */   
	/*-------------------------------------------------------------*/
	private IEnumerator ActionDead()
	{
		//足煙
		SetFootSmoke(false);
		//エフェクトを止める
		if(m_WarningAreaObj != null){
			// Setting m_EffStop lets the effects fade out during the one-second wait below, before
			// they are destroyed.
			Eff_EnemyEffFade[] fades = m_WarningAreaObj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach(Eff_EnemyEffFade fade in fades){
				fade.m_EffStop = true;
			}
		}
		if(m_ThousandNeedleObj != null){
			Eff_EnemyEffFade[] fades = m_ThousandNeedleObj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach(Eff_EnemyEffFade fade in fades){
				fade.m_EffStop = true;
			}
		}
		
		// Target-following is turned off and the direction is zeroed every frame, so the enemy
		// stands still while dying.
		m_Enemy.Move2D.m_UseTarget = false;
		float time = 1.0f;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection(0f, 0f);
			yield return 0;
		}
		if(m_FootSmokeObj != null)
		{
			Object.Destroy(m_FootSmokeObj);
			m_FootSmokeObj = null;
		}
		if(m_WarningAreaObj != null)
		{
			Object.Destroy(m_WarningAreaObj);
			m_WarningAreaObj = null;
		}
		if(m_ThousandNeedleObj != null)
		{
			Object.Destroy(m_ThousandNeedleObj);
			m_ThousandNeedleObj = null;
		}
		
		m_Enemy.Move2D.SetDirection(0f,0f);
		// The state is set to EAI_KILL only after the wait and the cleanup.
		m_Enemy.m_Eai = cChaseEnemy020.eEAI.EAI_KILL;
		yield return 0;
	}
	
	/// <summary>
	/// Waits out freeze or suction and always yields at least one frame. Callers subtract one
	/// deltaTime per resume, so time spent frozen does not shorten their timers.
	/// </summary>
	private IEnumerator CheckFreeze()
	{
		// レース終了間際？
		if(m_MakeMap.IsRaceStatClosing()){
			//エフェクトを消す
			if(m_WarningAreaObj != null){
				Destroy(m_WarningAreaObj);
				m_WarningAreaObj = null;
			}
			// When the race is closing, the warning and needle effects are removed at once instead
			// of fading.
			if(m_ThousandNeedleObj != null){
				Destroy(m_ThousandNeedleObj);
				m_ThousandNeedleObj = null;
			}
		}

        
		if(m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0.0f)
		{
			while(m_Enemy.FreezeCount > 0f || m_Enemy.SuctionCount > 0.0f)
			{
				yield return 0;
			}
		}
		yield return 0;
	}
	
	private IEnumerator CheckWallAttack()
	{
		// 壁ビーム中？
		if(m_Enemy.m_WallAttacked)
		{
			// Polls every frame until the wall-attack flag clears, then yields one more frame.
			while(m_Enemy.m_WallAttacked)
			{
				yield return 0;
			}
		}
		yield return 0;
	}
	
	///////////////////////////////////////////////
	//行動（接近、威嚇、千本針、離脱）.
	///////////////////////////////////////////////
	private IEnumerator ActionAttack1()
	{
		// Marks the AI pattern and enables the 2D collision before any HP check, so the enemy can
		// be hit from the first frame.
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
        m_Enemy.SetCollision2D(true);  
		
		// An enemy already at zero HP goes straight to the death sequence.
		if(m_Enemy.CurrentHP == 0)
		{
			yield return StartCoroutine(ActionDead());
			yield break;
		}
		
		yield return 0;//音をここに書くと0秒でのSEを参照してくれる
		
		var time = ATK01_WAIT0;
		
		// 初期設定
		m_Enemy.SetFadeIn(true);
		// The effect is parented to the control object so it follows the enemy.
		GameObject obj = Object.Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = m_Enemy.GetControlObject().transform;
		
		// ちょっと待つ
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			// Each timed loop below uses this same pattern: subtract deltaTime, divert to
			// ActionDead at zero HP, then wait through any freeze.
			yield return StartCoroutine(CheckFreeze());
			
		}
		
		// プレイヤーと同じ高さまで行く
		var x = m_X;
		// Target Z for the approach. With m_Z 30, ATK01_SPEED1 1 and ATK01_WAIT1 9, z2 is 21,
		// reached over the 9-second timer.
		var z2 = m_Z - ATK01_SPEED1 * ATK01_WAIT1;
		
		time = ATK01_WAIT1;
		
		//足煙
		m_FootSmokeObj = Object.Instantiate(m_FootSmoke_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		m_FootSmokeObj.transform.parent = m_Enemy.GetControlObject().transform;
		
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			// The target is set again on every frame with x fixed at the starting lane, so the
			// enemy keeps its lane while advancing.
			m_Enemy.Move2D.SetTargetEnemy(x, z2, 0.1f, ATK01_SPEED1);
			
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
			
		}
		// Stops the approach movement before the provocation begins.
		m_Enemy.Move2D.SetDirection(0f, 0f);
		
		// 威嚇.
		if(ATK01_WAIT2 > 0.0f)
		{
			m_Anim.SetBool(STATE_PROVOCATION, true);
			if(!ATK01_SKIP){
				m_WarningAreaObj = Object.Instantiate(m_WarningArea_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
				m_WarningAreaObj.transform.parent = m_Enemy.GetControlObject().transform;
			}
			
			time = ATK01_WAIT2;
			x = m_X;
			bool jumpSe = true;
			while(time > 0.0f)
			{
				time -= Time.deltaTime;
				// The jumpSe flag makes StopAudio run once. With ATK01_WAIT2 1 and ATK01_JUMP_OFF
				// 0.2, it runs about 0.8 seconds in.
				if( time < ATK01_JUMP_OFF &&
					jumpSe )	{
					StopAudio(SE_JUMP);
					jumpSe = false;
				}
				
				if(m_Enemy.CurrentHP == 0)
				{
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
				
			}
			m_Anim.SetBool(STATE_PROVOCATION, false);
		}
		
		if(!ATK01_SKIP)
		{
			//攻撃(千本針）.
			m_Anim.SetBool(STATE_ATTACK2, true);
			time = ATK01_WAIT2B;
			x = m_X;
			while(time > 0.0f)
			{
				time -= Time.deltaTime;
				if(m_Enemy.CurrentHP == 0)
				{
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
				
			}
			
			// 本当の攻撃.
			m_ThousandNeedleObj = Object.Instantiate(m_ThousandNeedle00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			m_ThousandNeedleObj.transform.parent = m_Enemy.GetControlObject().transform;
			// The damage amount comes from the stage parameter kind ENEMY_020_ATTACK1, not from
			// this class.
			cChaseAttackInfo cai = m_ThousandNeedleObj.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_020_ATTACK1;		//攻撃のダメージ数値指定
			cai.m_SpeedDeceleration = ATK01_DECELERATION;
			
			time = ATK01_WAIT3;
			x = m_X;
			while(time > 0.0f)
			{
				time -= Time.deltaTime;
				if(m_Enemy.CurrentHP == 0)
				{
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
				
			}
			
			//エフェクトを止める.
			Eff_EnemyEffFade[] fades;
			// The visuals are told to fade and the needle colliders are disabled, so the attack
			// stops hitting while it fades during ATK01_WAIT4.
			if(m_WarningAreaObj != null){
				fades = m_WarningAreaObj.GetComponentsInChildren<Eff_EnemyEffFade>();
				foreach(Eff_EnemyEffFade fade in fades){
					fade.m_EffStop = true;
				}
			}
			if(m_ThousandNeedleObj != null){
				fades = m_ThousandNeedleObj.GetComponentsInChildren<Eff_EnemyEffFade>();
				foreach(Eff_EnemyEffFade fade in fades){
					fade.m_EffStop = true;
				}
				//当たり判定を止める.
				Collider[] ccs = m_ThousandNeedleObj.GetComponentsInChildren<Collider>();
				foreach(Collider cc in ccs){
					cc.enabled = false;
				}
			}
			time = ATK01_WAIT4;
			x = m_X;
			while(time > 0.0f)
			{
				time -= Time.deltaTime;
				
				if(m_Enemy.CurrentHP == 0)
				{
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
				
			}
			
			//攻撃終了.
			m_Anim.SetBool(STATE_ATTACK2, false);
			
			time = ATK01_WAIT5;
			x = m_X;
			while(time > 0.0f)
			{
				time -= Time.deltaTime;
				if(m_Enemy.CurrentHP == 0)
				{
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
				
			}
			// エフェクト消去
			if(m_WarningAreaObj != null)
			{
				// After ATK01_WAIT5, both effect objects are destroyed and the references cleared,
				// so ActionDead and CheckFreeze skip them.
				Object.Destroy(m_WarningAreaObj);
				m_WarningAreaObj = null;
			}
			if(m_ThousandNeedleObj != null)
			{
				Object.Destroy(m_ThousandNeedleObj);
				m_ThousandNeedleObj = null;
			}
			
			//攻撃終了->威嚇に戻る.
			m_Anim.SetBool(STATE_PROVOCATION, true);
			
			time = ATK01_WAIT6;
			while(time > 0.0f)
			{
				time -= Time.deltaTime;
				
				if(m_Enemy.CurrentHP == 0)
				{
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
				
			}
			//威嚇終了.
			m_Anim.SetBool(STATE_PROVOCATION, false);
		}
		
		// プレイヤーの後ろに行く
		var z3 = (m_Z - ATK01_POS_ZE);
		// With m_Z 21, ATK01_POS_ZE -9 and ATK01_SPEED2 2, z3 is 30 and the move lasts 15 seconds.
		// If ATK01_POS_ZE is at or past m_Z, time is not positive and the move is skipped.
		time = z3 / ATK01_SPEED2;
		x = m_X;
		while(time > 0.0f)
		{
			time -= Time.deltaTime;
			if(m_Enemy.CurrentHP == 0)
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			
			m_Enemy.Move2D.SetTargetEnemy(x, ATK01_POS_ZE, 0.1f, ATK01_SPEED2);
			yield return StartCoroutine(CheckFreeze());
			
		}
		// Catches a death on the last frame of the move. EAI_KILL is set afterwards in every case.
		if(m_Enemy.CurrentHP == 0)
		{
			yield return StartCoroutine(ActionDead());
		}
		
		m_Enemy.m_Eai = cChaseEnemy020.eEAI.EAI_KILL;		//EAIステータスを変更（KILL）
	}
	
	///////////////////////////////////////////////////////////////////
	private IEnumerator StartAction()
	{
		// Plays the cross-light SE, shows the lock-on after 0.5 seconds, then polls the Animator
		// forever to start and stop the run loop.
		yield return 0;
		PlayAudio(SE_CROSS_LIGHT, null);
		yield return new WaitForSeconds(0.5f);
		//ロックオン表示.
		if(m_Enemy != null){
			m_Enemy.SetVisibleLockOn(true);
		}
		var running = false;
		while(true)
		{
			yield return 0;//必ずあったほうがいい(計算した値を引っ張りだしてくる)
			
			// Without an Animator the loop only waits; no run SE is played.
			if(m_Anim == null)
			{
				continue;
			}
			
			var state = m_Anim.GetCurrentAnimatorStateInfo(0);
			// The run loop starts once when the run state is entered and stops once when it is
			// left. The running flag prevents repeated Play or Stop calls.
			if(state.IsName(STATE_INFO_RUN1))
			{
				if(!running)
				{
					PlayAudio(SE_RUN_LOOP, null);
					running = true;
				}
			}
			else if(running)
			{
				StopAudio(SE_RUN_LOOP);
				running = false;
			}
		}
	}

	/*-------------------------------------------------------------*/
	void Start () {
		// Without m_MakeMap, the scales stay 0 and no attack coroutine starts.
		if(m_MakeMap != null){
			// 座標.
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			
            // Only kind ENEMY_020_01 has a behaviour; other kinds stay idle here.
            switch(m_Enemy.m_Kind) {//敵の種類判定
				case cChaseItem.eItemKind.ENEMY_020_01:
					StartCoroutine(ActionAttack1());
					break;
				default:
					break;
			}
		}
		
		// サウンド接続.
		if(m_SeObjOrg != null){
			// Each enemy gets its own sound object as a child. The Animator's cChaseAudioClip
			// points at it, and m_SeBody is set so PlayAudio and StopAudio can reach that clip.
			GameObject o = Object.Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			o.transform.parent = this.gameObject.transform;
			// SE設定.
			m_Anim = this.gameObject.GetComponentInChildren<Animator> ();
			if(m_Anim != null){
				cChaseAudioClip clip = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if(clip == null){
					clip = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if(clip != null){
					clip.m_ReferAudioObj = o;
				}
				m_SeBody = m_Anim.gameObject;
			}
			
			// se 再生.
			StartCoroutine(StartAction());
		}

	}


	/*-------------------------------------------------------------*/
	/*-------------------------------------------------------------*/
   void Update () {
		if(m_MakeMap != null){
			// 回りから見た座標に変換しておく.
			var pos = m_Enemy.Collision2D.transform.position;
			// Refreshed every frame so the coroutines always see the current lane position.
			m_X = pos.x / m_ScaleX;
			m_Z = pos.y / m_ScaleZ;
  
			// レイヤー座標更新
		   float y = m_Enemy.GetEmitter().transform.position.y - m_Enemy.GetObject().transform.position.y;
		   // Layer 18 moves to 19 above LAYER_Y, and 19 moves back to 18 below it. At exactly
		   // LAYER_Y the layer is left unchanged.
		   if(m_Enemy.Collision2D.layer == 18) {
            if(y > LAYER_Y) {
               m_Enemy.Collision2D.layer = 19;
            }
         }
		   else if(m_Enemy.Collision2D.layer == 19) {
            if(y < LAYER_Y) {
               m_Enemy.Collision2D.layer = 18;
            }         
         }
         
			//足煙
			if(m_Anim != null){
				// Foot smoke is on in both the run and provocation states and off in all other
				// states.
				var state = m_Anim.GetCurrentAnimatorStateInfo(0);
				if(state.IsName(STATE_INFO_RUN1) ||
				   state.IsName(STATE_INFO_RUN2))
				{
					SetFootSmoke(true);
				}
				else{
					SetFootSmoke(false);
				}
			}
		}
		
	}
	
	/*-------------------------------------------------------------*/
	//オーディオ.
	/*-------------------------------------------------------------*/
	public void PlayAudio(string str, GameObject targetObj = null) {
		// Does nothing when m_SeBody or its cChaseAudioClip is missing.
		if(m_SeBody != null) {
			cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip>();
			if(clip != null) {
				clip.PlayAudioTarget(str, targetObj, false);
			}
		}
	}

	public void StopAudio(string str) {
		if(m_SeBody != null) {
			cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip>();
			// Uses the same cChaseAudioClip component that PlayAudio reaches through m_SeBody.
			clip.StopAudio(str);
		}
	}
	
	
	/*-------------------------------------------------------------*/
	//待機中ダメージ
	/*-------------------------------------------------------------*/
	private IEnumerator DamageAction()
	{
		// Waits one frame, sets the damage animation flag, then holds for 0.5 seconds.
		yield return 0;
		m_Anim.SetBool(STATE_DAMAGE,true);
		yield return new WaitForSeconds(0.5f);
	}
	
	public void Damage()
	{
					// In the run or provocation state, a hit plays the damage animation. In other
					// states it only plays the cry SE.
					AnimatorStateInfo state = m_Anim.GetCurrentAnimatorStateInfo(0);
					if(state.IsName(STATE_INFO_RUN1) ||
					   state.IsName(STATE_INFO_RUN2))
					{
						StartCoroutine(DamageAction());
					}
					else{
						PlayAudio(SE_CRY, null);
					}
	}
}
