// Stands in for NGUI's BetterList<T>: a growable list exposing its buffer and size.
using System;
using System.Collections;
using System.Collections.Generic;

public class BetterList<T> : IEnumerable<T>
{
	public T[] buffer;
	public int size;

	public delegate int CompareFunc(T left, T right);

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public IEnumerator<T> GetEnumerator()
	{
		for (int i = 0; i < size; ++i) yield return buffer[i];
	}

	IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }

	public void Clear() { size = 0; }

	public void Add(T item)
	{
		if (buffer == null || size == buffer.Length) Array.Resize(ref buffer, buffer == null ? 32 : buffer.Length * 2);
		buffer[size++] = item;
	}

	public bool Contains(T item) { return buffer != null && Array.IndexOf(buffer, item, 0, size) >= 0; }

	public bool Remove(T item)
	{
		int i = buffer == null ? -1 : Array.IndexOf(buffer, item, 0, size);
		if (i < 0) return false;
		--size;
		Array.Copy(buffer, i + 1, buffer, i, size - i);
		buffer[size] = default(T);
		return true;
	}

	public T[] ToArray()
	{
		// This returns a new copy of the first size entries, unlike NGUI, whose ToArray trims its
		// buffer and hands back that buffer itself.
		T[] a = new T[size];
		if (size > 0) Array.Copy(buffer, a, size);
		return a;
	}

	// Stable, so entries that compare equal keep their order.
	public void Sort(CompareFunc comparer)
	{
		for (int i = 1; i < size; ++i)
		{
			T v = buffer[i];
			int j = i - 1;
			while (j >= 0 && comparer(buffer[j], v) > 0) { buffer[j + 1] = buffer[j]; --j; }
			buffer[j + 1] = v;
		}
	}
}
