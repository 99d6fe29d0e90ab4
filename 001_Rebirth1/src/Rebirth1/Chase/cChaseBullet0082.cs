/*
 * Throws an ice ball in an arc from a start point to a target on the ground, where it spawns a
 * cChaseBullet0083 ice pillar. EntryDirect fits a parabola through the start height with a peak of
 * TOP_Y. It also sets horizontal speeds that reach (tx, tz) in LIFE_SPAN1 seconds, then goes
 * straight to ACCEL1 with no APPEAR step. Each UpdateEnemy advances time, position and height.
 * Crossing LIFE_SPAN1 spawns the pillar and removes the shadow, and reaching LIFE_SPAN2 destroys
 * the ball.
 */
using UnityEngine;
using Rebirth1.Sys;

//--------------------
// 敵弾
//--------------------
namespace Rebirth1.Chase
{
	public class cChaseBullet0082 : cChaseEnemy
	{
		public float 				TOP_Y = 6.0f;					// 開始時の高さ（これが軌道の最高値になる。）
		public	float				PILLAR_Y = 0.1f;				// 着弾時に柱が上がる高さ
		public	float				LIFE_SPAN1 = 1.5f;				// 最初の移動時間
		public	float				LIFE_SPAN2 = 1.6f;				// 次の移動時間
		public	float				BULLET_SPEED = 6.0f;			// 移動速度

		static private GameObject	m_Eff_00Org = null;		// エネミー効果
		static private bool			m_Loaded = false;		// 事前ロード完了フラグ
		public bool					m_Wait;					// 移動待ちフラグ
		public float				m_AddX;					// 移動量
		public float				m_AddY;					// 移動量
		public float				m_AddZ;					// 移動量
		public float				m_Angle;				// 移動角度
		private Transform			m_BulletTrans;			// 弾のトランスフォーム
		private float				m_ScaleCount;

		/// <summary>
		/// Parabola coefficients. Height is m_pA*(r+m_pK)^2 + TOP_Y, where r is elapsed time over
		/// LIFE_SPAN2, so the peak falls at r = -m_pK.
		/// </summary>
		float						m_pA;
		float						m_pK;
		float						m_time1;
		
		
		// コンストラクタ
		public cChaseBullet0082( GameObject obj )
		:base( obj )
		{
			preload();
		}
		
		// 事前ロード
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type002/";
		static public void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss004_Type002_NearEnemyBall_00.prefab",typeof(GameObject)) as GameObject;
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
		~cChaseBullet0082()
		{
		}

		// 配置
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float tx, float tz )
		{
			// ゲームオブジェクト生成
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;
			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			GetObjControl();

			// Solves y*k^2 + 2(y-TOP_Y)*k + (y-TOP_Y) = 0, which is the condition for the curve to
			// give height y at r = 0 and height 0 at r = 1. For y = 2 and TOP_Y = 6 the roots are
			// 4.449 and -0.449. So m_pK = -0.449 and m_pA = -4/0.2016 ≈ -19.8, with the peak at r
			// ≈ 0.449.
			float a = y;
			float b = 2*(y-TOP_Y);
			float c = y - TOP_Y;
			float d = b*b - 4*a*c;
			float f = d > 0 ? Mathf.Sqrt( d ) : 0;
			float l1 = ( -b + f ) / ( 2*a );
			float l2 = ( -b - f ) / ( 2*a );
			m_pK = ( l2 <= 0 && l2 >= -1 ) ? l2 : l1;	// ２つの解の内、-1<=x<=0 を満たす方のｘを使う。
			m_pA = (y - TOP_Y) / ( m_pK * m_pK );

			avs = LIFE_SPAN1;
			// Horizontal speed is set by LIFE_SPAN1 while height is timed by LIFE_SPAN2. So at 1.5
			// s the ball is over the target but still above the ground: about 1.28 in the example
			// above.
			m_AddX = ( tx-m_X ) / avs;
			m_AddZ = ( tz-m_Z ) / avs;
			m_State = eAIState.AI_STATE_ACCEL1;							// 移動開始
			m_time1 = 0;

			return m_Object;
		}
		
		float GetPosY( float rate )
		{
			return m_pA*(rate+m_pK)*(rate+m_pK) + TOP_Y;
		}
		
		// 各敵固有のアップデート処理
		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			// エネミーAI
			switch( m_State ) {
				case eAIState.AI_STATE_ACCEL1:			// 進行
					{
						float tt = m_time1;
						m_time1 += dt;
						m_X += m_AddX * dt;
						m_Y = GetPosY( m_time1/LIFE_SPAN2 );	// 簡易な二次関数で表す。
						m_Z += m_AddZ * dt;
						// True in exactly one frame, the first whose time reaches LIFE_SPAN1, so
						// each ball spawns only one pillar.
						if( tt < LIFE_SPAN1 && m_time1 >= LIFE_SPAN1 ) {
							// 弾を撃つ。
							cChaseBullet0083	newEnemyCls;
							GameObject			newEnemyObj;
							newEnemyCls = new cChaseBullet0083( m_MakeMap.gameObject );
							if( newEnemyCls != null ) {
								newEnemyCls.BULLET_SPEED = BULLET_SPEED;
								// The pillar takes this ball's BULLET_SPEED and starts at PILLAR_Y
								// at the ball's current x and z. It is registered only when its
								// EntryDirect returns an object.
								newEnemyObj = newEnemyCls.EntryDirect( m_MakeMap.gameObject.transform, m_X, PILLAR_Y , m_Z );
								if( newEnemyObj != null ) {
									m_MakeMap.AddChaseEnemies( newEnemyCls );
								}
							}
							// 影も消す。
							GameObject.Destroy( m_ShadowObj );
							m_ShadowObj = null;
						}
						if( m_time1 >= LIFE_SPAN2 ) {
							// おわり。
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
