/*
 * Gives one chase enemy its sounds and lock-on marker. preload stores a sound prefab in static
 * fields shared by every instance; Start clones it under this object, links the clone to a
 * cChaseAudioClip on the first child Animator's object, and starts StartAction. StartAction then
 * plays the appear and fly-loop sounds through PlayAudio and turns on the lock-on marker. preload
 * must run before Start, or no sound object is made and no sound ever plays.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy014 : MonoBehaviour
{
	//定数
	public string SE_APPEAR	     = "se_appear";
	public string SE_FLY_LOOP    = "se_chase_bomb_fly_loop";
	public string SE_CHARGE      = "se_chase_bomb_charge";
	public string SE_EXPLOSION   = "se_chase_bomb_explosion";
	public string SE_SWELL      = "se_chase_bomb_swell";
	public string SE_SWORD_HIT  = "se_sword_hit_02";


	public string STATE_DEATH	= "death";
	public string STATE_DAMAGE  = "damage";
	public string STATE_ATTACK001  = "attack001";
	public string STATE_ATTACK002  = "attack002";
	public string STATE_ATTACK003  = "attack003";
	public string STATE_ATTACK004  = "attack004";

	public float WALL_ATTACK_RADIUS  = 0.3f;
	public float WALL_ATTACK_LIMIT  = 5.0f;
	public float LOCKON_POS_Z		= 15.0f;
	public float ATK01_POS_Z0		= 50.0f;
	public float ATK01_POS_Z1		= 23.0f;
	public float ATK01_POS_Z2		= 27.0f;
	public float ATK01_POS_Y		= 0.1f;
	public float ATK01_POS_ZE		= -5.0f;
	public float ATK01_MOVE_SPD1T	= 2.0f;
	public float ATK01_MOVE_SPD1X	= 0.2f;
	public float ATK01_MOVE_SPD1Y	= -0.2f;
	public float ATK01_MOVE_SPD2	= -0.33f;
	public float ATK01_MOVE_SPD3	= -2.5f;
	public float ATK01_WAIT			= 4.0f;
	public float ATK01_BOMB_TIME	= 1.4f;
	public float ATK01_DECELERATION = 50.0f;

	public float ATK02_POS_Y		= 0.1f;
	public float ATK02_POS_Z0		= 50.0f;
	public float ATK02_POS_Z1		= 39.0f;
	public float ATK02_POS_ZE		= -1.0f;
	public float ATK02_MOVE_SPD2	= -0.2f;
	public float ATK02_MOVE_SPD1X	= 0.2f;
	public float ATK02_MOVE_SPD1Y	= -0.2f;
	public float ATK02_FIRE_TIME    = 1.0f;
	public float ATK02_DECELERATION	= 50.0f;

	public float ATK03_POS_Z0		= 40.0f;
	public float ATK03_POS_Z1		= 20.0f;
	public float ATK03_SCALE_1		= 8.0f;
	public float ATK03_SCALE_2		= 24.0f;
	public float ATK03_SCALE_POSY1	= 0.5f;
	public float ATK03_SCALE_POSY2	= -1.0f;
	public float ATK03_OFFSET_X		= 0.5f;
	public float ATK03_OFFSET_ROOM	= 0.3f;
	public float ATK03_MOVE_SPD_X	= 0.8f;
	public float ATK03_MOVE_SPD_Z1	= 1.0f;
	public float ATK03_MOVE_SPD_Z2	= 0.2f;
	public float ATK03_YOKOKU_TIME	= 1.4f;
	public float ATK03_DECELERATION	= 20.0f;


	public float ATK05_POS_Z0		= 5.0f;
	public float ATK05_EF_TIME		= 1.0f;
	public float ATK05_SE_TIME		= 1.0f;
	public float ATK05_BOMB_TIME	= 1.5f;
	public float ATK05_KILL_TIME	= 1.5f;
	public float ATK05_DECELERATION	= 20.0f;

	public float DEAD_MOVE_SPD		= -0.4f;
	public float POS_Z_LIMIT		= -10.0f;


	
	public cMakeMap m_MakeMap;

	/// <summary>
	/// Static, so one flag covers all instances: preload loads only once until unload clears it.
	/// </summary>
	static private bool m_Loaded;
	static private GameObject m_SeObjOrg;
	static private string SE_NAME  = "en_014001";
	private GameObject m_SeBody;

	public Animator m_Anim;
	public cChaseEnemy014	m_Enemy;
	

	public static void preload()
	{
		if(m_Loaded == false)
		{
			// The loaded prefab is only a template; each instance clones it in Start.
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab",typeof(GameObject)) as GameObject;
			m_Loaded = true;
		}
	}
	public static void unload()
	{
		// Clearing the flag as well as the reference lets the next preload load the prefab again.
		m_SeObjOrg = null;
		m_Loaded = false;
	}
	
	System.Collections.IEnumerator StartAction()
	{
		// Waits one frame before the appear sound, then the fly loop follows 0.2 s later.
		yield return 0;
		PlayAudio(SE_APPEAR);
		yield return new WaitForSeconds(0.2f);
		PlayAudio(SE_FLY_LOOP);
		// m_Enemy is a public field set from outside, so it may still be null here.
		if(m_Enemy != null)
		{
			m_Enemy.SetVisibleLockOn(true);
		}
	}

	
	void Start()
	{
		// Without a preloaded template this whole block is skipped: m_SeBody stays null, so
		// PlayAudio does nothing and StartAction never starts.
		if(m_SeObjOrg != null)
		{
			GameObject seObj = GameObject.Instantiate(m_SeObjOrg,gameObject.transform.position,gameObject.transform.rotation) as GameObject;
			seObj.transform.parent = gameObject.transform;

			// Replaces any m_Anim set in the inspector with the first Animator found on this
			// object or its children.
			m_Anim = gameObject.GetComponentInChildren<Animator>();
			if(m_Anim != null)
			{
				cChaseAudioClip acli = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if(acli == null)
				{
					acli = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if(acli != null){acli.m_ReferAudioObj = seObj;}
				// m_SeBody is set only when an Animator exists; every PlayAudio call depends on
				// it.
				m_SeBody = m_Anim.gameObject;
			}
			StartCoroutine(StartAction());
		}
	}
	void Update()
	{
	}
	//--------
	public void PlayAudio(string str ,GameObject targetObj = null)
	{
		// Does nothing if there is no sound body or it has no cChaseAudioClip; a null targetObj is
		// passed on unchanged.
		if(m_SeBody != null)
		{
			cChaseAudioClip acli = m_SeBody.GetComponent<cChaseAudioClip>();
			if(acli != null)
			{
				acli.PlayAudioTarget(str ,targetObj ,false);
			}
		}
	}
	//--------
}
