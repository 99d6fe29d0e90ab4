/*
 * Two materia list modes; SingleSelect is the zero default value.
 */
namespace Rebirth1.Custom
{
	public enum eMateriaListMode
	{
		SingleSelect,
		SynthesisSelect,
	}
}
