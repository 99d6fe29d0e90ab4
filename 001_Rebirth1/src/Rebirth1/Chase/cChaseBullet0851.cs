/*
 * Frost nova bullet for a boss driven by cBoss085Behaviour. EntryDirect clones a prefab that
 * preload loads once, tags it as BOSS_ATTACK_A, stores the firing angle in radians, and counts it
 * in the behaviour's BulletNum. The first UpdateEnemy call turns the angle into a unit direction.
 * Later calls move the bullet, pull the shared DistanceMin down to its distance from the player,
 * and roll a water status effect while camera damage lasts. After 2 s, or once m_Z drops below 5,
 * the bullet is destroyed and BulletNum is lowered.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBullet0851 : cChaseEnemy
	{
		public cChaseBullet0851(GameObject obj) : base(obj)
		{
			cChaseBullet0851.preload();
		}

		public static void preload()
		{
			if (!cChaseBullet0851.m_Loaded)
			{
				cChaseBullet0851.m_Eff_00Org = (Rebirth1.Sys.cResources.Load(cChaseBullet0851.EFFPATH + "Eff_Boss022_Type001_FrozenNova_00.prefab", typeof(GameObject)) as GameObject);
				cChaseBullet0851.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBullet0851.m_Eff_00Org = null;
			cChaseBullet0851.m_Loaded = false;
		}

		~cChaseBullet0851()
		{
		}

		public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle)
		{
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBullet0851.m_Eff_00Org, cChaseBullet0851.m_Eff_00Org.transform.position, cChaseBullet0851.m_Eff_00Org.transform.rotation) as GameObject);
			cChaseAttackInfo cChaseAttackInfo = this.m_Object.AddComponent<cChaseAttackInfo>();
			cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			cChaseAttackInfo.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
			this.m_Object.transform.parent = parent;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			// Converts degrees to radians; here m_Angle holds radians, unlike in cChaseBullet0852.
			this.m_Angle = angle * 0.017453292f;
			base.GetObjControl();
			// This reads m_ObjControl right after GetObjControl, so the two lines must stay in
			// this order.
			this.m_ObjControl.transform.localScale = Vector3.one * this.BULLET_SCALE;
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			this.m_Beh = (this.m_MakeMap.GetBossBehaviour() as cBoss085Behaviour);
			this.m_Beh.BulletNum++;
			cChaseCollision componentInChildren = this.m_Object.GetComponentInChildren<cChaseCollision>();
			if (componentInChildren != null)
			{
				this.m_Bomb = componentInChildren.gameObject;
			}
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
					// The direction is a unit vector in world lengths, and dividing by lane size
					// and 0.3 turns it into lane X and Z units. Example: heading straight ahead at
					// speed 5 for 0.1 s moves Z by -0.5 / 0.3 ≈ -1.67.
					this.m_X += this.m_AddX * this.BULLET_SPEED * deltaTime / this.m_MakeMap.GetLaneSize();
					this.m_Z += this.m_AddZ * this.BULLET_SPEED * deltaTime / 0.3f;
					// DistanceMin must already be positive; the bullet then lowers it to its own
					// scaled distance from the player, so the behaviour keeps the closest bullet's
					// distance.
					if (this.m_Beh.DistanceMin > 0f && this.m_Bomb != null && !this.m_MakeMap.PlayerInvincible)
					{
						Collider bombCollider = this.m_Bomb.GetComponent<Collider>();
						if (bombCollider.enabled)
						{
							float laneSize = this.m_MakeMap.GetLaneSize();
							float zUnit = 0.3f;
							float bulletX = this.m_X * laneSize;
							float bulletZ = this.m_Z * zUnit;
							float playerX = this.m_MakeMap.GetPlayerX();
							float playerY = this.m_MakeMap.GetPlayerY();
							float playerZ = this.m_MakeMap.GetPlayerZ() * zUnit;
							Vector3 toPlayer = new Vector3(playerX * laneSize - bulletX, playerY - this.m_Y, playerZ - bulletZ);
							float magnitude = toPlayer.magnitude;
							if (this.m_Beh.DistanceMin > magnitude)
							{
								this.m_Beh.DistanceMin = magnitude;
							}
						}
					}
					if (this.m_MakeMap.DamageCameraCount > 0f && this.m_Beh.DistanceMin > 0f)
					{
						// The rate acts as a percent against a 0 to 100 roll, and slot 3 gets the
						// water effect. The reset below zeroes DistanceMin in the same frame, so
						// bullets updated after this one skip the roll.
						float playerIllRate = cChaseAttackInfo.GetPlayerIllRate(this.m_Beh.ATK_A_SLIP_RATE, GameEnum.Element.Water);
						float roll = UnityEngine.Random.Range(0f, 100f);
						if (roll < playerIllRate)
						{
							cChasePlayer.SetIllTime(3, this.m_Beh.ATK_A_SLIP_TIME);
							cChasePlayer.SetIllInterval(3, this.m_Beh.ATK_A_SLIP_INTERVAL);
							float playerIllDamage = cChaseAttackInfo.GetPlayerIllDamage((long)this.m_Beh.ATK_A_SLIP_DAMAGE, GameEnum.Element.Water);
							cChasePlayer.SetIllDamage(3, playerIllDamage);
						}
					}
					if (this.m_MakeMap.DamageCameraCount > 0f || this.m_MakeMap.BarrierWaitCount > 0f)
					{
						this.m_Beh.DistanceMin = 0f;
					}
					if (this.avs > 0f)
					{
						this.avs -= deltaTime;
						// Either the 2 s life ending or m_Z falling below LIMIT_Z ends the bullet.
						// The Z limit is checked only while the timer is still running.
						if (this.avs < 0f || this.m_Z < cChaseBullet0851.LIMIT_Z)
						{
							this.avs = 0f;
							this.m_Beh.BulletNum--;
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
				this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;
				this.m_AddX = 0f;
				this.m_AddY = 0f;
				this.m_AddZ = -1f;
				// Rotates the base direction (X 0, Z -1) by the angle, which gives Z = -cos and X
				// = -sin. An angle of 0 heads straight down -Z, and 90° gives X -1, Z ≈ 0.
				float cos = Mathf.Cos(this.m_Angle);
				float sin = Mathf.Sin(this.m_Angle);
				float rotatedZ = this.m_AddZ * cos - this.m_AddX * sin;
				float rotatedX = this.m_AddZ * sin + this.m_AddX * cos;
				this.m_AddZ = rotatedZ;
				this.m_AddX = rotatedX;
				this.avs = cChaseBullet0851.LIFE_SPAN;
			}
		}

		private const float LAND_Y = 0.3f;

		private const float WALL_Y = 2.5f;

		private const float LIFE_SPAN = 2f;

		private const float LIMIT_Z = 5f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss022_Type001/";

		private static GameObject m_Eff_00Org;

		private static bool m_Loaded;

		public float m_AddX;

		public float m_AddY;

		public float m_AddZ;

		public float m_Angle;

		private cBoss085Behaviour m_Beh;

		private GameObject m_Bomb;

		public float BULLET_SPEED = 5f;

		public float BULLET_SCALE = 1f;
	}
}
