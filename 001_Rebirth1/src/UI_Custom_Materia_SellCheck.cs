/*
 * Shows a confirmation screen for selling a set of materia and sends the sale request. On entry it
 * reads gv.SelectMateriaList, builds one row per materia under materiaParent and shows the summed
 * sell price. Yes sends that same list through RequestHelper.sellMateria with this object as the
 * listener. The reply arrives at onSellMateria, which clears the shared list and goes back a menu,
 * or at onSellMateriaFailed, which shows a message for known codes or hands off to common error
 * handling with a retry path.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Sys;
using Rebirth1.Network;
using Rebirth1.Model;

public class UI_Custom_Materia_SellCheck : MenuContents, SellMateriaListener.IEventListener
{
	[SerializeField] private UILabel sellValue;
	[SerializeField] private GameObject materiaParent;

	private GameObject Target;
	
	public List<Materia> MateriaDataList { get; set; }

	public override void onEnter(CompleteEventHandler handler){
		base.onEnter (handler);
		// The shared back button is pointed at onClick_No, so it leaves this screen the same way
		// the No button does.
		UniqueComponent<CommonInformation>.Instance.setClickBackHandler (onClick_No);
		// SellList's onClick_Execute fills this gv list before it selects
		// Menu_Custom_Materia_SellCheck. Rows and total are built before the fade-in starts.
		setMateriaDataList (UniqueComponent<gv>.Instance.SelectMateriaList);
		startFadeIn ();
	}
	
	public override void onLeave(CompleteEventHandler handler){
		// Rows are removed on leave, and onEnter rebuilds them from gv on each entry.
		destroyAllChilds (materiaParent);
		base.onLeave (handler);
	}

	private void setMateriaDataList(List<Materia> materiaList){
		MateriaDataList = new List<Materia> ();
		// The field refers to the same List instance as the argument, so Yes later sends exactly
		// what is shown. A null argument would throw in the foreach below.
		MateriaDataList = materiaList;
		// The total is summed in a long. For example, three materia priced 100, 250 and 50 give
		// 400, which is formatted by MenuHelper.getGilString.
		long sell = 0;

		// Old rows are cleared first, so a repeated call does not stack a second copy of the list.
		destroyAllChilds (materiaParent);
		foreach (Materia materia in MateriaDataList) {
			Logger.info("materia -> " + materia.Name);
			UI_SellCheckMateriaItem.create (materiaParent, gameObject, materia);
			sell += materia.SellPrice;
		}
		// The scroll is reset only after every row exists, so it measures the full new list.
		NGUIUtils.resetScroll (materiaParent, materiaParent);
		sellValue.text = MenuHelper.getGilString (sell);
	}

	public void onClick_Yes(){
		Logger.info("Click => Custom_Materia_Sell_Yes");
		// The reply comes back through the listener methods onSellMateria or onSellMateriaFailed.
		RequestHelper.sellMateria(this, MateriaDataList);
	}

	/// <summary>
	/// This is used only as the Retry branch of the common error handler, and it resends the same
	/// list as Yes.
	/// </summary>
	private void sellMateria(){
		RequestHelper.sellMateria(this, MateriaDataList);
	}

	public  void onSellMateria(SellMateriaResponse response){
		Logger.info("===call onSellMateria===");
		// The achievement bar opens only when gv.My reports a clear, and it is given the clear
		// count.
		if (UniqueComponent<gv>.Instance.My.IsAchievementClear) {
			UniqueComponent<AchievementBar>.Instance.open (UniqueComponent<gv>.Instance.My.AchievementClearCount);
		}
		// The shared pick list is cleared once the sale succeeds, and then the menu steps back.
		UniqueComponent<gv>.Instance.SelectMateriaList = null;
		UniqueComponent<MenuController>.Instance.back ();
	}

	public void onSellMateriaFailed(int errorCode){
		Logger.info ("===call onSellMateriaFailed===");
		// Each of the six listed codes opens an OK-only message box with no callback. These boxes
		// differ only in the body text key, and the screen stays open afterwards.
		switch (errorCode){
		case 38:
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"), 
			                       Localization.Get ("Error_Money_Not_Exist"), 
			                       MessageBox.Kind.Ok, null, MessageBox.Selected.No, 
			                       "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		case 60:
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"), 
			                       Localization.Get ("Error_Materia_Not_Exist"), 
			                       MessageBox.Kind.Ok, null, MessageBox.Selected.No, 
			                       "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		case 104:
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"), 
			                       Localization.Get ("Error_Materia_Protected"), 
			                       MessageBox.Kind.Ok, null, MessageBox.Selected.No, 
			                       "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		case 61:
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"), 
			                       Localization.Get ("Error_Materia_Sell_Failed"), 
			                       MessageBox.Kind.Ok, null, MessageBox.Selected.No, 
			                       "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		case 33:
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"), 
			                       Localization.Get ("Error_Add_Money_Failed"), 
			                       MessageBox.Kind.Ok, null, MessageBox.Selected.No, 
			                       "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
		case 40:
			UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"), 
			                       Localization.Get ("Error_Gil_Not_Enough"), 
			                       MessageBox.Kind.Ok, null, MessageBox.Selected.No, 
			                       "Label_MessageBox_Ok", "Label_MessageBox_Yes", "Label_MessageBox_No", false);
			break;
			
		default:
			// The common handler reports a type. Title changes to the title scene, Retry resends
			// through sellMateria, and any other type does nothing here.
			MenuHelper.processCommonError(errorCode, delegate(CommonErrorHelper.Type type){
				if(type == CommonErrorHelper.Type.Title){
					MenuHelper.changeSceneTitle();
				}else if(type == CommonErrorHelper.Type.Retry){
					sellMateria();
				}
			});
			break;
		}
	}

	public void onClick_No(){
		Logger.info("Click => Custom_Materia_Sell_No");
		// Nothing is sent, and the screen simply returns to the previous menu.
		UniqueComponent<MenuController>.Instance.back();
	}
	

	public void onClick_SelectMateriaItem(Materia materia){
		Logger.info("onClick_MateriaItem() materia.Id=" + materia.Id);
		// The tapped materia is stored in gv before the detail menu is selected.
		UniqueComponent<gv>.Instance.MateriaDetailData = materia;
		UniqueComponent<MenuController>.Instance.select("Menu_Custom_Materia_Selected", true);
	}
}
