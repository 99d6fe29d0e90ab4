/*
 * Attack effect that follows its spawning enemy and spawns a hit effect at the player each time
 * damage begins. EntryDirect clones the shared prefab, tags it with attack info and looks up
 * mbChaseEnemy052 on the parent it was just attached to. Each UpdateEnemy copies that enemy's X/Z.
 * checkHit then watches m_MakeMap.DamageCameraCount, and on a rise from zero it spawns one
 * cChaseBulletE0522 and registers it with m_MakeMap.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0521 : cChaseEnemy
	{
		public GameObject m_SeBody;

		public string m_SeName;

		public float SPEED_DECELERATION = 10f;

		public float BULLET_SPEED = 6f;

		private const float LIFE_TIME = 10f;

		private static GameObject m_Eff_00Org;

		private static bool m_Loaded;

		/// <summary>
		/// Null if the parent has no mbChaseEnemy052; the position then stays at the values set at
		/// entry.
		/// </summary>
		private mbChaseEnemy052 m_parentScript;

		/// <summary>
		/// Edge latch that stays true while damage is active, so only one hit effect is spawned per
		/// damage period.
		/// </summary>
		private bool m_hitted;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne013_001/";

		public cChaseBulletE0521(GameObject obj) : base(obj)
		{
			cChaseBulletE0521.preload();
		}

		public static void preload()
		{
			if (!cChaseBulletE0521.m_Loaded)
			{
				cChaseBulletE0521.m_Eff_00Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0521.EFFPATH + "Eff_ne013_001_Blizzard_00.prefab", typeof(GameObject)) as GameObject);
				cChaseBulletE0521.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0521.m_Eff_00Org = null;
			cChaseBulletE0521.m_Loaded = false;
		}

		~cChaseBulletE0521()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (cChaseBulletE0521.m_Eff_00Org == null)
			{
				return null;
			}
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0521.m_Eff_00Org, cChaseBulletE0521.m_Eff_00Org.transform.position, cChaseBulletE0521.m_Eff_00Org.transform.rotation) as GameObject);
			cChaseAttackInfo cChaseAttackInfo = this.m_Object.AddComponent<cChaseAttackInfo>();
			cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_052_ATTACK1;
			cChaseAttackInfo.m_SpeedDeceleration = this.SPEED_DECELERATION;
			this.m_Object.transform.parent = parent;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			this.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			// Must come after the parent assignment above, because the lookup goes through the new
			// parent.
			this.m_parentScript = this.m_Object.transform.parent.GetComponent<mbChaseEnemy052>();
			return this.m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if (this.m_parentScript != null)
			{
				this.m_X = this.m_parentScript.m_X;
				this.m_Z = this.m_parentScript.m_Z;
			}
			this.checkHit();
		}

		private void createHitEffect()
		{
			cChaseBulletE0522 cChaseBulletE = new cChaseBulletE0522(this.m_MakeMap.gameObject);
			if (cChaseBulletE == null)
			{
				return;
			}
			// The hit effect goes at the player's X/Z at a fixed height of 0.5, not at this
			// effect's position.
			GameObject obj = cChaseBulletE.EntryDirect(this.m_MakeMap.transform, this.m_MakeMap.GetPlayerX(), 0.5f, this.m_MakeMap.GetPlayerZ());
			if (obj == null)
			{
				cChaseBulletE = null;
				return;
			}
			this.m_MakeMap.AddBullets(cChaseBulletE);
		}

		/// <summary>
		/// Example: if the counter reads 0, 0.4, 0.3, 0 on successive frames, one hit effect spawns
		/// on the 0.4 frame and none on 0.3. The latch resets at 0, so the next damage spawns
		/// another.
		/// </summary>
		private void checkHit()
		{
			if (this.m_MakeMap.DamageCameraCount > 0f)
			{
				if (this.m_hitted)
				{
					return;
				}
				this.m_hitted = true;
				this.createHitEffect();
			}
			else
			{
				this.m_hitted = false;
			}
		}
	}
}
