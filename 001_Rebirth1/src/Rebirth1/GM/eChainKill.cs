/*
 * Chain kill grades ordered from NONE at 0 up to INCREDIBLE at 6.
 */
namespace Rebirth1.GM
{
	public enum eChainKill
	{
		NONE,
		GOOD,
		GREAT,
		AMAZING,
		FANTASTIC,
		AWESOME,
		INCREDIBLE,
	}
}
