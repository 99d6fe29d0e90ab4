/*
 * Five window types, _01 through _05, holding values 0 to 4.
 */
namespace Rebirth1.Common
{
	public enum eWindowType
	{
		_01,
		_02,
		_03,
		_04,
		_05,
	}
}
