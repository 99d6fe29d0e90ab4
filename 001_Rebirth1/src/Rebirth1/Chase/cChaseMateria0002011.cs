/*
 * Shows a prefab effect for ten seconds and then removes it. The prefab is loaded once into a
 * static field shared by all instances. EntryDirect clones it under the given parent. UpdateEnemy
 * arms the timer on its first call and, when the timer reaches zero, destroys the clone and clears
 * the object references. cChaseMateria0002010 and cChaseMateria0002Beh create it at their spawn
 * points.
 */
using UnityEngine;
using System;

using Rebirth1.Sys;

using Object = UnityEngine.Object;

namespace Rebirth1.Chase {
public class cChaseMateria0002011 : cChaseEnemy {
    private const float LIFE_TIME = 10.0f;
    private const float WALL_LIMIT = 2.7f;

    static bool m_Loaded = false;

    public cChaseMateria0002011(GameObject obj) : base(obj) {
        preload();
    }

    // ------------------------------------------

    private static GameObject m_BulletOrg = null;

    // ------------------------------------------

    // モデルのプレロード
    static public void preload() {
        // m_Loaded keeps the load to a single one until unload resets it.
        if (m_Loaded == false) {
            m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_ShootOut.prefab", typeof(GameObject)) as GameObject;
            m_Loaded = true;
        }
    }

    // モデルのアンロード
    static public void unload() {
        m_BulletOrg = null;
        m_Loaded = false;
    }

    ~cChaseMateria0002011() {
    }

    // ------------------------------------------

    // 直接投入
    public override GameObject EntryDirect(Transform parent, float x, float y, float z) {
        // Returns null when the prefab is missing, which callers read as a failed spawn.
        if (m_BulletOrg == null) {
            return null;
        }

        m_X = x;
        m_Y = y;
        m_Z = z;

        m_Object = Object.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation) as GameObject;
        m_Object.transform.parent = parent;

        GetObjControl();

        m_State = eAIState.AI_STATE_APPEAR;
        return m_Object;
    }
	
	public override void UpdateEnemy(float px, float pz) {
        float dt = Time.deltaTime;
		
		switch (m_State) {
			// This case only arms the timer; counting starts on the next frame.
			case eAIState.AI_STATE_APPEAR:
                m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;		// 生存時間をセット
				break;
			
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0.0f) {
					avs -= dt;
				}
				// After this the state is NONE, which neither case handles, so later calls do
				// nothing.
				if (avs <= 0.0f) {
					Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					
					m_State = eAIState.AI_STATE_NONE;
				}
				break;
		}
	}
}
}
