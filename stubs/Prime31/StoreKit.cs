// Stand-in for Prime31's StoreKit plug-in (the App Store billing): the calls and events the game
// uses. Every product asked for is listed at $0.99, and every purchase ends unpaid: the store
// answers that it was cancelled. Not the plug-in's code.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Prime31
{
    public class StoreKitProduct
    {
        public string productIdentifier;
        public string formattedPrice;
    }

    public class StoreKitTransaction
    {
        public string productIdentifier;
    }

    public static class StoreKitManager
    {
        public static event Action<List<StoreKitProduct>> productListReceivedEvent;
        public static event Action<StoreKitTransaction> purchaseSuccessfulEvent;
        public static event Action<string> purchaseCancelledEvent;
        public static event Action<string> purchaseFailedEvent;

        internal static void ProductsListed(List<StoreKitProduct> products)
        {
            if (productListReceivedEvent != null) productListReceivedEvent(products);
        }

        internal static void Cancelled(string error)
        {
            if (purchaseCancelledEvent != null) purchaseCancelledEvent(error);
        }
    }

    public static class StoreKitBinding
    {
        public static void requestProductData(string[] productIdentifiers)
        {
            var products = new List<StoreKitProduct>();
            foreach (var id in productIdentifiers)
            {
                products.Add(new StoreKitProduct { productIdentifier = id, formattedPrice = "$0.99" });
            }
            StoreKitManager.ProductsListed(products);
        }

        public static void purchaseProduct(string productIdentifier, int quantity)
        {
            Debug.Log("StoreKit: purchase " + productIdentifier + " x" + quantity);
            StoreKitManager.Cancelled("unpaid");
        }
    }
}
