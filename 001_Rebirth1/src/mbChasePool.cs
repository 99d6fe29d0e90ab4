/*
 * Keeps a stack of inactive instances per prefab so effects are reused instead of created and
 * destroyed. GetGameObject pops a free instance or instantiates a new one and records its prefab.
 * ReleaseGameObject uses that record to push the object back onto its prefab's stack.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reuses instances of effect prefabs: released objects are hidden and handed out again for the
/// same prefab.
/// </summary>
public class mbChasePool : MonoBehaviour
{
	/// <summary>
	/// Set in Awake. OnDestroy clears it only if it still points at this pool, so a newer pool is
	/// not unset.
	/// </summary>
	public static mbChasePool instance = null;

	Dictionary<GameObject, Stack<GameObject>> m_Free = new Dictionary<GameObject, Stack<GameObject>>();
	Dictionary<GameObject, GameObject> m_Prefab = new Dictionary<GameObject, GameObject>();

	void Awake()
	{
		instance = this;
	}

	void OnDestroy()
	{
		if (instance == this) {
			instance = null;
		}
	}

	public GameObject GetGameObject(GameObject prefab, Vector3 pos, Quaternion rot)
	{
		Stack<GameObject> free;
		// Pooled entries that were destroyed compare equal to null and are discarded, until a live
		// one is found or the stack is empty.
		while (m_Free.TryGetValue(prefab, out free) && free.Count > 0) {
			GameObject obj = free.Pop();
			if (obj == null) {
				continue;
			}
			obj.transform.position = pos;
			obj.transform.rotation = rot;
			obj.SetActive(true);
			return obj;
		}
		GameObject newObj = Instantiate(prefab, pos, rot) as GameObject;
		m_Prefab[newObj] = prefab;
		return newObj;
	}

	public void ReleaseGameObject(GameObject obj)
	{
		if (obj == null) {
			return;
		}
		GameObject prefab;
		// Objects that were not created by this pool are destroyed instead of pooled.
		if (!m_Prefab.TryGetValue(obj, out prefab)) {
			Destroy(obj);
			return;
		}
		obj.SetActive(false);
		obj.transform.parent = transform;
		Stack<GameObject> free;
		if (!m_Free.TryGetValue(prefab, out free)) {
			free = new Stack<GameObject>();
			m_Free[prefab] = free;
		}
		free.Push(obj);
	}
}
