/*
 * Serializable data holder pairing an object and sphere collider with an offset and radius.
 */
using UnityEngine;

[System.Serializable]
public class cChaseObjOfsRadius
{
	public GameObject m_Object;
	public UnityEngine.SphereCollider m_Sphere;
	public Vector3	m_Offset = new Vector3(0,0,0);
	public float	m_Radius = 1.0f;
}
