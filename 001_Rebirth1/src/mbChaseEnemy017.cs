/*
 * Runs one enemy's behaviour as coroutines on top of a separate enemy logic object. Start reads
 * lane and collision scales from the map, starts the attack coroutine for the enemy kind, and
 * attaches a sound object to the animator's audio component. Each frame, Update turns the 2D
 * collision object's position into lane units in m_X and m_Z, and the attack loop reads these to
 * decide when to stop, turn or leave. ActionAttack1 advances, sweeps side to side, may spin with a
 * damaging effect, then retreats and marks the enemy for removal. Effect and sound prefabs are
 * static, loaded once by preload and shared by every instance until unload clears them.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy017 : MonoBehaviour {

	/// <summary>
	/// Folder prefix; preload appends the effect prefab file name to it.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne006_001/";

	// 攻撃１デバッグ時パラメータ
	public float ATK01_POS_X0    =   0f;
	/// <summary>
	/// Holds the Collision2D, Move2D, HP and freeze counters that every coroutine here reads or
	/// drives.
	/// </summary>
	public Rebirth1.Chase.cChaseEnemy017 m_Enemy;
	public cMakeMap						 m_MakeMap;

	/// <summary>
	/// Divisors from the map that turn world positions into lane units; for example, with a lane
	/// size of 2 and a collision x of 4, m_X becomes 2.
	/// </summary>
	private float						m_ScaleX;
	private float						m_ScaleZ;
	public  float 						m_X = 0;
	public  float 						m_Y = 0;
	public  float 						m_Z = 0;
	public  Animator					m_Anim;

	/// <summary>
	/// Shared by all instances, so the prefabs load only once.
	/// </summary>
	private static bool					m_Loaded	= false;
	private static GameObject			m_RollingAttack_00Org;		// こんぽーねんと
	private static GameObject			m_SeObjOrg;		// こんぽーねんと
	/// <summary>
	/// Set in Start only when the sound prefab exists; PlayAudio does nothing while this is null.
	/// </summary>
	private GameObject					m_SeBody = null;		// se音カスケード用、ボディー
	public  string STATE_DEATH_RIGHT = "death_right";
	public  string STATE_DEATH_LEFT = "death_left";
	public  string STATE_DAMAGE_RIGHT = "damage_right";
	public  string STATE_DAMAGE_LEFT = "damage_left";
	public string STATE_DAMAGE_RR = "Damage_Right_Right";
	public string STATE_DAMAGE_LL = "Damage_Left_Left";
	public string STATE_DAMAGE_RB = "Damage_Right_Back";
	public string STATE_DAMAGE_LB = "Damage_Left_Back";
	public  string STATE_ATTACK001_RIGHT = "attack001_right";
	public  string STATE_ATTACK001_LEFT = "attack001_left";
	public  string STATE_ATTACK002_RIGHT = "attack002_right";
	public  string STATE_ATTACK002_LEFT = "attack002_left";
	public  string STATE_RIGHT_ROTATION = "right_rotation";
	public  string STATE_RIGHT_ROTATION_SW = "right_rotation_switch";
	public  string STATE_LEFT_ROTATION = "left_rotation";
	public  string STATE_LEFT_ROTATION_SW = "left_rotation_switch";
	public  string STATE_ATTACK003 = "Attack003";
	public string STATE_DAMAGE_RIGHT1 = "Damage_Right";
	public string STATE_DAMAGE_LEFT1 = "Damage_Left";

	// SE再生するために使う定数
	private static string SE_NAME = "en_017001";
	public string SE_MOTOR_LOOP = "se_chase_slasher_motor_loop";
	public string SE_SPIN_ARM_LOOP = "se_chase_slasher_spin_arm_loop";
	public string SE_DEAD = "se_dead";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	public float WALL_ATTACK_RADIUS = 0.3f;				// 壁ぶつかり半径
	public float WALL_ATTACK_LIMIT  = 5f; 				// 壁ぶつかり限界値
	public float LOCKOFF_POS_Z      = 15f;
	public float ATK01_POS_Z0       = -5f;
	public float ATK01_POS_Z1       = 30f;
	public float ATK01_POS_Y        =  0.1f;	// 攻撃１らっこん用Y位置
	public float ATK01_POS_ZE       =   10f;
	public float ATK01_DIRECTION    =    1f;	// 第2モーションの方向
	public float ATK01_WAIT1        =  2f;	// 攻撃１ウエイト
	public float ATK01_WAIT2        =  2f;	// 攻撃１ウエイト
	public float ATK01_WAIT3        =  2f;	// 攻撃１ウエイト
	public float ATK01_WAIT4        =  1f;	// 攻撃１ウエイト
	public float ATK01_SPEED1       =  2f;	// 攻撃１１移動スピード
	public float ATK01_SPEED2       =  2f;	// 攻撃１２移動スピード
	public float ATK01_DECELERATION = 10f;	// 攻撃１減速値
	public float DEAD_SPEED         =  1f;	// 死亡時移動速度
	public float DEAD_MOVE_SPD      = -0.4f;	// 死亡時の下に降りてくスピード
	public float ATK03_POS_Z0       =  -5f;	// 攻撃３Zポジ
	public float ATK03_MOVE_SPD1    =  0.6f;
	public float ATK03_MOVE_SPD2    =  0.6f;
	public float ATK03_POS_ZA       =  20f;
	public float ATK03_MOVE_SPDX    =  0.4f;
	public float ATK04_POS_Z0       =  -5f;	// 攻撃4Zポジ
	public float POS_Z_LIMIT        = -10f;	// 死亡時のいなくなるポジションZ

	/// <summary>
	/// Reads the live collision position instead of the m_X value cached in Update.
	/// </summary>
	float Collision2DX {
		get { return m_Enemy.Collision2D.transform.position.x / m_ScaleX; }
	}
	float Collision2DZ {
		get { return m_Enemy.Collision2D.transform.position.y / m_ScaleZ; }
	}
	/// <summary>
	/// Inverse of the conversion in Update: puts the collision object back at the cached lane
	/// coordinates.
	/// </summary>
	void ResetCollision2D() {
		m_Enemy.Collision2D.transform.position = new Vector3(m_X*m_ScaleX, m_Z*m_ScaleZ, 0);
	}

	/// <summary>
	/// Later calls do nothing until unload resets the flag.
	/// </summary>
	public static void preload() {
		if (m_Loaded == false) {
			m_RollingAttack_00Org = Rebirth1.Sys.cResources.Load(mbChaseEnemy017.EFFPATH + "Eff_ne006_001_RollingAttack_00.prefab", typeof(GameObject)) as GameObject;
			m_SeObjOrg        = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
	}
	public static void unload() {
		m_RollingAttack_00Org = null;
		m_SeObjOrg        = null;
		m_Loaded = false;
	}


	/// <summary>
	/// Holds the enemy still for about one second, setting a zero direction each frame, then sets
	/// the kill state.
	/// </summary>
	IEnumerator ActionDead() {
		m_Enemy.Move2D.m_UseTarget = false;
		float time = 1f;
		while (time > 0) {
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection(0, 0);
			yield return 0;
		}
		m_Enemy.Move2D.SetDirection(0, 0);
		m_Enemy.m_Eai = cChaseEnemy017.eEAI.EAI_KILL;
		yield return 0;
	}
	/// <summary>
	/// Waits while either counter is positive. It always yields at least one frame, so a caller's
	/// loop advances one frame per pass even when not frozen, and frozen frames never reduce the
	/// caller's timer.
	/// </summary>
	IEnumerator CheckFreeze() {
		if (m_Enemy.FreezeCount > 0 ||
			m_Enemy.SuctionCount > 0) {
			while (
				m_Enemy.FreezeCount > 0 ||
				m_Enemy.SuctionCount > 0) {
				yield return 0;
			}
		}
		yield return 0;
	}
	IEnumerator CheckWallAttack() {
		if (m_Enemy.m_WallAttacked) {
			while (m_Enemy.m_WallAttacked) {
				yield return 0;
			}
		}
		yield return 0;
	}
	/// <summary>
	/// The attack runs in four phases: advance, side sweep, optional spin, and retreat. A zero-HP
	/// check at several points diverts to ActionDead.
	/// </summary>
	IEnumerator ActionAttack1() {
		cChaseAttackInfo cai;
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D(true);
		if (m_Enemy.CurrentHP == 0) {
			yield return StartCoroutine(ActionDead());
			yield break;
		}
		yield return 0;
		float time = ATK01_WAIT1;
		float x = m_X;
		float z = m_Z;
		float curTime = 0;
		// The advance ends after ATK01_WAIT1 seconds or once m_Z is within 1 of ATK01_POS_Z1; with
		// the defaults, at z 29.
		while (time > 0 && m_Z<ATK01_POS_Z1-1) {
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy(x, ATK01_POS_Z1, 0.1f, ATK01_SPEED1);
			if (m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}


		//側面移動実行
		time = ATK01_WAIT2;
		// The magnitude of ATK01_DIRECTION sets the sweep speed and its sign picks the first side.
		float speed2 = Mathf.Abs(ATK01_DIRECTION);
		float x2 = 2;

		// Inside [-2, 2], the sign picks the side (the default of 1 gives 2.1). Left of -2 heads
		// to 2.1, and right of 2 heads to -2.1. Targets lie just past ±2 so the break tests below
		// can fire.
		if (m_X >= -2 && m_X <= 2) {
			x2 = Mathf.Sign(ATK01_DIRECTION) * 2.1f;
		} else if(m_X < -2) {
			x2 = 2.1f;
		} else {
			x2 = -2.1f;
		}
		bool rightSide = x2 > 0;
		bool dirRight = rightSide;

		m_Anim.SetBool(rightSide ? STATE_RIGHT_ROTATION : STATE_LEFT_ROTATION, true);
		// Both damage names point to one rotation-specific state, so a hit plays the reaction for
		// the current spin direction.
		STATE_DAMAGE_RIGHT1=STATE_DAMAGE_LEFT1 = dirRight? STATE_DAMAGE_RR: STATE_DAMAGE_LL;
		while (time > 0 && m_Enemy.CurrentHP > 0)
		{
			//回転
			float time2 = 0.5f;
			// Pauses for half a second before each sweep, and this counts against the overall
			// ATK01_WAIT2 timer.
			while (time2 > 0 && time > 0 && m_Enemy.CurrentHP > 0)
			{
				time2 -= Time.deltaTime;
				time -= Time.deltaTime;
				m_Enemy.Move2D.SetDirection(0,0);
				yield return StartCoroutine(CheckFreeze());
			}
			
			//回転
			while (time > 0 && m_Enemy.CurrentHP > 0)
			{
				// A sweep ends once the enemy passes 2 in its direction of travel.
				if(x2 > 0 && m_X > 2) break;
				if(x2 < 0 && m_X < -2) break;
				m_Enemy.Move2D.SetTargetEnemy(x2, ATK01_POS_Z1, speed2, 0.1f);
				if (m_Enemy.CurrentHP == 0) {
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				time -= Time.deltaTime;
				yield return StartCoroutine(CheckFreeze());
			}
			
			// Running out of time or HP leaves the loop. Otherwise the direction flips and another
			// pause and sweep follow.
			if(time <= 0 || m_Enemy.CurrentHP == 0) break;
			
			
			//回転切り替え
			m_Anim.SetTrigger(rightSide ? STATE_RIGHT_ROTATION_SW : STATE_LEFT_ROTATION_SW);
			// The trigger above always uses the starting side, while dirRight alternates on each
			// pass.
			dirRight = !dirRight;
			STATE_DAMAGE_RIGHT1=STATE_DAMAGE_LEFT1 = dirRight? STATE_DAMAGE_RR: STATE_DAMAGE_LL;
			
			//逆方向
			x2 = -x2;
		}
		// A non-positive ATK01_WAIT3 skips the spin and only clears the rotation flag.
		if (ATK01_WAIT3 > 0) {
				x = m_X;
				z = m_Z;
			// Freeze and suction are cancelled for the spin and restored after it.
			m_Enemy.FreezeCancel = true;
			m_Enemy.SuctionCancel = true;
			m_Enemy.Move2D.SetTargetEnemy(x, z, 0.1f, 0.1f);
			m_Anim.SetBool(STATE_ATTACK003, true);
			// エフェクト生成１
			GameObject obj = Instantiate(m_RollingAttack_00Org, transform.position, transform.rotation) as GameObject;
			// Parenting keeps the effect on the enemy as it moves.
			obj.transform.parent = transform;

			// Tags the effect's hits with this attack kind and its deceleration value.
			cai = obj.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_017_ATTACK1;
			cai.m_SpeedDeceleration = ATK01_DECELERATION;
			
			time = ATK01_WAIT3;
			while (time > 0 && m_Enemy.CurrentHP > 0) {
				time -= Time.deltaTime;
				m_Enemy.Move2D.SetTargetEnemy(x, z, 0.1f, 0.1f);
				yield return StartCoroutine(CheckWallAttack());
			}
			
			m_Anim.SetBool(STATE_ATTACK003, false);
			//Effect 停止
			Eff_EnemyEffFade[] fades = obj.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach(Eff_EnemyEffFade fade in fades)
			{
				fade.m_EffStop = true;
			}
			// 当りを消す
			Collider[] colliders = obj.GetComponentsInChildren<Collider>();
			foreach(Collider c in colliders)
			{
				c.enabled = false;
			}
			m_Enemy.FreezeCancel = false;
			m_Enemy.SuctionCancel = false;
			time = ATK01_WAIT4;
			while (time > 0 && m_Enemy.CurrentHP > 0) {
				time -= Time.deltaTime;
				m_Enemy.Move2D.SetTargetEnemy(x, z, 0.1f, 0.1f);
				yield return StartCoroutine(CheckWallAttack());
			}
			if (m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
		} else {
			m_Anim.SetBool(rightSide ? STATE_RIGHT_ROTATION : STATE_LEFT_ROTATION, false);
		}
		// The retreat uses backward damage reactions.
		STATE_DAMAGE_RIGHT1 = STATE_DAMAGE_RB;
		STATE_DAMAGE_LEFT1 = STATE_DAMAGE_LB;
		//後ろに下がる
		time = ATK01_WAIT1;
		x = m_X;

		while (time > 0 && m_Enemy.CurrentHP > 0) {
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy(x, ATK01_POS_ZE, 0.1f, ATK01_SPEED1);
			yield return StartCoroutine(CheckFreeze());
		}
		if (m_Enemy.CurrentHP == 0) {
			yield return StartCoroutine(ActionDead());
		}
		// Runs even after ActionDead, which has already set this same state.
		m_Enemy.m_Eai = cChaseEnemy017.eEAI.EAI_KILL;
	}

	/// <summary>
	/// After a 0.2-second delay, starts the motor loop sound and shows the lock-on.
	/// </summary>
	IEnumerator StartAction(){
		yield return new WaitForSeconds(0.2f);
		PlayAudio(SE_MOTOR_LOOP);
		if (m_Enemy!= null) {
			m_Enemy.SetVisibleLockOn(true);
		}
	}
	
	// Use this for initialization
	void Start () {
		m_Anim = (Animator)gameObject.GetComponentInChildren(typeof(Animator));
		// Without a map the scales stay zero and no attack starts.
		if (m_MakeMap != null) {
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			// 今回の敵キャラの種類を調べて、
			// 種類ごとのアクション関数を実行するように書きます
			switch (m_Enemy.m_Kind) {	// 基本形は、攻撃1
			case cChaseItem.eItemKind.ENEMY_017_01:
				StartCoroutine(ActionAttack1());
				break;
			}
		}
		// SE用ゲームオブジェクト作成
		if (m_SeObjOrg != null) {
			GameObject obj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;
			if (m_Anim != null) {
				cChaseAudioClip ac;
				// Reuses an existing audio component before adding one.
				ac = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if (ac == null) {
					ac = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if (ac != null) {
					ac.m_ReferAudioObj = obj;
				}
				m_SeBody = m_Anim.gameObject;
			}
			
			StartCoroutine(StartAction());
		}
	}
	
	// Update is called once per frame
	void Update ()
	{
		// Skips the conversion when there is no map, since the scales would be zero.
		if (m_MakeMap == null) return;
		// 右に向かえば＋、左に向かえばマイナスじゃ
		Vector3 v = m_Enemy.Collision2D.transform.position;
		m_X = v.x / m_ScaleX;
		m_Z = v.y / m_ScaleZ;
	}
	/// <summary>
	/// Plays through the audio component on m_SeBody, and is silent when either is missing.
	/// </summary>
	public void PlayAudio(string str,GameObject targetObj=null) {
		if (m_SeBody != null) {
			cChaseAudioClip Se = m_SeBody.GetComponent<cChaseAudioClip>();
			if (Se != null) {
				Se.PlayAudioTarget(str, targetObj, false);
			}
		}
	}
}
