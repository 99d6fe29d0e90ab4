/*
 * Holds the fade colour and alpha and moves alpha toward a target at a constant rate. fadeStart
 * sets the target and speed; Update must then be called every frame to advance it. When the alpha
 * lands on 0 the state returns to NONE, and any other end value holds as FADE_STOP. Subclasses
 * draw m_tex, a 1x1 white texture, tinted with m_color.
 */
using UnityEngine;

namespace Rebirth1
{
namespace Sys
{
public class cFadeBase
{
	protected Texture2D	m_tex;
	protected Color		m_color;
	protected float		m_distAlpha;	// 何%まで変化するか
	protected float		m_nowAlpha;		// 現在の%
	/// <summary>
	/// Alpha change per second of GetTime.
	/// </summary>
	protected float		m_speedAlpha;
	protected float		m_prevTime;

	protected enum eStat
	{
		NONE,
		FADE_STOP,		// 停止中
		FADE_EXEC,		// 実行中
	}
	protected eStat		m_stat;
	
	public cFadeBase()
	{
		m_tex = new Texture2D( 1,1 );
		m_tex.SetPixel( 0,0,Color.white );
		m_tex.Apply();
		
		m_color      = Color.black;
		m_color.a    = m_nowAlpha = 0;
		m_stat       = eStat.NONE ;
	}

	public void Update()
    {
		if( m_stat == eStat.FADE_EXEC )
		{
        	float now   = GetTime();
        	float spped = ( m_speedAlpha * ( now - m_prevTime ) );
			// A span of 0 with no distance gives 0/0 = NaN speed. Infinite speed times a zero time
			// step is also NaN. Both cases become an immediate jump to the target.
			if( float.IsNaN( spped ) ) spped = float.PositiveInfinity;
			m_prevTime  = now ;
			
			m_nowAlpha  = Mathf.MoveTowards( m_nowAlpha, m_distAlpha, spped );
			m_color.a   = m_nowAlpha;
			
			// MoveTowards returns the target exactly once within reach, so this equality test is
			// reliable.
			if( m_nowAlpha == m_distAlpha )
			{
		        if( m_nowAlpha == 0 )
		        {
					m_stat = eStat.NONE;
		        }
		        else
		        {
					m_stat = eStat.FADE_STOP;
		        }
			}
		}
    }

	public bool isFade()
	{
		return !(m_stat == eStat.NONE);
	}

	public bool isFadeExec()
	{
		return m_stat == eStat.FADE_EXEC;
	}
	
	public void fadeStart( Color color, float dist, float span_sec )
	{
		m_color 			= color;
		m_color.a   		= m_nowAlpha ;
		m_distAlpha			= dist;
		// Example: alpha 0, target 1, span 0.5 gives 2 per second. At 60 frames per second that is
		// about 0.033 per frame, reaching 1 after 0.5 s and then FADE_STOP.
		m_speedAlpha		= Mathf.Abs( m_distAlpha - m_nowAlpha ) / span_sec;
		if( m_speedAlpha < 0.01f )
		{
			Logger.info( "m_speedAlph:" + m_speedAlpha );
		}
		m_stat       		= eStat.FADE_EXEC ;   
		m_prevTime   		= GetTime();
	}

	protected virtual float GetTime()
	{
		return Time.time;
	}

	/// <summary>
	/// Sets the alpha with no animation; 0 means NONE, anything else holds as FADE_STOP.
	/// </summary>
	public void fadeSet( Color color, float alpha )
	{
		m_color 	        = color;
		m_color.a   		= alpha ;
		m_nowAlpha 			= alpha;
		m_stat       		= alpha==0 ? eStat.NONE : eStat.FADE_STOP ;   
	}
}

}	// namespace Sys
}	// namespace Rebirth1
