/*
 * Makes an object pulse its alpha from 0 up to m_Top and back once per m_Cycle seconds, and can
 * turn it off at the end of a cycle.
 */
using UnityEngine;

using Rebirth1.Sys;
namespace Rebirth1.Duel {
	public class mbRewardItem_Blink : MonoBehaviour {
		public bool DisappearFlag { get; set; }

		public void setup(float top, float cycle){
			m_Cycle = cycle;
			m_Top = top;
			// Starts fully transparent.
			cAssist.changeColor(gameObject, new Color(1.0f, 1.0f, 1.0f, 0.0f));
		}
		//////////////////////////////////////////////////////////////////////////////////
		//
		// 変数
		//
		//////////////////////////////////////////////////////////////////////////////////
		private float m_Cycle;
		private float m_Top;
		private float m_Time;
		
		////////////////////////////////////////////////////////////////
		//
		// フシメ
		//
		////////////////////////////////////////////////////////////////
		void Update () {
			m_Time += Time.deltaTime;
			float param = m_Time / m_Cycle;
			// At a cycle boundary param is forced to 1, which gives an alpha of about 0. If
			// DisappearFlag is set, the object is deactivated at that point.
			if(m_Time > m_Cycle){
				m_Time -= m_Cycle;
				param = 1.0f;
				if(DisappearFlag){
					gameObject.SetActive(false);
				}
			}
			
			// sin(pi*param) rises from 0 to 1 and back. With top 0.8, cycle 1 and time 0.5, alpha
			// is 0.8.
			param = m_Top * Mathf.Sin(param * Mathf.PI);
			cAssist.changeColor(gameObject, new Color(1.0f, 1.0f, 1.0f, param));
		}
	}
}
