using UnityEngine;

namespace AnimationOrTween
{
    /// <summary>
    /// トリガーの条件
    /// </summary>
    public enum Trigger
    {
        /// <summary>
        /// Trigger names pair with NGUI events; the True and False forms fire on one edge only.
        /// </summary>
        OnClick,

        ///	<summary>	マウスがオブジェクト上に或いは離れる	</summary>
        OnHover,
        ///	<summary>	オブジェクト上でボタンを押したり離したりする	</summary>
        OnPress,

        ///	<summary>	マウスがオブジェクト上にある	</summary>
        OnHoverTrue,
        ///	<summary>	マウスがオブジェクト上にない	</summary>
        OnHoverFalse,

        ///	<summary>	オブジェクト上でボタンを押す	</summary>
        OnPressTrue,
        ///	<summary>	オブジェクト上でボタンを離す	</summary>
        OnPressFalse,

        ///	<summary>	オブジェクトが選択状態になる或いはならない	</summary>
        OnActivate,
        ///	<summary>	オブジェクトが選択状態になる	</summary>
        OnActivateTrue,
        ///	<summary>	オブジェクトが選択状態にならない	</summary>
        OnActivateFalse,

        ///	<summary>	オブジェクトがダブルクリックされたら	</summary>
        OnDoubleClick,

        ///	<summary>	オブジェクトがフォーカス状態になる或いはならない	</summary>
        OnSelect,
        ///	<summary>	オブジェクトがフォーカス状態になる	</summary>
        OnSelectTrue,
        ///	<summary>	オブジェクトがフォーカス状態にならない	</summary>
        OnSelectFalse,
    };

    /// <summary>
    /// アニメーションの指定
    /// </summary>
    public enum Direction
    {
        ///	<summary>	逆向きで再生	</summary>
        Reverse = -1,
        ///	<summary>	逆向きと前方向できりかえる	</summary>
        Toggle = 0,
        ///	<summary>	前方向で再生	</summary>
        Forward = 1,
    };

    /// <summary>
    /// アニメーションの条件
    /// </summary>
    public enum EnableCondition
    {
        /// <summary>
        /// Whether a disabled target is enabled before it plays.
        /// </summary>
        DoNothing = 0,
        EnableThenPlay,
    };

    /// <summary>
    /// 非表示の条件
    /// </summary>
    public enum DisableCondition
    {
        /// <summary>
        /// The sign matches Direction: -1 disables after reverse, 1 after forward.
        /// </summary>
        DisableAfterReverse = -1,
        DoNotDisable = 0,
        DisableAfterForward = 1,
    };
}
