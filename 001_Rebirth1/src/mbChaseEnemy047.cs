/*
 * Drives one chase-mode enemy through Unity coroutines. Start reads the lane and collision scales
 * from m_MakeMap and picks an attack by m_Enemy.m_Kind: a close scratch rush (ActionAttack1) or a
 * ranged falling-ice cast (ActionAttack2). Each frame, Update copies the 2D collision object's
 * position into m_X/m_Z, in lane units, and turns the footstep loop on or off to match the
 * animator state. The attack loops poll checkStopEnemyUpdate and wait on CheckFreeze, and most
 * finish by setting m_Eai to EAI_KILL. Prefabs are kept in static fields shared by all instances;
 * preload fills them once and unload clears them.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// mbEnemyAI047
/// </summary>
public class mbChaseEnemy047 : mbChaseEnemy {
	public string BODY_ROOT			= "en_011_003_body";
	public float  HORMING_RATE		= 0.5f;
	public float  SIGNAL_POSY		= -0.0579829f;

	public string SE_APPEAR 		= "se_appear";
	public string SE_RUN_LOOP 		= "se_chase_footstep_loop";
	public string SE_MAGIC_CAST 	= "se_chase_foulrangda_magic_cast";
	public string SE_MAKE_ICE 		= "se_chase_nightmare_make_ice";
	public string SE_FALL_ICE 		= "se_chase_nightmare_fall_ice";
	public string SE_CRASH_ICE 		= "se_chase_nightmare_crash_ice";
	public string SE_DAMAGE			= string.Empty;
	public string SE_CRY 			= "se_chase_ahriman_cry";
	public string SE_SWORD_HIT		= "se_sword_hit_02";

	public string SINFO_RUN			= "Base Layer.Run";
	public string STATE_DEATH		= "Death";
	public string STATE_ATTACK1		= "Attack001";
	public string STATE_DIRECTION	= "Direction";

	public float  LOCKON_POS_Z		= 15.0f;
	/// <summary>
	/// These auto-properties have no initializer, so they stay 0 until something assigns them;
	/// ATK01_ATTACK_Z, ATK01_POS_LEN and ATK01_MOVE_SPD2 feed the rush timing and target math in
	/// ActionAttack1.
	/// </summary>
	public float  ATK01_WAIT1		{ get; set; }			// 行動までの時間
	public float  ATK01_MOVE_SPD1	{ get; set; }			// 攻撃の方向定める時の移動スピード
	public float  ATK01_ATTACK_Z	{ get; set; }			// 攻撃を開始するラインまでの長さ
	public float  ATK01_MOVE_SPD2	{ get; set; }			// 攻撃時の移動スピード
	public float  ATK01_POS_LEN		{ get; set; }			// 攻撃する位置
	/// <summary>
	/// Lane-unit Z that the return phase of ActionAttack1 steers back to once the rush ends.
	/// </summary>
	public float  ATK01_POS_ZE;								// 攻撃後移動するＺ位置
	public float  ATK01_ROT_SCALE	= 4.0f;					// 攻撃方向に回転する時のスケール
	public float  ATK01_WAIT2		= 10f;					// ATTACK1に移動になるまでのウエイト
	public float  ATK01_EF1_TIME	= 0.2f;					// 攻撃エフェクト１が発生するまでの時間
	public float  ATK01_EF_TIME		= 0.9f;					// 攻撃エフェクトが発生するまでの時間
	public float  ATK01_EF_LIFE		= 0.5f;					// 攻撃エフェクト持続時間
	public float  ATK01_MOTION_SPD	= 1.2f;					// アニメーション移動時のスピード
	public float  ATK01_DECELERATION= 10.0f;				// 攻撃減速度
	public float  ATK01_WALL_LIMIT	= 2.7f;					// 攻撃の壁限界値
	public float  ATK01_TIME_SCALE1 = 0.5f;					// 攻撃の時間を決める
	public float  ATK01_TIME_SCALE2 = 0.5f;					// 攻撃の時間を決める

	public float  ATK02_WAIT1		= 1f;					// 行動までの待機時間
	public float  ATK02_WAIT2		{ get; set; }			// Z座標に飛ぶまでの時間
	public float  ATK02_WAIT2A		= 1.0f;					// Ｚに到達してからマジック発生までの時間
	public float  ATK02_POS_Z0		= 30;					// ターゲットにする対象 + の値
	public float  ATK02_MOVE_SPD2	{ get; set; }			// 攻撃時の移動スピード
	public float  ATK02_BULLET_WAIT { get; set; }			// 発生してから落下するまでの時間
	public float  ATK02_BULLET_SPD  { get; set; }			// 発生した後の移動スピード
	public float  ATK02_BULLET_SCALE{ get; set; }			// 弾の大きさ
	public float  ATK02_DIR_WAIT1	= 0.5f;					// 方向を向く時間
	public float  ATK02_DIR_WAIT2	= 0.5f;					// 方向を戻す時間
	public float  ATK02_DECELERATION= 10.0f;				// 攻撃減速度
	public float  ATK02_WAIT3		{ get; set; }			// 最後に待機する時間
	public float  ATK02_FRONT_DEGREE= 60f;					// 指定の角度内だったら正面向きとする
	public float  ATK02_BULLET_Y	= 3;					// 生成する弾の位置

	public float SE_VOLUME_WALL_HIT	= 0.3f;

	/// <summary>
	/// Set to -1, 0 or 1 in ActionAttack2 from where the player is, and multiplied into the
	/// Direction blend by ActionAttack2A/2B.
	/// </summary>
	private float m_Side;
	/// <summary>
	/// Bullet made by createBlizzagaEffect; ActionDead clears its m_ParentObj when this enemy dies.
	/// </summary>
	private Rebirth1.Chase.cChaseBulletE0471 m_blizzagaBullet;
	public Rebirth1.Chase.cChaseEnemy047 m_Enemy;
	/// <summary>
	/// True while the footstep loop plays, so Update calls PlayAudio/StopAudio only when the Run
	/// state is entered or left, not every frame.
	/// </summary>
	private bool m_RunSe;

	/// <summary>
	/// Shared by every instance, so the prefab loads happen once per preload/unload cycle, not once
	/// per enemy.
	/// </summary>
	private static bool m_Loaded 			= false;
	private static GameObject m_SeObjOrg	= null;
	private static GameObject m_InEffect00Org	= null;
	private static GameObject m_OutEffect00Org	= null;
	private static GameObject m_Aria_00Org		= null;
	private static GameObject m_ScratchAttack_00Org	= null;
	private static GameObject m_ScratchAttack_01Org	= null;

	private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_003/";
	private static string SE_NAME	= "en_047001";

	/// <summary>
	/// The collision body lives on a 2D plane whose world x is the lane axis; dividing by m_ScaleX
	/// turns it into lane units, the same conversion Update does inline.
	/// </summary>
	private float Collision2DX {
		get {
			return m_Enemy.Collision2D.transform.position.x / m_ScaleX;
		}
	}

	/// <summary>
	/// The 2D body's world y stands for lane Z, scaled by m_ScaleZ (GetCollision2DScaleY from
	/// Start).
	/// </summary>
	private float Collision2DZ {
		get {
			return m_Enemy.Collision2D.transform.position.y / m_ScaleZ;
		}
	}

	/// <summary>
	/// Inverse of the two conversions above: puts the collision body back at the cached lane
	/// position m_X/m_Z.
	/// </summary>
	private void ResetCollision2D(){
		m_Enemy.Collision2D.transform.position = new Vector3( m_X * m_ScaleX, m_Z * m_ScaleZ, 0f );
	}

	public static void preload() {
		// The m_Loaded guard makes repeated calls no-ops until unload resets it.
		if ( !m_Loaded ) {
			m_SeObjOrg	= Rebirth1.Sys.cResources.Load(			"Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject) ) as GameObject;

			// エフェクトの読み込み
			string path = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
			m_InEffect00Org		= Rebirth1.Sys.cResources.Load( path + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab" )	as GameObject;
			m_OutEffect00Org	= Rebirth1.Sys.cResources.Load( path + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab" )	as GameObject;
			m_Aria_00Org		= Rebirth1.Sys.cResources.Load( path + "MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab" )	as GameObject;

			// 近接攻撃エフェクトの読み込み
			m_ScratchAttack_00Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_ne011_003_Rush_00.prefab" )	as GameObject;
			m_ScratchAttack_01Org = Rebirth1.Sys.cResources.Load( EFFPATH + "Eff_ne011_003_ScratchAttack_01.prefab" )	as GameObject;
			m_Loaded = true;
		}
	}

	public static void unload(){
		// Only drops the references and clears the flag, so the next preload loads every prefab
		// again.
		m_SeObjOrg				= null;
		m_InEffect00Org			= null;
		m_OutEffect00Org		= null;
		m_Aria_00Org			= null;
		m_ScratchAttack_00Org	= null;
		m_ScratchAttack_01Org	= null;
		m_Loaded = false;
	}

//*********************************************************************
//! 死亡
//*********************************************************************
	private IEnumerator ActionDead(){
		// The death sequence runs only once; later starts return at once when m_deadedEnemy is
		// already set.
		if ( m_deadedEnemy ) {
			yield break;
		}
		if ( m_blizzagaBullet != null ) {
			m_blizzagaBullet.m_ParentObj = null;
		}
		yield return StartCoroutine( actionDeadCoroutine( m_Enemy, false ) );
		// Set only after the shared death coroutine finishes.
		m_Enemy.m_Eai = Rebirth1.Chase.cChaseEnemy047.eEAI.EAI_KILL;
	}

//*********************************************************************
//! 凍結の確認
//*********************************************************************
	private IEnumerator CheckFreeze(){
		yield return StartCoroutine( checkFreezeCoroutine( m_Enemy ) );
	}

//*********************************************************************
//! 壁に攻撃を受けた時の処理
//*********************************************************************
	private IEnumerator CheckWallAttack(){
		// Waits one frame at a time for as long as m_WallAttacked stays true, then yields one more
		// frame.
		if ( m_Enemy.m_WallAttacked ) {
			while ( m_Enemy.m_WallAttacked ) {
				yield return 0;
			}
		}
		yield return 0;
	}

//*********************************************************************
//! 消えるエフェクト
//*********************************************************************
	public void FadeOutEffect() {
		GameObject obj = Instantiate( m_OutEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		// Parented to this enemy, so the fade-out effect moves with it.
		obj.transform.parent = gameObject.transform;
	}


#region[引っ掻き攻撃]

//*********************************************************************
//! 近接攻撃実行
//*********************************************************************
	private IEnumerator ActionAttack1A(){
		// Clears the Attack001 flag and spawns the two rush effects on a timer. With the defaults
		// (EF1 0.2, EF 0.9) the first effect appears after 0.2 s and the hitting effect after 0.7
		// s more, 0.9 s from the start; the 0.01 floor keeps a wait from going negative.
		SetAnimationParameter( STATE_ATTACK1, false );
		yield return new WaitForSeconds( Mathf.Max( ATK01_EF1_TIME, 0.01f ) );
		{
			GameObject obj = Instantiate( m_ScratchAttack_01Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			obj.transform.parent = m_Enemy.GetControlObject().transform;
		}
		yield return new WaitForSeconds( Mathf.Max( ATK01_EF_TIME - ATK01_EF1_TIME, 0.01f ) );
		GameObject enObj = Instantiate( m_ScratchAttack_00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
		if ( enObj != null ) {
			enObj.transform.parent = m_Enemy.GetControlObject().transform;
			// 当たり判定の登録
			cChaseAttackInfo cai	= enObj.AddComponent<cChaseAttackInfo>();
			cai.m_Kind				= cChaseStageParam.eStageParamKind.ENEMY_047_ATTACK1;
			cai.m_SpeedDeceleration	= ATK01_DECELERATION;
		}
		// The hit effect lives for ATK01_EF_LIFE seconds (0.5 by default), or less if the enemy is
		// suctioned; the yield comes before the check, so it lasts at least one frame.
		float time = ATK01_EF_LIFE;
		while ( time > 0 ) {
			time -= Time.deltaTime;
			yield return 0;
			if ( m_Suctioned != false ) {
				break;
			}
		}
		Destroy( enObj );
	}
//*********************************************************************
//! 近接攻撃実行
//*********************************************************************
	private IEnumerator ActionAttack1(){
		// Three phases: hold for ATK01_WAIT1 while moving by ATK01_MOVE_SPD1, move in the reverse
		// Z direction until close to the player, then rush toward the player and return to
		// ATK01_POS_ZE.
		m_Enemy.m_Type	= Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D( true );
		if ( checkStopEnemyUpdate() ) {
			yield break;
		}
		m_Enemy.SetUniqueFadeIn( true );
		yield return 0;
		// sx and sz turn lane units into world distances: lane x is scaled by the lane size and
		// lane Z by a fixed 0.3, and the rush math divides by them again to get back to lane
		// units.
		float sx			= m_MakeMap.GetLaneSize();
		float sz			= 0.3f;
		float yDeg			= 0;
		float time			= ATK01_WAIT1;
		{
			GameObject enObj	= Instantiate( m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			enObj.transform.parent = gameObject.transform;
		}
		m_Enemy.Move2D.SetDirection( 0, ATK01_MOVE_SPD1 );
		while ( time > 0 ) {
			time -= Time.deltaTime;
			if ( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );
		}
		SetAnimationParameter( STATE_ATTACK1, true );
		m_Anim.speed		= ATK01_MOTION_SPD;
		time				= ATK01_WAIT2;
		// Trigger distance in lane units; for example ATK01_ATTACK_Z 3 gives 10, so the approach
		// ends once m_Z is less than the player's Z plus 10.
		float attackZ		= ATK01_ATTACK_Z / sz;
		float speed			= Mathf.Abs( ATK01_MOVE_SPD1 );
		m_Enemy.Move2D.SetDirection( 0, -speed );
		while ( time > 0 ) {
			time -= Time.deltaTime;
			if ( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );
			if ( m_Z < m_MakeMap.GetPlayerZ() + attackZ ) {
				break;
			}
		}
		// The wall-attack limit is set to 0 from here on for this enemy's rush.
		m_Enemy.m_WallAttackLimit = 0f;
		StartCoroutine( ActionAttack1A() );
		float dx			= (m_MakeMap.GetPlayerX() - m_X) * sx;
		float dz			= (m_MakeMap.GetPlayerZ() - m_Z) * sz;
		// Heading toward the player, measured from straight ahead. With the player directly ahead
		// at lower Z, dx is 0 and -dz is positive, so Atan2 gives 90 and yDeg is 0: no turn.
		yDeg				= Mathf.Atan2( -dz, dx ) * Mathf.Rad2Deg - 90;
		GameObject ctrlObj	= m_Enemy.GetControlObject();
		Vector3 diff = new Vector3( dx, 0, dz );
		diff.Normalize();
		float lap	= 0;
		// Rush length is ATK01_POS_LEN world units along the normalized heading, turned back into
		// a lane target. For example, POS_LEN 6, TIME_SCALE1 0.5 and MOVE_SPD2 12 give 0.25 s.
		time		= ATK01_POS_LEN * ATK01_TIME_SCALE1 / ATK01_MOVE_SPD2;
		float x		= m_X + diff.x * ATK01_POS_LEN / sx;
		float z		= m_Z + diff.z * ATK01_POS_LEN / sz;
		// During the rush the enemy ignores freeze and suction requests and its 2D collision is
		// off.
		m_Enemy.FreezeCancel	= true;
		m_Enemy.SuctionCancel	= true;
		m_Enemy.SetCollision2D( false );
		while ( time > 0.0f ) {
			// Rush ends early if x leaves ±ATK01_WALL_LIMIT (2.7 lanes), if Move2D has dropped its
			// target after the first 0.1 s, or if the enemy is suctioned.
			if ( m_X < -ATK01_WALL_LIMIT || m_X > ATK01_WALL_LIMIT ) {
				break;
			}
			if ( lap > 0.1f ) {
				if ( m_Enemy.Move2D.m_UseTarget == false ) {
					break;
				}
			}
			lap	+= Time.deltaTime;
			// Turning ramps from 0 to full yDeg over 1/ATK01_ROT_SCALE seconds, 0.25 s at the
			// default 4.
			float rate = Mathf.Clamp01( lap * ATK01_ROT_SCALE );
			ctrlObj.transform.localRotation = Quaternion.Euler( 0, yDeg * rate, 0 );
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x, z, ATK01_MOVE_SPD2, ATK01_MOVE_SPD2 );
			if ( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );
			if ( m_Suctioned == true ) {
				break;
			}
		}
		// Return time is proportional to the Z gap to ATK01_POS_ZE. lap starts at 1, so with scale
		// 4 the rate stays at 1 until lap drops below 0.25 (after 0.75 s), then eases the rotation
		// back to 0 by 1 s.
		time	= Mathf.Abs( m_Z - ATK01_POS_ZE ) * ATK01_TIME_SCALE2 / ATK01_MOVE_SPD2;
		x		= m_X;
		lap		= 1f;
		// This loop also ends when HP reaches 0; the stop check only runs after it.
		while ( time > 0.0f && m_Enemy.CurrentHP > 0 ) {
			time -= Time.deltaTime;
			lap	-= Time.deltaTime;
			float rate = Mathf.Clamp01( lap * ATK01_ROT_SCALE );
			ctrlObj.transform.localRotation = Quaternion.Euler( 0, yDeg * rate, 0 );
			m_Enemy.Move2D.SetTargetEnemy( x, ATK01_POS_ZE, ATK01_MOVE_SPD2, ATK01_MOVE_SPD2 );
			yield return StartCoroutine( CheckFreeze() );
		}
		if ( checkStopEnemyUpdate() ) {
			yield break;
		}
		// 要素を固定にする
		m_Enemy.m_Eai 			= Rebirth1.Chase.cChaseEnemy047.eEAI.EAI_KILL;
	}

#endregion

#region[遠隔攻撃]

	/// <summary>
	/// Spawns the falling ice at the player's current X/Z at height ATK02_BULLET_Y, using
	/// m_firstDeg for its angle and the ATK02 bullet values. It is registered with the map only if
	/// EntryDirect returns an object; otherwise the reference is dropped.
	/// </summary>
	private void createBlizzagaEffect(){
		m_blizzagaBullet			= new Rebirth1.Chase.cChaseBulletE0471( m_MakeMap.gameObject );
		if ( m_blizzagaBullet == null ) {
			return;
		}
		m_blizzagaBullet.m_Angle			= m_firstDeg;
		m_blizzagaBullet.m_ParentObj		= transform.gameObject;
		m_blizzagaBullet.BULLET_SPEED		= ATK02_BULLET_SPD;
		m_blizzagaBullet.BULLET_SCALE		= ATK02_BULLET_SCALE;
		m_blizzagaBullet.FALL_TIME			= ATK02_BULLET_WAIT;
		GameObject obj = m_blizzagaBullet.EntryDirect( m_MakeMap.gameObject.transform, m_MakeMap.GetPlayerX(), ATK02_BULLET_Y, m_MakeMap.GetPlayerZ() );
		if ( obj == null ) {
			m_blizzagaBullet = null;
			return;
		}
		m_MakeMap.AddBullets( m_blizzagaBullet );
	}

	/// <summary>
	/// Blends the Direction parameter from 0 to m_Side over ATK02_DIR_WAIT1 seconds.
	/// </summary>
	private IEnumerator ActionAttack2A(){
		float time	= ATK02_DIR_WAIT1;
		while ( time > 0 ) {
			time -= Time.deltaTime;
			float rate	= m_Side * Mathf.Clamp01( ( ATK02_DIR_WAIT1 - time ) / ATK02_DIR_WAIT1 );
			m_Anim.SetFloat( STATE_DIRECTION, rate );
			yield return 0;
		}
	}

	/// <summary>
	/// Mirror of ActionAttack2A: blends Direction from m_Side back to 0 over ATK02_DIR_WAIT2
	/// seconds.
	/// </summary>
	private IEnumerator ActionAttack2B(){
		float time	= ATK02_DIR_WAIT2;
		while ( time > 0 ) {
			time -= Time.deltaTime;
			float rate	= m_Side * Mathf.Clamp01( time / ATK02_DIR_WAIT2 );
			m_Anim.SetFloat( STATE_DIRECTION, rate );
			yield return 0;
		}
	}

	/// <summary>
	/// 行動 009
	/// </summary>
	private IEnumerator ActionAttack2(){
		// Fade in and hold, drift forward in Z, cast while drifting, drop the ice on the player,
		// drift again, then stop for a final second before setting EAI_KILL.
		m_Enemy.m_Type	= Rebirth1.Chase.cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D( true );
		if ( checkStopEnemyUpdate() ) {
			yield break;
		}
		m_Enemy.SetUniqueFadeIn( true );
		yield return 0;
		// 待機時間登録
		float time	= ATK02_WAIT1;
		float x1	= m_X;
		// エフェクト登録
		{
			GameObject enObj	= Instantiate( m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			enObj.transform.parent = gameObject.transform;
		}
		while ( time > 0 ) {
			time -= Time.deltaTime;
			if ( checkStopEnemyUpdate() ) {
				yield break;
			}
			yield return StartCoroutine( CheckFreeze() );
		}
		time	= ATK02_WAIT2;
		// Forward target with x held; for example speed 5 and ATK02_WAIT2 2 put z2 10 lane units
		// ahead of the current Z.
		float z2	= m_Z + ATK02_MOVE_SPD2 * time;
		x1		= m_X;
		while ( time > 0 && m_Enemy.CurrentHP > 0 ) {
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x1, z2, 0.1f, ATK02_MOVE_SPD2 );
			yield return StartCoroutine( CheckFreeze() );
		}
		if ( checkStopEnemyUpdate() ) {
			yield break;
		}
		// マジックエフェクト
		{
			GameObject enObj	= Instantiate( m_Aria_00Org, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			enObj.transform.parent = gameObject.transform;
		}
		PlayAudio( SE_MAGIC_CAST );
		// The wall-attack limit is saved and set to 0 while casting, then restored right after the
		// bullet is created.
		float wallAttackLimit = m_Enemy.m_WallAttackLimit;
		m_Enemy.m_WallAttackLimit = 0;
		// 位置を調べる
		{
			float sx   = m_MakeMap.GetLaneSize();
			float sz   = 0.3f;
			float dx  = ( m_MakeMap.GetPlayerX() - m_X ) * sx;
			float dz  = ( m_MakeMap.GetPlayerZ() - m_Z ) * sz;
			// Player at lower Z takes the side from the sign of dx. Otherwise, with FRONT_DEGREE
			// 60, angles above 150 give -1, 30–150 count as front (0), and below 30 give 1. For
			// example dx=1, dz=1 gives 45, which is front.
			m_Side = 0;
			if ( dz < 0 ) {
				m_Side = dx > 0 ? 1 : -1;
			} else {
				float yDeg  = Mathf.Atan2( dz, dx ) * Mathf.Rad2Deg;
				if ( yDeg > 90 + ATK02_FRONT_DEGREE ) {
					m_Side = -1;
				} else if ( yDeg >= 90 - ATK02_FRONT_DEGREE ) {
					m_Side = 0;
				} else {
					m_Side = 1;
				}
			}
		}
		if ( m_Side != 0 ) {
			StartCoroutine( ActionAttack2A() );
		}
		// The cast keeps steering toward the same x1/z2 for ATK02_WAIT2A seconds, so the ice
		// appears after the cast effect.
		time	= ATK02_WAIT2A;
		while ( time > 0 && m_Enemy.CurrentHP > 0 ) {
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x1, z2, 0.1f, ATK02_MOVE_SPD2 );
			yield return StartCoroutine( CheckFreeze() );
		}
		if ( checkStopEnemyUpdate() ) {
			yield break;
		}
		createBlizzagaEffect();
		if ( m_Side != 0 ) {
			StartCoroutine( ActionAttack2B() );
		}
		m_Enemy.m_WallAttackLimit		= wallAttackLimit;
		// One second is taken off because the last second is spent standing still in the final
		// phase.
		time	= ATK02_WAIT3 - 1;
		z2		= m_Z + ATK02_MOVE_SPD2 * time;
		x1		= m_X;
		while ( time > 0 && m_Enemy.CurrentHP > 0 ) {
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x1, z2, 0.1f, ATK02_MOVE_SPD2 );
			yield return StartCoroutine( CheckFreeze() );
		}
		if ( checkStopEnemyUpdate() ) {
			yield break;
		}
		// Final second: fade-in override off, Move2D target cleared and direction zeroed, so the
		// enemy stays in place.
		time	= 1f;
		// アクションフェードの修正
		m_Enemy.SetUniqueFadeIn( false );
		m_Enemy.Move2D.m_UseTarget = false;
		m_Enemy.Move2D.SetDirection( 0, 0 );
		while ( time > 0 && m_Enemy.CurrentHP > 0 ) {
			time -= Time.deltaTime;
			yield return StartCoroutine( CheckFreeze() );
		}
		if ( checkStopEnemyUpdate() ) {
			yield break;
		}
		// 要素を固定にする
		m_Enemy.m_Eai			= Rebirth1.Chase.cChaseEnemy047.eEAI.EAI_KILL;
	}

#endregion

//*********************************************************************
//! 開始処理
//*********************************************************************
	private IEnumerator StartAction(){
		// Waits one frame, plays the appear sound, then starts the footstep loop 0.2 s later and
		// shows the lock-on marker.
		yield return 0;
		PlayAudio( SE_APPEAR );
		yield return new WaitForSeconds( 0.2f );
		PlayAudio( SE_RUN_LOOP );
		if ( m_Enemy != null ) {
			m_Enemy.SetVisibleLockOn( true );
		}
	}

//*********************************************************************
//! 開始
//*********************************************************************
	private void Start(){
		// The scales are set before any attack coroutine starts, because the attacks and Update
		// divide by them. Kinds other than ENEMY_047_01/02 start no attack.
		if ( m_MakeMap != null ) {
			m_ScaleX	= m_MakeMap.GetLaneSize();
			m_ScaleZ	= m_MakeMap.GetCollision2DScaleY();
			switch( m_Enemy.m_Kind ){
			case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_047_01:	StartCoroutine( ActionAttack1() );	break;
			case Rebirth1.Chase.cChaseItem.eItemKind.ENEMY_047_02:	StartCoroutine( ActionAttack2() );	break;
			}
		}
		// サウンドの作成
		if ( m_SeObjOrg != null ) {
			GameObject audioObj	= Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			audioObj.transform.parent = gameObject.transform;
			m_Anim					= gameObject.GetComponentInChildren<Animator>();
			if ( m_Anim != null ) {
				cChaseAudioClip sc = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if ( sc == null ) {
					sc = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if ( sc != null ) {
					sc.m_ReferAudioObj	= audioObj;
				}
				m_SeBody = m_Anim.gameObject;
			}
			StartCoroutine( StartAction() );
		} else {
			m_Anim					= gameObject.GetComponentInChildren<Animator>();
			StartCoroutine( StartAction() );
		}
	}

//*********************************************************************
//! 更新
//*********************************************************************
	private void Update(){
		// Starts or stops the footstep loop only when the base-layer Run state is entered or left.
		if ( m_Anim != null ) {
			if ( m_Anim.GetCurrentAnimatorStateInfo(0).IsName( SINFO_RUN ) ) {
				if ( m_RunSe != true ) {
					PlayAudio( SE_RUN_LOOP );
					m_RunSe		= true;
				}
			} else if ( m_RunSe ) {
				StopAudio( SE_RUN_LOOP );
				m_RunSe		= false;
			}
		}
		if ( m_MakeMap == null ) {
			return;
		}
		// Same lane-unit conversion as Collision2DX/Z; the attack coroutines read these cached
		// values.
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		m_X			= pos.x / m_ScaleX;
		m_Z			= pos.y / m_ScaleZ;
		// The result is ignored; this call only serves to start the death sequence or end the
		// fade-in.
		checkStopEnemyUpdate();
	}

//*********************************************************************
//! 停止キューの確認
//*********************************************************************
	private bool checkStopEnemyUpdate(){
		// Returns true when the race is closing (the fade-in override is also cleared) or when the
		// enemy has 0 HP or is in the dead state. In the dead case it starts ActionDead on every
		// call, which returns at once once death has been handled, and resets the animator speed
		// from ATK01_MOTION_SPD.
		if ( m_MakeMap != null ) {
			if ( m_MakeMap.IsRaceStatClosing() ) {
				m_Enemy.SetUniqueFadeIn( false );
				return true;
			}
		}
		if ( m_Enemy != null ) {
			if ( m_Enemy.CurrentHP == 0 || m_Enemy.m_State == Rebirth1.Chase.cChaseEnemy.eAIState.AI_STATE_DEAD ) {
				StartCoroutine( ActionDead() );
				m_Anim.speed = 1.0f;
				return true;
			}
		}
		return false;
	}


//*********************************************************************
//! 音量を下げて再生
//*********************************************************************
	public void PlayAudioSmall( string str, GameObject targetObj = null ) {
		// Plays normally, then multiplies each AudioSource volume under targetObj by
		// SE_VOLUME_WALL_HIT; for example 1.0 becomes 0.3. No scaling happens when either object
		// is null.
		PlayAudio( str, targetObj );
		if ( m_SeBody == null || targetObj == null ) {
			return;
		}
		// Volume is cut only on the given targetObj's sources; the shared sources keep their volume.
		AudioSource[] ass = targetObj.GetComponentsInChildren<AudioSource>();
		if ( ass != null ) {
			foreach ( AudioSource a in ass ) {
				a.volume = a.volume * SE_VOLUME_WALL_HIT;
			}
		}
	}

//*********************************************************************
//! ダメージ
//*********************************************************************
	private IEnumerator DamageAction(){
		// Stops the footsteps, raises the damage flag, and restarts the loop 0.5 s later.
		yield return 0;
		StopAudio( SE_RUN_LOOP );
		SetAnimationParameter( STATE_DAMAGE, true );
		yield return new WaitForSeconds( 0.5f );
		PlayAudio( SE_RUN_LOOP );
	}

	public void Damage(){
		// While running, it only raises the damage animation flag; in any other state it plays the
		// cry sound instead.
		if ( m_Anim.GetCurrentAnimatorStateInfo(0).IsName( SINFO_RUN ) ) {
			SetAnimationParameter( STATE_DAMAGE, true );
		} else {
			PlayAudio( SE_CRY );
		}
	}
}
