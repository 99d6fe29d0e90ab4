/*
 * Message box that lists a weapon's mako composition parameters and asks for a choice. setData
 * clears old rows, sorts the parameters and creates one UI_MakoStatusItem per parameter. open
 * shows the box with a message and stores the handler. Every close path destroys the rows,
 * deactivates the box and then reports Yes or No to the handler if one was given.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using System.Collections.Generic;
//================================================================
//メボウィンドウ
//================================================================
public class UI_WeaponMakoMessageBox : MyMonoBehaviour {
    public enum Selected {
        Yes,
        No,
        Ok,
    }

    public delegate void ClickEventHandler(Selected selected);

    [SerializeField]
    private int initializeListCount = 5;

    [SerializeField]
    private UILabel messageLabel;
    [SerializeField]
    private UILabel makoCount;
    [SerializeField]
    private UILabel overLimitCount;

    [SerializeField]
    private GameObject makoScrollView;
    [SerializeField]
    private GameObject makoParent;

    private ClickEventHandler Handler { get; set; }

    private Weapon WeaponData { get; set; }
    private Rebirth1.Network.PreCompositionResponse.PreWeaponValue AddValue { get; set; }
    
    private List<GameObject> createList;
    private int listDeleteIndex;
    private int listCreateIndex;
    private Vector3 createPosition;

    public void setData(Weapon weaponData)
	{
        WeaponData = weaponData;

        // Shown as current over limit, for example "3/10".
        makoCount.text = string.Format("{0}/{1}", WeaponData.MakoCompositionFrameCount, WeaponData.MakoCompositionLimitFrameCount);
        overLimitCount.text = weaponData.CompositionCount.ToString();
		// Rows from an earlier setData are cleared, so reopening does not stack them.
		destroyAllChilds(makoParent);

        listCreateIndex = initializeListCount;
        listDeleteIndex = initializeListCount;

        createList = new List<GameObject>();
        // Sorting happens before creation, so each row's index follows the sorted order.
        WeaponData.sortMakoCompositionParams();
        for (var index = 0; index < WeaponData.MakoCompositionParams.Count; ++index) {
            createList.Add(UI_MakoStatusItem.create(makoParent, WeaponData.MakoCompositionParams[index], index, 0, false));
        }

        activate();

        // The scroll is reset only after all rows exist.
        NGUIUtils.resetScroll(makoScrollView, makoParent);
	}

    public void open(string message, ClickEventHandler handler = null) {
        activate();
        messageLabel.text = message;
        // Each open replaces the handler, and null is allowed.
        Handler = handler;
    }

    private void close(Selected selected) {
        destroyAllChilds(makoParent);
        createList = null;
        deactivate();
        // The handler runs after the rows are torn down and the box is deactivated.
        if (Handler == null) {
            Logger.info("[MessageBox] No Target.");
            return;
        }
        Handler (selected);
    }

    /// <summary>
    /// Closing with no choice reports No, the same as onClick_No.
    /// </summary>
    public void close() {
        close (Selected.No);
    }

    public void onClick_Yes()
    {
        close (Selected.Yes);
    }

    public void onClick_No()
    {
        close (Selected.No);
    }
}
