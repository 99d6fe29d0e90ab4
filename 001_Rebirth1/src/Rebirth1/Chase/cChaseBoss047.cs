/*
 * Builds and drives one chase boss. The static preload loads its prefab into a static cache shared
 * by every instance, and unload clears it; the constructor calls preload only when m_MakeMap is
 * set. EntryEnemy clones the prefab under the given parent, then wires up named child nodes, rigid
 * bodies, collision, mass and wall-attack limits. Each frame, UpdateEnemy runs the base update and
 * lock-on, then copies m_X, m_Y and m_Z from the cBossBehaviour found on the clone. EntryEnemy has
 * to succeed before UpdateEnemy, because only EntryEnemy assigns m_Behaviour.
 */
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBoss047 : cChaseEnemy
	{
		private const float	BOSS_MASS			= 3.0f;
		private const float	DISTANCE_OFFSET		= 10.0f;

		/// <summary>
		/// Guards preload so the prefab loads once per class, not once per boss; unload resets it
		/// so the next preload loads again.
		/// </summary>
		private static bool m_Loaded = false;
		private static GameObject	m_Enemy01Org = null;

		private cBossBehaviour			m_Behaviour;
		private cBoss047Behaviour		m_Beh;

		public cChaseBoss047(GameObject obj)
			: base(obj)
		{
			// Without a map nothing is loaded or set here, and EntryEnemy and UpdateEnemy also
			// return early.
			if(m_MakeMap != null){
				preload();
				BossDistanceOffset = DISTANCE_OFFSET;
				QuakeCancel = true;

			}
		}

		public static void preload(){
			if(!m_Loaded){
				// The as cast leaves the field null if the load yields nothing or a
				// non-GameObject, and EntryEnemy then returns null.
				m_Enemy01Org	= Sys.cResources.Load("Assets/ABResources/Chase/Boss/boss047.prefab") as GameObject;
				
				m_Loaded = true;
			}
		}
		public static void unload(){
			m_Enemy01Org	= null;
			m_Loaded = false;
		}
		
		~cChaseBoss047()
		{
		}

		public override GameObject EntryEnemy(Transform parent, cChaseItem.eItemKind kind, int posX,bool group, int delay,int target, int slot = 0)
		{

			if(m_MakeMap == null){
				return null;
			}
			
			// Bossの防御力ステータスをステージパラメータから取得。
			this.m_Defense	= 	(int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DEFENSE);
			
			// m_Defense has already been written even when this returns null.
			if (m_Enemy01Org == null) 	return null;

			this.m_Object = null;
			// Only BOSS047 builds an object; any other kind leaves m_Object null, and that null is
			// returned.
			switch (kind)
			{
			case cChaseItem.eItemKind.BOSS047:
				{

					//--- Objectを取得 ---
					m_Kind	= kind;
					this.m_Type = eAIType.AI_NONE;

					
					// The clone takes the prefab's world pose, and setting transform.parent
					// afterwards keeps that world pose.
					m_Object = MonoBehaviour.Instantiate(m_Enemy01Org, m_Enemy01Org.transform.position, m_Enemy01Org.transform.rotation) as GameObject;
					m_Beh = this.m_Object.GetComponentInChildren<cBoss047Behaviour>();
					m_Object.transform.parent = parent;

					cPlayerBehaviour[]	pbs = this.m_Object.GetComponentsInChildren<cPlayerBehaviour>();
					for(int i = 0; i < pbs.Length; i ++){
						pbs[i].m_PlayerID = 1;
					}
					Transform[] trs = m_Object.GetComponentsInChildren<Transform>();
					// Names must match exactly; if several nodes share a name, the last one
					// visited wins for signal and Hips, while every shadow node is passed to
					// SetupShadow.
					foreach (Transform child in trs)
					{
						if (child.name == "signal")
						{
							this.m_Signal = child.gameObject;
						}
						else if (child.name == "shadow")
						{
							SetupShadow(child.gameObject);
						}
						else if (child.name == "Hips")
						{
							this.m_Emitter = child.gameObject;
						}
						
					}
					Rigidbody[] rigs = m_Object.GetComponentsInChildren<Rigidbody>();
					foreach (Rigidbody child in rigs)
					{
						child.interpolation = RigidbodyInterpolation.Interpolate;
						child.collisionDetectionMode = CollisionDetectionMode.Continuous;
					}
					m_MakeMap.SetCollisionLayer (m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
					m_MakeMap.SetModelLayer(m_Object, 16);
					
					m_ObjControl = null;
					GetObjControl();
					m_Behaviour = m_Object.GetComponentInChildren<cBossBehaviour>();
					// This 2.0 reaches this enemy's m_X on the next UpdateEnemy outside wall
					// attack.
					m_Behaviour.m_X		= 2.0f;

					// Uses the Hips node found above; if none exists, m_Emitter keeps whatever
					// value it already had.
					SetupBossCollision(m_Emitter, 1.3f, 1.5f, new Vector3(0.0f, 0.0f, 0.0f), 0);
					this.m_Rigidbody2D.mass = BOSS_MASS;

					// Wall-attack radius and limit are read from the prefab's boss component, not
					// set in this class.
					m_WallAttackRadius = m_Beh.WALL_ATTACK_RADIUS;
					m_WallAttackLimit = m_Beh.WALL_ATTACK_LIMIT;

					break;

				}
			}
			
			return m_Object;
		}

		private void UpdateA ( float px, float pz )
		{
		}

		public override void UpdateEnemy(float px, float pz)
		{
			if(m_MakeMap == null){
				return;
			}

			base.UpdateEnemy(px, pz);
			// Lock-on runs every frame, including during wall attack, because it comes before the
			// early return.
			UpdateLockOn();
			UpdateLockOnBoss(15.0f);
			if ( m_Type == eAIType.AI_WALL_ATTACK ) return;	// 自分が壁張り付き状態なら上書きしない
			m_X = m_Behaviour.m_X;
			m_Y = m_Behaviour.m_Y;
			m_Z = m_Behaviour.m_Z;
		}
	}
}
