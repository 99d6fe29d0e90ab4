/*
 * Ice spear for a boss driven by cBoss085Behaviour, run as a state machine in UpdateEnemy. In
 * APPEAR the spear orbits the boss, its radius growing to OFFSET over WAIT0. After WAIT1 it
 * becomes a spear held beside the boss (ACCEL1) while a cChaseBullet0855 mark is placed near the
 * player. ACCEL2 drops a falling prefab from TOP_Y onto the marked point over WAIT4, and ACCEL3
 * slides it along -Z until its life ends. Only ACCEL2 and ACCEL3 call CheckCool, which handles the
 * shared DistanceMin and status roll.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBullet0852 : cChaseEnemy
	{
		public cChaseBullet0852(GameObject obj) : base(obj)
		{
			cChaseBullet0852.preload();
		}

		public static void preload()
		{
			if (!cChaseBullet0852.m_Loaded)
			{
				// Four prefabs used by stage: 0 for the orbit, 1 for the held spear, 2 for the
				// ground impact and 3 for the falling spear.
				cChaseBullet0852.m_Eff_Org = new GameObject[4];
				for (int i = 0; i < 4; i++)
				{
					cChaseBullet0852.m_Eff_Org[i] = (Rebirth1.Sys.cResources.Load(cChaseBullet0852.EFFPATH + string.Format("Eff_Boss022_Type001_IceSpear_0{0}.prefab", i), typeof(GameObject)) as GameObject);
				}
				cChaseBullet0852.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBullet0852.m_Eff_Org = null;
			cChaseBullet0852.m_Loaded = false;
		}

		~cChaseBullet0852()
		{
		}

		public GameObject EntryDirect(Transform parent, float x, float y, float z, float angle)
		{
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBullet0852.m_Eff_Org[0], cChaseBullet0852.m_Eff_Org[0].transform.position, cChaseBullet0852.m_Eff_Org[0].transform.rotation) as GameObject);
			// The parent is kept because the object is replaced when the fall starts, and the new
			// object must be attached to it again.
			this.m_ParentObj = parent.gameObject;
			this.m_Object.transform.parent = parent;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			this.m_Angle = angle;
			base.GetObjControl();
			this.m_ObjControl.transform.localScale = Vector3.one * this.BULLET_SCALE;
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			this.avs = this.WAIT1;
			this.m_Time = 0f;
			this.m_Beh = (this.m_MakeMap.GetBossBehaviour() as cBoss085Behaviour);
			this.m_Beh.BulletNum++;
			// BulletNum counts the spear until it is destroyed; BulletCount counts it only until
			// it leaves the orbit stage.
			this.m_Beh.BulletCount++;
			this.m_Beh.PlayAudio(this.m_Beh.SE_SPAIR_MAKE, this.m_Object);
			return this.m_Object;
		}

		/// <summary>
		/// Lowers DistanceMin to the player's distance from the bomb capsule's surface. It then
		/// rolls the water effect and zeroes DistanceMin on damage or barrier wait.
		/// </summary>
		private void CheckCool()
		{
			if (this.m_Beh.DistanceMin <= 0f)
			{
				return;
			}
			if (this.m_Bomb != null && !this.m_MakeMap.PlayerInvincible)
			{
				CapsuleCollider capsule = this.m_Bomb.GetComponent<CapsuleCollider>();
				// A missing or disabled capsule returns from the whole method, so that frame skips
				// the roll and reset below as well.
				if (capsule == null)
				{
					return;
				}
				if (!capsule.enabled)
				{
					return;
				}
				Vector3 position = this.m_MakeMap.GetPlayer().transform.position;
				// The distance is measured in the bomb's local space, with the capsule axis taken
				// as local Y. Beyond either end it is the distance to that end's sphere centre;
				// otherwise it is the radial XZ distance. Example: height 4, radius 0.5 and centre
				// 0 give halfSegment 1.5, so a player at (0, 3, 0) is 1.5 from the top centre and
				// 1.0 from the surface.
				Vector3 localPlayer = this.m_Bomb.transform.InverseTransformPoint(position);
				float halfSegment = 0.5f * capsule.height - capsule.radius;
				Vector3 toSegment = Vector3.zero;
				if (localPlayer.y > capsule.center.y + halfSegment)
				{
					toSegment = localPlayer - (capsule.center + Vector3.up * halfSegment);
				}
				else if (localPlayer.y < capsule.center.y - halfSegment)
				{
					toSegment = localPlayer - (capsule.center - Vector3.up * halfSegment);
				}
				else
				{
					toSegment = new Vector3(localPlayer.x - capsule.center.x, 0f, localPlayer.z - capsule.center.z);
				}
				// The 0.01 floor keeps a touching or inside player above zero, because zero would
				// switch off the tracking and the roll.
				float distance = Mathf.Max(toSegment.magnitude - capsule.radius, 0.01f);
				if (this.m_Beh.DistanceMin > distance)
				{
					this.m_Beh.DistanceMin = distance;
				}
			}
			if (this.m_MakeMap.DamageCameraCount > 0f && this.m_Beh.DistanceMin > 0f)
			{
				float playerIllRate = cChaseAttackInfo.GetPlayerIllRate(this.m_Beh.ATK_B_SLIP_RATE, GameEnum.Element.Water);
				float roll = UnityEngine.Random.Range(0f, 100f);
				if (roll < playerIllRate)
				{
					cChasePlayer.SetIllTime(3, this.m_Beh.ATK_B_SLIP_TIME);
					cChasePlayer.SetIllInterval(3, this.m_Beh.ATK_B_SLIP_INTERVAL);
					float playerIllDamage = cChaseAttackInfo.GetPlayerIllDamage((long)this.m_Beh.ATK_B_SLIP_DAMAGE, GameEnum.Element.Water);
					cChasePlayer.SetIllDamage(3, playerIllDamage);
				}
			}
			if (this.m_MakeMap.DamageCameraCount > 0f || this.m_MakeMap.BarrierWaitCount > 0f)
			{
				this.m_Beh.DistanceMin = 0f;
			}
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			cChaseEnemy.eAIState state = this.m_State;
			if (state != cChaseEnemy.eAIState.AI_STATE_APPEAR)
			{
				if (state != cChaseEnemy.eAIState.AI_STATE_ACCEL1)
				{
					if (state == cChaseEnemy.eAIState.AI_STATE_ACCEL2)
					{
						float remain = 0f;
						if (this.avs > 0f)
						{
							this.avs -= deltaTime;
							// On landing the timer becomes a 5 s sliding life. remain stays 0 this
							// frame, so the spear lands on the end of its path.
							if (this.avs < 0f)
							{
								this.avs = 5f;
								this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL3;
							}
							else
							{
								// remain falls from 1 to 0 over WAIT4, moving the spear from its
								// start point in the air to the target below ground.
								remain = Mathf.Clamp01(this.avs / this.WAIT4);
							}
						}
						this.m_X = Mathf.Lerp(this.m_PlayerX, this.m_X0, remain);
						this.m_Z = Mathf.Lerp(this.m_PlayerZ, this.m_Z0, remain);
						float y = this.m_Y;
						this.m_Y = Mathf.Lerp(this.BOTTOM_Y, this.TOP_Y, remain);
						// The impact spawns once, on the first frame Y drops below LAND_Y. This
						// relies on m_Y having been set to TOP_Y at the stage change, which gives
						// a valid previous height.
						if (this.m_Y < LAND_Y && y >= LAND_Y)
						{
							Vector3 hitPosition = this.m_Object.transform.position;
							Quaternion hitRotation = this.m_Object.transform.rotation;
							GameObject impact = UnityEngine.Object.Instantiate(cChaseBullet0852.m_Eff_Org[2], hitPosition, hitRotation) as GameObject;
							impact.transform.parent = this.m_Object.transform;
							this.m_Beh.PlayAudio(this.m_Beh.SE_SPAIR_HIT, this.m_Object);
						}
						this.CheckCool();
					}
					else if (state == cChaseEnemy.eAIState.AI_STATE_ACCEL3)
					{
						// Speed here is in raw Z units per second, not divided by 0.3.
						this.m_Z -= this.BULLET_SPEED * deltaTime;
						this.CheckCool();
						if (this.avs > 0f)
						{
							this.avs -= deltaTime;
							if (this.avs < 0f || this.m_Z < LIMIT_Z)
							{
								this.m_Beh.BulletNum--;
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
					// Keeps the spear at the OFFSET radius and at the angle frozen when the orbit
					// ended, while following m_Beh.m_X and GetBossZ() + m_Beh.m_Z.
					float laneSize = this.m_MakeMap.GetLaneSize();
					float zScale = 0.3f;
					float invLaneSize = 1f / laneSize;
					float invZScale = 1f / zScale;
					float offset = this.OFFSET;
					float radian = this.m_Angle * 0.017453292f;
					float baseX = 0f;
					float baseZ = -1f;
					float cos = Mathf.Cos(radian);
					float sin = Mathf.Sin(radian);
					float dirZ = baseZ * cos - baseX * sin;
					float dirX = baseZ * sin + baseX * cos;
					this.m_X = this.m_Beh.m_X + dirX * offset * invLaneSize;
					this.m_Z = this.m_MakeMap.GetBossZ() + this.m_Beh.m_Z + dirZ * offset * invZScale;
					// With default values, the mark timer and the fall timer both start at 1 s and
					// fall by the same deltaTime, so both expire in one frame. This check runs
					// first, which sets m_PlayerX/Z before the fall reads them. If WAIT5 exceeded
					// WAIT2 - WAIT4, the fall would begin before any mark was placed.
					if (this.m_WaitCount2 > 0f)
					{
						this.m_WaitCount2 -= deltaTime;
						if (this.m_WaitCount2 < 0f)
						{
							cChaseBullet0855 cChaseBullet = new cChaseBullet0855(this.m_MakeMap.gameObject);
							if (cChaseBullet != null)
							{
								cChaseBullet.LIFE_TIME1 = this.MARK_TIME1;
								cChaseBullet.LIFE_TIME2 = this.MARK_TIME2;
								cChaseBullet.LIFE_TIME3 = this.MARK_TIME3;
								// The target is the player's position plus a random point within
								// AREA world units. The offset is converted to lane X and Z units
								// with 1/laneSize and 1/0.3.
								Vector2 markOffset = UnityEngine.Random.insideUnitCircle * this.AREA;
								this.m_PlayerX = this.m_MakeMap.GetPlayerX() + markOffset.x * invLaneSize;
								this.m_PlayerZ = this.m_MakeMap.GetPlayerZ() + markOffset.y * invZScale;
								GameObject mark = cChaseBullet.EntryDirect(this.m_MakeMap.gameObject.transform, this.m_PlayerX, this.MARK_Y, this.m_PlayerZ, this.MARK_SCALE);
								if (mark == null)
								{
									cChaseBullet = null;
								}
								else
								{
									mbChaseLight markLight = mark.GetComponentInChildren<mbChaseLight>();
									if (markLight != null)
									{
										// The mark's light follows the player, and the mark is
										// registered with the map only when EntryDirect returned
										// an object.
										markLight.m_Target = this.m_MakeMap.ChasePlayer.GetPlayer();
									}
									this.m_MakeMap.AddBullets(cChaseBullet);
								}
							}
						}
					}
					if (this.avs > 0f)
					{
						this.avs -= deltaTime;
						if (this.avs < 0f)
						{
							// At fall start, the orbit object is replaced by the falling prefab
							// placed 100 above it. The stage restarts from TOP_Y with a WAIT4
							// timer and takes the current X/Z as the start point.
							Vector3 fallPosition = this.m_Object.transform.position;
							fallPosition.y += 100f;
							Quaternion fallRotation = this.m_Object.transform.rotation;
							UnityEngine.Object.Destroy(this.m_Object);
							this.m_Object = null;
							this.m_Object = (UnityEngine.Object.Instantiate(cChaseBullet0852.m_Eff_Org[3], fallPosition, fallRotation) as GameObject);
							base.GetObjControl();
							this.m_Y = this.TOP_Y;
							this.m_Object.transform.parent = this.m_ParentObj.transform;
							this.avs = this.WAIT4;
							this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL2;
							this.m_X0 = this.m_X;
							this.m_Z0 = this.m_Z;
							float gapX = (this.m_PlayerX - this.m_X0) * laneSize;
							float gapZ = (this.m_PlayerZ - this.m_Z0) * zScale;
							Transform child = this.m_ObjControl.transform.GetChild(0);
							Vector2 gap = new Vector2(gapX, gapZ);
							float magnitude = gap.magnitude;
							// Turns child 0 along the fall line: the tilt from vertical is
							// atan2(horizontal gap, height). Example: a gap of 30 with a height of
							// 30 gives 45°.
							float tilt = Mathf.Atan2(magnitude, this.m_Y) * 57.29578f;
							float heading = Mathf.Atan2(-gapX, -gapZ) * 57.29578f;
							child.localRotation = Quaternion.Euler(tilt, heading, 0f);
							cChaseCollision bombCollision = this.m_Object.GetComponentInChildren<cChaseCollision>();
							if (bombCollision != null)
							{
								this.m_Bomb = bombCollision.gameObject;
							}
							// Attack info is attached only to the falling object, so earlier
							// stages carry no attack kind.
							cChaseAttackInfo cChaseAttackInfo = this.m_Object.AddComponent<cChaseAttackInfo>();
							cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
							cChaseAttackInfo.m_SpeedDeceleration = (int)this.m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);
							this.m_Beh.PlayAudio(this.m_Beh.SE_SPAIR_FALL, this.m_Object);
							// Extends the target so the path from TOP_Y to BOTTOM_Y crosses Y 0
							// exactly at the mark. With 30 and -0.2, Y reaches 0 at fraction
							// 30/30.2 of the path. Since the gap is scaled by 30.2/30, that point
							// covers exactly the original gap.
							float overshoot = -this.BOTTOM_Y / this.TOP_Y;
							this.m_PlayerX += (this.m_PlayerX - this.m_X0) * overshoot;
							this.m_PlayerZ += (this.m_PlayerZ - this.m_Z0) * overshoot;
						}
					}
				}
			}
			else
			{
				this.m_Time += deltaTime;
				float radius = this.OFFSET;
				// Example: m_Time 0.25, WAIT0 0.5 and OFFSET 2 give a radius of 1; after WAIT0 the
				// radius stays at OFFSET.
				if (this.m_Time <= this.WAIT0)
				{
					radius = this.OFFSET * this.m_Time / this.WAIT0;
				}
				float radian = this.m_Angle * 0.017453292f;
				float baseX = 0f;
				float baseZ = -1f;
				float cos = Mathf.Cos(radian);
				float sin = Mathf.Sin(radian);
				float dirZ = baseZ * cos - baseX * sin;
				float dirX = baseZ * sin + baseX * cos;
				this.m_X = this.m_Beh.m_X + dirX * radius / this.m_MakeMap.GetLaneSize();
				this.m_Z = this.m_MakeMap.GetBossZ() + this.m_Beh.m_Z + dirZ * radius / 0.3f;
				if (this.avs > 0f)
				{
					this.avs -= deltaTime;
					if (this.avs < 0f)
					{
						Vector3 spearPosition = this.m_Object.transform.position;
						Quaternion spearRotation = this.m_Object.transform.rotation;
						GameObject spear = UnityEngine.Object.Instantiate(cChaseBullet0852.m_Eff_Org[1], spearPosition, spearRotation) as GameObject;
						int childCount = this.m_ObjControl.transform.childCount;
						// childCount is read before the spear is attached, so the new spear is
						// never among the children destroyed here.
						for (int i = 0; i < childCount; i++)
						{
							Transform oldChild = this.m_ObjControl.transform.GetChild(i);
							UnityEngine.Object.Destroy(oldChild.gameObject);
						}
						spear.transform.parent = this.m_ObjControl.transform;
						spear.transform.localPosition = Vector3.zero;
						spear.transform.localRotation = Quaternion.identity;
						// The held spear waits WAIT2 - WAIT4 (1 s by default) before it falls.
						this.avs = this.WAIT2 - this.WAIT4;
						this.m_WaitCount2 = this.WAIT5;
						this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;
						this.m_Beh.PlayAudio(this.m_Beh.SE_SPAIR_SHOT, this.m_Object);
						this.m_Beh.BulletCount--;
					}
				}
				// The angle turns only in this stage; from ACCEL1 on it stays fixed.
				this.m_Angle += deltaTime * this.ROT_SPEED;
			}
		}

		private const float LAND_Y = 0.01f;

		private const float WALL_Y = 2.5f;

		private const float LIFE_SPAN = 10f;

		private const float BULLET_SCALE_X = 1f;

		private const float BULLET_SCALE_Z = 10f;

		private const float LIMIT_Z = 5f;

		private const float LIMIT_X = 2.9f;

		private const float FADE_TIME = 1f;

		private const float LIFE_TIME = 5f;

		private const float DIFF_MIN = 0.01f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss022_Type001/";

		private static GameObject[] m_Eff_Org;

		private static bool m_Loaded;

		public float ROT_SPEED = 100f;

		public float OFFSET = 2f;

		public float WAIT0 = 0.5f;

		public float WAIT1 = 3f;

		public float WAIT2 = 2f;

		public float WAIT3 = 1f;

		public float WAIT4 = 1f;

		public float WAIT5 = 1f;

		public float MARK_TIME1 = 2f;

		public float MARK_TIME2 = 1.1666666f;

		public float MARK_TIME3 = 0.1666666f;

		public float MARK_SCALE = 2f;

		public float MARK_Y = 0.1f;

		public float TOP_Y = 30f;

		public float BOTTOM_Y = -0.2f;

		public float AREA = 1.5f;

		public float BULLET_SPEED = 5f;

		public float BULLET_SCALE = 1f;

		public float BULLET_SCALE_Y = 3f;

		public float m_AddX;

		public float m_AddY;

		public float m_AddZ;

		public float m_Angle;

		private float m_Time;

		private float m_X0;

		private float m_Z0;

		private float m_PlayerX;

		private float m_PlayerZ;

		private cBoss085Behaviour m_Beh;

		private GameObject m_Bomb;

		private GameObject m_ParentObj;

		private bool m_OutSide;

		private float m_WaitCount2;
	}
}
