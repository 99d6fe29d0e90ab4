/*
 * A result screen that fades in on entry; its re-enter and gift-box handlers only log the click.
 */
using UnityEngine;
public class UI_Others_SerialCodeResult : MenuContents {

    [SerializeField]
    private GameObject itemParent;

    #region ===MenuContents Override===
    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        startFadeIn();
    }
    #endregion

    #region ===ConfirmMessage==
    public void onClick_ReEnter()
    {
        Logger.info("Click => ReEnter");
    }

    public void onClick_GiftBox()
    {
        Logger.info("Click => GiftBox");
    }
    #endregion
}
