/*
 * Prepares a second bike model for the chase mode in the same way: static preload has the base
 * class load model 001004 and loads nine effect prefabs into static fields, and unload clears
 * them. EntryPlayer depends on that preload, because it clones the base class's static bike,
 * character and weapon templates and nests the weapon in the character and the character on the
 * bike seat. It then searches the combined hierarchy by name to fill the base class's part,
 * shadow, tire and behaviour fields, and it builds the 2D collision body. Unlike cChaseBike001003,
 * it copies no charge boost rate into the base class.
 */
using UnityEngine;
using System.Linq;
using Rebirth1.Sys;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	//=====================================================================================
	//
	//	クラス定義
	//
	//=====================================================================================
	public class cChaseBike001004 : cChasePlayer
	{
		//-------------------------------------------------------------------------------------
		//	定数
		//-------------------------------------------------------------------------------------
		private const float MY_IMPACT_RESISTANCE = 0.5f;		// 衝撃抵抗力

		/// <summary>
		/// EntryPlayer copies these into base fields, so an edit takes effect only for players
		/// entered afterwards.
		/// </summary>
		private const float MY_ATTACK_LANE = 1.5f;				// 突っ込みレーン
		private const float MY_ATTACK_MOVE_SPEED = 5.0f;		// 突っ込み移動速度
		private const float MY_ATTACK_BANK_RATE = 9f;			// 突っ込み時の旋回具合
		private const float MY_X_SPEED_RATE = 0.6f;				// レーン移動速度
		private const float MY_Z_SPEED_RATE = 0.6f;				// Z移動速度
		/// <summary>
		/// Steering rises at 0.05 and falls at 0.025, so it builds up twice as fast as it settles.
		/// </summary>
		private const float MY_STEER_UP_SPEED = 0.05f;			// ハンドル量増加速度
		private const float MY_STEER_DOWN_SPEED = 0.025f;		// ハンドル量減少速度
		
		private const bool  MY_WALL_ATTACK_SKILL = true;		// 壁突進スキル

		private const float PLAYER_2D_RADIUS = 0.6f;			// プレイヤー球体接触コリジョン半径
		private const float PLAYER_2D_HEIGHT = 1.3f;			// プレイヤー球体接触コリジョン高さ

		/// <summary>
		/// These static fields are shared by every instance of this bike, filled by preload and
		/// reset to null by unload.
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
		/// This is the only model-specific part name; EntryPlayer compares it exactly to find
		/// m_Player_bike001.
		/// </summary>
		string MECANIM_BODY = "bi_001_004_body";
		string FRONT_TIRE = "front_tire";
		string REAR_TIRE = "rear_tire";

		//-------------------------------------------------------------------------------------
		//	static読み込み
		//-------------------------------------------------------------------------------------
		private static bool m_Loaded = false;
		/// <summary>
		/// The model preload runs before the m_Loaded check, so it happens on every call, while the
		/// effects load only once per load cycle.
		/// </summary>
		public static void preload()
		{
			string baseDir = "Assets/ABResources/Chase/";

			cChasePlayer.PreloadModel("001004");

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
		/// After this, the base templates are null and EntryPlayer cannot clone them until preload
		/// is called again. The cleared m_Loaded flag makes that preload reload the effects.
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
			// Writes two entries of the shared static camera speed table, which remain set for
			// later code, and refreshes the map's speed rate only after both are in place.
			cChaseCameraSpeedTable._1jisoku[1] = 150;
			m_MakeMap.UpdateSpeedRate();
			
			// 初期化
			m_ImpactResistance = MY_IMPACT_RESISTANCE;
			
			// スキル
			m_WallAttackSkill = MY_WALL_ATTACK_SKILL;

			// レーン移動情報初期化
			ATTACK_LANE = MY_ATTACK_LANE;
			ATTACK_MOVE_SPEED = MY_ATTACK_MOVE_SPEED;
			ATTACK_BANK_RATE = MY_ATTACK_BANK_RATE;
			X_SPEED_RATE = MY_X_SPEED_RATE;
			Z_SPEED_RATE = MY_Z_SPEED_RATE;
			STEER_UP_SPEED = MY_STEER_UP_SPEED;
			STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;
			
			// The clone takes the template's world position and rotation, parenting keeps that
			// pose, and the local scale is forced to one.
			m_Bike = (GameObject)GameObject.Instantiate(cChasePlayer.m_BikeOrg, cChasePlayer.m_BikeOrg.transform.position, cChasePlayer.m_BikeOrg.transform.rotation) as GameObject;
			cMap.SetReflection(m_Bike);
			m_Bike.transform.parent = parent;
			m_Bike.transform.localScale = Vector3.one;
			m_Bike.name = "player001";
			// The first clip on this component is played at the control part later, so the bike
			// root must carry it.
			m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();

			m_Char = (GameObject)GameObject.Instantiate(cChasePlayer.m_CharOrg, cChasePlayer.m_CharOrg.transform.position, cChasePlayer.m_CharOrg.transform.rotation) as GameObject;
			m_Char.name = "char001";

			m_Weapon = (GameObject)GameObject.Instantiate(cChasePlayer.m_WeaponOrg, cChasePlayer.m_WeaponOrg.transform.position, cChasePlayer.m_WeaponOrg.transform.rotation) as GameObject;
			// Naming the weapon sword001 lets the part search below find it as m_SwordRoot after
			// the character and weapon sit under the bike.
			m_Weapon.name = "sword001";

			// This holds the last Hips found in the character, or null when there is no Hips or no
			// weapon.
			Transform baseHit = null;

			// 武器をアタッチ
			if (m_Weapon != null)
			{
				// If there are several wpn_body objects, each one receives the weapon in turn and
				// the last one keeps it. Resetting the local transform snaps the weapon onto the
				// mount point.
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

			// Seating the character now places its Hips and the sword inside the bike hierarchy
			// that the part search scans later.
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
						// The shadow is only redirected to the Hips when both the component and
						// the Hips exist; otherwise it keeps its prefab references.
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
			// This uses the first cChaseShadow found under the bike. A model without one makes the
			// following rate reads fail.
			m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
			m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;

			//----------------------
			// プレイヤービヘイビア
			//----------------------
			(from cPlayer01Behaviour i in m_Bike.GetComponentsInChildren<cPlayer01Behaviour>() where !i.m_IsHuman select i).Take(1).ToList().ForEach(i => m_PlayerBehaviour = i);

			// コリジョン捕捉起動
			Rigidbody[] rigidbodys = m_Bike.GetComponentsInChildren<Rigidbody>();
			// Interpolation and continuous collision detection are set on every rigidbody here and
			// again by SetCollisionLayer further down.
			foreach (Rigidbody rig in rigidbodys)
			{
				rig.interpolation = RigidbodyInterpolation.Interpolate;
				rig.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			// The 2D collision body is a separate map-made object with radius 0.6 and height 1.3,
			// and its parts come back through the ref parameters.
			m_PlayerCollision2D = m_MakeMap.AddCollision2D(ref m_PlayerRigidbody2D, ref m_PlayerCollider2D, ref m_PlayerMove2D, PLAYER_2D_RADIUS, PLAYER_2D_HEIGHT, "player_collision2D");
			m_PlayerCollision2D.layer = 18;
			// The start position is lane times lane size on x and player z times the 2D Y scale on
			// y. For example, player z 4 with a scale of 0.5 gives y = 2.
			m_PlayerCollision2D.transform.position = new Vector3(m_MakeMap.GetPlayerX() * m_MakeMap.GetLaneSize(), m_MakeMap.GetPlayerZ() * m_MakeMap.GetCollision2DScaleY(), 0.0f);
			// Making the body non-kinematic lets the physics engine move it.
			m_PlayerRigidbody2D.isKinematic = false;

			// The Y range uses the same scaling as the start position, from offset plus
			// PLAYER_RANGE_MINZ to offset plus 10.
			m_PlayerMove2D.SetYRange((m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ) * m_MakeMap.GetCollision2DScaleY(), (m_MakeMap.GetPlayerOffset() + 10.0f) * m_MakeMap.GetCollision2DScaleY());

			// パーツの取得
			m_BikeControl = null;

			// These are cleared first so that parts missing from this model end up null.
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
				// The length guard keeps Substring from throwing on short names. Every name
				// beginning with control starts the first audio clip at that object, and
				// m_BikeSePlayer keeps the last one started.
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
				if (box.name== "Hips")
				{
					m_Player_body= box.gameObject;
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
			// The tires are found in a separate pass, and the last match wins if a name repeats.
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

			// The returned root carries the seated character and the weapon.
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
			// Returns the shared template, not the entered m_Bike, and returns null once unload
			// has run.
			return cChasePlayer.m_BikeOrg;
		}

		//----------------------------------------
		// 派生
		//----------------------------------------
		public override GameObject GetEff_AfterFire_Jump_Demo()
		{
			// These getters return the static prefabs from preload, which are null before preload
			// and after unload.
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
