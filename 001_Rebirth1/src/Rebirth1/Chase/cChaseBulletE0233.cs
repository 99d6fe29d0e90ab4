/*
 * Fires a fire bolt from a spawn point toward the player's position on its first update. It is
 * destroyed when its lifetime runs out, when it passes the side limit, or when the map's
 * DamageCameraCount goes above zero. EntryDirect builds the object from a prefab cached by preload
 * and attaches attack data. UpdateEnemy runs APPEAR once to aim, then ACCEL1 on every later frame
 * to move. When the bolt ends early, by wall or by damage, it spawns a cChaseBulletE0235 at its
 * last position and hands it to the map.
 */
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// プレイヤーへ向けて飛ぶ炎弾
	/// </summary>
	public class cChaseBulletE0233 : cChaseEnemy
	{
		/// <summary>
		/// Seconds of flight, counted down in avs. Only an end that comes before this runs out
		/// spawns the explosion.
		/// </summary>
		private const float LIFE_SPAN = 5.0f;		// 生存時間
		/// <summary>
		/// Side bound on m_X in lane units; moving past +2.7 or -2.7 ends the bolt.
		/// </summary>
		private const float WALL_LIMIT = 2.7f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne008_002/";

		//*** prefab
		private static GameObject	m_Eff_Org			= null;		// エフェクト

		/// <summary>
		/// Velocity per second in world units, set once in APPEAR. When it is applied to the
		/// position, the x part is divided by the lane size and the z part by 0.3.
		/// </summary>
		public float	m_AddX;
		public float	m_AddZ;

		private float	m_TargetX;
		private float	m_TargetZ;

		public float	SPEED_DECELERATION	= 10.0f;
		public float	BULLET_SPEED		= 5.0f;
		public float	BULLET_SCALE		= 1.0f;

		private static bool		m_Loaded = false;

		// コンストラクタ
		public cChaseBulletE0233(GameObject obj) : base(obj)
		{
			preload();
		}

		static public void preload()
		{
			// The prefab is static and shared, so it loads only on the first construction, until
			// unload clears the flag.
			if (m_Loaded == false)
			{
				m_Eff_Org = cResources.Load(EFFPATH + "Eff_ne008_002_Fire_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded  = true;
			}
		}

		static public void unload()
		{
			m_Eff_Org  = null;
			m_Loaded   = false;
		}

		~cChaseBulletE0233()
		{
		}

		// 飛ばすやつ
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			// Without the prefab no object is made, and the caller gets null.
			if (m_Eff_Org == null)
			{
				return null;
			}

			m_Object = Object.Instantiate(m_Eff_Org, m_Eff_Org.transform.position, m_Eff_Org.transform.rotation) as GameObject;

			// 攻撃力の付与
			cChaseAttackInfo attack = m_Object.AddComponent<cChaseAttackInfo>();
			attack.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_023_ATTACK1;
			attack.m_SpeedDeceleration = SPEED_DECELERATION;

			m_Object.transform.parent = parent;
			m_X = x;
			m_Y = y;
			m_Z = z;

			SetCollisionSingleHit(true);

			GetObjControl();
			m_ObjControl.transform.localScale = Vector3.one * BULLET_SCALE;

			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float	dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:
					avs		 = LIFE_SPAN;
					m_State  = eAIState.AI_STATE_ACCEL1;
					m_TargetX = m_MakeMap.GetPlayerX();
					m_TargetZ = m_MakeMap.GetPlayerZ();
					// X distance is scaled to world units by the lane size and z distance by 0.3
					// before normalising. Example with lane size 1: a target 1 lane right and 3
					// ahead gives (1, 0.9), which normalises to (0.743, 0.669). At BULLET_SPEED 5
					// that is m_AddX 3.72 and m_AddZ 3.34.
					Vector3 dist = new Vector3((m_TargetX - m_X) * m_MakeMap.GetLaneSize(), (m_TargetZ - m_Z) * 0.3f, 0.0f);
					dist.Normalize();
					m_AddX   = dist.x * BULLET_SPEED;
					m_AddZ   = dist.y * BULLET_SPEED;
					// In that example the heading is about 42 degrees, which gives a Y rotation of
					// 270 - 42 = 228 degrees.
					float rot = Mathf.Atan2(dist.y, dist.x) * Mathf.Rad2Deg;
					m_ObjControl.transform.localRotation = Quaternion.Euler(new Vector3(0.0f, 270.0f - rot, 0.0f));
					break;
					
				case eAIState.AI_STATE_ACCEL1:
					bool damage = m_MakeMap.DamageCameraCount > 0.0f;
					// Converts the world velocity back into lane and z units, undoing the scaling
					// applied in APPEAR.
					m_X  += dt * m_AddX / m_MakeMap.GetLaneSize();
					m_Z  += dt * m_AddZ / 0.3f;
					if (avs > 0.0f)
					{
						avs  -= dt;
					}
					if (avs <= 0.0f || m_X > WALL_LIMIT || m_X < -WALL_LIMIT || damage == true)
					{
						// 消滅時に爆発
						if (avs > 0.0f)
						{
							// avs is still positive only when the wall limit or DamageCameraCount
							// ended the bolt, so a plain timeout skips the explosion.
							cChaseBulletE0235 bullet = new cChaseBulletE0235(m_MakeMap.gameObject);
							if (bullet != null)
							{
								bullet.BULLET_SCALE = BULLET_SCALE;
								GameObject bullGObj = bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, m_Y , m_Z);
								if (bullGObj == null)
								{
									bullet = null;
								}
								else
								{
									m_MakeMap.AddBullets(bullet);
								}
							}
						}

						// Clearing m_Object and m_ObjControl and setting the state to NONE stops
						// any further work in this switch.
						Object.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						m_State  = eAIState.AI_STATE_NONE;
					}
					break;
			}
		}
	}
}
