/*
 * Shows a limit mark from the atlas with a localized over-limit count on it and blinks it on a
 * fixed 1.75-second loop. createObject builds the icon and its text and attaches this component.
 * Update drives the alpha through the loop's phases, and DisappearFlag holds the mark in the
 * hidden phase.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Common;
namespace Rebirth1.Duel {
	public class mbRewardItem_Composition : MonoBehaviour {
		public bool DisappearFlag { get; set; }
		
		////////////////////////////////////////////////////////////////
		//
		// デフォルトの生成関数
		//
		////////////////////////////////////////////////////////////////
		public static mbRewardItem_Composition createObject(GameObject parent, float offset_z, int count){
			GameObject obj = cChaseDuelAtlas.instance.GenerateObj("ic_limitmark", eOriginIs.CENTER, 0.0f, 0.0f, false);
			if(parent != null){
				obj.transform.parent = parent.transform;
				obj.transform.localScale = Vector3.one;
				obj.transform.localPosition = new Vector3(0, 0, offset_z);
			}
			mbRewardItem_Composition ret = obj.AddComponent<mbRewardItem_Composition>();
			ret.m_Count = count;
			ret.DisappearFlag = false;
			
			// 合成回数オーバー分のテキストを出してみる
			string text = string.Format(Localization.Get("RouletteReward_OverLimit"), count);
			
			// The over-limit text is built from a localized format string with count as its
			// argument. It is rendered at font size 64 and then scaled to 0.28125 as a child of
			// the icon, 5 units along -z.
			cTextObjParam param = new cTextObjParam();
			param.fontSize = 64;
			cTextObj textObj = new cTextObj(param);
			GameObject text_bar = textObj.GenerateObj(text, eOriginIs.CENTER);
			text_bar.transform.parent = obj.transform;
			text_bar.transform.localPosition = new Vector3(0, 0, -5.0f);
			text_bar.transform.localScale = new Vector3(0.28125f, 0.28125f, 1.0f);
			// Applied after the text is parented, so the text gets the Default layer too.
			cMisc.SetLayerRecursively(obj, eLayer.Default);
			return ret;
		}
		
		////////////////////////////////////////////////////////////////
		//
		// 変数
		//
		////////////////////////////////////////////////////////////////
		private int m_Count;
		private float m_Time;
		
		////////////////////////////////////////////////////////////////
		//
		// フシメ
		//
		////////////////////////////////////////////////////////////////
		void Update () {
			m_Time += Time.deltaTime;
			// The loop runs opaque from 0 to 0.75, fades out until 1, stays clear until 1.5, fades
			// in until 1.75, then resets to opaque.
			if(m_Time >= 1.75f){
				m_Time = 0.0f;
				
				// ゼロの瞬間に点滅してる画像を見せる
				cAssist.changeColor(gameObject, Color.white);
			} else if(m_Time >= 1.5f){
				// 目立ちタイム
				float param_n = m_Time - 1.5f;
				// For example, m_Time 1.6 gives an alpha of 0.4.
				float param_f = param_n / 0.25f;
				
				// 少しずつ表示するようにする
				cAssist.changeColor(gameObject, new Color(1.0f, 1.0f, 1.0f, param_f));
			} else if(m_Time >= 1.0f){
				cAssist.changeColor(gameObject, Color.clear);
				// Pinning the time to 1.0 keeps every later frame in the clear phase, so the mark
				// stays hidden while the flag is set.
				if(DisappearFlag){
					m_Time = 1.0f;
				}
			} else if(m_Time >= 0.75f){
				// For example, m_Time 0.85 gives an alpha of 0.6.
				float param_n = m_Time - 0.75f;
				float param_f = param_n / 0.25f;
				
				// 少しずつ隠す
				cAssist.changeColor(gameObject, new Color(1.0f, 1.0f, 1.0f, 1.0f - param_f));
			} else {
				cAssist.changeColor(gameObject, Color.white);
			}
		}
	}
}
