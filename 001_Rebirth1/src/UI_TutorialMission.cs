/// <summary>
/// ButtonFilter has nine values: three tabs, List_1 to List_5, then ScrollBar.
/// </summary>
public class UI_TutorialMission : TutorialMenuContents
{
 	public enum ButtonFilter
	{
		TabDaily,
		TabEvent,
		TabNormal,
		List_1,
		List_2,
		List_3,
		List_4,
		List_5,
		ScrollBar,
	}
}
