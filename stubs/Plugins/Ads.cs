// Stand-in for the Ultimate Mobile ad plug-in (AdMob banners and interstitials) with no network: banners are
// blank and ready at once, and an interstitial loads at once and closes when shown.
using System.Collections.Generic;
using UnionAssets.FLE;
using UnityEngine;

public class GoogleMobileAdBanner
{
    public int id;
    public TextAnchor anchor;
    public GADBannerSize size;
}

public class GoogleMobileAdController : EventDispatcher
{
    internal readonly Dictionary<int, GoogleMobileAdBanner> m_banners = new Dictionary<int, GoogleMobileAdBanner>();
    internal int m_lastBannerId;

    public GoogleMobileAdBanner GetBanner(int id)
    {
        return m_banners.TryGetValue(id, out GoogleMobileAdBanner banner) ? banner : null;
    }
}

public static class GoogleMobileAd
{
    public static GoogleMobileAdController controller { get { return PlayerLoop.Service<GoogleMobileAdController>(); } }
}

public class UM_AdManager : MonoBehaviour
{

    public static UM_AdManager instance { get { return PluginObject<UM_AdManager>.instance; } }

    /// <summary>No ad network to reach: there is nothing to set up.</summary>
    public void Init()
    {
    }

    /// <summary>Banner ids count from 1.</summary>
    public int CreateAdBanner(TextAnchor anchor, GADBannerSize size, bool show)
    {
        GoogleMobileAdController controller = GoogleMobileAd.controller;
        GoogleMobileAdBanner banner = new GoogleMobileAdBanner { id = ++controller.m_lastBannerId, anchor = anchor, size = size };
        controller.m_banners[banner.id] = banner;
        if (show)
        {
            ShowBanner(banner.id);
        }
        return banner.id;
    }

    public bool IsBannerLoaded(int id) { return GoogleMobileAd.controller.GetBanner(id) != null; }

    public void ShowBanner(int id)
    {
        GoogleMobileAdBanner banner = GoogleMobileAd.controller.GetBanner(id);
        PlayerLoop.Show("Banner " + id + " shown (" + banner.anchor + ", " + banner.size + ")");
    }

    public void HideBanner(int id) { PlayerLoop.Show("Banner " + id + " hidden"); }

    public void DestroyBanner(int id)
    {
        GoogleMobileAd.controller.m_banners.Remove(id);
        PlayerLoop.Show("Banner " + id + " removed");
    }

    public void LoadInterstiticalAd()
    {
        GoogleMobileAd.controller.dispatch("on_interstitial_ad_loaded");
    }

    public void ShowInterstiticalAd()
    {
        PlayerLoop.Show("Interstitial ad");
        GoogleMobileAd.controller.dispatch("on_interstitial_ad_closed");
    }
}
