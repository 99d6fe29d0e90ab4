/*
 * Holds inspector references to a weapon entry's name, description, new mark and icon objects, and
 * has no behaviour of its own.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_ChangeWeaponItem : MyMonoBehaviour {
	#region 属性

	[SerializeField]
	private GameObject weaponName;
	[SerializeField]
	private GameObject weaponDescription;
	[SerializeField]
	private GameObject newIcon;
	[SerializeField]
	private GameObject weaponIcon;
	#endregion
}
