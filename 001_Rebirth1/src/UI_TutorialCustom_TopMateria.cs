/// <summary>
/// Twelve ButtonFilter values: SellMateria, Sort, Filter, Plus, then ListItem1 to ListItem8.
/// </summary>
public class UI_TutorialCustom_TopMateria : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		SellMateria,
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
