/*
 * Short-lived hit effect at a given position. Constructing it loads the shared prefab once.
 * EntryDirect clones the prefab under the parent and sets a 3-second life. UpdateEnemy destroys
 * the clone when the race is closing or once that life runs out.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0522 : cChaseEnemy
	{
		public GameObject m_SeBody;

		public string m_SeName;

		public float SPEED_DECELERATION = 10f;

		public float BULLET_SPEED = 6f;

		private const float LIFE_TIME = 3f;

		private static GameObject m_Eff_01Org;

		private static bool m_Loaded;

		/// <summary>
		/// Remaining seconds. EntryDirect sets it to 3 directly rather than through LIFE_TIME.
		/// </summary>
		private float m_lifeTime;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne013_001/";

		public cChaseBulletE0522(GameObject obj) : base(obj)
		{
			cChaseBulletE0522.preload();
		}

		public static void preload()
		{
			if (!cChaseBulletE0522.m_Loaded)
			{
				cChaseBulletE0522.m_Eff_01Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0522.EFFPATH + "Eff_ne013_001_Blizzard_00_hit.prefab", typeof(GameObject)) as GameObject);
				cChaseBulletE0522.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0522.m_Eff_01Org = null;
			cChaseBulletE0522.m_Loaded = false;
		}

		~cChaseBulletE0522()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			// Returns null if the prefab failed to load; cChaseBulletE0521 then skips registering
			// it.
			if (cChaseBulletE0522.m_Eff_01Org == null)
			{
				return null;
			}
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0522.m_Eff_01Org, cChaseBulletE0522.m_Eff_01Org.transform.position, cChaseBulletE0522.m_Eff_01Org.transform.rotation) as GameObject);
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
			if (this.m_Object == null)
			{
				return;
			}
			// Closing the race removes the clone early. The countdown below still runs in the same
			// frame.
			if (this.m_MakeMap.IsRaceStatClosing())
			{
				UnityEngine.Object.Destroy(this.m_Object);
			}
			this.m_lifeTime -= Time.deltaTime;
			if (this.m_lifeTime < 0f)
			{
				UnityEngine.Object.Destroy(this.m_Object);
			}
		}
	}
}
