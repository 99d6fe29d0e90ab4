/*
 * Shows a prefab effect for ten seconds and then destroys it. The prefab is loaded once into a
 * static field. EntryDirect clones it under the parent and stores the clone's cChaseAudioClip.
 * UpdateEnemy moves from APPEAR to ACCEL1 on its first call, counts the timer down, destroys the
 * clone and sets the state to NONE. cChaseMateria0002Beh spawns it 15 units ahead of the player
 * for the ALLAIZE action.
 */
using UnityEngine;
using System;

using Rebirth1.Sys;

using Object = UnityEngine.Object;

namespace Rebirth1.Chase {
public class cChaseMateria0002013 : cChaseEnemy {
    private const float LIFE_TIME = 10.0f;

    static bool m_Loaded = false;
    cChaseAudioClip               m_AudioClip;

    public cChaseMateria0002013(GameObject obj) : base(obj) {
        preload();
    }

    // ------------------------------------------

    private static GameObject m_BulletOrg = null;

    // ------------------------------------------

    // モデルのプレロード
    static public void preload() {
        if (m_Loaded == false) {
            m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_All.prefab", typeof(GameObject)) as GameObject;
            m_Loaded = true;
        }
    }

    // モデルのアンロード
    static public void unload() {
        m_BulletOrg = null;
        m_Loaded = false;
    }

    ~cChaseMateria0002013() {
    }

    // ------------------------------------------

    // 直接投入
    public override GameObject EntryDirect(Transform parent, float x, float y, float z) {
        // Returns null without creating anything when the prefab has not been loaded.
        if (m_BulletOrg == null) {
            return null;
        }

        m_X = x;
        m_Y = y;
        m_Z = z;

        m_Object = Object.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation) as GameObject;
        m_Object.transform.parent = parent;

        m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();

        GetObjControl();

        m_State = eAIState.AI_STATE_APPEAR;

        return m_Object;
    }
	
	public override void UpdateEnemy(float px, float pz) {
        float dt = Time.deltaTime;
		
		switch (m_State) {
			case eAIState.AI_STATE_APPEAR:
				// APPEAR takes one frame and only arms the timer.
				m_State     = eAIState.AI_STATE_ACCEL1;
				avs     = LIFE_TIME;		// 生存時間をセット
				break;
			
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0.0f) {
					avs -= dt;
				}
				// The check uses <= because a long frame can push avs slightly below zero; from
				// then on the decrement stops.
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
