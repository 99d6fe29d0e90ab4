/*
 * Flies a projectile along a smooth curve through three points at constant speed, then removes it
 * and leaves a cChaseBulletE0252 burst on the ground below its last point. EntryDirect needs the
 * prefab that preload loads once for all instances. It samples a Catmull-Rom curve and records
 * cumulative segment lengths, so GetPos can place the projectile at the same fraction of path
 * length as of elapsed time. UpdateEnemy has two flight states. ACCEL1 times the flight with
 * LIFE_LIMIT1, and its burst acts as an enemy attack. REFLECT1 times it with LIFE_LIMIT2, and its
 * burst is set up as a player weapon on collision layer 13.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1
{
  namespace Chase
  {
    public class cChaseBulletE0251 : cChaseEnemy
    {
      /// <summary>
      /// Shared by every instance; unload clears it and the flag so the next constructor loads it
      /// again.
      /// </summary>
      private static GameObject m_Eff_00Org;
      private static bool m_Loaded;

      public bool m_Wait;

      private float LIFE_LIMIT1 = 3.0f;
      private float LIFE_LIMIT2 = 2.0f;

      private int m_index = 0;

      private List<Vector3> smoothTipList;
      /// <summary>
      /// Holds the cumulative path length per sample: sum[0] is 0 and the last entry equals
      /// totalSum.
      /// </summary>
      private float[] sum;
      private float totalSum;

      private float m_time1 = 0;

      private const float REFLECT_TOP_Y = 3;
      private const int SUVDIVISIONS = 40;

      private mbChaseEnemy025 m_Beh;
      private Vector3 m_v2;

      public cChaseBulletE0251(GameObject obj) : base(obj)
      {
        preload();
      }

      static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_002/";

      public static void preload()
      {
        if (m_Loaded == false)
        {
          m_Eff_00Org = cResources.Load(
            EFFPATH + "Eff_ne009_001_Boss_Mine_00.prefab",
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

      ~cChaseBulletE0251()
      {
      }

      /// <summary>
      /// time1 and time2 are the flight durations in seconds read by the ACCEL1 and REFLECT1
      /// states. beh supplies the deceleration for the enemy-side burst and must be set for landing
      /// to succeed.
      /// </summary>
      public GameObject EntryDirect(Transform parent, Vector3 v1, Vector3 v2, Vector3 v3, float time1, float time2, mbChaseEnemy025 beh)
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
      /// Example: segment lengths 1, 2, 1 give sum {0, 1, 3, 4}. Rate 0.5 gives val 2, m_index
      /// advances from 0 to 1, and diff (2-1)/(3-1) is 0.5, so the result is halfway between
      /// samples 1 and 2. The search resumes from the last m_index, and Vector3.Lerp clamps a
      /// negative diff, so a lower rate than last time returns the start of the current segment.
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
        return Vector3.Lerp(smoothTipList[m_index], smoothTipList[m_index + 1], diff);
      }

      override public void UpdateEnemy(float px, float pz)
      {
        var dt = Time.deltaTime;

        UpdateLockOn();

        switch (m_State)
        {
          case eAIState.AI_STATE_APPEAR:
            // The first frame already moves to ACCEL1 and positions the projectile before asking
            // avu to show it.
            m_State = eAIState.AI_STATE_ACCEL1;
            m_time1 += dt;
            var pos = GetPos(m_time1 / LIFE_LIMIT1);
            m_X = pos.x;
            m_Y = pos.y;
            m_Z = pos.z;
            if (avu != null)
            {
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

            // At this point the rate has reached 1, so m_X and m_Z hold the final curve sample,
            // and the burst is placed there at Y 0.
            if (m_time1 >= LIFE_LIMIT1)
            {
              UnityEngine.Object.Destroy(m_Object);
              m_Object = null;
              m_ObjControl = null;
              m_State = eAIState.AI_STATE_NONE;

              DestroyLockOn();

              // 地面で弾ける弾を作る。
              var bullet = new cChaseBulletE0252(m_MakeMap.gameObject);
              if (bullet != null)
              {
                var burst = bullet.EntryDirect(m_MakeMap.gameObject.transform,
                  m_X, 0f, m_Z, m_Beh);
                if (burst != null)
                {
                  var atk = burst.AddComponent<cChaseAttackInfo>();
                  atk.m_Kind = cChaseStageParam.eStageParamKind.ENEMY_025_ATTACK2;
                  atk.m_SpeedDeceleration = m_Beh.ATK2_DECELERATION;

                  m_MakeMap.AddBullets(bullet);
                }
              }
            }
            break;
          case eAIState.AI_STATE_REFLECT1:
            m_time1 += dt;
            // This branch does not reset m_time1; whatever value it holds on entry counts toward
            // LIFE_LIMIT2.
            var smoothPos2 = GetPos(m_time1 / LIFE_LIMIT2);

            m_X = smoothPos2.x;
            m_Y = smoothPos2.y;
            m_Z = smoothPos2.z;

            if (m_time1 >= LIFE_LIMIT2)
            {
              UnityEngine.Object.Destroy(m_Object);
              m_Object = null;
              m_ObjControl = null;
              m_State = eAIState.AI_STATE_NONE;

              // 地面で弾ける弾を作る。
              var bullet = new cChaseBulletE0252(m_MakeMap.gameObject);
              if (bullet != null)
              {
                var burst = bullet.EntryDirect(m_MakeMap.gameObject.transform,
                  m_X, 0f, m_Z, m_Beh);
                if (burst != null)
                {
                  var atk = burst.AddComponent<cChaseAttackInfo>();
                  // The burst counts as a player weapon of level 1 and speed 1, instead of
                  // carrying the enemy deceleration from m_Beh; unlike the ACCEL1 branch,
                  // DestroyLockOn is not called here.
                  atk.m_Kind = cChaseStageParam.eStageParamKind.PLAYER_WEAPON;
                  atk.m_Level = 1;
                  atk.m_Speed = 1;

                  m_MakeMap.SetCollisionLayer(burst, 13, RigidbodyInterpolation.Interpolate, CollisionDetectionMode.Continuous);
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
