/*
 * Shows a boss effect object that stays where it is placed. EntryDirect spawns it hidden, and
 * UpdateEnemy reveals it after a short delay. The object is then kept for up to 1000 seconds
 * before it is destroyed, unless KillSoon cuts that wait short. No attack data is attached, and
 * its position never changes after entry. The prefab is cached in a static field shared by every
 * instance.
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
	public class cChaseBullet0214 : cChaseEnemy
	{
#region constant
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";
#endregion

		//--定数---------------------------------------
		private const float		LIFE_SPAN						= 10.0f;	// 存在時間
															
		
		static	GameObject	m_Eff_00Org		= null;

		private static bool m_Loaded = false;
		public static void preload(){
			if(!m_Loaded){
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss010_Type001_Heli.prefab", typeof(GameObject)) as GameObject;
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
		public cChaseBullet0214( GameObject obj ) : base( obj ) {
			preload();
		}

		//=============================================================
		// デストラクタ
		//-------------------------------------------------------------
		~cChaseBullet0214(){
		}
		
		
		//--変数--------------------------------
		public	bool		m_Wait 			= false;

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
			// Stays hidden until the 0.05-second appear delay counted by avs has passed.
			MeshDisp(false);
			m_X			= x;
			m_Y			= y;
			m_Z			= z;
			GetObjControl();
			// Delay before the mesh is shown; UpdateEnemy counts this down first.
			avs			= 0.05f;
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
				if(avs > 0.0f) {
					avs			-= delta;
					if(avs < 0.0f) {
						// On the frame the delay drops below zero, the mesh is shown and the same
						// counter is reused as the lifetime.
						m_State		= eAIState.AI_STATE_ACCEL1;	// 減速
						MeshDisp(true);
						avs			= 1000.0f;
					}
				}
				break;
			// 弾
			case eAIState.AI_STATE_ACCEL1:	// 移動
				if(avs > 0.0f) {
					avs			-= delta;
					// Destroyed on the first frame the countdown drops below zero. The state then
					// becomes none, and later updates do nothing.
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
			// Leaves a countdown so small that the next update with a frame time above 0.001
			// seconds ends it. In the moving state this destroys the object. In the appear state
			// it only ends the hidden delay, after which the 1000-second lifetime starts.
			avs		= 0.001f;
		}

	}
}
