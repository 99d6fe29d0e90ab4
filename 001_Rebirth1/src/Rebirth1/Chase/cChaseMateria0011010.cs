/*
 * Holds three effect types for one attack family. cChaseMateria0011010 is a single-hit projectile
 * that moves forward in z until its lifetime ends or CheckCollisionOff reports a limit.
 * cChaseMateria0011011 is a visual effect spawned at the parent's transform that lasts ten
 * seconds. cChaseMateria0011012 is a hit effect. On its first update it spawns a row of
 * cChaseMateria0011013 smokes centred on its x, gives the first smoke a box collider with attack
 * info, and stretches that box over the row until the first smoke stops moving. Each type keeps
 * its prefab in a static field filled by preload.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1;
using Rebirth1.Duel;

namespace Rebirth1.Chase
{
	//====================================================================================================
	// ミアズマテクニック
	//====================================================================================================
	public class cChaseMateria0011010 : cChaseEnemy
	{
		private const float LIFE_TIME = 3.0f;
		private const float HORMING_RATE = 1.0f;
		private const float BULLET_SPEED1 = 150.0f;

		private float			BULLET_SCALE_X = 2.6f;
		private float			BULLET_SCALE_Y = 1.0f;
		private float			BULLET_SCALE_Z = 0.3f;
		/// <summary>
		/// Forward speed in units per second. At 60 frames per second it adds 2.5 to m_Z each
		/// frame, about 450 units over the 3-second life.
		/// </summary>
		private float			m_AddZ			= 150.0f;
		private float			m_BulletSpeed;

		private float			m_AddX;
		private float			m_AddY;
		private float			m_DistanceMin	= 100000.0f;
		private cChaseEnemy	m_Target;
		private float			m_TargetX;
		private float			m_TargetY;
		private float			m_TargetZ;

		private float			m_TargetYOfs	= 0.0f;
		private int				m_PrefabIndex	= -1;
		private cBossBehaviour	m_TargetBeh;
		private const float	WALL_LIMIT = 2.7f;
		private const float	WALL_LIMIT_Y = 1.5f;
		private bool			m_TargetHit		= false;

		private eMateria		m_ID;
		private cMateriaAction	m_MateriaAction;
		/// <summary>
		/// Shared prefab. EntryDirect returns null while it is unloaded.
		/// </summary>
		private static GameObject m_Bullet01Org;

		private static GameObject[]	s_BulletOrgs		= null;

		public cChaseMateria0011010(GameObject obj, eMateria id, cMateriaAction materiaAction)
			: base(obj)
		{
			m_ID			= id;
			m_MateriaAction = materiaAction;
			preload();
			// Width is taken from the map's lane size, so the scale follows the map it is built
			// for.
			BULLET_SCALE_X	= m_MakeMap.GetLaneSize();
			BULLET_SCALE_Z	= 0.3f;
		}
		public static void preload()
		{
			// There is no loaded flag here, so the asset is loaded again on each call, including
			// every construction.
			m_Bullet01Org	= cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Bio01/Bio01_01.prefab", typeof(GameObject)) as GameObject;
		}
		public static void unload()
		{
			m_Bullet01Org = null;
		}

		~cChaseMateria0011010()
		{
		}

		/// <summary>
		/// Copies the world position of the target's emitter into m_TargetX, m_TargetY and
		/// m_TargetZ. It does nothing when there is no target or the target returns no emitter.
		/// </summary>
		private void UpdateBossPos()
		{
			if (m_Target == null) {
				return;
			}

			GameObject eObj = m_Target.GetEmitter();
			if (eObj != null) {
				Vector3 wp = m_Target.GetEmitterPos(eObj, true);
				m_TargetX	= wp.x;
				m_TargetY	= wp.y;
				m_TargetZ	= wp.z;
			}
		}

		//====================================
		// バレット発生
		//====================================
		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Bullet01Org == null) {
				return null;
			}
			m_X = x;
			m_Y = y;
			m_Z = z;

			GameObject org = m_Bullet01Org;
			// Spawns at the prefab's stored transform rather than at x, y, z.
			m_Object = UnityEngine.Object.Instantiate(org, org.transform.position, org.transform.rotation) as GameObject;
			m_Object.transform.parent = parent;

			// The collision is marked single-hit before the control lookup and the state change.
			SetCollisionSingleHit(true);
			GetObjControl();

			m_State		= eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		//====================================
		// 更新
		//====================================
		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			bool	isLimit	= false;

			switch (m_State) {
			//----------------------
			case eAIState.AI_STATE_APPEAR:
				m_State	= eAIState.AI_STATE_ACCEL1;
				avs		= LIFE_TIME;
				break;

			//----------------------
			case eAIState.AI_STATE_ACCEL1:
				// The limit check runs before this frame's forward step, so its result reflects
				// the position from the previous frame.
				isLimit = CheckCollisionOff();
				m_Z		+= m_AddZ * deltaTime;

				if (avs > 0) {
					avs -= deltaTime;
				}
				// Either the timer or the collision limit ends the projectile. avs is zeroed so a
				// limit hit leaves no leftover time.
				if (avs <= 0 || isLimit) {
					avs = 0;
					GameObject.Destroy(m_Object);
					m_Object	= null;
					m_ObjControl = null;
					m_State		= eAIState.AI_STATE_NONE;
				}
				break;
			}
		}
	}

	//====================================================================================================
	// クリスタリストストリーム
	//====================================================================================================
	public class cChaseMateria0011011 : cChaseEnemy
	{
		private static GameObject m_Bullet01Org = null;

		private const float LIFE_TIME = 10.0f;
		private const float WALL_LIMIT = 2.7f;

		/// <summary>
		/// Guards the one-time load of this effect's prefab.
		/// </summary>
		private static bool m_Loaded = false;

		public cChaseMateria0011011(GameObject obj)
			: base(obj)
		{
			preload();
		}

		public static void preload()
		{
			if (!m_Loaded) {
				m_Bullet01Org = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Bio01/Bio01_01_ShootOut.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Bullet01Org = null;

			m_Loaded = false;
		}

		~cChaseMateria0011011()
		{
		}

		//====================================
		// バレット発生
		//====================================
		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Bullet01Org == null) {
				return null;
			}
			m_X = x;
			m_Y = y;
			m_Z = z;

			// Unlike the projectile, this spawns at the parent's position and rotation and becomes
			// its child.
			m_Object = UnityEngine.Object.Instantiate(m_Bullet01Org, parent.position, parent.rotation) as GameObject;
			m_Object.transform.parent = parent;

			GetObjControl();
			m_State		= eAIState.AI_STATE_APPEAR;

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
				// Ten seconds of life, which is longer than any wait between rounds in the firing
				// coroutine.
				avs = LIFE_TIME;
				break;

			//----------------------
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0) {
					avs -= deltaTime;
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

	//====================================================================================================
	// デッドリージャーニー
	//====================================================================================================
	public class cChaseMateria0011012 : cChaseEnemy
	{
		private cMateriaAction		m_MateriaAction;

		private const float LIFE_TIME = 5.0f;
		private const float WALL_LIMIT = 2.7f;
		private const float BIO_POS_Y = 1.5f;
		private const float SMOKE_RADIUS = 1.5f;

		private eMateria			m_ID;
		/// <summary>
		/// Index of the smoke prefab passed to each smoke as its level. An ID not matched in the
		/// constructor leaves the default 0.
		/// </summary>
		private int					m_PrefabIndex;

		/// <summary>
		/// Smokes created on the first update. Index 0 carries the shared box collider.
		/// </summary>
		private cChaseMateria0011013[]	m_Smokes;
		private BoxCollider			m_BoxCol;
		/// <summary>
		/// Set once the first smoke reports it has reached its target x. After that the box is no
		/// longer resized.
		/// </summary>
		private bool				m_MoveDone;

		private static bool m_Loaded = false;
		private float m_AttributeEffect = 1.0f;

		/// <summary>
		/// Number of smokes. Stays 1 for an ID the constructor does not match, 3 for Bio01 and 5
		/// for the other four levels.
		/// </summary>
		private int					m_SmokeNum = 1;

		public cChaseMateria0011012(GameObject obj, eMateria id, cMateriaAction materiaAction, float AttributeEffect)
			: base(obj)
		{
			preload();
			m_MateriaAction = materiaAction;
			m_ID = id;
			switch (m_ID) {
			case eMateria.Bio01:
				m_PrefabIndex = 0;
				m_SmokeNum = 3;
				break;
			case eMateria.Bio01_02:
				m_PrefabIndex = 1;
				m_SmokeNum = 5;
				break;
			case eMateria.Bio01_03:
				m_PrefabIndex = 2;
				m_SmokeNum = 5;
				break;
			case eMateria.Bio01_04:
				m_PrefabIndex = 3;
				m_SmokeNum = 5;
				break;
			case eMateria.Bio01_05:
				m_PrefabIndex = 4;
				m_SmokeNum = 5;
				break;
			}

			m_AttributeEffect = AttributeEffect;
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

		private static GameObject m_Bullet01Org = null;

		public static void preload()
		{
			if (!m_Loaded) {
				m_Bullet01Org = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Bio01/Bio01_01_hit.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;
			}
		}
		public static void unload()
		{
			m_Bullet01Org = null;

			m_Loaded = false;
		}

		~cChaseMateria0011012()
		{
		}

		//====================================
		// バレット発生
		//====================================
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			if (m_Bullet01Org == null) {
				return null;
			}
			m_X = x;
			m_Y = y;
			m_Z = z;

			// Spawns at the parent's position and rotation.
			m_Object = UnityEngine.Object.Instantiate(m_Bullet01Org, parent.position, parent.rotation) as GameObject;
			m_Object.transform.parent = parent;

			GetObjControl();
			m_State		= eAIState.AI_STATE_APPEAR;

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

				float offsetX = 0.5f;
				// Centres the row of target positions on m_X, 0.5 apart. For example, with 5
				// smokes and m_X 0 the start is -1.0, giving targets -1.0, -0.5, 0, 0.5 and 1.0.
				// With 3 smokes the targets are -0.5, 0 and 0.5.
				float xx = m_X - (m_SmokeNum - 1) * offsetX * 0.5f;
				m_Smokes = new cChaseMateria0011013[m_SmokeNum];
				for(int i = 0; i < m_SmokeNum; i++) {
					m_Smokes[i] = new cChaseMateria0011013(m_MakeMap.gameObject);
					if (m_Smokes[i] != null) {
						// Every smoke spawns at m_X and height BIO_POS_Y. xx is only its target x,
						// which the smoke clamps and then moves toward.
						m_Smokes[i].EntryDirect(m_MakeMap.gameObject.transform, m_X, BIO_POS_Y, m_Z, m_PrefabIndex, i, xx);

						GameObject obj = m_Smokes[i].GetObject();
						cChaseCollision	col = obj.GetComponentInChildren<cChaseCollision>();
						if (col != null) {
							CapsuleCollider ccol = col.gameObject.GetComponent<CapsuleCollider>();
							if (ccol != null) {
								// The capsule collider is removed from every smoke. After this,
								// only the first smoke's box below carries hits for the whole row.
								UnityEngine.Object.Destroy(ccol);
							}
							if (i == 0) {
								// The box starts 3 units wide at the first smoke's centre.
								m_BoxCol = col.gameObject.AddComponent<BoxCollider>();
								if (m_BoxCol != null) {
									m_BoxCol.center = Vector3.zero;
									m_BoxCol.size = Vector3.one * 3.0f;
									// The attack info goes on the smoke's root object, while the
									// box sits on the child that holds cChaseCollision.
									cChaseAttackInfo cai	= obj.AddComponent<cChaseAttackInfo>();
									cai.m_Kind				= cChaseStageParam.eStageParamKind.SLIP_CHECK;
									cai.materiaAct			= m_MateriaAction;
									cai.m_MateriaAction		= m_MateriaAction.action1;
									cai.m_MateriaAction2	= m_MateriaAction.action2;
									cai.m_Element			= m_MateriaAction.element;
									cai.m_Attack			= m_MateriaAction.attack;
									cai.m_NoHit				= false;
									cai.m_ID				= m_ID;
								}
							}
						}
						// Registers each smoke with the map's bullet list.
						m_MakeMap.AddBullets(m_Smokes[i]);
					}

					xx += offsetX;
				}
				break;

			//----------------------
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0) {
					avs -= deltaTime;
					if (!m_MoveDone) {
						// The box spans from the first smoke to the last, plus the original 3
						// units. Before any movement the length is 3 and the centre is 0, which
						// matches the initial box. With smokes at -1 and 1 and a lane size of 1,
						// the length is 5 and the centre is 1.0. The box then runs from 1.5 left
						// of the first smoke to 1.5 past the last.
						float lengthX = ((m_Smokes[m_SmokeNum - 1].m_X - m_Smokes[0].m_X) * m_MakeMap.GetLaneSize()) + 3.0f;
						Vector3 boxCenter = m_BoxCol.center;
						Vector3 boxSize = m_BoxCol.size;
						m_BoxCol.size = new Vector3(lengthX, boxSize.y, boxSize.z);
						m_BoxCol.center = new Vector3(lengthX * 0.5f - 1.5f, 0.0f, 0.0f);
						// Resizing stops once the first smoke has arrived.
						if (m_Smokes[0].m_MoveDone) {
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
