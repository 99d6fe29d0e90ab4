/*
 * Shows a short boss attack effect that never moves. EntryDirect spawns the cached prefab with
 * B-kind attack data at the given position and leaves it in the appear state. UpdateEnemy keeps it
 * there while m_Wait is true, then starts a 1.2-second countdown and destroys the object when that
 * runs out.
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
	public class cChaseBullet0221 : cChaseEnemy
	{
#region constant
		static string	EFFPATH		= "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss011_Type001/";
		/// <summary>
		/// Counted only from release, so time spent held by m_Wait does not shorten it.
		/// </summary>
		private const float	LIFE_TIME			= 1.2f;		// 生存時間
#endregion
		
		
		//--定数---------------------------------------

		static	GameObject	m_Eff_00Org		= null;

		private static bool m_Loaded = false;
		public static void preload(){
			if(!m_Loaded){
				// Loaded on first construction and kept in a static field shared by all instances
				// until unload clears it.
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss011_Type001_FarAttack2_Slash_00.prefab", typeof(GameObject)) as GameObject;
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
		public cChaseBullet0221( GameObject obj ) : base( obj ) {
			preload();
		}
		//=============================================================
		// デストラクタ
		//-------------------------------------------------------------
		~cChaseBullet0221(){
		}
		
		//--変数--------------------------------
		public	bool	m_Wait 				= false;
		//--移動制御--------------
		public	float	 	m_AddX			= 0.0f;			// X移動量
		public	float	 	m_AddY			= 0.0f;			// Y移動量
		public	float	 	m_AddZ			= 0.0f;			// Z移動量
		
		private	Transform	m_BulletTrans			;
		
		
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
			
			cChaseAttackInfo		wAtkInfo		= m_Object.AddComponent<cChaseAttackInfo>();
			wAtkInfo.m_Kind							= cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;	// 攻撃力
			// The B deceleration parameter is truncated to int when stored.
			wAtkInfo.m_SpeedDeceleration			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);	// 減速時間

			m_Object.transform.parent					= parent;
			m_X			= x;
			m_Y			= y;
			m_Z			= z;
			GetObjControl();

			m_State		= eAIState.AI_STATE_APPEAR;
			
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
			case eAIState.AI_STATE_APPEAR:	// 出現
				// Held with no countdown while m_Wait is true; setting it before the first update
				// makes the object wait.
				if(m_Wait) break;
				
				m_State		= eAIState.AI_STATE_ACCEL1;	// 移動
				avs			= LIFE_TIME;
				break;
			// 弾
			case eAIState.AI_STATE_ACCEL1:	// 移動
				// A 1.2-second life at 60 frames per second is about 72 updates. Destruction comes
				// on the first frame the countdown drops below zero.
				if(avs > 0.0f) {
					//------
					avs			-= delta;
					if(avs < 0.0f) {
						avs			= 0.0f;
						// After destruction the state becomes none, so later updates match no case
						// and do nothing.
						GameObject.Destroy(m_Object);
						m_Object		= null;
						m_ObjControl	= null;
						m_State			= eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
			
		}
	}
}
