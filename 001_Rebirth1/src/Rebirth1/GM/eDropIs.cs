/*
 * Drop kinds, with NONE as the zero default before NORMAL and RARE.
 */
namespace Rebirth1.GM
{
	public enum eDropIs
	{
		NONE,
		NORMAL,
		RARE,
	}
}
