/*
 * Drives a circular countdown gauge and an optional scrolling caption for a debuff icon. Setting
 * m_Start copies m_TimerMax into m_Timer, and Update drains it with scaled delta time. Each frame
 * it redraws the gauge fan so the drawn part matches the fraction of time left, and hides the
 * icon's mesh renderers when time runs out. For a text length above three, it scrolls the dialog's
 * first two children as a looping marquee.
 */
using UnityEngine;
using Rebirth1.Sys;

public class mbDebuffIconPanel : MonoBehaviour {
	public const string DEBUFF_GAUGE	= "debuff_gauge";

	/// <summary>
	/// The fan covers one full turn starting at PI/2, drawn in PI/8 steps, which gives 16 segments.
	/// </summary>
	private const float GAUGE_STEP		= ( Mathf.PI / 8.0f );
	private const float GAUGE_FROM		= ( Mathf.PI / 2.0f );
	private const float GAUGE_TO		= ( Mathf.PI / 2.0f ) + ( Mathf.PI * 2.0f );

	private const float TEXT_SPEED		= 30.0f;
	private const float TEXT_LEFT		= -42.0f;

	public GameObject				m_gauge;
	public GameObject				m_icon;

	public bool				m_Start;
	public float			m_TimerMax;
	public float			m_Timer;
	public float			m_Rate;

	public int              m_TextLen = 1;
	public float			m_minX = 0.01f;
	public float			m_maxX = 0.01f;
	public float			m_fade = 0.01f;

	public GameObject		m_camera;
	public GameObject 		m_dialog;
	public float			m_textWidth;
	public Material			m_mat;

	cAtlasMeshSpec			m_gaugeMeshSpec;

	// ---------------------------------------- //
	void Awake() {
	}

	// -------------------- //
	void OnDestroy() {
	}

	// -------------------- //
	void Start() {
		m_gaugeMeshSpec = new cAtlasMeshSpec( DEBUFF_GAUGE, eOriginIs.CENTER, 0.0f, 0.0f, false );
		m_gaugeMeshSpec.SetFan( GAUGE_FROM, GAUGE_TO, GAUGE_STEP );
	}

	// ---------------------------------------- //
	private void setGauge( float rate ) {
		rate = Mathf.Clamp01( rate );

		Mesh mesh = cMisc.GetMesh( m_gauge );
		if( mesh != null ) {
			// The end angle pulls back by a full turn times rate. Example: with m_TimerMax 10 and
			// m_Timer 2.5, m_Rate is 0.25 and rate is 0.75, so fanTo = GAUGE_TO - 1.5 PI = PI.
			// That leaves a quarter turn, matching the time left.
			m_gaugeMeshSpec.fanTo = GAUGE_TO - ( Mathf.PI * 2.0f * rate );

			Rebirth1.Common.cChaseDuelAtlas.instance.ModifyMesh( mesh, m_gaugeMeshSpec );
		}
	}

	// -------------------- //
	void Update() {
		// m_Start acts as a one-shot trigger; with a non-positive m_TimerMax it is cleared without
		// restarting the timer.
		if( m_Start == true ) {
			if( m_TimerMax > 0.0f ) {
				m_Timer = m_TimerMax;
			}

			m_Start = false;
		}

		if( m_Timer > 0.0f ) {
			m_Timer -= Time.deltaTime;
	
			if( m_Timer < 0.0f ) {
				m_Timer = 0.0f;
			}
	
			m_Rate = m_Timer / m_TimerMax;

			setGauge( 1.0f - m_Rate );

			// m_Rate reaches exactly 0 only because m_Timer is clamped above. This happens on the
			// last frame this block runs, since the block stops once m_Timer is 0.
			if( m_Rate == 0.0f && m_icon != null )	// 消す
			{
				MeshRenderer[] list = m_icon.GetComponentsInChildren<MeshRenderer>();
				foreach (var item in list)
				{
					item.enabled = false;
				}
			}

			// The caption scrolls only while the timer is still running, because this check sits
			// inside the timer block.
			if(m_TextLen > 3)
			{
				Transform tf = m_dialog.transform;
				for(int i = 0; i < tf.childCount; ++i)
				{
					Transform chilTf = m_dialog.transform.GetChild(i);

					Vector3 ls = chilTf.localScale;
					Vector3 lp = chilTf.localPosition;

					if(TEXT_LEFT > lp.x)
					{
						// Children 0 and 1 form a pair: the partner of each one is the other.
						int index = (i == 0) ? 1 : 0;

						Transform parentTf = m_dialog.transform.GetChild(index);
						Vector3 plp = parentTf.localPosition;

						// Once this child has passed the left limit of -42, a partner that lies
						// even further left jumps right by one scaled text width plus 30, so the
						// two copies keep cycling.
						if(plp.x < lp.x)
						{
							plp.x += m_textWidth * ls.x + TEXT_SPEED;
							parentTf.localPosition = plp;
						}
					}
					// Each child drifts left at 30 units per second of scaled time.
					lp.x -= Time.deltaTime * TEXT_SPEED;

					chilTf.localPosition = lp;
				}
				// The clip and fade values, the dialog and the camera are passed to the shader
				// every frame, after the children have moved.
				Rebirth1.Chase.cDebuffIconPanel.SetShaderParam(m_mat, m_dialog,  m_camera, m_minX, m_maxX, m_fade);
			}

		}
	}
}
