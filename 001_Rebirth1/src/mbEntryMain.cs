/*
 * Unity behaviour for the entry scene of a debug launcher. Start silences audio, resets pause,
 * fade and the HP gauge, selects the production server and immediately runs the logo caution
 * sequence that ends in the CCS_Title scene. m_stat decides what OnGUI draws: the top menu opens
 * test scenes through ChangeScene, and the server grid sets a URL and then calls gotoCCSTitle. A
 * half-second m_wait holds off both Update and OnGUI. Scene changes run through a coroutine that
 * waits for icon loading and, once per process, for GameManager startup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Rebirth1.Chase;
using Rebirth1.GM;
using Rebirth1.Sys;
using Rebirth1_Debug;
using UnityEngine;

public class mbEntryMain : UnityEngine.MonoBehaviour {

	/// <summary>
	/// NONE is left out of OnGUI's switch, so nothing is drawn in that state.
	/// </summary>
	enum eStat {
		NONE,
		TOP_MENU,
		SELECT_SERVER
	}

	/// <summary>
	/// The server window rectangle built from these sizes is used for drawing and for the
	/// outside-tap test in Update.
	/// </summary>
	const int WIN_W = 600;	// SelectServerウィンドウのサイズ
	const int WIN_H = 600;

	[SerializeField]	UnityEngine.Texture2D m_caution;	// Logoめでぃあ「ご注意ください」
	[SerializeField]	UnityEngine.GUISkin	m_skin;

	eStat		m_stat;
	Rect		m_winRect;
	/// <summary>
	/// A latch: once set, later ChangeScene calls are ignored, and nothing here clears it, so this
	/// instance changes scene at most once.
	/// </summary>
	bool		m_isChangeScene;
	/// <summary>
	/// Counted down by Time.deltaTime in Update; OnGUI also returns while it is positive.
	/// </summary>
	float		m_wait = 0.5f;

	/// <summary>
	/// Static, so it persists across scene loads and ChangeSceneSeq starts the GameManager only on
	/// the first scene change.
	/// </summary>
	static bool	s_GameManagerSetup = false;

	void Start(){
		// 必要な物をこっそり無くしてみる
		cHpGaugePanel.Remove();
		cBgm.Stop();
		cSe.StopAll();
		cPauseManager.Reset();
		cScreen.FadeSet( 0f );
		cDebugSetting.isCCSMenu = false;

		float winX = 126f;
		float winY = 20f;
		m_winRect = new Rect( winX, winY, WIN_W, WIN_H );
		m_stat = eStat.NONE;

        // The production server is the default; the server grid can set another URL together with
        // its matching eServerIs.
        GameConfig.setConnectServerUrl( "http://app.game.example/api" );
		gotoCCSTitle( eServerIs.PRODUCT );
	}

	void Update(){
		if( m_wait > 0f ){
			m_wait -= Time.deltaTime;
			return;
		}

		if( m_stat == eStat.SELECT_SERVER ){
			// ウィンドウ外タッチでトップメニューに戻る
			Vector3 touchPos;
			if( cInput.GetTouchDown( out touchPos ) ){
				// The touch is converted to CENTER layout coordinates before the Contains test,
				// matching the space that the window rectangle is drawn in.
				Vector2 pos = cLayout.ConvertMousePosition( eLayout.CENTER, touchPos );
				if( !m_winRect.Contains( pos )  ){
					m_stat = eStat.TOP_MENU;
				}
			}
		}
	}

	void OnGUI(){
		if( m_wait > 0f ) return;

		if( m_skin != null ){
			GUI.skin = m_skin;
		}

		switch( m_stat ){
		case eStat.TOP_MENU:		OnGUI_TopMenu();		break;
		case eStat.SELECT_SERVER:	OnGUI_SelectServer();	break;
		}
	}

	void OnGUI_SelectServer(){
		cLayout.GUILayoutCenter();
		// Window id 0; SelectServerWindow fills in its contents every GUI pass.
		GUILayout.Window( 0, m_winRect, SelectServerWindow, "SELECT SERVER" );
	}

	void SelectServerWindow( int id ){
		// Every server button is 140 by 140, laid out in four vertical columns.
		GUILayoutOption[] layout = {
			GUILayout.Width ( 140f ),
			GUILayout.Height( 140f ) 
		};
	
		GUILayout.BeginHorizontal();
		{
			GUILayout.BeginVertical();
			// Each button pairs a URL with its eServerIs; gotoCCSTitle then sets m_stat to NONE,
			// so the window is gone on the next OnGUI.
			if( GUILayout.Button( "TEST", layout ) ){
                GameConfig.setConnectServerUrl( "http://test.studio.example/api" );
                gotoCCSTitle( eServerIs.TEST );
			}
			if( GUILayout.Button( "STAGING", layout ) ){
                GameConfig.setConnectServerUrl( "http://stg.studio.example/api" );
                gotoCCSTitle( eServerIs.STG );
			}
			if( GUILayout.Button( "PREPRO", layout ) ){
                GameConfig.setConnectServerUrl( "http://pre.game.example/api" );
                gotoCCSTitle( eServerIs.PRE );
			}
			if( GUILayout.Button( "PRODUCT", layout ) ){
                GameConfig.setConnectServerUrl( "http://app.game.example/api" );
                gotoCCSTitle( eServerIs.PRODUCT );
			}
			GUILayout.EndVertical();

			GUILayout.BeginVertical();
			if( GUILayout.Button( "TEST2", layout ) ){
                GameConfig.setConnectServerUrl( "http://test2.studio.example/api" );
                gotoCCSTitle( eServerIs.TEST2 );
			}
			if( GUILayout.Button( "STAGING2", layout ) ){
                GameConfig.setConnectServerUrl( "http://stg2.studio.example/api" );
                gotoCCSTitle( eServerIs.STG2 );
			}
			if( GUILayout.Button( "EXAMIN", layout ) ){
                GameConfig.setConnectServerUrl( "http://jdg.studio.example/api" );
                gotoCCSTitle( eServerIs.EXAMIN );
			}
			GUILayout.EndVertical();

			GUILayout.BeginVertical();
			if( GUILayout.Button( "TEST3", layout ) ){
                GameConfig.setConnectServerUrl( "http://test3.studio.example/api" );
                gotoCCSTitle( eServerIs.TEST3 );
			}
			if( GUILayout.Button( "CHECK", layout ) ){
                GameConfig.setConnectServerUrl( "http://chk.studio.example/api" );
                gotoCCSTitle( eServerIs.CHECK );
			}
			if( GUILayout.Button( "DEVELOPMENT", layout ) ){
                GameConfig.setConnectServerUrl( "http://dev.studio.example/api" );
                gotoCCSTitle( eServerIs.DEV );
			}
			GUILayout.EndVertical();

			GUILayout.BeginVertical();
			if( GUILayout.Button( "SDEV2", layout ) ){
                GameConfig.setConnectServerUrl( "http://sdev2.game.example/api" );
                gotoCCSTitle( eServerIs.SDEV2 );
			}
			if( GUILayout.Button( "SDEV3", layout ) ){
                GameConfig.setConnectServerUrl( "http://sdev3.game.example/api" );
                gotoCCSTitle( eServerIs.SDEV3 );
			}
			if( GUILayout.Button( "CDEV2", layout ) ){
                GameConfig.setConnectServerUrl( "http://cdev2.game.example/api" );
                gotoCCSTitle( eServerIs.CDEV2 );
			}
			if( GUILayout.Button( "CDEV3", layout ) ){
                GameConfig.setConnectServerUrl( "http://cdev3.game.example/api" );
                gotoCCSTitle( eServerIs.CDEV3 );
			}
			GUILayout.EndVertical();
		}
		GUILayout.EndHorizontal();
	}

	void OnGUI_TopMenu(){
		cLayout.GUILayoutCenter();
		
		// Every top-menu row is drawn inside an 853 by 640 group.
		Rect rect = new Rect( 0, 0, 853f, 640f );
		GUI.BeginGroup( rect );
		{
			GUILayoutOption[] layout = { 
				GUILayout.Width ( 160f ),
				GUILayout.Height( 128f ) 
			};

			GUILayout.BeginHorizontal();		// 1列目
			{
				if( GUILayout.Button( "CCS_Title", layout ) ){
					m_stat = eStat.SELECT_SERVER;
				}
				if( GUILayout.Button( "DebugSetting", layout ) ){
					// DebugSetting bypasses ChangeScene: it loads directly, with no sound effect,
					// no waiting and no latch.
					Application.LoadLevel( "DebugSetting" );
				}
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();	// 2列目
			{
				if( GUILayout.Button( "LocalizeTest", layout ) ){
					ChangeScene( "LocalizeTest" );
				}
				// A test-scene button appears only while that scene's isAvailable flag is true.
				if( mbSysTestMain.isAvailable ){
					if( GUILayout.Button( "SysTest", layout ) ){
						ChangeScene( "SysTest" );
					}
				}
				if( mbCommonTestMain.isAvailable ){
					if( GUILayout.Button( "CommonTest", layout ) ){
						ChangeScene( "CommonTest" );
					}
				}
				if( mbChaseTestMain.isAvailable ){
					if( GUILayout.Button( "ChaseTest", layout ) ){
						ChangeScene( "ChaseTest" );
					}
				}
				if( mbDuelTestMain.isAvailable ){
					if( GUILayout.Button( "DuelTest", layout ) ){
						ChangeScene( "DuelTest" );
					}
				}
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();	// 3列目
			{
                if (GUILayout.Button("DuelDemo", layout))
                {
                    ChangeScene("DuelEntrance");
                }
                if( mbQTEtest.isAvailable ){
					if( GUILayout.Button( "Charge\nRoulette", layout ) ){
						// The fade is set before ChangeScene, so it applies even if the latch
						// makes ChangeScene ignore the call.
						cScreen.FadeSet( 1f );
						ChangeScene( "ChargeRoulette" );
					}
				}
			}
			GUILayout.EndHorizontal();

			GUILayout.BeginHorizontal();	// 4列目
			{
				if( GUILayout.Button( "Mako", layout ) ){
					ChangeScene( "makoTest" );
				}
			}
			GUILayout.EndHorizontal();
		}
		GUI.EndGroup();
	}

	void ChangeScene( string next ){
		if( !m_isChangeScene ){
			m_isChangeScene = true;
			cSe.PlayOneShot( eSeId.DECIDE );
			// The chosen scene name is recorded before the coroutine begins waiting.
			cDebugSetting.entrySelect = next;

			StartCoroutine( ChangeSceneSeq( next ) );
		}
	}

	IEnumerator ChangeSceneSeq( string next ){
		// Polls once per frame and shows a status text until the icons finish loading.
		while( cIconManager.IsLoading() ){
			guiText.text = "Icon Loading";
			yield return 0; // 次フレームまで待ち
		}

		// Only the first scene change in the process starts the GameManager and waits for IsReady.
		if( !s_GameManagerSetup ){
			s_GameManagerSetup = true;
			mbGameManager.Startup();

			while( !mbGameManager.IsReady() ){
				guiText.text = "GameManager Startup";
				yield return 0; // 次フレームまで待ち
			}
		}
		cSceneManager.ChangeScene( next, false, false );
	}

	/// <summary>
	/// Creates the default mission, then starts the mission, the stage and the round in that order.
	/// </summary>
	private void BattleSetup()
	{
		// BattleMissionCreate
		cMissionData.Create( cMissionTable.GetDefault() );
		// BattleMissionStart
		cBattleParam.MissionStart();
		// BattleStageStart
		cBattleParam.StageStart();
		// BattleRoundStart
		cBattleParam.RoundStart();
	}

    private void gotoCCSTitle(eServerIs serverIs)
    {
        // Records the chosen server, hides both menus and hands over to the logo sequence.
        cDebugSetting.serverIs = serverIs;
        m_stat = eStat.NONE;
        StartCoroutine(LogoCautionSeq());
    }

    private IEnumerator LogoCautionSeq(){
		// The UI camera depth is raised for the logo and reset just before the scene change at the
		// end.
		cMisc.setUICommonCameraDepth();
		mbGameManager.Startup();
		
		Camera cam = Camera.main;
		if( cam != null ){
			cam.clearFlags		= CameraClearFlags.SolidColor;
			cam.backgroundColor	= Color.black;
		}

		cTexObj gen = new cTexObj();
		eOriginIs origin = eOriginIs.CENTER;
		// The screen is covered before the caution texture is created, so it first appears through
		// the fade-in.
		cScreen.FadeSet( 1f );
		// A 1136 by 640 texture, placed at (426, 320, -100) in CENTER layout and scaled to the
		// screen.
		GameObject text = gen.GenerateObj( m_caution, 1136f, 640f, Color.white, origin );
		cLayout.SetPosition( text.transform, eLayout.CENTER, 426f, 320f, -100f );
		cLayout.SetScale( text.transform );

		cScreen.FadeIn( 0.25f );
		// do-while yields at least one frame before checking IsFadeExec.
		do { yield return 0; } while( cScreen.IsFadeExec() );

		// The caution stays at least 2 seconds, then longer until cVersion.IsDoneLaunch reports
		// true.
		yield return new WaitForSeconds( 2f );
		do { yield return null; } while( !cVersion.IsDoneLaunch() );

		cScreen.FadeOut( 0.25f );
		do { yield return 0; } while( cScreen.IsFadeExec() );

		// The texture is destroyed only after the fade-out completes, so it never vanishes on
		// screen.
		Destroy( text );
		text = null;
        cMisc.resetUICommonCameraDepth();
        GotoCCSTitle();
	}

	/// <summary>
	/// Static so other code can return here; the menu flag is set before the scene change, and half
	/// resolution is applied after requesting it when cSysInfo calls for it.
	/// </summary>
	public static void GotoCCSTitle(){
		cDebugSetting.isCCSMenu = true;
		cSceneManager.ChangeScene( "CCS_Title", false, false );
        if (cSysInfo.isHalfResolution)
        {
            cMisc.halfResolution();
        }
    }

	/// <summary>
	/// Registers icon loads for the equipped weapon's materia, skipping empty pits and None ids;
	/// with no weapon it does nothing.
	/// </summary>
	public static void load4Chase()
	{
		cPlayerWealth wealth = cPlayerWealth.Instance;
        // 装備武器
        cWeapon weapon = wealth.CurrentWeapon;
        if (weapon != null)
        {
            // マテリア・マスタリーアイコン
            int materiaNum = weapon.getMaxPitNumber();
            for (int pit = 0; pit < materiaNum; ++pit)
            {
                cMateria materia = weapon.getMateria(pit);
                if (materia == null) continue;
                if (materia.getID() == Rebirth1.Duel.eMateria.None) continue;
                cIconManager.RegistLoad(materia.getID());
            }
        }
	}
}
