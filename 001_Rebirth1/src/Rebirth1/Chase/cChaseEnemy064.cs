/*
 * Drives the enemy with id 64 in the chase stage. Its prefab and effect templates are static, so
 * one load serves every instance. EntryEnemy links the spawned object to its mbChaseEnemy064
 * behaviour. Each frame, UpdateEnemy runs the base update, checks fence and gimmick hits in
 * CheckDead and waits out the appear delay. It then steps the eEAI machine in UpdateA and copies
 * the position back from the behaviour. Weapon damage and gimmick hits both end in SetDead. m_Beh
 * must be set by EntryEnemy before any update, damage or POS_Z_LIMIT read.
 */
using System;
using System.Collections;
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
/// <summary>
/// Bossé›Ï
/// </summary>
	public class cChaseEnemy064 : cChaseEnemy
	{
		/// <summary>
		/// Sub-state that UpdateA steps: RUN checks for death, FALL sinks the body, and KILL
		/// destroys it on the following step.
		/// </summary>
		public enum eEAI
		{
			EAI_NONE = 0,
			EAI_FALL,
			EAI_DEAD,
			EAI_KILL,
			EAI_01_RUN,
		}
		
		public eEAI		m_Eai;

		private mbChaseEnemy064 m_Beh;
		/// <summary>
		/// These are static, so every instance uses the same loaded templates; preload fills them
		/// and unload clears them.
		/// </summary>
		private static GameObject	m_EnemyOrg;
		private static GameObject	m_HitEffect01Org;
		private static GameObject	m_HitEffect02Org;
		private static GameObject	m_OutEffect00Org;

		public GameObject m_ScaleObj;	// ŒÂ–Ê

		GameObject	m_HipsObj;	// ˆÚ“®—p
		private Animator	m_Anim;
		private float	m_Drop;
		
		public const string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne016_001/";
		public const string COMPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Common000/";
		private string	BODY_ROOT = "mdl_all";
		
		public cChaseEnemy064(GameObject obj) : base(obj)
		{
			// Runs before any spawn so that the effect templates SetDead instantiates are already
			// loaded.
			preload();
			m_Anim = null;
			
			m_EnemyId = 64;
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
				m_EnemyOrg = cResources.Load(path + "Enemy/enemy064.prefab") as GameObject;

				m_HitEffect02Org = cResources.Load(COMPATH + "Hit/Eff_KnockHit_Demo_00.prefab") as GameObject;
				m_OutEffect00Org = cResources.Load(COMPATH + "Eff_Fade_00/Eff_AnimalEnemyFadeOut_M_00.prefab") as GameObject;

				mbChaseEnemy064.preload();

				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_EnemyOrg = null;
			m_HitEffect01Org = null;
			m_HitEffect02Org = null;
			m_OutEffect00Org = null;

			mbChaseEnemy064.unload();

			m_Loaded = false;
		}

		~cChaseEnemy064()
		{
		}

		// G‚ğ“o˜^
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int [] target)
		{
            if (m_MakeMap == null)
            {
                return null;
            }

            // No spawn happens without floor at Z 10, and a null return means nothing was
            // registered.
            if (!m_MakeMap.ExistFloor(10f))
            {
                return null;
            }

            // Setup runs only when an object is already attached; otherwise m_Object is returned
            // as it is.
            if (m_Object)
			{
				m_Anim = m_Object.GetComponentInChildren<Animator>();
				m_Beh = m_Object.GetComponentInChildren<mbChaseEnemy064>();

				SetEntry(delay, "Hips", 0.6f, 1.0f);

				m_Rigidbody2D.mass = 1.0f;

				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				// The horizontal step points back toward the centre: X 1.5 gives -0.5, while X 0
				// or -1 gives 0.5.
				m_Xadd = m_X > 0f ? -0.5f : 0.5f;
				
                // Converts lane units to physics space: X times the lane size and Z times the
                // collision Y scale. UpdateA divides by the same factors to read the position
                // back.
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
					if(t_obj.name == "shadow")
					{
						m_ShadowObj = t_obj.gameObject;
						break;
					}
				}

				// Seeds the behaviour with the spawn position, because UpdateEnemy copies the
				// behaviour's X, Y and Z back every frame.
				m_Beh.m_X = m_X;
				m_Beh.m_Z = m_Z;

				m_Eai = eEAI.EAI_01_RUN;
			}

			return m_Object;
		}
		
		// ‚±‚ê‚É“–‚½‚Á‚½ê‡
		// type : 0 : e‚É“–‚½‚Á‚½ê‡ 1 : •Ç‚É“–‚½‚Á‚½ê‡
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

			if (m_Anim)
			{
				m_Beh.SetAnimationParameter(m_Beh.STATE_DEATH, true);
			}

			// ExecDead runs last, after the state, alpha and effects are all set.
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
				// The kill decision reads avt before base.ExecDamage below changes anything, so
				// avt of 0 or less kills on this hit.
				if (avt <= 0)
				{
					avt = 0;
					// Flag 0 plays the hit sound; any other flag stays silent.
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

			// Only a live, running enemy can die here, which also blocks a second death once
			// SetDead has set DEAD.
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
					// The first fence hit that carries a cChaseCollision and belongs to this enemy
					// kills it. It is removed from the shared list so that it cannot count again.
					if(IsChild(fObj))
					{
						setDeadByGimmick();
						hitArr.RemoveAt(i);
						return;
					}

				}
			}

			// If no fence hit kills the enemy, passing through a gimmick kills it the same way.
			if(checkThroughGimmicks())
			{
				setDeadByGimmick();
			}
		}

		private void setDeadByGimmick()
		{
			m_Beh.PlayAudio(m_Beh.SE_SWORD_HIT, null);
			// HIT_TO_FENCE makes SetDead add the knock-hit effect.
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
			
			// –³“¹
			if (m_State != cChaseEnemy.eAIState.AI_STATE_FALL && 
			    m_State != cChaseEnemy.eAIState.AI_STATE_KILL &&
			    !m_MakeMap.ExistFloor(m_Z))
			{
				// With no floor under Z, a fall starts: collision goes off, movement points
				// straight down, the sub-state becomes FALL and the sink rate is set to 0.25.
				SetCollision2D(false);
				m_Move2D.SetDirection(0f, -1f);
				m_Eai = eEAI.EAI_FALL;
				m_Drop = 0.25f;
			}

			// Update after move2D.
			float laneSize = m_MakeMap.GetLaneSize();
			float collision2DScaleY = m_MakeMap.GetCollision2DScaleY();
			// Reverses the spawn conversion: a collision X of 3 with a lane size of 2 gives a lane
			// X of 1.5.
			m_X = m_Collision2D.transform.position.x / laneSize;
			m_Z = m_Collision2D.transform.position.y / collision2DScaleY;

			// Z is held at or above the behaviour's limit.
			if (m_Z < POS_Z_LIMIT)		// ¶‚ªŒG‚¨‚¤‚©½‚èŒã‚¢‚é‚ÆŠë‚µ‚¢.
			{
				// ‚¢‚Á‚½‚ñ~‚Ü‚é?
				m_Z = POS_Z_LIMIT;
			}

			switch (m_Eai)
			{
			case eEAI.EAI_NONE:		break;
			case eEAI.EAI_01_RUN:	CheckDead();	break;
			// KILL tears down the object, lock-on and collision, then returns to NONE so that
			// later steps do nothing.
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
				// Sinks by m_Drop times the frame delta: 0.25 with a delta of 0.02 lowers Y by
				// 0.005.
				m_Y -= m_Drop * deltaTime;
				
				// Below Z -5 the body is hidden, and KILL destroys it on the next UpdateA.
				if ( m_Z < -5f )
				{
					m_Object.SetActive( false );
					m_State = cChaseEnemy.eAIState.AI_STATE_KILL;
					m_Eai = eEAI.EAI_KILL;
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
				// The wait counts down only during the race. For example, 0.05 with a delta of
				// 0.03 leaves 0.02 and returns; the next frame reaches -0.01, which is reset to 0
				// and shows the renderer.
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

		public void SetUniqueFadeWhite()
		{
			Eff_EnemyFade2[] eff_array = m_Object.GetComponentsInChildren<Eff_EnemyFade2>();
			foreach (Eff_EnemyFade2 eff in eff_array)
			{
				// Fades that were already started are restarted so the white fade begins from zero
				// time; the others begin through m_DoStart.
				bool old = eff.m_DoStart;
				eff.m_DoStart = true;
				eff.reverse = true;
				eff.color_R = 1;
				eff.color_G = 1;
				eff.color_B = 1;
				eff.m_alpha_out = true;
				eff.m_fade_in = 0.07f;
				//Å˜Aƒtƒ‰ƒbƒV[ƒ‚ƒfƒ‹‚Ì‚«‚ç‚«‚ç‘Î‰ž
				eff.m_start_time = 0 ;
				eff.m_color_start_time = 0;
				if (old)
				{
					eff.ReStart();
				}
			}

			Eff_EnemyEffFade[] eff_array2 = m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			foreach (Eff_EnemyEffFade eff in eff_array2)
			{
				// Effect fades are stopped instead of being faded to white.
				eff.m_EffStop = true;
			}
		}
	}
}
