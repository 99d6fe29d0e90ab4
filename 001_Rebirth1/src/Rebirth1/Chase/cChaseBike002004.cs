/*
 * Sets up one rideable bike for the chase mode on top of cChasePlayer. The static preload loads
 * the model and, once per load cycle, a set of effect prefabs into static fields. unload clears
 * them and resets the flag, so the next preload loads again. EntryPlayer needs preload to have run
 * first: it copies tuning values into inherited fields, turns on the wall attack and barricade
 * break flags, clones the bike, rider and weapon, nests them, and scans the combined hierarchy for
 * named parts. The GetEff_ accessors hand the shared effect prefabs to the base class.
 */
using UnityEngine;
using Rebirth1.Map;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	public class cChaseBike002004 : cChasePlayer {

		/// <summary>
		/// Tuning values that EntryPlayer copies into the inherited fields; as private constants,
		/// they affect only this class.
		/// </summary>
		private const float		MY_IMPACT_RESISTANCE	= 0.5f;
		private const float		MY_ATTACK_LANE			= 1.5f;
		private const float		MY_ATTACK_MOVE_SPEED	= 5.0f;
		private const float		MY_ATTACK_BANK_RATE		= 9.0f;
		private const float		MY_X_SPEED_RATE			= 0.6f;
		private const float		MY_Z_SPEED_RATE			= 0.6f;
		private const float		MY_STEER_UP_SPEED		= 0.05f;
		private const float		MY_STEER_DOWN_SPEED		= 0.025f;
		private const bool		MY_WALL_ATTACK_SKILL	= true;
		
		/// <summary>
		/// Radius and height handed to AddCollision2D for the player's 2D collision body.
		/// </summary>
		private const float		PLAYER_2D_RADIUS		= 0.6f ;
		private const float		PLAYER_2D_HEIGHT		= 1.3f ;
		/// <summary>
		/// Static effect originals shared by every instance of this class; they are null until
		/// preload runs and are set back to null by unload.
		/// </summary>
		private static GameObject	m_Eff_WallHit_Org					= null;
		private static GameObject	m_Eff_Jump_out_Demo_00_Org			= null;
		private static GameObject	m_Eff_WallSlideHit_L_00_Org			= null;
		private static GameObject	m_Eff_WallSlideHit_R_00_Org			= null;
		private static GameObject	m_Eff_Slide_00_Org					= null;
		private static GameObject	m_Eff_Slide_01_Org					= null;
		private static GameObject	m_Eff_WheelSmoke_Move_00_Demo_00_Org= null;
		private static GameObject	m_Eff_AfterFire_Jump_Demo_Org		= null;
		private static GameObject m_Eff_Wheelmark_00_Org				= null;

		public cChaseAudioClip		m_AudioClip ;

		/// <summary>
		/// Node names looked up in the cloned hierarchy: MECANIM_BODY fills m_Player_bike001 and
		/// the tire names fill the two tire fields.
		/// </summary>
		private	string	MECANIM_BODY = "bi_002_004_body" ;
		private	string	FRONT_TIRE = "front_tire" ;
		private	string	REAR_TIRE = "rear_tire" ;

		private static bool m_Loaded = false;
		/// <summary>
		/// PreloadModel runs on each call, while the effect prefabs load only when m_Loaded is
		/// false, so repeat calls reuse the existing references until unload clears the flag.
		/// </summary>
		public static void preload() {
			string path = "Assets/ABResources/Chase/";
			PreloadModel("002004");
			
			if( m_Loaded ) return;
			
			m_Eff_AfterFire_Jump_Demo_Org		= cResources.Load(path+"Effect/AfterFire/Eff_AfterFire_Jump_Demo_00.prefab",typeof(GameObject)) as GameObject;
			m_Eff_Jump_out_Demo_00_Org			= cResources.Load(path+"Effect/Jump/Eff_Jump_out_Demo_00.prefab",typeof(GameObject)) as GameObject;
			m_Eff_Slide_00_Org					= cResources.Load(path+"Effect/Slide/Eff_Slide_00.prefab",typeof(GameObject)) as GameObject;
			m_Eff_Slide_01_Org					= cResources.Load(path+"Effect/Slide/Eff_Slide_01.prefab",typeof(GameObject)) as GameObject;
			m_Eff_Wheelmark_00_Org				= cResources.Load(path+"Effect/WheelSmoke/Eff_Wheelmark_00.prefab",typeof(GameObject)) as GameObject;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org= cResources.Load(path+"Effect/WheelSmoke/Eff_WheelSmoke_Move_00_Demo_00.prefab",typeof(GameObject)) as GameObject;
			m_Eff_WallSlideHit_L_00_Org			= cResources.Load(path+"Effect/Hit/Eff_WallSlideHit_L_00.prefab",typeof(GameObject)) as GameObject;
			m_Eff_WallSlideHit_R_00_Org			= cResources.Load(path+"Effect/Hit/Eff_WallSlideHit_R_00.prefab",typeof(GameObject)) as GameObject;
			m_Eff_WallHit_Org					= cResources.Load(path+"Effect/Hit/Eff_WallHit_00.prefab",typeof(GameObject)) as GameObject;
			
			m_Loaded = true ;
		}
		
		/// <summary>
		/// Drops the static model and effect references, including the inherited originals and
		/// their names, and resets m_Loaded so a later preload reloads them; baseUnload runs last.
		/// </summary>
		public static void unload() {
			m_BikeOrg	= null ;
			m_CharOrg	= null ;
			m_CharOrgName = string.Empty ;
			m_WeaponOrg	= null ;
			m_WeaponOrgName = string.Empty ;
			
			m_Eff_AfterFire_Jump_Demo_Org = null;
			m_Eff_Slide_00_Org	= null;
			m_Eff_Slide_01_Org	= null;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org = null;
			m_Eff_WallHit_Org	 = null;
			m_Eff_Jump_out_Demo_00_Org = null;
			m_Eff_WallSlideHit_L_00_Org = null;
			m_Eff_WallSlideHit_R_00_Org = null;
			m_Eff_Wheelmark_00_Org = null;
			m_Loaded = false;

			baseUnload();
		}

		/// <summary>
		/// Builds the live player from the preloaded originals and returns the bike clone; the
		/// three originals must be set, as each is dereferenced before any null check.
		/// </summary>
		public override GameObject EntryPlayer(Transform parent) {

			// Writes two entries of the shared static camera speed table; UpdateSpeedRate is
			// called only after both are written.
			cChaseCameraSpeedTable._1jisoku[0] = 98 ;
			cChaseCameraSpeedTable._1jisoku[1] = 150 ;
			m_MakeMap.UpdateSpeedRate();
			m_ImpactResistance	= MY_IMPACT_RESISTANCE ;
			m_WallAttackSkill	= MY_WALL_ATTACK_SKILL ;
			// Turns on barricade breaking; the hierarchy scan below also looks up the
			// BARRICADE_BREAK_ATTACH node.
			m_BarricadeBreakSkill = true ;

			ATTACK_LANE			= MY_ATTACK_LANE ;
			ATTACK_MOVE_SPEED	= MY_ATTACK_MOVE_SPEED ;
			ATTACK_BANK_RATE	= MY_ATTACK_BANK_RATE ;
			X_SPEED_RATE		= MY_X_SPEED_RATE ;
			Z_SPEED_RATE		= MY_Z_SPEED_RATE ;
			STEER_UP_SPEED		= MY_STEER_UP_SPEED ;
			STEER_DOWN_SPEED	= MY_STEER_DOWN_SPEED ;
			
		
			m_Bike	= Instantiate(m_BikeOrg, m_BikeOrg.transform.position,m_BikeOrg.transform.rotation) as GameObject;
			cMap.SetReflection(m_Bike);
			m_Bike.transform.parent = parent ;
			// Unit local scale after parenting makes the clone inherit the parent's scale rather
			// than keep the world scale that parenting preserved.
			m_Bike.transform.localScale	= Vector3.one ;
			m_Bike.name	= "player001" ;
			
			// A cChaseAudioClip on the bike root is required, because the control-node scan
			// indexes its first clip.
			m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>() ;


			m_Char	= Instantiate(m_CharOrg,	  m_CharOrg.transform.position,	  m_CharOrg.transform.rotation) as GameObject;
			m_Char.name	= "char001" ;
			ChangeController2();
			
			m_Weapon= Instantiate(m_WeaponOrg,	  m_WeaponOrg.transform.position,m_WeaponOrg.transform.rotation) as GameObject;
			m_Weapon.name	= "sword001" ;

			// Holds the rider's Hips, found during the weapon pass; the bike pass links the rider
			// shadow to it, so this loop must come first. With no weapon, the loop is skipped and
			// no shadow is linked.
			Transform	charshadow = null ;
			if( m_Weapon != null ) {
				Transform[] list = m_Char.GetComponentsInChildren<Transform>() ;
				foreach (Transform trans in list) {
					// The weapon is snapped to wpn_body with no offset, identity rotation and unit
					// scale; duplicate names leave it under the last match.
					if ( trans.name == "wpn_body" ) {
						m_Weapon.transform.parent = trans;
						m_Weapon.transform.localPosition = new Vector3( 0, 0, 0 );
						m_Weapon.transform.localRotation = Quaternion.identity ;
						m_Weapon.transform.localScale = Vector3.one;
					}
					else if( trans.name == "Hips" ) {
						charshadow = trans ;
					}
				}
			}
			
			if( m_Bike != null ) {
				// Taken before the rider moves under seat, so this pass does not walk the rider's
				// nodes.
				Transform[] bikelist = m_Bike.GetComponentsInChildren<Transform>() ;
				foreach (Transform trans in bikelist) {
					if ( trans.name == "seat" ) {
						// Re-parenting the rider under seat pulls the rider and weapon into the
						// bike hierarchy, so later scans of m_Bike can reach Hips and sword001.
						m_Char.transform.parent = trans ;
						m_Char.transform.localPosition = new Vector3(0, 0, 0);
						m_Char.transform.localRotation = Quaternion.identity ;
						m_Char.transform.localScale = Vector3.one ;
						
					}
					else if( trans.name == "energy_hole" ) {
						GameObject charshadowgo = trans.gameObject ;
						cChaseShadow charshadoww = charshadowgo.GetComponent<cChaseShadow>();
						// Both the reference and the position source of the energy_hole shadow
						// become the rider's Hips, and only when both objects exist.
						if( charshadoww != null && charshadow != null ) {
							charshadoww.m_ReferObject = charshadow.gameObject ;
							charshadoww.m_PosReferObject = charshadow.gameObject ;
						}
					}
				}
			}

			m_BikeVisible = true;
			// Uses the first cChaseShadow found under the bike and stores its Y rate bounds; a
			// bike without one throws here.
			m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0 = m_BikeShadow.m_RateYmin ;
			m_BikeShadowRate1 = m_BikeShadow.m_RateYmax ;

			// The first cPlayer01Behaviour that is not human becomes m_PlayerBehaviour; with none,
			// the field is left unchanged.
			cPlayer01Behaviour[]	bikebehaviour = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();
			foreach( cPlayer01Behaviour each in bikebehaviour )
			{
				if( !each.m_IsHuman )
				{
					m_PlayerBehaviour = each ;
					break ;
				}
			}			
			
			// Every rigidbody under the bike, rider included, gets interpolation and continuous
			// collision detection.
			Rigidbody[] rigidall = m_Bike.GetComponentsInChildren<Rigidbody>();
			foreach (Rigidbody every in rigidall) {
				every.interpolation = RigidbodyInterpolation.Interpolate ;
				every.collisionDetectionMode = CollisionDetectionMode.Continuous ;
			}
			
			// Lane position becomes X and depth becomes Y: player X 1 with lane size 2 gives x =
			// 2, and player Z 6 with Y scale 0.5 gives y = 3.
			m_PlayerCollision2D = m_MakeMap.AddCollision2D(
				ref m_PlayerRigidbody2D,
				ref m_PlayerCollider2D,
				ref m_PlayerMove2D,
				PLAYER_2D_RADIUS,
				PLAYER_2D_HEIGHT,
				"player_collision2D");
			m_PlayerCollision2D.layer = 18 ;
			m_PlayerCollision2D.transform.position = new Vector3(
				m_MakeMap.GetPlayerX()*m_MakeMap.GetLaneSize(),
				m_MakeMap.GetPlayerZ()*m_MakeMap.GetCollision2DScaleY(),
				0.0f
				);
			// Non-kinematic, so the 2D physics drives the body.
			m_PlayerRigidbody2D.isKinematic = false ;

			// Clamps Y between offset plus PLAYER_RANGE_MINZ and offset plus 10, scaled into
			// collision space; with offset 2 and scale 0.5 the upper bound is 6.
			m_PlayerMove2D.SetYRange(
				(m_MakeMap.GetPlayerOffset()+PLAYER_RANGE_MINZ)*m_MakeMap.GetCollision2DScaleY(),
				(m_MakeMap.GetPlayerOffset()+10.0f)*m_MakeMap.GetCollision2DScaleY());
			
			
			// Cleared so a part this model lacks ends up null rather than holding an object from
			// an earlier entry.
			m_BikeControl = null ;
			m_Player_hd_body = null ;
			m_Player_body = null ;
			m_Player_bike001 = null ;
			
			m_MakeMap.SetCollisionLayer(m_Bike,-1,RigidbodyInterpolation.Interpolate,CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Bike,15);

			// Exclusive branches mean each node fills at most one field, and when names repeat,
			// the last node visited wins.
			Transform[] modelall = m_Bike.GetComponentsInChildren<Transform>();
			foreach (Transform every in modelall) {
				if( every.name == "scale" ) {
					m_SwingObj			= every.gameObject ;
				}
				else if( every.name.Length >= 7 && every.name.Substring(0,7) == "control" ) {
					m_BikeControl = every.gameObject ;
					m_BikeSePlayer = cChaseSe.PlayAtObj(m_BikeControl,m_AudioClip.m_AudioClip[0],true,1.0f);
				}
				else if( every.name == "body_core" ) {
					m_Player_hd_body	= every.gameObject ;
				}
				else if( every.name == "energy_hole" ) {
					m_Player_hd_hole	= every.gameObject ;
				}
				else if( every.name == "Hips" ) {
					m_Player_body 		= every.gameObject ;
				}
				else if( every.name == MECANIM_BODY ) {
					m_Player_bike001 	= every.gameObject ;
				}
				else if( every.name == "sword001" ) {
					m_SwordRoot = every.gameObject ;
				}
				else if( every.name == BARRICADE_BREAK_ATTACH ) {
					m_BarricadeBreakAttach = every.gameObject ;
				}
			}
			
			// Reset first, so a model without a named tire leaves that field null.
			m_BikeFrontTire = null;
			m_BikeRearTire = null;
			Transform[] tireall = m_Bike.GetComponentsInChildren<Transform>();
			foreach (Transform every in tireall) {
				if( every.name == FRONT_TIRE ) {
					m_BikeFrontTire			= every.gameObject ;
				}
				else if( every.name == REAR_TIRE ) {
					m_BikeRearTire			= every.gameObject ;
				}
			}
			
			
			
			
			Logger.info( "EntryPlayer OK" );
			return m_Bike ;
		}

		/// <summary>
		/// No extra work here; per-frame updates happen in the base class.
		/// </summary>
		public override void UpdatePlayer(float speed) {
			base.UpdatePlayer(speed);
		}

		/// <summary>
		/// Gives back the shared original prefab rather than the instance made by EntryPlayer.
		/// </summary>
		public override GameObject Get_Bike() {
			return m_BikeOrg ;
		}
		
		/// <summary>
		/// The effect accessors return shared static prefabs, which are null before preload and
		/// after unload.
		/// </summary>
		public override GameObject GetEff_AfterFire_Jump_Demo() {
			return m_Eff_AfterFire_Jump_Demo_Org ;
		}
		
		public override GameObject GetEff_Slide_00() {
			return m_Eff_Slide_00_Org ;
		}
		
		public override GameObject GetEff_Slide_01() {
			return m_Eff_Slide_01_Org ;
		}

		public override GameObject GetEff_WheelSmoke_Move() {
			return m_Eff_WheelSmoke_Move_00_Demo_00_Org ;
		}

		public override GameObject GetEff_WallHit_00() {
			return m_Eff_WallHit_Org ;
		}

		public override GameObject GetEff_Jump_out_Demo_00() {
			return m_Eff_Jump_out_Demo_00_Org ;
		}
		public override GameObject GetEff_WallSlideHit_L_00() {
			return m_Eff_WallSlideHit_L_00_Org ;
		}

		public override GameObject GetEff_WallSlideHit_R_00() {
			return m_Eff_WallSlideHit_R_00_Org ;
		}

		public override GameObject GetEff_Wheelmark_00() {
			return m_Eff_Wheelmark_00_Org ;
		}

	}
}
