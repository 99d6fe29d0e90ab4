/*
 * Shows a mark effect taken from a shared object pool for a fixed time. EntryDirect places the new
 * mark and shortens the countdown of every other live mark in the map's bullet list. As a result,
 * older marks disappear almost at once. UpdateEnemy moves from appear to a countdown of avs, then
 * releases the object back to the pool.
 */
using System.Collections;
using UnityEngine;
using Rebirth1;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Chase
{
	public class cChaseMark : cChaseEnemy
	{
		private const float	LIFE_TIME		= 5.0f;

		private const float BULLET_SPEED1	= 30.0f;
		private const float ANGLE_RANGE		= 60.0f;
		private const float WALL_LIMIT		= (2.4f+0.3f);

		private const float BULLET_CYCLE		= 1.0f;
		private const float BULLET_SCALE_WAIT	= 1.0f;

		private const float EARTH_Y		= 0.5f;
		
		private static bool m_Loaded = false;

		private static GameObject m_BulletOrg = null;

		//コンストラクタ
		public cChaseMark(GameObject obj) : base(obj)
		{
			// Loading happens only for the first instance until unload resets the flag.
			preload();
		}

		//モデルのロード
		public static void preload()
		{
			if (!m_Loaded)
			{
				m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Etc/Eff_Mark_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded = true;					
			}
		}

		//モデルの破棄
		public static void unload()
		{
			m_BulletOrg = null;

			m_Loaded = false;
		}

		~cChaseMark()
		{
		}

		// --------------- Mark ギミック関係 ------------------
		public override GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			m_X = x;
			m_Y = y;
			m_Z = z;

			m_Object = mbChasePool.instance.GetGameObject(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation);

			m_Object.transform.parent = parent;
			m_Object.name = "ChaseMark";

			GetObjControl();

			ArrayList list = m_MakeMap.GetBullets();

			for (int i=0; i<list.Count; i++)
			{					
				cChaseMark pt = list[i] as cChaseMark;
				// Entries that are not marks, and this mark itself, are skipped.
				if (pt == null || pt == this) continue;

				GameObject obj = pt.GetObject();

				if (obj != null && obj.name == "ChaseMark")
				{
					// A mark already counting down will expire on its next update whenever the
					// frame time is at least 0.01 s; at 60 fps, 0.0167 s takes it below zero. A
					// mark still in the appear state has avs reset to LIFE_TIME instead.
					pt.avs = 0.01f;				
				}
			}

			m_State = eAIState.AI_STATE_APPEAR;

			return m_Object;
		}

		//マーク更新
		public override void UpdateEnemy( float px, float pz)
		{
			float deltaTime  = Time.deltaTime;
			bool isAttackFlag = false;
			
			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:
					m_State = eAIState.AI_STATE_ACCEL1;
					// Each mark gets a five-second lifetime, counted down by frame time.
					avs = LIFE_TIME;
				break;
				case eAIState.AI_STATE_ACCEL1:
					if (avs > 0)
						avs -= deltaTime;

					if (avs <= 0)
					{
						avs = 0;
						// After release, m_Object is null, so other marks skip this one when a new
						// mark appears.
						mbChasePool.instance.ReleaseGameObject( m_Object );
						m_Object = null;
						m_ObjControl = null;
						m_State = eAIState.AI_STATE_NONE;
					}
				break;
			}
		}
		
		/// <summary>
		/// Exposes the remaining countdown so callers can read or change the mark's lifetime.
		/// </summary>
		public float WaitCount
		{ 	
			get {return avs;}
			set {avs = value;}
		}
	}
}
