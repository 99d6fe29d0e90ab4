/*
 * Builds Unity meshes that draw text from a bitmap font atlas, with one instance per font index
 * created by Setup. A string first goes through scanText, which strips bracketed attribute tags
 * and records each one as a cAttr keyed by its position in the stripped text. genMeshStr then
 * walks the stripped text, applies each tag when its position comes up, and emits two textured
 * quads per character: one in the edge colour and one in the glyph colour. The bounds, scale and
 * current attribute are held in instance fields that are reset at the start of every build, and
 * the finished vertices are shifted so the text's bounding box sits at the requested origin.
 */
using UnityEngine;
using System.Collections.Generic;
using Rebirth1.Sys;

namespace Rebirth1.Common
{
	public class cCommonString : cPanelBase
	{
		private const string	BASE_PATH = "Font/";
		private const string	TEX_PATH0 = BASE_PATH + "font_nrodin1.mat";
		private const string	TEX_PATH1 = BASE_PATH + "font_htechno1.mat";
		private const string	TEX_PATH2 = BASE_PATH + "font_htechno2.mat";
		/// <summary>
		/// Material path for each eFont value, used together with the glyph table at the same index
		/// in s_rectSpecTbl.
		/// </summary>
		public	static		string[]	s_texPath = new string[]{TEX_PATH0, TEX_PATH1, TEX_PATH2};
		/// <summary>
		/// Atlas size in pixels, passed to the base constructor with the chosen material.
		/// </summary>
		public	const	int		TEX_WID = 512;
		public	const	int		TEX_HEI = 384;
		/// <summary>
		/// Base font size: fontSize divided by this gives the quad scale, and setChara also
		/// subtracts it from the character code so that ' ' (code 32) maps to entry 0.
		/// </summary>
		public	const	int		FONT_SIZE = 32;
		private	const	int		BASE_UPPER = 24;
		private	const	int		BASE_UNDER = 8;

		/// <summary>
		/// One instance per font, filled by Setup and indexed by (int)eFont; it is null before
		/// Setup and after Remove.
		/// </summary>
		private	static	cCommonString[]	s_inst = null;

		/// <summary>
		/// Delimiters of inline attribute tags; the text between them is parsed by readFromText.
		/// </summary>
		private	const	string		A_BEGIN = "[";
		private	const	string		A_END = "]";

		///////////////////////
		//  Font0(nrodin1)
		///////////////////////
		private	static	cRectSpec[]		s_rectSpec0 = new cRectSpec[]{
			new cRectSpec(  0,   0, 32, 32), // null
			new cRectSpec( 42,   0, 12, 32), // !
			new cRectSpec( 74,   0, 12, 32), // "
			new cRectSpec(102,   0, 22, 32), // #
			new cRectSpec(133,   0, 22, 32), // $
			new cRectSpec(162,   0, 26, 32), // %
			new cRectSpec(196,   0, 24, 32), // & 
			new cRectSpec(232,   0, 12, 32), // '
			new cRectSpec(265,   0, 14, 32), // (
			new cRectSpec(297,   0, 14, 32), // )
			new cRectSpec(325,   0, 22, 32), // *
			new cRectSpec(358,   0, 20, 32), // +
			new cRectSpec(395,   0, 10, 32), // , 
			new cRectSpec(424,   0, 16, 32), // -
			new cRectSpec(459,   0, 10, 32), // . 
			new cRectSpec(488,   0, 16, 32), // /

			new cRectSpec(  4,  32, 23, 32), // 0
			new cRectSpec( 34,  32, 23, 32), // 1
			new cRectSpec( 68,  32, 23, 32), // 2
			new cRectSpec(100,  32, 23, 32), // 3
			new cRectSpec(132,  32, 23, 32), // 4
			new cRectSpec(164,  32, 23, 32), // 5
			new cRectSpec(196,  32, 23, 32), // 6
			new cRectSpec(228,  32, 23, 32), // 7
			new cRectSpec(260,  32, 23, 32), // 8
			new cRectSpec(292,  32, 23, 32), // 9
			new cRectSpec(330,  32, 12, 32), // :
			new cRectSpec(362,  32, 12, 32), // ;
			new cRectSpec(390,  32, 20, 32), // <
			new cRectSpec(421,  32, 22, 32), // =
			new cRectSpec(454,  32, 20, 32), // >
			new cRectSpec(484,  32, 24, 32), // ?

			new cRectSpec(  3,  64, 26, 32), // @
			new cRectSpec( 36,  64, 25, 32), // A
			new cRectSpec( 68,  64, 24, 32), // B
			new cRectSpec( 99,  64, 26, 32), // C
			new cRectSpec(131,  64, 26, 32), // D
			new cRectSpec(163,  64, 22, 32), // E
			new cRectSpec(196,  64, 26, 32), // F
			new cRectSpec(228,  64, 26, 32), // G
			new cRectSpec(259,  64, 26, 32), // H
			new cRectSpec(298,  64, 10, 32), // I
			new cRectSpec(326,  64, 22, 32), // J
			new cRectSpec(356,  64, 24, 32), // K
			new cRectSpec(389,  64, 22, 32), // L
			new cRectSpec(418,  64, 28, 32), // M
			new cRectSpec(452,  64, 24, 32), // N
			new cRectSpec(484,  64, 25, 32), // O

			new cRectSpec(  3,  96, 25, 32), // P
			new cRectSpec( 35,  96, 26, 32), // Q
			new cRectSpec( 68,  96, 24, 32), // R
			new cRectSpec(100,  96, 24, 32), // S
			new cRectSpec(132,  96, 24, 32), // T
			new cRectSpec(164,  96, 24, 32), // U
			new cRectSpec(194,  96, 24, 32), // V
			new cRectSpec(225,  96, 30, 32), // W
			new cRectSpec(259,  96, 26, 32), // X
			new cRectSpec(291,  96, 26, 32), // Y
			new cRectSpec(324,  96, 24, 32), // Z
			new cRectSpec(362,  96, 16, 32), // [
			new cRectSpec(391,  96, 16, 32), // <y>
			new cRectSpec(422,  96, 16, 32), // ]
			new cRectSpec(456,  96, 17, 32), // ^
			new cRectSpec(487,  96, 18, 32), // _

			new cRectSpec(  3, 128, 26, 32), // `
			new cRectSpec( 38, 128, 20, 32), // a
			new cRectSpec( 70, 128, 20, 32), // b
			new cRectSpec(102, 128, 20, 32), // c
			new cRectSpec(134, 128, 20, 32), // d
			new cRectSpec(167, 128, 18, 32), // e
			new cRectSpec(199, 128, 18, 32), // f
			new cRectSpec(230, 128, 21, 32), // g
			new cRectSpec(262, 128, 20, 32), // h
			new cRectSpec(298, 128, 10, 32), // i
			new cRectSpec(328, 128, 16, 32), // j
			new cRectSpec(358, 128, 20, 32), // k
			new cRectSpec(394, 128, 10, 32), // l
			new cRectSpec(419, 128, 26, 32), // m
			new cRectSpec(454, 128, 20, 32), // n
			new cRectSpec(486, 128, 20, 32), // o

			new cRectSpec(  6, 160, 20, 32), // p
			new cRectSpec( 37, 160, 21, 32), // q
			new cRectSpec( 72, 160, 18, 32), // r
			new cRectSpec(102, 160, 20, 32), // s
			new cRectSpec(135, 160, 18, 32), // t
			new cRectSpec(166, 160, 20, 32), // u
			new cRectSpec(198, 160, 20, 32), // v
			new cRectSpec(227, 160, 25, 32), // w
			new cRectSpec(262, 160, 20, 32), // x
			new cRectSpec(294, 160, 20, 32), // y
			new cRectSpec(326, 160, 20, 32), // z
		};

		///////////////////////
		//  Font1(htechno1)
		///////////////////////

		private	static	cRectSpec[]		s_rectSpec1 = new cRectSpec[]{
			new cRectSpec(  0,   0, 32, 32), // null
			new cRectSpec( 42,   0, 12, 32), // !
			new cRectSpec( 70,   0, 16, 32), // "
			new cRectSpec(101,   0, 23, 32), // #
			new cRectSpec(132,   0, 24, 32), // $
			new cRectSpec(162,   0, 28, 32), // %
			new cRectSpec(194,   0, 28, 32), // &
			new cRectSpec(232,   0, 12, 32), // '
			new cRectSpec(263,   0, 16, 32), // (
			new cRectSpec(296,   0, 17, 32), // )
			new cRectSpec(325,   0, 22, 32), // *
			new cRectSpec(357,   0, 22, 32), // +
			new cRectSpec(394,   0, 12, 32), // ,
			new cRectSpec(424,   0, 16, 32), // -
			new cRectSpec(458,   0, 12, 32), // .
			new cRectSpec(487,   0, 19, 32), // /

			new cRectSpec(  4,  32, 24, 32), // 0
			new cRectSpec( 34,  32, 24, 32), // 1
			new cRectSpec( 68,  32, 24, 32), // 2
			new cRectSpec(100,  32, 24, 32), // 3
			new cRectSpec(132,  32, 24, 32), // 4
			new cRectSpec(163,  32, 24, 32), // 5
			new cRectSpec(196,  32, 24, 32), // 6
			new cRectSpec(228,  32, 24, 32), // 7
			new cRectSpec(261,  32, 24, 32), // 8
			new cRectSpec(292,  32, 24, 32), // 9
			new cRectSpec(330,  32, 12, 32), // :
			new cRectSpec(362,  32, 12, 32), // ;
			new cRectSpec(390,  32, 20, 32), // <
			new cRectSpec(421,  32, 22, 32), // =
			new cRectSpec(454,  32, 20, 32), // >
			new cRectSpec(483,  32, 26, 32), // ?

			new cRectSpec(  2,  64, 28, 32), // @
			new cRectSpec( 34,  64, 28, 32), // A
			new cRectSpec( 67,  64, 26, 32), // B
			new cRectSpec( 99,  64, 26, 32), // C
			new cRectSpec(130,  64, 27, 32), // D
			new cRectSpec(162,  64, 25, 32), // E
			new cRectSpec(196,  64, 26, 32), // F
			new cRectSpec(227,  64, 26, 32), // G
			new cRectSpec(259,  64, 27, 32), // H
			new cRectSpec(298,  64, 12, 32), // I
			new cRectSpec(323,  64, 25, 32), // J
			new cRectSpec(356,  64, 24, 32), // K
			new cRectSpec(389,  64, 24, 32), // L
			new cRectSpec(417,  64, 30, 32), // M
			new cRectSpec(452,  64, 26, 32), // N
			new cRectSpec(482,  64, 28, 32), // O

			new cRectSpec(  3,  96, 27, 32), // P
			new cRectSpec( 35,  96, 28, 32), // Q
			new cRectSpec( 67,  96, 26, 32), // R
			new cRectSpec( 99,  96, 26, 32), // S
			new cRectSpec(132,  96, 24, 32), // T
			new cRectSpec(163,  96, 26, 32), // U
			new cRectSpec(194,  96, 28, 32), // V
			new cRectSpec(224,  96, 32, 32), // W
			new cRectSpec(258,  96, 28, 32), // X
			new cRectSpec(290,  96, 28, 32), // Y
			new cRectSpec(323,  96, 26, 32), // Z
			new cRectSpec(362,  96, 16, 32), // [
			new cRectSpec(391,  96, 19, 32), // <y>
			new cRectSpec(424,  96, 16, 32), // ]
			new cRectSpec(455,  96, 19, 32), // ^
			new cRectSpec(487,  96, 20, 32), // _

			new cRectSpec(  3, 128, 26, 32), // `
			new cRectSpec( 37, 128, 22, 32), // a
			new cRectSpec( 69, 128, 22, 32), // b
			new cRectSpec(101, 128, 22, 32), // c
			new cRectSpec(133, 128, 22, 32), // d
			new cRectSpec(166, 128, 20, 32), // e
			new cRectSpec(199, 128, 18, 32), // f
			new cRectSpec(229, 128, 22, 32), // g
			new cRectSpec(261, 128, 22, 32), // h
			new cRectSpec(298, 128, 10, 32), // i
			new cRectSpec(328, 128, 16, 32), // j
			new cRectSpec(357, 128, 22, 32), // k
			new cRectSpec(394, 128, 11, 32), // l
			new cRectSpec(418, 128, 28, 32), // m
			new cRectSpec(453, 128, 22, 32), // n
			new cRectSpec(485, 128, 22, 32), // o

			new cRectSpec(  5, 160, 23, 32), // p
			new cRectSpec( 37, 160, 21, 32), // q
			new cRectSpec( 72, 160, 21, 32), // r
			new cRectSpec(101, 160, 22, 32), // s
			new cRectSpec(135, 160, 18, 32), // t
			new cRectSpec(165, 160, 22, 32), // u
			new cRectSpec(197, 160, 22, 32), // v
			new cRectSpec(227, 160, 27, 32), // w
			new cRectSpec(261, 160, 22, 32), // x
			new cRectSpec(293, 160, 22, 32), // y
			new cRectSpec(325, 160, 22, 32), // z
		};
		/// <summary>
		/// Glyph rectangles for each eFont value, in pixels from the top-left of the atlas and
		/// ordered by character code from 32 upward; fonts 1 and 2 share the same metrics and
		/// differ only in material. Rows are 32 pixels apart and end at v=192, so the edge-colour
		/// quads that setChara reads at v+192 fall in the lower half of the 384-pixel texture.
		/// </summary>
		public	static	cRectSpec[][]	s_rectSpecTbl = new cRectSpec[][]{s_rectSpec0, s_rectSpec1, s_rectSpec1};

		/// <summary>
		/// Every build starts from this attribute; the public properties and readAttr change it, so
		/// they affect later builds only.
		/// </summary>
		private	BitmapFont.cTextAttr	m_iniAttr;				// initial attribute
		/// <summary>
		/// Size of the last built text's bounding box, set at the end of genMeshStr.
		/// </summary>
		private float					m_textWid;
		private float					m_textHei;

		/// <summary>
		/// Scratch rectangle reused for every glyph; setChara overwrites u, w, h and v before each
		/// setVert.
		/// </summary>
		private	cRectSpec				p_spec;
		/// <summary>
		/// Bounding box of all glyph quads in the current build, with y growing upward; the fields
		/// start at opposite infinities so the first glyph sets all four.
		/// </summary>
		private	float					p_left;
		private	float					p_right;
		private	float					p_top;
		private	float					p_bottom;
		/// <summary>
		/// Working attribute for the current build, changed by tags; m_backupAttr holds the copy
		/// saved by a backup tag until a recover tag puts it back.
		/// </summary>
		private	BitmapFont.cTextAttr	m_curAttr;
		private	BitmapFont.cTextAttr	m_backupAttr;
		/// <summary>
		/// Quad scale fontSize/32, plus the glyph extent above and below the baseline (24 and 8
		/// pixels at scale 1); recomputed whenever a tag is applied.
		/// </summary>
		private	float					p_scale;
		private	float					p_baseUpper;
		private	float					p_baseUnder;

		/// <summary>
		/// Creates the colour list, zeroes the quad corners and sets the default attribute: white
		/// text, black edge, size 32, proportional.
		/// </summary>
		private	void init()
		{
			p_colors		= new List<Color>();
			p_v0 = p_v1 = p_v2 = p_v3 = Vector3.zero;
			p_spec	= new cRectSpec(0, 0, 0, 0);

			m_iniAttr			= new BitmapFont.cTextAttr(Color.white, Color.black, FONT_SIZE);
			m_iniAttr.isProportional	= true;
		}

		/// <summary>
		/// Picks the glyph table and material by font index; an eFont value outside 0..2 throws
		/// IndexOutOfRangeException from the array lookups.
		/// </summary>
		public cCommonString(eFont font) : base(s_rectSpecTbl[(int)font], s_texPath[(int)font], TEX_WID, TEX_HEI)
		{
			init();
		}

		/// <summary>
		/// Parses the same tag syntax that appears between brackets into the initial attribute, so
		/// it sets defaults for every later build.
		/// </summary>
		public void readAttr(string text)
		{
			m_iniAttr.readFromText(text);
		}

		public int			fontSize
		{
			get{return m_iniAttr.fontSize;}
			set{m_iniAttr.fontSize = value;}
		}

		public Color		mojiColor
		{
			get{return m_iniAttr.mojiCol;}
			set{m_iniAttr.mojiCol = value;}
		}

		public Color		edgeColor
		{
			get{return m_iniAttr.edgeCol;}
			set{m_iniAttr.edgeCol = value;}
		}

		public bool			isProportional
		{
			get{return m_iniAttr.isProportional;}
			set{m_iniAttr.isProportional = value;}
		}

		public bool			isItalic
		{
			get{return m_iniAttr.isItalic;}
			set{m_iniAttr.isItalic = value;}
		}

		public float		letterSpacing
		{
			get{return m_iniAttr.letterSpacing;}
			set{m_iniAttr.letterSpacing = value;}
		}

		public float		textWid
		{
			get{return m_textWid;}
		}

		public float		textHei
		{
			get{return m_textHei;}
		}

		/// <summary>
		/// Tags found by the last scanText, in order of their position in the stripped text.
		/// </summary>
		private List<cAttr>	m_attr;
		private string		m_str;
		private eOriginIs	m_originIs;
		/// <summary>
		/// The string and origin are stored in fields because the dGenMesh delegate takes no
		/// arguments, and the parameterless genMeshStr reads them back. The mbCommonString
		/// component is not added when the debug menu-item flag is set.
		/// </summary>
		public GameObject	generateObj(string str, eOriginIs originIs)
		{
			m_str		= str;
			m_originIs	= originIs;
			GameObject ret = generateObj("CommonString", new dGenMesh(genMeshStr));

			if(Rebirth1_Debug.cDebugSetting.isMenuItem == false){
				ret.AddComponent<mbCommonString>();
			}
			return ret;
		}

		private Mesh genMeshStr()
		{
			return genMeshStr(null, m_str, m_originIs);
		}

		/// <summary>
		/// Rebuilds the text into the object's existing shared mesh; an object without a mesh is
		/// left unchanged.
		/// </summary>
		public void			changeObj(GameObject obj, string str, eOriginIs originIs)
		{
			Mesh mesh = cMisc.GetSharedMesh(obj);
			if(mesh != null){
				genMeshStr(mesh, str, originIs);
			}
		}

		/// <summary>
		/// Builds or refills a mesh for str. Tags are stripped first, then characters are laid out
		/// left to right from (0,0), with a newline returning x to 0 and moving down. Finally every
		/// vertex is shifted so the bounding box meets the origin. Example: "ab[c]d" becomes "abd",
		/// with tag "c" applied just before 'd'.
		/// </summary>
		private Mesh genMeshStr(Mesh mesh, string str, eOriginIs originIs)
		{
			string text = scanText(str);

			p_left		= float.PositiveInfinity;
			p_right		= float.NegativeInfinity;
			p_top		= float.NegativeInfinity;
			p_bottom	= float.PositiveInfinity;

			iniMesh();
			m_backupAttr	= null;
			// Works on a copy so that tags never change m_iniAttr.
			m_curAttr		= new BitmapFont.cTextAttr(m_iniAttr);

			// Example: fontSize 48 gives scale 1.5, with 36 above and 12 below the baseline.
			p_scale			= (float)m_curAttr.fontSize / 32f;
			p_baseUpper		= p_scale * 24f;
			p_baseUnder		= p_scale * 8f;

			// aIdx is the text position of the next unapplied tag, or text.Length when none
			// remain; the loop never reaches that value.
			int aIdx;
			int ai = 0;
			if(ai < m_attr.Count){
				aIdx = m_attr[ai].aIdx;
			}else{
				aIdx = text.Length;
			}

			float x = 0, y=0;
			for(int i=0; i<text.Length; i++){
				// Every tag at this index is applied before the character, and a tag at the very
				// end is never applied.
				while(i == aIdx){				// Apply Attribute
					applyAttr(m_attr[ai], ref x);

					// The tag may have changed the font size, so the scale is refreshed before the
					// next glyph.
					p_scale			= (float)m_curAttr.fontSize / 32f;
					p_baseUpper		= p_scale * 24f;
					p_baseUnder		= p_scale * 8f;

					ai++;
					if(ai < m_attr.Count){
						aIdx = m_attr[ai].aIdx;
					}else{
						aIdx = text.Length;
					}
				}

				char cc = text[i];

				if(cc == '\n'){
					x = 0;
					// y grows downward here and setChara negates it; the step is the current size
					// plus 1, so lines after a size tag are spaced differently.
					y = y + m_curAttr.fontSize + 1;
				}else{

					// The pen moves right by the advance returned for this glyph.
					x = x + setChara(x, y, cc);

				}
			}

			// Width and height of the bounding box. If nothing besides newlines is drawn, the
			// bounds stay infinite and both values come out as negative infinity.
			m_textWid = p_right - p_left;
			m_textHei = -(p_bottom - p_top);

			// The shift is applied to the vertex list before the arrays are copied out below.
			moveOrigin(originIs, m_textWid, m_textHei);
			endMesh(mesh);

			Vector3[]	vertices	= p_vertices.ToArray();
			Vector2[]	uv			= p_uv.ToArray();
			int[]		triangles	= p_triangles.ToArray();
			Color[]		colors		= p_colors.ToArray();

			mesh = updateMesh(mesh, vertices, uv, triangles, colors);
			return mesh;
		}

		/// <summary>
		/// Applies one tag to m_curAttr. The backup is taken before the tag's own settings, so a
		/// tag that both backs up and sets a colour saves the colour from before it. Only fields
		/// whose Set flag is on are copied. locateX moves the pen to an absolute x and whiteX then
		/// adds to it, so a tag with both gives locateX + whiteX.
		/// </summary>
		private void applyAttr(BitmapFont.cTextAttr attr, ref float x)
		{
			if(attr.isBackup == true){
				m_backupAttr = new BitmapFont.cTextAttr(m_curAttr);
			}

			if(attr.isRecover == true){
				m_curAttr = m_backupAttr;
				m_backupAttr = null;
			}

			if(attr.isColorSet == true){
				m_curAttr.mojiCol = attr.mojiCol;
			}

			if(attr.isEdgeSet == true){
				m_curAttr.edgeCol = attr.edgeCol;
			}

			if(attr.isFontSizeSet == true){
				m_curAttr.fontSize = attr.fontSize;
			}

			if(attr.isProportionalSet == true){
				m_curAttr.isProportional = attr.isProportional;
			}

			if(attr.isItalicSet == true){
				m_curAttr.isItalic = attr.isItalic;
			}

			if(attr.isLetterSpacingSet == true){
				m_curAttr.letterSpacing = attr.letterSpacing;
			}

			if(attr.isLocateX == true){
				x	= attr.locateX;
			}

			if(attr.isWhiteX == true){
				x	= x + attr.whiteX;
			}

		}

		/// <summary>
		/// Moves every vertex so the bounding box's left and top edges land on the positions cMisc
		/// gives for the requested origin and size.
		/// </summary>
		private void moveOrigin(eOriginIs originIs, float wid, float hei)
		{
			float dx = cMisc.GetLeft(wid, originIs) - p_left;
			float dy = cMisc.GetTop(hei, originIs) - p_top;

			for(int i=0; i<p_vertices.Count; i++){
				Vector3		p	= p_vertices[i];
				p.x = p.x + dx;
				p.y = p.y + dy;
				p_vertices[i]	= p;
			}
		}

		/// <summary>
		/// Adds the edge and glyph quads for one character at pen (x, y) and returns the pen
		/// advance. Codes 128 and above use entry 0. With proportional off, u is rounded down to
		/// its 32-pixel cell plus 1 and the width is fixed at 30: 'A' in font 0 (u=36, w=25)
		/// becomes u=33, w=30. The advance is (w + letterSpacing) * scale, so a proportional 'A' at
		/// size 48 advances 37.5.
		/// </summary>
		private float setChara(float x, float y, char c)
		{
			int	cIdx	= c - FONT_SIZE;
			if(cIdx >= 96){
				cIdx		= 0;
			}
			cRectSpec	r	= getRectSpec(cIdx);
			if(m_curAttr.isProportional){
				p_spec.u	= r.u;
				p_spec.w	= r.w;
			}else{
				// Proportional is OFF
				p_spec.u	= (short)((r.u & ~0x1f) + 1);
				p_spec.w	= 30;
			}

			p_spec.h	= r.h;

			p_v0.x		= p_v2.x	= x;
			// Quad width and the advance both use p_spec.w.
			p_v1.x		= p_v3.x	= x + (p_spec.w * p_scale);
			// The top edge sits baseUpper above the line and the bottom edge baseUnder below it; y
			// is negated so later lines sit lower.
			p_v0.y		= p_v1.y	= -y + p_baseUpper;
			p_v2.y		= p_v3.y	= -y - p_baseUnder;

			// Italic shears the quad by moving only the top two vertices right by 18*scale.
			if(m_curAttr.isItalic){
				p_v0.x = p_v0.x + (18f * p_scale);
				p_v1.x = p_v1.x + (18f * p_scale);
			}

			// Left uses the unsheared bottom-left corner and right uses the possibly sheared
			// top-right corner, so italic widens the box.
			if(p_left > p_v2.x){	p_left		= p_v2.x;	}
			if(p_right < p_v1.x){	p_right		= p_v1.x;	}
			if(p_top < p_v1.y){	p_top		= p_v1.y;	}
			if(p_bottom > p_v2.y){	p_bottom	= p_v2.y;	}

			// vertex shadow
			p_spec.v	= (short)(r.v + 192);
			setVert(p_spec, m_curAttr.edgeCol);

			// vertex
			p_spec.v	= r.v;
			setVert(p_spec, m_curAttr.mojiCol);

			return (p_spec.w + m_curAttr.letterSpacing) * p_scale;
		}

		/// <summary>
		/// Appends one quad for the current p_v0..p_v3 with sp's texture rectangle. UVs divide
		/// pixel coordinates by the texture size and flip v, because pixel rows count from the top
		/// and UV v counts from the bottom: v=32, h=32 on a 384-pixel height gives v from 0.917
		/// down to 0.833.
		/// </summary>
		private void setVert(cRectSpec sp, Color color)
		{
			// Index of this quad's first vertex, so the six indices below form triangles (0,1,2)
			// and (2,1,3) of this quad.
			int idx = p_vertices.Count;

			p_vertices.Add(p_v0);
			p_vertices.Add(p_v1);
			p_vertices.Add(p_v2);
			p_vertices.Add(p_v3);

			p_u0.x	= p_u2.x	= (float)sp.u / m_texWid;
			p_u1.x	= p_u3.x	= p_u0.x + ((float)sp.w / m_texWid);
			p_u0.y	= p_u1.y	= 1 - ((float)sp.v / m_texHei);
			p_u2.y	= p_u3.y	= p_u0.y - ((float)sp.h / m_texHei);

			p_uv.Add(p_u0);
			p_uv.Add(p_u1);
			p_uv.Add(p_u2);
			p_uv.Add(p_u3);

			p_colors.Add(color);
			p_colors.Add(color);
			p_colors.Add(color);
			p_colors.Add(color);


			p_triangles.Add(0 + idx);	// low-left
			p_triangles.Add(1 + idx);	// low-right
			p_triangles.Add(2 + idx);	// up-left
			p_triangles.Add(2 + idx);	// up-left
			p_triangles.Add(1 + idx);	// low-right
			p_triangles.Add(3 + idx);	// up-right

		}
		
		/// <summary>
		/// A parsed tag plus aIdx, the position in the stripped text before which the tag is
		/// applied.
		/// </summary>
		private class cAttr:BitmapFont.cTextAttr
		{
			public	int		aIdx;

			public cAttr(int idx)
			{
				aIdx	= idx;
			}
		}

		/// <summary>
		/// Returns the text with every complete [..] tag removed and fills m_attr in order.
		/// Example: "A[x]B[y]" gives "AB" with tags at 1 and 2; the tag at 2 is at the end, so
		/// genMeshStr never applies it.
		/// </summary>
		private string scanText(string text)
		{
			m_attr			= new List<cAttr>();
			string		ret	= string.Empty;
			
			int idx = 0;
			int end = text.Length;
			while(idx < end){
				int a0	= text.IndexOf(A_BEGIN, idx);
				if(a0 < 0){
					ret = ret + text.Substring(idx);
					break;
				}

				scanAttr(ref idx, text, ref ret, a0, end);
			}

			return ret;
		}

		/// <summary>
		/// Handles the '[' at a0. If a ']' follows, the text before the '[' is kept and the tag is
		/// recorded at the current stripped length. If not, the text up to and including the '[' is
		/// kept as it is and scanning resumes after it.
		/// </summary>
		private void scanAttr(ref int idx, string text, ref string ret, int a0, int end)
		{
			int		i0		= idx;
			int		a1		= text.IndexOf(A_END, a0 + 1);
			if(a1 < 0){
				idx = Mathf.Min(a0 + 1, end);
			}else{
				ret = ret + text.Substring(i0, a0 - i0);
				cAttr	at	= new cAttr(ret.Length);
				// Only the text between the brackets is parsed, and the first ']' ends the tag
				// even if another '[' comes before it.
				at.readFromText(text.Substring(a0 + 1, a1 - a0 - 1));
				m_attr.Add(at);
				idx = a1 + 1;

				return;
			}

			ret = ret + text.Substring(i0, idx - i0);

		}

		/// <summary>
		/// Creates the three font instances once; later calls do nothing until Remove.
		/// </summary>
		public static void Setup()
		{
			if(s_inst == null){
				int num = 3;

				s_inst = new cCommonString[num];

				for(int i=0; i<num; i++){
					s_inst[i] = new cCommonString((eFont)i);
				}
			}
		}		

		public static void Remove()
		{
			if(s_inst != null){
				s_inst	= null;
			}
		}

		/// <summary>
		/// Returns null before Setup or for a font index outside the instance array.
		/// </summary>
		public static GameObject GenerateObj(eFont font, string str, eOriginIs originIs)
		{
			int idx = (int)font;
			GameObject ret = null;
			if((s_inst != null) && (idx >= 0) && (idx < s_inst.Length)){
				ret	= s_inst[idx].generateObj(str, originIs);
			}
			return ret;
		}

		/// <summary>
		/// Does nothing before Setup or for a font index outside the instance array.
		/// </summary>
		public static void ChangeObj(eFont font, GameObject obj, string str, eOriginIs originIs)
		{
			int idx = (int)font;
			if((s_inst != null) && (idx >= 0) && (idx < s_inst.Length)){
				s_inst[idx].changeObj(obj, str, originIs);
			}
		}



	}

}
