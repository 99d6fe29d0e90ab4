/*
 * Drives one chasing enemy. Start reads lane scales from the map, starts ActionAttack1 for kind
 * ENEMY_004_01 and wires a sound object to the animator. Update converts the collision body's
 * position into m_X and m_Z, which the coroutines read each frame. ActionAttack1 approaches, lays
 * markers toward the player, fires a bomb at each one, retreats and flags the enemy for removal.
 * Suction or death detected between frames cuts the attack short.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy004 : MonoBehaviour
{
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne002_001/";


	public string	SE_FLY_LOOP	= "se_chase_heligunner_fly_loop";
	public string	SE_STANDBY	= "se_chase_heligunner_standby";
	public string	SE_SHOT	= "se_chase_heligunner_shot";

	public string	SE_DEAD	= "se_dead";
	public string	SE_SWORD_HIT	= "se_sword_hit_02";
	
	public string	STATE_DEATH	= "Death";
	public string	STATE_DIRECTION	= "Direction";
	public string	STATE_DAMAGE	= "damage";
	public string	STATE_ATTACK1	= "Attack";
	public float ATK01_POS_X0 = 0.0f;
	public float ATK01_POS_Z0 = -5.0f;
	public float ATK01_POS_Z1 = 30.0f;
	public float ATK01_POS_ZE = -5.0f;
	public float ATK01_SPEED1 = 1.0f;
	public float ATK01_WAIT1 = 2.0f;
	/// <summary>
	/// ActionAttack1 waits FIRE_INTERVAL times FIRE_COUNT for the bomb volley. With the defaults
	/// that is 0.3 × 4 = 1.2 s, which matches the bomb loop's own waits.
	/// </summary>
	public float ATK01_FIRE_INTERVAL = 0.30f;
	/// <summary>
	/// Also sizes the marker array. Zero skips the markers, the bombs and the attack animation.
	/// </summary>
	public int ATK01_FIRE_COUNT = 4;
	public float ATK01_WAIT2 = 2.0f;
	public float ATK01_DECELERATION = 10.0f;

	public float	DEAD_SPEED	= 1.0f;
	public float	LOCKON_ZPOS	= 18.0f;
	public float	DEAD_Y0	= -0.8f;
	public float	DEAD_Y	= -1.3f;
	public float		AFTER_SHELLING_WAIT	= 1.5f;
	public float		ATTACK_BOMB_WAIT	= 0.15f;

	public float LANE_X_SIZE = 3.0f;
	public float MOVE_X_SPEED = 0.8f;
	public cMakeMap m_MakeMap;
	public cChaseEnemy004	m_Enemy;

	/// <summary>
	/// These are shared by every instance. preload must have run before Start, or no sound object
	/// is created and PlayAudio stays silent.
	/// </summary>
	private static bool m_Loaded = false;
	private static string	SE_NAME	= "en_004001";
	private static GameObject	m_Destruct_00Org = null;
	private static GameObject	m_MuzzleFlash_00Org = null;
	private static GameObject	m_SeObjOrg = null;
	private GameObject	m_SeBody;
	public Animator m_Anim;

	/// <summary>
	/// Loads the sound prefab, the muzzle flash prefab and both bullet types once. Later calls do
	/// nothing until unload resets the flag.
	/// </summary>
	public static void preload()
	{
		if( m_Loaded == false ){
			m_SeObjOrg = cResources.Load( "Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof( GameObject ) ) as GameObject;	//リソース読み込み
			m_MuzzleFlash_00Org =  cResources.Load( EFFPATH + "Eff_ne002_001_MuzzleFlash_00.prefab" ) as GameObject;	//リソース読み込み
			cChaseBulletE0041.preload();
			cChaseBulletE0042.preload();
			m_Loaded = true;
		}
	}

	public static void unload()
	{
		m_Destruct_00Org = null;
		m_MuzzleFlash_00Org = null;
		m_SeObjOrg = null;
		cChaseBulletE0041.unload();
		cChaseBulletE0042.unload();
		m_Loaded = false;
	}
	/// <summary>
	/// Stops steering, removes markers still waiting for their bomb, starts the fade and halts.
	/// After one second it flags the enemy for removal.
	/// </summary>
	IEnumerator ActionDead()
	{
		m_Enemy.Move2D.m_UseTarget = false;
		if (m_makeObjs != null) {
						for (int i=0; i<m_makeObjs.Length; i++) {
								Object.Destroy (m_makeObjs [i]);
								m_makeObjs [i] = null;
						}
						m_makeObjs = null;
				}
		m_Enemy.DeadFade();
		m_Enemy.Move2D.SetDirection( 0.0f, 0.0f );

		yield return new WaitForSeconds(1.0f);
		
		m_Enemy.m_Eai = cChaseEnemy004.eEAI.EAI_KILL;
		yield return 0;
	}

	/// <summary>
	/// Takes at least one frame. While the enemy is frozen or being sucked it keeps waiting, and
	/// any sucking frame sets m_Suctioned, which only Start clears here.
	/// </summary>
	IEnumerator CheckWallAttack()
	{
		if( m_Enemy.Freezed || m_Enemy.SuctionCount > 0.0f ){
			while( m_Enemy.Freezed || m_Enemy.SuctionCount > 0.0f ){
				if( m_Enemy.SuctionCount > 0.0f ){
					m_Suctioned = true;
				}
				yield return 0;
			}
		}
		yield return 0;
	}

	public bool	m_Suctioned = false;

	/// <summary>
	/// ActionAttack1mark writes the marker origin, player offset and marker objects, and
	/// ActionAttack1bomb reads them, so the bombs land on the marked spots.
	/// </summary>
	float m_markX = 0.0f, m_markZ = 0.0f;
	float m_markPZ = 0.0f;
	GameObject[] m_makeObjs = null;
	IEnumerator ActionAttack1mark()
	{
		m_markX = m_X;
		m_markZ = m_Z;
		m_markPZ = m_MakeMap.GetPlayerOffset ();
		m_makeObjs = new GameObject[ATK01_FIRE_COUNT];
		for (int i=0; i<ATK01_FIRE_COUNT; i++) {
						m_makeObjs [i] = null;
				}
		for( int i = 0;i < ATK01_FIRE_COUNT;i++ )
		{
			cChaseBulletE0041 bullet = new cChaseBulletE0041( m_MakeMap.gameObject );
			if( bullet != null )
			{
				// Spaces markers from the enemy toward the player. With Z 30, player offset 0 and
				// four shots, they sit at 22.5, 15, 7.5 and 0.
				float markZ = Mathf.Lerp( m_markZ, m_markPZ, (float)(i+1)/(float)ATK01_FIRE_COUNT );
				m_makeObjs[i] = bullet.EntryDirect(m_MakeMap.gameObject.transform, m_markX, 0.0f, markZ );
				m_MakeMap.AddBullets(bullet);
			}
			yield return new WaitForSeconds( 0.1f );

			// Leaving early keeps the remaining array slots null.
			if (m_Enemy.CurrentHP == 0 || m_Suctioned == true) {
					//処理を抜ける
					break;
				}
		}
	}

	IEnumerator ActionAttack1bomb()
	{
		for( int i = 0;i < ATK01_FIRE_COUNT;i++ )
		{
			cChaseBulletE0042 bullet = new cChaseBulletE0042( m_MakeMap.gameObject );
			if( bullet != null )
			{
				bullet.SPEED_DECELERATION = ATK01_DECELERATION;
				float markZ = Mathf.Lerp( m_markZ, m_markPZ, (float)(i+1)/(float)ATK01_FIRE_COUNT );
				GameObject as1 = bullet.EntryDirect(m_MakeMap.gameObject.transform, m_markX, 0.0f, markZ );
				m_MakeMap.AddBullets(bullet);
			}

			// Parented to the enemy so the flash follows it while it plays.
			GameObject muzzleFlash = Instantiate( m_MuzzleFlash_00Org, transform.position, transform.rotation ) as GameObject;
			muzzleFlash.transform.parent = gameObject.transform;
			this.PlayAudio( SE_SHOT );

			Object.Destroy (m_makeObjs [i]);
			m_makeObjs [i] = null;

			yield return new WaitForSeconds(ATK01_FIRE_INTERVAL);

			if (m_Enemy.CurrentHP == 0 || m_Suctioned == true) {
					//処理を抜ける
					break;
				}
		}
	}
	
	/// <summary>
	/// Each timer advances only once per CheckWallAttack call, so frozen or sucked frames do not
	/// count. After each phase, CurrentHP == 0 switches to ActionDead.
	/// </summary>
	IEnumerator ActionAttack1()
	{
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D( true );
		
		float time = ATK01_WAIT1;
		float x = m_X;
		float z = m_Z;
		
		// Ends after ATK01_WAIT1 seconds, on getting within one unit of ATK01_POS_Z1, or on death.
		while( time > 0.0f && m_Z < ATK01_POS_Z1 - 1.0f && m_Enemy.CurrentHP > 0)
		{
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x, ATK01_POS_Z1, 0.1f, ATK01_SPEED1 );
			yield return StartCoroutine(CheckWallAttack());
		}
		
		if( m_Enemy.CurrentHP == 0 )
		{
			yield return StartCoroutine(ActionDead());
			yield break;
		}
		
		if(  ATK01_FIRE_COUNT > 0 && m_Suctioned == false )
		{
			//アニメーション
			m_Anim.SetBool( STATE_ATTACK1, true );
			
			// Not awaited, so markers are laid during the ATK01_WAIT2 wait below.
			StartCoroutine( ActionAttack1mark() );
			
			time = ATK01_WAIT2;
			while( time > 0.0f && m_Enemy.CurrentHP > 0 && m_Suctioned == false )
			{
				time -= Time.deltaTime;
				yield return StartCoroutine(CheckWallAttack());
			}
			
			if( m_Enemy.CurrentHP == 0 )
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			
			StartCoroutine( ActionAttack1bomb() );
			
			time = ATK01_FIRE_INTERVAL*ATK01_FIRE_COUNT;
			while( time > 0.0f && m_Enemy.CurrentHP > 0 && m_Suctioned == false  )
			{
				time -= Time.deltaTime;
				yield return StartCoroutine(CheckWallAttack());
			}
			
			if( m_Enemy.CurrentHP == 0 )
			{
				yield return StartCoroutine(ActionDead());
				yield break;
			}

			m_Anim.SetBool( STATE_ATTACK1, false );
		}
		

		
		time = ATK01_WAIT1;
		x = m_X;
		while( time > 0.0f && m_Enemy.CurrentHP > 0 )
		{
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetTargetEnemy( x, ATK01_POS_ZE, 0.1f, ATK01_SPEED1 );
			yield return StartCoroutine(CheckWallAttack());
		}
		
		if( m_Enemy.CurrentHP == 0 )
		{
			yield return StartCoroutine(ActionDead());
		}
		m_Enemy.m_Eai = cChaseEnemy004.eEAI.EAI_KILL;
	}
	
	/// <summary>
	/// Starts the flight loop sound 0.2 s after spawn and shows the lock-on marker.
	/// </summary>
	IEnumerator StartAction(){
		yield return new WaitForSeconds( 0.2f );
		this.PlayAudio( SE_FLY_LOOP );

		if( m_Enemy != null ){
			m_Enemy.SetVisibleLockOn( true );
		}
	}

	void Start ()
	{
		m_Anim = gameObject.GetComponentInChildren<Animator>();
		if( m_MakeMap != null )
		{
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

			// Only ENEMY_004_01 starts an attack coroutine.
			switch( m_Enemy.m_Kind )
			{
			case cChaseItem.eItemKind.ENEMY_004_01:
				StartCoroutine( ActionAttack1() );
				break;
			}
		}
// The copy of the sound prefab is parented to the enemy and referenced by a cChaseAudioClip on the
// animator object. That object becomes m_SeBody for PlayAudio.
if( m_SeObjOrg != null ){
			GameObject seobj = Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			seobj.transform.parent = gameObject.transform;
			if( m_Anim != null ){
				cChaseAudioClip ca  = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if( ca == null ){
					ca = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if( ca != null ){
					ca.m_ReferAudioObj = seobj;
				}
				m_SeBody = m_Anim.gameObject;
			}
			StartCoroutine(StartAction());
		}
m_Suctioned = false;
	}



	void Update ()
	{
		if( m_MakeMap == null ){ return; }
		Vector3 v3 = m_Enemy.Collision2D.transform.position;
		// Example: lane size 3 and collision x 6 give m_X 2. The collision's y axis becomes m_Z.
		m_X = v3.x / m_ScaleX;
		m_Z = v3.y / m_ScaleZ;
	}

	private float	m_ScaleX = 0.0f;
	private float	m_ScaleZ = 0.0f;
	public float m_X = 0.0f;
	public float m_Y = 0.0f;
	public float m_Z = 0.0f;

/// <summary>
/// Does nothing when Start found no sound prefab or animator.
/// </summary>
public void PlayAudio( string str, GameObject targetObj = null ){
		if( m_SeBody != null ){
			cChaseAudioClip ca  = m_SeBody.GetComponent<cChaseAudioClip>();
			if( ca != null ){
				ca.PlayAudioTarget( str, targetObj );
			}
		}
	}
}
