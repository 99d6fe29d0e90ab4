/*
 * Drives one chase-mode flying enemy through a scripted searchlight-and-laser attack. The static
 * preload() loads the shared effect and sound prefabs once, and unload() clears them; instances
 * clone those prefabs, so preload must run before Start for the effects and sounds to appear.
 * Start reads the lane and collision scales from m_MakeMap and starts ActionAttack1 for kind
 * ENEMY_011_01. It also attaches the sound prefab and a cChaseAudioClip to the animator object,
 * which PlayAudio and StopAudio then use. The attack coroutine runs in timed phases, checks HP
 * each frame to switch to ActionDead, and yields to CheckFreeze; Update keeps m_X/m_Z and the
 * effect offsets in step with the collision object and the hip bone.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1;
using Rebirth1.Chase;

public class mbChaseEnemy011 : MonoBehaviour {
	public string SE_APPEAR = "se_appear";
	public string SE_FLY_LOOP = "se_chase_ahriman_flap_loop";
	public string SE_SEARCH_LOOP = "se_chase_ahriman_seach_loop";
	public string SE_FLASHEYE = "se_chase_ahriman_flasheye";
	public string SE_LASER_LOOP = "se_chase_ahriman_laser_loop";
	public string SE_CRY = "se_chase_ahriman_cry";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	public string STATE_DEATH = "death";
	public string STATE_DAMAGE = "damage";
	public string STATE_ATTACK1 = "attack001";
	public string STATE_LOOP_OFF = "Loop_Off";

	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne004_001/";

	private static string SE_NAME = "en_011001";
	private static GameObject	m_SeObjOrg;
	private GameObject m_SeBody;
	public Animator m_Anim;

	private static GameObject m_InEffect00Org;
	private static GameObject m_SearchLight_00_Org;
	private static GameObject m_Laser_00_Org;
	private static GameObject m_EyeLight_00_Org;
	public cMakeMap m_MakeMap;
	public cChaseEnemy011 m_Enemy;
	private float m_ScaleX, m_ScaleZ;
	public float m_X, m_Y, m_Z;
	private GameObject m_SearchLightObj;
	private GameObject m_EyeLightObj;
	private GameObject m_LaserObj;
	private Transform m_ControlTrans;
	private Transform m_HipTrans;
	/// <summary>
	/// Shared by all instances, so repeated preload calls do nothing until unload clears the flag.
	/// </summary>
	private static bool m_Loaded = false;

	public float LOCKON_POS_Z = 15.0f;
	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT;
	public float ATK01_POS_Z0 = 30.0f;
	public float ATK01_POS_Z1 = 27.0f;
	public float ATK01_POS_Y = 0.6f;
	public float ATK01_WAIT1 = 9.0f;
	public float ATK01_SEARCH_SPD = 1.0f;
	public float ATK01_SEARCH_TIME = 1.0f;
	public float ATK01_POS_ZE;
	public float ATK01_MOVE_SPD2 = 1.0f;
	public float ATK01_WAIT2 = 1.0f;
	public float ATK01_WAIT2B = 1.0f;
	public float ATK01_WAIT3 = 1.0f;
	public float ATK01_WAIT4 = 2.0f;
	public float ATK01_WAIT5 = 0.5f;
	public float ATK01_LASER_ANG = 60.0f;
	public float ATK01_DECELERATION = 10.0f;
	public float DEAD_MOVE_SPD = -0.4f;
	public float POS_Z_LIMIT = -10.0f;

	/// <summary>
	/// m_Loaded is set even if a load fails; the `as` cast leaves a field null when the result is
	/// not a GameObject.
	/// </summary>
	public static void preload()
	{
		if (!m_Loaded) {
			// サウンドエフェクトのロード
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME +".prefab", typeof(GameObject)) as GameObject;

			string eff_path = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
			m_InEffect00Org = cResources.Load(eff_path + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab", typeof(GameObject)) as GameObject;
			m_SearchLight_00_Org = cResources.Load(EFFPATH + "Eff_ne004_001_Searchlight_00.prefab", typeof(GameObject)) as GameObject;
			m_Laser_00_Org = cResources.Load(EFFPATH + "Eff_ne004_001_Laser_00.prefab", typeof(GameObject)) as GameObject;
			m_EyeLight_00_Org = cResources.Load(EFFPATH + "Eff_ne004_001_EyeLight_00.prefab", typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
	}

	/// <summary>
	/// The chained assignment nulls all five prefab references, and clearing m_Loaded lets the next
	/// preload load them again.
	/// </summary>
	public static void unload()
	{
		m_SeObjOrg =
		m_SearchLight_00_Org = //サーチライト00
		m_InEffect00Org = //フェードインエフェクト00
		m_Laser_00_Org =
		m_EyeLight_00_Org = null;
					m_Loaded = false;
	}

	/// <summary>
	/// The 2D collision object's x is in world units; dividing by the lane size gives lane units,
	/// e.g. x 6 with lane size 2 gives 3. Its y axis carries the enemy's Z.
	/// </summary>
	float Collision2DX {
		get { return m_Enemy.Collision2D.transform.position.x / m_ScaleX; }
	}
	float Collision2DZ {
		get { return m_Enemy.Collision2D.transform.position.y / m_ScaleZ; }
	}
	void ResetCollision2D()
	{
		// Inverse of Collision2DX/Collision2DZ: it puts the collision object back at the stored
		// lane position.
		m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0);
	}

	// 死亡アクション
	IEnumerator ActionDead()
	{
		// エフェクト削除
		if (m_SearchLightObj != null) {
			GameObject.Destroy(m_SearchLightObj);
			m_SearchLightObj = null;
		}
		if (m_LaserObj != null) {
			GameObject.Destroy(m_LaserObj);
			m_LaserObj = null;
		}
		if (m_EyeLightObj != null) {
			GameObject.Destroy(m_EyeLightObj);
			m_EyeLightObj = null;
		}

		// ターゲット設定解除
		m_Enemy.Move2D.m_UseTarget = false;

		// The effects are gone and target steering is off; the enemy is held still for one second,
		// then marked EAI_KILL.
		float time = 1;
		while (time > 0) {
			time -= Time.deltaTime;
			
			// 移動できない場合は足踏みする
			m_Enemy.Move2D.SetDirection(0, 0);
			yield return 0;
		}
		m_Enemy.Move2D.SetDirection(0, 0);
		m_Enemy.m_Eai = cChaseEnemy011.eEAI.EAI_KILL;
		
		yield return 0;
	}

	/// <summary>
	/// The effects are destroyed on each call while the race is closing. The coroutine then waits
	/// while the enemy is wall-attacked, frozen or being sucked, and ends with one more yield, so
	/// each call costs at least one frame.
	/// </summary>
	IEnumerator CheckFreeze()
	{
		// 進行停止
		if (m_MakeMap.IsRaceStatClosing()){
			// エフェクト削除
			if (m_SearchLightObj != null) {
				GameObject.Destroy(m_SearchLightObj);
				m_SearchLightObj = null;
			}
			if (m_LaserObj != null) {
				GameObject.Destroy(m_LaserObj);
				m_LaserObj = null;
			}
			if (m_EyeLightObj != null) {
				GameObject.Destroy(m_EyeLightObj);
				m_EyeLightObj = null;
			}
		}
		// 凍結中はポーズ
		if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0) {
			while (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0) {
				yield return 0;
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Same wait as CheckFreeze, but only on m_WallAttacked and without the effect cleanup.
	/// </summary>
	IEnumerator CheckWallAttack()
	{
		if (m_Enemy.m_WallAttacked) {
			while (m_Enemy.m_WallAttacked) {
				yield return 0;
			}
		}
		yield return 0;
	}

	/// <summary>
	/// Phases in order: face the player for ATK01_WAIT1, turn 90 degrees, sweep the searchlight
	/// until lock-on, pause, charge, fire the laser, turn back to front, move to ATK01_POS_ZE, then
	/// EAI_KILL.
	/// </summary>
	IEnumerator ActionAttack1()
	{
		float time;
		Vector3 p1, p2;

		// 攻撃種別を補正
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		
		// 当たり判定
		m_Enemy.SetCollision2D(true);

		// An enemy already at 0 HP goes straight to death, with no fade-in.
		if (m_Enemy.CurrentHP == 0) {
			// 敵死亡時は終了
			yield return StartCoroutine(ActionDead());
			yield break;
		}

		// フェードイン開始
		m_Enemy.SetFadeIn(true);

		yield return 0;

		// 少しまってからプレイヤー観測
		float yDeg = 0.0f;
		time = ATK01_WAIT1;
		float x = m_X, z = m_Z;
		float curTime = 0;

		// テスト追加
		GameObject obj1 = GameObject.Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj1.transform.parent = gameObject.transform;


		// Each pass subtracts only one frame's deltaTime, so frames spent waiting inside
		// CheckFreeze do not count against the timer.
		while (time > 0)
		{
			time -= Time.deltaTime;

			// プレイヤーのX座標を追いかける
			p1 = m_MakeMap.GetPlayer().transform.position;
			// p2 is the player in this object's local space. The yaw works out so that a player at
			// local (5,0,0) gives -90 and one at (0,0,-5) gives 0.
			p2 = gameObject.transform.InverseTransformPoint(p1);
		
			// ラジアンから角度に変換
			yDeg = Mathf.Atan2(-p2.z, p2.x) * Mathf.Rad2Deg - 90.0f;

			// 雑魚敵の間は自機に合わせて回転する
			m_Enemy.GetControlObject().transform.localRotation = Quaternion.Euler(0.0f, yDeg, 0.0f);

			if (m_Enemy.CurrentHP == 0) {
				// 敵死亡時は終了
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		// The turn is 90 degrees toward the other side of zero: yDeg 30 gives -60, and yDeg -20
		// gives 70.
		float yDeg2 = (yDeg > 0) ? yDeg - 90.0f : yDeg + 90.0f;

		// 滑らかに移動する
		cChaseInterpolate.Function func = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		time = ATK01_WAIT2;
		m_ControlTrans = m_Enemy.GetControlObject().transform;
		while (time > 0)
		{
			time -= Time.deltaTime;
			// time can drop below zero on the last frame, so rate may end slightly above 1.
			float rate = (ATK01_WAIT2 - time) / ATK01_WAIT2;
			float y = func(yDeg, yDeg2 - yDeg, rate, 1.0f);
			m_ControlTrans.localRotation = Quaternion.Euler(0.0f, y, 0.0f);

			if (m_Enemy.CurrentHP == 0) {
				// 敵死亡時は終了
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		// Kept so it can be restored at the end of the laser phase; it is held at 0 while the
		// search and laser run.
		float atk1 = m_Enemy.m_WallAttackLimit;
		m_Enemy.m_WallAttackLimit = 0;

		// サーチライト生成
		Transform[] transes = m_ControlTrans.GetComponentsInChildren<Transform>();
		foreach (Transform t in transes) {
			if (t.name == "Hips") {
				m_HipTrans = t;
				break;
			}
		}
		// If no child named "Hips" exists, no searchlight, laser or eye light is made.
		if (m_HipTrans != null) {
			PlayAudio(SE_SEARCH_LOOP);
			m_SearchLightObj = GameObject.Instantiate(m_SearchLight_00_Org, m_ControlTrans.position, m_ControlTrans.rotation) as GameObject;
			m_SearchLightObj.transform.parent = m_ControlTrans;
			// Puts the effect at hip height under the control object; Update reapplies this each
			// frame so the effect follows the animation.
			m_SearchLightObj.transform.localPosition = new Vector3(0.0f, m_HipTrans.position.y - m_ControlTrans.position.y, 0.0f);
		}

		// 探索中はキョロキョロ
		time = ATK01_SEARCH_TIME;
		bool lockOn = false;
		float rate2 = 0;
		float y2old = yDeg2;
		while (time > 0)
		{
			time -= Time.deltaTime;

			// rate2 rises by ATK01_SEARCH_SPD per second and is capped at 1. The sweep starts at
			// yDeg2 and covers twice the gap to yDeg, e.g. from -60 to 120 when yDeg is 30.
			rate2 += ATK01_SEARCH_SPD * Time.deltaTime;
			if (rate2 > 1) rate2 = 1;

			float y2 = func(yDeg2, (yDeg - yDeg2) * 2, rate2, 1.0f);
			m_Enemy.GetControlObject().transform.localRotation = Quaternion.Euler(0.0f, y2, 0.0f);

			// プレイヤーのX座標を追いかける
			p1 = m_MakeMap.GetPlayer().transform.position;
			p2 = gameObject.transform.InverseTransformPoint(p1);
			// Lock-on happens once the sweep has passed the player's current yaw: moving up with
			// the player below y2, or moving down with the player above it. y2old is the previous
			// frame's angle, updated at the end of each pass. The later phases run whether or not
			// lock-on happened.
			float yDeg0 = Mathf.Atan2(-p2.z, p2.x) * Mathf.Rad2Deg - 90.0f;

			// 自機を発見してループを抜ける
			if (y2old < y2 && yDeg0 < y2 ||
			    y2old > y2 && yDeg0 > y2)
			{
				PlayAudio(SE_FLASHEYE);
				if (m_HipTrans != null) {
					m_EyeLightObj = GameObject.Instantiate(m_EyeLight_00_Org, m_ControlTrans.position, m_ControlTrans.rotation) as GameObject;
					m_EyeLightObj.transform.parent = m_ControlTrans;
					m_EyeLightObj.transform.localPosition = new Vector3(0.0f, m_HipTrans.position.y - m_ControlTrans.position.y, 0.0f);
				}
				lockOn = true;
				break;
			}

			if (m_Enemy.CurrentHP == 0) {
				// 敵死亡時は終了
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
			y2old = y2;
		}

		// サーチライト停止
		if (m_SearchLightObj != null) {
			StopAudio(SE_SEARCH_LOOP);
			// Only flags the fade components here; the searchlight object is destroyed after the
			// laser phase.
			Eff_EnemyEffFade[] between = m_SearchLightObj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach(Eff_EnemyEffFade b in between) {
				b.m_EffStop = true;
			}
		}

		// 自機をロックオンしたと同時にわずかに待ち
		time = ATK01_WAIT2B;
		while (time > 0)
		{
			time -= Time.deltaTime;

			if (m_Enemy.CurrentHP == 0) {
				// 敵死亡時は終了
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		// レーザー発射までしばらく待つ
		time = ATK01_WAIT3;

		// チャージアニメに切り替え
		m_Anim.SetBool(STATE_ATTACK1, true);

		while (time > 0)
		{
			time -= Time.deltaTime;

			if (m_Enemy.CurrentHP == 0) {
				// 敵死亡時は終了
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		m_Anim.SetBool(STATE_ATTACK1, false);

		// レーザー発射
		if (m_HipTrans != null) {
			PlayAudio(SE_LASER_LOOP);
			m_LaserObj = GameObject.Instantiate(m_Laser_00_Org, m_ControlTrans.position, m_ControlTrans.rotation) as GameObject;
			m_LaserObj.transform.parent = m_ControlTrans;
			m_LaserObj.transform.localPosition = new Vector3(0.0f, m_HipTrans.position.y - m_ControlTrans.position.y, 0.0f);

			// 攻撃情報取得
			cChaseAttackInfo atkinfo = m_LaserObj.AddComponent<cChaseAttackInfo>();
			atkinfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_011_ATTACK1;


			// エネミーをコントロールしている親オブジェクトの回転に応じて減速させる
			atkinfo.m_SpeedDeceleration = ATK01_DECELERATION;
		}

		// レーザーを待つ
		time = ATK01_WAIT4;
		while (time > 0)
		{
			time -= Time.deltaTime;

			if (m_Enemy.CurrentHP == 0) {
				// 敵死亡時は終了
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		// アニメ終わらす
		m_Anim.SetTrigger(STATE_LOOP_OFF);

		// サーチライト停止
		if (m_SearchLightObj != null) {
			GameObject.Destroy(m_SearchLightObj);
			m_SearchLightObj = null;
		}
		
		// レーザー停止
		if (m_LaserObj != null) {
			StopAudio(SE_LASER_LOOP);
			GameObject.Destroy(m_LaserObj);
			m_LaserObj = null;
		}
		// 目の光停止
		if (m_EyeLightObj != null) {
			GameObject.Destroy(m_EyeLightObj);
			m_EyeLightObj = null;
		}

		// Restores the limit saved before the search.
		m_Enemy.m_WallAttackLimit = atk1;

		// 正面へ向きを戻す
		Vector3 r = m_Enemy.GetControlObject().transform.localRotation.eulerAngles;
		// eulerAngles is in 0..360; mapping it to -180..180 makes the return take the short way,
		// e.g. 300 becomes -60.
		float ang1 = (r.y >= 180.0f) ? r.y - 360.0f : r.y;

		time = ATK01_WAIT5;

		while (time > 0) {

			time -= Time.deltaTime;

			// The angle shrinks linearly toward 0, e.g. ang1 -60 with WAIT5 0.5 and time 0.25
			// gives -30. A negative last time can overshoot 0 slightly.
			float ang = ang1 * time / ATK01_WAIT5;

			m_Enemy.GetControlObject().transform.localRotation = Quaternion.Euler(0.0f, ang, 0.0f);

			if (m_Enemy.CurrentHP == 0) {
				// 敵死亡時は終了
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		// Travel time is distance over speed: m_Z 20 with ATK01_POS_ZE 0 and speed 1 gives 20
		// seconds. A speed of 0 gives infinity, or NaN when the distance is also 0, which skips
		// the loop.
		time = Mathf.Abs(m_Z - ATK01_POS_ZE) / ATK01_MOVE_SPD2;
		
		x = m_X;
		while (time > 0 &&
		       m_Enemy.CurrentHP > 0)
		{
			time -= Time.deltaTime;

			// 指定位置まで移動
			m_Enemy.Move2D.SetTargetEnemy(x, ATK01_POS_ZE, 0.1f, ATK01_MOVE_SPD2);

			yield return StartCoroutine(CheckFreeze());
		}

		if (m_Enemy.CurrentHP == 0) {
			// 敵死亡時は終了
			yield return StartCoroutine(ActionDead());
		}

		// アクション終了
		m_Enemy.m_Eai = cChaseEnemy011.eEAI.EAI_KILL;
	}

	/// <summary>
	/// Waits one frame, plays the appear sound, starts the flight loop 0.2 s later, then shows the
	/// lock-on marker.
	/// </summary>
	IEnumerator StartAction()
	{
		yield return 0;
		PlayAudio(SE_APPEAR);

		yield return new WaitForSeconds(0.2f);

		PlayAudio(SE_FLY_LOOP);

		if (m_Enemy != null) {
			m_Enemy.SetVisibleLockOn(true);
		}

	}

	// Use this for initialization
	void Start () {
		// Without m_MakeMap the scales stay 0, no attack starts, and Update returns early.
		if (m_MakeMap != null) {
			// Update divides by these scales.
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

			// 敵の種類によって始めの動きを変更する
			switch (m_Enemy.m_Kind) {
			case cChaseItem.eItemKind.ENEMY_011_01:
				// Only kind ENEMY_011_01 starts a scripted action.
				StartCoroutine(ActionAttack1());
				break;
			}
		}
		// サウンドエフェクトを再生
		if (m_SeObjOrg != null)  {
			// m_Anim and m_SeBody are set only in this branch. Without the sound prefab, PlayAudio
			// and StopAudio do nothing, and m_Anim keeps whatever was assigned in the inspector.
			GameObject seObj = GameObject.Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation)as GameObject;
			seObj.transform.parent = gameObject.transform;

			m_Anim = gameObject.GetComponentInChildren<Animator>();
			if(m_Anim != null)
			{
				// Reuses an existing cChaseAudioClip or adds one, then points it at the cloned
				// sound object.
				cChaseAudioClip script = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if (script == null) {
					script = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if (script != null) {
					script.m_ReferAudioObj = seObj;
				}
				m_SeBody = m_Anim.gameObject;
			}

			// サウンドエフェクト開始
			StartCoroutine(StartAction());
		}
	}
	
	// Update is called once per frame
	void Update () {
		if (m_MakeMap == null) {
			return;
		}

		// Converts the collision position to lane units every frame, as the inverse of
		// ResetCollision2D.
		Vector3 p = m_Enemy.Collision2D.transform.position;
		m_X = p.x / m_ScaleX;
		m_Z = p.y / m_ScaleZ;

		// レーザー位置更新
		if (m_LaserObj != null) {
			// These effects are only created when m_HipTrans was found, so it is set whenever they
			// exist.
			m_LaserObj.transform.localPosition = new Vector3(0.0f, m_HipTrans.position.y - m_ControlTrans.position.y, 0.0f);
		}


		// サーチライト位置更新
		if (m_SearchLightObj != null) {
			m_SearchLightObj.transform.localPosition = new Vector3(0.0f, m_HipTrans.position.y - m_ControlTrans.position.y, 0.0f);
		}

		// 目の光位置更新
		if (m_EyeLightObj != null) {
			m_EyeLightObj.transform.localPosition = new Vector3(0.0f, m_HipTrans.position.y - m_ControlTrans.position.y, 0.0f);
		}
	}
	// 複数のAudioSourceのうち、targetObj状態のオーディオクリップを再生するString:再生するAudio名 targetObj:追加で検索するゲームオブジェクト
	public void PlayAudio(string str, GameObject targetObj = null) {
		// Plays nothing until Start has set m_SeBody, or if it lacks a cChaseAudioClip.
		if (m_SeBody != null)
		{
			cChaseAudioClip script = m_SeBody.GetComponent<cChaseAudioClip>();
			if (script != null) {
					script.PlayAudioTarget(str, targetObj);
			}
		}
	}

	// 全てのAudioSourceで再生されているプレイヤーを停止
	public void StopAudio(string str) {
		if (m_SeBody != null)
		{
			cChaseAudioClip script = m_SeBody.GetComponent<cChaseAudioClip>();
			script.StopAudio(str);
		}
	}

	/// <summary>
	/// Waits one frame, stops the flight loop, switches to the damage animation, and restarts the
	/// flight loop 0.5 s later.
	/// </summary>
	IEnumerator DamageAction()
	{
		// フレーム開けてダメージアニメに切り替え
		yield return 0;

		// ループ系はすべて止める
		StopAudio(SE_FLY_LOOP);

		m_Anim.SetBool(STATE_DAMAGE, true);

		yield return new WaitForSeconds(0.5f);

		// 敵を叩いた時の音が消えた後に飛行音が再生される処理が生まれる
		PlayAudio(SE_FLY_LOOP);
	}

	public void Damage()
	{	
		// Layer 0 must be in its "Base Layer.Run" state to play the damage motion; any other state
		// only plays the cry sound.
		if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName ("Base Layer.Run")) {
			// ダメージモーションに切り替え
			StartCoroutine(DamageAction());
		} else {
			// やめてSE
			PlayAudio(SE_CRY);
		}
	}

}
