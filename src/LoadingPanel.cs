/*
 * Static loading overlay. Open uses the instance that registered itself in Awake, or else fetches
 * the panel through CanvasControl. It then activates and opens the panel and moves it to the last
 * sibling so it draws over the others before panels are resorted. Close does nothing until an
 * instance exists.
 */
using SyreVik.UUI;
using UnityEngine;

public class LoadingPanel : BaseUiPanel
{
    public const string Name = "Prefabs/UI/LoadingPanel";

    private static LoadingPanel _instance;
    protected static LoadingPanel Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = CanvasControl.Instance.GetPanel<LoadingPanel>(Name, true);
            }

            return _instance;
        }
    }

    private void Awake()
    {
        if (_instance == null) _instance = this;
    }

    public static void Open()
    {
        Instance.gameObject.SetActive(true);
        Instance.OpenPanel();

        Instance.transform.SetAsLastSibling();
        CanvasControl.Instance.ResortingPanel();
    }

    public static void Close()
    {
        if (_instance != null)
        {
            Debug.Log("LoadingPanel close");
            Instance.ClosePanel();
        }
    }
}
