/*
 * Tappable button component that stretches while pressed. Once setTouch or setTapCB registers it,
 * onButton receives states from cButtonReceiver. TOUCH sets the stretch speed to 1, RELEASE and
 * TAP set it to -1, and TAP also runs the stored callback. LateUpdate turns the stretch time into
 * a uniform X/Y scale. The static create methods build a bar or sprite with a text child and
 * attach this component with its callback.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Duel
{
    /// <summary>
    /// This component's callbacks also run in edit mode, not only in play mode.
    /// </summary>
    [ExecuteInEditMode]
    public class mbDuelButton : MonoBehaviour
    {
        private const float TIME_A1 = 0.10f;
        private const float TIME_A2 = 0.15f;
        private const string ANIM_NAME = "Tap";

        private cCommonButtonBase.dTapCB m_tapCB;

        private float m_StretchSpeed = 0;
        private float m_StretchTime = 0;
        private float m_StretchRatio = 1.25f;

        void Awake()
        {
            m_tapCB = null;
        }

        // Use this for initialization
        void Start()
        {
            buttonInit();
        }

        // Update is called once per frame
        void Update()
        {
        }

        void LateUpdate()
        {
            // Stretch time moves between 0 and TIME_A2, and the speed is zeroed at either end, so
            // the scale stays at its last value until the next press or release.
            if (m_StretchSpeed != 0 )
            {
                m_StretchTime += Time.deltaTime * m_StretchSpeed;

                if (m_StretchTime < 0f)
                {
                    m_StretchTime = 0f;
                    m_StretchSpeed = 0f;
                }
                if (m_StretchTime > TIME_A2)
                {
                    m_StretchTime = TIME_A2;
                    m_StretchSpeed = 0f;
                }
                float value = m_StretchRatio;
                // Example with ratio 1.25: t = 0.05 gives 1.125, t = 0.10 gives 1.25, t = 0.125
                // gives 1.25 + sin(π/2) * 0.25 = 1.5, and t = 0.15 rests at 1.25. Releasing runs
                // the same curve back to 1.
                if (m_StretchTime <= TIME_A1)
                {
                    value = m_StretchTime / TIME_A1 * 0.25f + 1;
                }
                else if (m_StretchTime < TIME_A2)
                {
                    value = m_StretchRatio + ( Mathf.Sin(Mathf.PI * (m_StretchTime - TIME_A1) / (TIME_A2 - TIME_A1)) * 0.25f );
                }
                this.transform.localScale = new Vector3(value, value, 1);
            }
        }

        public bool onButton(cButtonInfo info)
        {
            //カーテン中は無効
            if (cScreen.IsFade())
            {
                return false;
            }
            
            switch (info.m_stat)
            {
                case eButtonStat.TAP:
                    if (m_tapCB != null)
                    {
                        m_tapCB(this.gameObject);
                    }
                    // The callback runs before the shrink starts, and the button returns to scale
                    // 1 after a tap.
                    m_StretchSpeed = -1;

                    break;
                case eButtonStat.TOUCH:
                    m_StretchSpeed = 1;
                    break;
                case eButtonStat.RELEASE:
                    m_StretchSpeed = -1;
                    break;
            }
            
            // States other than the three handled still return true.
            return true;
        }

        public void SetLayer(int layer)
        {
        }

        protected void buttonInit()
        {
        }

        protected void buttonEffect(float distTime)
        {
        }

        public void setTouch(bool flag)
        {
            if(flag)
            {
                cButtonReceiver.Regist(this.gameObject, onButton);
            }
            else
            {
                cButtonReceiver.Release(this.gameObject);
            }
        }

        /// <summary>
        /// Assigning a callback also registers the button for input; reset() undoes both.
        /// </summary>
        public void setTapCB(cCommonButtonBase.dTapCB cb)
        {
            m_tapCB = cb;
            setTouch(true);
        }

        public void reset()
        {
            m_tapCB = null;
            cButtonReceiver.Release(this.gameObject);
        }

        //ボタン作成用のスタティックメソッド
        public static GameObject createButton(eHorizontalBar type, string str, cCommonButtonBase.dTapCB call_back, float width = 256, float height = 64, int flag = 1)
        {
            GameObject obj = cHorizontalBar.createHorizontalBar(type, width, height, eOriginIs.CENTER, flag);
            GameObject text = cTextObj.Generate(str);
            text.transform.parent = obj.transform;
            // The text is placed at the bar's centre, at local z -1.
            text.transform.localPosition = new Vector3(0, 0, -1);

            mbDuelButton rc = obj.AddComponent<mbDuelButton>();
            rc.setTapCB(call_back);

            return obj;
        }

        //ボタン作成用のスタティックメソッド（特殊ボタン用
        public static GameObject createSpecialButton(string str, cCommonButtonBase.dTapCB call_back, float width = 256, float height = 64 )
        {
            GameObject obj = cChaseDuelAtlas.instance.GenerateObj( "btn_common22", eOriginIs.CENTER );

            //文言追加
            cTextObjParam param = new cTextObjParam();
            param.fontSize = 32;
            cTextObj text_gen = new cTextObj(param);
            GameObject text = text_gen.GenerateObj(str);
            text.transform.parent = obj.transform;
            text.transform.localPosition = new Vector3(0, 0, -1);

            mbDuelButton button = obj.AddComponent<mbDuelButton>();

            button.setTapCB(call_back);
            
            //催促演出用にストレッチ量を変更
            button.m_StretchRatio = 1.1f;

            return obj;
        }

    }
}
