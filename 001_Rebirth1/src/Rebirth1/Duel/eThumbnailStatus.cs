/*
 * Thumbnail states for the Duel namespace; Max comes after the four states, so its value, 4,
 * equals their count.
 */
namespace Rebirth1.Duel
{
	public enum eThumbnailStatus
	{
		Fix,
		Selectable,
		Unselectable,
		Reserved,
		Max,
	}
}
