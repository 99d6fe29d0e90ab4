/*
 * Bike types; Max is 4, counting None, Basic, Fenrir and Tuna.
 */
namespace Rebirth1.Duel
{
	public enum eBikeType
	{
		None,
		Basic,
		Fenrir,
		Tuna,
		Max,
	}
}
