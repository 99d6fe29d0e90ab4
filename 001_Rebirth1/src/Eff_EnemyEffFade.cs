/*
 * Fades an enemy effect's meshes in at spawn and out again once stopped, either through m_EffStop
 * or after m_EffAutoStopTime. When stopped, particles stop emitting at once or, with
 * m_sign_color_on, first blend their start color toward m_sign_color. In m_lightEff mode the
 * particle objects are deactivated instead, and the m_eff_lifet_obj systems play and are
 * deactivated after the longest start lifetime. Start caches start colors, per-second color deltas
 * and that lifetime; Update handles stopping and particles; LateUpdate writes mesh colors to the
 * "_Color" material property. The fields i and Mi serve as loop counters across methods.
 */
using System;
using UnityEngine;
public class Eff_EnemyEffFade : MonoBehaviour
{
	[Serializable]
	public struct sMeshObj
	{
		public GameObject m_eff_mesh_obj;
		public Color m_fade_in_color;
	}
	public bool m_EffStop;
	public float m_EffAutoStopTime;
	public GameObject[] m_eff_particle_obj;
	public Eff_EnemyEffFade.sMeshObj[] m_eff_mesh_objs;
	public bool m_sign_color_on;
	public Color m_sign_color = Color.red;
	public float m_sign_change_time = 0.7f;
	public float m_sign_change_Weight = 0.5f;
	public float m_mesh_fade_in_time = 0.5f;
	public float m_mesh_fade_out_time = 0.5f;
	public GameObject[] m_eff_lifet_obj;
	public bool m_lightEff;
	private ParticleSystem[] particles;
	/// <summary>
	/// Start lifetime of each m_eff_lifet_obj system, filled only in m_lightEff mode.
	/// </summary>
	private float[] kazu;
	private float m_lifetime;
	private bool m_End;
	private bool m_P_sys_there;
	private int i;
	private bool m_Mesh_there;
	private int Mi;
	private float M_FDin_time;
	private float M_FDout_time;
	private float C_Size;
	private Color[] m_CC_Color;
	private float CC_time;
	private float PCC_time;
	private Color[] psColor;
	private Color[] m_PCC_Color;
	private float m_change_time;
	private float time;
	private float m_AS_Time;
	private float m_mesh_fade_in_Clamp;
	private float m_mesh_fade_out_Clamp;
	private void Start()
	{
		this.particles = new ParticleSystem[this.m_eff_particle_obj.Length];
		this.kazu = new float[this.m_eff_particle_obj.Length];
		this.psColor = new Color[this.m_eff_particle_obj.Length];
		// Fade times are clamped to at least 0.05 s because LateUpdate divides by them.
		this.m_mesh_fade_in_Clamp = Mathf.Clamp(this.m_mesh_fade_in_time, 0.05f, 10000f);
		this.m_mesh_fade_out_Clamp = Mathf.Clamp(this.m_mesh_fade_out_time, 0.05f, 10000f);
		if (this.m_eff_particle_obj.Length > 0)
		{
			this.m_P_sys_there = true;
		}
		if (this.m_eff_mesh_objs.Length > 0)
		{
			this.m_Mesh_there = true;
		}
		if (this.m_lightEff)
		{
			// Loops over m_eff_particle_obj's length but indexes m_eff_lifet_obj, so the two
			// arrays need matching lengths.
			for (this.i = 0; this.i < this.m_eff_particle_obj.Length; this.i++)
			{
				if (!(this.m_eff_lifet_obj[this.i] == null))
				{
					this.particles[this.i] = this.m_eff_lifet_obj[this.i].GetComponent<ParticleSystem>();
					this.kazu[this.i] = this.particles[this.i].startLifetime;
					// Play followed by Clear leaves each system running with its current particles
					// removed.
					this.m_eff_lifet_obj[this.i].particleSystem.Play();
					this.m_eff_lifet_obj[this.i].particleSystem.Clear();
					// Keeps the largest start lifetime among the non-null entries.
					this.m_lifetime = Mathf.Max(new float[]
					{
						this.m_lifetime,
						this.kazu[this.i]
					});
				}
			}
		}
		// Rate per second of the sign-color blend; 0.7 s gives about 1.43.
		this.m_change_time = 1f / this.m_sign_change_time;
		if (this.m_P_sys_there)
		{
			if (this.m_sign_color_on)
			{
				this.m_PCC_Color = new Color[this.m_eff_particle_obj.Length];
				for (this.i = 0; this.i < this.m_eff_particle_obj.Length; this.i++)
				{
					if (!(this.m_eff_particle_obj[this.i] == null))
					{
						this.psColor[this.i] = this.m_eff_particle_obj[this.i].particleSystem.startColor;
						// Per-second color step, so start color plus step times t reaches
						// m_sign_color at t = m_sign_change_time; a white start and red sign give
						// (0, -1.43, -1.43, 0).
						this.m_PCC_Color[this.i] = (this.m_sign_color - this.psColor[this.i]) * this.m_change_time;
					}
				}
			}
		}
		if (this.m_Mesh_there)
		{
			this.m_CC_Color = new Color[this.m_eff_mesh_objs.Length];
			for (this.Mi = 0; this.Mi < this.m_eff_mesh_objs.Length; this.Mi++)
			{
				// Same per-second step for meshes, measured from each mesh's fade-in color.
				this.m_CC_Color[this.Mi] = (this.m_sign_color - this.m_eff_mesh_objs[this.Mi].m_fade_in_color) * this.m_change_time;
			}
		}
	}
	private void Update()
	{
		// Returns only when both arrays are null.
		if (this.m_eff_particle_obj == null)
		{
			if (this.m_eff_mesh_objs == null)
			{
				return;
			}
		}
		// Auto-stop runs only for a positive time; zero or less leaves stopping to m_EffStop.
		if (this.m_EffAutoStopTime > 0f)
		{
			this.m_AS_Time += Time.deltaTime;
			if (this.m_EffAutoStopTime <= this.m_AS_Time)
			{
				this.m_EffStop = true;
			}
		}
		if (this.m_P_sys_there && this.m_EffStop && !this.m_lightEff)
		{
			for (this.i = 0; this.i < this.m_eff_particle_obj.Length; this.i++)
			{
				if (!(this.m_eff_particle_obj[this.i] == null))
				{
					if (!this.m_sign_color_on)
					{
						this.m_eff_particle_obj[this.i].particleSystem.enableEmission = false;
					}
					else
					{
						// PCC_time is shared and advanced once per frame after the loop, so all
						// objects blend together.
						if (Mathf.Max(this.m_sign_change_time, this.m_sign_change_Weight) > this.PCC_time)
						{
							this.m_eff_particle_obj[this.i].particleSystem.startColor = this.psColor[this.i] + this.m_PCC_Color[this.i] * this.PCC_time;
						}
						// Emission stops once the blend timer passes the larger of change time and
						// weight, 0.7 s with the defaults.
						if (Mathf.Max(this.m_sign_change_time, this.m_sign_change_Weight) < this.PCC_time)
						{
							this.m_eff_particle_obj[this.i].particleSystem.enableEmission = false;
						}
					}
				}
			}
			if (this.m_sign_color_on && Mathf.Max(this.m_sign_change_time, this.m_sign_change_Weight) > this.PCC_time)
			{
				this.PCC_time += Time.deltaTime;
			}
		}
		if (this.m_EffStop && this.m_lightEff && !this.m_End)
		{
			for (this.i = 0; this.i < this.m_eff_particle_obj.Length; this.i++)
			{
				if (this.m_eff_particle_obj[this.i] != null)
				{
					this.m_eff_particle_obj[this.i].gameObject.SetActiveRecursively(false);
				}
				if (this.m_eff_lifet_obj[this.i] != null)
				{
					this.m_eff_lifet_obj[this.i].particleSystem.Play();
				}
				// Set inside the loop but checked only by the branch above, so every object is
				// still handled in this frame and the branch runs once.
				this.m_End = true;
			}
		}
		if (this.m_EffStop && this.m_lightEff)
		{
			// Counts up to the longest start lifetime, then deactivates every lifetime object
			// once.
			if (this.time < this.m_lifetime)
			{
				this.time += Time.deltaTime;
				if (this.time > this.m_lifetime)
				{
					for (this.i = 0; this.i < this.m_eff_lifet_obj.Length; this.i++)
					{
						if (this.m_eff_lifet_obj[this.i] != null)
						{
							this.m_eff_lifet_obj[this.i].gameObject.SetActiveRecursively(false);
						}
					}
				}
			}
		}
	}
	private void LateUpdate()
	{
		if (this.m_Mesh_there)
		{
			// Fade-in runs only before stopping and outside m_lightEff mode; alpha scales with
			// elapsed time, so fade-in 0.5 at 0.25 s gives half of m_fade_in_color.a.
			if (this.M_FDin_time < this.m_mesh_fade_in_Clamp)
			{
				if (!this.m_EffStop)
				{
					if (!this.m_lightEff)
					{
						this.M_FDin_time += Time.deltaTime;
						Color[] fadeInColors = new Color[this.m_eff_mesh_objs.Length];
						this.C_Size = Mathf.Clamp(1f / this.m_mesh_fade_in_Clamp * this.M_FDin_time, 0f, 1f);
						for (this.Mi = 0; this.Mi < this.m_eff_mesh_objs.Length; this.Mi++)
						{
							fadeInColors[this.Mi] = new Color(this.m_eff_mesh_objs[this.Mi].m_fade_in_color.r, this.m_eff_mesh_objs[this.Mi].m_fade_in_color.g, this.m_eff_mesh_objs[this.Mi].m_fade_in_color.b, this.m_eff_mesh_objs[this.Mi].m_fade_in_color.a * this.C_Size);
							this.m_eff_mesh_objs[this.Mi].m_eff_mesh_obj.renderer.material.SetColor("_Color", fadeInColors[this.Mi]);
						}
					}
				}
			}
			if (this.M_FDout_time < this.m_mesh_fade_out_Clamp)
			{
				if (this.m_EffStop)
				{
					if (!this.m_lightEff)
					{
						if (this.m_sign_color_on)
						{
							this.CC_time += Time.deltaTime;
							// With the sign color, fade-out waits until change time plus weight
							// (1.2 s by default) while the color keeps blending from m_CC_Color
							// times CC_time.
							if (this.m_sign_change_time + this.m_sign_change_Weight <= this.CC_time)
							{
								this.M_FDout_time += Time.deltaTime;
							}
						}
						else if (!this.m_sign_color_on)
						{
							this.M_FDout_time += Time.deltaTime;
						}
						for (this.Mi = 0; this.Mi < this.m_eff_mesh_objs.Length; this.Mi++)
						{
							Color[] fadeOutColors = new Color[this.m_eff_mesh_objs.Length];
							this.C_Size = Mathf.Clamp(1f / this.m_mesh_fade_out_Clamp * this.M_FDout_time, 0f, 1f);
							// Alpha is multiplied by one minus fade-out progress, dropping to zero
							// at m_mesh_fade_out_Clamp.
							fadeOutColors[this.Mi] = new Color(this.m_sign_color_on ? (this.m_eff_mesh_objs[this.Mi].m_fade_in_color.r + this.m_CC_Color[this.Mi].r * this.CC_time) : this.m_eff_mesh_objs[this.Mi].m_fade_in_color.r, this.m_sign_color_on ? (this.m_eff_mesh_objs[this.Mi].m_fade_in_color.g + this.m_CC_Color[this.Mi].g * this.CC_time) : this.m_eff_mesh_objs[this.Mi].m_fade_in_color.g, this.m_sign_color_on ? (this.m_eff_mesh_objs[this.Mi].m_fade_in_color.b + this.m_CC_Color[this.Mi].b * this.CC_time) : this.m_eff_mesh_objs[this.Mi].m_fade_in_color.b, this.m_sign_color_on ? ((this.m_eff_mesh_objs[this.Mi].m_fade_in_color.a + this.m_CC_Color[this.Mi].a * this.CC_time) * (1f - this.C_Size)) : (this.m_eff_mesh_objs[this.Mi].m_fade_in_color.a * (1f - this.C_Size)));
							this.m_eff_mesh_objs[this.Mi].m_eff_mesh_obj.renderer.material.SetColor("_Color", fadeOutColors[this.Mi]);
							// Once fade-out time is reached the mesh is deactivated and the outer
							// check stops further fade-out work.
							if (this.m_mesh_fade_out_Clamp <= this.M_FDout_time)
							{
								this.m_eff_mesh_objs[this.Mi].m_eff_mesh_obj.SetActiveRecursively(false);
							}
						}
					}
				}
			}
		}
	}
	/// <summary>
	/// Destroys the ParticleSystem components cached from m_eff_lifet_obj in Start.
	/// </summary>
	private void OnDestroy()
	{
		if (this.particles != null)
		{
			for (int i = 0, num = this.particles.Length; i < num; i++)
			{
				UnityEngine.Object.Destroy(this.particles[i]);
				this.particles[i] = null;
			}
			this.particles = null;
		}
		this.kazu = null;
	}
}
