/*
 * Drives one chase-mode enemy. The static preload caches shared prefabs once for all instances.
 * When a map is assigned, Start reads the lane and collision scales and, for kind ENEMY_034_01,
 * launches ActionAttack1. That coroutine fades the enemy in, holds it for a timed wait, then
 * steers it straight down to ATK01_POS_ZE and marks it for removal, switching to ActionDead
 * whenever HP reaches zero. Update keeps m_X and m_Z in step with the 2D collision object, so the
 * coroutines read positions in map units, while sound goes through a cChaseAudioClip on the
 * Animator's object that Start wires to an instantiated SE prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Sys;
using Rebirth1.Chase;

public class mbChaseEnemy034 : MonoBehaviour {
    public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_001/";

    public cMakeMap m_MakeMap;
	/// <summary>
	/// Lane width and collision Y scale from the map; map units times these give Collision2D world
	/// coordinates. They stay zero without m_MakeMap, and Update then returns before dividing by
	/// them.
	/// </summary>
	private float m_ScaleX;
	private float m_ScaleZ;
    /// <summary>
    /// Enemy position in map units, rewritten every frame by Update from Collision2D; m_Z is
    /// carried on the collision object's Y axis.
    /// </summary>
    public float m_X, m_Y, m_Z;

    public string SE_APPEAR     = "se_appear";
    public string SE_RUN_LOOP   = "se_chase_fannyface_move_loop";       //敵追跡_ファニーフェイス_移動
    public string SE_MAGIC_CAST = "se_chase_fannyface_magic_cast";      //敵追跡_ファニーフェイス_魔法正面用
    public string SE_MAGIC_INVO = "se_chase_fannyface_magic_invocation";//敵追跡_ファニーフェイス_魔法召還
    public string SE_LIGHTWALL_LOOP = "se_chase_fannyface_lightwall_loop";//敵追跡_ファニーフェイス_ライトウォール
    public string SE_WARP       = "se_chase_fannyface_warp";            //敵追跡_ファニーフェイス_ワープ前
    public string SE_WARP_OUT   = "se_chase_fannyface_warp_out";        //敵追跡_ファニーフェイス_ワープ後
    public string SE_SHOT       = "se_chase_fannyface_shot";            //敵追跡_ファニーフェイス_魔法弾

	public string SE_CRY = "se_chase_fannyface_cry";                    //敵追跡_ファニーフェイス_残念

    public string SE_SWORD_HIT = "se_sword_hit_02";

    public string STATE_DEATH       = "death";
    public string STATE_DAMAGE      = "damage";
    public string STATE_ATTACK2     = "Attack002";
    public string STATE_APPEAR      = "Appear";
    public string STATE_DISAPPEAR   = "Disappear";
    public string STATE_INFO_RUN    = "Base Layer.Run";

    public float LOCKON_POS_Z           = 15.0f;    //ロックオンはここから上

    private static readonly string SE_NAME = "en_034001";

    /// <summary>
    /// Shared by every instance: preload fills these prefab templates, and unload clears them so
    /// that the next preload loads again.
    /// </summary>
    private static bool m_Loaded = false;
    private static GameObject m_SeObjOrg = null;
    private static GameObject m_InEffect00Org = null;
    private static GameObject m_OutEffect00Org = null;
    private static GameObject m_Aria_00Org = null;
    private static GameObject m_MuzzleFlare_00Org = null;

    private GameObject m_SeBody = null;

// Animator
    public  Animator            m_Anim          = null;
// パラメータ系------------------------------
    public cChaseEnemy034       m_Enemy = null;

	/// <summary>
	/// Reads the collision position back into map units, e.g. world x 3.0 with m_ScaleX 1.5 gives
	/// 2.0.
	/// </summary>
	float Collision2DX
	{
		get {return m_Enemy.Collision2D.transform.position.x / m_ScaleX; }
	}
	float Collision2DZ
	{
		get {return m_Enemy.Collision2D.transform.position.y / m_ScaleZ; }
	}
	/// <summary>
	/// Inverse of the two properties above: m_X 2 with m_ScaleX 1.5 puts the object at x 3, and m_Z
	/// becomes world Y.
	/// </summary>
	void ResetCollision2D()
	{
		m_Enemy.Collision2D.transform.position = new Vector3(m_X * m_ScaleX, m_Z * m_ScaleZ, 0.0f);
	}

	public static void preload() 
    {
        // Repeated calls do nothing until unload resets m_Loaded.
        if (!m_Loaded)
        {
            m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/" + SE_NAME + ".prefab", typeof(GameObject)) as GameObject;

            string path_0 = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
            string path_1 = "Assets/ABResources/Chase/";

            m_InEffect00Org = cResources.Load(path_0 + "Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;
            m_Aria_00Org = cResources.Load(path_0 + "MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab") as GameObject;
            m_MuzzleFlare_00Org = cResources.Load(path_1 + "Effect/Enemy/NormalEnemy/ne008_001/Eff_ne008_001_WarpIce_MuzzleFlare_00.prefab") as GameObject;

            m_Loaded = true;
        }
	}

	public static void unload()
	{
        m_SeObjOrg = null;
        m_InEffect00Org = null;
        m_OutEffect00Org = null;
        m_Aria_00Org = null;
        m_MuzzleFlare_00Org = null;

		m_Loaded = false;
	}

	/// <summary>
	/// Turns off target following, then forces a zero direction every frame for one second so the
	/// enemy stays put, and finally sets EAI_KILL.
	/// </summary>
	IEnumerator ActionDead()
	{
		m_Enemy.Move2D.m_UseTarget = false;

		float time_1 = 1.0f;
		while (time_1 > 0.0f)
		{
			time_1 -= Time.deltaTime;

			m_Enemy.Move2D.SetDirection(0.0f, 0.0f);

			yield return 0;
		}
		m_Enemy.Move2D.SetDirection(0.0f, 0.0f);

		m_Enemy.m_Eai = cChaseEnemy034.eEAI.EAI_KILL;

		yield return 0;
	}

    // 時間停止を確認
    IEnumerator CheckFreeze()
    {
        // Waits while freeze or suction is active, then one more frame, so a caller yielding on
        // this spends at least a frame and its own countdown pauses during the freeze.
        if (m_Enemy.FreezeCount > 0.0f
        ||  m_Enemy.SuctionCount > 0.0f)
        {
            while (
                m_Enemy.FreezeCount > 0.0f
            ||  m_Enemy.SuctionCount > 0.0f)
            {
                yield return 0;
            }
        }

        yield return 0;
    }

    // 壁に衝突、反動中確認
    IEnumerator CheckWallAttack()
    {
        // Same pattern as CheckFreeze for the wall-hit recoil flag.
        if (m_Enemy.m_WallAttacked)
        {
            while (m_Enemy.m_WallAttacked)
            {
                yield return 0;
            }
        }

        yield return 0;
    }
	#region ZakoAttack1
    private float LIMIT = 0.1f;

    public float WALL_ATTACK_LIMIT      = 0.07f;
    public float WALL_ATTACK_RADIUS     = 0.3f;

    public float ATK01_SCALE            = 8.0f;
    public float ATK01_POS_Z1           = 30.0f;
    public float ATK01_POS_Z2           = 27.0f;
    public float ATK01_WAIT1            = 9.0f;
    public float ATK01_WARP_NUM         = 1.0f;

    public float ATK01_BULLET_SPEED     = 10.0f;
    public float ATK01_BULLET_SCALE     = 1.0f;
    public float ATK01_BULLET_Y         = 0.5f;

    public float ATK01_WARP_IN_TIME     = 0.5f;
    public float ATK01_WARP_OFF_TIME    = 0.5f;
    public float ATK01_WARP_OUT_TIME    = 0.5f;
    public float ATK01_WARP_ON_TIME     = 0.5f;

    public float ATK01_WAIT2            = 1.0f;
    public float ATK01_WAIT3            = 1.0f;
    public float ATK01_WAIT4            = 2.0f;

    public float ATK01_POS_ZE           = 0.0f;

    public float ATK01_SPEED2           = 2.0f;

    public float POS_Z_LIMIT            = -10.0f;
    IEnumerator ActionAttack1()
    {
        m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;

        m_Enemy.SetCollision2D(true);

        // An enemy already at zero HP skips the whole pattern and runs the death sequence.
        if (m_Enemy.CurrentHP == 0)
        {
            yield return StartCoroutine(ActionDead());
            yield break;
        }

        m_Enemy.SetFadeIn(true);

        yield return 0;

        float yDeg = 0.0f;
        float time_1 = ATK01_WAIT1;
        float x = m_X;
        float z = m_Z;
        float curTime = 0.0f;

        // The fade-in effect is parented to the enemy so it follows it; it needs preload to have
        // filled m_InEffect00Org.
        GameObject obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
        obj.transform.parent = gameObject.transform;
 
        // Hold phase of ATK01_WAIT1 seconds (9 by default), counted only between freeze checks;
        // zero HP on any frame ends the pattern through ActionDead.
        while (time_1 > 0.0f)
        {
            time_1 -= Time.deltaTime;

            if (m_Enemy.CurrentHP == 0)
            {
                yield return StartCoroutine(ActionDead());
                yield break;
            }

            yield return StartCoroutine(CheckFreeze());
        }

        // Approach time is the distance over the speed, e.g. m_Z 30, target 0, speed 2 gives 15
        // seconds; it is fixed here, and if m_Z is already at or below the target the loop is
        // skipped.
        time_1 = (m_Z - ATK01_POS_ZE) / ATK01_SPEED2;
        // X is held at its current value, so the same target is re-issued each frame and the enemy
        // moves only along Z.
        x = m_X;
        while (time_1 > 0.0f)
        {
            time_1 -= Time.deltaTime;

            if (m_Enemy.CurrentHP == 0)
            {
                yield return StartCoroutine(ActionDead());
                yield break;
            }

            m_Enemy.Move2D.SetTargetEnemy(x, ATK01_POS_ZE, LIMIT, ATK01_SPEED2);

            yield return StartCoroutine(CheckFreeze());
        }

        ///////////////////////////////////////////
        if (m_Enemy.CurrentHP == 0)
        {
            // Dying at the end still plays the one-second stop; EAI_KILL is set either way.
            yield return StartCoroutine(ActionDead());
        }

        //復活させない
        m_Enemy.m_Eai = cChaseEnemy034.eEAI.EAI_KILL;
    }

    IEnumerator StartAction()
    {
        // The one-frame yield starts the run loop on the frame after the appear SE; lock-on
        // markers appear half a second later if the enemy data is still there.
        PlayAudio(SE_APPEAR);
        yield return 0;
        PlayAudio(SE_RUN_LOOP);

        yield return new WaitForSeconds(0.5f);
        if (m_Enemy != null)
        m_Enemy.SetVisibleLockOn(true);
    }
    
	void Start() {

		if(m_MakeMap != null)
		{
			// Scales are set only when a map is assigned; without one no attack pattern starts.
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();

			switch(m_Enemy.m_Kind)
			{
				case cChaseItem.eItemKind.ENEMY_034_01:
                    StartCoroutine(ActionAttack1());
					break;
			}
		}

        // Sound setup depends on preload: with no SE template, m_SeBody stays null, PlayAudio does
        // nothing and StartAction never runs.
        if (m_SeObjOrg != null)
        {
            GameObject obj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
            obj.transform.parent = gameObject.transform;

            obj.name = SE_NAME;

            m_Anim = gameObject.GetComponentInChildren<Animator>();
            if (m_Anim != null)
            {
                // The clip on the Animator's object is pointed at the instantiated SE object, and
                // that Animator object becomes the sound body used by PlayAudio and StopAudio.
                cChaseAudioClip clip = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
                if (clip == null)          // 追加されてないなら追加する
                {
                    clip = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
                }
                if (clip != null)
                {
                    clip.m_ReferAudioObj = obj;
                }

                m_SeBody = m_Anim.gameObject;
            }

            StartCoroutine(StartAction());
        }
    }
	#endregion
	#region Update
	void Update () {
		if(m_MakeMap == null) return;

		// Collision2D is the source of the position; dividing by the scales turns it back into map
		// units.
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		m_X = pos.x / m_ScaleX;
		m_Z = pos.y / m_ScaleZ;
	}
    #endregion

    #region 音関連

    /// <summary>
    /// Passes targetObj and false on to the sound body's cChaseAudioClip, and does nothing before
    /// Start has set m_SeBody.
    /// </summary>
    public void PlayAudio( string  str, GameObject targetObj = null )
    {
        if(m_SeBody != null)
        {
            cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip>();
            if (clip != null)
            {
                clip.PlayAudioTarget(str, targetObj, false);
            }
        }
    }

    public void StopAudio(string str)
    {
        if (m_SeBody != null)
        {
            cChaseAudioClip clip = m_SeBody.GetComponent<cChaseAudioClip>();
            clip.StopAudio(str);
        }
    }
    #endregion

    IEnumerator DamageAction()
    {
        // The damage flag is set one frame after the coroutine starts, not at once.
        yield return 0;
        m_Anim.SetBool(STATE_DAMAGE, true);
    }

	public void Damage()
	{
        // Checks layer 0's current state: in Run the damage animation is triggered, in any other
        // state only the cry SE plays. This needs m_Anim, which Start assigns only when the SE
        // template was loaded.
        if (m_Anim.GetCurrentAnimatorStateInfo(0).IsName(STATE_INFO_RUN))
        {
            StartCoroutine(DamageAction());
        }
        else
        {
            PlayAudio(SE_CRY);
        }
	}
}
