// Stands in for NGUI's EventDelegate: a callback or a (target, method name) pair, kept in lists and run; the pair is serialized (a prefab's button wired to its handler).
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		// This finds only a method with no parameters, unlike NGUI's EventDelegate, which can also
		// call one with parameters.
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m == null) return false;
		m.Invoke(target, null);
		return true;
	}

	bool Same(EventDelegate o)
	{
		return o != null && (o == this || (o.mCallback == mCallback && o.target == target && o.methodName == methodName));
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		foreach (EventDelegate del in list.ToArray())
		{
			if (del == null) continue;
			if (del.oneShot) list.Remove(del);
			del.Execute();
		}
	}

	public static EventDelegate Set(List<EventDelegate> list, Callback callback)
	{
		EventDelegate del = new EventDelegate(callback);
		Set(list, del);
		return del;
	}

	public static void Set(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return;
		list.Clear();
		list.Add(del);
	}

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		// When an equal delegate is already listed, this returns the new one, which is never
		// added. NGUI returns the listed one, and returns null for a null list.
		EventDelegate del = new EventDelegate(callback);
		del.oneShot = oneShot;
		Add(list, del);
		return del;
	}

	public static void Add(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null || del == null) return;
		foreach (EventDelegate d in list) if (del.Same(d)) return;
		list.Add(del);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback) { return Remove(list, new EventDelegate(callback)); }

	public static bool Remove(List<EventDelegate> list, EventDelegate del)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (del.Same(list[i])) { list.RemoveAt(i); return true; }
		return false;
	}
}
