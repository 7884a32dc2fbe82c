namespace SyreVik.CrossPromotion
{
    public static class CrossPromotionSettings
    {
        /// <summary>
        /// Seconds after the board is hidden before the next ad is asked for.
        /// </summary>
        public static float RequestNextInterval = 30f;

        public static string AppName = "cattiles";

        /// <summary>
        /// The cross-promotion service, ending with a slash.
        /// </summary>
        public static string ServerUrl = "http://127.0.0.1:8081/";
    }
}
