/*
 * Drives one chase-mode boss through its attack, damage, death, jump and restart actions as
 * coroutines that override the cBossBehaviour action hooks. Effect prefabs and sound prefabs are
 * loaded into static fields by preload, which Start calls, and every instance shares them until
 * unload clears them. Each attack follows the same pattern: set m_ActionRunning and m_Action, wait
 * with ActionWaitZ, turn collision off, then hold or move m_X and m_Z each frame while per-frame
 * Check helpers fire tutorial guides, effects and sounds as elapsed time crosses their thresholds.
 * At the end, m_NextAction is reset to ACTION_RANDOM only if nothing else was queued. ExecDamage
 * handles hits and death, and Update swaps the boss collision layer by height.
 */
using Rebirth1.Chase;
using System.Collections;
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Sys;

/// <summary>
/// Boss012振り分け用ビヘイビア
/// </summary>
public class cBoss012Behaviour : cBossBehaviour
{
	/// <summary>
	/// 共通エフェクト保存先
	/// </summary>
	public new const string EFFCOMM = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/MagicSet/MagicAria/";

	/// <summary>
	/// エフェクト保存先
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type001/";

	public const float DOSIN_CAMERA_COUNT = 0.5f;
	public const float DOSIN_CAMERA_COUNT1 = 0.2f;
	/// <summary>
	/// Damage2Model uses this as the full length of the rim-colour flash: 0.4 seconds.
	/// </summary>
	private const float DOSIN_CAMERA_RANGE = 0.4f;
	private const float DOSIN_CAMERA_SCALE = 0.7f;
	/// <summary>
	/// Damage2Model waits DAMAGE_FADE_START after a hit before flashing. The flash peaks at
	/// DAMAGE_FADE_TIME into its 0.4 seconds, and the rim colour it peaks at is DAMAGE_FADE_VALUE
	/// in each of r, g and b, with alpha 1.
	/// </summary>
	private const float DAMAGE_FADE_START = 0.25f;
	private const float DAMAGE_FADE_TIME = 0.2f;
	private const float DAMAGE_FADE_VALUE = 2f;
	private const float ATK_A_POS_Z = 70f;
	/// <summary>
	/// Sets the size of the shockwave array in ActionTypeAtkA and indexes bulletPosA, so it must
	/// stay within that array's single entry.
	/// </summary>
	private const int	BULLET_NUM = 1;
	private const float ATK_C_POS_Z = 70f;
	private const float ATK_C_WAIT1 = 0.6f;
	private const float ATK_C_WAIT2 = 5.5f;

	// 効果音

	public string	SE_RUN				= "se_chase_behemoth_run";
	public string	SE_SHOCKWAVE		= "se_chase_behemoth_shockwave";
	public string	SE_FIREWAVE			= "se_chase_behemoth_firewave";
	public string	SE_CHARGE			= "se_chase_behemoth_charge";
	public string	SE_CHARGE_END		= "se_chase_behemoth_charge_end";
	public string	SE_COMET_AURA		= "se_chase_behemoth_comet_aura";
	public string	SE_SWORD_HIT		= "se_sword_hit_02";

	// 各アクション待ち時間

	public float	ACTION_WAIT			= 0.5f;

	/// <summary>
	/// ATK_A
	/// </summary>
	public string	STATE_ATTACK001		= "Attack001";

	/// <summary>
	/// ATK_A
	/// </summary>
	public string	STATE_ATTACK002		= "Attack002";

	/// <summary>
	/// ATK_A系の2回目のスタート
	/// </summary>
	public string	STATE_ATTACKBACK	= "Attack_back";

	/// <summary>
	/// ATK_C
	/// </summary>
	public string	STATE_ATTACK003		= "Attack003";

	/// <summary>
	/// ATK_NA
	/// </summary>
	public string	STATE_ATTACK004		= "Attack004";

	/// <summary>
	/// ダメージ(左攻撃用)
	/// </summary>
	public string	STATE_DAMAGE_L		= "damage_left";

	/// <summary>
	/// ダメージ(右攻撃用)
	/// </summary>
	public string	STATE_DAMAGE_R		= "damage_right";
	
	/// <summary>
	/// 死亡
	/// </summary>
	public string	STATE_DEATH			= "death";

	/// <summary>
	/// ATK_NA
	/// </summary>
	public string	STATE_ATTACK005		= "Attack005";

	/// <summary>
	/// ATK_NB
	/// </summary>
	public string	STATE_ATTACK006		= "Attack006_Storm";

	/// <summary>
	/// ATK_C
	/// </summary>
	public string	STATE_ATTACK007		= "Attack007";

	/// <summary>
	/// ジャンプ
	/// </summary>
	public string	STATE_JUMP			= "Jump";

	/// <summary>
	/// 再登場
	/// </summary>
	public string	STATE_RESTART		= "Chase_Restart_Enemy";

	/// <summary>
	/// 走りアクション名(走りSE用)
	/// </summary>
	public string	STATE_RUN			= "Base Layer.Run_Natural";

	/// <summary>
	/// ATK_Wの範囲
	/// </summary>
	public float	WALL_ATTACK_LIMIT;

	/// <summary>
	/// ATK_Wの半径
	/// </summary>
	public float	WALL_ATTACK_RADIUS	= 1f;
	
	/// <summary>
	/// ActionTypeAtkA holds for ATK_A_WAIT1, fires the shockwave, then holds for ATK_A_WAIT2. The
	/// jump guide plays once the summed time reaches ATK_A_TUTORIAL; with the defaults of 0.4 + 1.3
	/// seconds, it plays during the second hold.
	/// </summary>
	public float	ATK_A_KEY_WAIT		= 0.4f;
	public float	ATK_A_WAIT1			= 0.4f;
	public float	ATK_A_WAIT2			= 1.3f;
	public float	ATK_A_TUTORIAL		= 1f;

	/// <summary>
	/// Only ATK_C_TUTORIAL is read in this class: the slide guide plays once ActionTypeAtkC's
	/// running time reaches it, which with ATK_C_WAIT1 = 0.6 falls in the 5.5-second hold after the
	/// fire wave.
	/// </summary>
	public float	ATK_C_LAND_TIME		= 0.5f;
	public float	ATK_C_KEY_WAIT		= 0.4f;
	public float	ATK_C_TUTORIAL		= 1f;

	/// <summary>
	/// Times below are measured from the start of Attack005. The rolling effect spawns at EF_TIME
	/// (1.2 s) and is destroyed at CL_TIME2 (2.0 s), and the jump guide plays at TUTORIAL (3.0 s).
	/// POS_Z1, POS_Z2 and POS_Z3 are the distances ahead of the player offset for the three
	/// movement phases.
	/// </summary>
	public float	ATK_NA_KEY_WAIT		= 0.4f;
	public float	ATK_NA_WAIT1		= 1.4f;
	public float	ATK_NA_WAIT2		= 4.3f;
	public float	ATK_NA_WAIT3		= 1f;
	public float	ATK_NA_SE_TIME		= 1.2f;
	public float	ATK_NA_EF_TIME		= 1.2f;
	public float	ATK_NA_CL_TIME1		= 1.8f;
	public float	ATK_NA_CL_TIME2		= 2f;
	public float	ATK_NA_POS_Z1		= 80f;
	public float	ATK_NA_POS_Z2		= 25f;
	public float	ATK_NA_POS_Z3		= 35f;
	public float	ATK_NA_TUTORIAL		= 3f;

	/// <summary>
	/// CheckNAtkB compares these times against a running timer. CHARGE_TIME spawns the charge
	/// effect, STORM_TIME spawns the storm hitbox, and SE0 to SE3 are the sound cues. POS_Z0 is the
	/// approach distance and POS_Z is the distance held during the attack.
	/// </summary>
	public float	ATK_NB_KEY_WAIT		= 0.4f;
	public float	ATK_NB_TUTORIAL		= 1f;
	public float	ATK_NB_WAIT1		= 1f;
	public float	ATK_NB_WAIT2		= 4f;
	public float	ATK_NB_POS_Z0		= 20f;
	public float	ATK_NB_POS_Z		= 20f;
	public float	ATK_NB_CHARGE_TIME	= 0.7f;
	public float	ATK_NB_CHARGE_SE0	= 0.7f;
	public float	ATK_NB_CHARGE_SE1	= 0.7f;
	public float	ATK_NB_CHARGE_SE2	= 0.7f;
	public float	ATK_NB_CHARGE_SE3	= 0.7f;
	public float	ATK_NB_STORM_TIME	= 0.7f;
	public float	ATK_NB_LAND_EF_TIME	= 0.7f;

	/// <summary>
	/// ATK_NC_BULLTE_NUM fireballs are fired ATK_NC_BULLTE_INT seconds apart, after which the dodge
	/// grading compares DistanceMin with ATK_NC_BULLET_COOL.
	/// </summary>
	public float	ATK_NC_KEY_WAIT		= 0.4f;
	public float	ATK_NC_TUTORIAL		= 1f;
	public float	ATK_NC_WAIT1		= 1f;
	public float	ATK_NC_WAIT2		= 4f;
	public int		ATK_NC_BULLTE_NUM	= 4;
	public float	ATK_NC_BULLTE_INT	= 0.3f;
	public float	ATK_NC_BULLET_COOL	= 2f;
	public float	ATK_NC_WAIT3		= 4f;
	public float	ATK_NC_POS_Z0		= 20f;
	public float	ATK_NC_POS_Z1		= 40f;

	/// <summary>
	/// CheckRestart spawns the restart effect on the boss shadow once RESTART_EF_TIME has elapsed,
	/// scaled uniformly by RESTART_EF_SCALE.
	/// </summary>
	public float	RESTART_EF_TIME		= 0.4f;
	public float	RESTART_EF_SCALE	= 1f;

	/// <summary>
	/// Height gap between the boss signal and the boss object at which Update moves the 2D
	/// collision between layers 18 and 19.
	/// </summary>
	public float	LAYER_Y				= 5f;

	/// <summary>
	/// ActionTypeNAtkC resets this to 10000 before the fireball volley and grades the value it
	/// holds afterwards.
	/// </summary>
	private float m_DistanceMin = 10000f;

	public float DistanceMin { 
		get
		{ return m_DistanceMin; }
		set
		{ m_DistanceMin = value; }
	}
	
	/// <summary>
	/// These fields are static, so every instance shares these prefabs; preload fills them once per
	/// load cycle, guarded by m_Loaded.
	/// </summary>
	static private GameObject m_GrandShock_00Org;
	static private GameObject m_RollingAttack_00Org;
	static private GameObject m_NearRollingAttack_00Org;
	static private GameObject m_NearMaelstrom_00Org;
	static private GameObject m_NearMaelstrom_01Org;
	static private GameObject m_Restart_00Org;
	static private GameObject m_Aria_Demo_00Org;

	static private bool m_Loaded = false;
	
	/// <summary>
	/// Taken from the boss in Start; Damage2Model recolours its renderers and ActionTypeDead fades
	/// it.
	/// </summary>
	private GameObject m_ControlObject;
	private static string SE_NAME = "bo_006001";

	private Vector3[] bulletPosC = {
		new Vector3( 0f, 0f,  0f),
		new Vector3(-0.1f, 0f,-10f),
		new Vector3( 0.1f, 0f, 10f),
	};
	
	/// <summary>
	/// Offset added to the shockwave spawn point, so the bullet starts 6 units up at the boss's own
	/// z.
	/// </summary>
	private Vector3[] bulletPosA = {
		new Vector3(0f,6f,0f)
	};

	/// <summary>
	/// Captured in ExecDamage at the moment of death, so ActionTypeDead can keep the body at that
	/// z.
	/// </summary>
	private float m_LastZ;
	private static GameObject m_SeObjOrg;
	/// <summary>
	/// Original rim colours, cached on the first flash in renderer and material traversal order.
	/// The flash loop matches them by position, so the model's materials must keep the same count
	/// and order.
	/// </summary>
	private Color[] m_RimCol;
	private int m_MaterialNum;
	/// <summary>
	/// m_InDamege2Model is true while a flash runs; m_NextHit is read and cleared by the flash loop
	/// to extend or re-time a flash in progress.
	/// </summary>
	private bool m_InDamege2Model;
	private bool m_NextHit;
	/// <summary>
	/// Each of these effect objects lives in a field, so a later spawn replaces the reference; the
	/// actions that created them destroy them at their end times.
	/// </summary>
	private GameObject m_NearRollingAttack;
	private GameObject m_ChargeObj;
	private GameObject m_StormObj;
	private GameObject restartObj;

	IEnumerator Damage2Model()
	{
		// Without the control object there is nothing to recolour, so the flash is skipped and the
		// busy flag is never set.
		if( m_ControlObject == null ){
			yield break;
		}

		m_InDamege2Model = true;
		m_NextHit = false;
		// The first run counts the materials that have _RimColor, sizes m_RimCol to match, then
		// copies their colours. If none have it, m_RimCol stays null and the next call scans
		// again.
		if( m_RimCol == null ){
			m_MaterialNum = 0;
			Renderer[] rs = m_ControlObject.GetComponentsInChildren<Renderer>();
			foreach( Renderer r in rs ){
				foreach( Material mat in r.materials ){
					if( mat.HasProperty("_RimColor") ){
						m_MaterialNum ++;
					}
				}
			}
			if( m_MaterialNum > 0 ){
				m_RimCol = new Color[ m_MaterialNum ];
				int idx = 0;
				foreach( Renderer r in rs ){
					foreach( Material mat in r.materials ){
						if( mat.HasProperty("_RimColor") ){
							Color c = mat.GetColor("_RimColor");
							m_RimCol[ idx++ ] = new Color( c.r, c.g, c.b, c.a );
						}
					}
				}
			}
		}

		if( m_MaterialNum > 0 ){
			// First wait DAMAGE_FADE_START before any colour change; a repeat hit during this wait
			// is simply consumed.
			float time = DAMAGE_FADE_START;
			while( time > 0 ){
				time -= Time.deltaTime;
				if( m_NextHit ){
					m_NextHit = false;
				}
				yield return 0;
			}
			time = DOSIN_CAMERA_RANGE;
			Color tcol = new Color( DAMAGE_FADE_VALUE, DAMAGE_FADE_VALUE, DAMAGE_FADE_VALUE, 1f );
			while( time > 0 ){
				time -= Time.deltaTime;
				if( m_NextHit ){
					// A repeat hit in the first, rising half mirrors the time into the falling
					// half. For example, time 0.3 becomes 0.1; both give rate 0.5, so the colour
					// does not jump, and the flash ends sooner.
					if( time > DAMAGE_FADE_TIME ){
						time = (DOSIN_CAMERA_RANGE - time);
					}
					m_NextHit = false;
				}
				float rate = 0f;
				if( time < 0 ){
					time = 0f;
				} else {
					// A triangle curve: time 0.4 gives rate 0, time 0.2 gives rate 1 (the peak),
					// and time 0 gives 0, so the rim lerps toward tcol and back to its cached
					// colour.
					rate = 1f - Mathf.Abs( time - DAMAGE_FADE_TIME ) / DAMAGE_FADE_TIME;
				}
				// The renderers are fetched again each frame and indexed in the same order as when
				// the cache was built.
				Renderer[] rs = m_ControlObject.GetComponentsInChildren<Renderer>();
				int idx = 0;
				foreach( Renderer r in rs ){
					foreach( Material mat in r.materials ){
						if( mat.HasProperty("_RimColor") ){
							mat.SetColor("_RimColor", Color.Lerp( m_RimCol[idx], tcol, rate ));
							idx ++;
						}
					}
				}
				yield return 0;
			}
		} else {
			// With no rim materials the coroutine still yields one frame before clearing the flag.
			yield return 0;
		}
		m_InDamege2Model = false;
	}
	
	/// <summary>
	/// ダメージ実行
	/// </summary>
	/// <param name="damageValue">ダメージ量</param>
	/// <param name="flag">フラグ
	///		0x0000:通常攻撃
	///		0x0001:体術攻撃
	///		0x0002:強攻撃より上位
	///		0x0004:消滅攻撃（ワンパン）</param>
	public override void ExecDamage(long damageValue,int flag)
	{
		long damList = 0L;
		// ExecDamage1st fills damList by reference; that value, not damageValue, is what reaches
		// base.ExecDamage at the end.
		long prevHp = ExecDamage1st( damageValue, ref damList );
		// The HP bar is refreshed on every call, including zero or negative damage, which skips
		// both branches below.
		m_MakeMap.raceView.SetEnemyHp( cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax );
		// A returned value of 0 takes the death branch; positive damage with any other value takes
		// the hit branch.
		if( damageValue <= 0L ){
		} else if( prevHp == 0 ){
			// ０になったので死亡
			m_Anim.SetBool(STATE_DEATH, true);

			// 当たり判定を消して、強制停止

			cChaseCollision[] collisions = GetComponentsInChildren<cChaseCollision>();
			// Clears lock-on and disables each collider so the dying boss can no longer be
			// targeted or hit.
			foreach( cChaseCollision c in collisions ){
				c.m_LockOn = false;
				c.m_LockOnNext = false;
				Collider col = c.gameObject.GetComponent<Collider>();
				if( col ){
					col.enabled = false;
				}
			}
			// Records the z at death for ActionTypeDead, stops 2D movement, and queues the dead
			// action before ExecDead runs.
			m_LastZ = m_Z;
			ChaseEnemy.Move2D.SetDirection(0f,0f);
			m_NextAction = eAction.ACTION_DEAD;
			ExecDead();

		} else {
			// The sword-hit sound plays only for flag 0.
			if( flag == 0 ){
				PlayAudio( SE_SWORD_HIT );
			}
			// The damage animation plays only while IsActionMove is true. Its side is picked by
			// comparing x: with the player left of the boss, damage_right plays; otherwise,
			// including equal x, damage_left plays.
			if( IsActionMove() ){
				if( m_MakeMap.GetPlayerX() < m_X ){
					m_Anim.SetBool(STATE_DAMAGE_R, true);
				} else {
					m_Anim.SetBool(STATE_DAMAGE_L, true);
				}
			}
			ChaseEnemy.Move2D.SetDirection(0f,0f);
		}
		base.ExecDamage( damList, flag );
	}
	
	/// <summary>
	/// 事前読み込み
	/// </summary>
	public override void preload()
	{
		// マップがない状態では処理しない
		if( m_MakeMap == null )
		{
			// Without a map nothing is loaded, which leaves m_SeObjOrg unchanged, so Start skips
			// creating the sound object and the run-sound loop.
			return;
		}

		// 効果音の読み込み
		m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Boss/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;

		// ロードするのは最初の１体
		
		if( !m_Loaded ){
			// m_Loaded is static, so only the first instance after a load cycle pays for these
			// loads; the sound prefab above and the bullet preloads below run on every call.
			m_GrandShock_00Org    = cResources.Load(EFFPATH + "Eff_Boss012_GrandShock_00.prefab", typeof(GameObject)) as GameObject;
			m_RollingAttack_00Org = cResources.Load(EFFPATH + "Eff_Boss012_RollingAttack_00.prefab", typeof(GameObject)) as GameObject;
			m_NearRollingAttack_00Org = cResources.Load(EFFPATH + "Eff_Boss012_NearRollingAttack_00.prefab", typeof(GameObject)) as GameObject;
			m_NearMaelstrom_00Org = cResources.Load(EFFPATH + "Eff_Boss006_Type001_NearMaelstrom_00.prefab", typeof(GameObject)) as GameObject;
			m_NearMaelstrom_01Org = cResources.Load(EFFPATH + "Eff_Boss006_Type001_NearMaelstrom_01.prefab", typeof(GameObject)) as GameObject;
			m_Restart_00Org = cResources.Load(EFFPATH + "Eff_Boss006_Type001_Restart_00.prefab", typeof(GameObject)) as GameObject;
			m_Aria_Demo_00Org = cResources.Load(EFFCOMM + "Eff_EnemyMagicAria_Demo_00.prefab", typeof(GameObject)) as GameObject;
			m_Loaded  = true;
		}
		Rebirth1.Chase.cChaseBullet0120.preload();	// 火の波
		Rebirth1.Chase.cChaseBullet0121.preload();	// 火球
		Rebirth1.Chase.cChaseBullet0122.preload();	// 衝撃波
	}

	public static void unload()
	{
		// Clears the shared prefabs and resets m_Loaded so the next preload loads everything
		// again.
		m_GrandShock_00Org        = null;
		m_RollingAttack_00Org     = null;
		m_NearRollingAttack_00Org = null;
		m_NearMaelstrom_00Org     = null;
		m_NearMaelstrom_01Org     = null;
		m_Restart_00Org           = null;
		m_Aria_Demo_00Org         = null;
		m_SeObjOrg = null;
		m_Loaded = false;
		Rebirth1.Chase.cChaseBullet0120.unload();	// 火の波
		Rebirth1.Chase.cChaseBullet0121.unload();	// 火球
		Rebirth1.Chase.cChaseBullet0122.unload();	// 衝撃波
	}

	IEnumerator RunAction()
	{
		// PlayRun makes SE_RUN start once on entering the run state and stop once on leaving it,
		// instead of restarting every frame.
		bool PlayRun = false;
		for(;;){
			AnimatorStateInfo astate = m_Anim.GetCurrentAnimatorStateInfo(0);
			// Polls animator layer 0 every frame for as long as the object lives.
			if( astate.IsName(STATE_RUN) ) {
				if( !PlayRun ){
					PlayAudio(SE_RUN);
					PlayRun = true;
				}
			} else if( PlayRun ){
				StopAudio(SE_RUN);
				PlayRun = false;
			}
			yield return 0;
		}
	}

	/// <summary>
	/// 開始時に呼ばれる。
	/// </summary>
	public override void Start()
	{
		// preload runs before base.Start, and m_Anim and TR_RESTART_ENEMY are assigned before it
		// too.
		preload();
		m_XMax		= 2f;
		m_XSpeed	= 2f;

		m_ActionRunning = false;
		GameObject attackObj = null;
		m_Anim = GetComponentInChildren<Animator>();
		TR_RESTART_ENEMY = STATE_RESTART;
		
		base.Start();

		if( m_MakeMap != null )
		{
			// The control object comes from the map's boss; without a map it stays null, and both
			// Damage2Model and the death fade skip their work.
			m_ControlObject = m_MakeMap.GetBoss().GetControlObject();
		}

		// The run-sound coroutine starts only when the sound prefab loaded, so without it the run
		// sound never plays.
		if( m_SeObjOrg != null ){
			GameObject obj = Instantiate(m_SeObjOrg, transform.position, transform.rotation) as GameObject;
			obj.transform.parent = transform.parent;

			cChaseAudioClip comp1 =  m_SeBody.GetComponent<cChaseAudioClip>();
			if( comp1 != null ){
				comp1.m_ReferAudioObj = obj;
			}
			StartCoroutine( RunAction() );
		}
		IllSize = 2;
	}

	/// <summary>
	/// 基本通常アクション
	/// </summary>
	private void CheckAtkA( ref float curTime, float deltaTime )
	{
		// The guide fires on the one frame where the running time crosses the threshold. For
		// example, times of 0.98 then 1.01 against a threshold of 1.0 fire it once; later frames
		// are already past it.
		float newTime = curTime + deltaTime;
		if( curTime < ATK_A_TUTORIAL && newTime >= ATK_A_TUTORIAL )
		{
			m_MakeMap.raceView.playActionGuide( eActionGuide.JUMP, m_MakeMap.m_IsTutorial );
		}
		curTime = newTime;
	}

	protected override IEnumerator ActionTypeAtkA()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_A;

		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		
		// Collision stays off for the whole attack and is restored at the end.
		SetNotCollision2D(true);
		yield return StartCoroutine( ActionMoveZ0( ATK_A_POS_Z, 1f ) );
		// 攻撃アニメを開始
		m_Anim.SetBool(STATE_ATTACK001, true);
		float timeAtkWait = 0f;
		// x is captured once, and m_X is forced back to it each frame so the boss cannot drift
		// sideways during the attack.
		float time = ATK_A_WAIT1;
		float x = m_X;
		float z = m_Z;
		while( time > 0 ){
			time -= Time.deltaTime;
			m_X = x;
			// z is relative to the boss base, so the absolute position stays 70 ahead of the
			// player offset. For example, with offset 5 and boss z 100, m_Z = -25 and the absolute
			// z is 75.
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkA( ref timeAtkWait, Time.deltaTime );
			ResetCollision2D();
			yield return 0;
		}
		// 地震発生
		GameObject obj = Instantiate(m_GrandShock_00Org, transform.position, transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;

		// A bullet whose EntryDirect returns null is dropped and leaves its slot null.
		cChaseBullet0122[] bullet = new cChaseBullet0122[ BULLET_NUM ];
		for( int i = 0; i < BULLET_NUM; i++ ){
			cChaseBullet0122 enemy = new cChaseBullet0122( m_MakeMap.gameObject );
			if( enemy != null ){
				GameObject bulletObj = enemy.EntryDirect( m_MakeMap.gameObject.transform, 0f, bulletPosA[i].y, m_MakeMap.GetBossZ() + m_Z + bulletPosA[i].z, 0f );
				if( bulletObj == null ){
					enemy = null;
				}
				else{
					PlayAudio( SE_SHOCKWAVE, bulletObj );
					m_MakeMap.AddBullets( enemy );
					bullet[ i ] = enemy;

					enemy.m_Wait = false;
				}
			}
		}

		// The quake effect stays on the boss through this second hold and is destroyed only after
		// it.
		time = ATK_A_WAIT2;
		while( time > 0 ){
			time -= Time.deltaTime;
			m_X = x;
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_A_POS_Z - m_MakeMap.GetBossZ();
			CheckAtkA( ref timeAtkWait, Time.deltaTime );
			ResetCollision2D();
			yield return 0;
		}
		// 地震を止める
		Destroy(obj);
		obj = null;

		SetNotCollision2D(false);
		// If another action was queued during the attack, it is kept; otherwise the next pick is
		// random.
		if( m_NextAction == m_Action ){
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// 基本待機アクション
	/// </summary>
	private void CheckAtkC( ref float curTime, float deltaTime )
	{
		float newTime = curTime + deltaTime;
		if( curTime < ATK_C_TUTORIAL && newTime >= ATK_C_TUTORIAL )
		{
			m_MakeMap.raceView.playActionGuide( eActionGuide.SLIDE, m_MakeMap.m_IsTutorial );
		}
		curTime = curTime + deltaTime;
	}

	protected override IEnumerator ActionTypeAtkC()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_ATTACK_C;

		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );
		
		SetNotCollision2D(true);
		yield return StartCoroutine( ActionMoveZ0( ATK_C_POS_Z, 1f ) );
		// Unlike AtkA, this attack pins m_X and m_Z to the values captured after the move, so it
		// does not follow the player offset.
		m_Anim.SetBool( STATE_ATTACK007, true );

		// モーション中にタップすると落ちる

		float time = ATK_C_WAIT1;
		float landTime = 0;
		float x = m_X;
		float z = m_Z;
		while( time > 0 ){
			time -= Time.deltaTime;

			// 攻撃判定期間中にずらされてしまうと
			// プレイヤーあたり判定の0.4幅の外に出て、
			// プレイヤーが司っているのに、当たらないことがあるので・・・

			CheckAtkC( ref landTime, Time.deltaTime );
			m_X = x;
			m_Z = z;
			ResetCollision2D();
			yield return 0;
		}

		// 火の波

		cChaseBullet0120 enemy = new cChaseBullet0120( m_MakeMap.gameObject );
		if( enemy != null ){
			// The fire wave spawns at the boss's absolute z (boss z + m_Z), at x 0 and ground
			// height.
			GameObject bulletObj = enemy.EntryDirect( m_MakeMap.gameObject.transform, 0f, 0f, m_MakeMap.GetBossZ() + m_Z, 0f );
			if( bulletObj == null ){
				enemy = null;
			}
			else{
				PlayAudio( SE_FIREWAVE, bulletObj );
				m_MakeMap.AddBullets( enemy );
			}
		}
		
		// 吹き終わるのを取る
		time = ATK_C_WAIT2;
		while( time > 0 ){
			time -= Time.deltaTime;
			CheckAtkC( ref landTime, Time.deltaTime );

			// 攻撃判定期間中にずらされてしまうと
			// プレイヤーあたり判定の0.4幅の外に出て、
			// プレイヤーが司っているのに、当たらないことがあるので・・・

			m_X = x;
			m_Z = z;
			ResetCollision2D();
			yield return 0;
		}

		SetNotCollision2D(false);
		if( m_NextAction == m_Action ){
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
	
	/// <summary>
	/// 近しい攻撃Ａアクション
	/// </summary>
	private void CheckNAtkA( ref float landTime, float deltaTime )
	{
		// Checks run in the order guide, removal, then spawn. With the defaults, the rolling
		// effect appears at 1.2 s, is destroyed at 2.0 s, and the guide plays at 3.0 s, all within
		// the 1.4 + 4.3 seconds of the first two phases.
		if( landTime < ATK_NA_TUTORIAL && landTime + deltaTime >= ATK_NA_TUTORIAL )
		{
			m_MakeMap.raceView.playActionGuide( eActionGuide.JUMP, m_MakeMap.m_IsTutorial );
		}
		if( landTime < ATK_NA_CL_TIME2 && landTime + deltaTime >= ATK_NA_CL_TIME2 && m_NearRollingAttack != null )
		{
			Destroy( m_NearRollingAttack );
			m_NearRollingAttack = null;
		}
		if( landTime < ATK_NA_EF_TIME && landTime + deltaTime >= ATK_NA_EF_TIME )
		{
			m_NearRollingAttack = Instantiate(m_NearRollingAttack_00Org, transform.position, transform.rotation) as GameObject;
			m_NearRollingAttack.transform.parent = gameObject.transform;

			// The attack info carries the NA deceleration value from the stage parameters, cast to
			// int.
			m_NearRollingAttack.AddComponent<mbChaseRoot>();
			cChaseAttackInfo info = m_NearRollingAttack.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA );
		}

		landTime = landTime + deltaTime;
	}
	
	protected override IEnumerator ActionTypeNAtkA()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_A;
		// Camera boss aim is set to 0 for this attack and back to 1 after the last phase; a death
		// exit returns before that reset.
		m_MakeMap.ChaseCamera.SetBossAim( 0f );
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );

		SetNotCollision2D(true);

		float oldX = m_X;
		float oldZ = m_Z;

		float targetZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z1 - m_MakeMap.GetBossZ();

		m_Anim.SetBool(STATE_ATTACK005, true);

		float landTime = 0f;
		float time = ATK_NA_WAIT1;
		
		var ease = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );
		while( time > 0 ){
			time -= Time.deltaTime;

			CheckNAtkA( ref landTime, Time.deltaTime );

			// rate runs 0→1 over ATK_NA_WAIT1, and the target is recomputed each frame so the
			// eased approach tracks the player offset as it changes.
			float rate = Mathf.Clamp01( ( ATK_NA_WAIT1 - time ) / ATK_NA_WAIT1 );
			m_X = oldX;
			targetZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z1 - m_MakeMap.GetBossZ();
			// Eased move from oldZ toward targetZ, using the start and the change as arguments.
			m_Z = ease( oldZ, targetZ - oldZ, rate, 1f );
			ResetCollision2D();
			// On death the coroutine clears only m_ActionRunning and returns, leaving the dead
			// action in m_NextAction.
			if( m_NextAction == cBossBehaviour.eAction.ACTION_DEAD ){
				m_ActionRunning = false;
				yield break;
			}
			yield return 0;
		}

		time = ATK_NA_WAIT2;
		// Each later phase restarts its lerp from the z where the previous phase stopped.
		oldZ = m_Z;
		while( time > 0 ){
			time -= Time.deltaTime;

			CheckNAtkA( ref landTime, Time.deltaTime );

			float rate = Mathf.Clamp01( ( ATK_NA_WAIT2 - time ) / ATK_NA_WAIT2 );
			m_X = oldX;
			targetZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z2 - m_MakeMap.GetBossZ();
			// 待機行動への移行のタイミング、ちょっとわかりづらい感じがしたので
			// イージングではなく、等速的に変化する方式に変更
			m_Z = Mathf.Lerp( oldZ, targetZ, rate );
			ResetCollision2D();
			if( m_NextAction == cBossBehaviour.eAction.ACTION_DEAD ){
				m_ActionRunning = false;
				yield break;
			}
			yield return 0;
		}
		// Setting ATK_NA_WAIT3 to 0 or less in the inspector skips the third phase.
		if( ATK_NA_WAIT3 > 0 ){
			time = ATK_NA_WAIT3;
			oldZ = m_Z;
			while( time > 0 ){
				time -= Time.deltaTime;

				float rate = Mathf.Clamp01( ( ATK_NA_WAIT3 - time ) / ATK_NA_WAIT3 );
				m_X = oldX;
				targetZ = m_MakeMap.GetPlayerOffset() + ATK_NA_POS_Z3 - m_MakeMap.GetBossZ();
				// 待機行動への移行のタイミング、ちょっとわかりづらい感じがしたので
				// イージングではなく、等速的に変化する方式に変更
				m_Z = Mathf.Lerp( oldZ, targetZ, rate );
				ResetCollision2D();
				if( m_NextAction == cBossBehaviour.eAction.ACTION_DEAD ){
					m_ActionRunning = false;
					yield break;
				}
				yield return 0;
			}
		}
		m_MakeMap.ChaseCamera.SetBossAim( 1f );
		SetNotCollision2D(false);
		// Waits one frame after restoring collision before the next action can be chosen.
		yield return 0;
		if( m_NextAction == m_Action ){
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// 近しい攻撃Ｂアクション
	/// </summary>
	private void CheckNAtkB( ref float curTime, float deltaTime )
	{
		if( curTime < ATK_NB_TUTORIAL && curTime + deltaTime >= ATK_NB_TUTORIAL )
		{
			m_MakeMap.raceView.playActionGuide( eActionGuide.SLIDE, m_MakeMap.m_IsTutorial );
		}
		if( curTime < ATK_NB_CHARGE_TIME && curTime + deltaTime >= ATK_NB_CHARGE_TIME )
		{
			m_ChargeObj = Instantiate(m_NearMaelstrom_00Org, transform.position, transform.rotation) as GameObject;
			m_ChargeObj.transform.parent = gameObject.transform;
		}
		// In this else-if chain, at most one charge sound plays per frame; when several cues share
		// a value, as the 0.7 defaults do, only SE_CHARGE plays.
		if( curTime < ATK_NB_CHARGE_SE0 && curTime + deltaTime >= ATK_NB_CHARGE_SE0 ){
			PlayAudio( SE_CHARGE );
		}
		else if( curTime < ATK_NB_CHARGE_SE1 && curTime + deltaTime >= ATK_NB_CHARGE_SE1 )
		{
			PlayAudio( SE_CHARGE_END );
		}
		else if( curTime < ATK_NB_CHARGE_SE2 && curTime + deltaTime >= ATK_NB_CHARGE_SE2 )
		{
			PlayAudio( SE_CHARGE_END );
		}
		else if( curTime < ATK_NB_CHARGE_SE3 && curTime + deltaTime >= ATK_NB_CHARGE_SE3 )
		{
			PlayAudio( SE_CHARGE_END );
		}
		// The storm hitbox gets attack info with the NB kind and deceleration.
		if( curTime < ATK_NB_STORM_TIME && curTime + deltaTime >= ATK_NB_STORM_TIME )
		{
			m_StormObj = Instantiate(m_NearMaelstrom_01Org, transform.position, transform.rotation) as GameObject;
			m_StormObj.transform.parent = gameObject.transform;
			cChaseAttackInfo info = m_StormObj.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB );
		}
		curTime = curTime + deltaTime;
	}

	protected override IEnumerator ActionTypeNAtkB()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_B;
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );

		SetNotCollision2D(true);

		// 最初の距離が現在の警告より遠い場合は移動
		yield return StartCoroutine( ActionMoveZ0( ATK_NB_POS_Z0, 1f ) );
		// 突進時に使われているパラメータ形式が定規によってバラバラなので
		// 攻撃モーションのエフェクト発生時間と一緒に計算する。
		float landTime = Mathf.Min( ATK_NB_CHARGE_TIME, ATK_NB_CHARGE_SE0 );
		if( landTime < 0 )
		{
			landTime -= 0.01f;
			float maxTime = -ATK_NB_CHARGE_TIME;
			float time = maxTime;
			float ox = m_X;
			float oz = m_Z;
			while( time > 0 ){
				time -= Time.deltaTime;

				CheckNAtkB( ref landTime, Time.deltaTime );

				float rate = Mathf.Clamp01( ( maxTime - time ) / maxTime );
				m_X = ox;
				float tz = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z0 - m_MakeMap.GetBossZ();
				// 待機行動への移行のタイミング、ちょっとわかりづらい感じがしたので
				// イージングではなく、等速的に変化する方式に変更
				m_Z = Mathf.Lerp( oz, tz, rate );
				ResetCollision2D();
				if( m_NextAction == eAction.ACTION_DEAD ){
					m_ActionRunning = false;
					yield break;
				}
				yield return 0;
			}
		}
		// With the 0.7 defaults the branch above is skipped, and the timer restarts at 0 together
		// with Attack006.
		float targetZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();

		m_Anim.SetBool(STATE_ATTACK006, true);

		landTime = 0f;
		float time1 = ATK_NB_WAIT1;
		
		float oldX = m_X;
		float oldZ = m_Z;
		while( time1 > 0 ){
			time1 -= Time.deltaTime;

			float rate = Mathf.Clamp01( ( ATK_NB_WAIT1 - time1 ) / ATK_NB_WAIT1 );
			m_X = oldX;
			targetZ = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			m_Z = Mathf.Lerp( oldZ, targetZ, rate );
			ResetCollision2D();
			CheckNAtkB( ref landTime, Time.deltaTime );
			if( m_NextAction == eAction.ACTION_DEAD ){
				m_ActionRunning = false;
				yield break;
			}
			yield return 0;
		}
		time1 = ATK_NB_WAIT2;
		
		oldX = m_X;
		oldZ = m_Z;
		while( time1 > 0 ){
			time1 -= Time.deltaTime;

			m_X = oldX;
			// Through the second hold, z follows the player offset exactly instead of lerping.
			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NB_POS_Z - m_MakeMap.GetBossZ();
			ResetCollision2D();
			CheckNAtkB( ref landTime, Time.deltaTime );
			if( m_NextAction == eAction.ACTION_DEAD ){
				m_ActionRunning = false;
				yield break;
			}
			yield return 0;
		}
		// Both effects are destroyed only on normal completion; a death exit returns before
		// reaching here.
		if( m_ChargeObj != null ){
			Destroy( m_ChargeObj );
			m_ChargeObj = null;
		}
		if( m_StormObj != null ){
			Destroy( m_StormObj );
			m_StormObj = null;
		}

		SetNotCollision2D(false);

		if( m_NextAction == m_Action ){
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// 近しい攻撃Ｃアクション
	/// </summary>
	private void CheckNAtkC( ref float curTime, float deltaTime )
	{
		float newTime = curTime + deltaTime;
		// Only the MOVE guide is timed here; the timer advances only during the last two phases of
		// ActionTypeNAtkC.
		if( curTime < ATK_NC_TUTORIAL && newTime >= ATK_NC_TUTORIAL ){
			m_MakeMap.raceView.playActionGuide( eActionGuide.MOVE, m_MakeMap.m_IsTutorial );
		}
		curTime = newTime;
	}

	protected override IEnumerator ActionTypeNAtkC()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_NEAR_ATTACK_C;
		
		yield return StartCoroutine( ActionWaitZ( ACTION_WAIT ) );

		SetNotCollision2D(true);

		// Uses ActionMoveZ rather than ActionMoveZ0, unlike the other attacks.
		yield return StartCoroutine( ActionMoveZ( ATK_NC_POS_Z0, 1f ) );

		var ease = cChaseInterpolate.Ease( cChaseInterpolate.EaseType.EaseInOutQuad );
		// The aura effect is parented to the boss.
		GameObject obj = Instantiate(m_Aria_Demo_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
		obj.transform.parent = gameObject.transform;

		PlayAudio( SE_COMET_AURA );

		float curTime = 0f;
		float time = ATK_NC_WAIT1;
		
		float x = m_X;
		float z = m_Z;
		// 距離が近いので、オフセット分は考慮せず
		float zz = m_Z;

		while( time > 0 ){
			time -= Time.deltaTime;
			float rate = Mathf.Clamp01( ( ATK_NC_WAIT1 - time ) / ATK_NC_WAIT1 );
			m_X = x;

			zz = m_MakeMap.GetPlayerOffset() + ATK_NC_POS_Z1 - m_MakeMap.GetBossZ();
			m_Z = ease( z, zz - z, rate, 1f );
			ResetCollision2D();
			// Each frame yields through ActionDeadCheck instead of a plain frame, then leaves on
			// death.
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ){
				yield break;
			}
		}
		
		// 弾となる火球生成
		DistanceMin = 10000f;
		SetRandomIndex( ATK_NC_BULLTE_NUM );
		int atkCount = 0;
		float[] zPos = { -2.5f, 10f };
		// The fireball band spans player offset −2.5 to +10, split at its midpoint. For example,
		// with offset 0 the near half is −2.5..3.75 and the far half is 3.75..10.
		float pminZ = zPos[ 0 ] + m_MakeMap.GetPlayerOffset();
		float pmaxZ = zPos[ 1 ] + m_MakeMap.GetPlayerOffset();
		float pmidZ = (pminZ+pmaxZ) * 0.5f;
		
		for( int i = 0; i < ATK_NC_BULLTE_NUM; i++ ){
			int atkPos = posIdx[ i ];
			cChaseBullet0121 enemy = new cChaseBullet0121( m_MakeMap.gameObject );
			if( enemy != null ){
				// Bit 0 of the posIdx entry picks the left or right x band, and bit 1 picks the
				// near or far z half. Entries 0 to 3 therefore cover the four quadrants.
				float atkX = ( ( atkPos & 1 ) == 0 ) ? Random.Range( -2f, -0.5f ) : Random.Range( 0.5f, 2f );
				float atkZ = ( ( atkPos & 2 ) == 0 ) ? Random.Range( pminZ, pmidZ ) : Random.Range( pmidZ, pmaxZ );

				GameObject bulletObj = enemy.EntryDirect( m_MakeMap.gameObject.transform, atkX, 0f, atkZ );
				if( bulletObj == null ){
					enemy = null;
				}
				else{
					m_MakeMap.AddBullets( enemy );
				}
			}
			// Each fireball is followed by its own hold, so the default four take about 4 × 0.3 =
			// 1.2 seconds.
			time = ATK_NC_BULLTE_INT;
			while( time > 0 ){
				time -= Time.deltaTime;
				
				m_X = x;
				m_Z = m_MakeMap.GetPlayerOffset() + ATK_NC_POS_Z1 - m_MakeMap.GetBossZ();
				
				ResetCollision2D();
				yield return StartCoroutine( ActionDeadCheck() );
				if( m_NextAction == eAction.ACTION_DEAD ){
					yield break;
				}
			}
		}

		// 最後の弾が着弾するまで待つ
		time = ATK_NC_WAIT2;
		while( time > 0 ){
			time -= Time.deltaTime;

			float rate = Mathf.Clamp01( ( ATK_NC_WAIT3 - time ) / ATK_NC_WAIT3 );
			m_X = x;

			m_Z = m_MakeMap.GetPlayerOffset() + ATK_NC_POS_Z1 - m_MakeMap.GetBossZ();
			CheckNAtkC( ref curTime, Time.deltaTime );
			ResetCollision2D();
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ){
				yield break;
			}
		}

		// 最後の一体が着弾したところで、位置をリセットして帰る

		posIdx = null;
		// A DistanceMin above ATK_NC_BULLET_COOL counts as incNiceDodgeCount(false, false), a
		// value between 0 and that limit counts as (true, false), and 0 or less adds nothing.
		if( DistanceMin > ATK_NC_BULLET_COOL ){
			m_MakeMap.incNiceDodgeCount( false, false );
		} else if( DistanceMin > 0 ){
			m_MakeMap.incNiceDodgeCount( true, false );
		}
		// The ease back starts from the current z and targets ATK_NC_POS_Z0 ahead of the player
		// offset.
		z = m_Z;
		time = ATK_NC_WAIT3;
		while( time > 0 ){
			time -= Time.deltaTime;

			float rate = Mathf.Clamp01( ( ATK_NC_WAIT3 - time ) / ATK_NC_WAIT3 );
			m_X = x;

			zz = m_MakeMap.GetPlayerOffset() + ATK_NC_POS_Z0 - m_MakeMap.GetBossZ();

			m_Z = ease( z, zz - z, rate, 1f );
			CheckNAtkC( ref curTime, Time.deltaTime );
			ResetCollision2D();
			
			yield return StartCoroutine( ActionDeadCheck() );
			if( m_NextAction == eAction.ACTION_DEAD ){
				yield break;
			}
		}
		SetNotCollision2D(false);
		if( m_NextAction == m_Action ){
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}
	
	/// <summary>
	/// しんだよー
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
		m_ActionRunning = true;
		m_Action = eAction.ACTION_DEAD;

		// Keeps the body at the z recorded at death, then waits a frame before starting the fade.
		MoveZ( m_LastZ, 0.5f );
		yield return 0;

		// The fade-in effect needs both the shared prefab and the control object; whichever is
		// missing is logged.
		if( cBossBehaviour.m_FadeInL_00Org != null && m_ControlObject != null ){
			GameObject obj = Instantiate(cBossBehaviour.m_FadeInL_00Org, m_ControlObject.transform.position, m_ControlObject.transform.rotation) as GameObject;
			obj.transform.parent = m_ControlObject.transform;
		} else {
			if( cBossBehaviour.m_FadeInL_00Org == null ){
				Logger.info("m_FadeInL_00Org null");
			}
			if( m_ControlObject == null ){
				Logger.info("m_ControlObject null");
			}
		}
		if( m_ControlObject != null ){
			// Reversing each Eff_EnemyFade2 and setting m_DoStart plays the model's fade.
			Eff_EnemyFade2[] efs = m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach( Eff_EnemyFade2 ef in efs ){
				ef.reverse = true;
				ef.m_DoStart = true;
			}
		}
		// Holds position for 10 seconds, so the dead action finishes only after the fade has had
		// time to run.
		float time = 10f;
		while( time > 0 ){
			time -= Time.deltaTime;
			MoveZ( m_LastZ, 0.5f );
			yield return 0;
		}
		if( m_NextAction == m_Action ){
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	/// <summary>
	/// ちょっとジャンプ
	/// </summary>
	protected override IEnumerator ActionTypeJump()
	{
Logger.info("=========== Action Jump");
		m_ActionRunning = true;
		m_Action = eAction.ACTION_JUMP;

		m_Anim.SetBool(STATE_JUMP, true);

		// The jump animation flag is set and the action simply waits one second.
		float time = 1f;
		while( time > 0 ){
			time -= Time.deltaTime;
			yield return 0;
		}
		if( m_NextAction == m_Action ){
			m_NextAction = eAction.ACTION_RANDOM;
		}
		m_ActionRunning = false;
	}

	void CheckRestart( ref float curTime, float deltaTime )
	{
		// エフェクトの発生
		if( curTime < RESTART_EF_TIME && curTime + deltaTime >= RESTART_EF_TIME )
		{
			GameObject shadowObj = m_MakeMap.GetBoss().GetShadow();
			if( shadowObj != null && m_Restart_00Org != null )
			{
				restartObj = Instantiate( m_Restart_00Org, shadowObj.transform.position, shadowObj.transform.rotation ) as GameObject;
				restartObj.transform.parent = shadowObj.transform;
				restartObj.transform.localScale = Vector3.one * RESTART_EF_SCALE;
			}
		}
		curTime = curTime + deltaTime;
	}

	/// <summary>
	/// おひさし
	/// </summary>
	protected override IEnumerator ActionTypeRestart()
	{
		// xをオフにしないと、この状態でプレイヤーが近づいてしまって当たりが発生して死んじゃうよ

		m_ActionRunning = true;
		m_Action = eAction.ACTION_RESTART;

		if( m_Anim != null ) {
			m_Anim.SetBool(TR_RESTART_ENEMY, true);
		}
		// The boss is pinned at z 0 and x 0.5 every frame of both waits, and its collision is
		// reset each time.
		m_Z = 0f;
		m_X = 0.5f;
		ResetCollision2D();
		yield return 0;	// モーションが間に合わないので待つ

		float time = 0.5f;	// （モーションのための）待ち時間は指定してある
		float curTime = 0;
		while( time > 0 ){
			time -= Time.deltaTime;
			m_Z = 0f;
			m_X = 0.5f;
			ResetCollision2D();

			CheckRestart( ref curTime, Time.deltaTime );
			yield return 0;
		}
		
		// The effect timer runs on through this second wait, so RESTART_EF_TIME can fall in either
		// wait.
		time = RESTART_WAIT;	// 強制・・・あるんだけど一台だけ必要。ユニティの調停
		while( time > 0 ){
			time -= Time.deltaTime;
			// ここは固定で大丈夫
			m_Z = 0f;
			m_X = 0.5f;
			ResetCollision2D();
			CheckRestart( ref curTime, Time.deltaTime );
			yield return 0;
		}

		// 影から出る：待ち時間は指定してある

		if( restartObj != null ){
			GameObject.Destroy( restartObj );
			restartObj = null;
		}

		if( m_NextAction == m_Action ){
			m_NextAction = eAction.ACTION_RANDOM;
		}
		
		// ランダムで選んだ次のアクションに到達する距離を延ばしたので
		// 出てくる場所もそれを考慮しないと、出てきた瞬間に走ることになる
		float distance = m_MakeMap.ChaseCamera.GetPlayerBossDistance();
		// If the camera distance is below AFTER_LIMIT_BREAK_ESCAPE, the shortfall becomes
		// EscapeLength. For example, a limit of 30 and a distance of 18 give 12.
		if( distance < AFTER_LIMIT_BREAK_ESCAPE ) {
			EscapeLength = AFTER_LIMIT_BREAK_ESCAPE - distance;
		}
		
		m_ActionRunning = false;
	}

	/// <summary>
	/// 基本
	/// </summary>
	void Update()
	{
		// base.Update runs first; the layer swap below needs a map.
		base.Update();

		// マップがなければ処理しない

		if( m_MakeMap == null )
		{
			return;
		}

		// 自分のボスシグナルを取得
		cChaseEnemy boss = m_MakeMap.GetBoss();
		// レイヤーの切り替え
		float dy = boss.m_Signal.transform.position.y - boss.GetObject().transform.position.y;
		// Moves layer 18 to 19 when the signal is more than LAYER_Y above the object, and 19 back
		// to 18 when the gap is less than LAYER_Y. At exactly LAYER_Y, or on any other layer,
		// nothing changes.
		if( boss.Collision2D.layer == 18 && dy > LAYER_Y ){
			boss.Collision2D.layer = 19;
		} else if( boss.Collision2D.layer == 19 && dy < LAYER_Y ){
			boss.Collision2D.layer = 18;
		}
	}


}
