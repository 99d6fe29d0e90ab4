/*
 * Keeps a hovering effect attached to m_Target. EntryDirect spawns the cached prefab at the given
 * position. Each frame, UpdateEnemy shifts the stored X and Z by the target's offset from the
 * object. The object is destroyed after 1000 seconds, or soon after KillSoon. Without a target it
 * stays where it is until the countdown ends, and no attack data is attached to it.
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
	public class cChaseBullet0217 : cChaseEnemy
	{
#region constant
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";
#endregion

		//--定数---------------------------------------
		private const float	WALL_LIMIT		= 2.7f;		// 壁制限
		
		//--変数--------------------------------
		public	float		m_TargetX		= 0.0f;		// 目標のX座標
		/// <summary>
		/// Optional; when it is null, the update skips the follow step.
		/// </summary>
		public	Transform	m_Target		= null;		// 目標のTransform
		
		public	float		TOP_Y			= 3.0f;		// 打ち上げる高さ
		public	float		LIFE_SPAN1		= 1.5f;		// 打ち上げ時間
		public	float		LIFE_SPAN2		= 2.0f;		// 弾発射時間
		public	float		BULLET_SPEED	= 30f;		// 弾速
		public	float		BULLET_Z		= 40f;		// 弾発射位置Z
		/// <summary>
		/// Shared by all instances; preload sets it and unload clears it.
		/// </summary>
		static	GameObject	m_Eff_00Org		= null;

		private static bool m_Loaded = false;
		public static void preload(){
			if(!m_Loaded){
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss010_Type001_Hovering_00.prefab", typeof(GameObject)) as GameObject;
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
		public cChaseBullet0217( GameObject obj ) : base( obj ) {
			preload();
		}
		//=============================================================
		// デストラクタ
		//-------------------------------------------------------------
		~cChaseBullet0217(){
		}
		
		
		//--変数--------------------------------
		public	bool		m_Wait 				= false;
		//--移動制御--------------
		public	float	 	m_AddX	;			// X移動量
		public	float	 	m_AddY	;			// Y移動量
		public	float	 	m_AddZ	;			// Z移動量
		
		private	float		m_pA	;			// パラメータA
		private	float		m_pK	;			// パラメータK
		private	float		m_time1;			// 時間
		
		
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
				m_State		= eAIState.AI_STATE_ACCEL1;	// 減速
				// The appear state only arms a 1000-second countdown; following starts on the next
				// update.
				avs			= 1000.0f;
				break;
			// 弾
			case eAIState.AI_STATE_ACCEL1:	// 移動
				if( m_Target != null ){
					//-------------------------------
					Vector3	targetOffset	= m_Object.transform.InverseTransformPoint(m_Target.transform.position);
					if(Mathf.Abs(targetOffset.z) > 0.01f)	{
						// The Z gap is converted into stored Z units by dividing by 0.3, so a
						// local gap of 0.6 adds 2.
						m_Z			+= (targetOffset.z / 0.3f);
					}
					if(Mathf.Abs(targetOffset.x) > 0.01f)	{
						// The X gap is divided by the lane size, so with a lane size of 2 a gap of
						// 1 adds 0.5. On either axis, gaps of 0.01 or less cause no change.
						m_X			+= (targetOffset.x / m_MakeMap.GetLaneSize());
					}
					//-------------------------------
				}
				if(avs > 0.0f) {
					//------
					avs			-= delta;
					// Destroyed once the countdown drops below zero, whether it ran down naturally
					// or was shortened by KillSoon.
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
			// The next update with a frame time above 0.001 seconds destroys the object. If this
			// is called before the first update, the appear state overwrites it with 1000.
			avs		= 0.001f;
		}

	}
}
