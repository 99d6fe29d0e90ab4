/*
 * Holds only a static availability flag, which starts out false.
 */
using UnityEngine;
using Rebirth1.Duel;
using Rebirth1.Sys;
using Rebirth1.GM; 

namespace Rebirth1_Debug
{
	public class mbQTEtest : MonoBehaviour {
	
		public static bool isAvailable = false;
	}
}
