/*
 * Converts points between four screen spaces. Screen uses pixels with the origin at the bottom
 * left. GUI is the same with y pointing down. Viewport runs 0..1. Object uses pixels with the
 * origin at the screen centre. Results are written into shared static vectors and returned by
 * value, so callers get copies. Screen.width/2 is integer division: for a width of 1025, Object x
 * = Screen x - 512.
 */
using UnityEngine;

namespace Rebirth1
{
namespace Sys
{
public class cCoordinate
{
	private static Vector2 v2 ;
	private static Vector3 v3 ;

	public static Vector2 ScreenToViewport( Vector2 screen )
	{
		v2.x = screen.x/Screen.width;
		v2.y = screen.y/Screen.height;
		return v2;
	}

	public static Vector2 ScreenToGUI( Vector2 screen )
	{
		v2.x = screen.x;
		v2.y = Screen.height - screen.y;
		return v2;
	}

	public static Vector3 ScreenToObject( Vector2 screen )
	{
		v3.x = screen.x - Screen.width/2;
		v3.y = screen.y - Screen.height/2;
		v3.z = 0;
		return v3;
	}

	public static Vector2 ViewportToScreen( Vector2 viewport )
	{
		v2.x = viewport.x*Screen.width;
		v2.y = viewport.y*Screen.height;
		return v2;
	}

	public static Vector2 ViewportToGUI( Vector2 viewport )
	{
		v2.x = viewport.x*Screen.width;
		v2.y = (1-viewport.y)*Screen.height;
		return v2;
	}

	/// <summary>
	/// The return type is Vector2, so the z of v3 is dropped on return.
	/// </summary>
	public static Vector2 ViewportToObject( Vector2 viewport )
	{
		v3.x = (viewport.x-0.5f)*Screen.width;
		v3.y = (viewport.y-0.5f)*Screen.height;
		v3.z = 0;
		return v3;
	}

	public static Vector2 GUIToScreen( Vector2 gui )
	{
		v2.x = gui.x ;
		v2.y = Screen.height - gui.y;
		return v2;
	}

	public static Vector2 GUIToViewport( Vector2 gui )
	{
		v2.x = gui.x/Screen.width;
		v2.y = 1-gui.y/Screen.height;
		return v2;
	}

	public static Vector3 GUIToObject( Vector2 gui )
	{
		v3.x = gui.x - Screen.width/2;
		v3.y = Screen.height/2 - gui.y;
		v3.z = 0;
		return v3;
	}

	public static Vector2 ObjectToScreen( Vector3 obj )
	{
		v2.x = obj.x + Screen.width/2;
		v2.y = obj.y + Screen.height/2;
		return v2;
	}

	public static Vector2 ObjectToViewport( Vector3 obj )
	{
		v2.x = obj.x/Screen.width + 0.5f;
		v2.y = obj.y/Screen.height + 0.5f;
		return v2;
	}

	public static Vector2 ObjectToGUI( Vector3 obj )
	{
		v2.x = obj.x + Screen.width/2;
		v2.y = -obj.y + Screen.height/2;
		return v2;
	}

}

}	// namespace Sys
}	// namespace Rebirth1
