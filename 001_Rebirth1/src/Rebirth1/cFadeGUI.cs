/*
 * Full-screen colour fade drawn through Unity's immediate GUI. It has one static instance, and its
 * wrappers do nothing when there is none. The Out calls move alpha to 1, the In calls move it to
 * 0, and Half or Set move it to a given value. Black, white or any colour can be used. OnGUI only
 * draws the current colour, so the instance's Update must also run each frame for the alpha to
 * change.
 */
using UnityEngine;

namespace Rebirth1
{
namespace Sys
{
public class cFadeGUI : cFadeBase
{
	public const float DEFAULT_SPAN	= 0.5f;	// [sec]

	public cFadeGUI()
	{
	}

	static	cFadeGUI s_inst = null ;
		
	public void OnGUI()
	{
		if( m_stat != eStat.NONE )
		{
			// A lower GUI.depth is drawn on top, so -100 places the overlay above GUI drawn at
			// larger depths.
			GUI.depth = -100;
			GUI.color = m_color;
			Rect rect = cLayout.instance.screenRect;
			// Stretches the 1x1 white texture over the layout's screen rect, tinted by GUI.color
			// including its alpha.
			GUI.DrawTexture( rect, m_tex, ScaleMode.StretchToFill, true, 0f );
		}
	}

	//------------------------------
	// static

	public static cFadeGUI instance
	{
		get{ return s_inst; }
	}

	/// <summary>
	/// A second Setup logs an error but still replaces the instance, and the old fade state is
	/// lost.
	/// </summary>
	public static void Setup()
	{
		if( s_inst != null )
		{
			Logger.error( "s_inst already exist" );
		}
		s_inst = new cFadeGUI();
	}
	
	public static void Remove()
	{
		s_inst = null;
	}
	
	/// <summary>
	/// Also true while the fade is held at a non-zero alpha, not only while it is moving.
	/// </summary>
	public static bool IsFade()
	{
		if( s_inst == null )
		{
			return false;
		}
		return s_inst.isFade();
	}

	public static bool IsFadeExec()
	{
		if( s_inst == null )
		{
			return false;
		}
		return s_inst.isFadeExec();
	}

	public static void FadeOut()	// 0%->100%
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( Color.black, 1, DEFAULT_SPAN );
	}
	
	public static void FadeIn()	// 100%->0%
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( Color.black, 0, DEFAULT_SPAN );
	}
	
	public static void FadeOut( float span_sec )	// 0%->100%
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( Color.black, 1, span_sec );
	}
	
	public static void FadeIn( float span_sec )		// 100%->0%
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( Color.black, 0, span_sec );
	}
	
	// Half:半透明
	public static void FadeHalf( float alpha, float span_sec )
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( Color.black, alpha, span_sec );
	}

	// 即値
	public static void FadeSet( float alpha )
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeSet( Color.black, alpha );
	}

	public static void WhiteOut( float span_sec )	// 0%->100%
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( Color.white, 1, span_sec );
	}
	
	public static void WhiteIn( float span_sec )	// 100%->0%
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( Color.white, 0, span_sec );
	}

	// 即値
	public static void WhiteSet( float alpha )
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeSet( Color.white, alpha );
	}

	public static void ColorOut( Color color, float span_sec )	// 0%->100%
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( color, 1, span_sec );
	}

	public static void ColorIn( Color color, float span_sec )	// 100%->0%
	{
		if( s_inst == null )
		{
			return;
		}
		s_inst.fadeStart( color, 0, span_sec );
	}

}

}	// namespace Sys
}	// namespace Rebirth1
