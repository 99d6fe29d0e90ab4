/*
 * Places a break effect on the ground, oriented by an angle the caller supplies, and removes it
 * after a fixed time. EntryDirect clones the shared prefab and tags it with attack info. It then
 * applies m_Angle as the world rotation and BULLET_SCALE on the control object, and lifts the
 * first descendant named "pos" to a small fixed height. UpdateEnemy counts LIFE_SPAN down each
 * frame and destroys the clone when it runs out.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0473 : cChaseEnemy
	{
		/// <summary>
		/// World Euler angles applied to the clone at entry. Set this before EntryDirect;
		/// cChaseBulletE0471 copies its own m_Angle here.
		/// </summary>
		public Vector3 m_Angle;

		public GameObject m_ParentObj;

		public float SPEED_DECELERATION = 50f;

		public float BULLET_SCALE = 1f;

		public float LIFE_SPAN = 3f;

		private static GameObject m_Eff_02Org;

		private static bool m_Loaded;

		/// <summary>
		/// Remaining lifetime in seconds, starting at LIFE_SPAN.
		/// </summary>
		private float m_timer;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne011_003/";

		public cChaseBulletE0473(GameObject obj) : base(obj)
		{
			cChaseBulletE0473.preload();
		}

		public static void preload()
		{
			if (!cChaseBulletE0473.m_Loaded)
			{
				cChaseBulletE0473.m_Eff_02Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0473.EFFPATH + "Eff_ne011_003_Blizzaga_02.prefab", typeof(GameObject)) as GameObject);
				cChaseBulletE0473.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0473.m_Eff_02Org = null;
			cChaseBulletE0473.m_Loaded = false;
		}

		~cChaseBulletE0473()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (cChaseBulletE0473.m_Eff_02Org == null)
			{
				return null;
			}
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0473.m_Eff_02Org, cChaseBulletE0473.m_Eff_02Org.transform.position, cChaseBulletE0473.m_Eff_02Org.transform.rotation) as GameObject);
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
			// Replaces the prefab rotation that was passed to Instantiate just above.
			this.m_Object.transform.eulerAngles = this.m_Angle;
			this.m_ObjControl.transform.localScale = Vector3.one * this.BULLET_SCALE;
			// GetComponentsInChildren includes control itself. Only the first Transform named
			// "pos" is moved, and if none exists nothing changes.
			Transform[] componentsInChildren = this.m_ObjControl.GetComponentsInChildren<Transform>();
			Transform[] array = componentsInChildren;
			for (int i = 0; i < array.Length; i++)
			{
				Transform transform = array[i];
				if (transform.name == "pos")
				{
					transform.localPosition = new Vector3(0f, 0.1f, 0f);
					break;
				}
			}
			return this.m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			// Example: with LIFE_SPAN 3, the clone is destroyed on the first frame where more than
			// 3 seconds of frame time have accumulated.
			this.m_timer -= Time.deltaTime;
			if (this.m_timer < 0f)
			{
				UnityEngine.Object.Destroy(this.m_Object);
			}
		}
	}
}
