/*
 * Effect that removes itself three seconds after entry. The constructor loads the shared prefab
 * once. EntryDirect clones it under the parent, or logs an error and returns null if the prefab is
 * missing. UpdateEnemy counts m_lifeTime down each frame and destroys the clone when it drops
 * below zero.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0561 : cChaseEnemy
	{
		public float SPEED_DECELERATION = 10f;

		public float BULLET_SPEED = 6f;

		private const float LIFE_TIME = 3f;

		private static GameObject m_Eff_01Org;

		private static bool m_Loaded;

		/// <summary>
		/// Remaining seconds. EntryDirect sets it to 3 directly rather than through LIFE_TIME.
		/// </summary>
		private float m_lifeTime;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_001/";

		public cChaseBulletE0561(GameObject obj) : base(obj)
		{
			cChaseBulletE0561.preload();
		}

		public static void preload()
		{
			if (!cChaseBulletE0561.m_Loaded)
			{
				cChaseBulletE0561.m_Eff_01Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0561.EFFPATH + "Eff_ne014_001_Rush_01.prefab", typeof(GameObject)) as GameObject);
				cChaseBulletE0561.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0561.m_Eff_01Org = null;
			cChaseBulletE0561.m_Loaded = false;
		}

		~cChaseBulletE0561()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (cChaseBulletE0561.m_Eff_01Org == null)
			{
				Logger.error("m_Eff_01Org == null");
				return null;
			}
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0561.m_Eff_01Org, cChaseBulletE0561.m_Eff_01Org.transform.position, cChaseBulletE0561.m_Eff_01Org.transform.rotation) as GameObject);
			this.m_Object.transform.parent = parent;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			this.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			this.m_lifeTime = 3f;
			return this.m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			// Example: at 0.016 s per frame, 187 frames leave about 0.008, so the clone is
			// destroyed on frame 188.
			this.m_lifeTime -= Time.deltaTime;
			if (this.m_lifeTime < 0f)
			{
				UnityEngine.Object.Destroy(this.m_Object);
			}
		}
	}
}
