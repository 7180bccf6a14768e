// Stand-in for the Ultimate Mobile billing plug-in, an app store that connects and answers unpaid: no purchase
// goes through, and only a test's own call marks a product paid.
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public static class SA_Singleton<T> where T : new()
{
    public static T instance { get { return PlayerLoop.Service<T>(); } }
}

public class UM_InAppProduct
{
    public string id;
}

public class UM_BillingConnectionResult
{
    public bool isSuccess;
}

public class UM_PurchaseResult
{
    public bool isSuccess;
    public UM_InAppProduct product;
}

public class UM_InAppPurchaseManager : EventDispatcher
{
    readonly HashSet<string> m_paidProducts = new HashSet<string>();

    /// <summary>The connection finishes on the next frame, as a store's does.</summary>
    public void Init()
    {
        PlayerLoop.NextFrame(() => dispatch("on_billing_connect_finished", new UM_BillingConnectionResult { isSuccess = true }));
    }

    /// <summary>The store takes no payment, so every purchase flow ends unpaid.</summary>
    public void Purchase(string productId)
    {
        PlayerLoop.Show("Store: " + productId + " not paid");
        dispatch("on_purchase_flow_finished", new UM_PurchaseResult { isSuccess = false, product = new UM_InAppProduct { id = productId } });
    }

    public bool IsProductPurchased(string productId)
    {
        return productId != null && m_paidProducts.Contains(productId);
    }

    /// <summary>For tests only: a product the store then reports as paid.</summary>
    public void MarkPaidForTest(string productId)
    {
        m_paidProducts.Add(productId);
    }
}

public class IOSInAppPurchaseManager : EventDispatcher
{
    public static IOSInAppPurchaseManager instance { get { return PlayerLoop.Service<IOSInAppPurchaseManager>(); } }

    /// <summary>Nothing was ever paid, so the restore completes with nothing to restore.</summary>
    public void restorePurchases()
    {
        dispatch("restore_transaction_complete");
    }
}
