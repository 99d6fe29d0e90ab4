/*
 * Spawns and updates boss 085 in chase mode. preload loads the prefab once, and EntryEnemy
 * instantiates it and takes its distance offset from the spawned behaviour. EntryEnemy then links
 * the hand objects and sets up the boss collision anchored on the Hips child. UpdateEnemy copies
 * the behaviour's position into this enemy on each frame, except during a wall attack.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBoss085 : cChaseEnemy {
		private const float BOSS_MASS = 2.0f;
		private const float DISTANCE_OFFSET = 4.0f;
		private static GameObject m_Enemy01Org;

		private cBossBehaviour m_Behaviour;
		private cBoss085Behaviour m_Beh;

		public cChaseBoss085(GameObject obj) : base(obj) {
			// The prefab is loaded whether or not a map exists.
			preload();

			// This constant value only holds until EntryEnemy replaces it with the behaviour's own
			// offset.
			BossDistanceOffset = DISTANCE_OFFSET;
			QuakeCancel = true;
		}
		private static bool m_Loaded = false;
		public static void preload() {
			if (!m_Loaded) {
				m_Enemy01Org = Sys.cResources.Load( @"Assets/ABResources/Chase/Boss/boss085.prefab" ) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload() {
			m_Enemy01Org = null;
			m_Loaded = false;
		}
		~cChaseBoss085(){
		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind,
			int posX, bool group, int delay, int target, int slot = 0
		){
			if(m_MakeMap == null) {
				return null;
			}
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

			// Spawning stops if the prefab failed to load.
			if(m_Enemy01Org == null) {
				return null;
			}
			m_Object = null;
			switch (kind) {
				case cChaseItem.eItemKind.BOSS085:
					m_Kind = kind;
					m_Type = eAIType.AI_NONE;
					m_Object = Object.Instantiate(
						m_Enemy01Org,
						m_Enemy01Org.transform.position,
						m_Enemy01Org.transform.rotation
					) as GameObject;

					m_Beh = m_Object.GetComponentInChildren<cBoss085Behaviour>();
					// Read right after instantiation, so the spawned prefab's setting overrides
					// the constant from the constructor.
					BossDistanceOffset = m_Beh.DISTANCE_OFFSET;
					m_Object.transform.parent = parent;

					{
						Transform[] transformArray = m_Object.GetComponentsInChildren<Transform>();
						foreach (Transform obj in transformArray) {
							if (obj.name == "signal") {
								m_Signal = obj.gameObject;
							}
							else if (obj.name == "shadow") {
								// The shadow object is only stored here and is not passed through
								// SetupShadow.
								m_ShadowObj = obj.gameObject;
							}
							else if(obj.name == "Hips") {
								m_Emitter = obj.gameObject;
							}
							else if(obj.name == "handPos") {
								// The hand objects are handed straight to the behaviour and are
								// not kept in this class.
								m_Beh.m_HandPosObj = obj.gameObject;
							}
							else if(obj.name == "RightHand") {
								m_Beh.m_RightHandObj = obj.gameObject;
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
					m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
					m_Behaviour.m_X = 2.0f;

					// Anchored on the Hips child found above and raised 0.3 on Y.
					SetupBossCollision(m_Emitter,
						0.9f,	// 半径
						1.7f,	// 高さ
						new Vector3( 0.0f,  0.3f, 0.0f ),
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
			UpdateLockOnBoss( 15.0f );
			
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
