/*
 * Fades and tints every material on this object and its children, driven frame by frame from
 * Update once m_DoStart is set. On the first active frame, Begin snapshots the materials and their
 * starting colors. Each frame, Update rebuilds every color from that snapshot rather than from the
 * current color, so errors never build up. ReStart writes the snapshot back and makes the next
 * active frame take a new one.
 */
using UnityEngine;
/// <summary>
/// Fades the materials under this object in (or out with reverse) over m_fade_in seconds once
/// m_DoStart is set, tinting them toward color_R/G/B from m_color_start_time on.
/// </summary>
public class Eff_EnemyFade2 : MonoBehaviour
{
	public bool m_DoStart;
	public bool reverse;
	public float m_fade_in = 0.5f;
	/// <summary>
	/// Delay in seconds, counted from Begin, before the alpha fade starts.
	/// </summary>
	public float m_start_time;
	/// <summary>
	/// Freezes the effect: Update returns before time advances, so the materials keep their last
	/// color.
	/// </summary>
	public bool m_EffStop;
	public bool m_alpha_out;
	public float color_R = 1f;
	public float color_G = 1f;
	public float color_B = 1f;
	/// <summary>
	/// Delay in seconds, counted from Begin, before the tint toward color_R/G/B starts; only
	/// reverse mode uses it.
	/// </summary>
	public float m_color_start_time;
	private Material[] m_Materials;
	private Color[] m_BaseColors;
	private float m_Time;
	private bool m_Started;
	private void Update()
	{
		if (!this.m_DoStart || this.m_EffStop)
		{
			return;
		}
		if (!this.m_Started)
		{
			this.Begin();
		}
		this.m_Time += Time.deltaTime;
		// Example: m_fade_in 0.5 and m_start_time 0.2 give a rate of 0 until 0.2 s, (0.5 - 0.2) /
		// 0.5 = 0.6 at 0.5 s, and 1 from 0.7 s on.
		float alphaRate = this.Rate(this.m_Time - this.m_start_time);
		float colorRate = this.Rate(this.m_Time - this.m_color_start_time);
		Color tint = new Color(this.color_R, this.color_G, this.color_B, 1f);
		for (int i = 0; i < this.m_Materials.Length; i++)
		{
			Color c = this.m_BaseColors[i];
			float a = c.a;
			if (this.reverse)
			{
				// Lerp also moves alpha toward 1, but the next line overwrites alpha from the
				// saved base value.
				c = Color.Lerp(c, tint, colorRate);
				// Reverse mode keeps the base alpha unless m_alpha_out is set, in which case alpha
				// falls from base to zero.
				c.a = this.m_alpha_out ? a * (1f - alphaRate) : a;
			}
			else
			{
				// Forward mode ignores the tint and only raises alpha from zero to the base value.
				c.a = a * alphaRate;
			}
			this.m_Materials[i].color = c;
		}
	}
	private void Begin()
	{
		Renderer[] renderers = base.gameObject.GetComponentsInChildren<Renderer>();
		System.Collections.Generic.List<Material> list = new System.Collections.Generic.List<Material>();
		foreach (Renderer r in renderers)
		{
			// Renderer.materials hands back per-renderer instances, so changing their colors does
			// not touch the shared material assets.
			list.AddRange(r.materials);
		}
		this.m_Materials = list.ToArray();
		this.m_BaseColors = new Color[this.m_Materials.Length];
		for (int i = 0; i < this.m_Materials.Length; i++)
		{
			this.m_BaseColors[i] = this.m_Materials[i].color;
		}
		this.m_Time = 0f;
		this.m_Started = true;
	}
	private float Rate(float t)
	{
		// A zero or negative duration means full strength at once, with no division by zero.
		if (this.m_fade_in <= 0f)
		{
			return 1f;
		}
		return Mathf.Clamp01(t / this.m_fade_in);
	}
	public void ReStart()
	{
		// Before the first Begin there is no snapshot to restore.
		if (this.m_Started)
		{
			for (int i = 0; i < this.m_Materials.Length; i++)
			{
				this.m_Materials[i].color = this.m_BaseColors[i];
			}
		}
		this.m_Started = false;
	}
}
