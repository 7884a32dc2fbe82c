using UnityEngine;
using UnityEngine.UI;

namespace SyreVik.UUI
{
    /// <summary>
    /// Null-safe setters for labels and visibility.
    /// </summary>
    public static class UICommon
    {
        public static void SetLabel(Text label, string text)
        {
            if (label != null)
            {
                label.text = text;
            }
        }

        public static void SetActive(Component component, bool active)
        {
            if (component != null)
            {
                component.gameObject.SetActive(active);
            }
        }
    }
}
