using UnityEngine;
/// <summary>
/// Laser gun beam: thin until m_laserRotation seconds (when the sweep starts), full width until
/// m_laserLife seconds, then gone.
/// </summary>
public class Eff_Boss012_Type002_LaserGun_scale : MonoBehaviour
{
	public float m_laserRotation = 1f;
	public float m_laserLife = 4.4f;
	public float m_startWidth = 0.2f;
	private Vector3 m_BaseScale;
	private float m_Time;
	private void Start()
	{
		this.m_BaseScale = base.transform.localScale;
	}
	private void Update()
	{
		this.m_Time += Time.deltaTime;
		float width = 1f;
		if (this.m_Time < this.m_laserRotation)
		{
			width = Mathf.Lerp(this.m_startWidth, 1f, this.m_Time / this.m_laserRotation);
		}
		else if (this.m_Time >= this.m_laserLife)
		{
			width = 0f;
		}
		base.transform.localScale = new Vector3(this.m_BaseScale.x * width, this.m_BaseScale.y * width, this.m_BaseScale.z);
	}
}
