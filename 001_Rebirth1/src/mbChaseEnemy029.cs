/*
 * Runs one enemy in a chase stage. Start reads the lane and collision scales from m_MakeMap and
 * starts one of two attack coroutines, chosen by m_Enemy.m_Kind. It also spawns a sound prefab and
 * links it to the animator so PlayAudio and StopAudio have a target. Each attack is a chain of
 * timed waits that face the player, spawn effect prefabs and bullets registered with m_MakeMap,
 * and finally set m_Enemy.m_Eai to EAI_KILL. Every wait yields to CheckFreeze and may divert to
 * ActionDead once CurrentHP reaches zero. The prefab references are static and shared by all
 * instances; preload fills them and the attacks instantiate them without null checks.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Chase;
using Rebirth1.Common;

public class mbChaseEnemy029 : MonoBehaviour
{
	public string BODY_ROOT = "en_012_001_body";
	public string SE_APPEAR = "se_appear";
	public string SE_FLY_LOOP = "se_chase_flap_loop";
	public string SE_CRY = "se_chase_cry";
	public string SE_MAGIC_CAST = "se_chase_gargoyle_magic_cast";
	public string SE_MAGIC_CIRCLE = "se_chase_gargoyle_magic_circle";
	public string SE_DRAIN_LOOP = "se_chase_gargoyle_drain_loop";
	public string SE_BULLET = "se_chase_gargoyle_bullet";
	public string SE_RECOVER = "se_chase_gargoyle_recover";
	public string SE_THUNDER_LOOP = "se_chase_gargoyle_thunder_loop";
	public string SE_MISS = "se_miss";
	public string SE_SWORD_HIT = "se_sword_hit_02";

	/// <summary>
	/// Folder holding this enemy's own thunder and drain effects, which preload joins with file
	/// names.
	/// </summary>
	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne012_001/";

	public string SINFO_RUN = "Base Layer.Run Normal";
	public string STATE_DEATH = "death";
	public string STATE_DAMAGE = "damage";
	public string STATE_ATTACK1 = "attack001";
	public string STATE_LOOP_OFF = "Loop_Off";

	public float LOCKON_POS_Z = 15.0f;
	public float WALL_ATTACK_RADIUS = 0.3f;
	public float WALL_ATTACK_LIMIT;
	
	/// <summary>
	/// Times are in seconds, counted down by Time.deltaTime. WAIT1 bounds the tracking phase. The
	/// radius check that can end tracking early only starts once WAIT2 has also run out. With WAIT1
	/// and WAIT2 both 2, the early exit can only fire about when tracking would end anyway.
	/// </summary>
	public float ATK01_POS_Z0 = 30.0f;
	public float ATK01_WAIT1 = 2.0f;
	public float ATK01_MOVE_SPD1 = 1.0f;
	public float ATK01_WAIT2 = 2.0f;
	public float ATK01_WAIT2A = 0.5f;
	public float ATK01_WAIT2B = 1.0f;
	public float ATK01_WAIT2C = 2.0f;
	public float ATK01_WAIT2B1 = 1.0f;
	/// <summary>
	/// Hit radius in the enemy's local XZ plane. The mark bullet is spawned with diameter
	/// ATK01_RADIUS*2 so it shows the same circle that the hit test uses.
	/// </summary>
	public float ATK01_RADIUS = 1.0f;
	public float ATK01_WAIT3 = 2.0f;
	public float ATK01_WAIT4 = 1.0f;
	public float ATK01_POS_Z1 = 27.0f;
	public float ATK01_DECELERATION = 10.0f;
	public float ATK01_MARK_Y = 0.5f;
	public float ATK01_MARK_TIME1 = 0.5f;
	public float ATK01_MARK_TIME2 = 0.5f;
	public float ATK01_MISS_Y = 1.5f;
	public string ATK01_MISS_NAME = "MISS!";
	public float ATK01_DRAIN_T1 = 0.1f;
	public float ATK01_DRAIN_T2 = 1.4f;
	public float ATK01_DRAIN_T3 = 1.5f;
	public float ATK01_DRAIN_Y0 = 0.88f;
	public float ATK01_DRAIN_Y1 = 0.88f;
	public float DEAD_MOVE_SPD = -0.4f;

	/// <summary>
	/// ATK02_WAIT2 is the facing phase. The front-strip wait that follows lasts ATK02_WAIT1 minus
	/// ATK02_WAIT2, so ATK02_WAIT1 is the total before the cast.
	/// </summary>
	public float ATK02_POS_Z0 = 30.0f;
	public float ATK02_WAIT1 = 1.0f;
	public float ATK02_WAIT2 = 1.0f;
	public float ATK02_WAIT2B = 1.0f;
	/// <summary>
	/// Used as the backward reach of the trigger strip and as the thunder's local Z scale.
	/// </summary>
	public float ATK02_RANGE = 1.0f;
	public float ATK02_WAIT3 = 2.0f;
	public float ATK02_WAIT4 = 2.0f;
	public float ATK02_WAIT5 = 1.0f;
	public float ATK02_RANGE_X = 1;
	public float ATK02_THUNDER_POSY = 1.0f;
	public float ATK02_THUNDER_ROTY = 180.0f;
	public float ATK02_DECELERATION = 10.0f;
	
	public float POS_Z_LIMIT = -10.0f;

	/// <summary>
	/// Reset to 0 when the drain starts. It is then handed over as m_LastDamage of the ABSORPTION
	/// attack info. Nothing in this class adds to it.
	/// </summary>
	public long m_AbsorpVal = 0;
	public cMakeMap m_MakeMap;

	/// <summary>
	/// Set in Start only when m_MakeMap exists. These divide collision positions back into lane
	/// units.
	/// </summary>
	float m_ScaleX;
	float m_ScaleZ;
	public float m_X = 0.0f;
	public float m_Y = 0.0f;
	public float m_Z = 0.0f;
	/// <summary>
	/// Static, so one preload serves every instance until unload clears it.
	/// </summary>
	static bool m_Loaded = false;
	static GameObject m_SeObjOrg = null;

	private static string SE_NAME = "en_029001";
	//===========================================================================
	private float Collision2DX
	{
		get
		{
			return m_Enemy.Collision2D.transform.position.x/m_ScaleX;
		}
	}
	/// <summary>
	/// The map's Z is stored on the collision object's y axis, so this divides y, not z.
	/// </summary>
	private float Collision2DZ
	{
		get
		{
			return m_Enemy.Collision2D.transform.position.y/m_ScaleZ;
		}
	}
	/// <summary>
	/// Inverse of the two properties above: lane X and Z are scaled back onto the collision plane's
	/// x and y, with depth 0.
	/// </summary>
	void ResetCollision2D()
	{
		m_Enemy.Collision2D.transform.position = new Vector3(m_X*m_ScaleX, m_Z*m_ScaleZ, 0);
	}
	//===========================================================================
	static GameObject m_InEffect00Org = null;
	static GameObject m_OutEffect00Org = null;
	static GameObject m_Aria_00Org = null;
	static GameObject m_Thunder_00Org = null;
	static GameObject m_Drain_getOrg = null;
	/// <summary>
	/// Loads only on the first call after startup or after unload. Later calls do nothing. Four of
	/// the loads pass typeof(GameObject) and two do not; each result is cast with "as", so a
	/// non-GameObject asset becomes null.
	/// </summary>
	public static void preload() {
		if(!m_Loaded){
			m_SeObjOrg = cResources.Load("Assets/ABResources/Chase/Enemy/SE/"+SE_NAME+".prefab", typeof(GameObject)) as GameObject;
			string path = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
			m_InEffect00Org = cResources.Load(path+"Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab", typeof(GameObject)) as GameObject;
			m_OutEffect00Org = cResources.Load(path+"Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab", typeof(GameObject)) as GameObject;
			m_Aria_00Org = cResources.Load(path+"MagicSet/MagicAria/Eff_EnemyMagicAria_Demo_00.prefab") as GameObject;
			m_Thunder_00Org = cResources.Load(EFFPATH+"Eff_ne012_001_Thunder00.prefab") as GameObject;
			m_Drain_getOrg = cResources.Load(EFFPATH+"Eff_ne012_001_Drain_get.prefab") as GameObject;
			m_Loaded = true;
		}
	}
	/// <summary>
	/// Drops the shared prefab references and clears m_Loaded so the next preload loads them again.
	/// Objects already instantiated from them are not touched.
	/// </summary>
	public static void unload() {
		m_SeObjOrg = null;
		m_InEffect00Org  = null;
		m_OutEffect00Org = null;
		m_Aria_00Org     = null;
		m_Thunder_00Org  = null;
		m_Drain_getOrg   = null;
		m_Loaded = false;
	}
	/// <summary>
	/// Removes any live thunder and turns off target steering. It then holds a zero direction every
	/// frame for about one second before marking the enemy EAI_KILL. The attacks run it with yield
	/// return StartCoroutine and then stop, so it is the last step.
	/// </summary>
	IEnumerator ActionDead()
	{
		if(m_ThunderObj != null) {
			Destroy(m_ThunderObj);
			m_ThunderObj = null;
		}
		m_Enemy.Move2D.m_UseTarget = false;
		float time = 1.0f;
		while(time > 0) {
			time -= Time.deltaTime;
			m_Enemy.Move2D.SetDirection(0, 0);
			
			yield return 0;
		}
		
		m_Enemy.Move2D.SetDirection(0, 0);
		
		m_Enemy.m_Eai = cChaseEnemy029.eEAI.EAI_KILL;
		yield return 0;
	}
	
	/// <summary>
	/// Same as CheckFreeze, except that a wall attack ends the wait at once instead of holding it.
	/// Freeze or suction alone still stall it. It is used in the mark window so a wall attack does
	/// not pause that window.
	/// </summary>
	IEnumerator CheckFreezeW()
	{
		if(m_MakeMap.IsRaceStatClosing() && m_ThunderObj != null) {
			Destroy(m_ThunderObj);
			m_ThunderObj = null;
		}
		
		if(m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
		{
			while(m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
			{
				if(m_Enemy.m_WallAttacked)
					break;
				yield return 0;
			}
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Ends the thunder when the race is closing, then waits while the enemy is wall-attacked,
	/// frozen or suctioned. The final yield makes every call cost at least one frame, and that
	/// frame is what lets the calling loops' timers advance.
	/// </summary>
	IEnumerator CheckFreeze()
	{
		if(m_MakeMap.IsRaceStatClosing() && m_ThunderObj != null) {
			Destroy(m_ThunderObj);
			m_ThunderObj = null;
		}
		
		if(m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
		{
			while(m_Enemy.m_WallAttacked || m_Enemy.FreezeCount > 0 || m_Enemy.SuctionCount > 0)
			{
				yield return 0;
			}
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Waits only on the wall-attack flag, plus one trailing frame.
	/// </summary>
	IEnumerator CheckWallAttack()
	{
		if(m_Enemy.m_WallAttacked)
		{
			while(m_Enemy.m_WallAttacked)
			{
				yield return 0;
			}
		}
		
		yield return 0;
	}
	
	/// <summary>
	/// Attack 1 runs these steps in order: fade in, chase the player, wind up, place a mark, then
	/// test whether the player stands inside the radius. A hit plays the circle and drain bullets
	/// and heals through an ABSORPTION damage info; a miss shows MISS! above the enemy. The enemy
	/// then fades out and is marked EAI_KILL.
	/// </summary>
	IEnumerator ActionAttack1()
	{
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D(true);
		
		if(m_Enemy.CurrentHP == 0) {
			yield return StartCoroutine(ActionDead());
			yield break;
		}
		
		m_Enemy.SetFadeIn(true);
		yield return 0;
		float yDeg = 0;
		// time and time1 fall together each frame. time1 ends the chase; time only enables the
		// early radius exit.
		float time = ATK01_WAIT2;
		float time1 = ATK01_WAIT1;
		float x1 = m_X;
		float z1 = m_Z;
		float curTime = 0;
		// 入りエフェクト
	    {
	    	GameObject obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
	    	obj.transform.parent = gameObject.transform;
	   	}
		while(time1 > 0) {
			time -= Time.deltaTime;
			time1 -= Time.deltaTime;
			
			Vector3 v = m_MakeMap.GetPlayer().transform.position;
			Vector3 dv = transform.InverseTransformPoint(v);
			// Yaw toward the player in local space, minus 90. For example, a player at local
			// (5,0,0) gives atan2(0,5) = 0, so the yaw is -90.
			yDeg = Mathf.Atan2(-dv.z, dv.x)*Mathf.Rad2Deg;
			yDeg = yDeg - 90;
			m_Enemy.GetControlObject().transform.localRotation = Quaternion.Euler(0, yDeg, 0);
			// Steers Move2D toward the player's map X and Z each frame, passing ATK01_MOVE_SPD1 as
			// both speed arguments.
			m_Enemy.Move2D.SetTargetEnemy(m_MakeMap.GetPlayerX(), m_MakeMap.GetPlayerZ(), ATK01_MOVE_SPD1, ATK01_MOVE_SPD1);
			
			if(time < 0) {
				Vector2 diff = new Vector2(dv.x, dv.z);
				if(diff.magnitude < ATK01_RADIUS) {
					break;
				}
			}
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		// Stops movement before the attack animation so the wind-up plays in place.
		m_Enemy.Move2D.SetDirection(0, 0);
		m_Anim.SetTrigger(STATE_ATTACK1);
		time = ATK01_WAIT2A;
		while(time > 0 && m_Enemy.CurrentHP > 0) {
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
        // Magicエフェクト
	    {
	    	GameObject obj = Instantiate(m_Aria_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
	    	obj.transform.parent = gameObject.transform;
	   	}
	    PlayAudio(SE_MAGIC_CAST);
		// The hit test below needs m_CancelAttack to be false. It is cleared here, before the mark
		// appears.
		m_CancelAttack = false;

		// The mark is placed at the enemy's current lane position. If EntryDirect returns null it
		// is dropped; otherwise its light is aimed at the player and m_MakeMap takes ownership
		// through AddBullets.
		cChaseBulletE0291 enemy1 = new cChaseBulletE0291(m_MakeMap.gameObject);
		if(enemy1 != null) {
			enemy1.m_Parent = m_Enemy;
			enemy1.LIFE_TIME1 = ATK01_MARK_TIME1;
			enemy1.LIFE_TIME2 = ATK01_MARK_TIME2;
			GameObject obj = enemy1.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK01_MARK_Y, m_Z, ATK01_RADIUS*2.0f);
			if(obj == null) {
				enemy1 = null;
			} else {
				mbChaseLight cl = obj.GetComponentInChildren<mbChaseLight>();
				if(cl != null) {
					cl.m_Target = m_MakeMap.ChasePlayer.GetPlayer();
				}
				m_MakeMap.AddBullets(enemy1);
			}
		}

		// Uses CheckFreezeW so that a wall attack does not stretch this window.
		time = ATK01_WAIT2B;
		while(time > 0 && m_Enemy.CurrentHP > 0) {
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreezeW());
		}
		
		bool isin = false;
		// A hit needs the player to be non-invincible and within ATK01_RADIUS. For example, with a
		// radius of 1, a player at local (0.6, y, 0.6) has an XZ distance of about 0.85 and is
		// caught.
		if(m_MakeMap.ChasePlayer.InvincibleCount == 0) {
			Vector3 v = m_MakeMap.GetPlayer().transform.position;
			Vector3 dv = transform.InverseTransformPoint(v);
			Vector2 diff = new Vector2(dv.x, dv.z);
			isin = diff.magnitude < ATK01_RADIUS && !m_CancelAttack;
		}
		GameObject missObj = null;
		if(isin) {
			// Resets the absorb total before the drain bullets run.
			m_AbsorpVal = 0;
			PlayAudio(SE_MAGIC_CIRCLE);
			cChaseBulletE0294 enemy4 = new cChaseBulletE0294(m_MakeMap.gameObject);
			if(enemy4 != null) {
				GameObject obj = enemy4.EntryDirect(m_MakeMap.gameObject.transform, m_X, ATK01_DRAIN_Y0, m_Z);
				if(obj == null) {
					enemy4 = null;
				} else {
					m_MakeMap.AddBullets(enemy4);
				}
			}
			
			time = ATK01_WAIT2B1;
			while(time > 0 && m_Enemy.CurrentHP > 0) {
				time -= Time.deltaTime;
				
				if(m_Enemy.CurrentHP == 0) {
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
			}
			PlayAudio(SE_DRAIN_LOOP);
			cChaseBulletE0292 enemy2 = new cChaseBulletE0292(m_MakeMap.gameObject);
			if(enemy2 != null) {
				enemy2.m_ParentObj = gameObject;
				enemy2.LIFE_TIME1 = ATK01_DRAIN_T1;
				enemy2.LIFE_TIME2 = ATK01_DRAIN_T2;
				enemy2.LIFE_TIME3 = ATK01_DRAIN_T3;
				enemy2.TARGET_Y = ATK01_DRAIN_Y1;
				GameObject obj = enemy2.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0.0f, m_Z);
				if(obj == null) {
					enemy2 = null;
				} else {
					m_MakeMap.AddBullets(enemy2);
				}
			}
			
			time = ATK01_WAIT2C;
			while(time > 0 && m_Enemy.CurrentHP > 0) {
				time -= Time.deltaTime;
				
				if(m_Enemy.CurrentHP == 0) {
					yield return StartCoroutine(ActionDead());
					yield break;
				}
				yield return StartCoroutine(CheckFreeze());
			}
			
			// The heal is applied to this enemy through ExecuteDamage, with an ABSORPTION info
			// carrying m_AbsorpVal and the ABSORB effect type.
			PlayAudio(SE_RECOVER);
			cChaseAttackInfo cai = gameObject.AddComponent<cChaseAttackInfo>();
			cai.m_Kind = cChaseStageParam.eStageParamKind.ABSORPTION;
			cai.m_LastDamage = m_AbsorpVal;
			m_Enemy.DamageType = cChaseAttackInfo.eEffectType.ABSORB;
			m_Enemy.ExecuteDamage(cai, true, false);
			
			{
				Transform tf = m_Enemy.GetEmitter().transform;
				GameObject obj = Instantiate(m_Drain_getOrg, tf.position, tf.rotation) as GameObject;
				obj.transform.parent = tf;
			}
			// Stops the drain loop sound, which started at the start of the drain.
			Destroy(m_DrainHitObj);
			m_DrainHitObj = null;
			StopAudio(SE_DRAIN_LOOP);
		} else {
			// Projects a point ATK01_MISS_Y above the enemy to the screen and shifts it so the
			// screen centre becomes the origin. For example, on a 1920-wide screen, p.x 1200
			// becomes 240.
			cChaseNamePanel cmp = new cChaseNamePanel();
			Vector3 pos = gameObject.transform.position + Vector3.up*ATK01_MISS_Y;
			Vector3 p = cChaseCamera.TrueCamera.camera.WorldToScreenPoint(pos);
			float x = p.x - cChaseCamera.TrueCamera.camera.pixelWidth*0.5f;
			float y = p.y - cChaseCamera.TrueCamera.camera.pixelHeight*0.5f;
			cmp.generateObj(new Vector3(x, y, -101.0f), ATK01_MISS_NAME);
			PlayAudio(SE_MISS);
		}
		// Recovery pause, then fade-out and a last wait. EAI_KILL is set at the end whether or not
		// the enemy died.
		time = ATK01_WAIT3;
		while(time > 0 && m_Enemy.CurrentHP > 0) {
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}

		m_Enemy.SetFadeIn(false);
		// 出エフェクト
	    {
	    	GameObject obj = Instantiate(m_OutEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
	    	obj.transform.parent = gameObject.transform;
	   	}
		time = ATK01_WAIT4;
		while(time > 0 && m_Enemy.CurrentHP > 0) {
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		
		if(m_Enemy.CurrentHP == 0) {
			yield return StartCoroutine(ActionDead());
		}
		m_Enemy.m_Eai = cChaseEnemy029.eEAI.EAI_KILL;
	}
	/// <summary>
	/// Attack 2 runs these steps: fade in, face the player, wait for the player to enter a strip in
	/// front, cast, then keep a thunder object on the control object for ATK02_WAIT3. Its effects
	/// are then stopped and its colliders disabled before the fade-out and EAI_KILL.
	/// </summary>
	IEnumerator ActionAttack2()
	{
		m_Enemy.m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
		m_Enemy.SetCollision2D(true);
		
		if(m_Enemy.CurrentHP == 0) {
			yield return StartCoroutine(ActionDead());
			yield break;
		}
		
		m_Enemy.SetFadeIn(true);
		yield return 0;
		float yDeg = 0;
		float time = ATK02_WAIT2;
		float x1 = m_X;
		float z1 = m_Z;
		float curTime = 0;
		// 入りエフェクト
	    {
	    	GameObject obj = Instantiate(m_InEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
	    	obj.transform.parent = gameObject.transform;
	   	}
		while(time > 0) {
			time -= Time.deltaTime;
			
			Vector3 v = m_MakeMap.GetPlayer().transform.position;
			Vector3 dv = transform.InverseTransformPoint(v);
			yDeg = Mathf.Atan2(-dv.z, dv.x)*Mathf.Rad2Deg;
			yDeg = yDeg - 90;
			m_Enemy.GetControlObject().transform.localRotation = Quaternion.Euler(0, yDeg, 0);
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		// The clamp keeps this wait between 0.01 and 20 seconds. With the defaults, 1 - 1 = 0
		// becomes 0.01, about one frame.
		time = Mathf.Clamp(ATK02_WAIT1 - ATK02_WAIT2, 0.01f, 20);
		while(time > 0) {
			time -= Time.deltaTime;
			
			Vector3 v = m_MakeMap.GetPlayer().transform.position;
			Vector3 dv = transform.InverseTransformPoint(v);
			float f = Mathf.Abs(dv.x);
			// The player is in the strip when |x| is below ATK02_RANGE_X and z is above
			// -ATK02_RANGE, with no limit ahead. With both at 1, local (0.5, y, -0.8) triggers and
			// (0.5, y, -1.2) does not.
			if(f < ATK02_RANGE_X && dv.z > -ATK02_RANGE) {
				break;
			}
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
        // Magicエフェクト
	    {
	    	GameObject obj = Instantiate(m_Aria_00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
	    	obj.transform.parent = gameObject.transform;
	   	}
		m_Anim.SetTrigger(STATE_ATTACK1);
		PlayAudio(SE_MAGIC_CAST);
		time = ATK02_WAIT2B;
		while(time > 0) {
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		
		Transform pt = m_Enemy.GetControlObject().transform;
		// Parented to the control object so the thunder keeps the facing set above. Its Z scale,
		// height and yaw come from the ATK02 settings, and its attack info carries the
		// deceleration applied on contact.
		m_ThunderObj = Instantiate(m_Thunder_00Org, pt.position, pt.rotation) as GameObject;
		m_ThunderObj.transform.parent = pt;
		m_ThunderObj.transform.localScale = new Vector3(1, 1, ATK02_RANGE);
		m_ThunderObj.transform.localPosition = new Vector3(0, ATK02_THUNDER_POSY, 0);
		m_ThunderObj.transform.localRotation = Quaternion.Euler(0, ATK02_THUNDER_ROTY, 0);
		cChaseAttackInfo cai = m_ThunderObj.AddComponent<cChaseAttackInfo>();
		cai.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_029_ATTACK2;
		cai.m_SpeedDeceleration = ATK02_DECELERATION;
		PlayAudio(SE_THUNDER_LOOP);
		
		time = ATK02_WAIT3;
		while(time > 0 && m_Enemy.CurrentHP > 0) {
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		
 		// Ends the thunder without destroying it. The fade components are told to stop and every
 		// collider under it is disabled, so the lingering visuals no longer hit. m_ThunderObj
 		// stays set until ActionDead or a closing race removes it.
 		StopAudio(SE_THUNDER_LOOP);
		Eff_EnemyEffFade[] fades = m_ThunderObj.GetComponentsInChildren<Eff_EnemyEffFade>();
		foreach(Eff_EnemyEffFade fade in fades) {
			fade.m_EffStop = true;
		}
		Collider[] colliders = m_ThunderObj.GetComponentsInChildren<Collider>();
		foreach(Collider c in colliders) {
			c.enabled = false;
		}
		time = ATK02_WAIT4;
		x1 = m_X;
		while(time > 0 && m_Enemy.CurrentHP > 0) {
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		m_Enemy.SetFadeIn(false);
		// 出エフェクト
	    {
	    	GameObject obj = Instantiate(m_OutEffect00Org, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
	    	obj.transform.parent = gameObject.transform;
	   	}
		time = ATK02_WAIT5;
		while(time > 0 && m_Enemy.CurrentHP > 0) {
			time -= Time.deltaTime;
			
			if(m_Enemy.CurrentHP == 0) {
				yield return StartCoroutine(ActionDead());
				yield break;
			}
			yield return StartCoroutine(CheckFreeze());
		}
		
		if(m_Enemy.CurrentHP == 0) {
			yield return StartCoroutine(ActionDead());
		}
		m_Enemy.m_Eai = cChaseEnemy029.eEAI.EAI_KILL;
	}
	/// <summary>
	/// Plays the appear sound, then starts the flap loop 0.2 seconds later and shows the lock-on
	/// marker. This runs beside the attack coroutine.
	/// </summary>
	IEnumerator StartAction()
	{
	    yield return 0;
		PlayAudio(SE_APPEAR);
		yield return new WaitForSeconds(0.2f);
		PlayAudio(SE_FLY_LOOP);
		if(m_Enemy != null) {
			m_Enemy.SetVisibleLockOn(true);
		}
	}

	/// <summary>
	/// When m_MakeMap is null, no attack starts and the scales stay unset. StartCoroutine runs an
	/// attack only up to its first yield, so m_Anim and m_SeBody are assigned below before the
	/// attack touches the animator or sound.
	/// </summary>
	void Start () {
		if(m_MakeMap != null){
			m_ScaleX = m_MakeMap.GetLaneSize();
			m_ScaleZ = m_MakeMap.GetCollision2DScaleY();
			switch(m_Enemy.m_Kind) {
			case cChaseItem.eItemKind.ENEMY_029_01:
				StartCoroutine(ActionAttack1());
				break;
			case cChaseItem.eItemKind.ENEMY_029_02:
				StartCoroutine(ActionAttack2());
				break;
			}
		}
		if(m_SeObjOrg != null) {
			// The sound object is parented to the enemy. A cChaseAudioClip on the animator's
			// object is reused or added and pointed at it. That object becomes m_SeBody, which
			// PlayAudio and StopAudio look up.
			GameObject obj = Instantiate(m_SeObjOrg, gameObject.transform.position, gameObject.transform.rotation) as GameObject;
			obj.transform.parent = gameObject.transform;
			
			m_Anim = gameObject.GetComponentInChildren<Animator>();
			if(m_Anim != null) {
				cChaseAudioClip cac = m_Anim.gameObject.GetComponent<cChaseAudioClip>();
				if(cac == null) {
					cac = m_Anim.gameObject.AddComponent<cChaseAudioClip>();
				}
				if(cac != null) {
					cac.m_ReferAudioObj = obj;
				}
				m_SeBody = m_Anim.gameObject;
			}
			StartCoroutine(StartAction());
		}
	}
	public Animator m_Anim;
	public cChaseEnemy029 m_Enemy;
	GameObject m_SeBody;

	/// <summary>
	/// Tracks whether Update has started the flap loop, so it is toggled only on a state change and
	/// not every frame.
	/// </summary>
	bool m_FlySe = false;
	bool m_CancelAttack = false;
	GameObject m_SearchLightObj = null;
	GameObject m_EyeLightObj = null;
	/// <summary>
	/// Live thunder from attack 2, cleared by ActionDead or by the checks when the race is closing.
	/// </summary>
	GameObject m_ThunderObj = null;
	GameObject m_DrainHitObj = null;
	Transform m_ControlTrans;
	Transform m_HipTrans;
	/// <summary>
	/// Plays the flap loop while layer 0 is in the run state and stops it on leaving. It then
	/// refreshes m_X and m_Z from the collision object, using the same conversion as Collision2DX
	/// and Collision2DZ.
	/// </summary>
	void Update () {
		if(m_Anim != null) {
			// FlySeCheck
			if(m_Anim.GetCurrentAnimatorStateInfo(0).IsName(SINFO_RUN)) {
				if(!m_FlySe) {
					PlayAudio(SE_FLY_LOOP);
					m_FlySe = true;
				}
			} else {
				if(m_FlySe) {
					StopAudio(SE_FLY_LOOP);
					m_FlySe = false;
				}
			}
		}

		if(m_MakeMap == null) {
			return;
		}
		
		Vector3 pos = m_Enemy.Collision2D.transform.position;
		
		m_X = pos.x /m_ScaleX;
		m_Z = pos.y /m_ScaleZ;
	}
	/// <summary>
	/// Does nothing when m_SeBody or its cChaseAudioClip is missing. targetObj is passed through
	/// unchanged.
	/// </summary>
	public void PlayAudio(string str, GameObject targetObj = null)
	{
		if(m_SeBody != null) {
			cChaseAudioClip aud = m_SeBody.GetComponent<cChaseAudioClip>();
			if(aud != null) {
				aud.PlayAudioTarget(str, targetObj);
			}
		}
	}
	/// <summary>
	/// Uses the same cChaseAudioClip on m_SeBody that PlayAudio uses.
	/// </summary>
	public void StopAudio(string str)
	{
		if(m_SeBody != null) {
			cChaseAudioClip aud = m_SeBody.GetComponent<cChaseAudioClip>();
			aud.StopAudio(str);
		}
	}
	/// <summary>
	/// Only plays the damage animation while the run state is active. In any other state, such as
	/// an attack, it plays the cry sound instead, so the animation is not interrupted.
	/// </summary>
	public void Damage()
	{
		if(m_Anim.GetCurrentAnimatorStateInfo(0).IsName(SINFO_RUN)) {
			m_Anim.SetTrigger(STATE_DAMAGE);
		} else {
			PlayAudio(SE_CRY);
		}
	}
}
