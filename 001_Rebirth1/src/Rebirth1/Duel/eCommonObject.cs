/*
 * Object kinds; Camera's explicit 4 matches what the sequence would give.
 */
namespace Rebirth1.Duel
{
	/// <summary>
	/// オブジェクトの種類
	/// </summary>
	public enum eCommonObject
	{
		None,
		Player,
		Enemy,
        Support,
		Camera		= 4,
	};
}
