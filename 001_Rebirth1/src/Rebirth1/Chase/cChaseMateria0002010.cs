/*
 * Creates a prefab effect that lasts five seconds and, on entry, adds a companion
 * cChaseMateria0002011 at the same point. EntryDirect clones the shared prefab and marks collision
 * as single-hit. It plays slot 0 of the clone's cChaseAudioClip when that component exists, and
 * registers the companion with the map through AddBullets. UpdateEnemy arms the timer on its first
 * call and destroys the clone once the timer reaches zero. cChaseMateria0002014 creates this class
 * when its bullet stops early, so one impact produces both this object and the companion.
 */
using UnityEngine;
using System;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Sys;

using Object = UnityEngine.Object;

namespace Rebirth1.Chase {
public class cChaseMateria0002010 : cChaseEnemy {
    private const float LIFE_TIME = 5.0f;

	//---------- SE ----------
	private enum eACID {
		SE_FIRE,
	};

    static bool m_Loaded = false;
    cChaseAudioClip               m_AudioClip;
    AudioSource                   m_AudioSource;

    public cChaseMateria0002010(GameObject obj) : base(obj) {
        preload();
    }

    // ------------------------------------------

    private static GameObject m_BulletOrg = null;

    // ------------------------------------------

    // モデルのプレロード
    static public void preload() {
        if (m_Loaded == false) {
            m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Demi01/Demi01_01.prefab", typeof(GameObject)) as GameObject;
            m_Loaded = true;
        }
    }

    // モデルのアンロード
    static public void unload() {
        m_BulletOrg = null;
        m_Loaded = false;
    }

    ~cChaseMateria0002010() {
    }

    // ------------------------------------------

    // 直接投入
    public override GameObject EntryDirect(Transform parent, float x, float y, float z) {
        // With no loaded prefab, neither this effect nor its companion is created.
        if (m_BulletOrg == null) {
            return null;
        }

        m_X = x;
        m_Y = y;
        m_Z = z;

        m_Object = Object.Instantiate(m_BulletOrg, m_BulletOrg.transform.position, m_BulletOrg.transform.rotation) as GameObject;
        m_Object.transform.parent = parent;

        // Read before playback. A prefab without a cChaseAudioClip component spawns with no sound.
        m_AudioClip = m_Object.GetComponentInChildren<cChaseAudioClip>();

        SetCollisionSingleHit(true);

        if (m_AudioClip != null) {
            m_AudioSource  = cChaseSe.PlayAtObj(m_Object, m_AudioClip.m_AudioClip[(int)eACID.SE_FIRE], true, false);
        }

        GetObjControl();

        // 出現！
        cChaseEnemy e = new cChaseMateria0002011(m_MakeMap.gameObject);
        // The companion is parented to the map object instead of the given parent. It is
        // registered only when its own EntryDirect returns an object.
        if (e != null) {
            GameObject aaa;
            aaa = e.EntryDirect(m_MakeMap.gameObject.transform, x, y, z);
            if (aaa == null) {
                e = null;
            }
            else {
                // 装填
                m_MakeMap.AddBullets(e);
            }
        }

        m_State = eAIState.AI_STATE_APPEAR;
        return m_Object;
    }
	
	public override void UpdateEnemy(float px, float pz) {
        float dt = Time.deltaTime;
        bool del = false;
		
		switch (m_State) {
			case eAIState.AI_STATE_APPEAR:
				// The first update only arms the five-second timer; the countdown begins on the
				// following frame.
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;		// 生存時間をセット
				break;
			
			case eAIState.AI_STATE_ACCEL1:
                if (avs > 0.0f) {
                    avs -= dt;
                }
                // avs is clamped to zero so it does not stay negative after the clone is gone.
                if (avs <= 0.0f) {
                    avs = 0.0f;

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
