/*
 * Spawns and drives one chase-mode boss from a prefab cached in static fields shared by all
 * instances. The constructor calls preload, which loads the prefab once and keeps it until unload
 * clears it. EntryEnemy clones the prefab and hands its named children, physics settings and
 * collision to the base enemy fields. UpdateEnemy then runs each frame and copies the boss
 * behaviour's coordinates into the enemy.
 */
namespace Rebirth1.Chase
{
	using UnityEngine;
	using Sys;

	/// <summary>
	/// エネミークラス
	/// </summary>	/// 
	public class cChaseBoss022 : cChaseEnemy
	{
		private const float BOSS_MASS = 2.0f;

		/// <summary>
		/// Shared by every instance. It is null until preload runs and again after unload, and
		/// EntryEnemy returns null while it is null.
		/// </summary>
		static GameObject m_Enemy01Org = null;
		//プレイヤーの挙動
		cBossBehaviour				m_Behaviour = null;
		cBoss022Behaviour			m_Beh;
		/// <summary>
		/// 生成
		/// </summary>
		/// <param name="obj">対象の親オブジェクト</param>
		public cChaseBoss022(GameObject obj) : base(obj)
		{
			preload();
			QuakeCancel = true;

		}
		/// <summary>
		/// Makes preload load the prefab only once. The flag is set even if the load returned null,
		/// so a failed load is not retried until unload resets it.
		/// </summary>
		static bool m_Loaded = false;
		public static void preload()
		{
			if (!m_Loaded) {
			    m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss022.prefab") as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Enemy01Org = null;
			m_Loaded = false;
		}
		/// <summary>
		/// デストラクタ
		/// </summary>
		~cChaseBoss022()
		{

		}

		

		/// <summary>
		/// エネミーの出現条件が揃った時
		/// 対象をインスタンスして生存状態にする
		/// </summary>
		/// <param name="parent">エネミーの親</param>
		/// <param name="kind">対象の種類</param>
		/// <returns></returns>
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
		{
			if (null == m_MakeMap)
			{
				return null;
			}

			// ボスの防御力の設定
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

			//Unity側で生成している時は復活させない
			if (null == m_Enemy01Org) {
				return null;
			}
			// Cleared first so that any kind other than BOSS022 falls through the switch and
			// returns null.
			m_Object = null;

			switch (kind) {
				case cChaseItem.eItemKind.BOSS022:
					m_Kind = kind;
					m_Type = eAIType.AI_NONE;
					m_Object = Object.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
					m_Beh = m_Object.GetComponentInChildren<cBoss022Behaviour>();
					// This boss reads its distance offset from the cloned prefab's behaviour here
					// instead of setting it in the constructor.
					BossDistanceOffset = m_Beh.DISTANCE_OFFSET;

					m_Object.transform.parent = parent;
					Transform[] self = m_Object.GetComponentsInChildren<Transform>();
					// Each transform in the clone, the root included, is matched by exact name.
					// When two share a name the last one wins, and a name not found leaves its
					// field unchanged.
					foreach (Transform t in self) {
					    if (t.name == "signal") {
					        m_Signal = t.gameObject;
                        }
                        else if (t.name == "shadow")
                        {
                            m_ShadowObj = t.gameObject;
                        }
                        else if (t.name == "hip")
						{
							m_Emitter = t.gameObject;
                        }
					}
					Rigidbody[] possessRigidbody = m_Object.GetComponentsInChildren<Rigidbody>();
					foreach (Rigidbody rb in possessRigidbody)
					{
						rb.interpolation = RigidbodyInterpolation.Interpolate;
						rb.collisionDetectionMode = CollisionDetectionMode.Continuous;
					}
					//衝突判定対応

					m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
					m_MakeMap.SetModelLayer(m_Object, 16);

					//モーション付属のコンポーネントを取得しておく
					m_ObjControl = null;
					GetObjControl();

					m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
					// Seeds the behaviour's m_X, which UpdateEnemy copies into the enemy's own m_X
					// on each normal frame.
					m_Behaviour.m_X = 2f;

					SetupBossCollision(m_ObjControl
										, 1.8f
										, 2.4f
										, new Vector3(0f, 1f, 0f));
					m_Rigidbody2D.mass = BOSS_MASS;
					m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
					m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
					break;

				default:
					// 対応する種類がなし
					break;
			}
			return m_Object;
		}

		/// <summary>
		/// AIモード:Aの処理
		/// 自由に動く
		/// </summary>
		/// <param name="px"></param>
		/// <param name="pz"></param>
		private void UpdateA(float px, float pz)
		{

		}
		/// <summary>
		/// エネミーの処理(毎フレーム呼ぶ)
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			if (null == m_MakeMap)
			{
				return;
			}
			base.UpdateEnemy(px, pz);

			UpdateLockOn();
			UpdateLockOnBoss(15f);

			if (m_Type == eAIType.AI_WALL_ATTACK)
			{
				return;
			}

			m_X = m_Behaviour.m_X;
			m_Y = m_Behaviour.m_Y;
			m_Z = m_Behaviour.m_Z;

		}
	}
}
