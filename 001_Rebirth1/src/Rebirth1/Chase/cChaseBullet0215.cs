/*
 * Runs a two-stage rocket. The four-argument EntryDirect makes an empty placeholder, and
 * UpdateEnemy keeps it level with m_Target along Z while m_Wait is set. On release, the
 * placeholder is destroyed and the six-argument EntryDirect spawns the rocket effect from the
 * target's relative spot, aimed at (m_TargetX, height 0, BULLET_Z). The rocket reaches that point
 * in LIFE_SPAN1 seconds, then spawns a cChaseBullet0216 and plays an explosion sound on it. It is
 * destroyed once LIFE_SPAN2 seconds have passed since launch.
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
	public class cChaseBullet0215 : cChaseEnemy
	{
#region constant
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss010_Type001/";
#endregion

		//--定数---------------------------------------
		private const float	WALL_LIMIT		= 2.7f;		// 壁制限
		
		//--変数--------------------------------
		public	float			m_TargetX		= 0.0f;		// 目標のX座標
		/// <summary>
		/// Read every frame in the appear state, so it must be non-null before the first update
		/// after the placeholder entry.
		/// </summary>
		public	Transform	 	m_Target		= null;		// 目標のTransform
		
		public	float			TOP_Y			= 3.0f;		// 打ち上げる高さ
		/// <summary>
		/// Flight time to the target. The six-argument entry divides by it, so it must not be zero.
		/// </summary>
		public	float			LIFE_SPAN1		= 1.5f;		// 打ち上げ時間
		public	float			LIFE_SPAN2		= 2.0f;		// 弾発射時間
		/// <summary>
		/// Handed to the spawned cChaseBullet0216 before its entry, which copies it into that
		/// bullet's own Z speed.
		/// </summary>
		public	float			BULLET_SPEED	= 30f;		// 弾速
		public	float			BULLET_Z		= 40f;		// 弾発射位置Z
		
		static	GameObject	m_Eff_00Org		= null;

		private static bool m_Loaded = false;
		public static void preload(){
			if(!m_Loaded){
				m_Eff_00Org = Sys.cResources.Load(EFFPATH+"Eff_Boss010_Type001_Rocket_00.prefab", typeof(GameObject)) as GameObject;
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
		public cChaseBullet0215( GameObject obj ) : base( obj ) {
			preload();
		}

		//=============================================================
		// デストラクタ
		//-------------------------------------------------------------
		~cChaseBullet0215(){
		}
		
		
		//--変数--------------------------------
		public	bool		m_Wait 				= false;
		//--移動制御--------------
		public	float	 	m_AddX	;			// X移動量
		public	float	 	m_AddY	;			// Y移動量
		public	float	 	m_AddZ	;			// Z移動量
		
		private	float		m_Y0	;			// 開始地点Y
		/// <summary>
		/// Seconds since the rocket launched; the moving state compares it with both lifespans.
		/// </summary>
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
			//-----------
			m_Object = new GameObject();
			m_Object.transform.parent					= parent;
			m_Object.name				= "bullets0215";
			
			// The placeholder gets a child named control, created before GetObjControl is called.
			GameObject	wObj		= new GameObject();
			wObj.transform.parent						= m_Object.transform;
			wObj.name					= "control";
			
			m_X			= x;
			m_Y			= y;
			m_Z			= z;
			GetObjControl();
			
			m_State		= eAIState.AI_STATE_APPEAR;
			//-----------

			return	m_Object;

		}

		public GameObject EntryDirect(
			  Transform	parent		// 親
			, float x				// 位置
			, float y				// 位置
			, float z				// 位置
			, float tx				// 目標位置
			, float tz				// 目標位置
			)
		{
			// Replaces m_Object. When this is reached from the appear state, the placeholder has
			// already been destroyed.
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			cChaseAttackInfo		wAtkInfo		= m_Object.AddComponent<cChaseAttackInfo>();
			wAtkInfo.m_Kind							= cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;	// 攻撃力
			wAtkInfo.m_SpeedDeceleration			= (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);	// 減速時間

			m_Object.transform.parent					= parent;
			m_X			= x;
			m_Y			= y;
			m_Y0		= y;
			m_Z			= z;
			GetObjControl();
			
			// Here avs serves only as the flight time that the per-second steps are divided by.
			avs			= LIFE_SPAN1;	// SPAN秒
			
			// 移動量計算
			m_AddX		= (tx - m_X) / avs;
			// These per-second steps reach (tx, 0, tz) after LIFE_SPAN1 seconds. For example,
			// starting at x 1, z 10, y 3 and aiming at tx 3, tz 40 over 1.5 seconds gives steps of
			// about 1.33, 20 and -2.
			m_AddZ		= (tz - m_Z) / avs;
			m_AddY		= (0f - m_Y0) / avs;
            
			// 向き計算
			// X方向はLaneSize、Z方向は0.3fをかけて実際の距離に換算する
            float vecX = m_AddX * m_MakeMap.GetLaneSize();
            // Z steps are scaled by 0.3 and X steps by the lane size, so the angles are taken from
            // world-scale distances.
            float vecZ = m_AddZ * 0.3f;
			float rotY = Mathf.Atan2(vecZ, vecX) * Mathf.Rad2Deg;
			float xz = Mathf.Sqrt(vecX * vecX + vecZ * vecZ);
			// Pitch comes from the vertical step against the horizontal length, so a steeper drop
			// tilts the rocket further.
			float rotX = Mathf.Atan2(m_AddY, xz) * Mathf.Rad2Deg;
			m_ObjControl.transform.localRotation = Quaternion.Euler(new Vector3(rotX, rotY, 0f));

			m_time1	= 0f;
				
			// Starts moving on the next update without passing through the appear state.
			m_State		= eAIState.AI_STATE_ACCEL1;

			return	m_Object;

		}
		
		//=============================================================
		// 高さ取得
		//-------------------------------------------------------------
		private float	GetPosY( float rate ){
			// 線形にて求める
			return	Mathf.Lerp(m_Y0, 0.0f, Mathf.Clamp01( rate ) );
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
				//-------------------------------
				Vector3	targetOffset	= m_Object.transform.InverseTransformPoint(m_Target.transform.position);
				if(Mathf.Abs(targetOffset.z) > 0.01f)	{
					m_Z			+= (targetOffset.z / 0.3f);
				}
				//------------
				if(m_Wait) break;

				GameObject.Destroy(m_Object);
				m_Object		= null;
				
				// The X argument is the target's local X gap divided by the lane size, and Y is
				// its local Y gap. The rocket therefore launches from the target's position
				// relative to the placeholder, using the Z just updated.
				EntryDirect(m_MakeMap.gameObject.transform, targetOffset.x / m_MakeMap.GetLaneSize(), targetOffset.y, m_Z, m_TargetX, BULLET_Z);
				//-------------------------------
				break;
			
			case eAIState.AI_STATE_ACCEL1:	// 移動上昇
				// Time before this frame's step. It is kept so the arrival check fires only on the
				// one frame whose step crosses LIFE_SPAN1.
				float		work	= m_time1;	
				
				// m_time1 advances before the steps. X and Z move by their per-second steps, but Y
				// is set from GetPosY at m_time1 / LIFE_SPAN1. Because that ratio is clamped, Y
				// stays at 0 after arrival while X and Z keep moving until removal.
				m_time1		+= delta;
				
				//-----------
				// X軸
				//-----------
				m_X			+= (m_AddX * delta);
				
				
				//-----------
				// Y軸
				//-----------
				m_Y			= GetPosY(m_time1 / LIFE_SPAN1);
				
				//-----------
				// Z軸
				//-----------
				m_Z			+= (m_AddZ * delta);
				
				
				//-----------
				// 弾
				//-----------
				if( work < LIFE_SPAN1 && m_time1 >= LIFE_SPAN1 ) {
					// Spawned on the crossing frame at the rocket's current X, height 0 and
					// BULLET_Z.
					cChaseBullet0216	wCB		= new cChaseBullet0216(m_MakeMap.gameObject );
					if(wCB != null){
						wCB.BULLET_SPEED		= BULLET_SPEED;
						GameObject	bullet			= wCB.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0f, BULLET_Z);
	                	if( bullet != null ) {
	                    	m_MakeMap.AddBullets( wCB );
	                	
							// The explosion sound is played on the new bullet's object, not on the
							// rocket.
							cBoss021Behaviour	boss	= m_MakeMap.GetBossBehaviour() as cBoss021Behaviour;
							boss.PlayAudio(boss.SE_HELI_ROCKET_EXPLOSION, bullet );
	                	}
					}
				}
				
				// This check runs after the spawn, so the burst still spawns on the last frame
				// even if LIFE_SPAN2 is at or below LIFE_SPAN1. With the defaults, the rocket
				// lingers 0.5 seconds after arrival.
				if( m_time1 >= LIFE_SPAN2 ) {
					GameObject.Destroy(m_Object);
					m_Object		= null;
					m_ObjControl	= null;
					m_State			= eAIState.AI_STATE_NONE;
				}
				
				break;


			}
			
		}

	}
}
