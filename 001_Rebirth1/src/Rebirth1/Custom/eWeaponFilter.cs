/*
 * Five weapon list filters, with All as the zero default value.
 */
namespace Rebirth1.Custom
{
	public enum eWeaponFilter
	{
		All,
		AsSynthesisBase,
		NotEquip,
		Equip,
		Weapon,
	}
}
