/*
 * Shows the player's invite code, the invites counted against the limit, and the next reward tier,
 * and offers ways to share or copy the code. onEnter reads everything from the gv singleton once,
 * so the screen does not refresh while it stays open. Each share handler formats a localized body
 * around the code and passes it through convertUnicodeToUtf8 before calling SendSocialMessage.
 */
using System.Text;
using UnityEngine;

public class UI_Others_InviteCode_InviteFriend : MenuContents
{
    [SerializeField]
    private UILabel inviteCode;
    [SerializeField]
    private UILabel inviteCount;

    [SerializeField]
    private UISprite icon;
    [SerializeField]
    private UISprite iconBackground;
    [SerializeField]
    private UISprite rarity;
    [SerializeField]
    private UILabel nextRewardCount;
    [SerializeField]
    private UILabel nextRewardName;
    [SerializeField]
    private GameObject facebookButton;
    [SerializeField]
    private UIAtlas iconAtlas;

    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        // The current count and the limit are passed to the localized format in that order.
        this.inviteCount.text = string.Format(Localization.Get("Label_Menu_Others_InviteCode_InviteFriend_InviteCountValue"), UniqueComponent<gv>.Instance.InviteInfo.InviteCount, UniqueComponent<gv>.Instance.InviteLimit);
        this.inviteCode.text = UniqueComponent<gv>.Instance.My.InviteCode;

        // Picks the first tier, in list order, whose threshold is above the current count; with
        // tiers 1, 3, 5 and a count of 3 it picks 5. This is the nearest tier only if the list is
        // in ascending order, and it stays null once every threshold is met.
        gv.InviteInfoData.InviteRewardData nextCountRewardData = null;
        foreach (var rewardData in UniqueComponent<gv>.Instance.InviteInfo.InviteReward)
        {
            if (rewardData.InviteCount <= UniqueComponent<gv>.Instance.InviteInfo.InviteCount)
            {
                continue;
            }

            nextCountRewardData = rewardData;
            break;
        }

        if (nextCountRewardData != null)
        {
            // Invites still needed: a threshold of 5 with a count of 3 shows 2.
            this.nextRewardCount.text = string.Format(Localization.Get("Label_Menu_Others_InviteCode_InviteFriend_NextRewardCount"), nextCountRewardData.InviteCount - UniqueComponent<gv>.Instance.InviteInfo.InviteCount);

            // Only the tier's first reward is shown; a tier with no rewards leaves the icon and
            // name as they were.
            if (nextCountRewardData.Rewards != null && nextCountRewardData.Rewards.Count > 0)
            {
                var reward = nextCountRewardData.Rewards[0];
                switch (reward.ItemType)
                {
                    // Gil, crystal and achievement points use fixed sprites from the local atlas;
                    // any other item has its icon loaded by AssetBundleHelper and its name looked
                    // up from reward.Name.
                    case GameEnum.Item.Gil:
                        this.icon.atlas = this.iconAtlas;
                        this.icon.spriteName = "ic_gil_l";
                        this.nextRewardName.text = string.Format(Localization.Get("Label_Menu_Others_InviteCode_InviteFriend_NextRewardName"), Localization.Get("Label_Menu_Gift_Gil"), reward.Count);
                        break;
                    case GameEnum.Item.Crystal:
                        this.icon.atlas = this.iconAtlas;
                        this.icon.spriteName = "ic_jem_l";
                        this.nextRewardName.text = string.Format(Localization.Get("Label_Menu_Others_InviteCode_InviteFriend_NextRewardName"), Localization.Get("Label_Menu_Gift_Jem"), reward.Count);
                        break;
                    case GameEnum.Item.AchievementPoint:
                        this.icon.atlas = this.iconAtlas;
                        this.icon.spriteName = "ic_ap_l";
                        this.nextRewardName.text = string.Format(Localization.Get("Label_Menu_Others_InviteCode_InviteFriend_NextRewardName"), Localization.Get("Label_Menu_Gift_AP"), reward.Count);
                        break;
                    default:
                        AssetBundleHelper.Instance.loadIcon(this.icon.gameObject, reward);
                        this.nextRewardName.text = string.Format(Localization.Get("Label_Menu_Others_InviteCode_InviteFriend_NextRewardName"), Localization.Get(reward.Name.ToString()), reward.Count);
                        break;
                        
                }
               
                // The background and rarity frame come from the reward's rarity and background
                // values, cast to the game enums.
                this.iconBackground.spriteName = MenuHelper.getIconBgSpriteName(
                    reward.ItemType,
                    (GameEnum.Rarity)reward.Rarity,
                    (GameEnum.IconBackground)reward.IconBackground
                    );
                this.rarity.spriteName = MenuHelper.getRaritySpriteName((GameEnum.Rarity)reward.Rarity);
            }
        }
        else
        {
            // All tiers reached: only the count label changes.
            this.nextRewardCount.text = Localization.Get("Label_Menu_Others_InviteCode_InviteFriend_NextRewardCountFinish");
        }

        // The Facebook button is shown only when gv reports Facebook as usable.
        this.facebookButton.SetActive(UniqueComponent<gv>.Instance.UsableFacebook);

        this.startFadeIn();
    }

    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        base.onLeave(handler);
    }

    public void onClick_Line()
    {
        Logger.info("Click => Line");

        var body = string.Format(Localization.Get("Message_Inherit_Line_Body"), UniqueComponent<gv>.Instance.My.InviteCode);

        SendSocialMessage.sendLine(this.convertUnicodeToUtf8(body));
    }

    public void onClick_Facebook()
    {
        Logger.info("Click => Facebook");

        var body = string.Format(Localization.Get("Message_Inherit_Facebook_Body"), UniqueComponent<gv>.Instance.My.InviteCode);

        SendSocialMessage.sendFacebook(this.convertUnicodeToUtf8(body));
    }

    public void onClick_Email()
    {
        Logger.info("Click => Email");

        string title = Localization.Get("Message_Inherit_Email_Title");
        string body = string.Format(Localization.Get("Message_Inherit_Email_Body"), UniqueComponent<gv>.Instance.My.InviteCode);

        SendSocialMessage.sendEMail(this.convertUnicodeToUtf8(title), this.convertUnicodeToUtf8(body));
    }

    public void onClick_Sms()
    {
        Logger.info("Click => Sms");

        var body = string.Format(Localization.Get("Message_Inherit_Sms_Body"), UniqueComponent<gv>.Instance.My.InviteCode);

        SendSocialMessage.sendSms(this.convertUnicodeToUtf8(body));
    }

    public void onClick_Reward()
    {
        Logger.info("Click => Reward");

        UniqueComponent<MenuController>.Instance.select("Menu_Others_InviteCodeReward", true);
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back");

        UniqueComponent<MenuController>.Instance.back();
    }

    /// <summary>
    /// Encodes the string as UTF-16, converts those bytes to UTF-8 and decodes them back to a .NET
    /// string. Well-formed text comes back with the same characters, while an unpaired surrogate
    /// comes back as the replacement character.
    /// </summary>
    private string convertUnicodeToUtf8(string unicode)
    {
        var bytes = Encoding.Unicode.GetBytes(unicode);

        var utf8Bytes = Encoding.Convert(Encoding.Unicode, Encoding.UTF8, bytes);
        
        return Encoding.UTF8.GetString(utf8Bytes);
    }

    public void onClick_CopyInviteCode()
    {
        // Copies the raw code, then shows an OK-only box with an empty title.
        Clipboard.setText(UniqueComponent<gv>.Instance.My.InviteCode);

        //コピー完了メッセージ
        UniqueComponent<MessageBox>.Instance.open(
          string.Empty,
          Localization.Get("Message_Menu_Others_InviteCode_CopyCode"),
          MessageBox.Kind.Ok, null, MessageBox.Selected.No);
    }
}
