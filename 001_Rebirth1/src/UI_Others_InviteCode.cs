/*
 * Hub screen for invite codes: two buttons switch to sibling menus, and a third opens a help page
 * in a native web view laid over the menu. The web view is created on first use and after that is
 * only hidden and shown, and onClick_Back closes it before leaving the screen.
 */
using UnityEngine;

public class UI_Others_InviteCode : MenuContents
{
    [SerializeField]
    private int manualHeight;
    [SerializeField]
    private int topMargin;
    [SerializeField]
    private int bottomMargin;

    private GameObject webViewObject;
    private mbWebViewObject webView;

    public override void onEnter(MenuContents.CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        this.startFadeIn();
    }

    public override void onLeave(MenuContents.CompleteEventHandler handler)
    {
        base.onLeave(handler);
    }

    public void onClick_Back()
    {
        Logger.info("Click => Back");

        // While the web view is visible, back only hides it; otherwise the menu goes back.
        if (this.webView != null && this.webView.GetVisibility())
        {
            closeWebView();
        }
        else
        {
            UniqueComponent<MenuController>.Instance.back();
        }
    }

    public void onClick_InviteSummary()
    {
        openWebView(Localization.Get("Url_Menu_Others_InviteCode_InviteSummary"));
    }

    public void onClick_InviteFriend()
    {
        Logger.info("Click => InviteFriend");

        UniqueComponent<MenuController>.Instance.select("Menu_Others_InviteCodeInviteFriend", true);
    }

    public void onClick_RegisterCode()
    {
        Logger.info("Click => RegisterCode");

        UniqueComponent<MenuController>.Instance.select("Menu_Others_InviteCodeRegisterCode", true);
    }

    private void openWebView(string url)
    {
        if (this.webView == null)
        {
            this.webViewObject = new GameObject("WebView");
            this.webView = this.webViewObject.AddComponent<mbWebViewObject>();
            this.webView.Init(msg =>
            {
                Logger.error(string.Format("CallFromJS{0}", msg));
            });

            // Margins are designed for a screen manualHeight tall and scaled to the real height;
            // topMargin 100 at manualHeight 960 on a 1920-high screen gives 200. Multiplying
            // before dividing keeps integer precision, and manualHeight must not be 0.
            int top = Screen.height * this.topMargin / this.manualHeight;
            int bottom = Screen.height * this.bottomMargin / this.manualHeight;
            this.webView.SetMargins(0, top, 0, bottom);
        }

        this.webView.LoadURL(url);
        this.webView.SetVisibility(true);

        // Passes this object and the name onClick_Back to the overlay menu, so its back control
        // uses the same handler.
        UniqueComponent<WebViewMenu>.Instance.show(this.gameObject, "onClick_Back");
    }

    private void closeWebView()
    {
        UniqueComponent<WebViewMenu>.Instance.hide();

        if (this.webView != null)
        {
            this.webView.SetVisibility(false);
        }
    }
}
