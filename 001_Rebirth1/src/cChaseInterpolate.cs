/*
 * Provides easing curves and Catmull-Rom path smoothing. Ease maps an EaseType to one of the
 * private curve methods as a Function delegate, so a caller picks a curve once and then calls it
 * with start, distance, elapsed and duration each frame. NewCatmullRom lazily yields points along
 * a curve through the given control points, using Index to pick the neighbouring points at the
 * ends and CatmullRom to evaluate each segment.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Easing functions and Catmull-Rom path smoothing used by the chase bosses, bullets and camera.
/// </summary>
public static class cChaseInterpolate
{
	public enum EaseType
	{
		Linear = 0,
		EaseInQuad = 1,
		EaseOutQuad = 2,
		EaseInOutQuad = 3,
	}

	/// <summary>
	/// Value at elapsed of a move from start by distance over duration.
	/// </summary>
	public delegate float Function( float start, float distance, float elapsed, float duration );

	/// <summary>
	/// Any value not matched below, including Linear itself and undefined enum values, falls back
	/// to Linear.
	/// </summary>
	public static Function Ease( EaseType type )
	{
		switch( type ) {
		case EaseType.EaseInQuad:		return EaseInQuad;
		case EaseType.EaseOutQuad:		return EaseOutQuad;
		case EaseType.EaseInOutQuad:	return EaseInOutQuad;
		}
		return Linear;
	}

	/// <summary>
	/// duration must be non-zero; elapsed is clamped only from above, so a negative elapsed
	/// extrapolates backwards past start.
	/// </summary>
	static float Linear( float start, float distance, float elapsed, float duration )
	{
		if( elapsed > duration ) { elapsed = duration; }
		return distance * ( elapsed / duration ) + start;
	}

	static float EaseInQuad( float start, float distance, float elapsed, float duration )
	{
		elapsed = ( elapsed > duration ) ? 1.0f : elapsed / duration;
		return distance * elapsed * elapsed + start;
	}

	static float EaseOutQuad( float start, float distance, float elapsed, float duration )
	{
		elapsed = ( elapsed > duration ) ? 1.0f : elapsed / duration;
		return -distance * elapsed * ( elapsed - 2 ) + start;
	}

	/// <summary>
	/// Time is measured in half-durations, so the first half accelerates to start + distance/2 and
	/// the second half decelerates to the end. With start 0, distance 10 and duration 2, elapsed
	/// 0.5 gives 1.25 and elapsed 1.5 gives 8.75.
	/// </summary>
	static float EaseInOutQuad( float start, float distance, float elapsed, float duration )
	{
		elapsed = ( elapsed > duration ) ? 2.0f : elapsed / ( duration / 2 );
		if( elapsed < 1 ) { return distance / 2 * elapsed * elapsed + start; }
		elapsed--;
		return -distance / 2 * ( elapsed * ( elapsed - 2 ) - 1 ) + start;
	}

	/// <summary>
	/// Points of a Catmull-Rom curve through every control point, slices steps per segment.
	/// </summary>
	public static IEnumerable<Vector3> NewCatmullRom( Vector3[] points, int slices, bool loop )
	{
		// Fewer than two points cannot form a segment, so they are passed through unchanged.
		if( points.Length < 2 ) {
			foreach( Vector3 p in points ) { yield return p; }
			yield break;
		}
		int last = points.Length - 1;
		int segments = loop ? points.Length : last;
		// The first point is yielded once here, and each segment then yields slices points ending
		// on its far point. Four open points with slices 3 give 1 + 3*3 = 10 points, ending
		// exactly on points[3]. A looped path has one more segment, which closes back to
		// points[0].
		yield return points[0];
		for( int i = 0; i < segments; i++ ) {
			Vector3 p0 = points[ Index( i - 1, last, loop ) ];
			Vector3 p1 = points[ Index( i, last, loop ) ];
			Vector3 p2 = points[ Index( i + 1, last, loop ) ];
			Vector3 p3 = points[ Index( i + 2, last, loop ) ];
			for( int s = 1; s <= slices; s++ ) {
				yield return CatmullRom( p0, p1, p2, p3, (float)s / slices );
			}
		}
	}

	/// <summary>
	/// Open paths clamp out-of-range neighbours to the end points, so the first and last segments
	/// repeat an endpoint. Looped paths wrap instead: with 4 points, index -1 becomes 3 and index 5
	/// becomes 1.
	/// </summary>
	static int Index( int i, int last, bool loop )
	{
		if( loop ) { return ( i + last + 1 ) % ( last + 1 ); }
		return Mathf.Clamp( i, 0, last );
	}

	/// <summary>
	/// This is the uniform Catmull-Rom form: t = 0 yields p1 and t = 1 yields p2, while p0 and p3
	/// only shape the tangents.
	/// </summary>
	static Vector3 CatmullRom( Vector3 p0, Vector3 p1, Vector3 p2, Vector3 p3, float t )
	{
		float t2 = t * t;
		float t3 = t2 * t;
		return 0.5f * ( ( 2.0f * p1 ) + ( p2 - p0 ) * t + ( 2.0f * p0 - 5.0f * p1 + 4.0f * p2 - p3 ) * t2 + ( 3.0f * p1 - p0 - 3.0f * p2 + p3 ) * t3 );
	}
}
