/*
 * Plays a short hop. start() records the current position, hides the object and derives a peak
 * position. Update then steps through Wait, JumpUp and JumpDown, each lasting the m_Times entry
 * indexed by its phase, and returns to None at the start position. The object fades in while
 * rising, takes its full colour when the rise ends, and falls back linearly. isStopped reports the
 * idle state.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    /// <summary>
    /// ジャンプ（踊り）
    /// </summary>
    public class mb2dDance : MonoBehaviour
    {
        public enum ePhase
        {
            None,	//無し
            Wait,	//待機
            JumpUp,	//上昇中
            JumpDown,	//下降中
            Max,
        };
        private ePhase m_Phase;
        private float m_Time;
        private float m_EndTime;
        private Vector3 m_StartPosition;
        private Vector3 m_HighestPosition;
        /// <summary>
        /// Indexed by ePhase: a 0.1 s wait, a 0.085 s rise and a 0.055 s fall. Entry 0, for None,
        /// is never read.
        /// </summary>
        public float[] m_Times = new float[] { 0f, 0.1f, 0.085f, 0.055f };

        //============================================
        // 色変更
        //============================================
        private Color m_Color = Color.white;

        public float m_JumpHeight = 24f;

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            if (m_Phase == ePhase.None)
            {
                return;
            }

            m_Time += Time.deltaTime;

            if (m_Time >= m_EndTime)
            {
                if (m_Phase == ePhase.JumpUp)
                {
                    cAssist.changeColor(this.gameObject, m_Color);
                }
                m_Time = 0f;
                // Leftover time past m_EndTime is dropped, so a phase advances at most once per
                // frame.
                m_Phase = m_Phase + 1;
                if (m_Phase == ePhase.Max)
                {
                    this.transform.position = m_StartPosition;
                    m_Phase = ePhase.None;
                    return;
                }
                m_EndTime = m_Times[(int)m_Phase];
            }

            // Guards the divisions below when an m_Times entry is zero; such a phase ends on the
            // next frame.
            if (m_EndTime == 0f)
            {
                return;
            }

            switch (m_Phase)
            {
                case ePhase.JumpUp:
                    // Sine ease-out: at half the rise time, rate is sin(π/4) ≈ 0.71, so most of
                    // the height and alpha come early.
                    float rate = Mathf.Sin(m_Time / m_EndTime * Mathf.PI / 2);
                    this.transform.position = this.m_StartPosition * (1f - rate) + this.m_HighestPosition * rate;
                    Color c = m_Color;
                    c.a *= rate;
                    cAssist.changeColor(this.gameObject, c);
                    break;
                case ePhase.JumpDown:
                    rate = m_Time / m_EndTime;
                    this.transform.position = this.m_StartPosition * rate + this.m_HighestPosition * (1f - rate);
                    break;
            }
        }

        public void start()
        {
            if (m_Phase != ePhase.None)
            {
                return;
            }
            m_Phase = m_Phase + 1;
            m_Time = 0f;
            m_EndTime = m_Times[(int)m_Phase];
            m_StartPosition = this.transform.position;

            //一番上の位置を作成
            GameObject dummy1 = new GameObject();
            GameObject dummy2 = new GameObject();
            cLayout.SetPosition(dummy1.transform, eLayout.LEFT, 0, 0, 0);
            cLayout.SetPosition(dummy2.transform, eLayout.LEFT, 0, -m_JumpHeight, 0);
            // Both dummies go through cLayout with the same layout, so their world difference is
            // the jump height offset, converted the same way cLayout converts any position.
            m_HighestPosition = m_StartPosition + dummy2.transform.position - dummy1.transform.position;
            Destroy(dummy1);
            Destroy(dummy2);

            cAssist.changeColor(this.gameObject, Color.clear);
        }

        public bool isStopped()
        {
            return m_Phase == ePhase.None;
        }

        public void setColor(Color color)
        {
            m_Color = color;
            cAssist.changeColor(this.gameObject, color);
        }
    }
}
