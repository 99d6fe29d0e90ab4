/*
 * Scales a horizontal band on its Y axis to close or open it. wait(t) sets a delay that Update
 * counts down before any scale change. close(t) and open(t) share one countdown whose remaining
 * fraction becomes the Y scale, used as is for closing and inverted for opening.
 */
using UnityEngine;

namespace Rebirth1.Duel
{
    /// <summary>
    /// 開閉する横帯のエフェクト
    /// </summary>
	public class mb2dBand : MonoBehaviour {
		//============================================
		// 表示後消去
		//============================================
		private float m_WaitTime	= 0f;
		private float m_WaitEnd		= 0f;
		
		//============================================
		// 消去
		//============================================
		private float m_CloseTime = 0f;
		private float m_CloseEnd  = 0f;
        private bool m_IsOpen;

		void Start () {
		}

		// Update is called once per frame
		void Update () {
            //待機時間
			if( m_WaitTime > 0f && m_WaitEnd > 0f ){
				m_WaitTime -= Time.deltaTime;
				if( m_WaitTime > 0f ){
					return;
				}
			}
            
            //閉開
			if( m_CloseTime > 0f && m_CloseEnd > 0f ){
				m_CloseTime -= Time.deltaTime;
				if( m_CloseTime < 0f ){
					m_CloseTime = 0f;
				}
				// Example: close(0.5) gives rate 0.5 after 0.25 s. At zero the scale is written
				// one last time, and then the block stops running.
				float rate = m_CloseTime / m_CloseEnd;
                if (m_IsOpen)
                {
                    rate = 1f - rate;
                }
				this.transform.localScale = new Vector3(1f,rate,1f);
			}
		}

		public void wait(float time)
		{
			m_WaitTime = time;
			m_WaitEnd  = time;
		}
	
		public void close(float time)
		{
			m_CloseTime = time;
			m_CloseEnd  = time;
            m_IsOpen = false;
		}
		
		public void open(float time)
		{
            m_CloseTime = m_CloseEnd = time;
            m_IsOpen = true;
            this.transform.localScale = new Vector3(1f, 0f, 1f);
		}
    }
}
