/*
 * Copies a TweenAlpha's current value, scaled by tweenRate, into this object's UIRect alpha every
 * frame. The tween comes from a LinkedTweenAlpha_Parent when one is set or found, otherwise from
 * its own tweenAlpha.
 */
using UnityEngine;

/// <summary>
/// 親オブジェクトであるLinkedTweenAlpha_Parentの作るTweenAlphaを参照して、自分のツィーンをします
/// Parentからさらに参照を飛ばしてもらえばTweenRateで再生速度の制御も可能
/// </summary>
public class LinkedTweenAlpha_Child : MonoBehaviour {

	[SerializeField]
	private LinkedTweenAlpha_Parent parent;
	[SerializeField]
	private TweenAlpha tweenAlpha;
	private UIRect mRect;

	[SerializeField]
	private float tweenRate = 1.0f;


	void Start () {
		findParent ();
	}

	void OnEnable () {
		findParent ();
	}

	private void findParent(){
		// The parent search runs only when both references are empty, so an assigned tweenAlpha is
		// never replaced by a found parent.
		if (parent == null && tweenAlpha == null) {
			parent = NGUITools.FindInParents<LinkedTweenAlpha_Parent> (transform);
		}
	}

	/// <summary>
	/// Gets the cached UIRect
	/// </summary>
	
	public UIRect cachedRect
	{
		get
		{
			if (mRect == null)
			{
				mRect = GetComponent<UIRect>();

				if (mRect == null)
				{
					mRect = GetComponentInChildren<UIRect>();
				}
			}
			return mRect;
		}
	}
	/// <summary>
	/// Convenience shortcut for 'cachedRect.alpha'
	/// </summary>
	public float value
	{
		get
		{
			return cachedRect.alpha;
		}
		set
		{
			cachedRect.alpha = value;
		}
	}



	void Update () 
	{
		TweenAlpha tween = null;
		if (parent != null) {
			tween = parent.BaseTween;
		} else if (tweenAlpha != null) {
			tween = tweenAlpha;
		}

		if (tween != null) {
			// Example: a tween value of 0.8 with tweenRate 0.5 gives alpha 0.4.
			this.value = tween.value * tweenRate;
		}
	}
}
