// Stand-in for the Google Mobile Ads plugin (GoogleMobileAds.Api): an ad service, not rebuilt. A
// request loads at once; Show prints the ad and raises its reward and closing events at once.
using System;
using UnityEngine;

namespace GoogleMobileAds.Api
{
    public static class MobileAds
    {
        public static void Initialize(string appId)
        {
            EngineHost.Print("Ads initialized (" + appId + ")");
        }

        public static void SetiOSAppPauseOnBackground(bool pause)
        {
        }
    }

    public class AdSize
    {
        public static readonly AdSize SmartBanner = new AdSize();
    }

    public enum AdPosition
    {
        Top,
        Bottom
    }

    public class AdRequest
    {
        public class Builder
        {
            public AdRequest Build()
            {
                return new AdRequest();
            }
        }
    }

    public class AdFailedToLoadEventArgs : EventArgs
    {
        public string Message { get; set; }
    }

    public class CustomNativeEventArgs : EventArgs
    {
    }

    public class Reward : EventArgs
    {
    }

    public class BannerView
    {
        private readonly string m_AdUnitId;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        public BannerView(string adUnitId, AdSize adSize, AdPosition position)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public void Show()
        {
            EngineHost.Print("Banner shown (" + m_AdUnitId + ")");
        }

        public void Hide()
        {
            EngineHost.Print("Banner hidden");
        }
    }

    public class InterstitialAd
    {
        private readonly string m_AdUnitId;
        private bool m_Loaded;

        public InterstitialAd(string adUnitId)
        {
            m_AdUnitId = adUnitId;
        }

        public void LoadAd(AdRequest request)
        {
            m_Loaded = true;
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
                return;
            m_Loaded = false;
            EngineHost.Print("Interstitial shown (" + m_AdUnitId + ")");
        }

        public void Destroy()
        {
            m_Loaded = false;
        }
    }

    public class RewardBasedVideoAd
    {
        public static RewardBasedVideoAd Instance { get; } = new RewardBasedVideoAd();

        private bool m_Loaded;

        /// <summary>
        /// A test's switch: the next video is closed before its reward.
        /// </summary>
        public bool CloseBeforeReward;

        public event EventHandler<EventArgs> OnAdLoaded;
        public event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;
        public event EventHandler<Reward> OnAdRewarded;
        public event EventHandler<EventArgs> OnAdClosed;

        public void LoadAd(AdRequest request, string adUnitId)
        {
            m_Loaded = true;
            OnAdLoaded?.Invoke(this, EventArgs.Empty);
        }

        public bool IsLoaded()
        {
            return m_Loaded;
        }

        public void Show()
        {
            if (!m_Loaded)
                return;
            m_Loaded = false;
            bool rewarded = !CloseBeforeReward;
            CloseBeforeReward = false;
            EngineHost.Print("Rewarded video shown" + (rewarded ? "" : ", closed before its reward"));
            if (rewarded)
                OnAdRewarded?.Invoke(this, new Reward());
            OnAdClosed?.Invoke(this, EventArgs.Empty);
        }
    }
}
