/// <summary>
/// Interstitial ad contract: load an ad with Request, then display it with Show.
/// </summary>
public interface IInterstitialAds
{
    void Request();
    void Show();
}
