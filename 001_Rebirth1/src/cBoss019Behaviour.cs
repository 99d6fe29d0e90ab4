/*
 * Drives a chase boss that rides a bike. The rider and the bike each have their own Animator, and
 * every animation parameter is sent to both so they stay in step. On damage it reports the new HP
 * to the race view, then either plays a hurt pose facing the player's side or, when the HP result
 * is zero, plays a death pose, disables every child collider and records the Z position that the
 * dead action keeps steering toward. The attack coroutines move to a set Z, spawn a magic-circle
 * effect and hold X and Z fixed while waiting; attack A also spawns three held bullets and
 * releases them one by one. preload must run before any attack, because the attacks instantiate
 * the effect it loads.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Chase;

public class cBoss019Behaviour : cBossBehaviour {
	/// <summary>
	/// Indexed by eACID values cast to int, so the array needs at least five clips in that order.
	/// </summary>
	public AudioClip[] m_AudioClip;

	public enum eACID {
		BOSS_MAGIC_CAST 	= 0,
		MAGIC_ICE_BULLET	= 1,
		MAGIC_LIGHTNING_LOOP= 2,	// 遠雷 loop
		ENEMY_BIKE_RUN 		= 3,
		SWORD_HIT 			= 4,		// 剣　ヒット
	};

	private GameObject 	m_ControlObject;

	public string FRONT_TIRE    = "front_tire";
	public string REAR_TIRE     = "rear_tire";
	public string BIKE_BODY_NAME= "bi_002_004_body";

	public string STATE_ATTACK01= "Attack01";

	public string STATE_DAMAGE_L= "damage_left";
	public string STATE_DAMAGE_R= "damage_right";
	public string STATE_DEATH_L	= "Death_Left";
	public string STATE_DEATH_R	= "Death_Right";

	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT  = 5.0f;

	/// <summary>
	/// Z captured at the moment of death; ActionTypeDead keeps moving toward it.
	/// </summary>
	private float m_LastZ;

	public float ATK_A_POS_Z = 55f;

	public float ATK_B_POS_Z = 55f;

	/// <summary>
	/// Offsets of attack A's three bullets from the boss position: one high in the middle and two
	/// lower on either side.
	/// </summary>
	private Vector3[] bulletPos = new Vector3[] {
		new Vector3(   0f, 6f, 	0f),
		new Vector3(-1.0f, 4f, 	0f),
		new Vector3( 1.0f, 4f, 	0f),
	};

	/// <summary>
	/// Bike Animator, found in Start among child cPlayerBehaviour objects that are not human;
	/// m_Anim holds the rider's Animator.
	/// </summary>
	private Animator				m_BikeAnim;
	
	public cBoss019Behaviour() {
	}

	/// <summary>
	/// Static, so the effect prefab is loaded once for all instances until unload clears it.
	/// </summary>
	private static bool m_Loaded = false;

    /// <summary>
    /// Sets the trigger on both animators, so Start must have assigned both first.
    /// </summary>
    private void SetAnimTrigger(string name) {
        m_Anim.SetTrigger(name);
        m_BikeAnim.SetTrigger(name);
    }

    private void SetAnimBool(string name, bool val) {
        m_Anim.SetBool(name, val);
        m_BikeAnim.SetBool(name, val);
    }

    private void SetAnimFloat(string name, float val) {
        m_Anim.SetFloat(name, val);
        m_BikeAnim.SetFloat(name, val);
    }

    private static GameObject            m_Eff_Aria_Demo_00Org = null;

    public override void ExecDamage(long damageValue,int flag) {
		long	wCur = 0;
		// ExecDamage1st fills wCur, which is passed to the base ExecDamage at the end; a zero
		// result selects the death branch.
		long	wResult = ExecDamage1st(damageValue, ref wCur);
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);

		// Zero or negative damage changes no animation, but the base call still runs.
		if (damageValue <= 0) {
			// ノーダメージ
		}
		else if (0 == wResult) {
			if (flag == 0) {
				cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false, false);
			}
			// The death side is chosen by the boss's own X: a negative X plays the left death
			// state.
			SetAnimTrigger((m_X < 0) ? STATE_DEATH_L : STATE_DEATH_R);

			// Colliderを無効にする
			cChaseCollision[] fColArray = GetComponentsInChildren<cChaseCollision>();
			// Clearing the lock-on flags and disabling the colliders stops the dead boss from
			// being targeted or hit again.
			foreach(cChaseCollision fCol in fColArray)
			{
				fCol.m_LockOn = false;
				fCol.m_LockOnNext = false;
				Collider fv_collier = fCol.gameObject.GetComponent<Collider>();
				if(fv_collier)
				{
					fv_collier.enabled = false;
				}
			}

			m_LastZ = m_Z;
			// Movement stops before the dead action is queued and run.
			ChaseEnemy.Move2D.SetDirection(0, 0);
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		}
		else {
			if (flag == 0) {
				cChaseSe.PlayAtObj(m_ControlObject, m_AudioClip[(int)eACID.SWORD_HIT], false, false);
			}
			// If the player is to the left of the boss, damage_right plays; otherwise damage_left.
			if (m_MakeMap.GetPlayerX() < m_X) {
				SetAnimBool(STATE_DAMAGE_R, true);
			}
			else {
				SetAnimBool(STATE_DAMAGE_L, true);
			}
			
	    	ChaseEnemy.Move2D.SetDirection(0, 0);
		}
		
		// 基底クラス
		base.ExecDamage(wCur, flag);
	}

    public override void preload() {
		if (!m_Loaded) {
	        m_Eff_Aria_Demo_00Org  = cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject;

			m_Loaded = true;
		}

		// The bullet preloads run on every call, outside the m_Loaded guard.
		cChaseBullet0011.preload();
		cChaseBullet0012.preload();
	}

	public static  void unload() {
		m_Eff_Aria_Demo_00Org  = null;

		m_Loaded = false;

		cChaseBullet0011.unload();
		cChaseBullet0012.unload();
	}

    public override void Start() {
		// 初期化処理
		if (m_MakeMap == null) {
			return;
		}
		cPlayerBehaviour[] enableList = base.gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach(cPlayerBehaviour enableObj in enableList) {
			if (enableObj.m_IsHuman) {
				m_Anim = enableObj.gameObject.GetComponent<Animator>();
			} else {
				m_BikeAnim = enableObj.gameObject.GetComponent<Animator>();
			}
		}

		preload();
		
		m_XMax 			= 2.0f;
		m_XSpeed 		= 2.0f;

		m_ActionRunning = false;				// ACTIONをしているか
		m_BodyRadius = (0.0f);
		base.Start();
		// Read after base.Start; damage sounds play on this object.
		m_ControlObject 	   = m_MakeMap.GetBoss().GetControlObject();
		IllSize = 1;
    }

/////
	protected override IEnumerator ActionTypeAtkA() {
		m_ActionRunning = true;
		m_Action		= eAction.ACTION_ATTACK_A;

		// Collision stays off for the whole attack and is only restored at the end.
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ(ATK_A_POS_Z, 1.0f));

		// 魔法陣
		GameObject obj = Instantiate(m_Eff_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;

		cChaseSe.PlayAtObj(gameObject, m_AudioClip[(int)eACID.BOSS_MAGIC_CAST], false, false);

		SetAnimTrigger(STATE_ATTACK01);

		// 少し待機
		float fTime = 0.5f;
		// Position at cast time; each wait loop rewrites m_X and m_Z with it every frame so the
		// boss stays in place.
		float wX = m_X;
		float wZ = m_Z;
		while(fTime > 0.0f)
        {
            fTime -= Time.deltaTime;
			m_X = wX;
			m_Z = wZ;		
			ResetCollision2D();
			yield return 0;
        }

		// ３個でる
		cChaseBullet0011[] bullet = new cChaseBullet0011[3];
		for (int i = 0; i < 3; ++i) {
		    // If EntryDirect returns null, that slot stays null and the release loop skips it.
		    cChaseBullet0011 enemy = new cChaseBullet0011(m_MakeMap.gameObject);
			if (enemy != null) {
				GameObject subobj = enemy.EntryDirect(m_MakeMap.gameObject.transform,
											m_X + bulletPos[i].x, bulletPos[i].y, m_MakeMap.GetBossZ() + m_Z + bulletPos[i].z, 0.0f);
				if(subobj == null)
				{
					enemy = null;
				}
				else
				{
					m_MakeMap.AddBullets(enemy);
					bullet[i] = enemy;
					// Held bullets wait until the release loop below frees them.
					enemy.m_Wait = true;
				}
			}
		}

		// 少し待機
		fTime = 1.5f;
		while(fTime > 0.0f)
        {
            fTime -= Time.deltaTime;
			m_X = wX;
			m_Z = wZ;		
			ResetCollision2D();
			yield return 0;
        }

		// Releases one bullet every 0.5 seconds with a cast sound, so the three leave over about
		// 1.5 seconds.
		for (int i = 0; i < 3; ++i) {
			// Attack
			if (bullet[i] != null) bullet[i].m_Wait = false;

			cChaseSe.PlayAtObj(gameObject, m_AudioClip[(int)eACID.MAGIC_ICE_BULLET], false, false);

			// 少し待機
			fTime = 0.5f;
			while(fTime > 0.0f)
	        {
	            fTime -= Time.deltaTime;
				m_X = wX;
				m_Z = wZ;		
				ResetCollision2D();
				yield return 0;
	        }
		}
		
		// Collisionを復活
		SetNotCollision2D(false);

		// Returns to random choice only if no other action was queued during the attack.
		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}

	/// <summary>
	/// Same cast as attack A, but with a one second hold and no bullets.
	/// </summary>
	protected override IEnumerator ActionTypeAtkB() {
		m_ActionRunning = true;
		m_Action		= eAction.ACTION_ATTACK_B;

		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ(ATK_B_POS_Z, 1.0f));

		// 魔法陣
		GameObject obj = Instantiate(m_Eff_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;

		cChaseSe.PlayAtObj(gameObject, m_AudioClip[(int)eACID.BOSS_MAGIC_CAST], false, false);
		
		SetAnimTrigger(STATE_ATTACK01);

		// 少し待機
		float fTime;
		fTime = 1.0f;
		float wX = m_X;
		float wZ = m_Z;
		while(fTime > 0.0f)
        {
            fTime -= Time.deltaTime;
			m_X = wX;
			m_Z = wZ;		
			ResetCollision2D();
			yield return 0;
        }

		// Collisionを復活
		SetNotCollision2D(false);

		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}
/////
	protected override IEnumerator ActionTypeDead() {
		Logger.info("=========== Action Dead");
		m_ActionRunning = true;
		m_Action		= eAction.ACTION_DEAD;

		MoveZ(m_LastZ, 0.5f);
		yield return 0;

		if ((m_FadeInL_00Org != null) && (m_ControlObject != null)) {
			GameObject obj = Instantiate(m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj.transform.parent = m_ControlObject.transform;
		}

		// For about ten seconds the boss keeps moving toward the Z recorded at death before the
		// action ends.
		float fTime = 10.0f;
		while(fTime > 0.0f)
		{
			fTime -= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}

		if (m_NextAction == m_Action) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}
/////
}
