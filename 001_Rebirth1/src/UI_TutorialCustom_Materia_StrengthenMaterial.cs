/// <summary>
/// Declares ButtonFilter values Execute, ChangeFieverGauge and MaterialList, numbered zero to two.
/// </summary>
public class UI_TutorialCustom_Materia_StrengthenMaterial : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Execute,
		ChangeFieverGauge,
		MaterialList,
	}
}
