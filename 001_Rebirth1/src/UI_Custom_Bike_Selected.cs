/*
 * Shows the chosen bike with its action buttons: equip, strengthen or over-limit, decompose and
 * mako compose. onEnter reads CustomSelectedBike from gv, and setButton derives the strengthen
 * mode and the button states from the bike's level. Equipping first shows a comparison panel
 * against the equipped bike. Confirming there sends the change request, and the reply refreshes
 * the buttons and status and shows a message. The other buttons open their own menus.
 */
using UnityEngine;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

public class UI_Custom_Bike_Selected : MenuContents, ChangeEquipBikeListener.IEventListener
{
	[SerializeField] private UIButton buttonEquip = null;
	[SerializeField] private UILabel buttonEquipLabel = null;
	[SerializeField] private UIButton buttonStrengthen = null;
	[SerializeField] private UILabel buttonStrengthenLabel = null;
	[SerializeField] private UIButton buttonDecomposition = null;
	[SerializeField] private UIButton buttonMakoCompose = null;
	[SerializeField] private GameObject bikeStatusParent = null;
	private UI_BikeStatus bikeStatus;

	private Bike BikeData { get; set; }
	/// <summary>
	/// Created on the first equip click and reused afterwards; back hides it instead of leaving the
	/// menu.
	/// </summary>
	private GameObject BikeStatusComparison { get; set; }

	/// <summary>
	/// Set only by setButton and read by onClick_Strengthen.
	/// </summary>
	private BikeState bikeState;

	private void Awake()
	{
		UI_ButtonLabelColor.setActive(buttonEquip, true, true);
		UI_ButtonLabelColor.setActive(buttonStrengthen, true, true);
		UI_ButtonLabelColor.setActive(buttonDecomposition, true, true);
		UI_ButtonLabelColor.setActive(buttonMakoCompose, true, true);
	}

	public override void onEnter(CompleteEventHandler handler)
	{
		base.onEnter(handler);
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(onClick_Back);
		setButton(UniqueComponent<gv>.Instance.CustomSelectedBike);

		destroyAllChilds(bikeStatusParent);
		GameObject o = UI_BikeStatus.create(gameObject, bikeStatusParent, UniqueComponent<gv>.Instance.CustomSelectedBike, null, true, false);
		bikeStatus = o.GetComponent<UI_BikeStatus>();
		o.transform.localPosition = Vector3.zero;
		startFadeIn();
	}

	private void setButton(Bike bike)
	{
		BikeData = bike;
		// The checks run in order. A bike whose level equals both StrengthenLimit and
		// CurrentLimitLevel, e.g. 50, 50 and 50, gets the disabled final state rather than
		// over-limit. Any other level keeps plain strengthening.
		if (bike.Level == bike.StrengthenLimit)
		{
			bikeState = BikeState.StrengthenLimit;
			buttonStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Bike_Selected_ButtonStrengthenLimit");
			buttonStrengthen.isEnabled = false;
		}
		else
		if (bike.Level == bike.CurrentLimitLevel)
		{
			bikeState = BikeState.OverLimit;
			buttonStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Bike_Selected_ButtonOverLimit");
			buttonStrengthen.isEnabled = true;
		}
		else
		{
			bikeState = BikeState.Strengthen;
			buttonStrengthenLabel.text = Localization.Get("Label_Menu_Custom_Bike_Selected_ButtonStrengthen");
			buttonStrengthen.isEnabled = true;
		}
		// The equipped bike cannot be equipped again, and its label switches to the equipped
		// wording.
		buttonEquip.isEnabled = bike.Id != UniqueComponent<gv>.Instance.My.EquipBikeId;
		
		if (bike.Id != UniqueComponent<gv>.Instance.My.EquipBikeId)
		{
			buttonEquipLabel.text = Localization.Get("Label_Menu_Custom_Weapon_Selected_ButtonEquip");
		}
		else
		{
			buttonEquipLabel.text = Localization.Get("Label_Menu_Custom_Weapon_Selected_ButtonEquipment");
		}
		buttonDecomposition.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
		buttonMakoCompose.isEnabled = !UniqueComponent<UI_Tutorial>.Instance.isPlayingTutorial();
	}

	public void onClick_Equip()
	{
		Logger.info("Click => Custom_Bike_Equip");
		if (BikeStatusComparison == null)
		{
			// Compares the currently equipped bike with this one. Later clicks reload both bikes
			// into the same panel and show it again.
			BikeStatusComparison = UI_BikeStatusComparison.create(gameObject, gameObject, UniqueComponent<gv>.Instance.CurrentEquipBike, BikeData, UI_BikeStatusComparison.StatusDispType.Comparision);
		}
		else
		{
			BikeStatusComparison.GetComponent<UI_BikeStatusComparison>().setData(UniqueComponent<gv>.Instance.CurrentEquipBike, BikeData);
			BikeStatusComparison.GetComponent<UI_BikeStatusComparison>().setDispType(UI_BikeStatusComparison.StatusDispType.Comparision);
			BikeStatusComparison.SetActive(true);
		}
	}

	public void onClick_StatusComparisonChange()
	{
		changeBike();
	}

	private void changeBike()
	{
		// Sends the bike along with the player's SetPresetNum; the reply comes through
		// onChangeEquipBike or onChangeEquipBikeFailed.
		RequestHelper.changeEquipBike(this, BikeData, UniqueComponent<gv>.Instance.My.SetPresetNum);
	}

	public void onChangeEquipBike(ChangeEquipBikeResponse response)
	{
		Logger.info("===call onChangeEquipBike===");
		// The server's copy replaces BikeData before the buttons and status are rebuilt from it.
		BikeData = response.NewBike;
		setButton(BikeData);
		bikeStatus.setData(BikeData, null, true, false);
		UniqueComponent<MessageBox>.Instance.open(Localization.Get("Caption_UI_Custom_Bike_Selected_Equiped"), string.Format(Localization.Get("Message_UI_Custom_Bike_Selected_Equiped"), Localization.Get(BikeData.Name)), MessageBox.Kind.Ok);
	}

	public void onChangeEquipBikeFailed(int errorCode)
	{
		Logger.info("===call onChangeEquipBikeFailed===");
		// Only code 45 has its own message. Other codes go to the common handler, whose Retry
		// resends the same change.
		switch (errorCode)
		{
			case 45:
				UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Bike_Not_Exist"), MessageBox.Kind.Ok);
				break;
			default:
				MenuHelper.processCommonError(errorCode, delegate (CommonErrorHelper.Type type)
				{
					if (type == CommonErrorHelper.Type.Title)
					{
						MenuHelper.changeSceneTitle();
					}
					else if (type == CommonErrorHelper.Type.Retry)
					{
						changeBike();
					}
				});
				break;
		}
	}

	public void onClick_Strengthen()
	{
		Logger.info("Click => Custom_Bike_Strengthen");
		// StrengthenLimit has no case, so a click in that state does nothing; setButton has
		// disabled the button then.
		switch (bikeState)
		{
			case BikeState.Strengthen:
				// The tutorial step advances only on the plain strengthen path.
				UniqueComponent<UI_Tutorial>.Instance.nextStepCount(1);
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_Strengthen", true);
				break;

			case BikeState.OverLimit:
				UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_OverLimit", true);
				break;
		}
	}

	public void onClick_MakoCompose()
	{
		Logger.info("Click => Custom_Bike_MakoCompose");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_MakoCompose", true);
	}

	public void onClick_Decomposition()
	{
		Logger.info("Click => Custom_Bike_Decomposition");
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_Decomposition", true);
	}

	public void onClick_Back()
	{
		Logger.info("Click => Back Button");
		// An open comparison panel takes the back press before the menu is left.
		if (BikeStatusComparison != null && BikeStatusComparison.activeSelf)
		{
			BikeStatusComparison.SetActive(false);
			return;
		}
		UniqueComponent<MenuController>.Instance.back();
	}

	private enum BikeState
	{
		Strengthen,
		OverLimit,
		StrengthenLimit
	}
}
