/*
 * Sets up the playable bike for model 002002 in the chase mode, following the same path as the
 * other bike setup. preload loads the model through the base class and, only once, the effect
 * prefabs into static fields. EntryPlayer builds the bike, rider and sword from the base class's
 * loaded originals, turns on both the wall attack and barricade break skills, and runs
 * ChangeController2 on the rider. It then fits the three together, adds the 2D collision body and
 * caches named child nodes. The effect getters return the static prefabs, and unload clears them
 * along with the base originals, so preload must come before EntryPlayer.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
    public class cChaseBike002002 : cChasePlayer
    {
		private const float		MY_IMPACT_RESISTANCE		= 0.5f;			// ぶつかり耐性（0.0f以上で大きいほどぶつかりに耐性がある）
		private const float		MY_ATTACK_LANE				= 1.5f;			// 攻撃レーンの移動幅		
		private const float		MY_ATTACK_MOVE_SPEED		= 5.0f;			// 攻撃レーンの移動速度
		private const float		MY_ATTACK_BANK_RATE			= 9.0f;			// 攻撃レーンの移動中の傾き
		private const float		MY_X_SPEED_RATE				= 0.6f;			// 横移動速度の倍率
		private const float		MY_Z_SPEED_RATE				= 0.6f;			// 前進速度の倍率
		private const float		MY_STEER_UP_SPEED			= 0.05f;
		private const float		MY_STEER_DOWN_SPEED			= 0.025f;
		private const bool		MY_WALL_ATTACK_SKILL		= true;

		private const float		PLAYER_2D_RADIUS			= 0.6f;
		private const float		PLAYER_2D_HEIGHT			= 1.3f;

		/// <summary>
		/// Effect prefabs shared by all instances; each stays null until preload and is set back to
		/// null by unload.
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
		/// Index 0 must exist, because EntryPlayer plays it in a loop at the control node.
		/// </summary>
		public cChaseAudioClip	m_AudioClip;		// 0..reso  1..boosterspeedup   2..boooster   3..barricadebreak   4..winker

		string			MECANIM_BODY				= "bi_002_002_body";
		string			FRONT_TIRE					= "front_tire";
		string			REAR_TIRE					= "rear_tire";

		/// <summary>
		/// Makes repeated preload calls load the effects only once; unload resets it.
		/// </summary>
		static  bool    m_Loaded                    = false;
		/******************************************************************/
		// バイクデータをプリロード
		static public void preload(){
			string	path = "Assets/ABResources/Chase/";
			// Runs before the m_Loaded check, so the model preload repeats on every call.
			PreloadModel("002002");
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
			m_Loaded = true;
		}

		/******************************************************************/
		// バイクデータをアンロード
		new static public void unload(){

			// Clears the base class's originals and names along with this class's effects and
			// calls baseUnload last; until preload runs again, EntryPlayer would throw on
			// m_BikeOrg.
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

			m_Loaded = false;
			cChasePlayer.baseUnload();
		}

		/******************************************************************/
		// プレイヤーをインスタンス化
		override public GameObject EntryPlayer(Transform parent){
			// Both static table entries are written before UpdateSpeedRate runs, so it sees the
			// new values; they stay set for any later reader.
			cChaseCameraSpeedTable._1jisoku[0] = 98;
			cChaseCameraSpeedTable._1jisoku[1] = 150;
			m_MakeMap.UpdateSpeedRate();

			// Copies the tuning into the inherited fields, overwriting earlier values; this bike
			// also turns on the barricade break skill.
			m_ImpactResistance = MY_IMPACT_RESISTANCE;
			m_WallAttackSkill = true;
			m_BarricadeBreakSkill = true;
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
			// The bike was created at the original's world pose; reparenting it and resetting the
			// local scale makes it take the parent's scale.
			m_Bike.transform.parent = parent;
			m_Bike.transform.localScale = Vector3.one;
			m_Bike.name = "player001";
			// The bike prefab must carry a cChaseAudioClip with a clip at index 0 for the
			// control-node scan below.
			m_AudioClip = m_Bike.GetComponent<cChaseAudioClip>();

			// 人間
			m_Char = Instantiate( cChasePlayer.m_CharOrg , cChasePlayer.m_CharOrg.transform.position, cChasePlayer.m_CharOrg.transform.rotation) as GameObject;
			m_Char.name = "char001";
			// ChangeController2 runs on the new rider before the sword is attached and before the
			// rider is seated on the bike.
			ChangeController2();

			// ウエポン
			m_Weapon = Instantiate( cChasePlayer.m_WeaponOrg , cChasePlayer.m_WeaponOrg.transform.position, cChasePlayer.m_WeaponOrg.transform.rotation) as GameObject;
			m_Weapon.name = "sword001";

			// Kept for the energy_hole shadow below; stays null when the rider has no Hips node.
			Transform	hips = null;
			if(m_Weapon != null){
				Transform[] ts = m_Char.GetComponentsInChildren<Transform>();
				foreach(Transform t in ts){
					// Snaps the sword to wpn_body with a zero local pose; the array was taken
					// earlier, so the sword's children are not visited.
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

			if(m_Bike != null){
				Transform[] ts = m_Bike.GetComponentsInChildren<Transform>();
				foreach(Transform t in ts){
					// After this, the rider and its sword sit under m_Bike and are found by every
					// later search on it.
					if(t.name == "seat" ){
						m_Char.transform.parent = t;
						m_Char.transform.localPosition = new Vector3(0f,0f,0f);
						m_Char.transform.localRotation = Quaternion.identity;
						m_Char.transform.localScale = Vector3.one;
					}
					else if(t.name == "energy_hole" ){
						GameObject		shadowObj = t.gameObject;
						cChaseShadow	shadow = shadowObj.GetComponent<cChaseShadow>();
						// Points the shadow at the rider's hips; if either is missing, the shadow
						// keeps its prefab settings.
						if(shadow != null && hips != null){
							shadow.m_ReferObject = hips.gameObject;
							shadow.m_PosReferObject = hips.gameObject;
						}
					}
				}
			}

			m_BikeVisible = true;
			// Takes the first cChaseShadow under the bike and saves its Y limits; a bike with no
			// shadow would throw here.
			m_BikeShadow = m_Bike.GetComponentInChildren<cChaseShadow>();
			m_BikeShadowRate0 = m_BikeShadow.m_RateYmin;
			m_BikeShadowRate1 = m_BikeShadow.m_RateYmax;

			// 当たり判定前に必要な接触判断に使われるClipBox
			cPlayer01Behaviour[] bs = m_Bike.GetComponentsInChildren<cPlayer01Behaviour>();
			foreach(cPlayer01Behaviour b in bs){
				// Rider behaviours are under the bike now, so those marked m_IsHuman are skipped;
				// with no other match, the field keeps its old value.
				if(!b.m_IsHuman){
					m_PlayerBehaviour = b;
					break;
				}
			}

			// 当たり判定
			Rigidbody[] rb = m_Bike.GetComponentsInChildren<Rigidbody>();
			// Covers every rigidbody under the bike, the seated rider's and sword's included.
			foreach(Rigidbody r in rb){
				r.interpolation = RigidbodyInterpolation.Interpolate;
				r.collisionDetectionMode = CollisionDetectionMode.Continuous;
			}

			// プレイヤーの当たり判定オブジェクト
			m_PlayerCollision2D = m_MakeMap.AddCollision2D( ref m_PlayerRigidbody2D , ref m_PlayerCollider2D , ref m_PlayerMove2D ,
															PLAYER_2D_RADIUS , PLAYER_2D_HEIGHT , "player_collision2D" );
			m_PlayerCollision2D.layer = 18;	// collision2D
			// Lane becomes 2D x and forward position becomes 2D y: for example, lane 2 with lane
			// size 1.5 gives x = 3, and forward 4 with scale 0.5 gives y = 2.
			m_PlayerCollision2D.transform.position = new Vector3( m_MakeMap.GetPlayerX()*m_MakeMap.GetLaneSize() , m_MakeMap.GetPlayerZ()*m_MakeMap.GetCollision2DScaleY() , 0f );
			m_PlayerRigidbody2D.isKinematic = false;
			// Limits Y to the band from PLAYER_RANGE_MINZ to 10 units past the player offset, both
			// scaled; with offset 0 and scale 1, the top is 10.
			m_PlayerMove2D.SetYRange( ( m_MakeMap.GetPlayerOffset() + PLAYER_RANGE_MINZ )*m_MakeMap.GetCollision2DScaleY() , ( m_MakeMap.GetPlayerOffset() + 10.0f )*m_MakeMap.GetCollision2DScaleY() );


			// モデルのオブジェクト取得
			m_BikeControl = null;
			// These and m_BikeControl are cleared so that a failed lookup gives null; the other
			// cached nodes are not cleared and keep old values when nothing matches.
			m_Player_hd_body = null;	// 胴体
			m_Player_body = null;		// 人間胴体
			m_Player_bike001 = null;	// バイク

			m_MakeMap.SetCollisionLayer(m_Bike , -1 , RigidbodyInterpolation.Interpolate , CollisionDetectionMode.Continuous);
			m_MakeMap.SetModelLayer( m_Bike, 15 );

			// Each node takes at most one branch of the chain; sword001 is the sword instance made
			// above, reachable through the seated rider.
			Transform[] t_body = m_Bike.GetComponentsInChildren<Transform>();
			foreach(Transform t in t_body){
				// バイクモデルを少し後ろにずらす（前後にゆらす時の中心位置をうまく調整する）
				if(t.name == "scale")
					m_SwingObj = t.gameObject;
				// バイクモデルのコントロール位置
				else if(t.name.Length >= 7 && t.name.Substring(0, 7) == "control" ){
					// Reached only when the name is at least 7 characters long, so Substring
					// cannot throw; each control node starts its own looping sound, and the field
					// keeps the last one.
					m_BikeControl = t.gameObject;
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

			// A second pass finds the tires by the name fields; each stays null if its node is
			// absent.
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

			return m_Bike;
		}

		//************************************************************************************
		// プレイヤーの更新
		override public void UpdatePlayer(float speed){
			base.UpdatePlayer(speed);
		}

		//************************************************************************************
		// バイクをゲット
	    override public GameObject Get_Bike(){
			// Returns the shared original prefab, not the m_Bike instance.
			return cChasePlayer.m_BikeOrg;
		}
		
		//************************************************************************************
		// エフェクト（加速）
	    override public GameObject GetEff_AfterFire_Jump_Demo(){
			// The effect getters return the shared prefabs, which are null before preload and
			// after unload.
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
			return m_Eff_Wheelmark_00_Org;
		}
		
	}


	
}
