/*
 * Drives the enemy with id 65 in the chase stage. It instantiates its own prefab and sets attack,
 * acid and poison timing on mbChaseEnemy065 from the spawn's target array. Each frame, UpdateEnemy
 * runs the base update, checks fence and gimmick hits, waits out the appear delay, steps UpdateA
 * on m_State and copies the position back from the behaviour. Weapon damage and gimmick hits both
 * end in SetDead, which also releases a life stream except on fence deaths. The templates are
 * static and shared, loaded once by preload and cleared by unload.
 */
using System;
using System.Collections;
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
	/// <summary>
	/// ƒXƒ€[ƒY³‹K
	/// </summary>
	public class cChaseEnemy065 : cChaseEnemy
	{
		private mbChaseEnemy065 m_Beh;
		private static GameObject	m_EnemyOrg;
		private static GameObject	m_HitEffect02Org;
		private static GameObject	m_OutEffect00Org;
		
		public GameObject m_ScaleObj;	// ŒÂ–Ê

		GameObject	m_HipsObj;	// ˆÚ“®—p
		private Animator	m_Anim;
		private float	m_Drop;

		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne016_002/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
		private string	BODY_ROOT = "mdl_all";
		
		public cChaseEnemy065(GameObject obj) : base(obj)
		{
			// Loads the shared templates before EntryEnemy instantiates m_EnemyOrg.
			preload();
			m_Anim = null;
			
			m_EnemyId = 65;
			IllSize = 1;
		}

		/// <summary>
		/// Guards preload so that repeated construction loads only once; unload resets it so the
		/// next preload loads again.
		/// </summary>
		private static bool m_Loaded = false;

		/// <summary>
		/// ˆÚ“®§ŒÀˆÊ’u
		/// </summary>
		private float POS_Z_LIMIT { get { return m_Beh.POS_Z_LIMIT; } }

		public static void preload()
		{
			if (!m_Loaded)
			{
				string path = "Assets/ABResources/Chase/";
				m_EnemyOrg = cResources.Load(path + "Enemy/enemy065.prefab") as GameObject;

				m_HitEffect02Org = cResources.Load(COMPATH + "Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_OutEffect00Org = cResources.Load(COMPATH + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;

				mbChaseEnemy065.preload();

				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;

			mbChaseEnemy065.unload();

			m_Loaded = false;
		}

		~cChaseEnemy065()
		{
		}

		// G‚ğ“o˜^
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int [] target)
		{
            if (m_MakeMap == null)
            {
                return null;
            }

            if (!m_MakeMap.ExistFloor(10f))
            {
                return null;
            }

			// Defense is read from the stage parameters before the object exists.
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_065_DEFENSE);

			m_IsGroup = group;

			// These defaults remain for kinds the switch does not handle; such kinds also get no
			// parent, name, AI type or state here.
			m_X = posX-2;
			m_Z = 0.00f;

			m_Object = null;
			m_Kind = kind;

			// ‚ ‚é—Ìˆæ‚ğ”²‚¯‚½‚çƒeƒ“ƒvƒŒ[ƒg‚ğ¶¬
			m_Object = UnityEngine.Object.Instantiate(m_EnemyOrg, m_EnemyOrg.transform.position, m_EnemyOrg.transform.rotation) as GameObject;
			m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy065>();
			m_Beh.m_Enemy = this;
			m_Beh.m_MakeMap = m_MakeMap;

			switch (kind)
			{
			case cChaseItem.eItemKind.ENEMY_065_01:
			case cChaseItem.eItemKind.ENEMY_065_02:
				// posX 25 gives X 0.5, and target[0] of 3 adds 3 * 0.1 / 0.3 = 1.0 to the player
				// offset.
				m_X = (posX-20)*0.1f;
				m_Z = m_MakeMap.GetPlayerOffset() + target[0] * 0.1f / 0.3f;
				m_Type = eAIType.AI_PATTERN1;

				// target needs at least 11 entries. Times use a 0.01 scale, while speeds, distance
				// and rate use 0.1, so target[1] of 150 gives 1.5.
				m_Beh.ATK01_MOVE_TIME1 = target[1] * 0.01f;
				m_Beh.ATK01_MOVE_SPD1 = target[2] * 0.1f;
				m_Beh.ATK01_MOVE_TIME2 = target[3] * 0.01f;
				m_Beh.ATK01_MOVE_SPD2 = target[4] * 0.1f;
				m_Beh.ATK01_ACID_DISTANCE = target[5] * 0.1f;
				m_Beh.ATK01_ATKED_WAIT = target[6] * 0.01f;
				m_Beh.ATK01_POISON_RATE = target[7] * 0.1f;
				m_Beh.ATK01_POISON_SLIP_TIME = target[8] * 0.01f;
				m_Beh.ATK01_POISON_SLIP_INTERVAL = target[9] * 0.01f;
				// Slip damage takes target[10] as it is when positive; zero or negative becomes 1.
				m_Beh.ATK01_POISON_SLIP_DAMAGE = target[10]>0 ? target[10] : 1f;

				m_Object.transform.parent = parent;

				m_Object.name = kind == cChaseItem.eItemKind.ENEMY_065_01 ? "enemy065_01" : "enemy065_02";
				m_State = cChaseEnemy.eAIState.AI_STATE_RUN;
				break;

			case cChaseItem.eItemKind.ENEMY_065_03:
			case cChaseItem.eItemKind.ENEMY_065_04:
				// These two kinds never spawn, and the instance made above is destroyed again.
				UnityEngine.Object.Destroy(m_Object);
				return null;
			}
			
			// Setup runs for any kind that reaches here with an instance, including kinds the
			// switch did not match.
			if (m_Object)
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();

				SetEntry(delay, "Hips", 0.6f, 1.0f);

				m_Rigidbody2D.mass = 1.0f;

				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				// The horizontal step points back toward the centre: X 0.5 gives -0.5, while X 0
				// or below gives 0.5.
				m_Xadd = m_X > 0f ? -0.5f : 0.5f;
				
				// Converts lane units to physics space; UpdateA divides by the same lane size and
				// Y scale to read the position back.
				m_Collision2D.transform.position = new Vector3(
					m_X * m_MakeMap.GetLaneSize(),
					m_Z * m_MakeMap.GetCollision2DScaleY(),
					0.0f);

				m_Collision2D.layer = 18;

				SetupAlphaShader("dummy", BODY_ROOT);

				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, 16);
				GetObjControl ();
				
				Transform t_tr = m_ObjControl.transform;
				// Keeps only the first child named scale; if there is none, m_ScaleObj keeps its
				// earlier value.
				for (int t = 0; t < t_tr.childCount ; t++)
				{
					Transform t_obj = t_tr.GetChild(t);
                    if (t_obj == null)
                    {
                        continue;
                    }
					if(t_obj.name == "scale")
					{
						m_ScaleObj = t_obj.gameObject;
						break;
					}
				}


				for (int t = 0; t < m_Object.transform.childCount ; t++)
				{
					Transform t_obj = m_Object.transform.GetChild(t);
                    if (t_obj == null)
                    {
                        continue;
                    }

                    if (t_obj.name == "shadow")
					{
						m_ShadowObj = t_obj.gameObject;
						break;
					}
				}

				// Seeds the behaviour with the spawn position, because UpdateEnemy copies the
				// behaviour's position back every frame.
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;
			}

			return m_Object;
		}

		private void SetDead(eCauseOfDeath deadType)
		{
			// Collision is turned off first so that no further hit reaches an enemy that is dying.
			SetCollision2D(false);
			RemoveCollision();
			
			m_CauseOfDeath = deadType;
			// Running audio is stopped once; clearing m_Running keeps later calls from stopping it
			// again.
			if (m_Running && m_ObjControl != null)
			{
				if (m_ObjControl.audio)
				{
					m_ObjControl.audio.Stop();
				}
				m_Running = false;
			}

			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);

			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			m_Alpha = 1f;
			avt = 0;
			
			GameObject ho = null;
			
			// U‚Ì‚½–‚Ìê‡
			if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_WEAPON)
			{
				ho = UnityEngine.Object.Instantiate( m_HitEffect02Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
				ho.transform.parent = m_Object.transform;
			}

			ho = UnityEngine.Object.Instantiate( m_OutEffect00Org, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
			ho.transform.parent = m_Object.transform;
			
			// Every cause except a fence releases a life stream, with the particle count taken
			// from the stage parameters and the absorption ratio from the battle parameters.
			if (deadType != cChaseEnemy.eCauseOfDeath.HIT_TO_FENCE)
			{
				int appNumOfParticle = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.ENEMY_065_PARTICLE);
				float lifeAbsorptionRatio = cBattleParam.GetLimitPointOfEnemyDead(eChaseEnemy.z016002);
				EmitLifeStream(	m_Object, 0f, appNumOfParticle, lifeAbsorptionRatio );
			}

			if (m_Anim)
			{
				m_Beh.SetAnimationParameter(m_Beh.STATE_DEATH, true);
			}

			// ExecDead runs last, once the state, alpha, effects and life stream are set.
			ExecDead();
		}

		/// <summary>
		/// –hŒä—Í‚ðŒ¸”
		/// </summary>
		/// <param name="val"></param>
		/// <param name="flag"></param>
		protected override void ExecDamage(long damageValue, int flag)
		{
			// Damage after death is ignored completely, including the base life reduction.
			if (m_State == cChaseEnemy.eAIState.AI_STATE_DEAD)
			{
				return;
			}

			if(damageValue > 0)
			{
				// The kill decision reads avt before base.ExecDamage below runs, so avt of 0 or
				// less kills on this hit.
				if (avt <= 0)
				{
					avt = 0;
					//// ‚READY‚È‚çSEÅ‰‚Ì‚Ý
					if (flag == 0)
					{
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}

					m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
					SetUniqueFadeIn(false);
					
					SetDead(eCauseOfDeath.HIT_TO_WEAPON);
					m_Beh.SetAnimationParameter(m_Beh.STATE_DEATH, true);

					DestroyLockOn();
				}
				else
				{
					//// ‚READY‚È‚çSEÅ‰‚Ì‚Ý
					if (flag == 0)
					{
						m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
					}

					// A hit the enemy survives plays the damage motion only when the behaviour
					// allows it.
					if (m_Beh.m_motionDamageEnable)
					{
						m_Beh.SetAnimationParameter(m_Beh.STATE_DAMAGE, true);
					}
				}
			}
			
			// ƒ‰ƒCƒt‚ð–hŒä—Í•ª‚¾‚¯Œ¸‚ç‚·
			base.ExecDamage(damageValue, flag);
		}

		/// <summary>
		/// Ž€–S‚·‚é‚©”»’f
		/// </summary>
		private void CheckDead()
		{
			if (m_MakeMap == null)
			{
				return;
			}

			// Only a live enemy in RUN can die here, so falling or dead enemies skip the check.
			if (m_Object == null || m_State != cChaseEnemy.eAIState.AI_STATE_RUN)
			{
				return;
			}

			// “G‚Æƒtƒ‰ƒbƒO‚Ì–³^F”»’è?
			
			System.Collections.ArrayList hitArr = m_MakeMap.GetEnemyFenceHit();
			for(int i = 0; i < hitArr.Count; ++i)
			{
				GameObject fObj = hitArr[i] as GameObject;
				cChaseCollision cc = fObj.GetComponentInChildren<cChaseCollision>();
				if (cc != null)
				{
					// The first matching fence hit that belongs to this enemy kills it, and it is
					// removed from the shared list so that it cannot count again.
					if(IsChild(fObj))
					{
						setDeadByGimmick();
						hitArr.RemoveAt(i);
						return;
					}
				}
			}

			// ”ð‚¯‚é‚Ì‚ð•Ç‚ÌŒã‚ë‚É’Ç‰Á‚µ‚½–Ú“IŠÂ‚Ì“nŒû½ƒM–§“x‚ª”ò‚¡‚Ä‚¢‚é.
			if(checkThroughGimmicks())
			{
				setDeadByGimmick();
			}
		}

		private void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			// HIT_TO_FENCE gives the knock-hit effect and skips the life stream in SetDead.
			m_State = cChaseEnemy.eAIState.AI_STATE_DEAD;
			SetDead(eCauseOfDeath.HIT_TO_FENCE);
			DestroyLockOn();
			avt = 0;
		}

		#region EAI

		private void UpdateA(float px, float pz)
		{
			UpdateLockOn(); 

			float deltaTime = GetDeltaTime();

			// —‚¿‚½
			if (m_State != cChaseEnemy.eAIState.AI_STATE_FALL && 
			    m_State != cChaseEnemy.eAIState.AI_STATE_KILL &&
			    !m_MakeMap.ExistFloor(m_Z))
			{
				// With no floor under Z, a fall starts: collision goes off, movement points down
				// and the state becomes FALL. Because CheckDead needs RUN, it stops acting.
				SetCollision2D(false);
				m_Move2D.SetDirection(0f, -1f);
				m_State = cChaseEnemy.eAIState.AI_STATE_FALL;
				m_Drop = 0.25f;
			}
			
			// Update after move2D.
			float laneSize = m_MakeMap.GetLaneSize();
			float collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			// Reverses the spawn conversion: a collision X of 1 with a lane size of 2 gives a lane
			// X of 0.5.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / collision2DScaleY;
			// Z is held at or above the behaviour's limit.
			if (m_Z < POS_Z_LIMIT)		// ¶‚ªŒG‚¨‚¤‚©½‚èŒã‚¢‚é‚ÆŠë‚µ‚¢.
			{
				// ‚¢‚Á‚½‚ñ~‚Ü‚é?
				m_Z = POS_Z_LIMIT;
			}

			// The base m_State selects the step here, so RUN, FALL and KILL are shared with the
			// rest of the enemy logic.
			switch (m_State)
			{
			case cChaseEnemy.eAIState.AI_STATE_NONE:	break;
			case cChaseEnemy.eAIState.AI_STATE_RUN:		CheckDead();	break;

			// KILL tears down the object, lock-on and collision, then returns to NONE so that
			// later steps do nothing.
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
				// Sinks by m_Drop times the frame delta: 0.25 with a delta of 0.02 lowers Y by
				// 0.005. The downward direction is reapplied on every falling step.
				m_Y -= m_Drop * deltaTime;
				Move2D.SetDirection(0f, -1f);
				
				// Below Z -5 the body is hidden, and KILL destroys it on the next UpdateA.
				if ( m_Z < -5f )
				{
					m_Object.SetActive( false );
					m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
				}
				
				break;
			}
		}
		#endregion

		/// <summary>
		/// XV
		/// </summary>
		/// <param name="px">ƒvƒŒƒCƒ„[‚Ì‚»‚Ì•ûŒü‚ÌˆÊ’u</param>
		/// <param name="pz">ƒvƒŒƒCƒ„[‚Ì‘OŒãˆÊ’u</param>
		public override void UpdateEnemy(float px, float pz)
		{
            if (m_MakeMap == null)
            {
                return;
            }

			base.UpdateEnemy(px, pz);
			
			// This runs before the appear-wait check, so death is checked even while the enemy is
			// still hidden.
			CheckDead();

			// ¢ŠE‚É‚Ü‚¾‹Ñ‚ê‚Ä‚È‚¢ê‡‚Í***‚ðSet‚·‚é‚Ì‚ÝI —¬‚·‚é‚Ì‚Í‚Ü‚éB
			if ( m_AppearWait > 0f )
			{
				// The wait counts down only during the race; once it drops below zero it is reset
				// to 0 and the renderer is shown, and until then the AI is skipped.
				if( m_MakeMap.IsRaceStatRace())
				{
					m_AppearWait -= Time.deltaTime;
				}
				if( m_AppearWait < 0f)
				{
					m_AppearWait = 0f;
					SetRenderer(true);
				}
				else
				{
					return;
				}
			}


			// The AI steps while the race runs unfrozen, or whenever avt is 0.
			if ((m_MakeMap.IsRaceStatRace() && !Freezed) || avt == 0)
			{
				switch (m_Type)
				{
				case eAIType.AI_NONE:		break;
					
				case eAIType.AI_PATTERN1:
				case eAIType.AI_PATTERN2:
				case eAIType.AI_PATTERN3:
				case eAIType.AI_PATTERN4:
					UpdateA(px, pz);
					break;
				}
			}

			// The behaviour's position wins and overwrites what UpdateA derived.
			m_X = m_Beh.m_X;
			m_Y = m_Beh.m_Y;
			m_Z = m_Beh.m_Z;
		}		
		
		/// <summary>
		/// ”{–›oŒ»C‹ŽÅŽž‚ÌƒtƒF[ƒhƒCƒ“
		/// </summary>
		/// <param name="val"true:ƒtƒF[ƒhƒCƒ“ Œ¸‚ç‚·Aflase:ŽÀ‹ŽÀœÊ>
		public void SetUniqueFadeIn( bool val )
		{
			// Without a target transform nothing happens, not even the disappear flags.
			if ( !m_TargetTrans )
				return;

			// False marks the enemy as disappearing, hides the lock-on and turns off collision.
			// Every Eff_EnemyFade2 then starts with reverse set to !val.
			if ( !val )
			{
				m_Disappear = true;
				SetVisibleLockOn(false);
				SetCollision2D(false);
			}

			Eff_EnemyFade2[] eff_array = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach( Eff_EnemyFade2 eff in eff_array )
			{
				eff.m_DoStart = true;
				eff.reverse = !val;
			}
		}
	}
}
