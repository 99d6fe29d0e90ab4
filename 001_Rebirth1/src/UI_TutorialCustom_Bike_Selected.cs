/// <summary>
/// ButtonFilter holds five values, Equip through ViewWeapon, numbered from zero.
/// </summary>
public class UI_TutorialCustom_Bike_Selected : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Equip,
		Strengthen,
		Decomposition,
		Favorite,
		ViewWeapon,
	}
}
