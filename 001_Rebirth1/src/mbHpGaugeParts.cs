/*
 * Drives an HP bar made of a main bar and a signed sub bar that shows the last change. setGauge
 * sizes the main bar (m_barB) to the new rate. It anchors the sub bar at the main bar's right end:
 * m_barR takes a positive change and m_barC a negative one. Update holds the sub bar for
 * ReduceTime and then shrinks it to zero over another ReduceTime, using state shared with
 * setGauge. Update also counts down a delayed hide, applies a shake offset around the home
 * position, and blinks the m_back object when HP is low.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

public class mbHpGaugeParts : MonoBehaviour
{
    private const float DelayTime = 0.75f;
    /// <summary>
    /// The sub bar stays full for this long after a change and then takes the same length again to
    /// shrink away.
    /// </summary>
    private const float ReduceTime = 0.75f;
    /// <summary>
    /// Bar x scale is a width divided by this value.
    /// </summary>
    private const int BAR_WID = 22;

	public GameObject m_hp;
	public GameObject m_wakuL;
	public GameObject m_wakuC;
	public GameObject m_wakuR;
	public GameObject m_barB;
	public GameObject m_barR;
	public GameObject m_barC;
	public float m_wid;
	public bool m_DemoMode;
    public GameObject m_back = null;
    /// <summary>
    /// A positive value means a hide is pending, and Update deactivates the object when it runs
    /// out.
    /// </summary>
    private float m_HideDelayTime;
    /// <summary>
    /// The main rate from the last setGauge call; sub bars start at its right end, and a negative
    /// rate2 is derived from it.
    /// </summary>
    private float m_PrevMain;
    /// <summary>
    /// The signed sub rate when shrinking starts; m_SubRateCurrent is the shrunk value now shown,
    /// and m_SubBarTime is the time since the last change.
    /// </summary>
    private float m_SubRateRemain;
    private float m_SubRateCurrent;
    private float m_SubBarTime;

    public float m_shakeTime;
    float m_shakeRadius;
    Vector3 m_showScale;

    /// <summary>
    /// Captured on the first Update and used as the rest position that shake offsets are added to.
    /// </summary>
    public Vector3 m_HomePos;
    public UnityEngine.Vector2 m_LocalOfs;
    public bool m_Start;

    /// <summary>
    /// The bar's left edge, minus half the width, so the bar is centred on the object's origin.
    /// </summary>
    private float m_left;

    /// <summary>
    /// A value of zero or less means no blinking; setBackBlink sets it.
    /// </summary>
    private float m_blinkSpan = -1f;
    private float m_blinkTime;
    private UnityEngine.Color m_blinkColor = UnityEngine.Color.red;
    private Rebirth1.Sys.cMesh m_blinkMesh;

    void Awake()
    {
        // Derives m_left and places m_barB from the inspector width, so m_barB must be assigned.
        setWidth(m_wid);
        m_shakeRadius = 5 * cLayout.instance.guiScale;
        m_shakeTime = 0.0f;

        m_showScale = Vector3.zero;


        m_Start = false;
    }

    void OnDestroy()
    {
        if (m_back != null)
        {
            // Reading renderer.material creates a per-renderer material instance, and Unity does
            // not free that instance when the object is destroyed.
            var r = m_back.renderer;
            if (r != null)
            {
                Destroy(r.material);
                r.material = null;
            }
        }
        m_blinkMesh = null;
    }

    void Update()
    {
        // When the hide delay expires the object is deactivated and the rest of this frame's work
        // is skipped.
        if (m_HideDelayTime > 0)
        {
            m_HideDelayTime -= Time.deltaTime;
            if (m_HideDelayTime <= 0)
            {
                gameObject.SetActive(false);
                return;
            }
        }

        // Once the shrink brings the sub rate to 0, this block stops running until setGauge sets a
        // new change.
        if (m_barR != null
            && m_barC != null
            && m_SubRateCurrent != 0)
        {
            if (m_SubBarTime >= ReduceTime)
            {
                // With ReduceTime at 0.75, a timer of 1.125 gives a rate of 1 - 0.375/0.75 = 0.5,
                // so the sub bar is half its starting size; at 1.5 the rate is 0.
                float rate = Mathf.Clamp01(1 - (m_SubBarTime - ReduceTime) / ReduceTime);

                m_SubRateCurrent = m_SubRateRemain * rate;

                float pwid = m_wid * m_PrevMain;
                {
                    var lp = m_barR.transform.localPosition;
                    lp.x = m_left + pwid;
                    m_barR.transform.localPosition = lp;
                }

                // m_barR takes only a positive width and m_barC only a negative one, and the other
                // bar is set to zero.
                float mwid = m_wid * m_SubRateCurrent / BAR_WID;
                {
                    Vector3 ws = new Vector3(mwid > 0 ? mwid : 0, 1, 1);
                    m_barR.transform.localScale = ws;
                }

                {
                    var lp = m_barC.transform.localPosition;
                    lp.x = m_left + pwid;
                    m_barC.transform.localPosition = lp;
                }

                {
                    Vector3 ws = new Vector3(mwid < 0 ? mwid : 0, 1, 1);
                    m_barC.transform.localScale = ws;
                }
            }

            // The timer advances only while m_barR is rendered, so a hidden trail does not run
            // down.
            if (m_barR.renderer.enabled)
            {
                m_SubBarTime += Time.deltaTime;
            }

            if (m_DemoMode && (m_SubBarTime >= ReduceTime))
            {
                // Demo mode rewinds the timer to 0.675 each time it reaches ReduceTime, which
                // keeps the sub bar just short of shrinking.
                m_SubBarTime = 0.9f * ReduceTime;
            }
        }

        if (m_back != null)
        {
            updateBack();
        }
        if (!m_Start)
        {
            m_HomePos = gameObject.transform.localPosition;
            m_Start = true;
        }
        // Each frame of the shake picks a random offset inside the radius; on the frame the shake
        // expires the offset is zero, which puts the bar back at home.
        if (m_shakeTime > 0.0f)
        {
            m_shakeTime -= Time.deltaTime;
            if (m_shakeTime > 0.0f)
            {
                m_LocalOfs = UnityEngine.Random.insideUnitCircle * m_shakeRadius;
            }
            else
            {
                m_LocalOfs = UnityEngine.Vector2.zero;
            }
            gameObject.transform.localPosition = m_HomePos + (UnityEngine.Vector3)m_LocalOfs;
        }
    }

    public void setWidth(float wid)
    {
        m_wid = wid;
        m_left = -wid / 2;

        Vector3 lp = m_barB.transform.localPosition;
        lp.x = m_left;
        m_barB.transform.localPosition = lp;
    }

    /// <summary>
    /// rate1 is the new main fill from 0 to 1. A negative rate2 means "use the change since the
    /// last call"; otherwise rate2 is an explicit sub amount clamped so that main plus sub never
    /// exceeds 1.
    /// </summary>
    public void setGauge(float rate1, float rate2)
    {
        rate1 = Mathf.Clamp01(rate1);
        if (rate2 < 0)
        {
            if (m_PrevMain == 0)
            {
                m_SubRateCurrent = 0;
                rate2 = 0;
            }
            else
            {
                // Example: a previous rate of 0.8 and a new rate of 0.5 give 0.3, shown by m_barR;
                // healing from 0.5 to 0.8 gives -0.3, shown by m_barC.
                rate2 = m_PrevMain - rate1;
            }
        }
        else
        {
            rate2 = Mathf.Clamp(rate2, 0, 1f - rate1);
        }

        // The new change adds to whatever sub bar is still showing, so hits in quick succession
        // stack (0.1 left plus 0.2 gives 0.3), and resetting the timer restarts the hold.
        m_SubRateRemain = m_SubRateCurrent + rate2;
        m_SubRateCurrent = m_SubRateRemain;
        m_SubBarTime = 0;

        // With m_wid 200 and rate1 0.5 the main bar is 100 units wide, so its x scale is 100/22.
        float wid = m_wid * rate1;

        if (m_barB != null)
        {
            float w = wid / BAR_WID;
            Vector3 ws = new Vector3(w, 1, 1);
            m_barB.transform.localScale = ws;
        }

        if (m_barR != null)
        {
            {
                var lp = m_barR.transform.localPosition;
                lp.x = m_left + wid;
                m_barR.transform.localPosition = lp;
            }
            float s = m_SubRateRemain > 0 ? m_wid * m_SubRateRemain / BAR_WID : 0;
            {
                Vector3 ws = new Vector3(s, 1, 1);
                m_barR.transform.localScale = ws;
            }
        }

        if (m_barC != null)
        {
            {
                var lp = m_barC.transform.localPosition;
                lp.x = m_left + wid;
                m_barC.transform.localPosition = lp;
            }

            float s = m_SubRateRemain < 0 ? m_wid * m_SubRateRemain / BAR_WID : 0;
            {
                Vector3 ws = new Vector3(s, 1, 1);
                m_barC.transform.localScale = ws;
            }
        }

        // Stored last so that the next call's derived change and Update's anchoring both use this
        // rate.
        m_PrevMain = rate1;

        if (m_back != null)
        {
            setBackBlink(rate1);
        }
    }

    /// <summary>
    /// Further calls are ignored while a hide is pending. The sub bar jumps straight to its shrink
    /// phase, which lasts 0.75 s and so finishes before the 1 s hide.
    /// </summary>
    public void hideDelay()
    {
        if (m_HideDelayTime > 0)
        {
            return;
        }

        if (m_SubBarTime < ReduceTime)
        {
            m_SubBarTime = ReduceTime;
        }
        m_HideDelayTime = 1.0f;
    }

    /// <summary>
    /// Clears the sub state and collapses m_barR to zero width at the main bar's end; m_barR must
    /// be assigned.
    /// </summary>
    public void resetSubGauge()
    {
        m_SubRateRemain = 0;
        m_SubRateCurrent = 0;
        m_SubBarTime = 0;

        float pwid = m_wid * m_PrevMain;
        {
            var lp = m_barR.transform.localPosition;
            lp.x = m_left + pwid;
            m_barR.transform.localPosition = lp;
        }

        float mwid = m_wid * m_SubRateCurrent / BAR_WID;
        {
            Vector3 ws = new Vector3(mwid, 1, 1);
            m_barR.transform.localScale = ws;
        }
    }

    private void updateBack()
    {
        // m_blinkSpan is positive only after setBackBlink has run, and that call also creates
        // m_blinkMesh. CalcBlinkAlpha takes the timer by reference and gives an alpha between 0
        // and 1.
        if (m_blinkSpan > 0.0f)
        {
            m_blinkTime += Time.deltaTime;
            m_blinkColor.a = cEtc.CalcBlinkAlpha(ref m_blinkTime, m_blinkSpan, 0.0f, 1.0f);
            m_blinkMesh.SetColor(m_blinkColor);
            m_blinkMesh.Update();
        }
    }

    /// <summary>
    /// Lower HP blinks faster: below 0.2 the period is 0.3 s, below 0.3 it is 0.6 s, below 0.4 it
    /// is 1 s, and at 0.4 or above m_back is hidden. A new cMesh wrapper is made on every call.
    /// </summary>
    private void setBackBlink(float rate)
    {
        if (rate < 0.2f)
        {
            m_blinkSpan = 0.3f;
        }
        else if (rate < 0.3f)
        {
            m_blinkSpan = 0.6f;
        }
        else if (rate < 0.4f)
        {
            m_blinkSpan = 1.0f;
        }
        else
        {
            m_blinkSpan = -1.0f;
        }
        m_back.SetActive(m_blinkSpan > 0.0f);

        Mesh m = cMisc.GetMesh(m_back);
        m_blinkMesh = new cMesh(m);
    }

    public void AnimDamage()
    {
        m_shakeTime = 0.5f;
    }
}
