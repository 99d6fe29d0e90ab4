/*
 * Declares a MonoBehaviour whose only member is a public static flag, initially false.
 */
using UnityEngine;


public class mbChaseTestMain : MonoBehaviour {
	public static bool isAvailable = false;
}
