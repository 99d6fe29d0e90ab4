/*
 * Keeps one manager object alive across scenes; it starts up and ticks the game's subsystems and
 * shows debug FPS, memory and GUI-toggle overlays. Awake keeps the first instance, destroys later
 * copies and runs the system setup calls. Start locks rotation to landscape and hands the
 * serialized audio and camera objects to their systems. Startup runs a coroutine that waits in
 * turn for caching, version, resident data, parameters and localization before IsReady turns true.
 * Update drives the per-frame system updates, alert and network-error popups call back into this
 * object by method name, and Reboot rebuilds the systems and reloads the first scene.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System.Text;
using Rebirth1.Sys;
using Rebirth1.Common;
using Rebirth1.GM;
using Rebirth1_Debug;

public class mbGameManager : MonoBehaviour
{
	#region Fields
	/// <summary>
	/// Method name handed to cAlertView, so its button calls _alertCB on this object.
	/// </summary>
	private const string	ALERT_CB_NAME = "_alertCB";
	/// <summary>
	/// Single instance, set in Awake. The static helpers do nothing while it is null.
	/// </summary>
	private static mbGameManager	s_inst = null;
	[SerializeField] private GameObject	m_bgmPlayer	= null;
	[SerializeField] private GameObject	m_sePlayer	= null;
	[SerializeField] private GameObject	m_voicePlayer	= null;
	[SerializeField] private GameObject	m_cameraObj	= null;
	
	private cLayout		m_layout;
	private Matrix4x4	m_scale;
	
	// FPS
	private cMeasureFps	m_measureFps;	//  FPS
	private string	m_indicatorText;
	private Rect	m_indicatorRect;
	private static GUIStyle	s_indicatorStyle;
	private static GUISkin	s_myGuiSkin;
	
	// GUI On/Off
	private Rect	m_guiOnOffRect;
	private bool	m_guiOn;
	private GUIStyle	m_guiOnStyle;
	private GUIStyle	m_guiOffStyle;
	/// <summary>
	/// Camera layer mask for the two GUI layers, and its complement, both used by execGuiOnOff.
	/// </summary>
	private int	m_guiMask;
	private int	m_guiMask2;
	
	private bool	m_isLoadingLevel;
	/// <summary>
	/// Name of the scene loaded at boot, which Reboot loads again.
	/// </summary>
	private string	m_bootName;
	
	private	float	m_minFps;
	private	int		m_frameRate;
	
	/// <summary>
	/// Frames left to skip m_layout.Update after the app is paused. OnApplicationPause sets it to
	/// 5.
	/// </summary>
	private	int		m_waitScreenSizeUpdate;
	
	// error 
	private List<cWWW>	m_errorWWW;
	
	/// <summary>
	/// True only after startupSeq finishes, and cleared again on each Startup.
	/// </summary>
	private static bool	s_isReady;
	#endregion // Fields
	
	#region Property
	public static mbGameManager instance { get { return s_inst; }}
	
	/// <summary>
	/// ボタンを押したら呼ばれるコールバック
	/// </summary>
	public System.Action alertCB {
		// The getter is private, so only _alertCB reads the callback.
		private get;
		set;
	}
	/// <summary>
	/// Clears the registered callback and then runs it once, so a second button message does
	/// nothing.
	/// </summary>
	public void _alertCB( string index )
	{
		if( this.alertCB != null ) {
			System.Action cb = this.alertCB;
			this.alertCB = null;
			cb.Invoke();
		}
	}
	#endregion // Property
	
	#region Static
	/// <summary>
	/// Requires s_inst to be set by Awake, because the coroutine is started on it.
	/// </summary>
	public static void Startup() {
		s_isReady = false;
		s_inst.StartCoroutine(startupSeq());
	}
	/// <summary>
	/// 起動処理が完了しているか.
	/// </summary>
	public static bool IsReady() { return s_isReady; }
	
	/// <summary>
	/// 起動処理コルーチン
	/// </summary>
	private static IEnumerator startupSeq()
	{
		// Early localization is loaded first, so text is available while the rest of startup
		// waits.
		Localization.LoadCSV(Resources.Load("Text/EarlyLocalization") as TextAsset);
		Localization.language = GameSetting.LocalizationLanguage;
		
		if( Caching.enabled ) { // キャッシュが有効になっているなら
			do {
				yield return null; // キャッシュの準備が終わるまで待機
			} while( Caching.ready == false );
		}
		
		// version
		cVersion.Setup();
		// The do-while waits at least one frame even if the version check is already done.
		do {
			yield return null; // ネットワーク接続されているなら準備が終わるまで待機
		} while( !cVersion.IsDone() );
		
		cCommon.Setup();
		Logger.warning("cCommon.Setup");
		s_myGuiSkin = Resources.Load<GUISkin>("GUI/MyGUISkin");
		cLocalization.Setup();
		cParam.Setup();
		cResident.Setup();
		do {
			yield return null; // ネットワーク接続されているなら準備が終わるまで待機
		} while( cResident.IsDone() == false );
		Logger.warning("cResident.IsDone");
		
		// Parameters and localization may finish in either order. The loop checks once per frame
		// and leaves only when both are done.
		while( true ) { // ハードな待機
			yield return null; // パラメータ準備が終わるまで待機
			
			if( cParam.IsDone() == false ) { continue; }
			if( cLocalization.IsDone() == false ) { continue; }
			break;
		}
		s_isReady = true;
	}
	
	/// <summary>
	/// WWW通信エラー表示
	/// </summary>
	public static void OpenWWWError( cWWW www ) {
		// Ignored when no manager exists.
		if( s_inst != null ) { s_inst.openWWWError(www); }
	}
	
	/// <summary>
	/// AssetBundle読み込み失敗画面を表示します
	/// </summary>
	public static void OpenAssetBundleMissing(string resPath) {
		OpenAlert("AssetBundleMissing", resPath, "確認");
	}
	
	/// <summary>
	/// 汎用ManagedAlert表示. ボタン押下で分岐が必要ならcallbackに振舞いを登録. 不要ならnull.
	/// </summary>
	public static void OpenAlert
	( string title, string message, string button, System.Action callback=null ) {
		// A new call replaces any callback still waiting from an earlier alert.
		if( s_inst != null ) {
			s_inst.alertCB = callback;	// 閉じた際にcallbackメソッドで呼ばれる処理を登録
			cAlertView.Open(title, message, button, s_inst.name, ALERT_CB_NAME);
		}
	}
	#endregion // Static
	
	/******************************
	 * ライフサイクル
	 ******************************/
	#region Unity LifeCycle
	private void Awake()
	{
		// このオブジェクトが複数起動していたら破棄する.
		if( s_inst != null ) {
			// A later copy destroys its whole GameObject and returns before any setup, so the
			// systems are initialised once.
			UnityEngine.Object.Destroy(gameObject);
			return;
		}
		s_inst = this;
		
		// Resident データなので、ゲーム終了までシーン移動しません。
		DontDestroyOnLoad(gameObject);
		
		// シーン起動を取得。シーン再起動する時に必要
		m_bootName = Application.loadedLevelName;
		
		cDebugSetting.Init();
		cWWW.Init();
		
		initIndicator();
		initGuiOnOff();
		
		eLayer.Init();	// レイヤー設定
		cLayout.Setup();
		m_layout = cLayout.instance;
		
		cSceneManager.Init();
		
		SystemSetup();
    }

	// Use this for initialization
	private void Start()
	{
		// 横画面のみの対応
		Screen.orientation = ScreenOrientation.AutoRotation;
		Screen.autorotateToLandscapeLeft = true;
		Screen.autorotateToLandscapeRight = true;
		Screen.autorotateToPortrait = false;
		Screen.autorotateToPortraitUpsideDown = false;
		
		cCameraGUI3D.Init(m_cameraObj, 90.0f);
		
		cBgm.Init(m_bgmPlayer);
		cSe.Init(m_sePlayer);
		cVoice.Init(m_voicePlayer);	// 声はボイスを使う
	}
	
	// Update is called once per frame
	private void Update()
	{
		updateIndicator();
		
		// Forces a full collection every 30th frame, e.g. frames 30, 60 and 90.
		int frame = Time.frameCount;
		if( frame % 30 == 0 ) { 
			System.GC.Collect(); // メモリを断片化させない為に少しずつGC
		}
		
		// After a pause the layout update is held back for 5 frames, then resumes.
		if( m_waitScreenSizeUpdate == 0 ) {
			m_layout.Update();
		} else {
			--m_waitScreenSizeUpdate;
		}
		
		cSe.Update(); // SEのパラメータ更新
		cBgm.Update();
		cPauseManager.Update();
		cButtonReceiver.Update();
		cTouchEffect.Update();
		cResources.Update();
		cIconManager.Update();
		
		cEscape.Update();
	}
	
	private void OnApplicationPause( bool pauseStatus ) {
		if( pauseStatus ) {
			m_waitScreenSizeUpdate = 5;
		}
	}
	
    // FPS、メモリ量、GUI On/Off
    private void OnGUI()
    {
		if( cDebugSetting.isFpsIndicate || cDebugSetting.isMemIndicate ) {
			// 描画用行列
	        GUI.matrix = cLayout.instance.rightMatrix * m_scale;
			if( s_myGuiSkin != null ) { GUI.skin = s_myGuiSkin; }
	        GUI.Label(m_indicatorRect, m_indicatorText, s_indicatorStyle);
		}
		
        if( cDebugSetting.isGuiOnOff ) {
	        cLayout.GUILayoutCenter();
	        string text = "";
	        GUIStyle style = null;
	        // The button label names the action: while the GUI is on, it offers "GUI Off".
	        if ( m_guiOn )
	    	{
	        	text = "GUI Off";
	        	style = m_guiOnStyle;
	    	}
	        else
	    	{
	        	text = "GUI On";
	        	style = m_guiOffStyle;
	    	}
			if( s_myGuiSkin != null ) { GUI.skin = s_myGuiSkin; }
	        // Clicking flips m_guiOn and turns the GUI cameras on or off to match.
	        if ( GUI.Button(m_guiOnOffRect, text, style) )
	    	{
	        	m_guiOn = !m_guiOn;
	        	execGuiOnOff();
	    	}
		}
    }
    #endregion // Unity Life Cycle
    
	#region Method
	/// <summary>
	/// Creates the systems that survive scene loads. Reboot calls it again after SystemRemove.
	/// </summary>
	private void SystemSetup()
	{
        Handheld.use32BitDisplayBuffer = true;
        cSysInfo.Setup();
        cResources.Setup();
        cIconManager.Setup();
        cTexObj.Setup();
        cButtonReceiver.Setup();
        cPlayerWealth.setup();
        cPauseManager.Setup();
	}
	
	/// <summary>
	/// Takes systems down so that SystemSetup can build them again during Reboot.
	/// </summary>
	private void SystemRemove()
	{
        cPauseManager.Remove();
        cTouchEffect.End();
        cButtonReceiver.Remove();
        cTexObj.Remove();
        cIconManager.Remove();
        cResources.Remove();
    }
    //メインメニューに戻る更新処理
    public void Reboot()
    {
        // Coroutines are stopped first, so none runs against systems being removed.
        StopAllCoroutines();
        // システム削除
        SystemRemove();
        // 削除されないインスタンス作成
        SystemSetup();
        // オブジェクト破棄シーン遷移
        Application.LoadLevel(m_bootName);
    }
    
    private void openWWWError( cWWW www )
    {
        if( m_errorWWW == null ) {
            m_errorWWW = new List<cWWW>();
        }
        
        // Failed requests are collected while one error alert is open. The alert is shown only
        // when the list is empty, which means only for the first failure.
        if( m_errorWWW.Count == 0 ) {	// 最初に開いたらアラートを表示
            string title = Localization.Get("Error_Message");
            string message = Localization.Get("Error_WWW_Failed");
            string button = Localization.Get("Label_MessageBox_Ok");
            cAlertView.Open(title, message, button, this.name, "WWWErrorCB");
        }
        
        // The same request is queued once, even if it reports failure again.
        if( m_errorWWW.Contains(www) == false ) {
            m_errorWWW.Add(www);	// 開いてたらエラーリスト追加
        }
    }
    // resume 再開処理です
    public void WWWErrorCB( string index )
    {
        // Button callback: retries every queued request, then clears the list so the next failure
        // opens a new alert.
        if( m_errorWWW != null ) {
            foreach( cWWW www in m_errorWWW ) {
                www.retry();
            }
            m_errorWWW.Clear();
        }
    }
    
    private void initGuiOnOff()
    {
        // The button sits at 386,10 with size 80x50, in the centered layout's coordinates.
        m_guiOnOffRect = new Rect(386.0f, 10.0f, 80.0f, 50.0f);
        
        // A 1x1 half-transparent green texture is the "on" button background. The "off" style has
        // clear text and no background.
        Texture2D tex = new Texture2D(1, 1);
        tex.SetPixel(0, 0, new Color(0.0f, 1.0f, 0.0f, 0.5f));
        tex.Apply();
        
        m_guiOnStyle = new GUIStyle();
        m_guiOnStyle.normal.background = tex;
        m_guiOnStyle.normal.textColor = Color.white;
        
        m_guiOffStyle = new GUIStyle();
        m_guiOffStyle.normal.textColor = Color.clear;
        
        m_guiMask = 1 << eLayer.GUI3D | 1 << eLayer.GUI_Divide;
        m_guiMask2 = ~m_guiMask;
        
        m_guiOn = true;
        
    }
    
    private void execGuiOnOff()
    {
        GameObject[] objects = FindObjectsOfType(typeof(GameObject)) as GameObject[];
        foreach( GameObject obj in objects )
        {
            Camera cam = obj.GetComponent<Camera>();
            if( cam != null) {
                // Only cameras that render at least one GUI layer and nothing outside the two GUI
                // layers are switched, so cameras that also render other layers stay on.
                if( ( cam.cullingMask & m_guiMask) != 0 ) {
                    if(( cam.cullingMask & m_guiMask2) == 0 ) {
                        cam.enabled = m_guiOn;
                    }
                }
            }
        }
    }
    
    // アイドリケーターの初期化
    private void initIndicator()
    {
        initMeasureFps();
        
        // The indicator is drawn at twice scale, so its 75x15 rect covers 150x30.
        m_scale = Matrix4x4.Scale(Vector3.one * 2.0f);
        m_indicatorRect = new Rect(351.5f, 0f, 75.0f, 15.0f);
        
        updateIndicator();
        
        Texture2D tex = new Texture2D(1, 1);
        tex.SetPixel(0, 0, new Color(0.0f, 0.0f, 0.0f, 0.5f));
        tex.Apply();
        
        s_indicatorStyle = new GUIStyle();
        s_indicatorStyle.normal.background = tex;
        s_indicatorStyle.normal.textColor = Color.white;
    }
    // FPS計測の初期化
    private void initMeasureFps()
    {
        m_measureFps = new cMeasureFps(0.5f);
        
        int frameRate = Application.targetFrameRate;
        // A negative target rate means no limit was set. 100 is then used as the starting minimum.
        if( frameRate < 0 ) {
            frameRate = 100;	// 20~30FPS以上はでないので
        }
        m_minFps = frameRate;
        m_frameRate = frameRate;
    }
    // アイドリケーターの更新
    private void updateIndicator()
    {
        StringBuilder sb = new StringBuilder();
        
        if( cDebugSetting.isFpsIndicate ) {
            // If targetFrameRate changed since the last measurement, the minimum is reset instead
            // of updated this frame.
            if( m_frameRate == Application.targetFrameRate ) {
                m_measureFps.Update();
                // 最小計測
                if( m_minFps > m_measureFps.FPS ) {
                    m_minFps = m_measureFps.FPS;
                }
            } else {
                initMeasureFps();
            }
            // Two lines: the current FPS and the lowest seen since the last reset.
            sb.AppendLine(string.Format("{0,5:0.00}FPS\n{1,5:0.00}FPS", m_measureFps.FPS, m_minFps));
        }
        
        if( cDebugSetting.isMemIndicate ) {
            sb.AppendLine(meminfo.ToString());
        }
        
        m_indicatorText = sb.ToString();
        
        // メモリ追加しても2行なら 15の倍数で変化
        switch( Application.loadedLevel ) {
        // In scenes 0 and 9 the rect height follows the text. AppendLine leaves a trailing
        // newline, so two lines split into 3 parts and give 15 * 2 = 30.
        case 0:
        case 9:
            int lines = m_indicatorText.Split('\n').Length;
            m_indicatorRect.height = 15.0f * ( lines - 1 );
            break;
        }
    }
    
    /// <summary>
    /// シーン読み込み完了時の処理
    /// </summary>
    private void OnLevelWasLoaded( int level )
    {
    	Logger.warning("★★★OnLevelWasLoaded(" + level + ")★★★");
    	
    	// Cameras in the new scene are turned off again if the GUI is toggled off.
    	if( m_guiOn == false ) { execGuiOnOff(); }
    	
    	cBgm.Unload();
    	cSceneManager.UnloadForScene();
    	
        // The instance may be null here, hence the check.
        NowLoading nowLoading = UniqueComponent<NowLoading>.Instance; // nullでも
        if( nowLoading != null && nowLoading.isShowing() ) {
            nowLoading.hide();
        }
        
        if( cDebugSetting.isFpsIndicate ) { // シーン毎にFPS計測を初期化
            initMeasureFps();
        }
    }

    // GUIの表示状態を取得.
    public bool isGuiOn() { return m_guiOn; }
    
    /// スタイルを返す
    public static GUIStyle getIndicatorStyle() { return s_indicatorStyle; }
    public static GUISkin getMyGuiSkin() { return s_myGuiSkin; }
	#endregion // Method
}
