/*
 * Keeps four static flags, shared by every instance, that turn true when the billing manager
 * reports a successful purchase of a matching product id. The behaviour listens to the manager's
 * success and failure events only while it is enabled. A failure is only logged.
 */
using System;
using UnityEngine;

[Serializable]
public class GoogleIABEventListener : MonoBehaviour
{
    public static bool BuyedMoney1;

    public static bool BuyedMoney2;

    public static bool BuyedMoney3;

    public static bool BuyedMoney4;

    public virtual void OnEnable()
    {
        GoogleIABManager.purchaseSucceededEvent += purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent += purchaseFailedEvent;
    }

    public virtual void OnDisable()
    {
        // Unsubscribing keeps the static events from calling a disabled or destroyed listener, and
        // from stacking a second handler on the next OnEnable.
        GoogleIABManager.purchaseSucceededEvent -= purchaseSucceededEvent;
        GoogleIABManager.purchaseFailedEvent -= purchaseFailedEvent;
    }

    public virtual void purchaseSucceededEvent(GooglePurchase purchase)
    {
        // Each id is tested on its own, so an unknown id sets nothing. No code here sets a flag
        // back to false.
        if (purchase.productId == "money1") BuyedMoney1 = true;
        if (purchase.productId == "money2") BuyedMoney2 = true;
        if (purchase.productId == "money3") BuyedMoney3 = true;
        if (purchase.productId == "money4") BuyedMoney4 = true;
    }

    public virtual void purchaseFailedEvent(string error)
    {
        Debug.Log("purchaseFailedEvent: " + error);
    }
}
