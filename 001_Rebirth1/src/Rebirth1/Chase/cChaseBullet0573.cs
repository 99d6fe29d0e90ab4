// ChaseEnemyBullet
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//	------------------------------------------
	//	ボス 015 Type1 火球
	//	------------------------------------------
	public class cChaseBullet0573 : cChaseEnemy {
		private static GameObject m_Eff_00Org = null;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/";
		
		private static bool m_Loaded = false;
		
		public float BULLET_LIFE = 5f;
		/// <summary>
		/// The bullet is removed as soon as m_X leaves ±WALL_LIMIT, even with lifetime left.
		/// </summary>
		public float WALL_LIMIT = 2.7f;
		
		public bool m_Wait;
		public float m_AddX;
		public float m_AddZ;
		
		private GameObject m_Bomb;
		private cBoss057Behaviour m_Beh;
		
		//	コンストラクタ
		public cChaseBullet0573(GameObject obj) : base(obj)
		{
			preload();	//	NGUIツールから呼ばれるのでここで preload する
		}
		
		public static void preload()
		{
			if (!m_Loaded) {
				m_Eff_00Org = cResources.Load(
					EFFPATH + "Eff_Boss015_Type001_FireBall_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{	//ロードの順番とLSのカウントに注意
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		//	デコンストラクタ
		~cChaseBullet0573()
		{
		}
		
		/// <summary>
		/// Clones the fireball, tags it with the elemental boss attack, takes ax and az as
		/// per-second velocities, gives it BULLET_LIFE seconds and raises the boss's bullet count.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, float ax, float az)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;
			
			//	攻撃ステートを持たせておく（属性と攻撃力）
			cChaseAttackInfo attackInfo = m_Object.AddComponent<cChaseAttackInfo>();
			attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_E;
			attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_E);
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
			m_AddX = ax;
			m_AddZ = az;
			
			GetObjControl ();
			
			m_State = eAIState.AI_STATE_ACCEL1;

			m_Beh = (cBoss057Behaviour)m_MakeMap.GetBossBehaviour();

			avs = BULLET_LIFE;
			
			m_Beh.m_BulletNum++;
			return m_Object;
		}
		
		/// <summary>
		/// ACCEL1 moves the fireball in a straight line, updates the shared DistanceMin, and
		/// removes the bullet, lowering the count once, when time runs out or it crosses a side
		/// wall.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;
			
			switch (m_State) {
			case eAIState.AI_STATE_ACCEL1:
				// Movement happens every frame before the lifetime test, so it runs even when avs
				// is no longer positive.
				m_Z += m_AddZ * dt;
				m_X += m_AddX * dt;
				if (avs > 0f) {
					avs -= dt;
					if (m_Bomb != null && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0f) {
						Collider bombCollider = m_Bomb.GetComponent<Collider>();
						if (bombCollider.enabled) {
							float oneLane = m_MakeMap.GetLaneSize();
							float oneZ = 0.3f;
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
					// Zeroing DistanceMin while the damage or barrier counters run stops every
					// bullet from lowering it.
					if (m_MakeMap.DamageCameraCount > 0f || m_MakeMap.BarrierWaitCount > 0f) {
						m_Beh.DistanceMin = 0f;
					}
					// For example, ax 1.5 from x 0 crosses 2.7 after 1.8 s, well before the 5 s
					// life ends.
					if (avs < 0f || m_X > WALL_LIMIT || m_X < -WALL_LIMIT) {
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
