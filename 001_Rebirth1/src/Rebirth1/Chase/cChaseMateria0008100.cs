/*
 * Spawns a poison effect that lasts five seconds and, alongside it, a separate
 * cChaseMateria0008011 effect that the map updates on its own. EntryDirect instantiates the cached
 * prefab, then creates the second effect at the same coordinates under the map object and
 * registers it with AddBullets. That effect's ten-second lifetime therefore runs independently of
 * this one. UpdateEnemy arms and counts down the timer like the other effect classes.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	public class cChaseMateria0008100 : cChaseEnemy
	{
		private enum eACID
		{
			SE_FIRE = 0,
			SE_FIRE_LOOP,
		};

		private const float LIFE_TIME = 5.0f;

		private static GameObject m_BulletOrg = null;

		private static bool m_Loaded = false;

		private cChaseAudioClip		m_AudioClip = null;

		public cChaseMateria0008100(GameObject obj) : base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Poison/Poison_All.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_BulletOrg = null;
			m_Loaded = false;
		}

		~cChaseMateria0008100()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_BulletOrg == null)
			{
				return null;
			}
			
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			m_Object = (GameObject)GameObject.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation);
			m_Object.transform.parent = parent;
			
			m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
			
			GetObjControl();
			
			cChaseMateria0008011 pcm = new cChaseMateria0008011(m_MakeMap.gameObject);
			if (pcm != null)
			{
				// A null return means that effect's prefab failed to load; the effect is then
				// dropped instead of being registered, and this one still spawns.
				GameObject retObj = pcm.EntryDirect(m_MakeMap.gameObject.transform, x, y, z);
				if (retObj == null)
				{
					pcm = null;
				}
				else
				{
					m_MakeMap.AddBullets(pcm);
				}
			}
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return m_Object;
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			float dt;
			bool breakFlag = false;

			// 経過時間を取得
			dt = Time.deltaTime;

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					avs = LIFE_TIME;
					break;
				case eAIState.AI_STATE_ACCEL1:
					if (avs > 0.0f)
					{
						avs -= dt;
					}
					if (avs <= 0.0f)
					{
						// Clamps the remaining time so it does not stay negative after the last
						// frame's subtraction.
						avs = 0.0f;
						
						UnityEngine.Object.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						
						m_State = eAIState.AI_STATE_NONE;
					}
					break;
			}
		}
	}
}
