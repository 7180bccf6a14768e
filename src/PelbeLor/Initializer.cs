/*
 * Boots the app's services from inspector settings when its scene starts: frame rate, ad networks,
 * the core manager singletons, store product ids for the running platform, analytics and,
 * optionally, the game service. Order matters: initAd creates the ad manager before
 * initDefaultManager creates PurchaseManager, whose Initialize connects the store at once and
 * whose connect callback uses the ad manager; initPurchase then needs PurchaseManager to exist.
 */
using System;
using UnityEngine;
using PelbeLor;
using PelbeLor.Library.Unity;

namespace PelbeLor
{
    public class Initializer : MonoBehaviour
    {
        public int TargetFrameRate = 60;

        /// <summary>
        /// Feature toggles set in the inspector; each gates one initialization step in Start.
        /// </summary>
        public bool UseGoogleAdmob;
        public bool UseGoogleAnalytics;
        public bool UseGameService;
        public bool UseChartBoost;
        public bool UseNoAdPurchase;

        public string IosChartBoostAppId = string.Empty;
        public string IosChartBoostAppSignature = string.Empty;

        public string AndroidChartBoostAppId = string.Empty;
        public string AndroidChartBoostAppSignature = string.Empty;

        /// <summary>
        /// Passed to PurchaseManager.InitBasicProduct; only the pair for the running platform is
        /// used.
        /// </summary>
        public string IosNoAdProductId = string.Empty;
        public string AndroidNoAdProductId = string.Empty;

        public string IosDonationProductId = string.Empty;
        public string AndroidDonationProductId = string.Empty;


        void Start()
        {
            Application.targetFrameRate = TargetFrameRate;

            // Makes the Mono runtime serialize by reflection rather than generated code, a setting
            // commonly needed where code generation is unavailable such as iOS; it is set before
            // any manager is created.
            Environment.SetEnvironmentVariable("MONO_REFLECTION_SERIALIZER", "yes");

            initAd();
            initDefaultManager();
            initPurchase();

            if (UseGoogleAnalytics)
            {
                GoogleAnalytics.StartTracking();
            }

            if (UseGameService)
            {
                // Create triggers Awake and thus Initialize, which may start a sign-in right away.
                TMonoSingleton<GameServiceManager>.Create();
            }
        }

        void initDefaultManager()
        {
            TMonoSingleton<PurchaseManager>.Create();
            TMonoSingleton<TouchManager>.Create();
            TMonoSingleton<LanguageManager>.Create();
        }

        void initAd()
        {
            // Create runs the singleton's Awake immediately, so Instance on the next line returns
            // that same object.
            TMonoSingleton<SPASAdManager>.Create();
            SPASAdManager adManager = TMonoSingleton<SPASAdManager>.Instance;

            if ( UseGoogleAdmob )
            {
                adManager.InitAdMob();
            }

            if (UseChartBoost)
            {
                adManager.InitChartBoost();
            }
        }

        void initPurchase()
        {
            // Platforms other than Android and iPhone never call InitBasicProduct, so the stored
            // product ids stay null.
            switch (Application.platform)
            {
                case RuntimePlatform.Android:
                    TMonoSingleton<PurchaseManager>.Instance.InitBasicProduct(AndroidNoAdProductId, AndroidDonationProductId);
                    break;
                case RuntimePlatform.IPhonePlayer:
                    TMonoSingleton<PurchaseManager>.Instance.InitBasicProduct(IosNoAdProductId, IosDonationProductId);
                    break;
            }
        }
    }
}
