/*
 * Spawns a single effect object from a prefab cached in static fields and removes it after a fixed
 * lifetime. The constructor preloads the prefab, and EntryDirect instantiates it under the given
 * parent and sets the APPEAR state. Each UpdateEnemy call then advances a small state machine:
 * APPEAR arms the timer, and ACCEL1 counts it down and destroys the object.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	public class cChaseMateria0008011 : cChaseEnemy
	{
		private const float LIFE_TIME = 10.0f;
		private const float WALL_LIMIT = 2.7f;

		private static GameObject m_BulletOrg = null;

		/// <summary>
		/// Shared by every instance; once true, further preload calls skip the load until unload
		/// clears the cache.
		/// </summary>
		private static bool m_Loaded = false;

		public cChaseMateria0008011(GameObject obj) : base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Poison/Poison_ShootOut.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_BulletOrg = null;
			m_Loaded = false;
		}

		~cChaseMateria0008011()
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
			
			// The copy takes the prefab's own position and rotation; x, y and z are only kept in
			// m_X, m_Y and m_Z.
			m_Object = (GameObject)GameObject.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation);
			m_Object.transform.parent = parent;
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return m_Object;
		}
		
		public override void UpdateEnemy(float px, float pz)
		{
			float dt;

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
