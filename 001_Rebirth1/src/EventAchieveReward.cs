/*
 * Shows the reward window for an achieved event mission. open activates the window, fills it from
 * gv.Instance.EventMissionRewardGift and the selected mission data, and stores the callback.
 * close, reached from the window click, deactivates the window and invokes the callback. The first
 * gift decides the big icon, level and over-limit display, and every gift adds one line to the
 * message. The gift list is set to null once read, so it must be filled again before each open.
 */
using System;
using Debug = UnityEngine.Debug;
using UnityEngine;
using Rebirth1.GM;
using Rebirth1.Model;

/// <summary>
/// イベントミッション報酬受取画面クラス
/// </summary>
public class EventAchieveReward : UniqueComponent<EventAchieveReward>
{
    private const string ICON_SPRITE_NAME_GIL = "ic_gil_l";
    private const string ICON_SPRITE_NAME_CRYSTAL = "ic_jem_l";
    private const string ICON_SPRITE_NAME_ACHIEVEMENT_POINT = "ic_ap_l";
    private const string LABEL_OVER_COUNT_TEXT = "Label_Menu_Custom_Weapon_MakoCompose_OverLimit";
    private const string MESSAGE_GET_GIL = "Message_EventMissionSelect_GetGil";
    private const string MESSAGE_GET_CRYSTAL = "Message_EventMissionSelect_GetCrystal";
    private const string MESSAGE_GET_ACHIEVEMENT_POINT = "Message_EventMissionSelect_GetAchievementPoint";
    private const string MESSAGE_GET_ITEM = "Message_EventMissionSelect_GetItem";

    /// <summary>
    /// Invoked by close with no arguments; open may leave it null.
    /// </summary>
    public delegate void CompleteCallback();

    [SerializeField]
    private UISprite iconBg;
    [SerializeField]
    private GameObject icon;
    [SerializeField]
    private UISprite rarity;
    [SerializeField]
    private GameObject level;
    [SerializeField]
    private UILabel levelLabel;
    [SerializeField]
    private GameObject overLimit;
    [SerializeField]
    private UILabel overLimitLabel;
    [SerializeField]
    private UIAtlas iconAtlas;
    [SerializeField]
    private UILabel achieveTitleMessage;
    [SerializeField]
    private UILabel getItemMessage;

    /// <summary>
    /// Not cleared by close, so each call to close invokes the same callback again.
    /// </summary>
    private CompleteCallback Callback { get; set; }
    /// <summary>
    /// スタート
    /// </summary>
    private void Start()
    {
        this.deactivate();
    }

    /// <summary>
    /// 開く
    /// </summary>
    public void open( CompleteCallback callback = null )
    {
        // EventMissionRewardGift must hold at least one gift, because setData reads index 0.
        this.activate( true );
        this.setData();
        this.Callback = callback;
    }

    /// <summary>
    /// 閉じる
    /// </summary>
    public void close()
    {
        this.deactivate();

        if( this.Callback != null ) {
            this.Callback();
        }
    }

    private void setData()
    {
        // Only this first gift drives the icon, level, over-limit badge and frame sprites.
        Gift gift = gv.Instance.EventMissionRewardGift[0];
        // Gil, crystal and achievement points use fixed sprites from iconAtlas. Every other type
        // loads its icon through AssetBundleHelper.
        if(gift.ItemType == GameEnum.Item.Gil || gift.ItemType == GameEnum.Item.Crystal) {
            UISprite sprite = this.icon.GetComponent<UISprite>();
            sprite.atlas = this.iconAtlas;
            sprite.spriteName = gift.ItemType == GameEnum.Item.Gil ? ICON_SPRITE_NAME_GIL : ICON_SPRITE_NAME_CRYSTAL;
        } else if(gift.ItemType == GameEnum.Item.AchievementPoint) {
            UISprite sprite = this.icon.GetComponent<UISprite>();
            sprite.atlas = this.iconAtlas;
            sprite.spriteName = ICON_SPRITE_NAME_ACHIEVEMENT_POINT;
        } else {
            AssetBundleHelper.Instance.loadIcon( this.icon, MenuHelper.getAssetBundleModel( gift.ItemType, gift.AssetName ) );
        }
        // Level is shown only for weapons, bikes and materias, though the label text is always
        // written.
        this.level.SetActive( gift.ItemType == GameEnum.Item.Weapon || gift.ItemType == GameEnum.Item.Bike || gift.ItemType == GameEnum.Item.Materia );
        this.levelLabel.text = "LV" + gift.Level;
        // The badge shows only when CompositionCount is above zero, and the count fills the
        // localized format.
        this.overLimit.SetActive( gift.CompositionCount > 0 );
        this.overLimitLabel.text = string.Format( Localization.Get( LABEL_OVER_COUNT_TEXT ), gift.CompositionCount );
        this.iconBg.spriteName = MenuHelper.getIconBgSpriteName( gift.ItemType, gift.Rarity, gift.IconBackground );
        this.rarity.spriteName = MenuHelper.getRaritySpriteName( gift.Rarity );

        // 獲得情報
        this.achieveTitleMessage.text = string.Format( Localization.Get( gv.Instance.SelectedEventMissionData.AchieveRewardMessage ),
            gv.Instance.SelectedEventMissionData.Count.ToString() );

        // 獲得アイテム
        this.getItemMessage.text = string.Empty;
        // A newline is added only before lines after the first. For example, gil followed by an
        // item gives two lines joined by one newline, with no leading newline.
        foreach(Gift item in gv.Instance.EventMissionRewardGift) {
            if( !string.IsNullOrEmpty( this.getItemMessage.text ) ) {
                this.getItemMessage.text += "\n";
            }
            switch(item.ItemType) {
                case GameEnum.Item.Gil:
                    this.getItemMessage.text += string.Format( Localization.Get( MESSAGE_GET_GIL ), item.Count );
                    break;
                case GameEnum.Item.Crystal:
                    this.getItemMessage.text += string.Format( Localization.Get( MESSAGE_GET_CRYSTAL ), item.Count );
                    break;
                case GameEnum.Item.AchievementPoint:
                    this.getItemMessage.text += string.Format( Localization.Get( MESSAGE_GET_ACHIEVEMENT_POINT ), item.Count );
                    break;
                default:
                    // Other types format their localized name together with the count.
                    this.getItemMessage.text += string.Format( Localization.Get( MESSAGE_GET_ITEM ), Localization.Get( item.Name ), item.Count );
                    break;
            }
        }
        // The list is cleared only after every line has been built.
        gv.Instance.EventMissionRewardGift = null;
    }

    #region "ボタン操作"
    /// <summary>
    /// 報酬ウィンドウエリアのクリック時に呼ばれる
    /// </summary>
    public void onClick_RewardWindow()
    {
        // Logs the click, then closes, which runs the callback.
        Logger.info( "====onClick_RewardWindow====" );
        // ウィンドウを閉じる
        this.close();
    }
    #endregion
}
