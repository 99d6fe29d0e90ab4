/*
 * Runs the in-game pause flow as a singleton. While pausing is enabled, a pause icon is shown. A
 * tap on it, or escape, starts a coroutine that dims the screen, freezes Time.timeScale and walks
 * the player through play, retire and config choices. State goes from DISABLE to ICON through
 * SetEnable, from ICON to MENU inside pauseSeq, and back to ICON or DISABLE through changeToIcon
 * when the menu closes. Retiring sends a request with this object as listener, and its callbacks
 * set m_res, which the waiting coroutine polls to leave or retry. Create must build the panels
 * before anything shows, and update drives the fade, the cooldown and the taps, so it needs
 * calling each frame.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

using Rebirth1.Model;
using Rebirth1.GM;
using Rebirth1.Custom;
using Rebirth1.Network;
using Rebirth1.Chase;

namespace Rebirth1.Sys {

// 進行管理
public class cPauseManager : RetireMissionListener.IEventListener
{
	/// <summary>
	/// Shared instance made by Setup and cleared by Remove; the static wrappers below check it for
	/// null before using it.
	/// </summary>
	private static cPauseManager s_inst = null;

	/// <summary>
	/// reset runs while every panel is still null, so its visibility and fade calls do nothing and
	/// only the state fields and Time.timeScale (back to 1) take effect.
	/// </summary>
	public cPauseManager()
	{
		FADE_COLOR = Color.black;
		m_backup = new List<GameObject> ();
		reset();
	}

	/// <summary>
	/// Goes back to DISABLE with everything hidden and Time.timeScale forced to 1; m_enable is
	/// cleared as well, so the icon only returns after SetEnable(true).
	/// </summary>
	public void	reset()
	{
		setIconVisible( false );
		setMenuVisible( false );
		setRetireVisible( false );
		fadeOff();
		m_enable = false;
		m_stat = eStat.DISABLE;
		m_timeScale = 1.0f;
		freezeTime( false );
	}

	/// <summary>
	/// Only DISABLE and ICON react here; while the menu is open the flag is just stored, and
	/// changeToIcon reads it later to choose ICON or DISABLE. Enabling does not show the icon at
	/// once: update reveals it once no fade, preload or cooldown blocks it.
	/// </summary>
	public void	SetEnable( bool f )
	{
		m_enable = f;
		switch( m_stat ){
		case eStat.DISABLE:
			if( f == true ){
				m_stat = eStat.ICON;
			}
			break;
		case eStat.ICON:
			if( f == false ){
				m_stat = eStat.DISABLE;
				setIconVisible( false );
			}
			break;
		}
	}
	public bool	GetEnable()
	{
		return m_enable;
	}

	/// <summary>
	/// Per-frame driver: advances the dim fade, counts down the resume cooldown and, in ICON,
	/// watches for a tap or escape.
	/// </summary>
	bool	update()
	{
		bool	sts = false;

		if( m_fade != null )	m_fade.Update();

		// ポーズ復帰の待ち時間
		if( m_pauseWaitTime > 0.0f ){
			// Set to 0.5 when the menu is left by back or escape, so the icon stays hidden and
			// ignores input for about half a second afterwards.
			m_pauseWaitTime -= Time.deltaTime;
		}

		switch( m_stat ){
		case eStat.DISABLE:
			// releaseTime unfreezes only once the fade-in has finished, so the game stays stopped
			// while the dim clears.
			releaseTime();
			break;
		case eStat.ICON:
			releaseTime();
			
			bool iconVisible = !cScreen.IsFade()
				&& !cSceneManager.IsPreload()
				&& m_pauseWaitTime <= 0.0f;
			
			setIconVisible(iconVisible);
			if( m_icon != null ){
				if( m_icon.isTap ||
					m_enable == true && cInput.GetEscape() == true ){
					// The check sits inside the tap test so a fade, a preload or the cooldown
					// blocks taps and escape alike; the state becomes MENU before pauseSeq's first
					// yield, so only one coroutine starts per tap.
					if( iconVisible ){
						mbGameManager.instance.StartCoroutine( pauseSeq() );
					}
				}
			}
			break;
		}

		return	sts;
	}

	/// <summary>
	/// Result of a retire request polled by pauseSeq: EXEC while waiting, DONE once a scene change
	/// has been requested, RETRY to show the retire dialog again.
	/// </summary>
	private enum eRetireRes
	{
		EXEC = 0,
		DONE,
		RETRY,
	}

	private enum eStat
	{
		DISABLE = 0,
		ICON,
		MENU,
		PAUSE,
	}

	/// <summary>
	/// Runs on the game manager. Each dialog pushes a button-receiver layer before it opens and
	/// pops it after it closes. It polls once per frame with yield return 0, which keeps advancing
	/// even with Time.timeScale at 0.
	/// </summary>
	IEnumerator	pauseSeq()
	{
		cSe.PauseAll( false );
		cVoice.PauseAll( false );

		mbPauseMenuPanel menuScript = m_menu.obj.GetComponent<mbPauseMenuPanel>();
		cSe.PlayOneShot( menuScript.m_Se[(int)mbPauseMenuPanel.eSe.Pause] );

		setGUIVisible( false );
		setIconVisible( false );
		fadeOut();
		m_stat	= eStat.MENU;
		// freezeTime saves the current timescale, if it is above zero, so the same speed comes
		// back after the menu.
		freezeTime( true );

		while( true ) {
			m_icon.setBackVisible(false);
			cButtonReceiver.PushLayer();
			m_icon.setBackVisible(true);
			setMenuVisible( true );
			
			ePauseMenu sel;
			do{
				yield return 0;
				// Back tap and escape both resume play and start the 0.5 s icon cooldown.
				if( m_icon.isBackTap == true || cInput.GetEscape() == true ){
					sel = ePauseMenu.PLAY;
					m_pauseWaitTime = 0.5f;
					break;
				}
				sel = m_menu.select;
			}while( sel == ePauseMenu.NONE );
			setMenuVisible( false );
			cButtonReceiver.PopLayer();

			switch( sel ){
			case ePauseMenu.PLAY:
				break;
			case ePauseMenu.RETIRE:
				cSe.PlayOneShot( menuScript.m_Se[ (int)mbPauseMenuPanel.eSe.General ] );
				bool finish = false;
				bool cancel = false;
				// The loop lets a RETRY result reopen the confirmation. Cancel (escape or No)
				// leaves it and goes back to the top menu through the outer continue. The back tap
				// sets finish and leaves pause entirely.
				while( finish == false && cancel == false ){
					UniqueComponent<NowLoading>.Instance.hide();
					m_icon.setBackVisible(false);
					cButtonReceiver.PushLayer();
					m_icon.setBackVisible(true);
					setRetireVisible( true );
	
					ePauseRetire sel2;
					do{
						yield return 0;
						if( m_icon.isBackTap == true ){
							sel2 = ePauseRetire.PLAY;
							break;
						}
						if( cInput.GetEscape() == true ){
							sel2 = ePauseRetire.CANCEL;
							break;
						}
						sel2 = m_retire.select;
					}while( sel2 == ePauseRetire.NONE );
					setRetireVisible( false );
					cButtonReceiver.PopLayer();
	
					switch( sel2 ){
					case ePauseRetire.DECIDE:
						cSe.PlayOneShot( menuScript.m_Se[ (int)mbPauseMenuPanel.eSe.Yes ] );
						// With this debug flag off, retiring changes scene straight away without
						// the server request.
						if( Rebirth1_Debug.cDebugSetting.isCCSMenu == false ){
							procForChangeScene();
							string sceneName = cMissionStartBridge.GetMenuSceneToBack();
							cSceneManager.ChangeScene( sceneName, false, false );
							yield break;
						}
						m_icon.setBackVisible(false);
						UniqueComponent<NowLoading>.Instance.show();
						retireMission();
						m_res = eRetireRes.EXEC;
						cButtonReceiver.PushLayer();
						while( m_res == eRetireRes.EXEC )	yield return 0;
						cButtonReceiver.PopLayer();
						// RETRY shows the retire dialog again; DONE ends the coroutine, since both
						// callbacks have already asked for a scene change by then.
						if( m_res == eRetireRes.RETRY )	continue;
						yield break;
					case ePauseRetire.PLAY:
						finish = true;
						setRetireVisible( false );	// 退場演出のアイコンを消すために必要な処理.
						break;
					case ePauseRetire.CANCEL:
					default:
						cSe.PlayOneShot( menuScript.m_Se[ (int)mbPauseMenuPanel.eSe.No ] );
						cancel = true;
						break;
					}
				}
				if( finish == true ) break;
				continue;
			case ePauseMenu.CONFIG:// ゲーム環境設定
				cSe.PlayOneShot( menuScript.m_Se[ (int)mbPauseMenuPanel.eSe.General ] );
				m_icon.setBackVisible(false);
				cButtonReceiver.PushLayer();
				m_icon.setBackVisible(true);
				m_config.start();
				
				ePauseConfig sel_config;
				// Back tap leaves pause altogether and escape goes back to the top menu. Any other
				// panel result also resumes play through the default branch.
				do{
					yield return 0;
					if( m_icon.isBackTap){
						sel_config = ePauseConfig.MissionContinue;
						break;
					}
					if( cInput.GetEscape() == true ){
						sel_config = ePauseConfig.ReturnPause;
						break;
					}
					sel_config = m_config.select;
				}while( sel_config == ePauseConfig.None );
				m_config.end();
				cButtonReceiver.PopLayer();
			
				switch( sel_config ){
				case ePauseConfig.MissionContinue:
					break;
				case ePauseConfig.ReturnPause:
					cSe.PlayOneShot( menuScript.m_Se[ (int)mbPauseMenuPanel.eSe.Back ] );
					continue;
				default:
					break;
				}
				break;
			default:
				break;
			}
			// Every choice that resumes play reaches this break; the paths back to the top menu
			// skip it with continue.
			break;
		}
		
		cSe.PauseAll( true );
		cVoice.PauseAll( true );
		cSe.PlayOneShot( menuScript.m_Se[ (int)mbPauseMenuPanel.eSe.General ] );

		// The icon is hidden again right after changeToIcon, so update shows it only once the fade
		// and the cooldown allow.
		fadeIn();
		changeToIcon();
		setGUIVisible( true );
		setIconVisible( false );
		
		yield break;
	}

	private const	float	FADE_ALPHA	= 0.5f;
	private const	float	FADE_SPAN	= 0.1f;

	/// <summary>
	/// Starts below zero so the icon is not held back by the cooldown at first.
	/// </summary>
	float m_pauseWaitTime = -0.1f;
	cPauseButtonPanel	m_icon   = null;
	cPauseMenuPanel		m_menu   = null;
	cPauseRetirePanel	m_retire = null;
	cFade3D				m_fade   = null;
	mbPauseConfigPanel	m_config = null;

	cRareDropTopPanel m_rareDrop = null;

	Color			FADE_COLOR;

	List<GameObject>		m_backup;

	eStat		m_stat;
	bool		m_enable;
	bool		m_freezeTime;
	/// <summary>
	/// Only positive timescales are saved, so freezing while already frozen cannot replace the
	/// saved speed with 0.
	/// </summary>
	float		m_timeScale;
	eRetireRes	m_res;

	void	retireMission()
	{
		_retireMission( this );
	}

	// static関数化.
	public static void _retireMission( RetireMissionListener.IEventListener listener )
	{
		if( cMissionStartBridge.isRaid == true ){
			var userRaidId = cMissionStartBridge.userRaidId;
			RequestHelper.retireMission( listener, userRaidId );
		}else{
			var mission = cMissionStartBridge.mission;
			RequestHelper.retireMission( listener, mission );
		}
	}

	/// <summary>
	/// Success callback: marks DONE so the waiting coroutine ends, then starts the change back to
	/// the menu scene.
	/// </summary>
	public void onRetireMission( RetireMissionResponse res )
	{
		m_res = eRetireRes.DONE;

		procForChangeScene();

		string sceneName = cMissionStartBridge.GetMenuSceneToBack();
		cSceneManager.ChangeScene( sceneName, false, false );
	}

	/// <summary>
	/// Prepares to leave the battle. It restores the GUI scale, ends the battle parameters and
	/// places a fully opaque black fade in front of the view, so the scene switch happens behind
	/// it.
	/// </summary>
	private void procForChangeScene()
	{
		m_timeScale = 1.0f;

		m_icon.setBackVisible(false);
		setGUIVisible( true );

		cBattleParam.MissionEnd();

		// フェードイン.
		cFade3D fade = new cFade3D();
		fade.fadeSet( Color.black, 1.0f );
		Custom.Utility.set2D( fade.obj, eLayout.CENTER, new Vector3( 426.0f, 320.0f, -999.0f ), Vector3.one, null );
		fade.Update();
		fade.obj.SetActive( true );

		cMissionStartBridge.resetUICommonCameraDepth();
	}

	public void onRetireMissionFailed( int errorCode )
	{
		Logger.info( "=== onRetireMissionFailed ===:err" + errorCode );

		while( UniqueComponent<NowLoading>.Instance.isShowing() == true ){
			UniqueComponent<NowLoading>.Instance.hide();
		}

		// The error handler's callback decides what happens. A Title-type error requests the title
		// scene and marks DONE; every other type sets RETRY, so the retire confirmation opens
		// again.
		MenuHelper.processCommonError( errorCode, (type)=>{
			switch( type ){
			case CommonErrorHelper.Type.Title :
				m_res = eRetireRes.DONE;

				procForChangeScene();
				MenuHelper.changeSceneTitle();
				break;
			default :
				m_res = eRetireRes.RETRY;
				break;
			}

			return;
		} );
	}

	void	changeToIcon()
	{
		if( m_enable == true ){
			m_stat = eStat.ICON;
			setIconVisible( true );
		}else{
			m_stat = eStat.DISABLE;
			setIconVisible( false );
		}
	}

	void	freezeTime( bool f )
	{
		m_freezeTime = f;
		if( f == true ){
			if( Time.timeScale > 0.0f ){
				m_timeScale = Time.timeScale;
			}
			Time.timeScale = 0.0f;
		}else{
			Time.timeScale = m_timeScale;
		}
	}
	/// <summary>
	/// The fade check keeps time frozen through the whole fade-in after the menu closes.
	/// </summary>
	void	releaseTime()
	{
		if( m_freezeTime == true && isFade() == false ){
			freezeTime( false );
		}
	}

	void	fadeOff()
	{
		if( m_fade != null ){
			m_fade.fadeSet( FADE_COLOR, 0.0f );
		}
	}

	void	fadeOut()
	{
		if( m_fade != null ){
			m_fade.fadeStart( FADE_COLOR, FADE_ALPHA, FADE_SPAN );
		}
	}
	void	fadeIn()
	{
		if( m_fade != null ){
			m_fade.fadeStart( FADE_COLOR, 0.0f, FADE_SPAN );
		}
	}
	bool	isFade()
	{
		if( m_fade != null ){
			return	m_fade.isFade();
		}
		return	false;
	}

	void	setIconVisible( bool f )
	{
		if( m_icon != null ){
			m_icon.setVisible( f );
		}
	}
	void	setMenuVisible( bool f )
	{
		if( m_menu != null ){
			m_menu.setVisible( f );
		}
	}
	/// <summary>
	/// The rare-drop panel is shown along with the retire dialog; its values are refreshed from
	/// cMakeMap each time the dialog opens.
	/// </summary>
	void	setRetireVisible( bool f )
	{
		if( m_retire != null ){
			m_retire.setVisible( f );
		}

		if( m_rareDrop != null ){
			if( f == true ){
				int val1 = cMakeMap.RareDropVal1;
				int val2 = cMakeMap.RareDropVal2;
				m_rareDrop.SetValue( val1, val2 );
			}
			m_rareDrop.obj.SetActive( f );
		}
	}

	/// <summary>
	/// A running fade counts as paused, so callers stay paused through both the dim before the menu
	/// and the undim after it.
	/// </summary>
	public bool	IsPause()
	{
		if( isFade() == true ){
			return true;
		}
		return	m_stat == eStat.MENU || m_stat == eStat.PAUSE;
	}

	public bool	IsPauseMenu()
	{
		return m_stat == eStat.MENU;
	}

	/// <summary>
	/// Hides each active GUI3D object that sits at scene root or directly under GuiRoot or
	/// GuiResidentRoot and whose name does not contain "Pause". Each one is remembered so recover
	/// can re-enable it.
	/// </summary>
	void	backup()
	{
		GameObject[]	found = UnityEngine.Object.FindObjectsOfType( typeof( UnityEngine.GameObject ) ) as GameObject[];
		foreach( GameObject reg in found ){
			if( reg.layer == eLayer.GUI3D ){
				Transform parent = reg.transform.parent;
				if( parent != null &&
					parent.name != "GuiRoot" &&
					parent.name != "GuiResidentRoot" ){
					continue;
				}

				if( reg.name.IndexOf( "Pause" ) >= 0 ){
					continue;
				}
				if( reg.activeInHierarchy == true ){
					reg.SetActive( false );
					m_backup.Add( reg );
				}
			}
		}
	}

	void	recover()
	{
		foreach( GameObject reg in m_backup ){
			reg.SetActive( true );
		}
		m_backup.Clear();
	}


	//--------------------------------------------------
	/**	パブリックメソッド群. */

	public void Create()
	{
		if( m_icon == null ){
			m_icon = new cPauseButtonPanel();
			cGUIRoot.AddResident( m_icon.obj );
		}
		if( m_menu == null ){
			m_menu = new cPauseMenuPanel();
			cGUIRoot.AddResident( m_menu.obj );
		}
		if( m_retire == null ){
			m_retire = new cPauseRetirePanel();
			cGUIRoot.AddResident( m_retire.obj );
		}
		if( m_rareDrop == null ){
			m_rareDrop = new cRareDropTopPanel(0,0);
			cGUIRoot.AddResident( m_rareDrop.obj );
			m_rareDrop.setZ( -900 );
			m_rareDrop.obj.SetActive(false);
			m_rareDrop.obj.name = "PauseRareDropPanel";
		}
		if( m_fade == null ){
			m_fade = new cFade3DForPause( -790.0f );
			cGUIRoot.AddResident( m_fade.obj );
		}
		if( m_config == null ) {
			m_config = mbPauseConfigPanel.createObj();
			cGUIRoot.AddResident( m_config.gameObject );
		}
	}
	
	/// <summary>
	/// Destroys each panel and nulls its field, so a later Create builds fresh ones.
	/// </summary>
	public void	Destroy()
	{
		if( m_icon != null ){
			m_icon.Destroy();
			m_icon = null;
		}
		if( m_menu != null ){
			m_menu.Destroy();
			m_menu = null;
		}
		if( m_retire != null ){
			m_retire.Destroy();
			m_retire = null;
		}
		if( m_fade != null ){
			m_fade.Destroy();
			m_fade = null;
		}
		if( m_config != null ){
			GameObject.Destroy( m_config.gameObject );
			m_config = null;
		}
		if( m_rareDrop != null ){
			m_rareDrop.Destroy();
			m_rareDrop = null;
		}
	}

	/// <summary>
	/// Hides the whole GUI tree by scaling its root to zero rather than deactivating it.
	/// </summary>
	void	setGUIVisible( bool f )
	{
		if( f == true ){
			cGUIRoot.root.transform.localScale = Vector3.one;
		}else{
			cGUIRoot.root.transform.localScale = Vector3.zero;
		}
	}

	bool	isTouchPauseIcon( Vector3 pos )
	{
		if( m_icon != null ){
			return m_icon.isTouch( pos );
		}
		return false;
	}

	public void	playSe( mbPauseMenuPanel.eSe se_id )
	{
		if( m_menu == null )	return;

		var menuScript = m_menu.obj.GetComponent<mbPauseMenuPanel>();
		if( menuScript == null )	return;

		cSe.PlayOneShot( menuScript.m_Se[(int)se_id] );
	}

	public void	playToggleSe()
	{
		if( m_config == null )	return;
		cSe.PlayOneShot( m_config.m_Se );
	}

	//--------------------------------------------------
	// カプセル群

	public static cPauseManager	instance
	{
		get{ return s_inst; }
	}

	public static void	Setup()
	{
		if( s_inst == null )	s_inst = new cPauseManager();
	}

	public static void	Remove()
	{
		if( s_inst != null ){
			s_inst.Destroy();
			s_inst = null;
		}
	}

	/// <summary>
	/// Makes sure the instance exists and its panels are built, and leaves pausing disabled until
	/// enable is set to true.
	/// </summary>
	public static void	Start()
	{
		Setup();
		if( s_inst != null ){
			s_inst.Create();
			s_inst.SetEnable( false );
		}
	}

	/// <summary>
	/// Unlike Remove, this keeps the instance, so a later Start rebuilds its panels on the same
	/// object.
	/// </summary>
	public static void	End()
	{
		if( s_inst != null ){
			s_inst.SetEnable( false );
			s_inst.Destroy();
		}
	}

	public static bool	isPause
	{
		get{
			if( s_inst == null )	return	false;
			return s_inst.IsPause();
		}
	}
	public static bool	isPauseMenu
	{
		get{
			if( s_inst == null )	return	false;
			return s_inst.IsPauseMenu();
		}
	}

	public static bool	enable
	{
		get{ if( s_inst == null )	return	false;
			 return	s_inst.GetEnable(); }
		set{ if( s_inst == null )	return;
			 s_inst.SetEnable( value ); }
	}

	/// <summary>
	/// Besides resetting the pause state, this stops every sound effect and voice.
	/// </summary>
	public static void	Reset()
	{
		if( s_inst != null ){
			s_inst.reset();
			cSe.StopAll();
			cVoice.StopAll();
		}
	}
	
	public static void	Update()
	{
		if( s_inst != null ){
			s_inst.update();
		}
	}

	public static bool	IsTouchPauseIcon( Vector2 pos )
	{
		if( s_inst != null ){
			return s_inst.isTouchPauseIcon( pos );
		}
		return false;
	}
}

}	// Rebirth1.Sys
