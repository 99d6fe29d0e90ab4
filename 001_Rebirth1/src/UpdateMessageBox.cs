/*
 * A singleton dialog with either an OK button or Yes and No buttons, hidden from Start onward.
 * open shows it, fills localized texts and stores a handler, and every button goes through close,
 * which hides the box and calls that handler. The tutorial step is hidden on open and shown again
 * on close unless IsTutorialNotHide is set. Every close clears that flag.
 */
using UnityEngine;

public class UpdateMessageBox : UniqueComponent<UpdateMessageBox> 
{
    private const string Default_Ok_Text = "Label_UpdateMessageBox_Ok";
    private const string Default_Yes_Text = "Label_UpdateMessageBox_Yes";
    private const string Default_No_Text = "Label_UpdateMessageBox_No";


    [SerializeField]
	private UILabel	message;
	[SerializeField]
	private UILabel	storeMessage;
	[SerializeField]
	private UILabel	okLabel;
	[SerializeField]
	private UILabel	yesLabel;
	[SerializeField]
	private UILabel	noLabel;
    [SerializeField]
    private UILabel caption;
    [SerializeField]
    private GameObject yesNoObject;
    [SerializeField]
    private GameObject confirmObject;

    public delegate void ClickEventHandler(UpdateSelected UpdateSelected);
	public enum UpdateSelected
	{
		Yes,
		No,
        Ok,
	}

    public enum UpdateKind
	{
		YesNo,
        Ok,
	}
    
	/// <summary>
	/// Replaced by each open; if the box is still hidden after the handler returns, it is set to
	/// null.
	/// </summary>
	private ClickEventHandler Handler { get; set; }
    public UpdateKind BoxUpdateKind { get; set; }
    /// <summary>
    /// The choice that onClick_Default triggers; open forces it to Ok for OK boxes whatever the
    /// argument.
    /// </summary>
    private UpdateSelected defaultSelect;

    public string Message
    {
      get
      {
        return this.message.text;
      }
      set
      {
        this.message.text = value;
      }
    }

    public string Caption
    {
      get
      {
        return this.caption.text;
      }
      set
      {
        this.caption.text = value;
      }
    }

    /// <summary>
    /// When true, open leaves the tutorial step as it is and close does not restore it. Close
    /// resets the flag, so it must be set again before each open that needs it.
    /// </summary>
    public bool IsTutorialNotHide
    {
      get; 
      set;
    }

    private static void DefaultEventHandler(UpdateSelected UpdateSelected) {
        Logger.info("[UpdateMessageBox] Seleted => " + UpdateSelected);
    }
    // Use this for initialization
    void Start () {
        deactivate();
    }
	
    /// <summary>
    /// Deactivates first so a handler that calls open re-activates the box and installs its own
    /// handler, which the activeSelf check then keeps.
    /// </summary>
    private void close(UpdateSelected UpdateSelected)
    {
        deactivate();
        if (Handler != null)
        {
            Handler(UpdateSelected);
            //ハンドラ内で再表示された場合はハンドラを残すため activeSelf で判断
            if (!this.gameObject.activeSelf)
            {
                //念のためリセット
                Handler = null;
            }
        }
        else
        {
            Logger.info("[UpdateMessageBox] No Target.");
        }

        if (!IsTutorialNotHide)
        {
          if(UI_Tutorial.Instance != null)
          {
            UI_Tutorial.Instance.showStep(true);
          }
        }
        IsTutorialNotHide = false;
    }

    /// <summary>
    /// Closes with no button press: an OK box reports Ok and a Yes/No box reports No.
    /// </summary>
    public void close()
	{
        if (BoxUpdateKind == UpdateKind.Ok)
        {
            close(UpdateSelected.Ok);
        }
        else
        {
            close(UpdateSelected.No);
        }
	}

	/// <summary>
	/// The defaultSelect argument has no effect here, since open replaces it with Ok for OK boxes.
	/// </summary>
	public void ok( string caption, string message, string okText = Default_Ok_Text, ClickEventHandler handler = null, UpdateSelected defaultSelect = UpdateSelected.No)
	{
		open( caption, message, UpdateKind.Ok, handler, defaultSelect, okText );
	}
	
	public void yesNo( string caption, string message, string yesText = Default_Yes_Text, string noText = Default_No_Text, ClickEventHandler handler = null, UpdateSelected defaultSelect = UpdateSelected.No )
	{
		// okText is not shown on Yes/No boxes; the default constant only fills its position so
		// yesText and noText can follow.
		open( caption, message, UpdateKind.YesNo, handler, defaultSelect, Default_Ok_Text, yesText, noText );
	}

	/// <summary>
	/// Caption, message and button texts are localization keys resolved through Localization.Get,
	/// and the store message always comes from one fixed key. Opening an already open box
	/// overwrites Handler, so the earlier handler is no longer called.
	/// </summary>
	public void open( string caption, string message, UpdateKind UpdateKind = UpdateKind.Ok, ClickEventHandler handler = null, UpdateSelected defaultSelect = UpdateSelected.No
                , string okText = Default_Ok_Text, string yesText = Default_Yes_Text, string noText = Default_No_Text )
	{
		activate();
      Caption = Localization.Get(caption);
		Message = Localization.Get(message);
		BoxUpdateKind = UpdateKind;
      Handler = handler;

      if (UpdateKind == UpdateKind.YesNo)
      {
          yesLabel.text = Localization.Get(yesText);
          noLabel.text = Localization.Get(noText);
          yesNoObject.SetActive(true);
          confirmObject.SetActive(false);
      }
      else
      {
          okLabel.text = Localization.Get(okText);
          yesNoObject.SetActive(false);
          confirmObject.SetActive(true);
      }
      storeMessage.text = Localization.Get("Label_App_Version_Move_GooglePlayStore_Message");
      this.defaultSelect = UpdateKind == UpdateKind.Ok ? UpdateSelected.Ok : defaultSelect;
      if(!IsTutorialNotHide)
      {
        if(UI_Tutorial.Instance != null)
        {
          UI_Tutorial.Instance.hideStep();
        }
      }
    }

    public void onClick_Ok()
	{
        close(UpdateSelected.Ok);
	}

    public void onClick_Yes()
    {
        close(UpdateSelected.Yes);
    }

    public void onClick_No()
    {
        close(UpdateSelected.No);
    }

    /// <summary>
    /// Acts as if the stored default button were pressed, so it goes through close and the handler.
    /// </summary>
    public void onClick_Default()
    {
        switch( defaultSelect ){
        case UpdateSelected.Yes:
            onClick_Yes();
            break;
        case UpdateSelected.No:
            onClick_No();
            break;
        case UpdateSelected.Ok:
            onClick_Ok();
            break;
        }
    }
}
