/*
 * Builds the player's bike: the static preload records the chosen bike, loads its model through
 * PreloadModel and loads the shared effect prefabs once, and unload clears those references so a
 * later preload reloads them. EntryPlayer dereferences m_BikeOrg, m_CharOrg and m_WeaponOrg, so
 * they must be set before it runs. It pushes this bike's tuning into the base class, clones the
 * bike, rider and weapon, and nests the weapon in the rider and the rider in the bike. It then
 * scans the assembled hierarchy by child name to cache parts, and creates the 2D collision proxy.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	//プレイヤー制御
	public class cChaseBike : cChasePlayer
	{
		/// <summary>
		/// Per-bike tuning, copied onto the base class's fields in EntryPlayer; steering rises at
		/// twice the rate it falls.
		/// </summary>
		private const float	MY_IMPACT_RESISTANCE		= 0.50f;

		private const float MY_ATTACK_LANE			= 1.50f;
		private const float	MY_ATTACK_MOVE_SPEED	= 5.00f;
		private const float	MY_ATTACK_BANK_RATE		= 9.00f;

	    private const float MY_X_SPEED_RATE			= 0.600f;
		private const float MY_Z_SPEED_RATE			= 0.600f;

		private const float MY_STEER_UP_SPEED		= 0.050f;
		private const float MY_STEER_DOWN_SPEED		= 0.025f;

		private static GameObject m_Eff_WallHit_Org					= null;
		private static GameObject m_Eff_Jump_out_Demo_00_Org		= null;
		private static GameObject m_Eff_WallSlideHit_L_00_Org		= null;
		private static GameObject m_Eff_WallSlideHit_R_00_Org		= null;
		private static GameObject m_Eff_Slide_00_Org				= null;
		private static GameObject m_Eff_Slide_01_Org				= null;
		private static GameObject m_Eff_WheelSmoke_Move_00_Demo_00_Org = null;
		private static GameObject m_Eff_AfterFire_Jump_Demo_Org		= null;
		private static GameObject m_Eff_Wheelmark_00_Org			= null;

		public cChaseAudioClip		m_AudioClip;

		private static Rebirth1.GM.eBike m_BikeID;

		/// <summary>
		/// Child names matched exactly when EntryPlayer looks for the wheel objects.
		/// </summary>
		private string FRONT_TIRE = "front_tire";
		private string REAR_TIRE = "rear_tire";
		
		public cChaseBike() {}

		//モデルのロード
		private static bool m_Loaded = false;
		public static void preload(Rebirth1.GM.eBike bikeID)
		{	
			string path = "Assets/ABResources/Chase/";
			
			m_BikeID = bikeID;			
			string str = bikeID.ToString();
			// Drops the first character of the enum name, so a name like "X001" is passed as
			// "001"; a one-character name would pass an empty string.
			PreloadModel(str.Substring(1, str.Length - 1));

			// The bike id and model are refreshed on every call, but the effects load only on the
			// first call after startup or after unload resets the flag.
			if (!m_Loaded)
			{
				m_Eff_AfterFire_Jump_Demo_Org			= cResources.Load(path+"Effect/AfterFire/Eff_AfterFire_Jump_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Jump_out_Demo_00_Org				= cResources.Load(path+"Effect/Jump/Eff_Jump_out_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Slide_00_Org						= cResources.Load(path+"Effect/Slide/Eff_Slide_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Slide_01_Org						= cResources.Load(path+"Effect/Slide/Eff_Slide_01.prefab", typeof(GameObject)) as GameObject;
				m_Eff_Wheelmark_00_Org					= cResources.Load(path+"Effect/WheelSmoke/Eff_Wheelmark_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WheelSmoke_Move_00_Demo_00_Org	= cResources.Load(path+"Effect/WheelSmoke/Eff_WheelSmoke_Move_00_Demo_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallSlideHit_L_00_Org				= cResources.Load(path+"Effect/Hit/Eff_WallSlideHit_L_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallSlideHit_R_00_Org				= cResources.Load(path+"Effect/Hit/Eff_WallSlideHit_R_00.prefab", typeof(GameObject)) as GameObject;
				m_Eff_WallHit_Org						= cResources.Load(path+"Effect/Hit/Eff_WallHit_00.prefab", typeof(GameObject)) as GameObject;

				m_Loaded = true;
			}
		}

		public static void unload() //ゲーム終了時に呼び出す
		{
			m_BikeOrg					= null;
			m_CharOrg					= null;
			m_CharOrgName				= string.Empty;
			m_WeaponOrg					= null;
			m_WeaponOrgName				= string.Empty;

			m_Eff_AfterFire_Jump_Demo_Org			= null;
			m_Eff_Slide_00_Org						= null;
			m_Eff_Slide_01_Org						= null;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org	= null;
			m_Eff_WallHit_Org						= null;
			m_Eff_Jump_out_Demo_00_Org				= null;
			m_Eff_WallSlideHit_L_00_Org				= null;
			m_Eff_WallSlideHit_R_00_Org				= null;
			m_Eff_Wheelmark_00_Org					= null;

			m_Loaded = false;

			baseUnload();
		}

		// --------------- Player ギミック関係 1 ------------------
		public override GameObject EntryPlayer(Transform parent)
		{
			// Overwrites the first two entries of the shared speed table before asking the map to
			// recompute, so UpdateSpeedRate sees the new values.
			cChaseCameraSpeedTable._1jisoku[0] = 98;
			cChaseCameraSpeedTable._1jisoku[1] = 150;
			m_MakeMap.UpdateSpeedRate();
			
			//特殊能力
			m_ImpactResistance	= MY_IMPACT_RESISTANCE;
			m_WallAttackSkill	= true;

			ATTACK_LANE			= MY_ATTACK_LANE;
			ATTACK_MOVE_SPEED	= MY_ATTACK_MOVE_SPEED;
			ATTACK_BANK_RATE	= MY_ATTACK_BANK_RATE;

			X_SPEED_RATE = MY_X_SPEED_RATE;
			Z_SPEED_RATE = MY_Z_SPEED_RATE;
			STEER_UP_SPEED	= MY_STEER_UP_SPEED;
			STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;

			// The clone is created at the prefab's pose and then reparented, after which its local
			// scale is forced back to one.
			m_Bike = Instantiate(m_BikeOrg, m_BikeOrg.transform.position, m_BikeOrg.transform.rotation) as GameObject;
			cMap.SetReflection(m_Bike);
			m_Bike.transform.parent = parent;
			m_Bike.transform.localScale = Vector3.one;
			m_Bike.name = "player001";
			m_AudioClip			= m_Bike.GetComponent<cChaseAudioClip>();

			m_Char = Instantiate(m_CharOrg, m_CharOrg.transform.position, m_CharOrg.transform.rotation) as GameObject;
			m_Char.name = "char001";

			m_Weapon = Instantiate(m_WeaponOrg, m_WeaponOrg.transform.position, m_WeaponOrg.transform.rotation) as GameObject;
			m_Weapon.name = "sword001";

			// 武器をキャラのボーンに添付
			Transform hipsTransform = null;
			// The Hips bone is only searched inside this block, so without a weapon hipsTransform
			// stays null and the shadow below is never linked to the rider.
			if (m_Weapon != null)
			{
				Transform[] transformList = m_Char.GetComponentsInChildren<Transform>();
				foreach( Transform one in transformList )
				{	
					if( one.name == "wpn_body" ){
						m_Weapon.transform.parent = one;
						m_Weapon.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
						m_Weapon.transform.localRotation = Quaternion.identity;
						m_Weapon.transform.localScale = Vector3.one;
					} else if ( one.name == "Hips" ){
						hipsTransform = one;
					}
				}
			}

			// キャラをバイクに添付
			if (m_Bike != null)
			{
				// Each array is a snapshot taken before reparenting, so attaching the rider under
				// "seat" does not add its bones to this loop.
				Transform[] transformList = m_Bike.GetComponentsInChildren<Transform>();
				foreach( Transform one in transformList )
				{	
					if( one.name == "seat" ){
						m_Char.transform.parent = one;
						m_Char.transform.localPosition = new Vector3( 0.0f, 0.0f, 0.0f );
						m_Char.transform.localRotation = Quaternion.identity;
						m_Char.transform.localScale = Vector3.one;
					} else if ( one.name == "energy_hole" ) {
						GameObject holeObject = one.gameObject;
						cChaseShadow shadow = holeObject.GetComponent<cChaseShadow>();
						if( shadow != null && hipsTransform != null ){
							shadow.m_ReferObject = hipsTransform.gameObject;
							shadow.m_PosReferObject = hipsTransform.gameObject;
						}
					}
				}
			}
			
			m_BikeVisible		= true;
			// The rider is attached by now, so the first shadow found may sit anywhere in the
			// combined hierarchy; it must exist, because its limits are read on the next line.
			m_BikeShadow		= m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0	= m_BikeShadow.m_RateYmin;
			m_BikeShadowRate1	= m_BikeShadow.m_RateYmax;

			cPlayer01Behaviour[] plays = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();

			// Takes the first non-human behaviour; if every one is human, m_PlayerBehaviour keeps
			// whatever value it already had.
			foreach (cPlayer01Behaviour one1 in plays)
			{
				if ( !one1.m_IsHuman )
				{
					m_PlayerBehaviour = one1;
					break;
				}
			}

			
			// Applies to every rigidbody under the bike, including any on the attached rider and
			// weapon.
			Rigidbody[] rigids = m_Bike.GetComponentsInChildren<Rigidbody>();
			foreach( Rigidbody one in rigids ){
				one.interpolation = RigidbodyInterpolation.Interpolate;
				one.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			// AddCollision2D fills the three ref fields. The map's Z axis becomes the 2D Y axis,
			// so X is scaled by lane size and Z by the collision Y scale.
			m_PlayerCollision2D = m_MakeMap.AddCollision2D( ref m_PlayerRigidbody2D, ref m_PlayerCollider2D, ref m_PlayerMove2D, PLAYER_2D_RADIUS, PLAYER_2D_HEIGHT, "player_collision2D" );
			m_PlayerCollision2D.layer =  18; //Local
			m_PlayerCollision2D.transform.position = new Vector3( m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(),
																  m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY(), 0.0f );
			m_PlayerRigidbody2D.isKinematic = false;
			// With an offset of 0 and a Y scale of 1, the allowed Y band runs from
			// PLAYER_RANGE_MINZ to 10.
			m_PlayerMove2D.SetYRange( ( m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ ) * m_MakeMap.GetCollision2DScaleY(), ( m_MakeMap.GetPlayerOffset() + 10.0f ) * m_MakeMap.GetCollision2DScaleY() );
			// These are cleared so a part missing from this model stays null instead of keeping a
			// reference from an earlier entry.
			m_BikeControl = null;
			
			m_Player_hd_body = null;
			m_Player_body = null;
			m_Player_bike001 = null;

			m_MakeMap.SetCollisionLayer( m_Bike, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
			m_MakeMap.SetModelLayer( m_Bike, 15);

			// Scanning after assembly lets the rider's "Hips" and the weapon renamed "sword001" be
			// found under the bike. When a name occurs more than once, the last match wins.
			Transform[] transformsPlayer = m_Bike.GetComponentsInChildren<Transform>();
			foreach( Transform one in transformsPlayer )
			{	
				if( one.name == "scale" )
				{
					m_SwingObj = one.gameObject;
				}
				else if( one.name.Length >= 7 && one.name.Substring(0,7) == "control" )
				{
					m_BikeControl = one.gameObject;
					m_BikeSePlayer = cChaseSe.PlayAtObj( m_BikeControl, m_AudioClip.m_AudioClip[ 0 ], true, 1.0f );
				}
				else if( one.name == "body_core" )
				{
					m_Player_hd_body = one.gameObject;
				}
				else if( one.name == "energy_hole" )
				{
					m_Player_hd_hole = one.gameObject;
				}
				else if( one.name == "Hips" )
				{
					m_Player_body = one.gameObject;
				}
				else if( one.name == "sword001" )
				{
					m_SwordRoot = one.gameObject;
				}
				else if( one.name == BARRICADE_BREAK_ATTACH )
				{
					m_BarricadeBreakAttach = one.gameObject;
				}

			}

			// This takes the first Animator anywhere under the bike, which may now belong to the
			// rider.
			Animator Animator_bike001 = m_Bike.GetComponentInChildren<Animator>();
			if( Animator_bike001 != null )
			{
				m_Player_bike001 = Animator_bike001.gameObject;
			}
			
			m_BikeFrontTire = null;
			m_BikeRearTire = null;	
			
			// Either wheel field stays null if no child has that exact name.
			Transform[] transformsControlPanel = m_Bike.GetComponentsInChildren<Transform>();
			foreach( Transform one in transformsControlPanel )
			{
				if( one.name == FRONT_TIRE )
				{
					m_BikeFrontTire = one.gameObject;
				}
				else if( one.name == REAR_TIRE )
				{
					m_BikeRearTire = one.gameObject;
				}
			}

			Logger.info("EntryPlayer OK");
			return m_Bike;
		}

		// --------------- Player ギミック関係 2 ------------------
		public override void UpdatePlayer( float speed )
		{
			base.UpdatePlayer( speed );
		}

		// --------------- Player ギミック関係 3 ------------------

		public override GameObject Get_Bike(){ return m_BikeOrg; }
		/// <summary>
		/// These return the shared prefabs, which are null before preload and after unload.
		/// </summary>
		public override GameObject GetEff_AfterFire_Jump_Demo(){ return m_Eff_AfterFire_Jump_Demo_Org; }
		public override GameObject GetEff_Slide_00(){ return m_Eff_Slide_00_Org; }
		public override GameObject GetEff_Slide_01(){ return m_Eff_Slide_01_Org; }
		public override GameObject GetEff_WheelSmoke_Move(){ return m_Eff_WheelSmoke_Move_00_Demo_00_Org; }
		public override GameObject GetEff_WallHit_00(){ return m_Eff_WallHit_Org; }
		public override GameObject GetEff_Jump_out_Demo_00(){ return m_Eff_Jump_out_Demo_00_Org; }
		public override GameObject GetEff_WallSlideHit_L_00(){ return m_Eff_WallSlideHit_L_00_Org; }
		public override GameObject GetEff_WallSlideHit_R_00(){ return m_Eff_WallSlideHit_R_00_Org; }
		public override GameObject GetEff_Wheelmark_00(){ return m_Eff_Wheelmark_00_Org; }
	}
}
