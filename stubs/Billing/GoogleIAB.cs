// Stand-in for the Google Play in-app billing plug-in (GoogleIAB and its event manager): no store is reached.
// Every purchase asked for is reported failed (unpaid); only a test's own call to ReportPurchased makes it
// report a purchase.
using System;
using System.Collections.Generic;

public class GooglePurchase
{
    public string productId;
}

public static class GoogleIABManager
{
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string> purchaseFailedEvent;

    internal static void Failed(string error) { if (purchaseFailedEvent != null) purchaseFailedEvent(error); }
    internal static void Succeeded(GooglePurchase p) { if (purchaseSucceededEvent != null) purchaseSucceededEvent(p); }
}

public static class GoogleIAB
{
    public static string publicKey;
    public static List<string> requested = new List<string>();

    public static void init(string key) { publicKey = key; }
    public static void queryInventory(string[] skus) { }

    public static void purchaseProduct(string sku)
    {
        requested.Add(sku);
        GoogleIABManager.Failed("unpaid: no billing service for " + sku);
    }

    // Test-only: billing reports that the product was bought.
    public static void ReportPurchased(string sku)
    {
        GoogleIABManager.Succeeded(new GooglePurchase { productId = sku });
    }
}
