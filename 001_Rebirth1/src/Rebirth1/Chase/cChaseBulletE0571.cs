/*
 * Attack effect attached to an enemy, turned by an extra angle and kept in step with that enemy.
 * EntryDirect clones the shared prefab, tags it with attack info, finds mbChaseEnemy057 on the
 * parent and adds BULLET_ANGLE to the rotation of the "control" child. UpdateEnemy destroys the
 * clone when the race is closing and copies the parent's X/Z each frame.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0571 : cChaseEnemy
	{
		public GameObject m_SeBody;

		public string m_SeName;

		public float SPEED_DECELERATION = 10f;

		public float BULLET_SPEED = 6f;

		/// <summary>
		/// Added to the "control" child's existing local rotation at entry rather than replacing
		/// it. Set it before EntryDirect.
		/// </summary>
		public Vector3 BULLET_ANGLE;

		private const float LIFE_TIME = 7f;

		private static GameObject m_Eff_01Org;

		private static bool m_Loaded;

		/// <summary>
		/// Null if the parent has no mbChaseEnemy057; the position then stays at the entry values.
		/// </summary>
		private mbChaseEnemy057 m_parentScript;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_002/";

		public cChaseBulletE0571(GameObject obj) : base(obj)
		{
			cChaseBulletE0571.preload();
		}

		public static void preload()
		{
			if (!cChaseBulletE0571.m_Loaded)
			{
				cChaseBulletE0571.m_Eff_01Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0571.EFFPATH + "Eff_ne014_Type002_beakstrike_01.prefab", typeof(GameObject)) as GameObject);
				// A missing prefab is only logged here. EntryDirect then returns null for every
				// instance until unload resets the flag.
				if (cChaseBulletE0571.m_Eff_01Org == null)
				{
					Logger.info("bullete0571.m_Eff_01Org == null");
				}
				cChaseBulletE0571.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0571.m_Eff_01Org = null;
			cChaseBulletE0571.m_Loaded = false;
		}

		~cChaseBulletE0571()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (cChaseBulletE0571.m_Eff_01Org == null)
			{
				return null;
			}
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0571.m_Eff_01Org, cChaseBulletE0571.m_Eff_01Org.transform.position, cChaseBulletE0571.m_Eff_01Org.transform.rotation) as GameObject);
			cChaseAttackInfo cChaseAttackInfo = this.m_Object.AddComponent<cChaseAttackInfo>();
			cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_057_ATTACK1;
			cChaseAttackInfo.m_SpeedDeceleration = this.SPEED_DECELERATION;
			this.m_Object.transform.parent = parent;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			this.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			this.m_parentScript = this.m_Object.transform.parent.GetComponent<mbChaseEnemy057>();
			this.setAngle("control");
			return this.m_Object;
		}

		private void setAngle(string name)
		{
			// Requires a direct child with this name; without a slash, FindChild looks only at
			// direct children.
			Transform transform = this.m_Object.transform.FindChild(name);
			transform.localEulerAngles += this.BULLET_ANGLE;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if (this.m_Object == null)
			{
				return;
			}
			// Clearing m_Object right after destroying it makes later frames return at the top.
			if (this.m_MakeMap.IsRaceStatClosing())
			{
				UnityEngine.Object.Destroy(this.m_Object);
				this.m_Object = null;
			}
			if (this.m_parentScript != null)
			{
				this.m_X = this.m_parentScript.m_X;
				this.m_Z = this.m_parentScript.m_Z;
			}
		}
	}
}
