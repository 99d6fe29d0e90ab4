/*
 * A debug settings menu built with Unity's immediate-mode GUI. Awake copies the current values of
 * the static cDebugSetting and cSysInfo settings into instance fields and builds the label arrays.
 * OnGUI then draws one screen per pass, chosen by m_stat. Each toggle or grid compares what the
 * control returns with its cached field and writes through to the static setting only on a change.
 * The dump screens are driven by the DumpSettingsSeq coroutine, which creates a dump object, lets
 * OnGUI draw it until it reports exit, then returns to the top menu.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;
using Rebirth1;
using Rebirth1.Sys;

using Rebirth1_Debug;

public class mbDebugSettingMain : MonoBehaviour {
	
	/// <summary>
	/// Applied in OnGUI only when assigned; if null, the skin already in effect is left alone.
	/// </summary>
	[SerializeField] private GUISkin m_skin				= null;		// スキン
	/// <summary>
	/// Height 80, set in Awake and shared by most buttons on every screen.
	/// </summary>
	private GUILayoutOption m_defHei;

	//-------------------------------------------------------------------------

	enum eStat
	{
		/// <summary>
		/// m_stat starts here; every sub-screen has a button or an exit path that sets it back to
		/// TOP_MENU.
		/// </summary>
		TOP_MENU		= 0,

		/// <summary>
		/// SYSTEM_INFO through PLAYER_PREFS, plus ITEM, are dump screens. OnGUI draws them all
		/// through m_dumpSettings, and createDumpSettings builds one dump class per value.
		/// </summary>
		SYSTEM_INFO,
		IPHONE_SETTINGS,
		QUALITY_SETTINGS,
		APPLICATION,
		RENDER_SETTINGS,
		AUDIO_SETTINGS,
		CACHING,
		STREAMING_ASSETS,
		PLAYER_PREFS,

	    /// <summary>
	    /// CHASE_DEBUG, DUEL_DEBUG and SYSINFO through RESOLUTION each have their own OnGUI_
	    /// method, entered by setting m_stat directly.
	    /// </summary>
	    CHASE_DEBUG,
		DUEL_DEBUG,
		ITEM,

		SYSINFO,
		DEBUGSETTING,
		RESOLUTION,
	}

	static private string s_returnScene			= string.Empty;

	/// <summary>
	/// Non-null only while DumpSettingsSeq is running; OnGUI calls its OnGUI on each pass of a dump
	/// screen.
	/// </summary>
	cDumpSettingsBase	m_dumpSettings			= null;
	/// <summary>
	/// "Build:" followed by the text of the Debug/DateTime resource, or null when that resource is
	/// absent, which hides the label.
	/// </summary>
	string				m_dateTime				= null;
	bool				m_isChaseCameraDebug;			// カメラ・デバッグ

	bool				m_isChasePlayerInvincible;		// プレイヤー無敵
	bool				m_isChaseEscortInvincible;		// 護衛無敵
	bool				m_isChaseTimeStop;				// タイムストップ

	bool				m_isDuelMotionDebug;					// デュエルモーションデバッグ

	bool				m_isFpsIndicate;				// FPS表示
	
	bool				m_isMemIndicate;				// MEM情報表示

	bool				m_isGuiOnOff;					// UI非表示

	bool				m_isMenuDebug;					// MenuDebug

	/// <summary>
	/// Index into p_FastBloomIs; cast to eFastBloomIs when written back.
	/// </summary>
	int					m_fastBloomIs;					// FastBloomを使用するか

	bool				m_isPvCamera;					// PVカメラ
	bool				m_isVirtualPad;					// VirtualPad
	bool				m_isTiferOff;					// Tiferを使わない
	bool				m_isRouletteStop;				// ルーレットは止める


	bool				m_isLowHpPlayer;				// HPが少ない状態でチェイスを開始する
	bool				m_isLowHpBoss;
	bool				m_isFewerHunting;
	bool				m_isShortChase;
	bool				m_isFastLBPlayer;
	bool				m_isFastLBBoss;
	bool				m_isFixedInput;					// Aボタンでは出来るだけハンティングしない（コンボ中以外）
	bool				m_isRevealHp;					// HP情報を表示する
	bool				m_isChaseSemiAuto;				// チェイスの半自動

    /// <summary>
    /// These are int copies of enum settings, because SelectionGrid works with indices; each is
    /// cast back to its enum type when it changes.
    /// </summary>
    int					m_sceneFrom;					// シーンの読み込み方
    int					m_assetBundleFrom;				// アセットバンドルの読み込み方
    int					m_htmlFrom;						// html,js,css,jpgの読み込み方
	int					m_iconFrom;						// Iconの読み込み方
    int					m_serverIs;						// サーバーの種類
    int					m_apiServerIs;					// APIサーバーの種類

	/// <summary>
	/// Index into p_SysMemory, cast to eSysMemory when written back.
	/// </summary>
	int					m_sysMemory;					// システムメモリ

	bool				m_isSupportGyro					= false;

	/// <summary>
	/// Initial values are replaced in Awake. The ranges are enforced only on edit, by the
	/// inputFloat and inputInt calls in OnGUI_ChaseDebug: swipeTime 0.01–0.2, tapRoom 1–60, and the
	/// move scales 0.1–1.2.
	/// </summary>
	float				m_swipeTime						= 0.1f;
	float				m_xMoveScale					= 1.0f;
	float				m_zMoveScale					= 1.0f;
	int					m_tapRoom						= 3;

	bool				m_showCollision					= false;

	/// <summary>
	/// Labels for the selection grids. A chosen index i is cast straight to enum value i, so each
	/// array's order has to follow its enum's numbering.
	/// </summary>
	string[]			p_AssetBundleFrom;
	string[]			p_SysMemory;						
	string[]			p_ServerIs;
	string[]			p_FastBloomIs;
	
	/// <summary>
	/// Column count for the two server grids, computed so the labels split into two rows.
	/// </summary>
	int					p_ServerIs_wid;

	/// <summary>
	/// Selects which screen OnGUI draws; a button press takes effect on the next OnGUI call.
	/// </summary>
	eStat m_stat											= eStat.TOP_MENU;

	/// <summary>
	/// Filled lazily from Screen.resolutions the first time the resolution screen is drawn.
	/// </summary>
	Resolution[]		m_res;

	GUILayoutOption[] opt2 = new GUILayoutOption[]
	{
		GUILayout.Height(50),
		GUILayout.Width (140),
	};

		
	void Awake() 
	{
		// Every screen opens at the top menu when this component wakes.
		m_stat = eStat.TOP_MENU;


		// Mirrors the current static settings so the first OnGUI shows the real state, and so a
		// later change can be detected by comparing with these copies.
		m_isFpsIndicate					= cDebugSetting.isFpsIndicate;
		m_isMemIndicate					= cDebugSetting.isMemIndicate;
		m_isGuiOnOff					= cDebugSetting.isGuiOnOff;
		m_isMenuDebug					= cDebugSetting.isMenuDebug;
		m_isPvCamera					= cDebugSetting.isPvCamera;
		m_isVirtualPad					= cDebugSetting.isVirtualPad;
		m_isTiferOff					= cDebugSetting.isTiferOff;
		m_isRouletteStop				= cDebugSetting.isRouletteCandidateShow;
		m_isChaseCameraDebug			= cDebugSetting.isChaseCameraDebug;
		m_isChasePlayerInvincible		= cDebugSetting.isChasePlayerInvincible;
		m_isChaseEscortInvincible		= cDebugSetting.isChaseEscortInvincible;
		m_isChaseTimeStop				= cDebugSetting.isChaseTimeStop;
		m_isDuelMotionDebug				= cDebugSetting.isDuelMotionDebug;
		m_sceneFrom						= (int)cDebugSetting.sceneFrom;
		m_assetBundleFrom				= (int)cDebugSetting.assetBundleFrom;
		m_htmlFrom						= (int)cDebugSetting.htmlFrom;
		m_iconFrom						= (int)cDebugSetting.iconFrom;
		m_serverIs						= (int)cDebugSetting.serverIs;
		m_apiServerIs					= (int)cDebugSetting.apiServerIs;

		// Taken from cSysInfo rather than cDebugSetting; OnGUI_SysInfo writes back to the same
		// place.
		m_sysMemory						= (int)Rebirth1.Sys.cSysInfo.sysMemory;

		m_isSupportGyro					= Rebirth1.Sys.cSysInfo.isSupportGyro;

		m_swipeTime						= cDebugSetting.swipeTime;
		m_xMoveScale					= cDebugSetting.xMoveScale;
		m_zMoveScale					= cDebugSetting.zMoveScale;
		m_tapRoom						= cDebugSetting.tapRoom;

		m_showCollision					= cDebugSetting.showCollision;

		m_isLowHpPlayer					= cDebugSetting.isLowHpPlayer;
		m_isLowHpBoss					= cDebugSetting.isLowHpBoss;
		m_isFewerHunting				= cDebugSetting.isFewerHunting;
		m_isShortChase					= cDebugSetting.isShortChase;
		m_isFastLBPlayer				= cDebugSetting.isFastLBPlayer;
		m_isFastLBBoss					= cDebugSetting.isFastLBBoss;
		m_isFixedInput					= cDebugSetting.isFixedInput;
		m_isRevealHp					= cDebugSetting.isRevealHp;
		m_isChaseSemiAuto				= cDebugSetting.isChaseSemiAuto;
		m_fastBloomIs					= (int)cDebugSetting.fastBloomIs;

		// GUILayout.Height is called here, not in a field initializer, and is reused by every
		// button that takes m_defHei.
		m_defHei = GUILayout.Height(80);

		// Resources.Load returns null when the asset is missing, and the else branch then hides
		// the build label.
		TextAsset txt = Resources.Load("Debug/DateTime") as TextAsset;
		if( txt != null ) {
			m_dateTime = "Build:"+ txt.text;
		}
		else {
			m_dateTime = null;
		}

		// SCENE, ASSET BUNDLE and ICON all share these three labels, so their enums are read
		// through the same index order.
		p_AssetBundleFrom				= new string[]{ "DOWNLOAD", "STREAMING_ASSET", "INCLUSION"					 };	// アセットバンドルの利用の仕方
		p_SysMemory						= new string[]{ "512M", "1G", "2G"											 };
		p_ServerIs						= new string[]{ "LOC", "DEV", "SDEV2", "SDEV3", "CDEV2", "CDEV3", "TST", "TST2", "TST3", "STG", "STG2", "CHK", "EXA", "PRE", "PRO"};	// サーバー指定
	
		// 15 server labels give (15 + 1) / 2 = 8 columns: 8 buttons in the first row and 7 in the
		// second.
		p_ServerIs_wid					= (p_ServerIs.Length + 1)/2;								// ServerIs用の横数
		p_FastBloomIs					= new string[]{ "ORDINARY", "ON", "OFF"												 };
	}

	//-------------------------------------------------------------------------

	void OnGUI()
	{
		// Assigned on every pass, so whatever skin was in effect is replaced only when one is set.
		if( m_skin != null ) {
			GUI.skin = m_skin;
		}

		// Only one screen is drawn per pass; a button that changes m_stat swaps screens from the
		// next call.
		switch( m_stat ) 
		{
		case eStat.TOP_MENU:			// TOPメニュー
			OnGUI_TopMenu();
			break;
		case eStat.CHASE_DEBUG:
			OnGUI_ChaseDebug();
			break;
		case eStat.DUEL_DEBUG:
			OnGUI_DuelDebug();
			break;
		case eStat.SYSINFO:
			OnGUI_SysInfo();
			break;
		case eStat.DEBUGSETTING:
			OnGUI_DebugSetting();
			break;
		case eStat.RESOLUTION:
			OnGUI_Resolution();
			break;

		case eStat.SYSTEM_INFO:
		case eStat.IPHONE_SETTINGS:
		case eStat.QUALITY_SETTINGS:
		case eStat.APPLICATION:
		case eStat.RENDER_SETTINGS:
		case eStat.AUDIO_SETTINGS:
		case eStat.CACHING:
		case eStat.STREAMING_ASSETS:
		case eStat.PLAYER_PREFS:
		// All dump screens share this branch: centred layout, then the dump object draws itself.
		case eStat.ITEM:
			// ダンプ情報 共通
			Rebirth1.Sys.cLayout.GUILayoutCenter();
			// Guard for passes where no dump object exists.
			if( m_dumpSettings != null ) {
				m_dumpSettings.OnGUI();
			}
			break;
		}
	}

	/// <summary>
	/// トップメニュー
	/// </summary>
	void OnGUI_TopMenu()
	{
		Rebirth1.Sys.cLayout.GUILayoutCenter();
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
				if( m_dateTime != null ) {
					GUILayout.Label(m_dateTime);
				}
				// Leaves the debug menu for the entry scene.
				if( GUILayout.Button("EXIT", m_defHei) ) {
					Application.LoadLevel( "00Entry" );		// ゲーム入口
		        }
				// Deletes the game's database and Unity's downloaded asset bundle cache in one
				// press.
				if( GUILayout.Button("CleanCache", m_defHei) ) {
		           Database.Instance.delete();			// ゲームデータ
				   Caching.CleanCache();				// アセットバンドル
		        }
				if( GUILayout.Button("CCS_Title", m_defHei) ) {
					// Runs the startup sequence as a coroutine so the game manager can come up
					// over several frames.
					StartCoroutine(LogoCautionSeq());
		        }
	        GUILayout.EndVertical();
				
	       	GUILayout.BeginVertical();
				if( GUILayout.Button("System Info", m_defHei) ) {
					// DumpSettingsSeq switches m_stat at once, which hides this menu, so a second
					// dump cannot be started from it while one runs.
					StartCoroutine( DumpSettingsSeq( eStat.SYSTEM_INFO ) );
				}
				if( GUILayout.Button("iPhone Settings", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.IPHONE_SETTINGS ) );
				}
				if( GUILayout.Button("Quality Settings", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.QUALITY_SETTINGS ) );
				}
				if( GUILayout.Button("Application", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.APPLICATION ) );
				}
				if( GUILayout.Button("Render Settings", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.RENDER_SETTINGS ) );
				}
				if( GUILayout.Button("Resolution", m_defHei) ) {
					// Resolution has no dump object; it is drawn by OnGUI_Resolution.
					m_stat = eStat.RESOLUTION;
				}
			GUILayout.EndVertical();

			GUILayout.BeginVertical();
				if( GUILayout.Button("Audio Settings", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.AUDIO_SETTINGS ) );
				}
				if( GUILayout.Button("Caching", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.CACHING ) );
				}
				if( GUILayout.Button("StreamingAsset", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.STREAMING_ASSETS ) );
				}
				if( GUILayout.Button("PlayerPrefs", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.PLAYER_PREFS ) );
				}
				if( GUILayout.Button("Item", m_defHei) ) {
					StartCoroutine( DumpSettingsSeq( eStat.ITEM ) );
				}
				if (GUILayout.Button("OpenAllMission", m_defHei))
				{
					cMissionTable.OpenAllMission();
				}
			GUILayout.EndVertical();

			GUILayout.BeginVertical();

				// Local opt2 hides the field of the same name within this method.
				GUILayoutOption opt = GUILayout.Height(40);
				GUILayoutOption opt2 = GUILayout.Height(70);

				GUILayout.Label("SCENE:");
				// SelectionGrid returns the current index unless a button is clicked, so the
				// static setter runs only on an actual click.
				int idx = GUILayout.SelectionGrid(m_sceneFrom, p_AssetBundleFrom, 3, opt);
				if (m_sceneFrom != idx) {
					m_sceneFrom						= idx;
					cDebugSetting.sceneFrom			= (eAssetBundleFrom)idx;	// 仕様によって　Application.loadLevel で読み込まれた、ＴｅｘｔＡｓｓｅｔから出なくなる
				}

				GUILayout.Label("ASSET BUNDLE:");
				idx = GUILayout.SelectionGrid(m_assetBundleFrom, p_AssetBundleFrom, 3, opt);
				if (m_assetBundleFrom				!= idx) {
					m_assetBundleFrom				= idx;
					cDebugSetting.assetBundleFrom	= (eAssetBundleFrom)idx;	// cAssetBundleUtil の実装に依存する
				}

				GUILayout.Label("ICON:");
				idx									= GUILayout.SelectionGrid( m_iconFrom, p_AssetBundleFrom, 3, opt);
				if (m_iconFrom != idx)
				{
					m_iconFrom						= idx;
					cDebugSetting.iconFrom			= (eAssetBundleFrom)idx;
				}

				GUILayout.Label("SERVER:");
				// Uses the computed column count and the taller opt2 height, laying the server
				// labels out in two rows.
				idx									= GUILayout.SelectionGrid(m_serverIs, p_ServerIs, p_ServerIs_wid, opt2);
				if (m_serverIs							!= idx) {
				    m_serverIs							= idx;
				    cDebugSetting.serverIs				= (eServerIs)idx;
				}

				GUILayout.Label("API-SERVER:");
				// Same labels as SERVER but an independent choice, stored in apiServerIs.
				idx									= GUILayout.SelectionGrid(m_apiServerIs, p_ServerIs, p_ServerIs_wid, opt2);
				if (m_apiServerIs						!= idx) {
				    m_apiServerIs							= idx;
				    cDebugSetting.apiServerIs				= (eServerIs)idx;
				}


				GUILayout.BeginHorizontal();
					if( GUILayout.Button("Other", m_defHei) ) {
						m_stat = eStat.DEBUGSETTING;
					}
					if( GUILayout.Button("SysInfo", m_defHei) ) {
						m_stat = eStat.SYSINFO;
					}
				GUILayout.EndHorizontal();

				GUILayout.BeginHorizontal();
					if( GUILayout.Button("ChaseDebug", m_defHei) ) {
						m_stat = eStat.CHASE_DEBUG;
					}
					if( GUILayout.Button("DuelDebug", m_defHei) ) {
						m_stat = eStat.DUEL_DEBUG;
					}
				GUILayout.EndHorizontal();
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// デバッグセッティング
	/// </summary>
	void OnGUI_DebugSetting()
	{
		bool res;
		int idx;

		const float aa = 50f;
		GUILayoutOption opt					= GUILayout.Height(aa);
		Rebirth1.Sys.cLayout.GUILayoutCenter();
		GUILayout.BeginHorizontal();
			// Each sub-screen starts with a TopMenu button at its left, in the same horizontal row
			// as its controls.
			if( GUILayout.Button("TopMenu", m_defHei) ) {
				m_stat						= eStat.TOP_MENU;
			}

	        GUILayout.BeginVertical();
	            // Toggle returns the clicked state; the comparison keeps the static setter from
	            // running on unchanged passes.
	            res							= GUILayout.Toggle(m_isFpsIndicate, "FPS INDICATE", opt);
	            if( m_isFpsIndicate			!= res ) {
	                m_isFpsIndicate			= res;
					cDebugSetting.isFpsIndicate = res;
	            }

	            res							= GUILayout.Toggle(m_isMemIndicate, "MEM INDICATE", opt);
	            if( m_isMemIndicate			!= res ) {
	                m_isMemIndicate			= res;
					cDebugSetting.isMemIndicate = res;
	            }

	            res							= GUILayout.Toggle(m_isGuiOnOff, "GUI ON/OFF", opt);
	            if( m_isGuiOnOff			!= res) {
	                m_isGuiOnOff			= res;
	                cDebugSetting.isGuiOnOff = res;
	            }

	            res							= GUILayout.Toggle(m_isMenuDebug, "MenuDebug ON/OFF", opt);
	            if( m_isMenuDebug			!= res) {
	                m_isMenuDebug			= res;
					cDebugSetting.isMenuDebug = res;
	            }

				GUILayout.Label("FAST BLOOM");
				// Three labels, so three columns give a single row.
				idx							= GUILayout.SelectionGrid(m_fastBloomIs, p_FastBloomIs, 3, opt);
				if( m_fastBloomIs			!= idx ) {
					m_fastBloomIs			= idx;
					cDebugSetting.fastBloomIs = (eFastBloomIs)idx;
				}
	        GUILayout.EndVertical();
		GUILayout.EndHorizontal();

	}
	
	void OnGUI_SysInfo()
	{
		int idx;
		bool res;
		const float aa = 50f;	// ボタンの高さ
		GUILayoutOption opt					= GUILayout.Height(aa);
		Rebirth1.Sys.cLayout.GUILayoutCenter();
		GUILayout.BeginHorizontal();
			if( GUILayout.Button("TopMenu", m_defHei ) ) {
				m_stat						= eStat.TOP_MENU;
			}

	        GUILayout.BeginVertical();
				GUILayout.Label("SysMemory");
				// Writes the choice into cSysInfo.sysMemory, the same value Awake read, rather
				// than into cDebugSetting.
				idx							= GUILayout.SelectionGrid(m_sysMemory, p_SysMemory, 3, opt);
				if( m_sysMemory				!= idx) {
					m_sysMemory				= idx;
					cSysInfo.sysMemory		= (eSysMemory)idx;
				}

				res							= GUILayout.Toggle(m_isSupportGyro, "Support Gyro", opt);
				if( m_isSupportGyro			!= res ) {
	                m_isSupportGyro			= res;
					cSysInfo.isSupportGyro	= res;
	            }

	        GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}

	void OnGUI_DuelDebug()
	{
		bool res;

		const float aa = 50f;	// ボタンの高さ
		GUILayoutOption opt					= GUILayout.Height(aa);
		Rebirth1.Sys.cLayout.GUILayoutCenter();
		GUILayout.BeginHorizontal();
			if( GUILayout.Button("TopMenu", m_defHei ) ) {
				m_stat						= eStat.TOP_MENU;
			}

	        GUILayout.BeginVertical();
	            res							= GUILayout.Toggle(m_isDuelMotionDebug, "DUEL MOTION DEBUG", opt);
	            if( m_isDuelMotionDebug		!= res ) {
	                m_isDuelMotionDebug		= res;
					cDebugSetting.isDuelMotionDebug = res;
	            }

				// The label, the field and the static setting carry different names but hold the
				// same flag.
				res							= GUILayout.Toggle(m_isRouletteStop, "Roulette Candidate Show", opt);
				if( m_isRouletteStop		!= res) {
	                m_isRouletteStop		= res;
					cDebugSetting.isRouletteCandidateShow = res;
	            }

	        GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}

	void OnGUI_ChaseDebug()
	{
		bool res;

		const float aa = 50f;	// ボタンの高さ
		GUILayoutOption opt					= GUILayout.Height(aa);
		Rebirth1.Sys.cLayout.GUILayoutCenter();
		GUILayout.BeginHorizontal();
			if( GUILayout.Button("TopMenu", m_defHei ) ) {
				m_stat						= eStat.TOP_MENU;
			}

	       	GUILayout.BeginVertical();
				// First column: chase flags, each mirrored to cDebugSetting only when its toggle
				// changes.
				res							= GUILayout.Toggle( m_isChaseCameraDebug, "CAMERA DEBUG", opt );
	            if( m_isChaseCameraDebug	!= res ) {
	                m_isChaseCameraDebug	= res;
					cDebugSetting.isChaseCameraDebug = res;
	            }

	            res							= GUILayout.Toggle(m_isChasePlayerInvincible, "PLAYER INVINCIBLE", opt);
	            if( m_isChasePlayerInvincible != res ) {
	                m_isChasePlayerInvincible = res;
					cDebugSetting.isChasePlayerInvincible = res;
	            }

				res							= GUILayout.Toggle(m_isChaseEscortInvincible, "ESCORT INVINCIBLE", opt);
				if( m_isChaseEscortInvincible != res) {
	                m_isChaseEscortInvincible = res;
					cDebugSetting.isChaseEscortInvincible = res;
				}

				res							= GUILayout.Toggle(m_isChaseTimeStop, "TIME STOP", opt);
				if( m_isChaseTimeStop		!= res) {
	                m_isChaseTimeStop		= res;
					cDebugSetting.isChaseTimeStop = res;
				}


				res							= GUILayout.Toggle(m_isPvCamera, "PV CAMERA", opt);
				if( m_isPvCamera			!= res) {
	                m_isPvCamera			= res;
					cDebugSetting.isPvCamera = res;
				}

				res							= GUILayout.Toggle(m_isVirtualPad, "VIRTUAL PAD", opt);
				if( m_isVirtualPad			!= res) {
	                m_isVirtualPad			= res;
					cDebugSetting.isVirtualPad = res;
				}

				res							= GUILayout.Toggle(m_isFixedInput, "FIXED INPUT", opt);
				if( m_isFixedInput			!= res ) {
					m_isFixedInput			= res;
					cDebugSetting.isFixedInput = res;
				}

				res							= GUILayout.Toggle(m_isRevealHp, "REVEAL HP", opt);
				if( m_isRevealHp			!= res ) {
					m_isRevealHp			= res;
					cDebugSetting.isRevealHp = res;
				}

				res							= GUILayout.Toggle(m_showCollision, "SHOW COLLISION", opt);
				if( m_showCollision			!= res ) {
					m_showCollision			= res;
					cDebugSetting.showCollision = res;
				}

				res							= GUILayout.Toggle(m_isChaseSemiAuto, "SEMI AUTO", opt);
				if( m_isChaseSemiAuto		!= res ) {
					m_isChaseSemiAuto		= res;
					cDebugSetting.isChaseSemiAuto = res;
				}

			GUILayout.EndVertical();
			GUILayout.BeginVertical();

				// Second column: more chase flags, using the same compare-and-write pattern.
				res							= GUILayout.Toggle(m_isLowHpPlayer, "LOW HP PLAYER", opt );
				if( m_isLowHpPlayer			!= res ) {
					m_isLowHpPlayer			= res;
					cDebugSetting.isLowHpPlayer = res;
				}

				res							= GUILayout.Toggle(m_isLowHpBoss, "LOW HP BOSS", opt );
				if( m_isLowHpBoss			!= res ) {
					m_isLowHpBoss			= res;
					cDebugSetting.isLowHpBoss = res;
				}

				res							= GUILayout.Toggle(m_isFewerHunting, "FEWER HUNTING", opt );
				if( m_isFewerHunting		!= res ) {
					m_isFewerHunting		= res;
					cDebugSetting.isFewerHunting = res;
				}

				res							= GUILayout.Toggle(m_isShortChase, "SHORT CHASE", opt );
				if( m_isShortChase			!= res ) {
					m_isShortChase			= res;
					cDebugSetting.isShortChase = res;
				}

				res							= GUILayout.Toggle(m_isFastLBPlayer, "FAST LB PLAYER", opt );
				if( m_isFastLBPlayer		!= res ) {
					m_isFastLBPlayer		= res;
					cDebugSetting.isFastLBPlayer = res;
				}

				res							= GUILayout.Toggle(m_isFastLBBoss, "FAST LB BOSS", opt );
				if( m_isFastLBBoss			!= res ) {
					m_isFastLBBoss			= res;
					cDebugSetting.isFastLBBoss = res;
				}

			GUILayout.EndVertical();
	       	GUILayout.BeginVertical();
				bool repl;
				// Third column: numeric tuning. The helpers update the ref field and return true
				// only when the value changed, which is when it gets pushed to cDebugSetting.
				repl					= inputFloat("swipeTime", ref m_swipeTime, (float)0.01, (float)0.2);
	            if( repl ) {
	                cDebugSetting.swipeTime = m_swipeTime;
	            }

				repl					= inputInt("tapRoom", ref m_tapRoom, 1, 60);
				if( repl ) {
					cDebugSetting.tapRoom = m_tapRoom;
				}

	            repl					= inputFloat("xMoveScale", ref m_xMoveScale, (float)0.1, (float)1.2);
	            if( repl ) {
	                cDebugSetting.xMoveScale = m_xMoveScale;
	            }

				repl					= inputFloat("zMoveScale", ref m_zMoveScale, (float)0.1, (float)1.2);
				if( repl ) {
					cDebugSetting.zMoveScale = m_zMoveScale;
				}
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}

	/// <summary>
	/// Row height shared by the label and text field in the input helpers.
	/// </summary>
	GUILayoutOption inputOpt			= GUILayout.Height(20);		// 20倍単位で調整
	/// <summary>
	/// Size of the slider drawn under each input row.
	/// </summary>
	GUILayoutOption[] inputOpt2			= new GUILayoutOption[]{
		GUILayout.Height(40),
		GUILayout.Width(160),
	};

	/// <summary>
	/// 入力inputFloat
	/// </summary>
	bool inputFloat(string label, ref float variable, float min, float max)
	{
		// Draws a label and a text field in one row. If the text was edited, that text is parsed
		// and clamped. Otherwise a slider under the row supplies the value.
		GUILayout.BeginHorizontal();
		GUILayout.Label(label, inputOpt);
		string str;
		float newVal;
		// The text is rebuilt from the variable on every pass, so after a clamp the field shows
		// the clamped value next time.
		str					= variable.ToString();
		string replValue	= GUILayout.TextField(str, inputOpt);
		GUILayout.EndHorizontal();
		
		// テキストが編集中は別のもので値を操作しない
		if( replValue		!= str) {
			// Parsed by cMisc.floatParse, which is also given the current value. Example: range
			// 0.01–0.2, typed "0.5", parses to 0.5 and is clamped to 0.2.
			newVal				= Rebirth1.Sys.cMisc.floatParse(replValue, variable);
			newVal					= Mathf.Clamp(newVal, min, max);
		}
		else {
			// The slider is drawn only on passes where the text did not change, so typing and
			// dragging do not both set the value at once.
			newVal				= GUILayout.HorizontalSlider(variable, min, max, inputOpt2);
		}

		bool rep;
		rep					= false;
		// An exact float comparison: any difference, even one from the slider, counts as a change
		// and returns true.
		if( variable		!= newVal) {
			variable			= newVal;
			rep					= true;	// 変更した
		}
		return rep;
	}


	/// <summary>
	/// 入力 inputInt
	/// </summary>
	bool inputInt(string label, ref int variable, int min, int max)
	{
		GUILayout.BeginHorizontal();
		GUILayout.Label(label, inputOpt);
		string str;
		int newVal;
		str					= variable.ToString();
		string replValue	= GUILayout.TextField(str, inputOpt);
		GUILayout.EndHorizontal();
		
		// テキストが編集中は別のもので値を操作しない
		if( replValue		!= str) {
			// Example for tapRoom with range 1–60: typed "100" is clamped to 60 and the method
			// returns true.
			newVal				= Rebirth1.Sys.cMisc.intParse(replValue, variable);
			newVal				= Mathf.Clamp(newVal, min, max);
		}
		else {
			// The slider gives a float that the int cast truncates, so 7.9 becomes 7.
			newVal				= (int)GUILayout.HorizontalSlider (variable, (float)min, (float)max, inputOpt2);
		}

		bool rep;
		rep					= false;
		if( variable		!= newVal) {
			variable			= newVal;
			rep					= true;	// 変更した
		}
		return rep;
	}

	/// <summary>
	/// ダンプシーケンス
	/// </summary>
	IEnumerator DumpSettingsSeq(eStat stat)
	{
		// Switching m_stat first makes OnGUI take the shared dump branch as soon as the dump
		// object exists.
		m_stat						= stat;

		m_dumpSettings				= createDumpSettings(stat);

		while( true ) {
			// Waits one frame before each check, so IsExit is first called a frame after creation.
			// Drawing is done by OnGUI, not by this loop.
			yield return 0;
			if( m_dumpSettings.IsExit() ) {
				break;
			}
		}
		// Clearing the dump object together with the return to TOP_MENU leaves no stale dump for a
		// later visit.
		m_dumpSettings = null;

		m_stat						= eStat.TOP_MENU;
	}

	// 作成
	cDumpSettingsBase createDumpSettings(eStat stat)
	{
		// Maps each dump screen to a new dump object; any other value gives null.
		switch( stat ) 
		{
		case eStat.SYSTEM_INFO:			// システム情報
			return new cDumpSystemInfo();
		case eStat.IPHONE_SETTINGS:		// iPhoneSettings
			return new cDumpiPhoneSettings();
		case eStat.QUALITY_SETTINGS:	// QualitySettings
			return new cDumpQualitySettings();
		case eStat.APPLICATION:			// Application
			return new cDumpApplication();
		case eStat.RENDER_SETTINGS:		// RenderSettings
			return new cDumpRenderSettings();
		case eStat.AUDIO_SETTINGS:		// AudioSettings
			return new cDumpAudioSettings();
		case eStat.CACHING:				// Caching
			return new cDumpCaching();
		case eStat.STREAMING_ASSETS:	// StreamingAssets
			return new cDumpStreamingAssets();
		case eStat.PLAYER_PREFS:		// PlayerPrefs
			return new cDumpPlayerPrefsSettings();
		case eStat.ITEM:				// Item
			return new cDumpItemSettings();
		}
		return null;
	}

	/// <summary>
	/// ロゴの警告
	/// </summary>
	IEnumerator LogoCautionSeq()
	{
		// The camera depth is changed for the startup and restored before the title is opened.
		cMisc.setUICommonCameraDepth();
		mbGameManager.Startup();

		// Polls once per frame until the game manager reports ready; there is no timeout.
		while(true) {
			yield return 0;
			if( mbGameManager.IsReady() ){
				break;
			}
		}
		cMisc.resetUICommonCameraDepth();

		mbEntryMain.GotoCCSTitle();
	}


	//----------------------------------------------------------------

	void OnGUI_Resolution()
	{
		// Cached so the resolution list is read once, not on every GUI pass.
		if(m_res == null) {
			m_res						= Screen.resolutions;
		}

		Rebirth1.Sys.cLayout.GUILayoutCenter();
		GUILayout.BeginHorizontal();
			GUILayout.BeginVertical();
				if( GUILayout.Button("TOP_MENU", m_defHei) ) {
					m_stat				= eStat.TOP_MENU;
				}
				// No placeholders are used; the concatenation alone gives the current window size
				// as "(w,h)".
				string str				= string.Format("("+Screen.width +","+ Screen.height + ")");
				GUILayout.Label(str, m_defHei);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
				// Three columns list the same resolutions at 2x, 1x and 0.5x scale.
				changeRes((float)2.0);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
				changeRes((float)1.0);
			GUILayout.EndVertical();
			GUILayout.BeginVertical();
				changeRes((float)0.5);
			GUILayout.EndVertical();
		GUILayout.EndHorizontal();
	}

	void changeRes(float mul)
	{
		string				str;
		Resolution			res;

		// Starting at -1 makes the first button the current resolution, followed by each supported
		// one.
		for(int i=-1; i<m_res.Length; ++i) {

			if( i < 0 ) {
				res					= Screen.currentResolution;
			}
			else {
				res					= m_res[i];
			}

			// Resolution is a struct, so scaling changes this local copy only. Example: 1125x2436
			// at 0.5 gives 562x1218, with the fraction truncated.
			res.width				= (int)(res.width  * mul);
			res.height				= (int)(res.height * mul);

			str						= string.Format("({0},{1})", res.width, res.height);
			if( GUILayout.Button(str, m_defHei) ) {
				// Applies the scaled size in full-screen mode.
				Screen.SetResolution(res.width, res.height, true);
			}
		}
	}
}
