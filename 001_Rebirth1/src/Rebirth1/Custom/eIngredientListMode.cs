/*
 * Two ingredient list modes; SingleSelect is the zero default value.
 */
namespace Rebirth1.Custom
{
	public enum eIngredientListMode
	{
		SingleSelect,
		SynthesisSelect,
	}
}
