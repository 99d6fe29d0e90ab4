/*
 * Lets the player enter a friend's invite code once and shows the reward for doing so. onEnter
 * picks the reward to advertise, and setData draws one of two states from gv: already registered,
 * with the input hidden and the button disabled, or waiting for input. onClick_InviteCode checks
 * the text locally and then sends it through RequestHelper with this object as the listener, and
 * the server's answer comes back through onInputInviteCode or onInputInviteCodeFailed. On success
 * showResult records the code in gv, redraws through setData and offers to open the gift box.
 */
using Rebirth1.Model;
using Rebirth1.Network;
using UnityEngine;

public class UI_Others_InviteCode_RegisterCode : MenuContents, InputInviteCodeListener.IEventListener
{
    [SerializeField]
    private UIInput inviteCode;
    [SerializeField]
    private UILabel message;
    [SerializeField]
    private GameObject inputGuide;

    [SerializeField]
    private GameObject reward;
    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UISprite iconBackground;
    [SerializeField]
    private UISprite rarity;
    [SerializeField]
    private UILabel rewardName;
    [SerializeField]
    private UIButton registButton;

    [SerializeField]
    private UIAtlas iconAtlas;

    /// <summary>
    /// Reward advertised for entering a code. It is null when gv holds no such reward, which hides
    /// the reward panel and skips the popup in showResult.
    /// </summary>
    private gv.InviteInfoData.InputInviteCordRewardData InviteRewardData { get; set; }
    /// <summary>
    /// Localized reward name set by setData while input is still open, and reused by showResult's
    /// popup after the state has switched to registered.
    /// </summary>
    private string InviteRewardName { get; set; }

    private void Awake()
    {
        // Sets up the register button's label colouring once, when the object first wakes.
        UI_ButtonLabelColor.setActive(this.registButton, true, true);
    }

    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        // Only the first entry is used; a missing or empty list leaves InviteRewardData null.
        if (UniqueComponent<gv>.Instance.InviteInfo.InputInviteCordReward != null && UniqueComponent<gv>.Instance.InviteInfo.InputInviteCordReward.Count > 0)
        {
            this.InviteRewardData = UniqueComponent<gv>.Instance.InviteInfo.InputInviteCordReward[0];
        }
        else
        {
            this.InviteRewardData = null;
        }

        this.setData();

        this.startFadeIn();
    }

    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        base.onLeave(handler);
    }

    private void setData()
    {
        if (UniqueComponent<gv>.Instance.InviteInfo.IsInputInviteCode)
        {
            // In the registered state the field's value holds the formatted stored code, although
            // the field itself is hidden.
            this.inviteCode.value = string.Format(Localization.Get("Label_Menu_Otehrs_InviteCode_RegisterCode_IsInputLabel"), UniqueComponent<gv>.Instance.InviteInfo.InputInviteCode);
            this.inviteCode.gameObject.SetActive(false);
            this.inputGuide.gameObject.SetActive(false);
            this.message.text = Localization.Get("Message_Menu_Others_InviteCodeRegisterCode_Completed");
            this.reward.SetActive(false);
            this.registButton.isEnabled = false;
        }
        else
        {
            // In the open state the field is cleared on every setData, so coming back to the
            // screen discards earlier typing.
            this.inviteCode.value = string.Empty;
            this.inviteCode.gameObject.SetActive(true);
            this.inputGuide.gameObject.SetActive(true);
            this.message.text = Localization.Get("Label_Menu_Others_InviteCode_RegisterCode_InputMessage");
            this.registButton.isEnabled = true;

            if (this.InviteRewardData != null)
            {
                this.reward.SetActive(true);

                // Local sprites are used for gil, crystal and achievement points; any other item
                // gets an asset-bundle icon and a name from Name.
                switch (this.InviteRewardData.ItemType)
                {
                    case GameEnum.Item.Gil:
                        this.icon.atlas = this.iconAtlas;
                        this.icon.spriteName = "ic_gil_l";
                        this.InviteRewardName = Localization.Get("Label_Menu_Gift_Gil");
                        break;
                    case GameEnum.Item.Crystal:
                        this.icon.atlas = this.iconAtlas;
                        this.icon.spriteName = "ic_jem_l";
                        this.InviteRewardName = Localization.Get("Label_Menu_Gift_Jem");
                        break;
                    case GameEnum.Item.AchievementPoint:
                        this.icon.atlas = this.iconAtlas;
                        this.icon.spriteName = "ic_ap_l";
                        this.InviteRewardName = Localization.Get("Label_Menu_Gift_AP");
                        break;
                    default:
                        AssetBundleHelper.Instance.loadIcon(this.icon.gameObject, this.InviteRewardData);
                        this.InviteRewardName = Localization.Get(this.InviteRewardData.Name.ToString());
                        break;
                }

                this.iconBackground.spriteName = MenuHelper.getIconBgSpriteName(
                    this.InviteRewardData.ItemType,
                    (GameEnum.Rarity)this.InviteRewardData.Rarity,
                    (GameEnum.IconBackground)this.InviteRewardData.IconBackground
                    );
                this.rarity.spriteName = MenuHelper.getRaritySpriteName((GameEnum.Rarity)this.InviteRewardData.Rarity);

                // The name and count fill the same localized format the invite-friend screen uses
                // for its next reward.
                this.rewardName.text = string.Format(Localization.Get("Label_Menu_Others_InviteCode_InviteFriend_NextRewardName"), this.InviteRewardName, this.InviteRewardData.Count);
            }
            else
            {
                this.reward.SetActive(false);
            }
        }
    }

    /// <summary>
    /// Strips carriage returns and line feeds, so the code that is compared and sent is a single
    /// line.
    /// </summary>
    public void onSubmit_InputInviteCode()
    {
        this.inviteCode.value = this.inviteCode.value.Replace("\r", string.Empty).Replace("\n", string.Empty);
    }

    public void onClick_InviteCode()
    {
        // Checks run in order: first the player's own code by exact string match, then an empty or
        // blank value via MenuHelper.trimStringSpace. Only text that passes both is sent.
        Logger.info("Click => InviteCode");

        //自分のコードを入力できない
        if (this.inviteCode.value == UniqueComponent<gv>.Instance.My.InviteCode)
        {
            //自分のコードは入力できません
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Registed_My_InviteCode"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No);

            // Only this error empties the field; a blank entry is left as typed.
            this.inviteCode.value = string.Empty;
        }
        else if (string.IsNullOrEmpty(this.inviteCode.value) || MenuHelper.trimStringSpace(this.inviteCode.value).Length == 0)
        {
            //招待コードを入力してください
            UniqueComponent<MessageBox>.Instance.open(
              Localization.Get("Error_Message"),
              Localization.Get("Error_InviteCode_Input_String_Empty"),
              MessageBox.Kind.Ok, null, MessageBox.Selected.No);
        }
        else
        {
            // The text is sent as typed; trimming is used only for the blank check, so any
            // surrounding spaces are sent too.
            RequestHelper.inputInviteCode(this, this.inviteCode.value);
        }
    }

    public void onInputInviteCode(InputInviteCodeResponse response)
    {
        Logger.info("===call onInputInviteCodeSuccess===");

        // showResult runs before the PartyTrack event is sent, and it returns early if the screen
        // is no longer active.
        this.showResult();

        Partytrack.sendEvent(GameConfig.PartyTrack_Id_Invite);
    }

    public void onInputInviteCodeFailed(int errorCode)
    {
        Logger.error("===call onInputInviteCodeFailed===");

        // Each listed server code opens an error box with its own localized message; any other
        // code goes to MenuHelper.processCommonError.
        switch (errorCode)
        {
            case 221:
                UniqueComponent<MessageBox>.Instance.open(
                  Localization.Get("Error_Message"),
                  Localization.Get("Message_Menu_Others_InviteCode_AlreadyRegistered"),
                  MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 113:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Event_Not_Found"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 114:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Restricted_Player"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 115:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Restricted_Log_Update_Failed"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 116:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Code_Not_Available"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 117:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Reward_Already_Acquired"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 118:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Limit_Count_Exceeded"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 119:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Log_Update_Failed"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 120:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Reward_Receive_Failed"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 240:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invite_Reward_Invite_Mutually"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case 231:
                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invalid_Word"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            default:
                // The callback gets an error category: code 12 is only logged, the Title category
                // returns to the title scene, and anything else is logged.
                MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type) =>
                {
                    if (errorCode == 12)
                    {
                        Logger.error("ブリッジとの接続に失敗しました");
                    }
                    else if (type == CommonErrorHelper.Type.Title)
                    {
                        MenuHelper.changeSceneTitle();
                    }
                    else
                    {
                        Logger.error("その他エラー");
                    }
                });
                break;
        }
    }

    private void showResult()
    {
        // If the screen was left before the response arrived, the success is neither recorded in
        // gv nor shown.
        if (!this.gameObject.activeSelf)
        {
            return;
        }

        //入力完了
        UniqueComponent<gv>.Instance.InviteInfo.IsInputInviteCode = true;
        // The typed code must be read here, before setData replaces the field's value with the
        // formatted registered label.
        UniqueComponent<gv>.Instance.InviteInfo.InputInviteCode = this.inviteCode.value;
        // setData now takes the registered branch, which leaves InviteRewardName alone, so the
        // name set during onEnter is still there for the popup below.
        this.setData();

        if (this.InviteRewardData == null)
        {
            return;
        }


        // Choosing Yes opens the gift box menu; No is the default selection and only closes the
        // box.
        UniqueComponent<IconMessageBox>.Instance.open(
          string.Empty,
          string.Format(Localization.Get("Message_Menu_Others_InviteCodeRegisterCode_RegisterFinished"), InviteRewardName, InviteRewardData.Count),
          IconMessageBox.Kind.YesNo, (selected) =>
          {
              if (selected == IconMessageBox.Selected.Yes)
              {
                  UniqueComponent<MenuController>.Instance.select("Menu_Home_GiftBox", true);
              }
          }, IconMessageBox.Selected.No,
          "Label_MessageBox_Ok", "Label_Menu_Others_InviteCode_RegisterCode_MessageGoGiftBox", "Label_Menu_Others_InviteCode_RegisterCode_MessageClose");
        // The icon is set after open, from the same reward data the panel showed.
        UniqueComponent<IconMessageBox>.Instance.setIcon(this.InviteRewardData.ItemType, this.InviteRewardData, (GameEnum.Rarity)this.InviteRewardData.Rarity, (GameEnum.IconBackground)this.InviteRewardData.IconBackground);
        UniqueComponent<IconMessageBox>.Instance.setIconInfo(false, false, false, false);
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back");

        UniqueComponent<MenuController>.Instance.back();
    }

}
