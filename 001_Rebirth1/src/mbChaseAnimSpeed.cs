/*
 * Copies m_Speed to the Animator's playback speed only in frames where it has changed; without an
 * Animator it does nothing.
 */
using UnityEngine;

/// <summary>
/// アニメーター再生速度
/// </summary>
public class mbChaseAnimSpeed : MonoBehaviour {
    public float m_Speed = 1.0f;
    private Animator m_Anim;
    private float m_LastSpeed = 1.0f;

    void Start() {
        m_Anim = this.GetComponent<Animator>();
    }

    void Update() {
        if (m_Anim == null) {
            return;
        }
        if (m_Speed != m_LastSpeed) {
            m_Anim.speed = m_Speed;
            m_LastSpeed = m_Speed;
        }
    }
}
