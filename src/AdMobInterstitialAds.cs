using GoogleMobileAds.Api;

/// <summary>
/// AdMob interstitial: Request loads a fresh ad; Show shows it once loaded.
/// </summary>
public class AdMobInterstitialAds : IInterstitialAds
{
    private const string AdUnitId_ios = "YOUR_ADMOB_INTERSTITIAL_ID_IOS";

    private const string AdUnitId_android = "YOUR_ADMOB_INTERSTITIAL_ID_ANDROID";

    private InterstitialAd mInterstitial;

    public void Request()
    {
#if UNITY_IOS
        string adUnitId = AdUnitId_ios;
#else
        string adUnitId = AdUnitId_android;
#endif
        if (mInterstitial != null)
        {
            mInterstitial.Destroy();
        }
        mInterstitial = new InterstitialAd(adUnitId);
        mInterstitial.LoadAd(new AdRequest.Builder().Build());
    }

    public void Show()
    {
        // Nothing is shown before the first Request (e.g. the title's test button).
        if (mInterstitial != null && mInterstitial.IsLoaded())
        {
            mInterstitial.Show();
        }
    }
}
