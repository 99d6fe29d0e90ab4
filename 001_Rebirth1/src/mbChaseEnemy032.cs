/*
 * Drives one electric-ball chase enemy in one of three patterns, picked in Start from the linked
 * enemy's kind: a chase, charge and spark burst; a paired spin with a thunder line between two
 * balls; or a jump to a random spot followed by the same chase and spark. Each pattern runs as a
 * coroutine that moves through m_Enemy.Move2D and effect objects, and checks checkStopEnemyUpdate
 * every step to stop once the race closes, the enemy dies or falls. Update copies the 2D collision
 * position into m_X/m_Z each frame, so every routine reads the current lane position from those
 * fields. Paired balls hold references to each other and call DeadPairObject on the partner so
 * both end together. Static prefabs must be loaded by preload before Start, since Start and the
 * attack routines instantiate them.
 */
using UnityEngine;
using System.Collections;

public class mbChaseEnemy032 : MonoBehaviour {
	public string SE_APPEAR			= "se_appear";
	public string SE_FLY_LOOP		= "se_chase_bomb_fly_loop";
	public string SE_DAMAGE			= "se_cry";
	public string SE_DEAD			= "se_dead";
	public string SE_SCREAM			= "se_scream";
	public string SE_SWELL			= "se_chase_bomb_swell";
	public string SE_CHARGE			= "se_chase_bomb_charge";
	public string SE_SPARK			= "se_chase_evolcano_spark_loop";
	public string SE_SHOCK			= "se_chase_evolcano_shock_loop";
	public string SE_SWORD_HIT		= "se_sword_hit_02";

	public string STATE_DEATH		= "Death";
	public string STATE_DAMAGE		= "Damage";
	public string STATE_ATTACK006	= "Attack006";
	public string STATE_ATTACK007   = "Attack007";
	public string STATE_LOOP_OFF	= "Loop_Off";

	/// <summary>
	/// The wall-hit time window is copied onto m_Enemy.m_WallAttackLimit by pattern 3 and the
	/// vanish phase of pattern 2; this field itself is not read here.
	/// </summary>
	public float WALL_ATTACK_RADIUS = 0.3f;    // 壁判定を行う移動範囲
	public float WALL_ATTACK_LIMIT  = 5.0f;   // 壁に当たってから、壁判定が発生するまでの猶予時間

	// 1:出現/待機
	public float LOCKON_POS_Z = 15.0f;		// プレイヤーとのZ座標差
	public float ATK01_POS_Z0 = 50.0f;
	public float ATK01_POS_Y = 0.1f;	// 雷玉のY座標
	public float ATK01_WAIT1 = 3.0f;	// 出現→溜めの移行時間
	public float ATK01_WAIT2 = 1.5f;	// 溜め
	public float ATK01_MOVE_SPD = 0.2f;	// 1秒間のプレイヤー追跡速度
	public float ATK01_STOP_DIST1 = 0.6f;// プレイヤーとの追跡中止距離
	public float ATK01_SPARK_TIME = 1.4f;
	public float ATK01_SPARK_SCALE = 1.0f;		// 雷玉の大きさ
	public float ATK01_DECELERATION = 100.0f;
	public float ATK_VANISH_TIME = 0.5f;

	// 2:出現/待機
	public float ATK02_WAIT = 5.0f;			// 出現→呪文発動の移行時間
	public float ATK02_SPIN_DIR = 1.0f;	// 回転方向 1=CW
	public float ATK02_MOVE_SPD = 5.0f;		// 1秒間に回転中心に近づく速度
	public float ATK02_SPIN_DEGREE_SPEED = 45;	// 回転速度(Degree Per Second)
	public float ATK02_SPIN_TIME = 2.0f;		// 回転時間
	public float ATK02_SPARK_SCALE = 1.0f;		// 電球の大きさ

	// 3:出現/待機
	public float ATK03_LAND_OFFSET_Y = -0.5f;	// 着地するY座標
	public bool m_DamageMotionEnable = true;	// ダメージ表示 ON/OFF

	public float DEAD_MOVE_SPD = -0.4f;	// 死亡時に雷玉が引き寄せられるZ方向移動速度
	public float POS_Z_LIMIT = -10.0f;	// 死亡時に雷玉が引き寄せられる移動限界Z座標

	/// <summary>
	/// Read only by calculateAttack2CenterParameter when there is no partner, to place the spin
	/// centre.
	/// </summary>
	public int ATK02_POS_X2;	// SetPairEnemy() で雷玉が雷玉を引き寄せる停止位置
	public int ATK02_POS_Z2;

	/// <summary>
	/// When true, the paired balls use the spark effects (createSpark, the startDestructEffects
	/// spark) and createThunderBodyEffect is skipped; when false, the body effect is used instead.
	/// </summary>
	public bool ATK02_SPARK_ENABLE;
	
	private GameObject m_pairObject;				// 出現2の雷玉ペア
	public mbChaseEnemy032	m_pairMbEnemy;			// 出現2の片方のスクリプト
	private float m_circleRadius;					// 回転中の円半径
	private Vector3 m_circleCenter;					// 回転中の回転中心
	public float m_atk2SpinDegree;					// 回転中
	private float m_atk2HipsHeight;					// 出現2のときのHIPSオブジェクトの高さ
	private bool m_settedCircleParameter;			// 出現2の回転円パラメータ算出済み
	
	enum eEnemy032Attack2State
	{
		NOTICE = 0,
		ATTACK,
		WAIT,
		FADEOUT,
	};
	
	/// <summary>
	/// Starts at NOTICE (the enum's zero value) and is moved to ATTACK once the spin begins;
	/// ActionAttack2PairDead and DeadPairObject branch on it.
	/// </summary>
	private eEnemy032Attack2State	m_eAtk2State;
	
	/// <summary>
	/// Set while a spark or spin is running; CheckFreeze returns at once when it is set, so a
	/// freeze does not hold up an attack already under way.
	/// </summary>
	private bool	m_doingAttack;	// 攻撃中(スパーク+ライン)

	public cMakeMap m_MakeMap;      ///< マップ情報

	private void ResetCollision2D() {
		// Inverse of the conversion in Update: lane units times the map scale give the collision
		// object's world X and Y.
		m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0);
	}

	public static void preload() {
		// Prefabs are static and shared by every instance, so the load happens only once until
		// unload resets the flag.
		if (!m_Loaded) {
			m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			// common Type000
			var RESOURCES_PATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
			m_InEffect00Org     = Rebirth1.Sys.cResources.Load(RESOURCES_PATH + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
			m_Loaded = true;
		}
	}

	public static void unload() {
		m_SeObjOrg = null;
		m_InEffect00Org = null;
		m_Loaded = false;
	}

	private IEnumerator ActionDead() {
		// With no linked enemy there is nothing to animate, so the object is simply destroyed.
		if (m_Enemy == null) {
			Destroy(gameObject);
			yield break;
		}
		
		// checkStopEnemyUpdate starts this coroutine on every call once HP is zero, so this flag
		// lets only the first run play the death.
		if (m_enemyDeaded) {
			yield break;
		}

		m_enemyDeaded = true;
		SkinnedMeshRenderer[] skres = gameObject.GetComponentsInChildren<SkinnedMeshRenderer>();
		foreach (SkinnedMeshRenderer skr in skres) {
			skr.sortingOrder = 1;
		}
		
		stopDestructEffects();
		stopSparkEffect();

		m_Enemy.Move2D.m_UseTarget = false;
		// For one second the move direction is zeroed and the Death flag is set every frame,
		// holding the death pose before the state becomes KILL.
		float time1 = 1.0f;
		while (time1 > 0.0f) {
			time1 -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection(0, 0);
			SetAnimationParameter(STATE_DEATH, true);
			yield return 0;
		}
		m_Enemy.Move2D.SetDirection(0, 0);

		m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	/// <summary>
	/// Waits while the enemy is wall-hit, frozen or being sucked in. Each call takes at least one
	/// frame (the final yield), so loops that decrement a timer once per call do not spend timer
	/// time while frozen. If the enemy must stop during the wait, a pair is torn down on both
	/// sides.
	/// </summary>
	private IEnumerator CheckFreeze() {
		if (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0) {
			while (m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0) {
				if (checkStopEnemyUpdate()) {
					if (m_pairMbEnemy != null) {
						m_pairMbEnemy.DeadPairObject();
						DeadPairObject();
					}
					
					yield break;
				}

				if (m_doingAttack) {
					yield break;
				}

				yield return 0;
			}
		}
		yield return 0;
	}
	
	private IEnumerator StartAction() {
		// Waits one frame, then plays the appear sound and, 0.2 s later, the flying loop.
		yield return 0;
		PlayAudio(SE_APPEAR);
		yield return new WaitForSeconds(0.2f);
		PlayAudio(SE_FLY_LOOP);
		if (m_Enemy != null) {
			m_Enemy.SetVisibleLockOn(true);
		}

	}

	/// <summary>
	/// Changes the hips scale by a per-frame step. Swelling adds (maxSize - 1) / maxTime per
	/// second, so a scale of 1 reaches maxSize in maxTime; e.g. 3 and 1.5 s give about 1.33 per
	/// second. Shrinking removes maxSize / maxTime per second (3 over 0.5 s is 6 per second). The
	/// result is clamped to [0.0001, maxSize].
	/// </summary>
	private void updateScale(bool isSwell, float maxSize, float maxTime) {
		var id = m_Enemy.GetHipsPostST();
		var minsize = 0.0001f;
		if (id == null) {
			return;
		}

		float newscale;
		if (isSwell) {
			newscale = id.m_Scale + Time.deltaTime * (maxSize - 1.0f) / maxTime;
		} else {
			newscale = id.m_Scale - Time.deltaTime * maxSize / maxTime;
		}

		if (newscale < minsize) {
			newscale = minsize;
		}
		if (newscale > maxSize) {
			newscale = maxSize;
		}
		id.m_Scale = newscale;
	}

	Vector3 m_firstDeg;				// 出現時の初期方向
	bool m_memoryFirstDeg = false;	// 出現時の初期方向を記録したかどうか
	/// <summary>
	/// The parent's starting Euler angles are recorded on the first call and later given to the
	/// spark effect in startDestructEffects.
	/// </summary>
	private void aimForTargetDirection(Vector3 target) {
		if (!m_memoryFirstDeg) {
			m_firstDeg = m_Enemy.GetControlTransform().parent.eulerAngles;
			m_memoryFirstDeg = true;
		}

		float lookSpeed = 15.0f;
		Vector3 dir = transform.InverseTransformPoint(target);
		// Yaw toward the target in the enemy's local space, measured so that a target straight
		// along local minus Z gives 0 degrees.
		float deg = -Mathf.Atan2(dir.x, -dir.z) * Mathf.Rad2Deg;

		// ターゲット角度が前回角度から180以上離れていた場合は、補正。回転するとき、ターゲット角度が180以上だと一周して回っちゃうので。
		if (deg > m_LastYDeg + 180) {
			deg -= 360;
		} else if (deg < m_LastYDeg - 180) {
			deg += 360;
		}
		// Eases toward the target: at 60 fps the factor is 15/60 = 0.25 of the gap per frame.
		// Example: last 170, target -170 is first moved to 190, then eased to 175, so the turn
		// goes the short way through 180 instead of back through 0.
		deg = Mathf.Lerp(m_LastYDeg, deg, Mathf.Clamp01(lookSpeed * Time.deltaTime));

		// Keeps the stored angle in [-180, 180] so the next frame's wrap test stays valid.
		if (deg > 180) {
			deg -= 360;
		} else if (deg < -180) {
			deg += 360;
		}
		m_LastYDeg = deg;

		transform.FindChild("control").localRotation = Quaternion.Euler(0, deg, 0);
	}

	private void aimForPlayerDirection() {
		aimForTargetDirection(m_MakeMap.GetPlayer().transform.position);
	}

	private void aimForPairDirection() {
		if (m_pairMbEnemy == null) {
			return;
		}
		aimForTargetDirection(m_pairMbEnemy.transform.position);
	}
	
	private void setMoveSpeedForPlayer(float minimumDistance, float speedValue) {
		// Distance is measured in lane units (m_X/m_Z), not world units.
		var x = m_MakeMap.GetPlayerX() - m_X;
		var z = m_MakeMap.GetPlayerZ() - m_Z;
		var dist = Mathf.Sqrt(x * x + z * z);
		
		// Within minimumDistance only the speed is zeroed; the last direction is kept, and the
		// ball still turns to face the player below.
		if (dist < minimumDistance) {
			// ある程度になったら追尾停止
			m_Enemy.Move2D.SetSpeed(0);
		} else {
			m_Enemy.Move2D.SetDirection(x, z);
			m_Enemy.Move2D.SetSpeed(speedValue);
		}

		aimForPlayerDirection();
	}

	private void EffectStop(GameObject effect) {
		if (effect == null) {
			return;
		}
		
		// Effects are not destroyed here; every Eff_EnemyEffFade child is flagged to stop and
		// handles its own fade.
		var efade = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (var ef in efade) {
			ef.m_EffStop = true;
		}
	}

	private void SetAnimationParameter(string stateName, bool value) {
		if (m_Anim == null) {
			return;
		}

		m_Anim.SetBool(stateName, value);
	}

	private GameObject m_destruct00;	// 電のモデルのスパーク
	private GameObject m_destruct01;	// 電球の本体
	private GameObject m_destruct02;	// ATTACK006のスパーク
	private GameObject m_destruct03;	// ATTACK006の明るい部分
	private GameObject m_destruct04;	// ATTACK007のスパーク
	private void startDestructEffects() {
		if (checkStopEnemyUpdate()) {
			return;
		}

		// A lone ball always gets the spark; a paired ball gets it only when ATK02_SPARK_ENABLE is
		// set.
		if (m_pairMbEnemy == null || (m_pairMbEnemy != null && ATK02_SPARK_ENABLE)) {
			var mt = new Rebirth1.Chase.cChaseBulletE0321(m_MakeMap.gameObject);
			if (mt != null) {
				mt.m_Angle = m_firstDeg;
				m_destruct00 = mt.EntryDirect(this.transform, m_X, m_Y, m_Z);
				if (m_destruct00 != null) {
					// Size is chosen from the GameObject name: the _01 and _03 objects use the
					// pattern-1 scale, any other name the pattern-2 scale.
					if (this.name == "enemy032_01" || this.name == "enemy032_03") {
						m_destruct00.transform.localScale = Vector3.one * ATK01_SPARK_SCALE;
					} else {
						m_destruct00.transform.localScale = Vector3.one * ATK02_SPARK_SCALE;
					}
					m_destruct00.transform.localPosition = new Vector3(0, ATK01_POS_Y, 0);
				}
			}
		}

		var id = new Rebirth1.Chase.cChaseBulletE0322(m_MakeMap.gameObject);
		if (id != null) {
			// The body effect is parented to the scale object, so it grows and shrinks with
			// updateScale.
			m_destruct01 = id.EntryDirect(m_Enemy.m_ScaleObj.transform, 0, 0, 0);
		}
	}

	private void stopDestructEffects() {
		EffectStop(m_destruct00);
		EffectStop(m_destruct01);
	}

	private void stopSparkEffect() {
		if (m_destruct02 != null) {
			EffectStop(m_destruct02);
	
			// 雷の弾
			var allt = m_destruct02.GetComponentsInChildren<Transform>();
			foreach (var id in allt) {
				if (id.name == "bomb") {
					DestroyObject(id.gameObject);
				}
			}
		}

		EffectStop(m_destruct03);	
	}

	/// <summary>
	/// Spawns the two spark effects on the control transform and returns false when the enemy must
	/// stop or the first effect fails. Only the first is registered with AddBullets. Names other
	/// than the three known ones leave the bullets' own defaults.
	/// </summary>
	private bool createSpark() {
		if (checkStopEnemyUpdate()) {
			return false;
		}

		var mt = new Rebirth1.Chase.cChaseBulletE0323(m_MakeMap.gameObject);
		if (mt == null) {
			return false;
		}
		
		if (this.name == "enemy032_01" || this.name == "enemy032_03") {
			mt.SPARK_TIME   = ATK01_SPARK_TIME;
			mt.SPEED_DECELERATION = ATK01_DECELERATION;
			mt.SPARK_SCALE = ATK01_SPARK_SCALE;
		}
		if (this.name == "enemy032_02") {
			mt.SPARK_TIME   = ATK02_SPIN_TIME;
			mt.SPEED_DECELERATION = ATK01_DECELERATION;
			mt.SPARK_SCALE = ATK02_SPARK_SCALE;
		}

		m_destruct02 = mt.EntryDirect(m_Enemy.GetControlTransform(), m_X, m_Y, m_Z);
		if (m_destruct02 == null) {
			mt = null;
			return false;
		}
		m_MakeMap.AddBullets(mt);
		
		var id = new Rebirth1.Chase.cChaseBulletE0325(m_MakeMap.gameObject);
		if (id == null) {
			return false;
		}
		if (this.name == "enemy032_01" || this.name == "enemy032_03") {
			id.SPARK_TIME   = ATK01_SPARK_TIME;
			id.SPEED_DECELERATION = ATK01_DECELERATION;
			id.SPARK_SCALE = ATK01_SPARK_SCALE;
		}
		if (this.name == "enemy032_02") {
			id.SPARK_TIME   = ATK02_SPIN_TIME;
			id.SPEED_DECELERATION = ATK01_DECELERATION;
			id.SPARK_SCALE = ATK02_SPARK_SCALE;
		}

		m_destruct03 = id.EntryDirect(m_Enemy.GetControlTransform(), m_X, m_Y, m_Z);
		return true;
	}

	// ATTACK006 Type001
	private IEnumerator ActionAttack1() {
		// Pattern 1: fade in, close on the player, charge while swelling, then burst into a spark
		// and vanish.
		m_Enemy.m_Type = Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D(true);
		
		if (checkStopEnemyUpdate()) {
			yield break;
		}

		m_Enemy.SetUniqueFadeIn(true);
		yield return 0;
		// Placed one frame after the unique fade-in starts, parented to this object so it follows
		// the ball.
		var obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;
		
		yield return StartCoroutine(ActionAttack1StartedMove());
	}
	
	private IEnumerator ActionAttack1StartedMove() {
		// プレイヤーとの距離をある程度まで詰める。
		float timer = ATK01_WAIT1;
		// For ATK01_WAIT1 seconds the ball closes in at ATK01_MOVE_SPD, stopping inside
		// ATK01_STOP_DIST1.
		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			setMoveSpeedForPlayer(ATK01_STOP_DIST1, ATK01_MOVE_SPD);
			
			if (checkStopEnemyUpdate()) {
				yield break;
			}

			yield return StartCoroutine(CheckFreeze());
		}

		// 溜めモーション。
		timer = ATK01_WAIT2;

		// Charge phase: keeps following while swelling from scale 1 toward 3 over ATK01_WAIT2.
		startDestructEffects();
		PlayAudio(SE_SWELL);
		PlayAudio(SE_CHARGE);

		while (timer > 0.0f) {
			setMoveSpeedForPlayer(ATK01_STOP_DIST1, ATK01_MOVE_SPD);
			timer -= Time.deltaTime;
			
			updateScale(true, 3.0f, ATK01_WAIT2);

			yield return StartCoroutine(CheckFreeze());
			
			if (checkStopEnemyUpdate()) {
				stopDestructEffects();
				yield break;
			}
		}

		stopDestructEffects();
		
		// The direction is zeroed so the ball stands still during the burst.
		m_Enemy.Move2D.SetDirection(0, 0);
		SetAnimationParameter(STATE_ATTACK006, true);
		StopAudio(SE_FLY_LOOP);
		
		if (!createSpark()) {
			yield break;
		}
		PlayAudio(SE_SPARK);

		// From here CheckFreeze no longer waits, so freezes do not stretch the spark phase.
		m_doingAttack = true;
		
		timer = ATK01_SPARK_TIME;
		while (timer > 0.0f) {
			timer -= Time.deltaTime;

			yield return StartCoroutine(CheckFreeze());

			// During the last ATK_VANISH_TIME of the spark the ball shrinks toward the minimum
			// scale.
			if (timer < ATK_VANISH_TIME) {
				updateScale(false, 3.0f, ATK_VANISH_TIME);
			}

			if (checkStopEnemyUpdate()) {
				stopSparkEffect();
				yield break;
			}
		}
		
		stopSparkEffect();
		StopAudio(SE_SPARK);

		SetAnimationParameter(STATE_ATTACK006, false);
		m_doingAttack = false;

		// A finished attack ends with the KILL state so the owning enemy removes it.
		m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	private GameObject m_thunderNotice;	// 電球間の雷線(予告)
	private void startNoticeThunderLine() {
		if (m_pairObject == null) {
			return;
		}
		
		var mt = new Rebirth1.Chase.cChaseBulletE0326(m_MakeMap.gameObject);
		if (mt == null) {
			return;
		}
		
		// The warning line runs from this ball's control transform at the recorded hips height to
		// the partner's hips object.
		m_thunderNotice = mt.EntryDirect(m_Enemy.GetControlTransform(),
		                                 m_X, m_atk2HipsHeight, m_Z,
		                                 m_pairMbEnemy.m_Enemy.GetHipsObject());
		m_MakeMap.AddBullets(mt);
	}
	
	private void stopNoticeThuderLine() {
		if (m_thunderNotice == null) {
			return;
		}
		
		EffectStop(m_thunderNotice);
		// Unlike the other effects, the warning line is destroyed at once as well as flagged to
		// fade.
		DestroyObject(m_thunderNotice);
		m_thunderNotice = null;
	}

	private GameObject m_thunder00;		// 電球間の雷線
	
	private void createThunderBodyEffect() {
		if (ATK02_SPARK_ENABLE) {
			return;
		}

		var mt = new Rebirth1.Chase.cChaseBulletE0327(m_MakeMap.gameObject);
		if (this.name == "enemy032_01" || this.name == "enemy032_03") {
			mt.SPARK_TIME   = ATK01_SPARK_TIME;
			mt.SPEED_DECELERATION = ATK01_DECELERATION;
			mt.SPARK_SCALE = ATK01_SPARK_SCALE;
		}
		if (this.name == "enemy032_02") {
			mt.SPARK_TIME   = ATK02_SPIN_TIME;
			mt.SPEED_DECELERATION = ATK01_DECELERATION;
			mt.SPARK_SCALE = ATK02_SPARK_SCALE;
		}

		m_destruct04 = mt.EntryDirect(m_Enemy.GetControlTransform(), m_X, m_Y, m_Z);
	}

	private void stopThunderBodyEffect() {
		EffectStop(m_destruct04);
	}

	/// <summary>
	/// Returns true with only the body effect when there is no partner, and false when the map's
	/// distance to goal is negative, so no line appears past the goal.
	/// </summary>
	private bool createThunderLine() {
		if (checkStopEnemyUpdate()) {
			return false;
		}
		
		createThunderBodyEffect();
		
		if (m_pairObject == null) {
			return true;
		}

		if (m_MakeMap.m_DistanceToGoal < 0f) {
			return false;
		}

		var mt = new Rebirth1.Chase.cChaseBulletE0324(m_MakeMap.gameObject);
		if (mt == null) {
			return false;
		}
		
		mt.SPARK_TIME   = ATK02_SPIN_TIME;

		m_thunder00 = mt.EntryDirect(m_Enemy.GetControlTransform(),
		                             m_X, m_atk2HipsHeight, m_Z,
		                             m_pairMbEnemy.m_Enemy.GetHipsObject());
		m_MakeMap.AddBullets(mt);
		return true;
	}

	private void updateThunderLineCollisionParameter() {
		if (checkStopEnemyUpdate()) {
			return;
		}

		if (m_pairObject == null) {
			return;
		}
		
		if (m_thunder00 == null) {
			return;
		}
		// Fits the "bomb" box collider to the segment between the two hips: centred at the
		// midpoint, its X axis turned toward the partner and its X size set to the distance.
		// Example: hips at (0,1,0) and (4,1,0) give centre (2,1,0), no rotation and size (4, 0.5,
		// 0.5).
		var allcols = m_thunder00.GetComponentsInChildren<BoxCollider>();
		foreach (var col in allcols) {
			if (col.name == "bomb") {
				col.gameObject.transform.position = 0.5f * (m_Enemy.GetHipsObject().transform.position + m_pairMbEnemy.m_Enemy.GetHipsObject().transform.position);
				var vec = m_pairMbEnemy.m_Enemy.GetHipsObject().transform.position - col.gameObject.transform.position;
				vec.Normalize();
				col.gameObject.transform.rotation = Quaternion.FromToRotation(new Vector3(1,0,0), vec);
					
				var vec2 = m_Enemy.GetHipsObject().transform.position - m_pairMbEnemy.m_Enemy.GetHipsObject().transform.position;
				col.size = new Vector3(vec2.magnitude, 0.5f, 0.5f);
			}
		}
	}
	
	private void stopThunderLineEffect() {
		stopThunderBodyEffect();
		if (m_pairObject == null) {
			return;
		}
		if (m_thunder00 == null) {
			return;
		}

		EffectStop(m_thunder00);
		
		// 雷の弾
		var allt = m_thunder00.GetComponentsInChildren<Transform>();
		foreach (var id in allt) {
			if (id.name == "bomb") {
				Destroy(id.gameObject);
				break;
			}
		}

		DestroyObject(m_thunder00);
		m_thunder00 = null;
	}

	private	bool m_enemyDeaded;	// すでに死んで、演出中ON

	// 1の雷球が死亡したら、こっちから呼ばれる。
	private void DeadPairObject() {
		// In WAIT or FADEOUT the model is gone already, so a second teardown is skipped.
		if (m_eAtk2State == eEnemy032Attack2State.WAIT ||
		    m_eAtk2State == eEnemy032Attack2State.FADEOUT) {
			// すでにモデル消失済み
			return;
		}

		// Works because Start launches this routine by its name string; a coroutine started by the
		// IEnumerator overload would not be stopped by this call.
		StopCoroutine("ActionAttack2");		// 自分にそう命令する
		stopNoticeThuderLine();
		stopDestructEffects();
		stopSparkEffect();
		stopThunderLineEffect();
		
		// The spin circle is fixed now, while the partner reference still exists, so the survivor
		// keeps circling the same centre.
		calculateAttack2CenterParameter();
		
		if (ATK02_SPARK_ENABLE) {
			StopAudio(SE_SPARK);
		}
		// The links are cleared before ActionAttack2PairDead starts, so its loop and the spin no
		// longer reach the partner.
		m_pairMbEnemy     = null;
		m_pairObject      = null;

		SetAnimationParameter(STATE_ATTACK006, false);
		SetAnimationParameter(STATE_ATTACK007, false);
		SetAnimationParameter(STATE_DAMAGE, true);

		StopAudio(SE_SHOCK);
		m_doingAttack       = false;
		
		StartCoroutine("ActionAttack2PairDead");
	}

	/// <summary>
	/// Computes once, guarded by m_settedCircleParameter, the centre, radius and starting angle of
	/// the spin in world-scaled units. With a partner the centre is the midpoint: self at (0,0) and
	/// partner at (2,4) with scale 1 give centre (1,2), radius sqrt(5) ≈ 2.24 and start angle
	/// atan2(-2,-1) ≈ -116.6 degrees.
	/// </summary>
	private void calculateAttack2CenterParameter() {
		if (checkStopEnemyUpdate()) {
			return;
		}

		if (m_settedCircleParameter) {
			return;
		}

		m_circleCenter = new Vector3();

		if (m_pairMbEnemy == null) {
			m_circleCenter.x = (m_X + (ATK02_POS_X2 - 20) * 0.1f) * 0.5f * m_ScaleX;
			m_circleCenter.y = 0.0f;
			m_circleCenter.z = (m_Z + m_MakeMap.GetPlayerOffset() + ATK02_POS_Z2 * 0.1f / 0.3f) * 0.5f * m_ScaleZ;
		} else {
			m_circleCenter.x = (m_X + m_pairMbEnemy.m_X) * 0.5f * m_ScaleX;
			m_circleCenter.y = 0.0f;
			m_circleCenter.z = (m_Z + m_pairMbEnemy.m_Z) * 0.5f * m_ScaleZ;
		}
		
		m_circleRadius = Mathf.Sqrt((m_circleCenter.x - m_X * m_ScaleX) * (m_circleCenter.x - m_X * m_ScaleX) +
		                            (m_circleCenter.z - m_Z * m_ScaleZ) * (m_circleCenter.z - m_Z * m_ScaleZ));

		m_atk2SpinDegree = Mathf.Atan2(m_Z * m_ScaleZ - m_circleCenter.z,
		                               m_X * m_ScaleX - m_circleCenter.x) * Mathf.Rad2Deg;

		m_settedCircleParameter = true;
	}

	private void calculateSpinPosition() {
		if (checkStopEnemyUpdate()) {
			return;
		}

		// The angle advances by ATK02_SPIN_DEGREE_SPEED per second, in the sign of ATK02_SPIN_DIR,
		// and is kept within about ±360.
		m_atk2SpinDegree += ATK02_SPIN_DIR * ATK02_SPIN_DEGREE_SPEED * Time.deltaTime;
		if (m_atk2SpinDegree > 360.0f) {
			m_atk2SpinDegree -= 360.0f;
		}
		
		if (m_atk2SpinDegree < -360.0f) {
			m_atk2SpinDegree += 360.0f;
		}
		
		Vector3 v0 = new Vector3(0, 0, 0);
		// Next point on the circle, converted back to lane units by dividing by the scale.
		v0.x = (Mathf.Cos(m_atk2SpinDegree * Mathf.Deg2Rad) * m_circleRadius + m_circleCenter.x) / m_ScaleX;
		v0.z = (Mathf.Sin(m_atk2SpinDegree * Mathf.Deg2Rad) * m_circleRadius + m_circleCenter.z) / m_ScaleZ;

		// Within 0.01 lane units of that point the ball stops for this frame instead of steering
		// toward a near-zero vector.
		if (Mathf.Abs(v0.x - m_X) < 0.01f && Mathf.Abs(v0.z - m_Z) < 0.01f) {
			m_Enemy.Move2D.SetSpeed(0);
			return;
		}
		
		m_Enemy.Move2D.SetDirection(v0.x - m_X, v0.z - m_Z);

		var kankeisuu = 0.2f;
		// Speed is capped at 0.2 times the circle's tangential speed; e.g. 45 deg/s, radius 2
		// gives 0.785 * 2 * 0.2 ≈ 0.31.
		if (m_Enemy.Move2D.GetSpeed() > ATK02_SPIN_DEGREE_SPEED * Mathf.Deg2Rad * m_circleRadius * kankeisuu) {
			m_Enemy.Move2D.SetSpeed(ATK02_SPIN_DEGREE_SPEED * Mathf.Deg2Rad * m_circleRadius * kankeisuu);
		}
	}
	
	/// <summary>
	/// Run by the survivor of a pair, or by a primary whose partner could not be created: it keeps
	/// spinning for ATK02_SPIN_TIME, shrinking near the end, then asks to be killed. In any state
	/// other than NOTICE or ATTACK the timer starts at -1 and the ball is killed at once.
	/// </summary>
	private IEnumerator ActionAttack2PairDead() {
		calculateAttack2CenterParameter();

		float timer;
		if (m_eAtk2State == eEnemy032Attack2State.NOTICE || m_eAtk2State == eEnemy032Attack2State.ATTACK) {
			timer = ATK02_SPIN_TIME;
		} else {
			timer = -1;
		}

		while (timer > 0.0f) {
			timer -= Time.deltaTime;
			calculateSpinPosition();
			yield return StartCoroutine(CheckFreeze());
			
			if (checkStopEnemyUpdate()) {
				yield break;
			}

			if (timer < ATK_VANISH_TIME) {
				updateScale(false, 3.0f, ATK_VANISH_TIME);
			}
		}
		
		m_Enemy.Move2D.SetSpeed(0);
		
		m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
		
		// The enemy update is called once with zero arguments straight after the state change.
		m_Enemy.UpdateEnemy(0.0f, 0.0f);
	}
	
	private IEnumerator ActionAttack2() {
		// Only the ball with no partner set creates the second ball; if that fails it falls back
		// to the lone spin-and-vanish routine.
		if (m_pairMbEnemy == null) {
			// 軌道の高いこっちの雷球
			var ce = new Rebirth1.Chase.cChaseEnemy032(m_MakeMap.gameObject);
			if (ce == null) {
				StartCoroutine(ActionAttack2PairDead());
				yield break;
			}
			ce.DataIndex = m_Enemy.DataIndex;
			ce.GroupIndex = m_Enemy.GroupIndex;

			m_pairObject = ce.EntryPairEnemy(this, m_MakeMap.transform);
			if (m_pairObject == null) {
				StartCoroutine(ActionAttack2PairDead());
				yield break;
			}
			m_pairMbEnemy = ce.GetMbEnemy032();
			
			m_MakeMap.AddChaseEnemies(ce);
		}

		// 使う副変数
		m_atk2HipsHeight = m_Enemy.GetPosY();
		
		m_Enemy.SetUniqueFadeIn(true);
		yield return 0;
		var obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;
		
		float timer = ATK02_WAIT;

		startDestructEffects();
		startNoticeThunderLine();
		PlayAudio(SE_SWELL);
		PlayAudio(SE_CHARGE);

		var scaleUp = 2.5f;
		// Notice phase: the timer only counts down while the partner is neither wall-hit, frozen
		// nor sucked in, so both balls swell (up to 2.5) in step.
		while (timer >= 0.0f) {
			if (m_pairMbEnemy == null) {
				//リストから削除
				yield break;
			}
			
			if (m_pairMbEnemy.m_Enemy.m_WallAttacked
			    || m_pairMbEnemy.m_Enemy.FreezeCount > 0
			    || m_pairMbEnemy.m_Enemy.SuctionCount > 0) {
				// どちらかが止まっている
			} else {
				timer -= Time.deltaTime;

				updateScale(true, scaleUp, ATK02_WAIT);
			}
			yield return StartCoroutine(CheckFreeze());
			
			// On a forced stop during the notice, this ball's effects end and the partner is told
			// to wind down on its own.
			if (checkStopEnemyUpdate()) {
				stopDestructEffects();
				stopNoticeThuderLine();
				m_pairMbEnemy.DeadPairObject();
				yield break;
			}
		}
		
		stopNoticeThuderLine();
		StopAudio(SE_SWELL);
		StopAudio(SE_CHARGE);
		
		// Has no effect when the circle was already computed, so this fixes the spin only on the
		// first call.
		calculateAttack2CenterParameter();
		
		SetAnimationParameter(STATE_ATTACK006, true);
		stopDestructEffects();
		timer = ATK02_SPIN_TIME;

		if (ATK02_SPARK_ENABLE) {
			createSpark();
			PlayAudio(SE_SPARK);
		}
		PlayAudio(SE_SHOCK);

		createThunderLine();
		m_doingAttack = true;		
		m_eAtk2State = eEnemy032Attack2State.ATTACK;

		// Spin phase: both balls orbit the shared centre while the line's collider is refitted
		// every frame.
		while (timer >= 0.0f) {
			if (m_pairMbEnemy == null) {
				break;
			}
			
			timer -= Time.deltaTime;
			calculateSpinPosition();
			
			updateThunderLineCollisionParameter();
			
			if (m_pairObject != null) {
				var KILL_Z = 10.0f;
				// When both balls have passed below Z 10 in lane units, both are killed at once
				// and the loop ends.
				if (m_Z < KILL_Z && m_pairMbEnemy.m_Z < KILL_Z) {
					m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
					m_pairMbEnemy.m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
					StopAudio(SE_SPARK);
					StopAudio(SE_SHOCK);
					yield break;
				}
			}
			
			yield return StartCoroutine(CheckFreeze());
			
			if (timer < ATK_VANISH_TIME) {
				// During the vanish window the wall-hit limit is zeroed.
				m_Enemy.m_WallAttackLimit = 0.0f;
				updateScale(false, scaleUp, ATK_VANISH_TIME);
			}

			if (checkStopEnemyUpdate()) {
				stopSparkEffect();
				stopThunderLineEffect();
				
				// Only an HP-zero stop ends the partner; other stops leave it running.
				if (m_Enemy.CurrentHP == 0) {
					m_pairMbEnemy.DeadPairObject();
				}
				
				yield break;
			}
		}
		
		if (ATK02_SPARK_ENABLE) {
			StopAudio(SE_SPARK);
		}
		m_doingAttack = false;

		SetAnimationParameter(STATE_ATTACK006, false);
		StopAudio(SE_SHOCK);

		stopSparkEffect();
		stopThunderLineEffect();

		m_Enemy.m_State = Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_KILL;
	}

	// 探索範囲　やっつけ
	private float calculateTargetPositionX() {
		var LEFT_X   = -2.5f;
		var RIGHT_X  = 2.5f;
		var LIMIT_DX = 1.5f;
        
		if (m_X < LEFT_X  + LIMIT_DX) {
			return Random.Range(m_X + LIMIT_DX, RIGHT_X);
		} else if (m_X > RIGHT_X - LIMIT_DX) {
			return Random.Range(LEFT_X, m_X - LIMIT_DX);
		} else {
			var ret = Random.Range(LEFT_X  + LIMIT_DX, RIGHT_X - LIMIT_DX);
			if (ret < m_X) {
				ret -= LIMIT_DX;
			} else {
				ret += LIMIT_DX;
			}
			return ret;
		}
	}
	
	// ATTACK007 Type003
	private IEnumerator ActionAttack3() {
		float ATK03_APPEAR_Y    = 1.0f;		// 出現Y座標
		float ATK03_TOP_Y       = 3.0f;		// 出現後ジャンプしてたどり着く最高座標
		float ATK03_ACCEL_Y     = -10.0f;	// 重力加速度z

		// The wall-hit limit is zeroed and damage motion disabled during the jump, and both are
		// put back after landing.
		var wallAttackLimit = m_Enemy.m_WallAttackLimit;

		m_Enemy.m_WallAttackLimit = 0;

		m_DamageMotionEnable = false;
		
		m_Enemy.m_Type = Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN3;
		m_Enemy.SetCollision2D(true);
		
		if (checkStopEnemyUpdate()) {
			yield break;
		}

		yield return 0;
		var obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;
		
		SetAnimationParameter(STATE_ATTACK007, true);
		
		// 探索範囲
		var targetX = calculateTargetPositionX();
		// The int overload of Random.Range excludes its maximum, so the target Z is at least 20
		// and below the current Z.
		var targetZ = Random.Range(20, (int)m_Z);

		// Launch speed that lifts the ball from 1 to 3 under -10 gravity: sqrt(2 * 10 * 2) ≈ 6.32.
		var vy0 = Mathf.Sqrt(-2 * ATK03_ACCEL_Y * (ATK03_TOP_Y - ATK03_APPEAR_Y));
		// With these constants this is 0.632 + sqrt(0.4 + 0.6) ≈ 1.63 s; it only sets the
		// horizontal speed, while the loop below ends when Y crosses the landing height, about
		// 1.47 s for a landing offset of -0.5.
		var tmax = -vy0 / ATK03_ACCEL_Y + Mathf.Sqrt(Mathf.Max(0, vy0 * vy0 / (ATK03_ACCEL_Y * ATK03_ACCEL_Y) - 2 * ATK03_TOP_Y / ATK03_ACCEL_Y));
		var addX = (targetX - m_X) * m_ScaleX;
		var addZ = (targetZ - m_Z) * m_ScaleZ;
		// Horizontal speed is the world-scaled distance over that time, multiplied by 0.1.
		var spd = Mathf.Sqrt(addX * addX + addZ * addZ) / tmax * 0.1f;
		var timer = 0.0f;
		while (true) {
			timer += Time.deltaTime;

			m_Enemy.Move2D.SetDirection(addX, addZ);
			m_Enemy.Move2D.SetSpeed(spd);
			// Projectile height y = y0 + vy0 * t + a * t * t / 2.
			m_Y = ATK03_APPEAR_Y + (vy0 + 0.5f * ATK03_ACCEL_Y * timer) * timer;

			if (m_Y < ATK03_LAND_OFFSET_Y) {
				m_Y = ATK03_LAND_OFFSET_Y;
				break;
			}

			yield return 0;

			if (checkStopEnemyUpdate()) {
				yield break;
			}
		}

		m_Enemy.m_WallAttackLimit = wallAttackLimit;
		m_DamageMotionEnable = true;
		
		SetAnimationParameter(STATE_LOOP_OFF, true);

		// Runs alongside the chase, raising Y from the landing offset back to 0 at 1 unit per
		// second (0.5 s for -0.5).
		StartCoroutine(ActionAttack3ResetY());

		yield return StartCoroutine(ActionAttack1StartedMove());
	}
	
	private IEnumerator ActionAttack3ResetY() {
		var BOUND_DOWN_SPEED = 1.0f;

		while (m_Y < 0.0f) {
			m_Y += BOUND_DOWN_SPEED * Time.deltaTime;
			if (m_Y >= 0) {
				m_Y = 0;
				yield break;
			}
			yield return 0;
		}
	}
	
	/// <summary>
	/// The pattern coroutine is chosen by the enemy's kind; pattern 2 is started by name so
	/// DeadPairObject can stop it by name.
	/// </summary>
	private void Start() {
		if (m_MakeMap != null) {
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			switch (m_Enemy.m_Kind) {
			case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_032_01:
				StartCoroutine(ActionAttack1());
				break;
			case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_032_02:
				StartCoroutine("ActionAttack2");
				break;
			case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_032_03:
				StartCoroutine(ActionAttack3());
				break;
			}
		}

		// m_Anim and m_SeBody are set here only when the sound prefab is loaded; otherwise m_Anim
		// keeps whatever was assigned, and PlayAudio and StopAudio do nothing.
		if (m_SeObjOrg != null) {
			var obj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;

			m_Anim = gameObject.GetComponentInChildren<Animator>();
			if (m_Anim != null) {
				var cau = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if (cau == null) {
					cau = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if (cau != null) {
					cau.m_ReferAudioObj = obj;
				}
				m_SeBody = m_Anim.gameObject;
			}
			StartCoroutine(StartAction());
		}
	}

	/// <summary>
	/// Returns true when the race is closing, the enemy is gone, dead or falling. When HP is zero
	/// or the state is DEAD it also starts ActionDead, so callers can simply return.
	/// </summary>
	private bool checkStopEnemyUpdate() {
		if (m_MakeMap != null && m_MakeMap.IsRaceStatClosing()) {
			return true;
		}

		if (m_Enemy == null) {
			//リストから削除
			return true;
		}

		if (m_Enemy.CurrentHP == 0 || m_Enemy.m_State == Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_DEAD) {
			StartCoroutine(ActionDead());
			return true;
		}
		if (m_Enemy.m_State == Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_FALL) {
			return true;
		}
		
		return false;
	}

	private void Update() {
		
		if (m_MakeMap == null) {
			return;
		}

		// The collision object's world X/Y are mapped back to lane X/Z each frame; every routine
		// reads these fields for its position.
		var tt2 = m_Enemy.Collision2D.transform.position;
		
		m_X = tt2.x / m_ScaleX;
		m_Z = tt2.y / m_ScaleZ;

		if (checkStopEnemyUpdate()) {
			return;
		}
		
		// Only pattern-2 balls turn to face their partner here; the other patterns turn inside
		// setMoveSpeedForPlayer.
		if (m_Enemy.m_Kind == Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_032_02) {
			aimForPairDirection();
		}
	}

	/// <summary>
	/// Lane-unit position: X and Z come from the 2D collision in Update, while Y is written by
	/// pattern 3.
	/// </summary>
	public float m_X, m_Y, m_Z;
	private float m_ScaleX, m_ScaleZ;				// 座標位置のスケール
	/// <summary>
	/// Last yaw set by aimForTargetDirection, used for its short-way wrap and easing.
	/// </summary>
	private float m_LastYDeg;		// 方向スムージング用の数値
	
	/// <summary>
	/// Audio is routed through the cChaseAudioClip that Start placed on the Animator's object;
	/// targetObj is passed straight to PlayAudioTarget.
	/// </summary>
	public void PlayAudio(string str, GameObject targetObj = null) {
		if (m_SeBody != null) {
			var cau = m_SeBody.GetComponent<cChaseAudioClip>();
			if (cau != null) {
				cau.PlayAudioTarget(str, targetObj);
			}
		}
	}

	public void StopAudio(string str) {
		if (m_SeBody != null) {
			var cau = m_SeBody.GetComponent<cChaseAudioClip>();
			if (cau != null) {
				cau.StopAudio(str);
			}
		}
	}

	private static bool m_Loaded = false;
	/// <summary>
	/// Prefab name of the sound object loaded in preload.
	/// </summary>
	private static string SE_NAME = "en_032001";
	private static GameObject m_SeObjOrg;
	private static GameObject m_InEffect00Org;	
	private GameObject m_SeBody;	// SE保管object
	public Animator			m_Anim;
	public Rebirth1.Chase.cChaseEnemy032	m_Enemy;
}
