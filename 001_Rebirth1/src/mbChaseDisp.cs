/*
 * Hides this object's renderers and colliders at start. It shows them again once the map's
 * travelled distance reaches m_Distance minus m_CheckLength, as long as no enemies are alive on
 * that frame.
 */
using UnityEngine;

public class mbChaseDisp : MonoBehaviour {

	public float m_Distance;
	public float	m_CheckLength;
	public cMakeMap m_MakeMap;
	
	public bool	m_RendererOn;
	private float m_LastDistance;
	
	void Awake () {
	
	}

	void SetRendererCollider(bool val) {
		Renderer[] rs = base.gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer r in rs) {
			r.enabled = val;
		}
		m_RendererOn = val;
		Collider[] cls = base.gameObject.GetComponentsInChildren<Collider>();
		foreach (Collider cl in cls) {
			cl.enabled = val;
		}
	}
	// Use this for initialization
	void Start () {
		SetRendererCollider(false);
	}
	
	// Update is called once per frame
	void Update () {
		if (m_MakeMap == null) {
			return;
		}
		if(m_RendererOn) {
			return;
		}
		float check_dist = m_Distance - m_CheckLength;
		float dist0 = m_MakeMap.TotalDistance;
		// Fires only on the frame the distance passes the threshold: with m_Distance 100 and
		// m_CheckLength 20, a last distance of 79 and a current one of 81 trigger it.
		if (check_dist > m_LastDistance) {
			if (check_dist <= dist0) {
				if (m_MakeMap.EnemyAlive == 0) {
					SetRendererCollider(true);
				}
			}
		}
		m_LastDistance = dist0;
	}
}
