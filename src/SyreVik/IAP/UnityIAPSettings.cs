namespace SyreVik.IAP
{
    /// <summary>
    /// Store product ids.
    /// </summary>
    public static class UnityIAPSettings
    {
        public const string kProductIDRemoveAdsExtra = "remove_ads_extra";
    }
}
