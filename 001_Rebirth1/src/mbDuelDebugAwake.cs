using UnityEngine;
using Rebirth1.Duel;
using Rebirth1.GM;

public class mbDuelDebugAwake : MonoBehaviour
{
	// Use this for initialization
	void Awake()
	{
		// Registers the debugger panel on this object; it must be on the same GameObject or
		// Debugger becomes null.
		Rebirth1.Duel.Common.Debugger = this.gameObject.GetComponent<mbDuelDemoDebugger>();

		Rebirth1.Sys.cParam.Setup();
		Rebirth1.Common.cCommon.Setup();
	}
	
	// Update is called once per frame
	void Update()
	{
	}
}
