using UnityEngine;

namespace Rebirth1.Sys
{
	/// <summary>
	/// State of one touch being tracked: whether it is held, where it started, its last position
	/// and how long it has been held.
	/// </summary>
	public class cControllData
	{
		public bool		Active	= false;
		public Vector3	Start;
		public Vector3	Prev;
		public float	Time	= 0.0f;
	}
}
