using System;
using GoogleMobileAds.Api;
using Meow2048.Plugins;
using UnityEngine;

/// <summary>
/// AdMob rewarded video: loads when made and again after each close, and reports through the
/// PlatformPlugins video callbacks.
/// </summary>
public class AdmobRewaredVideo : IRewaredVideo
{
    private const string AdUnitId_ios = "YOUR_ADMOB_REWARDED_ID_IOS";

    private const string AdUnitId_android = "YOUR_ADMOB_REWARDED_ID_ANDROID";

    private RewardBasedVideoAd mVideo;

    public AdmobRewaredVideo()
    {
        mVideo = RewardBasedVideoAd.Instance;
        mVideo.OnAdLoaded += HandleAdLoaded;
        mVideo.OnAdFailedToLoad += HandleAdFailedToLoad;
        mVideo.OnAdRewarded += HandleAdRewarded;
        mVideo.OnAdClosed += HandleAdClosed;
        RequestRewardedVideo();
    }

    public bool IsReady()
    {
        return mVideo.IsLoaded();
    }

    public void RequestRewardedVideo()
    {
#if UNITY_IOS
        string adUnitId = AdUnitId_ios;
#else
        string adUnitId = AdUnitId_android;
#endif
        mVideo.LoadAd(new AdRequest.Builder().Build(), adUnitId);
    }

    public void ShowVideo()
    {
        if (mVideo.IsLoaded())
        {
            mVideo.Show();
        }
    }

    private void HandleAdLoaded(object sender, EventArgs args)
    {
        Raise(PlatformPlugins.OnRewardVideoLoaded);
    }

    private void HandleAdFailedToLoad(object sender, AdFailedToLoadEventArgs args)
    {
        Debug.Log("Rewarded video failed to load: " + args.Message);
        Raise(PlatformPlugins.OnRewardVideoFailed);
    }

    private void HandleAdRewarded(object sender, Reward args)
    {
        Raise(PlatformPlugins.OnRewardVideoFinish);
    }

    private void HandleAdClosed(object sender, EventArgs args)
    {
        Raise(PlatformPlugins.OnVideoClosed);
        RequestRewardedVideo();
    }

    private static void Raise(Action callback)
    {
        if (callback != null)
        {
            callback();
        }
    }
}
