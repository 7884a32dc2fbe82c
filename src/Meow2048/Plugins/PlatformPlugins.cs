using UnityEngine;
using System;
using GoogleMobileAds.Api;
using SimpleJson;

namespace Meow2048.Plugins
{
    /// <summary>
    /// Calls native Unity plugins
    /// </summary>
    public class PlatformPlugins
    {
				
		public class ScoreData
		{
			public string Leaderboard;
			public int Type;
			public int GameId;
			public int Score;
		}
		
        public static System.Action OnRewardVideoFinish;

        public static System.Action OnRewardVideoFailed;

        public static System.Action OnRewardVideoLoaded;

        public static System.Action OnVideoClosed;

        /// <summary>
        /// Represents the preference for whether the player has disabled watching ads
        /// </summary>
        private const string IsAdEnabledKey = "IS_ADS_ENABLED";

        private const string AppId_ios = "YOUR_ADMOB_APP_ID_IOS";

        private const string AppId_android = "YOUR_ADMOB_APP_ID_ANDROID";

        private const string BannerId_ios = "YOUR_ADMOB_BANNER_ID_IOS";

        private const string BannerId_android = "YOUR_ADMOB_BANNER_ID_ANDROID";

        private static BannerView _bannerView;
        
        private static IInterstitialAds _interstitialAd;
        
        private static IRewaredVideo _rewardedAd;
        
        private static bool _isInit;
        
        public static void Init()
        {
            if(_isInit) return;
            string appId = AppId_android;
#if UNITY_IOS
            appId = AppId_ios;
#endif

            MobileAds.SetiOSAppPauseOnBackground(true);
            
            // Initialize the Mobile Ads SDK.
            MobileAds.Initialize(appId);

            InitBanner();

            Debug.Log("Init VideoAds");
            _rewardedAd = new AdmobRewaredVideo();
            _interstitialAd = new AdMobInterstitialAds();

            _isInit = true;
        }

        public static void InitBanner()
        {
            string adUnitId = "";
#if UNITY_IOS
            adUnitId = BannerId_ios;
#else

            adUnitId = BannerId_android;
#endif
            if (IsPlayerAdsEnabled())
            {

                _bannerView = new BannerView(adUnitId, AdSize.SmartBanner, AdPosition.Bottom);
                // Called when an ad request has successfully loaded.
                _bannerView.OnAdLoaded += HandleOnAdLoaded;
                // Called when an ad request failed to load.
                _bannerView.OnAdFailedToLoad += HandleOnAdFailedToLoad;
            }

        }
        
        public static bool IsPlayerAdsEnabled()
        {
            return PlayerPrefs.GetInt(IsAdEnabledKey, 1) >= 1;
        }

        public static bool DisableAds()
        {
            if (!IsPlayerAdsEnabled())
            {
                Debug.Log("Ad already disabled");
                return false;
            }

            Debug.Log("DisableAds");
            RemoveBanner();
            if (_interstitialAd != null)
            {
                _interstitialAd = null;
            }

            PlayerPrefs.SetInt(IsAdEnabledKey, 0);
            return true;
        }

        public static void ShowBanner()
        {
            if (IsPlayerAdsEnabled())
            {
                Debug.Log("ShowBanner");
                // Create an empty ad request.
                AdRequest request = new AdRequest.Builder().Build();
                _bannerView.LoadAd(request);

                // Display the banner
                _bannerView.Show();
            }
        }

        public static void RemoveBanner()
        {
            if (_bannerView != null)
            {
                Debug.Log("RemoveBanner");
                _bannerView.Hide();
            }
        }

        public static bool IsReawrdedVideoReady()
        {
            return _rewardedAd.IsReady();
        }

        public static void ShowRewardedVideo()
        {
            Debug.Log("ShowRewardedVideo");
            _rewardedAd.ShowVideo();
        }

        public static void RequestRewardedVideo()
        {
            _rewardedAd.RequestRewardedVideo();
        }

        public static void RequestInterstitialAd()
        {
            if (IsPlayerAdsEnabled())
            {
                Debug.Log("RequestInterstitialAd");
                _interstitialAd.Request();
            }
        }

        public static void ShowInterstitialAd()
        {
            if (IsPlayerAdsEnabled())
            {
                _interstitialAd.Show();
            }
        }
        
         public static void HandleOnAdLoaded(object sender, EventArgs args)
         {
             Debug.Log("HandleOnAdLoaded event received.");
         }
         public static void HandleOnAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
         {
             Debug.Log("HandleOnAd Failed to load: " + args.Message);
         }

        public static void SignInGameCenter()
        {
            
        }

        public static void SubmitScore(int type, int gameId, long score)
        {
												
						
						
        }

		public static void ShowLeaderboard(int type, int level)
		{
												
						
						
		}
		
        public static void ShowChartboost()
        {
            
        }

        public static void ShowSignInButton(bool show)
        {
            
        }

        public static void SetAdVisible(bool visible)
        {
            
        }

        public static void OpenFacebookPage()
        {
            
        }


        public static void OpenTwitterPage()
        {
            
        }

        public static void StartNotification(long secs)
		{
			
           using (var c = new AndroidJavaClass("com.syrevik.androidplugin.NotificationHelper"))
            {
                c.CallStatic("startNotification", secs);
            }
        }
    }
}
