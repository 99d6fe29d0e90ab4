/// <summary>
/// ButtonFilter of ten values: four controls, then ListItem1 through ListItem6.
/// </summary>
public class UI_TutorialCustom_Materia_Strengthen : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Execute,
		Unselect,
		Sort,
		Plus,
		ListItem1,
		ListItem2,
		ListItem3,
		ListItem4,
		ListItem5,
		ListItem6,
	}
}
