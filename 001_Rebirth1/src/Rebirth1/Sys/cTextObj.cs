/*
 * Wraps one BitmapFont.Renderer that lays text out into meshes, and records the width, height and
 * character count of the last layout. GenerateObj builds a new mesh and hands it to a new
 * GameObject. The ChangeText overloads instead reattach an existing mesh to the renderer and lay
 * the new text into it. Setup creates a default instance with default parameters for the static
 * Generate, which returns null until Setup has run.
 */
using UnityEngine;

namespace Rebirth1.Sys
{
	/// <summary>
	/// 文字オブジェクト
	/// </summary>
	public class cTextObj
	{
		// インスタンス
		BitmapFont.Renderer m_ren = null;		// テキストレンダー
		/// <summary>
		/// Holds the last object made by GenerateObj; a later GenerateObj replaces this reference
		/// without destroying the older object.
		/// </summary>
		GameObject m_obj = null;				// 生成された文字オブジェクト
		float m_textWid = 0;					// テキストの幅（テキストを生成したとき格納される値）
		float m_textHei = 0;					// テキストの高さ（同上）
		int m_charLength = 0;					// 文字数（同上）
		
		// 標準オブジェクト
		private static cTextObj s_default = null;

		// コンストラクタ
		public cTextObj(cTextObjParam p)	{	init(p);	}
		
		/// <summary>
		/// オブジェクト破棄
		/// </summary>
		public void DeleteObject()
		{
			if(m_obj != null) { Object.Destroy(m_obj); m_obj = null; }
		}
		
		// 色その他の属性設定
		public void readAttr(string text)	{m_ren.iniAttr.readFromText(text);}
		public void setAttr(BitmapFont.cTextAttr attr)	{m_ren.iniAttr = attr;}

		/// <summary>
		/// 文字列からテキストオブジェクトを生成する
		/// </summary>
		public GameObject GenerateObj(string text, eOriginIs originIs = eOriginIs.CENTER)
		{
			if(text == null)	{	return null;	}
			if(m_ren == null)	{	return null;	}
			
			//※ テキストだけ取り換えて使用することを想定
			//　 Mesh用のGameObjectは１つとして使ってリサイクルする
				
			m_ren.SetNewMesh();
			// A fresh mesh is requested first, so this layout does not overwrite a mesh already
			// given to an earlier object.
			m_ren.SetText(text, originIs);
						
			// データ元を取る
			m_textWid = m_ren.textWid;
			m_textHei = m_ren.textHei;
			m_charLength = m_ren.charLength;
			
			// 所有権を移す
			Mesh mesh = m_ren.mesh;							// 一時保存
			// Clearing the renderer's reference leaves the mesh to the new object alone; the
			// renderer then holds no mesh until a ChangeText overload gives it one.
			m_ren.mesh = null;
			m_obj = cObjUtil.GenerateObj("TextObj", m_ren.material, mesh);
			
			if(!Rebirth1_Debug.cDebugSetting.isMenuItem) {
				m_obj.AddComponent<mbTextObj>();
			}
			
			return m_obj;
		}
		
		public void ChangeText(string text, eOriginIs originIs)
		{
			if(m_ren == null) { return; }
			if(m_obj == null) { return; }
			ChangeText(m_obj, text, originIs);
		}
		public void ChangeText(GameObject obj, string text, eOriginIs originIs)
		{
			if(m_ren == null) { return; }
			// The object's shared mesh is rebuilt in place. An object without one is left
			// unchanged, and the metrics keep their old values.
			Mesh mesh = cMisc.GetSharedMesh(obj);
			if(mesh == null) { return; }
			m_ren.mesh = mesh;
			m_ren.SetText(text, originIs);

			// 差し替えられた文字オブジェクトに、更新された値を取得してセットする
			m_textWid = m_ren.textWid;
			m_textHei = m_ren.textHei;
			m_charLength = m_ren.charLength;
		}
		public void ChangeText(Mesh mesh, string text, eOriginIs originIs)
		{
			if(m_ren == null) { return; }
			// The renderer keeps this mesh afterwards, so DispPartial and later layouts work on
			// it.
			m_ren.mesh = mesh;
			m_ren.SetText(text, originIs);

			// データ元を取る
			m_textWid = m_ren.textWid;
			m_textHei = m_ren.textHei;
			m_charLength = m_ren.charLength;
		}
		
		// 一部の文字数だけ表示させる
		public void DispPartial(int len)
		{
			if(m_ren == null) { return; }
			// Acts on the mesh the renderer currently holds, which is the one last passed in
			// through ChangeText.
			m_ren.setMeshPartial(0, len);
		}
		
		// プロパティ
		public float textWid				{get{return m_textWid;}}
		public float textHei				{get{return m_textHei;}}
		public int charLength				{get{return m_charLength;}}
		public GameObject obj				{get{return m_obj;}}
		
		/// <summary>
		/// 初期化
		/// </summary>
		private void init(cTextObjParam p)
		{
			m_ren = new BitmapFont.Renderer(p.fontName, p.fontSize,
				p.wid, p.hei, p.align, p.verticalAlign,
				p.spaceAdvance, p.lineSpacing, p.letterSpacing,
				p.tabSpacing, p.leftMargin, p.rightMargin);
				
			// お掃除
			m_obj = null;
			m_textWid = 0;
			m_textHei = 0;
			m_charLength = 0;
		}

		// スタティックアクセス
		public static void Setup() {
			cTextObjParam p = new cTextObjParam();
			s_default = new cTextObj(p);
		}
		public static void Remove() {
			s_default = null;
		}
		public static GameObject Generate(string text, eOriginIs originIs = eOriginIs.CENTER)	{
			if(s_default != null) {
				return s_default.GenerateObj(text, originIs);
			}
			return null;
		}
	}
}
