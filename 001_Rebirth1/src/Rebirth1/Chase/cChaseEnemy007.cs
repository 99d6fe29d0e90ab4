/*
 * Runs one chase-mode enemy from spawn to removal. Its prefab and effect prefabs are loaded once
 * into static fields that every instance shares. EntryEnemy instantiates the prefab, reads spawn
 * values from stage data and places its 2D collision. UpdateEnemy then waits out the appear delay
 * and hands each frame to UpdateA, a state machine that goes APPEAR, ACCEL1, DECELE, KILL, with
 * FALL when the floor is missing and DEAD after weapon or gimmick hits. Both damage paths end in
 * SetDead, which spawns effects and starts the alpha fade.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.GM;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseEnemy007 : cChaseEnemy
	{
        /// <summary>
        /// Behaviour component found on the spawned instance. Every STATE_ and parameter getter
        /// below reads through it, so those getters only work after EntryEnemy assigns it.
        /// </summary>
        private mbChaseEnemy007      m_Beh                  = null;
        /// <summary>
        /// Static originals shared by all instances. preload fills them and unload clears them;
        /// only clones are ever placed in the scene.
        /// </summary>
        private static GameObject    m_EnemyOrg             = null;

        private static GameObject    m_HitEffect01Org       = null;
        private static GameObject    m_HitEffect02Org       = null;
        private static GameObject    m_InEffect00Org       = null;
        private static GameObject    m_OutEffect00Org       = null;

        private string               MY_NAME                = "enemy007";
	    private string               BODY_ROOT              = "mdl_all";

        private GameObject           m_Stand1               = null;
        private GameObject           m_Stand2               = null;

        private Animator             m_Anim                 = null;

        private bool                 m_HitWall              = false;
        private Quaternion           m_Quat1                = new Quaternion();
        private Quaternion           m_Quat2                = new Quaternion();
        /// <summary>
        /// Signed speed along Z, set by EntryEnemy and applied in ACCEL1 and DECELE.
        /// </summary>
        private float                m_MoveSpeedZ           = 1.0f;
        /// <summary>
        /// Length of the ACCEL1 phase in seconds; APPEAR copies it into avs.
        /// </summary>
        private float                m_MoveTime             = 1.0f;
        private float                m_interTimeMax         = 0.0f;
        private float                m_interTime            = 0.0f;
        /// <summary>
        /// Downward step per time-scale unit that is subtracted from m_Y while falling.
        /// </summary>
        private float                m_Drop                 = 0.0f;

        public cChaseEnemy007(GameObject obj) : base(obj)
		{
			// Calling preload here makes sure the static prefabs exist before EntryEnemy clones
			// them. The m_Loaded guard means only the first construction does the loading.
			preload();
			m_Anim = null;
			m_HitWall = false;
			m_EnemyId = 7;
			IllSize = 1;
		}

		private static bool m_Loaded = false;

		// アニメ名取得
		private string STATE_DEATH         { get { return m_Beh.STATE_DEATH       ; } }
		private string STATE_DAMAGE        { get { return m_Beh.STATE_DAMAGE      ; } }
		private string STATE_ATTACK_BACK   { get { return m_Beh.STATE_ATTACK_BACK ; } }

		// パラメータ取得系
		private float LOCKON_ZPOS        { get { return m_Beh.LOCKON_ZPOS; } }
		private float ATK01_DECELERATION { get { return m_Beh.ATK01_DECELERATION; } }
		private float ATTACK_A_SPEED_Z1  { get { return m_Beh.ATTACK_A_SPEED_Z1; } }
		private float DEAD_ALPHA_SPEED   { get { return m_Beh.DEAD_ALPHA_SPEED; } }
		private float POS_Z_LIMIT        { get { return m_Beh.POS_Z_LIMIT; } }
		private float ATTACK_E_APPEAR_POS { get { return m_Beh.ATTACK_E_APPEAR_POS; } }

		//*****************************************************
		// プリロード処理
		//*****************************************************
		public static void preload()
		{
			// Skips loading when the prefabs are already loaded; unload resets the flag so the
			// next call loads again.
			if (m_Loaded == false)
			{
				string folder      = "Assets/ABResources/Chase/";

				m_EnemyOrg           = cResources.Load(folder + "Enemy/enemy007.prefab") as GameObject;

				m_HitEffect02Org     = cResources.Load(folder + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;

				// 出現エフェクト(存在感強)
				m_InEffect00Org     = cResources.Load(folder + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab") as GameObject;

				// 消滅エフェクト
				m_OutEffect00Org     = cResources.Load(folder + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;

				// Loads the behaviour class's own resources in the same guarded pass.
				mbChaseEnemy007.preload();

				m_Loaded = true;
			}
		}

		//*****************************************************
		// 開放処理
		//*****************************************************
		public static void unload()
		{

			// Drops the static references and clears m_Loaded, so a later constructor reloads
			// everything.
			m_EnemyOrg             = null;
			m_HitEffect01Org       = null;
			m_HitEffect02Org       = null;
			m_InEffect00Org       = null;
			m_OutEffect00Org       = null;


			mbChaseEnemy007.unload();
			m_Loaded = false;
		}

		~cChaseEnemy007()
		{
		}

		//*****************************************************
		// 敵配置
		//*****************************************************
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int[] target)
		{
			// Gives no enemy when no map is set or there is no floor at Z = 10.
			if (m_MakeMap == null) return null;

			if (m_MakeMap.ExistFloor(10f) == false) return null;

			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_007_DEFENSE);

			float playerX = m_MakeMap.GetPlayerX();

			m_IsGroup = group;
			// Converts the lane index to a centred X in tenths. posX 25 gives 0.5 and posX 20
			// gives 0.
			m_X = (posX - 20f) * 0.1f;
			m_Kind = kind;

			m_Object = Object.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy007>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			// Only kinds ENEMY_007_01 to 05 set Z, speed, parent and state, and they read
			// target[0] to target[3]. Other kinds skip this block but still get the shared setup
			// below.
			switch (kind)
			{
				case cChaseItem.eItemKind.ENEMY_007_01:			// 普通
				case cChaseItem.eItemKind.ENEMY_007_02:			// 普通
				case cChaseItem.eItemKind.ENEMY_007_03:			// 普通
				case cChaseItem.eItemKind.ENEMY_007_04:			// 普通
				case cChaseItem.eItemKind.ENEMY_007_05:			// 普通

					// target[0] is a distance ahead of the player offset. For example, 30 × 0.1 /
					// 0.3 = 10 units.
					m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
					m_Type = eAIType.AI_PATTERN1;
					// target[1] picks the sign (0 is positive, anything else negative) and
					// target[3] is in tenths. target[1] = 1 and target[3] = 20 give −2 ×
					// ATTACK_A_SPEED_Z1.
					m_MoveSpeedZ = ((target[1] == 0) ? 1.0f: -1.0f) * target[3] * 0.1f * ATTACK_A_SPEED_Z1;
					// target[2] is in hundredths of a second, so 150 gives a 1.5 s ACCEL1 phase.
					m_MoveTime = target[2] * 0.01f;

					// 親を決定
					m_Object.transform.parent = parent;

					m_Object.transform.localScale = Vector3.one;

					// 状態をスポーンにする
					m_State = eAIState.AI_STATE_APPEAR;

					// レイヤーを敵に
					m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);

					// 親のレイヤーを更新
					m_MakeMap.SetModelLayer(m_Object, 16);

					// ObjControlコンポーネント取得
					GetObjControl();

					break;
			}

			if (m_Object)
			{
				m_Object.name = MY_NAME;
				m_Anim    = m_Object.GetComponentInChildren<Animator>();
				SetEntry(delay, "control", new Vector3(0f, 1f, 0f), 0.6f, 1f, false);
				m_Rigidbody2D.mass = 0.1f;

				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit  = m_Beh.WALL_ATTACK_LIMIT;
				m_side = m_X;
				// Sets a half-lane step that points toward the centre: positive X gives −0.5 and
				// zero or negative X gives +0.5.
				m_Xadd = m_X > 0f ? - 0.5f : 0.5f;

                // Puts the collision object into 2D space, x = lanes × lane size and y = Z ×
                // collision scale. UpdateA divides these back out each frame to refresh m_X and
                // m_Z.
                m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(), 0);
                m_Collision2D.layer = 18;

				SetupAlphaShader("dummy", BODY_ROOT);
			}


			return m_Object;
		}

		//=============================================
		// 倒される処理
		//=============================================
		private	void	SetDead(eCauseOfDeath deadType)
		{
			// コリジョン制御
			SetCollision2D(false);

			// コリジョンを削除
			RemoveCollision();

			// The cause decides below which effects and particles appear.
			m_CauseOfDeath = deadType;

			// アニメーション終了
			if (m_Running && m_ObjControl != null)
			{
				// Stops the object's audio before the death sound so the two don't overlap.
				if (m_ObjControl.audio != null)
				{
					m_ObjControl.audio.Stop();
				}

				m_Running = false;
			}
			
			// Plays the hit sound on every death, whatever the cause.
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

			// 状態を破壊モードにする
			m_State = eAIState.AI_STATE_DEAD;

			// 不透明度を消していく
			m_Alpha = 1.0f;
			
			GameObject obj = null;
			
			// The knock-hit effect spawns only for non-weapon causes, while the fade-out effect
			// below always spawns. Both are parented to the enemy so they follow it as it drifts.
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
			{
				obj = Object.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				obj.transform.parent = m_Object.transform;
			}
			
			obj = Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			obj.transform.parent = m_Object.transform;
			
			// Fence deaths emit no life-stream particles. For other causes the particle index
			// comes from the stage parameters.
			if (deadType != eCauseOfDeath.HIT_TO_FENCE)
			{
				int  index = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_007_PARTICLE);
				float limit = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z003001);
				EmitLifeStream(m_Object, 0f, index, limit);
			}

			// アニメーション開始
			if (m_Anim)
			{
				m_Anim.SetBool(STATE_DEATH, true);
			}

			// ここまで来たら確実に倒すことになるので、死亡処理を開始
			ExecDead();
		}

		//=============================================
		// ダメージ
		//=============================================
		protected override void ExecDamage(long damageValue, int flag)
		{
			// Damage after death is ignored entirely, base processing included.
			if (m_State == eAIState.AI_STATE_DEAD) return;
			
			if(damageValue > 0)
			{
				// When avt is at or below zero the hit is fatal; it is clamped to 0 before the
				// death path starts.
				if(avt <= 0)
				{
					avt = 0;

					// flag 0 plays the hit sound here; other flag values stay silent.
					if (flag == 0)
					{
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}

					// 状態をやられにする
					m_State = eAIState.AI_STATE_DEAD;

					// Fade-in is switched off before SetDead so the alpha fade that SetDead starts
					// is not opposed.
					SetFadeIn(false);

					SetDead(eCauseOfDeath.HIT_TO_WEAPON);

					// ロックオンマーカー削除
					DestroyLockOn();
				}
				else
				{
					if (flag == 0)
					{
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}
					
					m_Anim.SetBool(STATE_DAMAGE, true);		// ダメージ
					
					// On a hit the enemy survives, each child cChaseCollision on layer 11 has its
					// BoxCollider disabled. Nothing in this class turns them back on.
					cChaseCollision[] colls = m_Object.GetComponentsInChildren<cChaseCollision>();
					foreach(cChaseCollision col in colls)
					{
						if(col.gameObject.layer == 11)
						{
							BoxCollider c = col.gameObject.GetComponent<BoxCollider>();
							if(c)
							{
								c.enabled = false;
							}
						}
					}
				}
			}

			// Base damage handling runs for every call that reaches here, including zero or
			// negative damage.
			base.ExecDamage(damageValue, flag);
			
			return;
		}
		
		//=============================================
		// 生死チェック(衝突判定関係)
		//=============================================
		private void CheckDead()
		{
			if (m_MakeMap == null) return;

			// Dead, killed or falling enemies no longer test gimmicks.
			if (m_Object == null || m_State == eAIState.AI_STATE_DEAD || m_State == eAIState.AI_STATE_KILL || m_State == eAIState.AI_STATE_FALL) return;
			
			// ギミックへの衝突
			ArrayList fences = m_MakeMap.GetEnemyFenceHit();
			// The first fence whose object passes IsChild kills the enemy. That entry is removed
			// from the map's shared list so it isn't matched again, and the method returns at
			// once.
			for(int i = 0; i < fences.Count; i++)
			{
				GameObject hitObj = fences[i] as GameObject;
				
				cChaseCollision hitCol = hitObj.GetComponentInChildren<cChaseCollision>();
				if(hitCol != null && IsChild(hitObj))
				{
					setDeadByGimmick();
					fences.RemoveAt(i);
					return;
				}
			}

			// 透かし看板に対しチェック
			if(checkThroughGimmicks())
			{
				// A hit on a see-through signboard counts as a gimmick death as well.
				setDeadByGimmick();
			}
		}
		
		//=============================================
		// ギミックで倒される処理
		//=============================================
		private void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			
			// 状態をやられにする
			m_State = eAIState.AI_STATE_DEAD;
			
			SetDead(eCauseOfDeath.HIT_TO_FENCE);
			
			// ロックオンマーカー削除
			DestroyLockOn();
			
			// Zeroed after SetDead so later damage checks take the fatal branch; ExecDamage then
			// returns early anyway because the state is DEAD.
			avt = 0;
		}

		//*****************************************************
		// 毎フレームの更新(AI_PATTERN1用)
		//*****************************************************
		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();

			// Real frame time drives the phase timers, while GetDeltaTime's scale drives alpha and
			// drop.
			float delta = Time.deltaTime;
			float timeScale = GetDeltaTime();

			// 足場チェック
			if(m_State != eAIState.AI_STATE_FALL && m_State != eAIState.AI_STATE_KILL && !m_MakeMap.ExistFloor(m_Z))
			{
				// With no floor under it, a just-spawned enemy is hidden and removed without
				// falling. An active one loses its 2D collision, is steered downward and switches
				// to FALL.
				if(m_State == eAIState.AI_STATE_APPEAR)
				{
					m_Object.SetActive(false);
					m_State = eAIState.AI_STATE_KILL;
				}
				else
				{
					SetCollision2D(false);
					m_Move2D.SetDirection(0, -1f);
					m_State = eAIState.AI_STATE_FALL;
					m_Drop = 0.25f;
				}
			}
			
			// 位置取得
			float laneSize = m_MakeMap.GetLaneSize();
            float collision2Dscale = m_MakeMap.GetCollision2DScaleY();
			// Reads the physics-driven position back into lane and Z units, reversing the mapping
			// used in EntryEnemy.
			m_X = m_Collision2D.transform.position.x / laneSize;
            m_Z = m_Collision2D.transform.position.y / collision2Dscale;

			switch (m_State)
			{
				case eAIState.AI_STATE_NONE:			// アクティブでない
					break;

				case eAIState.AI_STATE_APPEAR:
					m_Y = 0.0f;

					SetFadeIn(true);

					// avs becomes the ACCEL1 countdown, for example 1.5 s from target[2] = 150.
					avs = m_MoveTime;
					
					m_State = eAIState.AI_STATE_ACCEL1;

					// 入場エフェクト
					GameObject effA;
					effA = Object.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					effA.transform.parent = m_Object.transform;

					CheckDead();
					break;

				case eAIState.AI_STATE_ACCEL1:			// 加速

					if (avs > 0f)
					{
						avs -= delta;
						if (avs < 0f)
						{
							GameObject eff;
							eff = Object.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
							eff.transform.parent = m_Object.transform;

							avs = 1.2f;
							SetFadeIn(false);
							m_Move2D.SetDirection(0, 0f);
							m_State = eAIState.AI_STATE_DECELE;
						}
					}

					m_Move2D.SetDirection(0, m_MoveSpeedZ);

					if (m_Running == false)
					{
						m_Running = true;
					}

					CheckDead();
					
					break;
					
				case eAIState.AI_STATE_DECELE:			// 減速
					// Keeps moving until the 1.2 s run out, then moves to KILL; avs is clamped to
					// 0.
					if (avs > 0.0f)
					{
						m_Move2D.SetDirection(0, m_MoveSpeedZ);
						avs -= delta;
						if (avs < 0.0f)
						{
							avs = 0.0f;
							m_State = eAIState.AI_STATE_KILL;
						}
					}
					break;
					
				case eAIState.AI_STATE_DEAD:			// 死んでいる
					m_Move2D.SetDirection(0.0f, -0.1f);
					// Alpha loses 0.01 per time-scale unit, so at scale 1 per frame it reaches
					// zero after 100 frames.
					m_Alpha -= 0.01f * timeScale;
					
					if (m_Alpha < 0.0f) m_Alpha = 0.0f;

					// Removal happens once the enemy has faded out or sunk below Z −5, whichever
					// comes first.
					if (m_Z < -5.0f || m_Alpha == 0.0f)
					{
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
					break;
					
				// Destroys the object and its collision, then parks in NONE, which does nothing on
				// later frames.
				case eAIState.AI_STATE_KILL:
					DestroyLockOn();
					Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();
					m_State = eAIState.AI_STATE_NONE;
					break;

				case eAIState.AI_STATE_FALL:
					DestroyLockOn();
					// m_Y drops 0.25 per time-scale unit until Z falls below −5.
					m_Y -= m_Drop * timeScale;
					if (m_Z < -5.0f)
					{
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
					break;
			}
		}

		//*****************************************************
		// 毎フレームの更新
		//*****************************************************
		public override void UpdateEnemy(float px, float pz)
		{
			// Gimmick hits are checked before base processing and before the appear wait, so they
			// apply even while the enemy is still hidden.
			CheckDead();

			base.UpdateEnemy(px, pz);

			// 出現時間
			if (m_AppearWait > 0.0f)
			{
				// レース中以外はカウントダウンしない
				if (m_MakeMap.IsRaceStatRace())
				{
					// The appear delay counts down only while the race is running.
					m_AppearWait -= Time.deltaTime;
				}
				
				// The renderer is shown only when the wait crosses zero; until then the method
				// returns and no AI runs.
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

			// 寿命
			if (UpdateAge())
			{
				// When UpdateAge reports true the enemy's lifetime is over and no AI update runs.
				return;
			}

			// All four pattern types share UpdateA; only AI_NONE skips it.
			switch (m_Type)
			{
			case eAIType.AI_NONE:			// AIが無い(処理しない)
				break;

			case eAIType.AI_PATTERN1:		// パターン1
            case eAIType.AI_PATTERN2:		// パターン2
            case eAIType.AI_PATTERN3:		// パターン3
            case eAIType.AI_PATTERN4:		// パターン4
				UpdateA(px, pz);
				break;
			}
		}
	}
}
