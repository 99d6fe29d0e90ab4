/*
 * Sets up sound for a running enemy. preload caches one sound prefab shared by all instances, and
 * Start copies it under the enemy and links it through a cChaseAudioClip on the animator object.
 * StartAction then plays the appear sound and the footstep loop and shows the lock-on marker. The
 * tuning values are serialized public fields, and Update is empty.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy007 : MonoBehaviour
{
	public string SE_APPEAR = "se_appear";
	public string SE_RUN_LOOP = "se_chase_guardhound_footstep_loop";
	public string SE_CHARGE = "se_chase_saucer_charge";
	public string SE_ERASE = "se_chase_guardhound_erase";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	public string STATE_DEATH = "Death_Normal";
	public string STATE_DAMAGE = "damage";
	public string STATE_ATTACK_BACK = "Attack_BackJump";

	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT = 5.0f;
	public float LOCKON_ZPOS = 18.0f;
	public float ATK01_DECELERATION		= 10.0f;
	public float ATTACK_A_SPEED_Z1 = 0.3f;
	public float ATTACK_A_SPEED_Z2 = 0.3f;
	public float ATTACK_A_SPEED_Z3 = 0.2f;
	public float ATTACK_A_Z1 = 27.0f;
	public float ATTACK_D_APPEAR_WAIT = 1.0f;
	public float ATTACK_D_SPEED_X = 1.5f;
	public float ATTACK_D_SPEED_Z = 0.3f;
	public float ATTACK_D_APPEAR_POS = 40.0f;
	public float ATTACK_D_POS_Z = 60.0f;
	public float ATTACK_D_ATTACK_WAIT0 = 3.0f;
	public float ATTACK_D_ATTACK_WAIT = 1.5f;
	public float ATTACK_D_ATTACK_SPEED = 0.1f;
	public float ATTACK_D_ATTACK_WALL = 2.7f;
	public float ATTACK_D_ROLL_TIME1 = 0.25f;
	public float ATTACK_D_ROLL_TIME2 = 0.25f;
	public float DEAD_ALPHA_SPEED = 0.1f;
	public float POS_Z_LIMIT = -10.0f;
	public float ATTACK_E_APPEAR_POS = 30.0f;

	public cMakeMap m_MakeMap;
	public cChaseEnemy007	m_Enemy;

	/// <summary>
	/// Static, so preload and unload affect every instance. Start checks m_SeObjOrg, so preload
	/// must come first for any sound to play.
	/// </summary>
	private static bool m_Loaded = false;
	private static string	SE_NAME	= "en_007001";
	private static GameObject	m_SeObjOrg = null;
	private GameObject	m_SeBody;
	public Animator m_Anim;

	public static void preload()
	{
		if( m_Loaded == false ){
			m_SeObjOrg = cResources.Load( "Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof( GameObject ) ) as GameObject;	//リソース読み込み
			m_Loaded = true;
		}
	}

	/// <summary>
	/// Clearing the reference lets the next preload load again. Copies already made by Start stay
	/// in place.
	/// </summary>
	public static void unload()
	{
		m_SeObjOrg = null;
		m_Loaded = false;
	}

	/// <summary>
	/// Waits one frame before the appear sound, then 0.2 s more before the footstep loop and the
	/// lock-on display.
	/// </summary>
	IEnumerator StartAction(){
		yield return 0;
		this.PlayAudio( SE_APPEAR );

		yield return new WaitForSeconds( 0.2f );
		this.PlayAudio( SE_RUN_LOOP );
		if( m_Enemy != null ){
			m_Enemy.SetVisibleLockOn( true );
		}
	}

	void Start ()
	{
		if( m_SeObjOrg != null ){
			GameObject seobj = Instantiate( m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation ) as GameObject;
			seobj.transform.parent = gameObject.transform;
			// m_Anim is looked up only when the prefab exists. Otherwise it keeps whatever the
			// inspector assigned.
			m_Anim = gameObject.GetComponentInChildren<Animator>();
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
	}

	void Update ()
	{
	}
	/// <summary>
	/// Does nothing when m_SeBody was not set in Start.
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
