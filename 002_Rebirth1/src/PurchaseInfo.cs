/// <summary>
/// Holds one purchase's quantity, receipt and product id. The purchase information and signature
/// default to empty strings when left out.
/// </summary>
public class PurchaseInfo
{
	public PurchaseInfo( int quantity, string receipt, string productId, string purchaseInformation = "", string signature = "" )
	{
		Quantity = quantity;
		Receipt = receipt;
		ProductId = productId;
		PurchaseInformation = purchaseInformation;
		Signature = signature;
	}

	public int Quantity { get; set; }
	public string Receipt { get; set; }
	public string ProductId { get; set; }
	public string PurchaseInformation { get; set; }
	public string Signature { get; set; }
}
