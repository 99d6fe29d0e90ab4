/*
 * Shows the usage policy: on entry it routes the shared back button to leaving the menu, resets
 * the scroll of parent and fades in.
 */
using UnityEngine;
using UnityLibs;

public class UI_Others_UsePolicy : MenuContents
{
    [SerializeField]
    private GameObject parent;

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        UniqueComponent<CommonInformation>.Instance.setClickBackHandler(this.onClick_Back);
        NGUIUtils.resetScroll(this.parent);

        startFadeIn();
    }

    public void onClick_Back()
    {
        UniqueComponent<MenuController>.Instance.back();
    }
}
