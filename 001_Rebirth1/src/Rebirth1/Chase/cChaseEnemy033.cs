/*
 * Defines one enemy type in the chase mode, and the game's `cChaseEnemy` framework drives it.
 * `preload` and `unload` fill and clear shared static prefabs once for all instances. `EntryEnemy`
 * creates the model and copies per-spawn tuning from the `target` array into the `mbChaseEnemy033`
 * behaviour. The behaviour also owns the authoritative position, which `UpdateEnemy` copies back
 * every frame. Death arrives by weapon damage (`ExecDamage`), by fence or gimmick contact
 * (`CheckDead`), or by falling off the floor (`UpdateA`). All three funnel into the shared AI
 * state and, for the first two, into `SetDead`.
 */
using System;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseEnemy033 : cChaseEnemy
	{
		/// <summary>
		/// Name of the body renderer root that `SetupAlphaShader` uses for fading.
		/// </summary>
		private string BODY_ROOT = "mdl_all";

		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne005_004/";

		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		private mbChaseEnemy033 m_Beh;

		private static GameObject m_EnemyOrg;

		private static GameObject m_HitEffect02Org;

		private static GameObject m_OutEffect00Org;

		public GameObject m_ScaleObj;

		private GameObject m_HipsObj;

		private Animator m_Anim;

		private float m_Drop;

		private static bool m_Loaded;

		/// <summary>
		/// These wrappers read tuning values from `m_Beh`, so they only work after `EntryEnemy` has
		/// assigned it.
		/// </summary>
		private string STATE_DEATH
		{
			get
			{
				return m_Beh.STATE_DEATH;
			}
		}

		private string STATE_DAMAGE
		{
			get
			{
				return m_Beh.STATE_DAMAGE;
			}
		}

		private float DEAD_MOVE_SPD
		{
			get
			{
				return m_Beh.DEAD_MOVE_SPD;
			}
		}

		private float POS_Z_LIMIT
		{
			get
			{
				return m_Beh.POS_Z_LIMIT;
			}
		}

		/// <summary>
		/// `m_Loaded` guards this, so repeated calls (one per constructor) load the prefabs and
		/// bullet assets only once until `unload` resets the flag.
		/// </summary>
		public static void preload()
		{
			if (!m_Loaded)
			{
				string text = "Assets/ABResources/Chase/";
				m_EnemyOrg = cResources.Load(text + "Enemy/enemy033.prefab") as GameObject;
				m_HitEffect02Org = cResources.Load(text + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_OutEffect00Org = cResources.Load(text + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
				mbChaseEnemy033.preload();
				cChaseBulletE0331.preload();
				cChaseBulletE0332.preload();
				cChaseBulletE0333.preload();
				m_Loaded = true;
			}
		}

		/// <summary>
		/// Clears the statics without checking `m_Loaded`, so the next `preload` or constructor
		/// reloads everything.
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;
			mbChaseEnemy033.unload();
			cChaseBulletE0331.unload();
			cChaseBulletE0332.unload();
			cChaseBulletE0333.unload();
			m_Loaded = false;
		}

		public cChaseEnemy033(GameObject obj)
			: base(obj)
		{
			// Loading here ensures `m_EnemyOrg` exists before any `EntryEnemy` call on this
			// instance.
			preload();
			m_Anim = null;
			m_EnemyId = 33;
			base.QuakeCancel = true;
			base.IllSize = 1;
		}

		~cChaseEnemy033()
		{
		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			// A null result means no enemy was spawned, either because there is no map or because
			// there is no floor at depth 10.
			if (m_MakeMap == null)
			{
				return null;
			}
			if (!m_MakeMap.ExistFloor(10f))
			{
				return null;
			}
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_033_DEFENSE);
			m_IsGroup = group;
			// Default placement for kinds the switch does not handle; those keep Z at 0 and leave
			// `m_Type` and `m_State` unchanged.
			m_X = (float)(posX - 2);
			m_Z = 0f;
			m_Object = null;
			m_Kind = kind;
			m_Object = UnityEngine.Object.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy033>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;
			switch (kind)
			{
			case cChaseItem.eItemKind.ENEMY_033_01:
				// Lane coordinate centred on 20, with a tenth of a lane per unit: posX 25 gives
				// 0.5, posX 15 gives -0.5.
				m_X = ((float)posX - 20f) * 0.1f;
				// Depth ahead of the player; `target[0]` = 3 gives the player offset plus 1.0.
				m_Z = m_MakeMap.GetPlayerOffset() + (float)target[0] * 0.1f / 0.3f;
				m_Type = cChaseEnemy.eAIType.AI_PATTERN1;
				m_Beh.ATK01_MOVE_SPD = (float)target[1] * 0.02f;
				// Wait and time values below 1 are raised to 1 before scaling to seconds, so
				// `target[2]` = 0 gives 0.01 and 50 gives 0.5.
				m_Beh.ATK01_WAIT1 = (float)((target[2] <= 0) ? 1 : target[2]) * 0.01f;
				m_Beh.ATK01_WAIT2 = (float)((target[3] <= 0) ? 1 : target[3]) * 0.01f;
				// Tornado scale is not clamped: `target[4]` = 2 gives 0.7 and 0 gives 0.
				m_Beh.ATK01_TORNADO_SCALE = (float)target[4] * 0.35f;
				m_Beh.ATK01_TORNADO_TIME = (float)((target[5] <= 0) ? 1 : target[5]) * 0.01f;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy033_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;
			case cChaseItem.eItemKind.ENEMY_033_02:
				m_X = ((float)posX - 20f) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + (float)target[0] * 0.1f / 0.3f;
				m_Type = cChaseEnemy.eAIType.AI_PATTERN2;
				m_Beh.ATK01_MOVE_SPD = (float)target[1] * 0.02f;
				m_Beh.ATK01_WAIT1 = (float)((target[2] <= 0) ? 1 : target[2]) * 0.01f;
				m_Beh.ATK01_WAIT2 = (float)((target[3] <= 0) ? 1 : target[3]) * 0.01f;
				m_Beh.ATK01_TORNADO_SCALE = (float)target[4] * 0.35f;
				m_Beh.ATK01_TORNADO_TIME = (float)((target[5] <= 0) ? 1 : target[5]) * 0.01f;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy033_02";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;
			case cChaseItem.eItemKind.ENEMY_033_03:
			case cChaseItem.eItemKind.ENEMY_033_04:
				// These kinds are rejected after the prefab was already instantiated, so the copy
				// is destroyed again.
				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				return null;
			}
			if ((bool)m_Object)
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				SetEntry(delay, "Hips", 0.6f, 1f);
				m_Rigidbody2D.mass = 1f;
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				// Initial sideways step points away from the side the enemy starts on; X = 0
				// counts as the left side and gets +0.5.
				m_Xadd = ((!(m_X > 0f)) ? 0.5f : (-0.5f));
				// Lane and depth are converted to 2D collision space; `UpdateA` divides by the
				// same factors to convert back.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0f);
				m_Collision2D.layer = 18;
				SetupAlphaShader("dummy", BODY_ROOT);
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				GetObjControl();
				Transform transform = m_ObjControl.transform;
				// Only direct children of the control object are searched for "scale".
				for (int i = 0; i < transform.childCount; i++)
				{
					Transform child = transform.GetChild(i);
					if (!(child == null) && child.name == "scale")
					{
						m_ScaleObj = child.gameObject;
						break;
					}
				}
				// The Hips bone, and the `mbChasePostST` added to it, only exist when a "scale"
				// child was found; `GetHipsPostST` and `DestroyHipsPostST` rely on `m_HipsObj`
				// being set.
				if ((bool)m_ScaleObj)
				{
					Transform[] componentsInChildren = m_Object.GetComponentsInChildren<Transform>();
					foreach (Transform bone in componentsInChildren)
					{
						if (bone.name == "Hips")
						{
							m_HipsObj = bone.gameObject;
							break;
						}
					}
					if (m_HipsObj != null)
					{
						m_HipsObj.AddComponent<mbChasePostST>();
					}
				}
				for (int k = 0; k < m_Object.transform.childCount; k++)
				{
					Transform child2 = m_Object.transform.GetChild(k);
					if (!(child2 == null) && child2.name == "shadow")
					{
						m_ShadowObj = child2.gameObject;
						break;
					}
				}
				// Hands the spawn position to the behaviour, which from now on owns it;
				// `UpdateEnemy` reads it back.
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
			}
			return m_Object;
		}

		/// <summary>
		/// Shared death sequence for weapon and fence kills. It disables collision, stops the
		/// running audio, zeroes `avt` and spawns effects parented to the model so they follow it.
		/// </summary>
		private void SetDead(eCauseOfDeath deadType)
		{
			SetCollision2D(false);
			RemoveCollision();
			m_CauseOfDeath = deadType;
			if (m_Running && m_ObjControl != null)
			{
				if (m_ObjControl.audio != null)
				{
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			m_Alpha = 1f;
			avt = 0L;
			GameObject obj = null;
			// The knock-hit effect is only added for non-weapon deaths, while the fade-out effect
			// is added in every case.
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
			{
				obj = UnityEngine.Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				obj.transform.parent = m_Object.transform;
			}
			obj = UnityEngine.Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			obj.transform.parent = m_Object.transform;
			// Fence kills skip the life-stream particles that other deaths emit.
			if (deadType != eCauseOfDeath.HIT_TO_FENCE)
			{
				int particleCount = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_033_PARTICLE);
				float limitPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z005004);
				EmitLifeStream(m_Object, 0f, particleCount, limitPoint);
			}
			if ((bool)m_Anim)
			{
				m_Anim.SetBool(STATE_DEATH, true);
			}
			ExecDead();
		}

		/// <summary>
		/// Dead enemies ignore damage. A positive hit arriving while `avt` is already at or below
		/// zero kills the enemy; otherwise it only plays the damage reaction. `base.ExecDamage`
		/// still runs for zero damage.
		/// </summary>
		protected override void ExecDamage(long damageValue, int flag)
		{
			if (m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
			{
				return;
			}
			if (damageValue <= 0)
			{
			}
			else if (avt <= 0)
			{
				avt = 0L;
				// `flag` 0 plays the hit sound; other flag values stay silent.
				if (flag == 0)
				{
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				}
				m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
				SetFadeIn(false);
				SetDead(eCauseOfDeath.HIT_TO_WEAPON);
				m_Anim.SetBool(STATE_DEATH, true);
				DestroyLockOn();
			}
			else
			{
				if (flag == 0)
				{
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				}
				if (m_Beh.m_DamageMotionEnable)
				{
					m_Anim.SetBool(STATE_DAMAGE, true);
				}
			}
			base.ExecDamage(damageValue, flag);
		}

		/// <summary>
		/// Only acts while the enemy is in the running state. This makes the second call per frame
		/// (from `UpdateEnemy` and from `UpdateA`) a no-op once the first has killed it.
		/// </summary>
		private void CheckDead()
		{
			if (m_MakeMap == null)
			{
				return;
			}
			if (m_Object == null || m_State != cChaseEnemy.eAIState.AI_STATE_RUN)
			{
				return;
			}
			ArrayList enemyFenceHit = m_MakeMap.GetEnemyFenceHit();
			for (int i = 0; i < enemyFenceHit.Count; i++)
			{
				GameObject gameObject = enemyFenceHit[i] as GameObject;
				cChaseCollision componentInChildren = gameObject.GetComponentInChildren<cChaseCollision>();
				// Entries without a `cChaseCollision` component, or for which `IsChild` is false,
				// are skipped.
				if (!(componentInChildren != null) || !IsChild(gameObject))
				{
					continue;
				}
				setDeadByGimmick();
				// Removing the entry consumes the fence hit so it is handled once; returning right
				// away avoids iterating over shifted indices.
				enemyFenceHit.RemoveAt(i);
				return;
			}
			if (!checkThroughGimmicks())
			{
				return;
			}
			setDeadByGimmick();
		}

		/// <summary>
		/// Same kill path as fence contact. `SetDead` receives `HIT_TO_FENCE`, so particles are
		/// skipped and the knock-hit effect is shown.
		/// </summary>
		private void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();
			avt = 0L;
		}

		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();
			float deltaTime = GetDeltaTime();
			// Losing the floor under the current depth switches to falling once, since the falling
			// and kill states are excluded from this check.
			if (m_State != cChaseEnemy.eAIState.AI_STATE_FALL && m_State != cChaseEnemy.eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z))
			{
				SetCollision2D(false);
				Move2D.SetDirection(0f, -1f);
				m_State = cChaseEnemy.eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}
			float laneSize = m_MakeMap.GetLaneSize();
			float collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			// Converts the collision body's 2D position back to lane and depth units, then clamps
			// depth to the behaviour's lower limit.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / collision2DScaleY;
			if (m_Z < POS_Z_LIMIT)
			{
				m_Z = POS_Z_LIMIT;
			}
			switch (m_State)
			{
			case cChaseEnemy.eAIState.AI_STATE_RUN:
				CheckDead();
				break;
			// Final cleanup a frame after falling out. It destroys the model and collision and
			// parks the state at none, so later updates do nothing here.
			case cChaseEnemy.eAIState.AI_STATE_KILL:
				SeSuccession();
				DestroyLockOn();
				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				break;
			case cChaseEnemy.eAIState.AI_STATE_FALL:
				// Sinks by `m_Drop` (0.25) per second while the 2D body is driven straight down at
				// speed 3.
				m_Y -= m_Drop * deltaTime;
				Move2D.SetDirection(0f, -1f);
				Move2D.SetSpeed(3f);
				// Below depth -5 the model is hidden and destroyed on the next update through the
				// kill state.
				if (m_Z < -5f)
				{
					m_Object.SetActive(false);
					m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
				}
				break;
			case cChaseEnemy.eAIState.AI_STATE_DEAD:
				break;
			case cChaseEnemy.eAIState.AI_STATE_NONE:
				break;
			}
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if (m_MakeMap == null)
			{
				return;
			}
			base.UpdateEnemy(px, pz);
			CheckDead();
			// Spawn delay only counts down while the race is running. Until it drops below zero
			// the enemy stays hidden and the frame ends here.
			if (m_AppearWait > 0f)
			{
				if (m_MakeMap.IsRaceStatRace())
				{
					m_AppearWait -= Time.deltaTime;
				}
				if (m_AppearWait < 0f)
				{
					m_AppearWait = 0f;
					SetRenderer(true);
				}
				else
				{
					return;
				}
			}
			// `&&` binds before `||`: AI runs while racing and not frozen, or whenever `avt` is
			// zero, so a defeated enemy still advances its states.
			if (m_MakeMap.IsRaceStatRace() && !Freezed || avt == 0L)
			{
				switch (m_Type)
				{
				case cChaseEnemy.eAIType.AI_PATTERN1:
				case cChaseEnemy.eAIType.AI_PATTERN2:
				case cChaseEnemy.eAIType.AI_PATTERN3:
				case cChaseEnemy.eAIType.AI_PATTERN4:
					UpdateA(px, pz);
					break;
				case cChaseEnemy.eAIType.AI_NONE:
					break;
				}
			}
			// The behaviour's position overwrites whatever `UpdateA` computed this frame.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}

		public void SetUniqueFadeIn(bool val)
		{
			SetFadeIn(val);
		}

		public Transform GetControlTransform()
		{
			return m_ObjControl.transform;
		}

		public mbChasePostST GetHipsPostST()
		{
			return m_HipsObj.GetComponent<mbChasePostST>();
		}

		public void DestroyHipsPostST()
		{
			UnityEngine.Object.Destroy(m_HipsObj.GetComponent<mbChasePostST>());
		}

		/// <summary>
		/// Sets `m_fade_in` on every `Eff_EnemyFade2` under the target transform to 0;
		/// `SetFadeEnable` sets it back to 1.
		/// </summary>
		public void SetFadeDisable()
		{
			Eff_EnemyFade2[] componentsInChildren = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 eff_EnemyFade in componentsInChildren)
			{
				eff_EnemyFade.m_fade_in = 0f;
			}
		}

		public void SetFadeEnable()
		{
			Eff_EnemyFade2[] componentsInChildren = m_TargetTrans.gameObject.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 eff_EnemyFade in componentsInChildren)
			{
				eff_EnemyFade.m_fade_in = 1f;
			}
		}
	}
}
