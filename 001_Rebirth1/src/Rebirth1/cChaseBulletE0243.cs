/*
 * Moves a projectile along a smooth curve through three points at constant speed over a
 * caller-given time, then removes it and spawns a cChaseBulletE0242 at ground height below the
 * landing point. EntryDirect must run before UpdateEnemy. It clones the prefab that preload loads
 * once for all instances, samples a Catmull-Rom curve, and builds a table of cumulative segment
 * lengths. Each update then adds frame time, and GetPos turns the fraction of time used into the
 * point at the same fraction of path length.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1
{
namespace Chase
{
	public class cChaseBulletE0243 : cChaseEnemy
	{
		/// <summary>
		/// Static, so every instance clones the same prefab; unload clears it and the flag so the
		/// next constructor loads it again.
		/// </summary>
		private static GameObject m_Eff_00Org;
		private static bool m_Loaded;

		public bool m_Wait;
		private float LIFE_LIMIT1 = 3.0f;
		private float LIFE_LIMIT2 = 2.0f;

		private int m_index = 0;

		private List<Vector3> smoothTipList;
		/// <summary>
		/// sum[i] is the path length from the first sample to sample i, so sum[0] is 0 and the last
		/// entry equals totalSum.
		/// </summary>
		private float[] sum;
		private float totalSum;

		private float m_time1 = 0;

		private const float REFLECT_TOP_Y = 3;
		private const int SUVDIVISIONS = 40;

		private mbChaseEnemy024 m_Beh;
		private Vector3 m_v2;

		public cChaseBulletE0243(GameObject obj) : base(obj)
		{
			preload();
		}

		static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_001/";

		public static void preload()
		{
			if(m_Loaded == false) {
				m_Eff_00Org = cResources.Load(
					EFFPATH + "Eff_ne009_001_Grenadel_01.prefab",
					typeof(GameObject)
				) as GameObject;
				m_Loaded = true;
			}
		}

		public static void unload()
		{
			m_Eff_00Org = null;
			m_Loaded = false;
		}

		~cChaseBulletE0243()
		{
		}

		public GameObject EntryDirect(Transform parent, Vector3 v1, Vector3 v2, Vector3 v3, float time1, float time2, mbChaseEnemy024 beh)
		{
			LIFE_LIMIT1 = time1;
			LIFE_LIMIT2 = time2;
			m_Object = UnityEngine.Object.Instantiate(
				m_Eff_00Org,
				m_Eff_00Org.transform.position,
				m_Eff_00Org.transform.rotation
				) as GameObject;
			m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);

			//親子設定
			m_Object.transform.parent = parent;

			m_X = v1.x;
			m_Y = v1.y;
			m_Z = v1.z;

			var posArray = new Vector3[3];
			m_v2 = v2;
			posArray[0] = v1;
			posArray[1] = v2;
			posArray[2] = v3;

			var smooth = cChaseInterpolate.NewCatmullRom(posArray, SUVDIVISIONS, false);

			smoothTipList = new List<Vector3>(smooth);
			sum = new float[smoothTipList.Count];

			totalSum = 0;
			for (int i = 0; i < smoothTipList.Count - 1; ++i)
			{
				sum[i] = totalSum;
				totalSum += Vector3.Distance(smoothTipList[i + 1], smoothTipList[i]);
			}
			sum[smoothTipList.Count - 1] = totalSum;

			m_index = 0;
			m_time1 = 0;
			GetObjControl();
			m_State = eAIState.AI_STATE_APPEAR;
			m_Beh = beh;
			return m_Object;
		}

		/// <summary>
		/// Places the point by arc length. With segment lengths 1, 2, 1, sum is {0, 1, 3, 4}. Rate
		/// 0.5 gives val 2, m_index steps from 0 to 1, and diff is (2-1)/(3-1) = 0.5, so the result
		/// is the midpoint of samples 1 and 2. The search resumes from the stored m_index, so rates
		/// are expected to rise between calls.
		/// </summary>
		private Vector3 GetPos(float rate)
		{
			if (rate >= 1.0f)
			{
				m_index = smoothTipList.Count - 1;
				return smoothTipList[m_index];
			}
			var val = totalSum * rate;
			while (val >= sum[m_index + 1])
			{
				++m_index;
			}
			var diff = (val - sum[m_index]) / (sum[m_index + 1] - sum[m_index]);
			return Vector3.Lerp(smoothTipList[m_index], smoothTipList[m_index+1], diff);
		}

		override public void UpdateEnemy(float px, float pz)
		{
			var dt = Time.deltaTime;

			UpdateLockOn();

			switch (m_State) {
			// The first frame already switches to ACCEL1 and places the projectile on the path
			// before asking avu to show it.
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				m_time1 += dt;
				var pos = GetPos(m_time1 / LIFE_LIMIT1);
				m_X = pos.x;
				m_Y = pos.y;
				m_Z = pos.z;
				if (avu != null) {
					avu.SendMessage("SetVisible", true);
				}
				break;
			case eAIState.AI_STATE_ACCEL1:
				// 弾着までの時間を算出
				m_time1 += dt;
				var smoothPos = GetPos(m_time1 / LIFE_LIMIT1);

				m_X = smoothPos.x;
				m_Y = smoothPos.y;
				m_Z = smoothPos.z;

				// Once elapsed time reaches LIFE_LIMIT1, GetPos has returned the final sample, so
				// the burst below uses that point's X and Z with Y set to 0.
				if (m_time1 >= LIFE_LIMIT1)
				{
					UnityEngine.Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					m_State = eAIState.AI_STATE_NONE;

					DestroyLockOn();

					// 地面で弾ける弾を作る。
					var bullet = new cChaseBulletE0242(m_MakeMap.gameObject);
					if (bullet != null)
					{
						var burstObj = bullet.EntryDirect(m_MakeMap.gameObject.transform,
							m_X, 0f, m_Z, m_Beh);
						if (burstObj != null)
						{
							var atk = burstObj.AddComponent<cChaseAttackInfo>();
							atk.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_024_ATTACK4;
							atk.m_SpeedDeceleration = m_Beh.ATK2_DECELERATION;

							m_MakeMap.AddBullets(bullet);
						}
					}
				}
				break;
			}
		}
	}
}
}
