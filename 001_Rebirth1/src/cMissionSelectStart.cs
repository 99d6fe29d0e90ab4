/*
 * Builds and runs the screen shown once a mission has been picked. SetupMissionStart copies the
 * mission data, and MissionSelected builds the title, the optional boss status, the mission order
 * window and the start button under ms.m_StartRoot. The ExecStartMission coroutine then fades
 * those panels in and tracks drag input until the back callback sets m_Back, after which
 * MissionBack destroys the panels and hands control back to cMissionSelectNormal. Meanwhile OnGUI
 * watches the start button's collider, switches ms.m_Select to EXEC_MISSION, and runs ExecMission
 * to load the mission and change scene. The mode stored in the shared cMissionSelect (ms) decides
 * which of these input paths is live.
 */
using UnityEngine;
using System.Collections;
using System.Text;
using Rebirth1.Sys;
using Rebirth1.Skit;
using Rebirth1.Duel;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Common;
using Rebirth1;

public class cMissionSelectStart : MonoBehaviour
{
	private const	float		BASE_POS_X = 480.0f;
	private const	float		BASE_POS_Y = 200.0f;

	private const	float		MISSION_PANEL_NUM = 4;

	private const	float		HALF_VS_WIDTH = 426.5f;
	private const	float		HALF_VS_HEIGHT = 320.0f;
	
	private const	int			MOUSE_HISTORY_NUM = 3;
	private const	int			MISSION_INFO_NUM = 4;
	private const	int			MISSION_INFO_DISP_NUM = 3;
	private const	int			FADE_DEPTH = -201;
	private const	int			MISSION_START_DEPTH = -230;

	private const	float	BACK_BUTTON_DEPTH = -300.0f;

	public	cMissionSelect		ms = null;
	private bool				m_Activated = false;		// アクティベート状態
	private	int					DECK_NUM = 3;		// マテリアを搭載できる数
	private	const	int			DECK_MATERIA_NUM = 28;

	private	const float			MINUS_WIDTH = 80.0f;

	private	float				m_XOfs = 500.0f;
	public	int[]				m_ATK = null;
	public	int[]				m_HP = null;
	public	int[]				m_COST = null;
	public	int[][]				m_MateriaIcon = null;

	private cMissionInformation	m_MissionInfo = null;

	private	GameObject		m_StartPanel1 = null;		// ミッション情報
	private	GameObject		m_StartPanel2 = null;		// BOSS情報
	private	GameObject		m_StartPanel3A = null;		// デッキ表示
	private	GameObject		m_StartPanel3B = null;		// デッキ表示
	private	GameObject[]	m_StartPanel3C	= null;		// デッキ表示
	private	GameObject		m_StartPanel4 = null;		// ミッション開始
	private GameObject[]	m_StartPanel3Root = null;

	private GameObject m_missionOrder = null;

	private	float	m_DeckXOfs = 0.0f;
	private	float	m_DeckXAdd = 0.0f;
	private	int		m_DeckIdx = 0;

	private	const	float SWIPE_MIN = 0.7f;
	/// <summary>
	/// Mouse history with index 0 newest; a z of 1 marks an empty slot, since Input.mousePosition
	/// always has z 0.
	/// </summary>
	private	Vector3[]	m_LastInput = null;
	private	bool		m_LastDown = false;

	/// <summary>
	/// -1 while ExecStartMission is not running, 0 during its fade-in, 1 in its input loop, 2 while
	/// leaving.
	/// </summary>
	private	int			m_StartMissionPhase = -1;
	private	bool		m_SwipeTrigger = false;
	private	Vector2		m_SwipeDirection = new Vector2();

	Rebirth1.Sys.mbGuiScrollBar				m_ScrollBar	= null;
	float									m_ScrollBarRange = 0.0f;
	bool									m_ScrollBarSwiped = false;

	private bool			m_Back = false;					// ミッション選択へ戻る
	private bool			m_ExecStartMission = false;

	/// <summary>
	/// Back-button callback registered in ExecStartMission; in START_MISSION it only raises m_Back,
	/// which ends that coroutine's input loop and leads to MissionBack. It returns false on every
	/// path.
	/// </summary>
	private bool BackToHome (string scene, bool fade)
	{
		if (this.ms.m_Select == eMissionSelectMode.START_MISSION)
		{
			m_Back = true;
			return false;
		}
		return false;
	}

	void Start()
	{
		// 入力情報をリセット
		m_LastInput = new Vector3[MOUSE_HISTORY_NUM];
		for (int i = 0; i < MOUSE_HISTORY_NUM; i++)
		{
			// z = 1 marks every slot empty, so a release with no recorded drag cannot pass the
			// swipe test.
			m_LastInput[i] = new Vector3(0,0,1);
		}

		m_Back = false;
		m_XOfs = 600.0f;
		m_DeckXOfs = 0.0f;
		m_DeckXAdd = 0.0f;
		// Two slots for deck panels; MissionBack destroys each root and clears both references.
		m_StartPanel3C = new GameObject[2];
		m_StartPanel3Root = new GameObject[2];
		for (int i = 0; i < 2; i++)
		{
			m_StartPanel3C[i] = null;
			m_StartPanel3Root[i] = null;
		}
	}

	void Awake()
	{
	}

	/// <summary>
	/// Reads m_MissionInfo, so SetupMissionStart must have filled it first. The title sprite sits
	/// at pos offset by m_PANEL1_0, and the title image and panel name become its children.
	/// </summary>
	private void MakeMissionPanel(GameObject rootObj, Vector3 pos)
	{
		Vector3	v;
		v = new Vector3(pos.x + this.ms.m_PANEL1_0.x, pos.y + this.ms.m_PANEL1_0.y, pos.z);

		this.m_StartPanel1 = this.ms.MakeSprite(this.ms.m_Tex_msn_title001, this.ms.m_Rect_msn_title001,
			new int[] {0},
			new Vector3[] { new Vector3(0,0,0) },
			new eOriginIs[] {eOriginIs.LEFT_TOP},
			new Vector3(v.x, v.y, v.z), eLayout.CENTER);
		this.m_StartPanel1.name = "MissionPanel";
		this.m_StartPanel1.transform.parent = rootObj.transform;


		GameObject	ob;
		ob = this.ms.MakeSprite(this.ms.m_Tex_msn_title_t001, this.ms.m_Rect_msn_title_t001,
			new int[] {0},
			new Vector3[] { new Vector3(0,0,0) },
			new eOriginIs[] {eOriginIs.LEFT_TOP},
			new Vector3(0,0,0), eLayout.CENTER);
		ob.name = "Mission Title";
		ob.transform.parent = this.m_StartPanel1.transform;
		ob.transform.localPosition = new Vector3(this.ms.m_PANEL1_X1, -this.ms.m_PANEL1_Y1, -8.0f);

		ob = this.ms.AddText(this.m_StartPanel1, this.m_MissionInfo.m_PanelName[0], new Vector3(0,0,0), eLayout.CENTER,
			eOriginIs.RIGHT_BOTTOM, this.ms.m_PANEL1_FONT3);
		// The name is anchored to the panel's right-bottom corner, inset by PANEL1_X3/Y3; y is
		// negated because local y grows downward here.
		ob.transform.localPosition = new Vector3(this.ms.m_Rect_msn_title001[0].width - this.ms.m_PANEL1_X3, -this.ms.m_Rect_msn_title001[0].height + this.ms.m_PANEL1_Y3, v.z - 8.0f);
		cLayout.SetScale(this.m_StartPanel1.transform);
	}

	/// <summary>
	/// Builds the boss status as one multi-piece sprite from the boss_st atlas: num holds atlas
	/// indexes, pos2 offsets, origin anchors and rect sizes, all filled in parallel by idx.
	/// </summary>
	private void MakeBossPanel(GameObject rootObj, Vector3 pos)
	{
		Vector3	v;
		v = new Vector3(pos.x + this.ms.m_PANEL2_0.x, pos.y + this.ms.m_PANEL2_0.y, pos.z);

		Texture2D	tex = this.ms.m_Tex_boss_st;
		Rect[] rcs = this.ms.m_Rect_boss_st;
		string lv = m_MissionInfo.m_BossLevel.ToString();
		string hp = m_MissionInfo.m_BossHP.ToString();
		float hpRate = (float)m_MissionInfo.m_BossHP / m_MissionInfo.m_BossMaxHP;
		// Piece count: four fixed pieces plus gauge outline, gauge body and "HP" label make 7,
		// then one per HP digit, a label plus digits for a positive level, and one per nonzero
		// weak point. Example: HP 1500, level 12 and two weak points give 7+4+1+2+2 = 16.
		int cnt = 7 + hp.Length;
		if (m_MissionInfo.m_BossLevel > 0)
		{
			cnt += 1 + lv.Length;
		}
		// All six entries are counted, matching the two rows of three placed below.
		for (int i = 0; i < 6; ++i)
		{
			if (m_MissionInfo.m_WeakPoints[i] > 0)
			{
				++cnt;
			}
		}

		int[] num = new int[cnt];
		Vector3[] pos2 = new Vector3[cnt];
		eOriginIs[] origin = new eOriginIs[cnt];
		Vector2[] rect = new Vector2[cnt];
		num[0] = 0;
		num[1] = 35;
		num[2] = 23;
		num[3] = 24;
		pos2[0] = new Vector3(0, 0, 0);
		pos2[1] = new Vector3(-90, 18, 0);
		pos2[2] = new Vector3(this.ms.m_PANEL2_5L.x, -this.ms.m_PANEL2_5L.y, -8.0f);
		pos2[3] = new Vector3(this.ms.m_PANEL2_6L.x, -this.ms.m_PANEL2_6L.y, -8.0f);
		origin[0] = eOriginIs.LEFT_TOP;
		origin[1] = eOriginIs.LEFT_TOP;
		origin[2] = eOriginIs.LEFT_TOP;
		origin[3] = eOriginIs.LEFT_TOP;
		int idx = 4;
		if (m_MissionInfo.m_BossLevel > 0)
		{
			num[idx] = 1;
			pos2[idx] = new Vector3(this.ms.m_Rect_boss_st[0].width - this.ms.m_PANEL2_2.x, -this.ms.m_PANEL2_2.y, -8.0f);
			origin[idx] = eOriginIs.RIGHT_TOP;
			++idx;

			for (int i = 0, len = lv.Length; i < len; ++i)
			{
				// Digits are read from the last character, so i = 0 is the ones digit, placed at
				// width-16 and 15 units further left per digit. Example: "12" puts atlas index 4
				// at width-16 and index 3 at width-31.
				num[idx] = 2 + (lv[len - 1 - i] - '0');
				pos2[idx] = new Vector3(this.ms.m_Rect_boss_st[0].width - 16 - 15 * i, -this.ms.m_PANEL2_2.y, -8.0f);
				origin[idx] = eOriginIs.RIGHT_TOP;
				++idx;
			}
		}
		// The first three weak points form a row using the PANEL2_5 offsets and the next three use
		// PANEL2_6. A value v selects atlas index v+24, and zero entries are skipped without using
		// a slot.
		for (int i = 0; i < 3; ++i)
		{
			int point = m_MissionInfo.m_WeakPoints[i];
			if (point == 0)
			{
				continue;
			}

			num[idx] = point + 24;
			pos2[idx] = new Vector3(i * this.ms.m_PANEL2_5W + this.ms.m_PANEL2_5X + this.ms.m_PANEL2_5L.x, this.ms.m_PANEL2_5Y - this.ms.m_PANEL2_5L.y, -8.0f);
			origin[idx] = eOriginIs.LEFT_TOP;
			++idx;
		}
		for (int i = 0; i < 3; ++i)
		{
			int point = m_MissionInfo.m_WeakPoints[i + 3];
			if (point == 0)
			{
				continue;
			}

			num[idx] = point + 24;
			pos2[idx] = new Vector3(i * this.ms.m_PANEL2_5W + this.ms.m_PANEL2_6X + this.ms.m_PANEL2_6L.x, this.ms.m_PANEL2_6Y - this.ms.m_PANEL2_6L.y, -8.0f);
			origin[idx] = eOriginIs.LEFT_TOP;
			++idx;
		}
		// リッチゲージ配置
		int num_hp_gage_index = idx + 1;

		// ゲージアウトライン
		num[idx] = 36;
		pos2[idx] = new Vector3(this.ms.m_PANEL2_4C.x, -this.ms.m_Rect_boss_st[0].height + this.ms.m_PANEL2_4C.y, -1.0f);
		origin[idx] = eOriginIs.LEFT_BOTTOM;
		++idx;

		// ゲージ本体
		num[idx] = 37;
		pos2[idx] = new Vector3(this.ms.m_PANEL2_4C.x+1, -this.ms.m_Rect_boss_st[0].height + this.ms.m_PANEL2_4C.y, -4.0f);
		origin[idx] = eOriginIs.LEFT_BOTTOM;
		// The body starts 1 unit right of the outline and is 2 units narrower than it, scaled by
		// hpRate. Example: HP 750 of 1500 gives rate 0.5, so half of (outline width - 2).
		rect[idx] = new Vector2((this.ms.m_Rect_boss_st[36].width-2)*hpRate, this.ms.m_Rect_boss_st[num[idx]].height);
		++idx;
		
		// ゲージ本体「HP」
		num[idx] = 12;
		pos2[idx] = new Vector3(this.ms.m_PANEL2_4A.x, -this.ms.m_Rect_boss_st[0].height + this.ms.m_PANEL2_4A.y, -16.0f);
		origin[idx] = eOriginIs.LEFT_BOTTOM;
		++idx;
		
		// ゲージ本体数字
		for (int i = 0, len = hp.Length; i < len; ++i)
		{
			// HP digits map to atlas index 13+digit, right-aligned from width-12 at 14 units per
			// digit.
			num[idx] = 13 + (hp[len - 1 - i] - '0');
			pos2[idx] = new Vector3(this.ms.m_Rect_boss_st[0].width - 12 - 14 * i, -this.ms.m_Rect_boss_st[0].height + this.ms.m_PANEL2_4B.y, -16.0f);
			origin[idx] = eOriginIs.RIGHT_BOTTOM;
			++idx;
		}

		// 残りサイズをつめる
		for (int i = 0; i < num.Length; ++i)
		{
			// リッチゲージ
			if (i == num_hp_gage_index)
			{
				continue;
			}
			rect[i] = new Vector2(this.ms.m_Rect_boss_st[num[i]].width, this.ms.m_Rect_boss_st[num[i]].height);
		}

		this.m_StartPanel2 = this.ms.MakeSprite(tex, rcs, num,
			pos2, rect, origin, new Vector3(v.x, v.y, v.z), eLayout.CENTER);
		m_StartPanel2.name = "BossStatus";
		m_StartPanel2.transform.parent = rootObj.transform;



		// アイコン
		GameObject	ob;
		ob = this.ms.MakeSprite(this.ms.m_Tex_enemy_ic01, this.ms.m_Rect_enemy_ic01,
			new int[] {0},
			new Vector3[] { new Vector3(0,0,0) },
			new eOriginIs[] {eOriginIs.RIGHT_TOP},
			new Vector3(0,0,0), eLayout.CENTER);
		ob.name = "Face Icon";
		ob.transform.parent = this.m_StartPanel2.transform;
		ob.transform.localPosition = new Vector3(7, 5, 0);

		// ボス名
		ob = this.ms.AddText(this.m_StartPanel2, "[白]" + m_MissionInfo.m_BossName, new Vector3(v.x + this.ms.m_PANEL2_3.x, v.y + this.ms.m_PANEL2_3.y, v.z), eLayout.CENTER,
			eOriginIs.CENTER_TOP, this.ms.m_PANEL2_FONT3);
		ob.name = "Boss Name";
		ob.transform.localPosition = new Vector3(this.ms.m_Rect_boss_st[0].width * 0.5f + this.ms.m_PANEL2_3.x, -this.ms.m_PANEL2_3.y, -20.0f);
		cLayout.SetScale(this.m_StartPanel2.transform);
	}

	/// <summary>
	/// Two pieces from the msn_mate atlas: piece 0 anchored right-top at its own size, and piece 1
	/// anchored left-top with its width taken from m_REVOLVER_R.
	/// </summary>
	private void MakeMatariaRevolver(GameObject rootObj, Vector3 pos)
	{
		this.m_StartPanel3A = this.ms.MakeSprite(this.ms.m_Tex_msn_mate, this.ms.m_Rect_msn_mate,
			new int[] {0, 1},
			new Vector3[] { new Vector3(0,0,0), new Vector3(0,0,0) },
			new Vector2[] { new Vector2(this.ms.m_Rect_msn_mate[0].width, this.ms.m_Rect_msn_mate[0].height), new Vector2(
				  this.ms.m_REVOLVER_R.width, this.ms.m_Rect_msn_mate[1].height) },
			new eOriginIs[] {eOriginIs.RIGHT_TOP, eOriginIs.LEFT_TOP},
			new Vector3(pos.x + this.ms.m_REVOLVER_R.x, pos.y + this.ms.m_REVOLVER_R.y, pos.z), eLayout.CENTER, Color.white, true, false);
		this.m_StartPanel3A.name = "MATERIA REVOLVER";
		this.m_StartPanel3A.transform.parent = rootObj.transform;
	}

	/// <summary>
	/// Two arrow pieces (atlas 19 and 20) anchored right-middle and left-middle at the
	/// ARROW_L/ARROW_R offsets.
	/// </summary>
	private void MakeDeckStatusBase(GameObject rootObj, int deckIdx, Vector3 pos)
	{
		this.m_StartPanel3B = this.ms.MakeSprite(this.ms.m_Tex_deck, this.ms.m_Rect_deck,
			new int[] {19, 20},
			new Vector3[] { new Vector3(this.ms.m_PANEL3_ARROW_L.x, this.ms.m_PANEL3_ARROW_L.y, 0), new Vector3(this.ms.m_PANEL3_ARROW_R.x, this.ms.m_PANEL3_ARROW_R.y, 0) },
			new eOriginIs[] {eOriginIs.RIGHT_MIDDLE, eOriginIs.LEFT_MIDDLE},
			new Vector3(pos.x + this.ms.m_PANEL3_R2.x, pos.y + this.ms.m_PANEL3_R2.y, pos.z), eLayout.CENTER, Color.white, true, false);
		this.m_StartPanel3B.name = "Deck Status Base";
		this.m_StartPanel3B.transform.parent = rootObj.transform;
	}

	private void MakeMissionStart(GameObject rootObj, Vector3 pos)
	{
		this.m_StartPanel4 = this.ms.MakeSprite(this.ms.m_Tex_msn_mate, this.ms.m_Rect_msn_mate,
			new int[] {2},
			new Vector3[] { new Vector3(0,0,0) },
			new eOriginIs[] {eOriginIs.CENTER},
			new Vector3(pos.x + this.ms.m_PANEL4.x, pos.y + this.ms.m_PANEL4.y, pos.z), eLayout.CENTER, Color.white, false, true);
		this.m_StartPanel4.name = "MissionStart";
		this.m_StartPanel4.transform.parent = rootObj.transform;
		// OnGUI reads the cPanelCollider under this object to detect the start press.
		this.ms.AddCollider(this.m_StartPanel4, new float[]{0,0,0,0}, -1, -1);
		cMissionPlane mp = m_StartPanel4.GetComponent<cMissionPlane > ();
		if (mp != null)
		{
			mp.SetId (2, 3);	// 1〜3の範囲で操作する
		}
		cLayout.SetScale(this.m_StartPanel4.transform);		// オブジェクトのスケール
	}

	/// <summary>
	/// Undoes MissionSelected: each built panel is destroyed and its reference nulled,
	/// cMissionSelectNormal panels are resumed, the mouse object is parked at SCREEN_BIG_NUM, and
	/// the common menu disabled in MissionSelected is re-enabled.
	/// </summary>
	private void MissionBack ()
	{
		this.ms.m_FadeColor2 = ms.FADE_OUT2;
		if (this.m_StartPanel1 != null)
		{
			Destroy(this.m_StartPanel1);
			this.m_StartPanel1 = null;
		}
		if (this.m_StartPanel2 != null)
		{
			Destroy(this.m_StartPanel2);
			this.m_StartPanel2 = null;
		}
		if (this.m_StartPanel3A != null)
		{
			Destroy(this.m_StartPanel3A);
			this.m_StartPanel3A = null;
		}
		if (this.m_StartPanel3B != null)
		{
			Destroy(this.m_StartPanel3B);
			this.m_StartPanel3B = null;
		}
		for (int i = 0; i < 2; i++)
		{
			if (this.m_StartPanel3Root[i] != null)
			{
				// Destroying the root also takes its child deck panel, so only the reference to
				// that child is cleared.
				Destroy(this.m_StartPanel3Root[i]);
				this.m_StartPanel3Root[i] = null;
				this.m_StartPanel3C[i] = null;
			}
		}
		if (this.m_StartPanel4 != null)
		{
			Destroy(this.m_StartPanel4);
			this.m_StartPanel4 = null;
		}

		if (this.m_missionOrder != null) {
			GameObject.Destroy (this.m_missionOrder);
			this.m_missionOrder = null;
		}
		
		var msn = this.gameObject.GetComponent<cMissionSelectNormal>();
		if(msn!=null) msn.ResumePanel();

		cLayout.SetPosition(this.ms.m_MouseObj.transform, eLayout.CENTER, this.ms.SCREEN_BIG_NUM, HALF_VS_HEIGHT, 0.0f);
		m_LastDown = false;

		cCommonMenu.Enable ();
		cCommonBack.Close ();
		cSe.PlayOneShot( eSeId.CANCEL );
	}

	/// <summary>
	/// The order matters: fade out and wait, remove the common UI, wait one frame, create mission
	/// data, wait for the asset bundle, then start battle params and wait until the mission reports
	/// ready before reading stage data.
	/// </summary>
	private IEnumerator ExecMission ()
	{
		cMissionSelectNormal msn = this.gameObject.GetComponent<cMissionSelectNormal>();
		if(msn!=null) msn.SetupMissionTable();

		cScreen.FadeOut();
		while (cScreen.IsFadeExec())
		{
			yield return 0;
		}
		cCommonScreen.Remove();
		cUserStatus.Remove();
		cCommonBack.Remove ();
		yield return 0;

		cMissionData.Create(m_MissionInfo);
		cMissionStartBridge.setupMakeMap();
		cResources.RegistAssetBundleLoad(m_MissionInfo.m_MissionFile);
		while (cResources.IsLoading())
		{
			yield return 0;
		}

		// 次に、ダウンロードしたミッションを実体化する
		cBattleParam.MissionStart();
		cBattleParam.StageStart();
		cBattleParam.RoundStart();
		while (!cBattleParam.IsMissionReady())
		{
			yield return 0;
		}

		mbDuelMode.Settings.prepareDefault();
		mbDuelMode.Settings.MapID = cMakeMap.m_MapID;
		mbDuelMode.Settings.MiddleBackGroundOn = cBattleParam.instance.stageData.MiddleBackGroundOn;

		string next_scene;
		// A demo start goes to Duel; otherwise it goes to Chase with a MissionStart entry
		// reservation.
		if (cBattleParam.IsMissionDemoStart())
		{
			next_scene = "Duel";
		}
		else
		{
			next_scene = "Chase";
			cMakeMap.EntryReservation = eChaseEntry.MissionStart;
		}

		// A nonzero skit ID routes through SimpleChat, with the real destination saved in
		// mbSkit.NextScene.
		if (m_MissionInfo.m_SkitID != 0)
		{
			// SimpleChat へ行く場合は行き先情報を書いておく
			mbSkit.NextScene = next_scene;
			mbSkit.SkitID = m_MissionInfo.m_SkitID;
			next_scene = "SimpleChat";
		}

		cSceneManager.ChangeScene(next_scene, true, false);
	}

	void OnGUI()
	{
		if (cScreen.IsFade())
		{
			return;
		}
		if ((cMissionSelect.s_UserTestMessage > 0))
		{
			return;
		}
		// The start fires when the collider reports both Enter and Exit. Switching m_Select to
		// EXEC_MISSION before starting the coroutine stops this check on later OnGUI calls, so
		// ExecMission starts once.
		if (this.ms.m_Select == eMissionSelectMode.START_MISSION)
		{
			cPanelCollider pc = this.m_StartPanel4.GetComponentInChildren<cPanelCollider>();
			if (pc != null && pc.Enter && pc.Exit)
			{
				m_SwipeTrigger = false;
				m_DeckXAdd = 0;
				cSe.PlayOneShot(eSeId.DECIDE);
				pc.ClearFlag ();
				this.ms.m_Select = eMissionSelectMode.EXEC_MISSION;
				StartCoroutine(ExecMission());
			}
		}
	}

	/// <summary>
	/// All panels are built at depth MISSION_START_DEPTH, and the boss panel only when a boss name
	/// exists. The common menu stays disabled until MissionBack.
	/// </summary>
	private void MissionSelected(int idx)
	{
		this.ms.m_FadeColor2 = ms.FADE_OUT1;
		Vector3	center = new Vector3(0.0f, 0.0f, MISSION_START_DEPTH);
		this.MakeMissionPanel(this.ms.m_StartRoot, center);
		if (this.m_MissionInfo.m_BossName.Length > 0)
		{
			this.MakeBossPanel(this.ms.m_StartRoot, center);
		}
		this.m_missionOrder = this.makeMissionOrder(this.ms.m_StartRoot, center);
		this.MakeMissionStart(this.ms.m_StartRoot, center);

		cCommonMenu.Disable ();
	}

	/// <summary>
	/// Runs three phases: fade-in, the input loop, then cleanup when leaving; m_ExecStartMission
	/// stays true for the whole run.
	/// </summary>
	IEnumerator ExecStartMission()
	{
		m_ExecStartMission = true;

		m_StartMissionPhase = 0;
		cCommonBack.Open("Home", true);		// スワイプ開始前に表示するとスワイプ終了動作とかぶる見えるのでこの間に表示
		cCommonBack.Show ();
		// t drops at 10 per second, so the fade lasts about 0.1 s with alpha = 1 - t. Clamping t
		// to exactly 0 gives one fully opaque pass before the break.
		float	t = 1.0f;
		while (t >= 0.0f)
		{
			Renderer[]	renderers = ms.m_StartRoot.GetComponentsInChildren<Renderer>();
			foreach (Renderer r in renderers)
			{
				foreach (Material mat in r.materials)
				{
					mat.color = new Color(1, 1, 1, 1.0f - t);
				}
			}
			// Reapplied each frame so the back button stays at BACK_BUTTON_DEPTH during the fade.
			cCommonBack.SetZ (BACK_BUTTON_DEPTH);

			if (t == 0.0f)
			{
				break;
			}
			t -= Time.deltaTime * 10;
			if (t < 0.0f)
			{
				t = 0.0f;
			}
			yield return 0;
		}

		// Back is hooked only after the fade-in has finished.
		cCommonBack.SetCallback(BackToHome);

		m_StartMissionPhase = 1;
		while (true)
		{
			bool idown = Input.GetMouseButton(0);
			if (idown)
			{	// ドラッグしている
				int	i;

				// While the button is held, a position is recorded only after it moves more than
				// SWIPE_MIN horizontally from the newest entry; older entries shift down. The
				// mouse object follows the cursor.
				Vector3	diff = Input.mousePosition - m_LastInput[0];
				if (Mathf.Abs(diff.x) > SWIPE_MIN)
				{
					for (i = MOUSE_HISTORY_NUM - 1; i >= 1; i--)
					{
						m_LastInput[i] = m_LastInput[i - 1];
					}
					m_LastInput[0] = Input.mousePosition;
				}

				m_LastDown = true;
				Vector3	tmp = cLayout.instance.GetMousePosition(eLayout.CENTER);
				cLayout.SetPosition(this.ms.m_MouseObj.transform, eLayout.CENTER, tmp.x, tmp.y, 0.0f);
			}
			else if (m_LastDown)
			{	// 離した
				int	i;

				// On release an empty marker is pushed, so slots 1 and 2 hold the last two drag
				// samples. Example: samples 300 then 290 give diff.x = 10 > 0.7, so a swipe with
				// direction (10, dy).
				for (i = MOUSE_HISTORY_NUM - 1; i >= 1; i--)
				{
					m_LastInput[i] = m_LastInput[i - 1];
				}
				m_LastInput[0] = new Vector3(0, 0, 1);

				Vector3	diff = m_LastInput[1] - m_LastInput[2];
				if (Mathf.Abs(diff.x) > SWIPE_MIN && m_LastInput[2].z != 1)
				{	// スワイプと判定する
					m_SwipeTrigger = true;
					m_SwipeDirection = new Vector2(diff.x, diff.y);
				}
				cLayout.SetPosition(this.ms.m_MouseObj.transform, eLayout.CENTER, this.ms.SCREEN_BIG_NUM, this.ms.HALF_VS_HEIGHT, 0.0f);
				m_LastDown = false;
			}

			// This loop ends only when m_Back is set; starting the mission from OnGUI does not end
			// it.
			if (m_Back)
			{
				break;
			}

			yield return 0;
		}
		
		// Deck offsets and swipe state are cleared before MissionBack; one frame later the
		// coroutine marks itself finished.
		m_StartMissionPhase = 2;
		if (m_Back)
		{
			m_DeckXOfs = 0;
			m_DeckXAdd = 0;
			m_LastDown = false;
			m_SwipeTrigger = false;
			this.MissionBack();
		}

		yield return 0;
		m_ExecStartMission = false;
		m_StartMissionPhase = -1;
	}

	/// <summary>
	/// m_MissionInfo is filled before MissionSelected because the panel builders read it. The mode
	/// is switched to START_MISSION only after the panels exist, and m_Back is cleared so an
	/// earlier back press cannot end the new input loop at once.
	/// </summary>
	public void SetupMissionStart(ref cMissionInformation mi)
	{
		m_MissionInfo = new cMissionInformation(
			mi.m_PanelName[0],		// お題
			mi.m_PanelName[1],		// エリア名
			mi.m_Stamina,				// スタミナ消費数
			mi.m_BossLevel,			// ボスレベル
			mi.m_BossName,			// ボス名
			mi.m_BossHP,				// ボスHP
			mi.m_BossMaxHP,			// ボスMaxHP
			mi.m_WeakPoints,			// ボス弱点(0:use, 1:not use)
			mi.m_Goal,					// ミッションゴール(0:normal, 1:one way, 2:convoy, 3:enemy)
			mi.m_Enemies,				// エネミー情報(enemy , enemy' num)
			mi.m_MissionFile,			// mission file name
			mi.m_MapID,					// 地形マップID
			mi.m_DemoFlag,					// デモフラグ
			mi.m_SkitID					// スキットID
		);
		// These two fields are copied separately after construction.
		m_MissionInfo.m_Clear = mi.m_Clear;
		m_MissionInfo.m_Release = mi.m_Release;

		MissionSelected(0);

		ms.m_Select = eMissionSelectMode.START_MISSION;
		m_Back = false;
		m_SwipeTrigger = false;
		StartCoroutine(ExecStartMission());
	}

	void Update()
	{
		if (cScreen.IsFade())
		{
			return;
		}
		if (cMissionSelect.s_UserTestMessage > 0)
		{
			return;
		}
		if (this.ms.m_Select != eMissionSelectMode.START_MISSION)
		{
			return;
		}
		if (m_StartMissionPhase < 1)
		{
			return;
		}
	}

	public bool Activated {
		set { m_Activated = value; }
		get { return m_Activated; }
	}

	/// <summary>
	/// A 1136x390 window is centred at (426, 445), one unit behind p.z. The title, goal text and
	/// flavor text are placed relative to it, each further down: the goal starts 60 below the
	/// title, and the map text starts two goal lines plus one font size lower, indented 50.
	/// </summary>
	private GameObject makeMissionOrder( GameObject rootObj, Vector3 p ) {
		// 白ウインドウ増設
		GameObject winObj = cCommonWindow2.GenerateObj( 1136, 390, eOriginIs.CENTER );
		float z = p.z + 1;
		float x = 426;
		float y = 445;
		cLayout.SetPosition( winObj.transform, eLayout.CENTER, x, y, z );
		cLayout.SetScale( winObj.transform );
		winObj.transform.parent = rootObj.transform;

		// ミッションオーダー
		GameObject titleObj = cCommonString.GenerateObj( eFont.HTECHNO2, "MISSION ORDER", eOriginIs.CENTER_TOP );
		x = 0;
		y = -193;
		this.setChild( titleObj, x, y, -1, winObj );

		// 目標テキスト

		string missionText = null;

		// 目標
		cTextObjParam missionParam = new cTextObjParam();
		missionParam.wid = 753;
		missionParam.hei = missionParam.fontSize * 2;
		cTextObj missionTextGenerator = new cTextObj( missionParam );
		missionText = this.getGoalText();
		GameObject missionObj = missionTextGenerator.GenerateObj( missionText, eOriginIs.LEFT_TOP );

		x = - missionParam.wid / 2;
		y += 60;
		this.setChild( missionObj, x, y, -1, winObj );

		// マップ名
		cTextObjParam mapParam = new cTextObjParam();
		mapParam.fontSize = 20;
		mapParam.wid = 753;
		mapParam.hei = 300;
		cTextObj mapTextGenerator = new cTextObj( mapParam );
		missionText = cMissionTable.GetFlavorText( m_MissionInfo.m_MissionFile );
		GameObject mapObj = mapTextGenerator.GenerateObj( missionText, eOriginIs.LEFT_TOP );

		x = - mapParam.wid / 2 + 50;
		y += missionParam.hei + missionParam.fontSize;
		this.setChild( mapObj, x, y, -1, winObj );

		return winObj;
	}

	private string getGoalText() {
		// ENEMY lists each enemy target and CONVOY uses the localized title. Every other goal
		// shows the boss name with no count.
		switch( this.m_MissionInfo.m_Goal ) {
			case eMissionGoal.ENEMY:
				return this.getGoalTextEnemy( this.m_MissionInfo.m_Enemies );
			default:
				return this.getGoalText( this.m_MissionInfo.m_BossName, 0 );
			case eMissionGoal.CONVOY:
				return Localization.Get("Text_On_Mission_GoalView_Convoy_Title");
		}
	}

	/// <summary>
	/// enemies is read as flat (id, count) pairs, and id 0 gets the fixed generic name. Example:
	/// {5,3,0,2} gives two newline-joined lines, the first with the name of eChaseEnemy 5 and count
	/// 3.
	/// </summary>
	private string getGoalTextEnemy( int[] enemies ) {
		string name  = null;
		int num;
		StringBuilder builder = new StringBuilder();
		for( int i = 0; i < enemies.Length; i += 2 ) {
			if( enemies[ i ] == 0 ) {
				name = "エネミー";
			}
			else {
				name = cChaseEnemyData.getName( (eChaseEnemy)enemies[ i ] );
			}
			// An odd-length array makes this index run past the end and throw.
			num = enemies[ i + 1 ];
			if( i != 0 ) builder.Append( '\n' );
			builder.Append( this.getGoalText( name, num ) );
		}
		return builder.ToString();
	}

	private string getGoalText( string name, int num ) {
		string n = string.Empty;
		// The count text appears only for num > 0, so the boss goal (num 0) has the bare name
		// inside the color tag.
		if( num > 0 ) {
			n = string.Format( "{0}体", num );
		}
		return string.Format( "[<c#ff0000]{0}[>]を{1}倒せ!!", name, n );
	}

	private void setChild( GameObject obj, float ox, float oy, float oz, GameObject parent ) {
		cPanelBase.setChild( obj, ox, oy, oz, parent );
	}
}
