using UnityEngine;

/// <summary>
/// Trail of a homing shot: Emit switches the emission of the trail particles under it.
/// </summary>
public class cChaseTrail : MonoBehaviour
{
	bool m_Emit = true;

	public bool Emit
	{
		get { return m_Emit; }
		set {
			m_Emit = value;
			foreach (ParticleSystem ps in GetComponentsInChildren<ParticleSystem>()) {
				ps.enableEmission = value;
			}
		}
	}
}
