/*
 * Throws a bomb along a smooth curve through three points and explodes it on arrival. EntryDirect
 * builds a Catmull-Rom path and a table of cumulative lengths, so GetPos can move along the path
 * at an even speed over time. UpdateEnemy advances m_time1 each frame and places the bomb on the
 * path. In ACCEL1 the bomb arrives after LIFE_LIMIT1 seconds, removes the lock-on and spawns a
 * cChaseBulletE0242 with enemy attack data. In REFLECT1 the timing uses LIFE_LIMIT2, and the
 * explosion gets player-weapon attack data and collision layer 13.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Rebirth1.Sys;

namespace Rebirth1.Chase
{
	/// <summary>
	/// 爆弾（曲線に沿って飛び、着弾で起爆）
	/// </summary>
	public class cChaseBulletE0241 : cChaseEnemy
	{
		private const float REFLECT_TOP_Y	  =  3.0f;

		private static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_001/";

		//*** prefab
		private static GameObject	m_Eff_00Org			= null;		// エフェクト
		/// <summary>
		/// Segment index into smoothTipList used by GetPos. It only moves forward, so successive
		/// rates must not decrease.
		/// </summary>
		private int m_index;
		/// <summary>
		/// Subdivision count passed to the Catmull-Rom builder.
		/// </summary>
		private const int SUVDIVISIONS			= 40;

		List<Vector3> smoothTipList;
		/// <summary>
		/// sum[i] is the path length from the first point to point i; totalSum is the length of the
		/// whole path.
		/// </summary>
		float[] sum;
		float totalSum = 0;

		public bool m_Wait;

		private float m_time1;

		private float LIFE_LIMIT1			=  3.0f;
		private float LIFE_LIMIT2			=  2.0f;
		
		private mbChaseEnemy024 m_Beh;
		
		
		private Vector3 m_v2;
		
		private static bool		m_Loaded = false;
		// コンストラクタ
		public cChaseBulletE0241(GameObject obj) : base(obj)
		{
			preload();
		}

		static public void preload()
		{
			if (m_Loaded == false)
			{
				m_Eff_00Org = cResources.Load(EFFPATH + "Eff_ne009_001_Boss_Mine_00.prefab", typeof(GameObject)) as GameObject;
				m_Loaded  = true;
			}
		}

		static public void unload()
		{
			m_Eff_00Org  = null;
			m_Loaded   = false;
		}

		~cChaseBulletE0241()
		{
		}

		// 飛ばすやつ
		public GameObject EntryDirect(Transform parent, Vector3 v1, Vector3 v2, Vector3 v3, float time1, float time2, mbChaseEnemy024 beh)
		{
			// time1 and time2 are the flight times for the ACCEL1 and REFLECT1 paths.
			LIFE_LIMIT1 = time1;
			LIFE_LIMIT2 = time2;

			m_Object = Object.Instantiate(m_Eff_00Org, m_Eff_00Org.transform.position, m_Eff_00Org.transform.rotation) as GameObject;
			m_MakeMap.SetCollisionLayer(m_Object, -1, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
			
			m_Object.transform.parent = parent;
			
			m_X = v1.x;
			m_Y = v1.y;
			m_Z = v1.z;
			
			Vector3[] ary = new Vector3[3];
			
			m_v2 = v2;
			ary[0] = v1;
			ary[1] = v2;
			ary[2] = v3;
			
			IEnumerable<Vector3> smooth = cChaseInterpolate.NewCatmullRom(ary, SUVDIVISIONS, false);
			smoothTipList = new List<Vector3>(smooth);
			
			sum = new float[smoothTipList.Count];
			totalSum = 0.0f;
			// Example: segment lengths 2, 3 and 5 give sum = [0, 2, 5, 10] and totalSum 10.
			for (int i = 0; i < smoothTipList.Count - 1; i++)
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
		/// Maps a 0..1 fraction of flight time to the point at that fraction of the path length. A
		/// rate of 1 or more returns the last point and pins m_index there.
		/// </summary>
		Vector3 GetPos(float rate)
		{
			
			if (1.0f <= rate)
			{
				m_index = smoothTipList.Count - 1;
				return smoothTipList[m_index];
			}
			
			float dist = totalSum * rate;
			// Continuing the example, rate 0.4 gives dist 4. The loop moves m_index to 1, since 4
			// >= 2, and stops because 4 < 5; ratem is then (4 - 2) / 3 = 0.67. Zero-length
			// segments are stepped over because dist is never below their start.
			while (dist >= sum[m_index + 1])
			{
				m_index++;
			}
			float ratem = (dist - sum[m_index]) / (sum[m_index + 1] - sum[m_index]);
			return Vector3.Lerp(smoothTipList[m_index], smoothTipList[m_index + 1], ratem);
		}

		public override void UpdateEnemy(float px, float pz)
		{
			float	dt = Time.deltaTime;

			UpdateLockOn();

			switch (m_State)
			{
				case eAIState.AI_STATE_APPEAR:
				{
					// APPEAR takes the first step along the path and shows the landing warning UI
					// through avu, then hands over to ACCEL1.
					m_State = eAIState.AI_STATE_ACCEL1;
					m_time1 += dt;
					Vector3 pw2 = GetPos(m_time1/LIFE_LIMIT1);
					m_X  = pw2.x;
					m_Y  = pw2.y;
					m_Z  = pw2.z;
					
					if (avu != null)
					{
						avu.SendMessage("SetVisible", true);		// 着弾予告UI出現
					}

					break;
				}

				case eAIState.AI_STATE_ACCEL1:
				{
					m_time1 += dt;
					Vector3 pw2 = GetPos(m_time1/LIFE_LIMIT1);
					m_X  = pw2.x;
					m_Y  = pw2.y;
					m_Z  = pw2.z;
					// On landing, the bomb object is removed first, then the explosion is placed
					// at its final x and z on the ground.
					if (m_time1 >= LIFE_LIMIT1)
					{
						Object.Destroy(m_Object);
						m_Object   = null;
						m_ObjControl = null;
						m_State    = eAIState.AI_STATE_NONE;
						
						// ロックオン削除
						DestroyLockOn();
						
						cChaseBulletE0242 bullet = new cChaseBulletE0242(m_MakeMap.gameObject);
						if (bullet != null)
						{
							GameObject GObj = bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0.0f, m_Z, m_Beh);
							if (GObj != null)
							{
								// 攻撃力の付与
								cChaseAttackInfo attack = GObj.AddComponent<cChaseAttackInfo>();
								attack.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_024_ATTACK2;
								// The attack data is added here rather than in cChaseBulletE0242,
								// so the deceleration comes from the owning enemy's
								// ATK2_DECELERATION.
								attack.m_SpeedDeceleration = m_Beh.ATK2_DECELERATION;
								
								m_MakeMap.AddBullets(bullet);
							}
						}
					}

					break;
				}

				case eAIState.AI_STATE_REFLECT1:
				{
					m_time1 += dt;
					Vector3 pw2 = GetPos(m_time1/LIFE_LIMIT2);
					m_X  = pw2.x;
					m_Y  = pw2.y;
					m_Z  = pw2.z;
					// Unlike ACCEL1, this branch does not call DestroyLockOn.
					if (m_time1 >= LIFE_LIMIT2)
					{
						Object.Destroy(m_Object);
						m_Object   = null;
						m_ObjControl = null;
						m_State    = eAIState.AI_STATE_NONE;
						
						cChaseBulletE0242 bullet = new cChaseBulletE0242(m_MakeMap.gameObject);
						if (bullet != null)
						{
							GameObject GObj = bullet.EntryDirect(m_MakeMap.gameObject.transform, m_X, 0.0f, m_Z, m_Beh);
							if (GObj != null)
							{
								// プレイヤー用の武器が当たった時の処理を施す
								cChaseAttackInfo attack = GObj.AddComponent<cChaseAttackInfo>();
								// The explosion now counts as the player's weapon, at level 1 and
								// speed 1.
								attack.m_Kind = cChaseStageParam.eStageParamKind.PLAYER_WEAPON;
								attack.m_Level = 1;
								attack.m_Speed = 1;
								
								m_MakeMap.SetCollisionLayer(GObj, 13, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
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
