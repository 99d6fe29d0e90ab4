/*
 * Creates a prefab effect that stays on the player for four seconds and enlarges its collider
 * during that time. The constructor calls preload, which loads the prefab once into a static field
 * shared by every instance. EntryDirect clones that prefab under a parent and keeps the first
 * child collider it finds. UpdateEnemy then steps from APPEAR into ACCEL1, follows the player's x
 * and z each frame, grows the collider for one second and destroys the clone when the timer runs
 * out.
 */
using UnityEngine;
using System;

using Rebirth1.GM;
using Rebirth1.Duel;
using Rebirth1.Sys;

using Object = UnityEngine.Object;

namespace Rebirth1.Chase {
public class cChaseMateria0001013 : cChaseEnemy {
    private const float LIFE_TIME = 4.0f;
    /// <summary>
    /// Times are in seconds from the frame the timer is armed. Before 0.25 s the collider keeps the
    /// prefab's scale. After that, localScale is overwritten with an absolute value that grows from
    /// 1 up to 1 + COLLIDER_MAX_SCALE.
    /// </summary>
    private const float COLLIDER_START_TIME = 0.25f;
	private const float COLLIDER_SCALE_TIME = 1.0f;
	private const float COLLIDER_MAX_SCALE = 1024.0f;

    static bool m_Loaded = false;
    cChaseAudioClip               m_AudioClip;

	private Collider m_SpreadCollider = null;
	private bool m_ColliderEnd = false;

    public cChaseMateria0001013(GameObject obj) : base(obj) {
        preload();
    }

    // ------------------------------------------

    private static GameObject m_BulletOrg = null;

    // ------------------------------------------

    // モデルのプレロード
    static public void preload() {
        // m_Loaded makes every instance share one load. unload clears both fields, so the next
        // constructor loads the prefab again.
        if (m_Loaded == false) {
            m_BulletOrg = cResources.Load("Assets/ABResources/Chase/Effect/Player/Magic/Attack/Air01/Air01_01_All.prefab", typeof(GameObject)) as GameObject;
            m_Loaded = true;
        }
    }

    // モデルのアンロード
    static public void unload() {
        m_BulletOrg = null;
        m_Loaded = false;
    }

    ~cChaseMateria0001013() {
    }

    // ------------------------------------------

    // 直接投入
    public override GameObject EntryDirect(Transform parent, float x, float y, float z) {
        // Nothing is created when the prefab is missing, and callers treat the null result as a
        // failed spawn.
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
		
		// Only the first collider in the clone's hierarchy is scaled. If there is none, the growth
		// step below is skipped.
		m_SpreadCollider = m_Object.GetComponentInChildren<Collider>();
		
		return m_Object;
	}
	
	public override void UpdateEnemy(float px, float pz) {
        float dt = Time.deltaTime;
		
		switch (m_State) {
			case eAIState.AI_STATE_APPEAR:
				// APPEAR lasts one frame and only arms the timer, so the countdown starts on the
				// next call.
				m_State = eAIState.AI_STATE_ACCEL1;
				avs = LIFE_TIME;		// 生存時間をセット
				break;
			
			case eAIState.AI_STATE_ACCEL1:
                // The effect is pinned to the player's current position instead of moving on its
                // own.
                m_X = px;
                m_Z = pz;
            
				if (avs > 0.0f) {
					avs -= dt;
				}
				if (avs <= 0.0f) {
					Object.Destroy(m_Object);
					m_Object = null;
					m_ObjControl = null;
					
					m_State = eAIState.AI_STATE_NONE;
				}
				
				if(m_SpreadCollider != null) {
					// After full size is reached, the next frame disables the collider and drops
					// the reference, so the collider is active only during the growth window.
					if(m_ColliderEnd ) {
						m_SpreadCollider.enabled = false;
						m_SpreadCollider = null;
					}
					else {
						// t is the time since the timer was armed. Example: avs 3.25 gives t 0.75,
						// l 0.5 and scale 513. From t 1.25 on, l clamps to 1, the scale is 1025
						// and the end flag is set.
						float t = LIFE_TIME - avs;
						if(t >= COLLIDER_START_TIME) {
							float l = (t - COLLIDER_START_TIME) / COLLIDER_SCALE_TIME;
							if(l >= 1.0f) {
								m_ColliderEnd = true;
								l = 1.0f;
							}
							float s = l * COLLIDER_MAX_SCALE + 1.0f;
							m_SpreadCollider.gameObject.transform.localScale = Vector3.one * s;
						}
					}
				}
				
				break;
		}
	}
}
}
