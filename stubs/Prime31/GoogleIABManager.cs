// Stand-in for Prime31's GoogleIABManager: the billing events, raised by the GoogleIAB stand-in.
using System;
using System.Collections.Generic;

public class GoogleIABManager
{
    public static event Action billingSupportedEvent;
    /// <summary>
    /// This stub never raises this event, queryInventoryFailedEvent or
    /// purchaseCompleteAwaitingVerificationEvent, while in Prime31 the native store plugin can
    /// raise each of them.
    /// </summary>
    public static event Action<string> billingNotSupportedEvent;
    public static event Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
    public static event Action<string> queryInventoryFailedEvent;
    public static event Action<string, string> purchaseCompleteAwaitingVerificationEvent;
    public static event Action<GooglePurchase> purchaseSucceededEvent;
    public static event Action<string, int> purchaseFailedEvent;
    public static event Action<GooglePurchase> consumePurchaseSucceededEvent;
    public static event Action<string> consumePurchaseFailedEvent;

    internal static void billingSupported() { billingSupportedEvent?.Invoke(); }

    internal static void queryInventorySucceeded(List<GooglePurchase> purchases, List<GoogleSkuInfo> skus) { queryInventorySucceededEvent?.Invoke(purchases, skus); }

    internal static void purchaseSucceeded(GooglePurchase purchase) { purchaseSucceededEvent?.Invoke(purchase); }

    internal static void purchaseFailed(string error, int response) { purchaseFailedEvent?.Invoke(error, response); }

    internal static void consumePurchaseSucceeded(GooglePurchase purchase) { consumePurchaseSucceededEvent?.Invoke(purchase); }

    internal static void consumePurchaseFailed(string error) { consumePurchaseFailedEvent?.Invoke(error); }
}
