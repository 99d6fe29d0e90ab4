using UnityEngine;

public class mbCommonTestMain : MonoBehaviour {
	/// <summary>
	/// The flag is static, so one value is shared by the whole program; it starts false.
	/// </summary>
	public static bool isAvailable = false;

}
