/*
 * Spawns and updates boss 061 in chase mode. preload loads the prefab once, and EntryEnemy
 * instantiates it and hands its named child objects to the boss behaviour. EntryEnemy also builds
 * the usual boss collision, strips its 2D colliders, and adds a second kinematic 2D collision
 * named CROSS. UpdateEnemy then copies the behaviour's position into this enemy on each frame, and
 * CountCollision2D0 counts the enabled colliders on that second collision.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBoss061 : cChaseEnemy {
		private const float BOSS_MASS = 3.0f;
		private const float DISTANCE_OFFSET = 10.0f;
		private static GameObject m_Enemy01Org;

		private cBossBehaviour m_Behaviour;
		private cBoss061Behaviour m_Beh;

		/// <summary>
		/// Sizes passed to AddCollision2D for the second collision; they are kept after spawning.
		/// </summary>
		private float m_Collision2DRadius2 = 1.0f;
		private float m_Collision2DHeight2 = 1.0f;
		public GameObject m_Collision2D2;
		private Collider2D[] m_Collider2D2 = null;
		private Rigidbody2D m_Rigidbody2D2;

		public cChaseBoss061(GameObject obj) : base(obj) {
			// With no map the prefab is not loaded and BossDistanceOffset is left unchanged.
			if(m_MakeMap != null) {
				preload();

				BossDistanceOffset = DISTANCE_OFFSET;
			}
		}
		private static bool m_Loaded = false;
		public static void preload() {
			if (!m_Loaded) {
				m_Enemy01Org = Sys.cResources.Load( @"Assets/ABResources/Chase/Boss/boss061.prefab" ) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload() {
			m_Enemy01Org = null;
			m_Loaded = false;
		}
		~cChaseBoss061(){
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
			// Only BOSS061 spawns an object; every other kind returns null.
			switch (kind) {
				case cChaseItem.eItemKind.BOSS061:
					m_Kind = kind;
					m_Type = eAIType.AI_NONE;
					m_Object = Object.Instantiate(
						m_Enemy01Org,
						m_Enemy01Org.transform.position,
						m_Enemy01Org.transform.rotation
					) as GameObject;

					m_Beh = m_Object.GetComponentInChildren<cBoss061Behaviour>();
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
						foreach (Transform obj in transformArray) {
							if (obj.name == "signal") {
								m_Signal = obj.gameObject;
							}
							else if (obj.name == "shadow") {
								SetupShadow( obj.gameObject );
							}
							else if(obj.name == "targetPos") {
								m_Emitter = obj.gameObject;
							}
							else if(obj.name == "headPos") {
								m_Beh.m_HeadPosObj = obj.gameObject;
							}
							else if(obj.name == "landPos") {
								m_Beh.m_LandPosObj = obj.gameObject;
							}
							else if(obj.name == "hitcollision") {
								m_Beh.m_HitCollisionObj = obj.gameObject;
							}
							else if(obj.name == "BodyRoot") {
								m_Beh.m_BodyRootObj = obj.gameObject;
							}
							else if(obj.name == "headBomb") {
								m_Beh.m_HeadBombObj = obj.gameObject;
								// The head bomb's 3D colliders start disabled right after
								// spawning.
								Collider[] cols = obj.gameObject.GetComponentsInChildren<Collider>();
								foreach(Collider col in cols) {
									if(col != null) {
										col.enabled = false;
									}
								}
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

					// The boss collision is anchored on the targetPos child found above, so that
					// child must exist in the prefab.
					SetupBossCollision(m_Emitter,
						1.3f,	// 半径
						1.5f,	// 高さ
						new Vector3( 0.0f,  0.0f, 0.0f ),
						0
					);
					// 攻撃用専用コリジョン。誰にも当らない
					// プレイヤー ↑だとあたる
					// 2D のデフォルトコリジョンがあたる
					// デフォルトを Destroy しない限りあたってしまう
					{
						// Only the Collider2D components are removed; the m_Collision2D object
						// itself stays. Object.Destroy takes effect at the end of the frame.
						Collider2D[] cols = m_Collision2D.GetComponentsInChildren<Collider2D>();
						foreach(Collider2D col in cols) {
							if (col) {
								Object.Destroy(col);
							}
						}
					}
					cChaseMove2D m_2DMove = null;
					float width = 1.3f;
					float height = 1.5f;
					m_Collision2DRadius2 = width;
					m_Collision2DHeight2 = height;
					// The move component that AddCollision2D creates is destroyed right away and
					// the body is made kinematic, so this collision does not move on its own.
					m_Collision2D2 = m_MakeMap.AddCollision2D( ref m_Rigidbody2D2, ref m_Collider2D2, ref m_2DMove, width, height, m_Kind.ToString() );
					// Placed m_X lanes along x; for example, an m_X of 2 with a lane size of 1.5
					// gives x = 3.
					m_Collision2D2.transform.position = new Vector3(m_X * m_MakeMap.GetLaneSize(), 0.0f, 0.0f);
					m_Collision2D2.layer = 17;
					m_Collision2D2.name = "CROSS";
					Object.Destroy(m_2DMove);
					m_2DMove = null;
					m_Rigidbody2D2.isKinematic = true;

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
			UpdateLockOnBoss( -300.0f );
			
			// During a wall attack the behaviour's position is not copied.
			if(m_Type == eAIType.AI_WALL_ATTACK) {
				return;
			}
			m_X		= m_Behaviour.m_X;
			m_Y		= m_Behaviour.m_Y;
			m_Z		= m_Behaviour.m_Z;
		}
		/// <summary>
		/// Requires EntryEnemy to have created m_Collision2D2. Only enabled colliders whose object
		/// is on layer 17 or 18 are counted, so the result is 0 when all of them are disabled or
		/// destroyed.
		/// </summary>
		public override int CountCollision2D0() {
			Collider2D[] cols = m_Collision2D2.GetComponentsInChildren<Collider2D>();
			int cnt = 0;
			foreach(Collider2D col in cols) {
				if(col.enabled) {
					if(
						col.gameObject.layer == 17 ||
						col.gameObject.layer == 18
					) {
						cnt++;
					}
				}
			}
			return cnt;
		}
	}
}
