/*
 * Spawns a whirlwind ring whose animations and particles run faster by the given factor, and which
 * lives DEFAULT_LIFE / speed seconds. While it lives, the player must not be jumping or invincible
 * and DistanceMin must be positive. Under those conditions it measures how far the player is from
 * the ring's tube, as |centre distance − ring radius|. In auto play and within a wider band, it
 * triggers a single automatic jump. Otherwise, within the tube radius, it spawns a separate hit
 * object on the player. It also lowers the shared DistanceMin, and a debug setting can draw the
 * torus.
 */
using UnityEngine;

using Rebirth1_Debug;
using Rebirth1.Sys;


namespace Rebirth1.Chase
{
	//////////////////////////////////////////////////////////////////////
	//////////////////////////////////////////////////////////////////////
	//
	//  下段攻撃
	//
	public class cChaseBullet0312 : cChaseEnemy
	{
		//==============================================
		//　変数
		//==============================================
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss004_Type004/";

		private static GameObject m_Eff_00Org = null;
		/// <summary>
		/// Separate hit prefab, instantiated under the player when the ring touches them.
		/// </summary>
		private static GameObject m_Bomb_Org = null;

		private static bool m_Loaded = false;

		/// <summary>
		/// Written to DistanceMin after the automatic jump; it stays above 0, so tracking stays
		/// enabled, but this instance stops lowering the value.
		/// </summary>
		private const float LARGE_NUM = 10000000;
		/// <summary>
		/// Multiplied by the "anim" object's X scale to give the ring radius; it is also the debug
		/// torus's main radius.
		/// </summary>
		public float COLLISION_SCALE = 1.0f;
		/// <summary>
		/// Tube radius: a ring distance below this counts as a hit.
		/// </summary>
		public float COLLISION_RADIUS = 0.5f;

		public bool	m_Wait = false;

		/// <summary>
		/// Once set, this instance triggers no further jump or hit and no longer updates
		/// DistanceMin.
		/// </summary>
		private	bool	m_SemiAuto = false;

		private const float WALL_LIMIT = 2.7f;

		/// <summary>
		/// Lifetime in seconds at speed 1; EntryDirect divides it by the speed factor.
		/// </summary>
		private const float DEFAULT_LIFE = 3.0f;	// 生存時間

		private float m_time1 = 0;

		private cBoss031Behaviour	m_Beh;
		private GameObject m_AnimObj;
		/// <summary>
		/// Extra margin beyond the tube radius that triggers the automatic jump: 0.5 + 1.5 = 2.0.
		/// </summary>
		private float SEMI_COLLISION_RADIUS = 1.5f;	// セミオート発動距離

	//--------------------------------------------------------------
	//	コンストラクタ

		public cChaseBullet0312( GameObject obj) : base( obj)
		{
			preload();
		}

	//--------------------------------------------------------------
	// 音・スプライトの読み込み

		public static void preload()
		{
			if (m_Loaded == false) {
				m_Eff_00Org = cResources.Load( EFFPATH+"Eff_Boss004_Type004_whirlwind_00.prefab", typeof( GameObject)) as GameObject;
				m_Bomb_Org = cResources.Load( EFFPATH+"Eff_Boss004_Type004_Bomb.prefab", typeof( GameObject)) as GameObject;

				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Bomb_Org = null;

			m_Loaded = false;
		}

	//--------------------------------------------------------------
	//	デストラクタ

		~cChaseBullet0312()
		{
		}

	//--------------------------------------------------------------
	//	ゲームオブジェクト生成

		public GameObject EntryDirect( Transform parent, float x, float y, float z, float speed)
		{
			// ゲームオブジェクト初期化
			m_Object = UnityEngine.Object.Instantiate( m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			GetObjControl();

			// 回転速度の調整
			Animation[] anims = m_Object.GetComponentsInChildren<Animation>();
			foreach( Animation anim in anims)
			{
				foreach( AnimationState state in anim)
				{
					if ( state.enabled == true ) {
						// Only enabled animation states are rescaled; for example, speed 2 plays
						// them twice as fast.
						state.speed = speed;
					}
				}
			}

			// パーティクル速度の調整
			ParticleSystem[] pss = m_Object.GetComponentsInChildren<ParticleSystem>();
			foreach( ParticleSystem ps in pss)
			{
				// Particles are scaled by the same factor so they stay in step with the spin.
				ps.playbackSpeed = speed;
			}

			// アニメーションオブジェクト取得
			Transform[] trns = m_Object.GetComponentsInChildren<Transform>();
			foreach( Transform t in trns)
			{
				// The scale of this "anim" child sets the ring size; if it is missing, both the
				// distance checks and the debug display are skipped.
				if ( t.name == "anim") {
					m_AnimObj = t.gameObject;
					break;
				}
			}

			// The cast requires a cBoss031Behaviour as the current boss behaviour.
			m_Beh = (cBoss031Behaviour)m_MakeMap.GetBossBehaviour();

			m_State = eAIState.AI_STATE_ACCEL1;
			// Example: speed 1.5 gives 2 s. With float division, speed 0 gives infinity and the
			// timer never runs out.
			avs = DEFAULT_LIFE / speed;	// 道に到達するまで待つ

			if ( m_AnimObj != null && cDebugSetting.showCollision) {
				mbChaseDispCollider c = m_AnimObj.AddComponent<mbChaseDispCollider>();
				c.m_Shape = mbChaseDispCollider.eShapeType.TORUS;
				c.m_Color = new Color( 1,0,0,0.3f);
				c.m_TorusCenter = Vector3.zero;
				c.m_TorusR1 = COLLISION_SCALE;
				c.m_TorusR2 = COLLISION_RADIUS;
			}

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
				if ( avs > 0) {
					avs -= dtt;

					// 落下ダメージ計算
					if ( m_AnimObj != null && m_MakeMap.IsJumping() == false && m_MakeMap.PlayerInvincible == false && m_Beh.DistanceMin > 0) {
						// プレイヤーとの最短距離を求める
						float lsz = m_MakeMap.GetLaneSize();
						float rat = 0.3f;	// 画面上手前と奥ではZスケールが違うので補正値
						float myp_x = m_X * lsz;
						float myp_z = m_Z * rat;
						float py = m_MakeMap.GetPlayerX() * lsz;
						float yp_z = m_MakeMap.GetPlayerY();
						float yp_z2 = m_MakeMap.GetPlayerZ() * rat;
						Vector3 vcp = new Vector3( py - myp_x, yp_z - m_Y, yp_z2 - myp_z);
						// Example: X scale 2 gives ring radius 2; a centre distance of 2.3 yields
						// 0.3, which is inside the 0.5 tube.
						float cs = m_AnimObj.transform.localScale.x * COLLISION_SCALE;
						float distance = Mathf.Abs( vcp.magnitude - cs);
						if ( m_SemiAuto == false) {
							// The wider jump band is tested first, so when auto play is on and the
							// player can act, the jump fires before a hit is ever checked.
							if ( distance < COLLISION_RADIUS + SEMI_COLLISION_RADIUS && cChasePlayer.ParalyzeCount == 0 && cMakeMap.PlayerNoOp() == false && m_MakeMap.ChasePlayer.DamageWaitCount == 0 && cMakeMap.m_IsAutoPlay == true) {
								// セミオート発動
								m_MakeMap.InputJump = true;
								m_Beh.DistanceMin = LARGE_NUM;
								m_SemiAuto = true;
							}
							else if ( distance < COLLISION_RADIUS) {
								// ジャンプが間に合わず、当たる場合
								// ウズの中に出すとジャンプ性能の違いで当たり判定出ない可能性高いので、独立で出す
								Transform t = m_MakeMap.GetPlayer().transform;
								GameObject go = UnityEngine.Object.Instantiate( m_Bomb_Org, t.position, t.rotation) as GameObject;
								go.transform.parent = t;
								cChaseAttackInfo info = go.AddComponent<cChaseAttackInfo>();
								info.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NB;
								info.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NB);
								// Zeroing stops later measurements here and in other code that
								// requires DistanceMin > 0, until something raises it again.
								m_Beh.DistanceMin = 0;
							}
						}
						// Keeps the smallest ring distance seen, except after the automatic jump.
						if ( m_Beh.DistanceMin > distance && m_SemiAuto == false) {
							m_Beh.DistanceMin = distance;
						}
					}
					// Destruction waits for the timer to drop below 0.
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

		public void KillSoon()
		{
			// A timer of 0.001 makes the whirlwind disappear on the next update whose frame time
			// reaches that amount.
			avs = 0.001f;
		}
	}
}
