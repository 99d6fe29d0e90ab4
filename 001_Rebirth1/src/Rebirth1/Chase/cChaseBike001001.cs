/*
 * Sets up one playable bike model for the chase mode: it loads the model's shared effect prefabs,
 * builds a rider-on-bike instance and passes its parts and tuning to the cChasePlayer base class.
 * preload loads the prefabs into static fields, and unload clears those fields and the inherited
 * model references. EntryPlayer needs the inherited bike, character and weapon prefabs to be set
 * before it runs, and it assumes m_MakeMap is ready. The effect getters hand the shared prefabs to
 * the base class, and they return null before preload or after unload.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBike001001 : cChasePlayer
	{
		/// <summary>
		/// Per-model tuning values; EntryPlayer copies them into the base-class fields, so changing
		/// one here changes only this bike.
		/// </summary>
		private const float MY_IMPACT_RESISTANCE = 0.5f;
		private const float MY_ATTACK_LANE = 1.5f;
		private const float MY_ATTACK_MOVE_SPEED = 5.0f;
		private const float MY_ATTACK_BANK_RATE = 9.0f;
		private const float MY_X_SPEED_RATE = 0.6f;
		private const float MY_Z_SPEED_RATE = 0.6f;
		private const float MY_STEER_UP_SPEED = 0.05f;
		private const float MY_STEER_DOWN_SPEED = 0.025f;
		private const bool MY_WALL_ATTACK_SKILL = true;
		private const bool MY_SUPER_WALL_ATTACK_SKILL = false;
		private const bool MY_BARRICADE_BREAK_SKILL = false;
		private const float MY_CHARD_BOOST_RATE = 1.0f;
		private const float MY_HEAT_UP_RATE = 1.0f;
		private const float PLAYER_2D_RADIUS = 0.6f;
		private const float PLAYER_2D_HEIGHT = 1.3f;

		/// <summary>
		/// Shared prefab originals, not scene instances; every instance of this class reads the
		/// same objects.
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

		public cChaseAudioClip m_AudioClip = null;
		private string MECANIM_BODY = "bi_001_001_body";
		private string FRONT_TIRE = "front_tire";
		private string REAR_TIRE = "rear_tire";

		/// <summary>
		/// Stops the effect prefabs from loading again; unload clears it so the next preload loads
		/// them again.
		/// </summary>
		static bool m_Loaded = false;
		public static void preload()
		{
			string ROOT = "Assets/ABResources/Chase/";

			// Runs before the m_Loaded check, so the model preload happens on every call, while
			// the effects below load only once.
			cChasePlayer.PreloadModel("001001");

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
		public static void unload()
		{
			// Clears inherited static model references as well as this class's own, then lets the
			// base class finish its own teardown.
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

			// Writes two entries of a shared static table, then calls UpdateSpeedRate after them
			// so that call reads the new values.
			cChaseCameraSpeedTable._1jisoku[0] = 98;
			cChaseCameraSpeedTable._1jisoku[1] = 150;
			m_MakeMap.UpdateSpeedRate();

			m_ImpactResistance = MY_IMPACT_RESISTANCE;
			m_WallAttackSkill = MY_WALL_ATTACK_SKILL;
			m_SuperWallAttackSkill = MY_SUPER_WALL_ATTACK_SKILL;
			m_BarricadeBreakSkill = MY_BARRICADE_BREAK_SKILL;
			m_ChargeBoostRate = MY_CHARD_BOOST_RATE;
			m_HeatUpRate = MY_HEAT_UP_RATE;

			ATTACK_LANE = MY_ATTACK_LANE;
			ATTACK_MOVE_SPEED = MY_ATTACK_MOVE_SPEED;
			ATTACK_BANK_RATE = MY_ATTACK_BANK_RATE;
			X_SPEED_RATE = MY_X_SPEED_RATE;
			Z_SPEED_RATE = MY_Z_SPEED_RATE;
			STEER_UP_SPEED = MY_STEER_UP_SPEED;
			STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;

			// The bike is cloned at the prefab's own position and rotation, then parented; its
			// local scale is reset to one so the parent's scale does not change it.
			m_Bike = Object.Instantiate(m_BikeOrg, m_BikeOrg.transform.position, m_BikeOrg.transform.rotation) as GameObject;
			Rebirth1.Map.cMap.SetReflection( m_Bike );
			m_Bike.transform.parent = parent;
			m_Bike.transform.localScale = Vector3.one;
			m_Bike.name = "player001";

			m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();

			m_Char = Object.Instantiate(m_CharOrg, m_CharOrg.transform.position, m_CharOrg.transform.rotation) as GameObject;
			m_Char.name = "char001";
			m_Weapon = Object.Instantiate(m_WeaponOrg, m_WeaponOrg.transform.position, m_WeaponOrg.transform.rotation) as GameObject;
			m_Weapon.name = "sword001";

			// Filled by the character scan and read by the bike scan below, so the character must
			// be scanned first.
			Transform hipsTrans = null;
			if (m_Weapon != null)
			{
				Transform[] tra = m_Char.GetComponentsInChildren<Transform>();
				foreach (Transform t in tra)
				{
					// The weapon snaps to the wpn_body bone with zero local offset; if several
					// nodes share that name, the last one visited keeps it.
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
					if (t.name == "seat")
					{
						// Parenting the character under seat also carries the weapon with it,
						// which is why the later name scan can find sword001 inside the bike.
						m_Char.transform.parent = t;
						m_Char.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
						m_Char.transform.localRotation = Quaternion.identity;
						m_Char.transform.localScale = Vector3.one;
					}
                    else if (t.name == "energy_hole")
                    {
                        GameObject hole = t.gameObject;
                        cChaseShadow shadow = hole.GetComponent<cChaseShadow>();
                        // When no Hips bone was found, the shadow keeps its prefab references.
                        if (shadow != null && hipsTrans != null)
                        {
                            shadow.m_ReferObject = hipsTrans.gameObject;
                            shadow.m_PosReferObject = hipsTrans.gameObject;
                        }
                    }
				}
			}

			m_BikeVisible = true;
			// The first cChaseShadow found in the hierarchy is taken; its Y min and max rates are
			// saved so base logic can restore them later.
			m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
			m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;

			cPlayer01Behaviour[] behaviours = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();
			foreach (cPlayer01Behaviour b in behaviours)
			{
				// Picks the first behaviour whose m_IsHuman is false and ignores any others.
				if (!b.m_IsHuman)
				{
					m_PlayerBehaviour = b;
					break;
				}
			}

			Rigidbody[] ribList = m_Bike.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody rib in ribList)
			{
				rib.interpolation = RigidbodyInterpolation.Interpolate;
				rib.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			// A separate 2D proxy body is built for collision. Its x is the lane position and its
			// y is the forward position: with player X 2 and a lane size of 1.5, x is 3.
			m_PlayerCollision2D = m_MakeMap.AddCollision2D(ref m_PlayerRigidbody2D, ref m_PlayerCollider2D, ref m_PlayerMove2D, PLAYER_2D_RADIUS, PLAYER_2D_HEIGHT, "player_collision2D");
			m_PlayerCollision2D.layer = 18;
			m_PlayerCollision2D.transform.position = new Vector3(m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(), m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY(), 0.0f);
			m_PlayerRigidbody2D.isKinematic = false;
			// Limits the proxy's vertical travel to the span from offset plus PLAYER_RANGE_MINZ up
			// to offset plus 10, both scaled into 2D units.
			m_PlayerMove2D.SetYRange((m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ) * m_MakeMap.GetCollision2DScaleY(), (m_MakeMap.GetPlayerOffset() + 10.0f) * m_MakeMap.GetCollision2DScaleY());

			// Cleared before the scan so that references from an earlier entry do not survive if a
			// node is missing from this model.
			m_BikeControl = null;
			m_Player_hd_body = null;
			m_Player_body = null;
			m_Player_bike001 = null;

			m_MakeMap.SetCollisionLayer(m_Bike, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Bike, 15);

			Transform[] traList = m_Bike.GetComponentsInChildren<Transform>();
			foreach (Transform t in traList)
			{
				// In this else-if chain a node matches at most one name, so a node is never
				// assigned to two fields.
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

			m_BikeFrontTire = null;
			m_BikeRearTire = null;
			// A second full pass looks only for the tire nodes, so either stays null if the model
			// has no node with that name.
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

		/// <summary>
		/// Adds nothing to the base update; the base class does all per-frame work for this model.
		/// </summary>
		public override void UpdatePlayer(float speed)
		{
			base.UpdatePlayer(speed);
		}
		/// <summary>
		/// Returns the shared prefab, not the instance built by EntryPlayer.
		/// </summary>
		public override GameObject Get_Bike()
		{
			return m_BikeOrg;
		}
		/// <summary>
		/// The getters below return the preloaded prefab, and they return null before preload or
		/// after unload.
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
