/*
 * Plays a one-shot hit effect with a sound and removes it after a fixed lifetime, using the same
 * load, spawn and countdown flow as cChaseMateria0008011. The prefab is loaded once into a static
 * cache. EntryDirect instantiates it, looks up its audio clip holder and plays the first clip at
 * the new object. UpdateEnemy arms a timer on the first call and destroys the object when the
 * timer runs out.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	public class cChaseMateria0008012 : cChaseEnemy
	{
		private const float LIFE_TIME = 10.0f;
		private const float WALL_LIMIT = 2.7f;

		private static GameObject m_BulletOrg = null;

		private static bool m_Loaded = false;

		private cChaseAudioClip		m_AudioClip = null;

		public cChaseMateria0008012(GameObject obj) : base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Poison/Poison_hit.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_BulletOrg = null;
			m_Loaded = false;
		}

		~cChaseMateria0008012()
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
			
			// The prefab is expected to carry a cChaseAudioClip in its children with at least one
			// clip, since index 0 is played right after.
			m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
			
			GetObjControl();
			
			cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[0], false, false);
			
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
