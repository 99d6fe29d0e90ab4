/*
 * Redeems a serial code for gifts, switching between an input panel and a result panel. onEnter
 * shows the input panel with the gift-count message. A click checks the text locally and sends it,
 * and on success the returned gifts are built under giftParent and the result panel is shown. A
 * failure clears the field and shows a specific message or falls to the common error handler,
 * whose retry resends the code typed before clearing. Back from the result panel returns to input
 * instead of leaving the menu, and leaving the menu destroys the built gift items.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityLibs;

using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Others_SerialCode : MenuContents, InputSerialCodeListener.IEventListener
{
    [SerializeField]
    private UILabel inputMessage;

    [SerializeField]
    private UIInput serialCode;

    [SerializeField]
    private GameObject input;

    [SerializeField]
    private GameObject result;

    [SerializeField]
    private GameObject scrollView;

    [SerializeField]
    private GameObject giftParent;

    #region ===MenuContents Override===

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        // The localized detail text takes LimitedGiftCount as its {0} argument.
        this.inputMessage.text = String.Format(Localization.Get("Label_Menu_Other_SerialCode_Detail"), UniqueComponent<gv>.Instance.My.LimitedGiftCount);
        this.serialCode.value = String.Empty;

        // Routes the shared back button to onClick_Back so it can close the result panel first.
        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);
        this.input.SetActive(true);
        this.result.SetActive(false);

        startFadeIn();
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        base.onLeave(handler);

        destroyAllChilds(this.giftParent);
    }

    #endregion

    #region ===Common===

    public void onSubmit_InputSerialCode()
    {
        // Strips everything but ASCII letters and digits, e.g. "AB-12 cd" becomes "AB12cd".
        this.serialCode.value = Regex.Replace(this.serialCode.value, "[^0-9a-zA-Z]", string.Empty);
    }

    #endregion

    #region ===Events===

    public void onClick_SerialCode()
    {
        Logger.info("Click => SerialCode");

        // Rejects a null or empty value, and also one that is empty after trimStringSpace, such as
        // a code of only spaces.
        if(String.IsNullOrEmpty(this.serialCode.value) ||  MenuHelper.trimStringSpace(this.serialCode.value).Length == 0)
        {
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Input_String_Empty"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No);
            return;
        }

        // Any character that isn't single-byte stops the request with the invalid-word message.
        if(!MenuHelper.isSingleByteCharactersOnly(this.serialCode.value))
        {
            UniqueComponent<MessageBox>.Instance.open(
                Localization.Get("Error_Message"),
                Localization.Get("Error_Invalid_Word"),
                MessageBox.Kind.Ok, null, MessageBox.Selected.No);
            return;
        }

        RequestHelper.inputSerialCode(this, this.serialCode.value);
    }
    #endregion

    #region ===InputSerialCodeListener.IEventListener Override===
    public void onInputSerialCode(InputSerialCodeResponse response)
    {
        // Cleared so that a return to the input panel starts empty.
        this.serialCode.value = String.Empty;
        Logger.info("===call onInputSerialCodSuccess===");

        this.showGifts(response.getGifts);
    }

    public void onInputSerialCodeFailed(int errorCode)
    {
        // Copied before the field is cleared; the retry closure below uses this copy.
        string code = this.serialCode.value;
        this.serialCode.value = String.Empty;
        Logger.error("===call onInputSerialCodFailed===");

        switch (errorCode)
        {
            case ErrorCode.Error_Serial_Code_Not_Available:

                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Message_Menu_Others_SerialCode_SerialCodeNotAvailable"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case ErrorCode.Error_Already_Input_Serial_Code:

                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Message_Menu_Others_SerialCode_AlreadyInputSerialCode"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;
            case ErrorCode.Error_Invalid_Word:

                UniqueComponent<MessageBox>.Instance.open(
                    Localization.Get("Error_Message"),
                    Localization.Get("Error_Invalid_Word"),
                    MessageBox.Kind.Ok, null, MessageBox.Selected.No);
                break;

            default:

                MenuHelper.processCommonError(errorCode,
                    delegate (CommonErrorHelper.Type type) {
                        // A failed network connection is only logged. This test comes before the
                        // type checks, so for that code neither title nor retry happens, whatever
                        // type the handler passes.
                        if (errorCode == ErrorCode.Error_Network_Connection_Failed)
                        {
                            Logger.error("ブリッジとの接続に失敗しました");
                        }
                        else if (type == CommonErrorHelper.Type.Title)
                        {
                            MenuHelper.changeSceneTitle();
                        }
                        else if (type == CommonErrorHelper.Type.Retry)
                        {
                            // The field was already cleared above, so this retry sends the code
                            // kept before clearing.
                            RequestHelper.inputSerialCode(this, code);
                        }
                        else {
                            Logger.error("その他エラー");
                        }
                    }
                );
                break;
        }
    }
    #endregion

    #region ===SerialCodeItem===
    private void showGifts(List<Gift> gifts)
    {
        // The panels switch before the active check, so the result panel is set even when the
        // screen is no longer active, but then no gift items are built.
        this.input.SetActive(false);
        this.result.SetActive(true);

        if (!this.gameObject.activeSelf)
            return;

        // Removes the gifts of an earlier redemption before adding the new ones.
        base.destroyAllChilds(this.giftParent);

        foreach (Gift gift in gifts)
            UI_SerialCodeItem.create(this.giftParent, this.gameObject, gift);

        NGUIUtils.resetScroll(this.scrollView, this.giftParent);
    }
    #endregion

    #region ===ConfirmMessage==
    public void onClick_ReEnter()
    {
        Logger.info("Click => ReEnter");
        this.input.SetActive(true);
        this.result.SetActive(false);
    }

    public void onClick_GiftBox()
    {
        Logger.info("Click => GiftBox");
        UniqueComponent<MenuController>.Instance.select("Menu_Home_GiftBox", true);

    }
    #endregion

    #region ===Common===   
    public void onClick_Back()
    {
        Logger.info("Click => Back");
        // While results are shown, back returns to the input panel; only from the input panel does
        // it leave the menu.
        if (this.result.activeSelf)
            this.onClick_ReEnter();
        else
            UniqueComponent<MenuController>.Instance.back();
    }
    #endregion
}
