/*
 * Shows a single "now loading" overlay that persists across scenes. The Instance getter lazily
 * creates its GameObject and adds this component. Awake builds the label and three dot texts, then
 * SetupWindow builds the backing window and lays the texts over it. Open reactivates the overlay,
 * and rebuilds the window only when the progress or title flag changes. Update reveals the dots
 * one by one every second. The two static flags are shared by the static API and the instance, and
 * they shift every computed position.
 */
using UnityEngine;
using Rebirth1.Sys;

namespace Rebirth1.Common
{

public class mbNowLoading : MonoBehaviour
{
	public const int WINDOW_WIDTH				= 400;
	public const int WINDOW_WIDTH_WP			= 520;
	public const int WINDOW_HEIGHT				= 80;
	
	public const float POS_X					= 226;
	public const float POS_Y					= 280;
	public const float TITLE_OFFSET_X			= 200;
	public const float TITLE_OFFSET_Y			= 200;
	
	private static mbNowLoading s_Instance		= null;
	private GameObject m_Window					= null;

	private GameObject[] m_Texts				= null;
	private float[] m_TextWidth					= null;
	private float m_Time						= 0f;
	private float m_Progress					= 0f;
	/// <summary>
	/// Reset to false by the Instance getter before the component is added, so the first window
	/// Awake builds is the narrow one.
	/// </summary>
	private static	bool	s_withProgress		= false;
	private static	bool	s_isTitleLoading	= false;

	
	//--------------------------------------------------------------
	void Awake()
	{
		// Only the first four entries are built in Awake; slot 4 stays null until SetProgress
		// creates the percentage text.
		string[] tmpDotStr = { "NOW[w12]LOADING", ".", ".", ".", "100%" };
		m_Texts = new GameObject[tmpDotStr.Length];
		m_TextWidth = new float[tmpDotStr.Length];
		
		cCommonString cs = new cCommonString(eFont.HTECHNO2);

		float tmpPosX = 0;
		// These positions are provisional: SetupWindow, called at the end of Awake, places all
		// four texts again.
		float tmpPosY = 274 + (s_isTitleLoading ? TITLE_OFFSET_X : 0);
		float tmpPosZ = 304 + (s_isTitleLoading ? TITLE_OFFSET_Y : 0);

		for( int i = 0; i < 4; i++ ) 
		{
			m_Texts[i] = cs.generateObj( tmpDotStr[i], eOriginIs.LEFT_TOP );
			m_Texts[i].transform.parent = this.transform;
			cLayout.SetScale(m_Texts[i].transform);
			cLayout.SetPosition(m_Texts[i].transform, eLayout.CENTER, tmpPosX + tmpPosY, tmpPosZ, -1000.0f);
			m_TextWidth[i] = cs.textWid;
			// Each text starts where the previous one ends, so the dots follow the label and each
			// other.
			tmpPosX += m_TextWidth[i];
		}
		SetupWindow();
	}
	//--------------------------------------------------------------
	public void Update()
	{
		if( m_Texts == null ) return;
		m_Time += Time.deltaTime;
		// With m_Time cycling through 0..1, dot 1 shows after 0.25 s, dot 2 after 0.5 s and dot 3
		// after 0.75 s.
		m_Texts[ 1 ].SetActive( m_Time > 0.25f );
		m_Texts[ 2 ].SetActive( m_Time > 0.5f  );
		m_Texts[ 3 ].SetActive( m_Time > 0.75f );
		// Subtracting instead of zeroing keeps the overshoot, e.g. 1.02 becomes 0.02 and all dots
		// hide again.
		if( m_Time >= 1 ) m_Time -= 1;
	}
	//--------------------------------------------------------------
	public void SetupWindow()	//ウインドを設定.
	{
		// Destroys the old window so repeated calls from Open do not stack windows.
		if( m_Window != null ) 
		{
			Destroy( m_Window );
			m_Window = null;

		}
		
		int tmpWidth = s_withProgress ? WINDOW_WIDTH_WP : WINDOW_WIDTH;
		
		m_Window = cCommonWindow5.GenerateObj( tmpWidth, WINDOW_HEIGHT, eOriginIs.LEFT_TOP );
		
		if(m_Window == null)
		{
			// With no window, the texts keep their previous positions.
			return;
		}

		// Integer division centres the window in a 853-wide layout: (853-400)/2 = 226, or
		// (853-520)/2 = 166 with progress.
		float tmpPosX = (853 - tmpWidth) / 2 + (s_isTitleLoading ? TITLE_OFFSET_X : 0);
		float tmpPosY = POS_Y + (s_isTitleLoading ? TITLE_OFFSET_Y : 0);

		m_Window.transform.parent = this.transform;
		cLayout.SetPosition(m_Window.transform, eLayout.CENTER, tmpPosX, tmpPosY, -999.0f);
		cLayout.SetScale(m_Window.transform);

		//ロゴ表示用ウインドが邪魔なので、タイトルの再開中はオフ.
		if( s_isTitleLoading ) 
		{
			m_Window.SetActive(false);
		}
		
		float tmpPosX2 = 0;

		for( int i = 0; i < 4; i++ )
		{
			// Texts sit 48 in from the window's left edge and 24 below its top.
			cLayout.SetPosition(m_Texts[i].transform, eLayout.CENTER, tmpPosX + 48 + tmpPosX2, tmpPosY + 24, -1000.0f);
			tmpPosX2 += m_TextWidth[i];
		}
		
		if (m_Texts[4] != null) {
			m_Texts[4].SetActive(s_withProgress);
		}
	}

	private void ResetProgress()
	{
		// -1 lets the following SetProgress(0) pass the backwards check and draw "0%".
		m_Progress = -1;
		//最初に.
		SetProgress(0.0f);
	}
	
	public void SetProgress(float p)
	{
		//表示しない.
		if (!s_withProgress || p < m_Progress) {
			return;	
		}
		m_Progress = p;
		//作りなおし

		if (m_Texts[ 4 ] != null) {
			// The text object is rebuilt on each accepted call because its string changes.
			Destroy(m_Texts[ 4 ]); 
			m_Texts[ 4 ] = null;
		}
		cCommonString cs = new cCommonString(eFont.HTECHNO2);
		// 686 is the right edge of the wide window (166 + 520); with the 48 inset and RIGHT_TOP
		// origin, the text ends inside it.
		float tmpPosX = 686 + (s_isTitleLoading ? TITLE_OFFSET_X : 0);
		float tmpPosY = POS_Y + (s_isTitleLoading ? TITLE_OFFSET_Y : 0) + 24;
		// The percent format multiplies by 100, so 0.5 prints as "50%".
		string str = p.ToString("##0%");

		m_Texts[ 4 ] = cs.generateObj( str, eOriginIs.RIGHT_TOP );


		m_Texts[ 4 ].transform.parent = this.transform;
		cLayout.SetScale(m_Texts[ 4 ].transform);
		cLayout.SetPosition(m_Texts[ 4 ].transform, eLayout.CENTER, tmpPosX - 48, tmpPosY, -1000.0f);
	}
	//--------------------------------------------------------------
	public static mbNowLoading Instance
	{
		get {
			if( s_Instance == null ) 
			{
				s_withProgress = false;
				GameObject go = new GameObject("mbNowLoading");
				cCameraGUI3D.Add2nd(go, 130);	//2DアイテムのNowLoadingを表示するよ！
				s_Instance = go.AddComponent<mbNowLoading>();
				// Keeps the overlay alive across scene loads.
				GameObject.DontDestroyOnLoad( go );
			}
			return s_Instance;
		}
	}
	//--------------------------------------------------------------
	public static void Open(bool wp = false, bool isTitleLoading = false)
	{
		Instance.gameObject.SetActive(true);
		//プログレスバー対応
		if (wp != s_withProgress || s_isTitleLoading != isTitleLoading) {  //プログレス状態が変わっていればウインドウを設定し直す.
			s_withProgress = wp;
			s_isTitleLoading = isTitleLoading;
			s_Instance.SetupWindow();
		}

		if (wp) {  //プログレスバーの表示時
			// Only progress mode resets the percentage; otherwise SetupWindow has already hidden
			// slot 4 when it exists.
			s_Instance.ResetProgress();
		}
		// Restarts the dot cycle, so each Open begins with no dots.
		s_Instance.m_Time = 0;
	}

	public static void Close()
	{
		Instance.gameObject.SetActive(false);
	}
}

}
