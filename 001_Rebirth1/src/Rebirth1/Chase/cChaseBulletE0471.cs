/*
 * Drops a falling projectile from its start height to the ground, paired with a ground marker at
 * the player and a break effect near impact. EntryDirect clones the shared prefab, tags it with
 * attack info and spawns a cChaseBulletE0472 marker registered with m_MakeMap. If the marker
 * fails, the projectile is destroyed and null is returned. UpdateEnemy waits FALL_TIME, falls with
 * constant acceleration and spawns one cChaseBulletE0473 below height 0.5. Below zero it stops its
 * own and the marker's effects, then lingers LIFE_SPAN before destruction.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0471 : cChaseEnemy
	{
		/// <summary>
		/// Acts as the acceleration a in the fall distance a·t²/2 measured from m_firstY.
		/// </summary>
		public float BULLET_SPEED;

		public float SPEED_DECELERATION = 50f;

		public float BULLET_SCALE = 1f;

		public float FALL_TIME = 1f;

		public float LIFE_SPAN = 3f;

		private static GameObject m_Eff_00Org;

		private static bool m_Loaded;

		/// <summary>
		/// Seconds since the fall began. It is reset to zero when the pre-fall delay ends.
		/// </summary>
		private float m_timer;

		/// <summary>
		/// Ground marker created in EntryDirect. Its effects are told to fade on impact and by the
		/// public StopEffect.
		/// </summary>
		private cChaseBulletE0472 m_shadowEff;

		/// <summary>
		/// Optional spawning object. If it carries mbChaseEnemy047, that component plays the fall
		/// and crash sounds. It is cleared after the crash sound so it is not used again.
		/// </summary>
		public GameObject m_ParentObj;

		public Vector3 m_Angle;

		/// <summary>
		/// Height captured at entry. Each frame's position is computed from this value rather than
		/// accumulated.
		/// </summary>
		private float m_firstY;

		/// <summary>
		/// Set on the first attempt, so the break effect is tried at most once per projectile.
		/// </summary>
		private bool createdBreakEffect;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_003/";

		public cChaseBulletE0471(GameObject obj) : base(obj)
		{
			cChaseBulletE0471.preload();
		}

		public static void preload()
		{
			if (!cChaseBulletE0471.m_Loaded)
			{
				cChaseBulletE0471.m_Eff_00Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0471.EFFPATH + "Eff_ne011_003_Blizzaga_00.prefab", typeof(GameObject)) as GameObject);
				cChaseBulletE0471.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0471.m_Eff_00Org = null;
			cChaseBulletE0471.m_Loaded = false;
		}

		~cChaseBulletE0471()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (cChaseBulletE0471.m_Eff_00Org == null)
			{
				return null;
			}
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0471.m_Eff_00Org, cChaseBulletE0471.m_Eff_00Org.transform.position, cChaseBulletE0471.m_Eff_00Org.transform.rotation) as GameObject);
			this.m_Object.transform.parent = parent;
			cChaseAttackInfo cChaseAttackInfo = this.m_Object.AddComponent<cChaseAttackInfo>();
			cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_047_ATTACK1;
			cChaseAttackInfo.m_SpeedDeceleration = this.SPEED_DECELERATION;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			this.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			this.m_firstY = this.m_Y;
			// The scale goes on the control object, not m_Object. The marker and break effect are
			// later given the same BULLET_SCALE.
			this.m_ObjControl.transform.localScale = Vector3.one * this.BULLET_SCALE;
			// The marker is placed at the player's X/Z at ground height, not under the projectile.
			if (!this.createShadowEffect())
			{
				UnityEngine.Object.Destroy(this.m_Object);
				this.m_Object = null;
				return null;
			}
			return this.m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if (this.m_Object == null)
			{
				return;
			}
			float deltaTime = Time.deltaTime;
			switch (this.m_State)
			{
			// The first frame only arms the pre-fall delay; no frame time is subtracted yet.
			case cChaseEnemy.eAIState.AI_STATE_APPEAR:
				this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;
				this.avs = this.FALL_TIME;
				break;
			case cChaseEnemy.eAIState.AI_STATE_ACCEL1:
				// When the delay goes negative, the fall starts with m_timer at zero, so the drop
				// begins from zero distance.
				if (this.avs >= 0f)
				{
					this.avs -= deltaTime;
					if (this.avs < 0f)
					{
						this.m_timer = 0f;
						this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL2;
						if (this.m_ParentObj != null)
						{
							mbChaseEnemy047 parentEnemy = this.m_ParentObj.GetComponent<mbChaseEnemy047>();
							if (parentEnemy != null)
							{
								parentEnemy.PlayAudio(parentEnemy.SE_FALL_ICE, null);
							}
						}
					}
				}
				break;
			case cChaseEnemy.eAIState.AI_STATE_ACCEL2:
			{
				this.m_timer += deltaTime;
				// Example: with BULLET_SPEED 20 and 0.5 s into the fall, the distance is
				// 0.5·20·0.25 = 2.5, so m_Y = m_firstY − 2.5.
				float fallDistance = 0.5f * this.BULLET_SPEED * this.m_timer * this.m_timer;
				this.m_Y = this.m_firstY - fallDistance;
				// Passing below zero ends the fall. The crash sound plays, the "bomb" child is
				// removed, and fades are requested on the projectile and the marker. The LIFE_SPAN
				// linger then begins.
				if (this.m_Y < 0f)
				{
					this.avs = 2f;
					if (this.m_ParentObj != null)
					{
						mbChaseEnemy047 parentEnemy = this.m_ParentObj.GetComponent<mbChaseEnemy047>();
						if (parentEnemy != null)
						{
							parentEnemy.PlayAudio(parentEnemy.SE_CRASH_ICE, null);
						}
						this.m_ParentObj = null;
					}
					this.StopEffect(this.m_Object);
					this.DeleteBomb();
					this.m_shadowEff.StopEffect();
					this.avs = this.LIFE_SPAN;
					this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL3;
				}
				else if (this.m_Y < 0.5f && !this.createBulletBreakEffect())
				{
				}
				break;
			}
			// Linger phase: the fading object stays until LIFE_SPAN runs out, then it is destroyed
			// and the state becomes NONE.
			case cChaseEnemy.eAIState.AI_STATE_ACCEL3:
				this.avs -= deltaTime;
				if (this.avs < 0f)
				{
					UnityEngine.Object.Destroy(this.m_Object);
					this.m_Object = null;
					this.m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				}
				break;
			}
		}

		/// <summary>
		/// Returns false when the marker cannot be entered (its prefab is missing). EntryDirect
		/// treats that as a reason to abandon the projectile.
		/// </summary>
		private bool createShadowEffect()
		{
			this.m_shadowEff = new cChaseBulletE0472(this.m_MakeMap.gameObject);
			if (this.m_shadowEff == null)
			{
				return false;
			}
			this.m_shadowEff.BULLET_SCALE = this.BULLET_SCALE;
			GameObject gameObject = this.m_shadowEff.EntryDirect(this.m_MakeMap.gameObject.transform, this.m_MakeMap.GetPlayerX(), 0f, this.m_MakeMap.GetPlayerZ());
			if (gameObject == null)
			{
				this.m_shadowEff = null;
				return false;
			}
			this.m_MakeMap.AddBullets(this.m_shadowEff);
			return true;
		}

		/// <summary>
		/// Places the break effect on the ground at the projectile's current X/Z, carrying over
		/// m_Angle and BULLET_SCALE. Repeat calls return true at once.
		/// </summary>
		private bool createBulletBreakEffect()
		{
			if (this.createdBreakEffect)
			{
				return true;
			}
			this.createdBreakEffect = true;
			cChaseBulletE0473 cChaseBulletE = new cChaseBulletE0473(this.m_MakeMap.gameObject);
			if (cChaseBulletE == null)
			{
				return false;
			}
			cChaseBulletE.m_Angle = this.m_Angle;
			cChaseBulletE.BULLET_SCALE = this.BULLET_SCALE;
			GameObject gameObject = cChaseBulletE.EntryDirect(this.m_MakeMap.gameObject.transform, this.m_X, 0f, this.m_Z);
			if (gameObject == null)
			{
				return false;
			}
			this.m_MakeMap.AddBullets(cChaseBulletE);
			return true;
		}

		/// <summary>
		/// Flags every Eff_EnemyEffFade under the object to stop. The object itself is left for the
		/// caller or the linger countdown to destroy.
		/// </summary>
		private void StopEffect(GameObject effect)
		{
			if (effect == null)
			{
				return;
			}
			Eff_EnemyEffFade[] componentsInChildren = effect.GetComponentsInChildren<Eff_EnemyEffFade>();
			Eff_EnemyEffFade[] array = componentsInChildren;
			for (int i = 0; i < array.Length; i++)
			{
				Eff_EnemyEffFade eff_EnemyEffFade = array[i];
				eff_EnemyEffFade.m_EffStop = true;
			}
		}

		/// <summary>
		/// Destroys only the first descendant named "bomb", then stops. m_Object must be non-null
		/// when this is called.
		/// </summary>
		private void DeleteBomb()
		{
			Transform[] componentsInChildren = this.m_Object.GetComponentsInChildren<Transform>();
			Transform[] array = componentsInChildren;
			int i = 0;
			while (i < array.Length)
			{
				Transform transform = array[i];
				if (transform.name == "bomb")
				{
					UnityEngine.Object.Destroy(transform.gameObject);
					break;
				}
				else
				{
					i++;
				}
			}
		}

		/// <summary>
		/// Early stop from outside: removes the bomb, requests the fades and drops the reference
		/// without destroying it, so UpdateEnemy returns at once from then on. The marker is told
		/// to fade as well.
		/// </summary>
		public void StopEffect()
		{
			if (this.m_Object != null)
			{
				this.DeleteBomb();
				this.StopEffect(this.m_Object);
				this.m_Object = null;
			}
			if (this.m_shadowEff != null)
			{
				this.m_shadowEff.StopEffect();
			}
		}
	}
}
