#define DEBUG

using UnityEngine;

#if UNITY_IOS
#elif UNITY_ANDROID
#endif

public class Purchase : UniqueComponent<Purchase>
{
    public string TmpProductIdentifier { get; set; }
    public bool Supported { get; set; }
    public string QueryInventoryPurchases { get; set; }
    public bool IsCheckQueryInventory { get; set; }
    public string TmpPurchaseInfo { get; set; }
    public string TmpSignature { get; set; }
    IPurchaseNotify PurchaseNotify { get; set; }

    protected override void initialize()
	{
	}

	public void initializePurchae(IPurchaseNotify purchaseNotify)
	{
        PurchaseNotify = purchaseNotify;
        Supported = false;
        IsCheckQueryInventory = false;
        TmpPurchaseInfo = string.Empty;
        TmpSignature = string.Empty;
        InAppBilling.initialize("Purchase");
    }
    
    public void terminate()
    {
        PurchaseNotify = null;
        InAppBilling.terminate();
    }

    public bool isSupported()
    {
        return Supported;
    }
    
    public void checkProductList(string[] productKeys)
    {
        Logger.info("Purchase::notifyChargeListShop");
        PurchaseNotify.onCheckProductListSuccess();
    }

    public void purchase( string productIdentifier, string developerPayload = "" )
    {
        Logger.info("Purchase -> purchase");
        TmpProductIdentifier = productIdentifier;
        InAppBilling.setDeveloperPayLoad(developerPayload);
        InAppBilling.purchaseProduct(productIdentifier);
    }

	 private void billingSupported()
	 {
         Supported = true;
         // Android特有のLogic
         InAppBilling.queryInventory();
	 }
	
	 private void billingNotSupported(string error)
	 {
         Supported = false;
         // エントリー接続時のレスポンス待ち
         PurchaseNotify.onInitializeSuccess();
     }
	 
	 private void queryInventorySucceeded() 
	 {
         Logger.info("====queryInventorySucceeded()");
         // ストア購入時のレスポンス待ち
         PurchaseNotify.queryInventorySucceeded(TmpPurchaseInfo, TmpSignature);
     }
	 
	 private void queryInventorySucceededWithInfo(string purchaseInfo)
	 {
        Logger.info("====queryInventorySucceededWithInfo : " + purchaseInfo);
        TmpPurchaseInfo = purchaseInfo;
    }
	 
	 void queryInventorySucceededWithSignature(string signature)
	 {
        Logger.info("====queryInventorySucceededWithSignature : " + signature);
        TmpSignature = signature;
    }
     
	 void queryInventorySucceededNothing(string sku)
	 {
         Logger.info("====queryInventorySucceededNothing : " + sku);
         // 購入済み商品が無いので抜
         PurchaseNotify.queryInventorySucceededNothing();
     }
	 
	 void queryInventoryFailed(string errorMessage)
	 {
         // 課金止めたのに、channel 接続中...。
         // エントリー接続時にまだ未消化状態の課金があった場合、購入せず接続失敗
         PurchaseNotify.onInitializeFailed_NoConsumedPurchaseExecute(errorMessage);
     }
	 
	 void purchaseSucceeded()
	 {
        Logger.info("====purchaseSucceeded() : this.purchaseInfo : this.signature = " + TmpPurchaseInfo + " : " + TmpSignature);
        // iOS はここ通る
        PurchaseNotify.onPurchaseStoreSuccess(string.Empty, string.Empty, TmpPurchaseInfo, TmpSignature);
     }
	 
	 void purchaseSucceededWithInfo(string purchaseInfo)
	 {
        Logger.info("====purchaseSucceededWithInfo : " + purchaseInfo);
        TmpPurchaseInfo = purchaseInfo;
	 }
	 
	 void purchaseSucceededWithSignature(string signature)
	 {
        Logger.info("====purchaseSucceededWithSignature : " + signature);
        TmpSignature = signature;
    }
     
	 void purchaseCancelled(string message)
	 {
         Logger.info("====purchaseCancelled : message -> " + message);
         PurchaseNotify.onPurchaseCancel();
     }
	 
	 void purchaseFailed(string errorMessage)
	 {
        Logger.info("====purchaseFailed : errorMessage -> " + errorMessage);
        PurchaseNotify.onPurchaseFailed();
    }
	 
	 void consumePurchaseSucceeded(string json)
	 {
        Logger.info("consumePurchaseSucceeded json : " + json);
        PurchaseNotify.onConsumePurchaseSucceeded();
    }

	void consumePurchaseFailed(string errorMessage)
	{
		Logger.info("consumePurchaseFailed errorMessage : " + errorMessage);
		PurchaseNotify.onConsumePurchaseFailed();
	}

	public void complete( string productId = "" )
	{
		InAppBilling.consumeProduct(productId);
	}
}
