/*
 * Combo levels in which each member _n has the integer value n, from 0 to 6.
 */
namespace Rebirth1.GM
{
	public enum eComboLevel
	{
		_0,
		_1,
		_2,
		_3,
		_4,
		_5,
		_6,
	}
}
