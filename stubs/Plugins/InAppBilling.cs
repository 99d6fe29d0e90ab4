// Stands in for the in-app billing plug-in: it answers the listener object by message, as a store that is there and is never paid: billing is supported, nothing is owned, and a purchase fails unless a test sets the hook below.
using UnityEngine;

public static class InAppBilling
{
    // Test hook: a purchase succeeds only when TestPurchaseInfo is set.
    public static string TestPurchaseInfo;
    public static string TestSignature = string.Empty;

    private static string listener;
    private static string payload = string.Empty;
    private static bool bought;

    public static void initialize(string objectName)
    {
        listener = objectName;
        send("billingSupported", null);
    }

    public static void terminate()
    {
        listener = null;
    }

    public static void setDeveloperPayLoad(string developerPayload)
    {
        payload = developerPayload ?? string.Empty;
    }

    public static void queryInventory()
    {
        send("queryInventorySucceededNothing", string.Empty);
    }

    public static void purchaseProduct(string productId)
    {
        if (TestPurchaseInfo == null)
        {
            send("purchaseFailed", "not purchased: " + productId);
            return;
        }
        bought = true;
        send("purchaseSucceededWithInfo", TestPurchaseInfo);
        send("purchaseSucceededWithSignature", TestSignature);
        send("purchaseSucceeded", null);
    }

    public static void consumeProduct(string productId)
    {
        if (bought)
        {
            bought = false;
            var receipt = new System.Collections.Generic.Dictionary<string, object> { { "productId", productId }, { "developerPayload", payload } };
            send("consumePurchaseSucceeded", MiniJSON.Json.Serialize(receipt));
        }
        else send("consumePurchaseFailed", "nothing to consume: " + productId);
    }

    private static void send(string method, string arg)
    {
        GameObject obj = listener == null ? null : GameObject.Find(listener);
        if (obj == null)
        {
            Debug.LogWarning("[InAppBilling] no listener object for " + method);
            return;
        }
        if (arg == null) obj.SendMessage(method);
        else obj.SendMessage(method, arg);
    }
}
