/*
 * Two values, v001 at 1 and v002 at 2, lie between None and Max at 3.
 */
namespace Rebirth1.GM
{
	public enum eChaseEscort
	{
		None,
		v001,
		v002,
		Max,
	}
}
