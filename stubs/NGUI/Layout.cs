// Stands in for NGUI's layout and value controls: UIGrid, UIScrollView, UIDragScrollView, SpringPanel, UISlider, UIScrollBar, UIToggle (a click flips it and sends its value to eventReceiver's functionName), UIInput, UIPopupList.
using System.Collections.Generic;
using UnityEngine;

public class UIGrid : MonoBehaviour
{
	public delegate void OnReposition();

	public enum Sorting { None, Alphabetic, Horizontal, Vertical, Custom }

	public Sorting sorting = Sorting.None;
	public int maxPerLine;
	public float cellWidth = 200f;
	public float cellHeight = 200f;
	public OnReposition onReposition;

	bool mReposition;

	public bool repositionNow { set { if (value) { mReposition = true; enabled = true; } } }

	// The active children, in the order the sorting gives.
	public BetterList<Transform> GetChildList()
	{
		BetterList<Transform> list = new BetterList<Transform>();
		foreach (Transform t in transform) if (t.gameObject.activeSelf) list.Add(t);
		if (sorting == Sorting.Alphabetic) list.Sort((a, b) => string.CompareOrdinal(a.name, b.name));
		else if (sorting == Sorting.Horizontal) list.Sort((a, b) => a.localPosition.x.CompareTo(b.localPosition.x));
		else if (sorting == Sorting.Vertical) list.Sort((a, b) => b.localPosition.y.CompareTo(a.localPosition.y));
		else if (sorting == Sorting.Custom) Sort(list);
		return list;
	}

	protected virtual void Sort(BetterList<Transform> list) { }

	protected virtual void Start() { Reposition(); }

	protected virtual void Update()
	{
		if (mReposition) Reposition();
		enabled = false;
	}

	// Lays the children out in rows of maxPerLine cells (one row when 0), left to right, top down.
	public virtual void Reposition()
	{
		mReposition = false;
		BetterList<Transform> list = GetChildList();
		for (int i = 0; i < list.size; ++i)
		{
			int x = maxPerLine > 0 ? i % maxPerLine : i;
			int y = maxPerLine > 0 ? i / maxPerLine : 0;
			list[i].localPosition = new Vector3(cellWidth * x, -cellHeight * y, list[i].localPosition.z);
		}
		if (onReposition != null) onReposition();
	}
}

[RequireComponent(typeof(UIPanel))]
public class UIScrollView : MonoBehaviour
{
	public enum Movement { Horizontal, Vertical, Unrestricted, Custom }

	public Movement movement = Movement.Horizontal;

	/// <summary>
	/// These do nothing in this stub, unlike NGUI's scroll view, which moves its panel's content
	/// and updates its scroll bars.
	/// </summary>
	public void ResetPosition() { }
	public void SetDragAmount(float x, float y, bool updateScrollbars) { }
	public void UpdateScrollbars(bool recalculateBounds) { }
}

public class UIDragScrollView : MonoBehaviour { }

// Eases its object's local position toward target, then runs onFinished.
public class SpringPanel : MonoBehaviour
{
	public delegate void OnFinished();

	public Vector3 target = Vector3.zero;
	public float strength = 10f;
	public OnFinished onFinished;

	protected virtual void Update()
	{
		Vector3 after = Vector3.Lerp(transform.localPosition, target, Mathf.Clamp01(strength * Time.deltaTime));
		if ((after - target).sqrMagnitude < 0.01f)
		{
			after = target;
			enabled = false;
		}
		transform.localPosition = after;
		if (!enabled && onFinished != null) onFinished();
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel sp = go.GetComponent<SpringPanel>();
		if (sp == null) sp = go.AddComponent<SpringPanel>();
		sp.target = pos;
		sp.strength = strength;
		sp.onFinished = null;
		sp.enabled = true;
		return sp;
	}
}

public class UIProgressBar : MonoBehaviour
{
	[SerializeField] float mValue = 1f;

	public float value { get { return mValue; } set { mValue = Mathf.Clamp01(value); } }
}

public class UISlider : UIProgressBar
{
	public float sliderValue { get { return value; } set { this.value = value; } }
}

public class UIScrollBar : UIProgressBar
{
	[SerializeField] float mSize = 1f;

	public float barSize { get { return mSize; } set { mSize = Mathf.Clamp01(value); } }
}

public class UIToggle : MonoBehaviour
{
	public bool value;
	public GameObject eventReceiver;
	public string functionName;

	public bool isChecked { get { return value; } set { this.value = value; } }

	void OnClick()
	{
		if (!enabled) return;
		value = !value;
		if (eventReceiver != null && !string.IsNullOrEmpty(functionName)) eventReceiver.SendMessage(functionName, value, SendMessageOptions.DontRequireReceiver);
	}
}

public class UIInput : MonoBehaviour
{
	string mValue = "";

	public string value { get { return mValue; } set { mValue = value ?? ""; } }
}

public class UIPopupList : MonoBehaviour
{
	public List<string> items = new List<string>();

	string mValue;

	/// <summary>
	/// This is always false here, as the stub has no open state, unlike NGUI, where it is true
	/// while the list is shown.
	/// </summary>
	public bool isOpen { get { return false; } }

	public string value
	{
		get { return mValue; }
		set { mValue = value; }
	}
}
