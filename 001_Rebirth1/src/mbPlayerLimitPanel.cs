/*
 * Runs a limit panel with a gauge, a button, a burst marker, two lights and a back effect.
 * setBurstLevel switches the burst marker and lights on for any level above zero. While the level
 * is above zero, Update blinks both lights through cMesh wrappers made in Awake. Update also sets
 * every part's material alpha to 0.3 while cChasePlayer.ParalyzeCount is above zero, and to 1
 * otherwise.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;

public class mbPlayerLimitPanel : MonoBehaviour
{
	private const float		BLINK_TIME = 1.2f;
	private const float		BLINK_TIME2 = 0.6f;

	public GameObject	m_gauge = null;
	public GameObject	m_button = null;
	public GameObject	m_burst = null;
	public GameObject	m_light = null;
	public GameObject	m_light2 = null;
	public GameObject	m_backEff = null;
	public AudioClip[]	m_Se;
	public enum eSe
	{
		Break,
		Burst,
		GaugeMax,
	};

	/// <summary>
	/// Last rate written to the materials; it starts at 1 to match the initial m_Rate, so no write
	/// happens until paralysis begins.
	/// </summary>
	private float		m_LastRate = 1f;
	private float		m_Rate = 1f;

	private int			m_burstLevel = 0;
	private float		m_blinkTime = 0.0f;
	private Color		m_blinkColor = Color.white;
	/// <summary>
	/// Wrappers are built only for light objects that are assigned, and OnDestroy drops them.
	/// </summary>
	private cMesh		m_lightMesh = null;
	private cMesh		m_lightMesh2 = null;

	private float		m_blinkTime2 = 0f;

	// Use this for initialization
	void Awake()
	{
		Mesh	mesh = null;

		m_blinkColor = Color.white;

		if (m_light != null) {
			mesh = cMisc.GetMesh(m_light);
			m_lightMesh = new cMesh(mesh);
		}else{
			m_lightMesh = null;
		}
		if (m_light2 != null) {
			mesh = cMisc.GetMesh(m_light2);
			m_lightMesh2 = new cMesh(mesh);
		}else{
			m_lightMesh2 = null;
		}
	}

	// Use this for destruction
	void OnDestroy()
	{
		m_lightMesh = null;
		m_lightMesh2 = null;
	}

	/// <summary>
	/// Only the alpha of _Color changes and RGB is kept. Going through materials rather than
	/// sharedMaterials touches this renderer's own material instances, and materials without _Color
	/// are skipped.
	/// </summary>
	private void SetMeshAlpha(GameObject obj, float a)
	{
		if (obj == null) {
			return;
		}

		MeshRenderer meshRenderer = obj.GetComponent<MeshRenderer>();
		if (meshRenderer == null) {
			return;
		}
		for (int i = 0; i < meshRenderer.materials.Length; i++) {
			Material	mat = meshRenderer.materials[i];
			if (mat.HasProperty("_Color") == true) {
				Color col = mat.GetColor("_Color");
				col.a = a;
				mat.SetColor("_Color", col);
			}
		}
	}

	// Update is called once per frame
	void Update()
	{
		if (m_burstLevel > 0) {
			m_blinkTime += Time.deltaTime;
			// Light alpha blinks between 0 and 1 with a 1.2 s span, and white is kept for the RGB.
			m_blinkColor.a = cEtc.CalcBlinkAlpha(ref m_blinkTime, BLINK_TIME, 0.0f, 1f);
			if (m_lightMesh != null) {
				m_lightMesh.SetColor(m_blinkColor);
				m_lightMesh.Update();
			}
			if (m_lightMesh2 != null) {
				m_lightMesh2.SetColor(m_blinkColor);
				m_lightMesh2.Update();
			}
		}

		m_Rate = (cChasePlayer.ParalyzeCount > 0f) ? 0.3f : 1f;
		// Material writes happen only when the rate changes; ApproximateValue then updates
		// m_LastRate by ref.
		if (m_Rate != m_LastRate) {
			SetMeshAlpha(m_gauge, m_Rate);
			SetMeshAlpha(m_button, m_Rate);
			SetMeshAlpha(m_burst, m_Rate);
			SetMeshAlpha(m_light, m_Rate);
			SetMeshAlpha(m_light2, m_Rate);
			SetMeshAlpha(m_backEff, m_Rate);
			cMakeMap.ApproximateValue(ref m_LastRate, m_Rate, 1f);
		}
	}

	public void setBurstLevel(int level)
	{
		m_burstLevel = level;

		// Any level of 1 or more counts as on, while zero or less hides the burst marker and
		// lights and stops the blink in Update.
		bool	on = level > 0;

		if (m_burst != null) {
			m_burst.SetActive(on);
		}
		if (m_light != null) {
			m_light.SetActive(on);
		}
		if (m_light2 != null) {
			m_light2.SetActive(on);
		}
	}
}
