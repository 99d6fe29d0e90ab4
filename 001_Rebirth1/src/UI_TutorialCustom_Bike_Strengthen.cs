/// <summary>
/// ButtonFilter enum of three values: Execute, ChangeFieverGauge, then MaterialList.
/// </summary>
public class UI_TutorialCustom_Bike_Strengthen : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Execute,
		ChangeFieverGauge,
		MaterialList,
	}
}
