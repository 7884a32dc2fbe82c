/// <summary>
/// Callback raised so a listener can refresh the enabled state of its buttons.
/// </summary>
public interface NoAdsEventListener
{
    void OnUpdateButtonEnable();
}
