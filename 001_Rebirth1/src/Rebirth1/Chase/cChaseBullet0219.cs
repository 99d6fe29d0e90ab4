/*
 * Fires a straight-line shot that skips the appear state. EntryDirect spawns the cached prefab,
 * attaches NC-kind attack data and puts the object straight into the moving state with a
 * 1000-second countdown. UpdateEnemy then moves it along -Z each frame. The object is destroyed
 * when the countdown runs out or KillSoon cuts it short.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	/************************************************************
	 * クラス名：cChaseBullet
	 * 概　　要：弾丸敵制御クラス
	 ************************************************************/
	
/************************************************************
 * クラスの定義
 ************************************************************/
	public class cChaseBullet0219 : cChaseEnemy
	{
#region constant
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";
#endregion

		//--定数---------------------------------------
		private const float WALL_LIMIT		= 2.7f;		// 壁制限

		//--変数--------------------------------
		static	GameObject	m_Eff_00Org		= null;

		private static bool m_Loaded = false;
		public static void preload(){
			if(!m_Loaded){
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss010_Type001_MachineGun_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload(){
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		//=============================================================
		// コンストラクタ
		//-------------------------------------------------------------
		public cChaseBullet0219( GameObject obj ) : base( obj ) {
			preload();
		}
		//=============================================================
		// デストラクタ
		//-------------------------------------------------------------
		~cChaseBullet0219(){
		}
		
		
		//--変数--------------------------------
		public	bool		m_Wait 				= false;
		//--移動制御--------------
		public	float	 	m_AddX	= 0;			// X移動量
		public	float	 	m_AddY	= 0;			// Y移動量
		public	float	 	m_AddZ	= 0;			// Z移動量
		
		private	float		m_pA	;			// パラメータA
		private	float		m_pK	;			// パラメータK
		private	float		m_time1;			// 時間

		public	float		TOP_Y			= 3.0f;			// 打ち上げる高さ
		public	float		LIFE_SPAN1		= 1.5f;			// 打ち上げ時間
		public	float		LIFE_SPAN2		= 2.0f;			// 弾発射時間
		/// <summary>
		/// EntryDirect copies this into m_AddZ, so it must be set before that call.
		/// </summary>
		public	float		BULLET_SPEED	= 30f;			// 弾速
		public	float		BULLET_Z		= 40f;			// 弾発射位置Z

		//=============================================================
		// 登場処理（コンストラクタ）
		//-------------------------------------------------------------
		public GameObject EntryDirect(
			 Transform	parent		// 親
			, float x				// 位置
			, float y				// 位置
			, float z				// 位置
			)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			m_Object.transform.parent					= parent;
			
			cChaseAttackInfo		wAtkInfo		= m_Object.AddComponent<cChaseAttackInfo>();
			wAtkInfo.m_Kind							= cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC;	// 攻撃力
			// The NC deceleration parameter is truncated to int when stored.
			wAtkInfo.m_SpeedDeceleration			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NC);	// 減速時間
			
			m_X			= x;
			m_Y			= y;
			m_Z			= z;
			m_AddZ		= BULLET_SPEED;
			
			GetObjControl();

			// The moving state is entered here directly, so the first update already moves the
			// object; UpdateEnemy has no appear case at all.
			m_State		= eAIState.AI_STATE_ACCEL1;	// 移動
			// At 30 per second, 1000 seconds allows about 30000 Z units of travel before the
			// object removes itself.
			avs			= 1000.0f;
			

			return	m_Object;

		}

		//=============================================================
		// 出現
		//-------------------------------------------------------------
		public override void UpdateEnemy
		( float px					// 参照x
		, float pz					// 参照z
		)
		{
			float		delta		= Time.deltaTime;

			switch(m_State){
			// 弾
			case eAIState.AI_STATE_ACCEL1:	// 移動
				// m_Z drops by speed times frame time, about 0.5 per frame at 30 per second and 60
				// frames per second.
				if(avs > 0.0f) {
					//------
					m_Z			-= m_AddZ * delta;
					//------
					avs			-= delta;
					// Destroyed once the countdown drops below zero; the state becomes none and
					// updates stop acting.
					if(avs < 0.0f) {
						avs			= 0.0f;
						GameObject.Destroy(m_Object);
						m_Object		= null;
						m_ObjControl	= null;
						m_State			= eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
			
		}
		
		//=============================================================
		// 消滅予約
		//-------------------------------------------------------------
		public void KillSoon(){
			// The state is already moving, so the next update with a frame time above 0.001
			// seconds moves the object one more step and destroys it.
			avs		= 0.001f;
		}

	}
}
