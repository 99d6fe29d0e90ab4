/*
 * Prepares one bike model for the chase mode. Static preload has the base class load the shared
 * model and loads nine effect prefabs into static fields, and unload clears them again.
 * EntryPlayer must run after preload, because it clones the base class's static bike, character
 * and weapon templates. It fits the weapon into the character and the character onto the bike
 * seat, then searches the assembled hierarchy by object name to fill the base fields for parts,
 * shadow, tires and behaviour. It also copies this bike's handling constants into base fields and
 * builds the 2D collision body, while the effect getters hand out the static prefabs.
 */
using UnityEngine;
using System.Linq;
using Rebirth1.Chase;
using Rebirth1.Sys;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	//=====================================================================================
	//
	//	クラス定義
	//
	//=====================================================================================
	public class cChaseBike001003 : cChasePlayer
	{
		//-------------------------------------------------------------------------------------
		//	定数
		//-------------------------------------------------------------------------------------
		private const float MY_IMPACT_RESISTANCE = 0.5f;		// 衝撃抵抗力

		/// <summary>
		/// These tuning values reach the base class only when EntryPlayer copies them, so changing
		/// them does not affect a player that has already been entered.
		/// </summary>
		private const float MY_ATTACK_LANE = 1.5f;				// 突っ込みレーン
		private const float MY_ATTACK_MOVE_SPEED = 5.0f;		// 突っ込み移動速度
		private const float MY_ATTACK_BANK_RATE = 9f;			// 突っ込み時の旋回具合
		private const float MY_X_SPEED_RATE = 0.6f;				// レーン移動速度
		private const float MY_Z_SPEED_RATE = 0.6f;				// Z移動速度
		/// <summary>
		/// Steering grows twice as fast as it eases off: 0.05 against 0.025.
		/// </summary>
		private const float MY_STEER_UP_SPEED = 0.05f;			// ハンドル量増加速度
		private const float MY_STEER_DOWN_SPEED = 0.025f;		// ハンドル量減少速度

		private const bool  MY_WALL_ATTACK_SKILL = true;		// 壁突進スキル

		private const float MY_CHARGE_BOOST_RATE = 1.2f;		// チャージ時の速度増加率		

		private const float PLAYER_2D_RADIUS = 0.6f;			// プレイヤー球体接触コリジョン半径
		private const float PLAYER_2D_HEIGHT = 1.3f;			// プレイヤー球体接触コリジョン高さ

		/// <summary>
		/// The effect prefab templates are static, so every instance of this bike shares them; they
		/// are null until preload runs and return to null after unload.
		/// </summary>
		static GameObject m_Eff_WallHit_Org;
		static GameObject m_Eff_Jump_out_Demo_00_Org;
		static GameObject m_Eff_WallSlideHit_L_00_Org;
		static GameObject m_Eff_WallSlideHit_R_00_Org;
		static GameObject m_Eff_Slide_00_Org;
		static GameObject m_Eff_Slide_01_Org;
		static GameObject m_Eff_WheelSmoke_Move_00_Demo_00_Org;
		static GameObject m_Eff_AfterFire_Jump_Demo_Org;
		static GameObject m_Eff_Wheelmark_00_Org;

		//-------------------------------------------------------------------------------------
		//	変数
		//-------------------------------------------------------------------------------------
		public cChaseAudioClip m_AudioClip;

		/// <summary>
		/// EntryPlayer looks for a child with exactly this name to fill m_Player_bike001, so it
		/// must match the bike model's hierarchy.
		/// </summary>
		string MECANIM_BODY = "bi_001_003_body";
		string FRONT_TIRE = "front_tire";
		string REAR_TIRE = "rear_tire";

		//-------------------------------------------------------------------------------------
		//	static読み込み
		//-------------------------------------------------------------------------------------
		private static bool m_Loaded = false;
		/// <summary>
		/// The base class is asked to preload model 001003 on every call, even when m_Loaded is
		/// already set; the effect prefabs are loaded only on the first call after start or after
		/// unload.
		/// </summary>
		public static void preload()
		{
			string baseDir = "Assets/ABResources/Chase/";

			cChasePlayer.PreloadModel("001003");

			if (m_Loaded)
			{
				return;
			}
			// プレイヤーエフェクト
			m_Eff_AfterFire_Jump_Demo_Org = cResources.Load(baseDir + "Effect/AfterFire/Eff_AfterFire_Jump_Demo_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_Jump_out_Demo_00_Org = cResources.Load(baseDir + "Effect/Jump/Eff_Jump_out_Demo_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_Slide_00_Org = cResources.Load(baseDir + "Effect/Slide/Eff_Slide_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_Slide_01_Org = cResources.Load(baseDir + "Effect/Slide/Eff_Slide_01.prefab", typeof(GameObject)) as GameObject;
			m_Eff_Wheelmark_00_Org = cResources.Load (baseDir + "Effect/WheelSmoke/Eff_Wheelmark_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org = cResources.Load(baseDir + "Effect/WheelSmoke/Eff_WheelSmoke_Move_00_Demo_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_WallSlideHit_L_00_Org = cResources.Load(baseDir + "Effect/Hit/Eff_WallSlideHit_L_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_WallSlideHit_R_00_Org = cResources.Load(baseDir + "Effect/Hit/Eff_WallSlideHit_R_00.prefab", typeof(GameObject)) as GameObject;
			m_Eff_WallHit_Org = cResources.Load(baseDir + "Effect/Hit/Eff_WallHit_00.prefab", typeof(GameObject)) as GameObject;

			m_Loaded = true;
		}
		/// <summary>
		/// Clears the base class's static bike, character and weapon templates as well as this
		/// class's effects, so EntryPlayer cannot be called again until preload has run. Resetting
		/// m_Loaded lets the next preload reload the effects.
		/// </summary>
		public static void unload()
		{
	 		// データリソース
	 		cChasePlayer.m_BikeOrg	= null;
	 		cChasePlayer.m_CharOrg	= null;
	 		cChasePlayer.m_CharOrgName	= string.Empty;
	 		cChasePlayer.m_WeaponOrg = null;
	 		cChasePlayer.m_WeaponOrgName = string.Empty;

			// エフェクト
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

		//----------------------------------------------------
		// プレイヤーの出現
		//----------------------------------------------------
		public override GameObject EntryPlayer(Transform parent)
		{

			// マップ移動速度
			cChaseCameraSpeedTable._1jisoku[0] = 98;
			// The camera speed table is static and shared, so the values 98 and 150 stay in place
			// for later code as well; the map's speed rate is refreshed only after both entries
			// are written.
			cChaseCameraSpeedTable._1jisoku[1] = 150;
			m_MakeMap.UpdateSpeedRate();

			// 初期化
			m_ImpactResistance = MY_IMPACT_RESISTANCE;

			// スキル
			m_WallAttackSkill = MY_WALL_ATTACK_SKILL;
			// This bike sets m_ChargeBoostRate, while cChaseBike001004 leaves it as it is.
			m_ChargeBoostRate = MY_CHARGE_BOOST_RATE;

			// レーン移動情報初期化
			ATTACK_LANE = MY_ATTACK_LANE;
			ATTACK_MOVE_SPEED = MY_ATTACK_MOVE_SPEED;
			ATTACK_BANK_RATE = MY_ATTACK_BANK_RATE;
			X_SPEED_RATE = MY_X_SPEED_RATE;
			Z_SPEED_RATE = MY_Z_SPEED_RATE;
			STEER_UP_SPEED = MY_STEER_UP_SPEED;
			STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;

			// Cloning reads the base template's transform, so preload must have run first. Setting
			// the parent keeps the clone's world pose, and only its local scale is reset to one.
			m_Bike = (GameObject)GameObject.Instantiate(cChasePlayer.m_BikeOrg, cChasePlayer.m_BikeOrg.transform.position, cChasePlayer.m_BikeOrg.transform.rotation) as GameObject;
			cMap.SetReflection(m_Bike);
			m_Bike.transform.parent = parent;
			m_Bike.transform.localScale = Vector3.one;
			m_Bike.name = "player001";
			// The audio clip holder must be on the bike's root object, because the control-part
			// search below plays its first clip.
			m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();

			m_Char = (GameObject)GameObject.Instantiate(cChasePlayer.m_CharOrg, cChasePlayer.m_CharOrg.transform.position, cChasePlayer.m_CharOrg.transform.rotation) as GameObject;
			m_Char.name = "char001";

			// The weapon instance is renamed sword001, and the part search later finds m_SwordRoot
			// by that name once the weapon is nested inside the bike.
			m_Weapon = (GameObject)GameObject.Instantiate(cChasePlayer.m_WeaponOrg, cChasePlayer.m_WeaponOrg.transform.position, cChasePlayer.m_WeaponOrg.transform.rotation) as GameObject;
			m_Weapon.name = "sword001";

			// This ends up as the last Hips transform in the character, or null if there is no
			// Hips or no weapon was created. It anchors the bike shadow.
			Transform baseHit = null;

			// 武器をアタッチ
			if (m_Weapon != null)
			{
				// Each wpn_body match receives the weapon in turn, so if there are several matches
				// the last one keeps it. Local position, rotation and scale are reset so the
				// weapon sits exactly on the mount point.
				Transform[] boxtrans = m_Char.GetComponentsInChildren<Transform>();
				foreach (Transform trans in boxtrans)
				{
					if (trans.name == "wpn_body")
					{
						m_Weapon.transform.parent = trans.transform;
						m_Weapon.transform.localPosition = new Vector3(0, 0, 0);
						m_Weapon.transform.localRotation = Quaternion.identity;
						m_Weapon.transform.localScale = Vector3.one;
					}
				}
				(from Transform i in boxtrans where i.name == "Hips" select i).ToList ().ForEach (i => baseHit = i);
			}

			// The character is attached to the seat before the part search below runs, so that
			// search also finds the character's Hips and the sword.
			if (m_Bike != null)
			{
				Transform[] boxtrans = m_Bike.GetComponentsInChildren<Transform>();
				foreach (Transform trans in boxtrans)
				{
					// キャラのアタッチ
					if (trans.name == "seat")
					{
						m_Char.transform.parent = trans.transform;
						m_Char.transform.localPosition = new Vector3(0,0,0);
						m_Char.transform.localRotation = Quaternion.identity;
						m_Char.transform.localScale = Vector3.one;
						continue;
					}

					// キャラの影決定
					if (trans.name == "energy_hole")
					{
						GameObject obj = trans.gameObject;

						//----------------------------------
						//	機械影
						//----------------------------------
						cChaseShadow shadow = obj.GetComponent<cChaseShadow>();
						// The shadow under energy_hole follows the character's Hips for both
						// reference and position. If either object is missing, the shadow keeps
						// its prefab settings.
						if (shadow != null && baseHit != null)
						{
							shadow.m_ReferObject = baseHit.gameObject;
							shadow.m_PosReferObject = baseHit.gameObject;
						}
						continue;
					}
				}
			}

			// 影情報代入
			m_BikeVisible = true;
			// This takes the first cChaseShadow in the hierarchy. If the bike has none, reading
			// its rates fails, so every bike model needs one.
			m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
			m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;

			//----------------------
			// プレイヤービヘイビア
			//----------------------
			(from cPlayer01Behaviour i in m_Bike.GetComponentsInChildren<cPlayer01Behaviour>() where !i.m_IsHuman select i).Take(1).ToList().ForEach(i => m_PlayerBehaviour = i);

			// コリジョン捕捉起動
			Rigidbody[] rigidbodys = m_Bike.GetComponentsInChildren<Rigidbody>();
			// Every rigidbody under the bike is switched to interpolation and continuous collision
			// detection; SetCollisionLayer below applies the same two settings again.
			foreach (Rigidbody rig in rigidbodys)
			{
				rig.interpolation = RigidbodyInterpolation.Interpolate;
				rig.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			// The map creates the 2D collision body as a separate object with radius 0.6 and
			// height 1.3. Its rigidbody, collider and mover are returned through the ref
			// parameters.
			m_PlayerCollision2D = m_MakeMap.AddCollision2D(ref m_PlayerRigidbody2D, ref m_PlayerCollider2D, ref m_PlayerMove2D, PLAYER_2D_RADIUS, PLAYER_2D_HEIGHT, "player_collision2D");
			m_PlayerCollision2D.layer = 18;
			// The start x is the player lane times the lane size, and the start y is player z
			// times the 2D Y scale. For example, lane 2 with a lane size of 1.5 gives x = 3.
			m_PlayerCollision2D.transform.position = new Vector3(m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(), m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY(), 0.0f);
			m_PlayerRigidbody2D.isKinematic = false;

			// The allowed Y range runs from player offset plus PLAYER_RANGE_MINZ up to player
			// offset plus 10, and both ends are scaled like the start y so they use the same
			// units.
			m_PlayerMove2D.SetYRange((m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ) * m_MakeMap.GetCollision2DScaleY(), (m_MakeMap.GetPlayerOffset() + 10.0f) * m_MakeMap.GetCollision2DScaleY());

			// パーツの取得
			m_BikeControl = null;

			// These are cleared before the search so that a model without these parts leaves them
			// null instead of pointing at an earlier bike's objects.
			m_Player_hd_body= null;
			m_Player_body= null;
			m_Player_bike001 = null;

			// モデルデフォ値挿入
			m_MakeMap.SetCollisionLayer(m_Bike, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer(m_Bike, 15);

			// モデルパーツ決定
			Transform[] boxes = m_Bike.GetComponentsInChildren<Transform>();
			foreach (Transform box in boxes)
			{
				//----------------------------------
				//	メッシュ
				//----------------------------------
				if (box.name== "scale")
				{
					m_SwingObj= box.gameObject;
					continue;
				}
				// The length check keeps Substring from throwing on names shorter than seven
				// characters. Any name that starts with control matches, and each match starts the
				// first audio clip at that object, so m_BikeSePlayer holds the last one started.
				if (box.name.Length >= 7 && box.name.Substring(0,7) == "control")
				{
					m_BikeControl = box.gameObject;
					m_BikeSePlayer = cChaseSe.PlayAtObj(m_BikeControl, m_AudioClip.m_AudioClip[0], true, 1.0f);
					continue;
				}
				if (box.name== "body_core")
				{
					m_Player_hd_body= box.gameObject;
					continue;
				}
				if (box.name== "energy_hole")
				{
					m_Player_hd_hole = box.gameObject;
					continue;
				}
				if (box.name == "Hips")
				{
					m_Player_body = box.gameObject;
					continue;
				}
				if (box.name == MECANIM_BODY)
				{
					m_Player_bike001 = box.gameObject;
					continue;
				}

				if (box.name== "sword001")
				{
					m_SwordRoot = box.gameObject;
					continue;
				}
				if (box.name == BARRICADE_BREAK_ATTACH)
				{
					m_BarricadeBreakAttach = box.gameObject;
					continue;

				}
			}

			m_BikeFrontTire = null;
			m_BikeRearTire = null;
			// A second pass over the hierarchy finds the tires; if names are duplicated, the last
			// match wins.
			Transform[] childs = m_Bike.GetComponentsInChildren<Transform>();
			foreach (Transform trans in childs)
			{
				if (trans.name== FRONT_TIRE)
				{
					m_BikeFrontTire = trans.gameObject;
					continue;
				}
				if (trans.name== REAR_TIRE)
				{
					m_BikeRearTire = trans.gameObject;
					continue;
				}
			}

			Logger.info("EntryPlayer OK");

			// Returns the bike instance, not the template, with the character and weapon nested
			// inside it.
			return m_Bike;
		}

		//----------------------------------------
		// プレイヤーの更新
		//----------------------------------------
		public override void UpdatePlayer(float speed)
		{
			// ベースのupdate
			base.UpdatePlayer(speed);
		}

		//----------------------------------------
		// オリジナル機種取得
		//----------------------------------------
		public override GameObject Get_Bike()
		{
			// Returns the shared template rather than the entered instance m_Bike, so it is null
			// after unload.
			return cChasePlayer.m_BikeOrg;
		}

		//----------------------------------------
		// 派生
		//----------------------------------------
		public override GameObject GetEff_AfterFire_Jump_Demo()
		{
			// Each effect getter returns the static prefab loaded by preload, or null before
			// preload and after unload.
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
