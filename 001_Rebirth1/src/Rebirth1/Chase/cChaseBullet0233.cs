/*
 * Spawns a falling pillar effect as a boss attack and drives it toward lower Z each frame. It also
 * records the player's closest horizontal distance to the effect's "bomb" child in the boss
 * behaviour's m_DistanceMin. preload loads the prefab once into a static template that all
 * instances share, and the constructor calls it so EntryDirect has something to copy. EntryDirect
 * leaves the object in APPEAR. The first UpdateEnemy call moves it to ACCEL1 and starts the life
 * timer. Later calls move it and destroy it when the timer runs out or Z drops below LIMIT_OFS_Z.
 */
using UnityEngine;

using Rebirth1_Debug;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	//////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////
	//
	//  振り下ろしエフェクト
	//
	public class cChaseBullet0233 : cChaseEnemy
	{
		//==============================================
		//　変数
		//==============================================
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type003/";

		/// <summary>
		/// Seconds the pillar may live once moving; loaded into avs on the first update, not at
		/// EntryDirect.
		/// </summary>
		private const float LIFE_TIME = 7.0f;	// 生存時間
		/// <summary>
		/// When m_Z drops below this, the timer is zeroed so the object is destroyed in that same
		/// update, provided the frame time is positive.
		/// </summary>
		private const float LIMIT_OFS_Z = 10.0f;

		/// <summary>
		/// Template shared by every instance; stays null until preload runs.
		/// </summary>
		private static GameObject m_Eff_00Org = null;

		/// <summary>
		/// Keeps preload from loading again until unload resets it.
		/// </summary>
		private static bool m_Loaded = false;

		public bool	m_Wait = false;

		public float m_AddX = 0;
		public float m_AddY = 0;
		public float m_AddZ = 0;

		public float m_Angle = 0;

		/// <summary>
		/// Units per second taken off m_Z; at 60 fps that is 6 × 1/60 = 0.1 per frame.
		/// </summary>
		public float	BULLET_SPEED = 6.0f;

		private Transform m_BulletTrans;

	//--------------------------------------------------------------
	//	コンストラクタ

		public cChaseBullet0233( GameObject obj ) : base( obj )
		{
			preload();
		}

	//--------------------------------------------------------------
	// 音・スプライトの読み込み

		public static void preload()
		{
			if (m_Loaded == false) {
				m_Eff_00Org = cResources.Load( EFFPATH+"Eff_Boss004_Type003_ThunderPillar_00.prefab", typeof( GameObject)) as GameObject;

				m_Loaded = true;
			}
		}

		public static void unload()
		{
			// Clearing both the reference and the flag makes the next preload load the prefab
			// afresh; objects already instantiated are left alone.
			m_Eff_00Org = null;

			m_Loaded = false;
		}

	//--------------------------------------------------------------
	//	デストラクタ

		~cChaseBullet0233()
		{
		}

	//--------------------------------------------------------------
	//	ゲームオブジェクト生成

		public GameObject EntryDirect( Transform parent, float x, float y, float z)
		{
			// ゲームオブジェクト初期化
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			// 攻撃情報追加
			cChaseAttackInfo info = m_Object.AddComponent<cChaseAttackInfo>();
			// The deceleration stage parameter is cast to int, so any fraction is dropped.
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			// バレットの位置取り
			Transform[] trns = m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform t in trns)
			{
				// The first child named "bomb" becomes the emitter; while m_Emitter is null,
				// UpdateEnemy skips the distance step.
				if ( t.name == "bomb") {
					m_Emitter = t.gameObject;
					break;
				}
			}

			// エネミー情報初期化
			cChaseEnemyInfo info2 = m_Object.AddComponent<cChaseEnemyInfo>();
			// Back-reference so code holding only the GameObject can reach this enemy.
			info2.m_Enemy = this;

			// 当たり判定を機能させるための初期化
			avt = 100000000;
			// Only marks the start; the APPEAR case turns into ACCEL1 on the first update.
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
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;
				break;

			case eAIState.AI_STATE_ACCEL1:
				// Z moves every ACCEL1 frame, even after the timer has reached zero.
				m_Z -= BULLET_SPEED * dtt;
				if ( avs > 0) {
					// 落下ダメージ計算
					cBoss023Behaviour behaviour = (cBoss023Behaviour)m_MakeMap.GetBossBehaviour();
					// During camera movement or barrier wait, the minimum is forced to 0, which
					// also switches off the distance step below because it needs a value above 0.
					if ( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0) {
						// カメラ移動中・バリア中はダメージ計算なし
						if ( behaviour != null)
							behaviour.m_DistanceMin = 0;
					}
					// A positive m_DistanceMin acts as the switch for tracking, and this code only
					// ever lowers it.
					if ( m_Emitter != null && behaviour.m_DistanceMin > 0) {
						// プレイヤーとの最短距離を求める
						Vector3 vcp = m_MakeMap.GetPlayer().transform.position;
						// The player position is taken into the emitter's local space and y is
						// ignored, so the distance is horizontal in the emitter's plane; local (3,
						// 5, 4) gives 5.
						Vector3 vce = m_Emitter.transform.InverseTransformPoint( vcp);
						float dist = Mathf.Sqrt( vce.x*vce.x + vce.z*vce.z);
						if ( dist < behaviour.m_DistanceMin) {
							behaviour.m_DistanceMin = dist;
						}
					}
					if ( m_Z < LIMIT_OFS_Z) {
						avs = 0;
					}
					// Subtracting after a zeroing pushes avs below 0, so the destroy branch runs
					// at once.
					avs -= dtt;
					if ( avs < 0) {
						avs = 0;
						UnityEngine.Object.Destroy( m_Object);
						m_Object = null;
						m_ObjControl = null;
						// No case handles NONE, so later updates do nothing.
						m_State = eAIState.AI_STATE_NONE;
					}
				}
				break;
			}
		}
	}
}
