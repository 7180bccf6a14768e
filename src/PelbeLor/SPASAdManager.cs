/*
 * Singleton that controls advertising: AdMob banners and interstitials through UM_AdManager,
 * Chartboost interstitials and more-apps, and a rate-us popup. AdMob and Chartboost show calls do
 * nothing until the matching Init method has set its use flag. No-ads mode, switched on by
 * CheckNoAds or OnNoAdsPurchase, makes both IsUse properties false and takes the banners down.
 * Initialize must run before interstitials are requested, because it sets the last-shown time that
 * the interval check reads. That time is also kept in PlayerPrefs as a Unix timestamp, so it
 * survives restarts.
 */
using UnityEngine;
using System;

using ChartboostSDK;

namespace PelbeLor
{
	public class SPASAdManager : Library.Unity.TMonoSingleton<SPASAdManager>
	{
		private string m_rateUsAppId = string.Empty;

		private const string m_lastAdMobInterstisialTimeKey = "LastAdmobInterstisialTimeAd";

		private bool m_isUseAdMob = false;
		public bool IsUseAdMob{ get{ return m_isUseAdMob && !m_isNoAdModeActivate; } }
		/// <summary>
		/// Banner ids returned by UM_AdManager; 0 means no banner has been created yet.
		/// </summary>
		private int m_adMobBannerId = 0;
		private int m_adMobMiddleBannerId = 0;
		/// <summary>
		/// Minutes that must pass since the last interstitial. The check uses &gt;=, so exactly 3
		/// minutes still blocks.
		/// </summary>
		public int AdMobInterstiscialMinute = 3;
		/// <summary>
		/// Request count an interstitial needs before it may show; with 3, the first two calls
		/// never show one.
		/// </summary>
		public int AdMobInterstiscialDelayCount = 3;

		private bool m_isUseChartBoost = false;
		public bool IsUseChartBoost{ get{ return m_isUseChartBoost && !m_isNoAdModeActivate;} }

		/// <summary>
		/// Nothing in this class sets this flag back to false once no-ads mode is on.
		/// </summary>
		private bool m_isNoAdModeActivate = false;
		private bool m_isInitRateUs = false;
		public bool IsInitRateUs { get { return m_isInitRateUs; } }

		// ===========================================================
		// method
		// ===========================================================
		public override void Initialize()
		{
			if( PlayerPrefs.HasKey( m_lastAdMobInterstisialTimeKey ) )
			{
				m_lastAdMobInterstisialTime = PelbeLor.Library.Utility.ConvertFromUnixTimestamp( PlayerPrefs.GetInt( m_lastAdMobInterstisialTimeKey ) );
			}
			else
			{
				// On first run the time is backdated 5 minutes, so with the default 3-minute limit
				// the interval check passes at once (5 > 3).
				m_lastAdMobInterstisialTime = DateTime.UtcNow.AddMinutes( -5 );
				PlayerPrefs.SetInt( m_lastAdMobInterstisialTimeKey, PelbeLor.Library.Utility.ConvertToUnixTimestamp( m_lastAdMobInterstisialTime ) );
			}
		}

		// -----------------------------------------------------------
		public void CheckNoAds()
		{
			if( Library.Unity.TMonoSingleton<PurchaseManager>.Instance.IsNoAdsPurchased() )
			{
				ActivateNoAds();
			}
		}

		public void ActivateNoAds()
		{
			m_isNoAdModeActivate = true;
			// The main banner is destroyed, while the middle banner is only hidden and keeps its
			// id.
			HideAdMobBanner();
			HideAdMobMiddleBanner();
		}

		public void InitAdMob()
		{
			m_isUseAdMob = true;
			UM_AdManager.instance.Init();
			// Keeps the ad manager alive across scene loads.
			DontDestroyOnLoad( UM_AdManager.instance );
			// Without a controller no load or close events are hooked here, so
			// m_isInterstitalLoaded is not set by them.
			if (GoogleMobileAd.controller == null)
				return;
			GoogleMobileAd.controller.addEventListener("on_interstitial_ad_loaded", OnAdMobInterstitialLoaded);
			GoogleMobileAd.controller.addEventListener("on_interstitial_ad_failed_loading", OnAdMobInterstitialLoadFailed);
			GoogleMobileAd.controller.addEventListener("on_interstitial_ad_closed", OnAdMobInterstitialClosed);
		}

		public void OnAdMobBannerLoaded()
		{
			// Preloads the middle banner only if it has not been created yet.
			if( m_adMobMiddleBannerId == 0 )
			{
				LoadAdMobMiddleBanner();
			}
		}

		public void ShowAdMobBanner( TextAnchor anchor = TextAnchor.LowerCenter, GADBannerSize bannerSize = GADBannerSize.SMART_BANNER )
		{
			if( !IsUseAdMob )
			{
				return;
			}
			
			m_adMobBannerId = UM_AdManager.instance.CreateAdBanner( anchor, bannerSize, true );
		}
		
		public void HideAdMobBanner()
		{
			if( m_adMobBannerId != 0 )
			{
				UM_AdManager.instance.DestroyBanner( m_adMobBannerId );
			}
		}

		public void LoadAdMobMiddleBanner()
		{
			// Creates a centred medium rectangle; ShowAdMobMiddleBanner displays it once it is
			// loaded.
			m_adMobMiddleBannerId = UM_AdManager.instance.CreateAdBanner( TextAnchor.MiddleCenter, GADBannerSize.MEDIUM_RECTANGLE, false );
		}
		
		public void ShowAdMobMiddleBanner()
		{
			if( !IsUseAdMob )
			{
				return;
			}
			
			if( m_adMobMiddleBannerId == 0 )
			{
				LoadAdMobMiddleBanner();
			}

			// A banner that is not loaded yet is not shown; a later call has to try again.
			if( !UM_AdManager.instance.IsBannerLoaded( m_adMobMiddleBannerId ) )
			{
				return;
			}
			
			UM_AdManager.instance.ShowBanner( m_adMobMiddleBannerId );
		}
		
		public void HideAdMobMiddleBanner()
		{
			if( m_adMobMiddleBannerId != 0 )
			{
				UM_AdManager.instance.HideBanner( m_adMobMiddleBannerId );
			}
		}

		public GoogleMobileAdBanner GetMiddleBanner()
		{
			// Returns null unless the middle banner was created and has loaded.
			if( m_adMobMiddleBannerId != 0 && UM_AdManager.instance.IsBannerLoaded( m_adMobMiddleBannerId ) )
			{
				return GoogleMobileAd.controller.GetBanner( m_adMobMiddleBannerId );
			}
			
			return null;
		}

		/// <summary>
		/// Counts calls to ShowAdMobInterstisial in this session; it is not saved.
		/// </summary>
		private int m_adMobInterstiscialRequestCount = 0;
		private DateTime m_lastAdMobInterstisialTime;
		private bool m_isInterstitalLoaded = false;
		public void OnAdMobInterstitialLoaded()
		{
			m_isInterstitalLoaded = true;
		}
		public void OnAdMobInterstitialLoadFailed()
		{
			// Starts a new load right away after each failure.
			LoadAdMobInterstitial();
		}
		public void OnAdMobInterstitialClosed()
		{
			// Clears the flag so a closed ad is not shown again, then loads the next one.
			m_isInterstitalLoaded = false;
			LoadAdMobInterstitial();
		}

		public void LoadAdMobInterstitial()
		{
			UM_AdManager.instance.LoadInterstiticalAd();
		}

		public void ShowAdMobInterstisial()
		{
			if( !IsUseAdMob )
			{
				return;
			}

			m_adMobInterstiscialRequestCount++;

			// Only the second request starts the first load; later loads come from the failed and
			// closed handlers.
			if( m_adMobInterstiscialRequestCount == 2 )
			{
				LoadAdMobInterstitial();
				return;
			}

			if( !m_isInterstitalLoaded )
			{
				return;
			}
			
			// With the default of 3, requests 1 and 2 return here, or earlier at the load step.
			if( AdMobInterstiscialDelayCount > m_adMobInterstiscialRequestCount )
			{
				return;
			}
			
			// Example: last shown 2.5 minutes ago gives 3 >= 2.5, so it returns.
			if( AdMobInterstiscialMinute >= ( DateTime.UtcNow - m_lastAdMobInterstisialTime ).TotalMinutes )
			{
				return;
			}
			
			// The integer Range excludes its maximum and yields 0 or 1, so an otherwise eligible
			// request shows only half the time.
			if( UnityEngine.Random.Range( 0, 2 ) == 0 )
			{
				return;
			}
			
			// The time is recorded and saved before showing, so the interval holds even across
			// restarts.
			m_lastAdMobInterstisialTime = DateTime.UtcNow;
			PlayerPrefs.SetInt( m_lastAdMobInterstisialTimeKey, PelbeLor.Library.Utility.ConvertToUnixTimestamp( m_lastAdMobInterstisialTime ) );
			UM_AdManager.instance.ShowInterstiticalAd();
		}

		public void InitChartBoost()
		{
			m_isUseChartBoost = true;
			// Caches both ad types up front so the later show calls can use cached content.
			Chartboost.cacheInterstitial( CBLocation.Default );
			Chartboost.cacheMoreApps( CBLocation.Default );
		}

		public void ShowChartBoostInterstiscial()
		{
			if( !IsUseChartBoost )
			{
				return;
			}
			
			Chartboost.showInterstitial( CBLocation.Default );
		}

		public void ShowChartBoostMoreApps()
		{
			Debug.Log( "Show More Apps 1" );
			
			Debug.Log( "Show More Apps 2" );
			Chartboost.showMoreApps( CBLocation.Default );
		}

		public void InitRateUs( string appId )
		{
			m_isInitRateUs = true;
			// One id string serves both the Apple id and the Android app URL.
			m_rateUsAppId = appId;
		}

		public void ShowRateUsPopup()
		{
			if( !IsInitRateUs )
			{
				return;
			}
			
			MobileNativeRateUs rateUsPopUp = new MobileNativeRateUs( "Like this game?", "Please rate to support future updates!" );
			rateUsPopUp.SetAppleId( m_rateUsAppId );
			rateUsPopUp.SetAndroidAppUrl( m_rateUsAppId );
			rateUsPopUp.Start();
		}

		public bool OnBackPressed()
		{
			// Same Chartboost back-key check that TouchManager.Update makes directly.
			return CBExternal.onBackPressed();
		}

		public void OnNoAdsPurchase()
		{
			ActivateNoAds();
		}
	}
}
