/*
 * Drives a comet attack that lasts seven seconds and applies a bomb effect to the player if the
 * player comes within reach of it. The constructor picks one of five comet prefabs from the
 * materia id and loads it, plus the shared bomb prefab, into a static array. EntryDirect builds an
 * empty root holding a copy of the comet prefab and remembers its child named playerBomb. On each
 * update in the ACCEL1 state, CheckPlayer runs a sphere distance test against the player before
 * the lifetime countdown. The object is destroyed when the time runs out.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	public class cChaseMateria0009010 : cChaseEnemy
	{
		private const float LIFE_TIME = 7.0f;
		private const float ERASE_TIME = 1.5f;
		private const float SPEED_DECELERATION = 50.0f;
		private const int BOMB_IDX = 5;
		private const float PLAYER_RADIUS = 0.5f;
		private float BULLET_SCALE_X = 2.6f;
		private float BULLET_SCALE_Y = 1.0f;
		private float BULLET_SCALE_Z = 0.3f;

		private const float BULLET_SPEED1	= 30.0f;
		private const float ANGLE_RANGE		= 60.0f;
		private const float WALL_LIMIT		= 2.7f;
		private const float BULLET_CYCLE			= 1.0f;
		private const float BULLET_SCALE_WAIT		= 1.0f;
		private const float EARTH_Y					= 0.5f;

		private eMateriaBranch m_MateriaBranch;
		private eMateria m_ID;
		private cMateriaAction m_MateriaAction;
		/// <summary>
		/// Index into m_Paths and m_BulletOrgs; it stays -1 for an id outside Comet01 to
		/// Comet01_05, in which case only the bomb prefab is loaded, so EntryDirect requires one of
		/// those five ids.
		/// </summary>
		private int m_PrefabIndex = -1;
		private float m_BulletSpeed;
		private float m_AddX, m_AddY, m_AddZ;

		private bool m_TargetIsBoss = false;
		private cChaseEnemy m_Target = null;
		private float m_TargetX = 0.0f;
		private float m_TargetY = 0.0f;
		private float m_TargetZ = 0.0f;
		private float m_TargetYOfs;
		
		private static GameObject[] m_BulletOrgs = null	;

		
		private static string[] m_Paths = new string[]
		{
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Comet01/Comet01_01.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Comet01/Comet01_02.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Comet01/Comet01_03.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Comet01/Comet01_04.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Comet01/Comet01_05.prefab",
			"Assets/ABResources/Chase/Effect/Player/Magic/Attack/Comet01/Comet01_Bomb.prefab",
		};
		

		private AudioSource m_AudioSource = null;

		/// <summary>
		/// Child of the comet found by name in EntryDirect; without it CheckPlayer returns at once
		/// and the comet never triggers the bomb.
		/// </summary>
		private GameObject m_PlayerBomb = null;
		/// <summary>
		/// Set after the first hit so each comet applies the bomb to the player at most once.
		/// </summary>
		private bool m_PlayerHit = false;

		public cChaseMateria0009010(GameObject obj, eMateria id , cMateriaAction materiaAction) : base(obj)
		{
			m_ID = id;
			m_MateriaAction = materiaAction;
			m_PrefabIndex = -1;
			m_Type = eAIType.AI_NONE;

			
			switch (m_ID)
			{
				case eMateria.Comet01:
					m_PrefabIndex = 0;
					break;
				case eMateria.Comet01_02:
					m_PrefabIndex = 1;
					break;
				case eMateria.Comet01_03:
					m_PrefabIndex = 2;
					break;
				case eMateria.Comet01_04:
					m_PrefabIndex = 3;
					break;
				case eMateria.Comet01_05:
					m_PrefabIndex = 4;
					break;
			}


			if (m_PrefabIndex >= 0)
			{
				preload(m_PrefabIndex);
			}
			preload(BOMB_IDX);

			BULLET_SCALE_X = m_MakeMap.GetLaneSize();
			BULLET_SCALE_Z = 0.3f;
		}


		public static void preload(int index)
		{
			cChaseMateriaMisc.loadPrefab(ref m_BulletOrgs, m_Paths, index);
		}

		public static void unload()
		{
			cChaseMateriaMisc.unloadPrefab(ref m_BulletOrgs);
		}

		~cChaseMateria0009010()
		{
		}

		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			m_X = x;
			m_Y = y;
			m_Z = z;

			GameObject orgObj = m_BulletOrgs[m_PrefabIndex];

			m_Object = new GameObject("comet");
			m_Object.transform.parent = parent;

			GameObject obj = (GameObject)GameObject.Instantiate(orgObj, orgObj.transform.position, orgObj.transform.rotation);
			obj.transform.parent = m_Object.transform;

			cChaseCollision[] cols = obj.GetComponentsInChildren<cChaseCollision>();
			foreach (cChaseCollision col in cols)
			{
				if (col.gameObject.name == "playerBomb")
				{
					m_PlayerBomb = col.gameObject;
					break;
				}
			}
			
			SetCollisionSingleHit(false);

			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		
		private void CheckPlayer()
		{
			if (m_PlayerHit)
			{
				return;
			}
			if (m_PlayerBomb == null)
			{
				return;
			}
			SphereCollider col = m_PlayerBomb.GetComponent<SphereCollider>();
			if (col == null)
			{
				return;
			}
			
			
			// The test compares the player's position with the sphere's world-space centre, using
			// the radius scaled by the x axis of lossyScale and widened by PLAYER_RADIUS; for
			// example, a radius of 1 at scale 2 gives a reach of 2.5 units.
			Vector3 cp = m_PlayerBomb.transform.TransformPoint(col.center);
			Vector3 scale = m_PlayerBomb.transform.lossyScale;
			float cr = col.radius * scale.x + PLAYER_RADIUS;
			
			Vector3 pp = m_MakeMap.GetPlayer().transform.position;
			
			if (Vector3.Distance(cp, pp) < cr)
			{
				Transform tr = m_MakeMap.GetPlayer().transform;

				// The bomb copy is placed at the player's transform and parented to it, so it
				// moves with the player; its attack info carries the materia action and a speed
				// deceleration of 50.
				GameObject o2 = (GameObject)GameObject.Instantiate(m_BulletOrgs[BOMB_IDX], tr.position, tr.rotation);
				o2.transform.parent = tr;
				cChaseAttackInfo cai = o2.AddComponent<cChaseAttackInfo>();
				cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
				cai.materiaAct = m_MateriaAction;
				cai.m_SpeedDeceleration = SPEED_DECELERATION;


				m_PlayerHit = true;
			}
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
				{
					float hoge = avs;
					// The player check runs before the countdown, so it also runs on the frame the
					// comet is destroyed.
					CheckPlayer();
					if (avs > 0.0f)
					{
						avs -= dt;
					}
					if (avs <= 0.0f || breakFlag)
					{
						avs = 0.0f;
						
						UnityEngine.Object.Destroy(m_Object);
						m_Object = null;
						m_ObjControl = null;
						
						m_State = eAIState.AI_STATE_NONE;
					}
				}
					break;
			}
		}
	}
}
