using UnityEngine;

namespace SyreVik.Util.Animation
{
    /// <summary>
    /// Tweens transform.localPosition from one point to another.
    /// </summary>
    public class TweenPosition : UITweener
    {
        public Vector3 from;

        public Vector3 to;

        protected override void OnUpdate(float factor, bool isFinished)
        {
            transform.localPosition = Vector3.Lerp(from, to, factor);
        }

        /// <summary>
        /// Starts moving the object from where it is now to pos; a duration of zero or less jumps
        /// there at once.
        /// </summary>
        public static TweenPosition Begin(GameObject go, float duration, Vector3 pos)
        {
            TweenPosition comp = UITweener.Begin<TweenPosition>(go, duration);
            comp.from = go.transform.localPosition;
            comp.to = pos;
            if (duration <= 0f)
            {
                comp.Sample(1f, true);
                comp.enabled = false;
            }
            return comp;
        }
    }
}
