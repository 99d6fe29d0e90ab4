/*
 * Spawns a one-shot hit effect. The prefab is loaded once into a static field that every instance
 * shares. EntryDirect instantiates it under a parent and sets AI_STATE_APPEAR. On its first update
 * UpdateEnemy plays the hit sound, then counts down LIFE_TIME and destroys the object. EntryDirect
 * has to run first, because it sets the state that starts this sequence.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	//====================================================================================================
	// クエイク・ギア
	//====================================================================================================
	public class cChaseMateria0010011 : cChaseEnemy
	{
		/// <summary>
		/// Prefab shared by all instances. It stays null until preload succeeds, and while it is
		/// null EntryDirect returns null.
		/// </summary>
		private static GameObject m_BulletOrg = null;

		private const float LIFE_TIME = 2.0f;
		private const float WALL_LIMIT = 2.7f;

		/// <summary>
		/// Guards preload so the asset is loaded only once. unload clears it so the next preload
		/// loads again.
		/// </summary>
		private static bool m_Loaded = false;
		/// <summary>
		/// Multiplier handed to the audio component's PlayHit when the effect appears.
		/// </summary>
		private float m_AttributeEffect = 1.0f;

		public cChaseMateria0010011(GameObject obj, float AttributeEffect)
			: base(obj)
		{
			preload();
			m_AttributeEffect = AttributeEffect;
		}

		private void PlayAttributeEffect()
		{
			if (m_Object == null) {
				return;
			}

			// The sound is skipped when the spawned prefab has no mbChaseLoadAudio component.
			mbChaseLoadAudio chLoadAudio = m_Object.GetComponent<mbChaseLoadAudio>();
			if (chLoadAudio != null) {
				chLoadAudio.PlayHit(m_AttributeEffect);
			}

		}

		public static void preload()
		{
			if (!m_Loaded) {
				m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Quake01/Quake01_00_hit.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			// Clearing the flag together with the prefab means the next construction reloads the
			// asset instead of instantiating null.
			m_BulletOrg = null;

			m_Loaded = false;
		}

		~cChaseMateria0010011()
		{
		}

		//====================================
		// バレット発生
		//====================================
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_BulletOrg == null) {
				return null;
			}
			m_X = x;
			m_Y = y;
			m_Z = z;

			// Spawns at the prefab's own stored position and rotation. The x, y and z arguments
			// are kept only in m_X, m_Y and m_Z.
			m_Object = UnityEngine.Object.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;

			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		//====================================
		// 更新
		//====================================
		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;

			switch (m_State) {
			//----------------------
			case eAIState.AI_STATE_APPEAR:
				// The appear state lasts exactly one update: it starts the life timer and the
				// sound, and the next frame enters the countdown.
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;
				PlayAttributeEffect();
				break;

			//----------------------
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0) {
					avs -= deltaTime;
				}
				// With LIFE_TIME 2.0 at 60 frames per second, the object is removed after about
				// 120 frames. Clearing the references and setting AI_STATE_NONE stops later
				// updates from touching the destroyed object.
				if (avs <= 0) {
					GameObject.Destroy(m_Object);
					m_Object	= null;
					m_ObjControl = null;
					m_State		= eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
}
