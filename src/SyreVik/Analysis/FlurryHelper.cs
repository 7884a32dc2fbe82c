namespace SyreVik.Analysis
{
    /// <summary>
    /// Starts the Flurry analytics session.
    /// </summary>
    public static class FlurryHelper
    {
        private const string ApiKey_ios = "YOUR_FLURRY_API_KEY_IOS";

        private const string ApiKey_android = "YOUR_FLURRY_API_KEY_ANDROID";

        public static void Init()
        {
#if UNITY_IOS
            string apiKey = ApiKey_ios;
#else
            string apiKey = ApiKey_android;
#endif
            Analytics.Flurry.Instance.StartSession(apiKey);
        }
    }
}
