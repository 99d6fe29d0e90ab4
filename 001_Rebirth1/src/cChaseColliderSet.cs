/*
 * Enables this object's colliders but parks them 1000 units down, raising them back after m_OnTime
 * seconds and lowering them again after m_OffTime seconds.
 */
using UnityEngine;

public class cChaseColliderSet : MonoBehaviour {
	public float m_OnTime;
	public float m_OffTime;
	float m_CurTime;
	bool m_Off, m_down;

	/// <summary>
	/// Moves each box, sphere and capsule collider center by val on local y.
	/// </summary>
	void OffsetCenter(float val){
		BoxCollider[] cs = gameObject.GetComponents<BoxCollider>();
		foreach (BoxCollider c in cs) {
			c.center = new Vector3(c.center.x, c.center.y + val, c.center.z);
		}
		SphereCollider[] v = gameObject.GetComponents<SphereCollider>();
		foreach (SphereCollider vv in v) {
			vv.center = new Vector3(vv.center.x, vv.center.y + val, vv.center.z);
		}
		CapsuleCollider[] cv = gameObject.GetComponents<CapsuleCollider>();
		foreach (CapsuleCollider cvv in cv) {
			cvv.center = new Vector3(cvv.center.x, cvv.center.y + val, cvv.center.z);
		}
	}
	public void Start(){
		m_CurTime = 0; m_Off = false; m_down =  false;
	}
	void Update () {
		float pt = m_CurTime;
		// Runs once, on the first frame any collider is found.
		if (!m_down) {
			Collider[] c = gameObject.GetComponents<Collider>();
			if (c.Length > 0) {
				foreach (Collider cc in c) {
					cc.enabled = true;
				}
			
				OffsetCenter (-1000);
				m_down = true;
			}
		}
		m_CurTime += Time.deltaTime;
		// Comparing times before and after this frame's step fires each shift once, e.g. 0.98 to
		// 1.01 crosses 1.0.
		if (pt <= m_OnTime && m_CurTime > m_OnTime) {
			OffsetCenter(1000);
		}
		if (pt <= m_OffTime && m_CurTime > m_OffTime) {
			OffsetCenter (-1000);
			m_Off = true;
		}
	}
}
