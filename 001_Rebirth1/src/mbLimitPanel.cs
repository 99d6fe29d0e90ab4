/*
 * Shows a three-tier limit gauge for rates from 0 to 3. setGauge stretches the gauge mesh's
 * vertices and UVs so the filled length matches the rate. It then turns on the title pair when the
 * rate is at least 1 and the title is allowed, and turns on one effect object per completed tier.
 * Update blinks the title material's alpha while the title is active.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

public class mbLimitPanel : MonoBehaviour
{
    private const float BLINK_TIME = 1.0f;
    private const float LIMIT_G_WID = 284f;

    public GameObject m_gauge;
    public GameObject m_title;
    public GameObject m_titleb;
    public GameObject[] m_effect;
    public GameObject m_flash;
    public GameObject m_push;

    private float m_rate;
    private bool m_titleVisible;
    private bool m_titleActive;
    private float m_blinkTime;
    private UnityEngine.Color m_blinkColor = UnityEngine.Color.white;
    /// <summary>
    /// Obtained in Awake and written every frame while the title blinks.
    /// </summary>
    private Material m_titleMaterial;

    private int m_effectSize;
    private bool[] m_effectOn;

    void Awake()
    {
        m_titleVisible = true;
        m_titleActive = false;
        m_blinkColor = UnityEngine.Color.white;

        m_titleMaterial = cMisc.GetMaterial(m_title);
        // This call runs before m_effectSize is set, so its effect update loops zero times; the
        // loop below then switches every effect off and records that state.
        setGauge(0);

        m_effectSize = m_effect.Length;
        m_effectOn = new bool[m_effectSize];
        for (int i = 0; i < m_effectSize; i++)
        {
            m_effectOn[i] = false;
            m_effect[i].SetActive(false);
        }

        m_flash.SetActive(false);
        m_push.SetActive(false);
    }

    void OnDestroy()
    {
        m_titleMaterial = null;
    }

    void Update()
    {
        if (m_titleActive)
        {
            m_blinkTime += Time.deltaTime;
            m_blinkColor.a = cEtc.CalcBlinkAlpha(ref m_blinkTime, BLINK_TIME, 0.0f, 1.0f);
            m_titleMaterial.color = m_blinkColor;
        }
    }

    public void setGauge(float rate)
    {
        rate = Mathf.Clamp(rate, 0, 3);
        m_rate = rate;

        Mesh mesh = cMisc.GetMesh(m_gauge);
        if (mesh != null)
        {
            Vector3[] v = mesh.vertices;
            Vector2[] u = mesh.uv;
            int[] i = mesh.triangles;
            Color[] c = mesh.colors;

            bool min0 = (rate == 0);
            float pfrom;
            float prev;

            // Each tier maps its part of the rate onto a fixed span: tier 0 covers 0 to 54, tier 1
            // covers 60 to 148, and tier 2 covers 155 to 260. For example, a rate of 1.5 gives 60
            // + 88*0.5 = 104.
            if (rate < 1)
            {
                pfrom = 0;
                prev = 54;
            }
            else if (rate < 2)
            {
                pfrom = 60;
                prev = 88;

                rate -= 1;
            }
            else
            {
                pfrom = 155;
                prev = 105;

                rate -= 2;
            }

            float wid = pfrom + prev * rate;
            // Vertex pair 0–1 reaches 23 units further than pair 2–3, so at a rate of 3 it reaches
            // 283.
            float mwid = 23 + wid;

            if (min0)
            {
                wid = mwid = 0;
            }

            v[1].x = v[0].x + mwid;
            v[3].x = v[2].x + wid;

            // Dividing by the texture width keeps each UV proportional to its vertex position, so
            // the texture is cropped rather than stretched.
            u[1].x = mwid / LIMIT_G_WID;
            u[3].x = wid / LIMIT_G_WID;
            cMisc.updateMesh(mesh, v, u, i, c);
        }
        updateTitleActive();
        updateEffectOn();
    }

    public void setTitleVisible(bool f)
    {
        m_titleVisible = f;
        updateTitleActive();
    }

    private void updateTitleActive()
    {
        // m_title and m_titleb are always shown or hidden together, and blinking runs only while
        // both are shown.
        bool f = m_titleVisible && (m_rate >= 1);
        m_title.SetActive(f);
        m_titleb.SetActive(f);
        m_titleActive = f;
    }

    private void updateEffectOn()
    {
        // The rate is truncated to whole tiers, so a rate of 2.7 turns on effects 0 and 1.
        int state = (int)m_rate;
        for (int i = 0; i < m_effectSize; i++)
        {
            setEffectOn(i, i < state);
        }
    }

    /// <summary>
    /// Toggles the object only when the state changes; idx must be within m_effect.
    /// </summary>
    public void setEffectOn(int idx, bool f)
    {
        if (m_effectOn[idx] != f)
        {
            m_effectOn[idx] = f;
            GameObject obj = m_effect[idx];
            obj.SetActive(f);
        }
    }

    public void doFlash()
    {
    }
}
