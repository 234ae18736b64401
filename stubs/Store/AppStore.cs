// Stand-in for the app store's in-app purchases (a billing service, not rebuilt). It answers
// unpaid: a purchase or a restore is refused and no handler runs. Only a test's own call may set it
// to paid. When paid, it makes a receipt for the purchase (the product and a fresh transaction id)
// and hands it to the handler the shop wired to the product.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppStore
{
    public static class Store
    {
        static readonly Dictionary<string, Action<string>> handlers = new Dictionary<string, Action<string>>();

        /// <summary>The products bought, with their receipts.</summary>
        internal static readonly Dictionary<string, string> owned = new Dictionary<string, string>();

        /// <summary>Set by a test alone; nothing in the game or the host sets it.</summary>
        internal static bool paid;

        /// <summary>The shop wires what runs, with the receipt, after a paid purchase of a product.</summary>
        public static void Wire(string product, Action<string> onPurchased) => handlers[product] = onPurchased;

        public static void Buy(string product)
        {
            if (!handlers.TryGetValue(product, out Action<string> handler))
            {
                Debug.Log("[store] no product " + product + " here");
                return;
            }
            if (!paid)
            {
                Debug.Log("[store] " + product + ": not paid, no purchase made");
                return;
            }
            string receipt = "{\"product\":\"" + product + "\",\"transactionId\":\"" + Guid.NewGuid().ToString("N") + "\"}";
            Debug.Log("[store] " + product + ": purchased");
            owned[product] = receipt;
            handler(receipt);
        }

        /// <summary>Restores the products bought before, through the restore handler.</summary>
        public static void Restore(string product)
        {
            if (!paid || !owned.TryGetValue(product, out string receipt))
            {
                Debug.Log("[store] restore: nothing to restore");
                return;
            }
            Debug.Log("[store] restore: " + product);
            handlers["restore"](receipt);
        }
    }
}
