/*
 * Holds a boss attack effect in place until it is released, then slides it along -Z for five
 * seconds and destroys it. EntryDirect spawns the cached prefab with A-kind attack data and leaves
 * it in the appear state. There, UpdateEnemy waits for as long as m_Wait is true. BULLET_SPEED is
 * read at release time, so it may still be changed while the effect is held.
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
	public class cChaseBullet0220 : cChaseEnemy
	{
#region constant
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss011_Type001/";
#endregion

		//--定数---------------------------------------
		private const float		LIFE_TIME			= 5.0f;		// 生存時間

		//--変数--------------------------------
		public	float		BULLET_SPEED	= 0.8f;			// 弾速
		/// <summary>
		/// Shared by all instances; preload sets it and unload clears it.
		/// </summary>
		static	GameObject	m_Eff_00Org		= null;

		private static bool m_Loaded = false;
		public static void preload(){
			if(!m_Loaded){
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss011_Type001_FarAttack1_CrackFire_00.prefab", typeof(GameObject)) as GameObject;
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
		public cChaseBullet0220( GameObject obj ) : base( obj ) {
			preload();
		}
		//=============================================================
		// デストラクタ
		//-------------------------------------------------------------
		~cChaseBullet0220(){
		}
		
		//--変数--------------------------------
		public	bool	m_Wait 				= false;
		//--移動制御--------------
		public	float	 	m_AddX	= 0;			// X移動量
		public	float	 	m_AddY	= 0;			// Y移動量
		public	float	 	m_AddZ	= 0;			// Z移動量
		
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
			wAtkInfo.m_Kind							= cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;	// 攻撃力
			// The A deceleration parameter is truncated to int when stored.
			wAtkInfo.m_SpeedDeceleration			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);	// 減速時間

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
				// Held here with no movement and no countdown while m_Wait stays true. Setting it
				// before the first update makes the object wait.
				if(m_Wait) break;
				
				m_State		= eAIState.AI_STATE_ACCEL1;	// 移動
				// Negated so the Z step below moves toward smaller Z. At 0.8 per second over 5
				// seconds, that is 4 Z units.
				m_AddZ		= -BULLET_SPEED;
				
				avs			= LIFE_TIME;
				break;
			// 弾
			case eAIState.AI_STATE_ACCEL1:	// 移動
				// The step comes before the countdown check, so the object also moves on the frame
				// it is destroyed.
				m_Z			+= m_AddZ * delta;
				if(avs > 0.0f) {
					//------
					avs			-= delta;
					if(avs < 0.0f) {
						// Destroyed once the countdown drops below zero; the state becomes none
						// and later updates do nothing.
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

	}
}
