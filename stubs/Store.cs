// Stand-in for the app store's billing service: ready at once and holding no receipts, so every product reads
// unpaid and every purchase fails as unpaid. Only a test's own call may record a receipt.
using System;
using System.Collections.Generic;

namespace UnityEngine.Purchasing
{
    public static class Store
    {
        internal static readonly HashSet<string> receipts = new HashSet<string>();

        public static void Initialize(Action onReady)
        {
            onReady();
        }

        public static bool HasReceipt(string productId)
        {
            return receipts.Contains(productId);
        }

        // Answers with the product and the reason of a failure, null when the purchase completed.
        public static void Purchase(string productId, Action<string, string> onResult)
        {
            onResult(productId, HasReceipt(productId) ? null : "unpaid");
        }
    }
}
