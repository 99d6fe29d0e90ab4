/*
 * A single dialog component that shows either a Yes/No button pair or one OK button, fills its
 * labels from localization keys, and reports the chosen button to callbacks when it closes.
 * Calling open, directly or through ok and yesNo, activates the box, sets caption, message and
 * kind, stores the handler, and hides the tutorial step. Every button and close() end in
 * close(Selected), which deactivates the box, calls the single Handler and then each entry of
 * HandlerList, and shows the tutorial step again. IsTutorialNotHide suppresses both the hide and
 * the show, and it is cleared on each close.
 */
using UnityEngine;
using System.Collections.Generic;

public class MessageBox : UniqueComponent<MessageBox> {

	public const string Default_Ok_Text = "Label_MessageBox_Ok";
	private const string Default_Yes_Text  = "Label_MessageBox_Yes";
	private const string Default_No_Text   = "Label_MessageBox_No";
	public const string Default_Cancel_Text = "Label_Menu_Cancel";

	public enum Kind {
		YesNo,	// はい/いいえ
		Ok,		// おｋ
	}

	public enum Selected {
		Yes,
		No,
		Ok
	}

	public delegate void ClickEventHandler(Selected selected);

	[SerializeField]
	private UILabel message;	// メッセージ
	[SerializeField]
	private UILabel okLabel;	// Okボタンのラベル
	[SerializeField]
	private UILabel yesLabel;	// Yesボタンのラベル
	[SerializeField]
	private UILabel noLabel;	// Noボタンのラベル
	[SerializeField]
	private UILabel caption;	// キャプション

	[SerializeField]
	private GameObject yesNoObject;		// はい/いいえ選択用
	[SerializeField]
	private GameObject confirmObject;	// OK選択用

	/// <summary>
	/// Handler holds the callback for a plain open and is replaced by the next plain open;
	/// HandlerList collects callbacks added with isHandlerStack, and both run on close.
	/// </summary>
	private ClickEventHandler Handler {get; set;}	// クリック時のイベントハンドラ
	private List<ClickEventHandler> HandlerList {get; set;}	// クリック時のイベントハンドラリスト
	public Kind BoxKind {get; set;}		// ボックスの種類
	public string Message {
		get { return this.message.text; }
		set { this.message.text = value; }
	}	// メッセージ
	public string Caption {
		get { return this.caption.text; }
		set { this.caption.text = value; }
	}	// キャプション
	public bool IsTutorialNotHide { get; set; }

	/// <summary>
	/// The button that onClick_Default presses; open forces it to Ok for an OK box.
	/// </summary>
	private Selected defaultSelect;

	// --------------------------------------

	private static void DefaultEventHandler(MessageBox.Selected selected) {
		Logger.info("[MessageBox] Seleted => " + selected);
	}

	// --------------------------------------

	private void Start() {
		// HandlerList stays null until Start runs, and both close and a stacked open use it.
		this.HandlerList = new List<ClickEventHandler>();
		deactivate();
	}

	private void close(Selected selected) {
		// UIを消す
		deactivate();

		// ハンドラを呼ぶ
		if (Handler == null) {
			Logger.info("[MessageBox] No Target.");
		} else {
			Handler(selected);

			// The handler is cleared only if the box is inactive after the handler runs; a handler
			// that reopened the box keeps the handler that its open set.
			if(!gameObject.activeSelf){
			  Handler = null;
			}
		}

		// The loop iterates over an array copy, so a handler that adds to HandlerList through a
		// stacked open doesn't change the list while it is enumerated. A stacked open with no
		// handler adds null, which is skipped.
		foreach(ClickEventHandler handler in HandlerList.ToArray()){
			if(handler == null){
				continue;
			}
			handler(selected);
		}
		// The list is kept when a handler reopened the box, so stacked handlers run again on the
		// next close.
		if(!gameObject.activeSelf){
			HandlerList.Clear();
		}

		if (! IsTutorialNotHide && UniqueComponent<UI_Tutorial>.Instance != null) {
			// tutorial show
			UniqueComponent<UI_Tutorial>.Instance.showStep(true);
		}

		// チュートリアル非表示フラグを落とす
		IsTutorialNotHide = false;
	}

	/// <summary>
	/// Closes without a button press: an OK box reports Ok, and a Yes/No box reports No, so it
	/// reads as declined.
	/// </summary>
	public void close() {
		if (this.BoxKind == Kind.Ok) {
			this.close(Selected.Ok);
		} else {
			this.close(Selected.No);
		}
	}

	// MessageBoxを開く
	public void ok(string caption, string message, string okText = Default_Ok_Text, ClickEventHandler handler = null, Selected defaultSelect = Selected.No) {
		// The defaultSelect passed here has no effect, because open forces Ok for Kind.Ok.
		this.open(caption, message, Kind.Ok, handler, defaultSelect, okText);
	}

	public void yesNo(string caption, string message, string yesText = Default_Yes_Text, string noText = Default_No_Text, ClickEventHandler handler = null, Selected defaultSelect = Selected.No) {
		// The OK label key is only a placeholder, since a Yes/No box never sets okLabel.
		this.open(caption, message, Kind.YesNo, handler, defaultSelect, Default_Ok_Text, yesText, noText);
	}

	public void open(string caption,
					 string message,
					 Kind kind = Kind.Ok,
					 ClickEventHandler handler = null,
					 Selected defaultSelect = Selected.No,
					 string okText = Default_Ok_Text,
					 string yesText = Default_Yes_Text,
					 string noText = Default_No_Text,
					 bool isHandlerStack = false){
		activate();

		this.Caption = caption;	// キャプションセット
		this.Message = message;	// メッセージ本文セット
		this.BoxKind = kind;

		// When stacking is on, the stored single Handler is left as it was, so both can fire on
		// the next close.
		if (isHandlerStack) {
			this.HandlerList.Add(handler);
		} else {
			this.Handler = handler;	// ハンドラセット
		}

		if (kind == Kind.YesNo) {
			yesLabel.text = Localization.Get(yesText);
			noLabel.text = Localization.Get(noText);
			yesNoObject.SetActive(true);
			confirmObject.SetActive(false);
		}
		else {
			okLabel.text = Localization.Get(okText);
			yesNoObject.SetActive(false);
			confirmObject.SetActive(true);
		}

		// For example, yesNo with the default No makes onClick_Default call close(No), and ok
		// always makes it call close(Ok).
		this.defaultSelect = kind == Kind.Ok ? Selected.Ok : defaultSelect;

		// This pairs with the showStep call in close, so a tutorial step is hidden only while a
		// box is open.
		if (! IsTutorialNotHide && UniqueComponent<UI_Tutorial>.Instance != null) {
			// tutorial hide
			UniqueComponent<UI_Tutorial>.Instance.hideStep();
		}
	}

	// -------------------------------------------------------------------------
	// クリック時の処理

	public void onClick_Ok() {
		this.close(Selected.Ok);
	}

	public void onClick_Yes() {
		this.close(Selected.Yes);
	}

	public void onClick_No() {
		this.close(Selected.No);
	}

	/// <summary>
	/// Lets a generic back or confirm action press whichever button open picked as the default.
	/// </summary>
	public void onClick_Default() {
		switch (this.defaultSelect) {
			case Selected.Yes:
				this.onClick_Yes();
				break;
			case Selected.No:
				this.onClick_No();
				break;
			case Selected.Ok:
				this.onClick_Ok();
				break;
		}
	}
}
