/*
 * Prepares a chase-mode bike variant that differs from the class above only in its model id and
 * body node name. preload always requests the base model set, and loads the effect prefabs into
 * static fields once; unload clears those fields, resets the guard, and nulls the shared base
 * templates. EntryPlayer applies this variant's tuning, clones and nests the bike, rider and
 * weapon, caches parts found by node name, and creates a 2D collision proxy. EntryPlayer
 * dereferences m_BikeOrg, m_CharOrg and m_WeaponOrg, so these must be set before it is called.
 */
using UnityEngine;
using Rebirth1.Map;
using Rebirth1.Sys;

namespace Rebirth1 {
	namespace Chase {
		public class cChaseBike001008:cChasePlayer {
			/// <summary>
			/// Node name matched in the EntryPlayer scan to fill m_Player_bike001.
			/// </summary>
			private string MECANIM_BODY = "bi_001_008_body";

			/// <summary>
			/// Found in a final pass of EntryPlayer; when a name repeats, the last node with it is
			/// kept.
			/// </summary>
			private string FRONT_TIRE = "front_tire";
			private string REAR_TIRE = "rear_tire";

			//衝撃に対する強さ
			//1.0f = 壊れにくい
			//0.5f = 壊れやすい
			private const float MY_IMPACT_RESISTANCE = 0.5f;

			//Playerが攻撃する時の左右のズレ幅
			private const float MY_ATTACK_LANE = 1.5f;
			//Playerが攻撃する時の左右の移動速度
			private const float MY_ATTACK_MOVE_SPEED = 5.0f;
			//Playerが攻撃する時の機体の傾き
			private const float MY_ATTACK_BANK_RATE = 9.0f;

			/// <summary>
			/// EntryPlayer copies these into the base class's speed and steer fields; the steer-up
			/// rate is twice the steer-down rate.
			/// </summary>
			private const float MY_X_SPEED_RATE = 0.6f;
			private const float MY_Z_SPEED_RATE = 0.6f;
			private const float MY_STEER_UP_SPEED = 0.05f;
			private const float MY_STEER_DOWN_SPEED = 0.025f;

			//壁走り攻撃（ジャンプアタック）
			private const bool MY_WALL_ATTACK_SKILL = true;

			//PlayerのCollision2Dの半径（ちょっと小さく）
			private const float PLAYER_2D_RADIUS = 0.6f;
			//PlayerのColliison2Dの身長
			private const float PLAYER_2D_HEIGHT = 1.3f;

			/// <summary>
			/// Taken from the root of the cloned bike; entry 0 of its clip array is started on each
			/// control node.
			/// </summary>
			public cChaseAudioClip m_AudioClip;

			/// <summary>
			/// Effect templates shared by every instance of this class; set by preload, nulled by
			/// unload, and returned unchanged by the GetEff getters.
			/// </summary>
			private static GameObject m_Eff_WallHit_Org;//イベント用
			private static GameObject m_Eff_Jump_out_Demo_00_Org;
			private static GameObject m_Eff_WallSlideHit_L_00_Org;
			private static GameObject m_Eff_WallSlideHit_R_00_Org;
			private static GameObject m_Eff_Slide_00_Org;
			private static GameObject m_Eff_Slide_01_Org;
			private static GameObject m_Eff_WheelSmoke_Move_00_Demo_00_Org;
			private static GameObject m_Eff_AfterFire_Jump_Demo_Org;
			private static GameObject m_Eff_Wheelmark_00_Org;

			/// <summary>
			/// Keeps the effect loads to one per preload/unload cycle.
			/// </summary>
			private static bool m_Loaded = false;
			public static void preload() {
			
				string _rootPath = "Assets/ABResources/Chase/";

				// Runs ahead of the m_Loaded check, so the model is requested on every call.
				cChasePlayer.PreloadModel("001008");

				if (m_Loaded == true) {
					return;
				}

				m_Eff_AfterFire_Jump_Demo_Org	= (cResources.Load(_rootPath+"Effect/AfterFire/Eff_AfterFire_Jump_Demo_00.prefab", typeof(GameObject)) as GameObject);
				m_Eff_Jump_out_Demo_00_Org		= (cResources.Load(_rootPath+"Effect/Jump/Eff_Jump_out_Demo_00.prefab", typeof(GameObject)) as GameObject);
				m_Eff_Slide_00_Org				= (cResources.Load(_rootPath+"Effect/Slide/Eff_Slide_00.prefab", typeof(GameObject)) as GameObject);
				m_Eff_Slide_01_Org				= (cResources.Load(_rootPath+"Effect/Slide/Eff_Slide_01.prefab", typeof(GameObject)) as GameObject);
				m_Eff_Wheelmark_00_Org			= (cResources.Load(_rootPath+"Effect/WheelSmoke/Eff_Wheelmark_00.prefab", typeof(GameObject)) as GameObject);
				m_Eff_WheelSmoke_Move_00_Demo_00_Org= (cResources.Load(_rootPath+"Effect/WheelSmoke/Eff_WheelSmoke_Move_00_Demo_00.prefab", typeof(GameObject)) as GameObject);
				m_Eff_WallSlideHit_L_00_Org		= (cResources.Load(_rootPath+"Effect/Hit/Eff_WallSlideHit_L_00.prefab", typeof(GameObject)) as GameObject);
				m_Eff_WallSlideHit_R_00_Org		= (cResources.Load(_rootPath+"Effect/Hit/Eff_WallSlideHit_R_00.prefab", typeof(GameObject)) as GameObject);
				m_Eff_WallHit_Org				= (cResources.Load(_rootPath+"Effect/Hit/Eff_WallHit_00.prefab", typeof(GameObject)) as GameObject);

				m_Loaded = true;
			}

			public static void unload() {
				
				// These fields live on the base class and are shared with the other bike class, so
				// this unload clears them for both.
				cChasePlayer.m_BikeOrg = null;
				cChasePlayer.m_CharOrg = null;
				cChasePlayer.m_CharOrgName = string.Empty;
				cChasePlayer.m_WeaponOrg = null;
				cChasePlayer.m_WeaponOrgName = string.Empty;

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

				// Runs after every local reference is cleared.
				cChasePlayer.baseUnload();
			}

			public override GameObject EntryPlayer(Transform parent)
	        {
				// The camera speed table entries are set first, then UpdateSpeedRate is called.
				cChaseCameraSpeedTable._1jisoku[0] = 98;
				cChaseCameraSpeedTable._1jisoku[1] = 150;
				m_MakeMap.UpdateSpeedRate();

 				//衝撃に対する強さ
 				m_ImpactResistance = MY_IMPACT_RESISTANCE;

 				//壁走り攻撃
 				m_WallAttackSkill = MY_WALL_ATTACK_SKILL;
 
				//Playerが攻撃する時の左右のズレ幅
				ATTACK_LANE = MY_ATTACK_LANE;
				//Playerが攻撃する時の左右の移動速度
				ATTACK_MOVE_SPEED = MY_ATTACK_MOVE_SPEED;
				//Playerが攻撃する時の機体の傾き
				ATTACK_BANK_RATE = MY_ATTACK_BANK_RATE;

				X_SPEED_RATE = MY_X_SPEED_RATE;
				Z_SPEED_RATE = MY_Z_SPEED_RATE;
				STEER_UP_SPEED = MY_STEER_UP_SPEED;
				STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;

				// Assigning parent keeps the world pose taken from the template; only scale is
				// forced to one.
				m_Bike = Instantiate( m_BikeOrg, m_BikeOrg.transform.position, m_BikeOrg.transform.rotation ) as GameObject;
				cMap.SetReflection(m_Bike);
				m_Bike.transform.parent = parent;
				m_Bike.transform.localScale = Vector3.one;
				m_Bike.name = "player001";
				m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();
				
				m_Char = Instantiate(m_CharOrg, m_CharOrg.transform.position, m_CharOrg.transform.rotation) as GameObject;
				m_Char.name = "char001";

				m_Weapon = Instantiate(m_WeaponOrg, m_WeaponOrg.transform.position, m_WeaponOrg.transform.rotation) as GameObject;
				m_Weapon.name = "sword001";
				// Found before the bike scan, which needs it to link the energy_hole shadow. If
				// the weapon clone is null, this stays null and the shadow is left unlinked.
				Transform _Hips = null;
				if (m_Weapon != null) {
					Transform[] _NameList = m_Char.GetComponentsInChildren<Transform>();
					foreach( Transform _Name in _NameList ){
						if( _Name.name == "wpn_body" ) {
							// Places the weapon on the rider's wpn_body with zero offset, identity
							// rotation and unit scale.
							m_Weapon.transform.parent = _Name;
							m_Weapon.transform.localPosition = new Vector3(0, 0, 0);
							m_Weapon.transform.localRotation = Quaternion.identity;
							m_Weapon.transform.localScale = Vector3.one;
						}
						else if( _Name.name == "Hips" ) {
							_Hips = _Name;
						}
					}
				}
				
				if (m_Bike != null) {
					// Captured before the rider is reparented, so only the bike's own nodes are
					// visited.
					Transform[] nameList = m_Bike.GetComponentsInChildren<Transform>();
					foreach( Transform name in nameList ){
						if( name.name == "seat" ) {
							m_Char.transform.parent = name;
							m_Char.transform.localPosition = new Vector3(0, 0, 0);
							m_Char.transform.localRotation = Quaternion.identity;
							m_Char.transform.localScale = Vector3.one;
						}
						else if (name.name == "energy_hole") {
							GameObject _shadow = name.gameObject;
							cChaseShadow _ChaseShadow = _shadow.GetComponent<cChaseShadow>();
							// Links the shadow only when both the component and Hips exist.
							if (_ChaseShadow != null && _Hips != null) {
								_ChaseShadow.m_ReferObject = _Hips.gameObject;
								_ChaseShadow.m_PosReferObject = _Hips.gameObject;
							}
						}
					}
				}

				m_BikeVisible = true;
				// The first cChaseShadow under the bike supplies the saved Y rates; the next line
				// throws if there is none.
				m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
				m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
				m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;

				// The first behaviour whose m_IsHuman is false is kept; if none matches, the field
				// is left as it was.
				cPlayer01Behaviour[] _BehaviourList = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();
				foreach( cPlayer01Behaviour Behaviour in _BehaviourList ){
					if( Behaviour.m_IsHuman == false ) {
						m_PlayerBehaviour = Behaviour;
						break;
					}
				}

		 		Rigidbody[] rbList = m_Bike.GetComponentsInChildren<Rigidbody>();
		 		foreach( Rigidbody rb in rbList ){
		 			// Applies to every rigidbody under the bike, the nested rider and weapon
		 			// included.
		 			rb.interpolation = RigidbodyInterpolation.Interpolate;
		 			rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
		 		}
		 		
		 		m_PlayerCollision2D = m_MakeMap.AddCollision2D(ref m_PlayerRigidbody2D, ref m_PlayerCollider2D, ref m_PlayerMove2D, PLAYER_2D_RADIUS, PLAYER_2D_HEIGHT, "player_collision2D");
		 		m_PlayerCollision2D.layer = 18;
		 		// Position is GetPlayerX times lane size for x and GetPlayerZ times the 2D Y scale
		 		// for y; 3 and 2 give x = 6.
		 		m_PlayerCollision2D.transform.position = new Vector3(m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(), m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY(), 0.0f);
		 		// Left non-kinematic so the 2D physics drives it.
		 		m_PlayerRigidbody2D.isKinematic = false;
		 		// The range is (offset + PLAYER_RANGE_MINZ) to (offset + 10), each times the 2D Y
		 		// scale; offset 1 and scale 1 give a top of 11.
		 		m_PlayerMove2D.SetYRange( (m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ) * m_MakeMap.GetCollision2DScaleY(), (m_MakeMap.GetPlayerOffset() + 10.0f) * m_MakeMap.GetCollision2DScaleY() );		//手前の当たり判定よりは大きくしておく
		 		
				// Reset so that a node absent from the scan below leaves null.
				m_BikeControl = null;
				m_Player_hd_body = null;
				m_Player_body = null;
				m_Player_bike001 = null;

				m_MakeMap.SetCollisionLayer(m_Bike, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer( m_Bike, 15 );

		 		// Because the rider and weapon are already nested, Hips and sword001 resolve to
		 		// nodes in those clones.
		 		Transform[] _NameList1 = m_Bike.GetComponentsInChildren<Transform>();
		 		foreach( Transform _Name in _NameList1 ){
		 			if( _Name.name == "scale" ) {
		 				m_SwingObj = _Name.gameObject;
		 			}
					else if( _Name.name.Length >= 7 && _Name.name.Substring(0,7) == "control") {
		 				m_BikeControl = _Name.gameObject;
		 				m_BikeSePlayer = cChaseSe.PlayAtObj( m_BikeControl, m_AudioClip.m_AudioClip[0], true, 1.0f );
		 			}
					else if( _Name.name == "body_core") {
		 				m_Player_hd_body = _Name.gameObject;
		 			}
					else if( _Name.name == "energy_hole") {
		 				m_Player_hd_hole = _Name.gameObject;
		 			}
					else if( _Name.name == "Hips") {
		 				m_Player_body = _Name.gameObject;
					}
					else if (_Name.name == MECANIM_BODY) {
						m_Player_bike001 = _Name.gameObject;
					}
					else if( _Name.name == "sword001") {
		 				m_SwordRoot = _Name.gameObject;
		 			}
					else if (_Name.name == BARRICADE_BREAK_ATTACH) {
						m_BarricadeBreakAttach = _Name.gameObject;
					}
				}
				
				m_BikeFrontTire = null;
				m_BikeRearTire = null;
				Transform[] _NameList2 = m_Bike.GetComponentsInChildren<Transform>();
				foreach( Transform _Name in _NameList2 ){
					if (_Name.name == FRONT_TIRE) {
						m_BikeFrontTire = _Name.gameObject;
					}
					else if (_Name.name == REAR_TIRE) {
						m_BikeRearTire = _Name.gameObject;
					}
				}

				Logger.info("EntryPlayer OK");
				
				return m_Bike;
			}

			public override void UpdatePlayer(float speed) {
				// Only forwards to the base update.
				base.UpdatePlayer(speed);
			}

			public override GameObject Get_Bike() {
				// Gives the shared template, not the instance made in EntryPlayer.
				return m_BikeOrg;
			}

			public override GameObject GetEff_AfterFire_Jump_Demo() {
				// This getter and the ones below return null before preload or after unload.
				return m_Eff_AfterFire_Jump_Demo_Org;
			}
			
			public override GameObject GetEff_Slide_00() {
				return m_Eff_Slide_00_Org;
			}
			
			public override GameObject GetEff_Slide_01() {
				return m_Eff_Slide_01_Org;
			}

			public override GameObject GetEff_WheelSmoke_Move() {
				return m_Eff_WheelSmoke_Move_00_Demo_00_Org;
			}

			public override GameObject GetEff_WallHit_00() {
				return m_Eff_WallHit_Org;
			}
			
			public override GameObject GetEff_Jump_out_Demo_00() {
				return m_Eff_Jump_out_Demo_00_Org;
			}

			public override GameObject GetEff_WallSlideHit_L_00() {
				return m_Eff_WallSlideHit_L_00_Org;
			}
			
			public override GameObject GetEff_WallSlideHit_R_00() {
				return m_Eff_WallSlideHit_R_00_Org;
			}

			public override GameObject GetEff_Wheelmark_00() {
				return m_Eff_Wheelmark_00_Org;
			}
		}
	}
}
