// ChaseBullet
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	//	------------------------------------------
	//	ボス 014 Type2 接触判定
	//	------------------------------------------
	public class cChaseBullet0541 : cChaseEnemy {
		private const float WALL_LIMIT = 2.7f;
		private const float DEFAULT_LIFE = 3.0f;

		/// <summary>
		/// Prefab template shared by all instances and cloned by EntryDirect; it stays null until
		/// preload runs.
		/// </summary>
		private static GameObject m_Eff_00Org = null;
		/// <summary>
		/// Loaded and cleared together with m_Eff_00Org by preload and unload.
		/// </summary>
		private static GameObject m_Bomb_Org = null;
		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss014_Type002/";
		
		/// <summary>
		/// Guards preload so the loads run once; unload resets it so a later preload loads again.
		/// </summary>
		private static bool m_Loaded = false;
		
		public float COLLISION_SCALE = 1.0f;
		public float COLLISION_RADIUS = 0.5f;
		
		public bool m_Wait;
		private float m_time1;
		
		private cBoss054Behaviour m_Beh;
		private GameObject m_AnimObj;

		//	コンストラクタ
		public cChaseBullet0541(GameObject obj) : base(obj)
		{
			preload();	//	NGUIツールから呼ばれるのでここで preload する
		}
		
		public static void preload()
		{
			if (!m_Loaded) {
				m_Eff_00Org = cResources.Load(
					EFFPATH + "Eff_Boss014_Type002_GrandShock_00.prefab", typeof(GameObject)) as GameObject;
				m_Bomb_Org = cResources.Load(
					EFFPATH + "Eff_Boss014_Type002_rockFall_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		/// <summary>
		/// Drops the static references and clears the flag, so the next constructor or preload call
		/// reloads both prefabs.
		/// </summary>
		public static void unload()
		{	//ロードの順番とLSのカウントに注意
			m_Eff_00Org = null;
			m_Bomb_Org = null;
			m_Loaded = false;
		}
		
		//	デコンストラクタ
		~cChaseBullet0541()
		{
		}
		
		/// <summary>
		/// Clones the shock-wave prefab under parent at the prefab's own position and rotation, and
		/// sets every enabled animation state and every particle system to play at speed. It then
		/// sets a lifetime of 3/speed seconds, so speed must be nonzero and preload must have
		/// filled m_Eff_00Org. For example, speed 1.5 plays the effect 1.5 times faster and removes
		/// it after 2 seconds.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, float speed)
		{
			m_Object = GameObject.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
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
			// Takes the first transform named "anim" in hierarchy order; m_AnimObj is not assigned
			// if no child matches.
			foreach (Transform t in trans) {
				if (t.name == "anim") {
					m_AnimObj = t.gameObject;
					break;
				}
			}
			
			// The cast throws if the map's current boss behaviour is not a cBoss054Behaviour.
			m_Beh = (cBoss054Behaviour)m_MakeMap.GetBossBehaviour();
			
			m_State = eAIState.AI_STATE_ACCEL1;
			
			avs = (3.0f) / speed;
			
			return m_Object;
		}
		
		/// <summary>
		/// Only ACCEL1 does work. It counts avs down by frame time, and on the frame avs goes below
		/// zero it destroys the instance, drops both references and parks in AI_STATE_NONE, where
		/// later calls do nothing.
		/// </summary>
		public override void UpdateEnemy(float px, float pz)
		{
			float dt = Time.deltaTime;
			
			switch (m_State) {

				case eAIState.AI_STATE_ACCEL1:
					if (avs > 0f) {
						avs -= dt;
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
			// Leaves a tiny positive lifetime so the next ACCEL1 update takes the normal teardown
			// path as soon as one frame's dt exceeds 0.001.
			avs = 0.001f;
		}
	}
}
