/*
 * Runs one chase-mode boss. It loads shared effect and bullet prefabs, reacts to hits and death,
 * and plays six attacks (A to F) plus death and restart actions through the base class's eAction
 * state. Each attack reads stage tuning values, falling back to defaults when the first is zero or
 * less, clamps them into the public tuning fields, then spawns bullets or effects from helper
 * coroutines. A, B, E and F grade the player's closest approach (DistanceMin) into a dodge count.
 * Update turns the control object toward the player, scaled by m_AimRate, which ActionAimOff and
 * ActionAimOn ramp down and up.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;

public class cBoss018Behaviour : cBossBehaviour
{
	/// <summary>
	/// Public so code outside this class can report distances. The attacks reset it to LARGE_NUM
	/// before a volley and compare it with a cool threshold afterwards. Attack F writes the backing
	/// field directly.
	/// </summary>
	public float DistanceMin
	{
		get 
		{
			return m_DistanceMin;
		}
		set 
		{
			m_DistanceMin = value;
		}
	}
	
	/// <summary>
	/// Builds the sound prefab path in preload, as "Assets/ABResources/Chase/Boss/SE/" + SE_NAME +
	/// ".prefab".
	/// </summary>
	public string SE_NAME = "bo_009002";
	/// <summary>攻撃アニメ名</summary>
	public string STATE_ATTACK001 = "Attack001";
	public string STATE_ATTACK002 = "Attack002";
	public string STATE_ATTACK003 = "Attack003";
	public string STATE_ATTACK004 = "Attack004";
	public string STATE_ATTACK005 = "Attack005";
	public string STATE_ATTACK006 = "Attack006";
	/// <summary>被弾アニメ名</summary>
	public string STATE_DAMAGE = "Damage";
	/// <summary>死亡アニメ名</summary>
	public string STATE_DEATH = "death";
	
	public float WALL_ATTACK_LIMIT;
	public float WALL_ATTACK_RADIUS = 1f;

	public string SE_FLY_LOOP = "se_chase_bahamutfury_fly_loop";
	public string SE_BIT_FLY = "se_chase_bahamutfury_bit_fly";
	public string SE_BIT_HIT = "se_chase_bahamutfury_bit_hit";
	public string SE_LIGHTBALL_HIT = "se_chase_bahamutfury_lightball_hit";
	public string SE_SPARK_LOOP = "se_chase_bahamutfury_spark_loop";
	public string SE_LASER_LOOP = "se_chase_bahamutfury_laser_loop";
	public string SE_SWORD_HIT = "se_sword_hit_02";
	
	/// <summary>
	/// Prefix for every effect prefab path loaded in preload.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type002/";
	public const string EFFCOMM = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/";
	/// <summary>
	/// Static, so one set of loaded originals is shared by all instances; each attack instantiates
	/// copies of them.
	/// </summary>
	private static GameObject m_BitMuzzle_00Org = null;
	private static GameObject m_BitMuzzle_01Org = null;
	private static GameObject m_Attack02_01Org = null;
	private static GameObject m_Attack02_02Org = null;
	private static GameObject m_Attack03_03Org = null;
	private static GameObject m_Attack04_02Org = null;
	private static GameObject m_SaveLaserGun_00Org = null;
	private static GameObject m_LaserGun_00Org = null;
	private static GameObject m_SeObjOrg = null;
	/// <summary>
	/// Guards the effect and bullet loads so they run once until unload clears it. The sound prefab
	/// is reloaded on every preload call regardless.
	/// </summary>
	private static bool m_Loaded = false;
	
	/// <summary>
	/// Marks "no approach recorded". A distance left at this value is above the cool thresholds, so
	/// it counts as an ordinary dodge (incNiceDodgeCount(false)).
	/// </summary>
	private const float LARGE_NUM = 10000f;
	public float ACTION_WAIT = 0.5f;
	/// <summary>
	/// Each moving attack picks its lane position at random between -ATK_LIMIT_X and ATK_LIMIT_X.
	/// </summary>
	public float ATK_LIMIT_X = 2.0f;
	
	public float ATK_A_WAIT1 = 1.0f;		// 動き時間
	public float ATK_A_WAIT2 = 3.0f;		// 終了待機時間
	public float ATK_A_EF_WAIT = 1.0f;
	public float ATK_A_SE_WAIT = 1.0f;
	public float ATK_A_EF_WAIT2 = 1.0f;
	public float ATK_A_EF_WAIT3 = 1.0f;
	public float ATK_A_EF_WAIT4 = 2.0f;
	public float ATK_A_WALL = 2.4f;
	public float ATK_A_EF_INTERVAL = 0.3f;
	public float ATK_A_EF_SCALE = 0.3f;
	/// <summary>
	/// Heights for attack A: [0] is where a bit starts, [1] its intermediate point, and [2] the
	/// landing point given to both the bit and its 0188 marker.
	/// </summary>
	public float[] ATK_A_EF_POS_Y = {40f, 20f, -10f};
	public float ATK_A_POS_Z = 70.0f;
	public float ATK_A_TUTORIAL = 2.0f;
	public eActionGuide ATK_A_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_A_COOL = 2.0f;
	public float ATK_A_AIMOFF_TIME = 1.0f;
	public float ATK_A_AIMON_TIME = 1.0f;
	public float ATK_A_START_WAIT1 = 3.0f;
	public float ATK_A_START_WAIT2 = 2.0f;
	public float ATK_A_EF_LIFE = 1.5f;
	public float ATK_A_AREA = 3f;
	public float ATK_A_LIFE_TIME1 = 0.833333f;
	public float ATK_A_LIFE_TIME2 = 1.0f;
	public float ATK_B_WAIT1 = 1.0f;		// 動き時間
	public float ATK_B_POS_SPD = 0.5f;
	public float ATK_B_POS_Z = 40f;
	/// <summary>
	/// Attack B charge timing: the first three entries are delays before each hand effect appears,
	/// and the fourth is the delay before firing. With the defaults, firing begins 2.3 s after the
	/// helper starts.
	/// </summary>
	public float[] ATK_B_EF1_WAIT = {0.1f, 0.1f, 0.1f, 2.0f};
	/// <summary>
	/// [0] is the delay before the attack B mouth effect appears; [1] is how long it lives before
	/// being destroyed.
	/// </summary>
	public float[] ATK_B_EF2_WAIT = {1.5f, 2.0f};
	public float ATK_B_EF_SPEED0 = 1.0f;
	public float ATK_B_EF_SPEED = 5.0f;
	public float ATK_B_EF_SCALE0 = 1.0f;
	public float ATK_B_EF_SCALE = 1.0f;
	public float ATK_B_EF_FIRE_ANGLE = 120.0f;
	public int ATK_B_EF_NUM = 3;
	public float ATK_B_WAIT2 = 3.0f;		// 終了待機時間
	public float ATK_B_TUTORIAL = 2.0f;
	public eActionGuide ATK_B_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_B_COOL = 2.0f;
	public float ATK_B_EF_MOVE_SY = 3.0f;
	public float ATK_B_START_WAIT1 = 3.0f;
	public float ATK_B_START_WAIT2 = 2.0f;
	public float ATK_B_WAIT3 = 3.0f;
	public float ATK_B_WAIT4 = 1.0f;
	public float ATK_C_WAIT1 = 1.0f;		// 動き時間
	public float ATK_C_POS_SPD = 0.5f;
	public float ATK_C_POS_Z = 40f;
	public float ATK_C_EF1_TIME = 1.0f;
	public float ATK_C_EF1_WAIT = 1.0f;
	public float ATK_C_EF1_SPEED0 = 1.0f;
	public float ATK_C_EF1_SPEED = 5.0f;
	public float ATK_C_EF2_SPEED0 = 0.2f;
	public float ATK_C_EF2_SPEED = 5.0f;
	public float ATK_C_EF3_TIME = 0.5f;
	public float ATK_C_EF3_LIFE = 2.5f;
	public float ATK_C_TUTORIAL = 2.0f;
	public eActionGuide ATK_C_TUTORIAL_MARK;
	public float ATK_C_JUDGE_TIME = 1.0f;
	public float ATK_C_COOL = 2.0f;
	public float ATK_C_WAIT2 = 3.0f;		// 終了待機時間
	public float ATK_C_COLLISION_SCALE = 1.0f;
	public float ATK_C_COLLISION_RADIUS = 0.5f;
	public float ATK_C_DOSIN_WAIT = 1.0f;		// 動き時間
	public float ATK_C_START_WAIT1 = 3.0f;
	public float ATK_C_START_WAIT2 = 2.0f;
	/// <summary>
	/// Recomputed at the start of every attack D as TIME1 + TIME1 + TIME2 + TIME3, which gives 8 s
	/// with the defaults. It serves both as the loop length and as the camera hold.
	/// </summary>
	private float ATK_D_WAIT1 = 10.0f;
	public float ATK_D_FALL_WAIT = 1.0f;
	public float ATK_D_TIME1 = 2.0f;
	public float ATK_D_TIME2A = 0.5f;
	public float ATK_D_TIME2 = 2.0f;
	public float ATK_D_TIME3 = 2.0f;
	public float ATK_D_EF2_TIME = 3.0f;
	/// <summary>
	/// Added to ATK_D_TIME2, so the effect starts fading 0.5 s early. With the defaults it appears
	/// 3 s into ActionTypeAtkD2, fades at 4.5 s and is destroyed at 5.5 s.
	/// </summary>
	public float ATK_D_EF2_TIME2 = -0.5f;
	public float ATK_D_EF2_FADE = 1.0f;
	public float ATK_D_EF3_TIME = 0.2f;
	public float ATK_D_EF3_SPEED = 10.0f;
	/// <summary>
	/// Right, up and forward offsets for the side camera in CameraFuncD. The right offset is
	/// mirrored by m_Side.
	/// </summary>
	public float ATK_D_CAMPOS_R = -2.0f;
	public float ATK_D_CAMPOS_U;
	public float ATK_D_CAMPOS_F = 3.0f;
	public float ATK_D_CAMROT_P = 21.0f;
	public float ATK_D_POS_SPD1 = 0.5f;
	public float ATK_D_POS_Z1 = 30f;
	public float ATK_D_POS_X2 = 3f;
	public float ATK_D_POS_Y2 = 3f;
	public float ATK_D_TUTORIAL = 2.0f;
	public eActionGuide ATK_D_TUTORIAL_MARK = eActionGuide.SLIDE;
	public float ATK_D_AIMOFF_TIME = 0.5f;
	public float ATK_D_AIMON_TIME = 0.5f;
	public float ATK_D_COOL = 2.0f;
	public float ATK_D_START_WAIT1 = 3.0f;
	public float ATK_D_START_WAIT2 = 2.0f;
	public float ATK_E_POS_SPD = 0.5f;
	public float ATK_E_POS_Z = 40f;
	public float ATK_E_EF_TIME1 = 0.5f;
	public float ATK_E_EF_DIR_Y = -0.5f;
	public float ATK_E_EF_SPEED0 = 5.0f;
	public float ATK_E_EF_SPEED = 2.0f;
	public float ATK_E_EF_SCALE = 2.0f;
	public float ATK_E_EF_ANGLE = 100.0f;
	public int ATK_E_EF_NUM = 3;
	public float ATK_E_EF_INTERVAL = 0.5f;
	public float ATK_E_EF_LIMIT0 = 10.0f;
	public float ATK_E_EF_LIMIT = 1.0f;
	public float ATK_E_EF_LIFE = 10.0f;
	public Vector3 ATK_E_EF_OFS = new Vector3(0, -0.75f, -0.4f);
	public float ATK_E_COOL = 2.0f;
	public float ATK_E_TUTORIAL = 2.0f;
	public eActionGuide ATK_E_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_E_START_WAIT1 = 3.0f;
	public float ATK_E_START_WAIT2 = 2.0f;
	public float ATK_E_STRAIGHT_TIME = 0.5f;
	public float ATK_F_POS_SPD = 0.5f;
	public float ATK_F_POS_Z = 40f;
	public float ATK_F_WAIT1 = 2.0f;		// 動き時間
	public float ATK_F_WAIT2 = 1.0f;		// 終了待機時間
	public float ATK_F_EF_TIME1 = 1.0f;
	public float ATK_F_EF_SCALE = 1.0f;
	public float ATK_F_EF_TIME2 = 1.0f;
	public float ATK_F_EF_TIME3 = 0.1f;
	public float ATK_F_EF_WAIT = 5.0f;
	public float ATK_F_COOL = 2.0f;
	public float ATK_F_TUTORIAL = 2.0f;
	public eActionGuide ATK_F_TUTORIAL_MARK = eActionGuide.MOVE;
	public float ATK_F_START_WAIT1 = 3.0f;
	public float ATK_F_START_WAIT2 = 2.0f;
	public float AIM_WAIT = 0.5f;
	public float ATK_RS_AIMON_TIME = 0.5f;
	
	/// <summary>
	/// Closest approach for the running attack. It is reset to LARGE_NUM before each grading
	/// window.
	/// </summary>
	private float m_DistanceMin = LARGE_NUM;
	/// <summary>
	/// Anchors on the model: [0] holds the mouth effects and [1] and [2] are averaged into a hand
	/// or muzzle point. Attack B also puts a charge effect on each of [0] to [2].
	/// </summary>
	public GameObject[] m_PosObj = new GameObject[4];

	private int m_index;
	private List<Vector3> m_CameraSPos;
	private List<Vector3> m_CameraSAng;
	private float[] sum;
	private float m_totalSum;
	private float m_time1;
	/// <summary>
	/// 0 or 1, chosen at random in each attack D. It picks which side the boss moves to, the sign
	/// of the 0186 bullet speed, and the mirror direction of the camera.
	/// </summary>
	private int m_Side;
	/// <summary>
	/// Attack D's elapsed time and its 0..1 blend. CameraFuncD also reads the blend, so the camera
	/// follows the same ramp as the boss.
	/// </summary>
	private float m_curTime;
	private float m_curRate;
	private bool m_Back;
	private GameObject m_ControlObject;
	/// <summary>
	/// The z position saved at death. ActionTypeDead holds the boss at this depth while it fades.
	/// </summary>
	private float m_LastZ;
	/// <summary>
	/// Holds the current muzzle effect. It is shared by ActionTypeAtkA1 and ActionTypeAtkA3, and
	/// each one overwrites it and sets it back to null after destroying it.
	/// </summary>
	private GameObject m_RayObj;
	/// <summary>
	/// Last applied yaw in degrees. The aim code keeps it within -180..180 so the unwrapping step
	/// compares it with the target correctly.
	/// </summary>
	private float m_LastYDeg;
	/// <summary>
	/// 0..1 multiplier on how fast the boss turns toward the player. At 0 the yaw is frozen.
	/// </summary>
	private float m_AimRate;
	/// <summary>
	/// Counts down from AIM_WAIT after Start; Update skips aiming until it reaches 0.
	/// </summary>
	private float m_AimWait;
	/// <summary>
	/// Count of live bullets that the waiting loops watch. This class only ever sets it to 0; the
	/// loops end on changes made through the public field.
	/// </summary>
	public int m_BulletNum;
	/// <summary>
	/// The bit launch points of attack A, filled by name in ActionTypeAtkA1.
	/// </summary>
	private Transform[] rayAttach;

	/// <summary>
	/// ExecDamage1st returns rd and writes the adjusted damage into af_dv, which is the value
	/// passed to the base class at the end. Non-positive damage skips the reaction, rd of 0 takes
	/// the death branch, and anything else plays a hit. A flag of 0 adds the sword hit sound.
	/// </summary>
	public override void ExecDamage( long damageValue, int flag )
	{
		long af_dv = 0;
		long rd = ExecDamage1st(damageValue, ref af_dv);
		m_MakeMap.raceView.SetEnemyHp( Rebirth1.GM.cBattleParam.instance.enemy.hp, Rebirth1.GM.cBattleParam.instance.enemy.hpMax);

		if (damageValue <= 0)
		{
			// do nothing
		}
		else if (rd == 0)
		{
			if( flag == 0 )
			{
				PlayAudio(SE_SWORD_HIT);
			}
			m_Anim.SetBool( STATE_DEATH, true );

			// Drops lock-on and disables every child collider, so the dying boss can no longer be
			// targeted or collided with.
			cChaseCollision[] cc = GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision cci in cc)
			{
				cci.m_LockOn = false;
				cci.m_LockOnNext = false;
				Collider c_c = cci.gameObject.GetComponent<Collider>();
				if(c_c)
				{
					c_c.enabled = false;
				}
			}
			// Saved before ExecDead so that ActionTypeDead can keep the boss at the depth where it
			// died.
			m_LastZ = m_Z;
			ChaseEnemy.Move2D.SetDirection(0f, 0f);
			// Read before m_NextAction and ExecDead change the state, so the check below sees the
			// attack that was running when the killing hit landed.
			eAction action = m_Action;
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();		// クラス内での死亡処理
			// Attack D leaves the boss raised and turned toward the player's side. When death
			// comes during D, its skinned meshes are hidden outright.
			if (action == eAction.ACTION_ATTACK_D)
			{
				SkinnedMeshRenderer[] smra = GetComponentsInChildren<SkinnedMeshRenderer>();
				foreach (SkinnedMeshRenderer smri in smra)
				{
					smri.enabled = false;
				}
			}
		}
		else
		{
			if( flag == 0 )
			{
				PlayAudio(SE_SWORD_HIT);
			}
			// The damage animation plays only while the boss is moving or in chance time;
			// otherwise the hit shows no reaction animation.
			if (IsActionMove() || IsChanceTime())
			{
				m_Anim.SetBool( STATE_DAMAGE, true );
			}
			ChaseEnemy.Move2D.SetDirection(0f, 0f);
		}
		base.ExecDamage(af_dv, flag);
	}
	
	/// <summary>
	/// Returns early when m_MakeMap is null, leaving m_Loaded false so a later call can still load
	/// everything. Start calls this before base.Start.
	/// </summary>
	public override void preload()
	{
		if(m_MakeMap==null)
		{
			return;
		}
		
		//-------------- SE(サウンド)
		m_SeObjOrg = Rebirth1.Sys.cResources.Load("Assets/ABResources/Chase/Boss/SE/"+SE_NAME+".prefab",typeof(GameObject)) as GameObject;
		
		if(!m_Loaded)
		{
			//-------------- エフェクト
			m_BitMuzzle_00Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss009_Type002_BitMuzzle_00.prefab",typeof(GameObject)) as GameObject;
			m_BitMuzzle_01Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss009_Type002_BitMuzzle_01.prefab",typeof(GameObject)) as GameObject;
			m_Attack02_01Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss009_Type002_Attack02_01.prefab",typeof(GameObject)) as GameObject;
			m_Attack02_02Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss009_Type002_Attack02_02.prefab",typeof(GameObject)) as GameObject;
			m_Attack03_03Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss009_Type002_Attack03_03.prefab",typeof(GameObject)) as GameObject;
			m_Attack04_02Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss009_Type002_Attack04_02.prefab",typeof(GameObject)) as GameObject;
			m_SaveLaserGun_00Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss009_Type002_SaveLaserGun_00.prefab",typeof(GameObject)) as GameObject;
			m_LaserGun_00Org = Rebirth1.Sys.cResources.Load(EFFPATH+"Eff_Boss009_Type002_LaserGun_00.prefab",typeof(GameObject)) as GameObject;

			Rebirth1.Chase.cChaseBullet0181.preload();
			Rebirth1.Chase.cChaseBullet0182.preload();
			Rebirth1.Chase.cChaseBullet0183.preload();
			Rebirth1.Chase.cChaseBullet0184.preload();
			Rebirth1.Chase.cChaseBullet0185.preload();
			Rebirth1.Chase.cChaseBullet0186.preload();
			Rebirth1.Chase.cChaseBullet0187.preload();
			Rebirth1.Chase.cChaseBullet0188.preload();
			m_Loaded = true;
		}
	}
	
	/// <summary>
	/// Static, so it clears the originals for every instance and resets m_Loaded, which lets the
	/// next preload load everything again.
	/// </summary>
	public static void unload()
	{
		m_BitMuzzle_00Org = null;
		m_BitMuzzle_01Org = null;
		m_Attack02_01Org = null;
		m_Attack02_02Org = null;
		m_Attack03_03Org = null;
		m_Attack04_02Org = null;
		m_SaveLaserGun_00Org = null;
		m_LaserGun_00Org = null;
		m_SeObjOrg = null;
		Rebirth1.Chase.cChaseBullet0181.unload();
		Rebirth1.Chase.cChaseBullet0182.unload();
		Rebirth1.Chase.cChaseBullet0183.unload();
		Rebirth1.Chase.cChaseBullet0184.unload();
		Rebirth1.Chase.cChaseBullet0185.unload();
		Rebirth1.Chase.cChaseBullet0186.unload();
		Rebirth1.Chase.cChaseBullet0187.unload();
		Rebirth1.Chase.cChaseBullet0188.unload();
		m_Loaded = false;
	}
	
	/// <summary>
	/// The order matters: preload fills the prefabs, and m_Anim is found before base.Start. After
	/// base.Start, m_MakeMap supplies the control object that the aim and attacks rotate.
	/// </summary>
	public override void Start ()
	{
		preload();
		
		m_XMax		= 2f;		// 安全のため
		m_XSpeed	= 2f;		// 安全のため

		m_ActionRunning = false;
		m_Anim = GetComponentInChildren<Animator>();
		
		base.Start();
		
		if (m_MakeMap != null)
		{
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}

		if (m_SeObjOrg != null)
		{
			// The sound instance is parented to the boss's parent rather than the boss, then
			// linked into m_SeBody's audio component. The fly loop only plays when the prefab
			// loaded.
			GameObject obj = Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			obj.transform.parent = gameObject.transform.parent;
			cChaseAudioClip sec = m_SeBody.GetComponent<cChaseAudioClip>();
			if (sec != null)
			{
				sec.m_ReferAudioObj = obj;
			}
			PlayAudio(SE_FLY_LOOP);
		}
		// The aim starts at full rate but waits AIM_WAIT seconds, counted down in Update, before
		// it first turns the boss.
		m_LastYDeg = -180f;
		m_AimRate = 1f;
		m_AimWait = AIM_WAIT;
		
		IllSize = 2;
	}

	/// <summary>
	/// Spawns the muzzle effect and collects its launch points. After ATK_A_EF_WAIT2 it fires six
	/// bits, each paired with a 0188 landing marker around the player, ATK_A_EF_INTERVAL apart,
	/// then destroys the muzzle.
	/// </summary>
	IEnumerator ActionTypeAtkA1()
	{
		m_RayObj = Instantiate( m_BitMuzzle_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;
		m_RayObj.transform.parent = m_ControlObject.transform;
		
		// Child names "Attach_RayBall_R_NN" go to index NN and "_L_NN" to 4+NN;
		// "Attach_RayBall_L_02" lands in slot 6. The two-character suffix must parse as an
		// integer, and for R it must be 0..7 and for L 0..3 to stay inside the eight slots.
		rayAttach = new Transform[8];
		Transform[] ta = m_RayObj.GetComponentsInChildren<Transform>();
		foreach (var t in ta)
		{
			int nl = t.name.Length;
			if (nl >= 17)
			{
				if (t.name.Substring(0, 17) == "Attach_RayBall_R_")
				{
					if (nl >= 19)
					{
						rayAttach[int.Parse(t.name.Substring(17, 2))] = t;
					}
				}
				else if (t.name.Substring(0, 17) == "Attach_RayBall_L_")
				{
					if (nl >= 19)
					{
						rayAttach[4 + int.Parse(t.name.Substring(17, 2))] = t;
					}
				}
			}
		}
		StartCoroutine(ActionTypeAtkA2());
		yield return new WaitForSeconds(ATK_A_EF_WAIT2);
		// rsx turns boss-local x into lane units, and rsz scales z offsets by 10/3. With
		// ATK_A_AREA 3, a circle sample of (0.5, -0.2) moves the landing by 1.5 * rsx in x and -2
		// in z.
		float rsx = 1.0f / m_MakeMap.GetLaneSize();
		float rsz = 10.0f / 3.0f;
		// The player's position is sampled once, so all six landings cluster around where the
		// player was when the volley began.
		float px = m_MakeMap.GetPlayerX();
		float pz = m_MakeMap.GetPlayerZ();
		
		for (int i = 0; i < 3; i++)
		{
			for (int j = 0; j < 2; j++)
			{
				cChaseBullet0181 bullet181 = new cChaseBullet0181(m_MakeMap.gameObject);
				if (bullet181 != null)
				{
					// Pair i fires from right point i (j = 0) and then left point 4+i (j = 1),
					// alternating sides.
					Vector3 p = m_ControlObject.transform.InverseTransformPoint(rayAttach[i + (j == 0 ? 0 : 4)].position);
					// A bit goes from the high start point pew, through pst, to the landing point
					// pwork. pst's x lies 20% of the way from the player toward the start: with px
					// 0 and pew.x 5, wx is 1.
					Vector3 pew = new Vector3(p.x / m_ScaleX, ATK_A_EF_POS_Y[0], pz);
					float wx = Mathf.Lerp(px, pew.x, 0.2f);
					float wy = ATK_A_EF_POS_Y[1];
					Vector3 pst = new Vector3(wx, wy, pz);

					Vector2 offsetPos = Random.insideUnitCircle * ATK_A_AREA;
					Vector3 pwork = new Vector3(px + offsetPos.x * rsx, ATK_A_EF_POS_Y[2], pz + offsetPos.y * rsz);
					cChaseBullet0188 b0188 = new cChaseBullet0188(m_MakeMap.gameObject);
					if (b0188 != null)
					{
						b0188.LIFE_TIME1 = ATK_A_EF_LIFE;
						b0188.LIFE_TIME2 = ATK_A_LIFE_TIME2;
						b0188.m_Bit = bullet181;
						float diffX = (px - m_X) * 2.6f;
						float diffZ = (pz - m_Z - m_MakeMap.GetBossZ()) * 0.3f;
						// The marker is entered first and given the bit through m_Bit. If the
						// marker fails to enter, the bit is dropped too.
						GameObject objdx = b0188.EntryDirect(m_MakeMap.gameObject.transform, pwork.x, 0f, pwork.z, ATK_A_EF_SCALE);
						if (objdx == null)
						{
							// A failed 0188 entry clears the local variable, and the bit below
							// is then skipped.
							bullet181 = null;
						}
						else
						{
							mbChaseLight cl = objdx.GetComponentInChildren<mbChaseLight>();
							if(cl!=null)
							{
								// Points the marker's light at the player object.
								cl.m_Target = m_MakeMap.ChasePlayer.GetPlayer();
							}
								
							m_MakeMap.AddBullets(b0188);
						}
					}
					
					if (bullet181 != null)
					{
						bullet181.LIFE_LIMIT1 = ATK_A_EF_LIFE;
						GameObject obj = bullet181.EntryDirect(m_MakeMap.gameObject.transform, pew, pst, pwork);
						if( obj != null )
						{
							m_MakeMap.AddBullets( bullet181 );
						}
					}
				}
				// The wait sits inside the inner loop, so the six launches are evenly spaced; at
				// 0.3 s that is 1.8 s in total before the muzzle is destroyed.
				yield return new WaitForSeconds(ATK_A_EF_INTERVAL);
			}
		}
		Object.Destroy( m_RayObj );
		m_RayObj = null;
	}

	/// <summary>
	/// Started by ActionTypeAtkA1 before its first wait, so the guide shows ATK_A_EF_WAIT2 +
	/// ATK_A_TUTORIAL seconds (3 s by default) after the muzzle appears.
	/// </summary>
	IEnumerator ActionTypeAtkA2()
	{
		yield return new WaitForSeconds(ATK_A_EF_WAIT2 + ATK_A_TUTORIAL);
		m_MakeMap.raceView.playActionGuide( ATK_A_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}
	
	/// <summary>
	/// Shows the second muzzle effect after the bits land. It overwrites the shared m_RayObj and
	/// clears it again after ATK_A_EF_WAIT4.
	/// </summary>
	IEnumerator ActionTypeAtkA3()
	{
		yield return new WaitForSeconds(ATK_A_EF_WAIT3);
		m_RayObj = Instantiate( m_BitMuzzle_01Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;
		m_RayObj.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(ATK_A_EF_WAIT4);
		Object.Destroy( m_RayObj );
		m_RayObj = null;
	}

	/// <summary>
	/// Launches ActionTypeAtkA1 exactly once, on the frame the accumulated time crosses
	/// ATK_A_EF_WAIT. For example, 0.98 + 0.033 reaches 1.013 and fires; after that curTime is no
	/// longer below the wait. Time only grows, so it never fires again.
	/// </summary>
	private void CheckAtkA(ref float curTime, float deltaTime, float tgtX, float tgtZ)
	{
		float allTime = curTime + deltaTime;
		if (curTime < ATK_A_EF_WAIT && allTime >= ATK_A_EF_WAIT)
		{
			// 魔法陣発射
			StartCoroutine(ActionTypeAtkA1());
		}

		curTime = allTime;
	}
	
	/// <summary>
	/// 攻撃A(ビット射出)
	/// </summary>
	protected override IEnumerator ActionTypeAtkA()
	{
		float param001 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		float param002 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		float param003 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		// Only param001 is tested: when it is zero or less all three take defaults. Otherwise
		// param002 and param003 are used as read and clamped, so a scale of 0 becomes 0.1.
		if (param001 <= 0)
		{
			param001 = 0.3f;
			param002 = 1.0f;
			param003 = 3.0f;
		}
		// 弾間隔
		ATK_A_EF_INTERVAL = Mathf.Clamp(param001, 0.01f, 3f);
		// 弾サイズ
		ATK_A_EF_SCALE = Mathf.Clamp(param002, 0.1f, 10f);
		// 落下時間
		ATK_A_WAIT2 = Mathf.Clamp(param003, 0.01f, 10f);
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;

		// The base helpers hold the attack until the boss and run are ready; ATK_A_START_WAIT1 and
		// ATK_A_START_WAIT2 are passed through to them.
		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_A_START_WAIT1, ATK_A_START_WAIT2));

		SetNotCollision2D(true);
		
		// Camera aim goes to 0 and the boss's yaw eases to straight ahead, so the bits launch from
		// a fixed pose.
		m_MakeMap.ChaseCamera.SetBossAim(0f);
		StartCoroutine(ActionAimOff(ATK_A_AIMOFF_TIME));

		m_Anim.SetTrigger( STATE_ATTACK001 );
		float wt1 = ATK_A_WAIT1;
		float bx = m_X;
		float ex = UnityEngine.Random.Range(-ATK_LIMIT_X, ATK_LIMIT_X);
		float t = 0.0f;
		float bz = m_Z;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		// Resets the approach distance and bullet count before the volley, so the grading below
		// sees only this attack.
		DistanceMin = LARGE_NUM;
		m_BulletNum = 0;
		// r runs from 0 to 1 over ATK_A_WAIT1. ease gets start bx, change ex - bx and r over a
		// duration of 1, so the boss reaches ex once r is 1.
		while (wt1 > 0f)
		{
			wt1 -= Time.deltaTime;
			float r = Mathf.Clamp01((ATK_A_WAIT1-wt1) / ATK_A_WAIT1);
			m_X = ease(bx, ex - bx, r, 1f);
			// Recomputed each frame because the player keeps advancing, which keeps the boss
			// ATK_A_POS_Z ahead of the player in boss-relative z.
			float tgtZZ = m_MakeMap.GetPlayerZ() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			m_Z = ease(bz, tgtZZ - bz, r, 1f);
			// t is shared by all four loops, so the volley starts ATK_A_EF_WAIT after movement
			// begins, whichever loop is running then.
			CheckAtkA(ref t, Time.deltaTime, 0f, 0f);
			ResetCollision2D();
			// Checks for death each frame and leaves at once if it came, without restoring the
			// collision, aim or running flags.
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// Holds position until the bit count turns non-zero, then the next loop holds until it
		// drops back to zero.
		while (m_BulletNum == 0)
		{
			m_X = ex;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkA(ref t, Time.deltaTime, 0f, 0f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		while (m_BulletNum > 0)
		{
			m_X = ex;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkA(ref t, Time.deltaTime, 0f, 0f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// Threshold is ATK_A_COOL plus half the bit size: 2.0 + 0.15 = 2.15 with the defaults. A
		// minimum of 3 counts as an ordinary dodge, 1 as a nice dodge, and 0 or less (a hit)
		// records nothing.
		if (DistanceMin > ATK_A_COOL + (ATK_A_EF_SCALE * 0.5f))
		{
			m_MakeMap.incNiceDodgeCount(false);
		}
		else if (DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true);
		}
		m_Anim.SetTrigger( STATE_ATTACK001 );
		StartCoroutine(ActionTypeAtkA3());

		// Opens the window in which ExecDamage plays the damage animation.
		m_ChanceTime = true;
		wt1 = ATK_A_WAIT2;
		while (wt1 > 0f)
		{
			wt1 -= Time.deltaTime;
			m_X = ex;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkA(ref t, Time.deltaTime, 0f, 0f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		
		// Restores camera aim and ramps m_AimRate back to 1 without waiting for it.
		m_MakeMap.ChaseCamera.SetBossAim(1f);
		StartCoroutine(ActionAimOn(ATK_A_AIMON_TIME));
		
		rayAttach = null;
		
		SetNotCollision2D(false);
		// Only replaces the next action if nothing else, such as death, has changed it meanwhile.
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
		
	/// <summary>
	/// Runs the charge effects, fires the fan of 0183 bullets from between the hands, then waits
	/// for the bullets to clear and grades the dodge.
	/// </summary>
	IEnumerator ActionTypeAtkB1()
	{
		GameObject[] ef1s = new GameObject[3];

		for (int i = 0; i < 3; i++)
		{
			yield return new WaitForSeconds(ATK_B_EF1_WAIT[i]);
			ef1s[i] = Instantiate( m_Attack02_01Org, m_PosObj[i].transform.position, m_PosObj[i].transform.rotation ) as GameObject;
			ef1s[i].transform.parent = m_PosObj[i].transform;
		}
		yield return new WaitForSeconds(ATK_B_EF1_WAIT[3]);
		
		m_BulletNum = 0;
		DistanceMin = LARGE_NUM;
		
		float rsx = 1.0f / m_MakeMap.GetLaneSize();
		float rsz = 10.0f / 3.0f;
		
		// The midpoint of the hands, taken into boss-local space and then into lane x and absolute
		// z. The boss's m_X and m_Z are added back in.
		Vector3 handPos = (m_PosObj[1].transform.position + m_PosObj[2].transform.position) * 0.5f;
		Vector3 p = m_ControlObject.transform.InverseTransformPoint(handPos);
		float x1 = m_X + p.x * rsx;
		float y1 = p.y;
		float z1 = m_MakeMap.GetBossZ() + m_Z + p.z * rsz;

		float z2 = m_MakeMap.GetPlayerOffset();
		// Angle step and centre index for the fan. With 3 bullets over 120°, the step is 60 and
		// iSub is 1, giving -60, 0, +60. With 4 the step is 40 and iSub is 1, giving -40, 0, 40,
		// 80. A single bullet fires straight along the boss's yaw.
		float ang = ATK_B_EF_NUM <= 1 ? 0f : ATK_B_EF_FIRE_ANGLE / (ATK_B_EF_NUM-1);
		int iSub = (ATK_B_EF_NUM-1) / 2;
		Vector3 eang = m_ControlObject.transform.localRotation.eulerAngles;
		for (int i = 0; i < ATK_B_EF_NUM; i++)
		{
			cChaseBullet0183 bullet183 = new cChaseBullet0183(m_MakeMap.gameObject);
			if (bullet183 != null)
			{
				bullet183.BULLET_SPEED = ATK_B_EF_SPEED0 * ATK_B_EF_SPEED;
				bullet183.BULLET_SCALE = ATK_B_EF_SCALE0 * ATK_B_EF_SCALE;
				bullet183.BULLET_SCALE_Y = ATK_B_EF_MOVE_SY;
				GameObject obj = bullet183.EntryDirect(m_MakeMap.gameObject.transform, x1, y1, z1, eang.y + ang * (i - iSub));
				if (obj == null)
				{
					bullet183 = null;
				}
				else
				{
					m_MakeMap.AddBullets(bullet183);
				}
			}
			// Fires one bullet per frame.
			yield return 0;
		}
		// The charge effects are removed once all bullets are out.
		for (int i = 0; i < 3; i++)
		{
			Object.Destroy(ef1s[i]);
		}

		while (m_BulletNum > 0)
		{
			yield return 0;
		}

		// A plain threshold of ATK_B_COOL here, with no size margin as in attack A.
		if (DistanceMin > ATK_B_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false);
		}
		else if (DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true);
		}
	}
		
	IEnumerator ActionTypeAtkB2()
	{
		yield return new WaitForSeconds(ATK_B_EF2_WAIT[0]);
		GameObject ef2 = Instantiate( m_Attack02_02Org, m_PosObj[0].transform.position, m_PosObj[0].transform.rotation ) as GameObject;
		ef2.transform.parent = m_PosObj[0].transform;
		yield return new WaitForSeconds(ATK_B_EF2_WAIT[1]);
		Object.Destroy( ef2 );
	}
		
	IEnumerator ActionTypeAtkB3()
	{
		yield return new WaitForSeconds(ATK_B_TUTORIAL);
		m_MakeMap.raceView.playActionGuide( ATK_B_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}
	
	protected override IEnumerator ActionTypeAtkB()
	{
		float param004 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		float param005 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		float param006 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		// The cast truncates, so 3.7 becomes 3 before clamping to 1..10.
		int   param007 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		float param008 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);
		if (param004 <= 0)
		{
			param004 = 5.0f;
			param005 = 1.0f;
			param006 = 120f;
			param007 = 3;
			param008 = 3.0f;
		}
		// 弾速度
		ATK_B_EF_SPEED = Mathf.Clamp(param004, 0.1f, 20f);
		// 弾サイズ
		ATK_B_EF_SCALE = Mathf.Clamp(param005, 0.1f, 10f);
		// 弾発射角度
		ATK_B_EF_FIRE_ANGLE = Mathf.Clamp(param006, 0.1f, 180f);
		// 弾の数
		ATK_B_EF_NUM = Mathf.Clamp(param007, 1, 10);
		// 終了待機
		ATK_B_WAIT2 = Mathf.Clamp(param008, 0.01f, 10f);

		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_B_START_WAIT1, ATK_B_START_WAIT2));

		SetNotCollision2D(true);

		float wt1 = ATK_B_WAIT1;
		float bx = m_X;
		float ex = UnityEngine.Random.Range(-ATK_LIMIT_X, ATK_LIMIT_X);
		float bz = m_Z;
		float tgtZ = m_Z;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		while (wt1 > 0f)
		{
			wt1 -= Time.deltaTime;
			float r = Mathf.Clamp01((ATK_B_WAIT1-wt1) / ATK_B_WAIT1);
			m_X = ease(bx, ex - bx, r, 1f);
			tgtZ = m_MakeMap.GetPlayerZ() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			m_Z = ease(bz, tgtZ - bz, r, 1f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// The three helpers run on their own. The action then waits ATK_B_WAIT4 and the run wait,
		// opens chance time for ATK_B_WAIT2, and can end while ActionTypeAtkB1 is still grading.
		m_Anim.SetTrigger( STATE_ATTACK002 );
		StartCoroutine(ActionTypeAtkB1());
		StartCoroutine(ActionTypeAtkB2());
		StartCoroutine(ActionTypeAtkB3());

		yield return new WaitForSeconds(ATK_B_WAIT4);
		yield return StartCoroutine(WaitForRun(ATK_B_WAIT3, 0.1f));
		
		m_ChanceTime = true;
		yield return new WaitForSeconds(ATK_B_WAIT2);
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
		
	/// <summary>
	/// Shows the attack C guide after the given delay.
	/// </summary>
	IEnumerator ActionTypeAtkC2(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide( ATK_C_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}

	/// <summary>
	/// Fires one 0184 shot from between the hands after ATK_C_EF1_TIME and grades after a fixed
	/// time rather than a bullet count. With the defaults, et1 is 1 / (1 * 5) = 0.2, the guide
	/// appears at 2.2 s and grading comes 0.2 + 1 / (0.2 * 5) = 1.2 s after the shot.
	/// </summary>
	IEnumerator ActionTypeAtkC1()
	{
		yield return new WaitForSeconds(ATK_C_EF1_TIME);
		m_DistanceMin = LARGE_NUM;
		
		cChaseBullet0184 bullet184 = new cChaseBullet0184(m_MakeMap.gameObject);
		if (bullet184 != null)
		{
			bullet184.BULLET_SPEED1 = ATK_C_EF1_SPEED0 * ATK_C_EF1_SPEED;
			bullet184.BULLET_SPEED2 = ATK_C_EF2_SPEED0 * ATK_C_EF2_SPEED;

			float rsx = 1.0f / m_MakeMap.GetLaneSize();
			float rsz = 10.0f / 3.0f;
			
			Vector3 handPos = (m_PosObj[1].transform.position + m_PosObj[2].transform.position) * 0.5f;
			Vector3 p = m_ControlObject.transform.InverseTransformPoint(handPos);
			float x1 = m_X + p.x * rsx;
			float y1 = p.y;
			float z1 = m_MakeMap.GetBossZ() + m_Z + p.z * rsz;
			float z2 = m_MakeMap.GetPlayerOffset();
			GameObject objX = bullet184.EntryDirect(m_MakeMap.gameObject.transform, x1, y1, z1);
			if( objX == null )
			{
				bullet184 = null;
			}
			else
			{
				m_MakeMap.AddBullets( bullet184 );
			}
		}

		float et1 = ATK_C_EF1_WAIT/(ATK_C_EF1_SPEED0 * ATK_C_EF1_SPEED);
		StartCoroutine(ActionTypeAtkC2(et1 + ATK_C_TUTORIAL));
		yield return new WaitForSeconds(et1 + ATK_C_JUDGE_TIME/(ATK_C_EF2_SPEED0 * ATK_C_EF2_SPEED));
		if (DistanceMin > ATK_C_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false);
		}
		else if (DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true);
		}
	}
	
	/// <summary>
	/// Spawns at m_PosObj[0] but is parented to the control object, so it turns with the boss
	/// rather than the anchor.
	/// </summary>
	IEnumerator ActionTypeAtkC3()
	{
		yield return new WaitForSeconds(ATK_C_EF3_TIME);
		GameObject eff = Instantiate( m_Attack03_03Org, m_PosObj[0].transform.position, m_PosObj[0].transform.rotation ) as GameObject;
		eff.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(ATK_C_EF3_LIFE);
		Object.Destroy( eff );
	}
	
	protected override IEnumerator ActionTypeAtkC()
	{
		float param009 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
		float param010 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
		// Both speeds fall back together when param009 is zero or less.
		if (param009 <= 0)
		{
			param009 = 5.0f;
			param010 = 5.0f;
		}
		// 魔法陣の速度
		ATK_C_EF1_SPEED = Mathf.Clamp(param009, 0.1f, 20f);
		// 魔球の速度
		ATK_C_EF2_SPEED = Mathf.Clamp(param010, 0.1f, 20f);
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_C_START_WAIT1, ATK_C_START_WAIT2));

		SetNotCollision2D(true);

		m_Anim.SetTrigger( STATE_ATTACK003 );
		float wt1 = ATK_C_WAIT1;
		float bx = m_X;
		float ex = UnityEngine.Random.Range(-ATK_LIMIT_X, ATK_LIMIT_X);
		float bz = m_Z;
		float tgtZ = m_Z;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		while (wt1 > 0f)
		{
			wt1 -= Time.deltaTime;
			float r = Mathf.Clamp01((ATK_C_WAIT1-wt1) / ATK_C_WAIT1);
			m_X = ease(bx, ex - bx, r, 1f);
			tgtZ = m_MakeMap.GetPlayerZ() + ATK_C_POS_Z - m_MakeMap.GetBossZ();
			m_Z = ease(bz, tgtZ - bz, r, 1f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// With the defaults, C1 grades 2.2 s after this point, before ATK_C_WAIT2 (3 s) ends the
		// action.
		StartCoroutine(ActionTypeAtkC1());
		StartCoroutine(ActionTypeAtkC3());
		yield return new WaitForSeconds(ATK_C_WAIT2);

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	IEnumerator ActionTypeAtkD2()
	{
		yield return new WaitForSeconds(ATK_D_EF2_TIME);
		GameObject eff = Instantiate( m_Attack04_02Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;
		eff.transform.parent = m_ControlObject.transform;
		yield return new WaitForSeconds(ATK_D_TIME2 + ATK_D_EF2_TIME2);
		Eff_EnemyEffFade[] fades = eff.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade fade in fades)
		{
			fade.m_EffStop = true;
		}
		yield return new WaitForSeconds(ATK_D_EF2_FADE);
		Object.Destroy( eff );
	}

	/// <summary>
	/// Fires one 0186 bullet from the boss's lane position at ground height. Side 0 gives it a
	/// negative speed and side 1 a positive one.
	/// </summary>
	IEnumerator ActionTypeAtkD3()
	{
		yield return new WaitForSeconds(ATK_D_EF3_TIME);
		cChaseBullet0186 bullet186 = new cChaseBullet0186(m_MakeMap.gameObject);
		if (bullet186 != null)
		{
			bullet186.BULLET_SPEED = m_Side == 0 ? -ATK_D_EF3_SPEED : ATK_D_EF3_SPEED;
			GameObject objX = bullet186.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0, m_MakeMap.GetBossZ() + m_Z);
			if( objX == null )
			{
				bullet186 = null;
			}
			else
			{
				cChaseAttackInfo cai = objX.AddComponent< cChaseAttackInfo >();
				cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
				cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E);
				m_MakeMap.AddBullets( bullet186 );
			}
		}
	}

	/// <summary>
	/// Moves the stand camera's parent with the player offset: an offset of 10 gives (0, 0.5, -3).
	/// Because attack D scales the offset toward 0, the parent returns toward its origin.
	/// </summary>
	private void UpdateStandCameraParentPosition()
	{
		cChaseCamera.StandCamera.transform.parent.localPosition = new Vector3(0, m_MakeMap.ChasePlayer.PlayerOffsetZ * 0.05f, -m_MakeMap.ChasePlayer.PlayerOffsetZ * 0.3f);
	}

	/// <summary>
	/// Shows the slide guide once, on the frame m_curTime crosses ATK_D_TUTORIAL.
	/// </summary>
	private void CheckAtkD(ref float curTime, float deltaTime)
	{
		if (curTime < ATK_D_TUTORIAL)
		{
			if (curTime + deltaTime >= ATK_D_TUTORIAL)
			{
				m_MakeMap.raceView.playActionGuide( eActionGuide.SLIDE, m_MakeMap.m_IsTutorial );
			}
		}
		curTime += deltaTime;
	}

	/// <summary>
	/// Installed as the camera hook during attack D. BossCamera is reduced each call; once it
	/// reaches 0 the hook removes itself and restores the normal view. Until then the stand camera
	/// blends by m_curRate toward a side view, with damage or quake shake added.
	/// </summary>
	private void CameraFuncD()
	{
		cChaseCamera thisCamera = m_MakeMap.ChaseCamera;
		m_MakeMap.BossCamera = m_MakeMap.DecreaseTime(m_MakeMap.BossCamera, 1f);

		Vector3 cameraBasePos = new Vector3(-25f * m_MakeMap.ChasePlayer.SteerInputOld, -90f, thisCamera.CameraPitchOld);
		Vector3 standCameraPos = thisCamera.m_CameraBasePos;
		float q = 0f;
		float shakeY = 0f;
		if (m_MakeMap.DamageCameraCount > 0)
		{
			thisCamera.GetDamageCameraParam(ref q, ref shakeY);
		}
		if (m_MakeMap.QuakeCamera > 0f)
		{
			thisCamera.UpdateQuakeCamera(ref q, ref shakeY);
		}
		if (m_MakeMap.BossCamera <= 0f)
		{
			m_MakeMap.ChaseCamera.func1 = null;
			cChaseCamera.StandCamera.transform.localPosition = thisCamera.m_CameraPos;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler(cameraBasePos.x, cameraBasePos.y + q * 5f, cameraBasePos.z + shakeY * 10f);
			UpdateStandCameraParentPosition();
		}
		else
		{
			// Mirrors the right offset by side: side 0 gives -2 right and side 1 gives +2, and the
			// side view faces yaw 0 or 180.
			float dir = m_Side == 0 ? 1f : -1f;

			Vector3 standCameraPosX = new Vector3(0, m_Side == 0 ? 0f : 180f, ATK_D_CAMROT_P);
			Vector3 w03 = thisCamera.m_CameraPos
				+ dir * ATK_D_CAMPOS_R * Vector3.right
				+ ATK_D_CAMPOS_U * Vector3.up
				+ ATK_D_CAMPOS_F * Vector3.forward;
			// Keeps the current camera height above the base, so the blended position does not
			// drop.
			float yy = thisCamera.m_CameraPos.y - thisCamera.m_CameraBasePos.y;
			cChaseCamera.StandCamera.transform.localPosition = Vector3.Lerp(thisCamera.m_CameraBasePos, w03, m_curRate) + Vector3.right * q + Vector3.up * (yy + shakeY);
			Quaternion a = Quaternion.Euler(cameraBasePos.x, cameraBasePos.y + q * 5f, cameraBasePos.z + shakeY * 10f);
			Quaternion b = Quaternion.Euler(standCameraPosX.x, standCameraPosX.y + q * 5f, standCameraPosX.z + shakeY * 10f);
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp(a, b, m_curRate);
			UpdateStandCameraParentPosition();
		}
	}
		
	protected override IEnumerator ActionTypeAtkD()
	{
		float param011 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		if (param011 <= 0)
		{
			param011 = 2.0f;
		}
		// 攻撃後の待機時間
		ATK_D_TIME2 = Mathf.Clamp(param011, 0.1f, 10f);
		
		// With param011 = 5 this gives 2 + 2 + 5 + 2 = 11 s. The aim starts turning off before the
		// start waits, unlike attack A.
		ATK_D_WAIT1 = ATK_D_TIME1 + ATK_D_TIME1 + ATK_D_TIME2 + ATK_D_TIME3;
		StartCoroutine(ActionAimOff(ATK_D_AIMOFF_TIME));
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_D;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));		
		yield return StartCoroutine(WaitForRun(ATK_D_START_WAIT1, ATK_D_START_WAIT2));

		SetNotCollision2D(true);
		// The boss's 2D collision stays off through the side attack and is turned back on only
		// after a full loop.
		m_MakeMap.GetBoss().SetCollision2D(false);
		m_MakeMap.ChaseCamera.SetBossAim(0f);
		
		yield return StartCoroutine(ActionMoveZ0(ATK_D_POS_Z1, ATK_D_POS_SPD1));
		// The camera hook runs for the whole attack length.
		m_MakeMap.BossCamera = ATK_D_WAIT1;
		m_MakeMap.ChaseCamera.func1 = CameraFuncD;
		// Stopped for the length of the attack and turned back on when the loop ends, or on the
		// early break on death.
		m_MakeMap.ChasePlayer.ExecGoodSlidingOk = false;
		// The integer Range excludes its top value, so the side is 0 or 1. Side 0 moves the boss
		// to x = +3 and side 1 to -3, at the player's depth.
		m_Side = Random.Range(0, 2);
		float bx1 = m_X;
		float bx2 = m_Side == 0 ? ATK_D_POS_X2 : -ATK_D_POS_X2;
		float bz1 = m_Z;
		float bz2 = m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ();
		float ang = m_Side == 0 ? -90f : 90f;

		m_Anim.SetTrigger( STATE_ATTACK004 );
		m_curTime = 0f;
		float t = ATK_D_WAIT1;
		float offZ = m_MakeMap.ChasePlayer.PlayerOffsetZ;
		// Event times within the attack. With the defaults, t2 = 2 - 1 = 1 s turns the boss
		// sideways, raises it and starts the D2 effect (visible at 4 s). t3 = 1 + 0.5 + 2 = 3.5 s
		// fires D3, whose bullet comes 0.2 s later.
		float t2 = ATK_D_TIME1 - ATK_D_FALL_WAIT;
		float t3 = t2 + ATK_D_TIME2A + ATK_D_TIME2;
		while (t > 0f)
		{
			float lastTimer = m_curTime;
			float dT = Time.deltaTime;

			t -= dT;
			CheckAtkD(ref m_curTime, dT);
			if (lastTimer < t2 && m_curTime >= t2)
			{
				m_ControlObject.transform.localRotation = Quaternion.Euler(0, m_Side == 0 ? 90f : -90f, 0);
				m_Y = ATK_D_POS_Y2;
				m_Anim.SetTrigger( STATE_ATTACK004 );
				StartCoroutine(ActionTypeAtkD2());
			}
			else if (lastTimer < t3 && m_curTime >= t3)
			{
				m_Anim.SetTrigger( STATE_ATTACK004 );
				StartCoroutine(ActionTypeAtkD3());
			}

			// m_curRate ramps from 0 to 1 over the first TIME1, is left at 1 through the middle,
			// and ramps back to 0 over the last TIME1 (6 to 8 s by default). The + dT lets the
			// frame just past TIME1 clamp the rate to exactly 1: at 2.01 with dT 0.033 it gives 1.
			if (m_curTime < ATK_D_TIME1 + dT)
			{
				m_curRate = Mathf.Clamp01(m_curTime / ATK_D_TIME1);
			}
			else if (m_curTime >= ATK_D_WAIT1 - ATK_D_TIME1)
			{
				m_curRate = Mathf.Clamp01((ATK_D_WAIT1 - m_curTime) / ATK_D_TIME1);
			}
			
			// The player's steering and forward offset fade as the boss moves alongside. At a rate
			// of 0.5, steering x and z are halved and the offset is half of offZ; at 1 the player
			// is held at offset 0.
			float attenuation = 1f - m_curRate;
			m_MakeMap.ChasePlayer.SteerInputScale = new Vector3(attenuation, 1f, attenuation);
			m_MakeMap.ChasePlayer.PlayerOffsetZ = Mathf.Lerp(0f, offZ, attenuation);
			m_MakeMap.ChasePlayer.SteerLaneScale = attenuation;
			m_X = Mathf.Lerp(bx1, bx2, m_curRate);
			m_Z = Mathf.Lerp(bz1, bz2, m_curRate);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				// Player controls are put back here; the other resets below (height, rotation,
				// aim, collision) are skipped. ExecDamage hides the skinned meshes when death
				// comes during attack D.
				m_MakeMap.ChasePlayer.SteerInputScale = Vector3.one;
				m_MakeMap.ChasePlayer.PlayerOffsetZ = offZ;
				m_MakeMap.ChasePlayer.SteerLaneScale = 1f;
				m_MakeMap.ChasePlayer.ExecGoodSlidingOk = true;
				yield break;
			}
		}
		
		// After a full loop the boss comes back to ground height and faces forward again.
		m_Y = 0f;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0, 0, 0);
		m_Anim.SetTrigger( STATE_ATTACK004 );
		
		m_MakeMap.ChasePlayer.ExecGoodSlidingOk = true;
		m_MakeMap.ChaseCamera.SetBossAim(1f);
		m_MakeMap.GetBoss().SetCollision2D(true);
		// Unlike attacks A and F, this waits for the full aim ramp before ending.
		yield return StartCoroutine(ActionAimOn(ATK_D_AIMON_TIME));

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	IEnumerator ActionTypeAtkE2()
	{
		yield return new WaitForSeconds(ATK_E_TUTORIAL);
		m_MakeMap.raceView.playActionGuide( ATK_E_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}

	/// <summary>
	/// Fires ATK_E_EF_NUM homing 0187 bullets, ATK_E_EF_INTERVAL apart, then grades the dodge once
	/// the bullet count is back to zero.
	/// </summary>
	IEnumerator ActionTypeAtkE1()
	{
		m_Anim.SetTrigger( STATE_ATTACK005 );
		yield return new WaitForSeconds(ATK_E_EF_TIME1);
		
		m_DistanceMin = LARGE_NUM;
		m_BulletNum = 0;
		float rsx = 1.0f / m_MakeMap.GetLaneSize();
		float rsz = 10.0f / 3.0f;

		StartCoroutine(ActionTypeAtkE2());
		for (int i = 0; i < ATK_E_EF_NUM; i++)
		{
			cChaseBullet0187 bullet187 = new cChaseBullet0187(m_MakeMap.gameObject);
			if (bullet187 != null)
			{
				bullet187.BULLET_SPEED = ATK_E_EF_SPEED0 * ATK_E_EF_SPEED;
				bullet187.BULLET_DIR_Y = ATK_E_EF_DIR_Y;
				// The homing value is the product of the two fields: 10 * 1 by default, with the
				// second coming from stage tuning.
				bullet187.HORMING_LIMIT = ATK_E_EF_LIMIT0 * ATK_E_EF_LIMIT;
				bullet187.LIFE_SPAN = ATK_E_EF_LIFE;
				bullet187.STRAIGHT_TIME = ATK_E_STRAIGHT_TIME;
				Vector3 bossRot = m_ControlObject.transform.localRotation.eulerAngles;
				// A random spread of ±ATK_E_EF_ANGLE/2 around the boss's yaw. The yaw from
				// eulerAngles is in 0..360, so one subtraction covers values up to 450. Results
				// below 0, such as 10 - 40 = -30, are passed on unchanged.
				float angle = Random.Range(-ATK_E_EF_ANGLE * 0.5f, ATK_E_EF_ANGLE * 0.5f) + bossRot.y;
				if (angle >= 360)
				{
					angle -= 360;
				}

				Vector3 muzzlePos = (m_PosObj[1].transform.position + m_PosObj[2].transform.position) * 0.5f;
				Vector3 p = m_ControlObject.transform.InverseTransformPoint(muzzlePos);
				// ATK_E_EF_OFS is added in boss-local units before scaling to lanes, so the offset
				// shifts the muzzle point itself.
				float x1 = m_X + (p.x + ATK_E_EF_OFS.x) * rsx;
				float y1 = p.y + ATK_E_EF_OFS.y;
				float z1 = m_MakeMap.GetBossZ() + m_Z + (p.z + ATK_E_EF_OFS.z) * rsz;
				GameObject objX = bullet187.EntryDirect(m_MakeMap.gameObject.transform, x1, y1, z1, angle);
				if( objX == null )
				{
					bullet187 = null;
				}
				else
				{
					cChaseAttackInfo cai = objX.AddComponent< cChaseAttackInfo >();
					cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
					cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E);
					m_MakeMap.AddBullets( bullet187 );
				}
			}
			yield return new WaitForSeconds(ATK_E_EF_INTERVAL);
		}

		m_Anim.SetTrigger( STATE_ATTACK005 );
		while (m_BulletNum > 0)
		{
			yield return 0;
		}
		if (DistanceMin > ATK_E_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false);
		}
		else if (DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true);
		}
	}

	protected override IEnumerator ActionTypeAtkE()
	{
		float param012 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_012);
		float param013 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_013);
		float param014 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_014);
		// Truncated to an int and clamped to 1..10, like attack B's bullet count.
		int   param015 = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_015);
		float param016 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_016);
		float param017 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_017);
		float param018 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_018);
		if (param012 <= 0)
		{
			param012 = 2.0f;
			param013 = 1.0f;
			param014 = 100f;
			param015 = 3;
			param016 = 0.5f;
			param017 = 1f;
			param018 = 10f;
		}
		// 弾速度
		ATK_E_EF_SPEED = Mathf.Clamp(param012, 0.1f, 20f);
		// 弾サイズ
		ATK_E_EF_SCALE = Mathf.Clamp(param013, 0.1f, 10f);
		// 発射角度
		ATK_E_EF_ANGLE = Mathf.Clamp(param014, 0.1f, 180f);
		// 発射数
		ATK_E_EF_NUM = Mathf.Clamp(param015, 1, 10);
		// 射出間隔
		ATK_E_EF_INTERVAL = Mathf.Clamp(param016, 0.01f, 3f);
		// 誘導開始速度
		ATK_E_EF_LIMIT = Mathf.Clamp(param017, 0.01f, 10f);
		// 存在時間
		ATK_E_EF_LIFE = Mathf.Clamp(param018, 0.01f, 15f);

		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_E;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_E_START_WAIT1, ATK_E_START_WAIT2));

		SetNotCollision2D(true);
		m_MakeMap.GetBoss().SetCollision2D(false);
		// The boss moves to ATK_E_POS_Z and then waits for the whole volley and its grading before
		// collision returns.
		yield return StartCoroutine(ActionMoveZ0(ATK_E_POS_Z, ATK_E_POS_SPD));
		yield return StartCoroutine(ActionTypeAtkE1());			
		m_MakeMap.GetBoss().SetCollision2D(true);

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	IEnumerator ActionTypeAtkF2(float wait)
	{
		yield return new WaitForSeconds(wait);
		m_MakeMap.raceView.playActionGuide( ATK_F_TUTORIAL_MARK, m_MakeMap.m_IsTutorial );
	}

	/// <summary>
	/// Charges for ATK_F_EF_TIME2, freezing the aim halfway through. After ATK_F_EF_TIME3 it fires
	/// the laser for ATK_F_EF_WAIT seconds while tracking the player's closest approach to the
	/// fence, then grades and cleans up.
	/// </summary>
	IEnumerator ActionTypeAtkF1()
	{
		m_Anim.SetTrigger( STATE_ATTACK006 );
		yield return new WaitForSeconds(ATK_F_EF_TIME1);
		GameObject ef1 = Instantiate( m_SaveLaserGun_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;
		ef1.transform.parent = m_ControlObject.transform;
		
		// TUTORIAL
		StartCoroutine(ActionTypeAtkF2(ATK_F_EF_TIME2 + ATK_F_TUTORIAL));
		
		// With ATK_F_EF_TIME2 at 3, the aim freezes 1.5 s into the charge and the charge fades at
		// 3 s. Update stops turning while m_AimRate is 0, so the laser's direction is fixed before
		// it fires.
		float halfTime = ATK_F_EF_TIME2 * 0.5f;
		yield return new WaitForSeconds(halfTime);
		
		// チャージ終了前にカメラ固定化開始
		m_AimRate = 0f;
		yield return new WaitForSeconds(halfTime);
		
		// フェイドアウト
		Eff_EnemyEffFade[] fades = ef1.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach (Eff_EnemyEffFade fade in fades)
		{
			fade.m_EffStop = true;
		}
		
		m_Anim.SetTrigger( STATE_ATTACK006 );
		yield return new WaitForSeconds(ATK_F_EF_TIME3);
		PlayAudio(SE_LASER_LOOP);
		m_DistanceMin = LARGE_NUM;

		GameObject ef2 = Instantiate( m_LaserGun_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;
		if( ef2 != null )
		{
			cChaseAttackInfo cai = ef2.AddComponent< cChaseAttackInfo >();
			cai.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_F;
			cai.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_F);
			ef2.transform.parent = m_ControlObject.transform;
		}

		GameObject fence = null;
		cChaseCollision[] ccs = ef2.GetComponentsInChildren<cChaseCollision>();
		foreach (cChaseCollision cc1 in ccs)
		{
			if (cc1.gameObject.name == "fence")
			{
				fence = cc1.gameObject;
				break;
			}
		}
		// Passes the stage-tuned thickness to the laser's scale component when it has one.
		Eff_Boss009_Type002_LaserGun_scale script = ef2.GetComponentInChildren<Eff_Boss009_Type002_LaserGun_scale>();
		if (script != null)
		{
			script.m_laserScale = ATK_F_EF_SCALE;
		}
		float t = ATK_F_EF_WAIT;
		while (t > 0f)
		{
			t -= Time.deltaTime;
			if (fence)
			{
				Collider col = fence.GetComponent<Collider>();
				if (col.enabled)
				{
					Vector3 posPlayer = m_MakeMap.GetPlayer().transform.position;
					// The player's position in the fence parent's space with y zeroed, so the
					// distance is horizontal and measured from that parent's origin. It is
					// recorded only while the fence collider is enabled.
					Vector3 p = fence.transform.parent.InverseTransformPoint(posPlayer);
					p.y = 0;
					float pm = p.magnitude;
					if (m_DistanceMin > pm)
					{
						m_DistanceMin = pm;
					}
				}
			}
			// A damage or barrier count forces the distance to 0, and 0 skips both dodge outcomes
			// at grading.
			if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0)
			{
				m_DistanceMin = 0f;
			}
			yield return 0;
		}
		if (DistanceMin > ATK_F_COOL)
		{
			m_MakeMap.incNiceDodgeCount(false);
		}
		else if (DistanceMin > 0)
		{
			m_MakeMap.incNiceDodgeCount(true);
		}
		StopAudio(SE_LASER_LOOP);
		
		// The aim ramp is started but not awaited; both effects are destroyed at once.
		StartCoroutine(ActionAimOn(ATK_F_WAIT2));
		Object.Destroy( ef1 );
		Object.Destroy( ef2 );
	}

	protected override IEnumerator ActionTypeAtkF()
	{
		float param019 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_019);
		float param020 = m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_020);
		if (param019 <= 0)
		{
			param019 = 1.0f;
			param020 = 3.0f;
		}
		// レーザーの太さ
		ATK_F_EF_SCALE = Mathf.Clamp(param019, 0.1f, 10f);
		// 射出開始時間
		ATK_F_EF_TIME2 = Mathf.Clamp(param020, 0.01f, 5f);
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_F;

		yield return StartCoroutine(ActionWaitZ(ACTION_WAIT));
		yield return StartCoroutine(WaitForRun(ATK_F_START_WAIT1, ATK_F_START_WAIT2));

		SetNotCollision2D(true);

		float wt1 = ATK_F_WAIT1;
		float bx = m_X;
		float ex = UnityEngine.Random.Range(-ATK_LIMIT_X, ATK_LIMIT_X);
		float bz = m_Z;
		float tgtZ = m_Z;
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease(cChaseInterpolate.EaseType.EaseInOutQuad);
		while (wt1 > 0f)
		{
			wt1 -= Time.deltaTime;
			float r = Mathf.Clamp01((ATK_F_WAIT1-wt1) / ATK_F_WAIT1);
			m_X = ease(bx, ex - bx, r, 1f);
			tgtZ = m_MakeMap.GetPlayerZ() + ATK_F_POS_Z - m_MakeMap.GetBossZ();
			m_Z = ease(bz, tgtZ - bz, r, 1f);
			ResetCollision2D();
			yield return StartCoroutine(ActionDeadCheck());
			if (m_NextAction == eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// If either laser prefab failed to load, the laser is skipped but the action still ends
		// normally.
		if (m_SaveLaserGun_00Org != null && m_LaserGun_00Org != null)
		{
			yield return StartCoroutine(ActionTypeAtkF1());
		}

		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}

	/// <summary>
	/// Holds the boss at its death depth and plays the fade-in effect. Each Eff_EnemyFade2 under
	/// the control object is reversed and started, and the state is kept for a fixed 10 s before
	/// the action frees itself.
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		
		MoveZ(m_LastZ, 0.5f);
		yield return 0;
		
		if (m_FadeInL_00Org != null && m_ControlObject != null)
		{
			GameObject ef1 = Instantiate( m_FadeInL_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;
			ef1.transform.parent = m_ControlObject.transform;
		}
		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 ef in efs)
		{
			ef.reverse = true;
			ef.m_DoStart = true;
		}
		float t = 10f;
		while (t > 0)
		{
			t -= Time.deltaTime;
			MoveZ(m_LastZ, 0.5f);
			yield return 0;
		}
		if (m_NextAction == m_Action)
		{
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// After base.Update, aiming waits out m_AimWait and then runs every frame.
	/// </summary>
	public override void Update()
	{
		base.Update();
		if (m_MakeMap == null)
		{
			return;
		}
		if (m_AimWait > 0f)
		{
			m_AimWait -= Time.deltaTime;
			return;
		}

        aimForCloudDirection();
	}

	// プレイヤー方向にエイムを向ける
    private void aimForCloudDirection()
	{
		// Target yaw is -atan2(p.x, -p.z): a player at (0, 0, -10) gives 0 and one at (10, 0, -10)
		// gives -45. It is unwrapped to within 180° of the last yaw; from 170 to -170 it becomes
		// 190. The boss then moves 15 * dt * m_AimRate of the way there, about 0.25 per frame at
		// 60 fps, landing at 175. The result is wrapped back into -180..180.
		float rotSpeed = 15f;

		// With base aim off or hp at 0, the boss snaps to face forward and remembers 0, so later
		// aiming starts from there.
		if (m_AimBaseRate == 0f || Rebirth1.GM.cBattleParam.instance.enemy.hp == 0)
		{
			m_LastYDeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler(0f, 0f, 0f);
			return;
		}
		if (m_AimRate <= 0f)
		{
			return;
		}
		Vector3 pg = m_MakeMap.GetPlayer().transform.position;
		Vector3 p = m_ControlObject.transform.parent.InverseTransformPoint(pg);
		float yDeg = -Mathf.Atan2(p.x, -p.z) * Mathf.Rad2Deg;
		if (yDeg > (m_LastYDeg + 180f))
		{
			yDeg -= 360f;
		}
		else if (yDeg < (m_LastYDeg -180f))
		{
			yDeg += 360f;
		}
		yDeg = Mathf.Lerp(m_LastYDeg, yDeg, Mathf.Clamp01(rotSpeed * Time.deltaTime) * m_AimRate);
		if (yDeg > 180f)
		{
			yDeg -= 360f;
		}
		else if (yDeg < -180f)
		{
			yDeg += 360f;
		}
		m_LastYDeg = yDeg;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0f, yDeg, 0f);
	}
	// エイム固定化
	IEnumerator ActionAimOff(float waitTime)
	{
		// Sets m_AimRate to 0 so Update stops steering, then turns the yaw linearly to 0 over
		// waitTime. Mathf.Lerp clamps r, so the last frame lands on 0. A waitTime of 0 skips the
		// loop and leaves the yaw as it was.
		float wt1 = waitTime;
		m_AimRate = 0f;
		float oldY = m_LastYDeg;
		while (wt1 > 0f)
		{
			wt1 -= Time.deltaTime;
			float r = (waitTime - wt1) / waitTime;
			m_LastYDeg = Mathf.Lerp(oldY, 0f, r);
			m_ControlObject.transform.localRotation = Quaternion.Euler(0f, m_LastYDeg, 0f);
			yield return 0;
		}
	}
	// エイム固定化解除
	IEnumerator ActionAimOn(float waitTime)
	{
		// Ramps m_AimRate linearly from 0 to 1 over waitTime; halfway through it is 0.5. A
		// waitTime of 0 skips the loop and leaves the rate unchanged.
		float wt1 = waitTime;
		while (wt1 > 0f)
		{
			wt1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01(1f - (wt1 / waitTime));
			yield return 0;
		}
	}

	/// <summary>
	/// Turns aiming off and faces the boss forward, then runs the base restart with the collision
	/// layer set to 19. Once the animator reaches Run_Normal it restores layer 18 and base aim, and
	/// ramps the aim rate back up.
	/// </summary>
	protected override IEnumerator ActionTypeRestart()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_RESTART;
		m_AimBaseRate = 0f;

		SetNotCollision2D(false);
		m_AimRate = 0f;
		m_LastYDeg = 0f;
		m_ControlObject.transform.localRotation = Quaternion.Euler(0f, m_LastYDeg, 0f);
		ChaseEnemy.Collision2D.layer = 19;
		yield return StartCoroutine(ActionTypeRestartSub());

		if (m_Anim != null)
		{
			// Keeps yielding until layer 0 is in "Base Layer.Run_Normal", so aiming and collision
			// return only after the run animation is showing.
			while (!m_Anim.GetCurrentAnimatorStateInfo(0).IsName("Base Layer.Run_Normal"))
			{
				yield return 0;
			}
		}
		ChaseEnemy.Collision2D.layer = 18;
		m_AimBaseRate = 1f;
		SetNotCollision2D(true);
		yield return StartCoroutine(ActionAimOn(ATK_RS_AIMON_TIME));
		m_ActionRunning = false;
	}
}
