/*
 * Drives one message window and one separate filter window through static helpers on the
 * UniqueComponent instance. info formats a localized message and shows it tappable, with filter,
 * finger and window button. infoNoTap shows it without those. showFilter opens only the filter
 * window. Each show stores a callback. close hides both windows and runs the callback, dropping it
 * only when the callback did not reopen a window.
 */
using UnityEngine;

public class TutorialMessageBox : UniqueComponent<TutorialMessageBox> 
{
	public enum TutorialMessageBoxKind
	{
		Tap,
		NoTap,
	}

	public enum TutorialMessageBoxPosition
	{
		Top,
		Center,
		Bottom,
	}

	public delegate void TutorialMessageBoxCallback();

	/// <summary>
	/// UIラベル：名前のValue
	/// </summary>
	[SerializeField]
	UILabel nameValue;

	/// <summary>
	/// UIラベル：メッセージのValue
	/// </summary>
	[SerializeField]
	UILabel messageValue;

	/// <summary>
	/// UI：フィルター
	/// </summary>
	[SerializeField]
	GameObject fillter;

	/// <summary>
	/// UI：メッセージウィンドウ
	/// </summary>
	[SerializeField]
	GameObject messageWindow;

	/// <summary>
	/// 表示位置用のアンカー
	/// </summary>
	[SerializeField]
	UIAnchor[] messageWindowPositionAnchor;

	/// <summary>
	/// メッセージウィンドウ用のボタン
	/// </summary>
	[SerializeField]
	UIButton messageWindowButton;

	/// <summary>
	/// アイコンの指
	/// </summary>
	[SerializeField]
	GameObject iconFinger;

	/// <summary>
	/// 表示場所用のアンカー
	/// </summary>
	[SerializeField]
	UIAnchor messageWindowAnchor;

	/// <summary>
	/// UI：フィルターウィンドウ
	/// </summary>
	[SerializeField]
	GameObject filterWindow;

	/// <summary>
	/// UI：フィルターで使う指
	/// </summary>
	[SerializeField]
	GameObject fiterIconFinger;

	/// <summary>
	/// コールバック
	/// </summary>
	public TutorialMessageBoxCallback Callback
	{
		set;
		get;
	}

	/// <summary>
	/// 種類
	/// </summary>
	public TutorialMessageBoxKind Kind
	{
		set;
		get;
	}

	/// <summary>
	/// 初期化
	/// </summary>
	protected override void initialize()
	{
		// Both windows start hidden, so isOpen is false until a show call.
		messageWindow.SetActive( false );
		filterWindow.SetActive( false );
	}

	/// <summary>
	/// 開始時処理
	/// </summary>
	private void Start()
	{
	}

	/// <summary>
	/// ウィンドウボタンタップ
	/// </summary>
	public void onClick_Window()
	{
		// メッセージウィンドウを閉じる
		close( false );
	}

	/// <summary>
	/// ウィンドウを閉じる
	/// </summary>
	public void close( bool isTemporary = false )
	{
		Logger.info( "close()" );

		// Calling close when nothing is open does not run the callback.
		if( !isOpen() )
		{
			return;
		}

		// 閉じる
		messageWindow.SetActive( false );
		filterWindow.SetActive( false );

		// With isTemporary the windows are hidden but Callback neither runs nor is cleared, so a
		// later close still runs it.
		if( Callback != null && !isTemporary )
		{
			Callback();
			// The callback may open the next box; show then stores a new Callback, and it survives
			// because a window is open again. If the callback reopens a window without calling
			// show, the old Callback stays and runs on the next close.
			if( !isOpen() )
			{
				// Callbackを使い切った
				Callback = null;
			}
		}
	}

	/// <summary>
	/// 開いているかどうか
	/// </summary>
	public bool isOpen()
	{
		// activeInHierarchy also reports a window as closed when one of its parents is inactive.
		return messageWindow.activeInHierarchy || filterWindow.activeInHierarchy; 
	}

	/// <summary>
	/// メッセージのラベル設定
	/// </summary>
	public void setMessage( string m )
	{
		// データ設定
		messageWindow.SetActive( true );
		messageValue.text = Localization.Get( m );
	}

	public void setName( string name )
	{
		// データ設定
		messageWindow.SetActive( true );
		nameValue.text = Localization.Get( name );
	}

	/// <summary>
	/// The enum's integer value indexes messageWindowPositionAnchor, so that array needs its Top,
	/// Center and Bottom presets at 0, 1 and 2.
	/// </summary>
	public void setPosition( TutorialMessageBoxPosition kind )
	{
		// 場所アンカー
		switch( kind )
		{
			case TutorialMessageBoxPosition.Top: messageWindowAnchor.side = UIAnchor.Side.Top; break;
			case TutorialMessageBoxPosition.Center: messageWindowAnchor.side = UIAnchor.Side.Center; break;
			case TutorialMessageBoxPosition.Bottom: messageWindowAnchor.side = UIAnchor.Side.Bottom; break;
		}

		// Copies position and offsets from the preset for that side; for example, Bottom reads
		// element 2.
		messageWindowAnchor.transform.localPosition = messageWindowPositionAnchor[ ( int )kind ].transform.localPosition;
		messageWindowAnchor.relativeOffset = messageWindowPositionAnchor[ ( int )kind ].relativeOffset;
		messageWindowAnchor.pixelOffset = messageWindowPositionAnchor[ ( int )kind ].pixelOffset;
		messageWindowAnchor.enabled = true;
	}

	/// <summary>
	/// インフォメーションボックス(タップなし)
	/// </summary>
	/// <param name="messageId">メッセージID</param>
	/// <param name="okEvent">OKイベント</param>
	public static void infoNoTap( string name, string messageId, TutorialMessageBoxCallback okEvent = null, TutorialMessageBoxPosition pos = TutorialMessageBoxPosition.Bottom )
	{
		// Without string.Format, the localized text is used as it is, with no arguments filled in.
		string message = Localization.Get( messageId );

		// 場所
		UniqueComponent<TutorialMessageBox>.Instance.setPosition( pos );
		// 表示
		show( name, message, false, TutorialMessageBoxKind.NoTap, okEvent );
	}

	/// <summary>
	/// インフォメーションボックス
	/// </summary>
	/// <param name="messageId">メッセージID</param>
	/// <param name="okEvent">OKイベント</param>
	public static void info( string name, string messageId, TutorialMessageBoxCallback okEvent = null, TutorialMessageBoxPosition pos = TutorialMessageBoxPosition.Bottom, params object[] args )
	{
		// メッセージ
		string message = string.Format( Localization.Get( messageId ), args );

		// 場所
		UniqueComponent<TutorialMessageBox>.Instance.setPosition( pos );
		// 表示
		show( name, message, true, TutorialMessageBoxKind.Tap, okEvent );
	}

	/// <summary>
	/// 表示
	/// </summary> <param name="name">名前</param> <param name="message">メッセージ</param> <param name="isFillter">フィルターを出すか</param> <param name="kind">指を出すか</param> <param name="callback">コールバック</param>
	public static void show( string name, string message, bool isFillter, TutorialMessageBoxKind kind = TutorialMessageBoxKind.Tap, TutorialMessageBoxCallback callback = null )
	{
		// フィルター設定
		UniqueComponent<TutorialMessageBox>.Instance.messageWindow.SetActive( true );
		// Filter visibility is separate from kind: info turns it on, infoNoTap turns it off.
		UniqueComponent<TutorialMessageBox>.Instance.fillter.SetActive( isFillter );
		// Both the finger and the window button's enabled state follow this kind further down.
		UniqueComponent<TutorialMessageBox>.Instance.Kind = kind;

		// メッセージ
		UniqueComponent<TutorialMessageBox>.Instance.setMessage( message );
		UniqueComponent<TutorialMessageBox>.Instance.setName( name );

		// コールバック登録
		UniqueComponent<TutorialMessageBox>.Instance.Callback = callback;

		// 指
		UniqueComponent<TutorialMessageBox>.Instance.iconFinger.SetActive( kind == TutorialMessageBoxKind.Tap );

		// 当たり判定
		UniqueComponent<TutorialMessageBox>.Instance.messageWindowButton.isEnabled = kind == TutorialMessageBoxKind.Tap;
	}

	/// <summary>
	/// フィルター表示
	/// </summary> <param name="callback">コールバック</param>
	public static void showFilter( TutorialMessageBoxCallback callback = null )
	{
		// フィルター設定
		UniqueComponent<TutorialMessageBox>.Instance.filterWindow.SetActive( true );
		// Filter mode counts as Tap and shows the filter's own finger; the message window is left
		// as it is.
		UniqueComponent<TutorialMessageBox>.Instance.Kind = TutorialMessageBoxKind.Tap;

		// コールバック登録
		UniqueComponent<TutorialMessageBox>.Instance.Callback = callback;

		// 指
		UniqueComponent<TutorialMessageBox>.Instance.fiterIconFinger.SetActive( true );
	}
}
