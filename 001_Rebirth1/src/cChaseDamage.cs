/*
 * Flashes a full-screen tinted quad for damage. Start builds the quad as a child object. fadeIn
 * and fadeOut run a coroutine that calls fadeSet each frame. Update shows the quad with the stored
 * color while its alpha is above zero and hides it otherwise.
 */
using System.Collections;
using UnityEngine;
using Rebirth1.Sys;

public class cChaseDamage : MonoBehaviour
{
    public bool IsFading { get { return m_IsFading; } }

    const string OBJ_NAME = "DamageFade";

    public Texture2D m_tex;
    public float m_Z;
    public float m_FadeRate = 0.5f;
    public float m_FadeOutTime = 0.1f;
    public float m_FadeInTime = 0.5f;
    public Color m_FadeColor = new Color(1.0f, 0.0f, 0.0f, 1.0f);      // ベースカラー

    bool m_IsFading = false;
    Color m_color = Color.clear;

    GameObject m_obj;
    cMesh m_mesh;

    void Start()
    {
        // Non-positive inspector values fall back to 0.1.
        if (m_FadeRate <= 0.0f) m_FadeRate = 0.1f;
        if (m_FadeOutTime <= 0.0f) m_FadeOutTime = 0.1f;
        if (m_FadeInTime <= 0.0f) m_FadeInTime = 0.1f;

        float w = Screen.width;
        float h = Screen.height;
        m_obj = cTexObj.Generate(m_tex, w, h, Color.white, eOriginIs.CENTER);
        if (!m_obj) return;
        m_obj.name = OBJ_NAME;
        m_obj.transform.position = new Vector3(0.0f, 0.0f, m_Z);
        m_obj.transform.parent = this.transform;


        MeshFilter filter = m_obj.GetComponent<MeshFilter>();
        m_mesh = new cMesh(filter.mesh);
    }

    void Update()
    {
        // If Start could not build the quad, nothing is drawn.
        if (!m_obj) return;
        if (m_color.a > 0.0f)
        {
            // フェードイン
            m_obj.renderer.enabled = true;
            m_mesh.SetColor(m_color);
            m_mesh.Update();
        }
        else
        {
            m_obj.renderer.enabled = false;
        }
    }

    public void fadeSet(Color color, float alpha)
    {
        m_color = color;
        // The alpha is scaled by m_FadeRate, so with the default 0.5 a full alpha of 1 gives 0.5.
        m_color.a = alpha * m_FadeRate;
    }

    public void fadeIn(Color color, float time)
    {
        StartCoroutine(coroutineFade(color, 1, time));
    }
    public void fadeOut(Color color, float time)
    {
        StartCoroutine(coroutineFade(color, -1, time));
    }

    IEnumerator coroutineFade(Color color, int direction, float time)
    {
        m_IsFading = true;
        float goal_alpha = 1.0f;
        float start_alpha = 0.0f;
        if (direction < 0)
        {
            goal_alpha = 0.0f;
            start_alpha = 1.0f;
        }

        float EndTime = time;
        // The loop runs at least one frame, even when time is zero.
        do
        {
            time -= Time.deltaTime;
            if (time <= 0.0f) time = 0.0f;

            // The ratio falls from 1 to 0. In a fade-in with half the time left, alpha is 0*0.5 +
            // 1*0.5 = 0.5. With a non-positive time, alpha reaches the goal in one frame.
            float ratio = (EndTime > 0.0f) ? (time / EndTime) : 0.0f;
            float alpha = start_alpha * ratio + goal_alpha * (1.0f - ratio);
            fadeSet(color, alpha);

            yield return null;
        } while (time > 0);

        m_IsFading = false;
    }
}
