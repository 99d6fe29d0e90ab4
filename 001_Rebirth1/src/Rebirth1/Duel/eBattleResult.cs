/*
 * Battle outcomes, from None at 0 through SupportAttack at 8.
 */
namespace Rebirth1.Duel
{
	public enum eBattleResult
	{
		None,
		Win,
		Lose,
		Regret,
		Continue,
		TimeUp,
		MissionComplete,
		MissionResult,
		SupportAttack,
	}
}
