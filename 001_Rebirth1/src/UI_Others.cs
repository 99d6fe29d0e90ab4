/*
 * The Others menu hub. Each button handler logs, then either asks MenuController to select a menu
 * by key or opens an external page with Application.OpenURL. onEnter defers initialize until the
 * tutorial's explanation step has ended, checking once per frame in a coroutine. initialize adds
 * the sign-in checker and may hide the invite button. Update polls the social platform's sign-in
 * state every frame and rewrites the sign-in button label only when that state changes, with
 * IsGpgsSignin remembering the last state shown.
 */
using UnityEngine;
using System.Collections;
using UnityLibs;
using Rebirth1.Sys;

public partial class UI_Others : MenuContents
{

    #region SerializeField
    [SerializeField]
    private GameObject[] CooperationButtons;

    [SerializeField]
    private GameObject serialCodeButton;

    [SerializeField]
    private GameObject gpgsButton;

    [SerializeField]
    private GameObject gpgsButtonMessage;

    [SerializeField]
    private GameObject dataBackupButton;

    [SerializeField]
    private GameObject inheritButton;
    #endregion


    // ゲームのログインチェッカー
    private GpgsChecker gpgsChecker;

    //ボタン押下時のメッセージウィンドウ
    static MessageBox.ClickEventHandler brm;


    #region プロパティ
    /// <summary>
    /// トロフィーサインイン完了状態の保持用
    /// </summary>
    private bool IsGpgsSignin { get; set; }
    #endregion

    #region onEnter

    //オーバーライド　開始時の挙動
    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);
        Logger.info("----Others onEnter---");

        // Outside the tutorial's explanation step setup runs at once; otherwise the coroutine
        // below repeats the check each frame.
        if (!UniqueComponent<UI_Tutorial>.Instance.isExplanationStep())
        {
            this.initialize();
        }
        else
        {
            this.StartCoroutine(this.waitExplanationStepFinish());
        }
    }
    /// <summary>
    /// チュートリアルの説明演出完結まで待つ
    /// </summary>
    private IEnumerator waitExplanationStepFinish()
    {
        // yield return 0 waits one frame per check, so initialize runs in the first frame after
        // the explanation step is over.
        while (UniqueComponent<UI_Tutorial>.Instance.isExplanationStep())
        {
            yield return 0;
        }
        this.initialize();
    }
    #endregion

    /// <summary>
    /// Starts the sign-in checker read by onClick_loginGpgs, hides the invite button where invites
    /// are off, and fades the screen in.
    /// </summary>
    private void initialize()
    {
        // The null check keeps a repeated onEnter from adding a second GpgsChecker.
        if (this.gpgsChecker == null)
        {
            this.gpgsChecker = this.gameObject.AddComponent<GpgsChecker>();
        }
        if (gv.Instance.UsableInvite == false)
        {
            this.inheritButton.SetActive(false);
        }
        this.startFadeIn();
    }

    /// <summary>
    /// IsGpgsSignin starts false, so the first frame with a signed-in user switches the label to
    /// the signed-in text, and a later sign-out flips it back to the sign-in prompt. Each label is
    /// written once per change, not every frame.
    /// </summary>
    void Update()
    {
        //未ログイン→ログインへの文言変更
        if (IsGpgsSignin == true && !UniqueComponent<SocialPlatforms>.Instance.isSignedIn())
        {
            IsGpgsSignin = false;
            NGUIUtils.setText(gpgsButtonMessage, Localization.Get("Label_Menu_Others_GPGS_Button"));
        }
        //ログイン済による文言変更
        else if (IsGpgsSignin == false && UniqueComponent<SocialPlatforms>.Instance.isSignedIn())
        {
            IsGpgsSignin = true;
            NGUIUtils.setText(gpgsButtonMessage, Localization.Get("Label_Menu_Other_Gpgs"));
        }
    }
    #region ボタンイベント

    public void onClick_Help()
    {
        Logger.info("Click => Help");

        Application.OpenURL("http://help.game-portal.example");
    }

    //「クレジット」ボタンが押された時に呼ばれる
    public void onClick_Credit()
    {
        Logger.info("Click => Credit");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_Credit");
    }

    //「ユーザ設定」ボタンが押された時に呼ばれる
    public void onClick_UserSetting()
    {
        Logger.info("Click => UserSetting");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_UserSetting");
    }

    //「利用規約」ボタンが押された時に呼ばれる
    public void onClick_UsePolicy()
    {
        Logger.info("Click => UsePolicy");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_UsePolicy");

    }

    //「シリアルコード」ボタンが押された時に呼ばれる
    public void onClick_SerialCode()
    {
        Logger.info("Click => SerialCode");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_SerialCode");
    }

    //「言語設定」ボタンが押された時に呼ばれる
    public void onClick_SelectLanguage()
    {
        Logger.info("Click => SelectLanguage");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_Language");
    }

    //「ゲーム設定」ボタンが押された時に呼ばれる
    public void onClick_GameSetting()
    {
        Logger.info("Click => GameSetting");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_GameSetting");
    }

    //「公式サイト」ボタンが押された時に呼ばれる
    public void onClick_OfficialSite()
    {
        Logger.info("Click => OfficialSite");

        Application.OpenURL("http://www.publisher.example/game/");
    }

    //「アチーブメント」ボタンが押された時に呼ばれる
    public void onClick_Achievement()
    {
        Logger.info("Click => Achievement");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_AchievementList");
    }

    //「Eマーク」ボタンが押された時に呼ばれる
    public void onClick_EMark()
    {
        Logger.info("Click => EMark");

        Application.OpenURL("http://bridge.publisher.example/?utm_source=game&utm_medium=app");
    }

    //「ライセンス」ボタンが押された時に呼ばれる
    public void onClick_License()
    {
        Logger.info("Click => License");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_License");
    }

    // サポート「ボタンが押された時に呼ばれる
    public void onClick_Support()
    {
        Logger.info("Click => Support");

        // The support address is read from gv at click time rather than fixed here.
        Application.OpenURL(UniqueComponent<gv>.Instance.SupportUrl);

    }

    // Gpgs「ボタンが押された時に呼ばれる
    public void onClick_loginGpgs()
    {
        // When Google Play services are available, a user the GpgsChecker reports as signed in
        // gets the achievements UI, and anyone else is sent to sign-in. Otherwise an OK-only
        // message box asks the user to sign in; it has an empty title and a callback that does
        // nothing. This branch reads gpgsChecker.isSignin, while the label in Update reads
        // SocialPlatforms directly.
        Logger.info("========isGooglePlayServicesAvailable========="+UniqueComponent<SocialPlatforms>.Instance.isGooglePlayServicesAvailable().ToString());

        //GooglePlayServices の利用が可能か？
        if (UniqueComponent<SocialPlatforms>.Instance.isGooglePlayServicesAvailable())
        {

            if (this.gpgsChecker.isSignin)
            {

                //実績画面表示
                Logger.info("==========SocialPlatforms-> showAchievement=============");
                UniqueComponent<SocialPlatforms>.Instance.showAchievement();
                
            }
             else
            {
                //ログオン
                Logger.info("==========SocialPlatforms-> signin=============");
                UniqueComponent<SocialPlatforms>.Instance.signin();
                
            }

        }
        else
        {
            //「Googleにログインして下さい」の表示
            UniqueComponent<MessageBox>.Instance.open(
                string.Empty,
                Localization.Get("Label_Menu_Other_Gpgs_Message"),
                MessageBox.Kind.Ok,
                selected => { },
                MessageBox.Selected.No,
                "Label_MessageBox_Ok",
                "Label_MessageBox_Yes",
                "Label_MessageBox_No");
        }
    }

    // データ引き継ぎ「ボタンが押された時に呼ばれる
    public void onClick_DataBackup()
    {
        Logger.info("Click => DataBackup");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_DataBackup");
    }

    // フレンドコード「ボタンが押された時に呼ばれる
    public void onClick_FriendCode()
    {
        Logger.info("Click => InviteCode");
        UniqueComponent<MenuController>.Instance.select("Menu_Others_InviteCode");
    }

    #endregion
    
}
