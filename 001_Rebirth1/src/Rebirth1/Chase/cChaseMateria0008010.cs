/*
 * Poison attack projectile. EntryDirect spawns the poison effect, plays its fire sound, and spawns
 * and registers a cChaseMateria0008011 at the same coordinates. UpdateEnemy keeps the effect for
 * LIFE_TIME seconds and then destroys it. The prefab is cached statically by preload and released
 * by unload.
 */
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Chase;

namespace Rebirth1.Chase
{
	public class cChaseMateria0008010 : cChaseEnemy
	{
		private enum eACID : int
		{
			SE_FIRE = 0,
		}

		private const float LIFE_TIME = 5;
		private static GameObject m_BulletOrg = null;
		private static bool m_Loaded = false;
		private float m_BulletSpeed;
		private cChaseAudioClip m_AudioClip;

		
		public cChaseMateria0008010(GameObject obj) : base(obj)
		{
			//オブジェクトの起動
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded)
			{
				m_BulletOrg = Sys.cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Poison/Poison.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_BulletOrg = null;
			m_Loaded = false;
		}

		~cChaseMateria0008010()
		{
		}

		/// <summary>
		/// Returns null without spawning anything if the prefab has not been loaded. The effect
		/// uses the prefab's own position and rotation under parent. x, y and z only set the stored
		/// coordinates and the companion's spawn point.
		/// </summary>
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (null == m_BulletOrg){
				return null;
			}
			m_X = x;
			m_Y = y;
			m_Z = z;
			m_Object = GameObject.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;
			m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();
			SetCollisionSingleHit(true);
			// The fire sound is skipped when the prefab has no cChaseAudioClip child.
			if (m_AudioClip != null){
				cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_FIRE], false, false);
			}
			
			GetObjControl();

			cChaseMateria0008011 materia0008011 = new cChaseMateria0008011(m_MakeMap.gameObject);
			if (materia0008011 != null)
			{
				GameObject obj = materia0008011.EntryDirect(m_MakeMap.gameObject.transform, x, y, z);
				if (obj == null){
					materia0008011 = null;
				}
				else{
					m_MakeMap.AddBullets(materia0008011);
				}
			}
			
			m_State = eAIState.AI_STATE_APPEAR;
			return m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			
			bool isHomingArea = false;
			switch(m_State)
			{
			// APPEAR lasts one update and starts the 5 second countdown.
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;
				break;
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0.0f) avs -= deltaTime;
				if (avs <= 0.0f){
					avs = 0.0f;
					GameObject.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
}
