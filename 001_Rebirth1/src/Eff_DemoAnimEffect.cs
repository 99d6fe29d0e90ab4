/*
 * Spawns configured effect prefabs as children of this object, offset by each entry's position and
 * rotation and given this object's world scale as their local scale; Start spawns only the entries
 * marked m_justStart.
 */
using System;
using UnityEngine;
public class Eff_DemoAnimEffect : MonoBehaviour
{
	[Serializable]
	public class cEff_DemoAnimEffect
	{
		public GameObject m_effectObject;
		public Vector3 m_position;
		public Vector3 m_rotation;
		public bool m_justStart;
	}
	public Eff_DemoAnimEffect.cEff_DemoAnimEffect[] m_particle;
	private void Start()
	{
		new AnimationEvent
		{
			functionName = "ParticlePlay"
		};
		for (int i = 0; i < this.m_particle.Length; i++)
		{
			if (this.m_particle[i].m_justStart)
			{
				this.ParticlePlay(i);
			}
		}
	}
	/// <summary>
	/// ID indexes m_particle.
	/// </summary>
	private void ParticlePlay(int ID)
	{
		if (this.m_particle[ID].m_effectObject != null || !this.m_particle[ID].m_justStart)
		{
			GameObject gameObject = (GameObject)UnityEngine.Object.Instantiate(this.m_particle[ID].m_effectObject, base.transform.position, base.transform.rotation);
			gameObject.transform.parent = base.transform;
			// The clone is created at this transform's position and rotation and then parented, so
			// these offsets are applied in this object's local space.
			gameObject.transform.localPosition += this.m_particle[ID].m_position;
			gameObject.transform.localEulerAngles += this.m_particle[ID].m_rotation;
			gameObject.transform.localScale = base.transform.lossyScale;
		}
	}
}
