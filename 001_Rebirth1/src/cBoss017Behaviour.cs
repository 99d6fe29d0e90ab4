/*
 * Runs one chase-mode boss as a subclass of cBossBehaviour. Each attack is a coroutine that moves
 * the boss through m_X and m_Z relative to the player and the boss z. Each attack also advances a
 * local clock, and a CheckAtk* helper fires effects, bullets and action guides on the frame that
 * clock crosses a threshold. Prefab originals sit in static fields that preload fills once and
 * unload clears, and Start calls preload before any attack can instantiate them. Every attack sets
 * m_ActionRunning and m_Action, waits in ActionWaitZ and yields to ActionDeadCheck each frame,
 * leaving early once m_NextAction is ACTION_DEAD. Attacks C and E take over the stand camera
 * through a func1 delegate while BossCamera counts down, and Update turns the control object
 * toward the player.
 */
using UnityEngine;

using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.Sys;


public class cBoss017Behaviour : cBossBehaviour
{
	/// <summary>
	/// Folder prefixes; preload appends prefab file names to these.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss009_Type001/";
	public const string EFFCOMM = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/";

	//カメラの秒数指定
	public const float DOSIN_CAMERA_COUNT = 2.5f;
	public const float DOSIN_CAMERA_COUNT1 = 1f;
	//画面位置ランダム取得
	private const float DOSIN_CAMERA_RANGE = 0.8f;
	//画面位置の拡大率
	private const float DOSIN_CAMERA_SCALE = 0.7f;

    /// <summary>
    /// Start value for m_DistanceMin. Attack B resets to it, so if nothing lowers it during the
    /// volley it still exceeds ATK_B_COOL and the dodge is scored as not nice.
    /// </summary>
    private const float LARGE_NUM = 10000f;

	//壁に当たったかどうかの判定可能距離
	public float	WALL_ATTACK_LIMIT;

	/// <summary>
	/// Animator parameter names. Most go to m_Anim.SetBool; the two attack_003 direction names go
	/// to SetFloat with a side sign.
	/// </summary>
	public string STATE_ATTACK002 = "attack_002";
	public string STATE_ATTACK003 = "attack_003";
	public string STATE_ATTACK003_GO = "attack_003_go";
	public string STATE_ATTACK003_BACK = "attack_003_back";
	public string STATE_ATTACK004 = "attack_004";
	public string STATE_ATTACK005L = "attack_005";
	public string STATE_ATTACK005R = "attack_005_R";
	public string STATE_ATTACK006 = "attack_006";
	public string STATE_ATTACK007 = "attack_007";

	public string STATE_DAMAGE_L = "damage_L";
	public string STATE_DAMAGE_R = "damage_R";
	public string STATE_DEATH = "death";

	/// <summary>
	/// Sound names passed to PlayAudio; the hit sound plays only for damage with flag 0.
	/// </summary>
	public string SE_RAY_HIT = "se_chase_bahamut_ray_hit";
	public string SE_TORNADO_LOOP = "se_chase_bahamut_tornado_loop";
	public string SE_LIGHTNING_LOOP = "se_chase_bahamut_lightning_loop";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	//壁に当たったかどうかの判定可能距離
	public float	WALL_ATTACK_RADIUS = 1f;

	/// <summary>
	/// Wait passed to ActionWaitZ at the start of every attack coroutine.
	/// </summary>
	public float	ACTION_WAIT = 0.5f;

	public float	ATK_B_KEY_WAIT = 0.4f;
	public float	ATK_B_CAMERA_COUNT = 2.5f;
	public float	ATK_B_CAMERA_RATE1 = 0.1f;
	public float	ATK_B_CAMERA_RATE2 = 0.9f;
	/// <summary>
	/// ATK_B_WAIT1 is the approach time. ATK_B_WAIT2 is how long the boss holds position after the
	/// bullet count falls back to zero.
	/// </summary>
	public float	ATK_B_WAIT1 = 1f;
	public float	ATK_B_WAIT2 = 10f;
	/// <summary>
	/// Attack-B clock time at which the ray prefab spawns and the first bullet pair fires; later
	/// pairs follow every 0.2 s.
	/// </summary>
	public float	ATK_B_EF_WAIT = 1f;
	public float	ATK_B_SE_WAIT = 1f;
	/// <summary>
	/// Attack B holds the boss this many units ahead of the player's z.
	/// </summary>
	public float	ATK_B_WALL = 2.4f;
	public float	ATK_B_POS_Z = 70f;
	public float	ATK_B_TUTORIAL = 2f;
	/// <summary>
	/// Closest-approach threshold for the nice-dodge rating: a DistanceMin above it scores false, a
	/// value between 0 and it scores true.
	/// </summary>
	public float    ATK_B_COOL = 2f;

	public float	ATK_C_KEY_WAIT = 0.4f;
	public float	ATK_C_POS_SPD = 0.5f;
	public float	ATK_C_POS_Z = 40f;

	/// <summary>
	/// Offsets from the camera base position for spline points 1 and 2. Only R1 is multiplied by
	/// the side sign, so the first bend mirrors with m_Side. CAMROT_P1 and P2 are the roll or pitch
	/// values for the rotation spline.
	/// </summary>
	public float	ATK_C_CAMPOS_R1 = -2f;
	public float	ATK_C_CAMPOS_U1;
	public float	ATK_C_CAMPOS_F1 = 3f;
	public float	ATK_C_CAMROT_P1 = 15f;
	public float	ATK_C_CAMPOS_R2;
	public float	ATK_C_CAMPOS_U2 = 1f;
	public float	ATK_C_CAMPOS_F2 = 6f;
	public float	ATK_C_CAMROT_P2 = 10f;
	/// <summary>
	/// The six-shot volley starts at EF_TIME, with shots EF_INTERVAL apart. A shot's life starts
	/// from EF_WAIT or EF_WAIT2 and is cut by its delay, and EF_POSZ places it ahead of the boss.
	/// </summary>
	public float	ATK_C_EF_TIME = 3f;
	public float	ATK_C_EF_INTERVAL = 0.2f;
	public float	ATK_C_EF_WAIT = 0.2f;
	public float	ATK_C_EF_WAIT2 = 1.5f;
	public float	ATK_C_EF_POSZ = 10f;
	/// <summary>
	/// WAIT1 is the whole attack length; TIME1 and TIME2 are the ramp-in and ramp-out times of
	/// m_curRate inside it.
	/// </summary>
	public float	ATK_C_WAIT1 = 12f;
	public float	ATK_C_TIME1 = 2f;
	public float	ATK_C_TIME2 = 2f;
	/// <summary>
	/// Copied into cChaseBullet0174's static limits at the start of attack C.
	/// </summary>
	public float	ATK_C_LIFE_LIMIT1 = 10f;
	public float	ATK_C_LIFE_LIMIT2 = 2f;
	/// <summary>
	/// Attack C moves the boss this far behind the player's z (negative means behind).
	/// </summary>
	public float	ATK_C_Z = -50f;
	/// <summary>
	/// Lane geometry for attack C shots; see the x_loop formula in CheckAtkC.
	/// </summary>
	public float	ATK_C_EF_WID1 = 2.5f;
	public float	ATK_C_EF_WID2 = 2.5f;
	/// <summary>
	/// Number of subdivisions given to the Catmull-Rom builder for both camera splines of attack C.
	/// </summary>
	public int		ATK_C_DIVISIONS = 64;
	public float	ATK_C_TUTORIAL = 2f;
	public float	ATK_C_AIMOFF_TIME = 0.5f;
	public float	ATK_C_AIMON_TIME = 0.5f;

	public float	ATK_D_KEY_WAIT = 0.4f;
	public float	ATK_D_WAIT1 = 2f;
	public float	ATK_D_WAIT2 = 5f;
	/// <summary>
	/// The magic-circle effect spawns at ARIA_TIME on the attack-D clock and is scaled by
	/// ARIA_SCALE. The five-bullet row starts at EF_TIME, with bullets spawned EF_INTERVAL apart.
	/// </summary>
	public float	ATK_D_ARIA_TIME = 0.5f;
	public float	ATK_D_ARIA_SCALE = 2f;
	public float	ATK_D_EF_TIME = 1.5f;
	public float	ATK_D_EF_INTERVAL = 0.3f;
	/// <summary>
	/// Offsets from the boss for the row of attack-D bullets.
	/// </summary>
	public float	ATK_D_EF_YOFS = 0.3f;
	public float	ATK_D_EF_ZOFS = -10f;
	public int		ATK_D_EF_NUM = 8;
	public float	ATK_D_POS_Z = 60f;
	/// <summary>
	/// Copied into cChaseBullet0175.BULLET_SPEED when attack D starts.
	/// </summary>
	public float	ATK_D_BULLET_SPEED = 60f;
	public float	ATK_D_TUTORIAL = 2f;

	public float	ATK_E_KEY_WAIT = 0.4f;
	/// <summary>
	/// WAIT1 is the attack-E length, TIME1 the ramp used at both ends, and EF_TIME the clock time
	/// when the laser effect spawns.
	/// </summary>
	public float	ATK_E_WAIT1 = 10f;
	public float	ATK_E_TIME1 = 2f;
	public float	ATK_E_EF_TIME = 3f;
	/// <summary>
	/// Camera target offset for attack E. CAMPOS_R is flipped by the side sign in CameraFuncE.
	/// </summary>
	public float	ATK_E_CAMPOS_R = -2f;
	public float	ATK_E_CAMPOS_U;
	public float	ATK_E_CAMPOS_F = 3f;
	public float	ATK_E_CAMROT_P = 21f;
	public float	ATK_E_POS_SPD1 = 0.5f;
	public float	ATK_E_POS_Z1 = 30f;
	public float	ATK_E_TUTORIAL = 2f;
	public float	ATK_E_AIMOFF_TIME = 0.5f;
	public float	ATK_E_AIMON_TIME = 0.5f;

	public float	ATK_NA_KEY_WAIT = 0.4f;
	/// <summary>
	/// Lengths of the four phases of near attack A; with the defaults they total 4.5 s.
	/// </summary>
	public float	ATK_NA_WAIT1 = 0.75f;
	public float	ATK_NA_WAIT2 = 0.75f;
	public float	ATK_NA_WAIT3 = 1.5f;
	public float	ATK_NA_WAIT4 = 1.5f;
	public float	ATK_NA_POS_SPD1 = 0.5f;
	/// <summary>
	/// Z offsets from the player for the approach, the rush and the retreat phases.
	/// </summary>
	public float	ATK_NA_POS_Z1 = 5f;
	public float	ATK_NA_POS_Z2 = 12f;
	/// <summary>
	/// This field has no initializer, so it is 0 unless set elsewhere. Phases 2 and 3 of near
	/// attack A then bring the boss to the player's own z.
	/// </summary>
	public float	ATK_NA_POS_Z3;
	public float	ATK_NA_POS_Z4 = 30f;
	/// <summary>
	/// The rush effect exists from EF_TIME to EF_END on the attack clock. With the defaults of 1 s
	/// and 4 s, that spans phases 2 to 4.
	/// </summary>
	public float	ATK_NA_EF_TIME = 1f;
	public float	ATK_NA_EF_END = 4f;
	public float	ATK_NA_EF_SCALE = 1f;
	public float	ATK_NA_SE_TIME = 1f;
	public float	ATK_NA_TUTORIAL = 2f;
	public float	ATK_NA_AIMOFF_TIME = 0.5f;
	public float	ATK_NA_AIMON_TIME = 0.5f;
	
	public float	ATK_NB_KEY_WAIT = 0.4f;
	/// <summary>
	/// Lengths of the five phases of near attack B. With the defaults they total 5.25 s, and the
	/// phase boundaries fall at 1, 1.75, 3.25 and 4.25 s.
	/// </summary>
	public float	ATK_NB_WAIT1 = 1f;
	public float	ATK_NB_WAIT2 = 0.75f;
	public float	ATK_NB_WAIT3 = 1.5f;
	public float	ATK_NB_WAIT4 = 1f;
	public float	ATK_NB_WAIT5 = 1f;
	public float	ATK_NB_EF_YOFS = 0.3f; 
	public float	ATK_NB_EF_ZOFS = -10f;
	public float	ATK_NB_POS_SPD1 = 0.5f;
	public float	ATK_NB_POS_Z1 = 5f;
	public float	ATK_NB_POS_Z2 = 12f;
	/// <summary>
	/// Z3 and Z4 have no initializer, so they are 0 unless set elsewhere.
	/// </summary>
	public float	ATK_NB_POS_Z3;
	public float	ATK_NB_POS_Z4;
	/// <summary>
	/// The tail effect lives from EF_TIME to EF_END; EF2_TIME is when the reflectable bullet fires.
	/// </summary>
	public float	ATK_NB_EF_TIME = 1f;
	public float	ATK_NB_EF_END = 4f;
	public float	ATK_NB_EF_SCALE = 1f;
	public float	ATK_NB_EF2_TIME = 1.5f;
	public float	ATK_NB_TUTORIAL = 2f;
	
	/// <summary>
	/// Delay after Start before Update begins turning the control object toward the player.
	/// </summary>
	public float AIM_WAIT = 0.5f;
	public float ATK_RS_AIMON_TIME = 0.5f;
	
    /// <summary>
    /// Closest distance recorded during attack B. The public setter lets other code lower it, and
    /// attack B resets it to LARGE_NUM before reading it.
    /// </summary>
    private float m_DistanceMin = LARGE_NUM;
    public float DistanceMin {
        get { return m_DistanceMin; }
        set { m_DistanceMin = value; }
    }

	/// <summary>
	/// Applies damage, updates the HP display and picks the death or hurt reaction. The base class
	/// then receives the actual HP loss, not the requested damage.
	/// </summary>
	public override void ExecDamage( long damageValue, int flag )
	{
		long	loss = 0;
		// ExecDamage1st returns the new HP and fills loss with how much HP was actually removed.
		long	newHp = ExecDamage1st( damageValue, ref loss );
		m_MakeMap.raceView.SetEnemyHp( Rebirth1.GM.cBattleParam.instance.enemy.hp, Rebirth1.GM.cBattleParam.instance.enemy.hpMax );
		
		// Death needs positive damage that brings HP to exactly zero; zero or negative damage
		// takes neither branch.
		if( damageValue > 0 && newHp == 0 )
		{
			if( flag == 0 ){
				PlayAudio( SE_SWORD_HIT, null );
			}
			m_Anim.SetBool( STATE_DEATH, true );
			// Clears lock-on and disables every child collider so the dead boss can no longer be
			// targeted or hit.
			cChaseCollision[] collis = GetComponentsInChildren<cChaseCollision>();
			foreach( cChaseCollision collision in collis ){
				collision.m_LockOn = false;
				collision.m_LockOnNext = false;
				Collider col = collision.gameObject.GetComponent<Collider>();
				if( col ){
					col.enabled = false;
				}
			}
			// ActionTypeDead holds the boss at this z while it fades out.
			m_LastZ = m_Z;
			ChaseEnemy.Move2D.SetDirection( 0, 0 );
			// The mesh-hiding check below uses the action that was running when the fatal hit
			// landed.
			eAction	lastAtc = m_Action;
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();
			// During attacks C and E the boss is repositioned around the player, so its skinned
			// meshes are hidden at once instead of being left visible.
			if( lastAtc == eAction.ACTION_ATTACK_C || lastAtc == eAction.ACTION_ATTACK_E ){
				SkinnedMeshRenderer[] meshes = GetComponentsInChildren<SkinnedMeshRenderer>();
				foreach( SkinnedMeshRenderer mesh in meshes ){
					mesh.enabled = false;
				}
			}
		}else if( damageValue > 0 ){
			if( flag == 0 ){
				PlayAudio( SE_SWORD_HIT, null );
			}
			
			// The hurt animation plays only while IsActionMove is true. A player left of the boss
			// (smaller x) plays damage_R, otherwise damage_L.
			if( IsActionMove() ){
				if( m_MakeMap.GetPlayerX() < m_X ){
					m_Anim.SetBool( STATE_DAMAGE_R, true );
				}else{
					m_Anim.SetBool( STATE_DAMAGE_L, true );
				}
			}
			ChaseEnemy.Move2D.SetDirection( 0, 0 );
		}
		
		base.ExecDamage( loss, flag );
	}
	
	// ロードされているかどうかを取得する為のフラグ(念のためstaticにしておく)
	static bool m_Loaded = false;
	
	/// <summary>
	/// Prefab originals shared by every instance; preload sets them and unload sets them back to
	/// null.
	/// </summary>
	private static GameObject m_Landing_00Org;
	private static GameObject m_Ray_00Org;
	private static GameObject m_LaserGunL_00Org;
	private static GameObject m_LaserGunR_00Org;
	private static GameObject m_MagicAria_00Org;
	private static GameObject m_BigRayAttack_00Org;
	private static GameObject m_NearRushAttack_00Org;
	private static GameObject m_NearTailAttack_00Org;
	private static GameObject m_SeObjOrg;
	
	// 必要ファイルのロード
	public override void preload()
	{
		// Without a map nothing is loaded, not even the sound prefab.
		if( m_MakeMap == null )
			return;

		// The sound prefab is loaded on every call, outside the m_Loaded guard.
		m_SeObjOrg = cResources.Load( "Assets/ABResources/Chase/Boss/SE/bo_009001.prefab", typeof(GameObject) ) as GameObject;

		// Effect prefabs and bullet classes load once per cycle; only unload clears m_Loaded and
		// allows a reload.
		if( m_Loaded == false ){

            m_Landing_00Org = cResources.Load ( EFFPATH + "Eff_Boss009_Type001_Landing_00.prefab", typeof(GameObject))	as GameObject; 

            m_Ray_00Org = cResources.Load ( EFFPATH + "Eff_Boss009_Type001_Ray_00.prefab", typeof(GameObject))	as GameObject; 
            m_LaserGunR_00Org = cResources.Load ( EFFPATH + "Eff_Boss009_Type001_LaserGun_R_00.prefab", typeof(GameObject))	as GameObject; 
            m_LaserGunL_00Org = cResources.Load ( EFFPATH + "Eff_Boss009_Type001_LaserGun_L_00.prefab", typeof(GameObject))	as GameObject; 

            m_MagicAria_00Org = cResources.Load ( EFFCOMM + "Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject))	as GameObject; 
            m_BigRayAttack_00Org = cResources.Load ( EFFPATH + "Eff_Boss009_Type001_BigRayAttack_00.prefab", typeof(GameObject))	as GameObject; 

            m_NearRushAttack_00Org = cResources.Load ( EFFPATH + "Eff_Boss009_Type001_NearRushAttack_00.prefab", typeof(GameObject))	as GameObject; 
            m_NearTailAttack_00Org = cResources.Load ( EFFPATH + "Eff_Boss009_Type001_NearTailAttack_wait_00.prefab", typeof(GameObject))	as GameObject; 
			
			cChaseBullet0172.preload();
			cChaseBullet0173.preload();
			cChaseBullet0174.preload();
			cChaseBullet0175.preload();
			cChaseBullet0178.preload();

			m_Loaded = true;
		}
	}
	
	// 取得したアセットの開放
	public static new void unload()
	{
       // Static and declared new, so it hides the base unload. It drops every cached prefab
       // reference, unloads the five bullet classes and clears m_Loaded so the next preload loads
       // again.
       m_Landing_00Org = null;

       m_Ray_00Org = null;
       m_LaserGunR_00Org = null;
       m_LaserGunL_00Org = null;

       m_MagicAria_00Org = null;
       m_BigRayAttack_00Org = null;

       m_NearRushAttack_00Org = null;
       m_NearTailAttack_00Org = null;

		m_SeObjOrg = null;
		
		cChaseBullet0172.unload();
		cChaseBullet0173.unload();
		cChaseBullet0174.unload();
		cChaseBullet0175.unload();
		cChaseBullet0178.unload();
		
		m_Loaded = false;
	}
	
		// 初回コール
		public override	void	Start(){
		// preload runs before base.Start so m_SeObjOrg is available for the sound object below,
		// and m_Anim is set before base.Start runs.
		preload();
		m_XMax = 2.0f;
		m_XSpeed = 2.0f;
		m_ActionRunning = false;
		m_Anim = GetComponentInChildren<Animator>();
		base.Start();

        if (m_MakeMap != null)
        {
                // The boss's control object is what aiming rotates and what attacks B, E and near
                // attack B parent their effects to.
                m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
        }

		if( m_SeObjOrg != null ){
			// The sound object becomes a sibling of the boss under the same parent. The
			// cChaseAudioClip on m_SeBody is then pointed at it.
			GameObject	seObj = Object.Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			seObj.transform.parent = gameObject.transform.parent;
			
			cChaseAudioClip cAudio = m_SeBody.GetComponent<cChaseAudioClip>();
			if( cAudio != null ){
				cAudio.m_ReferAudioObj = seObj;
			}
		}
		
		// Aiming starts from a yaw of -180 at full rate, but Update waits AIM_WAIT seconds before
		// applying it.
		m_LastYDeg = -180f;
		m_AimRate = 1f;
		m_AimWait = AIM_WAIT;
        IllSize = 2;
	}
	
	/// <summary>
	/// Attack C camera path state. The position and angle sample lists come from Catmull-Rom
	/// splines, sum holds the cumulative arc length at each position sample, and m_index is the
	/// current segment.
	/// </summary>
	private int m_index;
	List<Vector3> m_CameraSPos;
	List<Vector3> m_CameraSAng;
	private float[] sum;
	private float m_totalSum;
	
	private float m_time1;
    /// <summary>
    /// Random 0 or 1 chosen by attacks C and E; it mirrors animation direction, camera path and
    /// laser prefab.
    /// </summary>
    private int m_Side;
	
	/// <summary>
	/// Attack clock and 0..1 blend rate for attacks C and E, written by the coroutines and read
	/// each frame by the camera delegates.
	/// </summary>
	private float m_curTime;
	private float m_curRate;
	/// <summary>
	/// Set once the camera first reaches the end of the path. After that, segment lookup walks
	/// backward and the path is mirrored.
	/// </summary>
	private bool m_Back;
	
	
	private GameObject m_ControlObject;
	private float m_LastZ;
	private GameObject m_RayObj;
	
	/// <summary>
	/// Current control-object yaw in degrees, kept within -180..180 by aimForCloudDirection.
	/// </summary>
	private float m_LastYDeg;
	
	/// <summary>
	/// m_AimRate scales how fast the boss turns toward the player (0 stops turning); m_AimWait is
	/// the start-up delay counter.
	/// </summary>
	private float m_AimRate;
	private float m_AimWait;
	
	/// <summary>
	/// Attack B resets this to zero, then waits for it to become positive and then to fall back to
	/// zero. No code in this class raises it.
	/// </summary>
	public int m_BulletNum;
	
	/// <summary>
	/// Eight ray attach points: slots 0-3 from the right-hand names, slots 4-7 from the left-hand
	/// names.
	/// </summary>
	private Transform[] rayAttach;
	
	/// <summary>
	/// Attack C volley state. Phase 0 is idle, 1 and 2 mean firing, and 3 means done; atkTime
	/// counts down to the next shot and atkCount counts the shots fired.
	/// </summary>
	private float atkTime;
	private int atkPhase;
	private int atkCount;
	
	private bool magicAriaDscaled;
	private GameObject magicAriaD;
	
	private GameObject rushEffect;
	
	private GameObject m_NearTailAttack;
	
	/// <summary>
	/// Fires each timed event of attack B once, on the call where curTime is below the threshold
	/// and curTime plus deltaTime reaches it. For example, with ATK_B_EF_WAIT 1 and steps of 0.3,
	/// the step from 0.9 to 1.2 fires it.
	/// </summary>
	private void CheckAtkB( ref float curTime, float deltaTime, float tgtX, float tgtZ )
	{
		float nextTime = curTime + deltaTime;
		if( curTime < ATK_B_EF_WAIT && nextTime >= ATK_B_EF_WAIT ){
			
			m_RayObj = Instantiate ( m_Ray_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject; 
			m_RayObj.transform.parent = m_ControlObject.transform;
			
			// A matching name holds a 17-character prefix plus a two-digit index. For example, a
			// name ending in L_02 fills slot 6. A non-numeric suffix makes int.Parse throw, and an
			// index past the array bounds throws too.
			rayAttach = new Transform[8];
			Transform[] rayAttachs = m_RayObj.GetComponentsInChildren<Transform>();
			foreach( Transform attachs in rayAttachs ){
				int Len = attachs.name.Length;
				if( 17 <= Len ){
					if( attachs.name.Substring(0, 17) == "Attach_RayBall_R_" ){
						if( 19 <= Len ) rayAttach[ int.Parse(attachs.name.Substring(17, 2)) ] = attachs;
					}else if( attachs.name.Substring(0, 17) == "Attach_RayBall_L_" ){
						if( 19 <= Len ) rayAttach[ 4 + int.Parse(attachs.name.Substring(17, 2)) ] = attachs;
					}
				}
			}
		}
		
		// Four waves fire at ATK_B_EF_WAIT + 0.2·i, which with defaults is 1.0, 1.2, 1.4 and 1.6
		// s. Each wave fires one bullet from right slot i and one from left slot i+4.
		if( rayAttach != null ){
			for( int i = 0; 4 > i; i++ ){
				float	tempWait = ATK_B_EF_WAIT + 0.2f * i;
				if( curTime < tempWait && nextTime >= tempWait ){
					for( int k = 0; k < 2; k++ ){
						cChaseBullet0172 bullet = new cChaseBullet0172( m_MakeMap.gameObject );
						if( bullet != null ){
							// The attach point is converted into the control object's local space.
							// Its x is divided by m_ScaleX, and its z is divided by m_ScaleZ and
							// offset by boss z plus m_Z to reach map coordinates.
							Vector3	bulletOrgrigin = m_ControlObject.transform.InverseTransformPoint( rayAttach[ i + (k == 0 ? 0 : 4) ].position );
							Vector3	bulletPos  = new Vector3( bulletOrgrigin.x / m_ScaleX, bulletOrgrigin.y, m_MakeMap.GetBossZ() + m_Z + bulletOrgrigin.z / m_ScaleZ );
							Vector3 tempPos, tgtPos;
							
							// The middle control point sits at double the start x and halfway to
							// the player in z, and each wave is 2 units higher. For wave 2, y is
							// (y+0.5)·0.5 + 6. The target is the player's x nudged 0.1 inward per
							// side, at height 0.5.
							tempPos   = new Vector3( bulletPos.x * 2, (bulletPos.y + 0.5f) * 0.5f + 2.0f + 2.0f * i, (bulletPos.z + m_MakeMap.GetPlayerZ()) * 0.5f );
							tgtPos    = new Vector3( m_MakeMap.GetPlayerX() + ( k == 0 ? 0.1f : -0.1f ), 0.5f, m_MakeMap.GetPlayerZ() );
							
							GameObject objBullet = bullet.EntryDirect( m_MakeMap.gameObject.transform, bulletPos, tempPos, tgtPos );
							if( objBullet != null ){
								// Only bullets that EntryDirect actually created are registered
								// with the map.
								m_MakeMap.AddBullets( bullet );
							}
						}
					}
				}
			}
		}


		// The move guide shows once, when the clock crosses ATK_B_TUTORIAL.
		if( curTime < ATK_B_TUTORIAL && nextTime >= ATK_B_TUTORIAL ){
			m_MakeMap.raceView.playActionGuide( Rebirth1.Chase.eActionGuide.MOVE, m_MakeMap.m_IsTutorial );
		}

		curTime = nextTime;

	}
	
	
	
	/// <summary>
	/// Attack B runs in four stages: an approach for ATK_B_WAIT1, a wait until bullets exist, a
	/// wait until they are all gone, then a hold for ATK_B_WAIT2. The dodge rating is scored
	/// between the last two stages.
	/// </summary>
	protected override IEnumerator ActionTypeAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_B;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		SetNotCollision2D(true);
		m_Anim.SetBool( STATE_ATTACK002, true );
		float time1 = ATK_B_WAIT1;
		float	x1 = m_X;
		float	curTime = 0;
		
		float z1 = m_Z;
		float z2 = m_Z;
		
		cChaseInterpolate.Function ease;
		ease = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );

        DistanceMin = LARGE_NUM;
		
		m_BulletNum = 0;
		while( time1 > 0 )
		{
			time1 -= Time.deltaTime;
			// The first ease argument is the start value and the second is the change, as the z
			// line shows. So x moves from x1 to 0, matching the m_X = 0 of the later loops.
			float rate = Mathf.Clamp01( (ATK_B_WAIT1 - time1) / ATK_B_WAIT1 );
			m_X = ease( x1, -x1, rate, 1f );
			// The target z is recomputed every frame, so the boss keeps ATK_B_POS_Z ahead of a
			// moving player; m_Z is measured from the boss z.
			z2 = m_MakeMap.GetPlayerZ() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			m_Z = ease( z1, z2 - z1, rate, 1f );

			CheckAtkB( ref curTime, Time.deltaTime, 0, 0 );
			ResetCollision2D();
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
        }
		
		while( m_BulletNum == 0 )
		{
			m_X = 0;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkB( ref curTime, Time.deltaTime, 0, 0 );
			ResetCollision2D();
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		while( m_BulletNum > 0 )
		{
			m_X = 0;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkB( ref curTime, Time.deltaTime, 0, 0 );
			ResetCollision2D();
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
        // Example with COOL 2: a closest approach of 1.5 scores nice, 3 scores not nice, and 0 or
        // below scores nothing. A value left at LARGE_NUM scores not nice.
        if (DistanceMin > ATK_B_COOL) {
		    m_MakeMap.incNiceDodgeCount(false);
        } else
        if (DistanceMin > 0) {
		    m_MakeMap.incNiceDodgeCount(true);
        }
		
		time1 = ATK_B_WAIT2;
		while( time1 > 0 )
		{
			time1 -= Time.deltaTime;
			m_X = 0;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_B_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkB( ref curTime, Time.deltaTime, 0, 0 );
			
			ResetCollision2D();
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		// Cleared so that on the next attack B, CheckAtkB fires no waves before the new ray prefab
		// fills the slots again.
		rayAttach = null;
		SetNotCollision2D(false);
		
		// Hands control back to random selection unless something else already queued a different
		// action.
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		m_ActionRunning = false;
	}
	
	
	
	/// <summary>
	/// The camera parent's offset follows the player's z offset: for an offset of 10 it is (0, 0.5,
	/// -3). Every exit of both camera delegates calls this.
	/// </summary>
	private void UpdateStandCameraParentPosition()
	{
		cChaseCamera.StandCamera.transform.parent.localPosition  = new Vector3(0, 
		                                                                       m_MakeMap.ChasePlayer.PlayerOffsetZ * 0.05f,
		                                                                       -m_MakeMap.ChasePlayer.PlayerOffsetZ * 0.3f );
	}
	
	/// <summary>
	/// Per-frame camera delegate for attack C. While BossCamera is positive it moves the stand
	/// camera along the spline by m_curRate; when BossCamera runs out it restores the default view
	/// and removes itself.
	/// </summary>
	private void CameraFuncC()
	{
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		m_MakeMap.BossCamera = m_MakeMap.DecreaseTime( m_MakeMap.BossCamera, 1.0f );
		
		// Default camera orientation, which is the blend start and the restore target.
		Vector3	angle = new Vector3( -25f * m_MakeMap.ChasePlayer.SteerInputOld, -90f, cc.CameraPitchOld);
		Vector3 posBase = cc.m_CameraBasePos;
		
		float roll = 0f;
		float pitch = 0f;
		// Damage and quake shake add roll and pitch offsets, which are applied to position and
		// angle along every branch.
		if( m_MakeMap.DamageCameraCount > 0f ){
			cc.GetDamageCameraParam( ref roll, ref pitch );
		}
		if( m_MakeMap.QuakeCamera > 0f ){
			cc.UpdateQuakeCamera( ref roll, ref pitch );
		}
		
		
		// The camera is restored and func1 cleared only here, so installing this delegate requires
		// BossCamera to be set first.
		if( m_MakeMap.BossCamera <= 0f ){
			m_MakeMap.ChaseCamera.func1 = null;
			cChaseCamera.StandCamera.transform.localPosition = cc.m_CameraPos + Vector3.right * roll + Vector3.up * pitch;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler( angle.x, angle.y + roll * 5f, angle.z + pitch * 10f );
			
			UpdateStandCameraParentPosition();
			return;
		}
		
		// Adds the current vertical shift of the camera so the path rides along with it.
		pitch += cc.m_CameraPos.y - cc.m_CameraBasePos.y;
		// At rate 1 the camera snaps to the last sample, and m_Back turns on for the return trip.
		if( m_curRate >= 1f ){
			m_index = m_CameraSPos.Count - 1;
			Vector3	ang = m_CameraSAng[ m_index ];
			
			cChaseCamera.StandCamera.transform.localPosition = m_CameraSPos[ m_index ] + Vector3.right * roll + Vector3.up * pitch;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler( ang.x, ang.y + roll * 5f, ang.z + pitch * 10f );
			
			m_Back = true;
		}else{
			// The rate maps to a distance along the path, not a sample index. For example, with a
			// total length of 12 and a rate of 0.5, range is 6 and m_index moves to the segment
			// whose sum bounds contain 6.
			float	range = m_totalSum * m_curRate;
			if( m_Back ){
				while( range < sum[m_index] && m_index > 0 ){
					m_index--;
				}
			}else{
				while( range >= sum[m_index+1] && m_index < ( m_CameraSPos.Count - 1 ) ){
					m_index++;
				}
			}
			
			// Fraction of the way through the current segment. For example, with sum 5 and 8
			// around a range of 6, timeu is 1/3.
			float timeu = (range - sum[m_index]) / (sum[m_index+1] - sum[m_index]);
			Vector3 posLast = Vector3.Lerp( m_CameraSPos[ m_index ], m_CameraSPos[ m_index + 1 ], timeu );
			
			// On the return trip x and yaw are mirrored (yaw becomes 180 minus yaw), so the camera
			// comes back on the opposite side.
			if( m_Back ){ 
				Vector3 tempPos = Vector3.Lerp( posBase, posLast, m_curRate) + Vector3.right * roll + Vector3.up * pitch;

				cChaseCamera.StandCamera.transform.localPosition = new Vector3( -tempPos.x, tempPos.y, tempPos.z );

				Vector3		tempAng = Vector3.Lerp( m_CameraSAng[ m_index ], m_CameraSAng[ m_index + 1 ], timeu );
				tempAng.y = 180 - tempAng.y;
				Quaternion a1 = Quaternion.Euler( angle.x, angle.y + roll * 5f, angle.z + pitch * 10f );
				Quaternion a2 = Quaternion.Euler( tempAng.x, tempAng.y + roll * 5f, tempAng.z + pitch * 10f );
				// The orientation blends from the default view to the spline angle by the same
				// rate as the position.
				cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp( a1, a2, m_curRate );
			}else{
				cChaseCamera.StandCamera.transform.localPosition = Vector3.Lerp( posBase, posLast, m_curRate) + Vector3.right * roll + Vector3.up * pitch;
				
				Vector3		tempAng = Vector3.Lerp( m_CameraSAng[ m_index ], m_CameraSAng[ m_index + 1 ], timeu );
				Quaternion a1 = Quaternion.Euler( angle.x, angle.y + roll * 5f, angle.z + pitch * 10f );
				Quaternion a2 = Quaternion.Euler( tempAng.x, tempAng.y + roll * 5f, tempAng.z + pitch * 10f );
				cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp( a1, a2, m_curRate );
			}
		}
		
		UpdateStandCameraParentPosition();
	}
	
	/// <summary>
	/// Fires attack C's six shots, EF_INTERVAL apart, starting when the clock crosses
	/// ATK_C_EF_TIME. Lanes come from posIdx in the order SetRandomIndex(6) leaves them.
	/// </summary>
	private void CheckAtkC( ref float curTime, float deltaTime )
	{
		float	nextTime = curTime + deltaTime;

		if( curTime < ATK_C_EF_TIME && nextTime >= ATK_C_EF_TIME ){
			atkPhase = 1;
			SetRandomIndex( 6 );
			// Half a frame, so the first shot fires on the next call.
			atkTime = deltaTime * 0.5f;
			atkCount = 0;
		}
		
		if( atkPhase == 1 || atkPhase == 2 ){
			if( atkTime > 0 ){
				atkTime -= deltaTime;
				if( atkTime < 0 ){
					cChaseBullet0174 bullet = new cChaseBullet0174( m_MakeMap.gameObject );
					if( bullet != null ){
						int bulletIdx1 = posIdx[0];
						int bulletIdx2 = posIdx[atkCount];
		
						float timeBullet = atkCount * ATK_C_EF_INTERVAL;
						// A shot in the same half (lanes 0-2 or 3-5) as the first shot gets life
						// EF_WAIT, otherwise EF_WAIT2, minus its delay. For example, the third
						// shot (count 2) on the same side gets 0.2-0.4, floored to 0.01; on the
						// other side it gets 1.5-0.4=1.1.
						float	bulletLife = ( bulletIdx1 < 3 && bulletIdx2 < 3 || bulletIdx1 >= 3 && bulletIdx2 >= 3) ? ATK_C_EF_WAIT : ATK_C_EF_WAIT2;
						bulletLife -= timeBullet;
						
						if( bulletLife < 0 ){
							bulletLife = 0.01f;
						}
						
						// With both widths at 2.5, lanes 0-2 land at x = -10, -7.5, -5 and lanes
						// 3-5 at 5, 7.5, 10, leaving a gap around the centre.
						float x_loop  =  ( bulletIdx2 < 3 ) ? -ATK_C_EF_WID1 + ( ATK_C_EF_WID2 * ( bulletIdx2 - 3 ) ) : ATK_C_EF_WID1 + ( ATK_C_EF_WID2 * ( bulletIdx2 - 2 ) );

						Vector3 bulletPos = new Vector3( x_loop, m_Y, m_MakeMap.GetBossZ() + m_Z + ATK_C_EF_POSZ );

						GameObject objBullet = bullet.EntryDirect( m_MakeMap.gameObject.transform, bulletPos, bulletLife );
						if( objBullet == null ){
							bullet = null;
						}else{
							m_MakeMap.AddBullets( bullet );
						}
					}
					
					atkTime = ATK_C_EF_INTERVAL;
					
					atkCount++;
					if( atkCount >= 6 ){
						// After the sixth shot, phase 3 stops the volley for the rest of the
						// attack.
						atkPhase = 3;
					}else{
						atkPhase = 2;
					}
				}
			}
		}


		if( curTime < ATK_C_TUTORIAL && nextTime >= ATK_C_TUTORIAL ){
			m_MakeMap.raceView.playActionGuide( Rebirth1.Chase.eActionGuide.MOVE, m_MakeMap.m_IsTutorial );
		}

		curTime = nextTime;
	}
	
	/// <summary>
	/// Attack C moves the boss behind the player while the camera and the player's steering swing
	/// around. Six lane shots fire from the boss's position, and aiming and collision are restored
	/// at the end.
	/// </summary>
	protected override IEnumerator ActionTypeAtkC()
	{
		// Copied into the bullet class's statics before any bullet is spawned.
		cChaseBullet0174.LIFE_LIMIT1 = ATK_C_LIFE_LIMIT1;
		cChaseBullet0174.LIFE_LIMIT2 = ATK_C_LIFE_LIMIT2;
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;

		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		SetNotCollision2D(true);
		
		yield return StartCoroutine( ActionMoveZ0( ATK_C_POS_Z, ATK_C_POS_SPD ));
		m_MakeMap.GetBoss().SetCollision2D( false );
		m_MakeMap.ChaseCamera.SetBossAim( 0f );
		
		// Started without yield, so the head turn runs alongside the rest of the attack.
		StartCoroutine(ActionAimOff(ATK_C_AIMOFF_TIME));
		
		atkPhase = 0;
		m_Side = Random.Range( 0, 2 );
		
		float side = ( m_Side == 0 ) ? 1f : -1f;
		m_Anim.SetBool( STATE_ATTACK003, true );
		m_Anim.SetFloat( STATE_ATTACK003_GO, -side );
		
		Vector3[]	tipPoints;
		tipPoints = new Vector3[3];
		
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		// Three camera position points are smoothed into samples, and a cumulative length table is
		// built for arc-length lookup in CameraFuncC.
		tipPoints[0] = cc.m_CameraBasePos;
		tipPoints[1] = cc.m_CameraBasePos + Vector3.right * ATK_C_CAMPOS_R1 * side + Vector3.up * ATK_C_CAMPOS_U1 + Vector3.forward * ATK_C_CAMPOS_F1;
		tipPoints[2] = cc.m_CameraBasePos + Vector3.right * ATK_C_CAMPOS_R2 + Vector3.up * ATK_C_CAMPOS_U2 + Vector3.forward * ATK_C_CAMPOS_F2;
		
		IEnumerable<Vector3> smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_C_DIVISIONS, false);
		m_CameraSPos = new List<Vector3>(smoothTip);
		
		sum = new float[m_CameraSPos.Count];
		
		m_totalSum = 0;
		// sum[i] is the path length up to sample i. For example, segment lengths 2 and 3 give [0,
		// 2, 5], and the last entry equals m_totalSum.
		for( int i = 0; i < m_CameraSPos.Count - 1; i++ ){
			sum[i] = m_totalSum;
			m_totalSum += Vector3.Distance( m_CameraSPos[i + 1], m_CameraSPos[i] );
		}
		sum[ m_CameraSPos.Count - 1 ] = m_totalSum;
		
		
		// Rotation spline: side 0 sweeps yaw -90 to 0 to 90, side 1 sweeps 270 to 180 to 90. Both
		// end at 90 but turn in opposite directions.
		if( m_Side == 0 ){
			tipPoints[0] = new Vector3( 0f, -90f, cc.CameraPitchOld);
			tipPoints[1] = new Vector3( 0f,   0f, ATK_C_CAMROT_P1 );
			tipPoints[2] = new Vector3( 0f,  90f, ATK_C_CAMROT_P2 );
		}else{
			tipPoints[0] = new Vector3( 0f, 270f, cc.CameraPitchOld);
			tipPoints[1] = new Vector3( 0f, 180f, ATK_C_CAMROT_P1 );
			tipPoints[2] = new Vector3( 0f,  90f, ATK_C_CAMROT_P2 );
		}
		
		smoothTip = cChaseInterpolate.NewCatmullRom(tipPoints, ATK_C_DIVISIONS, false);
		m_CameraSAng = new List<Vector3>(smoothTip);
		
		m_index = 0; 
		m_time1 = 0;
		m_Back = false;
		// BossCamera is set before the delegate is installed, because CameraFuncC removes itself
		// once BossCamera reaches zero.
		m_MakeMap.BossCamera = ATK_C_WAIT1;
		m_MakeMap.ChaseCamera.func1 = new cChaseCamera.func1Delegate( CameraFuncC );
		
		m_curTime = 0;
		float time1 = ATK_C_WAIT1;
		float	x1 = m_X;
		float	x2 = 0;
		float z1 = m_Z;
		float z2 = m_MakeMap.GetPlayerZ() - m_MakeMap.GetBossZ() + ATK_C_Z;

		// The player's z offset is saved so it can be faded against while the attack runs.
		float	playerOfsZ = m_MakeMap.ChasePlayer.PlayerOffsetZ;
		
		m_Anim.SetFloat( STATE_ATTACK003_BACK, side );
		while( time1 > 0 )
		{
			float	deltaTime = Time.deltaTime;
			time1 -= deltaTime;
			
			CheckAtkC( ref m_curTime, Time.deltaTime );
			
			// The rate climbs 0 to 1 over TIME1, holds 1, then falls over the last TIME2. With
			// defaults of 12, 2 and 2, it is 0.5 at 1 s, 1 from 2 to 10 s, and 0.5 at 11 s. The
			// extra deltaTime lets the frame just past TIME1 still write the clamped 1.
			if( m_curTime < ATK_C_TIME1 + deltaTime ){
				m_curRate = Mathf.Clamp01( m_curTime / ATK_C_TIME1 );
			}else if( m_curTime >= ATK_C_WAIT1 - ATK_C_TIME2 ){
				m_curRate = Mathf.Clamp01( (ATK_C_WAIT1 - m_curTime) / ATK_C_TIME2 );
			}
			
			float	restraint = 1f;
			float	stop = 1f;
			
			if( m_curRate >= 1f ){
				restraint = -1f;
				stop = 0f;
			}else if ( m_curRate >= 0.75f ){
				restraint = (m_curRate - 0.75f ) * -4f;
				stop = 0f;
			}else if ( m_curRate >= 0.25f ){
				restraint = 0f;
				stop = 0f;
			}else{
				// Below a rate of 0.25 the player offset scales by 1-4·rate, for example 0.6 at a
				// rate of 0.1. From 0.25 upward it is zero.
				restraint = 1f - m_curRate * 4f;
				stop = restraint;
			}
			
			// Player steering rotation follows the rate, reaching 180 degrees at full rate.
			m_MakeMap.ChasePlayer.SetSteerInputRotate( m_curRate * 180f );
			m_MakeMap.ChasePlayer.PlayerOffsetZ = Mathf.Lerp( 0, playerOfsZ, stop );
			z2 = m_MakeMap.GetPlayerZ() - m_MakeMap.GetBossZ() + ATK_C_Z;
			
			m_X = Mathf.Lerp( x1, x2, m_curRate );
			m_Z = Mathf.Lerp( z1, z2, m_curRate );
			
			ResetCollision2D();
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		// Animation direction floats are cleared before aiming and boss collision come back on.
		m_Anim.SetFloat( STATE_ATTACK003_GO, 0f );
		m_Anim.SetFloat( STATE_ATTACK003_BACK, 0f );

		m_MakeMap.ChaseCamera.SetBossAim( 1f );
		m_MakeMap.GetBoss().SetCollision2D( true ); 
		yield return StartCoroutine(ActionAimOn(ATK_C_AIMON_TIME));
		
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	
	
	
	
	
	
	
	/// <summary>
	/// Places five attack-D bullets in lanes chosen in random order, EF_INTERVAL apart. It holds
	/// them with m_Wait until all are placed and then releases them together.
	/// </summary>
	private IEnumerator ActionTypeAtkDSub()
	{
		SetRandomIndex( 5 );
		cChaseBullet0175[] enemy5 = new cChaseBullet0175[5];
		
		for( int i = 0; i < 5; i++ ){
			enemy5[i] = null;
		}
		
		for( int ac = 0; ac < 5; ac++ ){
		
				int x0 = posIdx[ac];
				// The array is indexed by lane, not by spawn order. Lane x is (lane-2)·1.1, giving
				// -2.2 to 2.2.
				enemy5[x0] = new cChaseBullet0175( m_MakeMap.gameObject );
				if( enemy5[x0] != null )
				{
					float	x1 = ( x0 - 2 ) * 1.1f;
				
					GameObject	objX = enemy5[x0].EntryDirect( m_MakeMap.gameObject.transform,
						new Vector3( x1, m_Y + ATK_D_EF_YOFS, m_MakeMap.GetBossZ() + m_Z + ATK_D_EF_ZOFS ) );
					if( objX == null ){
						enemy5[x0] = null;
					}else{
						enemy5[x0].m_Wait = true;
						m_MakeMap.AddBullets( enemy5[x0] );
						
						// Only the centre lane plays the looping sound, and every lane except 0
						// has its colliders destroyed, so lane 0 keeps collision.
						if( x0 == 2 ){
							PlayAudio( SE_LIGHTNING_LOOP, objX );
						}
						if( x0 > 0 ){
							Collider[] cols = objX.GetComponentsInChildren<Collider>();
							foreach( Collider col1 in cols ){
								Object.Destroy( col1 );
							}
						}
					}
				}
			
			// No wait follows the fifth bullet, and the wait ends early if the boss dies.
			if( ac < 4 ){
				float time1 = ATK_D_EF_INTERVAL;
				while( time1 > 0 && m_NextAction != eAction.ACTION_DEAD ){
					time1 -= Time.deltaTime;
					yield return 0;
				}
			}
		}
		
		for( int i = 0; i < 5; i++ ){
			enemy5[i].m_Wait = false;
		}
		
		yield return 0;
		yield return 0;

	}
	
	
	
	/// <summary>
	/// Attack D timeline: the magic circle spawns at ARIA_TIME, gets its scale on a later call, the
	/// bullet row starts at EF_TIME, and the jump guide shows at ATK_D_TUTORIAL.
	/// </summary>
	private void CheckAtkD( ref float curTime, float deltaTime )
	{
		float	nextTime = curTime + deltaTime;
		
		if( curTime < ATK_D_ARIA_TIME && nextTime >= ATK_D_ARIA_TIME ){
			magicAriaD = Instantiate ( m_MagicAria_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject; 
			magicAriaD.transform.parent = gameObject.transform;
			magicAriaDscaled = false;
		}
		
		// Uses a strict comparison, so the scale is applied on the call after the spawn, not the
		// same one.
		if( curTime > ATK_D_ARIA_TIME && !magicAriaDscaled ){
			magicAriaDscaled = true;
			magicAriaD.transform.localScale = Vector3.one * ATK_D_ARIA_SCALE;
		}
		
		if( curTime < ATK_D_EF_TIME && nextTime >= ATK_D_EF_TIME ){
			// Started without yield so the bullets spawn while the hold loop keeps running.
			StartCoroutine( ActionTypeAtkDSub() );
		}


		if( curTime < ATK_D_TUTORIAL && nextTime >= ATK_D_TUTORIAL ){
			m_MakeMap.raceView.playActionGuide( Rebirth1.Chase.eActionGuide.JUMP, m_MakeMap.m_IsTutorial );
		}

		curTime = nextTime;
	}
	
	/// <summary>
	/// Attack D eases the boss to ATK_D_POS_Z past the player offset over WAIT1. It then holds
	/// there for WAIT2 while CheckAtkD runs the circle and bullet timeline.
	/// </summary>
	protected override IEnumerator ActionTypeAtkD()
	{
		cChaseBullet0175.BULLET_SPEED = ATK_D_BULLET_SPEED;
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_D;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		SetNotCollision2D(true);
		
		atkPhase = 0;
		
		float	curTime = 0;
		
		float time1 = ATK_D_WAIT1;
		float	x1 = m_X;
		float z1 = m_Z;
		float z2 = m_Z;
		
		cChaseInterpolate.Function ease;
		ease = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );
		
		while( time1 > 0 )
		{
			float	deltaTime = Time.deltaTime;
			time1 -= deltaTime;
			float rate = Mathf.Clamp01( (ATK_D_WAIT1 - time1) / ATK_D_WAIT1 );
			m_X = x1;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
			m_Z = ease( z1, z2 - z1, rate, 1f );
			
			ResetCollision2D();
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		time1 = ATK_D_WAIT2;
		
		m_Anim.SetBool( STATE_ATTACK004, true );
		
		while( time1 > 0 )
		{
			float	deltaTime = Time.deltaTime;
			time1 -= deltaTime;
			
			CheckAtkD( ref curTime, deltaTime );
			
			m_X = x1;
			z2 = m_MakeMap.GetPlayerOffset() + ATK_D_POS_Z - m_MakeMap.GetBossZ();
			m_Z = z2;
			
			ResetCollision2D();
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		
		magicAriaD = null;
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	
	
	
	
	
	/// <summary>
	/// At EF_TIME, spawns the laser prefab for the chosen side on the control object and tags it
	/// with the attack-E kind and the stage's deceleration value.
	/// </summary>
	private void CheckAtkE( ref float curTime, float deltaTime )
	{
		if( curTime < ATK_E_EF_TIME && curTime + deltaTime >= ATK_E_EF_TIME ){
			GameObject	EffectFieldPointAttack;
			EffectFieldPointAttack = Instantiate( m_Side == 0 ? m_LaserGunR_00Org : m_LaserGunL_00Org ,
			                                      m_ControlObject.transform.position ,
			                                      m_ControlObject.transform.rotation ) as GameObject; 
			EffectFieldPointAttack.transform.parent = m_ControlObject.transform;
			
			cChaseAttackInfo	attInf  = EffectFieldPointAttack.AddComponent<cChaseAttackInfo>();
			attInf.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
			attInf.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E );

		}

		if( curTime < ATK_E_TUTORIAL && curTime + deltaTime >= ATK_E_TUTORIAL ){
			m_MakeMap.raceView.playActionGuide( Rebirth1.Chase.eActionGuide.SLIDE, m_MakeMap.m_IsTutorial );
		}

		curTime += deltaTime;
	}
	
	
	
	/// <summary>
	/// Per-frame camera delegate for attack E. It blends between the default view and one fixed
	/// offset view by m_curRate, and removes itself when BossCamera runs out.
	/// </summary>
	private void CameraFuncE()
	{
		cChaseCamera cc = m_MakeMap.ChaseCamera;
		m_MakeMap.BossCamera = m_MakeMap.DecreaseTime( m_MakeMap.BossCamera, 1.0f );
		
		Vector3	angle = new Vector3( -25f * m_MakeMap.ChasePlayer.SteerInputOld, -90f, cc.CameraPitchOld);
		Vector3 posBase = cc.m_CameraBasePos;
		
		float roll = 0f;
		float pitch = 0f;
		if( m_MakeMap.DamageCameraCount > 0f ){
			cc.GetDamageCameraParam( ref roll, ref pitch );
		}
		if( m_MakeMap.QuakeCamera > 0f ){
			cc.UpdateQuakeCamera( ref roll, ref pitch );
		}
		
		if( m_MakeMap.BossCamera <= 0f ){
			m_MakeMap.ChaseCamera.func1 = null;
			
			cChaseCamera.StandCamera.transform.localPosition = cc.m_CameraPos;
			cChaseCamera.StandCamera.transform.localRotation = Quaternion.Euler( angle.x, angle.y + roll * 5f, angle.z + pitch * 10f );
			
			UpdateStandCameraParentPosition();
			return;
		}
		
		// Side sign: side 0 uses +1 and side 1 uses -1 for the sideways camera offset, and the
		// target yaw is 0 or 180.
		float ATK_E_CAMPOS_S = (m_Side == 0) ? 1f : -1f;
		
		Vector3 posLast  = cc.m_CameraPos + ( ATK_E_CAMPOS_S * ATK_E_CAMPOS_R * Vector3.right ) + ATK_E_CAMPOS_U * Vector3.up + ATK_E_CAMPOS_F * Vector3.forward;
		Vector3	tempAng = new Vector3( 0, ( m_Side == 0 ) ? 0 : 180f, ATK_E_CAMROT_P );
		
		
		// The target is built from the current camera position, so the vertical shift is added
		// back on top of the blended base position.
		float pitchOfs = cc.m_CameraPos.y - cc.m_CameraBasePos.y;
		cChaseCamera.StandCamera.transform.localPosition = Vector3.Lerp( posBase, posLast, m_curRate ) + Vector3.right * roll + Vector3.up * ( pitchOfs + pitch );
		
		Quaternion a1 = Quaternion.Euler( angle.x, angle.y + roll * 5f, angle.z + pitch * 10f );
		Quaternion a2 = Quaternion.Euler( tempAng.x, tempAng.y + roll * 5f, tempAng.z + pitch * 10f );
		cChaseCamera.StandCamera.transform.localRotation = Quaternion.Lerp( a1, a2, m_curRate );
		
		UpdateStandCameraParentPosition();
	}
	
	
	/// <summary>
	/// Attack E turns off aiming and boss collision, moves into position, then sweeps a laser while
	/// the player's steering fades out and back in.
	/// </summary>
	protected override IEnumerator ActionTypeAtkE()
	{
		StartCoroutine(ActionAimOff(ATK_E_AIMOFF_TIME));
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_E;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		SetNotCollision2D(true);
		m_MakeMap.GetBoss().SetCollision2D( false );
		m_MakeMap.ChaseCamera.SetBossAim( 0f );
		yield return StartCoroutine( ActionMoveZ0( ATK_E_POS_Z1, ATK_E_POS_SPD1 ));
		
		m_MakeMap.BossCamera = ATK_E_WAIT1;
		m_MakeMap.ChaseCamera.func1 = new cChaseCamera.func1Delegate( CameraFuncE );
		float	x1 = m_X;
		float	x2 = 0;
		float z1 = m_Z;
		// The boss slides toward the player offset, measured from the boss z.
		float z2 = m_MakeMap.GetPlayerOffset() - m_MakeMap.GetBossZ();
		
		// Good-slide credit is off for the whole laser and turned back on when the loop ends, or
		// on the early break on death.
		m_MakeMap.ChasePlayer.ExecGoodSlidingOk = false;
		
		m_Side = Random.Range( 0, 2 );
		m_Anim.SetBool( ( m_Side == 0 ) ? STATE_ATTACK005L : STATE_ATTACK005R, true );
		
		m_curTime = 0;
		float time1 = ATK_E_WAIT1;
		
		float	playerOfsZ = m_MakeMap.ChasePlayer.PlayerOffsetZ;
		while( time1 > 0 )
		{
			float	deltaTime = Time.deltaTime;
			time1 -= deltaTime;
			
			CheckAtkE( ref m_curTime, deltaTime );
			
			// The same ramp length TIME1 is used at both ends. With WAIT1 10 and TIME1 2, the rate
			// is 1 from 2 to 8 s and 0.5 at 9 s.
			if( m_curTime < ATK_E_TIME1 + deltaTime ){
				m_curRate = Mathf.Clamp01( m_curTime / ATK_E_TIME1 );
			}else if( m_curTime >= ATK_E_WAIT1 - ATK_E_TIME1 ){
				m_curRate = Mathf.Clamp01( (ATK_E_WAIT1 - m_curTime) / ATK_E_TIME1 );
			}
			
			// At full rate, sideways steering, player z offset and lane scale all drop to zero,
			// then return as the rate falls. They are restored directly on the death exit.
			float	restraint = 1f - m_curRate;
			
			m_MakeMap.ChasePlayer.SteerInputScale = new Vector3( restraint, 1f, restraint );
			m_MakeMap.ChasePlayer.PlayerOffsetZ = Mathf.Lerp( 0, playerOfsZ, restraint );
			m_MakeMap.ChasePlayer.SteerLaneScale = restraint;
			
			m_X = Mathf.Lerp( x1, x2, m_curRate );
			m_Z = Mathf.Lerp( z1, z2, m_curRate );
			
			ResetCollision2D();
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD )
			{
				m_MakeMap.ChasePlayer.SteerInputScale = Vector3.one;
				m_MakeMap.ChasePlayer.PlayerOffsetZ = playerOfsZ;
				m_MakeMap.ChasePlayer.SteerLaneScale = 1f;
				m_MakeMap.ChasePlayer.ExecGoodSlidingOk = true;
				yield break;
			}
		}
		
		m_MakeMap.ChasePlayer.ExecGoodSlidingOk = true;

		m_MakeMap.ChaseCamera.SetBossAim( 1f );
		m_MakeMap.GetBoss().SetCollision2D( true );
		yield return StartCoroutine(ActionAimOn(ATK_E_AIMON_TIME));
		
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	
	
	
	
	
	
	
	/// <summary>
	/// The rush effect hangs off the boss shadow between EF_TIME and EF_END; the slide guide shows
	/// once at ATK_NA_TUTORIAL.
	/// </summary>
	private void CheckAtkNA( ref float curTime, float deltaTime )
	{
		float	nextTime = curTime + deltaTime;
		
		if( curTime < ATK_NA_EF_TIME && nextTime >= ATK_NA_EF_TIME ){
			Transform	trsBossShadow = m_MakeMap.GetBoss().GetShadow().transform;
			
			rushEffect = Instantiate( m_NearRushAttack_00Org ,
			                          trsBossShadow.position,
			                          trsBossShadow.rotation ) as GameObject; 

			cChaseAttackInfo	attInf  = rushEffect.AddComponent<cChaseAttackInfo>();
			attInf.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			attInf.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA );
			
			rushEffect.transform.parent = trsBossShadow;
			rushEffect.transform.localScale = Vector3.one * ATK_NA_EF_SCALE;
		}
		
		if( curTime < ATK_NA_EF_END && nextTime >= ATK_NA_EF_END && rushEffect != null ){
			Object.Destroy( rushEffect );
			rushEffect = null;
		}


		if( curTime < ATK_NA_TUTORIAL && nextTime >= ATK_NA_TUTORIAL ){
			m_MakeMap.raceView.playActionGuide( Rebirth1.Chase.eActionGuide.SLIDE, m_MakeMap.m_IsTutorial );
		}

		curTime = nextTime;
	}
	
	/// <summary>
	/// Waits one frame, then destroys any rush effect left behind when near attack A ends early on
	/// death.
	/// </summary>
	private IEnumerator ActionTypeNAtkAEnd()
	{
		yield return 0;
		if( rushEffect != null )
		{
			Object.Destroy( rushEffect );
			rushEffect = null;
		}
	}
	
	
	/// <summary>
	/// Near attack A runs four phases: ease x to 0 and z to POS_Z2, ease in to POS_Z3, hold there,
	/// then jump to POS_Z4 while aiming returns. The rush timeline runs through all four.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkA()
	{
		StartCoroutine(ActionAimOff(ATK_NA_AIMOFF_TIME));
		
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		SetNotCollision2D(true);
		m_MakeMap.ChaseCamera.SetBossAim( 0f );
		yield return StartCoroutine( ActionMoveZ( ATK_NA_POS_Z1, ATK_NA_POS_SPD1 ));
		m_MakeMap.GetBoss().SetCollision2D( false );
		
		cChaseInterpolate.Function easeOut;
		cChaseInterpolate.Function easeIn;
		
		easeOut = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseOutQuad );
		easeIn  = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInQuad );
		
		m_Anim.SetBool( STATE_ATTACK006, true );
		
		float	x1 = m_X;
		float z1 = m_Z;
		float	z2 = m_Z;
		float	time1 = ATK_NA_WAIT1;
		float	curTime = 0;
		
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			float rate = Mathf.Clamp01( (ATK_NA_WAIT1 - time1) / ATK_NA_WAIT1 );
			m_X = easeOut( x1, -x1, rate, 1f );
			z2 = m_MakeMap.GetPlayerZ() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();
			m_Z = easeOut( z1, z2 - z1, rate, 1f );
			
			ResetCollision2D();
			
			CheckAtkNA( ref curTime, dt );
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ){
				StartCoroutine( ActionTypeNAtkAEnd() );
				yield break;
			}
		}
		
		// Each ease phase starts from wherever the previous phase left the boss.
		x1 = m_X;
		z1 = m_Z;
		time1 = ATK_NA_WAIT2;
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			float rate = Mathf.Clamp01( (ATK_NA_WAIT2 - time1) / ATK_NA_WAIT2 );
			m_X = x1;
			z2 = m_MakeMap.GetPlayerZ() + ATK_NA_POS_Z3 - m_MakeMap.GetBossZ();
			m_Z = easeIn( z1, z2 - z1, rate, 1f );
			
			ResetCollision2D();
			CheckAtkNA( ref curTime, dt );
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ){
				StartCoroutine( ActionTypeNAtkAEnd() );
				yield break;
			}
		}
		
		time1 = ATK_NA_WAIT3;
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_NA_POS_Z3 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			CheckAtkNA( ref curTime, dt );
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ){
				StartCoroutine( ActionTypeNAtkAEnd() );
				yield break;
			}
		}
		
		m_Anim.SetBool( STATE_ATTACK006, false );
		// Aiming ramps back on in parallel with the final phase.
		StartCoroutine(ActionAimOn(ATK_NA_AIMON_TIME));
		
		x1 = m_X;
		z1 = m_Z;
		time1 = ATK_NA_WAIT4;
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_NA_POS_Z4 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			
			CheckAtkNA( ref curTime, dt );
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		
		m_MakeMap.ChaseCamera.SetBossAim( 1f );
		m_MakeMap.GetBoss().SetCollision2D( true ); 
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	
	
	/// <summary>
	/// Near attack B timeline: the tail effect runs from EF_TIME to EF_END. At EF2_TIME one bullet
	/// fires, tagged with the attack-B kind and deceleration and set up to reflect back toward the
	/// boss.
	/// </summary>
	private void CheckAtkNB( ref float curTime, float deltaTime )
	{
		float	nextTime = curTime + deltaTime;

		if( curTime < ATK_NB_EF_TIME && nextTime >= ATK_NB_EF_TIME ){
			m_NearTailAttack = Instantiate ( m_NearTailAttack_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation ) as GameObject;
			m_NearTailAttack.transform.parent = m_ControlObject.transform;
		}
		
		if( curTime < ATK_NB_EF_END && nextTime >= ATK_NB_EF_END ){
			Object.Destroy( m_NearTailAttack );
			m_NearTailAttack = null;
		}
		
		if( curTime < ATK_NB_EF2_TIME && nextTime >= ATK_NB_EF2_TIME ){
			cChaseBullet0178 bullet = new cChaseBullet0178( m_MakeMap.gameObject );
			if( bullet != null ){
				
				Vector3 bulletPos = new Vector3( m_X, m_Y + ATK_NB_EF_YOFS, m_MakeMap.GetBossZ() + m_Z + ATK_NB_EF_ZOFS );

				GameObject	objBullet = bullet.EntryDirect( m_MakeMap.gameObject.transform, bulletPos );

				if( objBullet == null ){
					bullet = null;
				}else{
					cChaseAttackInfo	attInf  = objBullet.AddComponent<cChaseAttackInfo>();
					attInf.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
					attInf.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB );
					
					cChaseReflect.SetReflect( objBullet, gameObject, bullet );
					m_MakeMap.AddBullets( bullet );
				}
			}
		}
		

		if( curTime < ATK_NB_TUTORIAL && nextTime >= ATK_NB_TUTORIAL ){
			m_MakeMap.raceView.playActionGuide( Rebirth1.Chase.eActionGuide.JUMP, m_MakeMap.m_IsTutorial );
		}

		curTime = nextTime;
	}
	
	
	/// <summary>
	/// Near attack B runs five phases: ease in near, hold, ease to POS_Z3, hold, then ease to
	/// POS_Z4 after the animation flag clears. With defaults, the tail starts near the end of phase
	/// 1 and the bullet fires in phase 2.
	/// </summary>
	protected override IEnumerator ActionTypeNAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		SetNotCollision2D(true);
		
		m_MakeMap.ChaseCamera.SetBossAim( 0f );
		yield return StartCoroutine( ActionMoveZ0( ATK_NB_POS_Z1, ATK_NB_POS_SPD1 ));
		m_MakeMap.GetBoss().SetCollision2D( false );

		cChaseInterpolate.Function easeOut;
		cChaseInterpolate.Function easeIn;
		
		easeOut = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseOutQuad );
		easeIn  = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInQuad );
		
		m_Anim.SetBool( STATE_ATTACK007, true );
		
		float	x1 = m_X;
		float z1 = m_Z;
		float	z2 = m_Z;
		float	time1 = ATK_NB_WAIT1;
		float	curTime = 0;
		
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			float rate = Mathf.Clamp01( (ATK_NB_WAIT1 - time1) / ATK_NB_WAIT1 );
			m_X = easeOut( x1, -x1, rate, 1f );
			z2 = m_MakeMap.GetPlayerZ() + ATK_NB_POS_Z2 - m_MakeMap.GetBossZ();
			m_Z = easeOut( z1, z2 - z1, rate, 1f );
			
			ResetCollision2D();
			
			CheckAtkNB( ref curTime, dt );
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		time1 = ATK_NB_WAIT2;
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_NB_POS_Z2 - m_MakeMap.GetBossZ();
			ResetCollision2D();
			CheckAtkNB( ref curTime, dt );
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		x1 = m_X;
		z1 = m_Z;
		time1 = ATK_NB_WAIT3;
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			float rate = Mathf.Clamp01( (ATK_NB_WAIT3 - time1) / ATK_NB_WAIT3 );
			m_X = x1;
			z2  = m_MakeMap.GetPlayerZ() + ATK_NB_POS_Z3 - m_MakeMap.GetBossZ();
			m_Z = easeIn( z1, z2 - z1, rate, 1f );
			
			ResetCollision2D();
			CheckAtkNB( ref curTime, dt );
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		time1 = ATK_NB_WAIT4;
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			m_X = x1;
			m_Z = m_MakeMap.GetPlayerZ() + ATK_NB_POS_Z3 - m_MakeMap.GetBossZ();
			CheckAtkNB( ref curTime, dt );
			
			ResetCollision2D();
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		m_Anim.SetBool( STATE_ATTACK007, false );
		
		z1 = m_Z;
		time1 = ATK_NB_WAIT5;
		while( time1 > 0 )
		{
			float	dt = Time.deltaTime;
			time1 -= dt;
			
			float rate = Mathf.Clamp01( (ATK_NB_WAIT5 - time1) / ATK_NB_WAIT5 );
			m_X = x1;
			z2  = m_MakeMap.GetPlayerZ() + ATK_NB_POS_Z4 - m_MakeMap.GetBossZ();
			m_Z = easeIn( z1, z2 - z1, rate, 1f );
			CheckAtkNB( ref curTime, dt );
			
			ResetCollision2D();
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ) yield break;
		}
		
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		
		m_MakeMap.ChaseCamera.SetBossAim( 1f );
		m_MakeMap.GetBoss().SetCollision2D( true ); 
		SetNotCollision2D(false);
		m_ActionRunning = false;
	}
	
	
	
	
	
	
	
	
	/// <summary>
	/// Death routine: it keeps the boss at m_LastZ for 10 s, spawns the fade prefab on the control
	/// object and reverses and starts every Eff_EnemyFade2 under it.
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;
		
		MoveZ( m_LastZ, 0.5f );
		
		yield return 0;
		
		// The fade prefab is spawned only when both it and the control object exist.
		if( m_FadeInL_00Org != null && m_ControlObject != null )
		{
			GameObject	obj1 = Instantiate ( m_FadeInL_00Org ,
			                                m_ControlObject.transform.position,
			                                m_ControlObject.transform.rotation ) as GameObject; 
			obj1.transform.parent = m_ControlObject.transform;
		}

		Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach( Eff_EnemyFade2 ef in efs )
		{
			ef.reverse = true;
			ef.m_DoStart = true;
		}
		
		float	time1 = 10f;
		
		while( time1 > 0 )
		{
			time1 -= Time.deltaTime;
			MoveZ( m_LastZ, 0.5f );
			yield return 0;
		}
		
		if( m_NextAction == m_Action ) m_NextAction = eAction.ACTION_RANDOM;
		
		m_ActionRunning = false;
	}
	
	/// <summary>
	/// Aiming waits for m_AimWait to run out, then turns the boss every frame.
	/// </summary>
	public override void Update()
	{
		base.Update();
		
		if( m_MakeMap == null ){
			return;
		}
		
		if( m_AimWait > 0 )
		{
			m_AimWait -= Time.deltaTime;
			return;
		}
		
		aimForCloudDirection();
	}	
	
	void aimForCloudDirection()
	{
		// 首ふり速度(度/s)
		float StepAngle = 15f;
		
		// If base aiming is off or the enemy's HP is zero, the yaw snaps to 0 at once.
		if( ( m_AimBaseRate == 0f ) || ( Rebirth1.GM.cBattleParam.instance.enemy.hp == 0 ) )
		{
			m_LastYDeg = 0f;
			m_ControlObject.transform.localRotation = Quaternion.Euler( 0f, 0f, 0f );
			return;
		}
		
		if( m_AimRate <= 0f ){
			return;
		}
		
		// プレイヤーに対する方向
		Vector3 playerPos = m_MakeMap.GetPlayer().transform.position;
		Vector3 ret = m_ControlObject.transform.parent.InverseTransformPoint( playerPos );
		
		// 軸角度計算
		float ydeg = -Mathf.Atan2( ret.x, -ret.z ) * 57.29578f;
		// Unwrapping keeps the blend on the short way. For example, from 170 toward -170 the
		// target becomes 190, and the result is wrapped back into range below.
		if( ydeg > (m_LastYDeg + 180f) )
		{
			ydeg -= 360; 
		}
		else if( ydeg < (m_LastYDeg - 180f) )
		{
			ydeg += 360; 
		}
		// Moves a fraction 15·deltaTime of the way (0.25 at 60 fps) scaled by m_AimRate. A rate of
		// zero freezes the yaw.
		ydeg = Mathf.Lerp( m_LastYDeg, ydeg, Mathf.Clamp01(StepAngle * Time.deltaTime) * m_AimRate );
		
		if( ydeg >  180f ){
			ydeg -= 360f;
		}else if( ydeg < -180f ){
			ydeg += 360f;
		}
		
		m_LastYDeg = ydeg;
		m_ControlObject.transform.localRotation = Quaternion.Euler( 0f, ydeg, 0f );
	}

	/// <summary>
	/// Sets m_AimRate to 0 so Update stops turning, then eases the yaw from its current value to 0
	/// over waitTime. The rate stays 0 until ActionAimOn runs.
	/// </summary>
	private IEnumerator ActionAimOff( float waitTime )
	{
		float	time1 = waitTime;
		m_AimRate = 0;
		float oldY = m_LastYDeg;
		while( time1 > 0 ){
			time1 -= Time.deltaTime;
			float rate = (waitTime - time1) / waitTime;
			
			m_LastYDeg = Mathf.Lerp( oldY, 0f, rate );
			m_ControlObject.transform.localRotation = Quaternion.Euler( 0f, m_LastYDeg, 0f );
			yield return 0;
		}
	}

	/// <summary>
	/// Ramps m_AimRate from 0 to 1 over waitTime. For example, after half of waitTime the rate is
	/// 0.5.
	/// </summary>
	private IEnumerator ActionAimOn( float waitTime )
	{
		float	time1 = waitTime;
		
		while( time1 > 0 ){
			time1 -= Time.deltaTime;
			m_AimRate = Mathf.Clamp01( 1f - time1 / waitTime );
			yield return 0;
		}
	}
	
	/// <summary>
	/// Restart turns aiming fully off and resets the yaw, and puts the collision object on layer 19
	/// during ActionTypeRestartSub. It then waits for the Run_Normal animation state before moving
	/// to layer 18 and ramping aim back on.
	/// </summary>
	protected override IEnumerator ActionTypeRestart()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_RESTART;
		m_AimBaseRate = 0f;
		SetNotCollision2D(false);
		
		m_AimRate = 0f;
		m_LastYDeg = 0f;
		m_ControlObject.transform.localRotation = Quaternion.Euler( 0f, m_LastYDeg, 0f );
		ChaseEnemy.Collision2D.layer = 19;
		
		yield return StartCoroutine( ActionTypeRestartSub() );

		if( m_Anim != null ){
			while( !m_Anim.GetCurrentAnimatorStateInfo( 0 ).IsName( "Base Layer.Run_Normal" ) ){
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
