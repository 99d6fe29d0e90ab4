/*
 * Resizes every BoxCollider on this object to the smallest local box that encloses two cubes. The
 * first has half-size m_MyRadius around the origin, and the second has half-size m_TargetRadius
 * around the target. With m_Look set, the object first turns toward the target, using an up vector
 * taken from an ancestor found in Start. m_UpdateDone limits this to once per frame, so
 * mbChaseColliderConnect can call Update early without doubling the work.
 */
using UnityEngine;

public class mbChaseColliderResize: MonoBehaviour
{
	public GameObject	m_Target;
	public float		m_MyRadius = 1;
	public float		m_TargetRadius = 1;
	public bool 		m_Look = false;
	Transform			m_EffRoot;
	
	bool				m_UpdateDone;

	// Use this for initialization
	void Start ()
	{
		m_UpdateDone = false;
		if(m_Look){
			m_EffRoot = gameObject.transform;
			// Walks up the parents until a transform holds mbChaseRoot or its parent holds
			// cMakeMap, and keeps that transform as the up-vector source.
			for(;;){
				GameObject o = m_EffRoot.gameObject;
				mbChaseRoot c = o.GetComponent<mbChaseRoot>();
				if(c!=null){	break;	}
				
				GameObject p = m_EffRoot.parent.gameObject;
				cMakeMap m = p.GetComponent<cMakeMap>();
				if(m!=null){	break;	}
				
				m_EffRoot = m_EffRoot.parent;
			}
		}
	}
	
	public void Update ()
	{
		if(m_UpdateDone){	return;	}
		
		if(m_Target == null){return;	}
		
		if(m_Look){
			gameObject.transform.LookAt(m_Target.transform,m_EffRoot.up);
		}
		
		//リサイズ処理
		Vector3 pos = m_Target.transform.position;
		Vector3 localPos = gameObject.transform.InverseTransformPoint(pos);
		float xFrom = localPos.x - m_TargetRadius;
		float xTo = localPos.x + m_TargetRadius;
		float xMin = -m_MyRadius;
		float xMax = m_MyRadius;

		// Example: m_MyRadius 1 and a target at local x 3 with radius 0.5 give a span from -1 to
		// 3.5, so the centre x is 1.25 and the size x is 4.5.
		float new_xFrom = (xFrom<xMin)?xFrom:xMin;
		float new_xTo = (xTo<xMax)?xMax:xTo;
		
		float yFrom = localPos.y - m_TargetRadius;
		float yTo = localPos.y + m_TargetRadius;
		float yMin = -m_MyRadius;
		float yMax = m_MyRadius;

		float new_yFrom = (yFrom<yMin)?yFrom:yMin;
		float new_yTo = (yTo<yMax)?yMax:yTo;
		
		float zFrom = localPos.z - m_TargetRadius;
		float zTo = localPos.z + m_TargetRadius;
		float zMin = -m_MyRadius;
		float zMax = m_MyRadius;

		float new_zFrom = (zFrom<zMin)?zFrom:zMin;
		float new_zTo = (zTo<zMax)?zMax:zTo;
		
		BoxCollider[] myList = gameObject.GetComponents<BoxCollider>();
		foreach(BoxCollider myCol in myList){
			myCol.center = new Vector3((new_xFrom+new_xTo)*0.5f,(new_yFrom+new_yTo)*0.5f,(new_zFrom+new_zTo)*0.5f);
			myCol.size = new Vector3(new_xTo-new_xFrom,new_yTo-new_yFrom,new_zTo-new_zFrom);
		}
		m_UpdateDone = true;
	}
	
	void LateUpdate()
	{
		m_UpdateDone = false;
	}

}
