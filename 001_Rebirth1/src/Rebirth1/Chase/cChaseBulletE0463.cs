/*
 * Spawns a one-off effect object from a prefab that all instances share, then removes it after a
 * fixed countdown. The constructor triggers the shared load. EntryDirect clones the prefab under
 * the given parent and records the position. UpdateEnemy, called each frame, moves the APPEAR
 * state into the countdown and finally destroys the clone and clears its references.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0463 : cChaseEnemy
	{
		public bool m_Wait;

		private const float LIFE_SPAN = 5f;

		/// <summary>
		/// Prefab shared by every instance. It is null until preload runs and becomes null again
		/// after unload.
		/// </summary>
		private static GameObject m_Eff_Org;

		private static bool m_Loaded;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_002/";

		public cChaseBulletE0463(GameObject obj) : base(obj)
		{
			cChaseBulletE0463.preload();
		}

		/// <summary>
		/// Each constructor calls this, but the m_Loaded guard makes it load only once per
		/// load/unload cycle.
		/// </summary>
		public static void preload()
		{
			if (!cChaseBulletE0463.m_Loaded)
			{
				cChaseBulletE0463.m_Eff_Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0463.EFFPATH + "Eff_ne011_002_Fire_hit_00.prefab", typeof(GameObject)) as GameObject);
				cChaseBulletE0463.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0463.m_Eff_Org = null;
			cChaseBulletE0463.m_Loaded = false;
		}

		~cChaseBulletE0463()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0463.m_Eff_Org, cChaseBulletE0463.m_Eff_Org.transform.position, cChaseBulletE0463.m_Eff_Org.transform.rotation) as GameObject);
			this.m_Object.transform.parent = parent;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			this.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			return this.m_Object;
		}

		/// <summary>
		/// The first frame only arms avs at 5 and subtracts nothing. At 60 fps the countdown
		/// reaches zero about 300 frames later, and then the clone is destroyed and the state
		/// becomes NONE. After that no case matches, so later calls do nothing.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			switch (this.m_State)
			{
			case cChaseEnemy.eAIState.AI_STATE_APPEAR:
				this.avs = 5f;
				this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;
				break;
			case cChaseEnemy.eAIState.AI_STATE_ACCEL1:
				if (this.avs > 0f)
				{
					this.avs -= deltaTime;
				}
				if (this.avs <= 0f)
				{
					UnityEngine.Object.Destroy(this.m_Object);
					this.m_Object = null;
					this.m_ObjControl = null;
					this.m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
}
