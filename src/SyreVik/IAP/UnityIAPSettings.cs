namespace SyreVik.IAP
{
    /// <summary>
    /// Store product ids.
    /// </summary>
    public static class UnityIAPSettings
    {
        public const string kProductIDRemoveAdsExtra = "com.syrevik.meow2048.removeadsextra";
    }
}
