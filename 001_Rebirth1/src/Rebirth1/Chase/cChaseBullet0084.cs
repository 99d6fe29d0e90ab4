/*
 * Shows a stationary enemy-ball effect for LIFE_TIME seconds and then removes it. preload caches
 * the prefab in static fields once, and unload clears them so a later preload loads again.
 * EntryDirect instantiates the prefab under the parent and sets APPEAR. The first UpdateEnemy
 * starts the countdown in avs. Later calls subtract frame time and destroy the object once the
 * countdown goes below zero. m_X, m_Y and m_Z are set once and never changed here.
 */
using UnityEngine;
using Rebirth1.Sys;

//--------------------
// 敵弾
//--------------------
namespace Rebirth1.Chase
{
	// バレット
	public class cChaseBullet0084 : cChaseEnemy
	{
		const float			LIFE_TIME = 7.0f;			// 寿命

		static private GameObject m_Eff_00Org = null;	// 効果
		static private bool			m_Loaded = false;	// 事前ロード完了フラグ
		public bool					m_Wait;				// 移動待ちフラグ
		public float				m_AddX;				// 移動量
		public float				m_AddY;				// 移動量
		public float				m_AddZ;				// 移動量
		public float				m_Angle;			// 移動角度
		private Transform			m_BulletTrans;		// 弾のトランスフォーム
		
		// コンストラクタ
		public cChaseBullet0084( GameObject obj )
		:base( obj )
		{
			preload();
		}
		
		// 事前ロード
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type002/";
		static public void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss004_Type002_NearEnemyBall_01.prefab",typeof(GameObject)) as GameObject;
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
		~cChaseBullet0084()
		{
		}

		// 配置
		// 引数：x---x座標
		//		 y---y座標
		//		 z---z座標
		// 返値：敵オブジェクト
		public GameObject EntryDirect( Transform parent, float x, float y, float z )
		{
			// ゲームオブジェクト生成
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		// 各敵固有のアップデート処理
		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			// エネミーAI
			switch( m_State ) {
				case eAIState.AI_STATE_APPEAR:			// 配置
					m_State = eAIState.AI_STATE_ACCEL1;
					avs = LIFE_TIME;
					break;
				case eAIState.AI_STATE_ACCEL1:			// 進行
					// Once the countdown is used up and state is NONE, nothing further happens.
					// The object lives about 7 seconds plus the first frame.
					if( avs > 0 ) {
						avs -= dt;
						if( avs < 0 ) {
							avs = 0;	

							GameObject.Destroy( m_Object );
							m_Object = null;
							m_ObjControl = null;
							m_State = eAIState.AI_STATE_NONE;
						}
					}
					break;
			}
		}
	}
}
