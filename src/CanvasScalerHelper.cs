/*
 * At Start, sets the CanvasScaler match to 0.5 for a screen of exactly 1125 by 2436 pixels, and
 * otherwise to 1 (match height).
 */
using UnityEngine;
using UnityEngine.UI;

public class CanvasScalerHelper:MonoBehaviour
{
    public CanvasScaler scaler;

    // Use this for initialization
    void Start()
    {
        if (Screen.width == 1125 && Screen.height == 2436)
        {
            scaler.matchWidthOrHeight = 0.5f;
            return;
        }

        scaler.matchWidthOrHeight = 1f;
    }
}
