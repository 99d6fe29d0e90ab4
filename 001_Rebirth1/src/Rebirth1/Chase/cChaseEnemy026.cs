/*
 * Drives one chase-mode enemy from spawn to removal. Static prefab references are loaded once by
 * preload and shared by every instance. EntryEnemy instantiates the prefab, writes its movement
 * parameters from the target array into the mbChaseEnemy026 behaviour, and places its 2D collider.
 * UpdateEnemy then runs each frame: it checks for fence or gimmick hits, starts the closing fade,
 * holds the enemy hidden during its appear delay, runs UpdateA, and finally copies the position
 * back from the behaviour. ExecDamage and the gimmick checks both end in SetDead, which spawns the
 * death effects and particles.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// 追走モードで敵のコントロールを行うクラス
	/// </summary>
	public class cChaseEnemy026 : cChaseEnemy
	{
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne010_003/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";

		/// <summary>
		/// Behaviour component of the spawned object. EntryEnemy writes the AI parameters into it,
		/// and UpdateEnemy reads the m_X, m_Y and m_Z position back from it every frame.
		/// </summary>
		private mbChaseEnemy026 m_Beh;
		/// <summary>
		/// Prefab originals are static, so all instances share them. They are filled only by
		/// preload.
		/// </summary>
		private static GameObject m_EnemyOrg;
		private static GameObject m_HitEffect01Org;
		private static GameObject m_HitEffect02Org;
		private static GameObject m_OutEffect00Org;
		public GameObject m_ScaleObj;
		private Animator m_Anim;
		/// <summary>
		/// Fall rate, set to 0.25 when the floor vanishes. It is scaled by deltaTime and subtracted
		/// from m_Y while falling.
		/// </summary>
		private float m_Drop;
		private string BODY_ROOT = "mdl_all";

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="obj">GameObject.</param>
		public cChaseEnemy026(GameObject obj) : base(obj)
		{
			// Loads the shared prefabs before EntryEnemy needs them. Repeat constructions skip
			// loading because of m_Loaded.
			preload();
			m_Anim = null;
			m_EnemyId = 26;
			IllSize = 1;
		}

		/// <summary>
		/// Guards preload so loading happens once. unload resets it, so the next construction loads
		/// again.
		/// </summary>
		private static bool m_Loaded = false;
		/// <summary>
		/// Delegates to the behaviour, so it is only valid after EntryEnemy has set m_Beh.
		/// </summary>
		private  float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

		public static void preload()
		{
			if (!m_Loaded)
			{
				string ROOTPATH = "Assets/ABResources/Chase/";
				m_EnemyOrg = cResources.Load(ROOTPATH + "Enemy/enemy026.prefab") as GameObject;
				m_HitEffect02Org = cResources.Load(ROOTPATH + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_OutEffect00Org = cResources.Load(ROOTPATH + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_RobotEnemyFadeOut_M_00.prefab") as GameObject;
				mbChaseEnemy026.preload();
				m_Loaded = true;
			}
		}

		/// <summary>
		/// Drops the shared prefab references and the loaded flag, so a later preload reloads
		/// everything.
		/// </summary>
		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect01Org = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;
			mbChaseEnemy026.unload();
			m_Loaded = false;
	   }

		~cChaseEnemy026()
		{
		}

		/// <summary>
		/// 配置する
		/// </summary>
		/// <returns>The enemy.</returns>
		/// <param name="parent">登録するTransform（ChaseItemRoot）.</param>
		/// <param name="kind">敵の種類.</param>
		/// <param name="posX">横座標 （-2 - 2)</param>
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			// No object is created without a map, or when there is no floor at z 10.
			if (m_MakeMap == null)
			{
				return null;
			}

			if (!m_MakeMap.ExistFloor(10f))
			{
				return null;
			}

			// Stage parameter truncated to an int for this enemy's defense.
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_026_DEFENSE);

			m_IsGroup = group;
			// Default lane for kinds not handled below. For example, posX 2 gives lane 0; both
			// handled kinds overwrite this.
			m_X = posX - 2;
			m_Z = 0.0f;
			m_Object = null;
			m_Kind = kind;
			// create object
			m_Object = UnityEngine.Object.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy026>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch (kind)
			{
			case cChaseItem.eItemKind.ENEMY_026_01:
				// posX is in tenths of a lane centred on 20: 25 gives 0.5 and 15 gives -0.5.
				m_X = (posX - 20) * 0.1f;
				// target[0] is a distance ahead of the player in units of 0.3; for example, 3
				// gives 3 × 0.1 / 0.3 = 1.0 added to the player offset.
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				m_Type = eAIType.AI_PATTERN1;
				// パラメータの設定
				m_Beh.ATK01_MOVE_SPD1 = (float)target[1] * 0.1f;
				m_Beh.ATK01_WAIT1 = (float)target[2] * 0.01f;
				m_Beh.ATK01_MOVE_SPD2 = (float)target[3] * 0.1f;
				m_Beh.ATK01_WAIT2 = target[4] > 0 ? (float)target[4] * 0.01f : -1f;
				m_Beh.ATK01_MOVE_SPD3 = (float)target[5] * 0.1f;
				m_Beh.ATK01_REDUCE_ENERGY = target[6];

				m_Object.transform.parent = parent;
				m_Object.name = "enemy026_01";
				m_State = eAIState.AI_STATE_RUN;
				break;
			case cChaseItem.eItemKind.ENEMY_026_02:
				m_X = (posX - 20) * 0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				m_Type = eAIType.AI_PATTERN1;
				// パラメータの設定
				m_Beh.ATK01_MOVE_SPD1 = -(float)target[1] * 0.1f;
				m_Beh.ATK01_WAIT1 = (float)target[2] * 0.01f;
				m_Beh.ATK01_MOVE_SPD2 = (float)target[3] * 0.1f;
				m_Beh.ATK01_WAIT2 = target[4] > 0 ? (float)target[4] * 0.01f : -1f;
				m_Beh.ATK01_MOVE_SPD3 = (float)target[5] * 0.1f;
				m_Beh.ATK01_REDUCE_ENERGY = target[6];

				m_Object.transform.parent = parent;
				m_Object.name = "enemy026_02";
				m_State = eAIState.AI_STATE_RUN;
				break;
			case cChaseItem.eItemKind.ENEMY_026_03:
			case cChaseItem.eItemKind.ENEMY_026_04:
				// These kinds return before any setup below, destroying the instantiated object.
				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				return null;
			// Unlisted kinds keep the posX - 2 lane and z 0, get no parent or name, and still
			// receive the common setup below.
			default:
				break;
			}

			if (m_Object)
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				SetEntry(delay, "Hips", 0.6f, 1f);
				m_Rigidbody2D.mass = 1f;

				// ガード判定用の情報をコピー
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				// Initial sideways step points toward the centre: lane 0.5 gives -0.5, and lane 0
				// or below gives 0.5.
				m_Xadd = (m_X > 0f) ? -0.5f : 0.5f;
				// Lane and depth map to 2D physics space by lane size and Y scale. UpdateA inverts
				// this mapping.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0);
				m_Collision2D.layer = 18; // 敵
										// モデル全部
				SetupAlphaShader("dummy", BODY_ROOT);
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);

				GetObjControl();

				// Only direct children of the control object are searched, and the first one named
				// "scale" wins. If none matches, m_ScaleObj is left unchanged.
				Transform child = m_ObjControl.transform;
				for (int childno = 0; childno < child.childCount; childno++)
				{
					Transform go = child.GetChild(childno);
					if (go == null) continue;
					if (go.name == "scale")
					{
						m_ScaleObj = go.gameObject;
						break;
					}
				}


				// Same direct-child search on the root object for the shadow.
				child = m_Object.transform;
				for (int childno = 0; childno < child.childCount; childno++)
				{
					Transform go = child.GetChild(childno);
					if (go == null) continue;
					if (go.name == "shadow")
					{
						m_ShadowObj = go.gameObject;
						break;
					}
				}

				// Seeds the behaviour's position, since UpdateEnemy copies it back every frame.
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
			}


			return m_Object;
		}

		/// <summary>
		/// 死を設定する
		/// </summary>
		private void SetDead(eCauseOfDeath deadType)
		{
			// Collision is removed first so the dying enemy cannot be hit again while the effects
			// play.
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
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

			m_State = eAIState.AI_STATE_DEAD;
			m_Alpha = 1.0f;
			avt = 0;

			GameObject go = null;
			// Weapon deaths skip the knock-hit effect. The fade-out effect is always spawned, and
			// both are parented to the enemy object.
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
			{
				go = UnityEngine.Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				go.transform.parent = m_Object.transform;
			}

			go = UnityEngine.Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			go.transform.parent = m_Object.transform;

			// Fence deaths emit no life-stream particles. The count comes from the stage
			// parameters.
			if (deadType != eCauseOfDeath.HIT_TO_FENCE)
			{
				int particlecount = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_026_PARTICLE);
				float limit = GM.cBattleParam.GetLimitPointOfEnemyDead(GM.eChaseEnemy.z010001);
				EmitLifeStream(m_Object, 0f, particlecount, limit);
			}

			// ここでモーション設定
			if (m_Anim)
			{
				// A left-side lane (m_X < 0) plays the left death motion.
				m_Beh.SetAnimationParameter((m_X < 0) ? m_Beh.STATE_DEATH_L : m_Beh.STATE_DEATH_R, true);
			}

			ExecDead();
		}

		/// <summary>
		/// 一回のダメージ処理
		/// </summary>
		/// <param name="damageValue"></param>
		/// <param name="flag"></param>
		protected override void ExecDamage(long damageValue, int flag)
		{
			// A dead enemy ignores further damage, including the base handling.
			if (m_State == eAIState.AI_STATE_DEAD)
			{
				return;
			}

			// Zero or negative damage triggers no sound or motion here but is still passed to the
			// base.
			if (damageValue <= 0)
			{
			}
			else if (avt <= 0)
			{
				avt = 0;
				// The hit sound is played only when flag is 0.
				if (flag == 0)
				{
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
				}
				m_State = eAIState.AI_STATE_DEAD;

				// 消滅開始
				SetUniqueFadeIn(false);
				SetDead(eCauseOfDeath.HIT_TO_WEAPON);

				// ここでモーション設定
				m_Beh.SetAnimationParameter((m_X < 0) ? m_Beh.STATE_DEATH_L : m_Beh.STATE_DEATH_R, true);

				DestroyLockOn();
			}
			else
			{
				// se 再生
				if (flag == 0)
				{
					m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
				}
				// モーション設定
				if (m_Beh.m_motionDamageEnable)
				{
					// A player left of the enemy gives the right-side damage motion.
					if (m_MakeMap.GetPlayerX() < m_X)
					{
						m_Beh.SetAnimationParameter(m_Beh.STATE_DAMAGE_R, true);
					}
					else
					{
						m_Beh.SetAnimationParameter(m_Beh.STATE_DAMAGE_L, true);
					}
				}
			}
			// Runs for every live call, including the one that just killed the enemy.
			base.ExecDamage(damageValue, flag);
		}

		/// <summary>
		/// 死亡状態になるか調査
		/// </summary>
		private void CheckDead()
		{
			if (m_MakeMap == null)
			{
				return;
			}

			// Only running enemies can be killed by fences or gimmicks.
			if (m_Object == null || m_State != eAIState.AI_STATE_RUN) return;

			// フェンスに当たっているかどうかを取得する。
			ArrayList arrayList = m_MakeMap.GetEnemyFenceHit();
			for (int i = 0; i < arrayList.Count; i++)
			{
				GameObject hitObject = arrayList[i] as GameObject;
				cChaseCollision col = hitObject.GetComponentInChildren<cChaseCollision>();

				// Stops at the first fence hit belonging to this enemy and removes it from the
				// returned list.
				if (col != null && IsChild(hitObject))
				{
					setDeadByGimmick();
					arrayList.RemoveAt(i);
					return;
				}
			}

			if (checkThroughGimmicks())
			{
				setDeadByGimmick();
			}
		}

		private void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			m_State = eAIState.AI_STATE_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();
			this.avt = 0;
		}

		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();

			float deltaTime = GetDeltaTime();

			// Losing the floor switches to falling, unless the enemy is already falling or being
			// removed.
			if (m_State != eAIState.AI_STATE_FALL &&
				m_State != eAIState.AI_STATE_KILL)
			{
				if (!m_MakeMap.ExistFloor(m_Z))
				{
					SetCollision2D(false);

					m_Move2D.SetDirection(0f, -1f);
					m_State = eAIState.AI_STATE_FALL;
					m_Drop = 0.25f;
				}
			}

			float LaneSize = m_MakeMap.GetLaneSize();
			float Collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			// Recovers lane and depth from the collider; for example, with lane size 2, x = 1
			// gives lane 0.5.
			m_X = m_Collision2D.transform.position.x / LaneSize;
			m_Z = m_Collision2D.transform.position.y / Collision2DScaleY;

			if (m_Z < POS_Z_LIMIT)
			{
				m_Z = POS_Z_LIMIT;
			}

			switch (m_State)
			{
			case eAIState.AI_STATE_NONE:
				break;
			case eAIState.AI_STATE_RUN:
				CheckDead();
				break;
			// Destroys everything once, then switches to NONE so this branch does not repeat.
			case eAIState.AI_STATE_KILL:
				SeSuccession();

				DestroyLockOn();

				UnityEngine.Object.Destroy(m_Object);
				m_Object = null;
				m_ObjControl = null;
				DestroyCollision();

				m_State = eAIState.AI_STATE_NONE;
				break;
			case eAIState.AI_STATE_FALL:
				m_Y -= m_Drop * deltaTime;

				Move2D.m_Dir = Vector3.down;
				Move2D.m_UseTarget = false;
				Move2D.SetDirection(0f, -1f);
				Move2D.SetSpeed(3f);
				// Below depth -5 the object is hidden, and it is destroyed on the next update in
				// the KILL branch.
				if (m_Z < -5f)
				{
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
				}

				break;
			}
		}

		/// <summary>
		/// 毎フレームの更新処理
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			if (m_MakeMap == null)
			{
				return;
			}

			base.UpdateEnemy(px, pz);
			// 接触チェック
			CheckDead();

			// フェードアウト
			if (m_MakeMap.IsRaceStatClosing())
			{
				setFadeOut();
			}

			// The appear delay counts down only during the race. The enemy stays hidden and its AI
			// is skipped until the delay drops below zero.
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

			// The AI runs while racing and not frozen, or at any time once avt is 0, so death and
			// fall handling continue.
			if ((m_MakeMap.IsRaceStatRace() && !this.Freezed) || (avt == 0))
			{
				switch (m_Type)
				{
				case eAIType.AI_NONE:					break;
				case eAIType.AI_PATTERN1:
				case eAIType.AI_PATTERN2:
				case eAIType.AI_PATTERN3:
				case eAIType.AI_PATTERN4:
					UpdateA(px, pz);
					break;
				}
			}

			// The behaviour's position overrides the values UpdateA computed this frame.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;

		}

		/// <summary>
		/// Keeps the closing fade from being set up more than once.
		/// </summary>
		private bool m_fadedOut = false;

		private void setFadeOut()
		{
			if (m_fadedOut || m_Object == null) return;

			m_fadedOut = true;
			Eff_EnemyFade2[] fade2Array = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 fade2 in fade2Array)
			{
				// Only fades that were already running are restarted, so they pick up the new
				// settings.
				bool reStart = fade2.m_DoStart;
				fade2.m_DoStart = true;
				fade2.reverse = true;
				fade2.color_R = 1f;
				fade2.color_G = 1f;
				fade2.color_B = 1f;
				fade2.m_alpha_out = true;
				fade2.m_fade_in = 0.07f;
				fade2.m_start_time = 0f;
				fade2.m_color_start_time = 0f;

				if (reStart)
				{
					fade2.ReStart();
				}
			}
		}

		/// <summary>
		/// フェードイン開始
		/// </summary>
		public void SetUniqueFadeIn(bool val)
		{
			if (m_TargetTrans == null)
			{
				return;
			}

			// false fades the enemy out, hides the lock-on and disables collision; true fades it
			// in.
			if (!val)
			{
				m_Disappear = true;
				SetVisibleLockOn(false);
				SetCollision2D(false);
			}
			Eff_EnemyFade2[] fade2Array = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 fade2 in fade2Array)
			{
				fade2.m_DoStart = true;
				fade2.reverse = !val;
			}
			Eff_EnemyEffFade[] effFadeArray = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade effFade in effFadeArray)
			{
				effFade.m_EffStop = !val;
			}
		}

		/// <summary>
		/// Same white fade as setFadeOut, but unguarded, and it also stops the attached effects.
		/// </summary>
		public void SetUniqueFadeWhite()
		{
			Eff_EnemyFade2[] fade2Array = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 fade2 in fade2Array)
			{
				bool reStart = fade2.m_DoStart;
				fade2.m_DoStart = true;
				fade2.reverse = true;
				fade2.color_R = 1f;
				fade2.color_G = 1f;
				fade2.color_B = 1f;
				fade2.m_alpha_out = true;
				fade2.m_fade_in = 0.07f;
				fade2.m_start_time = 0f;
				fade2.m_color_start_time = 0f;

				if (reStart)
				{
					fade2.ReStart();
				}
			}
			Eff_EnemyEffFade[] effFadeArray = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade effFade in effFadeArray)
			{
				effFade.m_EffStop = true;
			}
		}

	}
}
