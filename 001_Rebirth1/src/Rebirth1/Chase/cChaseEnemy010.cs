/*
 * Drives one chase-mode enemy cloned from a shared prefab. EntryEnemy places and configures an
 * instance from a map item kind and its target values, and UpdateEnemy then advances it each frame
 * through the state machine in UpdateA. Items 01 and 02 rise, run along Z, wind up and dash. Items
 * 03 and 04 fade in and run diagonally off the bottom. Item 05 walks to a set lane, spin-dashes at
 * the player and bounces off a side wall. Tuning values come from the mbChaseEnemy010 component on
 * the instance, so EntryEnemy must run before any update, and damage or fence hits route through
 * SetDead into a fading death.
 */
using UnityEngine;
using System.Collections;

using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1.Chase;

namespace Rebirth1.Chase
{
	public class cChaseEnemy010 : cChaseEnemy
	{
		private string MY_NAME = "enemy010";
		private string BODY_ROOT = "mdl_all";

		/// <summary>
		/// Indices into the clip array of the cChaseAudioClip found on the instance; the member
		/// order must match that array's order.
		/// </summary>
		enum eACID
		{
			SE_HOUND_APPEAR = 0,
			SE_HOUND_ERASE,
			SE_HOUND_RUN,
			SE_HOUND_SPIN_ATTACK_LOOP,
			SE_SWORD_HIT,
		};

		/// <summary>
		/// Prefabs shared by all instances, filled once by preload and cleared by unload; each
		/// instance clones them with Instantiate.
		/// </summary>
		private static GameObject m_EnemyOrg;
		private static GameObject m_HitEffect01Org;
		private static GameObject m_HitEffect02Org;
		private static GameObject m_InEffect00Org;
		private static GameObject m_OutEffect00Org;
		private static GameObject m_Eff_Attack_00Org;

		/// <summary>
		/// Pivots created only for item ENEMY_010_05: m_Stand1 takes over the model's children and
		/// is rotated during the spin attack, while m_Stand2's rotation is only read as a slerp
		/// target.
		/// </summary>
		private GameObject m_Stand1 = null;
		private GameObject m_Stand2 = null;

		private Animator m_Anim;
		/// <summary>
		/// Set once the spin dash reaches a side wall, so the bounce in AI02D_STATE_DECELE happens
		/// one time per instance.
		/// </summary>
		private bool m_HitWall;

		/// <summary>
		/// Per-instance timing and speed for items 01 and 02, computed from the target array in
		/// EntryEnemy; the states that read them are reached only by those items.
		/// </summary>
		private float m_MoveSpeedZ = 1.0f;
		private float m_MoveTime = 1.0f;
		private float m_BeforeAttackTime = 1.0f;
		private float m_AttackTime = 1.0f;
		private float m_AttackSpeedZ = 1.0f;

		/// <summary>
		/// Start and end rotations for the stand slerp, driven by m_interTime counting down from
		/// m_interTimeMax.
		/// </summary>
		private Quaternion m_Quat1;
		private Quaternion m_Quat2;
		private float m_interTimeMax;
		private float m_interTime;
		/// <summary>
		/// Rate at which m_Y sinks after the floor vanishes under a moving enemy.
		/// </summary>
		private float m_Drop;

		private cChaseAudioClip m_AudioClip;
		private GameObject m_Eff_Attack;

		/// <summary>
		/// These forwarding properties read m_Beh, so they are only valid once EntryEnemy has
		/// assigned it from the instantiated prefab.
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

		private string STATE_ATTACK_BACK
		{
			get
			{
				return m_Beh.STATE_ATTACK_BACK;
			}
		}

		private float LOCKON_ZPOS
		{
			get
			{
				return m_Beh.LOCKON_ZPOS;
			}
		}

		private float ATK01_DECELERATION
		{
			get
			{
				return m_Beh.ATK01_DECELERATION;
			}
		}

		private float ATTACK_A_SPEED_Z1
		{
			get
			{
				return m_Beh.ATTACK_A_SPEED_Z1;
			}
		}

		private float ATTACK_D_APPEAR_WAIT
		{
			get
			{
				return m_Beh.ATTACK_D_APPEAR_WAIT;
			}
		}

		private float ATTACK_D_SPEED_X
		{
			get
			{
				return m_Beh.ATTACK_D_SPEED_X;
			}
		}

		private float ATTACK_D_SPEED_Z
		{
			get
			{
				return m_Beh.ATTACK_D_SPEED_Z;
			}
		}

		private float ATTACK_D_APPEAR_POS
		{
			get
			{
				return m_Beh.ATTACK_D_APPEAR_POS;
			}
		}

		private float ATTACK_D_POS_Z
		{
			get
			{
				return m_Beh.ATTACK_D_POS_Z;
			}
		}

		private float ATTACK_D_ATTACK_WAIT0
		{
			get
			{
				return m_Beh.ATTACK_D_ATTACK_WAIT0;
			}
		}

		private float ATTACK_D_ATTACK_WAIT
		{
			get
			{
				return m_Beh.ATTACK_D_ATTACK_WAIT;
			}
		}

		private float ATTACK_D_ATTACK_SPEED
		{
			get
			{
				return m_Beh.ATTACK_D_ATTACK_SPEED;
			}
		}

		private float ATTACK_D_ATTACK_WALL
		{
			get
			{
				return m_Beh.ATTACK_D_ATTACK_WALL;
			}
		}

		private float ATTACK_D_ROLL_TIME1
		{
			get
			{
				return m_Beh.ATTACK_D_ROLL_TIME1;
			}
		}

		private float ATTACK_D_ROLL_TIME2
		{
			get
			{
				return m_Beh.ATTACK_D_ROLL_TIME2;
			}
		}

		private float DEAD_ALPHA_SPEED
		{
			get
			{
				return m_Beh.DEAD_ALPHA_SPEED;
			}
		}

		private float POS_Z_LIMIT
		{
			get
			{
				return m_Beh.POS_Z_LIMIT;
			}
		}

		private float ATTACK_E_APPEAR_POS
		{
			get
			{
				return m_Beh.ATTACK_E_APPEAR_POS;
			}
		}

		private const float ATTACK_EFFECT_TIME = 0.5f;
		private mbChaseEnemy010 m_Beh;
		/// <summary>
		/// Guards preload so the shared prefabs load once, until unload resets it.
		/// </summary>
		static bool m_Loaded = false;

		/// <summary>
		/// Loads the shared prefabs on first construction and tags the instance with enemy id 10;
		/// no scene object exists until EntryEnemy runs.
		/// </summary>
		public cChaseEnemy010(GameObject obj) : base(obj)
		{
			preload ();
			m_Anim = null;
			m_HitWall = false;
			m_EnemyId = 10;
			IllSize = 1;
		}

		public static void preload()
		{
			if ( m_Loaded == false )
			{
				string header = "Assets/ABResources/Chase/";
				m_EnemyOrg = cResources.Load(header + "Enemy/enemy010.prefab") as GameObject;
				m_HitEffect02Org = cResources.Load(header + "Effect/Enemy/Boss/Common000/Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_InEffect00Org = cResources.Load(header + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeIn_M_00.prefab")as GameObject;
				m_OutEffect00Org = cResources.Load(header + "Effect/Enemy/Boss/Common000/Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;
				m_Eff_Attack_00Org = cResources.Load(header + "Effect/Enemy/Eff_Enemy002_Attack_00.prefab") as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect01Org = null;
			m_HitEffect02Org = null;
			m_InEffect00Org = null;
			m_OutEffect00Org = null;
			m_Eff_Attack_00Org = null;
			m_Loaded = false;
		}

		~cChaseEnemy010()
		{
		}

		/// <summary>
		/// Creates and positions the scene object for one map item and also keeps it in m_Object.
		/// It returns null when the map is unset, when the kind's floor check fails, or when the
		/// kind matches no case.
		/// </summary>
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind,
											  int posX, bool group, int delay, int[] target)
		{
			if ( m_MakeMap == null )
			{
				return null;
			}
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_010_DEFENSE);
			float playerX = m_MakeMap.GetPlayerX();
			int size;

			// マップに設定されているモデルのオフセットを
			// 考慮してモデルを設置
			m_IsGroup = group;
			// posX holds a size in its hundreds and a lane in the rest: posX 215 gives size 2,
			// lanePosX 15 and m_X 13.0.
			size = posX / 100;
			int lanePosX = posX - (size * 100);
			m_X = (float)lanePosX -2.0f;
			m_Z = 0.0f;
			m_Object = null;

			m_Kind = kind;
			avv = target[0];
			switch(kind)
			{
				// 地面から出現（速度可変）
				case cChaseItem.eItemKind.ENEMY_010_01:
				case cChaseItem.eItemKind.ENEMY_010_02:
					// Items 01 and 02 overwrite that lane value: posX 25 gives m_X 0.5, and
					// target[0] 3 puts m_Z at the player offset plus 1.0.
					m_X = ((float)posX - 20.0f) * 0.1f;
					m_Z = m_MakeMap.GetPlayerOffset() + (float)(target[0] * 0.1f) / 0.3f;

					// もし地面が存在しなかったら居ないものとして扱う
					if ( !m_MakeMap.ExistFloor(m_Z) )
					{
						return null;
					}
					m_Type = eAIType.AI_PATTERN1;
					m_Object = GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy010>();
					// target[1] picks direction, with 0 meaning run toward +Z and dash toward -Z;
					// target[3] 5 makes the run speed 0.5 times ATTACK_A_SPEED_Z1. The times in
					// target[2], [4] and [5] are in hundredths of a second.
					m_MoveSpeedZ = ((target[1] == 0) ? 1.0f : -1.0f) * (target[3]*0.1f) *ATTACK_A_SPEED_Z1;
					m_MoveTime = (float)target[2]*0.01f;
					m_BeforeAttackTime = (float)target[4]*0.01f - 0.5f;		// モーションの都合　0.5秒後に攻撃のモーション
					// target[4] 100 leaves 0.5 here, while target[4] 30 gives -0.2 and is raised
					// to the floor value.
					if ( m_BeforeAttackTime < 0.04f ) // モーション関係のため連続して処理がされないように32フレームだけ確保する
					{
						m_BeforeAttackTime = 0.04f;
					}
					m_AttackTime = (float)target[5]*0.01f;
					m_AttackSpeedZ = ((target[1] == 0) ? -1.0f : 1.0f) * (target[6]*0.1f) *ATTACK_A_SPEED_Z1;

					// Parenting comes first, then the local scale is reset so the clone keeps unit
					// size under the new parent.
					m_Object.transform.parent = parent;
					m_Object.transform.localScale = Vector3.one;
					m_State = eAIState.AI_STATE_APPEAR;
					m_MakeMap.SetCollisionLayer(m_Object, 
												-1,
												RigidbodyInterpolation.Interpolate, 
												CollisionDetectionMode.Continuous);
					m_MakeMap.SetModelLayer(m_Object,16);
					// GetObjControl runs after parenting; the m_ObjControl it fills is used later
					// as the source for the run and spin sounds and, for item 05, as the parent of
					// the stand pivots.
					GetObjControl();
					break;

				// 上から降ってくる（即リスキル防止を兼ねて）
				case cChaseItem.eItemKind.ENEMY_010_03:
					// もし地面が存在しなかったら居ないものとして扱う
					if ( !m_MakeMap.ExistFloor(-10.0f) )
					{
						return null;
					}
					// Item 03 has no per-item timing and starts in the diagonal-run appear state
					// at Z -10, the same depth its floor check uses.
					m_Type = eAIType.AI_PATTERN3;
					m_Object = GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy010>();
					m_Object.transform.parent = parent;
					m_Object.transform.localScale = Vector3.one;
					m_State = eAIState.AI02_STATE_APPEAR;
					m_MakeMap.SetCollisionLayer(m_Object, 
												-1,
												RigidbodyInterpolation.Interpolate, 
												CollisionDetectionMode.Continuous);
					m_MakeMap.SetModelLayer(m_Object,16);
					GetObjControl();
					m_Z = -10.0f;
					break;

				// 地面から出現（左右から行き来）
				case cChaseItem.eItemKind.ENEMY_010_04:
					m_Type = eAIType.AI_PATTERN4;
					// The clone is made before the floor check because ATTACK_D_APPEAR_POS reads
					// m_Beh from it, so a failed check has to destroy the clone.
					m_Object = GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy010>();
					// もし地面が存在しなかったら居ないものとして扱う
					if ( !m_MakeMap.ExistFloor(ATTACK_D_APPEAR_POS) )
					{
						GameObject.Destroy(m_Object);
						m_Object = null;
						return null;
					}
					m_Object.transform.parent = parent;
					m_Object.transform.localScale = Vector3.one;
					m_State = eAIState.AI02_STATE_APPEAR;
					m_Z = ATTACK_D_APPEAR_POS;
					m_side = m_X;
					m_MakeMap.SetCollisionLayer(m_Object, 
												-1,
												RigidbodyInterpolation.Interpolate, 
												CollisionDetectionMode.Continuous);
					m_MakeMap.SetModelLayer(m_Object,16);
					GetObjControl();
					break;

				// 地面から出現（左右から行き来）（独自アニメ）
				case cChaseItem.eItemKind.ENEMY_010_05:
					m_Type = eAIType.AI_PATTERN4;
					m_Object = GameObject.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy010>();
					// もし地面が存在しなかったら居ないものとして扱う
					if ( !m_MakeMap.ExistFloor(ATTACK_E_APPEAR_POS) )
					{
						GameObject.Destroy(m_Object);
						m_Object = null;
						return null;
					}
					m_Object.transform.parent = parent;
					m_Object.transform.localScale = Vector3.one;

					m_State = eAIState.AI02D_STATE_APPEAR;
					m_Z = ATTACK_E_APPEAR_POS;
					m_MakeMap.SetCollisionLayer(
						m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
					m_MakeMap.SetModelLayer(m_Object, 16);
					GetObjControl();
					if (null != m_ObjControl)
					{
						m_Stand1 = new GameObject();
						Transform stand1 = m_Stand1.transform;
						stand1.parent = m_ObjControl.transform;
						stand1.localRotation = Quaternion.Euler(0f, 180f, 0f);
						m_Stand1.name = "stand1";
						// Moves each child of the control object except stand1 under stand1, one
						// per pass. The inner loop breaks after each move because reparenting
						// shifts child indices, and the outer loop ends when stand1 is the only
						// child left.
						while (1 < m_ObjControl.transform.childCount)
						{
							for (int i = 0; i < m_ObjControl.transform.childCount; i++)
							{
								Transform child = m_ObjControl.transform.GetChild(i);
								if (child == stand1)
								{
									continue;
								}
								else
								{
									child.parent = stand1;
									break;
								}
							}
						}

						// stand2 gets no children; its local rotation is read as the slerp target
						// when the spin attack starts.
						m_Stand2 = new GameObject();
						Transform stand2 = m_Stand2.transform;
						stand2.parent = m_ObjControl.transform;
						stand2.localRotation = Quaternion.Euler(0f, 180f, 0f);
						m_Stand2.name = "stand2";
					}
					else
					{
						Logger.info("control not found");						
					}
					break;
			}

			// Shared setup for any kind that created an object; the audio clip holder found here
			// is what every sound call indexes with eACID.
			if ( m_Object )
			{
				m_Object.name = MY_NAME;
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
				SetEntry(delay, "control", new Vector3(0.0f, 1.0f, 0.0f), 0.6f, 1.0f ,false);
				m_Rigidbody2D.mass = 0.1f;
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

				//モデル出現指定
				if(m_State == eAIState.AI_STATE_APPEAR && m_IsGroup == false)
				{
					// Only standalone items 01 and 02 move to the side opposite the player: a
					// player at X 1 puts the enemy at -2, and a player at 0 or to the left puts it
					// at 2.
					if(0 < playerX)
					{
						m_X = -2;
					}
					else
					{
						m_X = 2;
					}
					m_side = m_X;
				}
				// m_Xadd points toward the centre: a positive X gives -0.5, zero or negative gives
				// 0.5.
				m_Xadd = (m_X > 0.0f) ? -0.5f : 0.5f;
				// This is the inverse of the readback in UpdateA: collider X is lanes times lane
				// size, and collider Y is m_Z times the collision Y scale.
				m_Collision2D.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), m_Z * m_MakeMap.GetCollision2DScaleY(),0);
				m_Collision2D.layer = 18;
				SetupAlphaShader("dummy",BODY_ROOT);
			}
			return m_Object;
		}

		/// <summary>
		/// Puts the enemy into the fading death state. A weapon kill skips the knock-hit effect, a
		/// fence kill skips the life-stream emission, and the fade-out effect spawns in every case.
		/// </summary>
		private void SetDead(eCauseOfDeath deadType)
		{
			// Collision goes off first, before the death sound, effects and animation that follow.
			SetCollision2D(false);
			RemoveCollision();
			m_CauseOfDeath = deadType;
			// Stops the looping run sound only if it was started, and clears m_Running so a later
			// call does not stop it again.
			if (m_Running && null != m_ObjControl)
			{
				if (null != m_ObjControl.audio)
				{
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}
			cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
			m_State = eAIState.AI_STATE_DEAD;
			// Alpha restarts at 1 so AI_STATE_DEAD fades from fully visible.
			m_Alpha = 1.0f;
			GameObject effect = null;
			if (deadType != eCauseOfDeath.HIT_TO_WEAPON)
			{
				effect = GameObject.Instantiate(m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
				effect.transform.parent = m_Object.transform;
			}
			effect = GameObject.Instantiate(m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
			effect.transform.parent = m_Object.transform;
			if (deadType != eCauseOfDeath.HIT_TO_FENCE)
			{
				int emitCount = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_010_PARTICLE);
				float limitPointOfEnemyDead = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z003004);
				EmitLifeStream(m_Object, 0f, emitCount, limitPointOfEnemyDead);				
			}

			if ( m_Anim )
			{
				m_Anim.SetBool(STATE_DEATH, true);
			}
			
			ExecDead();
		}

		/// <summary>
		/// Ignores hits once dead. A non-positive damage value only reaches the base call.
		/// Otherwise, when avt is zero or below, the enemy dies through SetDead; above zero, the
		/// damage motion plays and the layer-11 box colliders are turned off until SetAttackInfo
		/// turns them back on. flag 0 adds the sword-hit sound.
		/// </summary>
		protected override void ExecDamage(long damageValue, int flag)
		{
			if ( m_State == eAIState.AI_STATE_DEAD )
			{
				return;
			}
			if ( damageValue <= 0 )
			{
			}
			else if ( avt <= 0 )
			{
				avt = 0;
				if ( flag == 0 )
				{
					cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
				}
				cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_HOUND_ERASE], false);
				m_State = eAIState.AI_STATE_DEAD;
				SetFadeIn(false);
				SetDead(eCauseOfDeath.HIT_TO_WEAPON);
				DestroyLockOn();
			}
			else
			{
				if ( flag == 0 )
				{
					cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
				}
				// ダメージモーション指定
				m_Anim.SetBool(STATE_DAMAGE, true);

				cChaseCollision[] collisions = m_Object.GetComponentsInChildren<cChaseCollision>();
				foreach (cChaseCollision collision in collisions)
				{
					if (11 == collision.gameObject.layer)				// プレイヤーがいたら喰らい判定消去
					{
						BoxCollider hitCollider = collision.gameObject.GetComponent<BoxCollider>();
						if ( hitCollider )
						{
							hitCollider.enabled = false;
						}
					}
				}
			}
			base.ExecDamage(damageValue, flag);
		}

		/// <summary>
		/// Scans the map's list of fence hits and kills this enemy on the first fence that has a
		/// cChaseCollision and that IsChild matches; an unset map returns at once.
		/// </summary>
		private void CheckDead()
		{
			if ( m_MakeMap == null )
			{
				return;
			}
			ArrayList enemyFenceHit = m_MakeMap.GetEnemyFenceHit();
			for(int i = 0; i < enemyFenceHit.Count; i++)
			{
				GameObject fence = enemyFenceHit[i] as GameObject;
				cChaseCollision collision = fence.GetComponentInChildren<cChaseCollision>();
				if ( collision != null )
				{
					if ( IsChild(fence) )
					{
						cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_SWORD_HIT], false);
						cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_HOUND_ERASE], false);
						m_State = eAIState.AI_STATE_DEAD;
						SetDead(eCauseOfDeath.HIT_TO_FENCE);
						DestroyLockOn();
						return;
					}
				}
			}
		}

		// 上下に動くパターン
		private void SetAttackInfo(bool doMotion, float z, float waitCount, eAIState state)
		{
			// Switches to the given attack state at depth z, moves the collider there, stops
			// movement and loads avs with waitCount. It also attaches a cChaseAttackInfo of kind
			// ENEMY_010_ATTACK1, re-enables the layer-11 box colliders that ExecDamage disabled,
			// and on layer 10 swaps the capsule collider for the box collider.
			m_State = state;
			m_Z = z;
			Vector3 pos = m_Collision2D.transform.position;
			pos.y = m_Z * m_MakeMap.GetCollision2DScaleY();
			m_Collision2D.transform.position = pos;
			if ( doMotion )
			{
				m_Anim.SetBool(STATE_ATTACK_BACK,true);
			}
			avs = waitCount;
			m_Move2D.SetDirection(0.0f, 0.0f);

			cChaseAttackInfo addInfo = m_Object.AddComponent<cChaseAttackInfo>();
			addInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_010_ATTACK1;
			addInfo.m_SpeedDeceleration = ATK01_DECELERATION;

			// 喰らい判定調整
			cChaseCollision[] collisions = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision collision in collisions)
			{
				if (11 == collision.gameObject.layer)				// プレイヤーがいたら喰らい判定復帰
				{
					BoxCollider hitCollider = collision.gameObject.GetComponent<BoxCollider>();
					if ( hitCollider )
					{
						hitCollider.enabled = true;
					}
				}
				else if (10 == collision.gameObject.layer)
				{
					CapsuleCollider hitCollider1 = collision.gameObject.GetComponent<CapsuleCollider>();
					if ( hitCollider1 )
					{
						hitCollider1.enabled = false;
					}
					BoxCollider hitCollider2 = collision.gameObject.GetComponent<BoxCollider>();
					if ( hitCollider2 )
					{
						hitCollider2.enabled = true;
					}
				}
			}
			SetCollision2D(false);
		}

		/// <summary>
		/// Per-frame state machine for all kinds. dtime from Time.deltaTime drives the timers,
		/// while GetDeltaTime scales the death fade and fall motion.
		/// </summary>
		private void UpdateA(float px, float pz)
		{
			UpdateLockOn();
			float dtime = Time.deltaTime;
			float deltaTime = GetDeltaTime();

			// 地面が無くなったら消滅か落下
			if ( m_State != eAIState.AI_STATE_FALL && 
				 m_State != eAIState.AI_STATE_KILL )
			{
				// An enemy still appearing when its floor vanishes is hidden and killed; any other
				// is sent falling. FALL and KILL skip this check, so it fires once.
				if ( !m_MakeMap.ExistFloor(m_Z) )
				{
					if ( m_State == eAIState.AI_STATE_APPEAR   ||
						 m_State == eAIState.AI02_STATE_APPEAR ||
						 m_State == eAIState.AI02D_STATE_APPEAR )
					{
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
					else
					{
						SetCollision2D(false);
						m_Move2D.SetDirection(0.0f, -1.0f);
						m_State = eAIState.AI_STATE_FALL;
						m_Drop = 0.25f;
					}
				}
			}

			// レーンサイズでコリジョンを動かすので
			// コリジョン位置から位置情報取ってこなきゃいけない
			float laneSize = m_MakeMap.GetLaneSize();
			float collisionScaleY = m_MakeMap.GetCollision2DScaleY();
			// Movement is applied to the 2D collider, so lane X and depth Z are read back from it
			// each frame: a collider X of 1.0 with lane size 2 gives m_X 0.5.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / collisionScaleY;
			switch(m_State)
			{
				case eAIState.AI_STATE_NONE:
					break;

				// Items 01 and 02 go APPEAR, ACCEL1 run, ACCEL2 wind-up, ACCEL3 dash, DECELE
				// fade-out, then KILL.
				case eAIState.AI_STATE_APPEAR:
					m_Y = 0.0f;
					SetFadeIn(true);
					avs = m_MoveTime;
					m_State = eAIState.AI_STATE_ACCEL1;
					if ( avu != null )
					{
						m_LockOnVis = true;
						SetVisibleLockOn(m_LockOnVis);
					}

					//　ゲーム中だったらだけ動く
					if(m_MakeMap.IsRaceStatRace() == true)
					{
						cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_HOUND_APPEAR], false);
					}

					GameObject eff = GameObject.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					eff.transform.parent = m_Object.transform;
					break;

				case eAIState.AI_STATE_ACCEL1:
					if ( avs > 0.0f )
					{
						avs -= dtime;
						if ( avs < 0.0f )
						{
							// The wind-up lasts m_BeforeAttackTime plus the 0.5 that EntryEnemy
							// subtracted.
							avs = m_BeforeAttackTime + 0.5f;
							m_Move2D.SetDirection(0.0f, 0.0f);
							m_State = eAIState.AI_STATE_ACCEL2;
						}
					}
					// The run direction is set after the timer block only while the state is
					// still ACCEL1, so the stop made on the expiry frame is kept.
					if ( m_State == eAIState.AI_STATE_ACCEL1 )
					{
						m_Move2D.SetDirection(0,m_MoveSpeedZ);
					}
					// m_Running is set even outside a race, so the run sound starts at most once
					// per run and never plays outside a race.
					if ( !m_Running )
					{
						//　ゲーム中だったらだけ動く
						if(m_MakeMap.IsRaceStatRace() == true)
						{
							m_RunSePlayer = cChaseSe.PlayAtObj(m_ObjControl, m_AudioClip.m_AudioClip[(int)eACID.SE_HOUND_RUN], true);
						}
						m_Running = true;
					}
					CheckDead();
					break;
				case eAIState.AI_STATE_ACCEL2:
					if ( avs > 0.0f )
					{
						// The attack-back motion fires on the frame avs crosses 0.5, leaving half
						// a second before the dash: with m_BeforeAttackTime 0.5, avs starts at 1.0
						// and the motion starts 0.5 s in.
						if ( avs > 0.5f && (avs-dtime) <= 0.5f )
						{
							m_Anim.SetBool(STATE_ATTACK_BACK, true);
						}
						avs -= dtime;
						if ( avs < 0.0f )
						{
							// SetAttackInfo zeroes the direction, so the dash speed must be set
							// after it; the current Z is kept and m_AttackTime becomes the dash
							// length.
							SetAttackInfo(false, m_Z,m_AttackTime,eAIState.AI_STATE_ACCEL3);
							m_Move2D.SetDirection(0,m_AttackSpeedZ);
							m_Eff_Attack = GameObject.Instantiate(m_Eff_Attack_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
							m_Eff_Attack.transform.parent = m_Object.transform;
						}
					}
					CheckDead();
					break;
				case eAIState.AI_STATE_ACCEL3:
					if ( avs > 0.0f )
					{
						avs -= dtime;
						if ( avs < 0.0f )
						{
							avs = 1.2f;		// デバッグしているとなぜかフェードインで抜けない事象が出るのでタイマーを入れています

							SetFadeIn(false);
							m_Move2D.SetDirection(0.0f, 0.0f);
							m_State = eAIState.AI_STATE_DECELE;
						}
					}
					CheckDead();
					break;
				case eAIState.AI_STATE_DECELE:
					if ( avs > 0.0f )
					{
						avs -= dtime;
						if ( avs < 0.0f )
						{
							avs = 0.0f;
							m_State = eAIState.AI_STATE_KILL;
						}
					}
					break;

				// Sinks slowly and fades by DEAD_ALPHA_SPEED per scaled second, killing once fully
				// transparent or below Z -5; a speed of 2 empties the alpha in 0.5 s.
				case eAIState.AI_STATE_DEAD:
					m_Move2D.SetDirection(0.0f, -0.1f);
					m_Y -= 0.02f * deltaTime;
					m_Alpha -= DEAD_ALPHA_SPEED * deltaTime;
					if ( m_Alpha < 0.0f )
					{
						m_Alpha = 0.0f;
					}
					SetAlpha(m_Alpha);
					if ( m_Z < -5.0f || m_Alpha == 0.0f )
					{
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
					break;

				// Final teardown: clears the references and returns to NONE, which does nothing on
				// later frames.
				case eAIState.AI_STATE_KILL:
					DestroyLockOn();
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					DestroyCollision();
					m_State = eAIState.AI_STATE_NONE;
					break;

				// A fall ends only through the Z -5 test; m_Drop lowers m_Y on top of the downward
				// move set when the floor vanished.
				case eAIState.AI_STATE_FALL:
					DestroyLockOn();
					m_Y -= m_Drop * deltaTime;
					if ( m_Z < -5.0f )
					{
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
					break;

				////////// 左右に動くパターン //////////

				case eAIState.AI02_STATE_APPEAR:
					// Items 03 and 04 rise from m_Y -1 to 0 over one second as avs counts down,
					// then run diagonally toward the centre at Z speed -0.4.
					m_Y = -1.0f;
					SetFadeIn(true);
					m_Xadd = (m_X > 0.0f) ? -0.5f : 0.5f;
					avs = 1.00f;
					m_State = eAIState.AI02_STATE_RUN;

					//　ゲーム中だったらだけ動く
					if(m_MakeMap.IsRaceStatRace() == true)
					{
						cChaseSe.PlayAtObj(m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_arrive.wav", false);
					}
					GameObject eff2 = GameObject.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					eff2.transform.parent = m_Object.transform;
					break;

				case eAIState.AI02_STATE_RUN:
					if ( avs > 0.0f )
					{
						avs -= dtime;
						m_Y = -avs;
						if ( avs < 0.0f )
						{
							if ( avu != null )
							{
								m_LockOnVis = true;
								SetVisibleLockOn(m_LockOnVis);
							}
							m_Y = 0.0f;
							avs = 0.00f;
							m_State = eAIState.AI02_STATE_DECELE;

							//　ゲーム中だったらだけ動く
							if(m_MakeMap.IsRaceStatRace() == true)
							{
								m_RunSePlayer = cChaseSe.PlayAtObj(m_ObjControl, m_AudioClip.m_AudioClip[(int)eACID.SE_HOUND_RUN], true);
							}
							m_Move2D.SetDirection(m_Xadd, -0.4f);
							m_Running = true;
						}
					}
					break;

				case eAIState.AI02_STATE_DECELE:
					// Eases the Z direction toward -0.4 at one unit per second and clamps there;
					// the lock-on marker is hidden once past LOCKON_ZPOS.
					float zspeed = m_Move2D.GetDirectionY();
					if ( zspeed > -0.4f)
					{
						zspeed -= Time.deltaTime;
						if ( zspeed <= -0.4f )
						{
							zspeed = -0.4f;
						}
						m_Move2D.SetDirectionY(zspeed);
					}
					if ( m_Z < LOCKON_ZPOS )
					{
						if ( avu != null )
						{
							if ( m_LockOnVis )
							{
								m_LockOnVis = false;
								SetVisibleLockOn(m_LockOnVis);
							}
						}
					}
					if ( m_Z < -5.0f )
					{
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
					CheckDead();
					break;



				////////// 左右に動いてからスピン //////////

				case eAIState.AI02D_STATE_APPEAR:
					// Item 05 rises over ATTACK_D_APPEAR_WAIT, walks to lane avv-2 and depth
					// ATTACK_D_POS_Z, winds up, spin-dashes at the player, bounces off a side wall
					// and leaves below Z -5.
					m_Y = -1.0f;
					SetFadeIn(true);
					avs = ATTACK_D_APPEAR_WAIT;
					m_Move2D.SetDirection(0.0f, 0.0f);
					if(m_MakeMap.IsRaceStatRace() == true)
					{
						cChaseSe.PlayAtObj(m_Object, "Assets/ABResources/Sound/Se/Enemy/en_007001/se_guardhound_arrive.wav", false);
					}
					GameObject eff3 = GameObject.Instantiate(m_InEffect00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
					eff3.transform.parent = m_Object.transform;
					m_State = eAIState.AI02D_STATE_ACCEL1;
					CheckDead();
					break;

				case eAIState.AI02D_STATE_ACCEL1:
					if ( avs > 0.0f )
					{
						// m_Y climbs from -1 toward 0: with a wait of 2 and avs 1, m_Y is -0.5.
						m_Y = (-avs) / ATTACK_D_APPEAR_WAIT;
						avs -= dtime;
						if ( avs < 0.0f )
						{
							if ( avu != null )
							{
								m_LockOnVis = true;
								SetVisibleLockOn(m_LockOnVis);
							}
							m_Y = 0.0f;
							avs = ATTACK_D_ATTACK_WAIT0;
							if(m_MakeMap.IsRaceStatRace() == true)
							{
								m_RunSePlayer = cChaseSe.PlayAtObj(m_ObjControl, m_AudioClip.m_AudioClip[(int)eACID.SE_HOUND_RUN], true);
							}
							MoveXZ(avv-2, ATTACK_D_POS_Z, 0.5f, ATTACK_D_SPEED_X, ATTACK_D_SPEED_Z);
							m_Running = true;
							m_State = eAIState.AI02D_STATE_ACCEL2;
						}
					}
					CheckDead();
					break;

				case eAIState.AI02D_STATE_ACCEL2:
					// MoveXZ is reapplied each frame while m_Collision is null; the approach ends
					// within 0.1 of the target depth or when ATTACK_D_ATTACK_WAIT0 runs out,
					// whichever comes first.
					if ( m_Collision == null )
					{
						MoveXZ(avv-2, ATTACK_D_POS_Z, 0.5f, ATTACK_D_SPEED_X, ATTACK_D_SPEED_Z);
						if ( avs > 0.0f )
						{
							avs -= dtime;
							if ( avs < 0.0f )
							{
								avs = 0.0f;
							}
						}
						if ( Mathf.Abs(m_Z-ATTACK_D_POS_Z) < 0.1f || avs == 0.0f )
						{
							SetAttackInfo(true, ATTACK_D_POS_Z, ATTACK_D_ATTACK_WAIT, eAIState.AI02D_STATE_ATTACK1);
						}
					}
					CheckDead();
					break;

				case eAIState.AI02D_STATE_ATTACK1:
					if ( avs > 0.0f )
					{
						avs -= dtime;
						if ( avs < 0.0f )
						{
							float xspeed = 0.0f;
							// Dash speed grows with the distance to the player: offset 0, m_Z 4,
							// speed factor 0.5 and Y scale 1 give -2.0. The slerp is primed from
							// the 180-degree facing toward stand2's rotation over
							// ATTACK_D_ROLL_TIME1.
							float attackSpeedZ = (m_MakeMap.GetPlayerOffset() - m_Z) * ATTACK_D_ATTACK_SPEED * collisionScaleY;
							m_Move2D.SetDirection(xspeed, attackSpeedZ);
							m_Quat1 = Quaternion.Euler(0.0f,180.0f,0.0f);
							m_Quat2 = m_Stand2.transform.localRotation;
							m_interTime = m_interTimeMax = ATTACK_D_ROLL_TIME1;

							m_State = eAIState.AI02D_STATE_DECELE;
							if(m_MakeMap.IsRaceStatRace() == true)
							{
								cChaseSe.PlayAtObj(m_ObjControl, m_AudioClip.m_AudioClip[(int)eACID.SE_HOUND_SPIN_ATTACK_LOOP], true);
							}
							GameObject effAttack = GameObject.Instantiate(m_Eff_Attack_00Org, m_Object.transform.position, m_Object.transform.rotation) as GameObject;
							effAttack.transform.parent = m_Object.transform;
						}
					}
					CheckDead();
					break;

				case eAIState.AI02D_STATE_DECELE:
					if ( !m_HitWall )
					{
						// At an absolute m_X of ATTACK_D_ATTACK_WALL or more, X motion stops, the
						// Z direction becomes the negated current speed, and stand1 turns back to
						// 180 degrees over ATTACK_D_ROLL_TIME2.
						if ( m_X >= ATTACK_D_ATTACK_WALL || m_X <= -ATTACK_D_ATTACK_WALL )
						{
							m_Move2D.SetDirection(0, -m_Move2D.GetSpeed());
							m_Quat1 = m_Stand1.transform.localRotation;
							m_Quat2 = Quaternion.Euler(0.0f,180.0f,0.0f);
							m_interTime = m_interTimeMax = ATTACK_D_ROLL_TIME2;
							m_HitWall = true;
						}
					}
					if ( m_interTime > 0.0f )
					{
						m_interTime -= Time.deltaTime;
						if ( m_interTime < 0.0f )
						{
							m_interTime = 0.0f;
						}
						// The slerp fraction rises from 0 to 1 as m_interTime counts down: with a
						// max of 0.4 and 0.1 left it is 0.75.
						m_Stand1.transform.localRotation = Quaternion.Slerp(m_Quat1, m_Quat2, (m_interTimeMax-m_interTime)/m_interTimeMax);
					}
					if ( m_Z < LOCKON_ZPOS )
					{
						if ( avu != null )
						{
							if ( m_LockOnVis )
							{
								m_LockOnVis = false;
								SetVisibleLockOn(m_LockOnVis);
							}
						}
					}
					if ( m_Z < -5.0f )
					{
						m_Object.SetActive(false);
						m_State = eAIState.AI_STATE_KILL;
					}
					CheckDead();
					break;
			}
		}

		/// <summary>
		/// Runs the base update, then holds the enemy while m_AppearWait counts down, which only
		/// happens during a race; on expiry the renderer is turned on and the same frame continues.
		/// UpdateAge returning true ends the frame, and AI_NONE types get no movement.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			base.UpdateEnemy(px, pz);

			if ( m_AppearWait > 0.0f )
			{
				if(m_MakeMap.IsRaceStatRace() == true)
				{
					m_AppearWait -= Time.deltaTime;
				}
				if ( m_AppearWait < 0.0f )
				{
					m_AppearWait = 0.0f;
					SetRenderer(true);
				}
				else
				{
					return;
				}
			}

			// 寿命になったら処理を終了
			if (UpdateAge() == true)
			{
				return;
			}

			// パターン別の移動
			switch(m_Type)
			{
				// 通常の武器で破壊出来ないもの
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
	}
}
