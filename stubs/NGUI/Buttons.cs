// Stands in for NGUI's UIButton (colours, sprite, onClick run on a click) and UIButtonScale.
using System.Collections.Generic;
using UnityEngine;

public class UIButton : MonoBehaviour
{
	public static UIButton current;

	public Color disabledColor = Color.grey;
	public List<EventDelegate> onClick = new List<EventDelegate>();

	Color mDefaultColor = Color.white;
	bool mDefaultSet;
	string mNormalSprite;
	bool mEnabled = true;

	public Color defaultColor
	{
		get { InitDefault(); return mDefaultColor; }
		set { mDefaultColor = value; mDefaultSet = true; }
	}

	public string normalSprite
	{
		get { return mNormalSprite; }
		set
		{
			mNormalSprite = value;
			UISprite sp = GetComponent<UISprite>();
			if (sp != null) sp.spriteName = value;
		}
	}

	public bool isEnabled
	{
		get { return enabled && mEnabled; }
		set { InitDefault(); mEnabled = value; UpdateColor(); }
	}

	void InitDefault()
	{
		if (mDefaultSet) return;
		mDefaultSet = true;
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) mDefaultColor = w.color;
	}

	void UpdateColor()
	{
		UIWidget w = GetComponent<UIWidget>();
		if (w != null) w.color = mEnabled ? mDefaultColor : disabledColor;
	}

	public void ResetDefaultColor() { InitDefault(); UpdateColor(); }

	protected virtual void OnClick()
	{
		if (current != null || !isEnabled) return;
		current = this;
		try { EventDelegate.Execute(onClick); }
		finally { current = null; }
	}
}

/// <summary>
/// The body is empty here, unlike NGUI's UIButtonScale, which scales its target when the button is
/// hovered or pressed.
/// </summary>
public class UIButtonScale : MonoBehaviour { }
