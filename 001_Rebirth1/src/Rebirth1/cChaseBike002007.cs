/*
 * Sets up one chase bike model, built on cChasePlayer. preload loads the shared model through
 * PreloadModel and, on the first call only, a set of effect prefabs into static fields guarded by
 * m_Loaded. unload clears those fields and the base class's shared originals, then calls
 * baseUnload. EntryPlayer needs preload to have run first: it copies this bike's tuning into
 * inherited fields, instantiates bike, rider and weapon from the static originals, wires them
 * together by child name and builds a 2D collision proxy. The effect getters hand the loaded
 * prefabs to the base class.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1
{
	namespace Chase
	{
		public class cChaseBike002007 : cChasePlayer
		{
			/*マシンの硬さ0.1　〜1.0　柔らかい〜固い*/
			private const float MY_IMPACT_RESISTANCE = 0.5f;
			/*自分の攻撃レーン*/
			private const float MY_ATTACK_LANE = 1.5f;
			/*自分の攻撃移動スピード*/
			private const float MY_ATTACK_MOVE_SPEED = 5f;
			/*自分の攻撃傾きスピード*/
			private const float MY_ATTACK_BANK_RATE = 9f;
			/*自分のマシンのXスピードの減少率*/
			private const float MY_X_SPEED_RATE = 0.6f;
			/*自分のマシンのZスピードの減少率*/
			private const float MY_Z_SPEED_RATE = 0.6f;
			/*自分の操作　上に行く速度*/
			private const float MY_STEER_UP_SPEED = 0.05f;
			/*自分の操作　下に行く速度*/
			private const float MY_STEER_DOWN_SPEED = 0.025f;
	
			const bool MY_WALL_ATTACK_SKILL = true;
			/// <summary>
			/// Radius and height of the 2D collision proxy that EntryPlayer passes to
			/// AddCollision2D.
			/// </summary>
			private const float PLAYER_2D_RADIUS = 0.6f;
			private const float PLAYER_2D_HEIGHT = 1.3f;
			/// <summary>
			/// Effect prefabs shared by every instance; they are null until preload fills them and
			/// again after unload.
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
			
			public cChaseAudioClip m_AudioClip;
			
			/// <summary>
			/// Child object names that EntryPlayer matches against the bike's transforms.
			/// </summary>
			private string MECANIM_BODY = "bi_002_007_body";
			private string FRONT_TIRE = "front_tire";
			private string REAR_TIRE = "rear_tire";
			
			public cChaseBike002007() {
			}
			
			private static bool m_Loaded = false;
			public static void preload() {
				string BasePath = "Assets/ABResources/Chase/";
				// PreloadModel runs on every call, before the m_Loaded check, so repeat calls skip
				// only the effect loads.
				cChasePlayer.PreloadModel("002007");

				if( m_Loaded ) return;
				
				// If a loaded object is not a GameObject, the as cast leaves its field null
				// instead of throwing.
				m_Eff_AfterFire_Jump_Demo_Org = cResources.Load( BasePath + "Effect/AfterFire/Eff_AfterFire_Jump_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Jump_out_Demo_00_Org = cResources.Load( BasePath + "Effect/Jump/Eff_Jump_out_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Slide_00_Org = cResources.Load( BasePath + "Effect/Slide/Eff_Slide_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Slide_01_Org = cResources.Load( BasePath + "Effect/Slide/Eff_Slide_01.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Wheelmark_00_Org = cResources.Load( BasePath + "Effect/WheelSmoke/Eff_Wheelmark_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WheelSmoke_Move_00_Demo_00_Org = cResources.Load( BasePath + "Effect/WheelSmoke/Eff_WheelSmoke_Move_00_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallSlideHit_L_00_Org = cResources.Load( BasePath + "Effect/Hit/Eff_WallSlideHit_L_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallSlideHit_R_00_Org = cResources.Load( BasePath + "Effect/Hit/Eff_WallSlideHit_R_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallHit_Org = cResources.Load( BasePath + "Effect/Hit/Eff_WallHit_00.prefab", typeof(GameObject)) as GameObject;
				
				m_Loaded = true;
			}
			
			public static void unload() {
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

				// Cleared so that the next preload loads the effects again.
				m_Loaded = false;
				
				// Runs only after this class and the base fields have been reset.
				cChasePlayer.baseUnload();
			}
			
			public override GameObject EntryPlayer(Transform parent) {
				/***********************
				 * 　キャラを登場させる処理　
				 **********************/
				
				/********************
				 *　カメラのスピード補正　
				 *******************/
				cChaseCameraSpeedTable._1jisoku[0] = 98;
				// These static camera speed entries must be written before UpdateSpeedRate, so
				// that the map recalculates from them; they stay set after this player is gone.
				cChaseCameraSpeedTable._1jisoku[1] = 150;
				m_MakeMap.UpdateSpeedRate();
	
				// Copies this bike's constants into the inherited tuning fields and turns on both
				// wall attack skills.
				m_ImpactResistance = MY_IMPACT_RESISTANCE;/*マシンの固さ*/
				m_WallAttackSkill = true;
				m_SuperWallAttackSkill = true;
				ATTACK_LANE = MY_ATTACK_LANE;  			/*攻撃時の場所*/
				ATTACK_MOVE_SPEED = MY_ATTACK_MOVE_SPEED;	/*攻撃時の移動スピード*/
				ATTACK_BANK_RATE = MY_ATTACK_BANK_RATE;		/*攻撃時の傾く速度*/
				X_SPEED_RATE = MY_X_SPEED_RATE;	/*マシンのXスピードの減少率*/
				Z_SPEED_RATE = MY_Z_SPEED_RATE;	/*マシンのZスピードの減少率*/
				STEER_UP_SPEED = MY_STEER_UP_SPEED;
				STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;
				
				// m_BikeOrg must already be set by preload, since its transform is read here; the
				// copy keeps the original's position and rotation.
				m_Bike = Instantiate( cChasePlayer.m_BikeOrg, cChasePlayer.m_BikeOrg.transform.position, cChasePlayer.m_BikeOrg.transform.rotation) as GameObject;
				Rebirth1.Map.cMap.SetReflection( m_Bike );
				m_Bike.transform.parent = parent;
				m_Bike.transform.localScale = Vector3.one;
				m_Bike.name = "player001";
				
				// Holds the clips used later, when the control object starts its sound.
				m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();
				
				m_Char = Instantiate( cChasePlayer.m_CharOrg, cChasePlayer.m_CharOrg.transform.position, cChasePlayer.m_CharOrg.transform.rotation) as GameObject;
				m_Char.name = "char001";
				ChangeController2();
				
				m_Weapon = Instantiate( cChasePlayer.m_WeaponOrg, cChasePlayer.m_WeaponOrg.transform.position, cChasePlayer.m_WeaponOrg.transform.rotation) as GameObject;
				m_Weapon.name = "sword001";
				
				// Records the rider's "Hips" transform; it is searched only inside the weapon
				// check, so it stays null when there is no weapon, and the shadow setup below then
				// skips it.
				Transform hData = null;
				if( m_Weapon != null) {
					Transform[] wwData = m_Char.GetComponentsInChildren<Transform>();
					// The weapon is parented to the rider's "wpn_body" with its local transform
					// reset; if several match, the last one wins.
					foreach(Transform ww in wwData) {
						if(ww.name == "wpn_body") {
							m_Weapon.transform.parent = ww;
							m_Weapon.transform.localPosition = new Vector3(0,0,0);
							m_Weapon.transform.localRotation = Quaternion.identity;
							m_Weapon.transform.localScale = Vector3.one;
						}
						else if (ww.name == "Hips") {
							hData = ww;
						}
					}
				}
				
				// The rider sits on "seat" with its local transform zeroed; the shadow on
				// "energy_hole" follows the hips found above, so this loop must come after that
				// one.
				if( m_Bike != null ) {
					Transform[] data = m_Bike.GetComponentsInChildren<Transform>();
					foreach( Transform t in data )
					{
						if( t.name == "seat" )
						{
							m_Char.transform.parent = t;
							m_Char.transform.localPosition = new Vector3(0,0,0);
							m_Char.transform.localRotation = Quaternion.identity;
							m_Char.transform.localScale = Vector3.one;
						}
						else if( t.name == "energy_hole" )
						{
							GameObject go = t.gameObject;
							cChaseShadow cS = go.GetComponent<cChaseShadow>();
							if( cS != null && hData != null ) {
								cS.m_ReferObject = hData.gameObject;
								cS.m_PosReferObject = hData.gameObject;
							}
						}
					}
				}

				m_BikeVisible = true;
				// Takes the first cChaseShadow under the bike and saves its original Y rates.
				m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
				m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
				m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;
				// The first non-human behaviour found is used; with none, m_PlayerBehaviour keeps
				// its previous value.
				cPlayer01Behaviour[] pData = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();
				foreach( cPlayer01Behaviour t in pData ) {
					if( !t.m_IsHuman ) {
						m_PlayerBehaviour = t;
						break;
					}
				}
						
				// Every rigidbody under the bike gets interpolation and continuous collision
				// detection.
				Rigidbody[] rbData = m_Bike.GetComponentsInChildren<Rigidbody>();
				foreach( Rigidbody t in rbData ) {
					t.interpolation = RigidbodyInterpolation.Interpolate;
					t.collisionDetectionMode = CollisionDetectionMode.Continuous;
				}

				// AddCollision2D fills the three ref fields. The proxy's x is the player lane
				// times the lane size (lane 2 with size 1.5 gives 3), and its y is the player Z
				// times the 2D Y scale.
				m_PlayerCollision2D = m_MakeMap.AddCollision2D( ref m_PlayerRigidbody2D, ref m_PlayerCollider2D, ref m_PlayerMove2D, PLAYER_2D_RADIUS, PLAYER_2D_HEIGHT, "player_collision2D" );
				m_PlayerCollision2D.layer = 18;
				m_PlayerCollision2D.transform.position = new Vector3( m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize() , m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY(), 0 );
				m_PlayerRigidbody2D.isKinematic = false;
				// The Y range runs from the offset plus PLAYER_RANGE_MINZ up to the offset plus
				// 10, both scaled; with an offset of 4 and a scale of 0.5, the top is 7.
				m_PlayerMove2D.SetYRange( (m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ) * m_MakeMap.GetCollision2DScaleY() , (m_MakeMap.GetPlayerOffset() + 10) * m_MakeMap.GetCollision2DScaleY() );

				// Reset so that a child missing from this bike leaves these fields null instead of
				// keeping objects from an earlier entry.
				m_BikeControl = null;
				m_Player_hd_body = null;
				m_Player_body = null;
				m_Player_bike001 = null;
				
				m_MakeMap.SetCollisionLayer(m_Bike, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Bike, 15);
				
				Transform[] tData = m_Bike.GetComponentsInChildren<Transform>();
				foreach( Transform t in tData ) {
					if(  t.name == "scale" ) {
						m_SwingObj = t.gameObject;
					} else if(  t.name.Length >= 7 && t.name.Substring(0,7)  == "control" ) {
						m_BikeControl = t.gameObject;
						m_BikeSePlayer = cChaseSe.PlayAtObj( m_BikeControl, m_AudioClip.m_AudioClip[0], true, 1.0f );
					} else if(  t.name == "body_core" ) {
						m_Player_hd_body = t.gameObject;
					} else if(  t.name == "energy_hole" ) {
						m_Player_hd_hole = t.gameObject;
					} else if(  t.name == "Hips" ) {
						m_Player_body = t.gameObject;
					} else if(  t.name == MECANIM_BODY ) {
						m_Player_bike001 = t.gameObject;
					} else if(  t.name == "sword001" ) {
						m_SwordRoot = t.gameObject;
					} else if(  t.name == BARRICADE_BREAK_ATTACH ) {
						m_BarricadeBreakAttach = t.gameObject;
					}	

				}

				// Tires are found in a second pass after both fields are cleared, so a missing
				// tire stays null.
				m_BikeFrontTire = null;
				m_BikeRearTire = null;
				Transform[] tData2 = m_Bike.GetComponentsInChildren<Transform>();
				foreach( Transform t in tData2 ) {
					if(  t.name == FRONT_TIRE ) {
						m_BikeFrontTire = t.gameObject;
					} else if(  t.name == REAR_TIRE ) {
						m_BikeRearTire = t.gameObject;
					}
				}
		
				Logger.info( "EntryPlayer OK" );
				
				return m_Bike;
			}
			
			/// <summary>
			/// No bike-specific behaviour; all updating is left to the base class.
			/// </summary>
			public override void UpdatePlayer(float speed){
				base.UpdatePlayer(speed);
			}
			
			/// <summary>
			/// Returns the shared original, not the instance that EntryPlayer made.
			/// </summary>
			public override GameObject Get_Bike() {
				return cChasePlayer.m_BikeOrg;
			}

			/// <summary>
			/// These getters return null before preload or after unload.
			/// </summary>
			public override GameObject GetEff_AfterFire_Jump_Demo() {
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
