/// <summary>
/// Callback contract for purchase results: initialization, product-list checks, purchase, inventory
/// query and consumption each report success or failure through separate methods.
/// </summary>
public interface IPurchaseNotify
{
	void onPurchaseFailed();

	void onPurchaseCancel();

	void onPurchaseStoreSuccess(string productId, string receipt, string purchaseInfo, string signature);

	void onInitializeSuccess();

	void onInitializeSuccess_NoCosumedPurchaseExisted();

	void onInitializeFailed_NoConsumedPurchaseExecute(string errorMessage);

	void onCheckProductListSuccess();

	void onCheckProductListFailed(string error);

	void queryInventorySucceeded(string purchaseInfo, string signature);

	void queryInventorySucceededNothing();

	void onConsumePurchaseSucceeded();

	void onConsumePurchaseFailed();
}
