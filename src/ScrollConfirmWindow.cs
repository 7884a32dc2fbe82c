/*
 * Shows a message window loaded from a Resources prefab, in one of two modes. The Action overload
 * shows only the Close button, while the Action<bool> overload shows OK and Cancel. CreateForm
 * builds and places the window, the overload stores its callback, and the matching handler later
 * invokes that callback and destroys the window.
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using SyreVik.UI;
using SyreVik.Framework;

public class ScrollConfirmWindow : MonoBehaviour
{
    static string PanelName = "UIPrefabs/new/System/ScrollConfirmWindow";

    public DynamicTextArea DynamicTextArea;
    public Dynamic3DText TitleText;

    public GameObject OKButton;
    public GameObject CloseButton;
    public GameObject CancelButton;

    private System.Action m_CloseCallback = null;
    private System.Action<bool> m_ConfirmCallback = null;

    public static void ShowMessage(string inTitle, string inMessage, System.Action inCallback)
    {
        ScrollConfirmWindow window = CreateForm(inTitle, inMessage);
        window.m_CloseCallback = inCallback;
        window.OKButton.SetActive(false);
        window.CancelButton.SetActive(false);
    }

    public static void ShowMessage(string inTitle, string inMessage, System.Action<bool> inCallback)
    {
        ScrollConfirmWindow window = CreateForm(inTitle, inMessage);
        window.m_ConfirmCallback = inCallback;
        window.CloseButton.SetActive(false);
    }

    private static ScrollConfirmWindow CreateForm(string inTitle, string inMessage)
    {
        GameObject windowObject = GameObject.Instantiate(Resources.Load(PanelName)) as GameObject;
        windowObject.SetActive(true);

        ScrollConfirmWindow window = windowObject.GetComponent<ScrollConfirmWindow>();
        window.TitleText.Text = inTitle;
        window.DynamicTextArea.Text = inMessage;

        // Assigning transform.parent keeps the window's world position while placing it under the
        // UI manager's center anchor.
        window.transform.parent = GameManager.GetFramework<UIManager>().GetAnchor("AnchorCenter");

        return window;
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// In OK/Cancel mode m_CloseCallback is null, so this only destroys the window. Likewise,
    /// OnCancel and OnOK do nothing but destroy the window in Close mode.
    /// </summary>
    void OnClose()
    {
        if (m_CloseCallback != null)
        {
            m_CloseCallback();
        }

        Destroy(gameObject);
    }

    void OnCancel()
    {
        if(m_ConfirmCallback != null)
        {
            m_ConfirmCallback(false);
        }

        Destroy(gameObject);
    }

    void OnOK()
    {
        if(m_ConfirmCallback != null)
        {
            m_ConfirmCallback(true);
        }

        Destroy(gameObject);
    }
}
