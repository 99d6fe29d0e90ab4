/*
 * Shapes this object's BoxCollider as a slab of thickness m_Length stuck to one face of the
 * target's BoxCollider. The slab spans the target's other two sizes plus m_Adder and is shifted by
 * m_Offset. Before it measures, it updates the target's own connect or resize component so that
 * chained colliders settle in order within one frame. m_UpdateDone limits the work to once per
 * frame and is cleared in LateUpdate. With m_OneAction set, the shape is computed only once, in
 * Start.
 */
using UnityEngine;

public class mbChaseColliderConnect: MonoBehaviour
{
	public GameObject	m_Target;
	public float		m_Length = 1;
	/// <summary>
	/// Growth added to the two sizes not along the connect axis.
	/// </summary>
	public Vector3		m_Adder = new Vector3(0,0,0);
	public eConnectSide	m_Side = eConnectSide.CONNECT_PY;
	public bool			m_AutoAttach=false;
	/// <summary>
	/// Shift applied to the two centre axes not along the connect axis.
	/// </summary>
	public Vector3 		m_Offset = new Vector3(0,0,0);
	public bool			m_OneAction=false;
	/// <summary>
	/// Set after the first LateUpdate when m_OneAction is on, blocking every later Update.
	/// </summary>
	bool				m_OneActionDone;
	bool				m_UpdateDone;

	void Start()
	{
		m_UpdateDone = false;
		if(m_OneAction){
			m_OneActionDone = false;
			UpdateSub();
		}
	}
	
	void UpdateSub()
	{
		if(m_UpdateDone){	return;	}
		
		if(m_Target == null){	return;	}
		
		BoxCollider cTarget = m_Target.GetComponent<BoxCollider>();
		if(cTarget == null){	return;	}

		mbChaseColliderConnect cConnect = m_Target.GetComponent<mbChaseColliderConnect>();
		if(cConnect != null){
			// Brings the target's collider up to date for this frame first; the target's own
			// m_UpdateDone keeps it from computing twice.
			cConnect.Update();
		}
		else{
			mbChaseColliderResize cResize = m_Target.GetComponent<mbChaseColliderResize>();
			if(cResize != null){
				cResize.Update();
			}
		}
		
		BoxCollider cMe = gameObject.GetComponent<BoxCollider>();
		if(cMe == null){	return;	}
		
		if(m_AutoAttach){
			// Centre and size are taken from the target's local collider values into this object's
			// local space, so they line up when the transforms match, as copying position and
			// rotation here does.
			transform.position = m_Target.transform.position;
			transform.rotation = m_Target.transform.rotation;
		}
		cMe.enabled = cTarget.enabled;
		
		float	center;
		switch(m_Side){
		case eConnectSide.CONNECT_MX:
			// Example: target centre.x 0, size.x 2 and m_Length 1 put the face at -1 and the slab
			// centre at -1.5, so the slab spans x -2 to -1.
			center = cTarget.center.x - cTarget.size.x*0.5f;
			cMe.center = new Vector3(center-m_Length*0.5f,cTarget.center.y+m_Offset.y,cTarget.center.z+m_Offset.z);
			cMe.size = new Vector3(m_Length,cTarget.size.y+m_Adder.y,cTarget.size.z+m_Adder.z);
			break;
		case eConnectSide.CONNECT_PX:
			center = cTarget.center.x + cTarget.size.x*0.5f;
			cMe.center = new Vector3(center+m_Length*0.5f,cTarget.center.y+m_Offset.y,cTarget.center.z+m_Offset.z);
			cMe.size = new Vector3(m_Length,cTarget.size.y+m_Adder.y,cTarget.size.z+m_Adder.z);
			break;
		case eConnectSide.CONNECT_MY:
			center = cTarget.center.y - cTarget.size.y*0.5f;
			cMe.center = new Vector3(cTarget.center.x+m_Offset.x,center-m_Length*0.5f,cTarget.center.z+m_Offset.z);
			cMe.size = new Vector3(cTarget.size.x+m_Adder.x,m_Length,cTarget.size.z+m_Adder.z);
			break;
		case eConnectSide.CONNECT_PY:
			center = cTarget.center.y + cTarget.size.y*0.5f;
			cMe.center = new Vector3(cTarget.center.x+m_Offset.x,center+m_Length*0.5f,cTarget.center.z+m_Offset.z);
			cMe.size = new Vector3(cTarget.size.x+m_Adder.x,m_Length,cTarget.size.z+m_Adder.z);
			break;
		case eConnectSide.CONNECT_MZ:
			center = cTarget.center.z - cTarget.size.z*0.5f;
			cMe.center = new Vector3(cTarget.center.x+m_Offset.x,cTarget.center.y+m_Offset.y,center-m_Length*0.5f);
			cMe.size = new Vector3(cTarget.size.x+m_Adder.x,cTarget.size.y+m_Adder.y,m_Length);
			break;
		case eConnectSide.CONNECT_PZ:
			center = cTarget.center.z + cTarget.size.z*0.5f;
			cMe.center = new Vector3(cTarget.center.x+m_Offset.x,cTarget.center.y+m_Offset.y,center+m_Length*0.5f);
			cMe.size = new Vector3(cTarget.size.x+m_Adder.x,cTarget.size.y+m_Adder.y,m_Length);
			break;
		}
		m_UpdateDone = true;
	}

	void Update ()
	{
		if(m_OneActionDone){	return;	}
		UpdateSub();
	}
	
	void LateUpdate()
	{
		if(m_OneAction){	m_OneActionDone = true;	}
		m_UpdateDone = false;
	}
}
