/*
 * Dialog listing a bike's mako composition entries. setData fills the frame and over-limit counts
 * and clears makoParent. It then sorts the bike's parameters, adds one status item per entry in
 * that order, shows the box and resets its scroll. open sets the message and callback. Each close
 * path clears the list and hides the box, then reports Yes or No to the callback if one was given.
 */
using UnityEngine;
using UnityLibs;
using System.Collections.Generic;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_BikeMakoMessageBox : MyMonoBehaviour
{
	public enum Selected : int
	{
		Yes = 0,
		No,
		Ok,
	}

	public delegate void ClickEventHandler(Selected selected);

	/// <summary>
	/// リストの初期化数
	/// </summary>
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
	private Bike BikeData { get; set; }
	private PreCompositionResponse.PreWeaponValue AddValue { get; set; }
	private List<GameObject> createList;
	private int listDeleteIndex;
	private int listCreateIndex;
	private Vector3 createPosition;

	public void setData(Bike bikeData)
	{
		BikeData = bikeData;
		// Shown as used frames over the frame limit, for example 3/10.
		makoCount.text = string.Format ("{0}/{1}",BikeData.MakoCompositionFrameCount,BikeData.MakoCompositionLimitFrameCount);
		overLimitCount.text = BikeData.CompositionCount.ToString ();
		// Clearing first keeps repeated setData calls from stacking old items.
		destroyAllChilds (makoParent);
		listCreateIndex = initializeListCount;
		listDeleteIndex = initializeListCount;
		createList = new List<GameObject>();
		BikeData.sortMakoCompositionParams ();
		// Each item gets its position i in the sorted list.
		for (int i = 0; i < BikeData.MakoCompositionParams.Count; i++) {
			createList.Add(UI_MakoStatusItem.create (makoParent, BikeData.MakoCompositionParams[i], i));
		}
		activate ();
		NGUIUtils.resetScroll (makoScrollView, makoParent);


	}
	public void open(string message, ClickEventHandler handler = null)
	{
		activate();
		messageLabel.text = message; 
		Handler = handler;
	}
	
	private void close(Selected selected)
	{
		destroyAllChilds (makoParent);
		createList = null;

		deactivate();
		
		// 処理を戻す
		if ( Handler == null ) {
			Logger.info("[MessageBox] No Target.");
			return;
		}
		// Runs after the list is cleared and the box hidden; with no handler, the choice is only
		// logged.
		Handler(selected);
	}
	
	public void close()
	{
		close(Selected.No);
	}

	public void onClick_Yes()
	{
		close(Selected.Yes);
	}
	public void onClick_No()
	{
		close(Selected.No);
	}
}
