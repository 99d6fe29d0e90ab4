/*
 * Hides this HP gauge while the game is paused by saving its scale and setting it to zero, then
 * restores the saved scale on resume. After damage it also jitters the inner panel for half a
 * second. Update checks the pause flag every frame, and AnimDamage only sets a timer that Update
 * counts down.
 */
using System;
using UnityEngine;
using Rebirth1.Sys;

public class mbHpGaugePanel : MonoBehaviour
{
    public GameObject m_panel;              public GameObject m_nameText;
    public mbHpGaugeParts m_parts;

    //shake_v
    float m_shakeTime;
    float m_shakeRadius;

    //ポーズ開始時のズーム
    Vector3 m_showScale;

    void Awake()
    {
        // Scaling the radius by the GUI scale keeps the shake size the same across layouts.
        m_shakeRadius = 5 * cLayout.instance.guiScale;

        m_shakeTime = 0;

        m_showScale = Vector3.zero;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        //ポーズ開始時
        if (m_showScale == Vector3.zero && cPauseManager.isPause)
        {
            // The scale is saved before it is zeroed, so resume can restore it.
            m_showScale = new Vector3(this.transform.localScale.x, this.transform.localScale.y, this.transform.localScale.z);
            this.transform.localScale = Vector3.zero;
        }
        //ポーズ終了時
        else if (m_showScale != Vector3.zero && !cPauseManager.isPause)
        {
            this.transform.localScale = new Vector3(m_showScale.x, m_showScale.y, m_showScale.z);
            m_showScale = Vector3.zero;
        }

        //ダメージ時のパネル震動
        if (m_shakeTime > 0)
        {
            m_shakeTime -= Time.deltaTime;

            Vector2 rand;

            // On the frame the timer runs out, the offset is reset to zero so the panel returns to
            // rest.
            if (m_shakeTime > 0)
                rand = UnityEngine.Random.insideUnitCircle * m_shakeRadius;
            else
                rand = Vector2.zero;

            // Assigning a Vector2 sets the local z to 0.
            m_panel.transform.localPosition = rand;
        }
    }
    public void AnimDamage()
    {
        // A new hit restarts the timer at 0.5 seconds rather than adding time.
        m_shakeTime = 0.5f;
    }
}
