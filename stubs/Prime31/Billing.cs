// Stand-in for the Google Play billing plug-in (not the plug-in itself): a billing service, so it answers unpaid.
// Only a test's own call may set it paid; then it reports "pro_version" bought, owned and restored.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using UnityEngine;

[assembly: InternalsVisibleTo("Game.Tests")]

namespace Prime31
{
    public class GooglePurchase
    {
        public string productId;
    }

    public class GoogleSkuInfo
    {
    }

    public static class IAP
    {
        internal static bool paid;

        public static void init(string publicKey)
        {
        }

        public static void requestProductData(string[] consumables, string[] skus, Action<List<GoogleSkuInfo>> completion)
        {
            completion(new List<GoogleSkuInfo>());
        }

        public static void purchaseConsumableProduct(string productId, Action<bool, string> completion)
        {
            completion(paid, paid ? null : "billing is unavailable, nothing was bought");
        }

        public static void restoreCompletedTransactions(Action<string> onRestored)
        {
            if (paid) onRestored("pro_version");
        }
    }

    public static class GoogleIAB
    {
        public static void queryInventory(string[] skus)
        {
            var purchases = new List<GooglePurchase>();
            if (IAP.paid) purchases.Add(new GooglePurchase { productId = "pro_version" });
            GoogleIABManager.queryInventorySucceededEvent(purchases, new List<GoogleSkuInfo>());
        }
    }

    public static class GoogleIABManager
    {
        public static Action<List<GooglePurchase>, List<GoogleSkuInfo>> queryInventorySucceededEvent;
        public static Action<string> queryInventoryFailedEvent;
    }

    public static class Utils
    {
        // Logs the object, a list item by item
        public static void logObject(object obj)
        {
            if (obj is IList)
            {
                foreach (object item in (IList)obj) Debug.Log(item);
            }
            else
            {
                Debug.Log(obj);
            }
        }
    }
}
