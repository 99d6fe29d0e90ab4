/*
 * Holds serialized references to a filter container and a target object; enabling it does nothing.
 */
using UnityEngine;
using Rebirth1.Network;
using Rebirth1.Model;

public class UI_MultiSellMaterialFilterWindow : MyMonoBehaviour {

	[SerializeField]
	private GameObject filterParent;

    [SerializeField]
    private GameObject target;

	void OnEnable () {
	}
}
