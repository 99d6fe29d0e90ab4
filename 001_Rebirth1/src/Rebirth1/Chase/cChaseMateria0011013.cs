/*
 * Implements a single smoke piece of the row that cChaseMateria0011012 spawns. preload loads five
 * level prefabs into a shared array, and EntryDirect picks one by level and clamps the target x to
 * the walls. On its first update the smoke plays its hit sound. After that, each frame it moves
 * m_X toward the target through cMakeMap.ApproximateValue and sets the public m_MoveDone, which
 * the spawner reads. The object is destroyed after seven seconds.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	//====================================================================================================
	// デッドリージャーニー
	//====================================================================================================
	public class cChaseMateria0011013 : cChaseEnemy
	{
		private static GameObject[] m_BulletOrgs = null;

		private const float LIFE_TIME = 7.0f;
		private const float WALL_LIMIT = 2.7f;

		private static bool m_Loaded = false;

		/// <summary>
		/// Read by cChaseMateria0011012 to stop resizing the shared collider. It is reset to false
		/// by EntryDirect.
		/// </summary>
		public bool				m_MoveDone;
		private float			m_TX;
		/// <summary>
		/// Nothing in this class assigns it, so the hit sound always uses 1.0.
		/// </summary>
		private float m_AttributeEffect = 1.0f;

		public cChaseMateria0011013(GameObject obj)
			: base(obj)
		{
			preload();
		}

		private void PlayAttributeEffect()
		{
			if (m_Object == null) {
				return;
			}

			mbChaseLoadAudio chLoadAudio = m_Object.GetComponent<mbChaseLoadAudio>();
			if (chLoadAudio != null) {
				chLoadAudio.PlayHit(m_AttributeEffect);
			}

		}

		public static void preload()
		{
			if (!m_Loaded) {
				m_BulletOrgs = new GameObject[5];
				for (int i = 0; i < 5; i++) {
					// Builds the five names with suffixes 01 to 05 from index 0 to 4.
					string fileName = "Assets/ABResources/Chase/Effect/Player/Magic/Attack/Bio01/Bio01_0" + (i + 1).ToString() + "_Diffusion.prefab";
					m_BulletOrgs[i] = cResources.Load(fileName, typeof(GameObject)) as GameObject;
				}
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_BulletOrgs = null;

			m_Loaded = false;
		}

		~cChaseMateria0011013()
		{
		}

		//====================================
		// バレット発生
		//====================================
		public GameObject EntryDirect(Transform parent, float x, float y, float z, int level, int slot, float tx)
		{
			if (m_BulletOrgs == null) {
				return null;
			}
			// level must be 0 to 4, matching the five loaded prefabs.
			if (m_BulletOrgs[level] == null) {
				return null;
			}

			m_X = x;
			m_Y = y;
			m_Z = z;
			// Keeps the target inside the walls. For example, a tx of -3.0 becomes -2.7.
			m_TX = Mathf.Clamp(tx, -WALL_LIMIT, WALL_LIMIT);

			m_Object = UnityEngine.Object.Instantiate(m_BulletOrgs[level], parent.position, parent.rotation) as GameObject;
			m_Object.transform.parent = parent;

			GetObjControl();
			m_State		= eAIState.AI_STATE_APPEAR;
			m_MoveDone	= false;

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
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;
				PlayAttributeEffect();
				break;

			//----------------------
			case eAIState.AI_STATE_ACCEL1:
				// Movement happens only while life remains.
				if (avs > 0) {
					avs -= deltaTime;
					if (!m_MoveDone) {
						cMakeMap.ApproximateValue(ref m_X, m_TX, 0.1f);
						// m_MoveDone is set only when m_X equals the target exactly.
						if (m_X == m_TX) {
							m_MoveDone = true;
						}
					}
				}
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
