/*
 * Panel whose only action, OnClicked, closes it.
 */
using SyreVik.UUI;

public class CreditPanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/Title/CreditPanel";

    public void OnClicked()
    {
        ClosePanel();
    }
}
