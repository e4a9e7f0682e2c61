// Stand-in for Prime31's GoogleIAB (Google Play billing): it lists the products asked for and answers unpaid; only a test may make it pay, through testPayment.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoogleIAB
{
    // Stand-in only, for tests: when set, purchaseProduct asks it for the purchase of a product id; unset (the default) or a null answer fails the purchase.
    public static Func<string, GooglePurchase> testPayment;

    // Purchases paid and not yet consumed.
    static readonly List<GooglePurchase> sOwned = new List<GooglePurchase>();

    public static void init(string publicKey)
    {
        EngineLoop.Post(GoogleIABManager.billingSupported);
    }

    public static void queryInventory(string[] skus)
    {
        List<GoogleSkuInfo> infos = new List<GoogleSkuInfo>();
        foreach (string sku in skus)
            infos.Add(new GoogleSkuInfo(sku));
        EngineLoop.Post(() => GoogleIABManager.queryInventorySucceeded(new List<GooglePurchase>(sOwned), infos));
    }

    public static void purchaseProduct(string sku)
    {
        GooglePurchase purchase = testPayment == null ? null : testPayment(sku);
        if (purchase == null)
        {
            EngineLoop.Post(() => GoogleIABManager.purchaseFailed("User canceled", 1));
            return;
        }
        sOwned.Add(purchase);
        EngineLoop.Post(() => GoogleIABManager.purchaseSucceeded(purchase));
    }

    public static void consumeProduct(string sku)
    {
        GooglePurchase purchase = sOwned.Find(p => p.productId == sku);
        if (purchase == null)
        {
            EngineLoop.Post(() => GoogleIABManager.consumePurchaseFailed("Item not owned: " + sku));
            return;
        }
        sOwned.Remove(purchase);
        EngineLoop.Post(() => GoogleIABManager.consumePurchaseSucceeded(purchase));
    }

    public static void consumeProducts(string[] skus)
    {
        foreach (string sku in skus)
            consumeProduct(sku);
    }
}
