/*
 * Bike skills numbered 1 to 5 after None; Max follows them with value 6.
 */
namespace Rebirth1.GM
{
	public enum eBikeSkill
	{
		None,
		SuperWallAttack,
		BarricadeBreak,
		HeatUp,
		ChargeBoost,
		SuperWallAttack2,
		Max,
	}
}
