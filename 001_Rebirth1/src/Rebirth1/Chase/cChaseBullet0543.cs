// ChaseEnemyBullet
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//	------------------------------------------
	//	ボス 014 Type2 落石
	//	------------------------------------------
	public class cChaseBullet0543 : cChaseEnemy {
		private const float WALL_LIMIT = 2.7f;
		private const float DEFAULT_LIFE = 6.0f;
		private const float FALL_LIFE = 1.0f;
		private const float DOSIN_WAIT = 1.2f;	// 最大1.2秒 (f_shake=2 t=0.6)

		private static GameObject m_Eff_00Org = null;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/";
		
		private static bool m_Loaded = false;
		
		public float COLLISION_SCALE = 1.0f;
		public float COLLISION_RADIUS = 0.5f;
		/// <summary>
		/// Passed to the rock-fall effect as its shadow sizes, together with SHADOW_SIZE_B.
		/// </summary>
		public float SHADOW_SIZE_A = 0.1f;
		public float SHADOW_SIZE_B = 8.0f;

		/// <summary>
		/// Defaults to 1 so the 1/m_FallSpeed lifetime term stays finite until EntryDirect sets it.
		/// </summary>
		private float m_FallSpeed = 1.0f;

		public bool m_Wait;
		private float m_time1;
		
		private cBoss054Behaviour m_Beh;
		private GameObject m_AnimObj;
		
		private GameObject m_Bomb;
		
		/// <summary>
		/// Set once the rock has landed or KillSoon has settled the count, which stops both the
		/// bullet-count decrement and distance tracking.
		/// </summary>
		private bool m_FallDone;

		//	コンストラクタ
		public cChaseBullet0543(GameObject obj) : base(obj)
		{
			preload();	//	NGUIツールから呼ばれるのでここで preload する
		}
		
		public static void preload()
		{
			if (!m_Loaded) {
				m_Eff_00Org = cResources.Load(
					EFFPATH + "Eff_Boss014_Type002_rockFall_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{	//ロードの順番とLSのカウントに注意
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		//	デコンストラクタ
		~cChaseBullet0543()
		{
		}
		
		/// <summary>
		/// Returns null without spawning when the prefab is not loaded, so callers must check the
		/// result. startTime is used both as the effect's auto-start delay and as the APPEAR wait,
		/// so the falling sound plays when the effect starts. fallSpeed must be nonzero because its
		/// inverse drives both the playback speed and the extra lifetime.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, float fallSpeed, float startTime)
		{
			if (m_Eff_00Org == null) {
				return null;
			}
			
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl ();
			
			//	攻撃ステートを持たせておく（属性と攻撃力）
			cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NA;
			attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NA);
			//
			Eff_RockFall rockFall = m_Object.GetComponentInChildren<Eff_RockFall>();
			if (rockFall != null) {
				// For example, fallSpeed 2 sets m_playSpeed to 0.5 and later adds 0.5 s of life.
				rockFall.m_playSpeed = 1.0f / fallSpeed;
				rockFall.m_EffAutoStartTime = startTime;
				rockFall.m_shadowSizeA = SHADOW_SIZE_A;
				rockFall.m_shadowSizeB = SHADOW_SIZE_B;
			}
			
			cChaseCollision[] colis = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision c in colis) {
				if (c.gameObject.name == "bomb") {
					m_Bomb = c.gameObject;
					break;
				}
			}

			m_Beh = (cBoss054Behaviour)m_MakeMap.GetBossBehaviour();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			m_FallSpeed = fallSpeed;
			avs = startTime;
			
			// Counted here and lowered exactly once, either on landing or in KillSoon while still
			// in APPEAR.
			m_Beh.m_BulletNum++;
			
			m_FallDone = false;
			
			return m_Object;
		}
		
		/// <summary>
		/// APPEAR waits out startTime, then ACCEL1 runs for DEFAULT_LIFE + 1/fallSpeed seconds; for
		/// fallSpeed 0.5 that is 6 + 2 = 8 s. During ACCEL1 it detects landing and tracks the
		/// player's nearest approach.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;
			
			switch (m_State) {
				case eAIState.AI_STATE_APPEAR:
					// Using >= lets a startTime of 0 still pass through once, switching state on
					// the first frame.
					if (avs >= 0f) {
						avs -= dt;
						if (avs < 0f) {
							avs = DEFAULT_LIFE + (1.0f / m_FallSpeed);
							m_State = eAIState.AI_STATE_ACCEL1;
							m_Beh.PlayAudio(m_Beh.SE_FALL_ROCK, m_Object);
						}
					}
					break;

				case eAIState.AI_STATE_ACCEL1:
					if (avs > 0f) {
						avs -= dt;
						// 着弾チェック
						if (m_Bomb != null) {
							if (!m_FallDone) {
								// Landing is detected when the bomb child sits more than FALL_LIFE
								// below the root's y. The hit sound and the BossCamera value of
								// DOSIN_WAIT are then set once.
								if (m_Object.transform.position.y - FALL_LIFE > m_Bomb.transform.position.y) {
									// The bullet count drops on landing (or in KillSoon before the
									// fall), not on destroy, and m_FallDone keeps it to one decrement.
									m_Beh.m_BulletNum--;
									m_FallDone = true;
									m_Beh.PlayAudio(m_Beh.SE_HIT_ROCK, m_Object);
									m_MakeMap.BossCamera = DOSIN_WAIT;
								}
							}
						
							// 当たり判定
							if (!m_FallDone && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0f) {
								float dist = cChaseCollision.GetDistance(m_Bomb, m_MakeMap.GetPlayer().transform.position);
								if (m_Beh.DistanceMin > dist) {
									m_Beh.DistanceMin = dist;
								}
							}
							if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
								m_Beh.DistanceMin = 0f;
							}
						}
						
						// Teardown leaves m_BulletNum alone because landing or KillSoon has
						// already lowered it.
						if (avs < 0f) {
							avs = 0;
							Object.Destroy (m_Object);
						
							m_Object = null;
							m_ObjControl = null;
						
							m_State = eAIState.AI_STATE_NONE;
						}
					}
					break;
			}
		}
		
		//	消えるまで残り僅か
		public void KillSoon () {
			avs = 0.001f;
			if (m_State == eAIState.AI_STATE_APPEAR) {
				m_State = eAIState.AI_STATE_ACCEL1;
				m_Beh.m_BulletNum--;
				m_FallDone = true;
			}
		}
	}
}
