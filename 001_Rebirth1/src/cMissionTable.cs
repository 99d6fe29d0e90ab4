/*
 * Declares part of a partial class with a shared string-to-int map.
 */
using System.Collections.Generic;
using UnityEngine;
public partial class cMissionTable
{
	/// <summary>
	/// Static, so all instances share it; it is null until assigned.
	/// </summary>
	private static Dictionary<string, int> missionIndexLookup;
	public cMissionTable()
	{
	}
}
