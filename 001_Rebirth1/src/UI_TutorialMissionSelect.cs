/*
 * Declares only a six-value ButtonFilter enum, with Ready first at zero.
 */
using UnityEngine;

public class UI_TutorialMissionSelect : TutorialMenuContents
{
	public enum ButtonFilter
	{
		Ready,
		ChangeWeapon,
		ClearItem,
		EnemyInformation,
		GSIconFingerParent,
		ConsumeGSIconFingerParent,
	}

}
