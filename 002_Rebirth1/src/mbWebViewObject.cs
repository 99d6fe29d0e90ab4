/*
 * Wraps an Android web-view Java plugin for a Unity GameObject. Init stores three C# callbacks and
 * creates the Java object, passing this GameObject's name to the plugin's Init. The public
 * CallFromJS, CallOnFinish and CallOnFail methods each take one string and forward to the stored
 * callbacks when those are set. Each method that talks to the plugin returns early until Init has
 * created it, and OnDestroy asks the Java side to destroy its view.
 */
using System;
using UnityEngine;

//---------------------------------------------------------------------------
//  <summary>
//    mbWebViewObject
//  </summary>
//---------------------------------------------------------------------------
public class mbWebViewObject : MonoBehaviour
{
    //-----------------------------------------------------------------------    
    //===========================================================================
    //【Private】
    //===========================================================================
    //-----------------------------------------------------------------------    
    private Action<string> m_callback;
    /// <summary>
    /// Set by Init, and null when the single-argument Init is used, in which case CallOnFinish does
    /// nothing.
    /// </summary>
    private Action m_onFinishCallback;
    /// <summary>
    /// Takes a code and two strings, and stays null under the single-argument Init.
    /// </summary>
    private Action<int, string, string> m_onFailCallback;

    /// <summary>
    /// Null until Init runs, and every method that calls into Java checks it first.
    /// </summary>
    AndroidJavaObject m_webView;	// android specific

    Vector2 offset;

    /// <summary>
    /// Local copy of the last value passed to SetVisibility, which starts false and is never read
    /// back from the plugin.
    /// </summary>
    bool m_visibility;

    //-----------------------------------------------------------------------
    /// <summary>
    /// WebViewオブジェクト初期化
    /// </summary>
    /// <param name="cb">cb</param>
    //-----------------------------------------------------------------------
    public void Init(
        Action<string> cb,
        Action finishcb,
        Action<int, string, string> failcb,
        string scheme = null)
    {
        m_callback = cb;
        m_onFinishCallback = finishcb;
        m_onFailCallback = failcb;

        offset = new Vector2(0.0f, 0.0f);

        m_webView = new AndroidJavaObject("net.gree.unitywebview.WebViewPlugin");
        // name is the GameObject's name read at this moment, so renaming the object afterwards
        // does not change what the plugin was given.
        m_webView.Call("Init", name);
    }

    public void Init(Action<string> cb)
    {
        // Only the JavaScript callback is set, so finish and fail events reach no handler.
        Init(cb, null, null, null);
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// SetCenterPositionWithScale
    /// </summary>
    /// <param name="center">center</param>
    /// <param name="size">size</param>
    //-----------------------------------------------------------------------
    public void SetCenterPositionWithScale(Vector2 center, Vector2 size)
    {
        if (m_webView == null) return;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// SetBackgroundColor
    /// </summary>
    /// <param name="color">color</param>
    /// <param name="opaque">不透明度</param>
    //-----------------------------------------------------------------------
    public void SetBackgroundColor(Color color, bool opaque)
    {
        if (m_webView == null) return;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// SetScrollable
    /// </summary>
    /// <param name="scrollable">スクロール可能かどうか</param>
    //-----------------------------------------------------------------------
    public void SetScrollable(bool scrollable)
    {
        if (m_webView == null) return;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// バウンスモード設定
    /// </summary>
    /// <param name="vertical">縦</param>
    /// <param name="horizontal">横</param>
    //-----------------------------------------------------------------------
    public void SetBounceMode(bool vertical, bool horizontal)
    {
        if (m_webView == null) return;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// SetDelaysTouchesEnable
    /// </summary>
    /// <param name="defferrable"></param>
    //-----------------------------------------------------------------------
    public void SetDelaysTouchesEnable(bool defferrable)
    {
        if (m_webView == null) return;
    }

    // オブジェクト破棄時のイベント
    void OnDestroy()
    {
        if (m_webView == null) return;
        // Only a plugin created by Init is destroyed, and if Init never ran there is no Java
        // object to release.
        m_webView.Call("Destroy");
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// SetMargins
    /// </summary>
    /// <param name="left">左</param>
    /// <param name="top">上</param>
    /// <param name="right">右</param>
    /// <param name="bottom">下</param>
    //-----------------------------------------------------------------------
    public void SetMargins(int left, int top, int right, int bottom)
    {
        if (m_webView == null) return;
        // The left and top margins are kept in offset before the same four values go to the
        // plugin.
        offset = new Vector2(left, top);
        m_webView.Call("SetMargins", left, top, right, bottom);
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 可視状態設定
    /// </summary>
    /// <param name="v">可視状態か</param>
    //-----------------------------------------------------------------------
    public void SetVisibility(bool v)
    {
        if (m_webView == null) return;
        // The flag is updated before the Java call, so GetVisibility reports the requested state
        // rather than one confirmed by the plugin.
        m_visibility = v;
        m_webView.Call("SetVisibility", v);
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// 可視状態判定
    /// </summary>
    /// <returns></returns>
    //-----------------------------------------------------------------------
    public bool GetVisibility()
    {
        // Returns false until SetVisibility has been called, and returns the last value set even
        // if Init never ran.
        return m_visibility;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// LoadURL
    /// </summary>
    /// <param name="url"></param>
    //-----------------------------------------------------------------------
    public void LoadURL(string url)
    {
        if (m_webView == null) return;
        // The URL string reaches the plugin exactly as given, with no checking or escaping in C#.
        m_webView.Call("LoadURL", url);
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// リロード
    /// </summary>
    //-----------------------------------------------------------------------
    public void ReloadURL()
    {
        if (m_webView == null) return;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    ///  コンテンツクリア
    /// </summary>
    //-----------------------------------------------------------------------
    public void ClearContent()
    {
        if (m_webView == null) return;
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// JS計算結果取得
    /// </summary>
    /// <param name="js">JS</param>
    //-----------------------------------------------------------------------
    public void EvaluateJS(string js)
    {
        if (m_webView == null) return;
        // Script runs by loading a javascript: URL, so js "f(1)" becomes "javascript:f(1)", and
        // this call returns nothing to C#.
        m_webView.Call("LoadURL", "javascript:" + js);
    }

    //-----------------------------------------------------------------------
    /// <summary>
    /// JSからのコールバック
    /// </summary>
    /// <param name="message">受け取るメッセージ</param>
    //-----------------------------------------------------------------------
    public void CallFromJS(string message)
    {
        // Without a callback, the message is dropped without any error.
        if (m_callback != null)
            m_callback(message);
    }

    /// <summary>
    /// The string argument is ignored because the finish callback takes no parameters.
    /// </summary>
    public void CallOnFinish(string a)
    {
        if (m_onFinishCallback != null)
            m_onFinishCallback();
    }

    public void CallOnFail(string message)
    {
        // Without a fail callback, nothing happens.
        if (m_onFailCallback != null)
        {
            int code = 0;
            string a = string.Empty;
            string b = string.Empty;

            m_onFailCallback(code, a, b);
        }
    }
}
