/*
 * Keeps every listed object's Animation and Animator idle after Awake, then starts them on the
 * first frame that m_ReferObject comes within m_TriggerLen of this object. SetAnimator handles
 * both kinds on each non-null entry: a legacy Animation is played or stopped, and an Animator is
 * enabled or disabled. A null m_ReferObject means the animations are never started.
 */
using UnityEngine;

/// <summary>
/// アニメーター起動
/// </summary>
public class mbChaseAnimTrigger : MonoBehaviour {
    public GameObject m_ReferObject;
    public GameObject[] m_AnimObject;
    /// <summary>
    /// The check is strict and uses world distance. With the default 100, a reference 99.5 units
    /// away triggers and one exactly 100 away does not.
    /// </summary>
    public float m_TriggerLen = 100.0f;
    private bool m_Triggered = false;

    //アニメかアニメーター
    void SetAnimator(bool value) {
        if (m_AnimObject != null) {
            for (int i = 0; i < m_AnimObject.Length; i++) {
                var animation = m_AnimObject[i];
                if (animation != null) {
                    var anime = animation.GetComponent<Animation>();
                    if (anime != null) {
                        if (value) {
                            anime.Play();
                        }
                        else {
                            anime.Stop();
                        }
                    }
                    var Animat = animation.GetComponent<Animator>();
                    if (Animat != null) {
                        Animat.enabled = value;
                    }
                }
            }
        }
    }

    void Awake() {
        // Animations are held off from the start until the reference object comes near.
        SetAnimator(false);
    }

    void Update() {
        if (m_ReferObject == null) {
            return;
        }

        if (m_Triggered == false) {
            float dist = Vector3.Distance(m_ReferObject.transform.position, this.transform.position);
            // One-shot: once within range the animations start and are never stopped again here.
            if (m_TriggerLen > dist) {
                SetAnimator(true);
                m_Triggered = true;
            }
        }
    }
}
