/*
 * Beam-like attack effect that is stretched along its "control" child, kept on its spawning enemy,
 * and spawns a hit effect at the player when damage begins. EntryDirect clones the prefab with
 * identity rotation and finds mbChaseEnemy057 on the parent. It then shapes "control" from
 * BULLET_RANGE, BULLET_ANGLE and y. Each UpdateEnemy reapplies the angle, copies the parent's X/Z
 * and toggles every "bomb" descendant's height. It then uses the same damage-edge check as
 * cChaseBulletE0521 to spawn cChaseBulletE0573.
 */
using System;
using UnityEngine;
namespace Rebirth1.Chase
{
	public class cChaseBulletE0572 : cChaseEnemy
	{
		public float SPEED_DECELERATION = 10f;

		public float BULLET_SPEED = 6f;

		/// <summary>
		/// Becomes the Z scale of the control child, stretching it along its local forward axis.
		/// </summary>
		public float BULLET_RANGE = 10f;

		/// <summary>
		/// Applied at entry and again every frame, so a change takes effect on the next update.
		/// </summary>
		public Vector3 BULLET_ANGLE;

		private const float LIFE_TIME = 7f;

		private static GameObject m_Eff_00Org;

		private static bool m_Loaded;

		private mbChaseEnemy057 m_parentScript;

		/// <summary>
		/// Stays true while damage is active, which limits hit effects to one per damage period.
		/// </summary>
		private bool m_hitted;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne014_002/";

		public cChaseBulletE0572(GameObject obj) : base(obj)
		{
			cChaseBulletE0572.preload();
		}

		public static void preload()
		{
			if (!cChaseBulletE0572.m_Loaded)
			{
				cChaseBulletE0572.m_Eff_00Org = (Rebirth1.Sys.cResources.Load(cChaseBulletE0572.EFFPATH + "Eff_ne014_002_Thunder_00.prefab", typeof(GameObject)) as GameObject);
				cChaseBulletE0572.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBulletE0572.m_Eff_00Org = null;
			cChaseBulletE0572.m_Loaded = false;
		}

		~cChaseBulletE0572()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (cChaseBulletE0572.m_Eff_00Org == null)
			{
				return null;
			}
			// Starts from identity rotation instead of the prefab's; orientation comes from
			// BULLET_ANGLE on control.
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBulletE0572.m_Eff_00Org, cChaseBulletE0572.m_Eff_00Org.transform.position, new Quaternion(0f, 0f, 0f, 1f)) as GameObject);
			cChaseAttackInfo cChaseAttackInfo = this.m_Object.AddComponent<cChaseAttackInfo>();
			cChaseAttackInfo.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_057_ATTACK2;
			cChaseAttackInfo.m_SpeedDeceleration = this.SPEED_DECELERATION;
			this.m_Object.transform.parent = parent;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			this.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			this.m_parentScript = this.m_Object.transform.parent.GetComponent<mbChaseEnemy057>();
			Transform transform = this.m_Object.transform.FindChild("control");
			// Zeroed after parenting, so the clone sits on the parent's origin and the prefab
			// position is discarded.
			this.m_Object.transform.localPosition = Vector3.zero;
			transform.localScale = new Vector3(1f, 1f, this.BULLET_RANGE);
			transform.localEulerAngles = this.BULLET_ANGLE;
			// The height y is added to control's prefab offset, not to the root.
			transform.localPosition += new Vector3(0f, y, 0f);
			return this.m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			this.m_Object.transform.FindChild("control").localEulerAngles = this.BULLET_ANGLE;
			if (this.m_parentScript != null)
			{
				this.m_X = this.m_parentScript.m_X;
				this.m_Z = this.m_parentScript.m_Z;
			}
			Transform[] componentsInChildren = this.m_Object.GetComponentsInChildren<Transform>();
			for (int i = 0; i < componentsInChildren.Length; i++)
			{
				Transform transform = componentsInChildren[i];
				if (transform.name == "bomb")
				{
					// Alternates every frame: a bomb below 1 jumps to 1000, and one at 1 or more
					// returns to 0. A bomb therefore sits at 0 only on every other frame.
					if (transform.localPosition.y < 1f)
					{
						transform.localPosition = new Vector3(transform.localPosition.x, 1000f, transform.localPosition.z);
					}
					else
					{
						transform.localPosition = new Vector3(transform.localPosition.x, 0f, transform.localPosition.z);
					}
				}
			}
			this.checkHit();
		}

		private void createHitEffect()
		{
			cChaseBulletE0573 cChaseBulletE = new cChaseBulletE0573(this.m_MakeMap.gameObject);
			if (cChaseBulletE == null)
			{
				return;
			}
			// The hit effect goes at the player's X/Z at a fixed height of 0.5.
			GameObject obj = cChaseBulletE.EntryDirect(this.m_MakeMap.transform, this.m_MakeMap.GetPlayerX(), 0.5f, this.m_MakeMap.GetPlayerZ());
			if (obj == null)
			{
				cChaseBulletE = null;
				return;
			}
			this.m_MakeMap.AddBullets(cChaseBulletE);
		}

		/// <summary>
		/// Spawns on the frame DamageCameraCount becomes positive, and re-arms once the counter is
		/// back to zero or below.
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
