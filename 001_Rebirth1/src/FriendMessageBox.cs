/*
 * A single box for friend screens that opens as a Yes/No or Ok dialog and reports the pressed
 * button to one callback. Callers use ok, yesNo or addMessage, which all funnel into open; open
 * stores the kind and handler, switches the visible button group and hides the tutorial step. Each
 * button path ends in close(Selected), which hides the box, clears any user panel and the gasoline
 * value block, calls the handler and shows the tutorial step again. The create methods place a
 * user panel under otherUserObject while the box is open.
 */
using UnityEngine;
using System;
using System.Runtime.InteropServices;
using UnityLibs;
using Rebirth1.Model;

/// <summary>
/// フレンド用メッセージボックス
/// </summary>
public class FriendMessageBox : UniqueComponent<FriendMessageBox> {

  /// <summary>
  /// Boxの種別
  /// </summary>
  public enum Kind {
    YesNo,
    Ok
  }

  public enum Selected {
    Yes,
    No,
    Ok,
  }

  /// <summary>
  /// クリック時に返却される処理
  /// </summary>
  /// <param name="selected"></param>
  public delegate void ClickEventHandler(Selected selected);

  // ***************************************************
  // Properties
  // ***************************************************

  /// <summary>
  /// クリック時に返却されるデリゲート
  /// </summary>
  private ClickEventHandler Handler {
    // Replaced on every open, so a box reopened before closing reports only to the newer caller.
    // Null is allowed; close then only logs.
    get;
    set;
  }

  /// <summary>
  /// メッセージBox種別
  /// </summary>
  public Kind BoxKind {
    get;
    set;
  }

  /// <summary>
  /// メッセージ本文
  /// </summary>
  public string Message {
    get { return message.text; }
    set { message.text = value; }
  }

  /// <summary>
  /// キャプション文字
  /// </summary>
  public string Caption {
    get { return caption.text; }
    set { caption.text = value; }
  }

  /// <summary>
  /// チュートリアルを閉じないか
  /// </summary>
  public bool IsTutorialNotHide {
    // Applies to one open/close cycle. If set before open, the tutorial step is neither hidden on
    // open nor shown on close. close resets it to false, so callers must set it again for each
    // box.
    get;
    set;
  }

  // ***************************************************
  // field
  // ***************************************************
  [SerializeField]
  private UILabel message = null;

  [SerializeField]
  private UILabel okLabel = null;
  [SerializeField]
  private UILabel yesLabel = null;

  [SerializeField]
  private UILabel noLabel = null;

  [SerializeField]
  private GameObject addStatus = null;

  [SerializeField]
  private GameObject addMessageValue = null;

  [SerializeField]
  private GameObject addMessageAddValue = null;

  [SerializeField]
  private GameObject addValueObject = null;

  [SerializeField]
  private UILabel caption = null;

  [SerializeField]
  private GameObject yesNoObject = null;
  [SerializeField]
  private GameObject confirmObject = null;

  [SerializeField]
  private GameObject otherUserObject = null;

  /// <summary>
  /// Local position for panels from createGvOtherUser and createFriendRequest; createFriendUser
  /// uses FriendUserObjectPosition, which has the same default.
  /// </summary>
  [SerializeField]
  private Vector3 otherUserObjectPosition = new Vector3(-225, 0, 0);
  [SerializeField]
  private Vector3 FriendUserObjectPosition = new Vector3(-225, 0, 0);

  /// <summary>
  /// Button pressed by onClick_Default; open sets it and forces Ok for Ok boxes.
  /// </summary>
  private Selected defaultSelect;

  // ***************************************************
  // 定数
  // ***************************************************

  /// <summary>
  /// Default Okボタン文言
  /// </summary>
  public const string Default_Ok_Text = "Label_MessageBox_Ok";

  /// <summary>
  /// Default Yesボタン文言
  /// </summary>
  private const string Default_Yes_Text = "Label_MessageBox_Yes";

  /// <summary>
  /// Default Noボタン文言
  /// </summary>
  private const string Default_No_Text = "Label_MessageBox_No";

  /// <summary>
  /// Default Cancelボタン文言
  /// </summary>
  public const string Default_Cancel_Text = "Label_Menu_Cancel";

  public enum AddValue {
    Up,
    Down,
  }

  // ***************************************************
  // Method
  // ***************************************************

  /// <summary>
  /// 返却処理のDefault実装
  /// </summary>
  /// <param name="selected"></param>
  private static void DefaultEventHandler(Selected selected) {
    Logger.info("[FriendMessageBox] Seleted => " + selected);
  }

  private void Start() {

    // The box stays hidden until a caller opens it.
    deactivate();
  }

  /// <summary>
  /// Box閉じて処理
  /// </summary>
  /// <param name="selected"></param>
  private void close(Selected selected) {
    // Teardown runs before the handler, so a handler that reopens the box gets a fresh box. The
    // tutorial step and IsTutorialNotHide are handled after the handler returns, so a flag set
    // inside the handler is cleared here.
    deactivate();
    destroyAllChilds(otherUserObject);
    addValueObject.SetActive(false);
    if (Handler == null) {
      Logger.info("[FriendMessageBox] No Target.");
    } else {
      Handler(selected);
    }

    // 非表示のチュートリアルを表示
    if (!IsTutorialNotHide && UI_Tutorial.Instance != null) {
      UI_Tutorial.Instance.showStep();
    }
    IsTutorialNotHide = false;
  }

  /// OkボックスならOk、それ以外はNoで閉じる
  public void close() {
    // Ignores defaultSelect, unlike onClick_Default.
    if (BoxKind == Kind.Ok) {
      close(Selected.Ok);
    } else {
      close(Selected.No);
    }
  }

  /// <summary>
  /// Ok Boxを開く
  /// </summary>
  /// <param name="caption">キャプション</param>
  /// <param name="message">メッセージ</param>
  /// <param name="okText">Ok文言</param>
  /// <param name="handler">処理</param>
  /// <param name="defaultSelect">デフォルト選択肢</param>
  public void ok(String caption, String message, [Optional, DefaultParameterValue(Default_Ok_Text)] String okText,
      [Optional, DefaultParameterValue(null)] ClickEventHandler handler,
      [Optional, DefaultParameterValue(Selected.No)] Selected defaultSelect) {
    // The Yes/No texts only fill open's parameter list; an Ok box never shows them.
    open(caption, message, Kind.Ok, handler, defaultSelect, okText, Default_Yes_Text, Default_No_Text);
  }

  /// <summary>
  /// YesNo Boxを開く
  /// </summary>
  /// <param name="caption">キャプション</param>
  /// <param name="message">メッセージ</param>
  /// <param name="yesText">Yes文言</param>
  /// <param name="noText">No文言 </param>
  /// <param name="handler">処理</param>
  /// <param name="defaultSelect">デフォルト選択肢</param>
  public void yesNo(String caption, String message,
      [Optional, DefaultParameterValue(Default_Yes_Text)] String yesText,
      [Optional, DefaultParameterValue(Default_No_Text)] String noText,
      [Optional, DefaultParameterValue(null)] ClickEventHandler handler,
      [Optional, DefaultParameterValue(Selected.No)] Selected defaultSelect) {
    open(caption, message, Kind.YesNo, handler, defaultSelect, Default_Ok_Text, yesText, noText);
  }

  public void addMessage(
      AddValue addValue,
      String caption, String message,
       [Optional, DefaultParameterValue(Default_Yes_Text)] String yesText,
      [Optional, DefaultParameterValue(Default_No_Text)] String noText,
      [Optional, DefaultParameterValue(null)] ClickEventHandler handler,
      [Optional, DefaultParameterValue(Selected.No)] Selected defaultSelect) {

    // Adds the gasoline block: BeforeRecoverGasoline as the earlier value and a label formatted
    // with the current MaxGasoline. Up or Down chooses both the appended message key and the value
    // label key.
    var addMessage = String.Empty;
    var valueMessage = String.Empty;
    // addValueObject stays visible until close hides it.
    addValueObject.SetActive(true);
    NGUIUtils.setText(addStatus, Localization.Get("Label_Menu_Friend_GasolineValue"));
    NGUIUtils.setText(addMessageValue, gv.Instance.BeforeRecoverGasoline.ToString());

    addMessage = Localization.Get(
      addValue == AddValue.Up ? "Message_Friend_Result_MaxUpGas" : "Message_Friend_Result_MaxDownGas");
    valueMessage =
     Localization.Get(
      addValue == AddValue.Up ? "Label_Menu_Friend_GasolineAddValue_Up" : "Label_Menu_Friend_GasolineAddValue_Down");
    NGUIUtils.setText(addMessageAddValue, string.Format(Localization.Get(valueMessage), gv.Instance.My.MaxGasoline.ToString()));
    // The localized Up/Down sentence is appended to the caller's message with no separator.
    message += addMessage;
    open(caption, message, Kind.YesNo, handler, defaultSelect, Default_Ok_Text, yesText, noText);
  }
  /// <summary>
  /// Boxを開く
  /// </summary>
  /// <param name="caption">キャプション</param>
  /// <param name="message">メッセージ</param>
  /// <param name="kind">ボックス種別</param>
  /// <param name="okText">Ok文言</param>
  /// <param name="yesText">Yes文言</param>
  /// <param name="noText">No文言 </param>
  /// <param name="handler">処理</param>
  /// <param name="defaultSelect">デフォルト選択肢</param>
  public void open(
     String caption, String message, [Optional, DefaultParameterValue(Kind.Ok)] Kind kind,
     [Optional, DefaultParameterValue(null)] ClickEventHandler handler,
     [Optional, DefaultParameterValue(Selected.No)] Selected defaultSelect,
    String okText = Default_Ok_Text, String yesText = Default_Yes_Text, String noText = Default_No_Text) {

    // The button texts are localization keys resolved with Localization.Get. Caption and message
    // are shown as given.
    activate();
    Caption = caption;
    Message = message;
    BoxKind = kind;
    Handler = handler;
    // Only the button group matching BoxKind is active.
    if (kind == Kind.YesNo) {
      yesLabel.text = Localization.Get(yesText);
      noLabel.text = Localization.Get(noText);

      yesNoObject.SetActive(true);
      confirmObject.SetActive(false);

    } else {
      okLabel.text = Localization.Get(okText);

      yesNoObject.SetActive(false);
      confirmObject.SetActive(true);
    }
    // An Ok box has no Yes or No button, so its default is forced to Ok whatever the caller
    // passed.
    this.defaultSelect = kind == Kind.Ok ? Selected.Ok : defaultSelect;

    // チュートリアルを非表示に
    if (!IsTutorialNotHide && UI_Tutorial.Instance != null) {
      UI_Tutorial.Instance.hideStep();
    }
  }

  // **ボタンイベント **********************************
  // **************************************************
  /// <summary>
  /// 他ユーザー表示
  /// </summary>
  /// <param name="otherUser"></param>
  public void createGvOtherUser(gv.OtherUser otherUser) {
    // Earlier panels are removed first so they do not pile up; close also clears them.
    if (otherUserObject != null) {
      destroyAllChilds(otherUserObject);
      var userPanal = UI_OtherUser.create(gameObject, otherUserObject, otherUser, 0, false, false);
      userPanal.transform.localPosition = otherUserObjectPosition;
    }
  }

  public void createFriendUser(Rebirth1.Model.Friend friendUser) {
    if (otherUserObject != null) {
      destroyAllChilds(otherUserObject);
      var userPanal = UI_FriendListItem.create(gameObject, otherUserObject, friendUser, 0, false, false);
      userPanal.transform.localPosition = FriendUserObjectPosition;

    }
  }

  public void createFriendRequest(Rebirth1.Model.FriendRequest requestUser) {
    destroyAllChilds(otherUserObject);
    var RequestUserPanal = UI_FriendReceiveUser.create(gameObject, otherUserObject, requestUser, false);
    RequestUserPanal.transform.localPosition = otherUserObjectPosition;


  }

  /// <summary>
  /// Okボタン押下時
  /// </summary>
  public void onClick_Ok() {
    close(Selected.Ok);
  }

  /// <summary>
  /// Yesボタン押下時
  /// </summary>
  public void onClick_Yes() {
    close(Selected.Yes);
  }

  /// <summary>
  /// Noボタン押下時
  /// </summary>
  public void onClick_No() {
    close(Selected.No);
  }

  /// <summary>
  /// 選択されていた選択肢が選ばれる
  /// </summary>
  public void onClick_Default() {
    // A Yes/No box opened without a defaultSelect presses No here, because ok, yesNo, addMessage
    // and open all default it to No.
    switch (defaultSelect) {
      case Selected.Yes:
        onClick_Yes();
        break;
      case Selected.No:
        onClick_No();
        break;
      case Selected.Ok:
        onClick_Ok();
        break;
    }
  }
}
