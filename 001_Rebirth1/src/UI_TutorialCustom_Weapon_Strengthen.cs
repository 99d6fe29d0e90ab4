/// <summary>
/// ButtonFilter enum: Execute zero, ChangeFieverGauge one, MaterialList two.
/// </summary>
public class UI_TutorialCustom_Weapon_Strengthen : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Execute,
		ChangeFieverGauge,
		MaterialList,
	}
}
