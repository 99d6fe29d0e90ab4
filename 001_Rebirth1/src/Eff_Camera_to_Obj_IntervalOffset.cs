/*
 * Each frame, sets this object's local Z to the main camera's distance from m_IntervalBass divided
 * by m_Z_scale, minus m_Z_offset.
 */
using UnityEngine;
public class Eff_Camera_to_Obj_IntervalOffset : MonoBehaviour
{
	public GameObject m_IntervalBass;
	public float m_Z_offset = 0.5f;
	public float m_Z_scale = 1f;
	private void Update()
	{
		Camera main = Camera.main;
		if (main == null)
		{
			return;
		}
		float num = Vector3.Distance(this.m_IntervalBass.transform.position, main.transform.position) / this.m_Z_scale;
		base.transform.localPosition = new Vector3(0f, 0f, num - this.m_Z_offset);
	}
}
