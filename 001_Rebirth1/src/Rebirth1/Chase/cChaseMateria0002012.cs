/*
 * Shows a prefab effect with a one-time sound, then removes it after ten seconds or as soon as its
 * x lies outside ±WALL_LIMIT. The prefab is loaded once into a static field. EntryDirect clones
 * it, looks up the clone's cChaseAudioClip and plays slot 0 when that clip is set. UpdateEnemy
 * arms the timer on its first call and checks the removal conditions on every later frame.
 */
using UnityEngine;
using System;

using Rebirth1.Sys;

using Object = UnityEngine.Object;

namespace Rebirth1.Chase {
public class cChaseMateria0002012 : cChaseEnemy {
    private const float LIFE_TIME = 10.0f;
    private const float WALL_LIMIT = 2.7f;

    static bool m_Loaded = false;
    cChaseAudioClip               m_AudioClip;

    public cChaseMateria0002012(GameObject obj) : base(obj) {
        preload();
    }

    // ------------------------------------------

    private static GameObject m_BulletOrg = null;

    // ------------------------------------------

    // モデルのプレロード
    static public void preload() {
        if (m_Loaded == false) {
            m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_hit.prefab", typeof(GameObject)) as GameObject;
            m_Loaded = true;
        }
    }

    // モデルのアンロード
    static public void unload() {
        m_BulletOrg = null;
        m_Loaded = false;
    }

    ~cChaseMateria0002012() {
    }

    // ------------------------------------------

    // 直接投入
    public override GameObject EntryDirect(Transform parent, float x, float y, float z) {
        // Nothing is cloned and no sound plays when the prefab is missing.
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

        // Both the component and slot 0 are checked, so a prefab with no clip spawns silently.
        if (m_AudioClip != null) {
            if (m_AudioClip.m_AudioClip[0] != null) {
                cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[0], false, false);
            }
        }

        m_State = eAIState.AI_STATE_APPEAR;

        return m_Object;
    }
	
	public override void UpdateEnemy(float px, float pz) {
        float dt = Time.deltaTime;
		
		switch (m_State) {
			case eAIState.AI_STATE_APPEAR:
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;		// 生存時間をセット
				break;
			
			case eAIState.AI_STATE_ACCEL1:
				if (avs > 0.0f) {
					avs -= dt;
				}
				// Within this class m_X is written only in EntryDirect. An entry x above 2.7 or
				// below -2.7 therefore removes the object on its first ACCEL1 frame.
				if (avs <= 0.0f || m_X > WALL_LIMIT || m_X < -WALL_LIMIT) {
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
