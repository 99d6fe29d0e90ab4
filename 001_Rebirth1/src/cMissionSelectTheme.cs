/*
 * Runs the mission-theme selection screen. SetupMissionTheme builds a stacked panel for each
 * released MIDGAR theme under a root object, shows only the first four, adds a scroll bar and
 * divided camera when there are more, and switches ms.m_Select to theme mode. Update then starts
 * the ExecMissionTheme coroutine, which slides the panels in, follows dragging and snaps
 * scrolling, until OnGUI records a tapped panel in m_SelectedMissionTheme or the back callback
 * sets m_Back. The coroutine then moves the panels under a temporary end object, sets up the
 * category or mission screen, fades the old panels out and destroys them.
 */
using UnityEngine;
using System.Collections;
using System.Xml.Serialization;
using Rebirth1.GM;
using Rebirth1.Common;
using Rebirth1.Sys;


public class cMissionSelectTheme : MonoBehaviour
{
	/// <summary>
	/// Indexes into ms.m_Rect_msn_bn000 and its texture: every panel draws BN0_PANEL, plus
	/// BN0_CLEAR or BN0_NEW one unit in front of it.
	/// </summary>
	private const int	BN0_NEW		= 27;
	private const int	BN0_CLEAR	= 28;
	private const int	BN0_PANEL	= 29;
	private const float	BASE_POS_X	= 480f;
	private const float	BASE_POS_Y	= 200f;

	private const float	MISSION_PANEL_NUM 	= 4f;
	
	/// <summary>
	/// Half of an 853x640 virtual screen; the panel root is centred here, shifted by the slide
	/// offset or the scroll point.
	/// </summary>
	private const float HALF_VS_WIDTH					= 853.0f/2.0f;
	private const float HALF_VS_HEIGHT					= 640.0f/2.0f;
	/// <summary>
	/// Used as an x position that parks ms.m_MouseObj far off screen, so it overlaps no panel.
	/// </summary>
	public const float	SCREEN_BIG_NUM			= 2000.0f;

	private const int	MOUSE_HISTORY_NUM	= 2;
	
	private const int	MISSION_INFO_NUM		= 4;
	private const int	MISSION_INFO_DISP_NUM	= 3;

	private const int	FADE_DEPTH			= -201;
	private const int	MISSION_START_DEPTH	= -230;
	private const float BACK_BUTTON_DEPTH	= -300f;
	
	private const int	DECK_NUM 		= 1;
	private const int	DECK_MATERIA_NUM= 28;
	
	private const float	MINUS_WIDTH		= 80.0f;

	// スワイプの判定範囲を判別するための固定値
	private const float SWIPE_MIN		= 0.7F;


	public	cMissionSelect				ms;
	
	private bool				m_Activated	= false;

	public	cDivideCamera				m_DivCamera;
	/// <summary>
	/// Pointer history, newest first; allocated in Start and shifted each polled frame while the
	/// button is held.
	/// </summary>
	private Vector3[]			m_LastInput;
	private bool				m_LastDown;
	private bool				m_SwipeTrigger;
	private Vector2				m_SwipeDirection;

	/// <summary>
	/// Non-null only when more than four panels exist; several branches in ExecMissionTheme depend
	/// on this.
	/// </summary>
	private	mbGuiScrollBar				m_ScrollBar		= null;
	/// <summary>
	/// Total scroll distance, i.e. the height of the panels below the visible four.
	/// </summary>
	private	float						m_ScrollBarRange;
	/// <summary>
	/// Set once a press moves the scroll bar by more than 2 units, so the rest of that press cannot
	/// select a panel.
	/// </summary>
	private bool				m_ScrollBarSwiped;

	private bool				m_Back	= false;

	private GameObject[]		m_MissionThemeObj;
	private GameObject			m_EndObj;

	private float				m_XOfs		= 500.0f;

	private cMissionThemeInformation[]	m_mti;
	private bool						m_ExecMissionTheme	= false;

	/// <summary>
	/// -1 means nothing is selected; otherwise it is used as an index into m_mti.
	/// </summary>
	private int							m_SelectedMissionTheme	= -1;
	

	/// <summary>
	/// Gathers all panels and the scroll bar under one EndObject, so the fade loop can reach every
	/// renderer through one hierarchy; the panel root is recentred with no slide or scroll offset.
	/// </summary>
	private void PrepareDestroyPanel()
	{
		m_EndObj = new GameObject();
		m_EndObj.name = "EndObject";
		m_EndObj.transform.parent = transform;
		for(int i = 0; i < m_MissionThemeObj.Length; i++) {
			m_MissionThemeObj[i].transform.parent = m_EndObj.transform;
		}
		if(m_ScrollBar != null) {
			m_ScrollBar.transform.parent = m_EndObj.transform;
		}

		cLayout.SetPosition(ms.m_PanelRoot.transform, eLayout.CENTER, HALF_VS_WIDTH, HALF_VS_HEIGHT, 0.0f);
	}


	/// <summary>
	/// The divided camera is destroyed only inside the scroll-bar branch, because SetupMissionTheme
	/// creates both together. Nulling the array stops OnGUI from scanning destroyed panels.
	/// </summary>
	private void DestroyPanel()
	{
		for(int i = 0; i < m_MissionThemeObj.Length; i++) {
			Destroy(m_MissionThemeObj[i]);
			m_MissionThemeObj[i] = null;
		}
		m_MissionThemeObj = null;
		if(m_ScrollBar != null) {
			Destroy(m_ScrollBar.gameObject);
			m_ScrollBar = null;
			if(m_DivCamera != null) {
				Destroy(m_DivCamera.gameObject);
				m_DivCamera = null;
			}
		}		
		if(m_EndObj != null) {
			Destroy(m_EndObj);
			m_EndObj = null;
		}
	}
	
	/// <summary>
	/// Back-button callback for cCommonBack; it returns false in both branches and only flags
	/// m_Back, which the coroutine acts on.
	/// </summary>
	private bool BackToHome(string scene, bool fade)
	{
		if(ms.m_Select == eMissionSelectMode.SELECT_MISSION_THEME) {
			m_Back = true;
			return false;
		}
		else {
			return false;
		}
	}



	/// <summary>
	/// Passing null for mti reuses the table stored earlier by SetTable or a previous call.
	/// </summary>
	public void SetupMissionTheme(	cMissionThemeInformation[]	mti,
									GameObject 					rootObj,
									float 						x,
									float 						y)
	{
		m_Activated = true;	
		m_ScrollBar = null;
		if(mti != null) {
			m_mti = mti;
		}

		int		pnum				= 4;
		float 	start_scr_y;
		float 	end_scr_y;
		float	taihi_y;
		
		float[] ColliderPointsMissionTheme = new float[]{
			1.0f, 4.0f, 6.0f, 7.0f
		};

		// y advances by one panel step per created panel, and taihi_y keeps y after the fourth
		// panel, which marks the bottom of the visible window.
		start_scr_y	= y;
		end_scr_y	= y;
		taihi_y		= y;

		int	makenum	= 0;
		int	mindex	= 0;
		
		
		// Released MIDGAR themes are counted first so the array is sized exactly, since only MIDGAR
		// themes fill a slot below.
		for(int i = 0; i < m_mti.Length; i++) {
			if(m_mti[i].m_Release && m_mti[i].m_Theme == eMissionTheme.MIDGAR)
				makenum++;
		}
		m_MissionThemeObj = new GameObject[makenum];
		
		for(int i = 0; i < m_mti.Length; i++) {
			if(!m_mti[i].m_Release)
				continue;

			bool	hit	= false;
			
			// Only MIDGAR themes make a panel; other released themes leave hit false, so mindex
			// does not advance for them.
			switch( m_mti[i].m_Theme ) {
			case	eMissionTheme.MIDGAR:
				
				m_MissionThemeObj[mindex] = ms.MakeSprite(
								ms.m_Tex_msn_bn000,
								ms.m_Rect_msn_bn000,
								new int[] { 	BN0_PANEL,
												m_mti[i].m_Clear ? BN0_CLEAR : BN0_NEW },
								new Vector3[]{	new Vector3(0f, 0f, 0f),
												new Vector3(0f, 0f, -1f)},
								new eOriginIs[]{eOriginIs.LEFT_TOP,
												eOriginIs.LEFT_TOP},
								new Vector3(x, y, 0f),
								eLayout.CENTER, Color.white, false, false );

				if(m_mti[i].m_Name.Length > 0) {
					GameObject obj;
					obj = ms.AddText(m_MissionThemeObj[mindex], "[c黒]" + m_mti[i].m_Name,
									new Vector3(0f, 0f, 0.0f),
									eLayout.CENTER,
									eOriginIs.RIGHT_BOTTOM, 24f, false);
					// Places the name 8 units in from the panel's bottom-right corner and 8 units
					// in front of it.
					obj.transform.localPosition = new Vector3(ms.m_Rect_msn_bn000[BN0_PANEL].width - 8f, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 8f, -8f);
				}
				hit = true;
				break;
			}
			if(!hit)
				continue;
			
			ms.AddCollider(m_MissionThemeObj[mindex],
							ColliderPointsMissionTheme, 
							i,
							mindex);
							
			m_MissionThemeObj[mindex].transform.parent = rootObj.transform;
			m_MissionThemeObj[mindex].name = m_mti[i].m_Theme.ToString();
			cLayout.SetScale( m_MissionThemeObj[mindex].transform );

			// Panels overlap by 4 units: with panel height h, six panels give taihi_y = y0+4(h-4)
			// and a final y of y0+6(h-4).
			y += ms.m_Rect_msn_bn000[BN0_PANEL].height - 4f;

			if(mindex == pnum - 1) {
				taihi_y = y;
			}

			// Panels past the fourth start hidden and without colliders; ExecMissionTheme turns
			// their renderers back on after moving them to layer 1.
			if(mindex >= pnum) {
				Renderer[]	renderers;
				renderers = m_MissionThemeObj[mindex].GetComponentsInChildren<Renderer>();
				foreach( Renderer r in renderers ) {
					r.enabled = false;
				}
				BoxCollider2D[] boxes = m_MissionThemeObj[mindex].GetComponentsInChildren<BoxCollider2D>();
				foreach( BoxCollider2D	b in boxes ) {
					b.enabled = false;
				}
			}
			mindex++;
		}
		if(mindex > pnum) {
			cScrollBarParameter	param = new cScrollBarParameter();
			param.visual_layout			= eLayout.CENTER;
			param.visual_pos			= new Vector3(x + ms.m_Rect_msn_bn000[BN0_PANEL].width + 8f,
													  start_scr_y,
													  -100);
			param.touch_layout			= eLayout.CENTER;
			param.touch_area			= new Rect( x, 
													start_scr_y, 
													ms.m_Rect_msn_bn000[BN0_PANEL].width,
													taihi_y - start_scr_y);
			param.visual_length			= (taihi_y - start_scr_y);
			// The knob is proportional to the visible share: with a 400 visible and 600 total
			// height, it is (400-16)*400/600 = 256.
			param.knob_length			= ((taihi_y - start_scr_y) - 16.0f) * (taihi_y - start_scr_y) / (y - start_scr_y);
			param.default_scroll		= 0.0f;
			param.scroll_min			= 0.0f;
			// Continuing the six-panel example, the scroll range is 2(h-4), the height of the two
			// hidden panels.
			param.scroll_max			= y - taihi_y;
			m_ScrollBarRange			= y - taihi_y;
			param.swipe_ratio			= -1.0f;
			param.knob_reverse			= false;
			m_ScrollBar = mbGuiScrollBar.create(param);
			cDivideCameraParameter	dcp = new cDivideCameraParameter();
			
			dcp.area   = param.touch_area;
			dcp.layout = eLayout.CENTER;
			m_DivCamera = new cDivideCamera(dcp);
			m_DivCamera.gameObject.name = "DIV Camera Theme";
			m_ScrollBar.gameObject.transform.parent = rootObj.transform;
		}
		
		// Starts the root offset to the right by PANEL_IN_POSX; the coroutine slides it back to 0.
		// Setting the mode below is what makes Update start that coroutine.
		m_XOfs				= ms.PANEL_IN_POSX;
		cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, HALF_VS_WIDTH + m_XOfs,		HALF_VS_HEIGHT, 0f );
		ms.m_Select = eMissionSelectMode.SELECT_MISSION_THEME;
	}


	/// <summary>
	/// Disables the colliders and clears pending panel flags, so a press that turned into a scroll
	/// is not counted as a tap.
	/// </summary>
	private	void ClearCollider2D(GameObject[] objs)
	{
		for(int i = 0; i < objs.Length; i++) {
			BoxCollider2D[]		collidersBC2;
			collidersBC2 = objs[i].GetComponentsInChildren<BoxCollider2D>();
			foreach( BoxCollider2D bc in collidersBC2 ) {
				bc.enabled = false;
			}
			cPanelCollider	pc;
			pc = objs[i].GetComponent<cPanelCollider>();
			if(pc != null) {
				pc.ClearFlag();
			}
		}
	}

	IEnumerator		ExecMissionTheme()
	{
		int		topNum	= 0;
		m_ExecMissionTheme = true;
		m_SelectedMissionTheme	= -1;

		
		// Parks the pointer object off screen so nothing can be hit while the panels slide in.
		cLayout.SetPosition(ms.m_MouseObj.transform, eLayout.CENTER, SCREEN_BIG_NUM, HALF_VS_HEIGHT, 0.0f);

		while(m_XOfs > 0.0f) {
			cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, HALF_VS_WIDTH + m_XOfs,		HALF_VS_HEIGHT, 0f );
			m_XOfs -= Time.deltaTime * ms.PANEL_IN_SPEED;
			yield return 0;
		}
		cCommonBack.Open("Home", true);
		cCommonBack.Show();
		cCommonBack.SetCallback(new cCommonBack.dSelectCB(BackToHome));
		// The slide loop can overshoot below zero, so the offset is forced to exactly 0.
		m_XOfs				= 0.0f;
		cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, HALF_VS_WIDTH + m_XOfs,		HALF_VS_HEIGHT, 0f );
		yield return 0;

		
		if(m_ScrollBar != null) {
			ms.ChangeLayer(m_MissionThemeObj, 1);
			// Lifts the scroll bar to its parent's parent so it no longer moves when the panel
			// root is shifted by the scroll point.
			m_ScrollBar.gameObject.transform.parent = m_ScrollBar.gameObject.transform.parent.parent;
			for( int i = 0; i < m_MissionThemeObj.Length; i++) {
				Renderer[]	renderers;
				renderers = m_MissionThemeObj[i].GetComponentsInChildren<Renderer>();
				foreach( Renderer r in renderers ) {
					r.enabled = true;
				}
			}
		}

		while(ms.m_Select == eMissionSelectMode.SELECT_MISSION_THEME) {
			float	bp1	= (m_ScrollBar == null) ? 0.0f : m_ScrollBar.ScrollPoint;
			
			// Polls roughly every 1/30 s while the button is held; bp1 is the scroll point at the
			// start of the press.
			while(Input.GetMouseButton(0)) {
				for(int j = MOUSE_HISTORY_NUM - 1; j > 0; j--)
					m_LastInput[j]	= m_LastInput[j-1];

				m_LastInput[0] = Input.mousePosition;
				m_LastDown = true;
			 	Vector3 mpos = cLayout.instance.GetMousePosition( eLayout.CENTER );

				float	bp2	= (m_ScrollBar == null) ? 0.0f : m_ScrollBar.ScrollPoint;
				if(Mathf.Abs(bp1 - bp2) > 2.0f) {
					if(!m_ScrollBarSwiped)
						ClearCollider2D(m_MissionThemeObj);
					m_ScrollBarSwiped	= true;
				}

				if(m_ScrollBarSwiped) {
					cLayout.SetPosition(ms.m_MouseObj.transform, eLayout.CENTER, SCREEN_BIG_NUM, HALF_VS_HEIGHT, 0.0f);
				}
				else {
					// When no scroll has happened, the pointer object follows the pointer in
					// layout coordinates so it can hit the panels.
					cLayout.SetPosition(ms.m_MouseObj.transform, eLayout.CENTER, mpos.x, mpos.y, 0.0f);
				}
				
				cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, HALF_VS_WIDTH,		HALF_VS_HEIGHT - bp2, 0 );
				for(float t1 = 1.0f / 30.0f; t1 > 0.0f; t1 -= Time.deltaTime)
					yield return 0;
			}
			if(m_Back) {
				break;
			}
			if(m_LastDown) {
				cLayout.SetPosition(ms.m_MouseObj.transform, eLayout.CENTER, SCREEN_BIG_NUM, HALF_VS_HEIGHT, 0.0f);
				m_ScrollBarSwiped	= false;
				m_LastDown	= false;
			}
			
			if(m_ScrollBar != null) {
			
				// Snaps to a whole panel step. n is the number of hidden panels (at least 1 here).
				// For a range of 200 and n=2, p1=130 rounds to topNum 1 and p2=100. The point
				// halves its distance per tick (115, 107.5, …) until |p2-p1| < 1, since p3-p1 =
				// 0.1(p2-p1).
				while(m_SelectedMissionTheme < 0 && !Input.GetMouseButton(0)) {
					float	p1	= m_ScrollBar.ScrollPoint;
					float	n	= m_MissionThemeObj.Length - 4.0f;
					
					topNum		= (int)Mathf.Round(n * p1 / m_ScrollBarRange);
					float	p2	= topNum * (m_ScrollBarRange / n);
					float	p3	= p1 * 0.9f + p2 * 0.1f;
					if(Mathf.Abs(p3 - p1) < 0.1f) {
						m_ScrollBar.ScrollPoint	= p2;
						cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, HALF_VS_WIDTH,		HALF_VS_HEIGHT - m_ScrollBar.ScrollPoint, 0 );
						break;
					}
					else {
						m_ScrollBar.ScrollPoint	= p1 * 0.5f + p2 * 0.5f;
						cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, HALF_VS_WIDTH,		HALF_VS_HEIGHT - m_ScrollBar.ScrollPoint, 0 );
					}
					for(float t1 = 1.0f / 30.0f; t1 > 0.0f; t1 -= Time.deltaTime)
						yield return 0;
				}
			}
			if(m_SelectedMissionTheme >= 0) {
				break;
			}

			// Only the four panels starting at topNum keep colliders. Without a scroll bar topNum
			// stays 0 and all panels (at most four) remain enabled.
			for(int j = 0; j < m_MissionThemeObj.Length; j++) {
				bool	hit	= (j >= topNum && j < topNum + 4);
				BoxCollider2D[]		collidersBC2;
				collidersBC2 = m_MissionThemeObj[j].GetComponentsInChildren<BoxCollider2D>();
				foreach( BoxCollider2D bc in collidersBC2 ) {
					bc.enabled = hit;
				}
			}
			
			// Idles until the next press or a selection made by OnGUI.
			while(m_SelectedMissionTheme < 0 && !Input.GetMouseButton(0)) {
				yield return 0;
			}
		}
		
		ClearCollider2D(m_MissionThemeObj);
		
		PrepareDestroyPanel();
	
		yield return 0;
		
		// Going back rebuilds the category screen with a null table, so it reuses its stored one.
		if(m_Back) {
			{
				cMissionSelectCategory	msc = gameObject.GetComponent<cMissionSelectCategory>();
				if(msc != null){
					cCommonBack.Close();
					msc.SetupMissionCategory(null, 
											 ms.m_PanelRoot,
											 BASE_POS_X,
											 BASE_POS_Y);
				}
			}
			m_Activated	= false;
			m_Back		= false;
		}
		else {
			cMissionSelectNormal	msn = gameObject.GetComponent<cMissionSelectNormal>();
			if(msn != null){
				cCommonBack.Close();
				// Stores the chosen index statically before the mission list is built from that
				// theme's missions.
				cMissionSelect.m_SelectThemeId = m_SelectedMissionTheme;
				msn.SetupMission(m_mti[m_SelectedMissionTheme].m_Mission, 
								 ms.m_PanelRoot,
								 BASE_POS_X,
								 BASE_POS_Y);
			}
		}
		
		
		 // Fades every material under EndObj from alpha 1 to 0 over 1/PANEL_FADE_SPEED seconds,
		 // then destroys the panels.
		 for(float t = 1.0f; t > 0.0f; t -= Time.deltaTime * ms.PANEL_FADE_SPEED) {
			Renderer[]	renderers;
				renderers = m_EndObj.GetComponentsInChildren<Renderer>();
			foreach( Renderer r in renderers ) {
				foreach( Material m in r.materials ) {
					m.color = new Color(1.0f, 1.0f, 1.0f, t);
				}
			}
			yield return 0;
		}
		DestroyPanel();
			
		yield return 0;
		// Cleared last so Update can start a new run when theme mode is entered again.
		m_ExecMissionTheme = false;
	}


	void Start()
	{
		m_LastInput = new Vector3[MOUSE_HISTORY_NUM];
		for(int i = 0; i < MOUSE_HISTORY_NUM; i++) {
			m_LastInput[i] = Vector3.zero;
		}

		m_Back	= false;
		// Overwritten by SetupMissionTheme with ms.PANEL_IN_POSX before any slide.
		m_XOfs	= 600.0f;
	}
	
	void Awake()
	{
		
	}

	// Update is called once per frame
	void Update()
	{		
		if( cScreen.IsFade() ) {
			return;
		}

		if(cMissionSelect.s_UserTestMessage > 0) {
			return;
		}

		if(ms.m_Select != eMissionSelectMode.SELECT_MISSION_THEME) {
			return;
		}
		// The flag prevents a second coroutine while one is still running.
		if(!m_ExecMissionTheme)		
			StartCoroutine(ExecMissionTheme());
	}


	/// <summary>
	/// A panel counts as tapped when its cPanelCollider reports both Enter and Exit. Panels whose
	/// colliders are all disabled have their flags cleared, and only the first hit in a pass is
	/// taken.
	/// </summary>
	void OnGUI()
	{
		if( cScreen.IsFade() ) {
			return;
		}
		if(cMissionSelect.s_UserTestMessage > 0) {
			return;
		}

		if(ms.m_Select == eMissionSelectMode.SELECT_MISSION_THEME && m_MissionThemeObj != null) {
			for(int i = 0; i < m_MissionThemeObj.Length; i++) {
				GameObject	obj = m_MissionThemeObj[i];
				BoxCollider2D[]		collidersBC2;
				collidersBC2 = m_MissionThemeObj[i].GetComponentsInChildren<BoxCollider2D>();
				bool	active	= false;
				foreach( BoxCollider2D bc in collidersBC2 ) {
					active |= bc.enabled;
				}

				cPanelCollider	pc;
				pc = obj.GetComponentInChildren<cPanelCollider>();
				if(pc == null)
					continue;
			 	if(!active) {
					pc.ClearFlag();
				}
				else if(pc.Enter && pc.Exit) {
					cSe.PlayOneShot(eSeId.DECIDE);
					m_SelectedMissionTheme = pc.id;
					pc.ClearFlag();
					break;
				}
			}
		}
	}


	/// <summary>
	/// Replaces the theme table and the activation flag without building any panels.
	/// </summary>
	public void	SetTable(cMissionThemeInformation[] mti, bool active)
	{
		m_mti		= mti;
		m_Activated = active;
	}

	public bool	Activated {
		get { return m_Activated; }
		set { m_Activated = value; }
	}
}
