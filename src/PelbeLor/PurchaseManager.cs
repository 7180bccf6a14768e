/*
 * Connects to the app store through UM_InAppPurchaseManager and reacts to its events. A successful
 * billing connection sets the connected flag and has the ad manager re-check no-ads, while a
 * failed one reconnects. A finished purchase either turns off ads or shows a thank-you message,
 * depending on which stored product id it matches. InitBasicProduct must supply the ids first.
 * Restore re-applies no-ads directly on Android and through the store's restore events on iOS.
 */
using UnityEngine;
using UnionAssets.FLE;
using PelbeLor;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
    public class PurchaseManager : TMonoSingleton<PurchaseManager>
    {
        string m_noAdsProductId;
        string m_donationProductId;
        bool m_isConnected;

        public override void Initialize()
        {
            // Listeners are added before ConnectStore, so even an immediate connect result reaches
            // onConnectFinished.
            SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_purchase_flow_finished", onPurchaseFinished);
            SA_Singleton<UM_InAppPurchaseManager>.instance.addEventListener("on_billing_connect_finished", onConnectFinished);
            // During Awake m_instance is already set, so Instance returns this object.
            TMonoSingleton<PurchaseManager>.Instance.ConnectStore();

            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                     break;

                case RuntimePlatform.IPhonePlayer:
                    IOSInAppPurchaseManager.instance.addEventListener("restore_transaction_complete", OnRestoreSuccess);
                    IOSInAppPurchaseManager.instance.addEventListener("restore_transaction_failed", OnRestoreFailed);
                    break;

                case RuntimePlatform.WP8Player:
                    break;
            }
        }
        
        public void ConnectStore()
        {
            SA_Singleton<UM_InAppPurchaseManager>.instance.Init();
        }

        public void InitBasicProduct(string noAdsProductId, string donationProductId)
        {
            m_noAdsProductId = noAdsProductId;
            m_donationProductId = donationProductId;
        }

        void onPurchaseFinished(CEvent e)
        {
            //event type: UM_PurchaseResult
            UM_PurchaseResult result = e.data as UM_PurchaseResult;
            // Only the two stored ids are matched; any other successful product is ignored.
            if (result.isSuccess)
            {
                if (m_noAdsProductId == result.product.id)
                {
                    TMonoSingleton<SPASAdManager>.Instance.ActivateNoAds();
                }
                else if (m_donationProductId == result.product.id)
                {
                    new MobileNativeMessage("THANK YOU!", "Thank you so much for your very generous donation to Example Games!");
                }
            }
            else
            {
                //purchase failed;
            }
        }

        void onConnectFinished(CEvent e)
        {
            UM_BillingConnectionResult result = e.data as UM_BillingConnectionResult;
            if (result.isSuccess)
            {
                // The only place the flag becomes true; Restore depends on it.
                m_isConnected = true;

                TMonoSingleton<SPASAdManager>.Instance.CheckNoAds();
            }
            else
            {
                // Each failure starts another Init at once, with no delay or retry limit.
                TMonoSingleton<PurchaseManager>.Instance.ConnectStore();
            }
        }

        public void Purchase(string productId)
        {
            SA_Singleton<UM_InAppPurchaseManager>.instance.Purchase(productId);
        }

        public void PurchaseNoAds()
        {
            Purchase(m_noAdsProductId);
        }

        /// <summary>
        /// Meaningful only after InitBasicProduct; before that the id is null.
        /// </summary>
        public bool IsNoAdsPurchased()
        {
            return IsProductPurchased(m_noAdsProductId);
        }

        public void PurchaseDonation()
        {
            Purchase(m_donationProductId);
        }

        public bool IsProductPurchased(string productId)
        {
            return SA_Singleton<UM_InAppPurchaseManager>.instance.IsProductPurchased(productId);
        }

        public void Restore()
        {
            // Without an earlier successful billing connection only a message is shown; no
            // reconnect is attempted here.
            if (!TMonoSingleton<PurchaseManager>.Instance.IsConnected())
            {
                new MobileNativeMessage("RESTORE PURCHASES", "Check network state and please restart this application");
            }
            else
            {
                switch (Application.platform)
                {
                    case RuntimePlatform.Android:
                        // On Android no store restore request is made; CheckNoAds runs at once and
                        // success is reported whatever it finds.
                        restore();
                        break;

                    case RuntimePlatform.IPhonePlayer:
                        // The iOS result arrives later through OnRestoreSuccess or
                        // OnRestoreFailed, which Initialize registered.
                        IOSInAppPurchaseManager.instance.restorePurchases();
                        break;

                    case RuntimePlatform.WP8Player:
                        break;
                }
            }
        }

        void restore()
        {
            TMonoSingleton<SPASAdManager>.Instance.CheckNoAds();
            new MobileNativeMessage("RESTORE PURCHASES", "Sucess");
        }

        public void OnRestoreSuccess()
        {
            restore();
        }

        public void OnRestoreFailed()
        {
            new MobileNativeMessage("RESTORE PURCHASES", "Failed");
        }

        public void OnStoreConnectForRestore(CEvent e)
        {
            // Removes itself first, so it handles a single connect result.
            SA_Singleton<UM_InAppPurchaseManager>.instance.removeEventListener("on_billing_connect_finished", OnStoreConnectForRestore);

            UM_BillingConnectionResult result = e.data as UM_BillingConnectionResult;
            if (result.isSuccess)
            {
                restore();
            }
            else
            {
                new MobileNativeMessage("CAN NOT CONNECT", "CHECK NETWORK STATE AND RESTART THIS APPLICATION");
            }
        }
        
        public bool IsConnected()
        {
            return m_isConnected;
        }
    }
}
