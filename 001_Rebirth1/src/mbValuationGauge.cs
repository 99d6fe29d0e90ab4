/*
 * Draws a value bar with rank borders and labels laid out along its pixel length, and can grow the
 * bar from empty to its value over one second. SetParameter sets the range, places the borders and
 * labels and sizes the bar. StartAdvanceGauge then animates the bar, and SkipAdvanceGauge jumps to
 * the final length and stops the animation.
 */
using UnityEngine;
using System.Collections;

public class mbValuationGauge : MonoBehaviour
{
	public GameObject m_BarObj;
	public GameObject[] m_BarBorderObj;
	public GameObject[] m_RankTextObj;
	public float m_BarPixelLength;

	private const float BorderZ = -0.1f;
	private const float BarZ = 0;

	private const float BarAdvanceTime_sec = 1.0f;

	private int m_maxValue = 100;
	private int m_currentValue;

	private float m_barDefaultScaleX = 7.94f;

	private bool m_startedAdvance;
	private bool m_skippedAdvance;

	void Awake()
	{
		m_barDefaultScaleX = m_BarObj.transform.localScale.x;
	}

	private void setBarLength( float lengthRatio )
	{
		Vector3 v = m_BarObj.transform.localScale;
		v.x = lengthRatio * m_barDefaultScaleX;
		m_BarObj.transform.localScale = v;

		v = m_BarObj.transform.localPosition;
		// Shifting by half the lost length keeps the left end fixed; a 200 px bar at ratio 0.25
		// sits at x = -75.
		v.x = m_BarPixelLength * (lengthRatio - 1) * 0.5f;
		m_BarObj.transform.localPosition = v;
	}

	private void setObjPos( GameObject obj, int valueRelatedGauge )
	{
		Vector3 v = obj.transform.localPosition;
		// Maps a value to x from the bar centre: with max 100 and a 200 px bar, value 75 gives
		// 200*(75-50)/100 = 50.
		v.x = (m_BarPixelLength * (float)(valueRelatedGauge - m_maxValue / 2)) / (float)m_maxValue;
		obj.transform.localPosition = v;
	}

	private void setRankTextObj( GameObject textObj, int lowerBorderValue, int borderValue )
	{
		setObjPos( textObj, (borderValue + lowerBorderValue) / 2 );
	}

	private void setValuationBorder(int[] valuationBorder)
	{
		int lastBorder = m_maxValue;
		
		// Each label sits midway between its border and the previous one, starting from the max
		// and ending at 0. Borders {80,50} with max 100 put the labels at 90, 65 and 25, so
		// m_RankTextObj needs one more entry than there are borders.
		for( int i = 0; i < valuationBorder.Length; ++i )
		{
			setObjPos( m_BarBorderObj[i], valuationBorder[i] );
			setRankTextObj( m_RankTextObj[i], valuationBorder[i], lastBorder );
			lastBorder = valuationBorder[i];
		}

		setRankTextObj(m_RankTextObj[valuationBorder.Length], 0, lastBorder );
	}

	private IEnumerator advanceGaugeCoroutine()
	{
		float timer = BarAdvanceTime_sec;
		
		while( timer > 0.0f )
		{
			timer -= Time.deltaTime;
			if( m_skippedAdvance )
			{
				yield break;
			}

			// The clamp stops the last frame, where the timer goes negative, from passing the
			// target ratio.
			float ratio = (1 - timer) / BarAdvanceTime_sec * m_currentValue / m_maxValue;
			setBarLength( Mathf.Clamp( ratio, 0.0f, (float)m_currentValue / m_maxValue) );
			yield return null;
		}
		setBarLength( (float)m_currentValue / m_maxValue );
	}

	private void setActiveRankTextObj(bool enable)
	{
		for( int i = 0; i < m_RankTextObj.Length; ++i )
		{
			m_RankTextObj[i].SetActive(enable);
		}
	}

	public void SetParameter( int[] valuationBorder, int maxValue, int currentValue, bool doAdvanceGauge = false )
	{
		m_maxValue = maxValue;
		m_currentValue = currentValue;
		setValuationBorder(valuationBorder);

		float ratio = (float)m_currentValue / (float)m_maxValue;
		if( doAdvanceGauge )
		{
			// With doAdvanceGauge the bar starts empty, and the labels stay hidden until
			// StartAdvanceGauge or SkipAdvanceGauge shows them.
			ratio = 0.0f;
			setActiveRankTextObj(false);
		}
		setBarLength( ratio );
	}

	public void StartAdvanceGauge()
	{
		// Repeated calls are ignored, so only one growth coroutine runs.
		if( m_startedAdvance ) { return; }
		m_startedAdvance= true;

		setActiveRankTextObj(true);
		StartCoroutine( advanceGaugeCoroutine() );
	}

	public void SkipAdvanceGauge()
	{
		if( m_skippedAdvance ) { return; }
		m_skippedAdvance = true;

		setActiveRankTextObj(true);
		setBarLength( (float)m_currentValue / m_maxValue );
	}

}
