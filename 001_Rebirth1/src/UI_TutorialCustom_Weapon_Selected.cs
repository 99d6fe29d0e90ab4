/// <summary>
/// ButtonFilter names six values, from Equip at zero to ViewWeapon at five.
/// </summary>
public class UI_TutorialCustom_Weapon_Selected : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Equip,
		Strengthen,
		EquipMateria,
		Decomposition,
		Favorite,
		ViewWeapon,
	}
}
