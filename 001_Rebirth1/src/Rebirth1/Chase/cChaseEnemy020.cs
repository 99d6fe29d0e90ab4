/*
 * Drives one chase-stage enemy: the static preload caches shared prefabs, EntryEnemy instantiates
 * the model and copies spawn parameters into its mbChaseEnemy020 behaviour, and UpdateEnemy
 * advances it each frame. Each frame runs the base update, a fence and gimmick death check, the
 * appearance delay countdown, then UpdateA for pattern AI types, and finally copies the position
 * back from the behaviour. Death from weapon damage, fences or gimmicks goes through SetDead,
 * while falling off the floor ends in the EAI_KILL cleanup. The constructor calls preload, so the
 * cached prefab exists before EntryEnemy instantiates it.
 */
using Rebirth1.Sys;
using Rebirth1.GM;
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase
{
	public class cChaseEnemy020 : cChaseEnemy
	{
		/// <summary>
		/// Class-local sub-state kept in m_Eai beside the base m_State; EntryEnemy starts it at
		/// EAI_01_RUN and UpdateA switches on it.
		/// </summary>
		public enum eEAI
		{
			EAI_NONE,
			EAI_FALL,
			EAI_DEAD,
			EAI_KILL,
			EAI_01_RUN,
		};

		public const string	EFFPATH	= "Assets/ABResources/Chase/" + "Effect/Enemy/NormalEnemy/ne004_001/";

		private string	BODY_ROOT	= "en_007_001_body";

		public eEAI m_Eai;
		private mbChaseEnemy020 m_Beh;

		/// <summary>
		/// Prefab originals shared by all instances; preload fills them once and unload clears
		/// them.
		/// </summary>
		private static GameObject	m_Enemy20Org;
		private static GameObject	m_HitEffect01Org;
		private static GameObject	m_HitEffect02Org;
		private static GameObject	m_OutEffect00Org;

		private Animator m_Anim;

		private Quaternion	m_Quat1;
		private Quaternion	m_Quat2;

		private float	m_interTimeMax;
		private float	m_interTime;

		/// <summary>
		/// Fall rate, set to 0.25 when the floor disappears and scaled by GetDeltaTime in the
		/// EAI_FALL step.
		/// </summary>
		private float m_Drop;

		public cChaseEnemy020(GameObject obj) : base(obj)
		{
			preload();

			m_Anim	= null;
			m_EnemyId = 20;
			IllSize = 1;
		}

		/// <summary>
		/// Guards preload so assets load once; unload resets it so the next preload reloads.
		/// </summary>
		private static bool m_Loaded = false;

		/// <summary>
		/// These forward to the behaviour, so they can be read only after EntryEnemy has assigned
		/// m_Beh.
		/// </summary>
		private string STATE_DEATH { get { return m_Beh.STATE_DEATH; } }
		private string STATE_DAMAGE { get { return m_Beh.STATE_DAMAGE; } }
		private float LOCKON_POS_Z { get { return m_Beh.LOCKON_POS_Z; } }
		private float DEAD_MOVE_SPD { get { return m_Beh.DEAD_MOVE_SPD; } }
		private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

		public static void preload()
		{
			if (!m_Loaded) {
				string chase = "Assets/ABResources/Chase/";
				m_Enemy20Org  		= cResources.Load(chase + "Enemy/enemy020.prefab")													as GameObject;
				m_HitEffect02Org	= cResources.Load(chase + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") 			as GameObject;
				m_OutEffect00Org	= cResources.Load(chase + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
				
				mbChaseEnemy020.preload();
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Enemy20Org = null;
			m_HitEffect01Org = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;

			mbChaseEnemy020.unload();
			m_Loaded = false;
		}

		~cChaseEnemy020()
		{

		}

		/// <summary>
		/// Returns null with no map, with no floor at 10, or for kinds 02 to 04, which are
		/// instantiated and then destroyed at once.
		/// </summary>
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			if (m_MakeMap == null) {
				return null;
			}

			if (!m_MakeMap.ExistFloor(10)) {
				return null;
			}

			// DEFENCE
			m_Defense = (int) m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_020_DEFENSE);
			m_IsGroup = group;

			// 位置
			m_X = posX - 2.0f;
			m_Z = 0.0f;
			m_Object = null;
			m_Kind = kind;

			m_Type = eAIType.AI_NONE;

			// オブジェクト
			m_Object = (GameObject) GameObject.Instantiate(m_Enemy20Org, m_Enemy20Org.transform.position, m_Enemy20Org.transform.rotation);
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy020>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch (kind) {
				case cChaseItem.eItemKind.ENEMY_020_01:

					// Spawn column and depth, for example posX 25 gives x 0.5, and target[0] 30
					// gives z equal to the player offset plus 10, since 0.1 / 0.3 divides by
					// three.
					float x = (posX - 20.0f) * 0.1f;
					float z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;

					m_X = x;
					m_Z = z;

					m_Object.transform.parent = parent;
					m_Object.name = "enemy020_01";

					m_State = eAIState.AI_STATE_RUN;

					// Reads target[1] to target[6], so target needs at least seven entries;
					// non-positive waits and speeds fall back to 1 (WAIT2 to 0), and waits scale
					// by 0.01, so 50 becomes 0.5.
					m_Beh.ATK01_WAIT1		= ((target[1] <= 0) ? 1 : target[1]) * 0.01f;
					m_Beh.ATK01_SPEED1		= ((target[2] <= 0) ? 1 : target[2]) * 1.0f;
					m_Beh.ATK01_WAIT2		= ((target[3] <= 0) ? 0 : target[3]) * 0.01f;
					m_Beh.ATK01_WAIT5		= ((target[4] <= 0) ? 1 : target[4]) * 0.01f;
					m_Beh.ATK01_SPEED2		= ((target[5] <= 0) ? 1 : target[5]) * 1.0f;
					m_Beh.ATK01_SKIP		= target[6] > 0;
					break;

				case cChaseItem.eItemKind.ENEMY_020_02:
				case cChaseItem.eItemKind.ENEMY_020_03:
				case cChaseItem.eItemKind.ENEMY_020_04:
					Object.Destroy(m_Object);
					m_Object = null;
					return null;
			}

			// Still set here only for ENEMY_020_01 or an unlisted kind.
			if (m_Object) {
				m_Anim = m_Object.GetComponentInChildren<Animator>();

				Transform[] children = m_Object.GetComponentsInChildren<Transform>();
				// If several children are named Hips, the last one found becomes the emitter.
				foreach (Transform child in children) {
					if (child.name == "Hips") {
						m_Emitter = child.gameObject;
					}
				}

				SetEntry(delay, "Hips", 0.6f, 0.65f);

				m_Rigidbody2D.mass = 1;

				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

				// Lane coordinates are multiplied by lane size and collision Y scale here; UpdateA
				// divides by the same values to read them back.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0.0f);	
				m_Collision2D.layer = cMakeMap.LAYER_HIT2D_0;

				SetupAlphaShader("dummy", BODY_ROOT);

				m_MakeMap.SetCollisionLayer(m_Object, -1,
					RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, cMakeMap.LAYER_MDL_ENEMY);

				GetObjControl();

				//	親に同期
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;

				m_Eai = eEAI.EAI_01_RUN;
			}

			return m_Object;
		}

		/// <summary>
		/// Collision is turned off first so no further hit arrives during the death sequence. The
		/// knock-hit effect is skipped for weapon deaths, the fade-out effect is always spawned,
		/// and fence deaths emit no life-stream particles.
		/// </summary>
		private void SetDead(eCauseOfDeath deadType)
		{
			SetCollision2D(false);
			RemoveCollision();

			m_CauseOfDeath = deadType;

			if(m_Running && m_ObjControl != null){
				// for continue BGM.
				if(m_ObjControl.audio != null){ m_ObjControl.audio.Stop(); }
				m_Running = false;
			}
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );

			m_State = eAIState.AI_STATE_DEAD;

			m_Alpha = 1.0f;
			avt = 0;

			GameObject obj = null;

			if (deadType != eCauseOfDeath.HIT_TO_WEAPON) {
				obj = (GameObject) GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation);
				obj.transform.parent = m_Object.transform;
			}

			obj = (GameObject) GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation);
			obj.transform.parent = m_Object.transform;

			if (deadType != eCauseOfDeath.HIT_TO_FENCE) {
				int emitterBase = (int)	m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_020_PARTICLE);
				float limitPoint = cBattleParam.GetLimitPointOfEnemyDead( eChaseEnemy.z007001 );
				EmitLifeStream(m_Object, 0.0f, emitterBase, limitPoint);
			}

			ExecDead();
		}

		/// <summary>
		/// Reuses an existing cChaseAttackInfo on the object, adding one only when none is present.
		/// </summary>
		private void SetAttackInfo(cChaseStageParam.eStageParamKind kind, float decval)
		{
			cChaseAttackInfo att = m_Object.GetComponent<cChaseAttackInfo>();
			if (att == null) {
				att = m_Object.AddComponent<cChaseAttackInfo>();
			}

			att.m_Kind = kind;
			att.m_SpeedDeceleration = decval;
		}

		/// <summary>
		/// Hits are ignored once dead. Zero or negative damage reaches only the base call; with avt
		/// at zero or below the hit kills, otherwise the behaviour plays its damage reaction. The
		/// base call runs in both cases, including after the kill.
		/// </summary>
		protected override void ExecDamage(long damageValue, int flag)
		{
			// 死亡ジャンプ中は無敵
			if (m_State == eAIState.AI_STATE_DEAD) {
				return;
			}
			if ( damageValue <= 0L ){
			} else if (avt <= 0) {
				avt = 0;

				// 剣による一撃死は効果音を鳴らして感触を抜群にする
				if ( flag == 0 ){ m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT ); }
				m_Beh.StopAudio( m_Beh.SE_RUN_LOOP );

				m_State = eAIState.AI_STATE_DEAD;
				SetFadeIn(false);
				SetDead(eCauseOfDeath.HIT_TO_WEAPON);
				m_Anim.SetBool(STATE_DEATH, true);

				DestroyLockOn();

			} else {
				// 剣による攻撃はノックバックさせない
				if ( flag == 0 ){ m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT ); }

				m_Beh.Damage();
			}

			base.ExecDamage(damageValue, flag);
		}

		/// <summary>
		/// Runs only while the enemy is in the run state. A fence hit whose object is a child of
		/// this enemy kills it, and that entry is removed from the shared list so it is not matched
		/// again.
		/// </summary>
		private void CheckDead()
		{
			if (m_MakeMap == null) {
				return;
			}

			if (m_Object == null || m_State != eAIState.AI_STATE_RUN) {
				return;
			}

			ArrayList um = m_MakeMap.GetEnemyFenceHit();
			for (int i = 0; i < um.Count; i++) {
				GameObject to = um[i] as GameObject;
				cChaseCollision col = to.GetComponentInChildren<cChaseCollision>();
				if (col != null) {

					if (IsChild(to)) {
						setDeadByGimmick();
						um.RemoveAt(i);
						return;
					}
				}
			}

			if (checkThroughGimmicks()) {
				setDeadByGimmick();
			}
		}

		private void setDeadByGimmick()
		{
			m_Beh.PlayAudio( m_Beh.SE_SWORD_HIT );

			m_State = eAIState.AI_STATE_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();

			// Cleared after SetDead, which also zeroes it.
			avt = 0;
		}

		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();

			float deltaTime = Time.deltaTime;
			float deltaTime2 = GetDeltaTime();

			// Losing the floor under m_Z switches to falling, with no collision and a downward
			// direction.
			if (m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL) {
				if (!m_MakeMap.ExistFloor(m_Z)) {
					SetCollision2D(false);
					m_Move2D.SetDirection(0, -1);
					m_Eai = eEAI.EAI_FALL;
					m_Drop = 0.25f;
				}
			}

			// 通常＋ジャンプ台
			float laneSize = m_MakeMap.GetLaneSize();
			float scaleY = m_MakeMap.GetCollision2DScaleY();

			// Rebuilds lane coordinates from the 2D collision position, then clamps depth to
			// POS_Z_LIMIT.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / scaleY;

			if (m_Z < POS_Z_LIMIT) {
				m_Z = POS_Z_LIMIT;
			}

			switch (m_Eai) {
				default:
					break;

				case eEAI.EAI_01_RUN:
				{
					CheckDead();
					break;
				}

				// Final cleanup after a fall; once m_Object is null, CheckDead returns early on
				// later frames.
				case eEAI.EAI_KILL:
				{
					SeSuccession();
					DestroyLockOn();
					Object.Destroy(m_Object);					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();
					m_State = eAIState.AI_STATE_NONE;
					m_Eai = eEAI.EAI_NONE;
					break;
				}

				case eEAI.EAI_FALL:
						// Lowers m_Y each frame; once m_Z is below -5 the object is hidden and the
						// next frame runs the EAI_KILL cleanup.
						m_Y -= m_Drop * deltaTime2;

						if (m_Z < -5.0f) {
							m_Object.SetActive(false);
							m_State = eAIState.AI_STATE_KILL;
							m_Eai = eEAI.EAI_KILL;
						}
						break;
			}
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if (m_MakeMap == null) {
				return;
			}

			base.UpdateEnemy(px, pz);
			CheckDead();

			// The appearance delay counts down only while the race is running; when it drops below
			// zero the renderer is shown and the update continues in the same frame.
			if (m_AppearWait > 0.0f) {
				if (m_MakeMap.IsRaceStatRace()) {
					m_AppearWait -= Time.deltaTime;
				}

				if (m_AppearWait < 0.0f) {
					m_AppearWait = 0.0f;
					SetRenderer(true);
				} else {
					return;
				}
			}

			// By operator precedence this reads as (race running and not frozen) or avt equal to
			// zero.
			if (m_MakeMap.IsRaceStatRace() && !Freezed || avt == 0) {
				switch (m_Type) {
					default:
					case eAIType.AI_NONE:
						break;

					case eAIType.AI_PATTERN1:
					case eAIType.AI_PATTERN2:
					case eAIType.AI_PATTERN3:
					case eAIType.AI_PATTERN4:
						UpdateA(px, pz);						break;
				}
			}
			// The behaviour's position overwrites whatever UpdateA computed this frame.
			m_X		= m_Beh.m_X;
			m_Y		= m_Beh.m_Y;
			m_Z		= m_Beh.m_Z;
		}

		public void SetFadeIn(bool val)
		{
			base.SetFadeIn(val);
		}
	}
}
