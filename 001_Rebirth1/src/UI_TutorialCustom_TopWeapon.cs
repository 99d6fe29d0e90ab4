/// <summary>
/// Declares ButtonFilter with twelve values; ListItem1 is four and ListItem8 is eleven.
/// </summary>
public class UI_TutorialCustom_TopWeapon : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		CreateWeapon,
		Sort,
		Filter,
		Plus,
		ListItem1,
		ListItem2,
		ListItem3,
		ListItem4,
		ListItem5,
		ListItem6,
		ListItem7,
		ListItem8,
	}
}
