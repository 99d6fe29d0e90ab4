// Stands in for NGUI's tweens: UITweener advancing with Time.deltaTime and running onFinished, and TweenAlpha/Scale/Position/Color.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style { Once, Loop, PingPong }

	public Style style = Style.Once;
	public float delay;
	public float duration = 1f;
	public List<EventDelegate> onFinished = new List<EventDelegate>();

	float mFactor;
	float mDirection = 1f;
	float mDelayLeft = -1f;

	public float tweenFactor { get { return mFactor; } set { mFactor = Mathf.Clamp01(value); } }

	protected virtual void Update()
	{
		float delta = Time.deltaTime;
		if (mDelayLeft < 0f) mDelayLeft = delay;
		if (mDelayLeft > 0f) { mDelayLeft -= delta; return; }

		// Time.deltaTime follows the time scale, while NGUI's tweener ignores it by default.
		// NGUI's tweener also eases the factor through its method and animation curve, where this
		// one steps linearly.
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop && mFactor > 1f) mFactor -= Mathf.Floor(mFactor);
		else if (style == Style.PingPong && (mFactor > 1f || mFactor < 0f))
		{
			mFactor = mFactor > 1f ? 2f - mFactor : -mFactor;
			mDirection = -mDirection;
		}

		if (style == Style.Once && (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f))
		{
			mFactor = Mathf.Clamp01(mFactor);
			OnUpdate(mFactor, true);
			enabled = false;
			mDelayLeft = -1f;
			EventDelegate.Execute(onFinished);
		}
		else OnUpdate(mFactor, false);
	}

	public void Play() { Play(true); }
	public void PlayForward() { Play(true); }
	public void PlayReverse() { Play(false); }

	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		enabled = true;
	}

	public void ResetToBeginning()
	{
		mDelayLeft = -1f;
		mFactor = mDirection < 0f ? 1f : 0f;
		OnUpdate(mFactor, false);
	}

	protected abstract void OnUpdate(float factor, bool isFinished);
}

public class TweenAlpha : UITweener
{
	public float from = 1f;
	public float to = 1f;

	public float value
	{
		get { UIRect r = GetComponent<UIRect>(); return r != null ? r.alpha : 1f; }
		set { UIRect r = GetComponent<UIRect>(); if (r != null) r.alpha = value; }
	}

	protected override void OnUpdate(float factor, bool isFinished) { value = Mathf.Lerp(from, to, factor); }
}

public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;
	public Vector3 to = Vector3.one;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localScale = Vector3.Lerp(from, to, factor); }
}

public class TweenPosition : UITweener
{
	public Vector3 from;
	public Vector3 to;

	protected override void OnUpdate(float factor, bool isFinished) { transform.localPosition = Vector3.Lerp(from, to, factor); }
}

public class TweenColor : UITweener
{
	public Color from = Color.white;
	public Color to = Color.white;

	protected override void OnUpdate(float factor, bool isFinished)
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = Color.Lerp(from, to, factor);
	}
}
