/// <summary>
/// Declares ButtonFilter with thirteen values in order, from WeaponBox at zero to ItemBox at
/// twelve.
/// </summary>
public class UI_TutorialCustom_ChangeEquip : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		WeaponBox,
		ChangeEquipMateria,
		EquipWeaponStrengthen,
		WeaponView,
		BikeBox,
		StrengthenBike,
		BikeView,
		ChangeEquipCostume,
		Preset,
        MateriaBox,
        WeaponMakoCompose,
        BikeMakoCompose,
        ItemBox,
    }
}
