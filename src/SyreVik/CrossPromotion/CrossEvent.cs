namespace SyreVik.CrossPromotion
{
    /// <summary>
    /// A show of a promoted app, reported to the cross-promotion service.
    /// </summary>
    public class CrossEvent
    {
        public string App;
        public string Bundle;
        public string Order;

        public CrossEvent(string app, string bundle, string order)
        {
            App = app;
            Bundle = bundle;
            Order = order;
        }
    }
}
