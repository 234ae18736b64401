// Stand-in for the app store's in-app purchases (a billing service, not rebuilt). It answers
// unpaid: a purchase or a restore is refused and no handler runs. Only a test's own call may set it
// to paid. When paid, it calls the handler the shop wired to the product.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AppStore
{
    public static class Store
    {
        static readonly Dictionary<string, Action> handlers = new Dictionary<string, Action>();
        internal static readonly HashSet<string> owned = new HashSet<string>();

        /// <summary>Set by a test alone; nothing in the game or the host sets it.</summary>
        internal static bool paid;

        /// <summary>The shop wires what runs after a paid purchase of a product.</summary>
        public static void Wire(string product, Action onPurchased) => handlers[product] = onPurchased;

        public static void Buy(string product)
        {
            if (!handlers.TryGetValue(product, out Action handler))
            {
                Debug.Log("[store] no product " + product + " here");
                return;
            }
            if (!paid)
            {
                Debug.Log("[store] " + product + ": not paid, no purchase made");
                return;
            }
            Debug.Log("[store] " + product + ": purchased");
            owned.Add(product);
            handler();
        }

        /// <summary>Restores the products bought before, through the restore handler.</summary>
        public static void Restore(string product)
        {
            if (!paid || !owned.Contains(product))
            {
                Debug.Log("[store] restore: nothing to restore");
                return;
            }
            Debug.Log("[store] restore: " + product);
            handlers["restore"]();
        }
    }
}
