/*
 * Ground marker effect that stays for a fixed time. Constructing it loads the shared prefab once.
 * EntryDirect clones the prefab under the parent, tags it with attack info and starts the
 * LIFE_SPAN countdown in m_timer. UpdateEnemy counts down each frame and destroys the clone when
 * time runs out.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0472 : cChaseEnemy
	{
		public bool m_Wait;

		public float m_AddX;

		public float m_AddY;

		public float m_AddZ;

		public float m_Angle;

		/// <summary>
		/// Copied into the attached cChaseAttackInfo at entry, so changing it afterward does not
		/// affect an existing clone.
		/// </summary>
		public float SPEED_DECELERATION = 50f;

		/// <summary>
		/// Set by the creator before EntryDirect, which applies it as a uniform scale on the
		/// control object.
		/// </summary>
		public float BULLET_SCALE = 1f;

		/// <summary>
		/// Read only in EntryDirect, so it must be set before entry to change how long the marker
		/// stays.
		/// </summary>
		public float LIFE_SPAN = 10f;

		private static GameObject m_Eff_01Org;

		private static bool m_Loaded;

		/// <summary>
		/// Remaining lifetime in seconds, starting at LIFE_SPAN.
		/// </summary>
		private float m_timer;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_003/";

		public cChaseBulletE0472(GameObject obj) : base(obj)
		{
			cChaseBulletE0472.preload();
		}

		public static void preload()
		{
			if (!cChaseBulletE0472.m_Loaded)
			{
				cChaseBulletE0472.m_Eff_01Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0472.EFFPATH + "Eff_ne011_003_Blizzaga_01.prefab", typeof(GameObject)) as GameObject);
				cChaseBulletE0472.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0472.m_Eff_01Org = null;
			cChaseBulletE0472.m_Loaded = false;
		}

		~cChaseBulletE0472()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			// Returns null when the prefab failed to load. cChaseBulletE0471 then abandons its own
			// spawn.
			if (cChaseBulletE0472.m_Eff_01Org == null)
			{
				return null;
			}
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0472.m_Eff_01Org, cChaseBulletE0472.m_Eff_01Org.transform.position, cChaseBulletE0472.m_Eff_01Org.transform.rotation) as GameObject);
			this.m_Object.transform.parent = parent;
			cChaseAttackInfo cChaseAttackInfo = this.m_Object.AddComponent<cChaseAttackInfo>();
			cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_047_ATTACK2;
			cChaseAttackInfo.m_SpeedDeceleration = this.SPEED_DECELERATION;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			this.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			this.m_timer = this.LIFE_SPAN;
			this.m_ObjControl.transform.localScale = Vector3.one * this.BULLET_SCALE;
			return this.m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if (this.m_Object == null)
			{
				return;
			}
			// Example: with LIFE_SPAN 10 at a steady 0.02 s per frame, the timer goes negative
			// just after 500 frames. Clearing m_Object then makes later calls return at once.
			this.m_timer -= Time.deltaTime;
			if (this.m_timer < 0f)
			{
				UnityEngine.Object.Destroy(this.m_Object);
				this.m_Object = null;
			}
		}

		/// <summary>
		/// Only sets the fade flag and leaves destruction to the timer; does nothing once the
		/// timer has run out and m_Object is null.
		/// </summary>
		public void StopEffect()
		{
			if (this.m_Object == null)
			{
				return;
			}
			Eff_EnemyEffFade[] componentsInChildren = this.m_Object.GetComponentsInChildren<Eff_EnemyEffFade>();
			Eff_EnemyEffFade[] array = componentsInChildren;
			for (int i = 0; i < array.Length; i++)
			{
				Eff_EnemyEffFade eff_EnemyEffFade = array[i];
				eff_EnemyEffFade.m_EffStop = true;
			}
		}
	}
}
