/// <summary>
/// Declares only ButtonFilter, whose sole value Confirm equals zero.
/// </summary>
public class UI_TutorialCustom_Weapon_ResultStrengthen : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Confirm,
	}
}
