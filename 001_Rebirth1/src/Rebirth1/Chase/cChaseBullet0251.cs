/*
 * Spawns a ground-level shock wave tagged as boss attack A and holds it in APPEAR while m_Wait is
 * true. On the first update with m_Wait false, it sets a Z velocity from the passed pz so the wave
 * covers the gap in 1 / BULLET_SPEED seconds. After that it keeps moving at that velocity for 0.5
 * + 1 / BULLET_SPEED seconds and is then destroyed. The prefab is loaded once into a static
 * template through preload, which the constructor calls.
 */
using UnityEngine;

using Rebirth1_Debug;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	//////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////
	//
	//  震動波
	//
	public class cChaseBullet0251 : cChaseEnemy
	{
		//==============================================
		//　変数
		//==============================================
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type001/";

		private const float BULLET_SCALE_WAIT = 1.0f;	// 拡大待ち

		private static GameObject m_Eff_00Org = null;

		private static bool m_Loaded = false;

		public bool	m_Wait = false;

		/// <summary>
		/// Z velocity in units per second, fixed once when leaving APPEAR.
		/// </summary>
		public float m_AddZ = 0;

		/// <summary>
		/// Acts both as the velocity factor for the gap and as the divisor for the lifetime.
		/// </summary>
		public float	BULLET_SPEED = 5.0f;

		private Transform m_BulletTrans;

	//--------------------------------------------------------------
	//	コンストラクタ

		public cChaseBullet0251( GameObject obj ) : base( obj )
		{
			preload();
		}

	//--------------------------------------------------------------
	// 音・スプライトの読み込み

		public static void preload()
		{
			if (m_Loaded == false) {
				m_Eff_00Org = cResources.Load( EFFPATH+"Eff_Boss013_Type001_FarAttack2_00.prefab", typeof( GameObject)) as GameObject;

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

		~cChaseBullet0251()
		{
		}

	//--------------------------------------------------------------
	//	ゲームオブジェクト生成

		public GameObject EntryDirect( Transform parent, float x, float y, float z, float angle=0)
		{
			// ゲームオブジェクト初期化
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			// 攻撃情報追加
			cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);

			m_Object.transform.parent = parent;
			m_X = x;
			// The y argument is not applied; the wave sits at height 0.
			m_Y = 0;
			m_Z = z;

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
				// The object stays in APPEAR while the caller keeps m_Wait set; pz is read only on
				// the update that releases it.
				if (m_Wait == true) {
					break;
				}
				m_State = eAIState.AI_STATE_ACCEL1;

				// Z軸方向速度を求める
				m_AddZ = (pz - m_Z) * BULLET_SPEED;

				// With speed 5 this is 0.7 s: 0.2 s to reach pz plus 0.5 s beyond it, still at the
				// same velocity.
				avs = 0.5f + 1.0f / BULLET_SPEED;
				break;

			case eAIState.AI_STATE_ACCEL1:
				// Movement does not stop at pz; it continues until the object is destroyed.
				m_Z += m_AddZ * dtt;
				if ( avs > 0) {
					avs -= dtt;
					// Destruction happens only once the timer goes below zero.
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
