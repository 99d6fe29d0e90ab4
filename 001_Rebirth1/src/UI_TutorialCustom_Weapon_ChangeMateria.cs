/// <summary>
/// ButtonFilter has fifteen values: three controls, MateriaSlot1 to MateriaSlot4 at three to six,
/// then ListItem1 to ListItem8.
/// </summary>
public class UI_TutorialCustom_Weapon_ChangeMateria : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Off,
		Plus,
		Sort,
		MateriaSlot1,
		MateriaSlot2,
		MateriaSlot3,
		MateriaSlot4,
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
