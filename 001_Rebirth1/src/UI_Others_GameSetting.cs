/*
 * Sound, gyro and push settings screen. Sliders convert between stored 0–100 volumes and 0–1
 * slider values and set the live channel volumes. Toggle buttons flip GameSetting flags and
 * refresh their labels, and both push flags are sent together to PushNotification. While the
 * screen is open the root UI_Tutorial object is hidden, and onLeave shows it again. Slider
 * handlers record which slider moved last, and Update plays one preview sound when the pointer is
 * released, then clears that record.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Sys;

public class UI_Others_GameSetting : MenuContents
{
    #region SerializeField
    [SerializeField]
    private UISlider bgmSlider;

    [SerializeField]
    private UISlider seSlider;

    [SerializeField]
    private UISlider voiceSlider;

    [SerializeField]
    private UILabel gyroValue;

    [SerializeField]
	private UILabel pushValue;

	[SerializeField]
	private UILabel pushRescueValue;

    [SerializeField]
    private AudioClip seClip;

    [SerializeField]
    private AudioClip[] voiceClips;

    #endregion

    /// <summary>
    /// Cached in onEnter so onLeave re-enables the same object it hid.
    /// </summary>
    private GameObject tutorial;
	

	#region プロパティ
	/// <summary>
	/// サウンド設定の初回起動状態の保持用
	/// </summary>
    private bool SoundSettingOnce { get; set; }

	/// <summary>
	/// 最後にデータ更新したスライダーの種類
	/// </summary>
    private LastChange lastChangeType;
	#endregion


    #region onEnter
    //オーバーライド　開始時の挙動
    public override void onEnter(CompleteEventHandler handler)
    {

        base.onEnter(handler);
        Logger.info("----GameSetting onEnter---");

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_BackButton);

        this.getSetting();

        // Reset after getSetting so the slider values just loaded are not treated as a user
        // change.
        lastChangeType = LastChange.None;

        // Makes the first Update clear lastChangeType again, dropping any change recorded before
        // that frame.
        SoundSettingOnce = true;

        tutorial = GameObject.Find("/UI_Tutorial");
        tutorial.SetActive(false);

        this.startFadeIn();
    }

    //オーバーライド　終了時の挙動
    public override void onLeave(CompleteEventHandler handler)
    {
        tutorial.SetActive(true);
        base.onLeave(handler);
    }


    #endregion

	//ゲーム中の設定を取得
    void getSetting()
    {
        // Cast to float first, because integer division would turn anything below 100 into 0; a
        // stored 75 becomes 0.75.
        bgmSlider.sliderValue = ((float)GameSetting.BgmVolume / 100);
        seSlider.sliderValue = ((float)GameSetting.SeVolume / 100);
        voiceSlider.sliderValue = ((float)GameSetting.VoiceVolume / 100);

        this.setGyroText();
		this.setPushNotificationText();
		this.setPushRescueText();
    }

	//ジャイロの表示変更
    private void setGyroText()
    {
		this.gyroValue.text = GameSetting.GyroSensor ? Localization.Get("Label_Menu_Others_GameSetting_GyroSensorOn") : Localization.Get("Label_Menu_Others_GameSetting_GyroSensorOff");
    }

	//プッシュ通知の表示変更
	private void setPushNotificationText()
	{
		this.pushValue.text = GameSetting.PushNotification ? Localization.Get("Label_Menu_Others_GameSetting_PushNotificationOn") : Localization.Get("Label_Menu_Others_GameSetting_PushNotificationOff");
	}

	//救援プッシュ通知の表示変更
	private void setPushRescueText()
	{
		this.pushRescueValue.text = GameSetting.PushRescue ? Localization.Get("Label_Menu_Others_GameSetting_PushNotificationOn") : Localization.Get("Label_Menu_Others_GameSetting_PushNotificationOff");
	}


    #region ボタンイベント
    //戻るボタン
    public void onClick_BackButton()
    {
        UniqueComponent<MenuController>.Instance.back();
    }

    //ジャイロボタンON
    public void onClick_GyroSensor()
    {

        Logger.info("Click => GyroSensorON");

        GameSetting.GyroSensor = !GameSetting.GyroSensor;

        this.setGyroText();

    }

	//プッシュ通知ボタンON
	public void onClick_PushNotification()
	{

		Logger.info("Click => PushNotificationON");

		GameSetting.PushNotification = !GameSetting.PushNotification;

		// Both flags are sent on either toggle, so PushNotification always gets the full pair.
		UniqueComponent<PushNotification>.Instance.setConfig (GameSetting.PushNotification, GameSetting.PushRescue);

		this.setPushNotificationText();
		
	}
	
	//救援プッシュ通知ボタンON
	public void onClick_PushRescue()
	{
		
		Logger.info("Click => PushNotificationON");
		
		GameSetting.PushRescue = !GameSetting.PushRescue;
		
		UniqueComponent<PushNotification>.Instance.setConfig (GameSetting.PushNotification, GameSetting.PushRescue);

		this.setPushRescueText();

	}


	//現在のBGMの音量を取得しサウンドシステムへ設定
    public void onValueChange_Bgm()
    {

        Logger.info("Change => BgmSliderValue");

        // The int cast cuts the fraction, so a slider at 0.756 stores 75 while the live volume
        // gets the exact 0.756.
        GameSetting.BgmVolume = (int)(bgmSlider.sliderValue * 100);
        Rebirth1.Sys.cBgm.volume = (bgmSlider.sliderValue);
        this.lastChangeType = LastChange.Bgm;

    }
	//SEの音量を取得しサウンドシステムへ設定
    public void onValueChange_Se()
    {

        Logger.info("Change => SeSliderValue");

        GameSetting.SeVolume = (int)(seSlider.sliderValue * 100);
        Rebirth1.Sys.cSe.volume = (seSlider.sliderValue);
        this.lastChangeType = LastChange.Se;


    }
	//ボイスの音量を取得しサウンドシステムへ設定
    public void onValueChange_Voice()
    {

        Logger.info("Change => VoiceSliderValue");

        GameSetting.VoiceVolume = (int)(voiceSlider.sliderValue * 100);
        Rebirth1.Sys.cVoice.volume = (voiceSlider.sliderValue);
        this.lastChangeType = LastChange.Voice;
    }

    #endregion


    void Update()
    {

        if (SoundSettingOnce == true)
        {
            lastChangeType = LastChange.None;
            this.SoundSettingOnce = false;
        }


        //ウィンドウのImGUI内をタッチ終了したら
        if (Input.GetMouseButtonUp(0))
        {
            // Bgm and Se both preview with seClip, Voice plays a random clip from voiceClips, and
            // None plays nothing.
            switch (lastChangeType)
            {
                case LastChange.Bgm:
                case LastChange.Se:
                    Logger.info("SE再生");
                    Rebirth1.Sys.cSe.PlayOneShot(seClip);

                    break;

                case LastChange.Voice:
                    Logger.info("VOICE再生");
                    // Picks the clip index with RandomRange, using voiceClips.Length - 1 as the
                    // upper bound.
                    int size = NGUITools.RandomRange(0, voiceClips.Length - 1);
                    Rebirth1.Sys.cVoice.Play(voiceClips[size]);
                    break;

                default:
                    break;

            }

            // Cleared after every release, so one drag plays at most one preview.
            this.lastChangeType = LastChange.None;
        }


    }

    enum LastChange
    {
        None = 0,
        Bgm,
        Se,
        Voice

    }
}
