/*
 * Lets the user type into an invisible Unity GUI text field laid over a bitmap-font text object,
 * so the typed value shows through the mesh instead. The constructor sizes the object once. After
 * that, OnGUI is called from the owner's OnGUI; it reads the field and pushes any change into the
 * mesh through setText.
 */
using UnityEngine;

namespace Rebirth1.Sys
{
	/// <summary>
	/// 文字入力
	/// </summary>
	public class cTextInput
	{
		int m_maxLength;								// 入力期待文字数
		cTextObj m_textObj = null;						// 表示オブジェクト
		GameObject m_obj = null;						// 表示オブジェクトのGameObject
		float m_wid = 0, m_hei = 0;						// オブジェクトのサイズ
		string m_text = "";								// 現在の値
		GUIStyle m_guiStyle;

		/// <summary>
		/// コンストラクタ
		/// </summary>
		public cTextInput(int fontSize, int maxLength)
		{
			// テキストオブジェクト作成
			cTextObjParam p = new cTextObjParam();
			p.fontSize		= fontSize;
			m_textObj = new cTextObj(p);
			m_maxLength = maxLength;
			// The box size is measured from maxLength copies of 'Ｗ' and then kept, so later text
			// never resizes it; the text is cleared right after measuring.
			string str = new string('Ｗ', maxLength);
			m_obj = m_textObj.GenerateObj(str, eOriginIs.LEFT_TOP);
			m_wid = m_textObj.textWid;
			m_hei = m_textObj.textHei;
			setText("");
			
			// GUIスキン
			m_guiStyle= new GUIStyle();
			// A clear text color hides the field's own glyphs, leaving only the mesh text visible.
			m_guiStyle.normal.textColor = Color.clear;
		}
		
		/// <summary>
		/// 表示オブジェクトを返す
		/// </summary>
		public GameObject obj	{	get	{	return m_obj;	}	}
		/// <summary>
		/// 幅
		/// </summary>
		public float width	{	get	{	return m_wid;	}	}
		/// <summary>
		/// 高さ
		/// </summary>
		public float height	{	get	{	return m_hei;	}	}
		
		/// <summary>
		/// 現在の値を返す
		/// </summary>
		public string text	{	get	{	return m_text;	}
								set {	setText(value);	}
							}

		public void Destroy() {
			if(m_obj != null) {
				Object.Destroy(m_obj);
				m_obj = null;
			}
		}

		/// <summary>
		/// 値を変更する
		/// </summary>
		public void setText(string text)
		{
			m_text = text;
			m_textObj.ChangeText(text, eOriginIs.LEFT_TOP);
		}
		
		/// <summary>
		/// OnGUI
		/// </summary>
		public void OnGUI()
		{
			if(m_obj == null) { return; }
			
			// テキストボックスを出す
			Vector3 pos = cCoordinate.ObjectToGUI(m_obj.transform.position);
			Vector3 scl = m_obj.transform.localScale;
			// The field rectangle sits at the object's GUI position and is scaled by its local
			// scale; GUI.TextField also caps the length at m_maxLength.
			Rect r = new Rect(pos.x, pos.y, m_wid*scl.x, m_hei*scl.y);
			string text = GUI.TextField(r, m_text, m_maxLength, m_guiStyle);
			if(m_text != text) {
				setText(text);
			}
		}
	}
}
