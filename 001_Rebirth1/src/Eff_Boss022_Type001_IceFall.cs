/*
 * Drives a falling-ice effect from a single timer in Update: after m_EffAutoStartTime seconds it
 * sets the child Animator's "Fall" bool, switches off the listed particle objects and, once the
 * fall has played, starts the impact particles. Meanwhile the child "shadow_00" grows from
 * m_shadowSizeA toward m_shadowSizeB and tints from white toward m_shadowColor. Setting m_End
 * starts a countdown of m_lifeTime seconds, after which the start and emission objects are
 * deactivated. Start must find the "anim" and "shadow_00" children before Update runs.
 */
using UnityEngine;
public class Eff_Boss022_Type001_IceFall : MonoBehaviour
{
	public bool m_EffStart;
	private bool m_End = false;
	public float m_EffAutoStartTime = 1f;
	public float m_playSpeed = 1f;
	public GameObject[] m_particle_StopObj;
	public GameObject[] m_particle_StopEmissionObj;
	public GameObject[] m_particle_StartObj;
	public float m_shadowSizeA;
	public float m_shadowSizeB;
	public float m_shadowFadeInColor = 0.5f;
	public float m_shadowFadeOutColor = 1f;
	public Color m_shadowColor = Color.white;
	public float m_lifeTime = 5f;
	private float time;
	private float m_AS_Time;
	private GameObject m_shadObj;
	private Vector3 m_shadSSize;
	private Animator anim;
	private float m_sA_Time;
	private bool m_sA;
	private bool m_sB;
	private float m_lossTime;
	private float m_sB_Time = 1f;
	private void Start()
	{
		this.anim = base.transform.FindDeep("anim", false).GetComponent<Animator>();
		// Before the fall, the Animator speed is the inverse of the wait, clamped to 0.01–600 s,
		// so one unit of animation spans the wait; a 2 s wait gives speed 0.5.
		this.anim.speed = 1f / Mathf.Clamp(this.m_EffAutoStartTime, 0.01f, 600f);
		this.m_shadObj = base.transform.FindDeep("shadow_00", false).gameObject;
		this.m_shadSSize = this.m_shadObj.transform.localScale;
	}
	private void Update()
	{
		if (this.m_EffAutoStartTime >= 0f || this.m_lossTime != 0f)
		{
			this.m_AS_Time += Time.deltaTime;
			if (this.m_EffAutoStartTime <= this.m_AS_Time)
			{
				this.m_EffStart = true;
			}
		}
		// Shadow growth progress from 0 to 1; with the defaults (1 s wait, playSpeed 1, m_lossTime
		// still 0) the divisor is 2, so at 1 s the shadow is halfway between the two sizes.
		float num = Mathf.Clamp(this.m_AS_Time / (this.m_EffAutoStartTime - this.m_lossTime + this.m_playSpeed), 0f, 1f);
		if (this.m_EffStart && this.m_lossTime == 0f)
		{
			// Set once, on the first frame m_EffStart is seen, to how far the timer overshot the
			// wait; a 1 s wait reached at 1.02 s gives -0.02.
			this.m_lossTime = this.m_EffAutoStartTime - this.m_AS_Time;
		}
		this.m_shadObj.transform.localScale = Vector3.one * this.m_shadowSizeA + Vector3.one * (this.m_shadowSizeB - this.m_shadowSizeA) * num;
		if (!this.m_sA)
		{
			// Divides by the smaller of the fade-in time and wait plus play time, so with fade-in
			// 0.5 and 1 + 1 s the tint completes in 0.5 s.
			this.m_sA_Time += Time.deltaTime * 1f / Mathf.Min(this.m_shadowFadeInColor, this.m_EffAutoStartTime + this.m_playSpeed);
			// m_sA_Time 0 gives white and 1 gives m_shadowColor.
			this.m_shadObj.renderer.material.SetColor("_Color", Color.white - (Color.white - this.m_shadowColor) * this.m_sA_Time);
			if (this.m_sA_Time > 1f)
			{
				this.m_sA = true;
			}
		}
		if (!this.m_sB)
		{
			if (this.m_End)
			{
				// After the end, m_sB_Time decreases from 1, moving the tint back toward white
				// over m_shadowFadeOutColor seconds.
				this.m_sB_Time -= Time.deltaTime * 1f / this.m_shadowFadeOutColor;
				this.m_shadObj.renderer.material.SetColor("_Color", Color.white - (Color.white - this.m_shadowColor) * this.m_sB_Time);
				if (this.m_sB_Time > 1f)
				{
					this.m_sB = true;
				}
			}
		}
		if (this.m_EffStart && !this.m_End)
		{
			this.anim.SetBool("Fall", true);
			// While falling, the Animator speed comes from m_playSpeed instead of the wait time.
			this.anim.speed = 1f / Mathf.Clamp(this.m_playSpeed, 0.01f, 600f);
			for (int i = 0; i < this.m_particle_StopObj.Length; i++)
			{
				if (this.m_particle_StopObj[i] != null)
				{
					this.m_particle_StopObj[i].gameObject.SetActiveRecursively(false);
				}
			}
			for (int j = 0; j < this.m_particle_StopEmissionObj.Length; j++)
			{
				if (this.m_particle_StopEmissionObj[j] != null)
				{
					this.m_particle_StopEmissionObj[j].particleSystem.enableEmission = false;
				}
			}
			// Impact particles start only once the timer is more than m_playSpeed seconds (at
			// least 0.1) past the wait; m_End is set only if some start object is non-null.
			if (this.m_AS_Time - Mathf.Max(this.m_EffAutoStartTime, 0f) > Mathf.Clamp(this.m_playSpeed, 0.1f, 600f))
			{
				for (int k = 0; k < this.m_particle_StartObj.Length; k++)
				{
					if (this.m_particle_StartObj[k] != null)
					{
						this.m_particle_StartObj[k].particleSystem.Play();
						this.m_End = true;
					}
				}
			}
		}
		// Counts up to m_lifeTime only after the impact, then deactivates the start and emission
		// objects once.
		if (this.m_End && this.time < this.m_lifeTime)
		{
			this.time += Time.deltaTime;
			if (this.time > this.m_lifeTime)
			{
				for (int l = 0; l < this.m_particle_StartObj.Length; l++)
				{
					if (this.m_particle_StartObj[l] != null)
					{
						this.m_particle_StartObj[l].gameObject.SetActiveRecursively(false);
					}
				}
				for (int m = 0; m < this.m_particle_StopEmissionObj.Length; m++)
				{
					if (this.m_particle_StopEmissionObj[m] != null)
					{
						this.m_particle_StopEmissionObj[m].gameObject.SetActiveRecursively(false);
					}
				}
			}
		}
	}
}
