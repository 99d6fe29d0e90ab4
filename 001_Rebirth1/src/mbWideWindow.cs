/*
 * Lays out a screen-wide window made of a three-part top row, a middle piece and a bottom piece.
 * Awake replaces m_main_text with a localized, centred text object when m_main_string is set, and
 * Start calls SetSize with the screen width and m_hei. SetSize reads the piece sizes from the
 * shared atlas once and then only moves the pieces, without resizing them. SetTitle attaches a
 * title object to the top centre piece.
 */
using UnityEngine;
using Rebirth1.Sys;

/// <summary>
/// カーソル対応横長ウィンドウ
/// </summary>
public class mbWideWindow : MonoBehaviour
{
	/// <summary>
	/// ウィンドウ
	/// </summary>
	public GameObject m_topLeft;
	public GameObject m_topCenter;
	public GameObject m_topRight;
	public GameObject m_middle;
	public GameObject m_bottom;
	public GameObject m_title;
	public GameObject m_main_text;
	public string m_main_string;
	public float m_hei;
	public const string WIN_GN01 = "win_gn01";
	public const string WIN_GN02 = "win_gn02";
	public const string WIN_GN03 = "win_gn03";
	public const string WIN_GN04 = "win_gn04";
	public const string WIN_GN05 = "win_gn05";

	// テクスチャ情報
	private float TOP_CENTER_W;
	private float TOP_LEFT_W;
	private float TOP_RIGHT_W;
	private float TOP_H;
	private float MIDDLE_W;
	private float MIDDLE_H;
	private float BOTTOM_W;
	private float BOTTOM_H;
	private float TOP_CENTER_L;
	private float TOP_CENTER_R;
	private float MIN_H;

	private void Awake()
	{
		if ( !string.IsNullOrEmpty( m_main_string ) ) {
			cTextObjParam param = new cTextObjParam();
			cTextObj text_obj = new cTextObj(param);
			GameObject tmp = text_obj.GenerateObj( Localization.Get( m_main_string ), eOriginIs.CENTER );
			cMisc.ReplaceOld(ref m_main_text, tmp );
		}
	}
	
	/// <summary>
	/// 配置
	/// </summary>
	private void Start()
	{
		// 横幅をメインスクリーンに変更
		float wid = cLayout.screenWidth;
		// 高さ：コンポーネント生成初期化時と同じ値セット
		SetSize(wid, m_hei);
	}
	
	/// <summary>
	/// サイズ設定
	/// </summary>
	/// <param name="wid"></param>
	/// <param name="hei"></param>
	public void SetSize(float wid, float hei)
	{
		Rebirth1.Common.cChaseDuelAtlas aa = Rebirth1.Common.cChaseDuelAtlas.instance;
		
		// アトラスから使用テクスチャ情報取得
		if ( TOP_CENTER_W==0 ) {
			cAtlasInfo win;
			win = aa.GetInfo(WIN_GN02);
			TOP_CENTER_W = win.texWid;
			TOP_H = win.texHei;
			TOP_LEFT_W  = aa.GetInfo(WIN_GN01).texWid;
			TOP_RIGHT_W = aa.GetInfo(WIN_GN03).texWid;
			win = aa.GetInfo(WIN_GN04);
			MIDDLE_W = win.texWid;
			MIDDLE_H = win.texHei;
			win = aa.GetInfo(WIN_GN05);
			BOTTOM_W = win.texWid;
			BOTTOM_H = win.texHei;
			// The top centre piece starts 300 units left of the window centre and ends
			// TOP_CENTER_R units to its right; the side pieces cover the remaining width.
			TOP_CENTER_L = 300;
			TOP_CENTER_R = TOP_CENTER_W - TOP_CENTER_L;
			MIN_H = TOP_H + BOTTOM_H + 2;
		}
		
		// 最低限の高さを確保しておく
		if ( hei < MIN_H ) {
			hei = MIN_H;
		}
		
		// 座標位置
		float	ofs_x = 0;
		float	ofs_y = 0;
		
		// トップ
		{
			// Y座標上段
			ofs_y = hei/2 - TOP_H/2;
			// トップ左
			{
				// The left piece spans from the window's left edge to -TOP_CENTER_L. For example,
				// wid 1136 gives w = 268 and a centre at -434.
				float w = wid/2 - TOP_CENTER_L;
				ofs_x = -wid/2 + w/2;
				m_topLeft.transform.localPosition = new Vector3( ofs_x, ofs_y, 0);
			}
			// トップ中央
			{
				ofs_x = -TOP_CENTER_L + TOP_CENTER_W/2;
				m_topCenter.transform.localPosition = new Vector3( ofs_x, ofs_y, 0);
			}
			// トップ右
			{
				// Mirror of the left piece, spanning from TOP_CENTER_R to the window's right edge.
				float w = wid/2 - TOP_CENTER_R;
				ofs_x = wid/2 - w/2;
				m_topRight.transform.localPosition = new Vector3( ofs_x, ofs_y, 0);
			}
		}
		
		// ミドル
		{
			// The middle piece is centred in the gap between the top and bottom rows.
			float middle_hei = hei - (TOP_H + BOTTOM_H);
			
			// Y座標中段
			ofs_x = 0;
			ofs_y = hei/2-TOP_H - middle_hei/2;
			m_middle.transform.localPosition = new Vector3( ofs_x, ofs_y, 0);
		}
		
		// ボトム
		{
			// Y座標下段
			ofs_x = 0;
			ofs_y = -hei/2 + BOTTOM_H/2;
			m_bottom.transform.localPosition = new Vector3( ofs_x, ofs_y, 0);
		}
	}
	
	/// <summary>
	/// タイトル設定
	/// </summary>
	/// <param name="titleText">Title text.</param>
	public void SetTitle(string titleText)
	{
		Rebirth1.Common.cCommonString str = new Rebirth1.Common.cCommonString(Rebirth1.Common.eFont.NRODIN1);
		// With a right-middle origin, the position set in the overload below places the title's
		// right edge.
		GameObject title = str.generateObj(titleText, eOriginIs.RIGHT_MIDDLE);
		title.name = "title";
		
		SetTitle(title);
	}
	
	/// <summary>
	/// タイトル設定
	/// </summary>
	/// <param name="title">Title.</param>
	public void SetTitle(GameObject title)
	{
		Transform t = title.transform;
		
		t.parent = m_topCenter.transform;
		// Parented to the top centre piece, 51 units left of its centre and offset -1 in z.
		t.localPosition = new Vector3(-51, 0, -1);
		
		m_title = title;
	}
}
