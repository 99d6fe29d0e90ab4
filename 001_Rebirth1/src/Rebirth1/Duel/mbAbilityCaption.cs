/*
 * Builds a caption banner, text on a horizontal bar sized to the text, and animates it. After a
 * short delay the banner opens vertically, stays, and closes by the end of its display time.
 * Pausing hides the banner and freezes its timers.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Rebirth1.GM;

namespace Rebirth1.Duel
{
	public class mbAbilityCaption : MonoBehaviour {
		private float m_Time;
		private float m_Delay;

        private const float DELAY_TIME = 0.125f;
        private const float DISP_TIME  = 3.00f;
        private const float FADE_TIME  = 0.0825f;

		// Use this for initialization
		void Start () {
			this.transform.localScale = new Vector3( 1, 0, 1 );
			m_Delay = m_Time = 0f;
		}
		
		// Update is called once per frame
		void Update () {
			// Neither timer advances here, so after the pause the animation resumes where it
			// stopped.
			if( cPauseManager.isPause ){
				this.transform.localScale = Vector3.zero;
				return;
			}
			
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
			// Example: at m_Time 2.96, rate is (3 - 2.96) / 0.0825 ≈ 0.48. Past 3 s rate clamps to
			// 0 and the banner stays collapsed, since nothing here destroys it.
			if( m_Time >= ( DISP_TIME - FADE_TIME ) )
			{
				rate = ( DISP_TIME - m_Time ) / FADE_TIME;
			}
			rate = Mathf.Clamp01( rate );
			this.transform.localScale = new Vector3( 1, rate, 1 );
			
			cLayout.SetScale(this.transform);
		}

        //必殺技演出
        public static GameObject create(string text)
        {
            cTextObjParam param = new cTextObjParam();
            param.fontSize = 32;
            cTextObj gen_text = new cTextObj(param);
            GameObject text_obj = gen_text.GenerateObj(text);
            float text_wid = gen_text.textWid;

            // The bar is 64 units wider than the measured text width.
            GameObject bar = cHorizontalBar.createHorizontalBar(cChaseDuelAtlas.instance, "demo_skilln1", "demo_skilln2", "demo_skilln3", text_wid + 64, 0, eOriginIs.CENTER, 1);
            bar.transform.position = new Vector3(0, 0, 1);

            text_obj.transform.position = new Vector3(0, 0, 0);

            GameObject result = new GameObject("AbilityCaption");
            bar.transform.parent = result.transform;
            text_obj.transform.parent = result.transform;

            //縦幅だけちょっと厚くする
            bar.transform.localScale = new Vector3(1, 1.25f, 1);

            cLayout.SetPosition(result.transform, eLayout.CENTER, 426, 108, -1000);
            result.AddComponent<mbAbilityCaption>();

            return result;
		}
	}
}
