/*
 * Shows an anonymous-mode icon under a given parent and slides it in or out with a fade. enter and
 * eject only reset the timer and set m_Direction. Update then moves the icon along y between 70
 * and 0 and sets its alpha over 0.25 seconds, stopping by setting m_Direction back to 0.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.GM;

using Rebirth1.Model;


namespace Rebirth1.Duel {
	/// <summary>
	/// 匿名モードがONになっている時に表示される表示
	/// </summary>
	public class mbChargeRouletteAnonymous : MonoBehaviour{
		private GameObject		m_Icon;
		private float			m_Time;
		private float			m_EndTime;
		private int				m_Direction; // -1で表示、1で非表示、0で停止中
		
		/////////////////////////////////////////////////////////////////
		//
		// デフォルトの生成関数
		//
		/////////////////////////////////////////////////////////////////
		public static mbChargeRouletteAnonymous createObject(GameObject parent){
			// Returns null without a parent, so callers must check the result.
			if(parent == null){ return null; }
			GameObject ret = new GameObject("mbChargeRouletteAnonymous");
			mbChargeRouletteAnonymous obj = ret.AddComponent<mbChargeRouletteAnonymous>();
			ret.transform.parent = parent.transform;
			ret.transform.localScale = new Vector3(0.0015f, 0.0015f, 0.00025f);
			ret.transform.localPosition = new Vector3(0.0f, 0.1f, 0.135f);
			obj.setup();
			return obj;
		}

		/////////////////////////////////////////////////////////////////
		//
		// セットアップ
		//
		/////////////////////////////////////////////////////////////////
		private void setup(){
			m_Icon = cChaseDuelAtlas.instance.GenerateObj("icon_anonymous", eOriginIs.CENTER, 0.0f, 0.0f, false);
			m_Icon.transform.parent = transform;
			m_Icon.transform.localScale = Vector3.one;
			m_Icon.transform.localPosition = Vector3.zero;
			// The icon and all its children are put on the Default layer.
			cMisc.SetLayerRecursively(m_Icon, eLayer.Default);
		}
		
		/////////////////////////////////////////////////////////////////
		//
		// 表示する時は
		//
		/////////////////////////////////////////////////////////////////
		public void enter(){
			m_Time = 0;
			m_EndTime = 0.25f;
			m_Direction = -1;
		}
		
		/////////////////////////////////////////////////////////////////
		//
		// 非表示にする時は
		//
		/////////////////////////////////////////////////////////////////
		public void eject(){
			m_Time = 0;
			m_EndTime = 0.25f;
			m_Direction = 1;
		}
		
		/////////////////////////////////////////////////////////////////
		//
		// フシメ
		//
		/////////////////////////////////////////////////////////////////
		private void Update(){
			if(m_Direction != 0){
				m_Time += Time.deltaTime;
				bool flag = (m_Direction < 0);
				// param is progress from 0 to 1. Past 1 it is clamped, and this frame is the last
				// one that moves the icon.
				float param = m_Time / m_EndTime;
				if(param > 1.0f){
					m_Direction = 0;
					param = 1.0f;
				}
				// For enter the progress is reversed, so the icon comes down from 70 to 0 while
				// fading in. For eject it rises from 0 to 70 while fading out. Halfway, y is 35
				// and alpha is 0.5 either way.
				if(flag){
					param = 1.0f - param;
				}
				
				float up = 70.0f;
				m_Icon.transform.localPosition = new Vector3(0, up * param, 0);
				cAssist.changeColor(m_Icon, new Color(1.0f, 1.0f, 1.0f, 1.0f - param));
			}
		}
	}
}
