/*
 * Declares only ButtonFilter: seven values, with List1 to List3 last.
 */
using UnityEngine;

public class UI_TutorialMission_SupportSelect : TutorialMenuContents
{
	public enum ButtonFilter
	{
		MissionStart,
		SelectCharacter,
		SelectCancel,
		CmnBtnChange,
		List1,
		List2,
		List3,
	}
}
