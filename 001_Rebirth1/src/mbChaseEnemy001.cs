/*
 * Plays sound effects and the intro for one chase enemy by loading a sound prefab shared by every
 * instance through static preload. Start clones that prefab under this object, links the clone to
 * a cChaseAudioClip on the child Animator's object, and then runs the intro coroutine. preload has
 * to come before Start: if the shared prefab is still null, Start does nothing, no sound body is
 * set, and the intro never runs. unload clears the shared reference so that the next preload loads
 * it again.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.Sys;

public class mbChaseEnemy001 : MonoBehaviour
{
    /// <summary>
    /// Static, so one load serves every instance of this class until unload.
    /// </summary>
    private static bool m_Loaded = false;
    private static GameObject m_SeObjOrg = null;

    private GameObject m_SeBody = null;
    public Animator m_Anim = null;
    public cMakeMap m_MakeMap;
    /// <summary>
    /// Logic object whose lock-on marker is made visible when the intro ends; it may be null.
    /// </summary>
    public Rebirth1.Chase.cChaseEnemy001 m_Enemy;

    public string SE_APPEAR = "se_appear";
    public string SE_RUN_LOOP = "se_chase_saucer_run_loop";
    public string SE_CHARGE = "se_chase_saucer_charge";
    public string SE_THUNDER_BULLET = "se_chase_saucer_thunder_bullet";
    public string SE_SWORD_HIT = "se_sword_hit_02";

    public string STATE_DEATH = "death";
    public string STATE_DAMAGE = "damage";
    public string STATE_ATTACK1 = "attack001";
    public string STATE_ATTACK2 = "attack002";
    public string STATE_ATTACK3 = "Attack003";
    public string STATE_ATTACK4 = "Attack004";

    public float WALL_ATTACK_RADIUS = 0.3f;
    public float WALL_ATTACK_LIMIT = 5;

    public float ATK01_DECELERATION = 10;
    public float ATK01_POS_Z0 = 40;
    public float ATK01_POS_Z1 = 39;
    public float ATK01_POS_Z2 = 27;
    public float ATK01_POS_Y = 0.1f;
    public float ATK01_POS_ZE = -5;
    public float ATK01_MOVE_SPD1 = -0.2f;
    public float ATK01_MOVE_SPD2 = -0.33f;
    public float ATK01_MOVE_SPD3 = -2.5f;
    public float ATK01_WAIT1 = 1;
    public float ATK01_WAIT2 = 1.2f;


    public float ATK02_DECELERATION = 10;
    public float ATK02_POS_Y = 0.1f;
    public float ATK02_POS_Z0 = 45;
    public float ATK02_POS_ZE = -1;
    public float ATK02_OFS_Z = 4;
    public float ATK02_WAIT_1 = 0.5f;
    public float ATK02_WAIT_2 = 0.2f;
    public float ATK02_MOVE_SPDX = 2;
    public float ATK02_MOVE_SPDZ = 2;

    public float DEAD_MOVE_SPD = -0.4f;


    /// <summary>
    /// Combined with the fixed folder and the .prefab extension to form the asset path.
    /// </summary>
    private static string SE_NAME = "en_001001";
    public static void preload()
    {
        // Later calls do nothing until unload resets the flag.
        if (!m_Loaded)
        {
            m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;
			m_Loaded = true;
        }
	}

	public static void unload()
	{
		// Clones already made by Start stay in place; only future Starts lose the prefab.
		m_SeObjOrg = null;
		m_Loaded = false;
	}

    IEnumerator StartAction()
    {
        // Waits one frame before the appear sound, then 0.2 seconds before starting the run loop
        // sound and showing the lock-on.
        yield return 0;
        PlayAudio(SE_APPEAR);
        yield return new WaitForSeconds(0.2f);
        PlayAudio(SE_RUN_LOOP);
        if (m_Enemy != null)
        {
            m_Enemy.SetVisibleLockOn(true);
        }
    }
    void Start()
    {
		if (m_SeObjOrg != null)
		{
	        GameObject seObj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;

	        seObj.transform.parent = gameObject.transform;

	        // Searched after the clone is parented, so the search also covers the clone's
	        // hierarchy.
	        m_Anim = gameObject.GetComponentInChildren<Animator>();

	        if (m_Anim != null)
	        {
	            cChaseAudioClip audio = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
	            if (audio == null)
	            {
	                audio = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
	            }
	            if (audio != null)
	            {
	                // The audio component plays through the cloned sound object.
	                audio.m_ReferAudioObj = seObj;
	            }
	            // If no Animator is found, m_SeBody stays null and PlayAudio stays silent,
	            // although the intro still runs.
	            m_SeBody = m_Anim.gameObject;
	        }
	        StartCoroutine(StartAction());
		}
    }
    void Update()
    {

    }

    /// <summary>
    /// Does nothing unless Start found an Animator and its object still has a cChaseAudioClip.
    /// </summary>
    public void PlayAudio(string str,GameObject targetObj = null)
    {
        if (m_SeBody != null)
        {
            cChaseAudioClip audio = m_SeBody.GetComponent<cChaseAudioClip>();
            if (audio != null)
            {
                audio.PlayAudioTarget(str, targetObj);
            }
        }
    }
}
