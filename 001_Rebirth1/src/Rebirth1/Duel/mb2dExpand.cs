/*
 * Shows a 2D object as a child, fades it in, holds it, then fades it out while scaling up, and
 * destroys itself at the end. The child comes from createMessage (a clone of a given object) or
 * createAtlas (a sprite from the duel atlas). start() begins the FadeIn, Wait, FadeOut sequence,
 * which Update drives, resetting m_Time at each phase change.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;

namespace Rebirth1.Duel
{
    /// <summary>
    /// 2D拡大
    /// </summary>
    public class mb2dExpand : MonoBehaviour
    {
        enum ePhase
        {
            None,	//無し
            FadeIn,	//表示中
            Wait,	//待機中
            FadeOut,//抹消
            Dead,   //消滅
        };
        ePhase m_Phase;
        float m_Time;

        //============================================
        // 拡大情報
        //============================================
        public float m_FadeInTime;
        public float m_DispTime;
        public float m_FadeOutTime = 0.25f;

        //============================================
        // 色変更
        //============================================
        Color m_DefaultColor = Color.white;

        //============================================
        // 最大スケール
        //============================================
        public float m_MaxScale = 6.0f;

        //============================================
        // 2D格納
        //============================================
        GameObject m_2D;

        // Use this for initialization
        public void createMessage(GameObject parent, Vector3 offset)
        {
            // The argument is cloned, not reparented. The clone takes the argument's world
            // position plus offset, and its rotation.
            m_2D = (GameObject)GameObject.Instantiate(parent);
            m_2D.transform.position = parent.transform.position + offset;
            m_2D.transform.rotation = parent.transform.rotation;
            m_2D.transform.parent = this.transform;
            cAssist.changeColor(this.gameObject, Color.white);
            this.gameObject.name = "mb2dExpand";
        }

        public void createAtlas(string name, Vector3 offset)
        {
            m_2D = cChaseDuelAtlas.instance.GenerateObj(name, eOriginIs.CENTER);
            m_2D.transform.parent = this.transform;
            m_2D.transform.localPosition = offset;
            m_2D.transform.localScale = Vector3.one;
            this.gameObject.name = "mb2dExpand";
        }

        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
            // Unscaled time keeps the timing in real seconds under slow or fast game time.
            m_Time += Time.unscaledDeltaTime;

            // None and Dead have no case. m_Time still grows during None, which is why start()
            // resets it.
            switch (m_Phase)
            {
                case ePhase.FadeIn:
                    // With m_FadeInTime left at 0, any positive elapsed time divides to infinity
                    // and passes the check, so the fade-in ends on its first frame at full alpha.
                    float rate = m_Time / m_FadeInTime;
                    if (rate >= 1f)
                    {
                        rate = 1.0f;
                        m_Phase = m_Phase + 1;
                        m_Time = 0f;
                    }
                    cAssist.changeColor(this.gameObject, new Color(m_DefaultColor.r, m_DefaultColor.g, m_DefaultColor.b, rate));
                    break;
                case ePhase.Wait:
                    if (m_Time >= m_DispTime)
                    {
                        m_Phase = m_Phase + 1;
                        m_Time = 0f;
                    }
                    break;
                case ePhase.FadeOut:

                    // rate falls linearly from 1 to 0 over m_FadeOutTime and serves as the alpha.
                    rate = (1f - m_Time / m_FadeOutTime);
                    if (rate <= 0f)
                    {
                        rate = 0f;
                        m_Phase = m_Phase + 1;
                        m_Time = 0f;
                        // Destroying this object takes the child with it, so the Dead phase is
                        // never processed.
                        Destroy(this.gameObject);
                        return;
                    }
                    cAssist.changeColor(this.gameObject, new Color(m_DefaultColor.r, m_DefaultColor.g, m_DefaultColor.b, rate));

                    // Example: rate 0.5 gives (1 - 0.25) * 6 + 1 = 5.5. The scale runs from 1 up
                    // to 1 + m_MaxScale and grows fastest early.
                    float scale = (1 - rate * rate) * m_MaxScale + 1;

                    this.transform.localScale = Vector3.one * scale;
                    break;
            }
        }

        public void start()
        {
            if (m_Phase != ePhase.None)
            {
                return;
            }
            // Calls made while a sequence is running or finished are ignored.
            m_Phase = m_Phase + 1;
            m_Time = 0f;
        }
    }
}
