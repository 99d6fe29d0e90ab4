/*
 * Keeps a shadow object following a reference object's local rotation, position and scale, with
 * per-axis locks, and writes a height-based rate into a float shader property on every child
 * renderer's material. Start records the positional offset and base scale once, then Update
 * reapplies them each frame and refreshes the rate.
 */
using UnityEngine;
public class cChaseShadow : MonoBehaviour {
	public GameObject m_ReferBase = null;
	public GameObject m_ReferObject = null;
	public GameObject m_PosReferObject = null;
	public float m_Ymin = 0;
	public float m_Ymax = 0;
	public float m_RateYmin = 1.0f;
	public float m_RateYmax = 1.0f;
	public bool m_LockX = false;
	public bool m_LockY = false;
	public bool m_LockZ = false;
	public bool m_LockPosX = false;
	public bool m_LockPosY = true;
	public bool m_LockPosZ = false;
	public bool m_UseScale = false;
	public float m_FadeSize = 1.0f;
	public string m_RateName = "_Rate";
	Vector3 m_LocalScale;
	Vector3 m_Offset;
	public Vector3 m_OffsetPos = new Vector3(0,0,0);
	public bool  m_updatePos = false;
	private Vector3 m_posOfs;

	public void UpdateShadowRate()
	{ 
		//有時有基礎高度要扣除
		if (m_ReferObject == null)
			return;
		// The base height comes from m_ReferBase when set, otherwise from the reference object's
		// parent; with neither, y0 stays 0.
		Transform basenode = (m_ReferBase==null) ? m_ReferObject.transform.parent : m_ReferBase.transform;
		
		float y0 = 0;
		if(basenode!=null)
			y0 = basenode.position.y;
		
		float dy = m_ReferObject.transform.position.y - y0;
		float rate = 0;
		bool fadeout = false;
		
		// An empty or inverted range gives rate 0, which the final Lerp turns into m_RateYmin.
		if (m_Ymax <= m_Ymin) {
			rate = 0;
		} else if (dy > m_Ymax) {
			rate = 1;
		} else if (dy < m_Ymin) {
			//如果在淡出區域
			fadeout = true;
		} else {
			// For example, with m_Ymin 1, m_Ymax 3 and dy 2, rate is 0.5 before being mapped
			// between m_RateYmin and m_RateYmax.
			rate = (dy - m_Ymin) / (m_Ymax - m_Ymin);
		}
		//在淡出區域
		if (fadeout) {
			if (dy + m_FadeSize > m_Ymin) {
				// Mathf.Lerp clamps t to 0..1, so the rate rises from 0 across the band below
				// m_Ymin; with m_Ymin 1, m_FadeSize 1 and dy 0.5, t is 0.5 and the rate is half of
				// m_RateYmin.
				rate = Mathf.Lerp(0, m_RateYmin, dy - m_Ymin + m_FadeSize);
			} else {
				rate = 0;
			}

		} else {
			rate = Mathf.Lerp(m_RateYmin, m_RateYmax, rate);
		}
		// Renderer.material gives each renderer its own material instance, and OnDestroy destroys
		// these instances.
		Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
		foreach( Renderer rr in rs ){
				rr.material.SetFloat(m_RateName, rate);
						}
	}
	// Use this for initialization
	void Start () {
		if (m_PosReferObject != null) {
			Vector3 more = m_PosReferObject.transform.TransformDirection(m_OffsetPos);
			// This needs the shadow to have a parent, because the target point is converted into
			// the parent's local space.
			Vector3 destpos = transform.parent.InverseTransformPoint(m_PosReferObject.transform.position + more);
			Vector3 curpos = transform.localPosition;
			// m_Offset keeps the starting displacement so that Update holds the same relative
			// placement; without m_PosReferObject it stays zero.
			m_Offset = curpos - destpos;
		}

		if (m_UseScale) {
			// The starting scale is captured once, and Update multiplies it per component by the
			// reference object's scale.
			m_LocalScale = gameObject.transform.localScale;
		}

		UpdateShadowRate ();
	}
	
	// Update is called once per frame
	void Update () {
		if (m_ReferObject == null)
			return;

		if (!m_LockX || !m_LockY || !m_LockZ) {
			Quaternion slocalquat = m_ReferObject.transform.localRotation;
			// A locked rotation axis is forced to 0 rather than kept at its current value.
			transform.localRotation = Quaternion.Euler(m_LockX?0:slocalquat.eulerAngles.x,m_LockY?0:slocalquat.eulerAngles.y,m_LockZ?0:slocalquat.eulerAngles.z);
		}


		if (!m_LockPosX || !m_LockPosY || !m_LockPosZ) {
			if(m_PosReferObject != null) {
				//orientation是角色的影子，必需要影子都對齊角色的正面方向
				Vector3 more = m_PosReferObject.transform.TransformDirection(m_OffsetPos);
				Vector3 destpos = transform.parent.InverseTransformPoint(m_PosReferObject.transform.position + more);
				Vector3 curpos = transform.localPosition;
				// A locked position axis keeps its current local value, and Y is locked by
				// default.
				transform.localPosition = new Vector3( m_LockPosX?curpos.x:destpos.x + m_Offset.x, 
				                                      m_LockPosY?curpos.y:destpos.y + m_Offset.y, 
				                                      m_LockPosZ?curpos.z:destpos.z + m_Offset.z);
			}
		}


		if (m_UseScale) {
			Vector3 cur = m_ReferObject.transform.localScale;
			transform.localScale = new Vector3(m_LocalScale.x * cur.x,m_LocalScale.y * cur.y,m_LocalScale.z * cur.z);
		}
		UpdateShadowRate ();
	}

	void OnDestroy(){
		// Inactive children are included so that every material instance created by
		// UpdateShadowRate is released.
		foreach( Renderer rs in gameObject.GetComponentsInChildren<Renderer>(true) ){
			for( int ii=0 ; ii < rs.materials.Length ; ++ii ){
				Destroy(rs.materials[ii]);
				rs.materials[ii] = null;
			}
		}
	}

}
