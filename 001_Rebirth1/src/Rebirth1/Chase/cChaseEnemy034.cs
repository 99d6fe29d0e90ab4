/*
 * Defines a second chase-mode enemy with the same spawn, damage and death flow as its sibling
 * types. It adds its own `eEAI` state machine, which runs alongside the shared `m_State`. Static
 * prefabs are loaded once through `preload`. `EntryEnemy` copies per-spawn tuning from `target`
 * into the `mbChaseEnemy034` behaviour, and that behaviour also supplies the position
 * `UpdateEnemy` reads back each frame. Deaths come from weapon damage in `ExecDamage` or fence
 * contact in `CheckDead`, and both go through `SetDead`. Falling off the floor instead leads to
 * `UpdateA` destroying the object.
 */
using System;
using System.Collections;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseEnemy034 : cChaseEnemy
	{
		/// <summary>
		/// Local AI phases. `UpdateA` switches on these rather than on `m_State`, and sets both
		/// when leaving the falling or kill phases.
		/// </summary>
		public enum eEAI
		{
			EAI_NONE = 0,
			EAI_FALL = 1,
			EAI_DEAD = 2,
			EAI_KILL = 3,
			EAI_01_RUN = 4
		}

		private string BODY_ROOT = "en_008_001_body";

		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_001/";

		public eEAI m_Eai;

		private mbChaseEnemy034 m_Beh;

		private static GameObject m_Enemy34Org;

		private static GameObject m_HitEffect01Org;

		private static GameObject m_HitEffect02Org;

		private static GameObject m_OutEffect00Org;

		private Animator m_Anim;

		private Quaternion m_Quat1;

		private Quaternion m_Quat2;

		private float m_interTimeMax;

		private float m_interTime;

		private float m_Drop;

		private static bool m_Loaded;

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

		private float LOCKON_POS_Z
		{
			get
			{
				return m_Beh.LOCKON_POS_Z;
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
		/// Guarded by `m_Loaded`, so constructing many instances loads the enemy prefab and effects
		/// once until `unload` clears them.
		/// </summary>
		public static void preload()
		{
			if (!m_Loaded)
			{
				string text = "Assets/ABResources/Chase/";
				m_Enemy34Org = cResources.Load(text + "Enemy/enemy034.prefab") as GameObject;
				m_HitEffect02Org = cResources.Load(text + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_OutEffect00Org = cResources.Load(text + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
				mbChaseEnemy034.preload();
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Enemy34Org = null;
			m_HitEffect01Org = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;
			mbChaseEnemy034.unload();
			m_Loaded = false;
		}

		public cChaseEnemy034(GameObject obj)
			: base(obj)
		{
			preload();
			m_Anim = null;
			m_EnemyId = 34;
			base.IllSize = 1;
		}

		~cChaseEnemy034()
		{
		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			if (m_MakeMap == null)
			{
				return null;
			}
			if (!m_MakeMap.ExistFloor(10f))
			{
				return null;
			}
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_034_DEFENSE);
			m_IsGroup = group;
			m_X = (float)(posX - 2);
			m_Z = 0f;
			m_Object = null;
			m_Kind = kind;
			// AI type starts as none; the spawn kinds below do not change it, so `UpdateEnemy`
			// only dispatches to `UpdateA` for a pattern type set elsewhere.
			m_Type = cChaseEnemy.eAIType.AI_NONE;
			m_Object = UnityEngine.Object.Instantiate(m_Enemy34Org, m_Enemy34Org.transform.position, m_Enemy34Org.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy034>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;
			switch (kind)
			{
			case cChaseItem.eItemKind.ENEMY_034_01:
			{
				// posX 25 gives lane 0.5; `target[0]` = 3 puts the enemy 1.0 beyond the player
				// offset.
				float startX = ((float)posX - 20f) * 0.1f;
				float startZ = m_MakeMap.GetPlayerOffset() + (float)target[0] * 0.1f / 0.3f;
				m_X = startX;
				m_Z = startZ;
				m_Object.transform.parent = parent;
				m_Object.name = "enemy034_01";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				// Values below 1 are raised to 1. With a wait of 40 that is 0.4 s, and a warp
				// count of 0 becomes 1 warp.
				m_Beh.ATK01_WAIT1 = (float)((target[1] <= 0) ? 1 : target[1]) * 0.01f;
				m_Beh.ATK01_WARP_NUM = ((target[2] <= 0) ? 1 : target[2]);
				// Bullet speed is unscaled apart from the clamp, and scale is tenths, so 0 gives
				// speed 1 and 5 gives scale 0.5.
				m_Beh.ATK01_BULLET_SPEED = (float)((target[3] <= 0) ? 1 : target[3]) * 1f;
				m_Beh.ATK01_BULLET_SCALE = (float)((target[4] <= 0) ? 1 : target[4]) * 0.1f;
				break;
			}
			case cChaseItem.eItemKind.ENEMY_034_02:
			case cChaseItem.eItemKind.ENEMY_034_03:
			case cChaseItem.eItemKind.ENEMY_034_04:
				// These kinds return null after the prefab was already instantiated, so it is
				// destroyed again.
				UnityEngine.Object.Destroy(m_Object);
				return null;
			}
			if ((bool)m_Object)
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				Transform[] componentsInChildren = m_Object.GetComponentsInChildren<Transform>();
				Transform[] array = componentsInChildren;
				// The loop does not break, so if several transforms are named "Hips", the last one
				// found becomes the emitter.
				foreach (Transform transform in array)
				{
					if (transform.name == "Hips")
					{
						m_Emitter = transform.gameObject;
					}
				}
				SetEntry(delay, "Hips", 0.6f, 0.65f);
				m_Rigidbody2D.mass = 1f;
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0f);
				m_Collision2D.layer = 18;
				SetupAlphaShader("dummy", BODY_ROOT);
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				GetObjControl();
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
				// The run phase is only entered when an object exists; rejected kinds return
				// before this point.
				m_Eai = eEAI.EAI_01_RUN;
			}
			return m_Object;
		}

		/// <summary>
		/// Unlike the sibling enemy, this does not set the death animation itself; `ExecDamage`
		/// sets it after calling here, while fence deaths leave the animator untouched.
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
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
			{
				obj = UnityEngine.Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				obj.transform.parent = m_Object.transform;
			}
			obj = UnityEngine.Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			obj.transform.parent = m_Object.transform;
			// Fence deaths emit no life-stream particles; the particle count is a stage parameter.
			if (deadType != eCauseOfDeath.HIT_TO_FENCE)
			{
				int particleNum = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_034_PARTICLE);
				float limitPoint = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z001004);
				EmitLifeStream(m_Object, 0f, particleNum, limitPoint);
			}
			ExecDead();
		}

		/// <summary>
		/// Reuses an existing `cChaseAttackInfo` on the model or adds one, then overwrites its kind
		/// and speed deceleration.
		/// </summary>
		private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
		{
			cChaseAttackInfo cChaseAttackInfo = m_Object.GetComponent<cChaseAttackInfo>();
			if (cChaseAttackInfo == null)
			{
				cChaseAttackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			}
			cChaseAttackInfo.m_Kind = kind;
			cChaseAttackInfo.m_SpeedDeceleration = decval;
		}

		/// <summary>
		/// Ignored once dead. A positive hit with `avt` already at or below zero stops the run loop
		/// sound and kills the enemy; otherwise the behaviour's `Damage` reaction plays. The base
		/// handler runs in both cases, and for zero damage.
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
				if (flag == 0)
				{
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				}
				m_Beh.StopAudio(m_Beh.SE_RUN_LOOP);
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
				m_Beh.Damage();
			}
			base.ExecDamage(damageValue, flag);
		}

		private void CheckDead()
		{
			if (m_MakeMap == null)
			{
				return;
			}
			// Runs in any state except dead and kill, so contact can also end a falling enemy.
			if (m_State == cChaseEnemy.eAIState.AI_STATE_DEAD || m_State == cChaseEnemy.eAIState.AI_STATE_KILL)
			{
				return;
			}
			ArrayList enemyFenceHit = m_MakeMap.GetEnemyFenceHit();
			for (int i = 0; i < enemyFenceHit.Count; i++)
			{
				GameObject gameObject = enemyFenceHit[i] as GameObject;
				cChaseCollision componentInChildren = gameObject.GetComponentInChildren<cChaseCollision>();
				if (!(componentInChildren != null) || !IsChild(gameObject))
				{
					continue;
				}
				m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT);
				m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
				SetDead(eCauseOfDeath.HIT_TO_FENCE);
				DestroyLockOn();
				avt = 0L;
				// The matching fence entry is removed from the shared list so it triggers once;
				// the loop then stops.
				enemyFenceHit.RemoveAt(i);
				break;
			}
		}

		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();
			float num = Time.deltaTime;
			float deltaTime = GetDeltaTime();
			// The guard reads `m_State`, but the switch below follows `m_Eai`, so only the AI
			// phase changes to falling here.
			if (m_State != cChaseEnemy.eAIState.AI_STATE_FALL && m_State != cChaseEnemy.eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z))
			{
				SetCollision2D(false);
				m_Move2D.SetDirection(0f, -1f);
				m_Eai = eEAI.EAI_FALL;
				m_Drop = 0.25f;
			}
			float laneSize = m_MakeMap.GetLaneSize();
			float collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			// Lane and depth come back from collision space by dividing by the factors
			// `EntryEnemy` multiplied by, then depth is clamped to the behaviour's limit.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / collision2DScaleY;
			if (m_Z < POS_Z_LIMIT)
			{
				m_Z = POS_Z_LIMIT;
			}
			switch (m_Eai)
			{
			case eEAI.EAI_01_RUN:
				CheckDead();
				break;
			// Destroys the model and collision a frame after the fall ended and resets both state
			// fields to none.
			case eEAI.EAI_KILL:
				SeSuccession();
				DestroyLockOn();
				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();
				m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				m_Eai = eEAI.EAI_NONE;
				break;
			case eEAI.EAI_FALL:
				// Falls at 0.25 per second in Y; below depth -5 the model is hidden and the next
				// update destroys it.
				m_Y -= m_Drop * deltaTime;
				if (m_Z < -5f)
				{
					m_Object.SetActive(false);
					m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_KILL;
				}
				break;
			case eEAI.EAI_NONE:
			case eEAI.EAI_DEAD:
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
			// Waits for the spawn delay, counted only during the race, and shows the renderer when
			// it drops below zero.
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
			// Precedence is `(racing && !Freezed) || avt == 0`, so a defeated enemy keeps updating
			// even when frozen or outside the race.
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
			// The behaviour's position overwrites the one `UpdateA` derived this frame.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}

		/// <summary>
		/// Exposes the base fade toggle through `new`; callers holding a `cChaseEnemy` reference
		/// bind to the base member instead.
		/// </summary>
		public new void SetFadeIn(bool val)
		{
			base.SetFadeIn(val);
		}
	}
}
