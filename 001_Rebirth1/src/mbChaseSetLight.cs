using UnityEngine;

/// <summary>
/// Stage light setting: dims the lights under it to m_TunnelRate while the bike is in a tunnel.
/// </summary>
public class mbChaseSetLight : MonoBehaviour
{
	public bool m_InTunnel;
	public float m_TunnelRate = 0.5f;

	Light[] m_Lights;
	float[] m_Intensity;

	void Start()
	{
		m_Lights = GetComponentsInChildren<Light>();
		m_Intensity = new float[m_Lights.Length];
		for (int i = 0; i < m_Lights.Length; i++) {
			m_Intensity[i] = m_Lights[i].intensity;
		}
	}

	void Update()
	{
		if (m_Lights == null) {
			return;
		}
		float rate = m_InTunnel ? m_TunnelRate : 1.0f;
		for (int i = 0; i < m_Lights.Length; i++) {
			m_Lights[i].intensity = m_Intensity[i] * rate;
		}
	}
}
