/*
 * Spawns and runs the BOSS005 boss in the chase mode from a single prefab loaded once into a
 * static field. EntryEnemy clones the prefab, records named children such as the batteries,
 * shadows and up to four SMHole points, and sets up its physics and collision. UpdateEnemy then
 * copies the position from the cBossBehaviour component each frame unless a wall attack is
 * running. No slide or jump timers are kept here.
 */
using UnityEngine;
using Rebirth1.Sys;

/// <summary>
/// 追いかけOBJメイン処理クラス
///
/// </summary>
namespace Rebirth1.Chase
{
	public class cChaseBoss005 : cChaseEnemy 
	{
		/// <summary>
		/// Applied to m_Rigidbody2D once collision setup in EntryEnemy has run.
		/// </summary>
		const float BOSS_MASS  = 10f;
		static GameObject m_Enemy01Org  = null;
		cBossBehaviour		m_Behaviour;
		cBoss005Behaviour	m_Beh;
		public GameObject m_BatteryBObj;
		public GameObject m_BatteryCObj;
		public GameObject m_ShadowBObj;
		/// <summary>
		/// Index 0 to 3 holds the children SMHole1 to SMHole4; an entry stays null when no child
		/// matches.
		/// </summary>
		public GameObject[] m_SMHoleObj;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="obj">追いかけOBJ格納オブジェクト</param>
		public cChaseBoss005(GameObject obj)
		: base(obj)
		{
			// The array exists from construction, even if EntryEnemy later returns null.
			m_SMHoleObj = new GameObject[4];
			preload();
		}

		/// <summary>
		/// One flag for all instances; unload clears it so that a later preload reads the prefab
		/// again.
		/// </summary>
		static bool m_Loaded = false;
		public  static void preload()
		{
			if (!m_Loaded)
			{
				m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss005.prefab") as GameObject;
				m_Loaded = true;
			}
		}
		public  static void unload()
		{
			m_Enemy01Org  = null;
			m_Loaded = false;
		}


		/// <summary>
		/// デストラクタ
		/// </summary>
		~cChaseBoss005()
		{

		}

		/// <summary>
		/// 出演
		/// </summary>
		/// <param name="parent">親オブジェクト</param>
		/// <param name="kind">怪物種別</param>
		/// <param name="posX">レーン</param>
		/// <param name="group">編隊フラグ</param>
		/// <param name="delay">遅延(カウント)</param>
		/// <param name="target">生存時間(カウント)</param>
		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX, bool group, int delay, int target, int slot = 0)
		{
			if (m_MakeMap == null)
			{
				return null;
			}
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

			// If unload ran without a later preload, there is no prefab, so nothing is spawned.
			if (m_Enemy01Org == null)
			{
				return null;
			}
			// Cleared so that any kind other than BOSS005 returns null.
			m_Object = null;
	
			switch (kind)
			{
			case cChaseItem.eItemKind.BOSS005:
				m_Kind = kind;
				m_Type = eAIType.AI_NONE;
				m_Object = UnityEngine.Object.Instantiate (m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
				m_Beh = m_Object.GetComponentInChildren<cBoss005Behaviour>();
				// The following distance comes from the behaviour component, not from a constant.
				BossDistanceOffset = m_Beh.DISTANCE_OFFSET;
				m_Object.transform.parent = parent;

				// playbehaviourを探してプレイヤーのIDを設定
				cPlayerBehaviour[] players = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
				foreach(cPlayerBehaviour player in players)
				{
					player.m_PlayerID = 1;
				}
				Transform[] allChildren = m_Object.GetComponentsInChildren<Transform>();
				foreach (Transform child in allChildren) 
				{
					if (child.name == "signal")
					{
						m_Signal = child.gameObject;
					}
					else if (child.name == "shadow")
					{
						m_ShadowObj = child.gameObject;
					}
					else if (child.name == "shadowB")
					{
						m_ShadowBObj = child.gameObject;
					}
					else if (child.name == "body")
					{
						// The child named body serves as the emitter.
						m_Emitter = child.gameObject;
					}
					else if (child.name == "Battery_B")
					{
						m_BatteryBObj = child.gameObject;
					}
					else if (child.name == "Battery_C")
					{
						m_BatteryCObj = child.gameObject;
					}
					else if (child.name.Length == 7) {
						if (child.name.Substring(0, 6) == "SMHole") {
							int num = int.Parse (child.name.Substring (6, 1));
							if (1 <= num && num <= 4) {
								m_SMHoleObj [num - 1] = child.gameObject;
							}
						}
					}
				}

				// 当たり判定用のコンポーネント取得
				Rigidbody[] rbody = m_Object.GetComponentsInChildren<Rigidbody>();
				
				// 補間方法設定
				foreach(Rigidbody body in rbody)
				{
					body.interpolation = RigidbodyInterpolation.Interpolate;
					body.collisionDetectionMode = CollisionDetectionMode.Continuous;
				}
				
				// 当たり判定用のレイヤー設定
				m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
				m_MakeMap.SetModelLayer(m_Object, eLayer.mdl_enemy);
				
				m_ObjControl = null;
				GetObjControl();
				// Looked up by the base type cBossBehaviour; its m_X starts at 2.
				m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
				m_Behaviour.m_X = 2f;
				// Uses 1.8 and 2.4 with a one-unit upward offset, and always slot 0, since this
				// boss has no extra units.
				SetupBossCollision(m_ObjControl, 1.8f, 2.4f, new Vector3(0, 1f, 0), 0);
				m_Rigidbody2D.mass  = BOSS_MASS;
				m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
				m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				break;
			default:
				break;
			}
			
			return m_Object;
		}

		private void UpdateA(float px, float pz)
		{

		}

		/// <summary>
		/// フレーム更新
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			if (m_MakeMap == null)
			{
				return;
			}
			// AI共通処理
			base.UpdateEnemy(px, pz);

			// ロックオン更新
			UpdateLockOn();
			UpdateLockOnBoss(15f);

			// During a wall attack the position is not copied from the behaviour.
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
