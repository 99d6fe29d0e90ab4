// ChaseEnemyBullet
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//	------------------------------------------
	//	ボス 014 Type2 吹き飛ばし
	//	------------------------------------------
	public class cChaseBullet0542 : cChaseEnemy {
		/// <summary>
		/// Breath prefab template shared by all instances; it is loaded once by preload and cleared
		/// by unload.
		/// </summary>
		private static GameObject m_Eff_00Org = null;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/";
		
		private static bool m_Loaded = false;
		
		/// <summary>
		/// Sideways drift in m_X units per second during APPEAR, applied unclamped; with the
		/// defaults the bullet moves 5 × 5 = 25 units before the timer ends.
		/// </summary>
		public float BULLET_MOVE_X_SPEED = 5.0f;
		public float BULLET_MOVE_X_TIME = 5.0f;
		/// <summary>
		/// Sideways drift during ACCEL2, clamped to ±WALL_LIMIT; at the default 0 the blast keeps
		/// its X.
		/// </summary>
		public float BULLET_MOVE_X_SPEED1 = 0f;
		/// <summary>
		/// A negative value skips the ACCEL1 wait and goes straight from APPEAR to ACCEL2.
		/// </summary>
		public float BULLET_WAIT_TIME = 5.0f;
		public float BULLET_SPEED = 5.0f;
		public float WALL_LIMIT = 2.7f;
		
		public bool m_Wait;
		public float m_AddX;
		public float m_AddZ;
		
		private GameObject m_Bomb;
		private cBoss054Behaviour m_Beh;

		//	コンストラクタ
		public cChaseBullet0542(GameObject obj) : base(obj)
		{
			preload();	//	NGUIツールから呼ばれるのでここで preload する
		}
		
		public static void preload()
		{
			if (!m_Loaded) {
				m_Eff_00Org = cResources.Load(
					EFFPATH + "Eff_Boss014_Type002_Breath_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{	//ロードの順番とLSのカウントに注意
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		//	デコンストラクタ
		~cChaseBullet0542()
		{
		}
		
		/// <summary>
		/// Clones the breath prefab, tags it with the non-elemental boss attack and its
		/// deceleration, finds the child named "bomb" for distance checks, and starts APPEAR with
		/// BULLET_MOVE_X_TIME on the clock. It also raises the boss's bullet count, which
		/// UpdateEnemy lowers again when ACCEL2 expires.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;

			//	攻撃ステートを持たせておく（属性と攻撃力）
			cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_NC;
			// The stage parameter is cast to int, so any fraction is dropped.
			attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_NC);
			//
			cChaseCollision[] colis = m_Object.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision c in colis) {
				if (c.gameObject.name == "bomb") {
					m_Bomb = c.gameObject;
					break;
				}
			}
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl ();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			m_Beh = (cBoss054Behaviour)m_MakeMap.GetBossBehaviour();

			avs = BULLET_MOVE_X_TIME;
			
			m_Beh.m_BulletNum++;
			return m_Object;
		}
		
		/// <summary>
		/// Runs three phases. APPEAR drifts sideways for BULLET_MOVE_X_TIME, ACCEL1 optionally
		/// waits BULLET_WAIT_TIME, and ACCEL2 travels toward negative Z at BULLET_SPEED until its
		/// lifetime runs out.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;
			
			switch (m_State) {
			case eAIState.AI_STATE_APPEAR:
				m_X += BULLET_MOVE_X_SPEED * dt;
				if (avs > 0f) {
					avs -= dt;
					if (avs < 0f) {
						if (BULLET_WAIT_TIME < 0f) {
							m_State = eAIState.AI_STATE_ACCEL2;
							m_AddZ = -BULLET_SPEED;
							// With BULLET_SPEED 5 the travel phase lasts 0.5 + 30/5 = 6.5 seconds
							// and covers 32.5 Z units.
							avs = 0.5f + 30.0f / BULLET_SPEED;	// 主にLS切り替わりまで
						} else {
							m_State = eAIState.AI_STATE_ACCEL1;
							avs = BULLET_WAIT_TIME;
						}
					}
				}
				break;

			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0f) {
					avs -= dt;
					if (avs < 0f) {
						m_State = eAIState.AI_STATE_ACCEL2;
						m_AddZ = -BULLET_SPEED;
						avs = 0.5f + 30.0f / BULLET_SPEED;	// 主にLS切り替わりまで
					}
				}
				break;

			case eAIState.AI_STATE_ACCEL2:
				m_Z += m_AddZ * dt;
				m_X = Mathf.Clamp (m_X + BULLET_MOVE_X_SPEED1 * dt, -WALL_LIMIT, WALL_LIMIT);
				if (avs > 0f) {
					avs -= dt;
					// DistanceMin on the boss behaviour is a running minimum shared by the boss's
					// bullets; this bullet only lowers it, and only while the value is still
					// positive and the bomb collider is enabled.
					if (m_Bomb != null && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0f) {
						Collider bombCollider = m_Bomb.GetComponent<Collider>();
						if (bombCollider.enabled) {
							float oneLane = m_MakeMap.GetLaneSize();
							float oneZ = 0.3f;
							// Both points get the same scaling, lane size on X and 0.3 on Z, so
							// the distance is taken in one common space together with the raw Y
							// values.
							float x1 = m_X * oneLane;
							float z1 = m_Z * oneZ;
							float x2 = m_MakeMap.GetPlayerX() * oneLane;
							float y2 = m_MakeMap.GetPlayerY();
							float z2 = m_MakeMap.GetPlayerZ() * oneZ;
							Vector3 vecterP = new Vector3(x2 - x1, y2 - m_Y, z2 - z1);
							float dist = vecterP.magnitude;
							if (m_Beh.DistanceMin > dist) {
								m_Beh.DistanceMin = dist;
							}
						}
					}
					// 状態異常
					if (m_MakeMap.DamageCameraCount > 0f && m_Beh.DistanceMin > 0f) {
						// Rolls a percentage from 0 to 100 on each frame the condition holds. With
						// an ill rate of 25, about one roll in four sets status 14's time and
						// interval on the player.
						float illRate = cChaseAttackInfo.GetPlayerIllRate(m_Beh.ATK_NC_ILL_RATE, GameEnum.Element.None);
						float rand = Random.Range(0f, 100f);
						if (rand < illRate) {
							cChasePlayer.SetIllTime(14, m_Beh.ATK_NC_ILL_TIME);
							cChasePlayer.SetIllInterval(14, m_Beh.ATK_NC_ILL_MISS);
						}
					}
					if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
						// Zeroing DistanceMin stops every bullet from lowering it and stops the
						// ill roll above until something raises it again.
						m_Beh.DistanceMin = 0f;
					}
					if (avs < 0f) {
						// This is the single decrement matching the increment in EntryDirect.
						m_Beh.m_BulletNum--;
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
	}
}
