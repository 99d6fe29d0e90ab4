/*
 * Five ingredient list filters, with All as the zero default value.
 */
namespace Rebirth1.Custom
{
	public enum eIngredientFilter
	{
		All,
		AsSynthesisBase,
		NotEquip,
		Equip,
		Ingredient,
	}
}
