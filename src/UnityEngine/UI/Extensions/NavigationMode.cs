/*
 * Navigation setting with two modes, Auto (the default at 0) and Manual.
 */
using UnityEngine;


namespace UnityEngine.UI.Extensions
{
    public enum NavigationMode
    {
        Auto,
        Manual
    }
}
