/*
 * Rotates m_needle about z between -90 and 90 degrees by a clamped rate, so 0.5 gives 0.
 */
using UnityEngine;

public class mbSpeedMeterParts : MonoBehaviour
{
	public GameObject m_needle;
	public GameObject m_speed;


	public void setNeedle(float rate)
	{
		rate = Mathf.Clamp01(rate);
		
		float	rad = Mathf.Lerp(-90, 90, rate);
		m_needle.transform.eulerAngles = Vector3.forward * rad;
	}
}
