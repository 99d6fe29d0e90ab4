/*
 * Drives one chase-mode enemy type: static prefabs are loaded once and shared, and EntryEnemy
 * spawns an instance and copies spawn values from the target array into the mbChaseEnemy004
 * behaviour. Each frame, UpdateEnemy runs the base update and the appear delay, then calls UpdateA
 * to handle falling, fence and gimmick deaths and teardown. At the end of UpdateEnemy the position
 * is copied back from the behaviour, so the behaviour's m_X, m_Y and m_Z are what the base class
 * sees. Damage and death both pass through SetDead1, which spawns the fade-out effect, disables
 * collision and calls ExecDead.
 */
using Rebirth1.GM;
using Rebirth1.Sys;
using System.Collections;
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseEnemy004 : cChaseEnemy
	{
		/// <summary>
		/// Sub-state read by UpdateA; it runs alongside the base class's m_State, and each
		/// transition sets both where needed.
		/// </summary>
		public enum eEAI
		{
			EAI_NONE = 0,
			EAI_FALL,
			EAI_DEAD,
			EAI_DEAD2,
			EAI_KILL,
			EAI_01_APPEAR,
			EAI_01_RUN,
		}

		/// <summary>
		/// Lower clamp for m_Z after it is recomputed from the 2D collision position in UpdateA.
		/// </summary>
		private const float POS_Z_LIMIT = -10.0f;

		public cChaseEnemy004.eEAI m_Eai = cChaseEnemy004.eEAI.EAI_NONE;

		private mbChaseEnemy004				m_Beh           = null;

		/// <summary>
		/// Static prefab templates, shared by all instances and filled once by preload.
		/// </summary>
		private static GameObject			m_EnemyOrg = null;
		private static GameObject			m_HitEffect01Org = null;
		private static GameObject			m_OutEffect00Org = null;
		private static GameObject			m_Attack_00Org = null;
		private static GameObject			m_MuzzleFlashOrg = null;
		private static GameObject			m_AttackSpotOrg = null;

		private float						m_BombWait      = 0.0f;
		private float						m_OldX          = 0.0f;
		private float						m_SpeedZ        = 0.0f;
		private int							m_BombIndex     = 0;
		private float						m_TargetX		= 0.0f;
		private Animator					m_Anim			= null;


		private float m_Direction;
		/// <summary>
		/// Fall speed set when the floor vanishes; UpdateA's fall step multiplies it by
		/// GetDeltaTime.
		/// </summary>
		private float m_Drop;

		private string BODY_ROOT
		{
			get
			{
				return "en_002_001_body";
			}
		}

		/// <summary>
		/// This and the forwarding properties below read m_Beh, so they may only be used after
		/// EntryEnemy has assigned it.
		/// </summary>
		private string STATE_DEATH
		{
			get
			{
				return m_Beh.STATE_DEATH;
			}
		}

		private string STATE_DIRECTION
		{
			get
			{
				return m_Beh.STATE_DIRECTION;
			}
		}

		private string STATE_DAMAGE
		{
			get
			{
				return m_Beh.STATE_DAMAGE;
			}
		}

		private string STATE_ATTACK1
		{
			get
			{
				return m_Beh.STATE_ATTACK1;
			}
		}

		#region mbChaseEnemy004 refer.

		private float ATK01_DECELERATION
		{
			get
			{
				return m_Beh.ATK01_DECELERATION;
			}
		}

		private float LOCKON_ZPOS
		{
			get
			{
				return m_Beh.LOCKON_ZPOS;
			}
		}

		private float DEAD_Y0
		{
			get
			{
				return m_Beh.DEAD_Y0;
			}
		}

		private float DEAD_Y
		{
			get
			{
				return m_Beh.DEAD_Y;
			}
		}

		private float AFTER_SHELLING_WAIT
		{
			get
			{
				return m_Beh.AFTER_SHELLING_WAIT;
			}
		}

		private float ATTACK_BOMB_WAIT
		{
			get
			{
				return m_Beh.ATTACK_BOMB_WAIT;
			}
		}

		private float LANE_X_SIZE
		{
			get
			{
				return m_Beh.LANE_X_SIZE;
			}
		}

		private float MOVE_X_SPEED
		{
			get
			{
				return m_Beh.MOVE_X_SPEED;
			}
		}

		#endregion

		public cChaseEnemy004(GameObject obj)
			: base(obj)
		{
			// Calling preload here means the first instance loads the shared prefabs; the m_Loaded
			// guard makes later calls do nothing.
			preload();

			m_Alpha = 1.0f;
			m_Anim = null;
			m_Earth = false;
			m_EnemyId = 4;
			QuakeCancel = true;
			IllSize = 1;
			m_enableHitFence = false;
		}

		private static bool m_Loaded = false;
		public static void preload()
		{
			if( !m_Loaded ){
				string s = "Assets/ABResources/Chase/";
				m_EnemyOrg = cResources.Load( s + "Enemy/enemy004.prefab", typeof( GameObject ) ) as GameObject;
				m_OutEffect00Org         = cResources.Load( s + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab", typeof(GameObject) ) as GameObject;
				m_Attack_00Org           = cResources.Load( s + "Effect/HeliGunner/Eff_HeliAttack_00.prefab", typeof( GameObject ) ) as GameObject;
				m_MuzzleFlashOrg         = cResources.Load( s + "Effect/HeliGunner/Eff_HeliAttack_MuzzleFlash_00.prefab", typeof( GameObject ) ) as GameObject;
				m_AttackSpotOrg          = cResources.Load( s + "Effect/HeliGunner/Eff_HeliAttackSpot_00.prefab", typeof( GameObject ) ) as GameObject;

				mbChaseEnemy004			.preload();

				m_Loaded = true;
			}
		}
		/// <summary>
		/// Clears the templates and resets m_Loaded, so the next preload or constructor call loads
		/// them again.
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg               = null;
			m_HitEffect01Org         = null;
			m_OutEffect00Org         = null;
			m_Attack_00Org           = null;
			m_MuzzleFlashOrg         = null;
			m_AttackSpotOrg          = null;

			mbChaseEnemy004          .unload();

			m_Loaded = false;
		}

		~cChaseEnemy004()
		{
		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			if (m_MakeMap == null)
			{
				return null;
			}
			// No enemy is spawned unless there is floor at depth 10; a null return means nothing
			// was created.
			if (!m_MakeMap.ExistFloor(10.0f))
			{
				return null;
			}

			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_004_DEFENSE);

			m_IsGroup = group;
			m_Kind = kind;

			// target holds five values: [0] depth offset, [1] wait, [2] speed, [3] fire interval
			// and [4] fire count, all scaled below.
			avv = target[0];

			m_Object = UnityEngine.Object.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy004>();

			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch (kind)
			{
				case cChaseItem.eItemKind.ENEMY_004_01:
				case cChaseItem.eItemKind.ENEMY_004_02:
				case cChaseItem.eItemKind.ENEMY_004_03:
				case cChaseItem.eItemKind.ENEMY_004_04:
				{
					// Example: posX 25 gives x 0.5; target {30, 150, 3, ...} gives poz = offset +
					// 10, t1 = 1.5 and a = 6.
					float pox = (posX - 20) * 0.1f;
					float poz = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
					float t1 = target[1] * 0.01f;
					float a = target[2] * 2.0f;

					m_X = pox;
					m_Object.transform.parent = parent;
					m_Object.name = kind.ToString();

					m_State = eAIState.AI_STATE_RUN;

					m_Beh.ATK01_POS_X0 = pox;
					m_Beh.ATK01_POS_Z1 = poz;
					// The start depth lies a*t1 behind the lock-on depth, so moving at speed a for
					// t1 seconds reaches ATK01_POS_Z1; with the numbers above, Z0 is poz minus 9.
					m_Beh.ATK01_POS_Z0 = poz - (a * t1);
					m_Z = m_Beh.ATK01_POS_Z0;

					m_Beh.ATK01_WAIT1 = t1;
					m_Beh.ATK01_SPEED1 = a;

					m_Beh.ATK01_FIRE_INTERVAL = (float)target[3] * 0.01f;
					m_Beh.ATK01_FIRE_COUNT = target[4];
					break;
				}
			}
			if (m_Object != null)
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();

				// Emitter
				Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
				// If several transforms are named "Hips", the last one found becomes the emitter.
				foreach (Transform tr in trans)
				{
					if (tr.name == "Hips")
					{
						m_Emitter = tr.gameObject;
					}
				}
				SetEntry(0, "Hips", new Vector3(0, 0.5f, 0), 0.7f, 1.1f, false);

				m_Rigidbody2D.mass = 1.0f;
				m_WallAttackRadius = 1.0f;
				m_WallAttackLimit = 0.0f;
				// Lane units are converted to 2D physics space here; UpdateA divides by the same
				// factors to convert back.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);

				m_Collision2D.layer = 19;
				SetupAlphaShader("dummy", BODY_ROOT);

				m_MakeMap.SetCollisionLayer(m_Object, -1);
				m_MakeMap.SetModelLayer(m_Object, 16);
				m_ObjControl = null;
				GetObjControl();

				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
				m_Eai = eEAI.EAI_01_RUN;
			}

			return m_Object;
		}

		private void SetDead1(cChaseEnemy.eCauseOfDeath deadType)
		{
			m_CauseOfDeath = deadType;

			if (m_Running && m_ObjControl != null)
			{
				if (m_ObjControl.audio != null)
				{
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}

			// The effect is placed at the emitter's height above the root, so the fade-out appears
			// at the body and not at the feet.
			float offsetY = m_Emitter.transform.position.y - m_Object.transform.position.y;

			GameObject tempobj = UnityEngine.Object.Instantiate(
				m_OutEffect00Org,
				m_Object.transform.position,
				m_Object.transform.rotation) as GameObject;
			tempobj.transform.parent = m_Object.transform;
			tempobj.transform.localPosition = new Vector3(0f, offsetY, 0f);

			// Fence deaths skip the life-stream emission; only other causes release particles.
			if (deadType != eCauseOfDeath.HIT_TO_FENCE) {
				int value = (int)m_MakeMap.GetStageParam (cChaseStageParam.eStageParamKind.ENEMY_004_PARTICLE);
				float limit_point = cBattleParam.GetLimitPointOfEnemyDead (eChaseEnemy.z002001);
				EmitLifeStream (m_Object, 0, value, limit_point);
			}
			SetCollision(false);

			ExecDead();
		}

		protected override void ExecDamage(long damageValue, int flag)
		{
			// Once the enemy is dead, damage is ignored completely, including the base call.
			if (m_State == cChaseEnemy.eAIState.AI_STATE_DEAD) return;

			if (damageValue > 0)
			{
				//ダメージ受けて死んでしまったら.
				if (avt <= 0)
				{
					avt = 0;
					m_State = eAIState.AI_STATE_DEAD;
					m_Eai = eEAI.EAI_DEAD;
					if (m_Anim) m_Anim.SetBool(STATE_DEATH, true);
					SetDead1(eCauseOfDeath.HIT_TO_WEAPON);
					DestroyLockOn();
				}
				else
				{
					// The damage animation is not started during the attack animation, so hits do
					// not cancel an attack.
					if (!m_Anim.GetBool(STATE_ATTACK1))
					{
						m_Anim.SetBool(STATE_DAMAGE, true);
					}
					// The hit sound plays only when flag is 0.
					if (flag == 0) m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
				}
			}

			base.ExecDamage(damageValue, flag);
		}

		private void CheckDead()
		{
			if (m_MakeMap == null)
			{
				return;
			}
			// Fence and gimmick deaths are checked only while the enemy is running.
			if (m_Object == null || m_State != eAIState.AI_STATE_RUN)
			{
				return;
			}
			ArrayList col_obj_list = m_MakeMap.GetEnemyFenceHit();
			for (int i = 0; i < col_obj_list.Count; ++i)
			{
				GameObject c = col_obj_list[i] as GameObject;
				cChaseCollision col = c.GetComponentInChildren<cChaseCollision>();
				if (col != null)
				{
					if (IsChild(c)) {
						setDeadByGimmick();
						// Removing the entry from the shared fence-hit list uses that hit up, so
						// later checks of the list no longer see it.
						col_obj_list.RemoveAt ( i );
						return;
					}
				}
			}
			if (checkThroughGimmicks ()) {
				setDeadByGimmick ();
			}
		}

		private void setDeadByGimmick(){
			avt = 0;
			m_State = eAIState.AI_STATE_DEAD;
			m_Eai = eEAI.EAI_DEAD;
			if (m_Anim) m_Anim.SetBool(STATE_DEATH, true);
			SetDead1(eCauseOfDeath.HIT_TO_FENCE);
			// With avt set to 0, the gauge receives 0 / m_MaxHP, which empties it.
			if (avu != null) avu.SendMessage("SetGauge", (float)avt / (float)m_MaxHP);
			DestroyLockOn();
		}

		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();

			float dt = UnityEngine.Time.deltaTime;
			float tt = GetDeltaTime();

			// The check runs while m_Eai is FALL as well, because m_State is not changed to FALL
			// here; it only sets the same values again.
			if (m_State != eAIState.AI_STATE_FALL &&
				m_State != eAIState.AI_STATE_KILL &&
				!m_MakeMap.ExistFloor(m_Z)) {
				SetCollision2D(false);
				m_Move2D.SetDirection(0f, -1f);
				m_Eai = eEAI.EAI_FALL;
				m_Drop = .25f;
			}

			float lsz = m_MakeMap.GetLaneSize();
			float csy = m_MakeMap.GetCollision2DScaleY();
			m_X = m_Collision2D.transform.position.x / lsz;
			m_Z = m_Collision2D.transform.position.y / csy;
			if( m_Z < POS_Z_LIMIT ){
				m_Z = POS_Z_LIMIT;
			}

			switch (m_Eai)
			{
				case eEAI.EAI_NONE:
					break;
				case eEAI.EAI_01_RUN:
					CheckDead();
					break;
				case eEAI.EAI_KILL:
					SeSuccession();
					DestroyLockOn();
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();
					m_State = eAIState.AI_STATE_NONE;
					m_Eai = eEAI.EAI_NONE;
					break;
				case eEAI.EAI_FALL:
					m_Y -= m_Drop * tt;
					// When the depth drops below -5 the object is hidden, and the next UpdateA
					// call takes the EAI_KILL branch, which destroys it and resets both states to
					// NONE.
					if (m_Z < - 5.0f) {
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
						m_Eai = eEAI.EAI_KILL;
					}
					break;
			}
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if (m_MakeMap == null) return;

			base.UpdateEnemy(px, pz);
			if (m_AppearWait > 0.0f)
			{
				// The appear countdown only runs while the race is in progress; until it drops
				// below zero, the rest of the update is skipped.
				if (m_MakeMap.IsRaceStatRace())
				{
					m_AppearWait -= UnityEngine.Time.deltaTime;
				}
				if (m_AppearWait < 0.0f)
				{
					m_AppearWait = 0.0f;
					SetRenderer(true);
				}
				else
				{
					return;
				}
			}

			// A zero avt keeps UpdateA running even outside the race or while frozen, so a dead
			// enemy can still fall and be removed.
			if ((m_MakeMap.IsRaceStatRace() && (!Freezed)) || avt == 0)
			{
				switch (m_Type)
				{
					case eAIType.AI_NONE:
						break;
					case eAIType.AI_PATTERN1:
					case eAIType.AI_PATTERN2:
					case eAIType.AI_PATTERN3:
					case eAIType.AI_PATTERN4:
						UpdateA(px, pz);
						break;
				}
			}

			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;

		}

		public void DeadFade()
		{
			SetFadeIn(false);
		}
	}
}
