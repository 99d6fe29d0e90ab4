/*
 * Runs a progress strip on which the player and boss icons slide along x in proportion to a 0–1
 * rate. Update fades the remain material while m_remain is active and that material is set. It
 * fades the time display while m_timeBlink is true, and pulses the time effect's colour while that
 * effect is active. changeBoss2Guest swaps the boss icon for an atlas-generated one at the same
 * parent and position.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;

public class mbProgressParts : MonoBehaviour
{
	/// <summary>
	/// Local x of the icon at rate 0 and at rate 1.
	/// </summary>
	public const int PROGRESS_X0 = -81;
	public const int PROGRESS_X1 = 108;

	public GameObject	m_time;
	public GameObject	m_timeFrame;
	public GameObject	m_timeEffect;
	public GameObject	m_player;
	public GameObject	m_boss;
	public GameObject	m_guard;

	public GameObject	m_remain;
	public GameObject	m_remainText;
	public GameObject	m_remainFuel;

	private Material	m_remainMat;
	private Color		m_remainCol;
	private float		m_remainBlinkTime = 0f;

	private float		m_timeBlinkTime = 0f;
	public bool			m_timeBlink;

	public Color		m_effectColor;
	private float		m_effectTime;

	// Use this for initialization
	void Start()
	{
		if (m_remainFuel != null) {
			m_remainFuel.SetActive(false);
		}
		m_remainCol = Color.white;
		m_remainBlinkTime = 0f;
		m_timeBlink = false;
		m_timeBlinkTime = 0f;
	}

	void OnDestroy()
	{
		m_remainMat = null;
	}

	// Update is called once per frame
	void Update()
	{
		if (m_remain.active && m_remainMat != null) {
			m_remainBlinkTime += Time.deltaTime;
			// Blinks between 0 and 1 with a 0.5 s span and keeps the white RGB.
			m_remainCol.a = cEtc.CalcBlinkAlpha(ref m_remainBlinkTime, 0.5f, 0f, 1f);
			m_remainMat.color = m_remainCol;
		}

		if( m_timeBlink )
		{
			m_timeBlinkTime += Time.deltaTime;
			// Writes through renderer.material, so only this object's material instance fades.
			float a = cEtc.CalcBlinkAlpha( ref m_timeBlinkTime, 0.5f, 0f, 1f );
			if( m_time != null && m_time.renderer != null && m_time.renderer.material != null )
			{
				Color col = m_time.renderer.material.color;
				col.a = a;
				m_time.renderer.material.color = col;
			}
		}

		if( m_timeEffect.activeSelf ){
			m_effectTime += Time.deltaTime;
			Color col = m_effectColor;
			// The effect keeps m_effectColor's RGB and pulses its alpha between 0.25 and 0.85 with
			// a 0.75 s span.
			col.a = cEtc.CalcBlinkAlpha( ref m_effectTime, 0.75f, 0.25f, 0.85f );
			cMisc.SetMeshColor( m_timeEffect, col );
		}
	}

	public void setPlayerLocation(float rate)
	{
		setIconLocation(m_player.transform, rate);
	}

	public void setBossLocation(float rate)
	{
		setIconLocation(m_boss.transform, rate);
	}

	private void setIconLocation(Transform t, float rate)
	{
		// Rates outside 0–1 are clamped, and only x moves: 0.5 gives 13.5, and 1.3 gives 108.
		rate = Mathf.Clamp01(rate);

		Vector3 pos = t.localPosition;
		pos.x = Mathf.Lerp(PROGRESS_X0, PROGRESS_X1, rate);
		t.localPosition = pos;
	}

	public void setBossVisible(bool f)
	{
		m_boss.SetActive(f);
	}

	/// <summary>
	/// With no current boss, the new icon gets no parent and sits at the origin. Unity defers
	/// Destroy to the end of the frame.
	/// </summary>
	public void changeBoss2Guest()
	{
		Vector3	pos = Vector3.zero;
		Transform	t = null;
		if( m_boss != null )
		{
			pos = m_boss.transform.localPosition;
			t = m_boss.transform.parent;
			Destroy( m_boss );
		}
		m_boss = cChaseDuelAtlas.instance.GenerateObj( "progres_g", eOriginIs.CENTER );
		m_boss.transform.parent = t;
		m_boss.transform.localPosition = pos;
		m_boss.transform.localScale = Vector3.one;
	}

}
