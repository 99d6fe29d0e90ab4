/*
 * Bundles every argument that cTextObj passes to the BitmapFont.Renderer constructor, with
 * defaults. All three constructors fill every field through the full init. The parameterless one
 * sets wid and hei to 0, and the two-int one sets only the size. Both use the default font, size
 * 24, left and top alignment, and the spacing and margin constants below. The long constructor
 * takes all values as given.
 */
namespace Rebirth1.Sys
{
	/// <summary>
	/// 文字オブジェクト作成に必要なパラメータ
	/// </summary>
	public class cTextObjParam
	{
		// デフォルト値
		public const string DEFAULT_FONT_NAME = "Assets/ABResources/Font/font24_x";
		public const int	DEFAULT_FONT_SIZE = 24;
		public const float DEFAULT_SPACE_ADVANCE = 0.25f;
		public const float DEFAULT_LINE_SPACING = 1.0f;
		public const float DEFAULT_LETTER_SPACING = 0.0f;
		public const float DEFAULT_TAB_SPACING = 4.0f;
		public const float DEFAULT_LEFT_MARGIN = 0f;
		public const float DEFAULT_RIGHT_MARGIN = 0f;
	
		// メンバ
		public string fontName;
		public int fontSize;
		/// <summary>
		/// Layout box size passed to the renderer; the parameterless constructor leaves both wid
		/// and hei at 0.
		/// </summary>
		public int wid;
		public int hei;
		public BitmapFont.Renderer.Align align;
		public BitmapFont.Renderer.VerticalAlign verticalAlign;
		public float spaceAdvance;
		public float lineSpacing;
		public float letterSpacing;
		public float tabSpacing;
		public float leftMargin;
		public float rightMargin;
		
		// デフォルトで初期化するコンストラクタ
		public cTextObjParam() {	init(0, 0);	}
		public cTextObjParam(int wid, int hei) {	init(wid, hei);	}
		public cTextObjParam(string fontName, int fontSize, int wid, int hei,
			BitmapFont.Renderer.Align align, BitmapFont.Renderer.VerticalAlign verticalAlign,
			float spaceAdvance, float lineSpacing, float letterSpacing,
			float tabSpacing, float leftMargin, float rightMargin)
		{
			init(fontName, fontSize, wid, hei, align, verticalAlign,
				spaceAdvance, lineSpacing, letterSpacing, tabSpacing, leftMargin, rightMargin);
		}
		
		// 初期化
		private void init(int wid, int hei) {
			// Arguments must follow the full init's parameter order; the trailing comments name
			// each slot.
			init(
				DEFAULT_FONT_NAME, DEFAULT_FONT_SIZE, wid, hei,			// fontName, fontSize, wid, hei
				BitmapFont.Renderer.Align.LEFT,							// align
				BitmapFont.Renderer.VerticalAlign.TOP,					// verticalAlign
				DEFAULT_SPACE_ADVANCE,									// spaceAdvance
				DEFAULT_LINE_SPACING, DEFAULT_LETTER_SPACING,			// lineSpacing, letterSpacing
				DEFAULT_TAB_SPACING,									// tabSpacing
				DEFAULT_LEFT_MARGIN, DEFAULT_RIGHT_MARGIN				// leftMargin, rightMargin
			);
		}
		private void init(string fontName, int fontSize, int wid, int hei,
			BitmapFont.Renderer.Align align, BitmapFont.Renderer.VerticalAlign verticalAlign,
			float spaceAdvance, float lineSpacing, float letterSpacing, float tabSpacing,
			float leftMargin, float rightMargin)
		{
			this.fontName = fontName;
			this.fontSize = fontSize;
			this.wid = wid;
			this.hei = hei;
			this.align = align;
			this.verticalAlign = verticalAlign;
			this.spaceAdvance = spaceAdvance;
			this.lineSpacing = lineSpacing;
			this.letterSpacing = letterSpacing;
			this.tabSpacing = tabSpacing;
			this.leftMargin = leftMargin;
			this.rightMargin = rightMargin;
		}
	}
}
