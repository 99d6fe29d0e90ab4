/*
 * Base for menu screens whose visibility runs through alpha and a fade state. onEnter activates
 * the object, reuses its UIPanel or UIWidget or adds a UIPanel at depth 2, points gv's loading
 * viewer at NowLoading, calls the handler at once, arms a one-shot fade-in and sets alpha to 0.
 * startFadeIn then moves FadeState to FadeInStart only on its first call after onEnter. onLeave
 * sets FadeOutStart, hides the GlobalFilter and calls its handler.
 */
using UnityEngine;

public class MenuContents : MyMonoBehaviour
{
    public enum Fade
    {
        ObjectDisable = 0,
        FadeInStart,
        FadeInNow,
        ObjectEnable,
        FadeOutStart,
        FadeOutNow
    }

    public delegate void CompleteEventHandler();

    private bool isFadeInOnlyOnce = false;

    public bool Enable
    {
        set
        {
            this.activate(value);
        }
    }

    public CompleteEventHandler Handler { get; set; }
    private UIPanel Panel { get; set; }
    private UIWidget Widget { get; set; }
    public Fade FadeState { get; set; }

    public float Alpha
    {
        // Panel wins over Widget when both exist; with neither, reads return 0 and writes do
        // nothing.
        get
        {
            if (Panel != null)
            {
                return Panel.alpha;
            }

            if (Widget != null)
            {
                return Widget.alpha;
            }

            return 0f;
        }
        set
        {
            if (Panel != null)
            {
                Panel.alpha = value;
            }
            else if (Widget != null)
            {
                Widget.alpha = value;
            }
        }
    }

    public void startFadeIn()
    {
        if (this.isFadeInOnlyOnce)
        {
            this.FadeState = Fade.FadeInStart;
            this.isFadeInOnlyOnce = false;
        }
    }

    protected virtual void animateNode() { }
    protected virtual void changeScene(string sceneName) { }

    public virtual void onEnter(CompleteEventHandler handler) 
    {
        this.Enable = true;

        this.Panel = this.gameObject.GetComponent<UIPanel>();
        this.Widget = this.gameObject.GetComponent<UIWidget>();

        if (this.Panel == null && this.Widget == null)
        {
            this.Panel = this.gameObject.AddComponent<UIPanel>();
            this.Panel.depth = 2;

        }

        UniqueComponent<gv>.Instance.HttpRequestLoadingViewer = UniqueComponent<NowLoading>.Instance;
        this.Handler = handler;
        // The handler runs synchronously, before alpha is reset to 0, so a null handler throws
        // here.
        this.Handler();

        this.isFadeInOnlyOnce = true;

        this.Alpha = 0f;
    }

    public virtual void onLeave(CompleteEventHandler handler) 
    {
        this.FadeState = Fade.FadeOutStart;
        UniqueComponent<GlobalFilter>.Instance.show(false);

        this.Handler = handler;
        this.Handler();
    }
}
