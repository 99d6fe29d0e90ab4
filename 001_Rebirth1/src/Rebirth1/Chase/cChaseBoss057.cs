/*
 * Spawns and drives the boss 057 enemy in chase mode. preload loads a shared prefab once,
 * EntryEnemy instantiates it and wires its named child objects into the boss behaviour, and
 * UpdateEnemy then runs every frame. Each update copies the behaviour's position into this enemy
 * and reads boss fence hits to start slides and jumps, which are kept as two countdown timers.
 * IsSliding and IsJumping only report those timers, so their answers change only when UpdateEnemy
 * runs.
 */
using UnityEngine;
using System.Collections;

namespace Rebirth1.Chase
{
	public class cChaseBoss057 : cChaseEnemy {
		private const float DISTANCE_OFFSET = 5.0f;
		private const float TireRadius = 0.6f;
		private const float RADIAN2DEGREE = 57.29576f;
		private const float BOSS_MASS = 2.0f;
		private const float JUMP_WAIT_TIME = 0.5f;
		private const float SLIDE_WAIT_TIME1 = 1.1f;
		/// <summary>
		/// Shared by all instances; it holds the prefab from preload until unload clears it.
		/// </summary>
		private static GameObject m_Enemy01Org;
		/// <summary>
		/// While true, the jump timer is held instead of counting down, so a big jump lasts until a
		/// JumpEnd hit clears it.
		/// </summary>
		private bool m_BigJump = false;
		/// <summary>
		/// Seconds of slide left; zero means not sliding and lets a new slide start.
		/// </summary>
		private float m_SlideCountWait1 = 0.0f;
		/// <summary>
		/// Seconds of jump left; zero means not jumping and lets a new jump start.
		/// </summary>
		private float m_JumpCountWait1 = 0.0f;
		private MeshRenderer m_ChaseBossShadow;
		private GameObject m_body = null;
		private GameObject m_FrontTireObj = null;
		private GameObject m_RearTireObj = null;
		private GameObject m_RightHandObj = null;

		public GameObject m_EffectObject = null;

		private cBossBehaviour m_Behaviour;
		private cBoss057Behaviour m_Beh;

		public cChaseBoss057(GameObject obj) : base(obj) {
			// preload is guarded by m_Loaded, so building many bosses loads the prefab only once.
			preload();

			m_SlideCountWait1 = 0.0f;
			m_JumpCountWait1 = 0.0f;
			m_BigJump = false;
			m_body = null;
			m_Z = 0.0f;
			BossDistanceOffset = DISTANCE_OFFSET;
		}
		private static bool m_Loaded = false;
		public static void preload() {
			if (!m_Loaded) {
				m_Enemy01Org = Sys.cResources.Load( @"Assets/ABResources/Chase/Boss/boss057.prefab" ) as GameObject;
				m_Loaded = true;
			}
		}
		/// <summary>
		/// After unload, the next preload call loads the prefab again.
		/// </summary>
		public static void unload() {
			m_Enemy01Org = null;
			m_Loaded = false;
		}
		~cChaseBoss057(){
		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind,
			int posX, bool group, int delay, int target, int slot = 0
		){
			// With no map there are no stage parameters or collision setup, so nothing is spawned.
			if(m_MakeMap == null) {
				return null;
			}
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);
			// Cleared first so that any kind other than BOSS057 falls through and returns null.
			m_Object = null;

			switch (kind) {
				case cChaseItem.eItemKind.BOSS057:
					m_Kind = kind;
					m_Type = eAIType.AI_NONE;
					m_Object = Object.Instantiate(
						m_Enemy01Org,
						m_Enemy01Org.transform.position,
						m_Enemy01Org.transform.rotation
					) as GameObject;
					Rebirth1.Map.cMap.SetReflection( m_Object );

					// The behaviour must be fetched before the name scan below, because the child
					// names to match are read from it.
					m_Beh = m_Object.GetComponentInChildren<cBoss057Behaviour>();
					m_Object.transform.parent = parent;

					{
						cChaseShadow shadow = m_Object.GetComponentInChildren<cChaseShadow>();
						m_ChaseBossShadow = shadow.gameObject.GetComponentInChildren<MeshRenderer>();
					}

					{
						// プレイヤ ID を設定
						cPlayerBehaviour[] playerBehArray = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
						foreach (cPlayerBehaviour obj in playerBehArray) {
							obj.m_PlayerID = 1; // 敵のプレイヤIDを設定
						}
					}
					{
						// Children are matched by exact name in one if/else chain; if two children
						// share a name, the last one visited wins.
						Transform[] transformArray = m_Object.GetComponentsInChildren<Transform>();
						foreach (Transform obj in transformArray) {
							if (obj.name == "emitter") {
								m_Emitter = obj.gameObject;
							}
							else if (obj.name == "signal") {
								m_Signal = obj.gameObject;
							}
							else if (obj.name == m_Beh.BIKE_BODY_NAME) {
								m_body = obj.gameObject;
							}
							else if (obj.name == "body_core") {
							}
							else if (obj.name == m_Beh.FRONT_TIRE) {
								m_FrontTireObj = obj.gameObject;
								// The tire objects are stored here and also handed to the
								// behaviour.
								m_Beh.m_FrontTireObj = m_FrontTireObj;
							}
							else if (obj.name == m_Beh.REAR_TIRE) {
								m_RearTireObj = obj.gameObject;
								m_Beh.m_RearTireObj = m_RearTireObj;
							}
							else if (obj.name == m_Beh.RIGHT_HAND) {
								m_RightHandObj = obj.gameObject;
							}
							else if (obj.name == "effect") {
								m_EffectObject = obj.gameObject;
							}
							else if (obj.name == "MuzzlePos") {
								m_Beh.m_MuzzlePosObject = obj.gameObject;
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
					// In this class m_Behaviour and m_Beh are the same component, so the m_X set
					// next is what UpdateEnemy copies back.
					m_Behaviour = m_Beh;
					m_Beh.m_X = 2.0f;

					SetupBossCollision(m_ObjControl,
						1.0f,	// 半径
						2.0f,	// 高さ
						new Vector3( 0.0f, 1.0f, 0.0f ),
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
			
			// The tire angle advances by a fixed step on each update and is wrapped by subtracting
			// 360 once it reaches 360.
			m_Beh.m_TireAngle += 19.098587f;

			if(m_Beh.m_TireAngle >= 360.0f) {
				m_Beh.m_TireAngle -= 360.0f;
			}
			// During a wall attack both the position copy and the timer countdown below are
			// skipped, so the slide and jump timers keep their values.
			if(m_Type == eAIType.AI_WALL_ATTACK) {

				return;
			}
			m_X		= m_Behaviour.m_X;
			m_Y		= m_Behaviour.m_Y;
			m_Z		= m_Behaviour.m_Z;

			ArrayList objList = m_MakeMap.GetBossFenceHit();
			if(objList.Count > 0) {
				for (int i = 0; i < objList.Count; i++) {
					GameObject obj = objList[i] as GameObject;
					cChaseCollision c = obj.GetComponentInChildren<cChaseCollision>();
					if(c != null) {
						// The length check keeps Substring from throwing on names shorter than six
						// characters; any hit whose name starts with Tunnel is ignored.
						if (c.m_OtherObject.name.Length >= 6 && c.m_OtherObject.name.Substring(0, 6) == "Tunnel") {
							continue;
						}
						if (c.m_OtherObject.name == "SlideWall") {
							// A slide starts only from the bike's upper collision and only when no
							// slide is running, and starting one also ends any jump.
							if (m_SlideCountWait1 == 0.0f && obj.name == "bikecollisionU") {
								m_SlideCountWait1 = SLIDE_WAIT_TIME1;
								// エフェクト
								GameObject eff = this.m_MakeMap.GetChasePlayer().GetEff_Slide_00();
								GameObject instance = Object.Instantiate(eff, this.m_Object.transform.position, this.m_Object.transform.rotation) as GameObject;
								instance.transform.parent = this.m_Object.transform;
								// ジャンプ中だったら終了させる
								m_JumpCountWait1 = 0.0f;
							}
						} else {
							if (m_JumpCountWait1 > 0.0f) {
								if (c.m_OtherObject.name == "JumpEnd") {
									m_ChaseBossShadow.enabled = true;
									m_BigJump = false;
									// The break stops the scan of further hits in this frame; with
									// a frame time above 0.01 s, the decrement below already
									// clamps the timer to zero within this same call.
									m_JumpCountWait1 = 0.01f;		// 着地。一瞬だけ残す－＞回復の為
									break;
								}
							}
							else if (m_JumpCountWait1 == 0.0f && obj.name == "bikecollisionD" && c.m_OtherObject.name == "JumpStart") {
								m_ChaseBossShadow.enabled = false;
								m_BigJump = true;
							}
							// Any other fence hit, including JumpStart and names not checked
							// above, starts a jump of JUMP_WAIT_TIME seconds when none is running,
							// and this cancels a slide.
							if (m_JumpCountWait1 == 0.0f && c.m_OtherObject.name != "JumpEnd") {
								m_JumpCountWait1 = JUMP_WAIT_TIME;
								// エフェクト
								GameObject eff = this.m_MakeMap.GetChasePlayer().GetEff_AfterFire_Jump_Demo();
								// The effect is parented to the body and reset to a local zero
								// position so it follows the bike, turned 270 degrees about Y.
								if(eff != null) {
									GameObject instance = Object.Instantiate(
										eff,
										this.m_body.transform.position,
										this.m_body.transform.rotation
									) as GameObject;
									instance.transform.parent = this.m_body.transform;
									instance.transform.localPosition = new Vector3(0.0f, 0.0f, 0.0f);
									instance.transform.localRotation = Quaternion.Euler(0.0f, 270.0f, 0.0f);
								}
								// スライド中だったら終了させる
								m_SlideCountWait1 = 0.0f;
							}
						}
					}
				}
			}
			
			// Both timers count down by frame time and clamp at zero; for example, a 1.1 s slide
			// with 0.02 s frames ends after 55 updates.
			m_SlideCountWait1 -= Time.deltaTime;
			if(m_SlideCountWait1 < 0.0f) {
				m_SlideCountWait1 = 0.0f;
			}
			if (!m_BigJump) {
				// The jump timer is frozen for as long as m_BigJump is set.
				m_JumpCountWait1 -= Time.deltaTime;
			}
			if(m_JumpCountWait1 < 0.0f) {
				m_JumpCountWait1 = 0.0f;
			}
		}
		public override bool IsSliding() {
			return m_SlideCountWait1 > 0.0f;
		}
		public override bool IsJumping() {
			return m_JumpCountWait1 > 0.0f;
		}

		public GameObject RightHand {
			get { return m_RightHandObj; }
		}
		public void DestroyCollision2D() {
			DestroyCollision();
		}
	}
}
