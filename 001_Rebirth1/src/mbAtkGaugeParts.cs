/*
 * Sizes a horizontal gauge bar by stretching its x scale from a left-side anchor, clamping the
 * fill rate to 0–1.
 */
using UnityEngine;

public class mbAtkGaugeParts : MonoBehaviour {
	const int BAR_WID = 22;

	public GameObject m_atk;
	public GameObject m_wakuL;
	public GameObject m_wakuC;
	public GameObject m_wakuR;
	public GameObject m_barY;

	public float m_wid;

	float m_left;

	void Awake()
	{
		setWidth( m_wid );
	}

	public void setWidth( float wid )
	{
		m_wid = wid;

		// The bar is anchored at the left edge, half the width left of centre: a width of 110 puts
		// it at x -55.
		m_left = -wid/2;
		m_barY.transform.localPosition = new Vector3( m_left,0,-1 );
	}
	
	public void setGauge( float rate1 )
	{
		rate1 = Mathf.Clamp01( rate1 );

		float wid = m_wid*rate1;

		if( m_barY != null )
		{
			// The bar art is 22 units wide, so filling half of a 110-wide gauge gives 55 / 22, a
			// scale of 2.5.
			float x = wid/BAR_WID;
			m_barY.transform.localScale = new Vector3( x,1,1 );
		}
	}
}
