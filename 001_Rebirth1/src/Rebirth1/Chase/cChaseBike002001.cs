/*
 * Sets up one bike variant of the chase player. The static preload loads the shared model and,
 * once per load cycle, this bike's effect prefabs into static fields. The static unload clears
 * those fields and the base originals, resets the flag and calls the base unload. EntryPlayer
 * needs preload to have run first, because it clones the base class's static originals for bike,
 * rider and weapon. It copies this bike's tuning into the base fields, joins the clones by child
 * transform names, and sets up physics, the 2D collision proxy and cached part references. The
 * effect getters return the static prefabs, which are null before preload or after unload.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
    /// <summary>
    /// Bike variant of cChasePlayer; all per-bike behaviour here is tuning values, model wiring and
    /// prefab getters, while per-frame work stays in the base class.
    /// </summary>
    public class cChaseBike002001 : cChasePlayer
    {
		private const float		MY_IMPACT_RESISTANCE		= 0.5f;			// ぶつかり耐性（0.0f以上で大きいほどぶつかりに耐性がある）
		private const float		MY_ATTACK_LANE				= 1.5f;			// 攻撃レーンの移動幅		
		private const float		MY_ATTACK_MOVE_SPEED		= 5.0f;			// 攻撃レーンの移動速度
		private const float		MY_ATTACK_BANK_RATE			= 9.0f;			// 攻撃レーンの移動中の傾き
		private const float		MY_X_SPEED_RATE				= 0.6f;			// 横移動速度の倍率
		private const float		MY_Z_SPEED_RATE				= 0.6f;			// 前進速度の倍率
		/// <summary>
		/// Steering up and down rates, copied into the base STEER_UP_SPEED and STEER_DOWN_SPEED
		/// fields by EntryPlayer.
		/// </summary>
		private const float		MY_STEER_UP_SPEED			= 0.05f;
		private const float		MY_STEER_DOWN_SPEED			= 0.025f;
		private const bool		MY_WALL_ATTACK_SKILL		= true;

		/// <summary>
		/// Radius and height of the 2D collision body that AddCollision2D builds for the player in
		/// EntryPlayer.
		/// </summary>
		private const float		PLAYER_2D_RADIUS			= 0.6f;
		private const float		PLAYER_2D_HEIGHT			= 1.3f;

		/// <summary>
		/// The effect originals are static, so every instance of this class shares one copy;
		/// preload fills them and unload sets them back to null.
		/// </summary>
		static GameObject		m_Eff_WallHit_Org				= null;
		static GameObject		m_Eff_Jump_out_Demo_00_Org		= null;
		static GameObject		m_Eff_WallSlideHit_L_00_Org		= null;
		static GameObject		m_Eff_WallSlideHit_R_00_Org		= null;
		static GameObject		m_Eff_Slide_00_Org				= null;
		static GameObject		m_Eff_Slide_01_Org				= null;
		static GameObject		m_Eff_WheelSmoke_Move_00_Demo_00_Org		= null;
		static GameObject	m_Eff_AfterFire_Jump_Demo_Org                   = null;
		static GameObject	m_Eff_Wheelmark_00_Org			= null;

		/// <summary>
		/// Read from the instantiated bike in EntryPlayer; entry 0 is started as a looping sound on
		/// the control node.
		/// </summary>
		public cChaseAudioClip	m_AudioClip;		// 0..reso  1..boosterspeedup   2..boooster   3..barricadebreak   4..winker

		/// <summary>
		/// Child transform names searched on the instantiated bike to find the body and the two
		/// tires.
		/// </summary>
		string			MECANIM_BODY				= "bi_002_001_body";
		string			FRONT_TIRE					= "front_tire";
		string			REAR_TIRE					= "rear_tire";

		/// <summary>
		/// Guards only the effect loads in preload; the model preload above it is not covered by
		/// this flag.
		/// </summary>
		static  bool    m_Loaded                    = false;
		/******************************************************************/
		// バイクデータをプリロード
		static public void preload(){
			string	path = "Assets/ABResources/Chase/";
			// Runs on every call, even when the effects are already loaded.
			PreloadModel("002001");
			// A second preload without an unload in between skips reloading the effects.
			if(m_Loaded)
				return;
			m_Eff_AfterFire_Jump_Demo_Org = Sys.cResources.Load(path+"Effect/AfterFire/Eff_AfterFire_Jump_Demo_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			m_Eff_Jump_out_Demo_00_Org = Sys.cResources.Load(path+"Effect/Jump/Eff_Jump_out_Demo_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			m_Eff_Slide_00_Org = Sys.cResources.Load(path+"Effect/Slide/Eff_Slide_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			m_Eff_Slide_01_Org = Sys.cResources.Load(path+"Effect/Slide/Eff_Slide_01.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			m_Eff_Wheelmark_00_Org = Sys.cResources.Load(path+"Effect/WheelSmoke/Eff_Wheelmark_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org = Sys.cResources.Load(path+"Effect/WheelSmoke/Eff_WheelSmoke_Move_00_Demo_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			m_Eff_WallSlideHit_L_00_Org = Sys.cResources.Load(path+"Effect/Hit/Eff_WallSlideHit_L_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			m_Eff_WallSlideHit_R_00_Org = Sys.cResources.Load(path+"Effect/Hit/Eff_WallSlideHit_R_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			m_Eff_WallHit_Org = Sys.cResources.Load(path+"Effect/Hit/Eff_WallHit_00.prefab", typeof(UnityEngine.GameObject)) as UnityEngine.GameObject;
			// Set only after all nine effect loads, so a later call returns early.
			m_Loaded = true;
		}

		/******************************************************************/
		// バイクデータをアンロード
		new static public void unload(){

			// Declared with new, so a call through the base type runs the base unload instead;
			// this version clears the base originals itself and then still calls baseUnload.
			m_BikeOrg=null;
			m_CharOrg=null;
			m_CharOrgName = string.Empty;
			m_WeaponOrg=null;
			m_WeaponOrgName = string.Empty;
			m_Eff_AfterFire_Jump_Demo_Org=null;
			m_Eff_Slide_00_Org=null;
			m_Eff_Slide_01_Org=null;
			m_Eff_WheelSmoke_Move_00_Demo_00_Org=null;
			m_Eff_WallHit_Org=null;
			m_Eff_Jump_out_Demo_00_Org=null;
			m_Eff_WallSlideHit_L_00_Org=null;
			m_Eff_WallSlideHit_R_00_Org=null;
			m_Eff_Wheelmark_00_Org=null;

			// Clearing the flag lets the next preload load the effects again.
			m_Loaded = false;
			cChasePlayer.baseUnload();
		}

		/******************************************************************/
		// プレイヤーをインスタンス化
		override public GameObject EntryPlayer(Transform parent){
			// Writes two entries of a shared static table; UpdateSpeedRate is called right after
			// so the map picks up the new values.
			cChaseCameraSpeedTable._1jisoku[0] = 98;
			cChaseCameraSpeedTable._1jisoku[1] = 150;
			m_MakeMap.UpdateSpeedRate();

			// The tuning goes into base fields before any object is built, overwriting whatever a
			// previously entered bike set.
			m_ImpactResistance = MY_IMPACT_RESISTANCE;
			m_WallAttackSkill = true;
			m_SuperWallAttackSkill = true;
			ATTACK_LANE = MY_ATTACK_LANE;								// 攻撃レーンの移動幅		
			ATTACK_MOVE_SPEED = MY_ATTACK_MOVE_SPEED;					// 攻撃レーンの移動速度
			ATTACK_BANK_RATE = MY_ATTACK_BANK_RATE;						// 攻撃レーンの移動中の傾き
			X_SPEED_RATE = MY_X_SPEED_RATE;								// 横移動速度の倍率
			Z_SPEED_RATE = MY_Z_SPEED_RATE;								// 前進速度の倍率
			STEER_UP_SPEED = MY_STEER_UP_SPEED;
			STEER_DOWN_SPEED = MY_STEER_DOWN_SPEED;

			// バイク
			m_Bike = Instantiate( cChasePlayer.m_BikeOrg , cChasePlayer.m_BikeOrg.transform.position, cChasePlayer.m_BikeOrg.transform.rotation) as GameObject;
			Rebirth1.Map.cMap.SetReflection(m_Bike);
			// The clone starts at the original's world pose; parenting keeps that world pose, and
			// the scale is then reset to one.
			m_Bike.transform.parent = parent;
			m_Bike.transform.localScale = Vector3.one;
			m_Bike.name = "player001";
			// Must be found here, because the control-node search below reads
			// m_AudioClip.m_AudioClip[0] and fails if the component is missing.
			m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();

			// 人間
			m_Char = Instantiate( cChasePlayer.m_CharOrg , cChasePlayer.m_CharOrg.transform.position, cChasePlayer.m_CharOrg.transform.rotation) as GameObject;
			m_Char.name = "char001";
			ChangeController2();

			// ウエポン
			m_Weapon = Instantiate( cChasePlayer.m_WeaponOrg , cChasePlayer.m_WeaponOrg.transform.position, cChasePlayer.m_WeaponOrg.transform.rotation) as GameObject;
			m_Weapon.name = "sword001";

			// Hips is only found inside the weapon search, so if the weapon clone is null, the
			// bike shadow below keeps its own reference objects.
			Transform	hips = null;
			if(m_Weapon != null){
				// The loop does not stop at a match; if more than one node is named wpn_body, the
				// weapon ends up on the last one.
				Transform[] ts = m_Char.GetComponentsInChildren<Transform>();
				foreach(Transform t in ts){
					if(t.name == "wpn_body" ){
						m_Weapon.transform.parent = t;
						m_Weapon.transform.localPosition = new Vector3(0f,0f,0f);
						m_Weapon.transform.localRotation = Quaternion.identity;
						m_Weapon.transform.localScale = Vector3.one;
					}
					else if(t.name == "Hips")
						hips = t;
				}
			}

			// This pass must follow the weapon pass, since the energy_hole shadow is pointed at
			// the hips found there.
			if(m_Bike != null){
				Transform[] ts = m_Bike.GetComponentsInChildren<Transform>();
				foreach(Transform t in ts){
					if(t.name == "seat" ){
						m_Char.transform.parent = t;
						m_Char.transform.localPosition = new Vector3(0f,0f,0f);
						m_Char.transform.localRotation = Quaternion.identity;
						m_Char.transform.localScale = Vector3.one;
					}
					else if(t.name == "energy_hole" ){
						GameObject		shadowObj = t.gameObject;
						cChaseShadow	shadow = shadowObj.GetComponent<cChaseShadow>();
						if(shadow != null && hips != null){
							shadow.m_ReferObject = hips.gameObject;
							shadow.m_PosReferObject = hips.gameObject;
						}
					}
				}
			}

			m_BikeVisible = true;
			// Takes the first cChaseShadow under the bike and stores its Y rate range in base
			// fields.
			m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
			m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;

			// 当たり判定前に必要な接触判断に使われるClipBox
			cPlayer01Behaviour[] bs = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();
			// Uses the first non-human behaviour; if there is none, m_PlayerBehaviour keeps its
			// earlier value.
			foreach(cPlayer01Behaviour b in bs){
				if(!b.m_IsHuman){
					m_PlayerBehaviour = b;
					break;
				}
			}

			// 当たり判定
			Rigidbody[] rb = m_Bike.GetComponentsInChildren<Rigidbody>();
			// Every rigidbody under the bike gets interpolation and continuous collision
			// detection.
			foreach(Rigidbody r in rb){
				r.interpolation = RigidbodyInterpolation.Interpolate;
				r.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			// プレイヤーの当たり判定オブジェクト
			m_PlayerCollision2D = m_MakeMap.AddCollision2D( ref m_PlayerRigidbody2D , ref m_PlayerCollider2D , ref m_PlayerMove2D ,
															PLAYER_2D_RADIUS , PLAYER_2D_HEIGHT , "player_collision2D" );
			m_PlayerCollision2D.layer = 18;	// collision2D
			// The 2D proxy maps lanes to X and track depth to Y: X is player X times lane size,
			// and Y is player Z times the 2D Y scale.
			m_PlayerCollision2D.transform.position = new Vector3( m_MakeMap.GetPlayerX()*m_MakeMap.GetLaneSize() , m_MakeMap.GetPlayerZ()*m_MakeMap.GetCollision2DScaleY() , 0f );
			m_PlayerRigidbody2D.isKinematic = false;
			// The Y limits run from (offset + PLAYER_RANGE_MINZ) to (offset + 10), both scaled;
			// for example, offset 2 and scale 0.5 give an upper limit of (2 + 10) * 0.5 = 6.
			m_PlayerMove2D.SetYRange( ( m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ )*m_MakeMap.GetCollision2DScaleY() , ( m_MakeMap.GetPlayerOffset() + 10.0f )*m_MakeMap.GetCollision2DScaleY() );


			// モデルのオブジェクト取得
			m_BikeControl = null;
			m_Player_hd_body = null;	// 胴体
			m_Player_body = null;		// 人間胴体
			m_Player_bike001 = null;	// バイク

			// Applied to the whole bike hierarchy, which at this point also holds the rider and
			// the weapon.
			m_MakeMap.SetCollisionLayer(m_Bike , -1 , RigidbodyInterpolation.Interpolate , CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer( m_Bike, 15 );

			Transform[] t_body = m_Bike.GetComponentsInChildren<Transform>();
			// A single pass sorts named children into part references; each name goes to at most
			// one branch.
			foreach(Transform t in t_body){
				// バイクモデルを少し後ろにずらす（前後にゆらす時の中心位置をうまく調整する）
				if(t.name == "scale")
					m_SwingObj = t.gameObject;
				// バイクモデルのコントロール位置
				else if(t.name.Length >= 7 && t.name.Substring(0, 7) == "control" ){
					m_BikeControl = t.gameObject;
					// A looping sound is started on each matching node, so if several nodes match,
					// only the last player is kept in m_BikeSePlayer.
					m_BikeSePlayer = cChaseSe.PlayAtObj(m_BikeControl , m_AudioClip.m_AudioClip[0] , true , 1.0f );
				}
				else if(t.name == "body_core")		// プレイヤー胴体
					m_Player_hd_body = t.gameObject;
				else if(t.name == "energy_hole")		// 胴体影
					m_Player_hd_hole = t.gameObject;
				else if(t.name == "Hips")			// 人間胴体
					m_Player_body = t.gameObject;
				else if(t.name == MECANIM_BODY)		// バイク胴体
					m_Player_bike001 = t.gameObject;
				else if(t.name == "sword001")		// 刀
					m_SwordRoot = t.gameObject;
				else if(t.name == BARRICADE_BREAK_ATTACH)		// バリケードブレイク用
					m_BarricadeBreakAttach = t.gameObject;
			}

			// Reset first, so a tire that is missing from this model stays null instead of keeping
			// the previous bike's object.
			m_BikeFrontTire = null;
			m_BikeRearTire = null;
			Transform[] t_tire = m_Bike.GetComponentsInChildren<Transform>();
			foreach(Transform t in t_tire){
				if(t.name == FRONT_TIRE)
					m_BikeFrontTire = t.gameObject;
				else if(t.name == REAR_TIRE)
					m_BikeRearTire = t.gameObject;
			}


			Logger.info("EntryPlayer OK");

			// Returns the root of the instantiated bike, which now holds the rider and the weapon.
			return m_Bike;
		}

		//************************************************************************************
		// プレイヤーの更新
		override public void UpdatePlayer(float speed){
			// Adds nothing; all per-frame movement comes from the base class.
			base.UpdatePlayer(speed);
		}

		//************************************************************************************
		// バイクをゲット
	    override public GameObject Get_Bike(){
			// Returns the shared static original, not the m_Bike instance created in EntryPlayer.
			return cChasePlayer.m_BikeOrg;
		}
		
		//************************************************************************************
		// エフェクト（加速）
	    override public GameObject GetEff_AfterFire_Jump_Demo(){
			// This getter and the others below return the shared prefab, which is null until
			// preload has run and again after unload.
			return m_Eff_AfterFire_Jump_Demo_Org;
		}
		
		//************************************************************************************
		// エフェクト（スライド）
	    override public GameObject GetEff_Slide_00(){
			return m_Eff_Slide_00_Org;
		}
		
		//************************************************************************************
		// エフェクト（スライド）
	    override public GameObject GetEff_Slide_01(){
			return m_Eff_Slide_01_Org;
		}
		
		//************************************************************************************
		// エフェクト（タイヤ）
	    override public GameObject GetEff_WheelSmoke_Move(){
			return m_Eff_WheelSmoke_Move_00_Demo_00_Org;
		}
		
		//************************************************************************************
		// エフェクト（壁接触）
	    override public GameObject GetEff_WallHit_00(){
			return m_Eff_WallHit_Org;
		}
		
		//************************************************************************************
		// エフェクト（ジャンプ）
	    override public GameObject GetEff_Jump_out_Demo_00(){
			return m_Eff_Jump_out_Demo_00_Org;
		}
		
		//************************************************************************************
		// エフェクト（寄り切り接触L)
	    override public GameObject GetEff_WallSlideHit_L_00(){
			return m_Eff_WallSlideHit_L_00_Org;
		}
		
		//************************************************************************************
		// エフェクト（寄り切り接触R)
	    override public GameObject GetEff_WallSlideHit_R_00(){
			return m_Eff_WallSlideHit_R_00_Org;
		}
		
		//************************************************************************************
		// エフェクト（ホイール）
	    override public GameObject GetEff_Wheelmark_00(){
			// The wheel-mark prefab is loaded from the same WheelSmoke folder as the wheel smoke
			// effect.
			return m_Eff_Wheelmark_00_Org;
		}
		
	}
}
