/*
 * Drives one chase-stage boss made of a rider and a bike: it loads shared effect prefabs, wires
 * both animators and the sound object in Start, and runs five attack coroutines (A to E) plus a
 * death sequence. Each attack reads its tuning from stage parameters, waits via ActionWaitZ, turns
 * off 2D collision and the child cPlayerBehaviour components, and moves or tracks the player frame
 * by frame. It spawns bullets and hit objects, and ends by restoring collision and handing control
 * back with ACTION_RANDOM. Most attacks share m_DistanceMin: it is reset to a large value, zeroed
 * on a hit or shrunk to the closest miss, then judged into incNiceDodgeCount. ExecDamage feeds the
 * HP bar, picks damage or death animations, and starts the dead action on zero HP.
 */
using System;
using System.Collections;
using Rebirth1;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;
using UnityEngine;

/// <summary>
/// The boss behaviour for this stage. The animator trigger names, sound names and timings are
/// public fields whose initial values act as defaults; the attack methods overwrite many timings
/// from stage parameters each time an attack starts.
/// </summary>
public class cBoss057Behaviour : cBossBehaviour
{
	/// <summary>
	/// Exposes m_DistanceMin, the closest-miss tracker shared by all attacks. It is readable and
	/// writable from outside, so after ATK_A_JUDGE_TIME ActionTypeAtkA2 reads whatever value it
	/// holds then.
	/// </summary>
	public float DistanceMin
	{
		get
		{
			return this.m_DistanceMin;
		}
		set
		{
			this.m_DistanceMin = value;
		}
	}

	/// <summary>
	/// Sends the same trigger to the rider animator (m_Anim) and the bike animator (m_BikeAnim) so
	/// both play in step. Both are assigned in Start, so these helpers must not run before Start.
	/// </summary>
	private void SetAnimTrigger(string name)
	{
		this.m_Anim.SetTrigger(name);
		this.m_BikeAnim.SetTrigger(name);
	}

	private void SetAnimBool(string name, bool val)
	{
		this.m_Anim.SetBool(name, val);
		this.m_BikeAnim.SetBool(name, val);
	}

	private void SetAnimFloat(string name, float val)
	{
		this.m_Anim.SetFloat(name, val);
		this.m_BikeAnim.SetFloat(name, val);
	}

	/// <summary>
	/// ExecDamage1st returns the HP left and fills totalDamage, and the base call at the end
	/// receives that total rather than the raw damageValue. The HP bar is refreshed on every call,
	/// even for zero damage; sounds, animations and stopping only happen when damageValue is
	/// positive.
	/// </summary>
	public override void ExecDamage(long damageValue, int flag)
	{
		long totalDamage = 0L;
		long remainHp = this.ExecDamage1st(damageValue, ref totalDamage);
		// Slot 0 is skipped. For other slots, if the player's tapped enemy is this boss, the tap
		// is cleared and the enemy is untargeted, so a damaged boss loses the player's lock.
		if (this.m_Slot > 0 && this.m_MakeMap.ChasePlayer.TappedEnemy == this.m_MakeMap.ChaseBosses[this.m_Slot])
		{
			this.m_MakeMap.ChasePlayer.TappedEnemy = null;
			base.ChaseEnemy.Targeted = false;
		}
		this.m_MakeMap.raceView.SetEnemyHp(cBattleParam.instance.enemy.hp, cBattleParam.instance.enemy.hpMax);
		if (damageValue > 0L)
		{
			if (remainHp == 0L)
			{
				// A flag of 0 plays the sword hit sound; any other flag hits silently.
				if (flag == 0)
				{
					this.PlayAudio(this.SE_SWORD_HIT, null);
				}
				// The death animation side comes from the player's x: a player at or right of m_X
				// gets Death_Left, a player left of it gets Death_Right.
				this.SetAnimTrigger((!(this.m_MakeMap.GetPlayerX() < this.m_X)) ? this.STATE_DEATH_L : this.STATE_DEATH_R);
				// Every child cChaseCollision loses both lock-on flags and has its Collider
				// disabled, so the dying boss can be neither locked nor hit again.
				cChaseCollision[] componentsInChildren = base.GetComponentsInChildren<cChaseCollision>();
				foreach (cChaseCollision collision in componentsInChildren)
				{
					collision.m_LockOn = false;
					collision.m_LockOnNext = false;
					Collider collider = collision.gameObject.GetComponent<Collider>();
					if (collider)
					{
						collider.enabled = false;
					}
				}
				// m_LastZ is kept so ActionTypeDead can hold the body at this depth while it
				// fades.
				this.m_LastZ = this.m_Z;
				base.ChaseEnemy.Move2D.SetDirection(0f, 0f);
				this.m_NextAction = cBossBehaviour.eAction.ACTION_DEAD;
				this.ExecDead();
			}
			else
			{
				if (flag == 0)
				{
					this.PlayAudio(this.SE_SWORD_HIT, null);
				}
				// The damage animation bool is only set while the boss is in its move action;
				// during attacks only the stop and sound happen. The side rule is the same as for
				// death: player left of m_X sets Damage_Right.
				if (base.IsActionMove())
				{
					if (this.m_MakeMap.GetPlayerX() < this.m_X)
					{
						this.SetAnimBool(this.STATE_DAMAGE_R, true);
					}
					else
					{
						this.SetAnimBool(this.STATE_DAMAGE_L, true);
					}
				}
				base.ChaseEnemy.Move2D.SetDirection(0f, 0f);
			}
		}
		base.ExecDamage(totalDamage, flag);
	}

	/// <summary>
	/// Without a map nothing is loaded. The SE prefab is reloaded on every call, while the effect
	/// prefabs load only once until unload clears m_Loaded. The three bullet classes are preloaded
	/// every time.
	/// </summary>
	public override void preload()
	{
		if (this.m_MakeMap == null)
		{
			return;
		}
		// The SE prefab name comes from SE_NAME, so a per-instance SE_NAME decides which sound set
		// the shared static slot holds.
		cBoss057Behaviour.m_SeObjOrg = (cResources.Load("Assets/ABResources/Chase/Boss/SE/" + this.SE_NAME + ".prefab", typeof(GameObject)) as GameObject);
		if (!cBoss057Behaviour.m_Loaded)
		{
			cBoss057Behaviour.m_Bomb_Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_Bomb.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_MuzzleSmoke_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_MuzzleSmoke_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_AttackRange_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_AttackRange_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_MolotovCocktail_heap_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_MolotovCocktail_heap_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_MolotovCocktail_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_MolotovCocktail_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_NeedleGun_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_NeedleGun_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_NeedleGunSign_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_NeedleGunSign_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_RollingAttack_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_RollingAttack_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_RollingAttack_01Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_RollingAttack_01.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_Rush_ConfuMark_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_Rush_ConfuMark_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_FireBall_ShootOut_00Org = (cResources.Load("Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/Eff_Boss015_Type001_FireBall_ShootOut_00.prefab", typeof(GameObject)) as GameObject);
			cBoss057Behaviour.m_Loaded = true;
		}
		cChaseBullet0571.preload();
		cChaseBullet0572.preload();
		cChaseBullet0573.preload();
	}

	/// <summary>
	/// Clears every shared prefab slot and m_Loaded, so the next preload loads all effects again.
	/// It also unloads the three bullet classes.
	/// </summary>
	public static void unload()
	{
		cBoss057Behaviour.m_SeObjOrg = null;
		cBoss057Behaviour.m_Bomb_Org = null;
		cBoss057Behaviour.m_MuzzleSmoke_00Org = null;
		cBoss057Behaviour.m_AttackRange_00Org = null;
		cBoss057Behaviour.m_MolotovCocktail_heap_00Org = null;
		cBoss057Behaviour.m_MolotovCocktail_00Org = null;
		cBoss057Behaviour.m_NeedleGun_00Org = null;
		cBoss057Behaviour.m_NeedleGunSign_00Org = null;
		cBoss057Behaviour.m_RollingAttack_00Org = null;
		cBoss057Behaviour.m_RollingAttack_01Org = null;
		cBoss057Behaviour.m_Rush_ConfuMark_00Org = null;
		cBoss057Behaviour.m_FireBall_ShootOut_00Org = null;
		cBoss057Behaviour.m_Loaded = false;
		cChaseBullet0571.unload();
		cChaseBullet0572.unload();
		cChaseBullet0573.unload();
	}

	/// <summary>
	/// preload runs first so m_SeObjOrg is ready for the sound object created here. When there is
	/// no SE prefab, seObj stays null and each audio clip gets a null reference.
	/// </summary>
	public override void Start()
	{
		this.preload();
		this.m_XMax = 2f;
		this.m_XSpeed = 2f;
		this.m_ActionRunning = false;
		GameObject seObj = null;
		if (cBoss057Behaviour.m_SeObjOrg != null)
		{
			seObj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_SeObjOrg, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject);
			seObj.transform.parent = base.gameObject.transform.parent;
		}
		// Each child cPlayerBehaviour marked m_IsHuman provides the rider animator; any other
		// provides the bike animator. If several children share a kind, the last one found wins.
		// Every child also gets a cChaseAudioClip pointing at the shared SE object.
		cPlayerBehaviour[] componentsInChildren = base.gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach (cPlayerBehaviour beh in componentsInChildren)
		{
			GameObject childObj = beh.gameObject;
			if (beh.m_IsHuman)
			{
				this.m_Anim = childObj.GetComponent<Animator>();
			}
			else
			{
				this.m_BikeAnim = childObj.GetComponent<Animator>();
			}
			cChaseAudioClip audioClip = childObj.AddComponent<cChaseAudioClip>();
			if (audioClip != null)
			{
				audioClip.m_ReferAudioObj = seObj;
			}
		}
		this.m_BodyRadius = 0f;
		// base.Start runs after the animators are set but before m_ControlObject is fetched from
		// this slot's boss entry. m_ControlObject is the local frame every attack uses for muzzle,
		// player and effect positions.
		base.Start();
		if (this.m_MakeMap != null)
		{
			this.m_ControlObject = this.m_MakeMap.ChaseBosses[this.m_Slot].GetControlObject();
		}
		// The engine loop starts only when a sound prefab was found.
		if (cBoss057Behaviour.m_SeObjOrg != null)
		{
			this.PlayAudio(this.SE_ENGINE_LOOP, null);
		}
		this.IllSize = 1;
	}

	/// <summary>
	/// Shows the attack A action guide after the given delay. The tutorial flag passed along comes
	/// from the map.
	/// </summary>
	private IEnumerator ActionTypeAtkA1(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.m_MakeMap.raceView.playActionGuide(this.ATK_A_TUTORIAL_MARK, this.m_MakeMap.m_IsTutorial);
		yield break;
	}

	/// <summary>
	/// Second half of attack A, launched once the shell has been fired. ringSpeed scales both
	/// timings: with defaults 0.2 × 5 = 1.0, so the guide shows after 1/1 = 1 s and the judgment
	/// comes 2/1 = 2 s after the ring spawns. A higher ring speed shortens both.
	/// </summary>
	private IEnumerator ActionTypeAtkA2()
	{
		float ringSpeed = this.ATK_A_RING_SPEED0 * this.ATK_A_RING_SPEED;
		// The tracker is reset here; this method never lowers it, so the judgment uses whatever
		// value DistanceMin holds when the wait ends.
		this.m_DistanceMin = 10000000f;
		float sx = this.m_MakeMap.GetLaneSize();
		float sz = 0.3f;
		// Polls every frame until m_BombFlag is true. ActionTypeAtkA clears it before firing, and
		// m_BombX and m_BombZ give where the ring bullet starts.
		while (!this.m_BombFlag)
		{
			yield return 0;
		}
		this.SetAnimTrigger(this.STATE_LOOP_OFF);
		base.StartCoroutine(this.ActionTypeAtkA1(this.ATK_A_TUTORIAL / ringSpeed));
		cChaseBullet0572 bullet = new cChaseBullet0572(this.m_MakeMap.gameObject);
		if (bullet != null)
		{
			bullet.COLLISION_SCALE = this.ATK_A_COLLISION_SCALE;
			bullet.COLLISION_RADIUS = this.ATK_A_COLLISION_RADIUS;
			// If EntryDirect returns no object, the bullet is dropped and never added to the map's
			// bullet list.
			GameObject bulletObj = bullet.EntryDirect(this.m_MakeMap.gameObject.transform, this.m_BombX, 0f, this.m_BombZ, ringSpeed);
			if (bulletObj == null)
			{
				bullet = null;
			}
			else
			{
				this.m_MakeMap.AddBullets(bullet);
			}
		}
		yield return new WaitForSeconds(this.ATK_A_JUDGE_TIME / ringSpeed);
		// Judgment shared by all attacks: above ATK_A_COOL (3) counts as a wide dodge (false),
		// between 0 and 3 counts as a near dodge (true), and exactly 0 (a hit) adds nothing.
		if (this.m_DistanceMin > this.ATK_A_COOL)
		{
			this.m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (this.m_DistanceMin > 0f)
		{
			this.m_MakeMap.incNiceDodgeCount(true, false);
		}
		yield break;
	}

	/// <summary>
	/// Attack A fires a shell while holding a fixed lead over the player, then hands off to
	/// ActionTypeAtkA2 for the ring and the dodge judgment. BOSSVAR_001 sets the ring speed; 0 or
	/// less falls back to 5, then it is clamped to 0.1–20.
	/// </summary>
	protected override IEnumerator ActionTypeAtkA()
	{
		float val = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_001);
		if (val <= 0f)
		{
			val = 5f;
		}
		this.ATK_A_RING_SPEED = Mathf.Clamp(val, 0.1f, 20f);
		this.m_ActionRunning = true;
		this.m_Action = cBossBehaviour.eAction.ACTION_ATTACK_A;
		yield return base.StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
		base.SetNotCollision2D(true);
		// The child behaviours stay disabled for the whole attack and are turned back on near the
		// end; the same array is reused so exactly the same components are restored.
		cPlayerBehaviour[] behs = base.gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach (cPlayerBehaviour beh in behs)
		{
			beh.enabled = false;
		}
		// The firing x is a random value in ±ATK_A_BOMB_X (±2.3 lanes by default), reached by
		// moving to depth ATK_A_POS_Z.
		float tx = UnityEngine.Random.Range(-this.ATK_A_BOMB_X, this.ATK_A_BOMB_X);
		yield return base.StartCoroutine(base.ActionMoveXZ(tx, this.ATK_A_POS_Z, this.ATK_A_POS_Z_SPD));
		this.SetAnimTrigger(this.STATE_ATTACK01);
		this.m_BombFlag = false;
		float time = this.ATK_A_WAIT1;
		// During the wait, m_Z is recomputed every frame so the boss stays ATK_A_POS_Z ahead of
		// the player offset relative to the moving boss base z. The dead check runs each frame and
		// leaves the action as soon as death was signalled.
		while (time > 0f)
		{
			time -= Time.deltaTime;
			this.m_Z = this.m_MakeMap.GetPlayerOffset() + this.ATK_A_POS_Z - this.m_MakeMap.GetBossZ();
			base.ResetCollision2D();
			yield return base.StartCoroutine(base.ActionDeadCheck());
			if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		GameObject smoke = null;
		this.PlayAudio(this.SE_G_SHOT, null);
		cChaseBullet0571 bullet = new cChaseBullet0571(this.m_MakeMap.gameObject);
		if (bullet != null)
		{
			Vector3 muzzlePos = this.m_MuzzlePosObject.transform.position;
			// The muzzle's world position is converted into m_ControlObject's local frame, then
			// into map units: local x is divided by lane size and local z by the 0.3 z factor,
			// both added to the boss position.
			muzzlePos = this.m_ControlObject.transform.InverseTransformPoint(muzzlePos);
			float x = this.m_X + muzzlePos.x / this.m_MakeMap.GetLaneSize();
			float y = muzzlePos.y;
			float z = this.m_MakeMap.GetBossZ() + this.m_Z + muzzlePos.z / 0.3f;
			bullet.TOP_Y = this.ATK_A_BULLET_TOP_Y;
			bullet.LIFE_SPAN1 = this.ATK_A_BULLET_LIFE1;
			bullet.LIFE_SPAN2 = this.ATK_A_BULLET_LIFE2;
			bullet.BULLET_SPEED = this.ATK_A_BOMB_SPEED;
			// The shell lands at the launch x and a random depth ATK_A_BOMB_Z1–Z2 (20–25 by
			// default) ahead of the boss base z.
			float tz = UnityEngine.Random.Range(this.ATK_A_BOMB_Z1, this.ATK_A_BOMB_Z2);
			GameObject obj = bullet.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, x, this.m_MakeMap.GetBossZ() + tz);
			this.m_MakeMap.AddBullets(bullet);
			smoke = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_MuzzleSmoke_00Org, this.m_MuzzlePosObject.transform.position, this.m_MuzzlePosObject.transform.rotation) as GameObject);
			smoke.transform.parent = this.m_ControlObject.transform;
		}
		// Started without waiting, so the ring and judgment run alongside the second hold below.
		base.StartCoroutine(this.ActionTypeAtkA2());
		float curTime = 0f;
		time = this.ATK_A_WAIT2;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			this.m_Z = this.m_MakeMap.GetPlayerOffset() + this.ATK_A_POS_Z - this.m_MakeMap.GetBossZ();
			base.ResetCollision2D();
			yield return base.StartCoroutine(base.ActionDeadCheck());
			if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// The muzzle smoke is only created when a bullet was made, so it is checked before being
		// destroyed.
		if (smoke != null)
		{
			UnityEngine.Object.Destroy(smoke);
			smoke = null;
		}
		foreach (cPlayerBehaviour beh in behs)
		{
			beh.enabled = true;
		}
		// One frame passes between re-enabling the child behaviours and restoring 2D collision.
		yield return 0;
		base.SetNotCollision2D(false);
		// Control goes back to random choice only if nothing queued a different action while this
		// one ran.
		if (this.m_NextAction == this.m_Action)
		{
			this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		this.m_ActionRunning = false;
		yield break;
	}

	/// <summary>
	/// Shows the heap effect at ATK_B_HEAP_POS on the control object for ATK_B_WAIT2 seconds, then
	/// stops it and destroys it after ATK_B_FADE.
	/// </summary>
	private IEnumerator ActionTypeAtkB1()
	{
		GameObject obj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_MolotovCocktail_heap_00Org, this.m_ControlObject.transform.position, this.m_ControlObject.transform.rotation) as GameObject);
		obj.transform.parent = this.m_ControlObject.transform;
		obj.transform.localPosition = this.ATK_B_HEAP_POS;
		yield return new WaitForSeconds(this.ATK_B_WAIT2);
		Eff_EnemyEffFade heapFade = obj.GetComponentInChildren<Eff_EnemyEffFade>();
		if (heapFade != null)
		{
			heapFade.m_EffStop = true;
		}
		yield return new WaitForSeconds(this.ATK_B_FADE);
		UnityEngine.Object.Destroy(obj);
		yield break;
	}

	/// <summary>
	/// Builds the cone telegraph for attack B and stores m_TanSita, the tangent of half the cone
	/// angle, which ActionTypeAtkB3 later uses for its hit test. Attack B starts this coroutine
	/// before B3, so the value is always ready in time. Degrees become radians via the pi/180
	/// constant. With defaults (70°, length 20): tan 35° ≈ 0.700, width 2 × 20 × 0.700 ≈ 28.0.
	/// </summary>
	private IEnumerator ActionTypeAtkB2()
	{
		GameObject obj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_AttackRange_00Org, this.m_ControlObject.transform.position, this.m_ControlObject.transform.rotation) as GameObject);
		obj.transform.parent = this.m_ControlObject.transform;
		Transform AttackRangeChild = obj.transform.GetChild(0);
		if (AttackRangeChild != null)
		{
			this.m_TanSita = Mathf.Tan(this.ATK_B_RANGE_ANG * 0.5f * 0.017453292f);
			float x = 2f * this.ATK_B_RANGE_LEN * this.m_TanSita;
			AttackRangeChild.localScale = new Vector3(x, 1f, this.ATK_B_RANGE_LEN);
			Animator[] atorArray = obj.GetComponentsInChildren<Animator>();
			// Setting every animator's speed to 1/ATK_B_WAIT2 makes a one-second clip span the
			// whole telegraph (4 s gives speed 0.25). WAIT2 is clamped to at least 0.01, so the
			// division cannot be by zero.
			float spd = 1f / this.ATK_B_WAIT2;
			foreach (Animator anim in atorArray)
			{
				anim.speed = spd;
			}
		}
		yield return new WaitForSeconds(this.ATK_B_WAIT2 + this.ATK_B_FADE);
		UnityEngine.Object.Destroy(obj);
		yield break;
	}

	/// <summary>
	/// The damaging phase of attack B: it sizes the fire effect, checks each frame whether the
	/// player is inside the cone, spawns a bomb on hits, and judges the dodge after the effect
	/// fades.
	/// </summary>
	private IEnumerator ActionTypeAtkB3()
	{
		GameObject obj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_MolotovCocktail_00Org, this.m_ControlObject.transform.position, this.m_ControlObject.transform.rotation) as GameObject);
		obj.transform.parent = this.m_ControlObject.transform;
		Eff_MolotovCocktailControl mcc = obj.GetComponentInChildren<Eff_MolotovCocktailControl>();
		if (mcc != null)
		{
			mcc.m_angle = this.ATK_B_RANGE_ANG;
			// The effect's life is ATK_B_RANGE_LEN0 × ATK_B_RANGE_LEN, 0.2 × 20 = 4 with defaults.
			mcc.m_pLife = this.ATK_B_RANGE_LEN0 * this.ATK_B_RANGE_LEN;
		}
		this.PlayAudio(this.SE_L_SHOT_LOOP, null);
		this.m_DistanceMin = 10000000f;
		float time = this.ATK_B_ATTACK_TIME;
		float bombInterval = 0f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			// bombInterval counts down to exactly 0 and is clamped there, because a new bomb is
			// only allowed when it equals 0.
			if (bombInterval > 0f)
			{
				bombInterval -= Time.deltaTime;
				if (bombInterval < 0f)
				{
					bombInterval = 0f;
				}
			}
			Transform playerTransform = this.m_MakeMap.GetPlayer().transform;
			Vector3 p = playerTransform.position;
			Vector3 localPos = this.m_ControlObject.transform.InverseTransformPoint(p);
			// The cone points along the control object's negative local x. The player counts only
			// between 0.01 and ATK_B_RANGE_LEN in front; anywhere else the tracker is left
			// unchanged.
			if (localPos.x < -0.01f && localPos.x > -this.ATK_B_RANGE_LEN)
			{
				// t2 is the tangent of the player's angle off the cone axis, and a negative diff
				// means the player is inside. Example with 70°: player at x = -10, z = 5 gives t2
				// = 0.5, diff ≈ -0.2, a hit. At z = 8, t2 = 0.8 and diff ≈ 0.1, a near miss under
				// ATK_B_COOL.
				float t2 = Mathf.Abs(localPos.z) / -localPos.x;
				float diff = t2 - this.m_TanSita;
				if (diff < 0f)
				{
					// A bomb needs the loaded prefab, a player who is not invincible, and an
					// elapsed hit interval. It is parented to the player and carries the attack
					// kind and an integer deceleration read from stage parameters.
					if (cBoss057Behaviour.m_Bomb_Org != null && !this.m_MakeMap.PlayerInvincible && bombInterval == 0f)
					{
						GameObject bomb = UnityEngine.Object.Instantiate(cBoss057Behaviour.m_Bomb_Org, playerTransform.position, playerTransform.rotation) as GameObject;
						bomb.name = "bomb";
						bomb.transform.parent = playerTransform;
						cChaseAttackInfo attackInfo = bomb.AddComponent<cChaseAttackInfo>();
						attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
						attackInfo.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
						// A hit pins the tracker at 0 and starts a ATK_B_HIT_INTERVAL gap. Misses
						// can no longer lower it, so the judgment below adds nothing.
						this.m_DistanceMin = 0f;
						bombInterval = this.ATK_B_HIT_INTERVAL;
					}
				}
				else if (this.m_DistanceMin > diff)
				{
					this.m_DistanceMin = diff;
				}
			}
			yield return 0;
		}
		this.StopAudio(this.SE_L_SHOT_LOOP);
		Eff_EnemyEffFade heapFade = obj.GetComponentInChildren<Eff_EnemyEffFade>();
		if (heapFade != null)
		{
			heapFade.m_EffStop = true;
		}
		// Attack B judges only after the fade wait and the destroy.
		yield return new WaitForSeconds(this.ATK_B_FADE);
		UnityEngine.Object.Destroy(obj);
		if (this.m_DistanceMin > this.ATK_B_COOL)
		{
			this.m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (this.m_DistanceMin > 0f)
		{
			this.m_MakeMap.incNiceDodgeCount(true, false);
		}
		yield break;
	}

	/// <summary>
	/// Makes the boss follow the player's depth for waitTime seconds. Both depths are taken
	/// relative to the player offset captured at the start, and cMakeMap.ApproximateValue updates
	/// pz toward pz2 with step addZ. The result is then turned back into the boss's m_Z.
	/// </summary>
	private IEnumerator ActionTypeAtkB4(float waitTime, float moveSpeed)
	{
		float time = waitTime;
		float playerOffset = this.m_MakeMap.GetPlayerOffset();
		float addZ = this.ATK_B_Z_SPEED0 * moveSpeed;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			float pz2 = this.m_MakeMap.GetPlayerZ() - playerOffset;
			float pz = this.m_Z - playerOffset + this.m_MakeMap.GetBossZ();
			cMakeMap.ApproximateValue(ref pz, pz2, addZ);
			this.m_Z = playerOffset + pz - this.m_MakeMap.GetBossZ();
			base.ResetCollision2D();
			yield return 0;
		}
		yield break;
	}

	private IEnumerator ActionTypeAtkB5(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.m_MakeMap.raceView.playActionGuide(this.ATK_B_TUTORIAL_MARK, this.m_MakeMap.m_IsTutorial);
		yield break;
	}

	/// <summary>
	/// Attack B reads seven stage parameters. Only the first decides the fallback: if BOSSVAR_002
	/// is 0 or less, all seven take their defaults even if the others were set. Each value is then
	/// clamped.
	/// </summary>
	protected override IEnumerator ActionTypeAtkB()
	{
		float val = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_002);
		float val2 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_003);
		float val3 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_004);
		float val4 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_005);
		float val5 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_006);
		float val6 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_007);
		float val7 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_008);
		if (val <= 0f)
		{
			val = 7f;
			val2 = 3f;
			val3 = 4f;
			val4 = 20f;
			val5 = 70f;
			val6 = 3f;
			val7 = 2f;
		}
		this.ATK_B_Z_SPEED1 = Mathf.Clamp(val, 0.1f, 20f);
		this.ATK_B_Z_SPEED2 = Mathf.Clamp(val2, 0.1f, 20f);
		this.ATK_B_WAIT2 = Mathf.Clamp(val3, 0.01f, 10f);
		this.ATK_B_RANGE_LEN = Mathf.Clamp(val4, 0.1f, 50f);
		this.ATK_B_RANGE_ANG = Mathf.Clamp(val5, 0.1f, 160f);
		this.ATK_B_ATTACK_TIME = Mathf.Clamp(val6, 0.01f, 10f);
		this.ATK_B_WAIT3 = Mathf.Clamp(val7, 0.01f, 10f);
		this.m_ActionRunning = true;
		this.m_Action = cBossBehaviour.eAction.ACTION_ATTACK_B;
		yield return base.StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
		base.SetNotCollision2D(true);
		cPlayerBehaviour[] behs = base.gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach (cPlayerBehaviour beh in behs)
		{
			beh.enabled = false;
		}
		// zorg is the boss's current depth relative to the player offset, so the move changes x to
		// ATK_B_POS_X while keeping its depth.
		float zorg = this.m_Z - this.m_MakeMap.GetPlayerOffset() + this.m_MakeMap.GetBossZ();
		yield return base.StartCoroutine(base.ActionMoveXZ(this.ATK_B_POS_X, zorg, this.ATK_B_POS_Z_SPD));
		this.SetAnimTrigger(this.STATE_ATTACK02);
		// Order of phases: follow for WAIT1; start heap and cone telegraph; follow for WAIT2, the
		// telegraph's length; launch the fire and the guide; follow more slowly for ATTACK_TIME,
		// which matches B3's hit window; rest for WAIT3; then restore.
		yield return base.StartCoroutine(this.ActionTypeAtkB4(this.ATK_B_WAIT1, this.ATK_B_Z_SPEED1));
		base.StartCoroutine(this.ActionTypeAtkB1());
		base.StartCoroutine(this.ActionTypeAtkB2());
		yield return base.StartCoroutine(this.ActionTypeAtkB4(this.ATK_B_WAIT2, this.ATK_B_Z_SPEED1));
		this.SetAnimTrigger(this.STATE_LOOP_OFF);
		base.StartCoroutine(this.ActionTypeAtkB3());
		base.StartCoroutine(this.ActionTypeAtkB5(this.ATK_B_TUTORIAL));
		yield return base.StartCoroutine(this.ActionTypeAtkB4(this.ATK_B_ATTACK_TIME, this.ATK_B_Z_SPEED2));
		this.SetAnimTrigger(this.STATE_LOOP_OFF);
		yield return new WaitForSeconds(this.ATK_B_WAIT3);
		foreach (cPlayerBehaviour beh in behs)
		{
			beh.enabled = true;
		}
		yield return 0;
		base.SetNotCollision2D(false);
		if (this.m_NextAction == this.m_Action)
		{
			this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		this.m_ActionRunning = false;
		yield break;
	}

	/// <summary>
	/// The needle gun warning appears after ATK_C_WAIT1 and lasts ATK_C_WAIT2, ending exactly when
	/// ActionTypeAtkC2 starts firing. It is destroyed after ATK_C_FADE.
	/// </summary>
	private IEnumerator ActionTypeAtkC1()
	{
		yield return new WaitForSeconds(this.ATK_C_WAIT1);
		GameObject obj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_NeedleGunSign_00Org, this.m_ControlObject.transform.position, this.m_ControlObject.transform.rotation) as GameObject);
		obj.transform.parent = this.m_ControlObject.transform;
		yield return new WaitForSeconds(this.ATK_C_WAIT2);
		Eff_EnemyEffFade heapFade = obj.GetComponentInChildren<Eff_EnemyEffFade>();
		if (heapFade != null)
		{
			heapFade.m_EffStop = true;
		}
		yield return new WaitForSeconds(this.ATK_C_FADE);
		UnityEngine.Object.Destroy(obj);
		yield break;
	}

	/// <summary>
	/// The firing phase of attack C. It starts after the warning, lasts ATK_C_ATTACK_TIME, and hits
	/// whenever the player's sideways distance from the control object is under ATK_C_HIT_RANGE.
	/// </summary>
	private IEnumerator ActionTypeAtkC2()
	{
		yield return new WaitForSeconds(this.ATK_C_WAIT1 + this.ATK_C_WAIT2);
		this.m_DistanceMin = 10000000f;
		GameObject obj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_NeedleGun_00Org, this.m_ControlObject.transform.position, this.m_ControlObject.transform.rotation) as GameObject);
		obj.transform.parent = this.m_ControlObject.transform;
		this.PlayAudio(this.SE_N_SHOT_LOOP, null);
		float time = this.ATK_C_ATTACK_TIME;
		float bombInterval = 0f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			if (bombInterval > 0f)
			{
				bombInterval -= Time.deltaTime;
				if (bombInterval < 0f)
				{
					bombInterval = 0f;
				}
			}
			Transform playerTransform = this.m_MakeMap.GetPlayer().transform;
			Vector3 p = playerTransform.position;
			Vector3 localPos = this.m_ControlObject.transform.InverseTransformPoint(p);
			// Only the local x offset counts, so depth does not affect hits; it is the same axis
			// ActionTypeAtkC3 steers the boss along.
			float diff = Mathf.Abs(localPos.x);
			if (diff < this.ATK_C_HIT_RANGE)
			{
				if (cBoss057Behaviour.m_Bomb_Org != null && !this.m_MakeMap.PlayerInvincible && bombInterval == 0f)
				{
					GameObject bomb = UnityEngine.Object.Instantiate(cBoss057Behaviour.m_Bomb_Org, playerTransform.position, playerTransform.rotation) as GameObject;
					bomb.name = "bomb";
					bomb.transform.parent = playerTransform;
					cChaseAttackInfo attackInfo = bomb.AddComponent<cChaseAttackInfo>();
					attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_C;
					attackInfo.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_C);
					this.m_DistanceMin = 0f;
					bombInterval = this.ATK_C_HIT_INTERVAL;
				}
			}
			else if (this.m_DistanceMin > diff)
			{
				this.m_DistanceMin = diff;
			}
			yield return 0;
		}
		this.StopAudio(this.SE_N_SHOT_LOOP);
		Eff_EnemyEffFade heapFade = obj.GetComponentInChildren<Eff_EnemyEffFade>();
		if (heapFade != null)
		{
			heapFade.m_EffStop = true;
		}
		// The wide-dodge bound is HIT_RANGE + COOL, 1.2 with defaults, because misses are measured
		// from the gun line, not from the edge of the hit zone. A closest miss of 1.1 counts as
		// near; 1.5 counts as wide. This attack judges before its fade wait.
		if (this.m_DistanceMin > this.ATK_C_HIT_RANGE + this.ATK_C_COOL)
		{
			this.m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (this.m_DistanceMin > 0f)
		{
			this.m_MakeMap.incNiceDodgeCount(true, false);
		}
		yield return new WaitForSeconds(this.ATK_C_FADE);
		UnityEngine.Object.Destroy(obj);
		yield break;
	}

	/// <summary>
	/// Steers m_X toward the player's x for waitTime seconds with step ATK_C_X_SPEED0 × moveSpeed,
	/// and feeds the animator a lean value. dir is the per-frame x change times ATK_C_DIR_SCALE,
	/// clamped to ±1. timeScale fades it out over the last ATK_C_DIR_FADETIME seconds: with 0.25 s
	/// left of a 0.5 s fade, the lean is halved.
	/// </summary>
	private IEnumerator ActionTypeAtkC3(float waitTime, float moveSpeed)
	{
		float time = waitTime;
		float addX = this.ATK_C_X_SPEED0 * moveSpeed;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			float x = this.m_X;
			cMakeMap.ApproximateValue(ref x, this.m_MakeMap.GetPlayerX(), addX);
			float timeScale = 1f;
			if (this.ATK_C_DIR_FADETIME > 0f)
			{
				timeScale = Mathf.Clamp(time, 0f, this.ATK_C_DIR_FADETIME) / this.ATK_C_DIR_FADETIME;
			}
			else
			{
				// With a fade time of 0 or less, the lean stays full until the final frame, where
				// it drops to 0.
				timeScale = ((time <= 0f) ? 0f : 1f);
			}
			float dir = Mathf.Clamp((x - this.m_X) * this.ATK_C_DIR_SCALE, -1f, 1f);
			this.SetAnimFloat(this.STATE_DIRECTION, dir * timeScale);
			this.m_X = x;
			base.ResetCollision2D();
			yield return 0;
		}
		yield break;
	}

	private IEnumerator ActionTypeAtkC4(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.m_MakeMap.raceView.playActionGuide(this.ATK_C_TUTORIAL_MARK, this.m_MakeMap.m_IsTutorial);
		yield break;
	}

	/// <summary>
	/// As in attack B, BOSSVAR_009 alone decides whether all five values fall back to their
	/// defaults.
	/// </summary>
	protected override IEnumerator ActionTypeAtkC()
	{
		float val = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_009);
		float val2 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_010);
		float val3 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_011);
		float val4 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_012);
		float val5 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_013);
		if (val <= 0f)
		{
			val = 7f;
			val2 = 3f;
			val3 = 4f;
			val4 = 3f;
			val5 = 2f;
		}
		this.ATK_C_X_SPEED1 = Mathf.Clamp(val, 0.1f, 20f);
		this.ATK_C_X_SPEED2 = Mathf.Clamp(val2, 0.1f, 20f);
		this.ATK_C_WAIT2 = Mathf.Clamp(val3, 0.01f, 10f);
		this.ATK_C_ATTACK_TIME = Mathf.Clamp(val4, 0.01f, 10f);
		this.ATK_C_WAIT3 = Mathf.Clamp(val5, 0.01f, 10f);
		this.m_ActionRunning = true;
		this.m_Action = cBossBehaviour.eAction.ACTION_ATTACK_C;
		yield return base.StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
		base.SetNotCollision2D(true);
		cPlayerBehaviour[] behs = base.gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach (cPlayerBehaviour beh in behs)
		{
			beh.enabled = false;
		}
		yield return base.StartCoroutine(base.ActionMoveZ(this.ATK_C_POS_Z1, this.ATK_C_POS_Z1_SPD));
		this.SetAnimTrigger(this.STATE_ATTACK03);
		// The warning, the firing and the guide are timed from this moment. The boss tracks fast
		// (SPEED1) through WAIT1 + WAIT2 while the warning shows, then slowly (SPEED2) for
		// ATTACK_TIME while C2 fires.
		base.StartCoroutine(this.ActionTypeAtkC1());
		base.StartCoroutine(this.ActionTypeAtkC2());
		base.StartCoroutine(this.ActionTypeAtkC4(this.ATK_C_WAIT1 + this.ATK_C_WAIT2 + this.ATK_C_TUTORIAL));
		yield return base.StartCoroutine(this.ActionTypeAtkC3(this.ATK_C_WAIT1 + this.ATK_C_WAIT2, this.ATK_C_X_SPEED1));
		this.SetAnimTrigger(this.STATE_LOOP_OFF);
		yield return base.StartCoroutine(this.ActionTypeAtkC3(this.ATK_C_ATTACK_TIME, this.ATK_C_X_SPEED2));
		this.SetAnimTrigger(this.STATE_LOOP_OFF);
		yield return new WaitForSeconds(this.ATK_C_WAIT3);
		foreach (cPlayerBehaviour beh in behs)
		{
			beh.enabled = true;
		}
		yield return 0;
		base.SetNotCollision2D(false);
		if (this.m_NextAction == this.m_Action)
		{
			this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		this.m_ActionRunning = false;
		yield break;
	}

	/// <summary>
	/// The stun after a wall crash in attack D. It plays the spin, waits ATK_D_PIYO_WAIT0, then
	/// shows the confusion mark and sets the map boss's m_Unconscious for waitTime. Because the
	/// caller waits only waitTime, this coroutine ends PIYO_WAIT0 (0.2 s) after the action itself.
	/// </summary>
	private IEnumerator ActionTypeAtkD1(float waitTime)
	{
		this.SetAnimTrigger(this.STATE_DAMAGE_SPIN);
		yield return new WaitForSeconds(this.ATK_D_PIYO_WAIT0);
		GameObject obj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_Rush_ConfuMark_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject);
		obj.transform.parent = base.gameObject.transform;
		this.PlayAudio(this.SE_CRASH, null);
		this.PlayAudio(this.SE_STUN_LOOP, null);
		this.m_MakeMap.GetBoss().m_Unconscious = true;
		yield return new WaitForSeconds(waitTime);
		UnityEngine.Object.Destroy(obj);
		obj = null;
		this.StopAudio(this.SE_STUN_LOOP);
		this.m_MakeMap.GetBoss().m_Unconscious = false;
		this.SetAnimTrigger(this.STATE_SPIN_OFF);
		yield break;
	}

	/// <summary>
	/// Fires timed events for attack D when the clock crosses each mark between this frame and the
	/// next, so each fires once even with uneven frame times. A mark at or below 0 never fires
	/// because curTime starts at 0. With defaults: effect 1 at 0.8 s, Loop_Off at 1.0 s, guide at
	/// 2.0 s, and the damaging object at 2.4 s, which falls after ATK_D_WAIT1 (2.2) and so during
	/// the dash.
	/// </summary>
	private void CheckAtkD(ref float curTime, float deltaTime)
	{
		float nextTime = curTime + deltaTime;
		if (curTime < this.ATK_D_MO_TIME && nextTime >= this.ATK_D_MO_TIME)
		{
			this.SetAnimTrigger(this.STATE_LOOP_OFF);
		}
		if (curTime < this.ATK_D_EF1_TIME && nextTime >= this.ATK_D_EF1_TIME)
		{
			this.m_RollingAttack1Obj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_RollingAttack_01Org, this.m_MuzzlePosObject.transform.position, this.m_MuzzlePosObject.transform.rotation) as GameObject);
			this.m_RollingAttack1Obj.transform.parent = this.m_MuzzlePosObject.transform;
		}
		if (curTime < this.ATK_D_EF_TIME && nextTime >= this.ATK_D_EF_TIME)
		{
			// The rolling attack object carries the hit info; m_RollingAttackObj and
			// m_RollingAttack1Obj are kept so the dash can turn them off and the end of the action
			// can destroy them.
			this.m_RollingAttackObj = (UnityEngine.Object.Instantiate(cBoss057Behaviour.m_RollingAttack_00Org, base.gameObject.transform.position, base.gameObject.transform.rotation) as GameObject);
			this.m_RollingAttackObj.transform.parent = base.gameObject.transform;
			cChaseAttackInfo attackInfo = this.m_RollingAttackObj.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_D;
			attackInfo.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_D);
		}
		if (curTime < this.ATK_D_TUTORIAL && nextTime >= this.ATK_D_TUTORIAL)
		{
			this.m_MakeMap.raceView.playActionGuide(this.ATK_D_TUTORIAL_MARK, this.m_MakeMap.m_IsTutorial);
		}
		curTime = nextTime;
	}

	/// <summary>
	/// Attack D winds up in place, then dashes toward where the player was, clipped against side
	/// walls and a rear depth wall. A side-wall clip ends in a stun unless the player was hit.
	/// BOSSVAR_014 decides whether both values fall back to their defaults.
	/// </summary>
	protected override IEnumerator ActionTypeAtkD()
	{
		float val = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_014);
		float val2 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_015);
		if (val <= 0f)
		{
			val = 10f;
			val2 = 3f;
		}
		this.ATK_D_SPEED = Mathf.Clamp(val, 0.1f, 10f);
		this.ATK_D_PIYO_WAIT = Mathf.Clamp(val2, 0.01f, 10f);
		this.m_ActionRunning = true;
		this.m_Action = cBossBehaviour.eAction.ACTION_ATTACK_D;
		yield return base.StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
		base.SetNotCollision2D(true);
		this.SetAnimTrigger(this.STATE_ATTACK04);
		float curTime = 0f;
		float time = this.ATK_D_WAIT1;
		float x = this.m_X;
		float z = this.m_Z;
		// The windup pins m_X and m_Z to the values captured before the loop while CheckAtkD
		// advances the timed events.
		while (time > 0f)
		{
			time -= Time.deltaTime;
			this.m_X = x;
			this.m_Z = z;
			this.CheckAtkD(ref curTime, Time.deltaTime);
			base.ResetCollision2D();
			yield return base.StartCoroutine(base.ActionDeadCheck());
			if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		time = this.ATK_D_WAIT2;
		float sx = this.m_MakeMap.GetLaneSize();
		float sz = 0.3f;
		// Walls and positions are converted to world scale with lane size for x and 0.3 for z. The
		// player's depth is clamped to at most 10 past the player offset before scaling, and the
		// dash runs ATK_D_LENGTH along the normalized boss-to-player direction stored in vt's x
		// and y. If both points coincide, the direction is zero and the boss stays put.
		float wallX = this.ATK_D_LIMIT_X * sx;
		float wallZ = this.ATK_D_LIMIT_Z2 * sz;
		float px = this.m_MakeMap.GetPlayerX() * sx;
		float pz = Mathf.Clamp(this.m_MakeMap.GetPlayerZ(), this.m_MakeMap.GetPlayerOffset(), this.m_MakeMap.GetPlayerOffset() + 10f) * sz;
		float bx = this.m_X * sx;
		float bz = (this.m_Z + this.m_MakeMap.GetBossZ()) * sz;
		Vector3 vt = new Vector3(px - bx, pz - bz, 0f);
		vt.Normalize();
		float tx = bx + vt.x * this.ATK_D_LENGTH;
		float tz = bz + vt.y * this.ATK_D_LENGTH;
		bool clip = false;
		bool clipZ = false;
		// The rear wall is checked first. If the dash would end behind wallZ and the crossing lies
		// between the side walls, the dash is cut there (clipZ). Example: bz = 12, straight back
		// (vt.y = -1): wallZ = 6, k = 0.15, the dash stops at z = 6.
		if (Mathf.Abs(vt.y) > 0.01f && tz < wallZ)
		{
			float k = (-bz + wallZ) / (vt.y * this.ATK_D_LENGTH);
			float _tx = bx + vt.x * this.ATK_D_LENGTH * k;
			if (_tx > -wallX && _tx < wallX)
			{
				tz = wallZ;
				tx = _tx;
				clipZ = true;
			}
		}
		// Side-wall clipping applies only when the rear wall did not clip. Example with wallX = 6,
		// vt = (0.6, 0.8), bx = 0: tx would be 24, so k3 = 0.25 and the dash ends at x = 6 with z
		// raised by 8.
		if (Mathf.Abs(vt.x) > 0.01f && !clipZ)
		{
			if (tx < -wallX)
			{
				float k2 = (-bx - wallX) / (vt.x * this.ATK_D_LENGTH);
				tx = -wallX;
				tz = bz + vt.y * this.ATK_D_LENGTH * k2;
				clip = true;
			}
			else if (tx > wallX)
			{
				float k3 = (-bx + wallX) / (vt.x * this.ATK_D_LENGTH);
				tx = wallX;
				tz = bz + vt.y * this.ATK_D_LENGTH * k3;
				clip = true;
			}
		}
		// A clipped dash keeps the full dash speed by scaling the duration by the shortened
		// length: in the side example d = 10, r = 0.25, and 3.5 s becomes 0.875 s. The result is
		// then raised to at least ATK_D_MIN_TIME.
		if (clip || clipZ)
		{
			float dx = tx - bx;
			float dz = tz - bz;
			float d = Mathf.Sqrt(dx * dx + dz * dz);
			float r = d / this.ATK_D_LENGTH;
			time *= r;
		}
		this.m_DistanceMin = 10000000f;
		time = Mathf.Max(time, this.ATK_D_MIN_TIME);
		float timeMax = time;
		x = this.m_X;
		z = this.m_Z;
		// A side-wall crash eases out; a free run or a rear-wall stop eases in.
		cChaseInterpolate.Function ease = cChaseInterpolate.Ease((!clip) ? cChaseInterpolate.EaseType.EaseInQuad : cChaseInterpolate.EaseType.EaseOutQuad);
		bool ColliderOk = true;
		bool SemiAuto = false;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			float rate = Mathf.Clamp01((timeMax - time) / timeMax);
			float _bx = ease(bx, tx - bx, rate, 1f);
			float _bz = ease(bz, tz - bz, rate, 1f);
			this.m_X = _bx / sx;
			this.m_Z = _bz / sz - this.m_MakeMap.GetBossZ();
			base.ResetCollision2D();
			float px2 = this.m_MakeMap.GetPlayerX() * sx;
			float py = this.m_MakeMap.GetPlayerY();
			float pz2 = this.m_MakeMap.GetPlayerZ() * sz;
			Vector3 _vt = new Vector3(px2 - _bx, 0f, pz2 - _bz);
			float diff = _vt.magnitude;
			// A jump with semi-auto input resets the tracker to the large value and stops tracking
			// for the rest of the dash, so the dash is judged as a wide dodge. A damage camera or
			// barrier wait forces 0, which counts as a hit.
			if (this.m_MakeMap.IsJumping() && this.m_MakeMap.InputSemiAuto)
			{
				this.m_DistanceMin = 10000000f;
				SemiAuto = true;
			}
			if (this.m_MakeMap.DamageCameraCount > 0f || this.m_MakeMap.BarrierWaitCount > 0f)
			{
				this.m_DistanceMin = 0f;
			}
			// A jump within ATK_D_RADIUS of the boss disables the rolling attack's colliders and
			// stops both effects once. ColliderOk then blocks further distance tracking.
			if (ColliderOk && this.m_RollingAttackObj != null && this.m_MakeMap.IsJumping() && diff < this.ATK_D_RADIUS)
			{
				Collider[] colliders = this.m_RollingAttackObj.GetComponentsInChildren<Collider>();
				foreach (Collider collider in colliders)
				{
					collider.enabled = false;
				}
				Eff_EnemyEffFade effFade = this.m_RollingAttackObj.GetComponentInChildren<Eff_EnemyEffFade>();
				if (effFade != null)
				{
					effFade.m_EffStop = true;
				}
				effFade = this.m_RollingAttack1Obj.GetComponentInChildren<Eff_EnemyEffFade>();
				if (effFade != null)
				{
					effFade.m_EffStop = true;
				}
				ColliderOk = false;
			}
			// The closest miss is only tracked while on the ground, not invincible, with colliders
			// live, and before any hit.
			if (!SemiAuto && ColliderOk && !this.m_MakeMap.PlayerInvincible && this.m_DistanceMin > 0f && !this.m_MakeMap.IsJumping() && this.m_DistanceMin > diff)
			{
				this.m_DistanceMin = diff;
			}
			this.CheckAtkD(ref curTime, Time.deltaTime);
			yield return base.StartCoroutine(base.ActionDeadCheck());
			if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		// If the dash ended without the jump cut-off, the rolling colliders are disabled and the
		// effects stopped here instead.
		if (ColliderOk && this.m_RollingAttackObj != null)
		{
			Collider[] colliders2 = this.m_RollingAttackObj.GetComponentsInChildren<Collider>();
			foreach (Collider collider2 in colliders2)
			{
				collider2.enabled = false;
			}
			Eff_EnemyEffFade effFade2 = this.m_RollingAttackObj.GetComponentInChildren<Eff_EnemyEffFade>();
			if (effFade2 != null)
			{
				effFade2.m_EffStop = true;
			}
			effFade2 = this.m_RollingAttack1Obj.GetComponentInChildren<Eff_EnemyEffFade>();
			if (effFade2 != null)
			{
				effFade2.m_EffStop = true;
			}
			ColliderOk = false;
		}
		// Only a side-wall crash without a hit stuns: the spin loop stops and the stun coroutine
		// runs for ATK_D_PIYO_WAIT. A rear-wall stop or a hit plays Loop_Off and waits
		// ATK_D_AFTER_WAIT.
		if (clip && this.m_DistanceMin > 0f)
		{
			this.StopAudio(this.SE_SPIN1_LOOP);
			time = this.ATK_D_PIYO_WAIT;
			base.StartCoroutine(this.ActionTypeAtkD1(this.ATK_D_PIYO_WAIT));
		}
		else
		{
			this.SetAnimTrigger(this.STATE_LOOP_OFF);
			time = this.ATK_D_AFTER_WAIT;
		}
		if (this.m_DistanceMin > this.ATK_D_COOL)
		{
			this.m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (this.m_DistanceMin > 0f)
		{
			this.m_MakeMap.incNiceDodgeCount(true, false);
		}
		while (time > 0f)
		{
			time -= Time.deltaTime;
			yield return base.StartCoroutine(base.ActionDeadCheck());
			if (this.m_NextAction == cBossBehaviour.eAction.ACTION_DEAD)
			{
				yield break;
			}
		}
		UnityEngine.Object.Destroy(this.m_RollingAttackObj);
		this.m_RollingAttackObj = null;
		UnityEngine.Object.Destroy(this.m_RollingAttack1Obj);
		this.m_RollingAttack1Obj = null;
		base.SetNotCollision2D(false);
		if (this.m_NextAction == this.m_Action)
		{
			this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		this.m_ActionRunning = false;
		yield break;
	}

	/// <summary>
	/// Shows the attack E action guide after the given delay.
	/// </summary>
	private IEnumerator ActionTypeAtkE1(float wait)
	{
		yield return new WaitForSeconds(wait);
		this.m_MakeMap.raceView.playActionGuide(this.ATK_E_TUTORIAL_MARK, this.m_MakeMap.m_IsTutorial);
		yield break;
	}

	/// <summary>
	/// The firing phase of attack E. After ATK_E_WAIT3 it shoots from the muzzle for
	/// ATK_E_ROTATE_TIME, waits for the bullet count to drain, removes the shoot-out effects and
	/// judges the dodge. The spin loop sound starts ATK_E_WAIT4 after entry through
	/// ActionTypeAtkE3.
	/// </summary>
	private IEnumerator ActionTypeAtkE2()
	{
		base.StartCoroutine(this.ActionTypeAtkE3());
		yield return new WaitForSeconds(this.ATK_E_WAIT3);
		this.m_DistanceMin = 10000000f;
		this.m_BulletNum = 0;
		// The shot speed GUN_SPEED0 × GUN_SPEED is split into map units per axis, divided by lane
		// size for x and by 0.3 for z.
		float sx = this.ATK_E_GUN_SPEED0 * this.ATK_E_GUN_SPEED / this.m_MakeMap.GetLaneSize();
		float sz = this.ATK_E_GUN_SPEED0 * this.ATK_E_GUN_SPEED / 0.3f;
		float time = this.ATK_E_ROTATE_TIME;
		float shootTime = 0f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			// A shot fires whenever shootTime is 0: one on the first frame, then one each
			// ATK_E_GUN_INTERVAL plus the frame needed to reach 0.
			if (shootTime > 0f)
			{
				shootTime -= Time.deltaTime;
				if (shootTime < 0f)
				{
					shootTime = 0f;
				}
			}
			else
			{
				// The shoot-out effect is created before the bullet is known to succeed. If entry
				// fails, shootTime stays 0 and the next frame tries again.
				GameObject shootOut = UnityEngine.Object.Instantiate(cBoss057Behaviour.m_FireBall_ShootOut_00Org, this.m_ControlObject.transform.position, this.m_ControlObject.transform.rotation) as GameObject;
				shootOut.transform.parent = this.m_ControlObject.transform;
				shootOut.name = "ShootOut";
				cChaseBullet0573 bullet = new cChaseBullet0573(this.m_MakeMap.gameObject);
				if (bullet != null)
				{
					Vector3 muzzlePos = this.m_MuzzlePosObject.transform.position;
					Vector3 localPos = this.m_ControlObject.transform.InverseTransformPoint(muzzlePos);
					float x = this.m_X + localPos.x / this.m_MakeMap.GetLaneSize();
					float y = localPos.y;
					float z = this.m_MakeMap.GetBossZ() + this.m_Z + localPos.z / 0.3f;
					// The direction is the muzzle's up vector in the control object's frame,
					// reduced to its x and z parts and normalized. The animation rotating the
					// muzzle therefore sprays the shots.
					Vector3 up = this.m_MuzzlePosObject.transform.up;
					Vector3 localUp = this.m_ControlObject.transform.InverseTransformDirection(up);
					Vector2 v = new Vector2(localUp.x, localUp.z);
					v.Normalize();
					GameObject bulletObj = bullet.EntryDirect(this.m_MakeMap.gameObject.transform, x, y, z, v.x * sx, v.y * sz);
					if (bulletObj == null)
					{
						bullet = null;
					}
					else
					{
						this.PlayAudio(this.SE_F_SHOT, bulletObj);
						this.m_MakeMap.AddBullets(bullet);
						shootTime = this.ATK_E_GUN_INTERVAL;
					}
				}
			}
			yield return 0;
		}
		this.StopAudio(this.SE_SPIN_LOOP);
		// m_BulletNum was set to 0 before firing; this waits frame by frame while it is above 0.
		while (this.m_BulletNum > 0)
		{
			yield return 0;
		}
		// Children are gathered into an array first and then destroyed if named ShootOut, the name
		// given to each effect at creation.
		int childNum = this.m_ControlObject.transform.childCount;
		Transform[] ts = new Transform[childNum];
		for (int k = 0; k < childNum; k++)
		{
			ts[k] = this.m_ControlObject.transform.GetChild(k);
		}
		for (int i = 0; i < childNum; i++)
		{
			if (ts[i].name == "ShootOut")
			{
				UnityEngine.Object.Destroy(ts[i].gameObject);
			}
		}
		if (this.m_DistanceMin > this.ATK_E_COOL)
		{
			this.m_MakeMap.incNiceDodgeCount(false, false);
		}
		else if (this.m_DistanceMin > 0f)
		{
			this.m_MakeMap.incNiceDodgeCount(true, false);
		}
		yield break;
	}

	private IEnumerator ActionTypeAtkE3()
	{
		yield return new WaitForSeconds(this.ATK_E_WAIT4);
		this.PlayAudio(this.SE_SPIN_LOOP, null);
		yield break;
	}

	/// <summary>
	/// BOSSVAR_016 alone decides whether all three values fall back to their defaults.
	/// </summary>
	protected override IEnumerator ActionTypeAtkE()
	{
		float val = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_016);
		float val2 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_017);
		float val3 = this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSSVAR_018);
		if (val <= 0f)
		{
			val = 0.25f;
			val2 = 10f;
			val3 = 2f;
		}
		this.ATK_E_GUN_INTERVAL = Mathf.Clamp(val, 0.01f, 1f);
		this.ATK_E_GUN_SPEED = Mathf.Clamp(val2, 0.1f, 30f);
		this.ATK_E_WAIT2 = Mathf.Clamp(val3, 0.01f, 10f);
		this.m_ActionRunning = true;
		this.m_Action = cBossBehaviour.eAction.ACTION_ATTACK_E;
		yield return base.StartCoroutine(this.ActionWaitZ(this.ACTION_WAIT));
		base.SetNotCollision2D(true);
		yield return base.StartCoroutine(base.ActionMoveZ(this.ATK_E_POS_Z1, this.ATK_E_POS_Z1_SPD));
		cPlayerBehaviour[] behs = base.gameObject.GetComponentsInChildren<cPlayerBehaviour>();
		foreach (cPlayerBehaviour beh in behs)
		{
			beh.enabled = false;
		}
		// Random.Range with int bounds excludes the upper bound, so rotateSide is 0 or 1: 0 picks
		// the left trigger, 1 the right.
		int rotateSide = UnityEngine.Random.Range(0, 2);
		this.SetAnimTrigger((rotateSide != 0) ? this.STATE_ATTACK05R : this.STATE_ATTACK05L);
		yield return new WaitForSeconds(this.ATK_E_WAIT1);
		base.StartCoroutine(this.ActionTypeAtkE2());
		base.StartCoroutine(this.ActionTypeAtkE1(this.ATK_E_TUTORIAL));
		// The action holds for ROTATE_TIME + WAIT2 after starting E2. E2 waits WAIT3 before its
		// own ROTATE_TIME of firing, so firing and cleanup can run past the point where the action
		// restores control.
		yield return new WaitForSeconds(this.ATK_E_ROTATE_TIME);
		yield return new WaitForSeconds(this.ATK_E_WAIT2);
		foreach (cPlayerBehaviour beh in behs)
		{
			beh.enabled = true;
		}
		yield return 0;
		base.SetNotCollision2D(false);
		if (this.m_NextAction == this.m_Action)
		{
			this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		this.m_ActionRunning = false;
		yield break;
	}

	/// <summary>
	/// The death action. It keeps the boss at the depth saved in ExecDamage, reverses and starts
	/// every Eff_EnemyFade2 under the control object, and holds for 10 s before giving control
	/// back.
	/// </summary>
	protected override IEnumerator ActionTypeDead()
	{
		this.m_ActionRunning = true;
		this.m_Action = cBossBehaviour.eAction.ACTION_DEAD;
		this.MoveZ(this.m_LastZ, 0.5f);
		yield return 0;
		if (cBossBehaviour.m_FadeInM_00Org != null && this.m_ControlObject != null)
		{
			GameObject obj = (UnityEngine.Object.Instantiate(cBossBehaviour.m_FadeInM_00Org, this.m_ControlObject.transform.position, this.m_ControlObject.transform.rotation) as GameObject);
			obj.transform.parent = this.m_ControlObject.transform;
		}
		Eff_EnemyFade2[] efs = this.m_ControlObject.GetComponentsInChildren<Eff_EnemyFade2>();
		foreach (Eff_EnemyFade2 fade in efs)
		{
			fade.reverse = true;
			fade.m_DoStart = true;
		}
		float time = 10f;
		while (time > 0f)
		{
			time -= Time.deltaTime;
			this.MoveZ(this.m_LastZ, 0.5f);
			yield return 0;
		}
		if (this.m_NextAction == this.m_Action)
		{
			this.m_NextAction = cBossBehaviour.eAction.ACTION_RANDOM;
		}
		this.m_ActionRunning = false;
		yield break;
	}

	/// <summary>
	/// Runs after animation each frame and writes m_TireAngle into both tires' local x rotation, so
	/// this angle overrides any animated tire rotation.
	/// </summary>
	private void LateUpdate()
	{
		if (this.m_FrontTireObj != null)
		{
			this.m_FrontTireObj.transform.localRotation = Quaternion.Euler(this.m_TireAngle, 0f, 0f);
		}
		if (this.m_RearTireObj != null)
		{
			this.m_RearTireObj.transform.localRotation = Quaternion.Euler(this.m_TireAngle, 0f, 0f);
		}
	}

	public string FRONT_TIRE = "front_tire";

	public string REAR_TIRE = "rear_tire";

	public string RIGHT_HAND = "RightHand";

	public string BIKE_BODY_NAME = "bi_002_004_body";

	/// <summary>
	/// Name of the sound prefab loaded from the chase boss SE folder by preload.
	/// </summary>
	public string SE_NAME = "bo_015001";

	public string SE_ENGINE_LOOP = "se_chase_shinra_engine_loop";

	public string SE_G_SHOT = "se_chase_dyne_g_shot";

	public string SE_G_HIT = "se_chase_dyne_g_hit";

	public string SE_L_SHOT_LOOP = "se_chase_dyne_l_shot_loop";

	public string SE_N_SHOT_LOOP = "se_chase_dyne_n_shot_loop";

	public string SE_CRASH = "se_chase_dyne_crash";

	public string SE_STUN_LOOP = "se_chase_dyne_stun_loop";

	public string SE_SPIN1_LOOP = "se_chase_dyne_spin_loop";

	public string SE_SPIN_LOOP = "se_chase_dyne_spin_loop";

	public string SE_F_SHOT = "se_chase_dyne_f_shot";

	public string SE_SWORD_HIT = "se_sword_hit_02";

	/// <summary>
	/// Animator parameter names sent to both the rider and bike animators through the SetAnim
	/// helpers.
	/// </summary>
	public string STATE_ATTACK01 = "Attack001";

	public string STATE_ATTACK02 = "Attack002";

	public string STATE_ATTACK03 = "Attack003";

	public string STATE_ATTACK04 = "Attack004";

	public string STATE_ATTACK05L = "Attack005_L";

	public string STATE_ATTACK05R = "Attack005_R";

	public string STATE_DAMAGE_SPIN = "Damage_Spin";

	public string STATE_SPIN_OFF = "Damage_Spin_Off";

	public string STATE_LOOP_OFF = "Loop_Off";

	public string STATE_DAMAGE_L = "Damage_Left";

	public string STATE_DAMAGE_R = "Damage_Right";

	public string STATE_DEATH_L = "Death_Left";

	public string STATE_DEATH_R = "Death_Right";

	public string STATE_DIRECTION = "Direction";

	public float WALL_ATTACK_RADIUS = 0.3f;

	public float WALL_ATTACK_LIMIT = 5f;

	public float ACTION_WAIT = 0.5f;

	public float ATK_A_KEY_WAIT = 0.4f;

	public float ATK_A_WAIT1 = 2f;

	public float ATK_A_WAIT2 = 2f;

	public float ATK_A_POS_Z = 70f;

	public float ATK_A_POS_Z_SPD = 0.5f;

	public float ATK_A_BULLET_Y1 = 1.2f;

	public float ATK_A_BULLET_TOP_Y = 3f;

	public float ATK_A_BULLET_LIFE1 = 1.5f;

	public float ATK_A_BULLET_LIFE2 = 1.6f;

	public float ATK_A_BOMB_SPEED = 30f;

	public float ATK_A_TUTORIAL = 1f;

	public Rebirth1.Chase.eActionGuide ATK_A_TUTORIAL_MARK;

	public float ATK_A_JUDGE_TIME = 2f;

	public float ATK_A_RING_SPEED0 = 0.2f;

	/// <summary>
	/// Default only; ActionTypeAtkA overwrites it from BOSSVAR_001 before each attack A.
	/// </summary>
	public float ATK_A_RING_SPEED = 5f;

	public float ATK_A_COLLISION_SCALE = 1f;

	public float ATK_A_COLLISION_RADIUS = 0.5f;

	public float ATK_A_COOL = 3f;

	public float ATK_A_BOMB_X = 2.3f;

	public float ATK_A_BOMB_Z1 = 20f;

	public float ATK_A_BOMB_Z2 = 25f;

	public float ATK_B_POS_X = 2.5f;

	public float ATK_B_POS_Z_SPD = 0.5f;

	public float ATK_B_WAIT1 = 1f;

	public float ATK_B_Z_SPEED0 = 1f;

	public float ATK_B_Z_SPEED1 = 7f;

	public float ATK_B_Z_SPEED2 = 3f;

	public float ATK_B_WAIT2 = 4f;

	public float ATK_B_RANGE_LEN0 = 0.2f;

	public float ATK_B_RANGE_LEN = 20f;

	public float ATK_B_RANGE_ANG = 70f;

	public float ATK_B_ATTACK_TIME = 3f;

	public float ATK_B_WAIT3 = 2f;

	public float ATK_B_TUTORIAL = 2f;

	public float ATK_B_ROAD_W = 15f;

	public Rebirth1.Chase.eActionGuide ATK_B_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;

	/// <summary>
	/// Local position of the heap effect under the control object in ActionTypeAtkB1.
	/// </summary>
	public Vector3 ATK_B_HEAP_POS;

	public float ATK_B_COOL = 0.2f;

	public float ATK_B_Z_LIMIT = 10f;

	public float ATK_B_FADE = 1f;

	public float ATK_B_HIT_INTERVAL = 1f;

	public float ATK_C_POS_Z1 = 20f;

	public float ATK_C_POS_Z1_SPD = 0.5f;

	public float ATK_C_WAIT1 = 0.5f;

	public float ATK_C_TUTORIAL = 2.5f;

	public Rebirth1.Chase.eActionGuide ATK_C_TUTORIAL_MARK = Rebirth1.Chase.eActionGuide.MOVE;

	public float ATK_C_X_SPEED0 = 1f;

	public float ATK_C_X_SPEED1 = 7f;

	public float ATK_C_X_SPEED2 = 3f;

	public float ATK_C_WAIT2 = 4f;

	public float ATK_C_ATTACK_TIME = 3f;

	public float ATK_C_WAIT3 = 2f;

	public float ATK_C_FADE = 1f;

	public float ATK_C_COOL = 0.2f;

	/// <summary>
	/// Half-width of the needle gun's hit zone along the control object's local x.
	/// </summary>
	public float ATK_C_HIT_RANGE = 1f;

	public float ATK_C_HIT_INTERVAL = 1f;

	public float ATK_C_DIR_SCALE = 1f;

	public float ATK_C_DIR_FADETIME = 0.5f;

	public float ATK_D_WAIT1 = 2.2f;

	public float ATK_D_WAIT2 = 3.5f;

	public float ATK_D_MO_TIME = 1f;

	public float ATK_D_EF1_TIME = 0.8f;

	public float ATK_D_EF_TIME = 2.4f;

	public float ATK_D_SE_TIME = 2.4f;

	public float ATK_D_SPEED = 10f;

	public float ATK_D_AFTER_WAIT = 1f;

	public float ATK_D_PIYO_WAIT = 3f;

	public float ATK_D_PIYO_WAIT0 = 0.2f;

	public float ATK_D_MIN_TIME = 0.5f;

	/// <summary>
	/// Full dash length in world units before wall clipping shortens it.
	/// </summary>
	public float ATK_D_LENGTH = 40f;

	public float ATK_D_LIMIT_X = 2.6f;

	public float ATK_D_LIMIT_Z2 = 20f;

	public float ATK_D_RADIUS = 6f;

	public float ATK_D_COOL = 5f;

	public float ATK_D_POS_Z1 = 20f;

	public float ATK_D_TUTORIAL = 2f;

	public Rebirth1.Chase.eActionGuide ATK_D_TUTORIAL_MARK;

	public GameObject m_FrontTireObj;

	public GameObject m_RearTireObj;

	/// <summary>
	/// Tire pitch in degrees, applied to both tires in LateUpdate.
	/// </summary>
	public float m_TireAngle;

	public float ATK_E_WAIT1 = 0.5f;

	public float ATK_E_WAIT3 = 0.55f;

	public float ATK_E_WAIT4 = 0.55f;

	public float ATK_E_GUN_SPEED0 = 1f;

	public float ATK_E_GUN_INTERVAL = 0.25f;

	public float ATK_E_GUN_SPEED = 10f;

	public float ATK_E_WAIT2 = 2f;

	public float ATK_E_ROTATE_TIME = 0.5f;

	public float ATK_E_COOL = 2f;

	public float ATK_E_POS_Z1 = 20f;

	public float ATK_E_POS_Z1_SPD = 0.5f;

	public float ATK_E_TUTORIAL = 0.5f;

	public Rebirth1.Chase.eActionGuide ATK_E_TUTORIAL_MARK;

	public float ATK_E_EF_POS_Y = 1.2f;

	/// <summary>
	/// Source of muzzle positions and, in attack E, of the shot direction from its up vector. It is
	/// also the parent for rolling attack effect 1 and the muzzle smoke spawn point.
	/// </summary>
	public GameObject m_MuzzlePosObject;

	/// <summary>
	/// Polled by ActionTypeAtkA2 to release the ring, which then starts at m_BombX and m_BombZ;
	/// ActionTypeAtkA clears it just before firing.
	/// </summary>
	public bool m_BombFlag;

	public float m_BombX;

	public float m_BombZ;

	/// <summary>
	/// Reset to 0 by ActionTypeAtkE2, which then waits while it is above 0 before cleaning up.
	/// </summary>
	public int m_BulletNum;

	public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/";

	private GameObject m_ControlObject;

	private Animator m_BikeAnim;

	private float m_LastZ;

	private const float LARGE_NUM = 10000000f;

	/// <summary>
	/// Closest miss of the current attack, or 0 after a hit. Attacks start it at the same 10000000
	/// as LARGE_NUM.
	/// </summary>
	public float m_DistanceMin = 10000000f;

	private static GameObject m_SeObjOrg;

	/// <summary>
	/// Shared bomb prefab spawned on the player for attack B and C hits. No bomb is spawned while
	/// it is null.
	/// </summary>
	public static GameObject m_Bomb_Org;

	private static GameObject m_MuzzleSmoke_00Org;

	private static GameObject m_AttackRange_00Org;

	private static GameObject m_MolotovCocktail_heap_00Org;

	private static GameObject m_MolotovCocktail_00Org;

	private static GameObject m_NeedleGun_00Org;

	private static GameObject m_NeedleGunSign_00Org;

	private static GameObject m_RollingAttack_00Org;

	private static GameObject m_RollingAttack_01Org;

	private static GameObject m_Rush_ConfuMark_00Org;

	private static GameObject m_FireBall_ShootOut_00Org;

	/// <summary>
	/// Guards the one-time load of the effect prefabs in preload; unload clears it.
	/// </summary>
	private static bool m_Loaded;

	private Vector3 m_HandPos;

	/// <summary>
	/// Tangent of half the attack B cone angle, written by ActionTypeAtkB2 and read by
	/// ActionTypeAtkB3.
	/// </summary>
	private float m_TanSita;

	/// <summary>
	/// The live rolling attack objects of attack D, created by CheckAtkD and destroyed at the end
	/// of ActionTypeAtkD.
	/// </summary>
	private GameObject m_RollingAttackObj;

	private GameObject m_RollingAttack1Obj;
}
