/*
 * Base for debug dump screens, where any key press ends one by default.
 */
using UnityEngine;

namespace Rebirth1_Debug {
	public abstract class cDumpSettingsBase {
		abstract public void OnGUI();
		
		virtual public bool IsExit()
		{
			return Input.anyKeyDown;
		}
	}
}
