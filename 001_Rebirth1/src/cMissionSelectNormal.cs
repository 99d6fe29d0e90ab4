/*
 * Shows the released missions as a vertical list of panels that slide in, scroll and snap, then
 * waits for a tap and either hands the chosen mission to the start screen or goes back to the
 * previous list. SetupMission builds the panels, plus a scroll bar and a divided camera when there
 * are more than four. Update then starts the ExecSelectMission coroutine whenever the shared mode
 * is SELECT_MISSION. OnGUI turns a completed panel tap into m_SelectedMission, and the back
 * callback sets m_Back. The coroutine watches both fields to decide how it ends. ResumePanel sets
 * m_Resume so a returning list skips the slide-in.
 */
using UnityEngine;
using System.Collections;
using Rebirth1.Sys;
using Rebirth1.Common;

public class cMissionSelectNormal : MonoBehaviour {
	
	//constオブジェ(UI)
	const int BN0_ST			= 9;
	const int BN0_NEW			= 27;
	const int BN0_CLEAR			= 28;
	/// <summary>
	/// The rect at this index supplies the width and height used for every panel offset, step and
	/// scroll-area size below.
	/// </summary>
	const int BN0_PANEL			= 1;

	const float BASE_POS_X		= 480.0f;
	const float BASE_POS_Y		= 200.0f;

	/// <summary>
	/// Four panels are visible at once. It is a float, so comparisons such as i &lt; m_topNum +
	/// MISSION_PANEL_NUM mix int and float.
	/// </summary>
	const float MISSION_PANEL_NUM	= 4.0f;
	const int MOUSE_HISTORY_NUM	= 2;
	const int MISSION_INFO_NUM	= 4;
	const int MISSION_INFO_DISP_NUM = 3;
	const int FADE_DEPTH		= -201;
	const int MISSION_START_DEPTH= -230;
	const float BACK_BUTTON_DEPTH = -300.0f;

	const int DECK_NUM			= 1;
	const int DECK_MATERIA_NUM	= 28;
	const float MINUS_WIDTH		= 80f;

	const float SWIPE_MIN		= 0.7f;

	public cMissionSelect ms;

	private bool m_Activated = false;
	private bool m_Resume = false;

	public cDivideCamera m_DivCamera = null;
	/// <summary>
	/// Index of the first visible panel, set by the snap step in ExecSelectMission. It decides
	/// which four panels stay clickable or visible.
	/// </summary>
	private int m_topNum = 0;
	private Vector3[] m_LastInput;
	private bool m_LastDown;

	private float m_XOfs = 500.0f;
	/// <summary>
	/// Holds -1 while nothing is chosen. OnGUI writes the chosen panel's id here, and any value of
	/// 0 or more ends the selection loop.
	/// </summary>
	private int m_SelectedMission = -1;
	private bool m_SwipeTrigger;
	private Vector2 m_SwipeDirection;

	private mbGuiScrollBar m_ScrollBar = null;
	private float m_ScrollBarRange;
	private bool m_ScrollBarSwiped = false;

	private bool m_Back;

	private GameObject[] m_MissionObj;

	private GameObject m_EndObj;

	private cMissionInformation[] m_mi;

	private bool m_ExecSelectMission = false;

	/// <summary>
	/// Freezes the list under the start screen. Every collider is disabled, but only the four
	/// panels from m_topNum onward stay rendered.
	/// </summary>
	public void SuspendPanel()
	{		
		if (m_ScrollBar != null) {
			m_ScrollBar.Activation = false;
		}
		for (int i = 0; i < m_MissionObj.Length; i++) {
			bool hit = (i >= m_topNum && i < m_topNum + MISSION_PANEL_NUM);
			GameObject go = m_MissionObj[i];
			Collider2D c2 = go.GetComponentInChildren<Collider2D>();
			c2.enabled = false;
			Renderer[] rs = go.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs) {
				r.enabled = hit;
			}
		}
		if (m_ScrollBar != null) {
			// The layer is switched only when a scroll bar (and so a divided camera) was created.
			// ResumePanel reverses this with layer 1.
			ms.ChangeLayer(m_MissionObj, 0);
		}
	}

	public void ResumePanel()
	{
		if (m_ScrollBar != null) {
			m_ScrollBar.Activation = true;
		}
		for (int i = 0; i < m_MissionObj.Length; i++) {
			GameObject go = m_MissionObj[i];
			Collider2D c2 = go.GetComponentInChildren<Collider2D>();
			c2.enabled = true;
			Renderer[] rs = go.GetComponentsInChildren<Renderer>();
			foreach(Renderer r in rs) {
				r.enabled = true;
			}
		}
		if (m_ScrollBar != null) {
			ms.ChangeLayer(m_MissionObj, 1);
		}
		// Setting the mode back to SELECT_MISSION lets Update restart the coroutine, and m_Resume
		// makes it skip the slide-in.
		ms.m_Select = eMissionSelectMode.SELECT_MISSION;
		m_Resume = true;
	}

	private void PrepareDestroyPanel()
	{
		// Puts all panels and the scroll bar under one new object so the fade loop can fetch every
		// renderer from it. The panel root can then be recentred for the next list while the old
		// one fades.
		m_EndObj = new GameObject();
		m_EndObj.name = "EndObject";
		m_EndObj.transform.parent = this.transform;
		for (int i = 0; i < m_MissionObj.Length; i++) {
			m_MissionObj[i].transform.parent = m_EndObj.transform;
		}
		if (m_ScrollBar != null) {
			m_ScrollBar.transform.parent = m_EndObj.transform;
		}
		cLayout.SetPosition(ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT, 0.0f);
	}
	
	/// <summary>
	/// The divided camera is destroyed only inside the scroll-bar branch, since SetupMission
	/// creates both together.
	/// </summary>
	private void DestroyPanel()
	{
		for (int i = 0; i < m_MissionObj.Length; i++) {
			Destroy(m_MissionObj[i]);
			m_MissionObj[i] = null;
		}
		m_MissionObj = null;
		if (m_ScrollBar != null) {
			Destroy(m_ScrollBar.gameObject);
			m_ScrollBar = null;
			if (m_DivCamera != null) {
				Destroy(m_DivCamera.gameObject);
				m_DivCamera = null;
			}
		}
		if (m_EndObj != null) {
			Destroy (m_EndObj);
			m_EndObj = null;
		}
	}

	/// <summary>
	/// Always returns false. It only flags m_Back, and only while the mode is SELECT_MISSION,
	/// leaving the actual exit to the coroutine.
	/// </summary>
	private bool BackToHome(string scene, bool fade)
	{
		if (ms.m_Select == eMissionSelectMode.SELECT_MISSION) {
			m_Back = true;
			return false;
		}
		return(false);
	}

	public void SetupMission(cMissionInformation[] mi, GameObject rootObj, float x, float y)
	{
		m_Activated = true;

		m_ScrollBar = null;
		m_topNum = 0;

		m_mi = mi;
		
		int disp_num = (int)MISSION_PANEL_NUM;

		float ys = y;
		float ye = y;
		float yf = y;
		
		float[] seq_mst_mf = new float[] { 1, 4, 6, 7 };

		int n = 0;
		int num = 0;
		// The first pass counts released missions so the array is sized exactly. Unreleased
		// entries get no panel, so panel index n can trail mission index i.
		for (int i = 0; i < mi.Length; i++) {
			if(mi[i].m_Release) num++;
		}

		m_MissionObj = new GameObject[num];

		for (int i = 0; i < mi.Length; i++) {
			if (!mi[i].m_Release) continue;
			
			string st = mi[i].m_Stamina.ToString();
			int sn = st.Length;
			// Three fixed parts (panel, clear/new badge, stamina icon) plus one sprite per stamina
			// digit.
			int[] materIds        = new int[3 + sn];
			eOriginIs[] originIs  = new eOriginIs[3 + sn];
			Vector3[] offs        = new Vector3[3 + sn];

			materIds[0] = BN0_PANEL;
			materIds[1] = mi[i].m_Clear ? BN0_CLEAR : BN0_NEW;
			materIds[2] = BN0_ST;		
			offs[0] = new Vector3(                                0.0f,  0.0f,  0.0f);
			offs[1] = new Vector3(                                0.0f,  0.0f, -1.0f);
			offs[2] = new Vector3(ms.m_Rect_msn_bn000[BN0_PANEL].width - 46.0f, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 9.5f, -1.0f);
			originIs[0] = eOriginIs.LEFT_TOP; 
			originIs[1] = eOriginIs.LEFT_TOP; 
			originIs[2] = eOriginIs.RIGHT_BOTTOM; 
			for(int j = 0; j < sn; j++) {
				// Digits are laid out from the rightmost one, each mapped to material 10 plus its
				// value. For example, stamina 25 gives j=0 → '5' → 15 at width-12, then j=1 → '2'
				// → 12 at width-26.
				materIds[3+j] = 10 + (st[sn-1-j] - '0') ;
				offs[3+j] = new Vector3(ms.m_Rect_msn_bn000[BN0_PANEL].width - 12.0f - 14.0f * j, -ms.m_Rect_msn_bn000[BN0_PANEL].height + 9.5f, -1.0f);
				originIs[3+j] = eOriginIs.RIGHT_BOTTOM;
			}

			m_MissionObj[n] = ms.MakeSprite(ms.m_Tex_msn_bn000, ms.m_Rect_msn_bn000,
										materIds, offs, originIs,
										new Vector3(x, y, 0.0f), eLayout.CENTER,
										Color.white,
										false, false);
			m_MissionObj[n].transform.parent = rootObj.transform;
			m_MissionObj[n].name = "Panel_" + i;

			GameObject m_stmf = ms.AddText(m_MissionObj[n], "[c黒]"+mi[i].m_PanelName[0], new Vector3(0.0f, 0.0f, 0.0f), eLayout.CENTER, eOriginIs.CENTER, 20.0f, false);
			m_stmf.transform.localPosition = new Vector3(ms.m_Rect_msn_bn000[BN0_PANEL].width * 0.5f, - ms.m_Rect_msn_bn000[BN0_PANEL].height * 0.5f, -8);
			// Both the mission index i and the panel index n are passed. OnGUI later takes the
			// collider's id as the selected mission and uses it to index m_mi.
			ms.AddCollider(m_MissionObj[n], seq_mst_mf, i, n);
			cLayout.SetScale(m_MissionObj[n].transform);

			// Each panel advances by its height minus 4, so neighbours overlap slightly. yf
			// records the position after the fourth panel, which marks the bottom of the visible
			// window.
			y += ms.m_Rect_msn_bn000[BN0_PANEL].height - 4.0f;
			if(n == disp_num -1 ) yf = y;

			// Panels past the first four start hidden and unclickable. The coroutine re-shows them
			// after the slide-in.
			if (n >= disp_num) {
				Renderer[] renderers = m_MissionObj[n].GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers) r.enabled = false;
				BoxCollider2D[] bcol = m_MissionObj[n].GetComponentsInChildren<BoxCollider2D>();
				foreach(BoxCollider2D bc in bcol) bc.enabled = false; 
			}

			n++;
		}
		
		// A list of exactly four panels gets no scroll bar, so with a bar the snap code always has
		// at least one extra position (ppos ≥ 1).
		if (n > disp_num){
			//GUIスクロールバーの導入。少し、位置調整
			cScrollBarParameter sbparam = new cScrollBarParameter();
			sbparam.visual_layout = eLayout.CENTER;
			sbparam.visual_pos    = new Vector3( x + ms.m_Rect_msn_bn000[BN0_PANEL].width + 8, ys, -100);
			sbparam.touch_layout = eLayout.CENTER;
			sbparam.touch_area    = new Rect(x, ys, ms.m_Rect_msn_bn000[BN0_PANEL].width, yf - ys);
			sbparam.visual_length = yf - ys;
			// The knob is scaled by the visible fraction of the list. With a 400 window over 600
			// of panels, (400-16)*400/600 = 256.
			sbparam.knob_length   = ((yf - ys)-16.0f) * (yf - ys)/(y - ys);
			sbparam.default_scroll= 0.0f;
			sbparam.scroll_min    = 0.0f;
			// The maximum scroll is the height that lies beyond the visible window. It is also
			// kept for converting between scroll points and panel indices.
			sbparam.scroll_max    = y - yf;
			m_ScrollBarRange      = y - yf;
			sbparam.swipe_ratio   = -1.0f;
			sbparam.knob_reverse      = false;

			m_ScrollBar = mbGuiScrollBar.create(sbparam);

			cDivideCameraParameter dvcamparam = new cDivideCameraParameter();
			dvcamparam.area   = sbparam.touch_area;
			dvcamparam.layout = eLayout.CENTER;
			m_DivCamera = new cDivideCamera(dvcamparam);
			m_DivCamera.gameObject.name = "DIV Camera Normal";

			m_ScrollBar.gameObject.transform.parent = rootObj.transform;
		}

		// The list starts offset to the side and slides in by this amount in ExecSelectMission.
		m_XOfs = ms.PANEL_IN_POSX;
		cLayout.SetPosition(ms.m_PanelRoot.transform, eLayout.CENTER, ms.HALF_VS_WIDTH + m_XOfs, ms.HALF_VS_HEIGHT, 0.0f);
		ms.m_Select = eMissionSelectMode.SELECT_MISSION;
	}

	private void ClearCollider2D(GameObject[] objs)
	{
		for (int i = 0; i < objs.Length; i++) {
			BoxCollider2D[] bcol = objs[i].GetComponentsInChildren<BoxCollider2D>();
			foreach(BoxCollider2D bc in bcol) bc.enabled = false; 
			cPanelCollider pc = objs[i].GetComponent<cPanelCollider>();
			if (pc != null) {
				pc.ClearFlag();
			}
		}
	}

	/// <summary>
	/// StartCoroutine runs this up to its first yield, so m_ExecSelectMission is already true when
	/// Update returns. That prevents a second copy from starting.
	/// </summary>
	private IEnumerator ExecSelectMission()
	{
		m_ExecSelectMission = true;
		m_SelectedMission = -1;
		
		//ミッション出現
		if (m_Resume == false) {
			cLayout.SetPosition(ms.m_MouseObj.transform    , eLayout.CENTER, ms.SCREEN_BIG_NUM, ms.HALF_VS_HEIGHT, 0.0f);
			// The offset drops by PANEL_IN_SPEED per second until it reaches 0 or below, and is
			// then clamped to exactly 0. The mouse object is parked off-screen meanwhile so no
			// panel can be hit.
			while (m_XOfs > 0.0f) {
				cLayout.SetPosition(ms.m_PanelRoot.transform   , eLayout.CENTER, ms.HALF_VS_WIDTH + m_XOfs, ms.HALF_VS_HEIGHT, 0.0f);
				m_XOfs -= Time.deltaTime * ms.PANEL_IN_SPEED;
				yield return 0;
			}
		}

		cCommonBack.Open("Home", true);
		cCommonBack.Show();
		cCommonBack.SetCallback(BackToHome);
		
		m_XOfs = 0.0f;
		float sbPos = m_ScrollBar == null ? 0.0f : m_ScrollBar.ScrollPoint;
		cLayout.SetPosition(ms.m_PanelRoot.transform   , eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT - sbPos, 0.0f);

		if (m_Resume) {
			m_Resume = false;
			yield return 0;
		} else {
			if (m_ScrollBar != null) {
				yield return 0;
				ms.ChangeLayer(m_MissionObj, 1);
				// Moves the scroll bar up one level out of the root it was given in SetupMission.
				// This keeps the vertical shifts of the panel root from dragging the bar along.
				m_ScrollBar.gameObject.transform.parent = m_ScrollBar.gameObject.transform.parent.parent;
				for (int i = 0; i < m_MissionObj.Length; i++) {
					Renderer[] renderers = m_MissionObj[i].GetComponentsInChildren<Renderer>();
					foreach(Renderer r in renderers) r.enabled = true;
				}
			}
		}
		while (ms.m_Select == eMissionSelectMode.SELECT_MISSION) {
			float sp1 = m_ScrollBar == null ? 0.0f : m_ScrollBar.ScrollPoint;
			// While the button is held, the loop runs about every 1/30 s. If the scroll point
			// moves more than 2 units from where the press began, the press counts as a swipe:
			// colliders are cleared once and the mouse object is parked off-screen so releasing
			// does not select a panel.
			while (Input.GetMouseButton(0)) {
				for (int i = MOUSE_HISTORY_NUM - 1; i > 0; i--) {
					m_LastInput[i] = m_LastInput[i-1];
				}
				m_LastInput[0] = Input.mousePosition;
				m_LastDown = true;

				Vector3 mpos = cLayout.instance.GetMousePosition(eLayout.CENTER);
				float sp2 = m_ScrollBar == null ? 0.0f : m_ScrollBar.ScrollPoint;
				if (Mathf.Abs(sp1 - sp2) > 2.0f) {
					if (m_ScrollBarSwiped == false) {
						ClearCollider2D(m_MissionObj);
					}
					m_ScrollBarSwiped = true;
				}
				if (m_ScrollBarSwiped) {
					cLayout.SetPosition(ms.m_MouseObj.transform, eLayout.CENTER, ms.SCREEN_BIG_NUM, ms.HALF_VS_HEIGHT, 0.0f);
				} else {
					cLayout.SetPosition(ms.m_MouseObj.transform, eLayout.CENTER, mpos.x, mpos.y, 0.0f);
				}
				cLayout.SetPosition(ms.m_PanelRoot.transform   , eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT - sp2, 0.0f);

				float t = 1.0f / 30.0f;
				while (t > 0.0f) {
					t -= Time.deltaTime;
					yield return 0;
				}
			}

			if (m_Back) break;

			if (m_LastDown) {
				cLayout.SetPosition(ms.m_MouseObj.transform, eLayout.CENTER, ms.SCREEN_BIG_NUM, ms.HALF_VS_HEIGHT, 0.0f);
				m_ScrollBarSwiped = false;
				m_LastDown = false;
			}

			//スクロールバーを指定のミッションのバーに移動
			if (m_ScrollBar != null) {
				// Snaps to the nearest whole panel after release. With a panel step of 100, range
				// 200 and 6 panels (ppos 2), spos 130 gives m_topNum 1 and target 100. Each tick
				// moves halfway, to 115. It finishes once a 0.9/0.1 blend would move less than
				// 0.1, that is within 1 unit of the target.
				while (m_SelectedMission < 0 && Input.GetMouseButton(0) == false) {
					
					float spos = m_ScrollBar.ScrollPoint;
					float ppos = m_MissionObj.Length - MISSION_PANEL_NUM;
					m_topNum = (int)Mathf.Round(ppos * spos / m_ScrollBarRange);
					float target = m_topNum * (m_ScrollBarRange / ppos);

					float next = spos * 0.9f + target * 0.1f;
					if (Mathf.Abs(next - spos) < 0.1f) {
						m_ScrollBar.ScrollPoint = target;
						cLayout.SetPosition(ms.m_PanelRoot.transform   , eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT - m_ScrollBar.ScrollPoint, 0.0f);
						break;
					} else {
						m_ScrollBar.ScrollPoint = spos * 0.5f + target * 0.5f;
						cLayout.SetPosition(ms.m_PanelRoot.transform   , eLayout.CENTER, ms.HALF_VS_WIDTH, ms.HALF_VS_HEIGHT - m_ScrollBar.ScrollPoint, 0.0f);
					}
					float t = 1.0f / 30.0f;
					while (t > 0.0f) {
						t -= Time.deltaTime;
						yield return 0;
					}
				}
			}

			if (m_SelectedMission >= 0) break;

			//現在表示されているミッションのみclickできる
			for (int i = 0; i < m_MissionObj.Length; i++) {
				bool hit = (i >= m_topNum && i < m_topNum + MISSION_PANEL_NUM);
				BoxCollider2D[] bcol = m_MissionObj[i].GetComponentsInChildren<BoxCollider2D>();
				foreach(BoxCollider2D bc in bcol) bc.enabled = hit; 
			}

			//タップを待つ。
			while (m_SelectedMission < 0 && Input.GetMouseButton(0) == false) {
				yield return 0;
			}
		} 
		//ミッション選択処理終わり
		ClearCollider2D(m_MissionObj);
		yield return 0;

		//リストの表示でBACK
		if (m_Back) {
			//リストを消去
			PrepareDestroyPanel();
			// The back path returns to the theme list if that component is active, otherwise to
			// the category list. Both are rebuilt under the same panel root while the old panels
			// fade under m_EndObj.
			cMissionSelectTheme mst = gameObject.GetComponent<cMissionSelectTheme>();
			if (mst != null) {
				cCommonBack.Close();
				Logger.info("BACK from normal " + mst.Activated);
				if (mst.Activated) {
					mst.SetupMissionTheme(null, ms.m_PanelRoot, BASE_POS_X, BASE_POS_Y);
				} else {
					cMissionSelectCategory msc = gameObject.GetComponent<cMissionSelectCategory>();
					if (msc != null) {
						msc.SetupMissionCategory(null, ms.m_PanelRoot, BASE_POS_X, BASE_POS_Y);
					}
				}
			}
			else {
				Logger.info("Theme not found");
			}
			m_Back = false;

			//消去待ち
			float t = 1.0f;
			// Alpha falls from 1 by PANEL_FADE_SPEED per second on every material of the detached
			// list before the objects are destroyed.
			while (t > 0.0f) {
				Renderer[] renderers = m_EndObj.GetComponentsInChildren<Renderer>();
				foreach(Renderer r in renderers) {
					foreach(Material mat in r.materials) {
						mat.color = new Color(1.0f, 1.0f, 1.0f, t);
					}
				}
				t -= Time.deltaTime * ms.PANEL_FADE_SPEED;
				yield return 0;
			}
			//リストのオブジェクトを消す
			DestroyPanel();
			yield return 0;
		} else {
			cCommonBack.Close();
			cMissionSelectStart mss = gameObject.GetComponent<cMissionSelectStart>();
			if (mss != null) {
				// The panels are suspended rather than destroyed, so ResumePanel can bring the
				// same list back after the start screen.
				SuspendPanel();
				cMissionSelect.m_SelectId = m_SelectedMission;
				// m_SelectedMission comes from the collider id, so it indexes the full m_mi array,
				// unreleased entries included.
				mss.SetupMissionStart(ref m_mi[m_SelectedMission]);
			}
			yield return 0;
		}
		
		m_ExecSelectMission = false;
	}

	// Use this for initialization
	void Start () {
		m_LastInput = new Vector3[MOUSE_HISTORY_NUM];
		for (int i = 0; i < MOUSE_HISTORY_NUM; i++) {
			m_LastInput[i] = Vector3.zero;
		}
		m_Back = false;
		m_XOfs = 600.0f;

		m_topNum = 0;
	}

	void Awake()
	{
	}

	// Update is called once per frame
	void Update () {
		
		// Input is ignored during a screen fade, while the test message counter is positive, and
		// outside mission-select mode.
		if (cScreen.IsFade()) {
			return;
		}

		if (cMissionSelect.s_UserTestMessage > 0) {
			return;
		}

		//ミッション選択処理
		if (ms.m_Select != eMissionSelectMode.SELECT_MISSION) {
			return;
		}

		if (!m_ExecSelectMission) {
			StartCoroutine(ExecSelectMission());
		}
	}

	void OnGUI()
	{
		if (cScreen.IsFade()) {
			return;
		}

		if (cMissionSelect.s_UserTestMessage > 0) {
			return;
		}

		// A panel is taken as tapped once its cPanelCollider reports both Enter and Exit. Panels
		// whose colliders are all disabled have their flags cleared so old touches cannot fire
		// later. The loop stops at the first hit.
		if(ms.m_Select == eMissionSelectMode.SELECT_MISSION && m_MissionObj != null) {
			for(int i = 0; i < m_MissionObj.Length; i++) {
				GameObject go = m_MissionObj[i];
				
				BoxCollider2D[] bcol = m_MissionObj[i].GetComponentsInChildren<BoxCollider2D>();
				bool hit = false;
				foreach(BoxCollider2D bc in bcol) hit = hit || bc.enabled; 
				
				cPanelCollider pc = go.GetComponentInChildren<cPanelCollider>(); 
				if (pc == null) {
					continue;
				}
				if (!hit) {
					pc.ClearFlag();
					continue;
				}
				if(pc.Enter && pc.Exit) {
					cSe.PlayOneShot(eSeId.DECIDE);
					Logger.info("SELECTED " + pc.id + " " + pc.id2);
					m_SelectedMission = pc.id;
					pc.ClearFlag();
					break;
				}
			}
		}
	}

	/// <summary>
	/// Requires SetupMission to have run first, since it reads m_mi. Each entry is rebuilt through
	/// the copy constructor into the static table.
	/// </summary>
	public void SetupMissionTable()
	{
		cMissionSelect.m_MissionTable = new cMissionInformation[m_mi.Length];
		for(int i = 0; i < m_mi.Length; i++) {
			cMissionSelect.m_MissionTable[i] = new cMissionInformation(m_mi[i]);
		}
	}

	public bool Activated
	{
		get { return(m_Activated); }
		set { m_Activated = value; }
	}
}
