/*
 * Keeps panel's anchors matched to the screen's safe area. Every frame it compares Screen.safeArea
 * with the last applied rect and reapplies only when they differ; the zero starting rect makes the
 * first frame apply unless the safe area is itself empty. Start points canvas at CanvasControl's
 * RectTransform, replacing any inspector value.
 */
using UnityEngine;
using SyreVik.UUI;

public class SetCanvasBounds : MonoBehaviour
{
    public RectTransform canvas;
    public RectTransform panel;

    Rect lastSafeArea = new Rect(0, 0, 0, 0);

    Rect GetSafeArea()
    {
        Rect safeArea = Screen.safeArea;
        float x = safeArea.x;
        float y = safeArea.y;
        float w = safeArea.width;
        float h = safeArea.height;

        return new Rect(x, y, w, h);
    }

    // Use this for initialization
    void Start()
    {
        canvas = CanvasControl.Instance.GetComponent<Canvas>().GetComponent<RectTransform>();
    }

    void ApplySafeArea(Rect area)
    {
        var anchorMin = area.position;
        var anchorMax = area.position + area.size;
        // Pixels become 0 to 1 anchors, e.g. a safe x from 0 to 1080 on a 1080-wide screen gives
        // anchors 0 to 1.
        anchorMin.x /= Screen.width;
        anchorMin.y /= Screen.height;
        anchorMax.x /= Screen.width;
        anchorMax.y /= Screen.height;

        panel.anchorMin = anchorMin;
        panel.anchorMax = anchorMax;

        lastSafeArea = area;
    }

    // Update is called once per frame
    void Update()
    {
        var safeArea = GetSafeArea();

        if (safeArea != lastSafeArea)
        {
            ApplySafeArea(safeArea);
        }
    }

}
