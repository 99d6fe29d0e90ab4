/// <summary>
/// Declares a ButtonFilter enum of seven buttons, ChangeFieverGauge first at zero.
/// </summary>
public class UI_TutorialCustom : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		ChangeFieverGauge,
		EquipChange,
		Weapon,
		Materia,
		Bike,
		Costume,
		Material,
	}
}
