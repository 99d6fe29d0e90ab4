/*
 * Builds a GameObject that shows a texture or material on a simple plane mesh with a given size,
 * origin and tint. An instance carries the shader and the four vertex colors used for every object
 * it builds. The static Setup creates the white default colors and a shared default instance used
 * by Generate. Setup must run before any instance is constructed, because the constructors copy
 * those defaults.
 */
using UnityEngine;

namespace Rebirth1.Sys
{
	/// <summary>
	/// テクスチャオブジェクト
	/// </summary>
	public class cTexObj
	{
		// インスタンス
		private Shader	  m_shader;
		/// <summary>
		/// Always a copy of the default four colors with any caller colors laid over the start, so
		/// its length stays that of s_defaultVertColors.
		/// </summary>
		private Color[]	  m_vertColors;
	
		// 標準インスタンス
		private static Color[] s_defaultVertColors = null;
		private static cTexObj s_default = null;

		// コンストラクタ
		public cTexObj() { init(null, null); }
		public cTexObj(Shader shader, Color[] vertColors) { init(shader, vertColors); }

		// オブジェクトの生成
		public GameObject GenerateObj(Texture tex, float wid, float hei, Color color, eOriginIs originIs)
		{
			// A width or height of zero or less falls back to the texture's pixel size; for
			// example, wid 0 on a 256-wide texture gives 256.
			if(tex == null) { return null; }
			if(wid <= 0) { wid = tex.width; }
			if(hei <= 0) { hei = tex.height; }
			// This overload creates its own material, so the attached mbTexObj is told to destroy
			// the material along with the object.
			Material mat = new Material(m_shader);
			mat.mainTexture = tex;
			mat.color = color;
			Mesh mesh = cObjUtil.GenMeshSimplePlane(wid, hei, m_vertColors, originIs);
			GameObject obj = cObjUtil.GenerateObj("TexObj", mat, mesh);
			// The mbTexObj component is added only outside menu-item debug mode.
			if(!Rebirth1_Debug.cDebugSetting.isMenuItem) {
				mbTexObj behaviour = obj.AddComponent<mbTexObj>();
				behaviour.destroyMaterial = true;
			}
			return obj;
		}
		public GameObject GenerateObj(Material mat, float wid, float hei, Color color, eOriginIs originIs)
		{
			if(mat == null) { return null; }
			// Sizes fall back to the main texture only when the material has one; otherwise
			// nonpositive values go to the mesh as given.
			if(wid <= 0 || hei <= 0)
			{
				Texture tex = mat.mainTexture;
				if(tex != null) {
					if(wid <= 0) { wid = tex.width; }
					if(hei <= 0) { hei = tex.height; }
				}
			}
			// The caller's material is tinted in place and shared with the new object, so
			// destroyMaterial is false and the caller keeps ownership of it.
			mat.color = color;
			Mesh mesh = cObjUtil.GenMeshSimplePlane(wid, hei, m_vertColors, originIs);
			GameObject obj = cObjUtil.GenerateObj("TexObj", mat, mesh);
			if(!Rebirth1_Debug.cDebugSetting.isMenuItem) {
				mbTexObj behaviour = obj.AddComponent<mbTexObj>();
				behaviour.destroyMaterial = false;
			}
			return obj;
		}
	
		// プロパティ
		public Shader shader	{get{return m_shader;}set{SetShader(value);}}
		public Color[] vertColors	{get{return m_vertColors;}	set{SetVertColors(value);}}
	
		// 初期化、設定
		private void init(Shader shader, Color[] vertColors)
		{
			SetShader(shader);
			SetVertColors(vertColors);
		}
		private void SetShader(Shader shader)
		{
			if(shader == null)	{	shader = cMisc.GetGUIShader();	}
			m_shader = shader;
		}
		private void SetVertColors(Color[] vertColors)
		{
			// Starts again from the defaults on every call. Passing two colors replaces the first
			// two and leaves the other two white; passing six uses only the first four.
			m_vertColors = s_defaultVertColors.Clone() as Color[];
			if(vertColors != null) {
				int len = System.Math.Min(m_vertColors.Length, vertColors.Length);
				for(int cnt = 0 ; cnt < len ; ++cnt) {
					m_vertColors[cnt] = vertColors[cnt];
				}
			}
		}

		// スタティックアクセス
		public static void Setup() {
			s_defaultVertColors = new Color[]{Color.white, Color.white, Color.white, Color.white};
			s_default = new cTexObj();
		}
		public static void Remove() {
			s_default = null;
			s_defaultVertColors = null;
		}
		public static GameObject Generate(Texture tex, float wid, float hei, Color color, eOriginIs originIs)	{
			return s_default.GenerateObj(tex, wid, hei, color, originIs);
		}
		public static GameObject Generate(Material mat, float wid, float hei, Color color, eOriginIs originIs)	{
			return s_default.GenerateObj(mat, wid, hei, color, originIs);
		}
	}
}
