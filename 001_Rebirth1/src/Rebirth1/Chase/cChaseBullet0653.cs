/*
 * Fire bullet for a boss driven by cBoss065Behaviour. EntryDirect clones a prefab that preload
 * loads once and all instances share, tags it with attack info, and raises the behaviour's
 * m_BulletNum. UpdateEnemy then moves the bullet along -Z until its timer runs out, destroys it,
 * and lowers the count again. While the bullet lives it pulls the behaviour's shared DistanceMin
 * down to its distance from the player. It also rolls a fire status effect while the map reports
 * camera damage, and sets DistanceMin to zero on damage or barrier wait, which blocks the later
 * checks here.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBullet0653 : cChaseEnemy
	{
		public cChaseBullet0653(GameObject obj) : base(obj)
		{
			cChaseBullet0653.preload();
		}

		/// <summary>
		/// Loads the prefab only while m_Loaded is false, so repeat calls cost nothing until unload
		/// clears both fields.
		/// </summary>
		public static void preload()
		{
			if (!cChaseBullet0653.m_Loaded)
			{
				cChaseBullet0653.m_Eff_00Org = (Rebirth1.Sys.cResources.Load(cChaseBullet0653.EFFPATH + "Eff_Boss017_Type001_GroundFirePoint_00.prefab", typeof(GameObject)) as GameObject);
				cChaseBullet0653.m_Loaded = true;
			}
		}

		/// <summary>
		/// EntryDirect reads m_Eff_00Org directly, so preload must run again after this before any
		/// new bullet is entered.
		/// </summary>
		public static void unload()
		{
			cChaseBullet0653.m_Eff_00Org = null;
			cChaseBullet0653.m_Loaded = false;
		}

		~cChaseBullet0653()
		{
		}

		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBullet0653.m_Eff_00Org, cChaseBullet0653.m_Eff_00Org.transform.position, cChaseBullet0653.m_Eff_00Org.transform.rotation) as GameObject);
			// The attack info carries kind BOSS_ATTACK_E and the stage's deceleration for that
			// attack; the cast to int drops any fraction.
			cChaseAttackInfo cChaseAttackInfo = this.m_Object.AddComponent<cChaseAttackInfo>();
			cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
			cChaseAttackInfo.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E);
			this.m_Object.transform.parent = parent;
			// The first collision child named bomb is kept, and its collider's enabled flag later
			// gates distance tracking; with no such child m_Bomb stays null and no distance is
			// tracked.
			cChaseCollision[] componentsInChildren = this.m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision cChaseCollision in componentsInChildren)
			{
				if (cChaseCollision.gameObject.name == "bomb")
				{
					this.m_Bomb = cChaseCollision.gameObject;
					break;
				}
			}
			this.m_X = x;
			this.m_Y = 0f;
			this.m_Z = z;
			base.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			this.m_Beh = (this.m_MakeMap.GetBossBehaviour() as cBoss065Behaviour);
			this.m_Beh.PlayAudio(this.m_Beh.SE_FLAME, this.m_Object);
			// Raised here and lowered only when the timer expires in UpdateEnemy, so the behaviour
			// sees how many of these bullets are alive.
			this.m_Beh.m_BulletNum++;
			return this.m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			cChaseEnemy.eAIState state = this.m_State;
			if (state != cChaseEnemy.eAIState.AI_STATE_APPEAR)
			{
				if (state == cChaseEnemy.eAIState.AI_STATE_ACCEL1)
				{
					this.m_X += this.m_AddX * deltaTime;
					this.m_Z += this.m_AddZ * deltaTime;
					if (this.avs > 0f)
					{
						this.avs -= deltaTime;
						if (!this.m_SemiAuto)
						{
							// X is multiplied by lane size and Z by 0.3 before the length is
							// taken, so the behaviour keeps the closest distance of any bullet.
							// Example: lane 2, bullet X 1 and player X 0 give an X gap of -2.
							if (this.m_Bomb != null && !this.m_MakeMap.PlayerInvincible && this.m_Beh.DistanceMin > 0f)
							{
								Collider component = this.m_Bomb.GetComponent<Collider>();
								if (component.enabled)
								{
									float laneSize = this.m_MakeMap.GetLaneSize();
									float zScale = 0.3f;
									float bulletX = this.m_X * laneSize;
									float bulletZ = this.m_Z * zScale;
									float playerX = this.m_MakeMap.GetPlayerX();
									float playerY = this.m_MakeMap.GetPlayerY();
									float playerZ = this.m_MakeMap.GetPlayerZ() * zScale;
									Vector3 toPlayer = new Vector3(playerX * laneSize - bulletX, playerY - this.m_Y, playerZ - bulletZ);
									float magnitude = toPlayer.magnitude;
									if (this.m_Beh.DistanceMin > magnitude)
									{
										this.m_Beh.DistanceMin = magnitude;
									}
								}
							}
							// Jumping with semi-auto input pushes DistanceMin to 1e7 and sets
							// m_SemiAuto, so this bullet stops tracking distance for the rest of
							// its life.
							if (this.m_Beh.DistanceMin > 0f && this.m_MakeMap.IsJumping() && this.m_MakeMap.InputSemiAuto)
							{
								this.m_Beh.DistanceMin = LARGE_NUM;
								this.m_SemiAuto = true;
							}
						}
						if (this.m_MakeMap.DamageCameraCount > 0f && this.m_Beh.DistanceMin > 0f)
						{
							// The rate acts as a percent against a 0 to 100 roll, and slot 1 gets
							// the fire effect's time, interval and damage. The reset below zeroes
							// DistanceMin in the same frame, so bullets updated after this one
							// skip the roll.
							float playerIllRate = cChaseAttackInfo.GetPlayerIllRate(this.m_Beh.ATK_E_SLIP_RATE, GameEnum.Element.Fire);
							float roll = UnityEngine.Random.Range(0f, 100f);
							if (roll < playerIllRate)
							{
								cChasePlayer.SetIllTime(1, this.m_Beh.ATK_E_SLIP_TIME);
								cChasePlayer.SetIllInterval(1, this.m_Beh.ATK_E_SLIP_INTERVAL);
								float playerIllDamage = cChaseAttackInfo.GetPlayerIllDamage((long)this.m_Beh.ATK_E_SLIP_DAMAGE, GameEnum.Element.Fire);
								cChasePlayer.SetIllDamage(1, playerIllDamage);
							}
						}
						if (this.m_MakeMap.DamageCameraCount > 0f || this.m_MakeMap.BarrierWaitCount > 0f)
						{
							this.m_Beh.DistanceMin = 0f;
						}
						// Only a strictly negative timer triggers cleanup: the count, object and
						// control are released, and state NONE marks the bullet as finished.
						if (this.avs < 0f)
						{
							this.m_Beh.m_BulletNum--;
							this.avs = 0f;
							UnityEngine.Object.Destroy(this.m_Object);
							this.m_Object = null;
							this.m_ObjControl = null;
							this.m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
						}
					}
				}
			}
			else
			{
				// While m_Wait is set, the bullet stays in APPEAR with no movement and no timer.
				if (this.m_Wait)
				{
					return;
				}
				// The velocity is straight down -Z, and the life is 0.5 s plus the time to cover
				// 40 Z units: at BULLET_SPEED 5 that is 0.5 + 8 = 8.5 s. BULLET_SPEED must be
				// above zero.
				this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;
				this.m_AddX = 0f;
				this.m_AddZ = -this.BULLET_SPEED;
				this.avs = 0.5f + 40f / this.BULLET_SPEED;
			}
		}

		private const float LARGE_NUM = 1E+07f;

		private const float BULLET_SCALE_WAIT = 1f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss017_Type001/";

		private static GameObject m_Eff_00Org;

		private static bool m_Loaded;

		public bool m_Wait;

		public float m_AddX;

		public float m_AddZ;

		private bool m_SemiAuto;

		private GameObject m_Bomb;

		private cBoss065Behaviour m_Beh;

		public float BULLET_SPEED = 5f;
	}
}
