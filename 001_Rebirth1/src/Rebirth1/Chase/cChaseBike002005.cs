/*
 * Sets up one chase-mode bike. Static preload requests the "002005" model set and loads nine
 * effect prefabs into static template fields, and static unload clears those templates together
 * with the base class's shared model statics. EntryPlayer, which needs preload to have run first,
 * copies this bike's handling constants into base fields, clones the bike, rider and weapon, seats
 * them, then scans the assembled hierarchy to cache nodes, shadows, physics and a 2D collision
 * proxy. The effect getters return the static templates, so they give null before preload and
 * after unload.
 */
namespace Rebirth1.Chase {
	using System;
	using System.Xml.Serialization;
	using System.Xml.Schema;
	using System.Xml.XPath;
	using Sys;
	using Map;
	using UnityEngine;

	public class cChaseBike002005 : cChasePlayer {
		//--------------------------------------------------------------------
		private const float MY_IMPACT_RESISTANCE = 0.5f;
		private const float MY_ATTACK_LANE = 1.5f;
		private const float MY_ATTACK_MOVE_SPEED = 5.0f;
		private const float MY_ATTACK_BANK_RATE = 9.0f;
		private const float MY_X_SPEED_RATE = 0.6f;
		private const float MY_Z_SPEED_RATE = 0.6f;
		private const float MY_STEER_UP_SPEED = 0.05f;
		private const float MY_STEER_DOWN_SPEED = 0.025f;
		private const bool MY_WALL_ATTACK_SKILL = true;
		/// <summary>
		/// Radius and height handed to m_MakeMap.AddCollision2D when the player's 2D collision
		/// proxy is built.
		/// </summary>
		private const float PLAYER_2D_RADIUS = 0.6f;
		private const float PLAYER_2D_HEIGHT = 1.3f;
		/// <summary>
		/// Templates shared by every instance of this class: preload fills them, unload nulls them,
		/// and the GetEff_ overrides return them as they are.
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
		
		//--------------------------------------------------------------------
		public cChaseAudioClip m_AudioClip;
		//--------------------------------------------------------------------
		String MECANIM_BODY = "bi_002_005_body";
		/// <summary>
		/// Exact names matched in the last scan of EntryPlayer; a model with no node of that name
		/// leaves the tire field null.
		/// </summary>
		String FRONT_TIRE = "front_tire";
		String REAR_TIRE = "rear_tire";
		//--------------------------------------------------------------------
		
		static bool m_Loaded = false;
		
		//====================================================================
		//プリロード
		public static new void preload() {
			// Declared static new, so it hides the base preload instead of overriding it, and
			// callers must name this class. The model request runs on every call; the effect loads
			// run once until unload resets m_Loaded.
			String mypass = "Assets/ABResources/Chase/";
			cChasePlayer.PreloadModel("002005");
			//-------------------------------
			if (m_Loaded == false) {
				// The as cast gives null instead of throwing when the loaded asset is not a
				// GameObject.
				m_Eff_AfterFire_Jump_Demo_Org = cResources.Load(mypass + "Effect/AfterFire/Eff_AfterFire_Jump_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Jump_out_Demo_00_Org = cResources.Load(mypass + "Effect/Jump/Eff_Jump_out_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Slide_00_Org = cResources.Load(mypass + "Effect/Slide/Eff_Slide_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Slide_01_Org = cResources.Load(mypass + "Effect/Slide/Eff_Slide_01.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Wheelmark_00_Org = cResources.Load(mypass + "Effect/WheelSmoke/Eff_Wheelmark_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WheelSmoke_Move_00_Demo_00_Org = cResources.Load(mypass + "Effect/WheelSmoke/Eff_WheelSmoke_Move_00_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallSlideHit_L_00_Org = cResources.Load(mypass + "Effect/Hit/Eff_WallSlideHit_L_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallSlideHit_R_00_Org = cResources.Load(mypass + "Effect/Hit/Eff_WallSlideHit_R_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallHit_Org = cResources.Load(mypass + "Effect/Hit/Eff_WallHit_00.prefab", typeof(GameObject)) as GameObject;
				
				// Set only after all nine loads, so later calls skip them.
				m_Loaded = true;
			}
		}
		//====================================================================
		//アンロード
		public static new void unload() {
			// These are static fields inherited from the base, so clearing them affects every
			// class that reads the same templates.
			m_BikeOrg = null;
			m_CharOrg = null;
			m_CharOrgName = string.Empty;
			m_WeaponOrg = null;
			m_WeaponOrgName = "";
			
			m_Eff_AfterFire_Jump_Demo_Org = null;
			m_Eff_Slide_00_Org = null;
			m_Eff_Slide_01_Org = null;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org = null;
			m_Eff_WallHit_Org = null;
			m_Eff_Jump_out_Demo_00_Org = null;
			m_Eff_WallSlideHit_L_00_Org = null;
			m_Eff_WallSlideHit_R_00_Org = null;
			m_Eff_Wheelmark_00_Org = null;
			
			// Resetting the flag lets the next preload reload the effects; baseUnload runs after
			// this class's statics are cleared.
			m_Loaded = false;
			baseUnload();
		}
		//=====================================================================
		//プレイヤーのモデル生成
		public override GameObject EntryPlayer(Transform parent) {
			// The shared static table is written before UpdateSpeedRate is called; being static,
			// the values persist for later readers.
			cChaseCameraSpeedTable._1jisoku[0] = 98;
			cChaseCameraSpeedTable._1jisoku[1] = 150;
			m_MakeMap.UpdateSpeedRate();

			m_ImpactResistance = MY_IMPACT_RESISTANCE;
			m_WallAttackSkill = MY_WALL_ATTACK_SKILL;
			m_BarricadeBreakSkill = true; // バリケード破壊能力
			ATTACK_LANE = MY_ATTACK_LANE;
			ATTACK_MOVE_SPEED = MY_ATTACK_MOVE_SPEED;
			ATTACK_BANK_RATE = MY_ATTACK_BANK_RATE;
			X_SPEED_RATE = MY_X_SPEED_RATE;
			Z_SPEED_RATE = MY_Z_SPEED_RATE;
			STEER_UP_SPEED = MY_STEER_UP_SPEED;
			STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;
			//-----------------------------
			//3Dモデル読み込み
			m_Bike = (GameObject)UnityEngine.Object.Instantiate(m_BikeOrg, m_BikeOrg.transform.position, m_BikeOrg.transform.rotation);
			cMap.SetReflection(m_Bike);
			//-----------------------------
			m_Bike.transform.parent = parent;
			// Assigning transform.parent keeps the world pose, which can leave a compensating
			// local scale; forcing it to one makes the bike take on the parent's scale.
			m_Bike.transform.localScale = Vector3.one;
			m_Bike.name = "player001";
			//-----------------------------
			m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();
			//-----------------------------
			m_Char = (GameObject)UnityEngine.Object.Instantiate(cChasePlayer.m_CharOrg, cChasePlayer.m_CharOrg.transform.position, cChasePlayer.m_CharOrg.transform.rotation);
			m_Char.name = "char001";
			ChangeController2();
			//-----------------------------
			m_Weapon = (GameObject)UnityEngine.Object.Instantiate(cChasePlayer.m_WeaponOrg, cChasePlayer.m_WeaponOrg.transform.position, cChasePlayer.m_WeaponOrg.transform.rotation);
			// Naming the clone sword001 lets the later bike scan cache it as m_SwordRoot once it
			// hangs under the seated rider.
			m_Weapon.name = "sword001";
			//-----------------------------
			Transform hips = null;
			// Searches the rider's hierarchy, root included, for wpn_body to hold the sword at a
			// zeroed local pose, and records Hips for the shadow link; Hips is only searched here,
			// so it stays null when m_Weapon is null.
			if (m_Weapon != null) {
				Transform[] all = m_Char.GetComponentsInChildren<Transform>();
				foreach(Transform child in all) {
					if (child.name == "wpn_body") {
						m_Weapon.transform.parent = child;
						m_Weapon.transform.localPosition = new Vector3(0, 0, 0);
						m_Weapon.transform.localRotation = Quaternion.identity;
						m_Weapon.transform.localScale = Vector3.one;
					} else if (child.name == "Hips") {
						hips = child;
					}
				}
			}
			//-----------------------------
			if (m_Bike != null) {
				Transform[] all = m_Bike.GetComponentsInChildren<Transform>();
				foreach(Transform child in all) {
					if (child.name == "seat") {
						m_Char.transform.parent = child;
						m_Char.transform.localPosition = new Vector3(0, 0, 0);
						m_Char.transform.localRotation = Quaternion.identity;
						m_Char.transform.localScale = Vector3.one;
					} else if (child.name == "energy_hole"){
						GameObject seat = child.gameObject;
						cChaseShadow sh = seat.GetComponent<cChaseShadow>();
						// If the shadow component or Hips is missing, the energy_hole shadow keeps
						// its earlier references.
						if(sh != null && hips != null) {
							sh.m_ReferObject = hips.gameObject;
							sh.m_PosReferObject = hips.gameObject;
						}

					}
				}
			}
			//-----------------------------
			m_BikeVisible = true;
			// Takes the first cChaseShadow in the bike hierarchy; its two Y rates are stored in
			// base fields.
			m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
			m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;
			//-----------------------------
			cPlayer01Behaviour[] behaviours = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();
			// Keeps the first behaviour whose m_IsHuman is false; if none qualifies,
			// m_PlayerBehaviour is left unchanged.
			foreach(cPlayer01Behaviour behaviour in behaviours) {
				if(!behaviour.m_IsHuman) {
					m_PlayerBehaviour = behaviour;
					break;
				}
			}
			//-----------------------------
			//物理挙動軽減
			Rigidbody[] rigids = m_Bike.GetComponentsInChildren<Rigidbody>();
			foreach(Rigidbody rigid in rigids) {
				rigid.interpolation = RigidbodyInterpolation.Interpolate;
				rigid.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}
			//----------
			m_PlayerCollision2D = m_MakeMap.AddCollision2D(
				ref m_PlayerRigidbody2D, ref m_PlayerCollider2D, ref m_PlayerMove2D, 
				PLAYER_2D_RADIUS, PLAYER_2D_HEIGHT, "player_collision2D");
			// Placed in 2D map units: x is player X times lane size and y is player Z times the 2D
			// Y scale, e.g. player X 2 with lane size 1.5 gives x = 3.
			m_PlayerCollision2D.layer = 18;
			m_PlayerCollision2D.transform.position = new Vector3(
				m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(),
				m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY(),
				0);
			// Non-kinematic so physics moves it; its Y range is (offset + PLAYER_RANGE_MINZ) to
			// (offset + 10), both scaled, e.g. offset 5 and scale 0.5 give an upper bound of 7.5.
			m_PlayerRigidbody2D.isKinematic = false;
			m_PlayerMove2D.SetYRange(
				(m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ) * m_MakeMap.GetCollision2DScaleY(),
				(m_MakeMap.GetPlayerOffset() + 10) * m_MakeMap.GetCollision2DScaleY());
			//-----------------------------
			m_BikeControl = null;
			m_Player_hd_body = null;
			m_Player_body = null;
			m_Player_bike001 = null;
			//----------
			m_MakeMap.SetCollisionLayer(m_Bike, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Bike, 15);
			//----------
			Transform[] all2 = m_Bike.GetComponentsInChildren<Transform>();
			// Each child matches at most one branch; when a name repeats, the last match wins.
			foreach(Transform child in all2) {
				if (child.name == "scale") {
					m_SwingObj = child.gameObject;
				} else if (child.name.Length >= 7 && child.name.Substring(0, 7) == "control") {
					m_BikeControl = child.gameObject;
					m_BikeSePlayer = cChaseSe.PlayAtObj(m_BikeControl, m_AudioClip.m_AudioClip[0], true, 1.0f);
				} else if(child.name == "body_core") {
					m_Player_hd_body = child.gameObject;
				} else if(child.name == "energy_hole") {
					m_Player_hd_hole = child.gameObject;
				} else if(child.name == "Hips") {
					m_Player_body = child.gameObject;
				} else if(child.name == MECANIM_BODY) {
					m_Player_bike001 = child.gameObject;
				} else if(child.name == "sword001") {
					m_SwordRoot = child.gameObject;
				} else if(child.name == BARRICADE_BREAK_ATTACH) {
					m_BarricadeBreakAttach = child.gameObject;
				}
			}
			//-----------------------------
			m_BikeFrontTire = null;
			m_BikeRearTire = null;
			//----------
			Transform[] all3 = m_Bike.GetComponentsInChildren<Transform>();
			foreach(Transform child in all3) {
				if (child.name == FRONT_TIRE) {
					m_BikeFrontTire = child.gameObject;
				} else if (child.name == REAR_TIRE) {
					m_BikeRearTire = child.gameObject;
				}
			}
			//-------------------------------
			Logger.info("EntryPlayer OK");
			return m_Bike;
		}
		//=====================================================================
		#region override
		//=====================================================================
		//プレイヤーのモデル更新
		public override void UpdatePlayer(float speed) {
			base.UpdatePlayer(speed);
		}
		//=====================================================================
		//プレイヤーバイクのロードデータ取得
		public override UnityEngine.GameObject Get_Bike() {
			// Returns the shared template, not the instance EntryPlayer built.
			return m_BikeOrg;
		}
		//=====================================================================
		//エフェクト取得
		public override GameObject GetEff_AfterFire_Jump_Demo(){
			return m_Eff_AfterFire_Jump_Demo_Org;
		}
		//--------------------------------------------------------------------
		public override GameObject GetEff_Slide_00(){
			return m_Eff_Slide_00_Org;
		}
		//--------------------------------------------------------------------
		public override GameObject GetEff_Slide_01(){
			return m_Eff_Slide_01_Org;
		}
		//--------------------------------------------------------------------
		public override GameObject GetEff_WheelSmoke_Move(){
			return m_Eff_WheelSmoke_Move_00_Demo_00_Org;
		}
		//--------------------------------------------------------------------
		public override GameObject GetEff_WallHit_00(){
			return m_Eff_WallHit_Org;
		}
		//--------------------------------------------------------------------
		public override GameObject GetEff_Jump_out_Demo_00(){
			return m_Eff_Jump_out_Demo_00_Org;
		}
		//--------------------------------------------------------------------
		public override GameObject GetEff_WallSlideHit_L_00(){
			return m_Eff_WallSlideHit_L_00_Org;
		}
		//--------------------------------------------------------------------
		public override GameObject GetEff_WallSlideHit_R_00(){
			return m_Eff_WallSlideHit_R_00_Org;
		}
		//--------------------------------------------------------------------
		public override GameObject GetEff_Wheelmark_00() {
			return m_Eff_Wheelmark_00_Org;
		}
		#endregion
	}
}
