/*
 * Holds one public static flag that starts as false.
 */
using UnityEngine;

public class mbNetTestMain : MonoBehaviour {

		public static bool isAvailable=false;
		
}
