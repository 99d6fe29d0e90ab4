/*
 * Runs one chase-stage boss: the base class picks actions, and the overridden coroutines here
 * carry out one near attack per run (a bullet ring with grid-placed bullets, an orbit-and-rush
 * with a scripted camera, twin sliding bullet volleys) plus a side-press attack, death and
 * restart. Each attack reads its tuning from stage parameters, sets m_ActionRunning and m_Action,
 * moves the boss through m_X/m_Z, and starts helper coroutines that spawn effects, show the action
 * guide and score the dodge through m_DistanceMin. ExecDamage may arm a counter through
 * m_CounterAttack; Update then forces the side-press as the next action, Counter2Model pulses the
 * rim colour meanwhile, and ActionTypeAtkA1 ends the counter. Effect prefabs are static, loaded
 * once by preload and cleared by unload.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Chase;
using Rebirth1.GM;

/// <summary>
/// The public ATK_* fields act as inspector defaults, but the attack coroutines overwrite several
/// of them from stage parameters each time an attack starts, so those values last only until the
/// next run.
/// </summary>
public class cBoss054Behaviour : cBossBehaviour {
	/// <summary>
	/// Only used to build the sound prefab path in preload.
	/// </summary>
	public string SE_NAME = "bo_014002";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	public string SE_POISON = "se_chase_dualhorn_poison";
	public string SE_FALL_ROCK = "se_chase_diceratops_fall_rock";
	public string SE_HIT_ROCK = "se_chase_diceratops_hit_rock";
	
	public const string EFFCOMM = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/";
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/";
	
	public float ACTION_WAIT = 0.5f;
	public string STATE_ATTACK001 = "Attack001";
	public string STATE_DIRECTION = "Direction";
	public string STATE_ATTACK002 = "Attack002";
	public string STATE_ATTACK003L = "Attack003_Left";
	public string STATE_ATTACK003R = "Attack003_Right";
	public string STATE_ATTACK003RUN = "Attack003_RunFast";
	public string STATE_ATTACK003E = "Attack003_End";
	public string STATE_ATTACK004 = "Attack004";
	public string STATE_ATTACK005 = "Attack005";
	public string STATE_DAMAGE_L = "Damage_Left";
	public string STATE_DAMAGE_R = "Damage_Right";
	public string STATE_DEATH_R = "Death_Right";
	public string STATE_DEATH_L = "Death_Left";
	public string STATE_JUMP = "Jump";
	public string STATE_RESTART = "Chase_Restart_Enemy";
	public string BASE_RUN = "Base Layer.Run_Natural";
	public float WALL_ATTACK_RADIUS = 1f;
	
	public float ATK_NA_WAIT1 = 0.95f;
	public float ATK_NA_WAIT2 = 1.0f;
	public float ATK_NA_POS_Z1 = 23f;
	public float ATK_NA_EF_WAIT1 = 0.95f;
	public float ATK_NA_EF_X2 = 2f;
	public float ATK_NA_EF_Z1 = 12f;
	public float ATK_NA_EF_Z2 = 23f;
	public float ATK_NA_SHADOW_A = 0.1f;
	public float ATK_NA_SHADOW_B = 8f;
	/// <summary>
	/// With the defaults the grid has (int)(2*2/0.769) = 5 columns and (int)((23-12)/6.666) = 1
	/// row, so 5 cells for the grid-placed bullets.
	/// </summary>
	public float ATK_NA_GAP_X = 0.769f;
	public float ATK_NA_GAP_Z = 6.666f;
	public float ATK_NA_EF_INTERVAL = 0.7f;
	public int ATK_NA_EF_NUM = 4;
	public float ATK_NA_EF_WAIT2 = 2.0f;
	public float ATK_NA_EF_SPEED0 = 0.2f;
	public float ATK_NA_EF_SPEED = 5.0f;
	public float ATK_NA_TUTORIAL = 1.1f;
	public eActionGuide ATK_NA_TUTORIAL_MARK;
	public float ATK_NA_COLLISION_SCALE = 4.5f;
	public float ATK_NA_COLLISION_RADIUS = 0.5f;
	public float ATK_NA_COOL = 3.0f;
	public float ATK_NA_JUDGE_TIME = 2.0f;
	public float ATK_NA_DOSIN_WAIT = 1.0f;
	
	public float ATK_NB_POS_Z0 = 23f;
	public float ATK_NB_POS_SPEED0 = 2.0f;
	public float ATK_NB_POS_Z1 = -25f;
	public float ATK_NB_POS_Z2 = -10f;
	public float ATK_NB_POS_Z3 = 30f;
	public float ATK_NB_MOVE_SX = 0.3f;
	public float ATK_NB_WAIT1 = 1.0f;
	public float ATK_NB_WAIT2 = 5.0f;
	public float ATK_NB_RUSH_ZAN = 0.05f;
	public float ATK_NB_RUSH_SPEED = 5.0f;
	public int ATK_NB_RUSH_NUM = 3;
	public float ATK_NB_WAIT3 = 1.0f;
	public float ATK_NB_TUTORIAL = 0.5f;
	public eActionGuide ATK_NB_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_NB_CAMPOS_R1 = -4.0f;
	public float ATK_NB_CAMPOS_U1 = -0.1f;
	public float ATK_NB_CAMPOS_F1 = 2.0f;
	public float ATK_NB_CAMROT_P1 = 15f;
	public float ATK_NB_CAMPOS_R2;
	public float ATK_NB_CAMPOS_U2 = 0.1f;
	public float ATK_NB_CAMPOS_F2 = 10.0f;
	public float ATK_NB_CAMROT_P2 = 13f;
	public int ATK_NB_DIVISIONS = 64;
	public cChaseInterpolate.EaseType ATK_NB_MOVE_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_NB_CAM_EASE = cChaseInterpolate.EaseType.EaseOutQuad;
	public cChaseInterpolate.EaseType ATK_NB_RUSH_EASE = cChaseInterpolate.EaseType.EaseInQuad;
	public float ATK_NB_RANGE_X = 2.2f;
	public float ATK_NB_EF_TIME = 0.25f;
	public float ATK_NB_EF_TIME1 = 0.01f;
	public float ATK_NB_COOL = 0.36f;
	public float ATK_NB_JUDGE_TIME = 1.0f;
	public float ATK_NB_PUSH_X = 1.5f;
	
	public float ATK_NC_POS_Z1 = 20f;
	public float ATK_NC_POS_Z1_SPD = 0.5f;
	public float ATK_NC_WALL_X = 2.2f;
	public float ATK_NC_WAIT0 = 1f;
	public float ATK_NC_WAIT1 = 0.25f;
	public float ATK_NC_EF_TIME1 = 0.01f;
	public float ATK_NC_EF_TIME2 = 1.5f;
	public float ATK_NC_EF_TIME3 = 1.4f;
	public float ATK_NC_EF_POS_Y = 1.2f;
	public float ATK_NC_EF_SLIDE_TIME = 1.0f;
	public float ATK_NC_EF_SLIDE_SPEED = 1.0f;
	public float ATK_NC_EF_SPEED0 = 2.0f;
	public float ATK_NC_EF_SPEED = 5.0f;
	public float ATK_NC_EF_WAIT = 0.1f;
	public float ATK_NC_EF_INTERVAL = 0.01f;
	public int ATK_NC_EF_NUM = 6;
	public float ATK_NC_WAIT2 = 5.0f;
	public float ATK_NC_WAIT3 = 1.0f;
	public float ATK_NC_ILL_RATE = 70f;
	public float ATK_NC_ILL_TIME = 10.0f;
	public float ATK_NC_ILL_MISS = 100.0f;
	public float ATK_NC_TUTORIAL = 3.0f;
	public eActionGuide ATK_NC_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_NC_COOL = 2.0f;
	public float ATK_NC_HEAD_TIME = 0.5f;
	public float ATK_NC_SPREAD = 2.0f;
	public float ATK_NC_SPREAD0 = -0.05f;
	public float ATK_NC_SPREAD1 = 0.1f;
	public float ATK_NC_DOSIN_WAIT = 1.0f;
	
	public float ATK_A_RANGE_X = 1.5f;
	public float ATK_A_POS_X1 = 1.6f;
	public float ATK_A_POS_Z1 = 4f;
	public float ATK_A_POS_Z2;
	public float ATK_A_SPEED = 1f;
	public float ATK_A_WAIT1 = 1.7f;
	public float ATK_A_WAIT2 = 2.0f;
	public float ATK_A_MOVE_SPEED = 5.0f;
	public float ATK_A_MOVE_TIME = 2.0f;
	public float ATK_A_DAMAGEON_TIME = 0.4f;
	public float ATK_A_DAMAGEOFF_TIME = 0.5f;
	public float ATK_A_TOUCH_DOWN = 0.5f;
	public float ATK_A_BACK_SPEED = 30f;
	public float ATK_A_RUN_SPEED = 10f;
	public float ATK_A_EF_TIME = 0.55f;
	public float ATK_A_EF_LIFE = 2.0f;
	public float ATK_A_COOL = 0.2f;
	public float ATK_A_PUSH_X = 1.6f;
	public float ATK_A_TUTORIAL = -0.5f;
	public eActionGuide ATK_A_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_A_DOSIN_WAIT = 1.0f;
	
	public float RESTART_EF_TIME = 0.25f;
	public float RESTART_EF_SCALE = 1f;
	
	public float COUNTER_FADE_CYCLE = 1f;
	
	const float DOSIN_CAMERA_RANGE = 0.4f;
	const float DOSIN_CAMERA_SCALE = 0.7f;
	const float DAMAGE_FADE_START = 0.25f;
	const float DAMAGE_FADE_TIME = 0.2f;
	const float DAMAGE_FADE_VALUE = 2.0f;
	
	/// <summary>
	/// Closest player distance seen during an attack's judging window. LARGE_NUM means nothing was
	/// measured yet and 0 means the player was hit. The attacks score it as no nice dodge when
	/// above the COOL value, and as a nice dodge when between 0 and COOL. The setter lets other
	/// objects lower it.
	/// </summary>
	private float m_DistanceMin = LARGE_NUM;
	public float DistanceMin { get { return m_DistanceMin; } set { m_DistanceMin = value; } }
	
	const float LARGE_NUM = 10000.0f;
	public float WALL_ATTACK_LIMIT;
	
	int m_index;
	

	/// <summary>
	/// Camera spline for the near attack B: sampled positions and angles, a cumulative arc-length
	/// table (sum, m_totalSum) and the current segment m_index. m_curRate is the 0 to 1 progress
	/// that ActionTypeAtkNB1 and ActionTypeAtkNB2 drive. m_Back flips the path to its mirrored
	/// return once the far end is reached.
	/// </summary>
	List<Vector3> m_CameraSPos;
	List<Vector3> m_CameraSAng;
	float[] sum;
	float m_totalSum;
	float m_time1;
	int m_Side;
	float m_curTime;
	float m_curRate;
	bool m_Back;
	
	/// <summary>
	/// Shared by every instance of this boss; preload fills them only while m_Loaded is false.
	/// </summary>
	static GameObject m_GrandShock_00Org;
	static GameObject m_HeadAttack_00Org;
	static GameObject m_HeadAttack_01Org;
	static GameObject m_SidePress_L_00Org;
	static GameObject m_SidePress_R_00Org;
	static GameObject m_Restart_00Org;
	static GameObject m_Aria_Demo_00Org;
	
	GameObject m_ControlObject;
	float m_LastZ;
	
	static GameObject m_SeObjOrg = null;
	
	static GameObject m_Counter_00Org;
	static bool m_Loaded = false;
	
	GameObject  restartObj = null;
	
	/// <summary>
	/// Original _RimColor values in renderer-then-material order. Counter2Model indexes this array
	/// by walking the same order, so the material set must not change while it is cached.
	/// </summary>
	Color[] m_RimCol = null;
	int m_MaterialNum = 0;
	bool m_InCounter2Model = false;
	bool m_NextHit = false;
	
	/// <summary>
	/// The first call caches each rim colour, then pulses them toward red while m_CounterAttack
	/// stays true. Each pulse lasts COUNTER_FADE_CYCLE seconds. r0 rises from 0 at time1 = 1 to 1
	/// at time1 = 0.5 and falls back to 0, so the peak fits a one-second cycle. A longer cycle
	/// holds at the original colour for the extra time. The cycle in progress always finishes, and
	/// its last frame gives rate 0, which restores the cached colours.
	/// </summary>
	IEnumerator Counter2Model() {
		// Without a model there is nothing to tint, and m_InCounter2Model stays false, so a later
		// hit may start this again.
		if(m_ControlObject == null) {
			yield break;
		}
		m_InCounter2Model = true;
		
		m_NextHit = false;
		// There are two passes: one counts the materials that have _RimColor so the array can be
		// sized, and the second copies their colours.
		if(m_RimCol == null) {
			m_MaterialNum = 0;
			Renderer[] rs = m_ControlObject.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs) {
				foreach(Material mat in r.materials) {
					if(mat.HasProperty("_RimColor") == true) {
						m_MaterialNum++;
					}
				}
			}
			if(m_MaterialNum > 0) {
				m_RimCol = new Color[m_MaterialNum];
				int i = 0;
				foreach(Renderer r in rs) {
					foreach(Material mat in r.materials) {
						if(mat.HasProperty("_RimColor") == true) {
							Color c1 = mat.GetColor("_RimColor");
							m_RimCol[i++] = new Color(c1.r, c1.g, c1.b, c1.a);
						}
					}
				}
			}
		}
		if(m_MaterialNum > 0) {
			while(m_CounterAttack == true) {
				float time1 = COUNTER_FADE_CYCLE;
				Color tcol = new Color(2f, 0f, 0f, 1f);
				cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
				while(time1 > 0f) {
					time1 -= Time.deltaTime;
					float r0 = Mathf.Clamp01((0.5f - Mathf.Abs(0.5f - time1)) * 2f);
					float rate = ease(0, 1.0f, r0, 1.0f);
					// The renderers are fetched again every frame. i only lines up with m_RimCol
					// if the same materials come back in the same order.
					Renderer[] rs = m_ControlObject.GetComponentsInChildren<Renderer>();
					int i = 0;
					foreach(Renderer r in rs) {
						foreach(Material mat in r.materials) {
							if(mat.HasProperty("_RimColor") == true) {
								mat.SetColor("_RimColor", Color.Lerp(m_RimCol[i], tcol, rate));
								i++;
							}
						}
					}
					yield return 0;
				}
			}
		}
		else {
			// With no rim materials it waits one frame and exits.
			yield return 0;
		}
		
		m_InCounter2Model = false;
	}
	
 	bool m_CounterAttack = false;
 	bool m_RejectCounterAttack = false;
	GameObject m_CounterObj = null;
	bool m_AttackASide;
	public int m_BulletNum = 0;
	/// <summary>
	/// ExecDamage1st computes the real damage into damage; a return of 0 is handled as the killing
	/// blow. A value of 0 or less plays no animation. Otherwise a hit plays the sword sound when
	/// flag is 0 and stops the boss's 2D movement. After that, player weapon damage may roll a
	/// counter, and the base class finally gets the computed damage, not the raw value.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag) {
		long damage = 0;
		long rc = ExecDamage1st(damageValue, ref damage);
		m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
		if (damageValue <= 0) {
		}
		else if(rc == 0) {
			if(flag == 0) {
				PlayAudio(SE_SWORD_HIT, null);
			}
			// The death animation faces the player's side: a player left of the boss triggers
			// Death_Left.
			if(m_MakeMap.GetPlayerX() < m_X) {
				m_Anim.SetTrigger(STATE_DEATH_L);
			}
			else {
				m_Anim.SetTrigger(STATE_DEATH_R);
			}
			
			// Clears lock-on and disables every child collider, so the dying boss can no longer be
			// targeted or hit.
			cChaseCollision[] c = GetComponentsInChildren<cChaseCollision>();
			foreach(cChaseCollision d in c) {
				d.m_LockOn = false;
				d.m_LockOnNext = false;
				Collider h = d.gameObject.GetComponent<Collider>();
				if(h) {
					h.enabled = false;
				}
			}
			
			// ActionTypeDead keeps the boss at this Z while it fades.
			m_LastZ = m_Z;
			ChaseEnemy.Move2D.SetDirection(0f,0f);
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
		}
		else {
			if(flag == 0) {
				PlayAudio(SE_SWORD_HIT, null);
			}
			// The damage animation plays only during movement. A player left of the boss sets
			// Damage_Right, and one on the right sets Damage_Left.
			if(IsActionMove()) {
				if(m_MakeMap.GetPlayerX() < m_X) {
					m_Anim.SetBool(STATE_DAMAGE_R, true);
				}
				else {
					m_Anim.SetBool(STATE_DAMAGE_L, true);
				}
			}
			ChaseEnemy.Move2D.SetDirection(0f,0f);
		}
		// The counter roll needs player weapon damage, no side-press in progress, and no active or
		// spent counter. BOSSVAR_015 is a percentage: 30 gives a 0.3 chance. A success also sets
		// m_RejectCounterAttack, which blocks further rolls until one of the near attacks A to C
		// clears it.
		if(ChaseEnemy.m_LastDamageKind == cChaseStageParam.eStageParamKind.PLAYER_WEAPON) {
			if(!m_ActionRunning || m_Action != eAction.ACTION_ATTACK_A) {
				if(m_CounterAttack == false && m_RejectCounterAttack == false) {
					float ratio = Mathf.Clamp01(m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_015) * 0.01f);
					if(UnityEngine.Random.Range(0.0f, 1.0f) < ratio) {
						m_CounterAttack = true;
						m_RejectCounterAttack = true;
					}
					// The pulse starts only when it isn't already running.
					if(m_CounterAttack && m_InCounter2Model == false) {
						StartCoroutine(Counter2Model());
					}
				}
			}
		}
		base.ExecDamage(damage, flag);
	}
	
	/// <summary>
	/// Nothing loads without a map. The sound prefab is reloaded on every call, while the effect
	/// prefabs load only once until unload resets m_Loaded. Each call also runs the three bullet
	/// preloads.
	/// </summary>
	public override void preload() {
		if (m_MakeMap == null) {
			return;
		}
		m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/SE/"+SE_NAME+".prefab", typeof(GameObject)) as GameObject;
		if(!m_Loaded) {
			m_GrandShock_00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/Eff_Boss014_Type002_GrandShock_00.prefab", typeof(GameObject)) as GameObject;
			m_HeadAttack_00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/Eff_Boss014_Type002_HeadAttack_00.prefab", typeof(GameObject)) as GameObject;
			m_HeadAttack_01Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/Eff_Boss014_Type002_HeadAttack_01.prefab", typeof(GameObject)) as GameObject;
			m_SidePress_L_00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/Eff_Boss014_Type002_SidePress_L_00.prefab", typeof(GameObject)) as GameObject;
			m_SidePress_R_00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/Eff_Boss014_Type002_SidePress_R_00.prefab", typeof(GameObject)) as GameObject;
			m_Counter_00Org = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/Eff_Boss014_Type002_Counter_00.prefab", typeof(GameObject)) as GameObject;
			cBoss054Behaviour.m_Loaded = true;
		}
		cChaseBullet0541.preload();
		cChaseBullet0542.preload();
		cChaseBullet0543.preload();
	}
	
	/// <summary>
	/// Drops every static prefab reference and resets m_Loaded, so the next preload loads them
	/// again. It also unloads the three bullet classes.
	/// </summary>
	public static void unload() {
		m_GrandShock_00Org = null;
		m_HeadAttack_00Org = null;
		m_HeadAttack_01Org = null;
		m_SidePress_L_00Org = null;
		m_SidePress_R_00Org = null;
		m_Restart_00Org = null;
		m_Aria_Demo_00Org = null;
		m_SeObjOrg = null;
		
		m_Counter_00Org = null;
		m_Loaded = false;
		cChaseBullet0541.unload();
		cChaseBullet0542.unload();
		cChaseBullet0543.unload();
	}
	
	// Use this for initialization
	public override void Start () {
		// preload runs, and the animator and restart trigger name are set, before base.Start runs.
		preload();
		m_CounterAttack = false;
		m_RejectCounterAttack = false;
		m_XMax = 2f;
		m_XSpeed = 2f;
		m_ActionRunning = false;
		m_Anim = GetComponentInChildren<Animator>();
		TR_RESTART_ENEMY = STATE_RESTART;
		base.Start();
		if (m_MakeMap) {
			// Most effects and the rim pulse attach to this control object.
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
			cMakeMap.PreventEnable(true);
		}
		
		if (m_SeObjOrg != null) {
			// The sound prefab instance sits under the same parent as the boss and is linked to
			// m_SeBody's audio clip as its reference object.
			GameObject obj = Instantiate(m_SeObjOrg, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
		    obj.transform.parent = this.gameObject.transform.parent;
			cChaseAudioClip audioClip = m_SeBody.GetComponent<cChaseAudioClip>();
			if (audioClip != null) {
				audioClip.m_ReferAudioObj = obj;
			}
		}
		
		IllSize = 2;
	}
	
	/// <summary>
	/// Shows the action guide after the given delay; it runs alongside the attack.
	/// </summary>
	private IEnumerator ActionTypeNAtkA2(float wait) {
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide(ATK_NA_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	
	/// <summary>
	/// After ATK_NA_EF_WAIT1 it fires one cChaseBullet0541 ring from the boss, then drops
	/// ATK_NA_EF_NUM cChaseBullet0543 into distinct grid cells, one per ATK_NA_EF_INTERVAL. It
	/// waits until m_BulletNum returns to 0, scores the dodge, and sets m_ActionNA1done for
	/// ActionTypeNAtkA. m_BulletNum is not raised anywhere in this class.
	/// </summary>
	private IEnumerator ActionTypeNAtkA1() {
		yield return new WaitForSeconds(ATK_NA_EF_WAIT1);
		m_MakeMap.BossCamera = ATK_NA_DOSIN_WAIT;
		// With the defaults, 0.2 * 5 = 1.0, so the guide waits (1.1 - 0.95) / 1.0 = 0.15 s.
		float ringSpeed = ATK_NA_EF_SPEED0 * ATK_NA_EF_SPEED;
		m_DistanceMin = LARGE_NUM;
		m_BulletNum = 0;
		StartCoroutine(ActionTypeNAtkA2((ATK_NA_TUTORIAL - ATK_NA_EF_WAIT1) / ringSpeed));
		{
			cChaseBullet0541 enemy = new cChaseBullet0541(m_MakeMap.gameObject);

			if (enemy != null) {
				enemy.COLLISION_SCALE = ATK_NA_COLLISION_SCALE;
				enemy.COLLISION_RADIUS = ATK_NA_COLLISION_RADIUS;
				GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y, m_MakeMap.GetBossZ() + m_Z, ringSpeed);
				if (obj == null) {
					enemy = null;
				}
				else {
					m_MakeMap.AddBullets(enemy);
				}
			}
		}
		// Picks distinct cells: r is drawn from [0, masu - i), then bumped past any taken cell
		// until no match is left. Example: with masu 5 and cell 2 taken, a draw of 2 becomes 3.
		int[] rockPos = new int[ATK_NA_EF_NUM];
		int xnum = (int)(ATK_NA_EF_X2 * 2.0f / ATK_NA_GAP_X);
		int znum = (int)((ATK_NA_EF_Z2 - ATK_NA_EF_Z1) / ATK_NA_GAP_Z);
		int masu = xnum * znum;
		
		for (int i = 0; i < ATK_NA_EF_NUM; i++) {
			cChaseBullet0543 enemy = new cChaseBullet0543(m_MakeMap.gameObject);
			if (enemy != null) {
				int r = UnityEngine.Random.Range(0, masu - i);
				bool ng = true;
				while(ng) {
					ng = false;
					for(int k = 0; k < i; k++) {
						if(rockPos[k] == r) {
							r++;
							ng = true;
						}
					}
				}
				rockPos[i] = r;
				// Turns the cell number into column and row and spreads them evenly. Five columns
				// give x = -2, -1, 0, 1, 2. With a single row every bullet uses the midpoint z =
				// (12 + 23) / 2 = 17.5.
				int zn = r / xnum;
				int xn = r - zn * xnum;
				float x = 0;
				float z = (ATK_NA_EF_Z1 + ATK_NA_EF_Z2) * 0.5f;
				if(xnum > 1) {
					x = -ATK_NA_EF_X2 + ATK_NA_EF_X2 * 2 * xn / (xnum - 1);
				}
				if(znum > 1) {
					z = ATK_NA_EF_Z1 + (ATK_NA_EF_Z2 - ATK_NA_EF_Z1) * zn / (znum - 1);
				}
				enemy.SHADOW_SIZE_A = ATK_NA_SHADOW_A;
				enemy.SHADOW_SIZE_B = ATK_NA_SHADOW_B;
				GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, x, 0, z, ATK_NA_EF_SPEED0 * ATK_NA_EF_SPEED, ATK_NA_EF_WAIT2);
				if (obj == null) {
					enemy = null;
				}
				else {
					m_MakeMap.AddBullets(enemy);
				}
			}
			// No pause follows the last drop.
			if(i < ATK_NA_EF_NUM - 1) {
				yield return new WaitForSeconds(ATK_NA_EF_INTERVAL);
			}
		}
		// Waits out whatever is left of ATK_NA_EF_WAIT2 after the drops. With the fallback values
		// (interval 7, count 4, wait 2), 2 - 21 is negative, so it is skipped.
		float t = ATK_NA_EF_WAIT2 - (ATK_NA_EF_NUM - 1) * ATK_NA_EF_INTERVAL;
		if(t > 0) {
			yield return new WaitForSeconds(t);
		}
		
		while(m_BulletNum > 0) {
			yield return 0;
		}
		
		if (m_DistanceMin > ATK_NA_COOL) {
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0.0f) {
			m_MakeMap.incNiceDodgeCount(true, false);
		}
		m_ActionNA1done = true;
	}

	bool m_ActionNA1done = false;
	
	/// <summary>
	/// If BOSSVAR_001 is 0 or less, all four parameters use the fallback set together. Each value
	/// is then clamped. The flow is: wait, disable 2D collision, move to Z 23, trigger the
	/// animation, then poll m_ActionNA1done while the helper runs, and finally restore collision.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkA() {
		float v001 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		int   v002 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		float v003 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		float v004 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		if (v001 <= 0.0f) {
			v001 = 7.0f;
			v002 = 4;
			v003 = 2.0f;
			v004 = 5.0f;
		}
		ATK_NA_EF_INTERVAL = Mathf.Clamp(v001, 0.1f, 20.0f);
		ATK_NA_EF_NUM = Mathf.Clamp(v002, 1, 10);
		ATK_NA_EF_WAIT2 = Mathf.Clamp(v003, 0.01f, 10.0f);
		ATK_NA_EF_SPEED = Mathf.Clamp(v004, 0.1f, 10.0f);
		m_RejectCounterAttack = false;
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ(ATK_NA_POS_Z1, 1.0f));
		m_Anim.SetTrigger(STATE_ATTACK004);
		m_ActionNA1done = false;
		StartCoroutine(ActionTypeNAtkA1());
		while(m_ActionNA1done == false) {
			yield return 0;
		}
		
		yield return new WaitForSeconds(ATK_NA_WAIT2);
		SetNotCollision2D(false);
		// Clears a queued repeat of the same attack so the base class picks again at random.
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// Moves the stand camera's parent with the player's Z offset: an offset of 10 gives (0, 0.5,
	/// -3).
	/// </summary>
	void UpdateStandCameraParentPosition()
	{
		cChaseCamera.StandCamera.transform.parent.localPosition = new Vector3(
			0,
			m_MakeMap.ChasePlayer.PlayerOffsetZ * 0.05f,
			-m_MakeMap.ChasePlayer.PlayerOffsetZ * 0.3f);
	}

	/// <summary>
	/// Installed as ChaseCamera.func1 during the near attack B. Each call counts BossCamera and
	/// QuakeCamera down through DecreaseTime, and it uninstalls itself once BossCamera reaches 0.
	/// Otherwise it places the camera on the spline at m_curRate along the arc length, blended from
	/// the base pose by the same rate, with damage and quake offsets added.
	/// </summary>
	void CameraFuncNB() {
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		m_MakeMap.BossCamera = m_MakeMap.DecreaseTime(m_MakeMap.BossCamera, 1.0f);
		m_MakeMap.QuakeCamera = m_MakeMap.DecreaseTime(m_MakeMap.QuakeCamera, 1.0f);
		// Default camera orientation: yaw -90, pitch from the camera, and a tilt that follows the
		// last steer input.
		Vector3 rot0 = new Vector3(-25 * m_MakeMap.ChasePlayer.SteerInputOld, -90f, cc.CameraPitchOld);
		Vector3 camPos = cc.m_CameraBasePos;
		float offsetX = 0.0f;
		float offsetY = 0.0f;
		if(m_MakeMap.DamageCameraCount > 0.0f) {
			cc.GetDamageCameraParam(ref offsetX, ref offsetY);
		}
		if(m_MakeMap.QuakeCamera > 0.0f) {
			cc.UpdateQuakeCamera(ref offsetX, ref offsetY);
		}
		
		if(m_MakeMap.BossCamera <= 0.0f) {
			m_MakeMap.ChaseCamera.func1 = null;
			cChaseCamera.StandCamera.transform.localPosition = cc.m_CameraPos + Vector3.right * offsetX + Vector3.up * offsetY;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler(rot0.x, rot0.y + offsetX * 5, rot0.z + offsetY * 10);
			UpdateStandCameraParentPosition();
		}
		else {
			// Carries the normal camera's vertical movement into the spline pose.
			offsetY += cc.m_CameraPos.y - cc.m_CameraBasePos.y;/*  moveAdd*/
			// At the far end it snaps to the last sample and sets m_Back. From then on, as
			// m_curRate falls, the path is mirrored with X negated and yaw set to 180 - y.
			if(m_curRate >= 1.0f) {
				m_index = m_CameraSPos.Count - 1;
				Vector3 rot1 = m_CameraSAng[m_index];
				cChaseCamera.StandCamera.transform.localPosition = m_CameraSPos[m_index] + Vector3.right * offsetX + Vector3.up * offsetY;
				cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler(rot1.x, rot1.y + offsetX * 5, rot1.z + offsetY * 10);
				m_Back = true;
			}
			else {
				// div is the arc length travelled. m_index steps along the cumulative table from
				// its previous value, and rate is the fraction inside that segment.
				float div = m_totalSum * m_curRate;
				if(m_Back) {
					while(div < sum[m_index] && m_index > 0) {
						m_index--;
					}
				}
				else {
					while(div >= sum[m_index + 1] && m_index < m_CameraSPos.Count - 1) {
						m_index++;
					}
				}
				float rate = (div - sum[m_index]) / (sum[m_index + 1] - sum[m_index]);
				Vector3 vec = Vector3.Lerp(m_CameraSPos[m_index], m_CameraSPos[m_index + 1], rate);
				if(m_Back) {
					Vector3 vec0 = Vector3.Lerp(camPos, vec, m_curRate) + Vector3.right * offsetX + Vector3.up * offsetY;
					cChaseCamera.StandCamera.transform.localPosition = new Vector3(-vec0.x, vec0.y, vec0.z);
					Vector3 rot1 = Vector3.Lerp(m_CameraSAng[m_index], m_CameraSAng[m_index + 1], rate);
					rot1.y = 180.0f - rot1.y;
					Quaternion q0 = Quaternion.Euler(rot0.x, rot0.y + offsetX * 5, rot0.z + offsetY * 10);
					Quaternion q1 = Quaternion.Euler(rot1.x, rot1.y + offsetX * 5, rot1.z + offsetY * 10);
					cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(q0, q1, m_curRate);
				}
				else {
					cChaseCamera.StandCamera.transform.localPosition = Vector3.Lerp(camPos, vec, m_curRate) + Vector3.right * offsetX + Vector3.up * offsetY;
					Vector3 rot1 = Vector3.Lerp(m_CameraSAng[m_index], m_CameraSAng[m_index + 1], rate);
					Quaternion q0 = Quaternion.Euler(rot0.x, rot0.y + offsetX * 5, rot0.z + offsetY * 10);
					Quaternion q1 = Quaternion.Euler(rot1.x, rot1.y + offsetX * 5, rot1.z + offsetY * 10);
					cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(q0, q1, m_curRate);
				}
			}
			UpdateStandCameraParentPosition();
		}
	}

	/// <summary>
	/// Eases m_curRate from 0 to 1 over ATK_NB_WAIT1 and turns the player's steer rotation from 0
	/// to 180 degrees with it.
	/// </summary>
	private IEnumerator ActionTypeAtkNB1() {
		float time1 = ATK_NB_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_NB_CAM_EASE);
		while(time1 > 0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1);
			m_curRate = ease(0, 1.0f, rate, 1.0f);
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate * 180f);
			yield return 0;
		}
	}
	/// <summary>
	/// The reverse of ActionTypeAtkNB1: m_curRate and the steer rotation ease back to 0.
	/// </summary>
	private IEnumerator ActionTypeAtkNB2() {
		float time1 = ATK_NB_WAIT1;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_NB_CAM_EASE);
		while(time1 > 0f) {
			time1 -= Time.deltaTime;
			float rate = Mathf.Clamp01((ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1);
			m_curRate = 1.0f - (ease(0, 1.0f, rate, 1.0f));
			m_MakeMap.ChasePlayer.SetSteerInputRotate(m_curRate * 180f);
			yield return 0;
		}
	}

	/// <summary>
	/// After ATK_NB_EF_TIME it spawns the head-attack effect carrying the NB attack info. For
	/// ATK_NB_JUDGE_TIME it tracks the player's distance in the local space of the first child
	/// collision's parent. When a damage or barrier count is active, the hit sets the distance to 0
	/// and pushes the player a lane step away from the boss. Because measuring stops at 0, the push
	/// happens once.
	/// </summary>
	private IEnumerator ActionTypeAtkNB3() {
		yield return new WaitForSeconds(ATK_NB_EF_TIME);
		GameObject bombObj = null;
		GameObject headAttackObj = Instantiate(m_HeadAttack_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		headAttackObj.transform.parent = m_ControlObject.transform;
		cChaseCollision cc1 = m_ControlObject.GetComponentInChildren<cChaseCollision>();
		if (cc1 != null) {
		    bombObj = cc1.gameObject;
		}
		cChaseAttackInfo cai = headAttackObj.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
	    cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
		m_DistanceMin = LARGE_NUM;
		float time1 = ATK_NB_JUDGE_TIME;
		while(time1 > 0f){
			time1 -= Time.deltaTime;
			if (m_DistanceMin > 0.0f && bombObj != null) {
				Vector3 p = bombObj.transform.parent.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
				float d = p.magnitude;
				if (m_DistanceMin > d) {
					m_DistanceMin = d;
				}
				
				if (m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f) {
					m_DistanceMin = 0;
					m_MakeMap.ChasePlayer.LaneAdd += (m_MakeMap.GetPlayerX() < m_X) ? -ATK_NB_PUSH_X : ATK_NB_PUSH_X;
				}
			}
			yield return 0;
		}
      	if (m_DistanceMin > ATK_NB_COOL) {
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0.0f) {
			m_MakeMap.incNiceDodgeCount(true, false);
		}
		Destroy(headAttackObj);
		headAttackObj = null;
	}

	/// <summary>
	/// Shows the movement guide ATK_NB_TUTORIAL seconds after the orbit ends.
	/// </summary>
	private IEnumerator ActionTypeAtkNB4() {
		yield return new WaitForSeconds(ATK_NB_TUTORIAL);
		m_MakeMap.raceView.playActionGuide(ATK_NB_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}
	/// <summary>
	/// Spawns the second head effect at the start of each rush. It stays parented to the model and
	/// is not destroyed here.
	/// </summary>
	private IEnumerator ActionTypeAtkNB5() {
		yield return new WaitForSeconds(ATK_NB_EF_TIME1);
		GameObject obj1 = Instantiate(m_HeadAttack_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		obj1.transform.parent = m_ControlObject.transform;
	}
	/// <summary>
	/// Stage parameters set the rush speed, count and pause, with a fallback when BOSSVAR_005 is 0
	/// or less. The boss centres at Z 23, orbits half a turn around the player, rushes
	/// ATK_NB_RUSH_NUM times with a pull-back between rushes, then leaves to Z 30. Camera aim is 0
	/// during the attack and set back to 1 at the end.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkB() {
		float v005 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		int   v006 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		float v007 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		if (v005 <= 0.0f) {
			v005 = 5.0f;
			v006 = 3;
			v007 = 2.0f;
		}
		ATK_NB_RUSH_SPEED = Mathf.Clamp(v005, 0.1f, 20.0f);
		ATK_NB_RUSH_NUM = Mathf.Clamp(v006, 1, 5);
		ATK_NB_WAIT3 = Mathf.Clamp(v007, 0.01f, 10.0f);
		m_MakeMap.ChaseCamera.SetBossAim(0);
		m_RejectCounterAttack = false;
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMovePX(0.0f, ATK_NB_POS_Z0, ATK_NB_POS_SPEED0));
		// m_Side 0 (player on the left) gives side = +1, which mirrors both the camera path and
		// the orbit direction.
		m_Side = (m_MakeMap.GetPlayerX() < 0) ? 0 : 1;
		float side = (m_Side == 0) ? 1.0f : -1.0f;
		{
			Vector3[] tipPoints = new Vector3[3];
			cChaseCamera cc = m_MakeMap.ChaseCamera;
			tipPoints[0] = cc.m_CameraBasePos;
			tipPoints[1] = cc.m_CameraBasePos + Vector3.right * ATK_NB_CAMPOS_R1 * side + Vector3.up * ATK_NB_CAMPOS_U1 + Vector3.forward * ATK_NB_CAMPOS_F1;
			tipPoints[2] = cc.m_CameraBasePos + Vector3.right * ATK_NB_CAMPOS_R2            + Vector3.up * ATK_NB_CAMPOS_U2 + Vector3.forward * ATK_NB_CAMPOS_F2;
			// The Catmull-Rom samples become the position path. sum[i] holds the arc length up to
			// sample i, and CameraFuncNB uses it to move at even speed along the curve.
			IEnumerable<Vector3> smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_NB_DIVISIONS, false);
			m_CameraSPos = new List<Vector3>(smoothTip);
			sum = new float[m_CameraSPos.Count];
			m_totalSum = 0.0f;
			for(int i = 0; i < m_CameraSPos.Count - 1; i++) {
				sum[i] = m_totalSum;
				m_totalSum += Vector3.Distance(m_CameraSPos[i + 1], m_CameraSPos[i]);
			}
			sum[m_CameraSPos.Count - 1] = m_totalSum;
			
			if(m_Side == 0) {
				tipPoints[0] = new Vector3(0, -90f, cc.CameraPitchOld);
				tipPoints[1] = new Vector3(0, 0, ATK_NB_CAMROT_P1);
				tipPoints[2] = new Vector3(0, 90f, ATK_NB_CAMROT_P2);
			}
			else {
				tipPoints[0] = new Vector3(0, 270f, cc.CameraPitchOld);
				tipPoints[1] = new Vector3(0, 180, ATK_NB_CAMROT_P1);
				tipPoints[2] = new Vector3(0, 90f, ATK_NB_CAMROT_P2);
			}
			smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_NB_DIVISIONS, false);
			m_CameraSAng = new List<Vector3>(smoothTip);
			m_index = 0;
			m_time1 = 0.0f;
			m_Back = false;
		}
		// With the fallback values, rushTime = 5 / 5 = 1 s, and the camera timer is 1 * 2 + (2 + 1
		// * 2) * 3 = 14 s.
		float rushTime = ATK_NB_WAIT2 / ATK_NB_RUSH_SPEED;
		m_MakeMap.BossCamera = (ATK_NB_WAIT1 * 2.0f) + (ATK_NB_WAIT3 + rushTime * 2.0f) * ATK_NB_RUSH_NUM;
		m_MakeMap.ChaseCamera.func1 = CameraFuncNB;
		StartCoroutine(ActionTypeAtkNB1());
		{
			float time1 = ATK_NB_WAIT1;
			cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_NB_MOVE_EASE);
			// The orbit rotates the boss's offset from the player by up to 180 degrees. X is
			// scaled by sz/sx and Z by sx/sz, which turns the circle into an ellipse. At the end
			// the boss sits mirrored across the player in Z, with X reduced by ATK_NB_MOVE_SX and
			// clamped to ±ATK_NB_RANGE_X.
			float sx = 2.6f;
			float sz = 0.3f;
			float x0 = m_X - m_MakeMap.GetPlayerX();
			float z0 = m_Z - m_MakeMap.GetPlayerZ() + m_MakeMap.GetBossZ();
			while(time1 > 0f){
				time1 -= Time.deltaTime;
				float r1 = (ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1;
				float r2 = -side * ease(0, 1.0f, r1, 1.0f) * Mathf.Deg2Rad * 180.0f;
				float cth = Mathf.Cos(r2);
				float sth = Mathf.Sin(r2);
				m_X = Mathf.Clamp(m_MakeMap.GetPlayerX() + (x0 * cth - z0 * sth * sz / sx) * ATK_NB_MOVE_SX, -ATK_NB_RANGE_X, ATK_NB_RANGE_X);
				m_Z = m_MakeMap.GetPlayerZ() + x0 * sth * sx / sz + z0 * cth - m_MakeMap.GetBossZ();
				ResetCollision2D();
				yield return 0;
			}
		}
		StartCoroutine(ActionTypeAtkNB4());
		{
			// ease(start, change, t, duration) moves X toward the player and Z toward the player's
			// Z + ATK_NB_POS_Z2 over rushTime.
			cChaseInterpolate.Function ease = cChaseInterpolate.Ease(ATK_NB_RUSH_EASE);
			for(int i = 0; i < ATK_NB_RUSH_NUM; i++) {
				m_Anim.SetBool(STATE_ATTACK002, true);
				StartCoroutine(ActionTypeAtkNB5());
				float time1 = rushTime;
				float x1 = m_X;
				float x2 = m_MakeMap.GetPlayerX();
				float z1 = m_Z;
				while(time1 > 0f){
					time1 -= Time.deltaTime;
					float rate = (rushTime - time1) / rushTime;
					// x2 stops following the player for the last ATK_NB_RUSH_ZAN seconds of the
					// rush.
					if(time1 > ATK_NB_RUSH_ZAN) {
						x2 = m_MakeMap.GetPlayerX();
					}
					m_X = ease(x1, x2 - x1, rate, 1.0f);
					float z2 = m_MakeMap.GetPlayerZ() + ATK_NB_POS_Z2 - m_MakeMap.GetBossZ();
					m_Z = ease(z1, z2 - z1, rate, 1.0f);
					ResetCollision2D();
					yield return 0;
				}
				// Judging starts as each rush ends, and runs while the boss pauses for
				// ATK_NB_WAIT3.
				StartCoroutine(ActionTypeAtkNB3());
				m_Anim.SetBool(STATE_ATTACK002, false);
				yield return new WaitForSeconds(ATK_NB_WAIT3);
				// Pulls back to the player's Z + ATK_NB_POS_Z1 between rushes. The last rush has
				// no pull-back.
				if(i < ATK_NB_RUSH_NUM - 1) {
					time1 = rushTime;
					x1 = m_X;
					z1 = m_Z;
					while(time1 > 0f){
						time1 -= Time.deltaTime;
						float rate = (rushTime - time1) / rushTime;
						m_X = ease(x1, m_MakeMap.GetPlayerX() - x1, rate, 1.0f);
						float z2 = m_MakeMap.GetPlayerZ() + ATK_NB_POS_Z1 - m_MakeMap.GetBossZ();
						m_Z = ease(z1, z2 - z1, rate, 1.0f);
						ResetCollision2D();
						yield return 0;
					}
				}
			}
		}
		// The camera returns along the mirrored path while the boss moves ahead to Z 30.
		StartCoroutine(ActionTypeAtkNB2());
		yield return StartCoroutine(ActionMoveZ(ATK_NB_POS_Z3, 1.0f));
		yield return new WaitForSeconds(1.0f);
		m_MakeMap.ChaseCamera.SetBossAim(1);
		SetNotCollision2D(false);
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
	
	/// <summary>
	/// Spawns the ground-shock effect after ATK_NC_EF_TIME1, if the prefab is loaded.
	/// </summary>
	private IEnumerator ActionTypeAtkNC0(){
		yield return new WaitForSeconds(ATK_NC_EF_TIME1);
		if (m_GrandShock_00Org != null ) {
			GameObject obj1 = Instantiate(m_GrandShock_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj1.transform.parent = m_ControlObject.transform;
		}
	}
	/// <summary>
	/// After ATK_NC_EF_TIME2 it fires ATK_NC_EF_NUM pairs of cChaseBullet0542, one sliding left and
	/// one right. Each pair gets its own random drift in [-0.05, 0.1] * ATK_NC_SPREAD, mirrored by
	/// s. The sound plays with the first pair. It then waits for m_BulletNum to reach 0 and scores
	/// the dodge.
	/// </summary>
	private IEnumerator ActionTypeAtkNC1() {
		yield return new WaitForSeconds(ATK_NC_EF_TIME2);
		m_DistanceMin = LARGE_NUM;
		for (int i = 0; i < ATK_NC_EF_NUM; i++) {
			for(int x = 0; x < 2; x++) {
				cChaseBullet0542 enemy = new cChaseBullet0542(m_MakeMap.gameObject);
				
				if (enemy != null) {
					float s = (x == 0) ? -1f : 1f;
					enemy.BULLET_SPEED = ATK_NC_EF_SPEED0 * ATK_NC_EF_SPEED;
					enemy.BULLET_MOVE_X_SPEED = s * ATK_NC_EF_SLIDE_SPEED;
					enemy.BULLET_MOVE_X_TIME = ATK_NC_EF_SLIDE_TIME;
					enemy.BULLET_WAIT_TIME = ATK_NC_EF_WAIT;
					enemy.BULLET_MOVE_X_SPEED1 = s * UnityEngine.Random.Range(ATK_NC_SPREAD0, ATK_NC_SPREAD1) * ATK_NC_SPREAD;
					GameObject obj = enemy.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK_NC_EF_POS_Y, m_MakeMap.GetBossZ() + m_Z);
					if (obj == null) {
						enemy = null;
					}
					else {
						m_MakeMap.AddBullets(enemy);
					}
				}
			}
			if(i == 0) {
				PlayAudio(SE_POISON, null);
			}
			yield return new WaitForSeconds(ATK_NC_EF_INTERVAL);
		}
		while(m_BulletNum > 0) {
			yield return 0;
		}
		if (m_DistanceMin > ATK_NC_COOL) {
			m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (m_DistanceMin > 0.0f) {
			m_MakeMap.incNiceDodgeCount(true, false);
		}
	}

	/// <summary>
	/// With the defaults the guide waits 3 + 1 = 4 s; the floor of 0.01 s keeps the delay positive.
	/// </summary>
	private IEnumerator ActionTypeAtkNC2() {
		yield return new WaitForSeconds(Mathf.Max(ATK_NC_TUTORIAL + ATK_NC_EF_SLIDE_TIME, 0.01f));
		m_MakeMap.raceView.playActionGuide(ATK_NC_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}

	private IEnumerator ActionTypeAtkNC3() {
		yield return new WaitForSeconds(ATK_NC_EF_TIME3);
		m_MakeMap.BossCamera = ATK_NC_DOSIN_WAIT;
	}

	/// <summary>
	/// Stage parameters 8 to 14 share a fallback when BOSSVAR_008 is 0 or less. m_BulletNum is
	/// zeroed before the volley helper starts. The four helpers then run on their own timers while
	/// this coroutine holds the boss for ATK_NC_WAIT1 + ATK_NC_WAIT3, then waits ATK_NC_WAIT2.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkC() {
		float v008 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);
		float v009 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
		float v010 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
		float v011 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		float v012 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_012);
		float v013 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_013);
		float v014 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_014);
		if (v008 <= 0.0f) {
			v008 = 5.0f;
			v009 = 3.0f;
			v010 = 1.0f;
			v011 = 70f;
			v012 = 10.0f;
			v013 = 70f;
			v014 = 4.0f;
		}
		ATK_NC_EF_SPEED = Mathf.Clamp(v008, 0.1f, 20.0f);
		ATK_NC_WAIT2 = Mathf.Clamp(v009, 0.01f, 10.0f);
		ATK_NC_WAIT3 = Mathf.Clamp(v010, 0.01f, 5.0f);
		ATK_NC_ILL_RATE = Mathf.Clamp(v011, 0, 1000000f);
		ATK_NC_ILL_TIME = Mathf.Clamp(v012, 0.01f, 120);
		ATK_NC_ILL_MISS = Mathf.Clamp(v013, 0.1f, 100.0f);
		ATK_NC_SPREAD = Mathf.Clamp(v014, 0.0f, 10.0f);
		m_BulletNum = 0;
		m_RejectCounterAttack = false;
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_C;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionMoveZ(ATK_NC_POS_Z1, ATK_NC_POS_Z1_SPD));
		m_Anim.SetTrigger(STATE_ATTACK005);
		StartCoroutine(ActionTypeAtkNC0());
		StartCoroutine(ActionTypeAtkNC1());
		StartCoroutine(ActionTypeAtkNC2());
		StartCoroutine(ActionTypeAtkNC3());
		float time1 = ATK_NC_WAIT1 + ATK_NC_WAIT3;
		while(time1 > 0f) {
			time1 -= Time.deltaTime;
			ResetCollision2D();
			yield return 0;
		}
 		
		yield return new WaitForSeconds(ATK_NC_WAIT2);
		SetNotCollision2D(false);
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
	/// <summary>
	/// Uses the child collision named "bomb" as the hitbox. Without it the coroutine ends at once,
	/// leaving the counter flag and counter effect as they are.
	/// </summary>
	private IEnumerator ActionTypeAtkA1() {
		cChaseCollision[] ccs = m_ControlObject.GetComponentsInChildren<cChaseCollision>();
		GameObject bombObj = null;
		foreach (cChaseCollision cc in ccs) {
			if(cc.gameObject.name == "bomb") {
				bombObj = cc.gameObject;
				break;
			}
		}
		if(bombObj == null) {
			yield break;
		}
		
		Collider c1 = bombObj.GetComponent<Collider>();
		if (c1 != null) {
			// The hitbox turns on after ATK_A_DAMAGEON_TIME and stays on for ATK_A_DAMAGEOFF_TIME,
			// with the distance scoring done the same way as in the near attack B.
			yield return new WaitForSeconds(ATK_A_DAMAGEON_TIME);
			c1.enabled = true;
			cChaseAttackInfo cai = bombObj.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
	    	cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
			m_DistanceMin = LARGE_NUM;
			float time1 = ATK_A_DAMAGEOFF_TIME;
			while(time1 > 0f){
				time1 -= Time.deltaTime;
				if (m_DistanceMin > 0.0f) {
					Vector3 p = bombObj.transform.parent.InverseTransformPoint(m_MakeMap.GetPlayer().transform.position);
					float d = p.magnitude;
				if (m_DistanceMin > d) {
					m_DistanceMin = d;
				}
				if (m_MakeMap.DamageCameraCount > 0.0f || m_MakeMap.BarrierWaitCount > 0.0f) {
						m_DistanceMin = 0;
						// The push goes away from the boss: m_AttackASide (player left of the
						// boss) pushes toward -X.
						m_MakeMap.ChasePlayer.LaneAdd += (m_AttackASide) ? -ATK_A_PUSH_X : ATK_A_PUSH_X;
					}
				}
				yield return 0;
			}
	      	if (m_DistanceMin > ATK_A_COOL) {
				m_MakeMap.incNiceDodgeCount(false, false);
			}
			else if (m_DistanceMin > 0.0f) {
				m_MakeMap.incNiceDodgeCount(true, false);
			}
			Destroy(cai);
			cai = null;
			
			c1.enabled = false;
			// The side-press ends the counter here: m_CounterAttack is cleared, which also stops
			// the rim pulse after its current cycle, and the counter effect is destroyed.
			m_CounterAttack = false;
			if(m_CounterObj != null) {
				Destroy(m_CounterObj);
				m_CounterObj = null;
			}
		}
	}
	/// <summary>
	/// The side-press effect for the chosen side lives for ATK_A_EF_LIFE seconds, and the camera
	/// timer is bumped when it appears.
	/// </summary>
	private IEnumerator ActionTypeAtkA2(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		m_MakeMap.BossCamera = ATK_A_DOSIN_WAIT;
		GameObject sidePressObj = Instantiate(m_AttackASide ? m_SidePress_L_00Org : m_SidePress_R_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
		sidePressObj.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(ATK_A_EF_LIFE);
		Destroy(sidePressObj);
		sidePressObj = null;
	}

	private IEnumerator ActionTypeAtkA3(float waitTime) {
		yield return new WaitForSeconds(waitTime);
		m_MakeMap.raceView.playActionGuide(ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial);
	}

	/// <summary>
	/// This is the counter attack that Update forces. It does not clear m_RejectCounterAttack. The
	/// boss chases a point beside the player, presses, slides back, reappears on the far lane and
	/// runs forward to its old Z.
	/// </summary>
	protected override IEnumerator ActionTypeAtkA() {
		float v016 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_016);
		float v017 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_017);
		if (v016 <= 0.0f) {
			v016 = 5.0f;
			v017 = 2.0f;
		}
		ATK_A_MOVE_SPEED = Mathf.Clamp(v016, 0.1f, 20.0f);
		ATK_A_MOVE_TIME = Mathf.Clamp(v017, 0.01f, 10.0f);
		m_MakeMap.ChaseCamera.SetBossAim(0);
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		SetNotCollision2D(true);
		m_AttackASide = (m_MakeMap.GetPlayerX() < m_X);
		m_Anim.SetTrigger(m_AttackASide ? STATE_ATTACK003L : STATE_ATTACK003R);
		StartCoroutine(ActionTypeAtkA2(ATK_A_MOVE_TIME + ATK_A_EF_TIME));
		StartCoroutine(ActionTypeAtkA3(ATK_A_MOVE_TIME + ATK_A_TUTORIAL));
		
		float time1 = ATK_A_MOVE_TIME;
		float px0 = m_MakeMap.GetPlayerX();
		float pxAdd = 0.0f;
		// The target stays ATK_A_POS_X1 to the boss's side of the player, and flips to the other
		// side if that would pass ±ATK_A_RANGE_X. Example: player at 0.5 with the boss to the
		// right gives 0.5 + 1.6 = 2.1 > 1.5, so the offset becomes -1.6.
		if(px0 < m_X) {
			pxAdd = ATK_A_POS_X1;
			if(px0 + pxAdd > ATK_A_RANGE_X) {
				pxAdd = -ATK_A_POS_X1;
			}
		}
		else {
			pxAdd = -ATK_A_POS_X1;
			if(px0 + pxAdd < -ATK_A_RANGE_X) {
				pxAdd = ATK_A_POS_X1;
			}
		}
		float sx = m_MakeMap.GetLaneSize();
		float sz = 0.3f;

		while(time1 > 0f){
			time1 -= Time.deltaTime;
			float tx = Mathf.Clamp(m_MakeMap.GetPlayerX() + pxAdd, -ATK_A_RANGE_X, ATK_A_RANGE_X);
			float tz = m_MakeMap.GetPlayerZ() + ATK_A_POS_Z1;
			// Distance is measured with X scaled by lane size and Z by 0.3. The step is divided
			// back by the same scales, and the boss snaps to the target once it is within one
			// frame's move.
			Vector2 d2 = new Vector2((tx - m_X) * sx, (tz - m_Z - m_MakeMap.GetBossZ()) * sz);
			float moveLength = ATK_A_SPEED * ATK_A_MOVE_SPEED * Time.deltaTime;
			
			float d2mag = d2.magnitude;
			if (d2mag > moveLength) {
				m_X += d2.x * moveLength / (d2mag * sx);
				m_Z += d2.y * moveLength / (d2mag * sz);
			}
			else {
				m_X = tx;
				m_Z = tz - m_MakeMap.GetBossZ();
			}
			ResetCollision2D();
			yield return 0;
		}
		float oldZ = m_Z;
		m_Anim.SetTrigger(m_AttackASide ? STATE_ATTACK003L : STATE_ATTACK003R);
		StartCoroutine(ActionTypeAtkA1());
		yield return new WaitForSeconds(ATK_A_TOUCH_DOWN);

		// It slides back at ATK_A_BACK_SPEED for ATK_A_WAIT1 - ATK_A_TOUCH_DOWN: with the
		// defaults, 30 * 1.2 = 36 units.
		time1 = ATK_A_WAIT1 - ATK_A_TOUCH_DOWN;
		while(time1 > 0f) {
			time1 -= Time.deltaTime;
			m_Z -= ATK_A_BACK_SPEED * Time.deltaTime;
			ResetCollision2D();
			yield return 0;
		}
		m_Anim.SetTrigger(STATE_ATTACK003RUN);
		// The boss jumps to the lane opposite the player (±2). If the player has it targeted, the
		// target is released.
		m_X = (m_MakeMap.GetPlayerX() > 0) ? -2f : 2f;
		cChaseEnemy enemy = m_MakeMap.GetBoss();
		if(m_MakeMap.ChasePlayer.TappedEnemy == enemy) {
			m_MakeMap.ChasePlayer.TappedEnemy = null;
			enemy.Targeted = false;
		}
		// The run lasts until Z is back at oldZ: 36 / 10 = 3.6 s with the defaults.
		time1 = (oldZ - m_Z) / ATK_A_RUN_SPEED;
		while(time1 > 0f) {
			time1 -= Time.deltaTime;
			m_Z += ATK_A_RUN_SPEED * Time.deltaTime;
			ResetCollision2D();
			yield return 0;
		}
		m_Anim.SetTrigger(STATE_ATTACK003E);
		yield return new WaitForSeconds(ATK_A_WAIT2);
		m_MakeMap.ChaseCamera.SetBossAim(1);
		SetNotCollision2D(false);
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;

	}
	/// <summary>
	/// Pins the boss at m_LastZ for 10 seconds while fade components run in reverse. The counter
	/// flag is cleared so the rim pulse ends.
	/// </summary>
	override protected IEnumerator ActionTypeDead() {
		m_ActionRunning = true;
		m_CounterAttack = false;
		
		m_Action = eAction.ACTION_DEAD;
		MoveZ(m_LastZ, 0.5f);
		yield return 0;
		if(cBossBehaviour.m_FadeInL_00Org != null && m_ControlObject != null) {
			GameObject obj1 = Instantiate(cBossBehaviour.m_FadeInL_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj1.transform.parent = m_ControlObject.transform;
		}
		else {
			if(cBossBehaviour.m_FadeInL_00Org == null) {
				Logger.info("m_FadeInL_00Org null");
			}
			if(m_ControlObject == null) {
				Logger.info("m_ControlObject null");
			}
		}
		
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach(Eff_EnemyFade2 ef in efs) {
			ef.reverse = true;
			ef.m_DoStart = true;
		}
		float time1 = 10.0f;
		while(time1 > 0.0f) {
			time1 -= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}
		
		// コマンドが出ていたら消す
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
	
	/// <summary>
	/// Spawns the restart effect once, on the frame where curTime first crosses RESTART_EF_TIME.
	/// Example: 0.24 plus a 0.02 step reaches 0.26 and fires. The effect sits on the boss's shadow,
	/// and only if the prefab is set.
	/// </summary>
	private void CheckRestart(ref float curTime, float deltaTime) {
		if(curTime < RESTART_EF_TIME && curTime + deltaTime >= RESTART_EF_TIME) {
			var obj = m_MakeMap.GetBoss().GetShadow();
			if(obj != null) {
				if(m_Restart_00Org != null) {
					restartObj = Instantiate(m_Restart_00Org, obj.transform.position, obj.transform.rotation) as GameObject;
					restartObj.transform.parent = obj.transform;
					restartObj.transform.localScale = Vector3.one * RESTART_EF_SCALE;
				}
			}
		}
		curTime += deltaTime;
	}
	
	/// <summary>
	/// Pins the boss at X 0.5, Z 0 for 0.5 s plus RESTART_WAIT. curTime carries across both loops,
	/// so the effect time may fall in either.
	/// </summary>
	override protected IEnumerator ActionTypeRestart() {
		m_ActionRunning = true;
		m_Action = eAction.ACTION_RESTART;
		if (m_Anim != null) {
			m_Anim.SetBool(TR_RESTART_ENEMY, true);
		}
		m_Z = 0;
		m_X = 0.5f;
		ResetCollision2D();
		yield return 0;
		float time1 = 0.5f;
		float curTime = 0.0f;
		while(time1 > 0f){
			time1 -= Time.deltaTime;
			m_Z = 0;
			m_X = 0.5f;
			ResetCollision2D();
			
			CheckRestart(ref curTime, Time.deltaTime);
			
			yield return 0;
		}
		time1 = RESTART_WAIT;
		while(time1 > 0f){
			time1 -= Time.deltaTime;
			m_Z = 0;
			m_X = 0.5f;
			ResetCollision2D();
			
			CheckRestart(ref curTime, Time.deltaTime);
			
			yield return 0;
		}
		
		if(restartObj != null) {
			Destroy(restartObj);
			restartObj = null;
		}
		
		if(m_NextAction == m_Action) {
			m_NextAction = eAction.ACTION_RANDOM;
		}

		// Makes sure the boss escapes at least to AFTER_LIMIT_BREAK_ESCAPE: a limit of 20 with a
		// distance of 12 sets EscapeLength to 8.
		float dist = m_MakeMap.ChaseCamera.GetPlayerBossDistance();
		if(dist < AFTER_LIMIT_BREAK_ESCAPE ) {	// 限界追加逃げ距離に比べ近い
			// 限界追加逃げ距離と同値に
			EscapeLength = AFTER_LIMIT_BREAK_ESCAPE - dist;
		}
		
		m_ActionRunning = false;
	}
	
	// Update is called once per frame
	public override void Update () {
		base.Update();
		if(m_CounterAttack) {
			m_NextAction = eAction.ACTION_ATTACK_A;
			if(m_CounterObj == null) {
				if (m_Counter_00Org != null) {
					m_CounterObj = Instantiate(m_Counter_00Org, this.gameObject.transform.position, this.gameObject.transform.rotation) as GameObject;
					m_CounterObj.transform.parent = this.gameObject.transform;
				}
			}
		}
	}
}
