/*
 * Spawns a falling-fang boss attack tagged as attack A at ground height and stores the given angle
 * in radians. The first UpdateEnemy call starts constant movement toward lower Z at BULLET_SPEED.
 * It also sets a lifetime long enough to travel 60 units plus half a second. After that the object
 * is destroyed. The prefab comes from a static template that preload loads once and unload clears.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	//////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////
	//
	//  キバ降らし
	//
	public class cChaseBullet0321 : cChaseEnemy
	{
		//==============================================
		//　変数
		//==============================================
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss006_Type003/";

		private const float BULLET_SCALE_WAIT = 1.0f;	// 拡大待ち
		/// <summary>
		/// Units per second toward lower Z; it also sets the lifetime.
		/// </summary>
		public float BULLET_SPEED = 0.8f;

		private static GameObject m_Eff_00Org = null;

		private static bool m_Loaded = false;

		public bool	m_Wait = false;

		public float m_AddX = 0;
		public float m_AddY = 0;
		public float m_AddZ = 0;

		/// <summary>
		/// Filled from EntryDirect's degree argument through Deg2Rad, so 90 becomes about 1.571.
		/// </summary>
		public float m_Angle = 0;	// ラジアン

		private Transform m_BulletTrans;

	//--------------------------------------------------------------
	//	コンストラクタ

		public cChaseBullet0321( GameObject obj ) : base( obj )
		{
			preload();
		}

	//--------------------------------------------------------------
	// 音・スプライトの読み込み

		public static void preload()
		{
			if (m_Loaded == false) {
				m_Eff_00Org = cResources.Load( EFFPATH+"Eff_Boss006_Type003_Attack_00.prefab", typeof( GameObject)) as GameObject;

				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;

			m_Loaded = false;
		}

	//--------------------------------------------------------------
	//	デストラクタ

		~cChaseBullet0321()
		{
		}

	//--------------------------------------------------------------
	//	ゲームオブジェクト生成

		public GameObject EntryDirect( Transform parent, float x, float y, float z,float angle=0)
		{
			// ゲームオブジェクト初期化
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			// 攻撃情報追加
			cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			// The deceleration stage parameter is truncated to int.
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);

			m_Object.transform.parent = parent;
			m_X = x;
			// The y argument is ignored; the fangs start at height 0.
			m_Y = 0;
			m_Z = z;
			m_Angle = angle * Mathf.Deg2Rad;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

	//**************************************************************
	//	更新
	//--
		public override void UpdateEnemy( float px, float pz)
		{
			float dtt = Time.deltaTime;

			switch( m_State) {
			case eAIState.AI_STATE_APPEAR:
				// APPEAR lasts exactly one update, which sets up the speed and the timer.
				m_State = eAIState.AI_STATE_ACCEL1;

				// Z軸方向速度を求める
				m_AddZ = -BULLET_SPEED;

				// With speed 0.8 this is 0.5 + 75 = 75.5 s, which is 60 units of travel plus half
				// a second.
				avs = 0.5f + 60.0f / BULLET_SPEED;
				break;

			case eAIState.AI_STATE_ACCEL1:
				// Z changes every frame at a constant rate until the object is removed.
				m_Z += m_AddZ * dtt;
				if ( avs > 0) {
					avs -= dtt;
					// Removal happens only when the timer goes below zero.
					if ( avs < 0) {
						avs = 0;
						UnityEngine.Object.Destroy( m_Object);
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
