/*
 * Holds references to result objects, ticks an optional cFade3D every frame, and closes the
 * caption by squashing its height over 0.25 seconds in a coroutine.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

using Rebirth1.Sys;
using Rebirth1.Common;

namespace Rebirth1.Duel {
	
	/// <summary>
	/// チャージルーレットの結果を表示する
	/// 手抜きです
	/// </summary>
	public class mbResultThrough : MonoBehaviour {
		public GameObject m_MissionRank;
		public GameObject m_Caption;
		
		///////////////////////////////////////////////////////
		//
		// 時間で色を変えるやつ
		//
		///////////////////////////////////////////////////////
		public cFade3D m_Fade;
		
		private void Update(){
			if(m_Fade != null){
				m_Fade.Update();
			}
		}
		
		///////////////////////////////////////////////////////
		//
		// キャプションを閉じる
		//
		///////////////////////////////////////////////////////
		public void closeCaption(){
			// Without a caption no coroutine is started.
			if(m_Caption == null){ return; }
			StartCoroutine(sequenceCaptionClosing());
		}

		///////////////////////////////////////////////////////
		//
		// キャプションを閉じるシーケンス
		//
		///////////////////////////////////////////////////////
		private IEnumerator sequenceCaptionClosing(){
			float time = 0;
			float wait = 0.25f;
			while(time < wait){
				time += Time.deltaTime;
				// time is clamped to wait, so the last frame sets the y scale to exactly 0. At 0.1
				// seconds the scale is 0.6.
				if(time > wait){
					time = wait;
				}
				
				m_Caption.transform.localScale = new Vector3(1.0f, 1.0f - (time / wait), 1.0f);
				
				yield return 0;
			}
		}
	}
}
