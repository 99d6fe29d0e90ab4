/*
 * Fires a near fire-wall effect that sweeps along the ground in a direction set by an angle and is
 * destroyed when it leaves the play area. EntryDirect instantiates the shared prefab loaded by
 * preload, tags it with attack info whose deceleration comes from the stage parameters, and stores
 * the angle turned by 180 degrees, in radians. On the first UpdateEnemy the speed vector is
 * rotated and scaled once. Later frames add it to the position until a bound is crossed.
 */
using UnityEngine;
using Rebirth1.Sys;

//--------------------
// 敵弾
//--------------------
namespace Rebirth1.Chase
{
	// 炎壁バレット
	public class cChaseBullet0073 : cChaseEnemy
	{
		const float			BULLET_SPEED = 6.0f;			// 移動速度
		const float			BULLET_SCALE_X = 1;				// スケール
		/// <summary>
		/// Z multiplier applied after rotation, so for the same speed, travel along z is five times
		/// faster than along x.
		/// </summary>
		const float			BULLET_SCALE_Z = 15.0f/3.0f;	// スケール
		const float			BULLET_SCALE_WAIT = 1.0f;		// スケール経過時間
		/// <summary>
		/// Floor for the height. The wall sinks at BULLET_SPEED per second until it rests here.
		/// </summary>
		const float			BULLET_Y = 0.5f;				// Yの最小値
		const float			WALL_LIMIT = 5.7f;				// ｘの限界
		const float			WALL_LIMIT_Z = -7.0f;			// ｚの限界

		static private GameObject	m_Eff_00Org = null;		// エネミー効果
		static private bool			m_Loaded = false;		// 事前ロード完了フラグ
		public bool					m_Wait;					// 移動待ちフラグ
		public float				m_AddX;					// 移動量
		public float				m_AddY;					// 移動量
		public float				m_AddZ;					// 移動量
		public float				m_Angle;				// 移動角度
		private Transform			m_BulletTrans;			// 弾のトランスフォーム
		private float				m_ScaleCount;			// デフォルトに戻すまでの時間
		
		// コンストラクタ
		public cChaseBullet0073( GameObject obj )
		:base( obj )
		{
			preload();
		}
		
		// 事前ロード
		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type001/";
		static public void preload()
		{
			if( !m_Loaded ) {
				m_Eff_00Org = cResources.Load(EFFPATH+"Eff_Boss004_Type001_NearFireWall_00.prefab",typeof(GameObject)) as GameObject;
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
		~cChaseBullet0073()
		{
		}

		// 配置
		// 引数：x---x座標
		//		 y---y座標
		//		 z---z座標
		// 返値：敵オブジェクト
		public GameObject EntryDirect( Transform parent, float x, float y, float z, float angle = 0 )
		{
			// ゲームオブジェクト生成
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation ) as GameObject;

			cChaseAttackInfo attackinfo = m_Object.AddComponent<cChaseAttackInfo> ();
			attackinfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			attackinfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam ( cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA );

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;
			// Adding 180 degrees makes an angle of 0 point toward negative z (see the worked case
			// in UpdateEnemy).
			m_Angle = (angle + 180)*Mathf.Deg2Rad;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			m_ScaleCount = BULLET_SCALE_WAIT;

			return m_Object;
		}

		// 各敵固有のアップデート処理
		public override void UpdateEnemy( float px, float pz )
		{
			float dt = Time.deltaTime;

			if( m_BulletTrans != null && m_ScaleCount > 0 ) {
				m_ScaleCount -= Time.deltaTime;
				if( m_ScaleCount < 0 ) {
					m_ScaleCount = 0;
				}
			}

			// エネミーAI
			switch( m_State ) {
				case eAIState.AI_STATE_APPEAR:			// 配置
					m_State = eAIState.AI_STATE_ACCEL1;
					m_AddX = 0;
					m_AddY = -BULLET_SPEED;
					m_AddZ = BULLET_SPEED;
					// Rotates the base vector (x 0, z BULLET_SPEED) by m_Angle, then scales each
					// axis. For angle 0, m_Angle is pi, so cos is -1 and sin is about 0. That
					// gives m_AddZ = 6 * -1 * 5 = -30 and m_AddX = 0, so the wall moves toward
					// negative z at 30 units per second. The APPEAR frame itself adds no movement.
					float co = Mathf.Cos( m_Angle );
					float si = Mathf.Sin( m_Angle );
					float wrkx = m_AddZ * co - m_AddX * si;
					float wrky = m_AddZ * si + m_AddX * co;
					m_AddZ = wrkx * BULLET_SCALE_Z;
					m_AddX = wrky * BULLET_SCALE_X;
					break;
				case eAIState.AI_STATE_ACCEL1:			// 進行
					m_X += m_AddX * dt;
					m_Y += m_AddY * dt;
					if( m_Y < BULLET_Y ) {
						m_Y = BULLET_Y;
					}
					m_Z += m_AddZ * dt;
					// Removal depends only on position: leaving |x| > 5.7 sideways or passing z =
					// -7. There is no time limit.
					if( m_X > WALL_LIMIT || m_X < -WALL_LIMIT || m_Z < WALL_LIMIT_Z) {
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
