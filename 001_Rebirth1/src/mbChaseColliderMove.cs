/*
 * Keeps one SphereCollider of radius m_Radius at each target's position, expressed in this
 * object's local space. Start adds spheres when there are fewer than targets and places them.
 * Update repositions them every frame. Spheres pair with targets by their order in GetComponents.
 */
using UnityEngine;

public class mbChaseColliderMove : MonoBehaviour
{
	public GameObject[]	m_Target;
	public float		m_Radius = 1.0f;
	
	void Start ()
	{
		if(m_Target == null){return;	}
		
		SphereCollider[] myList = gameObject.GetComponents<SphereCollider>();
		
		int	myNum = ((myList==null)?0:myList.Length);
		for(int i=0;i<m_Target.Length;i++){
			SphereCollider	myCol;
			if(i>=myNum){
				// With 3 targets and 1 existing sphere, two new spheres are added.
				myCol = gameObject.AddComponent<SphereCollider>();
			}
			else{
				myCol = myList[i];
			}
			
			Vector3 pos = m_Target[i].transform.position;
			Vector3 localPos = gameObject.transform.InverseTransformPoint(pos);
			myCol.center = localPos;
			myCol.radius = m_Radius;
		}
	}
	
	// Update is called once per frame
	public void Update ()
	{
		if(m_Target == null){return;	}
		
		SphereCollider[] myList = gameObject.GetComponents<SphereCollider>();
		for(int i=0;i<m_Target.Length;i++){
			Vector3 pos = m_Target[i].transform.position;
			Vector3 localPos = gameObject.transform.InverseTransformPoint(pos);
			// Expects at least as many spheres as targets, which Start provides.
			SphereCollider myCol = myList[i];
			myCol.center = localPos;
			myCol.radius = m_Radius;
		}
	}
}
