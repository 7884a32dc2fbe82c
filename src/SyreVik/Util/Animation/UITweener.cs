using UnityEngine;

namespace SyreVik.Util.Animation
{
    /// <summary>
    /// A timed tween: the factor runs from 0 to 1 over duration seconds, one step per Update. At
    /// the end the tween disables itself and sends callWhenFinished to eventReceiver.
    /// </summary>
    public abstract class UITweener : MonoBehaviour
    {
        public GameObject eventReceiver;

        public string callWhenFinished;

        public float duration = 1f;

        private float mFactor;

        /// <summary>
        /// Gets or adds the tween T on the object and starts it over from factor 0, with no
        /// finish callback until the caller sets one.
        /// </summary>
        public static T Begin<T>(GameObject go, float duration) where T : UITweener
        {
            T comp = go.GetComponent<T>();
            if (comp == null)
            {
                comp = go.AddComponent<T>();
            }
            comp.duration = duration;
            comp.mFactor = 0f;
            comp.eventReceiver = null;
            comp.callWhenFinished = null;
            comp.enabled = true;
            return comp;
        }

        void Update()
        {
            mFactor = Mathf.Min(1f, mFactor + Time.deltaTime / duration);
            Sample(mFactor, mFactor >= 1f);
        }

        /// <summary>
        /// Applies the tween at factor; when finished, disables it and notifies the receiver.
        /// </summary>
        public void Sample(float factor, bool isFinished)
        {
            OnUpdate(factor, isFinished);
            if (isFinished)
            {
                enabled = false;
                if (eventReceiver != null && !string.IsNullOrEmpty(callWhenFinished))
                {
                    eventReceiver.SendMessage(callWhenFinished, SendMessageOptions.DontRequireReceiver);
                }
            }
        }

        protected abstract void OnUpdate(float factor, bool isFinished);
    }
}
