using UnityEngine;

/// <summary>
/// Caches its RectTransform and applies a safe area on Awake.
/// </summary>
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
    }
}
