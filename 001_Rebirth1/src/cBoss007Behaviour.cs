/*
 * Drives a chase-stage boss through four timed attacks, a death sequence, a restart and continuous
 * turning toward the player. Each attack coroutine waits, moves to a z offset, starts an
 * animation, then loops frame by frame. In each frame a matching Check method fires effects,
 * bullets, sounds and tutorial guides once, when an accumulated timer crosses each threshold.
 * Effect prefabs live in static fields shared by all instances, loaded once under the m_Loaded
 * guard and cleared by unload. ExecDamage switches to the death action when HP reaches zero.
 * Update turns the control object toward the player, scaled by m_AimRate, which a restart drops to
 * zero and ramps back up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Rebirth1.Chase;
using Rebirth1.GM;

using Rebirth1.Sys;

public class cBoss007Behaviour : cBossBehaviour
{
	public float		WALL_ATTACK_LIMIT;
	public float		WALL_ATTACK_RADIUS = 1.0f;
	public string		STATE_ATTACK001 = "Attack001";
	public string		STATE_ATTACK002 = "Attack002";
	public string		STATE_ATTACK003 = "Attack003";
	public string		STATE_ATTACK004 = "Attack004";
	public string		STATE_ATTACK005 = "Attack005";

	/// <summary>
	/// Trigger used in place of STATE_ATTACK003 when atkB_side is 1, which is the same run that
	/// spawns the left-side laser.
	/// </summary>
	public string		STATE_ATTACK003M = "Attack006";

	public string		STATE_LOOP_OFF	= "Loop_Off";

	public float ACTION_WAIT = 0.5f;

	/// <summary>
	/// Folder prefix joined with each effect prefab file name in preload.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type001/";
	/// <summary>
	/// Attack A timings are in seconds from the start of its attack loop. Events fire only if their
	/// threshold falls within ATK_A_WAIT1 + ATK_A_WAIT2, because CheckAtkA runs only inside those
	/// two loops.
	/// </summary>
	public float		ATK_A_KEY_WAIT = 0.4f;
	public float		ATK_A_WAIT1	= 2f;
	public float		ATK_A_WAIT2	= 2f;
	public float		ATK_A_EF_SCALE	= 1;
	public float		ATK_A_EF_WAIT	= 1f;
	public float		ATK_A_EF2_WAIT	= 1f;
	/// <summary>
	/// Distance ahead of the player offset at which the boss is pinned during attack A.
	/// </summary>
	public float		ATK_A_POS_Z = 70;
	public float		ATK_A_TUTORIAL = 1;

	/// <summary>
	/// CheckAtkB runs only during the ATK_B_WAIT1 loop, so a B threshold fires only if it is at or
	/// below that span.
	/// </summary>
	public float		ATK_B_KEY_WAIT = 0.4f;
	public float		ATK_B_WAIT1	= 1f;
	public float		ATK_B_FIRE_INTERVAL	= 0.5f;
	public float		ATK_B_EF_SCALE	= 1;
	public float		ATK_B_EF_WAIT	= 1.2f;
	public float		ATK_B_EF_END	= 3.2f;
	public float		ATK_B_EF2_WAIT	= 1.2f;
	public float		ATK_B_EF2_END	= 3.2f;
	public float		ATK_B_POS_Z = 60;
	public float		ATK_B_TUTORIAL = 1;

	// 近距離ATK
	public float		ATK_NA_KEY_WAIT = 0.4f;
	/// <summary>
	/// Near attack A phases, in order: ease forward (WAIT1), hold (WAIT1W), rise (WAIT2), hold
	/// (WAIT2W), descend (WAIT3), hold (WAIT3W).
	/// </summary>
	public float		ATK_NA_WAIT1	= 0.9f;
	public float		ATK_NA_WAIT1W	= 0.1f;
	public float		ATK_NA_WAIT2	= 5f;
	/// <summary>
	/// Peak m_Y, reached at the end of the WAIT2 rise and brought back to 0 over WAIT3.
	/// </summary>
	public float		ATK_NA_Y2		= 1f;
	public float		ATK_NA_WAIT2W	= 5f;
	public float		ATK_NA_WAIT3	= 5f;
	public float		ATK_NA_WAIT3W	= 5f;
	/// <summary>
	/// Z1 is where the boss moves before the attack starts. Z2 is the player-relative distance it
	/// eases to during WAIT1.
	/// </summary>
	public float		ATK_NA_POS_Z1 = 30;
	public float		ATK_NA_POS_Z2 = 60;
	public float		ATK_NA_EF1_WAIT	= 1f;
	public float		ATK_NA_EF2_WAIT	= 1f;
	/// <summary>
	/// Lateral x of the pillar bullet. It is negated when m_NAside is 0.
	/// </summary>
	public float		ATK_NA_EF2_OFS	= 1f;
	public float		ATK_NA_SE3_WAIT	= 1f;
	public float		ATK_NA_TUTORIAL = 1;

	public float		ATK_NB_KEY_WAIT = 0.4f;
	/// <summary>
	/// Near attack B phases: ease to POS_Z2 (WAIT1), hold (WAIT1W), then ease back toward the
	/// pre-attack offset (WAIT2).
	/// </summary>
	public float		ATK_NB_WAIT1	= 0.9f;
	public float		ATK_NB_WAIT1W	= 0.1f;
	public float		ATK_NB_WAIT2	= 0.1f;
	public float		ATK_NB_POS_Z1 = 30;
	public float		ATK_NB_POS_Z2 = 60;
	public float		ATK_NB_EF_WAIT	= 1f;
	public float		ATK_NB_TUTORIAL = 1;

	public string		SE_FIREWALL_LOOP = "se_chase_risky_firewall_loop";
	public string		SE_FLY_LOOP = "se_chase_risky_fly_loop";
	public string		SE_LASER_LOOP = "se_chase_risky_laser_loop";
	public string		SE_BOMB_EXPLOSION = "se_chase_bomb_explosion";
	public string		SE_PILLAR = "se_chase_risky_pillar";
	public string		SE_SWORD_HIT = "se_sword_hit_02";

	/// <summary>
	/// Prefab originals shared by every instance. preload fills them and unload nulls them.
	/// </summary>
	static GameObject	m_FireLaser_00Org;
	static GameObject	m_FireLaser_01LOrg;
	static GameObject	m_FireLaser_01ROrg;
	static GameObject	m_NearEnemyBall_00Org;
	static GameObject	m_FireWall_01Org;
	static GameObject	m_WarmingUp_00Org;

	/// <summary>
	/// Parent for most spawned effects and the transform rotated by the aiming code. It is fetched
	/// from the map in Start, so it stays null when there is no map.
	/// </summary>
	private GameObject		m_ControlObject;

	/// <summary>
	/// Z offset captured at the moment of death, which ActionTypeDead keeps moving toward.
	/// </summary>
	private float		m_LastZ;

	/// <summary>
	/// Guards the one-time load of the static effect prefabs and bullet assets. unload resets it so
	/// that the next preload reloads them.
	/// </summary>
	static bool			m_Loaded;
	static GameObject m_GrandFire_Loop_00Org;
	/// <summary>
	/// Loaded on every preload call, outside the m_Loaded guard.
	/// </summary>
	static	GameObject	m_SeObjOrg;

	// 攻撃
	private string	STATE_ATTACK101 = "close_attack001";
	
	// 死亡
	public string		STATE_DEATH = "death";
	/// <summary>
	/// Copied into TR_RESTART_ENEMY in Start.
	/// </summary>
	public string		STATE_RESTART = "chase_restart_enemy";

	public string		STATE_DAMAGE = "damage";

	/// <summary>
	/// Seconds Update waits after Start before the first aim update.
	/// </summary>
	public float AIM_WAIT					= 0.5f;

	/// <summary>
	/// Last applied yaw in degrees, kept within [-180, 180]. It is the reference point for the
	/// shortest-turn unwrapping in aimForCloudDirection.
	/// </summary>
	private float		m_LastYDeg = -180;
	/// <summary>
	/// Multiplier in 0..1 on the aim lerp. At 0 or below the rotation freezes. Restart sets it to 0
	/// and ActionAimOn ramps it back to 1.
	/// </summary>
	private float		m_AimRate = 1;
	private float		m_AimWait;

	/// <summary>
	/// Seconds over which ActionAimOn ramps m_AimRate from 0 to 1 after a restart.
	/// </summary>
	public float ATK_RS_AIMON_TIME = 3.0f;

	#region Damage
	/// <summary>
	/// ExecDamage1st applies the hit, returns the remaining HP and writes the pre-hit HP into
	/// oldHp. That old HP, not damageValue, is what the base ExecDamage receives. A non-positive
	/// damageValue counts as absorbed: the HP bar refreshes but no sound, animation or stop
	/// happens.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long	oldHp = 0;
		long remain = ExecDamage1st(damageValue, ref oldHp);

		// The HP bar is refreshed before branching, so it updates even for absorbed hits.
		m_MakeMap.raceView.SetEnemyHp(Rebirth1.GM.cBattleParam.instance.enemy.hp, Rebirth1.GM.cBattleParam.instance.enemy.hpMax);

		if (damageValue <= 0)
		{
			// 攻撃吸収
		}
		else if (remain == 0)
		{
			// flag 0 is the only case that plays the sword-hit sound.
			if (flag==0)
			{
				PlayAudio(SE_SWORD_HIT);
			}
		    // ダメージアニメ設定
		    m_Anim.SetBool(STATE_DEATH, true);
			// Every child collision loses lock-on and has its collider disabled, so the dying boss
			// can no longer be targeted or hit.
			cChaseCollision[] cc = GetComponentsInChildren<cChaseCollision>();
			foreach (var c in cc)
			{
				c.m_LockOn = false;
				c.m_LockOnNext = false;
				Collider col = c.gameObject.GetComponent<Collider>();
				if (col)
				{
					col.enabled = false;
				}
			}
			m_LastZ = m_Z;
			Move2D.SetDirection(0, 0);

			// ACTION_DEAD is set before ExecDead so that the ActionDeadCheck polls in any running
			// attack coroutine see it and break out.
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		}
        else
        {

			if (flag==0)
			{
				PlayAudio(SE_SWORD_HIT);
			}
		    // ダメージアニメ設定
		    if (IsActionMove())
		    {
		        // The damage animation plays only while the boss is moving, so hits taken
		        // mid-attack do not interrupt the attack animation.
		        m_Anim.SetBool(STATE_DAMAGE, true);
		    }
			Move2D.SetDirection(0, 0);
        }

        base.ExecDamage(oldHp, flag);
	}
	#endregion

	#region preload
	public override void preload()
	{
		// Without a map nothing is loaded, and the later null checks on the prefabs skip their
		// effects.
		if (m_MakeMap == null)
			return;

		m_SeObjOrg   = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/SE/bo_004001.prefab", typeof(GameObject)) as GameObject;

		if (!m_Loaded)
		{
			m_GrandFire_Loop_00Org	= Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type001_GrandFire_Loop_00.prefab", typeof(GameObject)) as GameObject;
			m_FireLaser_00Org		= Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type001_FireLaser_00.prefab", typeof(GameObject)) as GameObject;
			m_FireLaser_01LOrg		= Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type001_FireLaser_01_L.prefab", typeof(GameObject)) as GameObject;
			m_FireLaser_01ROrg		= Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type001_FireLaser_01_R.prefab", typeof(GameObject)) as GameObject;
			m_NearEnemyBall_00Org	= Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type001_NearEnemyBall_00.prefab", typeof(GameObject)) as GameObject;
			m_FireWall_01Org		= Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type001_FireWall_01.prefab", typeof(GameObject)) as GameObject;
			m_WarmingUp_00Org		= Rebirth1.Sys.cResources.Load(EFFPATH + "Eff_Boss004_Type001_WarmingUp_00.prefab", typeof(GameObject)) as GameObject;

			// The bullet classes load their own assets within the same guarded block, so their
			// lifetime matches the static prefabs.
			cChaseBullet0071.preload();
			cChaseBullet0072.preload();
			cChaseBullet0073.preload();

			m_Loaded = true;
		}
	}
	/// <summary>
	/// Clears the shared prefab references and bullet assets for all instances. Effect spawns that
	/// null-check their prefab then skip until preload runs again.
	/// </summary>
	public static void unload()
	{
		m_GrandFire_Loop_00Org	= null;
		m_FireLaser_00Org	= null;
		m_FireLaser_01LOrg	= null;
		m_FireLaser_01ROrg	= null;
		m_NearEnemyBall_00Org	= null;
		m_FireWall_01Org	= null;
		m_WarmingUp_00Org	= null;
		m_SeObjOrg = null;
		cChaseBullet0071.unload();
		cChaseBullet0072.unload();
		cChaseBullet0073.unload();

		m_Loaded = false;
	}

	#endregion

	public override void Start()
	{
		// preload must run before base.Start and before any attack, since every effect spawn reads
		// the static prefabs.
		preload();

		m_XMax = 2.0f;
		m_XSpeed = 2.0f;

		m_ActionRunning = false;

		// The Animator is fetched before base.Start, as is TR_RESTART_ENEMY below, so both are
		// already set when base.Start runs.
		m_Anim = GetComponentInChildren<Animator>();

		TR_RESTART_ENEMY = STATE_RESTART;

		// ボス開始SE再生
		base.Start();

		if (m_MakeMap != null)
		{
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}

		// ボスSE開始
		if (m_SeObjOrg != null)
		{
			// The sound object is spawned at the boss's pose as a sibling under the same parent.
			// The cChaseAudioClip on m_SeBody is pointed at it.
			GameObject seObj = UnityEngine.Object.Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			seObj.transform.parent = gameObject.transform.parent;
			cChaseAudioClip cs = m_SeBody.GetComponent<cChaseAudioClip>();
			if (cs != null)
            {
				cs.m_ReferAudioObj = seObj;
            }
			PlayAudio(SE_FLY_LOOP);
		}

		m_LastYDeg = -180.0f;
		m_AimRate = 1;
		// Arms the Update countdown so that aiming starts AIM_WAIT seconds after Start.
		m_AimWait = AIM_WAIT;

		IllSize = 2;
	}

	#region CheckAtkA
	/// <summary>
	/// Each event is edge-triggered: it fires in the one frame where curTime goes from below its
	/// threshold to at or above it. With 0.3 s frames and ATK_A_EF_WAIT = 1, it fires on the step
	/// from 0.9 to 1.2 and not again. A threshold of 0 never fires, since curTime starts at 0.
	/// </summary>
	void CheckAtkA(ref float curTime, float deltaTime)
	{
		float	newTime;
		newTime = curTime + deltaTime;
		if (curTime < ATK_A_TUTORIAL && newTime >= ATK_A_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}

		if (curTime < ATK_A_EF_WAIT && newTime >= ATK_A_EF_WAIT)
		{
			cChaseBullet0071	    cb = new cChaseBullet0071(m_MakeMap.gameObject);
		    if (cb != null)
		    {
				// The bullet is spawned at the boss's x, at ground height 0, and at world z equal
				// to the boss base z plus its offset m_Z.
				GameObject obj = cb.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0, m_MakeMap.GetBossZ()+ m_Z);

				if (obj == null)
                {
					cb = null;
                }
				else
                {
                    // The attack info tags the bullet with its stage-parameter kind and its
                    // deceleration value from the stage parameters.
                    cChaseAttackInfo cca = obj.AddComponent<cChaseAttackInfo>();
                    cca.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
					cca.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A );

					PlayAudio(SE_FIREWALL_LOOP, obj);

                    m_MakeMap.AddBullets(cb);
                }
		    }
		}

		if (curTime < ATK_A_EF2_WAIT && newTime >= ATK_A_EF2_WAIT && m_FireWall_01Org != null)
		{
			// Parenting to the control object keeps the firewall moving and turning with the boss.
			GameObject fireWall = UnityEngine.Object.Instantiate( m_FireWall_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;

			fireWall.transform.parent = m_ControlObject.transform;
		}

		curTime = newTime;
	}
	#endregion

	#region ActionTypeAtkA
	/// <summary>
	/// Sequence: wait, move to ATK_A_POS_Z, start the animation, then run two timed loops. Each
	/// frame the loops advance CheckAtkA and pin the boss at a fixed distance from the player,
	/// until the time runs out or death is detected.
	/// </summary>
	protected override IEnumerator ActionTypeAtkA()
	{
	    m_ActionRunning = true;
	    m_Action = eAction.ACTION_ATTACK_A;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		// Set for the whole attack and cleared only when the attack ends normally.
		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ0( ATK_A_POS_Z, 1 ));

		m_Anim.SetBool(STATE_ATTACK001, true);

		atkATime = 0;

		atkAphase = 0;

		// attack_action
		{
			float	oldX = m_X;
			float	oldZ = m_Z;
			float	curtime = 0;
			float	time1;

			// ATK_A_WAIT1
			time1 = ATK_A_WAIT1;
			while (time1>0)
			{
				time1 -= Time.deltaTime;

				CheckAtkA(ref curtime, Time.deltaTime);

				m_X = oldX;
				// m_Z is relative to the boss base z. For example, with a player offset of 10,
				// ATK_A_POS_Z of 70 and a boss z of 50, m_Z becomes 30.
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			// ATK_A_WAIT2
			time1 = ATK_A_WAIT2;
			while (time1>0)
			{
				time1 -= Time.deltaTime;

				CheckAtkA(ref curtime, Time.deltaTime);

				m_X = oldX;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
		}

		// Fall back to a random action only if nothing else picked a next action during the
		// attack.
		if ( m_NextAction == m_Action )
	    {
	        m_NextAction = eAction.ACTION_RANDOM;
	    }
		
		SetNotCollision2D(false);

	    m_ActionRunning = false;
	}
	#endregion

	int		atkAphase;
	float	atkATime;
	GameObject atkAeffect1;
	string	m_oldName;
	int		m_oldLayer;
	#region CheckAtkB
	/// <summary>
	/// Uses the same edge-trigger scheme as CheckAtkA. The main laser sits on the emitter and the
	/// side laser on the control object. The main laser stops emitting at ATK_B_EF_END and is
	/// destroyed one second later so its particles can fade. The side laser is destroyed at
	/// ATK_B_EF2_END.
	/// </summary>
	void CheckAtkB(ref float curTime, float deltaTime)
	{
		float	newTime;
		newTime = curTime + deltaTime;
		if (curTime < ATK_B_TUTORIAL && newTime >= ATK_B_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.SLIDE, m_MakeMap.m_IsTutorial);
		}

		if (curTime < ATK_B_EF_WAIT && newTime >= ATK_B_EF_WAIT && m_FireLaser_00Org != null)
		{
			FireLaser00 = UnityEngine.Object.Instantiate( m_FireLaser_00Org, Vector3.zero, Quaternion.identity ) as GameObject;
			FireLaser00.transform.parent = ChaseEnemy.GetEmitter().transform;
			FireLaser00.transform.localPosition = Vector3.zero;
			FireLaser00.transform.localRotation = Quaternion.identity;
		}

		if (curTime < ATK_B_EF2_WAIT && newTime >= ATK_B_EF2_WAIT && m_FireLaser_01ROrg != null && m_FireLaser_01LOrg != null)
		{
			// Side 0 spawns the right prefab, which matches the STATE_ATTACK003 trigger chosen for
			// the same side.
			FireLaser01 = UnityEngine.Object.Instantiate( atkB_side==0 ? m_FireLaser_01ROrg : m_FireLaser_01LOrg, Vector3.zero, Quaternion.identity ) as GameObject;
			FireLaser01.transform.parent = m_ControlObject.transform;
			FireLaser01.transform.localPosition = Vector3.zero;
			FireLaser01.transform.localRotation = Quaternion.identity;

			// Only the side laser carries attack info.
			cChaseAttackInfo    cca = FireLaser01.AddComponent<cChaseAttackInfo>();
            cca.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			cca.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B );
		}

		if (FireLaser00!=null)
		{
			if (curTime < ATK_B_EF_END && newTime >= ATK_B_EF_END)
			{
				ParticleSystem[]    pss = FireLaser00.GetComponentsInChildren<ParticleSystem>();
				foreach (var ps in pss)
				{
					ps.enableEmission = false;
				}
			}
			if (curTime < ATK_B_EF_END + 1 && newTime >= ATK_B_EF_END + 1)
			{
				Destroy(FireLaser00);
				FireLaser00 = null;
			}
		}
		if (FireLaser01!=null && curTime < ATK_B_EF2_END && newTime >= ATK_B_EF2_END)
		{
			Destroy(FireLaser01);
			FireLaser01 = null;
		}

		curTime = newTime;
	}

	/// <summary>
	/// Death-time teardown that mirrors CheckAtkB's ending. The side laser goes immediately. The
	/// main laser stops emitting, then is destroyed after one second.
	/// </summary>
	private IEnumerator ActionTypeAtkBEnd()
	{
		if (FireLaser01 != null)
		{
			Destroy(FireLaser01);
			FireLaser01 = null;
		}
		if (FireLaser00 != null)
		{
			ParticleSystem[]    pss = FireLaser00.GetComponentsInChildren<ParticleSystem>();
			foreach (var ps in pss)
			{
				ps.enableEmission = false;
			}
			yield return new WaitForSeconds(1);

			Destroy(FireLaser00);
			FireLaser00 = null;
		}
	}
	#endregion

	/// <summary>
	/// Picked per run by Random.Range(0, 2), whose integer upper bound is exclusive, so the value
	/// is 0 or 1.
	/// </summary>
	int atkB_side;
	GameObject	FireLaser00;
	GameObject	FireLaser01;
	#region ActionTypeAtkB
	protected override IEnumerator ActionTypeAtkB()
	{
	    m_ActionRunning = true;
	    m_Action = eAction.ACTION_ATTACK_B;
		
		// 待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ0( ATK_B_POS_Z, 1 ));

	    // 攻撃アニメ設定
		atkB_side = UnityEngine.Random.Range(0, 2);
	    // The same side value later chooses the laser prefab in CheckAtkB.
	    m_Anim.SetTrigger(atkB_side==0 ? STATE_ATTACK003 : STATE_ATTACK003M);

        // attack_action
        {
			float	curTime = 0;
			float	time1;

			// 炎が出てくるまで
			time1 = ATK_B_WAIT1;

			float	oldX = m_X;
			float	oldZ = m_Z;
			float	tgtZ = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();

			while (time1>0)
			{
				time1 -= Time.deltaTime;

				CheckAtkB(ref curTime, Time.deltaTime);

				m_X = oldX;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_B_POS_Z - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					// Started as its own coroutine so the delayed cleanup keeps running after this
					// coroutine exits.
					StartCoroutine(ActionTypeAtkBEnd());
					yield break;
				}
			}
        }

		if ( m_NextAction == m_Action )
	    {
	        m_NextAction = eAction.ACTION_RANDOM;
	    }

		
		SetNotCollision2D(false);
		
	    m_ActionRunning = false;
	}
	#endregion

	#region CheckAtkNA
	/// <summary>
	/// Uses the same edge-trigger scheme as CheckAtkA. Its three timed events are an arm-aligned
	/// ball effect, a pillar bullet offset to the chosen side, and an explosion sound.
	/// </summary>
	void CheckAtkNA(ref float curTime, float deltaTime)
	{
		float	newTime;
		newTime = curTime + deltaTime;
		if (curTime < ATK_NA_TUTORIAL && newTime >= ATK_NA_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.MOVE, m_MakeMap.m_IsTutorial);
		}

		if (curTime < ATK_NA_EF1_WAIT && newTime >= ATK_NA_EF1_WAIT && m_NearEnemyBall_00Org != null)
		{
			// 早くニア過ぎて不自然なので落ちる瞬間に移動
			GameObject nearBall = UnityEngine.Object.Instantiate( m_NearEnemyBall_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;

			nearBall.transform.parent = m_ControlObject.transform;

			// 振り下ろす腕に回転をあわせる
			nearBall.transform.localRotation = Quaternion.Euler(0, m_NAside==0 ? -90 : 90, 0);
		}

		if (curTime < ATK_NA_EF2_WAIT && newTime >= ATK_NA_EF2_WAIT)
		{
			cChaseBullet0073	cb = new cChaseBullet0073(m_MakeMap.gameObject);
		    if (cb != null)
		    {
				// 腕の口の方向
				Vector3		ofs = m_ControlObject.transform.InverseTransformPoint( GetEmitter().transform.position );
				GameObject obj = cb.EntryDirect(m_MakeMap.gameObject.transform, m_NAside==0 ? -ATK_NA_EF2_OFS : ATK_NA_EF2_OFS, m_Y+ofs.y, m_MakeMap.GetBossZ()+ m_Z, 0);

				if (obj == null)
                {
					cb = null;
                }
				else
                {
					PlayAudio(SE_PILLAR, obj);

                    m_MakeMap.AddBullets(cb);
                }
		    }
		}

		if (curTime < ATK_NA_SE3_WAIT && newTime >= ATK_NA_SE3_WAIT )
		{
			PlayAudio(SE_BOMB_EXPLOSION);
		}

		curTime = newTime;
	}
	#endregion

	private int m_NAside;
	#region ActionTypeNAtkA
	protected override IEnumerator ActionTypeNAtkA()
	{
	    m_ActionRunning = true;
	    m_Action = eAction.ACTION_NEAR_ATTACK_A;
		
		// 待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		SetNotCollision2D(true);

		yield return StartCoroutine(ActionMoveZ0( ATK_NA_POS_Z1, 1 ));

	    // 攻撃アニメ設定
		m_NAside = UnityEngine.Random.Range(0, 2);
	    m_Anim.SetTrigger(STATE_ATTACK004);

		if (m_WarmingUp_00Org !=null)
		{
			GameObject obj1 = UnityEngine.Object.Instantiate( m_WarmingUp_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;

			obj1.transform.parent = m_ControlObject.transform;
		}
			

		{
			float	curTime = 0;
			float	time1;

			// 上がるまで
			time1 = ATK_NA_WAIT1;

			float	oldX = m_X;
			float	oldZ = m_Z;
			float	tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();

			cChaseInterpolate.Function     ease = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );

			while (time1>0)
			{
				time1 -= Time.deltaTime;
				// Elapsed fraction of the phase. With WAIT1 = 0.9, after 0.45 s time1 is 0.45 and
				// rate is 0.5. The clamp holds it at 1 when the last frame drives time1 negative.
				float	rate = Mathf.Clamp01((ATK_NA_WAIT1 - time1) / ATK_NA_WAIT1);
				CheckAtkNA(ref curTime, Time.deltaTime);

				m_X = oldX;
				// The target is recomputed every frame, so the ease ends at the player-relative
				// point as it is then, not as it was when the phase began.
				tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();
				m_Z = ease(oldZ, tgtZ - oldZ, rate, 1f);

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
			time1 = ATK_NA_WAIT1W;
			while (time1>0)
			{
				time1 -= Time.deltaTime;
				CheckAtkNA(ref curTime, Time.deltaTime);

				m_X = oldX;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
			
			// 上がる
			time1 = ATK_NA_WAIT2;
			while (time1>0)
			{
				time1 -= Time.deltaTime;
				float	rate = Mathf.Clamp01((ATK_NA_WAIT2 - time1) / ATK_NA_WAIT2);
				CheckAtkNA(ref curTime, Time.deltaTime);

				m_X = oldX;
				// During the rise CheckAtkNA runs before m_Y is updated, so the bullet height it
				// reads lags by one frame. In the descent, m_Y is updated first.
				m_Y = Mathf.Lerp(0, ATK_NA_Y2, rate);
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
			time1 = ATK_NA_WAIT2W;
			while (time1>0)
			{
				time1 -= Time.deltaTime;
				CheckAtkNA(ref curTime, Time.deltaTime);

				m_X = oldX;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			// 下りる
			time1 = ATK_NA_WAIT3;
			while (time1>0)
			{
				time1 -= Time.deltaTime;
				
				float	rate = Mathf.Clamp01((ATK_NA_WAIT3 - time1) / ATK_NA_WAIT3);
				m_Y = Mathf.Lerp(ATK_NA_Y2, 0, rate);

				CheckAtkNA(ref curTime, Time.deltaTime);

				m_X = oldX;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
			
			time1 = ATK_NA_WAIT3W;
			while (time1>0)
			{
				time1 -= Time.deltaTime;
				CheckAtkNA(ref curTime, Time.deltaTime);

				m_X = oldX;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
		}

		if ( m_NextAction == m_Action )
	    {
	        m_NextAction = eAction.ACTION_RANDOM;
	    }
		
		SetNotCollision2D(false);

	    m_ActionRunning = false;
	}
	#endregion

	#region CheckAtkNB
	void CheckAtkNB(ref float curTime, float deltaTime)
	{
		float	newTime;
		newTime = curTime + deltaTime;
		if (curTime < ATK_NB_TUTORIAL && newTime >= ATK_NB_TUTORIAL)
		{
			m_MakeMap.raceView.playActionGuide(eActionGuide.JUMP, m_MakeMap.m_IsTutorial);
		}

        if (curTime < ATK_NB_EF_WAIT && newTime >= ATK_NB_EF_WAIT)
        {
            cChaseBullet0071	    cb = new cChaseBullet0071(m_MakeMap.gameObject);
            if (cb != null)
            {
				// 砲門の方向
				Vector3		ofs = m_ControlObject.transform.InverseTransformPoint( GetEmitter().transform.position );
				GameObject obj = cb.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_MakeMap.GetBossZ()+ m_Z);

				if (obj == null)
                {
					cb = null;
                }
				else
                {
                    cChaseAttackInfo cca = obj.AddComponent<cChaseAttackInfo>();
                    cca.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
					cca.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB );

					PlayAudio(SE_FIREWALL_LOOP, obj);

                    m_MakeMap.AddBullets(cb);
                }
            }

			// 横にも出す
            cChaseBullet0072	    cb2 = new cChaseBullet0072(m_MakeMap.gameObject);
            if (cb2 != null)
            {
				GameObject obj = cb2.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0, m_MakeMap.GetBossZ()+ m_Z);

				if (obj == null)
                {
					cb = null;
                }
				else
                {
                    m_MakeMap.AddBullets(cb2);
                }
            }
        }

		curTime = newTime;
	}
	#endregion

	#region ActionTypeNAtkB
	protected override IEnumerator ActionTypeNAtkB()
	{
	    m_ActionRunning = true;
	    m_Action = eAction.ACTION_NEAR_ATTACK_B;
		
		// 待ち
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));

		SetNotCollision2D(true);

		// Remembers the pre-attack offset so the last phase can ease back to a position built from
		// it.
		float Z0 = m_Z;

		yield return StartCoroutine(ActionMoveZ0( ATK_NB_POS_Z1, 1 ));

	    // 攻撃アニメ設定
	    m_Anim.SetTrigger(STATE_ATTACK005);

		{
			float	curTime = 0;
			float	time1;

			// 上がるまで
			time1 = ATK_NB_WAIT1;

			float	oldX = m_X;
			float	oldZ = m_Z;
			float	tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z2 - m_MakeMap.GetBossZ();

			cChaseInterpolate.Function     ease = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );

			while (time1>0)
			{
				time1 -= Time.deltaTime;
				float	rate = Mathf.Clamp01((ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1);
				CheckAtkNB(ref curTime, Time.deltaTime);

				m_X = oldX;
				tgtZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z2 - m_MakeMap.GetBossZ();
				m_Z = ease(oldZ, tgtZ - oldZ, rate, 1f);

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
			time1 = ATK_NB_WAIT1W;
			while (time1>0)
			{
				time1 -= Time.deltaTime;
				CheckAtkNB(ref curTime, Time.deltaTime);

				m_X = oldX;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z2 - m_MakeMap.GetBossZ();

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}

			// 下がる
			time1 = ATK_NB_WAIT2;
			// Restarting the ease from the current position prevents a jump back to the pre-attack
			// position when the return phase begins.
			oldZ = m_Z;
			while (time1>0)
			{
				time1 -= Time.deltaTime;
				float	rate = Mathf.Clamp01((ATK_NB_WAIT2 - time1) / ATK_NB_WAIT2);
				CheckAtkNB(ref curTime, Time.deltaTime);

				m_X = oldX;
				// The return target uses the saved Z0 in place of ATK_NB_POS_Z2 in the same
				// player-relative formula.
				tgtZ = m_MakeMap.GetPlayerOffset() + Z0 - m_MakeMap.GetBossZ();
				m_Z = ease(oldZ, tgtZ - oldZ, rate, 1f);

				ResetCollision2D();
				yield return StartCoroutine(ActionDeadCheck());
				if (m_NextAction == eAction.ACTION_DEAD)
				{
					yield break;
				}
			}
		}

		if ( m_NextAction == m_Action )
	    {
	        m_NextAction = eAction.ACTION_RANDOM;
	    }
		
		SetNotCollision2D(false);

	    m_ActionRunning = false;
	}
	#endregion

	#region ActionTypeDead
	/// <summary>
	/// Holds the boss at the z where it died for a fixed 10 seconds while the fade effects play
	/// reversed. It then releases the action like the other coroutines do.
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
	    m_ActionRunning = true;
	    m_Action = eAction.ACTION_DEAD;
	    
		MoveZ(m_LastZ, 0.5f);

		// Waits one frame before spawning the dissolve effect.
		yield return 0;

        // 空に上がるディゾルブ
        if (cBossBehaviour.m_FadeInM_00Org != null && m_ControlObject != null)
        {
            GameObject obj1 = UnityEngine.Object.Instantiate( cBossBehaviour.m_FadeInM_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;

            obj1.transform.parent = m_ControlObject.transform;
        }
		// This also collects the dissolve just spawned above, so every fade under the control
		// object runs reversed.
		Eff_EnemyFade2[]    efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();

		foreach (var ef in efs)
        {
			ef.reverse = true;
			ef.m_DoStart = true;
        }
		
		float	time1 = 10;
		while (time1>0)
		{
			time1 -= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);

			yield return 0;
		}
		
		if ( m_NextAction == m_Action )
	    {
	        m_NextAction = eAction.ACTION_RANDOM;
	    }

	    m_ActionRunning = false;
	}
	#endregion

	
	// Update is called once per frame
	public override void Update ()
	{
		base.Update();

		if (m_MakeMap == null)
			return;

		// Aiming is skipped until the AIM_WAIT countdown from Start has run out.
		if (m_AimWait>0)
		{
			m_AimWait -= Time.deltaTime;
			return;
		}

		aimForCloudDirection();
	}

	/// <summary>
	/// Computes the yaw toward the player in the control object's parent space. A player straight
	/// along -z gives 0°, and localPos (5, 0, 0) gives -90°. The target is first unwrapped to
	/// within 180° of the last yaw, so the turn takes the short way: last 170 and target -170
	/// becomes 190. It is then lerped and wrapped back into [-180, 180]. At 60 fps with m_AimRate
	/// 1, each frame covers 15/60 = 0.25 of the gap.
	/// </summary>
	private void	aimForCloudDirection()
    {
        float	aimSpeed = 15;
		// With no aim base rate, or once the enemy's HP is 0, the control object snaps to yaw 0
		// and stays there.
		if (m_AimBaseRate==0 || Rebirth1.GM.cBattleParam.instance.enemy.hp == 0)
		{
			m_LastYDeg = 0;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
		}
		else{
			if (m_AimRate<=0)
				return;

			//　角度に変換
			Vector3	playerPos = m_MakeMap.GetPlayer().transform.position;
			Vector3	localPos = m_ControlObject.transform.parent.InverseTransformPoint(playerPos);
    		float	calcDeg = -Mathf.Atan2(localPos.x, -localPos.z) * Mathf.Rad2Deg;
			if (calcDeg > m_LastYDeg + 180.0f)
			{
				calcDeg -= 360.0f;
			}
			else if (calcDeg < m_LastYDeg - 180.0f)
			{
				calcDeg += 360.0f;
			}
			calcDeg = Mathf.Lerp(m_LastYDeg, calcDeg, Mathf.Clamp01(aimSpeed * Time.deltaTime) * m_AimRate);
			// 角度補正
			if (calcDeg>180)
			{
				calcDeg -= 360;
			}
			else if (calcDeg<-180)
			{
				calcDeg += 360;
			}
			m_LastYDeg = calcDeg;

			m_ControlObject.transform.localRotation = Quaternion.Euler(0, calcDeg, 0);
		}
    }

	/// <summary>
	/// Freezes aiming and zeroes the yaw, runs the base restart, polls every frame until the
	/// animator's layer 0 is in Run_Normal, then starts ramping aim back on.
	/// </summary>
	protected override IEnumerator ActionTypeRestart()
	{
		m_AimRate = 0;
		m_LastYDeg = 0;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0, m_LastYDeg, 0);

		yield return base.StartCoroutine(base.ActionTypeRestart());

		// 走り待ちに移行するまで待つ
		if (m_Anim != null)
		{
			while (!m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run_Normal"))
			{
				yield return 0;
			}
		}
		UnityEngine.Debug.Log("Start : ActionAimOn");
		StartCoroutine(ActionAimOn(ATK_RS_AIMON_TIME));
	}

	/// <summary>
	/// Ramps m_AimRate linearly from 0 to 1. With waitTime 3, after 1.5 s it is 0.5. The final
	/// frame drives time1 to 0 or below, which clamps the rate to 1. A waitTime of 0 or less skips
	/// the loop and leaves the rate unchanged.
	/// </summary>
	private	IEnumerator	ActionAimOn( float waitTime )
	{
		float	time1 = waitTime;
		while (time1>0)
        {
			time1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01(1 - time1 / waitTime);
			yield return 0;
        }
	}
}
