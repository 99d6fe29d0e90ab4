using UnityEngine;
/// <summary>
/// Laser gun beam: keeps the beam scaled by m_laserScale.
/// </summary>
public class Eff_Boss009_Type002_LaserGun_scale : MonoBehaviour
{
	public float m_laserScale = 1f;
	private Vector3 m_BaseScale;
	private void Start()
	{
		this.m_BaseScale = base.transform.localScale;
	}
	private void Update()
	{
		base.transform.localScale = this.m_BaseScale * this.m_laserScale;
	}
}
