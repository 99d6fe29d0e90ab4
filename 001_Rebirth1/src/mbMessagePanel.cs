/*
 * Destroys its GameObject once liveTime, counted down each frame, drops below zero; if liveTime is
 * never set, this happens on the first Update.
 */
using UnityEngine;

public class mbMessagePanel : MonoBehaviour
{
    private float m_liveTime;

    public float liveTime { get { return m_liveTime; } set { m_liveTime = value; } }

    void Update()
    {
        m_liveTime -= Time.deltaTime;
        if (m_liveTime < 0)
        {
            Destroy(gameObject);
        }
    }
}
