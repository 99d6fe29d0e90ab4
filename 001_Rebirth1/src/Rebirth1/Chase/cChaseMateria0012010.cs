/*
 * Implements a barrier effect that follows the player. The constructor maps the ID to one of five
 * prefabs. EntryDirect spawns the barrier at the player, publishes its Eff_MagicBarrierPara2
 * component through the static cChaseMateria0012Beh.m_BarrierParam, and gives it the lifetime.
 * Each update moves the barrier with the player and holds its own timer at least one second above
 * the component's remaining life. When that life drops below 0.01, it plays an erase or break
 * sound and clears the shared statics. The last second then runs out and the object is destroyed.
 * SetLife depends on the static that EntryDirect fills.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	//====================================================================================================
	// バリア
	//====================================================================================================
	public class cChaseMateria0012010 : cChaseEnemy
	{
		private static GameObject[] m_BulletOrgs = new GameObject[5];

		private const float FADE_TIME = 1.0f;
		private const int DATA_NUM = 5;

		private const string SE_BARRIER_ERASE = "se_magic_barrier_erase";	// バリア消滅音.
		private const string SE_BARRIER_BREAK = "se_magic_barrier_break";	// バリア物理防御で防御して破壊された時の音.

		private cMateriaAction		m_MateriaAction;
		private eMateria			m_ID;
		/// <summary>
		/// Stays -1 unless the ID is one of the five barrier IDs. EntryDirect indexes the prefab
		/// array with it.
		/// </summary>
		private int					m_PrefabIndex = -1;
		private cChaseMateria0012Beh	m_Beh;
		/// <summary>
		/// Lifetime in seconds. The internal timer runs one second longer than this.
		/// </summary>
		private float	m_LifeTime = 5.0f;

		public cChaseMateria0012010(GameObject obj, eMateria id, cMateriaAction materiaAction, cChaseMateria0012Beh beh)
			: base(obj)
		{
			m_Beh					= beh;
			m_ID					= id;
			m_MateriaAction			= materiaAction;
			m_PrefabIndex			= -1;
			switch (m_ID) {
			case eMateria.Barrier:
				m_PrefabIndex = 0;
				break;
			case eMateria.Barrier_02:
				m_PrefabIndex = 1;
				break;
			case eMateria.Barrier_03:
				m_PrefabIndex = 2;
				break;
			case eMateria.Barrier_04:
				m_PrefabIndex = 3;
				break;
			case eMateria.Barrier_05:
				m_PrefabIndex = 4;
				break;
			}

			preload();
		}
	
		public static void preload()
		{
			// Only slot 0 is tested to decide whether all five prefabs need loading.
			if (m_BulletOrgs[0] == null) {
				for (int i = 0; i < DATA_NUM; i++) {
					string fileName = "Assets/ABResources/Chase/Effect/Player/Magic/Support/Barrier/Barrier01_0" + (i + 1).ToString() + ".prefab";
					m_BulletOrgs[i] = cResources.Load(fileName, typeof(GameObject)) as GameObject;
				}
			}
		}
		public static void unload()
		{
			for (int i = 0; i < DATA_NUM; i++) {
				m_BulletOrgs[i] = null;
			}
		}

		~cChaseMateria0012010()
		{
		}

		//====================================
		// バレット発生
		//====================================
		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			m_X = x;
			m_Y = y;
			m_Z = z;

			Transform tra = m_MakeMap.GetPlayer().transform;
			// Spawns at the player's position and rotation, then attaches under the parent.
			m_Object = UnityEngine.Object.Instantiate(m_BulletOrgs[m_PrefabIndex], tra.position, tra.rotation) as GameObject;
			m_Object.transform.parent = parent;

			// Records the object's instance ID on an added component.
			mbChaseInstanceID	mii = m_Object.AddComponent<mbChaseInstanceID>();
			mii.m_InstanceID		= m_Object.GetInstanceID();

			// Stored in a static field, so only one barrier's parameters are tracked at a time.
			cChaseMateria0012Beh.m_BarrierParam = m_Object.GetComponentInChildren<Eff_MagicBarrierPara2>();
			cChaseMateria0012Beh.m_BarrierParam.m_barrierLifeTime = m_LifeTime;

			SetCollisionSingleHit(true);
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		public void SetLife(float life)
		{
			m_LifeTime = life;
			// The extra second keeps the object alive after the barrier's own life reaches zero.
			avs = m_LifeTime + 1.0f;
			cChaseMateria0012Beh.m_BarrierParam.m_barrierLifeTime = m_LifeTime;
		}

		//====================================
		// 更新
		//====================================
		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			bool isLimit = false;

			switch (m_State) {
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				// Resets the timer from m_LifeTime when the barrier appears. A SetLife call made
				// before this update still applies, because it changed m_LifeTime.
				avs = m_LifeTime + 1.0f;
				break;

			case eAIState.AI_STATE_ACCEL1:
				isLimit = CheckCollisionOff();
				// Moves with the player along x and z.
				m_X = px;
				m_Z = m_MakeMap.GetPlayerZ();
				if (avs > 0) {
					float prevAvs = avs;
					avs -= deltaTime;
					if (cChaseMateria0012Beh.m_BarrierParam != null) {
						cChaseMateria0012Beh.m_TimeLeft = cChaseMateria0012Beh.m_BarrierParam.m_barrierLifeTime;
						// Keeps the timer from falling below the barrier's remaining life plus
						// one. For example, with 2.5 seconds left, avs is held at 3.5 or more.
						if (avs < cChaseMateria0012Beh.m_TimeLeft + 1.0f) {
							avs = cChaseMateria0012Beh.m_TimeLeft + 1.0f;
						}
						if (cChaseMateria0012Beh.m_BarrierParam.m_barrierLifeTime < 0.01f) {
							Transform parent = cChaseMateria0012Beh.m_BarrierParam.gameObject.transform.parent;
							cChaseAudioClip cac = parent.gameObject.GetComponentInChildren<cChaseAudioClip>();
							if (cac != null) {
								// HP above zero means the barrier ran out of time and plays the
								// erase sound. Otherwise the barrier was broken and plays the
								// break sound.
								if (cChaseMateria0012Beh.m_HP > 0) {
									cac.PlayAudio(SE_BARRIER_ERASE);
								}
								else {
									cac.PlayAudio(SE_BARRIER_BREAK);
								}
							}
							cChaseMateria0012Beh.m_TimeLeft = 0;
							cChaseMateria0012Beh.m_HP = 0;
							// Clearing the static field stops this block from running again. The
							// timer then counts down its last second.
							cChaseMateria0012Beh.m_BarrierParam = null;
						}
					}
				}
				if (avs <= 0) {
					avs = 0;
					UnityEngine.Object.Destroy(m_Object);
					m_Object	= null;
					m_ObjControl = null;
					m_State		= eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}
}
