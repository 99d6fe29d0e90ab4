/*
 * Connects an NGUI start button to a callback. onClickStart passes the button's GameObject to
 * whatever setCallBack stored, and does nothing if nothing is set. FindAndGet fetches the
 * component by name through the mbNguiObjects component on the "UI Root" object.
 */
using UnityEngine;

using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.Custom;
using Rebirth1.GM;

namespace Rebirth1.Duel {
	public class mbChargeRouletteStartButton : MonoBehaviour {
		public UILabel m_Label;
		public UISprite m_Sprite;
		
		private cCommonButtonBase.dTapCB m_CallBack;
		
		public void onClickStart(){
			if(m_CallBack != null){
				m_CallBack(gameObject);
			}
		}
		
		public static mbChargeRouletteStartButton FindAndGet(string name){
			// UI RootのNGUIObjectsから探す
			GameObject obj_in_nguiwindow = GameObject.Find("UI Root");
			mbNguiObjects nguiwindow = obj_in_nguiwindow.GetComponent<mbNguiObjects>();
			GameObject target = nguiwindow.getObject(name);
			mbChargeRouletteStartButton ret = target.GetComponent<mbChargeRouletteStartButton>();
			return ret;
		}
		
		public void setCallBack(cCommonButtonBase.dTapCB call_back){
			m_CallBack = call_back;
		}
	}
}
