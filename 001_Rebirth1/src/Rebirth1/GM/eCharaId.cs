/*
 * Six character ids take values 1 to 6 between None and Max at 7.
 */
namespace Rebirth1.GM
{
	public enum eCharaId
	{
		None,
		p001001,
		p001002,
		p001003,
		p001005,
		p001006,
		p001007,
		Max,
	}
}
