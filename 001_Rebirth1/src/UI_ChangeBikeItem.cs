/*
 * Holds inspector-set references to a bike's name, description, new mark and icon objects, and
 * defines no methods.
 */
using UnityEngine;
using Rebirth1.Model;

/// <summary>
/// 作画中の仮クラス
/// </summary>
public class UI_ChangeBikeItem : MyMonoBehaviour {
	[SerializeField]
	private GameObject bikeName;

	[SerializeField]
	private GameObject bikeDescription;

	[SerializeField]
	private GameObject newIcon;

	[SerializeField]
	private GameObject bikeIcon;
}
