/// <summary>
/// Single-value ButtonFilter enum; Confirm is its only member, valued zero.
/// </summary>
public class UI_TutorialCustom_Materia_ResultStrengthen : TutorialMenuContents 
{
	public enum ButtonFilter
	{
		Confirm,
	}
}
