/*
 * Abilities and ability types; each starts at None and ends with Max.
 */
namespace Rebirth1.Duel
{
	public enum eAbility
	{
		None,
		AttackPlus5,
		AttackPlus15,
		Max,
	}

	public enum eAbilityType
	{
		None,
		AttackPlus,
		Max,
	}
}
