/*
 * Spawns and runs one BOSS003 boss bike in the chase mode. The two prefabs are loaded once into
 * static fields that every instance shares. EntryEnemy clones one of them, finds its named child
 * parts, and sets up its physics and behaviour. UpdateEnemy is then called each frame: it copies
 * the position from the cBoss003Behaviour component, spins the tires, and turns fence hits
 * reported by the map into two countdown timers that IsSliding and IsJumping read. A slot above
 * zero spawns the B prefab as an extra unit, placed in a lane next to the main boss.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;

/// <summary>
/// 追いかけOBJメイン処理クラス
///
/// </summary>
namespace Rebirth1.Chase
{
	public class cChaseBoss003 : cChaseEnemy 
	{
		const float DISTANCE_OFFSET = 5.0f;		// Bossとの距離
		const float TireRadius = 0.6f;
		const float RADIAN2DEGREE = 57.29576f;
		/// <summary>
		/// Tire rotation in degrees about local X. UpdateEnemy keeps it in the range 0 up to 360.
		/// </summary>
		float m_TireAngle;
		const float BOSS_MASS  = 2f;

		/// <summary>
		/// バイク本体ジャンプ関連のパラメータ
		/// </summary>
		const float JUMP_WAIT_TIME  = 0.5f;		// ジャンプエフェクトのディレイ時間
		const float SLIDE_WAIT_TIME1  = 1.1f;	// スライドエフェクトのディレイ時間
		/// <summary>
		/// Template prefabs shared by every instance: m_Enemy01Org is cloned for slot 0 and
		/// m_Enemy02Org for any other slot.
		/// </summary>
		static GameObject m_Enemy01Org  = null;
		static GameObject m_Enemy02Org = null;

		/// <summary>
		/// While this is true the jump timer is not counted down, so a jump begun at a JumpStart
		/// lasts until a JumpEnd hit rather than for JUMP_WAIT_TIME seconds.
		/// </summary>
		bool  m_BigJump;	// HUGEジャンプ判定フラグ
		float m_SlideCountWait1;	// スライド判定用カウンタ
		/// <summary>
		/// Seconds left in the current jump. Above zero means IsJumping is true, and only at
		/// exactly zero can a new jump or big jump begin.
		/// </summary>
		float m_JumpCountWait1;		// ジャンプ判定用カウンタ
		MeshRenderer m_ChaseBossShadow;
		GameObject m_body;
		GameObject m_FrontTireObj;
		GameObject m_RearTireObj;
		GameObject m_RightHandObj;
		cBossBehaviour		m_Behaviour;
		cBoss003Behaviour	m_Beh;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		/// <param name="obj">追いかけOBJ格納オブジェクト</param>
		public cChaseBoss003(GameObject obj)
		: base(obj)
		{
			// The static guard means only the first constructor after start-up or after unload
			// reads the prefabs; later ones reuse them.
			preload();
			m_SlideCountWait1 = 0.0f;
			m_JumpCountWait1 = 0.0f;
			m_BigJump = false;
			m_body = null;

			m_Z = 0f;				// カーブ用のZ補正値
			BossDistanceOffset = DISTANCE_OFFSET;
		}

		/// <summary>
		/// Static, so a single flag guards loading for all instances. unload resets it so that the
		/// next preload reads the prefabs again.
		/// </summary>
		static bool m_Loaded = false;
		public  static void preload()
		{
			if (!m_Loaded)
			{
				m_Enemy01Org = cResources.Load("Assets/ABResources/Chase/Boss/boss003.prefab") as GameObject;
				m_Enemy02Org = cResources.Load("Assets/ABResources/Chase/Boss/boss003B.prefab") as GameObject;
				m_Loaded = true;
			}
		}
		public  static void unload()
		{
			m_Enemy01Org  = null;
			m_Enemy02Org = null;
			m_Loaded = false;
		}


		/// <summary>
		/// デストラクタ
		/// </summary>
		~cChaseBoss003()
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
			// Without a map there are no stage parameters or layer settings to apply, so nothing
			// is spawned and null is returned.
			if (m_MakeMap == null)
			{
				return null;
			}
			m_Defense = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);

			Logger.info("cChaseBoss003 Entry " + parent.gameObject.name + " " + kind.ToString() + " " + slot.ToString());
			// Cleared first, so any kind other than BOSS003 makes the method return null.
			m_Object = null;
	
			switch (kind)
			{
			case cChaseItem.eItemKind.BOSS003:
				{
					m_Kind = kind;
					m_Type = eAIType.AI_NONE;
					// Slot 0 is the main boss; any other slot uses the B prefab.
					if (slot == 0) {
						m_Object = UnityEngine.Object.Instantiate (m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
					} else {
						m_Object = UnityEngine.Object.Instantiate (m_Enemy02Org, m_Enemy02Org.transform.position, m_Enemy02Org.transform.rotation) as GameObject;
					}
					Rebirth1.Map.cMap.SetReflection(m_Object);
					m_Beh = m_Object.GetComponentInChildren<cBoss003Behaviour>();
				
					// Bossのバイク本体は違和感があるので親を変える
					m_Object.transform.parent = parent;

					cChaseShadow shadow = m_Object.GetComponentInChildren<cChaseShadow>();
					m_ChaseBossShadow = shadow.gameObject.GetComponentInChildren<MeshRenderer>();

					// playbehaviourを探してプレイヤーのIDを設定
					cPlayerBehaviour[] players = m_Object.GetComponentsInChildren<cPlayerBehaviour>();
					foreach(cPlayerBehaviour player in players)
					{
						player.m_PlayerID = 1;
					}
					Transform[] allChildren = m_Object.GetComponentsInChildren<Transform>();
					// A later child with the same name overwrites an earlier match. A child named
					// body_core lands in the empty branch, so it is never taken as a tire or hand,
					// though it can still match BIKE_BODY_NAME because that test comes first.
					foreach (Transform child in allChildren) 
					{
						if (child.name == "emitter")
						{
							m_Emitter = child.gameObject;
						}
						else if (child.name == "signal")
						{
							m_Signal = child.gameObject;
						}
						else if (child.name == m_Beh.BIKE_BODY_NAME)
						{
							m_body = child.gameObject;
						}
						else if (child.name == "body_core")
						{
						}
						else if (child.name == m_Beh.FRONT_TIRE)
						{
							m_FrontTireObj = child.gameObject;
						}
						else if (child.name == m_Beh.REAR_TIRE)
						{
							m_RearTireObj = child.gameObject;
						}
						else if (child.name == m_Beh.RIGHT_HAND)
						{
							m_RightHandObj = child.gameObject;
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
					m_Behaviour = m_Beh;
					// An extra unit starts at the main boss behaviour's position and is given this
					// enemy and the map.
					if (slot > 0) {
						cBoss003Behaviour boss = (cBoss003Behaviour)m_MakeMap.GetBossBehaviour ();
						m_Beh.m_Slot = slot;
						// Lane example: with boss.m_BodyX = 0, slot 1 gives x = -2, which stays
						// -2. Slot 4 gives x = 1, which is not below 0 and becomes 2, so the main
						// boss's lane 0 is skipped.
						int x = slot - 3;
						m_Beh.m_X = boss.m_X;
						m_Beh.m_Z = boss.m_Z;
						m_Beh.m_BodyX = (x < boss.m_BodyX) ? x : x + 1;
						m_Beh.ChaseEnemy = this;
						m_Beh.SetMakeMap (m_MakeMap);
					} else {
						m_Beh.m_X = 2f;
					}

					SetupBossCollision(m_ObjControl, 1f, 2f, new Vector3(0, 1f, 0), slot);
					m_Rigidbody2D.mass = BOSS_MASS;;
					m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
					m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;
				}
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

			// The angle is applied before it is advanced, so the first frame shows 0 degrees.
			if (m_FrontTireObj != null)
			{
				m_FrontTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0, 0);
			}
			if (m_RearTireObj != null)
			{
				m_RearTireObj.transform.localRotation = Quaternion.Euler(m_TireAngle, 0, 0);
			}
			// 0.2 / 0.6 radians times 57.29576 is about 19.1 degrees per update. Subtracting 360
			// keeps the value bounded.
			m_TireAngle += (0.2f / TireRadius) * RADIAN2DEGREE;
			if (m_TireAngle >= 360)
			{
				m_TireAngle -= 360;
			}

			// During a wall attack the position copy, the fence checks and the timer countdown are
			// all skipped, so both timers hold their values until it ends.
			if (m_Type == eAIType.AI_WALL_ATTACK)
			{
				return;
			}
			m_X = m_Behaviour.m_X;
			m_Y = m_Behaviour.m_Y;
			m_Z = m_Behaviour.m_Z;

			// Each entry is a hit object whose cChaseCollision holds the object it touched.
			ArrayList fence = m_MakeMap.GetBossFenceHit();
			if (fence.Count > 0)
			{
				for (int i = 0; i < fence.Count; i++)
				{
					GameObject hit = fence[i] as GameObject;
					cChaseCollision chitcol = hit.GetComponentInChildren<cChaseCollision>();
					if (chitcol != null)
					{
						// The length test keeps Substring(0, 6) from throwing on short names; any
						// name starting with Tunnel is ignored.
						if(chitcol.m_OtherObject.name.Length >= 6)
						{
							if(chitcol.m_OtherObject.name.Substring(0, 6) == "Tunnel")
							{
								continue;
							}
						}
						
						// スライド判定
						if(chitcol.m_OtherObject.name == "SlideWall")
						{
							// A slide starts only when the upper collider bikecollisionU touches
							// the wall and no slide is running. The effect is parented to the boss
							// so that it follows it.
							if( m_SlideCountWait1 == 0.0f && hit.name == "bikecollisionU" )
							{
								// スライド壁にのったらスライド演出開始
								m_SlideCountWait1 = SLIDE_WAIT_TIME1;
							
								// スライドエフェクト挿入
								GameObject suki = m_MakeMap.GetChasePlayer().GetEff_Slide_00();
								GameObject hideEffect = UnityEngine.Object.Instantiate( suki, m_Object.transform.position, m_Object.transform.rotation ) as GameObject;
								hideEffect.transform.parent = m_Object.transform;
							
								// ジャンプ中ならエンドになるまでキャンセル
								m_JumpCountWait1 = 0.0f;
							}
						}
						// ジャンプ判定
						else
						{
							// ジャンプ判定中は何もしない
							if( m_JumpCountWait1 >0.0f )
							{
								// HUGEジャンプエンド来たら強制リセット > HUGEの時にバグるので終端が着たら倒しちゃえ
								if(chitcol.m_OtherObject.name == "JumpEnd")
								{
									// A JumpEnd during a jump restores the shadow, ends a big jump
									// and leaves 0.01 s. The break skips any remaining hits this
									// frame. At 60 fps (deltaTime about 0.0167), the countdown
									// below takes the timer under zero and clamps it the same
									// frame.
									m_ChaseBossShadow.enabled = true;
									m_BigJump = false;
									m_JumpCountWait1 = 0.01f;
									break;
								}
							}
							// リセットタイミング
							else if( m_JumpCountWait1 == 0.0f && hit.name == "bikecollisionD" && chitcol.m_OtherObject.name == "JumpStart" )
							{
								// The lower collider touching JumpStart makes this a big jump: the
								// shadow is hidden and the timer is frozen. The block below still
								// sets 0.5 s and spawns the flame.
								m_ChaseBossShadow.enabled = false;
								m_BigJump = true;
							}
							
							// Any other hit while idle, except JumpEnd, starts an ordinary 0.5 s
							// jump and cancels a slide.
							if( m_JumpCountWait1 == 0.0f && chitcol.m_OtherObject.name != "JumpEnd" )
							{
								m_JumpCountWait1 = JUMP_WAIT_TIME;
							
								// ジャンプエフェクト挿入
								GameObject jump = m_MakeMap.GetChasePlayer().GetEff_AfterFire_Jump_Demo();
								if(jump != null)
								{
									GameObject flame = UnityEngine.Object.Instantiate( jump, m_body.transform.position, m_body.transform.rotation ) as GameObject;
									flame.transform.parent  = m_body.transform;
									flame.transform.localPosition = new Vector3(0, 0, 0);
									// The flame sits at the body origin, turned 270 degrees about
									// Y relative to the body.
									flame.transform.localRotation = Quaternion.Euler(0, 270, 0);
								}
							
								// スライド中ならスライド中止
								m_SlideCountWait1 = 0.0f;
							}
						}
					}
				}
			}


			// Both timers count down in seconds and clamp at zero, the exact idle value that the
			// checks above compare against.
			m_SlideCountWait1 -= Time.deltaTime;
			if (m_SlideCountWait1 < 0.0f)
			{
				m_SlideCountWait1 = 0.0f;
			}
			if (!m_BigJump) {
				m_JumpCountWait1 -= Time.deltaTime;
			}
			if (m_JumpCountWait1 < 0.0f)
			{
				m_JumpCountWait1 = 0.0f;
			}
		}

		/// <summary>
		/// スライド中かどうか
		/// </summary>
		/// <returns>true:スライド中</returns>
		public override bool IsSliding()
		{
			// True for up to 1.1 s after a slide starts, unless a jump cuts it short.
			return (m_SlideCountWait1 > 0.0f );
		}

		/// <summary>
		/// ジャンプ中かどうか
		/// </summary>
		/// <returns>true:ジャンプ中</returns>
		public override bool IsJumping()
		{
			// Stays true for the whole of a big jump, because the timer is frozen until JumpEnd.
			return (m_JumpCountWait1 > 0.0f );
		}
		/// <summary>
		/// Null when no child matched m_Beh.RIGHT_HAND.
		/// </summary>
		public GameObject RightHand {
			get {
				return m_RightHandObj;
			}
		}
		/// <summary>
		/// Exposes the inherited DestroyCollision to outside callers.
		/// </summary>
		public void DestroyCollision2D() {
			DestroyCollision();
		}

	}
}
