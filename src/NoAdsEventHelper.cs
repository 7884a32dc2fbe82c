using UnityEngine;

public class NoAdsEventHelper
{
    /// <summary>
    /// Holds a single listener; each SetEventListener call overwrites the previous one.
    /// </summary>
    private static NoAdsEventListener _listener = null;

    public static void SetEventListener(NoAdsEventListener inListener)
    {
        _listener = inListener;
    }

    public static void SendUpdateEvent()
    {

        // Does nothing if no button has registered, or the registered button was destroyed.
        if ((_listener as Object) != null)
        {
            _listener.OnUpdateButtonEnable();
        }
    }
}
