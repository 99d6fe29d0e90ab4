/*
 * Enemy races, with NONE as the zero default before HUMAN, MACHINE and MONSTER.
 */
namespace Rebirth1.GM
{
	public enum eEnemyRace
	{
		NONE,
		HUMAN,
		MACHINE,
		MONSTER,
	}
}
