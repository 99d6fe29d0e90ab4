/*
 * Shows information as a web view over the menu. onEnter loads gv.InformationUrl into an
 * mbWebViewObject, created on first use, and shows the WebViewMenu. onLeave hides the web view,
 * and back hides the menu and navigates back. createInformationList instead lays out Information
 * entries top to bottom with UI_Information.create and resets the scroll view.
 */
using System.Collections.Generic;
using Rebirth1.Model;
using System;
using Rebirth1.Network;
using UnityEngine;

public class UI_InformationList : MenuContents {

    [SerializeField]
    private GameObject scrollView;
    [SerializeField]
    private GameObject parent;

    [SerializeField]
    private int manualHeight;
    [SerializeField]
    private int topMargin;
    [SerializeField]
    private int bottomMargin;

    private GameObject webViewObject;
    private mbWebViewObject webView;

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);

        createInformationWebView(UniqueComponent<gv>.Instance.InformationUrl);

        startFadeIn();
    }

    public override void onLeave(CompleteEventHandler handler)
    {
        disableInformationWebView();

        base.onLeave(handler);
    }
    
	//***********************************************************
    private void createInformationList(List<Information> list)
    {
        destroyAllChilds(parent);
        // Entries with lower Priority come first.
        list.Sort((Information lhs, Information rhs) => { return (int)(lhs.Priority - rhs.Priority); });

        var beforePosition = Vector3.zero;
        var beforeHeight = 0f;

        foreach (var value in list)
        {
            // beforeHeight is passed by ref and updated on each call, so each entry sits the
            // previous entry's height below it.
            var g = UI_Information.create(parent, value, beforePosition, ref beforeHeight);
            beforePosition = g.transform.localPosition;
        }

        scrollView.GetComponent<UIScrollView>().ResetPosition();
        UnityLibs.NGUIUtils.resetScroll(scrollView);
    }

    private void createInformationWebView(string url)
    {
        // The web view is created and sized only once and then reused; later entries only reload
        // the URL and make it visible.
        if (webView == null)
        {
            webViewObject = new GameObject("WebView");
            webView = webViewObject.AddComponent<mbWebViewObject>();
            webView.Init(msg => {
                Logger.error(string.Format("CallFromJS{0}", msg));
            });
            // Margins scale design-space values to the screen with integer arithmetic:
            // manualHeight 1280, topMargin 160 and a 1920-pixel screen give 1920*160/1280 = 240.
            // manualHeight must not be zero.
            var top = Screen.height * topMargin / manualHeight;
            var bottom = Screen.height * bottomMargin / manualHeight;
            webView.SetMargins(0, top, 0, bottom);
        }

		webView.LoadURL(url);
        webView.SetVisibility(true);

        UniqueComponent<WebViewMenu>.Instance.show(gameObject, "onClick_Back");
    }

    private void disableInformationWebView()
    {
        if (webView != null)
        {
            // The web view is only hidden, not destroyed, so the next onEnter reuses it and just
            // loads the URL again.
            webView.SetVisibility(false);
        }
    }

    public void onClick_Back()
    {
        UniqueComponent<WebViewMenu>.Instance.hide();
        UniqueComponent<MenuController>.Instance.back();
    }
}
