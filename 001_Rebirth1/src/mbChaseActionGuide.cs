/*
 * Plays one action guide once, in the frame the course's total distance passes this guide's
 * trigger point, after a half-second sleep.
 */
using UnityEngine;

/// <summary>
/// 攻撃,物品など(移動式ブロックも先行入力対象)
/// </summary>
public class mbChaseActionGuide : MonoBehaviour {
    public float m_Distance = 0.0f;
    public float m_CheckLength = 0.0f;
    public float m_AddTime = 0.0f;
    public cMakeMap m_MakeMap = null;
    public Rebirth1.Chase.eActionGuide m_Id;
    public bool m_DispDone = false;
    private float m_LastDistance = 0.0f;
    private float m_SleepCount = 0.5f;

    void Awake() {
    }

    // Use this for initialization
    void Start() {
        m_DispDone = false;
        m_SleepCount = 0.5f;
    }

    // Update is called once per frame
    void Update() {
        if (m_DispDone || m_MakeMap == null) {
            return;
        }

        float camSpeed = m_MakeMap.CameraSpeed;
        // Trigger point is m_Distance minus m_CheckLength, moved on by m_AddTime*camSpeed*18: 100,
        // 20, 1 and 0.5 give 89.
        float curDistance = m_Distance - m_CheckLength + m_AddTime * camSpeed * 60.0f * 0.3f;

        float total = m_MakeMap.TotalDistance;

        if (m_SleepCount == 0) {
            // Fires only if total crossed the point since last frame; a point passed during the
            // sleep never fires, since m_LastDistance keeps updating.
            if (curDistance > m_LastDistance && curDistance <= total) {
                m_MakeMap.raceView.playActionGuide(m_Id, m_MakeMap.m_IsTutorial);
                m_DispDone = true;
            }
        } else {
            m_SleepCount -= Time.deltaTime;
            if (m_SleepCount < 0.0f) {
                m_SleepCount = 0;
            }
        }
        
        m_LastDistance = total;
    }
}
