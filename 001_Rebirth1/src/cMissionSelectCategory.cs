/*
 * Builds and runs the mission-category page of the mission select screen. SetupMissionCategory
 * makes one sprite panel for each released category under a root object. When there are more than
 * four panels it also adds a scroll bar and a divided camera, and it switches the shared mode to
 * SELECT_MISSION_CATEGORY. While that mode holds, Update starts ExecMissionCategory, which slides
 * the panels in, follows drags, snaps the scroll, and enables hit boxes only for the four visible
 * panels. OnGUI records the id of the tapped panel, which ends the coroutine loop. The coroutine
 * then hands off to theme or mission setup, fades the old panels and destroys them.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.GM;
using Rebirth1.Sys;

public class cMissionSelectCategory : MonoBehaviour {
	const int BN0_PANEL = 0;
	const int BN0_LIMITED_MISSION = 8;
	const float BASE_POS_X = 480;
	const float BASE_POS_Y = 200;

	/// <summary>
	/// Number of panels visible at once; it sets the width of the collider window and the number of
	/// scroll steps in the snap loop.
	/// </summary>
	const float MISSION_PANEL_NUM = 4;
	/// <summary>
	/// Length of m_LastInput; each frame the button is held, the entries shift down by one and the
	/// newest mouse position goes in slot 0.
	/// </summary>
	const int MOUSE_HISTORY_NUM = 2;

	const int MISSION_INFO_NUM = 4;
	const int MISSION_INFO_DISP_NUM = 3;
	const int FADE_DEPTH = -201;
	const int MISSION_START_DEPTH = -230;
	const float BACK_BUTTON_DEPTH = -300;

	const int DECK_NUM = 1;
	const int DECK_MATERIA_NUM = 28;

	public cMissionSelect ms;
	private bool m_Activated = false;

	/// <summary>
	/// Starts far off screen. SetupMissionCategory sets it to PANEL_IN_POSX, and the coroutine
	/// counts it down to 0 to slide the panel root in.
	/// </summary>
	private float m_XOfs = 100000;

	/// <summary>
	/// -1 means nothing is chosen yet. OnGUI writes a collider id here, and ExecMissionCategory
	/// reads it to leave its loop and to index m_mci.
	/// </summary>
	private int m_SelectedMissionCategory = -1;
	public Rebirth1.Sys.cDivideCamera m_DivCamera;

	const float MINUS_WIDTH = 80;
	const float SWIPE_MIN = 0.7f;
	/// <summary>
	/// Allocated in Start; Update starts the coroutine that writes it, and Update only runs after
	/// Start.
	/// </summary>
	private Vector3[] m_LastInput = null;
	private bool m_LastDown;
	private bool m_SwipeTrigger = false;
	private Vector2 m_SwipeDirection;

	private mbGuiScrollBar m_ScrollBar;
	/// <summary>
	/// Total scroll distance in layout units, equal to the bar's scroll_max.
	/// </summary>
	private float m_ScrollBarRange;
	/// <summary>
	/// Set once the scroll has moved more than 2 units during the current press, so that press can
	/// no longer select a panel; cleared on release.
	/// </summary>
	private bool m_ScrollBarSwiped = false;

	private GameObject[] m_MissionCategoryObj = null;
	/// <summary>
	/// Temporary parent that gathers the panels and scroll bar, so the fade can reach all their
	/// renderers through one object.
	/// </summary>
	private GameObject m_EndObj = null;

	/// <summary>
	/// Reparents every panel and the scroll bar under a fresh EndObject child, ready for the fade
	/// and DestroyPanel. m_MissionCategoryObj must not be null here.
	/// </summary>
	private void PrepareDestroyPanel()
	{
		// パネルを削除する
		m_EndObj = new GameObject();
		m_EndObj.name = "EndObject";
		m_EndObj.transform.parent = transform;

		for ( int n = 0; n < m_MissionCategoryObj.Length; n++ ) {
			m_MissionCategoryObj[n].transform.parent = m_EndObj.transform;
		}
		if ( m_ScrollBar != null ) {
			m_ScrollBar.transform.parent = m_EndObj.transform;
		}

		// Recentres the panel root with no scroll offset, undoing the HALF_VS_HEIGHT - scroll
		// position set during dragging.
		cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT, 0.0f );
	}

	/// <summary>
	/// Destroys the panels, the scroll bar and then EndObject. The divided camera is only destroyed
	/// inside the scroll-bar branch, since Setup creates the two together.
	/// </summary>
	private void DestroyPanel()
	{
		for ( int i = 0; i < m_MissionCategoryObj.Length; i++ ) {
			Destroy( m_MissionCategoryObj[i] );
			m_MissionCategoryObj[i] = null;
		}
		m_MissionCategoryObj = null;

		if ( m_ScrollBar != null ) {
			Destroy( m_ScrollBar.gameObject );
			m_ScrollBar = null;

			if ( m_DivCamera != null ) {
				Destroy( m_DivCamera.gameObject );
				m_DivCamera = null;
			}
		}

		if ( m_EndObj != null ) {
			Destroy( m_EndObj );
			m_EndObj = null;
		}
	}

	/// <summary>
	/// ミッションを表示する
	/// </summary>
	public void SetupMissionCategory( cMissionCategoryInformation[] mci, GameObject rootObj, float x, float y )
	{
		m_Activated = true;
		// A null argument keeps the table given earlier through SetTable, so one of the two must
		// supply it.
		if ( mci != null ) {
			m_mci = mci;
		}

		// Same value as MISSION_PANEL_NUM; panels from index 4 onward start hidden.
		int numPerPage = 4;
		// X座標、初期位置
		float scroll_start_y = y;
		float scroll_page_y = y;

		// Shared across iterations. Each matched case overwrites element 2 (9 or 6) before
		// AddCollider copies the array in.
		float[] col_param = { 1, 4, 6, 7 };
		int panelNum = 0;

		// Counts the released entries so the panel array has exactly one slot per released
		// category.
		int objNum = 0;
		for ( int n = 0; n < m_mci.Length; n++ ) {
			if ( m_mci[n].m_Release == true ) {
				objNum++;
			}
		}

		m_MissionCategoryObj = new GameObject[ objNum ];

		for ( int n = 0; n < m_mci.Length; n++ ) {
			if ( m_mci[n].m_Release == false ) {
				continue;
			}
			// Stays false when the category matches no case; that entry is then skipped and
			// panelNum does not advance.
			bool flag = false;

			switch ( m_mci[n].m_Category ) {
			case eMissionCategory.EMERGENCY:
				m_MissionCategoryObj[panelNum] = ms.MakeSprite( ms.m_Tex_msn_bn000, ms.m_Rect_msn_bn000,
				                                               // 画像番号
				                                               new int[] { BN0_PANEL, BN0_LIMITED_MISSION },
				                                               // 座標
				                                               new Vector3[] { new Vector3( 0, 0, 0 ), new Vector3( -4, 4, -1 ) },
				                                               new eOriginIs[] { eOriginIs.LEFT_TOP, eOriginIs.LEFT_TOP },
				                                               // スクリーン座標
				                                               new Vector3( x, y ), eLayout.CENTER, Color.white );
				GameObject emergency = ms.AddText( m_MissionCategoryObj[panelNum], "[c白e黒]緊急ミッション", new Vector3( 0, 0, 0 ), eLayout.CENTER, eOriginIs.RIGHT_BOTTOM, 24 );
				// Puts the label 8 units inside the panel's right and bottom edges, with z -8 so
				// it draws in front of the sprite.
				emergency.transform.localPosition = new Vector3( ms.m_Rect_msn_bn000[BN0_PANEL].width - 8, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 8, -8 );
				flag = true;
				col_param[2] = 9;
				break;
				
			case eMissionCategory.RAID:
				m_MissionCategoryObj[panelNum] = ms.MakeSprite( ms.m_Tex_msn_bn000, ms.m_Rect_msn_bn000,
				                                               // 画像番号
				                                               new int[] { BN0_PANEL, 2, BN0_LIMITED_MISSION },
				                                               // 座標
				                                               new Vector3[] { new Vector3( 0, 0, 0 ), new Vector3( ms.m_Rect_msn_bn000[BN0_PANEL].width - 8, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 8, -1 ), new Vector3( -4, 4, -1 ) },
				                                               new eOriginIs[] { eOriginIs.LEFT_TOP, eOriginIs.RIGHT_BOTTOM, eOriginIs.LEFT_TOP },
				                                               // スクリーン座標
				                                               new Vector3( x, y ), eLayout.CENTER, Color.white );
				flag = true;
				col_param[2] = 9;
				break;

			case eMissionCategory.VERSUS:
				m_MissionCategoryObj[panelNum] = ms.MakeSprite( ms.m_Tex_msn_bn000, ms.m_Rect_msn_bn000,
				                                               // 画像番号
				                                               new int[] { BN0_PANEL },
				                                               // 座標
				                                               new Vector3[] { new Vector3( 0, 0, 0 ) },
				                                               new eOriginIs[] { eOriginIs.LEFT_TOP },
				                                               // スクリーン座標
				                                               new Vector3( x, y ), eLayout.CENTER, Color.white );
				GameObject versus = ms.AddText( m_MissionCategoryObj[panelNum], "[c白e黒]バーサスミッション", new Vector3( 0, 0, 0 ), eLayout.CENTER, eOriginIs.RIGHT_BOTTOM, 24 );
				versus.transform.localPosition = new Vector3( ms.m_Rect_msn_bn000[BN0_PANEL].width - 8, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 8, -8 );
				flag = true;
				col_param[2] = 6;
				break;

			case eMissionCategory.CHALLENGE:
				m_MissionCategoryObj[panelNum] = ms.MakeSprite( ms.m_Tex_msn_bn000, ms.m_Rect_msn_bn000,
				                                               // 画像番号
				                                               new int[] { BN0_PANEL },
				                                               // 座標
				                                               new Vector3[] { new Vector3( 0, 0, 0 ) },
				                                               new eOriginIs[] { eOriginIs.LEFT_TOP },
				                                               // スクリーン座標
				                                               new Vector3( x, y ), eLayout.CENTER, Color.white );
				GameObject challenge = ms.AddText( m_MissionCategoryObj[panelNum], "[c白e黒]チャレンジミッション", new Vector3( 0, 0, 0 ), eLayout.CENTER, eOriginIs.RIGHT_BOTTOM, 24 );
				challenge.transform.localPosition = new Vector3( ms.m_Rect_msn_bn000[BN0_PANEL].width - 8, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 8, -8 );
				flag = true;
				col_param[2] = 6;
				break;

			case eMissionCategory.DAILY:
				m_MissionCategoryObj[panelNum] = ms.MakeSprite( ms.m_Tex_msn_bn000, ms.m_Rect_msn_bn000,
				                                               // 画像番号
				                                               new int[] { BN0_PANEL, 3, 19 + (int)m_mci[n].m_Day },
				                                               // 座標
				                                               new Vector3[] { new Vector3( 0, 0, 0 ), new Vector3( ms.m_Rect_msn_bn000[BN0_PANEL].width - 8, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 8, -1 ), new Vector3( 0, 0, -1 ) },
				                                               new eOriginIs[] { eOriginIs.LEFT_TOP, eOriginIs.RIGHT_BOTTOM, eOriginIs.LEFT_TOP },
				                                               // スクリーン座標
				                                               new Vector3( x, y ), eLayout.CENTER, Color.white );
				flag = true;
				col_param[2] = 6;
				break;

			case eMissionCategory.NORMAL:
				m_MissionCategoryObj[panelNum] = ms.MakeSprite( ms.m_Tex_msn_bn000, ms.m_Rect_msn_bn000,
				                                               // 画像番号
				                                               new int[] { BN0_PANEL, 4 },
				                                               // 座標
				                                               new Vector3[] { new Vector3( 0, 0, 0 ), new Vector3( ms.m_Rect_msn_bn000[BN0_PANEL].width - 8, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 8, -1 ) },
				                                               new eOriginIs[] { eOriginIs.LEFT_TOP, eOriginIs.RIGHT_BOTTOM },
				                                               // スクリーン座標
				                                               new Vector3( x, y ), eLayout.CENTER, Color.white );
				flag = true;
				col_param[2] = 6;
				break;
			}
			if ( flag == false ) {
				continue;
			}

			// Passes both n, the entry's index in m_mci, and panelNum, the display slot.
			ms.AddCollider( m_MissionCategoryObj[panelNum], col_param, n, panelNum );

			m_MissionCategoryObj[panelNum].transform.parent = rootObj.transform;
			m_MissionCategoryObj[panelNum].name = m_mci[n].m_Category.ToString();
			cLayout.SetScale( m_MissionCategoryObj[panelNum].transform );

			// Each panel moves y down by its height minus 4, so neighbours overlap by 4. With
			// height 100, panels sit at y, y+96, y+192 and so on.
			y = y + ms.m_Rect_msn_bn000[BN0_PANEL].height - 4;		// Yを表示分ずらす

			// Records the y below the fourth panel, which is the bottom edge of the first page.
			if ( panelNum == numPerPage - 1 ) {
				scroll_page_y = y;
			}

			// Panels past the first page start with renderers and hit boxes off; the coroutine
			// turns the renderers back on after the slide-in.
			if ( panelNum >= numPerPage ) {
				Renderer[] renderers = m_MissionCategoryObj[panelNum].GetComponentsInChildren<Renderer>();
				foreach ( Renderer rend in renderers ) {
					rend.enabled = false;
				}
				BoxCollider2D[] boxes = m_MissionCategoryObj[panelNum].GetComponentsInChildren<BoxCollider2D>();
				foreach ( BoxCollider2D box in boxes ) {
					box.enabled = false;
				}
			}
			panelNum++;
		}

		// Worked example with six panels of height 100: the content is 576 tall and the page 384,
		// so scroll_max is 192 and knob_length is (384 - 16) * 384 / 576 ≈ 245.
		if ( panelNum > numPerPage ) {
			cScrollBarParameter scrollBar = new cScrollBarParameter();
			
			scrollBar.visual_layout = eLayout.CENTER;
			scrollBar.visual_pos = new Vector3( x + ms.m_Rect_msn_bn000[BN0_PANEL].width + 8, scroll_start_y, -100 );
			
			scrollBar.touch_layout = eLayout.CENTER;
			scrollBar.touch_area = new Rect( x, scroll_start_y, ms.m_Rect_msn_bn000[BN0_PANEL].width, scroll_page_y - scroll_start_y );
			
			scrollBar.visual_length = scroll_page_y - scroll_start_y;
			scrollBar.knob_length = ( ( scroll_page_y - scroll_start_y  ) - (16) ) * ( scroll_page_y - scroll_start_y ) / ( y - scroll_start_y );
			
			scrollBar.default_scroll = 0;
			scrollBar.scroll_min = 0;
			scrollBar.scroll_max = y - scroll_page_y;
			m_ScrollBarRange = y - scroll_page_y;
			
			scrollBar.swipe_ratio = -1;
			scrollBar.knob_reverse = false;
			
			m_ScrollBar = mbGuiScrollBar.create( scrollBar );
			
			cDivideCameraParameter dcp = new cDivideCameraParameter();

			dcp.area = scrollBar.touch_area;
			dcp.layout = eLayout.CENTER;
			
			// The divided camera covers the same rectangle as the scroll touch area.
			m_DivCamera = new cDivideCamera( dcp );
			m_DivCamera.gameObject.name = "DIV Camera Cat";
			// Kept under rootObj so it slides in with the panels; the coroutine later moves it up
			// one level.
			m_ScrollBar.gameObject.transform.parent = rootObj.transform;
		}

		// The panel root starts shifted right by PANEL_IN_POSX; the coroutine slides it back to
		// the centre.
		m_XOfs = ms.PANEL_IN_POSX;
		cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH + m_XOfs, ms.HALF_VS_HEIGHT, 0.0f );

		// Switching the mode is what makes Update start ExecMissionCategory.
		ms.m_Select = eMissionSelectMode.SELECT_MISSION_CATEGORY;
	}

	/// <summary>
	/// Disables every hit box and clears the root's cPanelCollider flags, so a press already in
	/// progress cannot complete as a selection.
	/// </summary>
	void ClearCollider2D( GameObject[] objs )
	{
		for ( int n = 0; n < objs.Length; n++ ) {
			BoxCollider2D[] boxes = objs[n].GetComponentsInChildren<BoxCollider2D>();
			foreach ( BoxCollider2D box in boxes ) {
				box.enabled = false;
			}

			cPanelCollider panel = objs[n].GetComponent<cPanelCollider>();
			if ( panel != null ) {
				panel.ClearFlag();
			}
		}
	}

	IEnumerator ExecMissionCategory()
	{
		int topNum = 0;

		// Set before the first yield so Update does not start a second copy.
		m_ExecMissionCategory = true;

		m_SelectedMissionCategory = -1;

		// SCREEN_BIG_NUM moves the mouse object far off screen, away from every panel.
		cLayout.SetPosition( ms.m_MouseObj.transform, eLayout.CENTER, ms.SCREEN_BIG_NUM, ms.HALF_VS_HEIGHT, 0.0f );

		while ( m_XOfs > 0 ) {
			cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH + m_XOfs, ms.HALF_VS_HEIGHT, 0.0f );
			m_XOfs = m_XOfs - Time.deltaTime * ms.PANEL_IN_SPEED;
			yield return 0;
		}
		cMissionSelectTheme mst = gameObject.GetComponent<cMissionSelectTheme>();
		if ( mst == null ) {
			mst = gameObject.AddComponent<cMissionSelectTheme>();
			mst.ms = ms;
		}

		// The slide loop can overshoot below zero, so the offset is pinned to exactly 0.
		m_XOfs = 0;
		cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH + m_XOfs, ms.HALF_VS_HEIGHT, 0.0f );

		yield return 0;

		// Moves the mode title up one level out of PanelRoot, so later scrolling of the root does
		// not carry it.
		if ( ms.m_ModeTitleObj.transform.parent.name == "PanelRoot" ) {
			ms.m_ModeTitleObj.transform.parent = ms.m_ModeTitleObj.transform.parent.parent;
		}

		if ( m_ScrollBar != null ) {
			ms.ChangeLayer( m_MissionCategoryObj, 1 );
			// Moves the bar out from under the panel root, so scrolling the root does not also
			// move the bar.
			m_ScrollBar.gameObject.transform.parent = m_ScrollBar.gameObject.transform.parent.parent;

			for ( int i = 0; i < m_MissionCategoryObj.Length; i++ ) {
				Renderer[] renderers = m_MissionCategoryObj[i].GetComponentsInChildren<Renderer>();
				foreach ( Renderer rend in renderers ) {
					rend.enabled = true;
				}
			}
		}

		while ( ms.m_Select == eMissionSelectMode.SELECT_MISSION_CATEGORY ) {
			// Scroll value before the press, compared with the live value to detect a drag.
			float lastScroll = ( m_ScrollBar == null ? 0 : m_ScrollBar.ScrollPoint );

			while ( Input.GetMouseButton( 0 ) ) {
				// 履歴を取る
				for ( int n = MOUSE_HISTORY_NUM - 1; n > 0; n-- ) {
					m_LastInput[n] = m_LastInput[n - 1];
				}
				m_LastInput[0] = Input.mousePosition;
				m_LastDown = true;

				Vector3 mp = cLayout.instance.GetMousePosition( eLayout.CENTER );

				float newScroll = ( m_ScrollBar == null ? 0 : m_ScrollBar.ScrollPoint );

				// A scroll change of more than 2 units since the press began counts as a swipe.
				// Colliders are cleared only once per press.
				if ( Mathf.Abs( lastScroll - newScroll ) > 2 && m_ScrollBarSwiped == false ) {
					ClearCollider2D( m_MissionCategoryObj );
					m_ScrollBarSwiped = true;
				}

				// During a swipe the mouse object is parked off screen so no panel registers a
				// touch; otherwise it follows the pointer.
				if ( m_ScrollBarSwiped == true ) {
					cLayout.SetPosition( ms.m_MouseObj.transform, eLayout.CENTER, ms.SCREEN_BIG_NUM, ms.HALF_VS_HEIGHT, 0.0f );
				} else {
					cLayout.SetPosition( ms.m_MouseObj.transform, eLayout.CENTER, mp.x, mp.y, 0.0f );
				}
				cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT - newScroll, 0.0f );

				// 30fps
				float timer = 1 / 30f;
				while ( timer > 0 ) {
					timer -= Time.deltaTime;
					yield return 0;
				}
			}
			// Runs once after a release: parks the mouse object and resets the swipe state.
			if ( m_LastDown == true ) {
				cLayout.SetPosition( ms.m_MouseObj.transform, eLayout.CENTER, ms.SCREEN_BIG_NUM, ms.HALF_VS_HEIGHT, 0.0f );
				m_ScrollBarSwiped = false;
				m_LastDown = false;
			}

			if ( m_ScrollBar != null ) {
				while ( m_SelectedMissionCategory < 0 && Input.GetMouseButton( 0 ) == false ) {
					// 戻りスクロール
					float scrollPos = m_ScrollBar.ScrollPoint;
					// Scroll steps, equal to panels minus 4. With six panels and a range of 192
					// that gives 2 steps of 96.
					float pageNum = m_MissionCategoryObj.Length - MISSION_PANEL_NUM;

					// Index of the top visible panel. Example: scroll 130 gives round(2 * 130 /
					// 192) = 1, so the target is 96. The next value is 0.5 * 130 + 0.5 * 96 = 113,
					// halving the gap each pass. Once the gap is under 1, the 0.9/0.1 blend
					// differs by less than 0.1 and the scroll snaps to 96.
					topNum = ( int )Mathf.Round( pageNum * scrollPos / m_ScrollBarRange );
					float fixScrollPos = topNum * ( m_ScrollBarRange / pageNum );
					float newScrollPos = scrollPos * 0.9f + fixScrollPos * 0.1f;
					if ( Mathf.Abs( newScrollPos - scrollPos ) < 0.1f ) {
						m_ScrollBar.ScrollPoint = fixScrollPos;
						cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT - m_ScrollBar.ScrollPoint, 0.0f );
						break;
					}
					m_ScrollBar.ScrollPoint = scrollPos * 0.5f + fixScrollPos * 0.5f;
					cLayout.SetPosition( ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT - m_ScrollBar.ScrollPoint, 0.0f );
					// 30fps
					float timer = 1 / 30f;
					while ( timer > 0 ) {
						timer -= Time.deltaTime;
						yield return 0;
					}
				}
			}

			// A selection made by OnGUI during the drag or snap ends the loop.
			if ( m_SelectedMissionCategory >= 0 ) {
				break;
			}

			// Enables hit boxes only for panels topNum through topNum+3. Without a scroll bar
			// topNum stays 0.
			for ( int n = 0; n < m_MissionCategoryObj.Length; n++ ) {
				bool hit = ( n >= topNum && n < topNum + MISSION_PANEL_NUM );

				BoxCollider2D[] boxes = m_MissionCategoryObj[n].GetComponentsInChildren<BoxCollider2D>();
				foreach ( BoxCollider2D box in boxes ) {
					box.enabled = hit;
				}
			}

			// Idles until the next press or a selection.
			while ( m_SelectedMissionCategory < 0 && Input.GetMouseButton( 0 ) == false ) {
				yield return 0;
			}
		}

		// The selected index is -1 here when the mode was changed elsewhere, so m_mci is only
		// indexed when it is 0 or more.
		ClearCollider2D( m_MissionCategoryObj );

		// パネルを削除する
		PrepareDestroyPanel();

		yield return 0;

		mst = gameObject.GetComponent<cMissionSelectTheme>();
		if ( mst != null && m_SelectedMissionCategory >= 0 ) {
			// The chosen category is stored on cMissionSelect, and the theme or mission page is
			// built before the old panels fade.
			cMissionSelect.m_SelectCategoryId = m_SelectedMissionCategory;
			if ( m_mci[m_SelectedMissionCategory].m_Theme.Length == 1 && m_mci[m_SelectedMissionCategory].m_Theme[0].m_Name.Length == 0 ) {
				// テーマが１つでテーマ名が空なら直接ミッション選択
				mst.Activated = false;
				
				// The mission page is only built if a cMissionSelectNormal is attached; theme 0 is
				// used as the only theme.
				cMissionSelectNormal msn = gameObject.GetComponent<cMissionSelectNormal>();
				if ( msn != null ) {
					cMissionSelect.m_SelectThemeId = 0;
					msn.SetupMission( m_mci[m_SelectedMissionCategory].m_Theme[0].m_Mission, ms.m_PanelRoot, BASE_POS_X, BASE_POS_Y );
				}
			} else {
				mst.SetupMissionTheme( m_mci[m_SelectedMissionCategory].m_Theme, ms.m_PanelRoot, BASE_POS_X, BASE_POS_Y );
			}
		}

		// Alpha drops from 1 by deltaTime * PANEL_FADE_SPEED each frame, applied to every material
		// under EndObject.
		float fade = 1f;
		while ( fade > 0 ) {
			Renderer[] renderers = m_EndObj.GetComponentsInChildren<Renderer>();
			foreach ( Renderer rend in renderers ) {
				foreach ( Material material in rend.materials ) {
					material.color = new Color( 255f/255f, 255f/255f, 255f/255f, fade );
				}
			}

			fade = fade - Time.deltaTime * ms.PANEL_FADE_SPEED;
			yield return 0;
		}

		// パネルを削除する
		DestroyPanel();
		yield return 0;

		// Once cleared, Update starts a new run if the mode is still SELECT_MISSION_CATEGORY.
		m_ExecMissionCategory = false;
	}

	void Start() {
		m_LastInput = new Vector3[MOUSE_HISTORY_NUM];
		for ( int n = 0; n < MOUSE_HISTORY_NUM; n++ ) {
			m_LastInput[n] = Vector3.zero;
		}
	}
	
	void Awake()
	{
	}

	bool m_ExecMissionCategory = false;
	public bool Activated { get { return m_Activated; } set { m_Activated = value; } }
	
	/// <summary>
	/// Does nothing during a screen fade, while a user test message is shown, or in any other mode.
	/// </summary>
	void Update()
	{
		if ( cScreen.IsFade() == true ) {
			return;
		}

		if ( cMissionSelect.s_UserTestMessage > 0 ) {
			return;
		}

		if ( ms.m_Select != eMissionSelectMode.SELECT_MISSION_CATEGORY ) {
			return;
		}

		if ( m_ExecMissionCategory == false ) {
			StartCoroutine( ExecMissionCategory() );
		}
	}

	/// <summary>
	/// Selection check. A panel whose hit boxes are all disabled has its flags cleared, so stale
	/// touches cannot fire later. The first panel reporting both Enter and Exit sets the selection
	/// and plays the decide sound.
	/// </summary>
	void OnGUI()
	{
		if ( cScreen.IsFade() ) {
			return;
		}

		if ( cMissionSelect.s_UserTestMessage > 0 ) {
			return;
		}

		if ( ms.m_Select != eMissionSelectMode.SELECT_MISSION_CATEGORY ) {
			return;
		}

		if ( m_MissionCategoryObj == null ) {
			return;
		}

		for ( int i = 0; i < m_MissionCategoryObj.Length; i++ ) {
			GameObject panel = m_MissionCategoryObj[i];
			BoxCollider2D[] boxes = m_MissionCategoryObj[i].GetComponentsInChildren<BoxCollider2D>();
			bool enable = false;
			foreach ( BoxCollider2D box in boxes ) {
				enable = enable || box.enabled;
			}
			// パネルをコールチェックして表示切替
			cPanelCollider pc = panel.GetComponentInChildren<cPanelCollider>();
			if ( pc == null ) {
				continue;
			}
			if ( enable == false ) {
				pc.ClearFlag();
				continue;
			}

			if ( pc.Enter == true && pc.Exit == true ) {
				// ここでミッションカテゴリ決定
				cSe.PlayOneShot( eSeId.DECIDE );
				m_SelectedMissionCategory = pc.id;
				pc.ClearFlag();

				break;
			}
		}
	}

	cMissionCategoryInformation[] m_mci;
	/// <summary>
	/// Supplies the category table that SetupMissionCategory falls back to when given null.
	/// </summary>
	public void SetTable( cMissionCategoryInformation[] mci ) { m_mci = mci; }
}
