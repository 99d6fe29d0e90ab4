/*
 * Runs a marker effect through a fast phase and a normal-speed phase, then removes it. It copies a
 * static prefab that preload loads once. EntryDirect finds the first child Animator and sets its
 * speed so that LIFE_TIME2 seconds of animation play within LIFE_TIME1. UpdateEnemy counts the
 * timer down, restores speed 1 for LIFE_TIME3 seconds, and then destroys the object. KillSoon lets
 * a caller cut the current phase short.
 */
using UnityEngine;

using Rebirth1_Debug;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	//////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////
	//
	//  ターゲットエフェクト
	//
	public class cChaseBullet0252 : cChaseEnemy
	{
		//==============================================
		//　変数
		//==============================================
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss013_Type001/";

		/// <summary>
		/// Timer for the accelerated first phase, in seconds.
		/// </summary>
		public float LIFE_TIME1 = 0.333333f;
		/// <summary>
		/// Animation length fitted into the first phase; the resulting speed is about 3.5.
		/// </summary>
		public float LIFE_TIME2 = 1.166666f;
		/// <summary>
		/// Duration of the closing phase at normal speed.
		/// </summary>
		public float LIFE_TIME3 = 0.166666f;

		private static GameObject m_Eff_Org = null;

		private static bool m_Loaded = false;

		public bool	m_Wait = false;

		/// <summary>
		/// Taken from the cMakeMap component on MapRoot during EntryDirect.
		/// </summary>
		private cMakeMap m_MakeMap;
		private Animator m_Anim;

	//--------------------------------------------------------------
	//	コンストラクタ

		public cChaseBullet0252( GameObject obj) : base( obj)
		{
			preload();
		}

	//--------------------------------------------------------------
	// 音・スプライトの読み込み

		public static void preload()
		{
			if (m_Loaded == false) {
				m_Eff_Org = cResources.Load( EFFPATH+"Eff_boss013_Type001_NearAttack1_AttackMark_00.prefab", typeof( GameObject)) as GameObject;

				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_Org = null;

			m_Loaded = false;
		}

	//--------------------------------------------------------------
	//	デストラクタ

		~cChaseBullet0252()
		{
		}

	//--------------------------------------------------------------
	//	ゲームオブジェクト生成

		public GameObject EntryDirect( Transform parent, float x, float y, float z)
		{
			// ゲームオブジェクト初期化
			m_Object = UnityEngine.Object.Instantiate( m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;

			m_Object.transform.parent = parent;

            GameObject mp = cMakeMap.MapRoot;
			m_MakeMap = mp.GetComponent<cMakeMap>();
			// An Animator must exist under the prefab, since EntryDirect sets its speed right
			// away.
			m_Anim = m_Object.GetComponentInChildren<Animator>();

			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			m_State = eAIState.AI_STATE_APPEAR;
			avs = LIFE_TIME1;
			// For example, 1.166666 / 0.333333 ≈ 3.5, so the clip runs 3.5 times faster until the
			// first phase ends.
			m_Anim.speed = LIFE_TIME2 / LIFE_TIME1;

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
				// Because the check is <= 0 after a guarded decrement, a timer at zero advances
				// immediately instead of waiting another frame.
				if ( avs > 0) {
					avs -= dtt;
				}
				if ( avs <= 0) {
					m_State = eAIState.AI_STATE_ACCEL1;
					// Normal playback resumes for the closing phase.
					m_Anim.speed = 1;
					avs = LIFE_TIME3;
				}
				break;

			case eAIState.AI_STATE_ACCEL1:
				if ( avs > 0) {
					avs -= dtt;
				}
				if ( avs <= 0) {
					// State NONE then leaves the switch with nothing to do on later calls.
					UnityEngine.Object.Destroy( m_Object);

					m_Object = null;
					m_ObjControl = null;

					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}

		public void KillSoon()
		{
			// Setting 0.001 ends the running phase on the next update with a frame time of at
			// least that; from APPEAR the object still lives through LIFE_TIME3.
			avs = 0.001f;
		}
	}
}
