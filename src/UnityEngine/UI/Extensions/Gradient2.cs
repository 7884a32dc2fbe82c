/*
 * Gradient options: four fill directions, and whether the gradient spans globally or locally.
 */
using UnityEngine;
using UnityEngine.UI;
namespace UnityEngine.UI.Extensions {
    public enum GradientDir
    {
        Vertical,
        Horizontal,
        DiagonalLeftToRight,
        DiagonalRightToLeft
    }
    public enum GradientMode
    {
        Global,
        Local
    }
}
