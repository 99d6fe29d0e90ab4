/*
 * Shows a modal dialog with a localized caption and message, either Yes/No or a single OK button,
 * plus an item icon with rarity, background and status marks. open or yesNo activates the box,
 * fills the labels, stores the click handler and the default choice, and hides the tutorial step
 * overlay. The button callbacks and the public close all go through the private close, which
 * deactivates the box, calls the handler with the chosen Selected value and restores the overlay.
 * setTopMessage has to follow open, because open blanks the top message; setIcon and setIconInfo
 * only change sprites and marks.
 */
using UnityEngine;
using System.Runtime.InteropServices;
using GameEnum;

public class IconMessageBox : UniqueComponent<IconMessageBox> 
{
  /// <summary>
  ///   <para>表示するボタンの種類</para>
  /// </summary>
  public enum Kind
  {
    /// <summary>
    ///   <para>はい・いいえ</para>
    /// </summary>
    YesNo,

    /// <summary>
    ///   <para>OK</para>
    /// </summary>
    Ok
  }

  /// <summary>MessageBoxのボタンのイベントハンドラです。</summary>
  public delegate void ClickEventHandler(Selected selected);

  /// <summary>
  ///   <para>選ばれたボタンの種類</para>
  /// </summary>
  public enum Selected
  {
    /// <summary>
    ///   <para>はい</para>
    /// </summary>
    Yes,
    /// <summary>
    ///   <para>いいえ</para>
    /// </summary>
    No,
    /// <summary>
    ///   <para>OK</para>
    /// </summary>
    Ok
  }

  /// <summary>
  /// These are localization keys, not display text; open passes each one through Localization.Get.
  /// yesNo also passes the Ok key, which the YesNo branch of open ignores.
  /// </summary>
  public const string Default_Ok_Text = "Label_MessageBox_Ok";
  private const string Default_Yes_Text = "Label_MessageBox_Yes";
  private const string Default_No_Text = "Label_MessageBox_No";
  public const string Default_Cancel_Text = "Label_Menu_Cancel";

  /// <summary>
  /// Optional label: open blanks it and setTopMessage fills it, both only when it is assigned.
  /// </summary>
  [SerializeField]
  private UILabel topMessage = null;

  /// <summary>
  /// タイトルラベル
  /// </summary>
  [SerializeField]
  private UILabel message = null;

  /// <summary>
  /// OKのラベル
  /// </summary>
  [SerializeField]
  private UILabel okLabel = null;

  /// <summary>
  /// はいのラベル
  /// </summary>
  [SerializeField]
  private UILabel yesLabel = null;

  /// <summary>
  /// いいえのラベル
  /// </summary>
  [SerializeField]
  private UILabel noLabel = null;

  [SerializeField]
  private UIButton noButton = null;

  [SerializeField]
  private UILabel caption = null;

  /// <summary>
  /// Holds the Yes/No buttons; open turns on exactly one of this object and confirmObject,
  /// depending on Kind.
  /// </summary>
  [SerializeField]
  private GameObject yesNoObject = null;

  [SerializeField]
  private GameObject confirmObject = null;

  [SerializeField]
  private UISprite iconBg = null;

  /// <summary>
  /// For Gil, Crystal and AchievementPoint this object must carry a UISprite, which setIcon points
  /// at iconAtlas; every other item type gets its image through AssetBundleHelper.
  /// </summary>
  [SerializeField]
  private GameObject icon = null;

  [SerializeField]
  private GameObject isEquip = null;

  [SerializeField]
  private GameObject isProtect = null;

  [SerializeField]
  private GameObject isNew = null;

  [SerializeField]
  private UISprite rarity = null;

  [SerializeField]
  private UIAtlas iconAtlas = null;

  /// <summary>
  /// MessageBoxのボタンのイベントハンドル
  /// </summary>
  private ClickEventHandler Handler { get; set; }

  /// <summary>
  /// ダイアログの種類
  /// </summary>
  public Kind BoxKind { get; set; }

  /// <summary>
  ///   <para>タイトル</para>
  /// </summary>
  public string Message 
  {
    get { return this.message.text; }
    set { this.message.text = value; }
  }

  public string Caption
  {
    get { return this.caption.text; }
    set { this.caption.text = value; }
  }

  public bool IsTutorialNotHide { get; set; }

  /// <summary>
  /// Choice that onClick_Default reports; open sets it every time, and a Kind.Ok box forces it to
  /// Ok.
  /// </summary>
  private Selected defaultSelect;

  /// <summary>
  ///   <para>デフォルトのコールバック関数。受け取ったパラメータは特に使用しません。</para>
  /// </summary> 
  /// <remarks>
  ///   <para>open などで引数を渡さない時に使用します。</para>
  /// </remarks>
  /// <param name="selected">選択されたボタンの種類</param>
  private static void DefaultEventHandler(Selected selected) 
  {
      Logger.info("[MessageBox] Seleted => " + selected);
  }

  void Start()
  {
    // Hidden at start, so the box shows only after open activates it.
    base.deactivate();
  }

  /// <summary>
  /// Closing without a button press counts as the negative answer: Ok for an OK box, No for a
  /// Yes/No box.
  /// </summary>
  public void close()
  {
    if (this.BoxKind == Kind.Ok)
    {
      this.close(Selected.Ok);
    }
    else
    {
      this.close( Selected.No );
    }
  }

  private void close(Selected selected) 
  {
    // Deactivating before the handler runs lets the handler open the box again without this method
    // hiding it afterwards.
    base.deactivate();
    if (this.Handler == null) 
    {
      Logger.info("[MessageBox] No Target.");
    }
    else 
    {

      this.Handler(selected);
      
      // The handler is cleared only if the box is still inactive; if the callback reopened it,
      // open has installed a new handler that must be kept.
      if(!this.gameObject.activeSelf) 
      {
          this.Handler = null;
      }
    }

    // チュートリアルが再生中の場合、step画面ももどしておく
    if(!this.IsTutorialNotHide && UI_Tutorial.Instance != null)
    {
        UI_Tutorial.Instance.showStep(true);
    }
    // The flag covers a single open/close cycle; resetting it here means the next open hides the
    // tutorial step again unless a caller sets it first.
    this.IsTutorialNotHide = false;

  }

  /// <summary>
  /// Shortcut for open with Kind.YesNo; with no handler given, a click only logs that there is no
  /// target.
  /// </summary>
  public void yesNo( string caption, string message, [Optional, DefaultParameterValue( "Label_MessageBox_Yes" )] string yesText, [Optional, DefaultParameterValue( "Label_MessageBox_No" )] string noText, [Optional, DefaultParameterValue( null )] ClickEventHandler handler, [Optional, DefaultParameterValue( Selected.No )] Selected defaultSelect )
  {
    this.open( caption, message, Kind.YesNo, handler, defaultSelect, Default_Ok_Text, yesText, noText );
  }

  /// <summary>
  ///   <para>ダイアログボックスのオープン</para>
  /// </summary>
  /// <param name="message">表示するメッセージ</param>
  /// <param name="caption">表示キャプション</param>
  /// <param name="kind">表示するボタンの種類</param>
  /// <param name="defaultSelect">デフォルトのボタン</param>
  /// <param name="handler">クリックされた時のイベントハンドラ</param>
  public void open( string caption, string message, [Optional, DefaultParameterValue( Kind.Ok )] Kind kind, [Optional, DefaultParameterValue( null )] ClickEventHandler handler, [Optional, DefaultParameterValue( Selected.No )] Selected defaultSelect, string okText = Default_Ok_Text, string yesText = Default_Yes_Text, string noText = Default_No_Text)
  {
    base.activate(true);

    this.Caption = Localization.Get( caption );
    this.Message = Localization.Get( message );
    this.BoxKind = kind;

    this.Handler = handler;

    switch( kind )
    {
      case Kind.YesNo:
        this.yesLabel.text = Localization.Get( yesText );
        this.noLabel.text = Localization.Get( noText );
        this.yesNoObject.SetActive( true );
        this.confirmObject.SetActive( false );
        // While a tutorial is playing the No button is disabled, so only Yes can be clicked.
        this.noButton.isEnabled = UI_Tutorial.Instance == null || !UI_Tutorial.Instance.isPlayingTutorial();
        break;

      case Kind.Ok:
        this.okLabel.text = Localization.Get( okText );
        this.yesNoObject.SetActive( false );
        this.confirmObject.SetActive( true );
        break;
    }
    // An OK box ignores the defaultSelect argument; for example, open(c, m, Kind.Ok, h,
    // Selected.No) still makes onClick_Default report Ok.
    this.defaultSelect = ( kind == Kind.Ok ? Selected.Ok : defaultSelect );

    // チュートリアルが再生中なら、下のstep画面は隠しておく
    if(!this.IsTutorialNotHide && UI_Tutorial.Instance != null)
    {
        UI_Tutorial.Instance.hideStep();
    }

    // Clears any top message left from an earlier opening.
    if( this.topMessage != null )
    {
      this.topMessage.text = string.Empty;
    }
  }

  public void setIcon( GameEnum.Item itemType, Rebirth1.Model.IAssetBundleIcon iconData, GameEnum.Rarity rarity, [Optional, DefaultParameterValue( GameEnum.IconBackground.GilAndGem )] GameEnum.IconBackground iconBackground )
  {
    // Currency-like items use fixed sprites from the local atlas and ignore iconData.
    if ( itemType == GameEnum.Item.Gil || itemType == GameEnum.Item.Crystal || itemType == GameEnum.Item.AchievementPoint )
    {
      UISprite sprite = this.icon.GetComponent< UISprite >();
      sprite.atlas = this.iconAtlas;
      sprite.spriteName = ( itemType == GameEnum.Item.Gil ? "ic_gil_l" : ( itemType == GameEnum.Item.Crystal ? "ic_jem_l" : "ic_ap_l" ) );
    }
    else
    {
      // Every other item type loads its image from iconData through AssetBundleHelper, with no
      // completion callback.
      AssetBundleHelper.Instance.loadIcon( this.icon, iconData, null /*onComplete*/,null );
    }

    // Background and rarity sprites are set for every item type, the currency ones included.
    this.iconBg.spriteName = MenuHelper.getIconBgSpriteName( itemType, rarity, iconBackground );
    this.rarity.spriteName = MenuHelper.getRaritySpriteName( rarity );
  }

  public void setIconInfo( bool isEnableEquip, bool isEnableProtect, bool isEnableNew, bool isEnablePreset )
  {
    // The equip mark shows for the equipped item or a preset; the preset look applies only when
    // it is a preset but not the equipped one.
    this.isEquip.SetActive( isEnableEquip || isEnablePreset );
    MenuHelper.setPresetEquip( this.isEquip, !isEnableEquip && isEnablePreset );
    this.isProtect.SetActive( isEnableProtect );
    this.isNew.SetActive( isEnableNew );
  }

  public void setTopMessage( string message )
  {
    if( this.topMessage != null )
    {
      this.topMessage.text = message;
    }
  }

  public void onClick_Ok()
  {
      this.close( Selected.Ok );
  }

  public void onClick_Yes()
  {
      this.close( Selected.Yes );
  }

  public void onClick_No()
  {
      this.close( Selected.No );
  }

  /// <summary>
  /// Sends the press to the same path as the button matching defaultSelect, so the handler receives
  /// that Selected value.
  /// </summary>
  public void onClick_Default()
  {
    switch( this.defaultSelect )
    {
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
