/*
 * Two weapon list modes; SingleSelect is the zero default value.
 */
namespace Rebirth1.Custom
{
	public enum eWeaponListMode
	{
		SingleSelect,
		SynthesisSelect,
	}
}
