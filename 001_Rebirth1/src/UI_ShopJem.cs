/*
 * Runs the gem shop screen and drives each paid purchase through the app store and the game
 * server. Entering the screen starts the store component with this object as its notify target,
 * and a successful start loads the gem list into rows. A tapped row opens a bridge transaction on
 * the server, fetches a developer payload, buys in the store, finishes the transaction on the
 * server and then completes the store purchase. A purchase the store still holds is first resolved
 * to a shop item and then sent through the same bridge steps. Fields hold the current item,
 * transaction id and receipt data between these asynchronous callbacks, so retries can resend
 * them. An optional duel back button takes over back navigation and is locked while requests run.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using UnityLibs;
using Rebirth1.Network;
using Rebirth1.Model;
using Rebirth1.Duel;
using MiniJSON;

public class UI_ShopJem : MenuContents
		, IPurchaseNotify
		, GetDeveloperPayloadListener.IEventListener
		, GetShopItemListListener.IEventListener
		, GetShopItemListener.IEventListener
		, FinishBridgeTransactionListener.IEventListener
		, StartBridgeTransactionListener.IEventListener
		, SetBirthdayListener.IEventListener
{
		[SerializeField]
		private GameObject campaign;
		[SerializeField]
		private GameObject campaignMessage;
		[SerializeField]
		private GameObject purchaseAmount;
		[SerializeField]
		private GameObject purchaseAmountValue;
		[SerializeField]
		private GameObject specifiedCommercialButton;
		[SerializeField]
		private GameObject settlementButton;
		[SerializeField]
		private GameObject jemsParent;
		[SerializeField]
		private GameObject fundSettlementMethod;
		[SerializeField]
		private GameObject specificTrade;
		[SerializeField]
		private GameObject setBirthdayCheck;
		[SerializeField]
		private GameObject setBirthdayInput;
		[SerializeField]
		private GameObject setBirthdaySubmit;
		[SerializeField]
		private UILabel birthYearLabel;
		[SerializeField]
		private UILabel birthMonthLabel;
		[SerializeField]
		private UILabel checkBirthYearMonth;
		[SerializeField]
		private GameObject FreeCountJem;
		[SerializeField]
		private GameObject NotFreeCountJem;

		/// <summary>
		/// Item picked on this screen for the purchase in progress. When it is null,
		/// onPurchaseStoreSuccess asks the server which item the product id belongs to. It is
		/// cleared on reinitialize, failure, cancel and after each store success.
		/// </summary>
		private ShopItem shopItemData;
		/// <summary>
		/// Id returned by onStartBridgeTransaction; finishBridgeTransaction needs it, including on
		/// retry.
		/// </summary>
		private string bridgeTransId;
		
		private int BirthYear {get;set;}
		private int BirthMonth {get;set;}
		/// <summary>
		/// Arguments of the latest bridge request, kept so error retries can resend them. Empty
		/// strings mean a fresh purchase with no store data yet; onFinishBridgeTransaction resets
		/// them.
		/// </summary>
		private ShopItem ShopItem {get;set;}
		private string Receipt { get; set; } 
		private string PurchaseInfo { get; set; }
		private string Signature { get; set; }

		/// <summary>
		/// Kept by onFinishBridgeTransaction so showCompleteMessage can build the result text once
		/// the store purchase is completed.
		/// </summary>
		private FinishBridgeTransactionResponse BrigeResponse { get; set; }

		/// <summary>
		/// When set, back clicks and locking go through this button instead of MenuController and
		/// CommonInformation. IsLock is set while a request runs and released on its responses.
		/// </summary>
		private Rebirth1.Duel.mbDuelBackButton m_DuelBackButton;
	
		/// <summary>
		/// Resets receipt state, hides the birthday panels, fills the labels and starts store
		/// initialization; the list load follows from its success callback.
		/// </summary>
		public override void onEnter (MenuContents.CompleteEventHandler handler)
		{
				base.onEnter (handler);
		
				setClickBackHandler (new CommonInformation.ClickBackHandler (onClick_Back));
				setJemCount();
				Receipt = string.Empty;
				PurchaseInfo = string.Empty;
				Signature = string.Empty;
				setBirthdayCheck.SetActive (false);
				setBirthdayInput.SetActive (false);
				setBirthdaySubmit.SetActive (false);
				purchaseAmount.SetActive(UniqueComponent<gv>.Instance.IsDisplayPurchaseAmount);
				UnityLibs.NGUIUtils.setText(purchaseAmountValue, string.Format( Localization.Get( "Label_Menu_Shop_Jem_PurchaseAmountValue"), UniqueComponent<gv>.Instance.PurchaseAmount));
				UnityLibs.NGUIUtils.setText(campaignMessage, UniqueComponent<gv>.Instance.PurchaseCampaignMessageKey != null
				                            ? Localization.Get(UniqueComponent<gv>.Instance.PurchaseCampaignMessageKey)
				                            : string.Empty );
				fundSettlementMethod.SetActive (false);
				specificTrade.SetActive (false);
				// Must come after the resets above, because it also clears shopItemData and its
				// callbacks start the list request.
				initializePurchae ();
		
				// Regular HTTP requests are paused only in the main menu scene; onLeave resumes
				// them under the same scene check.
				if (Application.loadedLevelName == "CCS_MainMenu") {
						UniqueComponent<Rebirth1.Network.RegularHttpRequest>.Instance.sleep ();
						UniqueComponent<Rebirth1.Network.RegularHttpRequest>.Instance.setResumeRequest (false);
				}
		
				startFadeIn ();
		}
	
		/// <summary>
		/// Writes the free and paid gem counts from gv into the localized count labels.
		/// </summary>
		void setJemCount()
		{
			UnityLibs.NGUIUtils.setText(FreeCountJem, string.Format(Localization.Get("Label_Menu_FreeJem_Count"),UniqueComponent<gv>.Instance.FreeJem.ToString()));
			UnityLibs.NGUIUtils.setText(NotFreeCountJem, string.Format(Localization.Get("Label_Menu_NotFreeJem_Count"),UniqueComponent<gv>.Instance.NotFreeJem.ToString()));
		}
	
		/// <summary>
		/// Undoes onEnter: resumes regular requests in the main menu, ends the store session and
		/// removes the item rows.
		/// </summary>
		public override void  onLeave (MenuContents.CompleteEventHandler handler)
		{
				if (Application.loadedLevelName == "CCS_MainMenu") {
						UniqueComponent<Rebirth1.Network.RegularHttpRequest>.Instance.resume (false);
						UniqueComponent<Rebirth1.Network.RegularHttpRequest>.Instance.setResumeRequest (true);
				}
		
				UniqueComponent<Purchase>.Instance.terminate ();
				base.destroyAllChilds (jemsParent);
				base.onLeave (handler);
		}
	
		private void initializePurchae ()
		{
				shopItemData = null;
				UniqueComponent<Purchase>.Instance.initializePurchae (this);
		}
	
		#region implemented abstract members of IGetShopItemListListener

		/// <summary>
		/// The guard drops a list that arrives while the object is inactive. Old rows are destroyed
		/// first so a reload after a purchase does not duplicate them; then one row is built per
		/// item and the scroll view is reset.
		/// </summary>
		public void onGetShopItemList (List<ShopItem> result)
		{
				if (!gameObject.activeSelf) {
						return;
				}

				base.destroyAllChilds (jemsParent);

				UnityLibs.NGUIUtils.setText(campaignMessage, UniqueComponent<gv>.Instance.PurchaseCampaignMessageKey != null
				                            ? Localization.Get(UniqueComponent<gv>.Instance.PurchaseCampaignMessageKey)
				                            : string.Empty );
				Logger.info ("============ShopItem list num ===========" + result.Count.ToString ());
				foreach (ShopItem item in result) {
						UI_ShopJemItem.create (jemsParent, gameObject, item);
				}
			
				UnityLibs.NGUIUtils.resetScroll (jemsParent, jemsParent);
		}

		#endregion

		#region implement IGetShopItemListener

		/// <summary>
		/// Reached from getShopItem, when the store reports a purchase not started from a row tap.
		/// After the user confirms, the bridge transaction is started with the store data, so
		/// onStartBridgeTransaction goes straight to finishBridgeTransaction.
		/// </summary>
		public void onGetShopItem (ShopItem result, string receipt, string purchaseInfo, string signature)
		{
				Logger.info ("============onGetShopItem===========\nresult.Id -> " + result.Id + "\nreceipt -> " + receipt + "\npurchaseInfo -> " + purchaseInfo + "\nsignature -> " + signature);
		
				shopItemData = result;
				Receipt = receipt;
				PurchaseInfo = purchaseInfo;
				Signature = signature;
				string message = string.Empty;
				// Promotion code products get their own notice; every other product is reported as
				// an unfinished gem purchase.
				if (UniqueComponent<gv>.Instance.isPromotionCodeProduct(result.ProductKey))
				{
							message = Localization.Get("Label_Menu_Shop_Get_Promotion_Code_Item");
				}
				else
				{
							message = Localization.Get("Label_Menu_Shop_Buy_IncompleteJem");
				}
				UniqueComponent<MessageBox>.Instance.open (string.Empty, message, MessageBox.Kind.Ok, 
						(selected) => {
								RequestHelper.startBridgeTransaction (this, result, receipt, purchaseInfo, signature);
						});
		}
	
		#endregion

		#region implement IGetDeveloperPayloadListener

		/// <summary>
		/// With the payload from the server, the store purchase begins. Its outcome comes back
		/// through onPurchaseStoreSuccess, onPurchaseFailed or onPurchaseCancel.
		/// </summary>
		public void onGetDeveloperPayload (GetDeveloperPayloadResponse response)
		{
				Logger.info ("===call onSuccess onGetDeveloperPayload===");

					UniqueComponent<Purchase>.Instance.purchase (response.ProductId, response.DeveloperPayload);

		}

		public void onGetDeveloperPayloadFailed (int errorCode)
		{
				Logger.error ("===call onFailed onGetDeveloperPayloadFailed===");
				UniqueComponent<NowLoading>.Instance.hide();
				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}
				// Code 77 shows a fixed failure message. Other codes go to the common handler,
				// where Retry does nothing here, so the user has to tap the item again.
				if (errorCode == 77) {
						UniqueComponent<MessageBox>.Instance.open (Localization.Get ("Error_Message"), Localization.Get ("Label_Menu_Shop_Buy_FailureJem"), MessageBox.Kind.Ok, (selected) => {
							;});
				} else {
						MenuHelper.processCommonError (errorCode, (type) => {
								if (type == CommonErrorHelper.Type.Title) {
										MenuHelper.changeSceneTitle ();
								} else if (type == CommonErrorHelper.Type.Retry) {
										;
								}
						});
				}
	

		}

		#endregion

		#region IShopListItemTList
		/// <summary>
		/// Opens an overlay and points back navigation at onClick_WindowButton, so back closes the
		/// overlay instead of leaving the shop.
		/// </summary>
		public void onClick_Settlement ()
		{
				setClickBackHandler (new CommonInformation.ClickBackHandler (onClick_WindowButton));
				fundSettlementMethod.SetActive (true);
				Logger.info ("Click => Settlement");
		}
	
		public void onClick_SpecifiedCommercialTransaction ()
		{
				setClickBackHandler (new CommonInformation.ClickBackHandler (onClick_WindowButton));
				specificTrade.SetActive (true);
				Logger.info ("Click => SpecifiedCommercialTransaction");
		}
	
		public void onClick_SetBirthdayStartInput ()
		{
				Logger.info ("Click => SetBirthdayStartInput");
				setBirthdayCheck.SetActive (false);
				setBirthdayInput.SetActive (true);
		}
	
		public void onClick_SetBirthdayFinishInput ()
		{
				Logger.info ("Click => SetBirthdayFinishInput");

				// Shows the chosen year and month for confirmation before the submit panel
				// appears.
				checkBirthYearMonth.text = string.Format( Localization.Get( "Message_Menu_Shop_Jem_BirthdaySubmit_YearMonth"), BirthYear, BirthMonth);
				
				setBirthdayInput.SetActive (false);
				setBirthdaySubmit.SetActive (true);
		}
	
		public void onClick_UpBirthYear ()
		{
				Logger.info ("Click => UpBirthYear");
				BirthYear++;
				// Wraps at the ends of the range: at the current year, Up gives 1900. Below it, at
				// 1900, Down gives 1899, which wraps to the current year.
				if (BirthYear > DateTime.Now.Year) {
						BirthYear = 1900;
				}
				birthYearLabel.text = BirthYear.ToString ();
		}
	
		public void onClick_DownBirthYear ()
		{
				Logger.info ("Click => DownBirthYear");
				BirthYear--;
				if (BirthYear < 1900) {
						BirthYear = DateTime.Now.Year;
				}
				birthYearLabel.text = BirthYear.ToString ();
		}
	
		public void onClick_UpBirthMonth ()
		{
				Logger.info ("Click => UpBirthMonth");
				BirthMonth++;
				// Months wrap the same way: 12 goes up to 1, and 1 goes down to 12.
				if (BirthMonth > 12) {
						BirthMonth = 1;
				}
				birthMonthLabel.text = BirthMonth.ToString ();
		}
	
		public void onClick_DownBirthMonth ()
		{
				Logger.info ("Click => DownBirthMonth");
				BirthMonth--;
				if (BirthMonth < 1) {
						BirthMonth = 12;
				}
				birthMonthLabel.text = BirthMonth.ToString ();
		}

		/// <summary>
		/// Locks the duel back button before the request; onSetBirthday and onSetBirthdayFailed
		/// unlock it.
		/// </summary>
		public void onClick_SetBirthdaySubmit ()
		{
				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = true;
				}
				Logger.info ("Click => SetBirthdaySubmit");
				setBirthday ();
		}
	
		public void onClick_SetBirthdaySubmitBack ()
		{
				Logger.info ("Click => SetBirthdaySubmitBack");
				setBirthdayCheck.SetActive (false);
				setBirthdayInput.SetActive (false);
				setBirthdaySubmit.SetActive (false);
				onClick_Back ();
		}

		private void setBirthday ()
		{
				RequestHelper.setBirthday (this, BirthYear, BirthMonth);
		}

		/// <summary>
		/// After the server stores the birthday, the shop parts are shown, the title is set and the
		/// purchase is reinitialized, which loads the gem list.
		/// </summary>
		public void onSetBirthday (SetBirthdayResponse response)
		{

				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}
		
				Logger.info("===onSetBirthday===");
				setBirthdaySubmit.SetActive(false);
				campaign.SetActive(true);
				specifiedCommercialButton.SetActive(true);
				settlementButton.SetActive(true);
				if (UniqueComponent<CommonInformation>.Instance != null) {
						UniqueComponent<CommonInformation>.Instance.changeCommonTitle (Localization.Get ("Menu_Shop_Jem_Title"));
				}
		
				purchaseAmount.SetActive(UniqueComponent<gv>.Instance.IsDisplayPurchaseAmount);
				initializePurchae ();

		}

		public void onSetBirthdayFailed (int errorCode)
		{
				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}
		
				Logger.error ("===onSetBirthdayFailed===");
				MenuHelper.processCommonError (errorCode, (type) => {
						if (type == CommonErrorHelper.Type.Title) {
								MenuHelper.changeSceneTitle ();
						} else if (type == CommonErrorHelper.Type.Retry) {
								// Retry resends the same year and month.
								setBirthday ();
						}
				});
		}
		#endregion
	
		#region IShopListItemEvent
		/// <summary>
		/// Stops with a notice when the store reports no purchase support. Otherwise the item is
		/// kept in shopItemData so a later store success can finish with its Id.
		/// </summary>
		public void onClick_JemItem (ShopItem jemItem)
		{
				if (!UniqueComponent<Purchase>.Instance.isSupported ()) {
						UniqueComponent<MessageBox>.Instance.open (string.Empty, Localization.Get ("Label_Menu_Shop_NotBuy_PurchaseProcedure"), MessageBox.Kind.Ok, 
								(selected) => {
								;});
						return;
				}

				shopItemData = jemItem;
				Logger.info ("Click => JemItem");

				long price = jemItem.Price;
				// A discounted item is shown at DiscountPrice. For example, Price 500 with
				// IsDiscount and DiscountPrice 400 shows 400.
				if (jemItem.IsDiscount) {
						price = jemItem.DiscountPrice;
				}
				string message = string.Empty;
				// With no extra gems the two-argument message (count, price) is used; otherwise
				// the count, the extra count and the price are shown.
				if (jemItem.ExtraCount == 0) {
						message = string.Format (Localization.Get ("Label_Menu_Shop_Jem_Buy_Confirm_OnePrice"), jemItem.Count, price);
				} else {
						message = string.Format (Localization.Get ("Label_Menu_Shop_Jem_Buy_Confirm"), jemItem.Count, jemItem.ExtraCount, price);
				}
				UniqueComponent<MessageBox>.Instance.open (string.Empty, message, MessageBox.Kind.YesNo, 
						(selected) => {
								if (selected == MessageBox.Selected.Yes) {
										UniqueComponent<NowLoading>.Instance.show();
										if (m_DuelBackButton != null) 
										{
											m_DuelBackButton.IsLock = true;
										}
										Logger.info ("---------Start Buy Item---------");
										// Empty receipt, purchase info and signature tell
										// onStartBridgeTransaction that no store data exists yet,
										// so it requests a developer payload.
										Rebirth1.Network.RequestHelper.startBridgeTransaction(this, shopItemData, string.Empty, string.Empty, string.Empty);
								}
						}, MessageBox.Selected.No, "Label_MessageBox_Ok", "Label_Menu_Shop_Jem_Buy_Yes", "Label_Menu_Cancel", false);
		}

		/// <summary>
		/// Closes whichever overlay is open, checking specificTrade first, then restores the normal
		/// back handler.
		/// </summary>
		public void onClick_WindowButton ()
		{
				Logger.info ("Click => onClick_WindowButton");
				if (specificTrade.activeSelf) {
						specificTrade.SetActive (false);
				} else if (fundSettlementMethod.activeSelf) {
						fundSettlementMethod.SetActive (false);
				}
				setClickBackHandler (new CommonInformation.ClickBackHandler (onClick_Back));
		}
	
		/// <summary>
		/// Without a duel back button the menu controller goes back; with one, it is marked as
		/// ended instead.
		/// </summary>
		public void onClick_Back ()
		{
				Logger.info ("Click => onClick_Back");
				if (m_DuelBackButton == null) {
						UniqueComponent<MenuController>.Instance.back ();
				} else {
						m_DuelBackButton.IsEnd = true;
				}
		}

		#endregion

		#region IPurchaseNotify implementation
		/// <summary>
		/// Clearing shopItemData here means a later store success is resolved through getShopItem
		/// rather than reusing this item.
		/// </summary>
		public void onPurchaseFailed ()
		{
			UniqueComponent<NowLoading>.Instance.hide();
				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}
				UniqueComponent<MessageBox>.Instance.open (string.Empty, Localization.Get ("Label_Menu_Shop_Buy_FailureJem"), MessageBox.Kind.Ok, 
						(selected) => {
						;});
		
				shopItemData = null;

		}
	
		public void onPurchaseCancel ()
		{
			UniqueComponent<NowLoading>.Instance.hide();
				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}
				Logger.info ("===call onPurchaseCancel===");
				UniqueComponent<MessageBox>.Instance.open (string.Empty, Localization.Get ("Label_Menu_Shop_Buy_Cancel"), MessageBox.Kind.Ok, 
						(selected) => {
						;});
		
				shopItemData = null;
		}

	#region IPurchaseNotify implementation
	/// <summary>
	/// Stores the data for retries. An item tapped here finishes the bridge transaction directly;
	/// with no item, the server first maps productId to a shop item through onGetShopItem.
	/// </summary>
	public void onPurchaseStoreSuccess (string productId, string receipt, string purchaseInfo, string signature)
	{
			Logger.info (string.Format ("===call onPurchaseStoreSuccess===\nproductId -> {0}\nreceipt -> {1}\npurchaseInfo -> {2}\nsignature -> {3}\n", productId, receipt, purchaseInfo, signature));
				ShopItem = shopItemData;
				Receipt = receipt;
				PurchaseInfo = purchaseInfo;
				Signature = signature;
				if (shopItemData == null) {
						RequestHelper.getShopItem (this, productId, receipt, purchaseInfo, signature);
				} else {
						RequestHelper.finishBridgeTransaction (this, bridgeTransId, shopItemData.Id, receipt, purchaseInfo, signature);
				}
		
				// Cleared so the next store event cannot reuse this item.
				shopItemData = null;
	}
	#endregion

		#region IPurchaseNotify

		/// <summary>
		/// Store ready: request the gem list from the server.
		/// </summary>
		public void onInitializeSuccess ()
		{
				Logger.info ("===call onInitializeSuccess===");
				RequestHelper.getShopGemList (this );

		}
	
		public void onInitializeSuccess_NoCosumedPurchaseExisted ()
		{
				Logger.info ("===call onInitializeSuccess_NoCosumedPurchaseExisted===");
		}
	
		/// <summary>
		/// Clears the loading state and the lock, then shows the generic purchase failure.
		/// </summary>
		public void onInitializeFailed_NoConsumedPurchaseExecute (string errorMessage)
		{
				UniqueComponent<NowLoading>.Instance.hide();
				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}
				Logger.info ("===call onInitializeFailed_NoConsumedPurchaseExecute=== errorMessage -> " + errorMessage);
		
				showPurchaseFailed ();

		
		}
	
		public void onCheckProductListSuccess ()
		{
				Logger.info ("===call onCheckProductListSuccess===");
		}
	
		public void onCheckProductListFailed (string error)
		{
				Logger.info ("===call onCheckProductListFailed=== errorMessage -> " + error);
		}

		#region implement IPurchaseNotify
		/// <summary>
		/// purchaseInfo must be a JSON object with a productId key, or the lookup throws. The
		/// pending purchase is resolved through getShopItem with an empty receipt.
		/// </summary>
		public void queryInventorySucceeded (string purchaseInfo, string signature)
		{
				Logger.info ("===call queryInventorySucceeded===");
				var json = Json.Deserialize (purchaseInfo) as Dictionary<string, object>;
				string productId = json ["productId"].ToString ();
				RequestHelper.getShopItem (this, productId, string.Empty, purchaseInfo, signature);
		}
	
		/// <summary>
		/// No pending purchase, so the shop list is loaded normally.
		/// </summary>
		public void queryInventorySucceededNothing ()
		{
				Logger.info ("===call queryInventorySucceededNothing===");
				RequestHelper.getShopGemList (this);
		}
		#endregion

		#region implement IStartBridgeTransactionListener
		/// <summary>
		/// Saves the transaction id and request data for retries, then picks the next step.
		/// </summary>
		public void onStartBridgeTransaction (StartBridgeTransactionResponse response, ShopItem shopItem, string receipt, string purchaseInfo, string signature)
		{

			Logger.info ("===call onStartBridgeTransaction===");
			Logger.info ("receipt -> " + receipt);
			Logger.info ("purchaseInfo -> " + purchaseInfo);
			Logger.info ("signature -> " + signature);
			Logger.info ("response.BridgeTransId -> " + response.BridgeTransId);
			Logger.info ("shopItem.ProductKey->" + shopItem.ProductKey);
			
			bridgeTransId = response.BridgeTransId;
			ShopItem = shopItem;
			Receipt = receipt;
			PurchaseInfo = purchaseInfo;
			Signature = signature;
			// A row tap passes all empty strings, so a developer payload is requested next. A
			// pending store purchase carries purchaseInfo, so the transaction is finished at once.
			if (receipt != string.Empty || purchaseInfo != string.Empty) {
					Logger.info("onStartBridgeTransaction -> finishBridgeTransaction");
					RequestHelper.finishBridgeTransaction (this, bridgeTransId, shopItem.Id, receipt, purchaseInfo, signature);
			} else {
					RequestHelper.getDeveloperPayload (this, shopItem.ProductKey);
			}

		}
	
		public void onStartBridgeTransactionFailed (int errorCode)
		{
				Logger.info ("===call onStartBridgeTransactionFailed===");
				UniqueComponent<NowLoading>.Instance.hide();
				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}
				// Codes 222, 100 and 237 show their own localized messages. Other codes go to the
				// common handler, where Retry resends the start request with shopItemData,
				// together with the saved strings if Receipt or PurchaseInfo is non-empty.
				switch (errorCode) 
				{
						case 222:
						{
								UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Purchase_Over_Age"), MessageBox.Kind.Ok, null);
						}
						break;
						
		case 100:
						{
								UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Purchase_Failed"), MessageBox.Kind.Ok, null);
						}
						break;
						
		case 237:
						{
								UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Over_Gem_Limit"), MessageBox.Kind.Ok, null);
						}
						break;
						
		default:
						MenuHelper.processCommonError (errorCode, (type) => {
								if (type == CommonErrorHelper.Type.Title) {
										MenuHelper.changeSceneTitle ();
								} else if (type == CommonErrorHelper.Type.Retry) {
										Logger.info("shopItem +> " + ShopItem);
										Logger.info("Receipt +> " + Receipt);
										Logger.info("PurchaseInfo +> " + PurchaseInfo);
										Logger.info("Signature +> " + Signature);
										UniqueComponent<NowLoading>.Instance.show();
										if (Receipt != string.Empty || PurchaseInfo != string.Empty) {
												RequestHelper.startBridgeTransaction (this, shopItemData, Receipt, PurchaseInfo, Signature);
										} else {
												RequestHelper.startBridgeTransaction (this, shopItemData, string.Empty, string.Empty, string.Empty);
										}
								} else {
										showPurchaseFailed ();
								}
						});
				
						break;
				}

		}
	
		/// <summary>
		/// Keeps the response for the result message, refreshes the purchase amount label and
		/// clears the retry state. Then it passes the product id to the store component to complete
		/// the purchase.
		/// </summary>
		public void onFinishBridgeTransaction (FinishBridgeTransactionResponse response)
		{
			    
				Logger.info ("===call onFinishBridgeTransaction===");

				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}

		UnityLibs.NGUIUtils.setText(purchaseAmountValue, string.Format( Localization.Get( "Label_Menu_Shop_Jem_PurchaseAmountValue"), UniqueComponent<gv>.Instance.PurchaseAmount));

		BrigeResponse = response;
				ShopItem = null;
				Receipt = string.Empty;
				PurchaseInfo = string.Empty;
				Signature = string.Empty;
				UniqueComponent<Purchase>.Instance.complete (response.PrductId);	
		}

		/// <summary>
		/// Promotion code products report whether the code was already used. Other products show
		/// the item name and count. Closing the box refreshes the gem counts and reinitializes,
		/// which reloads the list.
		/// </summary>
		void showCompleteMessage() {
				string message = string.Empty;
				if (UniqueComponent<gv>.Instance.isPromotionCodeProduct(BrigeResponse.PrductId))
				{
						if (BrigeResponse.IsUsed)
						{
								message = Localization.Get("Label_Menu_Shop_Jem_Promotion_Code_Already_Used");
						}
						else
						{
								message = Localization.Get("Label_Menu_Shop_Jem_Promotion_Code_Item_Get_Result");
						}
				}
				else
				{
						message = string.Format( Localization.Get( "Label_Menu_Shop_Jem_Buy_Result"), Localization.Get( BrigeResponse.Name), BrigeResponse.Count);
				}

				UniqueComponent<MessageBox>.Instance.open (string.Empty, message, MessageBox.Kind.Ok, 
						(selected) => {
									setJemCount();
									initializePurchae();
						});


		}
	
		/// <summary>
		/// Store completion succeeded: hide loading and show the result built from BrigeResponse.
		/// </summary>
		public void onConsumePurchaseSucceeded ()
		{
				UniqueComponent<NowLoading>.Instance.hide();
				showCompleteMessage();
		}
	
		public void onConsumePurchaseFailed ()
		{
				UniqueComponent<NowLoading>.Instance.hide();
				showPurchaseFailed ();
		}
	
		/// <summary>
		/// Shared failure box, used when a retry is declined or the store steps fail.
		/// </summary>
		void showPurchaseFailed ()
		{
				UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Label_Menu_Shop_CanNotBuy_Jem"), MessageBox.Kind.Ok, 
						(selected) => {
						;});
		}
	
		public void onFinishBridgeTransactionFailed (int errorCode)
		{
				Logger.info ("===call onFinishBridgeTransactionFailed===");
				UniqueComponent<NowLoading>.Instance.hide();
				if (m_DuelBackButton != null) {
						m_DuelBackButton.IsLock = false;
				}
				// Codes 38, 88, 41, 4, 98 and 100 each show one localized message. Other codes go
				// to the common handler, where Retry resends finishBridgeTransaction with the
				// saved transaction id, item and receipt data.
				switch (errorCode) {
						case 38:
						{
								UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Money_Not_Exist"), MessageBox.Kind.Ok, null);
						}
						break;
						
		case 88:
						{
								UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Device_Info_Not_Exists"), MessageBox.Kind.Ok, null);
						}
						break;
						
		case 41:
						{
								UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Shop_Not_Exist"), MessageBox.Kind.Ok, null);
						}
						break;

						case 4:
				{
						UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Invalid_Params"), MessageBox.Kind.Ok, null);
				}
				break;

		case 98:
						{
								UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Invalid_Receipt"), MessageBox.Kind.Ok, null);
						}
						break;
						
		case 100:
						{
								UniqueComponent<MessageBox>.Instance.open ("Failed", Localization.Get ("Error_Purchase_Failed"), MessageBox.Kind.Ok, null);
						}
						break;
						
		default:
						MenuHelper.processCommonError (errorCode, (type) => {
								if (type == CommonErrorHelper.Type.Title) {
										MenuHelper.changeSceneTitle ();
								} else if (type == CommonErrorHelper.Type.Retry) {
										RequestHelper.finishBridgeTransaction (this, bridgeTransId, ShopItem.Id, Receipt, PurchaseInfo, Signature);
								} else {
										showPurchaseFailed ();
								}
						});
				
						break;
				}
		}
		#endregion

		#endregion

		#endregion

		/// <summary>
		/// Has to be called before onEnter, because onEnter registers the back handler through
		/// whichever target is set at that moment.
		/// </summary>
		public void setDuelBackButton (Rebirth1.Duel.mbDuelBackButton button)
		{
				 m_DuelBackButton = button;
		}

		/// <summary>
		/// Sends the handler to the duel back button if set, otherwise to CommonInformation if it
		/// exists; with neither, the handler is dropped.
		/// </summary>
		void setClickBackHandler (CommonInformation.ClickBackHandler handle)
		{
				if (m_DuelBackButton != null) {
						m_DuelBackButton.setCallBack (handle);
				} else if (UniqueComponent<CommonInformation>.Instance != null) {
						UniqueComponent<CommonInformation>.Instance.setClickBackHandler (handle);
				}
		}
}
