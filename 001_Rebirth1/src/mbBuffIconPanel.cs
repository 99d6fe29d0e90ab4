/*
 * Drains a circular debuff gauge. Start builds a fan mesh spec that begins at 12 o'clock and
 * covers one full turn. Setting m_Start makes Update snap m_Timer and m_TimerGoal to m_TimerMax.
 * After that, whenever m_TimerGoal differs, Update moves m_Timer toward it and sizes the fan from
 * m_Timer / m_TimerMax. When that rate hits zero, all renderers under the icon are disabled.
 */
using UnityEngine;
using Rebirth1.Common;
using Rebirth1.Sys;
using Object = UnityEngine.Object;

public class mbBuffIconPanel : MonoBehaviour
{
	private const float FADE_SPEED = 0.08f;

	public const string DEBUFF_GAUGE = "debuff_gauge";
	private const float GAUGE_STEP = 360.0f * Mathf.Deg2Rad / 16.0f;		// 22.5度単位
	private const float GAUGE_FROM = 90.0f * Mathf.Deg2Rad;			// 12時から
	/// <summary>
	/// 450 degrees is GAUGE_FROM plus 360, so the fan can span a whole circle.
	/// </summary>
	private const float GAUGE_TO = 450.0f * Mathf.Deg2Rad;
	private const float TEXT_SPEED = 30.0f;
	private const float TEXT_LEFT = -42.0f;
	
	public GameObject	    m_gauge     = null;
	public GameObject	    m_icon      = null;

	public float			m_Speed		= 1.0f;
	public float			m_minX		= 0.01f;
	public float			m_maxX		= 0.01f;
	public float			m_fade		= 0.01f;
	
	public bool				m_Start		= false;
	public float			m_TimerMax	= 0.0f;
	public float			m_TimerGoal	= 0.0f;
	public float			m_Timer		= 0.0f;
	public float			m_Rate		= 0.0f;

	
	public GameObject		m_camera	= null;
	public GameObject		m_dialog	= null;

	public float			m_textWidth	= 0.0f;


	public UnityEngine.Material	m_mat	= null;
	
	private cAtlasMeshSpec	m_gaugeMeshSpec	 = null;

	void Awake()
	{
	}

	void OnDestroy()
	{
	}
	
	// Use this for initialization
	void Start()
	{
		this.m_gaugeMeshSpec = new cAtlasMeshSpec( DEBUFF_GAUGE, eOriginIs.CENTER, 0.0f, 0.0f, false );
		this.m_gaugeMeshSpec.SetFan( GAUGE_FROM, GAUGE_TO, GAUGE_STEP );
	}

	void setGauge( float rate )
	{
		// Clamping keeps fanTo between GAUGE_FROM and GAUGE_TO.
		rate = Mathf.Clamp01( rate );
		Mesh mesh_gauge = cMisc.GetMesh( this.m_gauge );
		if( mesh_gauge != null )
		{
			// For example, rate 0 gives fanTo 450° (full circle), rate 0.5 gives 270°, and rate 1
			// gives 90°, an empty fan.
			this.m_gaugeMeshSpec.fanTo = GAUGE_TO - Mathf.PI * 2.0f * rate;
			cChaseDuelAtlas.instance.ModifyMesh( mesh_gauge, this.m_gaugeMeshSpec );
		}
		
	}



	// Update is called once per frame
	void Update()
	{
		if( m_Start == true )
		{
			if( m_TimerMax > 0 )
			{
				m_TimerGoal = m_Timer = m_TimerMax;
			}
			
			m_Start = false;
		}
		
		if( m_Timer != m_TimerGoal )
		{
			// With m_Speed 1 and m_TimerMax 10, the step passed is 1 × 0.08 × 10 = 0.8 per frame.
			cMakeMap.ApproximateValue( ref m_Timer, m_TimerGoal, m_Speed * FADE_SPEED * m_TimerMax  );
			m_Rate = m_Timer / m_TimerMax;
			// The argument is inverted, so a full timer draws a full fan and the fan shrinks as
			// the timer falls.
			this.setGauge( 1.0f - m_Rate );

			// ここは後処理 0だったら消す
			if( m_Rate==0 && m_icon!=null )
			{
				MeshRenderer[] mr = m_icon.GetComponentsInChildren<MeshRenderer>();
				foreach(MeshRenderer renderer in mr)
				{
					renderer.enabled = false;
				}
			}
		}
		return;
	}
}
