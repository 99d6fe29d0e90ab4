/*
 * Spawns a tornado boss attack that starts moving toward lower Z at once and loops a sound through
 * the boss behaviour. Its life is the time it takes to reach Z = 0 at BULLET_SPEED. While it
 * lives, each update lowers the boss behaviour's shared DistanceMin to the player's scaled
 * distance to the tornado. This happens only when the "bomb" collider is enabled and the player is
 * not invincible. Camera or barrier counts force DistanceMin to 0. When the timer runs out, the
 * sound stops and the object is destroyed.
 */
using UnityEngine;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	/////////////////////////////////////////////////////////////////////
	/////////////////////////////////////////////////////////////////////
	//
	//  モミジの葉攻撃
	//
	public class cChaseBullet0311 : cChaseEnemy
	{
		//==============================================
		//　変数
		//==============================================
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type004/";

		private static GameObject m_Eff_00Org;

		private static bool m_Loaded = false;

		public bool	m_Wait = false;

		public float m_AddX = 0;
		public float m_AddZ = 0;

		public float	BULLET_SPEED = 5.0f;

		/// <summary>
		/// Set from the first cChaseCollision child named "bomb"; when none is found, distance
		/// tracking is skipped.
		/// </summary>
		private GameObject	m_Bomb;		// 当たり判定
		/// <summary>
		/// Boss behaviour shared with other attacks; it owns the loop sound and DistanceMin.
		/// </summary>
		private cBoss031Behaviour	m_Beh;

	//--------------------------------------------------------------
	//	コンストラクタ

		public cChaseBullet0311( GameObject obj) : base( obj)
		{
			preload();
		}

	//--------------------------------------------------------------
	// 音・スプライトの読み込み

		public static void preload()
		{
			if (m_Loaded == false) {
				m_Eff_00Org = cResources.Load( EFFPATH+"Eff_Boss004_Type004_Tornado_00.prefab", typeof( GameObject)) as GameObject;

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

		~cChaseBullet0311()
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
			info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
			info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

			m_Object.transform.parent = parent;

			// コライダの位置取り
			cChaseCollision[] cols = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach( cChaseCollision c in cols)
			{
				// Only objects that carry a cChaseCollision are searched.
				if ( c.gameObject.name == "bomb") {
					m_Bomb = c.gameObject;
					break;
				}
			}

			m_X = x;
			// The y argument is not applied; the tornado starts at height 0.
			m_Y = 0;
			m_Z = z;

			GetObjControl();

			// There is no APPEAR step; movement begins on the first update.
			m_State = eAIState.AI_STATE_ACCEL1;

			// The cast requires the current boss behaviour to be a cBoss031Behaviour; any other
			// type throws InvalidCastException.
			m_Beh = (cBoss031Behaviour)m_MakeMap.GetBossBehaviour();

			// 効果音
			m_Beh.PlayAudio( m_Beh.SE_TORNADE_LOOP, m_Object);

			m_AddZ = -BULLET_SPEED;
			// Example: z 20 at speed 5 gives 4 s, the time for m_Z to fall to 0.
			avs = m_Z / BULLET_SPEED;	// 道に到達するまで待つ

			return m_Object;
		}

	//**************************************************************
	//	更新
	//--
		public override void UpdateEnemy( float px, float pz)
		{
			float dtt = Time.deltaTime;

			switch( m_State) {
			case eAIState.AI_STATE_ACCEL1:
				// Position keeps updating even after the timer has stopped.
				m_Z += m_AddZ * dtt;
				if ( avs > 0) {
					avs -= dtt;

					// 落下ダメージ計算
					if ( m_Bomb != null && m_MakeMap.PlayerInvincible == false && m_Beh.DistanceMin > 0) {
						Collider col = m_Bomb.GetComponent<Collider>();
						if ( col.enabled == true) {
							// プレイヤーとの最短距離を求める
							float lsz = m_MakeMap.GetLaneSize();
							float rat = 0.3f;	// 画面上手前と奥ではZスケールが違うので補正値
							// X is in lanes and is turned into world units by the lane size, Z is
							// shrunk by rat, and Y is used as is. Example: m_X 1, player X 0, lane
							// size 2 gives dx −2; m_Z 10 and player Z 0 give dz −3; with dy 0 the
							// distance is about 3.61.
							float myp_x = m_X * lsz;
							float myp_z = m_Z * rat;
							float py = m_MakeMap.GetPlayerX() * lsz;
							float yp_z = m_MakeMap.GetPlayerY();
							float yp_z2 = m_MakeMap.GetPlayerZ() * rat;
							Vector3 vcp = new Vector3( py - myp_x, yp_z - m_Y, yp_z2 - myp_z);
							float distance = vcp.magnitude;
							if ( m_Beh.DistanceMin > distance) {
								m_Beh.DistanceMin = distance;
							}
						}
					}
					// Because this runs after the measurement, a frame during camera movement or
					// barrier wait ends with the minimum at 0.
					if ( m_MakeMap.DamageCameraCount > 0 || m_MakeMap.BarrierWaitCount > 0) {
						// カメラ移動中・バリア中はダメージ計算なし
						m_Beh.DistanceMin = 0;
					}

					// The sound is stopped before the object is destroyed, because the loop was
					// started on that object in EntryDirect.
					if ( avs < 0) {
						m_Beh.StopAudio( m_Beh.SE_TORNADE_LOOP);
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
