/*
 * Four materia list filters, with All as the zero default value.
 */
namespace Rebirth1.Custom
{
	public enum eMateriaFilter
	{
		All,
		AsSynthesisBase,
		NotEquip,
		Equip,
	}
}
