/*
 * A panel that only fades in on entry. Its sort and filter buttons only log the click.
 */
using UnityEngine;


/// <summary>
/// 強化メニュー＞生成武器データ引き出しのパネルコンポーネント
/// </summary>
public class UI_Custom_Weapon_CreateWeapon : MenuContents
{
    /// <summary>
    /// ソートタイプラベル
    /// </summary>
    [SerializeField]
    private UILabel sort;

    /// <summary>
    /// ソート/フィルタ画面オブジェクト
    /// </summary>
    [SerializeField]
    private GameObject sortWindow;

    public override void onEnter(CompleteEventHandler handler)
    {
        base.onEnter(handler);

        // Nothing is loaded, so the fade-in starts right away.
        this.startFadeIn();
    }

    /// <summary>
    /// フィルタページへの遷移ボタンを押した際の処理
    /// </summary>
    public void onClick_Filter()
    {
        Logger.info("Click => Custom_CreateWeapon_Filter");
    }

    /// <summary>
    /// ソートページへの遷移ボタンを押した際の処理
    /// </summary>
    public void onClick_Sort()
    {
        Logger.info("Click => Custom_CreateWeapon_Sort");
    }
}
