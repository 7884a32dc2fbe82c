using System;
using UnityEngine;

namespace SyreVik.UUI
{
    /// <summary>
    /// How a floating text moves and fades.
    /// </summary>
    [Serializable]
    public class FloatTextParam
    {
        /// <summary>
        /// Seconds until the text is removed.
        /// </summary>
        public float Duration = 1f;

        /// <summary>
        /// Local units per second.
        /// </summary>
        public Vector3 Velocity = new Vector3(0, 100, 0);

        public bool FadeOut = true;

        public FloatTextParam()
        {
        }

        public FloatTextParam(FloatTextParam src)
        {
            Duration = src.Duration;
            Velocity = src.Velocity;
            FadeOut = src.FadeOut;
        }
    }
}
