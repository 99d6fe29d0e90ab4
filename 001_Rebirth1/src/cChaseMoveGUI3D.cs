/*
 * Animates a GUI object's layout position and uniform scale toward a target over a set time. SetTo
 * either snaps at once or records a start and end, and Update interpolates between them until the
 * time is used up.
 */
using UnityEngine;
using Rebirth1.Sys;

public class cChaseMoveGUI3D : MonoBehaviour
{
    public eLayout m_TargetLayout;
    public Vector3 m_TargetPos;
    public Vector3 m_Pos;
    public float m_TargetScale;
    public float m_Scale;

    public float m_LapTime;
    public float m_Wait;

    public void SetTo(Vector3 pos, float scale, eLayout layout, float wait)
    {
        if (wait <= 0)
        {
            m_Pos = pos;
            m_TargetPos = pos;

            m_TargetLayout = layout;

            m_Scale = scale;
            m_TargetScale = scale;

            cLayout.SetPosition(gameObject.transform, layout, pos.x, pos.y, pos.z);
            gameObject.transform.localScale = new Vector3(scale, scale, scale);
            cLayout.SetScale(gameObject.transform);
            Vector3 fr = gameObject.transform.localScale;
            // Z scale copies X, so any change cLayout.SetScale makes to Z is replaced.
            gameObject.transform.localScale = new Vector3(fr.x, fr.y, fr.x);

            m_Wait = 0;
            m_LapTime = 0;
        }
        else
        {
            m_Wait = wait;
            m_LapTime = 0;

            // The tween starts from the previous target, not from the currently interpolated
            // position. The new layout applies to the whole tween.
            m_Pos = m_TargetPos;
            m_TargetPos = pos;

            m_TargetLayout = layout;

            m_Scale = m_TargetScale;
            m_TargetScale = scale;
        }
    }

    void Start()
    {
    }

    void Update()
    {
        if (m_LapTime < m_Wait)
        {
            m_LapTime += Time.deltaTime;

            // With wait 0.5, rate is 0.5 after 0.25 s. At the end, rate is held at 1 and m_Wait is
            // set to 0, so later frames skip the tween.
            float rate = m_LapTime / m_Wait;
            if (m_LapTime >= m_Wait)
            {
                m_Wait = 0;
                rate = 1;
            }

            Vector3 wk = Vector3.Lerp(m_Pos, m_TargetPos, rate);
            cLayout.SetPosition(gameObject.transform, m_TargetLayout, wk.x, wk.y, wk.z);

            float scale = Mathf.Lerp(m_Scale, m_TargetScale, rate);
            gameObject.transform.localScale = new Vector3(scale, scale, scale);
            cLayout.SetScale(gameObject.transform);
            Vector3 fr = gameObject.transform.localScale;
            gameObject.transform.localScale = new Vector3(fr.x, fr.y, fr.x);
        }
    }
}
