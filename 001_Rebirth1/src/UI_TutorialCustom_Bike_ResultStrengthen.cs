/// <summary>
/// Declares a ButtonFilter enum with Confirm as its single value, zero.
/// </summary>
public class UI_TutorialCustom_Bike_ResultStrengthen : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Confirm,
	}
}
