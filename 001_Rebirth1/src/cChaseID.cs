using UnityEngine;

/// <summary>
/// Course item id and kind (cChaseItem.eItemKind) of a placed gimmick.
/// </summary>
public class cChaseID : MonoBehaviour
{
	public int m_ID;
	public int m_Kind;

	/// <summary>
	/// The cChaseID on t or the nearest of its parents, or null.
	/// </summary>
	public static cChaseID GetComponent(Transform t)
	{
		for (; t != null; t = t.parent) {
			cChaseID cid = t.GetComponent<cChaseID>();
			if (cid != null) {
				return cid;
			}
		}
		return null;
	}
}
