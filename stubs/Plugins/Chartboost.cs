// Stand-in for the Chartboost SDK with no network: a shown interstitial or more-apps view stays open until the
// back key closes it.
using UnityEngine;

namespace ChartboostSDK
{
    public enum CBLocation { Default }

    internal class ChartboostView
    {
        public bool isOpen;
    }

    public static class Chartboost
    {
        /// <summary>No network: there is nothing to fetch ahead.</summary>
        public static void cacheInterstitial(CBLocation location) { }
        public static void cacheMoreApps(CBLocation location) { }

        public static void showInterstitial(CBLocation location) { Open("Chartboost interstitial"); }
        public static void showMoreApps(CBLocation location) { Open("Chartboost more apps"); }

        static void Open(string view)
        {
            PlayerLoop.Show(view);
            PlayerLoop.Service<ChartboostView>().isOpen = true;
        }
    }

    public static class CBExternal
    {
        /// <summary>True only while a view is open, which the back key then closes.</summary>
        public static bool onBackPressed()
        {
            ChartboostView view = PlayerLoop.Service<ChartboostView>();
            if (!view.isOpen)
            {
                return false;
            }
            view.isOpen = false;
            PlayerLoop.Show("Chartboost view closed");
            return true;
        }
    }
}
