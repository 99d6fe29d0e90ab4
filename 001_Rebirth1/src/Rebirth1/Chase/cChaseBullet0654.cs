/*
 * Wind effect that does no movement or damage work: EntryDirect clones a shared prefab that
 * preload loads once, and the first UpdateEnemy call gives it a 3 s life. When that timer passes
 * zero the object is destroyed and the state becomes NONE. KillSoon cuts the remaining life short.
 */
using System;
using System.Runtime.CompilerServices;
using UnityEngine;

namespace Rebirth1.Chase
{
	public class cChaseBullet0654 : cChaseEnemy
	{
		public cChaseBullet0654(GameObject obj) : base(obj)
		{
			cChaseBullet0654.preload();
		}

		public static void preload()
		{
			if (!cChaseBullet0654.m_Loaded)
			{
				cChaseBullet0654.m_Eff_00Org = (Rebirth1.Sys.cResources.Load(cChaseBullet0654.EFFPATH + "Eff_boss017_Type001_AttackWind_00.prefab", typeof(GameObject)) as GameObject);
				cChaseBullet0654.m_Loaded = true;
			}
		}

		public static void unload()
		{
			cChaseBullet0654.m_Eff_00Org = null;
			cChaseBullet0654.m_Loaded = false;
		}

		~cChaseBullet0654()
		{
		}

		public GameObject EntryDirect(Transform parent, float x, float y, float z)
		{
			this.m_Object = (UnityEngine.Object.Instantiate(cChaseBullet0654.m_Eff_00Org, cChaseBullet0654.m_Eff_00Org.transform.position, cChaseBullet0654.m_Eff_00Org.transform.rotation) as GameObject);
			this.m_Object.transform.parent = parent;
			this.m_X = x;
			this.m_Y = y;
			this.m_Z = z;
			base.GetObjControl();
			this.m_State = cChaseEnemy.eAIState.AI_STATE_APPEAR;
			return this.m_Object;
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float deltaTime = Time.deltaTime;
			cChaseEnemy.eAIState state = this.m_State;
			if (state != cChaseEnemy.eAIState.AI_STATE_APPEAR)
			{
				if (state == cChaseEnemy.eAIState.AI_STATE_ACCEL1)
				{
					if (this.avs > 0f)
					{
						this.avs -= deltaTime;
						// Only a strictly negative timer triggers cleanup. The object and control
						// references are dropped after Destroy.
						if (this.avs < 0f)
						{
							this.avs = 0f;
							UnityEngine.Object.Destroy(this.m_Object);
							this.m_Object = null;
							this.m_ObjControl = null;
							this.m_State = cChaseEnemy.eAIState.AI_STATE_NONE;
						}
					}
				}
			}
			else
			{
				this.m_State = cChaseEnemy.eAIState.AI_STATE_ACCEL1;
				this.avs = 3f;
			}
		}

		/// <summary>
		/// This only takes effect after the first update: in APPEAR the timer is overwritten with
		/// 3, while in ACCEL1 any frame longer than 0.001 s expires it.
		/// </summary>
		public void KillSoon()
		{
			this.avs = 0.001f;
		}

		private const float LIFE_TIME = 3f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/Boss/Boss017_Type001/";

		private static GameObject m_Eff_00Org;

		private static bool m_Loaded;

		public bool m_Wait;

		public float m_TargetX;

		public Transform m_Target;
	}
}
