/*
 * Reports completion through a flag that Setup sets to true straight away.
 */
using UnityEngine;

namespace Rebirth1
{
namespace Sys
{
public class cCopyHtml
{
	private const string HTML_LIST = "Assets/ABResources/Param/HtmlList.bytes";

	private static bool				s_isDone ;

	public static void Setup()
	{
		s_isDone = true;
	}

	public static bool IsDone()
	{
		return s_isDone ;
	}

}

}	// namespace Sys
}	// namespace Rebirth1
