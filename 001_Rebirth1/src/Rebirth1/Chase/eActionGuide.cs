/*
 * Action guides; NONE comes last, so default(eActionGuide) is JUMP.
 */
namespace Rebirth1.Chase
{
	public enum eActionGuide
	{
		JUMP,
		SLIDE,
		MOVE,
		NONE,
	}
}
