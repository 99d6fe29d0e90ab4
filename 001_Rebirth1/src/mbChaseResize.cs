using UnityEngine;

/// <summary>
/// Turns this object toward m_Target and stretches its local z so that a model one unit long
/// reaches the target; the boss ring sets m_Target to the next piece of the ring.
/// </summary>
public class mbChaseResize: MonoBehaviour
{
	public GameObject	m_Target;

	void Update ()
	{
		if(m_Target == null){	return;	}

		float dist = Vector3.Distance(transform.position, m_Target.transform.position);
		float parentZ = (transform.parent != null)? transform.parent.lossyScale.z: 1f;
		transform.LookAt(m_Target.transform);
		Vector3 s = transform.localScale;
		transform.localScale = new Vector3(s.x, s.y, dist / parentZ);
	}
}
