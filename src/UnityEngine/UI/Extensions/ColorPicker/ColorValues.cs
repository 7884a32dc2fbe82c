/*
 * Selects a colour channel, either RGBA or one of hue, saturation and value.
 */
using UnityEngine;


namespace UnityEngine.UI.Extensions.ColorPicker
{
    public enum ColorValues
    {
        R,
        G,
        B,
        A,
        Hue,
        Saturation,
        Value
    };
}
