using UnityEngine;
/// <summary>
/// Looping effect: once m_fadeOut is set, its particle systems stop looping and emitting so the
/// effect dies out.
/// </summary>
public class Eff_InstanceLoopStop : MonoBehaviour
{
	public bool m_fadeOut;
	private bool m_Stopped;
	private void Update()
	{
		if (!this.m_fadeOut || this.m_Stopped)
		{
			return;
		}
		foreach (ParticleSystem ps in base.gameObject.GetComponentsInChildren<ParticleSystem>())
		{
			ps.loop = false;
			ps.enableEmission = false;
		}
		this.m_Stopped = true;
	}
}
