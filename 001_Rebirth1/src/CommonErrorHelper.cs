/*
 * Turns an error code into a one-button error dialog and reports which follow-up the caller should
 * take. process instantiates the helper prefab and stores the code and handler. Start then maps
 * the code to a localized message and a Type. Closing the dialog passes that Type to the handler
 * and then calls the base suicide, so each instance serves one error.
 */
using UnityEngine;

public class CommonErrorHelper : MyMonoBehaviour
{
    public delegate void CompleteHandler(CommonErrorHelper.Type type);

    public enum Type
    {
        None,
        Retry,
        Title,
    }

    private int Code
    {
        get;
        set;
    }

    private CommonErrorHelper.Type CurrentType
    {
        get;
        set;
    }

	/// <summary>
	/// 完了ハンドラ
	/// </summary>
    private CommonErrorHelper.CompleteHandler Handler
    {
        get;
        set;
    }

    /// <summary>
    /// The handler is invoked when the player dismisses the dialog, not when this returns; the
    /// returned object is the newly created helper.
    /// </summary>
    public static GameObject process(int code, CommonErrorHelper.CompleteHandler handler)
    {
        GameObject obj = PrefabFactory.create("Prefabs/Common/CommonErrorHelper", "CommonErrorHelper", null, true);
        CommonErrorHelper instance = obj.GetComponent<CommonErrorHelper>();
        // Setting Code here is in time because Unity calls Start before the object's first frame
        // update, not during instantiation.
        instance.Code = code;

        instance.Handler = handler;
        return obj;
    }

    private void Start()
    {
        // Codes without a case, for example 7, fall to unknown and yield Type.Title. Of the mapped
        // codes, 39 yields None, 202 and 225 yield Retry, and the rest yield Title.
        switch (this.Code)
        {
		// サーバーメンテナンス中です
        case 124:
            this.maintenance();
            break;

		// アカウントがロックされています(min.sr_err_account_locked)
        case 123:
            this.accoundLock();
            break;

        // ジェム数が不足しています
        case 39:
            this.notEnoughGem();
            break;
			
		// アセットバンドルの読み込みに失敗しました
		case 202:
			this.assetBundleLoadFailed();
			break;

		// アプリケーションがアクティブではありません(UniUWPWrapper.SessionTimeOut)	
		case 6:
			this.sessionTimeOut();
			break;

		// BRIDGE接続に失敗した場合
		case 12:
			this.bridgeConnectionFailed();
			break;
        // 現在のアプリケーションバージョンではゲームを続行することができません
        case 215:
            this.currentAppVersionNeedUpdate();
            break;
        // データの取得に失敗しました
        case 218:
            this.dataGetFailed();
            break;

		case 225:
			CommunicationFailed();
			break;

        default:
            this.unknown();
            break;
        }
    }

	/// <summary>
	/// サーバーメンテナンス中です
	/// </summary>
    private void maintenance()
    {
        this.showError(Localization.Get("Error_Maintenance"), CommonErrorHelper.Type.Title, false);
    }

	/// <summary>
	/// problems occurred, to end the game.
	/// なんらかの問題が発生、ゲームを終了してください
	/// </summary>
    private void unknown()
    {
        this.showError(Localization.Get("Error_Abnormality"), CommonErrorHelper.Type.Title, false);
    }

	/// <summary>
	/// アカウントがロックされています(min.sr_err_account_locked)
	/// </summary>
	private void accoundLock()
	{
		this.showError(Localization.Get("Error_Account_Lock"), CommonErrorHelper.Type.Title, false);
	}

	/// <summary>
	/// Nots the enough gem.
	/// ジェム数が不足しています
	/// </summary>
    private void notEnoughGem()
    {
        this.showError(Localization.Get("Error_Gem_Not_Enough"), CommonErrorHelper.Type.None, false);
    }

    // アセットバンドルの読み込みに失敗しました
    private void assetBundleLoadFailed()
    {
        // Only this path passes true for isHandlerStack; every other message uses false.
        this.showError(Localization.Get("Error_Asset_Bundle_Load_Failed"), CommonErrorHelper.Type.Retry, true);
    }


	/// <summary>
	/// アプリケーションがアクティブではありません(UniUWPWrapper.SessionTimeOut)
	/// </summary>
	private void sessionTimeOut()
	{
		this.showError(Localization.Get("Error_Session_Time_Out"), CommonErrorHelper.Type.Title, false);
	}

	/// <summary>
	/// Bridges the connection failed.
	/// </summary>
	public void bridgeConnectionFailed()
	{
		this.showError(Localization.Get("Error_BRIDGE_Connection_Failed"), CommonErrorHelper.Type.Title, false);
	}

    /// <summary>
    /// 古いバージョンである旨のリターンコードを受け取った場合。
    /// リトライアウトで再度ログインする。
    /// </summary>
    public void currentAppVersionNeedUpdate()
    {
        this.showError(Localization.Get("Error_Current_App_Version_Need_Update"), CommonErrorHelper.Type.Title, false);
    }

    /// <summary>
    /// データの取得に失敗しました
    /// </summary>
    public void dataGetFailed()
    {
        this.showError(Localization.Get("Error_Data_Get_Failed"), CommonErrorHelper.Type.Title, false);
    }

	/// <summary>
	/// 通信失敗時のエラーメッセージ
	/// </summary>
	public void CommunicationFailed()
	{
		this.showError(Localization.Get("Error_Network_Connection_Failed"), CommonErrorHelper.Type.Retry, false);
	}

    /// <summary>
    /// エラーメッセージを出す
    /// </summary>
    /// <param name="message"></param>
    /// <param name="type"></param>
    /// <param name="isHandlerStack">コールバック先がハンドラスタックを増やすか＝isNotPreviouds</param>
    private void showError(string message, CommonErrorHelper.Type type, bool isHandlerStack = false)
    {
        // CurrentType is kept for onComplete, since the MessageBox callback receives only the
        // selected button.
        CurrentType = type;

        // The dialog is Ok-only, and onComplete ignores which button was reported.
        UniqueComponent<MessageBox>.Instance.open(
			Localization.Get("Error_Message"),
            message,
            MessageBox.Kind.Ok,
            new MessageBox.ClickEventHandler(onComplete),
            MessageBox.Selected.No,
            "Label_MessageBox_Ok",
            "Label_MessageBox_Yes",
            "Label_MessageBox_No",
            isHandlerStack);
    }

    private void onComplete(MessageBox.Selected selected)
    {
        // The handler runs before suicide is called. It receives the Type chosen in Start,
        // whichever button closed the dialog.
        this.Handler(CurrentType);
        base.suicide();
    }
}
