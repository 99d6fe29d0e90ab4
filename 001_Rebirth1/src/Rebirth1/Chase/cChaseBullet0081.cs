/*
 * Launches an ice wall that holds still briefly, then rushes toward negative z until it passes a
 * bound. preload fills the shared prefab once. EntryDirect returns null without creating anything
 * when the prefab is missing; otherwise it instantiates the prefab and arms a half-second wait.
 * UpdateEnemy runs each frame: it counts the wait down in the APPEAR state, switches to ACCEL1
 * with a fixed z speed, and then moves and destroys the object there.
 */
using UnityEngine;
using Rebirth1.Sys;

//--------------------
// 敵弾
//--------------------
namespace Rebirth1.Chase
{
	// 氷壁バレット
	public class cChaseBullet0081 : cChaseEnemy
	{
		/// <summary>
		/// Negative, so the wall travels toward negative z at 50 units per second.
		/// </summary>
		const float			BULLET_SPEED = -50.0f;		// 移動速度
		const float			WALL_LIMIT = 5.7f;			// ｘの限界
		const float			WALL_LIMIT_Z = -10.0f;		// ｚの限界
		const float			WAIT_TIME = 0.5f;			// 待ち時間

		static private GameObject	m_Eff_00Org = null;		// エネミー効果
		static private bool			m_Loaded = false;		// 事前ロード完了フラグ
		public bool					m_Wait;					// 移動待ちフラグ
		public float				m_AddX;					// 移動量
		public float				m_AddY;					// 移動量
		public float				m_AddZ;					// 移動量
		private float				m_WaitCount;			// 移動待ち
		private Transform			m_BulletTrans;			// 弾のトランスフォーム
		
		// コンストラクタ
		public cChaseBullet0081( GameObject obj )
		:base( obj )
		{
			preload();
		}
		
		// 事前ロード
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type002/";
		static public void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss004_Type002_IceWall_00.prefab",typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		// ロード解除
		new static public void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		// デストラクタ
		~cChaseBullet0081()
		{
		}

		// 配置
		// 引数：x---x座標
		//		 y---y座標
		//		 z---z座標
		// 返値：敵オブジェクト
		public override GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			if( m_Eff_00Org == null ) {
				return null;
			}

			// ゲームオブジェクト生成
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			m_WaitCount = WAIT_TIME;

			return m_Object;
		}

		// 各敵固有のアップデート処理
		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			// エネミーAI
			switch( m_State ) {
				case eAIState.AI_STATE_APPEAR:			// 配置
					if( m_WaitCount > 0 ) {
						m_WaitCount -= dt;
						// The move begins in the frame where the wait goes below zero. That frame
						// adds no movement yet.
						if( m_WaitCount < 0 ) {
							m_State = eAIState.AI_STATE_ACCEL1;
							m_AddX = 0;
							m_AddZ = BULLET_SPEED;
						}
					}
					break;
				case eAIState.AI_STATE_ACCEL1:			// 進行
					m_Z += m_AddZ * dt;
					// Starting from z = 20, the wall needs (20 + 10) / 50 = 0.6 seconds to pass
					// -10 and be destroyed. x and y never change.
					if( m_Z < WALL_LIMIT_Z) {
						GameObject.Destroy( m_Object );
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
					break;
			}
		}
	}
}
