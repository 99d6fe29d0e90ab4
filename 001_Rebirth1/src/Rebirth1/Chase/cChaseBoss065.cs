/*
 * Spawns and updates boss 065 in chase mode. preload loads the prefab once, and EntryEnemy
 * instantiates it under the given parent and links its named children. EntryEnemy also sets up the
 * boss collision anchored on the Hip child. UpdateEnemy then copies the behaviour's position into
 * this enemy on each frame, except during a wall attack.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBoss065 : cChaseEnemy {
		private const float BOSS_MASS = 3.0f;
		private const float DISTANCE_OFFSET = 10.0f;
		private static GameObject m_Enemy01Org;

		private cBossBehaviour m_Behaviour;
		private cBoss065Behaviour m_Beh;

		public cChaseBoss065(GameObject obj) : base(obj) {
			// Prefab loading, the distance offset and QuakeCancel are all set only when a map
			// exists.
			if(m_MakeMap != null) {
				preload();

				BossDistanceOffset = DISTANCE_OFFSET;
				QuakeCancel = true;
			}
		}
		private static bool m_Loaded = false;
		public static void preload() {
			if (!m_Loaded) {
				m_Enemy01Org = Sys.cResources.Load( @"Assets/ABResources/Chase/Boss/boss065.prefab" ) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload() {
			m_Enemy01Org = null;
			m_Loaded = false;
		}
		~cChaseBoss065(){
		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind,
			int posX, bool group, int delay, int target, int slot = 0
		){
			if(m_MakeMap == null) {
				return null;
			}
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

			// preload may have been skipped in the constructor, so a missing prefab stops spawning
			// here.
			if(m_Enemy01Org == null) {
				return null;
			}

			m_Object = null;
			// Only BOSS065 spawns an object; every other kind returns null.
			switch (kind) {
				case cChaseItem.eItemKind.BOSS065:
					m_Kind = kind;
					m_Type = eAIType.AI_NONE;
					m_Object = Object.Instantiate(
						m_Enemy01Org,
						m_Enemy01Org.transform.position,
						m_Enemy01Org.transform.rotation
					) as GameObject;

					// The behaviour is fetched before the name scan because headPos is stored on
					// it.
					m_Beh = m_Object.GetComponentInChildren<cBoss065Behaviour>();
					m_Object.transform.parent = parent;

					{
						// プレイヤ ID を設定
						cPlayerBehaviour[] playerBehArray = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
						foreach (cPlayerBehaviour obj in playerBehArray) {
							obj.m_PlayerID = 1; // 敵のプレイヤIDを設定
						}
					}
					{
						Transform[] transformArray = m_Object.GetComponentsInChildren<Transform>();
						// Children are matched by exact name; if two children share a name, the
						// last one visited wins.
						foreach (Transform obj in transformArray) {
							if (obj.name == "signal") {
								m_Signal = obj.gameObject;
							}
							else if (obj.name == "shadow") {
								SetupShadow( obj.gameObject );
							}
							else if(obj.name == "Hip") {
								m_Emitter = obj.gameObject;
							}
							else if(obj.name == "headPos") {
								m_Beh.m_HeadPosObj = obj.gameObject;
							}
						}
					}
					{
						Rigidbody[] rigidbodyArray = m_Object.GetComponentsInChildren<Rigidbody>();
						foreach (Rigidbody rigidbody in rigidbodyArray) {
							rigidbody.interpolation = RigidbodyInterpolation.Interpolate;
							rigidbody.collisionDetectionMode = CollisionDetectionMode.Continuous;
						}
					}
					m_MakeMap.SetCollisionLayer( m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous );
					m_MakeMap.SetModelLayer(m_Object, 16);

					m_ObjControl = null;
					GetObjControl();
					// The position copied in UpdateEnemy comes from the first cBossBehaviour found
					// in the hierarchy.
					m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
					m_Behaviour.m_X = 2.0f;

					// The collision is anchored on the Hip child found above, so the prefab must
					// contain it.
					SetupBossCollision(m_Emitter,
						1.3f,	// 半径
						1.5f,	// 高さ
						new Vector3( 0.0f,  0.0f, 0.0f ),
						0
					);
					m_Rigidbody2D.mass = BOSS_MASS;
					m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
					m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

					break;
				default: break;
			}
			return m_Object;
		}

		private void UpdateA(float px,float pz) {
		}

		public override void UpdateEnemy(float px,float pz) {

			if(m_MakeMap == null) {
				return;
			}
			base.UpdateEnemy(px,pz);

			UpdateLockOn();
			UpdateLockOnBoss( -100.0f );
			
			// During a wall attack the behaviour's position is not copied.
			if(m_Type == eAIType.AI_WALL_ATTACK) {
				return;
			}
			m_X		= m_Behaviour.m_X;
			m_Y		= m_Behaviour.m_Y;
			m_Z		= m_Behaviour.m_Z;
		}
	}
}
