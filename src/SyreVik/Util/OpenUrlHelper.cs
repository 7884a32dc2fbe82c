using UnityEngine;

namespace SyreVik.Util
{
    /// <summary>
    /// Opens store pages.
    /// </summary>
    public static class OpenUrlHelper
    {
        /// <summary>
        /// Opens the app's page in the App Store on iOS, in Google Play elsewhere.
        /// </summary>
        public static void OpenAppPage(string iosAppId, string androidPackageName)
        {
#if UNITY_IOS
            string url = "itms-apps://itunes.apple.com/app/id" + iosAppId;
#else
            string url = "market://details?id=" + androidPackageName;
#endif
            Application.OpenURL(url);
        }
    }
}
