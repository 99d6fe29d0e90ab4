/*
 * Holds only a static availability flag that starts out false.
 */
using UnityEngine;
using Rebirth1.Sys;
using Rebirth1.GM; 

public class mbSysTestMain : MonoBehaviour {

	public static bool isAvailable = false;
}
