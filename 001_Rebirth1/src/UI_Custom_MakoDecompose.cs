/*
 * Runs a menu screen that removes one mako composition from the weapon or bike chosen in the
 * customize menu, using up a release tool item. On entry it takes the selected weapon, or else the
 * bike, builds one row per composition slot, and asks the server for the tool. Clicking a row
 * stores the chosen parameter id, checks the tool count and opens a yes/no confirmation; Yes sends
 * the decompose request. On success the target is fetched again and stored back globally, and a
 * result box shows the held copy's frame counts next to the fetched copy's counts before returning
 * to the compose menu.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Model;
using Rebirth1.Network;

/// <summary>
/// Implements the listener interfaces so RequestHelper can call back into this screen with each
/// response or failure.
/// </summary>
public class UI_Custom_MakoDecompose : MenuContents, GetWeaponListener.IEventListener, GetBikeListener.IEventListener, GetConsumptionItemListener.IEventListener, MakoDecomposeWeaponListener.IEventListener, MakoDecomposeBikeListener.IEventListener
{
	#region Field
	[SerializeField] private GameObject scrollView;
	[SerializeField] private GameObject parent;
	/// <summary>
	/// Icon and count label for the release tool, filled in by onGetConsumptionItem.
	/// </summary>
	[SerializeField] private UISprite makoReleaesToolIcon;
	[SerializeField] private UILabel makoReleaseToolCount;
	[SerializeField] private UILabel makoFrameCount;
	#endregion
	
	#region Property
	/// <summary>
	/// Copy of the target taken in onEnter and never replaced, so it keeps the state from before
	/// decomposing. When it is non-null, every branch takes the weapon path; otherwise it takes the
	/// bike path.
	/// </summary>
	private Weapon WeaponData { get; set; }
	
	private Bike BikeData { get; set; }
	
	/// <summary>
	/// Set when a row is clicked, then read by the confirmation text, the decompose request and the
	/// result text.
	/// </summary>
	private long MakoComposeParamId { get; set; }
	
	/// <summary>
	/// Stays null unless a decompose response fills it, and its null check picks which result
	/// message is built.
	/// </summary>
	private List<Item> Items { get; set; }
	
	/// <summary>
	/// Set only in onGetConsumptionItem; the click handler and both decompose requests read its
	/// Count, Id and Name.
	/// </summary>
	private Item MakoReleaseTool { get; set; }
	#endregion
	
	#region Initialize
	public override void onEnter(MenuContents.CompleteEventHandler handler)
	{
		base.onEnter(handler);
		
		// Both are read, but the weapon wins if both are set, because of the null check below.
		WeaponData = UniqueComponent<gv>.Instance.CustomSelectedWeapon;
		BikeData = UniqueComponent<gv>.Instance.CustomSelectedBike;
		
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler(new CommonInformation.ClickBackHandler(onClick_Back));
		
		if(WeaponData != null) setWeaponMakoCompositionParamData();
		else setBikeMakoCompositionParamData();
		
		// Asynchronous; the reply arrives in onGetConsumptionItem or onGetConsumptionItemFailed.
		RequestHelper.getConsumptionItem(this, GameEnum.MaterialType.MakoReleaseTool);
		
		startFadeIn();
	}
	
	public override void onLeave(MenuContents.CompleteEventHandler handler)
	{
		// Removes the rows built on entry before the base leave logic runs.
		destroyAllChilds(parent);
		
		base.onLeave(handler);
	}
		
	private void setWeaponMakoCompositionParamData()
	{
		// Clears earlier rows so that rebuilding does not stack duplicates under parent.
		destroyAllChilds(parent);
		// Sorting first means row i shows the parameter at sorted position i.
		WeaponData.sortMakoCompositionParams();
		// Indexes MakoCompositionParams up to the limit count, so the list must hold at least that
		// many entries.
		for(int i = 0; i < WeaponData.MakoCompositionLimitFrameCount; i++)
		UI_MakoDecomposeItem.create(gameObject, parent, WeaponData.MakoCompositionParams[i], i);
		
		// Reset after the rows are rebuilt so the scroll view fits the new children.
		NGUIUtils.resetScroll(scrollView, parent);
		// Fills the label with the used count and the limit, for example 2 and 4.
		makoFrameCount.text = string.Format(Localization.Get("Label_Menu_Custom_MakoDecompose_Frame"), WeaponData.MakoCompositionFrameCount, WeaponData.MakoCompositionLimitFrameCount);
	}
	
	private void setBikeMakoCompositionParamData()
	{
		destroyAllChilds(parent);
		BikeData.sortMakoCompositionParams();
		for(int i = 0; i < BikeData.MakoCompositionLimitFrameCount; i++)
		UI_MakoDecomposeItem.create(gameObject, parent, BikeData.MakoCompositionParams[i], i);
		
		NGUIUtils.resetScroll(scrollView, parent);
		makoFrameCount.text = string.Format(Localization.Get("Label_Menu_Custom_MakoDecompose_Frame"), BikeData.MakoCompositionFrameCount, BikeData.MakoCompositionLimitFrameCount);
	}
	#endregion
	
	#region Listener_GetConsumptionItem
	public void onGetConsumptionItem(Item item)
	{
		// A null item is treated as owning none, so a placeholder is built from the gv fields,
		// which still lets the icon and name show.
		if(item != null) MakoReleaseTool = item;
		else {
			MakoReleaseTool = new Item();
			MakoReleaseTool.AssetName = UniqueComponent<gv>.Instance.MakoReleaseToolAssetName;
			MakoReleaseTool.Name = UniqueComponent<gv>.Instance.MakoReleaseToolName;
			MakoReleaseTool.Rarity = UniqueComponent<gv>.Instance.MakoReleaseToolRarity;
		}
		
		AssetBundleHelper.Instance.loadIcon(makoReleaesToolIcon.gameObject, MakoReleaseTool);
		// For the placeholder, Count is whatever the Item constructor leaves it as.
		makoReleaseToolCount.text = MakoReleaseTool.Count.ToString();
	}
	
	public void onGetConsumptionItemFailed()
	{
		Logger.info("====onGetConsumptionItemFailed====");
		
		// Sends fixed code 218 to the shared error handler; only the Title choice is acted on.
		MenuHelper.processCommonError(218, (CommonErrorHelper.Type type) => {
			if(type == CommonErrorHelper.Type.Title) { MenuHelper.changeSceneTitle(); }
        });
	}
	#endregion
	
	#region Event
	public void onClick_MakoCompositionItem(long makoComposeParamId)
	{
		Logger.info("====onClick_MakoCompositionItem====");
		
		MakoComposeParamId = makoComposeParamId;
		// Needs at least one tool; otherwise only an informational box opens and nothing is sent.
		if(MakoReleaseTool.Count > 0)
		openCheckMessageBox();
		
		else
		UniqueComponent<MessageBox>.Instance.open(string.Empty,
			string.Format(Localization.Get("Error_Mako_Release_Item_Not_Exists"), Localization.Get(UniqueComponent<gv>.Instance.MakoReleaseToolName)),
			MessageBox.Kind.Ok, null
		);
	}
	
	private void openCheckMessageBox()
	{
		// Text is built from the held copy, using the stored parameter id.
		string message = WeaponData != null ? getCheckWeaponMessage() : getCheckBikeMessage();
		
		UniqueComponent<IconMessageBox>.Instance.open
		(string.Empty, message,
		 IconMessageBox.Kind.YesNo, (IconMessageBox.Selected selected) => {
			if(selected == IconMessageBox.Selected.Yes)
			{
				// The filter shown here is hidden by the failure handlers or by
				// openResultMessageBox.
				UniqueComponent<GlobalFilter>.Instance.show(false);
				if(WeaponData != null) decomposeWeapon();
				else decomposeBike();
			}
		},
		 IconMessageBox.Selected.No, "Label_MessageBox_Ok", "Label_Menu_Custom_MakoDecomposition_Check_Yes", "Label_Menu_Cancel"
		);
		
		if(WeaponData != null)
		{
			UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Weapon, WeaponData, WeaponData.Rarity);
			// Flags, in order: equipped, protected, new, and part of a preset.
			UniqueComponent<IconMessageBox>.Instance.setIconInfo(WeaponData.Id == UniqueComponent<gv>.Instance.My.EquipWeaponId, WeaponData.Protected, WeaponData.IsNew, UniqueComponent<gv>.Instance.My.isPresetWeapon(WeaponData.Id));
		}
		
		else
		{
			UniqueComponent<IconMessageBox>.Instance.setIcon(GameEnum.Item.Bike, BikeData, BikeData.Rarity);
			UniqueComponent<IconMessageBox>.Instance.setIconInfo(BikeData.Id == UniqueComponent<gv>.Instance.My.EquipBikeId, BikeData.Protected, BikeData.IsNew, UniqueComponent<gv>.Instance.My.isPresetBike(BikeData.Id));
		}
	}
	
	private string getCheckWeaponMessage()
	{
		// Finds the clicked parameter by id within the held weapon's composition list.
		Weapon.WeaponMakoCompositionParam param = WeaponData.MakoCompositionParams.Find(x => x.Id == MakoComposeParamId);
		// Arguments are name, level, composition name, effect text and tool name; the effect key
		// ends in the element's integer value, for example "..._EffectAttackValue_2".
		return string.Format(Localization.Get("Message_Menu_Custom_MakoDecompose_Check"),
			Localization.Get(WeaponData.Name),
			WeaponData.Level,
			Localization.Get(param.CompositionName),
			string.Format(Localization.Get("Label_UI_MakoStatusItem_EffectAttackValue_" + (int)param.Element), param.EffectValue),
			Localization.Get(MakoReleaseTool.Name)
		);	
	}
	
	private string getCheckBikeMessage()
	{
		Bike.BikeMakoCompositionParam param = BikeData.MakoCompositionParams.Find(x => x.Id == MakoComposeParamId);
		return string.Format(Localization.Get("Message_Menu_Custom_MakoDecompose_Check"),
			Localization.Get(BikeData.Name),
			BikeData.Level,
			Localization.Get(param.CompositionName),
			string.Format(Localization.Get("Label_UI_MakoStatusItem_EffectDefenceValue_" + (int)param.Element), param.EffectValue),
			Localization.Get(MakoReleaseTool.Name)
		);	
	}
	#endregion
	
	#region Weapon_Action
	private void decomposeWeapon()
	{
		// Sends the parameter id as a string, together with the tool's item id.
		RequestHelper.makoDecomposeWeapon(this, WeaponData, MakoComposeParamId.ToString(), MakoReleaseTool.Id);
	}
	
	#region Listener_MakoDecompose
	public void onMakoDecomposeWeapon(MakoDecomposeWeaponResponse response)
	{
		Logger.info("====onMakoDecomposeWeapon====");
		
		// Keeps the returned items for the result text, then fetches the weapon again; the result
		// box opens only after that fetch returns.
		Items = response.Items;
		RequestHelper.getWeapon(this, WeaponData.Id);
	}
	
	public void onMakoDecomposeWeaponFailed(int errorCode)
	{
		Logger.info("====onMakoDecomposeWeaponFailed====");
		
		UniqueComponent<GlobalFilter>.Instance.hide();
		
		// Codes 48, 249 and 253 get fixed messages; any other code goes to the shared handler,
		// where Retry sends the same request again with the same parameter id and tool.
		switch(errorCode)
		{
			case 48:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Weapon_Not_Exist"), MessageBox.Kind.Ok, null);
			break;
			
			case 249:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Material_Not_Exists"), MessageBox.Kind.Ok, null);
			break;
			
			case 253:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
				string.Format(Localization.Get("Error_Mako_Release_Item_Not_Exists"), Localization.Get(UniqueComponent<gv>.Instance.MakoReleaseToolName)),
				MessageBox.Kind.Ok, null);
			break;
			
			default:
			MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type) => {
				if(type == CommonErrorHelper.Type.Title) MenuHelper.changeSceneTitle();
				else if(type == CommonErrorHelper.Type.Retry) decomposeWeapon();
			});
			break;
		}
	}
	#endregion
		
	#region Listener_GetWeapon
	public void onGetWeapon(Weapon weapon)
	{
		Logger.info("====onGetWeapon====");
		// Only the global selection is replaced. WeaponData keeps the earlier copy, so the result
		// text can show both.
		UniqueComponent<gv>.Instance.CustomSelectedWeapon = weapon;
		
		openResultMessageBox();
	}
	
	public void onGetWeaponFailed()
	{
		Logger.error("====onGetWeaponFailed====");
		
		// Uses the same fixed code and Title-only handling as the consumption item failure.
		MenuHelper.processCommonError(218, (CommonErrorHelper.Type type) => {
        	if(type == CommonErrorHelper.Type.Title) { MenuHelper.changeSceneTitle(); }
        });
	}
	#endregion
	#endregion
	
	#region Bike_Action
	private void decomposeBike()
	{
		RequestHelper.makoDecomposeBike(this, BikeData, MakoComposeParamId.ToString(), MakoReleaseTool.Id);
	}
	
	#region Listener_MakoDecompose_Bike
	public void onMakoDecomposeBike(MakoDecomposeBikeResponse response)
	{
		Logger.info("====onMakoDecomposeBike====");
		
		Items = response.Items;
		// Same sequence as the weapon path: store the items, then fetch the bike again before
		// showing the result.
		RequestHelper.getBike(this, BikeData.Id);
	}
	
	public void onMakoDecomposeBikeFailed(int errorCode)
	{
		Logger.info("====onMakoDecomposeBikeFailed====");
		
		UniqueComponent<GlobalFilter>.Instance.hide();
		
		// For bikes, 45 is the not-found code; 249, 253 and the default case match the weapon
		// handler.
		switch(errorCode)
		{
			case 45:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Bike_Not_Exist"), MessageBox.Kind.Ok, null);
			break;
			
			case 249:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), Localization.Get("Error_Mako_Material_Not_Exists"), MessageBox.Kind.Ok, null);
			break;
			
			case 253:
			UniqueComponent<MessageBox>.Instance.open(Localization.Get("Error_Message"), 
				string.Format(Localization.Get("Error_Mako_Release_Item_Not_Exists"), Localization.Get(UniqueComponent<gv>.Instance.MakoReleaseToolName)),
				MessageBox.Kind.Ok, null);
			break;
			
			default:
			MenuHelper.processCommonError(errorCode, (CommonErrorHelper.Type type) => {
				if(type == CommonErrorHelper.Type.Title) MenuHelper.changeSceneTitle();
				else if(type == CommonErrorHelper.Type.Retry) decomposeBike();
			});
			break;
		}
	}
	#endregion
	
	#region Listener_GetBike
	public void onGetBike(Bike bike)
	{
		Logger.error("====onGetBike====");
		// Replaces only the global selection; BikeData keeps the earlier state for the comparison.
		UniqueComponent<gv>.Instance.CustomSelectedBike = bike;
		
		openResultMessageBox();
	}
	
	public void onGetBikeFailed()
	{
		Logger.error("====onGetBikeFailed====");
		
		MenuHelper.processCommonError(218, (CommonErrorHelper.Type type) => {
			if(type == CommonErrorHelper.Type.Title) { MenuHelper.changeSceneTitle(); }
		});
	}
	#endregion
	#endregion
	
	private void openResultMessageBox()
	{
		// Hides the filter shown when Yes was pressed.
		UniqueComponent<GlobalFilter>.Instance.hide();
		string message = string.Empty;
		
		string composeName = string.Empty;
		string effectDesc = string.Empty;
		if(WeaponData != null)
		{
			// Looked up in the held copy; if no match is found, the name and effect stay empty
			// strings.
			Weapon.WeaponMakoCompositionParam org = 
				WeaponData.MakoCompositionParams.Find(x => x.Id == MakoComposeParamId);
				
			if (org != null)
			{
				composeName = Localization.Get(org.CompositionName);
				effectDesc = string.Format(Localization.Get("Label_UI_MakoStatusItem_EffectAttackValue_" + (int)org.Element), org.EffectValue);
			}
		}
		
		else
		{
			Bike.BikeMakoCompositionParam org = 
				BikeData.MakoCompositionParams.Find(x => x.Id == MakoComposeParamId);
				
			if (org != null)
			{
				composeName = Localization.Get(org.CompositionName);
				effectDesc = string.Format(Localization.Get("Label_UI_MakoStatusItem_EffectDefenceValue_" + (int)org.Element), org.EffectValue);
			}
		}
		
		// With no items, the plain result format is used. Otherwise only Items[0]'s name and count
		// are shown, even if the list holds more entries.
		if(Items == null)
		{
			// Arguments are the name and effect, then the held copy's frame and limit counts, then
			// the fetched copy's counts, for example 3/4 then 2/4.
			message = string.Format(Localization.Get("Message_Menu_Custom_MakoDecompose_Result"), 
				composeName, effectDesc,
				WeaponData != null ? WeaponData.MakoCompositionFrameCount : BikeData.MakoCompositionFrameCount, 
				WeaponData != null ? WeaponData.MakoCompositionLimitFrameCount : BikeData.MakoCompositionLimitFrameCount, 
				WeaponData != null ? UniqueComponent<gv>.Instance.CustomSelectedWeapon.MakoCompositionFrameCount : UniqueComponent<gv>.Instance.CustomSelectedBike.MakoCompositionFrameCount, 
				WeaponData != null ? UniqueComponent<gv>.Instance.CustomSelectedWeapon.MakoCompositionLimitFrameCount : UniqueComponent<gv>.Instance.CustomSelectedBike.MakoCompositionLimitFrameCount
			);
		}
		
		else
		{
			message = string.Format(Localization.Get("Message_Menu_Cusotm_MakoDecompose_ResultWithItem"),
				composeName, effectDesc,
				Localization.Get(Items[0].Name), Items[0].Count,
				WeaponData != null ? WeaponData.MakoCompositionFrameCount : BikeData.MakoCompositionFrameCount, 
				WeaponData != null ? WeaponData.MakoCompositionLimitFrameCount : BikeData.MakoCompositionLimitFrameCount, 
				WeaponData != null ? UniqueComponent<gv>.Instance.CustomSelectedWeapon.MakoCompositionFrameCount : UniqueComponent<gv>.Instance.CustomSelectedBike.MakoCompositionFrameCount, 
				WeaponData != null ? UniqueComponent<gv>.Instance.CustomSelectedWeapon.MakoCompositionLimitFrameCount : UniqueComponent<gv>.Instance.CustomSelectedBike.MakoCompositionLimitFrameCount
			);
		}

		// On OK, the matching compose menu is popped and selected again, which leaves this screen.
		UniqueComponent<MessageBox>.Instance.open(string.Empty,  message, MessageBox.Kind.Ok,
			(MessageBox.Selected selected) => {
				if(WeaponData != null)
				{
					UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Weapon_MakoCompose");
					UniqueComponent<MenuController>.Instance.select("Menu_Custom_Weapon_MakoCompose", false);
				}
				
				else
				{
					UniqueComponent<MenuController>.Instance.popMenuStack("Menu_Custom_Bike_MakoCompose");
					UniqueComponent<MenuController>.Instance.select("Menu_Custom_Bike_MakoCompose", false);
				}
			}
		);
	}
	
	#region Action
	public void onClick_Back()
	{
		Logger.info("====onClick_Back====");
		// Also registered in onEnter as the shared back-button handler.
		UniqueComponent<MenuController>.Instance.back();
	}
	#endregion
}
