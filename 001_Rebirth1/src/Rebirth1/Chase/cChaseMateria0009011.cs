/*
 * Shows a comet hit effect at a parent transform for three seconds and plays its hit sound scaled
 * by an attribute value. The prefab is loaded once into a static cache. EntryDirect copies it to
 * the parent's position and rotation. The first UpdateEnemy call arms the timer and passes the
 * stored value to mbChaseLoadAudio.PlayHit.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	public class cChaseMateria0009011 : cChaseEnemy
	{
		private const float LIFE_TIME = 3.0f;
		private const float WALL_LIMIT = 2.7f;

		private static GameObject m_Bullet01Org = null;

		private static bool m_Loaded = false;

		private float m_AttributeEffect = 1.0f;

		public cChaseMateria0009011(GameObject obj, float AttributeEffect) : base(obj)
		{
			preload();
			m_AttributeEffect = AttributeEffect;
		}

		private void PlayAttributeEffect()
		{
			// Does nothing before EntryDirect or after the object has been destroyed, and also
			// when the object has no mbChaseLoadAudio component.
			if (m_Object == null)
			{
				return;
			}
			
			mbChaseLoadAudio mb = m_Object.GetComponent<mbChaseLoadAudio>();
			if (mb != null)
			{
				mb.PlayHit(m_AttributeEffect);
			}
		}
		
		public static void preload()
		{
			if (m_Loaded == false)
			{
				m_Bullet01Org = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Comet01/Comet01_01_hit.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Bullet01Org = null;
			m_Loaded = false;
		}

		~cChaseMateria0009011()
		{
		}

		/// <summary>
		/// The extra level parameter makes this an overload, not an override, so code holding only
		/// a cChaseEnemy reference reaches the base four-argument EntryDirect instead.
		/// </summary>
		public GameObject EntryDirect(Transform parent, float x, float y, float z, int level)
		{
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			m_Object = (GameObject)GameObject.Instantiate(m_Bullet01Org, parent.position, parent.rotation);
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

					PlayAttributeEffect();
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
