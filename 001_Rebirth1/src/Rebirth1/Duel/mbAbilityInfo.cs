/*
 * Runs the same open, hold and close animation as the ability caption, but with no delay, a 2.25 s
 * display time and no pause handling. create() passes a flag through to the bar and places the
 * banner at layout y 512.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Duel
{
    public class mbAbilityInfo : MonoBehaviour {
		private float m_Time;
		private float m_Delay;

        private const float DELAY_TIME = 0;
        private const float DISP_TIME  = 2.25f;
        private const float FADE_TIME  = 0.0825f;

		// Use this for initialization
		void Start () {
			this.transform.localScale = new Vector3( 1, 0, 1 );
			m_Delay = m_Time = 0f;
		}
		
		// Update is called once per frame
		void Update () {
			// DELAY_TIME is 0, so this test is never true and the timer starts on the first frame.
			if( m_Delay < DELAY_TIME )
			{
				m_Delay += Time.deltaTime;
				return;
			}
			m_Time += Time.deltaTime;
			
			float rate = 1.0f;
			if( m_Time < FADE_TIME )
			{
				rate = m_Time / FADE_TIME;
			}
			// Closing starts at 2.25 - 0.0825 = 2.1675 s and ends at 2.25 s, after which rate
			// clamps to 0.
			if( m_Time >= ( DISP_TIME - FADE_TIME ) )
			{
				rate = ( DISP_TIME - m_Time ) / FADE_TIME;
			}
			rate = Mathf.Clamp01( rate );
			this.transform.localScale = new Vector3( 1, rate, 1 );
			
			cLayout.SetScale(this.transform);
		}

        //必殺技演出
        public static GameObject create(string text, int flag = 0)
        {
            cTextObjParam param = new cTextObjParam();
            param.fontSize = 32;
            cTextObj gen_text = new cTextObj(param);
            GameObject text_obj = gen_text.GenerateObj(text);
            float text_wid = gen_text.textWid;

            // flag goes straight to createHorizontalBar; the caption passes 1, while this method
            // defaults to 0.
            GameObject bar = cHorizontalBar.createHorizontalBar(cChaseDuelAtlas.instance, "demo_skill1", "demo_skill2", "demo_skill3", text_wid + 64, 0, eOriginIs.CENTER, flag);
            bar.transform.position = new Vector3(0, 0, 1);

            text_obj.transform.position = new Vector3(0, 0, 0);

            GameObject result = new GameObject("AbilityInfo");
            bar.transform.parent = result.transform;
            text_obj.transform.parent = result.transform;

            //縦幅だけちょっと厚くする
            bar.transform.localScale = new Vector3(1, 1.25f, 1);

            cLayout.SetPosition(result.transform, eLayout.CENTER, 426, 512, -100);
            result.AddComponent<mbAbilityInfo>();

            return result;
		}
	}
}
