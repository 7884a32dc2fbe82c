/*
 * A tab-style button whose write-only Enable property colors its Image and any child Text (white
 * when on, black when off) and shows or hides targetCanvas to match.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class ToggleCanvasEnabledButtonScript : MonoBehaviour
{
    public Color normalColor;
    public Color disableColor;
    public Canvas targetCanvas;

    private bool enable = true;
    public bool Enable
    {
        set
        {
            GetComponent<Image>().color = value ? normalColor : disableColor;
            Text text = GetComponentInChildren<Text>();
            if (text)
            {
                text.color = value ? Color.white : Color.black;
            }
            targetCanvas.gameObject.SetActive(value);
            enable = value;
        }
    }
}
