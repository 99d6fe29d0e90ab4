/*
 * Launches a projectile that waits in place and then slides along Z only, toward the pz the caller
 * passes, until a fixed lifetime ends. EntryDirect clones the prefab that preload loads once and
 * attaches attack info whose deceleration comes from the stage parameters. It also plays
 * beh.SE_LASER_LOOP on the object and sets the wait timer. UpdateEnemy then counts avs down
 * through the waiting and moving states.
 */
using System;
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1
{
  namespace Chase
  {
    public class cChaseBulletE0244 : cChaseEnemy
    {
      private const float BULLET_WAIT = 1.5f;

      private static GameObject m_Eff_00Org;
      private static bool m_Loaded;
      public float BULLET_SPEED = 0.8f;

      public bool m_Wait;
      public float m_AddX;
      public float m_AddY;
      public float m_AddZ;

      public cChaseBulletE0244(GameObject obj) : base(obj)
      {
        preload();
      }

      static string EFFPATH = "Assets/ABResources/Chase/Effect/Enemy/NormalEnemy/ne009_001/";

      public static void preload()
      {
        if (m_Loaded == false)
        {
          m_Eff_00Org = cResources.Load(
            EFFPATH + "Eff_ne009_001_Boss_LaserDrum_00.prefab",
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

      ~cChaseBulletE0244()
      {
      }

      public GameObject EntryDirect(Transform parent, float x, float y, float z, mbChaseEnemy024 beh)
      {
        m_Object = UnityEngine.Object.Instantiate(
          m_Eff_00Org,
          m_Eff_00Org.transform.position,
          m_Eff_00Org.transform.rotation
        ) as GameObject;
        m_MakeMap.SetCool(m_Object);

        // 攻撃情報設定
        var atkInfo = m_Object.AddComponent<cChaseAttackInfo>();
        atkInfo.m_Kind = cChaseStageParam.eStageParamKind.BOSS_ATTACK_B;
        // The stage parameter is truncated to an int here.
        atkInfo.m_SpeedDeceleration = (int)m_MakeMap.GetStageParam(cChaseStageParam.eStageParamKind.BOSS_DECELERATION_B);

        //親子設定
        m_Object.transform.parent = parent;
        cMakeMap.SetRigidContinuous(m_Object);
        beh.PlayAudio(beh.SE_LASER_LOOP, m_Object);

        m_X = x;
        m_Y = y;
        m_Z = z;
        GetObjControl();
        m_State = eAIState.AI_STATE_APPEAR;
        avs = BULLET_WAIT;

        return m_Object;
      }

      override public void UpdateEnemy(float px, float pz)
      {
        var dt = Time.deltaTime;
        switch (m_State)
        {
          case eAIState.AI_STATE_APPEAR:
            if (avs > 0.0f)
            {
              avs -= dt;
            }
            else
            {
              m_State = eAIState.AI_STATE_ACCEL1;
              // The velocity is chosen so the gap closes in 1/BULLET_SPEED seconds. With m_Z 10,
              // pz 2 and speed 0.8, m_AddZ is -6.4 per second, and Z reaches 2 after 1.25 s.
              m_AddZ = (pz - m_Z) * BULLET_SPEED;
              // The lifetime is that travel time plus 0.5 s, which is 1.75 s at the default speed,
              // so the projectile keeps moving past the target Z before it is removed.
              avs = 0.5f + (1.0f / BULLET_SPEED);
            }
            break;
          case eAIState.AI_STATE_ACCEL1:
            // X and Y are never changed after EntryDirect; only Z advances each frame.
            m_Z += m_AddZ * dt;
            if (avs > 0.0f)
            {
              avs -= dt;
              if (avs < 0.0f)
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
}
