// ChaseEnemyBullet
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//	------------------------------------------
	//	ボス 015 Type1 AOE
	//	------------------------------------------
	public class cChaseBullet0572 : cChaseEnemy {
		/// <summary>
		/// Written into DistanceMin after an auto jump so the shared minimum is lifted far above
		/// any real distance.
		/// </summary>
		private const float LARGE_NUM = 10000000.0f;
		private const float WALL_LIMIT = 2.7f;
		private const float DEFAULT_LIFE = 5.0f;
		
		private static GameObject m_Eff_00Org = null;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss015_Type001/";
		
		private static bool m_Loaded = false;
		
		public float COLLISION_SCALE = 1.0f;
		public float COLLISION_RADIUS = 0.5f;
		/// <summary>
		/// Extra margin on top of COLLISION_RADIUS for the auto-play jump test, so by default the
		/// jump is pressed within 2.0 while a hit needs under 0.5.
		/// </summary>
		private float SEMI_COLLISION_RADIUS = 1.5f;
		
		public bool m_Wait;
		private float m_time1;
		/// <summary>
		/// Set once the auto jump fires; after that this wave neither hits nor lowers DistanceMin.
		/// </summary>
		private bool m_SemiAuto;
		
		private cBoss057Behaviour m_Beh;
		private GameObject m_AnimObj;

		//	コンストラクタ
		public cChaseBullet0572(GameObject obj) : base(obj)
		{
			preload();	//	NGUIツールから呼ばれるのでここで preload する
		}
		
		public static void preload()
		{
			if (!m_Loaded) {
				m_Eff_00Org = cResources.Load(
					EFFPATH + "Eff_Boss015_Type001_ShockWave_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{	//ロードの順番とLSのカウントに注意
			m_Eff_00Org = null;
			m_Loaded = false;
		}
		
		//	デコンストラクタ
		~cChaseBullet0572()
		{
		}
		
		/// <summary>
		/// Returns null when the prefab is not loaded. Otherwise it clones the shock wave, sets
		/// every enabled animation and particle system to play at speed, plays the ground-hit
		/// sound, and sets a lifetime of DEFAULT_LIFE/speed, so speed 2 gives 2.5 s.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, float speed)
		{
			if (m_Eff_00Org == null) {
				Logger.info("cChaseBullet0572 NULL");
				return null;
			}
			
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			if (m_Eff_00Org == null) {
				Logger.info("cChaseBullet0572 Instantiate NULL");
				return null;
			}
			m_Object.transform.parent = parent;
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GetObjControl ();
			
			Animation[] anims = m_Object.GetComponentsInChildren<Animation>();
			foreach (Animation anim in anims) {
				foreach (AnimationState state in anim) {
					if (state.enabled) {
						state.speed = speed;
					}
				}
			}
			ParticleSystem[] ps = m_Object.GetComponentsInChildren<ParticleSystem>();
			foreach (ParticleSystem p in ps) {
				p.playbackSpeed = speed;
			}
			//
			Transform[] trans = m_Object.GetComponentsInChildren<Transform>();
			foreach (Transform t in trans) {
				if (t.name == "anim") {
					m_AnimObj = t.gameObject;
					break;
				}
			}
			
			m_Beh = (cBoss057Behaviour)m_MakeMap.GetBossBehaviour();
			m_Beh.PlayAudio(m_Beh.SE_G_HIT, m_Object);

			m_State = eAIState.AI_STATE_ACCEL1;
			
			avs = DEFAULT_LIFE / speed;

			// 当たり判定表示
			if (m_AnimObj != null && Rebirth1_Debug.cDebugSetting.showCollision) {
				mbChaseDispCollider mbD = m_AnimObj.AddComponent<mbChaseDispCollider>();
				mbD.m_Shape = mbChaseDispCollider.eShapeType.TORUS;
				mbD.m_Color = new Color(1f, 0f, 0f, 0.3f);
				mbD.m_TorusCenter = Vector3.zero;
				mbD.m_TorusR1 = COLLISION_SCALE;
				mbD.m_TorusR2 = COLLISION_RADIUS;
			}
			
			return m_Object;
		}
		
		/// <summary>
		/// The ring's hit test measures the player's gap to the ring line, not to its center, and
		/// is skipped while the player is jumping.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;
			
			switch (m_State) {
				case eAIState.AI_STATE_ACCEL1:
					if (avs > 0f) {
						avs -= dt;
						// 当たり判定
						if (m_AnimObj != null && !m_MakeMap.IsJumping() && !m_MakeMap.PlayerInvincible && m_Beh.DistanceMin > 0f) {
							float oneLane = m_MakeMap.GetLaneSize();
							float oneZ = 0.3f;
							float x1 = m_X * oneLane;
							float z1 = m_Z * oneZ;
							float x2 = m_MakeMap.GetPlayerX() * oneLane;
							float y2 = m_MakeMap.GetPlayerY();
							float z2 = m_MakeMap.GetPlayerZ() * oneZ;
							Vector3 vecterP = new Vector3(x2 - x1, y2 - m_Y, z2 - z1);
							// The ring radius follows the anim child's x scale. The absolute value
							// makes positions inside and outside the ring both give a positive
							// gap: a player 3.2 from the center of a radius-3 ring gets dist 0.2,
							// which is under the default 0.5.
							float curScale = m_AnimObj.transform.localScale.x * COLLISION_SCALE;
							float dist = Mathf.Abs(vecterP.magnitude - curScale);
							if (!m_SemiAuto) {
								// Auto-play only: when the player is in range, not paralyzed, not
								// in no-op or damage wait, this presses jump once.
								if (dist < (COLLISION_RADIUS + SEMI_COLLISION_RADIUS) && cChasePlayer.ParalyzeCount == 0f && !cMakeMap.PlayerNoOp() && m_MakeMap.ChasePlayer.DamageWaitCount == 0f && cMakeMap.m_IsAutoPlay) {
									m_MakeMap.InputJump = true;
									m_Beh.DistanceMin = LARGE_NUM;
									m_SemiAuto = true;
								} else if (dist < COLLISION_RADIUS && cBoss057Behaviour.m_Bomb_Org != null) {
									Transform tra = m_MakeMap.GetPlayer().transform;
									GameObject obj = GameObject.Instantiate(cBoss057Behaviour.m_Bomb_Org, tra.position, tra.rotation) as GameObject;
									obj.transform.parent = tra;
									cChaseAttackInfo attackInfo = obj.AddComponent<cChaseAttackInfo>();
									attackInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_A;
									attackInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_A);
									m_Beh.DistanceMin = 0f;
								}
							}
							if (m_Beh.DistanceMin > dist && !m_SemiAuto) {
								m_Beh.DistanceMin = dist;
							}
						}
						if (avs < 0f) {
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
		
		//	消えるまで残り僅か
		public void KillSoon () {
			// Leaves a tiny lifetime so the next ACCEL1 update destroys the wave through the
			// normal path.
			avs = 0.001f;
		}
	}
}
