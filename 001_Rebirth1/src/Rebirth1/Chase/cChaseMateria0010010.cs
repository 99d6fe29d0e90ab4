/*
 * Runs a quake attack for LIFE_TIME seconds (7 by default) that strikes eligible enemies and, in
 * boss missions, the bosses. The constructor picks one of five quake prefabs by materia id and
 * loads all six prefabs into a fixed static array. EntryDirect builds an empty root holding a copy
 * of the chosen prefab. While the timer runs, each update moves m_X and m_Z to the player and
 * calls CheckQuake, which passes every boss and enemy to CheckQuakeOne. That method attaches a
 * bomb carrying the attack info to each enemy not already marked by this quake and applies damage
 * directly.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Map;

namespace Rebirth1.Chase
{
	public class cChaseMateria0010010 : cChaseEnemy
	{
		private const string MATERIA_BOMB = "materia_bomb";

		private const float PLAYER_RADIUS = 0.5f;

		public float LIFE_TIME		= 7.0f;
		private float BULLET_SCALE_X = 2.6f;
		private float BULLET_SCALE_Y = 1.0f;
		private float BULLET_SCALE_Z = 0.3f;
		
		private const float BULLET_SPEED1	= 30.0f;
		private const float ANGLE_RANGE		= 60.0f;
		private const float WALL_LIMIT		= 2.7f;
		private const int BOMB_ID			= 5;
		private const float BULLET_CYCLE			= 1.0f;
		private const float BULLET_SCALE_WAIT		= 1.0f;
		private const float EARTH_Y					= 0.5f;
		
		private eMateriaBranch m_MateriaBranch;
		private eMateria m_ID;
		private cMateriaAction m_MateriaAction;
		private GameObject m_BombObj = null;
		private int m_PrefabIndex = -1;

		/// <summary>
		/// Slots 0 to 4 hold the quake prefabs and slot 5, BOMB_ID, holds the bomb; a null slot 0
		/// is taken to mean nothing is loaded yet.
		/// </summary>
		private static GameObject[] m_BulletOrgs = new GameObject[6];

		public static void preload()
		{
			if (m_BulletOrgs[0] == null)
			{
				for (int i = 0; i < 5; i++)
				{
					// i + 1 yields the file suffixes 01 to 05.
					m_BulletOrgs[i] = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Quake01/Quake01_0" + (i+1).ToString() + ".prefab", typeof(GameObject)) as GameObject;
				}
				m_BulletOrgs[5] = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Quake01/Quake01_Bomb.prefab", typeof(GameObject)) as GameObject;
			}
		}

		public static void unload()
		{
			for (int i = 0; i < 6; i++)
			{
				m_BulletOrgs[i] = null;
			}
		}

		public cChaseMateria0010010(GameObject obj, eMateria id , cMateriaAction materiaAction) : base(obj)
		{
			m_ID = id;
			m_MateriaAction = materiaAction;
			// Defaults to the first prefab, so an id outside Quake01 to Quake01_05 still spawns
			// Quake01_01.
			m_PrefabIndex = 0;
			m_Type = eAIType.AI_NONE;
			
			switch (m_ID)
			{
				case eMateria.Quake01:
					m_PrefabIndex = 0;
					break;
				case eMateria.Quake01_02:
					m_PrefabIndex = 1;
					break;
				case eMateria.Quake01_03:
					m_PrefabIndex = 2;
					break;
				case eMateria.Quake01_04:
					m_PrefabIndex = 3;
					break;
				case eMateria.Quake01_05:
					m_PrefabIndex = 4;
					break;
			}

			preload();

			BULLET_SCALE_X = m_MakeMap.GetLaneSize();
			BULLET_SCALE_Z = 0.3f;
		}

		~cChaseMateria0010010()
		{
		}
		
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			m_X = x;
			m_Y = y;
			m_Z = z;
			
			GameObject orgObj = m_BulletOrgs[m_PrefabIndex];
			
			m_Object = new GameObject( "quake" );
			m_Object.transform.parent = parent;
			
			GameObject obj = (GameObject)GameObject.Instantiate(orgObj, orgObj.transform.position, orgObj.transform.rotation);
			obj.transform.parent = m_Object.transform;
			
			
			GetObjControl();
			
			m_State = eAIState.AI_STATE_APPEAR;
			
			return m_Object;
		}

		private void CheckQuakeOne(cChaseEnemy enemy, bool isBoss)
		{
			if (enemy == null)
			{
				return;
			}

			if (enemy.QuakeCancel || (enemy.Move2D == null))
			{
				return;
			}

			GameObject enemyObj = enemy.GetObject();
			if (enemyObj == null)
			{
				return;
			}
			// Unless the enemy opts out, it is only struck while its 2D collision count is
			// non-zero.
			if (enemy.QuakeIgnoreCollision2D == false)
			{
				int c2 = enemy.CountCollision2D0();
				if (c2 == 0)
				{
					return;
				}
			}
			
			if (isBoss == false)
			{
				if (( enemy.CurrentHP  == 0L ) || ( enemy.Disappear == true ))
				{
					return;
				}
			}

			bool addsw = false;

			if (enemyObj != null)
			{
				// A bomb from this quake is tagged with the root's instance id and parented
				// directly to the enemy, so finding that tag among the direct children means the
				// enemy was already struck and is skipped.
				int q_instID = m_Object.GetInstanceID();
				for (int i = 0; i < enemyObj.transform.childCount; i++)
				{
					Transform tr = enemyObj.transform.GetChild(i);
					mbChaseInstanceID mb = tr.gameObject.GetComponent<mbChaseInstanceID>();
					if (mb != null && q_instID == mb.m_InstanceID)
					{
						addsw = true;
						break;
					}
				}
				if (addsw == false)
				{
					m_BombObj = null;
				}
			}


			if (addsw == false)
			{
				Transform viewTr = null;
				// GetComponentsInChildren also returns the enemy's own transform, so the root
				// itself is taken if it is on the mdl_enemy layer.
				Transform[] trs = enemyObj.GetComponentsInChildren<Transform>();
				foreach (Transform ttr in trs)
				{
					if (ttr.gameObject.layer == eLayer.mdl_enemy)
					{
						viewTr = ttr;
						break;
					}
				}
				if (viewTr != null)
				{
					// The bomb is placed at the collider centre of the first mdl_enemy-layer
					// child; enemies without such a child are never hit.
					m_BombObj = (GameObject)GameObject.Instantiate(m_BulletOrgs[BOMB_ID], GetColliderCenter(viewTr.gameObject), viewTr.transform.rotation);
					m_BombObj.transform.parent = enemyObj.transform;
					m_BombObj.name = MATERIA_BOMB;
					
					cChaseAttackInfo cai = m_BombObj.AddComponent<cChaseAttackInfo>();
					cai.m_Kind = cChaseStageParam.eStageParamKind.MATERIA_ATTACK;
					cai.materiaAct = m_MateriaAction;
					cai.m_MateriaAction = m_MateriaAction.action1;
					cai.m_MateriaAction2 = m_MateriaAction.action2;
					cai.m_Element = m_MateriaAction.element;
					cai.m_Attack = m_MateriaAction.attack;
					cai.m_NoHit = false;
					cai.m_ID = m_ID;
					
					mbChaseInstanceID mb = m_BombObj.AddComponent<mbChaseInstanceID>();
					mb.m_InstanceID = m_Object.GetInstanceID();
					
					// The enemy's first collision is pointed at the bomb's collision before
					// ExecuteDamage and HitSignal, so both calls receive a collision whose other
					// object is the bomb carrying the attack info.
					cChaseCollision col1 = enemyObj.GetComponentInChildren<cChaseCollision>();
					cChaseCollision col2 = m_BombObj.GetComponentInChildren<cChaseCollision>();
					col1.m_OtherObject = col2.gameObject;
					
					enemy.ExecuteDamage(col1);
					enemy.HitSignal(col1);
					// Switching the bomb's colliders off keeps it out of physics collisions; the
					// damage was already applied above.
					Collider[] bombCols = m_BombObj.GetComponentsInChildren<Collider>();
					foreach (Collider col in bombCols)
					{
						col.enabled = false;
					}
				}
			}
		}
		
		private void CheckQuake()
		{
			System.Collections.ArrayList vs = m_MakeMap.ChaseEnemies;

			// Bosses are only checked when the mission goal is BOSS; entries of ChaseEnemies that
			// are not cChaseEnemy become null through the as cast and are skipped by
			// CheckQuakeOne.
			if (cMakeMap.m_MissionGoal == eMissionGoal.BOSS)
			{
				int max = m_MakeMap.ChaseBosses.Length;
				for (int i = 0; i < max; i++)
				{
					cChaseEnemy enemy = m_MakeMap.ChaseBosses[i];
					CheckQuakeOne(enemy, true);
				}
			}
			
			for (int i = 0; i < vs.Count; i++)
			{
				cChaseEnemy enemy = vs[i] as cChaseEnemy;
				CheckQuakeOne(enemy, false);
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
				m_X = m_MakeMap.GetPlayerX();
				m_Z = m_MakeMap.GetPlayerZ();
			

		    	float hoge = avs;
		    	if (avs > 0.0f)
		    	{
					avs -= dt;
					// CheckQuake runs after the subtraction, so on the final frame the enemies are
					// still checked once before the object is destroyed below.
					CheckQuake();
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
