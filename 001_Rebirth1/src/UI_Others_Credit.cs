/*
 * Credit screen whose only action selects the Others menu by key and then fades in.
 */
using UnityEngine;

public class UI_Others_Credit : MenuContents
{
    #region ボタンイベント

    // 「戻る」ボタンが押された時に呼ばれる
    public void onClick_Back()
    {
        Logger.info("Click => Help Back");
        UniqueComponent<MenuController>.Instance.select("Menu_Others");
        this.startFadeIn();
	}

    #endregion
}
