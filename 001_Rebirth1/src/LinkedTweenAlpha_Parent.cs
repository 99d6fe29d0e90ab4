/*
 * Holds the TweenAlpha that LinkedTweenAlpha_Child objects below it read each frame.
 */
using UnityEngine;

/// <summary>
/// LinkedTweenAlphe_Childが参照する親オブジェクトとなります。
/// コンポーネントをアタッチしており尚且つ、BaseTweenにTweenAlphaが設定されている場合のみ子供のアルファ参照が動作します
/// </summary>
public class LinkedTweenAlpha_Parent : MonoBehaviour {
	[SerializeField]
	public TweenAlpha BaseTween;
}
