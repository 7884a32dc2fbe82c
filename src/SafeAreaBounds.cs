/*
 * Fits its RectTransform to the screen's safe area once, in Awake, by dividing the pixel edges by
 * the screen size. For example, a safe y from 100 to 1900 on a 2000-high screen gives anchors 0.05
 * to 0.95.
 */
using UnityEngine;

public class SafeAreaBounds : MonoBehaviour
{
    private RectTransform target;

    void Awake()
    {
        target = GetComponent<RectTransform>();

        ApplySafeArea();
    }

    private void ApplySafeArea()
    {
        Rect area = Screen.safeArea;
        var anchorMin = area.position;
        var anchorMax = area.position + area.size;
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;
        target.anchorMin = anchorMin;
        target.anchorMax = anchorMax;
    }
}
