/*
 * Sets up the playable bike for model 001002 in the chase mode. preload loads the model through
 * the base class and, only once, the effect prefabs into static fields. EntryPlayer then builds
 * the bike, rider and sword from the base class's loaded originals, fits them together, adds the
 * 2D collision body and caches named child nodes. The effect getters hand back the static prefabs,
 * and unload clears both the base originals and these prefabs. The prefabs and m_Loaded are static
 * and shared by every instance, so preload must run before EntryPlayer or before the getters can
 * return anything but null.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBike001002 : cChasePlayer
	{
		private const float MY_IMPACT_RESISTANCE = 0.5f;
		private const float MY_ATTACK_LANE = 1.5f;
		private const float MY_ATTACK_MOVE_SPEED = 5.0f;
		private const float MY_ATTACK_BANK_RATE = 9.0f;
		private const float MY_X_SPEED_RATE = 0.6f;
		private const float MY_Z_SPEED_RATE = 0.6f;
		private const float MY_STEER_UP_SPEED = 0.05f;
		private const float MY_STEER_DOWN_SPEED = 0.025f;
		private const bool MY_WALL_ATTACK_SKILL = true;
		private const float PLAYER_2D_RADIUS = 0.6f;
		private const float PLAYER_2D_HEIGHT = 1.3f;

		/// <summary>
		/// Effect prefabs shared by all instances; each stays null until preload runs and is set
		/// back to null by unload.
		/// </summary>
		private static GameObject m_Eff_WallHit_Org;
		private static GameObject m_Eff_Jump_out_Demo_00_Org;
		private static GameObject m_Eff_WallSlideHit_L_00_Org;
		private static GameObject m_Eff_WallSlideHit_R_00_Org;
		private static GameObject m_Eff_Slide_00_Org;
		private static GameObject m_Eff_Slide_01_Org;
		private static GameObject m_Eff_WheelSmoke_Move_00_Demo_00_Org;
		private static GameObject m_Eff_AfterFire_Jump_Demo_Org;
		private static GameObject m_Eff_Wheelmark_00_Org;
		private static GameObject m_Eff_AirSword_Attack_Demo_00_Org;

		public cChaseAudioClip m_AudioClip = null;
		private string MECANIM_BODY = "bi_001_002_body";
		private string FRONT_TIRE = "front_tire";
		private string REAR_TIRE = "rear_tire";

		/// <summary>
		/// Makes repeated preload calls load the effects once; unload resets it so that the next
		/// preload loads them again.
		/// </summary>
		static bool m_Loaded = false;
		public static void preload()
		{
			string ROOT = "Assets/ABResources/Chase/";

			// Runs before the m_Loaded check, so the model preload happens on every call, even
			// when the effects are already loaded.
			cChasePlayer.PreloadModel("001002");

			if (m_Loaded) return;

			m_Eff_AfterFire_Jump_Demo_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/AfterFire/Eff_AfterFire_Jump_Demo_00.prefab", typeof(GameObject)) as GameObject;

			m_Eff_Jump_out_Demo_00_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/Jump/Eff_Jump_out_Demo_00.prefab", typeof(GameObject)) as GameObject;

			m_Eff_Slide_00_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/Slide/Eff_Slide_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_Slide_01_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/Slide/Eff_Slide_01.prefab", typeof(GameObject)) as GameObject;

			m_Eff_Wheelmark_00_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/WheelSmoke/Eff_Wheelmark_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/WheelSmoke/Eff_WheelSmoke_Move_00_Demo_00.prefab", typeof(GameObject)) as GameObject;

			m_Eff_WallSlideHit_L_00_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/Hit/Eff_WallSlideHit_L_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_WallSlideHit_R_00_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/Hit/Eff_WallSlideHit_R_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_WallHit_Org = Rebirth1.Sys.cResources.Load(ROOT + "Effect/Hit/Eff_WallHit_00.prefab", typeof(GameObject)) as GameObject;

			m_Loaded = true;
		}
		/// <summary>
		/// Clears the base class's model originals and names as well as this class's effects, then
		/// calls cChasePlayer.baseUnload; until preload runs again, EntryPlayer would throw on
		/// m_BikeOrg.
		/// </summary>
		public static void unload()
		{
			m_BikeOrg = null;
			m_CharOrg = null;
			m_CharOrgName = string.Empty;
			m_WeaponOrg = null;
			m_WeaponOrgName = string.Empty;
			m_Eff_AfterFire_Jump_Demo_Org = null;
			m_Eff_Slide_00_Org = null;
			m_Eff_Slide_01_Org = null;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org = null;
			m_Eff_WallHit_Org = null;
			m_Eff_Jump_out_Demo_00_Org = null;
			m_Eff_WallSlideHit_L_00_Org = null;
			m_Eff_WallSlideHit_R_00_Org = null;
			m_Eff_Wheelmark_00_Org = null;
			m_Loaded = false;
			cChasePlayer.baseUnload();
		}

		public override GameObject EntryPlayer(Transform parent)
		{

			// Both camera speed table entries are written before UpdateSpeedRate runs, so it runs
			// with the new values in place; the table is static, so the values remain for whatever
			// reads it later.
			cChaseCameraSpeedTable._1jisoku[0] = 98;
			cChaseCameraSpeedTable._1jisoku[1] = 150;
			m_MakeMap.UpdateSpeedRate();

			// Copies this bike's tuning constants into the inherited fields, overwriting any
			// values set earlier.
			m_ImpactResistance = MY_IMPACT_RESISTANCE;
			m_WallAttackSkill = MY_WALL_ATTACK_SKILL;

			ATTACK_LANE = MY_ATTACK_LANE;
			ATTACK_MOVE_SPEED = MY_ATTACK_MOVE_SPEED;
			ATTACK_BANK_RATE = MY_ATTACK_BANK_RATE;
			X_SPEED_RATE = MY_X_SPEED_RATE;
			Z_SPEED_RATE = MY_Z_SPEED_RATE;
			STEER_UP_SPEED = MY_STEER_UP_SPEED;
			STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;

			// The instance is created at the original's world pose and only then reparented with
			// its local scale reset, so it takes on the parent's scale instead of the prefab's.
			m_Bike = Object.Instantiate(m_BikeOrg, m_BikeOrg.transform.position, m_BikeOrg.transform.rotation) as GameObject;
			Rebirth1.Map.cMap.SetReflection( m_Bike );
			m_Bike.transform.parent = parent;
			m_Bike.transform.localScale = Vector3.one;
			m_Bike.name = "player001";

			// The bike prefab must carry a cChaseAudioClip with at least one clip, because the
			// control-node scan below plays m_AudioClip[0].
			m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();

			m_Char = Object.Instantiate(m_CharOrg, m_CharOrg.transform.position, m_CharOrg.transform.rotation) as GameObject;
			m_Char.name = "char001";
			m_Weapon = Object.Instantiate(m_WeaponOrg, m_WeaponOrg.transform.position, m_WeaponOrg.transform.rotation) as GameObject;
			m_Weapon.name = "sword001";

			// The rider's Hips is kept for the energy_hole shadow in the next loop; it stays null
			// if the rider has no such node.
			Transform hipsTrans = null;
			if (m_Weapon != null)
			{
				Transform[] tra = m_Char.GetComponentsInChildren<Transform>();
				foreach (Transform t in tra)
				{
					// Snaps the sword onto the rider's wpn_body with a zero local pose; the array
					// was taken before this, so the sword's own children are not searched.
					if (t.name == "wpn_body")
					{
						m_Weapon.transform.parent = t;
						m_Weapon.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						m_Weapon.transform.localRotation = Quaternion.identity;
						m_Weapon.transform.localScale = Vector3.one;
					}
                    else if (t.name == "Hips")
                    {
                        hipsTrans = t;
                    }
				}
			}

			if (m_Bike != null)
			{
				Transform[] tra = m_Bike.GetComponentsInChildren<Transform>();
				foreach (Transform t in tra)
				{
					// Seating the rider under the bike here puts the rider, and the sword under
					// it, inside every later GetComponentsInChildren call on m_Bike.
					if (t.name == "seat")
					{
						m_Char.transform.parent = t;
						m_Char.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						m_Char.transform.localRotation = Quaternion.identity;
						m_Char.transform.localScale = Vector3.one;
					}
                    else if (t.name == "energy_hole")
                    {
                        GameObject hole = t.gameObject;
                        cChaseShadow shadow = hole.GetComponent<cChaseShadow>();
                        // Points the energy_hole shadow at the rider's hips; when either one is
                        // missing, the shadow keeps its prefab settings.
                        if (shadow != null && hipsTrans != null)
                        {
                            shadow.m_ReferObject = hipsTrans.gameObject;
                            shadow.m_PosReferObject = hipsTrans.gameObject;
                        }
                    }
				}
			}

			m_BikeVisible = true;
			// Takes the first cChaseShadow under the bike and saves its Y rate limits; a bike
			// without any shadow would throw here.
			m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
			m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;

			cPlayer01Behaviour[] behaviours = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();
			foreach (cPlayer01Behaviour b in behaviours)
			{
				// The rider's behaviours are now under the bike too, so any marked m_IsHuman are
				// skipped and the first other one is kept; if there is none, the field keeps its
				// previous value.
				if (!b.m_IsHuman)
				{
					m_PlayerBehaviour = b;
					break;
				}
			}

			// Applies to every rigidbody under the bike, including the rider's and the sword's,
			// since they were parented above.
			Rigidbody[] ribList = m_Bike.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody rib in ribList)
			{
				rib.interpolation = RigidbodyInterpolation.Interpolate;
				rib.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			m_PlayerCollision2D = m_MakeMap.AddCollision2D(ref m_PlayerRigidbody2D, ref m_PlayerCollider2D, ref m_PlayerMove2D, PLAYER_2D_RADIUS, PLAYER_2D_HEIGHT, "player_collision2D");
			m_PlayerCollision2D.layer = 18;
			// Maps lane and forward position onto the 2D plane: x is the lane times the lane size,
			// y is the forward position times the 2D Y scale; for example, lane 2 with lane size
			// 1.5 gives x = 3.
			m_PlayerCollision2D.transform.position = new Vector3(m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(), m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY(), 0.0f);
			m_PlayerRigidbody2D.isKinematic = false;
			// Limits the body's Y to the band from PLAYER_RANGE_MINZ to 10 units past the player
			// offset, both scaled; with offset 0 and scale 1, the top is 10.
			m_PlayerMove2D.SetYRange((m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ) * m_MakeMap.GetCollision2DScaleY(), (m_MakeMap.GetPlayerOffset() + 10.0f) * m_MakeMap.GetCollision2DScaleY());

			// These four are cleared so that a failed lookup below leaves null rather than a node
			// from an earlier bike; the other cached nodes are not cleared and keep their old
			// values when nothing matches.
			m_BikeControl = null;
			m_Player_hd_body = null;
			m_Player_body = null;
			m_Player_bike001 = null;

			m_MakeMap.SetCollisionLayer(m_Bike, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Bike, 15);

			Transform[] traList = m_Bike.GetComponentsInChildren<Transform>();
			foreach (Transform t in traList)
			{
				if (t.name == "scale")
				{
					m_SwingObj = t.gameObject;
				}
				else if (t.name.Length >= 7 && t.name.Substring(0, 7) == "control")
				{
					m_BikeControl = t.gameObject;
					m_BikeSePlayer = cChaseSe.PlayAtObj(m_BikeControl, m_AudioClip.m_AudioClip[0], true, 1.0f);
				}
				else if (t.name == "body_core")
				{
					m_Player_hd_body = t.gameObject;
				}
				else if (t.name == "energy_hole")
				{
					m_Player_hd_hole = t.gameObject;
				}
				else if (t.name == "Hips")
				{
					m_Player_body = t.gameObject;
				}
				else if (t.name == MECANIM_BODY)
				{
					m_Player_bike001 = t.gameObject;
				}
				else if (t.name == "sword001")
				{
					m_SwordRoot = t.gameObject;
				}
				else if (t.name == BARRICADE_BREAK_ATTACH)
				{
					m_BarricadeBreakAttach = t.gameObject;
				}
			}

			// The tires are found in a second pass by the name fields, and each stays null if its
			// node is absent.
			m_BikeFrontTire = null;
			m_BikeRearTire = null;
			Transform[] traList2 = m_Bike.GetComponentsInChildren<Transform>();
			foreach (Transform t in traList2)
			{
				if (t.name == FRONT_TIRE)
				{
					m_BikeFrontTire = t.gameObject;
				}
				else if (t.name == REAR_TIRE)
				{
					m_BikeRearTire = t.gameObject;
				}
			}

			Logger.info("EntryPlayer OK");
			return m_Bike;
		}

		public override void UpdatePlayer(float speed)
		{
			base.UpdatePlayer(speed);
		}
		/// <summary>
		/// Returns the shared original prefab, not the instance that EntryPlayer made.
		/// </summary>
		public override GameObject Get_Bike()
		{
			return m_BikeOrg;
		}
		/// <summary>
		/// Each effect getter returns the shared prefab, which is null before preload and after
		/// unload.
		/// </summary>
		public override GameObject GetEff_AfterFire_Jump_Demo()
		{
			return m_Eff_AfterFire_Jump_Demo_Org;
		}
		public override GameObject GetEff_Slide_00()
		{
			return m_Eff_Slide_00_Org;
		}
		public override GameObject GetEff_Slide_01()
		{
			return m_Eff_Slide_01_Org;
		}
		public override GameObject GetEff_WheelSmoke_Move()
		{
			return m_Eff_WheelSmoke_Move_00_Demo_00_Org;
		}
		public override GameObject GetEff_WallHit_00()
		{
			return m_Eff_WallHit_Org;
		}
		public override GameObject GetEff_Jump_out_Demo_00()
		{
			return m_Eff_Jump_out_Demo_00_Org;
		}
		public override GameObject GetEff_WallSlideHit_L_00()
		{
			return m_Eff_WallSlideHit_L_00_Org;
		}
		public override GameObject GetEff_WallSlideHit_R_00()
		{
			return m_Eff_WallSlideHit_R_00_Org;
		}
		public override GameObject GetEff_Wheelmark_00()
		{
			return m_Eff_Wheelmark_00_Org;
		}
	}
}
