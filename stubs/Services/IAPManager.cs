// Stand-in for the in-app purchase store (Google IAP) that SDKBinding.PurchaseItem uses: no store
// can be reached here, so every purchase answers unpaid (callback false). Only a test's own call
// may set PurchaseSucceeds to true to let the store report the item paid.
using System;
using UnityEngine;

public class IAPManager
{
    /// <summary>
    /// False unless a test sets it; nothing in the game sets it.
    /// </summary>
    public static bool PurchaseSucceeds { get; set; } = false;

    public void Purchase(IAPSDKType type, ItemName item, Action<bool> callback)
    {
        bool paid = PurchaseSucceeds;
        Debug.Log("[IAP stand-in] " + type + " purchase " + item + ": " + (paid ? "paid" : "not paid"));
        callback?.Invoke(paid);
    }
}
