using System;
using System.Collections.Generic;
using GoogleMobileAds.Api;

namespace GoogleMobileAds.Common
{
    /// <summary>
    /// IAdLoaderClient enables creation of native ads.
    /// </summary>
    public interface IAdLoaderClient
    {
        // AdLoader delegates.

        /// <summary>
        /// This event is raised when the CustomNativeTemplateAd is received.  Register for this
        /// event by setting the CustomNativeTemplateAdLoaded property in AdLoader.Builder.
        /// </summary>
        event EventHandler<CustomNativeEventArgs> OnCustomNativeTemplateAdLoaded;

        /// <summary>
        /// Called when an AdLoader has failed to load an ad.  Register for this event by setting
        /// the AdFailedToLoad property in AdLoader.Builder.
        /// </summary>
        event EventHandler<AdFailedToLoadEventArgs> OnAdFailedToLoad;

        /// <summary>
        /// Loads a CustomNativeTemplateAd using a valid AdRequest instance.
        /// </summary>
        void LoadAd(AdRequest request);
    }

    /// <summary>
    /// ICustomNativeTemplateClient is the interface that wraps a CustomNativeTemplateAd.
    /// </summary>
    public interface ICustomNativeTemplateClient
    {
        /// <summary>
        /// Returns the CustomNativeTemplateAd template id.
        /// </summary>
        string GetTemplateId();

        /// <summary>
        /// Returns the byte[] encoding of a Texture2D asset.  nil if the key does not exist.
        /// </summary>
        byte[] GetImageByteArray(string key);

        /// <summary>
        /// Returns the list of all available assets within this CustomNativeTemplateAd.
        /// </summary>
        List<string> GetAvailableAssetNames();

        /// <summary>
        /// Returns the NSString encoding of a text asset.  nil if the key does not exist.
        /// </summary>
        string GetText(string key);

        /// <summary>
        /// Indicates that the user clicked on the particular asset.
        /// </summary>
        void PerformClick(string assetName);

        /// <summary>
        /// Indicates that the ad the impression has occurred.
        /// </summary>
        void RecordImpression();
    }
}
